/*
 * Code-behind for a modal picker where the user chooses printers or fax drivers. The constructor
 * fetches the installed drivers, builds a PrinterSelectList view model for the given DriverType
 * seeded with the caller's current selection, sets it as DataContext and picks the window texts by
 * type. Add and Remove buttons forward the view model's AddTarget or RemoveTarget to its add and
 * remove methods, and OK or Cancel set DialogResult and close. When the dialog returns true, the
 * caller reads SelectedPrinterList from the view model and DriverType to know which kind was
 * edited.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Input;

using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.TaskTray.Gadget
{
    /// <summary>
    /// Printer/Fax Select Window
    /// </summary>
    public partial class CDtPrinterFaxSelectWindow
    {
        /// <summary>
        /// Set once in the constructor; decides whether fax or printer resource texts are shown.
        /// </summary>
        private DriverType m_type;

        #region PUBLIC PROPERTIES

        /// <summary>
        /// Select Printer or fax list.
        /// </summary>
        public ObservableCollection<CDtPrinterData> SelectedPrinterList
        {
            get
            {
                // Reads through DataContext, so it works only while DataContext is the
                // PrinterSelectList set in the constructor; any other value makes the cast null
                // and the access throws.
                return (this.DataContext as PrinterSelectList).SelectedPrinterList;
            }
        }

        /// <summary>
        /// the driver is a printer or fax.
        /// </summary>
        public DriverType DriverType
        {
            get
            {
                // Exposes the type passed to the constructor, unchanged.
                return m_type;
            }
        }

        #endregion

        /// <summary>
        /// Module Id
        /// </summary>
        private const string s_moduleId = "GDT";

        /// <summary>
        /// Logger
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger(s_moduleId);

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="i_type">driver type (printer or fax).</param>
        /// <param name="i_selectedPrinterList">the list of user select printer.</param>
        public CDtPrinterFaxSelectWindow(DriverType i_type, ObservableCollection<CDtPrinterData> i_selectedPrinterList)
        {
            // Start and end of construction are logged with the declaring type and method names
            // taken from reflection.
            s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

            // Must run before the named controls below are touched, because it creates them.
            InitializeComponent();

            // Fetched before the view model exists, then passed to SetPrinterList together with
            // the caller's selection.
            IList<CDtPrinterDataSet> installedPrintersList = CDtPrinterUtility.GetInstalledPrinterList();

            PrinterSelectList driverList = new PrinterSelectList(i_type);

            m_type = i_type;

            // Any type other than Fax gets the printer texts.
            if (m_type == DriverType.Fax)
            {
                // FindResource throws for a missing key, so every resource named in both branches
                // must exist.
                this.Title = System.Windows.Application.Current.FindResource("GL_GDT_0012_0010") as string;
                this.textBlockDescription.Text = System.Windows.Application.Current.FindResource("GL_GDT_0012_0011") as string;
                this.labelPrinter.Content = System.Windows.Application.Current.FindResource("GL_GDT_0012_0004") as string;
                this.labelGroup.Content = System.Windows.Application.Current.FindResource("GL_GDT_0012_0012") as string;
            }
            else
            {
                this.Title = System.Windows.Application.Current.FindResource("GL_GDT_0012_0001") as string;
                this.textBlockDescription.Text = System.Windows.Application.Current.FindResource("GL_GDT_0012_0002") as string;
                this.labelPrinter.Content = System.Windows.Application.Current.FindResource("GL_GDT_0012_0003") as string;
                this.labelGroup.Content = System.Windows.Application.Current.FindResource("GL_GDT_0012_0007") as string;
            }

            // Filled before it becomes DataContext, so bindings first evaluate against populated
            // lists.
            driverList.SetPrinterList(installedPrintersList, i_selectedPrinterList);
            this.DataContext = driverList;

            // Preselects the first entry when the list has items; with an empty list nothing is
            // selected.
            if (null != listBoxPrinterList && null != listBoxPrinterList.Items && 0 < listBoxPrinterList.Items.Count)
            {
                listBoxPrinterList.SelectedIndex = 0;
            }
            
            s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Add Click event.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Parameter.</param>
        private void buttonAddClickedEventHandler(object sender, System.Windows.RoutedEventArgs e)
        {
            // Does nothing when the DataContext is not a PrinterSelectList or no AddTarget is
            // chosen.
            PrinterSelectList vm = this.DataContext as PrinterSelectList;
            if (null != vm && null != vm.AddTarget)
            {
                vm.AddPrinterItem(vm.AddTarget);
            }
        }

        /// <summary>
        /// Remove Click event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Parameter.</param>
        private void buttonRemoveClickedEventHandler(object sender, System.Windows.RoutedEventArgs e)
        {
            // Same guard as for adding: a missing view model or RemoveTarget makes the click do
            // nothing.
            PrinterSelectList vm = this.DataContext as PrinterSelectList;
            if (null != vm && null != vm.RemoveTarget)
            {
                vm.RemovePrinterItem(vm.RemoveTarget);
            }
        }

        /// <summary>
        /// OK Click
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Parameter.</param>
        private void buttonOKClickedEventHandler(object sender, System.Windows.RoutedEventArgs e)
        {
            s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

            // The caller sees this as the return value of ShowDialog and then reads the selection.
            this.DialogResult = true;
            this.Close();

            s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Cancel Click
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Parameter.</param>
        private void buttonCancelClickEventHandler(object sender, System.Windows.RoutedEventArgs e)
        {
            s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

            // A false result tells the caller to leave its selection as it was.
            this.DialogResult = false;
            this.Close();

            s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Printer/Facsimile list group access-key.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Parameter.</param>
        private void labelListBoxPrinterListAccessKeyPressedEventHandler(object sender, AccessKeyPressedEventArgs e)
        {
            // e.Target is the element the label's access key points to; anything other than a
            // ListBox is ignored.
            var listBox = e.Target as ListBox;

            if (listBox == null)
            {
                return;
            }

            // Forces a layout pass so item containers exist before one is requested; if generation
            // is still unfinished, focus is left as it is.
            listBox.UpdateLayout();

            if (listBox.ItemContainerGenerator.Status != System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
            {
                return;
            }

            if (listBox.Items.Count == 0)
            {
                return;
            }

            // With nothing selected there is no container to focus, so the first item is selected.
            if (listBox.SelectedItem == null)
            {
                listBox.SelectedIndex = 0;
            }

            var container = listBox.ItemContainerGenerator.ContainerFromItem(listBox.SelectedItem) as ListBoxItem;

            if (container != null)
            {
                // Focusing the item container rather than the ListBox places keyboard focus on the
                // selected row itself.
                container.Focus();
            }
        }
    }
}
