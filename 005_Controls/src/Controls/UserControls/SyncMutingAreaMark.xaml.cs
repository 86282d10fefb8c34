/*
 * Draws one bar label per muting area that overlaps the axis window starting at startAxisNo and
 * spanning axisCount axes. Each area is clipped to that window and sized by the control's width
 * divided by the axis count. Initialize, ChangeArea and SetMutingAreaList each update part of that
 * state and redraw, and nothing is drawn until a list has been supplied.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Common.Utility;
using Common.Xml.LightCurtain;

namespace Controls.UserControls
{
    /// <summary>
    /// 非ミューティング区分のマークを表示するUserControl
    /// </summary>
    public partial class SyncMutingAreaMark : UserControl
    {
        private int axisCount = 0;
        private int startAxisNo = 0;
        private int startNo = 0;
        private List<MutingArea> mutingAreaList;

        public SyncMutingAreaMark()
        {
            this.InitializeComponent();
        }

        public void Initialize(int initialAxisCount, int initialStartNo)
        {
            this.axisCount = initialAxisCount;
            this.startNo = initialStartNo;
            this.startAxisNo = initialStartNo;
            this.DrawMutingArea();
        }

        public void ChangeArea(int changeStartAxisNo, int changeAxisCount)
        {
            this.startAxisNo = changeStartAxisNo;
            this.axisCount = changeAxisCount;
            this.DrawMutingArea();
        }

        public void SetMutingAreaList(List<MutingArea> sourceMutingAreaList)
        {
            this.mutingAreaList = sourceMutingAreaList;
            this.DrawMutingArea();
        }

        /// <summary>
        /// ミューティング描画エリアの描画
        /// </summary>
        private void DrawMutingArea()
        {
            // Returns before clearing, so with no list any earlier labels stay.
            if( this.mutingAreaList == null )
            {
                return;
            }
            // 画面表示加の場合のみ
            if( this.Visibility != Visibility.Visible )
            {
                return;
            }

            // 初期化
            this.gridDrawArea.Children.Clear();
            // Inclusive last axis; a start of 10 with 8 axes gives 17.
            int endAxisNo = this.startAxisNo + this.axisCount - 1;
            double memWidth = this.GetMemWidth();

            // 非ミューティングエリアの情報から描画する。
            foreach (MutingArea item in this.mutingAreaList)
            {
                // Areas wholly outside the window are skipped; an area ending exactly on the first
                // axis still counts.
                if (this.startAxisNo > item.End || item.Start > endAxisNo)
                {
                    // 描画範囲外の場合は次へ
                    continue;
                }

                int width = item.End - item.Start + 1;
                int leftMarign = item.Start - this.startAxisNo;
                // 開始軸番号を超えている場合はその軸から描画する
                if (this.startAxisNo > item.Start)
                {
                    leftMarign = 0;
                    // For window 10 to 17 and area 8 to 12, width 5 and offset -2 become offset 0
                    // and width 3, covering axes 10 to 12.
                    width = width - (this.startAxisNo - item.Start);
                }

                // 終了軸番号についても同様
                if (endAxisNo < item.End)
                {
                    // An area 15 to 20 in the same window keeps offset 5, and its width 6 drops by
                    // 3 to cover 15 to 17.
                    width = width - (item.End - endAxisNo);
                }
                // Width defaults to NaN when not set explicitly, which makes the per-axis width
                // NaN; the method then stops with the grid already cleared, so nothing is shown.
                if( double.IsNaN( memWidth ))
                {
                    return;
                }
                Label newLabel = new Label()
                {
                    Template = this.FindResource("LineTemplate") as System.Windows.Controls.ControlTemplate,
                    Width = width * memWidth,
                    Height = this.Height,
                    Margin = new Thickness(leftMarign * memWidth, 0, 0, 0),
                    VerticalAlignment = VerticalAlignment.Top,
                    HorizontalAlignment = HorizontalAlignment.Left
                };
                this.gridDrawArea.Children.Add(newLabel);
            }
        }

        private double GetMemWidth()
        {
            return this.Width / this.axisCount;
        }

    }
}
