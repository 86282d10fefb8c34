/*
 * Asks for the current copy-protect password and enables OK only when it equals CopyProtectCode
 * from LightCurtainMem's 0x02 structure. Initialize raises ShowDialog so the host can show
 * P4002CopyProtectInit; if that dialog returns OK, this page closes with ResultValue Close.
 */
using System;
using Common;
using Common.Util;
using Dal;

using System.Windows;
using System.Windows.Controls;

namespace SF4D.Pages
{
    public partial class P4002UnCopyProtect : Page, IDialog
    {
        #region Constructor

        public P4002UnCopyProtect()
        {
            InitializeComponent();
            this.btnOk.IsEnabled = false;
        }

        #endregion

        #region IDialog member

        /// <summary>
        /// The host must subscribe before Initialize is clicked, because btnInitialize_Click raises
        /// this without a null check.
        /// </summary>
        public event Action<Page> ShowDialog;
        #endregion

        #region Properties

        public DialogResult ResultValue { get; private set; }

        #endregion

        #region Events

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            this.txtNowPassword.Focus();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // OUTパラメーターへ
            this.ResultValue = DialogResult.Cancel;

            // 画面を閉じる
            Window.GetWindow(this).Close();
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // OUTパラメーターへ
            this.ResultValue = DialogResult.OK;

            // 画面を閉じる
            Window.GetWindow(this).Close();
        }

        private void btnInitialize_Click(object sender, RoutedEventArgs e)
        {
            var next = new P4002CopyProtectInit();

            this.ShowDialog(next);
            // ResultValue is read right after ShowDialog returns, so the subscriber must finish
            // showing the page before returning.
            if (next.ResultValue == DialogResult.OK)
            {
                // コピー&プロテクト解除の場合はここで終了する
                this.ResultValue = DialogResult.Close;

                // 画面を閉じる
                Window.GetWindow(this).Close();
            }
        }

        private void StatusChanged(object sender, RoutedEventArgs e)
        {
            if (this.txtNowPassword.Password.IsFormat(FormatType.OneByte, 4))
            {
                // Re-read on each change, so OK tracks the code currently held in memory.
                if (this.txtNowPassword.Password == LightCurtainMem.GetStruct0x02().CopyProtectCode)
                {
                    this.btnOk.IsEnabled = true;
                }
                else
                {
                    this.btnOk.IsEnabled = false;
                }
            }
            else
            {
                this.btnOk.IsEnabled = false;
            }
        }
        #endregion
    }
}
