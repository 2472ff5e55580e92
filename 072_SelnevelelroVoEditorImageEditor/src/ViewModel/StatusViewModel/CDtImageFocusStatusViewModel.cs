using System;
using System.ComponentModel;
using Selnevel.elroVo.Editor.Image.Editor.View;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Integrate.Editor;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.View;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Image.Editor.ViewModel.StatusViewModel
{
    /// <summary>
    /// The Class that holds the state of the focus.
    /// </summary>
    internal class CDtImageFocusStatusViewModel
    {
        /// <summary>
        /// Whether or not focus is initialized.
        /// </summary>
        private bool m_isInitializeFocus;

        /// <summary>
        /// The common editing status <see cref="CDtCommonStatusViewModel"/>.
        /// </summary>
        private CDtCommonStatusViewModel m_commonStatusViewModel;

        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="CDtImageFocusStatusViewModel"/> class.
        /// </summary>
        private CDtImageFocusStatusViewModel()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtImageFocusStatusViewModel"/> class.
        /// </summary>
        /// <param name="i_commonStatusViewModel">The common editing status <see cref="CDtCommonStatusViewModel"/></param>
        internal CDtImageFocusStatusViewModel(CDtCommonStatusViewModel i_commonStatusViewModel)
        {
            if (i_commonStatusViewModel == null)
            {
                // This fails early, because every other method dereferences the field without a
                // check.
                throw new ArgumentNullException("i_commonStatusViewModel");
            }

            this.m_commonStatusViewModel = i_commonStatusViewModel;
        }
        #endregion

        #region method

        /// <summary>
        /// Processing that defines the handlers or event handlers when switching editing mode.
        /// </summary>
        internal void ModeChangedInitialize()
        {
            // Adding a property change notification by an event handler.
            this.addCommonStatusViewModelPropertyChanged();
        }

        /// <summary>
        /// Define the handlers or event handlers when switching editing mode.
        /// </summary>
        internal void ModeChangedFinalize()
        {
            // To remove a property change notification by an event handler.
            this.removeCommonStatusViewModelPropertyChanged();

            // Focus initialization is reset.
            this.m_isInitializeFocus = false;
        }

        /// <summary>
        /// Acquires the focus.
        /// </summary>
        internal void InitializeFocus()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("InitializeFocus"));

                // Calls before launch finishes do nothing; the LaunchFinished handler retries
                // them. The flag allows focus to be set once per mode activation until
                // ModeChangedFinalize resets it.
                if (this.m_commonStatusViewModel.LaunchFinished && !this.m_isInitializeFocus)
                {
                    // The work pane gets initial focus.
                    CDtUIUtility.SetFocusPane(DtPane.WorkPane);

                    // Focus is initialized.
                    this.m_isInitializeFocus = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("InitializeFocus"));
            }
        }

        /// <summary>
        /// Adds a common editing status <see cref="CDtCommonStatusViewModel"/> and property change notification.
        /// </summary>
        private void addCommonStatusViewModelPropertyChanged()
        {
            // To remove a property change notification by an event handler.
            this.removeCommonStatusViewModelPropertyChanged();

            // Adding a property change notification by an event handler.
            this.m_commonStatusViewModel.PropertyChanged += this.commonStatusViewModelPropertyChanged;
        }

        /// <summary>
        /// Removes a common editing status <see cref="CDtCommonStatusViewModel"/> and property change notification.
        /// </summary>
        private void removeCommonStatusViewModelPropertyChanged()
        {
            // Removing a handler that is not attached is a no-op.
            // addCommonStatusViewModelPropertyChanged calls this first, so repeated mode
            // initializations leave exactly one subscription.
            this.m_commonStatusViewModel.PropertyChanged -= this.commonStatusViewModelPropertyChanged;
        }

        /// <summary>
        /// <see cref="CDtCommonStatusViewModel"/> deal with this event handler when you call the PropertyChanged event.
        /// </summary>
        /// <param name="i_sender">Event sender.</param>
        /// <param name="i_eventArgs">Event argument.</param>
        private void commonStatusViewModelPropertyChanged(object i_sender, PropertyChangedEventArgs i_eventArgs)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("commonStatusViewModelPropertyChanged"), "Argument1 = {0} : Argument2 = {1}", i_sender, i_eventArgs);

                // This also fires when LaunchFinished turns false. InitializeFocus checks the
                // value itself, so nothing happens then.
                switch (i_eventArgs.PropertyName)
                {
                    case "LaunchFinished":

                        // Focus is initialized.
                        this.InitializeFocus();

                        break;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("commonStatusViewModelPropertyChanged"));
            }
        }
        #endregion
    }
}
