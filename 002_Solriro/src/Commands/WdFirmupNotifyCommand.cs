/*
 * Builds the firmware-update notification request (command Firm) for the WD unit identified by a
 * MAC address, carrying a user name, password and file name, and reads back the reply header. The
 * constructor converts every string to bytes once. GetBytes lays them out after the header as a
 * 6-byte MAC followed by three length-prefixed fields. A reply that passes ValidResponse goes to
 * SetResponse, after which WdErrorCode reports the result.
 */
using System;

namespace Solriro.Commands
{
    #region EthernetCommIO
    /// <summary>
    /// WDファームアップ通知コマンド
    /// </summary>
    internal class WdFirmupNotifyCommand : WdCommand
    {
        #region Struct
        /// <summary>
        /// WDファームアップ通知データ
        /// </summary>
        protected struct TWdFirmupNotifyCommand
        {
            public WdCommand.TWdHeader wdHeader;       // WDヘッダー

            public byte[] macAddress;             // MACアドレス

            public byte[] userName;               // USER名
            public byte[] password;               // パスワード

            public byte[] fileName;               // ファイル名
        }

        /// <summary>
        /// WDファームアップ通知応答データ
        /// </summary>
        protected struct TWdFirmupNotifyResult
        {
            public WdCommand.TWdHeader wdHeader;       // WDヘッダー
        }
        #endregion

        #region Variable
        private TWdFirmupNotifyCommand wdCommand;
        private TWdFirmupNotifyResult wdResult;
        #endregion

        #region Constructor
        /// <summary>
        /// コンストラクタ　送信用コマンド用意
        /// </summary>
        /// <param name="macAddress"></param>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <param name="fileName"></param>
        public WdFirmupNotifyCommand(string macAddress, string userName, string password, string fileName)
        {
            // Header
            wdCommand.wdHeader.header = WDCOMMAND_HEAD;
            wdCommand.wdHeader.command = WdCommandCode.Firm;
            wdCommand.wdHeader.extended = 0x00;

            // MACアドレス設定
            byte[] macAddr = null;
            // ConvMacAddr returns the address through the ref argument; GetBytes later copies
            // exactly 6 bytes from it.
            EthernetCommon.ConvMacAddr(macAddress, ref macAddr);
            wdCommand.macAddress = macAddr;
            wdCommand.userName = EthernetCommon.GetBytes(userName);
            wdCommand.password = EthernetCommon.GetBytes(password);
            // The file name is sent length-prefixed like the user name and password, so each is
            // limited to lengths one count byte can hold (0–255).
            wdCommand.fileName = EthernetCommon.GetBytes(fileName);
        }
        #endregion

        #region Enum
        /// <summary>
        /// WDファームアップ通知コマンド　返信エラーコード
        /// </summary>
        public WdCommand.WdError WdErrorCode
        {
            // Casts the extended reply byte to WdError; before SetResponse runs the field is zero,
            // so this reads as Success.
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
            // The echoed command must be Firm with bit 0x80 set (0x43 | 0x80 = 0xC3); the error
            // byte is left for WdErrorCode.
            if ((response[0] != WDCOMMAND_HEAD) || (response[1] != (byte)(0x80 | (int)WdCommandCode.Firm)))       // 80 + ondemand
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

            // Copies exactly 6 bytes with no length prefix, so the converted MAC array must hold
            // at least six.
            Array.Copy(wdCommand.macAddress, 0, wk, pos, 6);
            pos += 6;

            wk[pos++] = (byte)wdCommand.userName.Length;
            Array.Copy(wdCommand.userName, 0, wk, pos, wdCommand.userName.Length);
            pos += wdCommand.userName.Length;

            wk[pos++] = (byte)wdCommand.password.Length;
            Array.Copy(wdCommand.password, 0, wk, pos, wdCommand.password.Length);
            pos += wdCommand.password.Length;

            wk[pos++] = (byte)wdCommand.fileName.Length;
            Array.Copy(wdCommand.fileName, 0, wk, pos, wdCommand.fileName.Length);
            pos += wdCommand.fileName.Length;

            // The final length is 12 plus the three field lengths; for example, 5, 8 and 12 bytes
            // give 37.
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
            wdResult.wdHeader.header  = response[0];
            // Indexes 0–2 are read without a length check; pass only a reply that ValidResponse
            // has accepted.
            wdResult.wdHeader.command = (WdCommand.WdCommandCode)response[1];
            wdResult.wdHeader.extended = response[2];
        }
        #endregion

    }
    #endregion
}
