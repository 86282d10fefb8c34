/*
 * Holds one LampSetting per channel and gives the list value semantics through InfoCompare. Copy
 * deep-copies every channel's projector and receiver lamp lists, and Equals, == and != compare the
 * channels in order via LampSetting.ValueEquals.
 */
using System.Collections.Generic;

namespace Common.Xml.LightCurtain
{
    /// <summary>
    /// 表示灯情報（CHごとの設定）
    /// </summary>
    public class LampInfo
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public LampInfo()
        {
            this.Settings = new List<LampSetting>();
        }

        /// <summary>CHごとの表示灯設定</summary>
        public List<LampSetting> Settings { get; set; }

        /// <summary>
        /// 複製する
        /// </summary>
        internal LampInfo Copy()
        {
            LampInfo copy = new LampInfo();
            // A null Settings list is copied as an empty list.
            copy.Settings = InfoCompare.CopyList(this.Settings, s => s.Copy());
            return copy;
        }

        /// <summary>
        /// 値で比較する
        /// </summary>
        public override bool Equals(object obj)
        {
            LampInfo other = obj as LampInfo;
            if (other == null) return false;
            // Channel order matters, and each channel compares its lamp lists element by element.
            return InfoCompare.ListEquals(this.Settings, other.Settings, (a, b) => a.ValueEquals(b));
        }

        /// <summary>
        /// ハッシュ値を取得する
        /// </summary>
        public override int GetHashCode()
        {
            // Only the count is hashed, which agrees with Equals because equal lists always have
            // equal counts.
            return this.Settings == null ? 0 : this.Settings.Count;
        }

        /// <summary>値が等しいかどうか</summary>
        public static bool operator ==(LampInfo a, LampInfo b)
        {
            return InfoCompare.OperatorEquals(a, b);
        }

        /// <summary>値が異なるかどうか</summary>
        public static bool operator !=(LampInfo a, LampInfo b)
        {
            return !InfoCompare.OperatorEquals(a, b);
        }
    }
}
