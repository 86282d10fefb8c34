namespace Common.Xml.Error
{
    /// <summary>
    /// エラーの原因と対処1件分のクラス
    /// </summary>
    public class ErrorDetail
    {
        /// <summary>原因</summary>
        public string Cause { get; set; }

        /// <summary>対処</summary>
        public string How { get; set; }
    }
}
