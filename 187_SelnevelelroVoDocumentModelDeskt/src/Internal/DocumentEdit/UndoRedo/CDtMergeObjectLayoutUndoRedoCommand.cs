/*
 * Keeps the page state around a page layout merge so the merge can be undone and redone against
 * both the PDF page edit object and the document data object. The dictionary maps each affected
 * position to a page composition. Undo reinserts those pages in ascending position order, while
 * Redo saves what currently sits at those positions and then deletes them in descending order.
 * Redo then replaces the dictionary's contents with that saved state, so a later Undo restores the
 * pages removed by the most recent Redo. Both operations call the edit object first and, on
 * failure, reverse their own steps before rethrowing.
 */
namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal.DocumentEdit.UndoRedo
{
    using CDtDefines = Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal.CDtDefines;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Selnevel.elroVo.DocumentModel.Common;
    using Selnevel.elroVo.DocumentModel.Common.Exceptions;
    using Selnevel.elroVo.DocumentModel.PDFModel;

    /// <summary>
    /// ページ結合機能で使用するコマンドクラス
    /// </summary>
    internal class CDtMergeObjectLayoutUndoRedoCommand : CDtUndoRedoCommandBase
    {
        /// <summary>
        /// ログ出力の際に使用するクラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtMergeObjectLayoutUndoRedoCommand";

        /// <summary>
        /// Undo/Redo時に使用するページ情報リスト
        /// </summary>
        private IDictionary<CDtCompositionPlace, CDtPageComposition> m_undoRedoPageInfoList;

        /// <summary>
        /// PDFページ構成編集インタフェースオブジェクト
        /// </summary>
        private CDtPdfPageEditIF m_editIF;

        /// <summary>
        /// Initializes a new instance of the CDtMergeObjectLayoutUndoRedoCommand class.
        /// </summary>
        private CDtMergeObjectLayoutUndoRedoCommand()
            : base(null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the CDtMergeObjectLayoutUndoRedoCommand class.
        /// </summary>
        /// <param name="i_undoRedoPageInfoList">Undo/Redo時に使用するページ情報リスト</param>
        /// <param name="i_editIF">PDFページ構成編集インタフェースオブジェクト</param>
        /// <param name="i_documentObject">文書データ操作クラスのインスタンス</param>
        internal CDtMergeObjectLayoutUndoRedoCommand(IDictionary<CDtCompositionPlace, CDtPageComposition> i_undoRedoPageInfoList, CDtPdfPageEditIF i_editIF, IDtDocumentDataAccessObject i_documentObject)
            : base(i_documentObject)
        {
            // The dictionary and the edit object are checked for null, and a failed check still
            // passes through the finally below, which writes the end log. The dictionary is stored
            // as the same instance, not copied, so the Clear and Add in Redo also change the
            // object the caller passed in.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtMergeObjectLayoutUndoRedoCommand.CDtMergeObjectLayoutUndoRedoCommand",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_undoRedoPageInfoList,
                    i_editIF,
                    i_documentObject);

                // パラメータの検証
                if (i_undoRedoPageInfoList == null)
                {
                    // パラメータが不正ならば内部エラー
                    throw new ArgumentNullException("i_undoRedoPageInfoList");
                }

                // パラメータの検証
                if (i_editIF == null)
                {
                    // パラメータが不正ならば内部エラー
                    throw new ArgumentNullException("i_editIF");
                }

                // メンバ変数を退避する
                this.m_undoRedoPageInfoList = i_undoRedoPageInfoList;
                this.m_editIF = i_editIF;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtMergeObjectLayoutUndoRedoCommand.CDtMergeObjectLayoutUndoRedoCommand");
            }
        }

        /// <summary>
        /// Undo操作を行うためのメソッドです。
        /// </summary>
        /// <returns>変更内容</returns>
        public override CDtChangeEventArgs Undo()
        {
            // 戻り値
            CDtChangeEventArgs retChangeEventArgs = null;

            // PDFページ構成操作を復帰させたかどうか
            bool isSuccessedRestorePage = false;

            // Undo実行後に挿入したページ情報
            IDictionary<CDtCompositionPlace, CDtPageComposition> deletedPageInfoDic =
                new Dictionary<CDtCompositionPlace, CDtPageComposition>();

            // After the edit object's Undo succeeds, pages are inserted in ascending key order, as
            // given by the default comparer of the position type. With keys (0,1) and (0,3), (0,1)
            // goes in first, so the page then inserted at (0,3) is counted after it. Each success
            // is copied into deletedPageInfoDic, which the rollback uses to remove exactly the
            // pages inserted so far.
            try
            {
                // 開始ログ出力
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtMergeObjectLayoutUndoRedoCommand.Undo");

                // 複数ページのレイアウト結合をUndoする
                this.m_editIF.Undo();

                // 復帰成功フラグを立てる
                isSuccessedRestorePage = true;

                // Undo時はレイアウト結合前の位置にページを戻す必要がある
                // 挿入位置が合うように、前方から挿入処理を行う
                IEnumerable<KeyValuePair<CDtCompositionPlace, CDtPageComposition>> tmpSortResult =
                    this.m_undoRedoPageInfoList.OrderBy(p => p.Key);

                // On a general failure, the catch re-merges with the edit object's Redo when its
                // Undo had succeeded. It then deletes the pages in deletedPageInfoDic from the
                // highest key down, so earlier positions do not shift. If that rollback fails,
                // CDtRestoreImpossibleException replaces the original exception.
                foreach (KeyValuePair<CDtCompositionPlace, CDtPageComposition> item in tmpSortResult)
                {
                    // 位置情報
                    CDtCompositionPlace pagePosition = item.Key;

                    // ページ情報
                    CDtPageComposition pageInfo = item.Value;
                    
                    // 文書データ操作で攻める
                    // どの道失敗した時点でリストアがNG
                    this.m_documentObject.InsertPage(pagePosition, pageInfo);

                    // 退避して置いて成功分だけ失敗時に削除できるようにしておく
                    deletedPageInfoDic.Add(item);
                }

                // 戻り値を作成する
                retChangeEventArgs = new CDtChangeIwbEventArgs();
            }
            catch (OutOfMemoryException)
            {
                // OutOfMemory例外はそのままスローする
                throw;
            }
            catch (CDtRestoreImpossibleException)
            {
                // ここで失敗した場合そのまま投げる
                throw;
            }
            catch (Exception)
            {
                // リストアに失敗したページで最終判断する
                try
                {
                    // PDFページ構成操作の復帰に成功していたらRedo（もう一度結合して）
                    if (isSuccessedRestorePage)
                    {
                        // Redoを行い再結合させる
                        this.m_editIF.Redo();
                    }

                    // 挿入と逆に後方から削除していく（前方から削除すると位置がずれる）
                    foreach (KeyValuePair<CDtCompositionPlace, CDtPageComposition> infoDel in
                         deletedPageInfoDic.OrderByDescending(p => p.Key))
                    {
                        // ページを削除する
                        this.m_documentObject.DeletePage(infoDel.Key);
                    }
                }
                catch (Exception)
                {
                    // ここで失敗した場合リストア失敗例外をスローする
                    throw new CDtRestoreImpossibleException("DDM", 999);
                }

                // 呼び出し元に投げる
                throw;
            }
            finally
            {
                // Logs the return value, which stays null when an exception leaves the method.
                CDtDefines.LOGGER.LogFunctionEnd(
                    "CDtMergeObjectLayoutUndoRedoCommand.Undo",
                    "Return = {0}",
                    retChangeEventArgs);
            }

            // The returned event arguments are a plain CDtChangeIwbEventArgs; no page settings
            // list is filled here, unlike the insert command.
            return retChangeEventArgs;
        }

        /// <summary>
        /// Redo操作を行うためのメソッドです。
        /// </summary>
        /// <returns>変更内容</returns>
        public override CDtChangeEventArgs Redo()
        {
            // 戻り値
            CDtChangeEventArgs retChangeEventArgs = null;

            // PDFページ構成操作を復帰させたかどうか
            bool isSuccessedRestorePage = false;

            // Redo実行後に削除したページ情報
            IDictionary<CDtCompositionPlace, CDtPageComposition> deletedPageInfoDic =
                new Dictionary<CDtCompositionPlace, CDtPageComposition>();

            // Redo works in three steps: it runs the edit object's Redo, saves the pages currently
            // at every dictionary key, and then deletes those positions from the highest key down.
            // The dictionary is rewritten only after all deletions succeeded, so a failure leaves
            // it as it was for the rollback.
            try
            {
                // 開始ログ出力
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtMergeObjectLayoutUndoRedoCommand.Redo");

                // 複数ページのレイアウト結合をRedoする
                this.m_editIF.Redo();

                // 復帰成功フラグを立てる
                isSuccessedRestorePage = true;

                // 削除前のページ情報を取得しておく（Undo時に元の状態に戻せるように）
                IDictionary<CDtCompositionPlace, CDtPageComposition> redoAfterPageInfoList =
                    new Dictionary<CDtCompositionPlace, CDtPageComposition>();
                foreach (CDtCompositionPlace index in this.m_undoRedoPageInfoList.Keys)
                {
                    // The snapshot is taken before any deletion, so each GetPage sees the document
                    // with all pages still in place. These saved pages are what the next Undo will
                    // reinsert.
                    redoAfterPageInfoList.Add(index, this.m_documentObject.GetPage(index));
                }

                // 後方から削除していく（前方から削除すると位置が狂う）
                IEnumerable<KeyValuePair<CDtCompositionPlace, CDtPageComposition>> tmpSortResult =
                    this.m_undoRedoPageInfoList.OrderByDescending(p => p.Key);

                // Deleting from the back keeps lower positions valid: with keys (0,1) and (0,3),
                // removing (0,3) first leaves (0,1) unchanged. deletedPageInfoDic collects the
                // dictionary's own entries, so a rollback reinserts them in ascending order with
                // the page compositions stored there, not with the snapshot.
                foreach (KeyValuePair<CDtCompositionPlace, CDtPageComposition> item in tmpSortResult)
                {
                    // 位置情報
                    CDtCompositionPlace pagePosition = item.Key;

                    // 文書データ操作で攻める
                    // どの道失敗した時点でリストアがNG
                    this.m_documentObject.DeletePage(pagePosition);

                    // 退避して置いて成功分だけ失敗時に挿入し直せるようにしておく
                    deletedPageInfoDic.Add(item);
                }

                // Undo用のページ情報を取得したものに置き換える
                this.m_undoRedoPageInfoList.Clear();
                // The same dictionary instance is cleared and refilled, so the caller's object
                // also holds the new contents.
                foreach (KeyValuePair<CDtCompositionPlace, CDtPageComposition> item in
                         redoAfterPageInfoList)
                {
                    this.m_undoRedoPageInfoList.Add(item);
                }

                // 戻り値を作成する
                retChangeEventArgs = new CDtChangeIwbEventArgs();
            }
            catch (OutOfMemoryException)
            {
                // OutOfMemory例外はそのままスローする
                throw;
            }
            catch (CDtRestoreImpossibleException)
            {
                // ここで失敗した場合そのまま投げる
                throw;
            }
            catch (Exception)
            {
                // リストアに失敗したページで最終判断する
                try
                {
                    // PDFページ構成操作の復帰に成功していたらUndo（もう一度分割して）
                    if (isSuccessedRestorePage)
                    {
                        // Undoを行い再分割させる
                        this.m_editIF.Undo();
                    }

                    // 削除と逆に前方から挿入していく（後方から挿入すると位置がずれる）
                    foreach (KeyValuePair<CDtCompositionPlace, CDtPageComposition> infoDel in
                         deletedPageInfoDic.OrderBy(p => p.Key))
                    {
                        // ページを挿入する
                        this.m_documentObject.InsertPage(infoDel.Key, infoDel.Value);
                    }
                }
                catch (Exception)
                {
                    // ここで失敗した場合リストア失敗例外をスローする
                    throw new CDtRestoreImpossibleException("DDM", 999);
                }

                // 呼び出し元に投げる
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    "CDtMergeObjectLayoutUndoRedoCommand.Redo",
                    "Return = {0}",
                    retChangeEventArgs);
            }

            // Returns only after the edit Redo, every deletion and the dictionary replacement have
            // all succeeded.
            return retChangeEventArgs;
        }
    }
}
