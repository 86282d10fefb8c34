/*
 * Holds one channel's lamp rules in two ordered lists, one for the projector and one for the
 * receiver, with a deep Copy and a ValueEquals built on InfoCompare.
 */
using System.Collections.Generic;

namespace Common.Xml.LightCurtain
{
    /// <summary>
    /// 表示灯設定（1CH分、投光器と受光器）
    /// </summary>
    public class LampSetting
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public LampSetting()
        {
            this.Projector = new List<LampDetail>();
            this.Receiver = new List<LampDetail>();
        }

        /// <summary>投光器の表示灯</summary>
        public List<LampDetail> Projector { get; set; }

        /// <summary>受光器の表示灯</summary>
        public List<LampDetail> Receiver { get; set; }

        /// <summary>
        /// 複製する
        /// </summary>
        /// <returns>複製</returns>
        public LampSetting Copy()
        {
            LampSetting copy = new LampSetting();
            // Each LampDetail is copied, so editing the copy's lamps leaves the original
            // unchanged.
            copy.Projector = InfoCompare.CopyList(this.Projector, d => d.Copy());
            copy.Receiver = InfoCompare.CopyList(this.Receiver, d => d.Copy());
            return copy;
        }

        /// <summary>
        /// 値で比較する
        /// </summary>
        internal bool ValueEquals(LampSetting other)
        {
            // Both lists must match in length and order; the same rules in a different order
            // compare unequal.
            return InfoCompare.ListEquals(this.Projector, other.Projector, (a, b) => a.ValueEquals(b))
                && InfoCompare.ListEquals(this.Receiver, other.Receiver, (a, b) => a.ValueEquals(b));
        }
    }
}
