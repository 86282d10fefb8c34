/*
 * Dialog page where the user chooses which of four operations (write, read, initialize, PC write)
 * are protected and may set a new four-digit password, then sends the result to the device through
 * Bll.P4002BC.SetCopyProtectPassword under a progress window. The caller sets IsCopyProtect and
 * the four ProtectModes properties before the page loads. Page_Loaded copies them into the
 * checkboxes, and checkbox clicks copy them back. UpdateUI and StatusChanged then decide which
 * password boxes and which Set button state apply. ResultValue tells the caller whether the
 * settings were written (OK) or the user cancelled.
 */
using System;
using System.Reflection;
using System.ComponentModel;

using System.Windows;
using System.Windows.Controls;

using Common;
using Common.Util;
using Common.Windows;

using ProtectModes = Common.Util.ConstUtil.TStruct.ProtectModes;

namespace SF4D.Pages
{
    public partial class P4002CopyProtect : Page
    {
        #region Constructor
        public P4002CopyProtect()
        {
            InitializeComponent();

            // The confirmation box and the Set button start disabled; StatusChanged enables them
            // only once a valid new password has been typed.
            this.txtConfPassword.IsEnabled = false;
            this.btnChange.IsEnabled = false;

            // Applies the password-entry rules to the still-empty password boxes, so the initial
            // enabled states come from the same logic used later.
            StatusChanged(null, null);
        }
        #endregion

        #region Properties

        /// <summary>
        /// OK after a successful write, Cancel from the Cancel button; a failed write leaves it
        /// unchanged and keeps the page open.
        /// </summary>
        public DialogResult ResultValue { get; private set; }
        /// <summary>
        /// When false, a new password is mandatory: the new-password checkbox is forced on and
        /// locked, and Set stays disabled until both password boxes agree.
        /// </summary>
        public bool IsCopyProtect { get; set; }
        public ProtectModes ProtectWrite { get; set; }
        public ProtectModes ProtectRead { get; set; }
        public ProtectModes ProtectInitialize { get; set; }
        public ProtectModes ProtectPcWrite { get; set; }

        #endregion

        #region Events
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs on load rather than in the constructor, so these properties must be assigned by
            // the caller before the page is shown.
            this.protectWriteChk.IsChecked = (this.ProtectWrite == ProtectModes.Protect);
            this.protectReadChk.IsChecked = (this.ProtectRead == ProtectModes.Protect);
            this.protectInitializeChk.IsChecked = (this.ProtectInitialize == ProtectModes.Protect);
            this.protectPcWriteChk.IsChecked = (this.ProtectPcWrite == ProtectModes.Protect);

            if (!this.IsCopyProtect)
            {
                // コピー&プロテクト未設定時は無条件にチェックして変更不可
                this.newProtectPasswordChk.IsChecked = true;
                this.newProtectPasswordChk.IsEnabled = false;
            }
            else
            {
                this.newProtectPasswordChk.IsChecked = false;
                this.newProtectPasswordChk.IsEnabled = true;
            }
            UpdateUI();
        }

        private void checkBox_Click(object sender, RoutedEventArgs e)
        {
            // Shared click handler: all four boxes are re-read whichever one was clicked, so the
            // properties always mirror the whole checkbox set before UpdateUI recomputes the
            // enabled states.
            this.ProtectWrite = (this.protectWriteChk.IsChecked == true) ? ProtectModes.Protect : ProtectModes.NonProtect;
            this.ProtectRead = (this.protectReadChk.IsChecked == true) ? ProtectModes.Protect : ProtectModes.NonProtect;
            this.ProtectInitialize = (this.protectInitializeChk.IsChecked == true) ? ProtectModes.Protect : ProtectModes.NonProtect;
            this.ProtectPcWrite = (this.protectPcWriteChk.IsChecked == true) ? ProtectModes.Protect : ProtectModes.NonProtect;

            UpdateUI();
        }

        private void btnChange_Click(object sender, RoutedEventArgs e)
        {
            // Captured first because the all-unprotected branch below may replace it with "0000".
            string password = this.txtNewPassword.Password;
            // The default message is for changing an existing protection; the first-time setting
            // gets its own message, and clearing everything gets a third one below.
            string messageBox = Common.Properties.Resources.MM4002_01_10120;
            if (!this.IsCopyProtect)
            {
                messageBox = Common.Properties.Resources.MM4002_01_10110;
            }

            // パスワード変更の場合はパスワード入力値に投入値チェックを行う.
            if (this.newProtectPasswordChk.IsChecked == true)
            {
                // A new password must pass the four-character number check; otherwise an error is
                // shown and nothing is sent to the device.
                if (!this.txtNewPassword.Password.IsFormat(FormatType.Number, 4))
                {
                    // メッセージ表示
                    MessageBoxEx.Show(
                        Common.Properties.Resources.MM4002_04_10030,
                        MessageBoxExButton.OK,
                        MessageBoxExImage.Error);
                    return;
                }
            }
            else if (this.ProtectWrite == ProtectModes.NonProtect &&
                     this.ProtectRead == ProtectModes.NonProtect &&
                     this.ProtectInitialize == ProtectModes.NonProtect &&
                     this.ProtectPcWrite == ProtectModes.NonProtect)
            {
                // 全ての設定がNULL（解除）の場合は、
                // "0000"（工場出荷初期値）にしてメッセージは強制的に"解除"にする
                password = "0000";
                messageBox = Common.Properties.Resources.MM4002_01_10130;
            }

            // The method name comes from a delegate to SetCopyProtectPassword rather than a string
            // literal, so a rename breaks the build instead of the lookup. GetMethod with the
            // exact parameter types selects that overload, and the MethodInfo is handed to
            // RunProgressWorkerSync together with the lambda that does the real call with the
            // worker.
            var methodName = new Func<string, ProtectModes, ProtectModes, ProtectModes, ProtectModes, BackgroundWorker, bool>(new Bll.P4002BC().SetCopyProtectPassword).Method.Name;
            var methodInfo = typeof(Bll.P4002BC).GetMethod(methodName, new Type[] { typeof(string), typeof(ProtectModes), typeof(ProtectModes), typeof(ProtectModes), typeof(ProtectModes), typeof(BackgroundWorker) });
            // コピープロテクトパスワードの設定、保存のエラー発生確認
            var result = ProgressWindow.RunProgressWorkerSync<bool>(methodInfo, worker =>
                new Bll.P4002BC().SetCopyProtectPassword(password, this.ProtectWrite, 
                this.ProtectRead, this.ProtectInitialize, this.ProtectPcWrite, worker));

            // On failure a generic error is shown and the page stays open with ResultValue
            // unchanged, so the user can retry or cancel.
            if (!result)
            {
                MessageBoxEx.Show(
                    Common.Properties.Resources.MM0000_04_00020,
                    MessageBoxExButton.OK,
                    MessageBoxExImage.Error);
                return;
            }

            // メッセージ表示
            MessageBoxEx.Show(
                messageBox,
                MessageBoxExButton.OK,
                MessageBoxExImage.Information);

            // OUTパラメーターへ
            this.ResultValue = DialogResult.OK;

            // 画面を閉じる
            Window.GetWindow(this).Close();
        }

        /// <summary>
        /// Window.GetWindow(this) closes whichever window hosts this page, so the page must be
        /// shown inside a Window.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // OUTパラメーターへ
            this.ResultValue = DialogResult.Cancel;

            // 画面を閉じる
            Window.GetWindow(this).Close();
        }

        /// <summary>
        /// Also called from code with null arguments. Example: new "1234" enables the confirmation
        /// box; confirmation "1234" then enables Set, while "1243" keeps it disabled. A new value
        /// that fails the four-character check disables both again.
        /// </summary>
        private void StatusChanged(object sender, RoutedEventArgs e)
        {
            if (this.txtNewPassword.Password.IsFormat(FormatType.OneByte, 4))
            {
                this.txtConfPassword.IsEnabled = true;

                if (this.txtNewPassword.Password == this.txtConfPassword.Password)
                {
                    this.btnChange.IsEnabled = true;
                }
                else
                {
                    this.btnChange.IsEnabled = false;
                }
            }
            else
            {
                this.txtConfPassword.IsEnabled = false;
                this.btnChange.IsEnabled = false;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// UIの更新.
        /// </summary>
        private void UpdateUI()
        {
            // Without existing protection, Set is disabled first and is only re-enabled by
            // StatusChanged once at least one protection is checked and both passwords match. As a
            // result, an empty configuration can never be applied from this state.
            if (!this.IsCopyProtect)
            {
                // Setボタンを使用不可.
                this.btnChange.IsEnabled = false;

                // 全ての設定がNULL（解除）時の新パスワード項目不活性.
                if (this.protectWriteChk.IsChecked == false &&
                    this.protectReadChk.IsChecked == false &&
                    this.protectInitializeChk.IsChecked == false &&
                    this.protectPcWriteChk.IsChecked == false)
                {
                    this.txtNewPassword.IsEnabled = false;
                    this.txtBlockNewPassword.IsEnabled = false;
                    this.txtConfPassword.IsEnabled = false;
                    this.txtBlockConfPassword.IsEnabled = false;
                }
                else
                {
                    this.txtNewPassword.IsEnabled = true;
                    this.txtBlockNewPassword.IsEnabled = true;
                    this.txtConfPassword.IsEnabled = true;
                    this.txtBlockConfPassword.IsEnabled = true;

                    // Called after the boxes are enabled so it can disable the confirmation box
                    // and Set again when the typed password is not yet valid.
                    StatusChanged(null, null);
                }
            }
            else
            {
                // Setボタンを使用可.
                this.btnChange.IsEnabled = true;

                // With existing protection, Set is usable at once and the password boxes stay
                // disabled unless the user asks for a new password below.
                this.txtNewPassword.IsEnabled = false;
                this.txtBlockNewPassword.IsEnabled = false;
                this.txtConfPassword.IsEnabled = false;
                this.txtBlockConfPassword.IsEnabled = false;

                if (this.protectWriteChk.IsChecked == false &&
                    this.protectReadChk.IsChecked == false &&
                    this.protectInitializeChk.IsChecked == false &&
                    this.protectPcWriteChk.IsChecked == false)
                {
                    // With every protection cleared the new-password option is unchecked and
                    // locked, so btnChange_Click takes the branch that sends "0000" with the
                    // release message.
                    this.newProtectPasswordChk.IsChecked = false;
                    this.newProtectPasswordChk.IsEnabled = false;
                }
                else
                {
                    this.newProtectPasswordChk.IsEnabled = true;

                    // Only an explicit request for a new password re-enables the password boxes,
                    // and StatusChanged then ties Set to a matching pair.
                    if (this.newProtectPasswordChk.IsChecked == true)
                    {
                        this.txtNewPassword.IsEnabled = true;
                        this.txtBlockNewPassword.IsEnabled = true;
                        this.txtConfPassword.IsEnabled = true;
                        this.txtBlockConfPassword.IsEnabled = true;

                        StatusChanged(null, null);
                    }
                }
            }
        }
        #endregion
    }
}
