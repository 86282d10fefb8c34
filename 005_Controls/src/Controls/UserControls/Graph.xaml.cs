/*
 * Draws a WPF bar graph of light levels with one bar per axis. Above the bars is a strip for
 * ambient-light marks, and below them are optional strips for muting and blanking areas; outside
 * zoom mode a draggable zoom frame sits over the bars. SetMemori splits the control's Width into
 * equal slots and records each slot's axis number and pixel edges in lstLeftPoint, and most other
 * methods convert between axis numbers and pixels through that list. The zoom frame (recLeft,
 * recZoomMain, recRight) is moved by thumbs, by dragging or by SetZoomArea, snapped to slot edges,
 * and reported through ChangeZoomAreaEvent by OnChangeZoom. Initialize must run before SetArea,
 * DoMoveLeft, DoMoveRight and the zoom-mode wheel handler, because they index lstLeftPoint[0];
 * Resize redraws everything from the stored light levels, ambient map and zoom-frame slots.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Controls.Primitives;
using System.Collections.Generic;
using Controls.UserControls.GraphSlider;
using Common.Xml.LightCurtain;
using System.Linq;

namespace Controls.UserControls
{
    /// <summary>
    /// Graph.xaml の相互作用ロジック
    /// </summary>
    public partial class Graph : UserControl
    {
        /// <summary>
        /// ズーム時の最小表示数
        /// </summary>
        private const int MIN_ZOOMCOUNT = 8;

        /// <summary>
        /// 光量最大レベル
        /// </summary>
        private const int MAX_LIGHT_QUANTITY = 31;

        /// <summary>
        /// ドラッグフラグ
        /// </summary>
        private bool isDrag = false;

        /// <summary>
        /// ドラッグのオフセット
        /// </summary>
        private Point dragOffset;

        /// <summary>
        /// 表示開始軸No
        /// </summary>
        private int startAxisNo = 0;

        /// <summary>
        /// 表示数（初期値）
        /// </summary>
        private int totalAxisCount = 0;

        /// <summary>
        /// ズーム枠の始点
        /// </summary>
        private TLeftPoint zoomFrameStartLeftPoint;

        /// <summary>
        /// ズーム枠の終点
        /// </summary>
        private TLeftPoint zoomFrameEndLeftPoint;

        /// <summary>
        /// 外乱光判定タイマー情報
        /// </summary>
        private Dictionary<int, DateTime> ambientTimeDic = new Dictionary<int, DateTime>();

        /// <summary>
        /// X軸一の開始・終了ポジション格納
        /// </summary>
        private List<TLeftPoint> lstLeftPoint = new List<TLeftPoint>();

        /// <summary>
        /// バーのピーク情報格納
        /// </summary>
        private List<TPeakData> lstPeak = new List<TPeakData>();

        /// <summary>
        /// 光量データ情報格納
        /// </summary>
        private List<LightLevel> lightQuantityList;

        /// <summary>
        /// 光量の色設定
        /// </summary>
        public enum LightQuantityColor
        {
            /// <summary>
            /// The three base members take the values 0, 1 and 2, and every alias below shares one
            /// of them. ViewGraph's tests against Red and Yellow therefore also match OFF,
            /// unconformity, UnstableLight and yellow, and any other value is drawn green.
            /// </summary>
            Green,
            /// <summary>通常 (P1002)</summary>
            Normal = Green,
            /// <summary>通常 (P1003Blanking)</summary>
            green = Green,
            Yellow,
            /// <summary>不安定入光 (P1002)</summary>
            UnstableLight = Yellow,
            /// <summary>不安定入光 (P1003Blanking)</summary>
            yellow = Yellow,
            Red,
            /// <summary>OSSD OFF (P1002)</summary>
            OFF = Red,
            /// <summary>OSSD OFF (P1003Blanking)</summary>
            unconformity = Red,
        }

        /// <summary>
        /// ミューティングAの表示フラグ
        /// </summary>
        private bool visibleMutingAreaAValue = true;

        /// <summary>
        /// ミューティングBの表示フラグ
        /// </summary>
        private bool visibleMutingAreaBValue = true;

        /// <summary>
        /// 固定式ブランキングエリア
        /// </summary>
        private bool visibleBrankingAreaFixValue = false;

        /// <summary>
        /// 浮動式ブランキングエリア
        /// </summary>
        private bool visibleBrankingAreaFloatingValue = false;

        /// <summary>
        /// X軸一つ分の位置情報
        /// </summary>
        private struct TLeftPoint
        {
            /// <summary>
            /// Axis number shown in this slot. List.Find returns a default struct when nothing
            /// matches, so callers treat no == 0 as "no slot found".
            /// </summary>
            public int no;
            /// <summary>
            /// Left and right pixel edges of the slot on the graph canvas; the right edge of one
            /// slot equals the left edge of the next.
            /// </summary>
            public double leftPoint;
            public double rightPoint;
        }

        /// <summary>
        /// バーのピーク情報
        /// </summary>
        private struct TPeakData
        {
            /// <summary>
            /// Axis number the peak belongs to; as with TLeftPoint, 0 from Find means no stored
            /// peak.
            /// </summary>
            public int no;
            public DateTime time;
            /// <summary>
            /// Highest bar height seen for this axis, in pixels rather than light levels, so it
            /// matches r1.Height in ViewGraph.
            /// </summary>
            public double height;
        }

        /// <summary>
        /// Sets the default colours and strip heights. InitializeComponent must come first because
        /// the setters below touch named XAML elements such as recAreaA.
        /// </summary>
        public Graph()
        {
            // XAMLファイルを読み込み
            InitializeComponent();

            // 各項目色初期化
            BothEndsColor = Brushes.Gray;
            AmbientColor = Brushes.Black;
            BorderColor = new SolidColorBrush(Color.FromArgb(255, 43, 58, 72));
            ZoomFrameColor = Brushes.White;

            // Both heights are set before the VisibleMutingArea setters run, because each of those
            // setters calls Resize, which reads AmbientHeight and MutingAreaHeight.
            AmbientHeight = 6;

            MutingAreaHeight = 6;

            // Each of these setters calls Resize. At this point lstLeftPoint is still empty, so
            // Resize only lays out heights and positions and skips the redraw.
            VisibleMutingAreaA = true;
            VisibleMutingAreaB = true;
            // These assign the backing fields directly, so no Resize runs and recAreaFix and
            // recAreaFloating keep whatever visibility the XAML gives them.
            visibleBrankingAreaFixValue = false;
            visibleBrankingAreaFloatingValue = false;

            // Zero keeps the bars solid; ViewGraph only builds a gradient when this is above zero.
            GradientPower = 0;
        }

        /// <summary>
        /// Any size change of the parent panel re-lays out the strips and redraws the bars, zoom
        /// frame and ambient marks through Resize.
        /// </summary>
        private void stParent_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // 全体のリサイズ
            Resize();
        }

        /// <summary>
        /// ドラック処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Zoom_DragDelta(object sender, DragDeltaEventArgs e)
        {
            // Live drag of a zoom-frame thumb. It keeps at least MIN_ZOOMCOUNT slots between the
            // two frames by clamping the moving edge to the slot eight places away from the
            // opposite edge. Final snapping to a slot boundary happens later, in th_DragCompleted.
            Thumb thZoom = sender as Thumb;
            int iSerchValue = 0;
            TLeftPoint tLeftPoint = new TLeftPoint();

            // Proposed new left of the thumb; the 10-pixel checks below allow for the thumbs being
            // placed 10 pixels left of the frame edges.
            double dbThumbPosition = Canvas.GetLeft(thZoom) + e.HorizontalChange;

            // 左側のズーム枠を動かした場合
            if (thZoom.Name.ToString() == "th_LeftZoom")
            {
                // ドラッグ開始位置が不正な場合は処理しない
                if (dbThumbPosition + 10 >= 0)
                {
                    // ドラックしている箇所にポジションがあるか
                    double dbSerchValue = Canvas.GetLeft(this.recRight);
                    // Exact double match: a slot is found only when recRight's left edge sits on a
                    // slot boundary, as it does after snapping.
                    TLeftPoint seachRecRightLeftPoint = lstLeftPoint.Find((lPoint) =>
                        lPoint.leftPoint == dbSerchValue
                    );

                    // 右端のズーム枠が画面右端より右側にきていた場合、
                    // 強制で右端のズーム枠を右側により設定する
                    if (dbSerchValue > this.Width - 10)
                    {
                        // When the right frame is at the far right, a slot numbered one past the
                        // last is synthesised at Width, so the eight-slot limit counts back from
                        // the end. Example: 16 slots numbered 1 to 16 give number 17 here, and 17
                        // - 8 = 9.
                        seachRecRightLeftPoint = new TLeftPoint()
                        {
                            no = lstLeftPoint[lstLeftPoint.Count - 1].no + 1,
                            leftPoint = this.Width,
                            rightPoint = this.Width + 1,
                        };
                    }

                    // 右端のズーム枠がある場合
                    if (seachRecRightLeftPoint.no != 0)
                    {
                        // 8分割前の場合は、枠の拡大、縮小は無視
                        iSerchValue = seachRecRightLeftPoint.no - MIN_ZOOMCOUNT;

                        // Slot that the left frame may not pass. Example: Width 800, 16 slots of
                        // 50 px, right frame at 800 gives slot 9 at 400; a drag to 420 sets
                        // recLeft.Width to 400, leaving slots 9 to 16 (eight slots) between the
                        // frames.
                        tLeftPoint = lstLeftPoint.Find((lPoint) =>
                            lPoint.no == iSerchValue);

                        // ほぼ真下に移動してしまうケースがあるため調整
                        if (tLeftPoint.leftPoint < dbThumbPosition)
                        {
                            // Clamp: the left frame stops at the boundary eight slots before the
                            // right frame.
                            this.recLeft.Width = tLeftPoint.leftPoint;
                        }
                        else
                        {
                            // Within the limit, the left frame simply follows the drag.
                            this.recLeft.Width = this.recLeft.Width + e.HorizontalChange;
                        }

                    }
                    // 右端のズーム枠がない場合
                    else
                    {
                        // 8分割前の場合は、枠の拡大、縮小は無視
                        iSerchValue = lstLeftPoint.Count - MIN_ZOOMCOUNT;

                        // Without a matching right-frame slot, the limit counts back eight from
                        // the slot count. If no slot has that number, Find yields leftPoint 0, and
                        // any positive thumb position is then clamped to 0.
                        tLeftPoint = lstLeftPoint.Find((lPoint) =>
                            lPoint.no == iSerchValue);

                        // ほぼ真下に移動してしまうケースがあるため調整
                        if (tLeftPoint.leftPoint < dbThumbPosition)
                        {
                            this.recLeft.Width = tLeftPoint.leftPoint;
                        }
                        else
                        {
                            this.recLeft.Width = this.recLeft.Width + e.HorizontalChange;
                        }

                    }

                }
            }
            // 右側のズーム枠を動かした場合
            else
            {
                // ドラッグ開始位置が不正な場合は処理しない
                if (dbThumbPosition + 10 <= this.Width)
                {
                    // ドラックしている箇所にポジションがあるか
                    tLeftPoint = lstLeftPoint.Find((lPoint) =>
                        lPoint.leftPoint == this.recLeft.Width
                    );

                    // 8分割先の値を算出
                    iSerchValue = tLeftPoint.no + MIN_ZOOMCOUNT;

                    // The right thumb mirrors the left one. The slot whose left edge equals
                    // recLeft.Width gives the starting axis, and the limit lies eight axes later,
                    // or at the last axis when that would pass totalAxisCount.
                    TLeftPoint seachRightLeftPoint;
                    double dbNewRightPoint = 0;

                    // 最後尾より大きい場合は、最後尾とする
                    if (iSerchValue > totalAxisCount)
                    {
                        // Past the last axis, the limit becomes the right edge of the slot
                        // numbered totalAxisCount.
                        seachRightLeftPoint = lstLeftPoint.Find((lPoint) =>
                            lPoint.no == totalAxisCount
                        );

                        dbNewRightPoint = seachRightLeftPoint.rightPoint;
                    }
                    else
                    {
                        // 係数分進めたポジションがあるか
                        seachRightLeftPoint = lstLeftPoint.Find((lPoint) =>
                            lPoint.no == iSerchValue
                        );

                        // The left edge of the slot eight places on is where the right frame may
                        // start at the earliest.
                        dbNewRightPoint = seachRightLeftPoint.leftPoint;
                    }

                    // 該当ポジションがあるか
                    if (dbNewRightPoint > dbThumbPosition)
                    {
                        // Clamp example: recLeft.Width 0 selects slot 1, so the limit is slot 9 at
                        // 400 px. A thumb dragged to 380 leaves recRight starting at 400 with
                        // width 400, showing slots 1 to 8.
                        this.recRight.Width = this.Width - dbNewRightPoint;
                        Canvas.SetLeft(this.recRight, dbNewRightPoint);
                    }
                    else
                    {
                        // Free move: recRight shrinks from the left by the drag amount, capped at
                        // its current width so it never goes negative.
                        double deltaWidth = e.HorizontalChange;
                        if (this.recRight.Width < deltaWidth)
                        {
                            deltaWidth = this.recRight.Width;
                        }

                        this.recRight.Width = this.recRight.Width - deltaWidth;
                        Canvas.SetLeft(this.recRight, Canvas.GetLeft(this.recRight) + deltaWidth);
                    }

                }
            }
        }

        /// <summary>
        /// マウスが入った時の処理
        /// </summary>
        /// <param name="sender">イベント発生元</param>
        /// <param name="e">イベント パラメータ</param>
        private void rec_MouseEnter(object sender, MouseEventArgs e)
        {
            // ズームモードでない場合はカーソルを変更
            if (!ZoomMode)
            {
                // The hand cursor is shown only when the frame can be dragged, i.e. outside zoom
                // mode.
                this.Cursor = Cursors.Hand;
            }
        }

        /// <summary>
        /// マウスが外れた時の処理
        /// </summary>
        /// <param name="sender">イベント発生元</param>
        /// <param name="e">イベント パラメータ</param>
        private void rec_MouseLeave(object sender, MouseEventArgs e)
        {
            // If the pointer leaves a frame while the button is held, the drag is finished here by
            // snapping, because the MouseLeftButtonUp on that frame may not arrive.
            this.Cursor = Cursors.Arrow;

            // マウスのボタンが押されている場合
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // ズームエリアを調整
                ZoomAreaAdjustment(sender);
            }
        }

        /// <summary>
        /// 左ズーム枠のサイズ調整
        /// </summary>
        /// <param name="sender">イベント発生元</param>
        /// <param name="e">イベント パラメータ</param>
        private void recLeft_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Keeps the left thumb 10 px inside the left frame's right edge and a quarter of the
            // way down, then resizes the middle frame to fill the gap between the two side frames.
            Canvas.SetLeft(this.th_LeftZoom, this.recLeft.Width - 10);
            Canvas.SetTop(this.th_LeftZoom, this.recLeft.Height / 4);

            // 中央のズーム枠の幅を調整
            this.recZoomMain.Width = this.Width - this.recRight.Width - this.recLeft.Width;
        }

        /// <summary>
        /// 右ズーム枠のサイズ調整
        /// </summary>
        /// <param name="sender">イベント発生元</param>
        /// <param name="e">イベント パラメータ</param>
        private void recRight_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Same as the left frame: the right thumb sits 10 px left of the right frame's left
            // edge, and the middle frame is resized to fill the gap.
            Canvas.SetLeft(this.th_RightZoom, this.Width - this.recRight.Width - 10);
            Canvas.SetTop(this.th_RightZoom, this.recRight.Height / 4);

            // 中央のズーム枠の幅を調整
            this.recZoomMain.Width = this.Width - this.recRight.Width - this.recLeft.Width;
        }

        /// <summary>
        /// ドラック終了時の処理
        /// </summary>
        /// <param name="sender">イベント発生元</param>
        /// <param name="e">イベント パラメータ</param>
        private void th_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            // After a thumb drag ends, the moved edge is snapped to the nearer edge of the slot it
            // falls inside, and the new range is then reported through OnChangeZoom.
            Thumb thZoom = sender as Thumb;

            // 右サイドの場所
            double dbWork = Canvas.GetLeft(this.recRight);

            // 基準値として、1つの幅の半分のズレがあれば、1つ目の左端に移動
            double dbStandardPosition = this.GetWidth(lstLeftPoint.Count) / 2;

            // 左側の場合
            if (thZoom.Name.ToString() == "th_LeftZoom")
            {
                // 該当箇所があるか
                TLeftPoint serchLeftPointResult = lstLeftPoint.Find((lPoint) =>
                    lPoint.leftPoint < this.recLeft.Width && this.recLeft.Width < lPoint.rightPoint
                );

                // The edge lies strictly inside a slot. An edge already on a boundary matches
                // nothing and is left as it is.
                if (serchLeftPointResult.no > 0)
                {
                    // Half a slot decides the direction. Example: 50-px slots and recLeft.Width
                    // 130 give slot 3 (100 to 150); 100 + 25 < 130, so the edge snaps to 150.
                    if (serchLeftPointResult.leftPoint + dbStandardPosition < this.recLeft.Width)
                    {
                        this.recLeft.Width = serchLeftPointResult.rightPoint;
                    }
                    else
                    {
                        this.recLeft.Width = serchLeftPointResult.leftPoint;
                    }
                }
            }
            else
            {
                // Same rule for the right frame, using its left position. The frame's width is
                // recomputed so it still reaches the control's right edge.
                TLeftPoint serchLeftPointResult = lstLeftPoint.Find((lPoint) =>
                    lPoint.leftPoint < dbWork && dbWork < lPoint.rightPoint
                );

                if (serchLeftPointResult.no > 0)
                {
                    if (serchLeftPointResult.leftPoint + dbStandardPosition < dbWork)
                    {
                        Canvas.SetLeft(this.recRight, serchLeftPointResult.rightPoint);
                        this.recRight.Width = this.Width - serchLeftPointResult.rightPoint;
                    }
                    else
                    {
                        Canvas.SetLeft(this.recRight, serchLeftPointResult.leftPoint);
                        this.recRight.Width = this.Width - serchLeftPointResult.leftPoint;
                    }
                }
            }

            // ズーム変更発生
            OnChangeZoom();
        }

        /// <summary>
        /// グラフ枠 押下
        /// </summary>
        /// <param name="sender">イベント発生元</param>
        /// <param name="e">イベント パラメータ</param>
        private void recZoom_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Rectangle rec = sender as Rectangle;

            // Starts a frame drag and records where in the pressed rectangle the button went down,
            // so MouseMove can compute the horizontal step.
            isDrag = true;
            dragOffset = e.GetPosition(rec);
        }

        /// <summary>
        /// グラフ枠　開放
        /// </summary>
        /// <param name="sender">イベント発生元</param>
        /// <param name="e">イベント パラメータ</param>
        private void recZoom_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // ズームエリアを調整
            ZoomAreaAdjustment(sender);
        }

        /// <summary>
        /// グラフ枠 移動
        /// </summary>
        /// <param name="sender">イベント発生元</param>
        /// <param name="e">イベント パラメータ</param>
        private void recZoom_MouseMove(object sender, MouseEventArgs e)
        {
            // Moves both side frames by the same step, which shifts the zoom window sideways
            // without changing its width.
            Rectangle rec = sender as Rectangle;
            double dbdeltaX = 0;
            double dbNewX = e.GetPosition(rec).X;

            if (this.isDrag)
            {
                // The step is the pointer's move since the last event, measured in the pressed
                // rectangle's coordinates.
                dbdeltaX = dbNewX - this.dragOffset.X;

                // 押下した場所の移動先が不正な位置であれば処理しない
                if (this.recLeft.Width + dbdeltaX < 0)
                {
                    // 何もしない
                }
                else if (Canvas.GetLeft(this.recRight) + dbdeltaX > this.Width)
                {
                    // 何もしない
                }
                else
                {
                    // A step is skipped whole if it would push the left frame below 0 or the right
                    // frame's left edge past Width, so the window never leaves the graph.
                    this.recLeft.Width = this.recLeft.Width + dbdeltaX;
                    Canvas.SetLeft(this.recRight, Canvas.GetLeft(this.recRight) + dbdeltaX);

                    // recRight's width shrinks by the step, clamped at 0 when the window reaches
                    // the right edge.
                    if (this.recRight.Width - dbdeltaX < 0)
                    {
                        this.recRight.Width = 0;
                    }
                    else
                    {
                        this.recRight.Width = this.recRight.Width - dbdeltaX;
                    }
                }

                // The reference point is reset after each move so the next step is incremental.
                this.dragOffset = e.GetPosition(rec);
            }
        }

        /// <summary>
        /// グラフ枠 マウスホイール
        /// </summary>
        /// <param name="sender">イベント発生元</param>
        /// <param name="e">イベント パラメータ</param>
        private void Rectangle_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // The wheel only raises MouseZoomWheelEvent, so without a subscriber nothing happens.
            if (MouseZoomWheelEvent == null)
            {
                return;
            }

            if (ZoomMode)
            {
                // In zoom mode the shown range is shifted by one axis. Wheel down (Delta < 0) asks
                // for first + 1 to last + 1, and wheel up asks for first - 1 to last - 1.
                int iLastDataNo = lstLeftPoint.Count - 1;

                // Delta of exactly 0 raises nothing.
                if (e.Delta < 0)
                {
                    MouseZoomWheelEvent(
                        lstLeftPoint[0].no + 1,
                        lstLeftPoint[iLastDataNo].no + 1);
                }
                else if (e.Delta > 0)
                {
                    MouseZoomWheelEvent(
                        lstLeftPoint[0].no - 1,
                        lstLeftPoint[iLastDataNo].no - 1);
                }
            }
            else
            {
                // ドラックしている箇所にポジションがあるか
                double dbSerchValue = Canvas.GetLeft(this.recZoomMain);
                // Outside zoom mode the frame's range is read from the slots whose edges exactly
                // equal the middle frame's left and the right frame's left. A side with no exact
                // match gives number 0.
                TLeftPoint seachLeftPointResult = lstLeftPoint.Find(
                    (lPoint) => lPoint.leftPoint == dbSerchValue
                );

                int iStartNumber = seachLeftPointResult.no;

                // The right frame's left edge equals the right edge of the last slot inside the
                // window.
                seachLeftPointResult = lstLeftPoint.Find(
                    (lPoint) => Canvas.GetLeft(this.recRight) == lPoint.rightPoint
                );

                int iEndNumber = seachLeftPointResult.no;

                // The frame range is shifted by one, in the same direction convention as in zoom
                // mode.
                if (e.Delta < 0)
                {
                    MouseZoomWheelEvent(iStartNumber+1 , iEndNumber+1  );
                }
                else if (e.Delta > 0)
                {
                    MouseZoomWheelEvent(iStartNumber - 1, iEndNumber - 1);
                }
            }
        }

        #region 両端機能
        /// <summary>
        /// 両端機能
        /// </summary>
        private bool bothEndsValue = false;

        /// <summary>
        /// 両端機能
        /// </summary>
        public bool UseBothEnds
        {
            get
            {
                return bothEndsValue;
            }
            set
            {
                // The event fires only on a real change and before the field is stored.
                // Graph_BothEndsChange therefore gets the new state from its parameter, while
                // UseBothEnds still returns the old value.
                if ((bothEndsValue != value) && (null != BothEndsChangeEvent))
                {
                    // 変更時のイベントを起動
                    this.BothEndsChangeEvent(value);
                }

                bothEndsValue = value;
            }
        }
        #endregion

        /// <summary>
        /// 両端機能変更のイベント
        /// </summary>
        protected delegate void BothEndsChangeEventHandler(bool isOn);

        /// <summary>
        /// 両端機能変更のイベント
        /// </summary>
        private event BothEndsChangeEventHandler BothEndsChangeEvent;

        /// <summary>
        /// グラフの色
        /// </summary>
        public LightQuantityColor GraphColor
        {
            get;
            set;
        }

        /// <summary>
        /// 両端機能色
        /// </summary>
        public Brush BothEndsColor
        {
            get;
            set;
        }

        /// <summary>
        /// 枠線の色
        /// </summary>
        public Brush BorderColor
        {
            get;
            set;
        }

        /// <summary>
        /// 外乱光の色
        /// </summary>
        public Brush AmbientColor
        {
            get;
            set;
        }

        #region ピークホールド
        /// <summary>
        /// バーピークホールドフラグ
        /// </summary>
        private bool peakHoldValue = false;

        /// <summary>
        /// ピークホールドフラグ変更時処理
        /// </summary>
        public bool PeakHold
        {
            get
            {
                return peakHoldValue;
            }
            set
            {
                // Turning peak hold off removes the drawn peak markers and their stored heights,
                // so a later switch back on starts afresh. Turning it on changes nothing until the
                // next ViewGraph.
                peakHoldValue = value;
                // ピーク値保持がオフになった
                if (!value)
                {
                    //　表示していたピーク値を破棄
                    this.canPeak.Children.Clear();
                    this.lstPeak.Clear();
                }
            }
        }
        #endregion

        /// <summary>
        /// 外乱光表示エリアの高さ
        /// </summary>
        public double AmbientHeight
        {
            get;
            set;
        }

        /// <summary>
        /// ミューティングのA、Bの高さ
        /// </summary>
        public double MutingAreaHeight
        {
            get;
            set;
        }

        /// <summary>
        /// ミューティングAのデータ表示フラグ
        /// </summary>
        public bool VisibleMutingAreaA
        {
            get
            {
                return visibleMutingAreaAValue;
            }

            set
            {
                // The rectangle and its canvas are shown or collapsed together, and Resize then
                // gives the freed or needed height back to the bar graph.
                if (value == true)
                {
                    this.recAreaA.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    this.recAreaA.Visibility = System.Windows.Visibility.Collapsed;
                }
                this.canAreaA.Visibility = recAreaA.Visibility;
                visibleMutingAreaAValue = value;
                Resize();
            }
        }

        /// <summary>
        /// ミューティングAの表示色
        /// </summary>
        public Brush MutingAreaAColor
        {
            get;
            set;
        }

        /// <summary>
        /// ミューティングBのデータ表示フラグ
        /// </summary>
        public bool VisibleMutingAreaB
        {
            get
            {
                return visibleMutingAreaBValue;
            }

            set
            {
                // Same pattern as area A: the strip and its canvas follow the flag, and Resize
                // re-stacks the strips.
                if (value == true)
                {
                    this.recAreaB.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    this.recAreaB.Visibility = System.Windows.Visibility.Collapsed;
                }
                this.canAreaB.Visibility = recAreaB.Visibility;
                visibleMutingAreaBValue = value;
                Resize();
            }
        }

        /// <summary>
        /// ミューティングBの表示色
        /// </summary>
        public Brush MutingAreaBColor
        {
            get;
            set;
        }

        /// <summary>
        /// 固定式ブランキングエリアの表示フラグ
        /// </summary>
        public bool VisibleBrankingAreaFix
        {
            get
            {
                return visibleBrankingAreaFixValue ;
            }

            set
            {
                // The fixed blanking strip follows the same show/collapse and Resize pattern as
                // the muting strips.
                if (value == true)
                {
                    this.recAreaFix.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    this.recAreaFix.Visibility = System.Windows.Visibility.Collapsed;
                }
                this.canAreaFix.Visibility = recAreaFix.Visibility;
                visibleBrankingAreaFixValue = value;
                Resize();
            }
        }

        /// <summary>
        /// 固定式ブランキングエリアの表示色
        /// </summary>
        public Brush BrankingAreaFixColor
        {
            get;
            set;
        }

        /// <summary>
        /// 浮動式ブランキングエリアの表示
        /// </summary>
        public bool VisibleBrankingAreaFloating
        {
            get
            {
                return visibleBrankingAreaFloatingValue ;
            }

            set
            {
                // The floating blanking strip follows the same show/collapse and Resize pattern as
                // the muting strips.
                if (value == true)
                {
                    this.recAreaFloating.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    this.recAreaFloating.Visibility = System.Windows.Visibility.Collapsed;
                }
                this.canAreaFloating.Visibility = recAreaFloating.Visibility;
                visibleBrankingAreaFloatingValue = value;
                Resize();
            }
        }

        /// <summary>
        /// 浮動式ブランキングエリアの表示色
        /// </summary>
        public Brush BrankingAreaFloatingColor
        {
            get;
            set;
        }

        /// <summary>
        /// ズーム枠線の色
        /// </summary>
        public Brush ZoomFrameColor
        {
            get;
            set;
        }

        /// <summary>
        /// グラデーションの強さ
        /// </summary>
        public byte GradientPower
        {
            get;
            set;
        }

        /// <summary>
        /// 初期ズーム表示数
        /// </summary>
        public int InitialZoomCount
        {
            get;
            set;
        }

        /// <summary>
        /// In zoom mode the graph shows a sub-range of axes. The zoom frame and the muting and
        /// blanking strips are hidden, and the wheel and arrow methods shift the range by one axis.
        /// </summary>
        public bool ZoomMode
        {
            get;
            set;
        }
        
        /// <summary>
        /// ズーム変更時イベント
        /// </summary>
        public delegate void ChangeZoomArea(int count, int start, int end, bool flg);

        /// <summary>
        /// ズームエリア変更時のイベント
        /// </summary>
        public event ChangeZoomArea ChangeZoomAreaEvent;

        /// <summary>
        /// マウスホイールイベント
        /// </summary>
        public delegate void MouseZoomWheel(int start, int end);

        /// <summary>
        /// マウスでズーム枠を選択した時
        /// </summary>
        public event MouseZoomWheel MouseZoomWheelEvent;

        /// <summary>
        /// 戻るイベント呼出
        /// </summary>
        public delegate void MoveZoomClick(int start, int end);

        /// <summary>
        /// ズームイメージで矢印を押下した時
        /// </summary>
        public event MoveZoomClick MoveZoomClickEvent;

        /// <summary>
        /// 外乱光判定タイマーを更新しグラフ部に反映
        /// </summary>
        /// <param name="srcGrap"></param>
        /// <param name="lstTimer"></param>
        /// <returns></returns>
        public static Dictionary<int, DateTime> GetAmbientTimeMap(
            Graph srcGrap, List<AmbientTime> lstTimer)
        {
            // Returns a new map built from a copy of the graph's current ambient map, keyed by
            // axis number with the time a mark was first seen. The graph's own map is not touched;
            // the result is meant for DrawAmbient.
            Dictionary<int, DateTime> rtn = new Dictionary<int, DateTime>(srcGrap.ambientTimeDic);

            // With no timer entries the copy is returned as is, and old marks are not expired on
            // such calls.
            if (lstTimer.Count == 0)
            {
                return rtn;
            }

            // 一度3秒超えたものはタイマーから削除する
            List<int> lstDel = new List<int>();

            foreach (var kv in rtn)
            {
                // A mark lasts three seconds from when it was first added. Example: added at
                // 10:00:00, it is dropped on the first call after 10:00:03 even if its timer is
                // still non-zero, and then re-added with a new time on that same call.
                if (kv.Value.AddSeconds(3) < DateTime.Now)
                {
                    lstDel.Add(kv.Key);
                }
            }
            foreach (var del in lstDel)
            {
                rtn.Remove(del);
            }

            // Entries are taken in list order, and processing stops at the first one whose number
            // exceeds totalAxisCount, so later entries are never read.
            foreach (var timer in lstTimer)
            {
                // 入力データのTotalCountをこえたら以下無し
                if (timer.No > srcGrap.totalAxisCount)
                {
                    break;
                }

                if (timer.Value != 0)
                {
                    // An existing key keeps its original time; only new non-zero timers get
                    // DateTime.Now.
                    if (!rtn.ContainsKey(timer.No))
                    {
                        rtn.Add(timer.No, DateTime.Now);
                    }
                }
            }

            return rtn;
        }

        /// <summary>
        /// 初期描画位置を設定して、初期描画
        /// </summary>
        /// <param name="totalCount">画面に表示する軸数</param>
        /// <param name="start">表示開始番号</param>
        /// <param name="initialTotalAxisCount">初期全軸数</param>
        public void Initialize(int totalCount, int start, int initialTotalAxisCount)
        {
            // A count of zero or less leaves the control untouched.
            if (totalCount <= 0)
            {
                return;
            }

            // 枠色を設定
            this.recAreaA.Stroke = this.BorderColor;
            this.recAreaB.Stroke = this.BorderColor;
            this.recAmbient.Stroke = this.BorderColor;
            this.recGraph.Stroke = this.BorderColor;
            this.recAreaFix.Stroke = this.BorderColor;
            this.recAreaFloating.Stroke = this.BorderColor;

            // ズームかそうでないか
            if (this.ZoomMode)
            {
                // Zoom mode hides all four strips. Each setter calls Resize, so the graph takes
                // the full height below the ambient strip.
                this.VisibleMutingAreaA = false;
                this.VisibleMutingAreaB = false;
                this.VisibleBrankingAreaFix = false;
                this.VisibleBrankingAreaFloating = false;
            }
            else
            {
                this.recZoomMain.Stroke = this.ZoomFrameColor;
            }

            // 下地を再設定
            this.MemoriReset(totalCount, start, start, totalCount);

            // MemoriReset above rebuilt the slots with the frame covering all of them, so the
            // frame is recorded as running from the first slot to slot index totalCount - 1.
            // Resize uses these two slots to restore the frame.
            this.zoomFrameStartLeftPoint = this.lstLeftPoint[0];
            this.zoomFrameEndLeftPoint = this.lstLeftPoint[totalCount - 1];

            // 表示開始軸番号
            this.startAxisNo = start;

            // 表示数（初期値）
            this.totalAxisCount = initialTotalAxisCount;

            //　両端機能のイベントを設定
            this.BothEndsChangeEvent -= new BothEndsChangeEventHandler(Graph_BothEndsChange);
            // Removing before adding keeps one subscription when Initialize is called repeatedly.
            this.BothEndsChangeEvent += new BothEndsChangeEventHandler(Graph_BothEndsChange);

            // Clears any bars, ambient marks and peaks left from a previous axis layout.
            InitializeCanvas();
        }       

        /// <summary>
        /// キャンバス初期化処理
        /// </summary>
        public void InitializeCanvas()
        {
            // グラフ消去
            if (canGraph.Children.Count != 0)
            {
                // Wipes the bars, ambient marks and peak markers. The ambient map and peak list
                // are cleared only when their canvases held something.
                this.canGraph.Children.Clear();
            }

            // アンビエントを消去
            if (cvAmbient.Children.Count != 0)
            {
                this.cvAmbient.Children.Clear();

                // アンビエントのタイマーをクリアする
                this.ambientTimeDic.Clear();
            }

            // ピークを消去
            if (canPeak.Children.Count != 0)
            {
                this.canPeak.Children.Clear();

                // ピーク情報を消去
                this.lstPeak.Clear();
            }
        }

        /// <summary>
        /// グラフの表示
        /// </summary>
        /// <param name="lstLightQuantity">光量</param>
        public void ViewGraph(List<LightLevel> lstLightQuantity)
        {
            // 光量データをセット
            double dbWidth = 0;
            // Draws one bar per slot. The height scale is derived from the graph canvas height,
            // and the list is stored so Resize can redraw it later.
            double dbHeight = 0;

            // 光量色
            Brush c;
            Brush workBorderColor = null;

            // A null list leaves the current bars in place and keeps the stored list.
            if (lstLightQuantity == null)
            {
                return;
            }
            // Pixels per light level, scaled so level 31 fills the canvas minus 2 px. Example:
            // canvas height 126 gives (126 - 2) / 31 = 4 px per level, so level 10 draws 40 px
            // high.
            double dbHeightStandardValue = (this.canGraph.Height - 2) / MAX_LIGHT_QUANTITY;

            // グラフを表示するための情報を保持
            lightQuantityList = lstLightQuantity;

            // バーの横幅
            dbWidth = this.GetWidth(this.lstLeftPoint.Count);

            // 両端機能更新
            this.Graph_BothEndsChange(this.UseBothEnds);

            // グラフを消去
            this.canGraph.Children.Clear();

            // 出力箇所の判別
            for (int i = 0; i < this.lstLeftPoint.Count; i++)
            {

                // The list is indexed by axis number minus 1, so it must hold an entry for the
                // highest axis number currently shown.
                dbHeight = dbHeightStandardValue * lstLightQuantity[this.lstLeftPoint[i].no - 1].Quantity;

                // The fill has alpha 100 of 255 so it is translucent, while the stroke uses the
                // same hue at full opacity.
                int color = 100;

                // 光量毎の色選択
                if (GraphColor == LightQuantityColor.Red)
                {
                    // The colour is chosen once per bar from GraphColor, so every bar in one call
                    // has the same colour.
                    c = new SolidColorBrush(Color.FromArgb((byte)color, 255, 0, 0));
                    workBorderColor = new SolidColorBrush(Color.FromArgb((byte)255, 255, 0, 0));
                }
                else if (GraphColor == LightQuantityColor.Yellow)
                {
                    c = new SolidColorBrush(Color.FromArgb((byte)color, 0xff, 0xb6, 0x00));
                    workBorderColor = new SolidColorBrush(Color.FromArgb((byte)255, 0xff, 0xb6, 0x00));
                }
                else
                {
                    c = new SolidColorBrush(Color.FromArgb((byte)color, 0, 255, 0));
                    workBorderColor = new SolidColorBrush(Color.FromArgb((byte)255, 0, 255, 0));
                }

                // With a gradient, the fill runs from the translucent colour at the top to alpha
                // GradientPower at the bottom. The line runs at x 0.2275 from y 0.505 to 0.995 of
                // the bar's box.
                if (GradientPower > 0)
                {
                    Color toColor = ((SolidColorBrush)c).Color;
                    Color fromColor = Color.FromArgb(GradientPower, toColor.R, toColor.G, toColor.B);
                    var stops = new GradientStopCollection();
                    stops.Add(new GradientStop(fromColor, 0.0));
                    stops.Add(new GradientStop(toColor, 1.0));

                    c = new LinearGradientBrush(toColor, fromColor, new Point(0.2275, 0.505), new Point(0.2275, 0.995));
                }

                // The bar is anchored at the canvas bottom and grows upward by its height.
                Rectangle r1 = new Rectangle()
                {
                    Height = dbHeight,
                    Width = dbWidth,
                    Fill = c,
                    Stroke = workBorderColor,
                    StrokeThickness = 2,
                };

                this.canGraph.Children.Add(r1);

                Canvas.SetLeft(r1, this.lstLeftPoint[i].leftPoint);
                Canvas.SetBottom(r1, 0);

                // ピークホールドフラグがオンの場合
                if (this.PeakHold)
                {
                    // Noで過去値を探す
                    TPeakData fondPeakData = this.lstPeak.Find((peak) =>
                        peak.no == this.lstLeftPoint[i].no
                    );
                    // No stored peak for this axis. A marker is created only when the level is
                    // non-zero, so empty axes get no peak until they first see light.
                    if (fondPeakData.no <= 0)
                    {
                        // ピーク値の初期設定
                        if (lstLightQuantity[this.lstLeftPoint[i].no - 1].Quantity != 0)
                        {
                            // ピーク値を新規で表示
                            Rectangle rPeak = new Rectangle()
                            {
                                Fill = c,
                                Stroke = workBorderColor,
                                StrokeThickness = 2,
                                Height = dbHeightStandardValue,
                                Width = dbWidth
                            };
                            this.canPeak.Children.Add(rPeak);
                            Canvas.SetLeft(rPeak, this.lstLeftPoint[i].leftPoint);
                            // The marker is one level tall, with its bottom one level below the
                            // bar top, so it sits over the bar's top edge.
                            Canvas.SetBottom(rPeak, r1.Height - dbHeightStandardValue);

                            // ピークの新規追加
                            TPeakData peakData = new TPeakData();
                            peakData.no = this.lstLeftPoint[i].no;
                            peakData.time = System.DateTime.Now;
                            peakData.height = r1.Height;
                            this.lstPeak.Add(peakData);
                        }
                    }
                    else
                    {
                        // ピーク値現在値の高さ設定
                        double dbHeightWork = (fondPeakData.height < r1.Height) ? r1.Height : fondPeakData.height;

                        // ピーク値情報の削除
                        this.lstPeak.Remove(fondPeakData);

                        // 同じ場所にピーク値があれば削除
                        foreach (object child in this.canPeak.Children)
                        {
                            // 見つかったとき
                            if (child is Rectangle)
                            {
                                // The old marker for this axis is found by its left position and
                                // removed.
                                if (Canvas.GetLeft((Rectangle)child) == this.lstLeftPoint[i].leftPoint)
                                {
                                    // Stopping right after removal ends the enumeration;
                                    // continuing a foreach over a collection that was just changed
                                    // would throw.
                                    this.canPeak.Children.Remove((Rectangle)child);
                                    break;
                                }
                            }
                        }

                        // ピーク値の新規表示
                        Rectangle rPeak = new Rectangle()
                        {
                            Fill = c,
                            Stroke = workBorderColor,
                            StrokeThickness = 2,
                            Height = dbHeightStandardValue,
                            Width = dbWidth
                        };
                        this.canPeak.Children.Add(rPeak);
                        Canvas.SetLeft(rPeak, this.lstLeftPoint[i].leftPoint);
                        // The marker is placed at the higher of the stored peak and the current
                        // bar, so it only rises while peak hold is on.
                        Canvas.SetBottom(rPeak, dbHeightWork - dbHeightStandardValue);

                        // ピークの新規追加
                        TPeakData peakData = new TPeakData();
                        peakData.no = this.lstLeftPoint[i].no;
                        peakData.time = System.DateTime.Now;
                        peakData.height = dbHeightWork;
                        this.lstPeak.Add(peakData);
                    }
                }

            }
        }

        /// <summary>
        /// 表示数を変更
        /// </summary>
        /// <param name="displayAxisCount">軸数</param>
        public void ChangeAxisCount(int displayAxisCount, int start, int end)
        {
            // 全体の表示数を再設定
            this.totalAxisCount = displayAxisCount;

            // 軸変更を行う時はピーク値を破棄
            this.canPeak.Children.Clear();

            // 外乱光表示カンバスの子要素削除
            this.cvAmbient.Children.Clear();

            double dbWidth = this.GetWidth(this.totalAxisCount);

            // Rebuilds the slots for the new count, with the frame from start to end. The peak and
            // ambient canvases are cleared, but lstPeak and the ambient map are kept.
            this.MemoriReset(this.totalAxisCount, start, start, end);
        }

        /// <summary>
        /// 左方向ボタン押下時の処理
        /// </summary>
        public void DoMoveLeft()
        {
            // 表示数
            int lastNo = lstLeftPoint.Count - 1;

            // Asks the host to show the range one axis lower. The control itself does not move
            // anything here.
            if (MoveZoomClickEvent != null)
            {
                MoveZoomClickEvent(lstLeftPoint[0].no - 1, lstLeftPoint[lastNo].no - 1);
            }
        }

        /// <summary>
        /// 右方向ボタン押下時の処理
        /// </summary>
        public void DoMoveRight()
        {
            // 表示数
            int lastNo = lstLeftPoint.Count - 1;

            // Asks the host to show the range one axis higher.
            if (MoveZoomClickEvent != null)
            {
                MoveZoomClickEvent(lstLeftPoint[0].no + 1, lstLeftPoint[lastNo].no + 1);
            }
        }

        /// <summary>
        /// エリアAの設定
        /// </summary>
        /// <param name="lstArea"></param>
        public void SetAreaA(List<MutingArea> lstArea)
        {
            // All four strip setters share SetArea and differ only in the target canvas and
            // colour.
            this.SetArea(lstArea, this.canAreaA, this.MutingAreaAColor);
        }

        /// <summary>
        /// エリアBの設定
        /// </summary>
        /// <param name="lstArea"></param>
        public void SetAreaB(List<MutingArea> lstArea)
        {
            this.SetArea(lstArea, this.canAreaB, this.MutingAreaBColor);
        }

        /// <summary>
        /// 固定式ブランキングエリアの設定
        /// </summary>
        /// <param name="lstArea"></param>
        public void SetAreaFix(List<MutingArea> lstArea)
        {
            this.SetArea(lstArea, this.canAreaFix, this.BrankingAreaFixColor);
        }

        /// <summary>
        /// 浮動式ブランキングエリアの設定
        /// </summary>
        /// <param name="lstArea"></param>
        public void SetAreaFloating(List<MutingArea> lstArea)
        {
            this.SetArea(lstArea, this.canAreaFloating, this.BrankingAreaFloatingColor);
        }

        /// <summary>
        /// ズーム枠の設定
        /// </summary>
        /// <param name="iStart">枠の開始番号</param>
        /// <param name="iEnd">枠の終了番号</param>
        public void SetZoomArea(int iStart, int iEnd)
        {
            // 開始位置と終了位置の次のポジションを探す
            TLeftPoint startLeftPoint = lstLeftPoint.Find((lPoint) =>
                lPoint.no == iStart
            );
            // The frame's right side starts at the left edge of the slot after iEnd, so that slot
            // is looked up as well.
            TLeftPoint nextLeftPoint = lstLeftPoint.Find((lPoint) =>
                lPoint.no == iEnd + 1
            );

            // 開始位置が無い場合は処理しない
            if (startLeftPoint.no == 0)
            {
                // An unknown start number leaves the frame unchanged and raises no event.
                return;
            }

            // The end is compared with the slot count, so numbering is taken to start at 1.
            // Example: 16 slots of 50 px and SetZoomArea(3, 10) put recLeft.Width at 100 and
            // recRight at 500 with width 300.
            if (iEnd < lstLeftPoint.Count)
            {
                // 終了位置の次のポジションが無い場合は処理しない
                if (nextLeftPoint.no == 0)
                {
                    return;
                }

                this.recLeft.Width = startLeftPoint.leftPoint;
                Canvas.SetLeft(this.recRight, nextLeftPoint.leftPoint);
                this.recRight.Width = this.Width - nextLeftPoint.leftPoint;

                OnChangeZoom();
            }
            else if (iEnd == lstLeftPoint.Count)
            {
                // 終了位置が最後尾の場合は右端まで
                this.recLeft.Width = startLeftPoint.leftPoint;
                // When the end is the last slot the right frame collapses at the right edge. An
                // end beyond the slot count changes nothing.
                Canvas.SetLeft(this.recRight, this.Width);
                this.recRight.Width = 0;

                OnChangeZoom();
            }
        }

        /// <summary>
        /// 両端機能変更時の処理
        /// </summary>
        /// <param name="isOn">両端機能のON/OFFフラグ</param>
        private void Graph_BothEndsChange(bool isOn)
        {
            // The end marks are redrawn from scratch each time.
            this.canBothEnds.Children.Clear();

            // Each mark is one slot wide. Outside zoom mode both are drawn. In zoom mode the left
            // one shows only when the first axis shown is startAxisNo, and the right one only when
            // the last shown is the final axis. Example: start 1 and 32 axes make axis 32 the
            // final one.
            if (isOn)
            {
                // バーの横幅
                double width = this.GetWidth(this.lstLeftPoint.Count);

                // ズームモードでない、または開始軸を含む場合は、開始軸に表示する
                if ((!this.ZoomMode) ||
                    (this.lstLeftPoint[0].no == this.startAxisNo))
                {
                    // 表示開始位置
                    Rectangle r1 = new Rectangle()
                    {
                        Height = this.canBothEnds.Height,
                        Width = width,
                        Fill = this.BothEndsColor
                    };

                    this.canBothEnds.Children.Add(r1);
                    Canvas.SetLeft(r1, 0);
                    Canvas.SetTop(r1, 0);
                }

                // ズームモードでないまたは、終端軸を表示する
                if ((!this.ZoomMode) ||
                    (this.lstLeftPoint[this.lstLeftPoint.Count - 1].no == this.totalAxisCount + this.startAxisNo - 1))
                {
                    // 表示終了位置
                    Rectangle r2 = new Rectangle()
                    {
                        Height = this.canBothEnds.Height,
                        Width = width,
                        Fill = this.BothEndsColor,
                    };
                    this.canBothEnds.Children.Add(r2);
                    Canvas.SetLeft(r2, this.Width - width);
                    Canvas.SetTop(r2, 0);
                }
            }
        }

        /// <summary>
        /// ミューティングエリア枠設定
        /// </summary>
        /// <param name="lstArea">設定値</param>
        /// <param name="can">出力箇所</param>
        /// <param name="color">エリアの色</param>
        private void SetArea(List<MutingArea> lstArea, Canvas can, Brush color)
        {
            // Draws each area as one rectangle over its axes, clipped to the axes currently shown;
            // the rectangle's Tag holds its clipped first axis.
            can.Children.Clear();

            // バーの横幅
            double dbWidth = this.GetWidth(this.lstLeftPoint.Count);

            // 表示開始位置
            int lastValue = this.lstLeftPoint[0].no;

            // 表示終わり位置
            int endValue = this.lstLeftPoint[this.lstLeftPoint.Count - 1].no;

            // 渡されたエリアの分、不用な部分を消去して、矩形を表示
            foreach (MutingArea area in lstArea)
            {
                // 表示する情報
                int startValue = area.Start;
                int stopValue = area.End;

                // An area that both starts after the first shown axis and ends after the last one
                // is skipped.
                if ((startValue > lastValue) && (stopValue > endValue))
                {
                    // 開始値と終了値が表示範囲よりも大きい場合
                    continue;  // 何も表示しない

                }
                else
                {
                    // 画面位置
                    double iStartPoint = (startValue - lastValue - this.startAxisNo + 1) * dbWidth;   // 出力開始位置

                    // 開始値が表示開始位置よりも小さい場合、開始値を開始位置に短縮
                    if (startValue < lastValue)
                    {
                        // An area starting before the window is clipped to the window's first axis
                        // and drawn from x = 0.
                        startValue = lastValue;
                        iStartPoint = 0;
                    }

                    // 終了値が最後の値よりも大きい場合は、最後の値に短縮
                    if (stopValue > endValue)
                    {
                        stopValue = endValue;
                    }

                    // Example: first shown axis 1, startAxisNo 1, 50-px slots and area 3 to 5 give
                    // x = (3 - 1 - 1 + 1) * 50 = 100 and 3 slots, so width 150 over slots 3 to 5.
                    int iCount = stopValue - startValue + 1;        // 出力数

                    // 指定された分を出力
                    Rectangle rec = new Rectangle()
                    {
                        Width = iCount * dbWidth,
                        Height = can.Height,
                        Fill = color
                    };

                    // 小さい方の値を設定
                    rec.Tag = startValue;

                    // グラフに突っ込む　
                    can.Children.Add(rec);
                    Canvas.SetLeft(rec, iStartPoint);
                    Canvas.SetTop(rec, 0);
                }
            }

        }

        /// <summary>
        /// バーの横幅取得処理
        /// </summary>
        /// <param name="allCount"></param>
        /// <returns></returns>
        private double GetWidth(int allCount)
        {
            // Slot width is the control's Width property divided by the slot count, so all layout
            // follows the width assigned to the control rather than its rendered size.
            double dbRet;

            // バーの横幅
            dbRet = this.Width / allCount;

            return dbRet;
        }

        /// <summary>
        /// メモリを表示する処理
        /// </summary>
        /// <param name="count"></param>
        private void SetMemori(int count, double width, int start)
        {
            // Rebuilds the divider lines and the slot list together, so lstLeftPoint always
            // matches the lines drawn.
            this.cvMemori.Children.Clear();
            this.lstLeftPoint.Clear();

            for (int i = 1; i <= count; ++i)
            {
                // 最後の表示値以外は線を引く
                if (i < count)
                {
                    // Dividers are drawn between slots only; the graph's own border supplies the
                    // outer edges.
                    Line l = new Line();
                    l.Stroke = this.BorderColor;
                    l.StrokeThickness = 1;
                    l.X1 = i * width;
                    l.X2 = i * width;
                    l.Y1 = 0;
                    l.Y2 = this.Height;

                    this.cvMemori.Children.Add(l);
                }

                TLeftPoint addPosition = new TLeftPoint();
                // Example: count 4, width 200 and start 5 give slots 5 to 8 with left edges 0,
                // 200, 400 and 600.
                addPosition.no = start + (i - 1);
                addPosition.leftPoint = (i - 1) * width;
                if (i == count)
                {
                    // The last slot ends exactly at Width, so rounding in count * width cannot
                    // leave a gap at the right.
                    addPosition.rightPoint = this.Width;
                }
                else
                {
                    addPosition.rightPoint = i * width;
                }

                // リストに追加
                this.lstLeftPoint.Add(addPosition);
            }
        }

        /// <summary>
        /// ズームエリアの調整
        /// </summary>
        private void ZoomAreaAdjustment(object sender)
        {
            // 右サイドの場所
            double dbRight = Canvas.GetLeft(this.recRight);

            // Ends any frame drag, then snaps both frame edges to the nearer edge of their slots
            // and reports the result.
            isDrag = false;

            // 該当箇所があるか（左、右のズーム枠）
            TLeftPoint tLeftPoint = lstLeftPoint.Find((lPoint) =>
                lPoint.leftPoint < this.recLeft.Width && this.recLeft.Width < lPoint.rightPoint
            );

            // The right edge may sit on a slot's right boundary (<=), while the left edge must lie
            // strictly inside a slot.
            TLeftPoint tRightPoint = lstLeftPoint.Find((lPoint) =>
                lPoint.leftPoint < dbRight && dbRight <= lPoint.rightPoint
            );

            // ポジションが存在する場合はマスの近いほうに移動する
            if (tLeftPoint.no > 0 && tRightPoint.no > 0)
            {
                // マスの移動基準の境目を算出
                double dbStandardPosition = GetWidth(lstLeftPoint.Count) / 2;

                // 左側のズームフレーム押下時
                if (tLeftPoint.leftPoint + dbStandardPosition < this.recLeft.Width)
                {
                    // Snapping happens only when both edges were found. If the left edge is
                    // already on a boundary, neither edge is moved.
                    this.recLeft.Width = tLeftPoint.rightPoint;
                }
                else
                {
                    this.recLeft.Width = tLeftPoint.leftPoint;
                }

                // 右側のズームフレーム押下時
                if (tRightPoint.leftPoint + dbStandardPosition < dbRight)
                {
                    Canvas.SetLeft(this.recRight, tRightPoint.rightPoint);
                    this.recRight.Width = this.Width - tRightPoint.rightPoint;

                }
                else
                {
                    Canvas.SetLeft(this.recRight, tRightPoint.leftPoint);
                    this.recRight.Width = this.Width - tRightPoint.leftPoint;
                }
            }

            // The zoom change is reported even when nothing was snapped.
            OnChangeZoom();
        }

        /// <summary>
        /// メモリを再設定
        /// </summary>
        /// <param name="count">マスの数</param>
        /// <param name="leftNo">枠の左値</param>
        /// <param name="rightNo"> 枠の右値</param>
        private void MemoriReset(int count, int start, int leftNo, int rightNo)
        {
            // バーの横幅
            double dbWidth = this.GetWidth(count);

            // メモリを表示する
            this.SetMemori(count, dbWidth, start);

            // ズームでなければ
            if (!this.ZoomMode)
            {
                // Outside zoom mode the frame is placed from leftNo to rightNo. The left frame
                // covers the slots before leftNo, and rightNo - 1 is used as a list index for the
                // right frame's left edge.
                this.canZoom.Visibility = Visibility.Visible;

                // ズーム枠の再設定
                if (count > 0)
                {
                    Canvas.SetLeft(this.recLeft, 0);
                    // Example: 16 slots of 50 px, start 1, leftNo 3 and rightNo 10 give
                    // recLeft.Width 100, recRight at 500 and recRight.Width 800 - 500 = 300.
                    this.recLeft.Width = dbWidth * (leftNo - start);
                    Canvas.SetLeft(this.th_LeftZoom, this.recLeft.Width - 10);

                    // 右のズーム枠
                    Canvas.SetLeft(this.recRight, lstLeftPoint[rightNo - 1].rightPoint);

                    // Clamped at 0 so the right frame never gets a negative width.
                    double dbCalcWidth = this.Width - (dbWidth * (rightNo - start + 1));
                    if (dbCalcWidth < 0) { dbCalcWidth = 0; }

                    this.recRight.Width = dbCalcWidth;
                    Canvas.SetLeft(this.th_RightZoom, Canvas.GetLeft(this.recRight) - 10);
                }
            }
            else
            {
                this.canZoom.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 再サイズ
        /// </summary>
        private void Resize()
        {
            // 外乱光表示領域の調整
            this.cvAmbient.Height = this.AmbientHeight;
            // The ambient strip is always at the top. The bars, their border and the peak canvas
            // start just below it.
            this.recAmbient.Height = this.AmbientHeight;

            // データ表示領域の調整
            Canvas.SetTop(this.canGraph, this.AmbientHeight);
            Canvas.SetTop(this.recGraph, this.AmbientHeight);

            // ピーク値のキャンバスの位置を変更
            Canvas.SetTop(this.canPeak, this.AmbientHeight);

            // The middle frame is only resized when the side frames leave a positive gap.
            if ((this.Width - this.recLeft.Width - this.recRight.Width) > 0)
            {
                // 中央のズーム枠の横幅を調整
                this.recZoomMain.Width = this.Width - this.recLeft.Width - this.recRight.Width;
            }

            if (!this.ZoomMode)
            {
                // 表示するミューティングエリア類の高さを算出
                double dbAreaValue = 0;
                // Sums the height of the visible strips; the bar graph gets whatever height is
                // left.
                int cntAssignedArea = 0;

                if (VisibleMutingAreaA)
                {
                    dbAreaValue += this.MutingAreaHeight;
                    cntAssignedArea++;
                }

                if (VisibleMutingAreaB)
                {
                    dbAreaValue += this.MutingAreaHeight;
                    cntAssignedArea++;
                }

                if (VisibleBrankingAreaFix)
                {
                    dbAreaValue += MutingAreaHeight;
                    cntAssignedArea++;
                }

                if (VisibleBrankingAreaFloating)
                {
                    dbAreaValue += MutingAreaHeight;
                    cntAssignedArea++;
                }

                // 残りの値を算出
                int cnt = cntAssignedArea;


                // グラフ領域の高さを調整
                this.canGraph.Height = this.Height - this.AmbientHeight - dbAreaValue;

                this.canAreaA.Height = this.MutingAreaHeight;
                this.canAreaB.Height = this.MutingAreaHeight;
                this.canAreaFix.Height = this.MutingAreaHeight;
                this.canAreaFloating.Height = this.MutingAreaHeight;

                // ミューティングエリアAがONの場合
                if (this.VisibleMutingAreaA && (cnt != 0))
                {
                    // Visible strips are stacked upward from the bottom in the order A, B, fixed,
                    // floating. Example: all four visible, strip height 6 and Height 200 give tops
                    // 176, 182, 188 and 194.
                    if (cntAssignedArea == cnt)
                    {
                        Canvas.SetTop(recAreaA, this.Height - dbAreaValue);
                        Canvas.SetTop(canAreaA, this.Height - dbAreaValue);
                    }
                    else
                    {
                        Canvas.SetTop(recAreaA, this.Height - this.MutingAreaHeight * cnt);
                        Canvas.SetTop(canAreaA, this.Height - this.MutingAreaHeight * cnt);
                    }

                    cnt--;
                }
                // ミューティングエリアBがONの場合
                if (this.VisibleMutingAreaB && (cnt != 0))
                {
                    if (cntAssignedArea == cnt)
                    {
                        Canvas.SetTop(recAreaB, this.Height - dbAreaValue);
                        Canvas.SetTop(canAreaB, this.Height - dbAreaValue);
                    }
                    else
                    {
                        Canvas.SetTop(recAreaB, this.Height - this.MutingAreaHeight * cnt);
                        Canvas.SetTop(canAreaB, this.Height - this.MutingAreaHeight * cnt);
                    }

                    cnt--;
                }

                if (this.VisibleBrankingAreaFix && (cnt != 0))
                {
                    if (cntAssignedArea == cnt)
                    {
                        Canvas.SetTop(recAreaFix, this.Height - dbAreaValue);
                        Canvas.SetTop(canAreaFix, this.Height - dbAreaValue);
                    }
                    else
                    {
                        Canvas.SetTop(recAreaFix, this.Height - this.MutingAreaHeight * cnt);
                        Canvas.SetTop(canAreaFix, this.Height - this.MutingAreaHeight * cnt);
                    }

                    cnt--;
                }

                // ブランキングエリアの浮動式がONの場合
                if (this.VisibleBrankingAreaFloating && (cnt != 0))
                {
                    if (cntAssignedArea == cnt)
                    {
                        Canvas.SetTop(recAreaFloating, this.Height - dbAreaValue);
                        Canvas.SetTop(canAreaFloating, this.Height - dbAreaValue);
                    }
                    else
                    {
                        Canvas.SetTop(recAreaFloating, this.Height - this.MutingAreaHeight * cnt);
                        Canvas.SetTop(canAreaFloating, this.Height - this.MutingAreaHeight * cnt);
                    }

                    cnt--;
                }
            }
            else
            {
                // ズームの場合
                this.canGraph.Height = this.Height - this.AmbientHeight;
            }

            // The border, peak canvas and end-mark canvas all follow the graph height so they stay
            // aligned with the bars.
            this.recGraph.Height = this.canGraph.Height;

            // ピーク値のキャンバスの大きさを変更
            this.canPeak.Height = this.canGraph.Height;

            // 両端機能の領域の調整
            this.canBothEnds.Height = this.canGraph.Height;

            // グラフ情報が取れているか
            if (this.lstLeftPoint.Count > 0)
            {
                // グラフ位置調整や光量出力等
                this.MemoriReset(this.lstLeftPoint.Count, this.lstLeftPoint[0].no, this.zoomFrameStartLeftPoint.no, this.zoomFrameEndLeftPoint.no);

                // グラフ情報を削除
                this.canPeak.Children.Clear();
                // Peak markers are cleared and then redrawn from lstPeak by ViewGraph, together
                // with the bars and ambient marks, at the new size.
                this.ViewGraph(this.lightQuantityList);

                // 外乱光を再描画
                this.DrawAmbient(this.ambientTimeDic);
            }
        }

        /// <summary>
        /// ズームを補正
        /// </summary>
        private void OnChangeZoom()
        {
            // 表示数
            int iCount = 0;
            // Converts the frame's pixel edges back into axis numbers and sends the count, first
            // and last axes, and whether the window reaches the last slot.
            int iStart = 0;
            int iEnd = 0;
            bool rtnOver = false;

            // 実際どこまで表示をしているか取得
            TLeftPoint resultLeftPoint = lstLeftPoint.Find((lPoint) =>
                lPoint.leftPoint == this.recLeft.Width
            );
            // The match is an exact double comparison, so it relies on recLeft.Width having been
            // set from a slot boundary; without a match the start is 0.
            iStart = resultLeftPoint.no;

            // 右
            double dbWork = Canvas.GetLeft(this.recRight);

            TLeftPoint resultRightPoint = lstLeftPoint.Find((lPoint) =>
                lPoint.rightPoint == dbWork
            );
            // 右端の場合
            if (resultRightPoint.no == 0)
            {
                // With no exact match, as when the right frame is at Width, the last slot is taken
                // as the end.
                resultRightPoint = lstLeftPoint[lstLeftPoint.Count - 1];
            }

            iEnd = resultRightPoint.no;

            iCount = iEnd - iStart + 1;

            // 終了位置が全体の最後の位置か
            if (iEnd == lstLeftPoint.Count)
            {
                // Example: 50-px slots, recLeft.Width 100 and recRight at 500 give start 3, end 10
                // and count 8; rtnOver is true only when the end equals the slot count.
                rtnOver = true;
            }

            // 表示数と開始位置をPCへ通知
            if (null != ChangeZoomAreaEvent)
            {
                this.ChangeZoomAreaEvent(iCount, iStart, iEnd, rtnOver);
            }

            // 求めた値を保つ
            this.zoomFrameStartLeftPoint = resultLeftPoint;
            // These two slots are what Resize uses to put the frame back after re-laying out.
            this.zoomFrameEndLeftPoint = resultRightPoint;
        }

        /// <summary>
        /// 外乱光設定
        /// </summary>
        /// <param name="dicAmbientTime"></param>
        public void DrawAmbient(Dictionary<int, DateTime> dicAmbientTime)
        {
            // 情報保管
            this.ambientTimeDic = dicAmbientTime;

            // バーの横幅
            double dbWidth = this.GetWidth(this.lstLeftPoint.Count);

            // 外乱光表示カンバスの子要素削除
            this.cvAmbient.Children.Clear();

            // The given map replaces the stored one by reference. Key k is drawn over the slot
            // numbered k + 1, and keys outside the shown slots draw nothing.
            foreach (var kv in dicAmbientTime)
            {
                // ビュー上の位置に変換する
                TLeftPoint resultLeftPoint = this.lstLeftPoint.Find((lPoint) =>
                    lPoint.no == kv.Key + 1
                );

                // 位置が取得できた場合のみ表示
                if (resultLeftPoint.no > 0)
                {
                    // バーを生成して表示する
                    Rectangle rec = new Rectangle()
                    {
                        Width = dbWidth,
                        Height = this.cvAmbient.Height,
                        Fill = this.AmbientColor,
                        Tag = resultLeftPoint.no
                    };

                    this.cvAmbient.Children.Add(rec);
                    Canvas.SetLeft(rec, resultLeftPoint.leftPoint);
                    Canvas.SetTop(rec, 0);
                }
            }
        }

        /// <summary>
        /// ミューティングエリアリフレッシュ
        /// </summary>
        public void RefreshMutingArea(object sender)
        {
            // ズームエリアを調整
            this.ZoomAreaAdjustment(sender);
        }
    }
}
