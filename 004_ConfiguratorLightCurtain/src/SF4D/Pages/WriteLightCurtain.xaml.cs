/*
 * Runs a WPF page, shown as a dialog, that decides how protect codes are handled before light
 * curtain settings are written. Page_Loaded reads the current protection state from
 * LightCurtainMem and the connection status, then shows either one code box or per-channel code
 * boxes and records the result in isMultiUsePassword. StatusChanged runs after load and after
 * every checkbox change, and it recomputes which inputs, checkboxes and the write button are
 * enabled and which warning is shown. writeButton_Click compares the entered current codes with
 * the stored ProtectCode values, then publishes IsProtectChanged, NewProtectCode, NewProtectMode
 * and ResultValue and closes the host window. btnInitialize_Click refreshes the device structures
 * with periodic processing paused and opens P4002PasswordInit through the ShowDialog event.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Common.Util;
using Common.Properties;
using Structure.Com;
using System.Windows.Controls;
using Solriro;
using System.Windows.Threading;
using Common.Windows;
using Dal;

namespace SF4D.Pages
{
    /// <summary>
    /// 4201 書込画面(ライトカーテンコンフィギュレータ用)
    /// </summary>
    public partial class WriteLightCurtain : Page, IDialog
    {
        #region 変数
        /// <summary>
        /// 受光器用パスワードボックスのリスト
        /// </summary>
        private List<PasswordBox> passwordBoxJukoList;
        /// <summary>
        /// 受光器用平文表示TextBoxのリスト
        /// </summary>
        private List<TextBox> unlockedTextJukoList;
        /// <summary>
        /// 投光器用パスワードボックスのリスト
        /// </summary>
        private List<PasswordBox> passwordBoxTokoList;
        /// <summary>
        /// 投光器用平文表示TextBoxのリスト
        /// </summary>
        private List<TextBox> unlockedTextTokoList;
        /// <summary>
        /// CH見出しリスト
        /// </summary>
        private List<TextBlock> headderCHTextList;
        /// <summary>
        /// マルチ使用時パスワードを入力している場合はtrue。<br></br>
        /// シングル使用時パスワードを入力している場合はfalse。<br></br>
        /// 入力していない場合はnull。
        /// </summary>
        private Nullable<bool> isMultiUsePassword;
        #endregion


        #region イベント
        /// <summary>
        /// ダイアログ表示イベント
        /// </summary>
        public event Action<Page> ShowDialog;
        #endregion

        #region 公開プロパティ
        /// <summary>
        /// ダイアログ結果
        /// </summary>
        public DialogResult ResultValue { get; private set; }
        /// <summary>
        /// *汎用化のため存在しているだけ。原則的に使用禁止。<br/>
        /// 入出力ダイアログ具象クラスの場合true
        /// </summary>
        public bool IsInputOnlyMode { get; set; }
        /// <summary>
        /// ユーザによって入力された新たなプロテクトコードに保護状態が変化していたらtrue、
        /// 保護状態に変化がなければfalse
        /// </summary>
        public bool IsProtectChanged { get; private set; }
        /// <summary>
        /// IsProtectChangedがtrueの場合、ユーザによって入力された新たなプロテクトコードの値が入る
        /// </summary>
        public string NewProtectCode { get; private set; }
        /// <summary>
        /// IsProtectChangedがtrueの場合、ユーザによって入力された新たなプロテクトコードの値からなる<br/>
        /// 新たなプロテクトモードの値が入る
        /// </summary>
        public ConstUtil.TStruct.ProtectModes NewProtectMode { get; private set; }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public WriteLightCurtain()
        {
            // InitializeComponent has to run first, because the named XAML controls added to the
            // lists below are not created until it runs.
            InitializeComponent();

            // 登録済でない場合を除き、変更登録のための入力を不可にする
            setupPasswordCheckBox.IsChecked = false;
            txtNewPassword.IsEnabled = false;
            txtConfPassword.IsEnabled = false;

            // Index 0 to 4 means CH1 to CH5 in all five lists, and Page_Loaded, StatusChanged and
            // writeButton_Click all rely on the same index naming the same channel in each list.
            // The channel count of five is fixed here.
            headderCHTextList = new List<TextBlock>();
            headderCHTextList.Add(headCH1);
            headderCHTextList.Add(headCH2);
            headderCHTextList.Add(headCH3);
            headderCHTextList.Add(headCH4);
            headderCHTextList.Add(headCH5);

            passwordBoxJukoList = new List<PasswordBox>();
            passwordBoxJukoList.Add(JukoPassCH1);
            passwordBoxJukoList.Add(JukoPassCH2);
            passwordBoxJukoList.Add(JukoPassCH3);
            passwordBoxJukoList.Add(JukoPassCH4);
            passwordBoxJukoList.Add(JukoPassCH5);

            unlockedTextJukoList = new List<TextBox>();
            unlockedTextJukoList.Add(JukoTxtCH1);
            unlockedTextJukoList.Add(JukoTxtCH2);
            unlockedTextJukoList.Add(JukoTxtCH3);
            unlockedTextJukoList.Add(JukoTxtCH4);
            unlockedTextJukoList.Add(JukoTxtCH5);

            passwordBoxTokoList = new List<PasswordBox>();
            passwordBoxTokoList.Add(TokoPassCH1);
            passwordBoxTokoList.Add(TokoPassCH2);
            passwordBoxTokoList.Add(TokoPassCH3);
            passwordBoxTokoList.Add(TokoPassCH4);
            passwordBoxTokoList.Add(TokoPassCH5);

            unlockedTextTokoList = new List<TextBox>();
            unlockedTextTokoList.Add(TokoTxtCH1);
            unlockedTextTokoList.Add(TokoTxtCH2);
            unlockedTextTokoList.Add(TokoTxtCH3);
            unlockedTextTokoList.Add(TokoTxtCH4);
            unlockedTextTokoList.Add(TokoTxtCH5);
        }
        #endregion

        #region イベントハンドラ
        /// <summary>
        /// 画面の内容を初期化する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Every per-channel code box starts disabled, and only channels whose structure
            // reports ProtectSet == 1 are enabled again further down. In single mode, or when no
            // password is set, all of them stay disabled, so the validation and comparison loops
            // skip them.
            foreach (PasswordBox pass in passwordBoxJukoList)
            {
                pass.IsEnabled = false;
            }
            foreach (PasswordBox pass in passwordBoxTokoList)
            {
                pass.IsEnabled = false;
            }

            bool isPass; bool isMulti;
            // isMulti is read only when isPass is true. The two flags together decide the three
            // states of isMultiUsePassword: true for multi, false for single, null for no
            // password.
            LightCurtainMem.IsPassword(out isPass, out isMulti);

            if (isPass)
            {
                isPasswordLockCheckBox.IsChecked = true;
                btnInitialize.IsEnabled = true;
                if (isMulti)
                {
                    this.isMultiUsePassword = true;
                    singlePassword.Visibility = System.Windows.Visibility.Collapsed;
                    multiPassword.Visibility = System.Windows.Visibility.Visible;

                    //コンフィギュレータでは変更不能(登録済であること以外の状態で書込までこの画面に来れない)
                    setupPasswordCheckBox.IsChecked = true;
                    setupPasswordCheckBox.IsEnabled = false;

                    // The connection status decides which groups take part. CONNECTION_CH sets
                    // only isChStatus and collapses groupJuko, CONNECTION_DO sets only isDoStatus
                    // and collapses groupToko, and CONNECTION_CHDO sets both. Any other status
                    // leaves both false, so no channel box is enabled.
                    bool isChStatus = false;
                    bool isDoStatus = false;
                    if (LightCurtainMem.GetConStatus() == ConstUtil.TStruct.ConStatus.CONNECTION_CH)
                    {
                        isChStatus = true;
                        groupJuko.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    else if (LightCurtainMem.GetConStatus() == ConstUtil.TStruct.ConStatus.CONNECTION_DO)
                    {
                        isDoStatus = true;
                        groupToko.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    else if (LightCurtainMem.GetConStatus() == ConstUtil.TStruct.ConStatus.CONNECTION_CHDO)
                    {
                        isChStatus = true;
                        isDoStatus = true;
                    }

                    // Rows from the actual channel count up to five are hidden. For example, a
                    // count of 3 collapses indexes 3 and 4 (CH4 and CH5) in all five lists, and a
                    // count of 5 hides nothing.
                    int actualChCount = LightCurtainMem.GetChCount();
                    for (int ic = actualChCount; ic < 5; ic++)
                    {
                        passwordBoxJukoList[ic].Visibility = System.Windows.Visibility.Collapsed;
                        passwordBoxTokoList[ic].Visibility = System.Windows.Visibility.Collapsed;
                        unlockedTextJukoList[ic].Visibility = System.Windows.Visibility.Collapsed;
                        unlockedTextTokoList[ic].Visibility = System.Windows.Visibility.Collapsed;
                        headderCHTextList[ic].Visibility = System.Windows.Visibility.Collapsed;
                    }

                    if (isDoStatus)
                    {
                        // For each receiver channel, a ProtectSet of 1 enables the Juko code box
                        // and hides its plain text box, and any other value disables the box and
                        // shows the text instead. The receiver count indexes the five-element
                        // lists, so it must not exceed 5.
                        for (int ic = 0; ic < LightCurtainMem.GetReceiverChCount(); ic++)
                        {
                            if (LightCurtainMem.GetStruct0x01(ic, SendTarget.RECEIVER).ProtectSet == 1)
                            {
                                passwordBoxJukoList[ic].IsEnabled = true;
                                unlockedTextJukoList[ic].Visibility = System.Windows.Visibility.Collapsed;
                            }
                            else
                            {
                                passwordBoxJukoList[ic].IsEnabled = false;
                                unlockedTextJukoList[ic].Visibility = System.Windows.Visibility.Visible;
                            }
                        }
                    }
                    if (isChStatus)
                    {
                        // Mirrors the receiver loop for SendTarget.PROJECTOR using the Toko lists,
                        // and the projector count is bounded by 5 in the same way.
                        for (int ic = 0; ic < LightCurtainMem.GetProjectorChCount(); ic++)
                        {
                            if (LightCurtainMem.GetStruct0x01(ic, SendTarget.PROJECTOR).ProtectSet == 1)
                            {
                                passwordBoxTokoList[ic].IsEnabled = true;
                                unlockedTextTokoList[ic].Visibility = System.Windows.Visibility.Collapsed;
                            }
                            else
                            {
                                passwordBoxTokoList[ic].IsEnabled = false;
                                unlockedTextTokoList[ic].Visibility = System.Windows.Visibility.Visible;
                            }
                        }
                    }
                }
                else
                {
                    // In single mode only currentPasswordBox is used. setupPasswordCheckBox starts
                    // unchecked but enabled, so the user may choose to register a new code.
                    this.isMultiUsePassword = false;
                    singlePassword.Visibility = System.Windows.Visibility.Visible;
                    multiPassword.Visibility = System.Windows.Visibility.Collapsed;

                    setupPasswordCheckBox.IsChecked = false;
                    setupPasswordCheckBox.IsEnabled = true;
                }
            }
            else
            {
                // With no password, isMultiUsePassword is null, which makes StatusChanged skip its
                // code validation and writeButton_Click skip its comparison. Initializing is not
                // offered in this state.
                isPasswordLockCheckBox.IsChecked = false;
                this.isMultiUsePassword = null;

                singlePassword.Visibility = System.Windows.Visibility.Collapsed;
                multiPassword.Visibility = System.Windows.Visibility.Collapsed;

                btnInitialize.IsEnabled = false;
            }

            // In input-only mode with no password there is nothing to enter, so the result is set
            // to OK and the window is closed at once. Otherwise the lock and setup checkboxes are
            // hidden and setup is cleared, so the page only collects the current codes.
            if (IsInputOnlyMode)
            {
                if (!this.isMultiUsePassword.HasValue)
                {
                    this.ResultValue = DialogResult.OK;
                    Window.GetWindow(this).Close();
                }

                isPasswordLockCheckBox.IsEnabled = false;
                isPasswordLockCheckBox.Visibility = System.Windows.Visibility.Collapsed;
                setupPasswordCheckBox.IsChecked = false;
                setupPasswordCheckBox.Visibility = System.Windows.Visibility.Collapsed;
            }

            //表示初期時の状態を揃える
            this.StatusChanged(null, null);

            writeButton.Focus();
        }
        /// <summary>
        /// All four checkbox handlers just rerun StatusChanged, so the enabled state and the
        /// warning are always derived from the current values rather than toggled step by step.
        /// </summary>
        private void setupPasswordCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            this.StatusChanged(null, null);
        }

        private void setupPasswordCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            this.StatusChanged(null, null);
        }
        private void isPasswordLockCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            this.StatusChanged(null, null);
        }
        private void isPasswordLockCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            this.StatusChanged(null, null);
        }
        /// <summary>
        /// 登録時に登録できることを正しく確認してから戻る
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void writeButton_Click(object sender, RoutedEventArgs e)
        {
            // The verification phase runs only when a password exists. On the first mismatch it
            // shows an error and returns, which leaves ResultValue untouched and the window open.
            if (this.isMultiUsePassword.HasValue)
            {
                if (this.isMultiUsePassword.Value)
                {
                    Structure.Com.Struct0x02 s2 = LightCurtainMem.GetStruct0x02();
                    // This maps the connection status the same way as Page_Loaded, so the lists
                    // compared here are the ones whose boxes could have been enabled there.
                    bool isCh = false;
                    bool isDo = false;
                    if (LightCurtainMem.GetConStatus() == ConstUtil.TStruct.ConStatus.CONNECTION_CH)
                    {
                        isCh = true;
                    }
                    else if (LightCurtainMem.GetConStatus() == ConstUtil.TStruct.ConStatus.CONNECTION_DO)
                    {
                        isDo = true;
                    }
                    else if (LightCurtainMem.GetConStatus() == ConstUtil.TStruct.ConStatus.CONNECTION_CHDO)
                    {
                        isCh = true;
                        isDo = true;
                    }

                    if (isDo)
                    {
                        // Only enabled boxes are compared, meaning the channels whose ProtectSet
                        // was 1. IndexOf recovers the channel index from the CH1 to CH5 list
                        // order, and the comparison is exact string equality with the stored
                        // ProtectCode.
                        foreach (PasswordBox pass in passwordBoxJukoList)
                        {
                            if (pass.IsEnabled)
                            {
                                int indexCh = passwordBoxJukoList.IndexOf(pass);
                                if (LightCurtainMem.GetStruct0x01(indexCh, SendTarget.RECEIVER).ProtectCode != pass.Password)
                                {
                                    MessageBoxEx.Show(Common.Properties.Resources.MM0000_04_02000, MessageBoxExButton.OK, MessageBoxExImage.Error);
                                    return;
                                }
                            }
                        }
                    }

                    if (isCh)
                    {
                        foreach (PasswordBox pass in passwordBoxTokoList)
                        {
                            if (pass.IsEnabled)
                            {
                                int indexCh = passwordBoxTokoList.IndexOf(pass);
                                if (LightCurtainMem.GetStruct0x01(indexCh, SendTarget.PROJECTOR).ProtectCode != pass.Password)
                                {
                                    MessageBoxEx.Show(Common.Properties.Resources.MM0000_04_02000, MessageBoxExButton.OK, MessageBoxExImage.Error);
                                    return;
                                }
                            }
                        }
                    }

                }
                else
                {
                    // In single mode the entered code is compared with channel 0 of whichever
                    // target GetSendTarget returns.
                    string currentPass = LightCurtainMem.GetStruct0x01(0, LightCurtainMem.GetSendTarget()).ProtectCode;
                    if (currentPass != currentPasswordBox.Password)
                    {
                        MessageBoxEx.Show(Common.Properties.Resources.MM0000_04_02000, MessageBoxExButton.OK, MessageBoxExImage.Error);
                        return;
                    }
                }
            }

            // The defaults mean no change. The public properties are assigned from these
            // temporaries only after every check has passed.
            bool TmpIsProtectChanged = false;
            string TmpNewProtectCode = string.Empty;
            ConstUtil.TStruct.ProtectModes TmpNewProtectMode = ConstUtil.TStruct.ProtectModes.NO_PROTECT_NO_REGIST;

            //プロテクトコード入力があった場合はその入力値を履歴に保存する用意をする
            if (setupPasswordCheckBox.IsChecked.Value && isPasswordLockCheckBox.IsChecked.Value && !IsInputOnlyMode)
            {
                // A new code is registered only when both checkboxes are checked and the page is
                // not input-only. This check uses FormatType.NUMBER with length 4, a different
                // format type from the one StatusChanged applies, so an enabled write button does
                // not guarantee the code passes here. The new and confirmation codes are required
                // to match only in StatusChanged.
                if (!StringUtil.IsFormat(txtNewPassword.Password, FormatType.NUMBER, 4))
                {
                    MessageBoxEx.Show(Common.Properties.Resources.MM4002_04_10030, MessageBoxExButton.OK, MessageBoxExImage.Error);
                    return;
                }
                TmpIsProtectChanged = true;
                TmpNewProtectCode = txtNewPassword.Password;
                TmpNewProtectMode = ConstUtil.TStruct.ProtectModes.PROTECTED;
            }

            //プロテクトコード入力はないが、プロテクト解除権限がありプロテクト解除に変更がある場合はプロテクト解除をマークする
            if (!isPasswordLockCheckBox.IsChecked.Value && isMultiUsePassword.HasValue && !IsInputOnlyMode)
            {
                // This is the unlock case: a password existed and the lock checkbox is now
                // unchecked. It marks the change with code "0000" and NO_PROTECT_NO_REGIST. It
                // cannot overlap the registration block, because that block needs the lock
                // checkbox checked.
                TmpIsProtectChanged = true;
                TmpNewProtectCode = "0000";
                TmpNewProtectMode = ConstUtil.TStruct.ProtectModes.NO_PROTECT_NO_REGIST;
            }

            // IsProtectChanged is always assigned, but NewProtectCode and NewProtectMode keep
            // their earlier values when it is false, so callers should read them only when it is
            // true.
            this.IsProtectChanged = TmpIsProtectChanged;
            if (TmpIsProtectChanged)
            {
                this.NewProtectCode = TmpNewProtectCode;
                this.NewProtectMode = TmpNewProtectMode;
            }

            this.ResultValue = DialogResult.OK;
            Window.GetWindow(this).Close();
        }

        /// <summary>
        /// 戻るボタンをクリックした時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Cancel sets only ResultValue, and every protect-related property keeps its existing
            // value.
            this.ResultValue = DialogResult.Cancel;
            Window.GetWindow(this).Close();
        }
        #endregion

        #region その他
        /// <summary>
        /// ２つの入力項目と、CheckBoxの値や比較結果の状態によって<br/>
        /// 表示を変えたり、ボタンを活性・非活性にする。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void StatusChanged(object sender, RoutedEventArgs e)
        {
            // Validation runs only when a password exists. In multi mode, each box that is
            // visible, enabled and inside a visible group must pass the
            // LETTERS_ALPHABET_AND_NUMBER length-4 check. In single mode, currentPasswordBox alone
            // is checked.
            if (this.isMultiUsePassword.HasValue)
            {
                bool printError = false;
                if (this.isMultiUsePassword.Value)
                {
                    if (groupJuko.Visibility == System.Windows.Visibility.Visible)
                    {
                        foreach (PasswordBox pass in passwordBoxJukoList)
                        {
                            if (pass.Visibility == System.Windows.Visibility.Visible && pass.IsEnabled && StringUtil.IsFormat(pass.Password, FormatType.LETTERS_ALPHABET_AND_NUMBER, 4) == false)
                            {
                                printError = true;
                                break;
                            }
                        }
                    }

                    if (groupToko.Visibility == System.Windows.Visibility.Visible)
                    {
                        foreach (PasswordBox pass in passwordBoxTokoList)
                        {
                            if (pass.Visibility == System.Windows.Visibility.Visible && pass.IsEnabled && StringUtil.IsFormat(pass.Password, FormatType.LETTERS_ALPHABET_AND_NUMBER, 4) == false)
                            {
                                printError = true;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    if (StringUtil.IsFormat(currentPasswordBox.Password, FormatType.LETTERS_ALPHABET_AND_NUMBER, 4) == false)
                    {
                        printError = true;
                    }
                }

                // Any failed box disables the new-code inputs, both checkboxes and the write
                // button, sets the input warning, and returns before the lock logic, so nothing
                // can be written until every required code is well formed.
                if (printError)
                {
                    //入力不備の場合の設定
                    txtNewPassword.IsEnabled = false;
                    txtConfPassword.IsEnabled = false;
                    isPasswordLockCheckBox.IsEnabled = false;
                    setupPasswordCheckBox.IsEnabled = false;
                    writeButton.IsEnabled = false;
                    warningText.Text = Common.Properties.Resources.MM0000_04_02031;
                    return;
                }

                //入力に不備がない場合はそのまま通過する
                isPasswordLockCheckBox.IsEnabled = true;
                // This re-enables the checkboxes that an earlier failing pass disabled. The lock
                // branch below may disable setupPasswordCheckBox again.
                setupPasswordCheckBox.IsEnabled = true;
            }

            // When the lock is checked, single mode lets the user toggle setup. Multi mode forces
            // setup on and locks it, because per-channel codes cannot be changed on this page.
            if (isPasswordLockCheckBox.IsChecked == true)
            {
                //ロック状態が◎の場合だけ、ロックを行ったり、変更したりできる
                if (this.isMultiUsePassword == false)
                {
                    //ロックしているので、ロック設定なしには変更できない
                    //ロックのスイッチが存在するだけで、この書込画面には入れない
                    setupPasswordCheckBox.IsEnabled = true;
                }
                else
                {
                    setupPasswordCheckBox.IsEnabled = false;

                    setupPasswordCheckBox.IsChecked = true;
                }
                if (setupPasswordCheckBox.IsChecked == true)
                {
                    if (!IsInputOnlyMode)
                    {
                        txtNewPassword.IsEnabled = true;

                        // The confirmation box opens only after the new code passes the format
                        // check, and writing is allowed only when both entries are identical. For
                        // example, a well-formed new code with a confirmation differing by one
                        // character shows the mismatch warning and keeps writing disabled.
                        if (StringUtil.IsFormat(txtNewPassword.Password, FormatType.LETTERS_ALPHABET_AND_NUMBER, 4) == true)
                        {
                            txtConfPassword.IsEnabled = true;

                            if (txtNewPassword.Password == txtConfPassword.Password)
                            {
                                //パスワード確認チェックが行われて、合格なら書き込み可能にする
                                writeButton.IsEnabled = true;

                                warningText.Text = Common.Properties.Resources.MM0000_04_02010;
                            }
                            else
                            {
                                warningText.Text = Common.Properties.Resources.MM0000_04_02020;
                                writeButton.IsEnabled = false;
                            }
                        }
                        else
                        {
                            txtConfPassword.IsEnabled = false;
                            writeButton.IsEnabled = false;

                            warningText.Text = Common.Properties.Resources.MM0000_04_02030;
                        }
                    }
                    else
                    {
                        // In input-only mode, setup being checked still never opens the new-code
                        // inputs. Writing is allowed because the current codes were already
                        // validated above.
                        txtNewPassword.IsEnabled = false;
                        txtConfPassword.IsEnabled = false;

                        writeButton.IsEnabled = true;

                        warningText.Text = Common.Properties.Resources.MM0000_04_02010;
                    }
                }
                else
                {
                    // With the lock kept and no new code requested, the existing code stays and
                    // writing is allowed directly.
                    txtNewPassword.IsEnabled = false;
                    txtConfPassword.IsEnabled = false;
                    writeButton.IsEnabled = true;

                    warningText.Text = Common.Properties.Resources.MM0000_04_02010;
                }
            }
            else
            {
                // With the lock unchecked, setup is cleared and disabled and writing is allowed.
                // If a password existed, writeButton_Click then reports this as an unlock.
                setupPasswordCheckBox.IsEnabled = false;
                setupPasswordCheckBox.IsChecked = false;

                txtNewPassword.IsEnabled = false;
                txtConfPassword.IsEnabled = false;

                writeButton.IsEnabled = true;

                warningText.Text = Common.Properties.Resources.MM0000_04_02010;
            }
        }
        #endregion

        /// <summary>
        /// The work runs in two refresh stages, each inside a progress window with periodic
        /// processing paused. The first stage reads 0x02 and then 0x03, and because of
        /// short-circuit evaluation 0x03 is not read when 0x02 fails.
        /// </summary>
        private void btnInitialize_Click(object sender, RoutedEventArgs e)
        {
            //パスワードが登録されているか、ここで確認する
            bool isSucceeded = ProgressWindow.RunIndeterminateProgressSync(() =>
            {
                // A fresh Guid identifies each pause, so the ProcRestart in finally matches this
                // call's ProcPause, and it runs even if an update throws.
                string processId = Guid.NewGuid().ToString();
                Dal.PeriodicProc.GetInstance().ProcPause(processId);
                try
                {
                    if (LightCurtainMem.UpdateStruct0x02() == false ||
                        LightCurtainMem.UpdateStruct0x03() == false)
                    {
                        return false;
                    }
                    return true;
                }
                finally
                {
                    Dal.PeriodicProc.GetInstance().ProcRestart(processId);
                }
            });
            if (!isSucceeded)
            {
                MessageBoxEx.Show(Common.Properties.Resources.MM0000_04_00020, MessageBoxExButton.OK, MessageBoxExImage.Error);
                return;
            }

            //処理の対象が投光器なのか受光器なのか
            LightCurtainMem.SaveWriteProcessTarget();

            //ファンクション制限設定消去「4140」
            FunctionLimitUtil.FunctionLimitTypes limitType = FunctionLimitUtil.FunctionEnabled("4140");
            // Only FunctionLimitTypes.Normal for key "4140" lets initialization continue. Any
            // other limit type shows an informational message and stops.
            if (limitType != FunctionLimitUtil.FunctionLimitTypes.Normal)
            {
                MessageBoxEx.Show(Common.Properties.Resources.MM0006_03_10030, MessageBoxExButton.OK, MessageBoxExImage.Information);
                return;
            }
            // The connection is checked after the first refresh and the function-limit check. A
            // disconnected device stops the flow before the second refresh.
            if (!LightCurtainMem.IsConnected())
            {
                MessageBoxEx.Show(Common.Properties.Resources.MM4002_04_00030, MessageBoxExButton.OK, MessageBoxExImage.Error);
                return;
            }
            isSucceeded = ProgressWindow.RunIndeterminateProgressSync(() =>
            {
                string processId = Guid.NewGuid().ToString();
                Dal.PeriodicProc.GetInstance().ProcPause(processId);
                try
                {
                    // 0x01 is refreshed under its own pause just before P4002PasswordInit opens.
                    return LightCurtainMem.UpdateStruct0x01();
                }
                finally
                {
                    Dal.PeriodicProc.GetInstance().ProcRestart(processId);
                }
            });
            if (!isSucceeded)
            {
                MessageBoxEx.Show(Common.Properties.Resources.MM0000_04_00020, MessageBoxExButton.OK, MessageBoxExImage.Error);
                return;
            }
            P4002PasswordInit p = new P4002PasswordInit();
            // The initialization page is shown through the ShowDialog event, which relies on the
            // host having attached a handler. On OK this page reports Close rather than OK and
            // closes; any other result leaves it open.
            ShowDialog(p);
            if (p.ResultValue == DialogResult.OK)
            {
                ResultValue = DialogResult.Close;
                Window.GetWindow(this).Close();
            }
        }
    }
}
