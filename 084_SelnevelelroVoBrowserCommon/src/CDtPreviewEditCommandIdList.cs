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
            // SearchConditionExecuteCommandId is in CDtSearchCommandIdList as well.
            s_executableEditingCommand = new List<DtCommandId>()
            {
                DtCommandId.PreviewEditCommandId, DtCommandId.PdfDeleteCommandId,
                DtCommandId.PdfReversalCommandId, DtCommandId.PdfPagesRotateLeftCommandId,
                DtCommandId.PdfPagesRotate180CommandId, DtCommandId.PdfPagesRotateRightCommandId,
                DtCommandId.PdfAllPagesRotateLeftCommandId, DtCommandId.PdfAllPagesRotate180CommandId,
                DtCommandId.PdfAllPagesRotateRightCommandId, DtCommandId.PdfEditUndoCommandId,
                DtCommandId.PdfEditRedoCommandId, DtCommandId.PdfPagesExportCommandId,
                DtCommandId.OnlineManualPortalShowCommandId, DtCommandId.ManualPortalShowCommandId,
                DtCommandId.SelnevelHomePageShowCommandId, DtCommandId.VersionInformationShowCommandId,
                DtCommandId.FeederInformationShowCommandId, DtCommandId.SearchWindowShowCommandId,
                DtCommandId.SearchEasyExecuteCommandId, DtCommandId.SearchFolderReferenceCommandId,
                DtCommandId.SearchExecuteCommandId, DtCommandId.SearchConditionExecuteCommandId,
                DtCommandId.SearchInitializedCommandId, DtCommandId.SearchContentRenderedCommandId,
                DtCommandId.SearchEasyHisitoriesSetCommandId, DtCommandId.SearchClosingCommandId,
                DtCommandId.SearchLocationChangeCommandId,
                DtCommandId.SearchIndexSaveCommandId, DtCommandId.SearchDBSaveCommandId,
                DtCommandId.SearchCategoryContentsSaveCommandId, DtCommandId.SearchCategoryIndexSaveCommandId,
                DtCommandId.SearchCategorySynonymDictionarySaveCommandId, DtCommandId.SearchPropertyChangeCommandId,
                DtCommandId.SearchClearCommandId, DtCommandId.SearchCancelCommandId,
                DtCommandId.OutputIconAddCommandId, DtCommandId.OutputIconCheckCommandId,
                DtCommandId.OutputIconColorEditCommandId, DtCommandId.OutputIconDropPageCommandId,
                DtCommandId.OutputIconEditCommandId, DtCommandId.OutputIconExecuteCommandId,
                DtCommandId.OutputIconOuterRemoveCommandId, DtCommandId.OutputIconPluralAddCommandId,
                DtCommandId.OutputIconRemoveCommandId, DtCommandId.OutputIconSettingExportCommandId,
                DtCommandId.OutputIconShowRemoteUICommandId, DtCommandId.OutputIconSortCommandId,
                DtCommandId.OutputPrinterDropCommandId
            };
        }
    }
}
