/*
 * Packs two 2-bit settings for command code 0x24 into the first byte of block 1 and unpacks them
 * again. Other block numbers are ignored on read and produce a zeroed DATASIZE buffer on write.
 */
#region CI用宣言


namespace Structure.Com
{
    using Common.Util;


    /// <summary>
    /// インタロック・予告連動継続時間
    /// </summary>
    [System.Serializable]
    public class Struct0x24 : BaseStruct
    {

        private enum Block1Size
        {
            InterLock = 1,       //InterLock

        }

        public const byte CODE = 0x24;

        /// <summary>
        /// Constructor
        /// </summary>
        public Struct0x24()
        {
            this.Code = Struct0x24.CODE;
        }

        public byte InterLockJoken { get; set; }

        public byte InterLockSet { get; set; }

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
                    // Mask 48 (0x30) keeps bits 4-5, so byte 0x21 gives InterLockJoken 2 and,
                    // through mask 3, InterLockSet 1. Bits 2-3 and 6-7 are dropped.
                    this.InterLockJoken = (byte)((data[offset] & 48) >> 4);
                    this.InterLockSet = (byte)(data[offset] & 3); offset += (int)Block1Size.InterLock;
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
                    // Both values are cut to two bits before packing, so an InterLockJoken of 5
                    // goes out as 1 and reads back as 1, not 5.
                    data[offset] = (byte)((((this.InterLockJoken & 3) << 4) | (this.InterLockSet & 3))); offset += (int)Block1Size.InterLock;
                    break;
                default:
                    break;
            }
            return data;
        }

        public override BaseStruct CreateInstance()
        {
            return new Struct0x24();
        }
    }
}
#endregion
