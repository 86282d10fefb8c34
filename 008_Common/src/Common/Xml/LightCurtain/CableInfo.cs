/*
 * Keeps the cable choice shared by all channels as three IDs and works out everything else on
 * demand. CableSetting looks the cable ID up through CableSettingXml on each read, and the two
 * aux-name properties search that setting's output lists by number. Equality, hashing and copying
 * use only the three IDs, so the looked-up names never take part in comparison.
 */
using System.Collections.Generic;
using Common.Xml.Cable;

namespace Common.Xml.LightCurtain
{
    /// <summary>
    /// ケーブル情報（全CH共通）
    /// </summary>
    public class CableInfo
    {
        /// <summary>ケーブルID（0 = 未選択）</summary>
        public int CableId { get; set; }

        /// <summary>投光器の補助出力ID</summary>
        public int ProjectorAuxId { get; set; }

        /// <summary>受光器の補助出力ID</summary>
        public int ReceiverAuxId { get; set; }

        /// <summary>ケーブル設定（CableSetting.xmlのケーブルIDのデータ、該当がなければnull）</summary>
        public CableSetting CableSetting
        {
            get { return CableSettingXml.GetCableSettingOf(this.CableId); }
        }

        /// <summary>投光器の補助出力名（該当がなければ空文字）</summary>
        public string ProjectorAuxName
        {
            // A cable ID with no matching setting gives a null list and so an empty name.
            get { return GetAuxName(this.CableSetting == null ? null : this.CableSetting.ProjectorAuxOutputs, this.ProjectorAuxId); }
        }

        /// <summary>受光器の補助出力名（該当がなければ空文字）</summary>
        public string ReceiverAuxName
        {
            get { return GetAuxName(this.CableSetting == null ? null : this.CableSetting.ReceiverAuxOutputs, this.ReceiverAuxId); }
        }

        /// <summary>
        /// 複製する
        /// </summary>
        internal CableInfo Copy()
        {
            // Only int fields are stored, so a shallow copy is enough; CableSetting and the names
            // are recomputed from the IDs.
            return (CableInfo)this.MemberwiseClone();
        }

        /// <summary>
        /// 値で比較する
        /// </summary>
        public override bool Equals(object obj)
        {
            CableInfo other = obj as CableInfo;
            if (other == null) return false;
            return this.CableId == other.CableId
                && this.ProjectorAuxId == other.ProjectorAuxId
                && this.ReceiverAuxId == other.ReceiverAuxId;
        }

        /// <summary>
        /// ハッシュ値を取得する
        /// </summary>
        public override int GetHashCode()
        {
            // The IDs are shifted into different bit ranges and combined with XOR; IDs 1, 2 and 3
            // give 65536 ^ 512 ^ 3 = 66051.
            return (this.CableId << 16) ^ (this.ProjectorAuxId << 8) ^ this.ReceiverAuxId;
        }

        /// <summary>
        /// 補助出力の一覧から補助出力IDの名前を取得する
        /// </summary>
        private static string GetAuxName(List<AuxOutput> auxOutputs, int auxId)
        {
            // Only the first output with a matching No is used; a later duplicate No is ignored.
            AuxOutput aux = auxOutputs == null ? null : auxOutputs.Find(a => a.No == auxId);
            return aux == null ? string.Empty : aux.Name;
        }

        /// <summary>値が等しいかどうか</summary>
        public static bool operator ==(CableInfo a, CableInfo b)
        {
            return InfoCompare.OperatorEquals(a, b);
        }

        /// <summary>値が異なるかどうか</summary>
        public static bool operator !=(CableInfo a, CableInfo b)
        {
            return !InfoCompare.OperatorEquals(a, b);
        }
    }
}
