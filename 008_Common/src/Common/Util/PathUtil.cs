using System;
using System.IO;

namespace Common.Util
{
    /// <summary>
    /// パスの共通処理
    /// </summary>
    public static class PathUtil
    {
        /// <summary>
        /// 実行ファイルのフォルダからの相対パスを絶対パスにする
        /// </summary>
        /// <param name="baseDir">実行ファイルのフォルダからのフォルダ</param>
        /// <param name="file">ファイル名</param>
        /// <returns>絶対パス</returns>
        public static string GetFilePath(string baseDir, string file)
        {
            return Path.Combine(AppContext.BaseDirectory, baseDir, file);
        }
    }
}
