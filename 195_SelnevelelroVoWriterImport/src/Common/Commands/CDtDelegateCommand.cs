using System;
using System.Windows.Input;

namespace Selnevel.elroVo.Writer.Import.Common.Commands
{
    /// <summary>
    /// デリゲートを実行するコマンド
    /// </summary>
    /// <remarks>
    /// A command whose Execute runs the given action and whose CanExecute asks the given
    /// predicate (always true when none is given). CanExecuteChanged follows WPF's command
    /// manager, so bound buttons re-query it.
    /// </remarks>
    public class CDtDelegateCommand : ICommand
    {
        #region Member

        /// <summary>
        /// 実行処理
        /// </summary>
        private readonly Action m_execute;

        /// <summary>
        /// 実行可否判定処理
        /// </summary>
        private readonly Func<object, bool> m_canExecute;

        #endregion

        #region Event

        /// <summary>
        /// 実行可否変更イベント
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_execute">実行処理</param>
        /// <param name="i_canExecute">実行可否判定処理(nullの場合は常に実行可)</param>
        public CDtDelegateCommand(Action i_execute, Func<object, bool> i_canExecute)
        {
            if (i_execute == null)
            {
                throw new ArgumentNullException("i_execute");
            }

            m_execute = i_execute;
            m_canExecute = i_canExecute;
        }

        #endregion

        #region Method

        /// <summary>
        /// 実行可否を判定する
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        /// <returns>実行可否</returns>
        public bool CanExecute(object i_parameter)
        {
            return (m_canExecute == null) || m_canExecute(i_parameter);
        }

        /// <summary>
        /// コマンドを実行する
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        public void Execute(object i_parameter)
        {
            m_execute();
        }

        /// <summary>
        /// 実行可能な場合にコマンドを実行する
        /// </summary>
        /// <param name="i_command">コマンド(nullの場合は何もしない)</param>
        /// <param name="i_parameter">パラメータ</param>
        public static void RaiseExecuteCommand(ICommand i_command, object i_parameter)
        {
            if ((i_command != null) && i_command.CanExecute(i_parameter))
            {
                i_command.Execute(i_parameter);
            }
        }

        #endregion
    }
}
