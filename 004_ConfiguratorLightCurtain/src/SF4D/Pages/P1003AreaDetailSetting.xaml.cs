/*
 * Edits one area's blanking range and mode in a dialog. Before load, the caller sets AreaNo,
 * AreaSize, LightCurtainAxis and the current MinAxis, MaxAxis and Mode. Two canvases hold radio
 * buttons whose Tag is an axis number: canvasSaitei for the start axis and canvasSaikou for the
 * end axis. Page_Loaded shows only usable axes and checks the current ones, and the end-axis
 * handler keeps the start axis at or below the end axis. OK raises DialogClose with the area
 * number and the chosen values, then closes the host window.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace SF4D.Pages
{
    /// <summary>
    /// P1003AreaDetailSetting.xaml の相互作用ロジック
    /// </summary>
    public partial class P1003AreaDetailSetting : Page
    {
        /// <summary>
        /// ブランキングモード
        /// </summary>
        public enum BlankingMode
        {
            /// <summary>
            /// Non means no mode chosen: Page_Loaded then checks neither mode button, and OK passes
            /// Non on unless a mode button was clicked.
            /// </summary>
            Non = -1,
            Single = 0,
            Multi = 1,
        }

        /// <summary>
        /// ダイアログクローズイベント
        /// </summary>
        public delegate void SetFloatingSetting(int areaNo,int minAxis,int maxAxis,BlankingMode mode);
        /// <summary>
        /// ダイアログクローズイベント
        /// </summary>
        public event SetFloatingSetting DialogClose;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public P1003AreaDetailSetting()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 戻り値プロパティ
        /// </summary>
        public DialogResult ResultValue
        {
            get;
            set;
        }

        /// <summary>
        /// エリア№
        /// </summary>
        public int AreaNo
        {
            get;
            set;
        }

        /// <summary>
        /// エリアサイズ
        /// </summary>
        public int AreaSize
        {
            get;
            set;
        }
    
        /// <summary>
        /// ライトカーテンの軸数
        /// </summary>
        public int LightCurtainAxis
        {
            get;
            set;
        }

        /// <summary>
        /// ブランキング最大軸
        /// </summary>
        public int MaxAxis
        {
            get;
            set;
        }

        /// <summary>
        /// ブランキング最小軸
        /// </summary>
        public int MinAxis
        {
            get;
            set;
        }

        /// <summary>
        /// ブランキングモード
        /// </summary>
        public BlankingMode Mode
        {
            get;
            set;
        }

        /// <summary>
        /// 終了光軸ボタンクリック時のイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SaikouAxis_Click(object sender, System.EventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            // The end axis comes from the clicked button's Tag, which must hold an integer string.
            this.MaxAxis = int.Parse(rb.Tag.ToString());
            foreach(RadioButton tmpRadio in this.canvasSaikou.Children)
            {
                // Tag is typed object, so == compares references, and the sender itself always
                // passes.
                if (tmpRadio.Tag == rb.Tag)
                {
                    tmpRadio.IsChecked = true;
                }
            }
            // 軸数調整
            if (this.MaxAxis < this.MinAxis)
            {
                // Keeps start at or below end by pulling the start axis down: with MinAxis 5 and a
                // new MaxAxis 3, MinAxis becomes 3.
                this.MinAxis = this.MaxAxis;
            }
            foreach (RadioButton tmpRadio in this.canvasSaitei.Children)
            {
                // Start buttons above the end axis are collapsed, and the one equal to MinAxis is
                // checked. This test uses only MaxAxis, so it replaces the AreaSize and
                // LightCurtainAxis limits that Page_Loaded set on this canvas. For example,
                // MaxAxis 3 leaves tags up to 3 visible and, after the clamp above, checks tag 3.
                if (int.Parse(tmpRadio.Tag.ToString()) <= this.MaxAxis)
                {
                    tmpRadio.Visibility = Visibility.Visible;
                }
                else
                {
                    tmpRadio.Visibility = Visibility.Collapsed;
                }
                if (int.Parse(tmpRadio.Tag.ToString()) == this.MinAxis)
                {
                    tmpRadio.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// 开始光学轴ボタンクリック時のイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SaiteiAxis_Click(object sender, System.EventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            // Only the start axis changes here, with no comparison against MaxAxis; start buttons
            // above it are kept collapsed by the end-axis handler.
            this.MinAxis = int.Parse(rb.Tag.ToString());
            foreach (RadioButton tmpRadio in this.canvasSaitei.Children)
            {
                if (tmpRadio.Tag == rb.Tag)
                {
                    tmpRadio.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// ブランキングモードボタンクリック時のイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Mode_Click(object sender, System.EventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            // Tags other than "single" and "multi" leave Mode unchanged.
            switch (rb.Tag.ToString())
            {
                case "single":
                    Mode = BlankingMode.Single;
                    break;
                case "multi":
                    Mode = BlankingMode.Multi;
                    break;
            }
        }
        /// <summary>
        /// ロードと共に呼び出されます
        /// </summary>
        /// <param name="sender">イベント発生場所</param>
        /// <param name="e">イベント呼び出し元の引数</param>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            this.Title = Common.Properties.Resources.CM1003_00_10050;

            // 開始光軸
            foreach (RadioButton tmpRadio in this.canvasSaitei.Children)
            {
                int tmpAxis = int.Parse(tmpRadio.Tag.ToString());
                // An axis is offered only if its number is within AreaSize and below
                // LightCurtainAxis; for example AreaSize 8 and LightCurtainAxis 6 show tags up to
                // 5.
                if (tmpAxis <= this.AreaSize && tmpAxis < this.LightCurtainAxis)
                {
                    tmpRadio.Visibility = Visibility.Visible;
                }
                else
                {
                    tmpRadio.Visibility = Visibility.Collapsed;
                }
                if (int.Parse(tmpRadio.Tag.ToString()) == this.MinAxis)
                {
                    tmpRadio.IsChecked = true;
                }
            }

            // 終了光軸
            foreach (RadioButton tmpRadio in this.canvasSaikou.Children)
            {
                int tmpAxis = int.Parse(tmpRadio.Tag.ToString());
                if (tmpAxis <= this.AreaSize && tmpAxis < this.LightCurtainAxis)
                {
                    tmpRadio.Visibility = Visibility.Visible;
                }
                else
                {
                    tmpRadio.Visibility = Visibility.Collapsed;
                }
                // Instead of just checking the button, this runs the end-axis handler for it,
                // which also clamps MinAxis and redoes the start canvas filled above. If no Tag
                // equals MaxAxis, that handler never runs and the start canvas keeps its limits
                // from the first loop.
                if (int.Parse(tmpRadio.Tag.ToString()) == this.MaxAxis)
                {
                    this.SaikouAxis_Click(tmpRadio, new EventArgs());
                }
            }

            // ブランキングモード
            if (this.Mode != BlankingMode.Non)
            {
                if (Mode == BlankingMode.Single)
                {
                    this.btnSingle.IsChecked = true;
                }
                else
                {
                    this.btnMulti.IsChecked = true;
                }
            }

            // ツールチップ設定
            ToolTip tmpTooltip = new ToolTip();
            // Each label gets its own new ToolTip holding the text from its resource string.
            string tmpToopTipWord = Common.Properties.Resources.MM1003_02_10010;
            tmpTooltip.Content = tmpToopTipWord;
            this.lblSaitei.ToolTip = tmpTooltip;

            tmpTooltip = new ToolTip();
            tmpToopTipWord = Common.Properties.Resources.MM1003_02_10020;
            tmpTooltip.Content = tmpToopTipWord;
            this.lblSaikou.ToolTip = tmpTooltip;

            tmpTooltip = new ToolTip();
            tmpToopTipWord = Common.Properties.Resources.MM1003_02_10030;
            tmpTooltip.Content = tmpToopTipWord;
            this.lblMode.ToolTip = tmpTooltip;
        }

        /// <summary>
        /// アンロードと共に呼び出されます
        /// </summary>
        /// <param name="sender">イベント発生場所</param>
        /// <param name="e">イベント呼び出し元の引数</param>
        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// OK押下イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // Without a subscriber, the dialog just closes and the chosen values are dropped.
            if (DialogClose != null)
            {
                DialogClose(this.AreaNo,this.MinAxis,this.MaxAxis,this.Mode);
            }
            // The page must be hosted in a Window, because GetWindow's result is closed directly.
            Window.GetWindow(this).Close();
        }

    }
}
