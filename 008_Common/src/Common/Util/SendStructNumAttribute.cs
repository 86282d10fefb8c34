using System;

namespace Common.Util
{
    /// <summary>
    /// メソッドが送信する伝送の数（進捗表示の最大値）
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class SendStructNumAttribute : Attribute
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="num">伝送の数</param>
        public SendStructNumAttribute(int num)
        {
            this.Num = num;
        }

        /// <summary>
        /// 伝送の数
        /// </summary>
        public int Num { get; private set; }
    }
}
