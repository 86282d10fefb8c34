/*
 * SpeedMenuBar shows three menus: a menu button whose context menu lists MenuItems, a custom
 * button whose context menu lists CustomMenuItems built from CustomItems, and a bar of speed
 * buttons bound to SpeedButtonItems. A custom entry is flagged selected when an item with the same
 * header is in SpeedButtonItems, and clicking it adds or removes that item there. Speed buttons
 * can be dragged sideways: button down creates a DragAdorner ghost and hides the item, each move
 * shifts the ghost inside SpeedButtonMenu and swaps neighbours in SpeedButtonItems once the ghost
 * passes their midpoint, and button up removes the ghost. Static collection-change handlers reach
 * the control only through the shared thisMenuBar reference.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Documents;
using System.Windows.Controls.Primitives;

namespace SolveRex
{
    /// <summary>
    /// SpeedMenuBar.xaml の相互作用ロジック
    /// </summary>
    public partial class SpeedMenuBar : UserControl
    {
        /// <summary>
        /// Its change callback subscribes to the new collection and makes it the menu button's
        /// context menu source.
        /// </summary>
        public static readonly DependencyProperty MenuItemsProperty =
            DependencyProperty.Register("MenuItems", typeof(ObservableCollection<MenuItem>),
            typeof(SpeedMenuBar), new PropertyMetadata(null, OnMenuItemsChanged));

        public ObservableCollection<MenuItem> MenuItems
        {
            get { return (ObservableCollection<MenuItem>)GetValue(MenuItemsProperty); }
            set { SetValue(MenuItemsProperty, value); }
        }

        /// <summary>
        /// Its change callback subscribes to the new collection and rebuilds CustomMenuItems.
        /// </summary>
        public static readonly DependencyProperty CustomItemsProperty =
            DependencyProperty.Register("CustomItems", typeof(ObservableCollection<MenuItem>),
            typeof(SpeedMenuBar), new PropertyMetadata(null, OnCustomItemsChange));

        public ObservableCollection<MenuItem> CustomItems
        {
            get { return (ObservableCollection<MenuItem>)GetValue(CustomItemsProperty); }
            set { SetValue(CustomItemsProperty, value); }
        }


        /// <summary>
        /// Any change to the items in this collection also rebuilds CustomMenuItems, because the
        /// selected flags depend on it.
        /// </summary>
        public static readonly DependencyProperty SpeedButtonItemsProperty =
            DependencyProperty.Register("SpeedButtonItems", typeof(ObservableCollection<MenuItem>),
            typeof(SpeedMenuBar), new PropertyMetadata(null, OnSpeedButonItemsChange));

        public ObservableCollection<MenuItem> SpeedButtonItems
        {
            get { return (ObservableCollection<MenuItem>)GetValue(SpeedButtonItemsProperty); }
            set {
                // The drag handlers are attached here, in the wrapper's setter, so they run only
                // for items present when the property is assigned through this wrapper; items
                // added later get them in ExecuteSwitchSelectedCommand.
                SetValue(SpeedButtonItemsProperty, value);

                foreach (var item in SpeedButtonItems)
                {
                    // Passing true makes the handlers run even when the MenuItem has already
                    // marked the preview event handled.
                    item.AddHandler(PreviewMouseLeftButtonDownEvent, new MouseButtonEventHandler(SpeedMenuItem_MouseLeftButtonDown), true);
                    item.AddHandler(PreviewMouseLeftButtonUpEvent, new MouseButtonEventHandler(SpeedMenuItem_MouseLeftButtonUp), true);
                }
            }
        }

        /// <summary>
        /// Registered privately and set only by SetCustomMenu, which replaces the whole collection
        /// on each rebuild.
        /// </summary>
        private static readonly DependencyProperty CustomMenuItemsItemsProperty =
            DependencyProperty.Register("CustomMenuItems", typeof(ObservableCollection<CustomMenuItem>),
            typeof(SpeedMenuBar), new PropertyMetadata(null));

        public ObservableCollection<CustomMenuItem> CustomMenuItems
        {
            get { return (ObservableCollection<CustomMenuItem>)GetValue(CustomMenuItemsItemsProperty); }
            private set { SetValue(CustomMenuItemsItemsProperty, value); }
        }

        /// <summary>
        /// The collection-change handlers are static and use this field, so with several
        /// SpeedMenuBar instances they update the most recently constructed one.
        /// </summary>
        private static SpeedMenuBar thisMenuBar;

        /// <summary>
        /// Mouse X, relative to the active window, at the previous button down or move; each move
        /// measures its distance from this and then stores the new X.
        /// </summary>
        private double dragStartPointX;
        private DelegateCommand SwitchSelectedCommand { get; set; }
        /// <summary>
        /// Set once the ghost actually moves, so the button-up event can be marked handled after a
        /// drag and not be treated as a plain release.
        /// </summary>
        private bool isSpeedMenuItemMoved;
        /// <summary>
        /// Non-null only between a button down on a speed item and the matching button up.
        /// </summary>
        private DragAdorner dragGhost;
        /// <summary>
        /// Order matters: InitializeComponent must come first because the property callbacks reach
        /// CustomButton and MenuButton, and the command must exist before CustomItems is assigned,
        /// since SetCustomMenu hands it to every entry.
        /// </summary>
        public SpeedMenuBar()
        {
            InitializeComponent();
            SwitchSelectedCommand = new DelegateCommand(ExecuteSwitchSelectedCommand);

            thisMenuBar = this;
            MenuItems = new ObservableCollection<MenuItem>();
            // At this point SpeedButtonItems is still null, so this rebuild flags every custom
            // entry as unselected.
            CustomItems = new ObservableCollection<MenuItem>();
            // Assigning this rebuilds the custom menu again, now matching headers against this
            // empty collection.
            SpeedButtonItems = new ObservableCollection<MenuItem>();
        }

        private static void OnMenuItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var speedMenuBar = d as SpeedMenuBar;
            if (speedMenuBar == null || speedMenuBar.MenuItems == null) return;

            // Removing before adding keeps the handler from being attached twice when the same
            // collection is subscribed again.
            speedMenuBar.MenuItems.CollectionChanged -= MenuItemsCollectionChanged;
            speedMenuBar.MenuItems.CollectionChanged += MenuItemsCollectionChanged;
            speedMenuBar.MenuButton.ContextMenu.ItemsSource = speedMenuBar.MenuItems;
        }


        /// <summary>
        /// Any add, remove or move reassigns the same collection as the menu button's source.
        /// </summary>
        private static void MenuItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (thisMenuBar == null) return;

            thisMenuBar.MenuButton.ContextMenu.ItemsSource = thisMenuBar.MenuItems;
        }


        private static void OnCustomItemsChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var speedMenuBar = d as SpeedMenuBar;
            if (speedMenuBar == null || speedMenuBar.CustomItems == null) return;

            speedMenuBar.CustomItems.CollectionChanged -= CustomMenuItemsCollectionChanged;
            speedMenuBar.CustomItems.CollectionChanged += CustomMenuItemsCollectionChanged;

            speedMenuBar.SetCustomMenu();
        }

        private static void OnSpeedButonItemsChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var speedMenuBar = d as SpeedMenuBar;
            if (speedMenuBar == null || speedMenuBar.SpeedButtonItems == null) return;

            // The speed button collection shares the custom menu's handler, so adding, removing or
            // reordering speed buttons recomputes every selected flag.
            speedMenuBar.SpeedButtonItems.CollectionChanged -= CustomMenuItemsCollectionChanged;
            speedMenuBar.SpeedButtonItems.CollectionChanged += CustomMenuItemsCollectionChanged;

            speedMenuBar.SetCustomMenu();
        }
        

        private static void CustomMenuItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (thisMenuBar == null) return;
            thisMenuBar.SetCustomMenu();
        }


        /// <summary>
        /// Unchecking on close keeps the toggle state in step with the menu, however the menu was
        /// closed.
        /// </summary>
        void MenuButtonContextMenuClosed(object sender, RoutedEventArgs e)
        {
            MenuButton.IsChecked = false;
        }

        void CustomButtonContextMenuClosed(object sender, RoutedEventArgs e)
        {
            CustomButton.IsChecked = false;
        }

        /// <summary>
        /// A click on an unchecked button opens its menu and checks it; a click on a checked button
        /// closes the menu, and the Closed handler then unchecks it.
        /// </summary>
        private void OpenContextMenu(object sender, MouseButtonEventArgs e)
        {
            var button = sender as ToggleButton;
            if (button != null)
            {
                if (button.IsChecked == false)
                {
                    OpenContextMenu(button);
                    button.IsChecked = true;
                }
                else
                {
                    button.ContextMenu.IsOpen = false;
                }
            }

            // Marking the event handled stops the ToggleButton from flipping IsChecked itself, so
            // the state is set only by the code above.
            e.Handled = true;
        }

        private void UnOpenContextMenu(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        //メニューバーがフォーカスを取ると左クリックのMouseDownイベントが変なことになるので
        private void SkipChecked(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// The menu is opened with zero offsets first so it has a real position; both positions are
        /// then measured in ButtonPanel coordinates. Example: button at (40, 0) with height 24 and
        /// menu opened at (10, 30) give HorizontalOffset 30 and VerticalOffset 24 − 30 = −6, moving
        /// the menu under the button.
        /// </summary>
        private void OpenContextMenu(ToggleButton button)
        {
            button.ContextMenu.HorizontalOffset = 0;
            button.ContextMenu.VerticalOffset = 0;
            button.ContextMenu.IsOpen = true;
            var containerLocation = button.TranslatePoint(new Point(), ButtonPanel);
            var menuLocation = (button.ContextMenu).TranslatePoint(new Point(), ButtonPanel); ;
            button.ContextMenu.HorizontalOffset = containerLocation.X - menuLocation.X;
            button.ContextMenu.VerticalOffset = button.ActualHeight - (menuLocation.Y - containerLocation.Y);
        }

        /// <summary>
        /// Headers are compared as strings, so they must be strings for the casts to succeed, and
        /// two items with the same header text count as the same entry.
        /// </summary>
        private void SetCustomMenu()
        {
            if (CustomItems == null) return;
            // A new collection is built on every call, so each selected flag comes from
            // SpeedButtonItems rather than from the previous entries.
            CustomMenuItems = new ObservableCollection<CustomMenuItem>();
            if (SpeedButtonItems != null)
            {
                foreach (var item in CustomItems)
                {
                    // Example: CustomItems headed "A", "B", "C" and SpeedButtonItems holding "B"
                    // produce selected flags false, true, false.
                    var isSelected = SpeedButtonItems.Any(i => (string)i.Header == (string)item.Header);
                    CustomMenuItems.Add(new CustomMenuItem(item, isSelected, SwitchSelectedCommand));
                }
            }
            else
            {
                foreach (var item in CustomItems)
                {
                    CustomMenuItems.Add(new CustomMenuItem(item, false, SwitchSelectedCommand));
                }
            }
            CustomButton.ContextMenu.ItemsSource = CustomMenuItems;
        }

        /// <summary>
        /// The parameter is the source item that CustomMenuItem stores as its CommandParameter; the
        /// matching entry is found by header and its flag is flipped.
        /// </summary>
        private void ExecuteSwitchSelectedCommand(object obj)
        {
            var menuItem = obj as MenuItem;
            if (menuItem == null) return;

            var button = CustomMenuItems.FirstOrDefault(i => (string)i.Header == (string)menuItem.Header);

            if (button != null)
            {
                button.IsSelected = !button.IsSelected;

                if (button.IsSelected)
                {
                    var btn = CustomItems.FirstOrDefault(i => (string)i.Header == (string)button.Header);
                    // This add raises CollectionChanged, which rebuilds CustomMenuItems, so the
                    // entry just flipped is replaced by a new one whose flag is recomputed from
                    // the headers.
                    SpeedButtonItems.Add(btn);
                    if (btn != null)
                    {
                        // Removing the handlers before adding them keeps an item that is selected
                        // again from getting a second copy of each handler.
                        btn.RemoveHandler(PreviewMouseLeftButtonDownEvent, new MouseButtonEventHandler(SpeedMenuItem_MouseLeftButtonDown));
                        btn.RemoveHandler(PreviewMouseLeftButtonUpEvent, new MouseButtonEventHandler(SpeedMenuItem_MouseLeftButtonUp));
                        btn.AddHandler(PreviewMouseLeftButtonDownEvent, new MouseButtonEventHandler(SpeedMenuItem_MouseLeftButtonDown), true);
                        btn.AddHandler(PreviewMouseLeftButtonUpEvent, new MouseButtonEventHandler(SpeedMenuItem_MouseLeftButtonUp), true);
                    }
                }
                else
                {
                    var btn = SpeedButtonItems.FirstOrDefault(i => (string)i.Header == (string)button.Header);
                    SpeedButtonItems.Remove(btn);
                }
                // Reassigning the source shows the updated speed buttons.
                SpeedButtonMenu.ItemsSource = SpeedButtonItems;
            }
        }

        private void SpeedMenuItem_MouseMove(object sender, MouseEventArgs e)
        {
            // Only runs during a drag, that is, while the left button is held and a ghost exists.
            if (e.LeftButton == MouseButtonState.Pressed && dragGhost != null)
            {
                // マウス位置の取得
                var wnd = System.Windows.Application.Current.Windows.OfType<Window>().SingleOrDefault(w => w.IsActive);
                var pos = e.GetPosition(wnd);
                var position = new Point();
                position = dragGhost.Position;
                //マウスが左右どちらに動いたか
                var distance = pos.X - dragStartPointX;
                dragStartPointX = pos.X;

                //ドラッグしたアイテムがメニュー端にきたら動かさない
                FlowDirection direction;
                var actualX = dragGhost.TranslatePoint(new Point(), SpeedButtonMenu).X;

                //マウスの移動方面から見て端っこかを判定
                if (distance > 0)
                {
                    direction = FlowDirection.LeftToRight;
                    // The check uses the ghost's position before this move. Example: menu width
                    // 300, ghost at 270 with width 40 gives 310 ≥ 300, so distance becomes 300 −
                    // 310 = −10 and the ghost is pulled back inside.
                    if (actualX + dragGhost.ActualWidth >= SpeedButtonMenu.ActualWidth)
                    {
                        distance = SpeedButtonMenu.ActualWidth - (actualX + dragGhost.ActualWidth);
                    }
                }
                else
                {
                    direction = FlowDirection.RightToLeft;
                    // Example: ghost at 5 and distance −12 gives 5 < 12, so distance becomes −5
                    // and the ghost stops at the left edge.
                    if (actualX < Math.Abs(distance))
                    {
                        distance = -actualX;
                    }
                }
                // A zero distance returns here, so no reorder check runs when the ghost did not
                // move.
                if (distance != 0)
                {
                    position.X += distance;
                    isSpeedMenuItemMoved = true;
                }
                else
                {
                    return;
                }

                dragGhost.Position = position;


                //以下は並び替え処理
                var currentMenuItem = sender as MenuItem;
                // The index is −1 if the sender is not a speed item; a leftward drag then returns
                // at once.
                var index = SpeedButtonItems.IndexOf(currentMenuItem);
                MenuItem nextButton = null;
                //ドラッグ中アイテムのメニュー内相対位置取得
                var positionX = dragGhost.TranslatePoint(new Point(), this).X;

                // Leftward: swap with the previous item once the ghost's left edge reaches that
                // item's left plus half the dragged item's width. Example: neighbour at 100 and
                // dragged width 60 swap when the ghost's left is at or below 130.
                if (direction == FlowDirection.RightToLeft)
                {
                    if (index <= 0) return;
                    //マウスの右隣のボタンを取得
                    nextButton = SpeedButtonItems[index - 1];
                    //右ボタンのメニュー内相対位置取得
                    var nextX = nextButton.TranslatePoint(new Point(), this).X;

                    //右ボタンの半分が現在位置（ドラッグアイテム左端）よりも左なら左にアニメーションとリスト移動
                    if (nextX + currentMenuItem.ActualWidth / 2 >= positionX)
                    {
                        // The storyboard resource is looked up by the direction's name; cloning
                        // lets each animation target its own neighbour.
                        Storyboard animation = ((Storyboard)FindResource(direction.ToString())).Clone();
                        Storyboard.SetTarget(animation, nextButton);
                        animation.Begin();
                        // Moving the item raises CollectionChanged, which also rebuilds the custom
                        // menu.
                        SpeedButtonItems.Move(index, index - 1);
                    }
                }
                else
                {
                    //ここから右に行き先がある場合
                    if (SpeedButtonItems.Count <= index + 1) return;
                    //マウスの左隣のボタンを取得
                    nextButton = SpeedButtonItems[index + 1];
                    //左ボタンのメニュー内相対位置取得
                    var nextX = nextButton.TranslatePoint(new Point(), this).X;

                    //左ボタンの半分が現在位置（ドラッグアイテム右端）よりも右なら右にアニメーションとリスト移動
                    if (nextX + currentMenuItem.ActualWidth / 2 <= positionX + dragGhost.ActualWidth)
                    {
                        Storyboard animation = ((Storyboard)FindResource(direction.ToString())).Clone();
                        Storyboard.SetTarget(animation, nextButton);
                        animation.Begin();
                        SpeedButtonItems.Move(index, index + 1);
                    }
                }

            }
        }

        /// <summary>
        /// Capturing the mouse keeps the move and up events going to this item even when the
        /// pointer leaves it.
        /// </summary>
        private void SpeedMenuItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            (sender as UIElement).CaptureMouse();
            //MenuItem上でドラッグを開始
            var pos = e.GetPosition(System.Windows.Application.Current.Windows.OfType<Window>().SingleOrDefault(w => w.IsActive));
            dragStartPointX = pos.X;

            var currentMenuItem = sender as MenuItem;
            // A second button down during a drag does not create another ghost.
            if (dragGhost == null && currentMenuItem != null)
            {
                AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);
                SpeedButtonMenu.AllowDrop = true;
                dragGhost = new DragAdorner(currentMenuItem, 1, 1, false);
                var position = new Point();
                var location = currentMenuItem.TranslatePoint(new Point(), this);
                // The ghost starts 16 units right of the item's left edge, vertically at half the
                // control's Height.
                position.X = location.X + 16;
                position.Y = this.Height / 2;
                dragGhost.Position = position;

                layer.Add(dragGhost);
                // The original stays in place but invisible, so only the ghost is seen moving.
                currentMenuItem.Opacity = 0;
            }
        }

        private void SpeedMenuItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // NaN marks that no drag position is stored until the next button down.
            dragStartPointX = double.NaN;
            var currentMenuItem = sender as MenuItem;
            if (dragGhost != null && currentMenuItem != null)
            {
                currentMenuItem.Opacity = 1;
                var layer = AdornerLayer.GetAdornerLayer(this);
                layer.Remove(dragGhost);
                dragGhost = null;
            }
            (sender as UIElement).ReleaseMouseCapture();

            // After a drag the release is marked handled and the flag is reset for the next press.
            if (isSpeedMenuItemMoved)
            {
                e.Handled = true;
                isSpeedMenuItemMoved = false;
            }
        }

        //一番下(最後のMenuItem)の角丸設定
        private void SetMenuItemConrnerRadius(object sender, RoutedEventArgs e)
        {
            // Rounds the bottom corners of the last menu entry; its template must contain an
            // element named "Border", while "IconBackground" is optional.
            var contextMenu = sender as ContextMenu;
            if (contextMenu == null || contextMenu.Items.Count <= 0) return;
            var lastMenuItem = contextMenu.Items[contextMenu.Items.Count - 1] as MenuItem;
            
            (lastMenuItem.Template.FindName("Border", lastMenuItem) as Border).CornerRadius = new CornerRadius(0, 0, 6, 6);
            var iconBackBorder = lastMenuItem.Template.FindName("IconBackground", lastMenuItem) as Border;
            if(iconBackBorder != null)
                iconBackBorder.CornerRadius = new CornerRadius(0, 0, 0, 6);
        }


        //生成されたSubmenuItemの角丸
        private void SetSubmenuItemConrnerRadius(object sender, RoutedEventArgs e)
        {
            // Adjusts the first and last submenu entries' outer Border: top-right rounded on the
            // first, bottom-right on the last.
            var menuItem = sender as MenuItem;
            if (menuItem == null || menuItem.Items.Count <= 0) return;


            // The work is queued on the dispatcher so it runs later, once the submenu entries have
            // their visual children.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                var border = VisualTreeHelper.GetChild(menuItem.Items[0] as MenuItem, 0) as Border;
                if (border != null)
                    border.CornerRadius = new CornerRadius(0, 6, 0, 0);
                // With a single entry both steps hit the same Border and the second wins, leaving
                // CornerRadius(0, 0, 6, 0).
                border = VisualTreeHelper.GetChild(menuItem.Items[menuItem.Items.Count-1] as MenuItem, 0) as Border;
                if (border != null)
                    border.CornerRadius = new CornerRadius(0, 0, 6, 0);
            }));

        }
    }
}
