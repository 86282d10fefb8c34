/*
 * Keeps user settings as string key/value pairs in a static in-memory dictionary and saves them to
 * an XML file of Data elements, each with a Key attribute. Read replaces the dictionary with the
 * file's contents. GetData and SetData work only on memory, and Write saves the whole dictionary.
 * Changes are lost unless Write is called after SetData, and a later Read discards unsaved
 * changes. Delete clears both the memory and the file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Common.Xml.Soft
{
    /// <summary>
    /// ソフト設定ファイル（SoftSetting.xml、ユーザーが変更する設定）の読み書きクラス
    /// </summary>
    /// <remarks>
    /// &lt;SoftSetting&gt;&lt;Data Key="LANGUAGE"&gt;auto&lt;/Data&gt;…&lt;/SoftSetting&gt;
    /// </remarks>
    public static class SoftSettingXml
    {
        #region 定数

        /// <summary>キー：言語（"auto", "ja", "en", …）</summary>
        public const string SOFT_SETTING_LANGUAGE = "LANGUAGE";

        /// <summary>キー：最後に開いたファイルのパス</summary>
        public const string SOFT_SETTING_OPEN_FILE_PATH = "OPEN_FILE_PATH";

        /// <summary>キーの接頭辞：最近使ったファイル（"1"～"10"を付ける。値は"No,ファイル名,パス"）</summary>
        public const string SOFT_SETTING_USED_FILE = "USED_FILE";

        #endregion

        #region メンバ変数

        /// <summary>キーと値</summary>
        private static Dictionary<string, string> data = new Dictionary<string, string>();

        #endregion

        #region プロパティ

        /// <summary>ファイルのパス（既定は実行ファイルのフォルダのData\SoftSetting.xml）</summary>
        public static string FilePath { get; set; } = System.IO.Path.Combine(AppContext.BaseDirectory, "Data", "SoftSetting.xml");

        #endregion

        #region メソッド

        /// <summary>
        /// ソフト設定ファイルを読み込みます。ファイルが無い場合は既定値（全キー未設定）になります。
        /// </summary>
        /// <returns>読み込めた（またはファイルが無い）場合はtrue、ファイルが壊れている場合はfalse</returns>
        public static bool Read()
        {
            // The dictionary is replaced before the existence check, so a missing file leaves no
            // earlier values behind and every GetData returns its default.
            data = new Dictionary<string, string>();
            if (!System.IO.File.Exists(FilePath))
            {
                return true;
            }

            try
            {
                foreach (XElement element in XDocument.Load(FilePath).Root.Elements("Data"))
                {
                    // Assigning through the indexer means a duplicate Key keeps the last element's
                    // value. A Data element without a Key attribute gives a null key, which throws
                    // and lands in the catch.
                    data[(string)element.Attribute("Key")] = element.Value;
                }
            }
            catch (Exception)
            {
                // Discards entries read before the failure, so a corrupt file leaves an empty set
                // instead of partial settings.
                data = new Dictionary<string, string>();
                return false;
            }
            return true;
        }

        /// <summary>
        /// ソフト設定ファイルを書き込みます。
        /// </summary>
        public static void Write()
        {
            string directory = System.IO.Path.GetDirectoryName(FilePath);
            // GetDirectoryName gives an empty string for a bare file name, and the file is then
            // saved relative to the current directory. CreateDirectory does nothing if the folder
            // already exists.
            if (!string.IsNullOrEmpty(directory))
            {
                System.IO.Directory.CreateDirectory(directory);
            }
            // Overwrites the file with every key in memory. Unlike Read, this method does not
            // catch exceptions, so save failures reach the caller.
            new XDocument(new XElement("SoftSetting",
                data.Select(kv => new XElement("Data", new XAttribute("Key", kv.Key), kv.Value)))).Save(FilePath);
        }

        /// <summary>
        /// ソフト設定ファイルを削除します（壊れている場合に使用）。
        /// </summary>
        public static void Delete()
        {
            data = new Dictionary<string, string>();
            if (System.IO.File.Exists(FilePath))
            {
                System.IO.File.Delete(FilePath);
            }
        }

        /// <summary>
        /// 設定値を取得します。
        /// </summary>
        /// <param name="key">キー</param>
        /// <param name="defaultValue">キーが無い場合の値</param>
        /// <returns>設定値。キーが無い場合はdefaultValue（省略時は空文字）</returns>
        public static string GetData(string key, string defaultValue = "")
        {
            string value;
            // For example, GetData(SOFT_SETTING_LANGUAGE, "auto") returns "auto" until that key is
            // read from the file or set.
            return data.TryGetValue(key, out value) ? value : defaultValue;
        }

        /// <summary>
        /// 設定値を変更します（ファイルへはWriteで書き込みます）。
        /// </summary>
        /// <param name="key">キー</param>
        /// <param name="value">設定値</param>
        public static void SetData(string key, string value)
        {
            data[key] = value;
        }

        #endregion
    }
}
