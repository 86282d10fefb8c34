/*
 * Holds the interlock setting and condition shared by all channels as two ConstUtil.TStruct enum
 * values, with value equality, hashing and a member-wise copy.
 */
using Common.Util;

namespace Common.Xml.LightCurtain
{
    /// <summary>
    /// インターロック情報（全CH共通）
    /// </summary>
    public class InterlockInfo
    {
        /// <summary>
        /// コンストラクタ（初期値: ブランキング同期、ケーブル選択）
        /// </summary>
        public InterlockInfo()
        {
            this.LockJoken = ConstUtil.TStruct.InterLockJoken.BlankingSync;
            this.LockSet = ConstUtil.TStruct.InterLockSet.All;
        }

        /// <summary>インターロック設定</summary>
        public ConstUtil.TStruct.InterLockSet LockSet { get; set; }

        /// <summary>インターロック条件</summary>
        public ConstUtil.TStruct.InterLockJoken LockJoken { get; set; }

        /// <summary>
        /// 複製する
        /// </summary>
        internal InterlockInfo Copy()
        {
            // Both members are enums, so the member-wise copy is complete.
            return (InterlockInfo)this.MemberwiseClone();
        }

        /// <summary>
        /// 値で比較する
        /// </summary>
        public override bool Equals(object obj)
        {
            InterlockInfo other = obj as InterlockInfo;
            if (other == null) return false;
            return this.LockSet == other.LockSet && this.LockJoken == other.LockJoken;
        }

        /// <summary>
        /// ハッシュ値を取得する
        /// </summary>
        public override int GetHashCode()
        {
            // The setting is shifted 8 bits left and OR-ed with the condition; if the setting were
            // 1 and the condition 2, the hash would be 258. The hash uses the same two values that
            // Equals compares, so equal objects always hash alike.
            return ((int)this.LockSet << 8) | (int)this.LockJoken;
        }

        /// <summary>値が等しいかどうか</summary>
        public static bool operator ==(InterlockInfo a, InterlockInfo b)
        {
            return InfoCompare.OperatorEquals(a, b);
        }

        /// <summary>値が異なるかどうか</summary>
        public static bool operator !=(InterlockInfo a, InterlockInfo b)
        {
            return !InfoCompare.OperatorEquals(a, b);
        }
    }
}
