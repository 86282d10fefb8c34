namespace Common.Windows
{
    /// <summary>
    /// ﾒｯｾｰｼﾞﾎﾞｯｸｽに表示するﾎﾞﾀﾝの組み合わせです。
    /// </summary>
    public enum MessageBoxExButton
    {
        /// <summary>OKﾎﾞﾀﾝ</summary>
        OK,
        /// <summary>OKﾎﾞﾀﾝとｷｬﾝｾﾙﾎﾞﾀﾝ</summary>
        OKCancel,
        /// <summary>はいﾎﾞﾀﾝといいえﾎﾞﾀﾝ</summary>
        YesNo,
        /// <summary>閉じるﾎﾞﾀﾝ</summary>
        Close
    }
}
