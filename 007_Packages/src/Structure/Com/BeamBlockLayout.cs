/*
 * Copies per-beam bytes between a 256-byte array and blocks 2 to 6 of a six-block transfer, and is
 * used by both Struct0x21 and Struct0x22. SetBeams and GetBeams are mirror images of each other.
 * Each finds where the block's bytes sit in the frame with GetDataOffset and where they sit in the
 * beam array with GetStartIndex.
 */
using System;

namespace Structure.Com
{
    /// <summary>
    /// 光軸ごとのデータを6ブロックで送る伝送（0x05/0x06 と書込の 0x21/0x22）のブロック2～6の配置
    /// <para>ブロック2は10バイト空きの後に44本、ブロック3～5は54本ずつ、ブロック6は50本（計256本）</para>
    /// </summary>
    internal static class BeamBlockLayout
    {
        /// <summary>ブロック2の先頭の空き</summary>
        private const int BLANK8 = 10;

        /// <summary>ブロック2～6の光軸数</summary>
        private static readonly int[] BEAM_SIZES = { 44, 54, 54, 54, 50 };

        /// <summary>
        /// 伝送データから光軸ごとのデータへ写す（ブロック2～6以外は何もしない）
        /// </summary>
        /// <param name="data">伝送データ</param>
        /// <param name="blockNumber">ブロック番号</param>
        /// <param name="beams">光軸ごとのデータ（256バイト）</param>
        public static void SetBeams(byte[] data, byte blockNumber, byte[] beams)
        {
            // The range check also protects BEAM_SIZES[blockNumber - 2] from going out of bounds,
            // so block 1 and any other number copy nothing and return quietly.
            if (blockNumber >= 2 && blockNumber <= 6)
            {
                Buffer.BlockCopy(data, GetDataOffset(blockNumber), beams, GetStartIndex(blockNumber), BEAM_SIZES[blockNumber - 2]);
            }
        }

        /// <summary>
        /// 光軸ごとのデータから伝送データへ写す（ブロック2～6以外は何もしない）
        /// </summary>
        /// <param name="beams">光軸ごとのデータ（256バイト）</param>
        /// <param name="blockNumber">ブロック番号</param>
        /// <param name="data">伝送データ</param>
        public static void GetBeams(byte[] beams, byte blockNumber, byte[] data)
        {
            if (blockNumber >= 2 && blockNumber <= 6)
            {
                Buffer.BlockCopy(beams, GetStartIndex(blockNumber), data, GetDataOffset(blockNumber), BEAM_SIZES[blockNumber - 2]);
            }
        }

        /// <summary>
        /// ブロック内の光軸データの開始位置
        /// </summary>
        private static int GetDataOffset(int blockNumber)
        {
            // Only block 2 leaves its first 10 bytes empty, so its 44 beams sit at data[10..53];
            // blocks 3 to 6 start at byte 0.
            return (blockNumber == 2) ? BLANK8 : 0;
        }

        /// <summary>
        /// ブロックの先頭の光軸位置（0始まり）
        /// </summary>
        private static int GetStartIndex(int blockNumber)
        {
            int start = 0;
            // Adds up the sizes of the earlier blocks: block 4 starts at 44 + 54 = 98, block 6 at
            // 44 + 54 * 3 = 206, and 206 + 50 = 256 fills the array.
            for (int i = 2; i < blockNumber; i++)
            {
                start += BEAM_SIZES[i - 2];
            }
            return start;
        }
    }
}
