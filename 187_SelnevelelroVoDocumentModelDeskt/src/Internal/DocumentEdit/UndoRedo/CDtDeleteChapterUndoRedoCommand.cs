/*
 * Undoes and redoes a chapter deletion: Undo reinserts the stored chapters at their indices and
 * Redo deletes them again. Each direction also steps the PDF edit interface when any stored
 * chapter held pages. The command stores sorted clones of the chapter pairs. Redo refreshes each
 * pair with the chapter as it stands just before deletion, so the next Undo reinserts that state.
 * Both methods build a list of Add or Delete chapter settings. On failure each method tries to
 * reverse the steps already taken, throwing CDtRestoreImpossibleException if that reversal fails
 * and otherwise rethrowing the original exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.DocumentModel.Common.UndoRedo;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal.DocumentEdit.UndoRedo
{
    /// <summary>
    /// 章削除を取り消し/やり直し可能にするコマンドオブジェクト定義クラス
    /// </summary>
    internal class CDtDeleteChapterUndoRedoCommand : CDtUndoRedoCommandBase
    {
        #region　定数定義
        /// <summary>ログ出力のクラス名称</summary>
        private const string LOG_CLASS_NAME = "CDtDeleteChapterUndoRedoCommand";
        #endregion

        #region 内部変数定義
        /// <summary>章削除前の状態</summary>
        private List<CDtIndexChapterPair> m_deleteChapterPairList;
        /// <summary>章がもつページ情報をUndo/Redoするためのオブジェクト</summary>
        private CDtPdfPageEditIF m_editIF;
        /// <summary>
        /// True when at least one stored chapter had pages at construction. When false, Undo and
        /// Redo leave the PDF edit interface untouched.
        /// </summary>
        private bool m_isDeletePagesInChapter;
        #endregion

        #region 生成
        //デフォルトコンストラクタ生成禁止
        private CDtDeleteChapterUndoRedoCommand() : base(null) { }

        /// <summary>
        /// フィールドの初期化を行います。
        /// </summary>
        /// <param name="i_deleteChapterList">章削除前の状態</param>
        /// <param name="i_editIF">章がもつページ情報をUndo/Redoするためのオブジェクト</param>
        /// <param name="i_documentObject">ドキュメントデータアクセスオブジェクト</param>
        public CDtDeleteChapterUndoRedoCommand(
            IList<CDtIndexChapterPair> i_deleteChapterList,
            CDtPdfPageEditIF i_editIF,
            IDtDocumentDataAccessObject i_documentObject)
            : base(i_documentObject)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CDtDeleteChapterUndoRedoCommand", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_deleteChapterList, i_editIF, i_documentObject);
                //引数チェック
                if (null == i_deleteChapterList)
                {
                    throw new ArgumentNullException("i_deleteChapterList");
                }
                if (null == i_editIF)
                {
                    throw new ArgumentNullException("i_editIF");
                }

                // Clone results are stored, and Redo later updates these pairs in place. The order
                // left by Compare decides the insert order in Undo and the delete order in Redo.
                m_deleteChapterPairList = new List<CDtIndexChapterPair>();
                foreach (CDtIndexChapterPair oldChapter in i_deleteChapterList)
                {
                    m_deleteChapterPairList.Add(oldChapter.Clone());
                }
                m_deleteChapterPairList.Sort(CDtIndexChapterPair.Compare);

                //**章削除前にページがない場合はやり直し用データ作成の処理やDocument情報の更新を省略させるためのフラグ
                m_isDeletePagesInChapter = false;
                foreach (CDtIndexChapterPair chapterPair in m_deleteChapterPairList)
                {
                    // ページ一つでもあるかどうかで判定する
                    int pageCount = chapterPair.ChapterComposition.GetPageCount();
                    // Example: chapters with 0 and 3 pages set the flag at the second; an empty
                    // list, or chapters with no pages, leave it false.
                    if (0 < pageCount)
                    {
                        m_isDeletePagesInChapter = true;
                        break;
                    }
                }

                m_editIF = i_editIF;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CDtDeleteChapterUndoRedoCommand");
            }
        }
        #endregion

        #region 継承メソッド実装
        /// <summary>
        /// 戻す時の処理メソッド
        /// </summary>
        /// <remarks>
        /// 例外の発生は、要求に対して、
        /// DocumentModelの状態がありえなくなったことを示しており、
        /// これは、プロジェクト内部の問題による、
        /// バグを意味しているので補償処理は行わない。
        /// (不正なファイルを開いた場合に発生する例外のような
        /// 運用によるエラーは存在しないので以下は
        /// 方針としてのメモに過ぎない)
        /// </remarks>
        public override CDtChangeEventArgs Undo()
        {
            // These locals record how far Undo got, so the catch block reverses only steps that
            // actually happened.
            bool isPdfEdited = false;
            //*編集のキャンセル処理中に発生した例外対応
            List<int> chapterIndexList = null;
            // Replaced by the filled args only after every chapter is inserted; on failure the end
            // log still shows this empty instance.
            CDtChangeEventArgs eventArgs = new CDtChangeEventArgs();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".Undo");

                // The PDF step runs before any chapter insert, so a later insert failure makes the
                // catch block reverse it with Redo.
                if (m_isDeletePagesInChapter)
                {
                    //状態の復元（章に帰属しているページを元に戻す)
                    m_editIF.Undo();
                    //復元用にフラグを立てる
                    isPdfEdited = true;
                }
                var iwsEventArgs = new CDtChangeIwbEventArgs();
                iwsEventArgs.ChapterSettingsList = new List<CDtChapterChangeSettings>();
                //状態の復元（章が無い状態から章のある状態に戻す）
                //削除されているのですべて往路で処理しています。
                int chapterCount = m_deleteChapterPairList.Count;
                chapterIndexList = new List<int>();
                // Chapters are inserted front to back at their stored indices. When the list is in
                // ascending index order, each insert leaves the chapters already placed at their
                // indices. Example: stored indices 1 and 3 insert at 1 and then at 3, giving back
                // the original layout.
                for (int i = 0; i < chapterCount; i++)
                {
                    CDtChapterComposition chapter = m_deleteChapterPairList[i].ChapterComposition;
                    //附番対象の章を挿入(昇順で付番済み)
                    int chapterIndex = m_deleteChapterPairList[i].ChapterIndex;

                    m_documentObject.InsertChapter(chapterIndex, chapter);
                    // Adding at the front keeps the latest insert first, so the compensation loop
                    // deletes later inserts before earlier ones.
                    chapterIndexList.Insert(0, chapterIndex);

                    //章変更情報を作成する
                    var chapterSettings = new CDtChapterChangeSettings();
                    chapterSettings.Kind = CDtChapterChangeSettings.DtKind.Add;
                    // -1 marks that the chapter had no index before this step.
                    chapterSettings.OldChapterIndex = -1;
                    chapterSettings.NewChapterIndex = chapterIndex;
                    iwsEventArgs.ChapterSettingsList.Add(chapterSettings);

                }
                eventArgs = iwsEventArgs;
            }
            catch (OutOfMemoryException)
            {
                // Out-of-memory and an earlier restore-impossible failure pass straight through,
                // with no compensation attempt.
                throw;
            }
            catch (CDtRestoreImpossibleException)
            {
                throw;
            }
            catch (Exception)
            {
                //*編集のキャンセル処理中に発生した例外への対応
                //復元が成功しなかった場合は復元不可能例外とする
                try
                {
                    //Document情報の更新
                    if (isPdfEdited)
                    {
                        // The PDF undo is reversed only if it completed; then each reinserted
                        // chapter is deleted, latest insert first.
                        m_editIF.Redo();
                    }
                    if (null != chapterIndexList && 0 < chapterIndexList.Count)
                    {
                        int addCount = chapterIndexList.Count;
                        for (int i = 0; i < addCount; i++)
                        {
                            int chapterIndex = chapterIndexList[i];
                            //復帰された章を削除
                            m_documentObject.DeleteChapter(chapterIndex);
                        }
                    }
                }
                catch (Exception)
                {
                    //想定外エラー
                    throw new CDtRestoreImpossibleException("DDM", 999);
                }
                //編集のキャンセル処理中に発生した例外のスロー
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".Undo", "Return = {0}", eventArgs);
            }
            return eventArgs;
        }
        /// <remarks>
        /// 例外の発生は、要求に対して、
        /// DocumentModelの状態がありえなくなったことを示しており、
        /// これは、プロジェクト内部の問題による、
        /// バグを意味しているので補償処理は行わない。
        /// (不正なファイルを開いた場合に発生する例外のような
        /// 運用によるエラーは存在しないので以下は
        /// 方針としてのメモに過ぎない)
        /// </remarks>
        public override CDtChangeEventArgs Redo()
        {
            // Stays null until every deletion succeeds, so the end log records null on failure.
            CDtChangeEventArgs eventArgs = null;
            bool isPdfEdited = false;
            //*編集のキャンセル処理中に発生した例外対応
            List<int> chapterIndexList = null;
            List<CDtChapterComposition> chapterList = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".Redo");

                if (m_isDeletePagesInChapter)
                {
                    //状態の変更（章が無いので、章に帰属するページ情報を処理する)
                    m_editIF.Redo();
                    //復元用にフラグを立てる
                    isPdfEdited = true;
                }
                var iwsEventArgs = new CDtChangeIwbEventArgs();
                iwsEventArgs.ChapterSettingsList = new List<CDtChapterChangeSettings>();
                //状態の変更(削除)
                int chapterCount = m_deleteChapterPairList.Count;
                chapterIndexList = new List<int>();
                chapterList = new List<CDtChapterComposition>();
                // Deleting from the back of the sorted list toward the front keeps the indices of
                // chapters not yet deleted valid when the list is in ascending index order.
                // Example: stored indices 1 and 3 delete 3 first, then 1.
                for (int i = chapterCount - 1; 0 <= i; i--)
                {
                    //附番対象の章を削除(降順で付番済み)
                    CDtIndexChapterPair chapterIdPair = m_deleteChapterPairList[i];

                    // 章情報取得
                    CDtChapterComposition chapter = m_documentObject.GetChapter(chapterIdPair.ChapterIndex);
                    // The pair takes the chapter as it is now, so the next Undo reinserts its
                    // current contents rather than those from construction time.
                    chapterIdPair.UpdateChapterComposition(chapter);

                    int chapterIndex = chapterIdPair.ChapterIndex;
                    m_documentObject.DeleteChapter(chapterIndex);
                    // Front insertion puts chapterIndexList, chapterList and the settings list in
                    // the same order as the pair list. The compensation loop can then reinsert
                    // from the lowest index up.
                    chapterIndexList.Insert(0, chapterIndex);
                    chapterList.Insert(0, chapter);

                    //章変更情報を作成する
                    var chapterSettings = new CDtChapterChangeSettings();
                    chapterSettings.Kind = CDtChapterChangeSettings.DtKind.Delete;
                    chapterSettings.OldChapterIndex = chapterIndex;
                    chapterSettings.NewChapterIndex = -1;
                    iwsEventArgs.ChapterSettingsList.Insert(0, chapterSettings);
                }
                eventArgs = iwsEventArgs;
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (CDtRestoreImpossibleException)
            {
                throw;
            }
            catch (Exception)
            {
                //*編集のキャンセル処理中に発生した例外への対応
                //復元が成功しなかった場合は復元不可能例外とする
                try
                {
                    //Document情報の更新
                    if (isPdfEdited)
                    {
                        m_editIF.Undo();
                    }
                    if (null != chapterIndexList && 0 < chapterIndexList.Count)
                    {
                        int insertCount = chapterIndexList.Count;
                        for (int i = 0; i < insertCount; i++)
                        {
                            int chapterIndex = chapterIndexList[i];
                            // After the PDF redo has been reversed with Undo, each deleted chapter
                            // goes back at its recorded index in that recorded order.
                            CDtChapterComposition chapter = chapterList[i];

                            m_documentObject.InsertChapter(chapterIndex, chapter);
                        }
                    }
                }
                catch (Exception)
                {
                    //想定外エラー
                    throw new CDtRestoreImpossibleException("DDM", 999);
                }
                //編集のキャンセル処理中に発生した例外のスロー
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".Redo", "Return = {0}", eventArgs);
            }
            return eventArgs;
        }
        #endregion
    }
}
