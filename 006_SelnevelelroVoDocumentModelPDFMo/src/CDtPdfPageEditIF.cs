/*
 * Carries out page-level edits on one PDF by handing each operation to a CDtAccessPDF and then
 * describing the outcome to listeners and to the undo history. The edits are move, reverse,
 * rotate, delete, blank insert, divide, file insert, import, copy, contents-page rebuild and
 * object-layout merge. Most edits follow the same order: validate arguments, call the PDF, build a
 * CDtChangeEventArgs of per-page settings, raise ChangeEventHandler, then register an undo command
 * with the manager the PDF supplies. Rotate, delete, blank insert and divide also revert a partly
 * applied edit by running a fresh undo command at once, and throw CDtRestoreImpossibleException if
 * that revert fails. Undo, Redo and Rollback replay the shared manager and raise its event
 * arguments. Each public call logs its start and, in finally, its end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;
using System.Drawing;
using Selnevel.elroVo.DocumentModel.PDFModel.AccessPDF.PDFUndoRedo;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelIF.MergeObjectLayout;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.Common.UndoRedo;
using Selnevel.elroVo.DocumentModel.PDFModel.AccessPDF;
using System.Windows;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.DocumentModel.PDFModel {
    /// <summary>
    /// PDFページ編集用のインターフェース
    /// </summary>
    public class CDtPdfPageEditIF : IDisposable {
        #region インスタンス変数

        /// <summary>PDF編集用インターフェース</summary>
        private CDtAccessPDF m_originalPDF;

        /// <summary>dispose済みのフラグ</summary>
        private bool m_disposed;

        /// <summary>Undo/Redoマネージャ</summary>
        private CDtEditUndoRedoManager m_pDFUndoRedoManager;
        #endregion

        #region インターフェース変数

        /// <summary>
        /// 変更通知ハンドラ
        /// </summary>
        public event EventHandler<CDtChangeEventArgs> ChangeEventHandler;
        #endregion

        #region 定数
        /// <summary>PDF をログに表示するとき使用するクラス名</summary>
        private const string LOG_CLASS_NAME = "CDtPdfPageEditIF";

        #endregion
        #region コンストラクタ

        /// <summary>
        /// インスタンスの初期化
        /// </summary>
        private CDtPdfPageEditIF() {
            // This constructor is private, so callers can only use the public one, which requires
            // a PDF; it leaves both references null.
            this.m_originalPDF = null;

            this.m_pDFUndoRedoManager = null;
        }

        /// <summary>
        /// PDF編集インターフェースを初期化します。
        /// </summary>
        /// <param name="i_originalPDF">編集を行うPDF</param>
        public CDtPdfPageEditIF(CDtAccessPDF i_originalPDF) {
            // Every method dereferences the PDF without checking it again, so a null PDF is
            // rejected here rather than failing later inside an edit.
            if (i_originalPDF == null) { throw new ArgumentNullException("i_originalPDF"); }
            this.m_originalPDF = i_originalPDF;

            // The undo manager is not created here but taken from the PDF. Every edit method
            // registers its command with it, and Undo, Redo, Rollback and the buffer queries read
            // from it, so they all work on one history.
            this.m_pDFUndoRedoManager = i_originalPDF.GetPDFUndoRedoManager();
        }
        #endregion

        #region パブリックメソッド
        /// <summary>
        /// ページの並べ替えを行います。
        /// </summary>
        /// <param name="i_pageIndexList">変更対象のページのインデックスリスト</param>
        /// <param name="i_toPageIndex">変更対象のページの挿入先インデックス</param>
        public void MovePages(IList<int> i_pageIndexList, int i_toPageIndex) {
            try {
                // The finally block logs the end of the call whether the move succeeds or throws,
                // and the catch block logs the error before rethrowing it unchanged.
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".MovePages", "Argument1 = {0} : Argument2 = {1}",
                    i_pageIndexList,
                    i_toPageIndex);
                if (i_pageIndexList == null) {
                    throw new ArgumentNullException("i_pageIndexList");
                }
                // The target index may range from zero up to and including the page count, where
                // the count means "after the last page". With five pages, 5 is accepted and 6 is
                // rejected.
                if (i_toPageIndex < 0) {
                    throw new ArgumentOutOfRangeException("i_toPageIndex");
                }
                if (m_originalPDF.GetPageCount() < i_toPageIndex) {
                    throw new ArgumentOutOfRangeException("i_toPageIndex");
                }
                // The caller's list is copied before sorting, so the caller's order is left
                // untouched. The sorted copy is what the PDF, the event entries and the undo
                // command all receive.
                List<int> sortedIndexList = new List<int>(i_pageIndexList);
                sortedIndexList.Sort();
                // The returned list is read position by position against sortedIndexList: entry i
                // is taken as the new index of the page that was at sortedIndexList[i].
                IList<int> newIndexList = m_originalPDF.MovePages(sortedIndexList, i_toPageIndex);

                // The event is only built when someone subscribes, but the undo command below is
                // registered either way.
                if (ChangeEventHandler != null) {
                    CDtChangeEventArgs changedEvent = new CDtChangeEventArgs();
                    changedEvent.PageSettingsList = new List<CDtPageChangeSettings>();

                    // The loop runs over the returned list's count and reads sortedIndexList at
                    // the same position. If sorted sources are [1, 3] and the PDF returns [4, 5],
                    // the entries are Move 1→4 and Move 3→5.
                    for (int i = 0; i < newIndexList.Count; i++) {
                        CDtPageChangeSettings setting =
                            new CDtPageChangeSettings();
                        setting.Kind = CDtPageChangeSettings.DtKind.Move;
                        setting.NewPageIndex = newIndexList[i];
                        setting.OldPageIndex = sortedIndexList[i];

                        changedEvent.PageSettingsList.Add(setting);
                    }
                    // If a handler throws here, the exception is logged and rethrown, and the undo
                    // command below is never registered even though the PDF has already moved the
                    // pages.
                    this.ChangeEventHandler(this, changedEvent);
                }
                // Undo用の情報を取得
                CDtMovePDFUndoRedoCommand undoCommand = new CDtMovePDFUndoRedoCommand(sortedIndexList, newIndexList, m_originalPDF);

                // Registration comes after the event, so the undo entry exists only once listeners
                // have been told of the move.
                m_pDFUndoRedoManager.AddUndoCommand(undoCommand);
            } catch (Exception e) {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".MovePages");
            }
        }

        /// <summary>
        /// ページの順番を逆順にします。
        /// </summary>
        public void ReversalPages() {
            // The logged method name is built once and reused in both the start and the end log.
            string methodName = LOG_CLASS_NAME + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("ReversalPages");
            try {
                CDtDefines.LOGGER.LogFunctionStart(methodName);

                // Reversal covers every page, so no index list is taken or validated.
                m_originalPDF.ReversalPages();

                if (ChangeEventHandler != null) {
                    CDtChangeEventArgs changedEvent = new CDtChangeEventArgs();
                    changedEvent.PageSettingsList = new List<CDtPageChangeSettings>();

                    // The count is read after the reversal, which leaves the number of pages
                    // unchanged.
                    int pageCount = m_originalPDF.GetPageCount();
                    for (int index = 0; index < pageCount; index++) {
                        CDtPageChangeSettings pageChangeSettings =
                            new CDtPageChangeSettings();
                        pageChangeSettings.Kind = CDtPageChangeSettings.DtKind.Move;
                        // Each page maps to its mirror position. With four pages the entries are
                        // 0→3, 1→2, 2→1 and 3→0.
                        pageChangeSettings.NewPageIndex = pageCount - 1 - index;
                        pageChangeSettings.OldPageIndex = index;
                        changedEvent.PageSettingsList.Add(pageChangeSettings);
                    }
                    this.ChangeEventHandler(this, changedEvent);
                }

                // Undo用の情報を取得
                CDtReversalPDFUndoRedoCommand undoCommand = new CDtReversalPDFUndoRedoCommand(m_originalPDF);

                m_pDFUndoRedoManager.AddUndoCommand(undoCommand);
            } catch (Exception e) {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// ページの回転を行います。
        /// </summary>
        /// <param name="i_pageIndexList">変更対象のページのインデックスリスト</param>
        /// <param name="i_rotate">設定するページの回転角度</param>
        public void RotatePages(IList<int> i_pageIndexList, int i_rotate) {
            //例外発生時のリバート用フラグ
            bool rotationAdded = false;
            // Unlike MovePages, this method and the other reverting edits catch
            // OutOfMemoryException and CDtRestoreImpossibleException first. Those two are logged
            // and rethrown without any attempt to revert.
            try {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".RotatePages", "Argument1 = {0} : Argument2 = {1}",
                    i_pageIndexList,
                    i_rotate);
                // A null list is rejected before anything is applied. The general catch then sees
                // rotationAdded still false and skips the revert.
                if (i_pageIndexList == null) {
                    throw new ArgumentNullException("i_pageIndexList");
                }
                //呼び出し先で複数処理したときのバグを避けるための対応
                //ソート済みIndexリストを作成
                List<int> sortedIndexList =
                    new List<int>(i_pageIndexList);
                // Sorting a copy gives the PDF, the event and the undo command the indices in
                // ascending order regardless of how the caller listed them.
                sortedIndexList.Sort();

                m_originalPDF.AddRotatePage(sortedIndexList, i_rotate);
                // The flag is set only after AddRotatePage returns. A failure inside that call
                // therefore leaves the flag false and triggers no revert, while a failure in the
                // event or undo registration does.
                rotationAdded = true;

                // Rotation changes pages in place, so each entry is an Update whose old and new
                // index are the same page.
                if (ChangeEventHandler != null) {
                    CDtChangeEventArgs changedEvent = new CDtChangeEventArgs();
                    changedEvent.PageSettingsList = new List<CDtPageChangeSettings>();

                    foreach (int pageIndex in sortedIndexList) {
                        //リビュア描画やアノテーション移行には、OldとNewの必要性がなかったためOldを-1にしない
                        CDtPageChangeSettings pageChangeSettings = new CDtPageChangeSettings();
                        pageChangeSettings.Kind = CDtPageChangeSettings.DtKind.Update;
                        pageChangeSettings.NewPageIndex = pageIndex;
                        pageChangeSettings.OldPageIndex = pageChangeSettings.NewPageIndex;
                        changedEvent.PageSettingsList.Add(pageChangeSettings);
                    }
                    // The private helper checks for subscribers again before invoking them.
                    this.changeEventHandler(this, changedEvent);
                }

                // Undo用の情報を取得
                CDtRotatePDFUndoRedoCommand undoCommand = new CDtRotatePDFUndoRedoCommand(
                        sortedIndexList, i_rotate, m_originalPDF);

                // The undo command keeps the sorted list and the same angle that was applied.
                m_pDFUndoRedoManager.AddUndoCommand(undoCommand);
            } catch (OutOfMemoryException e) {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            } catch (CDtRestoreImpossibleException e) {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            } catch (Exception e) {
                // For any other failure, the error is logged first. If the rotation was already
                // applied, it is undone at once with a throwaway undo command that is never added
                // to the manager.
                CDtDefines.LOGGER.LogErrorException(e);

                //保存状態を元に戻す
                try {
                    if (rotationAdded) {
                        //Undo処理
                        CDtRotatePDFUndoRedoCommand undoCommandReserve =
                            new CDtRotatePDFUndoRedoCommand(i_pageIndexList, i_rotate, m_originalPDF);
                        undoCommandReserve.Undo();
                    }
                } catch (OutOfMemoryException) {
                    // An out-of-memory error during the revert propagates as is. Any other revert
                    // failure is replaced by CDtRestoreImpossibleException, which hides the
                    // original error from the caller.
                    throw;
                } catch (Exception) {
                    // リバートを行ったが失敗した場合
                    throw new CDtRestoreImpossibleException("DPM", 999);
                }
                // Reached after a successful revert or when nothing needed reverting; it rethrows
                // the original exception with its stack trace intact.
                throw;
            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".RotatePages");
            }
        }

        /// <summary>
        /// ページの削除を行います
        /// </summary>
        /// <param name="i_deletePageIndexList">削除するページ番号のリスト</param>
        public void DeletePages(IList<int> i_deletePageIndexList) {
            //例外発生時のリバート用の配列
            List<CDtNumberIndexPair> undoPairList = null;
            //例外発生時のリバート用データ
            IList<int> deleteIndexList = null;
            // Deletion keeps two revert inputs outside the try: the list the PDF returned and a
            // pair list rebuilt in the catch block.
            try {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".DeletePages", "Argument1 = {0}",
                    i_deletePageIndexList);
                if (i_deletePageIndexList == null) {
                    // This throw happens before the revert pair list is created, so the catch
                    // block then runs its revert with that list still unset.
                    throw new ArgumentNullException("i_deletePageIndexList");
                }

                //呼び出し先で複数処理したときのバグを避けるための対応
                //ソート済みIndexリストを作成
                List<int> sortedIndexList =
                    new List<int>(i_deletePageIndexList);
                // Sorted indices matter here because the returned list is paired with them
                // position by position.
                sortedIndexList.Sort();

                // Undo用の情報を取得
                List<CDtNumberIndexPair> pairList = new List<CDtNumberIndexPair>();
                // Settings are collected even with no subscriber, because the same loop also
                // builds the undo pairs.
                List<CDtPageChangeSettings> settingsList = new List<CDtPageChangeSettings>();

                //リバート用データ初期化
                undoPairList = new List<CDtNumberIndexPair>();

                // The returned list is read as one entry per sorted index, treated as a page
                // number. A null result is turned into InvalidOperationException, and the catch
                // block then reverts with an empty pair list.
                deleteIndexList = m_originalPDF.DeletePages(sortedIndexList);
                if (deleteIndexList == null) {
                    throw new InvalidOperationException("ページの削除に失敗しました");
                }

                // Each position pairs a returned page number with the index it was deleted from.
                // If sorted indices are [2, 5] and the PDF returns [7, 9], the pairs are (7, 2)
                // and (9, 5), and the events are Delete at old 2 and old 5.
                int deleteCount = deleteIndexList.Count;
                for (int index = 0; index < deleteCount; index++) {
                    int pageNumber = deleteIndexList[index];
                    int pageIndex = sortedIndexList[index];
                    CDtNumberIndexPair pair =
                        new CDtNumberIndexPair(pageNumber, pageIndex);
                    pairList.Add(pair);

                    //リビュア描画やアノテーション移行には、OldとNewの必要性がなかったためOldをNewにしない
                    CDtPageChangeSettings pageChangeSettings = new CDtPageChangeSettings();
                    pageChangeSettings.Kind = CDtPageChangeSettings.DtKind.Delete;
                    pageChangeSettings.OldPageIndex = pageIndex;
                    // A new index of -1 marks that the page no longer has a position after the
                    // edit.
                    pageChangeSettings.NewPageIndex = -1;
                    settingsList.Add(pageChangeSettings);
                }

                // The settings list is handed to the event as is, so listeners receive the same
                // instance built in the loop.
                if (ChangeEventHandler != null) {
                    CDtChangeEventArgs changedEvent = new CDtChangeEventArgs();
                    changedEvent.PageSettingsList = settingsList;

                    changeEventHandler(this, changedEvent);
                }

                // Undo用の情報を取得
                CDtDeletePDFUndoRedoCommand undoCommand =
                    new CDtDeletePDFUndoRedoCommand(pairList, this.m_originalPDF);

                // Registration is the last step, so a failure in the event handler leaves the
                // deletion applied but unregistered, and the catch block reverts it.
                m_pDFUndoRedoManager.AddUndoCommand(undoCommand);
            } catch (OutOfMemoryException e) {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            } catch (CDtRestoreImpossibleException e) {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            } catch (Exception e) {
                // Revert data is rebuilt from the caller's list, sorted again, and paired with the
                // returned list in the same order the success path used.
                CDtDefines.LOGGER.LogErrorException(e);

                //保存状態を元に戻す
                try {
                    // Pairs are only rebuilt when the PDF actually reported deleted pages.
                    // Otherwise Undo runs on the pair list as it stands.
                    if (deleteIndexList != null && 0 < deleteIndexList.Count) {
                        //リバート用データを作成
                        List<int> pageIndexList =
                            new List<int>(i_deletePageIndexList);
                        pageIndexList.Sort();

                        // The loop bound comes from the caller's list count, captured once in i,
                        // while j walks both lists in step.
                        for (int i = pageIndexList.Count, j = 0; j < i; j++) {
                            int pageNumber = deleteIndexList[j];
                            int index = pageIndexList[j];
                            CDtNumberIndexPair insertPair =
                                new CDtNumberIndexPair(pageNumber, index);
                            undoPairList.Add(insertPair);
                        }
                    }
                    //Undo処理
                    CDtDeletePDFUndoRedoCommand undoCommand =
                        new CDtDeletePDFUndoRedoCommand(undoPairList, this.m_originalPDF);
                    // The revert command is executed directly and not registered, so it never
                    // appears in the undo history.
                    undoCommand.Undo();
                } catch (OutOfMemoryException) {
                    throw;
                } catch (Exception) {
                    // リバートを行ったが失敗した場合
                    throw new CDtRestoreImpossibleException("DPM", 999);
                }
                // Rethrows the original error after the revert completed without raising a restore
                // exception.
                throw;
            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".DeletePages");
            }
        }

        /// <summary>
        /// 白紙ページを挿入する。
        /// </summary>
        /// <param name="i_pageIndex">白紙ページを挿入するページのインデックス</param>
        /// <param name="i_createPageCount">挿入する枚数</param>
        /// <param name="i_pageWidth">作成するページの横サイズ(pt)</param>
        /// <param name="i_pageHeight">作成するページの縦サイズ(pt)</param>
        public void InsertBlankPages(int i_pageIndex, int i_createPageCount, double i_pageWidth, double i_pageHeight) {
            //例外発生時のリバート用フラグ
            bool insertCompleted = false;
            // The page numbers collected during insertion feed both the undo command and the
            // revert in the catch block.
            List<int> insertPageNumbers = null;
            try {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".InsertBlankPage", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_pageIndex,
                    i_pageWidth,
                    i_pageHeight);
                // The insertion index may equal the page count, which appends after the last page.
                // The count must be at least one, and width and height may be zero but not
                // negative.
                if (i_pageIndex < 0) {
                    throw new ArgumentException("i_pageIndexが挿入可能範囲にありません", "i_pageIndex");
                }
                if (i_createPageCount < 1) {
                    throw new ArgumentException("i_createPageCountは1枚以上を指定する必要があります。", "i_createPageCount");
                }
                if (m_originalPDF.GetPageCount() < i_pageIndex) {
                    throw new ArgumentException("i_pageIndexが挿入可能範囲にありません", "i_pageIndex");
                }
                if (i_pageWidth < 0) {
                    throw new ArgumentException("i_pageWidthが負の数", "i_pageWidth");
                }
                if (i_pageHeight < 0) {
                    throw new ArgumentException("i_pageHeightが負の数", "i_pageHeight");
                }
                insertPageNumbers = new List<int>();
                // The last index is inclusive. Inserting three pages at index 2 gives endIndex 4,
                // and the pages land at 2, 3 and 4.
                int endIndex = i_pageIndex + i_createPageCount - 1;
                for (int index = i_pageIndex; index <= endIndex; index++) {
                    // Each blank page goes to the next consecutive index, so earlier inserts push
                    // nothing out of the way of later ones, and the returned page numbers are
                    // stored in insertion order.
                    int pageNumber = m_originalPDF.InsertBlankPage(index, i_pageWidth, i_pageHeight);
                    insertPageNumbers.Add(pageNumber);
                }
                // The flag is set only after the whole loop finishes. A failure partway through
                // the inserts does not trigger the revert, while a failure in the event or the
                // undo registration does.
                insertCompleted = true;

                if (ChangeEventHandler != null) {
                    CDtChangeEventArgs changedEvent = new CDtChangeEventArgs();
                    changedEvent.PageSettingsList = new List<CDtPageChangeSettings>();
                    // Events repeat the same index range as the inserts, each as an Add with no
                    // old index.
                    for(int index=i_pageIndex; index<=endIndex; index++) {
                        CDtPageChangeSettings pageChangeSettings =
                            new CDtPageChangeSettings();
                        pageChangeSettings.Kind = CDtPageChangeSettings.DtKind.Add;
                        pageChangeSettings.OldPageIndex = -1;
                        pageChangeSettings.NewPageIndex = index;
                        changedEvent.PageSettingsList.Add(pageChangeSettings);
                    }

                    changeEventHandler(this, changedEvent);
                }

                // Undo用の情報を取得
                CDtInsertPDFUndoRedoCommand undoCommand =
                    new CDtInsertPDFUndoRedoCommand(insertPageNumbers, i_pageIndex, m_originalPDF);
                // The undo command gets the inserted page numbers and the first index so it can
                // remove exactly these pages.
                m_pDFUndoRedoManager.AddUndoCommand(undoCommand);
            } catch (OutOfMemoryException e) {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            } catch (Exception e) {
                // General failures are logged, reverted when all pages were inserted, and
                // rethrown. OutOfMemoryException is rethrown without revert, and a failing revert
                // becomes CDtRestoreImpossibleException.
                CDtDefines.LOGGER.LogErrorException(e);

                //保存状態を元に戻す
                try {
                    if (insertCompleted) {
                        //Undo処理
                        CDtInsertPDFUndoRedoCommand undoCommand =
                            new CDtInsertPDFUndoRedoCommand(insertPageNumbers, i_pageIndex, m_originalPDF);
                        undoCommand.Undo();
                    }
                } catch (OutOfMemoryException) {
                    throw;
                } catch (Exception) {
                    // リバートを行ったが失敗した場合
                    throw new CDtRestoreImpossibleException("DPM", 999);
                }
                throw;
            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".InsertBlankPage");
            }
        }

        /// <summary>
        /// PDFファイルのページ指定された位置を分割する
        /// </summary>
        /// <param name="i_dividePageIndexList">分割を行うページのIndexのリスト</param>
        public void DividePages(IList<int> i_dividePageIndexList) {
            //例外発生時のリバート用データ
            CDtDividePagesData undoParameter = null;
            // The PDF returns one object holding the divided indices, copy indices, copy page
            // numbers and boundary boxes. The event, the undo command and the revert are all built
            // from it.
            try {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".DividePages", "Argument1 = {0}",
                    i_dividePageIndexList);
                if (i_dividePageIndexList == null) {
                    throw new ArgumentNullException("i_dividePageIndexList");
                }

                // Undo用の情報を取得
                undoParameter = m_originalPDF.DividePages(i_dividePageIndexList);

                // A null result is turned into InvalidOperationException. With undoParameter still
                // null, the catch block skips the revert.
                if (undoParameter == null) {
                    throw new InvalidOperationException("ページ分割に失敗しました");
                }

                // The three lists are taken by reference from undoParameter, so any change to them
                // here is seen by the undo command built below.
                List<int> devidePageIndexList = undoParameter.DividePageIndexList;
                List<int> copyPageIndexList = undoParameter.CopyPageIndexList;
                List<int> copyPageNumberList = undoParameter.CopyPageNumberList;
                if (ChangeEventHandler != null) {
                    CDtChangeEventArgs changedEvent = new CDtChangeEventArgs();
                    changedEvent.PageSettingsList = new List<CDtPageChangeSettings>();

                    // The loop count comes from the caller's list, so the copy and divide lists
                    // must each hold at least that many entries.
                    int pagesCount = i_dividePageIndexList.Count;
                    // This sorts the list inside undoParameter in place, and only when a handler
                    // is attached. The undo command built later receives whichever order the list
                    // then has.
                    devidePageIndexList.Sort();
                    //Add->Changeイベント発生対応
                    //このため、変更されたPDFのオブジェクトリスト情報は、ページ番号でソートを行い、
                    //追加したページ番号でソートすること。
                    for (int i = 0; i < pagesCount; i++) {
                        CDtPageChangeSettings pageChangeSettings1 = new CDtPageChangeSettings();
                        pageChangeSettings1.Kind = CDtPageChangeSettings.DtKind.Update;
                        // Each divided page gives two entries: an Update for the page just before
                        // its copy, and an Add for the copy. If the PDF reports copy index 3 for
                        // source index 2, the entries are Update 2→2 and Add at 3.
                        pageChangeSettings1.NewPageIndex = copyPageIndexList[i] - 1;
                        pageChangeSettings1.OldPageIndex = devidePageIndexList[i];
                        changedEvent.PageSettingsList.Add(pageChangeSettings1);
                        CDtPageChangeSettings pageChangeSettings2 = new CDtPageChangeSettings();
                        pageChangeSettings2.Kind = CDtPageChangeSettings.DtKind.Add;
                        pageChangeSettings2.NewPageIndex = copyPageIndexList[i];
                        pageChangeSettings2.OldPageIndex = -1;
                        changedEvent.PageSettingsList.Add(pageChangeSettings2);
                    }

                    this.ChangeEventHandler(this, changedEvent);
                }

                // The source boxes from before the split go to the undo command together with the
                // boundary boxes of the divided pages.
                List<List<CDtBoundaryBox>> dividedSourceBoxList = undoParameter.DividedSourceBoxList;

                CDtDividePDFUndoRedoCommand undoCommand = new CDtDividePDFUndoRedoCommand(
                    undoParameter.DividePageBoundaryBoxList, copyPageIndexList, devidePageIndexList, copyPageNumberList, dividedSourceBoxList, this.m_originalPDF);
                // Registration happens before the sticky-note cache refresh. A failure in that
                // refresh still reverts the split through the catch block while the registered
                // command remains in the manager.
                m_pDFUndoRedoManager.AddUndoCommand(undoCommand);

                // For every copy, both the copy and the page before it are refreshed, because the
                // split changed the contents of each half.
                foreach (int copyPageIndex in copyPageIndexList) {
                    //分割元ページのインデックスは-1したものになる
                    this.m_originalPDF.UpdateExistOutsideStickyNoteCache(copyPageIndex - 1);
                    this.m_originalPDF.UpdateExistOutsideStickyNoteCache(copyPageIndex);
                }
            } catch (OutOfMemoryException e) {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            } catch (CDtRestoreImpossibleException e) {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            } catch (Exception e) {
                CDtDefines.LOGGER.LogErrorException(e);
                //保存状態を元に戻す
                try {
                    // The revert uses the same five pieces of data as the success path, read again
                    // from undoParameter.
                    if (undoParameter != null) {
                        List<List<CDtBoundaryBox>> dividePageBoundaryBoxList = undoParameter.DividePageBoundaryBoxList;
                        List<int> copyPageIndexList = undoParameter.CopyPageIndexList;
                        List<int> devidePageIndexList = undoParameter.DividePageIndexList;
                        List<int> copyPageNumberList = undoParameter.CopyPageNumberList;
                        List<List<CDtBoundaryBox>> dividedSourceBoxList = undoParameter.DividedSourceBoxList;
                        CDtDividePDFUndoRedoCommand undoCommnad = new CDtDividePDFUndoRedoCommand(
                            dividePageBoundaryBoxList, copyPageIndexList, devidePageIndexList, copyPageNumberList, dividedSourceBoxList, this.m_originalPDF);
                        //Undo処理
                        undoCommnad.Undo();
                    }
                } catch (OutOfMemoryException) {
                    throw;
                } catch (Exception) {
                    // リバートを行ったが失敗した場合
                    throw new CDtRestoreImpossibleException("DPM", 999);
                }
                throw;
            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".DividePages");
            }
        }

        /// <summary>
        /// 指定したPDFを挿入する。
        /// </summary>
        /// <param name="i_pageIndex">ページを挿入するインデックス</param>		
        /// <param name="i_filePath">挿入するページのフルパス</param>
        public void InsertPages(int i_pageIndex, string i_filePath) {
            try {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".InsertPages", "Argument1 = {0} : Argument2 = {1}",
                    i_pageIndex,
                    i_filePath);

                // The index may equal the page count, which appends the file's pages at the end.
                // An empty or null path is rejected before the PDF is touched.
                if (i_pageIndex < 0) {
                    throw new ArgumentOutOfRangeException("i_pageIndex");
                }
                if (m_originalPDF.GetPageCount() < i_pageIndex) {
                    throw new ArgumentOutOfRangeException("i_pageIndex");
                }
                if (String.IsNullOrEmpty(i_filePath)) {
                    throw new ArgumentException("パラメータがnullまたは空白", "i_filePath");
                }

                // The result lists the inserted page numbers. Only its count is used for the
                // events, while the whole list goes to the undo command.
                IList<int> insertPageNumbers = m_originalPDF.InsertPages(i_pageIndex, i_filePath);
                
                if (ChangeEventHandler != null) {
                    CDtChangeEventArgs changedEvent = new CDtChangeEventArgs();
                    changedEvent.PageSettingsList = new List<CDtPageChangeSettings>();

                    // Walking backwards while inserting at the front yields entries in ascending
                    // order. With three pages inserted at index 4, the list ends as Add 4, Add 5,
                    // Add 6.
                    for (int i = insertPageNumbers.Count - 1; 0 <= i; i--) {
                        CDtPageChangeSettings pageChangeSettings = new CDtPageChangeSettings();
                        pageChangeSettings.Kind = CDtPageChangeSettings.DtKind.Add;
                        pageChangeSettings.OldPageIndex = -1;
                        pageChangeSettings.NewPageIndex = i_pageIndex + i;
                        changedEvent.PageSettingsList.Insert(0, pageChangeSettings);
                    }

                    // This edit has no revert step. A failure after the insert leaves the pages in
                    // place, and the exception is logged and rethrown.
                    changeEventHandler(this, changedEvent);
                }

                // Undo用の情報を取得
                CDtInsertPDFUndoRedoCommand undoCommand =
                    new CDtInsertPDFUndoRedoCommand(insertPageNumbers, i_pageIndex, m_originalPDF);
                // Insertion from a file shares its undo command type with blank inserts and
                // copies: a list of page numbers plus the starting index.
                m_pDFUndoRedoManager.AddUndoCommand(undoCommand);
            } catch (Exception e) {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".InsertPages");
            }
        }

        /// <summary>
        /// 指定したオプションDocumentAccessクラスに含まれるPDFを復数挿入する。
        /// </summary>
        /// <param name="i_importPageIndex">挿入先の位置</param>
        /// <param name="i_importDocumentAccess">ページを挿入するオプションのDocumentAccess</param>
        /// <param name="i_startImportPageIndex">ページを挿入する時のDocumentAccess上のインデックス</param>
        /// <param name="i_importPageNum">挿入する枚数</param>
        /// <param name="i_insertMode">挿入時のモード, i_insertModeがIwInsertPagesModeReserveの場合、
        /// iv_importDocumentAccessのドキュメントインスタンスはpagegroup挿入時はクローズされてはならない.</param>
        /// <returns>挿入した件数</returns>
        public int ImportPages(int i_importPageIndex, object i_importDocumentAccess, int i_startImportPageIndex, int i_importPageNum, IwInsertPagesMode i_insertMode
            , bool isChangeToStamp) {
            // The return value starts at zero. If an exception escapes, the end log records zero
            // and the rethrow means no value is returned.
            int insertNum = 0;
            try {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ImportPages", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5}",
                    i_importPageIndex,
                    i_importDocumentAccess,
                    i_startImportPageIndex,
                    i_importPageNum,
                    i_insertMode,
                    isChangeToStamp);

                // A wrong type becomes null through the as-cast and is reported as
                // ArgumentNullException, the same as a null argument.
                CDtDALVINIADocumentAccess importedDocAccess =
                    i_importDocumentAccess as CDtDALVINIADocumentAccess;

                // The target may range from zero to the page count. The start must be a valid page
                // of the source, and the count must be between one and the source's total.
                int maxImportPageIndex = m_originalPDF.GetPageCount();
                if (i_importPageIndex < 0 || maxImportPageIndex < i_importPageIndex) {
                    throw new ArgumentOutOfRangeException("i_importPageIndex",
                        "i_importPageIndexの値が挿入可能位置にありません");
                }
                if (importedDocAccess == null) {
                    throw new ArgumentNullException("i_importDocumentAccess");
                }
                if (i_startImportPageIndex < 0 || importedDocAccess.GetAllPageNumber() <= i_startImportPageIndex) {
                    throw new ArgumentOutOfRangeException("i_startImportPageIndex",
                        "i_startImportPageIndexの値が負か、挿入枚数の総数以上になっています");
                }
                if (i_importPageNum <= 0 || importedDocAccess.GetAllPageNumber() < i_importPageNum) {
                    throw new ArgumentOutOfRangeException("i_importPageNum",
                        "i_importPageNumの値が0以下か、挿入枚数の総数を超えています");
                }
                // The start plus the count must not pass the source's end. With ten source pages,
                // start 7 and count 3 is accepted, while count 4 is rejected here instead of
                // stopping partway through the import.
                if (importedDocAccess.GetAllPageNumber() < i_startImportPageIndex + i_importPageNum) {
                    //呼び出される側で途中で終了となったのをなくすために飛んだ時に例外を発生させる
                    throw new InvalidOperationException("ページ挿入の終了地点が、ドキュメントの総数を超えています");
                }
                // The document instance is cast with as, so a different type reaches the PDF as
                // null.
                CIwDALVINIADocument dalviniaDocument =
                    importedDocAccess.GetDALVINIADocumentInstance() as CIwDALVINIADocument;


                // ページを保管する方式に変更したので配列を作っている。
                List<Int32> insertPageNumbers = new List<int>(
                    m_originalPDF.ImportPages(i_importPageIndex, dalviniaDocument, i_startImportPageIndex, i_importPageNum,
                                              i_insertMode
                                            , isChangeToStamp
                                              ));

                // Event arguments are always built here, even without subscribers, and marked
                // INSERT. That is the mode ClearupImportPages checks to decide whether to clear
                // the undo buffers.
                CDtChangeEventArgs changedEvent = new CDtChangeEventArgs();
                //挿入モード
                changedEvent.ImportMode = DtImportMode.INSERT;
                changedEvent.PageSettingsList = new List<CDtPageChangeSettings>();

                // Sorting in place also changes the list the undo command receives below.
                insertPageNumbers.Sort();
                //Add->Changeイベント発生対応
                //このため、変更されたPDFのオブジェクトリスト情報は、ページ番号でソートを行い、
                //追加したページ番号でソートすること。
                int insertCount = insertPageNumbers.Count;

                insertNum = insertPageNumbers.Count;

                // Undo用の情報を取得
                CDtInsertPDFUndoRedoCommand undoCommand =
                    new CDtInsertPDFUndoRedoCommand(insertPageNumbers, i_importPageIndex, m_originalPDF);
                m_pDFUndoRedoManager.AddUndoCommand(undoCommand);

                // Entries use consecutive indices from the target position, one per returned page
                // number, each as an Add with no old index.
                for (int index = 0; index < insertCount; index++) {
                    int pageIndex = i_importPageIndex + index;
                    CDtPageChangeSettings pageChangeSettings = new CDtPageChangeSettings();
                    pageChangeSettings.Kind = CDtPageChangeSettings.DtKind.Add;
                    pageChangeSettings.OldPageIndex = -1;
                    pageChangeSettings.NewPageIndex = pageIndex;
                    changedEvent.PageSettingsList.Add(pageChangeSettings);
                }

                if (ChangeEventHandler != null) {
                    this.changeEventHandler(this, changedEvent);
                }

            } catch (Exception e) {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ImportPages", "Return = {0}", insertNum);
            }
            return insertNum;
        }

        /// <summary>
        /// 指定したオプションDocumentAccessクラスに含まれるPDFを復数挿入する。
        /// </summary>
        /// <param name="i_importPageIndex">挿入先の位置</param>
        /// <param name="i_importDocumentAccess">ページを挿入するオプションのDocumentAccess</param>
        /// <param name="i_startImportPageIndex">ページを挿入する時のDocumentAccess上のインデックス</param>
        /// <param name="i_importPageNum">挿入する枚数</param>
        /// <param name="i_importMode">挿入時のモード, i_importModeがIwInsertPagesModeReserveの場合、
        /// i_importDocumentAccessのドキュメントインスタンスはpagegroup挿入時はクローズされてはならない.</param>
        /// <returns>挿入した件数</returns>
        public int ImportPages(int i_importPageIndex, object i_importDocumentAccess,
            int i_startImportPageIndex, int i_importPageNum, IwInsertPagesMode i_importMode) {
            int importPageNum = 0;
            try {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ImportPages", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
                    i_importPageIndex,
                    i_importDocumentAccess,
                    i_startImportPageIndex,
                    i_importPageNum,
                    i_importMode);
                // This overload always passes true for the stamp conversion flag. It has no catch
                // block of its own, since the inner call already logs the error.
                importPageNum = this.ImportPages(i_importPageIndex, i_importDocumentAccess,
                    i_startImportPageIndex, i_importPageNum, i_importMode, true);
            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ImportPages", "Return = {0}", importPageNum);
            }
            return importPageNum;
        }

        /// <summary>
        /// 取り込みモードが挿入または結合の場合、Undo / Redo用バッファを全削除する。
        /// </summary>
        /// <param name="i_args">取り込み時の変更イベント引数</param>
        public void ClearupImportPages(CDtChangeEventArgs i_args) {
            // Null arguments and any mode other than INSERT or UNIFIED return without touching the
            // buffers.
            try {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("ClearupImportPages") , "Argument1 = {0}",
                    i_args);

                // 指定した取り込みモードが挿入か結合なら、Undo / Redo用バッファを全削除する。
                if (i_args != null) {
                    if (i_args.ImportMode == DtImportMode.INSERT || i_args.ImportMode == DtImportMode.UNIFIED) {
                        // The buffers are cleared through the PDF rather than the manager held
                        // here. Feeding the event arguments from ImportPages to this method
                        // discards all undo and redo history, including the import itself.
                        m_originalPDF.DeleteAllUndoRedoBuffer();
                    }
                }
            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("ClearupImportPages"));
            }
        }

        /// <summary>
        /// PDFページを別の場所にエクスポートします。
        /// </summary>
        /// <param name="i_filePath">エクスポートするファイル名を含めた、フルパス名</param>
        /// <param name="i_pageIndexList">エクスポートするページのインデックスを格納したインデックス配列</param>
        /// <param name="i_saveSettings">保存設定</param>
        /// <param name="i_pdfMetaDataList">List&lt;string:メタデータの名称,
        /// string:メタデータの値&gt;</param>
        public void ExportPages(string i_filePath, IList<int> i_pageIndexList, IwSaveFlags i_saveSettings, IDictionary<string, string> i_pdfMetaDataList) {
            // Export checks nothing here; path, indices, save flags and metadata go to the PDF
            // unchanged. No event or undo entry is created because the open document is not
            // modified.
            try {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ExportPages", "Argument1 = {0} : Argument2 = {1}",
                    i_filePath,
                    i_pageIndexList);

                m_originalPDF.ExportPages(i_filePath, i_pageIndexList, i_saveSettings, i_pdfMetaDataList);

            } catch (Exception e) {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ExportPages");
            }
        }

        /// <summary>
        /// 指定したページをコピーします。
        /// </summary>
        /// <param name="i_copyPageIndexList">コピーするページのインデックス番号リスト</param>
        /// <param name="i_toCopyPageIndex">コピー先のページインデックス番号</param>
        public void CopyPages(IList<int> i_copyPageIndexList, int i_toCopyPageIndex) {
            try {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CopyPages", "Argument1 = {0} : Argument2 = {1}",
                    i_copyPageIndexList,
                    i_toCopyPageIndex);
                if (i_copyPageIndexList == null) {
                    throw new ArgumentNullException("i_copyPageIndexList");
                }
                // The upper bound comes from GetAllPageCount, and the target may equal it to copy
                // after the last page.
                int curPageCount = m_originalPDF.GetAllPageCount();

                if (i_toCopyPageIndex < 0 || curPageCount < i_toCopyPageIndex) {
                    throw new ArgumentOutOfRangeException("i_toCopyPageIndex");
                }
                // The PDF receives the sorted copy, so copies are made in ascending source order
                // whatever order the caller gave.
                List<int> copySortedIndexList =
                    new List<int>(i_copyPageIndexList);
                copySortedIndexList.Sort();
                // The returned list is what the undo command later uses to remove the copies.
                IList<int> newIndexList =
                    m_originalPDF.CopyPages(copySortedIndexList, i_toCopyPageIndex);

                if (ChangeEventHandler != null) {
                    CDtChangeEventArgs changedEvent = new CDtChangeEventArgs();
                    changedEvent.PageSettingsList = new List<CDtPageChangeSettings>();

                    // Events are counted from the caller's list and numbered consecutively from
                    // the target. Copying [5, 1] to index 2 yields Add 2 and Add 3.
                    int newIndexListCount = i_copyPageIndexList.Count;
                    for (int newIndexIdx = 0; newIndexIdx < newIndexListCount; newIndexIdx++) {
                        int newPageIndex = i_toCopyPageIndex + newIndexIdx;
                        CDtPageChangeSettings setting =
                            new CDtPageChangeSettings();
                        setting.Kind = CDtPageChangeSettings.DtKind.Add;
                        setting.OldPageIndex = -1;
                        setting.NewPageIndex = newPageIndex;
                        changedEvent.PageSettingsList.Add(setting);
                    }

                    this.changeEventHandler(this, changedEvent);
                }

                // Undo用の情報を取得
                CDtInsertPDFUndoRedoCommand undoCommand =
                    new CDtInsertPDFUndoRedoCommand(newIndexList, i_toCopyPageIndex, m_originalPDF);
                // A copy is undone with the same insert undo command used for blank and imported
                // pages.
                m_pDFUndoRedoManager.AddUndoCommand(undoCommand);
            } catch (Exception e) {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CopyPages");
            }
        }

        /// <summary>
        /// 指定した目次データのページを更新を行います
        /// </summary>
        /// <param name="i_targetContentsPageList">ページを変更出来る目次ページのインデックスリスト</param>
        /// <param name="i_newContentsPageCount">目次ページとして使用する枚数</param>
        /// <param name="i_pageWidth">変更後のページのページ幅（pt）</param>
        /// <param name="i_pageHeight">変更後のページの高さ（pt）</param>
        public void UpdatePagesForContents(IList<int> i_targetContentsPageList, int i_newContentsPageCount, double i_pageWidth, double i_pageHeight) {
            try {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".UpdatePagesForContents", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    i_targetContentsPageList,
                    i_newContentsPageCount,
                    i_pageWidth,
                    i_pageHeight);
                // The list must be non-null and non-empty, and at least one new page is required.
                // An empty list would otherwise fail when reading the first sorted entry.
                if (i_targetContentsPageList == null) {
                    throw new ArgumentNullException("i_targetContentsPageList");
                }
                if (i_targetContentsPageList.Count <= 0) {
                    throw new ArgumentOutOfRangeException("i_targetContentsPageList", "i_targetContentsPageList.Count<=0");
                }
                if (i_newContentsPageCount <= 0) {
                    throw new ArgumentOutOfRangeException("i_newContentsPageCount", "i_newContentsPageCount <= 0");
                }

                List<int> sortedPageList = new List<int>(i_targetContentsPageList);
                sortedPageList.Sort();

                // The smallest old index is where the new pages end up once the old ones are
                // deleted, so it is what the undo command receives.
                int minIndex = sortedPageList[0];
                IList<int> newPageIndexList = new List<int>();

                // New pages are placed right after the last old page so that the old indices stay
                // valid until the deletion. With old pages [3, 4] and three new pages, blanks go
                // to 5, 6 and 7, annotations move 3→5 and 4→6, and after deleting 3 and 4 the new
                // pages sit at 3, 4 and 5.
                int newBlankPageFirstIndex = sortedPageList[sortedPageList.Count - 1] + 1;

                //指定された枚数だけ白紙ページを作成し新しいページのインデックスを格納する
                for (int i = 0; i < i_newContentsPageCount; ++i) {
                    // The returned value is collected as a page number for the undo command, not
                    // as an index.
                    int pageNumber = m_originalPDF.InsertBlankPage(newBlankPageFirstIndex + i, i_pageWidth, i_pageHeight);
                    newPageIndexList.Add(pageNumber);
                }
                //移行可能数分、アノテーションを移行する
                for (int i = 0; (i < sortedPageList.Count) && (i < i_newContentsPageCount); ++i) {
                    //少ない分はそのまま
                    this.migrateAnnotations(sortedPageList[i], newBlankPageFirstIndex + i);
                }
                // Pages beyond the shorter list are left alone: extra new pages stay blank, and
                // extra old pages are deleted with their annotations.
                IList<int> page = null;
                // The deletion result is kept and passed to the undo command so the old pages can
                // be restored.
                page = m_originalPDF.DeletePages(sortedPageList);

                //Pageの再読み込みを行うために、全ページのChangeイベントを発生しています。
                if (ChangeEventHandler != null) {
                    // The event arguments come from the same static helper the undo command type
                    // provides, built from the sorted old pages and the new count.
                    CDtChangeEventArgs changedEvent = CDtUpdatePagesForContentsPDFUndoRedoCommand.MakeChangeEventArgs(sortedPageList, i_newContentsPageCount);

                    changeEventHandler(this, changedEvent);
                }

                CDtUpdatePagesForContentsPDFUndoRedoCommand undoCommand =
                    new CDtUpdatePagesForContentsPDFUndoRedoCommand(this.m_originalPDF, minIndex, page, newPageIndexList);
                // There is no revert step here, so a failure after the inserts leaves the partial
                // result in place, and the exception is logged and rethrown.
                this.m_pDFUndoRedoManager.AddUndoCommand(undoCommand);
            } catch (Exception e) {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".UpdatePagesForContents");
            }
        }

        /// <summary>
        /// 指定されたページに文字列を一つ以上描画します
        /// </summary>
        /// <param name="i_targetPage">対象目次ページ</param>
        /// <param name="i_textList">目次文字情報のリスト</param>
        /// <returns>指定した目次文字を全て描くことが出来ればtrueそうでなければfalse</returns>
        public bool DrawContentsTexts(int i_targetPage, IList<CDtDrawContentsTextInfo> i_textList) {
            // The flag starts true, so if the PDF call throws, the end log records true even
            // though nothing was confirmed.
            bool successfullyAll = true;

            try {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".DrawContentsTexts", "Argument1 = {0} : Argument2 = {1}",
                i_targetPage,
                i_textList);

                // The PDF's result is returned unchanged: true only when every text entry could be
                // drawn.
                successfullyAll = m_originalPDF.DrawContentsTexts(i_targetPage, i_textList);
                return successfullyAll;
            } catch (Exception e) {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".DrawContentsTexts", "Return = {0}", successfullyAll);
            }
        }

        /// <summary>
        /// フォント再利用開始を行います
        /// </summary>
        public void StartFontReuse() {
            try {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".StratFontReuse");

                // Start and end are plain pass-throughs to the PDF. They are expected to bracket a
                // series of DrawContentsTexts calls, but nothing here enforces the pairing.
                this.m_originalPDF.StartFontReuse();

            } catch (Exception e) {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".StratFontReuse");
            }
        }

        /// <summary>
        /// フォント利用終了を行います
        /// </summary>
        public void EndFontReuse() {
            try {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".EndFontReuse");

                this.m_originalPDF.EndFontReuse();

            } catch (Exception e) {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".EndFontReuse");
            }
        }

        /// <summary>
        /// オブジェクト結合を行います。
        /// </summary>
        /// <param name="i_executeData">オブジェクト結合実行用情報</param>
        public void MergeObjectLayout(CDtMergeObjectLayoutExecuteData i_executeData) {
            try {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".MergeObjectLayout", "Argument1 = {0}",
                    i_executeData);
                // The handler receives the event delegate as it stands at this call, along with
                // the PDF and the shared undo manager. It raises its own events and registers its
                // own undo entries, so this method adds neither.
                CDtMergeObjectLayoutHandler handler =
                    new CDtMergeObjectLayoutHandler(i_executeData, this.ChangeEventHandler, this.m_originalPDF, this.m_pDFUndoRedoManager);

                handler.Execute();
            } catch (Exception e) {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".MergeObjectLayout");
            }
        }

        /// <summary>
        /// Undo処理を行います
        /// </summary>
        public void Undo() {
            try {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".Undo");

                //変更イベントを作成
                CDtChangeEventArgs eventArgs = this.m_pDFUndoRedoManager.Undo();
                if (ChangeEventHandler != null) {
                    // Listeners receive exactly what the manager returned. This method neither
                    // checks nor builds those arguments.
                    changeEventHandler(this, eventArgs);
                }
            } catch (Exception e) {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".Undo");
            }
        }
        /// <summary>
        /// Redo処理を行います
        /// </summary>
        public void Redo() {
            try {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".Redo");

                //変更イベントを作成
                CDtChangeEventArgs eventArgs = this.m_pDFUndoRedoManager.Redo();
                if (ChangeEventHandler != null) {
                    changeEventHandler(this, eventArgs);
                }
            } catch (Exception e) {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".Redo");
            }
        }

        /// <summary>
        /// PDFの現在の総ページ数を取得する
        /// </summary>
        /// <returns>PDFの現在の総ページ数</returns>
        public int GetPageCount() {
            int pageCount = 0;
            try {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetPageCount");
                // The count is kept in a local so the finally block can log it. If the call
                // throws, the log records zero.
                pageCount = this.m_originalPDF.GetPageCount();
                return pageCount;
            } catch (Exception e) {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetPageCount", "Return = {0}", pageCount);
            }
        }

        /// <summary>
        /// ページサイズをポイント単位（72DPIでの値）で取得する。
        /// 回転は考慮されて、ページが回転した際は、横幅と縦幅が入れ替わる
        /// クロップ領域は無視される。
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス（サイズ取得したいページのインデックス）</param>
        /// <returns>ページのサイズ</returns>
        public System.Drawing.Size GetPageSizeFixed(int i_pageIndex) {
            System.Drawing.Size pageSize = System.Drawing.Size.Empty;
            try {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetPageSizeFixed", "Argument1 = {0}",
                    i_pageIndex);

                // The size is passed through from the PDF. It stays Size.Empty in the log if the
                // call throws.
                pageSize = this.m_originalPDF.GetPageSizeFixed(i_pageIndex);

                return pageSize;
            } catch (Exception e) {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetPageSizeFixed", "Return = {0}", pageSize);
            }
        }

        /// <summary>
        /// 署名情報のあるページか確認する
        /// </summary>
        /// <param name="i_pageIndex">1始まりのページインデックス</param>
        /// <returns>署名情報があればtrue</returns>
        public bool HasSignatureData(int i_pageIndex) {
            bool retbool = false;
            try {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".HasSignatureData", "Argument1 = {0}",
                    i_pageIndex);

                // The index is passed to the PDF unchanged. No conversion between one-based and
                // zero-based numbering happens here.
                retbool = this.m_originalPDF.HasSignatureData(i_pageIndex);

                return retbool;

            } catch (Exception e) {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".HasSignatureData", "Return = {0}", retbool);
            }
        }

        /// <summary>
        /// 現在保持している最大のUndoRedoバッファを取得する。
        /// </summary>
        /// <returns>現在保持している最大のUndoRedoバッファ数。</returns>
        public int GetUndoRedoBufferCount() {
            int undoRedoBufferCount = 0;
            try {
                // This method uses the local-function variants of the logger, unlike the other
                // public methods.
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".GetUndoRedoBufferCount");
                // The value is read straight from the manager's BufferCount property.
                undoRedoBufferCount = m_pDFUndoRedoManager.BufferCount;
                return undoRedoBufferCount;
            } catch (Exception e) {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            } finally {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".GetUndoRedoBufferCount", "Return = {0}", undoRedoBufferCount);
            }
        }

        /// <summary>
        /// Redoバッファをすべて破棄する。
        /// </summary>
        public void DeleteForwardAllBuffer() {
            try {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".DeleteForwardAllBuffer");
                // Clearing the forward buffers removes anything that could still be redone, while
                // the undo entries stay.
                m_pDFUndoRedoManager.DeleteForwardAllBuffer();
            } catch (Exception e) {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".DeleteForwardAllBuffer");
            }
        }

        /// <summary>
        /// 処理を元に戻します。
        /// </summary>
        public void Rollback() {
            try {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".Rollback");

                // Undo raises its change event first. Clearing the forward buffers afterwards
                // makes the rolled-back step impossible to redo. If Undo throws, the buffers are
                // left as they were.
                this.Undo();
                this.m_pDFUndoRedoManager.DeleteForwardAllBuffer();

            } catch (Exception e) {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".Rollback");
            }
        }

        #endregion

        #region デストラクタ
        /// <summary>
        /// インスタンスをリソースへ解放する処理
        /// </summary>
        public void Dispose() {
            // Follows the standard dispose pattern: the protected overload does the work, and
            // finalization is suppressed afterwards.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region プライベートメソッド
        /// <summary>
        /// 登録された変更ハンドラが呼び出される
        /// </summary>
        /// <param name="i_sender">プロジェクトマネージャのインスタンス</param>
        /// <param name="i_eventArgs">変更イベント引数</param>
        private void changeEventHandler(object i_sender, CDtChangeEventArgs i_eventArgs) {
            // Callers already check for subscribers, so this second check only guards direct
            // calls. The event is invoked with the sender given, not necessarily this instance.
            if (ChangeEventHandler != null) {
                this.ChangeEventHandler(i_sender, i_eventArgs);
            }
        }
        #endregion

        #region プロテクト
        /// <summary>
        /// 自身のインスタンスのdisposeの処理をします。
        /// </summary>
        /// <param name="i_disposing">フラグ</param>
        protected virtual void Dispose(bool i_disposing) {
            // The flag makes repeated Dispose calls harmless. References are dropped only when
            // called with true, and after that any edit call would dereference a null PDF.
            if (!this.m_disposed) {
                if (i_disposing) {
                    this.m_originalPDF = null;

                    this.m_pDFUndoRedoManager = null;
                }
                this.m_disposed = true;
            }
        }

        /// <summary>
        /// Copies the annotations kept on the source page onto the destination page, placed with
        /// the source's rotation and crop size, and then recreates their groups.
        /// UpdatePagesForContents calls it before the source page is deleted.
        /// </summary>
        protected void migrateAnnotations(int i_sourcePage, int i_destinationPage) {

            // Loading the source as the drawing page is what makes the rotation and crop reads
            // below refer to the source page.
            this.m_originalPDF.LoadDrawingPage(i_sourcePage);
            int beforeRotation = this.m_originalPDF.GetRotateCurrentPage();
            Rect beforeCrop = this.m_originalPDF.GetNowCropBoxArea();

            // Maps each group ID to the positions its members will have in the copied ID list, so
            // the groups can be rebuilt from the pasted results by position.
            IDictionary<uint, IList<int>> beforeGroupInfo = new Dictionary<uint, IList<int>>();

            IList<CDtAbstractAnnotationInfo> annotations =
                m_originalPDF.GetPageAnnotationData(i_sourcePage, DtDataExclusion.None);

            //テキスト編集、鉛筆編集、矩形編集、楕円編集、線編集を削除する。
            for (int index = annotations.Count - 1; 0 <= index; index--) {
                CDtAbstractAnnotationInfo annotation = annotations[index];

                switch (annotation.AppAnnotationType) {
                    case AnnotationTypes.TextBox:
                    case AnnotationTypes.Ink:
                    case AnnotationTypes.RectAngle:
                    case AnnotationTypes.Ellipse:
                    case AnnotationTypes.Line:
                        break;
                    default:
                        continue;
                }
                //削除しかできないタイプを省く
                annotations.RemoveAt(index);
            }


            // When nothing is left after filtering, no copy is made and the paste below is
            // skipped, but the destination page is still loaded.
            if (0 < annotations.Count) {

                IList<UInt32> annotationIDs = new List<UInt32>();

                foreach (CDtAbstractAnnotationInfo info in annotations) {
                    if (null != info.GroupInfo) {
                        uint groupId = info.GroupInfo.ID;
                        if (!beforeGroupInfo.ContainsKey(groupId)) {
                            beforeGroupInfo.Add(groupId, new List<int>());
                        }
                        // The stored position is the count before the ID is added, which equals
                        // the ID's index in the list. If the first and third kept annotations
                        // share group 7, the map becomes 7 → [0, 2].
                        beforeGroupInfo[groupId].Add(annotationIDs.Count);
                    }

                    annotationIDs.Add(info.AnnotationID);
                }

                // The annotations are copied with an empty string as the third argument, and the
                // destination paste below consumes the copy.
                m_originalPDF.CopyAnnotation(i_sourcePage, annotationIDs, string.Empty);

            }
            m_originalPDF.LoadDrawingPage(i_destinationPage);
            if (0 < annotations.Count) {
                // The destination rotation is saved so it can be restored after the paste.
                int afterRotation = this.m_originalPDF.GetRotateCurrentPage();
                double afterScaleFactor = 0;

                //150DPIでのページサイズに変換
                if (((360 - beforeRotation) % 180) != 0) {
                    //横幅：PDF座標系 → pt → dev
                    afterScaleFactor = CIwUnitConverter.PtToDevPixel(
                        CIwTypeConverter.DoubleToFixed(beforeCrop.Width));
                } else {
                    //縦幅：PDF座標系 → pt → dev
                    afterScaleFactor = CIwUnitConverter.PtToDevPixel(
                        CIwTypeConverter.DoubleToFixed(beforeCrop.Height));

                }

                // The destination temporarily takes the source rotation so the pasted annotations
                // keep the orientation they had. Its own rotation is set back right after the
                // paste.
                this.m_originalPDF.SetRotatePage(i_destinationPage, beforeRotation);
                //貼り付け先の新規ページにPencilEditを貼り付け
                IList<CDtAbstractAnnotationInfo> newAnnotationInfos = this.m_originalPDF.PasteAnnotation(i_destinationPage, afterScaleFactor, new System.Windows.Point(0, 0), 0, false);
                this.m_originalPDF.SetRotatePage(i_destinationPage, afterRotation);
                // Groups are only rebuilt when every annotation was pasted. The stored positions
                // index into the pasted list, so they rely on the paste returning results in the
                // same order as the copied IDs.
                if (newAnnotationInfos.Count == annotations.Count) {
                    foreach (IList<int> references in beforeGroupInfo.Values) {
                        IList<UInt32> afterGroupIndex = new List<UInt32>();
                        foreach (int reference in references) {
                            afterGroupIndex.Add(
                                 newAnnotationInfos[reference].AnnotationID);
                        }
                        // One group is created on the destination for each group found on the
                        // source, made of the new IDs at the recorded positions.
                        m_originalPDF.CreateAnnotationGroup(i_destinationPage, afterGroupIndex);
                    }

                }

            }

        }


        #endregion
    }
}
