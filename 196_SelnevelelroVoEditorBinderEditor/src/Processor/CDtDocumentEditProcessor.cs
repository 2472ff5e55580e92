/*
 * Carries out edits on a binder's tree of document, chapters and pages: inserting blank pages,
 * deleting, rotating, dividing, creating and renaming chapters, updating the contents chapter,
 * clipboard copy/cut/paste, and drag-and-drop moves and clones. Each edit builds an undo/redo
 * command, runs it through CDtExecutor, returns the result and hands the command to the optional
 * notify callback. The matching Can... methods answer from the cache manager's per-chapter and
 * per-page possible-edit flags, in most cases requiring every listed item to carry every requested
 * flag. Copy and Cut write the selection into a temp folder and a serialized record on the
 * clipboard; Paste reads that record back, retrying clipboard access, and either passes page data
 * to the page copy-paste executor or runs a paste command against the recorded folder. Every
 * method logs its start and end in try/finally, so the end entry is written even when it throws.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows;

using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.Editor.Binder.Editor.AgentClient.DocumentEdit;
using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.Library.UI;
using System.Runtime.InteropServices;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;

namespace Selnevel.elroVo.Editor.Binder.Editor.Processor
{
    /// <summary>
    /// Instances keep only the five references given to the constructor; between a Copy or Cut and
    /// a later Paste, the only state carried is the clipboard record and the temp folder it names.
    /// </summary>
    internal class CDtDocumentEditProcessor
    {
        private const string LOG_CLASS_NAME = "CDtDocumentEditProcessor";
        /// <summary>
        /// Custom clipboard format name shared by Copy, Cut, Paste and CanPaste; Paste and CanPaste
        /// look for this format before the page-data format, so all four must use the same name.
        /// </summary>
        private const string CLIP_DATA_FORMAT = "Selnevel-elroVo-Binder-V400";
        /// <summary>
        /// File name of an empty marker file that Copy, Cut and Paste create inside the folder they
        /// work on and hold open through a reader while the edit runs; each method deletes it again
        /// in its finally block.
        /// </summary>
        private const string EDITING_LOCK_FILENAME = "lock";
        /// <summary>
        /// Paste re-reads the clipboard after an ExternalException until it has failed this many
        /// times, sleeping RETRYDELAY milliseconds between tries: 10 retries of 100 ms allow at
        /// most 11 reads and about one second of waiting before the exception is rethrown.
        /// </summary>
        private const int RETRYCOUNTS = 10;
        private const int RETRYDELAY = 100;

        /// <summary>
        /// Binder library access used directly by Copy, Cut and HasContentsPageObject and passed to
        /// most commands; the constructor rejects null.
        /// </summary>
        private CDtFacadeAccessAgent m_facadeAccessAgent;

        /// <summary>
        /// May be null, since the constructor does not check it; it is only ever invoked through
        /// callNotifyChangeCommand, which skips the call in that case.
        /// </summary>
        private NotifyChangeCommandCallback m_notifyChangeCommand;
        /// <summary>
        /// May be null as well; only invoked through callChangeCanUpdateView, which InsertBlankPage
        /// uses after a page-size overflow.
        /// </summary>
        private ChangeCanUpdateViewCallBack m_changeCanUpdateView;
        /// <summary>
        /// Source of chapter and page counts, page positions, contents-chapter tests and
        /// possible-edit flags for every Can... check; the constructor rejects null.
        /// </summary>
        private CDtBinderCacheDataManager m_binderCacheDataManager;
        /// <summary>
        /// Passed to each command as given; the constructor does not check it for null.
        /// </summary>
        private CDtDocumentViewModel m_documentViewModel;

        /// <summary>
        /// Initializes a new instance of the CDtDocumentEditProcessor class.
        /// </summary>
        private CDtDocumentEditProcessor()
        {
        }

        /// <summary>
        /// Initializes a new instance of the CDtDocumentEditProcessor class.
        /// </summary>
        /// <param name="i_facadeAccessAgent">Binderライブラリアクセスエージェント</param>
        /// <param name="i_notifyChangeCommand">Undo/Redoコマンドを通知するコールバック</param>
        /// <param name="i_changeCanUpdateView">再描画可能フラグを更新するコールバック</param>
        /// <param name="i_binderCacheDataManager">Binderキャッシュデータ管理クラス</param>
        /// <param name="i_documentViewModel">表示ドキュメントビューモデル</param>
        public CDtDocumentEditProcessor(
            CDtFacadeAccessAgent i_facadeAccessAgent,
            NotifyChangeCommandCallback i_notifyChangeCommand,
            ChangeCanUpdateViewCallBack i_changeCanUpdateView,
            CDtBinderCacheDataManager i_binderCacheDataManager,
            CDtDocumentViewModel i_documentViewModel)
        {
            // The finally block logs the end of construction even when a null check below throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtDocumentEditProcessor.CDtDocumentEditProcessor", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_facadeAccessAgent, i_notifyChangeCommand, i_changeCanUpdateView, i_binderCacheDataManager, i_documentViewModel);

                // Only the facade agent and the cache manager are required; the two callbacks and
                // the view model are stored as they come, null included.
                if (null == i_facadeAccessAgent)
                {
                    throw new ArgumentNullException("i_facadeAccessAgent");
                }
                if (null == i_binderCacheDataManager)
                {
                    throw new ArgumentNullException("i_binderCacheDataManager");
                }

                m_facadeAccessAgent = i_facadeAccessAgent;

                m_notifyChangeCommand = i_notifyChangeCommand;
                m_changeCanUpdateView = i_changeCanUpdateView;

                m_binderCacheDataManager = i_binderCacheDataManager;

                m_documentViewModel = i_documentViewModel;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentEditProcessor.CDtDocumentEditProcessor", null);
            }
        }

        /// <summary>
        /// 空白ページを挿入する
        /// </summary>
        /// <param name="i_selectedItemIndexes">選択しているツリーアイテムのインデックスリスト
        /// 複数選択している場合は、一番先頭のインデックス値を使用する</param>
        /// <param name="i_selectedItemType">選択しているツリーアイテムのタイプ</param>
        /// <returns>Undo/Redoコマンドの処理結果</returns>
        public CDtBinderUndoRedoEditResult InsertBlankPage(IList<int> i_selectedItemIndexes, DtItemType i_selectedItemType)
        {
            // Stays null when the command throws CDtPageSizeOverException, so the caller receives
            // null in that case.
            CDtBinderUndoRedoEditResult result = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtDocumentEditProcessor.InsertBlankPage", "Argument1 = {0} : Argument2 = {1}", i_selectedItemIndexes, i_selectedItemType);

                // This ArgumentException is thrown before the inner try, so it always reaches the
                // caller; CanInsertBlankPage returns false for the same selection count.
                if (1 != i_selectedItemIndexes.Count)
                {
                    // 選択アイテムが1つでない場合、ここに入ることはないので念のためのチェック
                    // (ツールバーは選択アイテム数1のときのみ使用可能となるので)
                    throw new ArgumentException("選択アイテム数が1でない", "i_selectedItemIndexes");
                }

                try
                {
                    CDtInsertBlankPageCommand command = null;

                    // Only Chapter and Page selections are accepted; for either, the single
                    // selected index and its type go to the command.
                    if (i_selectedItemType == DtItemType.Chapter
                        || i_selectedItemType == DtItemType.Page)
                    {
                        command = new CDtInsertBlankPageCommand(m_documentViewModel, m_facadeAccessAgent, i_selectedItemIndexes[0], i_selectedItemType);
                        result = CDtExecutor.Execute(command);
                    }
                    else
                    {
                        // Thrown inside the inner try, but as an ArgumentException it passes the
                        // CDtPageSizeOverException handler and reaches the caller with result
                        // still null.
                        throw new ArgumentException("アイテムタイプが無効", "i_selectedItemType");
                    }
                    // Runs only when Execute returned normally; if the command throws, no command
                    // is notified.
                    callNotifyChangeCommand(command);
                }
                catch (CDtPageSizeOverException)
                {
                    // On a page-size overflow the exception is not passed on: true goes to the
                    // can-update-view callback and warning MG_BND_0129 is shown with warning code
                    // BND 44, then null is returned.
                    callChangeCanUpdateView(true);

                    CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0129", CDtMessageBox.FormatWarningCode("BND", 44));
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentEditProcessor.InsertBlankPage", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 「空白ページの挿入」が可能か
        /// </summary>
        /// <param name="i_selectedItemIndexes">選択しているツリーアイテムのインデックスリスト
        /// 複数選択している場合は、一番先頭のインデックス値を使用する</param>
        /// <param name="i_selectedItemType">選択しているツリーアイテムのタイプ</param>
        /// <returns>可能な場合はtrue、そうでなければfalse</returns>
        public bool CanInsertBlankPage(IList<int> i_selectedItemIndexes, DtItemType i_selectedItemType)
        {
            bool result = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtDocumentEditProcessor.CanInsertBlankPage", "Argument1 = {0} : Argument2 = {1}", i_selectedItemIndexes, i_selectedItemType);

                // Checked first, so a binder with no pages gives false before the selection is
                // looked at.
                if (0 >= m_binderCacheDataManager.GetPageCount())
                {
                    // ページが無ければ、空白ページを挿入することは出来ない
                    return result;
                }

                // Any count other than one, zero included, gives false here instead of the
                // exception InsertBlankPage throws.
                if (1 != i_selectedItemIndexes.Count)
                {
                    // 選択アイテムが1つでない場合、ここに入ることはないので念のためのチェック
                    // (ツールバーは選択アイテム数1のときのみ使用可能となるので)
                    return result;
                }

                switch (i_selectedItemType)
                {
                    case DtItemType.Chapter:
                        // A chapter selection needs the Insert flag of that chapter.
                        DtChapterPossibleEdit chapterPossibleEdit = m_binderCacheDataManager.GetChapterPossibleEdit(i_selectedItemIndexes[0]);
                        result = chapterPossibleEdit.HasFlag(DtChapterPossibleEdit.Insert);

                        break;

                    case DtItemType.Page:
                        // A page selection is judged by the Move flag of that page; any item type
                        // other than Chapter or Page leaves result false.
                        DtPagePossibleEdit pagePossibleEdit = m_binderCacheDataManager.GetPagePossibleEdit(i_selectedItemIndexes[0]);
                        result = pagePossibleEdit.HasFlag(DtPagePossibleEdit.Move);

                        break;
                 }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentEditProcessor.CanInsertBlankPage", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// すべての章を削除する
        /// </summary>
        /// <returns>Undo/Redoコマンドの処理結果</returns>
        public CDtBinderUndoRedoEditResult DeleteAllChapters()
        {
            CDtBinderUndoRedoEditResult result = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtDocumentEditProcessor.DeleteAllChapters");

                // The list is 0..count-1 from the cache, e.g. three chapters give [0,1,2], and
                // DeleteChapters then runs and notifies exactly as for a hand-made selection; with
                // no chapters an empty list is passed on.
                IList<int> chapterIndexList = getAllChapterIndexList();
                result = DeleteChapters(chapterIndexList);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentEditProcessor.DeleteAllChapters", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 章を削除する
        /// </summary>
        /// <param name="i_chapterIndexes">選択しているツリーアイテム中の章のインデックスリスト</param>
        /// <returns>Undo/Redoコマンドの処理結果</returns>
        public CDtBinderUndoRedoEditResult DeleteChapters(IList<int> i_chapterIndexes)
        {
            CDtBinderUndoRedoEditResult result = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtDocumentEditProcessor.DeleteChapters", "Argument1 = {0}", i_chapterIndexes);

                // No possible-edit flag is checked here; the index list goes to the command as
                // given, and the command itself is what gets notified.
                CDtDeleteChapterCommand command = new CDtDeleteChapterCommand(m_documentViewModel, m_facadeAccessAgent, i_chapterIndexes);
                result = CDtExecutor.Execute(command);
                callNotifyChangeCommand(command);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentEditProcessor.DeleteChapters", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// ページを削除する
        /// </summary>
        /// <param name="i_pageIndexes">選択しているツリーアイテム中のページのインデックスリスト</param>
        /// <returns>Undo/Redoコマンドの処理結果</returns>
        public CDtBinderUndoRedoEditResult DeletePages(IList<int> i_pageIndexes)
        {
            CDtBinderUndoRedoEditResult result = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtDocumentEditProcessor.DeletePages", "Argument1 = {0}", i_pageIndexes);

                // Unlike the chapter command this one receives no facade agent, and the
                // notification gets its inner Command rather than the wrapper.
                CDtDeletePagesCommand command = new CDtDeletePagesCommand(m_documentViewModel, i_pageIndexes);
                result = CDtExecutor.Execute(command);
                callNotifyChangeCommand(command.Command);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentEditProcessor.DeletePages", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 「文書アイテムの削除」が可能か
        /// </summary>
        /// <param name="i_selectedItemIndexes">選択しているツリーアイテムのインデックスリスト</param>
        /// <param name="i_selectedItemType">選択しているツリーアイテムのタイプ</param>
        /// <returns>可能な場合はtrue、そうでなければfalse</returns>
        public bool CanDeleteDocumentItems(IList<int> i_selectedItemIndexes, DtItemType i_selectedItemType)
        {
            bool result = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtDocumentEditProcessor.CanDeleteDocumentItems", "Argument1 = {0} : Argument2 = {1}", i_selectedItemIndexes, i_selectedItemType);

                // An empty selection gives false for every item type.
                if (0 < i_selectedItemIndexes.Count)
                {
                    switch (i_selectedItemType)
                    {
                        case DtItemType.Document:
                            {
                                // Selecting the document stands for deleting all chapters, so
                                // every chapter must carry Remove; a binder with no chapters gives
                                // false.
                                IList<int> chapterIndexes = getAllChapterIndexList();

                                if (0 < chapterIndexes.Count)
                                {
                                    result = containsChapterPossibleEditFlag(chapterIndexes, DtChapterPossibleEdit.Remove);
                                }
                            }
                            break;
                        case DtItemType.Chapter:
                            // Every selected chapter must carry Remove; one without it fails the
                            // whole selection.
                            result = containsChapterPossibleEditFlag(i_selectedItemIndexes, DtChapterPossibleEdit.Remove);
                            break;
                        case DtItemType.Page:
                            // Every selected page must carry Remove; one page without it fails the
                            // whole selection.
                            result = containsPagePossibleEditFlag(i_selectedItemIndexes, DtPagePossibleEdit.Remove);
                            break;
                        default:
                            break;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentEditProcessor.CanDeleteDocumentItems", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// ページを回転する
        /// </summary>
        /// <param name="i_selectedItemIndexes">選択しているツリーアイテムのインデックスリスト</param>
        /// <param name="i_selectedItemType">選択しているツリーアイテムのタイプ</param>
        /// <param name="i_rotateAngle">回転角度</param>
        /// <returns>Undo/Redoコマンドの処理結果</returns>
        public CDtBinderUndoRedoEditResult RotatePages(IList<int> i_selectedItemIndexes, DtItemType i_selectedItemType, DtRotateAngle i_rotateAngle)
        {
            CDtBinderUndoRedoEditResult result = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtDocumentEditProcessor.RotatePages", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_selectedItemIndexes, i_selectedItemType, i_rotateAngle);

                // Document, Chapter and Page selections are all reduced to page indexes first, so
                // rotating a chapter rotates each page in it and rotating the document rotates all
                // pages.
                IList<int> pageIndexList = getSelectedPageIndexList(i_selectedItemIndexes, i_selectedItemType);
                // With no pages or an angle of None no command runs: null is returned and nothing
                // is notified.
                if (0 < pageIndexList.Count
                    && i_rotateAngle != DtRotateAngle.None)
                {
                    CDtRotatePagesCommand command = new CDtRotatePagesCommand(m_documentViewModel, pageIndexList, i_rotateAngle);
                    result = CDtExecutor.Execute(command);
                    // Notifies the command's inner Command, as DeletePages does.
                    callNotifyChangeCommand(command.Command);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentEditProcessor.RotatePages", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// ページを回転することできるかどうか
        /// </summary>
        /// <param name="i_selectedItemIndexes">選択しているツリーアイテムのインデックスリスト</param>
        /// <param name="i_selectedItemType">選択しているツリーアイテムのタイプ</param>
        /// <param name="i_rotateAngle">回転角度</param>
        /// <returns>可能な場合はtrue、そうでなければfalse</returns>
        public bool CanRotatePages(IList<int> i_selectedItemIndexes, DtItemType i_selectedItemType, DtRotateAngle i_rotateAngle)
        {
            bool result = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtDocumentEditProcessor.CanRotatePages", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_selectedItemIndexes, i_selectedItemType, i_rotateAngle);

                // Same page expansion and the same skip rule as RotatePages, so the answer matches
                // what RotatePages would do; every page in the list must carry Rotate.
                IList<int> pageIndexList = getSelectedPageIndexList(i_selectedItemIndexes, i_selectedItemType);
                if (0 < pageIndexList.Count
                    && i_rotateAngle != DtRotateAngle.None)
                {
                    result = containsPagePossibleEditFlag(pageIndexList, DtPagePossibleEdit.Rotate);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentEditProcessor.CanRotatePages", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// ページを分割する
        /// </summary>
        /// <param name="i_selectedItemIndexes">選択しているツリーアイテムのインデックスリスト</param>
        /// <param name="i_selectedItemType">選択しているツリーアイテムのタイプ</param>
        /// <returns>Undo/Redoコマンドの処理結果</returns>
        public CDtBinderUndoRedoEditResult DividePages(IList<int> i_selectedItemIndexes, DtItemType i_selectedItemType)
        {
            CDtBinderUndoRedoEditResult result = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtDocumentEditProcessor.DividePages", "Argument1 = {0} : Argument2 = {1}", i_selectedItemIndexes, i_selectedItemType);

                // Same page expansion as RotatePages; an empty list returns null without running a
                // command.
                IList<int> pageIndexList = getSelectedPageIndexList(i_selectedItemIndexes, i_selectedItemType);
                if (0 < pageIndexList.Count)
                {
                    CDtDividePagesCommand command = new CDtDividePagesCommand(m_documentViewModel, m_facadeAccessAgent, pageIndexList);
                    result = CDtExecutor.Execute(command);
                    // Here the command itself is notified, not an inner Command.
                    callNotifyChangeCommand(command);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentEditProcessor.DividePages", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 「ページの分割」が可能か
        /// </summary>
        /// <param name="i_selectedItemIndexes">選択しているツリーアイテムのインデックスリスト</param>
        /// <param name="i_selectedItemType">選択しているツリーアイテムのタイプ</param>
        /// <returns>可能な場合はtrue、そうでなければfalse</returns>
        public bool CanDividePages(IList<int> i_selectedItemIndexes, DtItemType i_selectedItemType)
        {
            bool result = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtDocumentEditProcessor.CanDividePages", "Argument1 = {0} : Argument2 = {1}", i_selectedItemIndexes, i_selectedItemType);

                IList<int> pageIndexList = getSelectedPageIndexList(i_selectedItemIndexes, i_selectedItemType);
                if (0 < pageIndexList.Count)
                {
                    // Divide only has to be present on one page, while a single contents-chapter
                    // page rules out the whole selection.
                    bool dividePageOperation = false;
                    // 目次章のページを選択しているかどうか
                    bool selectedContentsPage = false;

                    // Example: for pages [3,4] where 3 has Divide and 4 belongs to the contents
                    // chapter, both flags end up true, the loop breaks at 4, and the result is
                    // false.
                    foreach (int pageIndex in pageIndexList)
                    {
                        // ページを分割できるかどうか
                        DtPagePossibleEdit pagePossibleEdit = m_binderCacheDataManager.GetPagePossibleEdit(pageIndex);
                        if (pagePossibleEdit.HasFlag(DtPagePossibleEdit.Divide))
                        {
                            dividePageOperation = true;
                        }

                        // 目次章のページかどうか
                        if (m_binderCacheDataManager.IsPageBelongsToContentsChapter(pageIndex))
                        {
                            selectedContentsPage = true;
                            // Once a contents page is found the answer is false whatever follows,
                            // so the rest of the list is not read.
                            break;
                        }
                    }

                    if (dividePageOperation && !selectedContentsPage)
                    {
                        // 「分割可」属性のページがあり、目次章のページを選択していない場合のみ、「ページの分割」可能
                        result = true;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentEditProcessor.CanDividePages", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 章を作成する
        /// </summary>
        /// <param name="i_selectedItemIndexes">選択しているツリーアイテムのインデックスリスト</param>
        /// <param name="i_selectedItemType">選択しているツリーアイテムのタイプ</param>
        /// <param name="i_chapterName">章名</param>
        /// <returns>Undo/Redoコマンドの処理結果</returns>
        public CDtBinderUndoRedoEditResult CreateChapter(IList<int> i_selectedItemIndexes, DtItemType i_selectedItemType, string i_chapterName)
        {
            CDtBinderUndoRedoEditResult result = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtDocumentEditProcessor.CreateChapter", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_selectedItemIndexes, i_selectedItemType, i_chapterName);

                // Any item type other than Chapter or Page runs no command and returns null; only
                // the first selected index is used and the count is not checked here.
                if (i_selectedItemType.Equals(DtItemType.Chapter))
                {
                    // A new chapter goes right after the selected one: selecting chapter 1 inserts
                    // the new chapter at index 2.
                    int insertChapterIndex = i_selectedItemIndexes[0] + 1;
                    string chapterName = i_chapterName;

                    CDtInsertNewChapterCommand command = new CDtInsertNewChapterCommand(m_documentViewModel, m_facadeAccessAgent, insertChapterIndex, chapterName);
                    result = CDtExecutor.Execute(command);
                    callNotifyChangeCommand(command);
                }
                else if (i_selectedItemType.Equals(DtItemType.Page))
                {
                    // With a page selected, the chapter is split at that page by
                    // CDtDivideChapterCommand, using the given name for the new chapter.
                    int pageIndex = i_selectedItemIndexes[0];
                    string chapterName = i_chapterName;

                    CDtDivideChapterCommand command = new CDtDivideChapterCommand(m_documentViewModel, m_facadeAccessAgent, pageIndex, chapterName);
                    result = CDtExecutor.Execute(command);
                    callNotifyChangeCommand(command);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentEditProcessor.CreateChapter", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 「章の作成」が可能か
        /// </summary>
        /// <param name="i_selectedItemIndexes">選択しているツリーアイテムのインデックスリスト</param>
        /// <param name="i_selectedItemType">選択しているツリーアイテムのタイプ</param>
        /// <returns>可能な場合はtrue、そうでなければfalse</returns>
        public bool CanCreateChapter(IList<int> i_selectedItemIndexes, DtItemType i_selectedItemType)
        {
            bool result = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtDocumentEditProcessor.CanCreateChapter", "Argument1 = {0} : Argument2 = {1}", i_selectedItemIndexes, i_selectedItemType);

                // More or fewer than one selected item gives false for every type.
                if (1 == i_selectedItemIndexes.Count)
                {
                    switch (i_selectedItemType)
                    {
                        // A single selected chapter always allows a new chapter after it; no flag
                        // is read.
                        case DtItemType.Chapter:
                            result = true;
                            break;

                        case DtItemType.Page:
                            // For a page, the chapter holding it must carry Insert; its index
                            // comes from the page's CDtCompositionPlace in the cache.
                            CDtCompositionPlace page = m_binderCacheDataManager.GetPositionFromPageIndex(i_selectedItemIndexes[0]);
                            result = containsChapterPossibleEditFlag(new List<int>() { page.ChapterIndex }, DtChapterPossibleEdit.Insert);

                            break;
                   }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentEditProcessor.CanCreateChapter", "Return = {0}", result);
            }

            return result;
        }


        /// <summary>
        /// 指定した章名に変更する
        /// </summary>
        /// <param name="i_chapterIndex">章名を変更する章のインデックス</param>
        /// <param name="i_chapterName">章名</param>
        /// <returns>Undo/Redoコマンドの処理結果</returns>
        public CDtBinderUndoRedoEditResult RenameChapter(int i_chapterIndex, string i_chapterName)
        {
            CDtBinderUndoRedoEditResult result = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtDocumentEditProcessor.RenameChapter", "Argument1 = {0} : Argument2 = {1}", i_chapterIndex, i_chapterName);

                // No Rename flag check is made here; CanRenameChapter carries that rule, and the
                // command itself is notified.
                CDtRenameChapterCommand command = new CDtRenameChapterCommand(m_documentViewModel, m_facadeAccessAgent, i_chapterIndex, i_chapterName);
                result = CDtExecutor.Execute(command);
                callNotifyChangeCommand(command);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentEditProcessor.RenameChapter", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 「章名の変更」が可能か
        /// </summary>
        /// <param name="i_selectedItemIndexes">選択しているツリーアイテムのインデックスリスト
        /// 複数選択している場合は、選択した順に章のインデックスを格納してある</param>
        /// <param name="i_selectedItemType">選択しているツリーアイテムのタイプ</param>
        /// <returns>可能な場合はtrue、そうでなければfalse</returns>
        public bool CanRenameChapter(IList<int> i_selectedItemIndexes, DtItemType i_selectedItemType)
        {
            bool result = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtDocumentEditProcessor.CanRenameChapter", "Argument1 = {0} : Argument2 = {1}", i_selectedItemIndexes, i_selectedItemType);

                // A multi-selection or a non-chapter selection gives false even when each chapter
                // would allow renaming.
                if ((1 == i_selectedItemIndexes.Count) && (i_selectedItemType == DtItemType.Chapter))
                {
                    DtChapterPossibleEdit chapterPossibleEdit = m_binderCacheDataManager.GetChapterPossibleEdit(i_selectedItemIndexes[0]);
                    result = chapterPossibleEdit.HasFlag(DtChapterPossibleEdit.Rename);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentEditProcessor.CanRenameChapter", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 目次章のインデックスを取得する
        /// </summary>
        /// <returns>目次章のインデックス値。目次章が発見できなかった場合はマイナス1</returns>
        public int GetContentsChapterIndex()
        {
            int result = -1;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtDocumentEditProcessor.GetContentsChapterIndex");

                int chapterCount = m_binderCacheDataManager.GetChapterCount();
                // The loop condition ends the search at the first contents chapter, so if several
                // were marked the lowest index would be returned; zero chapters leave -1.
                for (int i = 0; result == -1 && i < chapterCount; ++i)
                {
                    if (m_binderCacheDataManager.IsContentsChapter(i))
                    {
                        result = i;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentEditProcessor.GetContentsChapterIndex", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 目次章にある全ページの中に、アノテーションまたは可変DB属性文字列領域があるか
        /// </summary>
        /// <returns>目次章にアノテーションまたは可変DB属性文字列領域がある場合はtrue、そうでない場合はfalse</returns>
        public bool HasContentsPageObject()
        {
            bool result = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtDocumentEditProcessor.HasContentsPageObject");

                // 目次章のインデックスを取得し、無かった場合は例外
                int chapterIndex = GetContentsChapterIndex();
                // Unlike GetContentsChapterIndex, a missing contents chapter is an error here,
                // raised as InvalidOperationException.
                if(chapterIndex < 0)
                {
                    throw new InvalidOperationException("no contents-chapter");
                }

                // 目次章の最初のページを取得し、目次章内の全ページに対してアノテーションが存在するかどうかをチェックする
                int firstPageIndex = m_binderCacheDataManager.GetFirstPageIndexInChapter(chapterIndex);
                // The last index is inclusive: a first page of 4 and a count of 3 give pages 4..6.
                // A chapter with 0 pages makes last equal first - 1, so the loop body never runs
                // and the result is false.
                int lastPageIndex = firstPageIndex + m_binderCacheDataManager.GetChapterPageCount(chapterIndex) - 1;
                // Stops at the first page that has an annotation or, failing that, a variable DB
                // field; the second facade call is made only when the first returned false.
                for (int pageIndex = firstPageIndex; !result && pageIndex <= lastPageIndex; ++pageIndex)
                {
                    result = m_facadeAccessAgent.HasAnnotations(pageIndex);

                    if (!result)
                    {
                        result = m_facadeAccessAgent.HasVariableDBFeild(pageIndex);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentEditProcessor.HasContentsPageObject", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 目次情報を更新する
        /// </summary>
        /// <param name="i_chapterIndex">目次章のインデックス </param>
        /// <param name="i_contentsInformation">
        /// 目次情報。
        /// 目次章作成パネルで「更新」ボタンを押しダイアログを閉じた場合は目次情報インスタンス、
        /// 「戻る」ボタンを押しダイアログを閉じた場合はnullを渡します。</param>
        /// <param name="i_drawCharactersResultMethod">イージーソートにて文字列の描画サイズをチェックする処理なのでnullを渡します </param>
        /// <returns>Undo/Redoコマンドの処理結果</returns>
        public CDtBinderUndoRedoEditResult UpdateContents(
            int i_chapterIndex,
            IDtContentsInformation i_contentsInformation,
            Action<bool> i_drawCharactersResultMethod)
        {
            CDtBinderUndoRedoEditResult result = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtDocumentEditProcessor.UpdateContents", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_chapterIndex, i_contentsInformation, i_drawCharactersResultMethod);

                // The contents info may be null and goes to the command as it is; no check of the
                // chapter index is made here.
                CDtUpdateContentsCommand command = new CDtUpdateContentsCommand(m_documentViewModel, m_facadeAccessAgent, i_chapterIndex, i_contentsInformation, i_drawCharactersResultMethod);
                result = CDtExecutor.Execute(command);
                callNotifyChangeCommand(command);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentEditProcessor.UpdateContents", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 「目次情報の挿入/削除」が可能か
        /// </summary>
        /// <param name="i_isNewInsertion">新規挿入ならtrue、そうでなければfalse</param>
        /// <param name="i_selectedItemIndexes">選択しているツリーアイテムのインデックスリスト</param>
        /// <param name="i_selectedItemType">選択しているツリーアイテムのタイプ</param>
        /// <returns>可能な場合はtrue、そうでなければfalse</returns>
        public bool CanUpdateContents(bool i_isNewInsertion, IList<int> i_selectedItemIndexes, DtItemType i_selectedItemType)
        {
            bool result = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtDocumentEditProcessor.CanUpdateContents", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_isNewInsertion, i_selectedItemIndexes, i_selectedItemType);

                // Computed before the branch because both the insertion and the deletion rules
                // depend on it.
                bool hasContentsChapter = (GetContentsChapterIndex() >= 0);

                // Starts as true and each failing rule sets it to false and returns; the finally
                // still logs that value. For deletion only the presence of a contents chapter
                // matters, not the selection.
                result = true;
                if (i_isNewInsertion)
                {
                    if (hasContentsChapter)
                    {
                        // 目次章作成済み
                        result = false;
                        return result;
                    }

                    // A new contents chapter needs no existing one, a chapter or page selection,
                    // and exactly one selected item; the rules are tested in that order.
                    if (!i_selectedItemType.Equals(DtItemType.Chapter) && !i_selectedItemType.Equals(DtItemType.Page))
                    {
                        // 章か、ページ選択でないと設定不可
                        result = false;
                        return result;
                    }

                    if (i_selectedItemIndexes.Count != 1)
                    {
                        // 1つのみ選択
                        result = false;
                        return result;
                    }
                }
                else
                {
                    // 目次章を削除
                    if (!hasContentsChapter)
                    {
                        // 削除対象が無い
                        result = false;
                        return result;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentEditProcessor.CanUpdateContents", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// コピー
        /// </summary>
        /// <param name="i_selectedPageIndexes">選択しているページツリーアイテムのインデックスリスト</param>
        /// <param name="i_selectedTreeItemIndexes">選択しているツリーアイテムのインデックスリスト</param>
        /// <param name="i_selectedTreeItemType">選択しているツリーアイテムのタイプ</param>
        /// <param name="i_commonStatusViewModel">Commonの状態管理クラス</param>
        /// <param name="i_utility">「貼付け」時にクリップボードに保存したページの情報を取得する</param>
        public void Copy(
            IList<int> i_selectedPageIndexes,
            IList<int> i_selectedTreeItemIndexes, DtItemType i_selectedTreeItemType,
            CDtCommonStatusViewModel i_commonStatusViewModel,
            CDtUtility i_utility)
        {
            string path = string.Empty;
            string lockFile = string.Empty;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtDocumentEditProcessor.Copy", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_selectedPageIndexes, i_selectedTreeItemIndexes, i_selectedTreeItemType, i_commonStatusViewModel, i_utility);

                // The folder comes from CDtUtility under the same relative name Cut uses; its path
                // is recorded in the clipboard data so Paste can find the copied items.
                path = CDtUtility.GetLocalTempPathAndCreateFolder("Binder\\CopyPaste");

                // An empty marker file is created (StreamWriter overwrites any old one) and closed
                // at once, then reopened by a reader that stays open for the whole copy, so the
                // marker exists in the folder while it is being filled.
                lockFile = Path.Combine(path, EDITING_LOCK_FILENAME);
                using (StreamWriter sw = new StreamWriter(lockFile))
                {
                }
                using (StreamReader sr = new StreamReader(lockFile))
                {
                    // A document selection copies with null indexes and
                    // DtCompositionKind.Document; chapter and page selections pass the tree
                    // indexes with their matching kind.
                    if (i_selectedTreeItemType.Equals(DtItemType.Document))
                    {
                        m_facadeAccessAgent.Copy(path, null, DtCompositionKind.Document);
                    }
                    else if (i_selectedTreeItemType.Equals(DtItemType.Chapter))
                    {
                        m_facadeAccessAgent.Copy(path, i_selectedTreeItemIndexes, DtCompositionKind.Chapter);
                    }
                    else if (i_selectedTreeItemType.Equals(DtItemType.Page))
                    {
                        m_facadeAccessAgent.Copy(path, i_selectedTreeItemIndexes, DtCompositionKind.Page);
                    }
                    else
                    {
                        // Any other item type fails before anything reaches the clipboard; the
                        // catch below then handles it like any other failure.
                        throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "コピー対象が不明です。i_selectedItemType:{0}", i_selectedTreeItemType));
                    }

                    // The serialized record holds the temp folder path, the tree indexes, the item
                    // type and the selected page indexes; Paste and CanPaste deserialize it to
                    // find the folder, the source type and the item count.
                    string documentItemData = createBinderClipboardData(path, i_selectedTreeItemIndexes, i_selectedTreeItemType, i_selectedPageIndexes);

                    // One DataObject carries the binder record and, when pages are selected, the
                    // page data added by CDtCopyPastePageExcutor, so both formats are placed
                    // together.
                    IDataObject dataObject = new DataObject();
                    dataObject.SetData(CLIP_DATA_FORMAT, documentItemData);

                    if (0 < i_selectedPageIndexes.Count)
                    {
                        CDtCopyPastePageExcutor.CopyPagesToDataObject(i_commonStatusViewModel, i_utility, dataObject);
                    }

                    // Both formats reach the clipboard only through this call, after the facade
                    // copy has finished.
                    CDtClipboardManager.SetShutdownClearDataObject(dataObject, true);
                }
            }
            catch (Exception e)
            {
                // On any failure the temp folder is removed when it exists, the exception is
                // logged, and it is rethrown unchanged.
                if (Directory.Exists(path))
                {
                    Directory.Delete(path);
                }

                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                // Runs after the using blocks have closed the reader, on success and on failure;
                // File.Exists covers the case where the marker file was never created.
                if (File.Exists(lockFile))
                {
                    File.Delete(lockFile);
                }

                CDtDefines.Logger.LogFunctionEnd("CDtDocumentEditProcessor.Copy");
            }
        }

        /// <summary>
        /// 「コピー」が可能か
        /// </summary>
        /// <param name="i_selectedItemIndexes">選択しているツリーアイテムのインデックスリスト</param>
        /// <param name="i_selectedItemType">選択しているツリーアイテムのタイプ</param>
        /// <returns>可能な場合はtrue、そうでなければfalse</returns>
        public bool CanCopy(IList<int> i_selectedItemIndexes, DtItemType i_selectedItemType)
        {
            bool result = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtDocumentEditProcessor.CanCopy", "Argument1 = {0} : Argument2 = {1}", i_selectedItemIndexes, i_selectedItemType);

                // An empty selection gives false for every item type.
                if (0 < i_selectedItemIndexes.Count)
                {
                    switch (i_selectedItemType)
                    {
                        case DtItemType.Document:
                            {
                                // Selecting the document stands for copying all chapters; a binder
                                // with no chapters gives false.
                                IList<int> chapterIndexes = getAllChapterIndexList();

                                if (0 < chapterIndexes.Count)
                                {
                                    // Clone and Move must both be set on every chapter: a chapter
                                    // with Clone|Move|Remove passes because masking with
                                    // Clone|Move gives Clone|Move back, one with Clone alone
                                    // fails.
                                    DtChapterPossibleEdit possibleEditFlag = DtChapterPossibleEdit.Clone | DtChapterPossibleEdit.Move;
                                    result = containsChapterPossibleEditFlag(chapterIndexes, possibleEditFlag);
                                }
                            }
                            break;
                        case DtItemType.Chapter:
                            {
                                DtChapterPossibleEdit possibleEditFlag = DtChapterPossibleEdit.Clone | DtChapterPossibleEdit.Move;
                                result = containsChapterPossibleEditFlag(i_selectedItemIndexes, possibleEditFlag);
                            }
                            break;
                        case DtItemType.Page:
                            {
                                DtPagePossibleEdit possibleEditFlag = DtPagePossibleEdit.Clone | DtPagePossibleEdit.Move;
                                // Pages follow the same rule with the page flags Clone and Move.
                                result = containsPagePossibleEditFlag(i_selectedItemIndexes, possibleEditFlag);
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentEditProcessor.CanCopy", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 切り取り
        /// </summary>
        /// <param name="i_selectedPageIndexes">選択しているページツリーアイテムのインデックスリスト</param>
        /// <param name="i_selectedTreeItemIndexes">選択しているツリーアイテムのインデックスリスト</param>
        /// <param name="i_selectedTreeItemType">選択しているツリーアイテムのタイプ</param>
        /// <param name="i_commonStatusViewModel">Commonの状態管理クラス</param>
        /// <param name="i_utility">「貼付け」時にクリップボードに保存したページの情報を取得する</param>
        /// <returns>Undo/Redoコマンドの処理結果</returns>
        public CDtBinderUndoRedoEditResult Cut(
            IList<int> i_selectedPageIndexes,
            IList<int> i_selectedTreeItemIndexes, DtItemType i_selectedTreeItemType,
            CDtCommonStatusViewModel i_commonStatusViewModel,
            CDtUtility i_utility)
        {
            CDtBinderUndoRedoEditResult result = null;

            string path = string.Empty;
            string lockFile = string.Empty;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtDocumentEditProcessor.Cut", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_selectedPageIndexes, i_selectedTreeItemIndexes, i_selectedTreeItemType, i_commonStatusViewModel, i_utility);

                // Same folder request as Copy, so the record placed on the clipboard points Paste
                // at the cut items.
                path = CDtUtility.GetLocalTempPathAndCreateFolder("Binder\\CopyPaste");

                // Marker file handling as in Copy: created empty, held open by the reader for the
                // whole cut, deleted in finally.
                lockFile = Path.Combine(path, EDITING_LOCK_FILENAME);
                using (StreamWriter sw = new StreamWriter(lockFile))
                {
                }
                using (StreamReader sr = new StreamReader(lockFile))
                {
                    // The clipboard is filled before the edit runs, with the same record layout as
                    // Copy.
                    string documentItemData = createBinderClipboardData(path, i_selectedTreeItemIndexes, i_selectedTreeItemType, i_selectedPageIndexes);

                    IDataObject dataObject = new DataObject();
                    dataObject.SetData(CLIP_DATA_FORMAT, documentItemData);

                    if (0 < i_selectedPageIndexes.Count)
                    {
                        CDtCopyPastePageExcutor.CopyPagesToDataObject(i_commonStatusViewModel, i_utility, dataObject);
                    }

                    CDtClipboardManager.SetShutdownClearDataObject(dataObject, true);

                    // Holds whichever command ran, for the single notification at the end; it
                    // stays null when nothing ran.
                    CDtUndoRedoCommand command = null;

                    if (i_selectedTreeItemType.Equals(DtItemType.Document))
                    {
                        IList<int> chapterIndexes = getAllChapterIndexList();
                        // A document cut stands for cutting all chapters; with none, no command
                        // runs and result stays null.
                        if (0 < chapterIndexes.Count)
                        {
                            // For chapters the temp folder path goes to CDtCutChaptersCommand; no
                            // facade Copy call is made here for them.
                            CDtCutChaptersCommand cutChaptersCommand = new CDtCutChaptersCommand(m_documentViewModel, m_facadeAccessAgent, path, chapterIndexes);
                            result = CDtExecutor.Execute(cutChaptersCommand);
                            command = cutChaptersCommand;
                        }
                    }
                    else if (i_selectedTreeItemType.Equals(DtItemType.Chapter))
                    {
                        CDtCutChaptersCommand cutChaptersCommand = new CDtCutChaptersCommand(m_documentViewModel, m_facadeAccessAgent, path, i_selectedTreeItemIndexes);
                        result = CDtExecutor.Execute(cutChaptersCommand);
                        command = cutChaptersCommand;
                    }
                    else if (i_selectedTreeItemType.Equals(DtItemType.Page))
                    {
                        // Pages are first written to the folder by the facade's Copy using the
                        // tree indexes, then removed by CDtCutPagesCommand using the selected page
                        // indexes; with no selected pages nothing runs.
                        if (0 < i_selectedPageIndexes.Count)
                        {
                            m_facadeAccessAgent.Copy(path, i_selectedTreeItemIndexes, DtCompositionKind.Page);
                            CDtCutPagesCommand cutPagesCommand = new CDtCutPagesCommand(m_documentViewModel, i_selectedPageIndexes);
                            result = CDtExecutor.Execute(cutPagesCommand);
                            // The notification uses the inner Command, as in DeletePages.
                            command = cutPagesCommand.Command;
                        }
                    }
                    else
                    {
                        // Unknown item types fail after the clipboard has already been set; the
                        // catch below then handles it.
                        throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "カット対象が不明です。i_selectedItemType:{0}", i_selectedTreeItemType));
                    }

                    // Only a command that ran and produced a result is notified.
                    if (result != null)
                    {
                        callNotifyChangeCommand(command);
                    }
                }
            }
            catch (Exception e)
            {
                // Same failure handling as Copy: the folder is removed if present, the exception
                // is logged and rethrown.
                if (Directory.Exists(path))
                {
                    Directory.Delete(path);
                }

                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                if (File.Exists(lockFile))
                {
                    File.Delete(lockFile);
                }

                CDtDefines.Logger.LogFunctionEnd("CDtDocumentEditProcessor.Cut", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 「カット」が可能か
        /// </summary>
        /// <param name="i_selectedItemIndexes">選択しているツリーアイテムのインデックスリスト</param>
        /// <param name="i_selectedItemType">選択しているツリーアイテムのタイプ</param>
        /// <returns>可能な場合はtrue、そうでなければfalse</returns>
        public bool CanCut(IList<int> i_selectedItemIndexes, DtItemType i_selectedItemType)
        {
            bool result = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtDocumentEditProcessor.CanCut", "Argument1 = {0} : Argument2 = {1}", i_selectedItemIndexes, i_selectedItemType);

                // An empty selection gives false for every item type.
                if (0 < i_selectedItemIndexes.Count)
                {
                    switch (i_selectedItemType)
                    {
                        case DtItemType.Document:
                            {
                                IList<int> chapterIndexes = getAllChapterIndexList();

                                if (0 < chapterIndexes.Count)
                                {
                                    // Cutting needs Clone, Remove and Move together on every
                                    // chapter, the copy flags plus removal; a binder with no
                                    // chapters gives false.
                                    DtChapterPossibleEdit possibleEditFlag = DtChapterPossibleEdit.Clone | DtChapterPossibleEdit.Remove | DtChapterPossibleEdit.Move;
                                    result = containsChapterPossibleEditFlag(chapterIndexes, possibleEditFlag);
                                }
                            }
                            break;
                        case DtItemType.Chapter:
                            {
                                DtChapterPossibleEdit possibleEditFlag = DtChapterPossibleEdit.Clone | DtChapterPossibleEdit.Remove | DtChapterPossibleEdit.Move;
                                result = containsChapterPossibleEditFlag(i_selectedItemIndexes, possibleEditFlag);
                            }
                            break;
                        case DtItemType.Page:
                            {
                                // Pages need the same three flags, each on every selected page.
                                DtPagePossibleEdit possibleEditFlag = DtPagePossibleEdit.Clone | DtPagePossibleEdit.Remove | DtPagePossibleEdit.Move;
                                result = containsPagePossibleEditFlag(i_selectedItemIndexes, possibleEditFlag);
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentEditProcessor.CanCut", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 貼り付け
        /// </summary>
        /// <param name="i_targetItemIndex">貼り付け対象ツリーアイテムのインデックス</param>
        /// <param name="i_targetItemType">貼り付け対象ツリーアイテムのタイプ</param>
        /// <param name="i_commonStatusViewModel">Commonの状態管理クラス</param>
        /// <param name="i_utility">「貼付け」時にクリップボードに保存したページの情報を取得する</param>
        /// <returns>Undo/Redoコマンドの処理結果</returns>
        public CDtBinderUndoRedoEditResult Paste(
            int i_targetItemIndex, DtItemType i_targetItemType,
            CDtCommonStatusViewModel i_commonStatusViewModel,
             CDtUtility i_utility)
        {
            CDtBinderUndoRedoEditResult result = null;

            // Set only when a marker file is created in the source folder; the finally deletes it
            // by this path.
            string editUUID = string.Empty;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtDocumentEditProcessor.Paste", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_targetItemIndex, i_targetItemType, i_commonStatusViewModel, i_utility);

                // Exactly one route is taken: isPagePresent sends page onto page through the page
                // executor, editPath sends everything else to CDtPasteCommand. If the clipboard
                // holds neither format both stay unset and null is returned.
                bool isPagePresent = false;
                string editPath = string.Empty;
                // Defaults to Page, which is what data found only in the page-data format keeps.
                DtItemType editType = DtItemType.Page;
                int count = 0;

                // The whole clipboard read is retried, not single calls: an ExternalException from
                // any step below leads to a sleep and a fresh read.
                while (true)
                {
                    try
                    {
                        IDataObject data = Clipboard.GetDataObject();

                        // The binder format is tested before the page-data format, so when both
                        // are present, as after copying a page selection, the binder record
                        // decides.
                        if (data.GetDataPresent(CLIP_DATA_FORMAT))
                        {

                            string editString = data.GetData(CLIP_DATA_FORMAT) as string;

                            CDtDocumentItemsSourceData sourceData = new CDtDocumentItemsSourceData();
                            // The record written by createBinderClipboardData supplies the source
                            // type and the temp folder path.
                            sourceData.Deserialize(editString);
                            // Page data onto a page goes through the page executor; any other
                            // pairing keeps the source folder and type for CDtPasteCommand.
                            if (sourceData.SourceItemType == DtItemType.Page && i_targetItemType == DtItemType.Page)
                            {
                                isPagePresent = true;
                            }
                            else
                            {
                                editPath = sourceData.TempfolderPath;
                                editType = sourceData.SourceItemType;
                            }
                        }
                        else if (CDtCopyPastePageExcutor.IsPageDataPresent())
                        {
                            // Page-only data onto a page also goes through the page executor.
                            if (i_targetItemType == DtItemType.Page)
                            {
                                isPagePresent = true;
                            }
                            else
                            {
                                // Page-only data onto a chapter or the document takes its folder
                                // from the clipboard page model, with editType left at Page.
                                editPath = CDtCopyPastePageExcutor.GetClipboardPageModel().TempfolderPath;
                            }
                        }

                        // Reached after one read without an exception, whatever was or was not
                        // found.
                        break;
                    }
                    catch (ExternalException ex)
                    {
                        // count holds the failures before this one: failures at count 0..9 sleep
                        // and retry, the failure at count 10 is logged and rethrown, so at most 11
                        // reads take place.
                        if (count >= RETRYCOUNTS)
                        {
                            CDtDefines.Logger.LogErrorException(ex);

                            throw;
                        }
                        Thread.Sleep(RETRYDELAY);
                        count = count + 1;
                    }
                }

                CDtUndoRedoCommand command = null;

                if (isPagePresent)
                {
                    // A null set means nothing was pasted: result stays null and no notification
                    // is sent.
                    CDtUndoRedoEditPageCommandSet pageSet = CDtCopyPastePageExcutor.PastePage(i_commonStatusViewModel, i_utility);

                    if (pageSet != null)
                    {
                        command = pageSet.command;
                        result = CDtBinderUndoRedoEditResult.ConvertToBinderUndoRedoEditResult(pageSet.Result);
                        // The page executor's result is converted to the binder result type and
                        // tagged as a Paste command.
                        result.BinderCommandKind = DtBinderEditCommandKind.Paste;
                    }
                }
                else
                {
                    // An empty path means no usable data was found, and nothing runs.
                    if (!string.IsNullOrEmpty(editPath))
                    {
                        // The marker file is placed in the source folder named by the clipboard
                        // record, not in a folder of this call's own, and held open while the
                        // paste runs.
                        editUUID = Path.Combine(editPath, EDITING_LOCK_FILENAME);
                        using (StreamWriter sw = new StreamWriter(editUUID))
                        {
                        }
                        using (StreamReader sr = new StreamReader(editUUID))
                        {
                            CDtCompositionPlace toPlace = null;

                            // The target place depends on the target type and on whether the
                            // source is pages or chapters. For the document target, pages go to
                            // (-1, 0) and chapters to (0).
                            if (i_targetItemType.Equals(DtItemType.Document))
                            {
                                if (editType == DtItemType.Page)
                                {
                                    toPlace = new CDtCompositionPlace(-1, 0);
                                }
                                else
                                {
                                    toPlace = new CDtCompositionPlace(0);
                                }
                            }
                            else if (i_targetItemType.Equals(DtItemType.Chapter))
                            {
                                if (editType == DtItemType.Page)
                                {
                                    // For chapter target i, pages go to (i, 0) and chapters to (i
                                    // + 1); chapters pasted onto chapter 2 use
                                    // CDtCompositionPlace(3).
                                    toPlace = new CDtCompositionPlace(i_targetItemIndex, 0);
                                }
                                else
                                {
                                    toPlace = new CDtCompositionPlace(i_targetItemIndex + 1);
                                }
                            }
                            else if (i_targetItemType.Equals(DtItemType.Page))
                            {
                                // For a page target the place is the holding chapter plus one,
                                // with -1 as second value: a page in chapter 1 gives (2, -1).
                                // Binder data from a page source and page-only data never reach
                                // this branch with a page target, as both set isPagePresent above.
                                toPlace = new CDtCompositionPlace(m_binderCacheDataManager.GetPositionFromPageIndex(i_targetItemIndex).ChapterIndex + 1, -1);
                            }
                            else
                            {
                                // Thrown while the reader is open; finally still deletes the
                                // marker file.
                                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "ペースト対象が不明です。i_selectedItemType:{0}", i_targetItemType));
                            }

                            // The command gets the recorded source folder and the computed place;
                            // it is the command itself that is notified.
                            CDtPasteCommand pasteCommand = new CDtPasteCommand(m_documentViewModel, m_facadeAccessAgent, editPath, toPlace);

                            result = CDtExecutor.Execute(pasteCommand);
                            command = pasteCommand;

                        }
                    }
                }

                // Notified only when a result exists, so an empty clipboard and a null page set
                // send nothing.
                if (result != null)
                {
                    callNotifyChangeCommand(command);
                }
            }
            finally
            {
                // Runs even when the paste command throws, so the marker file does not stay in the
                // source folder.
                if (File.Exists(editUUID))
                {
                    File.Delete(editUUID);
                }

                CDtDefines.Logger.LogFunctionEnd("CDtDocumentEditProcessor.Paste", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 「貼付け」が可能か
        /// </summary>
        /// <param name="i_targetItemIndex">貼り付け対象ツリーアイテムのインデックス</param>
        /// <param name="i_targetItemType">貼り付け対象ツリーアイテムのタイプ</param>
        /// <returns>可能な場合はtrue、そうでなければfalse</returns>
        public bool CanPaste(int i_targetItemIndex, DtItemType i_targetItemType)
        {
            bool result = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtDocumentEditProcessor.CanPaste", "Argument1 = {0} : Argument2 = {1}", i_targetItemIndex, i_targetItemType);

                // Stays true for page sources (binder record of type Page, or page-only data) and
                // turns false for chapter or document sources.
                bool isCorrectItem = true;
                bool isCorrectData = false;
                // -1 marks that no recognized data was found; data with zero items also fails the
                // count test below.
                int pasteDataCount = -1;

                if (Clipboard.GetDataObject().GetDataPresent(CLIP_DATA_FORMAT))
                {
                    string editString = Clipboard.GetDataObject().GetData(CLIP_DATA_FORMAT) as string;

                    CDtDocumentItemsSourceData sourceData = new CDtDocumentItemsSourceData();
                    sourceData.Deserialize(editString);
                    // The count is taken from the record's source index list, so an empty record
                    // gives false.
                    pasteDataCount = sourceData.SourceItemIndexList.Count;
                    if (sourceData.SourceItemType != DtItemType.Page)
                    {
                        isCorrectItem = false;
                    }

                    isCorrectData = true;
                }
                else if (CDtCopyPastePageExcutor.IsPageDataPresent())
                {
                    // Page-only data counts the source page indexes of the clipboard page model.
                    pasteDataCount = CDtCopyPastePageExcutor.GetClipboardPageModel().SourcePageIndexList.Count;
                    isCorrectData = true;
                }

                // Page sources onto a page need Move on that page and onto a chapter need Insert
                // on that chapter; non-page sources, and any paste onto the document, are allowed.
                if (isCorrectData && 0 < pasteDataCount)
                {
                    bool pasteOperation = false;

                    if (i_targetItemType == DtItemType.Page)
                    {
                        if (isCorrectItem)
                        {
                            DtPagePossibleEdit pagePossibleEdit = DtPagePossibleEdit.Move;
                            pasteOperation = containsPagePossibleEditFlag(new List<int>() { i_targetItemIndex }, pagePossibleEdit);
                        }
                        else
                        {
                            pasteOperation = true;
                        }
                    }
                    else if (i_targetItemType == DtItemType.Chapter)
                    {
                        if (isCorrectItem)
                        {
                            DtChapterPossibleEdit chapterPossibleEdit = DtChapterPossibleEdit.Insert;
                            pasteOperation = containsChapterPossibleEditFlag(new List<int>() { i_targetItemIndex }, chapterPossibleEdit);
                        }
                        else
                        {
                            pasteOperation = true;
                        }
                    }
                    else if (i_targetItemType == DtItemType.Document)
                    {
                        pasteOperation = true;
                    }

                    // The !isCorrectItem fallback lets non-page sources paste onto any target
                    // type. Example: two chapters on the clipboard onto a page give true; one page
                    // onto page 5 whose flags lack Move gives false.
                    if (pasteOperation)
                    {
                        result = true;
                    }
                    else
                    {
                        if (!isCorrectItem)
                        {
                            result = true;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentEditProcessor.CanPaste", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 文書内の章の並べ替え（章のコピー）
        /// </summary>
        /// <param name="i_sourceChapterIndexes">移動元章のインデックスリスト</param>
        /// <param name="i_toChapterIndex">移動先章のインデックス</param>
        /// <returns>Undo/Redoコマンドの処理結果</returns>
        public CDtBinderUndoRedoEditResult DragDropCloneChapters(IList<int> i_sourceChapterIndexes, int i_toChapterIndex)
        {
            CDtBinderUndoRedoEditResult result = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtDocumentEditProcessor.DragDropCloneChapters", "Argument1 = {0} : Argument2 = {1}", i_sourceChapterIndexes, i_toChapterIndex);

                // No flag check is made here; the source chapter list and target index go to the
                // command as given, and the command itself is notified.
                CDtDragDropCloneChaptersCommand command = new CDtDragDropCloneChaptersCommand(m_documentViewModel, m_facadeAccessAgent, i_sourceChapterIndexes, i_toChapterIndex);
                result = CDtExecutor.Execute(command);
                callNotifyChangeCommand(command);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentEditProcessor.DragDropCloneChapters", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 文書内のページの並べ替え（ページのコピー）
        /// </summary>
        /// <param name="i_sourcePageIndexes">移動元ページのインデックスリスト</param>
        /// <param name="i_toPagePosition">移動先ページの情報</param>
        /// <returns>Undo/Redoコマンドの処理結果</returns>
        public CDtBinderUndoRedoEditResult DragDropClonePages(IList<int> i_sourcePageIndexes, CDtCompositionPlace i_toPagePosition)
        {
            CDtBinderUndoRedoEditResult result = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtDocumentEditProcessor.DragDropClonePages", "Argument1 = {0} : Argument2 = {1}", i_sourcePageIndexes, i_toPagePosition);

                // Same pattern for cloning pages, with the target given as a CDtCompositionPlace.
                CDtDragDropClonePagesCommand command = new CDtDragDropClonePagesCommand(m_documentViewModel, m_facadeAccessAgent, i_sourcePageIndexes, i_toPagePosition);
                result = CDtExecutor.Execute(command);
                callNotifyChangeCommand(command);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentEditProcessor.DragDropClonePages", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 文書内の章の並べ替え（章の移動）
        /// </summary>
        /// <param name="i_sourceChapterIndexes">移動元章のインデックスリスト</param>
        /// <param name="i_toChapterIndex">移動先章のインデックス</param>
        /// <returns>Undo/Redoコマンドの処理結果</returns>
        public CDtBinderUndoRedoEditResult DragDropMoveChapters(IList<int> i_sourceChapterIndexes, int i_toChapterIndex)
        {
            CDtBinderUndoRedoEditResult result = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtDocumentEditProcessor.DragDropMoveChapters", "Argument1 = {0} : Argument2 = {1}", i_sourceChapterIndexes, i_toChapterIndex);

                // Same pattern as DragDropCloneChapters, but the command moves the chapters
                // instead of cloning them.
                CDtDragDropMoveChaptersCommand command = new CDtDragDropMoveChaptersCommand(m_documentViewModel, m_facadeAccessAgent, i_sourceChapterIndexes, i_toChapterIndex);
                result = CDtExecutor.Execute(command);
                callNotifyChangeCommand(command);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentEditProcessor.DragDropMoveChapters", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 文書内のページの並べ替え（ページの移動）
        /// </summary>
        /// <param name="i_sourcePageIndexes">移動元ページのインデックスリスト</param>
        /// <param name="i_toPagePosition">移動先ページの情報</param>
        /// <returns>Undo/Redoコマンドの処理結果</returns>
        public CDtBinderUndoRedoEditResult DragDropMovePages(IList<int> i_sourcePageIndexes, CDtCompositionPlace i_toPagePosition)
        {
            CDtBinderUndoRedoEditResult result = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtDocumentEditProcessor.DragDropMovePages", "Argument1 = {0} : Argument2 = {1}", i_sourcePageIndexes, i_toPagePosition);

                // Same pattern as DragDropClonePages, but the command moves the pages instead of
                // cloning them.
                CDtDragDropMovePagesCommand command = new CDtDragDropMovePagesCommand(m_documentViewModel, m_facadeAccessAgent, i_sourcePageIndexes, i_toPagePosition);
                result = CDtExecutor.Execute(command);
                callNotifyChangeCommand(command);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentEditProcessor.DragDropMovePages", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 文書内でのページの並べ替え（ファイル外からの挿入）
        /// </summary>
        /// <param name="i_directory">エクスプローラからドロップしたデータのディレクトリパス</param>
        /// <param name="i_toPosition">移動先の情報</param>
        /// <returns>Undo/Redoコマンドの処理結果</returns>
        public CDtBinderUndoRedoEditResult DragDropOutsideDocument(string i_directory, CDtCompositionPlace i_toPosition)
        {
            CDtBinderUndoRedoEditResult result = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtDocumentEditProcessor.DragDropOutsideDocument", "Argument1 = {0} : Argument2 = {1}", i_directory, i_toPosition);

                // The directory of the dropped data and the target place go to the command
                // unchanged.
                CDtDragDropOutsideDocumentCommand command = new CDtDragDropOutsideDocumentCommand(m_documentViewModel, m_facadeAccessAgent, i_directory, i_toPosition);
                result = CDtExecutor.Execute(command);
                callNotifyChangeCommand(command);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtDocumentEditProcessor.DragDropOutsideDocument", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 全章のインデックスリストを取得する
        /// </summary>
        /// <returns>全章のインデックスリスト</returns>
        private IList<int> getAllChapterIndexList()
        {
            IList<int> result = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentEditProcessor.getAllChapterIndexList");

                // A new list is built on every call with 0..count-1, empty when the cache has no
                // chapters; callers treat an empty list as nothing to act on.
                result = new List<int>();
                int chapterCount = m_binderCacheDataManager.GetChapterCount();
                for (int i = 0; i < chapterCount; ++i)
                {
                    result.Add(i);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentEditProcessor.getAllChapterIndexList", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// ユーザが選択したページアイテムのインデックスリストを取得する
        /// </summary>
        /// <param name="i_selectedItemIndexes">選択しているツリーアイテムのインデックスリスト</param>
        /// <param name="i_selectedItemType">選択しているツリーアイテムのタイプ</param>
        /// <returns>ユーザが選択したページアイテムのインデックスリスト。
        /// 該当するページが無い場合は空のリストを返す</returns>
        private IList<int> getSelectedPageIndexList(IList<int> i_selectedItemIndexes, DtItemType i_selectedItemType)
        {
            IList<int> result = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentEditProcessor.CDtDocumentEditProcessor", "Argument1 = {0} : Argument2 = {1}", i_selectedItemIndexes, i_selectedItemType);

                result = new List<int>();

                // An empty selection gives an empty list for every type.
                if (0 < i_selectedItemIndexes.Count)
                {
                    switch (i_selectedItemType)
                    {
                        case DtItemType.Document:
                            {
                                // Any non-empty document selection stands for every page,
                                // 0..pageCount-1.
                                int pageCount = m_binderCacheDataManager.GetPageCount();
                                for (int i = 0; i < pageCount; ++i)
                                {
                                    result.Add(i);
                                }
                                break;
                            }
                        case DtItemType.Chapter:
                            {
                                // Chapter pages are appended in selection order: chapters [0,2]
                                // holding pages 0,1 and 5,6 give [0,1,5,6]; a chapter listed twice
                                // adds its pages twice.
                                foreach (int chapterIndex in i_selectedItemIndexes)
                                {
                                    foreach (int pageIndex in m_binderCacheDataManager.GetPageIndexListInChapter(chapterIndex))
                                    {
                                        result.Add(pageIndex);
                                    }
                                }
                                break;
                            }
                        case DtItemType.Page:
                            {
                                result = null;
                                // Page selections return the caller's own list instance, so the
                                // commands receive that same list.
                                result = i_selectedItemIndexes;
                                break;
                            }
                        default:
                            {
                                // Other item types give an empty list, which the callers treat as
                                // nothing to do.
                                break;
                            }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentEditProcessor.CDtDocumentEditProcessor", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// Undo/Redoコマンドを通知するコールバックが使用出来る場合は、通知する
        /// </summary>
        /// <param name="i_undoRedoCommand">Undo/Redoコマンド</param>
        private void callNotifyChangeCommand(CDtUndoRedoCommand i_undoRedoCommand)
        {
            // Commands still run when no callback was given; they are just not reported.
            if (null != m_notifyChangeCommand)
            {
                m_notifyChangeCommand(i_undoRedoCommand);
            }
        }

        /// <summary>
        /// 再描画フラグを更新するコールバックが使用出来る場合は、更新する
        /// </summary>
        /// <param name="i_canUpdateView">再描画フラグ</param>
        private void callChangeCanUpdateView(bool i_canUpdateView)
        {
            // Without a callback the value is dropped.
            if (null != m_changeCanUpdateView)
            {
                m_changeCanUpdateView(i_canUpdateView);
            }
        }

        /// <summary>
        /// 章の可能編集フラグを全て含んでいるかを調べる
        /// </summary>
        /// <param name="i_chapterList">章インデックス リスト</param>
        /// <param name="i_chapterPossibleEdit">章の可能編集フラグ</param>
        /// <returns>全て含んでいる場合はtrue、そうでなければfalse</returns>
        private bool containsChapterPossibleEditFlag(IList<int> i_chapterList, DtChapterPossibleEdit i_chapterPossibleEdit)
        {
            // Requires every chapter to carry all bits of the mask and stops at the first one that
            // does not; an empty list returns false because result starts false.
            bool result = false;

            foreach (int chapterIndex in i_chapterList)
            {
                DtChapterPossibleEdit possibleEdit = m_binderCacheDataManager.GetChapterPossibleEdit(chapterIndex);
                // (flags & mask) == mask holds only when every requested bit is set: a mask of
                // Clone|Move against Clone|Move|Remove passes, against Clone alone fails.
                if ((possibleEdit & i_chapterPossibleEdit) == i_chapterPossibleEdit)
                {
                    result = true;
                }
                else
                {
                    result = false;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// ページの可能編集フラグを全て含んでいるかを調べる
        /// </summary>
        /// <param name="i_pageList">ページ インデックス リスト</param>
        /// <param name="i_pagePossibleEdit">ページの可能編集フラグ</param>
        /// <returns>全て含んでいる場合はtrue、そうでなければfalse</returns>
        private bool containsPagePossibleEditFlag(IList<int> i_pageList, DtPagePossibleEdit i_pagePossibleEdit)
        {
            // Same all-items, all-bits rule as the chapter version, applied to page flags; an
            // empty list returns false.
            bool result = false;

            foreach (int pageIndex in i_pageList)
            {
                DtPagePossibleEdit possibleEdit = m_binderCacheDataManager.GetPagePossibleEdit(pageIndex);
                if ((possibleEdit & i_pagePossibleEdit) == i_pagePossibleEdit)
                {
                    result = true;
                }
                else
                {
                    result = false;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// クリップボードにコピーするデータを作成する
        /// </summary>
        /// <param name="i_temporaryFolderPath">一時フォルダのパス</param>
        /// <param name="i_sourceItemIndexList">移動元のページまたは章インデックスリスト</param>
        /// <param name="i_sourceItemType">移動元のデータタイプ</param>
        /// <param name="i_sourcePageIndexList">選択したページのインデックスリスト</param>
        /// <returns>クリップボードにコピーするデータの文字列</returns>
        private static string createBinderClipboardData(
            string i_temporaryFolderPath,
            IList<int> i_sourceItemIndexList,
            DtItemType i_sourceItemType,
            IList<int> i_sourcePageIndexList)
        {
            // PossibleEdit is always written as None and the index lists are stored as given;
            // Paste and CanPaste read the folder path, source type and source index list back from
            // this record.
            CDtDocumentItemsSourceData data = new CDtDocumentItemsSourceData()
            {
                TempfolderPath = i_temporaryFolderPath,
                SourceItemIndexList = i_sourceItemIndexList,
                SourceItemType = i_sourceItemType,
                SourcePageIndexList = i_sourcePageIndexList,
                PossibleEdit = DtPagePossibleEdit.None
            };

            // This string is what Copy and Cut store under CLIP_DATA_FORMAT.
            return data.Serialize();
        }

        /// <summary>
        /// ファセットエージェントで発生した例外の共通処理
        /// </summary>
        /// <param name="i_messageID">表示するメッセージのID</param>
        /// <param name="i_exception">ファセットエージェントに渡した例外</param>
        /// <param name="i_errorCode">ファセットモジュールで別途チェックする場合のエラーコード</param>
        /// <returns>メッセージボックスの押下結果、
        /// または表示していない場合は<see cref="Selnevel.elroVo.Library.UI.DtMessageResult.None"/></returns>
        public static DtMessageResult HandleEditingException(string i_messageID, Exception i_exception, CDtDefines.DtErrorCode i_errorCode)
        {
            DtMessageResult result = DtMessageResult.None;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtDocumentEditProcessor.HandleEditingException", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_messageID, i_exception, i_errorCode);

                string errorCode = string.Empty;
                // An exact type test: a class derived from CIwException fails it and takes the BND
                // branch. A null exception throws from GetType, ends in the general catch and
                // returns None.
                if (i_exception.GetType() == typeof(CIwException))
                {
                    CIwException cIwException = i_exception as CIwException;
                    errorCode = CDtMessageBox.FormatErrorCode(cIwException._ModuleId, cIwException._ReturnCode);
                }
                else
                {
                    // The error code enum is converted to its numeric value and formatted under
                    // module BND.
                    errorCode = CDtMessageBox.FormatErrorCode("BND", Convert.ToInt32(i_errorCode, CultureInfo.CurrentCulture));
                }

                // The message box result is what the caller receives.
                result = CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), i_messageID, errorCode);
            }
            catch (OutOfMemoryException e)
            {
                // Out-of-memory is logged and rethrown; any other failure while building or
                // showing the message is logged and swallowed, so the caller gets None when the
                // box was not shown.
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
            }
            finally
            {

                CDtDefines.Logger.LogFunctionEnd("CDtDocumentEditProcessor.HandleEditingException", "Return = {0}", result);
            }

            return result;
        }

    }
}
