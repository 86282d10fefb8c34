using System.IO;
using System.Reflection;

namespace Solriro
{
    /// <summary>
    /// Solriro アセンブリに埋め込んだリソースを取り出す。
    /// </summary>
    internal static class SolriroResource
    {
        /// <summary>
        /// 機器カタログ (Units.xml) のリソース名
        /// </summary>
        private const string UNITS_XML = "Solriro.Resources.Units.xml";

        /// <summary>
        /// 機器カタログ (Units.xml) のストリームを取得する。
        /// </summary>
        /// <returns>XMLのストリーム。リソースが無い場合は null</returns>
        public static Stream GetUnitsXmlStream()
        {
            return Assembly.GetExecutingAssembly().GetManifestResourceStream(UNITS_XML);
        }
    }
}
