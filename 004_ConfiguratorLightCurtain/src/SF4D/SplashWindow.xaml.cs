/*
 * Startup splash window: once its content has rendered, it asks the PeriodicProc singleton to
 * start Proc1, then creates a MainWindow, makes it the application's main window, shows it and
 * closes itself.
 */
using System;
using System.Windows;
using Dal;

namespace SF4D
{
    /// <summary>
    /// 起動時に表示するｽﾌﾟﾗｯｼｭｳｨﾝﾄﾞｳです。
    /// 光ｶｰﾃﾝとの定周期通信を開始し、ﾒｲﾝｳｨﾝﾄﾞｳを表示して閉じます。
    /// </summary>
    public partial class SplashWindow : Window
    {
        /// <summary>
        /// 初期化します。
        /// </summary>
        public SplashWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// ｽﾌﾟﾗｯｼｭが描画された後に起動処理を行います。
        /// </summary>
        /// <param name="sender">ｲﾍﾞﾝﾄを発生させたｲﾝｽﾀﾝｽ</param>
        /// <param name="e">ｲﾍﾞﾝﾄに関連するﾃﾞｰﾀ</param>
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            //定周期処理1(状態監視)を開始
            PeriodicProc.GetInstance().RequestProc(PeriodicProc.ProcType.Proc1);

            //ﾒｲﾝｳｨﾝﾄﾞｳを表示してから閉じる(最後のｳｨﾝﾄﾞｳが閉じるとｱﾌﾟﾘｹｰｼｮﾝが終了するため)
            MainWindow window = new MainWindow();
            // Making the new window Application.Current.MainWindow means later code reading that
            // property gets it instead of the splash.
            Application.Current.MainWindow = window;
            window.Show();

            Close();
        }
    }
}
