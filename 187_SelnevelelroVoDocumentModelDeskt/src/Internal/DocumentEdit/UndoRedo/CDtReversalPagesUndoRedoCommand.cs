/*
 * Reverses the whole document as an undoable command: chapters go into reverse order and the pages
 * inside each chapter are reversed too, so the overall page sequence ends up reversed. Undo and
 * Redo both run execute, which calls the PDF page edit interface, snapshots the chapters, rebuilds
 * the structure reversed and returns Move notifications mirroring every chapter and page index.
 * Because reversing twice gives back the original order, the two directions differ only in which
 * PDF call they make. On most failures it restores the snapshot and reverses the PDF step, raising
 * CDtRestoreImpossibleException if that fails.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal.DocumentEdit.UndoRedo
{
    /// <summary>
    /// ページ反転コマンド
    /// </summary>
    internal class CDtReversalPagesUndoRedoCommand
        : CDtUndoRedoCommandBase
    {
        #region フィールド
        /// <summary>
        /// 編集インターフェース
        /// </summary>
        CDtPdfPageEditIF m_editIF;
        /// <summary>
        /// 操作前チャプター構成
        /// </summary>
        List<CDtChapterComposition> m_beforeChapterCompositionList;
        #endregion

        #region 定数定義
        /// <summary>ログ出力クラス名</summary>
        private string LOG_CLASS_NAME = "CDtReversalPagesUndoRedoCommand";
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtReversalPagesUndoRedoCommand()
            : base(null)
        { }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_editIF">編集インターフェース</param>
        /// <param name="i_documentObject">ドキュメントデータアクセスオブジェクト</param>
        internal CDtReversalPagesUndoRedoCommand(CDtPdfPageEditIF i_editIF,
                                                 IDtDocumentDataAccessObject i_documentObject)
            :base(i_documentObject)
        {
            string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(".ctor");
            try
            {
                // ルーチン開始ログ出力
                CDtDefines.LOGGER.LogFunctionStart(methodName,
                    "Argument1 = {0} : Argument2 = {1}",
                    i_editIF, i_documentObject);

                // 引数チェック
                if (i_editIF == null)
                {
                    throw new ArgumentNullException("i_editIF");
                }

                m_editIF = i_editIF;
                // This starts empty and is refilled on every execute with copies of the chapters
                // just before the reversal. Only the revert reads it.
                m_beforeChapterCompositionList = new List<CDtChapterComposition>();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName, null);
            }
        }
        #endregion

        #region 公開メソッド
        /// <summary>
        /// アンドゥ
        /// </summary>
        /// <returns>ドキュメントの変更通知情報</returns>
        public override CDtChangeEventArgs Undo()
        {
            string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("Undo");
            CDtChangeEventArgs return_param = null;
            try
            {
                // ルーチン開始ログ出力
                CDtDefines.LOGGER.LogFunctionStart(methodName, null);
                // This performs the same reversal as Redo; only the PDF call differs.
                return_param = execute(true);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName, "Return = {0}", return_param);
            }
            return return_param;
        }

        /// <summary>
        /// リドゥ
        /// </summary>
        /// <returns>ドキュメントの変更通知情報</returns>
        public override CDtChangeEventArgs Redo()
        {
            string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("Redo");
            CDtChangeEventArgs return_param = null;
            try
            {
                // ルーチン開始ログ出力
                CDtDefines.LOGGER.LogFunctionStart(methodName, null);

                return_param = execute(false);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(methodName, "Return = {0}", return_param);
            }
            return return_param;
        }
        #endregion

        #region 非公開メソッド
        /// <summary>
        /// 実行処理
        /// </summary>
        /// <param name="i_undo">アンドゥフラグ</param>
        /// <returns>ドキュメントの変更通知情報</returns>
        private CDtChangeEventArgs execute(bool i_undo)
        {
            string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("execute");
            CDtChangeEventArgs return_param = null;
            bool isEnablePdfPageUndoRedo = false;
            // This flag tells the revert whether the chapter structure may have changed and must
            // be rebuilt from the snapshot.
            bool isSnapshotTaken = false;
            try
            {
                // ルーチン開始ログ出力
                CDtDefines.LOGGER.LogLocalFunctionStart(methodName, "Argument1 = {0}", i_undo);

                // The PDF step runs before the chapter structure is touched.
                if (i_undo)
                {
                    m_editIF.Undo();
                }
                else
                {
                    m_editIF.Redo();
                }
                isEnablePdfPageUndoRedo = true;
                int chapterCount = m_documentObject.GetChapterCount();
                // 操作前チャプター構成情報キャッシュ
                m_beforeChapterCompositionList.Clear();
                // Copies are added from the last chapter to the first, so the snapshot is in
                // reverse order, and the revert inserts each at index 0. For chapters C0, C1, C2
                // the snapshot is [C2, C1, C0], and inserting them at the front gives C0, C1, C2
                // again.
                for (int i = chapterCount - 1; 0 <= i; i--)
                {
                    m_beforeChapterCompositionList.Add(m_documentObject.GetChapter(i).Copy());
                }
                isSnapshotTaken = true;

                // 反転対象チャプター構成情報キャッシュ
                List<CDtChapterComposition> cachedChapterList = new List<CDtChapterComposition>();
                List<CDtPageComposition> cachedPageList = null;
                // Working from the last chapter to the first, each chapter has its pages reversed
                // and is then removed from the document.
                for (int chapterIndex = chapterCount - 1; 0 <= chapterIndex; chapterIndex--)
                {
                    CDtChapterComposition chapter = m_documentObject.GetChapter(chapterIndex);
                                      
                    cachedPageList = new List<CDtPageComposition>();
                    // Pages are removed from the end and prepended to the cache, so the cache ends
                    // in the original order [p0, p1, p2].
                    for (int pageIndex = chapter.GetPageCount() - 1; 0 <= pageIndex; pageIndex--)
                    {
                        // ページ反転準備 (キャッシュにページ情報を格納)
                        CDtPageComposition page = chapter.GetPageComposition(pageIndex);
                        cachedPageList.Insert(0, page);
                        chapter.RemoveAtPage(pageIndex);
                    }
                    // Inserting each cached page at index 0 reverses them, so [p0, p1, p2] becomes
                    // [p2, p1, p0].
                    foreach(CDtPageComposition page in cachedPageList)
                    {
                        chapter.InsertPage(0, page);
                    }
                    // キャッシュにチャプター情報格納
                    cachedChapterList.Insert(0, chapter);
                    // Prepending before deletion leaves cachedChapterList in original chapter
                    // order, now holding the page-reversed chapters.
                    m_documentObject.DeleteChapter(chapterIndex);

                }

                // Inserting each at index 0 into the emptied structure reverses the chapter order:
                // [C0, C1, C2] ends as C2, C1, C0.
                foreach(CDtChapterComposition chapter in cachedChapterList)
                {
                    m_documentObject.InsertChapter(0, chapter);
                }

                // アンドゥ・リドゥ完了通知イベント引数生成
                CDtChangeIwbEventArgs tmpReturnParam = new CDtChangeIwbEventArgs();
                int pageCount = 0;
                tmpReturnParam.ChapterSettingsList = new List<CDtChapterChangeSettings>();
                // The chapters are counted again after the rebuild; every chapter was removed and
                // reinserted.
                chapterCount = m_documentObject.GetChapterCount();
                // チャプター配置設定通知リスト
                for (int i = 0; i < chapterCount; i++)
                {
                    // pageCount totals the pages of all chapters for the page notifications below.
                    pageCount += m_documentObject.GetPageCountInChapter(i);
                    CDtChapterChangeSettings tmpChapChangeSettings = new CDtChapterChangeSettings();
                    tmpChapChangeSettings.Kind = CDtChapterChangeSettings.DtKind.Move;
                    tmpChapChangeSettings.OldChapterIndex = i;
                    // Chapter i moves to the mirrored index; with three chapters, 0 goes to 2 and
                    // 2 goes to 0.
                    tmpChapChangeSettings.NewChapterIndex = chapterCount -1 - i;
                    tmpReturnParam.ChapterSettingsList.Add(tmpChapChangeSettings);
                }
                tmpReturnParam.PageSettingsList = new List<CDtPageChangeSettings>();
                // ページ配置設定通知リスト
                for (int i = 0; i < pageCount; i++)
                {
                    CDtPageChangeSettings tmpPageChangeSettings = new CDtPageChangeSettings();
                    tmpPageChangeSettings.Kind = CDtPageChangeSettings.DtKind.Move; 
                    tmpPageChangeSettings.OldPageIndex = i;
                    // Chapters and their pages are both reversed, so the whole page sequence is
                    // mirrored. Chapters A [p0, p1] and B [p2, p3, p4] become B [p4, p3, p2] and A
                    // [p1, p0], so page 0 moves to index 4.
                    tmpPageChangeSettings.NewPageIndex = pageCount - 1 - i;
                    tmpReturnParam.PageSettingsList.Add(tmpPageChangeSettings);
                }

                return_param = tmpReturnParam as CDtChangeEventArgs;
            }
            catch (OutOfMemoryException)
            {
                // Out-of-memory is passed on with no revert.
                throw;
            }
            catch(CDtRestoreImpossibleException e)
            {
                // A failed revert from a deeper call is passed on unchanged.
                throw;
            }
            catch (Exception ex)
            {
                try
                {
                    // Without a snapshot, the failure came before the chapter structure changed,
                    // so only the PDF step needs reversing.
                    if (isSnapshotTaken)
                    {
                        // 反転対象チャプター構成情報削除
                        for (int chapterIndex = m_documentObject.GetChapterCount() - 1; 0 <= chapterIndex; chapterIndex--)
                        {
                            // Every chapter is removed, whatever state the reversal left them in.
                            m_documentObject.DeleteChapter(chapterIndex);
                        }

                        // 反転前チャプター構成情報復元
                        foreach (CDtChapterComposition chapter in m_beforeChapterCompositionList)
                        {
                            // The snapshot objects are reinserted at the front in stored order,
                            // which restores the original order.
                            m_documentObject.InsertChapter(0, chapter);
                        }
                    }
                    if (isEnablePdfPageUndoRedo)
                    {
                        // The completed PDF step is reversed with the opposite call.
                        if (i_undo)
                        {
                            m_editIF.Redo();
                        }
                        else
                        {
                            m_editIF.Undo();
                        }
                    }
                }
                catch (Exception ex2)
                {
                    // A failed revert replaces the original exception with this one.
                    throw new CDtRestoreImpossibleException("DDM",
                                                            999);
                }
                // After a successful revert, the original exception is rethrown.
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(methodName, "Return = {0}", return_param);
            }
            return return_param;
        }
        #endregion
    }
}
