using System;
using System.ComponentModel;
using System.Windows;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.AnnotationConvertTool
{
    /// <summary>
    /// Main window of the annotation convert tool. Its DataContext is the CDtMainWindowViewModel
    /// that the tool's start creates.
    /// </summary>
    public partial class CDtMainWindow : Window
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public CDtMainWindow()
        {
            InitializeComponent();
        }

        #endregion Constructor

        #region Event handlers

        /// <summary>
        /// The window stays open while a conversion runs (MG_ACT_0002).
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">CancelEventArgs</param>
        private void windowClosingEventHandler(object sender, CancelEventArgs e)
        {
            CDtMainWindowViewModel viewModel = this.DataContext as CDtMainWindowViewModel;
            if (viewModel != null && !viewModel.canCloseMainWindow())
            {
                CDtDefines.Logger.LogComment(15u, "Conversion is running. at {0}", this.GetType().Name + "." + CIwLogger.GetMethodName());
                CDtAnnotationConvertToolMessageBoxHelper.ShowMessageBox(this, CDtAnnotationConvertToolMessageBoxHelper.GetMessageData("MG_ACT_0002", CDtAnnotationConvertToolErrorCodeManager.GetProperty("031")));
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Releases the view model when the window is closed.
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">EventArgs</param>
        private void windowClosedEventHandler(object sender, EventArgs e)
        {
            CDtMainWindowViewModel viewModel = this.DataContext as CDtMainWindowViewModel;
            if (viewModel != null)
            {
                viewModel.Dispose();
            }
        }

        /// <summary>
        /// Close button
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">RoutedEventArgs</param>
        private void closeButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        #endregion Event handlers
    }
}
