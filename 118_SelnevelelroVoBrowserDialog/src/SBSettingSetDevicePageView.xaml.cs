/*
 * Builds the page where a send button's target device is chosen, either from a list of installed
 * printers or by typing an address, and writes the choice into the shared
 * CDtSBSettingSendButtonData. The constructor starts a BackgroundWorker. Its DoWork collects the
 * addresses already used by input buttons in the send-button XML, then, in its finally block,
 * builds the candidate printer list with those addresses left out. When that worker completes, the
 * candidates are checked one at a time by a service worker. Each completion marks its candidate
 * confirmed, shows it in the list view on success and starts the next check, so the chain ends
 * when no unconfirmed candidate is left. The option radio buttons, the address text box and the
 * list selection all write to SendButtonData directly, and Dispose cancels and releases the
 * address worker.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Drawing.Printing;

using System.Net;
using System.Net.Sockets;

using System.Xml;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Browser.Resource;


namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// Set Device Page Class.
    /// </summary>
    ///
	public sealed partial class CDtSBSettingSetDevicePageView : UserControl,IDisposable
    {		
		/// <summary>
		/// Candidates that passed the custom menu check; this is the collection bound to
		/// m_deviceListView, and hasCustomMenuRunWorkerCompletedHandler adds to it one item at a
		/// time.
		/// </summary>
		private ObservableCollection<CDtSBSettingContentData> m_deviceList = null;

        /// <summary>
        /// Every printer candidate found by initializeDeviceList, unique by address; each entry is
        /// checked in turn, and its IsConfirmed flag records that its check has finished, whatever
        /// the result.
        /// </summary>
        private IList<CDtSBSettingContentData> m_allDeviceList = null;

        private int m_selectedIndex;
        /// <summary>
        /// Name of the selected device, kept so DeviceListSelectedIndex can find the same device
        /// again by name after more items are added to m_deviceList.
        /// </summary>
        private string m_selectedIndexDeviceName = String.Empty;
        /// <summary>
        /// Addresses, as strings, already used by input buttons in the send-button document; the
        /// worker builds this list and initializeDeviceList reads it to skip those printers.
        /// </summary>
        private IList<string> m_registeredAddressList = null;
        /// <summary>
        /// Runs registeredAddressListGetDoWorkHandler off the UI thread; it supports cancellation
        /// so Dispose can stop it.
        /// </summary>
        private BackgroundWorker m_registeredAddressListGetWorker;


        /// <summary>
        /// Latest collections handed out by SelectDeviceList and InputDeviceIp; each read of those
        /// getters replaces them.
        /// </summary>
        private ReadOnlyCollection<CDtSBSettingContentData> m_selectDeviceList = null;

        private ReadOnlyCollection<CDtSBSettingContentData> m_inputDeviceIp = null;

        /// <summary>
        /// Send-button XML read by the worker; stays null when no logic view model is passed to the
        /// constructor.
        /// </summary>
        private XmlDocument m_sendButtonDocument = null;

		/// <summary>
		/// Value given to the list option's content data; the direct-address option in
		/// InputDeviceIp is built with "1".
		/// </summary>
		private const string SELECT_DEVICELIST = "0";
        private CDtSBSettingSendButtonData m_sendButtonData;


        /// <summary>
        /// The constructor processes.
        /// </summary>
        /// <param name="i_sendButtonData">The Send to Button data</param>
        /// <param name="i_logicViewModel">The view model of logic layer</param>
		public CDtSBSettingSetDevicePageView(CDtSBSettingSendButtonData i_sendButtonData,CDtLogicViewModel i_logicViewModel)
		{
		 	String l_methodName = MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name;
            try
            {
                CDtDefines.Logger.LogFunctionStart(l_methodName);

                // The shared dictionary is merged before InitializeComponent, so its resources are
                // already present when the markup is loaded.
                Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedDictionary);
                this.InitializeComponent();
				
				// The page image is optional: when the file is missing from the image folder, the
				// image control is left as the markup defines it.
				if( File.Exists(
					CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH +
	                CDtSBSettingConstants.SET_DEVICE_PAGE_IMAGE_NAME ) )
	            {
	                CDtBrowserImageUtility.CreateDirectImage(
	                    m_setDevicePageImage,
	                    CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH +
	                    CDtSBSettingConstants.SET_DEVICE_PAGE_IMAGE_NAME
	                );
	            }

                // Stored before the option collections are built, because their getters read
                // SendButtonData.DeviceType to decide which option starts selected.
                m_sendButtonData = i_sendButtonData;

                // Each getter read builds a fresh option object with
                // OnOptionPropertyChangedHandler attached, and that object is placed into its
                // items control here.
                this.SelectDeviceListItems.Items.Add(SelectDeviceList);
                this.InputDeviceIpItems.Items.Add(InputDeviceIp);

                if( i_logicViewModel != null )
                {
                    // The as cast yields null when the manager's document is not an XmlDocument.
                    m_sendButtonDocument = 
                    i_logicViewModel.InputBarManager.SendButtonDocument as XmlDocument;
                }
                // The worker is started last, after the document is captured, because DoWork reads
                // m_sendButtonDocument.
                m_registeredAddressListGetWorker = new BackgroundWorker();
                m_registeredAddressListGetWorker.WorkerSupportsCancellation = true;
                m_registeredAddressListGetWorker.DoWork += new DoWorkEventHandler(registeredAddressListGetDoWorkHandler);
                m_registeredAddressListGetWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(registeredAddressListGetRunWorkerCompletedHandler);
                m_registeredAddressListGetWorker.RunWorkerAsync();
			}
			catch(IOException e)
			{
                // An IOException from the steps above is logged and not rethrown; any setup after
                // the step that threw, including the worker start, is skipped.
                CDtDefines.Logger.LogErrorException(e);
			}
			finally
			{
                CDtDefines.Logger.LogFunctionEnd(l_methodName);
			}
   		}
        /// <summary>
        /// The Send to Button data
        /// </summary>
        public CDtSBSettingSendButtonData SendButtonData
        {
            get { return m_sendButtonData; }
        }
        /// <summary>
        /// Creates and returns the device list selection option.
        /// </summary>
        public ReadOnlyCollection<CDtSBSettingContentData> SelectDeviceList
		{
			get
			{
                // Every read rebuilds the option list from scratch, so two reads give two distinct
                // option objects, each with its own handler subscription.
                m_selectDeviceList = null;
                List<CDtSBSettingContentData> l_selectDeviceList =
				new List<CDtSBSettingContentData>();
				
				l_selectDeviceList.Add(new CDtSBSettingContentData(SELECT_DEVICELIST));				
				
                foreach (CDtSBSettingContentData l_device in l_selectDeviceList)
                {
                    l_device.PropertyChanged += new PropertyChangedEventHandler(OnOptionPropertyChangedHandler);

                    // Marks this option checked when the stored device type equals the option's
                    // input value, so a reopened page shows the saved choice.
                    if (SendButtonData.DeviceType == l_device.InputValue())
                    {
                        l_device.IsSelected = true;
                    }
                }
				
				m_selectDeviceList = new ReadOnlyCollection<CDtSBSettingContentData>(l_selectDeviceList);
				
				return m_selectDeviceList;
			}
		}
		
		/// <summary>
        /// Creates and returns the IP address entry option.
        /// </summary>		       
        public ReadOnlyCollection<CDtSBSettingContentData> InputDeviceIp
		{
			get
			{
                // Built the same way as SelectDeviceList, for the single direct-address option
                // created with "1".
                m_inputDeviceIp = null;
                List<CDtSBSettingContentData> l_inputDeviceIp =
				new List<CDtSBSettingContentData>();
				// set inputIp radiobutton
				l_inputDeviceIp.Add(new CDtSBSettingContentData("1"));
				
				// set radiobutton check
                foreach (CDtSBSettingContentData l_device in l_inputDeviceIp)
                {
                    l_device.PropertyChanged += new PropertyChangedEventHandler(OnOptionPropertyChangedHandler);

                    if (SendButtonData.DeviceType == l_device.InputValue())
                    {
                        l_device.IsSelected = true;
                    }
                }
				
				m_inputDeviceIp = new ReadOnlyCollection<CDtSBSettingContentData>(l_inputDeviceIp);
				
				return m_inputDeviceIp;
			}
		}
	
        /// <summary>
        /// Returns the selected device in the list.
        /// </summary>
        public int DeviceListSelectedIndex
        {
            get
            {
                // Looks up the remembered device name in m_deviceList. On a match the index is
                // cached and the device's name and address are copied into SendButtonData, so
                // reading this property also updates the send data. Example: with items A and B
                // and the remembered name B, the result is 1.
                if (m_deviceList != null && m_deviceList.Count > 0)
                {
                    int l_index = 0;
                    foreach (CDtSBSettingContentData l_data in m_deviceList)
                    {
                        if (l_data.ListDeviceName == m_selectedIndexDeviceName)
                        {
                            m_selectedIndex = l_index;
                            SendButtonData.DeviceName = l_data.ListDeviceName;
                            SendButtonData.DeviceIPAddress = l_data.ListDeviceAddress;
                            return m_selectedIndex;
                        }
                        l_index++;
                    }
                    // No match: the remembered name and SendButtonData fall back to the first
                    // item, while the value returned is the index stored earlier, which is 0
                    // unless it was set otherwise.
                    m_selectedIndexDeviceName = m_deviceList[0].ListDeviceName;
                    SendButtonData.DeviceName = m_deviceList[0].ListDeviceName;
                    SendButtonData.DeviceIPAddress = m_deviceList[0].ListDeviceAddress;
                }
                // An empty or null list returns the stored index without touching SendButtonData.
                return m_selectedIndex;
            }
            set
            {
                // The new index is stored and announced before any range check, so a negative
                // value still raises PropertyChanged but leaves the remembered name and
                // SendButtonData unchanged.
                m_selectedIndex = value;
                this.OnPropertyChanged("DeviceListSelectedIndex");

                if (m_selectedIndex < 0)
                {
                    return;
                }
                
                if (m_deviceList.Count < m_selectedIndex)
                {
                    return;
                }

                // Walks the list to the item at the new index and makes it the remembered device;
                // when no item is at that position, nothing else changes.
                int l_index = 0;
                foreach (CDtSBSettingContentData l_data in m_deviceList)
                {
                    if (m_selectedIndex == l_index)
                    {
                        m_selectedIndexDeviceName = l_data.ListDeviceName;
                        SendButtonData.DeviceName = l_data.ListDeviceName;
                        SendButtonData.DeviceIPAddress = l_data.ListDeviceAddress;
                        return;
                    }
                    l_index++;
                }
            }
        }

        /// <summary>
        /// Runs from the worker's finally block, after m_registeredAddressList is built, and fills
        /// only m_allDeviceList; nothing is displayed until an entry passes the check started by
        /// runHasCustomMenuService.
        /// </summary>
        private void initializeDeviceList()
        {
            m_deviceList = new ObservableCollection<CDtSBSettingContentData>();
            m_allDeviceList = new Collection<CDtSBSettingContentData>();
            CDtSBSettingContentData l_createData;

            CDtOutputDeviceManager l_outputDeviceManager = CDtOutputDeviceManager.GetInstance();
            
            // A null result means printer enumeration failed, and the candidate list stays empty.
            String[] l_installedPrinterNames = getPrinterNames();
          
            if( l_installedPrinterNames != null )
            {
                foreach (String printerName in l_installedPrinterNames)
                {
                    // get device address info[PrinterName:Address]
                    String l_deviceAddress = l_outputDeviceManager.GetTargetDeviceAddress(printerName);
                    
                    // unsupported devices and registered devices are skipped.
                    if( string.IsNullOrEmpty(l_deviceAddress) || m_registeredAddressList.Contains(l_deviceAddress) )
                    {
                        // Printers without an address from the output device manager, and printers
                        // whose address is already bound to an input button, never become
                        // candidates.
                        continue;
                    }

                    // device address twice check
                    bool l_same = false;
                    // Linear scan by address, so two printer queues that point at the same address
                    // yield one candidate, named after the first queue found.
                    foreach (CDtSBSettingContentData l_data in m_allDeviceList)
                    {
                        if (l_deviceAddress.Equals(l_data.ListDeviceAddress))
                        {
                            l_same = true;
                            break;
                        }
                    }
                    if (l_same)
                    {
                        continue;
                    }

                    // create list device detail data.
                    l_createData = new CDtSBSettingContentData(null);
                    l_createData.ListDeviceName = printerName;
                    l_createData.ListDeviceAddress = l_deviceAddress;

                    m_allDeviceList.Add(l_createData);
                }
            }
        }

        /// <summary>
        /// Copies the names of the installed printers into a string array; a Win32Exception during
        /// enumeration is logged with its message and error code, and null is returned.
        /// </summary>
        private static String[] getPrinterNames()
        {
            try
            {
                ArrayList l_printerNames = new ArrayList();
                
                foreach (String strPrinter in PrinterSettings.InstalledPrinters)
                {
                    l_printerNames.Add(strPrinter);
                }
                
                return l_printerNames.ToArray(typeof(String)) as String[];
            }
            catch (Win32Exception e)
            {
                CDtDefines.Logger.LogError("Win32Exception:Message = {0}, ErrorCode = {1}",
                    e.Message, e.ErrorCode);
                return null;
            }
        }

        private void runHasCustomMenuService()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                MethodBase.GetCurrentMethod().Name
                );

                // to be performed in sequence
                CDtSBSettingContentData l_nextTarget = null;

                // Picks the first candidate whose check has not finished. Candidates are checked
                // strictly one after another, because the next call happens only from the
                // completion handler.
                foreach (CDtSBSettingContentData l_data in m_allDeviceList)
                {
                    if (l_data.IsConfirmed == false)
                    {
                        l_nextTarget = l_data;
                        break;
                    }
                }

                // no target.
                if (l_nextTarget == null)
                {
                    // Ends the chain once every candidate is confirmed, or when there are no
                    // candidates.
                    return;
                }

                CDtSBSettingHasCustomMenuServiceBusinessWorker l_serviceWorker = 
                getSBSettingHasCustomMenuServiceBusinessWorker();
                l_serviceWorker.RunWorkerCompleted += 
                    new RunWorkerCompletedEventHandler(hasCustomMenuRunWorkerCompletedHandler);
                l_serviceWorker.Target = l_nextTarget;
                // The worker receives the candidate's address and a false flag as an object array,
                // and keeps the candidate in Target so the completion handler knows which entry
                // the result belongs to.
                l_serviceWorker.RunWorkerAsync(new object[]{ l_nextTarget.ListDeviceAddress, false });
                return;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                MethodBase.GetCurrentMethod().Name
                );
            }
        }

        private static CDtSBSettingHasCustomMenuServiceBusinessWorker getSBSettingHasCustomMenuServiceBusinessWorker()
        {
            // A new worker per candidate, so each carries its own Target and completion
            // subscription.
            return new CDtSBSettingHasCustomMenuServiceBusinessWorker();
        }

        private void hasCustomMenuRunWorkerCompletedHandler( object i_sender, RunWorkerCompletedEventArgs i_e )
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                MethodBase.GetCurrentMethod().Name
                );

                CDtSBSettingHasCustomMenuServiceBusinessWorker l_serviceWorker = i_sender as CDtSBSettingHasCustomMenuServiceBusinessWorker;
                CDtResultData l_resultData = i_e.Result as CDtResultData;

                CDtSBSettingContentData l_data = l_serviceWorker.Target as CDtSBSettingContentData;
                // The candidate is marked confirmed whatever the result, so a failed check is not
                // retried and the chain moves on.
                l_data.IsConfirmed = true;

                // device list display.
                if( DtResultType.Success.Equals( l_resultData.Result ) )
                {
                    // Only successful candidates are shown; the first one added becomes the
                    // default selection through the DeviceListSelectedIndex setter.
                    m_deviceList.Add( l_data );
                    this.m_deviceListView.ItemsSource = m_deviceList;

                    // Default select index '0'
                    if (m_deviceList.Count == 1)
                    {
                        this.DeviceListSelectedIndex = 0;
                    }
                }
                // Reading DeviceListSelectedIndex finds the remembered device again by name, so
                // the list view's selection stays on the same device as new items arrive;
                // SendButtonData is refreshed as a side effect.
                this.m_deviceListView.SelectedIndex = this.DeviceListSelectedIndex;

                // if there is a device that has not been confirmed again, check the next device.
                runHasCustomMenuService();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                MethodBase.GetCurrentMethod().Name
                );
            }
        }

        private void onDeviceHandler(Object i_sender, RoutedEventArgs i_e)
        {
            // Acts only while the address text box is hit-test visible; otherwise the event leaves
            // the mode and the send data as they are.
            if (this.m_ipAddrTextBox.IsHitTestVisible)
            {
                this.m_ipAddrTextBox.IsEnabled = false;
                this.m_connectTestButton.IsEnabled = false;
                this.m_deviceListView.IsEnabled = true;
                SendButtonData.DeviceType = CDtSBSettingSendDataConstants.DEVICE_TYPE_LIST;
                // Switching to list mode copies the current list selection at once, so the send
                // data is right even if the user does not click the list again.
                CDtSBSettingContentData l_data = this.m_deviceListView.SelectedItem as CDtSBSettingContentData;
                if (l_data != null)
                {
                    SendButtonData.DeviceName = l_data.ListDeviceName;
                    SendButtonData.DeviceIPAddress = l_data.ListDeviceAddress;
                }
            }
        }

        private void onIpAddressHandler(Object i_sender, EventArgs i_e)
        {
            m_ipAddrTextBox.IsEnabled = true;
            m_connectTestButton.IsEnabled = true;
            this.m_deviceListView.IsEnabled = false;
            // Switching to address mode stores the typed text, trimmed, as SourcePath; for
            // example, " host " is saved as "host".
            SendButtonData.SourcePath = this.m_ipAddrTextBox.Text;
            SendButtonData.DeviceType = CDtSBSettingSendDataConstants.DEVICE_TYPE_IP;
            if( SendButtonData.SourcePath != null )
            {
                SendButtonData.SourcePath = SendButtonData.SourcePath.Trim();
            }
        }

        private void onEditDeviceLostFocusHandler(Object i_sender, RoutedEventArgs i_e)
        {
            // Text is saved on focus loss only in address mode, so text in the box does not
            // overwrite SourcePath while list mode is active.
            if (SendButtonData.DeviceType == CDtSBSettingSendDataConstants.DEVICE_TYPE_IP)
            {
                SendButtonData.SourcePath = this.m_ipAddrTextBox.Text;
                if( SendButtonData.SourcePath != null )
                {
                    SendButtonData.SourcePath = SendButtonData.SourcePath.Trim();
                }
            }
        }

        private void connectTestButtonClickHandler(Object i_sender, RoutedEventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                MethodBase.GetCurrentMethod().Name
                );

                Window l_ownerWindow = Window.GetWindow(this);

                string l_deviceIpAddress = m_ipAddrTextBox.Text.Trim();
                // The trimmed text must be non-empty; otherwise an input error message is shown
                // and no connection test runs.
                if (l_deviceIpAddress == null || (l_deviceIpAddress != null && l_deviceIpAddress.Length == 0))
                {
                    CDtBrowserMessageBoxHelper.ShowMessageBox(l_ownerWindow,
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0010",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("001")));
                    return;
                }

                Window l_window = Window.GetWindow(this);
                // CDtSBSettingCustomMenuButton runs the connection test against the typed address,
                // with the page's window as owner, and its result decides whether the success
                // message follows.
                CDtSBSettingCustomMenuButton l_customMenuButton =
                    new CDtSBSettingCustomMenuButton(l_deviceIpAddress, l_window);

                MessageBoxResult l_resultData = l_customMenuButton.ConnectTestOperate();

                // A success message is shown only when the device reports ready (None).
                if (MessageBoxResult.None == l_resultData)
                {
                    CDtBrowserMessageBoxHelper.ShowMessageBox(l_ownerWindow,
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0011"));
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                MethodBase.GetCurrentMethod().Name
                );
            }
        }

        private void deviceRadioButtonLoadedHandler(Object i_sender, EventArgs i_e)
        {
            // Gives keyboard focus to the radio button as it loads.
            RadioButton l_radioButton = i_sender as RadioButton;
            if (l_radioButton != null)
            {
                l_radioButton.Focus();
            }
        }

        /// <summary>
        /// Occurs when a device type option has been changed.
        /// </summary>
        /// <param name="i_sender">The source of the event</param>
        /// <param name="i_e">The event data</param>
        public void OnOptionPropertyChangedHandler(Object i_sender, PropertyChangedEventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                MethodBase.GetCurrentMethod().Name
                );

                CDtSBSettingContentData l_option = i_sender as CDtSBSettingContentData;
                // Deselection is ignored, and the newly selected option decides the mode. Address
                // mode enables the text box and test button and disables the list; any other value
                // does the reverse.
                if (l_option.IsSelected)
                {
                    SendButtonData.DeviceType = l_option.InputValue();
                    if (SendButtonData.DeviceType.Equals(CDtSBSettingSendDataConstants.DEVICE_TYPE_IP))
                    {
                        m_ipAddrTextBox.IsEnabled = true;
                        m_connectTestButton.IsEnabled = true;
                        m_deviceListView.IsEnabled = false;
                        return;
                    }
                    m_deviceListView.IsEnabled = true;
                    m_ipAddrTextBox.IsEnabled = false;
                    m_connectTestButton.IsEnabled = false;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                MethodBase.GetCurrentMethod().Name
                );
            }
        }

        /// <summary>
        /// The delegate of PropertyChangedEventHandler.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        //----------------------------------------------------------------------
        // processing at change of property value
        //----------------------------------------------------------------------
        private void OnPropertyChanged(string i_propertyName)
        {
            // Raised by the DeviceListSelectedIndex setter; when nobody has subscribed, nothing is
            // raised.
            if( PropertyChanged != null )
            {
                PropertyChanged(this, new PropertyChangedEventArgs(i_propertyName));
            }
        }

        /// <summary>
        /// Occurs when the selected device has been changed.
        /// </summary>
        /// <param name="i_sender">The source of the event</param>
        /// <param name="i_e">The event data</param>
        private void OnDeviceListSelectionChangedHandler(
        Object              i_sender,
        SelectionChangedEventArgs   i_e)
        {
            // Copies the new list selection into SendButtonData; a null selection leaves the
            // previous values.
            CDtSBSettingContentData l_dt = m_deviceListView.SelectedItem as CDtSBSettingContentData;
            if (l_dt != null)
            {
                SendButtonData.DeviceName = l_dt.ListDeviceName;
                SendButtonData.DeviceIPAddress = l_dt.ListDeviceAddress;
            }
        }

        /// <summary>
        /// The processing of dispose when the instance is released. 
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            // Cancellation is only requested, and DoWork sees it at its next element check. The
            // field is then set to null, so a second Dispose does nothing.
            if (disposing && m_registeredAddressListGetWorker != null)
            {
                if (m_registeredAddressListGetWorker.IsBusy)
                {
                    m_registeredAddressListGetWorker.CancelAsync();
                }
                m_registeredAddressListGetWorker.Dispose();
                m_registeredAddressListGetWorker = null;
            }
        }

        private void registeredAddressListGetDoWorkHandler(object sender, DoWorkEventArgs e)
        {
            try
            {
                BackgroundWorker l_worker = sender as BackgroundWorker;
                // A new list is created on every run before the document is read, so it exists
                // even when the document has no root element.
                m_registeredAddressList = new Collection<string>();

                XmlElement l_documentElement = m_sendButtonDocument.DocumentElement;
                if (l_documentElement == null)
                {
                    return;
                }

                foreach (XmlElement l_child in l_documentElement.ChildNodes)
                {
                    // Checked once per child element, so a cancel takes effect between elements,
                    // not during a DNS lookup.
                    if (l_worker.CancellationPending)
                    {
                        return;
                    }

                    // Only input-button elements whose watchStatus differs from the no-watch value
                    // count as registered.
                    if (CDtHotFolderConstants.ELEMENT_INPUTBUTTON.Equals(l_child.Name)
                    && (CDtHotFolderConstants.NONE_WATCH_STATUS.Equals(l_child.GetAttribute("watchStatus")) == false))
                    {
                        string l_ipAddressString = l_child.GetAttribute("deviceIPAddress");
                        if (!string.IsNullOrEmpty(l_ipAddressString))
                        {
                            IPAddress[] l_ipAddresses = null;
                            try
                            {
                                IPAddress l_ipAddress = null;
                                // A literal IP address is used as it is. Any other text is
                                // resolved through DNS, and every address it resolves to is
                                // registered. Resolution errors skip just this element and log a
                                // warning.
                                if (IPAddress.TryParse(l_ipAddressString, out l_ipAddress))
                                {
                                    l_ipAddresses = new IPAddress[] { l_ipAddress };
                                }
                                else
                                {
                                    l_ipAddresses = Dns.GetHostAddresses(l_ipAddressString);
                                    if (l_ipAddresses == null)
                                    {
                                        throw new ArgumentException("No IP Address.");
                                    }
                                }
                            }
                            catch (ArgumentException)
                            {
                                CDtDefines.Logger.LogWarning("Registered deviceIPAddress [{0}] argument error", l_ipAddressString);
                                continue;
                            }
                            catch (SocketException)
                            {
                                CDtDefines.Logger.LogWarning("Registered deviceIPAddress [{0}] not connect.", l_ipAddressString);
                                continue;
                            }

                            foreach (IPAddress l_ipAddress in l_ipAddresses)
                            {
                                // Addresses are stored as strings without duplicates;
                                // initializeDeviceList compares printer addresses against them by
                                // exact string match.
                                if (!m_registeredAddressList.Contains(l_ipAddress.ToString()))
                                {
                                    m_registeredAddressList.Add(l_ipAddress.ToString());
                                }
                            }
                        }
                    }
                }
                return;
            }
            finally
            {
                // The candidate list is built here, on the worker thread, even when the loop
                // returns early or is cancelled; fewer registered addresses are then known, so
                // fewer printers are left out.
                initializeDeviceList();
            }
        }

        private void registeredAddressListGetRunWorkerCompletedHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            // Starts the one-at-a-time custom menu check once the candidate list exists.
            runHasCustomMenuService();
        }
    }
}
