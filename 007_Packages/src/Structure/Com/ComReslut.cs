namespace Structure.Com
{
    /// <summary>
    /// Explicit values fix each result's number, so reordering members never renumbers them.
    /// </summary>
    public enum ComReslut
    {
        /// <summary>
        /// 正常応答
        /// </summary>
        OK = 0,
        /// <summary>
        /// 異常応答
        /// </summary>
        NG = 1,
        /// <summary>
        /// タイムアウト
        /// </summary>
        TimeOut = 2,
    }
}
