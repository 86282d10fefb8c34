/*
 * Reads protection settings from the connected device and shows them as a read-only grid with one
 * row per group and a column per channel, plus a copy protect field. InitializeDialog first
 * fetches a Struct0x02 and uses its connection status values to decide which of four Struct0x01
 * queries to run. The four groups are the protection and memory-data targets, each on the normal
 * cycle and on superimposed cycle 1. Periodic processing is paused while those queries run and is
 * restarted in a finally block. Each query result is turned into a PasswordInfo by
 * MakePasswordInfo and then bound to dgPassword on the UI dispatcher. The preview handlers swallow
 * mouse and key input so the grid cannot be interacted with.
 */
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using Common.Properties;
using Common.Windows;
using Structure.Com;
using Dal;
using System.Collections.Generic;
using System;
using System.Windows.Input;

namespace SF4D.Pages
{
    /// <summary>
    /// パスワード情報を表示するページ */
    /// </summary>
    public partial class P9003PasswordShow : Page
    {
        #region クラス定義

        /// <summary>
        /// パスワード情報クラス */
        /// </summary>
        private class PasswordInfo
        {
            /// <summary>
            /// 偶数行であるとき[true]
            /// </summary>
            public bool Even { get; set; }
            /// <summary>
            /// 送信先名
            /// </summary>
            public string Title { get; set; }

            /// <summary>
            /// CH1 to CH5 hold the text shown for channels 1 to 5: the protect code, or the
            /// CM9003_00_00010 / CM9003_00_00020 resource text set by MakePasswordInfo.
            /// </summary>
            public string CH1 { get; set; }
            public string CH2 { get; set; }
            public string CH3 { get; set; }
            public string CH4 { get; set; }
            public string CH5 { get; set; }
        }

        #endregion

        public P9003PasswordShow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// In the shown code only the close button sets this, to Close.
        /// </summary>
        public DialogResult ResultValue { get; set; } // 戻り値

        #region メソッド

        /// <summary>
        /// 画面を初期化する
        /// </summary>
        public bool InitializeDialog()
        {
            // recvData02 supplies the connection status values that decide which rows are queried,
            // the channel arguments for those queries, and the flags and code for the copy protect
            // field.
            Struct0x02 recvData02;
            var dataList = new ObservableCollection<PasswordInfo>();
            string key;
            // If this first query fails, the method returns before pausing periodic processing, so
            // there is nothing to restart.
            if (!SendStructUtil.GetStruct0x02(out recvData02))
            {
                MessageBoxEx.Show(Common.Properties.Resources.MM0000_04_00020, MessageBoxExButton.OK, MessageBoxExImage.Error);
                return false;
            }

            // A new GUID is used as the key, so this pause is matched by the ProcRestart call in
            // the finally block.
            key = Guid.NewGuid().ToString();
            PeriodicProc.GetInstance().ProcPause(key);
            // The finally block restarts periodic processing even when a query fails and the
            // method returns false.
            try
            {
                // row_index numbers the four rows 0 to 3 for the Even flag.
                var row_index = 0;
                var recvData01List = new List<Struct0x01>();
                // The value 0x01 or 0x03 enables the normal-cycle query and 0x02 or 0x03 enables
                // the superimposed one, so 0x03 runs both; with 0x02 this query is skipped and the
                // row gets the empty list.
                if (recvData02.ConStatus == 0x01 || recvData02.ConStatus == 0x03)
                {
                    if (!SendStructUtil.GetStruct0x01(TargetType.保護用, SendTarget.通常サイクル, recvData02.TokoAllCH, out recvData01List))
                    {
                        MessageBoxEx.Show(Common.Properties.Resources.MM0000_04_00020, MessageBoxExButton.OK, MessageBoxExImage.Error);
                        // On failure the grid is not bound, so it keeps whatever it showed before.
                        return false;
                    }
                }

                dataList.Add(MakePasswordInfo(Common.Properties.Resources.CM9003_00_00030, row_index, recvData01List));
                row_index++;

                // The list is replaced before each group, so a skipped query yields an empty row
                // instead of repeating the previous group's channels.
                recvData01List = new List<Struct0x01>();
                if (recvData02.ConStatus == 0x02 || recvData02.ConStatus == 0x03)
                {
                    if (!SendStructUtil.GetStruct0x01(TargetType.保護用, SendTarget.重畳サイクル1, recvData02.JukoAllCH, out recvData01List))
                    {
                        MessageBoxEx.Show(Common.Properties.Resources.MM0000_04_00020, MessageBoxExButton.OK, MessageBoxExImage.Error);
                        return false;
                    }
                }
                dataList.Add(MakePasswordInfo(Common.Properties.Resources.CM9003_00_00040, row_index, recvData01List));
                row_index++;

                recvData01List = new List<Struct0x01>();
                // MemoryData_ConStatus uses the same 0x01/0x02/0x03 encoding for the two
                // memory-data rows.
                if (recvData02.MemoryData_ConStatus == 0x01 || recvData02.MemoryData_ConStatus == 0x03)
                {
                    if (!SendStructUtil.GetStruct0x01(TargetType.メモリデータ_保護用, SendTarget.通常サイクル, recvData02.MemoryData_TokoAllCH, out recvData01List))
                    {
                        MessageBoxEx.Show(Common.Properties.Resources.MM0000_04_00020, MessageBoxExButton.OK, MessageBoxExImage.Error);
                        return false;
                    }
                }
                dataList.Add(MakePasswordInfo(Common.Properties.Resources.CM9003_00_00050, row_index, recvData01List));
                row_index++;

                recvData01List = new List<Struct0x01>();
                if (recvData02.MemoryData_ConStatus == 0x02 || recvData02.MemoryData_ConStatus == 0x03)
                {
                    if (!SendStructUtil.GetStruct0x01(TargetType.メモリデータ_保護用, SendTarget.重畳サイクル1, recvData02.MemoryData_JukoAllCH, out recvData01List))
                    {
                        MessageBoxEx.Show(Common.Properties.Resources.MM0000_04_00020, MessageBoxExButton.OK, MessageBoxExImage.Error);
                        return false;
                    }
                }
                dataList.Add(MakePasswordInfo(Common.Properties.Resources.CM9003_00_00060, row_index, recvData01List));
            }
            finally
            {
                PeriodicProc.GetInstance().ProcRestart(key);
            }

            // Invoke runs the assignment synchronously on the UI thread, so binding works even
            // when InitializeDialog is called from another thread.
            Application.Current.Dispatcher.Invoke(new Action(() => dgPassword.ItemsSource = dataList));

            // コピープロテクトをセット
            if (!(recvData02.ProtectRead != 0x01 && recvData02.ProtectWrite != 0x01 && recvData02.ProtectInitialize != 0x01)
                || recvData02.ProtectPcWrite == 0x01)
            {
                // 有りの場合、コードを表示
                Application.Current.Dispatcher.Invoke(new Action(() => this.txtCopyProtext.Text = recvData02.CopyProtectCode));
            }
            else
            {
                // This is the same text MakePasswordInfo shows for a queried channel whose
                // ProtectSet is not 0x01.
                Application.Current.Dispatcher.Invoke(new Action(() => this.txtCopyProtext.Text = Common.Properties.Resources.CM9003_00_00010));
            }

            // True is returned only after all four rows are built and bound.
            return true;
        }

        /// <summary>
        /// パスワード情報を作成する
        /// </summary>
        /// <param name="title"></param>
        /// <param name="rowIndex"></param>
        /// <param name="recvData01List"></param>
        /// <returns></returns>
        private PasswordInfo MakePasswordInfo(string title, int rowIndex, List<Struct0x01> recvData01List)
        {
            var pwdInfo = new PasswordInfo();
            pwdInfo.Title = title;

            // Rows 0 and 2 get Even true, and rows 1 and 3 get false.
            if (rowIndex % 2 == 0)
            {
                pwdInfo.Even = true;
            }
            else
            {
                pwdInfo.Even = false;
            }

            // Every column starts with the disable text, so channels beyond the list length keep
            // it; for example, a three-entry list leaves CH4 and CH5 as disable text, and an empty
            // list leaves all five.
            var disablePassword = Common.Properties.Resources.CM9003_00_00020;
            var availablePassword = Common.Properties.Resources.CM9003_00_00010;
            pwdInfo.CH1 = disablePassword;
            pwdInfo.CH2 = disablePassword;
            pwdInfo.CH3 = disablePassword;
            pwdInfo.CH4 = disablePassword;
            pwdInfo.CH5 = disablePassword;

            // List index i maps to column CH(i+1): ProtectSet 0x01 shows that entry's ProtectCode,
            // and any other value shows the available text; entries past index 4 are ignored.
            if (recvData01List.Count > 0)
            {
                if (recvData01List[0].ProtectSet == 0x01)
                {
                    // 有りの場合、コードを表示
                    pwdInfo.CH1 = recvData01List[0].ProtectCode;
                }
                else
                {
                    pwdInfo.CH1 = availablePassword;
                }
            }

            if (recvData01List.Count > 1)
            {
                if (recvData01List[1].ProtectSet == 0x01)
                {
                    // 有りの場合、コードを表示
                    pwdInfo.CH2 = recvData01List[1].ProtectCode;
                }
                else
                {
                    pwdInfo.CH2 = availablePassword;
                }
            }

            if (recvData01List.Count > 2)
            {
                if (recvData01List[2].ProtectSet == 0x01)
                {
                    // 有りの場合、コードを表示
                    pwdInfo.CH3 = recvData01List[2].ProtectCode;
                }
                else
                {
                    pwdInfo.CH3 = availablePassword;
                }
            }

            if (recvData01List.Count > 3)
            {
                if (recvData01List[3].ProtectSet == 0x01)
                {
                    // 有りの場合、コードを表示
                    pwdInfo.CH4 = recvData01List[3].ProtectCode;
                }
                else
                {
                    pwdInfo.CH4 = availablePassword;
                }
            }

            if (recvData01List.Count > 4)
            {
                if (recvData01List[4].ProtectSet == 0x01)
                {
                    // 有りの場合、コードを表示
                    pwdInfo.CH5 = recvData01List[4].ProtectCode;
                }
                else
                {
                    pwdInfo.CH5 = availablePassword;
                }
            }

            return pwdInfo;
        }

        #endregion

        #region イベント

        /// <summary>
        /// マウスの左クリックが押下されたとき
        /// オリジナルのDataGridが持つイベントを無効化する
        /// </summary>
        private void dataGrid_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the preview event handled keeps the DataGrid from receiving the click, so
            // rows cannot be selected.
            e.Handled = true;
        }

        /// <summary>
        /// マウスの右クリックが押下されたとき
        /// オリジナルのDataGridが持つイベントを無効化する
        /// </summary>
        private void dataGrid_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Right-button releases are swallowed in the same way.
            e.Handled = true;
        }

        /// <summary>
        /// キーボードが押下されたとき
        /// オリジナルのDataGridが持つイベントを無効化する
        /// </summary>
        private void dataGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // All keys are swallowed, so keyboard navigation and editing in the grid do nothing.
            e.Handled = true;
        }

        /// <summary>
        /// ページロード時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// ページアンロード時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 「クローズ」クリック
        /// </summary>
        /// <param name="sender">イベントの発生元</param>
        /// <param name="e">イベント データ</param>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Close is the only value set on this page before the hosting window is closed.
            this.ResultValue = DialogResult.Close;
            Window.GetWindow(this).Close();
        }

        #endregion
    }
}
