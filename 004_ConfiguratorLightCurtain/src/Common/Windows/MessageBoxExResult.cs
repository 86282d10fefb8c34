namespace Common.Windows
{
    /// <summary>
    /// ﾒｯｾｰｼﾞﾎﾞｯｸｽでﾕｰｻﾞが選んだ結果です。
    /// 値は System.Windows.MessageBoxResult と同じです。
    /// </summary>
    public enum MessageBoxExResult
    {
        /// <summary>OK</summary>
        OK = 1,
        /// <summary>ｷｬﾝｾﾙ</summary>
        Cancel = 2,
        /// <summary>はい</summary>
        Yes = 6,
        /// <summary>いいえ</summary>
        No = 7
    }
}
