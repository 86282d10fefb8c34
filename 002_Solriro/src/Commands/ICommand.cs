namespace Solriro.Commands
{
    /// <summary>
    /// Each command builds its request with GetBytes, checks a reply with ValidResponse, then
    /// decodes it with SetResponse.
    /// </summary>
    internal interface ICommand
    {
        /// <summary>
        /// 送信用byte配列作成
        /// </summary>
        /// <returns></returns>
        byte[] GetBytes();
        /// <summary>
        /// 受信エンコード
        /// </summary>
        /// <param name="response"></param>
        void SetResponse(byte[] response);
        /// <summary>
        /// 受信したバッファが正規のかどうか判定するメソッド
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        bool ValidResponse(byte[] response);
    } 

}
