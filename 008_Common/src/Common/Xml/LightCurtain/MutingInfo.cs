/*
 * Holds the muting values shared by all channels plus one MutingSetting per channel, and gives
 * them deep copy and value equality. Copy clones the shared values and rebuilds the channel list
 * from each MutingSetting.Copy, so the copy gets its own MutingSetting objects. Equals compares
 * the shared values and then the channel list through MutingSetting.ValueEquals. The == and !=
 * operators route through InfoCompare.OperatorEquals.
 */
using System.Collections.Generic;

namespace Common.Xml.LightCurtain
{
    /// <summary>
    /// ミューティング情報（全CH共通の設定とCHごとの設定）
    /// </summary>
    public class MutingInfo
    {
        #region 列挙型
        /// <summary>
        /// 断線検出設定
        /// </summary>
        public enum BreakWireDetections
        {
            /// <summary>無効</summary>
            Disabled = 0,
            /// <summary>無効</summary>
            Invalid = Disabled,
            /// <summary>有効</summary>
            Enabled = 1,
        }

        /// <summary>
        /// ミューティングオーバーライド設定
        /// </summary>
        public enum OverrideSettings
        {
            /// <summary>無効</summary>
            Disabled = 0,
            /// <summary>有効</summary>
            Enabled = 1,
            /// <summary>有効</summary>
            Valid = Enabled,
        }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ（初期値: 断線検出 無効、オーバーライド 有効 60秒）
        /// </summary>
        public MutingInfo()
        {
            // Starts with no channels; SettingDataXml adds one MutingSetting per configured
            // channel when it initializes a set.
            this.Settings = new List<MutingSetting>();
            this.BreakWireDetection = BreakWireDetections.Invalid;
            this.OverrideSetting = OverrideSettings.Valid;
            this.OverrideTime = 60.0;
        }
        #endregion

        #region プロパティ
        /// <summary>CHごとのミューティング設定</summary>
        public List<MutingSetting> Settings { get; set; }

        /// <summary>断線検出設定</summary>
        public BreakWireDetections BreakWireDetection { get; set; }

        /// <summary>オーバーライド設定</summary>
        public OverrideSettings OverrideSetting { get; set; }

        /// <summary>オーバーライド時間（秒）</summary>
        public double OverrideTime { get; set; }
        #endregion

        #region メソッド
        /// <summary>
        /// 複製する
        /// </summary>
        internal MutingInfo Copy()
        {
            // MemberwiseClone copies the enum and double values, but Settings would still point to
            // the same list, so it is replaced on the next line.
            MutingInfo copy = (MutingInfo)this.MemberwiseClone();
            copy.Settings = InfoCompare.CopyList(this.Settings, s => s.Copy());
            return copy;
        }

        /// <summary>
        /// 値で比較する
        /// </summary>
        public override bool Equals(object obj)
        {
            MutingInfo other = obj as MutingInfo;
            if (other == null) return false;
            // OverrideTime uses exact double equality. Values that go through a .slc file keep
            // equality because they are written with the round-trip "R" format.
            return this.BreakWireDetection == other.BreakWireDetection
                && this.OverrideSetting == other.OverrideSetting
                && this.OverrideTime == other.OverrideTime
                && InfoCompare.ListEquals(this.Settings, other.Settings, (a, b) => a.ValueEquals(b));
        }

        /// <summary>
        /// ハッシュ値を取得する
        /// </summary>
        public override int GetHashCode()
        {
            // Uses only the channel count and OverrideTime, which is a subset of what Equals
            // compares.
            return (this.Settings == null ? 0 : this.Settings.Count) ^ this.OverrideTime.GetHashCode();
        }

        /// <summary>値が等しいかどうか</summary>
        public static bool operator ==(MutingInfo a, MutingInfo b)
        {
            // Both operators delegate to InfoCompare.OperatorEquals, so == and != share one
            // comparison.
            return InfoCompare.OperatorEquals(a, b);
        }

        /// <summary>値が異なるかどうか</summary>
        public static bool operator !=(MutingInfo a, MutingInfo b)
        {
            return !InfoCompare.OperatorEquals(a, b);
        }
        #endregion
    }
}
