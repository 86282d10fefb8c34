/*
 * Lets the user choose whether a write is protected by a password and, if so, enter and confirm
 * it. StatusChanged keeps the password boxes, the write button and the warning text in step with
 * the checkbox and the entered passwords; the constructor and both checkbox handlers call it. The
 * write button checks the new password again, fills NewProtectCode and NewProtectMode, and sets
 * ResultValue to OK. Cancel sets only ResultValue. Either button closes the hosting window, after
 * which the caller reads these properties.
 */
using System.Windows;
using System.Windows.Controls;
using Common.Util;
using Common.Windows;

namespace SF4D.Pages
{
    public partial class WriteIFModule : Page
    {
        #region ======= 載入、離開：WriteIFModule =======
        /// <summary>
        /// 載入、離開：WriteIFModule
        /// </summary>
        public WriteIFModule()
        {
            InitializeComponent();
            // Starting unchecked and running StatusChanged leaves both password boxes disabled and
            // the write button enabled.
            this.checkboxUsePassword.IsChecked = false;
            this.StatusChanged(null, null);
        }
        #endregion ======= 載入、離開：WriteIFModule =======

        #region ==================== 參數/欄位 ===================
        /// <summary>
        /// 執行結果
        /// </summary>
        public System.Windows.Forms.DialogResult ResultValue { get; set; }
        /// <summary>
        /// 要寫入的新密碼
        /// </summary>
        public string NewProtectCode { get; private set; }
        /// <summary>
        /// 要寫入的新鎖定模式
        /// </summary>
        public Common.Util.ConstUtil.TStruct.ProtectModes NewProtectMode { get; private set; }
        #endregion ==================== 參數/欄位 ===================

        #region ==================== 方法 ===================
        #region ======= 初期化 =======
        /// <summary>
        /// 初期化
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            this.checkboxUsePassword.IsChecked = false;
            // In WPF, assigning false when the box is already false raises no Unchecked event, so
            // the handler is called directly to refresh the controls.
            this.checkboxUsePassword_Unchecked(null, null);
            this.writeButton.Focus();
        }
        #endregion ======= 初期化 =======

        #region ======= 密碼更改時 =======
        /// <summary>
        /// 使用密碼鎖定
        /// </summary>
        private void checkboxUsePassword_Checked(object sender, RoutedEventArgs e)
        {
            this.StatusChanged(null, null);
        }
        /// <summary>
        /// 不使用密碼鎖定
        /// </summary>
        private void checkboxUsePassword_Unchecked(object sender, RoutedEventArgs e)
        {
            this.StatusChanged(null, null);
        }
        #endregion ======= 密碼更改時 =======

        #region ======= 按鈕事件處理 =======
        /// <summary>
        /// 寫入按鈕
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool. Comparing it with true treats an indeterminate null
            // state the same as unchecked.
            if (this.checkboxUsePassword.IsChecked == true)
            {
                // Rejects the password unless StringUtil.IsFormat accepts it with
                // FormatType.Number and 4. The error box is shown, and the window stays open with
                // the properties unchanged.
                if (StringUtil.IsFormat(this.txtNewPassword.Password, FormatType.Number, 4) == false)
                {
                    MessageBoxEx.Show(Common.Properties.Resources.MM4002_04_10030, MessageBoxExButton.OK, MessageBoxExImage.Error);
                    return;
                }
                this.NewProtectCode = this.txtNewPassword.Password;
                this.NewProtectMode = ConstUtil.TStruct.ProtectModes.PROTECT_BY_PASSWORD;
            }
            else
            {
                this.NewProtectCode = string.Empty;
                this.NewProtectMode = ConstUtil.TStruct.ProtectModes.NONE;
            }
            this.ResultValue = System.Windows.Forms.DialogResult.OK;
            Window.GetWindow(this).Close();
        }
        /// <summary>
        /// 取消按鈕
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // Cancel leaves NewProtectCode and NewProtectMode as they are. Since an accepted write
            // closes the window, they are null and the enum default here.
            this.ResultValue = System.Windows.Forms.DialogResult.Cancel;
            Window.GetWindow(this).Close();
        }
        #endregion ======= 按鈕事件處理 =======

        #region ======= 密碼變更時 =======
        /// <summary>
        /// 狀態變更時
        /// </summary>
        private void StatusChanged(object sender, RoutedEventArgs e)
        {
            if (this.checkboxUsePassword.IsChecked == true)
            {
                this.txtNewPassword.IsEnabled = true;
                // The confirmation box opens only once the new password passes the Formatted
                // check. The write button is enabled only when both entries also match, so a
                // mismatch or a bad format keeps it disabled and shows the matching warning.
                if (StringUtil.IsFormat(this.txtNewPassword.Password, FormatType.Formatted, 4) == true)
                {
                    this.txtConfPassword.IsEnabled = true;
                    if (this.txtNewPassword.Password == this.txtConfPassword.Password)
                    {
                        this.writeButton.IsEnabled = true;
                        this.warningText.Text = Common.Properties.Resources.MM0000_04_02010;
                    }
                    else
                    {
                        this.writeButton.IsEnabled = false;
                        this.warningText.Text = Common.Properties.Resources.MM0000_04_02020;
                    }
                }
                else
                {
                    this.writeButton.IsEnabled = false;
                    this.txtConfPassword.IsEnabled = false;
                    this.warningText.Text = Common.Properties.Resources.MM0000_04_02030;
                }
            }
            else
            {
                // With no password, both boxes are disabled but their contents are not cleared,
                // and the write button is enabled.
                this.txtNewPassword.IsEnabled = false;
                this.txtConfPassword.IsEnabled = false;
                this.writeButton.IsEnabled = true;
                this.warningText.Text = Common.Properties.Resources.MM0000_04_02010;
            }
        }
        #endregion ======= 密碼變更時 =======

        #endregion ==================== 方法 ===================
    }
}
