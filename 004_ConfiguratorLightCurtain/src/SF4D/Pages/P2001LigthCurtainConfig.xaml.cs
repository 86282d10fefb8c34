/*
 * Lets the user edit the light-curtain channel list: each channel's series, pitch type (F, H or
 * A), beam count and special option, with a running beam total checked against 256. On load, the
 * EDIT configuration is read once into a working copy (configInfo) and a snapshot (oldConfigInfo).
 * The snapshot drives three things: the "new" markers on the channel selector, the confirmation
 * dialogs shown before a saved channel is changed, and the reconciliation of per-channel muting,
 * blanking and lamp data on save. Each handler edits the selected channel's ConfigSetting, then
 * refreshes the selector markers, the radio buttons and the total label. OK saves and navigates;
 * cancel navigates without saving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Common.Xml.LightCurtain;

using Common.ReadOnlyXml.Config;
using Common.Windows;
using Common.Xml.Config;
using Common.Xml.Soft;

namespace SF4D.Pages
{
    /// <summary>
    /// 光軸間隔、種類サブ設定画面
    /// </summary>
    public partial class P2001LigthCurtainConfig : Page, IPage
    {
        /// <summary>
        /// Raised with the page to navigate to; the OK and cancel handlers call it directly.
        /// </summary>
        public event Action<Page> ShowPage;

        /// <summary>
        /// Working copy edited by every handler; it reaches SettingDataXml only through
        /// SaveSettingData.
        /// </summary>
        private ConfigInfo configInfo;
        /// <summary>
        /// Snapshot taken at first load and again after an EDIT save. It is compared with
        /// configInfo to decide which channels count as new and which need their dependent data
        /// reset or deleted. While it is empty, the page is treated as first-time registration.
        /// </summary>
        private ConfigInfo oldConfigInfo;
        /// <summary>
        /// Set after the first load so that later Loaded events keep the in-progress edits instead
        /// of rereading and recopying the configuration.
        /// </summary>
        private bool isSettingDataXmlLoaded = false;
        /// <summary>
        /// Button i shows BeamCountList[i] of the current model, so a list index and a button index
        /// are the same.
        /// </summary>
        private List<RadioButton> beamCountButtons;
        /// <summary>
        /// Keyed by the PitchType string, which is also each button's Tag, so a setting's PitchType
        /// selects its button directly.
        /// </summary>
        private Dictionary<String, RadioButton> typeSelectButtons;
        private Dictionary<String, ToolTip> typeSelectButtonsToolTips;

        public Page PageFrom { get; set; }
		/// <summary>
		/// Passes straight through to the mtrans transform, so assigning it rescales or places the
		/// page's content.
		/// </summary>
		public Matrix Mat
		{
			get
			{
				return this.mtrans.Matrix;
			}
			set
			{
				this.mtrans.Matrix = value;
			}
		}

		/// <summary>
		/// Reloads the EDIT configuration and compares it to the working copy with the ConfigInfo
		/// == operator, so the answer depends on how that type defines equality.
		/// </summary>
		public bool IsPageModified
		{
			get
			{
				return !(configInfo == SettingDataXml.GetConfigInfo(SettingDataType.EDIT));
			}
		}

		public P2001LigthCurtainConfig()
		{
			// この呼び出しはデザイナで必要です。
			InitializeComponent();

            // These three keys are the only pitch types the page can show; any other PitchType
            // makes the dictionary lookups in RebuildTypeButtons and ButtohTypeClick throw.
            typeSelectButtons = new Dictionary<string, RadioButton>();
            typeSelectButtons.Add("F", TypeFSelectButton);
            typeSelectButtons.Add("H", TypeHSelectButton);
            typeSelectButtons.Add("A", TypeASelectButton);

            // Order matters: position in this list is the index used by GetBeamCountIndexFrom and
            // RebuildBeamCountButtons.
            beamCountButtons = new List<RadioButton>();
            beamCountButtons.Add(BeamCountButton0);
            beamCountButtons.Add(BeamCountButton1);
            beamCountButtons.Add(BeamCountButton2);
            beamCountButtons.Add(BeamCountButton3);
            beamCountButtons.Add(BeamCountButton4);
            beamCountButtons.Add(BeamCountButton5);
            beamCountButtons.Add(BeamCountButton6);
            beamCountButtons.Add(BeamCountButton7);
            beamCountButtons.Add(BeamCountButton8);
            beamCountButtons.Add(BeamCountButton9);
            beamCountButtons.Add(BeamCountButton10);
            beamCountButtons.Add(BeamCountButton11);
            beamCountButtons.Add(BeamCountButton12);
            beamCountButtons.Add(BeamCountButton13);
            beamCountButtons.Add(BeamCountButton14);
            beamCountButtons.Add(BeamCountButton15);
            beamCountButtons.Add(BeamCountButton16);
            beamCountButtons.Add(BeamCountButton17);
            beamCountButtons.Add(BeamCountButton18);


            // Selector events are wired here, once per page instance, so they are not attached
            // again on each Loaded event.
            channelSelector.CanEdit = true;
            channelSelector.SelectedChannelChanged += new Action<int>(ChanelSelectBtnClick);
            channelSelector.AddChannelButtonClick += new Action(ButtonAddChClick);
            channelSelector.DeleteChannelButtonClick += new Action<int>(ButtonDeleteChClick);


            typeSelectButtonsToolTips = new Dictionary<string, ToolTip>();
            typeSelectButtonsToolTips.Add("F", new ToolTip { Content = Common.Properties.Resources.MM2001_01_00010 });
            typeSelectButtonsToolTips.Add("H", new ToolTip { Content = Common.Properties.Resources.MM2001_01_00020 });
            typeSelectButtonsToolTips.Add("A", new ToolTip { Content = Common.Properties.Resources.MM2001_01_00030 });

            // The same tooltip objects stay on the buttons for the page's lifetime.
            typeSelectButtons["F"].ToolTip = typeSelectButtonsToolTips["F"];
            typeSelectButtons["H"].ToolTip = typeSelectButtonsToolTips["H"];
            typeSelectButtons["A"].ToolTip = typeSelectButtonsToolTips["A"];

			// 初期化はロード時に行う
		}

		/// <summary>
		/// Returns false, and writes nothing, when the beam total exceeds 256. With an empty
		/// snapshot, the whole configuration is stored as NEW. Otherwise it is stored as EDIT, the
		/// dependent per-channel data is reconciled against the snapshot, and the snapshot is
		/// refreshed.
		/// </summary>
		public bool SaveSettingData()
		{
            // Validation also recolours the total label, so the user sees the red value behind the
            // warning.
            if (!UpdateTotalAxisLabel())
            {
                MessageBoxEx.Show(Common.Properties.Resources.MM2001_03_00010, 
                            MessageBoxExButton.OK, MessageBoxExImage.Warning);
                return false;
            }

            // 変更前が空の場合、新規登録とみなし、全体設定ファイルを保存する
            if (oldConfigInfo.Settings.Count == 0 )
            {
                // The snapshot is not refreshed on this path; ButtonOkClick relies on it staying
                // empty to choose the first-registration navigation.
                SettingDataXml.SetConfigInfo(configInfo, SettingDataType.NEW);
            }
            else
            {
                SettingDataXml.SetConfigInfo(configInfo, SettingDataType.EDIT);

                // Counts the channels deleted so far. Each deletion shifts later channels down by
                // one in the stored data, so later old indices must be reduced by it.
                int offset = 0;

                // 変更前に比べて使わなくなったCHのデータを削除する
                foreach (ConfigSetting oldSetting in oldConfigInfo.Settings)
                {
                    // An old channel whose ConfigId matches a new one that also compares equal is
                    // unchanged, and its muting, blanking and lamp data is kept.
                    var tmpSettings1 = from newSetting in configInfo.Settings
                                       where oldSetting.ConfigId == newSetting.ConfigId
                                       where oldSetting == newSetting
                                       select newSetting;

                    if (tmpSettings1.Count() > 0) // コピーしても、何もこと起２こらない
                    {
                        continue;
                    }

                    // Same ConfigId but a different value means the channel was edited, so its
                    // dependent data is reset rather than deleted.
                    var tmpSettings2 = from newSetting in configInfo.Settings
                                       where oldSetting.ConfigId == newSetting.ConfigId
                                       select newSetting;

                    if (tmpSettings2.Count() > 0) // もともと存在するCHなら、要求仕様通りにブランディング・ミューティングの
                    {                            //　データを初期化
                        // Position of this channel in the old list, moved down by earlier
                        // deletions. Example: old list A,B,C with B removed and C edited; B is
                        // deleted at index 1 (offset becomes 1), then C is reset at 2 − 1 = 1.
                        var index =
                           (from p in oldConfigInfo.Settings.Select((p, i) => new { Item = p, Index = i })
                            where p.Item.ConfigId == oldSetting.ConfigId
                            select p.Index).First() - offset;


                        SettingDataXml.InitializeMutingSetting(SettingDataType.EDIT, index);
                        SettingDataXml.InitializeBlankingSetting(SettingDataType.EDIT, index);
                        SettingDataXml.InitializeLampSetting(SettingDataType.EDIT, index);
                    }
                    else // 消えたCHは、ミューティング・ブランキングのデータを削除する
                    {
                        // A ConfigId missing from the new list means the channel was removed.
                        var index =
                           (from p in oldConfigInfo.Settings.Select((p, i) => new { Item = p, Index = i })
                            where p.Item.ConfigId == oldSetting.ConfigId
                            select p.Index).First();

                        // Post-increment: this channel is deleted at the current shifted index,
                        // then every later old channel shifts one further.
                        SettingDataXml.DeleteChData(index - offset++, SettingDataType.EDIT);

                    }
                }

                // A second pass initialises dependent data for channels whose ConfigId is absent
                // from the snapshot, at their index in the new list.
                foreach (ConfigSetting setting in configInfo.Settings)
                {
                    var tmpSettings = from oldSetting in oldConfigInfo.Settings
                                      where oldSetting.ConfigId == setting.ConfigId
                                      select oldSetting;

                    if (tmpSettings.Count() == 0) // 新しく追加されたCHはブランキングを初期化
                    {

                        var index =
                           (from p in configInfo.Settings.Select((p, i) => new { Item = p, Index = i })
                            where p.Item.ConfigId == setting.ConfigId
                            select p.Index).First();

                        SettingDataXml.InitializeMutingSetting(SettingDataType.EDIT, index);
                        SettingDataXml.InitializeBlankingSetting(SettingDataType.EDIT, index);
                        SettingDataXml.InitializeLampSetting(SettingDataType.EDIT, index);
                    }
                }

                // After this, later saves and UpdateNewIcon compare against what was just stored.
                oldConfigInfo = configInfo.Copy();
            }

            return true;
		}

        /// <summary>
        /// Marks a channel as new when the snapshot has no setting with the same ConfigId that also
        /// compares equal. An edited saved channel therefore shows as new, and the handlers skip
        /// their confirmation dialog for it.
        /// </summary>
        private void UpdateNewIcon()
        {
            foreach (ConfigSetting setting in configInfo.Settings)
            {
                var index = 
                    (from p in configInfo.Settings.Select((p, i) => new { Item = p, Index = i })
                    where p.Item.ConfigId == setting.ConfigId
                    select p.Index).First();

                // Both conditions must hold, so a matching ConfigId alone does not clear the mark.
                var tmpSettings = from oldSetting in oldConfigInfo.Settings
                                  where oldSetting.ConfigId == setting.ConfigId && oldSetting == setting
                                  select oldSetting;

                var settings = tmpSettings.ToList();

                if (settings.Count > 0)
                {
                    channelSelector.NewStatuses[index] = false;
                }
                else
                {
                    channelSelector.NewStatuses[index] = true;
                }

            }
        }

		/// <summary>
		/// Runs on every Loaded event. It sets up the series and special button areas, loads the
		/// configuration on the first call only, then restores the selected channel and refreshes
		/// every button group for it.
		/// </summary>
		private void Initialize()
		{
            
            //-------------------------------
            // 　シリーズ名設定エリア
            //-------------------------------

            // とりあえずいまのところはまったく使われていない
            SeriesSelectButton0.Visibility = Visibility.Visible;
            // Only series button 0 is used, and RebuildSeriesButtons always checks it.
            SeriesSelectButton1.Visibility = Visibility.Collapsed;
            SeriesSelectButton2.Visibility = Visibility.Collapsed;
            SeriesSelectButton3.Visibility = Visibility.Collapsed;
            SeriesSelectButton4.Visibility = Visibility.Collapsed;

            //-------------------------------
            // サブ設定エリア
            //-------------------------------

            List<SpSpec> spSpecList = SoftConfigXml.GetSpSpec();
            // Counts every radio button, including the one tagged 0. Radio button number i
            // therefore takes entry i − 1 of the special-spec list. Example: with two entries,
            // buttons 1 and 2 are shown and the later ones collapse.
            int i = 0;
            foreach (var v in WrapButtonSpecial.Children)
            {
                if (!(v is RadioButton))
                {
                    continue;
                }

                var b = v as RadioButton;
                if (Convert.ToInt32(b.Tag) == 0)
                {
                    b.Visibility = Visibility.Visible;
                }
                else
                {
                    // The button tagged 0 is the standard option and stays visible. The others
                    // receive the Special code as Tag and the text as Content, which
                    // RebuildSpecialButtons and ButtonSpecialClick then read.
                    if (i - 1 < spSpecList.Count)
                    {
                        b.Visibility = Visibility.Visible;
                        b.Tag = spSpecList[i - 1].Special;
                        b.Content = spSpecList[i - 1].Text;
                    }
                    else
                    {
                        b.Visibility = Visibility.Collapsed;
                    }
                }
                i++;
            }


            //-------------------------------
            // チャンネル設定エリア
            //-------------------------------
			if (!isSettingDataXmlLoaded)  // パラメタエディタから複数回(全解除/設定)遷移するごとに
			{                              // コピーが走るのを防ぐ（処理にとても時間かかる）
				// Loaded once per page instance; later loads keep configInfo as edited.
				configInfo = SettingDataXml.GetConfigInfo(SettingDataType.EDIT);

				// The snapshot is taken before the default channel is added, so with an empty
				// configuration it stays empty and marks the page as first registration.
				oldConfigInfo = configInfo.Copy();

				if (configInfo.Settings.Count == 0)
				{
					// 設定値のidx:0を作る
					configInfo.Settings.Add(CreateDefaultConfigSetting());

                    // 新規CH用ＵＩを更新
                    UpdateNewIcon();
				}

				// Also set when the configuration was empty, so the default channel is created
				// only once.
				isSettingDataXmlLoaded = true;
			}

            
			// これはLoadedSettingDataで、選択項目決めた後に行う必要がある
            channelSelector.SelectedChannel = UiSettings.GetInstance().SelectedChanel;
            
			// これもここに入れておかないと、Ch1の削除ボタンが表示される場合がある
            channelSelector.CanCh1Delete = IsCh1Delete(); 
            // Must come after the selected channel is set, because every rebuild reads
            // channelSelector.SelectedChannel.
            RebuildSeriesButtons();
        }

		/// <summary>
		/// Builds a channel as SF4D, pitch F, special "00", with the first beam count the model
		/// lists. FirstOrDefault yields 0 if that list is empty.
		/// </summary>
		private ConfigSetting CreateDefaultConfigSetting()
		{
			var temp = new ConfigSetting();
			temp.SeriesName = "SF4D";
			temp.PitchType = "F";
			temp.BeamCount = LightCurtainModelXml.GetLightCurtainModel(temp.SeriesName, temp.PitchType).BeamCountList.FirstOrDefault();
			temp.Special = "00";

			return temp;
		}

		/// <summary>
		/// Sums BeamCount over non-null settings and shows it against 256. Example: three channels
		/// of 96 beams give 288, so the label turns red and false is returned. Most callers ignore
		/// the result and use only the label update; SaveSettingData uses it to refuse saving.
		/// </summary>
		private bool UpdateTotalAxisLabel()
		{
			int sum = 0;

			foreach (ConfigSetting setting in this.configInfo.Settings)
			{
				if (setting != null)
				{
					sum += setting.BeamCount;
				}
			}
			LabelDetailTotalAxis.Text = string.Format(Common.Properties.Resources.CM2001_00_00020, sum, 256);
			if (256 < sum)
			{
				LabelDetailTotalAxis.Foreground = new SolidColorBrush(Colors.Red);

                return false;
			}
			else
			{
				LabelDetailTotalAxis.Foreground = new SolidColorBrush(Colors.White);

                return true;
			}
		}

        /// <summary>
        /// Refreshes all button groups for the selected channel; the type rebuild also rebuilds the
        /// beam-count buttons.
        /// </summary>
        private void RebuildSeriesButtons()
        {
            // とりあえずいまのところはまったく使われていない
            SeriesSelectButton0.IsChecked = true;

            RebuildSpecialButtons();
            RebuildTypeButtons();
        }

        /// <summary>
        /// リボンを再構築する
        /// </summary>
        private void RebuildTypeButtons()
        {
            // Checks the button whose key equals the channel's PitchType, so that value must be
            // one of the dictionary's keys.
            typeSelectButtons[configInfo.Settings[channelSelector.SelectedChannel].PitchType].IsChecked = true;

            RebuildBeamCountButtons();
        } 

        /// <summary>
        ///  光軸数ボタンを再構築する
        /// </summary>
        private void RebuildBeamCountButtons()
        {
            //まずはグレーアウトさせる
            foreach (RadioButton rb in this.beamCountButtons)
			{
                // Collapsing first hides leftover buttons when the new model lists fewer beam
                // counts than the previous one.
                rb.Visibility = Visibility.Collapsed;
            }


            //該当のインスタンスを抽出
            LightCurtainModel lightCurtainModel = LightCurtainModelXml.GetLightCurtainModel(
                    this.configInfo.Settings[this.channelSelector.SelectedChannel].SeriesName, 
                    this.configInfo.Settings[this.channelSelector.SelectedChannel].PitchType);

            //ボタンの名前と表示を変更
            for (int i = 0; i < lightCurtainModel.BeamCountList.Count; i++)
            {
                // Button text is the beam count itself; later handlers parse it back from Content.
                this.beamCountButtons[i].Content = lightCurtainModel.BeamCountList[i].ToString();
                this.beamCountButtons[i].Visibility = Visibility.Visible;

            }

            // 光軸数の許容数を超えていたら、選択可能な最大値に更新する（で、見た目上も更新する）
            int checkedIdx = GetBeamCountIndexFrom(this.configInfo.Settings[this.channelSelector.SelectedChannel].BeamCount);
            // When the stored count is not among the visible buttons, GetBeamCountIndexFrom
            // returns 0, so the channel's count is overwritten with the first listed value. This
            // is how a count is brought back into range after a pitch change.
            this.configInfo.Settings[this.channelSelector.SelectedChannel].BeamCount = int.Parse(beamCountButtons[checkedIdx].Content.ToString());
            
			this.beamCountButtons[checkedIdx].IsChecked = true;
            
			// 制限を超えた場合にX軸数の再計算を行う
            UpdateTotalAxisLabel();

            channelSelector.ConfigSettings = configInfo.Settings; // size表示更新用
        }

        /// <summary>
        /// Checks the special button whose Tag string equals the channel's Special code;
        /// non-RadioButton children give null and are skipped.
        /// </summary>
        private void RebuildSpecialButtons()
        {
            // 選択中CHの特殊仕様のボタンを選択状態にする
            foreach (var v in WrapButtonSpecial.Children)
            {
                var b = v as RadioButton;
                if (b != null && b.Tag.ToString() == configInfo.Settings[channelSelector.SelectedChannel].Special)
                {
                    b.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// 光軸数ボタンの配列にインデックス番号
        /// </summary>
        /// <param name="beamCount"></param>
        /// <returns></returns>
        private int GetBeamCountIndexFrom(int beamCount)
        {
            // Only visible buttons may match, so stale Content on collapsed buttons cannot be
            // chosen.
            for (int idx = 0; idx < this.beamCountButtons.Count; idx++)
            {
                if (Convert.ToInt32(this.beamCountButtons[idx].Content) == beamCount && (this.beamCountButtons[idx].Visibility == Visibility.Visible))
                {
                    return idx;
                }
            }
            // Index 0 is the fallback when no visible button matches; RebuildBeamCountButtons uses
            // this to reset an out-of-range count.
            return 0;
        }

        private int GetBeamCountFrom(int beamCountIndex)
        {
            if (beamCountIndex > beamCountButtons.Count)
            {
                return Convert.ToInt32(this.beamCountButtons[beamCountIndex].Content);
            }
            return int.Parse(beamCountButtons[0].Content.ToString());
        }

        /// <summary>
        /// CH1を削除できるか判定する
        /// </summary>
        /// <returns></returns>
        private bool IsCh1Delete()
        {
            // The delete button for channel 1 is allowed only while at least two channels exist,
            // so the last channel cannot be removed.
            if (this.configInfo.Settings.Count >= 2)
            {
                return true;
            }
            return false;
        }

		// ロード時
		private void Page_Loaded(object sender, System.Windows.RoutedEventArgs e)
		{
			// The window's current matrix is applied before Initialize so the page is laid out at
			// the shared scale.
			Mat = MainWindow.Matrix;

			Initialize();
            ButtonOk.Focus();
        }

		// 離れるとき
		private void Page_Unloaded(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        /// <summary>
        /// ChAdd
        /// </summary>
        private void ButtonAddChClick()
        {
            // The new channel is added only to configInfo; dependent data for it is created when
            // SaveSettingData finds its ConfigId missing from the snapshot.
            configInfo.Settings.Add(CreateDefaultConfigSetting());
            // Selecting the new last channel first means the rebuilds below show its defaults.
            channelSelector.SelectedChannel = configInfo.Settings.Count - 1;     // 追加したCHを選択状態にする
            channelSelector.ConfigSettings = configInfo.Settings;

            // 存在チェック処理を置くために、こっちに来た
            UpdateNewIcon();

			// CH1の削除が可能か判定する
            channelSelector.CanCh1Delete = IsCh1Delete();

            // ＳＰ仕…の設定を行う
            RebuildSeriesButtons();
        }

        /// <summary>
        /// ChDelete
        /// </summary>
        /// <param name="ch"></param>
        private void ButtonDeleteChClick(int ch)
        {
            #region
            // 選択中のCHへの設定値を削除して、先頭のCHに切り替える
            // 保存済みのCHの場合は削除確認ダイアログを表示する

            if (!channelSelector.NewStatuses[ch])
            {
                // Confirmation is asked only for channels not marked new, and the message shows
                // the one-based channel number and the part number. Example: ch 2 is shown as
                // channel 3.
                MessageBoxExResult result = MessageBoxEx.Show(string.Format(Common.Properties.Resources.MM2001_02_00020, ch + 1, configInfo.Settings[ch].PartNo), MessageBoxExButton.YesNo, MessageBoxExImage.Question);
                if (result == MessageBoxExResult.No)
                {
                    return;
                }
            }
            #endregion

			// 削除
            configInfo.Settings.RemoveAt(ch);

			// 先頭のＣＨを選択
            channelSelector.SelectedChannel = 0;
            // Kept in step with the selector so a later Initialize restores channel 0 rather than
            // an index that may no longer exist.
            UiSettings.GetInstance().SelectedChanel = 0;

			// 再構築
            UpdateNewIcon();

			// 再描画
            channelSelector.CanCh1Delete = IsCh1Delete();
            
            // Rebuilds for channel 0, which always exists because a channel can be deleted only
            // while two or more remain.
            RebuildSeriesButtons();
        }

        /// <summary>
        /// Rebuilds the buttons, then sets the selector to ch and remembers ch in UiSettings so
        /// that Initialize restores it on the next load.
        /// </summary>
        private void ChanelSelectBtnClick(int ch)
        {
            RebuildSeriesButtons();
            channelSelector.SelectedChannel = ch;

			// シリアライズしたときにも選択されたCHとして正しく表示するように
            UiSettings.GetInstance().SelectedChanel = ch;
        }

        private void ButtonSeriesClick(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        /// <summary>
        /// ボタン種類クリック
        /// PitchType(ピッチ：F、戸当り：H、電流出力アルミ：A)
        /// </summary>
        /// <param name="sender">対象オブジェクト</param>
        /// <param name="e">イベント</param>
        private void ButtohTypeClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // The Tag holds the pitch type key, the same string the typeSelectButtons dictionary
            // uses.
            string selectPitchType = (sender as RadioButton).Tag.ToString();

            // 選択済みの場合は何もしないで終了
            if (selectPitchType == this.configInfo.Settings[this.channelSelector.SelectedChannel].PitchType)
            {
                return;
            }

            // 保存するかどうか確認 MM2001_02_00010
            if (!this.channelSelector.NewStatuses[this.channelSelector.SelectedChannel])
            {
                // Changing a channel not marked new asks for confirmation; on No, the previous
                // type's button is checked again so the UI matches the unchanged setting.
                MessageBoxExResult result = MessageBoxEx.Show(Common.Properties.Resources.MM2001_02_00010, MessageBoxExButton.YesNo, MessageBoxExImage.Question);
                if (result == MessageBoxExResult.No)
                {
                    // 元に戻す
                    this.typeSelectButtons[this.configInfo.Settings[this.channelSelector.SelectedChannel].PitchType].IsChecked = true;
                    return;
                }
            }

            //選択した状態を保存
            this.configInfo.Settings[this.channelSelector.SelectedChannel].PitchType = selectPitchType;

            // 光軸数を先頭の値に設定
            this.configInfo.Settings[this.channelSelector.SelectedChannel].BeamCount = 
                LightCurtainModelXml.GetLightCurtainModel(
                this.configInfo.Settings[this.channelSelector.SelectedChannel].SeriesName,
                selectPitchType).BeamCountList.FirstOrDefault();

            // The beam count was reset to the new model's first value above, so the rebuild below
            // checks that button and refreshes the total.
            UpdateNewIcon();
            // 光軸数ボタンを再構築する
            RebuildBeamCountButtons();
        }

        /// <summary>
        /// 光軸数ボタンクリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonBeamCountClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // 保存するかどうか確認 MM2001_02_00010
            if (!this.channelSelector.NewStatuses[this.channelSelector.SelectedChannel])
            {
                // On No, the button for the stored count is checked again, undoing the radio
                // change the click already made.
                MessageBoxExResult result = MessageBoxEx.Show(Common.Properties.Resources.MM2001_02_00010, MessageBoxExButton.YesNo, MessageBoxExImage.Question);
                if (result == MessageBoxExResult.No)
                {
					// 元に戻す
					int checkedIdx = GetBeamCountIndexFrom(this.configInfo.Settings[this.channelSelector.SelectedChannel].BeamCount);
					this.beamCountButtons[checkedIdx].IsChecked = true;

                    return;
                }
            }

            RadioButton beamCountRadioButton = sender as RadioButton;
            // The count is parsed from the button text, which RebuildBeamCountButtons filled from
            // the model's list.
            this.configInfo.Settings[this.channelSelector.SelectedChannel].BeamCount = int.Parse(beamCountRadioButton.Content.ToString());

			UpdateNewIcon();

            beamCountRadioButton.IsChecked = true;

            this.channelSelector.ConfigSettings = this.configInfo.Settings;

            // 光軸数を合計を更新
            this.UpdateTotalAxisLabel();
        }


        /// <summary>
        /// 特殊機能設定
        /// special(特殊機能(通常は00))
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonSpecialClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // Unlike the type and beam-count handlers, this applies the Tag's special code without
            // a confirmation dialog.
            this.configInfo.Settings[this.channelSelector.SelectedChannel].Special = (sender as RadioButton).Tag.ToString();
            UpdateNewIcon();
            this.channelSelector.ConfigSettings = this.configInfo.Settings;
        }

        /// <summary>
        /// 全ＣＨに適用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonAllCopyClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // 保存するかどうか確認 MM2001_02_00010
            bool someoneCalled = false;
            // One dialog covers all channels: it is shown if any channel is not marked new.
            for (int chIndex = 0; chIndex < configInfo.Settings.Count; chIndex++)
            {
                if (!this.channelSelector.NewStatuses[chIndex])
                {
                    someoneCalled = true;
                }
            }

            if (someoneCalled)
            {
                MessageBoxExResult result = MessageBoxEx.Show(Common.Properties.Resources.MM2001_02_00015, MessageBoxExButton.YesNo, MessageBoxExImage.Question);
                if (result == MessageBoxExResult.No)
                {
                    return;
                }
            }

            // Copies series, pitch, beam count and special from the selected channel to every
            // channel, itself included. Example: three channels copying 100 beams give 300, which
            // turns the total red, and saving will then be refused.
            for (int chIndex = 0; chIndex < configInfo.Settings.Count; chIndex++)
            {
                this.configInfo.Settings[chIndex].SeriesName = this.configInfo.Settings[this.channelSelector.SelectedChannel].SeriesName;
                this.configInfo.Settings[chIndex].PitchType = this.configInfo.Settings[this.channelSelector.SelectedChannel].PitchType;
                this.configInfo.Settings[chIndex].BeamCount = this.configInfo.Settings[this.channelSelector.SelectedChannel].BeamCount;
                this.configInfo.Settings[chIndex].Special =this.configInfo.Settings[this.channelSelector.SelectedChannel].Special;

            }

            // Every channel may have changed, so the selector, the new markers and the total are
            // all refreshed.
            this.channelSelector.ConfigSettings = this.configInfo.Settings;
            UpdateNewIcon();

            // 光軸数を合計を更新
            this.UpdateTotalAxisLabel();

        }

        /// <summary>
        /// 戻るボタンクリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonOkClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // A failed save means the beam total is over 256; the page stays open with the warning
            // shown.
            if (!SaveSettingData())
            {
                return; // 光軸数効オーバー時の特殊処理
            }

            // Still empty after a successful save means the configuration was stored as NEW,
            // because only the EDIT branch refreshes the snapshot.
            if (oldConfigInfo.Settings.Count == 0)
            {
                // setting値が無い場合は、Ch1を初期値で作るので
                UiSettings.GetInstance().SelectedChanel = 0;

                // 設定済みリボンがグレーになるのを防ぐため
                P2002IOLine p2002 = new P2002IOLine();
                // The I/O line page gets this page as PageFrom so it can navigate back here.
                p2002.PageFrom = this;
                ShowPage(p2002);
            }
            else
            {
                ShowPage(new P0006Home());
            }
        }

        /// <summary>
        /// 「取消」ボタンクリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonCancelClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // Cancel discards configInfo without writing it; the dialog appears only when it
            // differs from the stored EDIT configuration.
            if (IsPageModified)
            {
                MessageBoxExResult result = MessageBoxEx.Show(Common.Properties.Resources.MM0000_02_00135, MessageBoxExButton.YesNo, MessageBoxExImage.Question);
                if (result == MessageBoxExResult.No)
                {
                    return;
                }
            }
            
			// An empty snapshot means nothing has been registered yet, so there is no earlier page
			// to go back to and the start page is shown.
			if (oldConfigInfo.Settings.Count == 0)  // 新規追加からスタートページに
			{
                ShowPage(new P0005Start());
			}
			else
			{
                ShowPage(PageFrom);
			}
        }
    }
}
