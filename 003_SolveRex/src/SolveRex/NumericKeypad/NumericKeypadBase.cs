/*
 * An on-screen numeric keypad, built as a WPF user control that sits inside a Popup next to the
 * control it edits. ShowKeypad stores the target and queues work on the target's dispatcher;
 * ChangePopupOpenSatatus then saves the target's current Text or Password into RefText, focuses
 * the target and sets IsOpen. OnIsOpenChanged creates the hosting Popup on the first open and
 * opens or closes it. Routed commands from the keypad buttons type characters: they go straight
 * into a TextBox target, or are sent as emulated key presses for any other target. Cancel writes
 * RefText back to the target and closes the keypad; Close closes it and raises ClickOK.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using SolveRex.NumericKeypadPop.Commands;
using SolveRex.Utilities.InputEmulator;

namespace SolveRex
{
    /// <summary>
    /// (テンキー入力コントロールベースクラス)
    /// </summary>
    public class NumericKeypadBase : UserControl
    {
        #region static member

        //データ表示中opacity値
        private const double ON_OPACITY_VALUE = 1.0;

        //データ非表示中opacity値
        private const double OFF_OPACITY_VALUE = 0.0;

        /// <summary>
        /// RefText依存関係プロパティ
        /// </summary>
        private static readonly DependencyProperty RefTextProperty
            = DependencyProperty.Register("RefText",
                                          typeof (string),
                                          typeof (NumericKeypadBase),
                                          new UIPropertyMetadata(string.Empty));

        /// <summary>
        /// Defaults to true, so the '.' key counts as enabled until a consumer sets it otherwise.
        /// </summary>
        private static readonly DependencyProperty IsDecimalEnabledProperty
            = DependencyProperty.Register("IsDecimalEnabled",
                                          typeof(bool),
                                          typeof(NumericKeypadBase),
                                          new UIPropertyMetadata(true));

        /// <summary>
        /// Defaults to true, so the '-' key counts as enabled until a consumer sets it otherwise.
        /// </summary>
        private static readonly DependencyProperty IsNegateEnabledProperty
            = DependencyProperty.Register("IsNegateEnabled",
                                          typeof(bool),
                                          typeof(NumericKeypadBase),
                                          new UIPropertyMetadata(true));

        //ダミーウィンドウの位置から見た相対的な水平オフセット位置を示す依存関係プロパティです。
        private static readonly DependencyProperty HorizontalOffsetProperty = Popup.HorizontalOffsetProperty.AddOwner(typeof(NumericKeypadBase));

        //ダミーウィンドウの位置から見た相対的な垂直オフセット位置を示す依存関係プロパティです。
        private static readonly DependencyProperty VerticalOffsetProperty = Popup.VerticalOffsetProperty.AddOwner(typeof(NumericKeypadBase));

        /// <summary>
        /// 依存関係プロパティです。
        /// テンキー画面を表示を行うかどうかを判断します。
        /// </summary>
        private static readonly DependencyProperty IsOpenProperty
            = Popup.IsOpenProperty.AddOwner(typeof(NumericKeypadBase),
                       new FrameworkPropertyMetadata(false,
                                                     FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                                                     OnIsOpenChanged));

        //Popup表示先のUIElementを示す依存関係プロパティ
        private static readonly DependencyProperty PlacementTargetProperty = Popup.PlacementTargetProperty.AddOwner(typeof(NumericKeypadBase));

        //ダミーウィンドウ出力位置を示す依存関係プロパティです。
        private static readonly DependencyProperty PlacementProperty = Popup.PlacementProperty.AddOwner(typeof(NumericKeypadBase));

        /// <summary>
        /// Takes over Popup's StaysOpen property identity, with its own default of true for this
        /// control. Popup.CreateRootPopup in HookupParentPopup binds the popup's same-named
        /// properties to this control's, which is why these Popup properties are added as owners
        /// here.
        /// </summary>
        private static readonly DependencyProperty StaysOpenProperty = Popup.StaysOpenProperty.AddOwner(typeof(NumericKeypadBase), new UIPropertyMetadata(true));

        /// <summary>
        /// Taken over from Popup so the hosting popup, once bound by CreateRootPopup, takes its
        /// placement rectangle from this control.
        /// </summary>
        private static readonly DependencyProperty PlacementRectangleProperty
            = Popup.PlacementRectangleProperty.AddOwner(typeof(NumericKeypadBase));

        /// <summary>
        /// Taken over from Popup with no change callback, so a custom placement callback set here
        /// reaches the hosting popup only through the CreateRootPopup binding.
        /// </summary>
        private static readonly DependencyProperty CustomPopupPlacementCallbackProperty
            = Popup.CustomPopupPlacementCallbackProperty.AddOwner(typeof(NumericKeypadBase),
                       new UIPropertyMetadata((PropertyChangedCallback)null));

        #endregion

        #region fields

        //テンキー画面を載せるダミーウィンドウ
        private Popup parentPopup;

        //入力対象のコントロール
        private UIElement targetElement;

        #endregion

        #region constructors

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public NumericKeypadBase()
        {
            //コマンドのバインド
            CommandBindings.Add(new CommandBinding(NumericKeypadCommands.InputDigitCommand, InputDigit, CanInputDigit));
            // Delete and BackSpace share CanDelete, which always reports the command as
            // executable.
            CommandBindings.Add(new CommandBinding(NumericKeypadCommands.DeleteCommand, Delete, CanDelete));
            CommandBindings.Add(new CommandBinding(NumericKeypadCommands.BackSpaceCommand, BackSpace, CanDelete));
            // Cancel and Close share CanClose, so the keypad can always be dismissed either way.
            CommandBindings.Add(new CommandBinding(NumericKeypadCommands.CancelCommand, Cancel, CanClose));
            CommandBindings.Add(new CommandBinding(NumericKeypadCommands.NegateCommand, Negate, CanNegate));
            CommandBindings.Add(new CommandBinding(NumericKeypadCommands.CloseCommand, Close, CanClose));
            CommandBindings.Add(new CommandBinding(NumericKeypadCommands.LeftCommand, Left, CanMoveLeft));
            CommandBindings.Add(new CommandBinding(NumericKeypadCommands.RightCommand, Right, CanMoveLeft));
        }

        #endregion

        #region public member

        #region events

        /// <summary>
        /// テンキーOKボタンクリックイベント
        /// </summary>
        public event EventHandler ClickOK;

        /// <summary>
        /// テンキーキャンセルボタンクリックイベント
        /// </summary>
        public event EventHandler ClickCancel;

        #endregion

        #region properties

        /// <summary>
        /// 編集元テキスト
        /// </summary>
        public string RefText
        {
            get
            {
                // RefText holds the target's text as it was when the keypad opened. Cancel writes
                // it back, and Negate checks it for a '-'.
                return (string)GetValue(RefTextProperty);
            }
            set
            {
                SetValue(RefTextProperty, value);
            }
        }

        /// <summary>
        /// '.'入力ボタンを有効とするか
        /// </summary>
        public bool IsDecimalEnabled
        {
            get
            {
                return (bool)GetValue(IsDecimalEnabledProperty);
            }
            set
            {
                SetValue(IsDecimalEnabledProperty, value);
            }
        }

        /// <summary>
        /// '-'入力ボタンを有効とするか
        /// </summary>
        public bool IsNegateEnabled
        {
            get
            {
                return (bool)GetValue(IsNegateEnabledProperty);
            }
            set
            {
                SetValue(IsNegateEnabledProperty, value);
            }
        }

        /// <summary>
        /// ダミーウィンドウの位置から見た相対的な水平オフセット位置を示します。
        /// </summary>
        public double HorizontalOffset
        {
            get
            {
                return (double)GetValue(HorizontalOffsetProperty);
            }
            set
            {
                SetValue(HorizontalOffsetProperty, value);
            }
        }

        /// <summary>
        /// ダミーウィンドウの位置から見た相対的な垂直オフセット位置を示します。
        /// </summary>
        public double VerticalOffset
        {
            get
            {
                return (double)GetValue(VerticalOffsetProperty);
            }
            set
            {
                SetValue(VerticalOffsetProperty, value);
            }
        }

        /// <summary>
        /// プロパティを表示するテキストボックスもしくはパスワードボックス
        /// </summary>
        public UIElement PlacementTarget
        {
            get
            {
                return (UIElement) GetValue(PlacementTargetProperty);
            }
            set
            {
                SetValue(PlacementTargetProperty, value);
            }
        }

        /// <summary>
        /// ウィンドウ表示中にほかの領域がクリックされたときに閉じるかどうか
        /// </summary>
        public bool StaysOpen
        {
            get
            {
                return (bool) GetValue(StaysOpenProperty);
            }
            set
            {
                SetValue(StaysOpenProperty, value);
            }
        }

        /// <summary>
        /// テンキーの表示位置
        /// </summary>
        public PlacementMode Placement
        {
            get
            {
                return (PlacementMode)GetValue(PlacementProperty);
            }
            set
            {
                SetValue(PlacementProperty, value);
            }
        }

        /// <summary>
        /// 依存関係プロパティです。
        /// テンキー画面を表示を行うかどうかを判断します。
        /// </summary>
        public bool IsOpen
        {
            get
            {
                // Setting IsOpen runs OnIsOpenChanged, which opens or closes the hosting popup. It
                // binds two-way by default, so a bound consumer sees the keypad close when a
                // command closes it.
                return (bool)GetValue(IsOpenProperty);
            }
            set
            {
                SetValue(IsOpenProperty, value);
            }
        }

        /// <summary>
        /// Placement rectangle passed on to the hosting popup through the CreateRootPopup binding.
        /// </summary>
        public Rect PlacementRectangle
        {
            get
            {
                return (Rect) GetValue(PlacementRectangleProperty);
            }
            set
            {
                SetValue(PlacementRectangleProperty, value);
            }
        }

        /// <summary>
        /// Custom placement callback passed on to the hosting popup through the CreateRootPopup
        /// binding.
        /// </summary>
        public CustomPopupPlacementCallback CustomPopupPlacementCallback
        {
            get
            {
                return (CustomPopupPlacementCallback) GetValue(CustomPopupPlacementCallbackProperty);
            }
            set
            {
                SetValue(CustomPopupPlacementCallbackProperty, value);
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// キーフォーカスが外れた場合に、テンキーウィンドウを閉じます。
        /// </summary>
        public void LostKeyFocus()
        {
            // Closing goes through IsOpen, so OnIsOpenChanged hides the hosting popup.
            IsOpen = false;
        }

        /// <summary>
        /// テンキー表示を行います。
        /// </summary>
        /// <param name="uiElement">表示を行う文字入力等のコントロール</param>
        /// <param name="placement">テンキーの表示位置</param>
        public void ShowKeypad(UIElement uiElement, PlacementMode placement)
        {
            // Placement is set before showing, so the popup is positioned with the new mode when
            // it opens.
            Placement = placement;
            ShowKeypad(uiElement);
        }

        /// <summary>
        /// テンキー表示を行います。
        /// </summary>
        /// <param name="uiElement">表示を行う文字入力等のコントロール</param>
        public void ShowKeypad(UIElement uiElement)
        {
            //ターゲットとするテキストボックスを設定する。
            targetElement = uiElement;
            // A TextBox target gets its whole text selected before the keypad opens; other targets
            // skip that step.
            var textbox = uiElement as TextBox;

            if (textbox != null)
            {
                // Selecting everything first means the first digit typed replaces the old value.
                // For example, with "123" selected, pressing 4 removes the selection in InputKey
                // and inserts "4".
                var action = new Action(delegate()
                {
                    textbox.SelectAll();
                    ChangePopupOpenSatatus(true, uiElement);
                });

                // Dispatcher.Invoke runs the action on the target's UI thread at Input priority
                // and returns only after it has finished.
                uiElement.Dispatcher.Invoke(DispatcherPriority.Input, action);
            }
            else
            {
                // Targets that are not a TextBox, such as a password box, go straight to opening
                // with no selection step.
                Action action = delegate { ChangePopupOpenSatatus(true, uiElement); };

                uiElement.Dispatcher.Invoke(DispatcherPriority.Input, action);
            }

        }

        /// <summary>
        /// OKボタン押下時イベント発生
        /// </summary>
        /// <param name="e">イベント引数</param>
        protected virtual void OnClickOK(EventArgs e)
        {
            // Checking for null means raising the event with no subscribers does nothing instead
            // of throwing.
            if (ClickOK != null)
            {
                ClickOK(this, e);
            }
        }

        /// <summary>
        /// キャンセルボタン押下時イベント発生
        /// </summary>
        /// <param name="e">イベント引数</param>
        protected virtual void OnClickCancel(EventArgs e)
        {
            if (ClickCancel != null)
            {
                ClickCancel(this, e);
            }
        }
        #endregion

        #endregion

        #region protected member

        #region methods - command

        /// <summary>
        /// InputDigitコマンド 押下時イベント
        /// </summary>
        /// <param name="sender">入力元コントロール</param>
        /// <param name="e">入力元コントロール参照</param>
        protected virtual void InputDigit(object sender, ExecutedRoutedEventArgs e)
        {

            // Only commands whose original source is a ContentControl, i.e. a keypad button, are
            // handled; any other source is ignored.
            var button = e.OriginalSource as ContentControl;
            if (button == null)
                return;

            // The button's content is turned into text and only its first character decides what
            // is typed.
            var key = button.Content.ToString();

            // A button with empty content produces no input.
            if (string.IsNullOrEmpty(key))
                return;

            var chars = key.ToCharArray();

            switch (chars[0])
            {
                // These characters match a case but only break, so a button labelled with them
                // types nothing.
                case '-':
                case '/':
                case ':':
                case ';':
                case '<':
                case '=':
                case '>':
                case '?':
                case '@':

                    break;
                //Numerals
                case '0':
                    // Each key passes both the character, which InputKey inserts into a TextBox
                    // target, and the virtual key, which InputKey emulates for any other target.
                    InputKey(chars[0], VirtualKeyCode.VK_0);
                    break;
                case '1':
                    InputKey(chars[0], VirtualKeyCode.VK_1);
                    break;
                case '2':
                    InputKey(chars[0], VirtualKeyCode.VK_2);
                    break;
                case '3':
                    InputKey(chars[0], VirtualKeyCode.VK_3);
                    break;
                case '4':
                    InputKey(chars[0], VirtualKeyCode.VK_4);
                    break;
                case '5':
                    InputKey(chars[0], VirtualKeyCode.VK_5);
                    break;
                case '6':
                    InputKey(chars[0], VirtualKeyCode.VK_6);
                    break;
                case '7':
                    InputKey(chars[0], VirtualKeyCode.VK_7);
                    break;                
                case '8':
                    InputKey(chars[0], VirtualKeyCode.VK_8);
                    break;
                case '9':
                    InputKey(chars[0], VirtualKeyCode.VK_9);
                    break;
                //Symbols
                case '.':
                    // When emulated, '.' is sent as the numpad decimal key; a TextBox target
                    // receives the literal character.
                    InputKey(chars[0], VirtualKeyCode.VK_DECIMAL);
                    break;
                case ',':
                    // ',' also emulates the numpad decimal key, but a TextBox target receives the
                    // literal ','.
                    InputKey(chars[0], VirtualKeyCode.VK_DECIMAL); 
                    break;
                //Chars
                case 'A':
                    // The letters A to F follow the same pattern as the digits, so together they
                    // cover every hexadecimal digit.
                    InputKey(chars[0], VirtualKeyCode.VK_A);
                    break;
                case 'B':
                    InputKey(chars[0], VirtualKeyCode.VK_B);
                    break;
                case 'C':
                    InputKey(chars[0], VirtualKeyCode.VK_C);
                    break;
                case 'D':
                    InputKey(chars[0], VirtualKeyCode.VK_D);
                    break;
                case 'E':
                    InputKey(chars[0], VirtualKeyCode.VK_E);
                    break;
                case 'F':
                    InputKey(chars[0], VirtualKeyCode.VK_F);
                    break;
            }
        }

        /// <summary>
        /// Deleteコマンド 押下時イベント
        /// </summary>
        /// <param name="sender">入力元コントロール</param>
        /// <param name="e">入力元コントロール参照</param>
        protected void Delete(object sender, ExecutedRoutedEventArgs e)
        {
            // Delete is always sent as an emulated key press, even for a TextBox target, unlike
            // digit input.
            var kb = new KeyboardEmulator();
            kb.KeyPress(VirtualKeyCode.VK_DELETE);
        }

        /// <summary>
        /// Deleteコマンド 実行可能かどうかを取得する
        /// </summary>
        /// <param name="sender">入力元コントロール</param>
        /// <param name="e">入力元コントロール参照</param>
        protected void CanDelete(object sender, CanExecuteRoutedEventArgs e)
        {
            // Always executable, so the Delete and BackSpace buttons are never disabled by this
            // check.
            e.CanExecute = true;
        }

        /// <summary>
        /// BackSpaceコマンド 押下時イベント
        /// </summary>
        /// <param name="sender">入力元コントロール</param>
        /// <param name="e">入力元コントロール参照</param>
        protected void BackSpace(object sender, ExecutedRoutedEventArgs e)
        {
            // Backspace is emulated as a key press, just like Delete.
            var kb = new KeyboardEmulator();
            kb.KeyPress(VirtualKeyCode.VK_BACK);
        }

        /// <summary>
        /// BackSpaceコマンド 実行可能かどうかを取得する
        /// </summary>
        /// <param name="sender">入力元コントロール</param>
        /// <param name="e">入力元コントロール参照</param>
        protected void CanBackSpace(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// Negateコマンド 押下時イベント
        /// </summary>
        /// <param name="sender">入力元コントロール</param>
        /// <param name="e">入力元コントロール参照</param>
        protected void Negate(object sender, ExecutedRoutedEventArgs e)
        {
            // The sign toggle looks at RefText, the text captured at opening, not at the current
            // text. For example, after opening on "-5", every Negate press sends numpad plus, and
            // after opening on "5" every press sends numpad minus.
            KeyboardEmulator kb = new KeyboardEmulator();
            if (RefText.Contains("-"))
            {
                kb.KeyPress(VirtualKeyCode.VK_ADD);
            }
            else
            {
                kb.KeyPress(VirtualKeyCode.VK_SUBTRACT);
            }
        }

        /// <summary>
        /// Negateコマンド 実行可能かどうかを取得する
        /// </summary>
        /// <param name="sender">入力元コントロール</param>
        /// <param name="e">入力元コントロール参照</param>
        protected void CanNegate(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// Cancelコマンド 押下時イベント
        /// </summary>
        /// <param name="sender">入力元コントロール</param>
        /// <param name="e">入力元コントロール参照</param>
        protected void Cancel(object sender, ExecutedRoutedEventArgs e)
        {
            //前の文字列に戻す
            CancelButtonClickedEvent(sender, e);
            // The text is restored and the keypad closed before ClickCancel is raised, so handlers
            // see the original value.
            OnClickCancel(new EventArgs());
        }

        /// <summary>
        /// Closeコマンド 押下時イベント
        /// </summary>
        /// <param name="sender">入力元コントロール</param>
        /// <param name="e">入力元コントロール参照</param>
        protected void Close(object sender, ExecutedRoutedEventArgs e)
        {
            //キーボードを閉じる。
            IsOpen = false;

            //呼び出し元へOKボタン押下を通知する。
            OnClickOK(new EventArgs());
        }
        
        /// <summary>
        /// Closeコマンド 実行可能かどうかを取得する
        /// </summary>
        /// <param name="sender">入力元コントロール</param>
        /// <param name="e">入力元コントロール参照</param>
        protected void CanClose(object sender, CanExecuteRoutedEventArgs e)
        {
            // Always executable, so both Cancel and Close stay available.
            e.CanExecute = true;
        }

        /// <summary>
        /// Leftコマンド 押下時イベント
        /// </summary>
        /// <param name="sender">入力元コントロール</param>
        /// <param name="e">入力元コントロール参照</param>
        protected void Left(object sender, ExecutedRoutedEventArgs e)
        {
            // Moves the caret one position left in the focused control by emulating the arrow key.
            KeyboardEmulator kb = new KeyboardEmulator();
            kb.KeyPress(VirtualKeyCode.VK_LEFT);
        }

        /// <summary>
        /// Leftコマンド 実行可能かどうかを取得する
        /// </summary>
        /// <param name="sender">入力元コントロール</param>
        /// <param name="e">入力元コントロール参照</param>
        protected void CanMoveLeft(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// Rightコマンド 押下時イベント
        /// </summary>
        /// <param name="sender">入力元コントロール</param>
        /// <param name="e">入力元コントロール参照</param>
        protected void Right(object sender, ExecutedRoutedEventArgs e)
        {
            // Moves the caret one position right in the focused control by emulating the arrow
            // key.
            KeyboardEmulator kb = new KeyboardEmulator();
            kb.KeyPress(VirtualKeyCode.VK_RIGHT);
        }

        /// <summary>
        /// Rightコマンド 実行可能かどうかを取得する
        /// </summary>
        /// <param name="sender">入力元コントロール</param>
        /// <param name="e">入力元コントロール参照</param>
        protected void CanMoveRight(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        #endregion

        #endregion

        #region private member

        #region methods

        /// <summary>
        /// プロパティOpenが更新された際の呼び出し
        /// </summary>
        /// <param name="d">判定元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private static void OnIsOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The callback is registered only on this class's IsOpen metadata, so d is always a
            // NumericKeypadBase or a subclass of it.
            NumericKeypadBase keypadPop = (NumericKeypadBase)d;

            if ((bool)e.NewValue)
            {
                // The hosting popup is created only on the first open and reused after that.
                if (keypadPop.parentPopup == null)
                    keypadPop.HookupParentPopup();

                // Opens the hosting popup, which shows this control as its content.
                keypadPop.parentPopup.IsOpen = true;
            }
            else
            {
                // Closing only hides the popup; the popup instance is kept for the next open.
                keypadPop.parentPopup.IsOpen = false;
            }
        }

        /// <summary>
        /// ボタンクリック時に入力を行う
        /// </summary>
        /// <param name="str">入力する値</param>
        /// <param name="keyCode">入力するキーコード</param>
        private void InputKey(char str, VirtualKeyCode keyCode)
        {
            //基本的にテキストボックス以外からの入力は行わない
            var textbox = targetElement as TextBox;

            // A TextBox target is edited directly through its Text property rather than through
            // emulated keys.
            if (textbox != null)
            {
                // Input is accepted when MaxLength is 0 (no limit), when the text is shorter than
                // the limit, or when a selection exists, since replacing a selection with one
                // character cannot make the text longer. For example, with MaxLength 4 and "1234"
                // with nothing selected, the key press is dropped.
                if (textbox.MaxLength == 0 || textbox.Text.Length < textbox.MaxLength || textbox.SelectionLength > 0)
                {
                    if (textbox.SelectionLength > 0)
                    {
                        textbox.Text = textbox.Text.Remove(textbox.SelectionStart,
                                                           textbox.SelectionLength);
                    }
                    // The insert position is read after any selection has been removed, so the new
                    // character goes where that removal left the caret.
                    var index = textbox.SelectionStart;
                    textbox.Text = textbox.Text.Insert(index, str.ToString());
                    // Moving the caret past the inserted character makes repeated presses append
                    // in order. For example, "12" with the caret at 2 and a press of 5 gives "125"
                    // with the caret at 3.
                    textbox.SelectionStart = index + 1;
                }
            }
            else
            {
                // Any target that is not a TextBox gets the key as an emulated press instead of a
                // direct text edit.
                var inputEmulator = new KeyboardEmulator();
                inputEmulator.KeyPress(keyCode);
            }
        }

        /// <summary>
        /// InputDigitコマンド 実行可能かどうかを取得する
        /// </summary>
        /// <param name="sender">入力元コントロール</param>
        /// <param name="e">入力元コントロール参照</param>
        private void CanInputDigit(object sender, CanExecuteRoutedEventArgs e)
        {
            // Always executable, so digit buttons are never disabled by this check.
            e.CanExecute = true;
        }

        /// <summary>
        /// ダミーウィンドウを作成します。
        /// </summary>
        private void HookupParentPopup()
        {
            //ダミーウィンドウを生成
            parentPopup = new Popup { AllowsTransparency = true };
            //ダミーウィンドウ上にテンキー画面をバインド
            Popup.CreateRootPopup(parentPopup, this);
        }

        /// <summary>
        /// ポップアップオープンのステータスを変更
        /// </summary>
        /// <param name="isOpen">状態</param>
        /// <param name="uiElement">開いたコントロール</param>
        private void ChangePopupOpenSatatus(bool isOpen,
                                            UIElement uiElement)
        {
            // Window.GetWindow returns null when the element is not inside a window; the move and
            // resize tracking is then skipped.
            var owner = Window.GetWindow(uiElement);

            if(owner != null)
            {
                //ウィンドウ移動中も合わせて移動する。
                owner.LocationChanged += new EventHandler(owner_LocationChanged);

                //ウィンドウサイズ変更中は、キーボードを閉じる。
                owner.SizeChanged += new SizeChangedEventHandler(owner_SizeChanged);
            }

            //開いていたテキストボックスとキーボードのバインド先が変わっていた場合は、一度閉じる
            if(PlacementTarget != uiElement)
            {
                // Closing here when the target changes means the check at the end of this method
                // sees IsOpen as false and reopens the popup at the new target. Reopening on the
                // same target while already open does nothing.
                IsOpen = false;
            }

            // Reflection lets any control with a Text or Password property serve as a target. Text
            // is tried first, so a control with both has only Text captured.
            var type = uiElement.GetType();
            //文字列取得
            var propertyInfo = type.GetProperty("Text");
            if (propertyInfo != null)
                RefText = propertyInfo.GetValue(uiElement, null).ToString();
            else
            {
                //プロパティが取得できなければPasswordを取得
                propertyInfo = type.GetProperty("Password");

                if (propertyInfo != null)
                    RefText = propertyInfo.GetValue(uiElement, null).ToString();
            }
            
            //今後のために、操作中コントロールを覚えておく
            PlacementTarget = uiElement;

            //キーボード操作の検知のため、一時的にフォーカスをあてる
            if (!uiElement.IsKeyboardFocusWithin)
            {
                // Focusable is forced to true so the Focus call can succeed on elements that are
                // not focusable by default.
                uiElement.Focusable = true;
                uiElement.Focus();
            }

            //キーボードが開いていなくてかつ、操作中のフィールドがアクティブな場合、
            //キーボードを開く。閉じるときは、無条件で閉じる。
            if (isOpen != IsOpen && uiElement.Opacity == ON_OPACITY_VALUE)
            {
                // Opening also requires the target's Opacity to be exactly 1.0, so a target faded
                // to any other value never opens the keypad.
                IsOpen = isOpen;
            }
        }

        /// <summary>
        /// CancelButtonタッチ時、入力前の前の状態に戻し、窓を閉じる。
        /// </summary>
        /// <param name="sender">送信元。テンキー画面</param>
        /// <param name="e">イベント引数</param>
        private void CancelButtonClickedEvent(object sender, RoutedEventArgs e)
        {

            // The text is restored with the same reflection lookup as when it was captured: Text
            // first, then Password. RefText is written back to whichever property is found.
            var type = PlacementTarget.GetType();
            var propertyInfo = type.GetProperty("Text");

            if (propertyInfo != null)
            {
                propertyInfo.SetValue(PlacementTarget, RefText, null);
            }
            else
            {
                //プロパティが取得できなければPasswordを取得
                propertyInfo = type.GetProperty("Password");

                if (propertyInfo != null)
                    propertyInfo.SetValue(PlacementTarget, RefText, null);
            }

            // The keypad closes after the value is restored, whether or not a writable property
            // was found.
            IsOpen = false;
        }

        /// <summary>
        /// ウィンドウが移動した際に、Offsetを一度リセットする。
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント引数</param>
        private void owner_LocationChanged(object sender, EventArgs e)
        {
            // Setting the offset to offset + 1 and then back to offset makes the bound popup work
            // out its position again, so it follows the moved window. For example, 10 becomes 11
            // and then 10. This only happens while the keypad is open.
            if (IsOpen)
            {
                var offset = HorizontalOffset;
                HorizontalOffset = offset + 1;
                HorizontalOffset = offset;
            }
        }

        /// <summary>
        /// ウィンドウのサイズが変更した際に、キーボードを閉じる。
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント引数</param>
        private void owner_SizeChanged(object sender, EventArgs e)
        {
            // Any resize of the owner window closes the keypad instead of trying to move it.
            IsOpen = false;
        }

        #endregion

        #endregion
    }
}
