/*
 * Supplies page preview data for a binder document in two modes. In simple mode, the starting
 * state, it builds one cache of image information straight from a prepress creator. In full mode,
 * entered once through Formalize, it delegates to a CDtViewDataCreator that runs background work.
 * In full mode each query pauses that background work unless a caller already paused it, refreshes
 * the last page position, asks the creator and then resumes it. Import progress arrives through
 * SetImportProcessNotify and drives the creator's background requests, while results the creator
 * queues are popped on scheduler tasks and re-raised as UpdateViewData. Errors during an import
 * are swallowed and reported once, through ModelDispatcher, as OccurredException followed by
 * UpdateImportCompleted.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing.Printing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using Selnevel.elroVo.Binder;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Preview;
using Selnevel.elroVo.Binder.Prepress;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Handler.ViewData;
using Selnevel.elroVo.Editor.Integrate.Common;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Handler
{
    /// <summary>
    /// Owns the preview drawer, its named cancel event and the view data creator, and releases all
    /// three in Dispose.
    /// </summary>
    class CDtViewDataHandler : IDisposable
    {
        /// <summary>
        /// Zoom in percent used when the caller gives none; divided by 100 it becomes the scale
        /// 1.0.
        /// </summary>
        private int DEFAULT_ZOOM = 100;

        #region Event
        /// <summary>
        /// Raised with a null sender for TopPageAdded, ImageUpdate and FinishOfAllPages, on
        /// whichever thread produced the notification.
        /// </summary>
        public event EventHandler<CDtUpdateViewDataEventArgs> UpdateViewData;
        /// <summary>
        /// Raised by handleOccurredException with this handler as sender, at most once until the
        /// next StartProcess clears the error flag.
        /// </summary>
        public event EventHandler<Common.Import.CDtOccurredExceptionEventArgs> OccurredException;
        /// <summary>
        /// Raised with null sender and arguments, either after OccurredException (only when that
        /// event has subscribers) or by NotifyViewUpdateCompletedForBackgroundImport while an
        /// import is running.
        /// </summary>
        public event EventHandler UpdateImportCompleted;
        #endregion

        #region Member
        /// <summary>
        /// True until Formalize runs; while true, the preview methods read m_simpleModeCache
        /// instead of the view data creator.
        /// </summary>
        private bool m_isSimpleMode = true;
        private const string LOG_CLASS_NAME = "CDtViewDataHandler";
        /// <summary>
        /// Keeps the handler from being built without a model id, binder file and settings.
        /// </summary>
        private CDtViewDataHandler() { }
        /// <summary>
        /// Target dispatcher for error handling. The constructor sets it to null, so it must be
        /// assigned before the creator can report an exception, because
        /// viewDataCreatorOccurredExceptionEventHandler calls BeginInvoke on it with no null check.
        /// </summary>
        internal Dispatcher ModelDispatcher { get; set; }
        private string m_modelId;
        private bool m_disposed;
        private CDtBinderFile m_binderFile;
        private CDtBinderLibrarySettings m_binderLibrarySettings;
        private CDtImageDrawer m_printPageDrawer;
        /// <summary>
        /// Manual-reset named event that the drawer watches to stop drawing. It is set by
        /// cancelGetPrintPagePreview and reset after every draw.
        /// </summary>
        private EventWaitHandle m_printPageDrawerCancelEvent;
        /// <summary>
        /// Image information built once in simple mode. Formalize sets it back to null.
        /// </summary>
        private CDtImageInformationCache m_simpleModeCache;
        /// <summary>
        /// Set by the first import error and cleared only by StartProcess. While it is set, update
        /// requests, TopPageAdded events and queue handling are skipped.
        /// </summary>
        private bool m_isImportingExcepton;
        /// <summary>
        /// True when a caller paused the creator through SuspendBackgroundProcess. The query
        /// methods then leave the pause in place instead of suspending and resuming around their
        /// own call.
        /// </summary>
        private bool m_isSuspend;
        /// <summary>
        /// True between the StartProcess and EndProcess notifications. It changes how the last page
        /// position is updated and turns most exceptions into OccurredException reports instead of
        /// rethrows.
        /// </summary>
        private bool m_isImporting;
        private CDtViewDataCreator m_viewDataCreator;
        /// <summary>
        /// Composition place passed to the creator for paper counts, image information and resumes.
        /// While importing it moves forward only from creator results and backward only to the
        /// document's last position.
        /// </summary>
        private Common.CDtCompositionPlace m_lastPagePosition;
        /// <summary>
        /// Created lazily on the first queued result with a concurrency level of 1, then reused for
        /// every later pushed-queue task.
        /// </summary>
        private CDtLimitedConcurrencyLevelTaskScheduler m_sequentialTaskScheduler;
        #endregion

        #region Constructor
        /// <summary>
        /// Validates all three arguments before storing anything, so a failed construction leaves
        /// no partly built handler. The creator is not made here; Formalize must run before any
        /// creator-based method, or checkViewDataCreator throws InvalidOperationException.
        /// </summary>
        internal CDtViewDataHandler ( string i_modelId, CDtBinderFile i_binderFile, CDtBinderLibrarySettings i_binderLibrarySettings )
        {
            if ( string.IsNullOrEmpty ( i_modelId ) ) { throw new ArgumentException ( "null or Empty", "i_modelId" ); }
            if ( i_binderLibrarySettings == null ) { throw new ArgumentNullException ( "i_binderLibrarySettings" ); }

            if ( i_binderFile == null ) { throw new ArgumentNullException ( "i_binderFile" ); }
            // Keeps its own string instance of the model id, which later becomes part of the
            // system-wide cancel event name.
            m_modelId = string.Copy ( i_modelId );
            m_disposed = false;
            m_isSimpleMode = true;

            m_binderFile = i_binderFile;
            m_binderLibrarySettings = i_binderLibrarySettings;
            // Starts from a default composition place until a creator or an import supplies the
            // document's real last position.
            m_lastPagePosition = new Common.CDtCompositionPlace ();
            ModelDispatcher = null;
        }
        /// <summary>
        /// Prefixes the base object's text with "Base: " using the current culture.
        /// </summary>
        public override string ToString ()
        {
            return string.Format ( CultureInfo.CurrentCulture, "Base: {0}", base.ToString () );
        }
        #endregion

        #region IDisposable メンバー
        public void Dispose ()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart ( "CDtViewDataHandler.Dispose" );

                // Releases managed resources through Dispose(true), then tells the garbage
                // collector that no finalization is needed for this instance.
                Dispose ( true );
                GC.SuppressFinalize ( this );
                }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd ( "CDtViewDataHandler.Dispose" );
                }
            }

        #endregion

        #region インターナルメソッド
        /// <summary>
        /// Switches from simple to full mode, and has effect only on the first call. It creates the
        /// view data creator with the default paper kind and the device-ready handle, then drops
        /// the simple-mode cache so later queries go through the creator. Later calls find
        /// m_isSimpleMode false and do nothing.
        /// </summary>
        internal void Formalize ( CDtDefaultSettings i_defaultPrintSettings, WaitHandle i_deviceReadyEvent )
        {
            if ( m_isSimpleMode )
            {
                if ( m_viewDataCreator == null )
                {
                    this.initializeViewDataCreator ( i_defaultPrintSettings.PaperSize, i_deviceReadyEvent );
                    }

                if ( m_simpleModeCache != null )
                {
                    // Dropping the cache means initializeImageInformationCache will not rebuild
                    // it, because that method also requires simple mode.
                    m_simpleModeCache = null;
                    }

                m_isSimpleMode = false;
                }
            }

        /// <summary>
        /// 印刷ページプレビューの数を取得する。
        /// </summary>
        internal int GetPrintPagePreviewCount ()
        {
            int result = 0;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart ( "CDtViewDataHandler.GetPrintPagePreviewCount", "Argument1 = {0}", "CDtImageInfo" );
                IList<CDtImageInformation> info = null;

                // The count is taken at the default 100 percent zoom. In simple mode the cache is
                // built at 100 if it does not exist yet, and no rescale is applied, because zoom
                // does not change how many entries there are.
                if ( m_isSimpleMode )
                {
                    initializeImageInformationCache ( DEFAULT_ZOOM );
                    info = m_simpleModeCache.Information;
                    }
                else
                {
                    // In full mode this goes through GetImageInformation, which handles suspending
                    // and resuming the background work. Annotations are always included, and no
                    // prepress remake is forced.
                    info = this.GetImageInformation ( DEFAULT_ZOOM / 100d, false, true ).ImageInformationList;
                    }

                result = info.Count;
                }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd ( "CDtViewDataHandler.GetPrintPagePreviewCount", "Return = {0}", result );
                }

            return result;
            }

        /// <summary>
        /// Returns one WPF Size per print page at the given zoom percent, in the same order as the
        /// image information list.
        /// </summary>
        internal IList<Size> GetAllPrintPagePreviewSize ( int i_zoom )
        {
            List<Size> result = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart ( "CDtViewDataHandler.GetAllPrintPagePreviewSize", "Argument1 = {0}", i_zoom );
                IList<CDtImageInformation> info = null;

                if ( m_isSimpleMode )
                {
                    // Builds the cache at the requested zoom only if it does not exist yet;
                    // otherwise the existing cache is rescaled by the next line.
                    initializeImageInformationCache ( i_zoom );
                    // For example, if the cache was built at 100 and 150 is requested, every entry
                    // is changed to scale 1.5. If 150 is requested again, UpdateZoom finds the
                    // zoom unchanged and does nothing.
                    m_simpleModeCache.UpdateZoom ( i_zoom );
                    info = m_simpleModeCache.Information;
                    }
                else
                {
                    // The percent becomes a scale factor before it reaches the creator, so 75 is
                    // passed as 0.75.
                    info = this.GetImageInformation ( i_zoom / 100d, false, true ).ImageInformationList;
                    }


                result = new List<Size> ();
                foreach ( CDtImageInformation i in info )
                {
                    // Copies only width and height from each entry's ImageSize into a new WPF
                    // Size.
                    Size size = new Size ( i.ImageSize.Width, i.ImageSize.Height );
                    result.Add ( size );
                    }
                }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd ( "CDtViewDataHandler.GetAllPrintPagePreviewSize", "Return = {0}", result );
                }

            return result;
            }

        /// <summary>
        /// 指定された印刷ページ用の印刷ページプレビューを取得する。
        /// </summary>
        /// <param name="i_pageIndex">印刷順番目ページの番号(0～)。</param>
        /// <param name="i_zoom">倍率(%)。</param>
        internal ImageSource GetPrintPagePreview ( int i_pageIndex, int i_zoom, bool i_isOutputAnnotation,
            CancellationToken i_cancellationToken, ref Common.DtPageImageWarning o_imageWarning )
        {
            ImageSource result = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart ( "CDtViewDataHandler.GetPrintPagePreview",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_pageIndex,
                    i_zoom, i_isOutputAnnotation, i_cancellationToken, "o_imageWarning" );
                IList<CDtImageInformation> info = null;

                if ( m_isSimpleMode )
                {
                    initializeImageInformationCache ( i_zoom );
                    m_simpleModeCache.UpdateZoom ( i_zoom );
                    info = m_simpleModeCache.Information;
                    }
                else
                {
                    // Unlike the count and size queries, this one passes the caller's annotation
                    // flag through to the creator.
                    info = this.GetImageInformation ( i_zoom / 100d, false, i_isOutputAnnotation ).ImageInformationList;
                    }

                // An index at or beyond the page count returns null rather than throwing; only the
                // upper bound is checked here.
                if ( i_pageIndex < info.Count )
                {
                    CDtImageInformation i = info[ i_pageIndex ];
                    // The drawing, with its cancellation and warning output, is done by the
                    // overload that takes one image information entry.
                    result = this.GetPrintPagePreview ( i, i_cancellationToken, ref o_imageWarning );
                    }
                }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd ( "CDtViewDataHandler.GetPrintPagePreview", "Return = {0} : Result1 = {1}", result,
                    o_imageWarning );
                }

            return result;
            }

        /// <summary>
        /// Counts output papers up to the current last page position, with the creator paused
        /// during the query unless a caller already paused it.
        /// </summary>
        public int GetOutputPaperCount ()
        {
            int count = 0;
            bool isBackgroundProcess = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart ( "CDtViewDataHandler.GetOutputPaperCount" );
                this.checkViewDataCreator();

                // Suspends only when no outer SuspendBackgroundProcess is active, and remembers
                // that it did, so that only this method's own suspension is undone.
                if ( !m_isSuspend )
                {
                    m_viewDataCreator.SuspendBackgroundProcess ();
                    isBackgroundProcess = true;
                    }

                // Refreshes m_lastPagePosition from the document first, so the creator counts
                // against the current document end, or, during an import, never beyond it.
                this.updateLastPagePosition ();
                count = m_viewDataCreator.GetPaperCount ( m_lastPagePosition );

                if ( isBackgroundProcess )
                {
                    m_viewDataCreator.ResumeBackgroundProcess ( m_lastPagePosition );
                    isBackgroundProcess = false;
                    }
                }
            catch ( OutOfMemoryException ex )
            {
                CDtDefines.LOGGER.LogErrorException ( ex );
                throw;
                }
            catch ( Exception ex )
            {
                // Resumes the background work even on failure, so an error cannot leave the
                // creator paused by this call.
                if ( isBackgroundProcess )
                {
                    m_viewDataCreator.ResumeBackgroundProcess ( m_lastPagePosition );
                    isBackgroundProcess = false;
                    }

                // Outside an import the error is logged and rethrown. During an import it is
                // reported through OccurredException and the method returns 0.
                if ( !m_isImporting )
                {
                    CDtDefines.LOGGER.LogErrorException ( ex );
                    throw;
                    }

                this.processImportingException ( ex );
                }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd ( "CDtViewDataHandler.GetOutputPaperCount", "Return = {0}", count );
                }

            return count;
            }

        /// <summary>
        /// Same suspend, query and resume sequence as GetOutputPaperCount, but returns the paper ID
        /// list. During an import a failure returns null instead of throwing.
        /// </summary>
        public ReadOnlyCollection <int> GetDocumentOutputPaperIDList ()
        {
            ReadOnlyCollection <int> outputPaperIDList = null;
            bool isBackgroundProcess = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart ( "CDtViewDataHandler.GetDocumentOutputPaperIDList" );
                this.checkViewDataCreator();

                if ( !m_isSuspend )
                {
                    m_viewDataCreator.SuspendBackgroundProcess ();
                    isBackgroundProcess = true;
                    }

                this.updateLastPagePosition ();
                outputPaperIDList = m_viewDataCreator.GetPaperIDList ( m_lastPagePosition );

                if ( isBackgroundProcess )
                {
                    m_viewDataCreator.ResumeBackgroundProcess ( m_lastPagePosition );
                    isBackgroundProcess = false;
                    }
                }
            catch ( OutOfMemoryException ex )
            {
                CDtDefines.LOGGER.LogErrorException ( ex );
                throw;
                }
            catch ( Exception ex )
            {
                if ( isBackgroundProcess )
                {
                    m_viewDataCreator.ResumeBackgroundProcess ( m_lastPagePosition );
                    isBackgroundProcess = false;
                    }

                if ( !m_isImporting )
                {
                    CDtDefines.LOGGER.LogErrorException ( ex );
                    throw;
                    }

                this.processImportingException ( ex );
                }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd ( "CDtViewDataHandler.GetDocumentOutputPaperIDList", "Return = {0}",
                    outputPaperIDList );
                }

            return outputPaperIDList;
            }
        #endregion

        #region 内部メソッド

        /// <summary>
        /// 指定された印刷ページ用の印刷ページプレビューを取得する。
        /// </summary>
        /// <param name="i_imageInformation">印刷ページ用の印刷ページプレビュー情報。</param>
        internal ImageSource GetPrintPagePreview ( CDtImageInformation i_imageInformation,
            CancellationToken i_cancellationToken, ref Common.DtPageImageWarning o_imageWarning )
        {
            ImageSource result = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart ( "CDtViewDataHandler.GetPrintPagePreview",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", "CDtImageInformation", i_cancellationToken,
                    "o_imageWarning" );
                if ( i_imageInformation == null )
                {
                    throw new ArgumentNullException ( "i_imageInformation" );
                    }

                this.initializePrintPageDrawer();

                // While drawing, cancelling the token sets the named cancel event, which the
                // drawer was given by name. Disposing the registration detaches the callback once
                // Draw returns.
                using ( CancellationTokenRegistration register = i_cancellationToken.Register ( this.cancelGetPrintPagePreview ) )
                {
                    result = m_printPageDrawer.Draw ( i_imageInformation, ref o_imageWarning );
                    }
                }
            finally
            {
                // Resets the manual-reset event even when Draw throws; otherwise a cancel from one
                // call would stay signalled and stop the next drawing.
                if ( m_printPageDrawerCancelEvent != null )
                {
                    m_printPageDrawerCancelEvent.Reset ();
                    }

                CDtDefines.LOGGER.LogFunctionEnd ( "CDtViewDataHandler.GetPrintPagePreview", "Return = {0} : Result1 = {1}", result,
                    o_imageWarning );
                }

            return result;
            }

        /// <summary>
        /// Full-mode source of image information for all preview queries. Through the creator it
        /// yields the image information at the given scale and up to the last page position. If the
        /// creator fails during an import, the failure is reported and null is returned.
        /// </summary>
        internal CDtImageInformationData GetImageInformation ( double i_zoom, bool i_prepressForcedRemake, bool i_isOutputAnnotation )
        {
            CDtImageInformationData result = null;
            bool isBackgroundProcess = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart ( "CDtViewDataHandler.GetImageInformation", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_zoom, i_prepressForcedRemake, i_isOutputAnnotation );
                this.checkViewDataCreator ();

                if ( !m_isSuspend )
                {
                    m_viewDataCreator.SuspendBackgroundProcess ();
                    isBackgroundProcess = true;
                    }

                this.updateLastPagePosition ();
                // The forced-remake and annotation flags pass through unchanged;
                // m_lastPagePosition has just been refreshed by updateLastPagePosition.
                result = m_viewDataCreator.CreateImageInformation ( i_zoom, i_prepressForcedRemake, m_lastPagePosition, i_isOutputAnnotation );

                if ( isBackgroundProcess )
                {
                    m_viewDataCreator.ResumeBackgroundProcess ( m_lastPagePosition );
                    isBackgroundProcess = false;
                    }
                }
            catch ( OutOfMemoryException ex )
            {
                CDtDefines.LOGGER.LogErrorException ( ex );
                throw;
                }
            catch ( Exception ex )
            {
                if ( isBackgroundProcess )
                {
                    m_viewDataCreator.ResumeBackgroundProcess ( m_lastPagePosition );
                    isBackgroundProcess = false;
                    }

                if ( !m_isImporting )
                {
                    CDtDefines.LOGGER.LogErrorException ( ex );
                    throw;
                    }

                this.processImportingException ( ex );
                }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd ( "CDtViewDataHandler.GetImageInformation", "Return = {0}", result );
                }

            return result;
            }

        /// <summary>
        /// Returns true only when the smoothing actually changed, which lets callers skip redrawing
        /// when the same mode is set again.
        /// </summary>
        internal bool SetPreviewSmoothing ( DtImageSmoothing i_imageSmoothing )
        {
            bool result = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart ( "CDtViewDataHandler.SetPreviewSmoothing", "Argument1 = {0}", i_imageSmoothing );
                // Creates the drawer on first use, so settings can be applied before any preview
                // has been drawn.
                this.initializePrintPageDrawer();

                if ( m_printPageDrawer.Smooth != i_imageSmoothing )
                {
                    m_printPageDrawer.Smooth = i_imageSmoothing;
                    result = true;
                    }
                }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd ( "CDtViewDataHandler.SetPreviewSmoothing", "Return = {0}", result );
                }

            return result;
            }

        /// <summary>
        /// Sets the drawer's color-mode flag every time, with no change check and no return value.
        /// </summary>
        internal void SetPreviewWithColorMode ( bool i_previewWithColorMode )
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart ( "CDtViewDataHandler.SetPreviewWithColorMode", "Argument1 = {0}", i_previewWithColorMode );
                this.initializePrintPageDrawer();
                m_printPageDrawer.PreviewWithColorMode = i_previewWithColorMode;
                }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd ( "CDtViewDataHandler.SetPreviewWithColorMode" );
                }
            }

        /// <summary>
        /// Pauses the creator on behalf of a caller and sets m_isSuspend, so the query methods stop
        /// managing the pause themselves until ResumeBackgroundProcess runs.
        /// </summary>
        internal void SuspendBackgroundProcess ()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart ( "CDtViewDataHandler.SuspendBackgroundProcess" );
                this.checkViewDataCreator ();
                m_viewDataCreator.SuspendBackgroundProcess ();
                m_isSuspend = true;
                }
            catch ( OutOfMemoryException ex )
            {
                CDtDefines.LOGGER.LogErrorException ( ex );
                throw;
                }
            catch ( Exception ex )
            {
                if ( !m_isImporting )
                {
                    CDtDefines.LOGGER.LogErrorException ( ex );
                    throw;
                    }

                this.processImportingException ( ex );
                }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd ( "CDtViewDataHandler.SuspendBackgroundProcess" );
                }
            }

        /// <summary>
        /// Ends a caller's pause. Outside an import it first resets the last page position to a
        /// default place, so the creator resumes from there; during an import it resumes from the
        /// tracked position.
        /// </summary>
        internal void ResumeBackgroundProcess ()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart ( "CDtViewDataHandler.ResumeBackgroundProcess" );
                this.checkViewDataCreator ();

                if ( !m_isImporting )
                {
                    m_lastPagePosition = new Common.CDtCompositionPlace ();
                    }

                if ( m_isSuspend )
                {
                    m_viewDataCreator.ResumeBackgroundProcess ( m_lastPagePosition );
                    // The flag is copied back from the creator rather than cleared, so it stays
                    // true if the creator still reports itself as suspended after the resume.
                    m_isSuspend = m_viewDataCreator.IsSuspended;
                    }
                }
            catch ( OutOfMemoryException ex )
            {
                CDtDefines.LOGGER.LogErrorException ( ex );
                throw;
                }
            catch ( Exception ex )
            {
                if ( !m_isImporting )
                {
                    CDtDefines.LOGGER.LogErrorException ( ex );
                    throw;
                    }

                this.processImportingException ( ex );
                }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd ( "CDtViewDataHandler.ResumeBackgroundProcess" );
                }
            }

        /// <summary>
        /// Maps import lifecycle notifications onto the creator. Every non-memory exception,
        /// including the InvalidOperationException raised when Formalize has not run yet, is
        /// reported through processImportingException instead of being thrown to the importer.
        /// </summary>
        internal void SetImportProcessNotify ( Common.Import.DtImportProcessNotify i_notify, object i_value )
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart ( "CDtViewDataHandler.SetImportProcessNotify", "Argument1 = {0} : Argument2 = {1}",
                    i_notify, i_value );
                this.checkViewDataCreator ();

                switch ( i_notify )
                {
                    // Starts the creator's background work, marks the import as running, clears
                    // any earlier import error and starts tracking from the document's current
                    // last position.
                    case Common.Import.DtImportProcessNotify.StartProcess:
                        m_viewDataCreator.BeginBackgroundProcess ();
                        m_isImporting = true;
                        m_isImportingExcepton = false;
                        m_lastPagePosition = ( (Common.CDtDocumentCompositionEditor) m_binderFile.EditDocument ).GetLastPosition ();
                        break;

                    case Common.Import.DtImportProcessNotify.BeginImportAction:
                        // After an import error, update requests are no longer sent, so the
                        // creator stops producing views for the failed import.
                        if ( !m_isImportingExcepton )
                        {
                            m_viewDataCreator.RequestBackgroundProcess ( DtViewDataCreatorRequest.UpdateStart );
                            }

                        break;

                    case Common.Import.DtImportProcessNotify.ExecPreprocessOfImport:
                        if ( !m_isImportingExcepton )
                        {
                            m_viewDataCreator.RequestBackgroundProcess ( DtViewDataCreatorRequest.Update );
                            }

                        break;

                    case Common.Import.DtImportProcessNotify.InsertedPage:
                        if ( !m_isImportingExcepton )
                        {
                            m_viewDataCreator.RequestBackgroundProcess ( DtViewDataCreatorRequest.Update );
                            }

                        break;

                    // UpdateEnd is requested even after an error, unlike UpdateStart and Update.
                    case Common.Import.DtImportProcessNotify.FinishImportAction:
                        m_viewDataCreator.RequestBackgroundProcess ( DtViewDataCreatorRequest.UpdateEnd );
                        break;

                    // Only clears the importing flag; the creator's background work is not ended
                    // here, which happens only in Dispose.
                    case Common.Import.DtImportProcessNotify.EndProcess:
                        m_isImporting = false;
                        break;

                    // Raised synchronously on the caller's thread with no event data, and skipped
                    // after an import error.
                    case Common.Import.DtImportProcessNotify.TopPageAdded:
                        if ( !m_isImportingExcepton )
                        {
                            this.raiseUpdateViewDataEvent ( DtUpdateViewDataEventKind.TopPageAdded, null );
                            }

                        break;

                    default:
                        break;
                    }
                }
            catch ( OutOfMemoryException ex )
            {
                CDtDefines.LOGGER.LogErrorException ( ex );
                throw;
                }
            catch ( Exception ex )
            {
                this.processImportingException ( ex );
                }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd ( "CDtViewDataHandler.SetImportProcessNotify" );
                }
            }

        /// <summary>
        /// イベントリスナーにUpdateEndを通知する。
        /// <para>UpdateStartからUpdate1回目の間にOccurredExceptionが発生した場合用。</para>
        /// <para>OccurredException発行後、UpdateImportCompleted</para>
        /// </summary>
        public void NotifyViewUpdateCompletedForBackgroundImport ()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart ( "CDtViewDataHandler.NotifyViewUpdateCompletedForBackgroundImport" );
                // Covers an error that occurs between UpdateStart and the first Update. It signals
                // completion only while an import is marked running and someone is subscribed.
                if ( this.UpdateImportCompleted != null && m_isImporting )
                {
                    this.UpdateImportCompleted ( null, null );
                    }
                }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd ( "CDtViewDataHandler.NotifyViewUpdateCompletedForBackgroundImport" );
                }
            }
        #endregion

        #region Protected メソッド
        /// <summary>
        /// 使用しているリソースを破棄する。このメソッドからのみ呼び出される。
        /// </summary>
        protected virtual void Dispose ( bool i_disposing )
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart ( "CDtViewDataHandler.Dispose" );
                // The m_disposed guard makes repeated Dispose calls harmless. With i_disposing
                // false, only the flag is set.
                if ( !m_disposed )
                {
                    if ( i_disposing )
                    {
                        // Closes the named event before disposing the drawer that watches it, and
                        // clears each field so later null checks skip it.
                        if ( m_printPageDrawerCancelEvent != null )
                        {
                            m_printPageDrawerCancelEvent.Close ();
                            m_printPageDrawerCancelEvent = null;
                            }

                        if ( m_printPageDrawer != null )
                        {
                            m_printPageDrawer.Dispose ();
                            m_printPageDrawer = null;
                            }

                        if ( m_viewDataCreator != null )
                        {
                            // Ends the creator's background work before disposing it.
                            m_viewDataCreator.EndBackgroundProcess ();
                            m_viewDataCreator.Dispose ();
                            m_viewDataCreator = null;
                            }
                        }
                    m_disposed = true;
                    }
                }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd ( "CDtViewDataHandler.Dispose" );
                }
            }
        #endregion

        #region プライベートメソッド

        /// <summary>
        /// Creates the creator once, subscribes to its exception and pushed-queue events, and seeds
        /// the last page position from the edit document. The cast means EditDocument must be a
        /// CDtDocumentCompositionEditor.
        /// </summary>
        private void initializeViewDataCreator ( PaperKind i_defaultPaper, WaitHandle i_deviceReadyEvent )
        {
            if ( m_viewDataCreator == null )
            {
                m_viewDataCreator = new CDtViewDataCreator ( m_binderFile, m_binderLibrarySettings, i_defaultPaper, i_deviceReadyEvent );
                m_viewDataCreator.OccurredException += this.viewDataCreatorOccurredExceptionEventHandler;
                m_viewDataCreator.PushedQueue += this.viewDataCreatorPushedQueueEventHandler;

                m_lastPagePosition = ( (Common.CDtDocumentCompositionEditor) m_binderFile.EditDocument ).GetLastPosition ();
                }
            }


        /// <summary>
        /// 印刷ページプレビューの作成クラスを初期化する。
        /// (作成クラスが未作成だったら作成する)
        /// </summary>
        private void initializePrintPageDrawer ()
        {
            // Throws InvalidOperationException if no binder file is present; the drawer cannot be
            // built without one.
            if ( m_binderFile == null )
            {
                throw new InvalidOperationException ( "m_binderFileがnull" );
                }

            if ( m_printPageDrawer == null )
            {
                m_printPageDrawer = new CDtImageDrawer ( m_binderFile );
                // The cancel event is an operating-system named event. Including the model id
                // gives each model its own name, and the drawer is given only the name, not the
                // handle.
                string eventName = "DrawPrintPageCancelEvent" + m_modelId;
                m_printPageDrawerCancelEvent = new EventWaitHandle ( false, EventResetMode.ManualReset, eventName );
                m_printPageDrawer.ImageCreateCancelEventName = eventName;
                // Defaults applied once at creation: high-quality bilinear smoothing and color
                // preview. SetPreviewSmoothing and SetPreviewWithColorMode change them later.
                m_printPageDrawer.Smooth = DtImageSmoothing.imagingSmoothingModeHighQualityBilinear;
                m_printPageDrawer.PreviewWithColorMode = true;
                }
            }

        /// <summary>
        /// ImageInformationのキャッシュを初期化する。
        /// (キャッシュが未作成だったら作成する)
        /// </summary>
        private void initializeImageInformationCache ( int i_zoom )
        {
            // Builds the cache only in simple mode and only once, so the zoom given on the first
            // call is the zoom the cache starts at.
            if ( m_isSimpleMode && m_simpleModeCache == null )
            {
                CDtPrepressCreator prepressCreator = null;
                try
                {
                    prepressCreator = new CDtPrepressCreator ( m_binderFile, m_binderLibrarySettings );
                    prepressCreator.IsActive = true;
                    // The prepress list is built with the creator active and false passed to
                    // Create, then copied into a Collection for the parameter object.
                    Collection <CDtPrepress> prepressList = new Collection <CDtPrepress> ( prepressCreator.Create ( false ) );

                    // ImageInformationの作成
                    IList<CDtImageInformation> imageInformationList = CDtPreviewCreator.CreateInformationList ( this.createInformationCreationParameter (
                        prepressList, i_zoom / 100d ) );

                    // The cache keeps the zoom it was built at, so UpdateZoom can tell whether a
                    // rescale is needed.
                    m_simpleModeCache = new CDtImageInformationCache ( imageInformationList, i_zoom );
                    }
                finally
                {
                    // The prepress creator is disposed even when building the list throws, and no
                    // cache is stored in that case.
                    if ( prepressCreator != null )
                    {
                        prepressCreator.Dispose();
                        prepressCreator = null;
                        }
                    }
                }
            }

        /// <summary>
        /// Bundles the prepress list with the document's print settings and print mode at the given
        /// scale.
        /// </summary>
        private CDtInformationCreationParameter createInformationCreationParameter ( Collection <CDtPrepress> i_prepressList, double i_zoom )
        {
            // ChangePosition = { ... } is a nested initializer: it sets PrepressIndex and
            // LayoutedPageIndex to -1 on the object the property already holds, not on a new one.
            // IsCompleted is true and no callback is set.
            return new CDtInformationCreationParameter ( i_prepressList )
            {
                ChangePosition = { PrepressIndex = -1, LayoutedPageIndex = -1 },
                IsCompleted = true,
                EditDocument = m_binderFile.EditDocument,
                DocumentPrintSettings = m_binderFile.EditDocument.GetDocumentPrintSettings (),
                PrintMode = m_binderFile.GetPrintMode (),
                Scale = i_zoom,
                Callback = null
                };
            }

        /// <summary>
        /// Token callback that signals the drawer's cancel event. It does nothing if the event was
        /// never created or has been closed.
        /// </summary>
        private void cancelGetPrintPagePreview ()
        {
            if ( m_printPageDrawerCancelEvent != null )
            {
                m_printPageDrawerCancelEvent.Set ();
                }
            }

        /// <summary>
        /// Guard for every creator-based call. It throws InvalidOperationException, after logging
        /// its message, before Formalize or after Dispose.
        /// </summary>
        private void checkViewDataCreator ()
        {
            if ( m_viewDataCreator == null || m_disposed )
            {
                InvalidOperationException exception = new InvalidOperationException ( "m_viewDataCreator==null || m_disposed==true." );
                CDtDefines.LOGGER.LogError ( "{0}", exception.Message );
                throw exception;
                }
            }

        /// <summary>
        /// Builds the event arguments and raises UpdateViewData only when there is a subscriber, on
        /// the calling thread.
        /// </summary>
        private void raiseUpdateViewDataEvent ( DtUpdateViewDataEventKind i_eventKind, object i_eventData )
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart ( "CDtViewDataHandler.raiseUpdateViewDataEvent", "Argument1 = {0} : Argument2 = {1}",
                    i_eventKind, i_eventData );

                if ( this.UpdateViewData != null )
                {
                    CDtUpdateViewDataEventArgs eventArgs = new CDtUpdateViewDataEventArgs ();
                    eventArgs.EventKind = i_eventKind;
                    eventArgs.EventData = i_eventData;

                    this.UpdateViewData ( null, eventArgs );
                    }
                }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd ( "CDtViewDataHandler.raiseUpdateViewDataEvent" );
                }
            }

        #region ビューデータ作成クラスイベント発生時の処理
        /// <summary>
        /// Handles each creator push by starting one task that pops one result. The tasks run on
        /// the shared scheduler rather than on the creator's thread. Pushes that arrive after an
        /// import error are ignored.
        /// </summary>
        private void viewDataCreatorPushedQueueEventHandler ( object i_sender, EventArgs i_eventArgs )
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart ( "CDtViewDataHandler.viewDataCreatorPushedQueueEventHandler", "Argument1 = {0} : Argument2 = {1}",
                    i_sender, i_eventArgs );
                if ( !m_isImportingExcepton )
                {
                    var task = new Task ( () => handleViewDataCreatorPushedQueue () );
                    if ( m_sequentialTaskScheduler == null )
                    {
                        // Created on first use with concurrency level 1 and reused for all later
                        // pushes.
                        m_sequentialTaskScheduler = new CDtLimitedConcurrencyLevelTaskScheduler ( 1 );
                        }

                    task.Start ( m_sequentialTaskScheduler );

                    // Disposes the task after it completes, whatever its outcome.
                    task.ContinueWith ( _ =>
                        {
                            task.Dispose ();
                            task = null;
                            } );
                    }
                }
            catch ( OutOfMemoryException ex )
            {
                CDtDefines.LOGGER.LogErrorException ( ex );
                throw;
                }
            catch ( Exception ex )
            {
                this.processImportingException ( ex );
                }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd ( "CDtViewDataHandler.viewDataCreatorPushedQueueEventHandler" );
                }
            }

        /// <summary>
        /// Pops one asynchronous result and turns it into an UpdateViewData event. A null result
        /// and result kinds other than ImageUpdate and FinishOfAllPages are ignored.
        /// </summary>
        private void handleViewDataCreatorPushedQueue ()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart ( "CDtViewDataHandler.handleViewDataCreatorPushedQueue" );
                this.checkViewDataCreator ();
                // Exceptions here, including a handler disposed while the task waited, are
                // reported through processImportingException and not thrown, except
                // OutOfMemoryException.
                CDtViewDataCreatorResult result = m_viewDataCreator.PopAsynchronousModeResult ();

                if ( result != null )
                {
                    if ( result.ResultKind.Equals ( DtViewDataCreatorResultKind.ImageUpdate ) )
                    {
                        CDtViewUpdateInformation updateInformation = result.ResultData as CDtViewUpdateInformation;
                        CDtImageUpdateInformation imageUpdate = updateInformation.ImageUpdateInformation;

                        // During an import the tracked position only moves forward: it takes the
                        // update's LastPlace when that place compares greater than the current
                        // one.
                        if ( m_isImporting && ( m_lastPagePosition.CompareTo ( imageUpdate.LastPlace ) < 0 ) )
                        {
                            m_lastPagePosition = imageUpdate.LastPlace;
                            }

                        this.raiseUpdateViewDataEvent ( DtUpdateViewDataEventKind.ImageUpdate, updateInformation );
                        }
                    else if ( result.ResultKind.Equals ( DtViewDataCreatorResultKind.FinishOfAllPages ) )
                    {
                        raiseUpdateViewDataEvent ( DtUpdateViewDataEventKind.FinishOfAllPages, null );
                        }
                    }
                }
            catch ( OutOfMemoryException ex )
            {
                CDtDefines.LOGGER.LogErrorException ( ex );
                throw;
                }
            catch ( Exception ex )
            {
                this.processImportingException ( ex );
                }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd ( "CDtViewDataHandler.handleViewDataCreatorPushedQueue" );
                }
            }

        /// <summary>
        /// Creator errors are always posted to ModelDispatcher at Background priority, so
        /// handleOccurredException runs on that dispatcher's thread and never on the creator's
        /// thread.
        /// </summary>
        private void viewDataCreatorOccurredExceptionEventHandler ( object i_sender, Common.Import.CDtOccurredExceptionEventArgs i_eventArgs )
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart ( "CDtViewDataHandler.viewDataCreatorOccurredExceptionEventHandler",
                    "Argument1 = {0} : Argument2 = {1}", i_sender, i_eventArgs );

                Action<Common.Import.CDtOccurredExceptionEventArgs> handleOccurredException =
                    this.handleOccurredException;

                this.ModelDispatcher.BeginInvoke ( DispatcherPriority.Background, handleOccurredException, i_eventArgs );
                }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd ( "CDtViewDataHandler.viewDataCreatorOccurredExceptionEventHandler" );
                }
            }

        /// <summary>
        /// Turns a caught exception into OccurredException arguments and runs
        /// handleOccurredException on ModelDispatcher: directly when already on that dispatcher's
        /// thread, otherwise by posting it at Background priority.
        /// </summary>
        private void processImportingException ( Exception i_exception )
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart ( "CDtViewDataHandler.processImportingException", "Argument1 = {0}", i_exception );

                Common.Import.CDtOccurredExceptionEventArgs eventArgs = new Common.Import.CDtOccurredExceptionEventArgs ( i_exception );
                // On a thread with no dispatcher, such as a scheduler task, CurrentDispatcher
                // creates a new one. That dispatcher cannot equal ModelDispatcher, so the handling
                // is posted.
                Dispatcher dispatcher = Dispatcher.CurrentDispatcher;

                if ( object.Equals ( ModelDispatcher, dispatcher ) )
                {
                    this.handleOccurredException ( eventArgs );
                    }
                else
                {
                    Action<Common.Import.CDtOccurredExceptionEventArgs> handleOccurredException =
                        this.handleOccurredException;

                    ModelDispatcher.BeginInvoke ( DispatcherPriority.Background, handleOccurredException, eventArgs );
                    }
                }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd ( "CDtViewDataHandler.processImportingException" );
                }
            }

        /// <summary>
        /// Reports only the first error of an import; later calls find the flag set and do nothing
        /// until StartProcess clears it.
        /// </summary>
        private void handleOccurredException ( Common.Import.CDtOccurredExceptionEventArgs i_eventArgs )
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart ( "CDtViewDataHandler.handleOccurredException", "Argument1 = {0}", i_eventArgs );

                if ( !m_isImportingExcepton )
                {
                    m_isImportingExcepton = true;

                    // Undoes a caller's pause so the creator is not left suspended after the
                    // failure.
                    if ( m_isSuspend )
                    {
                        m_viewDataCreator.ResumeBackgroundProcess ( m_lastPagePosition );
                        m_isSuspend = false;
                        }

                    // Resets the tracked position to a default place, dropping the import's
                    // progress.
                    m_lastPagePosition = new Common.CDtCompositionPlace ();

                    // UpdateImportCompleted is raised only inside this check, so with no
                    // OccurredException subscriber neither event fires, although the error flag is
                    // still set.
                    if ( this.OccurredException != null )
                    {
                        this.OccurredException ( this, i_eventArgs );

                        if ( this.UpdateImportCompleted != null )
                        {
                            this.UpdateImportCompleted ( null, null );
                            CDtDefines.LOGGER.LogComment ( 1, "Error Completed Import." );
                            }
                        }
                    }
                }
            catch ( Exception ex )
            {
                CDtDefines.LOGGER.LogErrorException ( ex );
                throw;
                }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd ( "CDtViewDataHandler.handleOccurredException" );
                }
            }
        #endregion ビューデータ作成クラスイベント発生時の処理


        /// <summary>
        /// ラストページ情報を更新
        /// </summary>
        private void updateLastPagePosition ()
        {
            // Reads the document's current last position; EditDocument must be a
            // CDtDocumentCompositionEditor.
            Common.CDtCompositionPlace lastPosition
                = ( (Common.CDtDocumentCompositionEditor) m_binderFile.EditDocument ).GetLastPosition ();

            // Outside an import, the tracked position simply follows the document.
            if ( !m_isImporting )
            {
                m_lastPagePosition = lastPosition;
                }
            else
            {
                // During an import the tracked position only moves back to the document's end when
                // it lies beyond it; moving forward comes from creator results.
                if ( 0 < m_lastPagePosition.CompareTo ( lastPosition ) )
                {
                    m_lastPagePosition = lastPosition;
                    }
                }
            }
        #endregion プライベートメソッド

        #region クラス
        /// <summary>
        /// 表示用データクラス
        /// </summary>
        private class CDtImageInformationCache
        {
            #region プロパティ
            /// <summary>
            /// Returns a new read-only wrapper over the same cached list on every call, so later
            /// UpdateZoom rescales are visible through earlier wrappers too.
            /// </summary>
            internal ReadOnlyCollection <CDtImageInformation> Information
            {
                get {
                    return new ReadOnlyCollection <CDtImageInformation> ( m_cachedInformation );
                    }
                }
            #endregion プロパティ

            #region メンバ変数

            private const string LOG_CLASS_NAME = "CDtImageInformationCache";

            /// <summary>
            /// Zoom in percent that the cached entries are currently scaled to.
            /// </summary>
            int m_zoom;

            IList <CDtImageInformation> m_cachedInformation;
            #endregion メンバ変数

            #region コンストラクタ
            /// <summary>
            /// Keeps the cache from being created without a list and a zoom.
            /// </summary>
            private CDtImageInformationCache ()
            {
                }

            /// <summary>
            /// Stores the given list itself rather than a copy, together with the zoom it was built
            /// at.
            /// </summary>
            internal CDtImageInformationCache ( IList <CDtImageInformation> i_imageInformationList, int i_zoom )
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart ( "CDtImageInformationCache.CDtImageInformationCache", "Argument1 = {0} : Argument2 = {1}",
                        i_imageInformationList, i_zoom );

                    m_cachedInformation = i_imageInformationList;
                    m_zoom = i_zoom;
                    }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd ( "CDtImageInformationCache.CDtImageInformationCache" );
                    }
                }
            #endregion コンストラクタ

            #region 内部メソッド
            /// <summary>
            /// 指定された倍率情報を更新する。
            /// </summary>
            internal void UpdateZoom ( int i_zoom )
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart ( "CDtImageInformationCache.UpdateZoom", "Argument1 = {0}", i_zoom );
                    // Rescales only when the zoom differs. Each entry is changed in place to zoom
                    // / 100, so a request for 50 gives every entry ChangeScale(0.5).
                    if ( m_zoom != i_zoom )
                    {
                        m_zoom = i_zoom;
                        double newScale = m_zoom / 100d;

                        for ( int i = 0; i < m_cachedInformation.Count; i++ )
                        {
                            m_cachedInformation[ i ].ChangeScale ( newScale );
                            }
                        }
                    }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd ( "CDtImageInformationCache.UpdateZoom" );
                    }
                }
            #endregion 内部メソッド
            }
        #endregion クラス
        }
    }
