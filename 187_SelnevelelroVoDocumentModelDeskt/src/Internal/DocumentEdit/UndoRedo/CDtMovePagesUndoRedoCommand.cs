/*
 * Records a move of pages between composition places as an undoable command and replays it in
 * either direction on the document data access object, calling the PDF page edit interface first
 * on every call. The constructor keeps sorted clones of the source and destination places, and
 * Undo and Redo both run execute with the two lists in opposite order. execute removes the pages
 * at the from-places, reinserts cached copies at the to-places and returns one Move notification
 * per page with its document-wide index before and after. On most failures it reverts its changes
 * and rethrows, raising CDtRestoreImpossibleException if the revert fails.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.PDFModel;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal.DocumentEdit.UndoRedo
{
    /// <summary>
    /// スロット並び替えコマンド
    /// </summary>
    internal class CDtMovePagesUndoRedoCommand
        : CDtUndoRedoCommandBase
    {
        #region 定数定義
        /// <summary>ログ出力クラス名</summary>
        private const string LOG_CLASS_NAME = "CDtMovePagesUndoRedoCommand";
        #endregion

        #region フィールド
        /// <summary>
        /// アンドゥ・リドゥ時のページポジションで使用するページ配置リスト(移動元)
        /// </summary>
        List<CDtCompositionPlace> m_sourcePagePositionList;
        /// <summary>
        /// アンドゥ・リドゥ時のページポジションで使用するページ配置リスト(移動先)
        /// </summary>
        List<CDtCompositionPlace> m_destinationPagePositionList;
        /// <summary>
        /// 編集インターフェース
        /// </summary>
        CDtPdfPageEditIF m_editIF;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtMovePagesUndoRedoCommand()
            : base(null)
        { }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_sourcePageCompositionPlaceList">アンドゥ・リドゥ時のページポジションで使用するページ配置リスト(移動元)</param>
        /// <param name="i_destPageCompositionPlaceList">アンドゥ・リドゥ時のページポジションで使用するページ配置リスト(移動先)</param>
        /// <param name="i_editIF">PDFページ編集I/F</param>
        /// <param name="i_documentObject">ドキュメント情報</param>
        internal CDtMovePagesUndoRedoCommand(List<CDtCompositionPlace> i_sourcePageCompositionPlaceList,
                                             List<CDtCompositionPlace> i_destPageCompositionPlaceList,
                                             CDtPdfPageEditIF i_editIF,
                                             IDtDocumentDataAccessObject i_documentObject)
            :base(i_documentObject)
        {
            try
            {
                // ルーチン開始ログ出力
                CDtDefines.LOGGER.LogFunctionStart("CDtMovePagesUndoRedoCommand.CDtMovePagesUndoRedoCommand",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    i_sourcePageCompositionPlaceList, i_destPageCompositionPlaceList, i_editIF, i_documentObject);

                // 引数チェック
                if (i_sourcePageCompositionPlaceList == null)
                {
                    throw new ArgumentNullException("i_sourcePageCompositionPlaceList");
                }
                if (i_destPageCompositionPlaceList == null)
                {
                    throw new ArgumentNullException("i_destPageCompositionPlaceList");
                }
                if (i_editIF == null)
                {
                    throw new ArgumentNullException("i_editIF");
                }

                // 配置リストをコピー
                m_sourcePagePositionList = new List<CDtCompositionPlace>();
                // Each place is cloned so changes to the caller's objects do not reach this
                // command. Both lists are then sorted with the default ordering of
                // CDtCompositionPlace. execute deletes from the end and inserts from the start of
                // these sorted lists and pairs the i-th source with the i-th destination, so both
                // lists need the same count.
                foreach (CDtCompositionPlace p in i_sourcePageCompositionPlaceList)
                {
                    m_sourcePagePositionList.Add(p.Clone());
                }
                // 配置リストを並び替え
                m_sourcePagePositionList.Sort();

                // 配置リストをコピー
                m_destinationPagePositionList = new List<CDtCompositionPlace>();
                foreach (CDtCompositionPlace p in i_destPageCompositionPlaceList)
                {
                    m_destinationPagePositionList.Add(p.Clone());
                }
                // 配置リストを並び替え
                m_destinationPagePositionList.Sort();
                m_editIF = i_editIF;
            }
             finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtMovePagesUndoRedoCommand.CDtMovePagesUndoRedoCommand", null);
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
                CDtDefines.LOGGER.LogFunctionStart("CDtMovePagesUndoRedoCommand.Undo", null);

                // Undo treats the destination places as the from-list, moving the pages back to
                // their source places.
                return_param = execute(true, m_destinationPagePositionList, m_sourcePagePositionList);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtMovePagesUndoRedoCommand.Undo", "Return = {0}", return_param);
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
                CDtDefines.LOGGER.LogFunctionStart("CDtMovePagesUndoRedoCommand.Redo", null);

                // Redo moves the pages at the source places to the destination places.
                return_param = execute(false, m_sourcePagePositionList, m_destinationPagePositionList);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtMovePagesUndoRedoCommand.Redo", "Return = {0}", return_param);
            }
            return return_param;
        }
        #endregion

        #region 非公開メソッド
        /// <summary>
        /// アンドゥ・リドゥ実行処理
        /// </summary>
        /// <param name="i_undo">アンドゥフラグ</param>
        /// <param name="i_oldPagePositionList">(移動元)ページ位置リスト</param>
        /// <param name="i_newPagePositionList">(至)ページ位置リスト</param>
        /// <returns>ドキュメントの変更通知情報</returns>
        private CDtChangeEventArgs execute(bool i_undo,
                                           IList<CDtCompositionPlace> i_oldPagePositionList,
                                           IList<CDtCompositionPlace> i_newPagePositionList)
        {
            CDtChangeEventArgs return_param = null;
            // These are kept outside the try block for the revert: the flag marks a completed PDF
            // step, the cache holds removed pages, and i counts the pages reinserted.
            bool isEnablePdfPageUndoRedo = false;
            List<CDtPageComposition> cachedPageList = null;
            int i = 0;
            try
            {
                // ルーチン開始ログ出力
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtMovePagesUndoRedoCommand.execute",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", 
                    i_undo, i_oldPagePositionList, i_newPagePositionList);

                // PDFページのアンドゥ／リドゥ
                if (i_undo)
                {
                    // Unlike the chapter move, the PDF step runs on every call, before the page
                    // structure is touched.
                    m_editIF.Undo();
                }
                else
                {
                    m_editIF.Redo();
                }
                // This is set only after the call returns, so a failed PDF call is not reversed.
                isEnablePdfPageUndoRedo = true;

                // ページ構成の情報をキャッシュ
                cachedPageList = new List<CDtPageComposition>();
                List<int> oldPageIndexList = new List<int>();
                // The sorted places are walked from the end, so each page is read and deleted
                // after those later in the list. This keeps earlier places pointing at the same
                // pages, as long as the ordering of CDtCompositionPlace follows position in the
                // document. Prepending leaves the cache and the index list in sorted order.
                for (int oldPageIndex = i_oldPagePositionList.Count - 1; 0 <= oldPageIndex; oldPageIndex--)
                {
                    CDtCompositionPlace pagePlace = i_oldPagePositionList[oldPageIndex];
                    CDtPageComposition page = m_documentObject.GetPage(pagePlace);
                    // The document-wide index is read before the deletion, so it records where the
                    // page stood before the move.
                    oldPageIndexList.Insert(0, m_documentObject.GetPageIndex(pagePlace));
                    m_documentObject.DeletePage(pagePlace);
                    cachedPageList.Insert(0, page.Copy());
                }

                // ページコンポジション挿入
                List<int> newPageIndexList = new List<int>();
                // Pages are inserted in ascending order of destination place, pairing cache entry
                // i with destination i. The bound comes from the to-list while the cache filled
                // from the from-list is indexed, so the counts must match.
                for (i = 0; i < i_newPagePositionList.Count; i++)
                {
                    CDtCompositionPlace pagePlace = i_newPagePositionList[i];
                    m_documentObject.InsertPage(pagePlace, cachedPageList[i]);
                    // This is read right after insertion, giving the page's document-wide index at
                    // its new place.
                    newPageIndexList.Add(m_documentObject.GetPageIndex(pagePlace));
                }

                // アンドゥ・リドゥ完了通知イベント引数生成
                CDtChangeIwbEventArgs tmpReturnParam = new CDtChangeIwbEventArgs();
                // Only page notifications are set; this command adds no chapter entries.
                tmpReturnParam.PageSettingsList = new List<CDtPageChangeSettings>();
                for (int j = 0; j < oldPageIndexList.Count; j++)
                {
                    CDtPageChangeSettings tmpPageChangeSettings = new CDtPageChangeSettings();
                    tmpPageChangeSettings.Kind = CDtPageChangeSettings.DtKind.Move;
                    // The j-th index recorded before the move is paired with the j-th recorded
                    // after it. Both refer to the same page because the cache keeps the removal
                    // order.
                    tmpPageChangeSettings.OldPageIndex = oldPageIndexList[j];
                    tmpPageChangeSettings.NewPageIndex = newPageIndexList[j];
                    tmpReturnParam.PageSettingsList.Add(tmpPageChangeSettings);
                }
                return_param = tmpReturnParam;
            }
            catch (OutOfMemoryException)
            {
                // Out-of-memory is passed on with no attempt to revert.
                throw;
            }
            catch (CDtRestoreImpossibleException ex)
            {
                // A failed revert from a deeper call is passed on without a second revert.
                throw;
            }
            catch (Exception ex)
            {
                try
                {
                    // ページ構成情報削除
                    for (int newPageIndex = i - 1; 0 <= newPageIndex; newPageIndex--)
                    {
                        // i pages were reinserted before the failure, or 0 if it came during
                        // removal. They are deleted from the last one back.
                        m_documentObject.DeletePage(i_newPagePositionList[newPageIndex]);
                    }

                    // ページ構成情報挿入
                    if (cachedPageList != null)
                    {
                        // The cache holds pages removed from the end of the from-list, so the
                        // offset lines its first entry up with the matching place. With five
                        // from-places and a failure after two removals, the offset is 3 and the
                        // pages go back at entries 3 and 4 of the list.
                        int offset = i_oldPagePositionList.Count - cachedPageList.Count;
                        for (int pageIndex = 0; pageIndex < cachedPageList.Count; pageIndex++)
                        {
                            m_documentObject.InsertPage(i_oldPagePositionList[offset + pageIndex], cachedPageList[pageIndex]);
                        }
                    }

                    // PDFページのアンドゥ／リドゥを戻す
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
                    // A failed revert may leave the document partly changed, and that is reported
                    // with this exception instead of the original one.
                    throw new CDtRestoreImpossibleException("DDM",
                                                            999);
                }

                // After a successful revert, the original exception is rethrown unchanged.
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtMovePagesUndoRedoCommand.execute", 
                                                      "Return = {0}", return_param);
            }
            return return_param;
        }
        #endregion
    }
}
