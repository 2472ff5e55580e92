using System.Collections.Generic;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// Runs command in quantities to the operation
    /// </summary>
    public static class CDtPreviewEditCommandIdList
    {
        /// <summary>
        /// Run the command to the edit
        /// </summary>
        private static IList<DtCommandId> s_executableEditingCommand;

        #region public

        /// <summary>
        /// Run the command to the edit
        /// </summary>
        public static IList<DtCommandId> ExecutableEditingCommand
        {
            get
            {
                // The list is built on the first read, and every later read returns the same list
                // instance.
                if (s_executableEditingCommand == null)
                {
                    setCommandList();
                }
                // Never null for callers, because the list is created on the first read.
                return s_executableEditingCommand;
            }
        }
        #endregion

        /// <summary>
        /// Associated with command list configuration
        /// </summary>
        private static void setCommandList()
        {
            // Besides the PDF page edits, undo and redo, this list holds the help, version, search
            // and output button commands, so those also count as runnable during editing.
            // DtWI_0001_0037 is in CDtSearchCommandIdList as well.
            s_executableEditingCommand = new List<DtCommandId>()
            {
                DtCommandId.DtFunc_PreviewEditEnd, DtCommandId.DtFunc_PdfDelete,
                DtCommandId.PdfReversalCommandId, DtCommandId.DtFunc_PagesRotateLeft,
                DtCommandId.DtFunc_PagesRotate180, DtCommandId.DtFunc_PagesRotateRight,
                DtCommandId.DtFunc_AllPagesRotateLeft, DtCommandId.DtFunc_AllPagesRotate180,
                DtCommandId.DtFunc_AllPagesRotateRight, DtCommandId.DtFunc_PdfEditUndo,
                DtCommandId.DtFunc_PdfEditRedo, DtCommandId.DtFunc_PagesExport,
                DtCommandId.Menu_HelpOnlineManual, DtCommandId.DtFunc_OnlineManualPortalShow,
                DtCommandId.Menu_HelpManual, DtCommandId.DtFunc_ManualPortalShow,
                DtCommandId.Menu_HelpSelnevelSite, DtCommandId.Menu_HelpVersionInformation,
                DtCommandId.Menu_HelpFeederInformation, DtCommandId.SearchWindowShowCommandId,
                DtCommandId.LoadSearchResultCommand, DtCommandId.SelectFolderReference,
                DtCommandId.Search, DtCommandId.DtWI_0001_0037,
                DtCommandId.DtWI_0001_0023, DtCommandId.DtWI_0001_0024,
                DtCommandId.SearchEasyHisitoriesSetCommandId, DtCommandId.DtWI_0001_0003,
                DtCommandId.SelectTargetLocation,
                DtCommandId.SelectIndexSearch, DtCommandId.SelectDataBaseSearch,
                DtCommandId.SelectCategoryContentsSearch, DtCommandId.SelectCategoryIndexSearch,
                DtCommandId.SelectCategorySynonymDictionarySearch, DtCommandId.SelectPropertyChange,
                DtCommandId.ClearSearchCondition, DtCommandId.CancelSearch,
                DtCommandId.OutputIconAdd, DtCommandId.OutputIconCheckCommandId,
                DtCommandId.OutputIconColorEdit, DtCommandId.OutputIconDrop,
                DtCommandId.OutputIconEdit, DtCommandId.OutputIconExecute,
                DtCommandId.OutputIconOuterRemoveCommandId, DtCommandId.OutputIconPluralAdd,
                DtCommandId.OutputIconRemove, DtCommandId.SaveIconSetting,
                DtCommandId.OutputIconShowRemoteUI, DtCommandId.OutputIconSort,
                DtCommandId.AddPrinterIcon
            };
        }
    }
}
