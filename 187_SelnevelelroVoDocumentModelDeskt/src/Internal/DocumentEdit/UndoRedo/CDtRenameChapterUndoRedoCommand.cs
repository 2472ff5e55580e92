/*
 * Changes a chapter's name as an undoable command by swapping the name held in the command with
 * the name in the document. Undo and Redo both call renameChapter, which writes the held name into
 * the chapter and keeps the name it replaced, so each call reverses the one before it. The first
 * call after construction applies the name given to the constructor. Each call returns one Update
 * notification for the chapter, and a failure after the swap repeats the swap before rethrowing.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal.DocumentEdit.UndoRedo
{
    /// <summary>
    /// チャプター名変更コマンド
    /// </summary>
    internal class CDtRenameChapterUndoRedoCommand
        : CDtUndoRedoCommandBase
    {
        #region 定数定義
        /// <summary>ログ出力クラス名</summary>
        private const string LOG_CLASS_NAME = "CDtRenameChapterUndoRedoCommand";
        #endregion

        #region フィールド
        /// <summary>
        /// 変更対象チャプターインデックス
        /// </summary>
        int m_chapterIndex;
        /// <summary>
        /// 変更後チャプター名
        /// </summary>
        string m_chapterName = string.Empty;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtRenameChapterUndoRedoCommand()
            : base(null)
        { }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_chapterIndex">変更対象チャプターインデックス</param>
        /// <param name="i_chapterName">変更後チャプター名</param>
        /// <param name="i_documentObject">ドキュメント情報</param>
        public CDtRenameChapterUndoRedoCommand(int i_chapterIndex,
                                             string i_chapterName,
                                             IDtDocumentDataAccessObject i_documentObject)
            :base(i_documentObject)
        {
            try
            {
                // ルーチン開始ログ出力
                CDtDefines.LOGGER.LogFunctionStart("CDtRenameChapterUndoRedoCommand.CDtRenameChapterUndoRedoCommand",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_chapterIndex, i_chapterName, i_documentObject);

                // 引数チェック
                if (i_chapterIndex < 0)
                {
                    // Only negative indices are rejected here; there is no upper-bound check.
                    throw new ArgumentException("i_chapterIndexの値が不正な値です", "i_chapterIndex");
                }
                // An empty name is rejected too, with the same ArgumentNullException as null.
                if (string.IsNullOrEmpty(i_chapterName))
                {
                    throw new ArgumentNullException("i_chapterName");
                }

                m_chapterIndex = i_chapterIndex;
                // This is stored as the name the next swap writes into the chapter, and
                // renameChapter overwrites it on every call.
                m_chapterName = string.Copy(i_chapterName);
            }
             finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtRenameChapterUndoRedoCommand.CDtRenameChapterUndoRedoCommand", null);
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
                CDtDefines.LOGGER.LogFunctionStart("CDtRenameChapterUndoRedoCommand.Undo", null);

                // Undo and Redo share the swap because writing back the held name is its own
                // inverse.
                return_param = renameChapter();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtRenameChapterUndoRedoCommand.Undo", "Return = {0}", return_param);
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
                CDtDefines.LOGGER.LogFunctionStart("CDtRenameChapterUndoRedoCommand.Redo", null);

                return_param = renameChapter();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtRenameChapterUndoRedoCommand.Redo", "Return = {0}", return_param);
            }
            return return_param;
        }
        #endregion

        #region 非公開メソッド
        /// <summary>
        /// チャプター名変更処理
        /// </summary>
        /// <returns>ドキュメントの変更通知情報</returns>
        private CDtChangeIwbEventArgs renameChapter()
        {
            CDtChangeIwbEventArgs return_param = null;
            string srcChapterName = string.Empty;
            bool isEnableInsert = false;
            try
            {
                // チャプター名変更
                CDtChapterComposition chapter = m_documentObject.GetChapter(m_chapterIndex);
                // For a chapter named A and a held name B, the chapter becomes B. The held name
                // then becomes A, so the next call restores A.
                srcChapterName = string.Copy(chapter.Name);
                chapter.Name = string.Copy(m_chapterName);
                // From here the chapter name has changed, so the revert has something to restore.
                isEnableInsert = true;

                // 変更前の名前をキャッシュ
                m_chapterName = string.Copy(srcChapterName);

                // アンドゥ・リドゥ完了通知イベント引数生成
                return_param = new CDtChangeIwbEventArgs();
                return_param.ChapterSettingsList = new List<CDtChapterChangeSettings>();
                CDtChapterChangeSettings tmpChapChangeSettings = new CDtChapterChangeSettings();
                // The entry uses equal old and new indices, since only the name changes and the
                // chapter stays in place.
                tmpChapChangeSettings.Kind = CDtChapterChangeSettings.DtKind.Update;
                tmpChapChangeSettings.OldChapterIndex = m_chapterIndex;
                tmpChapChangeSettings.NewChapterIndex = m_chapterIndex;
                return_param.ChapterSettingsList.Add(tmpChapChangeSettings);
            }
            catch (OutOfMemoryException)
            {
                // Out-of-memory is passed on with no revert.
                throw;
            }
            catch (CDtRestoreImpossibleException ex)
            {
                // A failed revert from a deeper call is passed on unchanged.
                throw;
            }
            catch (Exception ex)
            {
                try
                {
                    // チャプター構成情報を戻す
                    if (isEnableInsert)
                    {
                        // Repeating the swap reverses a completed one: the chapter gets its
                        // earlier name back, and the held name is again the one to apply next.
                        CDtChapterComposition chapter = m_documentObject.GetChapter(m_chapterIndex);
                        srcChapterName = string.Copy(chapter.Name);
                        chapter.Name = string.Copy(m_chapterName);
                        m_chapterName = string.Copy(srcChapterName);
                    }
                }
                catch (Exception ex2)
                {
                    // If restoring the name fails, this exception replaces the original one.
                    throw new CDtRestoreImpossibleException("DDM", 
                                                            999);
                }
                // After restoring, the original exception is rethrown.
                throw;
            }
            return return_param;
        }
        #endregion

    }
}
