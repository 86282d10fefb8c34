namespace Common.Windows
{
    /// <summary>
    /// ﾒｯｾｰｼﾞﾎﾞｯｸｽに表示するｱｲｺﾝです。
    /// 値は System.Windows.MessageBoxImage と同じです。
    /// </summary>
    public enum MessageBoxExImage
    {
        /// <summary>ｴﾗｰ</summary>
        Error = 16,
        /// <summary>ｴﾗｰ (Error と同じ)</summary>
        Hand = Error,
        /// <summary>問い合わせ</summary>
        Question = 32,
        /// <summary>警告</summary>
        Warning = 48,
        /// <summary>情報</summary>
        Information = 64
    }
}
