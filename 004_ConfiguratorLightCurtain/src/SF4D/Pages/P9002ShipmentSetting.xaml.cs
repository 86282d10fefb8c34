/*
 * Collects a model code, a serial number and a pitch letter, optionally loads a settings file, and
 * then writes shipment conditions to the connected light curtain by running
 * P9002BC.WriteShipmentSetting through the progress window. The three pitch radio handlers share
 * state with the write handler through pitchType, where an empty string means no pitch has been
 * chosen. The write runs only after these steps pass in order: both text boxes are validated, a
 * pitch is chosen, the device is connected and the user confirms the OSSD message. ResultValue is
 * set to OK after a successful write and to Close on cancel, just before the hosting window is
 * closed.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Bll;
using Common.Properties;
using Common.Util;
using Common.Windows;
using Common.Xml.LightCurtain;
using Dal;
using Structure.Com;
using Common;

namespace SF4D.Pages
{
    /// <summary>
    /// ライトカーテン出荷条件書込むページ */
    /// </summary>
    public partial class P9002ShipmentSetting : Page
    {
        //スリット仕様 
        private const int MIN_LENGTH = 6;
        /// <summary>
        /// MIN_LENGTH and MAX_LENGTH are both 6, so IsInput accepts a value only when it has
        /// exactly six characters in the AlphabetOrNumber format; Page_Loaded also uses MAX_LENGTH
        /// as the typing limit.
        /// </summary>
        private const int MAX_LENGTH = 6;

        //ピッチ
        private string pitchType;

        public P9002ShipmentSetting()
        {
            InitializeComponent();
            // pitchType starts empty, so pressing write before any pitch radio button is clicked
            // stops with the pitch warning.
            pitchType = string.Empty;
        }

        /// <summary>
        /// Set to OK after a successful write and to Close by the cancel button, in each case just
        /// before the hosting window is closed.
        /// </summary>
        public DialogResult ResultValue { get; set; } // 戻り値

        /// <summary>
        /// 画面の入力チェック処理
        /// </summary>
        /// <returns></returns>
        private bool IsInput(TextBox textBox)
        {
            //入力チェック処理
            if (string.IsNullOrEmpty(textBox.Text))
            {
                // Focus moves to the failing box so the user can correct it; the caller shows the
                // warning that matches the field.
                textBox.Focus();
                return false;
            }

            //形式チェック
            if (!StringUtil.IsFormat(textBox.Text, FormatType.AlphabetOrNumber, MIN_LENGTH,MAX_LENGTH))
            {
                // The length bounds passed here are 6 to 6, so a four-character entry such as
                // "AB12" fails at this step even though it is not empty.
                textBox.Focus();
                return false;
            }

            return true;
        }

        #region イベント

        /// <summary>
        /// 画面ロードイベント
        /// </summary>
        /// <param name="sender">イベントの発生元</param>
        /// <param name="e">イベント データ</param>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // The typing limit matches the validation upper bound; shorter entries can still be
            // typed and are rejected later by IsInput.
            txtKisyuCode.MaxLength = MAX_LENGTH;
            txtSerialNo.MaxLength = MAX_LENGTH;
        }

        /// <summary>
        /// 画面アンロードイベント
        /// </summary>
        /// <param name="sender">イベントの発生元</param>
        /// <param name="e">イベント データ</param>
        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 「ファイル」クリック
        /// </summary>
        /// <param name="sender">イベントの発生元</param>
        /// <param name="e">イベント データ</param>
        private void btnFile_Click(object sender, RoutedEventArgs e)
        {
            var filePath = string.Empty;
            var message = string.Empty;

            var objBll = new OpenFileBC();
            // If the dialog is cancelled the method returns and txtFileName keeps its earlier
            // value.
            var ret = objBll.ShowOpenFileDialog(out filePath) ;
            if (!ret)
            {
                return;
            }
            
            //ファイルを読み込み
            ret = objBll.LoadFileToSettingDataXml(SettingDataType.Setting, filePath, ref message);
            // LoadFileToSettingDataXml fills message when it fails; that text is shown, and the
            // file name box is not updated.
            if (!ret)
            {
                MessageBoxEx.Show(message, MessageBoxExButton.OK, MessageBoxExImage.Error);
                return;
            }

            //ファイル名を保存
            txtFileName.Text = filePath.ToString();
            
        }

        /// <summary>
        /// ピッチ「F」クリック
        /// </summary>
        /// <param name="sender">イベントの発生元</param>
        /// <param name="e">イベント データ</param>
        private void rbtnPitchTypeF_Click(object sender, RoutedEventArgs e)
        {
            // Each pitch handler overwrites pitchType, so only the last button clicked counts;
            // nothing on this page resets it to empty.
            pitchType = "F";
        }

        /// <summary>
        /// ピッチ「H」クリック
        /// </summary>
        /// <param name="sender">イベントの発生元</param>
        /// <param name="e">イベント データ</param>
        private void rbtnPitchTypeH_Click(object sender, RoutedEventArgs e)
        {
            pitchType = "H";
        }

        /// <summary>
        /// ピッチ「A」クリック
        /// </summary>
        /// <param name="sender">イベントの発生元</param>
        /// <param name="e">イベント データ</param>
        private void rbtnPitchTypeA_Click(object sender, RoutedEventArgs e)
        {
            pitchType = "A";
        }

        /// <summary>
        /// 「書込み開始」クリック
        /// </summary>
        /// <param name="sender">イベントの発生元</param>
        /// <param name="e">イベント データ</param>
        private void btnWrite_Click(object sender, RoutedEventArgs e)
        {
            //入力チェック処理-------------

            //機種コード------
            if (!this.IsInput(txtKisyuCode))
            {
                // The checks run in order (model code, serial number, pitch) and the method
                // returns at the first failure, so only one warning is shown.
                MessageBoxEx.Show(Common.Properties.Resources.MM9002_03_00010, MessageBoxExButton.OK, MessageBoxExImage.Warning);
                return;
            }

            //製造番号------
            if (!this.IsInput(txtSerialNo))
            {
                MessageBoxEx.Show(Common.Properties.Resources.MM9002_03_00020, MessageBoxExButton.OK, MessageBoxExImage.Warning);
                return;
            }

            //ピッチ種別

            if (string.Equals(this.pitchType, string.Empty))
            {
                MessageBoxEx.Show(Common.Properties.Resources.MM9002_03_00030, MessageBoxExButton.OK, MessageBoxExImage.Warning);
                return;
            }


            //------------------------------

            // 接続なしで[出荷条件書込み]ボタンが押された場合
            if (!LightCurtainMem.IsConnected())
            {
                // The connection is checked only after the inputs pass, so input errors are
                // reported even when no device is connected.
                MessageBoxEx.Show(Common.Properties.Resources.MM9002_04_00020, MessageBoxExButton.OK, MessageBoxExImage.Error);
                return;
            }
            
            // OSSDがONの場合は書き込みを行わない処理を実装する(ALL or CH指定に関わらず)ため、CH指定が必要な単体場合のみ確認メッセージを表示する（OSSDが点灯しているかを確認せず、確認メッセージを表示する）
            {
                // The confirmation is shown without reading the OSSD state; if the user declines,
                // nothing is written.
                if (!((MainWindow)Application.Current.MainWindow).ConfirmOssdOkMessage())
                {
                    return;
                }
            }
            
            //--書込み処理------
            var filePath = this.txtFileName.Text;
            // The text values are copied into locals so the worker lambda below uses these strings
            // instead of reading the controls; filePath is empty if no file was loaded.
            var kisyuCode = this.txtKisyuCode.Text;
            var serialNo = this.txtSerialNo.Text;

            // The method name comes from a delegate to WriteShipmentSetting, and GetMethod with
            // the exact six parameter types then selects that overload; the resulting MethodInfo
            // is handed to RunProgressWorkerSync together with the lambda that performs the write.
            var methodName = new Func<TargetType, string, string, string, string, BackgroundWorker, WriteLightCurtainBC.WriteResultType>(
                new P9002BC().WriteShipmentSetting).Method.Name;
            var paramTypes = new Type[] { typeof(TargetType), typeof(string), typeof(string), typeof(string), typeof(string), typeof(BackgroundWorker) };
            var method = typeof(P9002BC).GetMethod(methodName, paramTypes);

            // The write always targets TargetType.AllCH, and the lambda reads the pitchType field
            // when it runs.
            switch (
                 ProgressWindow.RunProgressWorkerSync<WriteLightCurtainBC.WriteResultType>(
                     method,
                     worker=>new P9002BC().WriteShipmentSetting(
                         TargetType.AllCH,
                         filePath,
                         kisyuCode,
                         pitchType,
                         serialNo,
                         worker)))
            {

                // Only a successful write closes the window, and it reports OK to the caller.
                case WriteLightCurtainBC.WriteResultType.Success : // 書込み成功
                    MessageBoxEx.Show(Common.Properties.Resources.MM9002_01_00010, MessageBoxExButton.OK, MessageBoxExImage.Information);
                    ResultValue = DialogResult.OK;
                    Window.GetWindow(this).Close();
                    break;
                // For this result and for any other failure the page stays open, so the user can
                // retry.
                case WriteLightCurtainBC.WriteResultType.InvalidOssdOn : // OSSDがONの場合は書き込みを行わない処理を実装する(ALL or CH指定に関わらず)ため、CH指定が必要な単体場合のみ確認メッセージを表示する（OSSD確認を行っているため、このエラーは発生しないが念のため）
                    MessageBoxEx.Show(Common.Properties.Resources.MM9002_04_00010, MessageBoxExButton.OK, MessageBoxExImage.Error);
                    break;
                // Every other result value is reported with the same generic error message.
                default: // 書込み失敗
                    MessageBoxEx.Show(Common.Properties.Resources.MM0000_04_00020, MessageBoxExButton.OK, MessageBoxExImage.Error);
                    break;
            }
        }

        /// <summary>
        /// 「ｷｬﾝｾﾙ」クリック
        /// </summary>
        /// <param name="sender">イベントの発生元</param>
        /// <param name="e">イベント データ</param>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Close lets the caller tell a cancel apart from the OK set after a successful write.
            this.ResultValue = DialogResult.Close;
            Window.GetWindow(this).Close();
        }

        #endregion

    }
}
