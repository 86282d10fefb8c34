/*
 * Reads the full configuration of a connected light curtain or interface unit, channel by channel,
 * and writes it into the setting data that SettingDataXml holds for the caller's SettingDataType.
 * Each public read first pauses the shared PeriodicProc instance. It takes the connection state
 * and channel counts from a Struct0x02 snapshot, then requests the 0x01, 0x04, 0x05, 0x06 and 0x07
 * structures through SendStructUtil; every request except 0x01 is skipped when no receiver is
 * present. The read stops with false on the first failed request or an empty 0x07 reply, and a
 * finally block restarts periodic processing on every exit. Only after all requests succeed is the
 * target data reset from the Flash copy and refilled by the private Set methods in a fixed order.
 * Received data moves between the steps in per-channel arrays of five dictionaries, keyed by
 * SendTarget or by SubCodeType.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Common.Xml.LightCurtain;
using Common.Xml.Cable;
using Dal;
using Structure.Com;
using Common.Util;
using static Common.Util.ConstUtil.TStruct;
using static Common.Xml.LightCurtain.MutingSetting;

namespace Bll
{
    /// <summary>
    /// The class has no fields. State lives only in locals, the PeriodicProc singleton and the
    /// static helpers it calls, so one instance can be reused for repeated reads.
    /// </summary>
    public class ReadLightCurtainBC
    {
        /// <summary>
        /// Both members carry the value 7, so a value of this enum cannot tell the two apart.
        /// </summary>
        public enum SendStructNum
        {
            LightCurtain = 7,
            IF_Unit = 7
        };

        /// <summary>
        /// Empty constructor; nothing needs preparing before a read.
        /// </summary>
        public ReadLightCurtainBC()
        {
        }

        /// <summary>
        /// 光カーテン全情報の取得
        /// </summary>
        /// <param name="type"></param>
        /// <param name="worker"></param>
        /// <returns></returns>
        [SendStructNum(5)]
        public bool GetLightCurtainAllData(SettingDataType type, BackgroundWorker worker)
        {
            // 構成種別データ0x01
            Dictionary<SendTarget, Struct0x01>[] recvDataList0x01 = new Dictionary<SendTarget, Struct0x01>[5];
            // 種別状態2
            Struct0x02 recvData0x02;
            // 作業情報データ0x04
            List<Struct0x04> recvDataList0x04 = new List<Struct0x04>();
            // 定常ビーム選択0x05
            Dictionary<SubCodeType, Struct0x05>[] recvDataList0x05 = new Dictionary<SubCodeType, Struct0x05>[5];
            // 制御入力0x06
            Dictionary<SubCodeType, Struct0x06>[] recvDataList0x06 = new Dictionary<SubCodeType, Struct0x06>[5];
            // 制御モード0x07
            Struct0x07 recvData0x07 = new Struct0x07();
            // Returns true only after every request has succeeded and all setting data has been
            // written. A false return means the read stopped before SettingDataXml was touched.
            // conStatus is assigned inside the try and is still definitely assigned after the
            // finally, because an exception during that read leaves the method before the later
            // steps run.
            ConStatus conStatus;
            // Number of channel entries written into the basic info: the projector count, the
            // receiver count, or the larger of the two when both sides are present. It stays 0 for
            // any other connection state, so no ConfigSetting entries are built.
            int chCount = 0;    //全監視点数

            // ペリオディック処理中断
            PeriodicProc periodicProc = PeriodicProc.GetInstance();
            // Any return false inside this block, and any exception, still runs the finally, so a
            // failed read does not leave periodic processing paused.
            try
            {
                // Progress value passed to worker.ReportProgress; it is a step number, not a
                // percentage. With a receiver present the reports are 1 (0x01), 2 (0x04), 3
                // (0x05), 4 (0x06) and 5 (0x07), matching the 5 in the method's attribute. With
                // only a projector the single report is 1. BackgroundWorker throws
                // InvalidOperationException here unless WorkerReportsProgress is set.
                int sendCount = 1;
                // Must stay paired with the ProcRestart in the finally. Pausing before the first
                // request means every request below runs while periodic processing is paused.
                periodicProc.ProcPause(string.Empty);

                // 種別状態2読み込み
                recvData0x02 = LightCurtainMem.GetStruct0x02();

                // The raw byte is cast without a range check. A value matching none of the three
                // handled states leaves both flags false and chCount 0. Only the 0x01 progress
                // report is then made, the basic info is saved empty, and the other data stays as
                // loaded and initialised.
                conStatus = (ConStatus)recvData0x02.ConStatus;

                // 取得済みフラグ
                bool isProjectorFinished = false;
                // These flags are set before any request and decide which requests are sent. The
                // projector flag gates only the PRJ 0x01 request. The receiver flag gates the RCV
                // 0x01 request and every request from 0x04 to 0x07.
                bool isReceiverFinished = false;

                // 構成状態から取得範囲を決める
                if (conStatus == ConStatus.PROJECTER_ONLY)
                {
                    isProjectorFinished = true;
                    chCount = recvData0x02.TokoAllCH;

                }
                else if (conStatus == ConStatus.RECEIVER_ONLY)
                {
                    isReceiverFinished = true;
                    chCount = recvData0x02.JukoAllCH;

                }
                else if (conStatus == ConStatus.PROJECTER_RECEIVER)
                {
                    isProjectorFinished = true;
                    isReceiverFinished = true;
                    // With both sides present the larger count is used. For example, 4 projector
                    // and 3 receiver channels give chCount 4, so the basic info gets four entries,
                    // and the fourth one is filled from the projector data.
                    chCount = recvData0x02.TokoAllCH > recvData0x02.JukoAllCH ? recvData0x02.TokoAllCH : recvData0x02.JukoAllCH;
                }

                // recvDataList0x01初期化
                for (int i = 0; i < recvDataList0x01.Length; i++)
                {
                    // Every slot gets an empty dictionary, even beyond the channel count. This
                    // lets SetLightCurtainInfo call ContainsKey and lets SetCable and
                    // SetOutSideMonitor take slot 0 without a null check. The array has five
                    // slots, so at most five channels can be stored.
                    recvDataList0x01[i] = new Dictionary<SendTarget, Struct0x01>();
                }

                // 投光部側および受光部側が存在する場合
                // 構成種別取得要求(0xDD)
                if (isProjectorFinished)
                {
                    List<Struct0x01> structList;
                    // Requests one Struct0x01 per projector channel. Entry i of the returned list
                    // is stored in slot i under the PRJ key.
                    bool ret = SendStructUtil.GetStruct0x01(TargetType.LightCurtain, SendTarget.PRJ, recvData0x02.TokoAllCH, out structList);
                    // A failed request ends the whole read before CopyAllData runs, so the target
                    // setting data is left as it was.
                    if (!ret)
                    {
                        return false;
                    }
                    for (int i = 0; i < structList.Count; i++)
                    {
                        recvDataList0x01[i].Add(SendTarget.PRJ, structList[i]);
                    }
                }

                if (isReceiverFinished)
                {
                    List<Struct0x01> structList;
                    // Same request for the receiver side. With both sides present, each slot up to
                    // the smaller count ends up with both a PRJ and an RCV entry.
                    bool ret = SendStructUtil.GetStruct0x01(TargetType.LightCurtain, SendTarget.RCV, recvData0x02.JukoAllCH, out structList);
                    if (!ret)
                    {
                        return false;
                    }
                    for (int i = 0; i < structList.Count; i++)
                    {
                        recvDataList0x01[i].Add(SendTarget.RCV, structList[i]);
                    }
                }
                // Reported once for the 0x01 step, whatever the connection state.
                worker.ReportProgress(sendCount++);


                // 作業情報データ取得要求(0xD7)
                if (isReceiverFinished)
                {
                    // The out list replaces the empty list created above. SetBlanking later
                    // indexes it by receiver channel, so it needs one entry per receiver channel.
                    bool ret = SendStructUtil.GetStruct0x04(TargetType.LightCurtain, recvData0x02.JukoAllCH, out recvDataList0x04);
                    if (!ret)
                    {
                        return false;
                    }
                    worker.ReportProgress(sendCount++);
                }


                // 定常ビーム選択データ取得要求(0xD5)
                // recvDataList0x05初期化
                for (int i = 0; i < recvDataList0x05.Length; i++)
                {
                    // Initialised even when no receiver is present, so SetBlanking's argument
                    // holds empty dictionaries rather than nulls.
                    recvDataList0x05[i] = new Dictionary<SubCodeType, Struct0x05>();
                }

                if (isReceiverFinished)
                {
                    List<Struct0x05> structList = new List<Struct0x05>();
                    // Only the HUKUIMU_EDGE sub-code is requested. SetBlanking reads exactly this
                    // key for the both-ends flag, the floating area and its min/max beam axes.
                    bool ret = SendStructUtil.GetStruct0x05(TargetType.LightCurtain, SubCodeType.HUKUIMU_EDGE, recvData0x02.JukoAllCH, out structList);
                    if (!ret)
                    {
                        return false;
                    }
                    for (int i = 0; i < structList.Count; i++)
                    {
                        recvDataList0x05[i].Add(SubCodeType.HUKUIMU_EDGE, structList[i]);
                    }
                    worker.ReportProgress(sendCount++);
                }


                // 制御入力0x06取得
                // recvDataList0x06初期化
                for (int i = 0; i < recvDataList0x06.Length; i++)
                {
                    recvDataList0x06[i] = new Dictionary<SubCodeType, Struct0x06>();
                }

                if (isReceiverFinished)
                {
                    List<Struct0x06> structList = new List<Struct0x06>();

                    // record1
                    bool ret = SendStructUtil.GetStruct0x06(TargetType.LightCurtain, SubCodeType.MUTING_SEIGYO_NYUURYOKU_MAX, recvData0x02.JukoAllCH, out structList);
                    if (!ret)
                    {
                        return false;
                    }
                    for (int i = 0; i < structList.Count; i++)
                    {
                        // Each channel slot ends up with three entries, one per sub-code requested
                        // in this block. SetMuting reads all three keys for every receiver
                        // channel, so removing one of these requests would make its lookups throw
                        // KeyNotFoundException.
                        recvDataList0x06[i].Add(SubCodeType.MUTING_SEIGYO_NYUURYOKU_MAX, structList[i]);
                    }

                    // A fresh list is created before each request. The out parameter replaces it
                    // in any case, so the previous record's list is left untouched.
                    structList = new List<Struct0x06>();
                    // record2履歴１～８
                    ret = SendStructUtil.GetStruct0x06(TargetType.LightCurtain, SubCodeType.MUTING_SENYO_A2B_HIST1_8, recvData0x02.JukoAllCH, out structList);
                    if (!ret)
                    {
                        return false;
                    }
                    for (int i = 0; i < structList.Count; i++)
                    {
                        recvDataList0x06[i].Add(SubCodeType.MUTING_SENYO_A2B_HIST1_8, structList[i]);
                    }

                    structList = new List<Struct0x06>();
                    // record3履歴１～８
                    ret = SendStructUtil.GetStruct0x06(TargetType.LightCurtain, SubCodeType.MUTING_SENYO_B2A_HIST1_8, recvData0x02.JukoAllCH, out structList);
                    if (!ret)
                    {
                        return false;
                    }
                    for (int i = 0; i < structList.Count; i++)
                    {
                        recvDataList0x06[i].Add(SubCodeType.MUTING_SENYO_B2A_HIST1_8, structList[i]);
                    }

                    // One progress report covers all three 0x06 records.
                    worker.ReportProgress(sendCount++);
                }


                // 制御モード取得要求0x07
                if (isReceiverFinished)
                {
                    List<Struct0x07> structList = new List<Struct0x07>();

                    // The receiver channel count is passed, but only the first returned entry is
                    // kept, because SetMuting uses the control mode as one value for the whole
                    // unit.
                    bool ret = SendStructUtil.GetStruct0x07(TargetType.LightCurtain, recvData0x02.JukoAllCH, out structList);
                    if (!ret)
                    {
                        return false;
                    }
                    // An empty reply counts as a failure. Whenever a receiver is present,
                    // recvData0x07 therefore always holds a received value and never the default
                    // built above.
                    if (structList.Count <= 0)
                    {
                        return false;
                    }
                    recvData0x07 = structList[0];

                    worker.ReportProgress(sendCount++);
                }
            }
            finally
            {
                // Runs on success, on every return false above and on exceptions; the argument
                // matches the one given to ProcPause.
                periodicProc.ProcRestart(string.Empty);
            }

            // 内部データの初期化
            SettingDataXml.CopyAllData(SettingDataType.Flash, type, false);

            // 構成状態の設定
            SettingDataXml.SetConStatus(conStatus, type);

            // 光カーテン基本情報の設定
            SetLightCurtainInfo(conStatus, chCount, type, recvDataList0x01);

            // ケーブル特性情報の設定
            SetCable(conStatus, type, recvDataList0x01[0]);

            // 光軸ミューティング情報の設定
            SetMuting(conStatus, recvData0x02.TokoAllCH, recvData0x02.JukoAllCH, type, recvDataList0x01, recvDataList0x06, recvData0x07);

            // ブランキング情報の設定
            SetBlanking(conStatus, recvData0x02.TokoAllCH, recvData0x02.JukoAllCH, type, recvDataList0x01, recvDataList0x04, recvDataList0x05);

            // インターロック情報の設定
            SetInterLock(conStatus, type, recvDataList0x01);

            // モニター切替情報の設定
            SetOutSideMonitor(conStatus, type, recvDataList0x01[0]);

            // 表示灯情報の設定
            SetLamp(conStatus, recvData0x02.TokoAllCH, recvData0x02.JukoAllCH, type, recvDataList0x01);

            // Reached only after CopyAllData has reset the target data from the Flash copy and
            // every Set step has run in order. SetLightCurtainInfo must come first because it
            // reinitialises the muting, blanking and lamp info that SetMuting and SetLamp then
            // read. SetCable and SetOutSideMonitor look only at channel slot 0.
            return true;
        }


        /// <summary>
        /// IF ユニットの全情報取得
        /// </summary>
        /// <param name="type"></param>
        /// <param name="worker"></param>
        /// <returns></returns>
        [SendStructNum(5)]
        public bool GetIfUnitAllData(SettingDataType type, BackgroundWorker worker)
        {
            // 構成種別データ0x01
            Dictionary<SendTarget, Struct0x01>[] recvDataList0x01 = new Dictionary<SendTarget, Struct0x01>[5];
            // 種別状態2
            Struct0x02 recvData0x02;
            // 作業情報データ0x04
            List<Struct0x04> recvDataList0x04 = new List<Struct0x04>();
            // 定常ビーム選択0x05
            Dictionary<SubCodeType, Struct0x05>[] recvDataList0x05 = new Dictionary<SubCodeType, Struct0x05>[5];
            // 制御入力0x06
            Dictionary<SubCodeType, Struct0x06>[] recvDataList0x06 = new Dictionary<SubCodeType, Struct0x06>[5];
            // 制御モード0x07
            Struct0x07 recvData0x07 = new Struct0x07();
            // Same flow as the light-curtain read, with two differences. Every request targets
            // TargetType.IF_Unit, and the connection state and channel counts come from the
            // MemoryData_ fields of the Struct0x02 snapshot instead of ConStatus, TokoAllCH and
            // JukoAllCH.
            ConStatus conStatus;
            int chCount = 0;    //全監視点数

            // ペリオディック処理中断
            PeriodicProc periodicProc = PeriodicProc.GetInstance();
            try
            {
                // Step counter as in the light-curtain read: values 1 to 5 when a receiver is
                // present, only 1 when it is not.
                int sendCount = 1;
                periodicProc.ProcPause(string.Empty);

                // 種別状態2メモリ読み込み
                recvData0x02 = LightCurtainMem.GetStruct0x02();

                // Taken from MemoryData_ConStatus. An unmatched value again leaves both flags
                // false, so only the 0x01 step is reported and no channel data is requested.
                conStatus = (ConStatus)recvData0x02.MemoryData_ConStatus;

                // 取得済みフラグ
                bool isProjectorFinished = false;
                bool isReceiverFinished = false;

                // 構成状態から取得範囲を決める
                if (conStatus == ConStatus.PROJECTER_ONLY)
                {
                    isProjectorFinished = true;
                    chCount = recvData0x02.MemoryData_TokoAllCH;

                }
                else if (conStatus == ConStatus.RECEIVER_ONLY)
                {
                    isReceiverFinished = true;
                    chCount = recvData0x02.MemoryData_JukoAllCH;

                }
                else if (conStatus == ConStatus.PROJECTER_RECEIVER)
                {
                    isProjectorFinished = true;
                    isReceiverFinished = true;
                    // Larger of the two MemoryData_ counts; for example, 2 projector and 5
                    // receiver channels give 5.
                    chCount = recvData0x02.MemoryData_TokoAllCH > recvData0x02.MemoryData_JukoAllCH ? recvData0x02.MemoryData_TokoAllCH : recvData0x02.MemoryData_JukoAllCH;
                }

                // recvDataList0x01初期化
                for (int i = 0; i < recvDataList0x01.Length; i++)
                {
                    recvDataList0x01[i] = new Dictionary<SendTarget, Struct0x01>();
                }

                // 投光部側および受光部側が存在する場合
                // 構成種別取得要求(0xDD)
                if (isProjectorFinished)
                {
                    List<Struct0x01> structList;
                    // The MemoryData_ projector count decides how many channels are requested, and
                    // therefore how many slots get a PRJ entry.
                    bool ret = SendStructUtil.GetStruct0x01(TargetType.IF_Unit, SendTarget.PRJ, recvData0x02.MemoryData_TokoAllCH, out structList);
                    if (!ret)
                    {
                        return false;
                    }
                    for (int i = 0; i < structList.Count; i++)
                    {
                        recvDataList0x01[i].Add(SendTarget.PRJ, structList[i]);
                    }
                }

                if (isReceiverFinished)
                {
                    List<Struct0x01> structList;
                    // Receiver entries use the MemoryData_ receiver count. That same count later
                    // bounds every receiver loop in the Set methods.
                    bool ret = SendStructUtil.GetStruct0x01(TargetType.IF_Unit, SendTarget.RCV, recvData0x02.MemoryData_JukoAllCH, out structList);
                    if (!ret)
                    {
                        return false;
                    }
                    for (int i = 0; i < structList.Count; i++)
                    {
                        recvDataList0x01[i].Add(SendTarget.RCV, structList[i]);
                    }
                }
                worker.ReportProgress(sendCount++);


                // 作業情報データ取得要求(0xD7)
                if (isReceiverFinished)
                {
                    // The list returned here is indexed per receiver channel in SetBlanking,
                    // exactly as in the light-curtain read.
                    bool ret = SendStructUtil.GetStruct0x04(TargetType.IF_Unit, recvData0x02.MemoryData_JukoAllCH, out recvDataList0x04);
                    if (!ret)
                    {
                        return false;
                    }
                    worker.ReportProgress(sendCount++);
                }


                // 定常ビーム選択データ取得要求(0xD5)
                // recvDataList0x05初期化
                for (int i = 0; i < recvDataList0x05.Length; i++)
                {
                    recvDataList0x05[i] = new Dictionary<SubCodeType, Struct0x05>();
                }

                if (isReceiverFinished)
                {
                    List<Struct0x05> structList = new List<Struct0x05>();
                    // Only HUKUIMU_EDGE is fetched, which is the one 0x05 key that SetBlanking
                    // reads.
                    bool ret = SendStructUtil.GetStruct0x05(TargetType.IF_Unit, SubCodeType.HUKUIMU_EDGE, recvData0x02.MemoryData_JukoAllCH, out structList);
                    if (!ret)
                    {
                        return false;
                    }
                    for (int i = 0; i < structList.Count; i++)
                    {
                        recvDataList0x05[i].Add(SubCodeType.HUKUIMU_EDGE, structList[i]);
                    }
                    worker.ReportProgress(sendCount++);
                }


                // 制御入力0x06取得
                // recvDataList0x06初期化
                for (int i = 0; i < recvDataList0x06.Length; i++)
                {
                    recvDataList0x06[i] = new Dictionary<SubCodeType, Struct0x06>();
                }

                if (isReceiverFinished)
                {
                    List<Struct0x06> structList = new List<Struct0x06>();

                    // record1
                    bool ret = SendStructUtil.GetStruct0x06(TargetType.IF_Unit, SubCodeType.MUTING_SEIGYO_NYUURYOKU_MAX, recvData0x02.MemoryData_JukoAllCH, out structList);
                    if (!ret)
                    {
                        return false;
                    }
                    for (int i = 0; i < structList.Count; i++)
                    {
                        recvDataList0x06[i].Add(SubCodeType.MUTING_SEIGYO_NYUURYOKU_MAX, structList[i]);
                    }

                    structList = new List<Struct0x06>();
                    // record2履歴１～８
                    ret = SendStructUtil.GetStruct0x06(TargetType.IF_Unit, SubCodeType.MUTING_SENYO_A2B_HIST1_8, recvData0x02.MemoryData_JukoAllCH, out structList);
                    if (!ret)
                    {
                        return false;
                    }
                    for (int i = 0; i < structList.Count; i++)
                    {
                        recvDataList0x06[i].Add(SubCodeType.MUTING_SENYO_A2B_HIST1_8, structList[i]);
                    }

                    structList = new List<Struct0x06>();
                    // record3履歴１～８
                    ret = SendStructUtil.GetStruct0x06(TargetType.IF_Unit, SubCodeType.MUTING_SENYO_B2A_HIST1_8, recvData0x02.MemoryData_JukoAllCH, out structList);
                    if (!ret)
                    {
                        return false;
                    }
                    for (int i = 0; i < structList.Count; i++)
                    {
                        recvDataList0x06[i].Add(SubCodeType.MUTING_SENYO_B2A_HIST1_8, structList[i]);
                    }

                    worker.ReportProgress(sendCount++);
                }


                // 制御モード取得要求0x07
                if (isReceiverFinished)
                {
                    List<Struct0x07> structList = new List<Struct0x07>();

                    // Only the first entry is used, and an empty list ends the read with false.
                    bool ret = SendStructUtil.GetStruct0x07(TargetType.IF_Unit, recvData0x02.MemoryData_JukoAllCH, out structList);
                    if (!ret)
                    {
                        return false;
                    }
                    if (structList.Count <= 0)
                    {
                        return false;
                    }
                    recvData0x07 = structList[0];

                    worker.ReportProgress(sendCount++);
                }
            }
            finally
            {
                // Restarts periodic processing on every exit path, as in the light-curtain read.
                periodicProc.ProcRestart(string.Empty);
            }

            // 内部データの初期化
            SettingDataXml.CopyAllData(SettingDataType.Flash, type, false);

            // 構成状態の設定
            SettingDataXml.SetConStatus(conStatus, type);

            // 光カーテン基本情報の設定
            SetLightCurtainInfo(conStatus, chCount, type, recvDataList0x01);

            // ケーブル特性情報の設定
            SetCable(conStatus, type, recvDataList0x01[0]);

            // 光軸ミューティング情報の設定
            SetMuting(conStatus, recvData0x02.MemoryData_TokoAllCH, recvData0x02.MemoryData_JukoAllCH, type, recvDataList0x01, recvDataList0x06, recvData0x07);

            // ブランキング情報の設定
            SetBlanking(conStatus, recvData0x02.MemoryData_TokoAllCH, recvData0x02.MemoryData_JukoAllCH, type, recvDataList0x01, recvDataList0x04, recvDataList0x05);

            // インターロック情報の設定
            SetInterLock(conStatus, type, recvDataList0x01);

            // モニター切替情報の設定
            SetOutSideMonitor(conStatus, type, recvDataList0x01[0]);

            // 表示灯情報の設定
            SetLamp(conStatus, recvData0x02.MemoryData_TokoAllCH, recvData0x02.MemoryData_JukoAllCH, type, recvDataList0x01);

            // Returns true only after the same Set sequence, fed with the MemoryData_ channel
            // counts, has written all setting data.
            return true;
        }

        /// <summary>
        /// 光カーテン基本情報の設定
        /// </summary>
        /// <param name="conStatus"></param>
        /// <param name="chCount"></param>
        /// <param name="type"></param>
        /// <param name="recvDataList0x01"></param>
        private void SetLightCurtainInfo(ConStatus conStatus, int chCount, SettingDataType type, Dictionary<SendTarget, Struct0x01>[] recvDataList0x01)
        {

            // Builds one ConfigSetting per channel from the 0x01 data and saves them as the basic
            // info. It then reinitialises the muting, blanking and lamp info so the later Set
            // steps start from fresh data. sendTarget picks whose data describes a channel: the
            // projector when it is alone, otherwise the receiver, with a per-channel switch to PRJ
            // inside the loop.
            SendTarget sendTarget;  //データ取得先

            if (conStatus == ConStatus.PROJECTER_ONLY)
            {
                sendTarget = SendTarget.PRJ;

            }
            else
            {
                //conStatus==ConStatus.RECEIVER_ONLY or conStatus==ConStatus.PROJECTER_RECEIVER
                sendTarget = SendTarget.RCV;
            }


            // 光カーテン基本情報
            ConfigInfo confInfo = new ConfigInfo();

            // Runs chCount times, which assumes that slots 0 to chCount-1 each hold at least one
            // side's entry.
            for (int i = 0; i < chCount; i++)
            {
                // Fallback for channels that only the projector reports. Once switched, sendTarget
                // stays PRJ for all later channels. For example, 3 projector and 2 receiver
                // channels give channels 0 and 1 from RCV and channel 2 from PRJ.
                if (!recvDataList0x01[i].ContainsKey(sendTarget)) sendTarget = SendTarget.PRJ;
                string series = string.Empty;
                string special = string.Empty;
                // A code shorter than six characters leaves both parts empty. Otherwise characters
                // 0 to 3 become the series and characters 4 and 5 the special part, and anything
                // after the sixth is dropped. For example, "ABCDEFG" gives "ABCD" and "EF".
                if (recvDataList0x01[i][sendTarget].KishuCode.Length >= 6)
                {
                    series = recvDataList0x01[i][sendTarget].KishuCode.Substring(0, 4);
                    special = recvDataList0x01[i][sendTarget].KishuCode.Substring(4, 2);
                }

                // Settings are appended in channel order, so the list index equals the channel
                // index.
                ConfigSetting confSetting = new ConfigSetting();
                confSetting.SeriesName = series;
                // Pitch type and beam count come from the same side as the model code for that
                // channel.
                confSetting.PitchType = recvDataList0x01[i][sendTarget].PitchType;
                confSetting.BeamCount = recvDataList0x01[i][sendTarget].KojikuSu;
                confSetting.Special = special;
                confInfo.Settings.Add(confSetting);
            }


            // 光カーテン基本情報設定値のファイル保存
            SettingDataXml.SetConfigInfo(confInfo, type);


            // ミューティング情報ファイルの初期化
            SettingDataXml.InitializeMutingInfo(type);

            // ブランキング情報ファイルの初期化
            SettingDataXml.InitializeBlankingInfo(type);

            //表示灯情報ファイルの初期化
            SettingDataXml.InitializeLampInfo(type);
        }

        /// <summary>
        /// ケーブル特性情報設定
        /// </summary>
        /// <param name="conStatus"></param>
        /// <param name="type"></param>
        /// <param name="recvData0x01"></param>
        private void SetCable(ConStatus conStatus, SettingDataType type, Dictionary<SendTarget, Struct0x01> recvData0x01)
        {
            // ケーブル特性情報
            CableInfo cableInfo = SettingDataXml.GetCableInfo(type);

            // ケーブル開閉⇒EDM化
            if (conStatus == ConStatus.PROJECTER_RECEIVER)
            {
                // 投受光器
                cableInfo.CableId = recvData0x01[SendTarget.RCV].CableStatus;
                // Starts from the cable info already stored for this type, overwrites the ids
                // reported by the connected sides, and saves the result. Only channel slot 0 is
                // read. With both sides present, each auxiliary id comes from its own side, while
                // the cable id set just above comes from the receiver.
                cableInfo.ProjectorAuxId = recvData0x01[SendTarget.PRJ].TokoHojoSet;
                cableInfo.ReceiverAuxId = recvData0x01[SendTarget.RCV].JukoHojoSet;
            }
            else if (conStatus == ConStatus.PROJECTER_ONLY)
            {
                // 投光器のみ
                cableInfo.CableId = recvData0x01[SendTarget.PRJ].CableStatus;
                // Projector only: the receiver auxiliary id is not received, so it is filled from
                // the cable's settings when they list a receiver auxiliary output.
                cableInfo.ProjectorAuxId = recvData0x01[SendTarget.PRJ].TokoHojoSet;
                // The lookup uses the CableId assigned just above, so that assignment must come
                // first. The cable setting is fetched twice, once for the count test and once for
                // the value.
                if (CableSettingXml.GetCableSettingOf(cableInfo.CableId).ReceiverAuxOutputs.Count > 0)
                {
                    // Uses the No of the first listed receiver auxiliary output; any further
                    // outputs are ignored.
                    cableInfo.ReceiverAuxId = CableSettingXml.GetCableSettingOf(cableInfo.CableId).ReceiverAuxOutputs[0].No;
                }
                else
                {
                    // 受光器補助出力がない場合、受光器補助出力開閉パターンは変更しない
                }

            }
            else if (conStatus == ConStatus.RECEIVER_ONLY)
            {
                // 受光器のみ
                cableInfo.CableId = recvData0x01[SendTarget.RCV].CableStatus;
                // Receiver only: mirror of the projector-only case, with the projector auxiliary
                // id taken from the cable's settings.
                cableInfo.ReceiverAuxId = recvData0x01[SendTarget.RCV].JukoHojoSet;
                // With no projector auxiliary output listed for this cable, ProjectorAuxId keeps
                // the value already stored.
                if (CableSettingXml.GetCableSettingOf(cableInfo.CableId).ProjectorAuxOutputs.Count > 0)
                {
                    cableInfo.ProjectorAuxId = CableSettingXml.GetCableSettingOf(cableInfo.CableId).ProjectorAuxOutputs[0].No;
                }
                else
                {
                    // 投光器補助出力がない場合、投光器補助出力開閉パターンは変更しない
                }
            }

            // Saved in every case. For a connection state matching none of the branches, the
            // stored cable info is written back as read.
            SettingDataXml.SetCableInfo(cableInfo, type);

        }

        /// <summary>
        /// 表示灯情報設定
        /// </summary>
        /// <param name="conStatus"></param>
        /// <param name="tokoAllCH"></param>
        /// <param name="jukoAllCH"></param>
        /// <param name="type"></param>
        /// <param name="recvDataList0x01"></param>
        private void SetLamp(ConStatus conStatus, int tokoAllCH, int jukoAllCH, SettingDataType type, Dictionary<SendTarget, Struct0x01>[] recvDataList0x01)
        {
            // Starts from the stored lamp info, which SetLightCurtainInfo has just reinitialised.
            // Settings is indexed by channel, so it must hold at least as many entries as the
            // channel counts used below.
            LampInfo lampInfo = SettingDataXml.GetLampInfo(type);

            // 投光器側の場合
            if (conStatus == ConStatus.PROJECTER_ONLY || conStatus == ConStatus.PROJECTER_RECEIVER)
            {
                // Projector side: each channel's list is rebuilt from the fourteen lamp fields of
                // its PRJ 0x01 data, seven colours each with a lighting value and a flashing
                // value.
                for (int i = 0; i < tokoAllCH; ++i)
                {
                    // Clearing first means no stored entry survives; a channel whose fields are
                    // all zero ends with an empty list.
                    lampInfo.Settings[i].Projector.Clear();

                    // 赤点灯
                    if (recvDataList0x01[i][SendTarget.PRJ].Hyojito1RedLighting != 0)
                    {
                        // Only non-zero fields produce an entry, and State keeps the raw value.
                        // Entries are added in the fixed order red, blue, green, purple, aqua,
                        // yellow, white, lighting before flashing. For example, RedLighting 1 and
                        // GreenFlashing 2 with all other fields 0 give [Red/Lighting/1,
                        // Green/Flashing/2].
                        LampDetail detail = new LampDetail();
                        detail.Color = (int)LampDetail.Colors.Red;
                        detail.Light = (int)LampDetail.Lights.Lighting;
                        detail.State = recvDataList0x01[i][SendTarget.PRJ].Hyojito1RedLighting;
                        lampInfo.Settings[i].Projector.Add(detail);
                    }

                    // 赤点滅
                    if (recvDataList0x01[i][SendTarget.PRJ].Hyojito1RedFlashing != 0)
                    {
                        // Flashing is a separate entry, so a colour with both a lighting and a
                        // flashing value yields two entries.
                        LampDetail detail = new LampDetail();
                        detail.Color = (int)LampDetail.Colors.Red;
                        detail.Light = (int)LampDetail.Lights.Flashing;
                        detail.State = recvDataList0x01[i][SendTarget.PRJ].Hyojito1RedFlashing;
                        lampInfo.Settings[i].Projector.Add(detail);
                    }

                    // 青点灯
                    if (recvDataList0x01[i][SendTarget.PRJ].Hyojito1BlueLighting != 0)
                    {
                        LampDetail detail = new LampDetail();
                        detail.Color = (int)LampDetail.Colors.Blue;
                        detail.Light = (int)LampDetail.Lights.Lighting;
                        detail.State = recvDataList0x01[i][SendTarget.PRJ].Hyojito1BlueLighting;
                        lampInfo.Settings[i].Projector.Add(detail);
                    }

                    // 青点滅
                    if (recvDataList0x01[i][SendTarget.PRJ].Hyojito1BlueFlashing != 0)
                    {
                        LampDetail detail = new LampDetail();
                        detail.Color = (int)LampDetail.Colors.Blue;
                        detail.Light = (int)LampDetail.Lights.Flashing;
                        detail.State = recvDataList0x01[i][SendTarget.PRJ].Hyojito1BlueFlashing;
                        lampInfo.Settings[i].Projector.Add(detail);
                    }

                    // 緑点灯
                    if (recvDataList0x01[i][SendTarget.PRJ].Hyojito1GreenLighting != 0)
                    {
                        LampDetail detail = new LampDetail();
                        detail.Color = (int)LampDetail.Colors.Green;
                        detail.Light = (int)LampDetail.Lights.Lighting;
                        detail.State = recvDataList0x01[i][SendTarget.PRJ].Hyojito1GreenLighting;
                        lampInfo.Settings[i].Projector.Add(detail);
                    }

                    // 緑点滅
                    if (recvDataList0x01[i][SendTarget.PRJ].Hyojito1GreenFlashing != 0)
                    {
                        LampDetail detail = new LampDetail();
                        detail.Color = (int)LampDetail.Colors.Green;
                        detail.Light = (int)LampDetail.Lights.Flashing;
                        detail.State = recvDataList0x01[i][SendTarget.PRJ].Hyojito1GreenFlashing;
                        lampInfo.Settings[i].Projector.Add(detail);
                    }

                    // 紫点灯
                    if (recvDataList0x01[i][SendTarget.PRJ].Hyojito1PurpleLighting != 0)
                    {
                        LampDetail detail = new LampDetail();
                        detail.Color = (int)LampDetail.Colors.Purple;
                        detail.Light = (int)LampDetail.Lights.Lighting;
                        detail.State = recvDataList0x01[i][SendTarget.PRJ].Hyojito1PurpleLighting;
                        lampInfo.Settings[i].Projector.Add(detail);
                    }

                    // 紫点滅
                    if (recvDataList0x01[i][SendTarget.PRJ].Hyojito1PurpleFlashing != 0)
                    {
                        LampDetail detail = new LampDetail();
                        detail.Color = (int)LampDetail.Colors.Purple;
                        detail.Light = (int)LampDetail.Lights.Flashing;
                        detail.State = recvDataList0x01[i][SendTarget.PRJ].Hyojito1PurpleFlashing;
                        lampInfo.Settings[i].Projector.Add(detail);
                    }

                    // 水色点灯
                    if (recvDataList0x01[i][SendTarget.PRJ].Hyojito1AquaLighting != 0)
                    {
                        LampDetail detail = new LampDetail();
                        detail.Color = (int)LampDetail.Colors.Aqua;
                        detail.Light = (int)LampDetail.Lights.Lighting;
                        detail.State = recvDataList0x01[i][SendTarget.PRJ].Hyojito1AquaLighting;
                        lampInfo.Settings[i].Projector.Add(detail);
                    }

                    // 水色点滅
                    if (recvDataList0x01[i][SendTarget.PRJ].Hyojito1AquaFlashing != 0)
                    {
                        LampDetail detail = new LampDetail();
                        detail.Color = (int)LampDetail.Colors.Aqua;
                        detail.Light = (int)LampDetail.Lights.Flashing;
                        detail.State = recvDataList0x01[i][SendTarget.PRJ].Hyojito1AquaFlashing;
                        lampInfo.Settings[i].Projector.Add(detail);
                    }

                    // 黄点灯
                    if (recvDataList0x01[i][SendTarget.PRJ].Hyojito1YellowLighting != 0)
                    {
                        LampDetail detail = new LampDetail();
                        detail.Color = (int)LampDetail.Colors.Yellow;
                        detail.Light = (int)LampDetail.Lights.Lighting;
                        detail.State = recvDataList0x01[i][SendTarget.PRJ].Hyojito1YellowLighting;
                        lampInfo.Settings[i].Projector.Add(detail);
                    }

                    // 黄点滅
                    if (recvDataList0x01[i][SendTarget.PRJ].Hyojito1YellowFlashing != 0)
                    {
                        LampDetail detail = new LampDetail();
                        detail.Color = (int)LampDetail.Colors.Yellow;
                        detail.Light = (int)LampDetail.Lights.Flashing;
                        detail.State = recvDataList0x01[i][SendTarget.PRJ].Hyojito1YellowFlashing;
                        lampInfo.Settings[i].Projector.Add(detail);
                    }

                    // 白点灯
                    if (recvDataList0x01[i][SendTarget.PRJ].Hyojito1WhiteLighting != 0)
                    {
                        LampDetail detail = new LampDetail();
                        detail.Color = (int)LampDetail.Colors.White;
                        detail.Light = (int)LampDetail.Lights.Lighting;
                        detail.State = recvDataList0x01[i][SendTarget.PRJ].Hyojito1WhiteLighting;
                        lampInfo.Settings[i].Projector.Add(detail);
                    }

                    // 白点滅
                    if (recvDataList0x01[i][SendTarget.PRJ].Hyojito1WhiteFlashing != 0)
                    {
                        LampDetail detail = new LampDetail();
                        detail.Color = (int)LampDetail.Colors.White;
                        detail.Light = (int)LampDetail.Lights.Flashing;
                        detail.State = recvDataList0x01[i][SendTarget.PRJ].Hyojito1WhiteFlashing;
                        lampInfo.Settings[i].Projector.Add(detail);
                    }
                }
            }

            //　受光器側の場合
            if (conStatus == ConStatus.RECEIVER_ONLY || conStatus == ConStatus.PROJECTER_RECEIVER)
            {
                // Receiver side: the same fourteen checks against the RCV entry, filling the
                // Receiver list of each channel.
                for (int i = 0; i < jukoAllCH; ++i)
                {
                    // Cleared per channel like the projector side, so only the fields received
                    // here remain.
                    lampInfo.Settings[i].Receiver.Clear();

                    // 赤点灯
                    if (recvDataList0x01[i][SendTarget.RCV].Hyojito1RedLighting != 0)
                    {
                        LampDetail detail = new LampDetail();
                        detail.Color = (int)LampDetail.Colors.Red;
                        detail.Light = (int)LampDetail.Lights.Lighting;
                        detail.State = recvDataList0x01[i][SendTarget.RCV].Hyojito1RedLighting;
                        lampInfo.Settings[i].Receiver.Add(detail);
                    }

                    // 赤点滅
                    if (recvDataList0x01[i][SendTarget.RCV].Hyojito1RedFlashing != 0)
                    {
                        LampDetail detail = new LampDetail();
                        detail.Color = (int)LampDetail.Colors.Red;
                        detail.Light = (int)LampDetail.Lights.Flashing;
                        detail.State = recvDataList0x01[i][SendTarget.RCV].Hyojito1RedFlashing;
                        lampInfo.Settings[i].Receiver.Add(detail);
                    }

                    // 青点灯
                    if (recvDataList0x01[i][SendTarget.RCV].Hyojito1BlueLighting != 0)
                    {
                        LampDetail detail = new LampDetail();
                        detail.Color = (int)LampDetail.Colors.Blue;
                        detail.Light = (int)LampDetail.Lights.Lighting;
                        detail.State = recvDataList0x01[i][SendTarget.RCV].Hyojito1BlueLighting;
                        lampInfo.Settings[i].Receiver.Add(detail);
                    }

                    // 青点滅
                    if (recvDataList0x01[i][SendTarget.RCV].Hyojito1BlueFlashing != 0)
                    {
                        LampDetail detail = new LampDetail();
                        detail.Color = (int)LampDetail.Colors.Blue;
                        detail.Light = (int)LampDetail.Lights.Flashing;
                        detail.State = recvDataList0x01[i][SendTarget.RCV].Hyojito1BlueFlashing;
                        lampInfo.Settings[i].Receiver.Add(detail);
                    }

                    // 緑点灯
                    if (recvDataList0x01[i][SendTarget.RCV].Hyojito1GreenLighting != 0)
                    {
                        LampDetail detail = new LampDetail();
                        detail.Color = (int)LampDetail.Colors.Green;
                        detail.Light = (int)LampDetail.Lights.Lighting;
                        detail.State = recvDataList0x01[i][SendTarget.RCV].Hyojito1GreenLighting;
                        lampInfo.Settings[i].Receiver.Add(detail);
                    }

                    // 緑点滅
                    if (recvDataList0x01[i][SendTarget.RCV].Hyojito1GreenFlashing != 0)
                    {
                        LampDetail detail = new LampDetail();
                        detail.Color = (int)LampDetail.Colors.Green;
                        detail.Light = (int)LampDetail.Lights.Flashing;
                        detail.State = recvDataList0x01[i][SendTarget.RCV].Hyojito1GreenFlashing;
                        lampInfo.Settings[i].Receiver.Add(detail);
                    }

                    // 紫点灯
                    if (recvDataList0x01[i][SendTarget.RCV].Hyojito1PurpleLighting != 0)
                    {
                        LampDetail detail = new LampDetail();
                        detail.Color = (int)LampDetail.Colors.Purple;
                        detail.Light = (int)LampDetail.Lights.Lighting;
                        detail.State = recvDataList0x01[i][SendTarget.RCV].Hyojito1PurpleLighting;
                        lampInfo.Settings[i].Receiver.Add(detail);
                    }

                    // 紫点滅
                    if (recvDataList0x01[i][SendTarget.RCV].Hyojito1PurpleFlashing != 0)
                    {
                        LampDetail detail = new LampDetail();
                        detail.Color = (int)LampDetail.Colors.Purple;
                        detail.Light = (int)LampDetail.Lights.Flashing;
                        detail.State = recvDataList0x01[i][SendTarget.RCV].Hyojito1PurpleFlashing;
                        lampInfo.Settings[i].Receiver.Add(detail);
                    }

                    // 水色点灯
                    if (recvDataList0x01[i][SendTarget.RCV].Hyojito1AquaLighting != 0)
                    {
                        LampDetail detail = new LampDetail();
                        detail.Color = (int)LampDetail.Colors.Aqua;
                        detail.Light = (int)LampDetail.Lights.Lighting;
                        detail.State = recvDataList0x01[i][SendTarget.RCV].Hyojito1AquaLighting;
                        lampInfo.Settings[i].Receiver.Add(detail);
                    }

                    // 水色点滅
                    if (recvDataList0x01[i][SendTarget.RCV].Hyojito1AquaFlashing != 0)
                    {
                        LampDetail detail = new LampDetail();
                        detail.Color = (int)LampDetail.Colors.Aqua;
                        detail.Light = (int)LampDetail.Lights.Flashing;
                        detail.State = recvDataList0x01[i][SendTarget.RCV].Hyojito1AquaFlashing;
                        lampInfo.Settings[i].Receiver.Add(detail);
                    }

                    // 黄点灯
                    if (recvDataList0x01[i][SendTarget.RCV].Hyojito1YellowLighting != 0)
                    {
                        LampDetail detail = new LampDetail();
                        detail.Color = (int)LampDetail.Colors.Yellow;
                        detail.Light = (int)LampDetail.Lights.Lighting;
                        detail.State = recvDataList0x01[i][SendTarget.RCV].Hyojito1YellowLighting;
                        lampInfo.Settings[i].Receiver.Add(detail);
                    }

                    // 黄点滅
                    if (recvDataList0x01[i][SendTarget.RCV].Hyojito1YellowFlashing != 0)
                    {
                        LampDetail detail = new LampDetail();
                        detail.Color = (int)LampDetail.Colors.Yellow;
                        detail.Light = (int)LampDetail.Lights.Flashing;
                        detail.State = recvDataList0x01[i][SendTarget.RCV].Hyojito1YellowFlashing;
                        lampInfo.Settings[i].Receiver.Add(detail);
                    }

                    // 白点灯
                    if (recvDataList0x01[i][SendTarget.RCV].Hyojito1WhiteLighting != 0)
                    {
                        LampDetail detail = new LampDetail();
                        detail.Color = (int)LampDetail.Colors.White;
                        detail.Light = (int)LampDetail.Lights.Lighting;
                        detail.State = recvDataList0x01[i][SendTarget.RCV].Hyojito1WhiteLighting;
                        lampInfo.Settings[i].Receiver.Add(detail);
                    }

                    // 白点滅
                    if (recvDataList0x01[i][SendTarget.RCV].Hyojito1WhiteFlashing != 0)
                    {
                        LampDetail detail = new LampDetail();
                        detail.Color = (int)LampDetail.Colors.White;
                        detail.Light = (int)LampDetail.Lights.Flashing;
                        detail.State = recvDataList0x01[i][SendTarget.RCV].Hyojito1WhiteFlashing;
                        lampInfo.Settings[i].Receiver.Add(detail);
                    }
                }
            }

            // 投受光器×2の情報を複製
            if (conStatus == ConStatus.PROJECTER_ONLY)
            {
                // 投光器→受光器にコピー
                for (int i = 0; i < lampInfo.Settings.Count; ++i)
                {
                    // Projector only: every Settings entry, including any beyond tokoAllCH, gets
                    // its Receiver from its Projector, so both sides carry the same lamp pattern.
                    lampInfo.Settings[i].Receiver = lampInfo.Settings[i].Projector;
                }
            }
            else if (conStatus == ConStatus.RECEIVER_ONLY || conStatus == ConStatus.PROJECTER_RECEIVER)
            {
                // 受光器→投光器にコピー
                for (int i = 0; i < lampInfo.Settings.Count; ++i)
                {
                    // With a receiver present, Projector is taken from Receiver. When both sides
                    // are present, the projector lists built in the first loop are therefore
                    // replaced by the receiver's.
                    lampInfo.Settings[i].Projector = lampInfo.Settings[i].Receiver;
                }
            }


            // Saved for every connection state. If none of the three states matched, the lamp info
            // is written back as read.
            SettingDataXml.SetLampInfo(lampInfo, type);
        }

        /// <summary>
        /// 外部モニタ出力情報設定
        /// </summary>
        /// <param name="conStatus"></param>
        /// <param name="type"></param>
        /// <param name="recvData0x01"></param>
        private void SetOutSideMonitor(ConStatus conStatus, SettingDataType type, Dictionary<SendTarget, Struct0x01> recvData0x01)
        {
            // Only a present receiver supplies the external monitor values, and only channel slot
            // 0 is read. With a projector alone, the monitor info is neither read nor saved.
            if (conStatus == ConStatus.PROJECTER_RECEIVER || conStatus == ConStatus.RECEIVER_ONLY)
            {
                // 外部モニタ出力情報
                MonitorInfo monitorInfo = SettingDataXml.GetMonitorInfo(type);

                // The raw OutMoniterSet byte is cast to EdmSettings without a range check, and
                // OutMoniterTime is stored as LagAllow without scaling.
                monitorInfo.EdmSetting = (MonitorInfo.EdmSettings)recvData0x01[SendTarget.RCV].OutMoniterSet;
                monitorInfo.LagAllow = recvData0x01[SendTarget.RCV].OutMoniterTime;
                SettingDataXml.SetMonitorInfo(monitorInfo, type);
            }

        }

        /// <summary>
        /// 光軸ミューティング設定
        /// </summary>
        /// <param name="conStatus"></param>
        /// <param name="tokoAllCH"></param>
        /// <param name="jukoAllCH"></param>
        /// <param name="type"></param>
        /// <param name="recvDataList0x01"></param>
        /// <param name="recvDataList0x06"></param>
        /// <param name="recvData0x07"></param>
        private void SetMuting(ConStatus conStatus, int tokoAllCH, int jukoAllCH, SettingDataType type, Dictionary<SendTarget, Struct0x01>[] recvDataList0x01, Dictionary<SubCodeType, Struct0x06>[] recvDataList0x06, Struct0x07 recvData0x07)
        {
            // Muting data comes from the receiver side only. With a projector alone, the muting
            // info left by SetLightCurtainInfo is not touched.
            if (conStatus == ConStatus.PROJECTER_RECEIVER || conStatus == ConStatus.RECEIVER_ONLY)
            {
                // ミューティング情報
                MutingInfo mutingInfo = SettingDataXml.GetMutingInfo(type);

                // 断線検出設定
                mutingInfo.BreakWireDetection = (MutingInfo.BreakWireDetections)recvDataList0x01[0][SendTarget.RCV].SindanSet;

                // ミューティング上書き設定
                byte temp = recvData0x07.History.Now;

                // Unit-wide values come from channel slot 0 of the 0x01 data and from the single
                // 0x07 record. temp holds that record's current history byte and is cast without a
                // range check.
                mutingInfo.OverrideSetting = (MutingInfo.OverrideSettings)temp;

                // ミューティング継続時間
                mutingInfo.OverrideTime = recvData0x07.KeizokuTime;

                // One MutingSetting is built per receiver channel and replaces the entry at the
                // same index.
                for (int chIndex = 0; chIndex < jukoAllCH; ++chIndex)
                {
                    MutingSetting muting = new MutingSetting();

                    // The receiver's ModelNo is cast directly to the muting mode.
                    muting.MutingMode = (MutingModes)recvDataList0x01[chIndex][SendTarget.RCV].ModelNo;

                    // Condition codes A, B and C mark a button input. Every other code, including
                    // E, F and G, marks a sensor input.
                    if (recvDataList0x06[chIndex][SubCodeType.MUTING_SEIGYO_NYUURYOKU_MAX].JokenInput == (byte)ControlSyouken.A
                        || recvDataList0x06[chIndex][SubCodeType.MUTING_SEIGYO_NYUURYOKU_MAX].JokenInput == (byte)ControlSyouken.B
                        || recvDataList0x06[chIndex][SubCodeType.MUTING_SEIGYO_NYUURYOKU_MAX].JokenInput == (byte)ControlSyouken.C)
                    {
                        muting.SensorType = MutingSetting.SensorTypes.Button;
                    }
                    else
                    {
                        muting.SensorType = MutingSetting.SensorTypes.Sensor;
                    }

                    // Input time differences arrive in milliseconds and are stored in seconds; for
                    // example, 250 becomes 0.25.
                    muting.MutingInputTimeMax = recvDataList0x06[chIndex][SubCodeType.MUTING_SEIGYO_NYUURYOKU_MAX].InputJisaMax / 1000.0;
                    muting.MutingInputTimeMin = recvDataList0x06[chIndex][SubCodeType.MUTING_SEIGYO_NYUURYOKU_MAX].InputJisaMin / 1000.0;

                    // Must follow both the SensorType decision and the millisecond conversion
                    // above, since both are tested here.
                    if (muting.SensorType == MutingSetting.SensorTypes.Button)
                    {
                        //操作部入力の場合はMIN時刻を0.03s待つ。
                        if (muting.MutingInputTimeMin == 0)
                        {
                            // A button input with a zero minimum gets 0.03 s instead. A non-zero
                            // minimum, or a sensor input with a zero minimum, is kept as received.
                            muting.MutingInputTimeMin = 0.03;
                        }
                    }

                    // KeizokuTime is stored as received, while the exit-only delay is converted
                    // from milliseconds like the input times; for example, 1500 becomes 1.5.
                    muting.MutingMaxTime = recvDataList0x06[chIndex][SubCodeType.MUTING_SEIGYO_NYUURYOKU_MAX].KeizokuTime;
                    muting.ExitOnlyTime = recvDataList0x06[chIndex][SubCodeType.MUTING_SEIGYO_NYUURYOKU_MAX].KaijoChienTime / 1000.0;

                    //条件判定（単動エリア指定）
                    if (recvDataList0x06[chIndex][SubCodeType.MUTING_SEIGYO_NYUURYOKU_MAX].JokenInput == (byte)ControlSyouken.A
                        || recvDataList0x06[chIndex][SubCodeType.MUTING_SEIGYO_NYUURYOKU_MAX].JokenInput == (byte)ControlSyouken.E)
                    {
                        // A and E give AtoB, B and F give BtoA, C and G give Combined. Together
                        // with the sensor test above, A, B and C are the button forms and E, F and
                        // G the sensor forms of the same order. Any other code leaves InputOrder
                        // at whatever a new MutingSetting holds.
                        muting.InputOrder = MutingSetting.InputOrders.AtoB;
                    }
                    else if (recvDataList0x06[chIndex][SubCodeType.MUTING_SEIGYO_NYUURYOKU_MAX].JokenInput == (byte)ControlSyouken.B
                            || recvDataList0x06[chIndex][SubCodeType.MUTING_SEIGYO_NYUURYOKU_MAX].JokenInput == (byte)ControlSyouken.F)
                    {
                        muting.InputOrder = MutingSetting.InputOrders.BtoA;
                    }
                    else if (recvDataList0x06[chIndex][SubCodeType.MUTING_SEIGYO_NYUURYOKU_MAX].JokenInput == (byte)ControlSyouken.C
                            || recvDataList0x06[chIndex][SubCodeType.MUTING_SEIGYO_NYUURYOKU_MAX].JokenInput == (byte)ControlSyouken.G)
                    {
                        muting.InputOrder = MutingSetting.InputOrders.Combined;
                    }


                    // Every channel is stored as individual in this path.
                    muting.CommonIndividual = MutingSetting.CommonIndividuals.Indivisual;
                    // Beam count comes from the receiver's 0x01 data for the same channel.
                    muting.BeamCount = (int)recvDataList0x01[chIndex][SendTarget.RCV].KojikuSu;

                    // History arrays from the A-to-B and B-to-A 0x06 records; only the Now byte of
                    // each entry is used.
                    HistoryFlg[] history2 = recvDataList0x06[chIndex][SubCodeType.MUTING_SENYO_A2B_HIST1_8].History;
                    HistoryFlg[] history3 = recvDataList0x06[chIndex][SubCodeType.MUTING_SENYO_B2A_HIST1_8].History;

                    byte[] nowArea2 = new byte[history2.Length];
                    byte[] nowArea3 = new byte[history2.Length];
                    // Copying the Now bytes in order keeps array position equal to history
                    // position before MutingArea.GetAreaData turns them into areas.
                    for (int i = 0; i < nowArea2.Length; ++i)
                    {
                        nowArea2[i] = history2[i].Now;
                    }
                    for (int i = 0; i < nowArea3.Length; ++i)
                    {
                        nowArea3[i] = history3[i].Now;
                    }

                    // AtoBの情報
                    muting.AreaAtoB = MutingArea.GetAreaData(nowArea2);

                    // BtoAの情報
                    muting.AreaBtoA = MutingArea.GetAreaData(nowArea3);

                    // Replaces rather than appends, so Settings must already have an entry at
                    // chIndex.
                    mutingInfo.Settings[chIndex] = muting;
                }

                // Saved once, after all receiver channels are filled.
                SettingDataXml.SetMutingInfo(mutingInfo, type);
            }

        }

        /// <summary>
        /// Reads the stored interlock info and, when a receiver is present, overwrites the
        /// condition and setting from channel slot 0's receiver data before saving. With a
        /// projector alone, the stored values are saved back as read.
        /// </summary>
        private void SetInterLock(ConStatus conStatus, SettingDataType type, Dictionary<SendTarget, Struct0x01>[] recvDataList0x01)
        {
            InterlockInfo interlock = SettingDataXml.GetInterlockInfo(type);
            if (conStatus == ConStatus.PROJECTER_RECEIVER || conStatus == ConStatus.RECEIVER_ONLY)
            {
                // Both bytes are cast to their enums without range checks.
                interlock.LockJoken = (InterLockJoken)recvDataList0x01[0][SendTarget.RCV].InterLockJoken;
                interlock.LockSet = (InterLockSet)recvDataList0x01[0][SendTarget.RCV].InterLockSet;
            }
            SettingDataXml.SetInterlockInfo(interlock, type);
        }

        /// <summary>
        /// ブランキング設定
        /// </summary>
        /// <param name="conStatus"></param>
        /// <param name="tokoAllCH"></param>
        /// <param name="jukoAllCH"></param>
        /// <param name="type"></param>
        /// <param name="recvDataList0x01"></param>
        /// <param name="recvDataList0x04"></param>
        /// <param name="recvDataList0x05"></param>
        private void SetBlanking(ConStatus conStatus, int tokoAllCH, int jukoAllCH, SettingDataType type, Dictionary<SendTarget, Struct0x01>[] recvDataList0x01, List<Struct0x04> recvDataList0x04, Dictionary<SubCodeType, Struct0x05>[] recvDataList0x05)
        {
            // Blanking comes from the receiver side only. A new BlankingInfo is built from scratch
            // instead of starting from the stored blanking info, and nothing is saved when no
            // receiver is present.
            if (conStatus == ConStatus.PROJECTER_RECEIVER || conStatus == ConStatus.RECEIVER_ONLY)
            {
                BlankingInfo blanking = new BlankingInfo();

                // The first pass appends one setting per receiver channel, so Settings[index]
                // exists for the two passes that follow.
                for (int index = 0; index < jukoAllCH; ++index)
                {
                    BlankingSetting blankingSetting = new BlankingSetting();

                    blankingSetting.BeamCount = (int)recvDataList0x01[index][SendTarget.RCV].KojikuSu;
                    // UseBothEnds is the current byte of the 0x05 edge history for that channel.
                    blankingSetting.UseBothEnds = recvDataList0x05[index][SubCodeType.HUKUIMU_EDGE].EdgeHistory.Now;
                    blanking.Settings.Add(blankingSetting);
                }

                // Second pass: fixed areas come from the 0x04 list entry with the same channel
                // index.
                for (int index = 0; index < jukoAllCH; ++index)
                {
                    // 固定ブランキング⇒固定個別(固定ブランキングは使用しない)
                    HistoryFlg[] history = recvDataList0x04[index].History;

                    // Only the Now byte of each history entry is passed to
                    // BlankingArea.GetAreaData.
                    byte[] nowArea = new byte[history.Length];
                    for (int i = 0; i < nowArea.Length; ++i)
                    {
                        nowArea[i] = history[i].Now;
                    }

                    blanking.Settings[index].FixBlankingAreaList = BlankingArea.GetAreaData(nowArea);
                }

                // Third pass: floating areas come from the 0x05 HUKUIMU_EDGE history of each
                // channel.
                for (int index = 0; index < jukoAllCH; ++index)
                {
                    List<BlankingArea> areaList = new List<BlankingArea>();

                    HistoryFlg[] history = recvDataList0x05[index][SubCodeType.HUKUIMU_EDGE].History;

                    byte[] nowArea = new byte[history.Length];
                    for (int i = 0; i < nowArea.Length; ++i)
                    {
                        nowArea[i] = history[i].Now;
                    }
                    // 浮動エリア⇒浮動個別
                    List<BlankingArea> floatingAreaList = BlankingArea.GetAreaData(nowArea);
                    // With no area found, FloatingArea becomes an empty list. Otherwise only the
                    // first area gets setting number 1, the min/max beam axes and the mode, and
                    // any further areas keep what GetAreaData produced.
                    if (floatingAreaList.Count > 0)
                    {
                        floatingAreaList[0].SettingNo = 1;
                        // NewMin and NewMax are cast to int and stored without scaling.
                        floatingAreaList[0].MinBeamAxis = (int)recvDataList0x05[index][SubCodeType.HUKUIMU_EDGE].NewMin;
                        floatingAreaList[0].MaxBeamAxis = (int)recvDataList0x05[index][SubCodeType.HUKUIMU_EDGE].NewMax;
                        floatingAreaList[0].Mode = recvDataList0x05[index][SubCodeType.HUKUIMU_EDGE].RenFurenHistory.Now;

                        // 固定ブランキング及び浮遊エリア
                        areaList.AddRange(floatingAreaList);
                    }

                    // Assigned per channel, replacing the list the setting held.
                    blanking.Settings[index].FloatingArea = areaList;
                }

                // Saved once, after all three passes over the receiver channels.
                SettingDataXml.SetBlankingInfo(blanking, type);
            }
        }
    }
}
