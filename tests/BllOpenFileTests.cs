/*
 * Tests OpenFileBC, which loads a .slc file into the HandleData store of SettingDataXml and keeps
 * the last opened path and a list of recent files in SoftSettingXml. The constructor points
 * SoftSettingXml at a new temporary folder and reads it, and Dispose points it back and reads the
 * real file again. History and open-path entries written here therefore never reach the
 * application's own settings. Code that fills the HandleData store holds BllTests.HandleDataLock,
 * because BllTests is in another xUnit collection and can run at the same time.
 */
using System;
using System.IO;

using Bll;
using Common.Properties;
using Common.Xml.LightCurtain;
using Common.Xml.Soft;
using Xunit;

namespace SF4D.Tests
{
    /// <summary>
    /// .slc ファイルを開くジョブ (OpenFileBC) のテスト。SoftSetting を変えるので設定ファイルのテストと同じコレクションで実行し、
    /// SoftSetting は一時フォルダのファイルに向ける
    /// </summary>
    [Collection("ConfigFiles")]
    public class BllOpenFileTests : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor changes FilePath, so this keeps the real
        /// path for Dispose.
        /// </summary>
        private readonly string savedPath = SoftSettingXml.FilePath;
        private readonly string dir = Path.Combine(Path.GetTempPath(), "BllOpenFileTests_" + Guid.NewGuid().ToString("N"));

        public BllOpenFileTests()
        {
            Directory.CreateDirectory(dir);
            SoftSettingXml.FilePath = Path.Combine(dir, "SoftSetting.xml");
            // No file exists yet at this path, so the read starts every test with an empty history
            // and an empty open path.
            SoftSettingXml.Read();
        }

        public void Dispose()
        {
            SoftSettingXml.FilePath = savedPath;
            // The static values still hold this test's entries, so only reading the restored file
            // brings back the real ones.
            SoftSettingXml.Read();
            Directory.Delete(dir, true);
        }

        [Fact]
        public void LoadFile_FillsTheSetAndRemembersThePath()
        {
            string path = Path.Combine(dir, "a.slc");
            string msg = string.Empty;
            lock (BllTests.HandleDataLock)
            {
                // The one-channel set with 47 beams is written and then cleared. The assertion
                // below can then pass only if the load really filled the store again.
                BllTests.MakeSet(SettingDataType.HandleData, "02", 47);
                Assert.True(SettingDataXml.Write(path, SettingDataType.HandleData));
                SettingDataXml.ClearAllData(SettingDataType.HandleData);

                Assert.True(new OpenFileBC().LoadFileToSettingDataXml(SettingDataType.HandleData, path, ref msg));

                Assert.Equal(47, Assert.Single(SettingDataXml.GetConfigInfo(SettingDataType.HandleData).Settings).BeamCount);
            }
            Assert.Equal(string.Empty, msg);
            // Reading from disk shows that the open path was saved to the file and not only held
            // in memory.
            Assert.True(SoftSettingXml.Read());
            Assert.Equal(path, SoftSettingXml.GetData(SoftSettingXml.SOFT_SETTING_OPEN_FILE_PATH));
        }

        [Fact]
        public void LoadFile_MissingForeignAndTamperedFilesGiveTheirMessages()
        {
            string foreign = Path.Combine(dir, "foreign.slc");
            string tampered = Path.Combine(dir, "tampered.slc");
            // Well-formed XML with a SoftSetting root is not a settings data file, so it gives the
            // "foreign file" message MM0000_04_00130.
            File.WriteAllText(foreign, "<?xml version=\"1.0\"?><SoftSetting><Data Key=\"LANGUAGE\">auto</Data></SoftSetting>");
            lock (BllTests.HandleDataLock)
            {
                BllTests.MakeSet(SettingDataType.HandleData, "00", 15);
                SettingDataXml.Write(tampered, SettingDataType.HandleData);
            }
            // Changing 15 to 16 after the write makes the load fail with MM0000_04_00120, even
            // though the XML is still valid.
            File.WriteAllText(tampered, File.ReadAllText(tampered).Replace("BeamCount=\"15\"", "BeamCount=\"16\""));
            OpenFileBC bc = new OpenFileBC();
            string msg = string.Empty;

            // The same msg is passed to all three calls, and each failing call overwrites it with
            // its own message.
            Assert.False(bc.LoadFileToSettingDataXml(SettingDataType.HandleData, Path.Combine(dir, "none.slc"), ref msg));
            Assert.Equal(Resources.MM0000_04_00110, msg);
            Assert.False(bc.LoadFileToSettingDataXml(SettingDataType.HandleData, foreign, ref msg));
            Assert.Equal(Resources.MM0000_04_00130, msg);
            Assert.False(bc.LoadFileToSettingDataXml(SettingDataType.HandleData, tampered, ref msg));
            Assert.Equal(Resources.MM0000_04_00120, msg);
            // None of the failed loads records an open path.
            Assert.Equal(string.Empty, SoftSettingXml.GetData(SoftSettingXml.SOFT_SETTING_OPEN_FILE_PATH));
        }

        [Fact]
        public void History_KeepsTheTenMostRecentAndMovesAReopenedFileToTheTop()
        {
            // Eleven adds leave ten entries, newest first: f11 down to f2, with f1 dropped. Adding
            // f5 again moves it to entry 1: f5, f11, f10, f9, f8, f7, f6, f4, f3, f2. So entry 2
            // is f11 and entry 10 is f2. Each value is "index,name,path".
            for (int i = 1; i <= 11; i++)
            {
                new OpenFileBC().AddOpenFileHistory("f" + i + ".slc", "/data/f" + i + ".slc");
            }
            new OpenFileBC().AddOpenFileHistory("f5.slc", "/data/f5.slc");

            Assert.True(SoftSettingXml.Read());
            Assert.Equal("1,f5.slc,/data/f5.slc", SoftSettingXml.GetData(SoftSettingXml.SOFT_SETTING_USED_FILE + "1"));
            Assert.Equal("2,f11.slc,/data/f11.slc", SoftSettingXml.GetData(SoftSettingXml.SOFT_SETTING_USED_FILE + "2"));
            Assert.Equal("10,f2.slc,/data/f2.slc", SoftSettingXml.GetData(SoftSettingXml.SOFT_SETTING_USED_FILE + "10"));
            Assert.Equal(string.Empty, SoftSettingXml.GetData(SoftSettingXml.SOFT_SETTING_USED_FILE + "11"));
        }
    }
}
