/*
 * Extends CDtEditUndoRedoManager with a way to point every stacked command at a new document
 * access object. UpdateDocumentDataAccessObject walks UndoRedoItemList and forwards the object to
 * each command derived from CDtUndoRedoCommandBase. Other command types are skipped, and nothing
 * happens when the list is null.
 */
using System.Runtime.InteropServices;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.UndoRedo;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal.DocumentEdit.UndoRedo
{
    /// <summary>
    /// Undo/Redoマネージャクラス
    /// </summary>
    /// <remarks>UndoRedoリストを作成し、管理する。</remarks>
    [ComVisible(false)]
    internal class CDtUndoRedoManager : CDtEditUndoRedoManager
    {
        /// <summary>
        /// DocumentDataAccessObject更新メソッド。
        /// Undo/Redoリストにスタックされた瞬間はDocumentDataAccessObjectがnullのため。
        /// </summary>
        /// <param name="i_documentDataAccessObject">ドキュメントアクセスオブジェクト。</param>
        public void UpdateDocumentDataAccessObject(IDtDocumentDataAccessObject i_documentDataAccessObject)
        {
            if (null != this.UndoRedoItemList)
            {
                foreach (IDtEditUndoRedoCommand command in this.UndoRedoItemList)
                {
                    // The "as" cast yields null for commands outside this hierarchy, and those
                    // commands are left untouched.
                    var casted = command as CDtUndoRedoCommandBase;
                    if (null != casted)
                    {
                        casted.UpdateDocumentDataAccessObject(i_documentDataAccessObject);
                    }
                }
            }
        }
    }
}
