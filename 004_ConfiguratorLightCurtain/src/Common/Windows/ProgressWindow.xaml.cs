/*
 * Runs a long task on a BackgroundWorker while a modal progress window blocks the caller, then
 * returns the task's result or rethrows its exception on the calling thread. The public entry
 * points only choose the bar maximum (zero for an indeterminate bar, or the count from a
 * SendStructNum attribute) and hand over to Run, which shows the window. Window_Loaded starts the
 * worker, ProgressChanged moves the bar, and the completion handler stores the result or the error
 * and then closes the window. Window_Closing refuses to close until that completion flag is set.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows;
using Common.Util;

namespace Common.Windows
{
    /// <summary>
    /// 時間のかかる処理をﾊﾞｯｸｸﾞﾗｳﾝﾄﾞで実行し、終わるまで進捗ﾊﾞｰをﾓｰﾀﾞﾙ表示するｳｨﾝﾄﾞｳです。
    /// </summary>
    public partial class ProgressWindow : Window
    {
        /// <summary>
        /// ﾊﾞｯｸｸﾞﾗｳﾝﾄﾞで実行する処理
        /// </summary>
        private readonly Func<BackgroundWorker, object> work;

        /// <summary>
        /// 処理の戻り値
        /// </summary>
        private object result;

        /// <summary>
        /// 処理中に発生した例外
        /// </summary>
        private Exception error;

        /// <summary>
        /// 処理が終わったか
        /// </summary>
        private bool isCompleted;

        /// <summary>
        /// 初期化します。
        /// </summary>
        /// <param name="work">ﾊﾞｯｸｸﾞﾗｳﾝﾄﾞで実行する処理</param>
        /// <param name="maximum">進捗ﾊﾞｰの最大値。0以下なら進捗の分からないﾊﾞｰを表示</param>
        private ProgressWindow(Func<BackgroundWorker, object> work, int maximum)
        {
            InitializeComponent();

            this.work = work;
            // A zero or negative maximum, which includes a method without the attribute, switches
            // to the indeterminate bar.
            if (maximum > 0)
            {
                prgProgress.Minimum = 0;
                prgProgress.Maximum = maximum;
                prgProgress.Value = 0;
            }
            else
            {
                prgProgress.IsIndeterminate = true;
            }

            //呼び出し元のｳｨﾝﾄﾞｳの上に表示
            Owner = WindowOwner.Find();
            if (Owner == null)
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
        }

        /// <summary>
        /// 処理をﾊﾞｯｸｸﾞﾗｳﾝﾄﾞで実行し、終わるまで進捗の分からない進捗ﾊﾞｰを表示します。
        /// </summary>
        /// <typeparam name="T">処理の戻り値の型</typeparam>
        /// <param name="work">実行する処理</param>
        /// <returns>処理の戻り値</returns>
        public static T RunIndeterminateProgressSync<T>(Func<T> work)
        {
            // The worker argument is dropped, so this task can't report progress; maximum 0 makes
            // the bar indeterminate.
            return Run(worker => work(), 0);
        }

        /// <summary>
        /// 処理をﾊﾞｯｸｸﾞﾗｳﾝﾄﾞで実行し、終わるまで進捗ﾊﾞｰを表示します。
        /// 進捗ﾊﾞｰの最大値はﾒｿｯﾄﾞのSendStructNum属性の送信電文数で、
        /// 処理はBackgroundWorker.ReportProgressで送信済みの電文数を通知します。
        /// </summary>
        /// <typeparam name="T">処理の戻り値の型</typeparam>
        /// <param name="method">実行するﾒｿｯﾄﾞ (SendStructNum属性を読む)</param>
        /// <param name="work">実行する処理</param>
        /// <returns>処理の戻り値</returns>
        public static T RunProgressWorkerSync<T>(MethodInfo method, Func<BackgroundWorker, T> work)
        {
            SendStructNumAttribute attribute = method.GetCustomAttribute<SendStructNumAttribute>();
            // The task reports a count of messages sent, not a percentage: with Num 12 the bar is
            // full after ReportProgress(12).
            int maximum = attribute == null ? 0 : attribute.Num;
            return Run(work, maximum);
        }

        /// <summary>
        /// 進捗ﾊﾞｰをﾓｰﾀﾞﾙ表示して処理を実行します。
        /// </summary>
        /// <typeparam name="T">処理の戻り値の型</typeparam>
        /// <param name="work">実行する処理</param>
        /// <param name="maximum">進捗ﾊﾞｰの最大値</param>
        /// <returns>処理の戻り値</returns>
        private static T Run<T>(Func<BackgroundWorker, T> work, int maximum)
        {
            // Wrapping work turns the typed result into object, so one window type serves every T.
            ProgressWindow window = new ProgressWindow(worker => work(worker), maximum);
            window.ShowDialog();

            //処理中の例外は呼び出し元に返す
            if (window.error != null)
            {
                // Capture and Throw rethrow the original exception with its stack trace instead of
                // wrapping it, so callers see the same exception type the task threw.
                ExceptionDispatchInfo.Capture(window.error).Throw();
            }
            // The cast back to T holds because result came from the same typed work delegate.
            return (T)window.result;
        }

        /// <summary>
        /// ｳｨﾝﾄﾞｳが表示されたら処理を開始します。
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            BackgroundWorker worker = new BackgroundWorker();
            worker.WorkerReportsProgress = true;
            // DoWork runs on a pool thread; the task is given the worker so it can call
            // ReportProgress.
            worker.DoWork += (s, args) => args.Result = work((BackgroundWorker)s);
            // ProgressChanged is raised on the UI thread that started the worker, so the bar can
            // be set here directly.
            worker.ProgressChanged += (s, args) => prgProgress.Value = args.ProgressPercentage;
            worker.RunWorkerCompleted += (s, args) =>
            {
                // Error is read first, because reading args.Result after a failure throws.
                error = args.Error;
                if (error == null)
                {
                    result = args.Result;
                }
                // The flag must be set before Close, or Window_Closing would cancel this close
                // too.
                isCompleted = true;
                Close();
            };
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// 処理が終わるまでは閉じさせません。
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (!isCompleted)
            {
                // This also blocks the title-bar close button and Alt+F4 while the task runs.
                e.Cancel = true;
            }
        }
    }
}
