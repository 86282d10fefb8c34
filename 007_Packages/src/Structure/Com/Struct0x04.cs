/*
 * Holds per-entry history flags for 256 History slots and moves them in and out of five 54-byte
 * blocks. Each byte of a block belongs to one slot and is unpacked into a HistoryFlg: Now plus
 * Before1 to Before7. Blocks 1 to 4 carry 54 slots each and block 5 the last 40, so 4 × 54 + 40 =
 * 256. Decoding block n touches only its own slice of History, so filling the whole array needs
 * all five blocks, in any order.
 */
using System;

using Common.Util;

namespace Structure.Com
{
    /// <summary>
    /// 光軸使用状態要求（コード番号 4）
    /// </summary>
    [Serializable]
    public class Struct0x04 : BaseStruct
    {
        public const byte CODE = 4;

        /// <summary>
        /// 最大光軸数
        /// </summary>
        public const int MAX_KOJIKUSU = 256;

        /// <summary>
        /// Number of blocks needed to cover all MAX_KOJIKUSU slots.
        /// </summary>
        public const byte BLOCK_NUM = 5;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Struct0x04()
        {
            this.Code = 0x04;
            // All 256 slots get their own HistoryFlg up front, because SetData calls into slots
            // without creating them. A replacement History array must likewise have 256 non-null
            // entries.
            this.History = new HistoryFlg[MAX_KOJIKUSU];
            for (int i = 0; i < MAX_KOJIKUSU; i++)
            {
                this.History[i] = new HistoryFlg();
            }
        }

        /// <summary>
        /// 光軸使用情報
        /// </summary>
        public HistoryFlg[] History { get; set; }

        /// <summary>
        /// Data
        /// </summary>
        /// <param name="data"></param>
        public override void SetData(byte[] data)
        {
            // Decodes the block named by BlockNumber; values outside 1 to 5 do nothing.
            this.SetData(data, this.BlockNumber);
        }

        public override void SetData(byte[] data, byte blockNumber)
        {
            int index = 0;
            int kojikuno;

            switch (blockNumber)
            {
                case 1:
                    // kojikuno is the block's first History index, (block − 1) × 54, and data byte
                    // i maps to History[kojikuno + i]. Example: byte 10 of block 3 fills
                    // History[118].
                    kojikuno = 0*54;
                    for (int i = 0; i < (int)Block1Size.History; i++)
                    {
                        this.History[kojikuno + i].SetData(data, index + i);
                    }
                    index += (int)Block1Size.History;
                    break;

                case 2:
                    kojikuno = 1*54;
                    for (int i = 0; i < (int)Block2Size.History; i++)
                    {
                        this.History[kojikuno + i].SetData(data, index + i);
                    }
                    index += (int)Block2Size.History;
                    break;

                case 3:
                    kojikuno = 2*54;
                    for (int i = 0; i < (int)Block3Size.History; i++)
                    {
                        this.History[kojikuno + i].SetData(data, index + i);
                    }
                    index += (int)Block3Size.History;
                    break;

                case 4:
                    kojikuno = 3 * 54;
                    for (int i = 0; i < (int)Block4Size.History; i++)
                    {
                        this.History[kojikuno + i].SetData(data, index + i);
                    }
                    index += (int)Block4Size.History;
                    break;

                case 5:
                    // Block 5 starts at History[216] and reads only 40 bytes, ending at
                    // History[255], the last slot.
                    kojikuno = 4 * 54;
                    for (int i = 0; i < (int)Block5Size.History; i++)
                    {
                        this.History[kojikuno + i].SetData(data, index + i);
                    }
                    index += (int)Block5Size.History;
                    break;
            }
        }

        /// <summary>
        /// データ取得
        /// </summary>
        /// <returns></returns>
        public override byte[] GetData()
        {
            // Encodes the block named by BlockNumber; outside 1 to 5 the result is 54 zero bytes.
            return this.GetData(this.BlockNumber);
        }

        /// <summary>
        /// データ取得
        /// </summary>
        /// <returns></returns>
        public override byte[] GetData(byte blockNumber)
        {
            int index = 0;
            int kojikuno;
            // Fresh zeroed buffer; block 5 fills only bytes 0 to 39 and leaves 40 to 53 zero.
            byte[] ret = new byte[DATA_SIZE];

            switch (blockNumber)
            {
                case 1:
                    kojikuno = 0*54;
                    for (int i = 0; i < (int)Block1Size.History; i++)
                    {
                        // Each slot's eight flags are packed back into one byte by
                        // HistoryFlg.GetData, at the same position they were read from.
                        ret[index + i] = this.History[kojikuno + i].GetData();
                    }
                    index += (int)Block1Size.History;
                    break;

                case 2:
                    kojikuno = 1*54;
                    for (int i = 0; i < (int)Block2Size.History; i++)
                    {
                        ret[index + i] = this.History[kojikuno + i].GetData();
                    }
                    index += (int)Block2Size.History;
                    break;

                case 3:
                    kojikuno = 2*54;
                    for (int i = 0; i < (int)Block3Size.History; i++)
                    {
                        ret[index + i] = this.History[kojikuno + i].GetData();
                    }
                    index += (int)Block3Size.History;
                    break;

                case 4:
                    kojikuno = 3 * 54;
                    for (int i = 0; i < (int)Block4Size.History; i++)
                    {
                        ret[index + i] = this.History[kojikuno + i].GetData();
                    }
                    index += (int)Block4Size.History;
                    break;

                case 5:
                    kojikuno = 4 * 54;
                    for (int i = 0; i < (int)Block5Size.History; i++)
                    {
                        ret[index + i] = this.History[kojikuno + i].GetData();
                    }
                    index += (int)Block5Size.History;
                    break;
            }

            return ret;
        }

        public override BaseStruct CreateInstance()
        {
            return new Struct0x04();
        }

        /// <summary>
        /// One enum per block gives its byte count: the first four are 54 and the fifth is 40. A
        /// count that disagrees with its case's kojikuno multiplier would misalign slots or index
        /// past History.
        /// </summary>
        private enum Block1Size
        {
            History = 54,
        }

        private enum Block2Size
        {
            History = 54,
        }

        private enum Block3Size
        {
            History = 54,
        }

        private enum Block4Size
        {
            History = 54,
        }

        /// <summary>
        /// 40 rather than 54, because only 256 − 4 × 54 = 40 slots remain.
        /// </summary>
        private enum Block5Size
        {
            History = 40,
        }
    }
}
