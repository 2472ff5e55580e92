/*
 * Opens a modeless search dialog for a work pane and forwards next/previous search requests to
 * that dialog's view model. The constructor captures the work pane view model, its annotation
 * status view model and an initial search word. Find builds the dialog view model on first use and
 * creates a new dialog window on every call. While a dialog is open, CanFind returns false, and
 * CanSearchNext/CanSearchPrevious defer to the view model's commands. When the dialog closes, its
 * callback disposes and clears the dialog field so CanFind can succeed again, while the view model
 * is kept for the next dialog until Dispose releases it.
 */
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel;
using Selnevel.elroVo.Editor.Annotation.Editor.Dialogs.SearchDialog;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation;
using System;
using System.Windows;

namespace Selnevel.elroVo.Editor.Annotation.Editor
{
    /// <summary>
    /// SearchHelper
    /// </summary>
    public class CDtSearchExecutor : IDtSearchExecutor, IDisposable
    {
        #region Field
        /// <summary>
        /// Set once Dispose(true) has released everything, so a second Dispose call does nothing.
        /// </summary>
        private bool m_disposed = false;
        /// <summary>
        /// Non-null only while a dialog is open; canShowSearchDialog relies on this to allow one
        /// dialog at a time.
        /// </summary>
        private CDtSearchDialog m_searchDialog = null;
        /// <summary>
        /// Created lazily by the first showSearchDialog and reused by every later dialog, so it
        /// outlives individual dialog windows until Dispose.
        /// </summary>
        private CDtSearchDialogViewModel m_searchDialogViewModel = null;
        private CDtAnnotationStatusViewModel m_annotationStatusViewModel = null;
        private CDtWorkPaneViewModel m_workPaneViewModel = null;
        /// <summary>
        /// Handed to the view model only when that view model is first created; later dialogs reuse
        /// the view model and do not read this value again.
        /// </summary>
        private string m_searchWord = string.Empty;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        private CDtSearchExecutor()
        {   
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="i_workPaneViewModel">Work pane viewmodel.</param>
        /// <param name="i_searchWord">Search word.</param>
        internal CDtSearchExecutor(CDtWorkPaneViewModel i_workPaneViewModel, string i_searchWord)
            : this()
        {
            // The try/finally keeps the start and end log entries paired even when the argument
            // check throws.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "i_workPaneViewModel: {0} i_searchWord: {1}",
                    i_workPaneViewModel, i_searchWord);

                // Only the work pane is required, because the status view model is read from it; a
                // null search word is stored as given.
                if (i_workPaneViewModel == null)
                {
                    throw new ArgumentNullException(
                        "i_workPaneViewModel",
                        "i_workPaneViewModelがnullです。");
                }

                m_workPaneViewModel = i_workPaneViewModel;
                // Read once here and cached, so a later change to the work pane's
                // AnnotationStatusViewModel is not seen by this instance.
                m_annotationStatusViewModel = m_workPaneViewModel.AnnotationStatusViewModel;
                m_searchWord = i_searchWord;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region IDtSearchExecutor member

        /// <summary>
        /// 検索可能かどうかを取得する
        /// </summary>
        public bool CanFind()
        {
            // True only when no dialog is currently open and the annotation status reports that a
            // word search can run.
            return this.canShowSearchDialog();
        }

        /// <summary>
        /// 検索を実行する
        /// </summary>
        public void Find()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // Nothing here checks for an open dialog; the one-dialog rule is applied only
                // through CanFind.
                this.showSearchDialog();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 分割された検索(次の検索)を実行できるかどうかを取得する
        /// </summary>
        public bool CanSearchNext()
        {
            bool canSearchNext = false;
            // Requires an open dialog as well as a view model, so once the dialog has closed this
            // returns false even though the view model still exists.
            if (m_searchDialog != null && m_searchDialogViewModel != null)
            {
                canSearchNext = this.m_searchDialogViewModel.SearchWordNextCommand.CanExecute(null);
            }
            return canSearchNext;
        }

        /// <summary>
        /// 分割された検索(次の検索)を実行する
        /// </summary>
        public void SearchNext()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // Checks only the view model; the open-dialog condition is applied by
                // CanSearchNext.
                if (this.m_searchDialogViewModel != null)
                {
                    this.m_searchDialogViewModel.SearchWordNextCommand.Execute(null);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 分割された検索(前の検索)を実行できるかどうかを取得する
        /// </summary>
        public bool CanSearchPrevious()
        {
            bool canSearchPrevious = false;
            // Mirrors CanSearchNext: false unless both a dialog and its view model exist,
            // otherwise the previous-search command decides.
            if (m_searchDialog != null && m_searchDialogViewModel != null)
            {
                canSearchPrevious = this.m_searchDialogViewModel.SearchWordPreviousCommand.CanExecute(null);
            }
            return canSearchPrevious;
        }

        /// <summary>
        /// 分割された検索(前の検索)を実行する
        /// </summary>
        public void SearchPrevious()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                if (this.m_searchDialogViewModel != null)
                {
                    this.m_searchDialogViewModel.SearchWordPreviousCommand.Execute(null);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region IDisposable member

        /// <summary>
        /// Releases the managed resources.
        /// </summary>
        public void Dispose()
        {
            // SuppressFinalize tells the runtime that no finalizer call is needed after managed
            // cleanup has run.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the managed resources.
        /// </summary>
        /// <param name="i_disposing">If true, release managed resources.
        /// If false, release unmanaged resources.</param>
        protected virtual void Dispose(bool i_disposing)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "i_disposing={0}",
                    i_disposing);

                // Only the disposing path releases anything; a false argument, or any call after
                // m_disposed is set, leaves every field untouched.
                if (i_disposing && !m_disposed)
                {
                    // managed resources are release next.

                    if (m_searchDialogViewModel != null)
                    {
                        // The view model is disposed before the dialog bound to it is closed.
                        m_searchDialogViewModel.Dispose();
                        m_searchDialogViewModel = null;
                    }

                    if (m_searchDialog != null)
                    {
                        // Close ends the window, then Dispose releases the dialog object itself
                        // before the field is cleared.
                        m_searchDialog.Close();
                        m_searchDialog.Dispose();
                        m_searchDialog = null;
                    }

                    // The work pane and status view models are received from the caller and are
                    // only dereferenced here, not disposed.
                    if (m_workPaneViewModel != null)
                    {
                        m_workPaneViewModel = null;
                    }

                    if (m_annotationStatusViewModel != null)
                    {
                        m_annotationStatusViewModel = null;
                    }

                    m_disposed = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "m_disposed={0}",
                    m_disposed);
            }
        }

        #endregion

        /// <summary>
        /// Only closes the window; this method leaves the dialog field as it is, and clearing it
        /// happens in closeSearchDialogCallbackHandler.
        /// </summary>
        internal void CloseSearchDialog()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                if (this.m_searchDialog != null)
                {
                    this.m_searchDialog.Close();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        #region private method

        /// <summary>
        /// Show a search dialog.
        /// </summary>
        private void showSearchDialog()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "m_searchDialogViewModel={0}, m_searchDialog={1}",
                    m_searchDialogViewModel, m_searchDialog);

                // Reusing an existing view model keeps its search state between successive
                // dialogs.
                if (m_searchDialogViewModel == null)
                {
                    m_searchDialogViewModel = new CDtSearchDialogViewModel(m_annotationStatusViewModel, m_workPaneViewModel, m_searchWord);
                }

                // The close callback lets the dialog hand control back so this class can drop its
                // reference.
                m_searchDialog = new CDtSearchDialog(m_searchDialogViewModel,
                    this.closeSearchDialogCallbackHandler);

                // With the current thread's window as owner, the dialog stays above that window
                // and is centred on it; it is kept out of the taskbar.
                m_searchDialog.Owner = CDtUIUtility.GetCurrentThreadWindow();
                m_searchDialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                m_searchDialog.ShowInTaskbar = false;
                // Show rather than ShowDialog, so this returns at once and
                // SearchNext/SearchPrevious can be called while the dialog stays open.
                m_searchDialog.Show();
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Can show the search dialog.
        /// </summary>
        /// <returns>The search dialog can be displayed.(true:Can show/false:Can it not show</returns>
        private bool canShowSearchDialog()
        {
            bool canShowSearchDialog = false;
            // Example: status view model present and no dialog open gives the result of
            // Search.CanSearchWord(); with a dialog open the result is false without asking it.
            if (m_annotationStatusViewModel != null && m_searchDialog == null)
            {
                canShowSearchDialog = m_annotationStatusViewModel.Search.CanSearchWord();
            }
            return canShowSearchDialog;
        }

        /// <summary>
        /// The callback process when the search dialog will be closed.
        /// </summary>
        private void closeSearchDialogCallbackHandler()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // Clearing the field re-enables CanFind and disables the next/previous queries;
                // the view model is left alone for the next dialog.
                if (m_searchDialog != null)
                {
                    m_searchDialog.Dispose();
                    m_searchDialog = null;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

    }
}
