/*
 * Wraps a reversal of the page order of a CDtAccessPDF as an undoable command. Undo and Redo both
 * call reversalPages, since reversing the order twice gives back the original order. Each run
 * reports every page as a Move to its mirrored index. A failure after the reversal reverses the
 * pages again before the exception is passed on.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.UndoRedo;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;

namespace Selnevel.elroVo.DocumentModel.PDFModel.AccessPDF.PDFUndoRedo
{
    /// <summary>
    /// 逆順化のページ編集のUNDO・REDOコマンドを管理するクラス
    /// </summary>
    internal class CDtReversalPDFUndoRedoCommand : IDtEditUndoRedoCommand
    {

        #region メンバ変数

        /// <summary>
        /// PDFへのアクセスモデル
        /// </summary>
        private CDtAccessPDF m_accessPDF;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ（隠蔽）
        /// </summary>
        private CDtReversalPDFUndoRedoCommand()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_accessPDF">PDFへのアクセスモデル</param>
        internal CDtReversalPDFUndoRedoCommand(CDtAccessPDF i_accessPDF)
        {
            // The access model is required. The command keeps no other state, so one instance can
            // be undone and redone any number of times.
            if (null == i_accessPDF)
            {
                throw new ArgumentNullException("i_accessPDF");
            }

            m_accessPDF = i_accessPDF;

        }

        #endregion

        #region IDtEditUndoRedoCommand メンバ

        /// <summary>
        /// Undoを実行する
        /// </summary>
        /// <returns>変更通知クラス</returns>
        public CDtChangeEventArgs Undo()
        {
            return this.reversalPages();
        }

        /// <summary>
        /// Redoを実行する
        /// </summary>
        /// <returns>変更通知クラス</returns>
        public CDtChangeEventArgs Redo()
        {
            return this.reversalPages();
        }

        /// <summary>
        /// 逆順化を行う
        /// </summary>
        /// <returns>変更通知クラス</returns>
        private CDtChangeEventArgs reversalPages()
        {
            CDtChangeEventArgs result = null;

            bool isReversalComplete = false;

            try
            {
                // 逆順化を行う
                m_accessPDF.ReversalPages();
                // Set right after the reversal so the catch block knows whether the document was
                // changed and must be reversed back.
                isReversalComplete = true;
                result = new CDtChangeEventArgs();
                result.PageSettingsList = new List<CDtPageChangeSettings>();
                // The count is read once the reversal is done. Example with 4 pages: the entries
                // are 0→3, 1→2, 2→1 and 3→0, so each index is moved both from and to.
                int count = this.m_accessPDF.GetPageCount();

                // ページの逆順化情報リスト
                for(int idx = 0; idx < count; ++idx)
                {
                    CDtPageChangeSettings changedPageInfo = new CDtPageChangeSettings()
                    {
                        Kind = CDtPageChangeSettings.DtKind.Move,
                        NewPageIndex = count - 1 - idx,
                        OldPageIndex = idx
                    };
                    result.PageSettingsList.Add(changedPageInfo);
                }

            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception)
            {
                try
                {
                    // If ReversalPages itself threw, nothing is reversed here. If a later step
                    // failed, a second reversal restores the order before the original exception
                    // is rethrown, and a failing restore becomes CDtRestoreImpossibleException.
                    if (isReversalComplete)
                    {
                        // 同じ逆順化をを行って元に戻す
                        m_accessPDF.ReversalPages();
                    }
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
                    throw new CDtRestoreImpossibleException("DPM", 999);
                }
                throw;
            }

            return result;
        }

        #endregion

    }

}
