using System.Collections.Generic;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// Search Run by Command and in the quantity to the operation
    /// </summary>
    public static class CDtSearchCommandIdList
    {
        /// <summary>
        /// Confirmation required other than Search
        /// </summary>
        private static IList<DtCommandId> s_needToCheckForMainWindow;

        #region public

        /// <summary>
        /// Confirmation required other than Search
        /// </summary>
        public static IList<DtCommandId> NeedToCheckForMainWindow
        {
            get
            {
                // The list is built on the first read, and every later read returns the same list
                // instance.
                if (s_needToCheckForMainWindow == null)
                {
                    setCommandList();
                }
                // Callers always get a non-null list, because the null case is filled in just
                // above.
                return s_needToCheckForMainWindow;
            }
        }
        #endregion

        /// <summary>
        /// Command List settings
        /// </summary>
        private static void setCommandList()
        {
            // Adding or removing an id here changes which commands get the check. The order of the
            // entries has no effect on whether an id is present. SearchConditionExecuteCommandId
            // is also in CDtPreviewEditCommandIdList, so changing it here does not remove it from
            // that list.
            s_needToCheckForMainWindow = new List<DtCommandId>()
            {
                DtCommandId.ItemOpenCommandId,                    DtCommandId.FileOpenReadOnlyCommandId,
                DtCommandId.PdfApplicationOpenCommandId,          DtCommandId.LocationOfFileOpenCommandId,
                DtCommandId.ItemOpenAnnotationCommandId,          DtCommandId.ItemOpenBinderCommandId,
                DtCommandId.PrintCommandId,                       DtCommandId.FileCheckoutCommandId,
                DtCommandId.FileCheckoutCancelCommandId,          DtCommandId.FileCheckinCommandId,
                DtCommandId.FileVersionListShowCommandId,         DtCommandId.FileUploadCommandId,
                DtCommandId.ExportCommandId,                      DtCommandId.ItemCutCommandId,
                DtCommandId.ItemCopyCommandId,                    DtCommandId.ItemDeleteCommandId,
                DtCommandId.ItemRenameStartCommandId,             DtCommandId.MemoEditCommandId,
                DtCommandId.MemoUpdateCommandId,                  DtCommandId.FolderColorSettingCommandId,
                DtCommandId.FolderMonitorCommandId,               DtCommandId.FolderAddOrEditAutoExecutionCommandId,
                DtCommandId.FolderStartOrSuspendAutoExecutionCommandId,
                DtCommandId.SortNameCommandId,                    DtCommandId.SortModifiedCommandId,
                DtCommandId.SortFileTypeCommandId,                DtCommandId.SortSizeCommandId,
                DtCommandId.DetailedIndicationSetCommandId,       DtCommandId.SortWithoutMenuCommandId,
                DtCommandId.SortAscendingCommandId,               DtCommandId.SortDescendingCommandId,
                DtCommandId.ItemCompleteDeleteCommandId,
                DtCommandId.LargeThumbnailShowCommandId,          DtCommandId.MiddleThumbnailShowCommandId,
                DtCommandId.SmallThumbnailShowCommandId,          DtCommandId.ListShowCommandId,
                DtCommandId.SearchConditionAddButtonCommandId,    DtCommandId.SearchConditionAddCommandId,
                DtCommandId.SearchConditionsSetCommandId,         DtCommandId.SearchEasyModeCommandId,
                DtCommandId.SearchDetailModeCommandId,            DtCommandId.SearchConditionExecuteCommandId,
                DtCommandId.SearchConditionsShowCommandId,
            };
        }
    }
}
