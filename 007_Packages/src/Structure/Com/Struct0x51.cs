/*
 * Keeps one KojikuStatus per beam for 256 beams plus nine single-byte input and output states, and
 * converts them to and from five transfer blocks. Block sizes and offsets come from Struct0x0B.
 * The bytes of each block map one to one onto consecutive Status entries, starting after the total
 * size of the earlier blocks. Only the last block, BLOCK_NUM, also carries the nine state bytes,
 * placed right after its beam bytes. SetData passes each byte position to its KojikuStatus, and
 * GetData collects one byte back from each.
 */
using System;

namespace Structure.Com
{
    /// <summary>
    /// 運転モニタ情報要求（コード番号 0x51、0x0B と同じ5ブロック）
    /// <para>ブロック1～5: 光軸ごとの状態を 54/54/54/54/40 バイト</para>
    /// <para>ブロック5の40バイト目から: ミューティング入力A/B、テスト入力、オーバーライド入力、ランプ1/2入力、OSSD出力、安定入光、不安定入光（各1バイト）</para>
    /// </summary>
    [Serializable]
    public class Struct0x51 : BaseStruct
    {
        #region declaration
        public const byte CODE = 0x51;
        public const int MAX_KOJIKUSU = 256;
        public const byte BLOCK_NUM = 5;

        public Struct0x51()
        {
            Code = CODE;
            // Every slot gets an object here so SetData and GetData can use any index without a
            // null check.
            Status = new KojikuStatus[MAX_KOJIKUSU];
            for (int i = 0; i < MAX_KOJIKUSU; i++)
            {
                Status[i] = new KojikuStatus();
            }
        }

        /// <summary>光軸ごとの状態</summary>
        public KojikuStatus[] Status { get; set; }
        /// <summary>ミューティング入力A</summary>
        public byte MutingInputA { get; set; }
        /// <summary>ミューティング入力B</summary>
        public byte MutingInputB { get; set; }
        /// <summary>テスト入力</summary>
        public byte TestInput { get; set; }
        /// <summary>オーバーライド入力</summary>
        public byte OverrideInput { get; set; }
        /// <summary>ランプ1入力</summary>
        public byte Light1Input { get; set; }
        /// <summary>ランプ2入力</summary>
        public byte Light2Input { get; set; }
        /// <summary>OSSD出力（0=OFF）</summary>
        public byte OsddOutput { get; set; }
        /// <summary>安定入光</summary>
        public byte StableLight { get; set; }
        /// <summary>不安定入光（1=不安定）</summary>
        public byte UnstableLight { get; set; }
        #endregion

        #region GetBlockSize
        /// <summary>
        /// ブロックサイズの取得
        /// </summary>
        /// <param name="blockNumber">取得するブロック番号</param>
        /// <returns>ブロックサイズ（0x0B と同じ 54/54/54/54/40、範囲外は0）</returns>
        public static int GetBlockSize(int blockNumber)
        {
            return Struct0x0B.GetBlockSize(blockNumber);
        }

        /// <summary>
        /// 指定ブロックまでのブロックサイズの合計
        /// </summary>
        /// <param name="blockNumber">ブロック番号</param>
        /// <returns>合計（0以下は0）</returns>
        public static int GetBlockSizeSum(int blockNumber)
        {
            return Struct0x0B.GetBlockSizeSum(blockNumber);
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
            // Index of the block's first beam: the total size of all earlier blocks, so block 1
            // starts at 0.
            int count = GetBlockSizeSum(blockNumber - 1);
            // Declared outside the loop because, after the loop, it equals the block size and
            // marks where the trailing state bytes start.
            int index = 0;
            // GetBlockSize is evaluated on every pass; for a block number it gives 0, the loop
            // does not run.
            for (; index < GetBlockSize(blockNumber); index++)
            {
                // Each status receives the whole buffer and its own byte position rather than a
                // single byte value.
                Status[count + index].SetData(data, index);
            }
            // Only the last block has the trailing state bytes, and data must then hold the block
            // size plus 9 bytes. If the final block has 40 beams, as the summary states, these
            // bytes occupy offsets 40 to 48 in the order listed.
            if (blockNumber == BLOCK_NUM)
            {
                MutingInputA = data[index++];
                MutingInputB = data[index++];
                TestInput = data[index++];
                OverrideInput = data[index++];
                Light1Input = data[index++];
                Light2Input = data[index++];
                OsddOutput = data[index++];
                StableLight = data[index++];
                UnstableLight = data[index++];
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
            byte[] data = new byte[DATA_SIZE];
            // Same starting beam as in SetData, so block n reads back exactly the entries that
            // block n filled.
            int count = GetBlockSizeSum(blockNumber - 1);
            int index = 0;
            for (; index < GetBlockSize(blockNumber); index++)
            {
                // Each status supplies one byte at the same position SetData read it from.
                data[index] = Status[count + index].GetData();
            }
            // The nine state bytes are written in the same order SetData reads them; any change
            // here must be made on both sides.
            if (blockNumber == BLOCK_NUM)
            {
                data[index++] = MutingInputA;
                data[index++] = MutingInputB;
                data[index++] = TestInput;
                data[index++] = OverrideInput;
                data[index++] = Light1Input;
                data[index++] = Light2Input;
                data[index++] = OsddOutput;
                data[index++] = StableLight;
                data[index++] = UnstableLight;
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
            return new Struct0x51();
        }
        #endregion
    }
}
