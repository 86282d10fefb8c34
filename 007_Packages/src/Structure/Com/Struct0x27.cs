/*
 * Carries a single byte, SindanSet, for command code 0x27 in the first byte of block 1. It is
 * copied unchanged in both directions with no masking, so any value from 0 to 255 round-trips.
 * Other block numbers leave SindanSet unchanged on read and return a zeroed DATASIZE buffer on
 * write. Both parameterless overloads use the inherited BlockNumber.
 */
#region CI用宣言


namespace Structure.Com
{
    using Common.Util;

    /// <summary>
    /// 試験コマンド
    /// </summary>
    [System.Serializable]
    public class Struct0x27 : BaseStruct
    {

        private enum Block1Size
        {
            SindanSet = 1,       //SindanSet

        }

        public const byte CODE = 0x27;

        /// <summary>
        /// Constructor
        /// </summary>
        public Struct0x27()
        {
            this.Code = Struct0x27.CODE;
        }

        public byte SindanSet { get; set; }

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
                    // Only data[0] is read, so an empty array throws IndexOutOfRangeException.
                    this.SindanSet = data[offset]; offset += (int)Block1Size.SindanSet;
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
                    // The rest of the buffer past offset 0 stays zero.
                    data[offset] = this.SindanSet; offset += (int)Block1Size.SindanSet;
                    break;
                default:
                    break;
            }
            return data;
        }

        public override BaseStruct CreateInstance()
        {
            return new Struct0x27();
        }
    }
}
#endregion
