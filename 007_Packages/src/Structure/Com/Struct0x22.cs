/*
 * Keeps muting settings: a condition byte split into two fields, a layout byte, four 16-bit times
 * and one setting byte per beam for 256 beams. Block 1 packs the scalar fields into its first 10
 * bytes and converts the times with ConvertUtil. Blocks 2 to 6 copy Setting through
 * BeamBlockLayout, just as Struct0x21 does. SetData parses a received block into the properties,
 * and GetData builds a zeroed DATA_SIZE frame from them at the same offsets. The parameterless
 * overloads use the inherited BlockNumber.
 */
using System;

using Common.Util;

namespace Structure.Com
{
    /// <summary>
    /// ミューティング設定書込（コード番号 0x22、読出は 0x06、サブコードごと）
    /// <para>ブロック1: [0]条件遅延(ビット7)|条件入力(ビット0-2)、[1]配置図情報、[2-9]継続時間・解除遅延時間・入力時差MIN/MAX（ms、各2バイト）</para>
    /// <para>ブロック2～6: 10バイト空きの後、光軸ごとの設定を 44/54/54/54/50 バイト（0x06 と同じ配置）</para>
    /// </summary>
    [Serializable]
    public class Struct0x22 : BaseStruct
    {
        #region declaration
        public const byte CODE = 0x22;
        public const int MAX_KOJIKUSU = 256;
        public const byte BLOCK_NUM = 6;

        public Struct0x22()
        {
            Code = CODE;
            Setting = new byte[MAX_KOJIKUSU];
        }

        /// <summary>配置図情報（ミューティング方式）</summary>
        public byte HaichizuInfo { get; set; }
        /// <summary>条件遅延</summary>
        public byte JokenChien { get; set; }
        /// <summary>条件入力（ミューティング制御入力条件）</summary>
        public byte JokenInput { get; set; }
        /// <summary>継続時間</summary>
        public UInt16 KeizokuTime { get; set; }
        /// <summary>解除遅延時間</summary>
        public UInt16 KaijoChienTime { get; set; }
        /// <summary>入力時差MIN</summary>
        public UInt16 InputJisaMin { get; set; }
        /// <summary>入力時差MAX</summary>
        public UInt16 InputJisaMax { get; set; }
        /// <summary>光軸ごとの設定（1=ミューティング対象）</summary>
        public byte[] Setting { get; set; }

        /// <summary>
        /// Byte widths of the block-1 fields in wire order. The condition byte is at offset 0 and
        /// the layout byte at 1, then the four times start at 2, 4, 6 and 8, so block 1 uses
        /// offsets 0 to 9.
        /// </summary>
        private enum Block1Size
        {
            Joken = 1,
            HaichizuInfo = 1,
            KeizokuTime = 2,
            KaijoChienTime = 2,
            InputJisaMin = 2,
            InputJisaMax = 2,
        }
        #endregion

        #region SetData
        /// <summary>
        /// 端子データを設定する
        /// </summary>
        /// <param name="data">設定する端子データ</param>
        public override void SetData(byte[] data)
        {
            SetData(data, BlockNumber);
        }

        /// <summary>
        /// 端子データを設定する
        /// </summary>
        /// <param name="data">設定する端子データ</param>
        /// <param name="blockNumber">ブロック番号</param>
        public override void SetData(byte[] data, byte blockNumber)
        {
            int index = 0;
            if (blockNumber == 1)
            {
                // Byte 0 holds two fields: bit 7 is the delay flag and bits 0 to 2 are the input.
                // For example, 0x85 gives JokenChien 1 and JokenInput 5, and bits 3 to 6 are not
                // read.
                JokenChien = (byte)((data[index] & 0x80) >> 7);
                JokenInput = (byte)(data[index] & 0x07);
                index += (int)Block1Size.Joken;
                HaichizuInfo = data[index];
                index += (int)Block1Size.HaichizuInfo;
                // Each time is read as two bytes at the running index. GetData writes the same
                // offsets with ConvertUtil.Uint16ToByte, so the two conversions must use the same
                // byte order for a value to come back unchanged.
                KeizokuTime = ConvertUtil.ByteToUInt16(data, index, (int)Block1Size.KeizokuTime);
                index += (int)Block1Size.KeizokuTime;
                KaijoChienTime = ConvertUtil.ByteToUInt16(data, index, (int)Block1Size.KaijoChienTime);
                index += (int)Block1Size.KaijoChienTime;
                InputJisaMin = ConvertUtil.ByteToUInt16(data, index, (int)Block1Size.InputJisaMin);
                index += (int)Block1Size.InputJisaMin;
                InputJisaMax = ConvertUtil.ByteToUInt16(data, index, (int)Block1Size.InputJisaMax);
            }
            else
            {
                // Blocks 2 to 6 map to Setting; any other number leaves it unchanged.
                BeamBlockLayout.SetBeams(data, blockNumber, Setting);
            }
        }
        #endregion

        #region GetData
        /// <summary>
        /// 端子データを取得する
        /// </summary>
        /// <returns>取得する端子データ</returns>
        public override byte[] GetData()
        {
            return GetData(BlockNumber);
        }

        /// <summary>
        /// 端子データを取得する
        /// </summary>
        /// <param name="blockNumber">ブロック番号</param>
        /// <returns>取得する端子データ</returns>
        public override byte[] GetData(byte blockNumber)
        {
            int index = 0;
            // The frame starts zeroed, so in block 1 bits 3 to 6 of byte 0 and every byte after
            // offset 9 go out as 0.
            byte[] data = new byte[DATA_SIZE];
            if (blockNumber == 1)
            {
                // Masking keeps each field inside its bits: only the low bit of JokenChien and the
                // low three bits of JokenInput are sent. For example, JokenChien 1 and JokenInput
                // 5 give 0x85.
                data[index] = (byte)((JokenChien & 0x01) << 7 | (JokenInput & 0x07));
                index += (int)Block1Size.Joken;
                data[index] = HaichizuInfo;
                index += (int)Block1Size.HaichizuInfo;
                // Each time becomes a 2-byte array that is copied in at the running index,
                // matching the offsets SetData reads from.
                Buffer.BlockCopy(ConvertUtil.Uint16ToByte(KeizokuTime, (int)Block1Size.KeizokuTime), 0, data, index, (int)Block1Size.KeizokuTime);
                index += (int)Block1Size.KeizokuTime;
                Buffer.BlockCopy(ConvertUtil.Uint16ToByte(KaijoChienTime, (int)Block1Size.KaijoChienTime), 0, data, index, (int)Block1Size.KaijoChienTime);
                index += (int)Block1Size.KaijoChienTime;
                Buffer.BlockCopy(ConvertUtil.Uint16ToByte(InputJisaMin, (int)Block1Size.InputJisaMin), 0, data, index, (int)Block1Size.InputJisaMin);
                index += (int)Block1Size.InputJisaMin;
                Buffer.BlockCopy(ConvertUtil.Uint16ToByte(InputJisaMax, (int)Block1Size.InputJisaMax), 0, data, index, (int)Block1Size.InputJisaMax);
            }
            else
            {
                // The per-beam settings fill blocks 2 to 6; for any other number except 1, the
                // frame stays all zero.
                BeamBlockLayout.GetBeams(Setting, blockNumber, data);
            }
            return data;
        }
        #endregion

        #region CreateInstance
        /// <summary>
        /// インスタンスの作成
        /// </summary>
        /// <returns></returns>
        public override BaseStruct CreateInstance()
        {
            return new Struct0x22();
        }
        #endregion
    }
}
