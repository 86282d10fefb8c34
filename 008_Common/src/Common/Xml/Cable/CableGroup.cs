/*
 * Names a set of cable numbers read from a Group element. CableIds starts as an empty list, so it
 * is never null by default, and ToString gives Name.
 */
using System.Collections.Generic;

namespace Common.Xml.Cable
{
    /// <summary>
    /// ケーブルグループクラス（OVS表ケーブル選択ボタンのまとまり）
    /// </summary>
    public class CableGroup
    {
        /// <summary>グループ名</summary>
        public string Name { get; set; }

        /// <summary>グループに含まれるケーブルNo</summary>
        public List<int> CableIds { get; set; } = new List<int>();

        /// <summary>
        /// コンボボックス表示用にグループ名を返します。
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
