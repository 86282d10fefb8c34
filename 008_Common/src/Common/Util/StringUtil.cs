/*
 * Shared string helpers: character-class checks with a length range, number parsing that first
 * folds full-width ASCII forms to half-width, and display width measured as Shift-JIS byte length.
 * The three IsFormat overloads narrow to the min/max version. Both TryParse overloads share
 * ToHalfWidth and also write the normalized text back through the ref argument.
 */
using System;
using System.Globalization;
using System.Text;

namespace Common.Util
{
    /// <summary>
    /// 文字列の共通処理
    /// </summary>
    public static class StringUtil
    {
        /// <summary>表示幅の計算に使う文字コード（Shift-JIS: 全角2バイト、半角1バイト）</summary>
        private static readonly Encoding WidthEncoding;

        /// <summary>
        /// 静的コンストラクタ
        /// </summary>
        static StringUtil()
        {
            // On .NET Core the code-page provider must be registered before shift_jis can be
            // obtained; doing it in the static constructor guarantees that before any member uses
            // WidthEncoding.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            WidthEncoding = Encoding.GetEncoding("shift_jis");
        }

        #region 形式チェック

        /// <summary>
        /// 文字列が指定の形式か（長さは1文字以上）
        /// </summary>
        /// <param name="value">文字列</param>
        /// <param name="type">形式</param>
        /// <returns>形式どおりならtrue</returns>
        public static bool IsFormat(this string value, FormatType type)
        {
            // A minimum of 1 makes an empty string fail.
            return IsFormat(value, type, 1, int.MaxValue);
        }

        /// <summary>
        /// 文字列が指定の形式・指定の長さか
        /// </summary>
        /// <param name="value">文字列</param>
        /// <param name="type">形式</param>
        /// <param name="length">文字数</param>
        /// <returns>形式どおりならtrue</returns>
        public static bool IsFormat(this string value, FormatType type, int length)
        {
            // Exact length: with length 4, "0123" passes and "123" fails.
            return IsFormat(value, type, length, length);
        }

        /// <summary>
        /// 文字列が指定の形式で、長さが範囲内か
        /// </summary>
        /// <param name="value">文字列</param>
        /// <param name="type">形式</param>
        /// <param name="minLength">最小文字数</param>
        /// <param name="maxLength">最大文字数</param>
        /// <returns>形式どおりならtrue</returns>
        public static bool IsFormat(this string value, FormatType type, int minLength, int maxLength)
        {
            // Null fails regardless of the range.
            if (value == null || value.Length < minLength || value.Length > maxLength)
            {
                return false;
            }

            foreach (char c in value)
            {
                bool ok;
                switch (type)
                {
                    case FormatType.Number:
                        // Only ASCII digits; full-width digits fail here.
                        ok = (c >= '0' && c <= '9');
                        break;
                    case FormatType.AlphabetOrNumber:
                        ok = (c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z');
                        break;
                    default:
                        // Every other FormatType value accepts printable ASCII, space through
                        // tilde.
                        ok = (c >= 0x20 && c <= 0x7E);
                        break;
                }
                if (!ok)
                {
                    return false;
                }
            }
            return true;
        }

        #endregion

        #region 数値変換

        /// <summary>
        /// 全角の数字・記号を半角にし、前後の空白を除いてから実数に変換する
        /// </summary>
        /// <param name="value">文字列（半角にした文字列に置き換える）</param>
        /// <param name="result">変換結果</param>
        /// <returns>変換できたらtrue</returns>
        public static bool TryParse(ref string value, out double result)
        {
            // The caller's string is replaced even if parsing then fails.
            value = ToHalfWidth(value);
            return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result);
        }

        /// <summary>
        /// 全角の数字・記号を半角にし、前後の空白を除いてから整数に変換する
        /// </summary>
        /// <param name="value">文字列（半角にした文字列に置き換える）</param>
        /// <param name="result">変換結果</param>
        /// <returns>変換できたらtrue</returns>
        public static bool TryParse(ref string value, out int result)
        {
            value = ToHalfWidth(value);
            // Integer allows only a sign and whitespace, so "1.0" fails.
            return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result);
        }

        /// <summary>
        /// 全角英数字・記号（！～～）と全角空白を半角にし、前後の空白を除く
        /// </summary>
        /// <param name="value">文字列</param>
        /// <returns>半角にした文字列（nullは空文字列）</returns>
        private static string ToHalfWidth(string value)
        {
            if (value == null)
            {
                // Null becomes empty, which both TryParse callers reject.
                return string.Empty;
            }

            StringBuilder builder = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                if (c >= '\uFF01' && c <= '\uFF5E')
                {
                    // U+FF01 to U+FF5E sit 0xFEE0 above ASCII 0x21 to 0x7E: '１' (U+FF11) minus
                    // 0xFEE0 is '1' (U+0031).
                    builder.Append((char)(c - 0xFEE0));
                }
                else if (c == '\u3000')
                {
                    // The full-width space lies outside the range above and is mapped separately.
                    builder.Append(' ');
                }
                else
                {
                    builder.Append(c);
                }
            }
            return builder.ToString().Trim();
        }

        #endregion

        #region 表示幅

        /// <summary>
        /// 文字列の表示幅（Shift-JIS のバイト数: 全角2、半角1）
        /// </summary>
        /// <param name="value">文字列</param>
        /// <returns>バイト数（nullは0）</returns>
        public static int GetByteCount(string value)
        {
            if (value == null)
            {
                return 0;
            }
            // Full-width characters count 2 and half-width 1, so "Aあ" gives 1 + 2 = 3.
            return WidthEncoding.GetByteCount(value);
        }

        #endregion
    }
}
