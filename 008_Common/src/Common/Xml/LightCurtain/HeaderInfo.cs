/*
 * Carries the name of the file that a settings set was read from; Copy duplicates it member by
 * member.
 */
namespace Common.Xml.LightCurtain
{
    /// <summary>
    /// 設定データのヘッダ情報
    /// </summary>
    public class HeaderInfo
    {
        /// <summary>読込んだファイルの名前（ファイルから読込んでいなければnull）</summary>
        public string FileName { get; set; }

        /// <summary>
        /// 複製する
        /// </summary>
        internal HeaderInfo Copy()
        {
            return (HeaderInfo)this.MemberwiseClone();
        }
    }
}
