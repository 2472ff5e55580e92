/*
 * Annotation-append variant of the checkout folder item open command. The constructor allows the
 * annotation editor and selects READ_ONLY_AUTH checkout mode. Execute runs the inherited open work
 * and completion handlers on the base class's background Worker.
 */
namespace Selnevel.elroVo.Browser.Command.Output
{
    using Selnevel.elroVo.Browser.Common;
    using Selnevel.elroVo.Browser.ViewModel.Common;
    using Selnevel.elroVo.Browser.ViewModel.Logic;
    using System.Collections.Generic;
    using System.Reflection;

    /// <summary>
    /// チェックアウトフォルダアイテムの注釈追加
    /// </summary>
    [System.CLSCompliant( false )]
    public class CDtCheckoutFolderItemAnnotationAppendCommand : CDtCheckoutFolderItemOpenCommand
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_logicViewModel">ロジック共通ViewModel</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_navigationPaneTreeItemViewModel">ナビゲーション検索結果のもとになったアイテム</param>
        /// <param name="i_targetViewItemInfoList">作用対象（チェックアウトフォルダ）アイテムのリスト</param>
        public CDtCheckoutFolderItemAnnotationAppendCommand( CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_navigationPaneTreeItemViewModel, IList<IDtViewItemInfo> i_targetViewItemInfoList )
            : base( i_logicViewModel, i_commandParameter, i_navigationPaneTreeItemViewModel, i_targetViewItemInfoList )
        {
            // Both values are set in the constructor, so they are in place before Execute hands
            // control to the inherited open handlers.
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
                CDtDefines.Logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );

                // The completion and work handlers are attached before starting. The worker runs
                // DoFileOpenWorkEventHandler in the background and
                // WorkerRunWorkerCompletedEventHandler when it finishes.
                this.Worker.RunWorkerCompleted += this.WorkerRunWorkerCompletedEventHandler;
                this.Worker.DoWork += this.DoFileOpenWorkEventHandler;
                this.Worker.RunWorkerAsync();
            }
            finally
            {
                // This is logged as soon as the worker is started, not when the open finishes.
                CDtDefines.Logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
            }
        }
    }
}
