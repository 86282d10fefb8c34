/*
 * Builds the communication-settings write request (command SetWrite) for a WD unit and reads back
 * the three-byte header of its reply. The constructor converts the caller's strings once into the
 * private wdCommand struct. GetBytes then serializes that struct field by field into a packet
 * trimmed to its written length. A reply is meant to be checked with ValidResponse before it is
 * handed to SetResponse, which fills wdResult so that WdErrorCode can report the extended byte.
 * The two TWdCom values describe two channels and are written back to back in the same 26-byte
 * layout.
 */
using System;

namespace Solriro.Commands
{
    #region EthernetCommIO
    /// <summary>
    /// WDコミュニケーション設定コマンド
    /// </summary>
    internal class WdCommSettingCommand : WdCommand
    {
        #region Enum
        /// <summary>
        /// EthernetCommIO用通信方式
        /// </summary>
        public enum ComMode
        {
            /// <summary>
            /// Serialized as a single byte by GetBytes, so these numbers are exactly what goes on
            /// the wire.
            /// </summary>
            TCP = 0x00,
            UDP = 0x01
        }

        /// <summary>
        /// EthernetCommIO用シリアル通信速度
        /// </summary>
        public enum ComSpeed
        {
            /// <summary>
            /// These are wire codes, not ordered by rate: br115200 is 0x00 while br9600 is 0x01, so
            /// a code cannot be inferred from its speed.
            /// </summary>
            br115200 = 0x00,
            br9600 = 0x01,
            br2400 = 0x02,
            br4800 = 0x03,
            br19200 = 0x04,
            br38400 = 0x05,
            br57600 = 0x06,
        }

        /// <summary>
        /// EthernetCommIO用制御コード
        /// </summary>
        public enum BiginningCode
        {
            /// <summary>
            /// Cast to byte when serialized, so STX is sent as 0 and NoneSTX as 1.
            /// </summary>
            STX = 0,
            NoneSTX = 1
        }
        
        /// <summary>
        /// EthernetCommIO用終了コード
        /// </summary>
        public enum TerminationCode
        {
            CR = 0x00,      // CR
            CR_LF = 0x01,        // CR + LF
            None = 0x02        // なし
        }

        /// <summary>
        /// EthernetCommIO用フロー制御
        /// </summary>
        public enum FlowControl
        {
            /// <summary>
            /// These members have no explicit values, so Xon_Xoff, Hardware and None serialize as
            /// 0, 1 and 2; reordering them changes what is sent.
            /// </summary>
            Xon_Xoff,
            Hardware,
            None
        }
        #endregion

        #region Struct
        /// <summary>
        /// WDコミュニケーション設定データ　コミュニケーション基幹部分
        /// </summary>
        protected struct TWdCommSettingCommand
        {
            /// <summary>
            /// Its header, command and extended byte become the first three bytes of the packet.
            /// </summary>
            public WdCommand.TWdHeader wdHeader;                        // WDヘッダー

            /// <summary>
            /// Holds the output of EthernetCommon.ConvMacAddr; GetBytes copies exactly its first 6
            /// bytes, so the array must hold at least six.
            /// </summary>
            public byte[] macAddress;                  // MACアドレス
            /// <summary>
            /// Sent as a one-byte count followed by the raw bytes; the count is cast to byte, so
            /// only lengths up to 255 fit in it.
            /// </summary>
            public byte[] unitName;                    // 機器名
            public byte[] password;                    // パスワード

            public byte dhcp;                         // DHCＰ有効フラグ
            /// <summary>
            /// Stored after the constructor has passed it through SwapUS32, then written by
            /// BitConverter in the machine's byte order.
            /// </summary>
            public uint ipAddress;                       // IPアドレス
            public uint subnetMask;                      // マスク
            public uint gateway;                         // ゲートウェイ

            /// <summary>
            /// Each channel takes 26 bytes in the packet: comMode, clientConnection, seven
            /// ushort/uint fields, six single bytes and receiveTimeout.
            /// </summary>
            public TWdCom com1;
            public TWdCom com2;
        }

        /// <summary>
        /// WDコミュニケーション設定応答データ
        /// </summary>
        protected struct TWdCommSettingResult
        {
            /// <summary>
            /// Receives only the first three reply bytes through SetResponse; extended carries the
            /// value that WdErrorCode returns.
            /// </summary>
            public WdCommand.TWdHeader wdHeader;       // WDヘッダー
        }

        /// <summary>
        /// EthernetCommIOの通信手順部分に相当する構造体
        /// </summary>
        public struct TWdCom
        {
            /// <summary>
            /// 通信モード
            /// </summary>
            public ComMode comMode;

            /// <summary>
            /// クライアントからの接続数
            /// </summary>
            public byte clientConnection;

            /// <summary>
            /// 待ち受けポート番号
            /// </summary>
            public ushort listenPort;

            /// <summary>
            /// サーバーの切断タイマー
            /// </summary>
            public ushort disconnectTimeForServer;

            /// <summary>
            /// 接続機器のIPアドレス
            /// </summary>
            public uint ipAddressForDevice;

            /// <summary>
            /// 接続機器のポート番号
            /// </summary>
            public ushort portForDevice;

            /// <summary>
            /// 送信元ポート番号
            /// </summary>
            public ushort sourcePort;

            /// <summary>
            /// クライアントの切断タイマー
            /// </summary>
            public ushort disconnectTimeForClient;

            /// <summary>
            /// 接続リトライタイマー
            /// </summary>
            public ushort retryInterval;

            /// <summary>
            /// 送信スピード
            /// </summary>
            public ComSpeed comSpeed;

            /// <summary>
            /// 決定時間 XON_XOFFではないので無視
            /// </summary>
            public uint determinationTime;

            /// <summary>
            /// チェックデータ
            /// </summary>
            public byte checkedData;

            /// <summary>
            /// 制御コード
            /// </summary>
            public BiginningCode biginningCode;

            /// <summary>
            /// 終了コード
            /// </summary>
            public TerminationCode terminationCode;

            /// <summary>
            /// フロー制御
            /// </summary>
            public FlowControl flowControl;

            /// <summary>
            /// 受信タイムアウト
            /// </summary>
            public ushort receiveTimeout;

            /// <summary>
            /// Plain field-by-field assignment with no range checks, so ports and timers reach the
            /// packet exactly as given, without the swap the enclosing class applies to its IP
            /// fields.
            /// </summary>
            public TWdCom(ComMode comMode, byte clientConnection, ushort listenPort, ushort disconnectTimeForServer, uint ipAddressForDevice, ushort portForDevice, ushort sourcePort, ushort disconnectTimeForClient, ushort retryInterval, ComSpeed comSpeed, uint determinationTime, byte checkedData, BiginningCode biginningCode, TerminationCode terminationCode, FlowControl flowControl, ushort receiveTimeout)
            {
                this.comMode = comMode;
                this.clientConnection = clientConnection;
                this.listenPort = listenPort;
                this.disconnectTimeForServer = disconnectTimeForServer;
                this.ipAddressForDevice = ipAddressForDevice;
                this.portForDevice = portForDevice;
                this.sourcePort = sourcePort;
                this.disconnectTimeForClient = disconnectTimeForClient;
                this.retryInterval = retryInterval;
                this.comSpeed = comSpeed;
                // determinationTime is kept here, but GetBytes writes a fixed zero byte in its
                // slot instead of this value.
                this.determinationTime= determinationTime;
                this.checkedData = checkedData;
                this.biginningCode =biginningCode;
                this.terminationCode = terminationCode;
                this.flowControl = flowControl;
                this.receiveTimeout = receiveTimeout;
            }
        }
        #endregion

        #region Variable
        /// <summary>
        /// Built once by the constructor; GetBytes only reads it, so repeated calls produce the
        /// same bytes.
        /// </summary>
        private TWdCommSettingCommand wdCommand;
        /// <summary>
        /// All fields are zero until SetResponse runs, so WdErrorCode reads 0 before any reply is
        /// stored.
        /// </summary>
        private TWdCommSettingResult wdResult;
        #endregion

        #region Constructor
        /// <summary>
        /// コンストラクタ　送信用コマンド用意
        /// </summary>
        /// <param name="macAddress"></param>
        /// <param name="unitName"></param>
        /// <param name="password"></param>
        /// <param name="dhcp"></param>
        /// <param name="ipAddress"></param>
        /// <param name="subnetMask"></param>
        /// <param name="gateway"></param>
        /// <param name="com1"></param>
        /// <param name="com2"></param>
        public WdCommSettingCommand(string macAddress, string unitName, string password, byte dhcp, string ipAddress, string subnetMask, string gateway, TWdCom com1, TWdCom com2)
        {
            // Header
            wdCommand.wdHeader.header = WDCOMMAND_HEAD;
            // The reply must echo this code with bit 0x80 set, which ValidResponse checks.
            wdCommand.wdHeader.command = WdCommandCode.SetWrite;
            // Zero in the request; in the reply the same position carries the error code.
            wdCommand.wdHeader.extended = 0x00;
            // 基幹部設定
            byte[] macAddr = null;
            // ConvMacAddr fills macAddr through its ref parameter rather than returning it.
            EthernetCommon.ConvMacAddr(macAddress, ref macAddr);
            wdCommand.macAddress = macAddr;
            byte[] un = null;
            // The unit name and password are converted to bytes once here, and their lengths
            // decide the final packet size.
            un = EthernetCommon.GetBytes(unitName);
            wdCommand.unitName = un;
            byte[] pw = null;
            pw = EthernetCommon.GetBytes(password);
            wdCommand.password = pw;
            wdCommand.dhcp = dhcp;
            // Each dotted address string goes through ConvIp and then SwapUS32 before storage;
            // WdSearchCommand reads such values back with SwapUS32 followed by ConvIp.
            wdCommand.ipAddress = EthernetCommon.SwapUS32(EthernetCommon.ConvIp(ipAddress));
            wdCommand.subnetMask = EthernetCommon.SwapUS32(EthernetCommon.ConvIp(subnetMask));
            wdCommand.gateway = EthernetCommon.SwapUS32(EthernetCommon.ConvIp(gateway));
            // 通信部設定
            wdCommand.com1 = com1;
            wdCommand.com2 = com2;
        }
        #endregion

        #region Enum
        /// <summary>
        /// WDコミュニケーション設定コマンド　返信エラーコード
        /// </summary>
        public byte WdErrorCode
        {
            // Returns the raw extended byte of the last stored reply; unlike the other WD
            // commands, it is not cast to WdError.
            get { return wdResult.wdHeader.extended; }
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
            // The second byte must be SetWrite with bit 0x80 set (0x51 | 0x80 = 0xD1); the
            // extended byte is not checked here, so an error reply still passes and must be read
            // through WdErrorCode.
            if ((response[0] != WDCOMMAND_HEAD) || (response[1] != (byte)(0x80 | (int)WdCommandCode.SetWrite)))       // 80 ondemand
                return false;            // 正規の返信ではない

            return true;          // 正常
        }
        /// <summary>
        /// 送信用byte配列作成
        /// </summary>
        /// <returns></returns>
        public override byte[] GetBytes()
        {
            // Scratch buffer of WDCOMMAND_MAX_LENGTH bytes, trimmed to the written length at the
            // end; a new array starts zero-filled.
            byte[] wk = new byte[WDCOMMAND_MAX_LENGTH];
            int pos = 0;
            // pos advances after every write and ends up equal to the packet length.
            wk[pos++] = wdCommand.wdHeader.header;
            wk[pos++] = (byte)wdCommand.wdHeader.command;
            wk[pos++] = wdCommand.wdHeader.extended;

            Array.Copy(wdCommand.macAddress, 0, wk, pos, 6);         // MacAddress
            pos += 6;

            // Length-prefixed field: one count byte, then the bytes themselves.
            wk[pos++] = (byte)wdCommand.unitName.Length;
            Array.Copy(wdCommand.unitName, 0, wk, pos, wdCommand.unitName.Length);       // 機器名
            pos += wdCommand.unitName.Length;

            wk[pos++] = (byte)wdCommand.password.Length;
            Array.Copy(wdCommand.password, 0, wk, pos, wdCommand.password.Length);       // パスワード
            pos += wdCommand.password.Length;

            wk[pos++] = wdCommand.dhcp;
            // BitConverter emits the four bytes in the machine's byte order, applied to the value
            // the constructor has already passed through SwapUS32.
            byte[] swap = BitConverter.GetBytes(wdCommand.ipAddress);       // IPアドレス
            Array.Copy(swap, 0, wk, pos, swap.Length);
            pos += swap.Length;

            swap = BitConverter.GetBytes(wdCommand.subnetMask);             // サブネットマスク
            Array.Copy(swap, 0, wk, pos, swap.Length);
            pos += swap.Length;

            swap = BitConverter.GetBytes(wdCommand.gateway);                // ゲートウェイ
            Array.Copy(swap, 0, wk, pos, swap.Length);
            pos += swap.Length;

            // COM1
            wk[pos++] = (byte)wdCommand.com1.comMode;
            // The COM1 block starts with comMode just above; from here its multi-byte fields go
            // straight through BitConverter, and no swap is applied to them anywhere.
            wk[pos++] = wdCommand.com1.clientConnection;
            swap = BitConverter.GetBytes(wdCommand.com1.listenPort);
            Array.Copy(swap, 0, wk, pos, swap.Length);
            pos += swap.Length;
            swap = BitConverter.GetBytes(wdCommand.com1.disconnectTimeForServer);
            Array.Copy(swap, 0, wk, pos, swap.Length);
            pos += swap.Length;
            swap = BitConverter.GetBytes(wdCommand.com1.ipAddressForDevice);
            Array.Copy(swap, 0, wk, pos, swap.Length);
            pos += swap.Length;
            swap = BitConverter.GetBytes(wdCommand.com1.portForDevice);
            Array.Copy(swap, 0, wk, pos, swap.Length);
            pos += swap.Length;
            swap = BitConverter.GetBytes(wdCommand.com1.sourcePort);
            Array.Copy(swap, 0, wk, pos, swap.Length);
            pos += swap.Length;
            swap = BitConverter.GetBytes(wdCommand.com1.disconnectTimeForClient);
            Array.Copy(swap, 0, wk, pos, swap.Length);
            pos += swap.Length;
            swap = BitConverter.GetBytes(wdCommand.com1.retryInterval);
            Array.Copy(swap, 0, wk, pos, swap.Length);
            pos += swap.Length;
            wk[pos++] = (byte)wdCommand.com1.comSpeed;
            // A single zero byte occupies the determinationTime slot; the struct field itself is
            // never serialized.
            wk[pos++] = 0;
            wk[pos++] = wdCommand.com1.checkedData;
            wk[pos++] = (byte)wdCommand.com1.biginningCode;
            wk[pos++] = (byte)wdCommand.com1.terminationCode;
            wk[pos++] = (byte)wdCommand.com1.flowControl;
            swap = BitConverter.GetBytes(wdCommand.com1.receiveTimeout);
            Array.Copy(swap, 0, wk, pos, swap.Length);
            pos += swap.Length;

            // COM2
            wk[pos++] = (byte)wdCommand.com2.comMode;
            // COM2 uses the same 26-byte layout right after COM1, so any change to one block must
            // be mirrored in the other to keep the offsets aligned.
            wk[pos++] = wdCommand.com2.clientConnection;
            swap = BitConverter.GetBytes(wdCommand.com2.listenPort);
            Array.Copy(swap, 0, wk, pos, swap.Length);
            pos += swap.Length;
            swap = BitConverter.GetBytes(wdCommand.com2.disconnectTimeForServer);
            Array.Copy(swap, 0, wk, pos, swap.Length);
            pos += swap.Length;
            swap = BitConverter.GetBytes(wdCommand.com2.ipAddressForDevice);
            Array.Copy(swap, 0, wk, pos, swap.Length);
            pos += swap.Length;
            swap = BitConverter.GetBytes(wdCommand.com2.portForDevice);
            Array.Copy(swap, 0, wk, pos, swap.Length);
            pos += swap.Length;
            swap = BitConverter.GetBytes(wdCommand.com2.sourcePort);
            Array.Copy(swap, 0, wk, pos, swap.Length);
            pos += swap.Length;
            swap = BitConverter.GetBytes(wdCommand.com2.disconnectTimeForClient);
            Array.Copy(swap, 0, wk, pos, swap.Length);
            pos += swap.Length;
            swap = BitConverter.GetBytes(wdCommand.com2.retryInterval);
            Array.Copy(swap, 0, wk, pos, swap.Length);
            pos += swap.Length;
            wk[pos++] = (byte)wdCommand.com2.comSpeed;
            wk[pos++] = 0;
            wk[pos++] = wdCommand.com2.checkedData;
            wk[pos++] = (byte)wdCommand.com2.biginningCode;
            wk[pos++] = (byte)wdCommand.com2.terminationCode;
            wk[pos++] = (byte)wdCommand.com2.flowControl;
            swap = BitConverter.GetBytes(wdCommand.com2.receiveTimeout);
            Array.Copy(swap, 0, wk, pos, swap.Length);
            pos += swap.Length;


            // Trims the buffer to pos; for example, an 8-byte unit name and a 4-byte password give
            // 3+6+1+8+1+4+1+12+26+26 = 88 bytes.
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
            // Indexes 0–2 are read without a length check, so a reply shorter than three bytes
            // throws IndexOutOfRangeException; ValidResponse rejects such replies beforehand.
            wdResult.wdHeader.command = (WdCommand.WdCommandCode)response[1];
            wdResult.wdHeader.extended = response[2];
        }
        #endregion

    }
    #endregion
}
