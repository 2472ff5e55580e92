using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.elroVo.Editor.Image.Editor.View;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior;
using Selnevel.elroVo.CommonUI.Controls;

namespace Selnevel.elroVo.Editor.Image.Editor.ViewModel
{
    /// <summary>
    /// View model of image work pane.
    /// </summary>
    internal class CDtImageWorkPaneViewModel : CDtViewModelBase, IDisposable
    {
        /// <summary>
        /// Process when establishing loaded event.
        /// </summary>
        private CDtIntegrateRelayCommand _loadedCommand;

        /// <summary>
        /// Command to rotate the pages of the document.
        /// </summary>
        private CDtEditPageRelayCommand _rotatePageCommand;

        /// <summary>
        /// Processing at the time of occurrence ContextMenu opening event.
        /// </summary>
        private CDtIntegrateRelayCommand _contextMenuOpeningCommand;

        /// <summary>
        /// A value indicating whether to abandon.
        /// </summary>
        protected bool m_disposed;

        /// <summary>
        /// Value of focus status
        /// </summary>
        private CDtImageStatusViewModel m_imageStatusViewModel;

        /// <summary>
        /// Model of image document
        /// </summary>
        private CDtImageDocumentViewModel m_imageDocumentViewModel;

        #region property

        /// <summary>
        /// Gets the common editing status.
        /// </summary>
        public CDtCommonStatusViewModel CommonStatusViewModel
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the handling commands when you call the loaded event.
        /// </summary>
        public ICommand LoadedCommand
        {
            get
            {
                if (this._loadedCommand == null)
                {
                    this._loadedCommand = new CDtIntegrateRelayCommand(this.loadedCommandExecute);
                }
                return this._loadedCommand;
            }
        }

        /// <summary>
        /// Gets the rotate command.
        /// </summary>
        public ICommand RotatePageCommand
        {
            get
            {
                if (this._rotatePageCommand == null)
                {
                    // CommonStatusViewModel is set in the constructor, so it is available by the
                    // time this first access happens.
                    this._rotatePageCommand = new CDtEditPageRelayCommand(this.rotatePageExecute, this.canRotatePageExecute, this.CommonStatusViewModel);
                }
                return this._rotatePageCommand;
            }
        }

        /// <summary>
        /// Gets the ContextMenuOpening event handler.
        /// </summary>
        public ICommand ContextMenuOpeningCommand
        {
            get
            {
                if (this._contextMenuOpeningCommand == null)
                {
                    this._contextMenuOpeningCommand = new CDtIntegrateRelayCommand(this.contextMenuOpeningExecute);
                }
                return this._contextMenuOpeningCommand;
            }
        }
        #endregion

        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="CDtImageWorkPaneViewModel"/> class.
        /// </summary>
        private CDtImageWorkPaneViewModel()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtImageWorkPaneViewModel"/> class.
        /// </summary>
        /// <param name="i_editorParameter">Coordinating edit and export function setting.</param>
        /// <param name="i_imageStatusViewModel">Status value of the image editing.</param>
        /// <param name="i_imageDocumentViewModel">Model of the image document.</param>
        internal CDtImageWorkPaneViewModel(CDtEditorParameter i_editorParameter, CDtImageStatusViewModel i_imageStatusViewModel, CDtImageDocumentViewModel i_imageDocumentViewModel)
        {
            // i_editorParameter and i_imageDocumentViewModel must be non-null; both are
            // dereferenced here.
            this.CommonStatusViewModel = i_editorParameter.CommonStatusViewModel;
            this.m_imageStatusViewModel = i_imageStatusViewModel;
            this.m_imageDocumentViewModel = i_imageDocumentViewModel;
            // The document view model holds this subscription until Dispose removes it. Removal
            // with a new delegate works because delegates compare equal by target and method.
            this.m_imageDocumentViewModel.RaisePropertyChangedEvent += new PropertyChangedEventHandler(this.documentViewModelPropertyChangedEventHandler);
        }
        #endregion

        #region method
        /// <summary>
        /// Dispose this class.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes resources.
        /// </summary>
        /// <param name="i_disposing">Whether to dispose managed resources.
        /// <list type="bullet">
        /// <item><description><c>true</c> : Managed resources can be disposed of.</description></item>
        /// <item><description><c>false</c> : Managed resources shall not be disposed.</description></item>
        /// </list></param>
        protected virtual void Dispose(bool i_disposing)
        {
            if (i_disposing)
            {
                // The flag does not guard the removal below. Removing a handler that is not
                // attached is a no-op, so repeated calls are harmless.
                if (!this.m_disposed)
                {
                    this.m_disposed = true;
                }
                // Unregister the PropertyChanged.
                this.m_imageDocumentViewModel.RaisePropertyChangedEvent -= new PropertyChangedEventHandler(this.documentViewModelPropertyChangedEventHandler);
            }
        }

        /// <summary>
        /// Execute when you call the loaded event process.
        /// </summary>
        /// <param name="i_parameter">Parameter.</param>
        private void loadedCommandExecute(object i_parameter)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("loadedCommandExecute"), "Argument1 = {0}", i_parameter);

                // Nothing happens until a document is open or created. A document opened after
                // loading is handled by documentViewModelPropertyChangedEventHandler.
                if (this.CommonStatusViewModel.DocumentViewModel.IsOpenOrCreate)
                {

                    // This if has no braces, so only the launch call below depends on it. The
                    // CanEdit check that follows always runs.
                    if (!this.CommonStatusViewModel.LaunchFinished)

                        // Performed to raise a startup completion event.
                        this.CommonStatusViewModel.OnLaunchFinishedHandler(
                        EventArgs.Empty);

                    // Raised only while CanEdit is false, so loading again does not repeat it.
                    if (!this.CommonStatusViewModel.CanEdit)
                    {
                        // Sets that are pages of the document can be edited.
                        this.CommonStatusViewModel.OnCanEditHandler();
                    }

                    // Logged on every load with an open document, not only the first. Focus is
                    // then requested, and InitializeFocus applies it once per mode activation.
                    CDtDefines.LOGGER.LogPerformance("IE_OnLaunchFinished");

                    // Focus is initialized.
                    this.m_imageStatusViewModel.FocusStatusViewModel.InitializeFocus();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("loadedCommandExecute"));
            }
        }

        /// <summary>
        /// Event handlers that supports a property changed event handler of the <see cref="CDtOutputDocumentViewModel"/>.
        /// </summary>
        /// <param name="i_sender">Event sender</param>
        /// <param name="i_args">Argument</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "This method is called by the event handler.")]
        private void documentViewModelPropertyChangedEventHandler(object i_sender, PropertyChangedEventArgs i_args)
        {
            // These are the same launch and edit steps as on load, for a document opened later.
            // Focus is left to the focus status view model, which reacts to LaunchFinished itself.
            switch (i_args.PropertyName)
            {
                case "IsOpenOrCreate":
                    if (this.CommonStatusViewModel.DocumentViewModel.IsOpenOrCreate)
                    {
                        // This if has no braces, so only the launch call depends on it.
                        if (!this.CommonStatusViewModel.LaunchFinished)

                            // Performed to raise a startup completion event.
                            this.CommonStatusViewModel.OnLaunchFinishedHandler(
                                    EventArgs.Empty);

                        if (!this.CommonStatusViewModel.CanEdit)
                        {
                            // Sets that are pages of the document can be edited.
                            this.CommonStatusViewModel.OnCanEditHandler();
                        }
                    }
                    break;
            }

        }

        /// <summary>
        /// Execute processing for rotating the pages of the document.
        /// </summary>
        /// <param name="i_parameter">Command argument.</param>
        private void rotatePageExecute(object i_parameter)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("rotatePageExecute"), "Argument1 = {0}", i_parameter);

                // The parameter must be a CDtTriggerActionCommandArgs whose CommandParameter is a
                // DtRotateAngle. Otherwise the next line throws.
                CDtTriggerActionCommandArgs eventArgs = i_parameter as CDtTriggerActionCommandArgs;
                this.CommonStatusViewModel.CommonEditCommands.RotateCurrentPageExecute((DtRotateAngle)eventArgs.CommandParameter);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("rotatePageExecute"));
            }
        }

        /// <summary>
        /// Whether or not the pages of the document can be rotate.
        /// </summary>
        /// <param name="i_parameter">Rotate the parameter.</param>
        /// <returns>If you can rotate true, and false if you can not rotate.
        /// <list type="bullet">
        /// <item><description>true: You can rotation.</description></item>
        /// <item><description>false: You can not rotation.</description></item>
        /// </list>
        /// </returns>

        // Suppress the CA warning of the corresponding position.Because there is a careful examination.
        [SuppressMessage(
            "Microsoft.Usage",
            "CA2223:MembersShouldDifferByMoreThanReturnType",
            Justification = "There is not going to be a problem because there has been a careful examination.")]
        private bool canRotatePageExecute(object i_parameter)
        {
            // Can rotate judgement result of page.
            bool returnType = true;

            // Any exception from the check turns into false, so a failing check disables the
            // command instead of escaping from CanExecute.
            try
            {
                // Get the judgment processing results of the page rotation by the common editing functions.
                returnType = this.CommonStatusViewModel.CommonEditCommands.CanRotateCurrentPageExecute();
            }
            catch (Exception)
            {
                returnType = false;
            }

            return returnType;

        }

        /// <summary>
        /// ContextMenuOpening event handlers.
        /// </summary>
        /// <param name="i_parameter">Parameter.</param>
        private void contextMenuOpeningExecute(object i_parameter)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("contextMenuOpeningExecute"), "Argument1 = {0}", i_parameter);

                // This needs a CDtTriggerActionCommandArgs whose associated object is a
                // ScrollViewer inside a CDtImageWorkPane. None of these lookups is null-checked.
                CDtTriggerActionCommandArgs args =
                    i_parameter as CDtTriggerActionCommandArgs;
                ScrollViewer associatedObject = args.AssociatedObject as ScrollViewer;
                CDtImageWorkPane editView =
                    CDtCommonUIControlsUtility.FindDependencyObjectFromChild<CDtImageWorkPane>(associatedObject);
                // TryFindResource searches up the element tree and then application resources. It
                // returns null when the key is absent, and as gives null for a non-ContextMenu,
                // which is passed on unchanged.
                ContextMenu contextMenu = editView.TryFindResource("WorkPaneContext") as ContextMenu;
                this.CommonStatusViewModel.ManuscriptWorkPaneViewModel.SetContextMenu(contextMenu);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("contextMenuOpeningExecute"));
            }
        }
        #endregion
    }
}
