/*
 * Limits a WPF TextBox to numeric entry by marking unwanted input handled before the base TextBox
 * processes it. IsInputDecimalValue, false by default, chooses an integer or a decimal check. Each
 * typed text is checked on its own, not the whole contents.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Common.Util;

namespace Controls.CustomControl
{
    /// <summary>
    /// 数値のみ入力可能なテキストボックスクラス
    /// </summary>
    public class NumericOnlyTextBox : TextBox
    {
        #region プロパティ

        /// <summary>
        /// 小数値入力可能かどうかのプロパティ
        /// </summary>
        public static readonly DependencyProperty IsInputDecimalValueProperty =
            DependencyProperty.Register("IsInputDecimalValue", typeof(bool), typeof(NumericOnlyTextBox), new PropertyMetadata(false));

        /// <summary>
        /// 小数値入力可能かどうかのプロパティ
        /// </summary>
        public bool IsInputDecimalValue
        {
            get { return (bool)GetValue(IsInputDecimalValueProperty); }
            set { SetValue(IsInputDecimalValueProperty, value); }
        }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public NumericOnlyTextBox()
        {
            // Suspends the input method for this box, so text does not come through IME
            // composition.
            InputMethod.SetIsInputMethodSuspended(this, true);

            this.IsInputDecimalValue = false;
        }
        #endregion

        #region イベント処理

        protected override void OnPreviewKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            // spaceは入力を無効にする。
            if (e.Key == Key.Space)
            {
                // Only Space is blocked here; every other key, editing keys included, passes on
                // unhandled.
                e.Handled = true;
            }

            base.OnKeyDown(e);
        }

        /// <summary>
        /// TextInputイベントのハンドラ
        /// </summary>
        /// <param name="e">イベント情報</param>
        protected override void OnTextInput(TextCompositionEventArgs e)
        {
            string tmp = e.Text;

            if (this.IsInputDecimalValue)
            {
                // Each separator keystroke is accepted without any check, whatever the box already
                // holds.
                if (e.Text == "." || e.Text == ",")
                {
                    // 小数文字はそのまま入力可能とする
                }
                else
                {
                    double dummy = 0;
                    // The call takes tmp by ref, but only its return value is used.
                    if (!StringUtil.TryParse(ref tmp, out dummy))
                    {
                        e.Handled = true;
                    }
                }
            }
            else
            {
                // In integer mode "." and "," also face this check.
                int dummy = 0;
                if (!StringUtil.TryParse(ref tmp, out dummy))
                {
                    e.Handled = true;
                }
            }

            // Runs either way; rejection rests only on Handled.
            base.OnTextInput(e);
        }
        #endregion
    }
}
