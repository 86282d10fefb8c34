using System.Globalization;
using System.Threading;

namespace Common.Util
{
    /// <summary>
    /// スレッドの共通処理
    /// </summary>
    public static class ThreadUtil
    {
        /// <summary>
        /// アプリケーションのカルチャ（未設定時は起動時のUIカルチャ）
        /// </summary>
        public static CultureInfo CurrentCulture { get; set; } = CultureInfo.CurrentUICulture;

        /// <summary>
        /// 現在のスレッドにアプリケーションのカルチャを設定する
        /// </summary>
        public static void SetCurrentCulture()
        {
            Thread.CurrentThread.CurrentCulture = CurrentCulture;
            Thread.CurrentThread.CurrentUICulture = CurrentCulture;
        }
    }
}
