/*
 * Forwards reads and edits from the binder editor to the desktop document model, running each
 * model call as an action through CDtModelTaskFactory.RunNew on
 * DesktopDocumentModel.TaskScheduler. Most members follow one shape: declare a local with a
 * fallback value, assign it inside a lambda that calls DesktopDocumentModel, BinderDocumentEdit or
 * BinderSettings, schedule the lambda, then return the local. The clipboard members log entry and
 * exit in try/finally and chain export, delete and import steps, with a cut doing its export and
 * deletion in one scheduled action. The header/footer members fetch alternative lists from the
 * model and either return them or match the document-wide header text against preset data to
 * choose a name UID.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Extra;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Extra.Element;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;
using Selnevel.elroVo.Editor.Binder.Editor.Resources;
using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent.Facade.Utility;
using System.Threading;

namespace Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent.Facade
{
    /// <summary>
    /// DtModelとやり取りを行うメソッドを定義したクラスです.
    /// </summary>
    public abstract partial class CDtModelFacade
    {
        #region フィールド

        /// <summary>
        /// ログ出力用のクラス名
        /// </summary>
        private const String LOG_CLASS_NAME = "CDtModelFacade";

        /// <summary>
        /// 文書情報を管理するデスクトップ文書モデルへのキャッシュ
        /// </summary>
        private CDtDesktopDocumentModel _desktopDocumentModel;

        /// <summary>
        /// Extra.xml アクセスオブジェクト.
        /// </summary>
        private CDtExtraDataAccessObject _extraDataAccessObject;

        /// <summary>
        /// リソース管理クラスのインスタンスを保持するためのフィールドです
        /// </summary>
        private CDtResourceManager m_resourceManager;

        private CDtAlternativeResourceKeyManager _alternativeResourceKeyManager;
        private CDtAlternativeResourceConvertor _alternativeResourceConvertor;

        /// <summary>
        ///  設定されている印刷設定値を設定するプロパティ
        /// </summary>
        private IDtPrintSettings m_initializationPrintSettings;

        #endregion

        #region DtModelをラップしたdelegate

        /// <summary>
        /// Reads the document name through the model's task scheduler; String.Empty is what comes
        /// back if the scheduled action leaves documentName unassigned.
        /// </summary>
        internal String DocumentName
        {
            get
            {
                String documentName = String.Empty;

                Action getDocumentNameAction = () =>
                {
                    documentName = DesktopDocumentModel.DocumentName;
                };
                // documentName is read right after RunNew, so the returned value depends on the
                // action having run by the time RunNew returns; the same holds for every wrapper
                // below that returns a captured local.
                CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, getDocumentNameAction);

                return documentName;
            }
        }

        /// <summary>
        /// DtDocumentType.Iwb is the fallback, so that value, not an error, is returned when the
        /// scheduled read does not assign documentType.
        /// </summary>
        internal DtDocumentType DocumentType
        {
            get
            {
                DtDocumentType documentType = DtDocumentType.Iwb;

                Action getDocumentTypeAction = () =>
                {
                    documentType = DesktopDocumentModel.DocumentType;
                };
                CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, getDocumentTypeAction);

                return documentType;
            }
        }

        /// <summary>
        /// DtModel::GetPageCountをラップしています.
        /// </summary>
        internal int GetPageCount()
        {
            // pageCount starts at 0; the model is reached through the scheduler, as in the other
            // wrappers in this class, rather than being called directly on the caller's thread.
            int pageCount = 0;

            Action doGetPageCountAction = () =>
            {
                pageCount = DesktopDocumentModel.GetPageCount();
            };
            CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, doGetPageCountAction);

            return pageCount;
        }

        #region ChapterCompositionService

        /// <summary>
        /// DtModel::GetChapterCountをラップしています.
        /// </summary>
        internal int GetChapterCount()
        {
            // The chapter count is asked of BinderDocumentEdit, while the page count above is
            // asked of DesktopDocumentModel.
            int returnValue = 0;

            Action doGetChapterCountAction = () =>
            {
                returnValue = BinderDocumentEdit.GetChapterCount();
            };
            CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, doGetChapterCountAction);

            return returnValue;
        }

        /// <summary>
        /// CDtModel::GetChapterPageCountをラップしています.
        /// </summary>
        internal int GetChapterPageCount(int i_chapterIndex)
        {
            int returnValue = 0;

            Action doGetChapterPageCountAction = () =>
            {
                // i_chapterIndex is passed through without any check here, so range handling is
                // whatever BinderDocumentEdit does with it.
                returnValue = BinderDocumentEdit.GetChapterPageCount(i_chapterIndex);
            };
            CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, doGetChapterPageCountAction);

            return returnValue;
        }

        /// <summary>
        /// DtModel::GetChapterNameをラップしています.
        /// </summary>
        internal String GetChapterName(int i_chapterIndex)
        {
            String returnValue = String.Empty;

            Action doGetChapterNameAction = () =>
            {
                returnValue = BinderDocumentEdit.GetChapterName(i_chapterIndex);
            };
            CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, doGetChapterNameAction);

            return returnValue;
        }

        /// <summary>
        /// DtModel::GetMaxChapterNameLengthをラップしています.
        /// </summary>
        internal int GetMaxChapterNameLength()
        {
            int length = 0;

            Action doGetMaxChapterNameLength = () =>
            {
                length = BinderDocumentEdit.GetMaxChapterNameLength();
            };
            CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, doGetMaxChapterNameLength);

            return length;
        }

        /// <summary>
        /// DtModel::ConvertToChapterIDFromChapterIndexをラップしています.
        /// </summary>
        internal uint ConvertToChapterIDFromChapterIndex(int i_chapterIndex)
        {
            // 0 is the fallback ID; the index-to-ID conversion is asked of BinderSettings, not
            // BinderDocumentEdit.
            uint chapterID = 0;

            Action doConvertToChapterIDFromChapterIndex = () =>
            {
                chapterID = BinderSettings.ConvertToChapterIDFromChapterIndex(i_chapterIndex);
            };
            CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, doConvertToChapterIDFromChapterIndex);

            return chapterID;
        }

        #endregion

        #region PageCompositionService

        /// <summary>
        /// DtModel::GetPageIndexListInChapterをラップしています.
        /// </summary>
        internal IList<Int32> GetPageIndexListInChapter(int i_chapterIndex)
        {
            // Starts as null, so the caller gets null if the action does not assign a list;
            // otherwise the list object returned by BinderDocumentEdit is handed back as is.
            IList<Int32> pageIndexList = null;

            Action doGetPageIndexListInChapter = () =>
            {
                pageIndexList = BinderDocumentEdit.GetPageIndexListInChapter(i_chapterIndex);
            };
            CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, doGetPageIndexListInChapter);

            return pageIndexList;
        }

        /// <summary>
        /// DtModel::IsContentsChapterをラップしています.
        /// </summary>
        internal Boolean IsContentsChapter(int i_chapterIndex)
        {
            Boolean returnValue = false;

            Action doIsContentsChapterAction = () =>
            {
                returnValue = BinderDocumentEdit.IsContentsChapter(i_chapterIndex);
            };
            CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, doIsContentsChapterAction);

            return returnValue;
        }

        /// <summary>
        /// DtModel::IsContentsPageをラップしています.
        /// </summary>
        internal Boolean IsContentsPage(int i_pageIndex)
        {
            Boolean isContents = false;

            Action doIsContentsPageAction = () =>
            {
                isContents = BinderDocumentEdit.IsContentsPage(i_pageIndex);
            };
            CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, doIsContentsPageAction);

            return isContents;
        }

        /// <summary>
        /// 指定した章に含まれる最初のページのページインデックスを返します.
        /// </summary>
        /// <param name="i_chapterIndex">章インデックス.</param>
        /// <returns>指定した章に含まれる最初のページのページインデックス.</returns>
        internal int GetFirstPageIndexInChapter(int i_chapterIndex)
        {
            // -1 is the fallback here, unlike the 0 used by the count and ID wrappers, so a page
            // index of 0 is not confused with "not assigned".
            int pageIndex = -1;

            Action doGetFirstPageIndexInChapter = () =>
            {
                pageIndex = BinderDocumentEdit.GetFirstPageIndexInChapter(i_chapterIndex);
            };
            CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, doGetFirstPageIndexInChapter);

            return pageIndex;
        }

        /// <summary>
        /// 指定したページが含まれるチャプター, ページの組版情報を返します.
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス.</param>
        /// <returns>指定したページが含まれるチャプター, ページの組版情報.</returns>
        internal CDtCompositionPlace GetPositionFromPageIndex(int i_pageIndex)
        {
            // null is the fallback when the scheduled action does not assign a composition place.
            CDtCompositionPlace compositionPlace = null;

            Action doGetPositionFromPageIndex = () =>
            {
                compositionPlace = BinderDocumentEdit.GetPositionFromPageIndex(i_pageIndex);
            };
            CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, doGetPositionFromPageIndex);

            return compositionPlace;
        }

        /// <summary>
        /// 指定したページのサイズを返します.
        /// </summary>
        internal Size GetPageSize(int i_pageIndex)
        {
            // Size.Empty has negative-infinity width and height, so a caller can tell the fallback
            // from a real size with Size.IsEmpty.
            Size pageSize = Size.Empty;

            Action doGetPositionFromPageIndex = () =>
            {
                pageSize = DesktopDocumentModel.GetPageSize(i_pageIndex);
            };
            CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, doGetPositionFromPageIndex);

            return pageSize;
        }

        /// <summary>
        /// 指定したチャプターのデフォルトのページサイズを返します.
        /// </summary>
        internal Size GetDefaultPageSizeOfChapter(int i_chapterIndex)
        {
            // Same Size.Empty fallback; the chapter default size comes from BinderSettings, while
            // the per-page size above comes from DesktopDocumentModel.
            Size pageSize = Size.Empty;

            Action doGetDefaultPageSizeOfChapter = () =>
            {
                pageSize = BinderSettings.GetDefaultPageSizeOfChapter(i_chapterIndex);
            };
            CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, doGetDefaultPageSizeOfChapter);

            return pageSize;
        }

        /// <summary>
        /// 指定したチャプターの編集可能状態を返します.
        /// </summary>
        /// <param name="i_chapterIndex">チャプターインデックス.</param>
        internal DtChapterPossibleEdit GetChapterPossibleEdit(int i_chapterIndex)
        {
            // DtChapterPossibleEdit.None is returned if the action does not assign possibleEdit.
            DtChapterPossibleEdit possibleEdit = DtChapterPossibleEdit.None;

            Action doGetChapterPossibleEdit = () =>
            {
                possibleEdit = BinderDocumentEdit.GetChapterPossibleEdit(i_chapterIndex);
            };
            CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, doGetChapterPossibleEdit);

            return possibleEdit;
        }

        #endregion

        #region DtModelEdit::

        #endregion

        #region ClipboardCompositionService

        /// <summary>
        /// Logs entry and exit around ExportPortionDocument, passing the arguments in the order
        /// (path, kind, list) that method takes; the exit log is written even when the export
        /// throws.
        /// </summary>
        internal void Copy(String i_temporaryFolderPath, IList<Int32> i_indexList, DtCompositionKind i_compositionKind)
        {
            try
            {
                // Only the index list is formatted into the start log; the folder path and
                // composition kind are not logged.
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + CDtDefines.Logger.CLASS_METHOD_SEPALATOR + "Copy", "Argument1 = {0}", i_indexList);

                ExportPortionDocument(i_temporaryFolderPath, i_compositionKind, i_indexList);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + CDtDefines.Logger.CLASS_METHOD_SEPALATOR + "Copy");
            }
        }

        internal CDtChangeResultSet CutChapters(String i_temporaryFolderPath, IList<Int32> i_indexList)
        {
            // Stays null unless DeleteChapters fills it through its out parameter; whatever it
            // holds is both logged in the finally block and returned.
            CDtChangeResultSet changeResultSet = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + CDtDefines.Logger.CLASS_METHOD_SEPALATOR + "CutChapters", "Argument1 = {0} : Argument2 = {1}", i_temporaryFolderPath, i_indexList);

                // Export and delete share one scheduled action so the chapters are written to the
                // temporary folder before they are removed; inside the action, a throw from the
                // export means DeleteChapters never runs.
                Action doCutPagesAction = () =>
               {
                   //OutputClipboardDataChapters
                   BinderDocumentEdit.ExportPortionDocument(i_temporaryFolderPath, DtCompositionKind.Chapter, i_indexList);

                   //CutChapter
                   BinderDocumentEdit.DeleteChapters(i_indexList, out changeResultSet);
               };
                // This calls BinderDocumentEdit.ExportPortionDocument directly inside its own
                // action instead of going through the ExportPortionDocument wrapper, which would
                // schedule a second task.
                CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, doCutPagesAction);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + CDtDefines.Logger.CLASS_METHOD_SEPALATOR + "CutChapters", "Return = {0}", changeResultSet);
            }

            return changeResultSet;
        }

        /// <summary>
        /// Schedules nothing itself; it returns the ChangeResultSet of ImportPortionDocument's
        /// result, so a null result from that call throws NullReferenceException before the return
        /// and the end log records null.
        /// </summary>
        internal CDtChangeResultSet Paste(String i_temporaryFolderPath, CDtCompositionPlace i_compositionPlace)
        {
            CDtChangeResultSet changeResultSet = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + CDtDefines.Logger.CLASS_METHOD_SEPALATOR + "Paste", "Argument1 = {0} : Argument2 = {1}", i_temporaryFolderPath, i_compositionPlace);

                changeResultSet = ImportPortionDocument(i_temporaryFolderPath, i_compositionPlace).ChangeResultSet;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + CDtDefines.Logger.CLASS_METHOD_SEPALATOR + "Paste", "Return = {0}", changeResultSet);
            }

            return changeResultSet;
        }

        /// <summary>
        /// Used by Copy; wraps the export in its own scheduled action and returns nothing, so
        /// failures surface only as exceptions.
        /// </summary>
        internal void ExportPortionDocument(String i_directory, DtCompositionKind i_kind, IList<Int32> i_compositionIndexList)
        {
            Action doExportPortionDocument = () =>
            {
                BinderDocumentEdit.ExportPortionDocument(i_directory, i_kind, i_compositionIndexList);
            };
            CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, doExportPortionDocument);
        }

        #endregion

        #region AnnotationAndFieldService

        /// <summary>
        /// Annotation presence is read from DesktopDocumentModel; false is returned if the action
        /// does not assign a value.
        /// </summary>
        internal Boolean HasAnnotations(Int32 i_pageIndex)
        {
            Boolean hasAnnotations = false;
            Action doHasAnnotationsActions = () =>
            {
                hasAnnotations = DesktopDocumentModel.HasAnnotations(i_pageIndex);
            };
            CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, doHasAnnotationsActions);
            return hasAnnotations;
        }

        /// <summary>
        /// The variable DB field check is asked of BinderSettings rather than DesktopDocumentModel;
        /// false is the fallback.
        /// </summary>
        internal Boolean HasVariableDBFeild(int i_pageIndex)
        {
            Boolean hasFeild = false;
            Action doHasVariableDBFeildActions = () =>
            {
                hasFeild = BinderSettings.HasVariableDBFeild(i_pageIndex);
            };
            CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, doHasVariableDBFeildActions);
            return hasFeild;
        }

        #endregion

        #region OriginalDocumentStorageService

        /// <summary>
        /// null is returned if the action does not assign a list; otherwise the ReadOnlyCollection
        /// from BinderDocumentEdit is passed through unchanged.
        /// </summary>
        internal ReadOnlyCollection<string> GetOriginalDocumentList()
        {
            ReadOnlyCollection<string> documentList = null;
            Action doGetOriginalDocumentListActions = () =>
            {
                documentList = BinderDocumentEdit.GetOriginalDocumentList();
            };
            CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, doGetOriginalDocumentListActions);
            return documentList;
        }

        /// <summary>
        /// Scheduled like the reads but returns nothing; both strings go to BinderDocumentEdit
        /// without checks.
        /// </summary>
        internal void ExportOriginalDocument(String i_exportPath, String i_originalDocument)
        {
            Action doExportOriginalDocumentActions = () =>
            {
               BinderDocumentEdit.ExportOriginalDocument(i_exportPath, i_originalDocument);
            };
            CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, doExportOriginalDocumentActions);
        }

        /// <summary>
        /// Removal is scheduled the same way and gives no result; i_originalDocument is passed
        /// through without checks.
        /// </summary>
        internal void RemoveOriginalDocument(String i_originalDocument)
        {
            Action doRemoveOriginalDocumentActions = () =>
            {
                BinderDocumentEdit.RemoveOriginalDocument(i_originalDocument);
            };
            CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, doRemoveOriginalDocumentActions);
        }

        #endregion

        #region CommonPrintSettingStr2Alt

        /// <summary>
        /// Unlike the model calls, this read is not routed through the task scheduler; it reads
        /// through ExtraDataAccessObject each time it is used.
        /// </summary>
        private CDtExtraHeaderFooterDataAccessObject HeaderFooterDataAccessObject
        {
            get
            {
                return ExtraDataAccessObject.HeaderFooterDataAccessObject;
            }
        }
        /// <summary>
        /// Chooses the header/footer name UID from the setting type: EveryChapter picks from the
        /// chapter-setting count, EntireDocument matches the document-wide area against preset data
        /// and falls back to checking whether the area has any content; None or any other value
        /// throws.
        /// </summary>
        internal String GetHeaderFooterNameUid(DtHeaderFooterSettingType i_settingType, CDtHeaderFooterArea i_entireDocumentHeaderFooterArea, Int32 i_everyChapterHeaderFooterSettingsCount)
        {
            String nameUid = String.Empty;
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + CDtDefines.Logger.CLASS_METHOD_SEPALATOR + "GetHeaderFooterNameUid", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_settingType, i_entireDocumentHeaderFooterArea, i_everyChapterHeaderFooterSettingsCount);
                // The null check sits inside the try, so the end log is still written, showing an
                // empty nameUid, before the exception leaves the method.
                if (i_entireDocumentHeaderFooterArea == null)
                {
                    throw new ArgumentNullException("i_entireDocumentHeaderFooterArea");
                }

                switch (i_settingType)
                {
                    case DtHeaderFooterSettingType.EveryChapter:
                        // Any positive count gives GL_BND_0073_0045; 0 or a negative count gives
                        // GL_BND_0073_0044. For example a count of 2 gives the first and 0 gives
                        // the second.
                        nameUid = (0 < i_everyChapterHeaderFooterSettingsCount) ? "GL_BND_0073_0045" : "GL_BND_0073_0044";
                        break;
                    case DtHeaderFooterSettingType.EntireDocument:
                        {
                            IList<CDtAlternativeItem> presetItems = null;

                            // Only the preset fetch runs on the scheduler; the matching loop below
                            // runs on the caller's thread over the returned list.
                            Action doActions = () =>
                                {
                                    presetItems = getDocumentAlternative(DtAlternativeKind.DocumentHeader);
                                };
                            CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, doActions);

                            foreach (CDtAlternativeItem alternativeItem in presetItems)
                            {
                                // ID is cast through object so its compile-time type does not
                                // block the cast; an ID of any other runtime type throws
                                // InvalidCastException, while a null ID yields null and is
                                // skipped.
                                CDtHeaderFooterPrestSettings.CDtHeaderFooterPresetData presetData = (CDtHeaderFooterPrestSettings.CDtHeaderFooterPresetData)(object)alternativeItem.ID;
                                if (presetData != null)
                                {
                                    // Only the three texts are compared, with ordinal,
                                    // case-sensitive string equality; image paths play no part,
                                    // and the first matching preset wins because of the break.
                                    if (i_entireDocumentHeaderFooterArea.Left.Text == presetData.LeftText
                                     && i_entireDocumentHeaderFooterArea.Center.Text == presetData.CenterText
                                     && i_entireDocumentHeaderFooterArea.Right.Text == presetData.RightText)
                                    {
                                        nameUid = presetData.NameUID;
                                        break;
                                    }
                                }
                            }

                            // Reached when no preset matched. Any non-empty text or image path
                            // among Left, Center and Right gives GL_BND_0073_0045, otherwise
                            // GL_BND_0073_0044. For example an image path on Center alone with no
                            // matching preset gives 0045. An all-empty area reaches this branch
                            // only if no preset has three empty texts, since such a preset would
                            // match first.
                            if (String.IsNullOrEmpty(nameUid))
                            {
                                if (!String.IsNullOrEmpty(i_entireDocumentHeaderFooterArea.Left.Text)
                                 || !String.IsNullOrEmpty(i_entireDocumentHeaderFooterArea.Center.Text)
                                 || !String.IsNullOrEmpty(i_entireDocumentHeaderFooterArea.Right.Text)
                                 || !String.IsNullOrEmpty(i_entireDocumentHeaderFooterArea.Left.ImageFilePath)
                                 || !String.IsNullOrEmpty(i_entireDocumentHeaderFooterArea.Center.ImageFilePath)
                                 || !String.IsNullOrEmpty(i_entireDocumentHeaderFooterArea.Right.ImageFilePath))
                                {
                                    nameUid = "GL_BND_0073_0045";
                                }
                                else 
                                {
                                    nameUid = "GL_BND_0073_0044";
                                }
                            }
                        }
                        break;
                    // None is grouped with default, so it and any undefined enum value throw
                    // InvalidOperationException; the finally block still logs the empty nameUid.
                    case DtHeaderFooterSettingType.None:
                    default:
                        throw new InvalidOperationException("不正なDtHeaderFooterSettingTypeが指定されています.");
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + CDtDefines.Logger.CLASS_METHOD_SEPALATOR + "GetHeaderFooterNameUid", "Return = {0}", nameUid);
            }
            return nameUid;
        }

        /// <summary>
        /// Unlike GetHeaderFooterNameUid, both the fetch and the conversion that takes i_userItem
        /// into account run inside a single scheduled action.
        /// </summary>
        internal IList<IDtAlternativeItem> GetHeaderFooterAlternative(DtAlternativeKind i_alternativeKind, CDtHeaderFooterItemData i_userItem)
        {
            IList<IDtAlternativeItem> alternativeList = null;

            try
            {
                // The start log carries no arguments; only the returned list is logged, at the
                // end.
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + CDtDefines.Logger.CLASS_METHOD_SEPALATOR + "GetHeaderFooterAlternative");
                Action doAction = () =>
                    {
                        IList<CDtAlternativeItem> alternativeItemList = null;
                        alternativeItemList = getDocumentAlternative(i_alternativeKind);
                        alternativeList = getHeaderFooterAlternaitve(i_alternativeKind, alternativeItemList, i_userItem);
                    };
                CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, doAction);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + CDtDefines.Logger.CLASS_METHOD_SEPALATOR + "GetHeaderFooterAlternative", "Return = {0}", alternativeList);
            }

            return alternativeList;
        }

        /// <summary>
        /// The alternative kind is fixed to DtAlternativeKind.CollectivePrint, and unlike the other
        /// header/footer members this one writes no log; null is returned if the action does not
        /// assign a list.
        /// </summary>
        internal ObservableCollection<CDtPrintSettingsBasicItemData> GetPageNoDetailFormatAlternative()
        {
            ObservableCollection<CDtPrintSettingsBasicItemData> alternativeList = null;

            Action doAction = () =>
            {
                alternativeList = getDetailFormatAlternative(DtAlternativeKind.CollectivePrint);
            };
            CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, doAction);

            return alternativeList;
        }

        #endregion

        #endregion
    }
}
