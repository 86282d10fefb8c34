/*
 * Builds the IP-settings request (command Ip), which addresses a WD unit by MAC address and
 * carries credentials, a DHCP flag, IP address, subnet mask, gateway and two port numbers; it also
 * decodes the reply header. The constructor does all conversion up front: the MAC string becomes
 * bytes, the dotted addresses go through ConvIp and SwapUS32, and the ports go through SwapUS16.
 * GetBytes then only copies stored values into the packet. A reply is checked by ValidResponse,
 * and SetResponse then stores its header for WdErrorCode.
 */
using Solriro.Devices;
using System;

namespace Solriro.Commands
{
    #region EthernetCommIO
    /// <summary>
    /// WDIP設定コマンド
    /// </summary>
    internal class WdIpSettingCommand : WdCommand
    {
        #region Struct
        /// <summary>
        /// WD　IP設定データ
        /// </summary>
        protected struct TWdIpSettingCommand
        {
            public WdCommand.TWdHeader wdHeader;          // WDヘッダー

            public byte[] macAddress;                     // MACアドレス

            public byte[] userName;                       // USER名
            public byte[] password;                       // パスワード

            /// <summary>
            /// A single byte sent exactly as given; the constructor does not check its value.
            /// </summary>
            public byte dhcp;                             // DHCｐ有効フラグ
            public uint ipAddress;                        // IPアドレス
            public uint subnetMask;                       // サブネットマスク
            public uint gateway;                          // ゲートウェイ

            /// <summary>
            /// Stored after SwapUS16 in the constructor and then written by BitConverter, so the
            /// bytes sent are those of the swapped value.
            /// </summary>
            public ushort port1;                          // ポート
            public ushort port2;                          // ポート
        }

        /// <summary>
        /// WD　IP設定応答データ
        /// </summary>
        protected struct TWdIpSettingResult
        {
            public WdCommand.TWdHeader wdHeader;          // WDヘッダー
        }
        #endregion

        #region Variable
        private TWdIpSettingCommand wdCommand;
        private TWdIpSettingResult wdResult;
        #endregion

        #region Constructor
        /// <summary>
        /// コンストラクタ　送信用コマンド用意
        /// </summary>
        /// <param name="macAddress"></param>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <param name="dhcp"></param>
        /// <param name="ipAddress"></param>
        /// <param name="subnetMask"></param>
        /// <param name="gateway"></param>
        /// <param name="port1"></param>
        /// <param name="port2"></param>
        public WdIpSettingCommand(string macAddress, string userName, string password, byte dhcp,
            string ipAddress, string subnetMask, string gateway, ushort port1, ushort port2)
        {
            // Header
            wdCommand.wdHeader.header = WDCOMMAND_HEAD;
            wdCommand.wdHeader.command = WdCommandCode.Ip;
            wdCommand.wdHeader.extended = 0x00;

            // MACアドレス設定
            byte[] macAddr = null;
            // ConvMacAddr delivers its result through the ref argument, and GetBytes copies
            // exactly 6 bytes of it.
            EthernetCommon.ConvMacAddr(macAddress, ref macAddr);
            wdCommand.macAddress = macAddr;
            wdCommand.userName = EthernetCommon.GetBytes(userName);
            wdCommand.password = EthernetCommon.GetBytes(password);
            wdCommand.dhcp = dhcp;
            // IP, mask and gateway all take the same path, a string turned into a uint by ConvIp
            // and then SwapUS32; WdSearchCommand reverses this with SwapUS32 followed by ConvIp.
            wdCommand.ipAddress = EthernetCommon.SwapUS32(EthernetCommon.ConvIp(ipAddress));
            wdCommand.subnetMask = EthernetCommon.SwapUS32(EthernetCommon.ConvIp(subnetMask));
            wdCommand.gateway = EthernetCommon.SwapUS32(EthernetCommon.ConvIp(gateway));
            // Ports are swapped here, unlike the channel ports in WdCommSettingCommand, which are
            // sent unswapped.
            wdCommand.port1 = EthernetCommon.SwapUS16(port1);
            wdCommand.port2 = EthernetCommon.SwapUS16(port2);
        }
        #endregion

        #region Enum
        /// <summary>
        /// WDIP設定コマンド　返信エラーコード
        /// </summary>
        public WdCommand.WdError WdErrorCode
        {
            // Casts the extended reply byte to WdError; it stays zero, which is Success, until
            // SetResponse has run.
            get { return (WdCommand.WdError)wdResult.wdHeader.extended; }
        }
        #endregion

        #region Abstract Members
        /// <summary>
        /// DOS用返信確認
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        public override bool ValidResponse(byte[] response)
        {
            // 確認ヘッダ
            // 正常応答確認
            if ((response == null) || (response.Length < WDCOMMAND_HEADER_LENGTH))
                return false;            // 正規の返信ではない
            // Requires the echoed command Ip with bit 0x80 set (0x41 | 0x80 = 0xC1); the error
            // byte is left for WdErrorCode.
            if ((response[0] != WDCOMMAND_HEAD) || (response[1] != (byte)(0x80 | (int)WdCommandCode.Ip)))       // 80 + ondemand
                return false;            // 正規の返信ではない

            return true;          // 正常
        }
        /// <summary>
        /// 送信用byte配列作成
        /// </summary>
        /// <returns></returns>
        public override byte[] GetBytes()
        {
            // WD用送信パケット
            byte[] wk = new byte[WDCOMMAND_MAX_LENGTH];
            int pos = 0;
            wk[pos++] = wdCommand.wdHeader.header;
            wk[pos++] = (byte)wdCommand.wdHeader.command;
            wk[pos++] = wdCommand.wdHeader.extended;

            // Copies exactly 6 bytes, so the converted MAC array must hold at least six.
            Array.Copy(wdCommand.macAddress, 0, wk, pos, 6);
            pos += 6;

            // User name and password are each sent as a one-byte count followed by their bytes, so
            // only lengths up to 255 fit the count.
            wk[pos++] = (byte)wdCommand.userName.Length;
            Array.Copy(wdCommand.userName, 0, wk, pos, wdCommand.userName.Length);
            pos += wdCommand.userName.Length;

            wk[pos++] = (byte)wdCommand.password.Length;
            Array.Copy(wdCommand.password, 0, wk, pos, wdCommand.password.Length);
            pos += wdCommand.password.Length;

            wk[pos++] = wdCommand.dhcp;
            // IP, mask and gateway take four bytes each, written by BitConverter in the machine's
            // byte order from the already swapped values.
            byte[] swap = BitConverter.GetBytes(wdCommand.ipAddress);
            Array.Copy(swap, 0, wk, pos, swap.Length);
            pos += swap.Length;

            swap = BitConverter.GetBytes(wdCommand.subnetMask);
            Array.Copy(swap, 0, wk, pos, swap.Length);
            pos += swap.Length;

            swap = BitConverter.GetBytes(wdCommand.gateway);
            Array.Copy(swap, 0, wk, pos, swap.Length);
            pos += swap.Length;

            // Two bytes per port follow the addresses, ending the packet.
            swap = BitConverter.GetBytes(wdCommand.port1);
            Array.Copy(swap, 0, wk, pos, swap.Length);
            pos += swap.Length;

            swap = BitConverter.GetBytes(wdCommand.port2);
            Array.Copy(swap, 0, wk, pos, swap.Length);
            pos += swap.Length;


            // The packet length is 28 plus the user name and password lengths; for example, 5 and
            // 8 bytes give 41.
            Array.Resize<byte>(ref wk, pos);
            return wk;
        }
        /// <summary>
        /// 返信エンコード
        /// </summary>
        /// <param name="response"></param>
        public override void SetResponse(byte[] response)
        {
            // ヘッダ
            wdResult.wdHeader.header = response[0];
            // Needs at least three bytes; ValidResponse enforces that before this is called.
            wdResult.wdHeader.command = (WdCommand.WdCommandCode)response[1];
            wdResult.wdHeader.extended = response[2];
        }
        #endregion
    }
    #endregion
}
