/*
 * Base class for input-bar scan commands. The constructor validates the view model and the command
 * parameter before passing them to CDtActionCommandBase, and otherwise only logs. The owner window
 * and the scan worker are public properties that the caller sets after construction.
 */
using Selnevel.elroVo.Browser.Dialog;
using System.Windows;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Browser.ViewModel.Common;
using System.Reflection;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.Command.Input
{
    /// <summary>
    /// 入力バーから起動するスキャン処理実行時の処理をまとめた基底クラス。
    /// </summary>
    public class CDtScanActionCommandBase:CDtActionCommandBase
    {
        /// <summary>
        /// オーナウィンドウ
        /// </summary>
        public Window WindowProperty { get; set; }

        /// <summary>
        /// スキャン処理を行うワーカークラスのプロパティ
        /// </summary>
        public CDtScanBusinessWorkerBase WorkerProperty { get; set; }

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <param name="i_commandParameter">コマンド引数</param>
        public CDtScanActionCommandBase(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter)
            : base(
            CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel"),
            CDtBrowserUtility.ValidateArgument<CDtCommandParameter>(i_commandParameter, "i_commandParameter"))
        {
            // The arguments are validated inside the base-constructor call, so a null argument
            // fails before this logging runs.
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
    }
}
