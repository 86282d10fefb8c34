using System.Collections.Generic;

namespace Common.Xml.Error
{
    /// <summary>
    /// エラー情報（ErrorMaster.xmlの1エラー分）クラス
    /// </summary>
    public class ErrorMaster
    {
        /// <summary>エラーコード（ロックアウトコードの10進文字列）</summary>
        public string Code { get; set; }

        /// <summary>対象（"toko"：投光器、"juko"：受光器）</summary>
        public string Target { get; set; }

        /// <summary>表示コード（機器のデジタル表示）</summary>
        public string DisplayCode { get; set; }

        /// <summary>内容</summary>
        public string Content { get; set; }

        /// <summary>原因と対処の一覧</summary>
        public List<ErrorDetail> Details { get; set; } = new List<ErrorDetail>();
    }
}
