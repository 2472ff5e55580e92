/*
 * Runs a dialog in which the user moves stamps from a list of selectable stamps into a list of
 * chosen stamps and sees the chosen stamps drawn over a paper grid. CDtSelectStampData holds both
 * lists and the preview values (grid image, stamp image, scale, left and top offsets) and raises
 * PropertyChanged on each real change so bound controls refresh. The dialog constructor builds
 * that data, loads the XAML and fills both lists through the facade agent from the dialog utility;
 * loadedEventHandler then selects the first items and draws the first preview. The selection
 * handlers switch the Add and Delete buttons on and off, and Add and Delete change the chosen list
 * and redraw the preview through updateStampPreview, which also runs when the preview border is
 * resized. OK and Cancel only set DialogResult, and the chosen list stays in SettingsData after
 * the window closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Selnevel.elroVo.DocumentModel.Common;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;
using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler;


namespace Selnevel.elroVo.Editor.Binder.Editor.Dialog.Stamp
{

	/// <summary>
	/// This class contains data of Select Stamp Dialog
	/// </summary>
	public class CDtSelectStampData : INotifyPropertyChanged
	{
        #region Declaration of Fields
        /// <summary>
        /// Name of PreviewImage
        /// </summary>
        public static readonly string PROPERTY_NAME_PREVIEW_IMAGE = "PreviewImage";
        /// <summary>
        /// Name of Preview Stamp Image
        /// </summary>
        public static readonly string PROPERTY_NAME_PREVIEW_STAMP_IMAGE = "PreviewStampImage";
        /// <summary>
        /// Name of Image Scale Value
        /// </summary>
        public static readonly string PROPERTY_NAME_IMAGE_SCALE_VALUE = "ImageScaleValue";
        /// <summary>
        /// Name of Stamp Left Value
        /// </summary>
        public static readonly string PROPERTY_NAME_STAMPLEFT_VALUE = "StampLeftValue";
        /// <summary>
        /// Name of Stamp Top Value
        /// </summary>
        public static readonly string PROPERTY_NAME_STAMPTOP_VALUE = "StampTopValue";
        /// <summary>
        /// Preview Image Source
        /// </summary>
        private ImageSource _previewImage;
        /// <summary>
        /// Preview StampImage Source
        /// </summary>
        private ImageSource _previewStampImage = null;
        /// <summary>
        /// Scale value of the preview image 
        /// </summary>
        private double _imageScaleValue = 0;
        /// <summary>
        /// Stamp left margin dimension
        /// </summary>
        private int _stampLeftValue = 0;
        /// <summary>
        /// Stamp top margin dimension
        /// </summary>
        private int _stampTopValue = 0;
        #endregion Declaration of Fields

        #region Declaration of Events
        /// <summary>
        /// Event for property changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion Declaration of Events

        #region Properties

        /// <summary>
        /// List of stamps
        /// </summary>
        public CDtSelectableControlData<CDtStampItemData> StampList
        {
            // The shown code assigns this only in the constructor, to the list bound under the
            // selectable-list key; later code only adds to its Items, and the property itself
            // raises no change notification.
            get;
            set;
        }

        /// <summary>
        /// List of stamps to select
        /// </summary>
        public CDtSelectableControlData<CDtStampItemData> SelectStampList
        {
            // Holds the chosen stamps: filled with the library's selected stamps whose state is
            // Valid, then changed by the Add and Delete handlers, and read by updateStampPreview
            // to build the preview.
            get;
            set;
        }
        
        /// <summary>
        /// PreviewImage Source
        /// </summary>
        public ImageSource PreviewImage
        {
            get
            {
                return _previewImage;
            }
            set
            {
                // object.Equals compares references unless the image type overrides Equals, so
                // assigning the same instance again raises no notification.
                if (!object.Equals(_previewImage, value))
                {
                    _previewImage = value;
                    // The string passed must match the property name exactly, or WPF bindings on
                    // PreviewImage will not refresh.
                    OnPropertyChanged(PROPERTY_NAME_PREVIEW_IMAGE);
                }
            }
        }

        /// <summary>
        /// PreviewStampImage Source
        /// </summary>
        public ImageSource PreviewStampImage
        {
            get
            {
                return _previewStampImage;
            }
            set
            {
                if (!object.Equals(_previewStampImage, value))
                {
                    _previewStampImage = value;
                    OnPropertyChanged(PROPERTY_NAME_PREVIEW_STAMP_IMAGE);
                }
            }
        }

        /// <summary>
        /// Scale value of the preview image 
        /// </summary>
        public double ImageScaleValue
        {
            get
            {
                return _imageScaleValue;
            }
            set
            {
                // Both doubles are boxed and compared with Double.Equals, which treats NaN as
                // equal to NaN, so assigning NaN twice notifies only once.
                if (!object.Equals(_imageScaleValue, value))
                {
                    _imageScaleValue = value;
                    OnPropertyChanged(PROPERTY_NAME_IMAGE_SCALE_VALUE);
                }
            }
        }

        /// <summary>
        /// Stamp left margin dimension
        /// </summary>
        public int StampLeftValue
        {
            get
            {
                return _stampLeftValue;
            }

            set
            {
                // Boxed int comparison; only a different value stores and notifies, e.g. 97 then
                // 97 raises one event.
                if (!object.Equals(_stampLeftValue, value))
                {
                    _stampLeftValue = value;
                    OnPropertyChanged(PROPERTY_NAME_STAMPLEFT_VALUE);
                }
            }
        }

        /// <summary>
        /// Stamp top margin dimension
        /// </summary>
        public int StampTopValue
        {
            get
            {
                return _stampTopValue;
            }

            set
            {
                if (!object.Equals(_stampTopValue, value))
                {
                    _stampTopValue = value;
                    OnPropertyChanged(PROPERTY_NAME_STAMPTOP_VALUE);
                }
            }
        }
        #endregion Properties

        /// <summary>
        /// Constructor for CDtSelectStampData
        /// </summary>
        public CDtSelectStampData()
        {
            try
            {
               
                // Each list gets its own binding-source key, which is the only difference between
                // the two otherwise identical list objects.
                StampList = new CDtSelectableControlData<CDtStampItemData>(DtBindingSourceKey.SelectStampDialog_SelectableStampList);
                SelectStampList = new CDtSelectableControlData<CDtStampItemData>(DtBindingSourceKey.SelectStampDialog_SelectedStampList);
            }
            catch (Exception exp)
            {
                // A failure here is logged and rethrown, so the dialog constructor that creates
                // this object fails as well.
                CDtDefines.Logger.LogErrorException(exp);
                throw;
            }
        }

        /// <summary>
        /// Represents the System.Object.ToString() method override.
        /// </summary>
        public override string ToString()
        {
            // Only the two lists and two images are formatted; the scale and the offsets are left
            // out.
            return string.Format(CultureInfo.CurrentCulture, " StampList: {0}, SelectStampList: {1}, PreviewImage: {2}, PreviewStampImage: {3}", StampList, SelectStampList, PreviewImage, PreviewStampImage);
        }

        #region Protected Methods
        /// <summary>
        /// Send Property changed event notification
        /// </summary>
        /// <param name="i_info">Name of property</param>
        protected void OnPropertyChanged(string i_info)
        {
            // With no subscribers the event field is null, so the notification is skipped.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(i_info));
            }
        }
        #endregion  Protected Methods
    }

	/// <summary>
	/// This class contains methods pertaining to Select Stamp Dialog
	/// </summary>
	public partial class CDtSelectStampDialog : Window
	{
		/// <summary>
		/// Variable for Log Class Name
		/// </summary>
		private const string LOG_CLASS_NAME = "CDtSelectStampDialog";

        /// <summary>
        /// Instance of IDtDialogUtility Interface
        /// </summary>
        private IDtDialogUtility m_dialogUtility;

        /// <summary>
        /// stamp item
        /// </summary>
        private CDtStampItemData m_stampItem;

        /// <summary>
        /// Stamp list to select
        /// </summary>
        private CDtStampItemData m_selectstampItem;

        /// <summary>
        /// Gets and Sets SettingsData
        /// </summary>
        public CDtSelectStampData SettingsData
        {
            get;
            set;
        }

		/// <summary>
		/// Constructor for CDtSelectStampDialog
		/// </summary>
        /// <param name="i_dialogUtility">Instance of IDtDialogUtility Interface</param>
		public CDtSelectStampDialog(IDtDialogUtility i_dialogUtility)
		{
            try
            {
                // Log Start
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".CDtSelectStampDialog",
                    "Argument1 = {0}", i_dialogUtility);
                // SettingsData is a plain auto-property with no change notification, so it is
                // created before the XAML bindings read it; initializeStampList fills its lists.
                SettingsData = new CDtSelectStampData();
                // This must come before the buttons are used, because AddButton, DeleteButton
                // and the other named elements exist only after the XAML is loaded.
                InitializeComponent();
                // initializeStampList and updateStampPreview both get the facade agent through
                // this field, so it must be set before the call below.
                m_dialogUtility = i_dialogUtility;
                // These two fields remember the last non-null selection in each list, so the
                // selection handlers can put it back when a list reports no selection.
                m_stampItem = null;
                m_selectstampItem = null;
                // Both buttons start enabled; loadedEventHandler later disables whichever one has
                // an empty list behind it.
                this.AddButton.IsEnabled = true;
                this.DeleteButton.IsEnabled = true;
                
                this.Icon = CDtUIUtility.GetIcon();

                // A CDtProgramDataException raised while filling is shown as a message inside this
                // call, so the constructor still completes with whatever items were added before
                // the failure.
                initializeStampList();
            }
            catch (Exception exp)
            {
                CDtDefines.Logger.LogErrorException(exp);
                throw;
            }
            finally
            {
                // Log End
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".CDtSelectStampDialog");
            }
        }

		/// <summary>
		/// Represents the System.Object.ToString() method override.
		/// </summary>
		public override string ToString()
		{
			// Starts empty so the finally block logs an empty return value if building the string
			// throws.
			string l_returnvalue = string.Empty;
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".ToString", null);
                StringBuilder l_buffer = new StringBuilder();

                // Window's own ToString result comes first, then the data object's summary from
                // CDtSelectStampData.ToString.
                l_buffer.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
                l_buffer.AppendFormat(CultureInfo.CurrentCulture, ", SettingsData: {0}", this.SettingsData);

                l_returnvalue = l_buffer.ToString();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".ToString", "Return = {0}", l_returnvalue);
            }
			return (l_returnvalue);
		}

        /// <summary>
        /// method for initializing stamp and selected stamp lists
        /// </summary>
        private void initializeStampList()
        {
            try
            {
                // The same facade agent serves both list requests below.
                CDtFacadeAccessAgent l_libraryhandleragent = m_dialogUtility.GetFacadeAccessAgent();
                IList<CDtStampItemData> l_stampItems = l_libraryhandleragent.GetSelectableStampList();

                // Every selectable stamp is added unfiltered, in the order the library returns
                // them.
                foreach (CDtStampItemData l_item in l_stampItems)
                {
                    this.SettingsData.StampList.Items.Add(l_item);
                }

                IList<CDtStampItemData> l_selectstampItems = l_libraryhandleragent.GetSelectedStampList();

                foreach (CDtStampItemData l_item in l_selectstampItems)
                {
                    // Only Valid stamps go into the chosen list; for example, if the library
                    // returns three selected stamps and one is not Valid, the list shows two.
                    if (l_item.Stamp.State == DtStampState.Valid)
                    {

                        this.SettingsData.SelectStampList.Items.Add(l_item);
                    }
                }
            }
            catch (CDtProgramDataException exp)
            {
                // Only CDtProgramDataException is handled here; the error code is built from its
                // module id and return code and shown under message MG_BND_0090, while any other
                // exception reaches the constructor, which logs and rethrows it.
                CDtDefines.Logger.LogErrorException(exp);
                string l_errorcode = CDtMessageBox.FormatErrorCode(exp._ModuleId, exp._ReturnCode);
                CDtMessageBox.ShowMessageBox(this, "MG_BND_0090", l_errorcode);
                return;
            }
        }


        /// <summary>
        /// selectionchanged EventHandler for stamplist.
        /// </summary>
        /// <param name="i_sender">Sender Control</param>
        /// <param name="i_args">Event Argument</param>
        private void selectionChangedStampListEventHandler(object i_sender, SelectionChangedEventArgs i_args)
        {
            try
            {
                // Each handler logs the command, then a start entry, and its finally block logs
                // the end even when an exception escapes.
                CDtDefines.Logger.LogCommand(this.GetType().FullName + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("selectionChangedStampListEventHandler"));
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".selectionChangedStampListEventHandler",
                        "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);
                // When the list reports no selection but an item was remembered, that item is
                // selected again so the left list keeps a selection once it has had one.
                if (this.SettingsData.StampList.SelectedItem == null && m_stampItem != null)
                {
                    this.SettingsData.StampList.SelectedItem = m_stampItem;
                }
                // The Add button's state is worked out against the chosen list only when that list
                // has items.
                if (this.SettingsData.SelectStampList.Items.Count > 0)
                {
                    bool l_stampexists = false;
                    // Matching uses both Stamp.Id and Stamp.Name instead of object identity: a
                    // selected stamp with Id 7 and Name "A" counts as already chosen if the chosen
                    // list holds Id 7 and Name "A", but not if it holds Id 7 and Name "B".
                    CDtStampItemData l_stampselected = this.SettingsData.StampList.SelectedItem;
                    foreach (CDtStampItemData l_item in this.SettingsData.SelectStampList.Items)
                    {
                        // With no selected stamp the loop stops at once, l_stampexists stays false
                        // and Add is enabled.
                        if (l_stampselected == null)
                        {
                            break;
                        }
                        if (l_stampselected.Stamp.Id.Equals(l_item.Stamp.Id) && l_stampselected.Stamp.Name.Equals(l_item.Stamp.Name))
                        {
                            l_stampexists = true;
                            break;
                        }
                    }
                    // Add is disabled for a stamp already in the chosen list, which is what keeps
                    // the Add handler from adding the same stamp twice.
                    if (l_stampexists)
                    {
                        this.AddButton.IsEnabled = false;
                    }
                    else
                    {
                        this.AddButton.IsEnabled = true;
                    }
                    // m_stampItem is updated only in this branch, so while the chosen list is
                    // empty it keeps its older value.
                    if (this.SettingsData.StampList.SelectedItem != null)
                    {
                        m_stampItem = this.SettingsData.StampList.SelectedItem;
                    }
                }
                else
                {
                    // With nothing chosen yet, Add is enabled only if there is something to add;
                    // with an empty selectable list the button keeps the state loadedEventHandler
                    // gave it.
                    if (this.SettingsData.StampList.Items.Count > 0)
                    {
                        this.AddButton.IsEnabled = true;
                    }
                }
            }
            catch (Exception exp)
            {
                CDtDefines.Logger.LogErrorException(exp);
                // The exception is logged and rethrown to the WPF dispatcher; no message box is
                // shown.
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".selectionChangedStampListEventHandler");
            }
        }

        /// <summary>
        /// selectionchanged EventHandler for selectstamplist.
        /// </summary>
        /// <param name="i_sender">Sender Control</param>
        /// <param name="i_args">Event Argument</param>
        private void selectionChangedSelectStampListEventHandler(object i_sender, SelectionChangedEventArgs i_args)
        {
            try
            {
                CDtDefines.Logger.LogCommand(this.GetType().FullName + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("selectionChangedSelectStampListEventHandler"));
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".selectionChangedSelectStampListEventHandler",
                        "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);
                // Same restore rule as the selectable list, using the remembered chosen item.
                if (this.SettingsData.SelectStampList.SelectedItem == null && m_selectstampItem != null)
                {
                    this.SettingsData.SelectStampList.SelectedItem = m_selectstampItem;
                }
                // Delete follows only whether the chosen list has items, not whether one of them
                // is selected.
                if (this.SettingsData.SelectStampList.Items.Count > 0)
                {

                    this.DeleteButton.IsEnabled = true;
                }
                else
                {
                    this.DeleteButton.IsEnabled = false;
                }
                if (this.SettingsData.SelectStampList.SelectedItem != null)
                {
                    // Only a non-null selection is remembered, so clearing the selection keeps the
                    // older item for the restore step above.
                    m_selectstampItem = this.SettingsData.SelectStampList.SelectedItem;
                }
            }
            catch (Exception exp)
            {
                CDtDefines.Logger.LogErrorException(exp);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".selectionChangedSelectStampListEventHandler");
            }
        }


        /// <summary>
        /// Event Handler for when Add button is clicked
        /// </summary>
        /// <param name="i_sender">The sender</param>
        /// <param name="i_args">The arguments </param>
        private void clickAddButtonEventHandler(object i_sender, RoutedEventArgs i_args)
        {
            try
            {
                CDtDefines.Logger.LogCommand(this.GetType().FullName + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("clickAddButtonEventHandler"));
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".clickAddButtonEventHandler",
                        "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                // The selected item object itself is added and then selected in the chosen list;
                // no duplicate check is made here, as that depends on Add being disabled for
                // stamps already chosen.
                this.SettingsData.SelectStampList.Items.Add(this.SettingsData.StampList.SelectedItem);
                this.SettingsData.SelectStampList.SelectedItem = this.SettingsData.StampList.SelectedItem;

                // The stamp just added is now in the chosen list, so Add stays off until the
                // selectable selection changes to a stamp that is not there.
                this.AddButton.IsEnabled = false;
                this.DeleteButton.IsEnabled = true;
                // The preview is redrawn from the new chosen list.
                this.updateStampPreview();
            }
            catch (Exception exp)
            {
                CDtDefines.Logger.LogErrorException(exp);
                // Any failure while adding is reported to the user under message MG_BND_0076 with
                // a "BND" code built from the StampCreateError value, and is not rethrown.
                int l_errorCode = Convert.ToInt32(CDtDefines.DtErrorCode.StampCreateError, CultureInfo.InvariantCulture);
                string l_errorcode = CDtMessageBox.FormatErrorCode("BND", l_errorCode);
                CDtMessageBox.ShowMessageBox(this, "MG_BND_0076", l_errorcode);
                return;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".clickAddButtonEventHandler");
            }
        }


        /// <summary>
        /// Event Handler for when Delete button is clicked
        /// </summary>
        /// <param name="i_sender">The sender</param>
        /// <param name="i_args">The arguments </param>
        private void clickDeleteButtonEventHandler(object i_sender, RoutedEventArgs i_args)
        {
            try
            {
                CDtDefines.Logger.LogCommand(this.GetType().FullName + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("clickDeleteButtonEventHandler"));
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".clickDeleteButtonEventHandler",
                        "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                // The index is taken before Remove so a neighbour can be selected afterwards.
                CDtStampItemData l_selecteditem = this.SettingsData.SelectStampList.SelectedItem;
                int l_selectedindex = this.SettingsData.SelectStampList.Items.IndexOf(l_selecteditem);
                this.SettingsData.SelectStampList.Items.Remove(l_selecteditem);
                if (this.SettingsData.SelectStampList.Items.Count > 0)
                {
                    this.DeleteButton.IsEnabled = true;

                    // Add is enabled again only when the left-hand selection is the stamp just
                    // removed (same Id and Name), since it can now be added back.
                    if ((this.SettingsData.StampList.SelectedItem != null) && (this.SettingsData.StampList.SelectedItem.Stamp.Id.Equals(l_selecteditem.Stamp.Id)) && (this.SettingsData.StampList.SelectedItem.Stamp.Name.Equals(l_selecteditem.Stamp.Name)))
                    {
                        this.AddButton.IsEnabled = true;
                    }
                    // The item before the removed one is selected: with chosen list A, B, C and B
                    // (index 1) deleted, the list becomes A, C and A is selected; deleting A at
                    // index 0 selects the new first item, B.
                    if (l_selectedindex == 0)
                    {
                        this.SettingsData.SelectStampList.SelectedItem = this.SettingsData.SelectStampList.Items.First();
                    }
                    else
                    {
                        this.SettingsData.SelectStampList.SelectedItem = this.SettingsData.SelectStampList.Items[l_selectedindex - 1];
                    }
                }
                else
                {
                    // The chosen list is now empty, so the selection is cleared, Add is enabled
                    // and Delete disabled.
                    this.SettingsData.SelectStampList.SelectedItem = null;
                    this.AddButton.IsEnabled = true;
                    this.DeleteButton.IsEnabled = false;
                }
                this.updateStampPreview();
            }
            catch (Exception exp)
            {
                CDtDefines.Logger.LogErrorException(exp);
                // Unlike the Add handler, failures here are logged and rethrown without a message
                // box.
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".clickDeleteButtonEventHandler");
            }
        }

        /// <summary>
        /// Loaded Event Handler 
        /// </summary>
        /// <param name="i_sender">The sender</param>
        /// <param name="i_args">The arguments of the event causing the event handler to be called.</param>
        private void loadedEventHandler(object i_sender, RoutedEventArgs i_args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".loadedEventHandler",
                        "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);
                // The first selectable stamp is preselected; with no stamps at all, Add is
                // disabled because there is nothing to add.
                if (this.SettingsData.StampList.Items.Count > 0)
                {
                    this.SettingsData.StampList.SelectedItem = this.SettingsData.StampList.Items.First();
                }
                else
                {
                    this.AddButton.IsEnabled = false;
                }
                if (this.SettingsData.SelectStampList.Items.Count > 0)
                {
                    this.SettingsData.SelectStampList.SelectedItem = this.SettingsData.SelectStampList.Items.First();
                }
                else
                {
                    this.DeleteButton.IsEnabled = false;
                }
                // StampList here is the XAML control of that name, not SettingsData.StampList.
                Keyboard.Focus(StampList);
                // The first preview is drawn here and not in the constructor because
                // PreviewBorder.ActualHeight, which sizes the preview images, is 0 until layout
                // has run.
                updateStampPreview();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".loadedEventHandler");
            }
        }
 
        /// <summary>
        /// Event Handler for when 'Cancel' button is clicked
        /// </summary>
        /// <param name="i_sender">The sender</param>
        /// <param name="i_args">The arguments of the event causing the event handler to be called.</param>
        private void clickCancelButtonEventHandler(object i_sender, RoutedEventArgs i_args)
        {
            try
            {
                CDtDefines.Logger.LogCommand(this.GetType().FullName + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("clickCancelButtonEventHandler"));
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".clickCancelButtonEventHandler",
                        "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);
                // Setting DialogResult on a window shown with ShowDialog closes it and makes
                // ShowDialog return false.
                this.DialogResult = false;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".clickCancelButtonEventHandler");
            }
        }

        /// <summary>
        /// Event Handler for when 'Ok' button is clicked
        /// </summary>
        /// <param name="i_sender">The sender</param>
        /// <param name="i_args">The arguments of the event causing the event handler to be called.</param>
        private void clickOkButtonEventHandler(object i_sender, RoutedEventArgs i_args)
        {
            try
            {
                CDtDefines.Logger.LogCommand(this.GetType().FullName + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("clickOkButtonEventHandler"));
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".clickOkButtonEventHandler",
                        "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);
                // Closes the dialog with a true result; no check of the chosen list is done first.
                this.DialogResult = true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".clickOkButtonEventHandler");
            }
        }

        /// <summary>
        /// update stamp preview method
        /// </summary>
        private void updateStampPreview()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".updateStampPreview", null);
                // The preview is built from new stamp objects filled through Copy, not from the
                // items in the chosen list.
                List<CDtStampData> l_stampList = new List<CDtStampData>();
                bool l_textorimageStampFound = false;
                foreach (CDtStampItemData l_item in this.SettingsData.SelectStampList.Items)
                {
                    CDtStampData l_stamp = null;
                    // A stamp whose type is neither Text nor Image leaves l_stamp null, and that
                    // null is still added to the list.
                    if(l_item.Stamp.StampType == DtStampDataType.Text )
                    {
                        CDtStampDataText l_stampText = l_item.Stamp as CDtStampDataText;
                       CDtStampDataText l_stampTextclone = new CDtStampDataText();
                       l_stampTextclone.Copy(l_stampText) ;
                        l_stamp= l_stampTextclone ;
                    }
                    else if(l_item.Stamp.StampType == DtStampDataType.Image)
                    {
                        CDtStampDataImage l_stampImage = l_item.Stamp as CDtStampDataImage;
                        CDtStampDataImage l_stampImageClone = new CDtStampDataImage();
                        l_stampImageClone.Copy(l_stampImage);
                        l_stamp = l_stampImageClone;
                    }
                    l_stampList.Add(l_stamp);
                }

                // The flag is true whenever the chosen list has any item, null entries included.
                if (l_stampList.Count > 0)
                {
                    l_textorimageStampFound = true;
                }

                /*Getting paper dimension*/
                CDtStampPreviewGridImage l_stampPreviewGridImage = m_dialogUtility.GetFacadeAccessAgent().GetStampPreviewGridImage(PreviewBorder.ActualHeight);
                SettingsData.PreviewImage = l_stampPreviewGridImage.GridImage;
                double l_drawingWidth = l_stampPreviewGridImage.DrawingWidth;
                double l_drawingHeight = l_stampPreviewGridImage.DrawingHeight;

                /*Setting the dimensions of preview border, canvas and image*/
                PreviewBorder.Height = l_drawingHeight ;
                PreviewBorder.Width = l_drawingWidth ;
                // Canvas and grid image are 5 units smaller than the border on each axis: a 300 by
                // 400 drawing gives a border 300 wide and 400 high and a canvas 295 wide and 395
                // high.
                PreviewCanvas.Height = l_drawingHeight - 5;
                PreviewCanvas.Width = l_drawingWidth - 5;
                PreviewGridImage.Height = PreviewCanvas.Height;
                PreviewGridImage.Width = PreviewCanvas.Width;
                if (l_textorimageStampFound)
                {
                    /*Getting stamp image*/
                   CDtStampPreviewImage l_stampPreviewImage = m_dialogUtility.GetFacadeAccessAgent().GetStampPreviewImage(PreviewBorder.ActualHeight - 5, l_stampList, 1);
                    SettingsData.PreviewStampImage = l_stampPreviewImage.PreviewImage;
                    double l_imageScale = l_stampPreviewImage.ImageScale ;
                    /*Calculate the position of the stamp image*/
                    SettingsData.StampLeftValue = (int)((PreviewCanvas.Width / 2) - (SettingsData.PreviewStampImage.Width / 2));
                    SettingsData.StampTopValue = (int)((PreviewCanvas.Height / 2) - (SettingsData.PreviewStampImage.Height / 2));
                    /*Update the layout*/
                    PreviewBorder.UpdateLayout();
                    SettingsData.ImageScaleValue = l_imageScale;
                }
                else
                {
                    // With no chosen stamps only the stamp image is cleared; the scale and offsets
                    // keep their previous values.
                    SettingsData.PreviewStampImage = null;
                }
            }
            catch(Exception exp)
            {
                CDtDefines.Logger.LogErrorException(exp);
                // Any failure is logged and the grid image cleared without a message, so the
                // dialog stays usable with a blank grid, while the stamp image keeps its last
                // value.
                SettingsData.PreviewImage = null;
                return;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".updateStampPreview");
            }
        }

        /// <summary>
        /// Event Handler for when 'Preview Border size' is changed
        /// </summary>
        /// <param name="i_sender">The sender</param>
        /// <param name="i_args">The arguments of the event causing the event handler to be called.</param>
        private void sizeChangedPreviewBorderEventHander(object i_sender, SizeChangedEventArgs i_args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".sizeChangedPreviewBorderEventHander", "Argument1 = {0} : Argument2 = {1}", i_sender,i_args);
                // Both preview images are requested at the border's rendered height, so a size
                // change needs a full redraw.
                updateStampPreview();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".sizeChangedPreviewBorderEventHander");
            }
        }
    }
}
