/*
 * Describes one channel's muting: mode, sensor type, input order, timing values, beam count, and
 * two lists of muting areas, one per pass direction. The area lists are turned into per-axis views
 * through MutingArea.Contains, either as bool lists over a requested axis range or as a fixed
 * 256-byte array for transmission. Copy and ValueEquals give the deep copy and field-by-field
 * comparison that MutingInfo relies on. Several enums give more than one name to the same value,
 * so names that differ in code compare equal and are stored as the same integer in the .slc file.
 */
using System.Collections.Generic;

namespace Common.Xml.LightCurtain
{
    /// <summary>
    /// ミューティング設定（1CH分）
    /// </summary>
    public class MutingSetting
    {
        #region 列挙型
        /// <summary>
        /// ミューティングモード（配置図）
        /// </summary>
        public enum MutingModes
        {
            /// <summary>平行</summary>
            Heiko = 0,
            /// <summary>平行（初期値）</summary>
            Both = Heiko,
            /// <summary>クロス</summary>
            Cross = 1,
            /// <summary>上</summary>
            Up = 2,
            /// <summary>ハンドリング</summary>
            Handling = 3,
            /// <summary>よけて進む</summary>
            Leave = 4,
        }

        /// <summary>
        /// センサタイプ（出力タイプ）
        /// </summary>
        public enum SensorTypes
        {
            /// <summary>NO（通常タイプ・操作部入力）</summary>
            NO = 0,
            /// <summary>通常タイプ</summary>
            Normal = NO,
            /// <summary>操作部入力</summary>
            Button = NO,
            /// <summary>NC（センサ入力）</summary>
            NC = 1,
            /// <summary>センサ入力</summary>
            Sensor = NC,
        }

        /// <summary>
        /// インプットオーダー
        /// </summary>
        public enum InputOrders
        {
            /// <summary>同時（AかB）</summary>
            AorB = 0,
            /// <summary>同時</summary>
            Synchronous = AorB,
            /// <summary>同時</summary>
            Combined = AorB,
            /// <summary>A⇒B</summary>
            AtoB = 1,
            /// <summary>A⇒B</summary>
            A = AtoB,
            /// <summary>B⇒A</summary>
            BtoA = 2,
            /// <summary>B⇒A</summary>
            B = BtoA,
        }

        /// <summary>
        /// A⇒B、B⇒Aのエリアが共通か個別か
        /// </summary>
        public enum CommonIndividuals
        {
            /// <summary>共通</summary>
            Common = 0,
            /// <summary>個別</summary>
            Individual = 1,
            /// <summary>個別</summary>
            Indivisual = Individual,
            /// <summary>個別</summary>
            IndividualTime = Individual,
        }
        #endregion

        #region 定数
        /// <summary>伝送でやり取りする光軸数</summary>
        private const int AREA_BYTE_SIZE = 256;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MutingSetting()
        {
            // Both lists start empty rather than null, so the XML writer's Select and the area
            // getters work on a fresh instance. SettingDataXml.CreateMutingSetting then adds the
            // default full-range area.
            this.AreaAtoB = new List<MutingArea>();
            this.AreaBtoA = new List<MutingArea>();
        }
        #endregion

        #region プロパティ
        /// <summary>ミューティングモード</summary>
        public MutingModes MutingMode { get; set; }

        /// <summary>センサタイプ</summary>
        public SensorTypes SensorType { get; set; }

        /// <summary>インプットオーダー</summary>
        public InputOrders InputOrder { get; set; }

        /// <summary>エリアの共通・個別</summary>
        public CommonIndividuals CommonIndividual { get; set; }

        /// <summary>ミューティング入力時間差 最小（秒）</summary>
        public double MutingInputTimeMin { get; set; }

        /// <summary>ミューティング入力時間差 最大（秒）</summary>
        public double MutingInputTimeMax { get; set; }

        /// <summary>ミューティング継続時間（秒、0xFFFFは無制限）</summary>
        public ushort MutingMaxTime { get; set; }

        /// <summary>解除遅延の条件</summary>
        public int ExitOnlySetting { get; set; }

        /// <summary>解除遅延時間（秒）</summary>
        public double ExitOnlyTime { get; set; }

        /// <summary>光軸数</summary>
        public int BeamCount { get; set; }

        /// <summary>A⇒Bのミューティングエリア</summary>
        public List<MutingArea> AreaAtoB { get; set; }

        /// <summary>B⇒Aのミューティングエリア</summary>
        public List<MutingArea> AreaBtoA { get; set; }
        #endregion

        #region メソッド
        /// <summary>
        /// A⇒Bのミューティングエリアを光軸ごとに取得する
        /// </summary>
        /// <param name="start">開始光軸（1始まり）</param>
        /// <param name="end">終了光軸</param>
        /// <returns>光軸ごとにエリア内ならtrue</returns>
        public List<bool> GetMutingAreaAtoB(int start, int end)
        {
            // Index k of the result is axis start + k. Example: with AreaAtoB = {1..3}, start 2
            // and end 5, the result is true, true, false, false.
            return GetAreaFlags(this.AreaAtoB, start, end);
        }

        /// <summary>
        /// B⇒Aのミューティングエリアを光軸ごとに取得する
        /// </summary>
        /// <param name="start">開始光軸（1始まり）</param>
        /// <param name="end">終了光軸</param>
        /// <returns>光軸ごとにエリア内ならtrue</returns>
        public List<bool> GetMutingAreaBtoA(int start, int end)
        {
            return GetAreaFlags(this.AreaBtoA, start, end);
        }

        /// <summary>
        /// A⇒Bのミューティングエリアを伝送用の256バイト（光軸ごとにエリア内なら1）で取得する
        /// </summary>
        public byte[] GetByteData_AreaAtoB()
        {
            // Axes above 256 are not represented. An area 250..300 sets only bytes 249..255.
            return GetAreaBytes(this.AreaAtoB);
        }

        /// <summary>
        /// B⇒Aのミューティングエリアを伝送用の256バイト（光軸ごとにエリア内なら1）で取得する
        /// </summary>
        public byte[] GetByteData_AreaBtoA()
        {
            return GetAreaBytes(this.AreaBtoA);
        }

        /// <summary>
        /// 複製する
        /// </summary>
        internal MutingSetting Copy()
        {
            // MemberwiseClone covers the enums and numbers. Both area lists are then rebuilt from
            // MutingArea.Copy, so the copy does not share area objects with this instance.
            MutingSetting copy = (MutingSetting)this.MemberwiseClone();
            copy.AreaAtoB = InfoCompare.CopyList(this.AreaAtoB, a => a.Copy());
            copy.AreaBtoA = InfoCompare.CopyList(this.AreaBtoA, a => a.Copy());
            return copy;
        }

        /// <summary>
        /// 値で比較する
        /// </summary>
        internal bool ValueEquals(MutingSetting other)
        {
            // Time values use exact double equality. The area lists go through
            // MutingArea.ValueEquals, so two settings whose areas differ only in numbering compare
            // equal.
            return this.MutingMode == other.MutingMode
                && this.SensorType == other.SensorType
                && this.InputOrder == other.InputOrder
                && this.CommonIndividual == other.CommonIndividual
                && this.MutingInputTimeMin == other.MutingInputTimeMin
                && this.MutingInputTimeMax == other.MutingInputTimeMax
                && this.MutingMaxTime == other.MutingMaxTime
                && this.ExitOnlySetting == other.ExitOnlySetting
                && this.ExitOnlyTime == other.ExitOnlyTime
                && this.BeamCount == other.BeamCount
                && InfoCompare.ListEquals(this.AreaAtoB, other.AreaAtoB, (a, b) => a.ValueEquals(b))
                && InfoCompare.ListEquals(this.AreaBtoA, other.AreaBtoA, (a, b) => a.ValueEquals(b));
        }

        /// <summary>
        /// エリアを光軸ごとのフラグにする
        /// </summary>
        private static List<bool> GetAreaFlags(List<MutingArea> areas, int start, int end)
        {
            List<bool> flags = new List<bool>();
            // If start > end the loop does not run and an empty list is returned. Each axis is
            // checked against every area, so the cost is the range length times the area count.
            for (int axis = start; axis <= end; axis++)
            {
                flags.Add(MutingArea.Contains(areas, axis));
            }
            return flags;
        }

        /// <summary>
        /// エリアを伝送用のバイト配列にする
        /// </summary>
        private static byte[] GetAreaBytes(List<MutingArea> areas)
        {
            byte[] data = new byte[AREA_BYTE_SIZE];
            for (int i = 0; i < data.Length; i++)
            {
                // Index i carries axis i + 1, matching GetAreaData, which reads element 0 as axis
                // 1. Converting back merges touching areas and renumbers them: areas 1..3 and 4..5
                // set bytes 0..4 and come back as a single area, No 1 = 1..5.
                data[i] = (byte)(MutingArea.Contains(areas, i + 1) ? 1 : 0);
            }
            return data;
        }
        #endregion
    }
}
