/*
 * Resets the light curtain's password using a request/response one-time code. On load, the page
 * concatenates the protect codes and serial numbers of every channel of the connected sensors and
 * shows a request code derived from them. The user enters an initialization code obtained from
 * that request code. The Initialize button rebuilds the same strings, checks the entered code with
 * OnetimeCodeHelper.ValidInitCode, and if it passes writes password "0000" with NonProtect through
 * SetLightCurtainPassword under a progress window. ResultValue reports OK after a successful reset
 * or Cancel.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using Common;
using Common.Util;
using static Common.Util.ConstUtil;
using Common.Windows;
using Dal;

using Solriro.Utility;

using ProtectModes = Common.Util.ConstUtil.TStruct.ProtectModes;

namespace SF4D.Pages
{
    public partial class P4002PasswordInit : Page 
    {
        #region Constructor
        public P4002PasswordInit()
        {
            InitializeComponent();

        }
        #endregion

        #region Properties
        /// <summary>
        /// Set to OK only after the reset is written, or Cancel from the Cancel button; validation
        /// or write failures leave it untouched.
        /// </summary>
        public DialogResult ResultValue { get; set; }
        #endregion

        #region Define
        /// <summary>
        /// Used both to generate the displayed request code and to validate the entered code, so
        /// the two stay consistent.
        /// </summary>
        private const int REQUESTCODE_LENGTH = 6;
        /// <summary>
        /// Passed unchanged to ValidInitCode together with the product id below.
        /// </summary>
        private const int OTP_DAY = 7;
        private const int SF4D_PRODUCT_ID = 1026;
        #endregion

        #region Events
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            var protectCodes = string.Empty;
            var serialNos = string.Empty;
            var isStandardSensor = false;
            var isSignalSensor = false;

            // Standard marks only the light curtain, Signal only the signal gate, and Both marks
            // the two. Any other status leaves both false, so the request code is built from empty
            // strings.
            if (LightCurtainMem.GetConStatus() == TStruct.ConStatus.Standard)
            {
                isStandardSensor = true;
            }
            else if (LightCurtainMem.GetConStatus() == TStruct.ConStatus.Signal)
            {
                isSignalSensor = true;
            }
            else if (LightCurtainMem.GetConStatus() == TStruct.ConStatus.Both)
            {
                isStandardSensor = true;
                isSignalSensor = true;
            }

            if (isStandardSensor)
            {
                // Channels 0 to GetChCount()-1 are appended in order, light curtain first and then
                // signal gate. With Both and two channels, the result is LC ch0, LC ch1, SG ch0,
                // SG ch1.
                for (int chNo = 0; chNo < LightCurtainMem.GetChCount(); chNo++)
                {
                    var struct0x01 = LightCurtainMem.GetStruct0x01(chNo, Structure.Com.SendTarget.LightCurtain);
                    protectCodes += struct0x01.ProtectCode;
                    serialNos += struct0x01.SerialNo;
                }
            }

            if (isSignalSensor)
            {
                for (int chNo = 0; chNo < LightCurtainMem.GetChCount(); chNo++)
                {
                    var struct0x01 = LightCurtainMem.GetStruct0x01(chNo, Structure.Com.SendTarget.SignalGate);
                    protectCodes += struct0x01.ProtectCode;
                    serialNos += struct0x01.SerialNo;
                }
            }

            var onetimeCodeHelper = new OnetimeCodeHelper();
            // The request code depends on every gathered protect code and serial number, so it
            // changes if the connected hardware changes.
            this.textBoxRequestCode.Text = onetimeCodeHelper.GetRequestCode(protectCodes, serialNos, REQUESTCODE_LENGTH);
        }

        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            // OUTパラメーターへ
            this.ResultValue = DialogResult.Cancel;

            // 画面を閉じる
            Window.GetWindow(this).Close();
        }

        private void buttonInitialize_Click(object sender, RoutedEventArgs e)
        {
            // 入力チェック
            if (string.IsNullOrEmpty(this.textBoxInitializeCode.Text))
            {
                // Focus goes back to the input box so the user can retype right after dismissing
                // the message.
                this.textBoxInitializeCode.Focus();

                // メッセージ表示
                MessageBoxEx.Show(
                    Common.Properties.Resources.MM4002_04_30010,
                    MessageBoxExButton.OK,
                    MessageBoxExImage.Error);

                return;
            }

            // 入力値のフォーマットを判定
            if (!this.textBoxInitializeCode.Text.IsFormat(FormatType.OneByte))
            {
                // Input that fails the one-byte check is rejected before any sensor data is read,
                // with the same message used for a code that fails validation.
                this.textBoxInitializeCode.Focus();

                // メッセージ表示
                MessageBoxEx.Show(
                    Common.Properties.Resources.MM4002_04_30020,
                    MessageBoxExButton.OK,
                    MessageBoxExImage.Error);

                return;
            }

            // Gathers the same data in the same order as Page_Loaded, so the validator works from
            // the inputs the displayed request code was made from.
            var protectCodes = string.Empty;
            var serialNos = string.Empty;
            var isStandardSensor = false;
            var isSignalSensor = false;

            if (LightCurtainMem.GetConStatus() == TStruct.ConStatus.Standard)
            {
                isStandardSensor = true;
            }
            else if (LightCurtainMem.GetConStatus() == TStruct.ConStatus.Signal)
            {
                isSignalSensor = true;
            }
            else if (LightCurtainMem.GetConStatus() == TStruct.ConStatus.Both)
            {
                isStandardSensor = true;
                isSignalSensor = true;
            }

            if (isStandardSensor)
            {
                for (int chNo = 0; chNo < LightCurtainMem.GetChCount(); chNo++)
                {
                    var struct0x01 = LightCurtainMem.GetStruct0x01(chNo, Structure.Com.SendTarget.LightCurtain);
                    protectCodes += struct0x01.ProtectCode;
                    serialNos += struct0x01.SerialNo;
                }
            }

            if (isSignalSensor)
            {
                for (int chNo = 0; chNo < LightCurtainMem.GetChCount(); chNo++)
                {
                    var struct0x01 = LightCurtainMem.GetStruct0x01(chNo, Structure.Com.SendTarget.SignalGate);
                    protectCodes += struct0x01.ProtectCode;
                    serialNos += struct0x01.SerialNo;
                }
            }

            var onetimeCodeHelper = new OnetimeCodeHelper();
            // The entered code is checked against the gathered codes, the request-code length, the
            // day constant and the product id; a mismatch shows the invalid-code message and
            // writes nothing.
            if (!onetimeCodeHelper.ValidInitCode(protectCodes, serialNos, REQUESTCODE_LENGTH, OTP_DAY, SF4D_PRODUCT_ID, this.textBoxInitializeCode.Text))
            {
                this.textBoxInitializeCode.Focus();

                // メッセージ表示
                MessageBoxEx.Show(
                    Common.Properties.Resources.MM4002_04_30020,
                    MessageBoxExButton.OK,
                    MessageBoxExImage.Error);

                return;
            }

            // Same delegate-based lookup as in the copy-protect page: the name stays tied to
            // SetLightCurtainPassword, and the parameter types pick the three-argument overload.
            var methodName = new Func<string, ProtectModes, BackgroundWorker, bool>(new Bll.P4002BC().SetLightCurtainPassword).Method.Name;
            var methodInfo = typeof(Bll.P4002BC).GetMethod(methodName, new Type[] { typeof(string), typeof(ProtectModes), typeof(BackgroundWorker) });
            // 保存のエラー発生確認
            bool ret = ProgressWindow.RunProgressWorkerSync<bool>(methodInfo, worker => 
                new Bll.P4002BC().SetLightCurtainPassword("0000", ProtectModes.NonProtect, worker));

            // A failed write shows the generic error and keeps the page open, so the
            // initialization can be retried.
            if (!ret)
            {
                MessageBoxEx.Show(
                    Common.Properties.Resources.MM0000_04_00020,
                    MessageBoxExButton.OK,
                    MessageBoxExImage.Error);
                return;
            }

            // メッセージ表示
            MessageBoxEx.Show(
                Common.Properties.Resources.MM4002_01_30030,
                MessageBoxExButton.OK,
                MessageBoxExImage.Information);

            // OUTパラメーターへ
            this.ResultValue = DialogResult.OK;

            // 画面を閉じる
            Window.GetWindow(this).Close();
        }
        #endregion
    }
}
