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
            // entries has no effect on whether an id is present. DtWI_0001_0037
            // is also in CDtPreviewEditCommandIdList, so changing it here does not remove it from
            // that list.
            s_needToCheckForMainWindow = new List<DtCommandId>()
            {
                DtCommandId.OpenLocalFile,                    DtCommandId.OpenReadonly,
                DtCommandId.OpenPdfApplication,          DtCommandId.LocationOfFileOpen,
                DtCommandId.OpenAnnotation,          DtCommandId.OpenBinder,
                DtCommandId.Print,                       DtCommandId.FileCheckout,
                DtCommandId.FileCheckoutCancel,          DtCommandId.FileCheckin,
                DtCommandId.DisplayVersionListDialog,         DtCommandId.FileUpload,
                DtCommandId.Export,                      DtCommandId.Cut,
                DtCommandId.Copy,                    DtCommandId.Delete,
                DtCommandId.RenameStart,             DtCommandId.MemoEdit,
                DtCommandId.MemoUpdate,                  DtCommandId.FolderBackgroundColorChange,
                DtCommandId.FolderMonitorWithEmphasis,               DtCommandId.FolderAddOrEditAutoExecutionCommandId,
                DtCommandId.AutoExecution, DtCommandId.StopAutoExecution,
                DtCommandId.SortByFileName,                    DtCommandId.SortByUpdateDateTime,
                DtCommandId.SortByFileType,                DtCommandId.SortByFileSize,
                DtCommandId.DisplayColumnSettingDialog,       DtCommandId.SortWithoutMenuCommandId,
                DtCommandId.SortByAscending,               DtCommandId.SortByDescending,
                DtCommandId.ItemCompleteDeleteCommandId,
                DtCommandId.ChangeLargeIcons,          DtCommandId.ChangeMiddleIcons,
                DtCommandId.ChangeSmallIcons,          DtCommandId.ChangeList,
                DtCommandId.DtWI_0001_0033,    DtCommandId.DtWI_0001_0034,
                DtCommandId.DtWI_0001_0035,         DtCommandId.DtWI_0001_0028,
                DtCommandId.DtWI_0001_0029,            DtCommandId.DtWI_0001_0037,
                DtCommandId.DtWI_0001_0062,
            };
        }
    }
}
