/*
 * Base class for input-bar commands that edit send buttons. The constructor validates the view
 * model and the command parameter, then passes them to CDtActionCommandBase. It links the given
 * worker by giving it this command's LogicViewModel and subscribing the inherited completion
 * handler to its RunWorkerCompleted event. The parameterless constructor leaves Worker unset.
 */
using Selnevel.elroVo.Browser.ViewModel.Logic;
using System.Reflection;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.Common;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.Command.Input
{
    /// <summary>
    /// 入力バーから起動する送信ボタン編集に関してコマンド実行時の処理をまとめた基底クラス。
    /// </summary>
    public class CDtSBSettingActionCommandBase : CDtActionCommandBase
    {
        /// <summary>
        /// 送信ボタン編集処理用のワーカー。
        /// </summary>
        private CDtSBSettingBusinessWorkerBase m_worker;

        /// <summary>
        /// 送信ボタン編集処理用のワーカー
        /// </summary>
        public CDtSBSettingBusinessWorkerBase Worker
        {
            get
            {
                // This is null when the parameterless constructor was used, because only setMember
                // assigns it.
                return this.m_worker;
            }
        }

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtSBSettingActionCommandBase()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <param name="i_commandParameter">コマンド引数</param>
        /// <param name="i_worker">送信ボタン編集処理用のワーカクラス</param>
        public CDtSBSettingActionCommandBase(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            CDtSBSettingBusinessWorkerBase i_worker)
            : base(
            CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel"),
            CDtBrowserUtility.ValidateArgument<CDtCommandParameter>(i_commandParameter, "i_commandParameter"))
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
                // setMember runs after the base constructor, so LogicViewModel is already set when
                // it is copied to the worker.
                this.setMember(i_worker);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// 本クラスを生成するときに渡された値をメンバ変数に設定
        /// </summary>
        /// <param name="i_worker">送信ボタン編集処理用のワーカクラス</param>
        private void setMember(CDtSBSettingBusinessWorkerBase i_worker)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
                // The worker is taken as given. Its LogicViewModel must be set here before it
                // runs, because its dialogs read Agent and InputBarManager from it.
                this.m_worker = i_worker;
                this.m_worker.LogicViewModel = this.LogicViewModel;
                // Subscribing here routes the worker's final result to
                // WorkerCompletedEventHandler, which this command inherits.
                this.m_worker.RunWorkerCompleted += WorkerCompletedEventHandler;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
            }
        }
        #endregion
    }
}
