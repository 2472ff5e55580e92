/*
 * Drives a pane that splits its height between an object pallet and a property area, with a
 * GridSplitter between them. It listens to the status view model and its Common object, and uses
 * those changes to keep the shown annotation type and the property view's enabled state current.
 * Editing commands are fetched lazily from the status view model's routed command manager and
 * cached. The first Loaded event restores a saved property area height. Each size change or pallet
 * layout update recomputes the splitter limits for both areas, and SaveConfigPalletPaneData writes
 * the group expansion states and current height back to settings.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.FileControl;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel
{
    /// <summary>
    /// Viewmodel Side of Property Pane
    /// </summary>
    internal class CDtPropertyPaneViewModel : CDtViewModelBase, IDisposable
    {
        #region "Field"

        /// <summary>
        /// Dispose flag
        /// </summary>
        bool m_disposed;

        /// <summary>
        /// Becomes true once loadedExecute has applied the saved height, so later Loaded events do
        /// not reset a height the user has since changed.
        /// </summary>
        private bool m_isReflectedSettingsData = false;

        /// <summary>Annotation status viewmodel</summary>
        private CDtAnnotationStatusViewModel _annotationStatusViewModel;

        /// <summary>Prepare work pane operation viewmodel</summary>
        private CDtPrepareWorkPaneOperationViewModel _prepareWorkPaneOperationViewModel;

        /// <summary>Property Area State</summary>
        private GridLength _propertyAreaHeight = new GridLength(0, GridUnitType.Pixel);

        /// <summary>Current Annotation Type</summary>
        private AnnotationTypes _displayAnnotationType;

        /// <summary>Annotation ObjectPallet viewModel</summary>
        private CDtObjectPalletViewModel _objectPalletViewModel;

        /// <summary>Annotation PropertyView ViewModel</summary>
        private CDtAnnotationPropertyViewModel _annotationPropertyViewModel;

        /// <summary>Max height of Property Area</summary>
        private double _propertyAreaMaxHeight = double.NaN;
        /// <summary>Min height of Property Area</summary>
        private double _propertyAreaMinHeight;

        /// <summary>My height of Property Area</summary>
        private double _propertyAreaActualHeight = double.NaN;

        /// <summary>
        /// [Delete] RelayCommand
        /// </summary>
        private ICommand _deleteAnnotationCommand;

        /// <summary>
        /// [Cut] RelayCommand
        /// </summary>
        private ICommand _cutCommand;

        /// <summary>
        /// [Copy] RelayCommand
        /// </summary>
        private ICommand _copyCommand;

        /// <summary>
        /// [Select All] RelayCommand
        /// </summary>
        private ICommand _selectAllCommand;

        /// <summary>
        /// [RotatePage] RelayCommand
        /// </summary>
        private ICommand _rotatePageCommand;

        /// <summary>Page Loaded RelayCommand</summary>
        private CDtIntegrateRelayCommand _loadedCommand;

        /// <summary>SizeChanged RelayCommand</summary>
        private CDtIntegrateRelayCommand _sizeChangedCommand;

        /// <summary>ObjectPalletLayout Updated RelayCommand</summary>
        private CDtIntegrateRelayCommand _objectPalletLayoutUpdatedCommand;

        #endregion "Field"

        #region "Peroperty"

        /// <summary>
        /// Getter and setter Annotation status viewmodel
        /// </summary>
        public CDtAnnotationStatusViewModel AnnotationStatusViewModel
        {
            get
            {
                return _annotationStatusViewModel;
            }
            set
            {
                // Assigning here only swaps the reference and raises the notification; the
                // PropertyChanged handlers are attached in the constructor and are not moved to a
                // new instance.
                if (_annotationStatusViewModel != value)
                {
                    _annotationStatusViewModel = value;

                    NotifyPropertyChanged("AnnotationStatusViewModel");
                }
            }
        }

        /// <summary>
        /// Getter and setter Prepare work pane operation viewmodel
        /// </summary>
        public CDtPrepareWorkPaneOperationViewModel PrepareWorkPaneOperationViewModel
        {
            get
            {
                return _prepareWorkPaneOperationViewModel;
            }
            set
            {
                if (_prepareWorkPaneOperationViewModel != value)
                {
                    _prepareWorkPaneOperationViewModel = value;

                    NotifyPropertyChanged("PrepareWorkPaneOperationViewModel");
                }
            }
        }

        /// <summary>
        /// Current Annotation Type
        /// </summary>
        public AnnotationTypes AnnotationType
        {
            get
            {
                return _displayAnnotationType;
            }
            set
            {
                if (_displayAnnotationType != value)
                {
                    _displayAnnotationType = value;
                    // Raised from annotationStatusViewModelPropertyChanged whenever the current
                    // annotation settings change, including the change to None when the settings
                    // become null.
                    NotifyPropertyChanged("AnnotationType");
                }
            }
        }

        /// <summary>
        /// ObjectPallet ViewModel
        /// </summary>
        public CDtObjectPalletViewModel ObjectPalletViewModel
        {
            get
            {
                return _objectPalletViewModel;
            }
        }

        /// <summary>
        /// AnnotationProperty ViewModel
        /// </summary>
        public CDtAnnotationPropertyViewModel AnnotationPropertyViewModel
        {
            get
            {
                return _annotationPropertyViewModel;
            }
        }

        /// <summary>
        /// Height of Property Area
        /// GridLength
        /// </summary>
        public GridLength PropertyAreaHeight
        {
            get
            {
                return _propertyAreaHeight;
            }
            // Starts as 0 pixels and is replaced by the saved pixel height on the first Loaded
            // event when settings hold a value.
            set
            {
                if (_propertyAreaHeight != value)
                {
                    _propertyAreaHeight = value;

                    NotifyPropertyChanged("PropertyAreaHeight");
                }
            }
        }

        /// <summary>
        /// Min height of Property Area
        /// </summary>
        public double PropertyAreaMinHeight
        {
            get
            {
                return _propertyAreaMinHeight;
            }
            set
            {
                if (_propertyAreaMinHeight != value)
                {
                    _propertyAreaMinHeight = value;

                    NotifyPropertyChanged("PropertyAreaMinHeight");
                }
            }
        }

        /// <summary>
        /// Max height of Property Area
        /// </summary>
        public double PropertyAreaMaxHeight
        {
            get
            {
                return _propertyAreaMaxHeight;
            }
            // Starts as NaN until changeGridSplitterRange finds a non-negative maximum; while it
            // is NaN, the minimum check there fails and the minimum is forced to 0. Because NaN !=
            // NaN is true, assigning NaN always raises the notification.
            set
            {
                if (_propertyAreaMaxHeight != value)
                {
                    _propertyAreaMaxHeight = value;

                    NotifyPropertyChanged("PropertyAreaMaxHeight");
                }
            }
        }

        /// <summary>
        /// My height of Property Area
        /// </summary>
        public double PropertyAreaActualHeight
        {
            get
            {
                return _propertyAreaActualHeight;
            }
            // Stays NaN until something assigns it, and SaveConfigPalletPaneData writes no height
            // while it is NaN.
            set
            {
                if (_propertyAreaActualHeight != value)
                {
                    _propertyAreaActualHeight = value;

                    NotifyPropertyChanged("PropertyAreaActualHeight");
                }
            }
        }

        #endregion "Peroperty"

        #region "Construct & Dissconstruct"

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_statusViewModel">Annotation Status Viewmodel</param>
        /// <param name="i_prepareWorkPaneOperationVM">Prepare work pane operation viewmodel</param>
        internal CDtPropertyPaneViewModel(CDtAnnotationStatusViewModel i_statusViewModel, CDtPrepareWorkPaneOperationViewModel i_prepareWorkPaneOperationVM)
        {
            // A null status view model skips the event wiring, yet it is still handed to both
            // child view models created below.
            this._annotationStatusViewModel = i_statusViewModel;

            if (_annotationStatusViewModel != null)
            {
                this._annotationStatusViewModel.PropertyChanged += new PropertyChangedEventHandler(annotationStatusViewModelPropertyChanged);
                // Common is dereferenced without a check, so a non-null status view model must
                // expose a non-null Common here.
                _annotationStatusViewModel.Common.PropertyChanged += commonAccessPropertyChangedEventHandler;
            }

            // This view model and the pallet view model are created and owned here, and both are
            // disposed in Dispose(bool). The two view models passed in are only released there,
            // never disposed.
            this._annotationPropertyViewModel = new CDtAnnotationPropertyViewModel(i_statusViewModel);
            this._prepareWorkPaneOperationViewModel = i_prepareWorkPaneOperationVM;
            //ObjectPallet ViewModel
            this._objectPalletViewModel = new CDtObjectPalletViewModel(i_statusViewModel, this._prepareWorkPaneOperationViewModel);
        }

        #endregion "Construct & Dissconstruct"

        #region "Commands"

        /// <summary>
        /// Delete Annotation RelayCommand
        /// </summary>
        public ICommand DeleteAnnotationCommand
        {
            get
            {
                if (_deleteAnnotationCommand == null)
                {
                    // Fetched on first access and cached, so bindings always receive the same
                    // command. AnnotationStatusViewModel must be non-null at that moment, which is
                    // no longer true after Dispose.
                    _deleteAnnotationCommand = AnnotationStatusViewModel.RoutedCommandManager.GetRoutedCommand(Integrate.Editor.ViewModel.DtCommandList.DeleteAnnotationCommand);
                }
                return _deleteAnnotationCommand;
            }
        }

        /// <summary>
        /// Cut Annotation RelayCommand
        /// </summary>
        public ICommand CutCommand
        {
            get
            {
                if (_cutCommand == null)
                {
                    _cutCommand = AnnotationStatusViewModel.RoutedCommandManager.GetRoutedCommand(Integrate.Editor.ViewModel.DtCommandList.Cut);
                }
                return _cutCommand;
            }
        }

        /// <summary>
        /// Copy Annotation RelayCommand
        /// </summary>
        public ICommand CopyCommand
        {
            get
            {
                if (_copyCommand == null)
                {
                    _copyCommand = AnnotationStatusViewModel.RoutedCommandManager.GetRoutedCommand(Integrate.Editor.ViewModel.DtCommandList.Copy);
                }
                return _copyCommand;
            }
        }

        /// <summary>
        /// Select All RelayCommand
        /// </summary>
        public ICommand SelectAllCommand
        {
            get
            {
                if (_selectAllCommand == null)
                {
                    _selectAllCommand = AnnotationStatusViewModel.RoutedCommandManager.GetRoutedCommand(Integrate.Editor.ViewModel.DtCommandList.SelectAll);
                }
                return _selectAllCommand;
            }
        }

        /// <summary>
        /// Rotate Page RelayCommand
        /// </summary>
        public ICommand RotatePageCommand
        {
            get
            {
                if (_rotatePageCommand == null)
                {
                    _rotatePageCommand = AnnotationStatusViewModel.RoutedCommandManager.GetRoutedCommand(Integrate.Editor.ViewModel.DtCommandList.RotatePage);
                }
                return _rotatePageCommand;
            }
        }

        /// <summary>Page Loaded RelayCommand</summary>
        public ICommand LoadedCommand
        {
            get
            {
                if (_loadedCommand == null)
                {
                    // Built on first access and cached, so a view binding it repeatedly gets one
                    // instance routed to loadedExecute.
                    _loadedCommand = new CDtIntegrateRelayCommand(loadedExecute, false);
                }
                return _loadedCommand;
            }
        }

        /// <summary>SizeChanged RelayCommand</summary>
        public ICommand SizeChangedCommand
        {
            get
            {
                if (_sizeChangedCommand == null)
                {
                    // Routed to sizeChangedExecute, which recomputes the splitter limits from the
                    // pane passed as the command parameter.
                    _sizeChangedCommand = new CDtIntegrateRelayCommand(sizeChangedExecute);
                }
                return _sizeChangedCommand;
            }
        }

        /// <summary>ObjectPalletLayout Updated RelayCommand</summary>
        public ICommand ObjectPalletLayoutUpdatedCommand
        {
            get
            {
                if (_objectPalletLayoutUpdatedCommand == null)
                {
                    // Shares the splitter range computation with SizeChangedCommand, so limits
                    // stay right when the pallet's own layout changes without the pane resizing.
                    _objectPalletLayoutUpdatedCommand = new CDtIntegrateRelayCommand(objectPalletLayoutUpadatedExecute, false);
                }
                return _objectPalletLayoutUpdatedCommand;
            }
        }

        #endregion Commands

        #region "Destractor & Dispose"

        /// <summary>
        /// IDisposable Method Implementation
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // Nothing is left for a finalizer, because Dispose(bool) only does work on the
            // disposing path.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose() existing resources.
        /// </summary>
        /// <param name="i_disposing">
        /// Indicates whether this instance is under finalization.
        /// If true, any method/property may refer to any reference type & static members.
        /// </param>
        protected virtual void Dispose(bool i_disposing)
        {
            // Runs once. A repeated Dispose call, or a call with i_disposing false, does nothing.
            if (i_disposing && !m_disposed)
            {

                if (PrepareWorkPaneOperationViewModel != null)
                {
                    this._prepareWorkPaneOperationViewModel = null;
                }

                if (AnnotationStatusViewModel != null)
                {
                    // The Common handler is removed first, because once the reference is cleared
                    // below the Common object can no longer be reached.
                    _annotationStatusViewModel.Common.PropertyChanged -= commonAccessPropertyChangedEventHandler;

                    // A fresh delegate for the same method and target compares equal to the one
                    // added in the constructor, so this removes it.
                    this._annotationStatusViewModel.PropertyChanged -= new PropertyChangedEventHandler(annotationStatusViewModelPropertyChanged);

                    this._annotationStatusViewModel = null;
                }

                if (this._annotationPropertyViewModel != null)
                {
                    // The child view models are disposed before their references are dropped,
                    // which releases whatever they hold.
                    this._annotationPropertyViewModel.Dispose();
                    this._annotationPropertyViewModel = null;
                }

                if (this._objectPalletViewModel != null)
                {
                    this._objectPalletViewModel.Dispose();
                    this._objectPalletViewModel = null;
                }

                // Set only after cleanup, so a throw partway through leaves the flag false and a
                // later call runs again.
                this.m_disposed = true;
            }
        }

        #endregion Destractor & Dispose

        #region "Method"

        /// <summary>
        /// SaveFile to User Setting
        /// </summary>
        internal void SaveConfigPalletPaneData()
        {
            try
            {
                // Errors anywhere in the save are logged and swallowed, so a failed write never
                // reaches the caller; the finally block still logs the end.
                CDtDefines.LOGGER.LogFunctionStart(string.Format(CultureInfo.CurrentCulture,"{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name)
                                                    ,null);
                // A new settings object receives only the keys that have values below, then saves
                // them all at once.
                IDtSettingData data = new CDtSettingData();
                // IsSelectGroupExpanded
                if(ObjectPalletViewModel.IsSelectGroupExpanded.HasValue)
                {
                    // bool.ToString writes "True" or "False". A group whose expansion state is
                    // null is left out rather than written as empty.
                    data.Write(SettingDatas.IsSelectGroupExpanded, ObjectPalletViewModel.IsSelectGroupExpanded.Value.ToString());
                }

                // IsObjectGroupExpanded
                if(ObjectPalletViewModel.IsObjectGroupExpanded.HasValue)
                {
                    data.Write(SettingDatas.IsObjectGroupExpanded, ObjectPalletViewModel.IsObjectGroupExpanded.Value.ToString());
                }

                // IsStampGroupExpanded
                if(ObjectPalletViewModel.IsStampGroupExpanded.HasValue)
                {
                    data.Write(SettingDatas.IsStampGroupExpanded, ObjectPalletViewModel.IsStampGroupExpanded.Value.ToString());
                }

                // IsManuscriptTextGroupExpanded
                if(ObjectPalletViewModel.IsManuscriptTextGroupExpanded.HasValue)
                {
                    data.Write(SettingDatas.IsManuscriptTextGroupExpanded, ObjectPalletViewModel.IsManuscriptTextGroupExpanded.Value.ToString());
                }

                // IsFavoriteGroupExpanded
                if(ObjectPalletViewModel.IsFavoriteGroupExpanded.HasValue)
                {
                    data.Write(SettingDatas.IsFavoriteGroupExpanded, ObjectPalletViewModel.IsFavoriteGroupExpanded.Value.ToString());
                }

                // PropertyAreaActualHeight
                if (!double.IsNaN(PropertyAreaActualHeight))
                {
                    // Written with the invariant culture to match the invariant parse in
                    // loadedExecute; for example 250.5 is stored as "250.5", never "250,5".
                    data.Write(SettingDatas.PropertyAreaActualHeight, PropertyAreaActualHeight.ToString(CultureInfo.InvariantCulture));
                }

                // Persists every value written above. Nothing is saved to disk until this call.
                data.SaveFile();
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(string.Format(CultureInfo.CurrentCulture,"{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// Annotation Status ViewModel Property Changed Eventhandler
        /// </summary>
        /// <param name="i_sender">Event Sender</param>
        /// <param name="io_e">Event Handler Argument</param>
        private void annotationStatusViewModelPropertyChanged(object i_sender, PropertyChangedEventArgs io_e)
        {
            // Property names are matched ordinally, so only the exact spellings trigger an update;
            // all other notifications are ignored.
            if ("CurrentAnnotationSettings".Equals(io_e.PropertyName, StringComparison.Ordinal))
            {
                if (_annotationStatusViewModel.CurrentAnnotationSettings != null)
                {
                    AnnotationType = AnnotationStatusViewModel.CurrentAnnotationSettings.AnnotationType;
                }
                else
                {
                    // Null settings mean nothing is selected, so the pane shows
                    // AnnotationTypes.None.
                    AnnotationType = AnnotationTypes.None;
                }
                // Runs after AnnotationType has been updated in either branch, so the property
                // view refreshes for the newly selected or cleared settings.
                _annotationPropertyViewModel.UpdatePropertyPane();
            }
            else if ("CurrentEditMode".Equals(io_e.PropertyName, StringComparison.Ordinal))
            {
                // An edit mode change can switch the pane on or off without any change of the
                // selected settings.
                _annotationPropertyViewModel.UpdateIsProperyPaneEnabled();
            }
        }

        /// <summary>
        /// Handles the Common object's notifications. A change in whether the document is editable
        /// re-evaluates the same enabled state as an edit mode change.
        /// </summary>
        private void commonAccessPropertyChangedEventHandler(object i_sender, PropertyChangedEventArgs io_e)
        {
            if ("IsEditableDocument".Equals(io_e.PropertyName, StringComparison.Ordinal))
            {
                _annotationPropertyViewModel.UpdateIsProperyPaneEnabled();
            }
        }

        /// <summary>loaded Execute</summary>
        /// <param name="i_parameter">Parameter</param>
        private void loadedExecute(object i_parameter)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + ".loadedExecute", "i_parameter={0}",
                    i_parameter);
                // The parameter must be a FrameworkElement for the restore to run, although it is
                // not otherwise used. Until the restore runs, each Loaded event retries it.
                if (!m_isReflectedSettingsData && i_parameter is FrameworkElement)
                {
                    // A missing or empty stored value leaves the initial height of 0 pixels in
                    // place.
                    string height=new CDtSettingData().Read(SettingDatas.PropertyAreaActualHeight);
                    if(!string.IsNullOrEmpty(height))
                    {
                        // A malformed stored value throws here with no catch in this method. The
                        // exception propagates, the flag stays false, and the next Loaded event
                        // tries again.
                        double actHeight=Convert.ToDouble(height,CultureInfo.InvariantCulture);
                        PropertyAreaHeight=new GridLength(actHeight,GridUnitType.Pixel);
                    }
                    // Set even when nothing was stored, so an empty setting is read only once.
                    m_isReflectedSettingsData = true;
                }
            }
            finally 
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + ".loadedExecute");
            }
        }

        /// <summary>sizeChanged Execute</summary>
        /// <param name="i_parameter">Parameter</param>
        private void sizeChangedExecute(object i_parameter)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + ".sizeChangedExecute", "i_parameter={0}",
                    i_parameter);
                // A parameter that is not a FrameworkElement becomes null here, and
                // changeGridSplitterRange then throws when it uses the pane; its catch logs and
                // rethrows.
                changeGridSplitterRange(i_parameter as FrameworkElement);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + ".sizeChangedExecute");
            }
        }

        /// <summary>ObjectPalletLayout Updated Execute</summary>
        /// <param name="i_parameter">Parameter</param>
        private void objectPalletLayoutUpadatedExecute(object i_parameter)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + ".objectPalletLayoutUpadatedExecute",
                    "i_parameter={0}", i_parameter);
                // Same computation as the size change handler, triggered when the pallet's layout
                // updates instead.
                changeGridSplitterRange(i_parameter as FrameworkElement);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + ".objectPalletLayoutUpadatedExecute");
            }
        }

        /// <summary>
        /// Example: pane ActualHeight 600, pallet range Min 100 and Max 400, splitter 5. The
        /// property area maximum becomes 600-100-5 = 495 and its minimum 600-400-5 = 195. If the
        /// pallet Max were 700, the minimum would be -105 and is set to 0 instead.
        /// </summary>
        private void changeGridSplitterRange(FrameworkElement i_propertyPane)
        {
            try
            {
                CDtDefines.LOGGER.LogComment(0u, GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + " IN", string.Empty);

                // Calcurate Ojbect pallet height range
                CDtRange data = ObjectPalletViewModel.GetHeightRange(i_propertyPane);

                // The pallet limits are taken from the same range that sizes the property area
                // below, so the two areas' limits stay complementary.
                ObjectPalletViewModel.ObjectPalletMinHeight = data.Min;
                ObjectPalletViewModel.ObjectPalletMaxHeight = data.Max;

                // The splitter's ActualHeight is subtracted in both formulas below; if no
                // GridSplitter comes back, the next computation throws and the exception is
                // rethrown.
                GridSplitter gridSplitter = CDtCommonUIControlsUtility.FindDependencyObjectFromChild<GridSplitter>(i_propertyPane);

                // Calcurate Ojbect propertyPane height range
                // Maximum height of property pane
                double propertyPaneMaxHeight = i_propertyPane.ActualHeight - data.Min - gridSplitter.ActualHeight;
                // A negative result (pane shorter than pallet minimum plus splitter) leaves the
                // previous maximum unchanged rather than applying it.
                if (propertyPaneMaxHeight >= 0)
                {
                    PropertyAreaMaxHeight = propertyPaneMaxHeight;
                }

                // Minimum height of property pane
                double propertyPaneMinHeight = i_propertyPane.ActualHeight - data.Max - gridSplitter.ActualHeight;
                // The minimum must lie between 0 and the current maximum. A NaN maximum or a
                // minimum above it fails the test and falls back to 0, so the minimum never
                // exceeds the maximum.
                if (0 <= propertyPaneMinHeight && propertyPaneMinHeight <= PropertyAreaMaxHeight)
                {
                    PropertyAreaMinHeight = propertyPaneMinHeight;
                }
                else
                {
                    PropertyAreaMinHeight = 0d;
                }
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                // The exception is rethrown after logging, so the command that triggered the
                // resize still sees the failure.
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogComment(0u, GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + " OUT", string.Empty);
            }
        }

        #endregion "Method"
    }
}
