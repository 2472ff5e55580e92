using System;
using System.Linq;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.ViewModel.Common
{
    /// <summary>
    /// Holds startup and shutdown callbacks set from outside. Any delegate left null is simply not
    /// available to callers.
    /// </summary>
    public class CDtMainBrowserController
    {
        private string[] m_tempCommandLineArgs;
        private bool m_isSavedFileAtExternalClosing;
        private bool m_isClosedFromSystemTray;
        private bool m_isOSShutdownOrLogOff;

        public CDtMainBrowserController()
        {
            //nop
        }

        public string[] GetTempCommandLineArgs()
        {
            return m_tempCommandLineArgs;
        }
        /// <summary>
        /// The array is stored as given and the getter returns the same reference, so changes
        /// through either side are shared.
        /// </summary>
        public void SetTempCommandLineArgs(string[] i_tempCommandLineArgs)
        {
            m_tempCommandLineArgs = i_tempCommandLineArgs;
        }

        public string TempIwrFilePath { get; set; }

        public Action ShowMainWindowDelegate { get; set; }

        /// <summary>
        /// Indicates whether file has been saved in BROWSER because of operation from another application.
        /// </summary>
        public bool IsSavedFileAtExternalClosing { get { return m_isSavedFileAtExternalClosing; }set { m_isSavedFileAtExternalClosing = value; }  }


        /// <summary>
        /// Indicates whether the window is closed from SystemTray.
        /// </summary>
        public bool IsClosedFromSystemTray { get { return m_isClosedFromSystemTray; } set { m_isClosedFromSystemTray = value; } }

        /// <summary>
        /// Indicates whether OS shutdown or logOff.
        /// </summary>
        public bool IsOSShutdownOrLogOff { get { return m_isOSShutdownOrLogOff; } set { m_isOSShutdownOrLogOff = value; } }

        /// <summary>
        /// Delegate to start Document Monitor service.
        /// </summary>
        public Action StartDocumentMonitorDelegate { get; set; }

        /// <summary>
        /// Delegate to check registered faxlibrary.service
        /// </summary>
        public Action CheckRegisteredFaxLibraryDelegate { get; set; }

        /// <summary>
        /// Delegate to start FaxSend joblog monitor service.
        /// </summary>
        public Action StartFaxSendLogJobMonitorDelegate { get; set; }

        /// <summary>
        /// Delegate to start DBmanager
        /// </summary>
        public Action StartDBManagerDelegate { get; set; }

        /// <summary>
        /// Delegate to end Document Monitor service.
        /// </summary>
        public Action EndDocumentMonitorDelegate { get; set; }

        /// <summary>
        /// Delegate to initialize PDF library.
        /// </summary>
        public Action InitializePDFLDelegate { get; set; }

        /// <summary>
        /// Delegate to change Ribbon tab when initialized.
        /// </summary>
        public Action ChangeRibbonTabDelegate { get; set; }

        /// <summary>
        /// Delegate to Update the Document Monitor Window.
        /// </summary>
        public Delegate UpdateDocumentMonitorWindowDelegate { get; set; }

        /// <summary>
        /// Delegate to SendRequest for DocumentMoniter
        /// </summary>
        /// <remarks>
        /// DocumentMonitor通信用、コールバックハンドラは、DMonitorFacadeのEventHander実行
        /// </remarks>
        public Delegate UpdateDocumentMonitorEventDelegate { get; set; }

        /// <summary>
        /// Delegate to Update Systemmonitor Setting for Send/Received Control
        /// </summary>
        public Action UpdateBrowserSystemSettingDelegate { get; set; }

        /// <summary>
        /// Delegate to Get BrowserSetting Change 
        /// </summary>
        public Func<bool> GetIsBrowserSettingChangedDelegate { get; set; }

        /// <summary>
        /// Delegate to Set BrowserSetting Change 
        /// </summary>
        public Action<Boolean> SetIsBrowserSettingChangedDelegate { get; set; }

        /// <summary>
        ///  Destructor object
        /// </summary>
        ~CDtMainBrowserController()
        {
            // Runs on the finalizer thread, so the end delegate may run there and after an
            // explicit DisposeResource call as well. It must tolerate being called twice and off
            // the UI thread.
            DisposeResource();
        }


        /// <summary>
        /// Dispose resource.
        /// </summary>
        public void DisposeResource()
        {
            // With no end delegate set there is nothing to stop, and the call does nothing.
            if (this.EndDocumentMonitorDelegate != null)
            {
                this.EndDocumentMonitorDelegate();
            }
        }
    }
}
