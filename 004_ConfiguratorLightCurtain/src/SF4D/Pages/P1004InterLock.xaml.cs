/*
 * Edits the interlock and EDM monitor settings held as the Stock copy in SettingDataXml. On the
 * first load the page reads InterlockInfo and MonitorInfo from Stock, and UpdateUi pushes them
 * into the checkboxes and the time-lag box. The stored cable setting decides which sections are
 * editable. Checkbox handlers keep the manual, auto and cable-select choices consistent, and the
 * time-lag box is checked when it loses focus; the numeric keypad's OK and the Enter key raise
 * that same event. CreateInterlockInfo and CreateMonitorInfo rebuild settings from the controls,
 * both for change detection and for writing back on OK.
 */
#region
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Media;
using System.Windows.Media;
using Common;
using Common.Util;
using SolveRex;
using Common.Windows;
using Common.Xml.LightCurtain;
using Common.Log;
using Common.Xml.Cable;
using InterLockSet = Common.Util.ConstUtil.TStruct.InterLockSet;
using InterLockJoken = Common.Util.ConstUtil.TStruct.InterLockJoken;
#endregion


namespace SF4D.Pages
{
    public partial class P1004InterLock : Page, IPage
    {
        private const string INITIAL_TIME_LAG = "30";
        /// <summary>
        /// allowedTimeLag_LostFocus accepts the inclusive range 10 to 60: 10 and 60 are kept, while
        /// 9 and 61 are rejected.
        /// </summary>
        private const int ALLOWEDTIMELAG_MAX = 60;
        private const int ALLOWEDTIMELAG_MIN = 10;

        /// <summary>
        /// Set on the first Page_Loaded, so later loads keep the working copies that Page_Unloaded
        /// saved instead of rereading Stock.
        /// </summary>
        private bool isSettingDataXmlLoaded = false;
        /// <summary>
        /// A new keypad is created on every Page_Loaded, and its ClickOK handler is detached in
        /// Page_Unloaded.
        /// </summary>
        private NumericKeypad kp;

        public P1004InterLock()
        {
            // Required to initialize variables
            InitializeComponent();
        }

        public event Action<Page> ShowPage;

        /// <summary>
        /// Forwards to the Matrix of the mtrans transform; Page_Loaded copies MainWindow.Matrix
        /// into it.
        /// </summary>
        public Matrix Mat
        {
            get { return mtrans.Matrix; }
            set { mtrans.Matrix = value; }
        }

        /// <summary>
        /// Working copy shown by UpdateUi; it is replaced on load, on unload and by the initialize
        /// button.
        /// </summary>
        public InterlockInfo InterlockInfo { get; set; }

        public MonitorInfo MonitorInfo { get; set; }

        public bool IsPageModified
        {
            get
            {
                // True when either object built from the current controls differs, by its ==
                // operator, from the Stock copy.
                return
                    !(SettingDataXml.GetInterlockInfo(SettingDataType.Stock) == this.CreateInterlockInfo()) ||
                    !(SettingDataXml.GetMonitorInfo(SettingDataType.Stock) == this.CreateMonitorInfo());
            }
        }

        /// <summary>
        /// Returns true once both objects rebuilt from the controls have been written to Stock.
        /// </summary>
        public bool SaveSettingData()
        {
            SettingDataXml.SetInterlockInfo(this.CreateInterlockInfo(), SettingDataType.Stock);
            SettingDataXml.SetMonitorInfo(this.CreateMonitorInfo(), SettingDataType.Stock);
            return true;
        }

        /// <summary>
        /// cableSelect takes priority and gives Both; otherwise a checked manual box gives Manual
        /// and anything else gives Auto.
        /// </summary>
        private InterlockInfo CreateInterlockInfo()
        {
            InterlockInfo info = new InterlockInfo();
            if (cableSelect.IsChecked == true)
            {
                info.LockSet = InterLockSet.Both;
                info.LockJoken = InterLockJoken.None;
            }
            else
            {
                if (manual.IsChecked == true)
                {
                    info.LockSet = InterLockSet.Manual;
                }
                else
                {
                    info.LockSet = InterLockSet.Auto;
                }
            }

            // This step runs for every LockSet, so it replaces the None set for Both. A null or
            // false box counts as unchecked, so manualStartRestart or indeterminate boxes give
            // None.
            if (manualStart.IsChecked == true)
            {
                info.LockJoken = InterLockJoken.Start;
            }
            else if (manualRestart.IsChecked == true)
            {
                info.LockJoken = InterLockJoken.ReStart; ;
            }
            else
            {
                info.LockJoken = InterLockJoken.None;
            }
            return info;
        }

        private MonitorInfo CreateMonitorInfo()
        {
            MonitorInfo info = new MonitorInfo();
            if (useEdmSetting.IsChecked == true)
            {
                info.EdmSetting = MonitorInfo.EdmSettings.Enabled;
            }
            else
            {
                info.EdmSetting = MonitorInfo.EdmSettings.Disabled;
            }
            // int.Parse throws on non-integer text; the lost-focus handler resets rejected input
            // to the last accepted value.
            info.LagAllow = int.Parse(textBoxTimeLag.Text);
            return info;
        }

        /// <summary>
        /// Setting IsChecked here fires the Checked and Unchecked handlers below. The LockJoken
        /// boxes are set after LockSet, because manual_Checked resets them to manualStartRestart.
        /// </summary>
        private void UpdateUi()
        {
            if (this.InterlockInfo.LockSet == InterLockSet.Manual)
            {
                this.cableSelect.IsChecked = false;
                this.auto.IsChecked = false;
                this.manual.IsChecked = true;
            }
            else if (this.InterlockInfo.LockSet == InterLockSet.Auto)
            {
                this.cableSelect.IsChecked = false;
                this.manual.IsChecked = false;
                this.auto.IsChecked = true;
            }
            else
            {
                // For Both only cableSelect is set, and cableSelect_Checked then checks both
                // manual and auto.
                this.cableSelect.IsChecked = true;
            }

            // For Auto the start-condition boxes are left as the auto and manual handlers set
            // them.
            if (this.InterlockInfo.LockSet == InterLockSet.Manual || this.InterlockInfo.LockSet == InterLockSet.Both)
            {
                if (this.InterlockInfo.LockJoken == InterLockJoken.Start)
                {
                    this.manualStart.IsChecked = true;
                }
                else if (this.InterlockInfo.LockJoken == InterLockJoken.ReStart)
                {
                    this.manualRestart.IsChecked = true;
                }
                else
                {
                    this.manualStartRestart.IsChecked = true;
                }
            }

            // The cable setting in Stock gates which sections can be edited; disabled sections
            // still display their values.
            CableSetting cableSetting = SettingDataXml.GetCableInfo(SettingDataType.Stock).CableSetting;
            if (cableSetting.InterLockEnabled == true)
            {
                this.interlockGrid.IsEnabled = true;
                this.cableSelect.IsEnabled = true;
                this.interlockDisabledWarning.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.interlockGrid.IsEnabled = false;
                this.cableSelect.IsEnabled = false;
                this.interlockDisabledWarning.Visibility = Visibility.Visible;
            }
            if (cableSetting.EdmEnabled == true)
            {
                this.edmSettingPanel.IsEnabled = true;
                this.useEdmSetting.IsEnabled = true;
                this.emdDisabledWarning.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.edmSettingPanel.IsEnabled = false;
                this.useEdmSetting.IsEnabled = false;
                this.emdDisabledWarning.Visibility = Visibility.Visible;
            }
            // The EDM box and the lag text are filled even when the EDM panel is disabled.
            this.useEdmSetting.IsChecked = (MonitorInfo.EdmSetting == MonitorInfo.EdmSettings.Enabled);
            this.textBoxTimeLag.Text = this.MonitorInfo.LagAllow.ToString();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            Mat = MainWindow.Matrix;

            // Only whole non-negative numbers can be typed, because negation and decimals are
            // turned off.
            kp = new NumericKeypad();
            kp.ClickOK += Keypad_Click_OK;
            kp.ColorBackground = new SolidColorBrush(Color.FromArgb(255, 51, 51, 51));
            kp.ColorForeground = new SolidColorBrush(Color.FromArgb(255, 250, 250, 250));
            kp.ColorMouseEnter = new SolidColorBrush(Color.FromArgb(255, 51, 102, 153));
            kp.Width = 240;
            kp.Height = 240;
            kp.IsNegateEnabled = false;
            kp.IsDecimalEnabled = false;

            if (isSettingDataXmlLoaded == false)
            {
                InterlockInfo = SettingDataXml.GetInterlockInfo(SettingDataType.Stock);
                MonitorInfo = SettingDataXml.GetMonitorInfo(SettingDataType.Stock);
                isSettingDataXmlLoaded = true;
            }

            UpdateUi();

            this.btnCancel.Focus();
        }

        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            // Saves the current controls so the next Page_Loaded shows these edits. Detaching
            // ClickOK stops this keypad from calling back into the page.
            InterlockInfo = CreateInterlockInfo();
            MonitorInfo = CreateMonitorInfo();
            kp.ClickOK -= Keypad_Click_OK;
        }

        /// <summary>
        /// Both boxes stay checked, because manual_Checked and auto_Checked clear the other box
        /// only while cableSelect is unchecked.
        /// </summary>
        private void cableSelect_Checked(object sender, RoutedEventArgs e)
        {
            this.manual.IsChecked = true;
            this.auto.IsChecked = true;
        }

        /// <summary>
        /// Falls back to manual only. Unchecking auto fires auto_Unchecked; if manual was already
        /// checked, manual_Checked does not run again.
        /// </summary>
        private void cableSelect_Unchecked(object sender, RoutedEventArgs e)
        {
            this.manual.IsChecked = true;
            this.auto.IsChecked = false;
        }

        /// <summary>
        /// Each time manual is checked, the start condition resets to manualStartRestart, which
        /// CreateInterlockInfo reads as None.
        /// </summary>
        private void manual_Checked(object sender, RoutedEventArgs e)
        {
            if (this.cableSelect.IsChecked == false)
            {
                this.auto.IsChecked = false;
            }
            this.manualStartRestart.IsChecked = true;
            this.manualStart.IsChecked = false;
            this.manualRestart.IsChecked = false;
        }

        private void manual_Unchecked(object sender, RoutedEventArgs e)
        {
            // null puts these boxes in the indeterminate state, which CreateInterlockInfo treats
            // as unchecked.
            this.manualStartRestart.IsChecked = null;
            this.manualStart.IsChecked = null;
            this.manualRestart.IsChecked = null;
        }

        private void auto_Checked(object sender, RoutedEventArgs e)
        {
            if (this.cableSelect.IsChecked == false)
            {
                this.manual.IsChecked = false;
            }
            // invalid is checked and enabled only while auto is checked; auto_Unchecked makes it
            // indeterminate and disabled.
            this.invalid.IsChecked = true;
            this.invalid.IsEnabled = true;
        }

        private void auto_Unchecked(object sender, RoutedEventArgs e)
        {
            this.invalid.IsChecked = null;
            this.invalid.IsEnabled = false;
        }

        /// <summary>
        /// Unparsable, too small and too large input all show the same warning and restore the last
        /// accepted LagAllow. For example, if 30 was accepted, typing 75 puts 30 back, while typing
        /// 45 stores 45 in MonitorInfo at once.
        /// </summary>
        private void allowedTimeLag_LostFocus(object sender, RoutedEventArgs e)
        {
            string value = textBoxTimeLag.Text;
            int timeLag;

            if (StringUtil.TryParse(ref value, out timeLag) == false)
            {
                MessageBoxEx.Show(Common.Properties.Resources.MM1004_04_00010, MessageBoxExButton.OK, MessageBoxExImage.Warning);
                textBoxTimeLag.Text = this.MonitorInfo.LagAllow.ToString();
            }
            else if (timeLag < ALLOWEDTIMELAG_MIN)
            {
                MessageBoxEx.Show(Common.Properties.Resources.MM1004_04_00010, MessageBoxExButton.OK, MessageBoxExImage.Warning);
                textBoxTimeLag.Text = this.MonitorInfo.LagAllow.ToString();
            }
            else if (ALLOWEDTIMELAG_MAX < timeLag)
            {
                MessageBoxEx.Show(Common.Properties.Resources.MM1004_04_00010, MessageBoxExButton.OK, MessageBoxExImage.Warning);
                textBoxTimeLag.Text = this.MonitorInfo.LagAllow.ToString();
            }
            else
            {
                this.MonitorInfo.LagAllow = timeLag;
                textBoxTimeLag.Text = this.MonitorInfo.LagAllow.ToString();
            }
        }

        #region EventHandler

        /// <summary>
        /// Replaces the working copies with default-constructed objects after confirmation; Stock
        /// is unchanged until OK.
        /// </summary>
        private void btnInitialize_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxExResult ret;
            string message = Common.Properties.Resources.MM1004_02_00010;

            ret = MessageBoxEx.Show(message, MessageBoxExButton.OKCancel, MessageBoxExImage.Information);
            if (ret == MessageBoxExResult.Cancel)
            {
                return;
            }

            this.InterlockInfo = new InterlockInfo();
            this.MonitorInfo = new MonitorInfo();
            UpdateUi();
        }

        /// <summary>
        /// Saves to Stock, then returns to the home page.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (this.SaveSettingData() == false)
            {
                return;
            }
            this.ShowPage(new P0006Home());
        }

        //戻るボタンが押された
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // The confirmation appears only when the controls differ from Stock. Confirming leaves
            // without writing anything, while cancelling stays on the page.
            if (this.IsPageModified == true)
            {
                MessageBoxExResult ret;
                string message = Common.Properties.Resources.MM0000_02_00135;

                ret = MessageBoxEx.Show(message, MessageBoxExButton.OKCancel, MessageBoxExImage.Information);
                if (ret == MessageBoxExResult.Cancel)
                {
                    return;
                }
            }
            this.ShowPage(new P0006Home());
        }

        #endregion

        #region KeypadEvent

        /// <summary>
        /// Enter raises LostFocus by hand so validation runs even though focus does not move, and
        /// then the keypad closes.
        /// </summary>
        void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                var tmp = sender as TextBox;
                tmp.RaiseEvent(new RoutedEventArgs(TextBox.LostFocusEvent));
                kp.LostKeyFocus();
            }
        }

        void TextBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            kp.LostKeyFocus();
        }

        void TextBox_TouchUp(object sender, TouchEventArgs e)
        {
            // A touch on the text box opens the keypad placed at that box; a mouse press does the
            // same below.
            kp.ShowKeypad((UIElement)sender);
        }

        void TextBox_PreviewMouseDown(object sender, RoutedEventArgs e)
        {
            kp.ShowKeypad((UIElement)sender);
        }

        void Page_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            kp.LostKeyFocus();
        }

        /// <summary>
        /// The local kp hides the field, and the target box comes from the keypad's
        /// PlacementTarget. Raising LostFocus on that box validates the value typed on the keypad.
        /// </summary>
        void Keypad_Click_OK(object sender, EventArgs e)
        {
            var kp = sender as NumericKeypad;
            if (kp != null)
            {
                var tb = kp.PlacementTarget as TextBox;
                if (tb != null)
                {
                    tb.RaiseEvent(new RoutedEventArgs(TextBox.LostFocusEvent));
                }
            }
        }
        #endregion
    }
}
