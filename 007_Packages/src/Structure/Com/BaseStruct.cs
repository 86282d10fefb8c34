/*
 * Defines the common base for the fixed-size protocol packets, plus two helpers that pack small
 * status fields into single bytes. Each shown subclass decodes one 54-byte block into properties
 * with SetData and rebuilds it with GetData. The block is chosen by number, and the parameterless
 * overloads use the BlockNumber property, so set it first. HistoryFlg and KojikuStatus each read
 * one byte at a caller-given offset into small properties and write them back as a lone byte.
 */
using System;

using Common.Util;

namespace Structure.Com
{
    /// <summary>
    /// 各プロトコルの基底クラス
    /// </summary>
    [Serializable]
    public abstract class BaseStruct
    {
        /// <summary>
        /// Length in bytes of every block buffer. Each shown subclass allocates exactly this many
        /// bytes in GetData, and bytes past a block's last field stay zero.
        /// </summary>
        public const int DATA_SIZE = 54;
        /// <summary>
        /// Alias that always equals DATA_SIZE, so changing DATA_SIZE changes both.
        /// </summary>
        public const int DATASIZE = DATA_SIZE;

        /// <summary>
        /// データここから設定
        /// </summary>
        /// <param name="data">設定データ</param>
        public abstract void SetData(byte[] data);

        /// <summary>
        /// データここから設定
        /// </summary>
        /// <param name="data">設定データ</param>
        public abstract void SetData(byte[] data, byte blockNumber);

        /// <summary>
        /// データ取得
        /// </summary>
        public abstract byte[] GetData();

        /// <summary>
        /// データ取得
        /// </summary>
        /// <param name="blockNumber">ブロック番号</param>
        public abstract byte[] GetData(byte blockNumber);

        /// <summary>
        /// Factory for a new empty packet of the same concrete type. Each shown subclass returns a
        /// fresh instance from its own constructor, so Code and the defaults are set again rather
        /// than copied from this object.
        /// </summary>
        public abstract BaseStruct CreateInstance();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public BaseStruct()
        {
            // Defaults applied before any subclass constructor body runs: the target is SF4D, the
            // send side is Toko and packet logging is on.
            this.Target = TargetType.SF4D;
            this.TokoJuko = SendTarget.Toko;
            this.OutputLog = true;
        }

        /// <summary>
        /// 取得した時刻
        /// </summary>
        public DateTime PutTime { get; set; }

        /// <summary>
        /// コマンド種別
        /// </summary>
        public StructType Type { get; set; }

        /// <summary>
        /// 取得結果
        /// </summary>
        public ComReslut Reslut { get; set; }

        /// <summary>
        /// ログにパケットの内容を出力するフラグ
        /// </summary>
        public bool OutputLog { get; set; }

        /// <summary>
        /// 送付先
        /// </summary>
        public TargetType Target { get; set; }

        /// <summary>
        /// 送付先
        /// </summary>
        public SendTarget TokoJuko { get; set; }

        /// <summary>
        /// CH
        /// </summary>
        public byte CH { get; set; }

        /// <summary>
        /// コードナンバ
        /// </summary>
        public byte Code { get; set; }

        /// <summary>
        /// サブコードナンバ
        /// </summary>
        public SubCodeType SubCode { set; get; }

        /// <summary>
        /// 全体のブロック数
        /// </summary>
        public byte TotalBlock { set; get; }

        /// <summary>
        /// ブロック番号
        /// </summary>
        public byte BlockNumber { set; get; }

        /// <summary>
        /// サブコードのチェック
        /// </summary>
        /// <param name="subCode"></param>
        /// <returns></returns>
        public Boolean IsSubCode(SubCodeType subCode)
        {
            // True only when every bit set in subCode is also set in SubCode. With 0x01 and 0x04
            // set, asking for 0x04 gives true and asking for 0x06 gives false. A zero argument
            // always gives true.
            return ((this.SubCode & subCode) == subCode);
        }
    }

    /// <summary>
    /// Holds eight one-bit history flags from a single byte: Now in bit 0 and Before1 to Before7 in
    /// bits 1 to 7.
    /// </summary>
    [Serializable]
    public class HistoryFlg
    {
        public HistoryFlg()
        {

        }
        public byte Before7 { set; get; }
        public byte Before6 { set; get; }
        public byte Before5 { set; get; }
        public byte Before4 { set; get; }
        public byte Before3 { set; get; }
        public byte Before2 { set; get; }
        public byte Before1 { set; get; }
        public byte Now { get; set; }

        /// <summary>
        /// データ設定
        /// </summary>
        /// <param name="data"></param>
        public void SetData(byte[] data, int offset)
        {
            // Reads only data[offset], so the offset must be inside the array. Example: 0xA5 (1010
            // 0101) gives Before7 1, Before6 0, Before5 1, Before4 0, Before3 0, Before2 1,
            // Before1 0, Now 1.
            byte b = data[offset];

            this.Before7 = (byte)((b & 0x80) >> 7);
            this.Before6 = (byte)((b & 0x40) >> 6);
            this.Before5 = (byte)((b & 0x20) >> 5);
            this.Before4 = (byte)((b & 0x10) >> 4);
            this.Before3 = (byte)((b & 0x08) >> 3);
            this.Before2 = (byte)((b & 0x04) >> 2);
            this.Before1 = (byte)((b & 0x02) >> 1);
            this.Now = (byte)(b & 0x01);
        }

        /// <summary>
        /// データ取得
        /// </summary>
        /// <returns></returns>
        public byte GetData()
        {
            byte b = 0;

            // Each property is masked to its low bit before shifting, so a value such as Now = 2
            // adds nothing. Decoding a byte and encoding it again returns the same byte.
            b |= (byte)((this.Before7 & 0x01) << 7);
            b |= (byte)((this.Before6 & 0x01) << 6);
            b |= (byte)((this.Before5 & 0x01) << 5);
            b |= (byte)((this.Before4 & 0x01) << 4);
            b |= (byte)((this.Before3 & 0x01) << 3);
            b |= (byte)((this.Before2 & 0x01) << 2);
            b |= (byte)((this.Before1 & 0x01) << 1);
            b |= (byte)(this.Now & 0x01);

            return b;
        }
    }

    /// <summary>
    /// Splits one byte into three fields: Nyushako is bit 7, Gairanko is bits 5 to 6 (0 to 3) and
    /// Nyukoryo is bits 0 to 4 (0 to 31).
    /// </summary>
    [Serializable]
    public class KojikuStatus
    {
        public KojikuStatus()
        {

        }

        public byte Nyushako { get; set; }
        public byte Gairanko { get; set; }
        public byte Nyukoryo { get; set; }

        /// <summary>
        /// データ設定
        /// </summary>
        /// <param name="data"></param>
        public void SetData(byte[] data, int offset)
        {
            byte b = data[offset];

            // Example: 0xE3 (1110 0011) gives Nyushako 1, Gairanko 3 and Nyukoryo 3.
            this.Nyushako = (byte)((b & 0x80) >> 7);
            this.Gairanko = (byte)((b & 0x60) >> 5);
            this.Nyukoryo = (byte)(b & 0x1F);
        }

        /// <summary>
        /// データ取得
        /// </summary>
        /// <returns></returns>
        public byte GetData()
        {
            byte b = 0;

            // The masks match the decode widths, so oversized values are cut down: Gairanko = 5 is
            // sent as 1, and Nyukoryo = 40 (0x28) keeps only 0x08.
            b |= (byte)((this.Nyushako & 0x01) << 7);
            b |= (byte)((this.Gairanko & 0x03) << 5);
            b |= (byte)(this.Nyukoryo & 0x1F);

            return b;
        }
    }
}
