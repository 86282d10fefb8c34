/*
 * Simulates one key press by sending a key-down and then a key-up event through the user32
 * keybd_event call, so the key goes to whatever currently has focus.
 */
using System;
using System.Runtime.InteropServices;

namespace SolveRex.Utilities.InputEmulator
{
    /// <summary>
    /// キーボード入力エミュレータ
    /// (Win32 keybd_event でフォーカスのあるコントロールへキー押下を送る)
    /// </summary>
    public class KeyboardEmulator
    {
        #region static member

        //拡張キーフラグ
        private const uint KEYEVENTF_EXTENDEDKEY = 0x0001;

        //キーを離すフラグ
        private const uint KEYEVENTF_KEYUP = 0x0002;

        #endregion

        #region public member

        /// <summary>
        /// 指定したキーを押して離します。
        /// </summary>
        /// <param name="keyCode">仮想キーコード</param>
        public void KeyPress(VirtualKeyCode keyCode)
        {
            //矢印キーと Delete はテンキー側と区別するため拡張キーとして送る
            uint flags = 0;
            if (keyCode == VirtualKeyCode.VK_LEFT || keyCode == VirtualKeyCode.VK_RIGHT || keyCode == VirtualKeyCode.VK_DELETE)
            {
                flags = KEYEVENTF_EXTENDEDKEY;
            }

            // The virtual key code is cut to a byte and the scan code is left at 0. The key-up
            // call reuses the same flags, so an extended key is also released as extended.
            keybd_event((byte)keyCode, 0, flags, UIntPtr.Zero);
            keybd_event((byte)keyCode, 0, flags | KEYEVENTF_KEYUP, UIntPtr.Zero);
        }

        #endregion

        #region private member

        [DllImport("user32.dll")]
        private static extern void keybd_event(byte bVk, byte bScan, uint dwFlags, UIntPtr dwExtraInfo);

        #endregion
    }
}
