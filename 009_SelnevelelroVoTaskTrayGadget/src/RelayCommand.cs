/*
 * Wraps an execute delegate and an optional predicate as an ICommand. CanExecute is true when no
 * predicate was given. CanExecuteChanged is forwarded to CommandManager.RequerySuggested, so WPF
 * re-queries command state whenever it requeries commands in general.
 */
using System;
using System.Diagnostics;
using System.Windows.Input;

namespace Selnevel.elroVo.TaskTray.Gadget
{
    /// <summary>
    /// さまざまなオーバーロードのあるRelayCommand、ただし一番基本で使用しそうなのはAction,Predicateタイプ
    /// </summary>
    public class RelayCommand : ICommand
    {
        readonly Action<object> _execute;
        readonly Predicate<object> _canExecute;

        /// <summary>
        /// Action引数のみのコンストラクタ
        /// </summary>
        /// <param name="execute">dlg</param>
        public RelayCommand(Action<object> execute)
            : this(execute, null)
        { }

        /// <summary>
        /// Complete Constructor
        /// </summary>
        /// <param name="execute">实际执行的方法</param>
        /// <param name="canExecute">判断能否执行的方法</param>
        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            // A command without an action is rejected at construction, so Execute never has a null
            // delegate to call.
            if (execute == null)
                throw new ArgumentNullException("execute");

            _execute = execute;
            _canExecute = canExecute;
        }

        [DebuggerStepThrough]
        public bool CanExecute(object parameter)
        {
            return _canExecute == null ? true : _canExecute(parameter);
        }

        public event System.EventHandler CanExecuteChanged
        {
            // Handlers attach to the static CommandManager event rather than to this instance.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter)
        {
            // Calls the action without consulting CanExecute; callers that need the check must
            // make it themselves.
            _execute(parameter);
        }
    }
}
