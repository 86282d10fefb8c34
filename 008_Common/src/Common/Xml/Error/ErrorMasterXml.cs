/*
 * Holds the error table in a static list: Read fills it from ErrorMaster.xml through
 * DataFile.LoadRoot, and GetData searches it by code and target. Until Read has run, or when the
 * file is absent, the list is empty and every lookup gives null. Each Error element becomes an
 * ErrorMaster, and its Detail children become ErrorDetail entries.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Common.Xml.Error
{
    /// <summary>
    /// エラー情報ファイル（ErrorMaster.xml、読み取り専用）の読込みクラス
    /// </summary>
    /// <remarks>
    /// &lt;Errors&gt;&lt;Error Code="1" Target="toko" DisplayCode Content&gt;&lt;Detail Cause How/&gt;…&lt;/Error&gt;…&lt;/Errors&gt;
    /// </remarks>
    public static class ErrorMasterXml
    {
        #region 定数

        /// <summary>ファイル名（実行ファイルのフォルダのData配下）</summary>
        private const string FILE_NAME = "ErrorMaster.xml";

        #endregion

        #region メンバ変数

        /// <summary>エラー情報一覧</summary>
        private static List<ErrorMaster> errors = new List<ErrorMaster>();

        #endregion

        #region メソッド

        /// <summary>
        /// エラー情報ファイルを読み込みます。ファイルが無い場合は一覧が空になります。
        /// </summary>
        public static void Read()
        {
            // 読み終えてから差し替える（読込み中も他のスレッドが前の一覧を参照できるように）
            List<ErrorMaster> newErrors = new List<ErrorMaster>();

            // A null root means the file is missing, which leaves newErrors empty and so clears
            // any list loaded earlier.
            XElement root = DataFile.LoadRoot(FILE_NAME);
            if (root != null)
            {
                // Attributes are read with string casts, so a missing attribute becomes null
                // instead of throwing.
                newErrors = root.Elements("Error").Select(error => new ErrorMaster
                {
                    Code = (string)error.Attribute("Code"),
                    Target = (string)error.Attribute("Target"),
                    DisplayCode = (string)error.Attribute("DisplayCode"),
                    Content = (string)error.Attribute("Content"),
                    Details = error.Elements("Detail").Select(detail => new ErrorDetail
                    {
                        Cause = (string)detail.Attribute("Cause"),
                        How = (string)detail.Attribute("How"),
                    }).ToList(),
                }).ToList();
            }

            errors = newErrors;
        }

        /// <summary>
        /// エラーコードと対象のエラー情報を取得します。
        /// </summary>
        /// <param name="code">エラーコード</param>
        /// <param name="target">対象（"toko"：投光器、"juko"：受光器）</param>
        /// <returns>エラー情報。該当が無い場合はnull</returns>
        public static ErrorMaster GetData(string code, string target)
        {
            // Find returns the first match in file order, so a later duplicate Code/Target pair is
            // never returned; string comparison is ordinal and case-sensitive.
            return errors.Find(error => error.Code == code && error.Target == target);
        }

        #endregion
    }
}
