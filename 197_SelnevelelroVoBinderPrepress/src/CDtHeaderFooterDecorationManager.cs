/*
 * Wraps a CDtHeaderFooterTextManager built from the prepress list and the edited document, and
 * owns it. Every query that resolves header/footer settings or decides whether a header/footer
 * applies to a document page or a layouted page first checks that this object has not been
 * disposed, then hands the call to the text manager unchanged. Disposing once releases the text
 * manager and marks the object disposed. After that, the queries and ToString throw
 * ObjectDisposedException.
 */
using Selnevel.elroVo.Binder.Common;
using System;
using System.Collections.Generic;
using System.Globalization;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Binder.Prepress
{
    public class CDtHeaderFooterDecorationManager : IDisposable
    {
        private const string LOG_CLASS_NAME = "CDtHeaderFooterDecorationManager";

        /// <summary>
        /// Set by Dispose(bool) and never cleared, so disposal is one-way.
        /// </summary>
        private bool m_disposed = false;

        /// <summary>
        /// Owned by this instance. Dispose(true) disposes it and sets it to null.
        /// </summary>
        private CDtHeaderFooterTextManager _textManager = null;

        public CDtHeaderFooterTextManager TextManager
        {
            get { return _textManager; }
        }

        /// <summary>
        /// The arguments go straight to the text manager; this constructor checks neither of them.
        /// </summary>
        public CDtHeaderFooterDecorationManager(IList<CDtPrepress> i_prepressList, CDtDocumentStructureEditor i_editDocument)
        {
            _textManager = new CDtHeaderFooterTextManager(i_prepressList, i_editDocument);
        }

        public override string ToString()
        {
            // ToString also throws after disposal, because the text manager it prints would be
            // null by then.
            CheckExceptionDisposed();
            return string.Format(
                CultureInfo.CurrentCulture,
                "Base:{0} TextManager:{1}",
                base.ToString(),
                TextManager);
        }
        #region internal method

        /// <summary>
        /// Runs the disposing path and then tells the runtime not to call a finalizer for this
        /// object.
        /// </summary>
        public void Dispose()
        {
            CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
            Dispose(true);
            GC.SuppressFinalize(this);
            CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
        }

        /// <summary>
        /// A second call does nothing because of m_disposed. With i_disposing false, the text
        /// manager is left alone and only the flag is set. Derived classes can override this to
        /// release their own resources.
        /// </summary>
        protected virtual void Dispose(bool i_disposing)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_disposing);
                if (!m_disposed)
                {
                    if (i_disposing)
                    {
                        if (_textManager != null)
                        {
                            _textManager.Dispose();
                            // Clearing the reference stops a later call from disposing the text
                            // manager twice.
                            _textManager = null;
                        }
                    }
                    m_disposed = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }


        /// <summary>
        /// Every public query calls this before it uses TextManager, so none of them reaches the
        /// null field left after disposal.
        /// </summary>
        protected void CheckExceptionDisposed()
        {
            if (m_disposed)
            {
                // The message is the class name joined to the name returned by
                // CIwLogger.GetMethodName.
                var ex = new ObjectDisposedException(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
                CDtDefines.LOGGER.LogError("{0}", ex.Message);
                throw ex;
            }
        }

        #endregion

        public CDtHeaderFooterArea GetDocumentPageHeaderFooterSetting(CDtTreePosition i_treePosition, CDtHeaderFooterArea.DtArea i_area)
        {
            CDtHeaderFooterArea result = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_treePosition, i_area);
                CheckExceptionDisposed();

                // The whole tree position is passed on, unlike the cache manager, which passes
                // only its indices.
                result = TextManager.GetDocumentPageHeaderFooterSetting(i_treePosition, i_area);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
            return result;
        }

        public CDtHeaderFooterArea GetLayoutedPageHeaderFooterSetting(int i_layoutedPageIndex, CDtHeaderFooterArea.DtArea i_area)
        {
            CDtHeaderFooterArea result = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_layoutedPageIndex, i_area);
                CheckExceptionDisposed();

                // Layouted pages are identified only by their layouted page index here.
                result = TextManager.GetLayoutedPageHeaderFooterSetting(i_layoutedPageIndex, i_area);

            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
            return result;
        }

        public bool IsApplyLayoutedPageHeaderFooter(int i_layoutedPageIndex, CDtHeaderFooterArea.DtArea i_area, CDtHeaderFooterPosition.DtPosition i_drawPosition)
        {
            // Starts as true, so if the disposed check throws, the finally block logs True even
            // though nothing is returned.
            bool result = true;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_layoutedPageIndex, i_area, i_drawPosition);
                CheckExceptionDisposed();

                result = TextManager.IsApplyLayoutedPageHeaderFooter(i_layoutedPageIndex, i_area, i_drawPosition);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", result);
            }

            return result;
        }

        public bool IsApplyDocumentPageHeaderFooter(CDtTreePosition i_treePosition, CDtHeaderFooterArea.DtArea i_area, CDtHeaderFooterPosition.DtPosition i_drawPosition)
        {
            // Same default as IsApplyLayoutedPageHeaderFooter: the logged return is True when the
            // call throws before the text manager answers.
            bool result = true;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_treePosition, i_area, i_drawPosition);
                CheckExceptionDisposed();
                result = TextManager.IsApplyDocumentPageHeaderFooter(i_treePosition, i_area, i_drawPosition);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", result);
            }

            return result;
        }
    }
}
