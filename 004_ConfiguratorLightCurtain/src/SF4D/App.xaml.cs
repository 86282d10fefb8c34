/*
 * Starts and ends the application process. Startup hooks both unhandled-exception events and reads
 * the read-only soft config, then the soft settings. It then sets the thread culture from the
 * language setting, reads the cable, model and error XML files, and shows the splash window. A
 * failed soft-settings read deletes that file, shows the forced-termination message and exits with
 * code 1. On exit the soft settings are written back, and when IsReboot is set the same executable
 * is started again with the original arguments. Both exception handlers log a fatal entry, show
 * the same message and end the process with code 1.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Threading;
using Common.Util;
using Common.Windows;
using Framework.Util.Log;
using Common.Xml.Soft;

namespace SF4D
{
    /// <summary>
    /// アプリケーションクラス
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// 再起動をするかどうか。
        /// </summary>
        public static bool IsReboot { get; set; }

        /// <summary>
        /// エラーメッセージのダイアログを表示する
        /// </summary>
        private void ShowErrorMessage()
        {
            string msg = Common.Properties.Resources.MM0000_04_00010; // 強制終了

            // Without a main window, for example when the settings read fails during startup, the
            // standard MessageBox is used with the executable's file name as its caption.
            if (Application.Current.MainWindow != null)
            {
                //メインウィンドウがあったら表示
                MessageBoxEx.Show(msg, MessageBoxExButton.OK, MessageBoxExImage.Error);
            }
            else
            {
                //表示タイトルを指定
                string title = Path.GetFileName(this.GetType().Assembly.Location);
                //メインウィンドウがなかったら表示
                MessageBox.Show(msg, title, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        #region 言語設定
        /// <summary>
        /// 言語に関する初期化処理を行います.
        /// </summary>
        private void SetStartupCulture()
        {
            //設定した言語を取得
            string strLang = SoftSettingXml.GetData(SoftSettingXml.SOFT_SETTING_LANGUAGE, "auto").ToLower();

            //それに応じて現在のｶﾙﾁｬｰを設定
            string strCultureName = string.Empty;

            //自動の場合
            if (strLang == "auto")
            {
                //端末がどのような言語かを確認
                CultureInfo ci = CultureInfo.CurrentCulture;

                // Prefix matching covers neutral and regional names alike, so a system culture of
                // de-AT maps to de-DE and zh-TW maps to zh-CN; each language gets one fixed
                // culture.
                if (ci.Name.StartsWith("ja"))
                {
                    strCultureName = "ja-JP";
                }
                else if (ci.Name.StartsWith("en"))
                {
                    strCultureName = "en-US";
                }
                else if (ci.Name.StartsWith("zh"))
                {
                    strCultureName = "zh-CN";
                }
                else if (ci.Name.StartsWith("ko"))
                {
                    strCultureName = "ko-KR";
                }
                else if (ci.Name.StartsWith("fr"))
                {
                    strCultureName = "fr-FR";
                }
                else if (ci.Name.StartsWith("de"))
                {
                    strCultureName = "de-DE";
                }
                else if (ci.Name.StartsWith("pl"))
                {
                    strCultureName = "pl-PL";
                }
                else if (ci.Name.StartsWith("es"))
                {
                    strCultureName = "es-ES";
                }
                else if (ci.Name.StartsWith("it"))
                {
                    strCultureName = "it-IT";
                }

                //上記以外は英語
                if (string.IsNullOrEmpty(strCultureName))
                {
                    // Any system language not listed, such as pt-BR, leaves the name empty and
                    // falls back to en-US, so a culture is always chosen.
                    strCultureName = "en-US";
                }
            }
            else
            {
                //それぞれ変換
                switch (strLang)
                {
                    // The stored value was lower-cased above, so JA or Ja also reach this case;
                    // only two-letter codes are mapped here.
                    case "ja":
                        strCultureName = "ja-JP";
                        break;

                    case "en":
                        strCultureName = "en-US";
                        break;

                    case "zh":
                        strCultureName = "zh-CN";
                        break;

                    case "ko":
                        strCultureName = "ko-KR";
                        break;

                    case "fr":
                        strCultureName = "fr-FR";
                        break;

                    case "de":
                        strCultureName = "de-DE";
                        break;

                    case "pl":
                        strCultureName = "pl-PL";
                        break;

                    case "es":
                        strCultureName = "es-ES";
                        break;

                    case "it":
                        strCultureName = "it-IT";
                        break;

                    // Any other stored value, for example pt, is treated like an unsupported
                    // system language and yields en-US rather than an error.
                    default:
                        //上記以外は英語
                        strCultureName = "en-US";
                        break;
                }
            }
            //文化情報に伝える
            ThreadUtil.CurrentCulture = new CultureInfo(strCultureName);
            //現在のｶﾙﾁｬｰを設定
            ThreadUtil.SetCurrentCulture();
        }
        #endregion

        /// <summary>
        /// 起動処理.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // The flag starts false on every launch, so a restart happens only if later code sets
            // it before the application exits.
            IsReboot = false;

            //処理中の例外ﾊﾝﾄﾞﾗ
            DispatcherUnhandledException += Application_DispatcherUnhandledException;
            //処理中の例外ﾊﾝﾄﾞﾗ
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            //ソフト別機能制御ファイルの読込み。
            Common.ReadOnlyXml.Config.SoftConfigXml.Read();

            //Soft設定情報読込み
            if (!SoftSettingXml.Read())
            {
                // The settings file that failed to read is removed before the process ends with
                // code 1, so startup never continues with those settings.
                SoftSettingXml.Delete();
                ShowErrorMessage(); // 強制終了
                // Exit is immediate, so the culture and the remaining XML files are never loaded
                // on this path.
                Environment.Exit(1);
            }

            //言語に関する初期化処理を行います
            SetStartupCulture();

            //ｹｰﾌﾞﾙ設定情報読込み
            Common.Xml.Cable.CableSettingXml.Read();

            //ﾓﾃﾞﾙ設定情報読込み
            Common.Xml.Config.LightCurtainModelXml.Read();

            //エラー情報記載XML読込み
            Common.Xml.Error.ErrorMasterXml.Read();

            // ｽﾌﾟﾗｯｼｭｳｨﾝﾄﾞｳを表示する
            SplashWindow window = new SplashWindow();
            window.Show();
        }

        /// <summary>
        /// アプリケーション終了時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Application_Exit(object sender, ExitEventArgs e)
        {
            // Writing happens before the restart branch, so a restarted process reads the settings
            // saved by this one.
            SoftSettingXml.Write();

            if (IsReboot)
            {
                // デバッグ時は異常終了するので対策
                if (Debugger.IsAttached)
                {
                    // Under a debugger the restart is skipped and only a warning box is shown; the
                    // process still exits.
                    MessageBox.Show("デバッガーで実行した場合は再起動できません。", string.Empty, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
                else
                {
                    // 最初の引数がプロセスを開始する場所のパスになる
                    string fileName = Environment.GetCommandLineArgs()[0];
                    // Each argument after the executable path is wrapped in double quotes and
                    // separated by one space, for example the arguments -a and b c become "-a" "b
                    // c".
                    string args = string.Empty;

                    // 最初の引数を除く引数をスペースで結んで引数としてまわす
                    string[] allArgs = Environment.GetCommandLineArgs();
                    for (int idx = 1; idx < allArgs.Length; idx++)
                    {
                        // A space is added only before the second and later arguments, so the
                        // string has no leading space and stays empty when there were no
                        // arguments.
                        if (1 < idx)
                        {
                            args += " ";
                        }
                        // 配列にはスペースを含む引数もあるので、""をつけて囲う
                        args += "\"" + allArgs[idx] + "\"";
                    }

                    // The new process is started while this one is still shutting down; nothing
                    // here waits for the old instance to end.
                    Process.Start(
                        // 最初のアプリケーションを再起動
                        fileName,
                        // 立ち上がり時に与えられた引数を渡す
                        args
                    );
                }
            }
        }

        /// <summary>
        /// 処理中で発生した例外
        /// </summary>
        /// <param name="sender">ｲﾍﾞﾝﾄを発生させたｲﾝｽﾀﾝｽ</param>
        /// <param name="e">Exceptionｲﾍﾞﾝﾄに関するﾃﾞｰﾀ</param>
        /// <remarks>
        /// 発生するとこのｽｺｰﾌﾟでは後処理が出来ないためはじまってすぐ強制終了
        /// </remarks>
        private void Application_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // The finally block guarantees Environment.Exit even if logging or showing the message
            // throws; marking the exception handled keeps WPF from treating it as unhandled first.
            try
            {
                // いまのままだと落とせないから落とす
                e.Handled = true;

                // The exception stays null when the event data or its exception is missing, and
                // the fatal log entry is then written with null.
                Exception exception = null;
                if (e != null && e.Exception != null)
                {
                    exception = e.Exception;
                }
                LogManager.Fatal(exception, "Application Dispatcher Unhandled Exception");
                ShowErrorMessage(); // 強制終了
            }
            finally
            {
                Environment.Exit(1);
            }
        }

        /// <summary>
        /// 処理中で発生した例外
        /// </summary>
        /// <param name="sender">ｲﾍﾞﾝﾄを発生させたｲﾝｽﾀﾝｽ</param>
        /// <param name="e">UnhandledExceptionｲﾍﾞﾝﾄに関するﾃﾞｰﾀ</param>
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // This event can be raised on a worker thread, so logging and the message box are
            // marshalled to the UI thread with Dispatcher.Invoke at Send, the highest priority,
            // which blocks until they finish.
            try
            {
                //対象はこのｱﾌﾟﾘｹｰｼｮﾝのみ
                Application.Current.Dispatcher.Invoke(
                    DispatcherPriority.Send,
                    new DispatcherOperationCallback(ThrowMainThreadException),
                    e.ExceptionObject
                );
            }
            finally
            {
                // The finally block ends the process with code 1 even if the dispatcher call
                // itself throws.
                Environment.Exit(1);
            }
        }

        /// <summary>
        /// 匿名ﾒｿｯﾄﾞがメインｽﾚｯﾄﾞ上で実行.
        /// </summary>
        private object ThrowMainThreadException(object exceptionObject)
        {
            // ExceptionObject is typed as object; when it is not an Exception the cast yields null
            // and null is logged.
            Exception e = exceptionObject as Exception;

            LogManager.Fatal(e, "Application Dispatcher Unhandled Exception");
            ShowErrorMessage(); // 強制終了
            return null;
        }
    }
}
