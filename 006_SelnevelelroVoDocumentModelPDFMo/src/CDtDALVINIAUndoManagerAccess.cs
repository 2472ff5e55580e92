/*
 * Wraps the native undo manager of a document so the model can undo or redo edits, see which pages
 * and history entries are affected, reset the history, group edits into one step and check for
 * copied data. Each method makes exactly one native call. A CIwAPIException goes to the inherited
 * SupportCPDFLAPIException helper, and when that returns the method falls back to a default value:
 * null lists, false flags or nothing. Any other exception is logged and rethrown. The class
 * implements IDisposable, but disposing only sets a flag.
 */
using System;
using System.Collections.Generic;
using System.Security.Permissions;
using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    using CIwAPIException = Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwAPIException;
    /// <summary>
    /// This is a wrapper class for DALVINIA undo manager (CIwDALVINIAUndoManager)
    /// </summary>

    internal class CDtDALVINIAUndoManagerAccess : CDtPDFError, IDisposable
    {
        /// <summary>
        /// Assigned only in the constructor; all operations act on this shared native manager, so
        /// undo state lives there and not in this wrapper.
        /// </summary>
        private CIwDALVINIAUndoManager m_dalviniaUndoManager;

        #region IDisposable members

        /// <summary>
        /// Set by Dispose and cleared only by the constructor; no other member reads it, so calls
        /// after Dispose still reach the native manager.
        /// </summary>
        private bool m_disposed;

        /// <summary>
        /// Follows the standard dispose pattern; SuppressFinalize has no effect on behaviour here
        /// because the class declares no finalizer.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The i_dispose argument is ignored, and nothing is released; the only effect is that
        /// m_disposed becomes true.
        /// </summary>
        protected virtual void Dispose(bool i_dispose)
        {
            // The lock makes the check and the set of m_disposed one step, so two threads
            // disposing at once still pass this block only once.
            lock (this)
            {
                if (m_disposed == true)
                    return;
                m_disposed = true;
            }
        }

        #endregion

        /// <summary>
        /// CDtDALVINIAUndoManagerAccess Constructor 
        /// </summary>
        /// <param name="i_dalviniaUndoManager"></param>
        /// <param name="i_parent"></param>
        internal CDtDALVINIAUndoManagerAccess(CIwDALVINIAUndoManager i_dalviniaUndoManager, CDtPDFError i_parent)
            : base(i_parent)
        {
            // Starts as not disposed; the parent supplies the error-handling context used by
            // SupportCPDFLAPIException.
            m_dalviniaUndoManager = i_dalviniaUndoManager;
            m_disposed = false;
        }

        /// <summary>
        /// Undo
        /// </summary>
        internal void Undo()
        {
            try
            {
                // Native Undo requires four table-related values by reference; they start at
                // default and whatever the native call writes back is discarded.
                IW_DALVINIA_FIXED TableStyle = default(IW_DALVINIA_FIXED);
                IW_DALVINIA_FIXED TableWidth = default(IW_DALVINIA_FIXED);
                IW_DALVINIA_FIXED TableHeight = default(IW_DALVINIA_FIXED);
                IW_DALVINIA_FIXED CellMargin = default(IW_DALVINIA_FIXED);

                m_dalviniaUndoManager.Undo(ref TableStyle, ref TableWidth, ref TableHeight, ref CellMargin);
            }
            catch (CIwAPIException exCPDFL)
            {
                SupportCPDFLAPIException(exCPDFL);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
        }

        /// <summary>
        /// Redo
        /// </summary>
        internal void Redo()
        {
            try
            {
                IW_DALVINIA_FIXED TableStyle = default(IW_DALVINIA_FIXED);
                IW_DALVINIA_FIXED TableWidth = default(IW_DALVINIA_FIXED);
                IW_DALVINIA_FIXED TableHeight = default(IW_DALVINIA_FIXED);
                IW_DALVINIA_FIXED CellMargin = default(IW_DALVINIA_FIXED);

                // Same pattern as Undo: the four fixed values are required by the native Redo
                // signature but ignored afterwards.
                m_dalviniaUndoManager.Redo(ref TableStyle, ref TableWidth, ref TableHeight, ref CellMargin);
            }
            catch (CIwAPIException exCPDFL)
            {
                SupportCPDFLAPIException(exCPDFL);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
        }

        /// <summary>
        /// Get the list of pages that can be undone
        /// </summary>
        public IList<Int32> GetUndoPageList()
        {
            List<Int32> list = null;
            try
            {
                // The native array is copied into a new List, so later changes to the returned
                // list do not affect the manager; a null array would throw ArgumentNullException,
                // which the generic catch logs and rethrows.
                list = new List<Int32>(m_dalviniaUndoManager.GetUndoPageList());
            }
            catch (CIwAPIException exCPDFL)
            {
                SupportCPDFLAPIException(exCPDFL);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }

            // Null, not an empty list, when the API error was handled, so callers must check for
            // null as well as for zero pages.
            return list;
        }

        /// <summary>
        /// Get the list of pages that can be redone
        /// </summary>
        public IList<Int32> GetRedoPageList()
        {
            List<Int32> list = null;
            try
            {
                list = new List<Int32>(m_dalviniaUndoManager.GetRedoPageList());
            }
            catch (CIwAPIException exCPDFL)
            {
                SupportCPDFLAPIException(exCPDFL);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }

            return list;
        }

        /// <summary>
        /// Get the redo info
        /// </summary>
        /// <returns>History Info</returns>
        internal CIwHistoryInfo[] GetRedoInfo()
        {
            CIwHistoryInfo[] info = null;
            try
            {
                // The native history array is returned as is, with no copy; it is null when an API
                // error was handled.
                info = m_dalviniaUndoManager.GetRedoInfo();
            }
            catch (CIwAPIException exCPDFL)
            {
                SupportCPDFLAPIException(exCPDFL);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }


            return info;
        }

        /// <summary>
        /// Get the undo info
        /// </summary>
        /// <returns>History Info</returns>
        internal CIwHistoryInfo[] GetUndoInfo()
        {
            CIwHistoryInfo[] info = null;
            try
            {
                info = m_dalviniaUndoManager.GetUndoInfo();
            }
            catch (CIwAPIException exCPDFL)
            {
                SupportCPDFLAPIException(exCPDFL);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }


            return info;
        }

        /// <summary>
        /// Check whether undoing is possible
        /// </summary>
        /// <returns>bool</returns>
        internal bool CanUndo()
        {
            Boolean bFlag = false;
            try
            {
                // Asks the native manager whether the undo command is currently available; false
                // is also returned when an API error was handled, so false does not always mean an
                // empty history.
                bFlag = m_dalviniaUndoManager.CanUseCommand(IwEditCommand.EditCommandUndo);
            }
            catch (CIwAPIException exCPDFL)
            {
                SupportCPDFLAPIException(exCPDFL);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }


            return bFlag;
        }

        /// <summary>
        /// determine redo's possibility
        /// </summary>
        /// <returns>bool</returns>
        internal bool CanRedo()
        {
            Boolean bFlag = false;
            try
            {
                // Same query as CanUndo but for the redo command, with the same false fallback.
                bFlag = m_dalviniaUndoManager.CanUseCommand(IwEditCommand.EditCommandRedo);
            }
            catch (CIwAPIException exCPDFL)
            {
                SupportCPDFLAPIException(exCPDFL);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }

            return bFlag;
        }

        /// <summary>
        /// reset undo
        /// </summary>
        internal void ResetUndo()
        {
            try
            {
                m_dalviniaUndoManager.ResetUndo();
            }
            catch (CIwAPIException exCPDFL)
            {
                SupportCPDFLAPIException(exCPDFL);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
        }

        /// <summary>
        /// Acquisition start
        /// </summary>
        internal void BeginEditObject()
        {
            try
            {
                // Always passes EditCommandNo_Op, so callers cannot choose another command;
                // EndEditObject and CancelEditObject take no command argument.
                m_dalviniaUndoManager.BeginEditObject(IwEditCommand.EditCommandNo_Op);
            }
            catch (CIwAPIException exCPDFL)
            {
                SupportCPDFLAPIException(exCPDFL);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }

        }

        /// <summary>
        /// cancel acquisition 
        /// </summary>
        internal void CancelEditObject()
        {
            try
            {
                m_dalviniaUndoManager.CancelEditObject();
            }
            catch (CIwAPIException exCPDFL)
            {
                SupportCPDFLAPIException(exCPDFL);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
        }

        /// <summary>
        /// acquisition's end
        /// </summary>
        internal void EndEditObject()
        {
            try
            {
                m_dalviniaUndoManager.EndEditObject();
            }
            catch (CIwAPIException exCPDFL)
            {
                SupportCPDFLAPIException(exCPDFL);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
        }

        /// <summary>
        /// HasCopiedData
        /// </summary>
        /// <returns>bool</returns>
        internal bool HasCopiedData()
        {
            Boolean bFlag = false;
            try
            {
                // The native manager may return null when nothing has been copied; then the method
                // returns false without calling IsValid.
                CIwDALVINIACopyInfo dalviniaCopyInfo = m_dalviniaUndoManager.GetLastCopyInfo();
                if (dalviniaCopyInfo != null)
                    bFlag = dalviniaCopyInfo.IsValid();
            }
            catch (CIwAPIException exCPDFL)
            {
                SupportCPDFLAPIException(exCPDFL);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }

            // True only when copy info exists and reports itself valid; false for no info, invalid
            // info or a handled API error.
            return bFlag;
        }
    }
}
