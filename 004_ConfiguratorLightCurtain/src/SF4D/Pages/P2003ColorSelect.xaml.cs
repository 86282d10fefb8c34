/*
 * Color picker page shown in its own window. SelectedColorName and SelectedColor are static, so
 * they are shared by every instance, and the caller reads them after the window closes. Each new
 * instance resets them to gray with a default name, which is also what remains if the window is
 * closed without a pick. The Ossd and Lockout methods disable chosen buttons before showing. Each
 * color button stores its name and its own Background brush, then closes the window that hosts the
 * page.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Common.Util;

namespace SF4D.Pages
{
    /// <summary>
    /// P2003ColorSelect.xaml の相互作用ロジック
    /// </summary>
    public partial class P2003ColorSelect : Page
    {
        /// <summary>
        /// P2003ColorSelect constr.
        /// </summary>
        public P2003ColorSelect()
        {
            InitializeComponent();
            // Default used when the window is closed without choosing a color; because the
            // properties are static, this also overwrites any earlier choice.
            SelectedColorName = ResourceUtil.GetString("CM0000", "00", 5000);
            SelectedColor = Brushes.Gray;
        }

        /// <summary>
        /// The selected color name.
        /// </summary>
        public static string SelectedColorName { get; set; }

        /// <summary>
        /// The selected color
        /// </summary>
        public static Brush SelectedColor { get; set; }

        /// <summary>
        /// Disables the red color
        /// </summary>
        public void OssdOnColor()
        {
            // Greys out a color by disabling its button and fading its label to 0.2 opacity;
            // callers must do this before the page is shown.
            this.redButton.IsEnabled = false;
            this.redText.Opacity = 0.2;
        }

        /// <summary>
        /// Disables the green color
        /// </summary>
        public void OssdOffColor()
        {
            this.greenButton.IsEnabled = false;
            this.greenText.Opacity = 0.2;
        }

        /// <summary>
        /// Disables every color except red
        /// </summary>
        public void LockoutColor()
        {
            // Disables five colors; red is not among them.
            this.blueButton.IsEnabled = false;
            this.blueText.Opacity = 0.2;
            this.greenButton.IsEnabled = false;
            this.greenText.Opacity = 0.2;
            this.cyanButton.IsEnabled = false;
            this.cyanText.Opacity = 0.2;
            this.magentaButton.IsEnabled = false;
            this.magentaText.Opacity = 0.2;
            this.orangeButton.IsEnabled = false;
            this.orangeText.Opacity = 0.2;
        }

        #region イベントハンドラ

        /// <summary>
        /// 青 ボタン、クリック
        /// 選択色を設定し、ウィンドウを閉じる
        /// </summary>
        private void blueButton_Click(object sender, RoutedEventArgs e)
        {
            // The brush comes from the button itself, so the stored color always matches what the
            // user saw.
            SelectedColorName = ResourceUtil.GetString("CM0000", "00", 5020);
            SelectedColor = this.blueButton.Background;
            // The page does not own its window; it closes whatever window contains it, so it must
            // be hosted in one.
            Window.GetWindow(this).Close();
        }

        /// <summary>
        /// 緑色 ボタン、クリック
        /// 選択色を設定し、ウィンドウを閉じる
        /// </summary>
        private void greenButton_Click(object sender, RoutedEventArgs e)
        {
            SelectedColorName = ResourceUtil.GetString("CM0000", "00", 5030);
            SelectedColor = this.greenButton.Background;
            Window.GetWindow(this).Close();
        }

        /// <summary>
        /// 水 ボタン、クリック
        /// 選択色を設定し、ウィンドウを閉じる
        /// </summary>
        private void cyanButton_Click(object sender, RoutedEventArgs e)
        {
            SelectedColorName = ResourceUtil.GetString("CM0000", "00", 5050);
            SelectedColor = this.cyanButton.Background;
            Window.GetWindow(this).Close();
        }

        /// <summary>
        /// 赤 ボタン、クリック
        /// 選択色を設定し、ウィンドウを閉じる
        /// </summary>
        private void redButton_Click(object sender, RoutedEventArgs e)
        {
            SelectedColorName = ResourceUtil.GetString("CM0000", "00", 5010);
            SelectedColor = this.redButton.Background;
            Window.GetWindow(this).Close();
        }

        /// <summary>
        /// 赤紫 ボタン、クリック
        /// 選択色を設定し、ウィンドウを閉じる
        /// </summary>
        private void magentaButton_Click(object sender, RoutedEventArgs e)
        {
            SelectedColorName = ResourceUtil.GetString("CM0000", "00", 5040);
            SelectedColor = this.magentaButton.Background;
            Window.GetWindow(this).Close();
        }

        /// <summary>
        /// オレンジ ボタン、クリック
        /// 選択色を設定し、ウィンドウを閉じる
        /// </summary>
        private void orangeButton_Click(object sender, RoutedEventArgs e)
        {
            SelectedColorName = ResourceUtil.GetString("CM0000", "00", 5060);
            SelectedColor = this.orangeButton.Background;
            Window.GetWindow(this).Close();
        }

        #endregion
    }
}
