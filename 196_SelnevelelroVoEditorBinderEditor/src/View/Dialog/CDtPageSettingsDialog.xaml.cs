using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Selnevel.elroVo.Editor.Binder.Editor.Behavior;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Dialog;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Controls;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Editor.Binder.Editor.View.Dialog
{
    /// <summary>	
    /// Page settings dialog.
    /// </summary>	
    public partial class CDtPageSettingsDialog : CDtFunctionableDialog
    {
        private const string LOG_CLASS_NAME = "CDtPageSettingsDialog";
        private CDtPageSettingsDialogViewModel m_pageSettingsDialogViewModel = null;

        #region method
        /// <summary>	
        /// Initializes a new instance of the <see cref="CDtPageSettingsDialog"/> class. 
        /// </summary>	
        /// <remarks>	
        ///	none
        /// </remarks>	
        private CDtPageSettingsDialog()
        {
            // The public constructor chains here, so the XAML is loaded and the named controls
            // exist before the view model is created and bound.
            this.InitializeComponent();
            this.Icon = CDtUIUtility.GetIcon();
        }

        /// <summary>	
        /// Initializes a new instance of the <see cref="CDtPageSettingsDialog"/> class. 
        /// </summary>	
        /// <param name="i_binderStatusViewModel">		
        /// Binder status view model	
        /// </param>	
        /// <remarks>	
        /// none
        /// </remarks>	
        public CDtPageSettingsDialog(CDtBinderStatusViewModel i_binderStatusViewModel)
            : this()
        {
            m_pageSettingsDialogViewModel = new CDtPageSettingsDialogViewModel(i_binderStatusViewModel);
            this.DataContext = m_pageSettingsDialogViewModel;
            // Subscribe only after the field is set, because the handler reads
            // m_pageSettingsDialogViewModel.
            m_pageSettingsDialogViewModel.PropertyChanged += this.viewModelPropertyChangedEventHandler;
        }

        /// <summary>	
        /// Call from Loaded event.
        /// </summary>	
        /// <param name="i_sender">		
        /// The source of the event.	
        /// </param>	
        /// <param name="io_e">		
        /// A	<see cref="RoutedEventArgs"/> that contains the event data.	
        /// </param>	
        /// <remarks>	
        /// none
        /// </remarks>	
        private void loadedEventHandler(object i_sender, RoutedEventArgs io_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPageSettingsDialog.loadedEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, io_e);

                // This counts every tab, hidden or not, because SelectedIndex indexes the full
                // Items collection, including collapsed tabs.
                int items_count = 0;
                double page_ht = 0;
                double page_wd = 0;

                // iterate over items, find max height of any tabitem
                foreach (Object item in this.PageSettingsDialogTab.Items)
                {
                    // Every item in the tab control must be a TabItem, or the cast throws and the
                    // catch below shows the error box.
                    if (((TabItem)item).Visibility == Visibility.Visible)
                    {
                        /*display each tab item*/
                        this.PageSettingsDialogTab.SelectedIndex = items_count;
                        // This forces measure and arrange so that ActualHeight and ActualWidth
                        // reflect the tab just selected rather than the previous one.
                        this.PageSettingsDialogTab.UpdateLayout(); 

                        if (page_ht < this.PageSettingsDialogTab.ActualHeight)
                        {
                            page_ht = this.PageSettingsDialogTab.ActualHeight;
                        }

                        if (page_wd < this.PageSettingsDialogTab.ActualWidth)
                        {
                            page_wd = this.PageSettingsDialogTab.ActualWidth;
                        }
                    }
                    items_count++;
                }

                // fit dialog to max height & width size
                this.PageSettingsDialogTab.Height = page_ht;
                this.PageSettingsDialogTab.Width = page_wd;

                // reset the tab to show appropriate tab 
                items_count = 0;
                foreach (Object item in this.PageSettingsDialogTab.Items)
                {
                    if (((TabItem)item).Visibility == Visibility.Visible)
                    {
                        this.PageSettingsDialogTab.SelectedIndex = items_count;
                        break;
                    }
                    items_count++;
                }


            }
            catch (OutOfMemoryException oomEx)
            {                
                // Out-of-memory is logged and rethrown rather than reported in the dialog.
                CDtDefines.Logger.LogErrorException(oomEx);
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure is logged and reported, and the dialog stays open with
                // whatever size was reached.
                CDtDefines.Logger.LogErrorException(ex);

                // a message box is displayed. 
                // error code display.
                string moduleId = "BND";
                int returnCode = 30;

                // when CIwException is thrown, error code is replaced
                CIwException iwex = ex as CIwException;

                if (iwex != null)
                {
                    moduleId = iwex._ModuleId;
                    returnCode = iwex._ReturnCode;
                }
                CDtMessageBox.ShowMessageBox(this, "MG_BND_0076", CDtMessageBox.FormatErrorCode(moduleId, returnCode));
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPageSettingsDialog.loadedEventHandler", "Result1 = {0}", io_e);
            }
        }

        /// <summary>
        /// Called when a property of the view model is changed.
        /// </summary>
        /// <param name="i_sender">The source of the event.</param>
        /// <param name="i_args">The event data.</param>
        private void viewModelPropertyChangedEventHandler(object i_sender, PropertyChangedEventArgs i_args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPageSettingsDialog.viewModelPropertyChangedEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                string propertyName = i_args.PropertyName;

                switch (propertyName)
                {
                    case "IsFunctionable":
                        // The dialog mirrors the view model's IsFunctionable state.
                        this.IsFunctionable = m_pageSettingsDialogViewModel.IsFunctionable;
                        break;
                    case "InitializeComplete":
                        // The start tab is selected and laid out before focus is requested, so the
                        // focus target's content is arranged first.
                        setStartTabItem();
                        setInitializeFocus();
                        break;
                    default:
                        // DO NOTHING
                        break;
                }

            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPageSettingsDialog.viewModelPropertyChangedEventHandler");
            }
        }

        /// <summary>
        /// Sets the start tab item.
        /// </summary>
        private void setStartTabItem()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPageSettingsDialog.setStartTabItem");

                int itemCount = 0;
                foreach (Object item in this.PageSettingsDialogTab.Items)
                {
                    if (((TabItem)item).Visibility == Visibility.Visible)
                    {
                        this.PageSettingsDialogTab.SelectedIndex = itemCount;
                        break;
                    }
                    itemCount++;
                }
                // This arranges the selected tab's content before setInitializeFocus calls Focus.
                this.PageSettingsDialogTab.UpdateLayout();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPageSettingsDialog.setStartTabItem");
            }
        }

        /// <summary>
        /// Sets the initialize focus.
        /// </summary>
        private void setInitializeFocus()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPageSettingsDialog.setInitializeFocus");

                // UseScaleCheckBox sits on LayoutSettingTabItem, so it can take focus only while
                // that tab is the one shown.
                this.UseScaleCheckBox.Focus();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPageSettingsDialog.setInitializeFocus");
            }
        }
        #endregion method
    }
}
