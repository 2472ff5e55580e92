using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Threading;
using Selnevel.iW.Common.Library.Language;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Configuration.Import;
using Selnevel.elroVo.Common.SettingImportExportLib.Common;

namespace Selnevel.elroVo.Common.SettingImportExportLib
{
    /// <summary>
    /// Arguments for the export completed event.
    /// </summary>
    public class ExportCompletedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Gets or sets export results.
        /// </summary>
        public CDtExportResult Result
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Class for asynchronous calls of the export process of the user setting information.
    /// </summary>
    public sealed class CDtExportProcessingAsync : IDisposable
    {
        /// <summary>
        /// Background Work to be performed.
        /// </summary>
        private BackgroundWorker m_worker;

        /// <summary>
        /// Embedded resources.
        /// </summary>
        private CDtImportResource m_resource;

        /// <summary>
        /// Export results.
        /// </summary>
        private CDtExportResult m_exportResult;

        /// <summary>
        /// Create a new instance of the <see cref="CDtExportProcessingAsync"/> class.
        /// </summary>
        public CDtExportProcessingAsync()
        {
            // The worker belongs to this instance and is reused for every run. RunWorkerAsync
            // throws InvalidOperationException while a run is still busy, so call Execute again
            // only after ExportCompletedEvent.
            m_worker = new BackgroundWorker();
            m_worker.DoWork += new DoWorkEventHandler(this.bw_DoWork);
            // When the starting thread has a synchronization context, such as the WPF UI thread,
            // RunWorkerCompleted runs on that thread. Subscribers to ExportCompletedEvent can then
            // touch the UI.
            m_worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.dataExportCompletedEventHandler);
	        m_resource = new CDtImportResource();
        }

        /// <summary>
        /// Event classes to be generated after the data export process is complete.
        /// </summary>
        public event EventHandler<ExportCompletedEventArgs> ExportCompletedEvent;

        /// <summary>
        /// Gets or sets a logger.
        /// </summary>
		private CIwLogger m_logger = CIwLogManager.GetLogger("SIE");

        /// <summary>
        /// Processing for asynchronous call.
        /// </summary>
        /// <param name="i_dstPath">Export destination.</param>
        /// <param name="i_policy">Execution policy.</param>
		public void Execute(string i_dstPath, Common.DtImportPolicy i_policy)
        {
			// RunWorkerAsync takes a single argument, so path and policy are packed into an array.
			// bw_DoWork reads them back by position, index 0 as path and index 1 as policy, so the
			// order must not change.
			var parameters = new object[] { i_dstPath, i_policy };
            m_worker.RunWorkerAsync(parameters);
        }
        
        /// <summary>
        /// Actions to run when the data export processing is complete.
        /// </summary>
        /// <param name="sender">Generated object.</param>
        /// <param name="e">Invocation options.</param>
        private void dataExportCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                m_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
	            var eventArgs = new ExportCompletedEventArgs();
	            // If the work ended without assigning a result, a NG/Failed result is reported
	            // instead. Subscribers therefore never receive a null Result.
	            if (m_exportResult == null)
	            {
		            m_exportResult = new CDtExportResult();
		            m_exportResult.Result = DtExportResultKinds.NG;
		            m_exportResult.Error = DtExportErrorType.Failed;
	            }

	            eventArgs.Result = m_exportResult;
                ExportCompletedEvent(this, eventArgs);
            }
            finally
            {
                m_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Process for asynchronous calls.
        /// </summary>
        /// <param name="sender">Generated object.</param>
        /// <param name="e">Invocation options.</param>
        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
           // associate a language to BackgroundWorker
            try
            {
                m_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                // Export runs on a worker thread, so the application locale is applied to it.
                // Localized text built during export then follows that locale. An empty or null
                // code leaves the thread's UI culture unchanged.
                string languageCode = CIwLanguage.GetCurrentLocale().LocaleCode;
                if (!string.IsNullOrEmpty(languageCode))
                {
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo(languageCode);
                }

                object[] args = (object[])e.Argument;
                string dstPath = args[0] as string;
                var policy = (DtImportPolicy)args[1];

                try
                {
                    // Attempt to export all user data to dstPath.
		            m_exportResult = CDtSettingExport.ExportAllUserData(dstPath, policy);
                }
                catch (Exception exception)
                {
                    // Any failure from the export becomes a NG/Failed result instead of
                    // propagating. The completed handler then sees a normal finish with that
                    // result.
                    m_logger.LogErrorException(exception.InnerException);
                    m_exportResult = new CDtExportResult();
		            m_exportResult.Result = DtExportResultKinds.NG;
		            m_exportResult.Error = DtExportErrorType.Failed;	            
                }
            }
            finally
            {
                m_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Used when releasing resources.
        /// </summary>
        /// <param name="disposing">Specifies whether "Dispose" method is called ("true") or the class is discarded in a destructor ("false").</param>
		private void Dispose(bool disposing)
		{
			// Both the worker and the resource are released here. Fields are set to null so a
			// repeated Dispose call does nothing.
			if (disposing)
			{
				if (m_worker != null)
				{
					m_worker.Dispose();
					m_worker = null;
				}
				
				if (m_resource != null)
				{
					m_resource.Close();
					m_resource = null;
				}

				disposing = false;
			}
		}

        /// <summary>
        /// Releases the resource used by the instance of this class.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
