/*
 * Records a page-rotation edit so it can be undone and redone, keeping the document model in step
 * with the PDF library object that holds the rotation itself. The constructor keeps a sorted list
 * of the affected pages and the library edit object. Undo and Redo each first step the library
 * (m_editIF) and then call rotatePage for every stored page. rotatePage reads the page size the
 * library now reports and writes it, along with the page composition, into m_documentObject. If a
 * step fails, the method reverses the library step and re-syncs the pages it already updated
 * before it rethrows.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.Common.UndoRedo;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal.DocumentEdit.UndoRedo
{
    /// <summary>
    /// ページ回転のUndo/Redoコマンドクラス
    /// </summary>
    internal class CDtRotatePageUndoRedoCommand : CDtUndoRedoCommandBase
    {
        private const string LOG_CLASS_NAME = "CDtRotatePageUndoRedoCommand";

        /// <summary>回転するページの情報リスト。</summary>
        private List<CDtIndexPagePair> m_rotatePagePairList;

        /// <summary>ページ回転編集用PDFライブラリインスタンス</summary>
        private CDtPdfPageEditIF m_editIF;

        /// <summary>
        /// コンストラクタ（代入演算子を隠蔽するためにprivateにして引数なし）
        /// </summary>
        private CDtRotatePageUndoRedoCommand()
            : base(null)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_pagePairList">回転するページの情報リスト。</param>
        /// <param name="i_editIF">ページ回転編集用PDFライブラリインスタンス。</param>
        /// <param name="i_documentObject">ドキュメントオブジェクト。</param>
        /// <exception cref="System.ArgumentNullException">i_pagePairListまたはi_editIFがnull。</exception>
        internal CDtRotatePageUndoRedoCommand(IList<CDtIndexPagePair> i_pagePairList, CDtPdfPageEditIF i_editIF, IDtDocumentDataAccessObject i_documentObject)
            : base(i_documentObject)
        {
            // Start and end logging sit in try/finally, so the end entry is written even when an
            // argument check throws.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtRotatePageUndoRedoCommand.CDtRotatePageUndoRedoCommand", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_pagePairList, i_editIF, i_documentObject);

                if (null == i_pagePairList)
                {
                    throw new ArgumentNullException("i_pagePairList");
                }

                if (null == i_editIF)
                {
                    throw new ArgumentNullException("i_editIF");
                }

                // Stores the result of Clone() for each pair rather than the caller's instances,
                // then sorts them with CDtIndexPagePair.Compare so Undo and Redo walk the pages in
                // that order; an empty list is accepted and leads to no page updates.
                m_rotatePagePairList = new List<CDtIndexPagePair>();

                foreach (CDtIndexPagePair pair in i_pagePairList)
                {
                    m_rotatePagePairList.Add(pair.Clone());
                }
                m_rotatePagePairList.Sort(CDtIndexPagePair.Compare);

                m_editIF = i_editIF;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtRotatePageUndoRedoCommand.CDtRotatePageUndoRedoCommand");
            }
        }

        /// <summary>
        /// Undo時に処理を実施するメソッド
        /// </summary>
        /// <returns>変更情報(正常時)・null(失敗時)。</returns>
        /// <exception cref="CDtRestoreImpossibleException">復元不可能エラー。</exception>
        public override CDtChangeEventArgs Undo()
        {
            CDtChangeEventArgs returnInstance = null;

            // ページ回転編集の実施フラグ。Undoの時点ではfalse。
            bool isEditFixed = false;

            // Stays null until the library step succeeds; recovery uses null, empty or filled to
            // decide how much it must reverse.
            List<int> updatedIndex = null;
            
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtRotatePageUndoRedoCommand.Undo");

                var iwbEventArgs = new CDtChangeIwbEventArgs();

                // The library undo must come first, because rotatePage reads the page size from
                // m_editIF and so needs the reverted state.
                m_editIF.Undo();
                isEditFixed = true;

                // ページ情報を更新。
                var pairItemLength = m_rotatePagePairList.Count;
                updatedIndex = new List<int>();
                for (int i = 0; i < pairItemLength; i++)
                {
                    this.rotatePage(i);
                    // The index is added only after rotatePage returns, so the page that threw is
                    // not in the list.
                    updatedIndex.Add(i);
                }

                returnInstance = iwbEventArgs;
            }
            catch (OutOfMemoryException)
            {
                // Out-of-memory and already-unrecoverable errors propagate without any recovery
                // attempt.
                throw;
            }
            catch (CDtRestoreImpossibleException)
            {
                throw;
            }
            catch (Exception)
            {
                // 回復処理。
                try
                {
                    // Example with three pairs: if rotatePage(2) throws, updatedIndex is [0,1], so
                    // the library is redone and pages 0 and 1 are re-synced to it. If
                    // rotatePage(0) throws, the list is empty and only the library is redone. If
                    // m_editIF.Undo() itself throws, nothing is reversed.
                    if (null != updatedIndex && 0 < updatedIndex.Count)
                    {
                        m_editIF.Redo();
                        var foundItemLength = updatedIndex.Count;
                        for (int i = 0; i < foundItemLength; i++)
                        {
                            this.rotatePage(i);
                        }
                    }
                    else if (isEditFixed)
                    {
                        m_editIF.Redo();
                    }
                }
                catch (Exception)
                {
                    // A failure during recovery may leave the library and the model out of step,
                    // so it is reported as CDtRestoreImpossibleException instead of the original
                    // error.
                    throw new CDtRestoreImpossibleException("DDM", 999);
                }

                // Recovery succeeded, so the original exception is rethrown with its stack trace
                // and the caller sees the command as failed, with the state as it was before the
                // call.
                throw;                
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtRotatePageUndoRedoCommand.Undo", "Return = {0}", returnInstance);
            }

            // Reached only when every page was updated; returns the CDtChangeIwbEventArgs created
            // at the start.
            return returnInstance;
        }

        /// <summary>
        /// Redo時に処理を実施するメソッド
        /// </summary>
        /// <returns>変更情報(正常時)・null(失敗時)。</returns>
        /// <exception cref="CDtRestoreImpossibleException">復元不可能エラー。</exception>
        public override CDtChangeEventArgs Redo()
        {
            CDtChangeEventArgs returnInstance = null;

            // ページ回転編集の実施フラグ。Redoの時点ではfalse。
            bool isEditFixed = false;

            List<int> updatedIndex = null;
            
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtRotatePageUndoRedoCommand.Redo");

                var iwbEventArgs = new CDtChangeIwbEventArgs();

                // Mirrors Undo: the library redo is applied before the pages are re-synced, and on
                // failure the library is undone again.
                m_editIF.Redo();
                isEditFixed = true;

                // ページ情報を更新。
                var pairItemLength = m_rotatePagePairList.Count;
                updatedIndex = new List<int>();
                for (int i = 0; i < pairItemLength; i++)
                {
                    this.rotatePage(i);
                    updatedIndex.Add(i);
                }

                returnInstance = iwbEventArgs;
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
                // 回復処理。
                try
                {
                    // Same decision as in Undo, but reversing with m_editIF.Undo(): pages already
                    // updated are re-synced after the undo, and if none were, only the library
                    // step is reversed.
                    if (null != updatedIndex && 0 < updatedIndex.Count)
                    {
                        // RedoからUndoに規定の動作を戻す。
                        m_editIF.Undo();

                        var foundItemLength = updatedIndex.Count;
                        for (int i = 0; i < foundItemLength; i++)
                        {
                            this.rotatePage(i);
                        }
                    }
                    else if (isEditFixed)
                    {
                        // RedoからUndoに規定の動作を戻す。
                        m_editIF.Undo();
                    }
                }
                catch (Exception)
                {
                    // Any error while reversing the redo ends in the same unrecoverable exception
                    // as in Undo.
                    throw new CDtRestoreImpossibleException("DDM", 999);
                }
                
                throw;                
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtRotatePageUndoRedoCommand.Redo", "Return = {0}", returnInstance);
            }

            return returnInstance;
        }

        /// <summary>
        /// ページ回転情報をドキュメントデータへ戻す。
        /// </summary>
        /// <param name="i_index">m_rotatePagePairListのインデックス。</param>
        private void rotatePage(int i_index)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtRotatePageUndoRedoCommand.rotatePage", "Argument1 = {0}", i_index);

                var pairItem = m_rotatePagePairList[i_index];

                // Maps the pair's page index to a position in the document model, then fetches
                // that page's composition.
                var position = m_documentObject.GetPositionFromPageIndex(pairItem.PageIndex);
                var pageComposition = m_documentObject.GetPage(position);

                // Read after the library step, so this is the size for the rotation now in effect;
                // the composition update and the paper size change both use the same position.
                var newPageSize = m_editIF.GetPageSizeFixed(pairItem.PageIndex);

                // ページの情報を更新。
                pairItem.UpdatePageComposition(pageComposition);

                // 用紙サイズ変更。
                m_documentObject.UpdatePaperSize(position, newPageSize);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtRotatePageUndoRedoCommand.rotatePage");
            }
        }

    }
}
