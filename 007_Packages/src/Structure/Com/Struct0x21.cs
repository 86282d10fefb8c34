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

        private enum Block1Size
        {
            KojikuMaxMin = 1,
            Blank = 7,
            Edge = 1,
            RenFuren = 1,
        }

        /// <summary>ブロック2～6の先頭の空き</summary>
        private const int BLANK8 = 10;

        /// <summary>ブロック2～6の光軸数</summary>
        private static readonly int[] HISTORY_SIZES = { 44, 54, 54, 54, 50 };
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
                KojikuMax = (byte)((data[index] & 0xF0) >> 4);
                KojikuMin = (byte)(data[index] & 0x0F);
                index += (int)Block1Size.KojikuMaxMin + (int)Block1Size.Blank;
                Edge = data[index];
                index += (int)Block1Size.Edge;
                RenFuren = data[index];
            }
            else if (blockNumber >= 2 && blockNumber <= BLOCK_NUM)
            {
                index = (blockNumber == 2) ? BLANK8 : 0;
                Buffer.BlockCopy(data, index, FloatingBlankingEnabledArray, GetStartIndex(blockNumber), HISTORY_SIZES[blockNumber - 2]);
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
            byte[] data = new byte[DATA_SIZE];
            if (blockNumber == 1)
            {
                data[index] = (byte)(((KojikuMax & 0x0F) << 4) | (KojikuMin & 0x0F));
                index += (int)Block1Size.KojikuMaxMin + (int)Block1Size.Blank;
                data[index] = Edge;
                index += (int)Block1Size.Edge;
                data[index] = RenFuren;
            }
            else if (blockNumber >= 2 && blockNumber <= BLOCK_NUM)
            {
                index = (blockNumber == 2) ? BLANK8 : 0;
                Buffer.BlockCopy(FloatingBlankingEnabledArray, GetStartIndex(blockNumber), data, index, HISTORY_SIZES[blockNumber - 2]);
            }
            return data;
        }
        #endregion

        #region 各クラス固有のメソッド
        /// <summary>
        /// ブロック（2～6）の先頭の光軸位置
        /// </summary>
        /// <param name="blockNumber">ブロック番号</param>
        /// <returns>光軸位置（0始まり）</returns>
        private static int GetStartIndex(int blockNumber)
        {
            int start = 0;
            for (int i = 2; i < blockNumber; i++)
            {
                start += HISTORY_SIZES[i - 2];
            }
            return start;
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
