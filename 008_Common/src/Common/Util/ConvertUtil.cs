using System;
using System.Text;

namespace Common.Util
{
    /// <summary>
    /// 伝送データの変換処理
    /// <para>複数バイトの数値はビッグエンディアン（上位バイトが先）、文字列はASCIIで、余りは0x00で埋める</para>
    /// </summary>
    public static class ConvertUtil
    {
        /// <summary>
        /// バイト配列から文字列を取得する（末尾の0x00は除く）
        /// </summary>
        /// <param name="data">データ</param>
        /// <param name="offset">開始位置</param>
        /// <param name="size">バイト数</param>
        /// <returns>文字列</returns>
        public static string ByteToStr(byte[] data, int offset, int size)
        {
            int length = size;
            while (length > 0 && data[offset + length - 1] == 0x00)
            {
                length--;
            }
            return Encoding.ASCII.GetString(data, offset, length);
        }

        /// <summary>
        /// 文字列を指定バイト数のバイト配列にする（不足分は0x00、超過分は切り捨て）
        /// </summary>
        /// <param name="value">文字列（nullは空文字列として扱う）</param>
        /// <param name="size">バイト数</param>
        /// <returns>バイト配列</returns>
        public static byte[] StrToByte(string value, int size)
        {
            byte[] result = new byte[size];
            if (value != null)
            {
                byte[] bytes = Encoding.ASCII.GetBytes(value);
                Buffer.BlockCopy(bytes, 0, result, 0, Math.Min(bytes.Length, size));
            }
            return result;
        }

        /// <summary>
        /// バイト配列から符号なし16ビット値を取得する（ビッグエンディアン）
        /// </summary>
        /// <param name="data">データ</param>
        /// <param name="offset">開始位置</param>
        /// <param name="size">バイト数（1～4）</param>
        /// <returns>値</returns>
        public static ushort ByteToUInt16(byte[] data, int offset, int size)
        {
            return (ushort)ByteToUInt32(data, offset, size);
        }

        /// <summary>
        /// バイト配列から符号なし32ビット値を取得する（ビッグエンディアン）
        /// </summary>
        /// <param name="data">データ</param>
        /// <param name="offset">開始位置</param>
        /// <param name="size">バイト数（1～4）</param>
        /// <returns>値</returns>
        public static uint ByteToUInt32(byte[] data, int offset, int size)
        {
            uint value = 0;
            for (int i = 0; i < size; i++)
            {
                value = (value << 8) | data[offset + i];
            }
            return value;
        }

        /// <summary>
        /// 符号なし16ビット値を指定バイト数のバイト配列にする（ビッグエンディアン）
        /// </summary>
        /// <param name="value">値</param>
        /// <param name="size">バイト数</param>
        /// <returns>バイト配列</returns>
        public static byte[] Uint16ToByte(ushort value, int size)
        {
            return UInt32ToByte(value, size);
        }

        /// <summary>
        /// 符号なし32ビット値を指定バイト数のバイト配列にする（ビッグエンディアン）
        /// </summary>
        /// <param name="value">値</param>
        /// <param name="size">バイト数</param>
        /// <returns>バイト配列</returns>
        public static byte[] UInt32ToByte(uint value, int size)
        {
            byte[] result = new byte[size];
            for (int i = size - 1; i >= 0; i--)
            {
                result[i] = (byte)(value & 0xFF);
                value >>= 8;
            }
            return result;
        }

        /// <summary>
        /// ミリをインチに変換する（小数点以下2桁）
        /// </summary>
        /// <param name="millimeter">ミリ</param>
        /// <returns>インチ</returns>
        public static double MillimeterToInch(int millimeter)
        {
            return Math.Round(millimeter / 25.4, 2);
        }
    }
}
