/*
 * Hosts the page frame and the menu: menu handlers check for unsaved edits and the device
 * connection, then show pages through ShowPage or modal dialogs through ShowDialog. Reads fill
 * HandleData, confirm it in a settings list, and only on OK copy it into CurrentData and go home;
 * writes confirm CurrentData, ask for OSSD confirmation, run the writer under a progress window,
 * then read back to verify. ShowPage and NavigationService_LoadCompleted share isRemoveBackEntry
 * to decide whether history is kept. A one-second timer and the static IsRebooting flag follow a
 * controller reboot.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Navigation;
using System.Windows.Threading;
using Bll;
using Common.Util;
using Common.Windows;
using Common.Xml.LightCurtain;
using Common.Xml.Soft;
using Dal;
using SF4D.Pages;

namespace SF4D
{
    /// <summary>
    /// ﾒｲﾝｳｨﾝﾄﾞｳです。
    /// ﾒﾆｭｰﾊﾞｰと、ﾍﾟｰｼﾞを表示するﾌﾚｰﾑを持ちます。
    /// </summary>
    public partial class MainWindow : Window
    {
        #region 静的メンバ

        /// <summary>
        /// 各ﾍﾟｰｼﾞの表示に使う変換行列 (ﾍﾟｰｼﾞがLoaded時に取得する)
        /// </summary>
        public static Matrix Matrix { get; private set; } = Matrix.Identity;

        /// <summary>
        /// ｺﾝﾄﾛｰﾗを再起動中か
        /// </summary>
        public static bool IsRebooting { get; private set; }

        /// <summary>
        /// 再起動指示の後、通信が一度途切れたか
        /// </summary>
        private static bool isRebootDisconnected;

        /// <summary>
        /// 再起動中の状態にします。
        /// 通信が途切れた後に再開したら解除されます。
        /// </summary>
        public static void SetRebooting()
        {
            // Resetting the disconnect flag matters: polling is usually still running at this
            // moment, and without the reset a flag left true from an earlier reboot would let the
            // next tick clear IsRebooting before the link has dropped.
            IsRebooting = true;
            isRebootDisconnected = false;
        }

        #endregion

        #region メンバ変数

        /// <summary>
        /// ﾌﾚｰﾑのNavigationService。
        /// </summary>
        private NavigationService navi;

        /// <summary>
        /// 表示中のﾍﾟｰｼﾞへの遷移が終わったら戻り履歴を消すか
        /// </summary>
        private bool isRemoveBackEntry;

        /// <summary>
        /// 再起動の終了を監視するﾀｲﾏｰ
        /// </summary>
        private DispatcherTimer rebootTimer;

        #endregion

        /// <summary>
        /// 初期化します。
        /// </summary>
        public MainWindow()
        {
            // Must run first, since fraMain and menuBar used below are created by it.
            InitializeComponent();

            //CommandBindingsの追加 (ﾌﾚｰﾑ独自の戻る・進む・更新を無効にする)
            fraMain.CommandBindings.Add(new CommandBinding(NavigationCommands.Refresh,
            delegate(object s, ExecutedRoutedEventArgs e) { }));

            // Each empty handler marks the frame's built-in command as handled and does nothing,
            // so back and forward move only through ShowPage and PageGoBack and never bypass the
            // history rules kept there.
            fraMain.CommandBindings.Add(new CommandBinding(NavigationCommands.BrowseBack,
            delegate(object s, ExecutedRoutedEventArgs e) { }));

            fraMain.CommandBindings.Add(new CommandBinding(NavigationCommands.BrowseForward,
            delegate(object s, ExecutedRoutedEventArgs e) { }));

            //ｽﾋﾟｰﾄﾞﾎﾞﾀﾝの初期表示は選択できる全項目
            menuBar.SpeedButtonItems = new ObservableCollection<MenuItem>(menuBar.CustomItems);

            // Created here but started only in Window_Loaded and stopped in Window_Closed, so
            // ticks only come while the window is shown.
            rebootTimer = new DispatcherTimer();
            rebootTimer.Interval = TimeSpan.FromSeconds(1);
            rebootTimer.Tick += rebootTimer_Tick;
        }

        #region ウィンドウのイベント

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

            // Started before the first page is shown, so a reboot flagged from any page is watched
            // from the start.
            rebootTimer.Start();

            //ｽﾀｰﾄ画面を表示
            ShowPage(new P0005Start());
        }

        /// <summary>
        /// 閉じる前に、編集中の内容を破棄してよいか確認します。
        /// </summary>
        /// <param name="sender">ｲﾍﾞﾝﾄを発生させたｲﾝｽﾀﾝｽ</param>
        /// <param name="e">Closingｲﾍﾞﾝﾄに関連するﾃﾞｰﾀ</param>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Cancelling keeps the window open when the user answers No to discarding unsaved
            // changes on the current page.
            if (!ConfirmLeavePage())
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// 閉じられため後処理.
        /// </summary>
        /// <param name="sender">ｲﾍﾞﾝﾄを発生させたｲﾝｽﾀﾝｽ</param>
        /// <param name="e">ｲﾍﾞﾝﾄに関連するﾃﾞｰﾀ</param>
        private void Window_Closed(object sender, EventArgs e)
        {
            // Stopped first so no tick runs while the rest of the shutdown happens.
            rebootTimer.Stop();

            //定周期処理を終了
            PeriodicProc.GetInstance().Terminate();

            // navi is set only in Window_Loaded, so it can be null if the window closes before
            // loading.
            if (navi != null)
            {
                navi.LoadCompleted -= NavigationService_LoadCompleted;
                navi = null;
            }
        }

        /// <summary>
        /// 再起動中は、通信が途切れてから再開したところで再起動中を解除します。
        /// </summary>
        /// <param name="sender">ｲﾍﾞﾝﾄを発生させたｲﾝｽﾀﾝｽ</param>
        /// <param name="e">ｲﾍﾞﾝﾄに関連するﾃﾞｰﾀ</param>
        private void rebootTimer_Tick(object sender, EventArgs e)
        {
            // The timer keeps ticking all the time; outside a reboot each tick returns here at
            // once.
            if (!IsRebooting)
            {
                return;
            }

            // Two phases: polling stopped marks the drop, and a later tick that sees polling again
            // ends the reboot. Example: ticks reading polling true, false, false, true clear
            // IsRebooting on the fourth tick. A drop that starts and ends between two ticks is
            // never seen, so IsRebooting stays true.
            if (!LightCurtainMem.IsPolling)
            {
                isRebootDisconnected = true;
            }
            else if (isRebootDisconnected)
            {
                // isRebootDisconnected is left true here; SetRebooting resets it before the next
                // reboot is watched.
                IsRebooting = false;
            }
        }

        #endregion

        #region ページ遷移

        /// <summary>
        /// ﾍﾟｰｼﾞ内or別ﾍﾟｰｼﾞで戻るﾎﾞﾀﾝがｸﾘｯｸされたときの処理
        /// </summary>
        private void PageGoBack()
        {
            // Set before GoBack so that when the earlier page finishes loading, all history is
            // removed and that page cannot go back any further.
            isRemoveBackEntry = true;
            navi.GoBack();
        }

        /// <summary>
        /// 画面遷移を行います。
        /// </summary>
        /// <param name="page">遷移先のﾍﾟｰｼﾞ</param>
        private void ShowPage(Page page)
        {
            //遷移処理用のｲﾍﾞﾝﾄを登録 (戻り先のﾍﾟｰｼﾞは登録済みのため二重に登録しない)
            if (page is IPage)
            {
                // Removing before adding means a page instance that is shown again, such as one
                // returned to from the monitor, gets exactly one subscription and does not raise
                // the same navigation twice.
                IPage p = (IPage)page;
                p.ShowPage -= ShowPage;
                p.ShowPage += ShowPage;
            }
            if (page is IDialog)
            {
                IDialog d = (IDialog)page;
                d.ShowDialog -= ShowDialog;
                d.ShowDialog += ShowDialog;
            }

            //戻れるﾍﾟｰｼﾞのときだけ遷移元を履歴に残す
            isRemoveBackEntry = true;
            // Only pages that can go back keep the page they came from in history; for any other
            // page isRemoveBackEntry stays true and history is cleared once it loads.
            if (page is IGoBack)
            {
                IGoBack g = (IGoBack)page;
                g.PageGoBack -= PageGoBack;
                g.PageGoBack += PageGoBack;
                // Example: home to the operation monitor keeps home in history; PageGoBack then
                // returns to home and clears history again.
                isRemoveBackEntry = false;
            }

            // The page's history entry does not exist yet when this returns; trimming waits for
            // LoadCompleted.
            navi.Navigate(page);
        }

        /// <summary>
        /// ﾍﾟｰｼﾞをﾓｰﾀﾞﾙﾀﾞｲｱﾛｸﾞで表示します。
        /// </summary>
        /// <param name="page">表示するﾍﾟｰｼﾞ</param>
        private void ShowDialog(Page page)
        {
            //光ｶｰﾃﾝ情報画面は、ﾒﾆｭｰからもﾍﾟｰｼﾞからも機器の情報を読み込んでから表示する
            P4002LigthCurtainInfo info = page as P4002LigthCurtainInfo;
            // When InitializeDialog returns false the dialog is not opened; any other page type
            // skips this check.
            if (info != null && !info.InitializeDialog())
            {
                return;
            }

            DialogWindow dialog = new DialogWindow(page);
            dialog.Owner = this;
            // With the owner set, the dialog stays above this window; NoResize fixes its size
            // whatever the page asks for.
            dialog.ResizeMode = ResizeMode.NoResize;

            // UIスレッド内でModalダイアログの表示
            Application.Current.Dispatcher.Invoke((Action)(() => { dialog.ShowDialog(); }), DispatcherPriority.Loaded);
        }

        /// <summary>
        /// ﾅﾋﾞｹﾞｰﾄが完了したときに呼ばれるｲﾍﾞﾝﾄﾞﾊﾝﾄﾞﾗ
        /// </summary>
        /// <param name="sender">ｲﾍﾞﾝﾄを発生させたｲﾝｽﾀﾝｽ</param>
        /// <param name="e">ﾅﾋﾞｹﾞｰｼｮﾝのｲﾍﾞﾝﾄに関するﾃﾞｰﾀが格納</param>
        private void NavigationService_LoadCompleted(object sender, NavigationEventArgs e)
        {
            //遷移が終わってから履歴を消す (Navigateの直後ではまだ履歴に入っていない)
            if (isRemoveBackEntry)
            {
                // RemoveBackEntry returns null once history is empty, so the loop drops every back
                // entry, not just the last one.
                while (navi.RemoveBackEntry() != null)
                {
                }
            }
        }

        /// <summary>
        /// 表示中のﾍﾟｰｼﾞに未保存の変更があれば、破棄してよいか確認します。
        /// </summary>
        /// <returns>ﾍﾟｰｼﾞを離れてよい場合はtrue</returns>
        private bool ConfirmLeavePage()
        {
            // Content that is not an IPage, or a page without changes, may always be left with no
            // question asked.
            IPage page = fraMain.Content as IPage;
            if (page == null || !page.IsPageModified)
            {
                return true;
            }
            MessageBoxExResult result = MessageBoxEx.Show(Common.Properties.Resources.MM0000_02_00135, MessageBoxExButton.YesNo, MessageBoxExImage.Question);
            // Only Yes allows leaving; No or any other result keeps the current page.
            return result == MessageBoxExResult.Yes;
        }

        #endregion

        #region ページから呼ばれるメソッド

        /// <summary>
        /// OSSD出力が変わる操作の前に、ﾕｰｻﾞに確認します。
        /// </summary>
        /// <returns>続行する場合はtrue、ｷｬﾝｾﾙされた場合はfalse</returns>
        public bool ConfirmOssdOkMessage()
        {
            // Any result other than OK, including a closed box, counts as cancel and stops the
            // caller's operation.
            MessageBoxExResult result = MessageBoxEx.Show(
                "The OSSD output of the light curtain may turn OFF during this operation.\r\nMake sure that the machine is in a safe state before continuing.",
                MessageBoxExButton.OKCancel, MessageBoxExImage.Warning);
            return result == MessageBoxExResult.OK;
        }

        #endregion

        #region メニュー

        /// <summary>
        /// 新規作成: 空の設定でﾗｲﾄｶｰﾃﾝ構成画面を表示します。
        /// </summary>
        public void miMainNew_Click(object sender, RoutedEventArgs e)
        {
            if (!ConfirmLeavePage())
            {
                return;
            }

            //編集中の設定を消すと、構成画面は新規登録として動く
            SettingDataXml.ClearAllData(SettingDataType.EDIT);
            // Selection goes back to the first channel because the cleared data no longer holds
            // the one that was chosen.
            UiSettings.GetInstance().SelectedChanel = 0;
            ShowPage(new P2001LigthCurtainConfig());
        }

        /// <summary>
        /// ﾌｧｲﾙを開く: .slcﾌｧｲﾙを読み込み、設定値一覧で確認してﾎｰﾑ画面を表示します。
        /// </summary>
        public void miMainOpen_Click(object sender, RoutedEventArgs e)
        {
            if (!ConfirmLeavePage())
            {
                return;
            }

            OpenFileBC bc = new OpenFileBC();
            string filePath;
            // A cancelled file dialog leaves every setting untouched.
            if (!bc.ShowOpenFileDialog(out filePath))
            {
                return;
            }

            // ファイルを開き、Tmpxmlに退避する
            string errMessage = string.Empty;
            if (!bc.LoadFileToSettingDataXml(SettingDataType.HandleData, filePath, ref errMessage))
            {
                // The partly loaded data is cleared before the error is shown, so a failed open
                // leaves HandleData empty.
                SettingDataXml.ClearAllData(SettingDataType.HandleData);
                MessageBoxEx.Show(errMessage, MessageBoxExButton.OK, MessageBoxExImage.Error);
                return;
            }

            // The file goes into recent history only when the user accepts it in the settings
            // list; a cancelled list leaves history as it was.
            if (ShowReadSettingList(P4001SettingList.DisplayContents.FileData, ConstUtil.TStruct.ConStatus.FileDataDisplay))
            {
                // 開いたファイルを使用済みファイルの先頭にする
                bc.AddOpenFileHistory(Path.GetFileName(filePath), filePath);
            }
        }

        /// <summary>
        /// 設定値一覧: 編集中の設定を一覧で表示します。ﾃｷｽﾄで保存できます。
        /// </summary>
        private void miMainSettingList_Click(object sender, RoutedEventArgs e)
        {
            if (!HasCurrentData())
            {
                return;
            }

            // Close mode shows the text-output button and needs no answer, so the result is
            // ignored.
            ShowSettingList(P4001SettingList.DisplayTypes.SingleList, P4001SettingList.DisplayContents.NowData,
                P4001SettingList.ButtonModes.Close, false, ConstUtil.TStruct.ConStatus.FileDataDisplay);
        }

        /// <summary>
        /// 保存: 編集中の設定を.slcﾌｧｲﾙに書き出します。
        /// </summary>
        private void miMainSave_Click(object sender, RoutedEventArgs e)
        {
            if (!HasCurrentData())
            {
                return;
            }

            SaveFileBC bc = new SaveFileBC(SaveFileBC.FileType.Slc);

            //最後に開いたﾌｧｲﾙのﾌｫﾙﾀﾞから選ぶ
            string dirPath = Path.GetDirectoryName(SoftSettingXml.GetData(SoftSettingXml.SOFT_SETTING_OPEN_FILE_PATH));
            // dirPath is taken from the last opened path; a cancelled dialog returns without
            // writing.
            if (!bc.OpenSaveFileDialog(dirPath))
            {
                return;
            }

            //書込めなかった場合はfalseが返る (例外は出ない)
            if (!SettingDataXml.Write(bc.FileName, SettingDataType.CurrentData))
            {
                MessageBoxEx.Show(Common.Properties.Resources.MM0000_04_00040, MessageBoxExButton.OK, MessageBoxExImage.Error);
            }
        }

        /// <summary>
        /// ﾗｲﾄｶｰﾃﾝから読込み: 全設定を読み込み、設定値一覧で確認してﾎｰﾑ画面を表示します。
        /// </summary>
        public void miMainLigthCurtainRead_Click(object sender, RoutedEventArgs e)
        {
            if (!ConfirmLeavePage())
            {
                return;
            }

            // Checked before reading so no progress window is opened without a link.
            if (!LightCurtainMem.IsConnected())
            {
                //Commの接続が無い時はエラーを返す
                MessageBoxEx.Show(Common.Properties.Resources.MM0005_04_00020, MessageBoxExButton.OK, MessageBoxExImage.Error);
                return;
            }

            // ReadAllData has already shown its error and cleared HandleData on failure.
            if (!ReadAllData(false))
            {
                return;
            }

            ShowReadSettingList(P4001SettingList.DisplayContents.LightCurtainData, LightCurtainMem.GetConStatus());
        }

        /// <summary>
        /// ﾗｲﾄｶｰﾃﾝへ書込み: 書込み画面でﾊﾟｽﾜｰﾄﾞを確認し、編集中の設定を書き込みます。
        /// </summary>
        private void miMainLigthCurtainWrite_Click(object sender, RoutedEventArgs e)
        {
            if (!HasCurrentData())
            {
                return;
            }

            if (!LightCurtainMem.IsConnected())
            {
                //Commの接続が無い時はエラーを返す
                MessageBoxEx.Show(Common.Properties.Resources.MM0005_04_00020, MessageBoxExButton.OK, MessageBoxExImage.Error);
                return;
            }

            // Writing shows the list in write mode first, so the user confirms what is going to be
            // sent.
            if (!ConfirmWriteSettingList())
            {
                return;
            }

            //書込み画面とBLLが参照する機器の情報と書込み先のｼﾘｱﾙを最新にする (書込み画面の初期化と同じ)
            bool isSucceeded = ProgressWindow.RunIndeterminateProgressSync(() =>
            {
                // A fresh GUID names this pause, so ProcRestart undoes only the pause taken here.
                string processId = Guid.NewGuid().ToString();
                PeriodicProc.GetInstance().ProcPause(processId);
                try
                {
                    // The && chain stops at the first failure: if 0x02 fails, 0x03 and 0x01 are
                    // not requested.
                    return LightCurtainMem.UpdateStruct0x02() && LightCurtainMem.UpdateStruct0x03() && LightCurtainMem.UpdateStruct0x01();
                }
                finally
                {
                    // In finally so periodic processing restarts even when an update throws.
                    PeriodicProc.GetInstance().ProcRestart(processId);
                }
            });
            if (!isSucceeded)
            {
                MessageBoxEx.Show(Common.Properties.Resources.MM0000_04_00020, MessageBoxExButton.OK, MessageBoxExImage.Error);
                return;
            }
            // Stored only after all three updates succeed, so the write target is taken from fresh
            // data.
            LightCurtainMem.SaveWriteProcessTarget();

            WriteLightCurtain dialog = new WriteLightCurtain();
            // ShowDialog returns only after the dialog closes, so ResultValue holds the user's
            // choice here.
            ShowDialog(dialog);
            if (dialog.ResultValue != SF4D.DialogResult.OK)
            {
                return;
            }

            if (!ConfirmOssdOkMessage())
            {
                return;
            }

            // Read on this thread before the worker starts, so the lambda uses this captured
            // value.
            ConstUtil.TStruct.ConStatus conStatus = LightCurtainMem.GetConStatus();
            // The five-parameter SetAllData overload is picked by its parameter types and passed
            // to the progress window with a lambda that calls the same overload.
            MethodInfo method = typeof(WriteLightCurtainBC).GetMethod(nameof(WriteLightCurtainBC.SetAllData),
                                    new Type[] { typeof(ConstUtil.TStruct.ConStatus), typeof(bool), typeof(string), typeof(ConstUtil.TStruct.ProtectModes), typeof(BackgroundWorker) });
            WriteLightCurtainBC.WriteResultType ret = ProgressWindow.RunProgressWorkerSync(method,
                worker => new WriteLightCurtainBC().SetAllData(conStatus, dialog.IsProtectChanged, dialog.NewProtectCode, dialog.NewProtectMode, worker));
            // false marks a light-curtain write, so the read-back and verify list target the light
            // curtain.
            ShowWriteResult(ret, false);
        }

        /// <summary>
        /// ﾗｲﾄｶｰﾃﾝ情報: 光ｶｰﾃﾝ情報画面を表示します。
        /// </summary>
        private void miMainLigthCurtainInfo_Click(object sender, RoutedEventArgs e)
        {
            // The info page loads device data in ShowDialog through InitializeDialog before it is
            // shown.
            ShowDialog(new P4002LigthCurtainInfo(P4002LigthCurtainInfo.TargetType.Sf4d));
        }

        /// <summary>
        /// 動作ﾓﾆﾀ: 動作ﾓﾆﾀ画面を表示します。戻ると今のﾍﾟｰｼﾞに戻ります。
        /// </summary>
        public void miMainOperationMonitor_Click(object sender, RoutedEventArgs e)
        {
            if (!ConfirmLeavePage())
            {
                return;
            }

            // Checked in order: no polling, then lockout, then no connection; only the first
            // failing check shows its message.
            if (!LightCurtainMem.IsPolling)
            {
                MessageBoxEx.Show(Common.Properties.Resources.MM0000_04_00020, MessageBoxExButton.OK, MessageBoxExImage.Error);
                return;
            }
            else if (LightCurtainMem.IsLockout())
            {
                MessageBoxEx.Show(Common.Properties.Resources.MM0000_04_00070, MessageBoxExButton.OK, MessageBoxExImage.Error);
                return;
            }
            else if (!LightCurtainMem.IsConnected())
            {
                //Commの接続が無い時はエラーを返す
                MessageBoxEx.Show(Common.Properties.Resources.MM0005_04_00020, MessageBoxExButton.OK, MessageBoxExImage.Error);
                return;
            }

            P3001OperationMonitor page = new P3001OperationMonitor();
            // The current page is handed over so the monitor has a page to go back to; it is shown
            // as an IGoBack page, so history is kept.
            page.PageFrom = fraMain.Content as Page;
            ShowPage(page);
        }

        /// <summary>
        /// IFﾕﾆｯﾄから読込み: IFﾕﾆｯﾄが保持する設定を読み込み、設定値一覧で確認してﾎｰﾑ画面を表示します。
        /// </summary>
        public void miMainIfUnitRead_Click(object sender, RoutedEventArgs e)
        {
            if (!ConfirmLeavePage())
            {
                return;
            }

            if (LightCurtainMem.IsIfUnitInitialized())
            {
                // 未初期化の場合
                MessageBoxEx.Show(Common.Properties.Resources.MM0000_04_00060, MessageBoxExButton.OK, MessageBoxExImage.Error);
                return;
            }
            else if (!LightCurtainMem.IsIfUnitConnected())
            {
                // 未接続の場合
                MessageBoxEx.Show(Common.Properties.Resources.MM0000_04_00150, MessageBoxExButton.OK, MessageBoxExImage.Error);
                return;
            }

            // Reads into HandleData the same way as the light-curtain read, with the IF unit's
            // error text on failure.
            if (!ReadAllData(true))
            {
                return;
            }

            ShowReadSettingList(P4001SettingList.DisplayContents.LightCurtainData, LightCurtainMem.GetConStatus());
        }

        /// <summary>
        /// IFﾕﾆｯﾄへ書込み: 書込み画面でﾊﾟｽﾜｰﾄﾞを決め、編集中の設定をIFﾕﾆｯﾄに書き込みます。
        /// </summary>
        private void miMainIfUnitWrite_Click(object sender, RoutedEventArgs e)
        {
            if (!HasCurrentData())
            {
                return;
            }

            //記憶が空や初期化直後のIFﾕﾆｯﾄにも書き込めるよう、応答しているかで判断する
            if (!LightCurtainMem.IsPolling)
            {
                // 未接続の場合
                MessageBoxEx.Show(Common.Properties.Resources.MM0000_04_00150, MessageBoxExButton.OK, MessageBoxExImage.Error);
                return;
            }

            if (!ConfirmWriteSettingList())
            {
                return;
            }

            WriteIFModule dialog = new WriteIFModule();
            ShowDialog(dialog);
            if (dialog.ResultValue != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }

            if (!ConfirmOssdOkMessage())
            {
                return;
            }

            // The three-parameter SetAllData overload takes no connection status, unlike the
            // light-curtain write.
            MethodInfo method = typeof(WriteLightCurtainBC).GetMethod(nameof(WriteLightCurtainBC.SetAllData),
                                    new Type[] { typeof(string), typeof(ConstUtil.TStruct.ProtectModes), typeof(BackgroundWorker) });
            WriteLightCurtainBC.WriteResultType ret = ProgressWindow.RunProgressWorkerSync(method,
                worker => new WriteLightCurtainBC().SetAllData(dialog.NewProtectCode, dialog.NewProtectMode, worker));
            // true makes ShowWriteResult read back from the IF unit and show the IF list.
            ShowWriteResult(ret, true);
        }

        /// <summary>
        /// IFﾕﾆｯﾄ情報: IFﾕﾆｯﾄ情報画面 (ｺﾋﾟｰﾌﾟﾛﾃｸﾄの設定・解除・初期化) を表示します。
        /// </summary>
        private void miMainIfUnitInfo_Click(object sender, RoutedEventArgs e)
        {
            ShowDialog(new P4002LigthCurtainInfo(P4002LigthCurtainInfo.TargetType.IfModule));
        }

        /// <summary>
        /// 出荷設定: 出荷設定画面を表示します。
        /// </summary>
        private void miMainShipmentSetting_Click(object sender, RoutedEventArgs e)
        {
            ShowDialog(new P9002ShipmentSetting());
        }

        /// <summary>
        /// ﾊﾟｽﾜｰﾄﾞ表示: 各CHのﾊﾟｽﾜｰﾄﾞ表示画面を表示します。
        /// </summary>
        private void miMainPasswordShow_Click(object sender, RoutedEventArgs e)
        {
            P9003PasswordShow page = new P9003PasswordShow();
            // As with the info page, data is loaded first and a false result shows nothing.
            if (!page.InitializeDialog())
            {
                return;
            }
            ShowDialog(page);
        }

        /// <summary>
        /// IFﾓｼﾞｭｰﾙ検査: IFﾓｼﾞｭｰﾙ検査画面を表示します。
        /// </summary>
        private void miMainIfModuleTest_Click(object sender, RoutedEventArgs e)
        {
            ShowDialog(new P9004IFModuleTest());
        }

        /// <summary>
        /// ﾊﾞｰｼﾞｮﾝ情報: ﾊﾞｰｼﾞｮﾝ画面を表示します。
        /// </summary>
        private void miMainVersion_Click(object sender, RoutedEventArgs e)
        {
            ShowDialog(new P4004Version());
        }

        /// <summary>
        /// ﾋﾞﾙﾄﾞ日付: ﾋﾞﾙﾄﾞ日付画面を表示します。
        /// </summary>
        private void miMainBuildDate_Click(object sender, RoutedEventArgs e)
        {
            ShowDialog(new P9005BuildDate());
        }

        /// <summary>
        /// 読み込んだ設定(Tmpxml)を設定値一覧で確認し、OKなら編集中の設定にしてﾎｰﾑ画面を表示します。
        /// </summary>
        /// <param name="content">一覧に表示する内容</param>
        /// <param name="conStatus">機器状態</param>
        /// <returns>OKで取り込んだ場合はtrue</returns>
        private bool ShowReadSettingList(P4001SettingList.DisplayContents content, ConstUtil.TStruct.ConStatus conStatus)
        {
            // 設定値一覧を表示する
            if (ShowSettingList(P4001SettingList.DisplayTypes.SingleList, content, P4001SettingList.ButtonModes.OkCancel, false, conStatus)
                != SF4D.DialogResult.OK)
            {
                // 取消、印刷時にTmpxmlをクリア処理
                SettingDataXml.ClearAllData(SettingDataType.HandleData);
                // Cancel or any result other than OK discards HandleData, so CurrentData and the
                // current page stay as they were.
                return false;
            }

            // 0003にTmpxmlを退避する
            SettingDataXml.CopyAllData(SettingDataType.HandleData, SettingDataType.CurrentData, false);
            SettingDataXml.ClearAllData(SettingDataType.HandleData);
            UiSettings.GetInstance().SelectedChanel = 0;
            // Reset so the home page's indicator preview starts red as on a freshly opened file.
            LightCurtainUtil.IndicatorLightDisplayState = LightCurtainUtil.IndicatorLightDisplayList.RedOn;
            ShowPage(new P0006Home());
            return true;
        }

        /// <summary>
        /// 設定値一覧を表示します。閉じるﾎﾞﾀﾝの一覧はﾃｷｽﾄで保存できます。
        /// </summary>
        /// <param name="displayType">単独表示か照合表示か</param>
        /// <param name="content">一覧に表示する内容</param>
        /// <param name="buttonMode">OK/ｷｬﾝｾﾙか閉じるか</param>
        /// <param name="writeMode">書込み前の確認か</param>
        /// <param name="conStatus">機器状態</param>
        /// <returns>押されたﾎﾞﾀﾝ</returns>
        private SF4D.DialogResult ShowSettingList(P4001SettingList.DisplayTypes displayType, P4001SettingList.DisplayContents content,
            P4001SettingList.ButtonModes buttonMode, bool writeMode, ConstUtil.TStruct.ConStatus conStatus)
        {
            P4001SettingList list = new P4001SettingList();
            list.DisplayType = displayType;
            list.DisplayContent = content;
            list.ButtonMode = buttonMode;
            // Only the Close mode gets the text-output button; OK/Cancel lists used for reads and
            // writes do not.
            list.UseTextOutButton = buttonMode == P4001SettingList.ButtonModes.Close;
            list.WriteMode = writeMode;
            list.ConStatus = conStatus;
            // ShowDialog blocks until the list closes, so ResultValue below is the final answer.
            ShowDialog(list);
            return list.ResultValue;
        }

        /// <summary>
        /// 編集中の設定にCHが無い (新規作成・読込み前) 場合はﾒｯｾｰｼﾞを表示します。
        /// </summary>
        /// <returns>設定がある場合はtrue</returns>
        private bool HasCurrentData()
        {
            // Zero settings means nothing has been created or read yet; the error message is shown
            // here so callers only return.
            if (SettingDataXml.GetConfigInfo(SettingDataType.CurrentData).Settings.Count > 0)
            {
                return true;
            }
            MessageBoxEx.Show(Common.Properties.Resources.MM0000_04_00030, MessageBoxExButton.OK, MessageBoxExImage.Error);
            return false;
        }

        /// <summary>
        /// 書き込む前に、編集中の設定を一覧で確認します。
        /// </summary>
        /// <returns>OKで書き込む場合はtrue</returns>
        private bool ConfirmWriteSettingList()
        {
            // writeMode true tells the list this is the check before writing; only OK lets the
            // write go on.
            return ShowSettingList(P4001SettingList.DisplayTypes.SingleList, P4001SettingList.DisplayContents.NowData,
                       P4001SettingList.ButtonModes.OkCancel, true, LightCurtainMem.GetConStatus()) == SF4D.DialogResult.OK;
        }

        /// <summary>
        /// ﾗｲﾄｶｰﾃﾝまたはIFﾕﾆｯﾄの全設定を読込み設定(Tmpxml)に読み込みます。
        /// 失敗したら読み込んだﾃﾞｰﾀを消し、ｴﾗｰを表示します。
        /// </summary>
        /// <param name="isIfUnit">IFﾕﾆｯﾄから読み込む場合はtrue</param>
        /// <returns>読み込めた場合はtrue</returns>
        private bool ReadAllData(bool isIfUnit)
        {
            // The flag picks both the reflected method name and the lambda call, so the two always
            // refer to the same read; both overloads take a data type and a worker.
            MethodInfo method = typeof(ReadLightCurtainBC).GetMethod(
                                    isIfUnit ? nameof(ReadLightCurtainBC.GetIfUnitAllData) : nameof(ReadLightCurtainBC.GetLightCurtainAllData),
                                    new Type[] { typeof(SettingDataType), typeof(BackgroundWorker) });
            // Data always goes to HandleData, never straight into CurrentData, so a failed read
            // cannot damage the edited settings.
            bool ret = ProgressWindow.RunProgressWorkerSync(method, worker => isIfUnit
                           ? new ReadLightCurtainBC().GetIfUnitAllData(SettingDataType.HandleData, worker)
                           : new ReadLightCurtainBC().GetLightCurtainAllData(SettingDataType.HandleData, worker));
            if (!ret)
            {
                // 失敗したら、読み込んだデータはクリアしておく
                SettingDataXml.ClearAllData(SettingDataType.HandleData);
                // The message differs by target: IF-unit reads get their own error text.
                MessageBoxEx.Show(isIfUnit ? Common.Properties.Resources.MM0005_04_00001 : Common.Properties.Resources.MM0000_04_00020,
                    MessageBoxExButton.OK, MessageBoxExImage.Error);
            }
            return ret;
        }

        /// <summary>
        /// 書込み結果を表示します。成功した場合は書き込んだ設定を読み戻し、照合一覧で編集中の設定と比べます。
        /// </summary>
        /// <param name="ret">書込み結果</param>
        /// <param name="isIfUnit">IFﾕﾆｯﾄに書き込んだ場合はtrue</param>
        private void ShowWriteResult(WriteLightCurtainBC.WriteResultType ret, bool isIfUnit)
        {
            // Only OK counts as success; every other write result shows the same error and skips
            // the read-back.
            if (ret == WriteLightCurtainBC.WriteResultType.OK)
            {
                //書き込みを成功した場合
                MessageBoxEx.Show(Common.Properties.Resources.MM4002_01_30030, MessageBoxExButton.OK, MessageBoxExImage.Information);

                // The written target is read back into HandleData and shown as a verify list; if
                // the read fails, ReadAllData has already shown its error and cleared the data.
                if (ReadAllData(isIfUnit))
                {
                    ShowSettingList(P4001SettingList.DisplayTypes.VerifyList,
                        isIfUnit ? P4001SettingList.DisplayContents.IF : P4001SettingList.DisplayContents.LightCurtainData,
                        P4001SettingList.ButtonModes.Close, false, LightCurtainMem.GetConStatus());
                    // Cleared after the verify list closes, since the read-back data is used only
                    // for this comparison.
                    SettingDataXml.ClearAllData(SettingDataType.HandleData);
                }
            }
            else
            {
                MessageBoxEx.Show(Common.Properties.Resources.MM0000_04_00020, MessageBoxExButton.OK, MessageBoxExImage.Error);
            }
        }

        #endregion
    }
}
