/*
 * Keeps a static list of mock devices stored as files in a folder, by default "MockDevs" beside
 * the running assembly. LoadMocks refills the list from every *.bin file there, and SaveMocks
 * writes each listed device back. Each file holds the DataContractSerializer XML of one Device and
 * is named by its DeviceId.CodeString.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.IO;


using System.Reflection;

namespace Solriro.Devices {
    public class DeviceMockManager {
        private static string mock_Path = Path.Combine(Path.GetDirectoryName(
            Assembly.GetExecutingAssembly().Location), "MockDevs") + Path.DirectorySeparatorChar;
        private static Dictionary<string, Device> webMockDic = new Dictionary<string, Device>();
        private static IList<Device> mocks = new List<Device>();

        /// <summary>
        /// モックデバイスを保存するフォルダ (既定は実行ファイルと同じ場所の MockDevs)
        /// </summary>
        public static string MockPath {
            get { return mock_Path; }
            // Trailing separators are trimmed and exactly one is added back, so "mocks//" becomes
            // "mocks/" on a forward-slash system.
            set { mock_Path = value.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar; }
        }

        public static IList<Device> GetMockDevices() {
            // Returns the shared list itself, so devices callers add to it are written by
            // SaveMocks.
            return DeviceMockManager.mocks;
        }

        public static void LoadMocks() {
            // Cleared first, so a missing folder leaves the list empty; files that fail to
            // deserialize are skipped.
            mocks.Clear();

            if (Directory.Exists(mock_Path)) {
                var files = Directory.GetFiles(mock_Path, "*.bin", SearchOption.TopDirectoryOnly);
                foreach (var file in files) {
                    Device device = ReadMockDevice(file);
                    if (device != null)
                        mocks.Add(device);                    
                }
            }
        }

        public static void SaveMocks() {
            foreach (var device in mocks) {
                DeviceMockManager.WriteMockDevice(device);
            }
        }

        public static Device ReadMockDevice(String filename) {
            Device device = null;
            // ファイル読み込みストリーム作成
            using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read)) {
                // シリアライザー作成
                DataContractSerializer f = new DataContractSerializer(typeof(Device));
                // Only SerializationException and XmlException are caught, and then null is
                // returned; errors opening the file propagate. MockReflesh runs on each device
                // that loads.
                try {
                    device = (Device)f.ReadObject(fs);
                    device.MockReflesh();
                }
                catch (SerializationException) { }
                catch (System.Xml.XmlException) { }
            }
            return device;
        }

        /// <summary>
        /// FileMode.Create overwrites, so two devices with the same CodeString share one file and
        /// the last write wins.
        /// </summary>
        public static void WriteMockDevice(Device dev) {
            if (!Directory.Exists(mock_Path)) {
                Directory.CreateDirectory(mock_Path);
            }
            // ファイル書き込みストリーム作成
            using (FileStream fs = new FileStream(mock_Path + dev.DeviceId.CodeString + ".bin", 
                FileMode.Create, FileAccess.Write)) {
                // シリアライザー作成
                DataContractSerializer f = new DataContractSerializer(typeof(Device));
                // メモリ上のシリアライズしたい変数をファイルにシリアライズ
                f.WriteObject(fs, dev);
            }
        }

        public static void CreateMockDevs() {
            // Writes one sample Solriro-type device with a virtual COM1 connection; it goes to
            // disk only, not into the list, until LoadMocks runs.
            var id = new DeviceId(new byte[] { 0x04, 0x01, 
                0x00, 0x00, 0x00, 0x00, 0x48, 0x45, 0x4C, 0x4C, 0x4F, 0x21 });
            string name = "My SF-C20";
            ConnectionInfo info = new ConnectionInfo();
            info.Type = ConnectionInfo.Types.VirtualCom;
            info.VirtualComName = "COM1";
            string version = "x.xx";
            string passwd = "PASSWORD";
            var device = DeviceFactory.CreateDevice(id, GroupId.Empty, name, info, version, passwd, null, null, "");
            DeviceMockManager.WriteMockDevice(device);
        }
    }
}
