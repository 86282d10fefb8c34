/*
 * Defines the Device collection. Its DeviceFixture starts one LightCurtainDevice, points the
 * SoftConfig port name at it and opens the port, and at the end stops periodic processing and the
 * device. DalTests drive the Dal layer directly: PeriodicProc polling into LightCurtainMem,
 * SendStructUtil reads and writes, and the receive timeout. Polling tests request one ProcType,
 * wait with WaitFor until the expected value appears, and then terminate, pause and restart the
 * PeriodicProc singleton. The next test therefore finds that process stopped.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

using Common.ReadOnlyXml.Config;
using Common.Util;
using Common.Xml.LightCurtain;
using Dal;
using Structure.Com;
using Stubs;
using Xunit;

namespace SF4D.Tests
{
    /// <summary>
    /// 機器 (スタンドイン) を使うテストの集まり。IFUnitCom と PeriodicProc はシングルトンなので順に実行する
    /// </summary>
    [CollectionDefinition("Device")]
    public class DeviceCollection : ICollectionFixture<DeviceFixture>
    {
    }

    /// <summary>
    /// 疑似端末上のスタンドインを起動し、SoftConfig のポート名をそのパスにする
    /// </summary>
    public sealed class DeviceFixture : IDisposable
    {
        public DeviceFixture()
        {
            Device = new LightCurtainDevice();
            // 再起動の無応答は受信タイムアウトより短くし、後のテストを待たせない
            Device.SilentTime = TimeSpan.FromSeconds(2);
            Device.Start();
            // SetData changes only the value in memory. The port name is not written to the
            // configuration file.
            SoftConfigXml.SetData(SoftConfigXml.SOFT_CONFIG_IF_UNIT_PORT_NAME, Device.PortName);
            // ここでポートを開いておく (他のテストが SoftConfig を読み直してもつながったまま)
            Struct0x02 status;
            // The result is not checked. The call is there to open the port once for the whole
            // collection.
            SendStructUtil.GetStruct0x02(out status);
        }

        public LightCurtainDevice Device { get; private set; }

        public void Dispose()
        {
            PeriodicProc.GetInstance().Terminate();
            Device.Stop();
        }
    }

    [Collection("Device")]
    public class DalTests
    {
        private readonly LightCurtainDevice device;

        public DalTests(DeviceFixture fixture)
        {
            device = fixture.Device;
        }

        /// <summary>
        /// Checks every 50 ms for up to 10 s. It returns false instead of throwing, so the caller's
        /// Assert.True reports the timeout.
        /// </summary>
        private static bool WaitFor(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > 10000) return false;
                Thread.Sleep(50);
            }
            return true;
        }

        /// <summary>定周期処理を要求し、条件が満たされるまで待ってから止める</summary>
        private static bool PollUntil(PeriodicProc.ProcType type, Func<bool> condition)
        {
            PeriodicProc proc = PeriodicProc.GetInstance();
            proc.RequestProc(type);
            try
            {
                // The finally stops the process even when the wait times out, so a failed test
                // does not leave polling running.
                return WaitFor(condition);
            }
            finally
            {
                proc.TerminateProc(type);
                proc.ProcPause();
                proc.ProcRestart();
            }
        }

        [Fact]
        public void Proc1_PollsStatusAndUnitsIntoLightCurtainMem()
        {
            // Two projectors and three receivers. The models are set on projector channel 1 and
            // receiver channel 2.
            device.SetUnits(2, 3);
            device.GetUnit(SendTarget.Juko, 2).SetModel("SF4D01", "F", 47);
            device.GetUnit(SendTarget.Toko, 1).SetModel("SF4D00", "H", 23);

            PeriodicProc proc = PeriodicProc.GetInstance();
            proc.RequestProc(PeriodicProc.ProcType.Proc1);
            try
            {
                // Receiver channel 2 with model SF4D01, pitch F and 47 beams gives "SF4D-F47-01".
                // Projector SF4D00 with H and 23 gives "SF4D-H23", with no special suffix for
                // "00".
                Assert.True(WaitFor(() => LightCurtainMem.GetTypeName(2, SendTarget.JUKO) == "SF4D-F47-01"));
            }
            finally
            {
                proc.TerminateProc(PeriodicProc.ProcType.Proc1);
                proc.ProcPause();
                proc.ProcRestart();
            }

            Assert.True(LightCurtainMem.IsPolling);
            Assert.Equal(ConstUtil.TStruct.ConStatus.BOTH, LightCurtainMem.GetConStatus());
            Assert.Equal(2, LightCurtainMem.GetProjectorChCount());
            Assert.Equal(3, LightCurtainMem.GetReceiverChCount());
            Assert.Equal("SF4D-H23", LightCurtainMem.GetTypeName(1, SendTarget.TOKO));
        }

        [Fact]
        public void GetStruct0x02_WhileProc1Polls_BothGetTheirAnswers()
        {
            device.SetUnits(1, 1);
            PeriodicProc proc = PeriodicProc.GetInstance();
            proc.RequestProc(PeriodicProc.ProcType.Proc1);
            try
            {
                // Waits until polling has started, so the reads below really overlap it.
                Assert.True(WaitFor(() => LightCurtainMem.IsPolling));
                // 定周期処理が 0x02 を受け、受信タイムアウトが過ぎるまで、画面側からも 0x02 を読み続ける
                Struct0x02 polled = LightCurtainMem.GetStruct0x02();
                Stopwatch watch = Stopwatch.StartNew();
                // The loop continues while the stored status is still the one taken above, or
                // until RECV_TIMEOUT plus 500 ms have passed. Both must be over before it stops.
                while (LightCurtainMem.GetStruct0x02() == polled || watch.ElapsedMilliseconds < IFUnitCom.RECV_TIMEOUT + 500)
                {
                    Struct0x02 status;
                    Assert.True(SendStructUtil.GetStruct0x02(out status));
                    Assert.True(LightCurtainMem.IsPolling);
                    // The 15 s upper limit makes a loop that never ends fail instead of hanging.
                    Assert.InRange(watch.ElapsedMilliseconds, 0, 15000);
                }
            }
            finally
            {
                proc.TerminateProc(PeriodicProc.ProcType.Proc1);
                proc.ProcPause();
                proc.ProcRestart();
            }
        }

        [Fact]
        public void SetStruct0x22_ThenGetStruct0x06_ReadsBackTheMuting()
        {
            device.SetUnits(1, 1);
            MutingSetting setting = new MutingSetting();
            // Seconds become milliseconds (0.5 to 500, 2.0 to 2000, 1.5 to 1500), while
            // MutingMaxTime 600 stays 600. AtoB is read back as JokenInput 1.
            setting.MutingInputTimeMin = 0.5;
            setting.MutingInputTimeMax = 2.0;
            setting.MutingMaxTime = 600;
            setting.ExitOnlyTime = 1.5;
            setting.InputOrder = MutingSetting.InputOrders.AtoB;
            // The area from beam 100 to 200 sets History[99] to History[199]. Indexes 98 and 200
            // stay 0.
            setting.AreaAtoB.Add(new MutingArea { Start = 100, End = 200 });
            MutingInfo info = new MutingInfo();
            info.Settings.Add(setting);

            Assert.True(SendStructUtil.SetStruct0x22(TargetType.LightCurtain, info));
            Struct0x06 read;
            Assert.True(SendStructUtil.GetStruct0x06(TargetType.LightCurtain, SubCodeType.Cable, 0, out read));

            Assert.Equal(1, read.JokenInput);
            Assert.Equal(500, read.InputJisaMin);
            Assert.Equal(2000, read.InputJisaMax);
            Assert.Equal(600, read.KeizokuTime);
            Assert.Equal(1500, read.KaijoChienTime);
            Assert.Equal(0, read.History[98].Now);
            Assert.Equal(1, read.History[99].Now);
            Assert.Equal(1, read.History[199].Now);
            Assert.Equal(0, read.History[200].Now);
        }

        [Fact]
        public void SilentDevice_MakesTheCallFailWithinTheTimeout()
        {
            // After 0x41 the device stops answering, so the next read must fail after roughly
            // RECV_TIMEOUT.
            Assert.True(SendStructUtil.SendStruct0x41());

            Stopwatch watch = Stopwatch.StartNew();
            Struct0x02 status;
            Assert.False(SendStructUtil.GetStruct0x02(out status));
            Assert.InRange(watch.ElapsedMilliseconds, IFUnitCom.RECV_TIMEOUT - 200, IFUnitCom.RECV_TIMEOUT + 1000);
        }

        [Fact]
        public void GetBeamCount_IsFalseForTheChannelAfterTheLast()
        {
            // No projectors and two receivers: channel 1 gives its 31 beams, and channel 2 is past
            // the last one.
            device.SetUnits(0, 2);
            device.GetUnit(SendTarget.Juko, 1).SetModel("SF4D00", "F", 31);
            Assert.True(LightCurtainMem.UpdateStruct0x02());
            Assert.True(LightCurtainMem.UpdateStruct0x03());

            int axis;
            Assert.True(LightCurtainMem.GetBeamCount(1, out axis));
            Assert.Equal(31, axis);
            Assert.False(LightCurtainMem.GetBeamCount(2, out axis));
        }

        [Fact]
        public void OperationMonitor_PollingFillsTheLightStatesFromTheUnits()
        {
            device.SetUnits(1, 1);
            Struct0x51 monitor = new Struct0x51 { OsddOutput = 1, MutingInputB = 1 };
            monitor.Status[0].Nyukoryo = 0x1F;
            monitor.Status[255].Gairanko = 2;
            device.Monitor = monitor;
            Assert.True(LightCurtainMem.UpdateStruct0x02());
            Assert.True(LightCurtainMem.UpdateStruct0x03());

            // P3001: 1CH 目を選び、0x51 を初期化してから運転モニタの定周期処理を始める
            PeriodicProc.GetInstance().TargetCH = 0;
            // The reset clears OsddOutput from an earlier run, which could otherwise end the wait
            // before this poll has read anything.
            LightCurtainMem.ResetStruct0x51();
            Assert.True(PollUntil(PeriodicProc.ProcType.OperationMonitor, () => LightCurtainMem.GetStruct0x51().OsddOutput == 1));

            Struct0x51 read = LightCurtainMem.GetStruct0x51();
            // Beam entries 0 and 255 and the muting input come from the device's monitor data.
            Assert.Equal((0x1F, 2, 1), (read.Status[0].Nyukoryo, read.Status[255].Gairanko, read.MutingInputB));
        }

        [Fact]
        public void GetStruct0x0E_ReadsBothBlocksOfTheMutingTimingChart()
        {
            device.MutingTiming = new Struct0x0E { MuteAON2MuteBON = 1200, LCShako2LCNyuko = 3400, MuteBOff2LCNyuko2 = 5600 };

            Struct0x0E read;
            Assert.True(SendStructUtil.GetStruct0x0E(out read));

            // Values in both blocks of 0x0E must match what the device holds.
            Assert.Equal((1200u, 3400u, 5600u), (read.MuteAON2MuteBON, read.LCShako2LCNyuko, read.MuteBOff2LCNyuko2));
        }

        [Fact]
        public void IfModuleTest_SendsTheLampsAndPollsTheSwitches()
        {
            // P9004: テストモードで異常表示灯と書込み表示灯を点灯
            Assert.True(SendStructUtil.SendStruct0x91(new Struct0x91 { TsushinUnitMode = 1, IzyouIndicatorLight = 1, WriteIndicatorLight = 1 }));
            // The operation lamp was not set, so it stays 0.
            Assert.Equal((1, 1, 0, 1), (device.Control.TsushinUnitMode, device.Control.IzyouIndicatorLight, device.Control.DousaIndicatorLight, device.Control.WriteIndicatorLight));

            // 読出しスイッチが押されているのをスイッチの定周期処理が読む
            device.Panel = new Struct0x90 { PushButtonSWInput2 = 1 };
            // The reset clears the switch state, so only a new SW poll can satisfy the condition.
            LightCurtainMem.ResetStruct0x90();
            Assert.True(PollUntil(PeriodicProc.ProcType.SW, () => LightCurtainMem.GetStruct0x90().PushButtonSWInput2 == 1));
        }

        [Fact]
        public void UnequalChannelCounts_PasswordAndConfigSettingsUseEachSidesCount()
        {
            // One projector and three receivers, each side set to protect mode 1 with code 1234.
            device.SetUnits(1, 3);
            for (int ch = 0; ch < 3; ch++)
            {
                foreach (SendTarget side in new[] { SendTarget.Toko, SendTarget.Juko })
                {
                    device.GetUnit(side, ch).Settings.ProtectSet = 1;
                    device.GetUnit(side, ch).Settings.ProtectCode = "1234";
                }
            }
            Assert.True(LightCurtainMem.UpdateStruct0x02());
            Assert.True(LightCurtainMem.UpdateStruct0x03());
            Assert.True(LightCurtainMem.UpdateStruct0x01());

            bool result;
            bool different;
            // The same code on every connected unit gives result true and different false.
            LightCurtainMem.IsPassword(out result, out different);
            Assert.True(result);
            Assert.False(different);
            // The config settings follow each side's own channel count: 1 projector and 3
            // receivers.
            Assert.Single(LightCurtainMem.GetConfigSettings(SendTarget.TOKO));
            Assert.Equal(3, LightCurtainMem.GetConfigSettings(SendTarget.JUKO).Count);
        }

        [Fact]
        public void SetStruct0x10_WithAnExplicitModel_WritesTheBeamCount()
        {
            device.SetUnits(0, 1);
            List<ConfigSetting> settings = new List<ConfigSetting> { new ConfigSetting("SF4D", "F", 63, "00") };

            // The model SF4D09 and pitch H given here replace the pitch F in the settings, while
            // the beam count 63 comes from the settings.
            Assert.True(SendStructUtil.SetStruct0x10(TargetType.LightCurtain, SendTarget.Juko, settings, "SF4D09", "H"));

            Struct0x03 unit = device.GetUnit(SendTarget.Juko, 0).Identity;
            Assert.Equal("SF4D09", unit.KishuCode);
            Assert.Equal("H", unit.PitchType);
            Assert.Equal(63, unit.KojikuSu);
        }
    }
}
