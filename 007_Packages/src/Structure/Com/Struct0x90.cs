/*
 * Keeps thirteen single-byte panel inputs and converts them to and from block 1 of a transfer.
 * SetData copies frame bytes 0 to 12 into the fields in a fixed order, and GetData writes them
 * back at the same positions in a zeroed DATA_SIZE buffer. SetData ignores any block number other
 * than 1, and GetData returns an all-zero frame for it. The parameterless overloads use the
 * inherited BlockNumber.
 */
using System;

namespace Structure.Com
{
    /// <summary>
    /// パネル操作情報要求（コード番号 0x90、IFユニットの入力状態）
    /// <para>ブロック1: 汎用入力1～4、押しボタンSW入力1～4、DIPSW1/2入力、ジョグSW1～3入力（各1バイト、この順）</para>
    /// </summary>
    [Serializable]
    public class Struct0x90 : BaseStruct
    {
        #region declaration
        public const byte CODE = 0x90;

        /// <summary>
        /// Only the code is set; each input is 0 until SetData fills it.
        /// </summary>
        public Struct0x90()
        {
            Code = CODE;
        }

        /// <summary>汎用入力1</summary>
        public byte HanyouInput1 { get; set; }
        /// <summary>汎用入力2</summary>
        public byte HanyouInput2 { get; set; }
        /// <summary>汎用入力3</summary>
        public byte HanyouInput3 { get; set; }
        /// <summary>汎用入力4</summary>
        public byte HanyouInput4 { get; set; }
        /// <summary>押しボタンSW入力1</summary>
        public byte PushButtonSWInput1 { get; set; }
        /// <summary>押しボタンSW入力2</summary>
        public byte PushButtonSWInput2 { get; set; }
        /// <summary>押しボタンSW入力3</summary>
        public byte PushButtonSWInput3 { get; set; }
        /// <summary>押しボタンSW入力4</summary>
        public byte PushButtonSWInput4 { get; set; }
        /// <summary>DIPSW1入力</summary>
        public byte DIPSW1Input { get; set; }
        /// <summary>DIPSW2入力</summary>
        public byte DIPSW2Input { get; set; }
        /// <summary>ジョグSW1入力</summary>
        public byte JogSW1Input { get; set; }
        /// <summary>ジョグSW2入力</summary>
        public byte JogSW2Input { get; set; }
        /// <summary>ジョグSW3入力</summary>
        public byte JogSW3Input { get; set; }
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
            // The running index gives each field its offset by its place in the sequence: general
            // inputs at 0 to 3, push buttons at 4 to 7, DIP switches at 8 to 9 and jog switches at
            // 10 to 12. Inserting or moving a line shifts every field after it.
            int index = 0;
            // Only block 1 is mapped and needs at least 13 bytes of data. Other numbers fall
            // through and leave every field as it was.
            switch (blockNumber)
            {
                case 1:
                    HanyouInput1 = data[index++];
                    HanyouInput2 = data[index++];
                    HanyouInput3 = data[index++];
                    HanyouInput4 = data[index++];
                    PushButtonSWInput1 = data[index++];
                    PushButtonSWInput2 = data[index++];
                    PushButtonSWInput3 = data[index++];
                    PushButtonSWInput4 = data[index++];
                    DIPSW1Input = data[index++];
                    DIPSW2Input = data[index++];
                    JogSW1Input = data[index++];
                    JogSW2Input = data[index++];
                    JogSW3Input = data[index++];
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
        /// <param name="blockNumber">ブロック番号</param>
        /// <returns>取得する端子データ</returns>
        public override byte[] GetData(byte blockNumber)
        {
            // The same running-index scheme as SetData, so each field is written to the offset it
            // is read from.
            int index = 0;
            // The array starts zero-filled, so bytes from offset 13 on, and the whole frame for
            // any block other than 1, go out as 0.
            byte[] data = new byte[DATA_SIZE];
            switch (blockNumber)
            {
                case 1:
                    // This order must match SetData byte for byte, or a field read back after a
                    // write lands in a different property.
                    data[index++] = HanyouInput1;
                    data[index++] = HanyouInput2;
                    data[index++] = HanyouInput3;
                    data[index++] = HanyouInput4;
                    data[index++] = PushButtonSWInput1;
                    data[index++] = PushButtonSWInput2;
                    data[index++] = PushButtonSWInput3;
                    data[index++] = PushButtonSWInput4;
                    data[index++] = DIPSW1Input;
                    data[index++] = DIPSW2Input;
                    data[index++] = JogSW1Input;
                    data[index++] = JogSW2Input;
                    data[index++] = JogSW3Input;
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
            return new Struct0x90();
        }
        #endregion
    }
}
