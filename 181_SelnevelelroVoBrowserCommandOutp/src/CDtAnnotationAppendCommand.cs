/*
 * Opens the selected items through the inherited file-open flow, with the annotation editor
 * allowed and the checkout mode set to READ_ONLY_AUTH. The constructor sets both before anything
 * runs. Execute then attaches the base class's open-work and completion handlers to the shared
 * Worker and starts it in the background.
 */
namespace Selnevel.elroVo.Browser.Command.Output
{
    using Selnevel.elroVo.Browser.Common;
    using Selnevel.elroVo.Browser.ViewModel.Common;
    using Selnevel.elroVo.Browser.ViewModel.Logic;
    using System;
    using System.Collections.Generic;
    using System.Reflection;

    /// <summary>
    /// 注釈追加のCommand
    /// </summary>
    [System.CLSCompliant(false)]
    public class CDtAnnotationAppendCommand : CDtFileOpenCommand
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_logicViewModel">ロジック共通ViewModel</param>
        /// <param name="i_commandParameter">コマンドラインパラメータ</param>
        /// <param name="i_navigationPaneTreeViewItemModel">ナビゲーション検索結果のもと</param>
        /// <param name="i_targetViewItemInfoList">取得対象の情報</param>
        public CDtAnnotationAppendCommand( CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_navigationPaneTreeViewItemModel, IList<IDtViewItemInfo> i_targetViewItemInfoList ) : base( i_logicViewModel, i_commandParameter, i_navigationPaneTreeViewItemModel, i_targetViewItemInfoList )
        {
            // These two settings are what set this command apart from a plain open. They are fixed
            // here, so they hold for the whole life of the command.
            this.AnnotationEditorOpenable = true;
            this.CheckOutMode = DtCheckoutMode.READ_ONLY_AUTH;
        }

        /// <summary>
        /// コマンドの実行
        /// </summary>
        public override void Execute()
        {
            try
            {
                CDtDefines.Logger.LogPerformanceStart( "ItemOpenAnnotationCommand" );
                CDtDefines.Logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );

                // Handlers must be attached before RunWorkerAsync; otherwise the worker would
                // start with no work to do and no completion step.
                this.Worker.RunWorkerCompleted += this.WorkerRunWorkerCompletedEventHandler;
                this.Worker.DoWork += this.DoFileOpenWorkEventHandler;
                this.Worker.RunWorkerAsync();
            }
            finally
            {
                // RunWorkerAsync returns at once, so this end entry is written while the open may
                // still be running.
                CDtDefines.Logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
            }
        }
    }
}
