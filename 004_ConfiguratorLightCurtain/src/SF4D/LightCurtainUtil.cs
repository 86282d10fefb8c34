/*
 * Static helpers shared by the light-curtain screens: a region check for inch display, two
 * settable flags, a lamp-list sort, and a lookup from a pitch-type letter to the pitch and
 * half-pitch in millimetres.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Common.Xml.LightCurtain;

namespace SF4D
{
    /// <summary>
    /// ﾗｲﾄｶｰﾃﾝの設定画面で共通に使うﾕｰﾃｨﾘﾃｨｸﾗｽです。
    /// </summary>
    public static class LightCurtainUtil
    {
        #region 列挙型
        /// <summary>
        /// 表示灯ﾌﾟﾚﾋﾞｭｰの表示状態
        /// </summary>
        public enum IndicatorLightDisplayList
        {
            /// <summary>
            /// 赤点灯 (ﾌｧｲﾙを開いた直後の初期表示)
            /// </summary>
            RedOn = 0,
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// 距離をinchで表示する必要があるか(ﾒｰﾄﾙ法を使わない地域のときtrue)を取得します。
        /// </summary>
        public static bool IsInchVisible
        {
            get
            {
                // RegionInfo.CurrentRegion is read on every get and nothing is cached, so a change
                // of the user's region shows up on the next read; metric regions give false.
                return !RegionInfo.CurrentRegion.IsMetric;
            }
        }

        /// <summary>
        /// 開発者ﾓｰﾄﾞ(開発者用のﾀﾌﾞ・表示を出す)か。初期値はfalse。
        /// </summary>
        public static bool IsDeveloperMode { get; set; }

        /// <summary>
        /// 表示灯ﾌﾟﾚﾋﾞｭｰの表示状態
        /// </summary>
        public static IndicatorLightDisplayList IndicatorLightDisplayState { get; set; }
        #endregion

        #region 表示灯
        /// <summary>
        /// 表示灯の設定を状態・色・点灯/点滅の順に並べ替えた新しいﾘｽﾄを返します。
        /// (設定値の比較・一覧表示を登録順に左右されないようにする)
        /// </summary>
        /// <param name="lamps">表示灯の設定</param>
        /// <returns>並べ替えたﾘｽﾄ</returns>
        public static List<LampDetail> LampSort(List<LampDetail> lamps)
        {
            // OrderBy and ThenBy are stable sorts, so lamps equal in State, Color and Light keep
            // their input order; a new list is built and the input list is left as it was.
            return lamps.OrderBy(lamp => lamp.State)
                        .ThenBy(lamp => lamp.Color)
                        .ThenBy(lamp => lamp.Light)
                        .ToList();
        }
        #endregion

        #region 光軸ﾋﾟｯﾁ
        /// <summary>
        /// ﾋﾟｯﾁ種別の光軸ﾋﾟｯﾁ(mm)を取得します。
        /// F:指検出 10mm、H:手検出 20mm、A:腕検出 40mm。不明な種別は0。
        /// </summary>
        /// <param name="pitchType">ﾋﾟｯﾁ種別("F"/"H"/"A")</param>
        /// <returns>光軸ﾋﾟｯﾁ(mm)</returns>
        public static int GetPitchSize(string pitchType)
        {
            // Matching is exact and case-sensitive: "f", an empty string, null or any other value
            // falls to default and yields 0.
            switch (pitchType)
            {
                case "F":
                    return 10;
                case "H":
                    return 20;
                case "A":
                    return 40;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// 検出高さの端から最初の光軸までの距離(mm)を取得します。
        /// 検出高さは光軸数×ﾋﾟｯﾁで、光軸はその中央に並ぶため、ﾋﾟｯﾁの半分になります。
        /// </summary>
        /// <param name="pitchType">ﾋﾟｯﾁ種別("F"/"H"/"A")</param>
        /// <returns>最初の光軸までの距離(mm)</returns>
        public static int GetFirstAxisDistance(string pitchType)
        {
            // Integer division of the pitch: "F" gives 10/2 = 5, "H" gives 10, "A" gives 20, and
            // an unknown type gives 0/2 = 0.
            return GetPitchSize(pitchType) / 2;
        }
        #endregion
    }
}
