using System;
using System.Globalization;
using System.Windows.Input;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Common
{
    /// <summary>
    /// 統合エディタのコマンドクラス。実行処理と実行可否判定処理を中継する。
    /// </summary>
    /// <remarks>
    /// With a common status view model the command cannot run while the editor window is still
    /// starting or is ending; the given can-execute method is asked only after that. Without one
    /// only the can-execute method decides (no method means always executable). A logged command
    /// writes its execute method to the command log before running it. It is a relay command of the
    /// MVVM toolkit, so it can stand where one is expected; WPF calls it through ICommand.
    /// </remarks>
    public class CDtIntegrateRelayCommand : CDtRelayCommand, ICommand
    {
        #region フィールド

        /// <summary>実行処理</summary>
        private readonly Action<object> m_execute;

        /// <summary>コマンドの実行をログに出力するかどうか</summary>
        private readonly bool m_isLogCommand;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// 常に実行可能なコマンドを生成する。
        /// </summary>
        /// <param name="i_execute">実行処理</param>
        public CDtIntegrateRelayCommand(Action<object> i_execute)
            : this(i_execute, null, null, true)
        {
        }

        /// <summary>
        /// 常に実行可能なコマンドを生成する。
        /// </summary>
        /// <param name="i_execute">実行処理</param>
        /// <param name="i_isLogCommand">コマンドの実行をログに出力するかどうか</param>
        public CDtIntegrateRelayCommand(Action<object> i_execute, bool i_isLogCommand)
            : this(i_execute, null, null, i_isLogCommand)
        {
        }

        /// <summary>
        /// 共通ステータスを指定して常に実行可能なコマンドを生成する。
        /// </summary>
        /// <param name="i_execute">実行処理</param>
        /// <param name="i_commonStatusViewModel">共通ステータス</param>
        public CDtIntegrateRelayCommand(Action<object> i_execute, CDtCommonStatusViewModel i_commonStatusViewModel)
            : this(i_execute, null, i_commonStatusViewModel, true)
        {
        }

        /// <summary>
        /// 共通ステータスを指定して常に実行可能なコマンドを生成する。
        /// </summary>
        /// <param name="i_execute">実行処理</param>
        /// <param name="i_commonStatusViewModel">共通ステータス</param>
        /// <param name="i_isLogCommand">コマンドの実行をログに出力するかどうか</param>
        public CDtIntegrateRelayCommand(Action<object> i_execute, CDtCommonStatusViewModel i_commonStatusViewModel, bool i_isLogCommand)
            : this(i_execute, null, i_commonStatusViewModel, i_isLogCommand)
        {
        }

        /// <summary>
        /// 実行可否判定処理を指定してコマンドを生成する。
        /// </summary>
        /// <param name="i_execute">実行処理</param>
        /// <param name="i_canExecute">実行可否判定処理</param>
        public CDtIntegrateRelayCommand(Action<object> i_execute, Predicate<object> i_canExecute)
            : this(i_execute, i_canExecute, null, true)
        {
        }

        /// <summary>
        /// 実行可否判定処理と共通ステータスを指定してコマンドを生成する。
        /// </summary>
        /// <param name="i_execute">実行処理</param>
        /// <param name="i_canExecute">実行可否判定処理</param>
        /// <param name="i_commonStatusViewModel">共通ステータス</param>
        public CDtIntegrateRelayCommand(Action<object> i_execute, Predicate<object> i_canExecute, CDtCommonStatusViewModel i_commonStatusViewModel)
            : this(i_execute, i_canExecute, i_commonStatusViewModel, true)
        {
        }

        /// <summary>
        /// 実行可否判定処理と共通ステータスを指定してコマンドを生成する。
        /// </summary>
        /// <param name="i_execute">実行処理</param>
        /// <param name="i_canExecute">実行可否判定処理</param>
        /// <param name="i_commonStatusViewModel">共通ステータス</param>
        /// <param name="i_isLogCommand">コマンドの実行をログに出力するかどうか</param>
        public CDtIntegrateRelayCommand(Action<object> i_execute, Predicate<object> i_canExecute, CDtCommonStatusViewModel i_commonStatusViewModel, bool i_isLogCommand)
            : base(i_execute, i_canExecute)
        {
            if (i_execute == null)
            {
                throw new ArgumentNullException("i_execute");
            }

            this.m_execute = i_execute;
            this.CommonStatusViewModel = i_commonStatusViewModel;
            this.m_isLogCommand = i_isLogCommand;
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// 共通ステータス (指定されていない場合は null)
        /// </summary>
        protected CDtCommonStatusViewModel CommonStatusViewModel { get; private set; }

        #endregion

        #region ICommand メンバ

        /// <summary>
        /// コマンドが実行できるかどうかを判断する。
        /// </summary>
        /// <param name="i_parameter">コマンドパラメータ</param>
        /// <returns>実行できる場合は true</returns>
        public new virtual bool CanExecute(object i_parameter)
        {
            CDtCommonStatusViewModel commonStatus = this.CommonStatusViewModel;
            if (commonStatus != null && (commonStatus.IsStarting || commonStatus.IsEnding))
            {
                return false;
            }

            return base.CanExecute(i_parameter);
        }

        /// <summary>
        /// コマンドを実行する。
        /// </summary>
        /// <param name="i_parameter">コマンドパラメータ</param>
        public new virtual void Execute(object i_parameter)
        {
            if (this.m_isLogCommand)
            {
                CDtDefines.Logger.LogCommand(this.getCommandID(), "Parameter={0}", i_parameter);
            }

            this.m_execute(i_parameter);
        }

        #endregion

        #region メソッド

        /// <summary>
        /// 文字列表現を返す。
        /// </summary>
        /// <returns>文字列表現</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} Command: {1}", base.ToString(), this.getCommandID());
        }

        /// <summary>
        /// ログに出力するコマンドID (実行処理の型名とメソッド名)
        /// </summary>
        /// <returns>コマンドID</returns>
        private string getCommandID()
        {
            var method = this.m_execute.Method;
            string typeName = (method.DeclaringType != null) ? method.DeclaringType.Name : string.Empty;
            return typeName + "." + method.Name;
        }

        #endregion
    }
}
