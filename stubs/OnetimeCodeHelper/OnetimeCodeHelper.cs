// 代替品 (stand-in): メーカーのワンタイムコードライブラリ (Solriro.Utility.OnetimeCodeHelper) の代わり。
// 本物はパスワード初期化 (P4002PasswordInit) とコピープロテクト解除 (P4002CopyProtectInit) で、
// 機器のコードから作るリクエストコードと、メーカーが発行するイニシャライズコードを扱う。
// 発行の計算とその鍵はメーカーの秘密で、このリポジトリには無い。
// そのため、リクエストコードは入力から決まる独自の計算 (SHA-256 を英数字にしたもの) で作り、
// イニシャライズコードはどれも受け付けない (ValidInitCode は常に false)。
// どんなコードでも通すと、誰でもパスワードやコピープロテクトを解除できてしまうため。
// 鍵や発行ツールは作らない。
using System;
using System.Security.Cryptography;
using System.Text;

namespace Solriro.Utility
{
    /// <summary>
    /// ワンタイムコード (リクエストコード・イニシャライズコード) を扱う。
    /// </summary>
    public class OnetimeCodeHelper
    {
        /// <summary>
        /// コードに使う文字 (数字と英大文字)
        /// </summary>
        private const string CODE_CHARS = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";

        /// <summary>
        /// プロテクトコードとシリアル番号からリクエストコードを作る。同じ入力からは同じコードになる。
        /// </summary>
        /// <param name="protectCode">機器のプロテクトコード</param>
        /// <param name="serialNo">機器のシリアル番号</param>
        /// <param name="length">リクエストコードの桁数</param>
        /// <returns>数字と英大文字で length 桁のリクエストコード</returns>
        public string GetRequestCode(string protectCode, string serialNo, int length)
        {
            byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes((protectCode ?? string.Empty) + "|" + (serialNo ?? string.Empty)));
            StringBuilder code = new StringBuilder();
            for (int i = 0; i < length; i++)
            {
                code.Append(CODE_CHARS[hash[i % hash.Length] % CODE_CHARS.Length]);
            }
            return code.ToString();
        }

        /// <summary>
        /// イニシャライズコードを検証する。
        /// 代替品のため、メーカーの計算が無く、どのコードも受け付けない。
        /// </summary>
        /// <param name="protectCode">機器のプロテクトコード</param>
        /// <param name="serialNo">機器のシリアル番号</param>
        /// <param name="requestCodeLength">リクエストコードの桁数</param>
        /// <param name="validDays">コードの有効日数</param>
        /// <param name="productId">商品ID</param>
        /// <param name="initCode">入力されたイニシャライズコード</param>
        /// <returns>常に false (不正なコード)</returns>
        public bool ValidInitCode(string protectCode, string serialNo, int requestCodeLength, int validDays, int productId, string initCode)
        {
            return false;
        }
    }
}
