using System;
using System.Windows.Input;

namespace SolveRex
{
    /// <summary>
    /// 実行処理をデリゲートで渡すコマンド
    /// </summary>
    public class DelegateCommand : ICommand
    {
        //実行処理
        private readonly Action<object> execute;

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="execute">実行処理 (引数は CommandParameter)</param>
        public DelegateCommand(Action<object> execute)
        {
            this.execute = execute;
        }

        /// <summary>
        /// 実行可否の再評価を通知します。
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        /// <summary>
        /// 実行可能かどうか (常に実行可能)
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// コマンドを実行します。
        /// </summary>
        public void Execute(object parameter)
        {
            execute(parameter);
        }
    }
}
