/*
 * Holds one channel's blanking configuration: its beam count, the edge option, and the fixed and
 * floating area lists. Every query goes through GetAreaFlags, which walks the axes from start to
 * end and marks each axis covered by any area in a list. The transfer variants pass that result
 * through ToBytes to get one byte per axis. Copy and ValueEquals give the deep copy and value
 * comparison that BlankingInfo uses.
 */
using System.Collections.Generic;

namespace Common.Xml.LightCurtain
{
    /// <summary>
    /// ブランキング設定（1CH分）
    /// </summary>
    public class BlankingSetting
    {
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public BlankingSetting()
        {
            this.FixBlankingAreaList = new List<BlankingArea>();
            this.FloatingArea = new List<BlankingArea>();
        }
        #endregion

        #region プロパティ
        /// <summary>光軸数</summary>
        public int BeamCount { get; set; }

        /// <summary>両端光軸の使用（浮動ブランキングのエッジ設定）</summary>
        public byte UseBothEnds { get; set; }

        /// <summary>固定ブランキングのエリア</summary>
        public List<BlankingArea> FixBlankingAreaList { get; set; }

        /// <summary>浮動ブランキングのエリア</summary>
        public List<BlankingArea> FloatingArea { get; set; }
        #endregion

        #region メソッド
        /// <summary>
        /// 固定ブランキングのエリアを光軸ごとに取得する
        /// </summary>
        /// <param name="start">開始光軸（1始まり）</param>
        /// <param name="end">終了光軸</param>
        /// <returns>光軸ごとにエリア内ならtrue</returns>
        public List<bool> GetFixBlanking(int start, int end)
        {
            return GetAreaFlags(this.FixBlankingAreaList, start, end);
        }

        /// <summary>
        /// 浮動ブランキングのエリア（全エリア）を光軸ごとに取得する
        /// </summary>
        /// <param name="start">開始光軸（1始まり）</param>
        /// <param name="end">終了光軸</param>
        /// <returns>光軸ごとにエリア内ならtrue</returns>
        public List<bool> GetFloatingBranking(int start, int end)
        {
            // All floating areas are merged into one flag list, so overlapping areas cannot be
            // told apart here.
            return GetAreaFlags(this.FloatingArea, start, end);
        }

        /// <summary>
        /// 固定ブランキングのエリアを伝送用に取得する（光軸ごとにエリア内なら1）
        /// </summary>
        /// <param name="start">開始光軸（1始まり）</param>
        /// <param name="end">終了光軸</param>
        public byte[] GetFixBlankingEnabledArray(int start, int end)
        {
            return ToBytes(GetAreaFlags(this.FixBlankingAreaList, start, end));
        }

        /// <summary>
        /// 浮動ブランキングの指定エリアを伝送用に取得する（光軸ごとにエリア内なら1）
        /// </summary>
        /// <param name="area">浮動エリアの番号（0始まり）</param>
        /// <param name="start">開始光軸（1始まり）</param>
        /// <param name="end">終了光軸</param>
        public byte[] GetFloatingBlankingEnabledArray(int area, int start, int end)
        {
            List<BlankingArea> areas = new List<BlankingArea>();
            // An index at or past the count of FloatingArea gives an all-zero array of the
            // requested length.
            if (area < this.FloatingArea.Count)
            {
                areas.Add(this.FloatingArea[area]);
            }
            return ToBytes(GetAreaFlags(areas, start, end));
        }

        /// <summary>
        /// 複製する
        /// </summary>
        internal BlankingSetting Copy()
        {
            // MemberwiseClone copies BeamCount and UseBothEnds; both lists are then replaced, so
            // the copy shares no area objects with the original.
            BlankingSetting copy = (BlankingSetting)this.MemberwiseClone();
            copy.FixBlankingAreaList = InfoCompare.CopyList(this.FixBlankingAreaList, a => a.Copy());
            copy.FloatingArea = InfoCompare.CopyList(this.FloatingArea, a => a.Copy());
            return copy;
        }

        /// <summary>
        /// 値で比較する
        /// </summary>
        internal bool ValueEquals(BlankingSetting other)
        {
            // Area lists compare in order, so the same areas listed in another order make the
            // settings unequal.
            return this.BeamCount == other.BeamCount
                && this.UseBothEnds == other.UseBothEnds
                && InfoCompare.ListEquals(this.FixBlankingAreaList, other.FixBlankingAreaList, (a, b) => a.ValueEquals(b))
                && InfoCompare.ListEquals(this.FloatingArea, other.FloatingArea, (a, b) => a.ValueEquals(b));
        }

        /// <summary>
        /// エリアを光軸ごとのフラグにする
        /// </summary>
        private static List<bool> GetAreaFlags(List<BlankingArea> areas, int start, int end)
        {
            List<bool> flags = new List<bool>();
            // The result has end - start + 1 entries, with index 0 for axis start. For example,
            // start 2, end 4 and one area from 3 to 3 give false, true, false; if end is below
            // start, the list is empty.
            for (int axis = start; axis <= end; axis++)
            {
                // A null area list gives all false.
                flags.Add(areas != null && areas.Exists(a => a.Contains(axis)));
            }
            return flags;
        }

        /// <summary>
        /// フラグをバイト配列（true = 1）にする
        /// </summary>
        private static byte[] ToBytes(List<bool> flags)
        {
            byte[] data = new byte[flags.Count];
            for (int i = 0; i < flags.Count; i++)
            {
                // True maps to 1 and false to 0, so the bytes line up index for index with the
                // flags.
                data[i] = (byte)(flags[i] ? 1 : 0);
            }
            return data;
        }
        #endregion
    }
}
