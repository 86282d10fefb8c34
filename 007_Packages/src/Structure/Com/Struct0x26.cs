/*
 * Encodes and decodes block 1 of command code 0x26, which holds settings for two indicator lamps
 * in seven colours each. Every colour takes one byte, with the Lighting value in the high nibble
 * and the Flashing value in the low nibble, so each property carries 0-15. Lamp 1 uses offsets
 * 0-6, offset 7 is an unused gap, and lamp 2 uses offsets 8-14. SetData and GetData walk the same
 * sequence with a running offset, so both must keep the same colour order. Other block numbers are
 * ignored on read and give a zeroed buffer on write.
 */
#region CI用宣言


namespace Structure.Com
{

    using Common.Util;


    /// <summary>
    /// 表示灯
    /// </summary>
    [System.Serializable]
    public class Struct0x26 : BaseStruct
    {


        /// <summary>
        /// Per-field byte widths in wire order. All are 1, so the member names only record which
        /// byte the running offset passes, and they cannot be used to look up a field by value.
        /// </summary>
        private enum Block1Size
        {
            Hyojito1Red = 1,     //Red
            Hyojito1Blue = 1,    //Blue
            Hyojito1Green = 1,   //Green
            Hyojito1Purple = 1,  //Purple
            Hyojito1Aqua = 1,    //Aqua
            Hyojito1Orange = 1,  //Orange
            Hyojito1White = 1,   //White
            Blank15 = 1,         //Blank
            Hyojito2Red = 1,     //Red
            Hyojito2Blue = 1,    //Blue
            Hyojito2Green = 1,   //Green
            Hyojito2Purple = 1,  //Purple
            Hyojito2Aqua = 1,    //Aqua
            Hyojito2Orange = 1,  //Orange
            Hyojito2White = 1,   //White

        }

        /// <summary>
        /// Command code that the constructor copies into the inherited Code property.
        /// </summary>
        public const byte CODE = 0x26;

        /// <summary>
        /// Constructor
        /// </summary>
        public Struct0x26()
        {
            this.Code = Struct0x26.CODE;
        }

        /// <summary>
        /// Lighting and Flashing pairs for lamp 1, one pair per colour byte. Values above 15 do not
        /// survive GetData, because only the low four bits are packed.
        /// </summary>
        public byte Hyojito1RedLighting { get; set; }

        public byte Hyojito1RedFlashing { get; set; }

        public byte Hyojito1BlueLighting { get; set; }

        public byte Hyojito1BlueFlashing { get; set; }

        public byte Hyojito1GreenLighting { get; set; }

        public byte Hyojito1GreenFlashing { get; set; }

        public byte Hyojito1PurpleLighting { get; set; }

        public byte Hyojito1PurpleFlashing { get; set; }

        public byte Hyojito1AquaLighting { get; set; }

        public byte Hyojito1AquaFlashing { get; set; }

        public byte Hyojito1OrangeLighting { get; set; }

        public byte Hyojito1OrangeFlashing { get; set; }

        public byte Hyojito1WhiteLighting { get; set; }

        public byte Hyojito1WhiteFlashing { get; set; }

        /// <summary>
        /// The same pairs for lamp 2, read from and written to offsets 8-14.
        /// </summary>
        public byte Hyojito2RedLighting { get; set; }

        public byte Hyojito2RedFlashing { get; set; }

        public byte Hyojito2BlueLighting { get; set; }

        public byte Hyojito2BlueFlashing { get; set; }

        public byte Hyojito2GreenLighting { get; set; }

        public byte Hyojito2GreenFlashing { get; set; }

        public byte Hyojito2PurpleLighting { get; set; }

        public byte Hyojito2PurpleFlashing { get; set; }

        public byte Hyojito2AquaLighting { get; set; }

        public byte Hyojito2AquaFlashing { get; set; }

        public byte Hyojito2OrangeLighting { get; set; }

        public byte Hyojito2OrangeFlashing { get; set; }

        public byte Hyojito2WhiteLighting { get; set; }

        public byte Hyojito2WhiteFlashing { get; set; }


        /// <summary>
        /// Decodes using the inherited BlockNumber, so that property must be 1 for anything to be
        /// read.
        /// </summary>
        public override void SetData(byte[] data)
        {
            this.SetData(data, this.BlockNumber);
        }

        /// <summary>
        /// Block 1 needs at least 15 bytes, since the last colour is read at offset 14. A shorter
        /// array throws IndexOutOfRangeException partway through, after some properties have
        /// already been overwritten.
        /// </summary>
        public override void SetData(byte[] data, byte blockNumber)
        {
            int offset = 0;
            switch (blockNumber)
            {
                case 1:
                    // Mask 240 (0xF0) followed by a shift of 4 takes the high nibble, and mask 15
                    // takes the low nibble: byte 0x3A gives Hyojito1RedLighting 3 and
                    // Hyojito1RedFlashing 10.
                    this.Hyojito1RedLighting = (byte)((data[offset] & 240) >> 4);
                    this.Hyojito1RedFlashing = (byte)(data[offset] & 15); offset += (int)Block1Size.Hyojito1Red;
                    this.Hyojito1BlueLighting = (byte)((data[offset] & 240) >> 4);
                    this.Hyojito1BlueFlashing = (byte)(data[offset] & 15); offset += (int)Block1Size.Hyojito1Blue;
                    this.Hyojito1GreenLighting = (byte)((data[offset] & 240) >> 4);
                    this.Hyojito1GreenFlashing = (byte)(data[offset] & 15); offset += (int)Block1Size.Hyojito1Green;
                    this.Hyojito1PurpleLighting = (byte)((data[offset] & 240) >> 4);
                    this.Hyojito1PurpleFlashing = (byte)(data[offset] & 15); offset += (int)Block1Size.Hyojito1Purple;
                    this.Hyojito1AquaLighting = (byte)((data[offset] & 240) >> 4);
                    this.Hyojito1AquaFlashing = (byte)(data[offset] & 15); offset += (int)Block1Size.Hyojito1Aqua;
                    this.Hyojito1OrangeLighting = (byte)((data[offset] & 240) >> 4);
                    this.Hyojito1OrangeFlashing = (byte)(data[offset] & 15); offset += (int)Block1Size.Hyojito1Orange;
                    this.Hyojito1WhiteLighting = (byte)((data[offset] & 240) >> 4);
                    this.Hyojito1WhiteFlashing = (byte)(data[offset] & 15); offset += (int)Block1Size.Hyojito1White;
                    // Skips the gap byte at offset 7, so lamp 2 starts at 8. Removing this step
                    // would shift every lamp-2 colour one byte earlier.
                    offset += (int)Block1Size.Blank15;
                    this.Hyojito2RedLighting = (byte)((data[offset] & 240) >> 4);
                    this.Hyojito2RedFlashing = (byte)(data[offset] & 15); offset += (int)Block1Size.Hyojito2Red;
                    this.Hyojito2BlueLighting = (byte)((data[offset] & 240) >> 4);
                    this.Hyojito2BlueFlashing = (byte)(data[offset] & 15); offset += (int)Block1Size.Hyojito2Blue;
                    this.Hyojito2GreenLighting = (byte)((data[offset] & 240) >> 4);
                    this.Hyojito2GreenFlashing = (byte)(data[offset] & 15); offset += (int)Block1Size.Hyojito2Green;
                    this.Hyojito2PurpleLighting = (byte)((data[offset] & 240) >> 4);
                    this.Hyojito2PurpleFlashing = (byte)(data[offset] & 15); offset += (int)Block1Size.Hyojito2Purple;
                    this.Hyojito2AquaLighting = (byte)((data[offset] & 240) >> 4);
                    this.Hyojito2AquaFlashing = (byte)(data[offset] & 15); offset += (int)Block1Size.Hyojito2Aqua;
                    this.Hyojito2OrangeLighting = (byte)((data[offset] & 240) >> 4);
                    this.Hyojito2OrangeFlashing = (byte)(data[offset] & 15); offset += (int)Block1Size.Hyojito2Orange;
                    this.Hyojito2WhiteLighting = (byte)((data[offset] & 240) >> 4);
                    // After this line the offset is 15, the total number of bytes used by block 1.
                    this.Hyojito2WhiteFlashing = (byte)(data[offset] & 15); offset += (int)Block1Size.Hyojito2White;
                    break;
                default:
                    return;
            }
        }
        public override byte[] GetData()
        {
            return this.GetData(this.BlockNumber);
        }
        /// <summary>
        /// Builds a fresh DATASIZE array on each call, so the gap byte at 7 and any bytes past
        /// offset 14 stay zero.
        /// </summary>
        public override byte[] GetData(byte blockNumber)
        {
            int offset = 0;
            byte[] data = new byte[BaseStruct.DATASIZE];
            switch (blockNumber)
            {
                case 1:
                    // Each value is masked to four bits before shifting, so a Lighting of 18 is
                    // sent as 2 and cannot spill into the Flashing nibble. Lighting 3 with
                    // Flashing 10 packs to 0x3A.
                    data[offset] = (byte)((((this.Hyojito1RedLighting & 15) << 4) | (this.Hyojito1RedFlashing & 15))); offset += (int)Block1Size.Hyojito1Red;
                    data[offset] = (byte)((((this.Hyojito1BlueLighting & 15) << 4) | (this.Hyojito1BlueFlashing & 15))); offset += (int)Block1Size.Hyojito1Blue;
                    data[offset] = (byte)((((this.Hyojito1GreenLighting & 15) << 4) | (this.Hyojito1GreenFlashing & 15))); offset += (int)Block1Size.Hyojito1Green;
                    data[offset] = (byte)((((this.Hyojito1PurpleLighting & 15) << 4) | (this.Hyojito1PurpleFlashing & 15))); offset += (int)Block1Size.Hyojito1Purple;
                    data[offset] = (byte)((((this.Hyojito1AquaLighting & 15) << 4) | (this.Hyojito1AquaFlashing & 15))); offset += (int)Block1Size.Hyojito1Aqua;
                    data[offset] = (byte)((((this.Hyojito1OrangeLighting & 15) << 4) | (this.Hyojito1OrangeFlashing & 15))); offset += (int)Block1Size.Hyojito1Orange;
                    data[offset] = (byte)((((this.Hyojito1WhiteLighting & 15) << 4) | (this.Hyojito1WhiteFlashing & 15))); offset += (int)Block1Size.Hyojito1White;
                    // Blank
                    offset += (int)Block1Size.Blank15;
                    // The offset is 8 here, because the gap byte at 7 was skipped without being
                    // written.
                    data[offset] = (byte)((((this.Hyojito2RedLighting & 15) << 4) | (this.Hyojito2RedFlashing & 15))); offset += (int)Block1Size.Hyojito2Red;
                    data[offset] = (byte)((((this.Hyojito2BlueLighting & 15) << 4) | (this.Hyojito2BlueFlashing & 15))); offset += (int)Block1Size.Hyojito2Blue;
                    data[offset] = (byte)((((this.Hyojito2GreenLighting & 15) << 4) | (this.Hyojito2GreenFlashing & 15))); offset += (int)Block1Size.Hyojito2Green;
                    data[offset] = (byte)((((this.Hyojito2PurpleLighting & 15) << 4) | (this.Hyojito2PurpleFlashing & 15))); offset += (int)Block1Size.Hyojito2Purple;
                    data[offset] = (byte)((((this.Hyojito2AquaLighting & 15) << 4) | (this.Hyojito2AquaFlashing & 15))); offset += (int)Block1Size.Hyojito2Aqua;
                    data[offset] = (byte)((((this.Hyojito2OrangeLighting & 15) << 4) | (this.Hyojito2OrangeFlashing & 15))); offset += (int)Block1Size.Hyojito2Orange;
                    data[offset] = (byte)((((this.Hyojito2WhiteLighting & 15) << 4) | (this.Hyojito2WhiteFlashing & 15))); offset += (int)Block1Size.Hyojito2White;
                    break;
                default:
                    // For any block number other than 1, the returned buffer is all zeros.
                    break;
            }
            return data;
        }

        /// <summary>
        /// Returns a new instance whose Code is set by the constructor and whose lamp properties
        /// are all 0.
        /// </summary>
        public override BaseStruct CreateInstance()
        {
            return new Struct0x26();
        }
    }
}
#endregion
