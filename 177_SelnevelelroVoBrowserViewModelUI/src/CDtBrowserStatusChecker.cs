/*
 * Decides, for one requested command, which of up to four follow-up command ids apply and what
 * check result goes with each. The constructor fills four lookup tables, each keyed by requested
 * command. Check creates a fresh result dictionary and passes it through four private checks in a
 * fixed order. Each check adds at most one entry, under its own key. The two rename checks look
 * only at the command, while the property and memo checks also read the shared status view model,
 * so their results change with that model's current flags.
 */
using System.Collections.Generic;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;

namespace Selnevel.elroVo.Browser.ViewModel.UI
{
    /// <summary>
    /// ブラウザステータス参照クラス。
    /// </summary>
    internal class CDtBrowserStatusChecker
    {
        #region メンバ変数

        /// <summary>
        /// Shared status source read on every Check call; only its IsEditProperty and IsEditMemo
        /// flags are used, and only after a command matches the property or memo table.
        /// </summary>
        CDtCommonStatusViewModel m_statusVM;
        /// <summary>
        /// Requested command to result for the rename-start check; a match is reported under the
        /// FileRenameStart key.
        /// </summary>
        IDictionary<DtCommandId, DtCheckResultType> m_checkRenameStartCommandList;
        /// <summary>
        /// Requested command to result for the rename check; a match is reported under the
        /// FileRenameEnd key regardless of any status flag.
        /// </summary>
        IDictionary<DtCommandId, DtCheckResultType> m_checkRenameCommandList;
        /// <summary>
        /// Requested command to result for the property-edit check; a match counts only while
        /// IsEditProperty is true and is reported under EditPropertyEnd.
        /// </summary>
        IDictionary<DtCommandId, DtCheckResultType> m_checkPropertyEditCommandList;
        /// <summary>
        /// Requested command to result for the memo-edit check; a match counts only while
        /// IsEditMemo is true and is reported under EditStarControlEnd.
        /// </summary>
        IDictionary<DtCommandId, DtCheckResultType> m_checkMemoEditCommandList;

        #endregion

        #region 公開メソッド

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="i_statusVM"></param>
        public CDtBrowserStatusChecker(CDtCommonStatusViewModel i_statusVM)
        {
            // Kept by reference and never checked for null here; a null model fails only when a
            // property or memo table matches, because ContainsKey is evaluated first in those
            // conditions.
            m_statusVM = i_statusVM;
            // Only one entry: requesting FileRenameStart yields OwnerCancel, the only non-Fix
            // value in any table. FileRenameStart is in none of the other tables, so
            // Check(FileRenameStart) returns just {FileRenameStart: OwnerCancel}.
            m_checkRenameStartCommandList = new Dictionary<DtCommandId, DtCheckResultType>() 
            {
                {DtCommandId.FileRenameStart, DtCheckResultType.OwnerCancel},
            };
            // The largest table; every entry maps to Fix, so any listed command yields
            // FileRenameEnd: Fix. Collection initializers call Add, so listing the same command
            // twice in this or any table would throw ArgumentException when the constructor runs.
            // To make a command also trigger this check, add it here with the wanted result.
            m_checkRenameCommandList = new Dictionary<DtCommandId, DtCheckResultType>() 
            {    
                {DtCommandId.RotateAngle90ConterClockwiseDirection, DtCheckResultType.Fix},
                {DtCommandId.RotateAngle90ClockwiseDirection, DtCheckResultType.Fix},
                {DtCommandId.Rotate180, DtCheckResultType.Fix},
                {DtCommandId.Flip, DtCheckResultType.Fix},
                {DtCommandId.Mirror, DtCheckResultType.Fix},
                {DtCommandId.SetToNonBat, DtCheckResultType.Fix},
                {DtCommandId.RotateCorrect, DtCheckResultType.Fix},
                {DtCommandId.RotateReset, DtCheckResultType.Fix},
                {DtCommandId.PrintGuideOut, DtCheckResultType.Fix},
                {DtCommandId.PrintGuideIn, DtCheckResultType.Fix},
                {DtCommandId.ChangeGraphicColor, DtCheckResultType.Fix},
                {DtCommandId.ChangeContentDensity, DtCheckResultType.Fix},
                {DtCommandId.StampLayoutGuidelineDelete, DtCheckResultType.Fix},
                {DtCommandId.StampLayoutGuidelineAllDelete, DtCheckResultType.Fix},
                {DtCommandId.AllSelect, DtCheckResultType.Fix},
                {DtCommandId.ReverseSelect, DtCheckResultType.Fix},
                {DtCommandId.SelectedFilesDelete, DtCheckResultType.Fix},
                {DtCommandId.MarkerTool, DtCheckResultType.Fix},
                {DtCommandId.Drawline, DtCheckResultType.Fix},
                {DtCommandId.PickupArrow, DtCheckResultType.Fix},
                {DtCommandId.UpPickupArrow, DtCheckResultType.Fix},
                {DtCommandId.SaveImageMarker, DtCheckResultType.Fix},
                {DtCommandId.ChangeBannerUpDoc, DtCheckResultType.Fix},
                {DtCommandId.ChangeBannerDownDoc, DtCheckResultType.Fix},
                {DtCommandId.ChangeBannerLeftDoc, DtCheckResultType.Fix},
                {DtCommandId.SaveIndex, DtCheckResultType.Fix},
                {DtCommandId.ChangeBannerRightDoc, DtCheckResultType.Fix},
                {DtCommandId.GraphicSizeReset, DtCheckResultType.Fix},
                {DtCommandId.GraphicGridColorChange, DtCheckResultType.Fix},
                {DtCommandId.GraphicSlideShow, DtCheckResultType.Fix},
                {DtCommandId.GraphicComparedImages, DtCheckResultType.Fix},
                {DtCommandId.SearchPreviousDoc, DtCheckResultType.Fix},
                {DtCommandId.SearchNextDoc, DtCheckResultType.Fix},
                {DtCommandId.PreviousPage, DtCheckResultType.Fix},
                {DtCommandId.NextPage, DtCheckResultType.Fix},
                {DtCommandId.PartsImport, DtCheckResultType.Fix},
                {DtCommandId.GraphicScreen, DtCheckResultType.Fix},
                {DtCommandId.SaveBookmark, DtCheckResultType.Fix},
                {DtCommandId.ExecSelectedFiles, DtCheckResultType.Fix},
                {DtCommandId.CheckoutCancel, DtCheckResultType.Fix},
                {DtCommandId.EditStarControlEnd, DtCheckResultType.Fix},
                {DtCommandId.CloseIndex, DtCheckResultType.Fix},
                {DtCommandId.PartsImportAll, DtCheckResultType.Fix},
                {DtCommandId.PartsExport, DtCheckResultType.Fix},
                {DtCommandId.CheckOut, DtCheckResultType.Fix},
                {DtCommandId.PartsExportAll , DtCheckResultType.Fix},
                {DtCommandId.SelectedFilesHole, DtCheckResultType.Fix},
                {DtCommandId.FileUnLink, DtCheckResultType.Fix},
                {DtCommandId.RevUp, DtCheckResultType.Fix},
                {DtCommandId.PartsDeleteFile, DtCheckResultType.Fix},
                {DtCommandId.SaveSearch, DtCheckResultType.Fix},
                {DtCommandId.GetHistoryDetail, DtCheckResultType.Fix},
                {DtCommandId.CheckIn, DtCheckResultType.Fix},
                {DtCommandId.CheckInDate, DtCheckResultType.Fix},
                {DtCommandId.EditPreview, DtCheckResultType.Fix},
                {DtCommandId.RevPreview, DtCheckResultType.Fix},
                {DtCommandId.NewPreview, DtCheckResultType.Fix},
                {DtCommandId.Output, DtCheckResultType.Fix},
                {DtCommandId.SaveOutlineOcrBase, DtCheckResultType.Fix},
                {DtCommandId.SaveSuperBase, DtCheckResultType.Fix},
                {DtCommandId.SaveAuthoring, DtCheckResultType.Fix},
                {DtCommandId.LauncherItemEdit, DtCheckResultType.Fix},
                {DtCommandId.SelectedReplaceFiles, DtCheckResultType.Fix},
                {DtCommandId.SelectedReplaceMakeFile, DtCheckResultType.Fix},
                {DtCommandId.SelectedReplaceMakeFolder, DtCheckResultType.Fix},
                {DtCommandId.ClosePropertyEdit, DtCheckResultType.Fix},
                {DtCommandId.VersionSelect, DtCheckResultType.Fix},
                {DtCommandId.DirSelect, DtCheckResultType.Fix},
                {DtCommandId.InputNoDelete, DtCheckResultType.Fix},
                {DtCommandId.ExDataRef, DtCheckResultType.Fix},
                {DtCommandId.PartsDeleteButton, DtCheckResultType.Fix},
                {DtCommandId.PartsDataDownLoad, DtCheckResultType.Fix},
                {DtCommandId.GraphicTrimMode, DtCheckResultType.Fix},
                {DtCommandId.LauncherItemDelete, DtCheckResultType.Fix},
                {DtCommandId.AdvancedDetailDownLoad, DtCheckResultType.Fix},
                {DtCommandId.ShowSearchConditionEditor, DtCheckResultType.Fix},
                {DtCommandId.SetLastSearch, DtCheckResultType.Fix},
                {DtCommandId.DeleteSaveSearch, DtCheckResultType.Fix},
                {DtCommandId.GraphicTrimResetMode, DtCheckResultType.Fix},
                {DtCommandId.GraphicPasteTrimMode, DtCheckResultType.Fix},
                {DtCommandId.LauncherItemNew, DtCheckResultType.Fix},
                {DtCommandId.ReportCheckIn, DtCheckResultType.Fix},
                {DtCommandId.ReportOutput, DtCheckResultType.Fix},
                {DtCommandId.ReportPreview, DtCheckResultType.Fix},
                {DtCommandId.SaveReport, DtCheckResultType.Fix},
                {DtCommandId.LaunchAuditTracking, DtCheckResultType.Fix},
                {DtCommandId.ShowConnectedObject, DtCheckResultType.Fix},
                {DtCommandId.ChangeSkin , DtCheckResultType.Fix},
                {DtCommandId.GraphicPdfArrow , DtCheckResultType.Fix},
                {DtCommandId.GraphicUpPdfArrow , DtCheckResultType.Fix},
                {DtCommandId.ChangePrintGuideSize , DtCheckResultType.Fix},
                {DtCommandId.LocateVglsExportFile , DtCheckResultType.Fix},
                {DtCommandId.SaveFile , DtCheckResultType.Fix},
                {DtCommandId.LaunchNewDocumentArrivalMonitor , DtCheckResultType.Fix},
                {DtCommandId.FeedBack , DtCheckResultType.Fix},
                {DtCommandId.GraphicTrimModeReturn, DtCheckResultType.Fix},
                {DtCommandId.GetHistoryCondition, DtCheckResultType.Fix},
                {DtCommandId.GetHistoryAll, DtCheckResultType.Fix},
                {DtCommandId.DenyCheckOut , DtCheckResultType.Fix},
                {DtCommandId.AssignCheckOut , DtCheckResultType.Fix},
                {DtCommandId.ResetFileLink , DtCheckResultType.Fix},
                {DtCommandId.GraphicTrimModeExit , DtCheckResultType.Fix},
                {DtCommandId.CheckInPdfArrow , DtCheckResultType.Fix},
                {DtCommandId.CheckInUpPdfArrow , DtCheckResultType.Fix},
                {DtCommandId.DeleteImageMarker, DtCheckResultType.Fix},
                {DtCommandId.GraphicSelect, DtCheckResultType.Fix},
                {DtCommandId.SelectedGraphicDelete, DtCheckResultType.Fix},
                {DtCommandId.AnyId , DtCheckResultType.Fix},
                {DtCommandId.MailAddress , DtCheckResultType.Fix},
                {DtCommandId.FolderShortcutNew , DtCheckResultType.Fix},
                {DtCommandId.FolderShortcutDelete , DtCheckResultType.Fix},
                {DtCommandId.FolderShortcutEdit , DtCheckResultType.Fix},
                {DtCommandId.FolderShortcutMove , DtCheckResultType.Fix},
                {DtCommandId.AllGraphicDelete, DtCheckResultType.Fix},
                {DtCommandId.PictLayoutGuidelineDelete, DtCheckResultType.Fix},
                {DtCommandId.PictLayoutGuidelineAllDelete, DtCheckResultType.Fix},
                {DtCommandId.GraphicFit, DtCheckResultType.Fix},
                {DtCommandId.FolderShortcutOpen , DtCheckResultType.Fix},
                {DtCommandId.ShowNewArrivalDocument , DtCheckResultType.Fix},
                {DtCommandId.ShowHelp , DtCheckResultType.Fix},
                };

            // A smaller set than the rename table; commands such as CheckOut and SaveFile appear
            // in both. A command listed here still yields nothing from this check unless the
            // status model says property editing is on.
            m_checkPropertyEditCommandList = new Dictionary<DtCommandId, DtCheckResultType>() 
            {
                {DtCommandId.SetToNonBat,DtCheckResultType.Fix},
                {DtCommandId.AllSelect,DtCheckResultType.Fix},
                {DtCommandId.ReverseSelect,DtCheckResultType.Fix},
                {DtCommandId.SaveIndex,DtCheckResultType.Fix},
                {DtCommandId.CloseIndex,DtCheckResultType.Fix},
                {DtCommandId.CheckOut,DtCheckResultType.Fix},
                {DtCommandId.FileUnLink,DtCheckResultType.Fix},
                {DtCommandId.RevUp,DtCheckResultType.Fix},
                {DtCommandId.SelectedReplaceFiles,DtCheckResultType.Fix},
                {DtCommandId.SelectedReplaceMakeFile,DtCheckResultType.Fix},
                {DtCommandId.SelectedReplaceMakeFolder,DtCheckResultType.Fix},
                {DtCommandId.ClosePropertyEdit,DtCheckResultType.Fix},
                {DtCommandId.VersionSelect ,DtCheckResultType.Fix},
                {DtCommandId.DirSelect ,DtCheckResultType.Fix},
                {DtCommandId.InputNoDelete,DtCheckResultType.Fix},
                {DtCommandId.ExDataRef,DtCheckResultType.Fix},
                {DtCommandId.AdvancedDetailDownLoad,DtCheckResultType.Fix},
                {DtCommandId.ShowSearchConditionEditor ,DtCheckResultType.Fix},
                {DtCommandId.SetLastSearch,DtCheckResultType.Fix},
                {DtCommandId.DeleteSaveSearch,DtCheckResultType.Fix},
                {DtCommandId.GetHistoryCondition,DtCheckResultType.Fix},
                {DtCommandId.GetHistoryAll,DtCheckResultType.Fix},
                {DtCommandId.SaveFile,DtCheckResultType.Fix},
                {DtCommandId.DenyCheckOut,DtCheckResultType.Fix},
                {DtCommandId.AssignCheckOut,DtCheckResultType.Fix}, 
                {DtCommandId.ResetFileLink,DtCheckResultType.Fix}, 
            };
            // Overlaps the property table, for example AllSelect and CheckOut, and adds graphic
            // and trim commands. With both edit flags true, AllSelect gives three entries:
            // FileRenameEnd, EditPropertyEnd and EditStarControlEnd, all Fix.
            m_checkMemoEditCommandList = new Dictionary<DtCommandId, DtCheckResultType>()
            {
                {DtCommandId.SetToNonBat,DtCheckResultType.Fix},
                {DtCommandId.AllSelect,DtCheckResultType.Fix},
                {DtCommandId.ReverseSelect,DtCheckResultType.Fix},
                {DtCommandId.SaveIndex,DtCheckResultType.Fix},
                {DtCommandId.PartsImport,DtCheckResultType.Fix},
                {DtCommandId.ExecSelectedFiles,DtCheckResultType.Fix},
                {DtCommandId.SelectedFilesHole,DtCheckResultType.Fix},
                {DtCommandId.CloseIndex,DtCheckResultType.Fix},
                {DtCommandId.CheckOut,DtCheckResultType.Fix},
                {DtCommandId.FileUnLink,DtCheckResultType.Fix},
                {DtCommandId.RevUp,DtCheckResultType.Fix},
                {DtCommandId.SelectedReplaceFiles,DtCheckResultType.Fix},
                {DtCommandId.SelectedReplaceMakeFile,DtCheckResultType.Fix},
                {DtCommandId.SelectedReplaceMakeFolder,DtCheckResultType.Fix},
                {DtCommandId.ClosePropertyEdit,DtCheckResultType.Fix},
                {DtCommandId.VersionSelect ,DtCheckResultType.Fix},
                {DtCommandId.DirSelect ,DtCheckResultType.Fix},
                {DtCommandId.InputNoDelete,DtCheckResultType.Fix},
                {DtCommandId.ExDataRef,DtCheckResultType.Fix},
                {DtCommandId.PartsDeleteButton,DtCheckResultType.Fix},
                {DtCommandId.PartsDataDownLoad,DtCheckResultType.Fix},
                {DtCommandId.GraphicTrimMode,DtCheckResultType.Fix},
                {DtCommandId.AdvancedDetailDownLoad,DtCheckResultType.Fix},
                {DtCommandId.ShowSearchConditionEditor ,DtCheckResultType.Fix},
                {DtCommandId.SetLastSearch,DtCheckResultType.Fix},
                {DtCommandId.DeleteSaveSearch,DtCheckResultType.Fix},
                {DtCommandId.GraphicTrimResetMode,DtCheckResultType.Fix},
                {DtCommandId.GraphicPasteTrimMode,DtCheckResultType.Fix},
                {DtCommandId.SaveFile,DtCheckResultType.Fix},
                {DtCommandId.GraphicTrimModeReturn,DtCheckResultType.Fix},
                {DtCommandId.GetHistoryCondition,DtCheckResultType.Fix},
                {DtCommandId.GetHistoryAll,DtCheckResultType.Fix},
                {DtCommandId.DenyCheckOut,DtCheckResultType.Fix},
                {DtCommandId.AssignCheckOut,DtCheckResultType.Fix},
                {DtCommandId.ResetFileLink,DtCheckResultType.Fix},
                {DtCommandId.GraphicTrimModeExit ,DtCheckResultType.Fix},
                {DtCommandId.DeleteImageMarker,DtCheckResultType.Fix},
                {DtCommandId.GraphicSelect,DtCheckResultType.Fix},
                {DtCommandId.SelectedGraphicDelete,DtCheckResultType.Fix},
                {DtCommandId.AllGraphicDelete,DtCheckResultType.Fix},
                {DtCommandId.PictLayoutGuidelineDelete,DtCheckResultType.Fix},
                {DtCommandId.PictLayoutGuidelineAllDelete,DtCheckResultType.Fix},
                {DtCommandId.GraphicFit,DtCheckResultType.Fix},
            };
        }

        /// <summary>
        /// ブラウザのステータスをチェックする。
        /// </summary>
        /// <param name="i_commandId"></param>
        /// <returns></returns>
        public IDictionary<DtCommandId, DtCheckResultType> Check(DtCommandId i_commandId)
        {
            // A new dictionary per call, so callers own it and may change it freely. It stays
            // empty when no table matches: FileRenameEnd is in none of the four tables, so
            // Check(FileRenameEnd) returns an empty dictionary.
            Dictionary<DtCommandId, DtCheckResultType> returnResult = new Dictionary<DtCommandId, DtCheckResultType>();

            // リネーム開始チェック
            checkRenameStart(i_commandId, returnResult);

            // リネームチェック
            checkRename(i_commandId, returnResult);

            // プロパティ編集中チェック
            checkPropertyEdit(i_commandId, returnResult);

            // メモ編集中チェック
            checkMemoEdit(i_commandId, returnResult);

            // Each private check writes a different key, so the Add calls cannot collide within
            // one call. The result holds between zero and four entries.
            return returnResult;
        }

        #endregion

        #region プライベートメソッド

        /// <summary>
        /// Looks the command up in the rename-start table and copies the table's value into the
        /// result under FileRenameStart.
        /// </summary>
        private void checkRenameStart(DtCommandId i_commandId, IDictionary<DtCommandId, DtCheckResultType> o_resultTable)
        {
            // ContainsKey followed by the indexer does two lookups. The guard keeps the indexer
            // from throwing KeyNotFoundException for commands that are not listed.
            if (m_checkRenameStartCommandList.ContainsKey(i_commandId))
            {
                // The key written is fixed, not the requested command; the requested command only
                // selects the value.
                o_resultTable.Add(DtCommandId.FileRenameStart, m_checkRenameStartCommandList[i_commandId]);
            }
        }

        /// <summary>
        /// Same pattern as checkRenameStart, but it uses the rename table and writes the
        /// FileRenameEnd key. No status flag is consulted.
        /// </summary>
        private void checkRename(DtCommandId i_commandId, IDictionary<DtCommandId, DtCheckResultType> o_resultTable)
        {
            // Example: Check(NextPage) always adds FileRenameEnd: Fix here, whatever state the
            // status model is in.
            if (m_checkRenameCommandList.ContainsKey(i_commandId))
            {
                o_resultTable.Add(DtCommandId.FileRenameEnd, m_checkRenameCommandList[i_commandId]);
            }
        }

        /// <summary>
        /// Adds EditPropertyEnd only when both conditions hold: the command is listed and the
        /// status model reports property editing.
        /// </summary>
        private void checkPropertyEdit(DtCommandId i_commandId, IDictionary<DtCommandId, DtCheckResultType> o_resultTable)
        {
            // The && short-circuits, so m_statusVM is read only for listed commands. Example:
            // SaveFile with IsEditProperty false adds nothing, and with it true adds
            // EditPropertyEnd: Fix.
            if (m_checkPropertyEditCommandList.ContainsKey(i_commandId) && m_statusVM.IsEditProperty)
            {
                // プロパティ編集確定
                o_resultTable.Add(DtCommandId.EditPropertyEnd, m_checkPropertyEditCommandList[i_commandId]);
            }
        }

        /// <summary>
        /// The memo counterpart of checkPropertyEdit; it uses the memo table and the IsEditMemo
        /// flag and writes the EditStarControlEnd key.
        /// </summary>
        private void checkMemoEdit(DtCommandId i_commandId, IDictionary<DtCommandId, DtCheckResultType> o_resultTable)
        {
            // Example: GraphicFit with IsEditMemo true adds EditStarControlEnd: Fix. GraphicFit is
            // not in the property table, so checkPropertyEdit adds nothing for it even when
            // property editing is on.
            if (m_checkMemoEditCommandList.ContainsKey(i_commandId) && m_statusVM.IsEditMemo)
            {
                // メモ編集確定
                o_resultTable.Add(DtCommandId.EditStarControlEnd, m_checkMemoEditCommandList[i_commandId]);
            }
        }

        #endregion
    }
}
