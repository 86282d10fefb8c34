/*
 * Shared base for WD command packets. It fixes the header constant, the command codes, the error
 * and mode enumerations, and the three-byte header layout that each subclass places at the start
 * of its request and reads back from the reply. Subclasses implement the ICommand trio: GetBytes,
 * ValidResponse and SetResponse.
 */
using System;

namespace Solriro.Commands
{
#region WD
    internal abstract class WdCommand : ICommand
    {
        #region Enum
        /// <summary>
        /// WDコマンド
        /// </summary>
        protected enum WdCommandCode : byte
        {
            /// <summary>
            /// Implicitly 0; the request codes start at 0x40, and the subclasses' ValidResponse
            /// expects replies to echo the code with 0x80 added, e.g. Search 0x40 comes back as
            /// 0xC0.
            /// </summary>
            None,
            Search = 0x40,                      // 検索コマンド
            Ip = 0x41,                          // IP設定コマンド
            Mac = 0x42,                         // MAC設定コマンド
            Firm = 0x43,                        // ファームUP通知コマンド
            SetRead = 0x50,                     // コミュニケーション設定リードコマンド
            SetWrite = 0x51,                    // コミュニケーション設定ライトコマンド
            SetReadV101 = 0x52,                 // コミュニケーション設定リードコマンドWD自動検出仕様 V1.01
            SetWriteV101 = 0x53                 // コミュニケーション設定ライトコマンドWD自動検出仕様 V1.01
        }

        /// <summary>
        /// WD動作モード
        /// </summary>
        public enum ConnectMode : int
        {
            Stop = 0x00,
            Run = 0x01,
            Init = 0x02,
            Hard = 0x03,
            Soft = 0x04,
            Test = 0x05
        }

        /// <summary>
        /// WDコマンド　返信エラーコード
        /// </summary>
        public enum WdError : byte
        {
            /// <summary>
            /// The firmware, IP, MAC and search commands cast the extended reply byte to this type
            /// in their WdErrorCode.
            /// </summary>
            Success = 0x00,        // 正常終了
            Format = 0x01,         // 受信フォーマット不正
            UserPassword = 0x02,   // ユーザー名またはパスワード不正
            Mode = 0x03,           // 実行対象WDのモード不正による要求未受理
            FromWrite = 0x04,      // FROM書込み完了要求拒否
            MacAddress = 0x05,     // MACアドレス不正
            ResponseBusy = 0x06    // 返信不可
        }
        #endregion

        #region Struct
        /// <summary>
        /// WDヘッダー
        /// </summary>
        protected struct TWdHeader
        {
            public byte header;                     // WDヘッダー
            public WdCommandCode command;           // オプション
            public byte extended;                   // エラー返信
        }
        #endregion

        #region Variable
        /// <summary>
        /// First byte of every request; each subclass's ValidResponse requires the reply's first
        /// byte to match it.
        /// </summary>
        protected const byte WDCOMMAND_HEAD = 0x88;
        /// <summary>
        /// Size of the scratch buffer that subclasses allocate in GetBytes before trimming; the
        /// variable-length fields must fit within it.
        /// </summary>
        protected const uint WDCOMMAND_MAX_LENGTH = 1500;
        /// <summary>
        /// Minimum reply length needed to read header bytes 0–2.
        /// </summary>
        protected const uint WDCOMMAND_HEADER_LENGTH = 3;
        #endregion
        #region Abstract
        /// <summary>
        /// 送信用byte配列作成
        /// </summary>
        /// <returns></returns>
        public abstract byte[] GetBytes();
        /// <summary>
        /// 受信エンコード
        /// </summary>
        /// <param name="response"></param>
        public abstract void SetResponse(byte[] response);
        /// <summary>
        /// 受信したバッファが正規のかどうか判定するメソッド
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        public abstract bool ValidResponse(byte[] response);
        #endregion
    }
  #endregion
}
