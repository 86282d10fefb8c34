/*
 * Holds the single-block record for code 0x07: one HistoryFlg byte at offset 0, one skipped byte,
 * then the 16-bit KeizokuTime at offsets 2 and 3. Only block 1 is handled. Any other block number
 * leaves the object unchanged on SetData and yields 54 zero bytes from GetData. Both parameterless
 * overloads use the inherited BlockNumber.
 */
using System;

namespace Structure.Com
{
    [Serializable]
    public class Struct0x07 : BaseStruct
    {
        #region declaration
        public const byte CODE = 0x07;

        public Struct0x07()
        {
            Code = CODE;
            // Created up front, so SetData can call History.SetData without a null check.
            History = new HistoryFlg();
        }

        public HistoryFlg History { get; set; }
        public UInt16 KeizokuTime { get; set; }

        /// <summary>
        /// The used part of block 1 spans 4 bytes, and the rest of the 54-byte buffer is ignored.
        /// </summary>
        private enum Block1Size
        {
            History = 1,//1byte
            Blank9 = 1,
            KeizokuTime = 2,//2byte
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

            // Block 1 reads data[0] through History and offsets 2 and 3 through ByteToUInt16.
            switch (blockNumber)
            {
                case 1:
                    History.SetData(data, index);
                    index++;
                    //Blank9
                    index++;
                    KeizokuTime = Common.Util.ConvertUtil.ByteToUInt16(data, index, (int)Block1Size.KeizokuTime);
                    index += (int)Block1Size.KeizokuTime;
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

            switch (blockNumber)
            {
                case 1:
                    data[index] = History.GetData();
                    index++;
                    //Blank9
                    index++;
                    // The two converted bytes land at offsets 2 and 3, leaving offset 1 and
                    // offsets 4 to 53 zero.
                    tmp = Common.Util.ConvertUtil.Uint16ToByte(KeizokuTime, (int)Block1Size.KeizokuTime);
                    System.Buffer.BlockCopy(tmp, 0, data, index, (int)Block1Size.KeizokuTime);
                    index += (int)Block1Size.KeizokuTime;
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
            return new Struct0x07();
        }
        #endregion
    }
}
