/*
 * Edits the emitter indicator-lamp settings for each channel of the configuration and writes them
 * to the backup setting data. Each channel's lamps are held as a list of LampDetail in emitters,
 * but only the selected channel is shown in the controls, so data keeps moving between the two.
 * ChangeEmitterData pushes a list into the controls. CreateLampData reads the controls back into a
 * new list, which is stored on a channel switch, on page unload, on copy to all, and whenever
 * CreateLampInfo runs. ErrorCheck must pass before a channel switch, a copy or a save. Saving
 * turns every channel list into a LampSetting whose projector and receiver get the same list.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using Common.Util;
using Common.Properties;
using Common.Windows;
using Microsoft.Win32;
using Common.Xml.LightCurtain;


namespace SF4D.Pages
{
	/// <summary>
	/// P2003IndicatorLight.xaml の相互作用ロジック
	/// </summary>
	public partial class P2003IndicatorLight : Page, IPage, IDialog
    {
        /// <summary>
        /// Which assignment group drives the emitter's assignment lamps. Only one is active at a
        /// time. Invalid means none, and then CreateLampData adds no indicator, OSSD, interlock or
        /// test lamp. The lockout, muting and override lamps do not depend on this choice.
        /// </summary>
        private enum AssignmentSelect : int
        {
	        IndicatorLightInput,
	        OSSD,
	        Interlock,
	        TestInput,
            Invalid
        };

        /// <summary>
        /// One lamp list per channel, indexed by UiSettings' SelectedChanel. The loops that fill
        /// and read it run to the configured channel count, so that count has to stay within these
        /// five slots. The entry for the channel on screen changes only when CreateLampData is
        /// written back to it, so until then the controls hold the latest edits.
        /// </summary>
        List<LampDetail>[] emitters = new List<LampDetail>[5];

        /// <summary>
        /// Current assignment group. The assignment button handlers and ChangeEmitterData set it;
        /// CreateLampData and the three checks read it to decide which group's controls count.
        /// </summary>
        private AssignmentSelect AppIndicatorLightEmit { get; set; }
        /// <summary>
        /// Drives LampTimerEvent once LampTimerIni has set its 100 ms interval and hooked the tick
        /// handler.
        /// </summary>
        private DispatcherTimer lampLightingTimer = new DispatcherTimer(DispatcherPriority.Normal);
        /// <summary>
        /// Entries the preview cycles through. lampLightingDataCount is where lampLightingDataIndex
        /// wraps back to 0, so it has to match this list's length.
        /// </summary>
        private List<LampDetail> lampLightingData = new List<LampDetail>();
        private int lampLightingDataCount = 0;
        private int lampLightingDataIndex = 0;
        /// <summary>
        /// Equals the time one preview entry stays up: LAMP_FLASHING_SPAN ticks of 100 ms, 10 × 100
        /// = 1000.
        /// </summary>
        private const int LAMP_TIME = 1000;
        /// <summary>
        /// Number of timer ticks each preview entry stays on screen. ChangeEmitterData also
        /// multiplies a color code by it when looking up the color button text.
        /// </summary>
        private const int LAMP_FLASHING_SPAN = 10;
        /// <summary>
        /// Ticks left for the current preview entry. It starts full, so the very first entry runs
        /// its ticks without passing through the branch that sets the lamp name.
        /// </summary>
        private int lampLightingCount = LAMP_FLASHING_SPAN;
        /// <summary>
        /// Flashing phase: true means the next tick paints the lamp color, false means it paints
        /// gray.
        /// </summary>
        private bool lampFlashingFlag = false;

        /// <summary>
        /// State codes stored in LampDetail.State. CreateLampData writes them, and
        /// ChangeEmitterData and GetSelectLampName switch on them.
        /// </summary>
        private const int LAMP_INPUT1 = 1;
        private const int LAMP_INPUT2 = 2;
        private const int OSSD_ON = 3;
        private const int OSSD_OFF = 4;
        private const int MUTING = 5;
        private const int OVERRIDE = 6;
        private const int TEST_INPUT = 7;
        private const int INTERLOCK = 8;
        private const int LOCKOUT = 15;
        /// <summary>
        /// Color codes stored in LampDetail.Color. GetColor and GetColorCode convert between these
        /// codes and brushes. They also index the 8-wide check tables, so they must stay below 8.
        /// </summary>
        private const int NONCOLOR = 0;
        private const int RED = 1;
        private const int BLUE = 2;
        private const int GREEN = 3;
        private const int MAGENTA = 4;
        private const int CYAN = 5;
        private const int ORANGE = 6;
        /// <summary>
        /// Light modes stored in LampDetail.Light. LIGHTING and FLASHING are also the column
        /// indexes 1 and 2 of the table in SameErrorCheck.
        /// </summary>
        private const int LIGHTING = 1;
        private const int FLASHING = 2;
        /// <summary>
        /// Light value 0, which the preview paints gray instead of the lamp color.
        /// </summary>
        private const int PATTERN_INVALID = 0;

        public event Action<Page> ShowPage;	/*何のページに変更するかを伝達するイベント*/
        public event Action<Page> ShowDialog;	/*表示するダイアログを伝達するイベント*/

        /// <summary>
        /// Exposes the matrix of the page's mtrans transform; Page_Loaded copies MainWindow.Matrix
        /// into it.
        /// </summary>
        public Matrix Mat { get { return mtrans.Matrix; } set { mtrans.Matrix = value; } }

        /// <summary>
        /// Set by the first Page_Loaded after it copies the backup data into emitters. Later loads
        /// then keep the in-page edits instead of reloading from the backup.
        /// </summary>
        bool isSettingDataXmlLoaded = false;

        /// <summary>
        /// Allowed pairs of lamp colors, indexed [color code, color code]. CombinationErrorCheck
        /// fails if any two colors in use, or a color paired with itself, map to false. Row and
        /// column 0 (no color) are skipped. Example: red with blue is [1,2], true, so it is
        /// allowed. Red with magenta is [1,4], false, so it is rejected. Green with magenta is
        /// [3,4], true.
        /// </summary>
        bool[,] errorColorCombinationTbl = new bool[,]{
	        {false, false, false, false, false, false, false, false},
            {false, true, true, true, false, true, false, false},
	        {false, true, true, true, false, false, true, false},
	        {false, true, true, true, true, false, false, false},
	        {false, false, false, true, true, false, false, false},
	        {false, true, false, false, false, true, false, false},
	        {false, false, true, false, false, false, true, false},
	        {false, false, false, false, false, false, false, false}
        };


        /// <summary>
        /// Selects the indicator-input assignment and each lamp's default light mode: lighting,
        /// except flashing for lockout. Page_Loaded later overwrites these controls with the
        /// selected channel's lamps.
        /// </summary>
        public P2003IndicatorLight()
        {
            InitializeComponent();

            // Setting IsChecked in code raises no Click handler, so AppIndicatorLightEmit is not
            // set here. It still agrees because its default value is IndicatorLightInput, the
            // enum's first member.
            indicatorInputBtnEmit.IsChecked = true;
            indicator1LightingEmit.IsChecked = true;
            indicator2LightingEmit.IsChecked = true;
            ossdOnLightingEmit.IsChecked = true;
            ossdOffLightingEmit.IsChecked = true;
            interlockLightingEmit.IsChecked = true;
            testLightingEmit.IsChecked = true;
            lockoutFlashingEmit.IsChecked = true;
            mutingLightingEmit.IsChecked = true;
            overrideLightingEmit.IsChecked = true;

            channelSelector.CanEdit = false; // 読み取り専用
            // Every channel change goes through ChannelSelectBtnClick, which validates the input
            // and swaps the shown channel.
            channelSelector.SelectedChannelChanged += ChannelSelectBtnClick;
        }

        #region プロパティ

        /// <summary>
        /// Compares the backup lamp data with a LampInfo built from the current edits. Building it
        /// calls CreateLampInfo, which also stores the on-screen controls into emitters for the
        /// selected channel, so reading this property has that side effect.
        /// </summary>
        public bool IsPageModified
        {
            get
            {
                var info = SettingDataXml.GetLampInfo(SettingDataType.Backup);
                return info != CreateLampInfo();
            }
        }
        #endregion

        #region メソッド
        /// <summary>
        /// When ErrorCheck fails it returns false and writes nothing; ErrorCheck has already shown
        /// the warning. Otherwise it builds the LampInfo for every channel and stores it as backup
        /// data.
        /// </summary>
        public bool SaveSettingData()
        {
	        if (!ErrorCheck())
	        {
                return false;
	        }

	        LampInfo lampInfo = this.CreateLampInfo();

	        SettingDataXml.SetLampInfo(lampInfo, SettingDataType.Backup);
	        return true;
        }

        /// <summary>
        /// Captures the on-screen channel first so its latest edits are included, then builds one
        /// LampSetting per configured channel from emitters.
        /// </summary>
        public LampInfo CreateLampInfo()
        {
            emitters[UiSettings.GetInstance().SelectedChanel] = this.CreateLampData();

            LampInfo lampInfo = new LampInfo();
            // Runs to the configured channel count from the backup config, not to the length of
            // emitters.
            for (int i = 0; i < SettingDataXml.GetConfigInfo(SettingDataType.Backup).Settings.Count; i++)
            {
	            LampSetting setting = new LampSetting();

                // Projector and receiver each get the result of LightCurtainUtil.LampSort on the
                // same channel list.
                setting.Projector = LightCurtainUtil.LampSort(emitters[i]);
	            setting.Receiver = LightCurtainUtil.LampSort(emitters[i]);
	            lampInfo.Settings.Add(setting);
            }

            return lampInfo;
        }

        /// <summary>
        /// Builds a new list from the controls of the shown channel. Only the group chosen by
        /// AppIndicatorLightEmit adds assignment lamps. Indicator and OSSD lamps are added only
        /// when their state box is checked, while interlock and test input always add one lamp when
        /// chosen. Lockout, muting and override are added whenever their box is checked, whatever
        /// the assignment.
        /// </summary>
        private List<LampDetail> CreateLampData()
        {
            List<LampDetail> data = new List<LampDetail>();
            #region 投光器の情報を作成する

	        if( AppIndicatorLightEmit == AssignmentSelect.IndicatorLightInput )
	        {
                if (indicator1StateCheckEmit.IsChecked == true)
                {
                    LampDetail lamp = new LampDetail();

                    lamp.State = LAMP_INPUT1;
                    lamp.Color = this.GetColorCode(indicator1ColorBtnEmit.Background);
                    // If neither lighting nor flashing is checked, Light is left as LampDetail
                    // sets it. PatternErrorCheck rejects that case before any save.
                    if (indicator1LightingEmit.IsChecked == true)
                    {
                        lamp.Light = LIGHTING;
                    }
                    else if (indicator1FlashingEmit.IsChecked == true)
                    {
                        lamp.Light = FLASHING;
                    }
            		
	                data.Add(lamp);
                }

                if (indicator2StateCheckEmit.IsChecked == true)
                {
                    LampDetail lamp = new LampDetail();
                    lamp.State = LAMP_INPUT2;
                    lamp.Color = this.GetColorCode(indicator2ColorBtnEmit.Background);
                    if (indicator2LightingEmit.IsChecked == true)
                    {
                        lamp.Light = LIGHTING;
                    }
                    else if (indicator2FlashingEmit.IsChecked == true)
                    {
                        lamp.Light = FLASHING;
                    }
            		
	                data.Add(lamp);
                }
            }
	        else if( AppIndicatorLightEmit == AssignmentSelect.OSSD )
	        {
                if (ossdOnStateCheckEmit.IsChecked == true)
                {
                    LampDetail lamp = new LampDetail();
                    lamp.State = OSSD_ON;
                    lamp.Color = this.GetColorCode(ossdOnColorBtnEmit.Background);
                    // OSSD, interlock and test lamps have no mode choice and are always stored as
                    // lighting.
                    lamp.Light = LIGHTING;
                    data.Add(lamp);
                }

                if (ossdOffStateCheckEmit.IsChecked == true)
                {
                    LampDetail lamp = new LampDetail();
                    lamp.State = OSSD_OFF;
                    lamp.Color = this.GetColorCode(ossdOffColorBtnEmit.Background);
                    lamp.Light = LIGHTING;
                    data.Add(lamp);
                }
            }
            else if (AppIndicatorLightEmit == AssignmentSelect.Interlock)
            {
                LampDetail lamp = new LampDetail();
                lamp.State = INTERLOCK;
                lamp.Color = this.GetColorCode(interlockColorBtnEmit.Background);
                lamp.Light = LIGHTING;
                data.Add(lamp);
            }
            else if (AppIndicatorLightEmit == AssignmentSelect.TestInput)
            {
                LampDetail lamp = new LampDetail();
                lamp.State = TEST_INPUT;
                lamp.Color = this.GetColorCode(testColorBtnEmit.Background);
                lamp.Light = LIGHTING;
                data.Add(lamp);
            }

            if (lockoutCheckBtnEmit.IsChecked == true)
            {
                LampDetail lamp = new LampDetail();
                lamp.State = LOCKOUT;
                lamp.Color = this.GetColorCode(lockoutColorBtnEmit.Background);
                // Lockout has no mode choice and is always stored as flashing.
                lamp.Light = FLASHING;
                data.Add(lamp);
            }

            if (mutingCheckBtnEmit.IsChecked == true)
            {
                LampDetail lamp = new LampDetail();
                lamp.State = MUTING;
                lamp.Color = this.GetColorCode(mutingColorBtnEmit.Background);
                if (mutingLightingEmit.IsChecked == true)
                {
                    lamp.Light = LIGHTING;
                }
                else if (mutingFlashingEmit.IsChecked == true)
                {
                    lamp.Light = FLASHING;
                }
	
	            data.Add(lamp);
            }

            if (overrideCheckBtnEmit.IsChecked == true)
            {
                LampDetail lamp = new LampDetail();
                lamp.State = OVERRIDE;
                lamp.Color = this.GetColorCode(overrideColorBtnEmit.Background);
                if (overrideLightingEmit.IsChecked == true)
                {
                    lamp.Light = LIGHTING;
                }
                else if (overrideFlashingEmit.IsChecked == true)
                {
                    lamp.Light = FLASHING;
                }
            	
	            data.Add(lamp);
            }
        #endregion

            return data;
        }

        /// <summary>
        /// 略語から入力された色を返す
        /// </summary>
        /// <param name="colorCode">入力された色の略称</param>
        /// <returns>略称に対応した色</returns>
        private Brush GetColor(int colorCode)
        {
	        Brush color;
            // Codes outside 1 to 6, including NONCOLOR, give gray, which is how an unset color is
            // drawn.
            switch (colorCode){
	        case RED:
		        color = Brushes.Red;
		        break;
	        case BLUE:
		        color = Brushes.Blue;
		        break;
	        case GREEN:
		        color = Brushes.Green;
		        break;
	        case MAGENTA:
		        color = Brushes.Magenta;
		        break;
	        case CYAN:
		        // CYAN is drawn with DeepSkyBlue, and GetColorCode maps that brush back to CYAN,
		        // so the code survives the round trip through the button.
		        color = Brushes.DeepSkyBlue;
		        break;
	        case ORANGE:
		        color = Brushes.Orange;
		        break;
	        default:
		        color = Brushes.Gray;
		        break;
            }

            return color;
        }

        /// <summary>
        /// Inverse of GetColor. It matches a brush by its string form (a solid brush prints its
        /// color), so any brush with the same text as a listed named brush matches, not only that
        /// instance. Gray and every unlisted brush give NONCOLOR, which the checks skip. Example:
        /// Brushes.Blue gives BLUE (2), and Brushes.Gray gives 0.
        /// </summary>
        private int GetColorCode(Brush color)
        {
	        int colorCode;
            if( color.ToString() == Brushes.Red.ToString() ){
		        colorCode = RED;
	        }else if(color.ToString() == Brushes.Blue.ToString() ){
		        colorCode = BLUE;
	        }else if(color.ToString() == Brushes.Green.ToString() ){
		        colorCode = GREEN;
	        }else if(color.ToString() == Brushes.Magenta.ToString() ){
		        colorCode = MAGENTA;
	        }else if(color.ToString() == Brushes.DeepSkyBlue.ToString() ){
		        colorCode = CYAN;
	        }else if(color.ToString() == Brushes.Orange.ToString() ){
		        colorCode = ORANGE;
	        }else{
		        colorCode = NONCOLOR;
	        }

	        return colorCode;
        }

        /// <summary>
        /// 選択されたランプ状態に対応したランプ名を返す
        /// </summary>
        /// <param name="state">ランプ状態</param>
        /// <returns>ランプ名</returns>
        private string GetSelectLampName(int state)
        {
	        // A state code with no case, such as 0, returns this empty name.
	        string lampName = string.Empty;
	        switch(state)
	        {
		        case LAMP_INPUT1:
			        lampName = Common.Properties.Resources.CM2003_00_000030;
			        break;
		        case LAMP_INPUT2:
			        lampName = Common.Properties.Resources.CM2003_00_000040;
			        break;
		        case OSSD_ON:
			        lampName = Common.Properties.Resources.CM2003_00_000050;
			        break;
		        case OSSD_OFF:
			        lampName = Common.Properties.Resources.CM2003_00_000060;
			        break;
		        case INTERLOCK:
			        lampName = Common.Properties.Resources.CM2003_00_000070;
			        break;
		        case TEST_INPUT:
			        lampName = Common.Properties.Resources.CM2003_00_000080;
			        break;
		        case LOCKOUT:
			        lampName = Common.Properties.Resources.CM2003_00_000090;
			        break;
		        case MUTING:
			        lampName = Common.Properties.Resources.CM2003_00_000100;
			        break;
		        case OVERRIDE:
			        lampName = Common.Properties.Resources.CM2003_00_000110;
			        break;
	        }
	        return lampName;
        }

        /// <summary>
        /// 投光器のランプ設定を画面に反映させる
        /// </summary>
        /// <param name="changeEmitters">投光器情報</param>
        private void ChangeEmitterData( List<LampDetail> changeEmitters )
        {
            #region 投光器の情報

	        // Resets every control to the empty state before applying the list, so lamps missing
	        // from the list end up unchecked with no color. The assignment starts as Invalid and
	        // changes only if the list holds an indicator, OSSD, interlock or test lamp.
	        AppIndicatorLightEmit = AssignmentSelect.Invalid;

	        indicator1StateCheckEmit.IsChecked = false;
	        indicator2StateCheckEmit.IsChecked = false;
	        ossdOnStateCheckEmit.IsChecked = false;
            ossdOffStateCheckEmit.IsChecked = false;
            lockoutCheckBtnEmit.IsChecked = false;
            mutingCheckBtnEmit.IsChecked = false;
            overrideCheckBtnEmit.IsChecked = false;


            invalidBtnEmit.IsChecked = true;
            // The lockout color button is reset to red with its label, not to no color, but its
            // check box stays off.
            lockoutColorBtnEmit.Content = Common.Properties.Resources.CM0000_00_05010;
            lockoutColorBtnEmit.Background = this.GetColor(RED);
            foreach (Button colorBtn in new Button[] { indicator1ColorBtnEmit, indicator2ColorBtnEmit, ossdOnColorBtnEmit, ossdOffColorBtnEmit,
                                                       interlockColorBtnEmit, testColorBtnEmit, mutingColorBtnEmit, overrideColorBtnEmit })
            {
                // データにない状態の色ボタンは色なしから始める
                colorBtn.Content = Common.Properties.Resources.CM0000_00_05000;
                colorBtn.Background = this.GetColor(NONCOLOR);
            }

	        // Each lamp sets only its own controls. If the list holds lamps from more than one
	        // assignment group, the last one processed sets AppIndicatorLightEmit and its radio
	        // button.
	        foreach( LampDetail lampinfo in changeEmitters )
	        {
                switch (lampinfo.State)
                {
                    case LAMP_INPUT1:
                        // Setting IsChecked in code raises no Click, so the assignment is also
                        // stored directly. The same pattern repeats for each group below.
                        AppIndicatorLightEmit = AssignmentSelect.IndicatorLightInput;
                        indicatorInputBtnEmit.IsChecked = true;

                        // The color code times LAMP_FLASHING_SPAN (10) is passed with 5000 to
                        // ResourceUtil.GetString to get the button text, so that text stays in
                        // step with the stored color.
                        indicator1ColorBtnEmit.Content = ResourceUtil.GetString("CM0000", "00", lampinfo.Color * LAMP_FLASHING_SPAN, 5000);
                        indicator1ColorBtnEmit.Background = GetColor(lampinfo.Color);
                        indicator1StateCheckEmit.IsChecked = true;

                        // Any Light value other than LIGHTING, PATTERN_INVALID included, selects
                        // flashing.
                        if (lampinfo.Light == LIGHTING)
                        {
                            indicator1LightingEmit.IsChecked = true;
                        }
                        else
                        {
                            indicator1FlashingEmit.IsChecked = true;
                        }
                        break;
                    case LAMP_INPUT2:
                        AppIndicatorLightEmit = AssignmentSelect.IndicatorLightInput;
                        indicatorInputBtnEmit.IsChecked = true;

                        indicator2ColorBtnEmit.Content = ResourceUtil.GetString("CM0000", "00", lampinfo.Color * LAMP_FLASHING_SPAN, 5000);
                        indicator2ColorBtnEmit.Background = GetColor(lampinfo.Color);
                        indicator2StateCheckEmit.IsChecked = true;

                        if (lampinfo.Light == LIGHTING)
                        {
                            indicator2LightingEmit.IsChecked = true;
                        }
                        else
                        {
                            indicator2FlashingEmit.IsChecked = true;
                        }
                        break;
                    case OSSD_ON:
                        AppIndicatorLightEmit = AssignmentSelect.OSSD;
                        ossdBtnEmit.IsChecked = true;

                        ossdOnColorBtnEmit.Content = ResourceUtil.GetString("CM0000", "00", lampinfo.Color * LAMP_FLASHING_SPAN, 5000);
                        ossdOnColorBtnEmit.Background = GetColor(lampinfo.Color);
                        // OSSD lamps are always shown as lighting, which matches how
                        // CreateLampData stores them.
                        ossdOnLightingEmit.IsChecked = true;
                        ossdOnStateCheckEmit.IsChecked = true;
                        break;
                    case OSSD_OFF:
                        AppIndicatorLightEmit = AssignmentSelect.OSSD;
                        ossdBtnEmit.IsChecked = true;

                        ossdOffColorBtnEmit.Content = ResourceUtil.GetString("CM0000", "00", lampinfo.Color * LAMP_FLASHING_SPAN, 5000);
                        ossdOffColorBtnEmit.Background = GetColor(lampinfo.Color);
                        ossdOffLightingEmit.IsChecked = true;
                        ossdOffStateCheckEmit.IsChecked = true;
                        break;
                    case INTERLOCK:
                        AppIndicatorLightEmit = AssignmentSelect.Interlock;
                        interlockBtnEmit.IsChecked = true;

                        interlockColorBtnEmit.Content = ResourceUtil.GetString("CM0000", "00", lampinfo.Color * LAMP_FLASHING_SPAN, 5000);
                        interlockColorBtnEmit.Background = GetColor(lampinfo.Color);
                        interlockLightingEmit.IsChecked = true;
                        break;
                    case TEST_INPUT:
                        AppIndicatorLightEmit = AssignmentSelect.TestInput;
                        testInputBtnEmit.IsChecked = true;

                        testColorBtnEmit.Content = ResourceUtil.GetString("CM0000", "00", lampinfo.Color * LAMP_FLASHING_SPAN, 5000);
                        testColorBtnEmit.Background = GetColor(lampinfo.Color);
                        testLightingEmit.IsChecked = true;
                        break;
                    case LOCKOUT:
                        // Replaces the red default set above with the stored color.
                        lockoutColorBtnEmit.Content = ResourceUtil.GetString("CM0000", "00", lampinfo.Color * LAMP_FLASHING_SPAN, 5000);
                        lockoutColorBtnEmit.Background = GetColor(lampinfo.Color);
                        lockoutFlashingEmit.IsChecked = true;
                        lockoutCheckBtnEmit.IsChecked = true;
                        break;
                    case MUTING:
                        mutingColorBtnEmit.Content = ResourceUtil.GetString("CM0000", "00", lampinfo.Color * LAMP_FLASHING_SPAN, 5000);
                        mutingColorBtnEmit.Background = GetColor(lampinfo.Color);
                        mutingCheckBtnEmit.IsChecked = true;

                        if (lampinfo.Light == LIGHTING)
                        {
                            mutingLightingEmit.IsChecked = true;
                        }
                        else
                        {
                            mutingFlashingEmit.IsChecked = true;
                        }
                        break;
                    case OVERRIDE:
                        overrideColorBtnEmit.Content = ResourceUtil.GetString("CM0000", "00", lampinfo.Color * LAMP_FLASHING_SPAN, 5000);
                        overrideColorBtnEmit.Background = GetColor(lampinfo.Color);
                        overrideCheckBtnEmit.IsChecked = true;

                        if (lampinfo.Light == LIGHTING)
                        {
                            overrideLightingEmit.IsChecked = true;
                        }
                        else
                        {
                            overrideFlashingEmit.IsChecked = true;
                        }
                        break;
                }
            }
            #endregion
        }


        /// <summary>
        /// 設定値エラーチェック
        /// </summary>
        /// <returns>エラーの場合はfalse、正常はtrue</returns>
        private bool ErrorCheck()
        {

            #region エラーチェック
            // The test-input assignment and override cannot be used together. The checks run in
            // this order and stop at the first failure, showing its warning. PatternErrorCheck
            // must run before SameErrorCheck, because SameErrorCheck counts a lamp with neither
            // mode checked as flashing.
            if (testInputBtnEmit.IsChecked == true && overrideCheckBtnEmit.IsChecked == true)
            {
                MessageBoxEx.Show(Common.Properties.Resources.MM2003_03_00060, MessageBoxExButton.OK, MessageBoxExImage.Warning);
                return false;
            }
            if (PatternErrorCheck() == false)
            {
                MessageBoxEx.Show(Common.Properties.Resources.MM2003_03_00010, MessageBoxExButton.OK, MessageBoxExImage.Warning);
                return false;
            }
            if (SameErrorCheck() == false)
            {
                MessageBoxEx.Show(Common.Properties.Resources.MM2003_03_00030, MessageBoxExButton.OK, MessageBoxExImage.Warning);
                return false;
            }
            if (CombinationErrorCheck() == false)
            {
                MessageBoxEx.Show(Common.Properties.Resources.MM2003_03_00050, MessageBoxExButton.OK, MessageBoxExImage.Warning);
                return false;
            }
            #endregion
            return true;
        }


        /// <summary>
        /// パターンエラーチェック
        /// </summary>
        private bool PatternErrorCheck()
        {
            // Checks only the lamps that offer a lighting/flashing choice: indicator 1 and 2 (only
            // while the indicator group is assigned), muting and override. A checked lamp with
            // neither mode selected fails.
            if( AppIndicatorLightEmit == AssignmentSelect.IndicatorLightInput )
	        {
                if (indicator1StateCheckEmit.IsChecked == true)
                {
                    if (indicator1LightingEmit.IsChecked == false && indicator1FlashingEmit.IsChecked == false)
                    {
                        return false;
                    }
                }
                if (indicator2StateCheckEmit.IsChecked == true)
                {
                    if (indicator2LightingEmit.IsChecked == false && indicator2FlashingEmit.IsChecked == false)
                    {
                        return false;
                    }
                }
            }

            if (mutingCheckBtnEmit.IsChecked == true)
            {
                if (mutingLightingEmit.IsChecked == false && mutingFlashingEmit.IsChecked == false)
                {
                    return false;
                }
            }

            if (overrideCheckBtnEmit.IsChecked == true)
            {
                if (overrideLightingEmit.IsChecked == false && overrideFlashingEmit.IsChecked == false)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// ユニークエラーチェック
        /// </summary>
        private bool SameErrorCheck()
        {
	        // Counts lamps per [color code, light mode]. Two lamps may share a color only if one
	        // is lighting and the other flashing.
	        int[,] colorCheckTbl = new int[8, 3];
            for (int i = 0; i < 8; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    colorCheckTbl[i, j] = 0;
                }
            }


            if (AppIndicatorLightEmit == AssignmentSelect.IndicatorLightInput)
            {
                if (indicator1StateCheckEmit.IsChecked == true)
                {
                    if (indicator1LightingEmit.IsChecked == true)
                    {
                        colorCheckTbl[GetColorCode(indicator1ColorBtnEmit.Background), LIGHTING]++;
                    }
                    else
                    {
                        // Reached when lighting is unchecked, so flashing is assumed. ErrorCheck
                        // has already run PatternErrorCheck, which rules out neither mode being
                        // checked.
                        colorCheckTbl[GetColorCode(indicator1ColorBtnEmit.Background), FLASHING]++;
                    }
                }
                if (indicator2StateCheckEmit.IsChecked == true)
                {
                    if (indicator2LightingEmit.IsChecked == true)
                    {
                        colorCheckTbl[GetColorCode(indicator2ColorBtnEmit.Background), LIGHTING]++;
                    }
                    else
                    {
                        colorCheckTbl[GetColorCode(indicator2ColorBtnEmit.Background), FLASHING]++;
                    }
                }
            }

            if (AppIndicatorLightEmit == AssignmentSelect.OSSD)
            {
                if (ossdOnStateCheckEmit.IsChecked == true)
                {
                    colorCheckTbl[GetColorCode(ossdOnColorBtnEmit.Background), LIGHTING]++;
                }
                if (ossdOffStateCheckEmit.IsChecked == true)
                {
                    colorCheckTbl[GetColorCode(ossdOffColorBtnEmit.Background), LIGHTING]++;
                }
            }

            if (AppIndicatorLightEmit == AssignmentSelect.Interlock)
            {
                colorCheckTbl[GetColorCode(interlockColorBtnEmit.Background), LIGHTING]++;
            }

            if (AppIndicatorLightEmit == AssignmentSelect.TestInput)
            {
                colorCheckTbl[GetColorCode(testColorBtnEmit.Background), LIGHTING]++;
            }

            // Lockout always counts as flashing, matching how it is stored.
            if (lockoutCheckBtnEmit.IsChecked == true)
            {
                colorCheckTbl[GetColorCode(lockoutColorBtnEmit.Background), FLASHING]++;
            }

            if (mutingCheckBtnEmit.IsChecked == true)
            {
                if (mutingLightingEmit.IsChecked == true)
                {
                    colorCheckTbl[GetColorCode(mutingColorBtnEmit.Background), LIGHTING]++;
                }
                else
                {
                    colorCheckTbl[GetColorCode(mutingColorBtnEmit.Background), FLASHING]++;
                }
            }

            if (overrideCheckBtnEmit.IsChecked == true)
            {
                if (overrideLightingEmit.IsChecked == true)
                {
                    colorCheckTbl[GetColorCode(overrideColorBtnEmit.Background), LIGHTING]++;
                }
                else
                {
                    colorCheckTbl[GetColorCode(overrideColorBtnEmit.Background), FLASHING]++;
                }
            }

            // Color 0 and mode 0 are skipped, so any number of uncolored lamps pass. Example:
            // indicator 1 red lighting plus muting red lighting give [1,1] = 2 and fail. Red
            // lighting plus lockout red flashing give [1,1] = 1 and [1,2] = 1 and pass.
            for (int i = 1; i < 8; i++)
            {
                for (int j = 1; j < 3; j++)
                {
                    if (colorCheckTbl[i, j] > 1)
                    {
                        return false;
                    }
                }
            }

	        return true;
        }

        /// <summary>
        /// 組み合わせエラーチェック
        /// </summary>
        private bool CombinationErrorCheck()
        {
            // Marks each color used by any active lamp, whatever its light mode.
            bool[] errorColorFlag = new bool[8];
            for (int i = 0; i < 8; i++)
            {
                errorColorFlag[i] = false;
            }

            if (AppIndicatorLightEmit == AssignmentSelect.IndicatorLightInput)
            {
                if (indicator1StateCheckEmit.IsChecked == true)
                {
                    errorColorFlag[GetColorCode(indicator1ColorBtnEmit.Background)] = true;
                }
                if (indicator2StateCheckEmit.IsChecked == true)
                {
                    errorColorFlag[GetColorCode(indicator2ColorBtnEmit.Background)] = true;
                }
            }

            if (AppIndicatorLightEmit == AssignmentSelect.OSSD)
            {
                if (ossdOnStateCheckEmit.IsChecked == true)
                {
                    errorColorFlag[GetColorCode(ossdOnColorBtnEmit.Background)] = true;
                }
                if (ossdOffStateCheckEmit.IsChecked == true)
                {
                    errorColorFlag[GetColorCode(ossdOffColorBtnEmit.Background)] = true;
                }
            }

            // Interlock and test input have no state box, so their color counts whenever their
            // group is assigned.
            if (AppIndicatorLightEmit == AssignmentSelect.Interlock)
            {
                errorColorFlag[GetColorCode(interlockColorBtnEmit.Background)] = true;
            }

            if (AppIndicatorLightEmit == AssignmentSelect.TestInput)
            {
                errorColorFlag[GetColorCode(testColorBtnEmit.Background)] = true;
            }

            if (lockoutCheckBtnEmit.IsChecked == true)
            {
                errorColorFlag[GetColorCode(lockoutColorBtnEmit.Background)] = true;
            }

            if (mutingCheckBtnEmit.IsChecked == true)
            {
                errorColorFlag[GetColorCode(mutingColorBtnEmit.Background)] = true;
            }

            if (overrideCheckBtnEmit.IsChecked == true)
            {
                errorColorFlag[GetColorCode(overrideColorBtnEmit.Background)] = true;
            }

            // Checks every ordered pair of used colors, a color with itself included, against
            // errorColorCombinationTbl; a single false entry fails. With only red and green in
            // use, [1,1], [1,3], [3,1] and [3,3] are all true, so it passes.
            for (int i = 1; i < 8; i++)
            {
                for (int j = 1; j < 8; j++)
                {
                    if (errorColorFlag[i] == true && errorColorFlag[j] == true)
                    {
                        if (errorColorCombinationTbl[i, j] == false)
                        {
                            return false;
                        }
                    }
                }
            }

	        return true;
        }

        /// <summary>
        /// 全チャンネルにコピー
        /// </summary>
        private void CopyToAll()
        {
            // Every other configured channel gets its own new list built from the controls, so
            // channels never share one list instance. The shown channel's entry is not touched
            // here; it is stored on switch, unload or save.
            for (int i = 0; i < SettingDataXml.GetConfigInfo(SettingDataType.Backup).Settings.Count; i++)
            {
                if (UiSettings.GetInstance().SelectedChanel != i)
                {
                    this.emitters[i] = this.CreateLampData();
                }
            }
        }
        /// <summary>
        /// ランプの点灯／消灯タイマーのイニシャライズ
        /// </summary>
        private void LampTimerIni()
        {
            // Ticks every 100 ms. With LAMP_FLASHING_SPAN at 10, each preview entry lasts one
            // second and a flashing lamp toggles on every tick.
            lampLightingTimer.Interval = TimeSpan.FromMilliseconds(100);
            lampLightingTimer.Tick += LampTimerEvent;
        }

        /// <summary>
        /// ランプの点灯／消灯情報のセット
        /// </summary>
        private void SetLampLightingData()
        {

        }

        /// <summary>
        /// ランプの点灯／消灯処理
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        private void LampTimerEvent(object source, EventArgs e)
        {
	        // Reads the current preview entry, so lampLightingDataIndex must point inside
	        // lampLightingData whenever a tick arrives.
	        LampDetail lampData = this.lampLightingData[this.lampLightingDataIndex];

            // Runs once the previous entry's ticks are used up. It shows the new entry's name,
            // paints its color (gray for PATTERN_INVALID), then resets the phase and refills the
            // counter.
            if (lampLightingCount < 1)
            {
                lblLampName.Content = this.GetSelectLampName(lampData.State);
                if( lampData.Light == PATTERN_INVALID ){
			        lamp.Fill = this.GetColor(NONCOLOR);
                    lamp2.Fill = this.GetColor(NONCOLOR);
		        }else{
			        lamp.Fill = this.GetColor(lampData.Color);
                    lamp2.Fill = this.GetColor(lampData.Color);
		        }
		        lampFlashingFlag = false;
		        lampLightingCount = LAMP_FLASHING_SPAN;
	        }else{
		        // Between resets, a flashing lamp alternates between its color and gray on each
		        // tick; a lighting lamp keeps the color it was painted.
		        if(lampData.Light == FLASHING){
			        if(lampFlashingFlag){
				        lamp.Fill = this.GetColor(lampData.Color);
				        lamp2.Fill = this.GetColor(lampData.Color);
			        }else{
				        lamp.Fill = this.GetColor(NONCOLOR);
				        lamp2.Fill = this.GetColor(NONCOLOR);
			        }
			        lampFlashingFlag = !lampFlashingFlag;
		        }
	        }

	        // Counts down, and when the count reaches zero moves to the next entry, wrapping at
	        // lampLightingDataCount. Trace: a reset sets 10 and the same tick drops it to 9. Nine
	        // more ticks reach 0 and advance the index. The next tick shows the new entry, so each
	        // entry lasts 10 ticks.
	        if( lampLightingCount > 0 ){
		        lampLightingCount--;
		        if(lampLightingCount < 1){
			        this.lampLightingDataIndex++;
			        if(this.lampLightingDataIndex >= this.lampLightingDataCount ){
				        this.lampLightingDataIndex = 0;
			        }
		        }
	        }
        }
        #endregion


        #region イベント
        #region チャンネル選択イベント
        /// <summary>
        /// チャンネルボタン
        /// </summary>
        private void ChannelSelectBtnClick(int ch)
        {
            // エラーチェック
            if ( !ErrorCheck() )
            {
                // エラーがある場合はチャンネルの選択を戻す
                channelSelector.SelectedChannel = UiSettings.GetInstance().SelectedChanel;
            }
            else
            {
                // 入力状態をデータに設定
                this.emitters[UiSettings.GetInstance().SelectedChanel] = this.CreateLampData();
                // On a failed ErrorCheck the selector goes back to the current channel. On success
                // the shown channel is stored before SelectedChanel changes; otherwise its edits
                // would be written to the new channel's slot.
                UiSettings.GetInstance().SelectedChanel = ch;

                // 表示初期化
                ChangeEmitterData(this.emitters[UiSettings.GetInstance().SelectedChanel]);
            }
            
        }
        #endregion

        #region ページロードイベント
        /// <summary>
        /// ロードイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
	        // Copies the shared window matrix into this page's transform.
	        this.Mat = MainWindow.Matrix;

	        // Backup data is loaded only on the first load. Each channel takes just the projector
	        // list from the LampSetting returned by Copy; saving later writes that same list back
	        // as both projector and receiver.
	        if( !isSettingDataXmlLoaded )
	        {
		        for( int i = 0; i < SettingDataXml.GetConfigInfo(SettingDataType.Backup).Settings.Count; i++ )
                {
			        var lampsetting = SettingDataXml.GetLampInfo(SettingDataType.Backup).Settings[i];
			        LampSetting nextsetting = lampsetting.Copy();
			        this.emitters[i] = nextsetting.Projector;
		        }

		        // 初回はロード完了
		        isSettingDataXmlLoaded = true;
	        }
            
	        // 設定値のロード
	        this.ChangeEmitterData(this.emitters[UiSettings.GetInstance().SelectedChanel]);

            // The selector gets the configured channel list and the current channel after the
            // controls have been filled.
            channelSelector.ConfigSettings = Common.Xml.LightCurtain.SettingDataXml.GetConfigInfo(Common.Xml.LightCurtain.SettingDataType.Backup).Settings;
			channelSelector.SelectedChannel = UiSettings.GetInstance().SelectedChanel;

            this.SetLampLightingData();
        }

        /// <summary>
        /// Stores the shown channel's controls so that the next Page_Loaded, which skips the
        /// backup, can restore them.
        /// </summary>
        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            // 終了前にチャンネル毎の表示状態を保存する
            this.emitters[UiSettings.GetInstance().SelectedChanel] = this.CreateLampData();

        }
        #endregion

        #region 各サブ機能ボタンイベント

        /// <summary>
        /// Assignment handlers only record the group. The other groups' controls keep their values,
        /// and CreateLampData ignores them.
        /// </summary>
        private void indicatorInputBtnEmit_Click(object sender, RoutedEventArgs e)
        {
            AppIndicatorLightEmit = AssignmentSelect.IndicatorLightInput;
            this.SetLampLightingData();
        }

        private void ossdBtnEmit_Click(object sender, RoutedEventArgs e)
        {
            AppIndicatorLightEmit = AssignmentSelect.OSSD;
            this.SetLampLightingData();
        }

        private void interlockBtnEmit_Click(object sender, RoutedEventArgs e)
        {
            AppIndicatorLightEmit = AssignmentSelect.Interlock;
            this.SetLampLightingData();
        }

        private void testInputBtnEmit_Click(object sender, RoutedEventArgs e)
        {
            AppIndicatorLightEmit = AssignmentSelect.TestInput;
            this.SetLampLightingData();
        }

        /// <summary>
        /// Invalid clears the assignment, so CreateLampData then adds no assignment lamp even
        /// though the group controls keep their values.
        /// </summary>
        private void invalidBtnEmit_Click(object sender, RoutedEventArgs e)
        {
            AppIndicatorLightEmit = AssignmentSelect.Invalid;
            this.SetLampLightingData();
        }
        #endregion

        #region 色選択ボタンイベント
        /// <summary>
        /// Passes the current label and brush to the color dialog through P2003ColorSelect's static
        /// properties and raises ShowDialog with the new instance. It then reads those static
        /// properties back as the button's new label and color.
        /// </summary>
        private void indicator1ColorBtnEmit_Click(object sender, RoutedEventArgs e)
        {
            P2003ColorSelect p2003ColorSelect = new P2003ColorSelect();

	        P2003ColorSelect.SelectedColorName = indicator1ColorBtnEmit.Content.ToString();
	        P2003ColorSelect.SelectedColor = indicator1ColorBtnEmit.Background;

            // The read-back below runs as soon as this event call returns.
            ShowDialog(p2003ColorSelect);

            // ポップアップから受け取った値を設定する
            indicator1ColorBtnEmit.Content = P2003ColorSelect.SelectedColorName;
            indicator1ColorBtnEmit.Background = P2003ColorSelect.SelectedColor;

	        // XPは、色の選択をしていなくてもSelectedColorの値が返ってくるため、点灯／消灯が未選択か確認する
	        if(indicator1LightingEmit.IsChecked == false && indicator1FlashingEmit.IsChecked == false)
	        {
		        // どちらも未選択（＝色を一度も選択したことがない）場合は点灯を選択状態にしておく
		        indicator1LightingEmit.IsChecked = true;
	        }

            this.SetLampLightingData();
        }

        private void indicator2ColorBtnEmit_Click(object sender, RoutedEventArgs e)
        {
            P2003ColorSelect p2003ColorSelect = new P2003ColorSelect();

	        P2003ColorSelect.SelectedColorName = indicator2ColorBtnEmit.Content.ToString();
	        P2003ColorSelect.SelectedColor = indicator2ColorBtnEmit.Background;

            ShowDialog(p2003ColorSelect);

            // ポップアップから受け取った値を設定する
            indicator2ColorBtnEmit.Content = P2003ColorSelect.SelectedColorName;
            indicator2ColorBtnEmit.Background = P2003ColorSelect.SelectedColor;

	        // XPは、色の選択をしていなくてもSelectedColorの値が返ってくるため、点灯／消灯が未選択か確認する
	        if(indicator2LightingEmit.IsChecked == false && indicator2FlashingEmit.IsChecked == false)
	        {
		        // どちらも未選択（＝色を一度も選択したことがない）場合は点灯を選択状態にしておく
		        indicator2LightingEmit.IsChecked = true;
	        }

            this.SetLampLightingData();

        }

        private void ossdOnColorBtnEmit_Click(object sender, RoutedEventArgs e)
        {
	        P2003ColorSelect p2003ColorSelect = new P2003ColorSelect();

	        P2003ColorSelect.SelectedColorName = ossdOnColorBtnEmit.Content.ToString();
	        P2003ColorSelect.SelectedColor = ossdOnColorBtnEmit.Background;

            // Configures the dialog instance for the OSSD-on lamp before it is shown.
            p2003ColorSelect.OssdOnColor();
	        ShowDialog(p2003ColorSelect);

            // ポップアップから受け取った値を設定する
            ossdOnColorBtnEmit.Content = P2003ColorSelect.SelectedColorName;
            ossdOnColorBtnEmit.Background = P2003ColorSelect.SelectedColor;

            // OSSD-on has no mode choice, so lighting is forced after every color pick.
            ossdOnLightingEmit.IsChecked = true;

            this.SetLampLightingData();
        }

        private void ossdOffColorBtnEmit_Click(object sender, RoutedEventArgs e)
        {
	        P2003ColorSelect p2003ColorSelect = new P2003ColorSelect();

	        P2003ColorSelect.SelectedColorName = ossdOffColorBtnEmit.Content.ToString();
	        P2003ColorSelect.SelectedColor = ossdOffColorBtnEmit.Background;

            // Configures the dialog instance for the OSSD-off lamp before it is shown.
            p2003ColorSelect.OssdOffColor();
	        ShowDialog(p2003ColorSelect);

            // ポップアップから受け取った値を設定する
            ossdOffColorBtnEmit.Content = P2003ColorSelect.SelectedColorName;
            ossdOffColorBtnEmit.Background = P2003ColorSelect.SelectedColor;
            ossdOffLightingEmit.IsChecked = true;

            this.SetLampLightingData();
        }

        private void interlockColorBtnEmit_Click(object sender, RoutedEventArgs e)
        {
	        P2003ColorSelect p2003ColorSelect = new P2003ColorSelect();

	        P2003ColorSelect.SelectedColorName = interlockColorBtnEmit.Content.ToString();
	        P2003ColorSelect.SelectedColor = interlockColorBtnEmit.Background;

            ShowDialog(p2003ColorSelect);

            // ポップアップから受け取った値を設定する
            interlockColorBtnEmit.Content = P2003ColorSelect.SelectedColorName;
            interlockColorBtnEmit.Background = P2003ColorSelect.SelectedColor;
            // Interlock is stored as lighting only, so that mode is forced.
            interlockLightingEmit.IsChecked = true;

            this.SetLampLightingData();

        }

        private void testColorBtnEmit_Click(object sender, RoutedEventArgs e)
        {
	        P2003ColorSelect p2003ColorSelect = new P2003ColorSelect();

	        P2003ColorSelect.SelectedColorName = testColorBtnEmit.Content.ToString();
	        P2003ColorSelect.SelectedColor = testColorBtnEmit.Background;

            ShowDialog(p2003ColorSelect);

            // ポップアップから受け取った値を設定する
            testColorBtnEmit.Content = P2003ColorSelect.SelectedColorName;
            testColorBtnEmit.Background = P2003ColorSelect.SelectedColor;
            testLightingEmit.IsChecked = true;

            this.SetLampLightingData();
        }

        private void lockoutColorBtnEmit_Click(object sender, RoutedEventArgs e)
        {
	        P2003ColorSelect p2003ColorSelect = new P2003ColorSelect();

	        P2003ColorSelect.SelectedColorName = lockoutColorBtnEmit.Content.ToString();
	        P2003ColorSelect.SelectedColor = lockoutColorBtnEmit.Background;

            // Configures the dialog instance for the lockout lamp before it is shown.
            p2003ColorSelect.LockoutColor();
	        ShowDialog(p2003ColorSelect);

            // ポップアップから受け取った値を設定する
            lockoutColorBtnEmit.Content = P2003ColorSelect.SelectedColorName;
            lockoutColorBtnEmit.Background = P2003ColorSelect.SelectedColor;
            // Lockout is stored as flashing only, so that mode is forced.
            lockoutFlashingEmit.IsChecked = true;

            this.SetLampLightingData();
        }

        private void mutingColorBtnEmit_Click(object sender, RoutedEventArgs e)
        {
	        P2003ColorSelect p2003ColorSelect = new P2003ColorSelect();

	        P2003ColorSelect.SelectedColorName = mutingColorBtnEmit.Content.ToString();
	        P2003ColorSelect.SelectedColor = mutingColorBtnEmit.Background;

            ShowDialog(p2003ColorSelect);

            // ポップアップから受け取った値を設定する
            mutingColorBtnEmit.Content = P2003ColorSelect.SelectedColorName;
            mutingColorBtnEmit.Background = P2003ColorSelect.SelectedColor;

	        // XPは、色の選択をしていなくてもSelectedColorの値が返ってくるため、点灯／消灯が未選択か確認する
	        if(mutingLightingEmit.IsChecked == false && mutingFlashingEmit.IsChecked == false)
	        {
		        // どちらも未選択（＝色を一度も選択したことがない）場合は点灯を選択状態にしておく
		        mutingLightingEmit.IsChecked = true;
	        }

            this.SetLampLightingData();
        }

        private void overrideColorBtnEmit_Click(object sender, RoutedEventArgs e)
        {
	        P2003ColorSelect p2003ColorSelect = new P2003ColorSelect();

	        P2003ColorSelect.SelectedColorName = overrideColorBtnEmit.Content.ToString();
	        P2003ColorSelect.SelectedColor = overrideColorBtnEmit.Background;

            ShowDialog(p2003ColorSelect);

            // ポップアップから受け取った値を設定する
            overrideColorBtnEmit.Content = P2003ColorSelect.SelectedColorName;
            overrideColorBtnEmit.Background = P2003ColorSelect.SelectedColor;

	        // XPは、色の選択をしていなくてもSelectedColorの値が返ってくるため、点灯／消灯が未選択か確認する
	        if(overrideLightingEmit.IsChecked == false && overrideFlashingEmit.IsChecked == false)
	        {
		        // どちらも未選択（＝色を一度も選択したことがない）場合は点灯を選択状態にしておく
		        overrideLightingEmit.IsChecked = true;
	        }

            this.SetLampLightingData();
        }
        #endregion

        #region 有無選択イベント
        /// <summary>
        /// The check state is not copied anywhere here; CreateLampData and the checks read it from
        /// the control when they need it.
        /// </summary>
        private void stateCheckEmit_Click(object sender, RoutedEventArgs e)
        {
            this.SetLampLightingData();
        }

        private void LightingEmit_Click(object sender, RoutedEventArgs e)
        {
	        this.SetLampLightingData();
        }
        #endregion

        #region OKボタン
        /// <summary>
        /// Stays on the page when validation fails; otherwise the backup data has been written and
        /// the home page is shown.
        /// </summary>
        private void btnOK_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (!this.SaveSettingData())
            {
                return;
            }

            ShowPage(new P0006Home());
        }
        #endregion

        #region Cancelボタン
        private void btnCancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Nothing is written on cancel. When the edits differ from the backup the user
            // confirms first, and No keeps the page open.
            if (this.IsPageModified)
            {
                MessageBoxExResult dialogResult = MessageBoxEx.Show(
                    Common.Properties.Resources.MM0000_02_00135, MessageBoxExButton.YesNo, MessageBoxExImage.Question);
                if (dialogResult == MessageBoxExResult.No)
                {
                    return;
                }
            }
            ShowPage(new P0006Home());
        }
        #endregion

        #region Initializeボタン
        private void btnInitialize_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            bool isAll = false;

            // The dialog's extra option, returned through isAll, decides whether every configured
            // channel or only the shown one is reset. No leaves everything unchanged.
            MessageBoxExResult messageBoxExResult = MessageBoxEx.Show(Common.Properties.Resources.MM2003_02_00020, MessageBoxExButton.YesNo, MessageBoxExImage.Question, Common.Properties.Resources.MM0000_02_00013, ref isAll);
            if (messageBoxExResult == MessageBoxExResult.No)
            {
                return;
            }

            // 各設定初期化
            if (isAll)
            {
	            int count = SettingDataXml.GetConfigInfo( SettingDataType.Backup ).Settings.Count;
	            for( int i = 0; i < count; ++i )
	            {
	                // Each channel gets the projector list of a new LampSetting, that is, whatever
	                // its constructor provides.
	                this.emitters[i] = new LampSetting().Projector;
	            }
            }
            else
            {
	            // ここから設定値の初期化開始
	            this.emitters[UiSettings.GetInstance().SelectedChanel] = new LampSetting().Projector;
            }
            // Reloads the controls from the shown channel's reset list. Unlike a channel switch,
            // no validation runs, because the on-screen edits are not kept.
            ChangeEmitterData(this.emitters[UiSettings.GetInstance().SelectedChanel]);

          
        }
        #endregion

        #region 全チャンネルにコピーボタン
        /// <summary>
        /// Copying is refused while the shown settings fail validation, so settings that fail the
        /// checks are never copied to other channels.
        /// </summary>
        private void btnCopyToAll_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (!ErrorCheck())
            {
                return;
            }
            CopyToAll();
        }
        #endregion
        #endregion
    }
}
