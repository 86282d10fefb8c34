/*
 * Appends log entries to one file per day under the local application data folder. Fatal, Error
 * and Info only choose a level tag and pass the entry to Write. Write builds the entire entry text
 * first and then appends it inside a lock. This keeps concurrent calls within the process from
 * interleaving their entries. I/O and access failures are swallowed, so logging never throws these
 * to the caller.
 */
using System;
using System.IO;

namespace Framework.Util.Log
{
    /// <summary>
    /// ログ出力
    /// <para>出力先: %LOCALAPPDATA%/SF4D/Log/yyyyMMdd.log（1行目に日時・レベル・メッセージ、例外はその後に続ける）</para>
    /// </summary>
    public static class LogManager
    {
        /// <summary>書込の排他</summary>
        private static readonly object syncRoot = new object();

        /// <summary>ログフォルダ</summary>
        private static readonly string LogDirectory =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SF4D", "Log");

        /// <summary>
        /// 致命的エラーを出力する
        /// </summary>
        /// <param name="ex">例外</param>
        /// <param name="message">メッセージ</param>
        public static void Fatal(Exception ex, string message)
        {
            Write("FATAL", message, ex);
        }

        /// <summary>
        /// エラーを出力する
        /// </summary>
        /// <param name="message">メッセージ</param>
        public static void Error(string message)
        {
            Write("ERROR", message, null);
        }

        /// <summary>
        /// 情報を出力する (通信パケットの内容など)
        /// </summary>
        /// <param name="message">メッセージ</param>
        public static void Info(string message)
        {
            Write("INFO", message, null);
        }

        /// <summary>
        /// ログファイルに追記する（出力できなくても例外は投げない）
        /// </summary>
        /// <param name="level">レベル</param>
        /// <param name="message">メッセージ</param>
        /// <param name="ex">例外（なければnull）</param>
        private static void Write(string level, string message, Exception ex)
        {
            // A single timestamp is used for both the line text and the file name, so an entry
            // made around midnight goes to the file matching its printed date.
            DateTime now = DateTime.Now;
            // Produces "date time.milliseconds [LEVEL] message" followed by a newline, and an
            // exception adds its ToString text (type, message, stack trace) on the lines after it.
            string text = string.Format("{0:yyyy/MM/dd HH:mm:ss.fff} [{1}] {2}{3}", now, level, message, Environment.NewLine);
            if (ex != null)
            {
                text += ex.ToString() + Environment.NewLine;
            }

            lock (syncRoot)
            {
                try
                {
                    // Called on every write, so logging resumes if the folder is deleted while
                    // running. Only IOException and UnauthorizedAccessException are ignored below,
                    // and other exceptions still propagate.
                    Directory.CreateDirectory(LogDirectory);
                    System.IO.File.AppendAllText(Path.Combine(LogDirectory, now.ToString("yyyyMMdd") + ".log"), text);
                }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
                {
                    // ログ出力の失敗は無視する
                }
            }
        }
    }
}
