using System.Collections.Generic;

namespace Common.Xml.Soft
{
    /// <summary>
    /// 特殊仕様ごとの機能制限クラス（SoftConfig.xmlのSpSpec）
    /// </summary>
    public class SpSpec
    {
        /// <summary>仕様コード（ConfigSetting.Specialの値、"01"など）</summary>
        public string Special { get; set; }

        /// <summary>仕様ボタンの表示文字列</summary>
        public string Text { get; set; }

        /// <summary>この仕様で制限される機能のコード</summary>
        public List<string> Code { get; set; } = new List<string>();
    }
}
