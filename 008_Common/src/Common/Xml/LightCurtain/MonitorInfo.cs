/*
 * Holds the external device monitor settings shared by all channels: an EdmSettings on/off value
 * and an allowed response time. Equality, hashing and copying use both values, and == and != go
 * through InfoCompare.OperatorEquals.
 */
namespace Common.Xml.LightCurtain
{
    /// <summary>
    /// 外部デバイスモニタ（EDM）情報（全CH共通）
    /// </summary>
    public class MonitorInfo
    {
        #region 列挙型
        /// <summary>
        /// 外部デバイスモニタ設定
        /// </summary>
        public enum EdmSettings
        {
            /// <summary>無効</summary>
            Disabled = 0,
            /// <summary>無効</summary>
            Invalid = Disabled,
            /// <summary>有効</summary>
            Enabled = 1,
        }
        #endregion

        /// <summary>
        /// コンストラクタ（初期値: 無効、許容応答時間 30）
        /// </summary>
        public MonitorInfo()
        {
            // Invalid and Disabled share the value 0, so either name sets the same state and the
            // two compare equal.
            this.EdmSetting = EdmSettings.Invalid;
            this.LagAllow = 30.0;
        }

        /// <summary>外部デバイスモニタ設定</summary>
        public EdmSettings EdmSetting { get; set; }

        /// <summary>許容応答時間</summary>
        public double LagAllow { get; set; }

        /// <summary>
        /// 複製する
        /// </summary>
        internal MonitorInfo Copy()
        {
            // Both members are value types, so the member-wise copy is complete.
            return (MonitorInfo)this.MemberwiseClone();
        }

        /// <summary>
        /// 値で比較する
        /// </summary>
        public override bool Equals(object obj)
        {
            MonitorInfo other = obj as MonitorInfo;
            if (other == null) return false;
            // LagAllow is compared with exact double equality, so 30.0 and a computed 30.000000001
            // are unequal.
            return this.EdmSetting == other.EdmSetting && this.LagAllow == other.LagAllow;
        }

        /// <summary>
        /// ハッシュ値を取得する
        /// </summary>
        public override int GetHashCode()
        {
            // The hash combines the same two values that Equals uses, so equal monitors hash
            // alike.
            return (int)this.EdmSetting ^ this.LagAllow.GetHashCode();
        }

        /// <summary>値が等しいかどうか</summary>
        public static bool operator ==(MonitorInfo a, MonitorInfo b)
        {
            return InfoCompare.OperatorEquals(a, b);
        }

        /// <summary>値が異なるかどうか</summary>
        public static bool operator !=(MonitorInfo a, MonitorInfo b)
        {
            return !InfoCompare.OperatorEquals(a, b);
        }
    }
}
