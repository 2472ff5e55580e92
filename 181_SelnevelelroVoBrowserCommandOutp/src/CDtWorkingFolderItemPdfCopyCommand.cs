/*
 * Copies a working folder PDF by reusing CDtPdfCopyCommand's copy flow with a single target item.
 * The constructor appends the given item to TargetViewItemInfoList. Execute builds a copy progress
 * dialog tied to the shared Worker, then attaches the progress, completion and PDF work handlers
 * and starts the worker in the background.
 */
using System;
using System.Reflection;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;

namespace Selnevel.elroVo.Browser.Command.Output
{
    /// <summary>
    /// PDFをコピーするコマンドクラスです（ワーキングフォルダ）
    /// </summary>
    [System.CLSCompliant(false)]
    public class CDtWorkingFolderItemPdfCopyCommand : CDtPdfCopyCommand
    {
        #region Constructor
        /// <summary>
        /// worker側からのみ呼ばれるコンストラクタ
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <param name="i_parentNavigationTreeItem">存在一覧（コピー元）</param>
        /// <param name="i_dropTreeItem">コピー先</param>
        /// <param name="i_workingFolderItem">対象のワーキングフォルダアイテム</param>
        public CDtWorkingFolderItemPdfCopyCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationTreeItem, CDtTreeItemViewModel i_dropTreeItem, CDtWorkingFolderItem i_workingFolderItem)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationTreeItem, i_dropTreeItem)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // The item is appended to whatever TargetViewItemInfoList holds once the base
                // constructor has run.
                TargetViewItemInfoList.Add(i_workingFolderItem);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion //Constructor

        #region Overridden Method
        /// <summary>
        /// コマンド実行
        /// </summary>
        public override void Execute()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // The third slot carries the cancel-button handler and the fourth the Worker, so
                // the dialog's cancel can reach the running work. The last slot is a localized
                // text.
                Object[] argument = new Object[]
                {
                    null
                    , null
                    , new System.Windows.RoutedEventHandler(CopyDialogCancelButtonClickEventHandler)
                    , Worker
                    , CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0022")
                };
                CDtDialogData dialogData = new CDtDialogData(OwnerWindowInfo.OwnerWindow
                    , CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0019")
                    , null
                    , argument);
                // ProgressDialog is set before any handler is attached or the worker is started,
                // so it already exists when progress or completion events arrive.
                ProgressDialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(Dialog.CDtCopyDialog), dialogData);

                Worker.ProgressChanged += ProgressChangedEventHandler;
                Worker.RunWorkerCompleted += CompletedEventHandler;
                Worker.DoWork += DoControlPdfWorkEventHandler;
                Worker.RunWorkerAsync();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion //Overridden Method
    }
}
