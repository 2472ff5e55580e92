using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Image.Editor.ViewModel
{
    /// <summary>
    /// Class to support the document model of the image editor.
    /// </summary>
    internal class CDtImageDocumentViewModel : CDtViewModelBase, IDisposable
    {
        /// <summary>
        /// Raises the <see cref="System.ComponentModel.INotifyPropertyChanged.PropertyChanged"/> event
        /// for the <see cref="CDtImageDocumentViewModel"/>.
        /// </summary>
        internal event PropertyChangedEventHandler RaisePropertyChangedEvent;

        /// <summary>
        /// Raises the <see cref="Editor.Integrate.Editor.View.CDtImageEditor.RaiseDocumentModelChangedEvent"/> event for the <see cref="CDtImageDocumentViewModel"/>.
        /// </summary>
        internal event EventHandler<object> RaiseDocumentModelChangedEvent;

        /// <summary>
        /// The common editing status <see cref="CDtCommonStatusViewModel"/>.
        /// </summary>
        private CDtCommonStatusViewModel m_commonStatusViewModel;

        /// <summary>
        /// An instance of the command with the role of the notice to the document model change is hold.
        /// </summary>
        private CDtRelayCommand _notifyDocumentChangeCommand;

        /// <summary>
        /// A value indicating whether this instance has been disposed.
        /// </summary>
        private bool m_disposed;

        #region instance method
        /// <summary>
        /// Command to notify the document model change.
        /// </summary>
        private ICommand NotifyDocumentChangeCommand
        {
            // Created on first access and cached, so every call returns the same instance. The
            // Contains and Remove calls on the shared command list depend on that identity.
            get
            {
                if (_notifyDocumentChangeCommand == null)
                {
                    // The can-execute delegate always returns true, so this command never disables
                    // itself. The document view model decides when to invoke it.
                    _notifyDocumentChangeCommand = new CDtRelayCommand(this.notifyDocumentChangeExcute, this.canNotifyDocumentChangeExcute);
                }
                return _notifyDocumentChangeCommand;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtImageDocumentViewModel"/> class.
        /// </summary>
        /// <param name="i_csvm">The common editing status <see cref="CDtCommonStatusViewModel"/></param>
        internal CDtImageDocumentViewModel(CDtCommonStatusViewModel i_csvm)
        {
            // Not null-checked here. Every later method dereferences this field and its
            // DocumentViewModel, so a null argument surfaces at the first mode change or dispose.
            this.m_commonStatusViewModel = i_csvm;
        }

        /// <summary>
        /// Processing that defines the handlers or event handlers when switching editing mode.
        /// </summary>
        internal void ModeChangedInitialize()
        {
            // Adding a property change of document view model notification by an event handler.
            this.m_commonStatusViewModel.DocumentViewModel.PropertyChanged += this.documentViewModelPropertyChangedEventHandler;

            // Adding a property change notification by an event handler.
            this.m_commonStatusViewModel.PropertyChanged += this.commonStatusViewModelPropertyChangedEventHandler;

            // Adding a Document Change Notification Command.
            if (!this.m_commonStatusViewModel.DocumentViewModel.NotifyDocumentChangeCommandList.Contains(NotifyDocumentChangeCommand))
            {
                // The Contains check keeps the shared list holding this command at most once. The
                // handler subscriptions above have no such guard, so each ModeChangedInitialize
                // call is expected to pair with one ModeChangeFinalized call.
                this.m_commonStatusViewModel.DocumentViewModel.NotifyDocumentChangeCommandList.Add(NotifyDocumentChangeCommand);
            }
        }

        /// <summary>
        /// Processing that removed the handlers or event handlers when switching editing mode.
        /// </summary>
        internal void ModeChangeFinalized()
        {
            // To remove the property change of document view model notification by an event handler.
            this.m_commonStatusViewModel.DocumentViewModel.PropertyChanged -= this.documentViewModelPropertyChangedEventHandler;

            // To remove the property change notification by an event handler.
            this.m_commonStatusViewModel.PropertyChanged -= this.commonStatusViewModelPropertyChangedEventHandler;

            // Clearing the document change notification command.
            this.m_commonStatusViewModel.DocumentViewModel.NotifyDocumentChangeCommandList.Remove(NotifyDocumentChangeCommand);

            // OnLaunchDisplayFinishedHandler procedure is processing removed when switching editing mode, and perform the event processing at start-up I was carried out as soon as you open load.
            this.m_commonStatusViewModel.OnLaunchDisplayFinishedHandler();
        }

        /// <summary>
        /// Event handlers that supports a property changed event handler of the <see cref="CDtCommonStatusViewModel"/>.
        /// </summary>
        /// <param name="i_sender">Event sender</param>
        /// <param name="i_args">Argument</param>
        private void commonStatusViewModelPropertyChangedEventHandler(object i_sender, PropertyChangedEventArgs i_args)
        {
            // The end log sits in finally, so it is written even when the handler throws.
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("commonStatusViewModelPropertyChangedEventHandler"), "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                // Only CanEdit is handled; every other property name falls through and does
                // nothing.
                switch (i_args.PropertyName)
                {
                    case "CanEdit":
                        // This runs only when CanEdit turns true; a change back to false does
                        // nothing here.
                        if (this.m_commonStatusViewModel.CanEdit)
                        {
                            // If editing has become possible, it is executed the on-screen display to start the edit process.
                            this.m_commonStatusViewModel.OnLaunchDisplayFinishedHandler();
                        }

                        break;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("commonStatusViewModelPropertyChangedEventHandler"));
            }
        }

        /// <summary>
        /// Event handlers that supports a property changed event handler of the <see cref="CDtOutputDocumentViewModel"/>.
        /// </summary>
        /// <param name="i_sender">Event sender</param>
        /// <param name="i_args">Argument</param>
        private void documentViewModelPropertyChangedEventHandler(object i_sender, PropertyChangedEventArgs i_args)
        {
            // The null check skips forwarding when nothing has subscribed. Sender and args pass
            // through unchanged, so listeners see the document view model as sender, not this
            // class.
            if (this.RaisePropertyChangedEvent != null)
            {
                // Passes on the property change of the document view model.
                this.RaisePropertyChangedEvent(i_sender, i_args);
            }
        }

        /// <summary>
        /// Determines whether it is possible to Document Change Notification.
        /// </summary>
        /// <param name="i_parameter">N/A</param>
        /// <returns>Always true</returns>
        private bool canNotifyDocumentChangeExcute(object i_parameter)
        {
            // Always feasible.
            return true;
        }

        /// <summary>
        /// Notify event handlers that process with treatment of the <see cref="CDtOutputDocumentViewModel"/>.
        /// </summary>
        /// <param name="i_parameter">N/A</param>
        private void notifyDocumentChangeExcute(object i_parameter)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("notifyDocumentChangeExcute"), "Argument1 = {0}", i_parameter);

                // Here the sender is this view model, and the command parameter becomes the event
                // payload as given.
                if (this.RaiseDocumentModelChangedEvent != null)
                {
                    // Adapters relating to the document, that it has been changed the document model notifies the editor.
                    this.RaiseDocumentModelChangedEvent(this, i_parameter);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("notifyDocumentChangeExcute"));
            }
        }
        #endregion

        #region instance method for Disposable pattern
        /// <summary>
        /// Dispose this class.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // No finalizer is declared here, so this only stops finalization declared in a
            // subclass.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes resources.
        /// </summary>
        /// <param name="i_isDisposing">Whether to dispose managed resources.
        /// <list type="bullet">
        /// <item><description><c>true</c> : Managed resources can be disposed of.</description></item>
        /// <item><description><c>false</c> : Managed resources shall not be disposed.</description></item>
        /// </list></param>
        protected virtual void Dispose(bool i_isDisposing)
        {
            // A repeated Dispose returns here, so the unsubscribing below runs once at most.
            if (this.m_disposed)
            {
                return;
            }

            if (i_isDisposing)
            {
                // Null after a first dispose, or when constructed with null.
                if (this.m_commonStatusViewModel != null)
                {
                    if (this.m_commonStatusViewModel.DocumentViewModel != null)
                    {
                        // Removing the property changed notification.
                        this.m_commonStatusViewModel.DocumentViewModel.PropertyChanged -= this.documentViewModelPropertyChangedEventHandler;

                        // Removing the document change notification command.
                        this.m_commonStatusViewModel.DocumentViewModel.NotifyDocumentChangeCommandList.Remove(NotifyDocumentChangeCommand);
                    }

                    // Removing the property changed notification.
                    this.m_commonStatusViewModel.PropertyChanged -= this.commonStatusViewModelPropertyChangedEventHandler;

                    // Object to be disposed later at Disposing, but you need to look at it.
                    this.m_commonStatusViewModel = null;
                }
            }

            // The flag is set on both paths, including when i_isDisposing is false.
            this.m_disposed = true;
        }
        #endregion
    }
}
