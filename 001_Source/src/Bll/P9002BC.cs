/*
 * Writes shipment settings from a file to the connected light curtain. The file goes through the
 * same existence, identifier, tamper and read checks as the open-file path, with every failure
 * mapped to FileReadError, and is read as SettingDataType.Shipment. A 0x02 request then supplies
 * the live connection status, which is passed to WriteLightCurtainBC.SetAllData along with the
 * model code, pitch type, serial number and worker.
 */
using System.IO;
using Common;
using Common.Util;
using Common.Xml.LightCurtain;
using Dal;
using Structure.Com;
using System.ComponentModel;

namespace Bll
{
    /// <summary>
    /// 出荷設定画面のビジネスクラス
    /// </summary>
    public class P9002BC
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public P9002BC()
        {
        }

        /// <summary>
        /// 出荷設定
        /// </summary>
        /// <param name="target">ターゲットの種類</param>
        /// <param name="path">ファイルパス</param>
        /// <param name="kisyuCode">機種コード</param>
        /// <param name="pitchType">ピッチ種別</param>
        /// <param name="serialNo">製造番号</param>
        /// <param name="worker">BackgroundWorkerオブジェクト</param>
        [SendStructNumAttribute(18)]
        public WriteLightCurtainBC.WriteResultType WriteShipmentSetting(TargetType target, string path, string kisyuCode, string pitchType, string serialNo, BackgroundWorker worker)
        {
            // 変数定義
            int pre = 1;

            // ファイル読込
            // ファイルの存在
            if (!File.Exists(path))
            {
                return WriteLightCurtainBC.WriteResultType.FileReadError;
            }

            // 共通データ情報ファイルの識別子
            if (!SettingDataXml.CheckFile(path))
            {
                return WriteLightCurtainBC.WriteResultType.FileReadError;
            }

            // 設定データの改ざんチェック
            if (SettingDataXml.CheckDataPassword(path))
            {
                // A true result from CheckDataPassword counts as a read error, the same as in
                // LoadFileToSettingDataXml.
                return WriteLightCurtainBC.WriteResultType.FileReadError;
            }

            // 出荷設定の読込
            if (SettingDataXml.Read(path, SettingDataType.Shipment) == false)
            {
                return WriteLightCurtainBC.WriteResultType.FileReadError;
            }

            // 指示0x02 稼働状態要求指示
            Struct0x02 structObj;
            // The connection status comes from the device here rather than from LightCurtainMem,
            // and a failed request is reported as Connection, separate from file errors.
            if (SendStructUtil.GetStruct0x02(out structObj) == false)
            {
                return WriteLightCurtainBC.WriteResultType.Connection;
            }
            // Step 1 is reported here; SetAllData receives the worker but not the current value of
            // pre.
            worker.ReportProgress(pre++);

            // 投受光器データ書込み
            ConstUtil.TStruct.ConStatus conStatus;
            WriteLightCurtainBC bc = new WriteLightCurtainBC();
            switch (target)
            {
                case TargetType._NULL_:
                    {
                        // The ConStatus field from the 0x02 reply is cast straight to the enum
                        // before being handed to SetAllData.
                        conStatus = (ConstUtil.TStruct.ConStatus)(structObj.ConStatus);
                        return bc.SetAllData(conStatus, SettingDataType.Shipment, kisyuCode, pitchType, serialNo, worker);
                    }
                default:
                    break;
            }

            // Any target other than _NULL_ writes nothing and returns Connection, even though the
            // shipment file has already been read.
            return WriteLightCurtainBC.WriteResultType.Connection;
        }
    }
}
