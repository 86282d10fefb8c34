namespace Structure.Com
{
    /// <summary>
    /// 構造体の種別
    /// </summary>
    public enum StructType
    {
        /// <summary>構造体なし</summary>
        Non,
        /// <summary>窓情報</summary>
        Window,
        /// <summary>画面からの要求（ローダ）</summary>
        Loader_SoftParent = Window,
        /// <summary>信号パターン</summary>
        Thread,
        /// <summary>定周期スレッドからの要求</summary>
        Poling = Thread
    };
}
