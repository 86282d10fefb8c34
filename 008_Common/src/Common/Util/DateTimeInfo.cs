using System;

namespace Common.Util
{
    /// <summary>
    /// 伝送データの時間情報（通電時間などの経過時間）
    /// <para>Date は DateTime.MinValue からの経過時間を表す</para>
    /// <para>伝送形式: [0-1]日（ビッグエンディアン）、[2]時、[3]分、[4]秒、[5]予備（0x00）</para>
    /// </summary>
    [Serializable]
    public class DateTimeInfo
    {
        #region 定数

        /// <summary>DateTimeToByte の出力バイト数（0x02 の時間情報の領域）</summary>
        private const int BYTE_SIZE = 8;

        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DateTimeInfo()
        {
            this.Date = DateTime.MinValue;
        }

        /// <summary>
        /// 日時
        /// </summary>
        public DateTime Date { get; set; }

        /// <summary>
        /// バイト配列から時間情報を作成する
        /// </summary>
        /// <param name="data">データ</param>
        /// <param name="index">開始位置</param>
        /// <returns>時間情報</returns>
        public static DateTimeInfo ByteToDateTime(byte[] data, int index)
        {
            int days = ConvertUtil.ByteToUInt16(data, index, 2);
            TimeSpan elapsed = new TimeSpan(days, data[index + 2], data[index + 3], data[index + 4]);

            DateTimeInfo info = new DateTimeInfo();
            info.Date = DateTime.MinValue + elapsed;
            return info;
        }

        /// <summary>
        /// 時間情報をバイト配列にする（8バイト、後ろ2バイトは0x00）
        /// </summary>
        /// <param name="info">時間情報</param>
        /// <returns>バイト配列</returns>
        public static byte[] DateTimeToByte(DateTimeInfo info)
        {
            byte[] result = new byte[BYTE_SIZE];
            TimeSpan elapsed = info.Date - DateTime.MinValue;

            byte[] days = ConvertUtil.Uint16ToByte((ushort)Math.Min(elapsed.Days, ushort.MaxValue), 2);
            Buffer.BlockCopy(days, 0, result, 0, 2);
            result[2] = (byte)elapsed.Hours;
            result[3] = (byte)elapsed.Minutes;
            result[4] = (byte)elapsed.Seconds;
            return result;
        }

        /// <summary>
        /// 時間情報を比較する
        /// </summary>
        /// <param name="other">比較する時間情報</param>
        /// <returns>this が前なら -1、同じなら 0、後なら 1</returns>
        public int CompareTo(DateTimeInfo other)
        {
            return this.Date.CompareTo(other.Date);
        }

        /// <summary>
        /// 日時の文字列
        /// </summary>
        /// <returns>yyyy/MM/dd HH:mm:ss</returns>
        public override string ToString()
        {
            return this.Date.ToString("yyyy/MM/dd HH:mm:ss");
        }
    }
}
