/*
 * Holds the record for code 0x05 and converts it to and from 54-byte buffers, one block at a time.
 * Block 1 carries six bytes that each split into a high-nibble Max and a low-nibble Min, then two
 * skipped bytes, then one byte each for EdgeHistory and RenFurenHistory. Blocks 2 to 6 fill the
 * 256-entry History array in order: block 2 skips 10 bytes and covers entries 0 to 43, blocks 3 to
 * 5 cover 54 entries each, and block 6 covers the last 50. The parameterless SetData and GetData
 * use the inherited BlockNumber, so that value must be set before the call to choose the block.
 */
using System;

namespace Structure.Com
{
    [Serializable]
    public class Struct0x05 : BaseStruct
    {
        #region declaration
        /// <summary>
        /// Stored into Code by the constructor, so every new instance identifies itself with this
        /// value.
        /// </summary>
        public const byte CODE = 0x05;
        /// <summary>
        /// Sizes the History array. It equals the sum of the per-block History counts, 44 + 54 + 54
        /// + 54 + 50 = 256, so the block offsets below stay inside the array.
        /// </summary>
        public const int MAX_KOJIKUSU = 256;
        /// <summary>
        /// Matches the six block numbers that SetData and GetData handle.
        /// </summary>
        public const byte BLOCK_NUM = 6;

        /// <summary>
        /// Every HistoryFlg is created here, so SetData can call into any element without a null
        /// check. A block that has not been loaded yet keeps its default-constructed flags.
        /// </summary>
        public Struct0x05()
        {
            Code = CODE;
            EdgeHistory = new HistoryFlg();
            RenFurenHistory = new HistoryFlg();
            History = new HistoryFlg[MAX_KOJIKUSU];
            for (int i = 0; i < MAX_KOJIKUSU; i++)
            {
                History[i] = new HistoryFlg();
            }
        }

        /// <summary>
        /// Each Max/Min pair shares one byte of the buffer, so only values 0 to 15 round-trip.
        /// GetData masks each value to its low four bits, so a NewMax of 0x1A is written as 0xA.
        /// </summary>
        public byte NewMax { get; set; }
        public byte NewMin { get; set; }
        public byte Before1Max { get; set; }
        public byte Before1Min { get; set; }
        public byte Before2Max { get; set; }
        public byte Before2Min { get; set; }
        public byte Before3Max { get; set; }
        public byte Before3Min { get; set; }
        public byte Before4Max { get; set; }
        public byte Before4Min { get; set; }
        public byte Before5Max { get; set; }
        public byte Before5Min { get; set; }

        public HistoryFlg EdgeHistory { get; set; }
        public HistoryFlg RenFurenHistory { get; set; }
        public HistoryFlg[] History { get; set; }

        /// <summary>
        /// Byte widths of block 1's fields, in order, totalling 10. SetData and GetData step
        /// through block 1 with literal increments rather than with these members.
        /// </summary>
        private enum Block1Size
        {
            New = 1,//1byte
            Before1 = 1,
            Before2 = 1,
            Before3 = 1,
            Before4 = 1,
            Before5 = 1,
            Blank14 = 2,//14bit,2byte
            EdgeHistory = 1,//1byte
            RenFurenHistory = 1,
        }
        /// <summary>
        /// Block 2 is a 10-byte gap followed by 44 History bytes, which fills exactly the 54-byte
        /// buffer.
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
            // Reads the block chosen by the inherited BlockNumber.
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

            // A block number outside 1 to 6 matches no case and leaves every property unchanged.
            // Block 1 indexes data[0] to data[5] directly, so a shorter buffer throws
            // IndexOutOfRangeException.
            switch (blockNumber)
            {
                case 1:
                    // The high nibble becomes Max and the low nibble becomes Min. For example,
                    // byte 0x3C gives NewMax 3 and NewMin 12.
                    NewMax = (byte)((data[index] & 0xF0) >> 4);
                    NewMin = (byte)((data[index] & 0x0F));
                    index++;
                    Before1Max = (byte)((data[index] & 0xF0) >> 4);
                    Before1Min = (byte)((data[index] & 0x0F));
                    index++;
                    Before2Max = (byte)((data[index] & 0xF0) >> 4);
                    Before2Min = (byte)((data[index] & 0x0F));
                    index++;
                    Before3Max = (byte)((data[index] & 0xF0) >> 4);
                    Before3Min = (byte)((data[index] & 0x0F));
                    index++;
                    Before4Max = (byte)((data[index] & 0xF0) >> 4);
                    Before4Min = (byte)((data[index] & 0x0F));
                    index++;
                    Before5Max = (byte)((data[index] & 0xF0) >> 4);
                    Before5Min = (byte)((data[index] & 0x0F));
                    index++;
                    //Blank14
                    index+=2;
                    // Skipping offsets 6 and 7 puts EdgeHistory at offset 8 and RenFurenHistory at
                    // offset 9.
                    EdgeHistory.SetData(data, index);
                    index++;
                    RenFurenHistory.SetData(data, index);
                    index++;
                    break;
                case 2:
                    //Blank8
                    index += 10;
                    // count is the History index where this block's entries begin. It is declared
                    // inside case 2, but the scope of a switch section's locals is the whole
                    // switch block, so cases 3 to 6 assign it without redeclaring it.
                    int count = 0;
                    for (int i = 0; i < (int)Block2Size.History; i++)
                    {
                        // Buffer offset 10 + i feeds History[i]. For example, data[10] goes to
                        // History[0] and data[53] goes to History[43].
                        History[count + i].SetData(data, index + i);
                    }
                    index += (int)Block2Size.History;
                    break;
                case 3:
                    // Block 3 has no gap, so data[0] feeds History[44] and data[53] feeds
                    // History[97].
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
                    // 44 + 54 + 54 + 54 = 206, so block 6 maps data[0] to data[49] onto
                    // History[206] to History[255].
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
            // Writes the block chosen by the inherited BlockNumber.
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
            //インデックス開始
            int startIndex;
            //出力データの確保
            byte[] data = new byte[54];

            // Each call returns a new zero-filled 54-byte array, so skipped gaps and unwritten
            // tails are zero. Block 1 fills only the first 10 bytes, and an unknown block number
            // returns all zeros.
            switch (blockNumber)
            {
                case 1:
                    // Packs Max into the high nibble and Min into the low nibble. For example,
                    // NewMax 3 and NewMin 12 give (3 << 4) | 12 = 0x3C, the inverse of the split
                    // in SetData.
                    data[index] = (byte)((NewMax & 0x0F) << 4 | (NewMin & 0x0F));
                    index++;
                    data[index] = (byte)((Before1Max & 0x0F) << 4 | (Before1Min & 0x0F));
                    index++;
                    data[index] = (byte)((Before2Max & 0x0F) << 4 | (Before2Min & 0x0F));
                    index++;
                    data[index] = (byte)((Before3Max & 0x0F) << 4 | (Before3Min & 0x0F));
                    index++;
                    data[index] = (byte)((Before4Max & 0x0F) << 4 | (Before4Min & 0x0F));
                    index++;
                    data[index] = (byte)((Before5Max & 0x0F) << 4 | (Before5Min & 0x0F));
                    index++;
                    //Blank14
                    index += 2;
                    // Offsets 6 and 7 stay zero as the gap, which matches the two bytes SetData
                    // skips.
                    data[index] = EdgeHistory.GetData();
                    index++;
                    data[index] = RenFurenHistory.GetData();
                    index++;
                    break;
                case 2:
                    // Offsets 0 to 9 stay zero, and History[0] to History[43] are written to
                    // offsets 10 to 53.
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
                    // Block 6 writes History[206] to History[255] into offsets 0 to 49, leaving
                    // offsets 50 to 53 zero.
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
            // Returns a new default instance of this concrete type. Code that holds only a
            // BaseStruct can use it to get a new empty record of the same kind.
            return new Struct0x05();
        }
        #endregion
    }
}
