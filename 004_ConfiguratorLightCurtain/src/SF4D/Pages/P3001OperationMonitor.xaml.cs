/*
 * Runs a WPF page that monitors a connected light curtain. On load it records each channel's beam
 * count and pitch, asks PeriodicProc to run its OperationMonitor job and starts a 20 ms
 * DispatcherTimer. Each tick reads LightCurtainMem, lights seven I/O lamps and redraws an overview
 * graph and a zoom graph of per-beam light levels. If the connection status, channel counts or any
 * channel's beam count or pitch no longer match those recorded, polling stops and the page returns
 * to PageFrom. btnModeOn_Click pauses periodic processing, sends a mode-switch command, reads
 * fault and I/O structures and turns them into per-channel beam ranges, which are drawn as
 * blanking and muting strips while the forced-output controls are active. The selected channel,
 * the zoom window (startAxis..endAxis) and DisplayType are shared fields that every redraw reads.
 */
namespace SF4D.Pages
{
    #region using

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    using Bll;
    using Common.Properties;
    using Common.Util;
    using Common.Windows;
    using Common.Xml.Cable;
    using Common.Xml.LightCurtain;
    using Controls.UserControls;
    using Dal;
    using Structure.Com;
    using System.Windows.Shapes;
    using Controls.UserControls.GraphSlider;

    using AuxStatus = Common.Util.ConstUtil.TStruct.AuxStatus;
    using ConStatus = Common.Util.ConstUtil.TStruct.ConStatus;

    #endregion

    public partial class P3001OperationMonitor : Page, IPage
    {
        #region

        private const int MIN_ZOOM_COUNT = 8;
        /// <summary>
        /// Polling interval in milliseconds for the DispatcherTimer created in Page_Loaded. Each
        /// tick runs PollingFunction, so the connection check, the lamp refresh and both graph
        /// redraws happen about fifty times a second.
        /// </summary>
        private const int POLLING_TIME = 20;

        #endregion

        #region var

        /// <summary>
        /// Created and started in Page_Loaded, then stopped and set to null in Page_Unloaded.
        /// PollingFunction also stops it when it detects a configuration change, so no later tick
        /// tries to navigate away a second time.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer timer;

        /// <summary>
        /// Beam count of the selected channel, read from connectionLightCurtainAxis. It sets the
        /// full range of the overview graph and of the graph scale, and the upper bound that the
        /// zoom window is reset to.
        /// </summary>
        private int currentLightCurtainBeamCount;

        /// <summary>
        /// First beam of the zoom window, one-based and inclusive, paired with endAxis. ChangedZoom
        /// copies both from the graph, and a channel change resets them to 1 and the beam count.
        /// SetMutingArea and SetBlankingArea index 256-slot lists with startAxis-1 through
        /// endAxis-1, so both must stay within 1..256.
        /// </summary>
        private int startAxis;

        private int endAxis;

        /// <summary>
        /// Muting ranges built in btnModeOn_Click from the Cnd32 Struct0x06 data, keyed by
        /// zero-based channel. They stay null until maintenance mode is first entered.
        /// SetMutingArea only runs once DisplayType is Maintenance, and that value is set only
        /// after these dictionaries are filled.
        /// </summary>
        private Dictionary<int, List<MutingArea>> areaDataAtoB;

        /// <summary>
        /// Muting ranges built in btnModeOn_Click from the Cnd48 Struct0x06 data, keyed by
        /// zero-based channel like areaDataAtoB.
        /// </summary>
        private Dictionary<int, List<MutingArea>> areaDataBtoA;

        /// <summary>
        /// Fixed blanking ranges built from Struct0x04, keyed by zero-based channel. A channel may
        /// have any number of ranges.
        /// </summary>
        private Dictionary<int, List<MutingArea>> fixBlankingArea;

        /// <summary>
        /// Floating blanking ranges built from Struct0x05, keyed by zero-based channel. Each
        /// channel holds at most one range, because the scan stops at the first run it finds.
        /// </summary>
        private Dictionary<int, List<MutingArea>> floatingBlankingArea;

        /// <summary>
        /// Floating blanking details such as the min and max beam axis and the mode. Unlike the
        /// other area dictionaries it is keyed by channel number plus one, so SetBlankingArea looks
        /// it up with SelectedChanel + 1.
        /// </summary>
        private Dictionary<int, List<BlankingArea>> floatingDetailSetting;

        /// <summary>
        /// Page background color. DrawArea uses it for the divider lines and rectangle borders, so
        /// the dividers blend with the page.
        /// </summary>
        private SolidColorBrush pageColor = new SolidColorBrush(Color.FromArgb(255, 43, 58, 72));
        /// <summary>
        /// Fills for the seven I/O lamp rectangles: the first brush marks a lamp that is on, the
        /// second a lamp that is off.
        /// </summary>
        private SolidColorBrush lampOnColor = new SolidColorBrush(Color.FromArgb(255, 0, 204, 204));
        private SolidColorBrush lampOffColor = new SolidColorBrush(Color.FromArgb(255, 21, 29, 36));

        /// <summary>
        /// Connection status recorded in ComponentSet. PollingFunction compares it with the live
        /// status each tick, and any difference ends the monitoring.
        /// </summary>
        private ConstUtil.TStruct.ConStatus nowConStatus = ConStatus.Unknown;

        /// <summary>
        /// Channel counts cached from GetProjectorChCount and GetReceiverChCount in ComponentSet.
        /// PollingFunction zeroes both when the status is not Both, Toko or Juko, and compares them
        /// with the live counts. connectionCHJuko also bounds the per-channel loops that build the
        /// area dictionaries.
        /// </summary>
        private int connectionCHToko = 1;
        private int connectionCHJuko = 1;
        /// <summary>
        /// Beam count and pitch for each channel, recorded in Page_Loaded for channels 0 to
        /// GetChCount()-1. The arrays hold five entries, so every loop that indexes them relies on
        /// there being no more than five channels. Each polling tick compares them with fresh
        /// Struct0x03 data.
        /// </summary>
        private int[] connectionLightCurtainAxis = new int[5];
        private string[] connectionLightCurtainPich = new string[5];

        /// <summary>
        /// Developer-mode flag as last applied by DispDeveloperMode, which compares it with
        /// LightCurtainUtil.IsDeveloperMode. SetGain also reads it.
        /// </summary>
        private bool isDeveloperMode = false;

        /// <summary>
        /// Last forced-output states the device accepted. ChangeDisplayType resets all three to
        /// Undefine. ForcedOutput_Click stores them on success and restores the radio buttons from
        /// them when a send fails.
        /// </summary>
        private ConstUtil.TStruct.AuxStatus lastAuxOutputToko;
        private ConstUtil.TStruct.AuxStatus lastAuxOutputJuko;
        private ConstUtil.TStruct.AuxStatus lastMutingOutput;
        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public P3001OperationMonitor()
        {
            // Until a channel is chosen the zoom window is beams 1..8. Page_Loaded calls
            // ChannelSelectBtnClick(0), which resets it to the channel's full range.
            this.InitializeComponent();
            startAxis = 1;
            endAxis = 8;

            // The channel selector only picks a channel here and allows no editing. A new
            // selection runs ChannelSelectBtnClick with the zero-based channel index.
            this.channelSelector.CanEdit = false;
            this.channelSelector.SelectedChannelChanged += this.ChannelSelectBtnClick;
        }

        #endregion

        #region IPage メンバ

        /// <summary>
        /// 更新検知用イベント
        /// </summary>
        public event Action<Page> ShowPage;

        /// <summary>
        /// 更新検知確認
        /// </summary>
        public bool IsPageModified
        {
            get
            {
                // Always false, so the page never reports unsaved changes.
                return false;
            }
        }

        /// <summary>
        /// ページ遷移の移動距離のプロパティ
        /// </summary>
        public Matrix Mat
        {
            get
            {
                // Reads and writes the mtrans transform's matrix. Page_Loaded copies
                // MainWindow.Matrix into it so the page uses the main window's scaling.
                return this.mtrans.Matrix;
            }

            set
            {
                this.mtrans.Matrix = value;
            }
        }

        /// <summary>
        /// 呼び出し画面の取得 (ページ作成用)
        /// </summary>
        public Page PageFrom
        {
            // Page raised through ShowPage when leaving: on the back button, when no channel
            // exists at load, and when polling detects a configuration change.
            get;
            set;
        }

        /// <summary>
        /// 表示モード
        /// </summary>
        private enum Mode
        {
            /// <summary>
            /// モニタリング
            /// </summary>
            Monitoring = 0,

            /// <summary>
            /// メンテナンス
            /// </summary>
            Maintenance = 1,
        }

        /// <summary>
        /// ランプの表示タイプ 
        /// </summary>
        private enum LampType
        {
            /// <summary>
            /// ランプ off.
            /// </summary>
            Off,

            /// <summary>
            /// ランプ on.
            /// </summary>
            On,
        }

        /// <summary>
        /// ボタンタイプの列挙型
        /// </summary>
        private enum ButtonType
        {
            /// <summary>
            /// 補助出力（同期機能出力）ボタン
            /// </summary>
            AuxOutputTokoButton,

            /// <summary>
            /// 補助出力（同期機能機能OFF検出出力）ボタン
            /// </summary>
            AuxOutputJukoButton,

            /// <summary>
            /// ミューティングランプ出力ボタン
            /// </summary>
            MutingLampOutputButton,

            /// <summary>
            /// None
            /// </summary>
            None
        }

        /// <summary>
        /// 表示モード.
        /// </summary>
        private Mode DisplayType
        {
            // Starts as Monitoring and becomes Maintenance only after btnModeOn_Click succeeds.
            // ComponentSet, ChangedZoom and ChannelSelectBtnClick rebuild the area strips only in
            // Maintenance.
            get;
            set;
        }

        /// <summary>
        /// OSSD lamp.
        /// </summary>
        private LampType Ossd
        {
            // PollingFunction casts the lamp states straight from Struct0x51 fields. A value of 0
            // becomes Off and 1 becomes On. Any other value is neither, so the lamp gets the off
            // color.
            get;
            set;
        }

        /// <summary>
        /// Muting Input A lamp.
        /// </summary>
        private LampType MutingInputA
        {
            get;
            set;
        }

        /// <summary>
        /// Muting Input B lamp.
        /// </summary>
        private LampType MutingInputB
        {
            get;
            set;
        }

        /// <summary>
        /// Test Input lamp.
        /// </summary>
        private LampType TestInput
        {
            get;
            set;
        }

        /// <summary>
        /// Resets/Overrides Input lamp.
        /// </summary>
        private LampType OverrRidesInput
        {
            get;
            set;
        }

        /// <summary>
        /// Lamp Input 1 lamp.
        /// </summary>
        private LampType LampInput1
        {
            get;
            set;
        }

        /// <summary>
        /// Lamp Input 2 lamp.
        /// </summary>
        private LampType LampInput2
        {
            get;
            set;
        }

        /// <summary>
        /// AUX Output 1 lamp.
        /// </summary>
        private LampType AUX1
        {
            get;
            set;
        }

        /// <summary>
        /// AUX Output 2 lamp.
        /// </summary>
        private LampType AUX2
        {
            get;
            set;
        }

        /// <summary>
        /// Muting Lamp Output lamp.
        /// </summary>
        private LampType MutingLampOutput
        {
            get;
            set;
        }
        /// <summary>
        /// 保存処理
        /// </summary>
        /// <returns>保存結果</returns>
        public bool SaveSettingData()
        {

            // The page has nothing to persist, so this reports success without doing anything.
            return true;
        }

        #endregion

        #region 独自メソッド
        /// <summary>
        /// コンポーネントの調整
        /// </summary>
        private void ComponentSet()
        {
            // Re-reads the connection counts and status into the fields PollingFunction compares
            // against. A difference present before loading is therefore taken as the baseline and
            // does not count as a change.
            connectionCHToko = LightCurtainMem.GetProjectorChCount();
            connectionCHJuko = LightCurtainMem.GetReceiverChCount();
            SendTarget sendTarget = SendTarget.Juko;
            // With no channels the method returns before touching the graphs. Page_Loaded has
            // already navigated back in that case.
            if (LightCurtainMem.GetChCount() != 0)
            {
                nowConStatus = LightCurtainMem.GetConStatus();
                sendTarget = LightCurtainMem.GetSendTarget();
                // A stored selection that is not below the channel count falls back to channel 0.
                // For example, SelectedChanel 2 with two channels becomes 0 before the beam count
                // is read.
                if (UiSettings.GetInstance().SelectedChanel < LightCurtainMem.GetChCount())
                {
                    currentLightCurtainBeamCount = connectionLightCurtainAxis[UiSettings.GetInstance().SelectedChanel];
                }
                else
                {
                    UiSettings.GetInstance().SelectedChanel = 0;
                    currentLightCurtainBeamCount = connectionLightCurtainAxis[UiSettings.GetInstance().SelectedChanel];
                }
            }
            else
            {
                return;
            }

            this.channelSelector.ConfigSettings = Dal.LightCurtainMem.GetConfigSettings(LightCurtainMem.GetSendTarget());
            this.channelSelector.SelectedChannel = UiSettings.GetInstance().SelectedChanel;
            // Both graphs are set to show the whole channel, 1..beam count, and endAxis follows so
            // the scales match. startAxis keeps the 1 set by ChannelSelectBtnClick.
            this.graph.Initialize(currentLightCurtainBeamCount, 1, currentLightCurtainBeamCount);
            endAxis = currentLightCurtainBeamCount;
            this.graphZoom.Initialize(endAxis, 1, endAxis);
            MemoriInitialize();

            // 点検モード
            if (DisplayType == Mode.Maintenance)
            {
                // The strips are rebuilt only when already in maintenance. Page_Loaded calls this
                // right after switching to monitoring, so the branch is skipped there.
                SetMutingArea();
                SetBlankingArea();
            }
        }

        /// <summary>
        /// モードの切替を行う。
        /// </summary>
        /// <param name="mode">表示モード.</param>
        private void ChangeDisplayType(Mode mode)
        {
            // Only the visibility of the strips, the graph overlays and the forced-output state
            // changes here. btnModeOn_Click builds the area data before switching to Maintenance.
            DisplayType = mode;

            // モードがモニタリングの場合
            if (DisplayType == Mode.Monitoring)
            {
                // 保持エリアを非表示にする
                panelConservativeArea.Visibility = Visibility.Hidden;
                
                // In monitoring, all four overlays on the overview graph are hidden. The hidden
                // area panel holds the strip canvases.
                this.graph.VisibleMutingAreaA = false;
                this.graph.VisibleMutingAreaB = false;
                this.graph.VisibleBrankingAreaFix = false;
                this.graph.VisibleBrankingAreaFloating = false;

                // 強制出力ボタンの初期化
                lastAuxOutputToko = AuxStatus.Undefine;
                // Both branches reset the three forced-output groups to their free buttons and the
                // cached states to Undefine. If the first send after a mode switch fails, the free
                // buttons are therefore restored.
                ForcedAuxOutputTokoFreeButton.IsChecked = true;
                lastAuxOutputJuko = AuxStatus.Undefine;
                ForcedAuxOutputJukoFreeButton.IsChecked = true;
                lastMutingOutput = AuxStatus.Undefine;
                ForcedMutingOutPutFreeButton.IsChecked = true;
            }
            else
            {
                // 保持エリアを表示する
                panelConservativeArea.Visibility = Visibility.Visible;

                this.graph.VisibleMutingAreaA = true;
                this.graph.VisibleMutingAreaB = true;
                this.graph.VisibleBrankingAreaFix = true;
                this.graph.VisibleBrankingAreaFloating = true;

                // When peak hold is active it is set false and then true again, so the graph's
                // PeakHold setter passes through both states on entering maintenance.
                if (this.graph.PeakHold)
                {
                    this.graph.PeakHold = false;
                    this.graph.PeakHold = true;
                }

                // 強制出力ボタンの初期化
                lastAuxOutputToko = AuxStatus.Undefine;
                ForcedAuxOutputTokoFreeButton.IsChecked = true;
                lastAuxOutputJuko = AuxStatus.Undefine;
                ForcedAuxOutputJukoFreeButton.IsChecked = true;
                lastMutingOutput = AuxStatus.Undefine;
                ForcedMutingOutPutFreeButton.IsChecked = true;
            }
        }

        /// <summary>
        /// システムの状態と選択CH切替時のポーリング処理
        /// </summary>
        /// <param name="source">ソースオブジェクト</param>
        /// <param name="e">インベントアイベント</param>
        private void PollingFunction(object source, EventArgs e)
        {
            //----------------------
            // 通信状態
            //----------------------
            switch (LightCurtainMem.GetConStatus())
            {
                // For Both and Juko the not-acquired message is hidden and the I/O monitor
                // enabled. For Toko the message is shown but the monitor stays enabled. Any other
                // status shows the message and disables the monitor.
                case ConStatus.Both:
                    gridNotGetMessage.Visibility = Visibility.Hidden;
                    BorderIoMonitor.IsEnabled = true;
                    break;

                case ConStatus.Toko:
                    gridNotGetMessage.Visibility = Visibility.Visible;
                    BorderIoMonitor.IsEnabled = true;
                    break;

                case ConStatus.Juko:
                    gridNotGetMessage.Visibility = Visibility.Hidden;
                    BorderIoMonitor.IsEnabled = true;
                    break;

                default:
                    gridNotGetMessage.Visibility = Visibility.Visible;
                    BorderIoMonitor.IsEnabled = false;
                    // Zeroing the cached counts makes the count comparison below flag a change
                    // whenever LightCurtainMem still reports nonzero counts.
                    connectionCHToko = 0;
                    connectionCHJuko = 0;
                    break;
            }

            //----------------------
            //状態変更判定
            //----------------------
            bool changefg = false;

            // A change in connection status since ComponentSet ends the monitoring, even if the
            // counts still match.
            if (nowConStatus != LightCurtainMem.GetConStatus())
            {
                changefg = true;
            }

            // A different number of channels on either side, for example one channel cached but
            // two reported now, also counts as a change.
            if (connectionCHToko != LightCurtainMem.GetProjectorChCount() ||
                connectionCHJuko != LightCurtainMem.GetReceiverChCount())
            {
                changefg = true;
            }

            SendTarget target = LightCurtainMem.GetSendTarget();
            // Each channel's fresh Struct0x03 must match the beam count and pitch recorded at
            // load. A mismatch such as 40 beams recorded but 48 reported now triggers the same
            // exit.
            for (int count = 0; count < LightCurtainMem.GetChCount(); count++)
            {
                if (connectionLightCurtainAxis[count] != LightCurtainMem.GetStruct0x03(count, target).KojikuSu || 
                    connectionLightCurtainPich[count] != LightCurtainMem.GetStruct0x03(count, target).PitchType)
                {
                    changefg = true;
                }
            }
            
            //----------------------
            //軸数またはピッチの変更があった場合
            //----------------------
            if (changefg)
            {
                // The timer stops before the message is shown, so no later tick runs this exit
                // again. The return skips drawing data that no longer matches the recorded layout.
                this.timer.Stop();
                MessageBoxEx.Show(Common.Properties.Resources.MM3001_01_00050, MessageBoxExButton.OK, MessageBoxExImage.Warning);
                ShowPage(PageFrom);
                return;
            }

            //----------------------
            //IO モニター
            //----------------------
            Struct0x51 struct0x51 = LightCurtainMem.GetStruct0x51();
            // The lamp states are copied from one Struct0x51 read. The rectangles follow the order
            // OSSD, muting A, muting B, test, override, light 1, light 2, as RectangleLamp1 to
            // RectangleLamp7.
            Ossd = (LampType)struct0x51.OsddOutput;
            MutingInputA = (LampType)struct0x51.MutingInputA;
            MutingInputB = (LampType)struct0x51.MutingInputB;
            TestInput = (LampType)struct0x51.TestInput;
            OverrRidesInput = (LampType)struct0x51.OverrideInput;
            LampInput1 = (LampType)struct0x51.Light1Input;
            LampInput2 = (LampType)struct0x51.Light2Input;
            
            // Only the value On gives the on color. Off and any out-of-range cast value give the
            // off color.
            if (Ossd == LampType.On)
            {
                RectangleLamp1.Fill = this.lampOnColor;
            }
            else
            {
                RectangleLamp1.Fill = this.lampOffColor;
            }

            if (MutingInputA == LampType.On)
            {
                RectangleLamp2.Fill = this.lampOnColor;
            }
            else
            {
                RectangleLamp2.Fill = this.lampOffColor;
            }

            if (MutingInputB == LampType.On)
            {
                RectangleLamp3.Fill = this.lampOnColor;
            }
            else
            {
                RectangleLamp3.Fill = this.lampOffColor;
            }

            if (TestInput == LampType.On)
            {
                RectangleLamp4.Fill = this.lampOnColor;
            }
            else
            {
                RectangleLamp4.Fill = this.lampOffColor;
            }

            if (OverrRidesInput == LampType.On)
            {
                RectangleLamp5.Fill = this.lampOnColor;
            }
            else
            {
                RectangleLamp5.Fill = this.lampOffColor;
            }

            if (LampInput1 == LampType.On)
            {
                RectangleLamp6.Fill = this.lampOnColor;
            }
            else
            {
                RectangleLamp6.Fill = this.lampOffColor;
            }

            if (LampInput2 == LampType.On)
            {
                RectangleLamp7.Fill = this.lampOnColor;
            }
            else
            {
                RectangleLamp7.Fill = this.lampOffColor;
            }

            //----------------------
            //データグラフの描画
            //----------------------
            List<LightLevel> light = new List<LightLevel>();
            // Each entry in Status becomes one point, numbered from 0 in order. Its light quantity
            // feeds both graphs, and its ambient value feeds GetAmbientTimeMap.
            List<AmbientTime> ambient = new List<AmbientTime>();
            int slideCount = 0;

            foreach (KojikuStatus kojikuState in LightCurtainMem.GetStruct0x51().Status)
            {
                light.Add(new LightLevel() { Count = slideCount, Quantity = kojikuState.Nyukoryo, });
                ambient.Add(new AmbientTime() { No = slideCount, Value = kojikuState.Gairanko, });
                slideCount++;
            }

            Graph.LightQuantityColor color;
            // The graph color is chosen in a fixed order. An OSSD output of 0 gives red even if
            // the light is unstable. Otherwise UnstableLight 1 gives yellow. Anything else gives
            // green.
            if (LightCurtainMem.GetStruct0x51().OsddOutput == 0)
            {
                color = Graph.LightQuantityColor.Red;
            }
            else if (LightCurtainMem.GetStruct0x51().UnstableLight == 1)
            {
                color = Graph.LightQuantityColor.Yellow;
            }
            else
            {
                color = Graph.LightQuantityColor.Green;
            }

            this.graph.GraphColor = color;
            this.graphZoom.GraphColor = color;
            this.graph.ViewGraph(light);
            this.graphZoom.ViewGraph(light);

            // The ambient map is computed once against the overview graph, and the same map is
            // drawn on both graphs.
            Dictionary<int, DateTime> ambientMax = Graph.GetAmbientTimeMap(this.graph, ambient);
            this.graph.DrawAmbient(ambientMax);
            this.graphZoom.DrawAmbient(ambientMax);

            // 開発者モードの表示切替
            DispDeveloperMode(true);
        }

        /// <summary>
        /// ズームエリアの変更
        /// </summary>
        /// <param name="count">カウント</param>
        /// <param name="start">スタート</param>
        /// <param name="end">エンド</param>
        /// <param name="flg">フラグ.</param>
        private void ChangedZoom(int count, int start, int end, bool flg)
        {
            // Raised by the overview graph with the new window. For example, dragging to beams
            // 10..25 sets startAxis 10 and endAxis 25, and the zoom graph is rescaled to that
            // span.
            startAxis = start;
            endAxis = end;
            this.graphZoom.ChangeAxisCount(count, start, end);
            // In maintenance the strips are rebuilt for the new window, and SetBlankingArea also
            // redraws the area scale. In monitoring only the area scale is redrawn.
            if (DisplayType == Mode.Maintenance)
            {
                SetMutingArea();
                SetBlankingArea();
            }
            else
            {
                MemoriUtil.DrawMemori(this.CanvasAreaMemori, startAxis, endAxis, startAxis, endAxis, true);
            }
            // The graph scale always spans the whole channel, 1..beam count, with the zoom window
            // passed alongside.
            MemoriUtil.DrawMemori(this.CanvasGraphMemori, 1, currentLightCurtainBeamCount, startAxis, endAxis, true);
        }

        /// <summary>
        /// ズームエリアマウスクリック移動
        /// </summary>
        /// <param name="iStart">開始光軸番号.</param>
        /// <param name="iEnd">終了光軸番号.</param>
        private void MoveClick(int iStart, int iEnd)
        {
            // Clicks on the zoom graph move the overview graph's zoom area. The zoom graph itself
            // is rescaled only through ChangedZoom and Initialize.
            this.graph.SetZoomArea(iStart, iEnd);
        }

        /// <summary>
        /// ズームエリアマウスホイール移動
        /// </summary>
        /// <param name="iStart">開始光軸番号.</param>
        /// <param name="iEnd">終了光軸番号.</param>
        private void MoveWheel(int iStart, int iEnd)
        {
            // Wheel moves on either graph go to the overview graph's zoom area, the same path that
            // clicks take.
            this.graph.SetZoomArea(iStart, iEnd);
        }

        /// <summary>
        /// ミューティングエリアの設定
        /// </summary>
        private void SetMutingArea()
        {
            // Builds a 256-entry flag list that marks every beam in the channel's ranges. It then
            // cuts the zoom window out of it for the strip and passes the full range list to the
            // graph overlay. This runs once for A-to-B and once for B-to-A.
            List<bool> drawBeam = new List<bool>();
            List<bool> beamInfo = new List<bool>();
            List<MutingArea> drawArea = new List<MutingArea>();

            // The 256 slots cover beams 1..256. A range is written to indices Start-1 through
            // End-1, so Start must be at least 1 and End at most 256, or the list indexer throws.
            for (int count = 0; count < 256; count++)
            {
                beamInfo.Add(false);
            }

            // MutingエリアAtoB ビームの情報を取得
            if (areaDataAtoB.Count > UiSettings.GetInstance().SelectedChanel)
            {
                // The Count test works as a key check because the keys run from 0 to
                // connectionCHJuko-1 with no gaps. For example, a range with Start 3 and End 5
                // sets indices 2, 3 and 4.
                foreach (MutingArea data in areaDataAtoB[UiSettings.GetInstance().SelectedChanel])
                {
                    for (int cnt = data.Start - 1; cnt < data.End; cnt++)
                    {
                        beamInfo[cnt] = true;
                    }

                    drawArea.Add(data);
                }
            }

            // Cuts out the zoom window. With startAxis 4 and endAxis 8, indices 3 to 7 give five
            // flags, one for each visible beam.
            for (int count = startAxis - 1; count < endAxis; count++)
            {
                drawBeam.Add(beamInfo[count]);
            }

            DrawArea(this.CanvasMutingAtoB, drawBeam);
            graph.SetAreaA(drawArea);

            // Reset for the B-to-A pass. drawArea gets a new list instead of being cleared, so the
            // list already passed to SetAreaA keeps its entries.
            drawBeam.Clear();
            beamInfo.Clear();
            drawArea = new List<MutingArea>();
            for (int count = 0; count < 256; count++)
            {
                beamInfo.Add(false);
            }

            // MutingエリアBtoA ビームの情報を取得
            if (areaDataBtoA.Count > UiSettings.GetInstance().SelectedChanel)
            {
                foreach (MutingArea data in areaDataBtoA[UiSettings.GetInstance().SelectedChanel])
                {
                    for (int cnt = data.Start - 1; cnt < data.End; cnt++)
                    {
                        beamInfo[cnt] = true;
                    }

                    drawArea.Add(data);
                }
            }

            for (int count = startAxis - 1; count < endAxis; count++)
            {
                drawBeam.Add(beamInfo[count]);
            }

            DrawArea(this.CanvasMutingBtoA, drawBeam);
            graph.SetAreaB(drawArea);
        }

        /// <summary>
        /// ブランキングエリアの設定
        /// </summary>
        private void SetBlankingArea()
        {
            // Works like SetMutingArea for fixed and floating blanking, and then fills the
            // floating detail panels for the selected channel.
            List<bool> drawBeam = new List<bool>();
            List<bool> beamInfo = new List<bool>();
            List<MutingArea> drawArea = new List<MutingArea>();

            for (var count = 0; count < 256; count++)
            {
                beamInfo.Add(false);
            }

            // 固定ブランキング ビームの情報を取得
            if (fixBlankingArea.Count > UiSettings.GetInstance().SelectedChanel)
            {
                // Fixed ranges are marked and collected the same way as the muting ranges. A
                // channel without an entry gives an all-clear strip and an empty overlay list.
                foreach (MutingArea data in fixBlankingArea[UiSettings.GetInstance().SelectedChanel])
                {
                    for (int cnt = data.Start - 1; cnt < data.End; cnt++)
                    {
                        beamInfo[cnt] = true;
                    }

                    drawArea.Add(data);
                }
            }

            for (int count = startAxis - 1; count < endAxis; count++)
            {
                drawBeam.Add(beamInfo[count]);
            }

            DrawArea(this.CanvasFixBranking, drawBeam);
            graph.SetAreaFix(drawArea);

            // Reset for the floating pass. A new drawArea list keeps the list given to SetAreaFix
            // intact.
            drawBeam.Clear();            
            beamInfo.Clear();
            drawArea = new List<MutingArea>();
            for (int count = 0; count < 256; count++)
            {
                beamInfo.Add(false);
            }

            // 変動ブランキング ビームの情報を取得
            if (floatingBlankingArea.Count > UiSettings.GetInstance().SelectedChanel)
            {
                // A channel has at most one floating range, so this loop marks at most one span.
                foreach (MutingArea data in floatingBlankingArea[UiSettings.GetInstance().SelectedChanel])
                {
                    for (int cnt = data.Start - 1; cnt < data.End; cnt++)
                    {
                        beamInfo[cnt] = true;
                    }

                    drawArea.Add(data);
                }
            }

            for (int count = startAxis - 1; count < endAxis; count++)
            {
                drawBeam.Add(beamInfo[count]);
            }

            DrawArea(this.CanvasFloatingBranking, drawBeam);
            graph.SetAreaFloating(drawArea);

            //----------------------
            //エリアの描画
            //----------------------
            MemoriUtil.DrawMemori(this.CanvasAreaMemori, startAxis, endAxis, startAxis, endAxis, true);

            // 変動ブランキング詳細表示設定
            if (!floatingDetailSetting.ContainsKey(UiSettings.GetInstance().SelectedChanel + 1))
            {
                // With no detail entry for this channel, the two detail panels keep their previous
                // visibility and text.
                return;
            }

            // Both detail panels are hidden first, and only those with an entry are shown again.
            this.panelFloatingDetailSetting1.Visibility = Visibility.Hidden;
            this.panelFloatingDetailSetting2.Visibility = Visibility.Hidden;

            foreach (BlankingArea data in floatingDetailSetting[UiSettings.GetInstance().SelectedChanel + 1])
            {
                string mode = string.Empty;

                // Mode 0 and 1 each pick a resource string, and any other value leaves it empty.
                if (data.Mode == 0)
                {
                    mode = Common.Properties.Resources.CM1003_00_10020;
                }
                else if (data.Mode == 1)
                {
                    mode = Common.Properties.Resources.CM1003_00_10030;
                }

                // SettingNo 0 fills the first panel and any other number fills the second. Entries
                // built in btnModeOn_Click carry the No of the found range, which is 0.
                if (data.SettingNo == 0)
                {
                    this.panelFloatingDetailSetting1.Visibility = Visibility.Visible;

                    this.TextFloatingDetailMin1.Text = data.MinBeamAxis.ToString();
                    this.TextFloatingDetailMax1.Text = data.MaxBeamAxis.ToString();
                }
                else
                {
                    this.panelFloatingDetailSetting2.Visibility = Visibility.Visible;

                    this.TextFloatingDetailMin2.Text = data.MinBeamAxis.ToString();
                    this.TextFloatingDetailMax2.Text = data.MaxBeamAxis.ToString();
                }
            }
        }

        /// <summary>
        /// エリアの描画
        /// </summary>
        /// <param name="canvas">キャンバス</param>
        /// <param name="areaInfo">描画エリア情報リスト</param>
        private void DrawArea(Canvas canvas, List<bool> areaInfo)
        {            
            // Children are cleared first so repeated redraws do not pile up lines and rectangles.
            canvas.Children.Clear();
            double pitch;
            int count = areaInfo.Count;

            // The canvas width is split evenly across the flags. For example, a width of 200 with
            // 8 flags gives a pitch of 25, dividers at 25 to 175, and a flag at index 2 drawn from
            // x 50. An empty list draws nothing once the canvas is cleared.
            pitch = canvas.Width / count;
            for (int cnt = 1; cnt < count; cnt++)
            {
                Line line = new Line() { X1 = 0, Y1 = 0, X2 = 0, Y2 = canvas.Height, StrokeThickness = 1.0, Stroke = pageColor };
                Canvas.SetLeft(line, pitch * cnt);
                canvas.Children.Add(line);
            }

            for (var cnt = 0; cnt < count; cnt++)
            {
                var draw = areaInfo[cnt];
                if (draw)
                {
                    // Each marked beam gets a full-height gray cell one pitch wide.
                    Rectangle rect = new Rectangle() { Height = canvas.Height, Width = pitch, Fill = Brushes.Gray, StrokeThickness = 1.0, Stroke = pageColor };
                    Canvas.SetLeft(rect, pitch * cnt);
                    canvas.Children.Add(rect);
                }
            }
        }

        /// <summary>
        /// 目盛りの初期化
        /// </summary>
        private void MemoriInitialize()
        {
            // The graph scale spans the whole channel. The area scale spans only the zoom window,
            // so unit changes and channel changes redraw both.
            MemoriUtil.DrawMemori(CanvasGraphMemori, 1, currentLightCurtainBeamCount, startAxis, endAxis, true);

            if (DisplayType == Mode.Maintenance)
            {
                MemoriUtil.DrawMemori(CanvasAreaMemori, startAxis, endAxis, startAxis, endAxis, true);
            }
            else
            {
                MemoriUtil.DrawMemori(CanvasAreaMemori, startAxis, endAxis, startAxis, endAxis, true);
            }
        }

        /// <summary>
        /// GAIN状態の表示
        /// </summary>
        /// <param name="conState">DTSに接続されているかどうか</param>
        private void SetGain(ConStatus conState)
        {
            // Gain is shown only in developer mode and only when the status is not Toko.
            if (isDeveloperMode && conState != ConStatus.Toko)
            {
                int gain = LightCurtainMem.GetGain(UiSettings.GetInstance().SelectedChanel);
                this.txtGain.Visibility = Visibility.Visible;
                this.GainMeter.Visibility = Visibility.Visible;
                // A reported gain of 0 is displayed as ×1.
                if (gain == 0)
                {
                    gain = 1;
                }

                this.txtGain.Text = string.Format("Gain ×{0}", gain);
                // The bars follow the gain: 1 lights one bar, 10 lights two, and any other value,
                // such as 100, lights all three.
                if (gain == 1)
                {
                    this.Gain1.Opacity = 1.0;
                    this.Gain2.Opacity = 0.2;
                    this.Gain3.Opacity = 0.2;
                }
                else if (gain == 10)
                {
                    this.Gain1.Opacity = 1.0;
                    this.Gain2.Opacity = 1.0;
                    this.Gain3.Opacity = 0.2;
                }
                else
                {
                    this.Gain1.Opacity = 1.0;
                    this.Gain2.Opacity = 1.0;
                    this.Gain3.Opacity = 1.0;
                }
            }
            else
            {
                this.txtGain.Visibility = Visibility.Hidden;
                this.GainMeter.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// 開発者モード表示の切替
        /// </summary>
        /// <param name="isChangeCh">チャンネル変更の有無</param>
        private void DispDeveloperMode(bool isChangeCh)
        {
            // With isChangeCh false the text is refreshed only when the developer flag has
            // changed. PollingFunction and ChannelSelectBtnClick pass true, so it refreshes on
            // every tick and on every channel change.
            if (!isChangeCh && isDeveloperMode == LightCurtainUtil.IsDeveloperMode)
            {
                return;
            }

            isDeveloperMode = LightCurtainUtil.IsDeveloperMode;

            ConStatus constatus = LightCurtainMem.GetConStatus();
            // The mode text appears only in developer mode and when the status is not Juko.
            // GetTokoMode 0 and 1 map to resource strings, and any other value shows a blank.
            if (isDeveloperMode && constatus != ConStatus.Juko)
            {
                switch (LightCurtainMem.GetTokoMode(UiSettings.GetInstance().SelectedChanel))
                {
                    case 0:
                        this.txtTokoMode.Text = Common.Properties.Resources.CM3001_00_00020;
                        break;
                    case 1:
                        this.txtTokoMode.Text = Common.Properties.Resources.CM3001_00_00030;
                        break;
                    default:
                        this.txtTokoMode.Text = string.Empty;
                        break;
                }

                this.tokoModePanel.Visibility = Visibility.Visible;
            }
            else
            {
                this.tokoModePanel.Visibility = Visibility.Hidden;
            }
        }
        #endregion

        #region イベント
        /// <summary>
        /// ページ表示時に発生するイベント
        /// </summary>
        /// <param name="sender">送信者オブジェクト</param>
        /// <param name="e">ルーティングイベントのイベントデータ</param>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // ディスプレイパネルの倍率変更
            this.Mat = MainWindow.Matrix;

            // With no channels an error is shown and the page navigates back before any timer,
            // handler or periodic job is set up.
            if (LightCurtainMem.GetChCount() == 0)
            {
                MessageBoxEx.Show(Common.Properties.Resources.MM0000_04_00020, MessageBoxExButton.OK, MessageBoxExImage.Error);
                ShowPage(PageFrom);
                return;
            }

            // Records each channel's beam count and pitch for the current send target.
            // PollingFunction compares against this record, and ChannelSelectBtnClick reads its
            // beam count from it.
            for (int count = 0; count < LightCurtainMem.GetChCount(); count++)
            {
                Struct0x03 connectionLightCurtain = LightCurtainMem.GetStruct0x03(count, LightCurtainMem.GetSendTarget());
                connectionLightCurtainAxis[count] = connectionLightCurtain.KojikuSu;
                connectionLightCurtainPich[count] = connectionLightCurtain.PitchType;
            }
            
            // 起動時は0 (1CH目)
            ChannelSelectBtnClick(0);

            // IO モニター用の構造体を初期化する
            LightCurtainMem.ResetStruct0x51();
            // Struct0x51 is reset and then the OperationMonitor periodic job is requested.
            // PollingFunction reads Struct0x51 on each tick.
            PeriodicProc.GetInstance().RequestProc(PeriodicProc.ProcType.OperationMonitor);
            
            //タイマーを生成する
            this.timer = new System.Windows.Threading.DispatcherTimer(System.Windows.Threading.DispatcherPriority.Normal);

            //タイマーの間隔を設定
            this.timer.Interval = new TimeSpan(0, 0, 0, 0, POLLING_TIME);

            //指定したイベントを登録
            this.timer.Tick += new EventHandler(this.PollingFunction);

            //タイマー開始
            this.timer.Start();

            //--------------------
            //試し切る用グラフ
            //--------------------
            graph.ChangeZoomAreaEvent += new Graph.ChangeZoomArea(ChangedZoom);
            // Wheel events on both graphs and clicks on the zoom graph all move the overview
            // graph's zoom area. The resulting ChangeZoomAreaEvent then reaches ChangedZoom.
            graph.MouseZoomWheelEvent += new Graph.MouseZoomWheel(MoveWheel);
            graphZoom.MouseZoomWheelEvent += new Graph.MouseZoomWheel(MoveWheel);
            graphZoom.MoveZoomClickEvent += new Graph.MoveZoomClick(MoveClick);

            //エリアの初期化
            this.graph.VisibleMutingAreaA = false;
            // All overlays start hidden, and ChangeDisplayType shows them only in maintenance.
            this.graph.VisibleMutingAreaB = false;
            this.graph.VisibleBrankingAreaFix = false;
            this.graph.VisibleBrankingAreaFloating = false;

            // Colors and heights for the overlays and ambient marks. The ambient yellow is partly
            // transparent on both graphs.
            this.graph.MutingAreaAColor = Brushes.Gray;
            this.graph.MutingAreaBColor = Brushes.Gray;
            this.graph.BrankingAreaFixColor = Brushes.Gray;
            this.graph.BrankingAreaFloatingColor = Brushes.Gray;
            this.graph.MutingAreaHeight = 5;
            this.graph.AmbientColor = new SolidColorBrush(Color.FromArgb(200, 255, 255, 0));
            this.graph.AmbientHeight = 6;

            this.graphZoom.AmbientColor = new SolidColorBrush(Color.FromArgb(200, 255, 255, 0));
            this.graphZoom.AmbientHeight = 10;

            // 距離表示(inch)が必要な場合は、ボタンを表示
            if (LightCurtainUtil.IsInchVisible)
            {
                ButtonDistanceInch.Visibility = Visibility.Visible;
            }

            // Peak hold is restored from UiSettings. Checking the box runs
            // CheckBoxPeakHoldChecked, which applies it to both graphs.
            CheckBoxPeakHold.IsChecked = UiSettings.GetInstance().UsePeakHold;

            // The saved unit checks one of three radio buttons. The inch button is visible only
            // when IsInchVisible is set.
            switch (UiSettings.GetInstance().AreaUnitType)
            {
                case UiSettings.MemoriUnitTypes.Axis:
                    ButtonAxis.IsChecked = true;
                    break;

                case UiSettings.MemoriUnitTypes.Inch:
                    ButtonDistanceInch.IsChecked = true;
                    break;

                case UiSettings.MemoriUnitTypes.Mm:
                    ButtonDistanceMillimeter.IsChecked = true;
                    break;
            }
            
            //保持エリアをスキップするチェックボックスをクリアする
            btnModeOff.IsChecked = true;
            // The page starts in monitoring with the forced-output panel hidden. ComponentSet runs
            // after this, so its maintenance branch is skipped.
            borderForcedSetting.Visibility = Visibility.Hidden;
            ChangeDisplayType(Mode.Monitoring);

            ComponentSet();
            ButtonBack.Focus();
        }

        /// <summary>
        /// ページ非表示時に発生するイベント
        /// </summary>
        /// <param name="sender">送信者オブジェクト</param>
        /// <param name="e">ルーティングイベントのイベントデータ</param>
        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            // Stops the periodic job and the timer. The timer field is set to null, so a second
            // unload skips it.
            PeriodicProc.GetInstance().TerminateProc(PeriodicProc.ProcType.OperationMonitor);

            if (timer != null)
            {
                timer.Stop();
                timer = null;
            }

            // PeakHold設定を保持する
            UiSettings.GetInstance().UsePeakHold = CheckBoxPeakHold.IsChecked == true;
            // Peak hold is saved for the next visit, and the selected channel goes back to 0.
            UiSettings.GetInstance().SelectedChanel = 0;
        }

        /// <summary>
        /// csチャンネル選択ボタンクリックイベント
        /// </summary>
        /// <param name="ch">チャンネル.</param>
        private void ChannelSelectBtnClick(int ch)
        {
            // PeriodicProc polls the same channel that the page shows.
            UiSettings.GetInstance().SelectedChanel = ch;

            //投受双方からの取得を見るよう変更
            PeriodicProc.GetInstance().TargetCH = ch;

            currentLightCurtainBeamCount = connectionLightCurtainAxis[UiSettings.GetInstance().SelectedChanel];
            // A channel with a beam count below 1 leaves the zoom window and the graphs as they
            // were.
            if (currentLightCurtainBeamCount < 1)
            {
                return;
            }

            // The zoom resets to the whole channel, for example 1..40 for a 40-beam channel, and
            // both graphs start showing that full span.
            startAxis = 1;
            endAxis = currentLightCurtainBeamCount;
            this.graph.Initialize(currentLightCurtainBeamCount, startAxis, endAxis);
            this.graphZoom.Initialize(currentLightCurtainBeamCount, startAxis, endAxis);

            // 点検モード
            if (DisplayType == Mode.Maintenance)
            {
                SetMutingArea();
                SetBlankingArea();
            }

            MemoriInitialize();
            DispDeveloperMode(true);
        }

        /// <summary>
        /// チェックボックスのONイベント(Peak Hold)
        /// </summary>
        /// <param name="sender">送信者オブジェクト</param>
        /// <param name="e">ルーティングイベントのイベントデータ</param>
        private void CheckBoxPeakHoldChecked(object sender, RoutedEventArgs e)
        {
            // The setting is stored in UiSettings at once and applied to both graphs.
            UiSettings.GetInstance().UsePeakHold = true;
            graph.PeakHold = true;
            graphZoom.PeakHold = true;
        }

        /// <summary>
        /// チェックボックスのUnチェックイベント(Peak Hold)
        /// </summary>
        /// <param name="sender">送信者オブジェクト</param>
        /// <param name="e">ルーティングイベントのイベントデータ</param>
        private void CheckBoxPeakHoldUnChecked(object sender, RoutedEventArgs e)
        {
            // Clearing the box turns peak hold off in UiSettings and on both graphs.
            UiSettings.GetInstance().UsePeakHold = false;
            graph.PeakHold = false;
            graphZoom.PeakHold = false;
        }

        /// <summary>
        /// 戻るボタンクリックイベント
        /// </summary>
        /// <param name="sender">送信者オブジェクト</param>
        /// <param name="e">ルーティングイベントのイベントデータ</param>
        private void ButtonBackClick(object sender, RoutedEventArgs e)
        {
            ShowPage(this.PageFrom);
        }

        /// <summary>
        /// Axisクリックイベント
        /// </summary>
        /// <param name="sender">送信者オブジェクト</param>
        /// <param name="e">ルーティングイベントのイベントデータ</param>
        private void ButtonAxisClick(object sender, RoutedEventArgs e)
        {
            // Clicking the unit already active does nothing. Otherwise the choice is stored and
            // both scales are redrawn.
            if (UiSettings.GetInstance().AreaUnitType == UiSettings.MemoriUnitTypes.Axis)
            {
                return;
            }

            UiSettings.GetInstance().AreaUnitType = UiSettings.MemoriUnitTypes.Axis;
            MemoriInitialize();
        }

        /// <summary>
        /// ボタン 距離(inch)クリックイベント
        /// </summary>
        /// <param name="sender">送信者オブジェクト</param>
        /// <param name="e">ルーティングイベントのイベントデータ</param>
        private void ButtonDistanceInchClick(object sender, RoutedEventArgs e)
        {
            // Same pattern as the axis button, for inch units.
            if (UiSettings.GetInstance().AreaUnitType == UiSettings.MemoriUnitTypes.Inch)
            {
                return;
            }

            UiSettings.GetInstance().AreaUnitType = UiSettings.MemoriUnitTypes.Inch;
            MemoriInitialize();
        }

        /// <summary>
        /// ボタン 距離(mm)クリックイベント
        /// </summary>
        /// <param name="sender">送信者オブジェクト</param>
        /// <param name="e">ルーティングイベントのイベントデータ</param>
        private void ButtonDistanceMillimeterClick(object sender, RoutedEventArgs e)
        {
            // Same pattern as the axis button, for millimetre units.
            if (UiSettings.GetInstance().AreaUnitType == UiSettings.MemoriUnitTypes.Mm)
            {
                return;
            }

            UiSettings.GetInstance().AreaUnitType = UiSettings.MemoriUnitTypes.Mm;
            MemoriInitialize();
        }

        /// <summary>
        /// 補助出力（同期機能出力）状態の取得
        /// </summary>
        /// <returns>補助出力（同期機能出力）の状態</returns>
        private ConstUtil.TStruct.AuxStatus GetAuxOutputTokoStatus()
        {
            // On takes precedence over Off. With neither checked, as when the free button is
            // selected, the result is Undefine.
            if (ForcedAuxOutputTokoOnButton.IsChecked == true)
            {
                return ConstUtil.TStruct.AuxStatus.On;
            }
            else if (ForcedAuxOutputTokoOffButton.IsChecked == true)
            {
                return ConstUtil.TStruct.AuxStatus.Off;
            }

            return ConstUtil.TStruct.AuxStatus.Undefine;
        }

        /// <summary>
        /// 補助出力（同期機能OFF検出出力）状態の取得
        /// </summary>
        /// <returns>補助出力（同期機能の状態）</returns>
        private ConstUtil.TStruct.AuxStatus GetAuxOutputJukoStatus()
        {
            // Same three-way mapping for the Juko forced-output group.
            if (ForcedAuxOutputJukoOnButton.IsChecked == true)
            {
                return ConstUtil.TStruct.AuxStatus.On;
            }
            else if (ForcedAuxOutputJukoOffButton.IsChecked == true)
            {
                return ConstUtil.TStruct.AuxStatus.Off;
            }

            return ConstUtil.TStruct.AuxStatus.Undefine;
        }

        /// <summary>
        /// ミューティングランプ出力状態の取得
        /// </summary>
        /// <returns>ミューティングランプ出力の状態</returns>
        private ConstUtil.TStruct.AuxStatus GetMutingOutputStatus()
        {
            // Same three-way mapping for the muting lamp forced-output group.
            if (ForcedMutingOutPutOnButton.IsChecked == true)
            {
                return ConstUtil.TStruct.AuxStatus.On;
            }
            else if (ForcedMutingOutPutOffButton.IsChecked == true)
            {
                return ConstUtil.TStruct.AuxStatus.Off;
            }

            return ConstUtil.TStruct.AuxStatus.Undefine;
        }

        /// <summary>
        /// 強制出力の変更
        /// </summary>
        /// <param name="sender">送信者オブジェクト</param>
        /// <param name="e">ルーティングイベントのイベントデータ</param>
        private void ForcedOutput_Click(object sender, RoutedEventArgs e)
        {
            // All three states are read before the send starts, so one command carries the
            // combined selection.
            var auxToko = GetAuxOutputTokoStatus();
            var auxJuko = GetAuxOutputJukoStatus();
            var mutingToko = GetMutingOutputStatus();

            var result = ProgressWindow.RunIndeterminateProgressSync(() =>
            {
                // A fresh id pairs this pause with its restart. The finally restarts periodic
                // processing even if the send throws.
                var reqId = Guid.NewGuid().ToString();
                PeriodicProc.GetInstance().ProcPause(reqId);
                try
                {
                    return SendStructUtil.SendStruct0x40(auxToko, auxJuko, mutingToko);
                }
                finally
                {
                    PeriodicProc.GetInstance().ProcRestart(reqId);
                }
            });

            // 通信結果を返却
            if (result)
            {
                // Success records what the device now has, so a later failure can put the buttons
                // back to it.
                lastAuxOutputToko = auxToko;
                lastAuxOutputJuko = auxJuko;
                lastMutingOutput = mutingToko;
            }
            else
            {
                // 失敗時のメッセージを出力する。
                MessageBoxEx.Show(Common.Properties.Resources.MM0000_04_00020, MessageBoxExButton.OK, MessageBoxExImage.Error);

                // 前回選択したボタンを選ぶ
                ForcedAuxOutputTokoOnButton.IsChecked = lastAuxOutputToko == ConstUtil.TStruct.AuxStatus.On;
                // After a failure each group returns to its last accepted state. With no earlier
                // success that state is Undefine, which checks the free buttons.
                ForcedAuxOutputTokoOffButton.IsChecked = lastAuxOutputToko == ConstUtil.TStruct.AuxStatus.Off;
                ForcedAuxOutputTokoFreeButton.IsChecked = lastAuxOutputToko == ConstUtil.TStruct.AuxStatus.Undefine;
                ForcedAuxOutputJukoOnButton.IsChecked = lastAuxOutputJuko == ConstUtil.TStruct.AuxStatus.On;
                ForcedAuxOutputJukoOffButton.IsChecked = lastAuxOutputJuko == ConstUtil.TStruct.AuxStatus.Off;
                ForcedAuxOutputJukoFreeButton.IsChecked = lastAuxOutputJuko == ConstUtil.TStruct.AuxStatus.Undefine;
                ForcedMutingOutPutOnButton.IsChecked = lastMutingOutput == ConstUtil.TStruct.AuxStatus.On;
                ForcedMutingOutPutOffButton.IsChecked = lastMutingOutput == ConstUtil.TStruct.AuxStatus.Off;
                ForcedMutingOutPutFreeButton.IsChecked = lastMutingOutput == ConstUtil.TStruct.AuxStatus.Undefine;

                return;
            }
        }

        #endregion

        /// <summary>
        /// 保持エリアスキップ設定ボタン ON
        /// </summary>
        /// <param name="sender">送信者オブジェクト</param>
        /// <param name="e">ルーティングイベントのイベントデータ</param>
        private void btnModeOn_Click(object sender, RoutedEventArgs e)
        {
            // 既に点検モードの場合は、何もしない。
            if (DisplayType == Mode.Maintenance)
            {
                // Clicking the on button again while already in maintenance does nothing.
                return;
            }
            // One id pauses periodic processing for the whole switch. The finally restarts it even
            // on the early returns, and those returns also skip the switch to maintenance that
            // follows the try.
            var reqId = Guid.NewGuid().ToString();
            try
            {
                PeriodicProc.GetInstance().ProcPause(reqId);
                // 保護出力IO取得コマンド(1)を送信し、全投光器の接続状態を取得する
                List<Struct0x01> struct0x01List = new List<Struct0x01>();

                // 保護出力IO取得コマンド(5)を送信し、全同期受光器のフォールト状態を取得する
                List<Struct0x04> struct0x04List = new List<Struct0x04>();

                // 特定光軸フォールト状態観測コマンド(特定光軸を指定して取得)を送信し、全同期受光器の光軸表示を取得する。
                List<Struct0x05> struct0x05List = new List<Struct0x05>();

                // 追加保護出力IO状態取得コマンドを送信し、全同期受光器の保護出力IO情報の現在値を取得する
                List<Struct0x06> struct0x06ListStatus = new List<Struct0x06>();

                // 特定光軸情報取得コマンド(特定光軸を指定して取得)を送信し、全同期受光器の保護出力IO情報の過去履歴を取得する
                List<Struct0x06> struct0x06ListHistory = new List<Struct0x06>();

                // Struct0x02 must be refreshed first. If that fails, an error is shown and the off
                // button is checked again, so the page stays in monitoring.
                bool result = ProgressWindow.RunIndeterminateProgressSync(() => LightCurtainMem.UpdateStruct0x02());

                if (!result)
                {
                    // 失敗時のメッセージを出力する。
                    MessageBoxEx.Show(Common.Properties.Resources.MM0000_04_00020, MessageBoxExButton.OK, MessageBoxExImage.Error);
                    btnModeOff.IsChecked = true;
                    return;
                }
                //機能制限
                FunctionLimitUtil.FunctionLimitTypes functionLimit = FunctionLimitUtil.FunctionEnabled("3100");
                // A nonzero function-limit result blocks the switch with an information message,
                // and both mode buttons are reset.
                if (functionLimit != 0)
                {
                    MessageBoxEx.Show(Common.Properties.Resources.MM0006_03_10030, MessageBoxExButton.OK, MessageBoxExImage.Information);
                    btnModeOn.IsChecked = false;
                    btnModeOff.IsChecked = true;
                    return;
                }

                // ロックアウト状態確認
                if (LightCurtainMem.IsLockout())
                {
                    // A lockout also blocks the switch, before any command is sent.
                    MessageBoxEx.Show(Common.Properties.Resources.MM0000_04_00070, MessageBoxExButton.OK, MessageBoxExImage.Error);
                    btnModeOff.IsChecked = true;
                    return;
                }

                // OSSD OKメッセージ表示確認
                if (!((MainWindow)App.Current.MainWindow).ConfirmOssdOkMessage())
                {
                    // Declining the OSSD confirmation leaves the page in monitoring.
                    btnModeOff.IsChecked = true;
                    return;
                }

                // プログレスバーを表示して、モード切替コマンドを送信する。
                Func<BackgroundWorker, bool> worker
                    = new P3001BC().TransitionMaintenanceMode;

                // The transition method is looked up by name with a BackgroundWorker parameter and
                // passed with a lambda that calls it on a new P3001BC. The worker's bool result
                // decides whether the switch goes ahead.
                MethodInfo method = typeof(P3001BC).GetMethod(
                                            worker.Method.Name,
                                            new System.Type[] { typeof(BackgroundWorker) });
                result = ProgressWindow.RunProgressWorkerSync<bool>(
                               method, 
                               (BackgroundWorker bw) => new P3001BC().TransitionMaintenanceMode(bw));

                if (!result)
                {
                    // 失敗時のメッセージを出力する。
                    MessageBoxEx.Show(Common.Properties.Resources.MM0000_04_00020, MessageBoxExButton.OK, MessageBoxExImage.Error);
                    btnModeOff.IsChecked = true;
                    return;
                }

                // 投光器のステータス取得
                ConStatus constatus = LightCurtainMem.GetConStatus();
                // A Toko-only status collects Struct0x01 from the Toko side only. Juko or Both
                // collects receiver-side Struct0x01 plus the Struct0x04, Struct0x05 and two
                // Struct0x06 lists (Cnd32 and Cnd48) that the areas are built from.
                if (constatus == ConStatus.Toko)
                {
                    for (int count = 0; count < LightCurtainMem.GetProjectorChCount(); count++)
                    {
                        // 投光器のみのため、投光器のリストのみ使用する
                        struct0x01List.Add(LightCurtainMem.GetStruct0x01(count, SendTarget.Toko));
                    }
                }

                // [DTS]の場合、同期受光器と相互リンク受光器を合算し、リストの格納番号を有劾化する
                if (constatus == ConStatus.Juko || constatus == ConStatus.Both)
                {
                    for (int count = 0; count < LightCurtainMem.GetReceiverChCount(); count++)
                    {
                        // 同期受光器側の投受器ステータスを格納
                        struct0x01List.Add(LightCurtainMem.GetStruct0x01(count, SendTarget.Juko));
                    }

                    // 同期受光の受信情報を格納
                    struct0x04List.AddRange(LightCurtainMem.GetStruct0x04());
                    struct0x05List.AddRange(LightCurtainMem.GetStruct0x05());
                    struct0x06ListStatus.AddRange(LightCurtainMem.GetStruct0x06(SubCodeType.Cnd32, LightCurtainMem.GetReceiverChCount()));
                    struct0x06ListHistory.AddRange(LightCurtainMem.GetStruct0x06(SubCodeType.Cnd48, LightCurtainMem.GetReceiverChCount()));
                }

                // The cable setting comes only from the first collected entry's cable status.
                if (struct0x01List.Count > 0)
                {
                    // 指定されたケーブル設定情報を取得する
                    CableSetting cableSetting = CableSettingXml.GetCableSettingOf((int)struct0x01List[0].CableStatus);

                    // ケーブル設定情報.補助出力が存在しない場合、[補助出力（同期機能出力）]欄は無効
                    // また、「補助出力（同期機能出力）」の文字色がグレーで表示されます。
                    if (cableSetting.ProjectorAuxOutputs.Count < 1)
                    {
                        // With no projector auxiliary outputs in the cable setting, the Toko
                        // forced-output group is disabled.
                        PanelForcedAuxOutputToko.IsEnabled = false;
                        TextForcedAuxOutputToko.IsEnabled = false;
                    }

                    // 受光器の補助出力が存在しない場合、[補助出力（PNP）]欄は無効
                    // また、[補助出力（PNP）]の文字色がグレーで表示されます。
                    if (cableSetting.ReceiverAuxOutputs.Count < 1)
                    {
                        // With no receiver auxiliary outputs, the Juko forced-output group is
                        // disabled.
                        PanelForcedAuxOutputJuko.IsEnabled = false;
                        TextForcedAuxOutputJuko.IsEnabled = false;
                    }

                    // ケーブル設定情報.投光器ランプステータスが「2：未定義」の場合、
                    // または「3：表示なし」の場合、[ミューティングランプ出力]欄は無効
                    // また、[ミューティングランプ出力]の文字色がグレーで表示されます。
                    if (cableSetting.ProjectorLamp != 1)
                    {
                        // Any projector lamp value other than 1 disables the muting lamp
                        // forced-output group.
                        PanelForcedMutingOutPut.IsEnabled = false;
                        TextForcedMutingOutPut.IsEnabled = false;
                    }
                }

                // All three groups are then disabled and re-enabled from the connection status and
                // channel counts alone, so the checks below set their final state.
                PanelForcedAuxOutputToko.IsEnabled = false;
                TextForcedAuxOutputToko.IsEnabled = false;

                PanelForcedAuxOutputJuko.IsEnabled = false;
                TextForcedAuxOutputJuko.IsEnabled = false;

                PanelForcedMutingOutPut.IsEnabled = false;
                TextForcedMutingOutPut.IsEnabled = false;

                // 接続状態が(3)相互リンク(1)投光器、チャンネル数が1以上の場合、[補助出力（同期機能出力）]欄は有効
                // また、[補助出力（同期機能出力）]の文字色が黒色で表示されます。
                // 接続状態が(3)相互リンク(1)投光器、チャンネル数が1以上の場合、[ミューティングランプ出力]欄は有効
                // また、[ミューティングランプ出力]の文字色が黒色で表示されます。
                if (LightCurtainMem.GetConStatus() == ConStatus.Both ||
                    LightCurtainMem.GetConStatus() == ConStatus.Toko)
                {
                    // With Both or Toko and at least one projector channel, the Toko auxiliary and
                    // muting lamp groups are enabled.
                    if (LightCurtainMem.GetProjectorChCount() > 0)
                    {
                        PanelForcedAuxOutputToko.IsEnabled = true;
                        TextForcedAuxOutputToko.IsEnabled = true;
                        PanelForcedMutingOutPut.IsEnabled = true;
                        TextForcedMutingOutPut.IsEnabled = true;
                    }
                }

                // 接続状態が(3)相互リンク(2)受光器または(2)受光器、チャンネル数が1以上の場合
                // [補助出力（PNP）]欄は有効
                // また、[補助出力（PNP）]の文字色が黒色で表示されます。
                if (LightCurtainMem.GetConStatus() == ConStatus.Both ||
                    LightCurtainMem.GetConStatus() == ConStatus.Juko)
                {
                    // With Both or Juko and at least one receiver channel, the Juko auxiliary
                    // group is enabled.
                    if (LightCurtainMem.GetReceiverChCount() > 0)
                    {
                        PanelForcedAuxOutputJuko.IsEnabled = true;
                        TextForcedAuxOutputJuko.IsEnabled = true;
                    }
                }

                // New dictionaries are created on each switch, so entering maintenance again
                // rebuilds them instead of adding keys again, which Dictionary.Add would reject.
                fixBlankingArea = new Dictionary<int, List<MutingArea>>();
                floatingBlankingArea = new Dictionary<int, List<MutingArea>>();
                floatingDetailSetting = new Dictionary<int, List<BlankingArea>>();
                areaDataAtoB = new Dictionary<int, List<MutingArea>>();
                areaDataBtoA = new Dictionary<int, List<MutingArea>>();

                // (1)投光器のみの場合
                if (LightCurtainMem.GetConStatus() == ConStatus.Toko)
                {
                    // With a Toko-only status a message is shown and all the dictionaries stay
                    // empty. SetMutingArea and SetBlankingArea then draw empty strips and skip the
                    // detail panels.
                    MessageBoxEx.Show(Common.Properties.Resources.MM3001_01_00040, MessageBoxExButton.OK, MessageBoxExImage.Information);
                }
                else
                {
                    // Scan state shared by the passes below. A run opens at the first beam whose
                    // Now is 1 and closes at the beam before the next 0, or at 256 if it is still
                    // open there.
                    int startBeamAxis = 0;
                    int endBeamAxis = 0;
                    int loopBeamAxis = 0;
                    bool beamAxisStartflg = false;
                    bool beamAxisEndflg = false;

                    //----------------------
                    //固定エリア
                    //----------------------
                    for (int ch = 0; ch < connectionCHJuko; ch++)
                    {
                        List<MutingArea> initAreaData = new List<MutingArea>();
                        // For example, Now values 0,0,1,1,1,0 for beams 1 to 6 give one range with
                        // Start 3 and End 5, after which scanning looks for the next run.
                        for (int Beam = 1; Beam <= 256; Beam++)
                        {
                            if (struct0x04List[ch].History[Beam - 1].Now == 1 && beamAxisStartflg == false)
                            {
                                startBeamAxis = Beam;
                                beamAxisStartflg = true;
                            }
                            if (struct0x04List[ch].History[Beam - 1].Now == 0 && beamAxisEndflg == false && beamAxisStartflg == true)
                            {
                                endBeamAxis = Beam - 1;
                                beamAxisEndflg = true;
                            }
                            if (beamAxisStartflg == true && Beam == 256)
                            {
                                endBeamAxis = Beam;
                                beamAxisEndflg = true;
                            }
                            if (beamAxisStartflg == true && beamAxisEndflg == true)
                            {
                                // Each closed run becomes one fixed blanking range, and its No
                                // comes from loopBeamAxis.
                                initAreaData.Add(new MutingArea()
                                {
                                    No = loopBeamAxis,
                                    Start = startBeamAxis,
                                    End = endBeamAxis,
                                });
                                // loopBeamAxis is not reset between channels here, so range
                                // numbers continue from one channel to the next.
                                loopBeamAxis++;
                                beamAxisStartflg = false;
                                beamAxisEndflg = false;
                            }
                            
                        }

                        // The channel gets its list even when it is empty, which keeps the keys
                        // contiguous for the Count checks in SetBlankingArea.
                        fixBlankingArea.Add(ch, initAreaData);
                    }

                    //------------------------
                    //変動エリア
                    //------------------------
                    startBeamAxis = 0;
                    endBeamAxis = 0;
                    beamAxisStartflg = false;
                    beamAxisEndflg = false;

                    for (int ch = 0; ch < connectionCHJuko; ch++)
                    {
                        List<MutingArea> initAreaData = new List<MutingArea>();
                        List<BlankingArea> areaSetting = new List<BlankingArea>();
                        bool drawflg = false;
                        // No -1 marks that no floating run has been found yet. Finding a run sets
                        // No to 0.
                        MutingArea tmpMutingAreaData = new MutingArea() { No = -1 };

                        for (var Beam = 1; Beam <= 256; Beam++)
                        {
                            if (struct0x05List[ch].History[Beam - 1].Now == 1 && beamAxisStartflg == false)
                            {
                                startBeamAxis = Beam;
                                beamAxisStartflg = true;
                            }

                            if (struct0x05List[ch].History[Beam - 1].Now == 0 && beamAxisEndflg == false && beamAxisStartflg == true)
                            {
                                endBeamAxis = Beam - 1;
                                beamAxisEndflg = true;
                            }

                            if (beamAxisStartflg == true && Beam == 256)
                            {
                                endBeamAxis = Beam;
                                beamAxisEndflg = true;
                            }

                            if (beamAxisStartflg == true && beamAxisEndflg == true)
                            {
                                tmpMutingAreaData = new MutingArea() { No = 0, Start = startBeamAxis, End = endBeamAxis, };
                                initAreaData.Add(tmpMutingAreaData);

                                beamAxisStartflg = false;
                                beamAxisEndflg = false;
                                // Only the first run in each channel is kept, so the scan stops
                                // there.
                                break;
                            }
                        }

                        // When a run was found, its detail takes the min and max from NewMin and
                        // NewMax and the mode from RenFurenHistory.Now.
                        if (tmpMutingAreaData.No != -1)
                        {
                            int settingNo = tmpMutingAreaData.No;
                            int maxBeamAxis = struct0x05List[ch].NewMax;
                            int minBeamAxis = struct0x05List[ch].NewMin;
                            int mode = struct0x05List[ch].RenFurenHistory.Now;

                            areaSetting.Add(new BlankingArea()
                            {
                                SettingNo = settingNo,
                                MaxBeamAxis = maxBeamAxis,
                                MinBeamAxis = minBeamAxis,
                                Mode = mode,
                            });

                            drawflg = true;
                        }

                        // The drawn list holds a copy of the single run, or stays empty when no
                        // run was found.
                        List<MutingArea> addAreaData = new List<MutingArea>();
                        if (drawflg)
                        {
                            addAreaData.Add(new MutingArea()
                            {
                                No = 0,
                                Start = initAreaData[0].Start,
                                End = initAreaData[0].End
                            });
                        }

                        floatingBlankingArea.Add(ch, addAreaData);
                        // Keyed by channel plus one, to match the lookup in SetBlankingArea.
                        floatingDetailSetting.Add(ch + 1, areaSetting);
                    }

                    //----------------------
                    //Mutingエリア
                    //----------------------
                    startBeamAxis = 0;
                    endBeamAxis = 0;
                    loopBeamAxis = 0;
                    beamAxisStartflg = false;
                    beamAxisEndflg = false;

                    //
                    // 黄色エリアのデータを作成
                    //
                    for (int ch = 0; ch < connectionCHJuko; ch++)
                    {
                        // AtoBエリア
                        List<MutingArea> initAreaData1 = new List<MutingArea>();
                        // The A-to-B ranges come from the Cnd32 Struct0x06 data, scanned the same
                        // way as the fixed blanking ranges.
                        for (int Beam = 1; Beam <= 256; Beam++)
                        {
                            if (struct0x06ListStatus[ch].History[Beam - 1].Now == 1 && beamAxisStartflg == false)
                            {
                                startBeamAxis = Beam;
                                beamAxisStartflg = true;
                            }

                            if (struct0x06ListStatus[ch].History[Beam - 1].Now == 0 && beamAxisEndflg == false && beamAxisStartflg == true)
                            {
                                endBeamAxis = Beam - 1;
                                beamAxisEndflg = true;
                            }

                            if (beamAxisStartflg == true && Beam == 256)
                            {
                                endBeamAxis = Beam;
                                beamAxisEndflg = true;
                            }

                            if (beamAxisStartflg == true && beamAxisEndflg == true)
                            {
                                MutingArea initMutingAreaData = new MutingArea()
                                {
                                    No = loopBeamAxis,
                                    Start = startBeamAxis,
                                    End = endBeamAxis,
                                };

                                initAreaData1.Add(initMutingAreaData);
                                loopBeamAxis++;

                                beamAxisStartflg = false;
                                beamAxisEndflg = false;
                            }

                        }

                        areaDataAtoB.Add(ch, initAreaData1);

                        // BtoAエリア
                        List<MutingArea> initAreaData2 = new List<MutingArea>();
                        // The B-to-A ranges come from the Cnd48 Struct0x06 data. The scan flags
                        // and the numbering carry over from the A-to-B pass.
                        for (int Beam = 1; Beam <= 256; Beam++)
                        {
                            if (struct0x06ListHistory[ch].History[Beam - 1].Now == 1 && beamAxisStartflg == false)
                            {
                                startBeamAxis = Beam;
                                beamAxisStartflg = true;
                            }

                            if (struct0x06ListHistory[ch].History[Beam - 1].Now == 0 && beamAxisEndflg == false && beamAxisStartflg == true)
                            {
                                endBeamAxis = Beam - 1;
                                beamAxisEndflg = true;
                            }

                            if (beamAxisStartflg == true && Beam == 256)
                            {
                                endBeamAxis = Beam;
                                beamAxisEndflg = true;
                            }

                            if (beamAxisStartflg == true && beamAxisEndflg == true)
                            {
                                MutingArea initMutingAreaData = new MutingArea()
                                {
                                    No = loopBeamAxis,
                                    Start = startBeamAxis,
                                    End = endBeamAxis,
                                };

                                initAreaData2.Add(initMutingAreaData);
                                loopBeamAxis++;

                                beamAxisStartflg = false;
                                beamAxisEndflg = false;
                            }
                        }

                        areaDataBtoA.Add(ch, initAreaData2);
                    }
                }
            }
            finally
            {
                // Periodic processing resumes on every path out of the try, whether the switch
                // completed or returned early.
                PeriodicProc.GetInstance().ProcRestart(reqId);
            }

            // 点検モードに変更
            DisplayType = Mode.Maintenance;

            // 設定したデータを基に描画
            SetMutingArea();
            // The strips are drawn from the new dictionaries, and SetBlankingArea also redraws the
            // area scale. ChangeDisplayType then shows the strips and overlays and resets the
            // forced-output groups.
            SetBlankingArea();
            MemoriInitialize();
            ChangeDisplayType(DisplayType);

            // The forced-output panel appears only once maintenance has been reached.
            borderForcedSetting.Visibility = Visibility.Visible;
        }

        # region 保持エリアスキップ設定ボタン OFF
        /// <summary>
        /// 保持エリアスキップ設定ボタン OFF
        /// </summary>
        /// <param name="sender">送信者オブジェクト</param>
        /// <param name="e">ルーティングイベントのイベントデータ</param>
        private void btnModeOff_Click(object sender, RoutedEventArgs e)
        {
            // 既にモニタリングの場合は、何もしない。
            if (DisplayType == Mode.Monitoring)
            {
                // Clicking the off button again while already in monitoring does nothing.
                return;
            }

            // ユーザに確認する
            if (MessageBoxEx.Show(Common.Properties.Resources.MM0000_02_00020, MessageBoxExButton.OKCancel, MessageBoxExImage.Question) == MessageBoxExResult.Cancel)
            {
                // Cancelling checks the on button again, so the radio buttons match the unchanged
                // mode.
                btnModeOn.IsChecked = true;
                return;
            }

            // 通信できない状態
            if (!LightCurtainMem.IsConnected())
            {
                // Without a connection the page stays in maintenance and the on button is checked
                // again.
                MessageBoxEx.Show(Common.Properties.Resources.MM3001_04_00010, MessageBoxExButton.OK, MessageBoxExImage.Error);
                btnModeOn.IsChecked = true;
                return;
            }

            // The Struct0x41 command runs under a progress window. Unlike the switch into
            // maintenance, periodic processing is not paused for it.
            var result = ProgressWindow.RunIndeterminateProgressSync(() => SendStructUtil.SendStruct0x41());

            // 成功の場合
            if (result)
            {
                // Only a successful send switches back to monitoring. A failure shows an error and
                // keeps maintenance.
                DisplayType = Mode.Monitoring;
                MemoriInitialize();
            }
            else
            {
                // 失敗時のメッセージを出力する。
                MessageBoxEx.Show(Common.Properties.Resources.MM0000_04_00020, MessageBoxExButton.OK, MessageBoxExImage.Error);
                btnModeOn.IsChecked = true;
                return;
            }

            // Hides the strips and overlays, resets the forced-output groups and hides the
            // forced-output panel.
            ChangeDisplayType(DisplayType);
            borderForcedSetting.Visibility = Visibility.Hidden;
        }

        #endregion
      
    }
}
