namespace Structure.Com
{
    /// <summary>
    /// サブコードタイプ
    /// </summary>
    public enum SubCodeType : byte
    {
        Non = 0x00,
        /// <summary>読出</summary>
        Read = 0x01,
        /// <summary>書込</summary>
        Write = 0x02,

        /// <summary>同時</summary>
        Doji = 0x10,
        /// <summary>A⇒B</summary>
        AtoB = 0x20,
        /// <summary>B⇒A</summary>
        BtoA = 0x30,
        /// <summary>画面1</summary>
        Area1 = 0x40,
        /// <summary>画面2</summary>
        Area2 = 0x50,
    }
}
