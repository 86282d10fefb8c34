/*
 * Holds the record for code 0x09 as five NyushakoHistory entries, Now then Before1 to Before4. In
 * block 1 they sit at offsets 0, 8, 16, 24 and 32, so the first 40 of 54 bytes are used. This
 * class only sequences the offsets, and each entry encodes and decodes its own 8 bytes. Only block
 * 1 is handled. Other block numbers leave the state unchanged and make GetData return zeros. The
 * parameterless overloads defer to the inherited BlockNumber.
 */
using System;

namespace Structure.Com
{
    [Serializable]
    public class Struct0x09 : BaseStruct
    {
        #region declaration
        public const byte CODE = 0x09;

        /// <summary>
        /// Creating every entry here lets SetData and GetData call into them directly.
        /// </summary>
        public Struct0x09()
        {
            Code = CODE;
            Now = new NyushakoHistory();
            Before1 = new NyushakoHistory();
            Before2 = new NyushakoHistory();
            Before3 = new NyushakoHistory();
            Before4 = new NyushakoHistory();
        }

        public NyushakoHistory Now { get; set; }
        public NyushakoHistory Before1 { get; set; }
        public NyushakoHistory Before2 { get; set; }
        public NyushakoHistory Before3 { get; set; }
        public NyushakoHistory Before4 { get; set; }

        /// <summary>
        /// The per-entry width that sets each entry's offset. GetData also uses it as the exact
        /// number of bytes copied from each entry.
        /// </summary>
        private enum Block1Size
        {
            Now = 8,//8byte
            Before1 = 8,
            Before2 = 8,
            Before3 = 8,
            Before4 = 8,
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

            // The start offsets advance by 8 per entry: 0, 8, 16, 24, 32. How far each entry reads
            // past its start is decided by NyushakoHistory.
            switch (blockNumber)
            {
                case 1:
                    Now.SetData(data, index);
                    index += (int)Block1Size.Now;
                    Before1.SetData(data, index);
                    index += (int)Block1Size.Before1;
                    Before2.SetData(data, index);
                    index += (int)Block1Size.Before2;
                    Before3.SetData(data, index);
                    index += (int)Block1Size.Before3;
                    Before4.SetData(data, index);
                    index += (int)Block1Size.Before4;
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
            //出力データの確保
            byte[] data = new byte[54];

            // The result is a new zero-filled 54-byte array, so bytes 40 to 53 stay zero. A block
            // number other than 1 returns only zeros.
            switch (blockNumber)
            {
                case 1:
                    tmp = Now.GetData();
                    // BlockCopy takes exactly 8 bytes from the entry's output. Fewer than 8 bytes
                    // throws ArgumentException, and extra bytes are not copied.
                    System.Buffer.BlockCopy(tmp, 0, data, index, (int)Block1Size.Now);
                    index += (int)Block1Size.Now;
                    tmp = Before1.GetData();
                    System.Buffer.BlockCopy(tmp, 0, data, index, (int)Block1Size.Before1);
                    index += (int)Block1Size.Before1;
                    tmp = Before2.GetData();
                    System.Buffer.BlockCopy(tmp, 0, data, index, (int)Block1Size.Before2);
                    index += (int)Block1Size.Before2;
                    tmp = Before3.GetData();
                    System.Buffer.BlockCopy(tmp, 0, data, index, (int)Block1Size.Before3);
                    index += (int)Block1Size.Before3;
                    tmp = Before4.GetData();
                    System.Buffer.BlockCopy(tmp, 0, data, index, (int)Block1Size.Before4);
                    index += (int)Block1Size.Before4;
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
            // Lets code that holds a BaseStruct create a new default record of this type.
            return new Struct0x09();
        }
        #endregion
    }
}
