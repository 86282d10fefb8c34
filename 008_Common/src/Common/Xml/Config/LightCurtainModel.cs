using System.Collections.Generic;

namespace Common.Xml.Config
{
    /// <summary>
    /// ライトカーテンのモデル（シリーズ・ピッチ種別ごとの光軸数）クラス
    /// </summary>
    public class LightCurtainModel
    {
        /// <summary>シリーズ名（"SF4D"）</summary>
        public string SeriesName { get; set; }

        /// <summary>ピッチ種別（"F", "H", "A"）</summary>
        public string PitchType { get; set; }

        /// <summary>選択できる光軸数（最大19個）</summary>
        public List<int> BeamCountList { get; set; } = new List<int>();
    }
}
