using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace Common.WinApi
{
    /// <summary>
    /// ｳｨﾝﾄﾞｳｽﾀｲﾙから最小化・最大化ﾎﾞｯｸｽの有無を調べるｸﾗｽです。
    /// </summary>
    public class WindowBox
    {
        /// <summary>
        /// GetWindowLongでｳｨﾝﾄﾞｳｽﾀｲﾙを取得するｲﾝﾃﾞｯｸｽ
        /// </summary>
        private const int GWL_STYLE = -16;

        /// <summary>
        /// 最大化ﾎﾞｯｸｽのｽﾀｲﾙ
        /// </summary>
        private const int WS_MAXIMIZEBOX = 0x00010000;

        /// <summary>
        /// 最小化ﾎﾞｯｸｽのｽﾀｲﾙ
        /// </summary>
        private const int WS_MINIMIZEBOX = 0x00020000;

        /// <summary>
        /// 対象のｳｨﾝﾄﾞｳ
        /// </summary>
        private readonly Window window;

        /// <summary>
        /// ｳｨﾝﾄﾞｳの属性を取得します。
        /// </summary>
        /// <param name="hWnd">ｳｨﾝﾄﾞｳﾊﾝﾄﾞﾙ</param>
        /// <param name="nIndex">取得する値のｲﾝﾃﾞｯｸｽ</param>
        /// <returns>属性値</returns>
        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        /// <summary>
        /// 初期化します。
        /// </summary>
        /// <param name="window">対象のｳｨﾝﾄﾞｳ</param>
        public WindowBox(Window window)
        {
            this.window = window;
        }

        /// <summary>
        /// 最小化ﾎﾞｯｸｽがあるかを返します。
        /// </summary>
        /// <returns>ある場合はtrue</returns>
        public bool IsMinimizeBox()
        {
            return (GetStyle() & WS_MINIMIZEBOX) != 0;
        }

        /// <summary>
        /// 最大化ﾎﾞｯｸｽがあるかを返します。
        /// </summary>
        /// <returns>ある場合はtrue</returns>
        public bool IsMaximizeBox()
        {
            return (GetStyle() & WS_MAXIMIZEBOX) != 0;
        }

        /// <summary>
        /// ｳｨﾝﾄﾞｳｽﾀｲﾙを取得します。
        /// </summary>
        /// <returns>ｳｨﾝﾄﾞｳｽﾀｲﾙ</returns>
        private int GetStyle()
        {
            IntPtr hWnd = new WindowInteropHelper(window).Handle;
            return GetWindowLong(hWnd, GWL_STYLE);
        }
    }
}
