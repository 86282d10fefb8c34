/*
 * Modal message dialog built on a WPF window. The private constructor fills in the text, caption
 * and a system icon, shows only the buttons for the chosen combination, and presets the result
 * that is returned when the window is closed without a button. The two static Show methods create
 * the dialog, block in ShowDialog and then read the result; the second also shows a check box and
 * writes its final state back through the ref argument. Each visible button ends the dialog
 * through btnResult_Click, which takes the result from the button's Tag.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace Common.Windows
{
    /// <summary>
    /// ｱﾌﾟﾘｹｰｼｮﾝ共通のﾒｯｾｰｼﾞﾎﾞｯｸｽです。
    /// ﾁｪｯｸﾎﾞｯｸｽ付きで表示することもできます。
    /// </summary>
    public partial class MessageBoxEx : Window
    {
        /// <summary>
        /// ﾕｰｻﾞが選んだ結果。
        /// ﾎﾞﾀﾝを押さずに閉じられたときは、ﾎﾞﾀﾝの組み合わせから決まる既定値のまま。
        /// </summary>
        private MessageBoxExResult result;

        /// <summary>
        /// 初期化します。
        /// </summary>
        /// <param name="msg">ﾒｯｾｰｼﾞ</param>
        /// <param name="button">表示するﾎﾞﾀﾝ</param>
        /// <param name="image">表示するｱｲｺﾝ</param>
        private MessageBoxEx(string msg, MessageBoxExButton button, MessageBoxExImage image)
        {
            // This must run first, because it creates the named controls used below.
            InitializeComponent();

            txtMessage.Text = msg;
            Title = GetCaption(image);
            imgIcon.Source = GetIconSource(image);

            //表示するﾎﾞﾀﾝと、ﾎﾞﾀﾝを押さずに閉じたときの結果
            btnOk.Visibility = Visibility.Collapsed;
            btnYes.Visibility = Visibility.Collapsed;
            btnNo.Visibility = Visibility.Collapsed;
            btnCancel.Visibility = Visibility.Collapsed;
            btnClose.Visibility = Visibility.Collapsed;
            // Any value not matched below falls to the default branch and gets a single OK button.
            switch (button)
            {
                case MessageBoxExButton.OKCancel:
                    btnOk.Visibility = Visibility.Visible;
                    btnCancel.Visibility = Visibility.Visible;
                    // Enter presses OK and Escape presses Cancel; closing from the title bar
                    // leaves Cancel as the result.
                    btnOk.IsDefault = true;
                    btnCancel.IsCancel = true;
                    result = MessageBoxExResult.Cancel;
                    break;
                case MessageBoxExButton.YesNo:
                    btnYes.Visibility = Visibility.Visible;
                    btnNo.Visibility = Visibility.Visible;
                    btnYes.IsDefault = true;
                    btnNo.IsCancel = true;
                    // A YesNo box closed without a button answers No.
                    result = MessageBoxExResult.No;
                    break;
                case MessageBoxExButton.Close:
                    btnClose.Visibility = Visibility.Visible;
                    btnClose.IsDefault = true;
                    // The single Close button answers both Enter and Escape, and the result stays
                    // OK however the box is closed.
                    btnClose.IsCancel = true;
                    result = MessageBoxExResult.OK;
                    break;
                default:
                    btnOk.Visibility = Visibility.Visible;
                    btnOk.IsDefault = true;
                    // A lone OK button takes both Enter and Escape, so every way of closing
                    // returns OK.
                    btnOk.IsCancel = true;
                    result = MessageBoxExResult.OK;
                    break;
            }

            //呼び出し元のｳｨﾝﾄﾞｳの上に表示
            Owner = WindowOwner.Find();
            // With no owner to centre on, the box is placed in the middle of the screen.
            if (Owner == null)
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
        }

        /// <summary>
        /// ﾒｯｾｰｼﾞﾎﾞｯｸｽを表示します。
        /// </summary>
        /// <param name="msg">ﾒｯｾｰｼﾞ</param>
        /// <param name="button">表示するﾎﾞﾀﾝ</param>
        /// <param name="image">表示するｱｲｺﾝ</param>
        /// <returns>ﾕｰｻﾞが選んだ結果</returns>
        public static MessageBoxExResult Show(string msg, MessageBoxExButton button, MessageBoxExImage image)
        {
            MessageBoxEx box = new MessageBoxEx(msg, button, image);
            // ShowDialog blocks until the window closes; by then result holds either the clicked
            // button's Tag or the preset default.
            box.ShowDialog();
            return box.result;
        }

        /// <summary>
        /// ﾁｪｯｸﾎﾞｯｸｽ付きのﾒｯｾｰｼﾞﾎﾞｯｸｽを表示します。
        /// </summary>
        /// <param name="msg">ﾒｯｾｰｼﾞ</param>
        /// <param name="button">表示するﾎﾞﾀﾝ</param>
        /// <param name="image">表示するｱｲｺﾝ</param>
        /// <param name="checkText">ﾁｪｯｸﾎﾞｯｸｽの文言</param>
        /// <param name="isChecked">ﾁｪｯｸﾎﾞｯｸｽの初期状態。閉じたときのﾁｪｯｸ状態が返る</param>
        /// <returns>ﾕｰｻﾞが選んだ結果</returns>
        public static MessageBoxExResult Show(string msg, MessageBoxExButton button, MessageBoxExImage image, string checkText, ref bool isChecked)
        {
            MessageBoxEx box = new MessageBoxEx(msg, button, image);
            box.chkCheck.Content = checkText;
            box.chkCheck.IsChecked = isChecked;
            // Only this overload makes the check box visible, so the plain Show never displays it.
            box.chkCheck.Visibility = Visibility.Visible;
            box.ShowDialog();
            // IsChecked is a nullable bool, and a null third state counts as unchecked.
            isChecked = box.chkCheck.IsChecked == true;
            return box.result;
        }

        /// <summary>
        /// ｱｲｺﾝの種類からｷｬﾌﾟｼｮﾝを決めます。
        /// </summary>
        /// <param name="image">ｱｲｺﾝの種類</param>
        /// <returns>ｷｬﾌﾟｼｮﾝ</returns>
        private static string GetCaption(MessageBoxExImage image)
        {
            // Captions are fixed English words; any image value other than the three listed gets
            // Information.
            switch (image)
            {
                case MessageBoxExImage.Error:
                    return "Error";
                case MessageBoxExImage.Question:
                    return "Confirmation";
                case MessageBoxExImage.Warning:
                    return "Warning";
                default:
                    return "Information";
            }
        }

        /// <summary>
        /// ｱｲｺﾝの種類からｼｽﾃﾑｱｲｺﾝの画像を作ります。
        /// </summary>
        /// <param name="image">ｱｲｺﾝの種類</param>
        /// <returns>ｱｲｺﾝの画像</returns>
        private static BitmapSource GetIconSource(MessageBoxExImage image)
        {
            System.Drawing.Icon icon;
            switch (image)
            {
                case MessageBoxExImage.Error:
                    icon = System.Drawing.SystemIcons.Error;
                    break;
                case MessageBoxExImage.Question:
                    icon = System.Drawing.SystemIcons.Question;
                    break;
                case MessageBoxExImage.Warning:
                    icon = System.Drawing.SystemIcons.Warning;
                    break;
                default:
                    icon = System.Drawing.SystemIcons.Information;
                    break;
            }
            // Turns the Win32 icon handle into a WPF bitmap; Int32Rect.Empty takes the whole icon.
            return Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
        }

        /// <summary>
        /// ﾎﾞﾀﾝがｸﾘｯｸされたとき、ﾎﾞﾀﾝのTagの結果で閉じます。
        /// </summary>
        private void btnResult_Click(object sender, RoutedEventArgs e)
        {
            // The cast expects each button's Tag to hold a MessageBoxExResult; the Close that
            // follows ends ShowDialog inside Show.
            result = (MessageBoxExResult)((FrameworkElement)sender).Tag;
            Close();
        }
    }
}
