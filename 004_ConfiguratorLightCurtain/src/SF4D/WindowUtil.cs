/*
 * Refresh lets the UI catch up during long work on the UI thread by running a nested dispatcher
 * loop until queued work down to Background priority has been processed.
 */
using System.Windows.Threading;

namespace SF4D
{
    /// <summary>
    /// ｳｨﾝﾄﾞｳのﾕｰﾃｨﾘﾃｨｸﾗｽです。
    /// </summary>
    public class WindowUtil
    {
        /// <summary>
        /// 画面を再描画します.
        /// </summary>
        public static void Refresh()
        {
            DispatcherFrame frame = new DispatcherFrame();
            DispatcherOperationCallback callBack = new DispatcherOperationCallback(
                obj =>
            {
                ((DispatcherFrame)obj).Continue = false;
                return null;
            }
            );
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, callBack, frame);
            // PushFrame returns once the Background callback sets Continue to false.
            Dispatcher.PushFrame(frame);
        }
    }
}
