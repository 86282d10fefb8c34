/*
 * Loads an XML file from the Data folder beside the executable and returns its root element, or
 * null when no such file exists.
 */
using System;
using System.Xml.Linq;

namespace Common.Xml
{
    /// <summary>
    /// 実行ファイルのフォルダのData配下にある読み取り専用ファイルの読込みクラス
    /// </summary>
    internal static class DataFile
    {
        /// <summary>
        /// Data配下のXMLファイルを読み込みます。
        /// </summary>
        /// <param name="fileName">ファイル名</param>
        /// <returns>ルート要素。ファイルが無い場合はnull</returns>
        internal static XElement LoadRoot(string fileName)
        {
            string path = System.IO.Path.Combine(AppContext.BaseDirectory, "Data", fileName);
            if (!System.IO.File.Exists(path))
            {
                return null;
            }
            // Parse errors in an existing file are not caught here, so they reach the caller.
            return XDocument.Load(path).Root;
        }
    }
}
