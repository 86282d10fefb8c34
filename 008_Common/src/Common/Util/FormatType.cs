namespace Common.Util
{
    /// <summary>
    /// 文字列の形式（StringUtil.IsFormat で使用）
    /// </summary>
    public enum FormatType
    {
        /// <summary>半角数字のみ</summary>
        Number = 0,
        /// <summary>半角数字のみ</summary>
        NUMBER = Number,
        /// <summary>入力形式（半角数字のみ）</summary>
        Formatted = Number,

        /// <summary>半角英数字のみ</summary>
        AlphabetOrNumber = 1,
        /// <summary>半角英数字のみ</summary>
        ALPHA_NUM = AlphabetOrNumber,
        /// <summary>半角英数字のみ</summary>
        LETTERS_ALPHABET_AND_NUMBER = AlphabetOrNumber,
        /// <summary>半角英数字のみ</summary>
        NumberLetter = AlphabetOrNumber,

        /// <summary>半角文字（ASCII の表示可能文字）のみ</summary>
        OneByte = 2,
    }
}
