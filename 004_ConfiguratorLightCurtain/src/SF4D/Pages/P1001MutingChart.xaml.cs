using Common.Xml.LightCurtain;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Controls.CustomControl;
using Common;
using Common.Util;
using Common.Windows;
using SolveRex;
using Structure.Com;
using System.Windows.Shapes;
using System.Windows.Media.Effects;
using Dal;

namespace SF4D.Pages
{
    /// <summary>
    /// 動作解析 P1001MutingChart.xaml の相互作用ロジック
    /// </summary>
    public partial class P1001MutingChart : Page, IPage
    {
        #region Constants

        /// <summary>ミューティング入力時間（最小）NO側</summary>
        private const double MUTINGINPUTTIME_MIN_NO = 0.03;

        /// <summary>ミューティング入力時間（最小）NC側</summary>
        private const double MUTINGINPUTTIME_MIN_NC = 0;

        /// <summary>ミューティング入力時間（最大）</summary>
        private const double MUTINGINPUTTIME_MAX = 60;

        /// <summary>ミューティング入力時間（デフォルト）</summary>
        private const double INI_MUTINGINPUTTIME_MAX = 3;

        /// <summary>オーバーライド時間（最大）</summary>
        private const int OVERRIDETIME_MAX = 600;

        /// <summary>オーバーライド時間（最小）</summary>
        private const int OVERRIDETIME_MIN = 1;
        
        /// <summary>退出のみ時間（デフォルト）</summary>
        private const double INI_EXITONLYTIME = 4;

        /// <summary>退出のみ時間（最小）</summary>
        private const double EXITONLYTIME_MIN = .1;

        /// <summary>退出のみ時間（最大）</summary>
        private const double EXITONLYTIME_MAX = 4;

        /// <summary>最大時間項目（可否）(∞)</summary>
        private const string MAXIMTIME_INFINITY = "∞";

        /// <summary>最大時間項目（最大）</summary>
        private const int MAXIMTIME_MAX = 28800;

        /// <summary>最大時間項目（最小）</summary>
        private const int MAXIMTIME_MIN = 1;

        #endregion 定数宣言　

        #region イベント

        /// <summary>
        /// ページ表示要求イベント
        /// </summary>
        public event Action<Page> ShowPage;

        #endregion イベント

        #region プロパティ設定

        /// <summary>
        /// 行列オブジェクトのインスタンスを取得および設定します。
        /// </summary>
        public System.Windows.Media.Matrix Mat
        {
            // Mat forwards to mtrans.Matrix in both directions. Matrix is a value type, so the
            // getter hands back a copy, and a change takes effect only when a whole matrix is
            // assigned through the setter, as Page_Loaded does with MainWindow.Matrix.
            get
            {
                return this.mtrans.Matrix;
            }
            set
            {
                this.mtrans.Matrix = value;
            }
        }

        /// <summary>
        /// ミューティング情報を取得または設定します。
        /// </summary>
        public MutingInfo MutingInfo { get; set; }

        /// <summary>
        /// ケーブル情報を取得または設定します。
        /// </summary>
        public CableInfo CableInfo { get; set; }


        /// <summary>
        /// このページが変更されているかを参照します。
        /// </summary>
        public bool IsPageModified
        {
            // Reads the stable MutingInfo from SettingDataXml on every access and compares it with
            // the object being edited using ==; true means the two do not compare equal. What
            // counts as equal is decided by the == operator of MutingInfo. btnCancel_Click uses
            // this to decide whether to ask before leaving.
            get
            {
                return !(SettingDataXml.GetMutingInfo(SettingDataType.StableData) == MutingInfo);
            }
        }
        #endregion

        #region ブラシ
        /// <summary>ブラシ（赤）</summary>
        readonly SolidColorBrush RED = new SolidColorBrush(Color.FromArgb((byte)255, (byte)204, (byte)51, (byte)51));

        /// <summary>ブラシ（青）</summary>
        readonly SolidColorBrush LIGHT_BLUE = new SolidColorBrush(Color.FromArgb((byte)255, (byte)0, (byte)153, (byte)255));

        /// <summary>ブラシ（グレー）</summary>
        readonly SolidColorBrush GRAY = new SolidColorBrush(Color.FromArgb((byte)255, (byte)115, (byte)115, (byte)115));
        #endregion
        
        #region メンバ
        /// <summary>キーパッド</summary>
        NumericKeypad keypad;


        /// <summary>
        /// Input order the chart is currently drawn for. UpdateUi sets it from the channel's saved
        /// InputOrder, while the real-value buttons force AtoB or BtoA, so it can differ from the
        /// saved setting until UpdateUi runs again. slider_ValueChanged reads it to choose the red
        /// or light blue brush for the A and B labels.
        /// </summary>
        private Common.Xml.LightCurtain.MutingSetting.InputOrders currentDisplayInput = Common.Xml.LightCurtain.MutingSetting.InputOrders.AtoB;

        /// <summary>リアル値表示中である</summary>
        bool isVisibleRealValue = false;

        /// <summary>ノーマルチャートタイマー</summary>
        DispatcherTimer timerNormal;

        /// <summary>初期化済み</summary>
        bool initializeFlag = false;

        /// <summary>ドラッグ中</summary>
        bool isDrag = false;

        /// <summary>
        /// Last mouse position inside the drag canvas while a drag is active. It is refreshed on
        /// every MouseMove, so each move applies only the distance travelled since the previous
        /// event, not since the button was pressed.
        /// </summary>
        Point dragOffset;

        #endregion メンバ

        #region 初期化処理&終了処理
        /// <summary>
        /// P1001MutingChart クラスのコンストラクタ
        /// </summary>
        public P1001MutingChart()
        {
            // InitializeComponent must run first, because the lines after it use channelSelector,
            // which is created from the XAML.
            InitializeComponent();
            // While this flag is false, the next slider_ValueChanged call only sets it to true and
            // returns without drawing; every later call redraws the chart.
            this.initializeFlag = false;
            // The selector only chooses which channel is shown, not its configuration; picking a
            // channel raises SelectedChannelChanged, which is routed to ChannelSelectBtnClick.
            this.channelSelector.CanEdit = false;
            channelSelector.SelectedChannelChanged += new Action<int>(this.ChannelSelectBtnClick);
        }

        #endregion 初期化処理&終了処理

        #region メソッド

        /// <summary>
        /// 設定を保存します。
        /// </summary>
        public bool SaveSettingData()
        {
            // isSuccess is not changed after this line, so the method returns true once
            // SetMutingInfo has run and returned.
            bool isSuccess = true;

            // 保存
            SettingDataXml.SetMutingInfo(this.MutingInfo, SettingDataType.StableData);
            return isSuccess;
        }

        /// <summary>
        /// 画面の項目からミューティングモード取得
        /// </summary>
        /// <returns>ミューティングモード</returns>
        private Common.Xml.LightCurtain.MutingSetting.MutingModes GetMutingMode()
        {
            // Heiko is the result when no radio button inside gdModel is checked.
            Common.Xml.LightCurtain.MutingSetting.MutingModes model = Common.Xml.LightCurtain.MutingSetting.MutingModes.Heiko;
            // Walks the children of gdModel in order and stops at the first checked RadioButton;
            // children of other types are skipped by the type test.
            foreach (object item in this.gdModel.Children)
            {
                if (item is RadioButton && (bool)((RadioButton)item).IsChecked)
                {
                    // Each mode button's Tag holds the integer value of a MutingModes member, so
                    // the parsed Tag is cast straight to the enum; a Tag of "2", for example,
                    // yields the member whose value is 2. A Tag that is not an integer makes
                    // int.Parse throw.
                    int index = int.Parse(((RadioButton)item).Tag.ToString());
                    model = (Common.Xml.LightCurtain.MutingSetting.MutingModes)index;
                    break;
                }
            }

            return model;
        }

        /// <summary>
        /// 画面の項目からインプットオーダー取得
        /// </summary>
        /// <returns>インプットオーダー</returns>
        private Common.Xml.LightCurtain.MutingSetting.InputOrders GetInputOrder()
        {
            // The buttons are tested in a fixed order: Both first, then AtoB, and BtoA is returned
            // whenever neither of those is checked, including when no button is checked at all.
            if ((bool)btnInputBoth.IsChecked)
            {
                return Common.Xml.LightCurtain.MutingSetting.InputOrders.AorB;
            }
            else if ((bool)btnInputAtoB.IsChecked)
            {
                return Common.Xml.LightCurtain.MutingSetting.InputOrders.AtoB;
            }
            else
            {
                return Common.Xml.LightCurtain.MutingSetting.InputOrders.BtoA;
            }
        }

        /// <summary>
        /// 画面の項目から出力タイプ取得
        /// </summary>
        /// <returns>出力タイプ</returns>
        private Common.Xml.LightCurtain.MutingSetting.SensorTypes GetSensorType()
        {
            // Only the NO button is tested; any other state, including nothing checked, gives NC.
            if ((bool)btnSensorTypeNoNo.IsChecked)
            {
                return Common.Xml.LightCurtain.MutingSetting.SensorTypes.NO;
            }
            else
            {
                return Common.Xml.LightCurtain.MutingSetting.SensorTypes.NC;
            }
        }

        /// <summary>
        /// 画面の項目から断線検出取得
        /// </summary>
        /// <returns>断線検出</returns>
        private Common.Xml.LightCurtain.MutingInfo.BreakWireDetections GetBreakWireDetection()
        {
            // Enabled only when the check box is checked; unchecked gives Disabled.
            if ((bool)btnBreakWireDetectionEnabled.IsChecked)
            {
                return Common.Xml.LightCurtain.MutingInfo.BreakWireDetections.Enabled;
            }
            else
            {
                return Common.Xml.LightCurtain.MutingInfo.BreakWireDetections.Disabled;
            }
        }

        /// <summary>
        /// ミューティングモードとインプットオーダーを元に画面の表示を更新
        /// </summary>
        /// <param name="model">ミューティングモード</param>
        /// <param name="input">インプットオーダー</param>
        private void UpdateUiByMutingModeAndInputOrder(Common.Xml.LightCurtain.MutingSetting.MutingModes model, Common.Xml.LightCurtain.MutingSetting.InputOrders input)
        {
            // Initialize_Chart stops playback, unchecks the play button and moves the slider to
            // its minimum before any visibility changes, so a redraw never begins in the middle of
            // an animation. It uses timerNormal, which exists only after Page_Loaded has created
            // it.
            this.Initialize_Chart();

            // Default colours are line A red and line B light blue; the BtoA branches below swap
            // them.
            this.line_A.Stroke = RED;
            this.line_B.Stroke = LIGHT_BLUE;

            // work is made visible for every mode here and is hidden again only in the Up case.
            this.work.Visibility = System.Windows.Visibility.Visible;

            // Each case shows the chart canvas of one mode and collapses the others. canvasWork
            // carries the moving work shape for Heiko, Cross, Up and Leave, and
            // canvasWork_Handling replaces it for Handling. A mode value not listed leaves the
            // earlier visibility untouched.
            switch (model)
            {
                case Common.Xml.LightCurtain.MutingSetting.MutingModes.Heiko:

                    this.canLeaveOnlyTime.Visibility = System.Windows.Visibility.Collapsed;
                    this.canvasWork.Visibility = System.Windows.Visibility.Visible;
                    this.canvasWork_Handling.Visibility = System.Windows.Visibility.Collapsed;
                    this.canHeiko_A.Visibility = System.Windows.Visibility.Visible;
                    this.canCross.Visibility = System.Windows.Visibility.Collapsed;
                    this.canLeave.Visibility = System.Windows.Visibility.Collapsed;
                    this.canHandling.Visibility = System.Windows.Visibility.Collapsed;
                    this.canUp.Visibility = System.Windows.Visibility.Collapsed;
                    
                    // AorB shares the AtoB picture, so only BtoA swaps the label canvas, the line
                    // colours and the image.
                    if (input == Common.Xml.LightCurtain.MutingSetting.InputOrders.AorB || input == Common.Xml.LightCurtain.MutingSetting.InputOrders.AtoB)
                    {
                        this.canLblA.Visibility = System.Windows.Visibility.Visible;
                        this.canLblB.Visibility = System.Windows.Visibility.Collapsed;
                        this.HeikoImgAtoB.Visibility = System.Windows.Visibility.Visible;
                        this.HeikoImgBtoA.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    else if (input == Common.Xml.LightCurtain.MutingSetting.InputOrders.BtoA)
                    {
                        this.canLblA.Visibility = System.Windows.Visibility.Collapsed;
                        this.canLblB.Visibility = System.Windows.Visibility.Visible;
                        this.line_A.Stroke = LIGHT_BLUE;
                        this.line_B.Stroke = RED;
                        this.HeikoImgAtoB.Visibility = System.Windows.Visibility.Collapsed;
                        this.HeikoImgBtoA.Visibility = System.Windows.Visibility.Visible;
                    }
                    break;

                case Common.Xml.LightCurtain.MutingSetting.MutingModes.Cross:

                    this.canLeaveOnlyTime.Visibility = System.Windows.Visibility.Collapsed;
                    this.canvasWork.Visibility = System.Windows.Visibility.Visible;
                    this.canvasWork_Handling.Visibility = System.Windows.Visibility.Collapsed;
                    this.canHeiko_A.Visibility = System.Windows.Visibility.Collapsed;
                    this.canCross.Visibility = System.Windows.Visibility.Visible;
                    this.canLeave.Visibility = System.Windows.Visibility.Collapsed;
                    this.canHandling.Visibility = System.Windows.Visibility.Collapsed;
                    this.canUp.Visibility = System.Windows.Visibility.Collapsed;
                    // Restores the full width that slider_ValueChanged also uses outside the 70 to
                    // 370 band, since an earlier animation may have left a narrower width.
                    this.crossAxisA.Width = 282;
                    this.crossAxisB.Width = 282;

                    break;

                case Common.Xml.LightCurtain.MutingSetting.MutingModes.Up:

                    this.canLeaveOnlyTime.Visibility = System.Windows.Visibility.Collapsed;
                    this.canvasWork.Visibility = System.Windows.Visibility.Visible;
                    this.canvasWork_Handling.Visibility = System.Windows.Visibility.Collapsed;
                    this.canUp.Visibility = System.Windows.Visibility.Visible;
                    // In Up mode the work shape is not drawn; the animation instead turns the drop
                    // shadow of imgModelUp.
                    this.work.Visibility = System.Windows.Visibility.Collapsed;
                    this.canHeiko_A.Visibility = System.Windows.Visibility.Collapsed;
                    this.canCross.Visibility = System.Windows.Visibility.Collapsed;


                    
                    this.canLeave.Visibility = System.Windows.Visibility.Collapsed;
                    this.canHandling.Visibility = System.Windows.Visibility.Collapsed;

                    // Initial shadow: depth 5, opacity 0.4, direction 0. slider_ValueChanged later
                    // replaces it with a new shadow whose Direction follows the slider.
                    DropShadowEffect e = new DropShadowEffect { ShadowDepth = 5, Opacity = 0.4, Direction = 0 };
                    this.imgModelUp.Effect = e;
                    if (input == Common.Xml.LightCurtain.MutingSetting.InputOrders.AorB || input == Common.Xml.LightCurtain.MutingSetting.InputOrders.AtoB)
                    {
                        this.UpImgAtoB.Visibility = System.Windows.Visibility.Visible;
                        this.UpImgBtoA.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    else if (input == Common.Xml.LightCurtain.MutingSetting.InputOrders.BtoA)
                    {
                        this.UpImgAtoB.Visibility = System.Windows.Visibility.Collapsed;
                        this.UpImgBtoA.Visibility = System.Windows.Visibility.Visible;
                    }

                    break;

                // Handling uses its own canvas and shape, work_Handling, whose position
                // slider_ValueChanged computes separately, so canvasWork is collapsed.
                case Common.Xml.LightCurtain.MutingSetting.MutingModes.Handling:
                    this.canLeaveOnlyTime.Visibility = System.Windows.Visibility.Collapsed;
                    this.canvasWork.Visibility = System.Windows.Visibility.Collapsed;
                    this.canvasWork_Handling.Visibility = System.Windows.Visibility.Visible;
                    this.canHeiko_A.Visibility = System.Windows.Visibility.Collapsed;
                    this.canCross.Visibility = System.Windows.Visibility.Collapsed;
                    this.canLeave.Visibility = System.Windows.Visibility.Collapsed;
                    this.canHandling.Visibility = System.Windows.Visibility.Visible;
                    this.canUp.Visibility = System.Windows.Visibility.Collapsed;
                    break;

                case Common.Xml.LightCurtain.MutingSetting.MutingModes.Leave:

                    // Leave is the only mode that makes canLeaveOnlyTime visible. An AorB order
                    // matches neither inner branch below, so the Leave images keep their earlier
                    // visibility; UpdateUi disables the Both button in this mode.
                    this.canLeaveOnlyTime.Visibility = System.Windows.Visibility.Visible;
                    this.canvasWork.Visibility = System.Windows.Visibility.Visible;
                    this.canvasWork_Handling.Visibility = System.Windows.Visibility.Collapsed;
                    this.canHeiko_A.Visibility = System.Windows.Visibility.Collapsed;
                    this.canCross.Visibility = System.Windows.Visibility.Collapsed;
                    this.canLeave.Visibility = System.Windows.Visibility.Visible;
                    this.canHandling.Visibility = System.Windows.Visibility.Collapsed;
                    this.canUp.Visibility = System.Windows.Visibility.Collapsed;
                    if (input == Common.Xml.LightCurtain.MutingSetting.InputOrders.AtoB)
                    {
                        this.canLblA.Visibility = System.Windows.Visibility.Visible;
                        this.canLblB.Visibility = System.Windows.Visibility.Collapsed;
                        this.imgLeaveAtoB.Visibility = System.Windows.Visibility.Visible;
                        this.imgLeaveBtoA.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    else if (input == Common.Xml.LightCurtain.MutingSetting.InputOrders.BtoA)
                    {
                        this.canLblA.Visibility = System.Windows.Visibility.Collapsed;
                        this.canLblB.Visibility = System.Windows.Visibility.Visible;
                        this.imgLeaveAtoB.Visibility = System.Windows.Visibility.Collapsed;
                        this.imgLeaveBtoA.Visibility = System.Windows.Visibility.Visible;
                        this.line_A.Stroke = LIGHT_BLUE;
                        this.line_B.Stroke = RED;
                    }
                    break;
            }

            // This block runs after the switch for every mode and sets canLblA, canLblB and both
            // line colours last, so these values are the ones that remain. It also puts the on and
            // off labels into their idle state: for AorB and AtoB the off labels carry the colours
            // and the on labels are gray, for BtoA the on labels carry the colours and the off
            // labels are gray.
            if (input == Common.Xml.LightCurtain.MutingSetting.InputOrders.AorB || input == Common.Xml.LightCurtain.MutingSetting.InputOrders.AtoB)
            {
                this.canLblA.Visibility = System.Windows.Visibility.Visible;
                this.canLblB.Visibility = System.Windows.Visibility.Collapsed;
                this.lbl_onA.Fill = GRAY;
                this.lbl_onB.Fill = GRAY;
                this.lbl_offA.Fill = RED;
                this.lbl_offB.Fill = LIGHT_BLUE;
                this.line_A.Stroke = RED;
                this.line_B.Stroke = LIGHT_BLUE;
            }
            else
            {
                this.canLblA.Visibility = System.Windows.Visibility.Collapsed;
                this.canLblB.Visibility = System.Windows.Visibility.Visible;
                this.lbl_onA.Fill = LIGHT_BLUE;
                this.lbl_onB.Fill = RED;
                this.lbl_offA.Fill = GRAY;
                this.lbl_offB.Fill = GRAY;
                this.line_A.Stroke = LIGHT_BLUE;
                this.line_B.Stroke = RED;
            }

            // Returns to the plain chart: every arrow canvas is shown, and the clear button and
            // every real-value time canvas are hidden. The real-value handlers call this method
            // first and then show again the one time canvas they fill.
            this.canHeikoArrow.Visibility = System.Windows.Visibility.Visible;
            this.canCrossArrow.Visibility = System.Windows.Visibility.Visible;
            this.canUpArrow.Visibility = System.Windows.Visibility.Visible;
            this.canHandlingArrow.Visibility = System.Windows.Visibility.Visible;
            this.canLeaveArrow.Visibility = System.Windows.Visibility.Visible;
            this.btnScanClear.Visibility = System.Windows.Visibility.Collapsed;
            this.canHeikoTime.Visibility = System.Windows.Visibility.Collapsed;
            this.canCrossTime.Visibility = System.Windows.Visibility.Collapsed;
            this.canUpTime.Visibility = System.Windows.Visibility.Collapsed;
            this.canHandlingTime.Visibility = System.Windows.Visibility.Collapsed;
            this.canLeaveTime.Visibility = System.Windows.Visibility.Collapsed;
        }


        /// <summary>
        /// RealValue表示時のTag指定のLabelのContentを更新
        /// </summary>
        /// <returns>表示用文字列</returns>
        private string TimeTransformation(double milli)
        {
            // ミリ秒から秒に変換、表示桁数は小数点第3位まで
            string result = (milli / 1000).ToString("0.###") + "s";

            // Takes milliseconds and returns seconds with up to three decimals and an "s" suffix:
            // 1234 gives "1.234s", 1500 gives "1.5s" and 0 gives "0s". The "0.###" format drops
            // trailing zeros, and the decimal separator follows the current culture.
            return result;
        }

        /// <summary>
        /// 各センサーの設定状態を画面に反映
        /// </summary>
        private void UpdateUi()
        {
            // Every read below goes through Settings[UiSettings.GetInstance().SelectedChanel], so
            // the selected channel must be a valid index into Settings before UpdateUi runs. This
            // switch checks the mode button and enables only the options the mode allows: Up and
            // Leave disable the Both input order, and Handling disables the NO sensor type.
            switch (this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].MutingMode)
            {
                case Common.Xml.LightCurtain.MutingSetting.MutingModes.Heiko:
                    this.btnModel_Heiko.IsChecked = true;
                    this.btnInputBoth.IsEnabled = true;
                    this.btnInputAtoB.IsEnabled = true;
                    this.btnInputBtoA.IsEnabled = true;
                    this.btnSensorTypeNoNo.IsEnabled = true;
                    this.btnSensorTypeNoNc.IsEnabled = true;
                    break;
                case Common.Xml.LightCurtain.MutingSetting.MutingModes.Cross:
                    this.btnModel_Cross.IsChecked = true;
                    this.btnInputBoth.IsEnabled = true;
                    this.btnInputAtoB.IsEnabled = true;
                    this.btnInputBtoA.IsEnabled = true;
                    this.btnSensorTypeNoNo.IsEnabled = true;
                    this.btnSensorTypeNoNc.IsEnabled = true;
                    break;
                case Common.Xml.LightCurtain.MutingSetting.MutingModes.Up:
                    this.btnModel_Up.IsChecked = true;
                    this.btnInputBoth.IsEnabled = false;
                    this.btnInputAtoB.IsEnabled = true;
                    this.btnInputBtoA.IsEnabled = true;
                    this.btnSensorTypeNoNo.IsEnabled = true;
                    this.btnSensorTypeNoNc.IsEnabled = true;
                    break;
                case Common.Xml.LightCurtain.MutingSetting.MutingModes.Handling:
                    this.btnModel_Handling.IsChecked = true;
                    this.btnInputBoth.IsEnabled = true;
                    this.btnInputAtoB.IsEnabled = true;
                    this.btnInputBtoA.IsEnabled = true;
                    this.btnSensorTypeNoNo.IsEnabled = false;
                    this.btnSensorTypeNoNc.IsEnabled = true;
                    break;
                case Common.Xml.LightCurtain.MutingSetting.MutingModes.Leave:
                    this.btnModel_Leave.IsChecked = true;
                    this.btnInputBoth.IsEnabled = false;
                    this.btnInputAtoB.IsEnabled = true;
                    this.btnInputBtoA.IsEnabled = true;
                    this.btnSensorTypeNoNo.IsEnabled = true;
                    this.btnSensorTypeNoNc.IsEnabled = true;
                    break;
            }

            // 最大時間
            var turn = this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].MutingMaxTime;
            // ushort.MaxValue (65535) in MutingMaxTime means no limit; it is shown as the infinity
            // sign with the limit box unchecked.
            if (turn == ushort.MaxValue)
            {
                // Changing IsChecked raises limitMutingMaxTime_Unchecked, which writes
                // ushort.MaxValue again, the same value already stored.
                this.limitMutingMaxTime.IsChecked = false;

                this.txtMutingMaxTime.Text = MAXIMTIME_INFINITY;
            }
            else
            {
                // If the box was unchecked before, this assignment raises
                // limitMutingMaxTime_Checked, which overwrites MutingMaxTime with 7200 and the
                // text with "7200".
                this.limitMutingMaxTime.IsChecked = true;
                this.txtMutingMaxTime.Text = turn.ToString();
                // Writing turn back undoes the 7200 stored by the Checked handler, just as the
                // text assignment before it restores the box; a stored 300 therefore stays 300
                // both on screen and in the setting.
                this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].MutingMaxTime = turn;
            }

            // 退出のみ
            this.txtExitOnlyTime.Text = this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].ExitOnlyTime.ToString();

            // インプットオーダー
            this.btnInputAtoB.IsChecked = this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].InputOrder == Common.Xml.LightCurtain.MutingSetting.InputOrders.AtoB;
            this.btnInputBtoA.IsChecked = this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].InputOrder == Common.Xml.LightCurtain.MutingSetting.InputOrders.BtoA;
            this.btnInputBoth.IsChecked = this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].InputOrder == Common.Xml.LightCurtain.MutingSetting.InputOrders.AorB;
            // The chart follows the saved order again, which ends any order forced by
            // btnGetRealValueAtoB_Click or btnGetRealValueBtoA_Click.
            this.currentDisplayInput = this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].InputOrder;

            // Only the real-value buttons that match the saved order are shown; AorB shows both
            // directions.
            switch (this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].InputOrder)
            {
                case Common.Xml.LightCurtain.MutingSetting.InputOrders.AorB:
                    this.btnGetRealValueAtoB.Visibility = System.Windows.Visibility.Visible;
                    this.btnGetRealValueBtoA.Visibility = System.Windows.Visibility.Visible;
                    break;
                case Common.Xml.LightCurtain.MutingSetting.InputOrders.AtoB:
                    this.btnGetRealValueAtoB.Visibility = System.Windows.Visibility.Visible;
                    this.btnGetRealValueBtoA.Visibility = System.Windows.Visibility.Collapsed;
                    break;
                case Common.Xml.LightCurtain.MutingSetting.InputOrders.BtoA:
                    this.btnGetRealValueAtoB.Visibility = System.Windows.Visibility.Collapsed;
                    this.btnGetRealValueBtoA.Visibility = System.Windows.Visibility.Visible;
                    break;
            }

            // センサータイプ
            this.btnSensorTypeNoNo.IsChecked = this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].SensorType == Common.Xml.LightCurtain.MutingSetting.SensorTypes.NO;
            // Exactly one sensor-type button is checked, because SensorType is either NO or NC.
            this.btnSensorTypeNoNc.IsChecked = this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].SensorType == Common.Xml.LightCurtain.MutingSetting.SensorTypes.NC;

            // ミューティング入力時間
            this.txtMutingInputTimeMin.Text = this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].MutingInputTimeMin.ToString();
            // The input times are shown with the default double formatting, so a stored 0.03
            // appears as "0.03" and 3 as "3".
            this.txtMutingInputTimeMax.Text = this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].MutingInputTimeMax.ToString();

            // 断線検出
            this.btnBreakWireDetectionEnabled.IsChecked = (this.MutingInfo.BreakWireDetection == MutingInfo.BreakWireDetections.Enabled);

            // ミューティングオーバーライド
            this.useOverrideCheckBox.IsChecked = (this.MutingInfo.OverrideSetting == MutingInfo.OverrideSettings.Enabled);
            // The break-wire and override check boxes set just above raise their Checked or
            // Unchecked handlers when their state changes; those handlers write back the same
            // BreakWireDetection and OverrideSetting values that were read, so the refresh leaves
            // the settings unchanged.
            this.txtOverrideTime.Text = this.MutingInfo.OverrideTime.ToString();

            #region チャート描画・更新

            // Redraws the chart for the saved mode and order; this also stops playback and hides
            // any real-value times.
            this.UpdateUiByMutingModeAndInputOrder(this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].MutingMode, this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].InputOrder);

            // Initialize_Chart has already put the slider at its minimum, so this assignment does
            // not change the value and WPF raises no ValueChanged; the direct call that follows
            // forces the lines and labels to be redrawn for the new mode.
            this.slider.Value = this.slider.Minimum;
            slider_ValueChanged(this.slider, new RoutedPropertyChangedEventArgs<double>(this.slider.Value, this.slider.Value));

            // Binds work's Canvas.Left to the slider value so the work shape moves with the
            // slider; each UpdateUi call replaces the previous binding with a new one.
            Binding fmgridWorkBinding = new Binding();
            fmgridWorkBinding.Source = this.slider;
            fmgridWorkBinding.Path = new PropertyPath(Slider.ValueProperty);
            this.work.SetBinding(Canvas.LeftProperty, fmgridWorkBinding);

            #endregion チャート描画・更新
        }

        /// <summary>
        /// チャートの初期化
        /// </summary>
        private void Initialize_Chart()
        {
            // timerNormal is created in Page_Loaded and set to null in Page_Unloaded, so this
            // method is meant to run between those two events.
            timerNormal.Stop();
            btnPlayback.IsChecked = false;
            slider.Value = this.slider.Minimum;
        }

        #endregion メソッド

        #region イベントハンドラ

        #region ページイベント

        /// <summary>
        /// ページ「Loaded」イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // 行列(このタイミングでしか取得できない)
            this.Mat = MainWindow.Matrix;
            
            // ノーマルタイマー
            timerNormal = new DispatcherTimer(DispatcherPriority.Normal);
            // The timer is created before UpdateUi runs, because UpdateUi reaches
            // Initialize_Chart, which stops it. Each tick advances the slider by one unit, so at
            // the nominal 10 ms interval playback covers about 100 slider units per second.
            timerNormal.Interval = new TimeSpan(0, 0, 0, 0, 10);
            timerNormal.Tick += new EventHandler(this.Timer_TickNormal);

            // キーパッド表示用
            keypad = new NumericKeypad();
            // OK on the keypad runs Keypad_Click_OK, which raises LostFocus on the target text
            // box, so keypad entry goes through the same validation as typed entry.
            keypad.ClickOK += new EventHandler(this.Keypad_Click_OK);
            keypad.ColorBackground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)51, (byte)51, (byte)51));
            keypad.ColorForeground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)250, (byte)250, (byte)250));
            keypad.ColorMouseEnter = new SolidColorBrush(Color.FromArgb((byte)255, (byte)51, (byte)102, (byte)153));
            keypad.Width = 240;
            keypad.Height = 240;
            // Negative values are never entered through the keypad; the decimal key is switched
            // per text box in TextBox_TouchUp and TextBox_PreviewMouseDown.
            keypad.IsNegateEnabled = false;

            // MutingInfo and CableInfo are loaded from stable data only when the caller has not
            // already set them, so a caller that hands over an edited MutingInfo keeps its unsaved
            // changes.
            if (this.MutingInfo == null)
            {
                this.MutingInfo = SettingDataXml.GetMutingInfo(SettingDataType.StableData);
            }

            if (this.CableInfo == null)
            {
                this.CableInfo = SettingDataXml.GetCableInfo(SettingDataType.StableData);
            }

            // 表示更新
            this.UpdateUi();

            // チャネルセレクタ
            this.channelSelector.ConfigSettings = SettingDataXml.GetConfigInfo(SettingDataType.StableData).Settings;
            // The selected channel comes from the shared UiSettings instance, so the page opens on
            // the channel chosen last.
            this.channelSelector.SelectedChannel = UiSettings.GetInstance().SelectedChanel;

            // フォーカス処理
            btnCancel.Focus();
        }

        /// <summary>
        /// ページ「Unload」イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            // Stops the timer, detaches the tick handler and drops the timer. Removing with a new
            // delegate works because delegates for the same method and target compare equal.
            // Page_Loaded creates a fresh timer and keypad if the page is loaded again.
            this.timerNormal.Stop();
            this.timerNormal.Tick -= new EventHandler(this.Timer_TickNormal);
            this.timerNormal = null;
            // Only the ClickOK subscription is removed; the keypad object itself stays in the
            // field until Page_Loaded replaces it.
            keypad.ClickOK -= new EventHandler(this.Keypad_Click_OK);
        }

        #endregion ページイベント

        #region ChannelSelectedボタン

        /// <summary>
        /// ChannelSelected ボタン「Click」イベントハンドラ
        /// </summary>
        /// <param name="ch">選択されたチャネル</param>
        private void ChannelSelectBtnClick(int ch)
        {
            // The choice is stored in the shared UiSettings, so every handler that indexes
            // Settings by SelectedChanel now works on the new channel, and UpdateUi reloads all
            // controls from that channel's MutingSetting.
            UiSettings.GetInstance().SelectedChanel = ch;
            this.UpdateUi();
        }

        #endregion ChannelSelectボタン

        #region ミューティング入力時間取得ボタン

        /// <summary>
        /// ミューティング入力時間取得 ボタン「Click」イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void btnScanClear_Click(object sender, RoutedEventArgs e)
        {
            // Returns the chart from real-value display to the arrow view by hiding the clicked
            // button and every time canvas. isVisibleRealValue and currentDisplayInput are left as
            // they are until the next UpdateUi call or playback start.
            Button btnScanClear = sender as Button;
            btnScanClear.Visibility = System.Windows.Visibility.Collapsed;
            this.canHeikoArrow.Visibility = System.Windows.Visibility.Visible;
            this.canCrossArrow.Visibility = System.Windows.Visibility.Visible;
            this.canUpArrow.Visibility = System.Windows.Visibility.Visible;
            this.canHandlingArrow.Visibility = System.Windows.Visibility.Visible;
            this.canLeaveArrow.Visibility = System.Windows.Visibility.Visible;
            this.canHeikoTime.Visibility = System.Windows.Visibility.Collapsed;
            this.canCrossTime.Visibility = System.Windows.Visibility.Collapsed;
            this.canUpTime.Visibility = System.Windows.Visibility.Collapsed;
            this.canHandlingTime.Visibility = System.Windows.Visibility.Collapsed;
            this.canLeaveTime.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// ミューティング入力取得 Ａーーー＞Ｂ ボタン「Click」イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void btnGetRealValueAtoB_Click(object sender, RoutedEventArgs e)
        {
            #region 排他チェック

            // チャネル数がチェック
            if (!LightCurtainMem.IsConnected())
            {
                // Three checks run in order, each showing its own message and returning: a
                // connection must exist, the light curtain must accept a transmission, and it must
                // not be locked out. Only after all three pass is the device read.
                MessageBoxEx.Show(Common.Properties.Resources.MM1001_04_00020, MessageBoxExButton.OK, MessageBoxExImage.Error);
                return;
            }

            // 送信可能?/通信しているか?
            if (!LightCurtainMem.CanTransmit(SendTarget.LightCurtain))
            {
                MessageBoxEx.Show(Common.Properties.Resources.MM1001_01_00010, MessageBoxExButton.OK, MessageBoxExImage.Information);
                return;
            }

            // ロックアウトしているか?
            if (LightCurtainMem.IsLockout())
            {
                MessageBoxEx.Show(Common.Properties.Resources.MM0000_04_00070, MessageBoxExButton.OK, MessageBoxExImage.Error);
                return;
            }
            
            Struct0x0E readData = null;
            // RunIndeterminateProgressSync runs the read while a progress window is shown and
            // returns its boolean result; readData is filled through the captured out variable and
            // is used below only when that result is true.
            var ret = Common.Windows.ProgressWindow.RunIndeterminateProgressSync(() =>
            {
                return SendStructUtil.GetStruct0x0E(out readData);
            });
            // On a failed read an error message is shown and the chart is left as it was.
            if (!ret)
            {
                MessageBoxEx.Show(Common.Properties.Resources.MM1001_04_00010, MessageBoxExButton.OK, MessageBoxExImage.Error);
            }
            else
            {
                #endregion 排他チェック

                // The chart switches to the AtoB picture whatever the saved order is, so
                // currentDisplayInput and the saved InputOrder can differ until UpdateUi runs
                // again.
                this.currentDisplayInput = Common.Xml.LightCurtain.MutingSetting.InputOrders.AtoB;
                // This redraw hides every time canvas, so it has to come before the current mode's
                // time canvas is shown below.
                this.UpdateUiByMutingModeAndInputOrder(this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].MutingMode, this.currentDisplayInput);

                // Tells Click_PlayButton that real values are on screen, so starting playback
                // first restores the saved view.
                this.isVisibleRealValue = true;

                #region Slider(グラフ表示更新)
                // Setting the minimum may leave the value unchanged, so slider_ValueChanged is
                // called directly to redraw the labels with the colours of the new order.
                this.slider.Value = this.slider.Minimum;
                slider_ValueChanged(this.slider, new RoutedPropertyChangedEventArgs<double>(this.slider.Value, this.slider.Value));

                #endregion

                // クリアボタンの表示
                this.btnScanClear.Visibility = System.Windows.Visibility.Visible;

                // 現在のチャートのキャンバスを取得
                Canvas present_canvas = new Canvas();
                // Picks the time canvas of the current mode, hides that mode's arrow canvas and
                // shows the time canvas. The empty Canvas created above is the fallback: for a
                // mode not listed, the loop below has no children and changes nothing.
                switch (this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].MutingMode)
                {
                    case Common.Xml.LightCurtain.MutingSetting.MutingModes.Heiko:
                        present_canvas = this.canHeikoTime;
                        this.canHeikoArrow.Visibility = System.Windows.Visibility.Collapsed;
                        this.canHeikoTime.Visibility = System.Windows.Visibility.Visible;
                        break;
                    case Common.Xml.LightCurtain.MutingSetting.MutingModes.Cross:
                        present_canvas = this.canCrossTime;
                        this.canCrossArrow.Visibility = System.Windows.Visibility.Collapsed;
                        this.canCrossTime.Visibility = System.Windows.Visibility.Visible;
                        break;
                    case Common.Xml.LightCurtain.MutingSetting.MutingModes.Up:
                        present_canvas = this.canUpTime;
                        this.canUpArrow.Visibility = System.Windows.Visibility.Collapsed;
                        this.canUpTime.Visibility = System.Windows.Visibility.Visible;
                        break;
                    case Common.Xml.LightCurtain.MutingSetting.MutingModes.Handling:
                        present_canvas = this.canHandlingTime;
                        this.canHandlingArrow.Visibility = System.Windows.Visibility.Collapsed;
                        this.canHandlingTime.Visibility = System.Windows.Visibility.Visible;
                        break;
                    case Common.Xml.LightCurtain.MutingSetting.MutingModes.Leave:
                        present_canvas = this.canLeaveTime;
                        this.canLeaveArrow.Visibility = System.Windows.Visibility.Collapsed;
                        this.canLeaveTime.Visibility = System.Windows.Visibility.Visible;
                        break;
                }
                // 表示変更
                foreach (object item in present_canvas.Children)
                {
                    // Only Label children that carry a Tag are filled. Each recognised Tag selects
                    // one Struct0x0E field, converted from milliseconds by TimeTransformation, and
                    // a label with any other Tag ends up with an empty string.
                    if (item is Label == false)
                    {
                        continue;
                    }
                    Label label = (Label)item;

                    // tag設定箇所以外は飛ばす
                    if (label.Tag == null) continue;

                    // tag取得
                    string tag = label.Tag.ToString();

                    // 実体をいれる変数
                    string content = string.Empty;

                    // 値入れ
                    if (tag.CompareTo("OnZikan") == 0)
                    {
                        // For the NO sensor type the plain field is used and for NC the field
                        // ending in 2; the same split holds for every tag below.
                        if (this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].SensorType == Common.Xml.LightCurtain.MutingSetting.SensorTypes.NO)
                        {
                            content = TimeTransformation(readData.MuteAON2MuteBON);
                        }
                        else
                        {
                            content = TimeTransformation(readData.MuteAON2MuteBON2);
                        }
                    }
                    if (tag.CompareTo("OnbSyako") == 0)
                    {
                        if (this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].SensorType == Common.Xml.LightCurtain.MutingSetting.SensorTypes.NO)
                        {
                            content = TimeTransformation(readData.MuteBON2LCShako);
                        }
                        else
                        {
                            content = TimeTransformation(readData.MuteBON2LCShako2);
                        }
                    }
                    if (tag.CompareTo("OffZikan") == 0)
                    {
                        if (this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].SensorType == Common.Xml.LightCurtain.MutingSetting.SensorTypes.NO)
                        {
                            content = TimeTransformation(readData.MuteBON2MuteAOff);
                        }
                        else
                        {
                            content = TimeTransformation(readData.MuteBON2MuteAOff2);
                        }
                    }
                    if (tag.CompareTo("Syako") == 0)
                    {
                        // Syako reads a different field in Leave mode than in the other modes;
                        // outside Leave it is LCShako2LCNyuko, which the BtoA handler uses as
                        // well.
                        if (MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].MutingMode == Common.Xml.LightCurtain.MutingSetting.MutingModes.Leave)
                        {
                            if (this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].SensorType == Common.Xml.LightCurtain.MutingSetting.SensorTypes.NO)
                            {
                                content = TimeTransformation(readData.LCShako2MuteAOff);
                            }
                            else
                            {
                                content = TimeTransformation(readData.LCShako2MuteAOff2);
                            }
                        }
                        else
                        {
                            content = TimeTransformation(readData.LCShako2LCNyuko);
                        }
                    }
                    // The Leave tag is filled only in Leave mode; in the other modes a label with
                    // that tag gets an empty string.
                    if (this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].MutingMode == Common.Xml.LightCurtain.MutingSetting.MutingModes.Leave)
                    {
                        if (tag.CompareTo("Leave") == 0)
                        {
                            if (this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].SensorType == Common.Xml.LightCurtain.MutingSetting.SensorTypes.NO)
                            {
                                content = TimeTransformation(readData.MuteAOff2LCNyuko);
                            }
                            else
                            {
                                content = TimeTransformation(readData.MuteAOff2LCNyuko2);
                            }
                        }
                    }
                    // Every tagged label is overwritten on each read, so values from an earlier
                    // read never remain.
                    label.Content = content;
                }
            }
        }

        /// <summary>
        /// ミューティング入力取得 Ｂーーー＞Ａ ボタン「Click」イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void btnGetRealValueBtoA_Click(object sender, RoutedEventArgs e)
        {
            #region 排他チェック

            // チャネル数がチェック
            if (!LightCurtainMem.IsConnected())
            {
                // Same checks, messages and flow as btnGetRealValueAtoB_Click, with A and B
                // swapped in the field choice: each tag reads the B-first counterpart of the field
                // used in the AtoB view.
                MessageBoxEx.Show(Common.Properties.Resources.MM1001_04_00020, MessageBoxExButton.OK, MessageBoxExImage.Error);
                return;
            }

            // 送信可能?/通信しているか?
            if (!LightCurtainMem.CanTransmit(SendTarget.LightCurtain))
            {
                MessageBoxEx.Show(Common.Properties.Resources.MM1001_01_00010, MessageBoxExButton.OK, MessageBoxExImage.Information);
                return;
            }

            // ロックアウトしているか?
            if (LightCurtainMem.IsLockout())
            {
                MessageBoxEx.Show(Common.Properties.Resources.MM0000_04_00070, MessageBoxExButton.OK, MessageBoxExImage.Error);
                return;
            }

            Struct0x0E readData = null;
            // The same synchronous progress read as in the AtoB handler; readData is used only
            // after a successful result.
            var ret = Common.Windows.ProgressWindow.RunIndeterminateProgressSync(() =>
            {
                return SendStructUtil.GetStruct0x0E(out readData);
            });
            if (!ret)
            {
                MessageBoxEx.Show(Common.Properties.Resources.MM1001_04_00010, MessageBoxExButton.OK, MessageBoxExImage.Error);
            }
            else
            {
                #endregion 排他チェック

                // Forces the BtoA picture, which swaps the line and label colours through
                // UpdateUiByMutingModeAndInputOrder and slider_ValueChanged.
                this.currentDisplayInput = Common.Xml.LightCurtain.MutingSetting.InputOrders.BtoA;
                this.UpdateUiByMutingModeAndInputOrder(this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].MutingMode, this.currentDisplayInput);

                // Playback started while this flag is set first restores the saved view.
                this.isVisibleRealValue = true;

                #region Slider(グラフ表示更新)
                this.slider.Value = this.slider.Minimum;
                // Called directly because moving the slider to a minimum it already has raises no
                // ValueChanged.
                slider_ValueChanged(this.slider, new RoutedPropertyChangedEventArgs<double>(this.slider.Value, this.slider.Value));

                // クリアボタンの表示
                this.btnScanClear.Visibility = System.Windows.Visibility.Visible;

                #endregion

                // 現在のチャートのキャンバスを取得
                Canvas present_canvas = new Canvas();
                // Same mode-to-canvas choice and empty-canvas fallback as in the AtoB handler.
                switch (this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].MutingMode)
                {
                    case Common.Xml.LightCurtain.MutingSetting.MutingModes.Heiko:
                        present_canvas = this.canHeikoTime;
                        this.canHeikoArrow.Visibility = System.Windows.Visibility.Collapsed;
                        this.canHeikoTime.Visibility = System.Windows.Visibility.Visible;
                        break;
                    case Common.Xml.LightCurtain.MutingSetting.MutingModes.Cross:
                        present_canvas = this.canCrossTime;
                        this.canCrossArrow.Visibility = System.Windows.Visibility.Collapsed;
                        this.canCrossTime.Visibility = System.Windows.Visibility.Visible;
                        break;
                    case Common.Xml.LightCurtain.MutingSetting.MutingModes.Up:
                        present_canvas = this.canUpTime;
                        this.canUpArrow.Visibility = System.Windows.Visibility.Collapsed;
                        this.canUpTime.Visibility = System.Windows.Visibility.Visible;
                        break;
                    case Common.Xml.LightCurtain.MutingSetting.MutingModes.Handling:
                        present_canvas = this.canHandlingTime;
                        this.canHandlingArrow.Visibility = System.Windows.Visibility.Collapsed;
                        this.canHandlingTime.Visibility = System.Windows.Visibility.Visible;
                        break;
                    case Common.Xml.LightCurtain.MutingSetting.MutingModes.Leave:
                        present_canvas = this.canLeaveTime;
                        this.canLeaveArrow.Visibility = System.Windows.Visibility.Collapsed;
                        this.canLeaveTime.Visibility = System.Windows.Visibility.Visible;
                        break;
                }
                // 表示変更
                foreach (object item in present_canvas.Children)
                {
                    if (item is Label == false)
                    {
                        continue;
                    }
                    Label label = (Label)item;

                    // tag設定箇所以外は飛ばす
                    if (label.Tag == null) continue;

                    string tag = label.Tag.ToString();
                    string content = string.Empty;

                    // 値入れ
                    if (tag.CompareTo("OnZikan") == 0)
                    {
                        // NO uses the plain field and NC the field ending in 2, as in the AtoB
                        // handler.
                        if (this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].SensorType == Common.Xml.LightCurtain.MutingSetting.SensorTypes.NO)
                        {
                            content = TimeTransformation(readData.MuteBON2MuteAON);
                        }
                        else
                        {
                            content = TimeTransformation(readData.MuteBON2MuteAON2);
                        }
                    }
                    if (tag.CompareTo("OnbSyako") == 0)
                    {
                        if (this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].SensorType == Common.Xml.LightCurtain.MutingSetting.SensorTypes.NO)
                        {
                            content = TimeTransformation(readData.MuteAON2LCShako);
                        }
                        else
                        {
                            content = TimeTransformation(readData.MuteAON2LCShako2);
                        }
                    }
                    if (tag.CompareTo("OffZikan") == 0)
                    {
                        if (this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].SensorType == Common.Xml.LightCurtain.MutingSetting.SensorTypes.NO)
                        {
                            content = TimeTransformation(readData.MuteAON2MuteBOff);
                        }
                        else
                        {
                            content = TimeTransformation(readData.MuteAON2MuteBOff2);
                        }
                    }
                    // In Leave mode the B-side field is read; in the other modes the same
                    // LCShako2LCNyuko value as in the AtoB view is shown.
                    if (tag.CompareTo("Syako") == 0)
                    {
                        if (this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].MutingMode == Common.Xml.LightCurtain.MutingSetting.MutingModes.Leave)
                        {
                            if (this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].SensorType == Common.Xml.LightCurtain.MutingSetting.SensorTypes.NO)
                            {
                                content = TimeTransformation(readData.LCShako2MuteBOff);
                            }
                            else
                            {
                                content = TimeTransformation(readData.LCShako2MuteBOff2);
                            }
                        }
                        else
                        {
                            content = TimeTransformation(readData.LCShako2LCNyuko);
                        }
                    }
                    // The Leave tag is filled only in Leave mode; elsewhere it gets an empty
                    // string.
                    if (this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].MutingMode == Common.Xml.LightCurtain.MutingSetting.MutingModes.Leave)
                    {
                        if (tag.CompareTo("Leave") == 0)
                        {
                            if (this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].SensorType == Common.Xml.LightCurtain.MutingSetting.SensorTypes.NO)
                            {
                                content = TimeTransformation(readData.MuteBOff2LCNyuko);
                            }
                            else
                            {
                                content = TimeTransformation(readData.MuteBOff2LCNyuko2);
                            }
                        }
                    }
                    // Each tagged label is overwritten, so no value from an earlier read survives.
                    label.Content = content;
                }
            }
        }

        /// <summary>
        /// ミューティング入力取得画面へ遷移 ボタン「Click」イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void btnScan_Click(object sender, RoutedEventArgs e)
        {
            // 何もしない
        }

        /// <summary>
        /// ミューティング入力時間を規定値に変更 ボタン「Click」イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void btnHyojun_Click(object sender, RoutedEventArgs e)
        {
            // Restores the default input time range for the current sensor type: NO gets a minimum
            // of 0.03 and NC a minimum of 0, both with a maximum of 3. UpdateUi then shows the new
            // numbers and redraws the chart.
            if (this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].SensorType == Common.Xml.LightCurtain.MutingSetting.SensorTypes.NO)
            {
                this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].MutingInputTimeMin = MUTINGINPUTTIME_MIN_NO;
                this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].MutingInputTimeMax = INI_MUTINGINPUTTIME_MAX;
            }
            else
            {
                this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].MutingInputTimeMin = MUTINGINPUTTIME_MIN_NC;
                this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].MutingInputTimeMax = INI_MUTINGINPUTTIME_MAX;
            }
            this.UpdateUi();
        }
        #endregion 入力取得

        /// <summary>
        /// ページ切り替え ボタン「Click」イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void PageTabClick(object sender, RoutedEventArgs e)
        {
            // The next page receives the same MutingInfo object instead of reloading it, so
            // unsaved edits carry over to it.
            P1002MutingArea chart = new P1002MutingArea();

            chart.MutingInfo = this.MutingInfo;
            // Navigation happens through the ShowPage event, raised with the new page.
            this.ShowPage(chart);
        }

        #region モデルイベントハンドラ

        /// <summary>
        /// モデル ボタン「Click」イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void btnModel_Click(object sender, RoutedEventArgs e)
        {
            // The sender's Tag is parsed as the integer value of a MutingModes member and stored
            // for the selected channel first, so the switch below reads the new mode.
            this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].MutingMode = (Common.Xml.LightCurtain.MutingSetting.MutingModes)int.Parse((sender as RadioButton).Tag.ToString());
            
            // Each mode resets input order, sensor type and minimum input time to its defaults. Up
            // and Leave start at AtoB because UpdateUi disables Both for them, and Handling starts
            // at NC with a minimum of 0 because UpdateUi disables NO for it. The maximum input
            // time is left as it was.
            switch ((Common.Xml.LightCurtain.MutingSetting.MutingModes)this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].MutingMode)
            {
                case Common.Xml.LightCurtain.MutingSetting.MutingModes.Heiko:
                    this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].InputOrder = Common.Xml.LightCurtain.MutingSetting.InputOrders.AorB;
                    this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].SensorType = Common.Xml.LightCurtain.MutingSetting.SensorTypes.NO;
                    this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].MutingInputTimeMin = MUTINGINPUTTIME_MIN_NO;
                    break;
                case Common.Xml.LightCurtain.MutingSetting.MutingModes.Cross:
                    this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].InputOrder = Common.Xml.LightCurtain.MutingSetting.InputOrders.AorB;
                    this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].SensorType = Common.Xml.LightCurtain.MutingSetting.SensorTypes.NO;
                    this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].MutingInputTimeMin = MUTINGINPUTTIME_MIN_NO;
                    break;
                case Common.Xml.LightCurtain.MutingSetting.MutingModes.Up:
                    this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].InputOrder = Common.Xml.LightCurtain.MutingSetting.InputOrders.AtoB;
                    this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].SensorType = Common.Xml.LightCurtain.MutingSetting.SensorTypes.NO;
                    this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].MutingInputTimeMin = MUTINGINPUTTIME_MIN_NO;
                    break;
                case Common.Xml.LightCurtain.MutingSetting.MutingModes.Handling:
                    this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].InputOrder = Common.Xml.LightCurtain.MutingSetting.InputOrders.AorB;
                    this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].SensorType = Common.Xml.LightCurtain.MutingSetting.SensorTypes.NC;
                    this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].MutingInputTimeMin = MUTINGINPUTTIME_MIN_NC;
                    break;
                case Common.Xml.LightCurtain.MutingSetting.MutingModes.Leave:
                    this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].InputOrder = Common.Xml.LightCurtain.MutingSetting.InputOrders.AtoB;
                    this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].SensorType = Common.Xml.LightCurtain.MutingSetting.SensorTypes.NO;
                    this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].MutingInputTimeMin = MUTINGINPUTTIME_MIN_NO;
                    break;
            }

            // UpdateUi re-checks the buttons, applies the enable rules for the new mode and
            // redraws the chart.
            this.UpdateUi();
        }

        #endregion モデルイベントハンドラ

        #region インプットイベントハンドラ

        /// <summary>
        /// インプット ボタン「Click」イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void btnInput_Click(object sender, RoutedEventArgs e)
        {
            // The Tag of the clicked radio button holds the integer value of an InputOrders
            // member.
            Common.Xml.LightCurtain.MutingSetting.InputOrders enable = (Common.Xml.LightCurtain.MutingSetting.InputOrders)int.Parse((sender as RadioButton).Tag.ToString());
            this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].InputOrder = enable;
            
            // インプットオーダーが個別なら共通個別を個別に戻しておく
            if (enable == Common.Xml.LightCurtain.MutingSetting.InputOrders.AtoB || enable == Common.Xml.LightCurtain.MutingSetting.InputOrders.BtoA)
            {
                this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].CommonIndividual = Common.Xml.LightCurtain.MutingSetting.CommonIndividuals.IndividualTime;
            }

            // Choosing AorB leaves CommonIndividual as it was; UpdateUi then shows the order and
            // redraws the chart.
            this.UpdateUi();
        }
        #endregion インプットエリアイベントハンドラ

        #region アウトプットイベントハンドラ

        /// <summary>
        /// アウトプット ボタン「Click」イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void btnOutput_Click(object sender, RoutedEventArgs e)
        {
            // Changing the sensor type discards the entered input times: NO gets 0.03 to 3 and NC
            // gets 0 to 3, the same defaults btnHyojun_Click applies.
            this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].SensorType = (Common.Xml.LightCurtain.MutingSetting.SensorTypes)int.Parse((sender as RadioButton).Tag.ToString());
            if (this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].SensorType == Common.Xml.LightCurtain.MutingSetting.SensorTypes.NO)
            {
                this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].MutingInputTimeMin = MUTINGINPUTTIME_MIN_NO;
                this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].MutingInputTimeMax = INI_MUTINGINPUTTIME_MAX;
            }
            else
            {
                this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].MutingInputTimeMin = MUTINGINPUTTIME_MIN_NC;
                this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].MutingInputTimeMax = INI_MUTINGINPUTTIME_MAX;
            }
            this.UpdateUi();
        }

        #endregion アウトプットイベントハンドラ

        #region 断線検出

        /// <summary>
        /// 断線検出 ボタン「Check」イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void btnBreakWireDetectionEnabled_Checked(object sender, RoutedEventArgs e)
        {
            // Also runs when UpdateUi checks the box, in which case it stores the value that was
            // just read.
            this.MutingInfo.BreakWireDetection = MutingInfo.BreakWireDetections.Enabled;
        }

        /// <summary>
        /// 断線検出 ボタン「Uncheck」イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void btnBreakWireDetectionEnabled_Unchecked(object sender, RoutedEventArgs e)
        {
            // Also runs when UpdateUi clears the box, storing the value that was just read.
            this.MutingInfo.BreakWireDetection = MutingInfo.BreakWireDetections.Disabled;
        }

        #endregion 断線検出

        #region オーバーライド

        /// <summary>
        /// 「チェックオーバーライド」ボタンチェックイベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void useOverrideCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // Also runs when UpdateUi checks the box; OverrideSetting applies to the whole
            // MutingInfo, not to one channel.
            this.MutingInfo.OverrideSetting = MutingInfo.OverrideSettings.Enabled;
        }

        /// <summary>
        /// 「チェックオーバーライド」ボタンチェック解除イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void useOverrideCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            // Also runs when UpdateUi clears the box, writing back the value that was just read.
            this.MutingInfo.OverrideSetting = MutingInfo.OverrideSettings.Disabled;
        }

        #endregion オーバーライド

        #region 最大時間

        /// <summary>
        /// 最大時間 ボタン「Check」イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void limitMutingMaxTime_Checked(object sender, RoutedEventArgs e)
        {
            // Turning the limit on starts from 7200. When the check comes from UpdateUi, UpdateUi
            // puts the stored value back right after this handler returns.
            this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].MutingMaxTime = 7200;
            this.txtMutingMaxTime.Text = this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].MutingMaxTime.ToString();
        }

        /// <summary>
        /// 最大時間 ボタン「Uncheck」イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void limitMutingMaxTime_Unchecked(object sender, RoutedEventArgs e)
        {
            // ushort.MaxValue is the stored marker for no limit, which UpdateUi shows as the
            // infinity sign.
            this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].MutingMaxTime = ushort.MaxValue;
            this.txtMutingMaxTime.Text = MAXIMTIME_INFINITY;
        }

        #endregion 最大時間

        #region 初期化

        /// <summary>
        /// 初期化 ボタン「Click」イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void btnInitialize_Click(object sender, RoutedEventArgs e)
        {
            // isCancel is passed by reference and set by the dialog; its state, not the OK or
            // Cancel result, decides how much is reset.
            bool isCancel = false;
            MessageBoxExResult isInit = Common.Windows.MessageBoxEx.Show(Common.Properties.Resources.MM1001_02_00010, MessageBoxExButton.OKCancel, MessageBoxExImage.Question, Common.Properties.Resources.MM0000_02_00013, ref isCancel);

            // Cancel leaves every setting unchanged.
            if (isInit == MessageBoxExResult.Cancel)
            {
                return;
            }

            if (isCancel)
            {
                // Flag set: a new MutingInfo is built, and InitializeMutingSetting is applied to
                // every channel index from 0 to the configured channel count minus one, each call
                // returning the object used for the next. Nothing from the edited object is kept.
                this.MutingInfo = new Common.Xml.LightCurtain.MutingInfo();
                // The channel count comes from the stable configuration data, not from the length
                // of Settings.
                int chCount = SettingDataXml.GetConfigInfo(SettingDataType.StableData).Settings.Count;
                for (int i = 0; i < chCount; ++i)
                {
                    this.MutingInfo = SettingDataXml.InitializeMutingSetting(SettingDataType.StableData, i, this.MutingInfo);
                }
            }
            else
            {
                // Flag clear: only the selected channel is reinitialised. The new MutingInfo keeps
                // the current Settings value, so the other channels keep their edits, while every
                // other MutingInfo field comes from the new object and from
                // InitializeMutingSetting.
                this.MutingInfo = new Common.Xml.LightCurtain.MutingInfo()
                {
                    Settings = this.MutingInfo.Settings
                };
                this.MutingInfo = SettingDataXml.InitializeMutingSetting(SettingDataType.StableData, UiSettings.GetInstance().SelectedChanel, this.MutingInfo);
            }

            // Nothing is saved here; the reset stays in memory until OK stores it.
            this.UpdateUi();
        }
        #endregion 初期化
        
        #region OK/Cancel

        /// <summary>
        /// OKボタン「Click」イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // 設定内容を保存
            SettingDataXml.SetMutingInfo(this.MutingInfo, SettingDataType.StableData);

            // ホームページ
            this.ShowPage(new P0006Home());
        }

        /// <summary>
        /// Cancelボタン「Click」イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // The dialog appears only when IsPageModified reports a difference from the stored
            // data; otherwise Cancel leaves at once. In both cases the edits are not saved.
            if (this.IsPageModified)
            {
                // ページの情報が変更されている場合はダイアログを表示する。
                MessageBoxExResult result = MessageBoxEx.Show(Common.Properties.Resources.MM0000_02_00135, MessageBoxExButton.OKCancel, MessageBoxExImage.Question);

                // Cancelボタンの場合は処理終了
                if (result == MessageBoxExResult.Cancel)
                {
                    return;
                }
            }

            // ホームページ
            this.ShowPage(new P0006Home());
        }

        #endregion OK/Cancelボタン

        #region ミューティング入力時間テキストボックス

        /// <summary>
        /// ミューティング入力時間 テキストボックス「Lost Focus」イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void txtMutingInputTime_LostFocus(object sender, RoutedEventArgs e)
        {
            // Both boxes are read and validated together on either box's LostFocus, so a bad value
            // in one rejects the pair. Every rejection shows a warning and calls UpdateUi, which
            // puts the stored values back into both boxes.
            string minTemp = txtMutingInputTimeMin.Text;
            string maxTemp = txtMutingInputTimeMax.Text;

            #region 入力値チェック

            // 文字列整形
            if (minTemp.StartsWith(".") || minTemp.StartsWith(","))
            {
                // 切り上げ処理も含め、先頭に0を追加
                minTemp = "0" + minTemp;
            }
            // A leading period or comma gets a zero in front, so ".5" becomes "0.5" before
            // parsing.
            if (maxTemp.StartsWith(".") || maxTemp.StartsWith(","))
            {
                // 切り上げ処理も含め、先頭に0を追加
                maxTemp = "0" + maxTemp;
            }

            double minValue;
            double maxValue;

            // 数値以外はNG
            if (!StringUtil.TryParse(ref minTemp, out minValue))
            {
                MessageBoxEx.Show(Common.Properties.Resources.MM1001_03_00040, MessageBoxExButton.OK, MessageBoxExImage.Warning);
                this.UpdateUi();
                return;
            }
            if (!StringUtil.TryParse(ref maxTemp, out maxValue))
            {
                MessageBoxEx.Show(Common.Properties.Resources.MM1001_03_00040, MessageBoxExButton.OK, MessageBoxExImage.Warning);
                this.UpdateUi();
                return;
            }

            // NO: the minimum is rounded to one decimal unless it is exactly 0.03, the smallest
            // allowed value, which rounding would turn into 0.0. So 0.03 stays, 0.04 becomes 0.0
            // and is rejected, and 0.06 becomes 0.1. The maximum is always rounded, so 60.04
            // becomes 60.0 and passes while 60.06 becomes 60.1 and is rejected.
            switch (this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].SensorType)
            {
                // NO
                case Common.Xml.LightCurtain.MutingSetting.SensorTypes.NO:
                    if (minValue != MUTINGINPUTTIME_MIN_NO)
                    {
                        // 小数第2位で四捨五入
                        minValue = Math.Round(minValue, 1, MidpointRounding.AwayFromZero);
                    }
                    maxValue = Math.Round(maxValue, 1, MidpointRounding.AwayFromZero);

                    if (minValue < MUTINGINPUTTIME_MIN_NO)
                    {
                        MessageBoxEx.Show(Common.Properties.Resources.MM1001_03_00040, MessageBoxExButton.OK, MessageBoxExImage.Warning);
                        this.UpdateUi();
                        return;
                    }
                    if (maxValue > MUTINGINPUTTIME_MAX)
                    {
                        MessageBoxEx.Show(Common.Properties.Resources.MM1001_03_00040, MessageBoxExButton.OK, MessageBoxExImage.Warning);
                        this.UpdateUi();
                        return;
                    }
                    // The maximum must be strictly greater than the minimum; equal values such as
                    // 2.0 and 2.0 are rejected.
                    if (maxValue <= minValue)
                    {
                        MessageBoxEx.Show(string.Format(Common.Properties.Resources.MM1001_03_00050, MUTINGINPUTTIME_MIN_NO, INI_MUTINGINPUTTIME_MAX), MessageBoxExButton.OK, MessageBoxExImage.Warning);
                        this.UpdateUi();
                        return;
                    }
                    break;
                // NC
                case Common.Xml.LightCurtain.MutingSetting.SensorTypes.NC:
                    // 小数第2位で四捨五入
                    minValue = Math.Round(minValue, 1, MidpointRounding.AwayFromZero);
                    // For NC both values are rounded to one decimal with no exception, so 0.04
                    // becomes 0.0 and is accepted here, unlike in the NO case; the upper limit of
                    // 60 and the strict ordering apply as for NO.
                    maxValue = Math.Round(maxValue, 1, MidpointRounding.AwayFromZero);

                    if (minValue < MUTINGINPUTTIME_MIN_NC)
                    {
                        MessageBoxEx.Show(Common.Properties.Resources.MM1001_03_00040, MessageBoxExButton.OK, MessageBoxExImage.Warning);
                        this.UpdateUi();
                        return;
                    }
                    if (maxValue > MUTINGINPUTTIME_MAX)
                    {
                        MessageBoxEx.Show(Common.Properties.Resources.MM1001_03_00040, MessageBoxExButton.OK, MessageBoxExImage.Warning);
                        this.UpdateUi();
                        return;
                    }
                    if (maxValue <= minValue)
                    {
                        MessageBoxEx.Show(string.Format(Common.Properties.Resources.MM1001_03_00050, MUTINGINPUTTIME_MIN_NO, INI_MUTINGINPUTTIME_MAX), MessageBoxExButton.OK, MessageBoxExImage.Warning);
                        this.UpdateUi();
                        return;
                    }
                    break;
            }
            #endregion 入力値チェック

            // Only values that passed every check reach the setting, and UpdateUi shows them in
            // rounded form; an entered 1.26, for example, comes back as 1.3.
            this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].MutingInputTimeMin = minValue;
            this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].MutingInputTimeMax = maxValue;
            this.UpdateUi();
        }
        #endregion ミューティング入力時間テキストボックス

        #region オーバーライドテキストボックス

        /// <summary>
        /// オーバーライド テキストボックス「Lost Focus」イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void txtOverrideTime_LostFocus(object sender, RoutedEventArgs e)
        {
            // Every failure below shows the warning with the 1 and 600 limits and calls UpdateUi,
            // which restores the stored OverrideTime in the box.
            string temp = txtOverrideTime.Text;

            #region 入力値チェック

            // int変換後、1-600
            int overrideTime;
            double doubleOverrideTime;

            // 入力不可文字には警告ダイアログ表示とカテゴリに応じた入力不可文字のクリア
            if (!StringUtil.TryParse(ref temp, out doubleOverrideTime))
            {
                MessageBoxEx.Show(string.Format(Common.Properties.Resources.MM1001_03_00010, OVERRIDETIME_MIN, OVERRIDETIME_MAX), MessageBoxExButton.OK, MessageBoxExImage.Warning);
                this.UpdateUi();
                return;
            }


            // 小数点第一位で四捨五入
            overrideTime = (int)Math.Round(doubleOverrideTime, 0, MidpointRounding.AwayFromZero);

            // The entry is rounded to a whole number away from zero before the range check: 0.4
            // becomes 0 and is rejected, 0.5 becomes 1, 600.4 becomes 600 and 600.6 becomes 601,
            // which is rejected.
            if (overrideTime < OVERRIDETIME_MIN)
            {
                MessageBoxEx.Show(string.Format(Common.Properties.Resources.MM1001_03_00010, OVERRIDETIME_MIN, OVERRIDETIME_MAX), MessageBoxExButton.OK, MessageBoxExImage.Warning);
                this.UpdateUi();
                return;
            }
            if (OVERRIDETIME_MAX < overrideTime)
            {
                MessageBoxEx.Show(string.Format(Common.Properties.Resources.MM1001_03_00010, OVERRIDETIME_MIN, OVERRIDETIME_MAX), MessageBoxExButton.OK, MessageBoxExImage.Warning);
                this.UpdateUi();
                return;
            }
            #endregion 入力値チェック

            // OverrideTime belongs to MutingInfo as a whole, not to the selected channel's
            // setting.
            this.MutingInfo.OverrideTime = overrideTime;
            this.UpdateUi();
        }
        #endregion オーバーライドテキストボックス

        #region 最大時間テキストボックス

        /// <summary>
        /// 最大時間 テキストボックス「Lost Focus」イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void txtMutingMaxTime_LostFocus(object sender, RoutedEventArgs e)
        {
            // Same pattern as the override box: parse, round to a whole number away from zero,
            // then require 1 to 28800, restoring the stored value through UpdateUi on any failure.
            string temp = txtMutingMaxTime.Text; ;

            #region 入力値チェック

            // ∞入力不可だが、"1-28800"以外の入力はUpdateUi()で処理される。

            // int変換後、1-28800
            int maxTime;
            double doubleMaxTime;
            // 数値以外はNG
            if (!StringUtil.TryParse(ref temp, out doubleMaxTime))
            {
                MessageBoxEx.Show(string.Format(Common.Properties.Resources.MM1001_03_00020, MAXIMTIME_MIN, MAXIMTIME_MAX), MessageBoxExButton.OK, MessageBoxExImage.Warning);
                this.UpdateUi();
                return;
            }

            // 小数点第一位で四捨五入
            maxTime = (int)Math.Round(doubleMaxTime, 0, MidpointRounding.AwayFromZero);

            // For example 0.4 rounds to 0 and is rejected, and 28800.5 rounds to 28801 and is
            // rejected.
            if (maxTime < MAXIMTIME_MIN)
            {
                MessageBoxEx.Show(string.Format(Common.Properties.Resources.MM1001_03_00020, MAXIMTIME_MIN, MAXIMTIME_MAX), MessageBoxExButton.OK, MessageBoxExImage.Warning);
                this.UpdateUi();
                return;
            }
            if (MAXIMTIME_MAX < maxTime)
            {
                MessageBoxEx.Show(string.Format(Common.Properties.Resources.MM1001_03_00020, MAXIMTIME_MIN, MAXIMTIME_MAX), MessageBoxExButton.OK, MessageBoxExImage.Warning);
                this.UpdateUi();
                return;
            }

            #endregion 入力値チェック

            // 28800 fits a ushort and stays below ushort.MaxValue, so a typed value can never be
            // read back as the no-limit marker.
            this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].MutingMaxTime = (ushort)maxTime;
            this.UpdateUi();
        }
        #endregion 最大時間

        #region 退出のみ時間テキストボックス

        /// <summary>
        /// 退出のみ時間 テキストボックス「Lost Focus」イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void txtLeave_LostFocus(object sender, RoutedEventArgs e)
        {
            // A leading period is prefixed with a zero before parsing, so ".5" becomes "0.5".
            string temp = txtExitOnlyTime.Text;
            #region 入力値チェック

            // 文字列整形
            if (temp.StartsWith("."))
            {
                // 切り上げ処理も含め、先頭に0を追加
                temp = "0" + temp;
            }
            double exitTime;

            // 数値以外はNG
            if (!StringUtil.TryParse(ref temp, out exitTime))
            {
                MessageBoxEx.Show(string.Format(Common.Properties.Resources.MM1001_03_00030, EXITONLYTIME_MIN, INI_EXITONLYTIME), MessageBoxExButton.OK, MessageBoxExImage.Warning);
                this.UpdateUi();
                return;
            }

            // 小数第2位で四捨五入
            exitTime = Math.Round(exitTime, 1, MidpointRounding.AwayFromZero);
            // After rounding to one decimal the value must lie from 0.1 to 4: 0.04 becomes 0.0 and
            // is rejected, 0.06 becomes 0.1 and passes, 4.04 becomes 4.0 and passes, and 4.06
            // becomes 4.1 and is rejected. The warning text takes its upper limit from
            // INI_EXITONLYTIME, which has the same value as EXITONLYTIME_MAX.
            if (exitTime < EXITONLYTIME_MIN)
            {
                MessageBoxEx.Show(string.Format(Common.Properties.Resources.MM1001_03_00030, EXITONLYTIME_MIN, INI_EXITONLYTIME), MessageBoxExButton.OK, MessageBoxExImage.Warning);
                this.UpdateUi();
                return;
            }
            if (EXITONLYTIME_MAX < exitTime)
            {
                MessageBoxEx.Show(string.Format(Common.Properties.Resources.MM1001_03_00030, EXITONLYTIME_MIN, INI_EXITONLYTIME), MessageBoxExButton.OK, MessageBoxExImage.Warning);
                this.UpdateUi();
                return;
            }

            #endregion 入力値チェック

            // Stored for the selected channel; UpdateUi then shows the rounded value.
            this.MutingInfo.Settings[UiSettings.GetInstance().SelectedChanel].ExitOnlyTime = exitTime;
            this.UpdateUi();
        }

        #endregion 退出のみ時間テキストボックス

        #region メモリーチャート再生

        /// <summary>
        /// リセット ボタン「Click」イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void Click_ResetButton(object sender, RoutedEventArgs e)
        {
            // 停止
            if (timerNormal.IsEnabled)
            {
                // Playback is stopped only if the timer is running.
                this.timerNormal.Stop();
            }

            // 値リセット
            this.slider.Value = slider.Minimum;
            // Moving the slider raises ValueChanged when the value actually changes, which redraws
            // the chart at its start; the play button is then shown as stopped.
            this.btnPlayback.IsChecked = false;
        }

        /// <summary>
        /// 再生 ボタン「Click」イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void Click_PlayButton(object sender, RoutedEventArgs e)
        {

            // 再生中の場合は停止状態にする。
            if (timerNormal.IsEnabled)
            {
                // A click while the timer runs only stops it; the slider stays where it is, so the
                // next click resumes from that point.
                this.timerNormal.Stop();
            }
            else
            {
                // The play control is a CheckBox. Its IsChecked is read before UpdateUi because
                // UpdateUi, through Initialize_Chart, sets btnPlayback.IsChecked to false and
                // moves the slider back to its minimum.
                CheckBox labelPlay = sender as CheckBox;
                bool flag = (bool)labelPlay.IsChecked;

                // リアル値表示中は、マスター値に戻す
                if (isVisibleRealValue)
                {
                    // クリアボタンの非表示
                    this.btnScanClear.Visibility = System.Windows.Visibility.Collapsed;
                    this.canHeikoArrow.Visibility = System.Windows.Visibility.Visible;
                    this.canCrossArrow.Visibility = System.Windows.Visibility.Visible;
                    this.canUpArrow.Visibility = System.Windows.Visibility.Visible;
                    this.canHandlingArrow.Visibility = System.Windows.Visibility.Visible;
                    this.canLeaveArrow.Visibility = System.Windows.Visibility.Visible;
                    this.canHeikoTime.Visibility = System.Windows.Visibility.Collapsed;
                    this.canCrossTime.Visibility = System.Windows.Visibility.Collapsed;
                    this.canUpTime.Visibility = System.Windows.Visibility.Collapsed;
                    this.canHandlingTime.Visibility = System.Windows.Visibility.Collapsed;
                    this.canLeaveTime.Visibility = System.Windows.Visibility.Collapsed;
                    this.isVisibleRealValue = false;
                    // UpdateUi restores the saved input order and colours, so playback after
                    // real-value display always starts from the slider minimum.
                    this.UpdateUi();
                }

                // Puts back the checked state captured before the refresh, which Initialize_Chart
                // would otherwise have cleared.
                if (flag)
                {
                    labelPlay.IsChecked = true;
                }
                else
                {
                    labelPlay.IsChecked = false;
                }
                // Starts ticking from the current slider value; Timer_TickNormal stops the timer
                // at the maximum.
                this.timerNormal.Start();
            }
        }

        /// <summary>
        /// ノーマルタイマー より 「Tick」イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void Timer_TickNormal(object sender, EventArgs e)
        {
            // スライダーのほうにも反映
            slider.Value += 1;
            // The slider keeps its value within Maximum, so once Maximum is reached the timer
            // stops and the play button is unchecked. Pressing play again without Reset therefore
            // stops again on the first tick.
            if (slider.Value >= slider.Maximum)
            {
                timerNormal.Stop();
                btnPlayback.IsChecked = false;
            }
        }

        #endregion メモリーチャート再生

        #region キーパッド

        /// <summary>
        /// テキストボックス プレビューキー「Down」イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter時はキーパッドを閉じ、テキストボックスのLostFocusイベントを呼び出す
            if (e.Key == Key.Return)
            {
                // Enter raises LostFocus on the text box directly, so the box's validation handler
                // runs and applies the value while focus stays in the box; the keypad is then
                // closed.
                var txtBox = sender as TextBox;
                txtBox.RaiseEvent(new RoutedEventArgs(TextBox.LostFocusEvent));
                this.keypad.LostKeyFocus();
            }
        }

        /// <summary>
        /// テキストボックス キーボードフォーカスを失った「Lost Keyboard Focus」イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        void TextBox_LostKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            // フォーカスを失ったらキーパッドを閉じる
            if (sender is TextBox)
            {
                // Any text box losing keyboard focus closes the keypad; the value itself is
                // applied by that box's LostFocus handler.
                this.keypad.LostKeyFocus();
            }
        }

        /// <summary>
        /// テキストボックス タッチアップ「 Touch Up」イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        void TextBox_TouchUp(object sender, TouchEventArgs e)
        {
            // Only NumericOnlyTextBox sources open the keypad. Its decimal key follows the box's
            // IsInputDecimalValue, so whole-number boxes get no decimal point.
            NumericOnlyTextBox txtbox = sender as NumericOnlyTextBox;
            if (txtbox != null)
            {
                // イベントソースに対して小数点有効
                if (txtbox.IsInputDecimalValue)
                {
                    keypad.IsDecimalEnabled = true;
                }
                else
                {
                    keypad.IsDecimalEnabled = false;
                }
                // キーパッドを表示する
                keypad.ShowKeypad(sender as UIElement);

            }

        }

        /// <summary>
        /// テキストボックス マウスプレビュー 左ボタンダウン「Preview Mouse Down」イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        void TextBox_PreviewMouseDown(object sender, RoutedEventArgs e)
        {
            // Same as TextBox_TouchUp, for mouse input.
            NumericOnlyTextBox txtbox = sender as NumericOnlyTextBox;
            if (txtbox != null)
            {
                // イベントソースに対して小数点有効
                if (txtbox.IsInputDecimalValue)
                {
                    keypad.IsDecimalEnabled = true;
                }
                else
                {
                    keypad.IsDecimalEnabled = false;
                }
                // キーパッドを表示する
                keypad.ShowKeypad(txtbox);
            }
        }

        /// <summary>
        /// ページ「Mouse Left Button Down」イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        void Page_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // フォーカスを失ったらキーパッドを閉じる
            this.keypad.LostKeyFocus();
        }

        /// <summary>
        /// テンキーパッド＞OK「ClickOK」イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        void Keypad_Click_OK(object sender, EventArgs e)
        {
            // The local keypad is the sender and hides the field of the same name; the text box it
            // was placed on is found through PlacementTarget, and any other target is ignored.
            NumericKeypad keypad;
            if ((keypad = sender as NumericKeypad) != null)
            {
                TextBox txtBox;
                if ((txtBox = keypad.PlacementTarget as TextBox) != null)
                {
                    // テキスト編集確定処理には LostFocus イベントハンドラ で対応してるため、呼び出しを行う
                    txtBox.RaiseEvent(new RoutedEventArgs(TextBox.LostFocusEvent));
                }
            }
        }

        #endregion キーパッド

        #region グラフ

        /// <summary>
        /// スライダー 「Value Changed」イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        void slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The local slider hides the slider field; Minimum and Maximum are always read from
            // the field.
            Slider slider = sender as Slider;

            // The first call after construction only sets initializeFlag and draws nothing.
            if (!this.initializeFlag)
            {
                this.initializeFlag = true;
                return;
            }

            // 線の調整
            this.line_A.X2 = slider.Value - this.slider.Minimum;
            // All six chart lines end at the slider's offset from its minimum, so they grow from
            // the left edge as the slider moves; a value 50 above Minimum gives X2 = 50.
            this.line_B.X2 = slider.Value - this.slider.Minimum;
            this.line_Lamp.X2 = slider.Value - this.slider.Minimum;
            this.line_Leave.X2 = slider.Value - this.slider.Minimum;
            this.line_Muting.X2 = slider.Value - this.slider.Minimum;
            this.line_Nyuko.X2 = slider.Value - this.slider.Minimum;

            #region  手動処理
            // ミューティングモード
            Common.Xml.LightCurtain.MutingSetting.MutingModes model = GetMutingMode();

            // 掃引処理
            if (model == Common.Xml.LightCurtain.MutingSetting.MutingModes.Handling)
            {
                // Handling: work_Handling follows the slider up to 158, stays at 158 while the
                // slider is from 158 to just below 295, and from 295 on is mirrored as Maximum −
                // Value + Minimum, reaching Minimum when the slider is at Maximum. A value of 0 or
                // below also falls to the last branch and places it at 158.
                if (slider.Value < 158 && slider.Value > 0)
                {
                    Canvas.SetLeft(work_Handling, slider.Value);
                }
                else if (slider.Value >= 295)
                {
                    Canvas.SetLeft(work_Handling, slider.Maximum - slider.Value + this.slider.Minimum);
                }
                else
                {
                    Canvas.SetLeft(work_Handling, 158);
                }
            }
            else if (model == Common.Xml.LightCurtain.MutingSetting.MutingModes.Up)
            {

                // アップ型のチャート上WORKの回転
                DropShadowEffect f = new DropShadowEffect();
                // Up: a new shadow is built on every change, with Direction proportional to the
                // slider's position in its range; halfway gives 180 degrees and Maximum gives 360.
                f.ShadowDepth = 5;
                f.Opacity = 0.4;
                f.Direction = (slider.Value - this.slider.Minimum) / (this.slider.Maximum - this.slider.Minimum) * 360;
                this.imgModelUp.Effect = f;

            }
            else if (model == Common.Xml.LightCurtain.MutingSetting.MutingModes.Cross)
            {
                // 遮光物のサイズ変更
                if (slider.Value > 70 && slider.Value < 220)
                {
                    // Cross: both obstacle shapes are 75 wide above 70 and below 220, 220 wide
                    // from 220 to 370, and 282 wide at or below 70 and above 370. So 100 gives 75,
                    // 300 gives 220, and exactly 370 matches the middle range first.
                    crossAxisA.Width = 75;
                    crossAxisB.Width = 75;
                }
                else if (slider.Value >= 220 && slider.Value <= 370)
                {
                    crossAxisA.Width = 220;
                    crossAxisB.Width = 220;
                }
                else if (slider.Value <= 70 || slider.Value >= 370)
                {
                    crossAxisA.Width = 282;
                    crossAxisB.Width = 282;
                }
            }
            #endregion

            // 遮光物が手前に回り込んだときの判定調整
            double workLeft = slider.Value + this.work.Width;

            // グラフの背景を設定
            Canvas present_canvas = new Canvas();
            // workLeft above is the right edge of work, its left (the slider value) plus its
            // width; the tests below check whether that edge lies inside a tagged rectangle. Each
            // mode uses its own chart canvas, and the empty Canvas is the fallback for a mode not
            // listed.
            switch (model)
            {
                case Common.Xml.LightCurtain.MutingSetting.MutingModes.Heiko:
                    present_canvas = canHeiko_A;
                    break;
                case Common.Xml.LightCurtain.MutingSetting.MutingModes.Cross:
                    present_canvas = this.canCross;
                    break;
                case Common.Xml.LightCurtain.MutingSetting.MutingModes.Up:
                    present_canvas = this.canUp;
                    break;
                case Common.Xml.LightCurtain.MutingSetting.MutingModes.Handling:
                    present_canvas = canHandling;
                    break;
                case Common.Xml.LightCurtain.MutingSetting.MutingModes.Leave:
                    present_canvas = this.canLeave;
                    break;
            }
            // 表示変更
            foreach (object item in present_canvas.Children)
            {
                // Only Rectangle children that carry a Tag take part. A rectangle counts as hit
                // when its left ≤ workLeft < left + width; a rectangle at 100 with width 50 is hit
                // for workLeft from 100 up to, but not including, 150.
                if (item is Rectangle == false)
                {
                    continue;
                }
                Rectangle rect = (Rectangle)item;
                // tag設定箇所以外は飛ばす
                if (rect.Tag == null) continue;
                string tag = rect.Tag.ToString();
                Common.Xml.LightCurtain.MutingSetting.InputOrders displayInput = this.currentDisplayInput;

                if (tag.CompareTo("on_A") == 0)
                {
                    // The colour comes from currentDisplayInput, not the saved order: AorB and
                    // AtoB draw A red and B light blue, and BtoA swaps them. The lit label gets
                    // full opacity and the other 0.702.
                    if (displayInput == Common.Xml.LightCurtain.MutingSetting.InputOrders.AorB || displayInput == Common.Xml.LightCurtain.MutingSetting.InputOrders.AtoB)
                    {
                        if (Canvas.GetLeft(rect) <= workLeft && workLeft < Canvas.GetLeft(rect) + rect.Width)
                        {
                            this.lbl_onA.Fill = this.RED;
                            this.txt_onA.Opacity = 1;
                            this.lbl_offA.Fill = this.GRAY;
                            this.txt_offA.Opacity = 0.702;
                        }
                        else
                        {
                            this.lbl_onA.Fill = this.GRAY;
                            this.txt_onA.Opacity = 0.702;
                            this.lbl_offA.Fill = this.RED;
                            this.txt_offA.Opacity = 1;
                        }
                    }
                    else if (displayInput == Common.Xml.LightCurtain.MutingSetting.InputOrders.BtoA)
                    {
                        if (Canvas.GetLeft(rect) <= workLeft && workLeft < Canvas.GetLeft(rect) + rect.Width)
                        {
                            this.lbl_onA.Fill = this.LIGHT_BLUE;
                            this.txt_onA.Opacity = 1;
                            this.lbl_offA.Fill = this.GRAY;
                            this.txt_offA.Opacity = 0.702;
                        }
                        else
                        {
                            this.lbl_onA.Fill = this.GRAY;
                            this.txt_onA.Opacity = 0.702;
                            this.lbl_offA.Fill = this.LIGHT_BLUE;
                            this.txt_offA.Opacity = 1;
                        }
                    }
                }

                if (tag.CompareTo("on_B") == 0)
                {
                    // Same rule for B: light blue for AorB and AtoB, red for BtoA, with the lit
                    // side at full opacity.
                    if (displayInput == Common.Xml.LightCurtain.MutingSetting.InputOrders.AorB || displayInput == Common.Xml.LightCurtain.MutingSetting.InputOrders.AtoB)
                    {
                        if (Canvas.GetLeft(rect) <= workLeft && workLeft < Canvas.GetLeft(rect) + rect.Width)
                        {
                            this.lbl_onB.Fill = this.LIGHT_BLUE;
                            this.txt_onB.Opacity = 1;
                            this.lbl_offB.Fill = this.GRAY;
                            this.txt_offB.Opacity = 0.702;
                        }
                        else
                        {
                            this.lbl_onB.Fill = this.GRAY;
                            this.txt_onB.Opacity = 0.702;
                            this.lbl_offB.Fill = this.LIGHT_BLUE;
                            this.txt_offB.Opacity = 1;
                        }
                    }
                    else if (displayInput == Common.Xml.LightCurtain.MutingSetting.InputOrders.BtoA)
                    {
                        if (Canvas.GetLeft(rect) <= workLeft && workLeft < Canvas.GetLeft(rect) + rect.Width)
                        {
                            this.lbl_onB.Fill = this.RED;
                            this.txt_onB.Opacity = 1;
                            this.lbl_offB.Fill = this.GRAY;
                            this.txt_offB.Opacity = 0.702;
                        }
                        else
                        {
                            this.lbl_onB.Fill = this.GRAY;
                            this.txt_onB.Opacity = 0.702;
                            this.lbl_offB.Fill = this.RED;
                            this.txt_offB.Opacity = 1;
                        }
                    }
                }

                // muting: inside the rectangle the on label turns orange and the current mode's
                // lamp yellow; outside it the off label turns orange and the lamp gray. New
                // brushes are created on every call.
                if (tag.CompareTo("muting") == 0)
                {
                    if (Canvas.GetLeft(rect) <= workLeft && workLeft < Canvas.GetLeft(rect) + rect.Width)
                    {
                        this.lbl_onMuting.Fill = new SolidColorBrush(Color.FromArgb((byte)255, (byte)204, (byte)102, (byte)0));
                        this.txt_onMuting.Opacity = 1;
                        this.lbl_offMuting.Fill = this.GRAY;
                        this.txt_offMuting.Opacity = 0.702;
                        switch (model)
                        {
                            case Common.Xml.LightCurtain.MutingSetting.MutingModes.Heiko:
                                this.imgheikoMutingLamp.Fill = new SolidColorBrush(Color.FromArgb((byte)255, (byte)255, (byte)255, (byte)0));
                                break;

                            case Common.Xml.LightCurtain.MutingSetting.MutingModes.Cross:
                                this.imgcrossMutingLamp.Fill = new SolidColorBrush(Color.FromArgb((byte)255, (byte)255, (byte)255, (byte)0));
                                break;

                            case Common.Xml.LightCurtain.MutingSetting.MutingModes.Up:
                                this.imgUpMutingLamp.Fill = new SolidColorBrush(Color.FromArgb((byte)255, (byte)255, (byte)255, (byte)0));
                                break;
                            case Common.Xml.LightCurtain.MutingSetting.MutingModes.Handling:
                                this.imgHandlingMutingLamp.Fill = new SolidColorBrush(Color.FromArgb((byte)255, (byte)255, (byte)255, (byte)0));
                                break;
                            case Common.Xml.LightCurtain.MutingSetting.MutingModes.Leave:
                                this.imgleaveMutingLamp.Fill = new SolidColorBrush(Color.FromArgb((byte)255, (byte)255, (byte)255, (byte)0));
                                break;

                        }

                    }
                    else
                    {
                        this.lbl_onMuting.Fill = this.GRAY;
                        this.txt_onMuting.Opacity = 0.702;
                        this.lbl_offMuting.Fill = new SolidColorBrush(Color.FromArgb((byte)255, (byte)204, (byte)102, (byte)0));
                        this.txt_offMuting.Opacity = 1;
                        switch (model)
                        {
                            case Common.Xml.LightCurtain.MutingSetting.MutingModes.Heiko:
                                this.imgheikoMutingLamp.Fill = this.GRAY;
                                break;
                            case Common.Xml.LightCurtain.MutingSetting.MutingModes.Cross:
                                this.imgcrossMutingLamp.Fill = this.GRAY;
                                break;
                            case Common.Xml.LightCurtain.MutingSetting.MutingModes.Up:
                                this.imgUpMutingLamp.Fill = this.GRAY;
                                break;
                            case Common.Xml.LightCurtain.MutingSetting.MutingModes.Handling:
                                this.imgHandlingMutingLamp.Fill = this.GRAY;
                                break;
                            case Common.Xml.LightCurtain.MutingSetting.MutingModes.Leave:
                                this.imgleaveMutingLamp.Fill = this.GRAY;
                                break;
                        }
                    }
                }

                // nyuko lights the opposite label from the other tags: inside its rectangle the
                // off label is orange, outside it the on label is.
                if (tag.CompareTo("nyuko") == 0)
                {
                    if (Canvas.GetLeft(rect) <= workLeft && workLeft < Canvas.GetLeft(rect) + rect.Width)
                    {
                        this.lbl_onNyuko.Fill = this.GRAY;
                        this.txt_onNyuko.Opacity = 0.702;
                        this.lbl_offNyuko.Fill = new SolidColorBrush(Color.FromArgb((byte)255, (byte)204, (byte)102, (byte)0));
                        this.txt_offNyuko.Opacity = 1;
                    }
                    else
                    {
                        this.lbl_onNyuko.Fill = new SolidColorBrush(Color.FromArgb((byte)255, (byte)204, (byte)102, (byte)0));
                        this.txt_onNyuko.Opacity = 1;
                        this.lbl_offNyuko.Fill = this.GRAY;
                        this.txt_offNyuko.Opacity = 0.702;
                    }
                }
            }
        }

        /// <summary>
        /// スライダーキー「 Preview Key Down」イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void slider_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The Right and Left arrow keys step the slider by 2.5; the key is compared by its
            // name, and the event is not marked handled.
            string content = e.Key.ToString();
            double time = 2.5;
            if (content.CompareTo("Right") == 0)
            {
                slider.Value += time;
            }
            if (content.CompareTo("Left") == 0)
            {
                slider.Value -= time;
            }
        }

        /// <summary>
        /// 「work」左クリック押下時イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void work_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Starts a drag of work: the press position is stored in canvasWork coordinates, and
            // the mouse is captured so moves and the release still arrive when the pointer leaves
            // the shape.
            this.isDrag = true;
            this.dragOffset = e.GetPosition(this.canvasWork);
            this.work.CaptureMouse();
        }

        /// <summary>
        /// 「work」左クリックされたイベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void work_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Ends the drag, releases the capture and marks the event handled.
            this.isDrag = false;
            this.work.ReleaseMouseCapture();
            e.Handled = true;
        }

        /// <summary>
        /// 「work」マウス移動中イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void work_MouseMove(object sender, MouseEventArgs e)
        {
            // isDrag is shared with the work_Handling handlers.
            if (this.isDrag)
            {
                double nowX = e.GetPosition(this.canvasWork).X;
                double offsetX = nowX - this.dragOffset.X;
                // work's Canvas.Left is bound to the slider, so adding the pointer's movement
                // since the last event gives the new slider value; a left of 100 and a 5-unit move
                // give 105.
                double mv = Canvas.GetLeft(this.work) + offsetX;

                // Moves that would take the value outside the slider range are dropped, and
                // because dragOffset is still refreshed below they are not made up later.
                if (mv <= this.slider.Maximum && mv >= this.slider.Minimum)
                {
                    this.slider.Value = mv;
                }
                this.dragOffset = e.GetPosition(this.canvasWork);
            }
        }

        /// <summary>
        /// 「work_Handling」左クリック押下時イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void work_Handling_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Same drag start for the Handling shape, measured in canvasWork_Handling coordinates.
            this.isDrag = true;
            this.dragOffset = e.GetPosition(this.canvasWork_Handling);
            this.work_Handling.CaptureMouse();
        }

        /// <summary>
        /// 「work_Handling」左クリックされたイベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void work_Handling_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Ends the Handling drag, releases the capture and marks the event handled.
            this.isDrag = false;
            this.work_Handling.ReleaseMouseCapture();
            e.Handled = true;
        }

        /// <summary>
        /// 「work_Handling」マウス移動中イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void work_Handling_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.isDrag)
            {
                double nowX = e.GetPosition(this.canvasWork_Handling).X;
                double offsetX = nowX - this.dragOffset.X;
                double mv = Canvas.GetLeft(this.work_Handling) + offsetX;

                // work_Handling is placed by slider_ValueChanged rather than by a binding, and it
                // tracks the slider only below 158, so the drag is limited to 158 to keep the
                // pointer and the shape together.
                if (mv <= 158 && mv >= this.slider.Minimum)
                {
                    this.slider.Value = mv;
                }
                // Refreshed on every move, inside or outside the allowed range.
                this.dragOffset = e.GetPosition(this.canvasWork_Handling);
            }
        }

        #endregion グラフ

        #endregion イベントハンドラ
    }
}
