/*
 * Holds one task-tray gadget's settings, its printer and fax list, its output-menu buttons and its
 * window position, and drives that gadget's main and setting windows. Most setters raise
 * PropertyChanged, and each printer-list change ends with one batch of notifications for the list,
 * its filtered views, the selected names and IsCCD. The setting dialog edits a copy made by
 * GetCloneSettingProperty; the dirty checks compare it with this object, and SetSettingProperty
 * writes it back. Job and device status arrive through SetJobStatus and the device monitor, and
 * ShowJobStatus folds them into one displayed state. Most window work is skipped until
 * ShowMainWindow has created the main window.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder.PrintTemplate;
using Selnevel.elroVo.JobManager.Trace;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.TaskTray.Gadget
{

    /// <summary>
    /// The gadget object.
    /// </summary>
    public class GadgetObject : INotifyPropertyChanged
    {
        /// <summary>
        /// Unlike EventHandler, this signature returns a value, so ConfirmGadgetCreate can pass a
        /// subscriber's decision back to its caller. When several handlers are attached, invoking
        /// the multicast delegate yields only the last handler's return value.
        /// </summary>
        internal delegate CanCreateGadget ConfirmGadgetCreateEventHandler<T>(object sender, T args);

        #region Const
        /// <summary>
        /// The default for the SizeType setting.
        /// </summary>
        public static readonly bool DEFAULT_IS_SIZE_LARGE = false;

        /// <summary>
        /// The default for the IsTopMost setting.
        /// </summary>
        public static readonly bool DEFAULT_IS_TOPMOST = false;

        /// <summary>
        /// The default for the IsDisplayName setting.
        /// </summary>
        public static readonly bool DEFAULT_IS_DISPLAY_NAME = true;

        /// <summary>
        /// The default for the BaseOpacity setting.
        /// </summary>
        public static readonly int DEFAULT_BASE_OPACITY = 0;

        /// <summary>
        /// The default for the ColorMode setting.
        /// </summary>
        public static readonly ColorModeType DEFAULT_COLOR_MODE = ColorModeType.None;

        /// <summary>
        /// The default for the IsDisplayDeviceStatus setting.
        /// </summary>
        public static readonly bool DEFAULT_IS_DISPLAY_DEVICE_STATUS = false;

        /// <summary>
        /// The default for the IsMonitorPrint setting.
        /// </summary>
        public static readonly bool DEFAULT_IS_MONITOR_PRINT = false;

        /// <summary>
        /// The default for the IsNotifyTaskTrayIconPrint setting.
        /// </summary>
        public static readonly bool DEFAULT_IS_NOTIFY_TASKTRAYICON_PRINT = true;

        /// <summary>
        /// The default for the IsNotifyTaskTrayMessagePrint setting.
        /// </summary>
        public static readonly bool DEFAULT_IS_NOTIFY_TASKTRAYMESSAGE_PRINT = true;

        /// <summary>
        /// The default for the ExcludeNormalCompletionPrint setting.
        /// </summary>
        public static readonly bool DEFAULT_EXCLUDE_NORMAL_COMPLETION_PRINT = false;

        /// <summary>
        /// The default for the IsMonitorFaxSend setting.
        /// </summary>
        public static readonly bool DEFAULT_IS_MONITOR_FAX_SEND = false;

        /// <summary>
        /// The default for the IsNotifyTaskTrayIconFaxSend setting.
        /// </summary>
        public static readonly bool DEFAULT_IS_NOTIFY_TASKTRAYICON_FAXSEND = true;

        /// <summary>
        /// The default for the IsNotifyTaskTrayMessageFaxSend setting.
        /// </summary>
        public static readonly bool DEFAULT_IS_NOTIFY_TASKTRAYMESSAGE_FAXSEND = true;

        /// <summary>
        /// The default for the ExcludeNormalCompletionFaxSend setting.
        /// </summary>
        public static readonly bool DEFAULT_EXCLUDE_NORMAL_COMPLETION_FAXSEND = false;

        /// <summary>
        /// The default for the IsMonitorFaxRecieve setting.
        /// </summary>
        public static readonly bool DEFAULT_IS_MONITOR_FAX_RECIEVE = false;

        /// <summary>
        /// The default for the IsNotifyTaskTrayIconFaxRecieve setting.
        /// </summary>
        public static readonly bool DEFAULT_IS_NOTIFY_TASKTRAYICON_FAXRECIEVE = false;

        /// <summary>
        /// The default for the IsNotifyTaskTrayMessageFaxRecieve setting.
        /// </summary>
        public static readonly bool DEFAULT_IS_NOTIFY_TASKTRAYMESSAGE_FAXRECIEVE = false;

        /// <summary>
        /// The default for the IsNotifyBySound setting.
        /// </summary>
        public static readonly bool DEFAULT_IS_NOTIFY_BY_SOUND = false;

        /// <summary>
        /// The default for the IsUseDefaultSound setting.
        /// </summary>
        public static readonly bool DEFAULT_IS_USER_DEFAULT_SOUND = true;

        /// <summary>
        /// The default for the IsOpenPDFSettingDialog setting.
        /// </summary>
        public static readonly bool DEFAULT_IS_OPEN_PDF_SETTING_DIALOG = true;

        /// <summary>
        /// The default for the IsShowPDFAConvertMessage setting.
        /// </summary>
        public static readonly bool DEFAULT_IS_SHOW_PDFA_CONVERT_MESSAGE = true;

        /// <summary>
        /// The default for the IsOpenPDFLocation setting.
        /// </summary>
        public static readonly bool DEFAULT_IS_OPEN_PDF_LOCATION = false;

        /// <summary>
        /// The default for the IsDisplay setting.
        /// </summary>
        public const bool DEFAULT_IS_DISPLAY = false;

        /// <summary>
        /// The default for the OnInitialNotification setting.
        /// </summary>
        public const bool DEFAULT_ON_INITIAL_NOTIFICATION = false;

        /// <summary>
        /// The default for the IsExpanded setting.
        /// </summary>
        public const bool DEFAULT_IS_EXPANDED = true;

        /// <summary>
        /// The default for the IsFaxSeparately setting.
        /// </summary>
        public static readonly bool DEFAULT_IS_FAX_SEPARATELY = true;

        /// <summary>
        /// The default ImageFileName for FN-MFP.
        /// </summary>
        private const string DEFAULT_DEVICE_IMAGE_FILENAME_FN_MFP = "iR-ADV image02.png";

        /// <summary>
        /// The default ImageFileName for MFP.
        /// </summary>
        private const string DEFAULT_DEVICE_IMAGE_FILENAME_MFP = "iR-ADV image01.png";
        #endregion

        #region Events
        /// <summary>
        /// Required by INotyfyPropertyChanged.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Occurs when preview output was opened.
        /// </summary>
        public event EventHandler<CDtOpenLogEventArgs> OpenLogEvent;

        /// <summary>
        /// Occurs when gadget create.
        /// </summary>
        internal event ConfirmGadgetCreateEventHandler<GadgetSettingEventArgs> ConfirmGadgetCreateEvent;

        /// <summary>
        /// Occurs when printer list changed.
        /// </summary>
        internal event EventHandler<GadgetSettingEventArgs> PrinterListChangedEvent;

        /// <summary>
        /// Occurs when updating settings is required.
        /// </summary>
        internal event EventHandler<CDtSettingChangedEventArgs> UpdateSettingsRequestEvent;

        /// <summary>
        /// Occurs when updating monitor events send is required.
        /// </summary>
        internal event EventHandler UpdateMonitorSetupInfoEvent;

        /// <summary>
        /// Occurs when show printer list.
        /// </summary>
        internal event EventHandler ShowPrinterListEvent;
        #endregion

        #region Private members

        #region Class fields
        /// <summary>
        /// The module id of the logger.
        /// </summary>
        private const string s_moduleId = "GDT";

        /// <summary>
        /// The Maintenance Logger
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger(s_moduleId);
        #endregion // Class fields

        /// <summary>
        /// Disposed or not.
        /// </summary>
        private bool m_disposed;

        /// <summary>
        /// The main window.
        /// </summary>
        private MainWindow m_mainWindow;

        /// <summary>
        /// The device status monitor.
        /// </summary>
        private CDtDeviceMonitor m_deviceStatusMonitor;

        /// <summary>
        /// The device status timer.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer m_deviceStatustimer;

        /// <summary>
        /// The previous top of MainWindow.
        /// </summary>
        private double m_previousTop;

        /// <summary>
        /// The previous left of MainWindow.
        /// </summary>
        private double m_previousLeft;

        /// <summary>
        /// The previous device status of MainWindow.
        /// </summary>
        private DtDeviceStatus m_deviceStatus = DtDeviceStatus.NotMonitor;

        /// <summary>
        /// The current converting document type.
        /// </summary>
        private OutputType m_convertingDocumentType;

        /// <summary>
        /// The value of DisplayNotifyWindow.
        /// </summary>
        private bool m_isDisplay;

        /// <summary>
        /// The value of Top.
        /// </summary>
        private double m_top = double.NaN;

        /// <summary>
        /// The value of Left.
        /// </summary>
        private double m_left = double.NaN;

        /// <summary>
        /// Flag if OnInitialNotification.
        /// </summary>
        private bool m_onInitialNotification;

        /// <summary>
        /// Flag if IsExpanded.
        /// </summary>
        private bool m_isExpanded = DEFAULT_IS_EXPANDED;

        /// <summary>
        /// The value of GadgetSetting.Name .
        /// </summary>
        private string m_gadgetName;

        /// <summary>
        /// The value of GadgetSetting.PrinterName .
        /// </summary>
        private string m_printerName;

        /// <summary>
        /// The value of GadgetSteeing.FaxName .
        /// </summary>
        private string m_faxName;

        /// <summary>
        /// The value of GadgetSetting.PrinterList .
        /// </summary>
        private ObservableCollection<CDtPrinterData> m_printerList;

        /// <summary>
        /// The value of GadgetSetting.ImageFilePath .
        /// </summary>
        private string m_imageFilePath;

        /// <summary>
        /// The value of GadgetSetting.SizeType .
        /// </summary>
        private bool m_isSizeLarge = DEFAULT_IS_SIZE_LARGE;

        /// <summary>
        /// The value of GadgetSetting.IsTopMost .
        /// </summary>
        private bool m_isTopMost = DEFAULT_IS_TOPMOST;

        /// <summary>
        /// The value of GadgetSetting.IsDisplayName .
        /// </summary>
        private bool m_isDisplayName = DEFAULT_IS_DISPLAY_NAME;

        /// <summary>
        /// The value of GadgetSetting.BaseOpacity .
        /// </summary>
        private int m_baseOpacity = DEFAULT_BASE_OPACITY;

        /// <summary>
        /// The value of GadgetSetting.ColorMode .
        /// </summary>
        private ColorModeType m_colorMode = DEFAULT_COLOR_MODE;

        /// <summary>
        /// The value of GadgetSetting.IsDisplayDeviceStatus .
        /// </summary>
        private bool m_isDisplayDeviceStatus = DEFAULT_IS_DISPLAY_DEVICE_STATUS;

        /// <summary>
        /// The value of GadgetSetting.IsMonitorPrint .
        /// </summary>
        private bool m_isMonitorPrint = DEFAULT_IS_MONITOR_PRINT;

        /// <summary>
        /// The value of GadgetSetting.IsNotifyTaskTrayIconPrint .
        /// </summary>
        private bool m_isNotifyTaskTrayIconPrint = DEFAULT_IS_NOTIFY_TASKTRAYICON_PRINT;

        /// <summary>
        /// The value of GadgetSetting.IsNotifyTaskTrayMessagePrint .
        /// </summary>
        private bool m_isNotifyTaskTrayMessagePrint = DEFAULT_IS_NOTIFY_TASKTRAYMESSAGE_PRINT;

        /// <summary>
        /// The value of GadgetSetting.ExcludeNormalCompletionPrint .
        /// </summary>
        private bool m_excludeNormalCompletionPrint = DEFAULT_EXCLUDE_NORMAL_COMPLETION_PRINT;

        /// <summary>
        /// The value of GadgetSetting.IsMonitorFaxSend .
        /// </summary>
        private bool m_isMonitorFaxSend = DEFAULT_IS_MONITOR_FAX_SEND;

        /// <summary>
        /// The value of GadgetSetting.IsNotifyTaskTrayIconFaxSend .
        /// </summary>
        private bool m_isNotifyTaskTrayIconFaxSend = DEFAULT_IS_NOTIFY_TASKTRAYICON_FAXSEND;

        /// <summary>
        /// The value of GadgetSetting.IsNotifyTaskTrayMessageFaxSend .
        /// </summary>
        private bool m_isNotifyTaskTrayMessageFaxSend = DEFAULT_IS_NOTIFY_TASKTRAYMESSAGE_FAXSEND;

        /// <summary>
        /// The value of GadgetSetting.ExcludeNormalCompletionFaxSend .
        /// </summary>
        private bool m_excludeNormalCompletionFaxSend = DEFAULT_EXCLUDE_NORMAL_COMPLETION_FAXSEND;

        /// <summary>
        /// The value of GadgetSetting.IsMonitorFaxRecieve .
        /// </summary>
        private bool m_isMonitorFaxRecieve = DEFAULT_IS_MONITOR_FAX_RECIEVE;

        /// <summary>
        /// The value of GadgetSetting.IsNotifyTaskTrayIconFaxRecieve .
        /// </summary>
        private bool m_isNotifyTaskTrayIconFaxRecieve = DEFAULT_IS_NOTIFY_TASKTRAYICON_FAXRECIEVE;

        /// <summary>
        /// The value of GadgetSetting.IsNotifyTaskTrayMessageFaxRecieve .
        /// </summary>
        private bool m_isNotifyTaskTrayMessageFaxRecieve = DEFAULT_IS_NOTIFY_TASKTRAYMESSAGE_FAXRECIEVE;

        /// <summary>
        /// The value of GadgetSetting.IsNotifyBySound .
        /// </summary>
        private bool m_isNotifyBySound = DEFAULT_IS_NOTIFY_BY_SOUND;

        /// <summary>
        /// The value of GadgetSetting.IsUseDefaultSound .
        /// </summary>
        private bool m_isUseDefaultSound = DEFAULT_IS_USER_DEFAULT_SOUND;

        /// <summary>
        /// The value of GadgetSettingSoundFilePath .
        /// </summary>
        private string m_soundFilePath;

        /// <summary>
        /// The vlaue of GadgetSetting.IsOpenPDFSettingDialog .
        /// </summary>
        private bool m_isOpenPDFSettingDialog = DEFAULT_IS_OPEN_PDF_SETTING_DIALOG;

        /// <summary>
        /// The vlaue of GadgetSetting.IsShowPDFAConvertMessage .
        /// </summary>
        private bool m_isShowPDFAConvertMessage = DEFAULT_IS_SHOW_PDFA_CONVERT_MESSAGE;

        /// <summary>
        /// The vlaue of GadgetSetting.IsOpenPDFLocation .
        /// </summary>
        private bool m_isOpenPDFLocation = DEFAULT_IS_OPEN_PDF_LOCATION;

        /// <summary>
        /// The value of GadgetSetting.PDFLocation .
        /// </summary>
        private string m_pdfLocation;

        /// <summary>
        /// The value of GadgetSetting.m_outputMenuList .
        /// </summary>
        private ObservableCollection<CDtOutputMenuButton> m_outputMenuList;

        /// <summary>
        /// The value of GadgetSetting.m_pdfSetting .
        /// </summary>
        private CDtPDFSetting m_pdfSetting;

        /// <summary>
        /// Key for top master.
        /// </summary>
        private string m_keyTopMost = "T";

        /// <summary>
        /// Key for near cursol.
        /// </summary>
        private string m_keyNearCursol = "N";

        /// <summary>
        /// Flag if the gadget is temororyly moved.
        /// </summary>
        private bool m_isTemporaryMoved;

        /// <summary>
        /// Flag which is FaxName is seperated or not.
        /// </summary>
        private bool m_isFaxSeparately = DEFAULT_IS_FAX_SEPARATELY;

        /// <summary>
        /// The gadget setting window.
        /// </summary>
        private GadgetSettingWindow m_setteingWindow;
        #endregion // Private members

        #region Private/protected Functions

        /// <summary>
        /// This handler is called by the PropertyChanged event of the Window.
        /// </summary>
        /// <param name="i_propertyName">
        /// Property name string.
        /// </param>
        protected virtual void OnPropertyChanged(string i_propertyName)
        {
            // The event field is copied to a local before the null test. A handler that
            // unsubscribes on another thread between the test and the call therefore cannot leave
            // a null delegate to be invoked.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(i_propertyName));
            }
        }
        #endregion // Private/protected Functions

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="GadgetObject"/> class.
        /// </summary>
        public GadgetObject()
        {
            // Only the PDF output folder is computed here. Every other setting starts from its
            // field initialiser, for example IsExpanded true and Top and Left NaN. The printer
            // list and the output menu both stay null until a getter first creates them.
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            try
            {
                // The default PDF folder is the current user's desktop, as resolved by
                // Environment.GetFolderPath.
                m_pdfLocation = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            }
            catch (PlatformNotSupportedException ex)
            {
                // On a platform that cannot resolve special folders, the failure is only logged,
                // so m_pdfLocation and hence PDFLocation stay null.
                s_logger.LogErrorException(ex);
            }

            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }
        #endregion // Constructors and Destructors

        #region Properties and Indexers
        /// <summary>
        /// The value of GadgetSettingWindow.IsDefault .
        /// </summary>
        public bool IsDefault { get; set; }

        /// <summary>
        /// Get and set the ConvertingDocumentType.
        /// </summary>
        public OutputType ConvertingDocumentType
        {
            get
            {
                return m_convertingDocumentType;
            }

            set
            {
                // Two notifications are needed because OnConvertingDocument is computed from this
                // value and has no setter of its own. Bindings on it refresh only through the
                // second name.
                m_convertingDocumentType = value;
                OnPropertyChanged("ConvertingDocumentType");
                OnPropertyChanged("OnConvertingDocument");
            }
        }

        /// <summary>
        /// Get and set the OnConvertingDocument.
        /// </summary>
        public bool OnConvertingDocument
        {
            get
            {
                // The zero value of OutputType means no conversion is running. Any other output
                // type reads as converting.
                return ConvertingDocumentType != 0U;
            }
        }

        /// <summary>
        /// Get and set the value of IsDisplay.
        /// </summary>
        public bool IsDisplay
        {
            get
            {
                return m_isDisplay;
            }

            set
            {
                // Copied and restored by the clone and setting-copy pair, but not part of
                // IsDirtySettingProperty, so toggling it alone never marks the settings dirty.
                m_isDisplay = value;
                OnPropertyChanged("IsDisplay");
            }
        }

        /// <summary>
        /// Gadget's top position.
        /// </summary>
        public double Top
        {
            get
            {
                return m_top;
            }

            set
            {
                // Unlike SetWindowLocation, assigning Top only stores the value: an open window is
                // not moved and no PropertyChanged is raised. NaN, the start value, is what
                // ShowMainWindow and Activate read as "no saved position".
                m_top = value;
            }
        }

        /// <summary>
        /// Gadget's left position.
        /// </summary>
        public double Left
        {
            get
            {
                return m_left;
            }

            set
            {
                // Stored the same way as Top. The default placement is chosen directly only when
                // both Top and Left are NaN. With just one NaN, the path goes through
                // confirmWindowLocation, whose comparisons with NaN all fail, so the default is
                // used anyway.
                m_left = value;
            }
        }

        /// <summary>
        /// Gadget's window width.
        /// </summary>
        public double Width
        {
            get
            {
                // Before a main window exists, the size falls back to fixed values: 300 by 270
                // here, and 100 by 100 for the device grid below. Callers therefore always get a
                // number.
                if (m_mainWindow != null)
                {
                    return m_mainWindow.Width;
                }

                return 300d;
            }
        }

        /// <summary>
        /// Gadget's window height.
        /// </summary>
        public double Height
        {
            get
            {
                if (m_mainWindow != null)
                {
                    return m_mainWindow.Height;
                }

                return 270d;
            }
        }

        /// <summary>
        /// Gadget's window width size of DeviceGrid.
        /// </summary>
        public double DeviceWidth
        {
            get
            {
                if (m_mainWindow != null)
                {
                    return m_mainWindow.DeviceGridWidth;
                }

                return 100d;
            }
        }

        /// <summary>
        /// Gadget's window height size of DeviceGrid.
        /// </summary>
        public double DeviceHeight
        {
            get
            {
                if (m_mainWindow != null)
                {
                    return m_mainWindow.DeviceGridHeight;
                }

                return 100d;
            }
        }

        /// <summary>
        /// Get and set the value of OnInitialNotification.
        /// </summary>
        public bool OnInitialNotification
        {
            get
            {
                return m_onInitialNotification;
            }

            set
            {
                // No change notification is raised. ShowMainWindow sets this to true when the
                // shared gadget config says no gadget window has been created yet. The value is
                // copied by the clone and by SetSettingProperty, but the dirty check ignores it.
                m_onInitialNotification = value;
            }
        }

        /// <summary>
        /// Get and set the value of IsExpanded.
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return m_isExpanded;
            }

            set
            {
                m_isExpanded = value;
                OnPropertyChanged("IsExpanded");
            }
        }

        /// <summary>
        /// Get and set the value of IsCCD.
        /// </summary>
        public bool IsCCD
        {
            get
            {
                // True when at least one entry of the visible PrinterList is flagged CCD and is
                // not a Writer driver. Because PrinterList drops fax entries in print-only mode, a
                // CCD fax counts only when fax is supported. onPrinterPropertyChanged raises this
                // name so bindings re-evaluate it after each list change.
                if (PrinterList.Count > 0)
                {
                    return PrinterList.Any(x => x.IsCCD && (x.DriverType != DriverType.Writer));
                }

                return false;
            }
        }

        /// <summary>
        /// Gets and sets GadgetSetting.Name.
        /// </summary>
        public string GadgetName
        {
            get
            {
                return m_gadgetName;
            }

            set
            {
                m_gadgetName = value;
                OnPropertyChanged("GadgetName");
            }
        }

        /// <summary>
        /// Get and set the value of m_printerName.
        /// </summary>
        public string PrinterName
        {
            get
            {
                // If PrinterName is null or 0, default is PrinterList[0].PrinterName.
                ObservableCollection<CDtPrinterData> printerList = this.Printers;
                // With no non-fax printer the answer is null and the stored name is left as it
                // was, so that name can come back into effect once a matching printer is listed
                // again.
                if (printerList == null || printerList.Count == 0)
                {
                    return null;
                }

                // A stored name that is empty, or no longer in the list when compared ignoring
                // case, is replaced through the setter by the first printer. Merely reading this
                // property can therefore change the selection and raise PropertyChanged. Example:
                // stored "PrnB" with printers [PrnA, PrnC] gives PrnA, and PrnA stays selected
                // afterwards.
                if (string.IsNullOrEmpty(m_printerName) || printerList.FirstOrDefault(x => m_printerName.Equals(x.PrinterName, StringComparison.OrdinalIgnoreCase)) == null)
                {
                    PrinterName = printerList[0].PrinterName;
                }

                return m_printerName;
            }

            set
            {
                // "null" assignment does not do anything. 
                // Because print job does not output using a printer newly being added without presing "OK" button on gadget setting window.
                // But if users press "OK" button with resetting printers,  "null" is asssined by UpdatePrinterName() forcefully.
                if (value != null)
                {
                    // An empty string passes this test and is stored. The getter then treats it as
                    // unset and replaces it with the first printer on the next read.
                    m_printerName = value;
                    OnPropertyChanged("PrinterName");
                }
            }
        }

        /// <summary>
        /// Get and set the Printers.
        /// </summary>
        public ObservableCollection<CDtPrinterData> Printers
        {
            get
            {
                // A fresh collection is built on every read. Adding to or removing from the result
                // does not touch m_printerList, two reads never return the same instance, and
                // bindings on Printers refresh only when onPrinterPropertyChanged raises its name.
                return new ObservableCollection<CDtPrinterData>(PrinterList.Where(x => x.DriverType != DriverType.Fax));
            }
        }

        /// <summary>
        /// Get and set the value of FaxName.
        /// </summary>
        public string FaxName
        {
            get
            {
                // If FaxName is null or 0, default is PrinterList[0].PrinterName.
                ObservableCollection<CDtPrinterData> faxList = this.Faxs;
                // Faxs is built from PrinterList, which hides fax entries in print-only mode, so
                // there FaxName is always null even when faxes are stored. InternalFaxName below
                // resolves against the unfiltered list instead.
                if (faxList == null || faxList.Count == 0)
                {
                    return null;
                }

                // Same repair as PrinterName: an empty or unknown stored fax name is replaced by
                // the first fax, compared ignoring case, and that write raises PropertyChanged.
                if (string.IsNullOrEmpty(m_faxName) || faxList.FirstOrDefault(x => m_faxName.Equals(x.PrinterName, StringComparison.OrdinalIgnoreCase)) == null)
                {
                    FaxName = faxList[0].PrinterName;
                }

                return m_faxName;
            }

            set
            {
                // "null" assignment does not do anything. 
                // Because print job does not output using a printer newly being added without presing "OK" button on gadget setting window.
                // But if users press "OK" button with resetting printers,  "null" is asssined by UpdatePrinterName() forcefully.
                if (value != null)
                {
                    m_faxName = value;
                    OnPropertyChanged("FaxName");
                }
            }
        }

        /// <summary>
        /// Get m_faxName including internal fax.
        /// </summary>
        public string InternalFaxName
        {
            // Resolves against InternalFaxs, which ignores print-only mode. Its repair writes
            // through the FaxName setter, so reading this can change the stored fax selection that
            // FaxName later returns.
            get
            {
                // If FaxName is null or 0, default is PrinterList[0].PrinterName.
                ObservableCollection<CDtPrinterData> faxList = this.InternalFaxs;
                if (faxList == null || faxList.Count == 0)
                {
                    return null;
                }

                if (string.IsNullOrEmpty(m_faxName) || faxList.FirstOrDefault(x => m_faxName.Equals(x.PrinterName, StringComparison.OrdinalIgnoreCase)) == null)
                {
                    FaxName = faxList[0].PrinterName;
                }

                return m_faxName;
            }
        }

        /// <summary>
        /// Get and set the Faxs.
        /// </summary>
        public ObservableCollection<CDtPrinterData> Faxs
        {
            get
            {
                // Like Printers, a new collection on each read. It holds only the fax entries of
                // the visible list, so it is empty in print-only mode.
                return new ObservableCollection<CDtPrinterData>(PrinterList.Where(x => x.DriverType == DriverType.Fax));
            }
        }

        /// <summary>
        /// Get the Faxs including internal fax.
        /// </summary>
        public ObservableCollection<CDtPrinterData> InternalFaxs
        {
            get
            {
                // The fax entries of the backing list itself, whatever the print-only flag says.
                // InternalFaxName reads this.
                return new ObservableCollection<CDtPrinterData>(InternalPrinterList.Where(x => x.DriverType == DriverType.Fax));
            }
        }

        /// <summary>
        /// Get and set the value of m_printerName.
        /// </summary>
        public ObservableCollection<CDtPrinterData> PrinterList
        {
            get
            {
                // Created lazily so every caller can count or enumerate without a null check.
                // InternalPrinterList and the mutators below create it the same way.
                if (m_printerList == null)
                {
                    m_printerList = new ObservableCollection<CDtPrinterData>();
                }

                // when not support fax, return ObservableCollection list without fax object.
                if (CDtSystemCondition.Instance.IsPrintOnly)
                {
                    // In print-only mode callers get a filtered copy: items added to or removed
                    // from it are lost, and each read gives another instance. All changes
                    // therefore go through the methods below, which work on m_printerList
                    // directly.
                    return new ObservableCollection<CDtPrinterData>(m_printerList.Where(x => x.DriverType != DriverType.Fax));
                }

                return m_printerList;
            }
        }

        /// <summary>
        /// Get the value of m_printerName.
        /// </summary>
        public ObservableCollection<CDtPrinterData> InternalPrinterList
        {
            get
            {
                if (m_printerList == null)
                {
                    m_printerList = new ObservableCollection<CDtPrinterData>();
                }

                // Hands out the live backing collection, fax entries included, whatever the
                // print-only flag says. SetSettingProperty reads it so that faxes survive a
                // settings round trip.
                return m_printerList;
            }
        }//// PrinterList
        #endregion // PrinterList Properties

        #region Public methods

        #region PrinterList methods

        /// <summary>
        /// Clone PrintList.
        /// </summary>
        /// <returns>Clone PrintList for GadgetSetting</returns>
        public ObservableCollection<CDtPrinterData> ClonePrinterList()
        {
            // Each entry is passed through its own Clone, so edits to the copy's entries do not
            // reach this gadget's entries. It reads m_printerList rather than PrinterList, so
            // faxes are included even in print-only mode. A null or empty list yields an empty
            // collection, never null.
            ObservableCollection<CDtPrinterData> printerList = new ObservableCollection<CDtPrinterData>();

            if (m_printerList != null && m_printerList.Count > 0)
            {
                foreach (var item in m_printerList)
                {
                    printerList.Add(item.Clone());
                }

            }

            return printerList;
        }


        /// <summary>
        ///  Set m_printerList.
        ///  For sub thread.
        /// </summary>
        /// <param name="i_printerList">
        /// The value of m_printerList
        /// </param>
        public void SetPrinterList(ObservableCollection<CDtPrinterData> i_printerList)
        {
            try
            {
                s_logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "i_printerList.Count=[{0}]",
                    ((i_printerList != null) ? i_printerList.Count.ToString(CultureInfo.InvariantCulture) : "null"));

                // The argument is copied into a new collection, so a later Add or Remove on the
                // caller's collection does not affect this gadget; the CDtPrinterData objects
                // themselves are shared. A null argument is logged as "null" and then makes the
                // collection constructor throw ArgumentNullException. The finally block still logs
                // the end.
                m_printerList = new ObservableCollection<CDtPrinterData>(i_printerList);
                onPrinterPropertyChanged();
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Add PrinterList.
        /// </summary>
        /// <param name="i_printer">Printer data</param>
        public void AddPrinter(CDtPrinterData i_printer)
        {
            try
            {
                s_logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "i_printer=[{0}]",
                    i_printer);

                // A null printer is ignored, and no notifications are raised.
                if (i_printer != null)
                {
                    if (m_printerList == null)
                    {
                        m_printerList = new ObservableCollection<CDtPrinterData>();
                    }

                    // The duplicate test is by name ignoring case, so adding "PRN1" while "prn1"
                    // is listed leaves the list unchanged and raises nothing. Only a real addition
                    // triggers the notification batch.
                    if (!m_printerList.Any(x => x.PrinterName.Equals(i_printer.PrinterName, StringComparison.OrdinalIgnoreCase)))
                    {
                        m_printerList.Add(i_printer);
                        onPrinterPropertyChanged();
                    }
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Remove PrinterList.
        /// </summary>
        /// <param name="i_printer">Printer data</param>
        public void RemovePrinter(CDtPrinterData i_printer)
        {
            try
            {
                s_logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "i_printer=[{0}]",
                    i_printer);

                // A null argument, or a list with no entry of the same name ignoring case, leaves
                // everything unchanged and raises no notifications.
                if (i_printer != null)
                {
                    if (m_printerList == null)
                    {
                        m_printerList = new ObservableCollection<CDtPrinterData>();
                    }

                    if (m_printerList.Any(x => x.PrinterName.Equals(i_printer.PrinterName, StringComparison.OrdinalIgnoreCase)))
                    {
                        m_printerList.Remove(i_printer);
                        onPrinterPropertyChanged();
                    }
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Update Printer.
        /// </summary>
        /// <param name="i_printer">Printer data</param>
        public void UpdatePrinter(CDtPrinterData i_printer)
        {
            try
            {
                s_logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "i_printer=[{0}]",
                    i_printer);

                if (i_printer != null)
                {
                    if (m_printerList == null)
                    {
                        m_printerList = new ObservableCollection<CDtPrinterData>();
                    }

                    // Only the port name and IP address are copied onto the stored entry with the
                    // same name, as judged by Utilities.IsEqualString. The entry's driver type,
                    // job state and device status are kept. This match test differs from the
                    // ordinal ignore-case test used by AddPrinter and RemovePrinter.
                    if (m_printerList.Any(x => Utilities.IsEqualString(x.PrinterName, i_printer.PrinterName)))
                    {
                        CDtPrinterData printer = m_printerList.FirstOrDefault(x => Utilities.IsEqualString(x.PrinterName, i_printer.PrinterName));
                        if (printer != null)
                        {
                            printer.PortName = i_printer.PortName;
                            printer.IPAddress = i_printer.IPAddress;
                        }

                        onPrinterPropertyChanged();
                    }
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Update PrinterList.
        /// </summary>
        /// <param name="i_type">Driver type</param>
        /// <param name="i_printerList">Print driver list</param>
        public void UpdatePrinterList(DriverType i_type, ObservableCollection<CDtPrinterData> i_printerList)
        {
            try
            {
                s_logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "i_type=[{0}], i_printerList.Count=[{1}]",
                    new object[] { i_type, (i_printerList != null) ? i_printerList.Count.ToString(CultureInfo.InvariantCulture) : "null" });

                if (m_printerList == null)
                {
                    m_printerList = new ObservableCollection<CDtPrinterData>();
                }

                // Replaces one half of the list: Printer removes every non-fax entry, Fax removes
                // every fax entry, and any other driver type removes nothing, so the new items are
                // only appended. Example: list [P1, F1] with type Printer and new list [P2] gives
                // [F1, P2].
                if (i_type == DriverType.Printer)
                {
                    // ToList takes a snapshot of the matches first. Removing while enumerating the
                    // live query would make the ObservableCollection throw for modification during
                    // enumeration.
                    foreach (var item in m_printerList.Where(x => x.DriverType != DriverType.Fax).ToList())
                    {
                        m_printerList.Remove(item);
                    }
                }
                else if (i_type == DriverType.Fax)
                {
                    foreach (var item in m_printerList.Where(x => x.DriverType == DriverType.Fax).ToList())
                    {
                        m_printerList.Remove(item);
                    }
                }

                // New items are appended without the duplicate test that AddPrinter applies. A
                // null or empty list just leaves the chosen half cleared. The notification batch
                // below runs even when nothing changed.
                if (i_printerList != null && i_printerList.Count > 0)
                {
                    foreach (var item in i_printerList)
                    {
                        m_printerList.Add(item);
                    }
                }

                onPrinterPropertyChanged();
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Update PrinterName.
        /// </summary>
        /// <param name="i_old">The old printer name.</param>
        /// <param name="i_new">The new printer name.</param>
        public void UpdatePrinterName(string i_old, string i_new)
        {
            try
            {
                s_logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "i_old=[{0}], i_new=[{1}]",
                    new object[] { i_old, i_new });

                if (m_printerList == null)
                {
                    m_printerList = new ObservableCollection<CDtPrinterData>();
                }

                // Every entry whose name matches i_old is renamed; entries with empty names are
                // skipped. The stored selections m_printerName and m_faxName are not renamed. If
                // one of them pointed at the old name and no entry matches it any more, its getter
                // falls back to the first entry on the next read.
                foreach (var item in m_printerList.Where(x => !string.IsNullOrEmpty(x.PrinterName) && Utilities.IsEqualString(x.PrinterName, i_old)))
                {
                    item.PrinterName = i_new;
                }

                onPrinterPropertyChanged();
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Call change events.
        /// </summary>
        private void onPrinterPropertyChanged()
        {
            // Printers, Faxs, PrinterName, FaxName and IsCCD are all computed from the list, so
            // each needs its own notification. Raising PrinterName and FaxName makes bindings
            // re-read those getters, which can repair a selection that the change made invalid.
            OnPropertyChanged("PrinterList");
            OnPropertyChanged("Printers");
            OnPropertyChanged("Faxs");
            OnPropertyChanged("PrinterName");
            OnPropertyChanged("FaxName");
            OnPropertyChanged("IsCCD");
        }


        #endregion // PrinterList methods

        /// <summary>
        /// Get and set the value of IsSizeLarge.
        /// </summary>
        public bool IsSizeLarge
        {
            get
            {
                return m_isSizeLarge;
            }

            set
            {
                // From here on, the setting setters store the value and raise PropertyChanged even
                // when it is unchanged, with no range or null checks. None of them restarts
                // monitoring or redraws the window by itself.
                m_isSizeLarge = value;
                OnPropertyChanged("IsSizeLarge");
            }
        }

        /// <summary>
        /// Get and set the value of m_isTopMost.
        /// </summary>
        public bool IsTopMost
        {
            get
            {
                return m_isTopMost;
            }

            set
            {
                m_isTopMost = value;
                OnPropertyChanged("IsTopMost");
            }
        }

        /// <summary>
        /// Get and sets the value of m_isDisplayName .
        /// </summary>
        public bool IsDisplayName
        {
            get
            {
                return m_isDisplayName;
            }

            set
            {
                m_isDisplayName = value;
                OnPropertyChanged("IsDisplayName");
            }
        }

        /// <summary>
        /// Gets and sets GadgetSetting.BaseOpacity.
        /// </summary>
        public int BaseOpacity
        {
            get
            {
                return m_baseOpacity;
            }

            set
            {
                // No clamping is applied: any int is stored and forwarded to bindings, and 0 is
                // the default.
                m_baseOpacity = value;
                OnPropertyChanged("BaseOpacity");
            }
        }

        /// <summary>
        /// Get and set the value of m_colorMode.
        /// </summary>
        public ColorModeType ColorMode
        {
            get
            {
                return m_colorMode;
            }

            set
            {
                // SetDefaultColor overwrites this from the printer's color capability. It sets
                // None when there is no printer or the capability query fails.
                m_colorMode = value;
                OnPropertyChanged("ColorMode");
            }
        }

        /// <summary>
        /// Gets and sets GadgetSetting.ImageFilePath.
        /// </summary>
        public string ImageFilePath
        {
            get
            {
                return m_imageFilePath;
            }

            set
            {
                // Only a path is stored. Existence and readability are checked by
                // confirmGadgetImage when the main window is first created, and SetDefaultImage
                // and UpdateUIProperty can replace the path with a built-in image.
                m_imageFilePath = value;
                OnPropertyChanged("ImageFilePath");
            }
        }

        /// <summary>
        /// Get and set the value of m_isDisplayDeviceStatus.
        /// </summary>
        public bool IsDisplayDeviceStatus
        {
            get
            {
                return m_isDisplayDeviceStatus;
            }

            set
            {
                // Read by MonitorDeviceStatus, which does nothing while this is false. Changing it
                // neither starts nor stops the monitor or its timer.
                m_isDisplayDeviceStatus = value;
                OnPropertyChanged("IsDisplayDeviceStatus");
            }
        }

        /// <summary>
        /// Get and set the value of m_isMonitorPrint.
        /// </summary>
        public bool IsMonitorPrint
        {
            get
            {
                return m_isMonitorPrint;
            }

            set
            {
                // Gates two things. ShowJobStatus folds printer job and device states in only
                // while this is true, and NotifyJobCompletion drops print completions while it is
                // false. Setting it does not refresh the display by itself.
                m_isMonitorPrint = value;
                OnPropertyChanged("IsMonitorPrint");
            }
        }

        /// <summary>
        /// Get and set the value of IsNotifyTaskTrayIconPrint.
        /// </summary>
        public bool IsNotifyTaskTrayIconPrint
        {
            get
            {
                return m_isNotifyTaskTrayIconPrint;
            }

            set
            {
                m_isNotifyTaskTrayIconPrint = value;
                OnPropertyChanged("IsNotifyTaskTrayIconPrint");
            }
        }

        /// <summary>
        /// Get and set the value of m_isNotifyTaskTrayMessagePrint.
        /// </summary>
        public bool IsNotifyTaskTrayMessagePrint
        {
            get
            {
                return m_isNotifyTaskTrayMessagePrint;
            }

            set
            {
                m_isNotifyTaskTrayMessagePrint = value;
                OnPropertyChanged("IsNotifyTaskTrayMessagePrint");
            }
        }

        /// <summary>
        /// Get and set the value of ExcludeNormalCompletionPrint.
        /// </summary>
        public bool ExcludeNormalCompletionPrint
        {
            get
            {
                return m_excludeNormalCompletionPrint;
            }

            set
            {
                // When true, NotifyJobCompletion suppresses NormalEnd and TransferEnd popups for
                // print jobs. Other end states still appear.
                m_excludeNormalCompletionPrint = value;
                OnPropertyChanged("ExcludeNormalCompletionPrint");
            }
        }

        /// <summary>
        /// Get and set the value of IsMonitorFaxSend.
        /// </summary>
        public bool IsMonitorFaxSend
        {
            get
            {
                return m_isMonitorFaxSend;
            }

            set
            {
                // The fax counterpart of IsMonitorPrint: it gates fax job aggregation in
                // ShowJobStatus and fax completion popups. Fax entries never contribute device
                // state.
                m_isMonitorFaxSend = value;
                OnPropertyChanged("IsMonitorFaxSend");
            }
        }

        /// <summary>
        /// Get and set the value of IsNotifyTaskTrayIconFaxSend.
        /// </summary>
        public bool IsNotifyTaskTrayIconFaxSend
        {
            get
            {
                return m_isNotifyTaskTrayIconFaxSend;
            }

            set
            {
                m_isNotifyTaskTrayIconFaxSend = value;
                OnPropertyChanged("IsNotifyTaskTrayIconFaxSend");
            }
        }

        /// <summary>
        /// Get and set the value of m_isNotifyTaskTrayMessageFaxSend.
        /// </summary>
        public bool IsNotifyTaskTrayMessageFaxSend
        {
            get
            {
                return m_isNotifyTaskTrayMessageFaxSend;
            }

            set
            {
                m_isNotifyTaskTrayMessageFaxSend = value;
                OnPropertyChanged("IsNotifyTaskTrayMessageFaxSend");
            }
        }

        /// <summary>
        /// Get and set the value of ExcludeNormalCompletionFaxSend.
        /// </summary>
        public bool ExcludeNormalCompletionFaxSend
        {
            get
            {
                return m_excludeNormalCompletionFaxSend;
            }

            set
            {
                // Same filter as ExcludeNormalCompletionPrint, applied to Fax completions.
                m_excludeNormalCompletionFaxSend = value;
                OnPropertyChanged("ExcludeNormalCompletionFaxSend");
            }
        }

        /// <summary>
        /// Get and set the value of IsMonitorFaxRecieve.
        /// </summary>
        public bool IsMonitorFaxRecieve
        {
            get
            {
                return m_isMonitorFaxRecieve;
            }

            set
            {
                // NotifyFaxRecieved returns immediately while this is false, so received faxes
                // produce no popup and no sound.
                m_isMonitorFaxRecieve = value;
                OnPropertyChanged("IsMonitorFaxRecieve");
            }
        }

        /// <summary>
        /// Get and set the value of IsNotifyTaskTrayIconFaxRecieve.
        /// </summary>
        public bool IsNotifyTaskTrayIconFaxRecieve
        {
            get
            {
                return m_isNotifyTaskTrayIconFaxRecieve;
            }

            set
            {
                m_isNotifyTaskTrayIconFaxRecieve = value;
                OnPropertyChanged("IsNotifyTaskTrayIconFaxRecieve");
            }
        }

        /// <summary>
        /// Get and set the value of m_isNotifyTaskTrayMessageFaxRecieve.
        /// </summary>
        public bool IsNotifyTaskTrayMessageFaxRecieve
        {
            get
            {
                return m_isNotifyTaskTrayMessageFaxRecieve;
            }

            set
            {
                m_isNotifyTaskTrayMessageFaxRecieve = value;
                OnPropertyChanged("IsNotifyTaskTrayMessageFaxRecieve");
            }
        }

        /// <summary>
        /// Get and set the value of IsNotifyBySound.
        /// </summary>
        public bool IsNotifyBySound
        {
            get
            {
                return m_isNotifyBySound;
            }

            set
            {
                // Sound is attached to a received-fax notification only when this is true and the
                // caller did not pass i_withOutSound.
                m_isNotifyBySound = value;
                OnPropertyChanged("IsNotifyBySound");
            }
        }

        /// <summary>
        /// Get and set the value of IsUseDefaultSound.
        /// </summary>
        public bool IsUseDefaultSound
        {
            get
            {
                return m_isUseDefaultSound;
            }

            set
            {
                // After a sound failure, NotifyFaxRecieved writes m_isUseDefaultSound back to true
                // without going through this setter, so no PropertyChanged is raised for that
                // change.
                m_isUseDefaultSound = value;
                OnPropertyChanged("IsUseDefaultSound");
            }
        }

        /// <summary>
        /// Get and set the value of SoundFilePath.
        /// </summary>
        public string SoundFilePath
        {
            get
            {
                return m_soundFilePath;
            }

            set
            {
                // Passed unchanged to CDtSoundPlayData for received-fax sounds, together with the
                // default-sound flag and the gadget name.
                m_soundFilePath = value;
                OnPropertyChanged("SoundFilePath");
            }
        }

        /// <summary>
        /// Get and set the value of IsOpenPDFSettingDialog.
        /// </summary>
        public bool IsOpenPDFSettingDialog
        {
            get
            {
                return m_isOpenPDFSettingDialog;
            }

            set
            {
                m_isOpenPDFSettingDialog = value;
                OnPropertyChanged("IsOpenPDFSettingDialog");
            }
        }

        /// <summary>
        /// Get and set the value of IsShowPDFAConvertMessage.
        /// </summary>
        public bool IsShowPDFAConvertMessage
        {
            get
            {
                return m_isShowPDFAConvertMessage;
            }

            set
            {
                m_isShowPDFAConvertMessage = value;
                OnPropertyChanged("IsShowPDFAConvertMessage");
            }
        }

        /// <summary>
        /// Get and set the value of IsOpenPDFLocation.
        /// </summary>
        public bool IsOpenPDFLocation
        {
            get
            {
                return m_isOpenPDFLocation;
            }

            set
            {
                m_isOpenPDFLocation = value;
                OnPropertyChanged("IsOpenPDFLocation");
            }
        }

        /// <summary>
        /// Get and set the value of PDFLocation.
        /// </summary>
        public string PDFLocation
        {
            get
            {
                return m_pdfLocation;
            }

            set
            {
                // Starts as the desktop path from the constructor, or null if that lookup failed.
                // Any string is accepted, and the dirty check compares it with IsEqualString.
                m_pdfLocation = value;
                OnPropertyChanged("PDFLocation");
            }
        }

        /// <summary>
        /// Gets and sets GadgetSetting.KeyTopMost.
        /// </summary>
        public string KeyTopMost
        {
            get
            {
                return m_keyTopMost;
            }

            set
            {
                // Starts as "T". Within this class the value is only copied, written back and
                // compared for dirtiness.
                m_keyTopMost = value;
                OnPropertyChanged("KeyTopMost");
            }
        }

        /// <summary>
        /// Gets and sets GadgetSetting.KeyNearCursol.
        /// </summary>
        public string KeyNearCursol
        {
            get
            {
                return m_keyNearCursol;
            }

            set
            {
                // Starts as "N" and is handled like KeyTopMost.
                m_keyNearCursol = value;
                OnPropertyChanged("KeyNearCursol");
            }
        }

        /// <summary>
        /// Get and set the value of IsFaxSeparately.
        /// </summary>
        public bool IsFaxSeparately
        {
            get
            {
                return m_isFaxSeparately;
            }

            set
            {
                m_isFaxSeparately = value;
                OnPropertyChanged("IsFaxSeparately");
            }
        }
        #endregion

        #region Output Menu

        /// <summary>
        /// Gets  OutputMenuList .
        /// </summary>
        public ObservableCollection<CDtOutputMenuButton> OutputMenuList
        {
            get
            {
                // Recreated lazily, so the getter never returns null. After SetOutputMenu(null)
                // has cleared the field, an empty menu comes back.
                if (m_outputMenuList == null)
                {
                    m_outputMenuList = new ObservableCollection<CDtOutputMenuButton>();
                }

                return m_outputMenuList;
            }
        }

        /// <summary>
        /// Set Output Menu.
        /// </summary>
        /// <param name="i_outputMenu">
        /// The value of m_outputMenuList
        /// </param>
        public void SetOutputMenu(ObservableCollection<CDtOutputMenuButton> i_outputMenu)
        {
            // The caller's collection is stored by reference, not copied. A null argument clears
            // the menu silently. Only a non-null one raises MenuCount and, if a main window
            // exists, asks it to rebuild its menu; without a window only the stored list changes.
            m_outputMenuList = i_outputMenu;

            if (i_outputMenu != null)
            {
                OnPropertyChanged("MenuCount");
                if (m_mainWindow != null)
                {
                    m_mainWindow.CreateOutputMenu();
                }
            }
        }
        #endregion Output Menu

        /// <summary>
        /// Gets and OutputMenuList in use.
        /// </summary>
        public int MenuCount
        {
            get
            {
                // Rebuilt on every read through OutputMenuInUse, so it reflects CanUse and InUse
                // changes made directly on the buttons, even though those changes raise no
                // MenuCount notification here.
                return OutputMenuInUse.Count;
            }
        }

        /// <summary>
        /// Gets OutputMenuList in use.
        /// </summary>
        public ObservableCollection<CDtOutputMenuButton> OutputMenuInUse
        {
            get
            {
                ObservableCollection<CDtOutputMenuButton> outputMenuInUse = new ObservableCollection<CDtOutputMenuButton>();

                foreach (CDtOutputMenuButton item in OutputMenuList)
                {
                    // A button is listed only when both flags are true, and menu order is kept.
                    // UpdateMenuLayout can leave a usable template button with InUse false when
                    // its template has gone, which hides it here.
                    if (item.CanUse && item.InUse)
                    {
                        outputMenuInUse.Add(item);
                    }
                }

                return outputMenuInUse;
            }
        }

        /// <summary>
        /// Gets and sets PdfSetting .
        /// </summary>
        public CDtPDFSetting PdfSetting
        {
            get
            {
                return m_pdfSetting;
            }

            set
            {
                // Plain storage without notification. It is not copied by GetCloneSettingProperty
                // or SetSettingProperty and is not compared by IsDirtySettingProperty, so a
                // settings copy starts with a null PDF setting.
                m_pdfSetting = value;
            }
        }

        #region Methods

        /// <summary>
        /// Confirm GadgetSetting condition.
        /// </summary>
        /// <returns>
        /// Result.
        /// </returns>
        public bool ConfirmGadgetCondition()
        {
            bool result = true;

            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            // False only when neither the printers nor the faxes pass
            // CDtPrinterUtility.IsPrinterExist with the false flag; one existing device of either
            // kind is enough. Both lists are the filtered views, so in print-only mode faxes
            // cannot help.
            if (!CDtPrinterUtility.IsPrinterExist(this.Printers, false) && !CDtPrinterUtility.IsPrinterExist(this.Faxs, false))
            {
                result = false;
            }

            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "result={0}", result);

            return result;
        }

        /// <summary>
        /// GetMainWindowのPropertyをClone.
        /// </summary>
        /// <returns>
        /// GadgetObject Cloneしたインスタンス.
        /// </returns>
        public GadgetObject GetCloneSettingProperty()
        {
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            // The initialiser assigns the names before SetPrinterList, so the clone's setters
            // store them against an empty list and they are only checked when later read. Reading
            // this.PrinterName and this.InternalFaxName may first repair this object's own
            // selection. FaxName comes from InternalFaxName so a fax choice survives print-only
            // mode, where FaxName would be null.
            GadgetObject cloneObject = new GadgetObject()
            {
                GadgetName = this.GadgetName,
                PrinterName = this.PrinterName,
                FaxName = this.InternalFaxName
            };
            // The clone gets its own cloned entries, so the dialog can edit them without touching
            // the live gadget's entries.
            cloneObject.SetPrinterList(this.ClonePrinterList());
            cloneObject.IsSizeLarge = this.IsSizeLarge;
            cloneObject.IsTopMost = this.IsTopMost;
            cloneObject.IsDisplayName = this.IsDisplayName;
            cloneObject.BaseOpacity = this.BaseOpacity;
            cloneObject.ColorMode = this.ColorMode;
            cloneObject.ImageFilePath = this.ImageFilePath;
            cloneObject.IsDisplayDeviceStatus = this.IsDisplayDeviceStatus;
            cloneObject.IsMonitorPrint = this.IsMonitorPrint;
            cloneObject.IsNotifyTaskTrayIconPrint = this.IsNotifyTaskTrayIconPrint;
            cloneObject.IsNotifyTaskTrayMessagePrint = this.IsNotifyTaskTrayMessagePrint;
            cloneObject.ExcludeNormalCompletionPrint = this.ExcludeNormalCompletionPrint;
            cloneObject.IsMonitorFaxSend = this.IsMonitorFaxSend;
            cloneObject.IsNotifyTaskTrayIconFaxSend = this.IsNotifyTaskTrayIconFaxSend;
            cloneObject.IsNotifyTaskTrayMessageFaxSend = this.IsNotifyTaskTrayMessageFaxSend;
            cloneObject.ExcludeNormalCompletionFaxSend = this.ExcludeNormalCompletionFaxSend;
            cloneObject.IsMonitorFaxRecieve = this.IsMonitorFaxRecieve;
            cloneObject.IsNotifyTaskTrayIconFaxRecieve = this.IsNotifyTaskTrayIconFaxRecieve;
            cloneObject.IsNotifyTaskTrayMessageFaxRecieve = this.IsNotifyTaskTrayMessageFaxRecieve;
            cloneObject.IsNotifyBySound = this.IsNotifyBySound;
            cloneObject.IsUseDefaultSound = this.IsUseDefaultSound;
            cloneObject.SoundFilePath = this.SoundFilePath;
            cloneObject.IsDisplay = this.IsDisplay;
            cloneObject.IsOpenPDFSettingDialog = this.IsOpenPDFSettingDialog;
            cloneObject.IsShowPDFAConvertMessage = this.IsShowPDFAConvertMessage;
            cloneObject.IsOpenPDFLocation = this.IsOpenPDFLocation;
            cloneObject.PDFLocation = this.PDFLocation;
            cloneObject.KeyTopMost = this.KeyTopMost;
            cloneObject.KeyNearCursol = this.KeyNearCursol;
            cloneObject.IsFaxSeparately = this.IsFaxSeparately;
            cloneObject.OnInitialNotification = this.OnInitialNotification;
            // Not copied: Top, Left, IsDefault, ConvertingDocumentType, PdfSetting and the output
            // menu. The clone therefore has a NaN position, the default type and an empty menu,
            // and it has no main window or setting window.
            cloneObject.IsExpanded = this.IsExpanded;

            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            return cloneObject;
        }

        /// <summary>
        /// インスタンスのSettingPropertyをSetする.
        /// </summary>
        /// <param name="i_setting">
        /// 設定値インスタンス.
        /// </param>
        public void SetSettingProperty(GadgetObject i_setting)
        {
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            ////  Null Check.
            if (i_setting == null)
            {
                return;
            }

            this.GadgetName = i_setting.GadgetName;
            // Names are assigned before the list. The setters ignore null, so a source without
            // printers leaves this gadget's previous selection in the field. After SetPrinterList,
            // the getters check that selection against the new list and repair it if needed.
            this.PrinterName = i_setting.PrinterName;
            this.FaxName = i_setting.InternalFaxName;
            // InternalPrinterList is used so fax entries come across even in print-only mode.
            // SetPrinterList copies the collection but shares the entries with the source.
            this.SetPrinterList(i_setting.InternalPrinterList);
            this.IsSizeLarge = i_setting.IsSizeLarge;
            this.IsTopMost = i_setting.IsTopMost;
            this.IsDisplayName = i_setting.IsDisplayName;
            this.BaseOpacity = i_setting.BaseOpacity;
            this.ColorMode = i_setting.ColorMode;
            this.ImageFilePath = i_setting.ImageFilePath;
            this.IsDisplayDeviceStatus = i_setting.IsDisplayDeviceStatus;
            this.IsMonitorPrint = i_setting.IsMonitorPrint;
            this.IsNotifyTaskTrayIconPrint = i_setting.IsNotifyTaskTrayIconPrint;
            this.IsNotifyTaskTrayMessagePrint = i_setting.IsNotifyTaskTrayMessagePrint;
            this.ExcludeNormalCompletionPrint = i_setting.ExcludeNormalCompletionPrint;
            this.IsMonitorFaxSend = i_setting.IsMonitorFaxSend;
            this.IsNotifyTaskTrayIconFaxSend = i_setting.IsNotifyTaskTrayIconFaxSend;
            this.IsNotifyTaskTrayMessageFaxSend = i_setting.IsNotifyTaskTrayMessageFaxSend;
            this.ExcludeNormalCompletionFaxSend = i_setting.ExcludeNormalCompletionFaxSend;
            this.IsMonitorFaxRecieve = i_setting.IsMonitorFaxRecieve;
            this.IsNotifyTaskTrayIconFaxRecieve = i_setting.IsNotifyTaskTrayIconFaxRecieve;
            this.IsNotifyTaskTrayMessageFaxRecieve = i_setting.IsNotifyTaskTrayMessageFaxRecieve;
            this.IsNotifyBySound = i_setting.IsNotifyBySound;
            this.IsUseDefaultSound = i_setting.IsUseDefaultSound;
            this.SoundFilePath = i_setting.SoundFilePath;
            this.IsDisplay = i_setting.IsDisplay;
            this.IsOpenPDFSettingDialog = i_setting.IsOpenPDFSettingDialog;
            this.IsShowPDFAConvertMessage = i_setting.IsShowPDFAConvertMessage;
            this.IsOpenPDFLocation = i_setting.IsOpenPDFLocation;
            this.PDFLocation = i_setting.PDFLocation;
            this.KeyTopMost = i_setting.KeyTopMost;
            this.KeyNearCursol = i_setting.KeyNearCursol;
            this.IsFaxSeparately = i_setting.IsFaxSeparately;
            this.OnInitialNotification = i_setting.OnInitialNotification;
            this.IsExpanded = i_setting.IsExpanded;

            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 与えられたGadgetObjectとPropertyを比較する.
        /// </summary>
        /// <param name="i_gadget">
        /// 比較対象のGadgetObject.
        /// </param>
        /// <returns>
        /// 判定値. isdirty:true.needless:false.
        /// </returns>
        public bool IsDirtySettingProperty(GadgetObject i_gadget)
        {
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            // A null argument counts as not dirty. Strings are compared with IsEqualString and
            // every other value with ==.
            bool isDirty = false;

            ////  Null Check.
            if (i_gadget == null)
            {
                return isDirty;
            }

            ////  Update Value check.
            if (Utilities.IsEqualString(this.GadgetName, i_gadget.GadgetName)
                && Utilities.IsEqualString(this.PrinterName, i_gadget.PrinterName)
                && Utilities.IsEqualString(this.FaxName, i_gadget.FaxName)
                && this.IsSizeLarge == i_gadget.IsSizeLarge
                && this.IsTopMost == i_gadget.IsTopMost
                && this.IsDisplayName == i_gadget.IsDisplayName
                && this.BaseOpacity == i_gadget.BaseOpacity
                && this.ColorMode == i_gadget.ColorMode
                && Utilities.IsEqualString(this.ImageFilePath, i_gadget.ImageFilePath)
                && this.IsDisplayDeviceStatus == i_gadget.IsDisplayDeviceStatus
                && this.IsMonitorPrint == i_gadget.IsMonitorPrint
                && this.IsNotifyTaskTrayIconPrint == i_gadget.IsNotifyTaskTrayIconPrint
                && this.IsNotifyTaskTrayMessagePrint == i_gadget.IsNotifyTaskTrayMessagePrint
                && this.ExcludeNormalCompletionPrint == i_gadget.ExcludeNormalCompletionPrint
                && this.IsMonitorFaxSend == i_gadget.IsMonitorFaxSend
                && this.IsNotifyTaskTrayIconFaxSend == i_gadget.IsNotifyTaskTrayIconFaxSend
                && this.IsNotifyTaskTrayMessageFaxSend == i_gadget.IsNotifyTaskTrayMessageFaxSend
                && this.ExcludeNormalCompletionFaxSend == i_gadget.ExcludeNormalCompletionFaxSend
                && this.IsMonitorFaxRecieve == i_gadget.IsMonitorFaxRecieve
                && this.IsNotifyTaskTrayIconFaxRecieve == i_gadget.IsNotifyTaskTrayIconFaxRecieve
                && this.IsNotifyTaskTrayMessageFaxRecieve == i_gadget.IsNotifyTaskTrayMessageFaxRecieve
                && this.IsNotifyBySound == i_gadget.IsNotifyBySound
                && this.IsUseDefaultSound == i_gadget.IsUseDefaultSound
                && Utilities.IsEqualString(this.SoundFilePath, i_gadget.SoundFilePath)
                && this.IsOpenPDFSettingDialog == i_gadget.IsOpenPDFSettingDialog
                && this.IsShowPDFAConvertMessage == i_gadget.IsShowPDFAConvertMessage
                && this.IsOpenPDFLocation == i_gadget.IsOpenPDFLocation
                && Utilities.IsEqualString(this.PDFLocation, i_gadget.PDFLocation)
                && Utilities.IsEqualString(this.KeyTopMost, i_gadget.KeyTopMost)
                && Utilities.IsEqualString(this.KeyNearCursol, i_gadget.KeyNearCursol)
                && this.IsFaxSeparately == i_gadget.IsFaxSeparately
                )
            {
                // The printer list itself, IsDisplay, OnInitialNotification and IsExpanded take no
                // part, so changes to those alone leave the settings clean; list changes are
                // judged by IsDirtyPrinterSetting and IsDirtyPrinterList. FaxName is the filtered
                // one, so in print-only mode both sides read null and fax changes go unnoticed
                // here.
                isDirty = false;
            }
            else
            {
                isDirty = true;
            }

            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "isDirty=[{0}]", isDirty.ToString());

            return isDirty;
        }

        /// <summary>
        /// Printer設定をDirty Checkする.
        /// </summary>
        /// <param name="i_gadget">
        /// 比較対象のGadgetObject.
        /// </param>
        /// <returns>
        /// 判定値.
        /// </returns>
        /// <remarks>
        /// Printer設定の比較対象は以下の要素
        /// <para>
        /// PrinterName.
        /// </para>
        /// <para>
        /// PrinterList.
        /// </para>
        /// </remarks>
        public OutputSet IsDirtyPrinterSetting(GadgetObject i_gadget)
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                bool isPrinterDirty = false;
                bool isFaxDirty = false;
                // The printer and fax halves are judged separately, and the result combines them.
                // A null argument gives None.
                OutputSet outputSet = OutputSet.None;

                ////  NULL Check.
                if (i_gadget == null)
                {
                    return outputSet;
                }


                // Printer
                ////  Update Value check.
                if (!Utilities.IsEqualString(this.PrinterName, i_gadget.PrinterName))
                {
                    // A half is dirty when its selected name differs. The lists are compared only
                    // if the names agree.
                    isPrinterDirty = true;
                }

                if (!isPrinterDirty)
                {
                    if (i_gadget.Printers.Count != this.Printers.Count)
                    {
                        // Lists differ when their sizes differ or when some name in the argument's
                        // list has no case-insensitive match in this one. Example: both select A,
                        // this has [A, B] and the argument has [A, C]. The sizes agree but C is
                        // not found here, so the printer half is dirty.
                        isPrinterDirty = true;
                    }
                    else if (!i_gadget.Printers.All(x => this.Printers.Any(y => y.PrinterName.Equals(x.PrinterName, StringComparison.OrdinalIgnoreCase))))
                    {
                        isPrinterDirty = true;
                    }
                }

                // Fax
                if (!Utilities.IsEqualString(this.FaxName, i_gadget.FaxName))
                {
                    // The fax half uses FaxName and the filtered Faxs. In print-only mode both
                    // sides are null and empty, so the fax half stays clean.
                    isFaxDirty = true;
                }

                if (!isFaxDirty)
                {
                    if (i_gadget.Faxs.Count != this.Faxs.Count)
                    {
                        isFaxDirty = true;
                    }
                    else if (!i_gadget.Faxs.All(x => this.Faxs.Any(y => y.PrinterName.Equals(x.PrinterName, StringComparison.OrdinalIgnoreCase))))
                    {
                        isFaxDirty = true;
                    }
                }

                // Both halves dirty gives PrintFax, printer only gives Print, fax only gives Fax,
                // and neither gives None.
                if (isPrinterDirty)
                {
                    // Printer is Dirty!!
                    if (isFaxDirty)
                    {
                        return OutputSet.PrintFax;
                    }

                    return OutputSet.Print;
                }
                else
                {
                    if (isFaxDirty)
                    {
                        return OutputSet.Fax;
                    }
                }

                return OutputSet.None;

            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 絶対パスのゲージ名を取得する.
        /// </summary>
        /// <returns>
        /// 絶対パスのゲージ名.
        /// </returns>
        public string GetAbsoluteGadgetName()
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                string gadgetName = this.GadgetName;

                // While the setting window is shown, the name that window kept from before editing
                // is returned instead of the current GadgetName. With the window hidden or absent,
                // GadgetName is returned.
                if ((m_setteingWindow != null) && m_setteingWindow.IsShown)
                {
                    gadgetName = m_setteingWindow.GetPrevGadgetName();
                }

                return gadgetName;
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 保存処理用のGadgetObjectを返す.
        /// </summary>
        /// <returns>
        /// 保存処理用のGadgetObject.
        /// </returns>
        public GadgetObject GadgetObjectForSave()
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                GadgetObject gadget = this;

                // With the setting window open, saving uses that window's clone from before
                // editing, so edits still in progress are not written out. If the window returns
                // no clone, or no window is shown, this object itself is returned.
                if ((m_setteingWindow != null) && m_setteingWindow.IsShown)
                {
                    GadgetObject clone = m_setteingWindow.GetCloneGadgetBeforeSetting();
                    if (clone != null)
                    {
                        gadget = clone;
                    }
                }

                return gadget;
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #region Event handler

        /// <summary>
        /// Confirm Gadget create.
        /// </summary>
        /// <returns>Can create gadget or duplicate the gadget, or stop</returns>
        public CanCreateGadget ConfirmGadgetCreate()
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // With no subscriber the answer is CanCreateGadget.None. The setting window, which
                // may be null, travels as Owner in the arguments.
                if (this.ConfirmGadgetCreateEvent != null)
                {
                    GadgetSettingEventArgs e = new GadgetSettingEventArgs();
                    e.Owner = m_setteingWindow;
                    return this.ConfirmGadgetCreateEvent(this, e);
                }

                return CanCreateGadget.None;
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Compare PrinterList.
        /// </summary>
        /// <param name="i_previous">Previous printer setting</param>
        /// <returns>Added or removed printer list</returns>
        public GadgetSettingEventArgs IsDirtyPrinterList(GadgetObject i_previous)
        {
            GadgetSettingEventArgs eventParam = new GadgetSettingEventArgs();

            IList<CDtPrinterData> addList = null;
            IList<CDtPrinterData> removeList = null;

            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Both sides are read through PrinterList, so fax entries are excluded in
                // print-only mode. When one side is empty, the other side is taken whole and the
                // opposite list stays null rather than empty. When both are empty, both lists stay
                // null.
                if (this.PrinterList.Count == 0)
                {
                    if (i_previous.PrinterList.Count > 0)
                    {
                        removeList = i_previous.PrinterList.ToList();
                    }
                }
                else if (i_previous.PrinterList.Count == 0)
                {
                    addList = this.PrinterList.ToList();
                }
                else
                {
                    // Names are matched with IsEqualString. Example: previous [A, B] and current
                    // [B, C] give add [C] and remove [A]. Entries present on both sides are not
                    // checked for other changes.
                    addList = this.PrinterList.Where(x => !i_previous.PrinterList.Any(y => Utilities.IsEqualString(x.PrinterName, y.PrinterName))).ToList();
                    removeList = i_previous.PrinterList.Where(x => !this.PrinterList.Any(y => Utilities.IsEqualString(x.PrinterName, y.PrinterName))).ToList();
                }

                eventParam.SetAddPrinterList(addList);
                eventParam.SetRemovePrinterList(removeList);

                return eventParam;
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "GadgetSettingEventArgs=[{0}]", eventParam);
            }
        }

        /// <summary>
        /// PriterListが変更されたことを通知する.
        /// </summary>
        /// <param name="i_args">イベントのパラメータ.</param>
        public void PrinterListChanged(GadgetSettingEventArgs i_args)
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_args=[{0}]", i_args);

                // The event fires only when there is a subscriber and at least one added or
                // removed entry. Arguments whose lists are both null or empty are dropped
                // silently.
                if (this.PrinterListChangedEvent != null && i_args != null)
                {
                    if ((i_args.AddPrinterList != null && i_args.AddPrinterList.Count > 0)
                     || (i_args.RemovePrinterList != null && i_args.RemovePrinterList.Count > 0))
                    {
                        // Owner is overwritten with this gadget's setting window, which may be
                        // null, before the event is raised.
                        i_args.Owner = m_setteingWindow;
                        this.PrinterListChangedEvent(this, i_args);
                    }
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion Event handler

        /// <summary>
        /// GadgetSettingのPrinterを元に、GadgetWindowのUIのNeedUpdateチェックを行う.
        /// </summary>
        /// <param name="i_gadgetObject">
        /// 比較対象.
        /// </param>
        /// <param name="i_prevPrinterName">
        /// 元のPrinterName.
        /// </param>
        /// <param name="i_prevFaxName">
        /// 元のFaxName.
        /// </param>
        /// <returns>
        /// UpdateチェックResult.
        /// </returns>
        public static bool NeedUpdateUIProperty(GadgetObject i_gadgetObject, string i_prevPrinterName, string i_prevFaxName)
        {
            bool result = false;

            // Without a previous printer, a fax-name change also counts. Examples: previous
            // printer P1 and new printer P2 give true. Previous P1 and new P1 with a different fax
            // give false. No previous printer, new printer null and fax F1 to F2 give true. A null
            // object gives false.
            if (i_gadgetObject != null)
            {
                if (!string.IsNullOrEmpty(i_prevPrinterName))
                {
                    if (string.IsNullOrEmpty(i_gadgetObject.PrinterName))
                    {
                        // 上書きのとき, Fax or internal fax monitor.
                        result = true;
                    }
                    else if (!Utilities.IsEqualString(i_prevPrinterName, i_gadgetObject.PrinterName))
                    {
                        // 接続先変更.
                        result = true;
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(i_gadgetObject.PrinterName))
                    {
                        // 新規作成.
                        result = true;
                    }
                    else if (!Utilities.IsEqualString(i_prevFaxName, i_gadgetObject.FaxName))
                    {
                        // 接続先変更.
                        result = true;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// GadgetObjectをUI Property用に更新する.
        /// </summary>
        public void UpdateUIProperty()
        {
            // The name is taken from the printer or, when there is none, from the internal fax.
            // Image and color mode are then reset from PrinterName, so any custom name, image path
            // or color mode is overwritten.
            GadgetName = (!string.IsNullOrEmpty(this.PrinterName)) ? PrinterName : InternalFaxName;
            SetDefaultImage();
            SetDefaultColor();
        }

        /// <summary>
        /// GadgetSettingWindowのPrinter情報を元に、GadgetWindowの出力メニューを制御する.
        /// </summary>
        public void UpdateMenuLayout()
        {
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            ObservableCollection<CDtOutputMenuButton> buttonList = this.OutputMenuList;
            foreach (CDtOutputMenuButton item in buttonList)
            {
                // A button whose device is missing is disabled and hidden. An unusable button
                // whose device is now present is enabled and shown. A button that was already
                // usable keeps its InUse, so a user's choice to hide it survives. Buttons of other
                // output types are left alone.
                if (item.Output == OutputType.Print)
                {
                    if (string.IsNullOrEmpty(PrinterName))
                    {
                        item.CanUse = item.InUse = false;
                    }
                    else if (!item.CanUse)
                    {
                        item.CanUse = item.InUse = true;
                    }
                }

                if (item.Output == OutputType.PrintTemplate)
                {
                    CDtPrintTemplateSupplier printTempSupplier = CDtPrintTemplateSupplier.GetInstance(); // T_STYL
                    // Template buttons need at least one template from the supplier and a printer.
                    if (printTempSupplier.GetTemplateItems().Count == 0 || string.IsNullOrEmpty(PrinterName))
                    {
                        // no template
                        item.CanUse = item.InUse = false;
                    }
                    else
                    {
                        if (!item.CanUse)
                        {
                            item.CanUse = item.InUse = true;
                        }

                        // For a usable button, the template stored in its Data is looked up again
                        // by file name. If it is gone, or Data is not a CDtPrintTemplate, InUse is
                        // cleared while CanUse stays true, which hides the button from
                        // OutputMenuInUse.
                        CDtPrintTemplate orgTemplateItem = null; // T_STYL
                        var tempTempItem = item.Data as CDtPrintTemplate;       // T_STYL
                        if (tempTempItem != null)
                        {
                            orgTemplateItem = printTempSupplier.GetTemplate(tempTempItem.GetFileName());
                        }
                        if (orgTemplateItem == null)
                        {
                            // Old template selection. Now no corresponded item.
                            item.InUse = false;
                        }
                    }
                }

                if (item.Output == OutputType.Fax)
                {
                    // Fax buttons test InternalFaxName, which ignores print-only mode, so they
                    // stay usable whenever the backing list holds a fax.
                    if (string.IsNullOrEmpty(InternalFaxName))
                    {
                        item.CanUse = item.InUse = false;
                    }
                    else if (!item.CanUse)
                    {
                        item.CanUse = item.InUse = true;
                    }
                }
            }

            // The same collection is passed back so that MenuCount is raised and an open main
            // window rebuilds its menu from the updated flags.
            this.SetOutputMenu(buttonList);

            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Gadget Settingを通知する.
        /// </summary>
        /// <param name="i_args">Args</param>
        /// <param name="i_isSettingUpdated">Changed flag : isSettingUpdated</param>
        /// <param name="i_causedBySettingChange">Changed flag : causedBySettingChange</param>
        public void UpdateSettingsRequest(GadgetSettingEventArgs i_args, bool i_isSettingUpdated, bool i_causedBySettingChange)
        {
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_args=[{0}], i_isSettingUpdated=[{1}], i_causedBySettingChange=[{2}]", i_args, i_isSettingUpdated, i_causedBySettingChange);

            if (this.UpdateSettingsRequestEvent != null)
            {
                // The third argument is always false on this path.
                this.UpdateSettingsRequestEvent(this, new CDtSettingChangedEventArgs(i_isSettingUpdated, i_causedBySettingChange, false));
            }

            if (i_args != null)
            {
                // Add and remove sets that hold only fax entries leave the device monitor running.
                if ((i_args.AddPrinterList != null && i_args.AddPrinterList.Count > 0 && i_args.AddPrinterList.Any(x => x.DriverType != DriverType.Fax))
                 || (i_args.RemovePrinterList != null && i_args.RemovePrinterList.Count > 0 && i_args.RemovePrinterList.Any(x => x.DriverType != DriverType.Fax)))
                {
                    // ステータスモニターに利用しているプリンターの設定に変更があった場合のみ.
                    stopDeviceStatusMonitor(true);
                }
                
                if ((i_args.AddPrinterList != null && i_args.AddPrinterList.Count > 0)
                    || (i_args.RemovePrinterList != null && i_args.RemovePrinterList.Count > 0))
                {
                    // Any addition or removal, fax included, redraws the aggregated job state.
                    // ShowJobStatus does this only when a main window exists.
                    ShowJobStatus();
                }
            }

            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// MonitorSetup情報の更新を要求する.
        /// </summary>
        public void UpdateMonitorSetupInfoRequest()
        {
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            // Also reached from the setting window's UpdateMonitorSetupInfoEventEvent, which
            // ShowSettingWindow wires to updateMonitorSetupInfoEventHandler.
            if (this.UpdateMonitorSetupInfoEvent != null)
            {
                this.UpdateMonitorSetupInfoEvent(this, EventArgs.Empty);
            }

            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 既定の画像を設定する.
        /// </summary>
        /// <param name="i_isSupportStaple">The flag if support staple.</param>
        public void SetDefaultImage(bool i_isSupportStaple)
        {
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_isSupportStaple=[{0}]", i_isSupportStaple.ToString());

            string imageFileName = null;

            // Staple support picks the FN-MFP image; otherwise the MFP image is used.
            if (i_isSupportStaple)
            {
                imageFileName = GadgetObject.DEFAULT_DEVICE_IMAGE_FILENAME_FN_MFP;
            }
            else
            {
                imageFileName = GadgetObject.DEFAULT_DEVICE_IMAGE_FILENAME_MFP;
            }

            // The directory prefix and the file name are concatenated as strings and then
            // normalised by Path.GetFullPath. The prefix therefore has to end with a path
            // separator for the file to land inside that directory.
            ImageFilePath = Path.GetFullPath(Utilities.COMMON_APPDATA_DEVICEIMAGE_DIRECTORY_PATH + imageFileName);

            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "imageFileName=[{0}]", imageFileName);
        }

        /// <summary>
        /// PrinterからImageを取得する.
        /// </summary>
        public void SetDefaultImage()
        {
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "PrinterName=[{0}]", PrinterName);

            try
            {
                // Same choice as the overload above, but staple support is queried for the current
                // PrinterName. No printer, or any exception from the query, falls back to the MFP
                // image.
                if (!string.IsNullOrEmpty(PrinterName))
                {
                    if (CDtPrinterUtility.IsSupportStaple(PrinterName))
                    {
                        ImageFilePath = Path.GetFullPath(Utilities.COMMON_APPDATA_DEVICEIMAGE_DIRECTORY_PATH + GadgetObject.DEFAULT_DEVICE_IMAGE_FILENAME_FN_MFP);
                    }
                    else
                    {
                        ImageFilePath = Path.GetFullPath(Utilities.COMMON_APPDATA_DEVICEIMAGE_DIRECTORY_PATH + GadgetObject.DEFAULT_DEVICE_IMAGE_FILENAME_MFP);
                    }
                }
                else
                {
                    ImageFilePath = Path.GetFullPath(Utilities.COMMON_APPDATA_DEVICEIMAGE_DIRECTORY_PATH + GadgetObject.DEFAULT_DEVICE_IMAGE_FILENAME_MFP);
                }
            }
            catch (Exception ex)
            {
                s_logger.LogErrorException(ex);
                // The fallback is assigned inside the catch, so a failing capability check still
                // leaves an image path set.
                ImageFilePath = Path.GetFullPath(Utilities.COMMON_APPDATA_DEVICEIMAGE_DIRECTORY_PATH + GadgetObject.DEFAULT_DEVICE_IMAGE_FILENAME_MFP);
            }

            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "ImageFilePath=[{0}]", ImageFilePath);
        }

        /// <summary>
        /// Set a default color.
        /// </summary>
        public void SetDefaultColor()
        {
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "PrinterName=[{0}]", PrinterName);

            try
            {
                // A color-capable printer gives Color and any other printer gives BW. No printer,
                // or an exception from the capability query, gives None.
                if (!string.IsNullOrEmpty(PrinterName))
                {
                    if (CDtPrinterUtility.IsSupportColor(PrinterName))
                    {
                        ColorMode = ColorModeType.Color;
                    }
                    else
                    {
                        ColorMode = ColorModeType.BW;
                    }
                }
                else
                {
                    ColorMode = ColorModeType.None;
                }
            }
            catch (Exception ex)
            {
                s_logger.LogErrorException(ex);
                ColorMode = ColorModeType.None;
            }

            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "ColorMode=[{0}]", ColorMode);
        }

        /// <summary>
        /// Set a default output menu.
        /// </summary>
        public void SetDefaultOutputMenu()
        {
            // The menu is built only when it is empty, so an existing layout is kept.
            // OutputMenuList never returns null, so the Count test decides.
            if (OutputMenuList == null || OutputMenuList.Count == 0)
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                ObservableCollection<CDtOutputMenuButton> buttonList = new ObservableCollection<CDtOutputMenuButton>();
                // Buttons are added in a fixed order: Print, Fax, Preview, PDF, PrintTemplate,
                // PDFEx. Only Print, Fax and PrintTemplate are switched off when their printer,
                // fax or template is missing. The others keep the button's constructor defaults.
                CDtOutputMenuButton btnPrint = new CDtOutputMenuButton(OutputType.Print, null);
                if (string.IsNullOrEmpty(PrinterName))
                {
                    btnPrint.CanUse = btnPrint.InUse = false;
                }

                buttonList.Add(btnPrint);

                CDtOutputMenuButton btnFax = new CDtOutputMenuButton(OutputType.Fax, null);
                // Uses InternalFaxName, so the fax button stays usable in print-only mode when a
                // fax is stored.
                if (string.IsNullOrEmpty(InternalFaxName))
                {
                    btnFax.CanUse = btnFax.InUse = false;
                }

                buttonList.Add(btnFax);

                CDtOutputMenuButton btnPreview = new CDtOutputMenuButton(OutputType.Preview, null);
                buttonList.Add(btnPreview);

                CDtOutputMenuButton btnPDF = new CDtOutputMenuButton(OutputType.PDF, null);
                buttonList.Add(btnPDF);

                // The supplier is asked with a null name, and whatever it returns becomes the
                // button's data. A null result disables the button.
                CDtPrintTemplate firstTemplate = CDtPrintTemplateSupplier.GetInstance().GetTemplate(null);  // T_STYL
                CDtOutputMenuButton btnPrintTemplate = new CDtOutputMenuButton(OutputType.PrintTemplate, firstTemplate);
                if (firstTemplate == null || string.IsNullOrEmpty(PrinterName))
                {
                    btnPrintTemplate.CanUse = btnPrintTemplate.InUse = false;
                }

                buttonList.Add(btnPrintTemplate);

                CDtOutputMenuButton btnPDFEx = new CDtOutputMenuButton(OutputType.PDFEx, null);
                buttonList.Add(btnPDFEx);

                // SetOutputMenu raises MenuCount and lets an existing window build the menu.
                this.SetOutputMenu(buttonList);
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// GadgetWindowの表示位置を設定する.
        /// </summary>
        /// <param name="i_top">Top</param>
        /// <param name="i_left">Left</param>
        /// <param name="i_onRestrict">If restrict the location or not</param>
        public void SetWindowLocation(double i_top, double i_left, bool i_onRestrict)
        {
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_top=[{0}], i_left=[{1}], i_onRestrict=[{2}]", i_top.ToString(CultureInfo.InvariantCulture), i_left.ToString(CultureInfo.InvariantCulture), i_onRestrict.ToString(CultureInfo.InvariantCulture));

            // With restriction, only positive coordinates replace the stored ones; zero, negatives
            // and NaN keep the old value, because every comparison with NaN is false. Example:
            // (NaN, 200) keeps Top and sets Left to 200. Without restriction, both values are
            // stored as given, NaN included.
            if (i_onRestrict)
            {
                // It prevents NaN conversion by accident.
                if (i_top > 0)
                {
                    m_top = i_top;
                }

                if (i_left > 0)
                {
                    m_left = i_left;
                }
            }
            else
            {
                m_top = i_top;
                m_left = i_left;
            }

            // An existing window is then moved to the stored pair, which may include an old value
            // kept by the restriction.
            if (m_mainWindow != null)
            {
                m_mainWindow.Top = m_top;
                m_mainWindow.Left = m_left;
            }

            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Gadgetを最前面に表示する.
        /// </summary>
        public void Activate()
        {
            if (m_mainWindow != null)
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // A missing saved position, or one that confirmWindowLocation rejects, is replaced
                // by the default before the window is brought forward. Without a main window the
                // call does nothing.
                if (double.IsNaN(m_top) && double.IsNaN(m_left))
                {
                    SetDefaultWindowLocation();
                }
                else
                {
                    if (!confirmWindowLocation())
                    {
                        SetDefaultWindowLocation();
                    }
                }

                // Activation happens whether or not the position was reset.
                m_mainWindow.Activate();

                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Gadgetに強制的にフォーカスする.
        /// </summary>
        public void ForceFocus()
        {
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            if (this.m_mainWindow != null)
            {
                this.m_mainWindow.Focus();
            }

            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 指定された座標へウィンドウを移動する.
        /// </summary>
        /// <remarks>
        /// 座標はスクリーンの座標とする.
        /// </remarks>
        /// <param name="i_x">指定位置X座標からアプリケーションのアイコンの左端までの距離.アプリケーションアイコンは右端よりにあり、かつ左右方向の中心から15pix右に移動させる必要がある(dsaアイコンの原点が一つ左へずれている).</param>
        /// <param name="i_y">指定位置Y座標から、アプリケーションのアイコンの上端までの距離.かつ上下方向の中心から30pix上に移動させる必要がある(dsaアイコン原点が一つ左へずれている,ディスプレイの解像度や設定によっては異なる可能性あり).</param>
        public void MoveMainWindowAt(int i_x, int i_y)
        {
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            if (this.m_mainWindow != null)
            {
                // The position is saved only on the first of a series of temporary moves, so
                // repeated calls still return to where the gadget was before the first one. The
                // saved values are the stored Top and Left, which may be NaN.
                if (!m_isTemporaryMoved)
                {
                    m_previousTop = this.Top;
                    m_previousLeft = this.Left;
                }

                m_isTemporaryMoved = true;

                // The screen coordinates go straight in, i_y as Top and i_x as Left, without the
                // positive-only restriction.
                this.SetWindowLocation(i_y, i_x, false);

                this.m_mainWindow.Activate();
            }

            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 一時的に移動したMainWindowを元の位置に戻す.
        /// </summary>
        public void MoveMainWindowBack()
        {
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            // Restores only when nothing still needs the temporary spot: no drag is in progress, a
            // temporary move is pending, output is not processing and the output menu is closed.
            // Otherwise the saved position is kept for a later call, such as the one from the
            // escape-output event.
            if (this.m_mainWindow != null && CDtSystemCondition.Instance.DraggingKey == null && m_isTemporaryMoved && !m_mainWindow.IsOutputProcessing && !m_mainWindow.IsOutputMenuOpen)
            {
                // Restoring uses the unrestricted path, so a saved NaN or negative position is
                // applied as it is.
                SetWindowLocation(m_previousTop, m_previousLeft, false);

                // Clearing the flag is what makes the next MoveMainWindowAt save a fresh position.
                // Zeroing the pair is bookkeeping only.
                m_isTemporaryMoved = false;
                m_previousTop = 0;
                m_previousLeft = 0;
            }

            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Main Window escape Output Process Event.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Arguments</param>
        private void mainWindowEscapeOutputProcessEvent(object sender, EventArgs e)
        {
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            MoveMainWindowBack();

            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// メインウィンドウを表示する
        /// </summary>
        /// <returns>true 以前から表示中 false 以前は非表示だった</returns>
        public bool ShowMainWindow()
        {
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            // Returns true when the window already existed and was only repositioned if needed and
            // activated. Returns false when the window was created here.
            bool isAlreadyDisplay = false;

            if (this.m_mainWindow == null)
            {
                CDtGadgetConfig gadgetConfig = CDtSystemSetting.GetInstance().GgadgetConfig;
                // The shared gadget config records whether any gadget window has been created. The
                // first creation marks this gadget for the initial notification and saves the
                // config at once, so later creations skip this step.
                if (!gadgetConfig.InitialCreationDone)
                {
                    s_logger.LogComment(2, "InitialNotificationDone == false -> OnInitialNotification :[{0}]", this);
                    OnInitialNotification = true;
                    gadgetConfig.InitialCreationDone = true;

                    CDtSettingFileUtility.SaveGadgetConfig(gadgetConfig);
                }

                // An image path that is unset, absent from disk, or fails to load is replaced by
                // the built-in image that matches the printer's staple support before the window
                // is built.
                if (!confirmGadgetImage())
                {
                    //// default settings.
                    if (CDtPrinterUtility.IsSupportStaple(this.PrinterName))
                    {
                        this.SetDefaultImage(true);
                    }
                    else
                    {
                        this.SetDefaultImage(false);
                    }
                }

                // The window is built with this object, its output menu is initialised and both
                // handlers are attached before it is shown. mainWindowClosedEvent is what later
                // clears m_mainWindow and stops the device monitor.
                m_mainWindow = new MainWindow(this);
                m_mainWindow.InitializeOutputMenu();
                m_mainWindow.ClosedEvent += new EventHandler(this.mainWindowClosedEvent);
                m_mainWindow.EscapeOutputProcessEvent += new EventHandler(this.mainWindowEscapeOutputProcessEvent);

                // A saved position is used only if confirmWindowLocation finds it on screen.
                // Otherwise, or when both values are NaN, the default near the top right of the
                // work area is used.
                if (double.IsNaN(m_top) && double.IsNaN(m_left))
                {
                    SetDefaultWindowLocation();
                }
                else
                {
                    if (!confirmWindowLocation())
                    {
                        SetDefaultWindowLocation();
                    }
                    else
                    {
                        // Only here, on creation, is a valid saved position copied to the new
                        // window.
                        m_mainWindow.Top = m_top;
                        m_mainWindow.Left = m_left;
                    }
                }

                this.showMainWindow();
            }
            else
            {
                // The same position check runs on the re-show path, but a valid saved position is
                // not re-applied to the window here.
                if (double.IsNaN(m_top) && double.IsNaN(m_left))
                {
                    SetDefaultWindowLocation();
                }
                else
                {
                    if (!confirmWindowLocation())
                    {
                        SetDefaultWindowLocation();
                    }
                }

                m_mainWindow.Activate();
                isAlreadyDisplay = true;
            }

            // The license message and the job status are refreshed on both the create path and the
            // re-activate path.
            if (CDtGadgetLicenseInfo.GetInstance().IsNeedMessage)
            {
                m_mainWindow.ShowLicenseWindow(true);
            }

            this.ShowJobStatus();

            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "isAlreadyDisplay=[{0}]", isAlreadyDisplay.ToString());
            return isAlreadyDisplay;
        }

        /// <summary>
        /// Close the gadget.
        /// </summary>
        public void CloseMainWindow()
        {
            if (m_mainWindow != null)
            {
                // Delegates to the window's own close routine. This object clears m_mainWindow
                // only in mainWindowClosedEvent.
                m_mainWindow.CloseMainWindow();
            }
        }

        /// <summary>
        /// Show a settig window.
        /// </summary>
        /// <param name="i_owner">The owner of the Window.</param>
        public void ShowSettingWindow(Window i_owner)
        {
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            if (m_mainWindow != null)
            {
                // Any initial notification on the gadget is closed first.
                m_mainWindow.CloseInitialNotification();
            }

            // Create a new setting widnow.
            if (m_setteingWindow != null)
            {
                // Only one setting window exists per gadget. A second request just activates the
                // existing one, and the owner argument is then ignored.
                m_setteingWindow.Activate();
            }
            else
            {
                m_setteingWindow = new GadgetSettingWindow(this);
                // windowClosedEventHandler clears m_setteingWindow when the window closes, which
                // lets the next request create a new one. GetAbsoluteGadgetName and
                // GadgetObjectForSave also read this field while it is set.
                m_setteingWindow.WindowClosedEvent += new EventHandler(this.windowClosedEventHandler);
                m_setteingWindow.UpdateMonitorSetupInfoEventEvent += new EventHandler(this.updateMonitorSetupInfoEventHandler);
                // With an explicit owner, the window is modal and centered on that owner, and this
                // call blocks until it closes. Without one, the window is modeless, placed beside
                // the gadget when a main window exists, and the call returns at once.
                if (i_owner != null)
                {
                    // If Gadget setting for new creation is selected in the option menu.
                    m_setteingWindow.Owner = i_owner;
                    m_setteingWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    m_setteingWindow.ShowDialog();
                }
                else
                {
                    // If Gadget setting is selected in this gadget's option menu.
                    if (m_mainWindow != null)
                    {
                        // The gadget's main window becomes owner, so the setting window stays
                        // above it. Without a main window, the setting window opens without owner
                        // or computed placement.
                        m_setteingWindow.Owner = m_mainWindow;
                        setStartUpLocation(m_setteingWindow);
                    }

                    m_setteingWindow.Show();
                }
            }

            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Remove the reference of gadget setting window which is released.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Argument</param>
        private void windowClosedEventHandler(object sender, EventArgs e)
        {
            m_setteingWindow = null;
        }

        /// <summary>
        /// Request to be displayed by UpdateMonitorSetupEvent.
        /// </summary>
        /// <param name="sender">
        /// Sender.
        /// </param>
        /// <param name="e">
        /// Argument.
        /// </param>
        private void updateMonitorSetupInfoEventHandler(object sender, EventArgs e)
        {
            s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            this.UpdateMonitorSetupInfoRequest();

            s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Set start up location of setting window.
        /// </summary>
        /// <param name="i_settingWindow">
        /// The window.
        /// </param>
        private void setStartUpLocation(Window i_settingWindow)
        {
            s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            // Manual placement is set first. If no screen is found below, the window keeps
            // whatever Left and Top it already has.
            i_settingWindow.WindowStartupLocation = WindowStartupLocation.Manual;

            // ジャストアイコン中心位置を取得
            int centerX = (int)(m_mainWindow.Left + (m_mainWindow.Width / 2));
            // The gadget's center is taken from the whole window's size and truncated to int.
            int centerY = (int)(m_mainWindow.Top + (m_mainWindow.Height / 2));

            //// ウィンドウから、classCDtScreenを取得する.
            CDtScreen currentScreen = null;
            try
            {
                // ギャジェットの中心座標をいずれかのスクリーンのBoundが含んでいたら、そのスクリーンの情報を取得
                foreach (var screen in CDtScreen.AllScreens)
                {
                    s_logger.LogComment(2, "screen=[{0}]", screen);
                    // Both edges are inclusive, so a center lying exactly on a border shared by
                    // two screens belongs to the first screen enumerated.
                    if ((screen.Bounds.Left <= centerX && centerX <= screen.Bounds.Right) && (screen.Bounds.Top <= centerY && centerY <= screen.Bounds.Bottom))
                    {
                        currentScreen = screen;
                        break;
                    }
                }
            }
            catch (CDtScreenException ex)
            {
                s_logger.LogErrorException(ex);
            }

            if (currentScreen == null)
            {
                // If enumeration threw or no screen holds the center, the method returns here and
                // skips the placement below.
                s_logger.LogError("cannot find currentScreen. i_x=[{0}], i_y=[{1}]", centerX, centerY);
                return;
            }

            s_logger.LogComment(2, "currentScreen=[{0}]", currentScreen);

            // 作業領域を取得
            System.Drawing.Rectangle workingArea = currentScreen.WorkingArea;

            // 作業領域のセンター座標を取得
            int centerXWorkingArea = workingArea.Left + (workingArea.Width / 2);
            // The side the window goes on depends only on the gadget center compared with the
            // working area's horizontal center. Example: working area X 0 and width 1920 give
            // center 960. A gadget center X of 1700 with DeviceGridWidth 100 and window width 400
            // gives Left 1700 - 50 - 400 - 5 = 1245. A gadget center of 300 goes right: 300 + 100
            // + 5 = 405.
            int centerYWorkingArea = workingArea.Top + (workingArea.Height / 2);

            // アイコン中心位置が、作業領域中心より右にある場合は
            //  (大きい座標エリア-->左上エリア-->右上エリア)
            if (centerX >= centerXWorkingArea)
            {
                //   パターンA1(大きい座標エリア)->左上
                //   配置するウィンドウの
                //   左端位置を  アイコン中心位置から「ジャストアイコン半分幅」+「ウィンドウ幅」+「パディング」分くらい、左に移動。
                //   上端位置を  アイコン中心位置から「ウィンドウ高さ」÷2分、上に移動。
                i_settingWindow.Left = centerX - ((double)m_mainWindow.DeviceGridWidth / 2) - i_settingWindow.Width - 5;
                // Top centers the window vertically on the working area, not on the gadget.
                // Example: working area Y 0, height 1040 and window height 600 give 520 - 300 =
                // 220, whatever the gadget's own Top is.
                i_settingWindow.Top = centerYWorkingArea - (i_settingWindow.Height / 2);
            }
            else
            {
                //   パターンA2(左上)->右上

                //   左端位置を  アイコン中心位置から「ジャストアイコン半分幅」+「パディング」分くらい、右に移動。
                //   上端位置を  アイコン中心位置から「ウィンドウ高さ」÷2分、上に移動。
                i_settingWindow.Left = centerX + (double)m_mainWindow.DeviceGridWidth + 5;
                i_settingWindow.Top = centerYWorkingArea - (i_settingWindow.Height / 2);
            }

            s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "centerX=[{0}], centerY=[{1}], i_settingWindow.Left=[{2}], i_settingWindow.Top=[{3}]", centerX, centerY, i_settingWindow.Left, i_settingWindow.Top);
        }

        /// <summary>
        /// Set JobStatus.
        /// </summary>
        /// <param name="i_jobStatus">Status of the job</param>
        /// <param name="i_printerName">Printer name of the job</param>
        /// <param name="i_deviceStatus">Status of device</param>
        /// <param name="i_isPrint">If it is a print or not.</param>
        public void SetJobStatus(DtJobState i_jobStatus, string i_printerName, DtDeviceStatus i_deviceStatus, bool i_isPrint)
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_jobStatus=[{0}], i_printerName=[{1}], i_deviceStatus=[{2}], i_isPrint=[{3}]", i_jobStatus, i_printerName, i_deviceStatus, i_isPrint);

                // Empty names and names not in the visible PrinterList are ignored. In print-only
                // mode fax entries are hidden from that list, so fax job updates are dropped
                // there.
                if (string.IsNullOrEmpty(i_printerName))
                {
                    return;
                }

                CDtPrinterData printer = this.PrinterList.FirstOrDefault(x => x.PrinterName.Equals(i_printerName, StringComparison.OrdinalIgnoreCase));

                if (printer == null)
                {
                    return;
                }

                // JobStatus is recorded for any matching entry, printer or fax. The branch below
                // handles device state for print jobs only.
                printer.JobStatus = i_jobStatus;

                // Contain Fax Send and receive.
                if (i_isPrint)
                {
                    //// Printer.
                    if (i_jobStatus != DtJobState.None)
                    {
                        // Set a command status.
                        printer.DeviceStatusOnExecuting = i_deviceStatus;

                        // The job-time device status is shown only for the printer this gadget
                        // currently targets. Both the status already shown and the incoming one
                        // must be outside Impossible (no communication), NotMonitor (no response) and None (idle), so a job report never
                        // covers an offline or idle indication.
                        if (!string.IsNullOrEmpty(PrinterName) && PrinterName.Equals(i_printerName, StringComparison.OrdinalIgnoreCase)
                            && m_deviceStatus != DtDeviceStatus.Impossible
                            && m_deviceStatus != DtDeviceStatus.NotMonitor
                            && m_deviceStatus != DtDeviceStatus.None
                            && i_deviceStatus != DtDeviceStatus.Impossible
                            && i_deviceStatus != DtDeviceStatus.NotMonitor
                            && i_deviceStatus != DtDeviceStatus.None)
                        {
                            showDeviceStatus(i_deviceStatus);
                        }
                    }
                    else
                    {
                        // When a print job ends (None), the executing status returns to None (idle) so
                        // the aggregation in ShowJobStatus stops counting it.
                        printer.DeviceStatusOnExecuting = DtDeviceStatus.None;
                    }
                }

                s_logger.LogComment(2, "printer=[{0}], printer.PrintJobStatus=[{1}], printer.DeviceStatusOnExecuting=[{2}]", printer, printer.JobStatus, printer.DeviceStatusOnExecuting);
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ステータスを表示する.
        /// </summary>
        public void ShowJobStatus()
        {
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            // deviceStatus starts at None (idle) and is combined only from printers. Fax entries add job
            // state but no device state. Received faxes play no part here.
            DtJobState jobState = DtJobState.None;
            DtDeviceStatus deviceStatus = DtDeviceStatus.None;
            DtJobState printStatus = DtJobState.None;
            DtJobState faxStatus = DtJobState.None;

            // Nothing is computed or drawn without a main window, and the log then records None
            // for both states.
            if (m_mainWindow != null)
            {
                if (this.m_isMonitorPrint)
                {
                    if (this.Printers.Count > 0)
                    {
                        foreach (CDtPrinterData item in this.Printers)
                        {
                            if (item != null)
                            {
                                // CompareJobStatus and CompareDeviceStatus fold the entries
                                // pairwise into one value each. Which value wins is decided inside
                                // CDtPrinterUtility.
                                printStatus = CDtPrinterUtility.CompareJobStatus(printStatus, item.JobStatus);
                                deviceStatus = CDtPrinterUtility.CompareDeviceStatus(deviceStatus, item.DeviceStatusOnExecuting);
                            }
                        }
                    }
                }

                if (this.m_isMonitorFaxSend)
                {
                    if (this.Faxs.Count > 0)
                    {
                        foreach (CDtPrinterData item in this.Faxs)
                        {
                            if (item != null)
                            {
                                // Only job state is folded for faxes.
                                faxStatus = CDtPrinterUtility.CompareJobStatus(faxStatus, item.JobStatus);
                            }
                        }
                    }
                }

                // Priority is Pause (stop lock), then Executing (transferring), then Completed (transferred), taken across print and
                // fax. For example, print Completed with fax Executing gives Executing. A
                // non-None state outside these three leaves jobState at None, so the display shows
                // Empty.
                if (printStatus != DtJobState.None || faxStatus != DtJobState.None)
                {
                    if (printStatus == DtJobState.Pause || faxStatus == DtJobState.Pause)
                    {
                        jobState = DtJobState.Pause;
                    }
                    else if (printStatus == DtJobState.Executing || faxStatus == DtJobState.Executing)
                    {
                        jobState = DtJobState.Executing;
                    }
                    else if (printStatus == DtJobState.Completed || faxStatus == DtJobState.Completed)
                    {
                        jobState = DtJobState.Completed;
                    }
                }

                // showStatus requires a main window, which the surrounding test ensures.
                this.showStatus(jobState, deviceStatus);
            }

            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "jobState=[{0}], deviceStatus=[{1}]", jobState, deviceStatus);
        }

        /// <summary>
        /// MainWindowのステータスを表示する.
        /// </summary>
        /// <param name="i_jobStatus">
        /// JobStatus.
        /// </param>
        /// <param name="i_deviceStatus">
        /// DeviceStatus.
        /// </param>
        private void showStatus(DtJobState i_jobStatus, DtDeviceStatus i_deviceStatus)
        {
            // Checks run in a fixed order: a None job state shows Empty first, then a device Error
            // overrides any other job state, then Pause, Executing and Completed follow. Example:
            // Executing with device Error shows DeviceErrorOccurred. Any other combination changes
            // nothing on screen. m_mainWindow is not checked here, so callers must make sure one
            // exists.
            if (i_jobStatus == DtJobState.None)
            {
                m_mainWindow.ShowJobStatus(JobStatusType.Empty);
                return;
            }

            if (i_deviceStatus == DtDeviceStatus.Error)
            {
                m_mainWindow.ShowJobStatus(JobStatusType.DeviceErrorOccurred);
                return;
            }

            if (i_jobStatus == DtJobState.Pause)
            {
                m_mainWindow.ShowJobStatus(JobStatusType.StopLock);
                return;
            }

            if (i_jobStatus == DtJobState.Executing)
            {
                m_mainWindow.ShowJobStatus(JobStatusType.Transferring);
                return;
            }

            if (i_jobStatus == DtJobState.Completed)
            {
                m_mainWindow.ShowJobStatus(JobStatusType.Transferred);
                return;
            }
        }

        /// <summary>
        /// ジョブの完了を通知する.
        /// </summary>
        /// <param name="i_jobInfo">ジョブ完了情報.</param>
        public void NotifyJobCompletion(CDtJobInfoBase i_jobInfo)
        {
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            // Null info is ignored. Print completions are dropped while print monitoring is off,
            // and fax completions while fax-send monitoring is off.
            if (i_jobInfo == null)
            {
                return;
            }

            if (i_jobInfo.JobType == DtJobType.Print && !this.m_isMonitorPrint)
            {
                return;
            }
            else if (i_jobInfo.JobType == DtJobType.Fax && !this.m_isMonitorFaxSend)
            {
                return;
            }

            // Without a main window nothing is shown.
            if (m_mainWindow != null)
            {
                // With the exclude flag on, normal and transfer-end results produce no popup. Other
                // results still do. Job types other than Print and Fax skip both the monitor check
                // and this filter.
                if ((i_jobInfo.JobType == DtJobType.Print && m_excludeNormalCompletionPrint)
                    || (i_jobInfo.JobType == DtJobType.Fax && this.m_excludeNormalCompletionFaxSend))
                {
                    if (i_jobInfo.JobCompleteState != DtJobCompleteState.NormalEnd && i_jobInfo.JobCompleteState != DtJobCompleteState.TransferEnd)
                    {
                        m_mainWindow.DisplayJobCompletedNotification(i_jobInfo);
                    }
                }
                else
                {
                    m_mainWindow.DisplayJobCompletedNotification(i_jobInfo);
                }
            }

            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// ファクスの受信を通知する.
        /// </summary>
        /// <param name="i_faxArgs">ファクス受信通知で渡されたパラメータ.</param>
        /// <param name="i_withOutSound">音を鳴らさない場合はTrueを指定する.</param>
        public void NotifyFaxRecieved(CDtFaxNotificationEventArgs i_faxArgs, bool i_withOutSound)
        {
            if (this.m_isMonitorFaxRecieve)
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Without a main window the notification is dropped.
                if (m_mainWindow != null)
                {
                    bool isNotifyBySound = false;
                    CDtSoundPlayData gadgetSoundInfo = null;
                    // Sound is requested only when the caller allows it and sound notification is
                    // on; the play data carries the default-sound flag, the custom path and the
                    // gadget name. Otherwise null data is passed with the sound flag off.
                    if (!i_withOutSound && m_isNotifyBySound)
                    {
                        isNotifyBySound = true;
                        gadgetSoundInfo = new CDtSoundPlayData(m_isUseDefaultSound, SoundFilePath, m_gadgetName);
                    }

                    try
                    {
                        // Each caught failure (a missing or inaccessible file, an invalid
                        // operation or a timeout) is logged, shown in a message box with its own
                        // message id, and switches this gadget to the default sound for later
                        // notifications. Other exception types propagate to the caller.
                        m_mainWindow.DisplayFaxRecievedNotification(i_faxArgs, isNotifyBySound, gadgetSoundInfo);
                    }
                    catch (FileNotFoundException ex)
                    {
                        s_logger.LogErrorException(ex);
                        Utilities.ShowMessageBox(m_mainWindow, "MG_GDT_0002", "GDT20101");
                        // The field is set directly, so no PropertyChanged fires and nothing is
                        // saved by this method.
                        this.m_isUseDefaultSound = true;
                    }
                    catch (UnauthorizedAccessException ex)
                    {
                        s_logger.LogErrorException(ex);
                        Utilities.ShowMessageBox(m_mainWindow, "MG_GDT_0002", "GDT20102");
                        this.m_isUseDefaultSound = true;
                    }
                    catch (InvalidOperationException ex)
                    {
                        s_logger.LogErrorException(ex);
                        Utilities.ShowMessageBox(m_mainWindow, "MG_GDT_0003", "GDT20103");
                        this.m_isUseDefaultSound = true;
                    }
                    catch (TimeoutException ex)
                    {
                        s_logger.LogErrorException(ex);
                        Utilities.ShowMessageBox(m_mainWindow, "MG_GDT_0003", "GDT20104");
                        this.m_isUseDefaultSound = true;
                    }
                }

                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ステータスなモニターする.
        /// </summary>
        public void MonitorDeviceStatus()
        {
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            // Does nothing while device status display is off.
            if (this.m_isDisplayDeviceStatus)
            {
                // NotMonitor (no response) is both the start value and the value left after
                // stopDeviceStatusMonitor. Only from that state is GettingStatus shown while the
                // monitor comes up.
                if (m_deviceStatus == DtDeviceStatus.NotMonitor)
                {
                    showDeviceStatus(DtDeviceStatus.GettingStatus);
                }

                // With no printer selected, monitoring is torn down and Impossible is shown. The
                // timer below is still started.
                if (!string.IsNullOrEmpty(this.PrinterName))
                {
                    try
                    {
                        // 作成済みの場合：Monitor準備
                        if (this.m_deviceStatusMonitor == null)
                        {
                            // The monitor binds to the PrinterName current at creation and is
                            // reused while the field is set. stopDeviceStatusMonitor(true) nulls
                            // the field, so the next call creates a monitor for the printer
                            // selected at that time.
                            this.m_deviceStatusMonitor = new CDtDeviceMonitor(this.PrinterName);
                            this.m_deviceStatusMonitor.DeviceStatusEvent += new EventHandler<CDtDeviceStatusEventArgs>(this.deviceStatusEventHandler);
                            this.m_deviceStatusMonitor.Start();
                        }
                        else
                        {
                            this.m_deviceStatusMonitor.Start();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure to create or start the monitor discards it and shows
                        // Impossible.
                        s_logger.LogErrorException(ex);
                        stopDeviceStatusMonitor(true);
                        showDeviceStatus(DtDeviceStatus.Impossible);
                    }
                }
                else
                {
                    stopDeviceStatusMonitor(true);
                    showDeviceStatus(DtDeviceStatus.Impossible);
                }

                if (this.m_deviceStatustimer == null)
                {
                    this.m_deviceStatustimer = new System.Windows.Threading.DispatcherTimer();
                    // The timer is created once per gadget. Each tick ends monitoring, so
                    // monitoring lasts 30 seconds after the most recent call unless this method is
                    // called again.
                    this.m_deviceStatustimer.Interval = TimeSpan.FromSeconds(30);
                    this.m_deviceStatustimer.Tick += new EventHandler(this.deviceStatusMonitorTimerTickEventHandler);
                }

                // Stop followed by Start resets the countdown, so every call gives a full 30
                // seconds from now.
                if (this.m_deviceStatustimer.IsEnabled)
                {
                    this.m_deviceStatustimer.Stop();
                }

                this.m_deviceStatustimer.Start();
            }

            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// ログ表示.
        /// </summary>
        public void ShowLog()
        {
            if (this.OpenLogEvent != null)
            {
                // Only raised when there is a subscriber.
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Gadget=[{0}]", this);

                CDtOpenLogEventArgs ev = new CDtOpenLogEventArgs();
                // FaxName is the filtered one, so in print-only mode the fax fields are null. An
                // empty list of either kind is sent as null rather than as an empty list.
                ev.TargetPrinterName = this.PrinterName;
                ev.TargetFaxName = this.FaxName;
                ev.SetPrinterNameList((this.Printers.Count > 0) ? this.Printers.Select(x => x.PrinterName).ToList() : null);
                ev.SetFaxNameList((this.Faxs.Count > 0) ? this.Faxs.Select(x => x.PrinterName).ToList() : null);

                this.OpenLogEvent(this, ev);

                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// PrinterList表示.
        /// </summary>
        public void ShowPrinterList()
        {
            if (this.ShowPrinterListEvent != null)
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                this.ShowPrinterListEvent(this, EventArgs.Empty);

                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// String value for debugging.
        /// </summary>
        /// <returns>
        /// GadgetName=[XXXXX], Printer=[XXXXX(Num:x)], Monitor=[a,b,c].
        /// </returns>
        public override string ToString()
        {
            // Reading PrinterName and FaxName here can repair the selection and raise
            // PropertyChanged, so even logging a gadget can change it.
            return string.Format(CultureInfo.CurrentCulture, "GadgetName=[{0}], Printer=[{1}(Num:{2})], Fax=[{3}(Num:{4})], Monitor=[{5},{6},{7}]", this.GadgetName, this.PrinterName, this.Printers.Count, this.FaxName, this.Faxs.Count, this.IsMonitorPrint, this.IsMonitorFaxSend, this.IsMonitorFaxRecieve);
        }

        /// <summary>
        /// 初期エラー通知ダイアログを表示する.
        /// </summary>
        public void ShowInitialNotification()
        {
            // m_mainWindow is used without a check, so this must be called only once a main window
            // exists, as showMainWindow does.
            m_mainWindow.ShowInitialNotification();
        }
        #endregion
        
        /// <summary>
        /// Show a main window.
        /// </summary>
        private void showMainWindow()
        {
            // Called only from the creation path of ShowMainWindow, after the position has been
            // set.
            m_mainWindow.Show();
            this.ShowInitialNotification();
        }

        /// <summary>
        /// Confirm the image.
        /// </summary>
        /// <returns>
        /// result.
        /// </returns>
        private bool confirmGadgetImage()
        {
            bool result = true;

            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // True only if the path is set, the file exists, and Utilities.CreateImage loads
                // it into a throwaway BitmapImage.
                if (string.IsNullOrEmpty(this.ImageFilePath) || !File.Exists(this.ImageFilePath))
                {
                    result = false;
                }
                else
                {
                    System.Windows.Media.Imaging.BitmapImage imageFile = new System.Windows.Media.Imaging.BitmapImage();
                    try
                    {
                        // IO, invalid-operation, not-supported and access failures mark the image
                        // as unusable. Other exception types propagate to the caller.
                        Utilities.CreateImage(this.ImageFilePath, imageFile);
                    }
                    catch (IOException ex)
                    {
                        s_logger.LogErrorException(ex);
                        result = false;
                    }
                    catch (InvalidOperationException ex)
                    {
                        s_logger.LogErrorException(ex);
                        result = false;
                    }
                    catch (System.NotSupportedException ex)
                    {
                        s_logger.LogErrorException(ex);
                        result = false;
                    }
                    catch (System.UnauthorizedAccessException ex)
                    {
                        s_logger.LogErrorException(ex);
                        result = false;
                    }
                    finally
                    {
                        imageFile = null;
                    }
                }

                return result;
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "result=[{0}]", result.ToString(CultureInfo.InvariantCulture));
            }
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502: AvoidExcessiveComplexity", Justification = "Not in mandatory test scope")]
        [SuppressMessage("Microsoft.Maintainability", "CA1505: AvoidUnmaintainableCode", Justification = "Not in mandatory test scope")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506: AvoidExcessiveClassCoupling", Justification = "Not in mandatory test scope")]
        [SuppressMessage("Microsoft.Naming", "CA1720: IdentifiersShouldNotContainTypeNames", Justification = "bool type name approved")]
        private bool confirmWindowLocation()
        {
            bool result = false;

            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "m_left=[{0}], m_top=[{1}]", m_left, m_top);

                // Tests whether the device grid, shrunk by 15 px on the left and right and 10 px
                // on the top and bottom, has at least one corner inside some screen's working area
                // inset by 15 px. All four corners are tested on every screen, and any hit makes
                // the result true.
                double paddingX = 15;  // Icon center padding left/right.
                double paddingY = 10;  // Icon center padding up/down.
                // Example: working area 0, 0, 1920, 1040; Left 1600, Top 20, window 300 by 270,
                // grid 100 by 100. The center is (1750, 155); corners lie at X 1715 and 1785 and Y
                // 115 and 195. All lie within 15 to 1905 and 15 to 1025, so the result is true.
                // With NaN in Top or Left every comparison fails and the result is false.
                double centerX = m_left + (m_mainWindow.Width / 2);
                double centerY = m_top + (m_mainWindow.Height / 2);

                double workingAreaCenterXPaddingStart = centerX - (m_mainWindow.DeviceGridWidth / 2) + paddingX;
                double workingAreaCenterXPaddingEnd = centerX + (m_mainWindow.DeviceGridWidth / 2) - paddingX;
                double workingAreaCenterYPaddingStart = centerY - (m_mainWindow.DeviceGridHeight / 2) + paddingY;
                double workingAreaCenterYPaddingEnd = centerY + (m_mainWindow.DeviceGridHeight / 2) - paddingY;

                // 主印位置を内包する領域があるか判定.
                foreach (var screen in CDtScreen.AllScreens)
                {
                    s_logger.LogComment(2, "screen=[{0}]", screen);

                    // <-
                    // ^
                    // |
                    // y screen.Left+15 <= x <= screen.Right.-15 && workingAreaCenterYPaddingStart <= y <= screen.Bottom-15 to TRUE.
                    if (screen.WorkingArea.X + 15 <= workingAreaCenterXPaddingStart && workingAreaCenterXPaddingStart <= screen.WorkingArea.X + screen.WorkingArea.Width - 15 && screen.WorkingArea.Y + 15 <= workingAreaCenterYPaddingStart && workingAreaCenterYPaddingStart <= screen.WorkingArea.Y + screen.WorkingArea.Height - 15)
                    {
                        result = true;
                    }

                    // ->
                    // ^
                    // |
                    // y screen.Left+15 <= x <= screen.Right.-15 && workingAreaCenterYPaddingStart <= y <= screen.Bottom-15 to TRUE.
                    if (screen.WorkingArea.X + 15 <= workingAreaCenterXPaddingEnd && workingAreaCenterXPaddingEnd <= screen.WorkingArea.X + screen.WorkingArea.Width - 15 && screen.WorkingArea.Y + 15 <= workingAreaCenterYPaddingStart && workingAreaCenterYPaddingStart <= screen.WorkingArea.Y + screen.WorkingArea.Height - 15)
                    {
                        result = true;
                    }

                    // ^
                    // |
                    // y screen.Left+15 <= x <= screen.Right.-15 && screen.Top+15 <= y <= workingAreaCenterYPaddingEnd to TRUE.
                    // <-
                    if (screen.WorkingArea.X + 15 <= workingAreaCenterXPaddingStart && workingAreaCenterXPaddingStart <= screen.WorkingArea.X + screen.WorkingArea.Width - 15 && screen.WorkingArea.Y + 15 <= workingAreaCenterYPaddingEnd && workingAreaCenterYPaddingEnd <= screen.WorkingArea.Y + screen.WorkingArea.Height - 15)
                    {
                        result = true;
                    }

                    // ^
                    // |
                    // y screen.Left+15 <= x <= screen.Right.-15 && screen.Top+15 <= y <= workingAreaCenterYPaddingEnd to TRUE.
                    // ->
                    if (screen.WorkingArea.X + 15 <= workingAreaCenterXPaddingEnd && workingAreaCenterXPaddingEnd <= screen.WorkingArea.X + screen.WorkingArea.Width - 15 && screen.WorkingArea.Y + 15 <= workingAreaCenterYPaddingEnd && workingAreaCenterYPaddingEnd <= screen.WorkingArea.Y + screen.WorkingArea.Height - 15)
                    {
                        result = true;
                    }
                }
            }
            catch (CDtScreenException ex)
            {
                // A screen enumeration failure is only logged and leaves the result false, which
                // sends callers to the default location.
                s_logger.LogErrorException(ex);
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "result=[{0}]", result);
            }

            // Needs m_mainWindow for the sizes. Every caller invokes this only on paths where a
            // window exists.
            return result;
        }

        /// <summary>
        /// Set a device status.
        /// </summary>
        /// <param name="i_deviceStatus">
        /// Device status.
        /// </param>
        private void showDeviceStatus(DtDeviceStatus i_deviceStatus)
        {
            s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_deviceStatus=[{0}]", i_deviceStatus.ToString());

            if (m_mainWindow != null)
            {
                // m_deviceStatus is updated only when a window showed the value. Without a window
                // the previous status is kept, and SetJobStatus and MonitorDeviceStatus read that
                // stored value.
                m_mainWindow.ShowDeviceStatus(i_deviceStatus);
                m_deviceStatus = i_deviceStatus;
            }

            s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Set a default window location.
        /// </summary>
        public void SetDefaultWindowLocation()
        {
            // Needs a main window, since the grid and window sizes are read from it.
            // SystemParameters.WorkArea is the primary display's work area.
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            #region MainWindowの初期位置

            // 作業領域を取得
            Rect workingArea = SystemParameters.WorkArea;

            // 作業領域の右上位置を取得
            double centerX = workingArea.X + workingArea.Width - (m_mainWindow.DeviceGridWidth / 2) - 100;

            // 作業領域の左上位置を取得
            double centerY = workingArea.Y + (m_mainWindow.DeviceGridHeight / 2) + 30;

            // センター位置からアイコンの半分の長さだけ上に移動して表示
            m_left = centerX - (m_mainWindow.Width / 2);
            // Left is the right edge minus half the grid width, 100 px and half the window width;
            // Top reduces to work-area Y plus 30. Example: work area 0, 0, 1920, 1040, grid 100 by
            // 100 and window width 300 give centerX 1920 - 50 - 100 = 1770 and Left 1620. centerY
            // is 80 and Top is 30.
            m_top = centerY - (m_mainWindow.DeviceGridHeight / 2);

            // Both the stored pair and the window are updated, so Top and Left read back the
            // default afterwards.
            m_mainWindow.Top = m_top;
            m_mainWindow.Left = m_left;

            s_logger.LogComment(2, "WorkingArea.X=[{0}], WorkingArea.Y=[{1}], WorkingArea.Width=[{2}l], (WorkingArea.Height=[{3}]), DeviceGridWidth=[{4}], DeviceGridHeight=[{5}]", workingArea.X, workingArea.Y, workingArea.Width, workingArea.Height, m_mainWindow.DeviceGridWidth, m_mainWindow.DeviceGridHeight);
            s_logger.LogComment(2, "centerX=[{0}], centerY=[{1}], m_mainWindow.Top=[{2}], m_mainWindow.Top=[{3}], m_mainWindow.Width[{4}], m_mainWindow.Height[{5}]", centerX, centerY, m_mainWindow.Top, m_mainWindow.Left, m_mainWindow.Width, m_mainWindow.Height);
            #endregion
            
            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "m_mainWindow.Top=[{0}], m_mainWindow.Left=[{1}]", m_mainWindow.Top.ToString(CultureInfo.InvariantCulture), m_mainWindow.Left.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Stop device status.
        /// </summary>
        /// <param name="i_dispose">If dispose or not.</param>
        private void stopDeviceStatusMonitor(bool i_dispose)
        {
            s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            // With i_dispose false, the monitor would only be stopped and kept for
            // MonitorDeviceStatus to restart. Every call in this class passes true, so the monitor
            // is always rebuilt on the next start.
            if (m_deviceStatusMonitor != null)
            {
                m_deviceStatusMonitor.Stop();
            }

            if (i_dispose)
            {
                m_deviceStatusMonitor = null;
            }

            // Stopping always resets the display to NotMonitor (no response), and the watchdog timer is stopped
            // as well.
            showDeviceStatus(DtDeviceStatus.NotMonitor);

            if (m_deviceStatustimer != null)
            {
                // The timer object itself is kept and is restarted by the next
                // MonitorDeviceStatus.
                m_deviceStatustimer.Stop();
            }

            s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Release the reference of MainWindow.
        /// </summary>
        /// <param name="sender">
        /// Sender.
        /// </param>
        /// <param name="e">
        /// Argument.
        /// </param>
        private void mainWindowClosedEvent(object sender, EventArgs e)
        {
            // Reached through the window's ClosedEvent, wired in ShowMainWindow. Afterwards most
            // window-dependent methods become no-ops. The next ShowMainWindow builds a new window
            // at the stored m_top and m_left if they are still on screen.
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            // This must run while m_mainWindow is still set. showDeviceStatus records NotMonitor
            // in m_deviceStatus only when a window exists, and that value is what lets the next
            // MonitorDeviceStatus show GettingStatus.
            stopDeviceStatusMonitor(true);
            m_mainWindow = null;

            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        #region Event Handler
        /// <summary>
        /// Called when receive a device status.
        /// </summary>
        /// <param name="sender">
        /// Sender.
        /// </param>
        /// <param name="e">
        /// The event args.
        /// </param>
        private void deviceStatusEventHandler(object sender, CDtDeviceStatusEventArgs e)
        {
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            // Every status pushed by the monitor is displayed and recorded in m_deviceStatus.
            showDeviceStatus(e.DeviceStatus);

            CDtDeviceMonitor deviceMonitor = sender as CDtDeviceMonitor;
            if (deviceMonitor != null && !string.IsNullOrEmpty(deviceMonitor.PrinterName))
            {
                // The status is also copied into the matching printer's DeviceStatusOnExecuting,
                // and the aggregate is redrawn, only while that printer has a job state other than
                // None. This name match is ordinal and case-sensitive, unlike the one in
                // SetJobStatus.
                CDtPrinterData printer = this.PrinterList.FirstOrDefault(x => x.PrinterName.Equals(deviceMonitor.PrinterName));
                if (printer != null && printer.JobStatus != DtJobState.None)
                {
                    printer.DeviceStatusOnExecuting = e.DeviceStatus;
                    this.ShowJobStatus();
                }
            }

            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Device status monitor timeout event.
        /// </summary>
        /// <param name="sender">
        /// Sender.
        /// </param>
        /// <param name="e">
        /// Argument.
        /// </param>
        private void deviceStatusMonitorTimerTickEventHandler(object sender, EventArgs e)
        {
            // DispatcherTimer raises Tick on the dispatcher thread that created it. Each tick ends
            // monitoring, the timer included.
            stopDeviceStatusMonitor(true);
        }
        #endregion Event Handler

        #region IDispose
        /// <summary>
        /// Dispose this.
        /// </summary>
        public void Dispose()
        {
            // The m_disposed flag makes repeated calls, and the later finalizer pass, no-ops.
            Dispose(true);
        }

        /// <summary>
        /// Finalizes an instance of the GadgetObject class
        /// </summary>
        ~GadgetObject()
        {
            // The finalizer passes false, which only sets the flag, so window objects are not
            // touched from the finalizer thread.
            Dispose(false);
        }

        /// <summary>
        /// Dispose the class.
        /// </summary>
        /// <param name="disposing">Dispose or not</param>
        protected void Dispose(bool disposing)
        {
            if (!this.m_disposed)
            {
                if (disposing)
                {
                    // Close is called only on a visible window; a hidden one is released without
                    // Close. In both cases m_mainWindow is cleared afterwards.
                    if (this.m_mainWindow != null)

                    {
                        // MainWindowの.Closeのコメント.
                        // This method is used to unconditionally close the window. For example, calling Close at the application shutdown could cause unsaved data to be lost. 
                        // To ensure that the Window is not closed by accident, opening windows should call Show, and windows that are open should call Hide when the user attempts to close the window. 
                        // For example, you can call Hide when the MainWindow receives a PreviewClosed event. 
                        // For the modeless dialog boxes that you might create in the future, those dialog boxes should also call Hide instead of Close when the user attempts to close the window. 
                        // Only when the application is ready to shut down and before calling Shutdown, call Close on some or all windows to fire .Closing and Closed events.
                        // ソースによると, Closeでは裏で窓が一気に閉じられる. 開きっぱなしになるのを防ぐために、ウィンドウ表示処理じは.Show を、
                        // 非表示化要求時にはHideを呼ぶこと.
                        if (m_mainWindow.IsVisible)
                        {
                            m_mainWindow.Close();
                        }
                        else
                        {
                            s_logger.LogComment(65535, "m_mainWindow.IsVisible is false. Close() is not be called.");
                        }
                    }

                    m_mainWindow = null;
                }

                this.m_disposed = true;
            }
        }
        #endregion // IDispose
    }
}
