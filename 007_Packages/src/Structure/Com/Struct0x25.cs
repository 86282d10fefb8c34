/*
 * Converts command code 0x25 between a one-byte block-1 layout and two properties: a single flag
 * in bit 7 and a 7-bit time value in bits 0-6. Unknown block numbers leave the properties as they
 * were on read and give an all-zero buffer on write.
 */
#region CI用宣言


namespace Structure.Com
{

    using Common.Util;
    /// <summary>
    /// 設定時間限度
    /// </summary>
    [System.Serializable]
    public class Struct0x25 : BaseStruct
    {

        private enum Block1Size
        {
            DeviceSet = 1,       //DeviceSet

        }

        public const byte CODE = 0x25;

        /// <summary>
        /// Constructor
        /// </summary>
        public Struct0x25()
        {
            this.Code = Struct0x25.CODE;
        }

        /// <summary>
        /// Holds 0 or 1 after SetData, taken from bit 7.
        /// </summary>
        public byte DeviceSet { get; set; }

        public byte DeviceSetTime { get; set; }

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
                    // For byte 0x85 this yields DeviceSet 1 and DeviceSetTime 5.
                    this.DeviceSet = (byte)((data[offset] & 128) >> 7);
                    this.DeviceSetTime = (byte)(data[offset] & 127); offset += (int)Block1Size.DeviceSet;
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
                    // A DeviceSetTime above 127 wraps through the mask, so 200 is written as 72,
                    // and DeviceSet keeps only its lowest bit.
                    data[offset] = (byte)((((this.DeviceSet & 1) << 7) | (this.DeviceSetTime & 127))); offset += (int)Block1Size.DeviceSet;
                    break;
                default:
                    break;
            }
            return data;
        }

        public override BaseStruct CreateInstance()
        {
            return new Struct0x25();
        }
    }
}
#endregion
