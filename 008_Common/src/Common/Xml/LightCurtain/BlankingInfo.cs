/*
 * Wraps the per-channel list of BlankingSetting objects and gives it value semantics. Copy
 * deep-copies every setting through InfoCompare.CopyList, and Equals, == and != compare the
 * settings element by element through InfoCompare.
 */
using System.Collections.Generic;

namespace Common.Xml.LightCurtain
{
    /// <summary>
    /// ブランキング情報（CHごとの設定）
    /// </summary>
    public class BlankingInfo
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public BlankingInfo()
        {
            this.Settings = new List<BlankingSetting>();
        }

        /// <summary>CHごとのブランキング設定</summary>
        public List<BlankingSetting> Settings { get; set; }

        /// <summary>
        /// 複製する
        /// </summary>
        internal BlankingInfo Copy()
        {
            BlankingInfo copy = new BlankingInfo();
            // A null Settings list comes back as an empty list, so a copy never has null Settings.
            copy.Settings = InfoCompare.CopyList(this.Settings, s => s.Copy());
            return copy;
        }

        /// <summary>
        /// 値で比較する
        /// </summary>
        public override bool Equals(object obj)
        {
            BlankingInfo other = obj as BlankingInfo;
            if (other == null) return false;
            // Equal lists need the same count and order; a null element matches only another null
            // element.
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
        public static bool operator ==(BlankingInfo a, BlankingInfo b)
        {
            return InfoCompare.OperatorEquals(a, b);
        }

        /// <summary>値が異なるかどうか</summary>
        public static bool operator !=(BlankingInfo a, BlankingInfo b)
        {
            return !InfoCompare.OperatorEquals(a, b);
        }
    }
}
