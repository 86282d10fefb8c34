/*
 * Hosts one Page at a time in the frame fraMain under a custom title bar whose drag area and
 * minimize, maximize and close buttons act on the window directly. Pages raise IPage, IDialog and
 * IGoBack events that this window handles. ShowPage navigates inside the same frame, ShowDialog
 * opens a new DialogWindow owned by this one and blocks until it closes, and PageGoBack returns
 * through the journal. navi is taken from the frame in Window_Loaded and released in
 * Window_Closed, so navigation requests are only valid between those two events.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using Common;
using Common.Properties;
using Common.WinApi;
using Framework.Util.Log;
using System.Windows.Threading;

namespace SF4D
{
    /// <summary>
    /// ﾍﾟｰｼﾞ遷移用ｳｨﾝﾄﾞｳです。
    /// </summary>
    public partial class DialogWindow : Window
    {
        /// <summary>
        /// ﾌﾚｰﾑのNavigationService。
        /// </summary>
        private NavigationService navi;

        /// <summary>
        /// ﾀｲﾄﾙﾊﾞｰがﾄﾞﾗｯｸﾞされたとき
        /// </summary>
        private void titleBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws when the left button is not down, so the call is made only while the
            // button is pressed.
            if (e.ButtonState != MouseButtonState.Pressed)
            {
                return;
            }
            this.DragMove();
        }

        /// <summary>
        /// 最小化ﾎﾞﾀﾝがｸﾘｯｸされたとき
        /// </summary>
        private void btnMin_Click(object sender, RoutedEventArgs e)
        {
            // Acts as a toggle: a minimized window returns to Normal, while Normal or Maximized
            // becomes Minimized.
            switch (WindowState)
            {
                case WindowState.Minimized:
                    WindowState = WindowState.Normal;
                    break;
                default:
                    WindowState = WindowState.Minimized;
                    break;
            }
        }

        /// <summary>
        /// 最大化ﾎﾞﾀﾝがｸﾘｯｸされたとき
        /// </summary>
        private void btnMax_Click(object sender, RoutedEventArgs e)
        {
            // A maximized window returns to Normal; any other state, including Minimized, becomes
            // Maximized.
            switch (WindowState)
            {
                case WindowState.Maximized:
                    WindowState = WindowState.Normal;
                    break;
                default:
                    WindowState = WindowState.Maximized;
                    break;
            }
        }

        /// <summary>
        /// 閉じるﾎﾞﾀﾝがｸﾘｯｸされたとき
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Window.GetWindow(this).Close();
        }

        /// <summary>
        /// 初期化します。
        /// </summary>
        /// <param name="page">ﾍﾟｰｼﾞ</param>
        public DialogWindow(Page page)
        {
            InitializeComponent();

            //CommandBindingsの追加
            fraMain.CommandBindings.Add(new CommandBinding(NavigationCommands.Refresh,
            delegate(object s, ExecutedRoutedEventArgs e) { }));

            // These bindings, together with the Refresh binding above, give the frame handlers
            // that do nothing, so refresh, back and forward commands routed to the frame are
            // consumed here instead of moving through the frame's journal.
            fraMain.CommandBindings.Add(new CommandBinding(NavigationCommands.BrowseBack,
            delegate(object s, ExecutedRoutedEventArgs e) { }));

            fraMain.CommandBindings.Add(new CommandBinding(NavigationCommands.BrowseForward,
            delegate(object s, ExecutedRoutedEventArgs e) { }));

            //TitleにページのTitleをBinding
            System.Windows.Data.Binding myBinding = new System.Windows.Data.Binding();
            // The title text is bound to the first page's Title, so later changes to that page's
            // Title show without extra code.
            myBinding.Source = page;
            myBinding.Path = new PropertyPath(Page.TitleProperty);
            txtTitle.SetBinding(TextBlock.TextProperty, myBinding);

            //遷移処理用のｲﾍﾞﾝﾄを登録
            if (page is IPage)
            {
                // Only the interfaces a page implements are subscribed; a plain Page can be shown
                // but cannot ask for further navigation.
                IPage p = (IPage)page;
                p.ShowPage += ShowPage;
            }
            if (page is IDialog)
            {
                IDialog d = (IDialog)page;
                d.ShowDialog += ShowDialog;
            }

            //ﾍﾟｰｼﾞからｳｨﾝﾄﾞｳのｻｲｽﾞを設定
            fraMain.Width = page.Width;
            // The frame takes the page's size; a page without an explicit size has NaN here, which
            // leaves the frame sized to its content.
            fraMain.Height = page.Height;

            //Frameで表示
            fraMain.Navigate(page);
        }

        /// <summary>
        /// 初期化します。
        /// </summary>
        private DialogWindow()
        {
            // This constructor sets up only the command bindings; no page is navigated to and no
            // page events are subscribed.
            InitializeComponent();

            //CommandBindingsの追加
            fraMain.CommandBindings.Add(new CommandBinding(NavigationCommands.Refresh,
            delegate(object s, ExecutedRoutedEventArgs e) { }));

            fraMain.CommandBindings.Add(new CommandBinding(NavigationCommands.BrowseBack,
            delegate(object s, ExecutedRoutedEventArgs e) { }));

            fraMain.CommandBindings.Add(new CommandBinding(NavigationCommands.BrowseForward,
            delegate(object s, ExecutedRoutedEventArgs e) { }));
        }

        /// <summary>
        /// ﾍﾟｰｼﾞ内or別ﾍﾟｰｼﾞで戻るﾎﾞﾀﾝがｸﾘｯｸされたときの処理
        /// </summary>
        private void PageGoBack()
        {
            // Goes back through the frame journal, which holds a back entry only because ShowPage
            // keeps it for IGoBack pages.
            navi.GoBack();
        }

        /// <summary>
        /// 画面遷移を行い,設定情報を送信します.
        /// </summary>
        /// <param name="page">遷移先のﾍﾟｰｼﾞ</param>
        private void ShowPage(Page page)
        {
            bool hasGoBack = false;

            //遷移処理用のｲﾍﾞﾝﾄを登録
            if (page is IPage)
            {
                IPage p = (IPage)page;
                // Each new page is wired to this same window, so its own ShowPage, ShowDialog and
                // PageGoBack requests are handled here as well.
                p.ShowPage += ShowPage;
            }
            if (page is IDialog)
            {
                IDialog d = (IDialog)page;
                d.ShowDialog += ShowDialog;
            }
            if (page is IGoBack)
            {
                IGoBack g = (IGoBack)page;
                g.PageGoBack += PageGoBack;
                hasGoBack = true;
            }

            // Requires navi, which is set in Window_Loaded and cleared in Window_Closed.
            navi.Navigate(page);

            if (!hasGoBack)
            {
                // For pages that do not implement IGoBack the most recent back entry is removed
                // right after navigating, so only IGoBack pages keep a way back.
                navi.RemoveBackEntry();
            }
        }

        /// <summary>
        /// 画面遷移を行います。
        /// </summary>
        /// <param name="page">遷移先のﾍﾟｰｼﾞ</param>
        private void ShowDialog(Page page)
        {
            ShowDialog(page, false);
        }

        /// <summary>
        /// 画面遷移を行います。
        /// サイズが指定されてないとサイズ可変ｳｨﾝﾄﾞｳ
        /// </summary>
        /// <param name="page">遷移先のﾍﾟｰｼﾞ</param>
        private void ShowResizeDialog(Page page)
        {
            ShowDialog(page, true);
        }

        /// <summary>
        /// 画面遷移を行います。
        /// </summary>
        /// <param name="page">遷移先のﾍﾟｰｼﾞ</param>
        /// <param name="isResize">サイズが可変かをﾁｪｯｸ</param>
        private void ShowDialog(Page page, bool isResize)
        {
            //画面遷移
            DialogWindow dialog = new DialogWindow(page);
            // Setting Owner keeps the dialog above this window and closes it together with its
            // owner.
            dialog.Owner = this;

            //ウィンドウのサイズ変更ができるかどうかの設定
            if (isResize)
            {
                dialog.ResizeMode = ResizeMode.CanResize;
            }
            else
            {
                dialog.ResizeMode = ResizeMode.NoResize;
            }

            // This window becomes transparent while the modal dialog is open; ShowDialog blocks
            // inside the Invoke below, so Opacity returns to 1 only after the dialog has closed.
            Opacity = 0;

            // UIスレッド内でModalダイアログの表示
            Application.Current.Dispatcher.Invoke((Action)(() => { dialog.ShowDialog(); }), DispatcherPriority.Loaded);

            Opacity = 1;
        }

        /// <summary>
        /// 画面遷移を行います。
        /// </summary>
        /// <param name="page">遷移先のﾍﾟｰｼﾞ</param>
        private void ShowModeless(Page page)
        {
            ShowModeless(page, false);
        }

        /// <summary>
        /// 画面遷移を行います。
        /// </summary>
        /// <param name="page">遷移先のﾍﾟｰｼﾞ</param>
        /// <param name="isResize">サイズが可変かをﾁｪｯｸ</param>
        private void ShowModeless(Page page, bool isResize)
        {
            //画面遷移
            DialogWindow dialog = new DialogWindow(page);
            // The owner is set as in the modal case, but Show below returns at once, leaving this
            // window visible and usable alongside the dialog.
            dialog.Owner = this;

            //ウィンドウのサイズ変更ができるかどうかの設定
            if (isResize)
            {
                dialog.ResizeMode = ResizeMode.CanResize;
            }
            else
            {
                dialog.ResizeMode = ResizeMode.NoResize;
            }

            //表示
            dialog.Show();
        }

        /// <summary>
        /// Windowの命令文を表示するかの設定.
        /// </summary>
        private void SetWindowBox()
        {
            // Which caption buttons appear follows the window's minimize and maximize box settings
            // as reported by WindowBox, checked once after loading.
            WindowBox windowBoxApi = new WindowBox(this);

            //最小化ﾎﾞﾀﾝ表示判定
            if (windowBoxApi.IsMinimizeBox())
            {
                btnMin.Visibility = Visibility.Visible;
            }
            else
            {
                // Collapsed rather than Hidden, so a missing button takes no space in the title
                // bar.
                btnMin.Visibility = Visibility.Collapsed;
            }

            //最大化ﾎﾞﾀﾝ表示判定
            if (windowBoxApi.IsMaximizeBox())
            {
                btnMax.Visibility = Visibility.Visible;
            }
            else
            {
                btnMax.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// ﾌｫｰﾑがﾛｰﾄﾞされた際に実行されます。
        /// </summary>
        /// <param name="sender">ｲﾍﾞﾝﾄを発生させたｲﾝｽﾀﾝｽ</param>
        /// <param name="e">Loadedｲﾍﾞﾝﾄに関連するﾃﾞｰﾀ</param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //NavigationServiceを取得
            navi = fraMain.NavigationService;
            //ナビゲートが完了したときのイベントハンドラを登録
            navi.LoadCompleted += NavigationService_LoadCompleted;

            //表示するボタンを決定
            SetWindowBox();
        }

        /// <summary>
        /// 閉じられため後処理.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closed(object sender, EventArgs e)
        {
            //↓を記述しないとｳｨﾝﾄﾞｳをHideで閉じた際、ｵﾌﾞｼﾞｪｸﾄがGCに回収されない問題が発生
            navi.RemoveBackEntry();
            // Unsubscribing LoadCompleted and clearing navi drop this window's references to the
            // frame's navigation service once the window has closed.
            navi.LoadCompleted -= NavigationService_LoadCompleted;
            navi = null;
        }

        /// <summary>
        /// ﾅﾋﾞｹﾞｰﾄが完了したときに呼ばれるｲﾍﾞﾝﾄﾞﾊﾝﾄﾞﾗ
        /// </summary>
        /// <param name="sender">ｲﾍﾞﾝﾄを発生させたｲﾝｽﾀﾝｽ</param>
        /// <param name="e">ﾅﾋﾞｹﾞｰｼｮﾝのｲﾍﾞﾝﾄに関するﾃﾞｰﾀが格納</param>
        private void NavigationService_LoadCompleted(object sender, NavigationEventArgs e)
        {
            //タイトルを再取得して表示
            Page p = (Page)fraMain.Content;
            // The window Title follows the page now shown in the frame, but an empty page title
            // keeps the previous one.
            if (!string.IsNullOrEmpty(p.Title))
            {
                this.Title = p.Title;
            }
        }
    }
}
