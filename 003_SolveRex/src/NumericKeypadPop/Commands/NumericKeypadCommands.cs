using System.Windows.Input;

namespace SolveRex.NumericKeypadPop.Commands
{
    /// <summary>
    /// テンキー画面のボタンが発行するコマンド群
    /// (処理は NumericKeypadBase の CommandBindings で行う)
    /// </summary>
    public static class NumericKeypadCommands
    {
        #region static member

        /// <summary>
        /// 数字・文字入力コマンド (押されたボタンの Content を入力する)
        /// </summary>
        public static readonly RoutedCommand InputDigitCommand = new RoutedCommand("InputDigit", typeof(NumericKeypadCommands));

        /// <summary>
        /// Delete キー入力コマンド
        /// </summary>
        public static readonly RoutedCommand DeleteCommand = new RoutedCommand("Delete", typeof(NumericKeypadCommands));

        /// <summary>
        /// BackSpace キー入力コマンド
        /// </summary>
        public static readonly RoutedCommand BackSpaceCommand = new RoutedCommand("BackSpace", typeof(NumericKeypadCommands));

        /// <summary>
        /// キャンセルコマンド (入力前の文字列に戻して閉じる)
        /// </summary>
        public static readonly RoutedCommand CancelCommand = new RoutedCommand("Cancel", typeof(NumericKeypadCommands));

        /// <summary>
        /// 符号反転コマンド
        /// </summary>
        public static readonly RoutedCommand NegateCommand = new RoutedCommand("Negate", typeof(NumericKeypadCommands));

        /// <summary>
        /// 確定して閉じるコマンド (OK)
        /// </summary>
        public static readonly RoutedCommand CloseCommand = new RoutedCommand("Close", typeof(NumericKeypadCommands));

        /// <summary>
        /// カーソル左移動コマンド
        /// </summary>
        public static readonly RoutedCommand LeftCommand = new RoutedCommand("Left", typeof(NumericKeypadCommands));

        /// <summary>
        /// カーソル右移動コマンド
        /// </summary>
        public static readonly RoutedCommand RightCommand = new RoutedCommand("Right", typeof(NumericKeypadCommands));

        #endregion
    }
}
