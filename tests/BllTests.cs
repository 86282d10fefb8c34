/*
 * Runs the Bll jobs (reading, writing, shipment setting, maintenance mode and the P4002 functions)
 * against the LightCurtainDevice from DeviceFixture. Each test first puts values into the device's
 * live units or its stored copy. It then calls Connect, which loads the status and unit identity
 * into LightCurtainMem in place of periodic polling, and runs one job with a worker from Worker.
 * Read tests check what the job put into SettingDataXml, and write tests check the structures the
 * device now holds. MakeSet builds the setting set that the write, shipment and file tests send or
 * save.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;

using Bll;
using Common.Util;
using Common.Xml.Cable;
using Common.Xml.LightCurtain;
using Dal;
using Structure.Com;
using Stubs;
using Xunit;
using static Common.Util.ConstUtil.TStruct;

namespace SF4D.Tests
{
    /// <summary>
    /// Bll の各ジョブを Bll の入口から SendStructUtil, IFUnitCom, シリアルポートを通してスタンドインまで動かすテスト。
    /// IFUnitCom はシングルトンなので Dal のテストと同じコレクションで順に実行する
    /// </summary>
    [Collection("Device")]
    public class BllTests
    {
        /// <summary>出荷設定とファイルを開くテストが共に使う格納先 (HandleData = Shipment = Setting) のロック</summary>
        internal static readonly object HandleDataLock = new object();

        /// <summary>
        /// The same device instance serves every test in the Device collection, so each test sets
        /// the values it later checks.
        /// </summary>
        private readonly LightCurtainDevice device;

        public BllTests(DeviceFixture fixture)
        {
            device = fixture.Device;
            // Loads the cable definitions. The last P4002 test checks the aux outputs it reads
            // against the cable's list.
            CableSettingXml.Read();
        }

        /// <summary>進捗を報告できるワーカー (ReportProgress が例外にならない)</summary>
        private static BackgroundWorker Worker()
        {
            return new BackgroundWorker { WorkerReportsProgress = true };
        }

        /// <summary>接続台数を決め、定周期処理の代わりに 0x02/0x03 を読み、書込み先のシリアルを保存する</summary>
        private void Connect(int toko, int juko)
        {
            device.SetUnits(toko, juko);
            Assert.True(LightCurtainMem.UpdateStruct0x02());
            Assert.True(LightCurtainMem.UpdateStruct0x03());
            LightCurtainMem.SaveWriteProcessTarget();
        }

        /// <summary>1CH の設定一式を作る (ケーブル 3、補助出力 1/2、インターロック、EDM、受光器ランプ 水色点滅、ミューティング方式 クロス)</summary>
        internal static void MakeSet(SettingDataType type, string special, int beams)
        {
            // Clearing first keeps settings from an earlier test in the same store from mixing
            // into this set.
            SettingDataXml.ClearAllData(type);
            ConfigInfo config = new ConfigInfo();
            config.Settings.Add(new ConfigSetting("SF4D", "F", beams, special));
            SettingDataXml.SetConfigInfo(config, type);
            // Settings[0] is used right after this, so the muting info must be initialised first.
            // Blanking and lamp info are initialised the same way.
            SettingDataXml.InitializeMutingInfo(type);
            MutingInfo muting = SettingDataXml.GetMutingInfo(type);
            muting.Settings[0].MutingMode = MutingSetting.MutingModes.Cross;
            SettingDataXml.SetMutingInfo(muting, type);
            SettingDataXml.InitializeBlankingInfo(type);
            SettingDataXml.InitializeLampInfo(type);
            LampInfo lamp = SettingDataXml.GetLampInfo(type);
            // Lamp state 3, aqua, flashing is checked after a write as Hyojito1AquaFlashing == 3.
            lamp.Settings[0].Receiver.Add(new LampDetail(3, (int)LampDetail.Colors.Aqua, (int)LampDetail.Lights.Flashing));
            SettingDataXml.SetLampInfo(lamp, type);
            // Cable 3, projector aux 1 and receiver aux 2 come back from the units as CableStatus
            // 3, TokoHojoSet 1 and JukoHojoSet 2.
            SettingDataXml.SetCableInfo(new CableInfo { CableId = 3, ProjectorAuxId = 1, ReceiverAuxId = 2 }, type);
            SettingDataXml.SetInterlockInfo(new InterlockInfo { LockSet = InterLockSet.Manual, LockJoken = InterLockJoken.ReStart }, type);
            SettingDataXml.SetMonitorInfo(new MonitorInfo { EdmSetting = MonitorInfo.EdmSettings.Enabled, LagAllow = 2 }, type);
            SettingDataXml.SetConStatus(ConStatus.BOTH, type);
        }

        [Fact]
        public void ReadLightCurtain_FillsTheSetWithWhatTheUnitsHold()
        {
            // Channels 0 and 1 get model SF4D01, pitch H and 24 or 25 beams. Channel 1 is later
            // read as series SF4D, special "01", pitch H and 25 beams.
            for (int ch = 0; ch < 2; ch++)
            {
                device.GetUnit(SendTarget.Toko, ch).SetModel("SF4D01", "H", (byte)(24 + ch));
                device.GetUnit(SendTarget.Juko, ch).SetModel("SF4D01", "H", (byte)(24 + ch));
            }
            Struct0x01 receiver = device.GetUnit(SendTarget.Juko, 0).Settings;
            receiver.CableStatus = 2;
            // The projector aux is taken from the projector unit (TokoHojoSet 6, set below) and
            // the receiver aux from the receiver (JukoHojoSet 5). With CableStatus 2 this gives
            // the expected {2, 6, 5}.
            receiver.TokoHojoSet = receiver.JukoHojoSet = 5; // 補助出力はユニット毎に 1 バイト
            receiver.InterLockJoken = (byte)InterLockJoken.ReStart;
            receiver.InterLockSet = (byte)InterLockSet.Manual;
            receiver.OutMoniterSet = (byte)MonitorInfo.EdmSettings.Enabled;
            // An OutMoniterTime of 3 is read back as LagAllow 3.
            receiver.OutMoniterTime = 3;
            // A value of 4 in Hyojito1GreenFlashing becomes a receiver lamp entry that is green,
            // flashing and has state 4.
            receiver.Hyojito1GreenFlashing = 4;
            device.GetUnit(SendTarget.Toko, 0).Settings.TokoHojoSet = 6;
            // Muting data of the second channel. Condition input F is read as sensor type Sensor
            // with order BtoA. InputJisaMax 2500 ms becomes 2.5 s, and KeizokuTime 60 becomes
            // MutingMaxTime 60.
            Struct0x06 muting = (Struct0x06)device.GetUnit(SendTarget.Juko, 1).Read(Struct0x06.CODE, (byte)SubCodeType.MUTING_SEIGYO_NYUURYOKU_MAX);
            muting.JokenInput = (byte)ControlSyouken.F;
            muting.InputJisaMax = 2500;
            muting.KeizokuTime = 60;
            // The receiver's ModelNo carries the muting mode, so channel 1 is read as
            // MutingModes.Up.
            device.GetUnit(SendTarget.Juko, 1).Settings.ModelNo = (byte)MutingSetting.MutingModes.Up;
            ((Struct0x07)device.GetUnit(SendTarget.Juko, 0).Read(Struct0x07.CODE)).KeizokuTime = 30;
            // The 0x07 continuation time of 30 set on channel 0 above is read back as OverrideTime
            // 30.
            Connect(2, 2);

            Assert.True(new ReadLightCurtainBC().GetLightCurtainAllData(SettingDataType.Light, Worker()));

            List<ConfigSetting> config = SettingDataXml.GetConfigInfo(SettingDataType.Light).Settings;
            // Two receivers and two projectors give two channels in the set.
            Assert.Equal(2, config.Count);
            Assert.Equal(new object[] { "SF4D", "01", "H", 25 }, new object[] { config[1].SeriesName, config[1].Special, config[1].PitchType, config[1].BeamCount });
            CableInfo cable = SettingDataXml.GetCableInfo(SettingDataType.Light);
            Assert.Equal(new[] { 2, 6, 5 }, new[] { cable.CableId, cable.ProjectorAuxId, cable.ReceiverAuxId });
            Assert.Equal(InterLockJoken.ReStart, SettingDataXml.GetInterlockInfo(SettingDataType.Light).LockJoken);
            Assert.Equal(InterLockSet.Manual, SettingDataXml.GetInterlockInfo(SettingDataType.Light).LockSet);
            Assert.Equal(MonitorInfo.EdmSettings.Enabled, SettingDataXml.GetMonitorInfo(SettingDataType.Light).EdmSetting);
            Assert.Equal(3, SettingDataXml.GetMonitorInfo(SettingDataType.Light).LagAllow);
            MutingInfo mutingInfo = SettingDataXml.GetMutingInfo(SettingDataType.Light);
            Assert.Equal(30, mutingInfo.OverrideTime);
            Assert.Equal(MutingSetting.SensorTypes.Sensor, mutingInfo.Settings[1].SensorType);
            Assert.Equal(MutingSetting.InputOrders.BtoA, mutingInfo.Settings[1].InputOrder);
            Assert.Equal(2.5, mutingInfo.Settings[1].MutingInputTimeMax);
            Assert.Equal(60, mutingInfo.Settings[1].MutingMaxTime);
            Assert.Equal(MutingSetting.MutingModes.Up, mutingInfo.Settings[1].MutingMode);
            Assert.Contains(SettingDataXml.GetLampInfo(SettingDataType.Light).Settings[0].Receiver,
                lamp => lamp.Color == (int)LampDetail.Colors.Green && lamp.Light == (int)LampDetail.Lights.Flashing && lamp.State == 4);

            // 受光器より投光器の CH が多い場合、受光器のない CH は投光器から取得する
            Connect(2, 1);
            Assert.True(new ReadLightCurtainBC().GetLightCurtainAllData(SettingDataType.Light, Worker()));
            // With one receiver, channel 1 takes its 25 beams from projector unit 1, which was set
            // above.
            Assert.Equal(25, SettingDataXml.GetConfigInfo(SettingDataType.Light).Settings[1].BeamCount);
        }

        [Fact]
        public void ReadIfUnit_FillsTheSetFromTheStoredCopy()
        {
            // The memory unit is the IF unit's stored copy. Model SF4D02 is read back as special
            // "02", pitch A and 40 beams.
            device.GetMemoryUnit(SendTarget.Juko, 0).SetModel("SF4D02", "A", 40);
            device.GetMemoryUnit(SendTarget.Juko, 0).Settings.CableStatus = 4;
            device.GetMemoryUnit(SendTarget.Juko, 0).Settings.ModelNo = (byte)MutingSetting.MutingModes.Up;
            // The stored connection status and channel count decide how many channels of the
            // stored copy are read: here one, receiver only.
            device.Status.MemoryData_ConStatus = (byte)ConStatus.RECEIVER_ONLY;
            device.Status.MemoryData_JukoAllCH = 1;
            Connect(1, 1);

            Assert.True(new ReadLightCurtainBC().GetIfUnitAllData(SettingDataType.Light, Worker()));

            ConfigSetting config = Assert.Single(SettingDataXml.GetConfigInfo(SettingDataType.Light).Settings);
            Assert.Equal(new object[] { "SF4D", "02", "A", 40 }, new object[] { config.SeriesName, config.Special, config.PitchType, config.BeamCount });
            Assert.Equal(4, SettingDataXml.GetCableInfo(SettingDataType.Light).CableId);
            Assert.Equal(MutingSetting.MutingModes.Up, SettingDataXml.GetMutingInfo(SettingDataType.Light).Settings[0].MutingMode);
        }

        [Fact]
        public void WriteLightCurtain_WithPasswordChange_UnitsHoldTheSet()
        {
            Connect(1, 1);
            MakeSet(SettingDataType.Light, "00", 15);
            MutingInfo muting = SettingDataXml.GetMutingInfo(SettingDataType.Light);
            // A value of 2.01 s checks how seconds are converted when sent (see the end of the
            // test).
            muting.Settings[0].MutingInputTimeMax = 2.01;
            SettingDataXml.SetMutingInfo(muting, SettingDataType.Light);

            BackgroundWorker worker = Worker();
            int progress = 0;
            // Keeps only the last value reported, which is compared with the step count below.
            worker.ProgressChanged += (sender, e) => progress = e.ProgressPercentage;

            // This overload gets the password flag, the new code "4321" and Mode1. Both units must
            // then hold code 4321, and the receiver mode Mode1.
            Assert.Equal(WriteLightCurtainBC.WriteResultType.OK,
                new WriteLightCurtainBC().SetAllData(ConStatus.Both, true, "4321", ProtectModes.Mode1, worker));

            // 進捗の最大値 (SendStructNum) まで進む
            MethodInfo method = typeof(WriteLightCurtainBC).GetMethod("SetAllData",
                new[] { typeof(ConStatus), typeof(bool), typeof(string), typeof(ProtectModes), typeof(BackgroundWorker) });
            // SendStructNumAttribute on SetAllData gives the number of progress steps. The last
            // reported progress must equal it.
            Assert.Equal(method.GetCustomAttribute<SendStructNumAttribute>().Num, progress);

            Struct0x01 projector = device.GetUnit(SendTarget.Toko, 0).Settings;
            Struct0x01 receiver = device.GetUnit(SendTarget.Juko, 0).Settings;
            Assert.Equal("4321", projector.ProtectCode);
            Assert.Equal("4321", receiver.ProtectCode);
            Assert.Equal((byte)ProtectModes.Mode1, receiver.ProtectSet);
            Assert.Equal(3, receiver.CableStatus);
            Assert.Equal(1, projector.TokoHojoSet);
            Assert.Equal(2, receiver.JukoHojoSet);
            Assert.Equal((byte)MutingSetting.MutingModes.Cross, receiver.ModelNo);
            Assert.Equal((byte)InterLockJoken.ReStart, receiver.InterLockJoken);
            Assert.Equal((byte)MonitorInfo.EdmSettings.Enabled, receiver.OutMoniterSet);
            Assert.Equal(3, receiver.Hyojito1AquaFlashing);
            // 秒はミリ秒に丸めて送る (2.01 秒 → 2010 ミリ秒)
            Assert.Equal(2010, ((Struct0x06)device.GetUnit(SendTarget.Juko, 0).Read(Struct0x06.CODE, (byte)SubCodeType.MUTING_SEIGYO_NYUURYOKU_MAX)).InputJisaMax);
        }

        [Fact]
        public void WriteIfUnit_StoredCopyHoldsTheSetAndTheCurtainIsUntouched()
        {
            Connect(1, 1);
            // Taken before the write, this shows that writing to the stored copy leaves the live
            // receiver's identity as it was.
            string liveSerial = device.GetUnit(SendTarget.Juko, 0).Identity.SerialNo;
            MakeSet(SettingDataType.Light, "03", 31);

            Assert.Equal(WriteLightCurtainBC.WriteResultType.OK,
                new WriteLightCurtainBC().SetAllData("5678", ProtectModes.NonProtect, Worker()));

            Struct0x01 stored = device.GetMemoryUnit(SendTarget.Juko, 0).Settings;
            // The stored copy gets series plus special as its model (SF4D03), 31 beams, serial
            // "000000", cable 3 and the interlock from MakeSet.
            Assert.Equal(new object[] { "SF4D03", 31, "000000", 3, (int)InterLockJoken.ReStart },
                new object[] { stored.KishuCode, (int)stored.KojikuSu, stored.SerialNo, (int)stored.CableStatus, (int)stored.InterLockJoken });
            Assert.Equal((byte)ConStatus.BOTH, device.Status.MemoryData_ConStatus);
            Assert.Equal(1, device.Status.MemoryData_JukoAllCH);
            Assert.Equal((byte)MutingSetting.MutingModes.Cross, stored.ModelNo);
            Assert.Equal(liveSerial, device.GetUnit(SendTarget.Juko, 0).Identity.SerialNo);
        }

        [Fact]
        public void ShipmentSetting_FromSlcFileWithModelPitchAndSerial()
        {
            string path = Path.Combine(Path.GetTempPath(), "BllTests_" + Path.GetRandomFileName() + ".slc");
            // The Shipment store is the one BllOpenFileTests fills, so the lock is held while it
            // is filled, saved and cleared.
            lock (HandleDataLock)
            {
                try
                {
                    MakeSet(SettingDataType.Shipment, "00", 15);
                    Assert.True(SettingDataXml.Write(path, SettingDataType.Shipment));
                    // Clearing after the save means the job can get the set only from the file.
                    SettingDataXml.ClearAllData(SettingDataType.Shipment);
                    Connect(1, 1);

                    // This job reports Success and not OK. The model, pitch and serial given here
                    // replace what the file set for the receiver, and the serial reaches the
                    // projector too.
                    Assert.Equal(WriteLightCurtainBC.WriteResultType.Success,
                        new P9002BC().WriteShipmentSetting(TargetType.AllCH, path, "SF4D05", "H", "S12345", Worker()));
                }
                finally
                {
                    // The finally deletes the temporary file even when an assertion above fails.
                    File.Delete(path);
                }
            }

            Struct0x01 receiver = device.GetUnit(SendTarget.Juko, 0).Settings;
            Assert.Equal(new object[] { "SF4D05", "H", "S12345", 3, (int)InterLockJoken.ReStart },
                new object[] { receiver.KishuCode, receiver.PitchType, receiver.SerialNo, (int)receiver.CableStatus, (int)receiver.InterLockJoken });
            Assert.Equal("S12345", device.GetUnit(SendTarget.Toko, 0).Identity.SerialNo);
        }

        [Fact]
        public void ShipmentSetting_MissingFileIsAReadErrorAndNothingIsSent()
        {
            // ReceivedBlocks counts the blocks the device got, so an unchanged count shows the job
            // stopped at the file read.
            int before = device.ReceivedBlocks;
            Assert.Equal(WriteLightCurtainBC.WriteResultType.FileReadError,
                new P9002BC().WriteShipmentSetting(TargetType.AllCH, "/nonexistent/x.slc", "SF4D05", "H", "S1", Worker()));
            Assert.Equal(before, device.ReceivedBlocks);
        }

        [Fact]
        public void MaintenanceMode_TakesASnapshotOfStatusAndErrorLogs()
        {
            // Status and error-log values set on the device before the switch must appear in
            // LightCurtainMem afterwards.
            device.GetUnit(SendTarget.Juko, 0).Settings.SindanSet = 1;
            ((Struct0x06)device.GetUnit(SendTarget.Juko, 0).Read(Struct0x06.CODE, (byte)SubCodeType.RECIEVER_ERR_LOG2)).KeizokuTime = 77;
            Connect(1, 1);

            Assert.True(new P3001BC().TransitionMaintenanceMode(Worker()));

            Assert.Equal(1, LightCurtainMem.GetStruct0x01(0, SendTarget.JUKO).SindanSet);
            // The error-log value 77 comes back through LightCurtainMem under SubCodeType.Cnd48.
            Assert.Equal(77, LightCurtainMem.GetStruct0x06(SubCodeType.Cnd48, 1)[0].KeizokuTime);
        }

        [Fact]
        public void P4002_ReadsLightCurtainAndIfUnitInfoAndHistories()
        {
            BaseStruct lockout = device.GetUnit(SendTarget.Juko, 0).Read(Struct0x08.CODE);
            // Block 1 of the lockout structure is set to 1 to 8, followed by zeros.
            lockout.SetData(Filled(8), 1);
            ((Struct0x06)device.GetUnit(SendTarget.Juko, 0).Read(Struct0x06.CODE, (byte)SubCodeType.RECIEVER_STATE)).KeizokuTime = 99;
            device.Status.MemoryData_ConStatus = (byte)ConStatus.RECEIVER_ONLY;
            device.Status.MemoryData_JukoAllCH = 1;
            device.GetMemoryUnit(SendTarget.Juko, 0).SetModel("SF4D07", "F", 55);
            Connect(1, 1);
            P4002BC bc = new P4002BC();

            // IF ユニットの基本情報
            Assert.True(bc.GetInterfaceUnitBasicInfo(true, Worker()));
            Assert.Equal("SF4D07", LightCurtainMem.GetStruct0x01(0, SendTarget.JUKO).KishuCode);

            // 光カーテンの基本情報 (ロックアウト、入射光量、不安定入光) と設定履歴
            Assert.True(bc.GetLightCurtainBasicInfo(true, true, true, Worker()));
            Assert.True(bc.GetLightCurtainSettingHistory(Worker()));
            Assert.Equal(lockout.GetData(1), LightCurtainMem.GetStruct0x08(SendTarget.JUKO, 1)[0].GetData(1));
            // A non-empty block makes sure the equality above does not pass only because both
            // blocks are empty.
            Assert.NotEqual(new byte[BaseStruct.DATA_SIZE], lockout.GetData(1));
            // The state value 99 set on the receiver comes back as setting history.
            Assert.Equal(99, LightCurtainMem.GetStruct0x06(SubCodeType.SettingHistoryOutput_DOJI, 1)[0].KeizokuTime);
        }

        [Fact]
        public void P4002_InitialisesPasswordsCopyProtectLightCurtainAndIfUnit()
        {
            Struct0x01 receiver = device.GetUnit(SendTarget.Juko, 0).Settings;
            // A protect code, Mode1, a copy protect code and set protect flags give each
            // initialise call something to reset.
            receiver.ProtectCode = "1234";
            receiver.ProtectSet = (byte)ProtectModes.Mode1;
            receiver.InterLockJoken = (byte)InterLockJoken.ReStart;
            device.Status.CopyProtectCode = "AB12";
            device.Status.ProtectWrite = device.Status.ProtectRead = device.Status.ProtectInitialize = 1;
            device.Status.MemoryData_ConStatus = (byte)ConStatus.RECEIVER_ONLY;
            Connect(1, 1);
            P4002BC bc = new P4002BC();

            // パスワードの初期化 (P4002PasswordInit)
            Assert.True(bc.SetLightCurtainPassword("0000", ProtectModes.NonProtect, Worker()));
            Assert.Equal(new object[] { "0000", (byte)ProtectModes.NonProtect }, new object[] { receiver.ProtectCode, receiver.ProtectSet });

            // コピープロテクトの初期化 (P4002CopyProtectInit)
            Assert.True(bc.SetCopyProtectPassword("0000", ProtectModes.OFF, ProtectModes.OFF, ProtectModes.OFF, ProtectModes.OFF, Worker()));
            Assert.Equal(new object[] { "0000", 0, 0, 0 },
                new object[] { device.Status.CopyProtectCode, (int)device.Status.ProtectWrite, (int)device.Status.ProtectRead, (int)device.Status.ProtectInitialize });

            // 光カーテンの初期化: インターロックは初期値 (ブランキング同期) になる
            Assert.True(bc.InitializeLightCurtain(Worker()));
            // ReStart, set above, is replaced by the default BlankingSync.
            Assert.Equal((byte)InterLockJoken.BlankingSync, receiver.InterLockJoken);

            // 初期化後に読み直すと、補助出力は読んだケーブルの一覧にある (P2002 が選べる)
            Assert.True(new ReadLightCurtainBC().GetLightCurtainAllData(SettingDataType.Light, Worker()));
            CableInfo cable = SettingDataXml.GetCableInfo(SettingDataType.Light);
            // After the reset, the aux numbers read back must be in the cable's own aux list.
            Assert.Contains(cable.CableSetting.ProjectorAuxOutputs, aux => aux.No == cable.ProjectorAuxId);
            Assert.Contains(cable.CableSetting.ReceiverAuxOutputs, aux => aux.No == cable.ReceiverAuxId);

            // IF ユニットの初期化: 記憶データが消える
            Assert.True(bc.InitializeInterfaceUnit(Worker()));
            Assert.Equal(0, device.Status.MemoryData_ConStatus);
            // After the IF unit is initialised the device stops answering for SilentTime. Waiting
            // it out keeps the next test from meeting a silent device.
            System.Threading.Thread.Sleep(device.SilentTime);
        }

        /// <summary>最初の n バイトが 1, 2, 3... のブロック</summary>
        private static byte[] Filled(int n)
        {
            // Bytes after the first n stay zero. For example, Filled(8) gives 1 to 8 and then
            // zeros up to DATA_SIZE.
            byte[] data = new byte[BaseStruct.DATA_SIZE];
            for (int i = 0; i < n; i++)
            {
                data[i] = (byte)(i + 1);
            }
            return data;
        }
    }
}
