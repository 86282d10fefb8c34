/*
 * Code-behind for a WPF page that edits light-curtain muting areas per channel and shows live
 * received-light data beside them. On load it reads the selected channel's beam count from
 * SettingDataXml, requests the CheckStatus periodic process and starts a 50 ms DispatcherTimer. It
 * also wires the graph, the zoom graph and two area sliders (A-to-B and B-to-A) together through
 * events. Slider edits flow through ChangeAreaBar into MutingInfo and onto the graph, and zoom
 * changes flow through ChangedZoomArea to the sliders, the scales and the blanking canvases.
 * startAxis and endAxis hold the visible beam window shared by these redraws, and the selected
 * channel lives in UiSettings. MutingInfo must be assigned before the page loads; it is written
 * back by OK or SaveSettingData and compared with the stored copy to detect unsaved edits.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using Common.Util;
using Common.Windows;
using Common.Xml.LightCurtain;
using Solriro;
using Controls.UserControls;
using Dal;
using GraphSlider = Controls.UserControls.GraphSlider;
using Structure.Com;
using PeriodicProc = Dal.PeriodicProc;

namespace SF4D.Pages
{
    /// <summary>
    /// P1002MutingArea.xaml の相互作用ロジック
    /// </summary>
    public partial class P1002MutingArea : Page, IPage
    {
        /// <summary> 最小ズーム本数 </summary>
        private const int MIN_ZOOM_COUNT = 8;

        /// <summary> グラフ更新タイミング[ms] </summary>
        private const int GRAPH_TIME = 50;

        /// <summary> 開始 </summary>
        private int startAxis;

        /// <summary> 終了 </summary>
        private int endAxis;

        /// <summary> タイマー </summary>
        private DispatcherTimer timer;

        /// <summary>
        /// マウス離脱時刻
        /// </summary>
        private DateTime mouseLeftTime = System.DateTime.Now;
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public P1002MutingArea()
        {
            // InitializeComponent creates the XAML-named controls, so it has to run before
            // channelSelector is touched below.
            InitializeComponent();
            // Placeholder window of beams 1 to 8. ChannelSelectBtnClick resets it to 1..beam count
            // once a channel is applied, and ChangedZoomArea replaces it on every zoom change.
            this.startAxis = 1;
            this.endAxis = 8;

            // The selector is read-only here. Its SelectedChannelChanged passes the chosen channel
            // number to ChannelSelectBtnClick, which rebuilds the whole page for that channel.
            this.channelSelector.CanEdit = false;
            this.channelSelector.SelectedChannelChanged += 
                this.ChannelSelectBtnClick;
        }

        #region プロパティ
        /// <summary>
        /// 内容表示要求
        /// </summary>
        public event Action<Page> ShowPage;

        #region Mat
        /// <summary>
        /// Mat用トランスフォーム
        /// </summary>
        public Matrix Mat 
        {
            set
            {
                // Mat is a thin wrapper over the Matrix of the mtrans transform; Page_Loaded
                // copies MainWindow.Matrix into it.
                this.mtrans.Matrix = value;
            }
            get {
                return this.mtrans.Matrix;
            }

        }
        #endregion

        #region 設定情報
        /// <summary> 設定情報 </summary>
        public MutingInfo MutingInfo { get; set; }
        #endregion

        #region ページ変更
        /// <summary>
        /// ページ変更
        /// </summary>
        public bool IsPageModified 
        {
            get
            {
                // Every read reloads the stored InspectPoint muting info and compares it with the
                // edited MutingInfo using MutingInfo's == operator. btnCancel_Click uses the
                // result to decide whether to ask before leaving.
                return !(SettingDataXml.GetMutingInfo(SettingDataType.InspectPoint) == MutingInfo);
            }
        }
        #endregion
        #endregion
        #endregion
        
        #region ページ変更情報確定
        /// <summary>
        /// ページ変更情報確定
        /// </summary>
        /// <returns>ページ変更有無</returns>
        public bool SaveSettingData()
        {
            // Writes the edited MutingInfo back under InspectPoint. The result is always true,
            // whether or not anything changed.
            SettingDataXml.SetMutingInfo(this.MutingInfo,
                SettingDataType.InspectPoint);
            return true;
        }
        #endregion

        #region メソッド
        /// <summary>
        /// ブランキングゾーン描画
        /// </summary>
        /// <param name="canvas">描画領域</param>
        /// <param name="areaInfo">ブランキング情報</param>
        private void DrawBlankingArea(Canvas canvas, List<bool> areaInfo)
        {
            // Canvas クリアー
            canvas.Children.Clear();

            // ビーム間隔[pixel]
            double interval = canvas.Width / areaInfo.Count;

            // Blanking Info分
            for (int i = 0; i < areaInfo.Count; i++)
            {
                // Each true entry is one blanked beam of the visible window, and the canvas width
                // is split evenly among the entries. For a 400-pixel canvas and 8 entries,
                // interval is 50, and entry 3 gets a 50-pixel grey bar at left 150. An empty list
                // skips both loops, leaving the canvas just cleared.
                if (areaInfo[i] == true)
                {
                    Rectangle area = new Rectangle()
                    {
                        Height = canvas.Height,
                        Width = interval,
                        Fill = new SolidColorBrush(Color.FromArgb(255, 102, 102, 102))
                    };
                    // Left offset is the entry index times the per-beam width, and the height
                    // spans the whole canvas.
                    Canvas.SetLeft(area, interval * i);
                    canvas.Children.Add(area);
                }
            }

            //仕切り線の描画
            for (int i = 1; i < areaInfo.Count; i++)
            {
                // Separators sit only between beams, so n entries give n−1 lines at x = interval·i
                // for i from 1. They are added after the rectangles, so they are drawn on top of
                // them.
                Line line = new Line()
                {
                    X1 = 0,
                    Y1 = 0,
                    X2 = 0,
                    Y2 = canvas.Height,
                    StrokeThickness = 1,
                    Stroke = new SolidColorBrush(Color.FromArgb(255, 43, 58, 72))
                };
                Canvas.SetLeft(line, interval * i);
                canvas.Children.Add(line);
            }
        }

        /// <summary>
        /// ミューティングエリア自動検出
        /// </summary>
        /// <returns>検出エリアリスト</returns>
        private List<MutingArea> GetTeachingData()
        {
            // Takes the current channel's configured beam count and scans the latest 0x51 status
            // from beam 1 to count. Contiguous runs of beams whose Nyushako is 0 become numbered
            // MutingArea entries.
            ConfigSetting setting = SettingDataXml.GetConfigInfo(
                SettingDataType.InspectPoint).Settings[UiSettings.GetInstance().SelectedChanel];

            // ビーム本数取得
            int count = setting.BeamCount;                                                  // ビーム本数
            // start and end hold 1-based beam numbers; no numbers the areas from 0 in the order
            // they are found.
            int start = 0;                                                                  // 開始j
            int end = 0;                                                                    // 終了
            int no = 0;                                                                     // マスキングNo
            bool sFlag = false;                                                             // 開始フラグ
            bool eFlag = false;                                                             // 終了フラグ

            List<MutingArea> areas = new List<MutingArea>();

            /// ビーム状態を取得する
            Struct0x51 st = LightCurtainMem.GetStruct0x51();

            // Trace for count 6 with Nyushako 1,0,0,1,0,0: beam 2 sets start 2, and beam 4 (value
            // 1) sets end 3 and emits No 0 = 2..3. Beam 5 sets start 5, and beam 6, the last one
            // still at 0, sets end 6 and emits No 1 = 5..6. All beams at 1 give an empty list.
            for (int i = 1; i <= count; i++)
            {
                // 遮光情報が「遮光」であり、開始フラグが「off」の場合
                if (st.Status[i - 1].Nyushako == 0 && sFlag == false)
                {
                    // Opens a run at the first 0 after the previous run was emitted; further 0
                    // values are ignored while sFlag stays set.
                    start = i;
                    sFlag = true;
                }

                // 遮光情報が「遮光」以外有り、終了フラグが「off」の場合
                if (st.Status[i - 1].Nyushako == 1 && eFlag == false && sFlag == true)
                {
                    // A value of 1 after a run opened closes it at the previous beam. A value
                    // other than 0 or 1 neither opens nor closes a run.
                    end = i - 1;
                    eFlag = true;
                }

                //端まで遮った場合
                if (i == count && st.Status[i - 1].Nyushako == 0 && sFlag == true)
                {
                    // Closes a run still open at the last beam. This includes a run that opened on
                    // that same beam, which yields a one-beam area count..count.
                    end = i;
                    eFlag = true;
                }

                // 開始及び終了フラグが「On」の場合
                if (sFlag == true && eFlag == true)
                {
                    // Emitting the area and clearing both flags in the same iteration lets the
                    // next 0 beam open a fresh area with the next No.
                    MutingArea area = new MutingArea() { No = no,Start = start,End = end };
                    areas.Add(area);
                    no++;

                    // フラグが再度投光し直すまでOn以下回避
                    sFlag = false;
                    eFlag = false;
                }
            }

            // Callers hand this list straight to a slider's SetAreaData.
            return areas;
        }

        /// <summary>
        /// タイマースタート
        /// </summary>
        private void StartTimer()
        {
            // Builds a new DispatcherTimer on each call. It ticks on the UI thread every
            // GRAPH_TIME (50) ms into UpdateGraphDataTimerTick, so the tick can touch controls
            // directly.
            this.timer = new DispatcherTimer(DispatcherPriority.Normal);
            this.timer.Interval = new TimeSpan(0, 0, 0, 0, GRAPH_TIME);
            this.timer.Tick += new EventHandler(this.UpdateGraphDataTimerTick);
            this.timer.Start();
        }

        /// <summary>
        /// タイマーストップ
        /// </summary>
        private void EndTimer()
        {
            // Stopping and dropping the reference makes a second EndTimer call do nothing.
            if (this.timer != null)
            {
                this.timer.Stop();
                this.timer = null;
            }
        }

        /// <summary>
        /// 受光量パラメータチェック表示更新
        /// </summary>
        private void UpdateShowGraphChk()
        {
            // Runs on every timer tick. Controller and Monitoring states hide the warning and
            // enable the light-level checkbox. Broken and any other state show the warning,
            // disable the checkbox and force it unchecked.
            switch (LightCurtainMem.GetConStatus())
            {
                case ConstUtil.TStruct.ConStatus.Controller:
                    this.receivingDisabledWarning.Visibility = Visibility.Collapsed;
                    this.ShowGraphChk.IsEnabled = true;
                    break;

                case ConstUtil.TStruct.ConStatus.Broken:
                    this.receivingDisabledWarning.Visibility = Visibility.Visible;
                    this.ShowGraphChk.IsEnabled = false;
                    this.ShowGraphChk.IsChecked = false;
                    break;

                case ConstUtil.TStruct.ConStatus.Monitoring:
                    this.receivingDisabledWarning.Visibility = Visibility.Collapsed;
                    this.ShowGraphChk.IsEnabled = true;
                    break;

                default:
                    this.receivingDisabledWarning.Visibility = Visibility.Visible;
                    this.ShowGraphChk.IsEnabled = false;
                    this.ShowGraphChk.IsChecked = false;
                    break;
            }
            // Replays the click so UseLightLevel and ShowGraphChk2 follow the state just set.
            // While unchecked, this clears both graph canvases and restores the full settings
            // panel on each tick.
            this.ShowGraphChk_Click(this.ShowGraphChk, new RoutedEventArgs());
        }

        #region "画面イベント"
        /// <summary>
        /// 画面ロード
        /// </summary>
        /// <param name="sender">呼出し元</param>
        /// <param name="e">イベントデータ</param>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // マトリックス取り込み
            Mat = MainWindow.Matrix;

            // チャンネルモニタリング
            Dal.PeriodicProc.GetInstance().RequestProc(PeriodicProc.ProcType.CheckStatus);

            // タイマースタート
            this.StartTimer();

            // These handlers are removed again in Page_Unloaded. Zoom changes on the main graph
            // reach ChangedZoomArea. Wheel and click ranges from either graph come back to
            // graph.SetZoomArea.
            this.graph.ChangeZoomAreaEvent += this.ChangedZoomArea;
            this.graph.MouseZoomWheelEvent += this.MoveWheel;

            this.graphZoom.MouseZoomWheelEvent += this.MoveWheel;
            this.graphZoom.MoveZoomClickEvent += this.MoveClick;

            // 表示関連初期化
            this.graph.BorderColor = Brushes.Gray;
            // The graph paints areas A and B with the sliders' own brushes. ChangeAreaBar later
            // tells the sliders apart by comparing these brushes as strings, so the two BarColor
            // values must not print alike.
            this.graph.MutingAreaAColor = this.SliderMutingAtoB.BarColor;
            this.graph.MutingAreaBColor = this.SliderMutingBtoA.BarColor;
            this.graph.MutingAreaHeight = 6;
            this.graph.AmbientColor = new SolidColorBrush(Color.FromArgb(200, 255, 255, 0));
            this.graph.AmbientHeight = 6;
            // Both overlays start hidden; ChannelSelectBtnClick shows them according to the
            // channel's InputOrder.
            this.graph.VisibleMutingAreaA = false;
            this.graph.VisibleMutingAreaB = false;

            this.graphZoom.AmbientColor = new SolidColorBrush(Color.FromArgb(200, 255, 255, 0));
            this.graphZoom.AmbientHeight = 10;
            this.graphZoom.GradientPower = 0;

            // The inch option is shown only when IsInchVisible is true; otherwise
            // DisplayUnitInchChk keeps the visibility set in XAML.
            if (LightCurtainUtil.IsInchVisible == true)
            {
                this.DisplayUnitInchChk.Visibility = Visibility.Visible;
            }

            // ビーム本数取得
            int count = SettingDataXml.GetConfigInfo(
                SettingDataType.InspectPoint).Settings[UiSettings.GetInstance().SelectedChanel].BeamCount;

            //チャンネル選択情報の受け渡し
            this.channelSelector.ConfigSettings = SettingDataXml.GetConfigInfo(SettingDataType.InspectPoint).Settings;
            // Hands the selector every channel's settings and the current choice before
            // ChannelSelectBtnClick rebuilds the page for that channel.
            this.channelSelector.SelectedChannel = UiSettings.GetInstance().SelectedChanel;

            // 初期化処理
            this.graph.Initialize(count, 1, count);
            this.graphZoom.Initialize(count, 1, count);
            // Sliders are sized for the full beam count and filled from MutingInfo for the
            // selected channel. MutingInfo must therefore already be assigned, since its Settings
            // are indexed here.
            this.SliderMutingAtoB.Initialize(count);
            this.SliderMutingBtoA.Initialize(count);

            // ミューティングエリアデータセット
            this.SliderMutingAtoB.SetAreaData(this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].AreaAtoB,true);
            this.SliderMutingBtoA.SetAreaData(this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].AreaBtoA,true);

            // Hooked after the initial data load. From here on, slider edits reach ChangeAreaBar,
            // which stores them in MutingInfo and mirrors them on the graph.
            this.SliderMutingAtoB.ChangeDataEvent += this.ChangeAreaBar;
            this.SliderMutingBtoA.ChangeDataEvent += this.ChangeAreaBar;

            // Sync設定用のマーク描画
            this.syncMutingAreaMark.Initialize(MIN_ZOOM_COUNT, 1);

            // チャンネル選択描画
            ChannelSelectBtnClick(UiSettings.GetInstance().SelectedChanel);
            
            // 受光量値表示判定
            this.ShowGraphChk.IsChecked = UiSettings.GetInstance().UseLightLevel;
            // Replayed only when the saved setting is on. The unchecked case is covered by the
            // timer, whose UpdateShowGraphChk replays the same handler on every tick.
            if (UiSettings.GetInstance().UseLightLevel == true)
            {
                this.ShowGraphChk_Click(this.ShowGraphChk, new RoutedEventArgs());
            }

            // ピークホールド判定
            this.PeakHoldChk.IsChecked = UiSettings.GetInstance().UsePeakHold;
            // Peak hold is always replayed so that graph and graphZoom take the saved value.
            this.PeakHoldChk_Click(this.PeakHoldChk, new RoutedEventArgs());

            // 単位表示値
            switch (UiSettings.GetInstance().AreaUnitType)
            {
                // Restores the saved scale unit by checking its box and replaying the click. An
                // AreaUnitType outside these three leaves every unit box as XAML set it.
                case UiSettings.MemoriUnitTypes.Axis:
                    this.DisplayUnitAxisChk.IsChecked = true;
                    this.DisplayUnitChk_Click(this.DisplayUnitAxisChk, new RoutedEventArgs());
                    break;

                case UiSettings.MemoriUnitTypes.Inch:
                    this.DisplayUnitInchChk.IsChecked = true;
                    this.DisplayUnitChk_Click(this.DisplayUnitInchChk, new RoutedEventArgs());
                    break;

                case UiSettings.MemoriUnitTypes.Mm:
                    this.DisplayUnitMmChk.IsChecked = true;
                    this.DisplayUnitChk_Click(this.DisplayUnitMmChk, new RoutedEventArgs());
                    break;
            }

            // 中止ボタンにフォーカスを移動する。
            this.btnCancel.Focus();
        }

        /// <summary>
        /// 画面アンロード
        /// </summary>
        /// <param name="sender">呼出し元</param>
        /// <param name="e">イベントデータ</param>
        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            // リクエスト停止
            Dal.PeriodicProc.GetInstance().TerminateProc(PeriodicProc.ProcType.CheckStatus);

            // タイマーストップ
            this.EndTimer();

            //ピークホールド設定を保存する
            UiSettings.GetInstance().UsePeakHold = this.PeakHoldChk.IsChecked == true;

            // Detaches the graph, zoom and slider handlers that Page_Loaded attached. The
            // CheckStatus request and the timer are stopped first, and the peak-hold choice is
            // stored for the next load.
            this.graph.ChangeZoomAreaEvent -= this.ChangedZoomArea;
            this.graph.MouseZoomWheelEvent -= this.MoveWheel;

            this.graphZoom.MouseZoomWheelEvent -= this.MoveWheel;
            this.graphZoom.MoveZoomClickEvent -= this.MoveClick;

            this.SliderMutingAtoB.ChangeDataEvent -= this.ChangeAreaBar;
            this.SliderMutingBtoA.ChangeDataEvent -= this.ChangeAreaBar;
        }
        #endregion

        #region"チャンネル選択ボタン"
        /// <summary>
        /// チャンネル選択ボタン
        /// </summary>
        /// <param name="ch">チャンネル</param>
        private void ChannelSelectBtnClick(int ch)
        {
            // 選択チャンネルを更新
            UiSettings.GetInstance().SelectedChanel = ch;
            // The selected channel goes into UiSettings, which every per-channel lookup on this
            // page reads, and into PeriodicProc.TargetCH.
            Dal.PeriodicProc.GetInstance().TargetCH = ch;
            
            // ビーム本数取得
            int count = SettingDataXml.GetConfigInfo(
                SettingDataType.InspectPoint).Settings[ch].BeamCount;
            
            // 軸数情報初期化
            this.startAxis = 1;
            // Switching channel resets the window to the whole curtain, beam 1 to that channel's
            // beam count.
            this.endAxis = count;

            // 初期化処理
            this.graph.Initialize(count, this.startAxis, this.endAxis);
            this.graphZoom.Initialize(count, this.startAxis, this.endAxis);
            
            // ミューティングエリアデータセット
            this.graph.SetAreaA(this.MutingInfo.Settings[ch].AreaAtoB);
            // The graph receives both area lists even when InputOrder later hides one of them.
            this.graph.SetAreaB(this.MutingInfo.Settings[ch].AreaBtoA);

            this.SliderMutingAtoB.Initialize(count);
            this.SliderMutingBtoA.Initialize(count);

            // ミューティングエリアデータセット
            this.SliderMutingAtoB.SetAreaData(this.MutingInfo.Settings[ch].AreaAtoB,false);
            this.SliderMutingBtoA.SetAreaData(this.MutingInfo.Settings[ch].AreaBtoA,false);

            // ブランキングエリア描画
            DrawBlankingArea(this.canvasFixBranking, SettingDataXml.GetBlankingInfo(
                SettingDataType.InspectPoint).Settings[ch].GetFixBlanking(this.startAxis, this.endAxis));

            // Both blanking canvases show only the window startAxis..endAxis, one bool per beam
            // taken from the channel's blanking settings.
            DrawBlankingArea(this.canvasFloatingBranking, SettingDataXml.GetBlankingInfo(
                SettingDataType.InspectPoint).Settings[ch].GetFloatingBranking(this.startAxis, this.endAxis));

            // メモリ描画
            MemoriUtil.DrawMemori(this.canvasGraphMemori, 1, count, this.startAxis, this.endAxis, false);
            // The graph scale covers beams 1..count with the current window, while the blanking
            // scale covers the window alone.
            MemoriUtil.DrawMemori(this.canvasBlankingMemori, this.startAxis, this.endAxis, this.startAxis, this.endAxis, false);

            // ビーム設定によって、A,Bのそれぞれの表示の 表示・非表示を決める
            if (MutingInfo.Settings[ch].InputOrder == MutingSetting.InputOrders.A)
            {
                // InputOrder A shows only the A-to-B slider, label and teach button. B shows only
                // the B-to-A set. Any other order shows both sets plus the sync checkbox.
                this.graph.VisibleMutingAreaA = true;
                this.graph.VisibleMutingAreaB = false;
                this.SliderMutingAtoB.Visibility = Visibility.Visible;
                this.SliderMutingBtoA.Visibility = Visibility.Collapsed;
                this.txtMutingAreaAtoB.Visibility = Visibility.Visible;
                this.txtMutingAreaBtoA.Visibility = Visibility.Collapsed;
                this.btnTeachAtoB.Visibility = Visibility.Visible;
                this.btnTeachBtoA.Visibility = Visibility.Collapsed;
                this.AreaSyncChk.Visibility = Visibility.Collapsed;
            }
            else if (MutingInfo.Settings[ch].InputOrder == MutingSetting.InputOrders.B)
            {
                this.graph.VisibleMutingAreaA = false;
                this.graph.VisibleMutingAreaB = true;
                this.SliderMutingAtoB.Visibility = Visibility.Collapsed;
                this.SliderMutingBtoA.Visibility = Visibility.Visible;
                this.txtMutingAreaAtoB.Visibility = Visibility.Collapsed;
                this.txtMutingAreaBtoA.Visibility = Visibility.Visible;
                this.btnTeachAtoB.Visibility = Visibility.Collapsed;
                this.btnTeachBtoA.Visibility = Visibility.Visible;
                this.AreaSyncChk.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.graph.VisibleMutingAreaA = true;
                this.graph.VisibleMutingAreaB = true;
                this.SliderMutingAtoB.Visibility = Visibility.Visible;
                this.SliderMutingBtoA.Visibility = Visibility.Visible;
                this.txtMutingAreaAtoB.Visibility = Visibility.Visible;
                this.txtMutingAreaBtoA.Visibility = Visibility.Visible;
                this.btnTeachAtoB.Visibility = Visibility.Visible;
                this.btnTeachBtoA.Visibility = Visibility.Visible;
                // After this branch, the sync checkbox mirrors CommonIndividual == Common, and
                // SetSyncMutingAreaMark shows or hides the shared-area mark to match.
                this.AreaSyncChk.Visibility = Visibility.Visible;
            }

            // 同時同一
            this.AreaSyncChk.IsChecked = MutingInfo.Settings[ch].CommonIndividual == MutingSetting.CommonIndividuals.Common;

            // よけて進む設定
            this.SetSyncMutingAreaMark();
        }
        #endregion

        #region"ページタブ押下時"
        /// <summary>
        /// ページタブ押下時
        /// </summary>
        /// <param name="sender">呼出し元</param>
        /// <param name="e">RoutedEventArgs クラス</param>
        private void PageTabClick(object sender, RoutedEventArgs e)
        {
            // Moves to the chart tab and hands over the MutingInfo being edited. ShowPage is
            // raised directly, so the host must have subscribed to it.
            P1001MutingChart page = new P1001MutingChart();
            page.MutingInfo = this.MutingInfo;
            ShowPage(page);
        }
        #endregion
        #endregion

        #region "画面イベント"
        #region "受光値パラメータ表示"
        /// <summary>
        /// 受光値パラメータ表示
        /// </summary>
        /// <param name="sender">呼出し元</param>
        /// <param name="e">RoutedEventArgs クラス</param>
        private void ShowGraphChk_Click(object sender, RoutedEventArgs e)
        {
            // Serves both checkboxes and the replays from code. The sender's state decides, and
            // that state is copied to ShowGraphChk, ShowGraphChk2 and UseLightLevel, which gates
            // drawing in the timer tick.
            if ((sender as CheckBox).IsChecked == true)
            {
                UiSettings.GetInstance().UseLightLevel = true;
                this.ShowGraphChk.IsChecked = true;
                this.ShowGraphChk2.IsChecked = true;
            }
            else
            {
                // Turning it off clears both graph canvases and restores the full settings panel;
                // the compact panel is only switched to while light levels are shown.
                this.graph.InitializeCanvas();
                this.graphZoom.InitializeCanvas();
                this.gridGraphConfig.Visibility = Visibility.Visible;
                this.gridGraphConfigSmall.Visibility = Visibility.Collapsed;
                UiSettings.GetInstance().UseLightLevel = false;
                this.ShowGraphChk.IsChecked = false;
                this.ShowGraphChk2.IsChecked = false;
            }
        }
        #endregion

        #region ピークホールド
        /// <summary>
        /// ピークホールド
        /// </summary>
        /// <param name="sender">呼出し元</param>
        /// <param name="e">RoutedEventArgs クラス</param>
        private void PeakHoldChk_Click(object sender, RoutedEventArgs e)
        {
            // Copies the sender's state to UiSettings and to both graphs, so the two graphs never
            // differ in peak hold.
            bool user = (sender as CheckBox).IsChecked == true;
            UiSettings.GetInstance().UsePeakHold = user;
            this.graph.PeakHold = user;
            this.graphZoom.PeakHold = user;
        }
        #endregion

        #region "displayUnit切替"
        /// <summary>
        /// displayUnit切替
        /// </summary>
        /// <param name="sender">呼出し元</param>
        /// <param name="e">RoutedEventArgs クラス</param>
        private void DisplayUnitChk_Click(object sender, RoutedEventArgs e)
        {
            UiSettings.MemoriUnitTypes muType;
            // Priority is mm, then inch, then axis. The three boxes are read rather than the
            // sender, so any of them can be passed in, as Page_Loaded does.
            if (this.DisplayUnitMmChk.IsChecked == true)
            {
                muType = UiSettings.MemoriUnitTypes.Mm;
            }
            else if (this.DisplayUnitInchChk.IsChecked == true)
            {
                muType = UiSettings.MemoriUnitTypes.Inch;
            }
            else
            {
                muType = UiSettings.MemoriUnitTypes.Axis;
            }
            // Persisted in UiSettings; Page_Loaded restores the unit from it next time.
            UiSettings.GetInstance().AreaUnitType = muType;

            // メモリ再描画
            MemoriUtil.DrawMemori(this.canvasGraphMemori, 1, SettingDataXml.GetConfigInfo(
                SettingDataType.InspectPoint).Settings[UiSettings.GetInstance().SelectedChanel].BeamCount, this.startAxis, this.endAxis, false);
            // Both scales are redrawn for the current window in the new unit, and
            // graph.RefreshMutingArea receives the clicked box as sender.
            MemoriUtil.DrawMemori(this.canvasBlankingMemori, this.startAxis, this.endAxis, this.startAxis, this.endAxis, false);

            // エリアのrefresh
            graph.RefreshMutingArea(sender);
        }
        #endregion

        #region "初期化ボタンのボタンクリックイベント"
        /// <summary>
        /// 初期化ボタンのボタンクリックイベント
        /// </summary>
        /// <param name="sender">呼出し元</param>
        /// <param name="e">RoutedEventArgs クラス</param>
        private void btnInitialize_Click(object sender, RoutedEventArgs e)
        {
            // The dialog fills ischecked through ref from its extra checkbox. No cancels;
            // otherwise the checkbox chooses between resetting every channel and only the selected
            // one.
            bool ischecked = false;
            MessageBoxExResult result =
                MessageBoxEx.Show(Common.Properties.Resources.MM1002_02_00010,
                MessageBoxExButton.YesNo, MessageBoxExImage.Question,
                Common.Properties.Resources.MM0000_02_00013, ref ischecked);

            if (result == MessageBoxExResult.No)
            {
                return;
            }
            
            if (ischecked)
            {
                // Every channel: a fresh MutingInfo is passed through InitializeMutingSetting once
                // per configured channel, 0 to count−1, and each call's result feeds the next.
                MutingInfo = new MutingInfo();
                int count = SettingDataXml.GetConfigInfo(SettingDataType.InspectPoint).Settings.Count;
                for (int i = 0; i < count; i++)
                {
                    MutingInfo = SettingDataXml.
                        InitializeMutingSetting(SettingDataType.InspectPoint, i, MutingInfo);
                }
            }
            else
            {
                // Selected channel only: a new MutingInfo reuses the existing Settings, and
                // InitializeMutingSetting is asked to reset just the selected channel's index.
                MutingInfo = new MutingInfo() { Settings = this.MutingInfo.Settings };
                MutingInfo = SettingDataXml.
                    InitializeMutingSetting(
                    SettingDataType.InspectPoint,UiSettings.GetInstance().SelectedChanel, MutingInfo);
            }

            // 設定値表示更新
            this.SliderMutingAtoB.ChangeDataEvent += this.ChangeAreaBar;
            this.SliderMutingBtoA.ChangeDataEvent += this.ChangeAreaBar;
            // After a reset the mark is hidden and the sync checkbox is cleared. Both A and B
            // controls are shown whatever the InputOrder, and both sliders are then reloaded from
            // the new settings.
            this.syncMutingAreaMark.Visibility = Visibility.Hidden;
            this.AreaSyncChk.IsChecked = false;
            
            this.graph.VisibleMutingAreaA = true;
            this.graph.VisibleMutingAreaB = true;
            this.SliderMutingAtoB.Visibility = Visibility.Visible;
            this.SliderMutingBtoA.Visibility = Visibility.Visible;
            this.txtMutingAreaAtoB.Visibility = Visibility.Visible;
            this.txtMutingAreaBtoA.Visibility = Visibility.Visible;
            this.btnTeachAtoB.Visibility = Visibility.Visible;
            this.btnTeachBtoA.Visibility = Visibility.Visible;
            this.AreaSyncChk.Visibility = Visibility.Visible;
            
            this.SliderMutingAtoB.SetAreaData(this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].AreaAtoB,true);
            this.SliderMutingBtoA.SetAreaData(this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].AreaBtoA,true);
        }
        #endregion

        #region "OKボタンクリック時"
        /// <summary>
        /// OKボタンクリック時
        /// </summary>
        /// <param name="sender">呼出し元</param>
        /// <param name="e">RoutedEventArgs クラス</param>
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // 設定値反映
            // ミューティング情報
            SettingDataXml.SetMutingInfo(this.MutingInfo, SettingDataType.InspectPoint);

            // Saves straight to SettingDataXml without comparing, then returns to P0006Home.
            ShowPage(new P0006Home());
        }
        #endregion

        #region"キャンセルボタンクリック時"
        /// <summary>
        /// キャンセルボタンクリック時
        /// </summary>
        /// <param name="sender">呼出し元</param>
        /// <param name="e">RoutedEventArgs クラス</param>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // 確認画面表示
            if (this.IsPageModified == true)
            {
                //「設定情報がさい変更されています。」
                //YesNoMessageBoxを表示し、▶【いいえ】の場合は 処理中止。
                MessageBoxExResult result =
                    MessageBoxEx.Show(Common.Properties.Resources.MM0000_02_00135,
                    MessageBoxExButton.YesNo, MessageBoxExImage.Question);

                // The user is asked only when IsPageModified is true. No stays on the page; Yes
                // leaves without saving, discarding the edits.
                if (result == MessageBoxExResult.No)
                {
                    return;
                }
            }
            
            ShowPage(new P0006Home());
        }
        #endregion

        #region GraphゾーンMouseLeftButton時
        /// <summary>
        /// GraphゾーンMouseLeftButton時
        /// </summary>
        /// <param name="sender">呼出し元</param>
        /// <param name="e">MouseButtonEventArgsクラス</param>
        private void Page_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // While light levels are shown, a click collapses the settings panel to its compact
            // form; otherwise the panel is left alone.
            if (ShowGraphChk.IsChecked == true)
            {
                this.gridGraphConfig.Visibility = Visibility.Collapsed;
                this.gridGraphConfigSmall.Visibility = Visibility.Visible;
            }
        }
        #endregion

        #region GraphゾーンMouse Leave時
        /// <summary>
        /// GraphゾーンMouse Leave時
        /// </summary>
        /// <param name="sender">呼出し元</param>
        /// <param name="e">MouseEventArgs クラス</param>
        private void gridGraphConfig_MouseLeave(object sender, MouseEventArgs e)
        {
            if (ShowGraphChk.IsChecked == true)
            {
                this.gridGraphConfig.Visibility = Visibility.Collapsed;
                this.gridGraphConfigSmall.Visibility = Visibility.Visible;
                // The leave time is recorded for gridConfigSmall_MouseEnter; until the first leave
                // it still holds the page's construction time.
                mouseLeftTime = System.DateTime.Now;
            }
        }
        #endregion

        #region GridConfigSmall時
        /// <summary>
        /// GridConfigSmall時
        /// </summary>
        /// <param name="sender">呼出し元</param>
        /// <param name="e">MouseEventArgs クラス</param>
        private void gridConfigSmall_MouseEnter(object sender, MouseEventArgs e)
        {
            // The compact panel expands again only if more than 200 ms have passed since the full
            // panel was left. This stops the compact panel, which appears under the pointer right
            // after collapsing, from re-expanding at once.
            if (200 < System.DateTime.Now.Subtract(mouseLeftTime).TotalMilliseconds)
            {
                this.gridGraphConfig.Visibility = Visibility.Visible;
                this.gridGraphConfigSmall.Visibility = Visibility.Collapsed;
            }
        }
        #endregion

        #region"ボタン"
        /// <summary>
        /// gridConfigSetting時
        /// </summary>
        /// <param name="sender">呼出し元</param>
        /// <param name="e">MouseButtonEventArgs クラス</param>
        private void gridConfigSetting_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marks the press handled so it stops bubbling. Ancestor handlers that collapse the
            // panel, such as Page_MouseLeftButtonDown, then do not run for clicks inside the
            // settings panel.
            e.Handled = true;
        }

        /// <summary>
        /// gridGraphSettingSmall時
        /// </summary>
        /// <param name="sender">呼出し元</param>
        /// <param name="e">MouseButtonEventArgs クラス</param>
        private void gridGraphSettingSmall_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking the compact panel expands the full one and likewise marks the click handled
            // so it goes no further.
            this.gridGraphConfig.Visibility = Visibility.Visible;
            this.gridGraphConfigSmall.Visibility = Visibility.Collapsed;
            e.Handled = true;
        }
        #endregion

        #region "連動ボタン"
        /// <summary>
        /// 連動ボタン
        /// </summary>
        /// <param name="sender">呼出し元</param>
        /// <param name="e">RoutedEventArgs クラス</param>
        private void AreaSyncChk_Click(object sender, RoutedEventArgs e)
        {
            // Checked sets Common and loads the A-to-B areas into the B-to-A slider so both sides
            // start equal. Unchecked sets Individual and leaves both lists as they are.
            if (this.AreaSyncChk.IsChecked == true)
            {
                this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].CommonIndividual = MutingSetting.CommonIndividuals.Common;
                //Aの状態にBを合わせる
                this.SliderMutingBtoA.SetAreaData(this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].AreaAtoB, false);
            }
            else
            {
                this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].CommonIndividual = MutingSetting.CommonIndividuals.Individual;
            }

            // 正常時連動のマーク
            this.SetSyncMutingAreaMark();
        }
        #endregion

        #region "よけて進む時"
        /// <summary>
        /// よけて進む時
        /// </summary>
        private void SetSyncMutingAreaMark()
        {
            // AとBが連動している場合
            if (MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].CommonIndividual == MutingSetting.CommonIndividuals.Common)
            {
                // 正常(同じもの表示)
                this.syncMutingAreaMark.Visibility = Visibility.Visible;
                // In Common mode the mark shows the A-to-B list; in Individual mode it is hidden
                // and keeps whatever list it last had.
                this.syncMutingAreaMark.SetMutingAreaList(MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].AreaAtoB);
                //正しい表示 だが 過去の表示が残る対策
                this.graph.RefreshMutingArea(new object());
            }
            else
            {
                // 正常
                this.syncMutingAreaMark.Visibility = Visibility.Hidden;
            }
        }
        #endregion

        /// <summary>
        /// 表示データ更新イベント
        /// </summary>
        /// <param name="sender">呼出し元</param>
        /// <param name="e">EventArgs クラス</param>
        private void UpdateGraphDataTimerTick(object sender, EventArgs e)
        {
            //チェックボックスを生ON活性を監視する
            this.UpdateShowGraphChk();

            // 受光量表示許可時
            if (UiSettings.GetInstance().UseLightLevel)
            {
                // Line グラフ用データ
                List<GraphSlider.LightLevel> levelLightLevel = new List<GraphSlider.LightLevel>();

                // Bar Chart 用データ
                List<GraphSlider.AmbientTime> TimeAmbientTimeGraph = new List<GraphSlider.AmbientTime>();

                // 受光量情報
                Struct0x51 stReceived = LightCurtainMem.GetStruct0x51();

                // One LightLevel and one AmbientTime are built per status entry, numbered from 0
                // in status order, so the list length follows the 0x51 status array rather than
                // the configured beam count. Nyukoryo becomes Quantity, and Gairanko, cast to int,
                // becomes Value.
                int i = 0;
                foreach (KojikuStatus stBeam in stReceived.Status)
                {
                    //受光量を設定
                    levelLightLevel.Add(
                         new GraphSlider.LightLevel()
                         {
                             Count = i
                             ,
                             Quantity = stBeam.Nyukoryo
                         });

                    //外乱情報を設定
                    TimeAmbientTimeGraph.Add(
                        new GraphSlider.AmbientTime()
                        {
                            No = i
                            ,
                            Value = (int)stBeam.Gairanko
                        }
                        );

                    i++;
                }

                //OSSDが出力中OFFの場合の処理
                if (LightCurtainMem.GetStruct0x51().OsddOutput == 0)
                {
                    // Colour priority: OSSD output 0 gives OFF, then UnstableLight 1 gives
                    // UnstableLight, else Normal. Both graphs always get the same colour, and each
                    // test reads the struct again from LightCurtainMem.
                    this.graph.GraphColor = Graph.LightQuantityColor.OFF;
                    this.graphZoom.GraphColor = Graph.LightQuantityColor.OFF;
                }
                else if (LightCurtainMem.GetStruct0x51().UnstableLight == 1)//投光不安定画面の場合
                {
                    this.graph.GraphColor = Graph.LightQuantityColor.UnstableLight;
                    this.graphZoom.GraphColor = Graph.LightQuantityColor.UnstableLight;
                }
                else
                {
                    this.graph.GraphColor = Graph.LightQuantityColor.Normal;
                    this.graphZoom.GraphColor = Graph.LightQuantityColor.Normal;
                }

                // Bar Chart 用のデータを生成
                var ambientTimeMap = Graph.GetAmbientTimeMap(this.graph, TimeAmbientTimeGraph);

                //グラフ描画
                this.graph.ViewGraph(levelLightLevel);
                // The ambient map is built once from graph and shared by both graphs. Drawing
                // happens only while UseLightLevel is on; otherwise a tick only refreshes the
                // checkbox state.
                this.graph.DrawAmbient(ambientTimeMap);

                this.graphZoom.ViewGraph(levelLightLevel);
                this.graphZoom.DrawAmbient(ambientTimeMap);
            }
        }

        /// <summary>
        /// エリア変更イベント
        /// </summary>
        /// <param name="count">ビーム本数</param>
        /// <param name="start">開始</param>
        /// <param name="end">終了</param>
        /// <param name="flg">true:ほかエリア追従 false;本体エリアのみ変更</param>
        private void ChangedZoomArea(int count, int start, int end, bool flg)
        {
            // 軸数設定
            this.startAxis = start;
            // Stores the new window so later redraws, such as a unit change, use the zoomed range
            // instead of the whole curtain.
            this.endAxis = end;

            // グラフ表示ズーム
            this.graphZoom.ChangeAxisCount(count, start, end);

            // Memori再描画
            MemoriUtil.DrawMemori(this.canvasGraphMemori, 1, SettingDataXml.GetConfigInfo(
           SettingDataType.InspectPoint).Settings[UiSettings.GetInstance().SelectedChanel].BeamCount,
           this.startAxis, this.endAxis, false);

            // バー表示更新
            this.SliderMutingAtoB.ChangeArea(count, start, end, true);
            // Both sliders, the sync mark and the blanking canvases follow the same window; the
            // mark receives start and count.
            this.SliderMutingBtoA.ChangeArea(count, start, end, true);

            //列表示更新
            this.syncMutingAreaMark.ChangeArea(start,count);

            // Blanking settings are read once, and the fixed and floating bool lists for
            // start..end are spread over each canvas width by DrawBlankingArea.
            BlankingInfo blankings = SettingDataXml.GetBlankingInfo(
                SettingDataType.InspectPoint);

            // ブランキングエリア描画
            List<bool> fixBlankingArea = blankings.Settings[UiSettings.GetInstance().SelectedChanel].
                GetFixBlanking(this.startAxis, this.endAxis);

            List<bool> floatingBlankingArea = blankings.Settings[UiSettings.GetInstance().SelectedChanel].
                GetFloatingBranking(this.startAxis, this.endAxis);

            DrawBlankingArea(this.canvasFixBranking, fixBlankingArea);

            DrawBlankingArea(this.canvasFloatingBranking, floatingBlankingArea);

            //遮光エリアmemori描画
            MemoriUtil.DrawMemori(
                this.canvasBlankingMemori, this.startAxis, this.endAxis, this.startAxis, this.endAxis, false);
        }

        /// <summary>
        /// ミューティングエリア変更
        /// </summary>
        /// <param name="list">ミューティングエリアのリスト</param>
        /// <param name="no">変更するエリアの番号</param>
        /// <param name="width">変更する幅</param>
        /// <param name="point">ビームID</param>
        /// <param name="moveFlag">移動かどうか</param>
        /// <param name="color">どちらのゾーン(AtoB or BtoA)を変更されたか</param>
        private void ChangeAreaBar(List<MutingArea> list, int no, double width, double point, bool moveFlag, Brush color)
        {
            //モードによって保存先を変える(AtoB = A , BtoA = B)
            if (this.SliderMutingAtoB.BarColor.ToString() == color.ToString())
            {
                // Finds the raising slider by comparing the event's brush with each BarColor
                // through ToString. The A-to-B test runs first, and a brush matching neither
                // stores nothing.
                this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].AreaAtoB = list;
            }
            else if (this.SliderMutingBtoA.BarColor.ToString() == color.ToString())
            {
                this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].AreaBtoA = list;
            }

            // 連動モードの場合
            if (this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].CommonIndividual == MutingSetting.CommonIndividuals.Common)
            {
                // 調整したバーを判定し、連動
                if (this.SliderMutingAtoB.BarColor.ToString() == color.ToString())
                {
                    // Common mode: the other slider is reloaded with the same list, and both
                    // settings then reference that one List instance. Both graph areas and the
                    // sync mark receive it too.
                    this.SliderMutingBtoA.SetAreaData(list, false);
                    this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].AreaBtoA = list;
                }
                else if (this.SliderMutingBtoA.BarColor.ToString() == color.ToString())
                {
                    this.SliderMutingAtoB.SetAreaData(list, false);
                    this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].AreaAtoB = list;
                }
                // リスト調整の反映
                this.graph.SetAreaA(list);
                this.graph.SetAreaB(list);

                this.syncMutingAreaMark.SetMutingAreaList(list);
            }
            else
            {
                // 単品調整した方のみを反映する
                if (this.SliderMutingAtoB.BarColor.ToString() == color.ToString())
                {
                    // Individual mode refreshes only the graph area of the slider that changed.
                    this.graph.SetAreaA(list);
                }
                else if (this.SliderMutingBtoA.BarColor.ToString() == color.ToString())
                {
                    this.graph.SetAreaB(list);
                }
            }
        }

        /// <summary>
        /// MemoriGrapgクリック時
        /// </summary>
        /// <param name="start">開始</param>
        /// <param name="end">終了</param>
        private void MoveClick(int start, int end)
        {
            // A click on the zoom scale passes its start..end to graph.SetZoomArea, the same route
            // MoveWheel uses for the mouse wheel on either graph.
            this.graph.SetZoomArea(start, end);
        } 

        /// <summary>
        /// Memoriマウスホイール
        /// </summary>
        /// <param name="start">開始</param>
        /// <param name="end">終了</param>
        private void MoveWheel(int start, int end)
        {
            this.graph.SetZoomArea(start, end);
        }

        /// <summary>
        /// UI描画
        /// </summary>
        private void UpdateUi()
        {
            
        }

        /// <summary>
        /// blockingTeah1オートティーチボタンイベント
        /// </summary>
        /// <param name="sender">呼出し元</param>
        /// <param name="e">イベントデータ</param>
        private void btnTeach1MouseLeftButtonUp(object sender, RoutedEventArgs e)
        {
            //Polling中かどうか
            if (!LightCurtainMem.IsPolling)
            {
                //ポーリング中ではありません。
                string warnMsg = Common.Properties.Resources.MM0000_04_00020;
                // Teaching requires active polling and permission to send the IGNORE_AREA target.
                // It also needs a beam count, read from the receiver for this channel, equal to
                // the configured one. Each failed check shows its own message and leaves the
                // slider untouched.
                MessageBoxEx.Show(warnMsg, MessageBoxExButton.OK, MessageBoxExImage.Hand);
            }
            //送信が反映できるとき
            else if (!LightCurtainMem.CanTransmit(SendTarget.IGNORE_AREA))
            {
                string warnMsg = Common.Properties.Resources.MM1002_01_00010;
                MessageBoxEx.Show(warnMsg, MessageBoxExButton.OK, MessageBoxExImage.Information);
            }
            else
            {
                // 設定値取得
                ConfigSetting setting = SettingDataXml.GetConfigInfo(
                    SettingDataType.InspectPoint).Settings[UiSettings.GetInstance().SelectedChanel];

                int receiveBeamCount = 0;

                // A false result shows the no-reply message and stops; receiveBeamCount is
                // compared only after a true result.
                bool resultBeamCount = LightCurtainMem.GetBeamCount(UiSettings.GetInstance().SelectedChanel, out receiveBeamCount);

                if (!resultBeamCount)
                {
                    //受光器返答情報を取得できませんでした。有効期限切れの可能性があります。
                    string warnMsg = Common.Properties.Resources.MM1002_01_00020;
                    MessageBoxEx.Show(warnMsg, MessageBoxExButton.OK, MessageBoxExImage.Hand);

                    return;
                }
                else if (setting.BeamCount != receiveBeamCount)
                {
                    //受光器のビーム本数情報が異なるためオートティーチング処理は実施できません。
                    string warnMsg = Common.Properties.Resources.MM1002_01_00030;
                    MessageBoxEx.Show(warnMsg, MessageBoxExButton.OK, MessageBoxExImage.Information);

                    return;
                }

                // On success, the runs found by GetTeachingData replace the A-to-B slider's areas;
                // this handler writes nothing to MutingInfo directly.
                this.SliderMutingAtoB.SetAreaData(this.GetTeachingData(), true);
            }
        }

        /// <summary>
        /// blockingTeah12オートティーチボタンイベント
        /// </summary>
        /// <param name="sender">呼出し元</param>
        /// <param name="e">イベントデータ</param>
        private void btnTeach2MouseLeftButtonUp(object sender, RoutedEventArgs e)
        {
            //Polling中かどうか

            if (!LightCurtainMem.IsPolling)
            {
                //ポーリング中ではありません。
                string warnMsg = Common.Properties.Resources.MM0000_04_00020;
                // Same checks and messages as btnTeach1MouseLeftButtonUp, with the taught runs
                // going to the B-to-A slider instead.
                MessageBoxEx.Show(warnMsg, MessageBoxExButton.OK, MessageBoxExImage.Hand);
            }
            //送信が反映できるとき
            else if (!LightCurtainMem.CanTransmit(SendTarget.IGNORE_AREA))
            {
                string warnMsg = Common.Properties.Resources.MM1002_01_00010;
                MessageBoxEx.Show(warnMsg, MessageBoxExButton.OK, MessageBoxExImage.Information);
            }
            else
            {
                // 設定値取得
                ConfigSetting setting = SettingDataXml.GetConfigInfo(
                    SettingDataType.InspectPoint).Settings[UiSettings.GetInstance().SelectedChanel];

                // ビーム本数取得
                int count = setting.BeamCount;
                bool result = false;

                int receiveBeamCount = 0;

                result = LightCurtainMem.GetBeamCount(UiSettings.GetInstance().SelectedChanel, out receiveBeamCount);

                if (!result)
                {
                    //受光器返答情報を取得できませんでした。有効期限切れの可能性があります。
                    string warnMsg = Common.Properties.Resources.MM1002_01_00020;
                    MessageBoxEx.Show(warnMsg, MessageBoxExButton.OK, MessageBoxExImage.Hand);

                    return;
                }
                else if (count != receiveBeamCount)
                {
                    //受光器のビーム本数情報が異なるためオートティーチング処理は実施できません。
                    string warnMsg = Common.Properties.Resources.MM1002_01_00030;
                    MessageBoxEx.Show(warnMsg, MessageBoxExButton.OK, MessageBoxExImage.Information);

                    return;
                }
                // Replaces the B-to-A slider's areas with the runs currently read from the 0x51
                // status.
                this.SliderMutingBtoA.SetAreaData(this.GetTeachingData(), true);
            }
        }
        /// <summary>
        /// グラフ左へ進むボタンクリック時
        /// ビュー内のみ移動させる 
        /// </summary>
        /// <param name="sender">呼出し元</param>
        /// <param name="e">マウスのイベント</param>
        private void buttonLeftMouseLeftButtonUp(object sender, RoutedEventArgs e)
        {
            // Scrolls only graphZoom's view; nothing here changes startAxis or endAxis.
            this.graphZoom.DoMoveLeft();
        }

        /// <summary>
        /// グラフ右へ進むボタンクリック時
        /// ビュー内のみ進める
        /// </summary>
        /// <param name="sender">呼出し元</param>
        /// <param name="e">マウスのイベント</param>
        private void buttonRightMouseLeftButtonUp(object sender, RoutedEventArgs e)
        {
            // Scrolls only graphZoom's view to the right, mirroring the left button.
            this.graphZoom.DoMoveRight();
        }
        #endregion
    }
}
