/*
 * Adapts two delegates to the WPF ICommand interface. Execute passes the parameter to the action,
 * and CanExecute asks the optional predicate and treats a missing predicate as always enabled.
 */
using System;
using System.Windows.Input;

namespace Selnevel.elroVo.Common.SettingImportExportLib.Common
{
    public class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;
        
        /// <summary>
        /// コンストラクタ（canExecute無し）
        /// </summary>
        public RelayCommand(Action<object> execute) : this(execute, null)
        {

        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;
        }
        /// <summary>
        /// Executeが起動可能の状態かどうかに変化があった時に発生するイベント
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            // Handlers are attached to CommandManager.RequerySuggested, so WPF re-queries
            // CanExecute on its own input and focus changes instead of this class raising the
            // event.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        /// <summary>
        /// Executeメソッドを起動可能かどうか取得
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return (_canExecute == null || _canExecute(parameter));
        }


        /// <summary>
        /// Executeが実行。
        /// </summary>
        public void Execute(object parameter)
        {
            _execute(parameter);
        }

    }

}
