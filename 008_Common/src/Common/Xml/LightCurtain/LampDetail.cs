/*
 * Describes one indicator lamp rule as three ints: the state that triggers it, a color number, and
 * whether the lamp lights steadily or flashes. The Colors and Lights enums name the numbers these
 * ints are meant to hold, but the properties accept any int. Copy and ValueEquals give the copy
 * and the field-by-field comparison that LampSetting uses.
 */
namespace Common.Xml.LightCurtain
{
    /// <summary>
    /// 表示灯の点灯条件（状態・色・点灯/点滅）
    /// </summary>
    public class LampDetail
    {
        #region 列挙型
        /// <summary>
        /// 表示灯の色（伝送の色番号）
        /// </summary>
        public enum Colors
        {
            /// <summary>赤</summary>
            Red = 1,
            /// <summary>青</summary>
            Blue = 2,
            /// <summary>緑</summary>
            Green = 3,
            /// <summary>紫</summary>
            Purple = 4,
            /// <summary>水色</summary>
            Aqua = 5,
            /// <summary>黄（伝送ではOrange）</summary>
            Yellow = 6,
            /// <summary>白</summary>
            White = 7,
        }

        /// <summary>
        /// 点灯・点滅
        /// </summary>
        public enum Lights
        {
            /// <summary>点灯</summary>
            Lighting = 1,
            /// <summary>点滅</summary>
            Flashing = 2,
        }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public LampDetail()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="state">状態（点灯条件）</param>
        /// <param name="color">色（Colorsの値）</param>
        /// <param name="light">点灯・点滅（Lightsの値）</param>
        public LampDetail(int state, int color, int light)
        {
            // Values are stored without a check against Colors or Lights, so an out-of-range
            // number is kept as it is.
            this.State = state;
            this.Color = color;
            this.Light = light;
        }
        #endregion

        #region プロパティ
        /// <summary>状態（点灯条件）</summary>
        public int State { get; set; }

        /// <summary>色（Colorsの値）</summary>
        public int Color { get; set; }

        /// <summary>点灯・点滅（Lightsの値）</summary>
        public int Light { get; set; }
        #endregion

        #region メソッド
        /// <summary>
        /// 複製する
        /// </summary>
        internal LampDetail Copy()
        {
            // All three fields are ints, so the member-wise copy is complete.
            return (LampDetail)this.MemberwiseClone();
        }

        /// <summary>
        /// 値で比較する
        /// </summary>
        internal bool ValueEquals(LampDetail other)
        {
            // Every field must match; other must not be null, and ListEquals filters out nulls
            // before calling this.
            return this.State == other.State && this.Color == other.Color && this.Light == other.Light;
        }
        #endregion
    }
}
