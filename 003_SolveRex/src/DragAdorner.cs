/*
 * Draws a translucent snapshot of a dragged element on the adorner layer and moves it as the drag
 * goes on. The constructor renders the element once into a frozen bitmap, so later changes to the
 * element don't alter the ghost. Setting Position asks the layer to update, which calls
 * GetDesiredTransform again to shift the ghost. OnRender paints the bitmap with the stored opacity
 * at the scaled size.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SolveRex
{
    /// <summary>
    /// ドラッグ中の要素のゴースト (半透明の写し) を AdornerLayer 上に描画するアドーナー
    /// </summary>
    public class DragAdorner : Adorner
    {
        #region fields

        //ドラッグ元要素の写し
        private readonly ImageSource ghost;

        //ゴーストの不透明度
        private readonly double ghostOpacity;

        //ゴーストの大きさ
        private readonly Size ghostSize;

        //ゴーストの位置 (AdornerLayer 座標での左端・上下中央の点)
        private Point position;

        #endregion

        #region constructors

        /// <summary>
        /// コンストラクタです。
        /// ドラッグ元要素の現在の見た目を写し取ります。
        /// </summary>
        /// <param name="adornedElement">ドラッグ元要素</param>
        /// <param name="opacity">ゴーストの不透明度 (1 で元と同じ)</param>
        /// <param name="scale">ゴーストの拡大率 (1 で元と同じ大きさ)</param>
        /// <param name="isHitTestVisible">ゴーストがマウス操作を受けるか (ドラッグ中は false)</param>
        public DragAdorner(UIElement adornedElement, double opacity, double scale, bool isHitTestVisible)
            : base(adornedElement)
        {
            ghostOpacity = opacity;
            // Passing false lets hit testing pass through the ghost to whatever lies under the
            // pointer.
            IsHitTestVisible = isHitTestVisible;

            var size = adornedElement.RenderSize;
            // Example: a 200×30 element with scale 0.5 gives a 100×15 ghost; only the drawn size
            // changes, and the bitmap keeps the element's full size.
            ghostSize = new Size(size.Width * scale, size.Height * scale);

            //要素自身の位置・透明度の影響を受けないよう VisualBrush 経由で写し取る
            var visual = new DrawingVisual();
            using (var dc = visual.RenderOpen())
            {
                // The rectangle starts at 0,0 and uses the unscaled size, so the bitmap holds the
                // element at its own size.
                dc.DrawRectangle(new VisualBrush(adornedElement), null, new Rect(size));
            }
            // Sizes are rounded up, so a width of 120.4 still gets 121 pixels and the right edge
            // isn't cut; at 96 DPI one pixel equals one device-independent unit.
            var bitmap = new RenderTargetBitmap((int)System.Math.Ceiling(size.Width), (int)System.Math.Ceiling(size.Height),
                                                96, 96, PixelFormats.Pbgra32);
            bitmap.Render(visual);
            // Freezing makes the bitmap read-only, and a frozen object can be used from any
            // thread.
            bitmap.Freeze();
            ghost = bitmap;
        }

        #endregion

        #region properties

        /// <summary>
        /// ゴーストの位置 (AdornerLayer 座標で、ゴーストの左端・上下中央となる点)
        /// </summary>
        public Point Position
        {
            get
            {
                return position;
            }
            set
            {
                position = value;
                // The parent is null until the adorner has been added to a layer, so setting
                // Position before then only stores the point.
                var layer = VisualTreeHelper.GetParent(this) as AdornerLayer;
                if (layer != null)
                {
                    // Update lays out and renders the adorners of AdornedElement again, which
                    // makes the layer ask GetDesiredTransform for the new point.
                    layer.Update(AdornedElement);
                }
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// ゴーストを Position の位置へ移す変換を返します。
        /// </summary>
        /// <param name="transform">ドラッグ元要素から AdornerLayer への変換</param>
        /// <returns>ゴーストの変換</returns>
        public override GeneralTransform GetDesiredTransform(GeneralTransform transform)
        {
            // The incoming transform is ignored, so Position is taken in layer coordinates rather
            // than relative to the element. Subtracting half the height centres the ghost
            // vertically: Position (50, 100) with a 20-high ghost puts its top edge at 90.
            return new TranslateTransform(position.X, position.Y - ghostSize.Height / 2);
        }

        /// <summary>
        /// ゴーストの大きさを返します。
        /// </summary>
        protected override Size MeasureOverride(Size constraint)
        {
            return ghostSize;
        }

        /// <summary>
        /// ゴーストを描画します。
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            drawingContext.PushOpacity(ghostOpacity);
            drawingContext.DrawImage(ghost, new Rect(ghostSize));
            drawingContext.Pop();
        }

        #endregion
    }
}
