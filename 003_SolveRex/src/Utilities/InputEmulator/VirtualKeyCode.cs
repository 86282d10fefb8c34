namespace SolveRex.Utilities.InputEmulator
{
    /// <summary>
    /// Win32 仮想キーコード (テンキー画面で使用するもの)
    /// </summary>
    public enum VirtualKeyCode : ushort
    {
        /// <summary>BackSpace キー</summary>
        VK_BACK = 0x08,
        /// <summary>← キー</summary>
        VK_LEFT = 0x25,
        /// <summary>→ キー</summary>
        VK_RIGHT = 0x27,
        /// <summary>Delete キー</summary>
        VK_DELETE = 0x2E,
        /// <summary>0 キー</summary>
        VK_0 = 0x30,
        /// <summary>1 キー</summary>
        VK_1 = 0x31,
        /// <summary>2 キー</summary>
        VK_2 = 0x32,
        /// <summary>3 キー</summary>
        VK_3 = 0x33,
        /// <summary>4 キー</summary>
        VK_4 = 0x34,
        /// <summary>5 キー</summary>
        VK_5 = 0x35,
        /// <summary>6 キー</summary>
        VK_6 = 0x36,
        /// <summary>7 キー</summary>
        VK_7 = 0x37,
        /// <summary>8 キー</summary>
        VK_8 = 0x38,
        /// <summary>9 キー</summary>
        VK_9 = 0x39,
        /// <summary>A キー</summary>
        VK_A = 0x41,
        /// <summary>B キー</summary>
        VK_B = 0x42,
        /// <summary>C キー</summary>
        VK_C = 0x43,
        /// <summary>D キー</summary>
        VK_D = 0x44,
        /// <summary>E キー</summary>
        VK_E = 0x45,
        /// <summary>F キー</summary>
        VK_F = 0x46,
        /// <summary>テンキーの + キー</summary>
        VK_ADD = 0x6B,
        /// <summary>テンキーの - キー</summary>
        VK_SUBTRACT = 0x6D,
        /// <summary>テンキーの . キー</summary>
        VK_DECIMAL = 0x6E,
    }
}
