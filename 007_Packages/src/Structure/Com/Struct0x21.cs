/*
 * Keeps floating-blanking settings: two beam counts packed into one byte, an edge byte, a
 * continuity byte and one enable byte per beam for 256 beams. Block 1 carries the scalar fields at
 * fixed offsets. Blocks 2 to 6 carry the array, and BeamBlockLayout handles them with the same
 * layout Struct0x22 uses. The parameterless SetData and GetData use the inherited BlockNumber, so
 * all six blocks are processed by calling them once for each block number.
 */
using System;

namespace Structure.Com
{
    /// <summary>
    /// 浮動ブランキング設定書込（コード番号 0x21、読出は 0x05）
    /// <para>ブロック1: [0]光軸数 最大(上位4ビット)|最小(下位4ビット)、[8]エッジ、[9]連続/不連続</para>
    /// <para>ブロック2～6: 10バイト空きの後、光軸ごとの有効フラグを 44/54/54/54/50 バイト（0x05 と同じ配置）</para>
    /// </summary>
    [Serializable]
    public class Struct0x21 : BaseStruct
    {
        #region declaration
        public const byte CODE = 0x21;
        public const int MAX_KOJIKUSU = 256;
        public const byte BLOCK_NUM = 6;

        public Struct0x21()
        {
            Code = CODE;
            FloatingBlankingEnabledArray = new byte[MAX_KOJIKUSU];
        }

        /// <summary>浮動光軸数 最大</summary>
        public byte KojikuMax { get; set; }
        /// <summary>浮動光軸数 最小</summary>
        public byte KojikuMin { get; set; }
        /// <summary>両端の扱い（エッジ）</summary>
        public byte Edge { get; set; }
        /// <summary>連続/不連続</summary>
        public byte RenFuren { get; set; }
        /// <summary>浮動範囲の有効フラグ（光軸ごと、1=有効）</summary>
        public byte[] FloatingBlankingEnabledArray { get; set; }

        /// <summary>
        /// Byte widths of the block-1 fields in wire order. The 7-byte Blank gap after byte 0 puts
        /// Edge at offset 1 + 7 = 8 and RenFuren at offset 9.
        /// </summary>
        private enum Block1Size
        {
            KojikuMaxMin = 1,
            Blank = 7,
            Edge = 1,
            RenFuren = 1,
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
                // Both counts share byte 0, so each fits in 0 to 15. For example, byte 0x53 gives
                // KojikuMax 5 and KojikuMin 3.
                KojikuMax = (byte)((data[index] & 0xF0) >> 4);
                KojikuMin = (byte)(data[index] & 0x0F);
                // Skips the count byte and the 7 unused bytes in one step; bytes 1 to 7 are never
                // read.
                index += (int)Block1Size.KojikuMaxMin + (int)Block1Size.Blank;
                Edge = data[index];
                index += (int)Block1Size.Edge;
                RenFuren = data[index];
            }
            else
            {
                // Every block other than 1 comes here; BeamBlockLayout ignores numbers outside 2
                // to 6, so the array is then left unchanged.
                BeamBlockLayout.SetBeams(data, blockNumber, FloatingBlankingEnabledArray);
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
            // The frame starts zeroed, so the gap at offsets 1 to 7 and everything after offset 9
            // go out as 0.
            byte[] data = new byte[DATA_SIZE];
            if (blockNumber == 1)
            {
                // Each count is masked to 4 bits so it cannot spill into the other half. KojikuMax
                // 18 (0x12) is therefore sent as 2.
                data[index] = (byte)(((KojikuMax & 0x0F) << 4) | (KojikuMin & 0x0F));
                index += (int)Block1Size.KojikuMaxMin + (int)Block1Size.Blank;
                data[index] = Edge;
                index += (int)Block1Size.Edge;
                data[index] = RenFuren;
            }
            else
            {
                // The per-beam bytes go to blocks 2 to 6; for any other number except 1, the frame
                // stays all zero.
                BeamBlockLayout.GetBeams(FloatingBlankingEnabledArray, blockNumber, data);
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
            return new Struct0x21();
        }
        #endregion
    }
}
