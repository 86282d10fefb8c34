/*
 * Describes one channel's model as series, pitch type, beam count and special code, and builds the
 * part number from them. Each new instance draws a fresh ConfigId from a static counter, but Copy
 * keeps the ID. The ID therefore follows a channel through edits, while Equals and GetHashCode
 * look only at the four model values.
 */
using System.Threading;

namespace Common.Xml.LightCurtain
{
    /// <summary>
    /// 光カーテン基本情報（1CH分の構成）
    /// </summary>
    public class ConfigSetting
    {
        #region フィールド
        /// <summary>採番済みのコンフィグID</summary>
        private static int lastConfigId = 0;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ConfigSetting()
        {
            // Interlocked.Increment keeps IDs distinct across threads; the first instance in the
            // process gets 1, the next 2, and so on.
            this.ConfigId = Interlocked.Increment(ref lastConfigId);
            this.SeriesName = string.Empty;
            this.PitchType = string.Empty;
            this.Special = string.Empty;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="seriesName">シリーズ名（機種コードの先頭4文字）</param>
        /// <param name="pitchType">ピッチタイプ</param>
        /// <param name="beamCount">光軸数</param>
        /// <param name="special">仕様（機種コードの5～6文字目）</param>
        public ConfigSetting(string seriesName, string pitchType, int beamCount, string special)
            : this()
        {
            // Chaining to this() assigns the ConfigId first; null arguments are stored as given
            // and are not replaced by empty strings.
            this.SeriesName = seriesName;
            this.PitchType = pitchType;
            this.BeamCount = beamCount;
            this.Special = special;
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// コンフィグID（CHの編集・追加・削除を通して同じCHを識別する。値比較には含めない）
        /// </summary>
        public int ConfigId { get; private set; }

        /// <summary>シリーズ名（"SF4D"）</summary>
        public string SeriesName { get; set; }

        /// <summary>ピッチタイプ（"F"/"H"/"A"）</summary>
        public string PitchType { get; set; }

        /// <summary>光軸数</summary>
        public int BeamCount { get; set; }

        /// <summary>仕様（"00"が標準）</summary>
        public string Special { get; set; }

        /// <summary>
        /// 品番（例: SF4D-F15、仕様が標準以外なら SF4D-F15-01）
        /// </summary>
        public string PartNo
        {
            get
            {
                // A null SeriesName or PitchType concatenates as empty, so the hyphen is still
                // present.
                string partNo = this.SeriesName + "-" + this.PitchType + this.BeamCount;
                // A null or empty special code also adds no suffix.
                if (!string.IsNullOrEmpty(this.Special) && this.Special != "00")
                {
                    partNo += "-" + this.Special;
                }
                return partNo;
            }
        }
        #endregion

        #region メソッド
        /// <summary>
        /// 複製する（コンフィグIDも引き継ぐ）
        /// </summary>
        /// <returns>複製</returns>
        internal ConfigSetting Copy()
        {
            // MemberwiseClone copies ConfigId along with the strings, so the copy can be matched
            // to its source; the strings are shared references.
            ConfigSetting copy = (ConfigSetting)this.MemberwiseClone();
            return copy;
        }

        /// <summary>
        /// 値で比較する（コンフィグIDは比較しない）
        /// </summary>
        public override bool Equals(object obj)
        {
            ConfigSetting other = obj as ConfigSetting;
            if (other == null) return false;
            // String comparison is ordinal and case-sensitive, so pitch f and pitch F differ.
            return this.SeriesName == other.SeriesName
                && this.PitchType == other.PitchType
                && this.BeamCount == other.BeamCount
                && this.Special == other.Special;
        }

        /// <summary>
        /// ハッシュ値を取得する
        /// </summary>
        public override int GetHashCode()
        {
            // Joining with slashes keeps series A with pitch BC distinct from series AB with pitch
            // C before hashing; BeamCount is then mixed in by XOR.
            return (this.SeriesName + "/" + this.PitchType + "/" + this.Special).GetHashCode() ^ this.BeamCount;
        }

        /// <summary>値が等しいかどうか</summary>
        public static bool operator ==(ConfigSetting a, ConfigSetting b)
        {
            return InfoCompare.OperatorEquals(a, b);
        }

        /// <summary>値が異なるかどうか</summary>
        public static bool operator !=(ConfigSetting a, ConfigSetting b)
        {
            return !InfoCompare.OperatorEquals(a, b);
        }
        #endregion
    }
}
