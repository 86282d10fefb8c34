namespace Structure.Com
{
    /// <summary>
    /// 装置タイプ
    /// </summary>
    public enum TargetType : byte
    {
        SF4D = 0x00,    //0000 0000 ：SF4D(CIとの通信なし)
        SF4D_IF = 0x40, //0100 0000 ：SF4D－IF
        SF4D_TM = 0x50, //0101 0000 ：SF4D－TM
        SF4D_TM1 = 0x51 //0101 0001 ：SF4D－TM1

    }
}
