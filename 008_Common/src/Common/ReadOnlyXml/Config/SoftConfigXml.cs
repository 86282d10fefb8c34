/*
 * Loads SoftConfig.xml into three static collections: key/value strings, special-specification
 * restrictions and version restrictions, each restriction carrying a list of codes. Read builds
 * fresh collections and then swaps the static references, and the getters read whatever the last
 * swap installed. The typed getters all go through GetData, so a missing key and an unparsable
 * value both end at the caller's default. SetData edits only the in-memory dictionary, and the
 * next Read discards such edits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Common.Xml;
using Common.Xml.Soft;

namespace Common.ReadOnlyXml.Config
{
    /// <summary>
    /// ソフト別機能制御ファイル（SoftConfig.xml、読み取り専用）の読込みクラス
    /// </summary>
    /// <remarks>
    /// &lt;SoftConfig&gt;
    ///   &lt;Data Key="POLLING_TIME"&gt;1000&lt;/Data&gt;…
    ///   &lt;SpSpec Special="01" Text=".."&gt;&lt;Code&gt;1001&lt;/Code&gt;…&lt;/SpSpec&gt;
    ///   &lt;VersionLimit Target="Ch" Version=".."&gt;&lt;Code&gt;1003&lt;/Code&gt;…&lt;/VersionLimit&gt;
    /// &lt;/SoftConfig&gt;
    /// </remarks>
    public static class SoftConfigXml
    {
        #region 定数

        /// <summary>ファイル名（実行ファイルのフォルダのData配下）</summary>
        private const string FILE_NAME = "SoftConfig.xml";

        /// <summary>キー：ポーリング時間（ms）</summary>
        public const string SOFT_CONFIG_POLLING_TIME = "POLLING_TIME";

        /// <summary>キー：定周期処理のログを出力するか</summary>
        public const string SOFT_CONFIG_OUTPUT_LOG_PROC = "OUTPUT_LOG_PROC";

        /// <summary>キー：IFユニットのバージョンを確認するか</summary>
        public const string SOFT_CONFIG_CHECK_VERSION_FLAG = "CHECK_VERSION_FLAG";

        /// <summary>キー：確認するIFユニットのバージョン</summary>
        public const string SOFT_CONFIG_CHECK_VERSION = "CHECK_VERSION";

        /// <summary>キー：IFユニットのシリアルポート名（空ならデバイスマネージャから探す）</summary>
        public const string SOFT_CONFIG_IF_UNIT_PORT_NAME = "IF_UNIT_PORT_NAME";

        #endregion

        #region メンバ変数

        /// <summary>キーと値</summary>
        private static Dictionary<string, string> data = new Dictionary<string, string>();

        /// <summary>特殊仕様ごとの機能制限</summary>
        private static List<SpSpec> spSpecs = new List<SpSpec>();

        /// <summary>バージョンごとの機能制限</summary>
        private static List<VersionLimit> versionLimits = new List<VersionLimit>();

        #endregion

        #region メソッド

        /// <summary>
        /// ソフト別機能制御ファイルを読み込みます。ファイルが無い場合は既定値と空の一覧になります。
        /// </summary>
        public static void Read()
        {
            // 読み終えてから差し替える（読込み中も他のスレッドが前の値を参照できるように）
            Dictionary<string, string> newData = new Dictionary<string, string>();
            List<SpSpec> newSpSpecs = new List<SpSpec>();
            List<VersionLimit> newVersionLimits = new List<VersionLimit>();

            // When LoadRoot returns null, the empty collections built above are still swapped in,
            // so earlier values are dropped.
            XElement root = DataFile.LoadRoot(FILE_NAME);
            if (root != null)
            {
                foreach (XElement element in root.Elements("Data"))
                {
                    // Indexer assignment lets a later duplicate Key overwrite an earlier one; a
                    // Data element without Key yields a null key, which Dictionary rejects with an
                    // exception.
                    newData[(string)element.Attribute("Key")] = element.Value;
                }
                // Missing Special or Text attributes become null, and Code values keep document
                // order. ToList runs the query here, so parse errors surface before the swap.
                newSpSpecs = root.Elements("SpSpec").Select(element => new SpSpec
                {
                    Special = (string)element.Attribute("Special"),
                    Text = (string)element.Attribute("Text"),
                    Code = element.Elements("Code").Select(code => code.Value).ToList(),
                }).ToList();
                // Enum.Parse throws when Target is missing or names no member (the match is
                // case-sensitive); since this happens before the swap, a failed Read leaves the
                // previous collections in place.
                newVersionLimits = root.Elements("VersionLimit").Select(element => new VersionLimit
                {
                    Target = Enum.Parse<VersionLimit.VersionLimitTargetTypes>((string)element.Attribute("Target")),
                    Version = (string)element.Attribute("Version"),
                    Code = element.Elements("Code").Select(code => code.Value).ToList(),
                }).ToList();
            }

            // Each assignment replaces a reference, so a caller still holding an older list or
            // dictionary keeps seeing it unchanged.
            data = newData;
            spSpecs = newSpSpecs;
            versionLimits = newVersionLimits;
        }

        /// <summary>
        /// 設定値を取得します。
        /// </summary>
        /// <param name="key">キー</param>
        /// <returns>設定値。キーが無い場合は空文字</returns>
        public static string GetData(string key)
        {
            string value;
            // A missing key gives an empty string, which the bool and int parsers below reject, so
            // it falls through to their default.
            return data.TryGetValue(key, out value) ? value : string.Empty;
        }

        /// <summary>
        /// 設定値をメモリ上で変更します（ファイルには書きません）。
        /// </summary>
        /// <param name="key">キー</param>
        /// <param name="value">設定値</param>
        public static void SetData(string key, string value)
        {
            // Writes into the dictionary installed by the last Read, adding the key when it is
            // absent.
            data[key] = value;
        }

        /// <summary>
        /// 設定値をboolで取得します。
        /// </summary>
        /// <param name="key">キー</param>
        /// <param name="defaultValue">キーが無いか、true/falseでない場合の値</param>
        public static bool GetDataBool(string key, bool defaultValue)
        {
            bool value;
            // bool.TryParse accepts True or False in any case with surrounding spaces; "1" or
            // "yes" return defaultValue.
            return bool.TryParse(GetData(key), out value) ? value : defaultValue;
        }

        /// <summary>
        /// 設定値を整数で取得します。
        /// </summary>
        /// <param name="key">キー</param>
        /// <param name="defaultValue">キーが無いか、整数でない場合の値</param>
        public static int GetDataValue(string key, int defaultValue)
        {
            int value;
            // With the current culture, "1000" gives 1000, while "1,000" or "1.5" give
            // defaultValue.
            return int.TryParse(GetData(key), out value) ? value : defaultValue;
        }

        /// <summary>
        /// 特殊仕様ごとの機能制限の一覧を取得します。
        /// </summary>
        public static List<SpSpec> GetSpSpec()
        {
            // Returns the stored list itself; a later Read installs a new list rather than
            // changing this one.
            return spSpecs;
        }

        /// <summary>
        /// バージョンごとの機能制限の一覧を取得します。
        /// </summary>
        public static List<VersionLimit> GetVersionLimit()
        {
            return versionLimits;
        }

        #endregion
    }
}
