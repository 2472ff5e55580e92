/*
 * Implements ICommand by passing calls to delegates given to the constructor: an execute action
 * and an optional predicate that allows or blocks it. CanExecuteChanged is tied to WPF's
 * CommandManager.RequerySuggested, so commands are checked again on WPF's general requery signal
 * rather than when this class raises anything. Execute writes the target and method of the
 * delegate to the log, runs it and logs any exception before rethrowing it.
 */
using System;
using System.Diagnostics;
using Selnevel.iW.Common.Library.Log;
using System.Windows.Input;

namespace Selnevel.elroVo.TaskTray.PrinterMonitor
{
    /// <summary>
    /// イベントハンドラ実現用コマンド
    /// </summary>
    public class RelayCommand : ICommand
    {
        /// <summary>
        /// The logger is created once for all instances, under the same module ID as the
        /// application.
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("TPM");

        /// <summary>
        /// Execute用イベントハンドラ
        /// </summary>
        private readonly Action<object> m_execute;

        /// <summary>
        /// CanExecute用イベントハンドラ
        /// </summary>
        private readonly Predicate<object> m_canExecute;

        /// <summary> モジュールID </summary>
        private const string s_moduleId = "TPM";

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="execute">Execute用ハンドラ</param>
        public RelayCommand(Action<object> execute)
            : this(execute, null)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="execute">Execute用ハンドラ</param>
        /// <param name="canExecute">CanExecute用ハンドラ</param>
        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            m_execute = execute;
            m_canExecute = canExecute;
        }

        /// <summary>
        /// CanExecuteチェック
        /// </summary>
        /// <param name="parameter">パラメータ</param>
        /// <returns>チェック結果(true:実行可/false:実行不可)</returns>
        [DebuggerStepThrough]
        public bool CanExecute(object parameter)
        {
            // A command built with a null execute action never reports that it can run.
            if (m_execute == null) return false;
            // With no predicate, the command can always run.
            if (m_canExecute == null) return true;
            return m_canExecute(parameter);
        }

        /// <summary>
        /// コマンド実行変更イベント
        /// </summary>
        public event EventHandler CanExecuteChanged 
        {
            // Handlers go straight to CommandManager.RequerySuggested, which WPF raises on input
            // and focus changes. CommandManager keeps these handlers only weakly, so a subscriber
            // must hold its own reference to its handler.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }
        
        /// <summary>
        /// コマンド実行用イベントハンドラ
        /// </summary>
        /// <param name="parameter">パラメータ</param>
        public void Execute(object parameter)
        {
            try
            {
                // The start entry records the delegate's target and method name and the parameter,
                // or "null" when there is no parameter.
                s_logger.LogFunctionStart("RelayCommand", "Method={0}, Parameter={1}"
                                         ,m_execute.Target + @"." + m_execute.Method.Name
                                         , null == parameter ? "null" : parameter.ToString());
                m_execute(parameter);
            }
            catch (Exception ex)
            {
                s_logger.LogErrorException(ex);
                // Rethrowing keeps the original stack trace, so the caller still sees the
                // exception after it has been logged.
                throw;
            }
            finally
            {
                s_logger.LogFunctionEnd("RelayCommand"
                                         ,"Method={0}"
                                         , m_execute.Target + @"." + m_execute.Method.Name);
            }
        }

        /// <summary>
        /// クラス型取得
        /// </summary>
        /// <returns>クラス型(オーバーライド)</returns>
        public override string ToString()
        {
            // The text has the same target-dot-method form that Execute writes to the log.
            return m_execute.Target.ToString() + @"." + m_execute.Method.Name.ToString();
        }
    }
}
