/*
 * Unit tests for Common.Util that need no device: integers in big-endian order, fixed-width
 * strings, the elapsed-time encoding, IsFormat and full-width normalisation in TryParse.
 */
using System;
using Common.Util;
using Xunit;

namespace SF4D.Tests
{
    /// <summary>
    /// Common.Util: 伝送データの変換と入力チェック
    /// </summary>
    public class CommonUtilTests
    {
        [Fact]
        public void ConvertUtil_Integers_AreBigEndian()
        {
            // The second argument is the number of bytes. 0x1234 in two bytes gives the high byte
            // first.
            Assert.Equal(new byte[] { 0x12, 0x34 }, ConvertUtil.Uint16ToByte(0x1234, 2));
            Assert.Equal(new byte[] { 0x00, 0x01, 0x02, 0x03 }, ConvertUtil.UInt32ToByte(0x00010203, 4));

            byte[] data = { 0xFF, 0xAB, 0xCD, 0xEF, 0x01 };
            // Starting at offset 1 and reading 4 bytes skips the leading 0xFF: AB CD EF 01 gives
            // 0xABCDEF01.
            Assert.Equal(0xABCDEF01u, ConvertUtil.ByteToUInt32(data, 1, 4));
            Assert.Equal((ushort)0xABCD, ConvertUtil.ByteToUInt16(data, 1, 2));
            // A length of 1 reads only the byte at offset 3, 0xEF.
            Assert.Equal((ushort)0xEF, ConvertUtil.ByteToUInt16(data, 3, 1));
        }

        [Fact]
        public void ConvertUtil_Strings_PadWithZeroAndTrimOnRead()
        {
            // Short strings are padded with zero bytes, long ones are cut to the width ("SF4D" to
            // "SF"), and null gives all zeros.
            Assert.Equal(new byte[] { (byte)'F', (byte)'1', 0, 0 }, ConvertUtil.StrToByte("F1", 4));
            Assert.Equal(new byte[] { (byte)'S', (byte)'F' }, ConvertUtil.StrToByte("SF4D", 2));
            Assert.Equal(new byte[3], ConvertUtil.StrToByte(null, 3));
            // Four bytes from offset 1 are 'F', '1', 0, 0. The trailing zeros are dropped on read.
            Assert.Equal("F1", ConvertUtil.ByteToStr(new byte[] { 9, (byte)'F', (byte)'1', 0, 0 }, 1, 4));
        }

        [Fact]
        public void DateTimeInfo_ElapsedTime_RoundTripsThroughSixBytes()
        {
            // 1000 days, 4 h 5 min 6 s after MinValue is the elapsed time to round-trip.
            DateTimeInfo info = new DateTimeInfo { Date = DateTime.MinValue + new TimeSpan(1000, 4, 5, 6) };

            byte[] bytes = DateTimeInfo.DateTimeToByte(info);
            byte[] frame = new byte[10];
            // DateTimeToByte returns 8 bytes, but only the first 6 are copied to offset 2.
            // ByteToDateTime reads 6 bytes from there.
            Buffer.BlockCopy(bytes, 0, frame, 2, 6);

            Assert.Equal(8, bytes.Length);
            Assert.Equal(info.Date, DateTimeInfo.ByteToDateTime(frame, 2).Date);
            // 全て0xFF（履歴なし）でも例外にならない
            DateTimeInfo.ByteToDateTime(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF }, 0);
        }

        /// <summary>
        /// "12a4" fails as a number and "123" fails the length of 4. "Ab-2" fails alphanumeric
        /// because of '-', and full-width "ＡＢ" fails OneByte.
        /// </summary>
        [Theory]
        [InlineData("1234", FormatType.NUMBER, 4, true)]
        [InlineData("12a4", FormatType.Number, 4, false)]
        [InlineData("123", FormatType.Number, 4, false)]
        [InlineData("Ab12", FormatType.LETTERS_ALPHABET_AND_NUMBER, 4, true)]
        [InlineData("Ab-2", FormatType.ALPHA_NUM, 4, false)]
        [InlineData("A-!2", FormatType.OneByte, 4, true)]
        [InlineData("ＡＢ12", FormatType.OneByte, 4, false)]
        [InlineData("0123456789abc", FormatType.OneByte, null, true)]
        [InlineData("", FormatType.OneByte, null, false)]
        public void StringUtil_IsFormat(string value, FormatType type, int? length, bool expected)
        {
            // 長さの指定なしは 1 文字以上
            Assert.Equal(expected, length == null ? value.IsFormat(type) : value.IsFormat(type, length.Value));
        }

        [Fact]
        public void StringUtil_TryParse_NormalisesFullWidthInPlace()
        {
            // Full-width digits, a full-width point and spaces become "3.5". The text is written
            // back through ref and parsed as 3.5.
            string text = " ３．５ ";
            Assert.True(StringUtil.TryParse(ref text, out double value));
            Assert.Equal("3.5", text);
            Assert.Equal(3.5, value);

            string bad = "3a";
            // "3a" does not parse as int.
            Assert.False(StringUtil.TryParse(ref bad, out int _));
        }
    }
}
