/*
 * Holds the single-block record for code 0x0D: six input bytes at offsets 0 to 5, a 10-byte gap,
 * and OsddOutput at offset 16. Bytes are stored whole without masking, so every value round-trips
 * exactly. Block numbers other than 1 leave the properties unchanged and produce an all-zero
 * buffer. The parameterless overloads use the inherited BlockNumber.
 */
using System;

namespace Structure.Com
{
    [Serializable]
    public class Struct0x0D : BaseStruct
    {
        #region declaration
        public const byte CODE = 0x0D;

        public Struct0x0D()
        {
            Code = CODE;
        }

        public byte MutingInputA { get; set; }
        public byte MutingInputB { get; set; }
        public byte TestInput { get; set; }
        public byte OverrideInput { get; set; }
        public byte Light1Input { get; set; }
        public byte Light2Input { get; set; }
        public byte OsddOutput { get; set; }

        /// <summary>
        /// Byte widths of block 1's fields in order. Blank14 has the value 10, and that value is
        /// what both methods add to skip the gap, which places OsddOutput at offset 6 + 10 = 16.
        /// </summary>
        private enum Block1Size
        {
            MutingInputA = 1,//1byte
            MutingInputB = 1,
            TestInput = 1,
            OverrideInput = 1,
            Light1Input = 1,
            Light2Input = 1,
            Blank14 = 10,
            OsddOutput = 1,//1byte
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

            // Block 1 indexes data directly up to offset 16, so a buffer of fewer than 17 bytes
            // throws IndexOutOfRangeException.
            switch (blockNumber)
            {
                case 1:
                    MutingInputA = data[index];
                    index++;
                    MutingInputB = data[index];
                    index++;
                    TestInput = data[index];
                    index++;
                    OverrideInput = data[index];
                    index++;
                    Light1Input = data[index];
                    index++;
                    Light2Input = data[index];
                    index++;
                    //Blank14
                    index += (int)Block1Size.Blank14;
                    // After the six inputs at offsets 0 to 5 and the 10-byte gap, this reads
                    // offset 16.
                    OsddOutput = data[index];
                    index++;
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
            //出力データの確保
            byte[] data = new byte[54];

            // The output starts as 54 zero bytes, so the gap at offsets 6 to 15 and everything
            // after offset 16 stays zero.
            switch (blockNumber)
            {
                case 1:
                    data[index] = MutingInputA;
                    index++;
                    data[index] = MutingInputB;
                    index++;
                    data[index] = TestInput;
                    index++;
                    data[index] = OverrideInput;
                    index++;
                    data[index] = Light1Input;
                    index++;
                    data[index] = Light2Input;
                    index++;
                    //Blank14
                    index += (int)Block1Size.Blank14;
                    data[index] = OsddOutput;
                    index++;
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
            // Lets code that holds a BaseStruct create a new default record of this same type.
            return new Struct0x0D();
        }
        #endregion
    }
}
