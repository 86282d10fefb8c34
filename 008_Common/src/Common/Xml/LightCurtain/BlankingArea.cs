/*
 * Describes one blanking range of beam axes, inclusive at both ends and numbered from 1, plus the
 * floating-blanking parameters. GetAreaData turns per-axis flags into areas through
 * MutingArea.GetAreaData. Copy and ValueEquals back the copy and compare helpers of the settings
 * classes, and Contains lets BlankingSetting map areas back to per-axis flags.
 */
using System.Collections.Generic;

namespace Common.Xml.LightCurtain
{
    /// <summary>
    /// ブランキングエリア（固定または浮動の光軸範囲）
    /// </summary>
    public class BlankingArea
    {
        /// <summary>開始光軸（1始まり）</summary>
        public int StartBeamAxis { get; set; }

        /// <summary>終了光軸（1始まり）</summary>
        public int EndBeamAxis { get; set; }

        /// <summary>設定番号（浮動ブランキングの詳細設定の番号）</summary>
        public int SettingNo { get; set; }

        /// <summary>浮動ブランキングの最小光軸数</summary>
        public int MinBeamAxis { get; set; }

        /// <summary>浮動ブランキングの最大光軸数</summary>
        public int MaxBeamAxis { get; set; }

        /// <summary>浮動ブランキングの連続・不連続</summary>
        public int Mode { get; set; }

        /// <summary>
        /// 光軸ごとのフラグからエリアを作成する
        /// <para>0以外のフラグが連続する範囲を1つのエリアとする（設定番号等は設定しない）</para>
        /// </summary>
        /// <param name="nowFlags">光軸ごとのフラグ（要素0が光軸1）</param>
        /// <returns>エリアの一覧</returns>
        public static List<BlankingArea> GetAreaData(byte[] nowFlags)
        {
            List<BlankingArea> areaList = new List<BlankingArea>();
            foreach (MutingArea area in MutingArea.GetAreaData(nowFlags))
            {
                // Only the range is taken from each MutingArea; SettingNo, MinBeamAxis,
                // MaxBeamAxis and Mode stay 0.
                areaList.Add(new BlankingArea { StartBeamAxis = area.Start, EndBeamAxis = area.End });
            }
            return areaList;
        }

        /// <summary>
        /// 複製する
        /// </summary>
        internal BlankingArea Copy()
        {
            // Every field is an int, so the shallow copy is complete.
            return (BlankingArea)this.MemberwiseClone();
        }

        /// <summary>
        /// 値で比較する
        /// </summary>
        internal bool ValueEquals(BlankingArea other)
        {
            // All six fields count, so two areas with the same range but a different Mode or
            // SettingNo are unequal; other must not be null.
            return this.StartBeamAxis == other.StartBeamAxis
                && this.EndBeamAxis == other.EndBeamAxis
                && this.SettingNo == other.SettingNo
                && this.MinBeamAxis == other.MinBeamAxis
                && this.MaxBeamAxis == other.MaxBeamAxis
                && this.Mode == other.Mode;
        }

        /// <summary>
        /// 指定光軸がエリアに含まれるかどうか
        /// </summary>
        /// <param name="axis">光軸（1始まり）</param>
        internal bool Contains(int axis)
        {
            // Both ends are inclusive, so an area from 3 to 5 contains axes 3, 4 and 5; if Start
            // exceeds End, no axis is contained.
            return this.StartBeamAxis <= axis && axis <= this.EndBeamAxis;
        }
    }
}
