/*
 * Presents up to five channel radio buttons held in chBtns and turns clicks into
 * SelectedChannelChanged, AddChannelButtonClick and DeleteChannelButtonClick events carrying the
 * button's Tag as the channel index. Buttons are found by parsing each Tag as an integer, so
 * GetChBtn, GetSelectedCh and the click handlers all rely on tags 0 to 4. ConfigSettings decides
 * which buttons and the add button are visible. NewStatuses pushes a per-button flag onto the
 * buttons through an attached property, but only while CanEdit is true.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Common.Xml.LightCurtain;

namespace Controls.UserControls
{
    public partial class ChannelSelector : UserControl
    {
        private bool canCh1Delete;
        private ObservableCollection<bool> newStatuses;

        public event Action<int> SelectedChannelChanged;
        public event Action AddChannelButtonClick;
        public event Action<int> DeleteChannelButtonClick;

        public ChannelSelector()
        {
            InitializeComponent();

            // Assigning through the property setter hooks CollectionChanged; each of the five Add
            // calls below then raises it, but the handler returns early because CanEdit is still
            // false.
            this.NewStatuses = new System.Collections.ObjectModel.ObservableCollection<bool>();
			for (int i = 0; i < 5; i++)
            {
                NewStatuses.Add(false);
                // Every button gets the flag here; the CanCh1Delete assignment below then clears
                // it again for the first button only.
                SolveRex.AttachedProperty.AttachedProperty.SetIsDisplayPropriety(this.GetChBtn(i), true);
            }
            CanCh1Delete = false;
        }

        public ObservableCollection<bool> NewStatuses
        {
            get { return this.newStatuses; }
            private set 
            { 
                this.newStatuses = value;
                // Detaching first keeps the handler from being attached twice when the same
                // collection is assigned again.
                newStatuses.CollectionChanged -= NewStatuses_CollectionChanged;
                newStatuses.CollectionChanged += NewStatuses_CollectionChanged;
            }
        }
        private void NewStatuses_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // With CanEdit false the change is dropped, and buttons keep their last flags until
            // another change arrives while editing is allowed.
            if (!this.CanEdit) {
                return;
            }
			for (int i = 0; i < 5; i++)
            {
                // Only the first Count buttons are updated; with three entries CH1 to CH3 receive
                // NewStatuses[0] to [2] and the rest keep their earlier flag.
                if (i < NewStatuses.Count)
                {
                    SolveRex.AttachedProperty.AttachedProperty.SetIsNew(this.GetChBtn(i), NewStatuses[i]);
                }
                else
                {
                    break;
                }
            }
        }

		/// <summary>
        /// 選択したチャネルの背景色
        /// </summary>
        public SolidColorBrush ChannelBackground
        {
            get { return (SolidColorBrush)GetValue(ChannelBackgroundProperty); }
            set { SetValue(ChannelBackgroundProperty, value); }
        }
		public static readonly DependencyProperty ChannelBackgroundProperty = DependencyProperty.Register("ChannelBackground", typeof(SolidColorBrush), typeof(ChannelSelector), new PropertyMetadata(new SolidColorBrush(Color.FromArgb(0, 0, 0, 0))));

        /// <summary>
        /// 選択したチャネル
        /// </summary>
        public int SelectedChannel {
			get { return this.GetSelectedCh(); }
			// GetChBtn returns null for an index with no matching Tag, so the value must be 0 to 4
			// or this line throws.
			set { this.GetChBtn(value).IsChecked = true; }
		}

        /// <summary>
        /// 編集可能かどうか
        /// </summary>
        public bool CanEdit { get; set; }

        /// 表示チャネル数によってコンポーネントの可視性を操作してください
        public List<ConfigSetting> ConfigSettings
        {
            set
            {
				for (int i = 0; i < 5; i++)
                {
                    // With three settings, buttons 0 to 2 show as CH1 to CH3 with each entry's
                    // PartNo as sub content, and buttons 3 and 4 collapse.
                    if (i < value.Count)
                    {
                        this.GetChBtn(i).Visibility = Visibility.Visible;
                        this.GetChBtn(i).Content = "CH" + (i + 1);
                        SolveRex.AttachedProperty.AttachedProperty.SetSubContent(this.GetChBtn(i), value[i].PartNo);
                    }
                    else
                    {
                        this.GetChBtn(i).Visibility = Visibility.Collapsed;
                    }
                }

                // ボタンの制御
                if (value.Count != 5 && this.CanEdit)
                {
                    this.ButtonAddCH.Visibility = Visibility.Visible;
                }
                else
                {
                    this.ButtonAddCH.Visibility = Visibility.Collapsed;
                }
            }
        }

        public bool CanCh1Delete
        {
            get { return this.canCh1Delete; }
            set
            {
                this.canCh1Delete = value;
                SolveRex.AttachedProperty.AttachedProperty.SetIsDisplayPropriety(this.GetChBtn(0), value);
            }
        }
        /// <summary>
        /// チャネルボタンのクリックイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chBtn_Click(object sender, RoutedEventArgs e)
        {
            if (this.SelectedChannelChanged != null)
            {
                this.SelectedChannelChanged(int.Parse((sender as RadioButton).Tag.ToString()));
            }
            e.Handled = true;
        }

        /// <summary>
        /// チャンネル削除ボタンクリックイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnChDeleteButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.DeleteChannelButtonClick == null)
            {
                // With no subscriber the method returns before setting Handled, so the click keeps
                // routing to parent elements.
                return;
            }
            
            this.DeleteChannelButtonClick(int.Parse((sender as Button).Tag.ToString()));

            e.Handled = true;
        }

        /// <summary>
        /// チャンネル追加ボタンクリックイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonAddCh_Click(object sender, RoutedEventArgs e)
        {
            if (this.AddChannelButtonClick == null)
            {
                // Same early return as the delete handler: no subscriber leaves the click
                // unhandled.
                return;
            }

            this.AddChannelButtonClick();

            e.Handled = true;
        }

        private RadioButton GetChBtn(int ch)
        {
            // Linear search by Tag; every child of chBtns must be a RadioButton with an integer
            // Tag or the cast or parse fails.
            foreach (var r in this.chBtns.Children)
            {
                if (ch == int.Parse((r as RadioButton).Tag.ToString()))
                {
                    return r as RadioButton;
                }
            }
            return null;
        }

        private int GetSelectedCh()
        {
            foreach (var r in this.chBtns.Children)
            {
                if ((r as RadioButton).IsChecked == true)
                {
                    return int.Parse((r as RadioButton).Tag.ToString());
                }
            }
            // Thrown when no button is checked, so reading SelectedChannel before any selection
            // fails.
            throw new Exception();
        }
    }
}
