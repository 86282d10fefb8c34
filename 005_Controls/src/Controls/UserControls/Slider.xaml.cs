/*
 * Draws a WPF slider where bars mark muting areas over a row of numbered axes. SetMemori lays out
 * the visible window of axes as grid lines and builds lstLeftPoint, a table of each axis's pixel
 * span. Each MutingArea in lstBar is drawn on canBar as a Thumb whose Tag holds the area's No and
 * whose Name is "bar" plus that No. Clicking free space adds a bar, dragging a bar moves it, and
 * the separate left and right handle thumbs stretch it. During a drag only pixels change; when the
 * drag completes the edges are snapped to axis boundaries and written back into the area's Start
 * and End, and ChangeDataEvent reports a copied list. The overall axis count is set only by
 * Initialize, and the BothEnds setting keeps bars off the first and last overall axes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

using Common.Xml.LightCurtain;

using Common.Util;

using BarNo = System.Int32;
using MutingArea = Common.Xml.LightCurtain.MutingArea;

using Common.Properties;

namespace Controls.UserControls
{
    /// <summary>
    /// Slider.xaml の相互作用ロジック
    /// </summary>
    /// 
    public partial class Slider : UserControl
    {
        #region 定数

        /// <summary>
        /// Barのネーム用の接頭語
        /// </summary>
        private const String BAR_NAME_PRIFIX = "bar";

        /// <summary>
        /// 全軸数のスタート番号
        /// </summary>
        private const Int32 ALL_AXIS_START_NO = 1;

        #endregion

        #region 変数

        /// <summary>
        /// 軸数値
        /// </summary>
        private int iCountAxis;
        /// <summary>
        /// 軸開始値
        /// </summary>
        private int iStartAxis;

        /// <summary>
        /// 作業中の開始軸位置を覚えておくための作業変数
        /// </summary>
        /// <remarks>
        /// デフォルトの０は特に意味を持たない初期値で、
        /// 上記作業に有意な意味を持つデータではない。
        /// </remarks>
        private int iStartWork = 0;

        /// <summary>
        /// クリックフラグ
        /// </summary>
        private Boolean clickFlg = true;

        /// <summary>
        /// Barのリスト
        /// </summary>
        private List<MutingArea> lstBar = new List<MutingArea>();

        /// <summary>
        /// Index 0 is the first visible axis, so lstLeftPoint[0].no is the offset used everywhere
        /// to turn axis numbers into positions. The last entry gives the last visible axis number.
        /// </summary>
        private List<TLeftPoint> lstLeftPoint = new List<TLeftPoint>();

        /// <summary>
        /// ドラッグ開始情報
        /// </summary>
        private DragStartInfo m_DragStartInfo;

        /// <summary>
        /// ドラッグで細かくカーソルが動いた時の値のバックアップ
        /// </summary>
        private Double m_MoveMouseXBackup = 0;

        /// <summary>
        /// 離れ目の移動フラグ
        /// </summary>
        private Boolean m_LeftOverMoveFlag = false;

        /// <summary>
        /// ドラッグの始点をカーソルの移動距離
        /// </summary>
        private Double m_DistanceFromDragStartToCursor = 0;

        #region スライダー編集軸Noの重複を防ぐ処理に変更する

        /// <summary>
        /// 次回以降に追加されるバーのNo
        /// </summary>
        private int m_NextBarNo = 1;

        #endregion スライダー編集軸Noの重複を防ぐ処理に変更する

        /// <summary>
        /// 両端スラックスのチェック値
        /// </summary>
        private Boolean bothEndsValue = false;
        /// <summary>
        /// 両端スラックのチェック値
        /// </summary>
        /// <returns></returns>
        public Boolean BothEnds
        {
            // Only the control itself reads the flag; outside code can only set it.
            private get
            {
                return bothEndsValue;
            }
            set
            {
                // The flag is stored before redrawing because DrawBothEndsRect reads it back
                // through this property to decide whether to draw the boxes.
                bothEndsValue = value;
                DrawBothEndsRect();
                // While the static IsCHChanging is true, switching BothEnds on keeps existing
                // bars. Otherwise, turning it on removes the bars that now sit on a reserved end
                // axis. Each removal raises BarRemovedEvent and then ChangeDataEvent.
                if (IsCHChanging == false && value == true)
                {
                    // DeleteBar takes an axis number, not a bar No: it removes whichever bar's
                    // Start..End range covers axis 1, and then the one covering the last axis
                    // m_AllAxisCount.
                    DeleteBar(1);
                    DeleteBar(m_AllAxisCount);
                }
            }
        }

        /// <summary>
        /// カレントの全軸数値
        /// </summary>
        private int m_AllAxisCount = 0;

        #endregion

        #region イベント


        /// <summary>　データ変更イベントハンドラ</summary>
        /// <param name="list">変更後のデータリスト</param>
        /// <param name="no">変更後の軸番号データ</param>
        /// <param name="width">変更幅のデータ</param>
        /// <param name="point">変更位置のデータ</param>
        /// <param name="moveFlag">変更検知フラグ</param>
        /// <param name="color">スライダーエリアの色</param>
        public delegate void ChangeData(List<MutingArea> list, int no, double width, double point, Boolean moveFlag, Brush color);

        /// <summary>　Bar追加イベントハンドラ</summary>
        /// <param name="area">Bar追加時の軸データ</param>
        public delegate void BarAddedEventHandler(Object sender, MutingArea area);

        /// <summary>　Bar削除イベントハンドラ</summary>
        /// <param name="area">Bar削除時の軸データ</param>
        public delegate void BarRemovedEventHandler(Object sender, MutingArea area);

        /// <summary>　Barクリックイベントハンドラ</summary>
        /// <param name="area">Barクリック時の軸データ</param>
        public delegate void BarClickEventHandler(Object sender, MutingArea area);

        /// <summary>　両端スラックスチェクを変更するイベントハンドラ</summary>
        /// <param name="isOn">変更条件</param>
        public delegate void BothEndsChangeEventHandler(Boolean isOn);

        /// <summary>　データ変更イベント</summary>
        public event ChangeData ChangeDataEvent;

        /// <summary>　Bar追加イベント</summary>
        public event BarAddedEventHandler BarAddedEvent;

        /// <summary>　Bar削除イベント</summary>
        public event BarRemovedEventHandler BarRemovedEvent;

        /// <summary>　Barクリックイベント</summary>
        public event BarClickEventHandler BarClickEvent;

        #endregion

        #region プロパティ

        #region スライダー編集中かどうかの判定
        /// <summary>
        /// スライダー編集中かどうかの判定
        /// </summary>
        public static Boolean IsCHChanging { get; set; }
        #endregion スライダー編集中かどうかの判定

        /// <summary>
        /// Barカラー
        /// </summary>
        public Brush BarColor { get; set; }

        /// <summary>
        /// 初期軸数値
        /// </summary>
        public int InitialCount
        {
            // Only the control reads InitialCount. It is the axis length of a bar added by
            // Click_AddBar, and CheckDragStratch uses it as the width that stretching must stay
            // above.
            private get;
            set;
        }

        /// <summary>
        /// Bar上限数
        /// </summary>
        public int MaxBar { private get; set; }

        /// <summary>
        /// Bar最少数
        /// </summary>
        public int MinBar { private get; set; }

        /// <summary>
        /// 両端スラックスカラー
        /// </summary>
        public Brush BothEndsColor { get; set; }

        /// <summary>
        /// 枠色
        /// </summary>
        public Brush BorderColor { get; set; }

        /// <summary>
        /// ツールチップにエリアNoを表示するかどうか
        /// </summary>
        public bool IsToolTipAreaNo { private get; set; }

        #endregion

        #region コンストラクタ

        /// <summary>　コンストラクタ</summary>
        public Slider()
        {
            InitializeComponent();

            // With these defaults Click_AddBar never refuses because of the bar count.
            // th_ContextMenuOpening also keeps the delete item visible while at least one bar
            // exists.
            this.MaxBar = int.MaxValue;
            this.MinBar = 0;

            // Colours for the reserved end boxes and the grid lines. SetMemori and
            // DrawBothEndsRect read them at draw time, so changes apply only to shapes drawn
            // afterwards.
            this.BothEndsColor = Brushes.Gray;
            this.BorderColor = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0xff, 0x2b, 0x3a, 0x48));
        }
        #endregion

        #region Inner definitions

        /// <summary>
        /// One visible axis cell: no is the axis number, and leftPoint and rightPoint are its pixel
        /// span on the slider. A default value with no 0 is what List.Find returns when no cell
        /// matches, and several handlers test lp.no != 0 for that case.
        /// </summary>
        struct TLeftPoint
        {
            public int no;
            public double leftPoint;
            public double rightPoint;

        };

        /// <summary>
        /// Selects which edge of a bar a stretch check or a pixel-to-axis lookup refers to.
        /// </summary>
        private enum Control
        {
            right = 0,
            left = 1,
        }

        /// <summary>
        /// ドラッグ開始情報
        /// </summary>
        class DragStartInfo
        {
            /// <summary>
            /// ドラッグ先の情報を保持しているボタンの位置情報
            /// </summary>
            public TLeftPoint AxisInfo { get; set; }
            /// <summary>
            /// ドラッグ先の情報を持つボタン
            /// </summary>
            public MutingArea TargetAreaData { get; set; }
            /// <summary>
            /// ドラッグ開始ボタン位置
            /// </summary>
            public Double ThumbLeft { get; set; }
            /// <summary>
            /// ドラッグ先のボタンの幅
            /// </summary>
            public Double ThumbWidth { get; set; }
            /// <summary>
            /// 移動可能なLeft位置
            /// </summary>
            public Double MovableLeftPos { get; set; }
            /// <summary>
            /// 移動可能なRight位置
            /// </summary>
            public Double MovableRightPos { get; set; }
            /// <summary>
            /// ドラッグ先のバーNo（ThumbのTagから取る)
            /// </summary>
            public int No { get; set; }
            /// <summary>
            /// ボタンとドラッグ開始したオフセット
            /// </summary>
            public Point DragStartOffset { get; set; }
        }



        #endregion

        #region Methods

        /// <param name="axisCountAll">枠の大きさ</param>
        public void Initialize(int axisCountAll)
        {

            // Resets the slider to show every axis from axis 1 with no bar data. The handles are
            // hidden because no bar is under them any more.
            this.canMemori.Children.Clear();
            this.recMain.Width = 0;
            this.lstBar.Clear();
            this.left.Visibility = Visibility.Hidden;
            this.right.Visibility = Visibility.Hidden;
            // iCountAxis and iStartAxis hold the visible window so that SetAreaData and Resize can
            // redraw the same window later; here the window is the whole range.
            this.iCountAxis = axisCountAll;
            this.iStartAxis = ALL_AXIS_START_NO;

            // 1軸の幅計算
            double width = GetWidth(this.Width, axisCountAll);

            // After this call lstLeftPoint holds axes 1..axisCountAll, which DrawBothEndsRect and
            // every later pixel-to-axis conversion depend on.
            SetMemori(axisCountAll, width, ALL_AXIS_START_NO);

            // For example, 20 axes on a 400-pixel control give 20 px per axis, and this product
            // restores 400 px, up to rounding of the division.
            this.recMain.Width = axisCountAll * width;
            // Only Initialize sets the overall axis count. BothEnds, Click_AddBar, SetBarListMove
            // and CreateDragStartInfo use it as the last axis number.
            this.m_AllAxisCount = axisCountAll;

            // Must follow SetMemori, since the boxes are placed from the freshly built axis table.
            this.DrawBothEndsRect();

        }

        /// <param name="count">ターゲットの軸数</param>
        public void ChangeArea(int count, int start, int end, bool publishEvent)
        {
            // A zero or negative count would make GetWidth return an infinite or negative axis
            // width, so the call returns and the window stays unchanged.
            if (count <= 0) return;

            // Every bar thumb is rebuilt from lstBar below, so the old thumbs are removed. The
            // handles are hidden because their Tag may name a thumb that no longer exists.
            this.canBar.Children.Clear();
            this.left.Visibility = Visibility.Hidden;
            this.right.Visibility = Visibility.Hidden;

            // Stored so that SetAreaData and Resize can redraw this same window; the window is
            // fully defined by count and start.
            this.iCountAxis = count;
            this.iStartAxis = start;

            // 1軸の幅計算
            double width = GetWidth(this.Width, count);

            // After this, lstLeftPoint[0].no equals start and the last entry's no equals start +
            // count - 1.
            SetMemori(count, width, start);

            // 変更後の Bar の 配置位置をはかる
            for (Int32 ix = 0; ix < lstBar.Count; ix++)
            {
                // Bars lying wholly outside the window get no thumb but stay in lstBar unchanged.
                if (lstBar[ix].End < lstLeftPoint[0].no) continue; // 表示開始軸より前にある
                if (lstBar[ix].Start > lstLeftPoint[lstLeftPoint.Count - 1].no) continue; // 表示最終軸より大きい

                BarNo startNo = lstBar[ix].Start;
                // Pixel offset from the window's left edge. For example, a window from axis 11
                // with 20 px axes puts a bar starting at axis 14 at 60 px, and one starting at
                // axis 8 at -60 px, which is clamped below.
                Double startPos = (lstBar[ix].Start - lstLeftPoint[0].no) * width;

                // 開始軸番号が表示開始軸番号より以前のとき
                if (startPos < 0)
                {
                    // A bar that begins before the window is drawn from the window's left edge,
                    // counting only its visible axes.
                    startPos = 0;
                    startNo = lstLeftPoint[0].no;
                }

                BarNo endNo = lstBar[ix].End;
                
                // 終了軸数が表示終了軸数より以降のとき
                if (endNo > lstLeftPoint[lstLeftPoint.Count - 1].no)
                {
                    // Likewise, a bar running past the window is cut at the last visible axis.
                    endNo = lstLeftPoint[lstLeftPoint.Count - 1].no;
                }

                // Visible axes covered. For example, bar 8..15 in window 11..30 is drawn over axes
                // 11 to 15, five axes wide, at position 0.
                int endAxisCount = endNo - startNo + 1;

                // CreateThumb looks the area up by No for its tooltip, so the area must already be
                // in lstBar, as it is here.
                Thumb th = CreateThumb(endAxisCount, lstBar[ix].No);
                this.canBar.Children.Add(th);
                Canvas.SetLeft(th, startPos);
                Canvas.SetTop(th, 0);
            }

            // This is the settled-change form used throughout the class: the full copied list with
            // no 0, zero width and point, and moveFlag false.
            if (publishEvent) AreaChangeData(0, 0.0, 0.0, false, this.BarColor);

            // The end boxes appear only when the window includes axis 1 or the last overall axis,
            // so they are redrawn for each new window.
            this.DrawBothEndsRect();

        }

        /// <summary>
        /// エリアデータを変更する
        /// </summary>
        /// <param name="areaData">エリアデータ</param>
        public void SetAreaData(List<MutingArea> areaData, Boolean publishEvent)
        {
            // lstBar is replaced by the result of XmlUtil.DeepCopy of the given list. Drags later
            // edit the MutingArea objects held in lstBar in place.
            lstBar = XmlUtil.DeepCopy(areaData);
            if (lstBar.Count > 0)
            {
                // Moves m_NextBarNo past the largest No; for example, Nos 1, 4 and 2 give 5. An
                // empty list keeps the old value. Click_AddBar still searches for the lowest
                // unused No before each add.
                m_NextBarNo = lstBar.Max(ad => ad.No) + 1;
            }
            // Redraws the current window with the new data, passing start + count - 1 as the end.
            ChangeArea(iCountAxis, iStartAxis, iStartAxis + iCountAxis - 1, publishEvent);
        }

        /// <param name="newWidth">新しい幅</param>
        /// <summary>
        /// スライダーの幅を変更するメソッド
        /// </summary>
        public void Resize(double newWidth)
        {
            // Both the control and recMain take the new width, so the per-axis widths computed
            // from either stay equal.
            this.Width = newWidth;
            this.recMain.Width = this.Width;

            // Redraws only once a window has been laid out by Initialize or ChangeArea. Each such
            // redraw raises ChangeDataEvent, even when the bar data is unchanged.
            if (this.lstLeftPoint != null && this.lstLeftPoint.Count > 0)
            {
                this.ChangeArea(iCountAxis, iStartAxis, iStartAxis + iCountAxis - 1, true);
            }
        }

        /// <summary>
        /// 1軸の幅を取得する
        /// </summary>
        /// <param name="width">スライダー全体の幅</param>
        /// <param name="allCount">軸数値</param>
        // 1軸の幅計算
        public double GetWidth(double width, int allCount)
        {
            double wResult = 0;

            // Plain division with no guard. For example, 400 px over 20 axes gives 20, while
            // allCount 0 gives infinity. Callers pass this.Width, base.Width or recMain.Width,
            // which Initialize and Resize keep equal.
            wResult = width / allCount;

            return wResult;
        }

        /// <summary>
        /// バー追加イベントをコール
        /// </summary>
        /// <param name="area"></param>
        private void OnBarAdded(MutingArea area)
        {
            // Copying the delegate to a local first means that a subscriber detaching between the
            // null test and the call cannot cause a null invocation. OnBarRemoved and OnBarClick
            // below do the same.
            var handler = this.BarAddedEvent;
            if (handler != null)
            {
                handler(this, area);
            }
        }

        /// <summary>
        /// バー削除イベントをコール
        /// </summary>
        /// <param name="area"></param>
        private void OnBarRemoved(MutingArea area)
        {
            var handler = this.BarRemovedEvent;
            if (handler != null)
            {
                handler(this, area);
            }
        }

        /// <summary>
        /// バークリックイベントをコール
        /// </summary>
        /// <param name="area"></param>
        private void OnBarClick(MutingArea area)
        {
            var handler = this.BarClickEvent;
            if (handler != null)
            {
                handler(this, area);
            }
        }

        /// <summary>
        /// Barの情報を変更した時に発火するイベント
        /// </summary>
        /// <param name="no"></param>
        /// <param name="width"></param>
        /// <param name="point"></param>
        /// <param name="moveFlag"></param>
        private void AreaChangeData(int no, double width, double point, Boolean moveFlag, Brush color)
        {
            // The copy is built only when someone is subscribed.
            var handler = this.ChangeDataEvent;
            if (handler != null)
            {
                var wList = new List<MutingArea>();
                foreach (var item in this.lstBar)
                {
                    // Each item is a new MutingArea carrying only No, Start and End, so handlers
                    // can keep or alter the list without touching lstBar.
                    var wData = new MutingArea { No = item.No, Start = item.Start, End = item.End };
                    wList.Add(wData);
                }
                // During a drag, no is iStartWork (the start axis recorded when the drag began),
                // width and point are the thumb's current pixel width and left, and moveFlag is
                // true.
                handler(wList, no, width, point, moveFlag, color);
            }
        }

        /// <summary> Bar生成メソッド</summary>
        /// <param name="count">ネーム用のindex</param>
        /// <returns>動的Thumbデータ</returns>
        private Thumb CreateThumb(int count, int no)
        {
            // Axis width is taken from recMain.Width over the number of visible axes, so count is
            // the number of visible axes the thumb spans. For example, recMain at 400 px with 20
            // visible axes and count 3 gives a 60 px thumb.
            double wCount = GetWidth(this.recMain.Width, lstLeftPoint.Count);

            // コンテキストメニュー作成
            ContextMenu myMenu = new ContextMenu();
            // Each thumb gets its own menu whose only item, at index 0, is the delete entry.
            // th_ContextMenuOpening shows or hides that item by index.
            myMenu.Template = (ControlTemplate)this.Resources["ContextMenuTemplate"];
            MenuItem wDelte = new MenuItem();
            wDelte.Header = Common.Properties.Resources.CM0101_00_00030;
            wDelte.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0xff, 0xff, 0xff, 0xff));
            // Delete_Click finds the owning thumb again through the menu's PlacementTarget.
            wDelte.Click += new RoutedEventHandler(Delete_Click);
            myMenu.Items.Add(wDelte);

            // The Name ("bar" plus No) is what the stretch handles store in their Tag to find this
            // thumb. The Tag holds No as a boxed int, which lookups unbox with (BarNo).
            Thumb wTh = new Thumb
            {
                Width = wCount * count,
                Height = this.Height - 2,                
                Background = BarColor,
                Name = BAR_NAME_PRIFIX + no.ToString(),
                Tag = no,
                ContextMenu = myMenu,
                Template = (ControlTemplate)this.Resources["AreaTemplate"],
            };

            // Lets a stylus press-and-hold be handled on the bar (for example to open the context
            // menu) rather than suppressed.
            Stylus.SetIsPressAndHoldEnabled(wTh, true);

            //ビームNoを表示させる。
            ToolTip wToolTip = new ToolTip();
            // Find returns null if no area has this No, and formatting the tooltip on the next
            // line would then throw, so the area must be added before its thumb.
            MutingArea area = lstBar.Find(areaData => areaData.No == no);
            string toolTipText = string.Format(Common.Properties.Resources.CM0101_00_00010, area.Start, area.End);
            if (IsToolTipAreaNo)
            {
                // When enabled, the tooltip gets an extra first line formatted with the area's No.
                toolTipText = string.Format(Common.Properties.Resources.CM0101_00_00020, area.No) + "\n" + toolTipText;
            }
            wToolTip.Content = toolTipText;   //tooltip に表示する文字列をセット

            wTh.ToolTip = wToolTip;

            wTh.DragDelta += new DragDeltaEventHandler(Thumb_DragDelta);
            wTh.DragStarted += new DragStartedEventHandler(Thumb_DragStarted);
            wTh.DragCompleted += new DragCompletedEventHandler(Thumb_DragCompleted); ;
            wTh.MouseEnter += new MouseEventHandler(Thumb_MouseEnter);
            wTh.ContextMenuOpening += new ContextMenuEventHandler(th_ContextMenuOpening);
            // Registered with handledEventsToo set to true because Thumb marks the left-button
            // release as handled itself. th_Mouse_Click then uses clickFlg to tell a plain click
            // from the end of a drag.
            wTh.AddHandler(Thumb.MouseLeftButtonUpEvent, new MouseButtonEventHandler(th_Mouse_Click), true);

            return wTh;
        }

        /// <summary> メモリ生成メソッド</summary>
        /// <param name="count">軸数</param>
        /// <param name="widht">1軸の幅</param>
        private void SetMemori(int count, double widht, int start)
        {
            // Rebuilds both the grid and the axis table; stale entries would break the index-0
            // offset used by the other methods.
            this.canMemori.Children.Clear();
            lstLeftPoint.Clear();

            for (int ix = 1; ix <= count; ix++)
            {
                // Only the count - 1 inner boundaries get a line; for 4 axes of width 20 the lines
                // are at x = 20, 40 and 60.
                if (ix < count)
                {
                    Line wLine = new Line();
                    wLine.Stroke = this.BorderColor;
                    wLine.StrokeThickness = 1;
                    wLine.X1 = ix * widht;
                    wLine.X2 = ix * widht;
                    wLine.Y1 = 0;
                    wLine.Y2 = this.Height;
                    canMemori.Children.Add(wLine);
                }

                TLeftPoint wLPoint;
                // With start 11 and width 20, ix = 1 is axis 11 spanning 0..20 and ix = 2 is axis
                // 12 spanning 20..40.
                wLPoint.no = start + (ix - 1);
                wLPoint.leftPoint = (ix - 1) * widht;

                if (ix == count)
                {
                    // The last cell reaches the full control width, so any rounding in the axis
                    // width leaves no gap at the right end for hit tests.
                    wLPoint.rightPoint = this.Width;
                }
                else
                {
                    wLPoint.rightPoint = ix * widht;
                }

                lstLeftPoint.Add(wLPoint);
            }
        }

        /// <summary> Bar移動終了時の座標情報のリストを整合メソッド</summary>
        /// <param name="th">ドラッグスタートThumb</param>
        private void SetBarListMove(Thumb th)
        {
            // 移動前の位置
            var wLpoint = this.m_DragStartInfo.AxisInfo;

            // Exact equality works because Thumb_DragCompleted has already snapped the left edge
            // onto a cell boundary. nMove below is then the shift in axes; for example, a bar
            // whose drag began at visible axis 5 and now sits at axis 8 moves by 3.
            double nLeftPos = Canvas.GetLeft(th);
            TLeftPoint newLpoint = this.lstLeftPoint.Find(lPoint => lPoint.leftPoint == nLeftPos);

            // 移動数に変換(move)
            int nMove = (newLpoint.no - wLpoint.no);

            // TargetAreaData is the MutingArea object held in lstBar, so the assignments at the
            // end edit lstBar directly.
            MutingArea area = this.m_DragStartInfo.TargetAreaData;

            // Covers a bar that starts before the window and is drawn clipped at position 0.
            // Dragging it right widens its thumb from the left edge instead of moving it, so the
            // start cell does not change and the shift must come from the growth in axes.
            if (area.Start < lstLeftPoint[0].no && area.End <= lstLeftPoint[lstLeftPoint.Count - 1].no)
            {
                // 移動幅調整
                double countWidht = GetWidth(this.Width, lstLeftPoint.Count);
                // The width is rounded to whole axes, rounding up when more than half an axis is
                // left over. For example, with 20 px axes a width grown from 40 to 95 has a
                // remainder of 15, giving 5 axes and a width of 100. mae is 2, so nMove grows by
                // 3. The int casts truncate both values.
                double fraction = th.Width % countWidht;
                int intCount = (((int)th.Width) / ((int)countWidht));
                if (fraction > countWidht / 2)
                {
                    intCount++;
                }
                th.Width = intCount * countWidht;
                int mae = ((int)m_DragStartInfo.ThumbWidth) / ((int)countWidht);
                nMove += intCount - mae;
            }

            int offSet = 0;

            // Under BothEnds the last overall axis is reserved, so the highest End a move may
            // reach is m_AllAxisCount - 1.
            if (BothEnds)
            {
                offSet++;
            }

            // 右端以上にスライドさせない。
            if ((m_AllAxisCount - offSet) < (area.End + nMove))
            {
                // Clamps the shift so End lands exactly on the limit. For example, 30 axes with
                // BothEnds, End 27 and nMove 4 gives nMove 2 and End 29.
                nMove = m_AllAxisCount - area.End - offSet;
            }

            // Start and End shift together, so a move never changes the bar's length in axes.
            area.Start += nMove;
            area.End += nMove;

        }

        /// <summary> Bar右端変更時に座標情報のリストを整合メソッド</summary>
        /// <param name="th">ドラッグスタートThumb</param>
        private void SetBarListStretchRight(Thumb th)
        {
            // The axis found half an axis inside the thumb's right edge (see GetLeftPoint) becomes
            // End, so an edge lying on a boundary maps to the axis it closes.
            TLeftPoint newLpoint = GetLeftPoint(th, Control.right);
            this.m_DragStartInfo.TargetAreaData.End = newLpoint.no;
        }

        /// <summary>　Bar左備</summary>
        /// <param name="th">th</param>
        private void SetBarListStretchLeft(Thumb th)
        {
            // The axis whose cell contains the thumb's left edge becomes Start.
            TLeftPoint newLpoint = GetLeftPoint(th, Control.left);
            this.m_DragStartInfo.TargetAreaData.Start = newLpoint.no;
        }

        /// <summary>
        /// エリアのドラッグ移動
        /// </summary>
        /// <param name="afterPoint">移動値</param>
        /// <param name="th">対象ボタン</param>
        /// <returns>戻り値</returns>
        private Boolean CheckDragMove(double afterPoint, Thumb th)
        {
            // 左方向
            if (afterPoint < 0)
            {
                // Moving left is allowed only while the new left edge stays strictly right of
                // MovableLeftPos. That limit is the end of the nearest bar to the left, or the
                // reserved first box.
                double wAfterPoint = Canvas.GetLeft(th) + afterPoint;
                return (this.m_DragStartInfo.MovableLeftPos < wAfterPoint);
            }
            // 右方向
            else if (0 < afterPoint)
            {
                // Moving right is allowed only while the new right edge stays strictly left of
                // MovableRightPos.
                double wAfterPoint = Canvas.GetLeft(th) + th.Width + afterPoint;
                return (this.m_DragStartInfo.MovableRightPos > wAfterPoint);
            }

            // A zero change is reported as not allowed, so the caller leaves the bar as it is.
            return false;
        }

        /// <summary> エリアのドラッグストレッチ</summary>
        /// <param name="afterPoint">移動値</param>
        /// <param name="th">対象ボタン</param>
        /// <param name="side">右左(enum) </param>
        /// <returns>戻り値</returns>
        private Boolean CheckDragStratch(double afterPoint, Thumb th, Control side)
        {
            if (afterPoint == 0)
            {
                return false;
            }

            // The minimum width in pixels is InitialCount axes. For example, with 20 px axes and
            // InitialCount 3 it is 60, and a shrink is refused once the width would be 60 or less.
            double iAxis = GetWidth(this.Width, lstLeftPoint.Count) * InitialCount;

            if (side == Control.right)
            {
                // 右方向
                if (0 < afterPoint)
                {
                    // Growing to the right is bounded by the neighbour limit, just as a move is.
                    return (this.m_DragStartInfo.MovableRightPos > Canvas.GetLeft(th) + th.Width + afterPoint);
                }
                {
                    // 左方向
                    return (th.Width + afterPoint > iAxis);
                }
            }
            else
            {
                // 左方向
                if (afterPoint < 0)
                {
                    // For the left handle, a negative change grows the bar and is bounded by
                    // MovableLeftPos. A positive change narrows it, which is why the shrink test
                    // subtracts afterPoint.
                    return (this.m_DragStartInfo.MovableLeftPos < Canvas.GetLeft(th) + afterPoint);
                }
                {
                    // 右方向
                    return (th.Width - afterPoint > iAxis);
                }
            }
        }

        /// <summary>　ストレッチボタンを表示メソッド</summary>
        private void ViewStretchButton(Thumb bar)
        {
            // 左
            MutingArea areaData = GetAreaData(bar);

            // The left handle is hidden only for a bar that starts before the window and is drawn
            // at its left edge, because its real start is not on screen. The area is found through
            // the thumb's Tag No.
            if (areaData != null
                && areaData.Start < lstLeftPoint[0].no
                && Canvas.GetLeft(bar) < 1)
            {
                left.Visibility = Visibility.Hidden;
            }
            else
            {
                left.Visibility = Visibility.Visible;
                // The handle is placed 10 px left of the bar's left edge and 15 px above the
                // slider's vertical middle.
                Canvas.SetLeft(left, Canvas.GetLeft(bar) - 10);
                Canvas.SetTop(left, this.Height / 2 - 15);
                // The handle's Tag holds the bar thumb's Name, which Stretch_DragStarted,
                // Left_DragDelta and right_DragDelta match against canBar children.
                left.Tag = bar.Name;
            }

            double wAxis = GetWidth(this.Width, lstLeftPoint.Count);

            // 右
            if (areaData != null
                && ((lstLeftPoint[lstLeftPoint.Count - 1].no < areaData.End)
                    && ((int)bar.Width < (int)((areaData.End - areaData.Start + 1) * wAxis))))
            {
                // The right handle is hidden only when the bar ends past the window and its thumb
                // is narrower than the bar's full length, meaning it is drawn clipped at the right
                // edge.
                right.Visibility = Visibility.Hidden;
            }
            else
            {
                right.Visibility = Visibility.Visible;
                Canvas.SetLeft(right, Canvas.GetLeft(bar) + bar.Width - 10);
                Canvas.SetTop(right, this.Height / 2 - 15);
                // As with the left handle, the Tag is the bar's Name and the position is its right
                // edge less 10 px.
                right.Tag = bar.Name;
            }
        }

        /// <summary> TagのBAR軸数から相対座標情報を取得メソッド</summary>
        /// <param name="th"></param>
        /// <returns></returns>
        private TLeftPoint GetLeftPoint(Thumb th, Control side = Control.left)
        {
            // Returns the visible cell containing a pixel position. For Control.left that position
            // is the thumb's left edge; if none matches, Find returns the default cell with no 0.
            double dPosition = Canvas.GetLeft(th);
            double countWidht = GetWidth(base.Width, lstLeftPoint.Count);
            if (side == Control.right)
            {
                // Probing half an axis inside the right edge maps an edge on a boundary to the
                // cell it closes. For example, 20 px axes with left 40 and width 60 give 90,
                // inside cell 80..100, the fifth visible axis.
                dPosition = dPosition + th.Width - (countWidht / 2);
            }

            // 相対座標情報を取得
            return lstLeftPoint.Find(lp => lp.leftPoint <= dPosition && lp.rightPoint > dPosition);
        }

        /// <summary> データリストから軸データを取得メソッド</summary>
        /// <param name="no">軸No</param>
        /// <returns>軸データ</returns>
        private MutingArea GetAreaData(int no)
        {
            // Returns the first bar whose range satisfies Start <= no <= End, or null when no bar
            // covers that axis.
            return this.lstBar.Find(area => area.Start <= no && !(area.End < no));
        }

        /// <summary> ThumbのTagから軸データを取得メソッド</summary>
        /// <param name="th">対象Thunb</param>
        /// <returns></returns>
        private MutingArea GetAreaData(Thumb th)
        {
            // The Tag is the No set in CreateThumb, and the unboxing cast requires it to be an
            // int.
            BarNo no = (BarNo)th.Tag;
            return this.lstBar.Find(area => area.No == no);
        }

        /// <summary>
        /// ドラッグ開始時の情報を作る
        /// </summary>
        /// <param name="th">対象ボタン</param>
        /// <param name="offset">マウスカーソルのオフセット</param>
        /// <returns>ドラッグ開始情報</returns>
        private DragStartInfo CreateDragStartInfo(Thumb th, Point offset)
        {
            // Builds the data every drag handler reads: the bar's start cell, its area, its
            // starting geometry and the pixel range it may occupy.
            MutingArea area = GetAreaData(th);

            // 軸No => 入力位置カウント数
            // 29 => 0
            // 30 => 1
            int posOffset = area.Start - lstLeftPoint[0].no;
            // A bar that starts before the window takes the first visible cell as its start cell.
            if (posOffset < 0) { posOffset = 0; }

            TLeftPoint lp = lstLeftPoint[posOffset];

            if (area == null) { return null; }

            double countWidht = GetWidth(this.Width, lstLeftPoint.Count);

            // wMin is the leftmost pixel the bar may reach. It is just right of the nearest bar
            // wholly to its left; otherwise it is one axis in when BothEnds reserves a visible
            // axis 1, and otherwise 0.
            double wMin = 0;
            var wAreaList = lstBar.Where(wArea => wArea.End < area.Start);
            if (wAreaList.Count() > 0)
            {
                Int32 wMaxEnd = wAreaList.Max(wArea => wArea.End);
                // For example, with 20 px axes, a window from axis 1 and a neighbour ending at
                // axis 4, (4 - 1 + 1) * 20 = 80, the left edge of axis 5.
                wMin = (double)((wMaxEnd - lstLeftPoint[0].no + 1) * countWidht);
            }
            else if (lstLeftPoint[0].no == ALL_AXIS_START_NO && BothEnds)
            {
                wMin = countWidht;
            }

            // wMax is the rightmost pixel. It is the left edge of the nearest bar wholly to the
            // right; otherwise one axis short of the end under BothEnds when the last overall axis
            // is visible, and otherwise the full width.
            double wMax = this.Width;
            var wAreaList2 = lstBar.Where(wArea => wArea.Start > area.End);
            if (wAreaList2.Count() > 0)
            {
                Int32 wMinStart = wAreaList2.Min(wArea => wArea.Start);
                // For example, a neighbour starting at axis 9 in a window from axis 1 with 20 px
                // axes gives (9 - 1) * 20 = 160.
                wMax = (wMinStart - lstLeftPoint[0].no) * countWidht;
            }
            else if (lstLeftPoint[lstLeftPoint.Count - 1].no == ALL_AXIS_START_NO + m_AllAxisCount - 1 && BothEnds)
            {
                wMax = this.Width - countWidht;
            }

            // A neighbour starting beyond the window would give a limit past the control's right
            // edge, so the limit is capped at the width.
            if (wMax > this.Width)
            {
                wMax = this.Width;
            }

            // No comes from the thumb's Tag. It is what left_DragCompleted and right_DragCompleted
            // later use to find the bar. DragStartOffset is where the cursor grabbed, relative to
            // the bar.
            return new DragStartInfo()
            {
                AxisInfo = lp,
                TargetAreaData = area,
                ThumbLeft = Canvas.GetLeft(th),
                ThumbWidth = th.Width,
                MovableLeftPos = wMin,
                MovableRightPos = wMax,
                No = (int)th.Tag,
                DragStartOffset = offset
            };
        }

        /// <summary>
        /// ドラッグ終了後にボタン情報を再描画
        /// </summary>
        /// <param name="th"></param>
        /// <param name="e"></param>
        private void ViewStretchButtonDragComplate(Thumb th, DragCompletedEventArgs e)
        {
            // Rebuilds the cursor's final position in recMain coordinates: the grab offset plus
            // the total drag change, translated from the thumb.
            Point thTopLeftPoint = th.TranslatePoint(new Point(this.m_DragStartInfo.DragStartOffset.X
                                                     + e.HorizontalChange, this.m_DragStartInfo.DragStartOffset.Y + e.VerticalChange), this.recMain);

            // マウスがスライダー内にあればボタン更新
            if (thTopLeftPoint.X < 0
                || thTopLeftPoint.Y < 0
                || this.Width < thTopLeftPoint.X
                || this.Height < thTopLeftPoint.Y)
            {
                // The drag ended with the cursor outside the slider, so no handle is left showing.
                left.Visibility = Visibility.Hidden;
                right.Visibility = Visibility.Hidden;
            }
            else
            {
                ViewStretchButton(th);
            }
        }

        /// <summary>　指定Noのバーを削除メソッド</summary>
        /// <param name="no">指定Bar番号</param>

        private void DeleteBar(int no)
        {
            // no is an axis number; the bar covering that axis is removed, whatever its No.
            MutingArea area = GetAreaData(no);
            if (area != null)
            {
                // 画面表示削除
                foreach (Thumb th in this.canBar.Children)
                {
                    if ((BarNo)th.Tag == area.No)
                    {
                        canBar.Children.Remove(th);
                        // The handles may be pointing at the removed thumb, so both are hidden.
                        left.Visibility = Visibility.Hidden;
                        right.Visibility = Visibility.Hidden;
                        break;
                    }
                }
                // データを削除
                lstBar.Remove(area);

                OnBarRemoved(area);

                // 通知
                AreaChangeData(0, 0.0, 0.0, false, BarColor);
            }
        }

        /// <summary>　Bar位置数値を再設定メソッド</summary>
        private void AbjustmentBar()
        {
            // 表示開始軸Noを取得
            int iStartAxisNo = lstLeftPoint[0].no;
            // 表示最終軸Noを取得
            int iEndAxisNo = lstLeftPoint[lstLeftPoint.Count - 1].no;
            // 表示軸数
            int iViewAxisCount = iEndAxisNo - iStartAxisNo + 1;

            // Guards against an empty or inverted window; lstLeftPoint itself must already hold at
            // least one cell for the lines above.
            if (iViewAxisCount <= 0) { return; }

            // Rebuilds every thumb from lstBar with the same clipping as ChangeArea, but keeps the
            // axis table and grid. After a move this makes each thumb's left and width match the
            // updated Start and End exactly, including a clipped bar widened during the drag.
            this.canBar.Children.Clear();
            // 1軸の幅計算
            double width = GetWidth(this.Width, iViewAxisCount);


            // 変更後の Bar の 配置位置をはかる
            for (Int32 ix = 0; ix < lstBar.Count; ix++)
            {
                if (lstBar[ix].End < lstLeftPoint[0].no) continue; // 表示開始軸より前にある
                if (lstBar[ix].Start > lstLeftPoint[lstLeftPoint.Count - 1].no) continue; // 表示最終軸より大きい

                BarNo startNo = lstBar[ix].Start;
                Double startPos = (lstBar[ix].Start - lstLeftPoint[0].no) * width;

                // 開始軸番号が表示開始軸番号より以前のとき
                if (startPos < 0)
                {
                    startPos = 0;
                    startNo = lstLeftPoint[0].no;
                }

                BarNo endNo = lstBar[ix].End;

                // 終了軸数が表示終了軸数より以降のとき
                if (endNo > lstLeftPoint[lstLeftPoint.Count - 1].no)
                {
                    endNo = lstLeftPoint[lstLeftPoint.Count - 1].no;
                }

                int endAxisCount = endNo - startNo + 1;

                Thumb th = CreateThumb(endAxisCount, lstBar[ix].No);
                this.canBar.Children.Add(th);
                Canvas.SetLeft(th, startPos);
                Canvas.SetTop(th, 0);
            }
        }

        /// <summary>　両端のボックスを描画するメソッド</summary>
        private void DrawBothEndsRect()
        {
            // Cleared first so that turning BothEnds off, or moving the window, removes boxes that
            // no longer apply.
            canBothEnds.Children.Clear();
            
            if (BothEnds == true)
            {
                // Reads lstLeftPoint, so turning BothEnds on requires the axis table to have been
                // built by Initialize or ChangeArea.
                double countWidht = GetWidth(this.Width, lstLeftPoint.Count);

                // The left box is drawn only when overall axis 1 is the first visible axis.
                if (lstLeftPoint[0].no == ALL_AXIS_START_NO)
                {
                     // 左
                     Rectangle leftRect = new Rectangle()
                    {
                        Height = (this.Height - 2),
                        Width = countWidht,
                        Fill = this.BothEndsColor,
                    };

                    this.canBothEnds.Children.Add(leftRect);

                    Canvas.SetLeft(leftRect, 0);
                    Canvas.SetTop(leftRect, 0);
                }

                // The right box is drawn only when the last visible axis is the overall last axis
                // m_AllAxisCount.
                if (lstLeftPoint[lstLeftPoint.Count - 1].no == this.m_AllAxisCount)
                {

                    // 右
                    Rectangle rightRect = new Rectangle()
                    {
                        Height = (this.Height - 2),
                        Width = countWidht,
                        Fill = this.BothEndsColor,
                    };

                    this.canBothEnds.Children.Add(rightRect);

                    // Placed one axis from the right end of recMain; for example, recMain at 400
                    // px with 20 px axes puts it at 380.
                    Canvas.SetLeft(rightRect, this.recMain.Width - countWidht);
                    Canvas.SetTop(rightRect, 0);
                }
            }
        }

        #endregion



        #region 入力設定
        /// <summary> スライダークリック時の動きを設定メソッド</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Click_AddBar(object sender, MouseButtonEventArgs e)
        {
            // No bar is added once MaxBar bars exist.
            if (this.MaxBar <= this.lstBar.Count) return;

            Double dbPoint = e.GetPosition(this).X;

            // Strict inequalities: a click exactly on a cell boundary matches no cell.
            TLeftPoint clickPoint = this.lstLeftPoint.Find(lPoint => lPoint.leftPoint < dbPoint && dbPoint < lPoint.rightPoint);

            // The new bar covers InitialCount axes from the clicked one; for example, a click in
            // axis 7 with InitialCount 3 gives 7..9. No -1 marks it until a free No is chosen
            // below.
            MutingArea barData = new MutingArea { Start = clickPoint.no, End = clickPoint.no + this.InitialCount - 1, No = -1 };

            // 重複チェック

            foreach (var stock in this.lstBar)
            {
                // Interval overlap test: the add is refused if the new range shares any axis with
                // an existing bar. For example, 7..9 against 9..12 is refused, but against 10..12
                // it is allowed.
                if ((barData.Start <= stock.End) && (barData.End >= stock.Start))
                {
                    return;
                }
                else if ((barData.End >= stock.Start) && (barData.End <= stock.End))
                {
                    return;
                }
            }

            // Refused if the bar would run past the last overall axis.
            if (barData.End > m_AllAxisCount)
            {
                return;
            }
            // Under BothEnds the last axis is reserved, so a bar may end at m_AllAxisCount - 1 at
            // most.
            if (BothEnds && barData.End > (m_AllAxisCount - 1))
            {
                return;
            }

            // Cleared so that the next th_Mouse_Click call only resets the flag instead of raising
            // BarClickEvent.
            this.clickFlg = false;

            // エリアのNoの重複を避けるための暫定対応
            // 追加されていないNoになるように再計算する
            for (int i = ALL_AXIS_START_NO; i <= MaxBar; i++)
            {
                bool isContinue = false;
                for (int j = 0; j < lstBar.Count; j++)
                {
                    if (lstBar[j].No == i)
                    {
                        isContinue = true;
                    }
                }

                if (!isContinue)
                {
                    m_NextBarNo = i; // 見つかったので値をセット、ループ中断
                    break;
                }
            }

            // The No is assigned and the area added before CreateThumb, because CreateThumb looks
            // the area up by No for its tooltip.
            barData.No = m_NextBarNo;
            lstBar.Add(barData);

            Thumb th = CreateThumb(this.InitialCount, m_NextBarNo);
            canBar.Children.Add(th);
            // The thumb's left edge is aligned with the clicked cell, matching the area's Start.
            Canvas.SetLeft(th, clickPoint.leftPoint);
            Canvas.SetTop(th, 0);

            // BarAddedEvent receives the area object held in lstBar, and ChangeDataEvent then
            // receives a copied list.
            OnBarAdded(barData);

            // 通知
            AreaChangeData(0, 0.0, 0.0, false, BarColor);
        }

        /// <summary>　コンテキストメニュー開始直前にメニュー（「削除」項目）の可視状態を更新する</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>

        private void th_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // With MinBar or fewer bars the delete item is hidden, so the menu cannot take the
            // count below MinBar. Item 0 is the delete entry added in CreateThumb.
            if (this.lstBar.Count <= this.MinBar)
            {
                ((sender as Thumb).ContextMenu.Items[0] as MenuItem).Visibility = Visibility.Hidden;
            }
            else
            {
                ((sender as Thumb).ContextMenu.Items[0] as MenuItem).Visibility = Visibility.Visible;
            }
        }

        /// <summary>　Bar部にマウスカーソルが入ってきた時に、ボタンを表示するメソッド</summary>
        /// <param name="sender">バー</param>
        /// <param name="e">マウスイベントデータ</param>
        private void Thumb_MouseEnter(object sender, MouseEventArgs e)
        {
            Thumb bar = sender as Thumb;
            // Entering a bar moves both handles onto that bar.
            this.Cursor = Cursors.Hand;

            ViewStretchButton(bar);
        }

        /// <summary>　Bar部外にマウスカーソルが出た場合に、カーソルを標準表示に戻すメソッド</summary>
        /// <param name="sender">バー</param>
        /// <param name="e">マウスイベントデータ</param>
        private void Thumb_MouseLeave(object sender, MouseEventArgs e)
        {
            // Restores the arrow cursor that Thumb_MouseEnter changed to a hand.
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>　ストレッチボタン上にマウスが入ってきた時にストレッチ用カーソルを表示するメソッド</summary>
        /// <param name="sender">ストレッチボタン</param>
        /// <param name="e">マウスイベントデータ</param>
        private void Stretch_MouseEnter(object sender, MouseEventArgs e)
        {
            this.Cursor = Cursors.Hand;
        }

        /// <summary> ストレッチボタン外にマウスが出て行った場合に、カーソルを標準表示に戻すメソッド</summary>
        /// <param name="sender">ストレッチボタン</param>
        /// <param name="e">マウスイベントデータ</param>
        private void Stretch_MouseLeave(object sender, MouseEventArgs e)
        {
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>　ストレッチボタンのドラッグ移動開始時に呼ばれるメソッド</summary>
        /// <param name="sender">ストレッチボタン</param>
        /// <param name="e">マウスイベントデータ</param>
        private void Stretch_DragStarted(object sender, DragStartedEventArgs e)
        {
            // Shared drag-start handler for both handles. It finds the bar whose Name matches the
            // handle's Tag, records the bar's start axis in iStartWork, and builds the
            // m_DragStartInfo that the stretch handlers read.
            Thumb th1 = sender as Thumb;
            // A placeholder that is never added to the canvas. If no bar matches, the handler
            // returns before using it.
            Thumb wBar = new Thumb();
            bool wExists = false;

            foreach (object wCanvasItem in this.canBar.Children)
            {
                if (wCanvasItem is Thumb)
                {
                    if (((Thumb)wCanvasItem).Name.ToString() == th1.Tag.ToString())
                    {
                        wBar = (Thumb)wCanvasItem;
                        wExists = true;
                    }
                }
            }

            if (!wExists) return;

            double wPointLeft = Canvas.GetLeft(wBar);

            // Exact match on a cell's left edge, which holds for a bar snapped to the grid.
            TLeftPoint lWork = this.lstLeftPoint.Find(lPoint => lPoint.leftPoint == wPointLeft);

            // Looks for the area that starts at that axis. For a bar clipped at the window's left
            // edge none does, and iStartWork keeps its previous value.
            MutingArea wArea = this.lstBar.Find(bPoint => bPoint.Start == lWork.no);
            if (wArea != null)
            {
                this.iStartWork = wArea.Start;
            }

            // The grab point is converted from handle coordinates to bar coordinates, so
            // ViewStretchButtonDragComplate can translate it back from the bar at the end of the
            // drag.
            Point wDragStartPosOfTh = th1.TranslatePoint(new Point(e.HorizontalOffset, e.VerticalOffset), wBar);

            this.m_DragStartInfo = this.CreateDragStartInfo(wBar, wDragStartPosOfTh);
        }

        /// <summary>　スライダーの外にマウスが出て行った際にカーソルを標準に戻すメソッド</summary>
        /// <param name="sender">スライダー</param>
        /// <param name="e">マウスイベントデータ</param>
        private void parent_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving the whole slider hides both handles as well as restoring the cursor.
            this.Cursor = Cursors.Arrow;
            left.Visibility = Visibility.Hidden;
            right.Visibility = Visibility.Hidden;
        }
        #endregion

        #region BAR関連
        /// <summary>　「削除」選択時にBar削除メソッド呼び出し</summary>
        /// <param name="sender">コンテキストメニュー（「削除」項目）</param>
        /// <param name="e"></param>
        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            MenuItem mitm = sender as MenuItem;
            // The menu item's Parent is the ContextMenu, and its PlacementTarget is the thumb the
            // menu opened on.
            ContextMenu cmen = mitm.Parent as ContextMenu;
            Thumb th = cmen.PlacementTarget as Thumb;
            // The axis under the thumb's left edge identifies the bar, because DeleteBar removes
            // whichever bar covers that axis. For a clipped bar this is the first visible axis,
            // which it also covers.
            TLeftPoint lp = GetLeftPoint(th);

            // Barを削除
            DeleteBar(lp.no);
        }

        /// <summary>　Barクリック時発生イベントメソッド</summary>
        /// <param name="sender">対象Bar</param>
        /// <param name="e">マウスイベントデータ</param>

        private void th_Mouse_Click(object sender, MouseButtonEventArgs e)
        {
            // clickFlg is set false by Click_AddBar and by every Thumb_DragDelta step. A release
            // that ends a drag therefore only resets the flag, while a plain click raises
            // BarClickEvent with the bar's area.
            if (this.clickFlg)
            {
                Thumb barData = sender as Thumb;
                MutingArea area = GetAreaData(barData);

                this.OnBarClick(area);
            }
            else
            {
                this.clickFlg = true;
            }
        }

        /// <summary> Barをスライドさせる動きの設定ドラッグ移動開始時に呼ばれるメソッド</summary>
        /// <param name="sender">Bar</param>
        /// <param name="e">マウスイベントデータ</param>

        private void Thumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            Thumb th = sender as Thumb;

            // 左上の絶対座標のX座標を取得
            double dPosition = Canvas.GetLeft(th);
            // The left edge is matched exactly against the cell table; after snapping, bars sit on
            // cell boundaries.
            TLeftPoint lWork = this.lstLeftPoint.Find(lPoint => lPoint.leftPoint == dPosition);

            // 始点の軸番号を取得する処理
            MutingArea area = this.lstBar.Find(bPoint => bPoint.Start <= lWork.no && !(bPoint.End < lWork.no));

            // iStartWork records the start axis of the bar covering that cell. Thumb_DragDelta
            // uses it to find the area again and reports it as no in live ChangeDataEvent calls.
            if (area != null)
            {
                this.iStartWork = area.Start;
            }

            // The offset is where the cursor grabbed inside the thumb, kept for
            // ViewStretchButtonDragComplate.
            this.m_DragStartInfo = this.CreateDragStartInfo(th, new Point(e.HorizontalOffset, e.VerticalOffset));

            // Resets the accumulators that Thumb_DragDelta uses when a clipped bar is widened
            // instead of moved.
            m_MoveMouseXBackup = 0;

            m_LeftOverMoveFlag = false;
            m_DistanceFromDragStartToCursor = 0;
        }

        /// <summary> バーのドラッグ移動中に呼ばれるメソッド</summary>
        /// <param name="sender">Bar</param>
        /// <param name="e">マウスイベントデータ</param>

        private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            Thumb th = sender as Thumb;

            // Marks that a drag happened, so the coming mouse-up is not reported as a click.
            this.clickFlg = false;

            // HorizontalChange is measured from the grab point inside the thumb, so it acts as a
            // per-step change while the thumb follows the cursor. m_MoveMouseXBackup removes the
            // part already used while the thumb's left edge stayed put in the widening case below.
            double nPointMove = e.HorizontalChange - m_MoveMouseXBackup;

            // 移動後のItemの左辺位置座標を作る
            double nAfterPosition = Canvas.GetLeft(th) + nPointMove;

            // 領域看視
            if (nAfterPosition < 0) { return; }
            // A step that would push the thumb past either end of recMain is dropped entirely
            // rather than clamped.
            if ((nAfterPosition + th.Width) > this.recMain.Width) { return; }

            // 左方向へ指定位置移動
            if (nPointMove < 0)
            {
                // Refuses steps that would overlap the neighbour limits computed at drag start.
                if (CheckDragMove(nPointMove, th))
                {

                    // The dragged area is found again by the start axis recorded at drag start.
                    MutingArea area = this.lstBar.Find(area2 => area2.Start <= iStartWork && !(area2.End < iStartWork));

                    double wAxis = GetWidth(this.Width, lstLeftPoint.Count);
                    // thWidth is the bar's full length in pixels; a narrower thumb means the bar
                    // is clipped at a window edge.
                    double thWidth = (area.End - area.Start + 1) * wAxis;

                    if (thWidth > th.Width)
                    {
                        // A clipped thumb dragged left grows by the total (negative) change,
                        // revealing more of the bar.
                        th.Width -= e.HorizontalChange;
                    }

                    Canvas.SetLeft(th, nAfterPosition);

                    ViewStretchButton(th);

                    // Live update with moveFlag true: start axis, current thumb width and left
                    // position.
                    AreaChangeData(this.iStartWork, th.Width, nAfterPosition, true, this.BarColor);
                }
                return;
            }
            // 右方向へ指定位置移動
            else if (0 < nPointMove)
            {
                if (CheckDragMove(nPointMove, th))
                {
                    MutingArea area = this.lstBar.Find(area2 => area2.Start <= iStartWork && !(area2.End < iStartWork));
                    double wAxis = GetWidth(this.Width, lstLeftPoint.Count);
                    double thWidth = (area.End - area.Start + 1) * wAxis;

                    if (thWidth > th.Width)
                    {
                        // A bar clipped at the left edge and dragged right is widened, not moved:
                        // its left stays at 0 via nAfterPosition. The change consumed so far is
                        // recorded so the next step is measured from here.
                        th.Width += nPointMove;
                        m_MoveMouseXBackup = e.HorizontalChange;
                        m_LeftOverMoveFlag = true;
                        nAfterPosition = 0;
                        this.m_DistanceFromDragStartToCursor = m_MoveMouseXBackup;
                    }
                    else if (m_LeftOverMoveFlag)
                    {
                        // Once the thumb has reached its full length, m_MoveMouseXBackup is held
                        // at the last recorded distance, so later steps are taken relative to it.
                        m_MoveMouseXBackup = m_DistanceFromDragStartToCursor;
                    }

                    // The left edge is then set to the computed position: 0 in the widening case,
                    // the moved position otherwise.
                    Canvas.SetLeft(th, nAfterPosition);

                    ViewStretchButton(th);
                    AreaChangeData(this.iStartWork, th.Width, nAfterPosition, true, this.BarColor);
                }
                return;
            }
        }

        /// <summary> バーのドラッグが完了した時に呼ばれるメソッド</summary>
        /// <param name="sender">Bar</param>
        /// <param name="e">マウスイベントデータ</param>

        private void Thumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            Thumb th = sender as Thumb;

            // 左上の絶対座標のX座標を取得
            double dPosition = Canvas.GetLeft(th);

            // LeftPointいずれかの範囲内にある
            TLeftPoint lp = this.lstLeftPoint.Find(lPoint => lPoint.leftPoint < dPosition && dPosition < lPoint.rightPoint);
            if (lp.no != 0)
            {
                // ドラッグ完了時点で位置合わせする
                double widthHf = GetWidth(this.Width, lstLeftPoint.Count) / 2;
                // Snaps to the nearer boundary. For example, in cell 40..60 with 20 px axes, a
                // left of 48 snaps to 40 and a left of 53 snaps to 60.
                if ((lp.leftPoint + widthHf) >= dPosition)
                {
                    Canvas.SetLeft(th, lp.leftPoint);
                }
                else // LeftPointの右側に寄せる
                {
                    Canvas.SetLeft(th, lp.rightPoint);
                }
            }

            // Bar情報の更新
            SetBarListMove(th);

            // ストレッチボタン位置更新
            ViewStretchButtonDragComplate(th, e);

            // The tooltip is rebuilt from the area that SetBarListMove just updated, so it shows
            // the new Start and End.
            ToolTip wToolTip = new ToolTip();    //tooltipオブジェクトを作成
            string areaNo = th.Tag.ToString();
            // The Tag is turned into a string and parsed back to the int No.
            MutingArea area = lstBar.Find(areaData => areaData.No == int.Parse(areaNo));
            string toolTipText = string.Format(Common.Properties.Resources.CM0101_00_00010, area.Start, area.End);
            if (IsToolTipAreaNo)
            {
                toolTipText = string.Format(Common.Properties.Resources.CM0101_00_00020, area.No) + "\n" + toolTipText;
            }
            wToolTip.Content = toolTipText;
            th.ToolTip = wToolTip;

            // 通知
            AreaChangeData(0, 0.0, 0.0, false, BarColor);

            // Rebuilds every thumb from the updated lstBar, so a thumb widened or clipped during
            // the drag gets its exact grid width and position.
            AbjustmentBar();
        }
        #endregion

        #region ストレッチ関連（左）

        /// <summary>　ストレッチ（左）ドラッグ中に呼ばれるメソッド</summary>
        /// <param name="sender">ストレッチボタン</param>
        /// <param name="e">マウスイベントデータ</param>
        private void Left_DragDelta(object sender, DragDeltaEventArgs e)
        {
            // The bar is found through the handle's Tag, which ViewStretchButton set to the bar's
            // Name. The placeholder Thumb is used only if no bar matches, and the method then
            // returns.
            Boolean wExists = false;
            Thumb th = sender as Thumb;
            Thumb wBar = new Thumb();

            //タグからバー情報を取得
            foreach (Object wCanvasItem in this.canBar.Children)
            {
                if (wCanvasItem is Thumb)
                {
                    if (((Thumb)wCanvasItem).Name.ToString() == th.Tag.ToString())
                    {
                        wBar = (Thumb)wCanvasItem;
                        wExists = true;
                        break;
                    }
                }
            }
            if (!wExists) return;

            // CheckDragStratch bounds growth by the neighbour limit and refuses shrinking to
            // InitialCount axes or less.
            if (this.CheckDragStratch(e.HorizontalChange, wBar, Control.left))
            {
                double nPointMove = Canvas.GetLeft(wBar) + e.HorizontalChange;
             
                // The handle follows the new left edge, centred on it by half its ActualWidth.
                Canvas.SetLeft(th, nPointMove - (this.left.ActualWidth / 2));
                // Moving the left edge by a change d and reducing the width by d keeps the right
                // edge fixed. For example, left 40 and width 60 with d = -20 give left 20 and
                // width 80.
                Canvas.SetLeft(wBar, Canvas.GetLeft(wBar) + e.HorizontalChange);
                wBar.Width = wBar.Width - e.HorizontalChange;

                // Live update while stretching; no is iStartWork as recorded by
                // Stretch_DragStarted.
                AreaChangeData(this.iStartWork, wBar.Width, Canvas.GetLeft(wBar), true, this.BarColor);
            }
        }

        /// <summary>　ストレッチ（左）ドラッグ完了時に呼ばれるメソッド</summary>
        /// <param name="sender">ストレッチボタン</param>
        /// <param name="e">マウスイベントデータ</param>
        private void left_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            Thumb th = null;
            // The bar is found through the No stored at drag start rather than the handle's Tag.
            // The loop assumes it is still on canBar.
            Int32 wTapNo = this.m_DragStartInfo.No;

            foreach (Object wCanvasItem in this.canBar.Children)
            {
                if (wCanvasItem is Thumb)
                {
                    if ((BarNo)((Thumb)wCanvasItem).Tag == wTapNo)
                    {
                        th = (Thumb)wCanvasItem;
                        break;
                    }
                }
            }

            double dPosition = Canvas.GetLeft(th);
            // Unlike Thumb_DragCompleted, the left side uses <=, so an edge exactly on a boundary
            // matches its own cell and snaps to itself with no width change.
            TLeftPoint lp = this.lstLeftPoint.Find(lPoint => lPoint.leftPoint <= dPosition && dPosition < lPoint.rightPoint);
            if (lp.no != 0)
            {
                double widthHf = GetWidth(this.Width, lstLeftPoint.Count) / 2;
                // Snaps the left edge to the nearer boundary and changes the width by the same
                // amount so the right edge stays put. In cell 40..60, an edge at 47 moves to 40
                // with the width growing by 7, and an edge at 55 moves to 60 with the width
                // shrinking by 5.
                if ((lp.leftPoint + widthHf) >= dPosition)
                {
                    Canvas.SetLeft(th, lp.leftPoint);
                    th.Width = th.Width + (dPosition - lp.leftPoint);
                }
                else
                {
                    Canvas.SetLeft(th, lp.rightPoint);
                    th.Width = th.Width - (lp.rightPoint - dPosition);
                }
            }

            // Bar情報の更新
            SetBarListStretchLeft(th);

            ViewStretchButtonDragComplate(th, e);

            ToolTip wToolTip1 = new ToolTip();    //tooltipオブジェクトを作成
            string areaNo = th.Tag.ToString();
            // The tooltip shows the Start just written by SetBarListStretchLeft.
            MutingArea area = lstBar.Find(areaData => areaData.No == int.Parse(areaNo));
            string toolTipText = string.Format(Common.Properties.Resources.CM0101_00_00010, area.Start, area.End);
            if (IsToolTipAreaNo)
            {
                toolTipText = string.Format(Common.Properties.Resources.CM0101_00_00020, area.No) + "\n" + toolTipText;
            }
            wToolTip1.Content = toolTipText;
            th.ToolTip = wToolTip1;

            // Settled notification. Unlike a move, no AbjustmentBar rebuild follows, so the
            // snapped thumb itself stays on the canvas.
            AreaChangeData(0, 0.0, 0.0, false, BarColor);
        }
        #endregion

        #region ストレッチ関連（右）

        /// <summary>　ストレッチ（右）ドラッグ中に呼ばれるメソッド</summary>
        /// <param name="sender">ストレッチボタン</param>
        /// <param name="e">マウスイベントデータ</param>
        private void right_DragDelta(object sender, DragDeltaEventArgs e)
        {
            Boolean wExists = false;
            Thumb th = sender as Thumb;
            Thumb wBar = new Thumb();
            //タグからバー情報を取得
            foreach (Object wCanvasItem in this.canBar.Children)
            {
                if (wCanvasItem is Thumb)
                {
                    if (((Thumb)wCanvasItem).Name.ToString() == th.Tag.ToString())
                    {
                        wBar = (Thumb)wCanvasItem;
                        wExists = true;
                        break;
                    }
                }
            }
            if (!wExists) return;

            if (this.CheckDragStratch(e.HorizontalChange, wBar, Control.right))
            {
                // The handle moves with the change and the bar only widens or narrows; its left
                // edge is untouched.
                Canvas.SetLeft(th, Canvas.GetLeft(th) + e.HorizontalChange);
                wBar.Width = wBar.Width + e.HorizontalChange;

                // Live update; the left position reported is unchanged, only the width varies.
                AreaChangeData(this.iStartWork, wBar.Width, Canvas.GetLeft(wBar), true, this.BarColor);
            }
        }

        /// <summary>　ストレッチ（右）ドラッグ完了時に呼ばれるメソッド</summary>
        /// <param name="sender">ストレッチボタン</param>
        /// <param name="e">マウスイベントデータ</param>
        private void right_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            Thumb th = null;
            // The bar is found by the No recorded at drag start, as in left_DragCompleted.
            BarNo tapeNo = this.m_DragStartInfo.No;

            foreach (Object wCanvasItem in this.canBar.Children)
            {
                if (wCanvasItem is Thumb)
                {
                    if ((BarNo)((Thumb)wCanvasItem).Tag == tapeNo)
                    {
                        th = (Thumb)wCanvasItem;
                        break;
                    }
                }
            }

            // Snapping works on the right edge here, not the left.
            double dPosition = Canvas.GetLeft(th) + th.Width;

            // Strict inequalities: a right edge exactly on a boundary matches no cell and keeps
            // its width.
            TLeftPoint lp = this.lstLeftPoint.Find(lPoint => lPoint.leftPoint < dPosition && dPosition < lPoint.rightPoint);

            if (lp.no != 0)
            {
                double widthHf = GetWidth(this.Width, lstLeftPoint.Count) / 2;

                // Snaps the right edge to the nearer boundary. In cell 80..100 with 20 px axes, an
                // edge at 86 shrinks the width by 6 to end at 80, and one at 93 grows it by 7 to
                // end at 100.
                if ((lp.leftPoint + widthHf) >= dPosition)
                {
                    th.Width = th.Width - (dPosition - lp.leftPoint);
                }
                else
                {
                    th.Width = th.Width + (lp.rightPoint - dPosition);
                }
            }

            // Bar情報の更新
            SetBarListStretchRight(th);

            ViewStretchButtonDragComplate(th, e);

            ToolTip wToolTip = new ToolTip();    //tooltipオブジェクトを作成
            string areaNo = th.Tag.ToString();
            // The tooltip is rebuilt from the End that SetBarListStretchRight just set from the
            // snapped edge.
            MutingArea area = lstBar.Find(areaData => areaData.No == int.Parse(areaNo));
            string toolTipText = string.Format(Common.Properties.Resources.CM0101_00_00010, area.Start, area.End);
            if (IsToolTipAreaNo)
            {
                toolTipText = string.Format(Common.Properties.Resources.CM0101_00_00020, area.No) + "\n" + toolTipText;
            }
            wToolTip.Content = toolTipText;
            th.ToolTip = wToolTip;

            // 通知
            AreaChangeData(0, 0.0, 0.0, false, BarColor);
        }
        #endregion
    }
}
