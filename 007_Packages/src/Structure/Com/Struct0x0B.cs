/*
 * Holds the record for code 0x0B as 256 one-byte KojikuStatus entries, split across five blocks of
 * 54, 54, 54, 54 and 40 entries with no leading gaps. SetData and GetData map buffer offset i of
 * block n to Status[start + i], where start is the total size of the earlier blocks. The static
 * GetBlockSize and GetBlockSizeSum expose the per-block and cumulative sizes. The parameterless
 * overloads act on the inherited BlockNumber.
 */
using System;

namespace Structure.Com
{
    [Serializable]
    public class Struct0x0B : BaseStruct
    {
        #region declaration
        public const byte CODE = 0x0B;
        /// <summary>
        /// Sizes Status. 54 × 4 + 40 = 256, so the five blocks cover every entry exactly once.
        /// </summary>
        public const int MAX_KOJIKUSU = 256;
        /// <summary>
        /// Matches the five block numbers accepted by the switches and by the size helpers.
        /// </summary>
        public const byte BLOCK_NUM = 5;

        /// <summary>
        /// Every KojikuStatus exists from construction, so any block can be loaded first.
        /// </summary>
        public Struct0x0B()
        {
            Code = CODE;
            Status = new KojikuStatus[MAX_KOJIKUSU];
            for (int i = 0; i < MAX_KOJIKUSU; i++)
            {
                Status[i] = new KojikuStatus();
            }
        }

        public KojikuStatus[] Status { get; set; }

        /// <summary>
        /// Each block's entry count, which is also its byte count because each entry takes one
        /// byte.
        /// </summary>
        private enum Block1Size
        {
            Status = 54,//54byte
        }
        private enum Block2Size
        {
            Status = 54,//54byte
        }
        private enum Block3Size
        {
            Status = 54,//54byte
        }
        private enum Block4Size
        {
            Status = 54,//54byte
        }
        private enum Block5Size
        {
            Status = 40,//40byte
        }
        #endregion

        #region GetBlockSize
        /// <summary>
        /// ブロックサイズの取得
        /// </summary>
        /// <param name="blockNumber">取得するブロック番号</param>
        /// <returns>ブロックサイズ</returns>
        public static int GetBlockSize(int blockNumber)
        {
            // Returns the byte count of one block. For example, block 5 gives 40, while 0, 6 or
            // any other number gives 0.
            int blockSize = 0;
            switch (blockNumber)
            {
                case 1:
                    blockSize = (int)Block1Size.Status;
                    break;
                case 2:
                    blockSize = (int)Block2Size.Status;
                    break;
                case 3:
                    blockSize = (int)Block3Size.Status;
                    break;
                case 4:
                    blockSize = (int)Block4Size.Status;
                    break;
                case 5:
                    blockSize = (int)Block5Size.Status;
                    break;
                default:
                    blockSize = 0;
                    break;
            }
            return blockSize;
        }

        /// <summary>
        /// Returns the cumulative size through the given block. For example, block 3 gives 54 + 54
        /// + 54 = 162 and block 5 gives 256. The sum for block n - 1 is the Status index where
        /// block n starts, the same value SetData and GetData compute as count. Out-of-range
        /// numbers give 0.
        /// </summary>
        public static int GetBlockSizeSum(int blockNumber)
        {
            int blockSizeSum = 0;
            switch (blockNumber)
            {
                case 1:
                    blockSizeSum = (int)Block1Size.Status;
                    break;
                case 2:
                    blockSizeSum = (int)Block1Size.Status + (int)Block2Size.Status;
                    break;
                case 3:
                    blockSizeSum = (int)Block1Size.Status + (int)Block2Size.Status + (int)Block3Size.Status;
                    break;
                case 4:
                    blockSizeSum = (int)Block1Size.Status + (int)Block2Size.Status + (int)Block3Size.Status + (int)Block4Size.Status;
                    break;
                case 5:
                    blockSizeSum = (int)Block1Size.Status + (int)Block2Size.Status + (int)Block3Size.Status + (int)Block4Size.Status + (int)Block5Size.Status;
                    break;
                default:
                    blockSizeSum = 0;
                    break;
            }
            return blockSizeSum;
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
        public override void SetData(byte[] data, byte blockNumber)
        {
            //配列の位置
            int index = 0;

            // A block number outside 1 to 5 leaves Status unchanged.
            switch (blockNumber)
            {
                case 1:
                    // The first Status index for this block. Its scope is the whole switch block,
                    // so cases 2 to 5 assign it without a new declaration.
                    int count = 0;
                    for (int i = 0; i < (int)Block1Size.Status; i++)
                    {
                        // Block 1 maps data[i] to Status[i] for i from 0 to 53.
                        Status[count + i].SetData(data, index + i);
                    }
                    index += (int)Block1Size.Status;
                    break;
                case 2:
                    count = (int)Block1Size.Status;
                    for (int i = 0; i < (int)Block2Size.Status; i++)
                    {
                        Status[count + i].SetData(data, index + i);
                    }
                    index += (int)Block2Size.Status;
                    break;
                case 3:
                    count = (int)Block1Size.Status + (int)Block2Size.Status;
                    for (int i = 0; i < (int)Block3Size.Status; i++)
                    {
                        Status[count + i].SetData(data, index + i);
                    }
                    index += (int)Block3Size.Status;
                    break;
                case 4:
                    count = (int)Block1Size.Status + (int)Block2Size.Status + (int)Block3Size.Status;
                    for (int i = 0; i < (int)Block4Size.Status; i++)
                    {
                        Status[count + i].SetData(data, index + i);
                    }
                    index += (int)Block4Size.Status;
                    break;
                case 5:
                    // 54 × 4 = 216, so block 5 maps data[0] to data[39] onto Status[216] to
                    // Status[255].
                    count = (int)Block1Size.Status + (int)Block2Size.Status + (int)Block3Size.Status + (int)Block4Size.Status;
                    for (int i = 0; i < (int)Block5Size.Status; i++)
                    {
                        Status[count + i].SetData(data, index + i);
                    }
                    index += (int)Block5Size.Status;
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
            // Assigned in each case before use. A block number outside 1 to 5 never reads it.
            int count;
            //出力データの確保
            byte[] data = new byte[54];

            // The output starts zeroed, and a block number outside 1 to 5 returns it unchanged.
            switch (blockNumber)
            {
                case 1:
                    count = 0;
                    for (int i = 0; i < (int)Block1Size.Status; i++)
                    {
                        // Writes Status[i] to offset i for block 1, the inverse of the mapping in
                        // SetData.
                        data[index + i] = Status[count + i].GetData();
                    }
                    index += (int)Block1Size.Status;
                    break;
                case 2:
                    count = (int)Block1Size.Status;
                    for (int i = 0; i < (int)Block2Size.Status; i++)
                    {
                        data[index + i] = Status[count + i].GetData();
                    }
                    index += (int)Block2Size.Status;
                    break;
                case 3:
                    count = (int)Block1Size.Status + (int)Block2Size.Status;
                    for (int i = 0; i < (int)Block3Size.Status; i++)
                    {
                        data[index + i] = Status[count + i].GetData();
                    }
                    index += (int)Block3Size.Status;
                    break;
                case 4:
                    count = (int)Block1Size.Status + (int)Block2Size.Status + (int)Block3Size.Status;
                    for (int i = 0; i < (int)Block4Size.Status; i++)
                    {
                        data[index + i] = Status[count + i].GetData();
                    }
                    index += (int)Block4Size.Status;
                    break;
                case 5:
                    // Block 5 writes only offsets 0 to 39, so offsets 40 to 53 stay zero.
                    count = (int)Block1Size.Status + (int)Block2Size.Status + (int)Block3Size.Status + (int)Block4Size.Status;
                    for (int i = 0; i < (int)Block5Size.Status; i++)
                    {
                        data[index + i] = Status[count + i].GetData();
                    }
                    index += (int)Block5Size.Status;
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
            // Lets callers that hold only a BaseStruct create a new default record of this type.
            return new Struct0x0B();
        }
        #endregion

    }
}
