/*
 * Reads and writes the configuration files through their static XML classes. The SoftSetting tests
 * point FilePath at temporary files and put it back in finally. The SoftConfig, CableSetting,
 * LightCurtainModel and ErrorMaster tests read the files shipped with the application and check
 * fixed values from them, so they change when those files change. Sharing the ConfigFiles
 * collection with BllOpenFileTests keeps these static changes from overlapping.
 */
using System;
using System.IO;
using System.Linq;
using Common.ReadOnlyXml.Config;
using Common.Xml.Cable;
using Common.Xml.Config;
using Common.Xml.Error;
using Common.Xml.Soft;
using Xunit;

namespace SF4D.Tests
{
    /// <summary>
    /// 設定ファイル（SoftSetting, SoftConfig, CableSetting, LightCurtainModel, ErrorMaster）の読み書きのテスト。
    /// 静的な設定値を変えるテストは同じコレクションに入れて並列に走らせない。
    /// </summary>
    [Collection("ConfigFiles")]
    public class ConfigFilesTests
    {
        [Fact]
        public void SoftSetting_WrittenValuesAreReadBack_MissingFileGivesDefaults()
        {
            string saved = SoftSettingXml.FilePath;
            // The folder is not created first, so the first Read works on a file that does not
            // exist yet. It returns true with empty values.
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            try
            {
                SoftSettingXml.FilePath = Path.Combine(dir, "SoftSetting.xml");
                Assert.True(SoftSettingXml.Read());
                Assert.Equal(string.Empty, SoftSettingXml.GetData(SoftSettingXml.SOFT_SETTING_USED_FILE + "1"));

                SoftSettingXml.SetData(SoftSettingXml.SOFT_SETTING_LANGUAGE, "de");
                SoftSettingXml.SetData(SoftSettingXml.SOFT_SETTING_USED_FILE + "1", "1,a.slc,/tmp/a.slc");
                SoftSettingXml.Write();
                // This change is in memory only. The later Read returns "de" from the file, which
                // shows that Read replaces the values in memory.
                SoftSettingXml.SetData(SoftSettingXml.SOFT_SETTING_LANGUAGE, "ja");

                Assert.True(SoftSettingXml.Read());
                Assert.Equal("de", SoftSettingXml.GetData(SoftSettingXml.SOFT_SETTING_LANGUAGE, "auto"));
                Assert.Equal("1,a.slc,/tmp/a.slc", SoftSettingXml.GetData(SoftSettingXml.SOFT_SETTING_USED_FILE + "1"));
            }
            finally
            {
                SoftSettingXml.FilePath = saved;
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void SoftSetting_CorruptFileGivesFalse()
        {
            string saved = SoftSettingXml.FilePath;
            string path = Path.GetTempFileName();
            try
            {
                // Cut-off XML makes Read return false, and Delete still removes the file at
                // FilePath.
                File.WriteAllText(path, "<SoftSetting><Data Key=\"LANGUAGE\">en");
                SoftSettingXml.FilePath = path;
                Assert.False(SoftSettingXml.Read());
                SoftSettingXml.Delete();
                Assert.False(File.Exists(path));
            }
            finally
            {
                SoftSettingXml.FilePath = saved;
                // File.Delete does not throw when the file is already gone, as it is after
                // SoftSettingXml.Delete.
                File.Delete(path);
            }
        }

        [Fact]
        public void SoftConfig_FileValuesAndDefaultsForMissingKey()
        {
            SoftConfigXml.Read();
            // The file's polling time of 1000 wins over the default of 5000. Missing keys give the
            // default passed in.
            Assert.Equal(1000, SoftConfigXml.GetDataValue(SoftConfigXml.SOFT_CONFIG_POLLING_TIME, 5000));
            Assert.Equal(7, SoftConfigXml.GetDataValue("NO_SUCH_KEY", 7));
            Assert.True(SoftConfigXml.GetDataBool("NO_SUCH_KEY", true));
            // The file holds no port name, so this Read also drops the name DeviceFixture set in
            // memory. The port the fixture opened stays open.
            Assert.Equal(string.Empty, SoftConfigXml.GetData(SoftConfigXml.SOFT_CONFIG_IF_UNIT_PORT_NAME));
            // The spec entry for special "01" lists code 1001.
            Assert.Contains("1001", SoftConfigXml.GetSpSpec().Single(s => s.Special == "01").Code);
            Assert.Contains(SoftConfigXml.GetVersionLimit(), v => v.Target == VersionLimit.VersionLimitTargetTypes.IF);
        }

        [Fact]
        public void Cable_FoundByIdWithWiresAndAuxOutputs()
        {
            CableSettingXml.Read();
            CableSetting cable = CableSettingXml.GetCableSettingOf(1);

            // Cable 1 has 12 wires on each side. Wire index 6 on the projector side has function
            // code 8.
            Assert.Equal(12, cable.ProjectorWireSettings.Count);
            Assert.Equal(12, cable.ReceiverWireSettings.Count);
            Assert.Equal(8, cable.ProjectorWireSettings[6].FunctionCode);
            Assert.Equal(CableSetting.OutputPolaritySet.Both, cable.Polarity);
            Assert.True(cable.Synchro == CableSetting.Side.Projector);
            Assert.Equal(2, cable.ProjectorAuxOutputs.Count);
            Assert.Equal("Muting output", cable.ReceiverAuxOutputs.Find(aux => aux.No == 2).Name);
            Assert.Contains(CableSettingXml.CableGroups, g => g.CableIds.Contains(1));
            // An unknown cable id gives null.
            Assert.Null(CableSettingXml.GetCableSettingOf(99));
        }

        [Fact]
        public void LightCurtainModel_BeamCountsOfSeriesAndPitch()
        {
            LightCurtainModelXml.Read();
            var beams = LightCurtainModelXml.GetLightCurtainModel("SF4D", "H").BeamCountList;

            Assert.Equal(8, beams.FirstOrDefault());
            // For SF4D pitch H, the list starts at 8 beams and has 19 entries. An unknown pitch
            // gives an empty list, not null.
            Assert.Equal(19, beams.Count);
            Assert.Empty(LightCurtainModelXml.GetLightCurtainModel("SF4D", "X").BeamCountList);
        }

        [Fact]
        public void ErrorMaster_FoundByCodeAndSide()
        {
            ErrorMasterXml.Read();
            // Error code 32 is defined for the receiver side ("juko") only, so the same code for
            // "toko" gives null.
            ErrorMaster error = ErrorMasterXml.GetData("32", "juko");

            Assert.Equal("E5-1", error.DisplayCode);
            Assert.Equal(2, error.Details.Count);
            Assert.False(string.IsNullOrEmpty(error.Details[1].How));
            Assert.Null(ErrorMasterXml.GetData("32", "toko"));
        }
    }
}
