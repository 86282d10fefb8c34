/*
 * Exercises SettingDataXml's per-storage settings. Registering a configuration under NEW creates
 * muting, blanking and lamp entries for each unit. Per-channel delete and initialize calls act on
 * one index in the IF_UNIT_SETTING storage. MakeThreeChannels clears that storage, registers three
 * units and initializes the three setting kinds. It then writes values that differ by channel, so
 * later asserts can tell which channel moved or was reset. Each Get reads what the matching Set
 * stored, so the helper calls the Set methods before any test reads back.
 */
using Common.Xml.LightCurtain;
using Xunit;

namespace SF4D.Tests
{
    /// <summary>
    /// 設定データ（SettingDataXml）の新規登録と、CH ごとの削除・初期化のテスト
    /// <para>CH ごとのテストは I/Fユニット試験用の格納先を使う</para>
    /// </summary>
    public class SettingDataXmlTests
    {
        /// <summary>
        /// Short alias for the storage that the per-channel tests share; each of them starts from
        /// MakeThreeChannels, which clears it.
        /// </summary>
        private const SettingDataType A = SettingDataType.IF_UNIT_SETTING;

        /// <summary>3CHの設定データを格納先Aに作り、CHごとに見分けられる値を入れる</summary>
        private static void MakeThreeChannels()
        {
            // Clearing first makes the three units added below the only ones, whatever an earlier
            // test left in this storage.
            SettingDataXml.ClearAllData(A);
            ConfigInfo config = new ConfigInfo();
            config.Settings.Add(new ConfigSetting("SF4D", "F", 15, "00"));
            config.Settings.Add(new ConfigSetting("SF4D", "H", 24, "01"));
            config.Settings.Add(new ConfigSetting("SF4D", "A", 32, "00"));
            SettingDataXml.SetConfigInfo(config, A);
            SettingDataXml.InitializeMutingInfo(A);
            SettingDataXml.InitializeBlankingInfo(A);
            SettingDataXml.InitializeLampInfo(A);

            MutingInfo muting = SettingDataXml.GetMutingInfo(A);
            BlankingInfo blanking = SettingDataXml.GetBlankingInfo(A);
            LampInfo lamp = SettingDataXml.GetLampInfo(A);
            for (int ch = 0; ch < 3; ch++)
            {
                // Per-channel markers: ExitOnlyTime is 1.5, 2.5 and 3.5, blanking starts at axis
                // 1, 2 and 3, and the added receiver lamp has State 10, 11 and 12.
                muting.Settings[ch].ExitOnlyTime = 1.5 + ch;
                muting.Settings[ch].AreaBtoA = MutingArea.GetAreaData(new byte[] { 0, 1, 1, 0, (byte)ch });
                blanking.Settings[ch].FixBlankingAreaList.Add(new BlankingArea { StartBeamAxis = ch + 1, EndBeamAxis = ch + 2 });
                lamp.Settings[ch].Receiver.Add(new LampDetail(10 + ch, (int)LampDetail.Colors.Aqua, (int)LampDetail.Lights.Flashing));
            }
            // OverrideTime belongs to the whole muting info rather than to a channel, so it shows
            // whether a per-channel reset leaves shared values alone.
            muting.OverrideTime = 12.3;
            SettingDataXml.SetMutingInfo(muting, A);
            SettingDataXml.SetBlankingInfo(blanking, A);
            SettingDataXml.SetLampInfo(lamp, A);
        }

        [Fact]
        public void NewRegistrationHoldsInitialSettingsForEachChannel()
        {
            // 新規作成は編集中の設定を消してから、構成画面 (P2001) が新規登録する
            SettingDataXml.ClearAllData(SettingDataType.EDIT);
            ConfigInfo config = new ConfigInfo();
            config.Settings.Add(new ConfigSetting("SF4D", "F", 15, "00"));
            config.Settings.Add(new ConfigSetting("SF4D", "H", 24, "01"));

            SettingDataXml.SetConfigInfo(config, SettingDataType.NEW);

            MutingInfo muting = SettingDataXml.GetMutingInfo(SettingDataType.NEW);
            Assert.Equal(2, muting.Settings.Count);
            // The second unit has 24 beams, and its initial A-to-B muting area ends at that beam
            // count.
            Assert.Equal(24, muting.Settings[1].AreaAtoB[0].End);
            Assert.Equal(2, SettingDataXml.GetBlankingInfo(SettingDataType.NEW).Settings.Count);
            Assert.Equal(2, SettingDataXml.GetLampInfo(SettingDataType.NEW).Settings.Count);
        }

        [Fact]
        public void DeleteChDataRemovesOnlyThatChannel()
        {
            MakeThreeChannels();
            MutingInfo before = SettingDataXml.GetMutingInfo(A);

            // Removing index 1 shifts the third channel down to index 1.
            SettingDataXml.DeleteChData(1, A);

            MutingInfo after = SettingDataXml.GetMutingInfo(A);
            Assert.Equal(2, after.Settings.Count);
            Assert.Equal(before.Settings[0].ExitOnlyTime, after.Settings[0].ExitOnlyTime);
            Assert.Equal(before.Settings[2].ExitOnlyTime, after.Settings[1].ExitOnlyTime);
            // Index 1 now holds the former third channel: blanking start axis 3, and the added
            // lamp with State 12, which sits at Receiver[2] after the two initial lamps.
            Assert.Equal(3, SettingDataXml.GetBlankingInfo(A).Settings[1].FixBlankingAreaList[0].StartBeamAxis);
            Assert.Equal(12, SettingDataXml.GetLampInfo(A).Settings[1].Receiver[2].State);
        }

        [Fact]
        public void InitializeSettingResetsOnlyThatChannel()
        {
            MakeThreeChannels();

            SettingDataXml.InitializeMutingSetting(A, 1);
            SettingDataXml.InitializeBlankingSetting(A, 1);
            SettingDataXml.InitializeLampSetting(A, 1);

            MutingInfo muting = SettingDataXml.GetMutingInfo(A);
            Assert.Equal(1.5, muting.Settings[0].ExitOnlyTime);
            // Channel 1 returns to its initial exit-only time of 4.0, and its B-to-A area ends at
            // its own 24 beams; channel 0 keeps 1.5 and OverrideTime keeps 12.3.
            Assert.Equal(4.0, muting.Settings[1].ExitOnlyTime);
            Assert.Equal(24, muting.Settings[1].AreaBtoA[0].End);
            Assert.Equal(12.3, muting.OverrideTime);
            BlankingInfo blanking = SettingDataXml.GetBlankingInfo(A);
            Assert.Empty(blanking.Settings[1].FixBlankingAreaList);
            Assert.Single(blanking.Settings[2].FixBlankingAreaList);
            LampInfo lamp = SettingDataXml.GetLampInfo(A);
            // After the reset, channel 1 is back to its two initial receiver lamps, while channel
            // 0 still has its added third lamp.
            Assert.Equal(2, lamp.Settings[1].Receiver.Count);
            Assert.Equal(3, lamp.Settings[0].Receiver.Count);

            // Given an empty MutingInfo, this overload builds entries up to index 2; the 32 beams
            // can only come from the stored configuration of the third unit.
            MutingInfo grown = SettingDataXml.InitializeMutingSetting(A, 2, new MutingInfo());
            Assert.Equal(3, grown.Settings.Count);
            Assert.Equal(32, grown.Settings[2].BeamCount);
        }
    }
}
