using System.Resources;

namespace Common.Util
{
    /// <summary>
    /// リソース文字列の取得（キーを番号から組み立てる）
    /// </summary>
    public static class ResourceUtil
    {
        /// <summary>Common.Properties.Resources と同じリソース</summary>
        private static readonly ResourceManager resourceManager =
            new ResourceManager("Common.Properties.Resources", typeof(ResourceUtil).Assembly);

        /// <summary>
        /// キー「画面_種別_番号(5桁)」の文字列を取得する（現在のUIカルチャ）
        /// </summary>
        /// <param name="screen">画面（例: "CM0000"）</param>
        /// <param name="kind">種別（例: "00"）</param>
        /// <param name="no">番号</param>
        /// <returns>文字列（キーがなければnull）</returns>
        public static string GetString(string screen, string kind, int no)
        {
            return resourceManager.GetString(string.Format("{0}_{1}_{2:D5}", screen, kind, no));
        }

        /// <summary>
        /// キー「画面_種別_(基準番号+インデックス)」の文字列を取得する
        /// </summary>
        /// <param name="screen">画面（例: "CM0000"）</param>
        /// <param name="kind">種別（例: "00"）</param>
        /// <param name="index">基準番号からのずれ</param>
        /// <param name="baseNo">基準番号</param>
        /// <returns>文字列（キーがなければnull）</returns>
        public static string GetString(string screen, string kind, int index, int baseNo)
        {
            return GetString(screen, kind, baseNo + index);
        }
    }
}
