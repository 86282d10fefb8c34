/*
 * Writes light-curtain settings to ToKo and/or Juko as an ordered series of SendStructUtil
 * structure calls, with progress reported through a BackgroundWorker. Each of the three SetAllData
 * overloads pauses PeriodicProc and restarts it in a finally block, so periodic processing resumes
 * after success, an early return or an exception. The overloads differ in the target type, in
 * which of 0x10–0x13 and 0x30 they send, and in how 0x34 is sent. Each delegates 0x15, 0x16 and
 * 0x20–0x27 to SetStruct, passing its progress counter by ref so the numbering carries on across
 * both methods. Any send that returns false ends the whole sequence at once with Connection, and
 * later structures are not sent.
 */
using Common.Properties;
using Common.Util;
using static Common.Util.ConstUtil.TStruct;
using Common.Xml;
using Common.Xml.Cable;
using Common.Xml.LightCurtain;
using Dal;
using Structure;
using Structure.Com;
using System.ComponentModel;

namespace Bll
{
    /// <summary>
    /// 投受光器への書き込み処理
    /// </summary>
    public class WriteLightCurtainBC
    {
        /// <summary>
        /// 書き込み結果区分
        /// </summary>
        public enum WriteResultType
        {
            /// <summary>
            /// Success shares OK's value, so a result compared against OK also matches Success.
            /// </summary>
            OK,
            /// <summary>書込み成功（OK と同じ）</summary>
            Success = OK,
            /// <summary>
            /// Every failed SendStructUtil call in this class maps to this value.
            /// </summary>
            Connection,
            FileReadError,
            /// <summary>OSSD が ON のため書込みなし</summary>
            InvalidOssdOn
        };

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public WriteLightCurtainBC() { }

        /// <summary>
        /// 全情報を書き込む
        /// </summary>
        /// <param name="conStatus">通信状態</param>
        /// <param name="isProtectChanged">プロテクト状態が変更されたか</param>
        /// <param name="password">パスワード</param>
        /// <param name="protectMode">プロテクトモード</param>
        /// <param name="worker">バックグラウンドワーカー</param>
        /// <returns>処理結果</returns>
        [SendStructNum(14)]
        public WriteResultType SetAllData(ConStatus conStatus, bool isProtectChanged, string password, ProtectModes protectMode, BackgroundWorker worker)
        {
            //定周期処理を一時停止する
            PeriodicProc.GetInstance().ProcPause(string.Empty);

            // The finally below runs for every return inside this block, including the Connection
            // early exits.
            try
            {
                //あて先
                TargetType target = TargetType.ProjectorNoCheck;

                //進捗バー
                int progress = 1;

                //Comの送信先を通信状態から決める
                bool sendToko;
                // Any ConStatus other than ToKo, Juko or Both leaves both flags false. Then
                // nothing is sent, yet progress still ticks at each unconditional report and the
                // method returns OK.
                bool sendJuko;
                if (conStatus == ConStatus.ToKo)
                {
                    sendToko = true;
                    sendJuko = false;
                }
                else if (conStatus == ConStatus.Juko)
                {
                    sendToko = false;
                    sendJuko = true;
                }
                else if (conStatus == ConStatus.Both)
                {
                    sendToko = true;
                    sendJuko = true;
                }
                else
                {
                    sendToko = false;
                    sendJuko = false;
                }

                // 0x12 通信認証
                if (isProtectChanged)
                {
                    // The password goes out only when the protect state changed. The channel count
                    // here comes from LightCurtainMem.GetChCount(), not from the settings XML used
                    // later.
                    if (sendToko)
                    {
                        if (!SendStructUtil.SetStruct0x12(TargetType.ProjectorNoCheck,
                            SendTarget.ToKo,
                            LightCurtainMem.GetChCount(),
                            password))
                        {
                            return WriteResultType.Connection;
                        }
                    }
                    if (sendJuko)
                    {
                        if (!SendStructUtil.SetStruct0x12(TargetType.ProjectorNoCheck,
                            SendTarget.Juko,
                            LightCurtainMem.GetChCount(),
                            password))
                        {
                            return WriteResultType.Connection;
                        }
                    }

                    // progress++ reports the current value and then increments it. With Both and a
                    // protect change, 0x12 reports 1, 0x13 reports 2, 0x14 reports 3, SetStruct
                    // reports 4–13 and 0x34 reports 14, matching the number in the SendStructNum
                    // attribute.
                    worker.ReportProgress(progress++);

                    // 0x13 プロテクトモード登録
                    if (sendToko)
                    {
                        // Only the first mode slot carries the chosen protectMode. The other three
                        // are sent as None.
                        if (!SendStructUtil.SetStruct0x13(TargetType.ProjectorNoCheck,
                                    SendTarget.ToKo,
                                    LightCurtainMem.GetChCount(),
                                    protectMode,
                                    ProtectModes.None, 
                                    ProtectModes.None,
                                    ProtectModes.None))
                        {
                            return WriteResultType.Connection;
                        }
                    }

                    if (sendJuko)
                    {
                        if (!SendStructUtil.SetStruct0x13(TargetType.ProjectorNoCheck,
                                    SendTarget.Juko,
                                    LightCurtainMem.GetChCount(),
                                    protectMode,
                                    ProtectModes.None,
                                    ProtectModes.None,
                                    ProtectModes.None))
                        {
                            return WriteResultType.Connection;
                        }
                    }

                    worker.ReportProgress(progress++);
                }
                
                // 0x14 投受光器情報送受信
                if (sendToko)
                {
                    // The last argument is false here and in the second overload, and true in the
                    // third.
                    if (!SendStructUtil.SetStruct0x14(target,
                    SendTarget.ToKo,
                    SettingDataXml.GetConfigInfo(SettingDataType.Light).Settings.Count,
                    CableSettingXml.GetCableSettingOf(SettingDataXml.GetCableInfo(SettingDataType.Light).CableId),
                    false))
                    {
                        return WriteResultType.Connection;
                    }
                }
                if (sendJuko)
                {
                    if (!SendStructUtil.SetStruct0x14(target,
                    SendTarget.Juko,
                    SettingDataXml.GetConfigInfo(SettingDataType.Light).Settings.Count,
                    CableSettingXml.GetCableSettingOf(SettingDataXml.GetCableInfo(SettingDataType.Light).CableId),
                    false))
                    {
                        return WriteResultType.Connection;
                    }
                }

                // This single tick covers 0x14 for both sides. It is reported even when neither
                // side was sent.
                worker.ReportProgress(progress++);

                // 0x15,0x16,0x20-0x27
                WriteResultType sendStruct = SetStruct(target,
                    SettingDataType.Light,
                    sendToko,
                    sendJuko,
                    ref progress,
                    ref worker);
                // Whatever SetStruct returns other than OK is passed back unchanged. In the code
                // shown, that is always Connection.
                if (sendStruct != WriteResultType.OK)
                {
                    return sendStruct;
                }

                // 0x34 書き込み終了情報
                if (sendToko)
                {
                    // Every ToKo channel gets its own 0x34 before any Juko channel does. The
                    // channel count is read again from the settings XML on each loop test.
                    for (int chNo = 0; chNo < SettingDataXml.GetConfigInfo(SettingDataType.Light).Settings.Count; chNo++)
                    {
                        // The target string is read per side and per channel from LightCurtainMem,
                        // unlike the other overloads, which send an empty string.
                        string targetStr = LightCurtainMem.LoadWriteProcessTarget(SendTarget.ToKo, chNo);

                        if (!SendStructUtil.SendStruct0x34(target,
                            SendTarget.ToKo,
                            chNo,
                            TargetBlock.None,
                            targetStr,
                            SettingDataXml.GetConfigInfo(SettingDataType.Light).Settings.Count))
                        {
                            return WriteResultType.Connection;
                        }
                    }
                }
                if (sendJuko)
                {
                    for (int chNo = 0; chNo < SettingDataXml.GetConfigInfo(SettingDataType.Light).Settings.Count; chNo++)
                    {
                        string targetStr = LightCurtainMem.LoadWriteProcessTarget(SendTarget.Juko, chNo);

                        if (!SendStructUtil.SendStruct0x34(target,
                            SendTarget.Juko,
                            chNo,
                            TargetBlock.None,
                            targetStr,
                            SettingDataXml.GetConfigInfo(SettingDataType.Light).Settings.Count))
                        {
                            return WriteResultType.Connection;
                        }
                    }
                }

                // This is the final tick. It is reached only if every earlier send succeeded.
                worker.ReportProgress(progress++);
            }
            finally
            {
                //定周期処理を再開させる
                PeriodicProc.GetInstance().ProcRestart(string.Empty);
            }

            // Reached only after the try completed without an early return, and after the finally
            // has restarted periodic processing.
            return WriteResultType.OK;
        }

        /// <summary>
        /// 全情報を書き込む
        /// </summary>
        /// <param name="password">パスワード</param>
        /// <param name="protectMode">プロテクトモード</param>
        /// <param name="worker">バックグラウンドワーカー</param>
        /// <returns>処理結果</returns>
        [SendStructNum(16)]
        public WriteResultType SetAllData(string password, ProtectModes protectMode, BackgroundWorker worker)
        {
            // Here the pause sits inside the try, so the finally's restart also runs if ProcPause
            // itself throws.
            try
            {
                //あて先
                TargetType target = TargetType.ProjectorAndReceiver;

                //進捗バー
                int progress = 1;

                //定周期処理を一時停止する
                PeriodicProc.GetInstance().ProcPause(string.Empty);

                // 0x12 and 0x13 are sent only for Mode1. With any other mode those two ticks are
                // skipped and the final tick is 14 instead of 16.
                if (protectMode == ProtectModes.Mode1)
                {
                    // 0x12 通信認証 (書込みに合わせてToko、Jukoの両方に送る)
                    if (!SendStructUtil.SetStruct0x12(TargetType.ProjectorAndReceiver,
                        SendTarget.ToKo,
                        SettingDataXml.GetConfigInfo(SettingDataType.Light).Settings.Count,
                        password))
                    {
                        return WriteResultType.Connection;
                    }
                    if (!SendStructUtil.SetStruct0x12(TargetType.ProjectorAndReceiver,
                        SendTarget.Juko,
                        SettingDataXml.GetConfigInfo(SettingDataType.Light).Settings.Count,
                        password))
                    {
                        return WriteResultType.Connection;
                    }

                    // With Mode1, 0x12 reports 1, 0x13 reports 2, 0x10 reports 3, 0x11 reports 4,
                    // 0x14 reports 5, SetStruct reports 6–15 and 0x34 reports 16.
                    worker.ReportProgress(progress++);

                    // 0x13 プロテクトモード登録 (書込みに合わせてToko、Jukoの両方に送る)
                    if (!SendStructUtil.SetStruct0x13(TargetType.ProjectorAndReceiver,
                                SendTarget.ToKo,
                                SettingDataXml.GetConfigInfo(SettingDataType.Light).Settings.Count,
                                protectMode,
                                ProtectModes.None,
                                ProtectModes.None,
                                ProtectModes.None))
                    {
                        return WriteResultType.Connection;
                    }
                    if (!SendStructUtil.SetStruct0x13(TargetType.ProjectorAndReceiver,
                                SendTarget.Juko,
                                SettingDataXml.GetConfigInfo(SettingDataType.Light).Settings.Count,
                                protectMode,
                                ProtectModes.None,
                                ProtectModes.None,
                                ProtectModes.None))
                    {
                        return WriteResultType.Connection;
                    }


                    worker.ReportProgress(progress++);
                }
                
                // These fixed values are what 0x10 and 0x11 carry here: empty code and pitch
                // strings, and a six-digit all-zero serial number.
                string kijiCodeStr = string.Empty;
                string pitchType = string.Empty;
                string serialNo = "000000";

                // 0x10 品種コード送信
                if (!SendStructUtil.SetStruct0x10(target,
                    SendTarget.ToKo,
                    SettingDataXml.GetConfigInfo(SettingDataType.Light).Settings,
                    kijiCodeStr,
                    pitchType))
                {
                    return WriteResultType.Connection;
                }
                if (!SendStructUtil.SetStruct0x10(target,
                    SendTarget.Juko,
                    SettingDataXml.GetConfigInfo(SettingDataType.Light).Settings,
                    kijiCodeStr,
                    pitchType))
                {
                    return WriteResultType.Connection;
                }
                
                worker.ReportProgress(progress++);

                // 0x11 製造番号
                if (!SendStructUtil.SetStruct0x11(target,
                    SendTarget.ToKo,
                    SettingDataXml.GetConfigInfo(SettingDataType.Light).Settings.Count,
                    serialNo))
                {
                    return WriteResultType.Connection;
                }
                if (!SendStructUtil.SetStruct0x11(target,
                    SendTarget.Juko,
                    SettingDataXml.GetConfigInfo(SettingDataType.Light).Settings.Count,
                    serialNo))
                {
                    return WriteResultType.Connection;
                }

                worker.ReportProgress(progress++);

                // 0x14 投受光器情報送受信
                if (!SendStructUtil.SetStruct0x14(target,
                    SendTarget.ToKo,
                    SettingDataXml.GetConfigInfo(SettingDataType.Light).Settings.Count,
                    CableSettingXml.GetCableSettingOf(SettingDataXml.GetCableInfo(SettingDataType.Light).CableId),
                    false))
                {
                    return WriteResultType.Connection;
                }
                if (!SendStructUtil.SetStruct0x14(target,
                    SendTarget.Juko,
                    SettingDataXml.GetConfigInfo(SettingDataType.Light).Settings.Count,
                    CableSettingXml.GetCableSettingOf(SettingDataXml.GetCableInfo(SettingDataType.Light).CableId),
                    false))
                {
                    return WriteResultType.Connection;
                }


                worker.ReportProgress(progress++);

                // 0x15,0x16,0x20-0x27
                WriteResultType sendStruct = SetStruct(target,
                    SettingDataType.Light,
                    true,
                    true,
                    ref progress,
                    ref worker);
                if (sendStruct != WriteResultType.OK)
                {
                    return sendStruct;
                }

                // 0x34 書き込み終了情報
                if (!SendStructUtil.SendStruct0x34(target,
                    SendTarget.ToKo,
                    0,
                    TargetBlock.None,
                    string.Empty,
                    SettingDataXml.GetConfigInfo(SettingDataType.Light).Settings.Count))
                {
                    return WriteResultType.Connection;
                }
                
                // This is the final tick, whose value depends on whether the Mode1 branch ran.
                worker.ReportProgress(progress++);
            }
            finally
            {
                //定周期処理を再開させる
                PeriodicProc.GetInstance().ProcRestart(string.Empty);
            }

            // OK is returned only after every structure in the sequence was accepted.
            return WriteResultType.OK;
        }

        /// <summary>
        /// 全情報を書き込む
        /// </summary>
        /// <param name="conStatus">通信状態</param>
        /// <param name="type">通信ターゲット</param>
        /// <param name="kisyuCode">機種コード</param>
        /// <param name="pitchType">分解能検出位置ピッチ</param>
        /// <param name="serialNo">製造番号</param>
        /// <param name="worker">バックグラウンドワーカー</param>
        /// <returns>処理結果</returns>
        public WriteResultType SetAllData(ConStatus conStatus, SettingDataType type, string kisyuCode, string pitchType, string serialNo, BackgroundWorker worker)
        {
            // The instance is fetched once before the try, so the finally restarts the same
            // PeriodicProc that was paused.
            PeriodicProc proc = PeriodicProc.GetInstance();
            try
            {
                //あて先
                TargetType target = TargetType.ProjectorNoCheck;

                //進捗バー
                int progress = 1;

                //Comの送信先を通信状態から決める
                bool sendToko;
                // The ConStatus mapping matches the first overload. An unrecognized status sends
                // nothing but still returns OK.
                bool sendJuko;
                // The mapping runs before ProcPause, so periodic processing is paused only after
                // the send flags are known.
                if (conStatus == ConStatus.ToKo)
                {
                    sendToko = true;
                    sendJuko = false;
                }
                else if (conStatus == ConStatus.Juko)
                {
                    sendToko = false;
                    sendJuko = true;
                }
                else if (conStatus == ConStatus.Both)
                {
                    sendToko = true;
                    sendJuko = true;
                }
                else
                {
                    sendToko = false;
                    sendJuko = false;
                }

                //定周期処理を一時停止する
                proc.ProcPause(string.Empty);

                // 0x30 光設定出力要求
                if (sendToko)
                {
                    // 0x30 with TargetBlock.All is the first structure sent. Every count in this
                    // overload comes from the caller's SettingDataType rather than a fixed Light.
                    if (!SendStructUtil.SendStruct0x30(target,
                        SendTarget.ToKo,
                        SettingDataXml.GetConfigInfo(type).Settings.Count,
                        TargetBlock.All))
                    {
                        return WriteResultType.Connection;
                    }
                }
                if (sendJuko)
                {
                    if (!SendStructUtil.SendStruct0x30(target,
                        SendTarget.Juko,
                        SettingDataXml.GetConfigInfo(type).Settings.Count,
                        TargetBlock.All))
                    {
                        return WriteResultType.Connection;
                    }
                }

                // With Both, 0x30 reports 1, 0x10 2, 0x11 3, 0x12 4, 0x13 5, 0x14 6, SetStruct
                // 7–16 and 0x34 17.
                worker.ReportProgress(progress++);

                // 0x10 品種コード送信
                if (sendToko)
                {
                    // The caller's kisyuCode and pitchType go into 0x10 unchanged, along with the
                    // whole settings list for the chosen type.
                    if (!SendStructUtil.SetStruct0x10(target,
                        SendTarget.ToKo,
                        SettingDataXml.GetConfigInfo(type).Settings,
                        kisyuCode,
                        pitchType))
                    {
                        return WriteResultType.Connection;
                    }
                }
                if (sendJuko)
                {
                    if (!SendStructUtil.SetStruct0x10(target,
                        SendTarget.Juko,
                        SettingDataXml.GetConfigInfo(type).Settings,
                        kisyuCode,
                        pitchType))
                    {
                        return WriteResultType.Connection;
                    }
                }

                worker.ReportProgress(progress++);

                // 0x11 製造番号
                if (sendToko)
                {
                    // serialNo is sent as given by the caller. This method does no length or
                    // format check.
                    if (!SendStructUtil.SetStruct0x11(target,
                        SendTarget.ToKo,
                        SettingDataXml.GetConfigInfo(type).Settings.Count,
                        serialNo))
                    {
                        return WriteResultType.Connection;
                    }
                }
                if (sendJuko)
                {
                    if (!SendStructUtil.SetStruct0x11(target,
                        SendTarget.Juko,
                        SettingDataXml.GetConfigInfo(type).Settings.Count,
                        serialNo))
                    {
                        return WriteResultType.Connection;
                    }
                }

                worker.ReportProgress(progress++);


                // 0x12 通信認証
                if (sendToko)
                {
                    // The Initialize variants of 0x12 and 0x13 take no password or protect mode,
                    // unlike the Set variants used by the other overloads.
                    if (!SendStructUtil.InitializeStruct0x12(target,
                        SendTarget.ToKo,
                        SettingDataXml.GetConfigInfo(type).Settings.Count))
                    {
                        return WriteResultType.Connection;
                    }
                }
                if (sendJuko)
                {
                    if (!SendStructUtil.InitializeStruct0x12(target,
                        SendTarget.Juko,
                        SettingDataXml.GetConfigInfo(type).Settings.Count))
                    {
                        return WriteResultType.Connection;
                    }
                }

                worker.ReportProgress(progress++);

                // 0x13 プロテクトモード登録
                if (sendToko)
                {
                    if (!SendStructUtil.InitializeStruct0x13(target,
                        SendTarget.ToKo,
                        SettingDataXml.GetConfigInfo(type).Settings.Count))
                    {
                        return WriteResultType.Connection;
                    }
                }
                if (sendJuko)
                {
                    if (!SendStructUtil.InitializeStruct0x13(target,
                        SendTarget.Juko,
                        SettingDataXml.GetConfigInfo(type).Settings.Count))
                    {
                        return WriteResultType.Connection;
                    }
                }

                worker.ReportProgress(progress++);

                // 0x14 投受光器情報送受信
                if (sendToko)
                {
                    // This is the only overload that passes true as the last argument of 0x14.
                    if (!SendStructUtil.SetStruct0x14(target,
                        SendTarget.ToKo,
                        SettingDataXml.GetConfigInfo(type).Settings.Count,
                        CableSettingXml.GetCableSettingOf(SettingDataXml.GetCableInfo(type).CableId),
                        true))
                    {
                        return WriteResultType.Connection;
                    }
                }
                if (sendJuko)
                {
                    if (!SendStructUtil.SetStruct0x14(target,
                        SendTarget.Juko,
                        SettingDataXml.GetConfigInfo(type).Settings.Count,
                        CableSettingXml.GetCableSettingOf(SettingDataXml.GetCableInfo(type).CableId),
                        true))
                    {
                        return WriteResultType.Connection;
                    }
                }

                worker.ReportProgress(progress++);

                // 0x15,0x16,0x20-0x27
                WriteResultType sendStruct = SetStruct(target, type, sendToko, sendJuko, ref progress, ref worker);
                // On failure, returning here skips 0x34, so no write-end structure is sent after a
                // partial write.
                if (sendStruct != WriteResultType.OK)
                {
                    return sendStruct;
                }

                // 0x34 書き込み終了情報
                for (int chNo = 0; chNo < SettingDataXml.GetConfigInfo(type).Settings.Count; chNo++)
                {
                    // The loop is channel-first: channel 0 goes to ToKo and then Juko before
                    // channel 1. Each send uses TargetBlock.All and an empty target string.
                    if (sendToko)
                    {
                        if (!SendStructUtil.SendStruct0x34(target,
                            SendTarget.ToKo,
                            chNo,
                            TargetBlock.All,
                            string.Empty,
                            SettingDataXml.GetConfigInfo(type).Settings.Count))
                        {
                            return WriteResultType.Connection;
                        }
                    }
                    if (sendJuko)
                    {
                        if (!SendStructUtil.SendStruct0x34(target,
                            SendTarget.Juko,
                            chNo,
                            TargetBlock.All,
                            string.Empty,
                            SettingDataXml.GetConfigInfo(type).Settings.Count))
                        {
                            return WriteResultType.Connection;
                        }
                    }
                }
                // A single tick covers the whole 0x34 loop, however many channels it has.
                worker.ReportProgress(progress++);
            }
            finally
            {
                //定周期処理を再開させる
                proc.ProcRestart(string.Empty);
            }

            // OK is returned only after periodic processing has been restarted in the finally.
            return WriteResultType.OK;
        }

        /// <summary>
        /// 書き込みを行う
        /// </summary>
        /// <param name="target">ターゲット</param>
        /// <param name="type">設定データタイプ</param>
        /// <param name="sendToko">投光器に送るか</param>
        /// <param name="sendJuko">受光器に送るか</param>
        /// <param name="progress">プログレス</param>
        /// <param name="worker">バックグラウンドワーカー</param>
        /// <returns>書き込み結果</returns>
        public WriteResultType SetStruct(
            TargetType target,
            SettingDataType type,
            bool sendToko,
            bool sendJuko,
            ref int progress,
            ref BackgroundWorker worker)
        {
            // 0x15 投受光器補助情報送受信
            if (sendToko)
            {
                // ToKo receives the cable's ProjectorAuxId and Juko receives its ReceiverAuxId,
                // both looked up for the given SettingDataType.
                if (!SendStructUtil.SetStruct0x15(target,
                    SendTarget.ToKo,
                    SettingDataXml.GetConfigInfo(type).Settings.Count,
                    SettingDataXml.GetCableInfo(type).ProjectorAuxId))
                {
                    return WriteResultType.Connection;
                }
            }
            if (sendJuko)
            {
                if (!SendStructUtil.SetStruct0x15(target,
                    SendTarget.Juko,
                    SettingDataXml.GetConfigInfo(type).Settings.Count,
                    SettingDataXml.GetCableInfo(type).ReceiverAuxId))
                {
                    return WriteResultType.Connection;
                }
            }

            // The 0x15, 0x16 and 0x26 ticks are reported even when neither side is sent. For ToKo
            // only, SetStruct adds 3 ticks, and for Juko it adds 10.
            worker.ReportProgress(progress++);

            // 0x16 極性設定
            if (sendToko)
            {
                // Polarity is read from the cable setting found by the CableId of the given type.
                // Both sides get the same value.
                if (!SendStructUtil.SetStruct0x16(target,
                    SendTarget.ToKo,
                    SettingDataXml.GetConfigInfo(type).Settings.Count,
                    CableSettingXml.GetCableSettingOf(SettingDataXml.GetCableInfo(type).CableId).Polarity))
                {
                    return WriteResultType.Connection;
                }
            }
            if (sendJuko)
            {
                if (!SendStructUtil.SetStruct0x16(target,
                    SendTarget.Juko,
                    SettingDataXml.GetConfigInfo(type).Settings.Count,
                    CableSettingXml.GetCableSettingOf(SettingDataXml.GetCableInfo(type).CableId).Polarity))
                {
                    return WriteResultType.Connection;
                }
            }

            worker.ReportProgress(progress++);

            // 0x20 ブランキング設定要求    
            if (sendJuko) 
            {
                // 0x20 through 0x25, and 0x27, are sent only when sendJuko is set and take no
                // SendTarget. Their progress ticks sit inside these ifs, so they vanish when Juko
                // is not sent.
                if (!SendStructUtil.SetStruct0x20(target,
                    SettingDataXml.GetBlankingInfo(type).Settings))
                {
                    return WriteResultType.Connection;
                }

                worker.ReportProgress(progress++);
            }
            if (sendJuko) 
            {
                // 0x21 reuses the blanking settings sent in 0x20, with subcode BlankingGamma.
                if (!SendStructUtil.SetStruct0x21(target,
                    SubCodeType.BlankingGamma,
                    SettingDataXml.GetBlankingInfo(type).Settings))
                {
                    return WriteResultType.Connection;
                }
                // 分割ブランキング初期化
                if (target == TargetType.ProjectorAndReceiver)
                {
                    if (!SendStructUtil.InitializeStruct0x21(
                        TargetType.ProjectorAndReceiver,
                        SubCodeType.DivBlankingInitialize,
                        SettingDataXml.GetConfigInfo(type).Settings.Count))
                    {
                        return WriteResultType.Connection;
                    }
                }
                worker.ReportProgress(progress++);
            }

            // 0x22 ミューティング設定要求
            if (sendJuko) 
            {
                // 0x22 and 0x23 are both built from the same muting info object.
                if (!SendStructUtil.SetStruct0x22(target,
                    SettingDataXml.GetMutingInfo(type)))
                {
                    return WriteResultType.Connection;
                }

                worker.ReportProgress(progress++);
            }

            // 0x23 オーバーライド設定
            if (sendJuko)
            {
                if (!SendStructUtil.SetStruct0x23(target,
                SettingDataXml.GetMutingInfo(type)))
                {
                    return WriteResultType.Connection;
                }

                worker.ReportProgress(progress++);
            }

            // 0x24 インターロック・安全リセット条件
            if (sendJuko) 
            {
                // 0x24 takes the channel count together with the interlock info for the given
                // type.
                if (!SendStructUtil.SetStruct0x24(target,
                    SettingDataXml.GetConfigInfo(type).Settings.Count,
                    SettingDataXml.GetInterlockInfo(type)))
                {
                    return WriteResultType.Connection;
                }

                worker.ReportProgress(progress++);
            }

            // 0x25 モニタ出力条件    
            if (sendJuko) 
            {
                // 0x25 likewise takes the channel count together with the monitor info.
                if (!SendStructUtil.SetStruct0x25(target,
                    SettingDataXml.GetConfigInfo(type).Settings.Count,
                    SettingDataXml.GetMonitorInfo(type)))
                {
                    return WriteResultType.Connection;
                }

                worker.ReportProgress(progress++);
            }

            // 0x26 ランプ設定要求
            if (sendToko)
            {
                // Like 0x15 and 0x16, 0x26 goes to each selected side, and the tick after it is
                // unconditional.
                if (!SendStructUtil.SetStruct0x26(target,
                    SendTarget.ToKo,
                    SettingDataXml.GetLampInfo(type).Settings))
                {
                    return WriteResultType.Connection;
                }
            }
            if (sendJuko)
            {
                if (!SendStructUtil.SetStruct0x26(target,
                    SendTarget.Juko,
                    SettingDataXml.GetLampInfo(type).Settings))
                {
                    return WriteResultType.Connection;
                }
            }

            worker.ReportProgress(progress++);

            // 0x27 断線検出要求
            if (sendJuko) 
            {
                // The break-wire setting comes from the muting info rather than a separate lookup.
                if (!SendStructUtil.SetStruct0x27(target,
                    SettingDataXml.GetConfigInfo(type).Settings.Count,
                    SettingDataXml.GetMutingInfo(type).BreakWireDetection))
                {
                    return WriteResultType.Connection;
                }

                worker.ReportProgress(progress++);
            }

            // OK here means every step that the flags selected was accepted. With both flags
            // false, nothing is sent and OK is still returned.
            return WriteResultType.OK;
        }
    }
}
