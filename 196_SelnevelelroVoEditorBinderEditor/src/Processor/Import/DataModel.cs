using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;

using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Import;

namespace Selnevel.elroVo.Editor.Binder.Editor.Processor.Import
{
    /// <summary>
    /// Importer Process notification event arguments
    /// </summary>
    /// <remarks>
    /// It provides the notification event arguments for exchanging the notification event between the foreground thread and background thread
    /// </remarks>
    public class CDtImporterProcessNotifyEventArgs : EventArgs
    {
        #region Public Properties

        /// <summary>
        /// Get/Set the importer Process Notify value
        /// </summary>
        public DtImporterProcessNotify Notify { get; set; }

        /// <summary>
        /// Get/Set the object value related to importer Process notification event
        /// </summary>
        public object Value { get; set; }
        #endregion Public Properites
        #region Constructor
        /// <summary>
        /// Default Constructor of CDtImporterProcessNotifyEventArgs.
        /// </summary>
        public CDtImporterProcessNotifyEventArgs()
        {
        }
        #endregion
        #region Public Method
        /// <summary>
        /// Override the ToString function
        /// </summary>
        /// <returns>string value for the notification type</returns>
        public override string ToString()
        {
            // base.ToString gives the type name, and Value may be any object or null.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} Notify: {1} Value: {2}", base.ToString(), Notify, Value);
        }
        #endregion
    }


    /// <summary>
    /// Importer Process result event arguments
    /// </summary>
    /// <remarks>
    /// It provides the result event arguments of the import file.
    /// </remarks>
    internal class CDtImportProcessCompletedEventArgs : EventArgs
    {
        #region Public Properties

        /// <summary>
        /// Get/Set the Import Proces File value
        /// </summary>
        public CDtImportProcessFile ImportProcessFile { get; set; }

        #endregion Public Properites
        #region Constructor
        /// <summary>
        /// Default Constructor of CDtImportProcessCompletedEventArgs.
        /// </summary>
        public CDtImportProcessCompletedEventArgs()
        {
        }
        #endregion
    }
    /// <summary>
    /// Import process file.
    /// </summary>
    /// <remarks>
    /// It contains the information of the input, global settings and import result with filename to save the converted PDF.
    /// </remarks>
    internal class CDtImportProcessFile
    {
        #region Public Properties
        /// <summary>
        /// Get/Set the Job ID
        /// </summary>
        public uint JobID { get; set; }

        /// <summary>
        /// Get/Set the Import File
        /// </summary>
        public CDtImportFile ImportFile { get; set; }

        /// <summary>
        /// Get/Set the Converted Pdf Path
        /// </summary>
        public string ConvertedPdfPath { get; set; }
        #endregion Public Properites
        #region Constructors
        /// <summary>
        /// Default Constructor of CDtImportProcessFile.
        /// </summary>
        public CDtImportProcessFile()
        {
            // The start log is inside try so that the end entry is written even if the body
            // throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                // A new job starts with ID 0 and an empty path rather than null. ImportFile stays
                // null until it is assigned.
                JobID = 0;
                ConvertedPdfPath = string.Empty;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Copy Constructor of CDtImportProcessFile copy the values of the source instance
        /// </summary>
        /// <param name="i_processFile">CDtImportProcessFile instance containing value to be copied</param>
        public CDtImportProcessFile(CDtImportProcessFile i_processFile)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_processFile);
                // A null source throws here, after the start has been logged. The finally block
                // still logs the end.
                JobID = i_processFile.JobID;
                // A source without an import file leaves the copy's ImportFile null too.
                if (i_processFile.ImportFile != null)
                {
                    // The import file is cloned rather than shared, so results set on one copy do
                    // not show up in the other.
                    ImportFile = i_processFile.ImportFile.DeepClone();
                }
                ConvertedPdfPath = i_processFile.ConvertedPdfPath;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Deep Clone of instance variables of CDtImportProcessFile
        /// </summary>
        /// <returns>CDtImportProcessFile instance containing the deep copied values</returns>
        public CDtImportProcessFile DeepClone()
        {
            // Delegates to the copy constructor, so the clone has the same JobID and path and its
            // own import file.
            return new CDtImportProcessFile(this);
        }

        /// <summary>
        /// Set the result of Importing
        /// </summary>
        /// <param name="i_result">Indicates Import Result state</param>
        /// <param name="i_exception">Indicates Exception</param>
        public void SetResult(DtImportResult i_result, Exception i_exception)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_result, i_exception);
                // ImportFile must be set before this call, or the field assignments below throw
                // NullReferenceException.
                CDtImportFile importFileCpy = this.ImportFile;
                importFileCpy.Result = i_result;
                importFileCpy.Exception = i_exception;
                this.ImportFile = importFileCpy;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Set the result of Importing
        /// </summary>
        /// <param name="i_result">Indicates Import Result state</param>
        /// <param name="i_exception">Indicates Exception</param>
        /// <param name="i_excludedPages">Indicates list containing the Excluded pages</param>
        public void SetResult(DtImportResult i_result, Exception i_exception, IList<int> i_excludedPages)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_result, i_exception, i_excludedPages);
                // ImportFile must be set before this call, or this line throws
                // NullReferenceException when the fields are assigned.
                CDtImportFile importFileCpy = this.ImportFile;
                importFileCpy.Result = i_result;
                importFileCpy.Exception = i_exception;
                // Pages are appended to any already recorded, not replaced. A second call adds its
                // pages again, duplicates included. A null list throws here.
                foreach (int page in i_excludedPages)
                {
                    importFileCpy.ExcludedPages.Add(page);
                }
                this.ImportFile = importFileCpy;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Override the ToString function
        /// </summary>
        /// <returns>string value for the Importing files</returns>
        public override string ToString()
        {
            // ImportFile and ConvertedPdfPath may be null here; string.Format writes null
            // arguments as empty text.
            return string.Format(CultureInfo.CurrentCulture, "JobID: {0} ImportFile: {1} ConvertedPdfPath: {2}", JobID, ImportFile, ConvertedPdfPath);
        }
        #endregion
    }

    /// <summary>
    /// Import Process Thread events
    /// </summary>
    internal class CDtImportThreadEvents : IDisposable
    {
        #region Private Fields

        /// <summary>
        /// Holds the WaitHandle array
        /// </summary>
        private WaitHandle[] m_eventArray;

        /// <summary>
        /// Holds the ManualResetEvent for indicating EXITTHREADEVENT
        /// </summary>
        private ManualResetEvent m_exitThreadEvent;
        /// <summary>
        /// Holds the ManualResetEvent for indicating RUNEVENT
        /// </summary>
        private ManualResetEvent m_runEvent;

        /// <summary>
        /// Holds the ManualResetEvent for indicating CHECKEVENT
        /// </summary>
        private ManualResetEvent m_checkEvent;

        /// <summary>
        /// Holds the EventArray Index value for the ExitThread
        /// </summary>
        private int m_exitThreadEventIndex;

        #endregion

        /// <summary>
        /// Default Constructor of CDtImportThreadEvents.
        /// </summary>
        public CDtImportThreadEvents()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                // All three are manual-reset and start unsignaled. Once set, an event stays set
                // for every waiter until Reset is called.
                m_exitThreadEvent = new ManualResetEvent(false);
                m_runEvent = new ManualResetEvent(false);
                m_checkEvent = new ManualResetEvent(false);
                // Exit is placed first on purpose. WaitHandle.WaitAny reports the lowest index
                // when several handles are signaled, so a pending exit outranks run and check.
                m_eventArray = new WaitHandle[] { m_exitThreadEvent, m_runEvent, m_checkEvent };
                // The index is looked up rather than hard-coded, so it stays correct if the order
                // of the array changes.
                m_exitThreadEventIndex = Array.IndexOf<WaitHandle>(m_eventArray, m_exitThreadEvent);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #region Public Method
        public void Reset()
        {
            // Clears all three signals together. This must not be called after Dispose, because
            // the fields are null by then and this throws.
            m_exitThreadEvent.Reset();
            m_runEvent.Reset();
            m_checkEvent.Reset();
        }

        /// <summary>
        /// Override the ToString function
        /// </summary>
        /// <returns>string value with the ManualResetEvent and WaitHandle values</returns>
        public override string ToString()
        {
            // An array argument is formatted by its type name, not by its elements.
            return string.Format(CultureInfo.CurrentCulture, "RunEvent: {0} CheckEvent: {1} ExitThreadEvent: {2} EventArray: {3} ExitThreadEventIndex: {4}", m_runEvent, m_checkEvent, m_exitThreadEvent, m_eventArray, m_exitThreadEventIndex);
        }
        #endregion

        #region IDisposable Members
        public void Dispose()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }

        }

        /// <summary>
        /// Only the disposing path releases anything. A call with false just logs. The null checks
        /// let Dispose run more than once without error.
        /// </summary>
        protected virtual void Dispose(bool i_disposing)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_disposing);
                if (i_disposing)
                {
                    if (null != m_runEvent)
                    {
                        // EventArray still refers to these handles after they are closed, so it
                        // must not be waited on once the object is disposed.
                        m_runEvent.Close();
                        m_runEvent = null;
                    }
                    if (null != m_checkEvent)
                    {
                        m_checkEvent.Close();
                        m_checkEvent = null;
                    }
                    if (null != m_exitThreadEvent)
                    {
                        m_exitThreadEvent.Close();
                        m_exitThreadEvent = null;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Get the ManualResetEvent value for the RunEvent
        /// </summary>
        public ManualResetEvent RunEvent
        {
            get
            {
                return m_runEvent;
            }
        }

        /// <summary>
        /// Get the ManualResetEvent value for the CheckEvent
        /// </summary>
        public ManualResetEvent CheckEvent
        {
            get
            {
                return m_checkEvent;
            }
        }

        /// <summary>
        /// Get the ManualResetEvent value for the ExitThreadEvent
        /// </summary>
        public ManualResetEvent ExitThreadEvent
        {
            get
            {
                return m_exitThreadEvent;
            }
        }

        /// <summary>
        /// Get the WaitHandle array value for the EventArray
        /// </summary>
        public WaitHandle[] EventArray
        {
            get
            {
                return m_eventArray;
            }
        }

        /// <summary>
        /// Get the Index value of the ExitThreadEvent
        /// </summary>
        public int ExitThreadEventIndex
        {
            get
            {
                return m_exitThreadEventIndex;
            }
        }
        #endregion
    }
}
