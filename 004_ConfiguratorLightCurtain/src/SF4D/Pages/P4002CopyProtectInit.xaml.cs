/*
 * Runs a copy protect reset page. On load it reads device structure 0x02 under an indeterminate
 * progress window and builds a request code from its copy protect code and IF serial number, using
 * length REQUESTCODE_LENGTH, then shows it to the user. When Initialize is clicked, IsInput checks
 * that the typed initialize code is present and is letters and digits. It then reads structure
 * 0x02 again and validates the code against it. Only after all of that passes does the page write
 * password "0000" with four protect modes OFF through P4002BC under a progress worker. ResultValue
 * records OK or Cancel, and the hosting window closes after success or cancel.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Bll;
using Common.Util;
using Common.Windows;
using Common.Properties;
using Solriro.Utility;
using Dal;
using Structure.Com;
using System.ComponentModel;
using System.Reflection;
using ProtectModes = Common.Util.ConstUtil.TStruct.ProtectModes;

namespace SF4D.Pages
{
    /// <summary>
    /// P4002CopyProtectInit.xaml の相互作用ロジック
    /// </summary>
    public partial class P4002CopyProtectInit : Page
    {
        /// <summary>
        /// リクエストコードの長さ
        /// </summary>
        private const int REQUESTCODE_LENGTH = 6;

        /// <summary>
        /// ワンタイムコード時間
        /// </summary>
        private const int OTP_DAY = 7;

        /// <summary>
        /// SFTM-1の商品ID
        /// </summary>
        private const int SFTM1_PRODUCT_ID = 1027;

        public P4002CopyProtectInit()
        {
            InitializeComponent();
        }
        #region プロパティ

        /// <summary>
        /// 結果値
        /// </summary>
        public DialogResult ResultValue { get; set; }

        #endregion
        #region メソッド

        /// <summary>
        /// 初期処理
        /// </summary>
        private void Init()
        {
            // ***********************************************************
            // 01.受信電文取得
            // ***********************************************************
            Struct0x02 recvData0x02 = null;

            //recvData0x02.CopyProtectCodeにはワンタイムパスワードを生成するためのコードが入る
            bool result = ProgressWindow.RunIndeterminateProgressSync<bool>(() => SendStructUtil.GetStruct0x02(out recvData0x02));

            //取得を失敗した場合
            if (!result)
            {
                // If the read fails, the request code box is left as it was and the page stays
                // open, so the user has no code to send.
                MessageBoxEx.Show(Common.Properties.Resources.MM0000_04_00020, MessageBoxExButton.OK, MessageBoxExImage.Error);
                return;
            }

            //ワンタイムコード生成クラスのインスタンス作成
            OnetimeCodeHelper oh = new OnetimeCodeHelper();

            //リクエストコードを生成
            string copyProtectCode = recvData0x02.CopyProtectCode;
            // The copy protect code, serial number and length used here are the same ones IsInput
            // passes to ValidInitCode, so these arguments must stay consistent between the two
            // methods.
            string usn = recvData0x02.IFSerialNo;
            string requestCode = oh.GetRequestCode(copyProtectCode, usn, REQUESTCODE_LENGTH);
            textBoxRequestCode.Text = requestCode;
        }

        /// <summary>
        /// 入力値チェック
        /// </summary>
        /// <returns>true = OK</returns>
        private bool IsInput()
        {
            //ワンタイムコード生成クラスのインスタンス作成
            OnetimeCodeHelper oh = new OnetimeCodeHelper();

            // ***********************************************************
            // 入力値チェック
            //【5】イニシャライズコード
            // ***********************************************************
            if (string.IsNullOrEmpty(textBoxInitializeCode.Text))
            {
                // 入力不足の場合
                this.textBoxInitializeCode.Focus();
                // Checks run in order: empty, then format, then device validation. The first
                // failure focuses the box, shows its message and returns false, so an empty or
                // badly formed code never causes a device read.
                MessageBoxEx.Show(Common.Properties.Resources.MM4002_04_30010, MessageBoxExButton.OK, MessageBoxExImage.Error);
                return false;
            }
            // 入力形式が正しくない場合
            if (!StringUtil.IsFormat(textBoxInitializeCode.Text, FormatType.NumberLetter))
            {
                this.textBoxInitializeCode.Focus();
                // A format failure and a rejected code share message MM4002_04_30020.
                MessageBoxEx.Show(Common.Properties.Resources.MM4002_04_30020, MessageBoxExButton.OK, MessageBoxExImage.Error);
                return false;
            }

            // Structure 0x02 is read again here instead of reusing Init's values, so the code is
            // checked against what the device returns at click time.
            Struct0x02 recvData0x02 = null;

            //recvData0x02.CopyProtectCodeにはワンタイムパスワードを生成するためのコードが入る
            bool result = ProgressWindow.RunIndeterminateProgressSync<bool>(() => SendStructUtil.GetStruct0x02(out recvData0x02));

            //取得を失敗した場合
            if (!result)
            {
                MessageBoxEx.Show(Common.Properties.Resources.MM0000_04_00020, MessageBoxExButton.OK, MessageBoxExImage.Error);
                return false;
            }

            //イニシャライズコードを検証
            string copyProtectCode = recvData0x02.CopyProtectCode;
            string usn = recvData0x02.IFSerialNo;
            // ValidInitCode receives the same code, serial number and length as GetRequestCode,
            // plus the day constant, the product ID and the typed text. Any code it rejects ends
            // up in this branch.
            if (!oh.ValidInitCode(copyProtectCode, usn, REQUESTCODE_LENGTH, OTP_DAY, SFTM1_PRODUCT_ID, textBoxInitializeCode.Text))
            {
                //初期化コードが正しくない場合
                this.textBoxInitializeCode.Focus();
                MessageBoxEx.Show(Common.Properties.Resources.MM4002_04_30020, MessageBoxExButton.OK, MessageBoxExImage.Error);
                return false;
            }

            return true;
        }

        #endregion

        #region イベント
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // The device is read and the request code regenerated every time the page loads.
            Init();
        }

        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
        }
        #endregion

        #region コントロールイベント

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            // ResultValue is set before closing so the caller sees Cancel once the window is gone.
            this.ResultValue = DialogResult.Cancel;
            Window.GetWindow(this).Close();
        }

        private void buttonInitialize_Click(object sender, RoutedEventArgs e)
        {
            // 入力値チェック
            if (!IsInput())
            {
                // Nothing is written to the device unless every input check passes.
                return;
            }

            P4002BC p4002BC = new P4002BC();
            
            //メソッド情報の取得
            string methodName = new Func<string, ProtectModes, ProtectModes, ProtectModes, ProtectModes, BackgroundWorker, bool>(p4002BC.SetCopyProtectPassword).Method.Name;
            // The method name comes from a delegate bound to SetCopyProtectPassword, so it follows
            // the method if renamed. This type array selects the overload with exactly these six
            // parameters. The resulting MethodInfo is handed to the progress window together with
            // the lambda that performs the write.
            Type[] types = {typeof(string), typeof(ProtectModes), typeof(ProtectModes), typeof(ProtectModes), typeof(ProtectModes), typeof(BackgroundWorker)};
            MethodInfo methodInfo = typeof(P4002BC).GetMethod(methodName, types);

            //処理の実行（ProgressDialogを用いて、ProgressReport対応）
            var result = ProgressWindow.RunProgressWorkerSync<bool>(methodInfo,
                                                                    worker => new P4002BC().SetCopyProtectPassword("0000",
                                                                                                             ProtectModes.OFF,
                                                                                                             ProtectModes.OFF,
                                                                                                             ProtectModes.OFF,
                                                                                                             ProtectModes.OFF,
                                                                                                             worker));

            //書き込みを失敗した場合
            if (!result)
            {
                // After a failed write the page stays open and ResultValue is unchanged, so the
                // user can try again.
                MessageBoxEx.Show(Common.Properties.Resources.MM0000_04_00020, MessageBoxExButton.OK, MessageBoxExImage.Error);
                return;
            }

            //書き込みを成功した場合
            MessageBoxEx.Show(Common.Properties.Resources.MM4002_01_30030, MessageBoxExButton.OK, MessageBoxExImage.Information);
            // Success is announced first, then ResultValue is set to OK before the window closes,
            // so the caller reads OK afterwards.
            this.ResultValue = DialogResult.OK;
            Window.GetWindow(this).Close();
            return;
        }

        #endregion
    }
}
