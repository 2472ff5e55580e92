using System.Windows;
using System.Windows.Controls;
using System;
using Selnevel.elroVo.Common.SettingImportExportLib.Common;

namespace Selnevel.elroVo.Common.SettingImportExportLib
{
    /// <summary>
    /// Import policy selection dialog
    /// </summary>
    public partial class CDtSelectImportPolicyDialog: Window,IDisposable
    {
        /// <summary>
        /// Gets the selected import policy.
        /// </summary>
        public DtImportPolicy ImportPolicy { get { return ((CDtSelectImportPolicyDialogViewModel)this.DataContext).ImportPolicy; } }

        /// <summary>
        /// Create a new instance of the CDtSelectImportPolicyDialog class.
        /// </summary>
        public CDtSelectImportPolicyDialog()
        {
            // DataContext is assigned after InitializeComponent, and the XAML bindings resolve
            // against this view model once it is set.
            InitializeComponent();

            // Initialize the view model.
            this.DataContext = new CDtSelectImportPolicyDialogViewModel();

            // GL
            Selnevel.elroVo.Library.UI.CDtGlossaryHelper.AddGlossaryResource(this.Resources.MergedDictionaries, "gl_elrovo_import_export_tool.xaml");
        }

        /// <summary>
        /// The load end event.
        /// </summary>
        /// <param name="sender">Raise an event.</param>
        /// <param name="e">Empty.</param>
        private void SelectDialog_Loaded(object sender, RoutedEventArgs e)
        {
	        // Brings the dialog to the foreground once loaded so the default (OK) and cancel keys
	        // reach it.
	        Activate();
        }

        #region functional dispose (for refactor.)
        /// <summary>
        /// Releases the resource used by the instance of this class.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Used when releasing resources.
        /// </summary>
        /// <param name="disposing">Specifies whether "Dispose" method is called ("true") or the class is discarded in a destructor ("false").</param>
        private void Dispose(bool disposing)
        {
            // After this, DataContext is null and reading ImportPolicy throws
            // NullReferenceException. Read the policy before disposing.
            if (disposing)
            {
                // Terminate because there is no viewmodel.
                this.DataContext = null;

                disposing = false;
            }
        }
        #endregion
    }
}
