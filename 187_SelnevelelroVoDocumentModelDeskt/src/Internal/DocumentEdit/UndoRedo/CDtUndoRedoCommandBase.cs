/*
 * Base for undo/redo commands that holds the document access object the concrete commands edit.
 * The protected constructor rejects null. UpdateDocumentDataAccessObject can replace that
 * reference later without any check, which lets the manager attach the document after commands are
 * already stacked. Undo and Redo are left to subclasses, which return change information.
 */
using System;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.UndoRedo;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal.DocumentEdit.UndoRedo
{
    /// <summary>
    /// Undo/Redoコマンド抽象クラス
    /// </summary>
    internal abstract class CDtUndoRedoCommandBase : IDtEditUndoRedoCommand
    {
        /// <summary>ドキュメントオブジェクト</summary>
        protected IDtDocumentDataAccessObject m_documentObject;
        
        /// <summary>
        /// コンストラクタ（代入演算子を隠到するためにprivateにして引数なしは使用させない）
        /// </summary>
        private CDtUndoRedoCommandBase()
        {
            // 何もしない
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_documentObject">ドキュメントオブジェクト</param>
        /// <exception cref="System.ArgumentNullException">i_documentObjectがnull</exception>
        protected CDtUndoRedoCommandBase(IDtDocumentDataAccessObject i_documentObject)
        {
            // Fails early with ArgumentNullException, so a subclass built through this constructor
            // starts with a document object set.
            if (null == i_documentObject)
            {
                throw new ArgumentNullException("i_documentObject");
            }

            m_documentObject = i_documentObject;
        }

        /// <summary>
        /// Undo時に処理を実施するメソッド
        /// </summary>
        /// <returns>変更情報(正常時)・null(失敗時)</returns>
        /// <exception cref="CDtRestoreImpossibleException">復元不可能エラー</exception>
        public abstract CDtChangeEventArgs Undo();

        /// <summary>
        /// Redo時に処理を実施するメソッド
        /// </summary>
        /// <returns>変更情報(正常時)・null(失敗時)</returns>
        /// <exception cref="CDtRestoreImpossibleException">復元不可能エラー</exception>
        public abstract CDtChangeEventArgs Redo();

        /// <summary>
        /// DocumentDataAccessObject更新メソッド。
        /// Undo/Redoリストにスタックされた瞬間はDocumentDataAccessObjectがnullのため。
        /// </summary>
        /// <param name="i_documentDataAccessObject">ドキュメントアクセスオブジェクト。</param>
        public void UpdateDocumentDataAccessObject(IDtDocumentDataAccessObject i_documentDataAccessObject)
        {
            // Overwrites the reference for all later Undo and Redo calls on this command; the
            // value is used as given.
            m_documentObject = i_documentDataAccessObject;
        }
    }
}
