/*
 * Builds the MAC-address change request (command Mac). The unit is addressed by its current MAC,
 * credentials follow, then the new MAC and a lot number, and the reply header is decoded for
 * WdErrorCode. Both MAC strings go through EthernetCommon.ConvMacAddr in the constructor and are
 * sent as fixed 6-byte fields, while the lot number fills a fixed 8-byte field. As with the other
 * WD commands, a reply is checked with ValidResponse before SetResponse stores it.
 */
using System;

namespace Solriro.Commands
{
    #region EthernetCommIO
    /// <summary>
    /// WDMAC設定コマンド
    /// </summary>
    internal class WdMacSettingCommand : WdCommand
    {
        #region Struct
        /// <summary>
        /// WDMAC設定データ
        /// </summary>
        protected struct TWdMacSettingCommand
        {
            public WdCommand.TWdHeader wdHeader;    // WDヘッダー

            /// <summary>
            /// Selects the unit whose address is changed; it is placed right after the header.
            /// </summary>
            public byte[] oldMacAddress;            // 旧MACアドレス

            public byte[] userName;                 // USER名
            public byte[] password;                 // パスワード

            public byte[] newMacAddress;            // 新MACアドレス
            /// <summary>
            /// Sent as a fixed 8-byte field with no length prefix; GetBytes truncates or pads it.
            /// </summary>
            public byte[] lotNumber;                // ロット番号
        }

        /// <summary>
        /// WDMAC設定応答データ
        /// </summary>
        protected struct TWdMacSettingResult
        {
            public WdCommand.TWdHeader wdHeader;    // WDヘッダー
        }
        #endregion

        #region Variable
        private TWdMacSettingCommand wdCommand;
        private TWdMacSettingResult wdResult;
        #endregion

        #region Constructor
        /// <summary>
        /// コンストラクタ　送信用コマンド用意
        /// </summary>
        /// <param name="oldMacAddress"></param>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <param name="newMacAddress"></param>
        /// <param name="lotNumber"></param>
        public WdMacSettingCommand(string oldMacAddress, string userName, string password, string newMacAddress, string lotNumber)
        {
            // Header
            wdCommand.wdHeader.header = WDCOMMAND_HEAD;
            wdCommand.wdHeader.command = WdCommandCode.Mac;
            wdCommand.wdHeader.extended = 0x00;

            // 旧MACアドレス設定
            byte[] oldMacAddr = null;
            // Old and new addresses are converted the same way, and each result must hold at least
            // 6 bytes for GetBytes.
            EthernetCommon.ConvMacAddr(oldMacAddress, ref oldMacAddr);
            wdCommand.oldMacAddress = oldMacAddr;
            wdCommand.userName = EthernetCommon.GetBytes(userName);
            wdCommand.password = EthernetCommon.GetBytes(password);
            byte[] newMacAddr = null;
            EthernetCommon.ConvMacAddr(newMacAddress, ref newMacAddr);
            wdCommand.newMacAddress = newMacAddr;
            wdCommand.lotNumber = EthernetCommon.GetBytes(lotNumber);
        }
        #endregion

        #region Enum
        /// <summary>
        /// WDMAC設定コマンド　返信エラーコード
        /// </summary>
        public WdCommand.WdError WdErrorCode
        {
            // Casts the extended reply byte to WdError; it reads as Success until a reply is
            // stored.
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
            // The echoed command must be Mac with bit 0x80 set (0x42 | 0x80 = 0xC2).
            if ((response[0] != WDCOMMAND_HEAD) || (response[1] != (byte)(0x80 | (int)WdCommandCode.Mac)))       // 80 + ondemand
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

            Array.Copy(wdCommand.oldMacAddress, 0, wk, pos, 6);
            pos += 6;

            // User name and password are length-prefixed with a single byte, so each is limited to
            // 255 bytes.
            wk[pos++] = (byte)wdCommand.userName.Length;
            Array.Copy(wdCommand.userName, 0, wk, pos, wdCommand.userName.Length);
            pos += wdCommand.userName.Length;

            wk[pos++] = (byte)wdCommand.password.Length;
            Array.Copy(wdCommand.password, 0, wk, pos, wdCommand.password.Length);
            pos += wdCommand.password.Length;

            // The new MAC follows the credentials directly, with no length byte.
            Array.Copy(wdCommand.newMacAddress, 0, wk, pos, 6);
            pos += 6;

            // Copies at most 8 bytes but always advances pos by 8: a 5-byte lot number is followed
            // by 3 zero bytes from the fresh buffer, and a 10-byte one loses its last 2 bytes.
            Array.Copy(wdCommand.lotNumber, 0, wk, pos, Math.Min(wdCommand.lotNumber.Length, 8));
            pos += 8;

            // The final length is 25 plus the user name and password lengths; for example, 4 and 6
            // give 35.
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
            // Reads bytes 0–2 only; a shorter array throws, so validate it first.
            wdResult.wdHeader.command = (WdCommand.WdCommandCode)response[1];
            wdResult.wdHeader.extended = response[2];
        }
        #endregion
    }
    #endregion
}
