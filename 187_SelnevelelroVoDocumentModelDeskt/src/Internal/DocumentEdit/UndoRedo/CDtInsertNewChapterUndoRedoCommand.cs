/*
 * Undoes and redoes the creation of a new chapter at a fixed index, touching only the document
 * model. Undo saves a copy of the chapter's composition and deletes the chapter. Redo inserts that
 * saved composition at the same index, so it depends on an earlier Undo having filled
 * m_newChapterComposition. Each method reports a single chapter Delete or Add change. If a failure
 * comes after the document step, that step is reversed and the failure rethrown, or
 * CDtRestoreImpossibleException is thrown when the reversal fails.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal.DocumentEdit.UndoRedo
{
    /// <summary>
    /// 新規章挿入アンドゥ・リドゥコマンドクラスです。
    /// </summary>
    internal class CDtInsertNewChapterUndoRedoCommand : CDtUndoRedoCommandBase
    {
        /// <summary>
        /// ログ出力用クラス名です。
        /// </summary>
        private new const String LOG_CLASS_NAME = "CDtCreateNewChapterUndoRedoCommand";

        /// <summary>
        /// 挿入先の章のインデックス
        /// </summary>
        private Int32 m_chapterIndex;
        /// <summary>
        /// 挿入する章の構成情報
        /// </summary>
        private CDtChapterComposition m_newChapterComposition;

        /// <summary>
        /// Constructor.
        /// </summary>
        private CDtInsertNewChapterUndoRedoCommand()
            : base(null)
        {
            // Noop.
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="i_chapterIndex">挿入先の章のインデックス</param>
        /// <param name="i_documentObject">対象となるドキュメントのデータアクセスオブジェクト</param>
        public CDtInsertNewChapterUndoRedoCommand(
            Int32 i_chapterIndex,
            IDtDocumentDataAccessObject i_documentObject)
            : base(i_documentObject)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CDtCreateNewChapterUndoRedoCommand", "Argument1 = {0} : Argument2 = {1}", i_chapterIndex, i_documentObject);

                // Negative indexes are refused, and no upper bound is checked here.
                if (i_chapterIndex < 0)
                {
                    throw new ArgumentException("i_chapterIndexの値が不正な値です", "i_chapterIndex");
                }

                // Only the index is kept; the chapter's composition is first captured by Undo.
                m_chapterIndex = i_chapterIndex;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CDtCreateNewChapterUndoRedoCommand", null);
            }
        }

        /// <summary>
        /// アンドゥを行います。
        /// </summary>
        /// <returns>変更内容イベントパラメータ</returns>
        public override CDtChangeEventArgs Undo()
        {
            CDtChangeEventArgs returnValue = null;

            Boolean canRestore = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".Undo", null);

                // 戻すための構成情報を取得、保持する。
                m_newChapterComposition = m_documentObject.GetChapter(m_chapterIndex).Copy();
                // 新規章を削除する。
                m_documentObject.DeleteChapter(m_chapterIndex);
                // Set only after the deletion succeeded, so recovery reinserts the chapter only
                // when it really was removed.
                canRestore = true;

                CDtChangeIwbEventArgs eventArgs = new CDtChangeIwbEventArgs();
                eventArgs.ChapterSettingsList = new List<CDtChapterChangeSettings>();

                // 反映したので、章情報に格納
                CDtChapterChangeSettings settings = new CDtChapterChangeSettings();
                settings.Kind = CDtChapterChangeSettings.DtKind.Delete;
                // The chapter is reported by its old index, with -1 as the new one.
                settings.OldChapterIndex = m_chapterIndex;
                settings.NewChapterIndex = -1;
                eventArgs.ChapterSettingsList.Add(settings);

                returnValue = eventArgs;
            }
            catch (System.OutOfMemoryException)
            {
                throw;
            }
            catch (CDtRestoreImpossibleException)
            {
                throw;
            }
            catch (Exception)
            {
                try
                {
                    // 復元（自ドキュメントのみ）
                    if (canRestore)
                    {
                        // Reinserts the copy taken just before the delete.
                        m_documentObject.InsertChapter(m_chapterIndex, m_newChapterComposition);
                    }
                }
                catch (Exception)
                {
                    // リストアも失敗の場合は戻せない旨を通知。
                    throw new CDtRestoreImpossibleException("DDM", 999);
                }
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".Undo", "Return = {0}", returnValue);
            }

            return returnValue;
        }

        /// <summary>
        /// リドゥを行います。
        /// </summary>
        /// <returns>変更内容イベントパラメータ</returns>
        public override CDtChangeEventArgs Redo()
        {
            CDtChangeEventArgs returnValue = null;

            Boolean canRestore = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".Redo", null);

                // 新規章を挿入する。
                m_documentObject.InsertChapter(m_chapterIndex, m_newChapterComposition);
                // Set only after the insertion succeeded, so recovery deletes only a chapter that
                // is really present.
                canRestore = true;

                // 変更内容を格納
                CDtChangeIwbEventArgs eventArgs = new CDtChangeIwbEventArgs();
                eventArgs.ChapterSettingsList = new List<CDtChapterChangeSettings>();

                // 新規章をマーキングとして章情報に格納
                CDtChapterChangeSettings settings = new CDtChapterChangeSettings();
                settings.Kind = CDtChapterChangeSettings.DtKind.Add;
                settings.OldChapterIndex = -1;
                // The added chapter is reported by its new index, with -1 as the old one.
                settings.NewChapterIndex = m_chapterIndex;
                eventArgs.ChapterSettingsList.Add(settings);

                returnValue = eventArgs;
            }
            catch (System.OutOfMemoryException)
            {
                throw;
            }
            catch (CDtRestoreImpossibleException)
            {
                throw;
            }
            catch (Exception)
            {
                try
                {
                    // 挿入済みの場合は、新規章を削除して元に戻す。
                    if (canRestore)
                    {
                        // Removes the chapter this Redo just inserted, returning the document to
                        // its state before the call.
                        m_documentObject.DeleteChapter(m_chapterIndex);
                    }
                }
                catch (Exception)
                {
                    // リストアも失敗の場合は戻せない旨を通知。
                    throw new CDtRestoreImpossibleException("DDM", 999);
                }
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".Redo", "Return = {0}", returnValue);
            }

            return returnValue;
        }
    }
}
