/*
 * Static helpers used by the WD command classes to convert dotted IPv4 strings to and from 32-bit
 * values, MAC strings to and from six-byte arrays, swap the byte order of 16- and 32-bit values,
 * and encode or decode text as Shift-JIS. The Set* helpers append to a growing byte array: each
 * resizes the array to exactly the offset plus the new data, so anything past that point is
 * dropped. All of them except SetStructureData return the next write offset, so calls chain by
 * passing each result on as the next offset. The static constructor registers code-page encodings
 * before any Shift-JIS lookup runs.
 */
namespace Solriro.Commands
{
    using System;
    using System.Text;
    using System.Runtime.InteropServices;
    using System.Globalization;

    internal class EthernetCommon
    {
        public const string IP_BLANK = "0.0.0.0";
        public const string IP_BLOADCAST = "255.255.255.255";
        public const string MAC_BLOADCAST = "FF:FF:FF:FF:FF:FF";

        /// <summary>
        /// Shift-JIS を使えるようにコードページのエンコーディングを登録する (.NET では既定で未登録)
        /// </summary>
        static EthernetCommon()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        /// <summary>
        /// IPアドレス文字列を符号なし32ビット値に変換
        /// </summary>
        /// <param name="strip">IPv4形式の文字列</param>
        /// <returns>符号なし32ビットIPアドレス</returns>
        public static UInt32 ConvIp(string strip)
        {
            char[] delimiters = new char[1];
            UInt32 result = 0;
            UInt32 temp = 0;

            delimiters[0] = '.';
            string[] sip = strip.Split(delimiters);
            // Only input with exactly four dot-separated parts is converted; anything else returns
            // 0, and a part that fails to parse adds 0 to its byte.
            if (sip.Length == 4)
            {
                for (int i = 0; i < 4; i++)
                {
                    if (UInt32.TryParse(sip[i], out temp))
                    {
                        result |= temp << (8 * (3 - i));
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 符号なし32ビットIPアドレスをIPv4形式の文字列に変換する。
        /// </summary>
        /// <param name="ip">符号なし32ビットIPアドレス</param>
        /// <returns>IPv4形式の文字列</returns>
        public static String ConvIp(uint ip)
        {
            return ConvIp(ip, false);
        }

        /// <summary>
        /// 符号なし32ビットIPアドレスをIPv4形式の文字列に変換する。
        /// </summary>
        /// <param name="ip">符号なし32ビットIPアドレス</param>
        /// <param name="pad">Trueの場合はIPv4形式の文字列を"192.168.  1.  1"で返す。
        /// Falseは"192.168.1.1"の形式で返す。【デフォルト値 : False】</param>
        /// <returns>IPv4形式の文字列</returns>
        public static String ConvIp(uint ip, bool pad)
        {
            byte[] bip = null;
            String result = IP_BLANK;

            bip = BitConverter.GetBytes(ip);
            if (bip != null)
            {
                if (pad)
                {
                    // Each octet is right-aligned in three characters, so 1 prints as "  1".
                    result = String.Format("{0,3}.{1,3}.{2,3}.{3,3}", bip[3], bip[2], bip[1], bip[0]);
                }
                else
                {
                    result = String.Format("{0}.{1}.{2}.{3}", bip[3], bip[2], bip[1], bip[0]);
                }
            }
            return result;
        }

        /// <summary>
        /// バイト配列で保持しているMACアドレスをstringに変換する。
        /// </summary>
        /// <param name="mac">バイト配列で保持しているMACアドレス</param>
        /// <returns>"XX:XX:XX:XX:XX:XX" の形式のstring</returns>
        public unsafe static string ConvMacAddr(byte* mac)
        {
            // The caller must supply a pointer to at least six readable bytes; each is printed as
            // two uppercase hex digits.
            return string.Format("{0:X2}:{1:X2}:{2:X2}:{3:X2}:{4:X2}:{5:X2}", *mac, mac[1], mac[2], mac[3], mac[4], mac[5]);
        }

        public static string ConvMacAddr(byte[] mac)
        {

            return string.Format("{0:X2}:{1:X2}:{2:X2}:{3:X2}:{4:X2}:{5:X2}", mac[0], mac[1], mac[2], mac[3], mac[4], mac[5]);
        }

        public static int ConvMacAddr(string MacAddress, ref byte[] data, int offset = 0)
        {
            byte[] bytes = new byte[6];
            for (int i = 0; i < 6; i++)
            {
                // Expects "XX:XX:XX:XX:XX:XX" and reads two hex digits at positions 0, 3, 6, and
                // so on, ignoring the separator character; a pair that fails to parse leaves that
                // byte 0.
                byte.TryParse(MacAddress.Substring(i * 3, 2), NumberStyles.AllowHexSpecifier, null, out bytes[i]);
            }

            // A null array is created by Resize, and the returned length is always offset + 6.
            Array.Resize<byte>(ref data, offset + 6);
            Array.Copy(bytes, 0, data, offset, 6);
            return (data.Length);
        }

        /// <summary>
        /// UInt16のバイト順変換(2バイト)
        /// </summary>
        public static UInt16 SwapUS16(UInt16 value)
        {
            // Swaps the two bytes, e.g. 0x1234 becomes 0x3412.
            return (UInt16)(((value >> 8) & 0x00FF) | ((value << 8) & 0xFF00));
        }

        /// <summary>
        /// UInt16のバイト順変換(2バイト)
        /// </summary>
        public static void SwapUS16(ref UInt16 value)
        {
            value = SwapUS16(value);
        }

        /// <summary>
        /// UInt32のバイト順変換(4バイト)
        /// </summary>
        public static UInt32 SwapUS32(UInt32 value)
        {
            // Reverses all four bytes, e.g. 0x0A01A8C0 becomes 0xC0A8010A; callers use this
            // between the wire order and the order ConvIp works in.
            return (UInt32)(
              (value >> 24) & 0x000000FF |
              (value >> 8) & 0x0000FF00 |
              (value << 8) & 0x00FF0000 |
              (value << 24) & 0xFF000000
              );
        }

        /// <summary>
        /// UInt32のバイト順変換(4バイト)
        /// </summary>
        public static void SwapUS32(ref UInt32 value)
        {
            value = SwapUS32(value);
        }


        public static string GetString(byte[] bytes)
        {
            // Each call looks up the Shift-JIS encoding, which is only available after the static
            // constructor has registered the code-page provider.
            return Encoding.GetEncoding("shift-jis").GetString(bytes);
        }

        public static string GetString(byte[] bytes, int index, int count)
        {
            return Encoding.GetEncoding("shift-jis").GetString(bytes, index, count);
        }

        public static byte[] GetBytes(string s)
        {
            Encoding enc = Encoding.GetEncoding("shift-jis");
            // A null string encodes to an empty array rather than throwing.
            if (s == null)
            {
                return new byte[0];
            }
            return enc.GetBytes(s);
        }

        public static int GetBytes(string s, int charIndex, int charCount, byte[] bytes, int byteIndex)
        {
            Encoding enc = Encoding.GetEncoding("shift-jis");
            if (s == null)
            {
                return 0;
            }
            return enc.GetBytes(s, charIndex, charCount, bytes, byteIndex);
        }

        public static int GetByteCount(string data)
        {
            Encoding enc = Encoding.GetEncoding("shift-jis");
            if (data == null)
            {
                return 0;
            }
            return enc.GetByteCount(data);
        }

        public static int SetVarLenStr(ref byte[] data, string str, int offset)
        {
            int index = offset;

            int length = GetByteCount(str);
            // One byte is stored for the length, followed by the text. Example: "AB" at offset 5
            // resizes the array to 8, writes 2 at index 5 and the text at 6 and 7, and returns 8.
            Array.Resize<byte>(ref data, offset + length + 1);
            data[index++] = (byte)length;
            // A null string writes a length of 0 and no text bytes.
            GetBytes(str, 0, str?.Length ?? 0, data, index);
            index += length;

            return index;
        }

        public static int SetFixLenStr(ref byte[] data, string str, int offset)
        {
            int index = offset;

            // Like SetVarLenStr but with no length byte, so the reader must already know the size.
            int length = GetByteCount(str);
            Array.Resize<byte>(ref data, offset + length);
            GetBytes(str, 0, str?.Length ?? 0, data, index);
            index += length;

            return index;
        }

        public static int SetFixLenByte(ref byte[] dst, byte[] src, int offset)
        {
            // Returns the offset just past the copied bytes.
            Array.Resize<byte>(ref dst, offset + src.Length);
            Array.Copy(src, 0, dst, offset, src.Length);

            return (offset + src.Length);
        }

        public static void SetStructureData(ref byte[] data, object structure, int offset)
        {
            byte[] bytes = new byte[Marshal.SizeOf(structure)];
            // The buffer is pinned so the GC cannot move it while StructureToPtr writes through
            // its address; the handle is freed before the copy.
            GCHandle pinnedBytes = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            Marshal.StructureToPtr(structure, pinnedBytes.AddrOfPinnedObject(), false);
            pinnedBytes.Free();
            // Unlike the other Set* helpers this returns nothing, so callers must advance their
            // offset by Marshal.SizeOf themselves.
            Array.Resize<byte>(ref data, offset + bytes.Length);
            Array.Copy(bytes, 0, data, offset, bytes.Length);
        }

        public static string GetDataString(byte[] packet, int offset)
        {
            // Reads a length-prefixed string in the layout SetVarLenStr writes; a length byte of 0
            // yields an empty string.
            if (0 < packet[offset])
            {
                return GetString(packet, offset + 1, packet[offset]);
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
