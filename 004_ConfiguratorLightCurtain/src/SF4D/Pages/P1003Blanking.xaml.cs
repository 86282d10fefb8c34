/*
 * Edits the blanking areas of a light curtain, one set per channel. Fixed areas are edited on
 * Slider1. Up to two floating areas are edited on Slider2, and each one also holds a min/max beam
 * count and a mode set through a detail dialog. Page_Loaded reads the stored settings once into
 * per-channel arrays, wires the slider and graph events, and starts a 50 ms DispatcherTimer that
 * redraws the light-level graphs from LightCurtainMem; Page_Unloaded stops the timer and unhooks
 * those events. Slider events write back into the arrays for the channel held in
 * UiSettings.SelectedChanel. SaveSettingData checks every channel before CreateBlankingInfo turns
 * the arrays into the stored BlankingInfo, while startAxis and endAxis hold a zoom range shared by
 * the graphs, sliders and muting canvases.
 */
using Common.Dialog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using Structure;
using Common;
using Common.Util;
using Dal;
using Common.Commands;
using Common.Structure.Manager;
using Common.Windows;
using Common.Xml.LightCurtain;
using Structure.Com;
using Label = System.Windows.Controls.Label;
using Common.Xml.Cable;

namespace SF4D.Pages
{
    public partial class P1003Blanking : Page, IDialog, IPage
    {
        #region 内部クラス
        /// <summary>
        /// フローティングエリアの詳細設定
        /// </summary>
        private class FloatingDetailSetting
        {
            /// <summary>
            /// エリア設定済みフラグ
            /// </summary>
            public bool Exist
            {
                // Set when a floating area with this number exists, either loaded from settings or
                // added on Slider2, and cleared when it is removed; SetFloatingSettingLabel and
                // SaveSettingData look at an entry only while this is true.
                get;
                set;
            }

            /// <summary>
            /// エリア設定の最小値
            /// </summary>
            public int MinAxis
            {
                // -1 marks an unset value here, in MaxAxis and in Mode; SaveSettingData refuses to
                // save while an existing area still has any of them at -1, and
                // SetFloatingSettingLabel then shows the not-set prompt.
                get;
                set;
            }

            /// <summary>
            /// エリア設定の最大値
            /// </summary>
            public int MaxAxis
            {
                get;
                set;
            }

            /// <summary>
            /// エリア設定のモード
            /// </summary>
            public int Mode
            {
                // Holds the int value of P1003AreaDetailSetting.BlankingMode;
                // SetFloatingSettingLabel maps 0 and 1 to text resources.
                get;
                set;
            }

            /// <summary>
            /// エリア設定表示位置
            /// </summary>
            public DetailSettingPosition Position
            {
                // Set in ChangeAreaBar by sorting the areas on Start: the leftmost area becomes
                // Left and fills the first detail panel, the next becomes Right and fills the
                // second.
                get;
                set;
            }

        }
        #endregion 内部クラス

        #region Enum定義

        /// <summary>
        /// 設定詳細位置の指定用
        /// </summary>
        enum DetailSettingPosition
        {
            Left, Right
        }

        #endregion

        #region メンバー変数

        /// <summary>
        /// フローティングエリアの最大数
        /// </summary>
        private const int FLOATING_MAX = 2;

        /// <summary>
        /// ズーム機能対応の最小ビーム数
        /// </summary>
        private const int MIN_ZOOM_COUNT = 8;

        /// <summary>
        /// グラフ更新時間    単位：ミリ秒
        /// </summary>
        private const int GRAPH_TIME = 50;

        /// <summary>
        /// グラフズーム/拡大縮小機能向け 現在の開始座軸値/終端座軸値
        /// </summary>
        private int startAxis = 1;
        /// <summary>
        /// Inclusive beam range shown by the zoom graph and the muting canvases; ChangeZoomArea
        /// sets it from the main graph and ChannelSelectBtnClick resets it to 1..BeamCount of the
        /// channel.
        /// </summary>
        private int endAxis = 8;


        /// <summary>
        /// グラフ更新用タイマー
        /// </summary>
        private DispatcherTimer timer;

        /// <summary>
        /// 各チャネルの固定エリアのリストを保持します。
        /// </summary>
        private List<MutingArea>[] fixBlankingArea = new List<MutingArea>[5];

        /// <summary>
        /// 各チャネルのフローティングエリア設定のリストを保持します。
        /// </summary>
        private List<MutingArea>[] floatingBlankingArea = new List<MutingArea>[5];

        /// <summary>
        /// 各チャネルのフローティングエリアの詳細設定値を保持します。
        /// </summary>
        private Dictionary<int, FloatingDetailSetting>[] floatingSetting = new Dictionary<int, FloatingDetailSetting>[5];

        /// <summary>
        /// 読込んだ入光量の値
        /// </summary>
        private List<Controls.UserControls.GraphSlider.LightLevel> listLightQuantity = new List<Controls.UserControls.GraphSlider.LightLevel>();

        /// <summary>
        /// 読込た外乱光の値
        /// </summary>
        private List<Controls.UserControls.GraphSlider.AmbientTime> listTimer = new List<Controls.UserControls.GraphSlider.AmbientTime>();

        /// <summary>
        /// Per-channel both-ends value saved as UseBothEnds. SetBothEndsAxis shows 0 as a checked
        /// checkboxBothEndsAxis with Slider2.BothEnds false, and any other value as an unchecked
        /// box with BothEnds true.
        /// </summary>
        private byte[] ryoutanSetting = new byte[5];

        /// <summary>
        /// Lets DefaultBlankingArea read stored settings into the arrays on the first Loaded only,
        /// so later Loaded events keep the edits held in memory.
        /// </summary>
        private bool isSettingDataXmlLoaded = false;

        /// <summary>
        /// ダイアログイベント
        /// </summary>
        public event Action<Page> ShowDialog;
        /// <summary>
        /// Raised by btnOK_Click and btnCancel_Click with a new home page to leave this one.
        /// </summary>
        public event Action<Page> ShowPage;

        /// <summary>
        /// マウスをExpansionDisplayから離れた時刻
        /// </summary>
        private DateTime mouseLeftTime = DateTime.Now;

        #endregion メンバー変数

        #region プロパティ

        /// <summary>
        /// ページに対する行列
        /// </summary>
        public System.Windows.Media.Matrix Mat
        {
            // Page_Loaded assigns MainWindow.Matrix here, so this page uses the same transform as
            // the rest of the window.
            get { return this.mtrans.Matrix; }
            set { this.mtrans.Matrix = value; }
        }


        /// <summary>
        /// ページが変更されているかを取得します
        /// </summary>
        public bool IsPageModified
        {
            get
            {
                // True when the stored current BlankingInfo and one rebuilt from the on-screen
                // arrays are not equal under BlankingInfo's == operator; btnCancel_Click uses it
                // to decide whether to ask before leaving.
                return !(SettingDataXml.GetBlankingInfo(SettingDataType.Current) == CreateBlankingInfo());
            }
        }

        #endregion プロパティ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public P1003Blanking()
        {
            // All five per-channel slots are filled before anything reads them: empty fixed and
            // floating lists, and detail entries keyed 1 to FLOATING_MAX with every value at the
            // -1 unset marker.
            this.InitializeComponent();

            // 初期化
            for (int i = 0; i < 5; i++)
            {
                // 固定エリア
                fixBlankingArea[i] = new List<MutingArea>();

                // フローティングエリア
                floatingBlankingArea[i] = new List<MutingArea>();
                // Keys are floating area numbers 1..FLOATING_MAX. CreateBlankingInfo and the
                // slider handlers index this dictionary by MutingArea.No, so every floating area
                // number must be one of these keys.
                floatingSetting[i] = new Dictionary<int, FloatingDetailSetting>();
                for (int j = 1; j <= FLOATING_MAX; j++)
                {
                    FloatingDetailSetting setting = new FloatingDetailSetting()
                    {
                        Exist = false,
                        MaxAxis = -1,
                        MinAxis = -1,
                        Mode = -1
                    };
                    floatingSetting[i].Add(j, setting);
                }
            }

            // グラフZOOM結果 画面状態初期化
            startAxis = 1;
            endAxis = 8;

            // チェンネルセレクターの設定
            this.channelSelector.CanEdit = false;
            // A channel picked in the selector runs ChannelSelectBtnClick, which reloads the
            // graphs and sliders from that channel's arrays.
            this.channelSelector.SelectedChannelChanged += ChannelSelectBtnClick;


            //CHが変更し、【エリア設定】のエリアを初期化中に表示設定が許可されていたらエリア設定で発生してしまう論理エラーを抑制するためのフラグ
            //【エリア設定】が初期化したら、【投影幅ラベル】を再表示できるようにする
            Controls.UserControls.Slider.IsCHChanging = false;
        }

        #region 設定データ

        /// <summary>
        /// 入力内容を確認し、設定データを保存します
        /// </summary>
        /// <returns>保存できた場合 true</returns>
        public bool SaveSettingData()
        {
            // Checks each channel in configuration order, using index i both into configSettings
            // and into the per-channel arrays. A channel whose fixed areas cover every beam, or
            // cover both end beams while the cable's Synchro is 1, stops the save at once with its
            // own message. Floating areas lacking detail values are collected over all channels
            // and reported only after the loop.
            List<ConfigSetting> configSettings = SettingDataXml.GetConfigInfo(SettingDataType.Current).Settings;
            bool hasNotSetting = false;

            for (int i = 0; i < configSettings.Count; i++)
            {
                ConfigSetting config = configSettings[i];
                // blankingBeams[b-1] becomes 1 when beam b lies in any fixed area. Example:
                // BeamCount 6 with fixed areas 1..2 and 5..6 marks indexes 0, 1, 4 and 5. Beams 3
                // and 4 stay 0, so isAllBlanking becomes false, but both ends are marked, which
                // fails the Synchro check when Synchro is 1.
                int[] blankingBeams = new int[256];
                bool isAllBlanking = true;

                // 固定エリアに含まれる光軸をマークする
                foreach (MutingArea area in fixBlankingArea[i])
                {
                    for (int beam = 1; beam <= config.BeamCount; beam++)
                    {
                        if (beam >= area.Start && beam <= area.End)
                        {
                            // Beams are numbered from 1 while the array is indexed from 0, hence
                            // beam - 1.
                            blankingBeams[beam - 1] = 1;
                        }
                    }
                }
                for (int beam = 0; beam < config.BeamCount; beam++)
                {
                    if (blankingBeams[beam] != 1)
                    {
                        isAllBlanking = false;
                    }
                }

                // 全光軸が固定エリアの場合
                if (isAllBlanking)
                {
                    MessageBoxEx.Show(Common.Properties.Resources.MM1003_04_00020, MessageBoxExButton.Close, MessageBoxExImage.Error);
                    return false;
                }

                // ケーブル設定のSynchroが1で、両端の光軸が固定エリアの場合
                if (CableSettingXml.GetCableSettingOf(SettingDataXml.GetCableInfo(SettingDataType.Current).CableId).Synchro == 1
                    && blankingBeams[0] == 1
                    && blankingBeams[config.BeamCount - 1] == 1)
                {
                    MessageBoxEx.Show(Common.Properties.Resources.MM1003_04_00030, MessageBoxExButton.Close, MessageBoxExImage.Error);
                    return false;
                }

                // 詳細設定が未設定のフローティングエリアがあるか確認
                foreach (KeyValuePair<int, FloatingDetailSetting> kv in floatingSetting[i])
                {
                    if (kv.Value.Exist)
                    {
                        // An existing area counts as unset when MinAxis or MaxAxis is still -1, or
                        // when Mode is -1.
                        if (!(kv.Value.MinAxis != -1 && kv.Value.MaxAxis != -1) || kv.Value.Mode == -1)
                        {
                            hasNotSetting = true;
                        }
                    }
                }
            }

            if (hasNotSetting)
            {
                MessageBoxEx.Show(Common.Properties.Resources.MM1003_04_00010, MessageBoxExButton.Close, MessageBoxExImage.Error);
                return false;
            }

            // Reached only when every channel passed; the whole page state then replaces the
            // current setting data in one call.
            BlankingInfo blankingInfo = CreateBlankingInfo();
            SettingDataXml.SetBlankingInfo(blankingInfo, SettingDataType.Current);
            return true;
        }

        /// <summary>
        /// 画面の設定内容からブランキング情報を作成します
        /// </summary>
        private BlankingInfo CreateBlankingInfo()
        {
            // Builds one BlankingSetting per configured channel from the page arrays. Fixed areas
            // keep only their start and end beams. Floating areas also carry their number and the
            // min, max and mode looked up in floatingSetting by that number.
            BlankingInfo blankingInfo = new BlankingInfo();
            for (int ch = 0; ch < SettingDataXml.GetConfigInfo(SettingDataType.Current).Settings.Count; ch++)
            {
                List<BlankingArea> fixList = new List<BlankingArea>();
                List<BlankingArea> floatingList = new List<BlankingArea>();

                // 固定エリア
                foreach (MutingArea area in fixBlankingArea[ch])
                {
                    BlankingArea blankingArea = new BlankingArea();
                    blankingArea.StartBeamAxis = area.Start;
                    blankingArea.EndBeamAxis = area.End;
                    fixList.Add(blankingArea);
                }

                // フローティングエリア
                foreach (MutingArea area in floatingBlankingArea[ch])
                {
                    BlankingArea blankingArea = new BlankingArea();
                    blankingArea.StartBeamAxis = area.Start;
                    blankingArea.EndBeamAxis = area.End;
                    blankingArea.SettingNo = area.No;
                    blankingArea.MinBeamAxis = floatingSetting[ch][area.No].MinAxis;
                    blankingArea.MaxBeamAxis = floatingSetting[ch][area.No].MaxAxis;
                    blankingArea.Mode = floatingSetting[ch][area.No].Mode;
                    floatingList.Add(blankingArea);
                }

                // The entry just added is reached as Settings[ch], which lines up only because
                // Settings starts empty here and the loop adds exactly one entry per channel.
                blankingInfo.Settings.Add(new BlankingSetting());
                blankingInfo.Settings[ch].BeamCount = SettingDataXml.GetConfigInfo(SettingDataType.Current).Settings[ch].BeamCount;
                blankingInfo.Settings[ch].UseBothEnds = ryoutanSetting[ch];
                blankingInfo.Settings[ch].FixBlankingAreaList = fixList;
                blankingInfo.Settings[ch].FloatingArea = floatingList;
            }
            return blankingInfo;
        }

        /// <summary>
        /// 投受光器A⇔Bの遮光幅を描画します
        /// </summary>
        private void SetMutingArea()
        {
            // Asks the selected channel's muting setting for per-beam flags over the zoom range
            // startAxis..endAxis, paints them on the A-to-B and B-to-A canvases, and redraws their
            // scale for the same range; ChangeZoomArea calls it after every zoom change.
            MutingInfo mutingInfo = SettingDataXml.GetMutingInfo(SettingDataType.Current);
            List<bool> areaAtoB = mutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].GetMutingAreaAtoB(startAxis, endAxis);
            List<bool> areaBtoA = mutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].GetMutingAreaBtoA(startAxis, endAxis);
            DrawMutingArea(canvasMutingAtoB, areaAtoB);
            DrawMutingArea(canvasMutingBtoA, areaBtoA);
            MemoriUtil.DrawMemori(canvasMutingMemori, startAxis, endAxis, startAxis, endAxis);
        }

        /// <summary>
        /// 遮光エリアをキャンバスに描画します
        /// </summary>
        /// <param name="canvas">描画先</param>
        /// <param name="areaInfo">光軸ごとの遮光有無</param>
        private void DrawMutingArea(Canvas canvas, List<bool> areaInfo)
        {
            // Earlier drawings are cleared first, because this runs again on every zoom or channel
            // change.
            canvas.Children.Clear();
            // Each beam gets an equal slice of the canvas width. Example: a 400-wide canvas with 8
            // flags gives 50 per beam, so a flagged beam at index 3 is a rectangle from 150 to
            // 200, and seven separator lines fall at 50, 100 … 350.
            double beamWidth = canvas.Width / areaInfo.Count;

            // 遮光している光軸を塗りつぶす
            for (int i = 0; i < areaInfo.Count; i++)
            {
                if (areaInfo[i])
                {
                    Rectangle rect = new Rectangle()
                    {
                        Height = canvas.Height,
                        Width = beamWidth,
                        Fill = new SolidColorBrush(Color.FromArgb(255, 102, 102, 102))
                    };
                    Canvas.SetLeft(rect, beamWidth * i);
                    canvas.Children.Add(rect);
                }
            }

            // 光軸の区切り線
            for (int i = 1; i < areaInfo.Count; i++)
            {
                Line line = new Line()
                {
                    X1 = 0,
                    Y1 = 0,
                    X2 = 0,
                    Y2 = canvas.Height,
                    StrokeThickness = 1,
                    Stroke = new SolidColorBrush(Color.FromArgb(255, 43, 58, 72))
                };
                Canvas.SetLeft(line, beamWidth * i);
                canvas.Children.Add(line);
            }
        }

        /// <summary>
        /// 設定データからブランキングエリアを読み込みます
        /// </summary>
        private void DefaultBlankingArea()
        {
            // Copies the stored current BlankingInfo into the page arrays, indexed by channel, so
            // blankingSettings must hold at least as many entries as the configuration has
            // channels.
            List<BlankingSetting> blankingSettings = SettingDataXml.GetBlankingInfo(SettingDataType.Current).Settings;
            for (int ch = 0; ch < SettingDataXml.GetConfigInfo(SettingDataType.Current).Settings.Count; ch++)
            {
                // 固定エリア
                fixBlankingArea[ch] = new List<MutingArea>();
                // Fixed areas are renumbered 1, 2, 3 … in stored order, while floating areas keep
                // their stored SettingNo, which is the key into floatingSetting.
                int no = 1;
                foreach (BlankingArea blankingArea in blankingSettings[ch].FixBlankingAreaList)
                {
                    MutingArea area = new MutingArea();
                    area.No = no;
                    area.Start = blankingArea.StartBeamAxis;
                    area.End = blankingArea.EndBeamAxis;
                    fixBlankingArea[ch].Add(area);
                    no++;
                }

                // フローティングエリア
                floatingBlankingArea[ch] = new List<MutingArea>();
                foreach (BlankingArea blankingArea in blankingSettings[ch].FloatingArea)
                {
                    MutingArea area = new MutingArea();
                    area.No = blankingArea.SettingNo;
                    area.Start = blankingArea.StartBeamAxis;
                    area.End = blankingArea.EndBeamAxis;
                    floatingBlankingArea[ch].Add(area);
                }

                // Detail entries go back to the -1 unset marker before the stored floating areas
                // are applied, so a number without a stored area stays with Exist false.
                floatingSetting[ch].Clear();
                for (int j = 1; j <= FLOATING_MAX; j++)
                {
                    FloatingDetailSetting setting = new FloatingDetailSetting()
                    {
                        Exist = false,
                        MaxAxis = -1,
                        MinAxis = -1,
                        Mode = -1
                    };
                    floatingSetting[ch].Add(j, setting);
                }
                foreach (BlankingArea blankingArea in blankingSettings[ch].FloatingArea)
                {
                    // SettingNo must be one of the keys 1..FLOATING_MAX created just above.
                    floatingSetting[ch][blankingArea.SettingNo].Exist = true;
                    floatingSetting[ch][blankingArea.SettingNo].MinAxis = blankingArea.MinBeamAxis;
                    floatingSetting[ch][blankingArea.SettingNo].MaxAxis = blankingArea.MaxBeamAxis;
                    floatingSetting[ch][blankingArea.SettingNo].Mode = blankingArea.Mode;
                }

                ryoutanSetting[ch] = blankingSettings[ch].UseBothEnds;
            }
        }

        #endregion 設定データ

        #region イベントハンドラ

        /// <summary>
        /// ページがロードされたときのイベントハンドラです
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // システムの上部のタブでマトリックスを共有します
            Mat = MainWindow.Matrix;

            // 投光器・受光器ハンドル
            PeriodicProc.GetInstance().RequestProc(PeriodicProc.ProcType.Lighter);

            //ポーリング開始
            StartTimer();

            //エリア色をスライダーのバー色に合わせる
            graph.MutingAreaAColor = this.Slider1.BarColor;
            // Graph area colours follow the slider bar colours; ChangeAreaBar also tells the two
            // sliders apart by those bar colours.
            graph.MutingAreaBColor = this.Slider2.BarColor;

            //アンビエント
            graph.AmbientColor = new SolidColorBrush(Color.FromArgb(200, 255, 255, 0));
            graph.AmbientHeight = 6;
            // Zoom range changes on the main graph go to ChangeZoomArea. Wheel and scrollbar input
            // from either graph goes back into graph.SetZoomArea through MoveWheel and MoveClick.
            // Page_Unloaded removes each of these subscriptions, so repeated loads and unloads do
            // not stack handlers.
            graph.ChangeZoomAreaEvent += ChangeZoomArea;
            graph.MouseZoomWheelEvent += MoveWheel;

            //アンビエント
            graphZoom.AmbientColor = new SolidColorBrush(Color.FromArgb(200, 255, 255, 0));
            graphZoom.AmbientHeight = 10;
            graphZoom.MouseZoomWheelEvent += MoveWheel;
            graphZoom.MoveZoomClickEvent += MoveClick;

            //エリ設定ドラッグ時のイベントハンドラ追加
            this.Slider1.ChangeDataEvent += ChangeAreaBar;
            // Both sliders share ChangeAreaBar, which uses the brush colour to decide which
            // per-channel array to replace.
            this.Slider2.ChangeDataEvent += ChangeAreaBar;

            //詳細設定ラベルを増やすときのイベントハンドラ追加
            this.Slider2.BarAddedEvent += AddDetailSetting;

            //詳細設定ラベルを減らすときのイベントハンドラ追加
            this.Slider2.BarRemovedEvent += DeleteDetailSetting;

            //詳細設定ラベル対応するバーをクリックしたときのイベントハンドラ追加
            this.Slider2.BarClickEvent += FloatingArea_Click;

            // INCH表示フラグにより、INCH設定を表示させる
            if (LightCurtainUtil.IsInchVisible)
            {
                this.btnDistanceInch.Visibility = Visibility.Visible;
            }

            // Only the first Loaded reads stored settings; a page shown again keeps its unsaved
            // edits.
            if (!isSettingDataXmlLoaded)
            {
                DefaultBlankingArea();
                isSettingDataXmlLoaded = true;
            }

            // The graphs and sliders are sized to the selected channel here. ChannelSelectBtnClick
            // then repeats that set-up and also resets the zoom range, area overlays, both-ends
            // state, detail labels and muting canvases.
            int beamCount = SettingDataXml.GetConfigInfo().Settings[UiSettings.GetInstance().SelectedChanel].BeamCount;

            // チャンネルセレクターにデータをセットします
            this.channelSelector.ConfigSettings = SettingDataXml.GetConfigInfo().Settings;
            this.channelSelector.SelectedChannel = UiSettings.GetInstance().SelectedChanel;
            this.graph.Initialize(beamCount, 1, beamCount);
            this.graphZoom.Initialize(beamCount, 1, beamCount);
            this.Slider1.Initialize(beamCount);
            this.Slider2.Initialize(beamCount);
            this.Slider1.SetAreaData(fixBlankingArea[UiSettings.GetInstance().SelectedChanel], true);
            this.Slider2.SetAreaData(floatingBlankingArea[UiSettings.GetInstance().SelectedChanel], true);
            this.ChannelSelectBtnClick(UiSettings.GetInstance().SelectedChanel);

            ConfigInfo configInfo = SettingDataXml.GetConfigInfo();

            // Restores the last graph on/off and peak hold choices from UiSettings. The click
            // handlers are called directly so the graphs and UiSettings match the restored check
            // state.
            this.ShowGraphChk.IsChecked = UiSettings.GetInstance().UseLightLevel;
            if (UiSettings.GetInstance().UseLightLevel)
            {        
                this.ShowGraphChk_Click(this.ShowGraphChk, new RoutedEventArgs());
            }

            this.checkBoxPeakHold.IsChecked = UiSettings.GetInstance().UsePeakHold;
            this.checkBoxPeakHold_Click(this.checkBoxPeakHold, new RoutedEventArgs());

            // Each unit handler returns early when AreaUnitType already equals its unit, so here
            // the call only marks the button; the scales were already drawn by
            // ChannelSelectBtnClick.
            switch (UiSettings.GetInstance().AreaUnitType)
            {
                case UiSettings.MemoriUnitTypes.Axis:
                    this.btnAxis.IsChecked = true;
                    this.btnAxis_Click(this.btnAxis, new RoutedEventArgs());
                    break;
                case UiSettings.MemoriUnitTypes.Inch:
                    this.btnDistanceInch.IsChecked = true;
                    this.btnDistanceInch_Click(this.btnDistanceInch, new RoutedEventArgs());
                    break;
                case UiSettings.MemoriUnitTypes.Mm:
                    this.btnDistanceMillimeter.IsChecked = true;
                    this.btnDistanceMillimeter_Click(this.btnDistanceMillimeter, new RoutedEventArgs());
                    break;
                default:
                    break;
            }

            // 両端ビームのエリアかどうか
            SetBothEndsAxis(ryoutanSetting[UiSettings.GetInstance().SelectedChanel]);

            this.SetFloatingSettingLabel();

            this.btnCancel.Focus();
        }

        /// <summary>
        /// ページがアンロードされたときのイベントハンドラです
        /// </summary>
        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            // 投光器・受光器コマンドをポーリングから切り離す
            PeriodicProc.GetInstance().TerminateProc(PeriodicProc.ProcType.Lighter);

            //グラフ更新タイマーストップ
            EndTimer();
            // Polling and graph updates stop before the events are unhooked. Removing through new
            // delegate instances still detaches the handlers, because delegates with the same
            // target and method compare equal.
            graph.ChangeZoomAreaEvent -= new Controls.UserControls.Graph.ChangeZoomArea(ChangeZoomArea);
            graph.MouseZoomWheelEvent -= new Controls.UserControls.Graph.MouseZoomWheel(MoveWheel);
            graphZoom.MouseZoomWheelEvent -= new Controls.UserControls.Graph.MouseZoomWheel(MoveWheel);
            graphZoom.MoveZoomClickEvent -= new Controls.UserControls.Graph.MoveZoomClick(MoveClick);

            //エリア設定ドラッグ時のイベントハンドラ削除
            this.Slider1.ChangeDataEvent -= ChangeAreaBar;
            this.Slider2.ChangeDataEvent -= ChangeAreaBar;

            //詳細設定ラベルを増やすときのイベントハンドラ削除
            this.Slider2.BarAddedEvent -= AddDetailSetting;

            //詳細設定ラベルを減らすときのイベントハンドラ削除
            this.Slider2.BarRemovedEvent -= DeleteDetailSetting;

            //詳細設定ラベル対応するバーをクリックしたときのイベントハンドラ削除
            this.Slider2.BarClickEvent -= new Controls.UserControls.Slider.BarClickEventHandler(FloatingArea_Click);
        }

        #region 『ピークホールド機能』
        /// <summary>
        /// 『ピークホールド機能』ボタンクリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBoxPeakHold_Click(object sender, RoutedEventArgs e)
        {
            // Stores the choice in UiSettings so Page_Loaded can restore it, and applies it to
            // both graphs.
            bool switchFlag = (sender as CheckBox).IsChecked == true;
            UiSettings.GetInstance().UsePeakHold = switchFlag;
            graph.PeakHold = switchFlag;
            graphZoom.PeakHold = switchFlag;
        }
        #endregion

        /// <summary>
        /// 詳細設定内の「詳細を設定してください」＆「エリア設定」ボタンクリックイベント
        /// </summary>
        private void lblFloatingAreaSetting_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The sender Grid's Tag must hold an area number; SetFloatingSettingLabel writes the
            // number of the area shown in each detail panel into grdFloatingDetailSetting1 and 2.
            // Numbers not marked as existing are ignored.
            Grid grid = sender as Grid;
            int areaSize = 0;
            int areaNo = int.Parse(grid.Tag.ToString());

            if (!floatingSetting[UiSettings.GetInstance().SelectedChanel][areaNo].Exist) return;

            foreach (MutingArea area in floatingBlankingArea[UiSettings.GetInstance().SelectedChanel])
            {
                if (area.No == areaNo)
                {
                    // Size counts beams inclusively: Start 3 and End 7 give 5. If no area in the
                    // list has this number, 0 is passed to the dialog.
                    areaSize = area.End - area.Start + 1;
                }
            }
            ShowAreaDetailSetting(areaNo, areaSize);
        }

        /// <summary>
        /// グラフ表示の定期更新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SetGraphData(object sender, EventArgs e)
        {
            // Runs on every 50 ms tick. The connection check runs first because it may uncheck the
            // graph box and clear UseLightLevel, which then skips the graph update in the same
            // tick.
            this.UpdateShowGraphChk();
            if (UiSettings.GetInstance().UseLightLevel)
            {
                //グラフ表示Onならグラフデータの更新
                this.MakeLightQuantity();
            }
        }

        /// <summary>
        /// 接続状態により、グラフ表示チェックの有効/無効を切り替える
        /// </summary>
        private void UpdateShowGraphChk()
        {
            // Receiving and Connected hide the warning and enable the graph box; ReceiveDisabled
            // and any other status show the warning, disable the box and clear it.
            // ShowGraphChk_Click then syncs UiSettings and the second box with the result, so
            // while the option is off the canvases are cleared again on each tick.
            switch (LightCurtainMem.GetConStatus())
            {
                case Common.Util.ConstUtil.TStruct.ConStatus.Receiving:
                    this.receivingDisabledWarning.Visibility = Visibility.Hidden;
                    this.ShowGraphChk.IsEnabled = true;
                    break;
                case Common.Util.ConstUtil.TStruct.ConStatus.ReceiveDisabled:
                    this.receivingDisabledWarning.Visibility = Visibility.Visible;
                    this.ShowGraphChk.IsEnabled = false;
                    this.ShowGraphChk.IsChecked = false;
                    break;
                case Common.Util.ConstUtil.TStruct.ConStatus.Connected:
                    this.receivingDisabledWarning.Visibility = Visibility.Hidden;
                    this.ShowGraphChk.IsEnabled = true;
                    break;
                default:
                    this.receivingDisabledWarning.Visibility = Visibility.Visible;
                    this.ShowGraphChk.IsEnabled = false;
                    this.ShowGraphChk.IsChecked = false;
                    break;
            }
            this.ShowGraphChk_Click(this.ShowGraphChk, new RoutedEventArgs());
        }

        /// <summary>
        /// グラフ更新タイマー開始
        /// </summary>
        private void StartTimer()
        {
            // A DispatcherTimer raises Tick on the UI thread, so SetGraphData can touch controls
            // directly; GRAPH_TIME sets a 50 ms period.
            this.timer = new DispatcherTimer(DispatcherPriority.Normal);
            this.timer.Interval = new TimeSpan(0, 0, 0, 0, GRAPH_TIME);
            this.timer.Tick += SetGraphData;
            this.timer.Start();
        }


        /// <summary>
        /// グラフ更新タイマー停止
        /// </summary>
        private void EndTimer()
        {
            // Nulling the field makes a second call harmless; StartTimer always creates a fresh
            // timer.
            if (timer != null)
            {
                this.timer.Stop();
                this.timer = null;
            }
        }

        /// <summary>
        /// 「投射光量」と「外乱光量」の値を保存
        /// </summary>
        private void MakeLightQuantity()
        {
            // Both lists are rebuilt from scratch on each tick from the latest Struct0x51. Each
            // KojikuStatus adds one light level entry and one ambient entry, numbered from 0 in
            // status order.
            this.listLightQuantity.Clear();
            this.listTimer.Clear();

            int count = 0;
            Controls.UserControls.GraphSlider.LightLevel lightQuantity;
            // This local shadows the timer field; it holds an AmbientTime entry, not the
            // DispatcherTimer.
            Controls.UserControls.GraphSlider.AmbientTime timer;
            Controls.UserControls.Graph.LightQuantityColor lightQuantityColor;

            Struct0x51 struct0x51 = LightCurtainMem.GetStruct0x51();
            foreach(KojikuStatus kojiku in struct0x51.Status)
            {
                // 投射光量情報格納
                lightQuantity = new Controls.UserControls.GraphSlider.LightLevel();
                lightQuantity.Count = count;
                lightQuantity.Quantity = kojiku.Nyukoryo;

                // 外乱光量情報格納
                timer = new Controls.UserControls.GraphSlider.AmbientTime();
                timer.No = count;
                timer.Value = kojiku.Gairanko;

                // データ格納
                this.listLightQuantity.Add(lightQuantity);
                this.listTimer.Add(timer);

                count++;
            }
            count = 0;

            #region 安定受光レベル判定用アンビエント
            // Colour is chosen by priority. OsddOutput off gives unconformity even when the light
            // is unstable. Otherwise UnstableLight unstable gives yellow, and only the remaining
            // case gives green.
            if (LightCurtainMem.GetStruct0x51().OsddOutput == (byte)Common.Util.ConstUtil.TStruct.OsddOutput.off)
            {
                // OSSD対応機能「OFF」状態
                lightQuantityColor = Controls.UserControls.Graph.LightQuantityColor.unconformity;
            }
            else if (LightCurtainMem.GetStruct0x51().UnstableLight == (byte)Common.Util.ConstUtil.TStruct.UnstableLight.unstable)
            {
                // 外乱光（及び変動光）値が不安定な状態
                lightQuantityColor = Controls.UserControls.Graph.LightQuantityColor.yellow;
            }
            else
            {
                // OSSD対応機能「ON」・外乱光（及び変動光）が安定な状態
                lightQuantityColor = Controls.UserControls.Graph.LightQuantityColor.green;
            }
            #endregion

            // 画面へ数値をセット
            this.graph.GraphColor = lightQuantityColor;
            this.graphZoom.GraphColor = lightQuantityColor;
            this.graph.ViewGraph(this.listLightQuantity);
            this.graphZoom.ViewGraph(this.listLightQuantity);
            //画面へ数値をセットできたら画面上のアンビエントも更新
            Dictionary<int, DateTime> map = Controls.UserControls.Graph.GetAmbientTimeMap(graph, listTimer);
            this.graph.DrawAmbient(map);
            this.graphZoom.DrawAmbient(map);
        }

        /// <summary>
        /// グラフズーム/拡大縮小機能向け UserControlGraph[ChangeZoomAreaEvent]
        /// </summary>
        private void ChangeZoomArea(int count, int start, int end, bool flg)
        {
            // 再表示の設定を行う
            startAxis = start;
            // startAxis and endAxis are stored first because SetMutingArea and the unit buttons
            // read them. The graph scale is drawn over all beams of the channel with the zoom
            // range passed as well, while both sliders and the muting canvases follow the new
            // range.
            endAxis = end;

            // ズームグラフの表示範囲を変更
            graphZoom.ChangeAxisCount(count, start, end);

            // グラフ目盛りを初期化
            MemoriUtil.DrawMemori(canvasGraphMemori, 1, SettingDataXml.GetConfigInfo().Settings[UiSettings.GetInstance().SelectedChanel].BeamCount, startAxis, endAxis);

            // スライダーバーのズームにも反映
            Slider1.ChangeArea(count, start, end, true);
            Slider2.ChangeArea(count, start, end, true);

            // 投受光器A⇔Bの遮光幅反映
            SetMutingArea();
        }

        /// <summary>
        /// エリア変更
        /// </summary>
        /// <param name="list">更新リスト</param>
        /// <param name="no">表示する座番号 0表示不要</param>
        /// <param name="width">移動量</param>
        /// <param name="moveFlag">true:移動 false:時受光器アイテムクリック時</param>
        /// <param name="color">操作中座色</param>
        private void ChangeAreaBar(List<MutingArea> list, int no, double width, double point, bool moveFlag, System.Windows.Media.Brush color)
        {
            // 固定エリアのスライダーならばデータを最新に
            if (Slider1.BarColor.ToString() == color.ToString())
            {
                // The slider is identified by comparing brush strings, so Slider1 and Slider2 need
                // bar colours with different ToString results; when they match, Slider2 changes
                // also take this first branch. The slider's list object is stored as it is, so the
                // page array and the slider refer to the same list.
                fixBlankingArea[UiSettings.GetInstance().SelectedChanel] = list;
                graph.SetAreaA(list);
            }
            // フローティングエリアのスライダーならばデータを最新に
            else if (Slider2.BarColor.ToString() == color.ToString())
            {
                floatingBlankingArea[UiSettings.GetInstance().SelectedChanel] = list;
                graph.SetAreaB(list);

                // 詳細設定値の位置を確定させる
                List<MutingArea> listSoft = new List<MutingArea>(floatingBlankingArea[UiSettings.GetInstance().SelectedChanel]);
                // Sorting a copy by Start sets panel placement without reordering the slider's
                // list. Example: area 2 at beams 3..5 and area 1 at beams 10..12 make area 2 Left
                // and area 1 Right. With a single area only that one is set Left, and the other
                // entry keeps its earlier Position.
                listSoft.Sort((a, b) => { return a.Start.CompareTo(b.Start); });

                if (1 <= listSoft.Count)
                {
                    floatingSetting[UiSettings.GetInstance().SelectedChanel][listSoft[0].No].Position = DetailSettingPosition.Left;
                }
                if (2 <= listSoft.Count)
                {
                    floatingSetting[UiSettings.GetInstance().SelectedChanel][listSoft[1].No].Position = DetailSettingPosition.Right;
                }

                SetFloatingSettingLabel();
            }
        }

        /// <summary>
        /// グラフズーム/拡大縮小機能向け ホイール操作開始/終了座座標反映
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        private void MoveWheel(int start, int end)
        {
            // Wheel input on either graph is forwarded to the main graph's zoom range.
            graph.SetZoomArea(start, end);
        }

        /// <summary>
        /// グラフズーム/拡大縮小機能向け スクロールバークリック座座標反映
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        private void MoveClick(int start, int end)
        {
            // A click on the zoom graph's scrollbar is forwarded to the main graph's zoom range in
            // the same way.
            graph.SetZoomArea(start, end);
        }

        /// <summary>
        /// フローティングエリア　詳細設定画面を表示
        /// DialogでClose完了したらSetFloatingSettingが呼ばれて設定を反映する
        /// </summary>
        private void FloatingArea_Click(object sender, MutingArea area)
        {
            Label label = sender as Label;

            int areaSize = 0;
            int areaNo = area.No;

            // Size counts beams inclusively, e.g. Start 4 and End 9 give 6, and is passed to the
            // dialog as the area size.
            areaSize = area.End - area.Start + 1;

            ShowAreaDetailSetting(areaNo, areaSize);
        }

        /// <summary>
        /// 「詳細設定」表示
        /// </summary>
        private void ShowAreaDetailSetting(int areaNo, int size)
        {
            // Opens the detail dialog through the ShowDialog event with the area number, its size,
            // the channel's beam count and the stored min and max (-1 when unset). Mode starts as
            // Single whatever mode is stored. DialogClose is handled by SetFloatingSetting, which
            // stores the returned values and refreshes the labels.
            P1003AreaDetailSetting detail = new P1003AreaDetailSetting();
            detail.AreaNo = areaNo;
            detail.AreaSize = size;

            detail.LightCurtainAxis = SettingDataXml.GetConfigInfo().Settings[UiSettings.GetInstance().SelectedChanel].BeamCount;
            detail.MinAxis = floatingSetting[UiSettings.GetInstance().SelectedChanel][areaNo].MinAxis;
            detail.MaxAxis = floatingSetting[UiSettings.GetInstance().SelectedChanel][areaNo].MaxAxis;

            detail.Mode = P1003AreaDetailSetting.BlankingMode.Single;

            detail.DialogClose += this.SetFloatingSetting;
            ShowDialog(detail);
        }

        /// <summary>
        /// フローティング詳細設定に関するラベルを変更する
        /// </summary>
        private void SetFloatingSettingLabel()
        {
            // All four panels start hidden, so a panel stays hidden unless an existing area with
            // that Position is found. Fully set areas show their values, while areas with any -1
            // value show the not-set prompt. The Tag of the matching grid receives the area number
            // for lblFloatingAreaSetting_MouseDown.
            this.grdFloatingNotSetting1.Visibility = Visibility.Hidden;
            this.panelFloatingSetting1.Visibility = Visibility.Hidden;
            this.grdFloatingNotSetting2.Visibility = Visibility.Hidden;
            this.grdFloatingSetting2.Visibility = Visibility.Hidden;

            // エリアが存在することを前提に固定エリアを除いて正しい設定のものを抽出する
            foreach (KeyValuePair<int, FloatingDetailSetting> kv in floatingSetting[UiSettings.GetInstance().SelectedChanel])
            {
                if (kv.Value.Exist)
                {
                    int areaNo = kv.Key;
                    if (floatingSetting[UiSettings.GetInstance().SelectedChanel][areaNo].MaxAxis != -1
                        && floatingSetting[UiSettings.GetInstance().SelectedChanel][areaNo].MinAxis != -1
                        && floatingSetting[UiSettings.GetInstance().SelectedChanel][areaNo].Mode != -1)
                    {
                        string mode = string.Empty;
                        if (floatingSetting[UiSettings.GetInstance().SelectedChanel][areaNo].Mode == 0)
                        {
                            mode = Common.Properties.Resources.CM1003_00_10020;
                        }
                        else if (floatingSetting[UiSettings.GetInstance().SelectedChanel][areaNo].Mode == 1)
                        {
                            mode = Common.Properties.Resources.CM1003_00_10030;
                        }

                        switch (floatingSetting[UiSettings.GetInstance().SelectedChanel][areaNo].Position)
                        {
                            case DetailSettingPosition.Left:
                                this.grdFloatingDetailSetting1.Tag = areaNo;
                                this.grdFloatingNotSetting1.Visibility = Visibility.Hidden;
                                this.panelFloatingSetting1.Visibility = Visibility.Visible;

                                // 渡されてきた値を補正を行う（距離表示(mm/inch)は座単位に変換する）
                                // 距離(mm/inch)表示は、エリアmm/inchで見えるというだけ
                                // 詳細設定は、常に座単位で保存する必要がある。（表示側が考慮）

                                foreach (MutingArea ma in floatingBlankingArea[UiSettings.GetInstance().SelectedChanel])
                                {
                                    if (ma.No == areaNo)
                                    {
                                        // For the Left panel, the stored min and max are lowered
                                        // to the current area size before display. Example: an
                                        // area shrunk to beams 3..6 has size 4, so a stored
                                        // MaxAxis of 6 becomes 4 in floatingSetting itself, and
                                        // that lowered value is what CreateBlankingInfo later
                                        // saves.
                                        int areaSize = ma.End - ma.Start + 1;

                                        // 詳細設定の範囲をエリアサイズを超えないように補正
                                        // AREAサイズに座標をそろえている機能影響、詳細設定値の再表示で値が変わったようになってしまうため
                                        // 詳細設定も座単位
                                        // エリアサイズが小さくなった時は、
                                        if (areaSize < floatingSetting[UiSettings.GetInstance().SelectedChanel][areaNo].MinAxis)
                                        {
                                            floatingSetting[UiSettings.GetInstance().SelectedChanel][areaNo].MinAxis = areaSize;
                                        }
                                        if (areaSize < floatingSetting[UiSettings.GetInstance().SelectedChanel][areaNo].MaxAxis)
                                        {
                                            floatingSetting[UiSettings.GetInstance().SelectedChanel][areaNo].MaxAxis = areaSize;
                                        }
                                    }
                                }


                                this.txtFloatingMin1.Text = Convert.ToString(floatingSetting[UiSettings.GetInstance().SelectedChanel][areaNo].MinAxis).Trim();
                                this.txtFloatingMax1.Text = Convert.ToString(floatingSetting[UiSettings.GetInstance().SelectedChanel][areaNo].MaxAxis).Trim();
                                break;
                            // The Right panel also shows the area number, and it displays min and
                            // max as stored, without lowering them to the area size.
                            case DetailSettingPosition.Right:
                                this.grdFloatingDetailSetting2.Tag = areaNo;
                                this.grdFloatingNotSetting2.Visibility = Visibility.Hidden;
                                this.grdFloatingSetting2.Visibility = Visibility.Visible;
                                this.txtFloatingArea2.Text = areaNo.ToString();
                                this.txtFloatingMin2.Text = Convert.ToString(floatingSetting[UiSettings.GetInstance().SelectedChanel][areaNo].MinAxis).Trim();
                                this.txtFloatingMax2.Text = Convert.ToString(floatingSetting[UiSettings.GetInstance().SelectedChanel][areaNo].MaxAxis).Trim();
                                break;
                        }
                    }
                    else
                    {
                        switch (floatingSetting[UiSettings.GetInstance().SelectedChanel][areaNo].Position)
                        {
                            case DetailSettingPosition.Left:
                                this.grdFloatingDetailSetting1.Tag = areaNo;
                                this.grdFloatingNotSetting1.Visibility = Visibility.Visible;
                                this.panelFloatingSetting1.Visibility = Visibility.Hidden;
                                break;
                            case DetailSettingPosition.Right:
                                this.grdFloatingDetailSetting2.Tag = areaNo;
                                this.grdFloatingNotSetting2.Visibility = Visibility.Visible;
                                this.grdFloatingSetting2.Visibility = Visibility.Hidden;
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 「詳細設定」DialogClose
        /// </summary>
        private void SetFloatingSetting(int areaNo, int minAxis, int maxAxis, P1003AreaDetailSetting.BlankingMode mode)
        {
            // Writes the dialog result into the entry of the channel selected when the dialog
            // closes; the mode is stored as the enum's int value.
            floatingSetting[UiSettings.GetInstance().SelectedChanel][areaNo].MinAxis = minAxis;
            floatingSetting[UiSettings.GetInstance().SelectedChanel][areaNo].MaxAxis = maxAxis;
            floatingSetting[UiSettings.GetInstance().SelectedChanel][areaNo].Mode = (int)mode;
            SetFloatingSettingLabel();
        }

        /// <summary>
        /// フローティングエリアが追加されたとき
        /// </summary>
        private void AddDetailSetting(object sender, MutingArea area)
        {
            // Only marks the number as used. Min, max and mode stay -1, so the area counts as
            // unset for SaveSettingData and SetFloatingSettingLabel until the detail dialog has
            // been completed.
            floatingSetting[UiSettings.GetInstance().SelectedChanel][area.No].Exist = true;
        }

        /// <summary>
        /// フローティングエリアが削除されたとき、詳細設定を初期化する
        /// </summary>
        private void DeleteDetailSetting(object sender, MutingArea area)
        {
            // Returns the entry to its initial unset state, so a later area with the same number
            // starts without old values, then refreshes the panels.
            floatingSetting[UiSettings.GetInstance().SelectedChanel][area.No].Exist = false;
            floatingSetting[UiSettings.GetInstance().SelectedChanel][area.No].MinAxis = -1;
            floatingSetting[UiSettings.GetInstance().SelectedChanel][area.No].MaxAxis = -1;
            floatingSetting[UiSettings.GetInstance().SelectedChanel][area.No].Mode = -1;
            SetFloatingSettingLabel();
        }

        /// <summary>
        /// OK：設定を保存してホーム画面へ
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Navigates home only after validation and storing succeed; on failure the page stays,
            // with the error message already shown.
            if (SaveSettingData())
            {
                ShowPage(new P0006Home());
            }
        }

        /// <summary>
        /// キャンセル：変更があれば確認してホーム画面へ
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Asks only when IsPageModified is true; answering No stays on the page and keeps the
            // edits.
            if (IsPageModified)
            {
                MessageBoxExResult result = MessageBoxEx.Show(Common.Properties.Resources.MM0000_02_00135, MessageBoxExButton.YesNo, MessageBoxExImage.Question);
                if (result == MessageBoxExResult.No)
                {
                    return;
                }
            }
            ShowPage(new P0006Home());
        }

        /// <summary>
        /// 初期化
        /// </summary>
        private void btnInitialize_Click(object sender, RoutedEventArgs e)
        {

            // flg is filled through ref by the confirmation call. When it comes back true, every
            // configured channel is reset; otherwise only the selected one is.
            bool flg = false;
            MessageBoxExResult result;

            //画面によっての初期化時の文言を変更
            result = MessageBoxEx.Show(Common.Properties.Resources.MM1003_02_00010, MessageBoxExButton.YesNo, MessageBoxExImage.Question,
                                            Common.Properties.Resources.MM0000_02_00013, ref flg
                                         );

            if (result == MessageBoxExResult.No)
            {
                /* NOP */
            }
            else
            {
                int start = 0;
                int end = 0;

                if (flg)
                {
                    end = SettingDataXml.GetConfigInfo().Settings.Count;
                }
                else
                {
                    start = UiSettings.GetInstance().SelectedChanel;
                    end = start + 1;
                }

                for (int i = start; i < end; i++)
                {
                    // Each reset channel goes back to no areas, detail entries at -1, and
                    // both-ends value 0, which SetBothEndsAxis shows as a checked box.
                    this.ryoutanSetting[i] = 0;

                    fixBlankingArea[i] = new List<MutingArea>();

                    // フローティングエリア
                    floatingBlankingArea[i] = new List<MutingArea>();
                    floatingSetting[i] = new Dictionary<int, FloatingDetailSetting>();
                    for (int j = 1; j <= FLOATING_MAX; j++)
                    {
                        FloatingDetailSetting setting = new FloatingDetailSetting()
                        {
                            Exist = false,
                            MaxAxis = -1,
                            MinAxis = -1,
                            Mode = -1
                        };
                        floatingSetting[i].Add(j, setting);
                    }
                }

                // Only the selected channel is redrawn here; other reset channels are drawn from
                // their arrays when they are selected.
                SetBothEndsAxis(ryoutanSetting[UiSettings.GetInstance().SelectedChanel]);

                this.Slider1.SetAreaData(fixBlankingArea[UiSettings.GetInstance().SelectedChanel], true);
                this.Slider2.SetAreaData(floatingBlankingArea[UiSettings.GetInstance().SelectedChanel], true);

                this.SetFloatingSettingLabel();

            }
        }

        /// <summary>
        /// 距離単位設定(BEAM)
        /// </summary>
        private void btnAxis_Click(object sender, RoutedEventArgs e)
        {
            if (UiSettings.GetInstance().AreaUnitType == UiSettings.MemoriUnitTypes.Axis)
            {
                return;
            }
            // After storing the new unit, redraws the graph scale over all beams and the muting
            // scale over the current zoom range.
            UiSettings.GetInstance().AreaUnitType = UiSettings.MemoriUnitTypes.Axis;
            MemoriUtil.DrawMemori(canvasGraphMemori, 1, SettingDataXml.GetConfigInfo().Settings[UiSettings.GetInstance().SelectedChanel].BeamCount, startAxis, endAxis);
            MemoriUtil.DrawMemori(canvasMutingMemori, startAxis, endAxis, startAxis, endAxis);

        }

        /// <summary>
        /// 距離単位設定(INCH)
        /// </summary>
        private void btnDistanceInch_Click(object sender, RoutedEventArgs e)
        {
            if (UiSettings.GetInstance().AreaUnitType == UiSettings.MemoriUnitTypes.Inch)
            {
                return;
            }
            else
            {
                // Same steps as btnAxis_Click, with the inch unit.
                UiSettings.GetInstance().AreaUnitType = UiSettings.MemoriUnitTypes.Inch;
                MemoriUtil.DrawMemori(canvasGraphMemori, 1, SettingDataXml.GetConfigInfo().Settings[UiSettings.GetInstance().SelectedChanel].BeamCount, startAxis, endAxis);
                MemoriUtil.DrawMemori(canvasMutingMemori, startAxis, endAxis, startAxis, endAxis);

            }
        }

        /// <summary>
        /// 距離単位設定(mm)
        /// </summary>
        private void btnDistanceMillimeter_Click(object sender, RoutedEventArgs e)
        {
            if (UiSettings.GetInstance().AreaUnitType == UiSettings.MemoriUnitTypes.Mm)
            {
                return;
            }
            else
            {
                // Same steps as btnAxis_Click, with the millimetre unit.
                UiSettings.GetInstance().AreaUnitType = UiSettings.MemoriUnitTypes.Mm;
                MemoriUtil.DrawMemori(canvasGraphMemori, 1, SettingDataXml.GetConfigInfo().Settings[UiSettings.GetInstance().SelectedChanel].BeamCount, startAxis, endAxis);
                MemoriUtil.DrawMemori(canvasMutingMemori, startAxis, endAxis, startAxis, endAxis);

            }
        }

        /// <summary>
        /// ビーム認識エリアの生成
        /// </summary>
        private void btnTeach_Click(object sender, RoutedEventArgs e)
        {

            // ポーリング中か確認
            if (!LightCurtainMem.IsPolling)
            {
                // Requires active polling and permission to send to SendTarget.MuGn; each failing
                // check shows its own message and stops.
                string msg = Common.Properties.Resources.MM0000_04_00020;
                MessageBoxEx.Show(msg, MessageBoxExButton.Close, MessageBoxExImage.Error);
                return;
            }

            // 送信可能か確認
            if (!LightCurtainMem.CanTransmit(SendTarget.MuGn))
            {
                string msg = Common.Properties.Resources.MM1002_01_00010;
                MessageBoxEx.Show(msg, MessageBoxExButton.Close, MessageBoxExImage.Information);
                return;
            }

            int axisCount = SettingDataXml.GetConfigInfo().Settings[UiSettings.GetInstance().SelectedChanel].BeamCount;
            bool dbgFlg = false;
            int beamCount = 0;
            // The beam count reported for the selected channel must be readable and equal to the
            // configured count, because the scan below indexes Status by configured beam number.
            dbgFlg = LightCurtainMem.GetBeamCount(UiSettings.GetInstance().SelectedChanel, out beamCount);
            if (!dbgFlg)
            {
                string msg = Common.Properties.Resources.MM1002_01_00020;
                MessageBoxEx.Show(msg, MessageBoxExButton.Close, MessageBoxExImage.Error);
                return;
            }
            else
            {
                if (axisCount != beamCount)
                {
                    string msg = Common.Properties.Resources.MM1002_01_00030;
                    MessageBoxEx.Show(msg, MessageBoxExButton.Close, MessageBoxExImage.Information);
                    return;
                }
            }

            int start = 0;
            int end = 0;
            int No = 0;
            bool startflag = false;
            bool delimitflag = false;

            List<MutingArea> areaList = new List<MutingArea>();
            Struct0x51 struct0x51 = LightCurtainMem.GetStruct0x51();
            // Groups consecutive beams whose Nyushako is 0 into areas: a run starts at the first 0
            // and ends just before the next 1, or at the last beam. Example with 6 beams and
            // values 1,0,0,1,0,0: beams 2..3 form the first area and 5..6 the second, with No 0
            // and 1.
            for (int i = 1; i <= axisCount; i++)
            {
                if ((struct0x51.Status[i - 1].Nyushako == 0) && (!startflag))
                {
                    start = i;
                    startflag = true;
                }
                if ((struct0x51.Status[i - 1].Nyushako == 1) && (!delimitflag) && (startflag))
                {
                    end = i - 1;
                    delimitflag = true;
                }
                if ((i == axisCount) && (struct0x51.Status[i - 1].Nyushako == 0) && (startflag))
                {
                    end = i;
                    delimitflag = true;
                }
                if ((startflag) && (delimitflag))
                {
                    MutingArea area = new MutingArea()
                    {
                        No = No,
                        Start = start,
                        End = end
                    };
                    areaList.Add(area);

                    No++;
                    startflag = false;
                    delimitflag = false;
                }
            }

            // 中間固定エリアとしてUI表示
            this.Slider1.SetAreaData(areaList, true);
        }

        /// <summary>
        /// チャネルセレクターボタンクリック
        /// </summary>
        private void ChannelSelectBtnClick(int ch)
        {
            // IsCHChanging stays set for the whole reload and is cleared at the end. The channel
            // is stored both in UiSettings, which every handler reads, and in
            // PeriodicProc.TargetCH.
            Controls.UserControls.Slider.IsCHChanging = true;
            UiSettings.GetInstance().SelectedChanel = ch;
            PeriodicProc.GetInstance().TargetCH = ch;

            int axisCount = SettingDataXml.GetConfigInfo().Settings[UiSettings.GetInstance().SelectedChanel].BeamCount;

            // A channel change always resets the zoom to the full range. Example: a channel with
            // 24 beams gives startAxis 1 and endAxis 24, and graphZoom is initialized with 24, 1,
            // 24.
            startAxis = 1;
            endAxis = axisCount;
            graph.Initialize(axisCount, 1, axisCount);
            graphZoom.Initialize(endAxis - startAxis + 1, startAxis, endAxis - startAxis + 1);
            graph.SetAreaA(fixBlankingArea[UiSettings.GetInstance().SelectedChanel]);
            graph.SetAreaB(floatingBlankingArea[UiSettings.GetInstance().SelectedChanel]);

            this.Slider1.Initialize(axisCount);
            this.Slider2.Initialize(axisCount);

            SetBothEndsAxis(ryoutanSetting[UiSettings.GetInstance().SelectedChanel]);

            this.Slider1.SetAreaData(fixBlankingArea[ch],false);
            this.Slider2.SetAreaData(floatingBlankingArea[ch],false);
            this.SetFloatingSettingLabel();

            // 投受光器A⇔Bの遮光幅反映
            this.DrawMutingArea(this.canvasMutingAtoB, SettingDataXml.GetMutingInfo().Settings[UiSettings.GetInstance().SelectedChanel].GetMutingAreaAtoB(startAxis, endAxis));
            this.DrawMutingArea(this.canvasMutingBtoA, SettingDataXml.GetMutingInfo().Settings[UiSettings.GetInstance().SelectedChanel].GetMutingAreaBtoA(startAxis, endAxis));


            // The graph scale covers all beams and the muting scale covers the zoom range; after
            // the reset above both are 1..axisCount.
            MemoriUtil.DrawMemori(canvasGraphMemori, 1, axisCount, startAxis, endAxis);
            MemoriUtil.DrawMemori(canvasMutingMemori, startAxis, endAxis, startAxis, endAxis);
            Controls.UserControls.Slider.IsCHChanging = false;
        }

        /// <summary>
        /// 受光量グラフ表示チェック
        /// </summary>
        private void ShowGraphChk_Click(object sender, RoutedEventArgs e)
        {
            // Keeps ShowGraphChk and ShowGraphChk2 in the same state and stores it in
            // UiSettings.UseLightLevel, which SetGraphData reads on each tick. Turning it off
            // clears both graph canvases and forces the expanded settings panel, since the
            // collapse handlers act only while the graph is on.
            if ((sender as CheckBox).IsChecked == true)
            {
                UiSettings.GetInstance().UseLightLevel = true;
                this.ShowGraphChk.IsChecked = true;
                this.ShowGraphChk2.IsChecked = true;
            }
            else
            {
                UiSettings.GetInstance().UseLightLevel = false;
                this.ShowGraphChk.IsChecked = false;
                this.ShowGraphChk2.IsChecked = false;

                graph.InitializeCanvas();
                graphZoom.InitializeCanvas();
                this.gridExpansionDisplay.Visibility = Visibility.Visible;
                this.gridReductionDisplay.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// グラフ設定欄のクリックをページへ伝えない
        /// </summary>
        private void gridGraphSetting_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the click handled keeps it from bubbling to page-level handlers such as
            // Page_MouseLeftButtonDown, which would collapse the panel.
            e.Handled = true;
        }

        /// <summary>
        /// 縮小表示をクリックした時、拡大表示に切り替える。
        /// </summary>
        private void gridReductionDisplay_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Handled, so the same click does not reach Page_MouseLeftButtonDown and collapse the
            // panel again.
            this.gridExpansionDisplay.Visibility = Visibility.Visible;
            this.gridReductionDisplay.Visibility = Visibility.Hidden;
            e.Handled = true;
        }

        /// <summary>
        /// 両端チェックONイベント
        /// </summary>
        private void checkboxBothEndsAxis_Checked(object sender, RoutedEventArgs e)
        {
            // Checked stores 0, which SetBothEndsAxis shows as a checked box with Slider2.BothEnds
            // false.
            ryoutanSetting[UiSettings.GetInstance().SelectedChanel] = 0;
            SetBothEndsAxis(0);
        }

        /// <summary>
        /// 両端チェックOFFイベント
        /// </summary>
        private void checkboxBothEndsAxis_Unchecked(object sender, RoutedEventArgs e)
        {
            // フローティングエリアが最小値、または最大値を持っているか確認
            foreach (MutingArea wk in floatingBlankingArea[UiSettings.GetInstance().SelectedChanel])
            {
                // Asks once for each floating area that touches beam 1 or the last beam. Any
                // answer other than Yes re-checks the box, which raises Checked and restores the
                // value 0, and then stops.
                if ((wk.Start == 1) || (wk.End == SettingDataXml.GetConfigInfo().Settings[UiSettings.GetInstance().SelectedChanel].BeamCount))
                {
                    // はい以外を選択した場合はチェックを戻す
                    if (MessageBoxEx.Show(Common.Properties.Resources.MM1003_02_00020, MessageBoxExButton.YesNo, MessageBoxExImage.Question) != MessageBoxExResult.Yes)
                    {
                        (sender as CheckBox).IsChecked = true;
                        return;
                    }
                }
            }

            // 最小値、最大値を持っていない、またははいを選択した場合
            ryoutanSetting[UiSettings.GetInstance().SelectedChanel] = 1;
            // Reached when no floating area touches an end, or every prompt was answered Yes.
            SetBothEndsAxis(1);
        }

        /// <summary>
        /// 両端広域の座番号を設定
        /// </summary>
        private void SetBothEndsAxis(byte setting)
        {
            // Maps the stored value to the view: 0 gives a checked box with Slider2.BothEnds
            // false, and any other value an unchecked box with BothEnds true. Setting IsChecked
            // raises Checked or Unchecked when the state changes, so this call can run those
            // handlers, including the prompt in checkboxBothEndsAxis_Unchecked.
            int ryoutanWarn = 0;
            if (setting != 0)
            {
                ryoutanWarn = 0;
            }
            else
            {
                ryoutanWarn = 1;
            }

            bool flg = ryoutanWarn == 1;
            if (flg)
            {
                Slider2.BothEnds = false;
            }
            else
            {
                Slider2.BothEnds = true;
            }

            checkboxBothEndsAxis.IsChecked = flg;

        }
        #endregion

        #region グラフ設定欄の表示切替
        private void Page_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A click anywhere on the page collapses the graph settings panel to its reduced form,
            // but only while the graph is shown.
            if (ShowGraphChk.IsChecked == true)
            {
                this.gridExpansionDisplay.Visibility = Visibility.Hidden;
                this.gridReductionDisplay.Visibility = Visibility.Visible;
            }
        }

        private void gridExpansionDisplay_MouseLeave(object sender, MouseEventArgs e)
        {
            if (ShowGraphChk.IsChecked == true)
            {
                this.gridExpansionDisplay.Visibility = Visibility.Hidden;
                this.gridReductionDisplay.Visibility = Visibility.Visible;
                // The time of leaving is kept so gridReductionDisplay_MouseEnter can ignore an
                // entry that follows right away.
                mouseLeftTime = DateTime.Now;
            }

        }

        private void gridReductionDisplay_MouseEnter(object sender, MouseEventArgs e)
        {
            // Re-expands only if more than 200 ms have passed since the pointer left the expanded
            // panel; an entry within that time, such as the pointer landing on the reduced grid as
            // it appears, leaves the panel reduced.
            if (200 < DateTime.Now.Subtract(mouseLeftTime).TotalMilliseconds)
            {
                this.gridExpansionDisplay.Visibility = Visibility.Visible;
                this.gridReductionDisplay.Visibility = Visibility.Hidden;
            }
        }
        #endregion
    }
}
