/*
 * Records a reordering of chapters as an undoable command and replays it in either direction on
 * the base class's document data access object, keeping the PDF page edit interface in step. The
 * constructor keeps sorted copies of the source and destination chapter indices, and Undo and Redo
 * both run execute with the two lists in opposite order. execute steps the PDF edit interface,
 * removes the chapters at the from-indices, reinserts cached copies at the to-indices and returns
 * Move notifications for the chapters and their pages. On most failures it reverts in reverse
 * order and rethrows, raising CDtRestoreImpossibleException if the revert itself fails.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.PDFModel;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal.DocumentEdit.UndoRedo
{
    /// <summary>
    /// チャプター並び替えコマンド
    /// </summary>
    internal class CDtMoveChaptersUndoRedoCommand
        : CDtUndoRedoCommandBase
    {
        #region 定数定義
        /// <summary>ログ出力クラス名</summary>
        private const string LOG_CLASS_NAME = "CDtMoveChaptersUndoRedoCommand";
        #endregion

        #region フィールド
        /// <summary>
        /// 移動の移動元インデックスリスト
        /// </summary>
        List<int> m_sourceChapterIndexList;
        /// <summary>
        /// 移動の移動先インデックスリスト
        /// </summary>
        List<int> m_destinationChapterIndexList;
        /// <summary>
        /// 編集インターフェース
        /// </summary>
        CDtPdfPageEditIF m_editIF;
        /// <summary>
        /// ページが存在しているかどうか
        /// </summary>
        bool m_hadPages;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtMoveChaptersUndoRedoCommand()
            : base(null)
        { }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_sourceChapterIndexList">移動の移動元インデックスリスト</param>
        /// <param name="i_destinationChapterIndexList">移動の移動先インデックスリスト</param>
        /// <param name="i_editIF">編集インターフェース</param>
        /// <param name="i_documentObject">ドキュメントデータアクセスオブジェクト</param>
        public CDtMoveChaptersUndoRedoCommand(IList<int> i_sourceChapterIndexList,
                                              IList<int> i_destinationChapterIndexList,
                                              CDtPdfPageEditIF i_editIF,
                                              IDtDocumentDataAccessObject i_documentObject)
            :base(i_documentObject)
        {
            try
            {
                // ルーチン開始ログ出力
                CDtDefines.LOGGER.LogFunctionStart("CDtMoveChaptersUndoRedoCommand.CDtMoveChaptersUndoRedoCommand",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    i_sourceChapterIndexList, i_destinationChapterIndexList, i_editIF, i_documentObject);

                // 引数チェック
                if (i_sourceChapterIndexList == null)
                {
                    throw new ArgumentNullException("i_sourceChapterIndexList");
                }
                if (i_destinationChapterIndexList == null)
                {
                    throw new ArgumentNullException("i_destinationChapterIndexList");
                }
                if (i_editIF == null)
                {
                    throw new ArgumentNullException("i_editIF");
                }

                // The caller's lists are copied so later changes to them do not reach this
                // command. They are sorted ascending because execute removes chapters from the
                // highest index down and reinserts them from the lowest up. After sorting, the
                // i-th smallest source index is paired with the i-th smallest destination index,
                // so both lists need the same number of entries.
                m_sourceChapterIndexList = new List<int>(i_sourceChapterIndexList);
                m_sourceChapterIndexList.Sort();
                m_destinationChapterIndexList = new List<int>(i_destinationChapterIndexList);
                m_destinationChapterIndexList.Sort();
                m_editIF = i_editIF;
                m_hadPages = false;

                // ページが存在しているかどうかを確認する
                foreach (int index in m_destinationChapterIndexList)
                {
                    // This is checked against the document as it stands when the command is built.
                    // If no destination chapter holds a page, m_hadPages stays false and execute
                    // never calls the PDF edit interface.
                    if (0 < m_documentObject.GetPageCountInChapter(index))
                    {
                        m_hadPages = true;
                        // One chapter with pages is enough, so the remaining indices are not
                        // checked.
                        break;
                    }
                }
            }
             finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtMoveChaptersUndoRedoCommand.CDtMoveChaptersUndoRedoCommand", null);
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
            CDtChangeEventArgs return_param = null;
            try
            {
                // ルーチン開始ログ出力
                CDtDefines.LOGGER.LogFunctionStart("CDtMoveChaptersUndoRedoCommand.Undo", null);

                // Undo moves the chapters from the destination indices back to the source indices,
                // so the lists go in the opposite order to Redo.
                return_param = execute(true, m_destinationChapterIndexList, m_sourceChapterIndexList);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtMoveChaptersUndoRedoCommand.Undo", "Return = {0}", return_param);
            }
            return return_param;
        }

        /// <summary>
        /// リドゥ
        /// </summary>
        /// <returns>ドキュメントの変更通知情報</returns>
        public override CDtChangeEventArgs Redo()
        {
            CDtChangeEventArgs return_param = null;
            try
            {
                // ルーチン開始ログ出力
                CDtDefines.LOGGER.LogFunctionStart("CDtMoveChaptersUndoRedoCommand.Redo", null);

                // Redo moves the chapters at the source indices to the destination indices.
                return_param = execute(false, m_sourceChapterIndexList, m_destinationChapterIndexList);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtMoveChaptersUndoRedoCommand.Redo", "Return = {0}", return_param);
            }
            return return_param;
        }
        #endregion

        #region 非公開メソッド
        /// <summary>
        /// 実行処理
        /// </summary>
        /// <param name="i_undo">アンドゥフラグ</param>
        /// <param name="i_oldChapterIndexList">(自)チャプター位置リスト</param>
        /// <param name="i_newChapterIndexList">(至)チャプター位置リスト</param>
        /// <returns>ドキュメントの変更通知情報</returns>
        private CDtChangeEventArgs execute(bool i_undo,
                                           IList<int> i_oldChapterIndexList,
                                           IList<int> i_newChapterIndexList)
        {
            CDtChangeEventArgs return_param = null;
            // These are declared outside the try block because the catch block uses them to
            // revert. The flag marks a completed PDF step, the cache holds removed chapters, and i
            // counts the chapters already reinserted.
            bool isEnablePdfPageUndoRedo = false;
            List<CDtChapterComposition> cachedChapterList = null;
            int i = 0;
            try
            {
                // ルーチン開始ログ出力
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtMoveChaptersUndoRedoCommand.execute",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_undo, i_oldChapterIndexList, i_newChapterIndexList);

                // PDFページのアンドゥ／リドゥ
                if (m_hadPages)
                {
                    // The PDF step runs before the chapter structure is touched, and the revert
                    // undoes the structure first and this step last.
                    if (i_undo)
                    {
                        m_editIF.Undo();
                    }
                    else
                    {
                        m_editIF.Redo();
                    }
                    // This is set only after the call returns, so a failure inside the call does
                    // not make the revert reverse a PDF step.
                    isEnablePdfPageUndoRedo = true;
                }

                // チャプター構成削除前 チャプター構成情報キャッシュ
                cachedChapterList = new List<CDtChapterComposition>();
                // チャプター構成削除前 ページインデックスリスト
                List<int> oldPageIndexList = new List<int>();

                // チャプター構成情報キャッシュ後チャプター構造削除
                for (int oldChapterIndex = i_oldChapterIndexList.Count - 1; 0 <= oldChapterIndex; oldChapterIndex--)
                {
                    // Walking the sorted list from its end means each deletion only shifts later
                    // chapters, so the smaller indices still to come stay valid and their page
                    // indices come from the unchanged document. For from-indices [1, 3], chapter 3
                    // goes first, then chapter 1, and prepending leaves the cache as [copy of 1,
                    // copy of 3].
                    int chapterIndex = i_oldChapterIndexList[oldChapterIndex];
                    CDtChapterComposition chapter = m_documentObject.GetChapter(chapterIndex);
                    IList<int> tmpPageIndexList = m_documentObject.GetPageIndexListInChapter(chapterIndex);
                    oldPageIndexList.InsertRange(0, tmpPageIndexList);
                    m_documentObject.DeleteChapter(chapterIndex);
                    cachedChapterList.Insert(0, chapter.Copy());
                }

                // チャプター構成情報キャッシュよりチャプターコンポジション挿入
                List<int> newPageIndexList = new List<int>();
                // Chapters are reinserted in ascending destination order, so each insertion lands
                // after the earlier ones without moving them. For from-indices [1, 3] and
                // to-indices [0, 1], the chapter from 1 goes to 0 and the chapter from 3 goes to
                // 1. The bound comes from the from-list while the to-list is indexed, so the
                // counts must match.
                for (i = 0; i < i_oldChapterIndexList.Count; i++)
                {
                    int newChapterIndex = i_newChapterIndexList[i];
                    m_documentObject.InsertChapter(newChapterIndex, cachedChapterList[i]);
                    // These are read right after each insertion. Later insertions use higher
                    // chapter indices, so they do not shift the pages recorded here.
                    IList<int> tmpPageIndexList = m_documentObject.GetPageIndexListInChapter(newChapterIndex);
                    newPageIndexList.AddRange(tmpPageIndexList);
                }

                // アンドゥ・リドゥ完了通知イベント引数生成
                CDtChangeIwbEventArgs tmpReturnParam = new CDtChangeIwbEventArgs();
                tmpReturnParam.ChapterSettingsList = new List<CDtChapterChangeSettings>();
                tmpReturnParam.PageSettingsList = new List<CDtPageChangeSettings>();
                // チャプター配置設定通知リスト
                for (int i1 = 0; i1 < i_oldChapterIndexList.Count; i1++)
                {
                    CDtChapterChangeSettings tmpChapChangeSettings = new CDtChapterChangeSettings();
                    tmpChapChangeSettings.Kind = CDtChapterChangeSettings.DtKind.Move;
                    tmpChapChangeSettings.OldChapterIndex = i_oldChapterIndexList[i1];
                    tmpChapChangeSettings.NewChapterIndex = i_newChapterIndexList[i1];
                    tmpReturnParam.ChapterSettingsList.Add(tmpChapChangeSettings);
                }
                // ページ配置設定通知リスト
                for (int i2 = 0; i2 < oldPageIndexList.Count; i2++)
                {
                    CDtPageChangeSettings tmpPageChangeSettings = new CDtPageChangeSettings();
                    tmpPageChangeSettings.Kind = CDtPageChangeSettings.DtKind.Move;
                    // Each page entry pairs the k-th page collected before the move with the k-th
                    // page collected after it. Both lists walk the moved chapters in the same
                    // order, so each pair names one page as long as every chapter keeps its page
                    // count.
                    tmpPageChangeSettings.OldPageIndex = oldPageIndexList[i2];
                    tmpPageChangeSettings.NewPageIndex = newPageIndexList[i2];
                    tmpReturnParam.PageSettingsList.Add(tmpPageChangeSettings);
                }
                return_param = tmpReturnParam;
            }
            catch (OutOfMemoryException)
            {
                // Out-of-memory is passed on at once, with no attempt to revert.
                throw;
            }
            catch (CDtRestoreImpossibleException ex)
            {
                // A failed revert from a deeper call is passed on without reverting again.
                throw;
            }
            catch (Exception ex)
            {
                try
                {
                    // チャプター構成情報削除
                    for (int newChapterIndex = i - 1; 0 <= newChapterIndex; newChapterIndex--)
                    {
                        // i is the number of chapters reinserted before the failure, or 0 if the
                        // failure came during removal. They are deleted from the highest
                        // destination index down so the indices still to delete stay valid.
                        m_documentObject.DeleteChapter(i_newChapterIndexList[newChapterIndex]);
                    }

                    // チャプター構成情報挿入
                    if (cachedChapterList != null)
                    {
                        // The cache holds chapters removed from the end of the sorted from-list,
                        // so the offset lines cache entry 0 up with its own index. For
                        // from-indices [1, 3, 5] and a failure after 5 and 3 were removed, the
                        // cache is [3, 5], the offset is 1, and the chapters go back at 3 and then
                        // 5.
                        int offset = i_oldChapterIndexList.Count - cachedChapterList.Count;
                        for (int chapterIndex = 0; chapterIndex < cachedChapterList.Count; chapterIndex++)
                        {
                            m_documentObject.InsertChapter(i_oldChapterIndexList[offset + chapterIndex], cachedChapterList[chapterIndex]);
                        }
                    }

                    // PDFページのアンドゥ／リドゥを戻す
                    if (isEnablePdfPageUndoRedo)
                    {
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
                    // If the revert itself fails, the document may be left partly changed, and
                    // that state is reported with this exception in place of the original one.
                    throw new CDtRestoreImpossibleException("DDM",
                                                            999);
                }

                // After a successful revert, the original exception is rethrown with its stack
                // trace.
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtMoveChaptersUndoRedoCommand.execute", 
                                                      "Return = {0}", return_param);
            }
            return return_param;
        }
        #endregion
    }
}
