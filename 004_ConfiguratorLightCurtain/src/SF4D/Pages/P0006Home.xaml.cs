/*
 * Runs the home page that shows the light curtains reported by Dal.LightCurtainMem and links to
 * the settings and monitor pages. Page_Loaded sets the page's transform and draws the curtain view
 * once. It then starts a one-second DispatcherTimer whose every tick redraws the view through
 * ShowConnectLightCurtains, and Page_Unloaded stops and releases that timer. The navigation
 * handlers first ask FunctionLimitUtil whether a function code is enabled in the active settings,
 * then raise ShowPage or ShowDialog with a new page. The reboot handler sends a reboot request and
 * sets MainWindow's rebooting flag, which later redraws read to choose their messages.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using Common.Xml;
using Common.Xml.LightCurtain;
using Common.Windows;
using Controls;
using Controls.UserControls;
using System.Windows.Threading;


namespace SF4D.Pages
{
    /*
     * クラス：P0006Home
     * 概要　：メインのページ作り方固定、適当に修正
     */
    public partial class P0006Home : Page, IPage, IDialog
    {
        #region イベント

        /// <summary>ページ遷移するためのイベント</summary>
        public event Action<Page> ShowPage;

        /// <summary>ダイアログ表示するためのイベント</summary>
        public event Action<Page> ShowDialog;

        #endregion

        //ページの状態を監視するタイマ
        private DispatcherTimer timer;

        #region コンストラクタ


        /*
        * コンストラクタ起動処理
        * メインのページ作り方固定、適当に修正
        */
        public P0006Home()
        {
            InitializeComponent();

            // The channel selector on this page only shows the active settings and selected
            // channel; editing is turned off here.
            channelSelector.CanEdit = false;


        }

        #endregion

        #region インターフェース実装

        /*
         * プロパティ
         * 行列操作
         */
        public System.Windows.Media.Matrix Mat
        {
            // Mat reads and writes the matrix of the mtrans transform; Page_Loaded copies
            // MainWindow.Matrix into it so the page uses the window's current transform.
            get { return mtrans.Matrix; }
            set
            {
                mtrans.Matrix = value;
            }
        }


        /*
         * プロパティ
         * ページ情報を取得します。
         */
        public bool IsPageModified
        {
            // Always false: the page's own code writes no settings, so it never reports unsaved
            // changes.
            get { return false; }
        }

        /*
         * 処理概要　　：各項目の値チェックを実施する。
         * 戻り値　　　：チェック結果
         * 引数　　　　：なし
         */
        public bool SaveSettingData()
        {
            // Every call throws a plain Exception, so nothing is checked or saved through this
            // page.
            throw new Exception();
        }


        /*
        * この画面に表示する処理
        */
        private void ShowConnectLightCurtains()
        {
            // 通信しているか
            if (!Dal.LightCurtainMem.IsPolling)
            {
                // ACが再起動中か判断
                if (MainWindow.IsRebooting)
                {
                    //リブート中のメッセージ
                    lblNoLightCurtainMsg.Visibility = Visibility.Collapsed;
                    // When polling is off, exactly one of the two labels is shown: the reboot
                    // label while MainWindow.IsRebooting is set, the no-curtain label otherwise.
                    lblRebootLightCurtainMsg.Visibility = Visibility.Visible;
                }
                else
                {
                    //通常のメッセージ
                    lblNoLightCurtainMsg.Visibility = Visibility.Visible;
                    lblRebootLightCurtainMsg.Visibility = Visibility.Collapsed;
                }
                // ボタン制御
                btnUpdateError.IsEnabled = false;
                btnReboot.IsEnabled = false;
                // The status text is cleared and both buttons disabled, so a lost connection never
                // leaves stale status or clickable actions.
                txtConnectStatus.Text = string.Empty;
            }
            else
            {
                //ACが再起動中なら下のボタン制御しない
                if (!MainWindow.IsRebooting)
                {
                    btnReboot.IsEnabled = true;
                    // The status text is only rewritten while no reboot is in progress, so during
                    // a reboot the last status text stays on screen.
                    switch (Dal.LightCurtainMem.GetConStatus())
                    {
                        case Common.Util.ConstUtil.TStruct.ConStatus.RegularConn:
                            //正常状態
                            txtConnectStatus.Text = Common.Properties.Resources.CM0006_00_00020;
                            break;
                        case Common.Util.ConstUtil.TStruct.ConStatus.NoConn:
                            //終了状態
                            txtConnectStatus.Text = Common.Properties.Resources.CM0006_00_00030;
                            break;
                        case Common.Util.ConstUtil.TStruct.ConStatus.DowngradeConn:
                            txtConnectStatus.Text = Common.Properties.Resources.CM0006_00_00040;
                            break;
                        // Any status other than the three handled cases leaves the status text
                        // empty.
                        default:
                            txtConnectStatus.Text = string.Empty;
                            break;
                    }
                }

                // The channel count drives the messages, the button states and how many curtain
                // grids are shown below.
                int count = Dal.LightCurtainMem.GetChCount();
                if (count <= 0)
                {   
                    //ACが再起動中か判断
                    if (MainWindow.IsRebooting)
                    {
                        //リブート中のメッセージ
                        lblNoLightCurtainMsg.Visibility = Visibility.Collapsed;
                        lblRebootLightCurtainMsg.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        //通常のメッセージ
                        lblNoLightCurtainMsg.Visibility = Visibility.Visible;
                        lblRebootLightCurtainMsg.Visibility = Visibility.Collapsed;
                    }

                    btnUpdateError.IsEnabled = false;
                    btnReboot.IsEnabled = false;
                } 
                else 
                {
                    //接続できたらメッセージ全て非表示
                    lblNoLightCurtainMsg.Visibility = Visibility.Collapsed;
                    lblRebootLightCurtainMsg.Visibility = Visibility.Collapsed;

                    btnUpdateError.IsEnabled = true;
                    btnReboot.IsEnabled = true;
                }


                // サーバからカーテンが5本以上取れることはない
                if (5 < count) { return; }

                //送信対象を取得する
                Structure.Com.SendTarget target;
                // Reaching this point means count is at most 5. A ConStatus of 1 in struct 0x02
                // selects TO_R and any other value selects TO_G; the target decides which side
                // GetTypeName reads each model name from.
                if (Dal.LightCurtainMem.GetStruct0x02().ConStatus == 1)
                {
                    target = Structure.Com.SendTarget.TO_R;
                }
                else
                {
                    target = Structure.Com.SendTarget.TO_G;
                }

                List<string> LightCurtainList = new List<string>();

                // 登録されている分のLightCurtain名を取得する
                for (int i = 0; i < count; i++)
                {
                    // List index i is the 0-based channel number, so LightCurtainList[0] holds
                    // channel 1's model name.
                    LightCurtainList.Add(Dal.LightCurtainMem.GetTypeName(i, target));

                }

                // 表示しているものを非表示にする
                foreach (Grid dispNone in this.stackImage.Children)
                {
                    // Every grid is hidden first, so grids for curtains that are no longer
                    // reported disappear on the next tick.
                    dispNone.Visibility = Visibility.Collapsed;
                }

                // masterCount counts down from 5 as the grids are walked, so the first grid stands
                // for channel 5 and the last for channel 1. With count 2, for example, the first
                // three grids stay hidden (5, 4, 3 > 2), the fourth shows LightCurtainList[1] and
                // the fifth shows LightCurtainList[0].
                int masterCount = 5;
                // 表示する
                foreach (Grid dispCh in this.stackImage.Children)
                {
                    //Ch総数より上は表示しない。
                    if (masterCount <= count)
                    {
                        // Only grids whose channel number is within count become visible; their
                        // labels are then filled by Tag.
                        dispCh.Visibility = Visibility.Visible;

                        foreach (var Ch in dispCh.Children)
                        {
                            if (Ch is Label)
                            {
                                // Noneは飛ばす
                                if (((Label)Ch).Tag == null) { continue; }

                                // Labels are told apart by Tag: "modelname" gets the model name of
                                // this channel, and "lockout" gets the lockout text or is cleared;
                                // labels with no Tag are left untouched.
                                if (((Label)Ch).Tag.ToString() == "modelname")
                                {
                                    ((Label)Ch).Content = LightCurtainList[masterCount - 1];
                                }

                                // ロックアウト中なら
                                if (((Label)Ch).Tag.ToString() == "lockout")
                                {
                                    // ロックアウト中のものにはラベルロックアウト中を表示する
                                    if (Dal.LightCurtainMem.IsLockout(masterCount - 1))
                                    {
                                        ((Label)Ch).Content = Common.Properties.Resources.CM0006_00_00010;
                                    }
                                    else
                                    {
                                        ((Label)Ch).Content = string.Empty;
                                    }
                                }
                            }
                        }
                    }

                    //リストのIndexを減らす
                    masterCount--;
                }

                // 投光器表示をする
                int projectorCount = Dal.LightCurtainMem.GetProjectorChCount();

                // 受光器表示をする
                int receiverCount = Dal.LightCurtainMem.GetReceiverChCount();

                // All five projector markers are hidden, then shown by threshold, so
                // projectorCount 3 shows tokoCH1 to tokoCH3. Any count of 5 or more shows all
                // five, and a count of 0 or less shows none.
                this.tokoCH1.Visibility = Visibility.Collapsed;
                this.tokoCH2.Visibility = Visibility.Collapsed;
                this.tokoCH3.Visibility = Visibility.Collapsed;
                this.tokoCH4.Visibility = Visibility.Collapsed;
                this.tokoCH5.Visibility = Visibility.Collapsed;

                if (projectorCount > 0)
                {
                    this.tokoCH1.Visibility = Visibility.Visible;
                }
                if (projectorCount > 1)
                {
                    this.tokoCH2.Visibility = Visibility.Visible;
                }
                if (projectorCount > 2)
                {
                    this.tokoCH3.Visibility = Visibility.Visible;
                }
                if (projectorCount > 3)
                {
                    this.tokoCH4.Visibility = Visibility.Visible;
                }
                if (projectorCount > 4)
                {
                    this.tokoCH5.Visibility = Visibility.Visible;
                } 

                // 受光器表示をする
                jukoCH1.Visibility = Visibility.Collapsed;
                // The receiver markers follow the same hide-then-threshold steps, using
                // receiverCount and the jukoCH1 to jukoCH5 markers.
                jukoCH2.Visibility = Visibility.Collapsed;
                jukoCH3.Visibility = Visibility.Collapsed;
                jukoCH4.Visibility = Visibility.Collapsed;
                jukoCH5.Visibility = Visibility.Collapsed;

                // Because each test is a plain greater-than, receiverCount 1 shows only jukoCH1,
                // and the markers always form a run starting at CH1.
                if (receiverCount > 0)
                {
                    jukoCH1.Visibility = Visibility.Visible;
                }
                if (receiverCount > 1)
                {
                    jukoCH2.Visibility = Visibility.Visible;
                }
                if (receiverCount > 2)
                {
                    jukoCH3.Visibility = Visibility.Visible;
                }
                if (receiverCount > 3)
                {
                    jukoCH4.Visibility = Visibility.Visible;
                }
                if (receiverCount > 4)
                {
                    jukoCH5.Visibility = Visibility.Visible;
                } 
            }

        }



        /*
         * メインページ固定なので、勝手に直さない
         * メインのページ遷移固定　Loaded
         */
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // The transform is set before the first draw, so the page appears at the window's
            // current transform from the start.
            Mat = MainWindow.Matrix;

            // The view is drawn once right away; without this the page would show its default
            // layout until the first timer tick a second later.
            ShowConnectLightCurtains();

            var interval = 1000;
            timer = new DispatcherTimer(DispatcherPriority.Normal);
            // The timer ticks every 1000 ms on this page's dispatcher thread, so TickTimer can
            // change controls directly.
            timer.Interval = new TimeSpan(0, 0, 0, 0, interval);
            timer.Tick += TickTimer;
            timer.Start();
            
            // The selector gets its settings from the active configuration and its channel from
            // the shared UiSettings instance each time the page loads.
            this.channelSelector.ConfigSettings = SettingDataXml.GetConfigInfo(SettingDataType.Active).Settings;
            this.channelSelector.SelectedChannel = UiSettings.GetInstance().SelectedChanel;
        }
                 

        /*
         * メインのページ遷移固定　Unloaded
         */
        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            // Page_Loaded creates a new timer on every load, so unloading stops it and removes the
            // handler. Without this, the old timer would keep redrawing a page that is no longer
            // shown.
            timer.Stop();
            timer.Tick -= TickTimer;
            timer = null;
        }

        /*
         * タイマーが起動するごとの処理
         */
        private void TickTimer(object sender, EventArgs e)
        {
            ShowConnectLightCurtains();
        }

        /*
         * ダイアログを開く
         */
        private void btnUpdateError_Click(object sender, RoutedEventArgs e)
        {
            // The info dialog is opened for the Sf4d target.
            var dialog = new Pages.P4002LigthCurtainInfo(P4002LigthCurtainInfo.TargetType.Sf4d);
            // The error tab is selected before the dialog is handed to ShowDialog, so the dialog
            // opens on that tab.
            dialog.tbTabMain.SelectedItem = dialog.tbTabError;
            // The dialog is shown through the ShowDialog event, whose subscriber does the actual
            // display.
            ShowDialog(dialog);

            return;

        }

        /*
         * ACの再起動を行う
         */
        private void btnReboot_Click(object sender, RoutedEventArgs e)
        {
            // The reboot request is sent only after the user confirms with OK; any other result
            // leaves everything unchanged.
            MessageBoxExResult ret = Common.Windows.MessageBoxEx.Show(Common.Properties.Resources.MM0000_02_00020, MessageBoxExButton.OKCancel, MessageBoxExImage.Question);
            
            if (ret != MessageBoxExResult.OK)
            {
                return;
            }

            //再起動ボタンを押したらボタンを活性非活性にさせる
            this.btnReboot.IsEnabled = false;
            
            //20130724 ハードエラー回避　リブート指示
            if (!Dal.SendStructUtil.SendStruct0x41())
            {
                // If sending struct 0x41 fails, an error is shown and the reboot button stays
                // disabled until a later tick, while polling without a reboot in progress, enables
                // it again. On success SetRebooting makes the following redraws show the reboot
                // message.
                Common.Windows.MessageBoxEx.Show(Common.Properties.Resources.MM0000_04_00020, MessageBoxExButton.OK, MessageBoxExImage.Error);
            }
            else
            {
                //再起動中の状態にする。
                MainWindow.SetRebooting();
            }

        }


        /*
         * ページ遷移
         */
        private void btnLigthCurtainConfig_Click(object sender, RoutedEventArgs e)
        {
            // 機能制限を行う
            FunctionLimitUtil.FunctionLimitTypes Ret = FunctionLimitUtil.FunctionEnabled(SettingDataXml.GetConfigInfo(SettingDataType.Active).Settings, "2001");

            // Function code "2001" must be reported as Enabled; any other result shows the
            // restriction message and stays on this page.
            if (Ret != FunctionLimitUtil.FunctionLimitTypes.Enabled)
            {
                Common.Windows.MessageBoxEx.Show(Common.Properties.Resources.MM0006_03_10030, MessageBoxExButton.OK, MessageBoxExImage.Information);
                return;
            }


            //p2001
            P2001LigthCurtainConfig page = new P2001LigthCurtainConfig();
            // PageFrom is set to this page before navigating, so the configuration page gets a
            // reference to the home page.
            page.PageFrom = this;
            ShowPage(page);
        }

        /*
         * ページ遷移
         */
        private void btnpIOLine_Click(object sender, RoutedEventArgs e)
        {
            // 機能制限を行う
            FunctionLimitUtil.FunctionLimitTypes Ret = FunctionLimitUtil.FunctionEnabled(SettingDataXml.GetConfigInfo(SettingDataType.Active).Settings, "2002");

            // Function code "2002" gates the I/O line page in the same way, with the same
            // restriction message.
            if (Ret != FunctionLimitUtil.FunctionLimitTypes.Enabled)
            {
                Common.Windows.MessageBoxEx.Show(Common.Properties.Resources.MM0006_03_10030, MessageBoxExButton.OK, MessageBoxExImage.Information);
                return;
            }
                //p2002
                P2002IOLine page = new P2002IOLine();
                // As with the configuration page, this page passes itself as PageFrom before
                // raising ShowPage.
                page.PageFrom = this;
                ShowPage(page);
        }

        /*
         * ページ遷移
         */
        private void btnMuting_Click(object sender, RoutedEventArgs e)
        {
            // 機能制限を行う
            FunctionLimitUtil.FunctionLimitTypes MutingRet = FunctionLimitUtil.FunctionEnabled(SettingDataXml.GetConfigInfo(SettingDataType.Active).Settings, "1001");
            // Two function codes are read for the muting page: "1001" and "1002".
            FunctionLimitUtil.FunctionLimitTypes MutingLineRet = FunctionLimitUtil.FunctionEnabled(SettingDataXml.GetConfigInfo(SettingDataType.Active).Settings, "1002");

            // The page is blocked only when neither code is Enabled; either one being enabled is
            // enough to go on.
            if (MutingRet != FunctionLimitUtil.FunctionLimitTypes.Enabled && MutingLineRet != FunctionLimitUtil.FunctionLimitTypes.Enabled)
            {
                Common.Windows.MessageBoxEx.Show(Common.Properties.Resources.MM0006_03_10030, MessageBoxExButton.OK, MessageBoxExImage.Information);
                return;
            }

            var CableSetting = SettingDataXml.GetCableInfo(SettingDataType.Active).CableSetting;
            // Even when the function is allowed, the active cable setting must have muting
            // enabled, or a separate message is shown and navigation stops.
            if (!SettingDataXml.GetCableInfo(SettingDataType.Active).CableSetting.MutingEnabled)
            {
                Common.Windows.MessageBoxEx.Show(Common.Properties.Resources.MM0006_03_10040, MessageBoxExButton.OK, MessageBoxExImage.Information);
                return;
            }

            // The muting chart page is shown without a PageFrom reference.
            P1001MutingChart page = new P1001MutingChart();
            ShowPage(page);
        }


        /*
         * ページ遷移
         */
        private void btnBlanking_Click(object sender, RoutedEventArgs e)
        {
            // 機能制限を行う
            FunctionLimitUtil.FunctionLimitTypes Ret = FunctionLimitUtil.FunctionEnabled(SettingDataXml.GetConfigInfo(SettingDataType.Active).Settings, "1003");

            // Function code "1003" alone decides access to the blanking page.
            if (Ret != FunctionLimitUtil.FunctionLimitTypes.Enabled)
            {
                Common.Windows.MessageBoxEx.Show(Common.Properties.Resources.MM0006_03_10030, MessageBoxExButton.OK, MessageBoxExImage.Information);
                return;
            }

            // The blanking page is shown without a PageFrom reference.
            P1003Blanking page = new P1003Blanking();
            ShowPage(page);
        }


        /*
         * ページ遷移
         */
        private void btnInterLock_Click(object sender, RoutedEventArgs e)
        {

            // 機能制限を行う
            FunctionLimitUtil.FunctionLimitTypes InterlockRet = FunctionLimitUtil.FunctionEnabled(SettingDataXml.GetConfigInfo(SettingDataType.Active).Settings, "1004");
            // The interlock page checks function codes "1004" and "1005".
            FunctionLimitUtil.FunctionLimitTypes ModeSelectRet = FunctionLimitUtil.FunctionEnabled(SettingDataXml.GetConfigInfo(SettingDataType.Active).Settings, "1005");

            // As with muting, navigation is blocked only when both codes are not Enabled.
            if (InterlockRet != FunctionLimitUtil.FunctionLimitTypes.Enabled && ModeSelectRet != FunctionLimitUtil.FunctionLimitTypes.Enabled)
            {
                Common.Windows.MessageBoxEx.Show(Common.Properties.Resources.MM0006_03_10030, MessageBoxExButton.OK, MessageBoxExImage.Information);
                return;
            }

            // The interlock page is shown without a PageFrom reference.
            P1004InterLock page = new P1004InterLock();
            ShowPage(page);
        }


        /*
        * ページ遷移
        */
        private void btnIndicatorLight_Click(object sender, RoutedEventArgs e)
        {
            // 機能制限を行う
            FunctionLimitUtil.FunctionLimitTypes Ret = FunctionLimitUtil.FunctionEnabled(SettingDataXml.GetConfigInfo(SettingDataType.Active).Settings, "2003");

            // Function code "2003" gates the indicator light page.
            if (Ret != FunctionLimitUtil.FunctionLimitTypes.Enabled)
            {
                Common.Windows.MessageBoxEx.Show(Common.Properties.Resources.MM0006_03_10030, MessageBoxExButton.OK, MessageBoxExImage.Information);
                return;
            }
            //p2003

            P2003IndicatorLight page = new P2003IndicatorLight();
            // The indicator light page is shown without a PageFrom reference.
            ShowPage(page);
        }

        /*
        * ページ遷移
        */
        private void btnOperationMonitor_Click(object sender, RoutedEventArgs e)
        {
            // The operation monitor checks run in this order: polling, then any lockout, then
            // connection, then function code "3001". The first failure shows its own message and
            // stops navigation.
            if (!Dal.LightCurtainMem.IsPolling)
            {
                Common.Windows.MessageBoxEx.Show(Common.Properties.Resources.MM0000_04_00020, MessageBoxExButton.OK, MessageBoxExImage.Error);
                return;
            }
            else if (Dal.LightCurtainMem.IsLockout())
            {
                // This IsLockout overload takes no channel, unlike the per-channel call in
                // ShowConnectLightCurtains; a reported lockout blocks the monitor.
                Common.Windows.MessageBoxEx.Show(Common.Properties.Resources.MM0000_04_00070, MessageBoxExButton.OK, MessageBoxExImage.Error);
                return;
            }
            else if (!Dal.LightCurtainMem.IsConnected())
            {
                //Commの接続が無い時はエラーを返す
                Common.Windows.MessageBoxEx.Show(Common.Properties.Resources.MM0005_04_00020, MessageBoxExButton.OK, MessageBoxExImage.Error); return;
            }

            // 機能制限を行う
            FunctionLimitUtil.FunctionLimitTypes Ret = FunctionLimitUtil.FunctionEnabled(SettingDataXml.GetConfigInfo(SettingDataType.Active).Settings, "3001");

            // The function limit is checked only after the device checks pass, so a missing
            // connection is reported before a restriction.
            if (Ret != FunctionLimitUtil.FunctionLimitTypes.Enabled)
            {
                Common.Windows.MessageBoxEx.Show(Common.Properties.Resources.MM0006_03_10030, MessageBoxExButton.OK, MessageBoxExImage.Information);
                return;
            }
            //P3001

            P3001OperationMonitor page = new P3001OperationMonitor();
            // As with pages 2001 and 2002, the monitor page gets this page as PageFrom.
            page.PageFrom = this;
            ShowPage(page);
        }

        #endregion


    }
}
