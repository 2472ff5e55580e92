/*
 * Builds and consumes drag data for moving or cloning chapters and pages of a binder document,
 * both within one editor and between editors. CreateDocumentItemDragData packs the tree selection,
 * the selected pages and the edit rights shared by all dragged items into an IDataObject. The Drop
 * methods turn the item under the pointer into a chapter or page position and pass the work to the
 * document edit processor. Outside drops go through a temporary folder: the importing side creates
 * it, sends Prepare and Complete notifications around the import, and deletes it afterward.
 * PreprocessForDroppingOutside exports items into such a folder, PostprocessForDroppingOutside
 * removes the moved items, and failures become a message box through GetErrorMessageInformation
 * and HandleDocumentItemDropError.
 */
namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.DragDrop
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Windows;
    using System.Windows.Input;
    using Selnevel.iW.Common.Exception;
    using Selnevel.elroVo.DocumentModel.Common;
    using Selnevel.elroVo.DocumentModel.Common.Exceptions;
    using Selnevel.elroVo.Editor.Binder.Editor.AgentClient.DocumentEdit;
    using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;
    using Selnevel.elroVo.Editor.Binder.Editor.Processor;
    using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Selection;
    using Selnevel.elroVo.Editor.Integrate.Common;
    using Selnevel.elroVo.Editor.Integrate.Editor;
    using Selnevel.elroVo.Editor.Integrate.Editor.Common;
    using Selnevel.elroVo.Editor.Integrate.Editor.Exceptions;
    using CDtDefines = Selnevel.elroVo.Editor.Binder.Editor.CDtDefines;
    using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;

    /// <summary> Drag&amp;Drop using Document item helper class. </summary>
    internal static class CDtDocumentItemDragDropHelper
    {
        #region Constants.

        /// <summary> CDtDocumentItemDragDropHelper </summary>
        private const string LOG_CLASS_NAME = "CDtDocumentItemDragDropHelper";

        /// <summary> Editing lock file name. </summary>
        private const string EDITING_LOCK_FILENAME = "lock";
        #endregion

        #region Methods - Public.

        /// <summary>
        /// Create Document item DragData.
        /// </summary>
        /// <param name="i_binderStatusViewModel">【IN】CDtBinderStatusViewModel.</param>
        /// <param name="i_dragSource">【IN】Drag source view.</param>
        /// <returns>Document item DragData.</returns>
        public static IDataObject CreateDocumentItemDragData(CDtBinderStatusViewModel i_binderStatusViewModel, object i_dragSource)
        {
            // ドラッグデータ作成。
            IDataObject dataObject = new DataObject();

            // The cache manager supplies the chapter counts and the per-chapter and per-page edit
            // rights used below; the drag records this editor's ID and the executor type as its
            // sender, and its temp folder path starts empty.
            CDtBinderCacheDataManager cacheDataManager = i_binderStatusViewModel.GetCacheDataManager();
            CDtDocumentItemsSourceData documentItemsSourceData = new CDtDocumentItemsSourceData();
            documentItemsSourceData.EditorID = i_binderStatusViewModel.Utility.GetEditorID();
            documentItemsSourceData.SenderViewType = typeof(CDtDocumentItemDragDropExecutor);
            documentItemsSourceData.TempfolderPath = string.Empty;

            // SourceItemTypeとSourceItemIndexesの設定。
            DtItemType itemType = i_binderStatusViewModel.GetDocumentTreeSelectedItemType();
            IList<int> itemIndexes = null;
            // A whole-document drag is expanded into every chapter index, so later steps can treat
            // it like a chapter selection; for example, 3 chapters give [0, 1, 2]. Any other type
            // takes the tree's selected indexes as they are.
            if (itemType == DtItemType.Document)
            {
                itemIndexes = new List<int>();
                int chapterCount = cacheDataManager.GetChapterCount();
                for (int index = 0; index < chapterCount; index++)
                {
                    itemIndexes.Add(index);
                }
            }
            else
            {
                itemIndexes = i_binderStatusViewModel.GetDocumentTreeSelectedIndexes();
            }

            documentItemsSourceData.SourceItemType = itemType;
            documentItemsSourceData.SourceItemIndexList = itemIndexes;

            // SourcePageIndexListの設定。
            IList<int> pageIndexList = new List<int>();
            // Rights start at None and the page list starts empty, so a source type other than
            // Document, Chapter or Page carries no move or clone right and no pages.
            DtPossibleMoveAndClone possibleMoveAndClone = DtPossibleMoveAndClone.None;
            // For document and chapter drags the carried pages are the work pane's selected pages,
            // and rights are narrowed per chapter. Each chapter lacking Move clears MoveInside
            // through the first mask and MoveOutside through the second, and each lacking Clone
            // clears CloneInside and CloneOutside the same way. Because the masks only remove
            // bits, one restricted chapter restricts the whole drag.
            if (documentItemsSourceData.SourceItemType == DtItemType.Document || documentItemsSourceData.SourceItemType == DtItemType.Chapter)
            {
                pageIndexList = i_binderStatusViewModel.GetWorkPaneSelectedIndexes();
                possibleMoveAndClone = DtPossibleMoveAndClone.All;
                foreach (int index in documentItemsSourceData.SourceItemIndexList)
                {
                    DtChapterPossibleEdit itemEdit = cacheDataManager.GetChapterPossibleEdit(index);
                    if (!itemEdit.HasFlag(DtChapterPossibleEdit.Move))
                    {
                        possibleMoveAndClone &= DtPossibleMoveAndClone.MoveOutside | DtPossibleMoveAndClone.CloneInside | DtPossibleMoveAndClone.CloneOutside;
                    }

                    if (!itemEdit.HasFlag(DtChapterPossibleEdit.Move))
                    {
                        possibleMoveAndClone &= DtPossibleMoveAndClone.MoveInside | DtPossibleMoveAndClone.CloneInside | DtPossibleMoveAndClone.CloneOutside;
                    }

                    if (!itemEdit.HasFlag(DtChapterPossibleEdit.Clone))
                    {
                        possibleMoveAndClone &= DtPossibleMoveAndClone.MoveInside | DtPossibleMoveAndClone.MoveOutside | DtPossibleMoveAndClone.CloneOutside;
                    }

                    if (!itemEdit.HasFlag(DtChapterPossibleEdit.Clone))
                    {
                        possibleMoveAndClone &= DtPossibleMoveAndClone.MoveInside | DtPossibleMoveAndClone.MoveOutside | DtPossibleMoveAndClone.CloneInside;
                    }
                }
            }
            else if (documentItemsSourceData.SourceItemType == DtItemType.Page)
            {
                // For page drags the selected tree indexes are the page indexes themselves, and
                // the same narrowing uses each page's own Move and Clone flags.
                pageIndexList = documentItemsSourceData.SourceItemIndexList;
                possibleMoveAndClone = DtPossibleMoveAndClone.All;
                foreach (int pageIndex in documentItemsSourceData.SourceItemIndexList)
                {
                    DtPagePossibleEdit pageEdit = cacheDataManager.GetPagePossibleEdit(pageIndex);
                    if (!pageEdit.HasFlag(DtPagePossibleEdit.Move))
                    {
                        possibleMoveAndClone &= DtPossibleMoveAndClone.MoveOutside | DtPossibleMoveAndClone.CloneInside | DtPossibleMoveAndClone.CloneOutside;
                    }

                    if (!pageEdit.HasFlag(DtPagePossibleEdit.Move))
                    {
                        possibleMoveAndClone &= DtPossibleMoveAndClone.MoveInside | DtPossibleMoveAndClone.CloneInside | DtPossibleMoveAndClone.CloneOutside;
                    }

                    if (!pageEdit.HasFlag(DtPagePossibleEdit.Clone))
                    {
                        possibleMoveAndClone &= DtPossibleMoveAndClone.MoveInside | DtPossibleMoveAndClone.MoveOutside | DtPossibleMoveAndClone.CloneOutside;
                    }

                    if (!pageEdit.HasFlag(DtPagePossibleEdit.Clone))
                    {
                        possibleMoveAndClone &= DtPossibleMoveAndClone.MoveInside | DtPossibleMoveAndClone.MoveOutside | DtPossibleMoveAndClone.CloneInside;
                    }
                }
            }

            // For a page drag SourcePageIndexList and SourceItemIndexList refer to the same list
            // object.
            documentItemsSourceData.SourcePageIndexList = pageIndexList;
            documentItemsSourceData.SourceItemPossibleMoveAndClone = possibleMoveAndClone;

            // PossibleEdit is the bitwise AND of every carried page's flags, starting from 1023,
            // so a flag survives only if every page has it; for example, one page with Move and
            // Clone and one with Move alone give at most Move. With no pages it stays 0.
            DtPagePossibleEdit possibleEdit = (DtPagePossibleEdit)0;
            if (0 < documentItemsSourceData.SourcePageIndexList.Count)
            {
                possibleEdit = (DtPagePossibleEdit)1023;
                foreach (int index in documentItemsSourceData.SourcePageIndexList)
                {
                    possibleEdit = possibleEdit & cacheDataManager.GetPagePossibleEdit(index);
                }
            }

            documentItemsSourceData.PossibleEdit = possibleEdit;

            // The source data is stored under a fixed string format key, and the same object is
            // also passed to CDtDragDropPageExcutor.SetData.
            dataObject.SetData("Selnevel-elroVo-Document-Items-Source-Data", documentItemsSourceData);
            CDtDragDropPageExcutor.SetData(dataObject, documentItemsSourceData);
            return dataObject;
        }

        /// <summary>
        /// Drop inside chapters.
        /// </summary>
        /// <param name="i_binderStatusViewModel">【IN】CDtBinderStatusViewModel.</param>
        /// <param name="i_dropInformation">【IN】Document item Drag infomation.</param>
        /// <returns>Undo redo edit result.</returns>
        public static CDtBinderUndoRedoEditResult DropInsideChapters(CDtBinderStatusViewModel i_binderStatusViewModel, CDtDocumentItemDragInformation i_dropInformation)
        {
            // The result stays null when the effect is neither exactly Move nor exactly Copy, for
            // example a combined Move|Copy value, so callers must allow a null undo result.
            CDtBinderUndoRedoEditResult undoResult = null;

            // Only a Chapter target is accepted; a drop onto a page yields a target of type None
            // from getTargetItemOfDropChapters and ends in InvalidOperationException.
            CDtTargetItemData targetItem = getTargetItemOfDropChapters(i_binderStatusViewModel, i_dropInformation);
            if (targetItem.ItemType == DtItemType.Chapter)
            {
                CDtDocumentEditProcessor documentEditProcessor = i_binderStatusViewModel.GetDocumentEditProcessor();
                // Source indexes are read back from the drag data, so the chapters moved are those
                // recorded when the drag began, not the current selection; the target chapter
                // index already includes the shift for a drop after the target.
                IList<int> sourceItemIndexList = CDtDocumentItemDragDataAnalyzer.GetSourceItemIndexList(i_dropInformation.DragData);
                if (i_dropInformation.TargetDropEffects == DragDropEffects.Move)
                {
                    undoResult = documentEditProcessor.DragDropMoveChapters(sourceItemIndexList, targetItem.ItemPosition.ChapterIndex);
                }
                else if (i_dropInformation.TargetDropEffects == DragDropEffects.Copy)
                {
                    undoResult = documentEditProcessor.DragDropCloneChapters(sourceItemIndexList, targetItem.ItemPosition.ChapterIndex);
                }
            }
            else
            {
                throw new InvalidOperationException("TargetItemType is invalid");
            }

            return undoResult;
        }

        /// <summary>
        /// Drop outside chapters.
        /// </summary>
        /// <param name="i_binderStatusViewModel">【IN】CDtBinderStatusViewModel.</param>
        /// <param name="i_dropInformation">【IN】Document item Drag infomation.</param>
        /// <returns>Undo redo edit result.</returns>
        public static CDtBinderUndoRedoEditResult DropOutsideChapters(CDtBinderStatusViewModel i_binderStatusViewModel, CDtDocumentItemDragInformation i_dropInformation)
        {
            CDtBinderUndoRedoEditResult undoResult = null;

            // Outside chapter drops resolve the target the same way as inside ones, but the
            // content arrives through a temporary-folder import instead of a direct move or clone.
            CDtTargetItemData targetItem = getTargetItemOfDropChapters(i_binderStatusViewModel, i_dropInformation);
            if (targetItem.ItemType == DtItemType.Chapter)
            {
                undoResult = importOutsidePortionDocument(i_binderStatusViewModel, i_dropInformation, targetItem.ItemPosition);
            }
            else
            {
                throw new InvalidOperationException("TargetItemType is invalid");
            }

            return undoResult;
        }

        /// <summary>
        /// Drop inside pages.
        /// </summary>
        /// <param name="i_binderStatusViewModel">【IN】CDtBinderStatusViewModel.</param>
        /// <param name="i_dropInformation">【IN】Document item Drag infomation.</param>
        /// <returns>Undo redo edit result.</returns>
        public static CDtBinderUndoRedoEditResult DropInsidePages(CDtBinderStatusViewModel i_binderStatusViewModel, CDtDocumentItemDragInformation i_dropInformation)
        {
            CDtBinderUndoRedoEditResult undoResult = null;

            // Page targets resolve to a chapter plus an in-chapter page position, and the whole
            // CDtCompositionPlace is passed to the processor.
            CDtTargetItemData targetItem = getTargetItemOfDropPages(i_binderStatusViewModel, i_dropInformation);
            if (targetItem.ItemType == DtItemType.Page)
            {
                CDtDocumentEditProcessor documentEditProcessor = i_binderStatusViewModel.GetDocumentEditProcessor();
                IList<int> sourceItemIndexList = CDtDocumentItemDragDataAnalyzer.GetSourceItemIndexList(i_dropInformation.DragData);
                if (i_dropInformation.TargetDropEffects == DragDropEffects.Move)
                {
                    undoResult = documentEditProcessor.DragDropMovePages(sourceItemIndexList, targetItem.ItemPosition);
                }
                else if (i_dropInformation.TargetDropEffects == DragDropEffects.Copy)
                {
                    undoResult = documentEditProcessor.DragDropClonePages(sourceItemIndexList, targetItem.ItemPosition);
                }
            }
            else
            {
                throw new InvalidOperationException("TargetItemType is invalid");
            }

            return undoResult;
        }

        /// <summary>
        /// Drop outside pages.
        /// </summary>
        /// <param name="i_binderStatusViewModel">【IN】CDtBinderStatusViewModel.</param>
        /// <param name="i_dropInformation">【IN】Document item Drag infomation.</param>
        /// <returns>Undo redo edit result.</returns>
        public static CDtBinderUndoRedoEditResult DropOutsidePages(CDtBinderStatusViewModel i_binderStatusViewModel, CDtDocumentItemDragInformation i_dropInformation)
        {
            CDtBinderUndoRedoEditResult undoResult = null;

            // Uses the same folder import as DropOutsideChapters; only the way the target position
            // is resolved differs.
            CDtTargetItemData targetItem = getTargetItemOfDropPages(i_binderStatusViewModel, i_dropInformation);
            if (targetItem.ItemType == DtItemType.Page)
            {
                undoResult = importOutsidePortionDocument(i_binderStatusViewModel, i_dropInformation, targetItem.ItemPosition);
            }
            else
            {
                throw new InvalidOperationException("TargetItemType is invalid");
            }

            return undoResult;
        }

        /// <summary>
        /// Preprocess for dropping outside.
        /// </summary>
        /// <param name="i_binderStatusViewModel">【IN】CDtBinderStatusViewModel.</param>
        /// <param name="i_otherEditorData">【IN】Move page from other editor data.</param>
        public static void PreprocessForDroppingOutside(CDtBinderStatusViewModel i_binderStatusViewModel, CDtMovePageFromOtherEditorData i_otherEditorData)
        {
            // Document and Chapter drags both export whole chapters and Page drags export pages;
            // any other source type is rejected before anything is written.
            DtItemType sourceItemType = CDtDocumentItemDragDataAnalyzer.GetSourceItemType(i_otherEditorData.DataObject);
            DtCompositionKind exportPortionKind = (DtCompositionKind)0;
            if (sourceItemType == DtItemType.Document || sourceItemType == DtItemType.Chapter)
            {
                exportPortionKind = DtCompositionKind.Chapter;
            }
            else if (sourceItemType == DtItemType.Page)
            {
                exportPortionKind = DtCompositionKind.Page;
            }
            else
            {
                throw new InvalidOperationException("SourceItemType is invalid");
            }

            IList<int> sourceItemIndexList = CDtDocumentItemDragDataAnalyzer.GetSourceItemIndexList(i_otherEditorData.DataObject);
            // An empty index list is rejected rather than exporting nothing.
            if (sourceItemIndexList.Count == 0)
            {
                throw new InvalidOperationException("SourceItemIndexList is empty");
            }

            var facadeAccessAgent = i_binderStatusViewModel.GetFacadeAccessAgent();
            // Exports the listed items into the folder named by i_otherEditorData.TempfolderPath,
            // using the facade agent of this editor's status view model.
            facadeAccessAgent.ExportPortionDocument(i_otherEditorData.TempfolderPath, exportPortionKind, sourceItemIndexList);
        }

        /// <summary>
        /// Postprocess for dropping outside.
        /// </summary>
        /// <param name="i_binderStatusViewModel">【IN】CDtBinderStatusViewModel.</param>
        /// <param name="i_otherEditorData">【IN】Move page from other editor data.</param>
        public static void PostprocessForDroppingOutside(CDtBinderStatusViewModel i_binderStatusViewModel, CDtMovePageFromOtherEditorData i_otherEditorData)
        {
            // Only a move removes the source items; a copy leaves them. The deletion is queued
            // with BeginInvoke, so it runs on the dispatcher after the current call returns, and
            // keyboard focus goes back to the document items after it.
            if (i_otherEditorData.IsCopy == false)
            {
                i_binderStatusViewModel.Dispatcher.BeginInvoke((Action)(() =>
                {
                    deleteSelectedDocumentItems(i_binderStatusViewModel);
                    i_binderStatusViewModel.SetKeyboardFocusToDocumentItem();
                }));
            }
        }

        /// <summary>
        /// Handle document item drop error.
        /// </summary>
        /// <param name="i_exception">Exception.</param>
        /// <param name="i_messageInformation">Error message information.</param>
        public static void HandleDocumentItemDropError(Exception i_exception, Tuple<string, CDtDefines.DtErrorCode> i_messageInformation)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentItemDragDropHelper.handleDocumentItemDropError", "Argument1 = {0} : Argument2 = {1}", i_exception, i_messageInformation);

                // Without message information, which is what GetErrorMessageInformation returns
                // when it finds no entry, the generic message MG_BND_0076 is shown with the
                // UnknownError code.
                if (i_messageInformation != null)
                {
                    string errorMessage = i_messageInformation.Item1;
                    CDtDefines.DtErrorCode errorCode = i_messageInformation.Item2;

                    // エラーダイアログ表示
                    Type exceptionType = i_exception.GetType();
                    string errorCodeText = string.Empty;
                    // The type test is exact, so only a CIwException itself, not a derived type,
                    // is reported with its own module ID and return code; every other exception is
                    // reported under the BND module with the numeric value of the tuple's error
                    // code.
                    if (exceptionType == typeof(CIwException))
                    {
                        // 内部エラーの場合
                        CIwException iwException = i_exception as CIwException;
                        errorCodeText = CDtMessageBox.FormatErrorCode(iwException._ModuleId, iwException._ReturnCode);
                    }
                    else
                    {
                        // 上記以外
                        errorCodeText = CDtMessageBox.FormatErrorCode("BND", Convert.ToInt32(errorCode, CultureInfo.CurrentCulture));
                    }

                    CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), errorMessage, errorCodeText);
                }
                else
                {
                    var errorCode = Convert.ToInt32(CDtDefines.DtErrorCode.UnknownError, CultureInfo.InvariantCulture);
                    string errorCodeText = CDtMessageBox.FormatErrorCode("BND", errorCode);
                    CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0076", errorCodeText);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentItemDragDropHelper.handleDocumentItemDropError");
            }
        }

        /// <summary>
        /// ドラッグアンドドロップ操作を行った際のエラー情報取得処理。
        /// </summary>
        /// <param name="i_sourceItemType">【IN】ドラッグ元のドキュメントアイテム種別。</param>
        /// <param name="i_effects">【IN】ドラッグ アンド ドロップ操作で使用可能な効果。</param>
        /// <returns>エラーメッセージ情報。</returns>
        public static Tuple<string, CDtDefines.DtErrorCode> GetErrorMessageInformation(DtItemType i_sourceItemType, DragDropEffects i_effects)
        {
            Tuple<string, CDtDefines.DtErrorCode> messageInformation = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentItemDragDropHelper.getErrorMessageInformation", "Argument1 = {0} : Argument2 = {1}", i_sourceItemType, i_effects);

                // Arrays compare by reference as dictionary keys, so a fresh key array cannot find
                // an entry; the table is scanned instead, comparing each element with Equals,
                // which for boxed enums matches on both type and value.
                var informationDictionary = new Dictionary<object[], object[]>();
                informationDictionary.Add(
                    new object[] { DtItemType.Document, DragDropEffects.Move },
                    new object[] { "MG_BND_0141", CDtDefines.DtErrorCode.MoveDocumentError });
                informationDictionary.Add(
                    new object[] { DtItemType.Document, DragDropEffects.Copy },
                    new object[] { "MG_BND_0142", CDtDefines.DtErrorCode.CopyDocumentError });
                informationDictionary.Add(
                    new object[] { DtItemType.Chapter, DragDropEffects.Move },
                    new object[] { "MG_BND_0083", CDtDefines.DtErrorCode.MoveChapterError });
                informationDictionary.Add(
                    new object[] { DtItemType.Chapter, DragDropEffects.Copy },
                    new object[] { "MG_BND_0142", CDtDefines.DtErrorCode.CopyChapterError });
                informationDictionary.Add(
                    new object[] { DtItemType.Page, DragDropEffects.Move },
                    new object[] { "MG_BND_0065", CDtDefines.DtErrorCode.MovePageError });
                informationDictionary.Add(
                    new object[] { DtItemType.Page, DragDropEffects.Copy },
                    new object[] { "MG_BND_0142", CDtDefines.DtErrorCode.CopyPageError });

                // The first match wins. A pair not in the table, such as a None item type or a
                // combined Move|Copy effect, leaves the result null, which
                // HandleDocumentItemDropError turns into its generic message.
                foreach (KeyValuePair<object[], object[]> information in informationDictionary)
                {
                    if (information.Key[0].Equals(i_sourceItemType) && information.Key[1].Equals(i_effects))
                    {
                        var errorMessage = information.Value[0].ToString();
                        var errorCode = (CDtDefines.DtErrorCode)information.Value[1];
                        messageInformation = Tuple.Create(errorMessage, errorCode);
                        break;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentItemDragDropHelper.getErrorMessageInformation", "Return = {0}", messageInformation);
            }

            return messageInformation;
        }
        #endregion

        #region Methods - Private.
        /// <summary>
        /// Import outside potion document.
        /// </summary>
        /// <param name="i_binderStatusViewModel">【IN】CDtBinderStatusViewModel.</param>
        /// <param name="i_dropInformation">【IN】Document item Drag infomation.</param>
        /// <param name="i_toPosition">【IN】CDtCompositionPlace.</param>
        /// <returns>Undo redo edit result.</returns>
        private static CDtBinderUndoRedoEditResult importOutsidePortionDocument(CDtBinderStatusViewModel i_binderStatusViewModel, CDtDocumentItemDragInformation i_dropInformation, CDtCompositionPlace i_toPosition)
        {
            // Receives content from another editor: creates a temp folder, holds a lock file open,
            // notifies the other editor to prepare, imports the folder's contents at i_toPosition,
            // then notifies completion.
            CDtBinderUndoRedoEditResult undoResult = null;

            string sourceTempfolderPath = string.Empty;
            string lockFilePath = string.Empty;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentItemDragDropHelper.importOutsidePortionDocument", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_binderStatusViewModel, i_dropInformation, i_toPosition);

                // The folder sits under the local temp path at Binder\DragDrop and is created by
                // the utility when missing.
                sourceTempfolderPath = CDtUtility.GetLocalTempPathAndCreateFolder(@"Binder\DragDrop");
                lockFilePath = Path.Combine(sourceTempfolderPath, EDITING_LOCK_FILENAME);

                // An empty lock file is created or truncated and closed at once, then reopened for
                // reading, which keeps it open until the Complete notification has been sent.
                using (new StreamWriter(lockFilePath))
                {
                }

                using (new StreamReader(lockFilePath))
                {
                    CDtEditorComunicationData communicationData = null;
                    // Both notifications share this one object; only ComunicationKind changes
                    // between them, so the second carries the same editors, drag data and folder
                    // path as the first.
                    communicationData = createDragDropCommunicationData(i_dropInformation, i_binderStatusViewModel.Utility, DtComunicationKind.PrepareMoveToOtherPage, sourceTempfolderPath);

                    // 他ビューに通知を送信｡
                    i_binderStatusViewModel.CommonStatusViewModel.RequestCommunicationEditor(communicationData);

                    // The import runs between the two notifications; if it throws, the Complete
                    // notification is not sent, but the finally block still removes the folder.
                    undoResult = i_binderStatusViewModel.GetDocumentEditProcessor().DragDropOutsideDocument(sourceTempfolderPath, i_toPosition);

                    // 他ビューに通知を送信｡
                    communicationData.ComunicationKind = DtComunicationKind.ComplateMoveToOtherPage;
                    i_binderStatusViewModel.CommonStatusViewModel.RequestCommunicationEditor(communicationData);
                }
            }
            finally
            {
                // The folder and everything in it, lock file included, is deleted whether or not
                // the import succeeded; the using block has already closed the lock file's reader
                // before this runs.
                if (Directory.Exists(sourceTempfolderPath))
                {
                    Directory.Delete(sourceTempfolderPath, true);
                }

                CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentItemDragDropHelper.importOutsidePortionDocument", "Return = {0}", undoResult);
            }

            return undoResult;
        }

        /// <summary>
        /// Get target item of dropping chapters.
        /// </summary>
        /// <param name="i_binderStatusViewModel">【IN】CDtBinderStatusViewModel.</param>
        /// <param name="i_dropInformation">【IN】Document item Drag infomation.</param>
        /// <returns>Target item data.</returns>
        private static CDtTargetItemData getTargetItemOfDropChapters(CDtBinderStatusViewModel i_binderStatusViewModel, CDtDocumentItemDragInformation i_dropInformation)
        {
            CDtTargetItemData targetItem = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentItemDragDropHelper.getTargetItemOfDropChapters", "Argument1 = {0} : Argument2 = {1}", i_binderStatusViewModel, i_dropInformation);

                // Type and position start as None and null, which a Page target leaves in place
                // and the callers reject as an invalid target.
                DtItemType itemType = DtItemType.None;
                CDtCompositionPlace itemPosition = null;
                switch (i_dropInformation.TargetItemType)
                {
                    // A drop on no item appends after the last chapter; with 4 chapters the
                    // position is chapter index 4.
                    case DtItemType.None:
                        itemType = DtItemType.Chapter;
                        var composition = new CDtCompositionPlace(i_binderStatusViewModel.GetCacheDataManager().GetChapterCount());
                        itemPosition = composition;
                        break;

                    // Dropping before chapter k targets k and dropping after it targets k + 1; for
                    // example, after chapter 2 gives index 3.
                    case DtItemType.Chapter:
                        itemType = DtItemType.Chapter;
                        itemPosition = new CDtCompositionPlace(i_dropInformation.TargetItemIndex);
                        if (i_dropInformation.IsDropToAfterTarget)
                        {
                            // ドロップ先の後ろにドロップさせるため、インデックスを１つ進める。
                            itemPosition.ChapterIndex++;
                        }

                        break;

                    case DtItemType.Page:
                        // nop. 章の後ろにページをドロップするのはデザイン上あり得ない。
                        break;
                }

                targetItem = new CDtTargetItemData(itemType, itemPosition);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentItemDragDropHelper.getTargetItemOfDropChapters", "Return = {0}", targetItem);
            }

            return targetItem;
        }

        /// <summary>
        /// Get target item of dropping pages.
        /// </summary>
        /// <param name="i_binderStatusViewModel">【IN】CDtBinderStatusViewModel.</param>
        /// <param name="i_dropInformation">【IN】Document item Drag infomation.</param>
        /// <returns>Target item data.</returns>
        private static CDtTargetItemData getTargetItemOfDropPages(CDtBinderStatusViewModel i_binderStatusViewModel, CDtDocumentItemDragInformation i_dropInformation)
        {
            CDtTargetItemData targetItem = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentItemDragDropHelper.getTargetItemOfDropPages", "Argument1 = {0} : Argument2 = {1}", i_binderStatusViewModel, i_dropInformation);

                CDtBinderCacheDataManager cacheDataManager = i_binderStatusViewModel.GetCacheDataManager();
                // A target type not handled below leaves type None and a null position, which the
                // callers reject.
                DtItemType itemType = DtItemType.None;
                CDtCompositionPlace itemPosition = null;
                switch (i_dropInformation.TargetItemType)
                {
                    // A drop on no item goes to the first page of the first chapter, position (0,
                    // 0).
                    case DtItemType.None:
                        itemType = DtItemType.Page;
                        itemPosition = new CDtCompositionPlace(0, 0);
                        break;

                    // Pages dropped after chapter k go to its start, (k, 0). Before chapter k with
                    // k > 0 they go to the end of chapter k - 1, so before chapter 2 when chapter
                    // 1 holds 5 pages gives (1, 5). Before chapter 0 stays at (0, 0).
                    case DtItemType.Chapter:
                        itemType = DtItemType.Page;
                        int chapterIndex = i_dropInformation.TargetItemIndex;
                        int pageIndex = 0;
                        if (i_dropInformation.IsDropToAfterTarget == false)
                        {
                            if (0 < chapterIndex)
                            {
                                // 先頭の章以外の前にドロップした場合、１つ手前の章にドロップしたとみなす。
                                chapterIndex--;

                                // １つ手前の章の末尾にドロップしたとみなす。
                                pageIndex = cacheDataManager.GetChapterPageCount(chapterIndex);
                            }
                        }

                        itemPosition = new CDtCompositionPlace(chapterIndex, pageIndex);
                        break;

                    // The page target index counts across all chapters and the cache converts it
                    // to a chapter and in-chapter position; a drop after it raises only the
                    // in-chapter index, so after the page at (1, 3) gives (1, 4).
                    case DtItemType.Page:
                        itemType = DtItemType.Page;
                        itemPosition = cacheDataManager.GetPositionFromPageIndex(i_dropInformation.TargetItemIndex);
                        if (i_dropInformation.IsDropToAfterTarget)
                        {
                            // ドロップ先の後ろにドロップさせるため、インデックスを１つ進める。
                            itemPosition.PageIndex++;
                        }

                        break;
                }

                targetItem = new CDtTargetItemData(itemType, itemPosition);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentItemDragDropHelper.getTargetItemOfDropPages", "Return = {0}", targetItem);
            }

            return targetItem;
        }

        /// <summary>
        /// Create drag drop communication data.
        /// </summary>
        /// <param name="i_dropInformation">【IN】Document item Drag infomation.</param>
        /// <param name="i_utility">【IN】CDtUtility.</param>
        /// <param name="i_communicationKind">【IN】DtComunicationKind.</param>
        /// <param name="i_tempFolderPath">【IN】Tempfolder path.</param>
        /// <returns>CDtEditorComunicationData.</returns>
        private static CDtEditorComunicationData createDragDropCommunicationData(CDtDocumentItemDragInformation i_dropInformation, CDtUtility i_utility, DtComunicationKind i_communicationKind, string i_tempFolderPath)
        {
            // The source ID is this editor and the destination is the editor ID recorded in the
            // drag data; the payload carries the drag data, temp folder path, copy flag and sender
            // view type.
            CDtEditorComunicationData communicationData = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentItemDragDropHelper.createDragDropCommunicationData", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_dropInformation, i_utility, i_communicationKind, i_tempFolderPath);
                communicationData = new CDtEditorComunicationData();
                communicationData.SourceEditorID = i_utility.GetEditorID();
                communicationData.DestinationEditorID = CDtDocumentItemDragDataAnalyzer.GetEditorID(i_dropInformation.DragData);
                communicationData.ComunicationKind = i_communicationKind;

                // isCopy is true only when the effect is exactly Copy; Move and any combined or
                // other value count as not a copy.
                bool isCopy = i_dropInformation.TargetDropEffects.Equals(System.Windows.DragDropEffects.Copy);
                IDataObject dataObject = i_dropInformation.DragData;
                Type senderViewType = CDtDocumentItemDragDataAnalyzer.GetSenderViewType(i_dropInformation.DragData);

                communicationData.ComunicationData = new CDtMovePageFromOtherEditorData(dataObject, i_tempFolderPath, isCopy, senderViewType);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentItemDragDropHelper.createDragDropCommunicationData", "Return = {0}", communicationData);
            }

            return communicationData;
        }

        /// <summary>
        /// ドキュメントアイテムの選択状態に存在するアイテム群を削除する。
        /// </summary>
        /// <param name="i_binderStatusViewModel">【IN】CDtBinderStatusViewModel。</param>
        private static void deleteSelectedDocumentItems(CDtBinderStatusViewModel i_binderStatusViewModel)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentItemDragDropHelper.deleteSelectedDocumentItems", "Argument1 = {0}", i_binderStatusViewModel);

                // The wait cursor covers the deletion and is cleared in the outer finally, also
                // when an exception is rethrown.
                Mouse.OverrideCursor = Cursors.Wait;

                CDtDocumentEditProcessor documentEditProcessor = i_binderStatusViewModel.GetDocumentEditProcessor();
                CDtBinderUndoRedoEditResult undoResult = null;

                // The selection is captured before deleting, so ChangeSelection receives the state
                // from before the edit together with the undo result's command kind and change
                // arguments.
                var selectionData = i_binderStatusViewModel.GetCurrentSelectionSet();

                // The items deleted are those selected in the tree when this queued call runs; a
                // whole-document selection removes every chapter.
                DtItemType selectedItemType = i_binderStatusViewModel.GetDocumentTreeSelectedItemType();
                IList<int> selectedItemIndexes = i_binderStatusViewModel.GetDocumentTreeSelectedIndexes();
                try
                {
                    // Page property change notifications are disabled for the span of this using
                    // block, covering both the deletion and the selection update.
                    using (i_binderStatusViewModel.CommonStatusViewModel.DocumentViewModel.DisablePagePropertyChanged())
                    {
                        switch (selectedItemType)
                        {
                            case DtItemType.Document:
                                undoResult = documentEditProcessor.DeleteAllChapters();
                                break;

                            case DtItemType.Chapter:
                                undoResult = documentEditProcessor.DeleteChapters(selectedItemIndexes);
                                break;

                            case DtItemType.Page:
                                undoResult = documentEditProcessor.DeletePages(selectedItemIndexes);
                                break;

                            // Any other item type deletes nothing, so undoResult stays null and
                            // the selection is left unchanged.
                            default:
                                break;
                        }

                        if (undoResult != null)
                        {
                            i_binderStatusViewModel.GetSelectionEditor().ChangeSelection(selectionData, i_binderStatusViewModel.GetCacheDataManager(), undoResult.BinderCommandKind, undoResult.ChangeEventArgs);
                        }
                    }
                }
                catch (OutOfMemoryException ex)
                {
                    // Out-of-memory, restore-impossible and status-inconsistent exceptions are
                    // only logged and rethrown unchanged.
                    CDtDefines.Logger.LogErrorException(ex);
                    throw;
                }
                catch (CDtRestoreImpossibleException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    throw;
                }
                catch (CDtStatusInconsistentException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    throw;
                }
                catch (Exception ex)
                {
                    // Any other failure is logged, view updating is enabled again, and an error
                    // dialog is shown using the Move entry for the selected item type; the
                    // exception does not propagate.
                    CDtDefines.Logger.LogErrorException(ex);

                    // 更新状態を「可」にする。
                    i_binderStatusViewModel.CommonStatusViewModel.CanUpdateView = true;

                    // エラー表示
                    Tuple<string, CDtDefines.DtErrorCode> messageInformation = GetErrorMessageInformation(selectedItemType, DragDropEffects.Move);
                    HandleDocumentItemDropError(ex, messageInformation);
                }
            }
            finally
            {
                // Clears the override cursor so the normal cursor returns, even after a rethrow.
                if (Mouse.OverrideCursor != null)
                {
                    Mouse.OverrideCursor = null;
                }

                CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentItemDragDropHelper.deleteSelectedDocumentItems");
            }
        }

        #endregion

        #region Nested Classes.

        /// <summary>
        /// ドロップ先のアイテム情報クラス。
        /// </summary>
        private class CDtTargetItemData
        {
            #region Properties.

            /// <summary> ドロップ先アイテム種別。 </summary>
            public DtItemType ItemType
            {
                // Type of the resolved drop target; None marks a target that the drop methods
                // reject.
                get;
                set;
            }

            /// <summary> ドロップ先位置情報。 </summary>
            public CDtCompositionPlace ItemPosition
            {
                // Position of the drop target; null when the target type could not be resolved.
                get;
                set;
            }
            #endregion

            #region Constructors.

            /// <summary>
            /// Temination constructor.
            /// </summary>
            public CDtTargetItemData()
            {
                // The parameterless form starts with type None and a newly built default position
                // instead of null.
                this.ItemType = DtItemType.None;
                this.ItemPosition = new CDtCompositionPlace();
            }

            /// <summary>
            /// Temination constructor.
            /// </summary>
            /// <param name="i_temType">Item type.</param>
            /// <param name="i_itemPosition">Item position information.</param>
            public CDtTargetItemData(DtItemType i_temType, CDtCompositionPlace i_itemPosition)
            {
                this.ItemType = i_temType;
                this.ItemPosition = i_itemPosition;
            }
            #endregion

            #region Methods - Public.

            /// <summary>
            /// ToString.
            /// </summary>
            /// <returns>String.</returns>
            public override string ToString()
            {
                return string.Format(CultureInfo.CurrentCulture, "Base: {0}, ItemType: {1}, ItemPosition: {2}", base.ToString(), this.ItemType, this.ItemPosition);
            }
            #endregion
        }

        #endregion
    }
}
