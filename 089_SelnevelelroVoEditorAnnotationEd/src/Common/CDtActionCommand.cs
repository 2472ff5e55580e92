/*
 * Wraps caller-supplied delegates as a WPF ICommand so bindings can run an action and ask whether
 * it is enabled. Each of the two constructors stores either a void action or a result-returning
 * function, together with an optional predicate. Execute goes through ExecuteWithResult, which
 * runs whichever delegate is set. CanExecuteChanged raises no event of its own: it passes
 * subscribers on to CommandManager.RequerySuggested, so WPF re-queries CanExecute whenever the
 * command manager suggests it.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Input;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common
{
    /// <summary>
    /// マウス操作の振る舞いを指定するコマンドクラスです。
    /// </summary>
    internal class CDtActionCommand : ICommand
    {
        #region Delegate

        /// <summary>
        /// 実行のアクションを設定します。
        /// </summary>
        private Action<object> m_executeMethod;

        /// <summary>
        /// 実行のアクションを設定して、結果を返します。
        /// </summary>
        private Func<object, object> m_executeWithResultMethod;

        /// <summary>
        /// 実行判断のアクションを設定します。
        /// </summary>
        private Func<object, bool> m_canExecuteMethod;

        #endregion

        #region Event handler

        /// <summary>
        /// CanExecuteChanged イベントが発生した場合のイベントハンドラです。
        /// </summary>
        private EventHandler m_canExecuteChangedHandler;

        #endregion

        #region ICommand member

        /// <summary>
        /// Command実行可能性が操作されます。
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            // Attaching subscribes the handler to the global CommandManager.RequerySuggested
            // event, so it fires on WPF's own requery triggers rather than on any call made in
            // this class.
            add
            {
                CommandManager.RequerySuggested += value;
                m_canExecuteChangedHandler = value;
            }

            // Detaching removes the handler from CommandManager.RequerySuggested and clears the
            // stored field.
            remove
            {
                CommandManager.RequerySuggested -= value;
                m_canExecuteChangedHandler = null;
            }
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the CDtActionCommand class.
        /// </summary>
        private CDtActionCommand()
        {
        }

        /// <summary>
        /// Initializes a new instance of the CDtActionCommand class.
        /// </summary>
        /// <param name="i_execute">実行時の動作内容</param>
        /// <param name="i_canExecute">実行可能な条件</param>
        internal CDtActionCommand(Action<object> i_execute, Func<object, bool> i_canExecute)
        {
            // This overload stores only the void action, so ExecuteWithResult runs it and returns
            // null.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_execute, i_canExecute);
                this.m_executeMethod = i_execute;
                this.m_canExecuteMethod = i_canExecute;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Initializes a new instance of the CDtActionCommand class.
        /// </summary>
        /// <param name="i_execute">実行時の動作内容</param>
        /// <param name="i_canExecute">実行可能な条件</param>
        internal CDtActionCommand(Func<object, object> i_execute, Func<object, bool> i_canExecute)
        {
            // This overload stores only the result-returning function, which ExecuteWithResult
            // calls because no void action is stored.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_execute, i_canExecute);
                this.m_executeWithResultMethod = i_execute;
                this.m_canExecuteMethod = i_canExecute;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 実行が可能かどうかを判断します。
        /// </summary>
        /// <param name="parameter">パラメータ</param>
        /// <returns>判定結果</returns>
        public bool CanExecute(object parameter)
        {
            // Without a predicate the command always reports itself enabled. With one, the
            // predicate's answer for the given parameter is returned.
            bool canExecute = true;
            if (this.m_canExecuteMethod != null)
            {
               canExecute = this.m_canExecuteMethod(parameter);
            }

            return canExecute;
        }

        /// <summary>
        /// 実行します。
        /// </summary>
        /// <param name="parameter">結果</param>
        public void Execute(object parameter)
        {
            // The value from ExecuteWithResult is discarded, because ICommand.Execute returns
            // nothing.
            ExecuteWithResult(parameter);
        }

        /// <summary>
        /// 実行します。
        /// </summary>
        /// <param name="i_parameter">実行時の引数</param>
        /// <returns>実行結果。設定されたExecuteWithResultMethodから取得した結果。そうでない場合はnull。</returns>
        public object ExecuteWithResult(object i_parameter)
        {
            object result = null;
            // The void action takes precedence. Each constructor sets only one of the two delegate
            // fields, so at most one branch runs. If neither delegate is set, nothing runs and
            // null is returned.
            if (this.m_executeMethod != null)
            {
                this.m_executeMethod(i_parameter);
            }
            else if (this.m_executeWithResultMethod != null)
            {
                result = this.m_executeWithResultMethod(i_parameter);
            }

            return result;
        }
    }
}
