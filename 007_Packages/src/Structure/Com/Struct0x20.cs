/*
 * Keeps one fixed-blanking flag byte per beam for 256 beams and converts them to and from one
 * transfer block at a time. Block sizes and their running offsets come from Struct0x0B, so this
 * layout follows that class. The parameterless SetData and GetData use the inherited BlockNumber,
 * so a caller sets BlockNumber and calls them once per block. SetData fills a slice of
 * FixBlankingEnabledArray, and GetData reads the same slice into a fresh DATA_SIZE buffer.
 */
using System;

namespace Structure.Com
{
    /// <summary>
    /// 固定ブランキング設定書込（コード番号 0x20、読出は 0x04）
    /// <para>ブロック1～5に光軸1～256の有効フラグを 54/54/54/54/40 バイトずつ格納する</para>
    /// </summary>
    [Serializable]
    public class Struct0x20 : BaseStruct
    {
        #region declaration
        public const byte CODE = 0x20;
        public const int MAX_KOJIKUSU = 256;
        public const byte BLOCK_NUM = 5;

        public Struct0x20()
        {
            Code = CODE;
            // Allocated here so every block can copy into it straight away; an array shorter than
            // 256 assigned through the setter makes Buffer.BlockCopy throw for the later blocks.
            FixBlankingEnabledArray = new byte[MAX_KOJIKUSU];
        }

        /// <summary>
        /// 固定ブランキング有効フラグ（光軸ごと、1=有効）
        /// </summary>
        public byte[] FixBlankingEnabledArray { get; set; }

        /// <summary>
        /// 現在のブロック番号のデータ数（光軸数）
        /// </summary>
        public int BlockSize
        {
            // Follows BlockNumber, so the value changes whenever the current block changes.
            get { return GetBlockSize(BlockNumber); }
        }
        #endregion

        #region GetBlockSize
        /// <summary>
        /// ブロックサイズの取得
        /// </summary>
        /// <param name="blockNumber">ブロック番号</param>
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
        /// 現在のブロックの有効フラグを設定する
        /// </summary>
        /// <param name="data">ブロックの有効フラグ（先頭から最大 BlockSize バイト）</param>
        public override void SetData(byte[] data)
        {
            SetData(data, BlockNumber);
        }

        /// <summary>
        /// 指定ブロックの有効フラグを設定する
        /// </summary>
        /// <param name="data">ブロックの有効フラグ（先頭から最大ブロックサイズ分）</param>
        /// <param name="blockNumber">ブロック番号</param>
        public override void SetData(byte[] data, byte blockNumber)
        {
            // The copy is clamped to the block size, so a longer frame never spills into the next
            // block's flags. A shorter frame overwrites only its own length and leaves the rest of
            // the slice as it was.
            int length = Math.Min(data.Length, GetBlockSize(blockNumber));
            // The destination offset is the total size of all earlier blocks. If the sizes are
            // 54/54/54/54/40 as the summary states, block 3 lands at 54 + 54 = 108.
            Buffer.BlockCopy(data, 0, FixBlankingEnabledArray, GetBlockSizeSum(blockNumber - 1), length);
        }
        #endregion

        #region GetData
        /// <summary>
        /// 現在のブロックの伝送データを取得する
        /// </summary>
        /// <returns>伝送データ</returns>
        public override byte[] GetData()
        {
            return GetData(BlockNumber);
        }

        /// <summary>
        /// 指定ブロックの伝送データを取得する
        /// </summary>
        /// <param name="blockNumber">ブロック番号</param>
        /// <returns>伝送データ</returns>
        public override byte[] GetData(byte blockNumber)
        {
            // The buffer starts zero-filled, so the bytes after the block's flags go out as 0.
            byte[] data = new byte[DATA_SIZE];
            // Always copies a full block from the array, so the whole 256-byte array must be in
            // place before any block is read.
            Buffer.BlockCopy(FixBlankingEnabledArray, GetBlockSizeSum(blockNumber - 1), data, 0, GetBlockSize(blockNumber));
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
            return new Struct0x20();
        }
        #endregion
    }
}
