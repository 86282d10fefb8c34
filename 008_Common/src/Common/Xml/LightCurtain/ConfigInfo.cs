/*
 * Holds one ConfigSetting per channel and gives the list value semantics. Copy deep-copies each
 * setting and keeps every ConfigId, while Equals, == and != compare the settings in order by their
 * own Equals, which ignores ConfigId.
 */
using System.Collections.Generic;

namespace Common.Xml.LightCurtain
{
    /// <summary>
    /// 光カーテン基本情報（CHごとの構成）
    /// </summary>
    public class ConfigInfo
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ConfigInfo()
        {
            this.Settings = new List<ConfigSetting>();
        }

        /// <summary>CHごとの構成（要素数 = CH数）</summary>
        public List<ConfigSetting> Settings { get; set; }

        /// <summary>
        /// 複製する
        /// </summary>
        /// <returns>複製</returns>
        public ConfigInfo Copy()
        {
            ConfigInfo copy = new ConfigInfo();
            // ConfigSetting.Copy keeps ConfigId, so a copied channel can still be matched to its
            // original by ID.
            copy.Settings = InfoCompare.CopyList(this.Settings, s => s.Copy());
            return copy;
        }

        /// <summary>
        /// 値で比較する
        /// </summary>
        public override bool Equals(object obj)
        {
            ConfigInfo other = obj as ConfigInfo;
            if (other == null) return false;
            // Order matters: the same channels in another order compare unequal.
            return InfoCompare.ListEquals(this.Settings, other.Settings, (a, b) => a.Equals(b));
        }

        /// <summary>
        /// ハッシュ値を取得する
        /// </summary>
        public override int GetHashCode()
        {
            // Hashing only the channel count keeps equal objects at equal hashes.
            return this.Settings == null ? 0 : this.Settings.Count;
        }

        /// <summary>値が等しいかどうか</summary>
        public static bool operator ==(ConfigInfo a, ConfigInfo b)
        {
            return InfoCompare.OperatorEquals(a, b);
        }

        /// <summary>値が異なるかどうか</summary>
        public static bool operator !=(ConfigInfo a, ConfigInfo b)
        {
            return !InfoCompare.OperatorEquals(a, b);
        }
    }
}
