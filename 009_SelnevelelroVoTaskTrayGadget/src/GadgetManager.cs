/*
 * Keeps a collection of gadget objects, each bound to one or more printer or fax queues, in step
 * with the print queues installed on the machine, and persists that collection through
 * CDtSettingFileUtility. Initialize loads the saved list, runs a one-time upgrade step, attaches
 * the manager's handlers to every gadget, reconciles the list against local and connected print
 * queues, and on first creation picks the gadget to display. Gadgets call back into the manager
 * through shared delegates to validate a new setting, request a save, open a log, change their
 * printer set or open the printer list window. A key-driven pair of calls, ShowGadgetsTopMost
 * followed by ReleaseGadgetsTopMost, lays the displayed gadgets out in a grid near a point, and a
 * DispatcherTimer moves them back shortly after release. m_gadgetList is the state every path
 * reads and changes, and most changes end in SaveGadgetSettings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.License.LicenseManager;
using Selnevel.elroVo.TaskTray.Utility;

namespace Selnevel.elroVo.TaskTray.Gadget
{
    /// <summary>
    /// Gadget manager class.  Singleton 
    /// </summary>
    public class GadgetManager
    {
        #region Members
        /// <summary>
        /// File name of the license glossary resource dictionary; readLicenseResource looks for it
        /// in four locations in a fixed order and merges the first one found.
        /// </summary>
        private const string GADGET_LICENCE_GLOSSARY_FILENAME = "gl_elrovo_gadget_license.xaml";
        /// <summary>
        /// s_moduleId is a const, so its value is compiled into this initializer and is available
        /// even though it is declared further down.
        /// </summary>
        private readonly static CIwLogger s_logger = CIwLogManager.GetLogger(s_moduleId);
        /// <summary>
        /// Null whenever no printer list window is open; the window's Closed handler resets it so
        /// ShowPrinterList builds a fresh window next time.
        /// </summary>
        private PrinterListWindow m_printerListWindow;
        /// <summary>
        /// Created lazily once and kept across window instances; it receives the m_gadgetList
        /// reference that is current when it is first built.
        /// </summary>
        private CDtPrinterListViewModel m_printerListViewModel;
        /// <summary>
        /// These delegates are built once in the constructor so that the same instances are
        /// subscribed to every gadget in setEventHandler.
        /// </summary>
        private GadgetObject.ConfirmGadgetCreateEventHandler<GadgetSettingEventArgs> m_confirmGadgetCreateEventHandler;
        private EventHandler<CDtSettingChangedEventArgs> m_updateSettingsRequestEventHandler;
        private EventHandler<CDtOpenLogEventArgs> m_openLogEventHandler;
        private EventHandler<GadgetSettingEventArgs> m_printerListChangedEventHandler;
        private EventHandler m_showPrinterListEventHandler;
        private const string s_moduleId = "GDT";
        /// <summary>
        /// Owned by the manager; Initialize replaces it with the collection read from the settings
        /// file, and every add or delete of a gadget goes through this list.
        /// </summary>
        private ObservableCollection<GadgetObject> m_gadgetList;
        /// <summary>
        /// When true, gadget save requests are not written to disk, but the change notification is
        /// still forwarded to GadgetChangedEvent.
        /// </summary>
        private bool m_isShutdown;

        /// <summary>
        /// Set by ShowGadgetsTopMost and cleared by ReleaseGadgetsTopMost; a release while this is
        /// false does nothing.
        /// </summary>
        private bool isShowingTopMost;
        /// <summary>
        /// Key of the arrangement currently shown; a repeated show with the same key returns early,
        /// and a release resets it to Key.None.
        /// </summary>
        private Key currentKey;

        /// <summary>
        /// One-shot delay between a release and moving the gadgets back: each Start produces one
        /// tick because the tick handler stops the timer first.
        /// </summary>
        private DispatcherTimer releaseWaitTimer;
        #endregion
        #region Public Events
        /// <summary>
        /// Event for monitor setup dialog update.
        /// </summary>
        public event EventHandler UpdateMonitorSetupInfoEvent;
        /// <summary>
        /// Event for tasktray notification update.
        /// </summary>
        public event EventHandler<CDtSettingChangedEventArgs> GadgetChangedEvent;
        /// <summary>
        /// Event for open log.
        /// </summary>
        public event EventHandler<CDtOpenLogEventArgs> OpenLogEvent;
        #endregion
        #region Public Property
        /// <summary>
        /// Gets the gadget list.
        /// </summary>
        /// <value>
        /// The monitoring information collection.
        /// </value>
        public ObservableCollection<GadgetObject> GadgetList
        {
            // Returns the current collection reference; because Initialize replaces the
            // collection, a reference taken before Initialize does not see the loaded gadgets.
            get { return m_gadgetList; }
        }
        /// <summary>
        /// Automatic update on or off
        /// </summary>
        public bool IsShutdown
        {
            get { return m_isShutdown; }
            set { m_isShutdown = value; }
        }
        #endregion
        #region Construction
        /// <summary>
        /// Initializes a new instance of the <see cref="GadgetManager"/> class.
        /// </summary>
        public GadgetManager()
        {
            s_logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            // An empty list lets every method that walks m_gadgetList run before Initialize has
            // loaded anything.
            m_gadgetList = new ObservableCollection<GadgetObject>();
            // The timer must exist before any ReleaseGadgetsTopMost call, which starts it without
            // a null check.
            prepareDeactivateTimer();
            // Storing each handler once means every gadget subscribes the same delegate instance
            // for these five events.
            m_confirmGadgetCreateEventHandler = new GadgetObject.ConfirmGadgetCreateEventHandler<GadgetSettingEventArgs>(confirmGadgetCreateEventHandler);
            m_updateSettingsRequestEventHandler = new EventHandler<CDtSettingChangedEventArgs>(updateSettingsRequestEventHandler);
            m_openLogEventHandler = new EventHandler<CDtOpenLogEventArgs>(openLogEventHandler);
            m_printerListChangedEventHandler = new EventHandler<GadgetSettingEventArgs>(printerListChangedEventHandler);
            m_showPrinterListEventHandler = new EventHandler(showPrinterListEventHandler);

            s_logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        #endregion
        #region Static Methods for CS and PLG
        #region Set System Setting
        /// <summary>
        /// Sets the system setting.
        /// </summary>
        /// <param name="i_soundFileSize">Size of the sound file.</param>
        /// <param name="i_notificationTime">The notification time.</param>
        public static void SetSystemSetting( int i_soundFileSize, int i_notificationTime )
        {
            s_logger.LogFunctionStart( System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name );

            // Writes into the shared system setting instance only; nothing is persisted by this
            // method.
            CDtSystemSetting systemSetting = CDtSystemSetting.GetInstance();
            systemSetting.SoundFileSize = i_soundFileSize;
            systemSetting.NotificationTime = i_notificationTime;

            s_logger.LogFunctionEnd( System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name );
        }
        #endregion
        #endregion
        #region Public Methods
        #region Initialize
        /// <summary>
        /// Initialize the gadget manager. 
        /// </summary>
        public void Initialize()
        {
            s_logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            // The gadget config carries the IsConfirmedLicense, UpgradeProcessDone and
            // InitialCreationDone flags used below, and is saved each time one of the latter two
            // flips.
            CDtGadgetConfig config = CDtSystemSetting.GetInstance().GgadgetConfig;

            // License resources are merged into the application resources before any gadget is
            // loaded or shown.
            readLicenseResource(config.IsConfirmedLicense);

            // Starts as an empty collection so that a failed read leaves an empty list rather than
            // no list; the failure is logged and reported through a message box.
            ObservableCollection<GadgetObject> readGadgetList = new ObservableCollection<GadgetObject>();
            try
            {
                readGadgetList = CDtSettingFileUtility.ReadGadgetSetting();
            }
            catch( Exception e )
            {
                s_logger.LogErrorException(e);
                Utilities.ShowMessageBox("MG_GDT_0034", new string[] { "GDT10102" });
            }
            // The upgrade runs once per config: the flag is saved right after, so the next start
            // skips it even when the upgrade added nothing.
            if( !config.UpgradeProcessDone )
            {
                // Passed by ref because getPrintersForAdd may replace a null list with a new
                // collection, which then flows back here.
                upgradeFromOMInfo(ref readGadgetList);
                config.UpgradeProcessDone = true;
                CDtSettingFileUtility.SaveGadgetConfig(config);
            }

            // Handlers are attached to every read or upgraded gadget before the list becomes
            // m_gadgetList; gadgets that updateGadgetList adds later get their handlers there.
            if (readGadgetList != null && readGadgetList.Count > 0)
            {
                foreach (GadgetObject item in readGadgetList)
                {
                    setEventHandler( item );
                }
            }

            // From here on the loaded collection is the manager's list and the reference returned
            // by GadgetList.
            m_gadgetList = readGadgetList;

            // Reconciles the loaded list with the installed queues: it may remove, change or add
            // gadgets, and saves and raises GadgetChangedEvent when anything changed.
            updateGadgetList();

            GadgetObject dispNotifyGadget = null;
            string defaultPrinterName = null;
            // Every gadget receives the legacy monitor settings if they exist; the display
            // candidate is chosen only while InitialCreationDone is still false.
            foreach( GadgetObject item in m_gadgetList )
            {
                setOldPrinterMonitorSettingIfExist(item);
                if( !config.InitialCreationDone )
                {
                    // The default printer name is fetched once, on the first gadget, and reused
                    // for every comparison.
                    if( defaultPrinterName == null ) // first
                    {
                        defaultPrinterName = CDtPrinterUtility.GetDefaultPrinter();
                    }

                    // The first gadget seeds the candidate; a later one replaces it only when
                    // CompareGadget returns true, so on a full tie the earlier gadget in list
                    // order stays.
                    if( dispNotifyGadget == null ) // first
                    {
                        dispNotifyGadget = item;
                    }
                    else if( CompareGadget( dispNotifyGadget, item, defaultPrinterName ) )
                    {
                        dispNotifyGadget = item;
                    }
                }
            }

            // Only a winner with IsCCD set is marked default and displayed; otherwise
            // InitialCreationDone stays false and the selection is tried again on the next
            // Initialize.
            if( dispNotifyGadget != null )
            {
                // only CCD printer set to Display
                if( dispNotifyGadget.IsCCD )
                {
                    dispNotifyGadget.IsDefault = true;
                    dispNotifyGadget.IsDisplay = true;
                    s_logger.LogComment( Selnevel.iW.Common.Library.Log.CIwLogLevel.LL_RELEASE, "OnInitialNotification -> true :[{0}]", dispNotifyGadget.GadgetName );
                    dispNotifyGadget.OnInitialNotification = true;
                    // The flag is saved at once so the automatic display choice is made only one
                    // time per config.
                    config.InitialCreationDone = true;
                    CDtSettingFileUtility.SaveGadgetConfig( config );
                }
                else
                {
                    s_logger.LogComment( Selnevel.iW.Common.Library.Log.CIwLogLevel.LL_RELEASE, "cannot select default gadget." );
                }
            }

            // Saves the whole list with a backup on every Initialize, whether or not anything
            // changed.
            SaveGadgetSettings( true );
            s_logger.LogFunctionEnd( System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name );
        }
        /// <summary>
        /// Copies the legacy PrinterMonitorInfo onto a gadget; it acts only while that info is
        /// non-null in the system setting, and then applies to every gadget on each Initialize.
        /// </summary>
        private static void setOldPrinterMonitorSettingIfExist( GadgetObject i_gadget )
        {
            if( CDtSystemSetting.GetInstance().PrinterMonitorInfo != null )
            {
                s_logger.LogLocalFunctionStart( System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "i_gadget=[{0}]", i_gadget );

                // hit when init first time.
                CDtPrinterMonitorInfo oldMonitor = CDtSystemSetting.GetInstance().PrinterMonitorInfo;

                // One icon flag feeds both print and fax send: with the status icon on and the
                // completion icon off, both gadget icon flags become true.
                bool iconValue = ( oldMonitor.IsDisplayJobStatusIcon || oldMonitor.IsDisplayJobCompletionIcon );
                i_gadget.IsNotifyTaskTrayIconPrint = iconValue;
                i_gadget.IsNotifyTaskTrayIconFaxSend = iconValue;
                i_gadget.ExcludeNormalCompletionPrint = oldMonitor.ExcludeNormalCompletion;

                // The single legacy completion flag and exclude flag are applied to print and fax
                // send alike.
                i_gadget.IsNotifyTaskTrayMessagePrint = oldMonitor.IsNotifyJobCompletion;
                i_gadget.IsNotifyTaskTrayMessageFaxSend = oldMonitor.IsNotifyJobCompletion;
                i_gadget.ExcludeNormalCompletionFaxSend = oldMonitor.ExcludeNormalCompletion;

                i_gadget.IsNotifyTaskTrayIconFaxRecieve = oldMonitor.IsDisplayFaxRecieveIcon;
                i_gadget.IsNotifyTaskTrayMessageFaxRecieve = oldMonitor.IsNotifyFaxRecieve;
                // Sound is only switched on, never off: a gadget that already plays sound keeps
                // its own sound settings, including IsUseDefaultSound.
                if( !i_gadget.IsNotifyBySound && oldMonitor.IsNotifyFaxRecieveBySound )
                {
                    i_gadget.IsNotifyBySound = oldMonitor.IsNotifyFaxRecieveBySound;
                    i_gadget.IsUseDefaultSound = oldMonitor.UseDefaultSound;
                }

                // A sound file already set on the gadget wins; the legacy path is used only to
                // fill an empty one.
                if( string.IsNullOrEmpty( i_gadget.SoundFilePath ) && !string.IsNullOrEmpty( oldMonitor.SoundFilePath ) )
                {
                    i_gadget.SoundFilePath = oldMonitor.SoundFilePath;
                }

                s_logger.LogLocalFunctionEnd( System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name );
            }
        }
        #endregion
        #region PrinterList Delegate
        /// <summary>
        /// Shows the printer list.
        /// </summary>
        public void ShowPrinterList()
        {
            // Exceptions from building, showing or refreshing the window are logged and not passed
            // to the caller.
            try
            {
                s_logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // Only one printer list window exists at a time; a second call brings the open one
                // forward instead of creating another.
                if (m_printerListWindow == null)
                {
                    // The view model survives window closes, so reopening the list reuses it and
                    // only builds a new window around it.
                    if (m_printerListViewModel == null)
                    {
                        m_printerListViewModel = new CDtPrinterListViewModel(m_gadgetList);
                        m_printerListViewModel.Initialize();
                    }
                    m_printerListWindow = new PrinterListWindow(m_printerListViewModel);

                    // The Closed handler clears m_printerListWindow so the next call takes the
                    // create branch again.
                    m_printerListWindow.Closed += new EventHandler(printerListWindowClosedEventHandler);
                    m_printerListWindow.Show();
                }
                else
                {
                    // Setting the state to Normal restores a minimized window before Activate
                    // brings it to the front.
                    m_printerListWindow.WindowState = WindowState.Normal;
                    m_printerListWindow.Activate();
                }

                try
                {
                    // The wait cursor covers the print queue enumeration in updateGadgetList; the
                    // finally block clears the override even when that call throws.
                    Mouse.OverrideCursor = Cursors.Wait;

                    // The view is refreshed only when the reconciliation reported an add, delete
                    // or port change.
                    if (updateGadgetList())
                    {
                        m_printerListViewModel.RefreshView();
                    }
                }
                finally
                {
                    Mouse.OverrideCursor = null;
                }
            }
            catch (Exception e)
            {
                s_logger.LogErrorException(e);
            }
            finally
            {
                s_logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

        }
        /// <summary>
        /// Dropping the reference lets ShowPrinterList create a new window on its next call while
        /// keeping the existing view model.
        /// </summary>
        void printerListWindowClosedEventHandler(object sender, EventArgs e)
        {
            s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            m_printerListWindow = null;
            s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
        /// <summary>
        /// Handles a gadget's changed printer set: printers it gained are taken away from every
        /// other gadget, and printers it dropped that no other gadget holds get a new
        /// single-printer gadget each.
        /// </summary>
        void printerListChangedEventHandler(object sender, GadgetSettingEventArgs i_arg)
        {
            s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

            // The sender must be the gadget whose set changed; its absolute gadget name is what
            // excludes it from the removal and the coverage check.
            GadgetObject target = sender as GadgetObject;
            if (target == null)
            {
                s_logger.LogError("sender is null at {0}", System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                return;
            }

            if (i_arg != null)
            {
                // Passing target as i_self keeps the gaining gadget itself from losing the
                // printers it just received; other gadgets left empty are deleted.
                removePrinterData(i_arg.AddPrinterList, target);

                // The query is deferred, so each Any below re-reads m_gadgetList, including
                // gadgets added in earlier iterations of the loop.
                IEnumerable<GadgetObject> othersGadget = from GadgetObject x in m_gadgetList where !x.GetAbsoluteGadgetName().Equals(target.GetAbsoluteGadgetName(), StringComparison.OrdinalIgnoreCase) select x;

                if (i_arg.RemovePrinterList != null && i_arg.RemovePrinterList.Count > 0)
                {
                    foreach (CDtPrinterData add in i_arg.RemovePrinterList)
                    {
                        // Because of the deferred query, if the same printer name appears twice in
                        // RemovePrinterList, the gadget created for the first occurrence makes the
                        // second check true, so only one gadget is created.
                        bool hasOtherForAdd = othersGadget.Any( x => x.PrinterList.Any( y => y.PrinterName.Equals( add.PrinterName, StringComparison.OrdinalIgnoreCase ) ) );

                        if( !hasOtherForAdd )
                        {
                            // createGadgetObject gives the new gadget a unique name; handlers are
                            // attached before it joins the list so it can call back like loaded
                            // gadgets.
                            GadgetObject gadget = createGadgetObject( new List<CDtPrinterData>() { add } );

                            setEventHandler( gadget );
                            m_gadgetList.Add( gadget );
                        }
                    }
                }
            }

            s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
        /// <summary>
        /// Synchronizes the gadget list with the installed printers.
        /// </summary>
        /// <returns></returns>
        private bool updateGadgetList()
        {
            // Returns true only when at least one printer was deleted, changed or added; an
            // exception anywhere is logged and the method then returns false.
            bool result = false;
            IList<CDtPrinterData> deletePrinters = null;
            IList<CDtPrinterData> changedPrinters = null;
            IDictionary<string, List<CDtPrinterData>> addPrinterDictionary = null;
            int addCount = 0, deleteCount = 0, changedCount = 0;

            try
            {
                s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // A PrintServer built without arguments addresses the local print server; the
                // using block disposes it after both queue collections have been used.
                using (PrintServer server = new PrintServer())
                {
                    // Local queues and connection queues are enumerated separately because shared
                    // printers are built with the isShared flag set.
                    PrintQueueCollection localQueues = server.GetPrintQueues(new EnumeratedPrintQueueTypes[] { EnumeratedPrintQueueTypes.Local });
                    PrintQueueCollection shareQueues = server.GetPrintQueues(new EnumeratedPrintQueueTypes[] { EnumeratedPrintQueueTypes.Connections });

                    // Deleted and changed printers are both worked out from the current gadget
                    // state before anything is modified, so neither list sees the other's effects.
                    deletePrinters = checkDeletePrinters(localQueues, shareQueues);

                    changedPrinters = checkChangedPrinters(localQueues, shareQueues);

                    // A queue whose FullName no gadget holds, compared case-insensitively, becomes
                    // an add candidate grouped by its address.
                    foreach (PrintQueue queue in localQueues)
                    {
                        if (!m_gadgetList.Any(x => x.InternalPrinterList.Any(y => y.PrinterName.Equals(queue.FullName, StringComparison.OrdinalIgnoreCase))))
                        {
                            addToPrinterDictionary(queue, ref addPrinterDictionary);
                        }
                    }
                    foreach (PrintQueue queue in shareQueues)
                    {
                        if (!m_gadgetList.Any(x => x.InternalPrinterList.Any(y => y.PrinterName.Equals(queue.FullName, StringComparison.OrdinalIgnoreCase))))
                        {
                            addToPrinterDictionary(queue, ref addPrinterDictionary, true);
                        }
                    }
                    // The order is remove, then update, then add: gadgets emptied by removals are
                    // deleted first, and new printers join gadgets only after changed printers
                    // have been moved.
                    removePrinterData(deletePrinters);
                    deleteCount = (deletePrinters != null) ? deletePrinters.Count : 0;

                    updatePrinterData(changedPrinters);
                    changedCount = (changedPrinters != null) ? changedPrinters.Count : 0;

                    addPrinterData(addPrinterDictionary);
                    // addCount is the number of address groups, not the number of printers; an
                    // empty dictionary counts as zero.
                    addCount = (addPrinterDictionary != null) ? addPrinterDictionary.Count : 0;

                    if (addCount > 0 || deleteCount > 0 || changedCount > 0)
                    {
                        result = true;

                        if (GadgetChangedEvent != null)
                        {
                            // Subscribers are told about the change before the settings are
                            // written, and the event's sender is null here.
                            GadgetChangedEvent(null, new CDtSettingChangedEventArgs(false, false, true));
                        }

                        SaveGadgetSettings(true);
                    }
                }
            }
            catch (Exception e)
            {
                s_logger.LogErrorException(e);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "add=[{0}], delete=[{1}], change=[{2}]", addCount, deleteCount, changedCount);
            }

            return result;
        }
        /// <summary>
        /// A printer is reported as deleted when its name matches the FullName of no local and no
        /// connection queue; the method returns null, not an empty list, when nothing is missing.
        /// </summary>
        private IList<CDtPrinterData> checkDeletePrinters(PrintQueueCollection i_localQueues, PrintQueueCollection i_shareQueues)
        {
            IList<CDtPrinterData> result = null;
            try
            {
                s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                foreach (GadgetObject gadget in m_gadgetList)
                {
                    IEnumerable<CDtPrinterData> sourcePrinters = gadget.InternalPrinterList.Where( x =>
                    {
                        // Both queue collections are checked case-insensitively, so a printer that
                        // moved between local and connection queues is not treated as deleted.
                        return ( !i_localQueues.Any( y => x.PrinterName.Equals( y.FullName, StringComparison.OrdinalIgnoreCase ) ) && !i_shareQueues.Any( y => x.PrinterName.Equals( y.FullName, StringComparison.OrdinalIgnoreCase ) ) );
                    } );

                    if( sourcePrinters != null && sourcePrinters.Count() > 0 )
                    {
                        if( result == null )
                        {
                            result = new List<CDtPrinterData>();
                        }
                        // A printer held by two gadgets is added once for each, so the result can
                        // contain the same printer name more than once.
                        foreach( CDtPrinterData printer in sourcePrinters )
                        {
                            s_logger.LogComment( CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "delete=[{0}]", printer );
                            result.Add( printer );
                        }
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "deletePrinters.Count=[{0}]", result != null ? result.Count.ToString( CultureInfo.InvariantCulture ) : "null");
            }

            return result;
        }
        /// <summary>
        /// Threads one result list through the local pass and then the shared pass for every
        /// gadget; it stays null when no port changed anywhere.
        /// </summary>
        private IList<CDtPrinterData> checkChangedPrinters(PrintQueueCollection i_localQueues, PrintQueueCollection i_shareQueues)
        {
            IList<CDtPrinterData> result = null;
            try
            {
                s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                foreach (GadgetObject gadget in m_gadgetList)
                {
                    result = getChangedPrinters(gadget, i_localQueues, false, result);
                    result = getChangedPrinters(gadget, i_shareQueues, true, result);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "changedPrinters.Count=[{0}]", result != null ? result.Count.ToString( CultureInfo.InvariantCulture ) : "null");
            }

            return result;
        }
        /// <summary>
        /// A queue counts as changed when its FullName matches a printer in the gadget but its port
        /// name differs; a queue with no port compares as a null port name.
        /// </summary>
        private static IList<CDtPrinterData> getChangedPrinters(GadgetObject i_gadget, PrintQueueCollection i_queues, bool i_isShared, IList<CDtPrinterData> changedPrinters)
        {
            // The gadget is skipped when its PrinterList is empty or the queue collection has no
            // entries.
            if (i_queues != null && i_queues.Count() > 0 && i_gadget.PrinterList.Count > 0)
            {
                IEnumerable<PrintQueue> sources = from PrintQueue x in i_queues
                                                  where (from CDtPrinterData y in i_gadget.InternalPrinterList
                                                         where Utilities.IsEqualString(x.FullName, y.PrinterName) && !Utilities.IsEqualString(x.QueuePort != null ? x.QueuePort.Name : null, y.PortName)
                                                  select x).Any()
                                                  select x;

                if (sources != null && sources.Count() > 0)
                {
                    foreach (PrintQueue source in sources)
                    {
                        if (source != null)
                        {
                            // The changed entry is rebuilt from the live queue, so it carries the
                            // new port and address; if CreatePrinterData returns null the queue is
                            // skipped.
                            CDtPrinterData changed = CDtPrinterUtility.CreatePrinterData(source, i_isShared);
                            if (changed != null)
                            {
                                // The list is created on the first change only, which keeps the
                                // null-means-nothing-changed rule of the callers.
                                if (changedPrinters == null)
                                {
                                    changedPrinters = new List<CDtPrinterData>();
                                }
                                s_logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "changed=[{0}]", changed);
                                changedPrinters.Add(changed);
                            }
                        }
                    }
                }
            }

            return changedPrinters;
        }
        /// <summary>
        /// Groups new printers by IPAddress in the caller's dictionary, creating it on first use;
        /// printers without an address all go under the string.Empty key.
        /// </summary>
        private static void addToPrinterDictionary(PrintQueue i_queue, ref IDictionary<string, List<CDtPrinterData>> o_addPrinterDictionary, bool i_sharePrinter = false)
        {
            try
            {
                s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                if (o_addPrinterDictionary == null)
                {
                    o_addPrinterDictionary = new Dictionary<string, List<CDtPrinterData>>();
                }
                // When CreatePrinterData returns null the queue is dropped, although the
                // dictionary has already been created.
                CDtPrinterData addPrinter = CDtPrinterUtility.CreatePrinterData(i_queue, i_sharePrinter);
                if (addPrinter != null)
                {
                    if (!string.IsNullOrEmpty(addPrinter.IPAddress))
                    {
                        // Keys use the dictionary's default, case-sensitive comparer, so two
                        // queues reporting the same address text end up in one list.
                        if (!o_addPrinterDictionary.ContainsKey(addPrinter.IPAddress))
                        {
                            List<CDtPrinterData> list = new List<CDtPrinterData>();
                            list.Add(addPrinter);
                            o_addPrinterDictionary.Add(addPrinter.IPAddress, list);
                        }
                        else
                        {
                            o_addPrinterDictionary[addPrinter.IPAddress].Add(addPrinter);
                        }
                    }
                    else
                    {
                        if (!o_addPrinterDictionary.ContainsKey(string.Empty))
                        {
                            List<CDtPrinterData> list = new List<CDtPrinterData>();
                            list.Add(addPrinter);
                            o_addPrinterDictionary.Add(string.Empty, list);
                        }
                        else
                        {
                            o_addPrinterDictionary[string.Empty].Add(addPrinter);
                        }
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "o_addPrinterDictionary.Count=[{0}]", o_addPrinterDictionary != null ? o_addPrinterDictionary.Count.ToString( CultureInfo.InvariantCulture ) : "null");
            }
        }
        /// <summary>
        /// Each address group is handed to addPrinterDataToGadget as a unit, so printers sharing an
        /// address are placed together.
        /// </summary>
        private void addPrinterData(IDictionary<string, List<CDtPrinterData>> i_addPrinterDictionary)
        {
            s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "before m_gadgetList.Count=[{0}]", m_gadgetList != null ? m_gadgetList.Count : 0);
            if (i_addPrinterDictionary != null && i_addPrinterDictionary.Count > 0)
            {
                foreach (string key in i_addPrinterDictionary.Keys)
                {
                    addPrinterDataToGadget(key, i_addPrinterDictionary[key]);
                }
            }
            s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "after m_gadgetList.Count=[{0}]", m_gadgetList != null ? m_gadgetList.Count : 0);
        }
        /// <summary>
        /// With an address, the whole group joins the existing gadget that holds the most printers
        /// at that address, or forms one new gadget if none does; without an address each printer
        /// gets its own new gadget.
        /// </summary>
        private void addPrinterDataToGadget(string i_ip, IList<CDtPrinterData> i_addPrinters)
        {
            try
            {
                s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "i_ip=[{0}], i_addPrinters.Count=[{1}]", i_ip, i_addPrinters != null ? i_addPrinters.Count.ToString( CultureInfo.InvariantCulture ) : "null");
                
                if (!string.IsNullOrEmpty(i_ip))
                {
                    // Address matching here is case-insensitive, unlike the grouping keys in
                    // addToPrinterDictionary.
                    IEnumerable<GadgetObject> targets = m_gadgetList.Where(x => x.InternalPrinterList.Count > 0 && x.InternalPrinterList.Any(y => i_ip.Equals(y.IPAddress, StringComparison.OrdinalIgnoreCase)));
                    if (targets != null && targets.Count() > 0) // Exist
                    {
                        GadgetObject mostPrintersGadget = null;
                        foreach (GadgetObject add in targets)
                        {
                            if (mostPrintersGadget == null)
                            {
                                mostPrintersGadget = add;
                            }
                            else
                            {                                
                                // For example, if gadget A holds one printer at the address and
                                // gadget B holds two, B receives the group; on equal counts the
                                // earlier gadget in the list keeps it.
                                if (mostPrintersGadget.InternalPrinterList.Count(x=> !string.IsNullOrEmpty(x.IPAddress) && x.IPAddress.Equals(i_ip, StringComparison.OrdinalIgnoreCase)) < add.InternalPrinterList.Count(x => !string.IsNullOrEmpty(x.IPAddress) && x.IPAddress.Equals(i_ip, StringComparison.OrdinalIgnoreCase)))
                                {
                                    mostPrintersGadget = add;
                                }
                            }

                        }

                        // The names are captured before adding so NeedUpdateUIProperty can compare
                        // old and new, and UpdateUIProperty runs only when it reports a change.
                        string previousPrinterName = mostPrintersGadget.PrinterName;
                        string previousFaxName = mostPrintersGadget.FaxName;

                        foreach (CDtPrinterData add in i_addPrinters)
                        {
                            mostPrintersGadget.AddPrinter(add);
                        }

                        if (GadgetObject.NeedUpdateUIProperty(mostPrintersGadget, previousPrinterName, previousFaxName))
                        {
                            mostPrintersGadget.UpdateUIProperty();
                        }
                        // The menu layout is rebuilt after every addition, whether or not the UI
                        // properties were refreshed.
                        mostPrintersGadget.UpdateMenuLayout();
                    }
                    else
                    {
                        // A gadget created for an unseen address holds the whole group and is
                        // wired up before it joins m_gadgetList.
                        GadgetObject gadget = createGadgetObject(i_addPrinters);

                        setEventHandler(gadget);
                        m_gadgetList.Add(gadget);
                    }
                }
                else
                {
                    foreach (CDtPrinterData printer in i_addPrinters)
                    {
                        GadgetObject gadget = createGadgetObject(new List<CDtPrinterData>() { printer });

                        setEventHandler(gadget);
                        m_gadgetList.Add(gadget);
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Applies each changed printer: it stays in its gadget, updated in place, unless the
        /// gadget has other members or another gadget already uses the new address and the gadget
        /// holds nothing at that address; then it is removed and placed again by address.
        /// </summary>
        private void updatePrinterData(IList<CDtPrinterData> i_changedPrinters)
        {
            s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            if (i_changedPrinters != null && i_changedPrinters.Count > 0)
            {
                foreach (CDtPrinterData printer in i_changedPrinters)
                {
                    s_logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "printer=[{0}]", printer);

                    // gadgets are those holding the changed printer by name; others are those
                    // holding any printer at the changed printer's new address, and an empty new
                    // address yields no others.
                    IEnumerable<GadgetObject> gadgets = from GadgetObject x in m_gadgetList where x.InternalPrinterList.Count > 0 && x.InternalPrinterList.Any(y => Utilities.IsEqualString(y.PrinterName, printer.PrinterName)) select x;
                    int gadgetsCount = gadgets != null ? gadgets.Count() : 0;

                    IEnumerable<GadgetObject> others = from GadgetObject x in m_gadgetList where x.InternalPrinterList.Count > 0 && x.InternalPrinterList.Any(y => !string.IsNullOrEmpty(printer.IPAddress) && printer.IPAddress.Equals(y.IPAddress, StringComparison.OrdinalIgnoreCase)) select x;
                    int othersCount = others != null ? others.Count() : 0;
                    s_logger.LogComment(Selnevel.iW.Common.Library.Log.CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "gadgetsCount=[{0}], othersCount=[{1}]", gadgetsCount, othersCount);

                    if (gadgetsCount > 0)
                    {
                        bool foundOthersIp = false;
                        IList<GadgetObject> removeTargets = null;
                        foreach (GadgetObject gadget in gadgets)
                        {
                            // Example: gadget G holds P and Q, and P's port now points to another
                            // address that G does not use; G has more than one printer, so P is
                            // removed from G and re-added by address.
                            if (othersCount > 0 || gadget.InternalPrinterList.Count > 1)
                            {
                                if (!gadget.InternalPrinterList.Any(x => Utilities.IsEqualString(x.IPAddress, printer.IPAddress)))
                                {
                                    foundOthersIp = true;
                                    removePrinterDataFromGadget(gadget, new List<CDtPrinterData>() { printer }, ref removeTargets);
                                    continue;
                                }
                            }
                            // A gadget whose only printer is this one, when no gadget uses the new
                            // address, keeps the printer and just takes the new port data.
                            gadget.UpdatePrinter(printer);
                        }
                        if (foundOthersIp)
                        {
                            // Emptied gadgets are deleted before the re-add, so they neither
                            // receive the printer back nor block its new gadget's name.
                            deleteGadget(removeTargets);
                            addPrinterDataToGadget(printer.IPAddress, new List<CDtPrinterData>() { printer });
                        }
                    }
                    else
                    {
                        s_logger.LogComment(Selnevel.iW.Common.Library.Log.CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "not set to any gadgets. printer=[{0}]", printer);
                    }
                }
            }

            s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
        /// <summary>
        /// Removes the given printers, matched by name, from every gadget except i_self, and
        /// deletes the gadgets that end up empty.
        /// </summary>
        private void removePrinterData(IList<CDtPrinterData> i_removePrinters, GadgetObject i_self = null)
        {
            s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "before m_gadgetList.Count=[{0}]", m_gadgetList != null ? m_gadgetList.Count : 0);
            if (i_removePrinters != null && i_removePrinters.Count > 0)
            {
                IList<GadgetObject> deleteGadgets = null;

                foreach (GadgetObject item in m_gadgetList)
                {
                    // i_self is compared by absolute gadget name, case-insensitively; with i_self
                    // null every gadget is processed.
                    if (i_self == null || !item.GetAbsoluteGadgetName().Equals(i_self.GetAbsoluteGadgetName(), StringComparison.OrdinalIgnoreCase))
                    {
                        removePrinterDataFromGadget(item, i_removePrinters, ref deleteGadgets);
                    }
                }

                // Deletion waits until the loop has finished because deleteGadget removes from
                // m_gadgetList, and changing a collection during foreach over it throws
                // InvalidOperationException.
                if (deleteGadgets != null && deleteGadgets.Count > 0)
                {
                    deleteGadget(deleteGadgets);
                }
            }
            s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "after m_gadgetList.Count=[{0}]", m_gadgetList != null ? m_gadgetList.Count : 0);
        }

        /// <summary>
        /// Removes matching printers one by one and, after each removal, decides whether the gadget
        /// goes into o_deleteGadgets or only needs its UI refreshed.
        /// </summary>
        private static void removePrinterDataFromGadget(GadgetObject i_gadget, IList<CDtPrinterData> i_removeTargets, ref IList<GadgetObject> o_deleteGadgets)
        {
            s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            if (i_gadget.InternalPrinterList.Count > 0)
            {
                IEnumerable<CDtPrinterData> removeSource = from CDtPrinterData x in i_gadget.InternalPrinterList where i_removeTargets.Any(y => Utilities.IsEqualString(x.PrinterName, y.PrinterName)) select x;

                if (removeSource != null && removeSource.Count() > 0)
                {
                    // ToList takes a snapshot because RemovePrinter changes InternalPrinterList,
                    // which the deferred query reads.
                    foreach (CDtPrinterData remove in removeSource.ToList())
                    {
                        string previousPrinterName = i_gadget.PrinterName;
                        string previousFaxName = i_gadget.FaxName;
                        i_gadget.RemovePrinter(remove);

                        // Since && binds tighter than ||, a gadget is deleted when it is empty, or
                        // when IsPrintOnly is set and only Fax-type printers remain.
                        if (i_gadget.InternalPrinterList.Count == 0 || CDtSystemCondition.Instance.IsPrintOnly && i_gadget.InternalPrinterList.Where(x => x.DriverType != DriverType.Fax).Count() == 0)
                        {
                            if (o_deleteGadgets == null)
                            {
                                o_deleteGadgets = new List<GadgetObject>();
                            }
                            o_deleteGadgets.Add(i_gadget);
                        }
                        else
                        {
                            // The UI properties are refreshed only when NeedUpdateUIProperty
                            // reports that the printer or fax name changed; the menu layout is
                            // rebuilt in every case.
                            if (GadgetObject.NeedUpdateUIProperty(i_gadget, previousPrinterName, previousFaxName))
                            {
                                i_gadget.UpdateUIProperty();
                            }
                            i_gadget.UpdateMenuLayout();
                        }
                    }
                }
            }
            s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "deleteGadgets.Count=[{0}]", o_deleteGadgets != null ? o_deleteGadgets.Count.ToString( CultureInfo.InvariantCulture ) : "null");
        }

        /// <summary>
        /// Disposes and removes each gadget from m_gadgetList, then raises GadgetChangedEvent once
        /// for the whole batch; saving is left to the caller.
        /// </summary>
        private void deleteGadget(IList<GadgetObject> i_deleteGadgets)
        {
            if (i_deleteGadgets != null && i_deleteGadgets.Count > 0)
            {
                s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "i_deleteGadgets.Count=[{0}]", i_deleteGadgets != null ? i_deleteGadgets.Count.ToString( CultureInfo.InvariantCulture ) : "null");
                foreach (GadgetObject item in i_deleteGadgets)
                {
                    s_logger.LogComment(Selnevel.iW.Common.Library.Log.CIwLogLevel.LL_RELEASE, "delete gadget:[{0}]", item);

                    // Only gadgets that were on screen produce a message box, and the message id
                    // depends on IsPrintOnly.
                    if (item.IsDisplay)
                    {
                        if (CDtSystemCondition.Instance.IsPrintOnly)
                        {
                            Utilities.ShowMessageBox("MG_GDT_0057", new string[] { item.GadgetName, "GDT101" });
                        }
                        else
                        {
                            Utilities.ShowMessageBox("MG_GDT_0001", new string[] { item.GadgetName, "GDT10101" });
                        }
                    }

                    // The gadget is disposed before it leaves the list.
                    item.Dispose();
                    m_gadgetList.Remove(item);
                }

                if (GadgetChangedEvent != null)
                {
                    GadgetChangedEvent(null, new CDtSettingChangedEventArgs(false, false, true));
                }

                s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
        #region Printer Name Delegate
        /// <summary>
        /// Updates the name of the printer.
        /// </summary>
        /// <param name="i_oldName">The old name.</param>
        /// <param name="i_newName">The new name.</param>
        /// <param name="i_driverType">The driver type.</param>
        public void UpdatePrinterName(string i_oldName, string i_newName, DriverType i_driverType)
        {
            // i_driverType only appears in the log; every gadget holding a printer under the old
            // name is renamed.
            s_logger.LogFunctionStart(
                System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                "i_oldName:[{0}] => i_newName:[{1}] (i_driverType:[{2}])",
                i_oldName, i_newName, i_driverType.ToString());

            bool changedGadget = false;
            foreach (GadgetObject gadget in m_gadgetList)
            {
                // Gadget entries with an empty printer name are skipped before the name
                // comparison.
                if (gadget.InternalPrinterList.Any(x => !string.IsNullOrEmpty(x.PrinterName) && Utilities.IsEqualString(x.PrinterName, i_oldName)))
                {
                    gadget.UpdatePrinterName(i_oldName, i_newName);
                    changedGadget = true;
                }
            }

            // The settings file is written only when at least one gadget held the old name.
            if (changedGadget)
            {
                SaveGadgetSettings(true);
            }

            s_logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
        #endregion
        #region Show/Activate/Close Gadget
        /// <summary>
        /// Shows the displayed gadgets.
        /// </summary>
        public void ShowDisplayedGadgets()
        {
            s_logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

            // Displayed gadgets that fail ConfirmGadgetCondition are collected instead of shown,
            // then deleted and saved after the loop, since deleting inside the foreach would
            // change the list being walked.
            if (m_gadgetList != null && m_gadgetList.Count > 0)
            {
                IList<GadgetObject> deleteGadgets = null;
                foreach (GadgetObject gadget in m_gadgetList)
                {
                    if (gadget != null && gadget.IsDisplay)
                    {
                        if (gadget.ConfirmGadgetCondition())
                        {
                            gadget.ShowMainWindow();
                        }
                        else
                        {
                            if (deleteGadgets == null)
                            {
                                deleteGadgets = new List<GadgetObject>();
                            }
                            deleteGadgets.Add(gadget);
                        }
                    }
                }
                if (deleteGadgets != null && deleteGadgets.Count > 0)
                {
                    deleteGadget(deleteGadgets);
                    SaveGadgetSettings(true);
                }
            }

            s_logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
        /// <summary>
        /// Activates the gadgets.
        /// </summary>
        public void ActivateGadgets()
        {
            s_logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

            // Only gadgets marked IsDisplay are activated; hidden gadgets are left alone.
            foreach (GadgetObject gadget in m_gadgetList)
            {
                if (gadget != null && gadget.IsDisplay)
                {
                    gadget.Activate();
                }
            }

            s_logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
        /// <summary>
        /// Shows Topmost
        /// </summary>
        public void ShowGadgetsTopMost( Key i_key, int i_x, int i_y )
        {
            // Nothing happens unless some displayed gadget is bound to this key through
            // KeyNearCursol or KeyTopMost.
            if( !existTopMostTarget( i_key ) )
            {
                return;
            }
            // A second call with the key already active returns early until ReleaseGadgetsTopMost
            // resets currentKey to Key.None.
            if( i_key.Equals( currentKey ) )
            {
                return;
            }

            s_logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,"i_key=[{0}], i_x=[{1}], i_y=[{2}]", i_key.ToString(), i_x.ToString( CultureInfo.InvariantCulture ), i_y.ToString( CultureInfo.InvariantCulture ));
            currentKey = i_key;
            isShowingTopMost = true;
            // Only gadgets bound by KeyNearCursol are moved near the point; forceTopmost then
            // works on all displayed gadgets.
            moveGadgetsNear(i_key, i_x, i_y);
            forceTopmost(i_key);
            s_logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
        /// <summary>
        /// Release Topmost
        /// </summary>
        public void ReleaseGadgetsTopMost()
        {
            if (isShowingTopMost)
            {
                s_logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // Clearing currentKey lets the next show with the same key go through again; the
                // windows themselves move back only when the timer ticks.
                currentKey = Key.None;
                CDtSystemCondition.Instance.DraggingKey = null;
                releaseWaitTimer.Start();
                isShowingTopMost = false;

                s_logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        private void prepareDeactivateTimer()
        {
            // A DispatcherTimer built with no arguments uses the calling thread's dispatcher, so
            // the tick and the window moves run on that thread.
            releaseWaitTimer = new DispatcherTimer();
            releaseWaitTimer.Interval = TimeSpan.FromSeconds(0.2d);
            releaseWaitTimer.Tick += new EventHandler(releaseWaitTimerTickEventHandler);
        }
        private void releaseWaitTimerTickEventHandler(object sender, EventArgs e)
        {
            // Stopping first makes each Start produce exactly one tick.
            releaseWaitTimer.Stop();
            moveGadgetsBack();
        }

        /// <summary>
        /// Shutdown the gadgets manager.
        /// </summary>
        public void Shutdown()
        {
            // Closes the printer list window and disposes only the displayed gadgets; the list is
            // neither cleared nor saved here.
            s_logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

            if (m_printerListWindow != null)
            {
                m_printerListWindow.Close();
            }

            foreach (GadgetObject item in m_gadgetList)
            {
                if (item.IsDisplay)
                {
                    item.Dispose();
                }
            }
            s_logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
        #endregion
        #region Get Gadget
        /// <summary>
        /// Gets the gadget.
        /// </summary>
        /// <param name="i_printerName">Name of the printer.</param>
        /// <param name="i_isFax">if set to <c>true</c> [i_is fax].</param>
        /// <param name="i_display">if set to <c>true</c> [i_display].</param>
        /// <returns></returns>
        public Collection<GadgetObject> GetGadget(string i_printerName, bool i_isFax, bool i_display)
        {
            // Returns a new collection, empty rather than null when nothing matches; i_isFax
            // selects the Faxs or the Printers list, and each gadget is added at most once.
            s_logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "i_printerName:[{0}], i_isFax:[{1}], i_display:[{2}]", i_printerName, i_isFax, i_display);

            Collection<GadgetObject> result = new Collection<GadgetObject>();
            foreach (GadgetObject gadget in m_gadgetList)
            {
                if( !i_isFax )
                {
                    if( gadget.Printers.Count > 0 )
                    {
                        // Names are compared case-insensitively, and with i_display true only
                        // gadgets marked IsDisplay are kept.
                        bool isPrinter = gadget.Printers.Any( x => x.PrinterName.Equals( i_printerName, StringComparison.OrdinalIgnoreCase ) );
                        if( isPrinter )
                        {
                            if( i_display )
                            {
                                if( gadget.IsDisplay )
                                {
                                    result.Add( gadget );
                                }
                            }
                            else
                            {
                                result.Add( gadget );
                            }
                        }
                    }
                }
                else
                {
                    if( gadget.Faxs.Count > 0 )
                    {
                        bool isFax = gadget.Faxs.Any( x => x.PrinterName.Equals( i_printerName, StringComparison.OrdinalIgnoreCase ) );
                        if( isFax )
                        {
                            if( i_display )
                            {
                                if( gadget.IsDisplay )
                                {
                                    result.Add( gadget );
                                }
                            }
                            else
                            {
                                result.Add( gadget );
                            }
                        }
                    }
                }
            }

            s_logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "gadgetList.Count:[{0}]", result.Count);
            return result;
        }
        #endregion
        #region Save Settings
        /// <summary>
        /// Saves the gadget settings.
        /// </summary>
        /// <param name="i_withBackUp">beckup...</param>
        public void SaveGadgetSettings(bool i_withBackUp)
        {
            // Only XML load, IO and InvalidOperationException failures are logged and swallowed;
            // any other exception type reaches the caller.
            try
            {
                s_logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // The whole m_gadgetList is written each time; i_withBackUp is passed straight to
                // the file utility.
                CDtSettingFileUtility.SaveGadgetSetting(m_gadgetList, i_withBackUp);
            }
            catch (CDtBaseXmlLoadException e)
            {
                s_logger.LogErrorException(e);
            }
            catch (System.IO.IOException e)
            {
                s_logger.LogErrorException(e);
            }
            catch (InvalidOperationException e)
            {
                s_logger.LogErrorException(e);
            }
            finally
            {
                s_logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
        #region ReadLicenseResource
        /// <summary>
        /// Acts only for an invalid or trial license; it merges the first license glossary found
        /// into the application resources and records whether one was found.
        /// </summary>
        private static void readLicenseResource(bool i_isConfirmedLicense)
        {
            try
            {
                s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                CDtGadgetLicenseInfo info = CDtGadgetLicenseInfo.GetInstance();
                // For a valid non-trial license nothing is loaded and IsExistLicenseGlossary and
                // IsNeedMessage are left as they were.
                if (!info.IsValid || info.LicenseType == AppCertConst.APPCERT_LICENSETYPE_TRIAL)
                {
                    Collection<ResourceDictionary> resources = Application.Current.Resources.MergedDictionaries;

                    // The dictionary is added to MergedDictionaries only when a file is found, so
                    // nothing is merged when all four paths are missing.
                    ResourceDictionary theme = new ResourceDictionary();

                    RegistryLocaleType localeType = getCurrentLocaleType();

                    string userAppDatapath = Utilities.USER_DATA_GADGET_DIRECTORY_PATH + GADGET_LICENCE_GLOSSARY_FILENAME;
                    string defaultLocalPath = CIwAppEnvironment.GetCommonAppDataPath("Gadget", LocaleType.Neutral) + "\\" + GADGET_LICENCE_GLOSSARY_FILENAME;
                    string originalLocalPath = CIwAppEnvironment.GetCommonAppDataPath("Gadget", LocaleType.Current) + "\\" + GADGET_LICENCE_GLOSSARY_FILENAME;
                    string localeResourcePath = CIwAppEnvironment.GetResourcePath(GADGET_LICENCE_GLOSSARY_FILENAME, localeType);

                    // Search order is the user data directory, the neutral common app data path,
                    // the current-locale common app data path, then the resource path for the
                    // locale chosen by getCurrentLocaleType.
                    if (System.IO.File.Exists(userAppDatapath))
                    {
                        s_logger.LogComment(Selnevel.iW.Common.Library.Log.CIwLogLevel.LL_RELEASE, "Read the license xaml at=[{0}]", userAppDatapath);
                        info.IsExistLicenseGlossary = true;
                        // The file path is turned into an absolute Uri so the resource dictionary
                        // loads straight from disk.
                        theme.Source = new Uri(userAppDatapath, UriKind.Absolute);
                        resources.Add(theme);
                    }
                    else if (System.IO.File.Exists(defaultLocalPath))
                    {
                        s_logger.LogComment(Selnevel.iW.Common.Library.Log.CIwLogLevel.LL_RELEASE, "Read the license xaml at=[{0}]", defaultLocalPath);
                        info.IsExistLicenseGlossary = true;
                        theme.Source = new Uri(defaultLocalPath, UriKind.Absolute);
                        resources.Add(theme);
                    }
                 	else if (System.IO.File.Exists(originalLocalPath))
                    {
                        s_logger.LogComment( Selnevel.iW.Common.Library.Log.CIwLogLevel.LL_RELEASE, "Read the license xaml at=[{0}]", originalLocalPath );
                        info.IsExistLicenseGlossary = true;
                        theme.Source = new Uri( originalLocalPath, UriKind.Absolute );
                        resources.Add( theme );
                    }
                    else if (System.IO.File.Exists(localeResourcePath))
                    {
                        s_logger.LogComment(Selnevel.iW.Common.Library.Log.CIwLogLevel.LL_RELEASE, "Read the license xaml at=[{0}]", localeResourcePath);
                        info.IsExistLicenseGlossary = true;
                        theme.Source = new Uri(localeResourcePath, UriKind.Absolute);
                        resources.Add(theme);
                    }
                    else
                    {
                        s_logger.LogComment(Selnevel.iW.Common.Library.Log.CIwLogLevel.LL_RELEASE, "The license xaml is not found.");
                        info.IsExistLicenseGlossary = false;
                    }

                    // IsNeedMessage is set only for an unconfirmed, invalid license with a
                    // glossary present; this method never sets it back to false.
                    if (!i_isConfirmedLicense)
                    {
                        if (!info.IsValid)
                        {
                            if (info.IsExistLicenseGlossary)
                            {
                                info.IsNeedMessage = true;
                            }
                        }
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        private static RegistryLocaleType getCurrentLocaleType()
        {
            try
            {
                s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                // A selected language takes precedence over the locale. Each counts only when it
                // differs, ordinally and case-sensitively, from OriginalLocaleString; otherwise
                // the result is OriginalLocaleString.
                RegistryLocaleType localeType = RegistryLocaleType.OriginalLocaleString;
                CIwProductInfo productInfo = CIwAppEnvironment.GetProductInfo();

                if (!string.IsNullOrEmpty(productInfo.SelectedLanguageString))
                {
                    if (!productInfo.SelectedLanguageString.Equals(productInfo.OriginalLocaleString))
                    {
                        localeType = RegistryLocaleType.SelectedLanguageString;
                    }
                }
                else if (!string.IsNullOrEmpty(productInfo.LocaleString))
                {
                    if (!productInfo.LocaleString.Equals(productInfo.OriginalLocaleString))
                    {
                        localeType = RegistryLocaleType.LocaleString;
                    }
                }

                // Logs the product info and the chosen locale type so the resource path picked
                // above can be traced.
                s_logger.LogComment(Selnevel.iW.Common.Library.Log.CIwLogLevel.LL_RELEASE, "ProductInfo({0})", productInfo.ToString());
                s_logger.LogComment(Selnevel.iW.Common.Library.Log.CIwLogLevel.LL_RELEASE, "CurrentLocaleType({0})", localeType.ToString());
                return localeType;
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
        #region DefaultGadget
        /// <summary>
        /// Builds a fresh list of gadgets from the installed printer sets and returns it; the list
        /// is not assigned to m_gadgetList and no handlers are attached.
        /// </summary>
        private IList<GadgetObject> getDefaultGadget()
        {
            s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            IList<CDtPrinterDataSet> printDataListCollection = CDtPrinterUtility.GetInstalledPrinterList();

            s_logger.LogComment(Selnevel.iW.Common.Library.Log.CIwLogLevel.LL_RELEASE, "{0}", printDataListCollection != null ? printDataListCollection.Count.ToString( CultureInfo.InvariantCulture ) : "null");

            IList<GadgetObject> readGadgetList = selectDefaultGadget(printDataListCollection);
            s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Gadget Count:[{0}]", readGadgetList != null ? readGadgetList.Count.ToString( CultureInfo.InvariantCulture ) : "null");

            return readGadgetList;
        }
        /// <summary>
        /// Makes one gadget per printer set with an address and one per printer for sets without
        /// one, then marks the best of them IsDefault through CompareGadget.
        /// </summary>
        private IList<GadgetObject> selectDefaultGadget(IList<CDtPrinterDataSet> printDataListCollection)
        {
            s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

            IList<GadgetObject> readGadgetList = new List<GadgetObject>();
            GadgetObject dispNotifyGadget = null;
            string defaultPrinterName = CDtPrinterUtility.GetDefaultPrinter();
            foreach (CDtPrinterDataSet printerData in printDataListCollection)
            {
                GadgetObject gadget = null;

                if (!string.IsNullOrEmpty(printerData.IPAddress))
                {
                    // createGadgetObject checks name uniqueness against m_gadgetList, not against
                    // this local list.
                    gadget = createGadgetObject(printerData.PrinterDataCollection);

                    readGadgetList.Add(gadget);
                }
                else
                {
                    // for the printer on the PORT which has no IP (separator page)
                    if (printerData != null && printerData.PrinterDataCollection != null && printerData.PrinterDataCollection.Count() > 0)
                    {
                        gadget = setUnkonwnIpPrinters(printerData.PrinterDataCollection, readGadgetList);
                    }
                }
                // A null candidate, such as one from an empty set without an address, is simply
                // replaced by the next set's gadget.
                if (dispNotifyGadget == null) // first
                {
                    dispNotifyGadget = gadget;
                }
                else if (CompareGadget(dispNotifyGadget, gadget, defaultPrinterName))
                {
                    dispNotifyGadget = gadget;
                }
            }

            // Only IsDefault is set here; IsDisplay is not changed.
            if (dispNotifyGadget != null)
            {
                dispNotifyGadget.IsDefault = true;
            }

            s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            return readGadgetList;
        }
        /// <summary>
        /// Gives each printer its own gadget, appends every one of them to i_gadgetList, and
        /// returns the one CompareGadget prefers, or null for an empty list.
        /// </summary>
        private GadgetObject setUnkonwnIpPrinters(IList<CDtPrinterData> i_printerList, IList<GadgetObject> i_gadgetList)
        {
            try
            {
                s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                GadgetObject returnGadget = null;
                if (i_printerList != null && i_printerList.Count > 0)
                {
                    string defaultPrinterName = CDtPrinterUtility.GetDefaultPrinter();
                    foreach (CDtPrinterData printer in i_printerList)
                    {
                        GadgetObject gadget = createGadgetObject(new List<CDtPrinterData>() { printer });

                        if (returnGadget == null)
                        {
                            returnGadget = gadget;
                        }
                        else
                        {
                            if (CompareGadget(returnGadget, gadget, defaultPrinterName))
                            {
                                returnGadget = gadget;
                            }
                        }

                        i_gadgetList.Add(gadget);
                    }
                }
                return returnGadget;
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
        #region Upgrade From OM
        /// <summary>
        /// Runs only when the app-level monitor setup list exists and the user copy does not; the
        /// copy is made first, which also keeps File.Copy from failing on an existing target.
        /// </summary>
        private void upgradeFromOMInfo(ref ObservableCollection<GadgetObject> i_readGadgetList)
        {
            try
            {
                s_logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                if (System.IO.File.Exists(Utilities.MONITOR_SETUP_PRINTER_LIST_APP_FILE_PATH) && (!System.IO.File.Exists(Utilities.MONITOR_SETUP_PRINTER_LIST_USER_FILE_PATH)))
                {
                    System.IO.File.Copy(Utilities.MONITOR_SETUP_PRINTER_LIST_APP_FILE_PATH, Utilities.MONITOR_SETUP_PRINTER_LIST_USER_FILE_PATH);
                    // Monitorable printers already held by a gadget switch on that gadget's
                    // monitoring; the rest are grouped by address into new gadgets.
                    IList<CDtPrinterData> monitorablePrinters = CDtPrinterUtility.GetMonitorablePrinterList();
                    if (monitorablePrinters != null && monitorablePrinters.Count > 0)
                    {
                        IDictionary<string, List<CDtPrinterData>> printersForAdd = getPrintersForAdd(ref i_readGadgetList, monitorablePrinters);
                        if (printersForAdd != null && printersForAdd.Count > 0)
                        {
                            foreach (List<CDtPrinterData> g in printersForAdd.Values)
                            {
                                GadgetObject gadget = createGadgetObject(g);
                                // A new gadget monitors fax send and receive when it holds any
                                // fax, and print when it holds any printer; a mixed group gets all
                                // three.
                                if (gadget.InternalFaxs.Count > 0)
                                {
                                    gadget.IsMonitorFaxSend = true;
                                    gadget.IsMonitorFaxRecieve = true;
                                }
                                if (gadget.Printers.Count > 0)
                                {
                                    gadget.IsMonitorPrint = true;
                                }
                                // Gadgets added here get their handlers in Initialize's loop,
                                // which later runs over this same list.
                                i_readGadgetList.Add(gadget);
                            }
                        }
                    }
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Returns the monitorable printers that no gadget holds, grouped by IPAddress, or null
        /// when every one is already held.
        /// </summary>
        private static IDictionary<string, List<CDtPrinterData>> getPrintersForAdd(ref ObservableCollection<GadgetObject> i_readGadgetList, IList<CDtPrinterData> i_monitorablePrinters)
        {
            IDictionary<string, List<CDtPrinterData>> printersForAdd = null;
            foreach (CDtPrinterData printer in i_monitorablePrinters)
            {
                // A null list from the settings file is replaced with an empty one, and the ref
                // parameter carries the new collection back to the caller.
                if (i_readGadgetList == null)
                {
                    i_readGadgetList = new ObservableCollection<GadgetObject>();
                }

                IEnumerable<GadgetObject> gadgets = from GadgetObject x in i_readGadgetList where x.PrinterList.Count > 0 && x.PrinterList.Any(y => y.PrinterName.Equals(printer.PrinterName, StringComparison.OrdinalIgnoreCase)) select x;
                if (gadgets != null && gadgets.Count() > 0)
                {
                    foreach (GadgetObject gadget in gadgets)
                    {
                        // Example: a gadget holding the monitorable printer as a Fax driver gets
                        // both fax monitor flags; any other driver type turns on print monitoring.
                        CDtPrinterData addPrinters = gadget.PrinterList.FirstOrDefault(x => x.PrinterName.Equals(printer.PrinterName, StringComparison.OrdinalIgnoreCase));
                        if (addPrinters != null)
                        {
                            if (addPrinters.DriverType == DriverType.Fax)
                            {
                                gadget.IsMonitorFaxSend = true;
                                gadget.IsMonitorFaxRecieve = true;
                            }
                            else
                            {
                                gadget.IsMonitorPrint = true;
                            }
                        }
                    }
                }
                else
                {
                    if (printersForAdd == null)
                    {
                        printersForAdd = new Dictionary<string, List<CDtPrinterData>>();
                    }

                    // A printer whose address matches an existing key joins that group, so the
                    // upgrade creates one gadget per address.
                    if (printersForAdd.Keys.Contains(printer.IPAddress))
                    {
                        printersForAdd[printer.IPAddress].Add(printer);
                    }
                    else
                    {
                        List<CDtPrinterData> list = new List<CDtPrinterData>();
                        list.Add(printer);
                        printersForAdd.Add(printer.IPAddress, list);
                    }
                }
            }
            return printersForAdd;
        }
        #endregion
        /// <summary>
        /// Builds an unattached gadget from a copy of the given printers and makes its name unique
        /// within m_gadgetList; the caller attaches handlers and adds it.
        /// </summary>
        private GadgetObject createGadgetObject(IList<CDtPrinterData> i_printerList)
        {
            s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            GadgetObject gadget = new GadgetObject();
            // The ObservableCollection constructor copies the items into a new collection, so
            // later changes to i_printerList do not affect the gadget.
            gadget.SetPrinterList(new ObservableCollection<CDtPrinterData>(i_printerList));
            // The UI properties are computed before the uniqueness check, so the check works on
            // the name the gadget has after UpdateUIProperty.
            gadget.UpdateUIProperty();

            if (m_gadgetList != null && m_gadgetList.Count > 0)
            {
                // Suffixes start at 2: if the name is taken, it becomes name(2), then name(3) and
                // so on, compared case-insensitively against every gadget in the list.
                int i = 2;
                string baseName = gadget.GadgetName;
                while (m_gadgetList.Any(x => !string.IsNullOrEmpty(x.GadgetName) && x.GadgetName.Equals(gadget.GadgetName, StringComparison.OrdinalIgnoreCase)))
                {
                    gadget.GadgetName = string.Format(CultureInfo.CurrentCulture, "{0}({1})", baseName, i);
                    i++;
                }
            }

            s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "gadget=[{0}]", gadget);
            return gadget;
        }
        /// <summary>
        /// Subscribing the same gadget twice would attach each handler twice, so this is called
        /// once per gadget as it joins the list.
        /// </summary>
        private void setEventHandler(GadgetObject i_gadget)
        {
            s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "i_gadget=[{0}]", i_gadget);
            if (i_gadget != null)
            {
                i_gadget.ConfirmGadgetCreateEvent += m_confirmGadgetCreateEventHandler;
                i_gadget.UpdateSettingsRequestEvent += m_updateSettingsRequestEventHandler;
                i_gadget.OpenLogEvent += m_openLogEventHandler;
                i_gadget.PrinterListChangedEvent += m_printerListChangedEventHandler;
                i_gadget.ShowPrinterListEvent += m_showPrinterListEventHandler;
                // Unlike the other five, this handler is wrapped in a new delegate on each call.
                i_gadget.UpdateMonitorSetupInfoEvent += new EventHandler(updateMonitorSetupInfoEventHandler);
            }
            s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
        /// <summary>
        /// Reports whether the gadget's edited name clashes with another gadget's name; an
        /// unchanged name never counts as a clash.
        /// </summary>
        private bool isGadgetDuplicated(GadgetObject i_gadget, GadgetObject i_previous)
        {
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "i_gadget:[{0}]", i_gadget);
                // GadgetName equal to the absolute name is treated as an unchanged name, and the
                // check stops there with false.
                if (i_gadget.GadgetName.Equals(i_gadget.GetAbsoluteGadgetName(), StringComparison.OrdinalIgnoreCase))
                {
                    s_logger.LogComment(Selnevel.iW.Common.Library.Log.CIwLogLevel.LL_RELEASE, "Not changed gadget name");
                    return result;
                }

                if (m_gadgetList != null)
                {
                    foreach (GadgetObject gadget in m_gadgetList)
                    {
                        string gadgetName = null;
                        // Each existing gadget is compared by its absolute name when that differs
                        // from its GadgetName, and by GadgetName otherwise.
                        if (!gadget.GadgetName.Equals(gadget.GetAbsoluteGadgetName(), StringComparison.OrdinalIgnoreCase))
                        {
                            gadgetName = gadget.GetAbsoluteGadgetName();
                        }
                        else
                        {
                            gadgetName = gadget.GadgetName;
                        }

                        if (gadgetName.Equals(i_gadget.GadgetName, StringComparison.OrdinalIgnoreCase))
                        {
                            if (i_previous != null)
                            {
                                GadgetSettingEventArgs args = i_gadget.IsDirtyPrinterList(i_previous);
                                // A clash is ignored when the printers being added fully cover
                                // some gadget's PrinterList; because All is true on an empty
                                // sequence, a gadget with no printers also satisfies this.
                                if (args != null && args.AddPrinterList != null && args.AddPrinterList.Count > 0 && m_gadgetList.Any(x => x.PrinterList.All(y => args.AddPrinterList.Any(z => Utilities.IsEqualString(z.PrinterName, y.PrinterName)))))
                                {
                                    continue;
                                }
                            }
                            result = true;
                            break;
                        }
                    }
                }
                return result;
            }
            finally
            {
                s_logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "result:[{0}]", result);
            }
        }
        /// <summary>
        /// Asks for confirmation for every other gadget, compared by absolute name, that would lose
        /// printers to i_gadget; the first refusal returns false.
        /// </summary>
        private bool checkOtherGadgetPrinter(GadgetObject i_gadget, Window i_owner)
        {
            try
            {
                s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                if (i_gadget != null && i_gadget.PrinterList.Count > 0)
                {
                    if (m_gadgetList != null && m_gadgetList.Count > 0)
                    {
                        ObservableCollection<CDtPrinterData> newPrinters = i_gadget.PrinterList;
                        if (newPrinters != null && newPrinters.Count > 0)
                        {
                            foreach (GadgetObject item in m_gadgetList)
                            {
                                if (!(item.GetAbsoluteGadgetName().Equals(i_gadget.GetAbsoluteGadgetName(), StringComparison.OrdinalIgnoreCase)) && item.PrinterList.Count > 0)
                                {
                                    if (!checkOtherGadgetPrinterRemain(i_owner, item, newPrinters))
                                    {
                                        return false;
                                    }
                                }
                            }
                        }
                    }
                }
                return true;
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Prompts once per printer this gadget would give up, but only when it keeps at least one
        /// of its own; losing all of them, or none, shows no prompt.
        /// </summary>
        private static bool checkOtherGadgetPrinterRemain(Window i_owner, GadgetObject i_gadget, ObservableCollection<CDtPrinterData> i_newPrinters)
        {
            IEnumerable<CDtPrinterData> result = i_gadget.PrinterList.Where(x => i_newPrinters.Any(y => x.PrinterName.Equals(y.PrinterName, StringComparison.OrdinalIgnoreCase)));

            bool isAllChanged = i_gadget.PrinterList.All( x => i_newPrinters.Any(y => y.PrinterName.Equals(x.PrinterName, StringComparison.OrdinalIgnoreCase)));
            // Example: the other gadget holds P and Q and the new set takes P, so one prompt
            // appears for P; if the new set takes both P and Q, no prompt appears.
            if (result.Count() > 0 && !isAllChanged)
            {
                foreach (CDtPrinterData printer in result)
                {
                    if (!string.IsNullOrEmpty(printer.PrinterName) && i_gadget.PrinterList.Any(x => printer.PrinterName.Equals(x.PrinterName, StringComparison.OrdinalIgnoreCase)))
                    {
                        // The message id depends on whether the printer is a Fax driver; the
                        // printer name and this gadget's name fill the message.
                        string messageId = printer.DriverType == DriverType.Fax ? "MG_GDT_0071" : "MG_GDT_0070";
                        if (!Utilities.ShowMessageBox(i_owner, messageId, new string[] { printer.PrinterName, i_gadget.GadgetName }))
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// XXX1 - XXX2..
        /// 1. デフォルトプリンターが入っているほうを優先的にデフォルトにする。
        /// 2. CCDが入っているほうを優先的にデフォルトにする。
        /// 3. 登録順によって優先的にデフォルトにする。
        /// </summary>
        /// <param name="i_defaultGadget"></param>
        /// <param name="i_currentGadget"></param>
        /// <param name="i_defaultPrinterName"></param>
        /// <returns></returns>
        public static bool CompareGadget(GadgetObject i_defaultGadget, GadgetObject i_currentGadget, string i_defaultPrinterName)
        {
            if (compareBoth(i_defaultGadget, i_currentGadget, i_defaultPrinterName))
            {
                return true;
            }
            if (compareSingle(i_defaultGadget, i_currentGadget, i_defaultPrinterName))
            {
                return true;
            }

            return false;
        }
        private static bool compareBoth(GadgetObject i_defaultGadget, GadgetObject i_currentGadget, string i_defaultPrinterName)
        {
            // A current gadget with both names beats a candidate missing either one; when both are
            // complete the CCD rules decide.
            if (!string.IsNullOrEmpty(i_currentGadget.PrinterName) && !string.IsNullOrEmpty(i_currentGadget.FaxName)) // current printer AND fax exist
            {
                if (string.IsNullOrEmpty(i_defaultGadget.PrinterName) || string.IsNullOrEmpty(i_defaultGadget.FaxName))
                {
                    return true;
                }
                else if (!string.IsNullOrEmpty(i_defaultGadget.PrinterName) && !string.IsNullOrEmpty(i_defaultGadget.FaxName))
                {
                    return compareCCD(i_defaultGadget, i_currentGadget, i_defaultPrinterName);
                }
            }
            return false;
        }
        private static bool compareSingle(GadgetObject i_defaultGadget, GadgetObject i_currentGadget, string i_defaultPrinterName)
        {
            // A current gadget with a printer beats a candidate without one and is weighed by the
            // CCD rules against a printer-only candidate; a candidate with both names wins.
            if (!string.IsNullOrEmpty(i_currentGadget.PrinterName)) // current printer only
            {
                if (string.IsNullOrEmpty(i_defaultGadget.PrinterName))
                {
                    return true;
                }
                else
                {
                    if (string.IsNullOrEmpty(i_defaultGadget.FaxName))
                    {
                        return compareCCD(i_defaultGadget, i_currentGadget, i_defaultPrinterName);
                    }
                }
            }
            else if (!string.IsNullOrEmpty(i_currentGadget.FaxName)) // current FAX only
            {
                // A fax-only current gadget can only replace a fax-only candidate, and then only
                // through the CCD rules.
                if (string.IsNullOrEmpty(i_defaultGadget.PrinterName) && !string.IsNullOrEmpty(i_defaultGadget.FaxName)) // default FAX only
                {
                    return compareCCD(i_defaultGadget, i_currentGadget, i_defaultPrinterName);
                }
            }
            return false;
        }
        /// <summary>
        /// The IsCCD flag decides first, then the count of IsCCD printers that are not Writer
        /// drivers; on a full tie only holding the default printer makes the current gadget win.
        /// </summary>
        private static bool compareCCD(GadgetObject i_defaultGadget, GadgetObject i_currentGadget, string i_defaultPrinterName)
        {
            int ccdResult = 0;
            if (i_currentGadget.IsCCD && !i_defaultGadget.IsCCD)
            {
                ccdResult = 1;
            }
            else if (!i_currentGadget.IsCCD && i_defaultGadget.IsCCD)
            {
                ccdResult = -1;
            }
            else
            {
                // Example: both gadgets are IsCCD, the current one holds two CCD non-Writer
                // printers and the candidate one, so ccdResult is 1 and the current gadget wins.
                int currnetCCDCount = i_currentGadget.PrinterList.Count(x => x.IsCCD && x.DriverType != DriverType.Writer);
                int defaultCCDCount = i_defaultGadget.PrinterList.Count(x => x.IsCCD && x.DriverType != DriverType.Writer);

                if (currnetCCDCount > defaultCCDCount)
                {
                    ccdResult = 1;
                }
                else if (currnetCCDCount < defaultCCDCount)
                {
                    ccdResult = -1;
                }
                else
                {
                    ccdResult = 0;
                }
            }

            if (ccdResult > 0)
            {
                return true;
            }
            else if (ccdResult < 0)
            {
                return false;
            }
            else
            {
                // string.Equals returns false for a null argument, so with no default printer name
                // a tie always keeps the candidate.
                if (i_currentGadget.PrinterList.Any(x => x.PrinterName.Equals(i_defaultPrinterName, StringComparison.OrdinalIgnoreCase)))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the first screen whose bounds contain the point, with every edge inclusive, or
        /// null when none does or the screen list throws CDtScreenException.
        /// </summary>
        private static CDtScreen getScreenFromPoint(int i_x, int i_y)
        {
            s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "i_x =[{0}], i_y =[{1}]", i_x, i_y);
            CDtScreen retScreen = null;
            try
            {
                foreach (CDtScreen screen in CDtScreen.AllScreens)
                {
                    s_logger.LogComment(Selnevel.iW.Common.Library.Log.CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "screen=[{0}]", screen);
                    if (screen.Bounds.Left <= i_x)
                    {
                        if (i_x <= screen.Bounds.Right)
                        {
                            if (screen.Bounds.Top <= i_y)
                            {
                                if (i_y <= screen.Bounds.Bottom)
                                {
                                    retScreen = screen;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (CDtScreenException e)
            {
                s_logger.LogErrorException(e);
            }

            s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "currentScreen=[{0}]", retScreen);
            return retScreen;
        }
        private void moveGadgetsNear(Key i_key, int i_x, int i_y)
        {
            s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "i_x =[{0}], i_y =[{1}]", i_x, i_y);
            // Without a screen for the point nothing is moved and the error is logged.
            CDtScreen currentScreen = getScreenFromPoint(i_x, i_y);
            if (currentScreen == null)
            {
                s_logger.LogError("cannot find currentScreen. i_x=[{0}], i_y=[{1}]", i_x, i_y );
                return; 
            }
            s_logger.LogComment(Selnevel.iW.Common.Library.Log.CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "currentScreen=[{0}]", currentScreen );

            System.Drawing.Rectangle workingArea = currentScreen.WorkingArea;
            int centerX = workingArea.X + (workingArea.Width / 2);
            int centerY = workingArea.Y + (workingArea.Height / 2);

            bool isLeft = true;
            bool isTop = true;

            // isLeft is set when the point is at or right of the working area's center, isTop when
            // the point is above its vertical center.
            if (i_x >= centerX)
            {
                isLeft = true;
            }
            else
            {
                isLeft = false;
            }

            if (i_y >= centerY)
            {
                isTop = false;
            }
            else
            {
                isTop = true;
            }
            // At most ten gadgets are arranged, five per row; this loop only measures the grid
            // that showGadgetsNear later fills in the same order.
            const int MAXGADGETS = 10;
            const int LINEMAXCOUNT = 5;
            int totalWidth = 0;
            int currentWidth = 0;
            int totalHeight = 0;
            int currentHeight = 0;
            int count = 0;
            int lineCount = 0;

            int oxgOffestSizeX = 0,
                oxgOffestSizeY = 0;
            foreach (GadgetObject oxg in m_gadgetList)
            {
                if( oxg != null && oxg.IsDisplay && !string.IsNullOrEmpty( oxg.KeyNearCursol ) && oxg.KeyNearCursol.Equals( i_key.ToString(), StringComparison.OrdinalIgnoreCase ) )
                {
                    // The offsets come from the first matching gadget and are the gap between its
                    // window size and its device size.
                    if (oxgOffestSizeX == 0)
                    {
                        // Offest !=0 for remove unnecessary space only when 1 is displayed.
                        oxgOffestSizeX = (int)(oxg.Width - oxg.DeviceWidth);
                    }
                    if (oxgOffestSizeY == 0)
                    {
                        // Offest !=0 for remove unnecessary space only when 1 is displayed.
                        oxgOffestSizeY = (int)(oxg.Height - oxg.DeviceHeight);
                    }

                    // The offsets are taken before the count check, and the measurement stops once
                    // ten gadgets have been counted.
                    if (count == MAXGADGETS) // show MAXGADGETS.
                    {
                        break;
                    }

                    // Example: seven gadgets of device size 100 by 80 give a first row of width
                    // 500 and a second of width 200, so totalWidth is 500 and totalHeight is 160.
                    currentWidth += (int)oxg.DeviceWidth;

                    if (totalHeight < currentHeight + (int)oxg.DeviceHeight)
                    {
                        totalHeight = currentHeight + (int)oxg.DeviceHeight;
                    }

                    lineCount++;
                    // When a row is full its width is compared with the widest so far, and the
                    // next row starts at the current lowest bottom edge.
                    if (lineCount == LINEMAXCOUNT)
                    {
                        if (currentWidth > totalWidth)
                        {
                            totalWidth = currentWidth;
                        }
                        currentWidth = 0;
                        currentHeight = totalHeight;
                        lineCount = 0;
                    }
                    count++;
                }
                if (totalWidth < currentWidth)
                {
                    totalWidth = currentWidth;
                }
            }

            lineCount = 0;
            // The grid is centered horizontally on the point, and sits 20 units below or above it
            // depending on isTop.
            int baseX = i_x - (totalWidth / 2);
            int baseY = 0;

            if (isTop)
            {
                // BOTTOM
                baseY = i_y + 20;
            }
            else
            {
                // TOP
                baseY = i_y - totalHeight - 20;
            }

            if (isLeft)
            {
                // OXG space is offset..
                if (baseX + totalWidth >= workingArea.Right)
                {
                    // Example: if the grid's right edge ends 30 past the working area's right
                    // edge, baseX moves 30 to the left.
                    int offestX = Math.Abs((baseX + totalWidth) - workingArea.Right);
                    baseX = baseX - offestX;
                }
            }
            else
            {
                // On this side the window offset is subtracted before comparing with the left
                // edge, and the grid is shifted right by the overlap.
                if (baseX - oxgOffestSizeX <= workingArea.Left)
                {
                    int offestX = Math.Abs((baseX - oxgOffestSizeX) - workingArea.Left);
                    baseX = baseX + offestX;
                }
            }

            if (isTop)
            {
                // A grid placed below the point is pulled up by the amount its bottom passes the
                // working area's bottom.
                if (workingArea.Bottom < baseY + totalHeight)
                {
                    int offestY = (baseY + totalHeight) - workingArea.Bottom;
                    baseY = baseY - offestY;
                }
            }
            else
            {
                // A grid placed above the point that starts above the working area is pinned just
                // under its top, plus the window offset and 5 more units.
                if (workingArea.Top > baseY)
                {
                    baseY = workingArea.Top + oxgOffestSizeY + 5;
                }
            }

            showGadgetsNear(i_key, baseX, baseY, LINEMAXCOUNT, MAXGADGETS);

            s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
        /// <summary>
        /// Moves each displayed gadget bound to the key into grid cells of its device size, left to
        /// right, wrapping after i_maxCountRow and stopping after i_maxCountTarget, in the same
        /// order the measuring loop used.
        /// </summary>
        private void showGadgetsNear(Key i_key, int i_baseX, int i_baseY, int i_maxCountRow, int i_maxCountTarget)
        {
            s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "i_key=[{0}], i_baseX=[{1}], i_baseY=[{2}], i_maxCountRow=[{3}], i_maxCountTarget=[{4}]", i_key, i_baseX, i_baseY, i_maxCountRow, i_maxCountTarget);
            int currentX = i_baseX;
            int currentY = i_baseY;
            int lineCount = 0;
            int totalHeight = 0;
            int count = 0;

            foreach (GadgetObject item in m_gadgetList)
            {
                if( item != null && item.IsDisplay && !string.IsNullOrEmpty( item.KeyNearCursol ) && item.KeyNearCursol.Equals( i_key.ToString(), StringComparison.OrdinalIgnoreCase ) )
                {
                    // The window is centered on its cell: a cell at x 100 with DeviceWidth 80 and
                    // Width 120 puts the window at 100 + 40 - 60 = 80.
                    int sizeX = (int)(currentX + (item.DeviceWidth / 2.0d) - (item.Width / 2.0d));
                    int sizeY = (int)(currentY + (item.DeviceHeight / 2.0d) - (item.Height / 2.0d));

                    item.MoveMainWindowAt(sizeX, sizeY);

                    lineCount++;
                    count++;

                    if (count == i_maxCountTarget)
                    {
                        break;
                    }

                    // On a full row the next row starts back at i_baseX, at the lowest currentY
                    // plus Height recorded for the gadgets that did not end a row.
                    if (lineCount == i_maxCountRow)
                    {
                        currentX = i_baseX;
                        currentY = totalHeight;
                        lineCount = 0;
                    }
                    else
                    {
                        currentX = (int)(currentX + item.DeviceWidth);
                        if (totalHeight < currentY + item.Height)
                        {
                            totalHeight = (int)(currentY + item.Height);
                        }
                    }
                }
            }
            s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
        /// <summary>
        /// Every displayed gadget is asked to move back, not only the ones bound to the released
        /// key.
        /// </summary>
        private void moveGadgetsBack()
        {
            s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

            foreach (GadgetObject item in m_gadgetList)
            {
                if (item != null && item.IsDisplay)
                {
                    item.MoveMainWindowBack();
                }
            }

            s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
        /// <summary>
        /// Checks every displayed gadget against the key's name, case-insensitively, through both
        /// KeyNearCursol and KeyTopMost.
        /// </summary>
        private bool existTopMostTarget(Key i_key)
        {
            bool result = false;
            foreach (GadgetObject item in m_gadgetList)
            {
                if (item != null && item.IsDisplay)
                {
                    if (!string.IsNullOrEmpty( item.KeyNearCursol ) && item.KeyNearCursol.Equals( i_key.ToString(), StringComparison.OrdinalIgnoreCase ))
                    {
                        result = true;
                    }
                    if (!string.IsNullOrEmpty( item.KeyTopMost ) && item.KeyTopMost.Equals( i_key.ToString(), StringComparison.OrdinalIgnoreCase ))
                    {
                        result = true;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// keyNearest stays the first displayed gadget; ForceFocus is called on it once per further
        /// displayed gadget and once more after the loop.
        /// </summary>
        private void forceTopmost(Key i_key)
        {
            GadgetObject keyNearest = null;
            foreach (GadgetObject item in m_gadgetList)
            {
                if (item != null && item.IsDisplay)
                {
                    if (keyNearest == null)
                    {
                        keyNearest = item;
                    }
                    else
                    {
                        keyNearest.ForceFocus();
                        // Clearing DraggingKey first means the key string is assigned again even
                        // when it already held the same value.
                        CDtSystemCondition.Instance.DraggingKey = null;
                        CDtSystemCondition.Instance.DraggingKey = i_key.ToString();
                    }
                }
            }

            if (keyNearest != null)
            {
                keyNearest.ForceFocus();
                CDtSystemCondition.Instance.DraggingKey = null;
                CDtSystemCondition.Instance.DraggingKey = i_key.ToString();
            }
        }

        /// <summary>
        /// Saves unless the manager is shut down, then forwards the gadget's change arguments to
        /// GadgetChangedEvent; a sender that is not a GadgetObject is forwarded as null.
        /// </summary>
        private void updateSettingsRequestEventHandler(object sender, CDtSettingChangedEventArgs e)
        {
            s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            if( !m_isShutdown )
            {
                SaveGadgetSettings(true);
            }

            if (e != null && GadgetChangedEvent != null)
            {
                GadgetObject gadget = sender as GadgetObject;

                GadgetChangedEvent(gadget, e);
            }
            s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Checks, in order, that the gadget's printers and faxes exist, that its name does not
        /// clash, and that the user accepts moving printers from other gadgets; the first failure
        /// decides the result.
        /// </summary>
        private CanCreateGadget confirmGadgetCreateEventHandler(object sender, GadgetSettingEventArgs args)
        {
            try
            {
                s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                GadgetObject current = sender as GadgetObject;
                GadgetSettingWindow window = args.Owner as GadgetSettingWindow;
                if (current != null)
                {
                    // IsPrinterExist returning false for a non-empty printer or fax list makes the
                    // result PrinterNotFound.
                    bool printerNotFound = CDtPrinterUtility.IsPrinterExist(current.Printers, true);
                    bool faxNotFound = CDtPrinterUtility.IsPrinterExist(current.Faxs, true);

                    if ((current.Printers.Count > 0 && !printerNotFound) || (current.Faxs.Count > 0 && !faxNotFound))
                    {
                        return CanCreateGadget.PrinterNotFound;
                    }

                    // The settings window's previous gadget object, when the owner is a
                    // GadgetSettingWindow, lets the duplicate check ignore clashes caused by
                    // taking over another gadget's printers.
                    if (isGadgetDuplicated(current, (window != null) ? window.PreviousGadgetObject : null))
                    {
                        return CanCreateGadget.AlredyExist;
                    }
                    
                    if (!checkOtherGadgetPrinter(current, args.Owner))
                    {
                        return CanCreateGadget.Cancel;
                    }
                }
                // A sender that is not a GadgetObject skips every check and is allowed.
                return CanCreateGadget.OK;
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        private void openLogEventHandler(object sender, CDtOpenLogEventArgs e)
        {
            s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            if (OpenLogEvent != null)
            {
                // The gadget's request is raised again with the manager as sender and the same
                // arguments.
                OpenLogEvent(this, e);
            }
            s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
        private void updateMonitorSetupInfoEventHandler(object sender, EventArgs e)
        {
            s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            if (UpdateMonitorSetupInfoEvent != null)
            {
                // Re-raised with the manager as sender and empty arguments, whichever gadget
                // asked.
                UpdateMonitorSetupInfoEvent(this, EventArgs.Empty);
            }
            s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
        private void showPrinterListEventHandler(object sender, EventArgs i_arg)
        {
            s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

            // Goes through the same path as an external call, so an open list is brought forward
            // and refreshed instead of duplicated.
            ShowPrinterList();

            s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
        #endregion
    }
}
