/*
 * Holds one auxiliary output option, a number and a name, as built by CableSettingXml; ToString
 * gives the name for display.
 */
namespace Common.Xml.Cable
{
    /// <summary>
    /// 補助出力の選択肢クラス
    /// </summary>
    public class AuxOutput
    {
        /// <summary>補助出力No（機器の補助出力設定値）</summary>
        public int No { get; set; }

        /// <summary>補助出力名</summary>
        public string Name { get; set; }

        /// <summary>
        /// コンボボックス表示用に補助出力名を返します。
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
