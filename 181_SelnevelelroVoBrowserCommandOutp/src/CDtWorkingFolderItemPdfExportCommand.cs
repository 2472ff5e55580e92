/*
 * Exports pages of a working folder PDF to a destination path by reusing CDtPdfExportCommand, with
 * the constructor's item as its single target. Only the constructor is added: it passes the
 * destination path to the base and appends the item to TargetViewItemInfoList, logging start and
 * end even if the add throws.
 */
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.Command.Output
{
    /// <summary>
    /// 選択中ワーキングフォルダPDFに対するページエクスポートを実行するクラスです
    /// </summary>
    [System.CLSCompliant(false)]
    public class CDtWorkingFolderItemPdfExportCommand : CDtPdfExportCommand
    {
        #region Constructor
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public CDtWorkingFolderItemPdfExportCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationTreeItem, CDtWorkingFolderItem i_workingFolderItem, string i_destPath)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationTreeItem, i_destPath)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());
                TargetViewItemInfoList.Add(i_workingFolderItem);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }
        #endregion //Constructor
    }
}
