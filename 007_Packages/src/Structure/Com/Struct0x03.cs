/*
 * Maps the single data block of the code 3 packet to properties and back. Its first 20 bytes are
 * identification strings with the same widths and offsets as block 1 of Struct0x01, followed by
 * five single-byte values at 20 to 24. Only block 1 is handled; other numbers decode nothing and
 * encode 54 zero bytes. The parameterless overloads use BlockNumber.
 */
using System;

using Common.Util;

namespace Structure.Com
{
    [Serializable]
    public class Struct0x03 : BaseStruct 
    {
        /// <summary>
        /// Same value the constructor writes to Code.
        /// </summary>
        public const byte CODE = 3;

        public Struct0x03()
        {
            this.Code = 0x03;
            // The string fields start empty rather than null, so they hold a value for StrToByte
            // even if SetData is never called.
            this.KishuCode = String.Empty;
            this.PitchType = String.Empty;
            this.SerialNo = String.Empty;
            this.Ver = String.Empty;
            // LockOutCode starts at 0xFF until a decode overwrites it; the other byte fields start
            // at 0.
            this.LockOutCode = 0xFF;
        }

        public String KishuCode { get; set; }
        public byte KojikuSu { get; set; }
        public String PitchType { get; set; }
        public String SerialNo { get; set; }
        public String Ver { get; set; }
        public byte JukoGain { get; set; }
        public byte TokoMode { get; set; }
        public byte StableLight { get; set; }
        public byte UnstableLight { get; set; }
        public byte LockOutCode { get; set; }

        public override void SetData(byte[] data)
        {
            // Uses BlockNumber; only 1 decodes anything.
            this.SetData(data, this.BlockNumber);
        }

        public override void SetData(byte[] data, byte blockNumber)
        {
            // Reads from byte 0: KishuCode 0 to 5, KojikuSu 6, PitchType 7, SerialNo 8 to 13,
            // skips 14 to 15, Ver 16 to 19, then JukoGain, TokoMode, StableLight, UnstableLight
            // and LockOutCode as whole bytes at 20 to 24.
            int index = 0;

            switch (blockNumber)
            {
                case 1:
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
                    this.JukoGain = data[index];
                    index += (int)Block1Size.JukoGain;
                    this.TokoMode = data[index];
                    index += (int)Block1Size.TokoMode;
                    this.StableLight = data[index];
                    index += (int)Block1Size.StableLight;
                    this.UnstableLight = data[index];
                    index += (int)Block1Size.UnstableLight;
                    this.LockOutCode = data[index];
                    index += (int)Block1Size.LockOutCode;
                    break;
            }
        }

        public override byte[] GetData()
        {
            // Encodes the block named by BlockNumber; 0 gives all zeros.
            return GetData(this.BlockNumber);
        }

        public override byte[] GetData(byte blockNumber)
        {
            int index = 0;
            // New zeroed 54-byte buffer; bytes 14 to 15 and 25 to 53 stay zero.
            byte[] ret = new byte[DATA_SIZE];
            switch (blockNumber)
            {
                case 1:
                    // Each string is sized to its field width and copied at exactly that width by
                    // Buffer.BlockCopy, which throws if the converted array is shorter.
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

                    ret[index] = this.JukoGain;
                    index += (int)Block1Size.JukoGain;

                    ret[index] = this.TokoMode;
                    index += (int)Block1Size.TokoMode;

                    ret[index] = this.StableLight;
                    index += (int)Block1Size.StableLight;

                    ret[index] = this.UnstableLight;
                    index += (int)Block1Size.UnstableLight;

                    ret[index] = this.LockOutCode;
                    index += (int)Block1Size.LockOutCode;
                    break;
            }

            return ret;
        }

        public override BaseStruct CreateInstance()
        {
            // Fresh instance with Code 3, empty strings and LockOutCode 0xFF.
            return new Struct0x03();
        }

        /// <summary>
        /// Widths in wire order, 25 bytes in total; changing one moves every later field in both
        /// SetData and GetData.
        /// </summary>
        private enum Block1Size
        {
            KishuCode = 6,
            KojikuSu = 1,
            PitchType = 1,
            SerialNo = 6,
            Blank22 = 2,      
            Ver = 4,
            JukoGain = 1,
            TokoMode = 1,
            StableLight = 1,
            UnstableLight = 1,
            LockOutCode = 1,
        }
    }
}
