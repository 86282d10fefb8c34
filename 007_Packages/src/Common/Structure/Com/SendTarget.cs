namespace Structure.Com
{
    public enum SendTarget : byte
    {
        /// <summary>
        /// 上行
        /// </summary>
        Toko = 0x00,
        /// <summary>
        /// 下り
        /// </summary>
        Juko = 0x80,
        /// <summary>
        /// 全体
        /// </summary>
        Broadcast = 0xF0
    }
}
