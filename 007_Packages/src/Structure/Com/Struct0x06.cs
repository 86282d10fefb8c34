/*
 * Holds the record for code 0x06 and converts it to and from 54-byte block buffers. Block 1 packs
 * two condition values into its first byte (bit 7 and bits 0 to 2) and skips one byte. It then
 * stores four 16-bit values of two bytes each, converted by the ConvertUtil helpers. Blocks 2 to 6
 * spread the 256 History flags as 44, 54, 54, 54 and 50 entries, with 10 leading bytes skipped in
 * block 2. The parameterless SetData and GetData act on the inherited BlockNumber, so the caller
 * sets it first to pick a block.
 */
using System;

namespace Structure.Com
{
    [Serializable]
    public class Struct0x06 : BaseStruct
    {
        #region declaration
        public const byte CODE = 0x06;
        /// <summary>
        /// Sizes History. The per-block counts 44 + 54 + 54 + 54 + 50 add up to this 256.
        /// </summary>
        public const int MAX_KOJIKUSU = 256;
        /// <summary>
        /// Matches the six block numbers the switch statements handle.
        /// </summary>
        public const byte BLOCK_NUM = 6;

        /// <summary>
        /// All 256 HistoryFlg objects exist from construction, so SetData can load any block in any
        /// order.
        /// </summary>
        public Struct0x06()
        {
            Code = CODE;
            History = new HistoryFlg[MAX_KOJIKUSU];
            for (int i = 0; i < MAX_KOJIKUSU; i++)
            {
                History[i] = new HistoryFlg();
            }
        }

        /// <summary>
        /// JokenChien keeps one bit (bit 7 of the byte) and JokenInput keeps three bits (bits 0 to
        /// 2). Bits 3 to 6 are dropped when reading and written as zero.
        /// </summary>
        public byte JokenChien { get; set; }
        public byte JokenInput { get; set; }
        /// <summary>
        /// Each of these occupies two bytes of block 1. The byte order is whatever
        /// ConvertUtil.ByteToUInt16 and Uint16ToByte use, and the two must agree for a value to
        /// round-trip.
        /// </summary>
        public UInt16 KeizokuTime { get; set; }
        public UInt16 KaijoChienTime { get; set; }
        public UInt16 InputJisaMin { get; set; }
        public UInt16 InputJisaMax { get; set; }
        public HistoryFlg[] History { get; set; }

        /// <summary>
        /// Block 1 totals 10 bytes: one condition byte, one gap byte, then the four 2-byte values
        /// at offsets 2, 4, 6 and 8. The 2-byte members are passed as lengths to the converters and
        /// to BlockCopy.
        /// </summary>
        private enum Block1Size
        {
            Joken = 1,//1byte
            Blank9 = 1,
            KeizokuTime = 2,//2byte
            KaijoChienTime = 2,
            InputJisaMin = 2,
            InputJisaMax = 2,
        }
        /// <summary>
        /// 10 skipped bytes plus 44 History bytes fill the whole 54-byte buffer.
        /// </summary>
        private enum Block2Size
        {
            Blank8 = 10,
            History = 44,//1byte
        }
        private enum Block3Size
        {
            History = 54,//1byte
        }
        private enum Block4Size
        {
            History = 54,//1byte
        }
        private enum Block5Size
        {
            History = 54,//1byte
        }
        private enum Block6Size
        {
            History = 50,//1byte
        }
        #endregion

        #region SetData
        /// <summary>
        /// 端子データを設定する
        /// </summary>
        /// <param name="data">設定する端子データ</param>
        public override void SetData(byte[] data)
        {
            // Loads the block selected by the inherited BlockNumber.
            SetData(data, BlockNumber);
        }
        /// <summary>
        /// 端子データを設定する
        /// </summary>
        /// <param name="data">設定する端子データ</param>
        public override void SetData(byte[] data, byte blockNumber)
        {
            //配列の位置
            int index = 0;

            // Any block number other than 1 to 6 changes nothing.
            switch (blockNumber)
            {
                case 1:
                    // Bit 7 becomes JokenChien and bits 0 to 2 become JokenInput. For example,
                    // 0x85 gives JokenChien 1 and JokenInput 5.
                    JokenChien = (byte)((data[index] & 0x80) >> 7);
                    JokenInput = (byte)((data[index] & 0x07));
                    index++;
                    //Blank9
                    index++;
                    // Reads offsets 2 and 3. The following calls read offsets 4 and 5, 6 and 7,
                    // then 8 and 9, advancing by each field's width.
                    KeizokuTime = Common.Util.ConvertUtil.ByteToUInt16(data, index, (int)Block1Size.KeizokuTime);
                    index += (int)Block1Size.KeizokuTime;
                    KaijoChienTime = Common.Util.ConvertUtil.ByteToUInt16(data, index, (int)Block1Size.KaijoChienTime);
                    index += (int)Block1Size.KaijoChienTime;
                    InputJisaMin = Common.Util.ConvertUtil.ByteToUInt16(data, index, (int)Block1Size.InputJisaMin);
                    index += (int)Block1Size.InputJisaMin;
                    InputJisaMax = Common.Util.ConvertUtil.ByteToUInt16(data, index, (int)Block1Size.InputJisaMax);
                    index += (int)Block1Size.InputJisaMax;
                    break;
                case 2:
                    //Blank8
                    index += 10;
                    // The History index where this block starts. Its scope is the whole switch
                    // block, so later cases reuse it.
                    int count = 0;
                    for (int i = 0; i < (int)Block2Size.History; i++)
                    {
                        // data[10 + i] feeds History[i], so offsets 10 to 53 fill entries 0 to 43.
                        History[count + i].SetData(data, index + i);
                    }
                    index += (int)Block2Size.History;
                    break;
                case 3:
                    count = (int)Block2Size.History;
                    for (int i = 0; i < (int)Block3Size.History; i++)
                    {
                        History[count + i].SetData(data, index + i);
                    }
                    index += (int)Block3Size.History;
                    break;
                case 4:
                    count = (int)Block2Size.History + (int)Block3Size.History;
                    for (int i = 0; i < (int)Block4Size.History; i++)
                    {
                        History[count + i].SetData(data, index + i);
                    }
                    index += (int)Block4Size.History;
                    break;
                case 5:
                    count = (int)Block2Size.History + (int)Block3Size.History + (int)Block4Size.History;
                    for (int i = 0; i < (int)Block5Size.History; i++)
                    {
                        History[count + i].SetData(data, index + i);
                    }
                    index += (int)Block5Size.History;
                    break;
                case 6:
                    // Block 6 starts at entry 206 and fills History[206] to History[255] from
                    // offsets 0 to 49.
                    count = (int)Block2Size.History + (int)Block3Size.History + (int)Block4Size.History + (int)Block5Size.History;
                    for (int i = 0; i < (int)Block6Size.History; i++)
                    {
                        History[count + i].SetData(data, index + i);
                    }
                    index += (int)Block6Size.History;
                    break;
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
        /// <returns>取得する端子データ</returns>
        public override byte[] GetData(byte blockNumber)
        {
            //配列の位置
            int index = 0;
            //一時的に保持する配列
            byte[] tmp;
            //インデックス開始
            int startIndex;
            //出力データの確保
            byte[] data = new byte[54];

            // The output starts as 54 zero bytes, so gaps and unused tails are zero, and an
            // unknown block number returns all zeros.
            switch (blockNumber)
            {
                case 1:
                    // Rebuilds the byte read by SetData. JokenChien 1 and JokenInput 5 give 0x80 |
                    // 0x05 = 0x85. Only the low bit of JokenChien survives, so a value of 2 leaves
                    // bit 7 clear.
                    data[index] = (byte)((JokenChien & 0x01) << 7 | (JokenInput & 0x07));
                    index++;
                    //Blank9
                    index++;

                    // BlockCopy takes exactly two bytes from tmp into offsets 2 and 3. If tmp were
                    // shorter than two bytes, BlockCopy would throw ArgumentException.
                    tmp = Common.Util.ConvertUtil.Uint16ToByte(KeizokuTime, (int)Block1Size.KeizokuTime);
                    System.Buffer.BlockCopy(tmp, 0, data, index, (int)Block1Size.KeizokuTime);
                    index += (int)Block1Size.KeizokuTime;

                    tmp = Common.Util.ConvertUtil.Uint16ToByte(KaijoChienTime, (int)Block1Size.KaijoChienTime);
                    System.Buffer.BlockCopy(tmp, 0, data, index, (int)Block1Size.KaijoChienTime);
                    index += (int)Block1Size.KaijoChienTime;

                    tmp = Common.Util.ConvertUtil.Uint16ToByte(InputJisaMin, (int)Block1Size.InputJisaMin);
                    System.Buffer.BlockCopy(tmp, 0, data, index, (int)Block1Size.InputJisaMin);
                    index += (int)Block1Size.InputJisaMin;

                    tmp = Common.Util.ConvertUtil.Uint16ToByte(InputJisaMax, (int)Block1Size.InputJisaMax);
                    System.Buffer.BlockCopy(tmp, 0, data, index, (int)Block1Size.InputJisaMax);
                    index += (int)Block1Size.InputJisaMax;
                    break;
                case 2:
                    // Offsets 0 to 9 stay zero, and History[0] to History[43] go to offsets 10 to
                    // 53.
                    index += (int)Block2Size.Blank8;
                    startIndex = 0;
                    for (int i = 0; i < (int)Block2Size.History; i++)
                    {
                        data[index + i] = History[startIndex + i].GetData();
                    }
                    index += (int)Block2Size.History;
                    break;
                case 3:
                    startIndex = (int)Block2Size.History;
                    for (int i = 0; i < (int)Block3Size.History; i++)
                    {
                        data[index + i] = History[startIndex + i].GetData();
                    }
                    index += (int)Block3Size.History;
                    break;
                case 4:
                    startIndex = (int)Block2Size.History + (int)Block3Size.History;
                    for (int i = 0; i < (int)Block4Size.History; i++)
                    {
                        data[index + i] = History[startIndex + i].GetData();
                    }
                    index += (int)Block4Size.History;
                    break;
                case 5:
                    startIndex = (int)Block2Size.History + (int)Block3Size.History + (int)Block4Size.History;
                    for (int i = 0; i < (int)Block5Size.History; i++)
                    {
                        data[index + i] = History[startIndex + i].GetData();
                    }
                    index += (int)Block5Size.History;
                    break;
                case 6:
                    // Offsets 50 to 53 stay zero because block 6 holds only 50 entries.
                    startIndex = (int)Block2Size.History + (int)Block3Size.History + (int)Block4Size.History + (int)Block5Size.History;
                    for (int i = 0; i < (int)Block6Size.History; i++)
                    {
                        data[index + i] = History[startIndex + i].GetData();
                    }
                    index += (int)Block6Size.History;
                    break;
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
            // Gives callers holding a BaseStruct a new default record of this same type.
            return new Struct0x06();
        }
        #endregion
    }
}
