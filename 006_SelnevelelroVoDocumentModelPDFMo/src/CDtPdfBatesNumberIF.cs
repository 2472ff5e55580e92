/*
 * Wraps a CDtAccessPDF object for Bates-number work. Each public call logs its start, forwards to
 * the wrapped object, logs and rethrows any exception, and logs its end with the result. Dispose
 * only drops the reference, so no call may follow it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Selnevel.elroVo.DocumentModel.Common.BatesNumber;
using Log = Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    /// <summary>
    /// ベイツ印PDFインターフェースクラス
    /// </summary>
    public class CDtPdfBatesNumberIF : IDisposable
    {
        #region フィールド

        /// <summary>ログ用クラス名称</summary>
        private const string LOG_CLASS_NAME = "CDtPdfBatesNumberIF";

        /// <summary>元PDFオブジェクト</summary>
        private CDtAccessPDF m_originalPdf;
        /// <summary>disposedフラグ</summary>
        private Boolean m_disposed;

        #endregion

        #region コンストラクタ/デストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtPdfBatesNumberIF(CDtAccessPDF i_originalPdf)
        {
            this.m_originalPdf = i_originalPdf;
            this.m_disposed = false;
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~CDtPdfBatesNumberIF()
        {
            // The finalizer passes false, but Dispose(bool) ignores the flag, so both paths only
            // clear the reference.
            this.Dispose(false);
        }

        #endregion

        /// <summary>
        /// 開放処理を行います。
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // Stops the finalizer from running Dispose a second time after an explicit Dispose.
            GC.SuppressFinalize(this);
        }

        #region ------------------------------------------ PUBLIC メソッド群 

        /// <summary>
        /// ベイツ印を作成します。
        /// </summary>
        /// <param name="i_headerFooterSettings">Bates publication settings.</param>
        /// <param name="i_baseStartNumber">Base start number at the time of creation.</param>
        /// <param name="i_documentName">Document name.</param>
        /// <returns>A detail of creation bates.</returns>
        public CDtPDFCreateBatesNumberResult CreateBatesNumber(CDtBatesNumberHeaderFooterSettings i_headerFooterSettings, Int64 i_baseStartNumber, string i_documentName)
        {
            // Starts as null so that, if the wrapped call throws, the finally block logs "Return =
            // null".
            CDtPDFCreateBatesNumberResult l_ReturnValue = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + Log.CIwLogger.GetMethodName());
                
                // The result is built entirely by the wrapped object; this method passes its three
                // arguments on unchanged.
                l_ReturnValue = m_originalPdf.CreateBatesNumber(i_headerFooterSettings, i_baseStartNumber, i_documentName);
            }
            catch (Exception l_Exception)
            {
                CDtDefines.LOGGER.LogErrorException(l_Exception);
                // A bare throw keeps the original stack trace, so the caller gets the exception
                // unchanged after it has been logged.
                throw;
            }
            finally
            {
                // Runs on both success and failure, so every logged start has a matching end
                // entry.
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + Log.CIwLogger.GetMethodName(), "Return = {0}", l_ReturnValue);
            }

            return l_ReturnValue;
        }

        /// <summary>
        /// ベイツ印をすべて削除する。
        /// </summary>
        public IList<int> RemoveBatesNumber()
        {
            IList<int> l_ReturnValue = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + Log.CIwLogger.GetMethodName());

                // The meaning of the returned integers comes from the wrapped object; this layer
                // only logs and returns them.
                l_ReturnValue = m_originalPdf.RemoveBatesNumber();
            }
            catch (Exception l_Exception)
            {
                CDtDefines.LOGGER.LogErrorException(l_Exception);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + Log.CIwLogger.GetMethodName(), "Return = {0}", l_ReturnValue);
            }

            return l_ReturnValue;
        }

        #endregion

        #region ------------------------------------------ プライベートメソッド群 

        /// <summary>
        /// 開放処理を行います。
        /// </summary>
        /// <param name="i_disposing">開放を行うか</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "i_disposing")]
        protected virtual void Dispose(Boolean i_disposing)
        {
            // The guard makes repeated Dispose calls do nothing.
            if (!m_disposed)
            {
                // Only the reference is released. The wrapped PDF object is not disposed here, so
                // whoever created it still owns its cleanup.
                m_originalPdf = null;
                m_disposed = true;
            }
        }

        #endregion
    }
}
