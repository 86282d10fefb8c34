/*
 * Buffers lines in memory and writes them to one file. FileOpen must succeed before WriteFile,
 * which needs the open writer, and Dispose closes that writer. Lines added before FileOpen are
 * kept until the next WriteFile.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Common.Util
{
    /// <summary>
    /// テキストファイルの出力（行をためて WriteFile で書き出す）
    /// </summary>
    public class TextWriter : IDisposable
    {
        /// <summary>出力先のパス</summary>
        private readonly string path;

        /// <summary>出力する行</summary>
        private readonly List<string> lines = new List<string>();

        /// <summary>書込先</summary>
        private StreamWriter writer;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="path">出力先のパス</param>
        public TextWriter(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// ファイルを開く（既存のファイルは上書き、UTF-8）
        /// </summary>
        /// <returns>開けたらtrue</returns>
        public bool FileOpen()
        {
            try
            {
                // Passing false for append truncates an existing file, and UTF8Encoding(true)
                // emits a byte-order mark.
                this.writer = new StreamWriter(this.path, false, new UTF8Encoding(true));
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException || ex is NotSupportedException)
            {
                // Only these I/O and path errors become false; other exceptions propagate.
                return false;
            }
        }

        /// <summary>
        /// 各部分を連結した1行を追加する
        /// </summary>
        /// <param name="parts">行の各部分</param>
        public void AddLine(params string[] parts)
        {
            // Null parts count as empty, and calling with no parts adds an empty line.
            this.lines.Add(string.Concat(parts));
        }

        /// <summary>
        /// 追加した行をファイルに書き出す
        /// </summary>
        public void WriteFile()
        {
            foreach (string line in this.lines)
            {
                this.writer.WriteLine(line);
            }
            // Clearing after writing means the next WriteFile writes only the lines added since.
            this.lines.Clear();
            this.writer.Flush();
        }

        /// <summary>
        /// ファイルを閉じる
        /// </summary>
        public void Dispose()
        {
            if (this.writer != null)
            {
                this.writer.Dispose();
                // Nulling the field makes a repeated Dispose do nothing.
                this.writer = null;
            }
        }
    }
}
