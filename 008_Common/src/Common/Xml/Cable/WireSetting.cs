namespace Common.Xml.Cable
{
    /// <summary>
    /// ケーブルの線1本分の設定クラス
    /// </summary>
    public class WireSetting
    {
        /// <summary>ピンNo</summary>
        public string PinNo { get; set; }

        /// <summary>線色1（"#RRGGBB"）</summary>
        public string Color1 { get; set; }

        /// <summary>線色2（"#RRGGBB"、単色の線は線色1と同じ）</summary>
        public string Color2 { get; set; }

        /// <summary>線色名</summary>
        public string ColorName { get; set; }

        /// <summary>機能名</summary>
        public string FunctionName { get; set; }

        /// <summary>機能を表示するか</summary>
        public bool FunctionVisible { get; set; }

        /// <summary>機能コード（0x14伝送の入力ステータス）</summary>
        public byte FunctionCode { get; set; }
    }
}
