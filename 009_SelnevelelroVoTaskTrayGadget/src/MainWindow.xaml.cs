/*
 * Runs a small desktop window that takes dragged files and sends them to print, print with a
 * template, fax, preview or PDF conversion, and shows device status, job-completion and
 * fax-received notices. A drop on an output button becomes a CDtDropData in getDropData; a
 * BackgroundWorker hands it back to the UI dispatcher, where executeOutput checks the license,
 * sort arranges and prepares the files, and executeOutputSort sends them to executePrint,
 * executeFax, executePreview or executeDocumentConvert. PDF requests go into
 * m_documentConvertJobList, which one PDFConvertWorker works through one job at a time;
 * documentConvertWorkerCompleted reports each result and starts the next. While a modal dialog is
 * open, CDtSystemCondition.Instance.IsUIEnabled is false, and finally blocks set it back. The
 * dialog fields are non-null only while their dialog is showing, so a second drop can bring the
 * open dialog to the front.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Printing;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Wrapper.CCDSDK;
using Selnevel.elroVo.Binder.PrintTemplate;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.CommonUI.FaxSendDialog;
using Selnevel.elroVo.CommonUI.FileSortDialog;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.Common.Import;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using Selnevel.elroVo.Library.PrintTemplateSelectDialog;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.License.LicenseManager;
using Selnevel.elroVo.JobManager.Trace;
using Selnevel.elroVo.CommonUI.SettingDialog;

namespace Selnevel.elroVo.TaskTray.Gadget
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Logger shared by every instance under the "GDT" category; almost every method logs its
        /// start and end under "MainWindow.&lt;method&gt;", built through reflection at each call.
        /// </summary>
        private static readonly CIwLogger s_logger = CIwLogManager.GetLogger("GDT");

        /// <summary>
        /// Toast for finished print and fax jobs. Unlike the other three controls, it is created
        /// with its first constructor flag true. notifyJob adds it to stackPanelNotification on
        /// first use and reuses it after that.
        /// </summary>
        private NotificationControl m_notificationControlJobComplete;

        /// <summary>
        /// Toast for incoming faxes. DisplayFaxRecievedNotification adds it to the panel once and
        /// reuses it.
        /// </summary>
        private NotificationControl m_notificationControlFaxRecieve;
        
        /// <summary>
        /// Toast shown when a PDF conversion succeeds. showCompletedDocumentConvert adds it to the
        /// panel once and reuses it.
        /// </summary>
        private NotificationControl m_notificationControlDocumentConvert;

        /// <summary>
        /// First-run introduction toast. It is the only control built with the last two flags true,
        /// and the only one with a guide link wired to showGuideEventHandler.
        /// </summary>
        private NotificationControl m_notificationControlIntro;

        /// <summary>
        /// FIFO of PDF and PDFEx conversion requests waiting for m_documentConverter.
        /// runDocumentConvertWorker dequeues a job before starting it, so Count leaves out the job
        /// that is converting now.
        /// </summary>
        private Queue<CDtDropData> m_documentConvertJobList;

        /// <summary>
        /// The single conversion worker. runDocumentConvertWorker creates it on first need and
        /// subscribes documentConvertWorkerCompleted to it once, at creation.
        /// </summary>
        private PDFConvertWorker m_documentConverter;
        
        /// <summary>
        /// Set true right after RunWorkerAsync and cleared in the finally block of
        /// documentConvertWorkerCompleted. runDocumentConvertWorker starts nothing while it is
        /// true, so conversions never overlap.
        /// </summary>
        private bool m_isDocumentConverting;

        /// <summary>
        /// Set after the first finished conversion of a batch, so Explorer opens the output folder
        /// once per batch and not once per file. It is cleared when the queue runs empty or is
        /// dropped.
        /// </summary>
        private bool m_isPDFOutputLocationOpened;
        
        /// <summary>
        /// Non-null only while printUsingTemplateWindow has its dialog open.
        /// buttonOutputDropEventHandler checks it to bring the open dialog forward instead of
        /// starting a second Print run.
        /// </summary>
        private CDtPrintTemplateSelectDialog m_templateWindow;

        /// <summary>
        /// Non-null only while executeFax has the fax dialog open. A new fax drop activates that
        /// dialog instead of opening another. windowClosedEventHandler closes and disposes it.
        /// </summary>
        private CDtFaxSendSetDialog m_faxSendDialog;

        /// <summary>
        /// Non-null only while sortItems shows its order window. A second multi-file PDF drop
        /// during that time is cancelled.
        /// </summary>
        private SortWindow m_sortWindow;

        /// <summary>
        /// Key and mouse state captured on DragEnter. buttonOutputDropEventHandler tests its
        /// RightMouseButton bit to choose between the context menu and immediate output.
        /// </summary>
        private DragDropKeyStates m_currentDragDropKeyStates;

        /// <summary>
        /// Kept in a field so the intro notice gets one delegate instance. The null check in the
        /// constructor means it is built once.
        /// </summary>
        private EventHandler m_showGuideEventHandler;
        
        /// <summary>
        /// Gadget model passed to the constructor and used as the DataContext. It holds the printer
        /// and fax names, output menu lists, PDF settings and display flags. Most handlers use it
        /// without a null check.
        /// </summary>
        private GadgetObject m_gadgetObj;

        /// <summary>
        /// True while a drop is being turned into output. Rejection paths, the sort-cancel menu
        /// item and the finally block of executeOutput set it back to false.
        /// </summary>
        private bool m_isOutputProcessing;

        /// <summary>
        /// The single license window. ShowLicenseWindow creates it, and its Closed handler sets the
        /// field back to null so a later call can open a new one.
        /// </summary>
        private CDtLicenceConfirmWindow m_licenceWindow;

        /// <summary>
        /// Set true by binderProcessExitedEventHandler when the process of a separately sent fax
        /// exits. executeFax polls it in a dispatcher loop and resets it to false after each wait.
        /// </summary>
        private bool m_sendDialog;

        /// <summary>
        /// module id
        /// </summary>
        private const string s_moduleId = "GDT";

        #region public property

        /// <summary>
        /// Returns the main grid's explicit Width. If that width is NaN, meaning WPF sizes it
        /// automatically, it returns the base width that CDtSizeConverter computes from the
        /// gadget's IsSizeLarge flag with the parameter "BaseWidth".
        /// </summary>
        public double DeviceGridWidth
        {
            get
            {
                if (double.IsNaN(m_gridMain.Width))
                {
                    CDtSizeConverter converter = new CDtSizeConverter();
                    return (double)converter.Convert(m_gadgetObj.IsSizeLarge, null, "BaseWidth", CultureInfo.CurrentCulture);
                }
                return m_gridMain.Width;
            }
        }

        /// <summary>
        /// Same rule as DeviceGridWidth, using the grid's Height and the converter parameter
        /// "BaseHeight".
        /// </summary>
        public double DeviceGridHeight
        {
            get
            {
                if (double.IsNaN(m_gridMain.Height))
                {
                    CDtSizeConverter converter = new CDtSizeConverter();
                    return (double)converter.Convert(m_gadgetObj.IsSizeLarge, null, "BaseHeight", CultureInfo.CurrentCulture);
                }
                return m_gridMain.Height;
            }
        }

        /// <summary>
        /// Lets the owner read the in-progress flag or overwrite it; inside the window the flag is
        /// set at the start of a drop and cleared when the run ends or is rejected.
        /// </summary>
        public bool IsOutputProcessing
        {
            get
            {
                return m_isOutputProcessing;
            }

            set
            {
                m_isOutputProcessing = value;
            }
        }

        /// <summary>
        /// True while the output menu popup is open; reads straight through to the menu control.
        /// </summary>
        public bool IsOutputMenuOpen
        {
            get
            {
                return this.outputMenu.IsOpen;
            }
        }
        #endregion

        /// <summary>
        /// Builds the window around a gadget object. With a null argument the whole body is
        /// skipped, so InitializeComponent is never called and every field keeps its default value.
        /// </summary>
        public MainWindow(GadgetObject i_gadgetObject)
        {
            if (i_gadgetObject != null)
            {
                s_logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                this.InitializeComponent();

                // Sets the gadget's default output menu before the object becomes the DataContext,
                // so bindings never see it without a menu.
                i_gadgetObject.SetDefaultOutputMenu();

                this.m_gadgetObj = i_gadgetObject;
                this.DataContext = i_gadgetObject;

                // Creates the four notification controls up front; the flags differ only for the
                // job-complete and intro controls. Each control joins the notification panel
                // lazily, the first time it is shown.
                m_notificationControlJobComplete = new NotificationControl(this, true, false, false);
                m_notificationControlFaxRecieve = new NotificationControl(this, false, false, false);
                m_notificationControlDocumentConvert = new NotificationControl(this, false, false, false);
                m_notificationControlIntro = new NotificationControl(this, false, true, true);
                if (m_showGuideEventHandler == null)
                {
                    m_showGuideEventHandler = new EventHandler(showGuideEventHandler);
                }
                // Clicking the guide link on the intro notice closes that notice and opens the
                // guide popup, through showGuideEventHandler.
                m_notificationControlIntro.GuideClickedEvent += m_showGuideEventHandler;
                
                m_documentConvertJobList = new Queue<CDtDropData>();

                // Must run after InitializeComponent, because it inserts into m_contextMenu next
                // to m_menuExit, both created from the XAML.
                setLicenseMenu();

                s_logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }
        
        /// <summary>
        /// Finishes the output menu after construction: hooks the sort-execute, sort-cancel and
        /// menu-closed handlers, applies the license limitation, hands the gadget to the menu,
        /// builds the buttons and warns if none is in use. Calling it twice attaches every handler
        /// twice.
        /// </summary>
        public void InitializeOutputMenu()
        {
            s_logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            
            this.outputMenu.menuSortExecute.Click += new RoutedEventHandler(this.menuSortExecuteClickEventHandler);
            this.outputMenu.menuSortCancel.Click += new RoutedEventHandler(this.menuSortCancelClickEventHandler);
            this.outputMenu.MenuClosedEvent += outputMenuClosedEventHandler;

            CDtGadgetLicenseInfo licenseInfo = CDtGadgetLicenseInfo.GetInstance();
            // The menu runs in limited mode exactly when the gadget license is not valid.
            this.outputMenu.OnLimitation = !licenseInfo.IsValid;

            this.outputMenu.SetGadget(this.m_gadgetObj);
            // initializeMenuLayout runs after SetGadget so that SetOutputMenu works on the gadget
            // the menu already knows.
            this.initializeMenuLayout();

            // An empty in-use list is checked after the layout is rebuilt. In that case the drag
            // handlers also refuse every drop, so MG_GDT_0041 tells the user, with the gadget name
            // and "GDT10103" as arguments.
            if (m_gadgetObj.OutputMenuInUse.Count == 0)
            {
                Utilities.ShowMessageBox(this, "MG_GDT_0041", new[] { m_gadgetObj.GadgetName, "GDT10103" });
            }

            s_logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Rebuilds the menu's visual items by delegating to the output menu control; any buttons
        /// it shows come from the gadget's current in-use list.
        /// </summary>
        public void CreateOutputMenu()
        {
            this.outputMenu.CreateOutputMenu();
        }

        /// <summary>
        /// Shows a device status on the icon and uses getStatusName for the tooltip, so Printable
        /// and unlisted states get an empty tooltip.
        /// </summary>
        public void ShowDeviceStatus(DtDeviceStatus i_deviceStatus)
        {
            s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "i_deviceStatus:[{0}]", i_deviceStatus.ToString());
            gridDeviceStatusIcon.Status = i_deviceStatus;
            gridDeviceStatusIcon.ToolTip = getStatusName(i_deviceStatus);

            s_logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Updates only the job-status icon; no tooltip or notification is involved.
        /// </summary>
        public void ShowJobStatus(JobStatusType i_jobStatus)
        {
            s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "i_jobStatus:[{0}]", i_jobStatus.ToString());
            gridJobStatusIcon.Status = i_jobStatus;
            s_logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Shows the fax-received toast with the resource text GL_GDT_0005_0001 and can play a
        /// sound. i_faxArgs is used only for logging and may be null.
        /// </summary>
        public void DisplayFaxRecievedNotification(CDtFaxNotificationEventArgs i_faxArgs, bool i_withSound, CDtSoundPlayData i_soundData)
        {
            try
            {
                string faxArgsString = null;
                if (i_faxArgs != null)
                {
                    faxArgsString = i_faxArgs.ToString();
                }
                s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "GadgetObj.FaxName=[{0}], i_faxArgs=[{1}], i_withSound=[{2}]", m_gadgetObj.FaxName, faxArgsString, i_withSound.ToString());

                s_logger.LogCommand("Gadget_FaxRecieve_Notification.", "Name=[{0}], faxArgs=[{1}]", m_gadgetObj.GadgetName, faxArgsString);

                string notificationMessage = (string)Application.Current.FindResource("GL_GDT_0005_0001");
                // The shared control is added to the panel only if it is not there yet, so
                // repeated faxes reuse one control and do not add copies.
                if (!this.stackPanelNotification.Children.Contains(this.m_notificationControlFaxRecieve))
                {
                    this.stackPanelNotification.Children.Add(this.m_notificationControlFaxRecieve);
                }
                m_notificationControlFaxRecieve.Show(notificationMessage, null, null, i_withSound, i_soundData);
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Sends a finished job to the print or fax notifier by JobType. A null job info, or a job
        /// of any other type, is logged and produces no notice.
        /// </summary>
        public void DisplayJobCompletedNotification(CDtJobInfoBase i_jobInfo)
        {
            try
            {
                s_logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                if (i_jobInfo != null)
                {
                    s_logger.LogCommand("Gadget_Job_Notification.", "Name=[{0}, ]JobType=[{1}], JobCompleteState=[{2}], JobName=[{3}], PrinterName=[{4}], JobCompleteTime=[{5}]", m_gadgetObj.GadgetName, i_jobInfo.JobType, i_jobInfo.JobCompleteState, i_jobInfo.JobName, i_jobInfo.PrinterName, i_jobInfo.JobCompleteTime);

                    if (i_jobInfo.JobType == DtJobType.Print)
                    {
                        // If the object is not a CDtPrintJobInfo, the as-cast yields null and
                        // notifyPrintCompletion shows nothing.
                        CDtPrintJobInfo printInfo = i_jobInfo as CDtPrintJobInfo;
                        notifyPrintCompletion(printInfo);
                    }
                    else if (i_jobInfo.JobType == DtJobType.Fax)
                    {
                        notifyFaxSendCompletion(i_jobInfo);
                    }
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Opens the license confirmation window if the license calls for it, or brings an already
        /// open one to the front. i_isVisibleCheckBox is passed on to the window and logged.
        /// </summary>
        public void ShowLicenseWindow(bool i_isVisibleCheckBox)
        {
            CDtGadgetLicenseInfo gadgetLicense = CDtGadgetLicenseInfo.GetInstance();   
            if (m_licenceWindow == null)
            {
                // A window opens only when the license is invalid or a trial and license text
                // exists; otherwise the call shows nothing.
                if ((!gadgetLicense.IsValid || gadgetLicense.LicenseType == AppCertConst.APPCERT_LICENSETYPE_TRIAL)
                    && gadgetLicense.IsExistLicenseGlossary)
                {
                    m_licenceWindow = new CDtLicenceConfirmWindow(gadgetLicense, i_isVisibleCheckBox);
                    m_licenceWindow.Owner = this;
                    m_licenceWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    // The Closed handler clears m_licenceWindow so the next call can create a
                    // fresh window.
                    m_licenceWindow.Closed += m_licenceWindowClosedEventHandler;
                    m_licenceWindow.Show();

                    s_logger.LogCommand("Gadget_Licence_Confirm_Dialog_Open.", "IsTrial=[{0}], TrialDays=[{1}], CheckBox=[{2}]", gadgetLicense.LicenseType == AppCertConst.APPCERT_LICENSETYPE_TRIAL, gadgetLicense.TrialDays, i_isVisibleCheckBox);
                }
            }
            else
            {
                // A second request while the window is open just activates it; no duplicate is
                // created.
                m_licenceWindow.Activate();
            }
            // IsNeedMessage is cleared on every path, including when no window was shown, so the
            // gadget does not ask for the message again.
            gadgetLicense.IsNeedMessage = false;
        }

        /// <summary>
        /// Closes the gadget window after the user confirms if PDF jobs are still queued. The
        /// confirmation covers only queued jobs; the job already converting is not counted and is
        /// not stopped here.
        /// </summary>
        public void CloseMainWindow()
        {
            s_logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "GadgetName=[{0}]", m_gadgetObj.GadgetName);

            if (m_documentConvertJobList != null
                && m_documentConvertJobList.Count > 0)
            {
                s_logger.LogComment(65535u, "m_documentConvertJobList.Count=[{0}]", m_documentConvertJobList.Count.ToString(CultureInfo.InvariantCulture));
                // If the user declines MG_GDT_0054, the method returns, leaving the window open
                // and the queue untouched.
                if (!Utilities.ShowMessageBox(this, "MG_GDT_0054", null))
                {
                    return;
                }
                else
                {
                    s_logger.LogComment(65535u, "m_documentConvertJobList.Count=[{0}] -> Clear.", m_documentConvertJobList.Count.ToString(CultureInfo.InvariantCulture));
                    // Emptying the queue means no further conversion starts once the current one
                    // completes, because documentConvertWorkerCompleted then finds no work.
                    m_documentConvertJobList.Clear();
                }
            }

            this.Close();

            s_logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
        }

        /// <summary>
        /// On load the icon starts as Printable with an empty tooltip, and the gadget is marked as
        /// displayed.
        /// </summary>
        private void windowLoadedEventHandler(object sender, RoutedEventArgs e)
        {
            s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            this.gridDeviceStatusIcon.Status = DtDeviceStatus.Printable;
            this.gridDeviceStatusIcon.ToolTip = getStatusName(DtDeviceStatus.Printable);
            this.m_gadgetObj.IsDisplay = true;
            s_logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
        }

        /// <summary>
        /// On close: marks the gadget hidden and asks it to update its settings, closes a visible
        /// fax notice, closes and releases any open template, sort or fax dialog, and raises
        /// ClosedEvent last so subscribers see the finished cleanup.
        /// </summary>
        private void windowClosedEventHandler(object sender, EventArgs e)
        {
            s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            if (this.m_gadgetObj != null)
            {
                this.m_gadgetObj.IsDisplay = false;
                // The settings update is requested after IsDisplay is cleared, so the request runs
                // with the hidden state already set.
                this.m_gadgetObj.UpdateSettingsRequest(null, false, false);
            }
            if (this.m_notificationControlFaxRecieve != null
                && this.m_notificationControlFaxRecieve.Visibility == Visibility.Visible)
            {
                this.m_notificationControlFaxRecieve.Close();
            }

            if (this.m_templateWindow != null)
            {
                this.m_templateWindow.Close();
                this.m_templateWindow = null;
            }
            if (this.m_sortWindow != null)
            {
                this.m_sortWindow.Close();
                this.m_sortWindow = null;
            }

            if (this.m_faxSendDialog != null)
            {
                this.m_faxSendDialog.Close();
                // The fax dialog is the only one also disposed; executeFax disposes it the same
                // way.
                this.m_faxSendDialog.Dispose();
                this.m_faxSendDialog = null;
            }

            if (ClosedEvent != null)
            {
                ClosedEvent(this, EventArgs.Empty);
            }
            s_logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
        }

        /// <summary>
        /// DragMove returns once the mouse button is released, so the final position is copied to
        /// the gadget only after the drag ends.
        /// </summary>
        private void mouseLeftButtonDownEventHandler(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();

            this.m_gadgetObj.Top = this.Top;
            this.m_gadgetObj.Left = this.Left;
        }

        /// <summary>
        /// A double-click on the gadget dismisses the first-run notice and opens the guide popup.
        /// </summary>
        private void mouseDoubleClickEventHandler(object sender, MouseButtonEventArgs e)
        {
            try
            {
                s_logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
                s_logger.LogCommand("Gadget_Double_Click", "Name=[{0}]", m_gadgetObj.GadgetName);

                // Dismissing first also clears the gadget's OnInitialNotification flag, so the
                // intro notice does not come back.
                CloseInitialNotification();
                showGuidePopup();
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Moving the mouse over the gadget asks the model to check the device status again.
        /// </summary>
        private void mouseEnterEventHandler(object sender, MouseEventArgs e)
        {
            if (this.m_gadgetObj != null)
            {
                this.m_gadgetObj.MonitorDeviceStatus();
            }
        }

        /// <summary>
        /// Drag entry onto the gadget. The window itself never accepts the drop, because the
        /// effects are set to None; only the output buttons do. With no printer and no fax
        /// configured, or no button in use, nothing else happens. Otherwise the window activates,
        /// records the key state and opens the output menu.
        /// </summary>
        private void mainWindowDragEnterEventHandler(object sender, DragEventArgs e)
        {
            if (this.m_gadgetObj != null)
            {
                // disable drop
                e.Effects = DragDropEffects.None;
                e.Handled = true;

                // validate printer/fax printer
                if (string.IsNullOrEmpty(this.m_gadgetObj.PrinterName)
                && string.IsNullOrEmpty(this.m_gadgetObj.FaxName))
                {
                    return;
                }

                // The outer check already excludes a null gadget, so this test reduces to at least
                // one button in use.
                if (!(this.m_gadgetObj == null || this.m_gadgetObj.OutputMenuInUse.Count == 0))
                {
                    // enable drop
                    this.CloseInitialNotification();
                    this.Activate();
                    // The key state is recorded here and nowhere else; DragOver does not refresh
                    // it.
                    this.m_currentDragDropKeyStates = e.KeyStates;

                    // show outputMenu
                    this.outputMenu.Show();
                }
            }
        }
        
        /// <summary>
        /// Repeats the DragEnter checks for every move over the window, so the output menu stays
        /// open while the pointer is over it. Unlike DragEnter, it does not record the key state.
        /// </summary>
        private void mainWindowDragOverEventHandler(object sender, DragEventArgs e)
        {
            // disable drop
            e.Effects = DragDropEffects.None;
            e.Handled = true;

            // validate printer/fax printer
            if (string.IsNullOrEmpty(this.m_gadgetObj.PrinterName)
                && string.IsNullOrEmpty(this.m_gadgetObj.FaxName))
            {
                return;
            }

            if (!(this.m_gadgetObj == null || this.m_gadgetObj.OutputMenuInUse.Count == 0))
            {
                // enable drop
                this.CloseInitialNotification();
                this.Activate();

                // show outputMenu
                this.outputMenu.Show();
            }
        }

        /// <summary>
        /// Does nothing, so the output menu stays open after the pointer leaves the window.
        /// </summary>
        private void mainWindowDragLeaveEventHandler(object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// A drop that reaches the window itself is refused. The output menu closes unless its
        /// right-drag context menu is open, because that menu still holds a pending choice in its
        /// Tag.
        /// </summary>
        private void mainWindowDropEventHandler(object sender, DragEventArgs e)
        {
            // disable drop
            e.Effects = DragDropEffects.None;
            e.Handled = true;

            if (!this.outputMenu.contextMenuOutputSelect.IsOpen)
            {
                // conceal outputMenu
                this.outputMenu.Close();
            }

            // Clears the shared DraggingKey once the drag ends on this window.
            CDtSystemCondition.Instance.DraggingKey = null;
        }

        /// <summary>
        /// Main entry for a drop on an output button. It builds the drop data, checks the printer
        /// or fax, and then either opens the context menu (right-button drag) or starts output
        /// through a worker. Each rejection shows a message where one applies and returns early.
        /// </summary>
        private void buttonOutputDropEventHandler(object sender, DragEventArgs e)
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                this.CloseInitialNotification();
                // A null argument returns before m_isOutputProcessing is set, so no escape event
                // is needed on this path.
                if (e == null)
                {
                    return;
                }

                // disable drop
                e.Effects = DragDropEffects.None;

                BaseButton button = e.Source as BaseButton;
                if (button == null)
                {
                    return;
                }
                s_logger.LogCommand("Gadget_Output_Button_Drop", "OutputType=[{0}]", button.Output);

                // The flag is raised before any check, so each rejection below clears it again and
                // raises EscapeOutputProcessEvent.
                m_isOutputProcessing = true;

                CDtDropData dropData = new CDtDropData();
                dropData.Output = button.Output;
                dropData.OutputSettingData = button.Data;
                dropData.DragDropArgs = e;
                // getDropData fills the same object it receives: the import helper, IsNeedSort and
                // IsContinue. result and dropData are one instance.
                CDtDropData result = getDropData(dropData);

                //// printer validate
                if (button.Output == OutputType.Print 
                    || button.Output == OutputType.PrintTemplate)
                {
                    // if printer dialog is visible already, printer setting will nto occur.
                    if (button.Output == OutputType.Print 
                        && m_templateWindow != null)
                    {
                        m_templateWindow.Activate();
                        return;
                    }

                    // Print and PrintTemplate both need the printer named in the gadget to exist;
                    // otherwise MG_GDT_0006 is shown with "GDT30201" and the run ends.
                    if (!CDtPrinterUtility.IsPrinterExist(this.m_gadgetObj.PrinterName))
                    {
                        Utilities.ShowMessageBox(this, "MG_GDT_0006", new[] { "GDT30201" });
                        m_isOutputProcessing = false;
                        if (EscapeOutputProcessEvent != null)
                        {
                            EscapeOutputProcessEvent(this, EventArgs.Empty);
                        }

                        return;
                    }
                }

                //// fax setting validate
                else if (button.Output == OutputType.Fax)
                {
                    // if printer dialog is visible already, printer setting will nto occur.
                    if (m_faxSendDialog != null)
                    {
                        m_faxSendDialog.Activate();
                        return;
                    }

                    // The existence check uses FaxName, while the button's availability is decided
                    // from InternalFaxName in the menu builders.
                    if (!CDtPrinterUtility.IsPrinterExist(this.m_gadgetObj.FaxName))
                    {
                        Utilities.ShowMessageBox(this, "MG_GDT_0007", new[] { "GDT30301" });
                        m_isOutputProcessing = false;
                        if (EscapeOutputProcessEvent != null)
                        {
                            EscapeOutputProcessEvent(this, EventArgs.Empty);
                        }

                        return;
                    }
                }

                // check drop key status
                if (button.IsContextMenuVisible 
                    && (this.m_currentDragDropKeyStates & DragDropKeyStates.RightMouseButton) == DragDropKeyStates.RightMouseButton)
                {
                    m_isOutputProcessing = false;

                    // Details Menu
                    result.IsForceSort = true;
                    // The prepared drop data waits in the context menu's Tag until
                    // menuSortExecuteClickEventHandler picks it up.
                    outputMenu.contextMenuOutputSelect.Tag = result;
                    outputMenu.contextMenuOutputSelect.IsOpen = true;
                }
                else
                {
                    // conceal outputMenu
                    this.outputMenu.Close();

                    result.IsForceSort = false;
                    // RunWorkerAsync returns at once, so this handler finishes the drag-and-drop
                    // before executeOutput runs on the UI thread.
                    BackgroundWorker _dropDataWorker = new BackgroundWorker();
                    _dropDataWorker.DoWork += outputWorkerDoWork;
                    _dropDataWorker.RunWorkerCompleted += backgroundWorkerRunWorkerCompletedEventHandler;
                    _dropDataWorker.RunWorkerAsync(result);
                }

                // Marking the event handled stops ancestor Drop handlers registered in the normal
                // way from running for this drop.
                e.Handled = true;
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Carries one drop through license check, sorting and output on the UI thread. If the
        /// gadget's fax-separately mode applies, each dropped path is handled as its own job. Its
        /// finally block always clears m_isOutputProcessing and raises EscapeOutputProcessEvent,
        /// even after an early return.
        /// </summary>
        private void executeOutput(CDtDropData i_dropData)
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                m_isOutputProcessing = true;

                // validate license
                if (i_dropData != null && i_dropData.IsContinue == true)
                {
                    // When the license fails, a fax still goes on after the MG_GDT_0063 message,
                    // with the drop data's IsValidLicense left false for the fax dialog. Every
                    // other output type stops silently.
                    if (!validateLicense(i_dropData))
                    {
                        if (i_dropData.Output == OutputType.Fax)
                        {
                            Utilities.ShowMessageBox(this, "MG_GDT_0063", new[] { "GDT30102" });
                        }
                        else
                        {
                            return;
                        }
                    }

                    IList<CDtFileFolderPathInfo> sortFileList = null;
                    // Per-file mode applies only to fax with IsFaxSeparately set.
                    // GetFileFolderPathInfo supplies each path and whether that path needs the
                    // sorting dialog.
                    if (i_dropData.Output == OutputType.Fax
                        && this.m_gadgetObj.IsFaxSeparately)
                    {
                        sortFileList = i_dropData.ImportHelper.GetFileFolderPathInfo();
                    }
                    if (sortFileList != null
                        && sortFileList.Count > 0)
                    {
                        //// separated from
                        foreach (CDtFileFolderPathInfo info in sortFileList)
                        {
                            IList<string> importSourceList = new List<string>();
                            importSourceList.Add(info.FileFolderPath);
                            // IsContinue is checked before each file, so cancelling the sort or
                            // fax dialog for one file skips every later file of the drop.
                            if (i_dropData.IsContinue == true)
                            {
                                executeOutputSort(i_dropData, importSourceList, info.IsShowFileSortDialog);
                            }
                        }
                    }
                    else
                    {
                        // normal
                        executeOutputSort(i_dropData, null, false);
                    }
                }
            }
            finally
            {
                m_isOutputProcessing = false;
                if (EscapeOutputProcessEvent != null)
                {
                    EscapeOutputProcessEvent(this, EventArgs.Empty);
                }

                s_logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Checks the license only for Preview, Fax, PDF and PDFEx; Print and PrintTemplate return
        /// true without touching the drop data. For the checked types the outcome is also written
        /// to i_dropData.IsValidLicense.
        /// </summary>
        private static bool validateLicense(CDtDropData i_dropData)
        {
            bool isValidLicense = true;
            try
            {
                s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                if (i_dropData != null)
                {
                    if (i_dropData.Output == OutputType.Preview
                        || i_dropData.Output == OutputType.Fax
                        || i_dropData.Output == OutputType.PDF
                        || i_dropData.Output == OutputType.PDFEx)
                    {
                        string appName = Application.Current.FindResource("GL_GDT_GADGET_APPNAME") as string;
                        CDtLicenseManager licenseManager = null;
                        try
                        {
                            licenseManager = new CDtLicenseManager(appName, CDtLicenseSuffixMutex.GADGET);
                            // Asks for a validity check with the license manager's own message box
                            // suppressed; this method logs the failure and returns false instead.
                            DtLicenseArgument argument = DtLicenseArgument.LICENSEFUNC_IVL_ISVALIDLICENSE | DtLicenseArgument.LICENSEFUNC_HIDE_MESSAGEBOX;
                            CDtLicenseInfomation licenseOut = licenseManager.IsValidLicense(argument);
                            s_logger.LogComment(
                                2u,
                                "IsValidLicense at [{0}]({1}). licenseArgment=[{2}], Result=[{3}], LicenseType=[{4}]",
                                MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                                i_dropData.Output,
                                argument.ToString(),
                                licenseOut != null ? licenseOut.Result.ToString() : "null",
                                licenseOut != null ? licenseOut.LicenseType.ToString(CultureInfo.InvariantCulture) : "null");
                            // A missing result, or a Result other than true, counts as invalid.
                            if (licenseOut == null
                                || licenseOut.Result != true)
                            {
                                s_logger.LogError("invalid license at [{0}]({1}). Result=[{2}], LicenseType=[{3}]",
                                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                                    i_dropData.Output,
                                    licenseOut != null ? licenseOut.Result.ToString() : "null",
                                    licenseOut != null ? licenseOut.LicenseType.ToString(CultureInfo.InvariantCulture) : "null");
                                isValidLicense = false;
                                return isValidLicense;
                            }
                            // A valid result whose type is UNKNOWN or CAL is still refused for
                            // these outputs.
                            if (licenseOut.LicenseType == AppCertConst.APPCERT_LICENSETYPE_UNKNOWN
                                || licenseOut.LicenseType == AppCertConst.APPCERT_LICENSETYPE_CAL)
                            {
                                s_logger.LogError("license disable at [{0}]({1}). Result=[{2}], LicenseType=[{3}]",
                                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                                    i_dropData.Output,
                                    licenseOut.Result.ToString(),
                                    licenseOut.LicenseType.ToString(CultureInfo.InvariantCulture));
                                isValidLicense = false;
                            }
                        }
                        finally
                        {
                            // Written in finally, so the drop data records the outcome even when
                            // the check throws.
                            i_dropData.IsValidLicense = isValidLicense;
                            if (licenseManager != null)
                            {
                                // The manager is released on every path once it was created.
                                licenseManager.Release(DtLicenseArgument.LICENSEFUNC_R_NONE | DtLicenseArgument.LICENSEFUNC_RM_NONE);
                                licenseManager = null;
                            }
                        }
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
            return isValidLicense;
        }

        /// <summary>
        /// Sorts one job and sends it to the handler for its output type. The sorted file list is
        /// needed by Print, Fax, Preview and PrintTemplate; PDF and PDFEx use the ordered SortItems
        /// instead. Temporary import data is cleared whenever the job stops, except for PDF jobs
        /// that were queued.
        /// </summary>
        private void executeOutputSort(CDtDropData i_dropData, IList<string> i_fileFolderPath, bool i_isShowDialog)
        {
            // sort
            CDtDropData result = sort(i_dropData, i_fileFolderPath, i_isShowDialog);
            // A non-null path list means a fax-separately call; executeFax then waits for each fax
            // process to exit before the next file.
            bool isSortedPerFile = (i_fileFolderPath != null);

            // sort returns null when the drop data fails validateDropData; nothing is shown and
            // nothing is cleared in that case.
            if (result != null)
            {
                if (result.IsContinue == true)
                {
                    // These four types need the sort result; a missing result or one with zero
                    // files gets MG_GDT_0040 with "GDT30601" and clears the import data.
                    if (result.Output == OutputType.Print
                        || result.Output == OutputType.Fax
                        || result.Output == OutputType.Preview
                        || result.Output == OutputType.PrintTemplate)
                    {
                        // sort result
                        if (result.SortResult != null)
                        {
                            CDtImportDataList sortedList = result.SortResult.SortDataList;
                            if (sortedList == null
                                || sortedList.FileCount == 0)
                            {
                                s_logger.LogWarning("Failed to get the dropped Data.");
                                Utilities.ShowMessageBox(this, "MG_GDT_0040", new[] { "GDT30601" });
                                if (result.ImportHelper != null)
                                {
                                    result.ImportHelper.Clear();
                                }
                                return;
                            }
                            else
                            {
                                // Output has a single value, so at most one of these branches runs
                                // per call.
                                if (result.Output == OutputType.Print
                                    || result.Output == OutputType.PrintTemplate)
                                {
                                    this.executePrint(result);
                                }
                                if (result.Output == OutputType.Fax)
                                {
                                    this.executeFax(result, isSortedPerFile);
                                }
                                if (result.Output == OutputType.Preview)
                                {
                                    this.executePreview(result);
                                    // Preview returns straight away; the print and fax branches
                                    // reach the same end by falling through.
                                    return;
                                }
                            }
                        }
                        else
                        {
                            s_logger.LogWarning("Failed to get the dropped Data.");
                            Utilities.ShowMessageBox(this, "MG_GDT_0040", new[] { "GDT30601" });
                            if (result.ImportHelper != null)
                            {
                                result.ImportHelper.Clear();
                            }
                            return;
                        }
                    }
                    else if (result.Output == OutputType.PDF
                        || result.Output == OutputType.PDFEx)
                    {
                        // Import Data
                        if (!this.executeDocumentConvert(result))
                        {
                            if (result.ImportHelper != null)
                            {
                                result.ImportHelper.Clear();
                            }
                            return;
                        }
                    }
                }
                else if (result.ImportHelper != null)
                {
                    result.ImportHelper.Clear();
                }
            }
        }

        /// <summary>
        /// Handles "execute" in the right-drag context menu: it takes the drop data stored in the
        /// menu's Tag and runs it through the same worker path as a left-button drop, with
        /// IsForceSort already true. The processing flag is raised even when the Tag holds nothing.
        /// </summary>
        private void menuSortExecuteClickEventHandler(object sender, RoutedEventArgs e)
        {
            s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            s_logger.LogCommand("Gadget_Menu_Sort_Execute", "Name=[{0}]", m_gadgetObj.GadgetName);

            m_isOutputProcessing = true;

            ContextMenu contextMenu = this.outputMenu.contextMenuOutputSelect;
            if (contextMenu != null)
            {
                CDtDropData result = contextMenu.Tag as CDtDropData;
                if (result != null)
                {
                    BackgroundWorker _dropDataWorker = new BackgroundWorker();
                    _dropDataWorker.DoWork += outputWorkerDoWork;
                    _dropDataWorker.RunWorkerCompleted += backgroundWorkerRunWorkerCompletedEventHandler;
                    _dropDataWorker.RunWorkerAsync(result);

                    s_logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
                }
            }
        }

        /// <summary>
        /// Handles "cancel" in the right-drag context menu: clears the processing flag and raises
        /// EscapeOutputProcessEvent without producing any output.
        /// </summary>
        private void menuSortCancelClickEventHandler(object sender, RoutedEventArgs e)
        {
            s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            s_logger.LogCommand("Gadget_Menu_Sort_Cancel", "Name=[{0}]", m_gadgetObj.GadgetName);
            m_isOutputProcessing = false;
            if (EscapeOutputProcessEvent != null)
            {
                EscapeOutputProcessEvent(this, EventArgs.Empty);
            }
            s_logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Opens the gadget's log through the model, after dismissing the first-run notice.
        /// </summary>
        private void menuShowLogClickEventHandler(object sender, RoutedEventArgs e)
        {
            s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            s_logger.LogCommand("Gadget_Menu_Print_Log_Open", "Name=[{0}]", m_gadgetObj.GadgetName);

            CloseInitialNotification();
            m_gadgetObj.ShowLog();
            s_logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Opens the printer list through the model, after dismissing the first-run notice.
        /// </summary>
        private void menuPrinterListClickEventHandler(object sender, RoutedEventArgs e)
        {
            s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            s_logger.LogCommand("Gadget_Menu_Printer_List", "Name=[{0}]", m_gadgetObj.GadgetName);

            CloseInitialNotification();
            m_gadgetObj.ShowPrinterList();
            s_logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Opens the gadget settings window with no preselection (null), after dismissing the
        /// first-run notice.
        /// </summary>
        private void menuSettingClickEventHandler(object sender, RoutedEventArgs e)
        {
            s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            s_logger.LogCommand("Gadget_Menu_Gadget_Setting", "Name=[{0}]", m_gadgetObj.GadgetName);

            CloseInitialNotification();
            m_gadgetObj.ShowSettingWindow(null);
            s_logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Flips the gadget's IsTopMost flag; the window presumably follows through binding, and
        /// the new value is logged on exit.
        /// </summary>
        private void menuTopMostClickEventHandler(object sender, RoutedEventArgs e)
        {
            s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            s_logger.LogCommand("Gadget_Menu_Top_Most", "Current=[{0}]", m_gadgetObj.IsTopMost);

            CloseInitialNotification();
            if (m_gadgetObj.IsTopMost)
            {
                m_gadgetObj.IsTopMost = false;
            }
            else
            {
                m_gadgetObj.IsTopMost = true;
            }

            s_logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "IsTopMost={0}", this.m_gadgetObj.IsTopMost.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Opens the guide popup from the context menu, after dismissing the first-run notice.
        /// </summary>
        private void menuGuideClickEventHandler(object sender, RoutedEventArgs e)
        {
            s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            s_logger.LogCommand("Gadget_Menu_Guide", "Name=[{0}]", m_gadgetObj.GadgetName);

            CloseInitialNotification();
            showGuidePopup();
            s_logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Opens the device's remote UI. The IP comes from the printer name, or from the fax name
        /// if no printer is set. With neither set, null is passed to ShowRemoteUI.
        /// </summary>
        private void menuRunRemoteUIClickEventHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                CloseInitialNotification();

                // get device ip
                string ipAddress = null;
                if (!string.IsNullOrEmpty(this.m_gadgetObj.PrinterName))
                {
                    ipAddress = CDtTracerUtility.GetIPAddress(this.m_gadgetObj.PrinterName);
                }
                else if (!string.IsNullOrEmpty(this.m_gadgetObj.FaxName))
                {
                    ipAddress = CDtTracerUtility.GetIPAddress(this.m_gadgetObj.FaxName);
                }
                s_logger.LogCommand("Gadget_Menu_Remote_UI", "Name=[{0}], ipAddress=[{1}]", m_gadgetObj.GadgetName, ipAddress);

                CDtPrinterUtility.ShowRemoteUI(ipAddress);
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                s_logger.LogErrorException(ex);
            }
            catch (InvalidOperationException ex)
            {
                s_logger.LogErrorException(ex);
            }
            catch (FileNotFoundException ex)
            {
                s_logger.LogErrorException(ex);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// The menu entry always opens the license window without its checkbox.
        /// </summary>
        private void menuLicenceClickEventHandler(object sender, RoutedEventArgs e)
        {
            s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            s_logger.LogCommand("Gadget_Menu_License", "Name=[{0}]", m_gadgetObj.GadgetName);

            CloseInitialNotification();
            ShowLicenseWindow(false);
            s_logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Clearing the field lets ShowLicenseWindow create a new window next time instead of
        /// activating a closed one.
        /// </summary>
        void m_licenceWindowClosedEventHandler(object sender, EventArgs e)
        {
            s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            m_licenceWindow = null;
            s_logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Exit goes through CloseMainWindow, so the queued-conversion confirmation also applies
        /// here.
        /// </summary>
        private void menuExitClickEventHandler(object sender, RoutedEventArgs e)
        {
            s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "GadgetName=[{0}]", m_gadgetObj.GadgetName);
            s_logger.LogCommand("Gadget_Menu_Exit", "Name=[{0}]", m_gadgetObj.GadgetName);

            CloseInitialNotification();
            this.CloseMainWindow();

            s_logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Runs on a pool thread but hands the work straight back with Dispatcher.Invoke, which
        /// blocks until executeOutput returns. RunWorkerCompleted therefore fires only after the
        /// whole output run, dialogs included, has finished.
        /// </summary>
        private void outputWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            CDtDropData result = e.Argument as CDtDropData;
            Application.Current.Dispatcher.Invoke(new Action<CDtDropData>(this.executeOutput), result);
        }

        /// <summary>
        /// Disposes the finished worker; each drop creates its own BackgroundWorker.
        /// </summary>
        private void backgroundWorkerRunWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            BackgroundWorker _worker = sender as BackgroundWorker;

            if (_worker != null)
            {
                _worker.Dispose();
                _worker = null;
            }
        }

        /// <summary>
        /// Runs after each PDF conversion. It reports the result, may open the output folder,
        /// clears prepared files, and then either starts the next queued job or ends the batch.
        /// </summary>
        private void documentConvertWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

            bool canContinue = true;

            PDFConvertWorker worker = sender as PDFConvertWorker;
            if (worker == null)
            {
                return;
            }

            try
            {
                if (worker.DropData != null)
                {
                    if (worker.DropData.Output == OutputType.PDF
                        || worker.DropData.Output == OutputType.PDFEx)
                    {
                        // handlePDFCompleted returns false on an access error, a locked file or an
                        // already open document; the rest of the queue is then dropped below.
                        canContinue = handlePDFCompleted(worker.Result);
                        // The output folder opens only for the first finished job of a batch, and
                        // only when IsOpenPDFLocation is set and a result exists.
                        if (this.m_gadgetObj != null
                            && this.m_gadgetObj.IsOpenPDFLocation
                            && worker.Result != null)
                        {
                            s_logger.LogComment(65535u, "m_isPDFOutputLocationOpened=[{0}]", m_isPDFOutputLocationOpened.ToString());
                            if (!m_isPDFOutputLocationOpened)
                            {
                                openFolder(worker.Result.OutputFilePath);
                            }
                            m_isPDFOutputLocationOpened = true;
                        }
                    }
                }

                // IsForceClear was set by sort for PDF jobs, so the downloaded or extracted input
                // files are cleared once they have been converted.
                if (worker.DropData != null
                    && worker.DropData.IsForceClear)
                {
                    if (worker.DropData.ImportHelper != null)
                    {
                        worker.DropData.ImportHelper.Clear();
                    }
                }
            }
            finally
            {
                // Cleared in finally so runDocumentConvertWorker can start the next job even if
                // reporting throws.
                m_isDocumentConverting = false;
            }

            // The batch ends when a result says stop or the queue is empty: remaining jobs are
            // dropped, the converting indicator goes back to None, the folder flag resets and the
            // worker is disposed. Otherwise the next queued job starts.
            if (canContinue == false
                || m_documentConvertJobList.Count == 0)
            {
                if (m_documentConvertJobList.Count > 0)
                {
                    s_logger.LogComment(65535u, "m_documentConvertJobList.Count=[{0}] -> Clear.", m_documentConvertJobList.Count.ToString(CultureInfo.InvariantCulture));
                    m_documentConvertJobList.Clear();
                }

                if (m_gadgetObj != null)
                {
                    m_gadgetObj.ConvertingDocumentType = OutputType.None;
                    m_isPDFOutputLocationOpened = false;
                }

                if (worker != null)
                {
                    worker.Dispose();
                    worker = null;
                }
            }
            else
            {
                s_logger.LogComment(65535u, "canContinue=[{0}], m_documentConvertJobList.Count=[{1}]", canContinue.ToString(), m_documentConvertJobList.Count.ToString(CultureInfo.InvariantCulture));

                // Starts the next queued job; the worker is idle now that the flag is cleared.
                runDocumentConvertWorker();
            }

            s_logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Adds a license menu item and a separator just above Exit when the license is invalid or
        /// a trial and license text exists; otherwise the menu is left as built.
        /// </summary>
        private void setLicenseMenu()
        {
            s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            // Inserting at Exit's index pushes Exit down. For example, with Exit at 5, the license
            // item lands at 5, the separator at 6 and Exit moves to 7.
            int index = this.m_contextMenu.Items.IndexOf(this.m_menuExit);
            CDtGadgetLicenseInfo licenseData = CDtGadgetLicenseInfo.GetInstance();

            if (!licenseData.IsValid 
                || licenseData.LicenseType == AppCertConst.APPCERT_LICENSETYPE_TRIAL)
            {
                if (licenseData.IsExistLicenseGlossary)
                {
                    MenuItem menu = new MenuItem();
                    menu.Header = (string)Application.Current.FindResource("GL_GDT_0000_0007");
                    menu.Click += this.menuLicenceClickEventHandler;

                    this.m_contextMenu.Items.Insert(index, menu);
                    this.m_contextMenu.Items.Insert(index + 1, new Separator());
                }
            }
            s_logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "License IsValid=[{0}], Type=[{1}], IsError=[{2}]", licenseData.IsValid.ToString(CultureInfo.InvariantCulture), licenseData.LicenseType.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Maps a device state to tooltip text: Error, GettingStatus, Warning and Offline each read
        /// their own resource string.
        /// </summary>
        private static string getStatusName(DtDeviceStatus i_deviceStatus)
        {
            s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "i_deviceStatus=[{0}]", i_deviceStatus.ToString());
            string message;
            switch (i_deviceStatus)
            {
                case DtDeviceStatus.Error:
                    message = (string)Application.Current.FindResource("GL_GDT_0002_0001");
                    break;

                case DtDeviceStatus.GettingStatus:
                    message = (string)Application.Current.FindResource("GL_GDT_0002_0002");
                    break;

                case DtDeviceStatus.Warning:
                    message = (string)Application.Current.FindResource("GL_GDT_0002_0004");
                    break;

                case DtDeviceStatus.Offline:
                    message = (string)Application.Current.FindResource("GL_GDT_0002_0005");
                    break;

                // Printable (ready) shows no tooltip text, and unlisted states do the same.
                case DtDeviceStatus.Printable:
                    message = string.Empty;
                    break;

                default:
                    message = string.Empty;
                    break;
            }

            s_logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "return=[{0}]", message);
            return message;
        }

        /// <summary>
        /// Rebuilds the output buttons: defaults when the gadget has no saved menu, otherwise the
        /// saved menu with availability re-checked. The result becomes the gadget's menu.
        /// </summary>
        private void initializeMenuLayout()
        {
            s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            ObservableCollection<CDtOutputMenuButton> menuItems = null;
            
            if (m_gadgetObj.OutputMenuList.Count == 0)
            {
                menuItems = createNewMenuList();
            }
            else
            {
                menuItems = resetMenuList();
            }

            // SetOutputMenu receives a fresh collection whose buttons all have
            // buttonOutputDropEventHandler attached.
            this.m_gadgetObj.SetOutputMenu(menuItems);

            s_logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Builds the default buttons in this order: Print, Fax, Preview, PDF, PrintTemplate,
        /// PDFEx. Each button gets the drop handler; a button whose printer, fax or template is
        /// missing is switched off.
        /// </summary>
        private ObservableCollection<CDtOutputMenuButton> createNewMenuList()
        {
            ObservableCollection<CDtOutputMenuButton> menuItems = new ObservableCollection<CDtOutputMenuButton>();

            CDtOutputMenuButton printBtn = new CDtOutputMenuButton(OutputType.Print, null);
            printBtn.Drop += this.buttonOutputDropEventHandler;
            if (string.IsNullOrEmpty(this.m_gadgetObj.PrinterName))
            {
                // A disabled button has both CanUse and InUse false, so it is neither offered nor
                // shown as in use.
                printBtn.CanUse = printBtn.InUse = false;
            }
            menuItems.Add(printBtn);

            CDtOutputMenuButton faxSendBtn = new CDtOutputMenuButton(OutputType.Fax, null);
            faxSendBtn.Drop += this.buttonOutputDropEventHandler;
            // Fax availability uses InternalFaxName here, while drop validation later tests
            // FaxName.
            if (string.IsNullOrEmpty(this.m_gadgetObj.InternalFaxName))
            {
                faxSendBtn.CanUse = faxSendBtn.InUse = false;
            }
            menuItems.Add(faxSendBtn);

            CDtOutputMenuButton previewBtn = new CDtOutputMenuButton(OutputType.Preview, null);
            previewBtn.Drop += this.buttonOutputDropEventHandler;
            menuItems.Add(previewBtn);

            CDtOutputMenuButton pdfConvBtn = new CDtOutputMenuButton(OutputType.PDF, null);
            pdfConvBtn.Drop += this.buttonOutputDropEventHandler;
            menuItems.Add(pdfConvBtn);

            // The template button carries the template returned for a null name; a null result, or
            // no printer, disables it.
            CDtPrintTemplate template = CDtPrintTemplateSupplier.GetInstance().GetTemplate(null);
            CDtOutputMenuButton templateBtn = new CDtOutputMenuButton(OutputType.PrintTemplate, template);
            templateBtn.Drop += this.buttonOutputDropEventHandler;
            if (template == null || string.IsNullOrEmpty(this.m_gadgetObj.PrinterName))
            {
                templateBtn.CanUse = templateBtn.InUse = false;
            }
            menuItems.Add(templateBtn);

            CDtOutputMenuButton arbitraryPdfConvBtn = new CDtOutputMenuButton(OutputType.PDFEx, null);
            arbitraryPdfConvBtn.Drop += this.buttonOutputDropEventHandler;
            menuItems.Add(arbitraryPdfConvBtn);

            return menuItems;
        }

        /// <summary>
        /// Recreates buttons from the gadget's saved menu, keeping its order and flags and
        /// re-checking printer, fax and template availability. Any PrintTemplate or PDFEx button
        /// missing from the saved list is appended. The saved list is then emptied.
        /// </summary>
        private ObservableCollection<CDtOutputMenuButton> resetMenuList()
        {
            ObservableCollection<CDtOutputMenuButton> menuItems = new ObservableCollection<CDtOutputMenuButton>();

            List<OutputType> storeOutputTypeList = new List<OutputType>();

            foreach (CDtOutputMenuButton item in m_gadgetObj.OutputMenuList)
            {
                // Each saved output type is recorded so the missing types can be detected after
                // the loop.
                storeOutputTypeList.Add(item.Output);

                CDtOutputMenuButton button = null;
                // Only the template button keeps its saved Data (the template); every other button
                // is rebuilt with null data.
                if (item.Output == OutputType.PrintTemplate)
                {
                    button = new CDtOutputMenuButton(OutputType.PrintTemplate, item.Data);
                }
                else
                {
                    button = new CDtOutputMenuButton(item.Output, null);
                }

                // Saved flags are copied first; the checks below can only turn them off, never
                // back on.
                button.CanUse = item.CanUse;
                button.InUse = item.InUse;

                // override accessable setting
                if (item.Output == OutputType.Print)
                {
                    if (string.IsNullOrEmpty(this.m_gadgetObj.PrinterName))
                    {
                        button.CanUse = button.InUse = false;
                    }
                }
                else if (item.Output == OutputType.Fax)
                {
                    if (string.IsNullOrEmpty(this.m_gadgetObj.InternalFaxName))
                    {
                        button.CanUse = button.InUse = false;
                    }
                }
                else if (item.Output == OutputType.PrintTemplate)
                {
                    CDtPrintTemplateSupplier supplier = CDtPrintTemplateSupplier.GetInstance();
                    if (supplier.GetTemplateItems().Count == 0
                        || string.IsNullOrEmpty(this.m_gadgetObj.PrinterName))
                    {
                        button.CanUse = button.InUse = false;
                    }
                    else
                    {
                        CDtPrintTemplate buttonDataTemplate = null;
                        CDtPrintTemplate template = item.Data as CDtPrintTemplate;
                        if (template != null)
                        {
                            buttonDataTemplate = supplier.GetTemplate(template.GetFileName());
                        }
                        if (buttonDataTemplate == null)
                        {
                            button.InUse = false;
                        }
                    }
                }

                // The new buttons need their own drop handler; handlers on the old saved buttons
                // are not carried over.
                button.Drop += this.buttonOutputDropEventHandler;
                menuItems.Add(button);
            }

            // For example, a saved menu of Print, Fax, Preview and PDF gets PrintTemplate and then
            // PDFEx appended, in that order.
            if (storeOutputTypeList.FindAll(x => x == OutputType.PrintTemplate).Count == 0)
            {
                CDtPrintTemplate template = CDtPrintTemplateSupplier.GetInstance().GetTemplate(null);
                CDtOutputMenuButton newButton = new CDtOutputMenuButton(OutputType.PrintTemplate, template);
                newButton.Drop += this.buttonOutputDropEventHandler;
                if (template == null || string.IsNullOrEmpty(this.m_gadgetObj.PrinterName))
                {
                    newButton.CanUse = newButton.InUse = false;
                }

                menuItems.Add(newButton);
            }

            if (storeOutputTypeList.FindAll(x => x == OutputType.PDFEx).Count == 0)
            {
                CDtOutputMenuButton newButton = new CDtOutputMenuButton(OutputType.PDFEx, null);
                newButton.Drop += this.buttonOutputDropEventHandler;
                menuItems.Add(newButton);
            }

            // The saved list is enumerated completely above before it is cleared here.
            // initializeMenuLayout then installs the new collection.
            m_gadgetObj.OutputMenuList.Clear();
            m_gadgetObj.SetOutputMenu(null);

            return menuItems;
        }

        /// <summary>
        /// Closing the output menu ends any pending output choice, so the owner is told through
        /// EscapeOutputProcessEvent.
        /// </summary>
        void outputMenuClosedEventHandler(object sender, EventArgs e)
        {
            if (this.EscapeOutputProcessEvent != null)
            {
                this.EscapeOutputProcessEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Guide-link handler for the intro notice: dismisses the notice and opens the guide popup.
        /// </summary>
        void showGuideEventHandler(object sender, EventArgs e)
        {
            s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            s_logger.LogCommand("Gadget_Menu_Guide(Notification)", "Name=[{0}]", m_gadgetObj.GadgetName);

            CloseInitialNotification();
            showGuidePopup();
            s_logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Opens the guide popup. windowDeactivatedEventHandler closes it again when the window
        /// loses activation.
        /// </summary>
        private void showGuidePopup()
        {
            s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            this.guidePopup.IsOpen = true;
            s_logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
        }

        private void windowDeactivatedEventHandler(object sender, EventArgs e)
        {
            // Important)if APPEAR Message-box, fire this method.
            guidePopup.IsOpen = false;
        }

        /// <summary>
        /// Analyses the dragged data and fills the drop data with an import helper, IsNeedSort and
        /// IsContinue. It returns the same object it was given. On any failure IsContinue stays
        /// false, so executeOutput does nothing further.
        /// </summary>
        private CDtDropData getDropData(CDtDropData i_dropData)
        {
            // Without drag arguments there is nothing to analyse; the object comes back unchanged
            // and IsContinue keeps its earlier value.
            if (i_dropData == null || i_dropData.DragDropArgs == null)
            {
                return i_dropData;
            }

            try
            {
                s_logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                // Starts as false and turns true only after the analysis succeeds.
                i_dropData.IsContinue = false;

                IDataObject data = i_dropData.DragDropArgs.Data;
                // Data that CDtDataImportUtility.canDragDrop rejects is skipped silently, with
                // IsContinue left false.
                if (data != null && data.GetFormats() != null
                    && CDtDataImportUtility.canDragDrop(data))
                {
                    try
                    {
                        // The effect is set to Copy only once the data is known to be importable.
                        i_dropData.DragDropArgs.Effects = DragDropEffects.Copy;

                        IDtDataImportHelper importHelper = CDtDataImportHelperCreator.Instance.Create();
                        importHelper.Caption = Application.Current.FindResource("GL_GDT_GADGET_APPNAME") as string;
                        // DataObjectAnalysis returns whether the sort dialog must be shown; sort
                        // reads that flag back through IsNeedSort.
                        bool isNeedSort = importHelper.DataObjectAnalysis(data, this);
                        i_dropData.IsNeedSort = isNeedSort;
                        i_dropData.ImportHelper = importHelper;
                        i_dropData.IsContinue = true; // continue process
                    }
                    catch (CDtDataImportException ex)
                    {
                        // The error id is "GDT307" plus the error code padded to two digits: code
                        // 7 gives "GDT30707", code 12 gives "GDT30712", and a code of 100 or more
                        // gives three digits.
                        string errorId = "GDT307" + string.Format(CultureInfo.CurrentCulture, "{0:D2}", (int)ex.ErrorCode);
                        Utilities.ShowMessageBox(this, "MG_GDT_0040", new[] { errorId });
                        s_logger.LogErrorException(ex);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any other failure is only logged; no message is shown and IsContinue stays
                // false.
                s_logger.LogErrorException(ex);
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }

            return i_dropData;
        }

        /// <summary>
        /// Arranges and prepares the dropped files for output. PDF and PDFEx download or extract
        /// every file and then let the user order them. Other outputs run the import sort, with a
        /// dialog when forced, requested per file, or needed. Cancelling or failing sets IsContinue
        /// to false; the return is null only when the drop data is incomplete.
        /// </summary>
        private CDtDropData sort(CDtDropData i_dragdropData, IList<string> i_fileFolderPathList, bool i_isShowDialog)
        {
            try
            {
                s_logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                // Incomplete drop data returns null, which executeOutputSort ignores without a
                // message or cleanup.
                if (!validateDropData(i_dragdropData))
                {
                    return null;
                }

                IDtDataImportHelper _importHelper = i_dragdropData.ImportHelper;
                try
                {
                    CDtSortResult sortResult = null;

                    if (i_dragdropData.Output == OutputType.PDF 
                        || i_dragdropData.Output == OutputType.PDFEx)
                    {
                        // no sorting
                        _importHelper.IsForceDownload = true;
                        sortResult = _importHelper.SortImportData(this, new CDtBinderImportChecker(), false);
                        if (sortResult != null
                            && sortResult.SortDataList != null
                            && sortResult.SortDataList.FileCount > 0)
                        {
                            // prepare import file (download from cloud,extract from package)
                            IList<string> dropItems = new List<string>();
                            try
                            {
                                Mouse.OverrideCursor = Cursors.Wait; // change cursor
                                // Only leaf items with a value are prepared; PrepareImportFile
                                // returns the local path that is then checked and converted.
                                foreach (CDtImportData item in sortResult.SortDataList)
                                {
                                    if (!item.HasChildren
                                        && !string.IsNullOrEmpty(item.Value))
                                    {
                                        dropItems.Add(_importHelper.PrepareImportFile(item.Value));
                                    }
                                }

                                // If any prepared file is missing, the job stops with MG_GDT_0040
                                // and "GDT30601"; an empty list passes this check.
                                if (!isFileExist(dropItems))
                                {
                                    i_dragdropData.IsContinue = false;
                                    s_logger.LogWarning("Failed to get the dropped Data after PrepareImportFile.");
                                    Utilities.ShowMessageBox(this, "MG_GDT_0040", new[] { "GDT30601" });
                                    
                                    return i_dragdropData;
                                }
                            }
                            finally
                            {
                                // The wait cursor is removed even if preparing a file throws.
                                Mouse.OverrideCursor = null;
                            }

                            // add items
                            i_dragdropData.DragDropItems = dropItems;
                            i_dragdropData.IsForceClear = true;
                            this.sortItems(i_dragdropData);
                        }
                    }
                    else
                    {
                        // output sort (also if selected fax or printTemplate)
                        try
                        {
                            // The shared UI flag stays off while any sort dialog may be showing
                            // and is restored in finally.
                            CDtSystemCondition.Instance.IsUIEnabled = false;

                            // A per-file call shows the dialog when forced or when that file asked
                            // for it; otherwise the helper sorts the given paths silently.
                            if (i_fileFolderPathList != null && i_fileFolderPathList.Count > 0)
                            {
                                if (i_dragdropData.IsForceSort || i_isShowDialog)
                                {
                                    sortResult = _importHelper.SortImportData(i_fileFolderPathList, this, new CDtBinderImportChecker(), true);
                                }
                                else
                                {
                                    // lock input files
                                    sortResult = _importHelper.SortImportData(i_fileFolderPathList, this, new CDtBinderImportChecker(), false);
                                }
                            }
                            else
                            {
                                // multi-files or IsNeedSort
                                // need to show dialog
                                if (i_dragdropData.IsForceSort || i_dragdropData.IsNeedSort)
                                {
                                    sortResult = _importHelper.SortImportData(this, new CDtBinderImportChecker(), true);
                                }
                                else
                                {
                                    // no dialog
                                    // single file, IsNeedSort=false -> sortResult=null
                                    // (ex: only PDF/IWD, ruled deck), thus maintain old process.
                                    sortResult = _importHelper.SortImportData(this, new CDtBinderImportChecker(), false);
                                }
                            }
                        }
                        finally
                        {
                            CDtSystemCondition.Instance.IsUIEnabled = true;
                        }

                        // OK and NotShow keep the result, Cancel stops the job, and any other
                        // outcome leaves SortResult unset, which executeOutputSort reports as a
                        // failed drop.
                        if (sortResult != null)
                        {
                            if (sortResult.DialogResult == DtSortDialogResult.OK
                                || sortResult.DialogResult == DtSortDialogResult.NotShow)
                            {
                                i_dragdropData.SortResult = sortResult;
                            }
                            else if (sortResult.DialogResult == DtSortDialogResult.Cancel)
                            {
                                i_dragdropData.IsContinue = false;
                            }
                        }
                    }
                }
                catch (CDtDataImportException ex)
                {
                    // pre process error
                    i_dragdropData.IsContinue = false;
                    string errorId = "GDT307" + string.Format(CultureInfo.CurrentCulture, "{0:D2}", (int)ex.ErrorCode);
                    Utilities.ShowMessageBox(this, "MG_GDT_0040", new[] { errorId });
                    s_logger.LogErrorException(ex);
                }

                return i_dragdropData;
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// True only when the drop data, its drag arguments, their data object and its import
        /// helper are all non-null.
        /// </summary>
        private static bool validateDropData(CDtDropData i_dragdropData)
        {
            if (i_dragdropData == null)
            {
                return false;
            }
            if (i_dragdropData.DragDropArgs == null)
            {
                return false;
            }
            if (i_dragdropData.ImportHelper == null)
            {
                return false;
            }
            if (i_dragdropData.DragDropArgs.Data == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// True when every path exists, or when the list is null or empty; the loop stops at the
        /// first missing file.
        /// </summary>
        private static bool isFileExist(IList<string> i_files)
        {
            bool result = true;
            try
            {
                s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
                if (i_files != null)
                {
                    foreach (string file in i_files)
                    {
                        if (!File.Exists(file))
                        {
                            result = false;
                            break;
                        }
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "result=[{0}]", result.ToString());
            }
            return result;
        }

        /// <summary>
        /// True only when the browser item list in the drag data has its first non-empty entry as a
        /// FILE and that entry is also the list's last item. Example: three items whose first two
        /// have empty values and whose third is a FILE give true; two non-empty FILE items give
        /// false.
        /// </summary>
        private static bool isOneBrowserFile(DragEventArgs e)
        {
            if (e.Data.GetDataPresent("ELROVO_BROWSER_ITEMS"))
            {
                IList<CDtImportData> files = e.Data.GetData("ELROVO_BROWSER_ITEMS") as IList<CDtImportData>;
                if (files != null)
                {
                    int index = 0;
                    foreach (CDtImportData item in files)
                    {
                        index++;
                        if (!string.IsNullOrEmpty(item.Value))
                        {
                            if ((DtItemType)item.Tag == DtItemType.FILE
                                && index == files.Count)
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// True when any path in the list passes Utilities.IsIwbFile; a null list gives false.
        /// </summary>
        private static bool containIwbFile(IList<string> i_files)
        {
            bool result = false;
            try
            {
                s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
                if (i_files != null)
                {
                    foreach (string file in i_files)
                    {
                        if (Utilities.IsIwbFile(file))
                        {
                            result = true;
                            break;
                        }
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "result=[{0}]", result.ToString());
            }
            return result;
        }

        /// <summary>
        /// Same test over the sorted import list, but only top-level items without children are
        /// checked; children are not searched.
        /// </summary>
        private static bool containIwbFile(CDtImportDataList i_dataList)
        {
            bool result = false;
            try
            {
                s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
                if (i_dataList != null
                    && i_dataList.InnerList != null
                    && i_dataList.InnerList.Count > 0)
                {
                    foreach (CDtImportData item in i_dataList.InnerList)
                    {
                        if (!item.HasChildren)
                        {
                            if (Utilities.IsIwbFile(item.Value))
                            {
                                result = true;
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "result=[{0}]", result.ToString());
            }
            return result;
        }

        /// <summary>
        /// True when any path is a PDF, IWB or IWD file by the Utilities checks; such inputs make
        /// the dialogs offer the print-annotation option.
        /// </summary>
        private static bool containAnnotationTarget(IList<string> i_files)
        {
            bool result = false;
            try
            {
                s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
                if (i_files != null)
                {
                    foreach (string file in i_files)
                    {
                        if (Utilities.IsPdfFile(file) 
                            || Utilities.IsIwbFile(file)
                            || Utilities.IsIwdFile(file))
                        {
                            result = true;
                            break;
                        }
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "result=[{0}]", result.ToString());
            }
            return result;
        }

        /// <summary>
        /// Same annotation test over top-level leaf items of the sorted import list; items that
        /// have children are skipped, not descended into.
        /// </summary>
        private static bool containAnnotationTarget(CDtImportDataList i_dataList)
        {
            bool result = false;
            try
            {
                s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
                if (i_dataList != null
                    && i_dataList.InnerList != null
                    && i_dataList.InnerList.Count > 0)
                {
                    foreach (CDtImportData item in i_dataList.InnerList)
                    {
                        if (!item.HasChildren)
                        {
                            if (Utilities.IsPdfFile(item.Value)
                                || Utilities.IsIwbFile(item.Value)
                                || Utilities.IsIwdFile(item.Value))
                            {
                                result = true;
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "result=[{0}]", result.ToString());
            }
            return result;
        }

        /// <summary>
        /// Sets SortItems, the order in which PDF jobs convert their files. Two or more files open
        /// SortWindow so the user can arrange them, and the dialog's order replaces the drop order.
        /// A single file is used as is. Closing or cancelling the window sets IsContinue to false.
        /// </summary>
        private void sortItems(CDtDropData i_dropData)
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                IList<string> sortedItems = new List<string>();
                if (i_dropData.DragDropItems != null
                    && i_dropData.DragDropItems.Count > 0)
                {
                    if (i_dropData.DragDropItems.Count > 1)
                    {
                        // If an order window is already open, this job is cancelled rather than
                        // opening a second one.
                        if (this.m_sortWindow != null)
                        {
                            // it's busy. cancel go to next file
                            i_dropData.IsContinue = false;
                            return;
                        }

                        // sort
                        List<SortItem> items = new List<SortItem>();
                        foreach (string dropItem in i_dropData.DragDropItems)
                        {
                            // Each entry shows the file name and carries the full path, which is
                            // what ends up in SortItems.
                            items.Add(new SortItem(Path.GetFileName(dropItem), dropItem));
                        }

                        try
                        {
                            // The second argument is true for both PDF output types.
                            this.m_sortWindow = new SortWindow(items, (i_dropData.Output == OutputType.PDF || i_dropData.Output == OutputType.PDFEx));
                            this.m_sortWindow.Owner = this;
                            this.m_sortWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                            CDtSystemCondition.Instance.IsUIEnabled = false;
                            this.m_sortWindow.ShowDialog();

                            // The field can be cleared during ShowDialog, for example by
                            // windowClosedEventHandler, so it is checked again before reading the
                            // result.
                            if (this.m_sortWindow != null)
                            {
                                if (this.m_sortWindow.DialogResult.HasValue == true)
                                {
                                    s_logger.LogCommand("Gadget_Sort_Dialog_Open.", "DialogResult=[{0}]", this.m_sortWindow.DialogResult);

                                    if (this.m_sortWindow.DialogResult == true)
                                    {
                                        List<SortItem> result = this.m_sortWindow.GetSortedItemList() as List<SortItem>;
                                        // The window's order becomes the conversion order; for
                                        // example, dropping a, b, c and arranging c, a, b converts
                                        // c first.
                                        for (int i = 0; i < result.Count; i++)
                                        {
                                            sortedItems.Add(result[i].Path);
                                        }
                                    }
                                    else
                                    {
                                        i_dropData.IsContinue = false;
                                        return;
                                    }
                                }
                                else
                                {
                                    i_dropData.IsContinue = false;
                                    return;
                                }
                            }
                            else
                            {
                                i_dropData.IsContinue = false;
                                return;
                            }
                        }
                        finally
                        {
                            // Cleared in finally so later multi-file drops are not treated as
                            // busy.
                            this.m_sortWindow = null;
                        }

                        i_dropData.SortItems = sortedItems;
                    }
                    else
                    {
                        i_dropData.SortItems = i_dropData.DragDropItems;
                    }
                }
            }
            finally
            {
                // Restores the shared UI flag whatever path was taken, including the single-file
                // path that never disabled it.
                if (!CDtSystemCondition.Instance.IsUIEnabled)
                {
                    CDtSystemCondition.Instance.IsUIEnabled = true;
                }
                s_logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Routes a sorted job: plain Print goes to the template selection dialog, and
        /// PrintTemplate prints with the template stored on its button.
        /// </summary>
        private void executePrint(CDtDropData i_dropData)
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                // print 
                if (i_dropData.Output == OutputType.Print)
                {
                    this.printUsingTemplateWindow(i_dropData);
                }
                else if (i_dropData.Output == OutputType.PrintTemplate) // printTemplate
                {
                    this.printUsingPresetTemplate(i_dropData);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Lets the user pick a template, copies and job name, then prints. The dialog's field is
        /// set before anything else, so a Print drop during this time only refocuses it. Any
        /// failure or cancel clears the import data.
        /// </summary>
        private void printUsingTemplateWindow(CDtDropData i_dropData)
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                CDtGadgetConfig gadgetConfig = null;
                CDtImportDataList importDataList = null;

                // setting PrintTemplateWindow
                this.m_templateWindow = new CDtPrintTemplateSelectDialog();
                try
                {
                    CDtPrintTemplateSupplier supplier = CDtPrintTemplateSupplier.GetInstance();
                    this.m_templateWindow.PrintTemplateList = supplier.GetTemplateItems();
                }
                catch (UnauthorizedAccessException ex)
                {
                    s_logger.LogErrorException(ex);
                    if (i_dropData.ImportHelper != null)
                    {
                        i_dropData.ImportHelper.Clear();
                    }
                    return;
                }
                catch (NotSupportedException ex)
                {
                    s_logger.LogErrorException(ex);
                    if (i_dropData.ImportHelper != null)
                    {
                        i_dropData.ImportHelper.Clear();
                    }
                    return;
                }
                catch (InvalidOperationException ex)
                {
                    s_logger.LogErrorException(ex);
                    if (i_dropData.ImportHelper != null)
                    {
                        i_dropData.ImportHelper.Clear();
                    }
                    return;
                }
                catch (IOException ex)
                {
                    s_logger.LogErrorException(ex);
                    if (i_dropData.ImportHelper != null)
                    {
                        i_dropData.ImportHelper.Clear();
                    }
                    return;
                }

                importDataList = i_dropData.SortResult.SortDataList;
                this.m_templateWindow.PrinterName = this.m_gadgetObj.PrinterName;
                // The job name defaults to the first sorted item's value, and FileItemCount shows
                // how many files will print.
                if (importDataList.InnerList[0] != null)
                {
                    this.m_templateWindow.DocumentName = importDataList.InnerList[0].Value;
                }
                this.m_templateWindow.FileItemCount = importDataList.FileCount;

                // The annotation checkbox appears only for PDF, IWB or IWD input, preset from the
                // saved gadget config.
                if (containAnnotationTarget(importDataList))
                {
                    gadgetConfig = CDtSystemSetting.GetInstance().GgadgetConfig;
                    this.m_templateWindow.IsShowPrintAnnotationCheck = true;
                    this.m_templateWindow.EnabledPrintAnnotation = gadgetConfig.EnabledPrintAnnotation;
                }

                this.m_templateWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                // UI input stays disabled across the modal dialog and is re-enabled in finally.
                CDtSystemCondition.Instance.IsUIEnabled = false;

                // The nullable dialog result is cast to bool; a true result goes on to read the
                // chosen settings.
                bool showResult = (bool)this.m_templateWindow.ShowDialog(this);
                s_logger.LogCommand("Gadget_Template_Select_Dialog_Open.", "DialogResult=[{0}]", showResult);

                if (showResult)
                {
                    if (this.m_templateWindow != null)
                    {
                        if (this.m_templateWindow.DialogResult.Value)
                        {
                            int copies = this.m_templateWindow.Copies;
                            string jobName = this.m_templateWindow.DocumentName;
                            CDtPrintTemplate template = m_templateWindow.SelectedPrinterTemplate;
                            bool enabledPrintAnnotation = true;

                            // save select setting
                            if (m_templateWindow.IsShowPrintAnnotationCheck)
                            {
                                enabledPrintAnnotation = m_templateWindow.EnabledPrintAnnotation;
                                gadgetConfig = CDtSystemSetting.GetInstance().GgadgetConfig;
                                gadgetConfig.EnabledPrintAnnotation = m_templateWindow.EnabledPrintAnnotation;
                                CDtSettingFileUtility.SaveGadgetConfig(gadgetConfig);
                            }

                            // If the chosen template file no longer exists, the job is dropped
                            // silently and its import data cleared.
                            if (File.Exists(template.FilePath))
                            {
                                // Only the file name of the template is passed to the print call,
                                // not its full path.
                                string templateName = Path.GetFileName(template.FilePath);

                                // execute
                                this.printFiles(i_dropData, this.m_gadgetObj.PrinterName, jobName, templateName, copies, enabledPrintAnnotation);
                            }
                            else
                            {
                                if (i_dropData.ImportHelper != null)
                                {
                                    i_dropData.ImportHelper.Clear();
                                }
                            }
                        }
                        else
                        {
                            if (i_dropData.ImportHelper != null)
                            {
                                i_dropData.ImportHelper.Clear();
                            }
                        }
                    }
                    else
                    {
                        if (i_dropData.ImportHelper != null)
                        {
                            i_dropData.ImportHelper.Clear();
                        }
                    }
                }
                else
                {
                    if (i_dropData.ImportHelper != null)
                    {
                        i_dropData.ImportHelper.Clear();
                    }
                }
            }
            finally
            {
                if (!CDtSystemCondition.Instance.IsUIEnabled)
                {
                    CDtSystemCondition.Instance.IsUIEnabled = true;
                }

                if (this.m_templateWindow != null)
                {
                    this.m_templateWindow = null;
                }

                s_logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Prints with the template stored on the button, without a dialog: one copy, the first
        /// item as job name, and the annotation setting from the gadget config.
        /// </summary>
        private void printUsingPresetTemplate(CDtDropData i_dropData)
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                CDtImportDataList importDataList = i_dropData.SortResult.SortDataList;
                CDtPrintTemplate printTemplate = i_dropData.OutputSettingData as CDtPrintTemplate;
                if (printTemplate == null)
                {
                    return; // precaution
                }
                // The template is fetched again by file name, so one deleted since the menu was
                // built is caught and reported with MG_GDT_0050.
                printTemplate = CDtPrintTemplateSupplier.GetInstance().GetTemplate(printTemplate.GetFileName());
                if (printTemplate == null)
                {
                    Utilities.ShowMessageBox(this, "MG_GDT_0050", new[] { "GDT40104" });
                    if (i_dropData.ImportHelper != null)
                    {
                        i_dropData.ImportHelper.Clear();
                    }
                    return;
                }

                // execute
                int copies = 1;
                string jobName = null;
                if (importDataList.InnerList[0] != null)
                {
                    jobName = importDataList.InnerList[0].Value;
                }
                bool enabledPrintAnnotation = true;
                // Annotation defaults to true and reads the saved config only when the input
                // contains PDF, IWB or IWD files.
                if (containAnnotationTarget(importDataList))
                {
                    enabledPrintAnnotation = CDtSystemSetting.GetInstance().GgadgetConfig.EnabledPrintAnnotation;
                }

                if (File.Exists(printTemplate.FilePath))
                {
                    string templateName = Path.GetFileName(printTemplate.FilePath);

                    // execute
                    printFiles(i_dropData, this.m_gadgetObj.PrinterName, jobName, templateName, copies, enabledPrintAnnotation);
                }
                else
                {
                    if (i_dropData.ImportHelper != null)
                    {
                        i_dropData.ImportHelper.Clear();
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }
        
        /// <summary>
        /// Writes the sorted list to an import-data XML file and starts printing it through
        /// Utilities.Print with a new Process. Each failure is logged, reported with its own id,
        /// and the import data is cleared.
        /// </summary>
        private void printFiles(CDtDropData i_dropData, string i_printerName, string i_jobName, string i_templateName, int i_copies, bool i_isPrintAnnotation)
        {
            s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "i_jobName=[{0}], i_templateName=[{1}], i_copies=[{2}], i_isPrintAnnotation=[{3}]", i_jobName, i_templateName, i_copies.ToString(CultureInfo.InvariantCulture), i_isPrintAnnotation.ToString());

            if (i_dropData != null
                && i_dropData.ImportHelper != null)
            {
                try
                {
                    // export UW-Meta
                    string importDataPath = i_dropData.ImportHelper.WriteImportDataXml(i_dropData.SortResult.SortDataList);

                    // The Process object is passed to Utilities.Print and disposed when this block
                    // ends.
                    using (Process p = new Process())
                    {
                        Utilities.Print(i_printerName, i_jobName, importDataPath, i_copies, string.Empty, i_templateName, false, i_isPrintAnnotation, p);
                    }
                }
                catch (DirectoryNotFoundException ex)
                {
                    // DirectoryNotFoundException derives from IOException and is caught first, so
                    // it is logged and cleaned up without a message.
                    s_logger.LogErrorException(ex);
                    if (i_dropData.ImportHelper != null)
                    {
                        i_dropData.ImportHelper.Clear();
                    }
                }
                catch (IOException ex)
                {
                    s_logger.LogErrorException(ex);
                    Utilities.ShowMessageBox(this, "MG_GDT_0005", new[] { "GDT40101" });
                    if (i_dropData.ImportHelper != null)
                    {
                        i_dropData.ImportHelper.Clear();
                    }
                }
                catch (UnauthorizedAccessException ex)
                {
                    s_logger.LogErrorException(ex);
                    // Unauthorized access, unsupported paths, invalid operations and Win32 start
                    // errors all show MG_GDT_0005, with ids GDT40102 or GDT40103.
                    Utilities.ShowMessageBox(this, "MG_GDT_0005", new[] { "GDT40102" });
                    if (i_dropData.ImportHelper != null)
                    {
                        i_dropData.ImportHelper.Clear();
                    }
                }
                catch (NotSupportedException ex)
                {
                    s_logger.LogErrorException(ex);
                    Utilities.ShowMessageBox(this, "MG_GDT_0005", new[] { "GDT40103" });
                    if (i_dropData.ImportHelper != null)
                    {
                        i_dropData.ImportHelper.Clear();
                    }
                }
                catch (InvalidOperationException ex)
                {
                    s_logger.LogErrorException(ex);
                    Utilities.ShowMessageBox(this, "MG_GDT_0005", new[] { "GDT40103" });
                    if (i_dropData.ImportHelper != null)
                    {
                        i_dropData.ImportHelper.Clear();
                    }
                }
                catch (System.ComponentModel.Win32Exception ex)
                {
                    s_logger.LogErrorException(ex);
                    Utilities.ShowMessageBox(this, "MG_GDT_0005", new[] { "GDT40103" });
                    if (i_dropData.ImportHelper != null)
                    {
                        i_dropData.ImportHelper.Clear();
                    }
                }
                catch (CDtDataImportException ex)
                {
                    s_logger.LogErrorException(ex);
                    string errorId = "GDT307" + string.Format(CultureInfo.CurrentCulture, "{0:D2}", (int)ex.ErrorCode);
                    // An import error shows MG_GDT_0040 with the "GDT307"+two-digit id, as in
                    // sorting.
                    Utilities.ShowMessageBox(this, "MG_GDT_0040", new[] { errorId });
                    if (i_dropData.ImportHelper != null)
                    {
                        i_dropData.ImportHelper.Clear();
                    }
                }
            }
            s_logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Shows the fax send dialog for the sorted files and, on OK, starts the fax job. With
        /// i_isSeparate true, it keeps the UI responsive until the fax process exits, so per-file
        /// faxes run one after another. Cancelling sets IsContinue to false, which stops later
        /// files.
        /// </summary>
        private void executeFax(CDtDropData i_dropData, bool i_isSeparate)
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "i_isSeparate=[{0}]", i_isSeparate.ToString());

                //// prepare to transmit
                CDtImportDataList importDataList = null;

                // get the data which are dropped by user.
                importDataList = i_dropData.SortResult.SortDataList;

                // iwb-file check - ERROR if dropped IWB-File
                if (containIwbFile(importDataList))
                {
                    // IWB input only produces a warning; the fax still goes ahead.
                    Utilities.ShowMessageBox(this, "MG_GDT_0039", new[] { "GDT30302" });
                }

                try
                {
                    string jobName = null;
                    if (importDataList.InnerList[0] != null)
                    {
                        jobName = importDataList.InnerList[0].Value;
                    }
                    // Reply numbers found in the imported data become the dialog's recent
                    // destinations.
                    IList<CDtFaxAddress> recentlyReplyDestinations = CDtFaxSendDialogCommon.ConvertToFaxAddressList(importDataList.ReplyNumberTable);

                    // show fax send dialog
                    m_faxSendDialog = new CDtFaxSendSetDialog(this.m_gadgetObj.FaxName, IntPtr.Zero, recentlyReplyDestinations);
                    m_faxSendDialog.JobName = jobName;
                    CDtGadgetLicenseInfo gadgetLicense = CDtGadgetLicenseInfo.GetInstance();
                    // The dialog treats the license as valid only when both the gadget license and
                    // this drop's check passed.
                    m_faxSendDialog.IsValidLicense = gadgetLicense.IsValid && i_dropData.IsValidLicense;
                    
                    CDtGadgetConfig gadgetConfig = null;
                    // The annotation option appears only for PDF, IWB or IWD input and is preset
                    // from the saved fax annotation setting.
                    if (containAnnotationTarget(importDataList))
                    {
                        gadgetConfig = CDtSystemSetting.GetInstance().GgadgetConfig;
                        this.m_faxSendDialog.IsShowPrintAnnotationCheck = true;
                        this.m_faxSendDialog.EnabledPrintAnnotation = gadgetConfig.EnabledFaxAnnotation;
                    }

                    m_faxSendDialog.Owner = this;
                    m_faxSendDialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    CDtSystemCondition.Instance.IsUIEnabled = false;
                    m_faxSendDialog.ShowDialog();

                    if (this.m_faxSendDialog != null)
                    {
                        s_logger.LogCommand("Gadget_Fax_Send_Dialog_Open.", "DialogResult=[{0}]", this.m_faxSendDialog.DialogResult);

                        if (this.m_faxSendDialog.DialogResult.HasValue)
                        {
                            if (this.m_faxSendDialog.DialogResult.Value)
                            {
                                using (Process process = new Process())
                                {
                                    // wait process-exited
                                    if (i_isSeparate)
                                    {
                                        process.EnableRaisingEvents = true;
                                        process.Exited += new EventHandler(this.binderProcessExitedEventHandler);
                                    }

                                    string devModeFilePath = this.m_faxSendDialog.GetDevModeFilePath();
                                    jobName = this.m_faxSendDialog.JobName;
                                    IDtDataImportHelper importHelper = i_dropData.ImportHelper;
                                    if (importHelper == null)
                                    {
                                        return; // precaution
                                    }
                                    // The import-data XML is written only after OK; cancelled
                                    // dialogs never create it.
                                    string importDataPath = importHelper.WriteImportDataXml(importDataList);
                                    bool enabledPrintAnnotation = true;
                                    if (this.m_faxSendDialog.IsShowPrintAnnotationCheck)
                                    {
                                        enabledPrintAnnotation = this.m_faxSendDialog.EnabledPrintAnnotation;
                                        gadgetConfig = CDtSystemSetting.GetInstance().GgadgetConfig;
                                        gadgetConfig.EnabledFaxAnnotation = this.m_faxSendDialog.EnabledPrintAnnotation;
                                        // The fax annotation choice is saved separately from the
                                        // print annotation setting.
                                        CDtSettingFileUtility.SaveGadgetConfig(gadgetConfig);
                                    }

                                    Utilities.Fax(devModeFilePath, this.m_gadgetObj.FaxName, jobName, importDataPath, false, enabledPrintAnnotation, process);

                                    if (i_isSeparate)
                                    {
                                        // wait exited fax job process
                                        try
                                        {
                                            // Waits for the fax process to exit. Each pass sleeps
                                            // 10 ms and then pushes a nested dispatcher frame that
                                            // a Background-priority callback ends, so queued UI
                                            // work runs between checks. m_sendDialog is reset in
                                            // finally for the next file.
                                            while (!m_sendDialog)
                                            {
                                                System.Threading.Thread.Sleep(10);
                                                DispatcherFrame frame = new DispatcherFrame();
                                                Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(exitFrames), frame);
                                                Dispatcher.PushFrame(frame);
                                            }
                                        }
                                        finally
                                        {
                                            m_sendDialog = false;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // A false dialog result cancels this job and every later file in a
                                // separate send.
                                i_dropData.IsContinue = false;
                                if (i_dropData.ImportHelper != null)
                                {
                                    i_dropData.ImportHelper.Clear();
                                }
                            }
                        }
                        else
                        {
                            // A dialog closed without any result is also treated as cancel, and
                            // the method returns at once.
                            i_dropData.IsContinue = false;
                            if (i_dropData.ImportHelper != null)
                            {
                                i_dropData.ImportHelper.Clear();
                            }
                            return;
                        }
                    }
                    else
                    {
                        // If the dialog reference was cleared while open, for example by the
                        // window closing, the import data is dropped.
                        if (i_dropData.ImportHelper != null)
                        {
                            i_dropData.ImportHelper.Clear();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Every exception from preparing or sending goes to handleFaxSendError, which
                    // decides on a message by exact type.
                    handleFaxSendError(this, i_dropData, ex);
                }
                finally
                {
                    if (!CDtSystemCondition.Instance.IsUIEnabled)
                    {
                        CDtSystemCondition.Instance.IsUIEnabled = true;
                    }

                    if (this.m_faxSendDialog != null)
                    {
                        // The dialog is disposed and the field cleared on every exit, so the next
                        // fax drop opens a new dialog.
                        this.m_faxSendDialog.Dispose();
                        this.m_faxSendDialog = null;
                    }
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Reports a fax failure by matching the exception's exact runtime type, not its base
        /// types. DirectoryNotFoundException is only logged. The IO, access, unsupported,
        /// invalid-operation and Win32 types show MG_GDT_0005 with ids GDT30302 to GDT30305. Import
        /// errors show MG_GDT_0040, and a plain Exception shows GDT30305. Each matched type also
        /// stops the job and clears the import data; any other type passes through with nothing
        /// done.
        /// </summary>
        private static void handleFaxSendError(Window i_window, CDtDropData i_dropData, Exception i_ex)
        {
            if (i_ex.GetType() == typeof(DirectoryNotFoundException))
            {
                s_logger.LogErrorException(i_ex);
                i_dropData.IsContinue = false;
                if (i_dropData.ImportHelper != null)
                {
                    i_dropData.ImportHelper.Clear();
                }
            }
            else if (i_ex.GetType() == typeof(IOException))
            {
                s_logger.LogErrorException(i_ex);
                i_dropData.IsContinue = false;
                Utilities.ShowMessageBox(i_window, "MG_GDT_0005", new[] { "GDT30302" });
                if (i_dropData.ImportHelper != null)
                {
                    i_dropData.ImportHelper.Clear();
                }
            }
            else if (i_ex.GetType() == typeof(UnauthorizedAccessException))
            {
                s_logger.LogErrorException(i_ex);
                i_dropData.IsContinue = false;
                Utilities.ShowMessageBox(i_window, "MG_GDT_0005", new[] { "GDT30303" });
                if (i_dropData.ImportHelper != null)
                {
                    i_dropData.ImportHelper.Clear();
                }
            }
            else if (i_ex.GetType() == typeof(NotSupportedException))
            {
                s_logger.LogErrorException(i_ex);
                i_dropData.IsContinue = false;
                Utilities.ShowMessageBox(i_window, "MG_GDT_0005", new[] { "GDT30304" });
                if (i_dropData.ImportHelper != null)
                {
                    i_dropData.ImportHelper.Clear();
                }
            }
            else if (i_ex.GetType() == typeof(InvalidOperationException))
            {
                s_logger.LogErrorException(i_ex);
                i_dropData.IsContinue = false;
                Utilities.ShowMessageBox(i_window, "MG_GDT_0005", new[] { "GDT30305" });
                if (i_dropData.ImportHelper != null)
                {
                    i_dropData.ImportHelper.Clear();
                }
            }
            else if (i_ex.GetType() == typeof(System.ComponentModel.Win32Exception))
            {
                s_logger.LogErrorException(i_ex);
                i_dropData.IsContinue = false;
                Utilities.ShowMessageBox(i_window, "MG_GDT_0005", new[] { "GDT30305" });
                if (i_dropData.ImportHelper != null)
                {
                    i_dropData.ImportHelper.Clear();
                }
            }
            else if (i_ex.GetType() == typeof(CDtDataImportException))
            {
                CDtDataImportException importEx = i_ex as CDtDataImportException;
                int errorCode = 0;
                if (importEx != null)
                {
                    errorCode = (int)importEx.ErrorCode;
                }
                s_logger.LogErrorException(i_ex);
                i_dropData.IsContinue = false;

                string dataImportError = "GDT307" + string.Format(CultureInfo.CurrentCulture, "{0:D2}", errorCode);
                Utilities.ShowMessageBox(i_window, "MG_GDT_0040", new[] { dataImportError });
                if (i_dropData.ImportHelper != null)
                {
                    i_dropData.ImportHelper.Clear();
                }
            }
            else if (i_ex.GetType() == typeof(Exception))
            {
                s_logger.LogErrorException(i_ex);
                i_dropData.IsContinue = false;
                Utilities.ShowMessageBox(i_window, "MG_GDT_0005", new[] { "GDT30305" });
                if (i_dropData.ImportHelper != null)
                {
                    i_dropData.ImportHelper.Clear();
                }
            }
        }

        /// <summary>
        /// Runs when the fax process exits; it only sets the flag that the wait loop in executeFax
        /// is polling.
        /// </summary>
        private void binderProcessExitedEventHandler(object sender, EventArgs e)
        {
            m_sendDialog = true;
        }

        /// <summary>
        /// Dispatcher callback that ends the nested frame pushed in executeFax so the wait loop can
        /// check its flag again.
        /// </summary>
        static object exitFrames(object f)
        {
            ((DispatcherFrame)f).Continue = false;
            return null;
        }

        /// <summary>
        /// Opens the sorted files in the preview application through Utilities.Binder without
        /// waiting for it. Errors are reported with GDT304 ids and clear the import data.
        /// </summary>
        private void executePreview(CDtDropData i_dropData)
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                //// prepare to transmit
                CDtImportDataList importDataList = null;

                // get the data which are dropped by user.
                importDataList = i_dropData.SortResult.SortDataList;

                try
                {
                    string printerName = null;
                    if (!string.IsNullOrEmpty(this.m_gadgetObj.PrinterName))
                    {
                        printerName = this.m_gadgetObj.PrinterName;
                    }
                    else
                    {
                        // popup select display dialog
                        printerName = null;
                    }

                    // A printer that is unset or no longer exists is passed as null.
                    if (!CDtPrinterUtility.IsPrinterExist(printerName))
                    {
                        printerName = null;
                    }

                    // The Process object is disposed when the block ends; Binder is told not to
                    // wait for the preview to exit.
                    using (Process process = new Process())
                    {
                        IDtDataImportHelper importHelper = i_dropData.ImportHelper;
                        if (importHelper == null)
                        {
                            return; // precaution
                        }

                        string importDataPath = importHelper.WriteImportDataXml(importDataList);

                        // WaitProcessExited, false:Don't wait
                        Utilities.Binder(printerName, importDataPath, string.Empty, false, process);
                    }
                    // On success the method returns here; import data is cleared only on the error
                    // paths.
                    return;
                }
                catch (DirectoryNotFoundException ex)
                {
                    s_logger.LogErrorException(ex);
                    if (i_dropData.ImportHelper != null)
                    {
                        i_dropData.ImportHelper.Clear();
                    }
                }
                catch (IOException ex)
                {
                    s_logger.LogErrorException(ex);
                    Utilities.ShowMessageBox(this, "MG_GDT_0005", new[] { "GDT30401" });
                    if (i_dropData.ImportHelper != null)
                    {
                        i_dropData.ImportHelper.Clear();
                    }
                }
                catch (UnauthorizedAccessException ex)
                {
                    s_logger.LogErrorException(ex);
                    Utilities.ShowMessageBox(this, "MG_GDT_0005", new[] { "GDT30402" });
                    if (i_dropData.ImportHelper != null)
                    {
                        i_dropData.ImportHelper.Clear();
                    }
                }
                catch (NotSupportedException ex)
                {
                    s_logger.LogErrorException(ex);
                    Utilities.ShowMessageBox(this, "MG_GDT_0005", new[] { "GDT30403" });
                    if (i_dropData.ImportHelper != null)
                    {
                        i_dropData.ImportHelper.Clear();
                    }
                }
                catch (InvalidOperationException ex)
                {
                    s_logger.LogErrorException(ex);
                    Utilities.ShowMessageBox(this, "MG_GDT_0005", new[] { "GDT30403" });
                    if (i_dropData.ImportHelper != null)
                    {
                        i_dropData.ImportHelper.Clear();
                    }
                }
                catch (System.ComponentModel.Win32Exception ex)
                {
                    s_logger.LogErrorException(ex);
                    Utilities.ShowMessageBox(this, "MG_GDT_0005", new[] { "GDT30403" });
                    if (i_dropData.ImportHelper != null)
                    {
                        i_dropData.ImportHelper.Clear();
                    }
                }
                catch (CDtDataImportException ex)
                {
                    s_logger.LogErrorException(ex);
                    string errorId = "GDT307" + string.Format(CultureInfo.CurrentCulture, "{0:D2}", (int)ex.ErrorCode);
                    Utilities.ShowMessageBox(this, "MG_GDT_0040", new[] { errorId });
                    if (i_dropData.ImportHelper != null)
                    {
                        i_dropData.ImportHelper.Clear();
                    }
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Queues a PDF job and starts the worker if it is idle. It returns false when there are no
        /// ordered items or when PDFEx setting preparation is refused, and true once the job is
        /// queued.
        /// </summary>
        private bool executeDocumentConvert(CDtDropData i_dropData)
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                if (i_dropData == null
                    || i_dropData.SortItems == null
                    || i_dropData.SortItems.Count == 0)
                {
                    s_logger.LogWarning("Failed to get the dropped Data.");
                    Utilities.ShowMessageBox(this, "MG_GDT_0040", new[] { "GDT30601" });
                    return false;
                }

                // Only PDFEx asks for or checks conversion settings; a plain PDF job queues
                // directly.
                if (i_dropData.Output == OutputType.PDFEx
                    && !preparePDFConvertSetting(i_dropData))
                {
                    return false;
                }

                if (m_documentConvertJobList == null)
                {
                    m_documentConvertJobList = new Queue<CDtDropData>();
                }
                // The job goes to the back of the queue; runDocumentConvertWorker starts it now
                // only if nothing is converting.
                m_documentConvertJobList.Enqueue(i_dropData);

                // execute at other thread.
                runDocumentConvertWorker();
            }
            catch (NotSupportedException ex)
            {
                // NotSupportedException is logged, and the method still returns true.
                s_logger.LogErrorException(ex);
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
            return true;
        }

        /// <summary>
        /// Prepares the PDFEx settings for a job. The settings dialog opens if there are no saved
        /// settings or the user asked to see it each time; otherwise the saved settings are
        /// checked, passwords asked for, and the resolution capped. The job's OutputSettingData
        /// gets the result, and false stops the job.
        /// </summary>
        private bool preparePDFConvertSetting(CDtDropData i_dropData)
        {
            if (this.m_gadgetObj.PdfSetting == null
                || this.m_gadgetObj.IsOpenPDFSettingDialog)
            {
                if (this.m_gadgetObj.PdfSetting == null)
                {
                    // set default setting
                    this.m_gadgetObj.PdfSetting = new CDtPDFSetting();
                }

                CDtPDFSettingDialog dialog = null;
                try
                {
                    CDtSystemCondition.Instance.IsUIEnabled = false;

                    // The dialog works on the gadget's current settings and its show-every-time
                    // flag, which the user can change.
                    dialog = new CDtPDFSettingDialog(this.m_gadgetObj.PdfSetting, this.m_gadgetObj.IsOpenPDFSettingDialog);
                    dialog.Owner = this;
                    dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    dialog.ShowDialog();

                    if (dialog == null)
                    {
                        return false;
                    }
                    if (dialog.DialogResult == null)
                    {
                        return false;
                    }

                    s_logger.LogCommand("Gadget_PDFSetting_Dialog_Open.", "DialogResult=[{0}]", dialog.DialogResult);
                    if (dialog.DialogResult == true)
                    {
                        bool isUpdateSetting = false;
                        bool openDialog = dialog.IsOpenDialog;
                        CDtPDFSetting setting = dialog.Data.GetPdfSetting();
                        // A PDF/A conversion first needs the user's confirmation; refusing stops
                        // the job.
                        if (!checkPDFAConvert(setting))
                        {
                            return false;
                        }

                        // Settings are saved only if the show-dialog flag changed or the new
                        // settings differ.
                        if (this.m_gadgetObj.IsOpenPDFSettingDialog != openDialog
                            || setting.IsDirty(this.m_gadgetObj.PdfSetting))
                        {
                            isUpdateSetting = true;
                        }
                        this.m_gadgetObj.IsOpenPDFSettingDialog = openDialog;
                        // The gadget keeps a password-free clone, while the job receives the
                        // dialog's settings including any passwords.
                        this.m_gadgetObj.PdfSetting = setting.GetCloneWithoutPassword();
                        if (isUpdateSetting)
                        {
                            this.m_gadgetObj.UpdateSettingsRequest(null, false, false);
                        }

                        // Marks that the user confirmed settings through the dialog for this job.
                        i_dropData.IsDialogShown = true;
                        i_dropData.OutputSettingData = setting;
                    }
                    else
                    {
                        return false;
                    }
                }
                finally
                {
                    if (!CDtSystemCondition.Instance.IsUIEnabled)
                    {
                        CDtSystemCondition.Instance.IsUIEnabled = true;
                    }

                    if (dialog != null)
                    {
                        dialog = null;
                    }
                }
            }
            else
            {
                // precaution - validate data
                CDtPDFSetting data = this.m_gadgetObj.PdfSetting;
                // Without a dialog, the saved settings still go through the PDF/A confirmation
                // before anything else.
                if (!checkPDFAConvert(data))
                {
                    return false;
                }
                bool canContinue = checkPDFPassword(data);
                // The gadget's settings are replaced with a password-free clone before the cancel
                // check, so this happens even when the user cancels a password prompt.
                this.m_gadgetObj.PdfSetting = data.GetCloneWithoutPassword();
                if (!canContinue)
                {
                    // stop the convert
                    return false;
                }

                // change the resolution, when IsTextRecognize option is true. 
                // (for the purpose of the improvement of processing time)
                if (data.IsTextRecognize && data.ImagedSelectedResolution > 300)
                {
                    s_logger.LogComment(2u, "change resolution to 300 dpi.  IsTextRecognize=[{0}], Resolution[{1}]", data.IsTextRecognize, data.ImagedSelectedResolution);
                    data.ImagedSelectedResolution = 300;
                }

                i_dropData.OutputSettingData = data;
            }

            return true;
        }

        /// <summary>
        /// Asks the user to confirm a PDF/A conversion while the gadget's message flag is on;
        /// returns false if the answer is not OK. Settings without PDF/A always pass.
        /// </summary>
        private bool checkPDFAConvert(CDtPDFSetting i_pdfSetting)
        {
            if (i_pdfSetting.ConvertPdfAVersion != DtPdfAVersion.None
                && this.m_gadgetObj.IsShowPDFAConvertMessage)
            {
                CDtMessageData message = CDtMessageBoxHelper.GetMessageData("MG_GDT_0069");
                s_logger.LogComment(65535u, "MessageBoxMessage=[{0}]({1})", message.Message, message.ImageName);
                CDtMessageBoxResultData result = CDtMessageBoxHelper.ShowMessageBox(this, message);
                if (!DtMessageResult.OK.Equals(result.MessageResult))
                {
                    return false;
                }

                // Ticking the checkbox turns the confirmation off for later conversions.
                if (result.CheckBoxResult)
                {
                    m_gadgetObj.IsShowPDFAConvertMessage = false;
                }
            }

            return true;
        }

        /// <summary>
        /// Picks a document name: the file name of the first child of the first item, or else the
        /// first item's own value. It returns null when the first item is null.
        /// </summary>
        private static string getDocumentName(CDtImportDataList i_importDataList)
        {
            string documentName = null;
            if (i_importDataList.InnerList[0] != null)
            {
                if (i_importDataList.InnerList[0].Children != null
                    && i_importDataList.InnerList[0].Children.Count > 0)
                {
                    CDtImportData data = i_importDataList.InnerList[0].Children[0];
                    if (data != null)
                    {
                        try
                        {
                            documentName = Path.GetFileName(data.Value);
                        }
                        catch (Exception ex)
                        {
                            s_logger.LogErrorException(ex);
                        }
                    }
                }
                if (string.IsNullOrEmpty(documentName))
                {
                    documentName = i_importDataList.InnerList[0].Value;
                }
            }
            s_logger.LogComment(65535u, "documentName=[{0}] as {1}", documentName, MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            return documentName;
        }

        /// <summary>
        /// Starts the next queued conversion when the worker is free. The worker is created once
        /// and reused; one call starts at most one job.
        /// </summary>
        private void runDocumentConvertWorker()
        {
            if (this.m_documentConverter == null)
            {
                s_logger.LogComment(65535u, "m_documentConverter == null");
                this.m_documentConverter = new PDFConvertWorker();
                this.m_documentConverter.RunWorkerCompleted += documentConvertWorkerCompleted;
            }

            // A job starts only when no conversion is flagged, the worker is not busy and the
            // queue has work.
            if (!m_isDocumentConverting 
                && !this.m_documentConverter.IsBusy
                && m_documentConvertJobList.Count > 0)
            {
                s_logger.LogComment(65535u, "m_documentConvertJobList.Count=[{0}]", m_documentConvertJobList.Count.ToString(CultureInfo.InvariantCulture));
                CDtDropData dropData = m_documentConvertJobList.Dequeue();
                string defaultOutputPath = null;
                // PDF outputs write to the gadget's PDF location by default; other types pass a
                // null path.
                if (dropData.Output == OutputType.PDF
                    || dropData.Output == OutputType.PDFEx)
                {
                    defaultOutputPath = m_gadgetObj.PDFLocation;
                }
                this.m_documentConverter.SetData(this, dropData, defaultOutputPath);
                m_documentConverter.RunWorkerAsync();
                m_isDocumentConverting = true;

                // Shows the converting state through the gadget's ConvertingDocumentType until
                // documentConvertWorkerCompleted sets it back to None.
                showDocumentConverting(dropData.Output);
            }
        }

        /// <summary>
        /// When the settings require a password, asks for the missing open password first, then the
        /// edit password. It returns false if the user cancels either prompt or the settings are
        /// null.
        /// </summary>
        private bool checkPDFPassword(CDtPDFSetting i_pdfSetting)
        {
            bool result = true;
            try
            {
                s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                if (i_pdfSetting == null)
                {
                    return false;
                }

                if (i_pdfSetting.RequirePassword)
                {
                    result = checkPDFPassword_openDocument(i_pdfSetting);

                    if (result)
                    {
                        result = checkPDFPassword_editDocument(i_pdfSetting);
                    }
                }
            }
            catch (ArgumentException ex)
            {
                s_logger.LogErrorException(ex);
            }
            catch (NotSupportedException ex)
            {
                s_logger.LogErrorException(ex);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "canContinue=[{0}]", result.ToString());
            }
            return result;
        }

        /// <summary>
        /// Asks for the open-document password until a valid one is entered or the dialog is
        /// closed. A password already stored skips the prompt.
        /// </summary>
        private bool checkPDFPassword_openDocument(CDtPDFSetting i_pdfSetting)
        {
            bool result = true;
            if (i_pdfSetting.RequireOpenDocumentPassword
                && string.IsNullOrEmpty(i_pdfSetting.OpenDocumentPassword)) // OP not exist
            {
                result = false;
                // Each invalid entry shows a message and the loop shows a fresh dialog; closing
                // the dialog ends the loop with false.
                while (!result)
                {
                    CDtOutputPasswordDialog passwordWindow = null;
                    try
                    {
                        passwordWindow = new CDtOutputPasswordDialog(false);
                        passwordWindow.Owner = this;
                        passwordWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                        CDtSystemCondition.Instance.IsUIEnabled = false;
                        passwordWindow.ShowDialog();

                        if (passwordWindow != null)
                        {
                            s_logger.LogCommand("Gadget_PDF_Password_Dialog_Open(Open).", "DialogResult=[{0}]", passwordWindow.DialogResult);

                            if (passwordWindow.DialogResult == true)
                            {
                                //// check password
                                if (string.IsNullOrEmpty(passwordWindow.Password)
                                    || string.IsNullOrEmpty(passwordWindow.PasswordConfirm))
                                {
                                    Utilities.ShowMessageBox(this, "MG_GDT_0042", new[] { "GDT30554" });
                                    continue;
                                }

                                // restriction: 1byte character only
                                if (!isOneByteCharacter(passwordWindow.Password)
                                    || !isOneByteCharacter(passwordWindow.PasswordConfirm))
                                {
                                    Utilities.ShowMessageBox(this, "MG_GDT_0047", new[] { "GDT30554" });
                                    continue;
                                }

                                if (string.Compare(passwordWindow.Password, passwordWindow.PasswordConfirm, StringComparison.Ordinal) != 0)
                                {
                                    Utilities.ShowMessageBox(this, "MG_GDT_0042", new[] { "GDT30554" });
                                    continue;
                                }

                                // over setting
                                i_pdfSetting.OpenDocumentPassword = passwordWindow.Password;
                                result = true;
                            }
                            else
                            {
                                // close view
                                break;
                            }
                        }
                        else
                        {
                            // close view
                            break;
                        }
                    }
                    finally
                    {
                        if (!CDtSystemCondition.Instance.IsUIEnabled)
                        {
                            CDtSystemCondition.Instance.IsUIEnabled = true;
                        }

                        if (passwordWindow != null)
                        {
                            passwordWindow = null;
                        }
                    }
                }   // while
            }
            return result;
        }

        /// <summary>
        /// Asks for the edit password the same way as the open password, and also requires it to
        /// differ from the open password.
        /// </summary>
        private bool checkPDFPassword_editDocument(CDtPDFSetting i_pdfSetting)
        {
            bool result = true;
            if (i_pdfSetting.RequireEditDocumentPassword
                && string.IsNullOrEmpty(i_pdfSetting.EditDocumentPassword)) // LOC not exist
            {
                result = false;
                while (!result)
                {
                    CDtOutputPasswordDialog passwordWindow = null;
                    try
                    {
                        passwordWindow = new CDtOutputPasswordDialog(false);
                        passwordWindow.Owner = this;
                        passwordWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                        CDtSystemCondition.Instance.IsUIEnabled = false;
                        passwordWindow.ShowDialog();

                        s_logger.LogCommand("Gadget_PDF_Password_Dialog_Open(Edit).", "DialogResult=[{0}]", passwordWindow.DialogResult);

                        if (passwordWindow.DialogResult == true)
                        {
                            //// check password
                            if (string.IsNullOrEmpty(passwordWindow.Password)
                                || string.IsNullOrEmpty(passwordWindow.PasswordConfirm))
                            {
                                Utilities.ShowMessageBox(this, "MG_GDT_0042", new[] { "GDT30555" });
                                continue;
                            }

                            // restriction: 1byte character only
                            if (!isOneByteCharacter(passwordWindow.Password)
                                || !isOneByteCharacter(passwordWindow.PasswordConfirm))
                            {
                                Utilities.ShowMessageBox(this, "MG_GDT_0048", new[] { "GDT30554" });
                                continue;
                            }

                            if (string.Compare(passwordWindow.Password, passwordWindow.PasswordConfirm, StringComparison.Ordinal) != 0)
                            {
                                Utilities.ShowMessageBox(this, "MG_GDT_0042", new[] { "GDT30555" });
                                continue;
                            }

                            // An edit password equal to the open password is rejected with
                            // MG_GDT_0044 and asked for again.
                            if (!string.IsNullOrEmpty(i_pdfSetting.OpenDocumentPassword))
                            {
                                // OP and LOC are same
                                if (i_pdfSetting.OpenDocumentPassword.Equals(passwordWindow.Password, StringComparison.Ordinal))
                                {
                                    Utilities.ShowMessageBox(this, "MG_GDT_0044", new[] { "GDT30555" });
                                    continue;
                                }

                                // over setting
                                i_pdfSetting.EditDocumentPassword = passwordWindow.Password;
                                result = true;
                            }
                            else
                            {
                                // over setting
                                i_pdfSetting.EditDocumentPassword = passwordWindow.Password;
                                result = true;
                            }
                        }
                        else
                        {
                            // close view
                            break;
                        }
                    }
                    finally
                    {
                        if (!CDtSystemCondition.Instance.IsUIEnabled)
                        {
                            CDtSystemCondition.Instance.IsUIEnabled = true;
                        }

                        if (passwordWindow != null)
                        {
                            passwordWindow = null;
                        }
                    }
                }   // while
            }
            return result;
        }

        /// <summary>
        /// True when every character lies in 0x20 to 0x7E, the printable ASCII range including
        /// space. "pass word" passes and "pässword" fails. An empty string also gives true, but the
        /// callers reject empty input first.
        /// </summary>
        private static bool isOneByteCharacter(string i_password)
        {
            try
            {
                System.CharEnumerator enumerator = i_password.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    if (enumerator.Current < 0x20 || 0x7e < enumerator.Current)
                    {
                        return false;
                    }
                }
            }
            catch (InvalidOperationException ex)
            {
                s_logger.LogErrorException(ex);
            }
            return true;
        }

        /// <summary>
        /// Reports a finished conversion and returns whether the queue should go on. It returns
        /// false for an unauthorized-access error and whenever handlePDFError returns false; every
        /// other outcome returns true, even after an error message.
        /// </summary>
        private bool handlePDFCompleted(OutputResult i_result)
        {
            try
            {
                bool result = true;
                s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
                // A missing result shows a generic failure message but still lets the queue go on.
                if (i_result == null)
                {
                    Utilities.ShowMessageBox(this, "MG_GDT_0008", new[] { "GDT30501" });
                    return result;
                }

                if (i_result.InnerException != null)
                {
                    // Exceptions are matched by exact type. An out-of-memory error is reported
                    // only for imaged-PDF conversions; otherwise it falls through to the checks
                    // below.
                    if (i_result.InnerException.GetType().Equals(typeof(UnauthorizedAccessException)))
                    {
                        Utilities.ShowMessageBox(this, "MG_GDT_0037", new[] { "GDT30512" });
                        result = false;
                        return result;
                    }
                    else if (i_result.InnerException.GetType().Equals(typeof(OutOfMemoryException)))
                    {
                        CDtPDFSetting setting = i_result.OutputSettingData as CDtPDFSetting;
                        if (setting != null
                            && setting.IsConvertImagedPdf)
                        {
                            Utilities.ShowMessageBox(this, "MG_GDT_0049", new[] { "GDT30516" });
                            return result;
                        }
                    }
                    else if (i_result.InnerException.GetType().Equals(typeof(PathTooLongException)))
                    {
                        Utilities.ShowMessageBox(this, "MG_GDT_0052", new[] { "GDT30517" });
                        return result;
                    }
                    else if (i_result.InnerException.GetType().Equals(typeof(CDtDuplicateFileException)))
                    {
                        Utilities.ShowMessageBox(this, "MG_GDT_0008", new[] { "GDT30518" });
                        return result;
                    }
                    else if (i_result.InnerException.GetType().Equals(typeof(CDtOverSPdfLimitPageSizeException)))
                    {
                        Utilities.ShowMessageBox(this, "MG_GDT_0066", new[] { "GDT30519" });
                        return result;
                    }
                    else if (i_result.InnerException.GetType().Equals(typeof(CDtPdfAException)))
                    {
                        // For a PDF/A failure the result data is passed as the message argument.
                        Utilities.ShowMessageBox(this, "MG_GDT_0068", new[] { (string)i_result.ResultData });
                        return result;
                    }
                }

                // These notices only inform the user and do not mark the conversion as failed.
                if (i_result.IsRemovedPdfReaderExtension)
                {
                    Utilities.ShowMessageBox(this, "MG_GDT_0053", null);
                }

                if (i_result.IsRemovedCompliantWithPdfA)
                {
                    Utilities.ShowMessageBox(this, "MG_GDT_0067", null);
                }

                Collection<CDtImportFile> resultList = i_result.ResultData as Collection<CDtImportFile>;
                if (i_result.IsSuccess) // success
                {
                    if (resultList != null
                        && resultList.Count > 0)
                    {
                        // Per-file results made up only of page-range, page-size or page-count
                        // issues count as success, after checkConvertError has shown their
                        // messages.
                        if (!this.checkConvertError(resultList))
                        {
                            s_logger.LogComment(65535u, "Success PDF Convertion");
                            showCompletedDocumentConvert(OutputType.PDF);
                            return result;
                        }

                        // detected errors
                        result = this.handlePDFError(resultList);

                        // Delete Output-file
                        if (File.Exists(i_result.OutputFilePath))
                        {
                            // An output file left by a failed conversion is deleted; delete
                            // failures are only logged.
                            try
                            {
                                s_logger.LogWarning("Delete an incomplete pdf file = [{0}]", i_result.OutputFilePath);
                                File.Delete(i_result.OutputFilePath);
                            }
                            catch (IOException ex)
                            {
                                s_logger.LogErrorException(ex);
                            }
                            catch (NotSupportedException ex)
                            {
                                s_logger.LogErrorException(ex);
                            }
                            catch (UnauthorizedAccessException ex)
                            {
                                s_logger.LogErrorException(ex);
                            }
                        }

                        return result;
                    }
                    else
                    {
                        // A successful result with no per-file list is shown as a completed
                        // conversion.
                        s_logger.LogComment(65535u, "Success PDF Convertion");
                        showCompletedDocumentConvert(OutputType.PDF);
                    }
                }
                else
                {
                    // conver error
                    result = this.handlePDFError(resultList);
                }

                return result;
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Returns true if any file has a result other than the three page-related ones: invalid
        /// page number, page size limit or full page. Otherwise it shows each page message at most
        /// once and returns false. Example: two page-size errors and one full-page error give two
        /// messages, not three.
        /// </summary>
        private bool checkConvertError(Collection<CDtImportFile> i_errorList)
        {
            bool result = false;
            try
            {
                s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                foreach (CDtImportFile file in i_errorList)
                {
                    if (file.Result != DtImportResult.SPdfInvalidPageNumber
                        && file.Result != DtImportResult.SPdfLimitPageSizeError
                        && file.Result != DtImportResult.OverFullPage)
                    {
                        result = true;
                        return result;
                    }
                }

                // These flags keep each page-related message to a single showing per call.
                bool promptPageRangeError = false;
                bool promptPdfLimitPageSize = false;
                bool promptPdfMaxPageCount = false;
                foreach (CDtImportFile file in i_errorList)
                {
                    //// SPdfInvalidPageNumber (preview page out of range)
                    if (file.Result == DtImportResult.SPdfInvalidPageNumber
                        && !promptPageRangeError)
                    {
                        Utilities.ShowMessageBox(this, "MG_GDT_0031", null);
                        promptPageRangeError = true;
                    }
                    else if (file.Result == DtImportResult.SPdfLimitPageSizeError
                        && !promptPdfLimitPageSize)
                    {
                        Utilities.ShowMessageBox(
                            this, "MG_GDT_0032", new[] { "GDT30502" });
                        promptPdfLimitPageSize = true;
                    }
                    else if (file.Result == DtImportResult.OverFullPage
                        && !promptPdfMaxPageCount)
                    {
                        Utilities.ShowMessageBox(
                            this, "MG_GDT_0033", new[] { "GDT30503" });
                        promptPdfMaxPageCount = true;
                    }
                }
                result = false;
                return result;
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "result=[{0}]", result.ToString());
            }
        }

        /// <summary>
        /// Shows one message for a failed conversion, chosen from the first file whose result is
        /// not page-related. A cancel anywhere ends silently. It returns false only for a soft-lock
        /// file or an already opened document, which stops the queue.
        /// </summary>
        private bool handlePDFError(Collection<CDtImportFile> i_errorList)
        {
            try
            {
                bool result = true;
                s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                if (i_errorList == null
                    || i_errorList.Count == 0)
                {
                    s_logger.LogError("i_errorList is null or 0");
                    Utilities.ShowMessageBox(this, "MG_GDT_0008", new[] { "GDT30501" });
                    return result;
                }

                // Index of the first file with a result other than the three page-related ones; -1
                // means none was found.
                int firstWarningFileIndex = -1;   // -1 = Not Detected.
                bool isCancel = false;

                for (int i = 0; i < i_errorList.Count; i++)
                {
                    CDtImportFile errorFile = i_errorList[i];

                    s_logger.LogError("ErrorInputFIle=[{0}]", errorFile != null ? errorFile.ToString() : "null");

                    // Any cancelled file makes the whole batch count as cancelled, with no error
                    // message.
                    if (errorFile.Result == DtImportResult.CANCELED)
                    {
                        isCancel = true;
                    }

                    // detect first warning
                    if (firstWarningFileIndex < 0
                        && errorFile.Result != DtImportResult.SPdfInvalidPageNumber
                        && errorFile.Result != DtImportResult.SPdfLimitPageSizeError
                        && errorFile.Result != DtImportResult.OverFullPage)
                    {
                        firstWarningFileIndex = i;
                    }
                }

                if (isCancel)
                {
                    s_logger.LogComment(65535u, "PDF convertion is cancelled.");
                    return result;
                }

                // When every file had only page-related issues, a generic failure message is
                // shown.
                if (firstWarningFileIndex < 0)
                {
                    Utilities.ShowMessageBox(this, "MG_GDT_0008", new[] { "GDT30501" });
                    return result;
                }

                DtImportResult firstResult = i_errorList[firstWarningFileIndex].Result;
                s_logger.LogComment(65535u, "i_errorList[{0}].Result=[{1}]", firstWarningFileIndex.ToString(CultureInfo.InvariantCulture), firstResult.ToString());
                // Each result maps to its own message and id; unlisted results show MG_GDT_0008
                // with GDT30510.
                if (firstResult == DtImportResult.ArgumentError)
                {
                    Utilities.ShowMessageBox(this, "MG_GDT_0011", new[] { "GDT30504" });
                }
                else if (firstResult == DtImportResult.WriteError)
                {
                    Utilities.ShowMessageBox(this, "MG_GDT_0011", new[] { "GDT30505" });
                }
                else if (firstResult == DtImportResult.ExistSoftLockFile)
                {
                    Utilities.ShowMessageBox(this, "MG_GDT_0009", new[] { "GDT30506" });
                    result = false;
                }
                else if (firstResult == DtImportResult.FailureAlreadyOpenedDocFile)
                {
                    Utilities.ShowMessageBox(this, "MG_GDT_0010", new[] { "GDT30507" });
                    result = false;
                }
                else if (firstResult == DtImportResult.ERROR_OPENED_BYPASSWARDORDERPINTING)
                {
                    Utilities.ShowMessageBox(this, "MG_GDT_0012", new[] { "GDT30508" });
                }
                else if (firstResult == DtImportResult.NotSupportFileError)
                {
                    Utilities.ShowMessageBox(this, "MG_GDT_0008", new[] { "GDT30509" });
                }
                else if (firstResult == DtImportResult.FailureToGetApplicationExPath)
                {
                    Utilities.ShowMessageBox(this, "MG_GDT_0008", new[] { "GDT30511" });
                }
                else if (firstResult == DtImportResult.ConvertFileError)
                {
                    Utilities.ShowMessageBox(this, "MG_GDT_0008", new[] { "GDT30512" });
                }
                else if (firstResult == DtImportResult.WarningUnSupportSecurityPdf)
                {
                    Utilities.ShowMessageBox(this, "MG_GDT_0051", new[] { "GDT30513" });
                }
                else if (firstResult == DtImportResult.ERROR_INVALID_FORMAT)
                {
                    Utilities.ShowMessageBox(this, "MG_GDT_0008", new[] { "GDT30514" });
                }
                else if (firstResult == DtImportResult.FailIwedImageConvert)
                {
                    Utilities.ShowMessageBox(this, "MG_GDT_0008", new[] { "GDT30515" });
                }
                else if (firstResult == DtImportResult.FailurePathTooLong)
                {
                    Utilities.ShowMessageBox(this, "MG_GDT_0052", new[] { "GDT30517" });
                }
                else
                {
                    Utilities.ShowMessageBox(this, "MG_GDT_0008", new[] { "GDT30510" });
                }

                return result;
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }
        
        /// <summary>
        /// Picks the notice text for a print job: cancelled, error, unknown, or done for both
        /// normal and transfer ends. Any other state shows nothing.
        /// </summary>
        private void notifyPrintCompletion(CDtPrintJobInfo i_jobInfo)
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
                if (i_jobInfo != null)
                {
                    if (i_jobInfo.JobCompleteState == DtJobCompleteState.CancelEnd)
                    {
                        string message = (string)Application.Current.FindResource("GL_GDT_0004_0004");
                        this.notifyJob(message, i_jobInfo);
                    }
                    else if (i_jobInfo.JobCompleteState == DtJobCompleteState.ErrorEnd)
                    {
                        string message = (string)Application.Current.FindResource("GL_GDT_0004_0003");
                        this.notifyJob(message, i_jobInfo);
                    }
                    else if (i_jobInfo.JobCompleteState == DtJobCompleteState.Unkown)
                    {
                        string message = (string)Application.Current.FindResource("GL_GDT_0004_0001");
                        this.notifyJob(message, i_jobInfo);
                    }
                    else if (i_jobInfo.JobCompleteState == DtJobCompleteState.NormalEnd
                             || i_jobInfo.JobCompleteState == DtJobCompleteState.TransferEnd)
                    {
                        // A transfer end gets the same message as a normal end.
                        string message = (string)Application.Current.FindResource("GL_GDT_0004_0002");
                        this.notifyJob(message, i_jobInfo);
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Picks the notice text for a fax job. A held job gets only the held message; otherwise
        /// the message follows the completion state, and any state not listed shows nothing.
        /// </summary>
        private void notifyFaxSendCompletion(CDtJobInfoBase i_jobInfo)
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
                if (i_jobInfo != null)
                {
                    if (i_jobInfo.IsHeld)
                    {
                        string message = (string)Application.Current.FindResource("GL_GDT_0004_0021");
                        notifyJob(message, i_jobInfo);
                        return;
                    }

                    if (i_jobInfo.JobCompleteState == DtJobCompleteState.CancelEnd)
                    {
                        string message = (string)Application.Current.FindResource("GL_GDT_0004_0019");
                        this.notifyJob(message, i_jobInfo);
                    }
                    else if (i_jobInfo.JobCompleteState == DtJobCompleteState.ErrorEnd)
                    {
                        string message = (string)Application.Current.FindResource("GL_GDT_0004_0018");
                        this.notifyJob(message, i_jobInfo);
                    }
                    else if (i_jobInfo.JobCompleteState == DtJobCompleteState.Unkown)
                    {
                        string message = (string)Application.Current.FindResource("GL_GDT_0004_0016");
                        this.notifyJob(message, i_jobInfo);
                    }
                    
                    // A normal end and a transfer end both count as sent.
                    if (i_jobInfo.JobCompleteState == DtJobCompleteState.NormalEnd
                        || i_jobInfo.JobCompleteState == DtJobCompleteState.TransferEnd)
                    {
                        string message = (string)Application.Current.FindResource("GL_GDT_0004_0017");
                        this.notifyJob(message, i_jobInfo);
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Adds the job-complete control to the panel if needed and shows the message with the job
        /// name, without sound.
        /// </summary>
        private void notifyJob(string i_message, CDtJobInfoBase i_jobInfo)
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "Gadget=[{0}]  JobInfo=[{1}]  Message=[{2}]", m_gadgetObj, i_jobInfo.ToString(), i_message);

                if (!this.stackPanelNotification.Children.Contains(this.m_notificationControlJobComplete))
                {
                    this.stackPanelNotification.Children.Add(this.m_notificationControlJobComplete);
                }

                m_notificationControlJobComplete.Show(i_message, i_jobInfo.JobName, null, false, null);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Publishes which output type is converting so the gadget can show it;
        /// documentConvertWorkerCompleted resets it to None.
        /// </summary>
        private void showDocumentConverting(OutputType i_type)
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
                m_gadgetObj.ConvertingDocumentType = i_type;
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Shows the conversion-complete toast; types other than PDF and PDFEx get a null message.
        /// </summary>
        private void showCompletedDocumentConvert(OutputType i_type)
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
                if (!this.stackPanelNotification.Children.Contains(this.m_notificationControlDocumentConvert))
                {
                    this.stackPanelNotification.Children.Add(this.m_notificationControlDocumentConvert);
                }

                string notificationMessage = null;
                if (i_type == OutputType.PDF
                    || i_type == OutputType.PDFEx)
                {
                    notificationMessage = (string)Application.Current.FindResource("GL_GDT_0016_0002");
                }
                
                m_notificationControlDocumentConvert.Show(notificationMessage, null, null, false, null);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Opens Explorer with the finished file selected, if the file still exists. Failures to
        /// start Explorer are only logged.
        /// </summary>
        private static void openFolder(string i_filePath)
        {
            try
            {
                s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "i_filePath=[{0}]", i_filePath);

                if (File.Exists(i_filePath))
                {
                    string validateOutputPath = validateOpenPath(i_filePath);
                    // Explorer's /select option takes the path after the comma; validateOpenPath
                    // quotes any '=' and ',' in it first.
                    string arguments = "/select, " + validateOutputPath;
                    System.Diagnostics.Process.Start("EXPLORER.EXE", arguments);
                }
                else
                {
                    s_logger.LogWarning("File is not found.");
                }
            }
            catch (InvalidOperationException ex)
            {
                s_logger.LogErrorException(ex);
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                s_logger.LogErrorException(ex);
            }
            catch (FileNotFoundException ex)
            {
                s_logger.LogErrorException(ex);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Wraps each run of '=' or ',' characters in double quotes so Explorer reads the /select
        /// argument as one path. Paths without those characters, and null or empty paths, come back
        /// unchanged.
        /// </summary>
        private static string validateOpenPath(string i_path)
        {
            if (string.IsNullOrEmpty(i_path))
            {
                return i_path;
            }

            char EQUAL_MARK = '=';
            char COMMA = ',';
            char QUOT = '"';

            // need to edit
            if (i_path.IndexOf(EQUAL_MARK) >= 0 
                || i_path.IndexOf(COMMA) >= 0)
            {
                // Each special character adds at most two quotes, so three times the input length
                // is always enough room.
                int maxLength = i_path.Length * 3;

                char[] inputChars = i_path.ToCharArray();
                char[] convertResultChars = new char[maxLength];

                int position = 0;
                bool isInQuotation = false;

                // Trace for C:\a,b.pdf: 'C', ':', '\' and 'a' are copied; ',' opens a quote and is
                // copied; 'b' closes the quote first. Result: C:\a","b.pdf. A run such as "=="
                // gets a single pair of quotes.
                foreach (var inputChar in inputChars)
                {
                    if (inputChar.Equals(EQUAL_MARK)
                        || inputChar.Equals(COMMA))
                    {
                        if (isInQuotation == false)
                        {
                            // no quoted -> quo & char
                            isInQuotation = true;
                            convertResultChars[position++] = QUOT;
                        }

                        convertResultChars[position++] = inputChar;
                    }
                    else
                    {
                        if (isInQuotation)
                        {
                            isInQuotation = false;

                            // quoted -> char & quo
                            convertResultChars[position++] = QUOT;
                        }
                        convertResultChars[position++] = inputChar;
                    }
                }

                // A path ending in '=' or ',' still gets its closing quote.
                if (isInQuotation)
                {
                    convertResultChars[position++] = QUOT;
                }

                // to string
                string result = new string(convertResultChars, 0, position);
                s_logger.LogComment(65535u, "Return Path=[{0}] at {1}", result, MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
                return result;
            }
            else
            {
                s_logger.LogComment(65535u, "Return Path=[{0}] at {1}", i_path, MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
                return i_path;
            }
        }

        /// <summary>
        /// Shows the first-run notice with its text and guide link, but only while the gadget's
        /// OnInitialNotification flag is set.
        /// </summary>
        public void ShowInitialNotification()
        {
            if (m_gadgetObj.OnInitialNotification)
            {
                try
                {
                    s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
                    if (!this.stackPanelNotification.Children.Contains(this.m_notificationControlIntro))
                    {
                        this.stackPanelNotification.Children.Add(this.m_notificationControlIntro);
                    }
                    m_notificationControlIntro.Show(Application.Current.FindResource("GL_GDT_0025_0001") as string, null, Application.Current.FindResource("GL_GDT_0025_0002") as string, false, null);
                }
                finally
                {
                    s_logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
                }
            }
        }

        /// <summary>
        /// Hides the first-run notice and clears OnInitialNotification, so later calls and
        /// ShowInitialNotification do nothing. Most user actions call this before doing their own
        /// work.
        /// </summary>
        public void CloseInitialNotification()
        {
            if (m_gadgetObj.OnInitialNotification)
            {
                m_notificationControlIntro.Close();
                s_logger.LogComment(65535u, "OnInitialNotification -> false :[{0}]", m_gadgetObj.GadgetName);
                m_gadgetObj.OnInitialNotification = false;
            }
        }

        /// <summary>
        /// The ClosedEvent.
        /// </summary>
        public event EventHandler ClosedEvent;

        /// <summary>
        /// The EscapeOutputProcessEvent.
        /// </summary>
        public event EventHandler EscapeOutputProcessEvent;
    }
}
