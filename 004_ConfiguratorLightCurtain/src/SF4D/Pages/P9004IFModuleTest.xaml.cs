/*
 * Runs a step-by-step hardware test of an interface unit as a WPF page. A TestModeTypes value
 * moves from Start through reading, connection checks, a settings comparison, a lamp check, a
 * push-switch check and unit initialization to OK, or jumps to NG. ChangeMode first redraws the
 * page for the new step (ChangeContent) and then runs that step's own work (CallProcess). NextMode
 * advances to the next enum value, so the enum order is the test order. Two DispatcherTimers poll
 * shared LightCurtainMem state, one for connection changes and one for switch presses, and
 * background tasks wait for polling to pause and resume before handing their results to the UI
 * thread. A separate worker thread beeps while the connection timer sees NG.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Dal;
using Common.Util;
using Common.Windows;
using Common.Xml.LightCurtain;
using Structure.Com;
using Bll;
using Common;

namespace SF4D.Pages {
    /// <summary>
    /// P9004IFModuleTest.xaml の相互作用ロジック
    /// </summary>
    public partial class P9004IFModuleTest : Page {

        #region 定数

        /// <summary>
        /// ベースディレクトリ名
        /// </summary>
        private const string BASE_DIR = "Other";

        /// <summary>
        /// ファイル名
        /// </summary>
        private const string FILE_PATH = "testFile.slc";

        /// <summary>
        /// ポーリング時間[ms]
        /// </summary>
        private const int CONNECTION_POLLING_TIME = 50;

        /// <summary>
        /// SW時間[ms]
        /// </summary>
        private const int SW_POLLING_TIME = 10;
        #endregion

        #region メンバ変数

        /// <summary>
        /// テストモードの種類
        /// </summary>
        private TestModeTypes nowTestMode;

        /// <summary>
        /// Test steps in order. NextMode adds one, so the numeric order here is the sequence the
        /// test walks. ChangeContent also matches these numbers against the Tag of each progress
        /// grid and header TextBlock. NG is reached only through ChangeMode(TestModeTypes.NG),
        /// never through NextMode.
        /// </summary>
        private enum TestModeTypes {
            /// <summary>
            /// Entered on load, after Cancel from NG, and when the OK step sees polling stop;
            /// CallProcess reinitializes the page here.
            /// </summary>
            Start = 1,
            Read = 2,
            /// <summary>
            /// Starts the connection polling timer, and moves on when LightCurtainMem reports a
            /// connection.
            /// </summary>
            Connect3Product = 3,
            /// <summary>
            /// Left by the connection tick once the connection is gone, through CollationVersion.
            /// </summary>
            Connect2Product = 4,
            /// <summary>
            /// Runs CollationConfig on a background task.
            /// </summary>
            CompareSetting = 5,
            /// <summary>
            /// Advances only through the OK button, which is enabled once the all-off lamp box is
            /// checked.
            /// </summary>
            IndicatorLight = 6,
            /// <summary>
            /// Runs ChangeSWMode and the 10 ms switch polling timer.
            /// </summary>
            SW = 7,
            /// <summary>
            /// Runs InitializeConfig; success moves on to OK.
            /// </summary>
            Initialize = 8,
            /// <summary>
            /// Last step; the connection tick returns to Start once polling stops.
            /// </summary>
            OK = 9,
            /// <summary>
            /// Failure step; ChangeContent keeps marking the step that was current when the failure
            /// happened.
            /// </summary>
            NG = 10,
        }

        /// <summary>
        /// 通信テストモードの種類
        /// </summary>
        private enum TsushinTestMode {
            /// <summary>
            /// Sent as the TsushinUnitMode byte of Struct0x91; SetIndicatorLight always sends Test.
            /// </summary>
            Normal = 0,
            Test = 1,
        }

        /// <summary>
        /// 表示灯の状態
        /// </summary>
        private enum IndicatorLight {
            /// <summary>
            /// Byte values written to each lamp field of Struct0x91.
            /// </summary>
            Extinction = 0,
            Lighting = 1,
        }

        /// <summary>
        /// PushButtonSWInputの種類
        /// </summary>
        private enum PushButtonSWInput {
            /// <summary>
            /// Compared against the PushButtonSWInput fields of Struct0x90, and stored as the
            /// starting press count in each switch box's Tag.
            /// </summary>
            OFF = 0,
            ON = 1,
        }

        /// <summary>
        /// HanyouOutputの種類
        /// </summary>
        private enum HanyouOutput {
            OFF = 0,
            ON = 1,
        }

        /// <summary>
        /// ポーリングタイマー
        /// </summary>
        private System.Windows.Threading.DispatcherTimer connectionPollingTimer;

        /// <summary>
        /// SW用タイマー
        /// </summary>
        private System.Windows.Threading.DispatcherTimer swPollingTimer;

        /// <summary>
        /// 2台目接続フラグ
        /// </summary>
        private bool connect2Flag = true;

        /// <summary>
        /// プッシュスイッチ
        /// </summary>
        private CheckBox pushSW = null;

        /// <summary>
        /// 音を鳴らすスレッド
        /// </summary>
        private Worker workerObject;

        /// <summary>
        /// 音を鳴らすスレッド
        /// </summary>
        System.Threading.Thread workerThread;

        /// <summary>
        /// 音を鳴らすクラス
        /// </summary>
        private class Worker {

            /// <summary>
            /// Set by RequestStop from the UI thread; the Dowork loop ends after the sleep that is
            /// in progress.
            /// </summary>
            private bool shouldStop;

            /// <summary>
            /// Toggled by OnSound and OffSound; Dowork reads it once per 300 ms cycle.
            /// </summary>
            private bool soundOn;

            // ワーカースレッドによって呼び出される
            public void Dowork() {
                // Each pass beeps once if sound is on and then sleeps 300 ms, so a stop or sound
                // change takes effect within about one cycle.
                while(!shouldStop) {
                    if (soundOn) {
                        Console.Beep();
                    }
                    System.Threading.Thread.Sleep(300);
                }
            }

            // RequestStop が呼び出されると、Dowork 内の
            // スレッドとループを終了するフラグを立てる
            public void RequestStop() {
                shouldStop = true;
            }

            public void OnSound() {
                soundOn = true;
            }

            public void OffSound() {
                soundOn = false;
            }
        }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// InitializeComponent builds the XAML controls that every other method touches; the test
        /// itself starts in Page_Loaded.
        /// </summary>
        public P9004IFModuleTest () {
            InitializeComponent();
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// ダイアログ結果
        /// </summary>
        public DialogResult ResultValue { get; set; }

        #endregion

        #region メソッド
        /// <summary>
        /// 初期化
        /// </summary>
        private void Initialize() {
            // Clearing this flag lets the Connect2Product check call CollationVersion again on a
            // new run.
            connect2Flag = true;

            // SW用タイマー終了
            EndSWTimer();

            // 表示灯
            this.textIndicatorLight.Text = string.Format(Common.Properties.Resources.MM9004_01_00010, GetNextLampButtonName(1));
            // The lamp panel is made active and the switch panel dimmed. Only Power is enabled, so
            // the lamp check must begin with it, and every lamp border loses its red outline.
            this.lampGrid.Opacity = 1;
            this.rectLightBack.Visibility = Visibility.Visible;

            this.btnPower.IsChecked = false;
            this.btnPower.IsEnabled = true;
            this.borderPower.BorderBrush = null;
            this.btnErr.IsChecked = false;
            this.btnErr.IsEnabled = false;
            this.borderErr.BorderBrush = null;
            this.btnData.IsChecked = false;
            this.btnData.IsEnabled = false;
            this.borderData.BorderBrush = null;
            this.btnRead.IsChecked = false;
            this.btnRead.IsEnabled = false;
            this.borderRead.BorderBrush = null;
            this.btnWrite.IsChecked = false;
            this.btnWrite.IsEnabled = false;
            this.borderWrite.BorderBrush = null;
            this.btnAllLightOn.IsChecked = false;
            this.btnAllLightOn.IsEnabled = false;
            this.borderAllLightOn.BorderBrush = null;
            this.btnAllLightOff.IsChecked = false;
            this.btnAllLightOff.IsEnabled = false;
            this.borderAllLightOff.BorderBrush = null;

            // SW
            this.swGrid.Opacity = 0.2;
            this.rectSWBack.Visibility = Visibility.Hidden;

            // Each switch box's Tag holds its press count, starting at 0, and its Content shows
            // that count. SWPollingTimer_Tick parses the Tag through ToString, so both the int set
            // here and the string it writes later work.
            this.swRead.Tag = (int)PushButtonSWInput.OFF;
            this.swWrite.Tag = (int)PushButtonSWInput.OFF;
            this.swEnter.Tag = (int)PushButtonSWInput.OFF;
            this.swRead.Content = "(0)";
            this.swWrite.Content = "(0)";
            this.swEnter.Content = "(0)";
            this.swRead.IsChecked = false;
            this.swWrite.IsChecked = false;
            this.swEnter.IsChecked = false;

            // バージョン
            this.textVersion.Text = "Ver.**.**";
        }

        /// <summary>
        /// 次のモードへ変更
        /// </summary>
        private void NextMode () {
            // Enum arithmetic: Start (1) becomes Read (2), and Initialize (8) becomes OK (9).
            // Callers rely on the enum order matching the test order.
            ChangeMode(nowTestMode + 1);
        }

        /// <summary>
        /// テストモードの変更
        /// </summary>
        private void ChangeMode(TestModeTypes testMode) {
            // 文言変更
            ChangeContent(testMode);

            // 処理呼出
            CallProcess(testMode);
        }

        /// <summary>
        /// 処理呼出
        /// </summary>
        /// <param name="testMode"></param>
        private void CallProcess(TestModeTypes testMode) {
            // Only steps with work of their own appear here. Read, Connect2Product,
            // IndicatorLight, OK and NG only change the display; they advance through buttons or
            // timer ticks.
            switch (testMode) {
                case TestModeTypes.Start:
                    // 初期化
                    this.Initialize();
                    break;
                case TestModeTypes.Connect3Product:
                    // 通信テスト
                    StartConnectionTimer();
                    break;
                case TestModeTypes.CompareSetting:
                    // 照合
                    CollationConfig();
                    break;
                case TestModeTypes.SW:
                    // SWモード
                    ChangeSWMode();
                    break;
                case TestModeTypes.Initialize:
                    // 初期化
                    InitializeConfig();
                    break;
            }
        }

        /// <summary>
        /// 文言変更
        /// </summary>
        /// <param name="testMode"></param>
        private void ChangeContent(TestModeTypes testMode) {
            // This is the step whose progress marker is drawn. Normally it is the new step. For NG
            // it is the step still held in nowTestMode, which is the one that failed, because
            // nowTestMode is only updated at the end of this method.
            TestModeTypes modeDisplayTestMode;

            switch (testMode) {
                case TestModeTypes.NG:
                    // NGのときは、エラーが出た箇所を表示する
                    modeDisplayTestMode = this.nowTestMode;
                    break;
                default:
                    // NG以外は必ず表示する
                    modeDisplayTestMode = testMode;
                    break;
            }

            #region 進捗表示
            // 進捗表示
            foreach (var childObj in this.panelProgress.Children) {
                // Each Grid in panelProgress carries its step number in Tag. Its Rectangle gets
                // the style tag "now" or "ng" when that number matches the displayed step, and an
                // empty tag otherwise.
                if (childObj as Grid != null) {
                    Grid gObj = childObj as Grid;
                    foreach (var gridChildObj in gObj.Children) {
                        if (gridChildObj as Rectangle != null) {
                            // 四角
                            Rectangle rObj = gridChildObj as Rectangle;

                            if (int.Parse(gObj.Tag.ToString()) == (int)modeDisplayTestMode) {
                                if (testMode == TestModeTypes.NG) {
                                    rObj.Tag = "ng";
                                } else {
                                    rObj.Tag = "now";
                                }
                            } else {
                                rObj.Tag = string.Empty;
                            }
                        } else if (gridChildObj as TextBlock != null && ((TextBlock)gridChildObj).Tag != null) {
                            // 川
                            TextBlock tObj = gridChildObj as TextBlock;

                            // Tagged TextBlocks in a step grid are shown only for steps before the
                            // displayed one. For example, with CompareSetting (5) displayed, those
                            // in grids tagged 1 to 4 are visible.
                            if (int.Parse(gObj.Tag.ToString()) < (int)modeDisplayTestMode) {
                                tObj.Visibility = Visibility.Visible;
                            } else {
                                tObj.Visibility = Visibility.Hidden;
                            }
                        }
                    }
                }
            }
            #endregion

            #region テキスト
            // ヘッダー（モードに応じて切り替え）
            foreach (var child in this.gridText.Children) {
                if (child as TextBlock != null) {
                    TextBlock tObj = child as TextBlock;
                    // Headers are chosen by the new mode itself, not by the displayed step, so NG
                    // shows the header tagged 10.
                    if (int.Parse(tObj.Tag.ToString()) == (int)testMode) {
                        tObj.Visibility = Visibility.Visible;
                    } else {
                        tObj.Visibility = Visibility.Hidden;
                    }
                }
            }
            #endregion

            // ボタン（モードに応じて切り替え）
            ViewCheckButton(testMode);
            ViewLamp(testMode);
            ViewConnect(testMode);
            ViewCommonButton(testMode);
            ViewOK(testMode);
            // ViewNG reads nowTestMode as the failed step, so it has to run before the assignment
            // below.
            ViewNG(testMode);

            // モード更新
            this.nowTestMode = testMode;
        }

        /// <summary>
        /// 確認ボタン変更
        /// </summary>
        /// <param name="testMode"></param>
        private void ViewCheckButton (TestModeTypes testMode) {
            // Only Start and Read show the confirm button. Its click just calls NextMode, so these
            // two steps advance by hand.
            switch (testMode) {
                case TestModeTypes.Start:
                    this.btnCheck.Visibility = Visibility.Visible;
                    this.btnCheck.Content = Common.Properties.Resources.CM9004_00_00010;
                    break;
                case TestModeTypes.Read:
                    this.btnCheck.Visibility = Visibility.Visible;
                    this.btnCheck.Content = Common.Properties.Resources.CM9004_00_00020;
                    break;
                default:
                    this.btnCheck.Visibility = Visibility.Hidden;
                    break;
            }
        }

        /// <summary>
        /// 接続グリッドの表示設定
        /// </summary>
        /// <param name="testMode"></param>
        private void ViewConnect(TestModeTypes testMode) {
            // The waiting grid and its message appear for the four steps that wait on the unit or
            // on background work; every other step hides it.
            switch (testMode) {
                case TestModeTypes.Connect3Product:
                    this.labelWaitMessage.Content = Common.Properties.Resources.CM9004_00_00030;
                    this.gridConnect.Visibility = Visibility.Visible;
                    break;
                case TestModeTypes.Connect2Product:
                    this.labelWaitMessage.Content = Common.Properties.Resources.CM9004_00_00040;
                    this.gridConnect.Visibility = Visibility.Visible;
                    break;
                case TestModeTypes.CompareSetting:
                    this.labelWaitMessage.Content = Common.Properties.Resources.CM9004_00_00050;
                    this.gridConnect.Visibility = Visibility.Visible;
                    break;
                case TestModeTypes.Initialize:
                    this.labelWaitMessage.Content = Common.Properties.Resources.CM9004_00_00060;
                    this.gridConnect.Visibility = Visibility.Visible;
                    break;
                default:
                    this.gridConnect.Visibility = Visibility.Hidden;
                    break;
            }
        }

        /// <summary>
        /// 表示灯の表示設定
        /// </summary>
        /// <param name="testMode"></param>
        private void ViewLamp(TestModeTypes testMode) {
            // The lamp panel is shown in IndicatorLight and SW. In SW the all-on and all-off boxes
            // are hidden, while ChangeSWMode dims and locks the single lamps.
            switch (testMode) {
                case TestModeTypes.IndicatorLight:
                    this.panelLamp.Visibility = Visibility.Visible;
                    this.btnAllLightOn.Visibility = Visibility.Visible;
                    this.borderAllLightOn.Visibility = Visibility.Visible;
                    this.btnAllLightOff.Visibility = Visibility.Visible;
                    this.borderAllLightOff.Visibility = Visibility.Visible;
                    break;
                case TestModeTypes.SW:
                    this.panelLamp.Visibility = Visibility.Visible;
                    this.btnAllLightOn.Visibility = Visibility.Hidden;
                    this.borderAllLightOn.Visibility = Visibility.Hidden;
                    this.btnAllLightOff.Visibility = Visibility.Hidden;
                    this.borderAllLightOff.Visibility = Visibility.Hidden;
                    break;
                default:
                    this.panelLamp.Visibility = Visibility.Hidden;
                    break;
            }
        }

        /// <summary>
        /// 共通ボタン
        /// </summary>
        /// <param name="testMode"></param>
        private void ViewCommonButton(TestModeTypes testMode) {
            // Cancel has its own label at Start, matching btnCancel_Click, which closes the window
            // only at Start.
            switch (testMode) {
                case TestModeTypes.Start:
                    this.btnCancel.Content = Common.Properties.Resources.CM9004_00_00070;
                    break;
                default:
                    this.btnCancel.Content = Common.Properties.Resources.CM9004_00_00080;
                    break;
            }

            // OK is shown only in IndicatorLight, and it starts disabled until the all-off box is
            // checked. In NG, Cancel stays disabled until ConnectionPollingTimer_Tick sees polling
            // stop. Initialize and OK hide both buttons.
            switch (testMode) {
                case TestModeTypes.IndicatorLight:
                    this.btnOK.Visibility = Visibility.Visible;
                    this.btnOK.IsEnabled = false;
                    this.btnCancel.Visibility = Visibility.Visible;
                    break;
                case TestModeTypes.Initialize:
                case TestModeTypes.OK:
                    this.btnOK.Visibility = Visibility.Hidden;
                    this.btnCancel.Visibility = Visibility.Hidden;
                    break;
                case TestModeTypes.NG:
                    this.btnOK.Visibility = Visibility.Hidden;
                    this.btnCancel.Visibility = Visibility.Visible;
                    this.btnCancel.IsEnabled = false;
                    break;
                default:
                    this.btnOK.Visibility = Visibility.Hidden;
                    this.btnCancel.Visibility = Visibility.Visible;
                    break;
            }
        }

        /// <summary>
        /// OKの場合の表示
        /// </summary>
        /// <param name="testMode"></param>
        private void ViewOK(TestModeTypes testMode) {
            switch (testMode) {
                case TestModeTypes.OK:
                    this.panelOK.Visibility = Visibility.Visible;
                    break;
                default:
                    this.panelOK.Visibility = Visibility.Hidden;
                    break;
            }
        }

        /// <summary>
        /// NGの場合の表示
        /// </summary>
        /// <param name="testMode"></param>
        private void ViewNG(TestModeTypes testMode) {
            switch (testMode) {
                case TestModeTypes.NG:

                    string diff = "";
                    // nowTestMode still holds the failed step here, and that step's label text is
                    // copied into the error point inside brackets. A step not listed leaves the
                    // brackets empty.
                    switch (this.nowTestMode) {
                        case TestModeTypes.Read:
                            diff = this.textRead.Text;
                            break;
                        case TestModeTypes.Connect3Product:
                            diff = this.textConnection.Text;
                            break;
                        case TestModeTypes.Connect2Product:
                            diff = this.textVer.Text;
                            break;
                        case TestModeTypes.CompareSetting:
                            diff = this.textData.Text;
                            break;
                        case TestModeTypes.IndicatorLight:
                            diff = this.textLamp.Text;
                            break;
                        case TestModeTypes.SW:
                            diff = this.textSw.Text;
                            break;
                        case TestModeTypes.Initialize:
                            diff = this.textInitialize.Text;
                            break;
                    }

                    this.textErrorPoint.Text = "(" + diff + ")";

                    this.panelNG.Visibility = Visibility.Visible;
                    break;
                default:
                    this.panelNG.Visibility = Visibility.Hidden;
                    break;
            }
        }

        /// <summary>
        /// ポーリングタイマ起動
        /// </summary>
        private void StartConnectionTimer() {
            // A new timer is created on every call. It ticks every 50 ms on the UI dispatcher, so
            // the Tick handler can change controls directly.
            this.connectionPollingTimer = new System.Windows.Threading.DispatcherTimer(System.Windows.Threading.DispatcherPriority.Normal);
            this.connectionPollingTimer.Interval = new TimeSpan(0, 0, 0, 0, CONNECTION_POLLING_TIME);
            this.connectionPollingTimer.Tick += new System.EventHandler(ConnectionPollingTimer_Tick);
            this.connectionPollingTimer.Start();
        }

        /// <summary>
        /// ポーリングタイマ終了
        /// </summary>
        private void EndConnectionTimer() {
            // The null check lets this run when no timer was started. Clearing the field lets a
            // later StartConnectionTimer create a fresh timer.
            if (connectionPollingTimer != null) {
                this.connectionPollingTimer.Stop();
                this.connectionPollingTimer = null;
            }
        }

        /// <summary>
        /// バージョン取得
        /// </summary>
        private void GetVersion() {
            // Takes Struct0x02 from LightCurtainMem. An IFVer of four or more characters gets a
            // dot after its first two, so "0102" becomes "Ver.01.02". Shorter values leave the
            // previous text in place.
            Struct0x02 struct0x02 = LightCurtainMem.GetStruct0x02();

            if (struct0x02.IFVer.Length >= 4) {
                this.textVersion.Text = "Ver." + struct0x02.IFVer.Insert(2, ".");
            }
        }

        /// <summary>
        /// 照合
        /// </summary>
        private void CollationConfig() {
            // 取得
            Task.Factory.StartNew(() => {
                Common.Util.ThreadUtil.SetCurrentCulture();

                // 中断中でない（通常ポーリング中）になるまで待つ
                while (true) {
                    // The two loops wait, checking every 50 ms, first for polling to stop and then
                    // for it to resume. If polling is running when the task starts, the first loop
                    // waits for it to pause. After both loops, the rest runs through
                    // Dispatcher.Invoke, because it shows message boxes and changes controls.
                    if (!LightCurtainMem.IsPolling) {
                        break;
                    }
                    System.Threading.Thread.Sleep(CONNECTION_POLLING_TIME);
                }

                // 通常ポーリング状態になるまで待つ
                while (true) {
                    if (LightCurtainMem.IsPolling) {
                        break;
                    }

                    System.Threading.Thread.Sleep(CONNECTION_POLLING_TIME);
                }

                // UIスレッドから実行
                Application.Current.Dispatcher.Invoke((Action)(() => {

                    // IFユニットから取得
                    if (!ReadIFModule()) {
                        // ReadIFModule has already shown its own message, so only the mode changes
                        // here.
                        ChangeMode(TestModeTypes.NG);
                        return;
                    }

                    #region ファイル取得
                    // ファイル取得
                    if (!ReadFile()) {
                        // ReadFile has already shown the loader's error message.
                        ChangeMode(TestModeTypes.NG);
                        return;
                    }
                    #endregion

                    // データ比較
                    bool flg = VerifyData();

                    // datファイルクリア
                    SettingDataXml.ClearAllData(SettingDataType.IF_UNIT_SETTING);
                    // Both sets of loaded data are cleared whether or not they matched, before the
                    // result is acted on.
                    SettingDataXml.ClearAllData(SettingDataType.DISP_SLC_FILE);

                    if (!flg) {
                        ChangeMode(TestModeTypes.NG);
                        return;
                    }

                    // Matching data moves CompareSetting on to IndicatorLight.
                    NextMode();
                }));
            });
        }

        /// <summary>
        /// 照合
        /// </summary>
        private void CollationVersion() {

            // バージョン取得フラグ
            bool flg = Common.ReadOnlyXml.Config.SoftConfigXml.GetDataBool
                    (Common.ReadOnlyXml.Config.SoftConfigXml.SOFT_CONFIG_CHECK_VERSION_FLAG, false);
            // The version check runs only when the software configuration flag is true, with false
            // passed as its default. Otherwise the step goes straight to NextMode.
            if (flg) {
                // 構造体0x02の取得
                Struct0x02 struct0x02;
                // On a read failure it shows an error and returns without changing mode, so the
                // page stays in Connect2Product. The tick has already cleared connect2Flag, so it
                // does not call this again.
                if (!SendStructUtil.GetStruct0x02(out struct0x02)) {
                    MessageBoxEx.Show(Common.Properties.Resources.MM0000_04_00020, MessageBoxExButton.OK, MessageBoxExImage.Error);
                    return;
                }

                // バージョンとソフトコンフィグのバージョンの照合
                if (struct0x02.IFVer != Common.ReadOnlyXml.Config.SoftConfigXml.GetData(Common.ReadOnlyXml.Config.SoftConfigXml.SOFT_CONFIG_CHECK_VERSION)) {
                    // An IFVer that differs from the configured version text fails the test.
                    ChangeMode(TestModeTypes.NG);
                    return;
                }
            }

            // Moves Connect2Product on to CompareSetting.
            NextMode();
        }

        /// <summary>
        /// IFユニット読込
        /// </summary>
        /// <returns></returns>
        private bool ReadIFModule () {
            // Shows an error and returns false when IsIfUnitInitialized returns true, and also
            // when the unit is not connected; in either case no data is read.
            if(LightCurtainMem.IsIfUnitInitialized()) {
                // 未初期化の場合
                MessageBoxExResult messRet = MessageBoxEx.Show(Common.Properties.Resources.MM0000_04_00060,
                                                     MessageBoxExButton.OK,
                                                     MessageBoxExImage.Error);
                return false;
            } else if (!LightCurtainMem.IsIfUnitConnected()) {
                // 未接続の場合
                MessageBoxExResult messRet = MessageBoxEx.Show(Common.Properties.Resources.MM0000_04_00150,
                                                     MessageBoxExButton.OK,
                                                     MessageBoxExImage.Error);
                return false;
            }

            // 画面更新(再描画は同時に走っているWorkの処理を待つため、一度リフレッシュしておく)
            WindowUtil.Refresh();

            // IFユニットの全データ読込
            string funcName = new Func<SettingDataType, BackgroundWorker, bool>(new ReadLightCurtainBC().GetIfUnitAllData).Method.Name;
            // Taking the method name from a delegate keeps the reflection lookup tied to the real
            // GetIfUnitAllData overload. The MethodInfo and a lambda doing the same read are both
            // handed to ProgressWindow.RunProgressWorkerSync, and its bool result decides success.
            MethodInfo methodinfo = typeof(ReadLightCurtainBC).GetMethod(funcName,
                                new Type[] { typeof(SettingDataType), typeof(BackgroundWorker) });
            bool ret = ProgressWindow.RunProgressWorkerSync(methodinfo, worker => {
                return new ReadLightCurtainBC().GetIfUnitAllData(SettingDataType.IF_UNIT_SETTING, worker);
            });

            // A failed read clears the IF_UNIT_SETTING data before reporting the error.
            if (!ret) {
                // 失敗したら、保存したデータはクリアしておく
                SettingDataXml.ClearAllData(SettingDataType.IF_UNIT_SETTING);
                MessageBoxEx.Show(Common.Properties.Resources.MM0005_04_00001, MessageBoxExButton.OK, MessageBoxExImage.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// ファイル取得
        /// </summary>
        /// <returns></returns>
        private bool ReadFile () {
            string errMsg = string.Empty;

            // ファイル取得
            OpenFileBC openFileBC = new Bll.OpenFileBC();
            // Loads testFile.slc from the Other folder into the DISP_SLC_FILE slot, the reference
            // set that VerifyData compares against. The loader fills errMsg on failure.
            bool ret = openFileBC.LoadFileToSettingDataXml
                (SettingDataType.DISP_SLC_FILE, PathUtil.GetFilePath(BASE_DIR, FILE_PATH), ref errMsg);

            if (!ret) {
                MessageBoxEx.Show(errMsg, MessageBoxExButton.OK, MessageBoxExImage.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// データ比較
        /// </summary>
        /// <returns></returns>
        private bool VerifyData () {
            // Compares seven sections of the unit's settings with the file's, in this order, and
            // returns false at the first difference.
            if (SettingDataXml.GetConfigInfo(SettingDataType.IF_UNIT_SETTING) != SettingDataXml.GetConfigInfo(SettingDataType.DISP_SLC_FILE)) {
                return false;
            } else if (SettingDataXml.GetCableInfo(SettingDataType.IF_UNIT_SETTING) != SettingDataXml.GetCableInfo(SettingDataType.DISP_SLC_FILE)) {
                return false;
            } else if (SettingDataXml.GetMutingInfo(SettingDataType.IF_UNIT_SETTING) != SettingDataXml.GetMutingInfo(SettingDataType.DISP_SLC_FILE)) {
                return false;
            } else if (SettingDataXml.GetBlankingInfo(SettingDataType.IF_UNIT_SETTING) != SettingDataXml.GetBlankingInfo(SettingDataType.DISP_SLC_FILE)) {
                return false;
            } else if (SettingDataXml.GetInterlockInfo(SettingDataType.IF_UNIT_SETTING) != SettingDataXml.GetInterlockInfo(SettingDataType.DISP_SLC_FILE)) {
                return false;
            } else if (SettingDataXml.GetMonitorInfo(SettingDataType.IF_UNIT_SETTING) != SettingDataXml.GetMonitorInfo(SettingDataType.DISP_SLC_FILE)) {
                return false;
            } else if (SettingDataXml.GetLampInfo(SettingDataType.IF_UNIT_SETTING) != SettingDataXml.GetLampInfo(SettingDataType.DISP_SLC_FILE)) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// SW用タイマ起動
        /// </summary>
        private void StartSWTimer () {
            // Ticks every 10 ms on the UI dispatcher; each tick reads Struct0x90 from
            // LightCurtainMem.
            this.swPollingTimer = new System.Windows.Threading.DispatcherTimer(System.Windows.Threading.DispatcherPriority.Normal);
            this.swPollingTimer.Interval = new TimeSpan(0, 0, 0, 0, SW_POLLING_TIME);
            this.swPollingTimer.Tick += new System.EventHandler(SWPollingTimer_Tick);
            this.swPollingTimer.Start();
        }

        /// <summary>
        /// SW用タイマ終了
        /// </summary>
        private void EndSWTimer () {
            // Called from Initialize, from Page_Unloaded and from the tick itself; the null check
            // makes repeated calls do nothing.
            if (swPollingTimer != null) {
                this.swPollingTimer.Stop();
                this.swPollingTimer = null;
            }
        }

        /// <summary>
        /// SW用モードに切換
        /// </summary>
        private void ChangeSWMode () {
            // Moves emphasis to the switch panel. The lamp panel is dimmed, every lamp box is
            // unchecked and disabled, and the switch counts are reset to 0 as in Initialize.
            this.rectLightBack.Visibility = Visibility.Hidden;
            this.rectSWBack.Visibility = Visibility.Visible;

            this.lampGrid.Opacity = 0.2;
            this.swGrid.Opacity = 1;

            this.btnPower.IsChecked = false;
            this.btnPower.IsEnabled = false;
            this.btnErr.IsChecked = false;
            this.btnErr.IsEnabled = false;
            this.btnData.IsChecked = false;
            this.btnData.IsEnabled = false;
            this.btnRead.IsChecked = false;
            this.btnRead.IsEnabled = false;
            this.btnWrite.IsChecked = false;
            this.btnWrite.IsEnabled = false;
            this.btnAllLightOn.IsChecked = false;
            this.btnAllLightOn.IsEnabled = false;
            this.btnAllLightOff.IsChecked = false;
            this.btnAllLightOff.IsEnabled = false;

            this.swRead.Tag = (int)PushButtonSWInput.OFF;
            this.swWrite.Tag = (int)PushButtonSWInput.OFF;
            this.swEnter.Tag = (int)PushButtonSWInput.OFF;
            this.swRead.Content = "(0)";
            this.swWrite.Content = "(0)";
            this.swEnter.Content = "(0)";
            this.swRead.IsChecked = false;
            this.swWrite.IsChecked = false;
            this.swEnter.IsChecked = false;

            // 構造体0x90の取得
            Struct0x90 struct0x90 = new Struct0x90();
            // A failed read shows an error and closes the whole window, not just this step.
            if (!SendStructUtil.GetStruct0x90(out struct0x90)) {
                MessageBoxEx.Show(Common.Properties.Resources.MM0000_04_00020, MessageBoxExButton.OK, MessageBoxExImage.Error);
                System.Windows.Window.GetWindow(this).Close();
                return;
            }

            // 0x90の情報取得
            CheckBox sw;
            int checkCount;
            GetSWStatus(struct0x90, out sw, out checkCount);

            // チェック数が0以上のとき
            if (checkCount > 0) {
                // A switch that already reports ON before counting starts ends the test by closing
                // the window.
                MessageBoxEx.Show(Common.Properties.Resources.MM9004_04_00010, MessageBoxExButton.OK, MessageBoxExImage.Error);
                System.Windows.Window.GetWindow(this).Close();
            } else {

                // SWで使用しているチェックを消しておく
                LightCurtainMem.ResetStruct0x90();

                // The switch data in LightCurtainMem is reset, and PeriodicProc is asked for its
                // SW work before the tick starts reading Struct0x90. Page_Unloaded and the tick's
                // else branch end that work.
                PeriodicProc.GetInstance().RequestProc(PeriodicProc.ProcType.SW);

                this.StartSWTimer();
            }
        }

        /// <summary>
        /// CheckBoxチェック時処理
        /// </summary>
        /// <param name="buttonNo"></param>
        private void ControlChecked (int buttonNo) {
            // Keeps the lamp order 1 to 7. Checking a box outlines its border red, enables the
            // next box, and unchecks and disables the previous one, so only the last checked box
            // can be undone. For example, checking 2 unchecks and locks 1 and enables 3.
            switch (buttonNo) {
                case 1:
                    // Checking box 1 again after all off removes the all-off option, so the
                    // sequence must run through once more.
                    this.borderPower.BorderBrush = Brushes.Red;
                    this.btnErr.IsEnabled = true;
                    this.btnAllLightOff.IsChecked = false;
                    this.btnAllLightOff.IsEnabled = false;
                    break;
                case 2:
                    this.borderErr.BorderBrush = Brushes.Red;
                    this.btnPower.IsChecked = false;
                    this.btnPower.IsEnabled = false;
                    this.btnData.IsEnabled = true;
                    break;
                case 3:
                    this.borderData.BorderBrush = Brushes.Red;
                    this.btnErr.IsChecked = false;
                    this.btnErr.IsEnabled = false;
                    this.btnRead.IsEnabled = true;
                    break;
                case 4:
                    this.borderRead.BorderBrush = Brushes.Red;
                    this.btnData.IsChecked = false;
                    this.btnData.IsEnabled = false;
                    this.btnWrite.IsEnabled = true;
                    break;
                case 5:
                    this.borderWrite.BorderBrush = Brushes.Red;
                    this.btnRead.IsChecked = false;
                    this.btnRead.IsEnabled = false;
                    this.btnAllLightOn.IsEnabled = true;
                    break;
                case 6:
                    // All on: the five single boxes are checked and locked, and all off becomes
                    // available.
                    this.borderAllLightOn.BorderBrush = Brushes.Red;
                    this.btnPower.IsChecked = true;
                    this.btnPower.IsEnabled = false;
                    this.btnErr.IsChecked = true;
                    this.btnErr.IsEnabled = false;
                    this.btnData.IsChecked = true;
                    this.btnData.IsEnabled = false;
                    this.btnRead.IsChecked = true;
                    this.btnRead.IsEnabled = false;
                    this.btnWrite.IsChecked = true;
                    this.btnWrite.IsEnabled = false;
                    this.btnAllLightOff.IsEnabled = true;
                    break;
                case 7:
                    // All off: every box is reset and only box 1 is enabled again. The red borders
                    // stay as a record of the boxes already done.
                    this.borderAllLightOff.BorderBrush = Brushes.Red;
                    this.btnPower.IsChecked = false;
                    this.btnPower.IsEnabled = true;
                    this.btnErr.IsChecked = false;
                    this.btnErr.IsEnabled = false;
                    this.btnData.IsChecked = false;
                    this.btnData.IsEnabled = false;
                    this.btnRead.IsChecked = false;
                    this.btnRead.IsEnabled = false;
                    this.btnWrite.IsChecked = false;
                    this.btnWrite.IsEnabled = false;
                    this.btnAllLightOn.IsChecked = false;
                    this.btnAllLightOn.IsEnabled = false;
                    break;
            }
        }

        /// <summary>
        /// Checkbox　ノンチェック時処理
        /// </summary>
        /// <param name="buttonNo"></param>
        private void ControlNotChecked (int buttonNo) {
            // Undoing a check reverses ControlChecked: the previous box is re-enabled and the next
            // one disabled. Undoing 6 unchecks the five single boxes and re-enables 5; undoing 7
            // locks 1 and re-enables 6.
            switch (buttonNo) {
                case 1:
                    this.btnErr.IsEnabled = false;
                    break;
                case 2:
                    this.btnPower.IsEnabled = true;
                    this.btnData.IsEnabled = false;
                    break;
                case 3:
                    this.btnErr.IsEnabled = true;
                    this.btnRead.IsEnabled = false;
                    break;
                case 4:
                    this.btnData.IsEnabled = true;
                    this.btnWrite.IsEnabled = false;
                    break;
                case 5:
                    this.btnRead.IsEnabled = true;
                    this.btnAllLightOn.IsEnabled = false;
                    break;
                case 6:
                    this.btnPower.IsChecked = false;
                    this.btnErr.IsChecked = false;
                    this.btnData.IsChecked = false;
                    this.btnRead.IsChecked = false;
                    this.btnWrite.IsChecked = false;
                    this.btnWrite.IsEnabled = true;
                    this.btnAllLightOff.IsEnabled = false;
                    break;
                case 7:
                    this.btnPower.IsEnabled = false;
                    this.btnAllLightOn.IsEnabled = true;
                    break;
            }
        }

        /// <summary>
        /// Maps a box number from 1 to 7 to its resource label for the prompt. Any other number,
        /// such as 8 after the all-off box, gives an empty string.
        /// </summary>
        private string GetNextLampButtonName(int buttonNo)
        {
            string retStr = string.Empty;
            switch (buttonNo)
            {
                case 1:
                    retStr = Common.Properties.Resources.CM9004_00_00090;
                    break;
                case 2:
                    retStr = Common.Properties.Resources.CM9004_00_00100;
                    break;
                case 3:
                    retStr = Common.Properties.Resources.CM9004_00_00110;
                    break;
                case 4:
                    retStr = Common.Properties.Resources.CM9004_00_00120;
                    break;
                case 5:
                    retStr = Common.Properties.Resources.CM9004_00_00130;
                    break;
                case 6:
                    retStr = Common.Properties.Resources.CM9004_00_00140;
                    break;
                case 7:
                    retStr = Common.Properties.Resources.CM9004_00_00150;
                    break;
            }

            return retStr;
        }

        /// <summary>
        /// 表示灯変更
        /// </summary>
        private bool SetIndicatorLight () {
            bool allLightOn = false;
            bool allLightOff = false;

            // All off wins over all on because of the else-if. With neither checked, each lamp
            // follows its own box.
            if (this.btnAllLightOff.IsChecked == true) {
                allLightOff = true;
            } else if (this.btnAllLightOn.IsChecked == true) {
                allLightOn = true;
            }

            Structure.Com.Struct0x91 struct0x91 = new Structure.Com.Struct0x91();
            struct0x91.TsushinUnitMode = (byte)TsushinTestMode.Test;
            // && binds tighter than ||, so a lamp lights when all on is checked, or when its own
            // box is checked and all off is not. btnErr drives IzyouIndicatorLight and btnPower
            // drives DousaIndicatorLight. For example, with only Power checked, Dousa is lit and
            // the other four are off.
            if (!allLightOff && this.btnErr.IsChecked == true || allLightOn) {
                struct0x91.IzyouIndicatorLight = (byte)IndicatorLight.Lighting;
            } else {
                struct0x91.IzyouIndicatorLight = (byte)IndicatorLight.Extinction;
            }
            if (!allLightOff && this.btnPower.IsChecked == true || allLightOn) {
                struct0x91.DousaIndicatorLight = (byte)IndicatorLight.Lighting;
            } else {
                struct0x91.DousaIndicatorLight = (byte)IndicatorLight.Extinction;
            }
            if (!allLightOff && this.btnRead.IsChecked == true || allLightOn) {
                struct0x91.ReadIndicatorLight = (byte)IndicatorLight.Lighting;
            } else {
                struct0x91.ReadIndicatorLight = (byte)IndicatorLight.Extinction;
            }
            if (!allLightOff && this.btnData.IsChecked == true || allLightOn) {
                struct0x91.DataIndicatorLight = (byte)IndicatorLight.Lighting;
            } else {
                struct0x91.DataIndicatorLight = (byte)IndicatorLight.Extinction;
            }
            if (!allLightOff && this.btnWrite.IsChecked == true || allLightOn) {
                struct0x91.WriteIndicatorLight = (byte)IndicatorLight.Lighting;
            } else {
                struct0x91.WriteIndicatorLight = (byte)IndicatorLight.Extinction;
            }

            // 構造体0x91の送信
            if (!SendStructUtil.SendStruct0x91(struct0x91)) {
                // A send failure goes back to ClickIndicatorLightButton, which flips the box back
                // and ends in NG.
                return false;
            }

            return true;
        }

        /// <summary>
        /// SWの状態取得
        /// </summary>
        private void GetSWStatus (Struct0x90 struct0x90, out CheckBox sw, out int checkCount) {

            // Starts as a new unattached CheckBox, so sw has a value even when no switch is ON.
            // Callers use it only when exactly one switch is ON.
            CheckBox tempSW = new CheckBox();
            int tempCheckCount = 0;

            // Input 1 maps to swWrite, 2 to swRead and 3 to swEnter. When several are ON, sw ends
            // as the last one in that order; for example, inputs 1 and 3 give swEnter with a count
            // of 2.
            if (struct0x90.PushButtonSWInput1 == (int)PushButtonSWInput.ON) {
                tempSW = this.swWrite;
                tempCheckCount++;
            }

            if (struct0x90.PushButtonSWInput2 == (int)PushButtonSWInput.ON) {
                tempSW = this.swRead;
                tempCheckCount++;
            }

            if (struct0x90.PushButtonSWInput3 == (int)PushButtonSWInput.ON) {
                tempSW = this.swEnter;
                tempCheckCount++;
            }

            sw = tempSW;
            checkCount = tempCheckCount;
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        private void InitializeConfig () {
            // IFユニット初期化
            string funcName = new Func<BackgroundWorker, bool>(new P4002BC().InitializeInterfaceUnit).Method.Name;
            // Uses the same delegate-name and reflection pattern as ReadIFModule, here for unit
            // initialization. A false result shows an error and ends in NG before any background
            // work starts.
            MethodInfo methodinfo = typeof(P4002BC).GetMethod(funcName,
                            new Type[] { typeof(BackgroundWorker) });
            bool ret = ProgressWindow.RunProgressWorkerSync(methodinfo, worker => {
                return new P4002BC().InitializeInterfaceUnit(worker);
            });

            if (!ret) {
                MessageBoxEx.Show(Common.Properties.Resources.MM0000_04_00020, MessageBoxExButton.OK, MessageBoxExImage.Error);
                ChangeMode(TestModeTypes.NG);
                return;
            }

            // 取得
            Task.Factory.StartNew(() => {
                Common.Util.ThreadUtil.SetCurrentCulture();
                // 中断中でない（通常ポーリング中）になるまで待つ
                while (true) {
                    // As in CollationConfig, waits for polling to pause and then resume, checking
                    // every 50 ms, before reading Struct0x02.
                    if (!LightCurtainMem.IsPolling) {
                        break;
                    }
                    System.Threading.Thread.Sleep(CONNECTION_POLLING_TIME);
                }

                // 通常ポーリング状態になるまで待つ
                while (true) {
                    if (LightCurtainMem.IsPolling) {
                        break;
                    }

                    System.Threading.Thread.Sleep(CONNECTION_POLLING_TIME);
                }

                // 構造体0x02の取得
                Struct0x02 struct0x02;
                // Struct0x02 is read on the pool thread. Failure and result handling go back
                // through Dispatcher.Invoke, because they show messages and change the page.
                if (!SendStructUtil.GetStruct0x02(out struct0x02)) {
                    Application.Current.Dispatcher.Invoke((Action)(() => {
                        MessageBoxEx.Show(Common.Properties.Resources.MM0000_04_00020, MessageBoxExButton.OK, MessageBoxExImage.Error);
                        ChangeMode(TestModeTypes.NG);
                    }));
                    return;
                }

                // UIスレッドから実行
                Application.Current.Dispatcher.Invoke((Action)(() => {
                    // A MemoryData_ConStatus of 0 passes and moves Initialize on to OK; any other
                    // value is NG.
                    if (struct0x02.MemoryData_ConStatus == 0) {
                        NextMode();
                        return;
                    } else {
                        ChangeMode(TestModeTypes.NG);
                    }
                }));
            });
        }
        #endregion

        #region イベント
        /// <summary>
        /// ページ遷移完了イベント
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e) {
            // nowTestMode is set before ChangeMode, so ChangeContent and ViewNG see Start as the
            // previous step. CallProcess then runs Initialize a second time.
            this.nowTestMode = TestModeTypes.Start;

            // 初期化
            this.Initialize();

            ChangeMode(this.nowTestMode);

            // The beep thread starts silent and keeps looping until Page_Unloaded calls
            // RequestStop. ConnectionPollingTimer_Tick turns the sound on and off.
            this.workerObject = new Worker();
            this.workerThread = new System.Threading.Thread(this.workerObject.Dowork);
            this.workerObject.OffSound();
            this.workerThread.Start();
        }

        /// <summary>
        /// ページアンロードイベント
        /// </summary>
        private void Page_Unloaded (object sender, RoutedEventArgs e) {
            // ポーリングタイマ終了
            EndConnectionTimer();

            // SW用ポーリングタイマ終了
            EndSWTimer();

            // SW処理終了
            PeriodicProc.GetInstance().TerminateProc(PeriodicProc.ProcType.SW);

            // Ends the beep loop after its current 300 ms sleep.
            this.workerObject.RequestStop();
        }

        /// <summary>
        /// 確認ボタン押下
        /// </summary>
        private void btnCheck_Click (object sender, RoutedEventArgs e) {
            // The confirm button is visible only in Start and Read, so this moves Start to Read,
            // or Read to Connect3Product.
            NextMode();
        }

        /// <summary>
        /// OKボタン押下
        /// </summary>
        private void btnOK_Click (object sender, RoutedEventArgs e) {
            // OK only moves IndicatorLight on to SW; in any other step a click does nothing.
            switch (this.nowTestMode) {
                case TestModeTypes.IndicatorLight:
                    NextMode();
                    break;
            }
        }

        /// <summary>
        /// Cancelボタン押下
        /// </summary>
        private void btnCancel_Click (object sender, RoutedEventArgs e) {
            // At Start, Cancel closes the window with a Cancel result. In NG it restarts from
            // Start, and in every other step it fails the test with NG.
            switch (this.nowTestMode) {
                case TestModeTypes.Start:
                    this.ResultValue = DialogResult.Cancel;
                    System.Windows.Window.GetWindow(this).Close();
                    break;
                case TestModeTypes.NG:
                    ChangeMode(TestModeTypes.Start);
                    break;
                default:
                    ChangeMode(TestModeTypes.NG);
                    break;
            }
        }

        /// <summary>
        /// ポーリングタイマイベント
        /// </summary>
        private void ConnectionPollingTimer_Tick (object sender, EventArgs e) {
            // Every 50 ms while polling, the shown version is refreshed. A connection moves
            // Connect3Product on. In Connect2Product, the first tick without a connection runs
            // CollationVersion once, guarded by connect2Flag.
            if (LightCurtainMem.IsPolling) {
                this.GetVersion();
                if (LightCurtainMem.IsConnected()) {
                    if (this.nowTestMode == TestModeTypes.Connect3Product) {
                        NextMode();
                    }
                } else {
                    if (this.nowTestMode == TestModeTypes.Connect2Product && connect2Flag) {
                        connect2Flag = false;
                        CollationVersion();
                    }
                }

                // The beep follows the NG state only while polling; once polling stops, the sound
                // is turned off.
                if(this.nowTestMode == TestModeTypes.NG) {
                    workerObject.OnSound();
                } else {
                    workerObject.OffSound();
                }

            } else {
                // Polling stopping ends the run: OK goes back to Start, and NG re-enables Cancel
                // so that it can restart the test.
                if (this.nowTestMode == TestModeTypes.OK) {
                    ChangeMode(TestModeTypes.Start);
                } else if (this.nowTestMode == TestModeTypes.NG) {
                    this.btnCancel.IsEnabled = true;
                }
                workerObject.OffSound();
            }
        }

        /// <summary>
        /// 表示灯ボタン押下
        /// </summary>
        private void ClickIndicatorLightButton (object sender, RoutedEventArgs e) {

            if (sender is CheckBox) {
                CheckBox cb = sender as CheckBox;
                // Each lamp box's Tag holds its number from 1 to 7, which is its position in the
                // order used by ControlChecked and ControlNotChecked.
                int buttonNo = int.Parse(cb.Tag.ToString());

                if (cb.IsChecked == true) {
                    ControlChecked(buttonNo);

                    if (cb == btnAllLightOff) {
                        this.btnOK.IsEnabled = true;
                    }

                    // After a check the prompt names the next box; after an uncheck it names the
                    // same box again. For example, checking 3 prompts for 4, and unchecking 3
                    // prompts for 3.
                    buttonNo++;
                } else {
                    ControlNotChecked(buttonNo);
                }

                string str;
                // Once all off has enabled OK, the finished message replaces the prompt.
                if (this.btnOK.IsEnabled) {
                    str = Common.Properties.Resources.MM9004_01_00020;
                } else {
                    str = string.Format(Common.Properties.Resources.MM9004_01_00010, GetNextLampButtonName(buttonNo));
                }
                this.textIndicatorLight.Text = str;

                // 構造体0x91の送信
                if (!SetIndicatorLight()) {
                    // On a send failure the box's check state is flipped back before the error and
                    // NG.
                    cb.IsChecked = !(cb.IsChecked == true);
                    MessageBoxEx.Show(Common.Properties.Resources.MM0000_04_00020, MessageBoxExButton.OK, MessageBoxExImage.Error);
                    ChangeMode(TestModeTypes.NG);
                    return;
                }
            }
        }

        /// <summary>
        /// SWポーリングタイマイベント
        /// </summary>
        private void SWPollingTimer_Tick (object sender, EventArgs e) {
            // If polling stops during switch counting, the test fails. ChangeMode sets nowTestMode
            // to NG, so this same tick then falls into the else branch and also ends the SW
            // periodic work.
            if(!LightCurtainMem.IsPolling) {
                EndSWTimer();
                MessageBoxEx.Show(Common.Properties.Resources.MM0000_04_00020, MessageBoxExButton.OK, MessageBoxExImage.Error);
                ChangeMode(TestModeTypes.NG);
            }

            if (this.nowTestMode == TestModeTypes.SW) {

                // Each switch must be pressed three separate times.
                const int CHECK_COUNT = 3;

                CheckBox sw;
                int checkCount = 0;

                // 構造体0x90の情報取得
                Struct0x90 struct0x90 = LightCurtainMem.GetStruct0x90();

                GetSWStatus(struct0x90, out sw, out checkCount);

                // チェック数
                switch (checkCount) {
                    // pushSW remembers the switch counted on the current press, and only a tick
                    // with no switch ON clears it, so a held switch counts once. Ticks with two or
                    // more switches ON change nothing.
                    case 0:
                        // 1つも押してない場合
                        if (this.pushSW != null) {
                            this.pushSW = null;
                        }
                        break;
                    case 1:
                        // 1つのみ押している場合
                        if (this.pushSW == null) {
                            // The count lives in the box's Tag. For example, the third separate
                            // press of swRead raises it from 2 to 3, shows the formatted count and
                            // checks the box. Presses of a switch already at 3 are ignored.
                            int btnCount = int.Parse(sw.Tag.ToString());

                            // 押せてない場合
                            if (btnCount < CHECK_COUNT) {
                                this.pushSW = sw;
                                btnCount++;
                                this.pushSW.Tag = btnCount.ToString();
                                this.pushSW.Content = string.Format(Common.Properties.Resources.CM9004_00_00160,btnCount);
                                if (btnCount >= CHECK_COUNT) {
                                    this.pushSW.IsChecked = true;
                                }
                            }
                        }
                        break;
                }

                // 規定回数以上押した場合はOK
                if (this.swWrite.IsChecked == true && this.swRead.IsChecked == true && this.swEnter.IsChecked == true && this.nowTestMode == TestModeTypes.SW) {
                    // All three boxes checked moves SW on to Initialize. The next tick sees a
                    // different mode and stops this timer.
                    NextMode();
                }
            } else {
                // Any tick outside the SW step ends the timer and the periodic SW work.
                EndSWTimer();

                // SW処理終了
                PeriodicProc.GetInstance().TerminateProc(PeriodicProc.ProcType.SW);
            }
        }
        #endregion
    }
}
