/*
 * Sends the three-byte search request (command Search) and decodes a WD unit's reply into network
 * settings, MAC address, firmware version, mode, state and unit name, exposed through read-only
 * properties. SetResponse keeps the raw bytes and parses a fixed 32-byte block, then a unit name
 * whose length is in byte 31, then an optional second port and revision after the name. The
 * properties read wdResult directly, so until a reply of at least 32 bytes is stored, array
 * properties such as Ver return null and VersionValue throws. ValidResponse also rejects replies
 * with a non-zero error byte.
 */
using Solriro.Devices;
using System;
using System.Text;

namespace Solriro.Commands
{
#region EthernetCommIO
    /// <summary>
    /// WD検索コマンド
    /// </summary>
    internal class WdSearchCommand : WdCommand
    {
        #region Struct
        /// <summary>
        /// WD検索データ
        /// </summary>
        protected struct TWdSearchCommand
        {
            public WdCommand.TWdHeader wdHeader;       // WDヘッダー
        }
        /// <summary>
        /// WD検索応答データ
        /// </summary>
        protected struct TWdSearchResult
        {
            public WdCommand.TWdHeader wdHeader;       // WDヘッダー

            public byte dhcp;    // DHCP有効フラグ
            public uint ipAddress;      // IPアドレス
            public uint subnetMask;     // サブネットマスク
            public uint gateway;        // ゲートウェイアドレス
            /// <summary>
            /// SetResponse allocates this as a fresh 6-byte copy of reply bytes 16–21;
            /// ByteMacAddress returns this same array.
            /// </summary>
            public byte[] macAddress;    // MACアドレス
            /// <summary>
            /// Two bytes from reply offsets 22–23, combined by VersionValue.
            /// </summary>
            public byte[] version;       // バージョン
            public ushort port1;        // ポート

            public byte mode;           // WDモード
            public byte wdCode;         // WDコード
            public byte zero;           // "00"ビット
            public byte state;          // 状態
            public byte wdSetting;      // WD設定状態
            public byte unitNameLength; // ユニット名バイト数
            /// <summary>
            /// Decoded from the bytes starting at offset 32; ProductName and SerialNumber split it
            /// at the parentheses.
            /// </summary>
            public string unitName;      // ユニット名

            public ushort port2;        // ポート
            /// <summary>
            /// Set only when the reply carries at least four bytes past the unit name; otherwise it
            /// stays null.
            /// </summary>
            public byte[] rev;          // リビジョン
        }
        #endregion

        #region Variable
        private TWdSearchCommand wdCommand;
        private TWdSearchResult wdResult;
        #endregion

        #region Property
        /// <summary>
        /// Wdから受け取った生のバイトデータ
        /// </summary>
        public byte[] WdRawData { get; private set; }
        #endregion

        #region Contructor
        /// <summary>
        /// コンストラクタ　送信用コマンド用意
        /// </summary>
        public WdSearchCommand()
        {
            // Header
            wdCommand.wdHeader.header = WDCOMMAND_HEAD;
            wdCommand.wdHeader.command = WdCommandCode.Search;
            wdCommand.wdHeader.extended = 0x00;
        }
        #endregion

        #region Enum
        /// <summary>
        /// WD検索コマンド　返信エラーコード
        /// </summary>
        public WdCommand.WdError WdErrorCode
        {
            // Extended byte of the reply; ValidResponse rejects any reply where it is non-zero, so
            // for validated replies this reads Success.
            get { return (WdCommand.WdError)wdResult.wdHeader.extended; }
        }
        /// <summary>
        /// DHCPがONかOFFか判定（ON==1, OFF==0）
        /// </summary>
        public EthernetOptions.DhcpMode Dhcp
        {
            get { return (EthernetOptions.DhcpMode)wdResult.dhcp; }
        }
        /// <summary>
        /// 応答パケット中のMACアドレス文字列
        /// </summary>
        public string MacAddress
        {
            get
            {
                return EthernetCommon.ConvMacAddr(wdResult.macAddress);
            }
        }
        /// <summary>
        /// 応答パケット中のMACアドレス byte配列
        /// </summary>
        public byte[] ByteMacAddress
        {
            get
            {
                return wdResult.macAddress;
            }
        }
        /// <summary>
        /// 応答パケット中のバージョン byte配列 
        /// </summary>
        public byte[] Ver
        {
            get { return wdResult.version; }
        }
        /// <summary>
        /// 応答パケット中のリビジョン
        /// </summary>
        public byte[] Rev
        {
            get { return wdResult.rev; }
        }
        /// <summary>
        /// 応答パケット中のバージョン ushort
        /// </summary>
        public ushort VersionValue
        {
            get
            {
                // Packs version[0] as the high byte and version[1] as the low byte, e.g. 0x12,
                // 0x34 gives 0x1234.
                ushort rev = (ushort)wdResult.version[0];
                rev <<= 8;
                rev |= (ushort)wdResult.version[1];
                // XXX.*****
                // みたいな形で取得できなくてXX**.****みたいになってたので区切り文字"."挿入位置を移動するために追加
                if ((wdResult.version[0] & 0xF0) == 0)
                    rev <<= 4;
                // When the high nibble of version[0] is zero, the value was shifted left 4 above,
                // dropping its top nibble: 0x01, 0x23 becomes 0x0123 and then 0x1230.
                return rev;
            }
        }
        /// <summary>
        /// 応答パケット中のバージョン文字列
        /// </summary>
        public string Version
        {
            get
            {
                ushort value = VersionValue;

                // The top nibble becomes the two-digit major part and the low 12 bits the
                // three-digit minor part: 0x1230 gives "01.230" and 0x1234 gives "01.234".
                string rev = ((value >> 12) & 0xF).ToString("X2") + "." + (value & 0xFFF).ToString("X3");
                return rev;
            }
        }
        /// <summary>
        /// 応答パケット中のユニット名
        /// </summary>
        public string UnitName
        {
            get
            {
                return wdResult.unitName;
            }
        }
        /// <summary>
        /// ユニット名から抽出した機器型番
        /// </summary>
        public string ProductName
        {
            get
            {
                if (string.IsNullOrEmpty(wdResult.unitName))
                    return string.Empty;

                string working = wdResult.unitName;
                if (working.Contains("("))
                {
                    // Returns the text before the first '(', e.g. "ABC(123)" gives "ABC"; a name
                    // without '(' is returned whole.
                    return working.Substring(0, working.IndexOf('(', 0));
                }
                else
                    return working;
            }
        }
        /// <summary>
        /// ユニット名から抽出した機器シリアル番号
        /// </summary>
        public string SerialNumber
        {
            get
            {
                if (string.IsNullOrEmpty(wdResult.unitName))
                    return string.Empty;

                string working = wdResult.unitName;

                System.Text.RegularExpressions.Regex regex;
                System.Text.RegularExpressions.Match match;
                // The greedy pattern spans from the first '(' to the last ')', and Trim then
                // strips parentheses from both ends, so "ABC(123)" gives "123". A new Regex is
                // built on every read.
                regex = new System.Text.RegularExpressions.Regex(@"\(.+\)");
                match = regex.Match(working);

                if (match.Success)
                {
                    return match.Value.Trim(new[] { '(', ')' });
                }
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// 応答パケット中のIPアドレス文字列
        /// </summary>
        public string IpAddress
        {
            get
            {
                // Reverses the conversion used by the setting commands: SwapUS32 on the raw value,
                // then ConvIp to a dotted string.
                return EthernetCommon.ConvIp(EthernetCommon.SwapUS32(wdResult.ipAddress));
            }
        }
        /// <summary>
        /// 応答パケット中のサブネットマスク文字列
        /// </summary>
        public string SubnetMask
        {
            get
            {
                return EthernetCommon.ConvIp(EthernetCommon.SwapUS32(wdResult.subnetMask));
            }
        }
        /// <summary>
        /// 応答パケット中のゲートウェイ文字列
        /// </summary>
        public string Gateway
        {
            get
            {
                return EthernetCommon.ConvIp(EthernetCommon.SwapUS32(wdResult.gateway));
            }
        }
        /// <summary>
        /// 応答パケット中の通信ポート１
        /// </summary>
        public ushort Port1
        {
            get
            {
                // Raw value read by BitConverter from offsets 24–25, passed through SwapUS16
                // before returning.
                return EthernetCommon.SwapUS16(wdResult.port1);
            }
        }
        /// <summary>
        /// 応答パケット中の通信ポート２（WD1.21以降）
        /// </summary>
        public ushort Port2
        {
            get
            {
                // Stays zero when the reply had no bytes after the unit name, because port2 is
                // only set in that case.
                return EthernetCommon.SwapUS16(wdResult.port2);
            }
        }
        /// <summary>
        /// WD動作モード
        /// </summary>
        public WdCommand.ConnectMode Mode
        {
            // Casts the raw mode byte; values outside ConnectMode's 0–5 come through as undefined
            // enum values rather than failing.
            get { return (WdCommand.ConnectMode)wdResult.mode; }
        }
        /// <summary>
        /// 応答パケット中のWDコード
        /// </summary>
        public byte WDCode
        {
            get { return wdResult.wdCode; }
        }
        /// <summary>
        /// 応答パケット中の状態
        /// </summary>
        public byte State
        {
            get { return wdResult.state; }
        }
        #endregion

        #region WDCommand Members
        /// <summary>
        /// DOS用返信確認
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        public override bool ValidResponse(byte[] response)
        {
            // 確認ヘッダ
            // 正常応答確認
            if ((response == null) || (response.Length < 32) || (response.Length < 32 + response[31]))
                return false;            // 正規の返信ではない
            // By this point the reply holds the 32-byte fixed part plus the whole unit name
            // counted by byte 31 (a name length of 10 needs at least 42 bytes). This check also
            // requires command 0x40 | 0x80 = 0xC0 and a zero error byte.
            if ((response[0] != WDCOMMAND_HEAD) || (response[1] != (byte)(0x80 | (int)WdCommandCode.Search)) || (response[2] != 0))       // 80 00 00
                return false;            // 正規の返信ではない

            return true;          // 正常
        }
        /// <summary>
        /// 送信用byte配列作成
        /// </summary>
        /// <returns></returns>
        public override byte[] GetBytes()
        {
            // The search request is just the three header bytes, with no body.
            return new byte[] {wdCommand.wdHeader.header,
                               (byte)wdCommand.wdHeader.command,
                               wdCommand.wdHeader.extended};

        }
        /// <summary>
        /// 返信エンコード
        /// </summary>
        /// <param name="response"></param>
        public override void SetResponse(byte[] response)
        {
            // Stored before any length check, so WdRawData holds even replies too short to parse.
            WdRawData = response;

            if (response.Length < WDCOMMAND_HEADER_LENGTH)
                return;

            // ヘッダ
            wdResult.wdHeader.header = response[0];
            wdResult.wdHeader.command = (WdCommand.WdCommandCode)response[1];
            wdResult.wdHeader.extended = response[2];

            // Replies of 3–31 bytes update only the header; the body fields keep whatever they
            // held before.
            if (response.Length < 32)
                return;

            // 応答パケット
            wdResult.dhcp = response[3];       // DHCP有効フラグ
            // Fixed offsets: DHCP 3, IP 4–7, mask 8–11, gateway 12–15, MAC 16–21, version 22–23,
            // port1 24–25, then single bytes 26–31.
            wdResult.ipAddress = BitConverter.ToUInt32(response, 4);
            wdResult.subnetMask = BitConverter.ToUInt32(response, 8);
            wdResult.gateway = BitConverter.ToUInt32(response, 12);
            wdResult.macAddress = new byte[6];
            Array.Copy(response, 16, wdResult.macAddress, 0, 6);        // MACアドレス
            wdResult.version = new byte[2];
            Array.Copy(response, 22, wdResult.version, 0, 2);           // ver
            wdResult.port1 = BitConverter.ToUInt16(response, 24);

            wdResult.mode = response[26];       // WDモード
            wdResult.wdCode = response[27];     // WDコード
            wdResult.zero = response[28];       // "00"ビット
            wdResult.state = response[29];      // 状態
            wdResult.wdSetting = response[30];  // WD設定状態
            wdResult.unitNameLength = response[31];  // ユニット名バイト数
            // Reads at most the bytes actually present after offset 32, so a length byte larger
            // than the remainder is clipped here.
            wdResult.unitName = EthernetCommon.GetString(response, 32, (byte)Math.Min(wdResult.unitNameLength, response.Length - 32));

            // 21以降はポート番号追加
            if(response.Length > 32 + wdResult.unitNameLength + 1)
            {
                // port2 is located with the length from byte 31, not the clipped one. For example,
                // with length 10 the name spans 32–41 and port2 is read from 42–43 when the reply
                // is at least 44 bytes.
                wdResult.port2 = BitConverter.ToUInt16(response, 32 + wdResult.unitNameLength);

                // さらに暗黙のリビジョン通知が返却されることがあるので、ここで設定可能
                if(response.Length > 32 + wdResult.unitNameLength + 3)
                {
                    // The revision bytes follow port2, at 44–45 in the same example, and are read
                    // only when the reply is at least 46 bytes.
                    wdResult.rev = new byte[2];
                    Array.Copy(response, 32 + wdResult.unitNameLength + 2, wdResult.rev, 0, 2);           // ver
                }
            }
        }
        #endregion
    }
#endregion
}
