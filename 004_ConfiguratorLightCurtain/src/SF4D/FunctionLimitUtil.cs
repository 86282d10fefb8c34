/*
 * Decides whether a function code may be used and returns the first restriction it finds. A
 * version restriction is checked before a special-spec restriction, so a code blocked by both
 * reports VersionLimit. The version check compares versions read from every channel of each target
 * that can transmit, and the interface version, with the version-limit entries of SoftConfigXml.
 * The spec check collects the Special values of the config settings and looks the code up in the
 * SpSpec entries with the same Special. Both private checks return true when nothing restricts the
 * code.
 */
using System;
using System.Collections.Generic;
using Dal;
using Common.Xml.LightCurtain;
using Common.SoftSettingXml;
using Common.ReadOnlyXml.Config;

namespace SF4D
{
    /// <summary>
    /// 機能制限ユーティリティクラスです。
    /// 機能の制限方法は、ｿﾌﾄ別機能制限と個別機能制限の2種類
    /// </summary>
    public static class FunctionLimitUtil
    {
        #region 列挙体
        /// <summary>
        /// 機能制限の列挙型
        /// </summary>
        public enum FunctionLimitTypes
        {
            /// <summary>
            /// 制限無し
            /// </summary>
            Limitless = 0,
            /// <summary>
            /// 制限無し (P0006Home の表記)
            /// </summary>
            Enabled = Limitless,
            /// <summary>
            /// 制限無し (P4002LigthCurtainInfo の表記)
            /// </summary>
            Enable = Limitless,
            /// <summary>
            /// 制限無し (WriteLightCurtain の表記)
            /// </summary>
            Normal = Limitless,
            /// <summary>
            /// 仕様コード制限
            /// </summary>
            SpecialSpecLimit = 1,
            /// <summary>
            /// ソフトバージョン制限
            /// </summary>
            VersionLimit = 2,
        }
        #endregion

        #region ｿﾌﾄ別機能制限
        /// <summary>
        /// 指定したソフトに指定した機能は制限されているかをチェックします。
        /// </summary>
        /// <param name="functionCode">特定機能のコード</param>
        /// <returns>制限されているｿﾌﾄの種類</returns>
        public static FunctionLimitTypes FunctionEnabled(string functionCode)
        {
            if (!CheckVersionLimited(functionCode))
            {
                return FunctionLimitTypes.VersionLimit;
            }
            // Projector settings are checked before receiver settings; a match in either returns
            // SpecialSpecLimit, and Limitless is returned only when both pass.
            if (!CheckSpecialSpecLimited(LightCurtainMem.GetConfigSettings(Structure.Com.SendTarget.Projector), 
                                         functionCode))
            {
                return FunctionLimitTypes.SpecialSpecLimit;
            }
            if (!CheckSpecialSpecLimited(LightCurtainMem.GetConfigSettings(Structure.Com.SendTarget.Receiver),
                                         functionCode))
            {
                return FunctionLimitTypes.SpecialSpecLimit;
            }
            return FunctionLimitTypes.Limitless;
        }

        /// <summary>
        /// 指定したソフトに指定した機能は制限されているかをチェックします。
        /// </summary>
        /// <param name="configSettings">検査するｺﾝﾌｨｸﾞ情報</param>
        /// <param name="functionCode">特定機能のコード</param>
        /// <returns>制限されているｿﾌﾄの種類</returns>
        public static FunctionLimitTypes FunctionEnabled(List<ConfigSetting> configSettings,
                                                         string functionCode)
        {
            // Same order as above, but only the given settings are searched for spec codes; the
            // version check still reads the device data held in LightCurtainMem.
            if (!CheckVersionLimited(functionCode))
            {
                return FunctionLimitTypes.VersionLimit;
            }
            if (!CheckSpecialSpecLimited(configSettings,
                                         functionCode))
            {
                return FunctionLimitTypes.SpecialSpecLimit;
            }
            return FunctionLimitTypes.Limitless;
        }

        #region プライベートメソッド
        /// <summary>
        /// ｿﾌﾄ別機能制限の設定内容をﾁｪｯｸする
        /// </summary>
        /// <param name="configSettings">検査するｺﾝﾌｨｸﾞ情報</param>
        /// <param name="functionCode">特定機能のコード</param>
        /// <returns>制限エラーの発生状況</returns>
        private static bool CheckSpecialSpecLimited(List<ConfigSetting> configSettings,
                                                    string functionCode)
        {
            // Special values are collected without duplicates, so settings with A, A and B give A
            // and B, and each is looked up once.
            List<string> specSpecials = new List<string>();
            foreach (ConfigSetting cSetting in configSettings)
            {
                if (!specSpecials.Contains(cSetting.Special))
                {
                    specSpecials.Add(cSetting.Special);
                }
            }
            List<Common.Xml.Soft.SpSpec> spSpecs = Common.ReadOnlyXml.Config.SoftConfigXml.GetSpSpec();
            foreach (string strSpecSpecial in specSpecials )
            {
                foreach (Common.Xml.Soft.SpSpec spSpec in spSpecs)
                {
                    // Only SpSpec entries whose Special equals the setting's value are searched
                    // for the code.
                    if (strSpecSpecial != spSpec.Special)
                    {
                        continue;
                    }
                    foreach (string spSpecCode in spSpec.Code)
                    {
                        if (functionCode == spSpecCode)
                        {
                            return false;
                        }
                    }
                }
            }
            // Also reached when the list of settings or of SpSpec entries is empty.
            return true;
        }
        #endregion
        #endregion

        #region ｿﾌﾄﾊﾞｰｼﾞｮﾝ制限
        /// <summary>
        /// 設定しようとしてる機能は制限されているかをチェックします。
        /// </summary>
        /// <param name="functionCode">設定しようとしてる機能のコード</param>
        /// <returns>ｿﾌﾄﾊﾞｰｼﾞｮﾝ制限されてたらfalse</returns>
        private static bool CheckVersionLimited(string functionCode)
        {
            // Versions come only from targets that can transmit; with neither, the list stays
            // empty and no Ch entry can match.
            List<string> strVersion = new List<string>();

            if (LightCurtainMem.CanTransmit(Structure.Com.SendTarget.Projector))
            {
                for (int intIdx = 0; intIdx < LightCurtainMem.GetProjectorChCount(); intIdx++)
                {
                    strVersion.Add(LightCurtainMem.GetStruct0x03(intIdx, Structure.Com.SendTarget.Projector).Ver);
                }
            }

            if(LightCurtainMem.CanTransmit(Structure.Com.SendTarget.Receiver))
            {
                for(int intIdx = 0; intIdx < LightCurtainMem.GetReceiverChCount(); intIdx++)
                {
                    strVersion.Add(LightCurtainMem.GetStruct0x03(intIdx, Structure.Com.SendTarget.Receiver).Ver);
                }
            }

            List<VersionLimit> versionLimitConfig = SoftConfigXml.GetVersionLimit();
            foreach (VersionLimit limitConfig in versionLimitConfig)
            {
                //PJ/RM-SFのﾊﾞｰｼﾞｮﾝ指定
                if (limitConfig.Target == VersionLimit.VersionLimitTargetTypes.Ch)
                {
                    foreach (string Version in strVersion)
                    {
                        // A Ch entry restricts the code if any channel of either target has
                        // exactly its version and its code list contains the function code.
                        if (Version == limitConfig.Version && limitConfig.Code.Contains(functionCode))
                        {
                            return false;
                        }
                    }
                }
                //IF-SFのﾊﾞｰｼﾞｮﾝ指定
                else
                {
                   // Any other target compares the entry's version with IFVer from GetStruct0x02,
                   // which is read whether or not a target can transmit.
                   if (limitConfig.Version == LightCurtainMem.GetStruct0x02().IFVer && limitConfig.Code.Contains(functionCode))
                   {
                       return false;
                   }
                }
            }
            // True means no version entry restricts the code, which includes an empty
            // version-limit list.
            return true;
        }
        #endregion
    }
}
