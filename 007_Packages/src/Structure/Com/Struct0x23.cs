/*
 * Maps command code 0x23 to and from a fixed-size byte block. A new instance sets Code, SetData
 * parses a received block into SettingHistory and KeizokuTime, and GetData builds a block from
 * them. Both parameterless overloads pass on to the block-number overloads with the inherited
 * BlockNumber. Only block 1 has a layout: any other number leaves the properties untouched on read
 * and yields an all-zero buffer on write.
 */
#region CI用宣言


namespace Structure.Com
{
    using Common.Util;


    /// <summary>
    /// 信号通信モード
    /// </summary>
    [System.Serializable]
    public class Struct0x23 : BaseStruct
    {

        /// <summary>
        /// Byte widths of each field in block 1, in wire order. Members that share the value 1 are
        /// just aliases, so the widths 1, 1 and 2 give the offsets 0, 1 and 2.
        /// </summary>
        private enum Block1Size
        {
            SettingHistory = 1,  //動作設定履歴
            Blank9 = 1,          //Blank
            KeizokuTime = 2,     //継続時間

        }

        public const byte CODE = 0x23;

        /// <summary>
        /// Constructor
        /// </summary>
        public Struct0x23()
        {
            this.Code = Struct0x23.CODE;
        }

        public byte SettingHistory { get; set; }

        public ushort KeizokuTime { get; set; }

        public override void SetData(byte[] data)
        {
            this.SetData(data, this.BlockNumber);
        }

        public override void SetData(byte[] data, byte blockNumber)
        {
            int offset = 0;
            switch (blockNumber)
            {
                case 1:
                    this.SettingHistory = data[offset]; offset += (int)Block1Size.SettingHistory;
                    // Byte 1 is skipped on read and left zero on write, so KeizokuTime starts at
                    // offset 2.
                    offset += (int)Block1Size.Blank9;
                    this.KeizokuTime = ConvertUtil.ByteToUInt16(data, offset, (int)Block1Size.KeizokuTime); offset += (int)Block1Size.KeizokuTime;
                    break;
                default:
                    return;
            }
        }
        public override byte[] GetData()
        {
            return this.GetData(this.BlockNumber);
        }
        public override byte[] GetData(byte blockNumber)
        {
            int offset = 0;
            byte[] data = new byte[BaseStruct.DATASIZE];
            switch (blockNumber)
            {
                case 1:
                    byte[] datawk;

                    data[offset] = this.SettingHistory; offset += (int)Block1Size.SettingHistory;
                    // Blank
                    offset += (int)Block1Size.Blank9;
                    datawk = ConvertUtil.Uint16ToByte(this.KeizokuTime, (int)Block1Size.KeizokuTime); System.Buffer.BlockCopy(datawk, 0, data, offset, (int)Block1Size.KeizokuTime); offset += (int)Block1Size.KeizokuTime;
                    break;
                default:
                    break;
            }
            return data;
        }

        public override BaseStruct CreateInstance()
        {
            return new Struct0x23();
        }
    }
}
#endregion
