/*
 * Keeps a mode byte, four general outputs and five indicator-lamp states, ten bytes in all, and
 * converts them to and from block 1 of a transfer. GetData packs the fields into a zeroed
 * DATA_SIZE frame at offsets 0 to 9, and SetData reads them back from the same offsets. For other
 * block numbers, SetData leaves the fields unchanged and GetData returns an all-zero frame. The
 * parameterless overloads use the inherited BlockNumber.
 */
using System;

namespace Structure.Com
{
    /// <summary>
    /// 通信ユニット制御指示（コード番号 0x91、IFユニットのモード・出力・表示灯）
    /// <para>ブロック1: 通信ユニットモード、汎用出力1～4、異常/動作/読出/データ/書込表示灯（各1バイト、この順）</para>
    /// </summary>
    [Serializable]
    public class Struct0x91 : BaseStruct
    {
        #region declaration
        public const byte CODE = 0x91;

        /// <summary>
        /// Only the code is set; every output and lamp field starts at 0.
        /// </summary>
        public Struct0x91()
        {
            Code = CODE;
        }

        /// <summary>通信ユニットモード</summary>
        public byte TsushinUnitMode { get; set; }
        /// <summary>汎用出力1</summary>
        public byte HanyouOutput1 { get; set; }
        /// <summary>汎用出力2</summary>
        public byte HanyouOutput2 { get; set; }
        /// <summary>汎用出力3</summary>
        public byte HanyouOutput3 { get; set; }
        /// <summary>汎用出力4</summary>
        public byte HanyouOutput4 { get; set; }
        /// <summary>異常表示灯</summary>
        public byte IzyouIndicatorLight { get; set; }
        /// <summary>動作表示灯</summary>
        public byte DousaIndicatorLight { get; set; }
        /// <summary>読出表示灯</summary>
        public byte ReadIndicatorLight { get; set; }
        /// <summary>データ表示灯</summary>
        public byte DataIndicatorLight { get; set; }
        /// <summary>書込表示灯</summary>
        public byte WriteIndicatorLight { get; set; }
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
            // Offsets follow the line order: mode at 0, outputs at 1 to 4, and lamps at 5 to 9
            // (error, operation, read, data, write).
            int index = 0;
            // Only block 1 is read and needs at least 10 bytes of data. Any other number leaves
            // all ten fields unchanged.
            switch (blockNumber)
            {
                case 1:
                    TsushinUnitMode = data[index++];
                    HanyouOutput1 = data[index++];
                    HanyouOutput2 = data[index++];
                    HanyouOutput3 = data[index++];
                    HanyouOutput4 = data[index++];
                    IzyouIndicatorLight = data[index++];
                    DousaIndicatorLight = data[index++];
                    ReadIndicatorLight = data[index++];
                    DataIndicatorLight = data[index++];
                    WriteIndicatorLight = data[index++];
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
            int index = 0;
            // The array starts zero-filled, so every byte past offset 9 goes out as 0, and so does
            // the whole frame when the block is not 1.
            byte[] data = new byte[DATA_SIZE];
            switch (blockNumber)
            {
                case 1:
                    // Written in the same order SetData reads; changing one side without the other
                    // shifts every later field by one position.
                    data[index++] = TsushinUnitMode;
                    data[index++] = HanyouOutput1;
                    data[index++] = HanyouOutput2;
                    data[index++] = HanyouOutput3;
                    data[index++] = HanyouOutput4;
                    data[index++] = IzyouIndicatorLight;
                    data[index++] = DousaIndicatorLight;
                    data[index++] = ReadIndicatorLight;
                    data[index++] = DataIndicatorLight;
                    data[index++] = WriteIndicatorLight;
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
            return new Struct0x91();
        }
        #endregion
    }
}
