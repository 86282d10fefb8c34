/*
 * Maps the two data blocks of the code 1 status packet to properties and back, with SetData and
 * GetData choosing the layout by block number. Block 1 carries identification strings and setting
 * bytes in its first 50 bytes. Block 2 carries the Hyojito1 and Hyojito2 colour nibble pairs and
 * eight ExternalInput bytes in its first 34 bytes. Any other block number changes nothing on
 * decode and gives 54 zero bytes on encode. Decoding one block leaves the other block's properties
 * as they were, so both blocks are needed to fill every property.
 */
using System;

using Common.Util;

namespace Structure.Com
{
    /// <summary>
    /// ステータス情報要求（コード番号 1）
    /// </summary>
    [Serializable]
    public class Struct0x01 : BaseStruct
    {
        /// <summary>
        /// Equals the value the constructor stores in Code; the two must match.
        /// </summary>
        public const byte CODE = 1;

        public Struct0x01()
        {
            this.Code = 0x01;
        }

        /// <summary>
        /// Properties up to ModelNo belong to block 1; the Hyojito and ExternalInput properties
        /// belong to block 2.
        /// </summary>
        public String KishuCode { get; set; }
        public byte KojikuSu { get; set; }
        public String PitchType { get; set; }
        public String SerialNo { get; set; }
        public String Ver { get; set; }
        public String ProtectCode { get; set; }
        public byte ProtectSet { get; set; }
        public byte KyokuseiSet { get; set; }
        public byte InterLockJoken { get; set; }
        public byte InterLockSet { get; set; }
        public byte TokoHojoSet { get; set; }
        public byte JukoHojoSet { get; set; }
        public byte OutMoniterSet { get; set; }
        /// <summary>
        /// Only 7 bits are sent, so GetData cuts larger values down; for example 200 is sent as 72
        /// (200 &amp; 0x7F).
        /// </summary>
        public UInt16 OutMoniterTime { get; set; }
        public byte SindanSet { get; set; }
        public byte InitializeStatus { get; set; }
        public byte CableStatus { get; set; }
        public byte ModelNo { get; set; }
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
        public byte Hyojito1YellowLighting { get; set; }
        public byte Hyojito1YellowFlashing { get; set; }
        public byte Hyojito1WhiteLighting { get; set; }
        public byte Hyojito1WhiteFlashing { get; set; }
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
        public byte Hyojito2YellowLighting { get; set; }
        public byte Hyojito2YellowFlashing { get; set; }
        public byte Hyojito2WhiteLighting { get; set; }
        public byte Hyojito2WhiteFlashing { get; set; }
        public byte ExternalInput1 { get; set; }
        public byte ExternalInput2 { get; set; }
        public byte ExternalInput3 { get; set; }
        public byte ExternalInput4 { get; set; }
        public byte ExternalInput5 { get; set; }
        public byte ExternalInput6 { get; set; }
        public byte ExternalInput7 { get; set; }
        public byte ExternalInput8 { get; set; }

        /// <summary>
        /// Data
        /// </summary>
        /// <param name="data"></param>
        public override void SetData(byte[] data)
        {
            // Uses BlockNumber, which stays 0 unless set; with 0 no case matches and nothing is
            // decoded.
            this.SetData(data, this.BlockNumber);
        }

        /// <summary>
        /// data is read from index 0, so it must begin with the chosen block's first field.
        /// </summary>
        public override void SetData(byte[] data, byte blockNumber)
        {
            // index walks the block and advances by each field's width in Block1Size or
            // Block2Size, so fields must be read in wire order. data must hold every byte the
            // chosen case reaches.
            int index = 0;
            switch (blockNumber)
            {
                case 1:
                    // Block 1 offsets: KishuCode 0 to 5, KojikuSu 6, PitchType 7, SerialNo 8 to
                    // 13, Ver 16 to 19, ProtectCode 32 to 35, then single setting bytes at 40 to
                    // 45 and 48 to 49. Bytes 14 to 15, 20 to 31, 36 to 39 and 46 to 47 are
                    // skipped.
                    this.KishuCode = ConvertUtil.ByteToStr(data, index, (int)Block1Size.KishuCode);
                    index += (int)Block1Size.KishuCode;
                    this.KojikuSu = data[index];
                    index += (int)Block1Size.KojikuSu;
                    this.PitchType = ConvertUtil.ByteToStr(data, index, (int)Block1Size.PitchType);
                    index += (int)Block1Size.PitchType;
                    this.SerialNo = ConvertUtil.ByteToStr(data, index, (int)Block1Size.SerialNo);
                    index += (int)Block1Size.SerialNo;
                    index += (int)Block1Size.Blank22;
                    this.Ver = ConvertUtil.ByteToStr(data, index, (int)Block1Size.Ver);
                    index += (int)Block1Size.Ver;
                    index += (int)Block1Size.Blank28;
                    this.ProtectCode = ConvertUtil.ByteToStr(data, index, (int)Block1Size.ProtectCode);
                    index += (int)Block1Size.ProtectCode;
                    index += (int)Block1Size.Blank44;
                    // ProtectSet and KyokuseiSet at bytes 40 and 41 are taken as whole bytes.
                    this.ProtectSet = data[index];
                    index += (int)Block1Size.ProtectSet;
                    this.KyokuseiSet = data[index];
                    index += (int)Block1Size.KyokuseiSet;
                    // Byte 42 holds two 2-bit fields: bits 4 to 5 go to InterLockJoken and bits 0
                    // to 1 to InterLockSet, while bits 2 to 3 and 6 to 7 are dropped. Example:
                    // 0x31 gives 3 and 1.
                    this.InterLockJoken = (byte)((data[index] & 0x30) >> 4);
                    this.InterLockSet = (byte)(data[index] & 0x03);
                    index += (int)Block1Size.InterLock;
                    // Both auxiliary settings are filled from the same byte 43, so after a block 1
                    // decode they are always equal.
                    this.TokoHojoSet = data[index];
                    this.JukoHojoSet = data[index];
                    index += (int)Block1Size.HojoSet;
                    // In byte 44, bit 7 is OutMoniterSet and bits 0 to 6 are the time. Example:
                    // 0xC5 gives OutMoniterSet 1 and OutMoniterTime 69.
                    this.OutMoniterSet = (byte)((data[index] & 0x80) >> 7);
                    this.OutMoniterTime = (byte)(data[index] & 0x7F);
                    index += (int)Block1Size.OutMoniter;
                    this.SindanSet = data[index];
                    index += (int)Block1Size.SindanSet;
                    index += (int)Block1Size.Blank54;
                    // Byte 48 is split the same way, with bit 7 going to InitializeStatus and bits
                    // 0 to 6 to CableStatus.
                    this.InitializeStatus = (byte)((data[index] & 0x80) >> 7);
                    this.CableStatus = (byte)(data[index] & 0x7F);
                    index += (int)Block1Size.CableStatus;
                    // ModelNo at byte 49 is the last field of block 1; bytes 50 to 53 are not
                    // read.
                    this.ModelNo = data[index];
                    index += (int)Block1Size.MutingModel;
                    break;

                case 2:
                    // Block 2 opens with 10 skipped bytes. The Hyojito1 colours sit at 10 to 16,
                    // byte 17 is skipped, the Hyojito2 colours are at 18 to 24, byte 25 is skipped
                    // and ExternalInput1 to 8 fill 26 to 33.
                    index += (int)Block2Size.Blank8;
                    // Each colour byte carries two nibbles, Lighting in the high four bits and
                    // Flashing in the low four. Example: 0x3A gives Lighting 3 and Flashing 10.
                    this.Hyojito1RedLighting = (byte)((data[index] & 0xf0) >> 4);
                    this.Hyojito1RedFlashing = (byte)(data[index] & 0x0f);
                    index += (int)Block2Size.Hyojito1Red;
                    this.Hyojito1BlueLighting = (byte)((data[index] & 0xf0) >> 4);
                    this.Hyojito1BlueFlashing = (byte)(data[index] & 0x0f);
                    index += (int)Block2Size.Hyojito1Blue;
                    this.Hyojito1GreenLighting = (byte)((data[index] & 0xf0) >> 4);
                    this.Hyojito1GreenFlashing = (byte)(data[index] & 0x0f);
                    index += (int)Block2Size.Hyojito1Green;
                    this.Hyojito1PurpleLighting = (byte)((data[index] & 0xf0) >> 4);
                    this.Hyojito1PurpleFlashing = (byte)(data[index] & 0x0f);
                    index += (int)Block2Size.Hyojito1Purple;
                    this.Hyojito1AquaLighting = (byte)((data[index] & 0xf0) >> 4);
                    this.Hyojito1AquaFlashing = (byte)(data[index] & 0x0f);
                    index += (int)Block2Size.Hyojito1Aqua;
                    this.Hyojito1YellowLighting = (byte)((data[index] & 0xf0) >> 4);
                    this.Hyojito1YellowFlashing = (byte)(data[index] & 0x0f);
                    index += (int)Block2Size.Hyojito1Yellow;
                    this.Hyojito1WhiteLighting = (byte)((data[index] & 0xf0) >> 4);
                    this.Hyojito1WhiteFlashing = (byte)(data[index] & 0x0f);
                    index += (int)Block2Size.Hyojito1White;
                    index += (int)Block2Size.Blank25;
                    this.Hyojito2RedLighting = (byte)((data[index] & 0xf0) >> 4);
                    this.Hyojito2RedFlashing = (byte)(data[index] & 0x0f);
                    index += (int)Block2Size.Hyojito2Red;
                    this.Hyojito2BlueLighting = (byte)((data[index] & 0xf0) >> 4);
                    this.Hyojito2BlueFlashing = (byte)(data[index] & 0x0f);
                    index += (int)Block2Size.Hyojito2Blue;
                    this.Hyojito2GreenLighting = (byte)((data[index] & 0xf0) >> 4);
                    this.Hyojito2GreenFlashing = (byte)(data[index] & 0x0f);
                    index += (int)Block2Size.Hyojito2Green;
                    this.Hyojito2PurpleLighting = (byte)((data[index] & 0xf0) >> 4);
                    this.Hyojito2PurpleFlashing = (byte)(data[index] & 0x0f);
                    index += (int)Block2Size.Hyojito2Purple;
                    this.Hyojito2AquaLighting = (byte)((data[index] & 0xf0) >> 4);
                    this.Hyojito2AquaFlashing = (byte)(data[index] & 0x0f);
                    index += (int)Block2Size.Hyojito2Aqua;
                    this.Hyojito2YellowLighting = (byte)((data[index] & 0xf0) >> 4);
                    this.Hyojito2YellowFlashing = (byte)(data[index] & 0x0f);
                    index += (int)Block2Size.Hyojito2Yellow;
                    this.Hyojito2WhiteLighting = (byte)((data[index] & 0xf0) >> 4);
                    this.Hyojito2WhiteFlashing = (byte)(data[index] & 0x0f);
                    index += (int)Block2Size.Hyojito2White;
                    index += (int)Block2Size.Blank33;
                    // ExternalInput bytes are copied whole, with no bit splitting.
                    this.ExternalInput1 = data[index];
                    index += (int)Block2Size.ExternalInput1;
                    this.ExternalInput2 = data[index];
                    index += (int)Block2Size.ExternalInput2;
                    this.ExternalInput3 = data[index];
                    index += (int)Block2Size.ExternalInput3;
                    this.ExternalInput4 = data[index];
                    index += (int)Block2Size.ExternalInput4;
                    this.ExternalInput5 = data[index];
                    index += (int)Block2Size.ExternalInput5;
                    this.ExternalInput6 = data[index];
                    index += (int)Block2Size.ExternalInput6;
                    this.ExternalInput7 = data[index];
                    index += (int)Block2Size.ExternalInput7;
                    this.ExternalInput8 = data[index];
                    index += (int)Block2Size.ExternalInput8;

                    break;
            }
        }

        /// <summary>
        /// データ取得
        /// </summary>
        /// <returns></returns>
        public override byte[] GetData()
        {
            // Encodes the block named by BlockNumber; left at 0, it gives an all-zero array.
            return GetData(this.BlockNumber);
        }

        /// <summary>
        /// データ取得
        /// </summary>
        /// <returns></returns>
        public override byte[] GetData(byte blockNumber)
        {
            int index = 0;
            // A new zeroed 54-byte buffer is made on each call. Skipped gaps and bytes after the
            // chosen block's last field stay zero, as does the whole array for block numbers other
            // than 1 and 2.
            byte[] ret = new byte[DATA_SIZE];

            switch (blockNumber)
            {
                case 1:
                    // StrToByte is asked for the field width, and Buffer.BlockCopy then copies
                    // exactly that many bytes, so the converted array must be at least that long
                    // or the copy throws.
                    byte[] tmp = ConvertUtil.StrToByte(this.KishuCode, (int)Block1Size.KishuCode);
                    Buffer.BlockCopy(tmp, 0, ret, index, (int)Block1Size.KishuCode);
                    index += (int)Block1Size.KishuCode;

                    ret[index] = this.KojikuSu;
                    index += (int)Block1Size.KojikuSu;

                    tmp = ConvertUtil.StrToByte(this.PitchType, (int)Block1Size.PitchType);
                    Buffer.BlockCopy(tmp, 0, ret, index, (int)Block1Size.PitchType);
                    index += (int)Block1Size.PitchType;

                    tmp = ConvertUtil.StrToByte(this.SerialNo, (int)Block1Size.SerialNo);
                    Buffer.BlockCopy(tmp, 0, ret, index, (int)Block1Size.SerialNo);
                    index += (int)Block1Size.SerialNo;

                    index += (int)Block1Size.Blank22;

                    tmp = ConvertUtil.StrToByte(this.Ver, (int)Block1Size.Ver);
                    Buffer.BlockCopy(tmp, 0, ret, index, (int)Block1Size.Ver);
                    index += (int)Block1Size.Ver;
                    index += (int)Block1Size.Blank28;

                    tmp = ConvertUtil.StrToByte(this.ProtectCode, (int)Block1Size.ProtectCode);
                    Buffer.BlockCopy(tmp, 0, ret, index, (int)Block1Size.ProtectCode);
                    index += (int)Block1Size.ProtectCode;
                    index += (int)Block1Size.Blank44;

                    ret[index] = this.ProtectSet;
                    index += (int)Block1Size.ProtectSet;

                    ret[index] = this.KyokuseiSet;
                    index += (int)Block1Size.KyokuseiSet;

                    // Packs the two interlock fields back into bits 4 to 5 and 0 to 1, masking
                    // each to 2 bits so it cannot spill into its neighbour. InterLockJoken 3 with
                    // InterLockSet 1 gives 0x31.
                    ret[index] = (byte)(((this.InterLockJoken & 0x03) << 4) | (this.InterLockSet & 0x03));
                    index += (int)Block1Size.InterLock;

                    // Only TokoHojoSet is written to byte 43; JukoHojoSet has no slot of its own
                    // in the encoded block.
                    ret[index] = this.TokoHojoSet;
                    index += (int)Block1Size.HojoSet;

                    // OutMoniterSet goes to bit 7 and the low 7 bits of OutMoniterTime go below
                    // it; set 1 with time 69 rebuilds 0xC5.
                    ret[index] = (byte)(((this.OutMoniterSet & 0x1) << 7) | (this.OutMoniterTime & 0x7F));
                    index += (int)Block1Size.OutMoniter;

                    ret[index] = this.SindanSet;
                    index += (int)Block1Size.SindanSet;
                    index += (int)Block1Size.Blank54;

                    // Byte 48 is packed the same way, with InitializeStatus in bit 7 and
                    // CableStatus in bits 0 to 6.
                    ret[index] = (byte)(((this.InitializeStatus & 0x1) << 7) | (this.CableStatus & 0x7F));
                    index += (int)Block1Size.CableStatus;

                    // ModelNo ends block 1 at byte 49, leaving bytes 50 to 53 zero.
                    ret[index] = this.ModelNo;
                    index += (int)Block1Size.MutingModel;
                    break;

                case 2:
                    index += (int)Block2Size.Blank8;

                    // Lighting and Flashing are each masked to four bits before being joined, so
                    // Lighting 3 with Flashing 10 gives 0x3A, and a Lighting of 0x12 is sent as 2.
                    ret[index] = (byte)(((this.Hyojito1RedLighting & 0x0f) << 4) | (this.Hyojito1RedFlashing & 0x0f));
                    index += (int)Block2Size.Hyojito1Red;

                    ret[index] = (byte)(((this.Hyojito1BlueLighting & 0x0f) << 4) | (this.Hyojito1BlueFlashing & 0x0f));
                    index += (int)Block2Size.Hyojito1Blue;

                    ret[index] = (byte)(((this.Hyojito1GreenLighting & 0x0f) << 4) | (this.Hyojito1GreenFlashing & 0x0f));
                    index += (int)Block2Size.Hyojito1Green;

                    ret[index] = (byte)(((this.Hyojito1PurpleLighting & 0x0f) << 4) | (this.Hyojito1PurpleFlashing & 0x0f));
                    index += (int)Block2Size.Hyojito1Purple;

                    ret[index] = (byte)(((this.Hyojito1AquaLighting & 0x0f) << 4) | (this.Hyojito1AquaFlashing & 0x0f));
                    index += (int)Block2Size.Hyojito1Aqua;

                    ret[index] = (byte)(((this.Hyojito1YellowLighting & 0x0f) << 4) | (this.Hyojito1YellowFlashing & 0x0f));
                    index += (int)Block2Size.Hyojito1Yellow;

                    ret[index] = (byte)(((this.Hyojito1WhiteLighting & 0x0f) << 4) | (this.Hyojito1WhiteFlashing & 0x0f));
                    index += (int)Block2Size.Hyojito1White;
                    index += (int)Block2Size.Blank25;

                    ret[index] = (byte)(((this.Hyojito2RedLighting & 0x0f) << 4) | (this.Hyojito2RedFlashing & 0x0f));
                    index += (int)Block2Size.Hyojito2Red;

                    ret[index] = (byte)(((this.Hyojito2BlueLighting & 0x0f) << 4) | (this.Hyojito2BlueFlashing & 0x0f));
                    index += (int)Block2Size.Hyojito2Blue;

                    ret[index] = (byte)(((this.Hyojito2GreenLighting & 0x0f) << 4) | (this.Hyojito2GreenFlashing & 0x0f));
                    index += (int)Block2Size.Hyojito2Green;

                    ret[index] = (byte)(((this.Hyojito2PurpleLighting & 0x0f) << 4) | (this.Hyojito2PurpleFlashing & 0x0f));
                    index += (int)Block2Size.Hyojito2Purple;

                    ret[index] = (byte)(((this.Hyojito2AquaLighting & 0x0f) << 4) | (this.Hyojito2AquaFlashing & 0x0f));
                    index += (int)Block2Size.Hyojito2Aqua;

                    ret[index] = (byte)(((this.Hyojito2YellowLighting & 0x0f) << 4) | (this.Hyojito2YellowFlashing & 0x0f));
                    index += (int)Block2Size.Hyojito2Yellow;

                    ret[index] = (byte)(((this.Hyojito2WhiteLighting & 0x0f) << 4) | (this.Hyojito2WhiteFlashing & 0x0f));
                    index += (int)Block2Size.Hyojito2White;
                    index += (int)Block2Size.Blank33;

                    // ExternalInput1 to 8 land in bytes 26 to 33; bytes 34 to 53 remain zero.
                    ret[index] = this.ExternalInput1;
                    index += (int)Block2Size.ExternalInput1;

                    ret[index] = this.ExternalInput2;
                    index += (int)Block2Size.ExternalInput2;

                    ret[index] = this.ExternalInput3;
                    index += (int)Block2Size.ExternalInput3;

                    ret[index] = this.ExternalInput4;
                    index += (int)Block2Size.ExternalInput4;

                    ret[index] = this.ExternalInput5;
                    index += (int)Block2Size.ExternalInput5;

                    ret[index] = this.ExternalInput6;
                    index += (int)Block2Size.ExternalInput6;

                    ret[index] = this.ExternalInput7;
                    index += (int)Block2Size.ExternalInput7;

                    ret[index] = this.ExternalInput8;
                    index += (int)Block2Size.ExternalInput8;
                    break;
            }

            return ret;
        }

        public override BaseStruct CreateInstance()
        {
            // Returns a fresh packet with Code 1 and default fields; nothing from this instance is
            // carried over.
            return new Struct0x01();
        }

        /// <summary>
        /// Block 1 field widths in wire order, summing to 50 of the 54 bytes. Blank entries are
        /// gaps that SetData skips and GetData leaves zero. Changing any width shifts every later
        /// field in both methods.
        /// </summary>
        private enum Block1Size
        {
            KishuCode = 6,
            KojikuSu = 1,
            PitchType = 1,
            SerialNo = 6,
            Blank22 = 2,
            Ver = 4,
            Blank28 = 12,
            ProtectCode = 4,
            Blank44 = 4,
            ProtectSet = 1,
            KyokuseiSet = 1,
            InterLock = 1,
            HojoSet = 1,
            OutMoniter = 1,
            SindanSet = 1,
            Blank54 = 2,
            CableStatus = 1,
            MutingModel = 1,
        }

        /// <summary>
        /// Block 2 field widths in wire order, summing to 34 bytes. Blank8 is 10 bytes wide and
        /// sets where the first colour byte starts.
        /// </summary>
        private enum Block2Size
        {
            Blank8 = 10,
            Hyojito1Red = 1,
            Hyojito1Blue = 1,
            Hyojito1Green = 1,
            Hyojito1Purple = 1,
            Hyojito1Aqua = 1,
            Hyojito1Yellow = 1,
            Hyojito1White = 1,
            Blank25 = 1,
            Hyojito2Red = 1,
            Hyojito2Blue = 1,
            Hyojito2Green = 1,
            Hyojito2Purple = 1,
            Hyojito2Aqua = 1,
            Hyojito2Yellow = 1,
            Hyojito2White = 1,
            Blank33 = 1,
            ExternalInput1 = 1,
            ExternalInput2 = 1,
            ExternalInput3 = 1,
            ExternalInput4 = 1,
            ExternalInput5 = 1,
            ExternalInput6 = 1,
            ExternalInput7 = 1,
            ExternalInput8 = 1,
        }
    }
}
