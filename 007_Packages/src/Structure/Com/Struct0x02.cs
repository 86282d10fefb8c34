/*
 * Maps the single data block of the code 2 interface version packet to properties and back. Block
 * 1 holds the version, protect code and serial strings, a packed protect-permission byte,
 * connection status and channel bytes with their remembered copies, and two 8-byte DateTimeInfo
 * timestamps, using 48 of the 54 bytes. Only block 1 is handled; other block numbers decode
 * nothing and encode 54 zero bytes. The parameterless overloads rely on BlockNumber.
 */
using System;

using Common.Util;

namespace Structure.Com
{
    /// <summary>
    /// IFバージョン要求（コード番号 2）
    /// </summary>
    [Serializable]
    public class Struct0x02 : BaseStruct
    {
        /// <summary>
        /// Equals the value the constructor stores in Code.
        /// </summary>
        public const byte CODE = 2;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Struct0x02()
        {
            this.Code = 0x02;
            // Both timestamps start non-null, so a new instance has values to pass to
            // DateTimeToByte before any decode.
            this.TokoTimeInfo = new DateTimeInfo();
            this.JukoTimeInfo = new DateTimeInfo();
        }

        /// <summary>
        /// IFバージョン文字列
        /// </summary>
        public String IFVer { get; set; }

        /// <summary>
        /// コピープロテクトコード
        /// </summary>
        public String CopyProtectCode { get; set; }

        /// <summary>
        /// プロテクト－書き込み　0：禁止、1：可能
        /// </summary>
        public byte ProtectWrite { get; set; }
        /// <summary>
        /// プロテクト－読み込み 0：禁止、1：可能
        /// </summary>
        public byte ProtectRead { get; set; }
        /// <summary>
        /// プロテクト－初期化信号 0：禁止、1：可能
        /// </summary>
        public byte ProtectInitialize { get; set; }
        /// <summary>
        /// 変更点－PC書込み中フラグ　0：通常動作、1：PC書込み中
        /// </summary>
        public byte ProtectPcWrite { get; set; }

        /// <summary>
        /// serial番号
        /// </summary>
        public String IFSerialNo { get; set; }

        /// <summary>
        /// [0]：
        ///    0：システム停止中	
        ///    1：システム動作中
        /// [1]：
        ///    0：コンソール未選択中
        ///    1：コンソール選択中
        /// [2]：
        ///    0：TDパソコン未選択中
        ///    1：TDパソコン選択中
        /// [3]：
        ///    0：マイクマンパソコン未選択中
        ///    1：マイクマンパソコン選択中
        /// [4]：
        ///    0：SF4Dマイクマン未接続
        ///    1：SF4Dマイクマン接続
        /// [5]：
        ///    0：CCマイクマン未接続
        ///    1：CCマイクマン接続
        /// [6]：
        ///    0：スキャトロン未接続
        ///    1：スキャトロン接続
        /// [7]：
        ///    0：DDマイクマン未接続
        ///    1：DDマイクマン接続
        /// </summary>
        public byte ConStatus { get; set; }

        /// <summary>
        /// 送受信中の選択CH
        /// </summary>
        public byte TokoAllCH { get; set; }

        /// <summary>
        /// 送受信中の選択CH
        /// </summary>
        public byte JukoAllCH { get; set; }

        /// <summary>
        /// 初回記憶中の状態
        /// </summary>
        public byte MemoryData_ConStatus { get; set; }

        /// <summary>
        /// 初回記憶中のCH情報（送信側）
        /// </summary>
        public byte MemoryData_TokoAllCH { get; set; }

        /// <summary>
        /// 初回記憶中のCH情報（受信側）
        /// </summary>
        public byte MemoryData_JukoAllCH { get; set; }

        /// <summary>
        /// 送信側の日時
        /// </summary>
        public DateTimeInfo TokoTimeInfo { get; set; }

        /// <summary>
        /// 受信側の日時
        /// </summary>
        public DateTimeInfo JukoTimeInfo { get; set; }

        /// <summary>
        /// データ設定
        /// </summary>
        /// <param name="data"></param>
        public override void SetData(byte[] data)
        {
            // Decodes the block named by BlockNumber; it stays 0 unless set, and then nothing
            // happens.
            this.SetData(data, this.BlockNumber);
        }

        /// <summary>
        /// データ設定
        /// </summary>
        /// <param name="data"></param>
        /// <param name="blockNumber"></param>
        public override void SetData(byte[] data, byte blockNumber)
        {
            // Block 1 offsets: IFVer 0 to 3, CopyProtectCode 4 to 7, protect flags 8, IFSerialNo
            // 10 to 15, ConStatus 16, TokoAllCH 20, JukoAllCH 21, MemoryData_ConStatus 24,
            // MemoryData_TokoAllCH 28, MemoryData_JukoAllCH 29, TokoTimeInfo 32 to 39 and
            // JukoTimeInfo 40 to 47.
            int index = 0;
            switch (blockNumber)
            {
                case 1:
                    this.IFVer = ConvertUtil.ByteToStr(data, index, (int)Block1Size.IFVer);
                    index += (int)Block1Size.IFVer;

                    this.CopyProtectCode = ConvertUtil.ByteToStr(data, index, (int)Block1Size.CopyProtectCode);
                    index += (int)Block1Size.CopyProtectCode;

                    // Byte 8 packs four flags: bit 4 ProtectPcWrite, bit 2 ProtectInitialize, bit
                    // 1 ProtectRead and bit 0 ProtectWrite; bits 3 and 5 to 7 are dropped.
                    // Example: 0x13 gives 1, 0, 1, 1 in that order.
                    this.ProtectPcWrite = (byte)((data[index] & 0x10) >> 4);
                    this.ProtectInitialize = (byte)((data[index] & 0x04) >> 2);
                    this.ProtectRead = (byte)((data[index] & 0x02) >> 1);
                    this.ProtectWrite = (byte)(data[index] & 0x01);
                    index += (int)Block1Size.CopyProtectSet;
                    index += (int)Block1Size.Blank17;

                    this.IFSerialNo = ConvertUtil.ByteToStr(data, index, (int)Block1Size.IFSerialNo);
                    index += (int)Block1Size.IFSerialNo;

                    // ConStatus is kept as the raw byte; its eight bits are separate flags
                    // described on the property, not split here.
                    this.ConStatus = data[index];
                    index += (int)Block1Size.ConStatus;
                    index += (int)Block1Size.Blank25;

                    // TokoAllCH and JukoAllCH sit next to each other at 20 and 21, followed by two
                    // skipped bytes.
                    this.TokoAllCH = data[index];
                    index += (int)Block1Size.TokoAllCH;

                    this.JukoAllCH = data[index];
                    index += (int)Block1Size.JukoAllCH;
                    index += (int)Block1Size.Blank30;

                    // The MemoryData bytes are read whole, like the live values above them.
                    this.MemoryData_ConStatus = data[index];
                    index += (int)Block1Size.MemoryData_ConStatus;
                    index += (int)Block1Size.Blank33;

                    this.MemoryData_TokoAllCH = data[index];
                    index += (int)Block1Size.MemoryData_TokoAllCH;

                    this.MemoryData_JukoAllCH = data[index];
                    index += (int)Block1Size.MemoryData_JukoAllCH;
                    index += (int)Block1Size.Blank38;

                    // Each timestamp is read at the current index, and the next field starts 8
                    // bytes later; JukoTimeInfo therefore starts at 40.
                    this.TokoTimeInfo = DateTimeInfo.ByteToDateTime(data,index);
                    index += (int)Block1Size.TokoTimeInfo;

                    this.JukoTimeInfo = DateTimeInfo.ByteToDateTime(data, index);
                    index += (int)Block1Size.JukoTimeInfo;
                    break;
            }
        }

        /// <summary>
        /// データ取得
        /// </summary>
        /// <returns></returns>
        public override byte[] GetData()
        {
            // Encodes the block named by BlockNumber; with the default 0 the result is 54 zero
            // bytes.
            return this.GetData(this.BlockNumber);
        }

        /// <summary>
        /// データ取得
        /// </summary>
        /// <param name="blockNumber"></param>
        /// <returns></returns>
        public override byte[] GetData(byte blockNumber)
        {
            int index = 0;
            // A fresh zeroed buffer is made on each call. The gaps at 9, 17 to 19, 22 to 23, 25 to
            // 27 and 30 to 31, and bytes 48 to 53, stay zero.
            byte[] ret = new byte[DATA_SIZE];
            switch (blockNumber)
            {
                case 1:
                    // Each string is converted at its fixed width, and Buffer.BlockCopy takes
                    // exactly that width, so the converted array must be at least that long.
                    byte[] tmp = ConvertUtil.StrToByte(this.IFVer, (int)Block1Size.IFVer);
                    Buffer.BlockCopy(tmp, 0, ret, index, (int)Block1Size.IFVer);
                    index += (int)Block1Size.IFVer;

                    tmp = ConvertUtil.StrToByte(this.CopyProtectCode, (int)Block1Size.CopyProtectCode);
                    Buffer.BlockCopy(tmp, 0, ret, index, (int)Block1Size.CopyProtectCode);
                    index += (int)Block1Size.CopyProtectCode;

                    // Rebuilds byte 8 from the four flags, each masked to one bit first. PcWrite
                    // 1, Initialize 0, Read 1 and Write 1 give 0x13, while a decoded 0xFF comes
                    // back as 0x17 because the dropped bits are not kept.
                    ret[index] = (byte)( ((this.ProtectPcWrite & 0x01) << 4)
                                        | ((this.ProtectInitialize & 0x01) << 2)
                                        | ((this.ProtectRead & 0x01) << 1)
                                        | (this.ProtectWrite & 0x01));
                    index += (int)Block1Size.CopyProtectSet;
                    index += (int)Block1Size.Blank17;

                    tmp = ConvertUtil.StrToByte(this.IFSerialNo, (int)Block1Size.IFSerialNo);
                    Buffer.BlockCopy(tmp, 0, ret, index, (int)Block1Size.IFSerialNo);
                    index += (int)Block1Size.IFSerialNo;

                    ret[index] = this.ConStatus;
                    index += (int)Block1Size.ConStatus;
                    index += (int)Block1Size.Blank25;

                    ret[index] = this.TokoAllCH;
                    index += (int)Block1Size.TokoAllCH;

                    ret[index] = this.JukoAllCH;
                    index += (int)Block1Size.JukoAllCH;
                    index += (int)Block1Size.Blank30;

                    ret[index] = this.MemoryData_ConStatus;
                    index += (int)Block1Size.MemoryData_ConStatus;
                    index += (int)Block1Size.Blank33;

                    ret[index] = this.MemoryData_TokoAllCH;
                    index += (int)Block1Size.MemoryData_TokoAllCH;

                    ret[index] = this.MemoryData_JukoAllCH;
                    index += (int)Block1Size.MemoryData_JukoAllCH;
                    index += (int)Block1Size.Blank38;

                    // DateTimeToByte's output is copied 8 bytes at a time into 32 to 39 and 40 to
                    // 47; a shorter result makes Buffer.BlockCopy throw.
                    tmp = DateTimeInfo.DateTimeToByte(this.TokoTimeInfo);
                    Buffer.BlockCopy(tmp, 0, ret, index, (int)Block1Size.TokoTimeInfo);
                    index += (int)Block1Size.TokoTimeInfo;

                    tmp = DateTimeInfo.DateTimeToByte(this.JukoTimeInfo);
                    Buffer.BlockCopy(tmp, 0, ret, index, (int)Block1Size.JukoTimeInfo);
                    index += (int)Block1Size.JukoTimeInfo;

                    break;
            }
            return ret;
        }

        public override BaseStruct CreateInstance()
        {
            // Returns a new packet with Code 2 and fresh timestamps.
            return new Struct0x02();
        }

        /// <summary>
        /// Block 1 field widths in wire order, 48 bytes in total. Blank entries are gaps, and every
        /// later offset moves if any width changes.
        /// </summary>
        private enum Block1Size
        {
            IFVer = 4,
            CopyProtectCode = 4,
            CopyProtectSet = 1,
            Blank17 = 1,
            IFSerialNo = 6,
            ConStatus = 1,
            Blank25 = 3,
            TokoAllCH = 1,
            JukoAllCH = 1,
            Blank30 = 2,
            MemoryData_ConStatus = 1,
            Blank33 = 3,
            MemoryData_TokoAllCH = 1,
            MemoryData_JukoAllCH = 1,
            Blank38 = 2,
            TokoTimeInfo = 8,
            JukoTimeInfo = 8,
        }
    }
}
