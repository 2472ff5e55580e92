/*
 * Records a multi-page insertion so it can be undone and redone against both the PDF page edit
 * object and the document data object. The constructor clones and sorts the inserted positions and
 * the inserted page pairs. Undo and Redo then pair the i-th position with the i-th page pair, so
 * both lists need the same count and corresponding order. Each operation first calls the matching
 * Undo or Redo on the edit object, then deletes or reinserts the pages one by one and builds a
 * per-page change list. On a failure it tries to roll both stores back before rethrowing, and
 * throws CDtRestoreImpossibleException if that rollback also fails.
 */
namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal.DocumentEdit.UndoRedo
{
    using CDtDefines = Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal.CDtDefines;
    using System;
    using System.Collections.Generic;
    using Selnevel.elroVo.DocumentModel.Common;
    using Selnevel.elroVo.DocumentModel.Common.Exceptions;
    using Selnevel.elroVo.DocumentModel.PDFModel;

    /// <summary>
    /// 複数ページ挿入クラス
    /// </summary>
    internal class CDtInsertPagesUndoRedoCommand : CDtUndoRedoCommandBase
    {
        /// <summary>
        /// ログ出力の際に使用するクラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtInsertPagesUndoRedoCommand";

        /// <summary>
        /// 挿入情報リスト
        /// </summary>
        private List<CDtCompositionPlace> m_insertPagePositionList;

        /// <summary>
        /// 挿入ページリスト
        /// </summary>
        private List<CDtIndexPagePair> m_insertPagePairList;

        /// <summary>
        /// PDFページ構成編集インタフェースオブジェクト
        /// </summary>
        private CDtPdfPageEditIF m_editIF;

        /// <summary>
        /// CDtInsertPagesUndoRedoCommandクラスの新しいインスタンスを初期化する
        /// </summary>
        private CDtInsertPagesUndoRedoCommand()
            : base(null)
        {
        }

        /// <summary>
        /// CDtInsertPagesUndoRedoCommandクラスの新しいインスタンスを初期化する
        /// </summary>
        /// <param name="i_insertPagePositionList">挿入情報リスト</param>
        /// <param name="i_insertPagePairList">挿入ページリスト</param>
        /// <param name="i_editIF">PDFページ構成編集インタフェースオブジェクト</param>
        /// <param name="i_documentObject">文書データ操作クラスのインスタンス</param>
        public CDtInsertPagesUndoRedoCommand(List<CDtCompositionPlace> i_insertPagePositionList, List<CDtIndexPagePair> i_insertPagePairList, CDtPdfPageEditIF i_editIF, IDtDocumentDataAccessObject i_documentObject)
            : base(i_documentObject)
        {
            // メンバ変数を退避する
            try
            {
                // Logging runs before validation, so null arguments are still written to the log
                // exactly as they were passed.
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtInsertPagesUndoRedoCommand.CDtInsertPagesUndoRedoCommand",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    i_insertPagePositionList,
                    i_insertPagePairList,
                    i_editIF,
                    i_documentObject);

                // パラメータの検証
                if (i_insertPagePositionList == null)
                {
                    // パラメータが不正ならば内部エラー
                    throw new ArgumentNullException("i_insertPagePositionList");
                }

                // パラメータの検証
                if (i_insertPagePairList == null)
                {
                    // パラメータが不正ならば内部エラー
                    throw new ArgumentNullException("i_insertPagePairList");
                }

                // パラメータの検証
                if (i_editIF == null)
                {
                    // パラメータが不正ならば内部エラー
                    throw new ArgumentNullException("i_editIF");
                }

                // 挿入情報のコピー
                this.m_insertPagePositionList = new List<CDtCompositionPlace>();
                // The command builds its own list from the Clone of each position, so later adds
                // or removals on the caller's list do not reach it. The list is then sorted
                // ascending by the position type's default ordering, which Undo walks backwards
                // and Redo walks forwards.
                foreach (CDtCompositionPlace item in i_insertPagePositionList)
                {
                    this.m_insertPagePositionList.Add(item.Clone());
                }

                // 挿入された位置でソートを行う
                this.m_insertPagePositionList.Sort();

                // 挿入ページリストのコピー
                this.m_insertPagePairList = new List<CDtIndexPagePair>();
                // The page pairs are copied and sorted the same way, with
                // CDtIndexPagePair.Compare. The pair at index i must describe the page that
                // belongs at index i of the sorted position list, because Undo and Redo match the
                // two lists only by index.
                foreach (CDtIndexPagePair item in i_insertPagePairList)
                {
                    // クローンを作成してリストに詰め直す
                    this.m_insertPagePairList.Add(item.Clone());
                }

                // ソートする
                this.m_insertPagePairList.Sort(CDtIndexPagePair.Compare);


                // PDFページ構成編集オブジェクトを退避する
                this.m_editIF = i_editIF;
            }
            finally
            {
                // Written in finally, so the end log appears even when an ArgumentNullException
                // leaves the constructor.
                CDtDefines.LOGGER.LogFunctionEnd("CDtInsertPagesUndoRedoCommand.CDtInsertPagesUndoRedoCommand");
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

            // 復帰失敗時の削除目的
            List<CDtIndexPagePair> deleteTargetPageList = null;

            // 復帰失敗時の削除目的
            List<CDtCompositionPlace> deleteTargetPageIndex = null;

            // OutOfMemoryException and CDtRestoreImpossibleException skip the rollback below and
            // propagate as they are. Any other exception triggers compensation and is then
            // rethrown unchanged, unless the compensation itself fails.
            try
            {
                // メソッド開始ログを出力する。
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtInsertPagesUndoRedoCommand.Undo");

                // PDFページ構成編集Undoを実行する。
                this.m_editIF.Undo();

                // 削除成功フラグをセットする
                isSuccessedRestorePage = true;

                // チェンジイベント引数を作成する
                CDtChangeIwbEventArgs tmpRetArgs = new CDtChangeIwbEventArgs();

                // ページ設定リストを作成する。
                tmpRetArgs.PageSettingsList = new List<CDtPageChangeSettings>();

                // 削除目的のリストを作成しておく。
                deleteTargetPageList = new List<CDtIndexPagePair>();
                // These lists are created only after the edit object's Undo succeeded. In the
                // catch, a null or empty list with isSuccessedRestorePage set therefore means no
                // page was deleted yet, and only the edit Undo must be reversed. The loop walks
                // from the last position to the first because removing a page moves the pages
                // after it forward. With positions (0,2) and (0,5), deleting (0,5) first leaves
                // (0,2) valid, whereas deleting (0,2) first would leave the second page at (0,4).
                // Before each deletion the old index is read and the pair's page composition is
                // refreshed from the live page, so a later Redo reinserts that page object.
                deleteTargetPageIndex = new List<CDtCompositionPlace>();

                // 挿入情報リストを後方からループする。
                for (int i = this.m_insertPagePositionList.Count - 1; 0 <= i; i--)
                {
                    // 挿入情報を取得する
                    CDtCompositionPlace targetInfo = this.m_insertPagePositionList[i];

                    // 削除する前にインデックス位置を確認する
                    int deleteIndex = this.m_documentObject.GetPageIndex(targetInfo);

                    // ページを取得する
                    CDtPageComposition targetPage = this.m_documentObject.GetPage(targetInfo);

                    // 対象のページペアを取得する
                    CDtIndexPagePair targetItem = this.m_insertPagePairList[i];

                    // ページ情報の内容を更新する。
                    targetItem.UpdatePageComposition(targetPage);

                    // ページを削除する
                    this.m_documentObject.DeletePage(targetInfo);

                    // 削除成功分のページ情報を退避する
                    // 後方からループしていくので、Addだと順番が逆になるので
                    // Insert(0, ・)と先頭に追加していく
                    deleteTargetPageList.Insert(0, targetItem);
                    // Both lists are filled at the front, so they stay parallel and in ascending
                    // position order, and the rollback reinserts them front to back at their
                    // original places. The reported change list instead runs from the last
                    // position to the first. Each entry is a Delete whose OldPageIndex was taken
                    // before the page was removed.
                    deleteTargetPageIndex.Insert(0, targetInfo);

                    // 設定オブジェクトを作成する
                    CDtPageChangeSettings tmpChangeSettings = new CDtPageChangeSettings();

                    // 変更種別を設定する。
                    tmpChangeSettings.Kind = CDtPageChangeSettings.DtKind.Delete;

                    // 新しいページ番号を設定する。
                    tmpChangeSettings.NewPageIndex = -1;

                    // 古いページ番号を設定する。
                    tmpChangeSettings.OldPageIndex = deleteIndex;

                    // ページ設定オブジェクトを追加する。
                    tmpRetArgs.PageSettingsList.Add(tmpChangeSettings);
                }

                // チェンジイベント引数を退避する
                retChangeEventArgs = tmpRetArgs;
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
                    // いずれかのページの削除に成功していたらRedo（もう一度挿入して）
                    if (deleteTargetPageList != null &&
                        0 < deleteTargetPageList.Count)
                    {
                        // PDFページの構成操作Redo（もう一度元に戻して）
                        this.m_editIF.Redo();

                        // 挿入順に再度挿入処理を行う
                        for (int i = 0, count = deleteTargetPageList.Count; i < count; i++)
                        {
                            // 位置情報
                            CDtCompositionPlace index = deleteTargetPageIndex[i];

                            // 挿入ページ情報を取得する
                            CDtIndexPagePair itemInfo = deleteTargetPageList[i];

                            // ページを挿入する
                            this.m_documentObject.InsertPage(index, itemInfo.PageComposition);
                        }
                    }
                    else if (isSuccessedRestorePage)
                    {
                        // PDFページ構成操作編集Redo（もう一度元に戻して）
                        this.m_editIF.Redo();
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
                // メソッド終了ログを出力する。
                CDtDefines.LOGGER.LogFunctionEnd(
                    "CDtInsertPagesUndoRedoCommand.Undo",
                    "Return = {0}",
                    retChangeEventArgs);
            }

            // Reached only after every position was processed; any failure leaves through an
            // exception, so the caller never receives a partial change list.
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

            // 復帰失敗時の削除目的
            List<CDtCompositionPlace> deleteTargetPageIndex = null;

            // Exception handling mirrors Undo. On a general failure, the edit object's Undo and
            // the deletion of pages already inserted reverse this Redo before the original
            // exception is rethrown. If nothing was inserted yet but the edit Redo succeeded, only
            // the edit Undo runs.
            try
            {
                // メソッド開始ログを出力する。
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtInsertPagesUndoRedoCommand.Redo");

                // PDFページ構成編集Redoを実行する。
                this.m_editIF.Redo();

                // 復帰成功フラグを立てる
                isSuccessedRestorePage = true;

                // チェンジイベント引数を作成する
                CDtChangeIwbEventArgs tmpRetArgs = new CDtChangeIwbEventArgs();

                // ページ設定リストを作成する。
                tmpRetArgs.PageSettingsList = new List<CDtPageChangeSettings>();

                // 挿入情報リストの件数を取得する。
                int insertPageCount = this.m_insertPagePositionList.Count;

                // リストア目的のリストを作成しておく。
                deleteTargetPageIndex = new List<CDtCompositionPlace>();

                // ページの復元を行う。
                for (int i = 0; i < insertPageCount; i++)
                {
                    // 挿入情報
                    CDtCompositionPlace targetIndex = new CDtCompositionPlace(
                        this.m_insertPagePositionList[i].ChapterIndex,
                        this.m_insertPagePositionList[i].PageIndex);

                    // 挿入情報リストからページを挿入する。
                    this.m_documentObject.InsertPage(targetIndex, this.m_insertPagePairList[i].PageComposition);

                    // 削除目的のページ情報を退避する
                    // Insert(0, ・)と先頭に追加していく　これで失敗時に
                    // 後から挿入したページから削除できるようになる
                    deleteTargetPageIndex.Insert(0, targetIndex);

                    // 設定オブジェクトを作成する
                    CDtPageChangeSettings tmpChangeSettings = new CDtPageChangeSettings();

                    // 変更種別を設定する。
                    tmpChangeSettings.Kind = CDtPageChangeSettings.DtKind.Add;

                    // 新しいページ番号を設定する。
                    // 挿入したページ番号の取得を行う。
                    int tmpIndex = this.m_documentObject.GetPageIndex(targetIndex);
                    // The index is read after the insertion, so it reflects pages inserted earlier
                    // in this loop. Inserting in ascending order mirrors how Undo removed them
                    // from the back. Each targetIndex was pushed to the front of
                    // deleteTargetPageIndex, so a rollback deletes the newest insertion first and
                    // the earlier positions stay valid.
                    tmpChangeSettings.NewPageIndex = tmpIndex;

                    // 古いページ番号を設定する。
                    tmpChangeSettings.OldPageIndex = -1;

                    // ページ設定オブジェクトを追加する。
                    tmpRetArgs.PageSettingsList.Add(tmpChangeSettings);
                }

                // チェンジイベント引数を退避する
                retChangeEventArgs = tmpRetArgs;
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
                    // いずれかのページの復帰に成功していたらUndo（もう一度消して）
                    if (deleteTargetPageIndex != null &&
                        0 < deleteTargetPageIndex.Count)
                    {
                        // PDFページの構成操作Undo（もう一度消して）
                        this.m_editIF.Undo();

                        // 挿入時と逆順に削除処理を行う
                        for (int i = deleteTargetPageIndex.Count, j = 0; j < i; j++)
                        {
                            // 位置情報
                            CDtCompositionPlace index = deleteTargetPageIndex[j];

                            // ページを削除する
                            this.m_documentObject.DeletePage(index);
                        }
                    }
                    else if (isSuccessedRestorePage)
                    {
                        // PDFページ構成操作編集Undo（もう一度消して）
                        this.m_editIF.Undo();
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
                // メソッド終了ログを出力する。
                CDtDefines.LOGGER.LogFunctionEnd(
                    "CDtInsertPagesUndoRedoCommand.Redo",
                    "Return = {0}",
                    retChangeEventArgs);
            }

            // Returns only on full success, with one Add entry per position in ascending position
            // order and OldPageIndex set to -1.
            return retChangeEventArgs;
        }
    }
}
