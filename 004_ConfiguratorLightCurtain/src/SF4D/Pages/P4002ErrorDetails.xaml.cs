/*
 * Shows one error entry. The place, code and content come from properties the caller sets before
 * the page loads. The Details list of the ErrorMaster is then paged one Cause and How pair at a
 * time. detailIndex is the shared cursor: Page_Loaded resets it, and the Back and Next handlers
 * move it, enabling or disabling each button at the ends of the list. The return button hands
 * navigation back to the host through PageGoBack.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Common.Xml.ML;
using Common.Xml.File;
using Common.Xml.Error;


namespace SF4D.Pages
{
    /// <summary>
    /// P4002ErrorDetails.xaml の相互作用ロジック
    /// </summary>
    public partial class P4002ErrorDetails : Page , IGoBack
    {
        public event Action PageGoBack;

        /// <summary>
        /// Cursor into Data.Details. The Back and Next handlers keep it between 0 and Count - 1.
        /// </summary>
        private int detailIndex;

        public P4002ErrorDetails()
        {
            InitializeComponent();
            RefreshCharcter();
        }

        public string Place { get; set; }

        public string ErrorCode { get; set; }

        public ErrorMaster Data { get; set; }

        private void RefreshCharcter()
        {
            return;
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            this.lblPlace.Text = this.Place;

            // エラー内容を表示
            if (this.Data.Details != null)
            {
                // Reset on every load so the first detail is shown again.
                detailIndex = 0;

                this.lblCode.Text = this.ErrorCode;
                this.lblContent.Text = this.Data.Content;
                this.lblCause.Text = this.Data.Details[detailIndex].Cause;
                this.lblHow.Text = this.Data.Details[detailIndex].How;

                // With a single detail there is nowhere to move, so both navigation buttons are
                // hidden.
                if (this.Data.Details.Count <= 1)
                {
                    this.btnNext.Visibility = Visibility.Collapsed;
                    this.btnBack.Visibility = Visibility.Collapsed;
                }

                // At index 0, Back starts disabled while Next stays enabled. With three details,
                // Next moves 0 to 1 and enables Back, then moves 1 to 2 and disables Next.
                this.btnBack.IsEnabled = false;
            }
            else
            {
                // Without details, the code, content, cause and how fields are blanked and only
                // the place is shown.
                this.lblCode.Text = string.Empty;
                this.lblContent.Text = string.Empty;
                this.lblCause.Text = string.Empty;
                this.lblHow.Text = string.Empty;

                // 次へ、もどるを非表示
                this.btnNext.Visibility = Visibility.Collapsed;
                this.btnBack.Visibility = Visibility.Collapsed;
            }
        }

       

        #region unused event

        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
        }
        #endregion

        /// 戻るボタンクリック
        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            // エラー内容を表示
            if (0 < this.detailIndex)
            {
                // Next is re-enabled because moving back always leaves a later detail.
                this.detailIndex--;
                this.btnNext.IsEnabled = true;
            }

            // The labels are rewritten even when the index did not move.
            this.lblCause.Text = this.Data.Details[this.detailIndex].Cause;
            this.lblHow.Text = this.Data.Details[this.detailIndex].How;

            // Back is disabled once the first detail is reached.
            if (! (0 < this.detailIndex))
            {
                this.btnBack.IsEnabled = false;
            }

            // スクロールビューアをトップに移動する
            this.contentScrollViewer.ScrollToTop();
        }

        /// 次へボタンクリック
        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            // エラー内容を表示
            if (this.detailIndex < this.Data.Details.Count - 1)
            {
                // Back is re-enabled because there is now an earlier detail.
                this.detailIndex++;
                this.btnBack.IsEnabled = true;
            }

            this.lblCause.Text = this.Data.Details[this.detailIndex].Cause;
            this.lblHow.Text =   this.Data.Details[this.detailIndex].How;

            // Next is disabled once the last detail, index Count - 1, is shown.
            if (!(this.detailIndex < this.Data.Details.Count - 1))
            {
                this.btnNext.IsEnabled = false;
            }

            // スクロールビューアをトップに移動する
            this.contentScrollViewer.ScrollToTop();
        }

        /// もどるボタンクリック
        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            // The event is invoked without a null check, so the host must subscribe to PageGoBack
            // before the user can click return.
            this.PageGoBack();
        }

        private ScrollViewer GetScrollViewer(UIElement uiParent)
        {
            // Depth-first search of the visual tree. It returns the first descendant whose exact
            // type is ScrollViewer, so derived types do not match, or null if none is found.
            Int32 count = System.Windows.Media.VisualTreeHelper.GetChildrenCount(uiParent);
            for (int i = 0; i < count; i++)
            {
                UIElement uiChild = System.Windows.Media.VisualTreeHelper.GetChild(uiParent, i) as UIElement;

                if (uiChild.GetType() == typeof(ScrollViewer))
                {
                    return (ScrollViewer)uiChild;
                }

                ScrollViewer retUi = GetScrollViewer(uiChild);
                if (retUi != null) return retUi;
            }

            return null;
        }
    }
}
