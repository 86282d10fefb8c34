/*
 * Serializes communication across threads. Each instance blocks in its constructor until it holds
 * one monitor shared by every instance, and Dispose releases it. Monitor is re-entrant, so one
 * thread may nest instances.
 */
using System;
using System.Threading;

namespace Common.Lock
{
    /// <summary>
    /// 通信の排他ロック（using で囲んだ間、他のスレッドの通信を待たせる）
    /// <para>同じスレッド内では入れ子にできる</para>
    /// </summary>
    public class LockObject : IDisposable
    {
        /// <summary>全インスタンスで共有するロック</summary>
        private static readonly object syncRoot = new object();

        /// <summary>ロック中か</summary>
        private bool isLocked;

        /// <summary>
        /// コンストラクタ（ロックを取得するまで待つ）
        /// </summary>
        public LockObject()
        {
            Monitor.Enter(syncRoot, ref this.isLocked);
        }

        /// <summary>
        /// ロックを解放する
        /// </summary>
        public void Dispose()
        {
            if (this.isLocked)
            {
                this.isLocked = false;
                // Clearing the flag first makes a second Dispose do nothing instead of calling
                // Exit again.
                Monitor.Exit(syncRoot);
            }
        }
    }
}
