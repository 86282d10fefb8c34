/*
 * Represents a muting area as an inclusive, 1-based range of beam axes, and converts between such
 * ranges and per-axis flags. GetAreaData turns a flag array into numbered areas. Contains tests
 * one axis against a list of areas. Copy and ValueEquals supply the deep copy and value comparison
 * that MutingSetting uses.
 */
using System.Collections.Generic;

namespace Common.Xml.LightCurtain
{
    /// <summary>
    /// ミューティングエリア（光軸の範囲）
    /// </summary>
    public class MutingArea
    {
        /// <summary>エリア番号</summary>
        public int No { get; set; }

        /// <summary>開始光軸（1始まり）</summary>
        public int Start { get; set; }

        /// <summary>終了光軸（1始まり）</summary>
        public int End { get; set; }

        /// <summary>
        /// 光軸ごとのフラグからエリアを作成する
        /// <para>0以外のフラグが連続する範囲を1つのエリアとし、1から番号を振る</para>
        /// </summary>
        /// <param name="nowFlags">光軸ごとのフラグ（要素0が光軸1）</param>
        /// <returns>エリアの一覧</returns>
        public static List<MutingArea> GetAreaData(byte[] nowFlags)
        {
            List<MutingArea> areaList = new List<MutingArea>();
            // 0 means no run is open. A run's start is stored as i + 1, which is at least 1, so it
            // never collides with this sentinel.
            int start = 0;
            // The loop runs up to i == Length so that a run reaching the last element is closed on
            // the extra pass. Example: {0,1,1,0,1} gives No 1 = 2..3 and No 2 = 5..5.
            for (int i = 0; i <= nowFlags.Length; i++)
            {
                bool isArea = i < nowFlags.Length && nowFlags[i] != 0;
                if (isArea && start == 0)
                {
                    start = i + 1;
                }
                else if (!isArea && start != 0)
                {
                    // End = i because element i - 1 is axis i, the last set axis of the run.
                    areaList.Add(new MutingArea { No = areaList.Count + 1, Start = start, End = i });
                    start = 0;
                }
            }
            return areaList;
        }

        /// <summary>
        /// 複製する
        /// </summary>
        internal MutingArea Copy()
        {
            return (MutingArea)this.MemberwiseClone();
        }

        /// <summary>
        /// 値で比較する（エリア番号は画面上の識別用なので比較しない）
        /// </summary>
        internal bool ValueEquals(MutingArea other)
        {
            return this.Start == other.Start && this.End == other.End;
        }

        /// <summary>
        /// 指定光軸がエリアのいずれかに含まれるかどうか
        /// </summary>
        /// <param name="areas">エリアの一覧</param>
        /// <param name="axis">光軸（1始まり）</param>
        internal static bool Contains(List<MutingArea> areas, int axis)
        {
            if (areas == null) return false;
            foreach (MutingArea area in areas)
            {
                // Bounds are inclusive, and the first matching area ends the scan.
                if (area.Start <= axis && axis <= area.End) return true;
            }
            return false;
        }
    }
}
