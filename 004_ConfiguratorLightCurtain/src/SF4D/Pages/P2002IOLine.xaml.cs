/*
 * Lets the user pick the cable used by the light curtain and shows that cable's wiring for the
 * projector and receiver sides. The group combo box fills a list of radio buttons, one per cable
 * in the chosen group. Checking a button stores the cable in selectedCable and redraws both sides
 * plus the description. CreateCableInfo turns selectedCable and the two auxiliary combo boxes into
 * a CableInfo. That value is compared with the stored setting to detect changes and, after
 * CheckUpdate passes, written back through SettingDataXml. On load the page restores its state
 * either from the stored setting or from its own controls.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Common;
using Common.Util;
using Common.Windows;
using Common.Xml.Cable;
using Common.Xml.LightCurtain;

namespace SF4D.Pages
{
    /// <summary>
    /// P2002IOLine.xaml の相互作用ロジック
    /// </summary>
    public partial class P2002IOLine : Page, IPage
    {
        /// <summary>
        /// Maps the three output polarity values handled here to display strings;
        /// ViewProjectorSetting and ViewReceiverSetting both read it, and any other polarity value
        /// shows as a blank label.
        /// </summary>
        Dictionary<CableSetting.OutputPolaritySet, string> m_PolarityDic = new Dictionary<CableSetting.OutputPolaritySet, string>();
        /// <summary>
        /// Cable whose details are on screen; null until a cable button is checked. CreateCableInfo
        /// and CheckUpdate both rely on it, so a null here means "no cable chosen".
        /// </summary>
        CableSetting selectedCable;

        public P2002IOLine()
        {
            m_PolarityDic.Add(CableSetting.OutputPolaritySet.None, Common.Properties.Resources.CM4001_00_00520);
            m_PolarityDic.Add(CableSetting.OutputPolaritySet.Off, Common.Properties.Resources.CM4001_00_00530);
            m_PolarityDic.Add(CableSetting.OutputPolaritySet.Both, Common.Properties.Resources.CM4001_00_00540);

            InitializeComponent();

            // Each CableGroup is wrapped in a ComboBoxItem as its Content;
            // ComboBox_SelectionChanged reads the group back from that Content, and SetCombobox
            // selects by the group's position in CableSettingXml.CableGroups, so both rely on the
            // items keeping that order.
            ObservableCollection<ComboBoxItem> items = new ObservableCollection<ComboBoxItem>();
            foreach (var group in CableSettingXml.CableGroups)
            {
                var item = new ComboBoxItem();
                item.Content = group;
                items.Add(item);
            }
            comboboxUsedCable.ItemsSource = items;
        }

        #region IPage メンバ

        public event Action<Page> ShowPage;

        public Page PageFrom { get; set; }

        /// <summary>
        /// Passes straight through to the mtrans transform's matrix; Page_Loaded copies the main
        /// window's matrix here so the page is transformed the same way.
        /// </summary>
        public Matrix Mat
        {
            get
            {
                return mtrans.Matrix;
            }
            set
            {
                mtrans.Matrix = value;
            }
        }

        /// <summary>
        /// The page counts as modified when the stored cable info differs from the info built from
        /// the current controls; btnCancel_Click uses this to decide whether to ask before leaving.
        /// </summary>
        public bool IsPageModified
        {
            get
            {
                // ページの変更有無を取得
                return SettingDataXml.GetCableInfo(SettingDataType.LightCurtain) != CreateCableInfo();
            }
        }

        /// <summary>
        /// Validation runs first, so nothing is written when no cable is chosen or an auxiliary
        /// list has entries but no selection.
        /// </summary>
        public bool SaveSettingData()
        {
            if (!CheckUpdate())
            {
                return false;
            }

            // ページの情報を設定XMLに保存
            SettingDataXml.SetCableInfo(CreateCableInfo(), SettingDataType.LightCurtain);

            return true;
        }

        #endregion

        /// <summary>
        /// With no cable chosen this returns a new CableInfo with nothing set, which Page_Loaded
        /// treats like a stored CableId of 0 and shows the empty page.
        /// </summary>
        private CableInfo CreateCableInfo()
        {
            CableInfo info = new CableInfo();
            if (selectedCable == null)
            {
                return info;
            }
            info.CableId = selectedCable.No;
            // An empty auxiliary combo box (cable without an auxiliary wire) stores 0 as the
            // auxiliary id instead of a selection.
            if (cmbProjectorAuxiliaryInput.SelectedItem != null)
            {
                info.ProjectorAuxId = ((AuxOutput)cmbProjectorAuxiliaryInput.SelectedItem).No;
            }
            else
            {
                info.ProjectorAuxId = 0;
            }

            if (cmbReceiverAuxiliaryInput.SelectedItem != null)
            {
                info.ReceiverAuxId = ((AuxOutput)cmbReceiverAuxiliaryInput.SelectedItem).No;
            }
            else
            {
                info.ReceiverAuxId = 0;
            }

            return info;
        }

        /// <summary>
        /// ケーブル設定情報を画面に表示します。
        /// </summary>
        /// <param name="cable"></param>
        private void ViewCableDescription(CableSetting cable)
        {
            // Only the side named by cable.Synchro is shown at full opacity; the other side is
            // dimmed to 0.4.
            if (cable.Synchro == CableSetting.Side.Projector)
            {
                gridProjectorSynchro.Opacity = 1.0;
                gridReceiverSynchro.Opacity = 0.4;
            }
            else
            {
                gridProjectorSynchro.Opacity = 0.4;
                gridReceiverSynchro.Opacity = 1.0;
            }
            textDescription.Text = cable.Description;
        }

        /// <summary>
        /// 受光器側情報を画面に表示します。
        /// </summary>
        /// <param name="cable"></param>
        private void ViewReceiverSetting(CableSetting cable)
        {
            // 受光出力極性
            lblReceiverPolarity.Text = string.Empty;
            // Both sides show the same cable.Polarity; a value missing from m_PolarityDic leaves
            // the label blank.
            if (m_PolarityDic.ContainsKey(cable.Polarity))
            {
                lblReceiverPolarity.Text = m_PolarityDic[cable.Polarity];
            }

            // 受光器ケーブル線数
            lblReceiverCore.Text = cable.ReceiverCableCoreNum.ToString();
            // Only 5, 8 and 12 cores have a wiring diagram; for example, 8 shows only
            // imgReceiver8, and any other count hides all three images.
            switch (cable.ReceiverCableCoreNum)
            {
                case 5:
                    imgReceiver5.Visibility = System.Windows.Visibility.Visible;
                    imgReceiver8.Visibility = System.Windows.Visibility.Collapsed;
                    imgReceiver12.Visibility = System.Windows.Visibility.Collapsed;
                    break;
                case 8:
                    imgReceiver5.Visibility = System.Windows.Visibility.Collapsed;
                    imgReceiver8.Visibility = System.Windows.Visibility.Visible;
                    imgReceiver12.Visibility = System.Windows.Visibility.Collapsed;
                    break;
                case 12:
                    imgReceiver5.Visibility = System.Windows.Visibility.Collapsed;
                    imgReceiver8.Visibility = System.Windows.Visibility.Collapsed;
                    imgReceiver12.Visibility = System.Windows.Visibility.Visible;
                    break;
                default:
                    imgReceiver5.Visibility = System.Windows.Visibility.Collapsed;
                    imgReceiver8.Visibility = System.Windows.Visibility.Collapsed;
                    imgReceiver12.Visibility = System.Windows.Visibility.Collapsed;
                    break;
            }
            // Wires whose FunctionVisible is false are left out of the grid by CreateGridData.
            dataGridReceiverList.ItemsSource = CreateGridData(cable.ReceiverWireSettings);

            // 受光器補助信号出力切替
            // 補助線のないケーブルの場合は、項目を非選択にする
            cmbReceiverAuxiliaryInput.Items.Clear();
            // The list is rebuilt from the cable, so any earlier auxiliary choice is lost;
            // Page_Loaded restores the stored choice only after this runs.
            foreach (AuxOutput aux in cable.ReceiverAuxOutputs)
            {
                cmbReceiverAuxiliaryInput.Items.Add(aux);
            }
            // With no auxiliary outputs the box is disabled and nothing is selected, which
            // CheckUpdate accepts; otherwise the first entry is preselected.
            if (cmbReceiverAuxiliaryInput.Items.Count == 0)
            {
                cmbReceiverAuxiliaryInput.IsEnabled = false;
            }
            else
            {
                cmbReceiverAuxiliaryInput.IsEnabled = true;
                cmbReceiverAuxiliaryInput.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// 投光器側情報を画面に表示します。
        /// </summary>
        /// <param name="cable"></param>
        private void ViewProjectorSetting(CableSetting cable)
        {
            // 投光出力極性
            lblProjectorPolarity.Text = string.Empty;
            if (m_PolarityDic.ContainsKey(cable.Polarity))
            {
                lblProjectorPolarity.Text = m_PolarityDic[cable.Polarity];
            }

            // 投光器ケーブル線数
            lblProjectorCore.Text = cable.ProjectorCableCoreNum.ToString();
            // いったん全部非表示にする
            imgProjector5.Visibility = System.Windows.Visibility.Collapsed;
            imgProjector8.Visibility = System.Windows.Visibility.Collapsed;
            imgProjector12.Visibility = System.Windows.Visibility.Collapsed;

            // Same mapping as on the receiver side: 5, 8 or 12 cores show the matching diagram,
            // and any other count leaves all three hidden.
            switch (cable.ProjectorCableCoreNum)
            {
                case 5:
                    imgProjector5.Visibility = System.Windows.Visibility.Visible;
                    imgProjector8.Visibility = System.Windows.Visibility.Collapsed;
                    imgProjector12.Visibility = System.Windows.Visibility.Collapsed;
                    break;
                case 8:
                    imgProjector5.Visibility = System.Windows.Visibility.Collapsed;
                    imgProjector8.Visibility = System.Windows.Visibility.Visible;
                    imgProjector12.Visibility = System.Windows.Visibility.Collapsed;
                    break;
                case 12:
                    imgProjector5.Visibility = System.Windows.Visibility.Collapsed;
                    imgProjector8.Visibility = System.Windows.Visibility.Collapsed;
                    imgProjector12.Visibility = System.Windows.Visibility.Visible;
                    break;
                default:
                    imgProjector5.Visibility = System.Windows.Visibility.Collapsed;
                    imgProjector8.Visibility = System.Windows.Visibility.Collapsed;
                    imgProjector12.Visibility = System.Windows.Visibility.Collapsed;
                    break;
            }

            dataGridProjectorList.ItemsSource = CreateGridData(cable.ProjectorWireSettings);

            // 投光器補助入力信号切替
            // 補助線のないケーブルの場合は、項目を非選択にする
            cmbProjectorAuxiliaryInput.Items.Clear();
            // Same rules as the receiver side: the list is rebuilt, the box is disabled when
            // empty, and index 0 is selected otherwise.
            foreach (AuxOutput aux in cable.ProjectorAuxOutputs)
            {
                cmbProjectorAuxiliaryInput.Items.Add(aux);
            }
            if (cmbProjectorAuxiliaryInput.Items.Count == 0)
            {
                cmbProjectorAuxiliaryInput.IsEnabled = false;
            }
            else
            {
                cmbProjectorAuxiliaryInput.IsEnabled = true;
                cmbProjectorAuxiliaryInput.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// ケーブル情報を画面に表示します。
        /// </summary>
        /// <param name="cable"></param>
        private void ShowCableInfo(CableSetting cable)
        {
            gridNotSelectMessage.Visibility = Visibility.Collapsed;
            // Both auxiliary boxes are enabled here and then disabled again by the View methods if
            // the cable has no auxiliary outputs, so these lines must stay before those calls.
            cmbProjectorAuxiliaryInput.IsEnabled = true;
            cmbReceiverAuxiliaryInput.IsEnabled = true;

            // 選択されているケーブル情報を保持
            selectedCable = cable;

            // selectedCable is set before these calls, so CreateCableInfo sees the new cable as
            // soon as the aux boxes change.
            ViewProjectorSetting(selectedCable);
            ViewReceiverSetting(selectedCable);
            ViewCableDescription(selectedCable);
        }

        /// <summary>
        /// ケーブル情報を画面から削除します。
        /// </summary>
        private void ClearCableInfo()
        {
            // Brings the page back to its no-cable state: the prompt is shown, the auxiliary boxes
            // are emptied and disabled, and both synchro panels are dimmed.
            gridNotSelectMessage.Visibility = Visibility.Visible;
            cmbProjectorAuxiliaryInput.IsEnabled = false;
            cmbReceiverAuxiliaryInput.IsEnabled = false;

            // 投光器側設定の削除
            // 極性
            lblProjectorPolarity.Text = string.Empty;
            // ケーブル線数
            lblProjectorCore.Text = string.Empty;
            // 補助信号出力設定
            cmbProjectorAuxiliaryInput.Items.Clear();
            // ケーブル線図
            imgProjector12.Visibility = System.Windows.Visibility.Collapsed;
            imgProjector8.Visibility = System.Windows.Visibility.Collapsed;
            imgProjector5.Visibility = System.Windows.Visibility.Collapsed;
            // ケーブル一覧
            dataGridProjectorList.ItemsSource = null;

            // 受光器側設定の削除
            // 極性
            lblReceiverPolarity.Text = string.Empty;
            // ケーブル線数
            lblReceiverCore.Text = string.Empty;
            // 補助信号出力設定
            cmbReceiverAuxiliaryInput.Items.Clear();
            // ケーブル線図
            imgReceiver12.Visibility = System.Windows.Visibility.Collapsed;
            imgReceiver8.Visibility = System.Windows.Visibility.Collapsed;
            imgReceiver5.Visibility = System.Windows.Visibility.Collapsed;
            // ケーブル一覧
            dataGridReceiverList.ItemsSource = null;
            textDescription.Text = string.Empty;
            gridProjectorSynchro.Opacity = 0.4;
            gridReceiverSynchro.Opacity = 0.4;
        }

        /// <summary>
        /// Rebuilds the group selection and cable buttons around a given cable, checking that
        /// cable's button; Page_Loaded uses it to restore a stored choice.
        /// </summary>
        private void SetCombobox(CableSetting cable)
        {
            // ビューからOVS表ケーブル選択ボタンをクリアする。
            lstViewCable.ItemsSource = null;

            // 設定ケーブルが含まれているボタングループを取得
            CableGroup group = null;
            // The break leaves only the inner loop, so when a cable id appears in several groups,
            // the last matching group in the list is used.
            foreach (var theGroup in CableSettingXml.CableGroups)
            {
                foreach (var cableId in theGroup.CableIds)
                {
                    if (cableId == cable.No)
                    {
                        group = theGroup;
                        break;
                    }
                }
            }
            // ビューにボタングループを設定する
            comboboxUsedCable.SelectedIndex = CableSettingXml.CableGroups.IndexOf(group);

            // OVS表ケーブル選択ボタンを作成
            var radioButtonList = new ObservableCollection<RadioButton>();
            // Buttons follow the group's CableIds order, and each id is looked up in
            // CableSettingXml.CableSettings; an id with no matching setting adds no button.
            foreach (var cableId in group.CableIds)
            {
                foreach (var theCable in CableSettingXml.CableSettings)
                {
                    if (theCable.No == cableId)
                    {
                        RadioButton button = new RadioButton();
                        button.DataContext = theCable;
                        button.Content = theCable.Name;
                        button.Checked += cableSelectButton_Checked;
                        button.GroupName = "cableSelect";
                        // Only the button for the given cable starts checked; all buttons share
                        // the group name "cableSelect", so checking another one unchecks it.
                        if (theCable.No == cable.No)
                        {
                            button.IsChecked = true;
                        }
                        radioButtonList.Add(button);
                    }
                }
            }
            // An empty button list leaves ItemsSource null, as cleared at the start.
            if (radioButtonList.Count > 0)
            {
                lstViewCable.ItemsSource = radioButtonList;
            }
        }

        /// <summary>
        /// One row of a wire grid: the two colors drawn for the wire, its pin number, color name
        /// and function text.
        /// </summary>
        private class CablePinData
        {
            public Color LeftColor { get; set; }
            public Color RightColor { get; set; }
            public string PinNo { get; set; }
            public string ColorName { get; set; }
            public string FunctionName { get; set; }
        }

        /// <summary>
        /// Builds the grid rows from a side's wire settings, in order, keeping only wires marked
        /// FunctionVisible.
        /// </summary>
        private List<CablePinData> CreateGridData(List<WireSetting> wireSettings)
        {
            List<CablePinData> cablePinDataList = new List<CablePinData>();
            foreach (var wireSetting in wireSettings)
            {
                if (!wireSetting.FunctionVisible)
                {
                    continue;
                }

                CablePinData cablePinData = new CablePinData();
                // Color1 and Color2 must be strings WPF's ColorConverter can parse, such as a
                // named color or a #RRGGBB value.
                cablePinData.LeftColor = (Color)ColorConverter.ConvertFromString(wireSetting.Color1);
                cablePinData.RightColor = (Color)ColorConverter.ConvertFromString(wireSetting.Color2);
                cablePinData.PinNo = wireSetting.PinNo;
                cablePinData.ColorName = wireSetting.ColorName;
                cablePinData.FunctionName = wireSetting.FunctionName;
                cablePinDataList.Add(cablePinData);
            }
            return cablePinDataList;
        }

        /// <summary>
        /// ページの情報にエラーが含まれているかを確認します。
        /// </summary>
        private bool CheckUpdate()
        {
            // Missing cable blocks saving with a warning; for an auxiliary box, only "has entries
            // but none selected" blocks it, while an empty box passes.
            if (selectedCable == null)
            {
                MessageBoxEx.Show(Common.Properties.Resources.MM2002_03_00001, MessageBoxExButton.OK, MessageBoxExImage.Warning);
                return false;
            }

            if (cmbProjectorAuxiliaryInput.SelectedItem == null)
            {
                if (cmbProjectorAuxiliaryInput.Items.Count > 0)
                {
                    MessageBoxEx.Show(Common.Properties.Resources.MM2002_03_00002, MessageBoxExButton.OK, MessageBoxExImage.Warning);
                    return false;
                }
            }

            if (cmbReceiverAuxiliaryInput.SelectedItem == null)
            {
                if (cmbReceiverAuxiliaryInput.Items.Count > 0)
                {
                    MessageBoxEx.Show(Common.Properties.Resources.MM2002_03_00002, MessageBoxExButton.OK, MessageBoxExImage.Warning);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Makes only the first Loaded event read the stored setting; later loads rebuild from the
        /// page's own controls, so unsaved choices survive the page being shown again.
        /// </summary>
        private bool isSettingDataXmlLoaded = false;

        #region イベントハンドラ

        /// <summary>
        /// ロード ロードが完了したら呼ばれます。
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            Mat = MainWindow.Matrix;

            CableInfo cableInfo;
            // First load takes the stored cable info; later loads use CreateCableInfo, which
            // reflects whatever the controls currently hold.
            if (!isSettingDataXmlLoaded)
            {
                cableInfo = SettingDataXml.GetCableInfo(SettingDataType.LightCurtain);
                isSettingDataXmlLoaded = true;
            }
            else
            {
                cableInfo = CreateCableInfo();
            }

            // CableId 0 means no cable; passing a null sender makes the handler clear the page and
            // disable OK.
            if (cableInfo.CableId == 0)
            {
                cableSelectButton_Checked(null, null);
            }
            else
            {
                // Order matters: SetCombobox changes the group index, which can run
                // ComboBox_SelectionChanged and clear the page, so ShowCableInfo runs after it to
                // redraw the cable.
                SetCombobox(cableInfo.CableSetting);
                ShowCableInfo(cableInfo.CableSetting);
                // ShowCableInfo resets both auxiliary boxes to their first entry, so the stored
                // auxiliary ids are applied last; an id with no match gives a null selection,
                // which CheckUpdate then rejects.
                cmbProjectorAuxiliaryInput.SelectedItem = cableInfo.CableSetting.ProjectorAuxOutputs.Find(aux => aux.No == cableInfo.ProjectorAuxId);
                cmbReceiverAuxiliaryInput.SelectedItem = cableInfo.CableSetting.ReceiverAuxOutputs.Find(aux => aux.No == cableInfo.ReceiverAuxId);
            }

            comboboxUsedCable.Focus();
        }

        /// <summary> 
        /// ページが表示されなくなれば呼ばれます。
        /// </summary>
        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        #endregion

        /// <summary>
        /// OVS表ケーブル選択ボタンの一覧表示切り替えボタンが押されたときに呼ばれます。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // 引数からOVS表ケーブル選択ボタンをリストで取得
            var group = (sender as ComboBox).SelectedItem as ComboBoxItem;
            // The combo box items are ComboBoxItems whose Content is the CableGroup set in the
            // constructor.
            var cableGroup = group.Content as CableGroup;

            // OVS表ケーブル選択ボタンを作成
            var radioButtonList = new ObservableCollection<RadioButton>();
            // New buttons start unchecked, so after a group change no cable is shown and OK stays
            // disabled until the user checks one.
            foreach (var cableId in cableGroup.CableIds)
            {
                CableSetting cable = CableSettingXml.GetCableSettingOf(cableId);
                RadioButton button = new RadioButton();
                button.DataContext = cable;
                button.Content = cable.Name;
                button.Checked += cableSelectButton_Checked;
                button.GroupName = "cableSelect";
                radioButtonList.Add(button);
            }

            // ビューにOVS表ケーブル選択ボタンを設定する
            lstViewCable.ItemsSource = radioButtonList;

            // 先頭のボタンが選択されたものとして、情報を表示する
            cableSelectButton_Checked(null, null);
        }

        /// <summary>
        /// OVS表ケーブル選択ボタンが押されたときに呼ばれます。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cableSelectButton_Checked(object sender, RoutedEventArgs e)
        {
            // メソッドから直接呼び出された場合
            if (sender == null)
            {
                // A null sender marks a direct call: the page is cleared and OK disabled. A real
                // sender is a cable button whose DataContext holds its CableSetting.
                ClearCableInfo();
                btnOK.IsEnabled = false;
            }
            else
            {
                ShowCableInfo((CableSetting)((RadioButton)sender).DataContext);
                btnOK.IsEnabled = true;
            }
        }

        /// <summary>
        /// OKボタンが押されたときに呼ばれます。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Nothing else happens unless the cable info passed validation and was saved.
            if (!SaveSettingData())
            {
                return;
            }

            // 構成設定を確認し、未登録であればデフォルトの設定を適用する。
            if (SettingDataXml.GetConfigInfo(SettingDataType.LightCurtain).Settings.Count == 0)
            {
                // When the light curtain has no configuration settings yet, the default
                // configuration is copied in and the muting, blanking, lamp and monitor info are
                // initialized before going to the home page.
                SettingDataXml.SetConfigInfo(SettingDataXml.GetConfigInfo(SettingDataType.Default), SettingDataType.LightCurtain);
                SettingDataXml.InitializeMutingInfo(SettingDataType.LightCurtain);
                SettingDataXml.InitializeBlankingInfo(SettingDataType.LightCurtain);
                SettingDataXml.InitializeLampInfo(SettingDataType.LightCurtain);
                SettingDataXml.InitializeMonitorInfo(SettingDataType.LightCurtain);
            }

            ShowPage(new P0006Home());
        }

        /// <summary>
        /// キャンセルボタンが押されたときに呼ばれます。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Leaving without changes needs no prompt; with changes, choosing Cancel in the dialog
            // keeps the user on this page.
            if (IsPageModified)
            {
                MessageBoxExResult result = MessageBoxEx.Show(Common.Properties.Resources.MM0000_02_00135, MessageBoxExButton.OKCancel, MessageBoxExImage.Question);

                if (result == MessageBoxExResult.Cancel)
                {
                    return;
                }
            }

            ShowPage(PageFrom);
        }

        /// <summary>
        /// These four handlers mark mouse-down, right-button-up, key and wheel input as handled, so
        /// the wire grids only display rows and cannot be clicked, keyed or scrolled.
        /// </summary>
        private void dataGrid_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void dataGrid_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void dataGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            e.Handled = true;
        }
        private void dataGrid_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            e.Handled = true;
        }
    }
}
