using System.Collections.Generic;

namespace Common.ReadOnlyXml.Config
{
    /// <summary>
    /// ｿﾌﾄﾊﾞｰｼﾞｮﾝごとの機能制限クラス（SoftConfig.xmlのVersionLimit）
    /// </summary>
    public class VersionLimit
    {
        /// <summary>
        /// バージョンを比べる対象
        /// </summary>
        public enum VersionLimitTargetTypes
        {
            /// <summary>投光器・受光器（PJ/RM-SF）</summary>
            Ch,
            /// <summary>インタフェースユニット（IF-SF）</summary>
            IF,
        }

        /// <summary>対象</summary>
        public VersionLimitTargetTypes Target { get; set; }

        /// <summary>制限するバージョン</summary>
        public string Version { get; set; }

        /// <summary>このバージョンで制限される機能のコード</summary>
        public List<string> Code { get; set; } = new List<string>();
    }
}
