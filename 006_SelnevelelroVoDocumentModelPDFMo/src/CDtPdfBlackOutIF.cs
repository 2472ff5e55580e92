/*
 * Wraps a CDtAccessPDF object for redaction: adding redaction annotations to a page, clearing and
 * applying them, and querying CanApplyBlottingOut. A CIwException from the lower layer is wrapped
 * in a CDtPdfModelException, logged and thrown. Any other exception is logged and rethrown.
 * CreateRedaction turns on manual update for the page and refreshes its contents only on success.
 * ClearRedactions and ApplyRedactions instead report pages through the callback supplied at
 * construction.
 */
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    public class CDtPDFBlackOutIF : IDisposable
    {
        #region constants
        /// <summary>
        /// Arguments at or below this value (any negative number) are rejected.
        /// </summary>
        private const int INVALID_VALUE = -1;
        #endregion


        #region private members

        private bool m_disposed;
        private CDtAccessPDF m_originalPdf;
        /// <summary>
        /// May be null. In that case updatePages sends no notification.
        /// </summary>
        private NotifyUpdatePageCallbackDelegate m_notifyUpdatePageHandler;

        #endregion

        #region Initialization and destructor
        
        /// <summary>
        ///コンストラクタです。 
        /// </summary>
        /// <param name="i_orignalPdf"></param>
        /// <param name="i_notifyUpdatePageHandler"></param>
        internal CDtPDFBlackOutIF(CDtAccessPDF i_orignalPdf, NotifyUpdatePageCallbackDelegate i_notifyUpdatePageHandler)
        {
            try
            {
                // A null PDF is rejected up front, so every later call has an object to work with
                // until Dispose.
                if (i_orignalPdf == null)
                {
                    throw new ArgumentNullException("i_orignalPdf");
                }

                this.m_originalPdf = i_orignalPdf;
                this.m_notifyUpdatePageHandler = i_notifyUpdatePageHandler;

            }
            catch (Exception Ex)
            {
                CDtDefines.LogError(Ex);
                throw;
            }
            finally
            { }
        }


        /// <summary>
        /// ファイナライザです。
        /// </summary>
        ~CDtPDFBlackOutIF()
        {
            this.Dispose(false);
        }
        #endregion Initialization and destructor

        #region IDisposable

        /// <summary>
        /// 開放処理を行います。
        /// </summary>
        public void Dispose()
        {        
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool bDispose)
        {
            if (!m_disposed)
            {
                // Only an explicit Dispose clears the reference. The finalizer path only sets the
                // flag.
                if (bDispose)
                {
                    this.m_originalPdf = null;
                }
                m_disposed = true;
            }
        }
        #endregion IDisposable

        #region helper methods
        private void StartManualPDFUpdate(int pageIdx)
        {
            // Switches the page to manual update mode. It must be paired with EndManualPDFUpdate
            // on the same page.
            m_originalPdf.SetManualUpdate(pageIdx, true);
        }
        
        private void EndManualPDFUpdate(int pageIdx, bool isOperationSuccessful)
        {                     
            // Page contents are refreshed only when the operation succeeded. Manual mode is
            // switched off either way.
            if (isOperationSuccessful)
            {
                m_originalPdf.UpdatePageContents(pageIdx);
            }
            
            m_originalPdf.SetManualUpdate(pageIdx, false);
        }

        private void updatePages(IList<int> i_updatePages)
        {
            // With no callback registered, the list of changed pages is dropped.
            if (m_notifyUpdatePageHandler != null)
            {
                m_notifyUpdatePageHandler(i_updatePages);
            }
        }
        #endregion


        #region public methods

        /// <summary>
        /// Create a redaction annotation.
        /// </summary>
        /// <param name="i_pageNumber">The valid value is passed.</param>
        /// <param name="hDQuadArray">The valid value is passed.</param>
        /// <exception cref="ArgumentOutOfRangeException">i_pageNumber is less than zero.</exception>
        /// <exception cref="ArgumentNullException">hdQuadArray is null.</exception>
        /// <exception cref="Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon.CDtPdfModelException">Failed to access CPDFLModel.</exception>
        /// <exception cref="System.Exception">Failed to operation.</exception>
        public void CreateRedaction(int i_pageNumber, CDtQuad[] hDQuadArray, int i_RedactColor)
        {
            bool bStartPDFUpdate = false;
            bool bIsOperationSuccessful = false;
            
            try
            {
                CDtDefines.LogFunctionStart(MethodBase.GetCurrentMethod().ToString(), new object[] { i_pageNumber, hDQuadArray, i_RedactColor });

                // Any negative page number is rejected. Page 0 is allowed.
                if (i_pageNumber <= INVALID_VALUE)
                {
                    throw new ArgumentOutOfRangeException("i_pageNumber");
                }

                // An empty array is also reported as ArgumentNullException, not only null.
                if ((hDQuadArray == null) || (hDQuadArray.Length == 0))
                {
                    throw new ArgumentNullException("hDQuadArray");
                }

                // Any negative colour value is rejected.
                if (i_RedactColor <= INVALID_VALUE)
                {
                    throw new ArgumentOutOfRangeException("i_RedactColor");
                }

                this.StartManualPDFUpdate(i_pageNumber);
                // Set only after manual mode has started, so a validation failure does not end a
                // mode that was never started.
                bStartPDFUpdate = true;

                this.m_originalPdf.CreateRedactAnnotation(i_pageNumber, hDQuadArray, i_RedactColor);
                // Set only if the annotation was created, so a failed creation skips the content
                // refresh.
                bIsOperationSuccessful = true;
            }
            catch (CIwException Ex)
            {
                // The converted exception is thrown as a new object, so its stack trace starts
                // here. The original CIwException is passed to its constructor.
                CDtPdfModelException convertedEx = new CDtPdfModelException(Ex);
                CDtDefines.LogError(convertedEx);
                throw convertedEx;
            }
            catch (Exception EX)
            {
                CDtDefines.LogError(EX);
                throw;
            }
            finally
            {
                if (bStartPDFUpdate)
                {
                    // Ends manual mode for the same page in every case, including failure.
                    EndManualPDFUpdate(i_pageNumber, bIsOperationSuccessful);
                }
                CDtDefines.LogFunctionEnd(MethodBase.GetCurrentMethod().ToString(), null);
            }
        }


        /// <summary>
        /// Clear all redaction annotations.
        /// </summary>
        /// <exception cref="CDtPdfModelException">Failed to access CPDFLModel.</exception>
        /// <exception cref="System.Exception">Failed to operation.</exception>
        public void ClearRedactions()
        {                        
            try
            {
                CDtDefines.LogFunctionStart(MethodBase.GetCurrentMethod().ToString(), null);

                // The pages reported by ClearRedactions are exactly the pages passed to the
                // callback.
                IList<int> updatedPages = m_originalPdf.ClearRedactions();
                updatePages(updatedPages);
            }              
            catch (CIwException Ex)
            {
                CDtPdfModelException convertedEx = new CDtPdfModelException(Ex);
                CDtDefines.LogError(convertedEx);
                throw convertedEx;
            }
            catch (Exception EX)
            {
                CDtDefines.LogError(EX);
                throw;
            }
            finally
            {
                CDtDefines.LogFunctionEnd(MethodBase.GetCurrentMethod().ToString(), null);
            }
        }

          
        /// <summary>
        /// Apply all redaction annotations.
        /// </summary>
        /// <exception cref="CDtPdfModelException">Failed to access CPDFLModel.</exception>
        /// <exception cref="System.Exception">Failed to operation.</exception>
        public IList<int> ApplyRedactions()
        {
            IList<int> returnValue = null;

            try
            {
                CDtDefines.LogFunctionStart(MethodBase.GetCurrentMethod().ToString(), null);

                // The caller gets ApplyRedactions' own result, while the notification below covers
                // every page.
                returnValue = m_originalPdf.ApplyRedactions();
                
                //すべてのページをUpdateさせる。
                IList<int> allPages = new List<int>();
                // Builds every index from 0 to count minus 1. For 3 pages that is [0,1,2].
                int maxPageCount = m_originalPdf.GetPageCount();
                for (int index = 0; index < maxPageCount; index++)
                {
                    allPages.Add(index);
                }             
                updatePages(allPages);

            }
            catch (CIwException Ex)
            {
                CDtPdfModelException convertedEx = new CDtPdfModelException(Ex);
                CDtDefines.LogError(convertedEx);
                throw convertedEx;
            }
            catch (Exception EX)
            {
                CDtDefines.LogError(EX);
                throw;
            }
            finally
            {
                CDtDefines.LogFunctionEnd(MethodBase.GetCurrentMethod().ToString(), new object[] { returnValue });
            }

            return returnValue;
        }


        /// <summary>
        /// Check whether there is a redaction that cannot be applied in the document.
        /// </summary>        
        /// <exception cref="CDtPdfModelException">Failed to access CPDFLModel.</exception>
        /// <exception cref="System.Exception">Failed to operation.</exception>
        public bool CanApplyRedaction()
        {
            // Nullable so that, if the call throws, the finally block logs null rather than false.
            bool? returnValue = null;

            try
            {
                CDtDefines.LogFunctionStart(MethodBase.GetCurrentMethod().ToString(), null);

                bool retValue = false;
                retValue = m_originalPdf.CanApplyBlottingOut();

                returnValue = retValue;
                // The finally block still runs after this return, and returnValue is already set,
                // so the real result is logged.
                return retValue;
            }
            catch (CIwException Ex)
            {
                CDtPdfModelException convertedEx = new CDtPdfModelException(Ex);
                CDtDefines.LogError(convertedEx);
                throw convertedEx;
            }
            catch (Exception EX)
            {
                CDtDefines.LogError(EX);
                throw;
            }
            finally
            {
                CDtDefines.LogFunctionEnd(MethodBase.GetCurrentMethod().ToString(), new object[] { returnValue });
            }
        }

        #endregion public methods
    }
}
