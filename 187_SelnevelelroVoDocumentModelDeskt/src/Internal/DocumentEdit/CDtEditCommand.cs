/*
 * Runs document edits as command objects and puts the document back when an edit fails. Each
 * command nested here holds its arguments from construction and, in Execute, passes them to one
 * CDtDocumentEditor method. ExecuteEditWithResolveConflict runs a command, then resolves
 * print-setting conflicts through the binder accessor and increments history. ExecuteEditOnly does
 * the edit alone. Both open a cache on the optional change-event controller before editing and
 * return a result set built from its ChangeEventArgs. On failure they reset that cache, roll back,
 * and rethrow; if restoring itself fails, the caller gets CDtRestoreImpossibleException carrying
 * the command's ErrorMessage.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using System.Threading;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal.DocumentEdit
{
    /// <summary>
    /// Holds only the two static runners and the nested command types; the protected constructor
    /// means it is never created directly.
    /// </summary>
    internal abstract class CDtEditCommand
    {
        private const string LOG_CLASS_NAME = "CDtEditCommand";

        /// <summary>
        /// Order on success is: begin cache, run the command, resolve and apply conflicts,
        /// increment history, then record a CanVariablePrint change. The command, binder accessor
        /// and editor are required; the controller may be null, and then the returned result set is
        /// the empty default.
        /// </summary>
        internal static CDtChangeIwbResultSet ExecuteEditWithResolveConflict(
            CDtEditCommand.CDtEditCommonCommand i_command,
            CDtBinderAccessor i_binderAccessor,
            CDtDocumentEditor i_documentEditor,
            CDtChangeEventArgsController i_changeEventArgsController)
        {
            // Stays the default instance unless a controller is given.
            CDtChangeIwbResultSet changeIwbResultSet = new CDtChangeIwbResultSet();
            // These three flags record how far the edit got, so the catch block undoes only the
            // steps that actually finished.
            bool isEdited = false;
            bool isResolveConflict = false;
            bool isBeginCacheBySelf = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                        "CDtEditCommand.ExecuteEditWithResolveConflict", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                        "CDtEditCommonCommand", "CDtBinderAccessor", "CDtDocumentEditor", "CDtChangeEventArgsController");
                if (i_command == null)
                {
                    throw new ArgumentNullException("i_command");
                }
                if (i_binderAccessor == null)
                {
                    throw new ArgumentNullException("i_binderAccessor");
                }
                if (i_documentEditor == null)
                {
                    throw new ArgumentNullException("i_documentEditor");
                }

                // The cache is opened before any change so events raised by the edit are
                // collected; the flag makes the finally block close only a cache this method
                // opened.
                if (i_changeEventArgsController != null)
                {
                    i_changeEventArgsController.BeginCache();
                    isBeginCacheBySelf = true;
                }

                // Read before the edit so the value after conflict resolution can be compared
                // against it.
                bool oldCanVariablePrint = i_binderAccessor.CanVariablePrint();

                i_command.Execute(i_documentEditor);
                // Set only after Execute returns, so a command that throws part-way does not
                // trigger RollbackEdit.
                isEdited = true;

                // Resolve first, then apply the result; the flag is set only once both calls
                // succeed.
                i_binderAccessor.ResolveConflictAllSettings();
                i_binderAccessor.ApplyConflictResolutionResult();
                isResolveConflict = true;

                // Incremented once per successful edit, after conflicts are settled.
                i_binderAccessor.IncrementHistory();

                bool changeCanVariablePrint = i_binderAccessor.CanVariablePrint();

                // Written only when the value flipped. For example, true before and false after
                // sets CanVariablePrint to false; true both times leaves the event args untouched.
                if (i_changeEventArgsController != null && oldCanVariablePrint != changeCanVariablePrint)
                {
                    i_changeEventArgsController.ChangeEventArgs.CanVariablePrint = changeCanVariablePrint;
                }

                if (i_changeEventArgsController != null)
                {
                    // Built while the cache is still open, because EndCache runs later in the
                    // finally block.
                    changeIwbResultSet = new CDtChangeIwbResultSet(i_changeEventArgsController.ChangeEventArgs);
                }

            }
            catch (OutOfMemoryException)
            {
                // Out-of-memory errors skip the restore steps and go straight to the caller.
                throw;
            }
            catch (CDtRestoreImpossibleException)
            {
                // Already means restoring failed, so it is passed on without a second restore
                // attempt.
                throw;
            }
            catch (Exception ex)
            {
                // A cancelled command is logged as information; any other failure is logged as an
                // error. Both then follow the same restore path.
                CDtCommandCanceledException commandCanceledException = ex as CDtCommandCanceledException;
                if (commandCanceledException != null)
                {
                    CDtDefines.LOGGER.LogInformation("CDtCommandCanceledException:{0}", commandCanceledException.Message);
                }
                else
                {
                    CDtDefines.LOGGER.LogErrorException(ex);
                }

                // Any exception in this restore sequence is turned into
                // CDtRestoreImpossibleException below, replacing the original error.
                try
                {
                    if (i_changeEventArgsController != null)
                    {
                        // Drops events gathered during the failed edit, then reopens the cache so
                        // events from the restore are collected; setting the flag makes the
                        // finally block close it.
                        i_changeEventArgsController.Reset();
                        i_changeEventArgsController.BeginCache();
                        isBeginCacheBySelf = true;
                    }
                    // When conflict resolution had not finished, pending print-setting changes are
                    // cancelled instead of kept.
                    if (!isResolveConflict)
                    {
                        i_binderAccessor.CancelAllPrintSettings();
                    }
                    if (isEdited)
                    {
                        // Undoes the document change only if Execute completed.
                        i_documentEditor.RollbackEdit();
                    }
                    // After rollback, conflicts are resolved again so settings match the restored
                    // document.
                    if (isResolveConflict)
                    {
                        i_binderAccessor.ResolveConflictAllSettings();
                        i_binderAccessor.ApplyConflictResolutionResult();
                    }
                    // History is advanced on the restore path too, as it is on success.
                    i_binderAccessor.IncrementHistory();
                }
                catch (System.Exception)
                {
                    // The command's ErrorMessage travels with this exception to the caller.
                    throw new CDtRestoreImpossibleException(i_command.ErrorMessage, "DDM", 999);
                }
                // Rethrows the original exception with its stack trace intact once the restore has
                // succeeded.
                throw;
            }
            finally
            {
                // Runs on success and failure alike; when argument checks fail before BeginCache,
                // the flag is false and nothing is closed.
                if (i_changeEventArgsController != null)
                {
                    if (isBeginCacheBySelf)
                    {
                        i_changeEventArgsController.EndCache();
                    }
                }
                CDtDefines.LOGGER.LogFunctionEnd(
                        "CDtEditCommand.ExecuteEditWithResolveConflict", "Return = {0}",
                        "CDtChangeIwbResultSet");
            }

            // Reached only on success; every failure path leaves by throwing.
            return changeIwbResultSet;
        }

        /// <summary>
        /// Same flow without a binder accessor: no conflict resolution, no CanVariablePrint
        /// tracking and no history increment. Here EndCache is called inside the try on success and
        /// inside the catch on failure, not in a finally block. The command and editor are
        /// required; the controller may be null.
        /// </summary>
        internal static CDtChangeIwbResultSet ExecuteEditOnly(
            CDtEditCommand.CDtEditCommonCommand i_command,
            CDtDocumentEditor i_documentEditor,
            CDtChangeEventArgsController i_changeEventArgsController)
        {
            // Returned unchanged when no controller is given.
            CDtChangeIwbResultSet changeIwbResultSet = new CDtChangeIwbResultSet();
            bool isEdited = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                        "CDtEditCommand.ExecuteEditOnly", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                        "CDtEditCommonCommand", "CDtDocumentEditor", "CDtChangeEventArgsController");
                if (i_command == null)
                {
                    throw new ArgumentNullException("i_command");
                }
                if (i_documentEditor == null)
                {
                    throw new ArgumentNullException("i_documentEditor");
                }

                // No ownership flag here; the cache is opened whenever a controller is present.
                if (i_changeEventArgsController != null)
                {
                    i_changeEventArgsController.BeginCache();
                }

                i_command.Execute(i_documentEditor);
                // As in the other runner, set only after Execute returns, so rollback covers only
                // a completed edit.
                isEdited = true;

                if (i_changeEventArgsController != null)
                {
                    // Taken before EndCache so the result reflects the cached events.
                    changeIwbResultSet = new CDtChangeIwbResultSet(i_changeEventArgsController.ChangeEventArgs);
                }

                if (i_changeEventArgsController != null)
                {
                    i_changeEventArgsController.EndCache();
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
            catch (Exception ex)
            {
                // Unlike the other runner, every failure is logged as an error, including
                // cancellation.
                CDtDefines.LOGGER.LogErrorException(ex);

                try
                {
                    if (i_changeEventArgsController != null)
                    {
                        // Discards events from the failed edit. The cache is not reopened here, so
                        // events from the rollback are not gathered the way the other runner
                        // gathers them.
                        i_changeEventArgsController.Reset();
                    }
                    if (isEdited)
                    {
                        i_documentEditor.RollbackEdit();
                    }
                    if (i_changeEventArgsController != null)
                    {
                        // Closes the cache opened before the edit, since this method has no
                        // finally block that does it.
                        i_changeEventArgsController.EndCache();
                    }
                }
                catch (System.Exception)
                {
                    // A failure while restoring replaces the original exception with this one,
                    // carrying the command's message.
                    throw new CDtRestoreImpossibleException(i_command.ErrorMessage, "DDM", 999);
                }
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                        "CDtEditCommand.ExecuteEditOnly", "Return = {0}",
                        "CDtChangeIwbResultSet");
            }

            return changeIwbResultSet;
        }

        protected CDtEditCommand()
        {
        }

        /// <summary>
        /// Base for every command: a subclass sets _errorMessage in its constructor and implements
        /// Execute as one call on the editor. The runners read ErrorMessage only when restoring
        /// fails.
        /// </summary>
        internal abstract class CDtEditCommonCommand
        {
            internal abstract void Execute(CDtDocumentEditor i_documentEditor);

            internal String ErrorMessage
            {
                get
                {
                    return _errorMessage;
                }
            }

            /// <summary>
            /// Empty until a subclass constructor sets it.
            /// </summary>
            protected String _errorMessage = String.Empty;

            protected CDtEditCommonCommand()
            {
            }
        }

        /// <summary>
        /// Deletes the pages at the given indexes. The index list is copied into a new List, so
        /// later changes to the caller's list do not affect Execute.
        /// </summary>
        internal class CDtDeletePagesCommand : CDtEditCommand.CDtEditCommonCommand
        {
            private IList<int> m_deletePageIndexList;

            internal CDtDeletePagesCommand(IList<int> i_deletePageIndexList)
            {
                // This message becomes the CDtRestoreImpossibleException text if restoring after a
                // failed delete also fails.
                _errorMessage = "ページ削除に失敗しました.";
                m_deletePageIndexList = new List<int>(i_deletePageIndexList);
            }

            internal override void Execute(CDtDocumentEditor i_documentEditor)
            {
                i_documentEditor.DeletePages(m_deletePageIndexList);
            }
        }

        /// <summary>
        /// Rotates the listed pages by the stored angle, using its own copy of the index list.
        /// </summary>
        internal class CDtRotatePagesCommand : CDtEditCommand.CDtEditCommonCommand
        {
            private IList<int> m_rotatePageIndexList;
            private DtRotateAngle m_rotateAngle;

            internal CDtRotatePagesCommand(IList<int> i_rotatePageIndexList, DtRotateAngle i_rotateAngle)
            {
                _errorMessage = "ページ回転に失敗しました.";
                m_rotatePageIndexList = new List<int>(i_rotatePageIndexList);
                m_rotateAngle = i_rotateAngle;
            }

            internal override void Execute(CDtDocumentEditor i_documentEditor)
            {
                i_documentEditor.RotatePages(m_rotatePageIndexList, m_rotateAngle);
            }
        }

        /// <summary>
        /// Moves the listed pages to the target position. The list is copied, and the position is
        /// kept as the result of its Clone().
        /// </summary>
        internal class CDtMovePagesCommand : CDtEditCommand.CDtEditCommonCommand
        {
            private IList<int> m_sourcePageIndexList;
            private CDtCompositionPlace m_toPagePosition;

            internal CDtMovePagesCommand(IList<int> i_sourcePageIndexList, CDtCompositionPlace i_toPagePosition)
            {
                _errorMessage = "ページ移動に失敗しました.";
                m_sourcePageIndexList = new List<int>(i_sourcePageIndexList);
                m_toPagePosition = i_toPagePosition.Clone();
            }

            internal override void Execute(CDtDocumentEditor i_documentEditor)
            {
                i_documentEditor.MovePages(m_sourcePageIndexList, m_toPagePosition);
            }
        }

        /// <summary>
        /// Needs no arguments; reverses the page order through the editor.
        /// </summary>
        internal class CDtReversalPagesCommand : CDtEditCommand.CDtEditCommonCommand
        {
            internal CDtReversalPagesCommand()
            {
                _errorMessage = "ページの逆順に失敗しました.";
            }

            internal override void Execute(CDtDocumentEditor i_documentEditor)
            {
                i_documentEditor.ReversalPages();
            }
        }

        /// <summary>
        /// Duplicates the listed pages at the target position; the list and position are captured
        /// the same way as for moving pages.
        /// </summary>
        internal class CDtClonePagesCommand : CDtEditCommand.CDtEditCommonCommand
        {
            private IList<int> m_sourcePageIndexList;
            private CDtCompositionPlace m_toPagePosition;

            internal CDtClonePagesCommand(IList<int> i_sourcePageIndexList, CDtCompositionPlace i_toPagePosition)
            {
                _errorMessage = "ページ複製に失敗しました.";
                m_sourcePageIndexList = new List<int>(i_sourcePageIndexList);
                m_toPagePosition = i_toPagePosition.Clone();
            }

            internal override void Execute(CDtDocumentEditor i_documentEditor)
            {
                i_documentEditor.ClonePages(m_sourcePageIndexList, m_toPagePosition);
            }
        }

        /// <summary>
        /// Inserts one blank page of the stored width and height at the cloned position; the sizes
        /// are passed on unchanged.
        /// </summary>
        internal class CDtInsertBlankPageCommand : CDtEditCommand.CDtEditCommonCommand
        {
            private CDtCompositionPlace m_toPagePosition;
            private Double m_pageWidth;
            private Double m_pageHeight;

            internal CDtInsertBlankPageCommand(CDtCompositionPlace i_toPagePosition, Double i_pageWidth, Double i_pageHeight)
            {
                _errorMessage = "白紙ページ挿入に失敗しました.";
                m_toPagePosition = i_toPagePosition.Clone();
                m_pageWidth = i_pageWidth;
                m_pageHeight = i_pageHeight;
            }

            internal override void Execute(CDtDocumentEditor i_documentEditor)
            {
                i_documentEditor.InsertBlankPage(m_toPagePosition, m_pageWidth, m_pageHeight);
            }
        }

        /// <summary>
        /// Inserts pages from the given manuscript path. Each page composition is stored as its
        /// Copy() in a new list, and the signature flag is forwarded as given.
        /// </summary>
        internal class CDtInsertClonePagesCommand : CDtEditCommand.CDtEditCommonCommand
        {
            private CDtCompositionPlace m_toPagePosition;
            private String m_manuscriptFilePath;
            private List<CDtPageComposition> m_pageList;
            private bool m_hasInvalidatedSignatures;

            internal CDtInsertClonePagesCommand(CDtCompositionPlace i_toPagePosition, String i_manuscriptFilePath, IList<CDtPageComposition> i_pageList, bool i_hasInvalidatedSignatures)
            {
                _errorMessage = "ページ挿入に失敗しました.";
                m_toPagePosition = i_toPagePosition.Clone();
                m_manuscriptFilePath = i_manuscriptFilePath;
                m_pageList = new List<CDtPageComposition>();

                // A null page list throws here, in the constructor, before any runner sees the
                // command.
                foreach (CDtPageComposition page in i_pageList)
                {
                    m_pageList.Add(page.Copy());
                }

                m_hasInvalidatedSignatures = i_hasInvalidatedSignatures;
            }

            internal override void Execute(CDtDocumentEditor i_documentEditor)
            {
                i_documentEditor.InsertClonePages(m_toPagePosition, m_manuscriptFilePath, m_pageList, m_hasInvalidatedSignatures);
            }
        }

        /// <summary>
        /// Unlike the other index-list commands, this one keeps the caller's list object itself.
        /// Changes the caller makes to that list before Execute runs are therefore seen by the
        /// edit.
        /// </summary>
        internal class CDtDividePagesCommand : CDtEditCommand.CDtEditCommonCommand
        {
            private IList<int> m_dividePageIndexList;

            internal CDtDividePagesCommand(IList<int> i_dividePageIndexList)
            {
                _errorMessage = "ページ分割に失敗しました.";
                m_dividePageIndexList = i_dividePageIndexList;
            }

            internal override void Execute(CDtDocumentEditor i_documentEditor)
            {
                i_documentEditor.DividePages(m_dividePageIndexList);
            }
        }

        /// <summary>
        /// Renames the chapter at the index. String.Copy throws ArgumentNullException on a null
        /// name, so such a command fails at construction.
        /// </summary>
        internal class CDtRenameChapterCommand : CDtEditCommand.CDtEditCommonCommand
        {
            private Int32 m_chapterIndex;
            private String m_chapterName = String.Empty;

            internal CDtRenameChapterCommand(Int32 i_chapterIndex, String i_chapterName)
            {
                _errorMessage = "章名称変更に失敗しました.";
                m_chapterIndex = i_chapterIndex;
                m_chapterName = String.Copy(i_chapterName);
            }

            internal override void Execute(CDtDocumentEditor i_documentEditor)
            {
                i_documentEditor.RenameChapter(m_chapterIndex, m_chapterName);
            }
        }

        /// <summary>
        /// Deletes the chapters at the listed indexes, using its own copy of the list.
        /// </summary>
        internal class CDtDeleteChapterCommand : CDtEditCommand.CDtEditCommonCommand
        {
            private IList<int> m_deleteChapterIndexList;

            internal CDtDeleteChapterCommand(IList<int> i_deleteChapterIndexList)
            {
                _errorMessage = "章の削除に失敗しました.";
                m_deleteChapterIndexList = new List<int>(i_deleteChapterIndexList);
            }

            internal override void Execute(CDtDocumentEditor i_documentEditor)
            {
                i_documentEditor.DeleteChapters(m_deleteChapterIndexList);
            }
        }

        /// <summary>
        /// Moves the listed chapters to the target chapter index; the list is copied at
        /// construction.
        /// </summary>
        internal class CDtMoveChaptersCommand : CDtEditCommand.CDtEditCommonCommand
        {
            private IList<int> m_sourceChapterIndexList;
            private Int32 m_toChapterIndex;

            internal CDtMoveChaptersCommand(IList<int> i_sourceChapterIndexList, Int32 i_toChapterIndex)
            {
                _errorMessage = "章の移動に失敗しました.";
                m_sourceChapterIndexList = new List<int>(i_sourceChapterIndexList);
                m_toChapterIndex = i_toChapterIndex;
            }

            internal override void Execute(CDtDocumentEditor i_documentEditor)
            {
                i_documentEditor.MoveChapters(m_sourceChapterIndexList, m_toChapterIndex);
            }
        }

        /// <summary>
        /// Duplicates the listed chapters at the target index, with the list captured the same way.
        /// </summary>
        internal class CDtCloneChaptersCommand : CDtEditCommand.CDtEditCommonCommand
        {
            private IList<int> m_sourceChapterIndexList;
            private Int32 m_toChapterIndex;

            internal CDtCloneChaptersCommand(IList<int> i_sourceChapterIndexList, Int32 i_toChapterIndex)
            {
                _errorMessage = "章の複製に失敗しました.";
                m_sourceChapterIndexList = new List<int>(i_sourceChapterIndexList);
                m_toChapterIndex = i_toChapterIndex;
            }

            internal override void Execute(CDtDocumentEditor i_documentEditor)
            {
                i_documentEditor.CloneChapters(m_sourceChapterIndexList, m_toChapterIndex);
            }
        }

        /// <summary>
        /// Creates a chapter with the given name at the target index; a null name throws in
        /// String.Copy.
        /// </summary>
        internal class CDtInsertNewChapterCommand : CDtEditCommand.CDtEditCommonCommand
        {
            private Int32 m_toChapterIndex;
            private String m_chapterName = String.Empty;

            internal CDtInsertNewChapterCommand(Int32 i_toChapterIndex, String i_chapterName)
            {
                _errorMessage = "章の新規作成に失敗しました.";
                m_toChapterIndex = i_toChapterIndex;
                m_chapterName = String.Copy(i_chapterName);
            }

            internal override void Execute(CDtDocumentEditor i_documentEditor)
            {
                i_documentEditor.InsertNewChapter(m_toChapterIndex, m_chapterName);
            }
        }

        /// <summary>
        /// Inserts chapters from the manuscript path. Each chapter composition is stored as its
        /// Copy(), and the signature flag is forwarded as given.
        /// </summary>
        internal class CDtInsertCloneChaptersCommand : CDtEditCommand.CDtEditCommonCommand
        {
            private Int32 m_toChapterIndex;
            private String m_manuscriptFilePath;
            private List<CDtChapterComposition> m_chapterList;
            private bool m_hasInvalidatedSignatures;

            internal CDtInsertCloneChaptersCommand(Int32 i_toChapterIndex, String i_manuscriptFilePath, IList<CDtChapterComposition> i_chapterList, bool i_hasInvalidatedSignatures)
            {
                _errorMessage = "ページ挿入に失敗しました.";
                m_toChapterIndex = i_toChapterIndex;
                m_manuscriptFilePath = i_manuscriptFilePath;
                m_chapterList = new List<CDtChapterComposition>();

                foreach (CDtChapterComposition cloneChapter in i_chapterList)
                {
                    m_chapterList.Add(cloneChapter.Copy());
                }

                m_hasInvalidatedSignatures = i_hasInvalidatedSignatures;
            }

            internal override void Execute(CDtDocumentEditor i_documentEditor)
            {
                i_documentEditor.InsertCloneChapters(m_toChapterIndex, m_manuscriptFilePath, m_chapterList, m_hasInvalidatedSignatures);
            }
        }

        /// <summary>
        /// Splits chapters at the given page index, naming the new chapter; the name is captured
        /// with String.Copy.
        /// </summary>
        internal class CDtDivideChapterCommand : CDtEditCommand.CDtEditCommonCommand
        {
            private Int32 m_pageIndex;
            private String m_chapterName = String.Empty;

            internal CDtDivideChapterCommand(Int32 i_pageIndex, String i_chapterName)
            {
                _errorMessage = "章の分割に失敗しました.";
                m_pageIndex = i_pageIndex;
                m_chapterName = String.Copy(i_chapterName);
            }

            internal override void Execute(CDtDocumentEditor i_documentEditor)
            {
                i_documentEditor.DivideChapter(m_pageIndex, m_chapterName);
            }
        }

        /// <summary>
        /// Creates or updates the contents for a chapter. It keeps references to the contents
        /// information and the binder accessor and hands both to the editor.
        /// </summary>
        internal class CDtContensSettingsCommand : CDtEditCommand.CDtEditCommonCommand
        {
            private Int32 m_chapterIndex;
            private IDtContentsInformation m_contentsInformation;
            private CDtBinderAccessor m_binderAccessor;

            internal CDtContensSettingsCommand(Int32 i_chapterIndex, IDtContentsInformation i_contentsInformation, CDtBinderAccessor i_binderAccessor)
            {
                _errorMessage = "目次の作成・更新に失敗しました。";
                m_chapterIndex = i_chapterIndex;
                m_contentsInformation = i_contentsInformation;
                m_binderAccessor = i_binderAccessor;
            }

            internal override void Execute(CDtDocumentEditor i_documentEditor)
            {
                i_documentEditor.UpdateContents(m_chapterIndex, m_contentsInformation, m_binderAccessor);
            }
        }

        /// <summary>
        /// Runs the layout merge with the stored header/footer settings. The cancellation token is
        /// stored and passed to the editor, so whether the merge stops early depends on what the
        /// editor does with it.
        /// </summary>
        internal class CDtMergeObjectLayoutCommand : CDtEditCommand.CDtEditCommonCommand
        {
            private CDtMergeObjectLayoutInfo m_mergeObjectLayoutInfo;
            private CDtHFSettings m_hfSettings;

            private CancellationToken m_cancellationToken;

            internal CDtMergeObjectLayoutCommand(CDtMergeObjectLayoutInfo i_mergeObjectLayoutInfo, CDtHFSettings i_hfSettings, CancellationToken i_cancellationToken)
            {
                _errorMessage = "余白詰めに失敗しました.";
                m_mergeObjectLayoutInfo = i_mergeObjectLayoutInfo;
                m_hfSettings = i_hfSettings;
                m_cancellationToken = i_cancellationToken;
            }

            internal override void Execute(CDtDocumentEditor i_documentEditor)
            {
                i_documentEditor.MergeObjectLayout(m_mergeObjectLayoutInfo, m_hfSettings, m_cancellationToken);
            }
        }

        /// <summary>
        /// Undo is run through the same runners, so a failed undo gets the same rollback and
        /// restore handling as any edit.
        /// </summary>
        internal class CDtUndoDocumentCommand : CDtEditCommand.CDtEditCommonCommand
        {
            internal CDtUndoDocumentCommand()
            {
                _errorMessage = "Undoに失敗しました.";
            }

            internal override void Execute(CDtDocumentEditor i_documentEditor)
            {
                i_documentEditor.Undo();
            }
        }

        /// <summary>
        /// Redo goes through the same path as Undo, with its own failure message.
        /// </summary>
        internal class CDtRedoDocumentCommand : CDtEditCommand.CDtEditCommonCommand
        {
            internal CDtRedoDocumentCommand()
            {
                _errorMessage = "Redoに失敗しました.";
            }

            internal override void Execute(CDtDocumentEditor i_documentEditor)
            {
                i_documentEditor.Redo();
            }
        }
    }
}
