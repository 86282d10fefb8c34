namespace Structure.Com
{
    /// <summary>
    /// Most names are aliases for only three byte values: 0x00 for the projector, 0x80 for the
    /// receiver and 0xF0 for broadcast. Aliases cannot be told apart at run time, and a switch
    /// cannot list two aliases of one value. Non is 0x00, so an unset target means the projector.
    /// </summary>
    public enum SendTarget : byte
    {
        /// <summary>
        /// 上行
        /// </summary>
        Toko = 0x00,
        /// <summary>投光器</summary>
        TOKO = Toko,
        /// <summary>投光器</summary>
        ToKo = Toko,
        /// <summary>投光器</summary>
        PRJ = Toko,
        /// <summary>投光器</summary>
        PROJECTOR = Toko,
        /// <summary>投光器</summary>
        Projector = Toko,
        /// <summary>投光器</summary>
        TO_R = Toko,
        /// <summary>指定なし（投光器）</summary>
        Non = Toko,
        /// <summary>光カーテン（標準センサ = 投光器）</summary>
        LightCurtain = Toko,
        /// <summary>通常サイクル（投光器）</summary>
        通常サイクル = Toko,
        /// <summary>
        /// 下り
        /// </summary>
        Juko = 0x80,
        /// <summary>受光器</summary>
        JUKO = Juko,
        /// <summary>受光器</summary>
        RCV = Juko,
        /// <summary>受光器</summary>
        RECEIVER = Juko,
        /// <summary>受光器</summary>
        Receiver = Juko,
        /// <summary>受光器</summary>
        TO_G = Juko,
        /// <summary>シグナルセンサ（受光器）</summary>
        SignalGate = Juko,
        /// <summary>ミューティング・ブランキング教示（受光器）</summary>
        MuGn = Juko,
        /// <summary>無効エリア教示（受光器）</summary>
        IGNORE_AREA = Juko,
        /// <summary>重畳サイクル1（受光器）</summary>
        重畳サイクル1 = Juko,
        /// <summary>
        /// 全体
        /// </summary>
        Broadcast = 0xF0,
        /// <summary>全体</summary>
        Document = Broadcast
    }
}
