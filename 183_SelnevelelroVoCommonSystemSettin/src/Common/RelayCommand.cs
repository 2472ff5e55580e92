using System;
using System.Windows.Input;

namespace Selnevel.elroVo.Common.SystemSettings.Common
{
    /// <summary> A command whose sole purpose is to relay its functionality to other objects by invoking delegates. The default return value for the CanExecute method is 'true'. </summary>
    public class RelayCommand : ICommand
    {
        #region Fields

        readonly Action<object> _execute;
        readonly Predicate<object> _canExecute;

        #endregion // Fields

        #region Constructors

        /// <summary> Creates a new command. </summary>
        public RelayCommand(Action<object> execute)
            : this(execute, null)
        {
        }

        /// <summary> Creates a new command. </summary>
        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            // execute is required; canExecute may be null.
            if (execute == null)
                throw new ArgumentNullException("execute");

            _execute = execute;
            _canExecute = canExecute;
        }

        /// <summary>
        /// このコマンドを現在の状態で実行できるかどうかを表す値を取得します。
        /// </summary>
        /// <param name="parameter">このコマンドによって使用されるデータ。</param>
        /// <returns>このコマンドを実行できる場合は true。それ以外の場合は false。</returns>
        public bool CanExecute(object parameter)
        {
            // Without a predicate the command is always executable.
            return _canExecute == null ? true : _canExecute(parameter);
        }

        /// <summary>
        /// CanExecute の状態が変わったときに発生します
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            // Handlers go to CommandManager.RequerySuggested, so WPF re-queries CanExecute on its
            // own triggers such as focus or input changes.
            // CommandManager.InvalidateRequerySuggested forces a re-query.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        /// <summary>
        /// 既にコマンドに関連づけられている実際の処理を呼び出します。
        /// </summary>
        /// <param name="parameter">このコマンドによって使用されるデータ。 オブジェクトが渡す必要がない場合、このコマンドはnullを渡すことができます。</param>
        public void Execute(object parameter)
        {
            _execute(parameter);
        }
        #endregion
    }
}
