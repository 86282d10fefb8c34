/*
 * Builds the request for a network-settings read and parses the matching reply into two private
 * structs. The constructor fills the request header and MAC, GetBytes turns that request into
 * bytes, ValidResponse checks the first two reply bytes, and SetResponse walks the reply with a
 * moving offset into wdResult. The public properties read only from wdResult, so SetResponse must
 * run first; until then MacAddress, UnitName and Password find null arrays. The reply length
 * varies: three fields have a one-byte length prefix, and the com2 block follows only when
 * com1.cmdVer is nonzero.
 */
using System;
using System.Text;

using Solriro.Devices;

namespace Solriro.Commands {
    /// <summary>
    /// FC5機のレスポンス
    /// </summary>
    class WdCommReadCommandCom5 : WdCommand {
        protected struct TWdCommReadCommand {
            public WdCommand.TWdHeader wdHeader;
            public byte[] macAddress;		// 6byte fixed
            public ushort unitVer;
        }
        /// <summary>
        /// Parsed reply, filled in the order its fields are declared; unitName and password hold at
        /// most 255 bytes because each has a single length byte in front of it.
        /// </summary>
        protected struct TWdCommReadResult {
            public WdCommand.TWdHeader wdHeader;
            public byte[] macAddress;		// 6byte fixed
            public byte[] unitName;			// max 255byte
            public byte[] password;			// max 255byte
            public byte dhcp;
            public uint ipAddress;
            public uint subnetMask;
            public uint gateway;

            public WdCommReadCommandCom5.TWdNetBase com1;
            public WdCommReadCommandCom5.TWdNetMode com2;
        }

        /// <summary>
        /// The Udp names carry bit 0x80 and the Tcp names do not; a raw byte outside these four
        /// casts to an unnamed value without error.
        /// </summary>
        public enum ComMode { ComLink_Tcp = 0x00, GeneCom_Tcp = 0x01, ComLink_Udp = 0x80, GeneCom_Udp = 0x81 }
        public enum ConnectionType { Server = 0x00, Client = 0x01, Unicast = 0x80, Multicast = 0x81 }
        public enum ReceiveTimeoutAnswer { NoneRespond, Respond }

        /// <summary>
        /// First settings block of the reply, read right after the gateway; its last byte, cmdVer,
        /// decides whether a TWdNetMode block follows.
        /// </summary>
        public struct TWdNetBase {
            public ComMode comMode;
            public ConnectionType clientConnection;
            public ushort listenPort;
            public ushort disconnectTimeForServer;
            public uint ipAddressForDevice;
            public ushort portForDevice;
            public ushort sourcePort;
            public ushort disconnectTimeForClient;
            public ushort retryInterval;
            public WdCommReadCommand.ComSpeed comSpeed;
            public byte cmdVer;
        }
        /// <summary>
        /// Optional second block, parsed only when com1.cmdVer is nonzero; otherwise it keeps its
        /// earlier contents, which on a fresh object are zeros and a null array.
        /// </summary>
        public struct TWdNetMode {
            public ushort recvTimeout;
            public ushort termCheckTime;
            public WdCommReadCommand.TerminationCode comTermCode;
            public WdCommReadCommand.TerminationCode genTermCode;
            public WdCommReadCommandCom5.ReceiveTimeoutAnswer doAnswerRcvTmo;
            public byte[] answerRcvTmoData;
            public byte telnet;
        }

        private WdCommReadCommandCom5.TWdCommReadCommand wdCommand;
        private WdCommReadCommandCom5.TWdCommReadResult wdResult;

        /// <summary>
        /// The extended byte and the version are zero; the MAC string goes through
        /// EthernetCommon.ConvMacAddr into wdCommand.macAddress, and that array's length decides
        /// how many MAC bytes GetBytes writes.
        /// </summary>
        public WdCommReadCommandCom5(String macAddr) {
            // ----- 伝文ヘッダー -----
            wdCommand.wdHeader.header = 0x88;
            wdCommand.wdHeader.command = WdCommand.WdCommandCode.SetReadV101;
            wdCommand.wdHeader.extended = 0x00;
            // ----- 各種コマンド項目 -----
            EthernetCommon.ConvMacAddr(macAddr, ref wdCommand.macAddress, 0);
            wdCommand.unitVer = 0x0000;
        }

        /// <summary>
        /// Throws IndexOutOfRangeException on a reply shorter than two bytes. The raw second byte
        /// is compared here, while SetResponse stores the command with bit 0x80 cleared.
        /// </summary>
        override public bool ValidResponse(byte[] response) {
            if (response[0] != 0x88 ||
                response[1] != 0xD2) {
                return false;
            }
            return true;
        }

        public byte WdErrorCode { get { return wdResult.wdHeader.extended; } }
        public String MacAddress { get { return EthernetCommon.ConvMacAddr(wdResult.macAddress); } }
        /// <summary>
        /// UnitName and Password read the array's Length, so they throw if SetResponse never got as
        /// far as these fields.
        /// </summary>
        public String UnitName { get { return EthernetCommon.GetString(wdResult.unitName, 0, wdResult.unitName.Length); } }
        public String Password { get { return EthernetCommon.GetString(wdResult.password, 0, wdResult.password.Length); } }
        public EthernetOptions.DhcpMode Dhcp { get { return (EthernetOptions.DhcpMode)wdResult.dhcp; } }
        /// <summary>
        /// Addresses are stored as read, in host byte order, and pass through
        /// EthernetCommon.SwapUS32 before formatting; com1.ipAddressForDevice is exposed raw
        /// through Com1 without that step.
        /// </summary>
        public String IpAddress { get { return EthernetCommon.ConvIp(EthernetCommon.SwapUS32(wdResult.ipAddress)); } }
        public String SubnetMask { get { return EthernetCommon.ConvIp(EthernetCommon.SwapUS32(wdResult.subnetMask)); } }
        public String Gateway { get { return EthernetCommon.ConvIp(EthernetCommon.SwapUS32(wdResult.gateway)); } }
        public WdCommReadCommandCom5.TWdNetBase Com1 { get { return (wdResult.com1); } }
        public WdCommReadCommandCom5.TWdNetMode Com2 { get { return (wdResult.com2); } }

        // 送信伝文を作成する
        public override byte[] GetBytes() {
            // Scratch buffer, trimmed to the written length at the end; with a 6-byte MAC the
            // request is 3 header bytes + 6 + 2 = 11 bytes.
            byte[] response = new byte[1500];
            int p = 0;
            response[p++] = wdCommand.wdHeader.header;
            response[p++] = (byte)wdCommand.wdHeader.command;
            response[p++] = wdCommand.wdHeader.extended;
            Array.Copy(wdCommand.macAddress, 0, response, p, wdCommand.macAddress.Length);
            p += wdCommand.macAddress.Length;
            // BitConverter writes unitVer in host byte order, low byte first on a little-endian
            // machine; with unitVer 0 both bytes are zero either way.
            byte[] tmpByteVar = BitConverter.GetBytes(wdCommand.unitVer);
            Array.Copy(tmpByteVar, 0, response, p, tmpByteVar.Length);
            p += tmpByteVar.Length;
            Array.Resize<byte>(ref response, p);
            return response;
        }

        // 受信伝文を解析し、データを読み込む
        public override void SetResponse(byte[] response) {
            // Any exception, such as a length byte that points past the end of a short reply, is
            // caught below. wdResult then keeps the fields parsed so far and its older values for
            // the rest.
            try {
                int p = 0;
                wdResult.wdHeader.header = response[p++];
                // Bit 0x80 is cleared before the cast, so a reply byte 0xD2 is stored as 0x52.
                wdResult.wdHeader.command = (WdCommand.WdCommandCode)(response[p++] & 0x7F);
                wdResult.wdHeader.extended = response[p++];
                wdResult.macAddress = new byte[6];
                Array.Copy(response, p, wdResult.macAddress, 0, wdResult.macAddress.Length);
                p += wdResult.macAddress.Length;
                // Length-prefixed field: one byte gives the count, then that many bytes follow.
                // Example: a length of 4 puts unitName at offsets 10 to 13 and the password length
                // at offset 14.
                byte byteLength = response[p++];
                wdResult.unitName = new byte[byteLength];
                Array.Copy(response, p, wdResult.unitName, 0, byteLength);
                p += byteLength;
                byteLength = response[p++];
                wdResult.password = new byte[byteLength];
                Array.Copy(response, p, wdResult.password, 0, byteLength);
                p += byteLength;
                wdResult.dhcp = response[p++];
                wdResult.ipAddress = BitConverter.ToUInt32(response, p);
                p += 4;
                wdResult.subnetMask = BitConverter.ToUInt32(response, p);
                p += 4;
                wdResult.gateway = BitConverter.ToUInt32(response, p);
                p += 4;
                wdResult.com1.comMode = (WdCommReadCommandCom5.ComMode)response[p++];
                wdResult.com1.clientConnection = (WdCommReadCommandCom5.ConnectionType)response[p++];
                wdResult.com1.listenPort = BitConverter.ToUInt16(response, p);
                p += 2;
                wdResult.com1.disconnectTimeForServer = BitConverter.ToUInt16(response, p);
                p += 2;
                wdResult.com1.ipAddressForDevice = BitConverter.ToUInt32(response, p);
                p += 4;
                wdResult.com1.portForDevice = BitConverter.ToUInt16(response, p);
                p += 2;
                wdResult.com1.sourcePort = BitConverter.ToUInt16(response, p);
                p += 2;
                wdResult.com1.disconnectTimeForClient = BitConverter.ToUInt16(response, p);
                p += 2;
                wdResult.com1.retryInterval = BitConverter.ToUInt16(response, p);
                p += 2;
                wdResult.com1.comSpeed = (WdCommReadCommand.ComSpeed)response[p++];
                wdResult.com1.cmdVer = response[p++];
                if (wdResult.com1.cmdVer != 0x00) {
                    wdResult.com2.recvTimeout = BitConverter.ToUInt16(response, p);
                    p += 2;
                    wdResult.com2.termCheckTime = BitConverter.ToUInt16(response, p);
                    p += 2;
                    wdResult.com2.comTermCode = (WdCommReadCommand.TerminationCode)response[p++];
                    wdResult.com2.genTermCode = (WdCommReadCommand.TerminationCode)response[p++];
                    wdResult.com2.doAnswerRcvTmo = (WdCommReadCommandCom5.ReceiveTimeoutAnswer)response[p++];
                    byteLength = response[p++];
                    wdResult.com2.answerRcvTmoData = new byte[byteLength];
                    Array.Copy(response, p, wdResult.com2.answerRcvTmoData, 0, byteLength);
                    p += byteLength;
                    wdResult.com2.telnet = response[p++];
                }
            } catch (Exception) {
                // 例外は無視する
            }
        }

    }
}
