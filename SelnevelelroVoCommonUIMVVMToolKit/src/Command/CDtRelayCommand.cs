using System;
using System.Windows.Input;

namespace Selnevel.elroVo.CommonUI.MVVMToolKit.Command
{
    /// <summary>
    /// デリゲートを実行するコマンドクラス
    /// </summary>
    /// <remarks>
    /// Execute runs the given action with the parameter. CanExecute asks the given predicate, and is true
    /// when none was given. CanExecuteChanged follows CommandManager.RequerySuggested, so the bound controls
    /// ask again whenever WPF requeries its commands (CommandManager.InvalidateRequerySuggested).
    /// </remarks>
    public class CDtRelayCommand : ICommand
    {
        #region メンバ変数

        /// <summary>実行処理</summary>
        private readonly Action<object> m_execute;

        /// <summary>実行可否判定処理 (null: 常に実行可)</summary>
        private readonly Predicate<object> m_canExecute;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// 常に実行可能なコマンドを生成する
        /// </summary>
        /// <param name="i_execute">実行処理</param>
        public CDtRelayCommand(Action<object> i_execute)
            : this(i_execute, null)
        {
        }

        /// <summary>
        /// コマンドを生成する
        /// </summary>
        /// <param name="i_execute">実行処理</param>
        /// <param name="i_canExecute">実行可否判定処理</param>
        public CDtRelayCommand(Action<object> i_execute, Predicate<object> i_canExecute)
        {
            m_execute = i_execute;
            m_canExecute = i_canExecute;
        }

        #endregion

        #region イベント

        /// <summary>
        /// 実行可否の変更イベント
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// コマンドが実行可能か判定する
        /// </summary>
        /// <param name="i_parameter">コマンドパラメータ</param>
        /// <returns>実行可能な場合 true</returns>
        public bool CanExecute(object i_parameter)
        {
            return m_canExecute == null || m_canExecute(i_parameter);
        }

        /// <summary>
        /// コマンドを実行する
        /// </summary>
        /// <param name="i_parameter">コマンドパラメータ</param>
        public void Execute(object i_parameter)
        {
            m_execute(i_parameter);
        }

        #endregion
    }
}
