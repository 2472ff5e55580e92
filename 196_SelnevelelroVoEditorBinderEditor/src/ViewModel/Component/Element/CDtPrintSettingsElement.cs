using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Input;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Common.PrintSettings;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.CommonUI.Controls.Common;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;
using Selnevel.elroVo.Editor.Binder.Editor.Behavior;
using Selnevel.elroVo.Editor.Binder.Editor.Processor;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Utility;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Controls.Common;
using Selnevel.elroVo.Editor.Integrate.Editor;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Exceptions;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Component.Element
{
    /// <summary>Print settings Element.</summary>
    public class CDtPrintSettingsElement : INotifyPropertyChanged, IDisposable, IDtPrintSettingsAlternative
    {
        # region Constants.

        /// <summary>The class name of outputting log.</summary>
        private const string LOG_CLASS_NAME = "CDtPrintSettingsElement";

        /// <summary>The property name of initialization is complete.</summary>
        private const string PROPERTY_NAME_INITIALIZE_COMPLETED = "InitializeCompleted";

        /// <summary>The property name of binding margin settings Visibility.</summary>
        private const string PROPERTY_NAME_BINDING_MARGIN_SETTINGS_VISIBILITY = "BindingMarginSettingsVisibility";

        /// <summary>The property name of booklet detail settings Visibility.</summary>
        private const string PROPERTY_NAME_BOOKLET_DETAIL_SETTINGS_VISIBILITY = "BookletDetailSettingsVisibility";

        /// <summary>The property name of output settings Visibility.</summary>
        private const string PROPERTY_NAME_OUTPUT_SETTINGS_VISIBILITY = "OutputSettingsVisibility";

        /// <summary>The property name of decoration settings Visibility.</summary>
        private const string PROPERTY_NAME_DECORATION_SETTINGS_VISIBILITY = "DecorationSettingsVisibility";

        # endregion
        # region Private field.

        /// <summary>Whether this object has been already disposed or not.</summary>
        private bool m_disposed;

        /// <summary>ViewModel of the binder state.</summary>
        private CDtBinderStatusViewModel m_binderStatusViewModel;

        /// <summary>It's the backing store for the ControlDataUtility.</summary>
        private CDtPrintSettingsControlDataUtility _printSettingsControlDataUtility;

        /// <summary>It's during the process which update the property.</summary>
        private bool m_isUpdating;

        /// <summary>Whether the default print settings data has been initialized.</summary>
        private bool m_initializedDefaultPrintSettingsData;

        /// <summary>Whether initializing print settings data is complete.</summary>
        private bool _initializeCompleted;

        /// <summary>It's the backing store for the ControlDataCreator.</summary>
        private CDtPrintSettingsControlDataCreator _controlDataCreator;

        /// <summary>It's the backing store for the PrintSettingsProcessor.</summary>
        private CDtPrintSettingsProcessor _printSettingsProcessor;

        /// <summary>Cache of binder change event data.</summary>
        private CDtBinderChangeEventArgs m_binderChangedDataCache;

        /// <summary>The number of history operation of Document Print Settings.</summary>
        private ulong m_documentPrintSettingsChangedCount;

        /// <summary>It's the backing store for the PaperSize.</summary>
        private CDtPrintSettingsBasicItemsControlData _paperSize;

        /// <summary>It's the backing store for the PaperOrient.</summary>
        private CDtPrintSettingsBasicItemsControlData _paperOrient;

        /// <summary>It's the backing store for the PageLayout.</summary>
        private CDtPrintSettingsBasicItemsControlData _pageLayout;

        /// <summary>It's the backing store for the PageLayoutOrder.</summary>
        private CDtPrintSettingsBasicItemsControlData _pageLayoutOrder;

        /// <summary>It's the backing store for the ChapterEnd.</summary>
        private CDtPrintSettingsBasicItemsControlData _chapterEnd;

        /// <summary>It's the backing store for the PrintMode.</summary>
        private CDtToggleButtonControlData _printMode;

        /// <summary>It's the backing store for the ColorMode.</summary>
        private CDtPrintSettingsBasicItemsControlData _colorMode;

        /// <summary>It's the backing store for the TwoToneColorCombinations.</summary>
        private CDtPrintSettingsBasicItemsControlData _twoToneColorCombinations;

        /// <summary>It's the backing store for the PrintStyle.</summary>
        private CDtPrintSettingsBasicItemsControlData _printStyle;

        /// <summary>It's the backing store for the BindingLocation.</summary>
        private CDtPrintSettingsBasicItemsControlData _bindingLocation;

        /// <summary>It's the backing store for the Staple.</summary>
        private CDtPrintSettingsBasicItemsControlData _staple;

        /// <summary>It's the backing store for the StaplePosition.</summary>
        private CDtPrintSettingsBasicItemsControlData _staplePosition;

        /// <summary>It's the backing store for the HolePunch.</summary>
        private CDtPrintSettingsBasicItemsControlData _holePunch;

        /// <summary>It's the backing store for the Fold.</summary>
        private CDtPrintSettingsBasicItemsControlData _fold;

        /// <summary>It's the backing store for the FoldPattern.</summary>
        private CDtPrintSettingsBasicItemsControlData _foldPattern;

        /// <summary>It's the backing store for the BookletType.</summary>
        private CDtPrintSettingsBasicItemsControlData _bookletType;

        /// <summary>It's the backing store for the BookOpening.</summary>
        private CDtPrintSettingsBasicItemsControlData _bookOpening;

        /// <summary>It's the backing store for the OutputMethod.</summary>
        private CDtPrintSettingsBasicItemsControlData _outputMethod;

        /// <summary>It's the backing store for the OutputOffset.</summary>
        private CDtToggleButtonControlData _outputOffset;

        /// <summary>It's the backing store for the OutputRotate.</summary>
        private CDtToggleButtonControlData _outputRotate;

        /// <summary>It's the backing store for the NumberOfCopiesForOffset.</summary>
        private CDtPrintSettingsCopiesData _numberOfCopiesForOffset;

        /// <summary>It's the backing store for the PaperSource.</summary>
        private CDtPrintSettingsBasicItemsControlData _paperSource;

        /// <summary>It's the backing store for the FrontCover.</summary>
        private CDtToggleButtonControlData _frontCover;

        /// <summary>It's the backing store for the BackCover.</summary>
        private CDtToggleButtonControlData _backCover;

        /// <summary>It's the backing store for the TabPaper.</summary>
        private CDtToggleButtonControlData _tabPaper;

        /// <summary>It's the backing store for the InsertedSheet.</summary>
        private CDtToggleButtonControlData _insertedSheet;

        /// <summary>It's the backing store for the SecurityPrint.</summary>
        private CDtToggleButtonControlData _securityPrint;

        /// <summary>It's the backing store for the PreviewWithColorMode.</summary>
        private CDtToggleButtonControlData _previewWithColorMode;

        /// <summary>It's the backing store for the Borderline.</summary>
        private CDtPrintSettingsBasicItemsControlData _borderline;

        /// <summary>It's the backing store for the ScaleAccordingPrintArea.</summary>
        private CDtToggleButtonControlData _scaleAccordingPrintArea;

        /// <summary> Selected Changed PrintSettings Command </summary>
        private CDtIntegrateRelayCommand _selectedChangedPrintSettingsCommand;

        /// <summary> Checked Changed PrintSettings Command </summary>
        private CDtIntegrateRelayCommand _checkedChangedPrintSettingsCommand;

        /// <summary> Checked Changed Settings Command </summary>
        private CDtIntegrateRelayCommand _checkedChangedSettingsCommand;

        /// <summary> Spin Box Value Changed Command </summary>
        private CDtIntegrateRelayCommand _spinBoxValueChangedCommand;

        /// <summary>SettingDetailBindingLocationCommand</summary>
        private CDtIntegrateRelayCommand _settingDetailBindingLocationCommand;

        /// <summary>SettingDetailBookletCommand</summary>
        private CDtIntegrateRelayCommand _settingDetailBookletCommand;

        /// <summary>SettingDetailPaperSourceCommand</summary>
        private CDtIntegrateRelayCommand _settingDetailPaperSourceCommand;

        /// <summary>SettingOutputOptionCommand</summary>
        private CDtIntegrateRelayCommand _settingOutputOptionCommand;

        /// <summary>ResetPrintSettingCommand</summary>
        private CDtIntegrateRelayCommand _resetPrintSettingCommand;

        /// <summary>The ICommand of First and last page.</summary>
        private ICommand _firstPageLastPageCommand;

        /// <summary>The ICommand of Print area setting.</summary>
        private ICommand _printAreaSettingCommand;
        # endregion.

        # region.Field with guard clause

        /// <summary>It's the backing store for the BindingMarginSettingsVisibility.</summary>
        private Visibility _bindingMarginSettingsVisibility = Visibility.Collapsed;

        /// <summary>It's the backing store for the BookletDetailSettingsVisibility.</summary>
        private Visibility _bookletDetailSettingsVisibility = Visibility.Collapsed;

        /// <summary>It's the backing store for the OutputSettingsVisibility.</summary>
        private Visibility _outputSettingsVisibility = Visibility.Collapsed;

        /// <summary>It's the backing store for the DecorationSettingsVisibility.</summary>
        private Visibility _decorationSettingsVisibility = Visibility.Collapsed;

        /// <summary>It's the backing store for the PrintAreaSettingVisibility.</summary>
        private Visibility _printAreaSettingVisibility = Visibility.Collapsed;

        /// <summary>It's the backing store for the FirstPageLastPageSettingsVisibility.</summary>
        private Visibility _firstPageLastPageSettingsVisibility = Visibility.Collapsed;
        # endregion

        # region Property.

        /// <summary>Gets it returns the ControlDataUtility.</summary>
        private CDtPrintSettingsControlDataUtility PrintSettingsControlDataUtility
        {
            get
            {
                if (_printSettingsControlDataUtility == null)
                {
                    // Building this table reads every control property, which creates each backing
                    // control. The table holds those exact instances. A control assigned through a
                    // setter afterwards is not in the table.
                    _printSettingsControlDataUtility = new CDtPrintSettingsControlDataUtility(
                        createTableOfBindingSourceKeyAndAttributeID(),
                        createTableOfBindingSourceKeyAndControlData());
                }

                return _printSettingsControlDataUtility;
            }
        }

        /// <summary>It obtains it can edit print settings.</summary>
        /// <returns>It can edit print settings or not.</returns>
        private bool CanEdit
        {
            get
            {
                bool bRes = false;
                // All five conditions must hold. The Binder edit mode must be current, the work
                // pane must be allowed to initialize, initial binding must have finished, no write
                // or bind may be in progress, and protection mode must be off. Every command's
                // CanExecute goes through here.
                if (m_binderStatusViewModel.CommonStatusViewModel.IsCurrentEditMode("Binder")
                    && m_binderStatusViewModel.InitializeStatus.HasFlag(DtBinderPluginInitializeStatus.CanInitializeWorkPane)
                    && InitializeCompleted
                    && !m_isUpdating
                    && !m_binderStatusViewModel.ProtectionMode)
                {
                    bRes = true;
                }

                return bRes;
            }
        }

        /// <summary>Gets a value indicating whether initializing print settings data is complete or not.</summary>
        public bool InitializeCompleted
        {
            get
            {
                return _initializeCompleted;
            }

            set
            {
                // Notifies only on an actual change. Setting the same value twice raises one
                // event.
                if (_initializeCompleted != value)
                {
                    _initializeCompleted = value;
                    OnPropertyChanged(PROPERTY_NAME_INITIALIZE_COMPLETED);
                }
            }
        }

        /// <summary>Gets it returns the control data creator.</summary>
        private CDtPrintSettingsControlDataCreator ControlDataCreator
        {
            get
            {
                if (_controlDataCreator == null)
                {
                    // Reading PrintSettingsControlDataUtility here builds both lookup tables first
                    // if needed. The creator receives only the attribute IDs, so PrintMode and
                    // PreviewWithColorMode, which have no entry there, are handled through
                    // PrintModeData and PreviewWithColorMode on the result.
                    _controlDataCreator = new CDtPrintSettingsControlDataCreator(m_binderStatusViewModel, PrintSettingsControlDataUtility.TableOfBindingSourceKeyAndAttributeID.Values);
                }

                return _controlDataCreator;
            }
        }

        /// <summary>Gets it returns the print settings processor.</summary>
        private CDtPrintSettingsProcessor PrintSettingsProcessor
        {
            get
            {
                if (_printSettingsProcessor == null)
                {
                    _printSettingsProcessor = new CDtPrintSettingsProcessor(m_binderStatusViewModel);
                }

                return _printSettingsProcessor;
            }
        }

        /// <summary>Gets or sets it returns the print settings data of the paper size.</summary>
        public CDtPrintSettingsBasicItemsControlData PaperSize
        {
            get
            {
                // Each control is created on first read and tied to its binding source key. The
                // same lazy pattern applies to every control property below.
                if (_paperSize == null)
                {
                    _paperSize = new CDtPrintSettingsBasicItemsControlData(DtBindingSourceKey.PaperSize);
                }

                return _paperSize;
            }

            set
            {
                // Assigning raises no PropertyChanged, so a view bound to the old instance keeps
                // showing it. The lookup tables also keep any instance they already hold.
                _paperSize = value;
            }
        }

        /// <summary>Gets or sets it returns the print settings data of the paper orient.</summary>
        public CDtPrintSettingsBasicItemsControlData PaperOrient
        {
            get
            {
                if (_paperOrient == null)
                {
                    _paperOrient = new CDtPrintSettingsBasicItemsControlData(DtBindingSourceKey.PaperOrient);
                }

                return _paperOrient;
            }

            set
            {
                _paperOrient = value;
            }
        }

        /// <summary>Gets or sets it returns the print settings data of the page layout.</summary>
        public CDtPrintSettingsBasicItemsControlData PageLayout
        {
            get
            {
                if (_pageLayout == null)
                {
                    _pageLayout = new CDtPrintSettingsBasicItemsControlData(DtBindingSourceKey.PageLayout);
                }

                return _pageLayout;
            }

            set
            {
                _pageLayout = value;
            }
        }

        /// <summary>Gets or sets it returns the print settings data of the page layout order.</summary>
        public CDtPrintSettingsBasicItemsControlData PageLayoutOrder
        {
            get
            {
                if (_pageLayoutOrder == null)
                {
                    _pageLayoutOrder = new CDtPrintSettingsBasicItemsControlData(DtBindingSourceKey.PageLayoutOrder);
                }

                return _pageLayoutOrder;
            }

            set
            {
                _pageLayoutOrder = value;
            }
        }

        /// <summary>Gets or sets it returns the print settings data of the chapter end.</summary>
        public CDtPrintSettingsBasicItemsControlData ChapterEnd
        {
            get
            {
                if (_chapterEnd == null)
                {
                    _chapterEnd = new CDtPrintSettingsBasicItemsControlData(DtBindingSourceKey.ChapterEnd);
                }

                return _chapterEnd;
            }

            set
            {
                _chapterEnd = value;
            }
        }

        /// <summary>Gets or sets it returns the print settings data of the print mode.</summary>
        public CDtToggleButtonControlData PrintMode
        {
            get
            {
                if (_printMode == null)
                {
                    _printMode = new CDtToggleButtonControlData(DtBindingSourceKey.PrintMode);
                }

                return _printMode;
            }

            set
            {
                _printMode = value;
            }
        }

        /// <summary>Gets or sets it returns the print settings data of the color mode.</summary>
        public CDtPrintSettingsBasicItemsControlData ColorMode
        {
            get
            {
                if (_colorMode == null)
                {
                    _colorMode = new CDtPrintSettingsBasicItemsControlData(DtBindingSourceKey.ColorMode);
                }

                return _colorMode;
            }

            set
            {
                _colorMode = value;
            }
        }

        /// <summary>Gets or sets it returns the print settings data of the two tone color combinations.</summary>
        public CDtPrintSettingsBasicItemsControlData TwoToneColorCombinations
        {
            get
            {
                if (_twoToneColorCombinations == null)
                {
                    _twoToneColorCombinations = new CDtPrintSettingsBasicItemsControlData(DtBindingSourceKey.TwoToneColorCombinations);
                }

                return _twoToneColorCombinations;
            }

            set
            {
                _twoToneColorCombinations = value;
            }
        }

        /// <summary>Gets or sets it returns the print settings data of the print style.</summary>
        public CDtPrintSettingsBasicItemsControlData PrintStyle
        {
            get
            {
                if (_printStyle == null)
                {
                    _printStyle = new CDtPrintSettingsBasicItemsControlData(DtBindingSourceKey.PrintStyle);
                }

                return _printStyle;
            }

            set
            {
                _printStyle = value;
            }
        }

        /// <summary>Gets or sets it returns the print settings data of the binding location.</summary>
        public CDtPrintSettingsBasicItemsControlData BindingLocation
        {
            get
            {
                if (_bindingLocation == null)
                {
                    _bindingLocation = new CDtPrintSettingsBasicItemsControlData(DtBindingSourceKey.BindingLocation);
                }

                return _bindingLocation;
            }

            set
            {
                _bindingLocation = value;
            }
        }

        /// <summary>Gets or sets it returns the print settings data of the staple.</summary>
        public CDtPrintSettingsBasicItemsControlData Staple
        {
            get
            {
                if (_staple == null)
                {
                    _staple = new CDtPrintSettingsBasicItemsControlData(DtBindingSourceKey.Staple);
                }

                return _staple;
            }

            set
            {
                _staple = value;
            }
        }

        /// <summary>Gets or sets it returns the print settings data of the staple position.</summary>
        public CDtPrintSettingsBasicItemsControlData StaplePosition
        {
            get
            {
                if (_staplePosition == null)
                {
                    _staplePosition = new CDtPrintSettingsBasicItemsControlData(DtBindingSourceKey.StaplePosition);
                }

                return _staplePosition;
            }

            set
            {
                _staplePosition = value;
            }
        }

        /// <summary>Gets or sets it returns the print settings data of the hole punch.</summary>
        public CDtPrintSettingsBasicItemsControlData HolePunch
        {
            get
            {
                if (_holePunch == null)
                {
                    _holePunch = new CDtPrintSettingsBasicItemsControlData(DtBindingSourceKey.HolePunch);
                }

                return _holePunch;
            }

            set
            {
                _holePunch = value;
            }
        }

        /// <summary>Gets or sets it returns the print settings data of the fold.</summary>
        public CDtPrintSettingsBasicItemsControlData Fold
        {
            get
            {
                if (_fold == null)
                {
                    _fold = new CDtPrintSettingsBasicItemsControlData(DtBindingSourceKey.Fold);
                }

                return _fold;
            }

            set
            {
                _fold = value;
            }
        }

        /// <summary>Gets or sets it returns the print settings data of the fold pattern.</summary>
        public CDtPrintSettingsBasicItemsControlData FoldPattern
        {
            get
            {
                if (_foldPattern == null)
                {
                    _foldPattern = new CDtPrintSettingsBasicItemsControlData(DtBindingSourceKey.FoldPattern);
                }

                return _foldPattern;
            }

            set
            {
                _foldPattern = value;
            }
        }

        /// <summary>Gets or sets it returns the print settings data of the booklet type.</summary>
        public CDtPrintSettingsBasicItemsControlData BookletType
        {
            get
            {
                if (_bookletType == null)
                {
                    _bookletType = new CDtPrintSettingsBasicItemsControlData(DtBindingSourceKey.BookletType);
                }

                return _bookletType;
            }

            set
            {
                _bookletType = value;
            }
        }

        /// <summary>Gets or sets it returns the print settings data of the book opening.</summary>
        public CDtPrintSettingsBasicItemsControlData BookOpening
        {
            get
            {
                if (_bookOpening == null)
                {
                    _bookOpening = new CDtPrintSettingsBasicItemsControlData(DtBindingSourceKey.BookOpening);
                }

                return _bookOpening;
            }

            set
            {
                _bookOpening = value;
            }
        }

        /// <summary>Gets or sets it returns the print settings data of the output method.</summary>
        public CDtPrintSettingsBasicItemsControlData OutputMethod
        {
            get
            {
                if (_outputMethod == null)
                {
                    _outputMethod = new CDtPrintSettingsBasicItemsControlData(DtBindingSourceKey.OutputMethod);
                }

                return _outputMethod;
            }

            set
            {
                _outputMethod = value;
            }
        }

        /// <summary>Gets or sets it returns the print settings data of the output offset.</summary>
        public CDtToggleButtonControlData OutputOffset
        {
            get
            {
                if (_outputOffset == null)
                {
                    _outputOffset = new CDtToggleButtonControlData(DtBindingSourceKey.OutputOffset);
                }

                return _outputOffset;
            }

            set
            {
                _outputOffset = value;
            }
        }

        /// <summary>Gets or sets it returns the print settings data of the output rotate.</summary>
        public CDtToggleButtonControlData OutputRotate
        {
            get
            {
                if (_outputRotate == null)
                {
                    _outputRotate = new CDtToggleButtonControlData(DtBindingSourceKey.OutputRotate);
                }

                return _outputRotate;
            }

            set
            {
                _outputRotate = value;
            }
        }

        /// <summary>Gets or sets it returns the print settings data of the number of copies for offset.</summary>
        public CDtPrintSettingsCopiesData NumberOfCopiesForOffset
        {
            get
            {
                if (_numberOfCopiesForOffset == null)
                {
                    _numberOfCopiesForOffset = new CDtPrintSettingsCopiesData(
                        DtBindingSourceKey.NumberOfCopiesForOffset);
                }

                return _numberOfCopiesForOffset;
            }

            set
            {
                _numberOfCopiesForOffset = value;
            }
        }

        /// <summary>Gets or sets it returns the print settings data of the paper source.</summary>
        public CDtPrintSettingsBasicItemsControlData PaperSource
        {
            get
            {
                if (_paperSource == null)
                {
                    _paperSource = new CDtPrintSettingsBasicItemsControlData(DtBindingSourceKey.PaperSource);
                }

                return _paperSource;
            }

            set
            {
                _paperSource = value;
            }
        }

        /// <summary>Gets or sets it returns the print settings data of the front cover.</summary>
        public CDtToggleButtonControlData FrontCover
        {
            get
            {
                if (_frontCover == null)
                {
                    _frontCover = new CDtToggleButtonControlData(DtBindingSourceKey.FrontCover);
                }

                return _frontCover;
            }

            set
            {
                _frontCover = value;
            }
        }

        /// <summary>Gets or sets it returns the print settings data of the back cover.</summary>
        public CDtToggleButtonControlData BackCover
        {
            get
            {
                if (_backCover == null)
                {
                    _backCover = new CDtToggleButtonControlData(DtBindingSourceKey.BackCover);
                }

                return _backCover;
            }

            set
            {
                _backCover = value;
            }
        }

        /// <summary>Gets or sets it returns the print settings data of the tab paper.</summary>
        public CDtToggleButtonControlData TabPaper
        {
            get
            {
                if (_tabPaper == null)
                {
                    _tabPaper = new CDtToggleButtonControlData(DtBindingSourceKey.TabPaper);
                }

                return _tabPaper;
            }

            set
            {
                _tabPaper = value;
            }
        }

        /// <summary>Gets or sets it returns the print settings data of the inserted sheet.</summary>
        public CDtToggleButtonControlData InsertedSheet
        {
            get
            {
                if (_insertedSheet == null)
                {
                    _insertedSheet = new CDtToggleButtonControlData(DtBindingSourceKey.InsertedSheet);
                }

                return _insertedSheet;
            }

            set
            {
                _insertedSheet = value;
            }
        }

        /// <summary>Gets or sets it returns the print settings data of the security print.</summary>
        public CDtToggleButtonControlData SecurityPrint
        {
            get
            {
                if (_securityPrint == null)
                {
                    _securityPrint = new CDtToggleButtonControlData(DtBindingSourceKey.SecurityPrint);
                }

                return _securityPrint;
            }

            set
            {
                _securityPrint = value;
            }
        }

        /// <summary>Gets or sets it returns the print settings data of the preview with color mode.</summary>
        public CDtToggleButtonControlData PreviewWithColorMode
        {
            get
            {
                if (_previewWithColorMode == null)
                {
                    _previewWithColorMode = new CDtToggleButtonControlData(DtBindingSourceKey.PreviewWithColorMode);
                }

                return _previewWithColorMode;
            }

            set
            {
                _previewWithColorMode = value;
            }
        }

        /// <summary>Gets or sets it returns the print settings data of the borderline.</summary>
        public CDtPrintSettingsBasicItemsControlData Borderline
        {
            get
            {
                if (_borderline == null)
                {
                    _borderline = new CDtPrintSettingsBasicItemsControlData(DtBindingSourceKey.Borderline);
                }

                return _borderline;
            }

            set
            {
                _borderline = value;
            }
        }

        /// <summary>Gets or sets it returns the print settings data of the scale according print area.</summary>
        public CDtToggleButtonControlData ScaleAccordingPrintArea
        {
            get
            {
                if (_scaleAccordingPrintArea == null)
                {
                    _scaleAccordingPrintArea = new CDtToggleButtonControlData(DtBindingSourceKey.ScaleAccordingPrintArea);
                }

                return _scaleAccordingPrintArea;
            }

            set
            {
                _scaleAccordingPrintArea = value;
            }
        }

        /// <summary>Gets or sets the value of BindingMarginSettingsVisibility.</summary>
        public Visibility BindingMarginSettingsVisibility
        {
            get { return _bindingMarginSettingsVisibility; }
            set
            {
                // A section is collapsed until a bind reports it visible. Repeated equal values
                // raise no notification.
                if (_bindingMarginSettingsVisibility != value)
                {
                    _bindingMarginSettingsVisibility = value;
                    OnPropertyChanged(PROPERTY_NAME_BINDING_MARGIN_SETTINGS_VISIBILITY);
                }
            }
        }

        /// <summary>Gets or sets the value of BookletDetailSettingsVisibility.</summary>
        public Visibility BookletDetailSettingsVisibility
        {
            get { return _bookletDetailSettingsVisibility; }
            set
            {
                if (_bookletDetailSettingsVisibility != value)
                {
                    _bookletDetailSettingsVisibility = value;
                    OnPropertyChanged(PROPERTY_NAME_BOOKLET_DETAIL_SETTINGS_VISIBILITY);
                }
            }
        }

        /// <summary>Gets or sets the value of OutputSettingsVisibility.</summary>
        public Visibility OutputSettingsVisibility
        {
            get { return _outputSettingsVisibility; }
            set
            {
                if (_outputSettingsVisibility != value)
                {
                    _outputSettingsVisibility = value;
                    OnPropertyChanged(PROPERTY_NAME_OUTPUT_SETTINGS_VISIBILITY);
                }
            }
        }

        /// <summary>Gets or sets the value of DecorationSettingsVisibility.</summary>
        public Visibility DecorationSettingsVisibility
        {
            get { return _decorationSettingsVisibility; }
            set
            {
                if (_decorationSettingsVisibility != value)
                {
                    _decorationSettingsVisibility = value;
                    OnPropertyChanged(PROPERTY_NAME_DECORATION_SETTINGS_VISIBILITY);
                }
            }
        }

        /// <summary>Gets or sets the value of PrintAreaSettingVisibility.</summary>
        public Visibility PrintAreaSettingVisibility
        {
            get { return _printAreaSettingVisibility; }
            set
            {
                if (_printAreaSettingVisibility != value)
                {
                    _printAreaSettingVisibility = value;
                    OnPropertyChanged("PrintAreaSettingVisibility");
                }
            }
        }

        /// <summary>Gets or sets the value of FirstPageLastPageSettingsVisibility.</summary>
        public Visibility FirstPageLastPageSettingsVisibility
        {
            get { return _firstPageLastPageSettingsVisibility; }
            set
            {
                if (_firstPageLastPageSettingsVisibility != value)
                {
                    _firstPageLastPageSettingsVisibility = value;
                    OnPropertyChanged("FirstPageLastPageSettingsVisibility");
                }
            }
        }

        /// <summary>Gets the print settings selection changed command.</summary>
        public ICommand SelectedChangedPrintSettingsCommand
        {
            get
            {
                if (_selectedChangedPrintSettingsCommand == null)
                {
                    // The command is created on the first read and reused afterwards, and its
                    // CanExecute is checked against the common status view model passed here.
                    _selectedChangedPrintSettingsCommand = new CDtIntegrateRelayCommand(
                        selectedChangedPrintSettingsExecute,
                        selectedChangedPrintSettingsCanExecute,
                        m_binderStatusViewModel.CommonStatusViewModel,
                        false);
                }

                return _selectedChangedPrintSettingsCommand;
            }
        }

        /// <summary>Gets the print settings checked changed command.</summary>
        public ICommand CheckedChangedPrintSettingsCommand
        {
            get
            {
                if (_checkedChangedPrintSettingsCommand == null)
                {
                    _checkedChangedPrintSettingsCommand = new CDtIntegrateRelayCommand(
                        checkedChangedPrintSettingsExecute,
                        checkedChangedPrintSettingsCanExecute,
                        m_binderStatusViewModel.CommonStatusViewModel,
                        false);
                }

                return _checkedChangedPrintSettingsCommand;
            }
        }

        /// <summary>Gets the print settings checked changed command.</summary>
        /// <remarks>
        /// This CheckedChangedSettingsCommand is a command to	change the setting of a toggle button
        /// which does not explicitly concern a print setting.
        /// As an example of this button,
        /// PrintMode, PreviewWithColorMode menu, OuputPage.
        /// </remarks>
        public ICommand CheckedChangedSettingsCommand
        {
            get
            {
                if (_checkedChangedSettingsCommand == null)
                {
                    _checkedChangedSettingsCommand = new CDtIntegrateRelayCommand(
                        checkedChangedSettingsExecute,
                        checkedChangedSettingsCanExecute,
                        m_binderStatusViewModel.CommonStatusViewModel);
                }

                return _checkedChangedSettingsCommand;
            }
        }

        /// <summary>Gets the print settings checked changed command.</summary>
        public ICommand SpinBoxValueChangedCommand
        {
            get
            {
                if (_spinBoxValueChangedCommand == null)
                {
                    _spinBoxValueChangedCommand = new CDtIntegrateRelayCommand(
                        spinBoxValueChangedExecute,
                        spinBoxValueChangedCanExecute,
                        m_binderStatusViewModel.CommonStatusViewModel);
                }

                return _spinBoxValueChangedCommand;
            }
        }

        /// <summary>Gets it returns the binding location setting detail command.</summary>
        public ICommand SettingDetailBindingLocationCommand
        {
            get
            {
                if (_settingDetailBindingLocationCommand == null)
                {
                    _settingDetailBindingLocationCommand = new CDtIntegrateRelayCommand(
                        settingDetailBindingLocationExecute,
                        settingDetailBindingLocationCanExecute,
                        m_binderStatusViewModel.CommonStatusViewModel);
                }

                return _settingDetailBindingLocationCommand;
            }
        }

        /// <summary>Gets it returns the booklet setting detail command.</summary>
        public ICommand SettingDetailBookletCommand
        {
            get
            {
                if (_settingDetailBookletCommand == null)
                {
                    _settingDetailBookletCommand = new CDtIntegrateRelayCommand(
                        settingDetailBookletExecute,
                        settingDetailBookletCanExecute,
                        m_binderStatusViewModel.CommonStatusViewModel);
                }

                return _settingDetailBookletCommand;
            }
        }

        /// <summary>Gets it returns the paper source setting detail command.</summary>
        public ICommand SettingDetailPaperSourceCommand
        {
            get
            {
                if (_settingDetailPaperSourceCommand == null)
                {
                    _settingDetailPaperSourceCommand = new CDtIntegrateRelayCommand(
                        settingDetailPaperSourceExecute,
                        settingDetailPaperSourceCanExecute,
                        m_binderStatusViewModel.CommonStatusViewModel);
                }

                return _settingDetailPaperSourceCommand;
            }
        }

        /// <summary>Gets it returns the output setting command.</summary>
        public ICommand SettingOutputOptionCommand
        {
            get
            {
                if (_settingOutputOptionCommand == null)
                {
                    _settingOutputOptionCommand = new CDtIntegrateRelayCommand(
                        settingOutputOptionCommandExecute,
                        settingOutputOptionCommandCanExecute,
                        m_binderStatusViewModel.CommonStatusViewModel);
                }

                return _settingOutputOptionCommand;
            }
        }

        /// <summary>Gets the reset print settings command.</summary>
        public ICommand ResetPrintSettingCommand
        {
            get
            {
                if (_resetPrintSettingCommand == null)
                {
                    _resetPrintSettingCommand = new CDtIntegrateRelayCommand(
                        resetPrintSettingCommandExecute,
                        resetPrintSettingCommandCanExecute,
                        m_binderStatusViewModel.CommonStatusViewModel);
                }

                return _resetPrintSettingCommand;
            }
        }

        /// <summary>Gets the ICommand of First and last page.</summary>
        public ICommand FirstPageLastPageCommand
        {
            get
            {
                if (_firstPageLastPageCommand == null)
                {
                    _firstPageLastPageCommand = new CDtIntegrateRelayCommand(
                        firstPageLastPageExecute,
                        firstPageLastPageCanExecute,
                        m_binderStatusViewModel.CommonStatusViewModel);
                }

                return _firstPageLastPageCommand;
            }
        }

        /// <summary>Gets the ICommand of Print area setting.</summary>
        public ICommand PrintAreaSettingCommand
        {
            get
            {
                if (_printAreaSettingCommand == null)
                {
                    _printAreaSettingCommand = new CDtIntegrateRelayCommand(
                        printAreaSettingExecute,
                        printAreaSettingCanExecute,
                        m_binderStatusViewModel.CommonStatusViewModel);
                }

                return _printAreaSettingCommand;
            }
        }
        # endregion

        # region Event.

        /// <summary>Event of notifying the occurrence of property change.</summary>
        public event PropertyChangedEventHandler PropertyChanged;

        # endregion

        # region Method.

        /// <summary>Print settings Element.</summary>
        private CDtPrintSettingsElement()
        {
            // nop.
        }

        /// <summary>Initializes the element.</summary>
        /// <param name="i_binderStatusViewModel">ViewModel of the binder state.</param>
        /// <exception cref="ArgumentNullException">i_binderStatusViewModel has not meaning. </exception>
        public CDtPrintSettingsElement(CDtBinderStatusViewModel i_binderStatusViewModel)
        {
            // Support for guard clauses.
            if (i_binderStatusViewModel == null)
            {
                throw new ArgumentNullException("i_binderStatusViewModel");
            }

            // You set a member variable.
            m_binderStatusViewModel = i_binderStatusViewModel;

            // The default values need the mode-changed initialization to have run. If that flag is
            // not yet set, binderStatusViewModelPropertyChangedEventHandler does the same work
            // when InitializeStatus later changes.
            if (m_binderStatusViewModel.InitializeStatus.HasFlag(DtBinderPluginInitializeStatus.CalledModeChangedInitialize) && !m_initializedDefaultPrintSettingsData)
            {
                // You initialize the value of the initial print setting.
                initializeDefaultPrintSettingsData();
                m_initializedDefaultPrintSettingsData = true;
            }

            // Removing first keeps the handler attached exactly once on this status view model,
            // even if this code runs again.
            removeBinderStatusViewModelPropertyChangedEventHandler();
            m_binderStatusViewModel.PropertyChanged += binderStatusViewModelPropertyChangedEventHandler;
        }

        /// <summary>Executes processing in accordance with the intention of the < A href = "http://msdn.microsoft.com/en-us/library/euo11z0k (v=VS.100) .aspx"> Dispose </ a>.</summary>
        public void Dispose()
        {
            // Please delete this in accordance with the intent of rude this code.
            Dispose(true);

            // Please compliance Dispose pattern in the intent of rude this code.
            GC.SuppressFinalize(this);
        }

        /// <summary>Executes releasing, releasing, or resetting unmanaged resources defined by the derived class.</summary>
        /// <param name="i_disposing">You do want you dispose.</param>
        protected virtual void Dispose(bool i_disposing)
        {
            // Start and end are logged even when disposal has already happened.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintSettingsElement.Dispose", "Argument1 = {0}", new object[] { i_disposing });
                // A second call does nothing. The status view model reference is kept, so CanEdit
                // can still read it after disposal.
                if (!m_disposed)
                {
                    // If I want now I'll do is disputed by the user next.
                    if (i_disposing)
                    {
                        // Detaching stops the status view model from holding this element alive
                        // through the event.
                        removeBinderStatusViewModelPropertyChangedEventHandler();

                        // CASE It has an instance of the control data creator.
                        if (_controlDataCreator != null)
                        {
                            // The creator is disposed only when the caller passed true. It is
                            // rebuilt lazily if ControlDataCreator is read again afterwards.
                            _controlDataCreator.Dispose();
                            _controlDataCreator = null;
                        }
                    }

                    // Set to Y the flag indicating that it's a discarded object.
                    m_disposed = true;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintSettingsElement.Dispose");
            }
        }

        /// <summary>Executes discarding of the data.</summary>
        public void DisposeOfData()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtPrintSettingsElement.DisposeOfData");

                // Discarding data only interrupts pending background creation. The bound control
                // values are left as they are.
                AbortProcessing();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtPrintSettingsElement.DisposeOfData");
            }
        }

        /// <summary>Executes background processing interruption.</summary>
        public void AbortProcessing()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtPrintSettingsElement.AbortProcessing");

                // CASE It's not end the initialize and control data creator has the instance.
                if (!InitializeCompleted && _controlDataCreator != null)
                {
                    // Only a creation still in flight is cancelled. The backing field is checked
                    // so that no creator is built just to be cancelled.
                    ControlDataCreator.Cancel();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtPrintSettingsElement.AbortProcessing");
            }
        }

        /// <summary>Executes initialize of the view.</summary>
        public void InitializeData()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtPrintSettingsElement.InitializeData");

                // CASE It's end the initialize and changed the history.
                if (InitializeCompleted && isHistoryChanged()) 
                {
                    // Initialization is completed by changing the initialization flag until the end of the initial construction in the background.
                    // I would like to return to the default display because a screen snake concentrated.
                    m_initializedDefaultPrintSettingsData = false;

                    // The document's print-settings change count moved since the last bind, so the
                    // bound controls may be stale. Clearing both flags shows the defaults again
                    // and re-runs background creation, instead of reusing the old state.
                    InitializeCompleted = false;
                }

                // CASE It doesn't end the initialize.
                if (!InitializeCompleted)
                {
                    // CASE The initial value displays it hasn't been.
                    if (!m_initializedDefaultPrintSettingsData)
                    {
                        // You initialize the value of the initial print setting.
                        initializeDefaultPrintSettingsData();
                        m_initializedDefaultPrintSettingsData = true;
                    }

                    CDtDefines.Logger.LogPerformanceStart("Conflict_SubThread");
                    // Background creation reports back twice. initializeResoloveConflictCompleted
                    // runs when conflict resolution ends. initializeDataCreationCompleted runs
                    // when the control data is ready. InitializeCompleted stays false until that
                    // second callback reaches reflectInitializeDataCreationResult, so CanEdit
                    // blocks every command until then.
                    ControlDataCreator.RunAsync(initializeResoloveConflictCompleted, initializeDataCreationCompleted);
                }
                else
                {
                    // Already initialized with an unchanged document: no rebuild. Commands are
                    // re-queried and the conflict-completed step runs directly.
                    CommandManager.InvalidateRequerySuggested();
                    initializeResoloveConflictCompleted();
                }
            }
            catch (OutOfMemoryException exx)
            {
                CDtDefines.Logger.LogErrorException(exx);
                throw;
            }
            catch (CDtRestoreImpossibleException exx)
            {
                CDtDefines.Logger.LogErrorException(exx);
                throw;
            }
            catch (CDtStatusInconsistentException exx)
            {
                CDtDefines.Logger.LogErrorException(exx);
                throw;
            }
            catch (CIwException exIw)
            {
                CDtDefines.Logger.LogErrorException(exIw);

                // Unrecognized CIwException failures are shown with their own module and return
                // code. Other exceptions below use the BND module with PrintSettingsError.
                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), m_binderStatusViewModel.CommonStatusViewModel.IsSilentLaunch, "MG_BND_0076", CDtMessageBox.FormatErrorCode(exIw._ModuleId, exIw._ReturnCode));
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), m_binderStatusViewModel.CommonStatusViewModel.IsSilentLaunch, "MG_BND_0076", CDtMessageBox.FormatErrorCode("BND", Convert.ToInt32(CDtDefines.DtErrorCode.PrintSettingsError, CultureInfo.InvariantCulture)));
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtPrintSettingsElement.InitializeData");
            }
        }

        /// <summary>Executes updating of the data.</summary>
        /// <param name="i_binderChangedData">Cache of binder change event data.</param>
        public void Update(CDtBinderChangeEventArgs i_binderChangedData)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtPrintSettingsElement.Update", "Argument1 = {0}", new object[] { i_binderChangedData });

                // A null notice is ignored both before and after initialization.
                if (i_binderChangedData != null)
                {
                    // CASE The initialization has completed.
                    if (InitializeCompleted)
                    {
                        try
                        {
                            // This runs only after the initial bind, so incremental updates always
                            // start from fully bound controls.
                            update(i_binderChangedData);
                        }
                        finally
                        {
                            // The change count is re-read even when update throws. Otherwise the
                            // next InitializeData would see a mismatch and rebuild everything from
                            // scratch.
                            cacheHistoryChanged();
                        }
                    }
                    else
                    {
                        // Cache the changes when you have not yet finished initialization.
                        if (m_binderChangedDataCache == null)
                        {
                            // Before initialization finishes, change notices are only stored. The
                            // first one is copied into a new cache and later ones are merged into
                            // it. reflectInitializeDataCreationResult replays the combined set
                            // once after the first bind.
                            m_binderChangedDataCache = new CDtBinderChangeEventArgs(i_binderChangedData);
                        }
                        else
                        {
                            m_binderChangedDataCache.Merge(i_binderChangedData);
                        }
                    }
                }
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtPrintSettingsElement.Update");
            }
        }

        /// <summary>Executes create this information.</summary>
        /// <returns> The string that represents the current object. </returns>
        public override string ToString()
        {
            // Backing fields are read directly, so logging an instance creates no controls. A
            // control that was never created appends nothing after its label.
            StringBuilder stringBuilder = new StringBuilder();

            stringBuilder.Append("Base: ").Append(base.ToString());
            stringBuilder.Append(" PaperSize: ").Append(_paperSize);
            stringBuilder.Append(" PaperOrient: ").Append(_paperOrient);
            stringBuilder.Append(" PageLayout: ").Append(_pageLayout);
            stringBuilder.Append(" PageLayoutOrder: ").Append(_pageLayoutOrder);
            stringBuilder.Append(" ChapterEnd: ").Append(_chapterEnd);
            stringBuilder.Append(" PrintMode: ").Append(_printMode);
            stringBuilder.Append(" ColorMode: ").Append(_colorMode);
            stringBuilder.Append(" TwoToneColorCombinations: ").Append(_twoToneColorCombinations);
            stringBuilder.Append(" PrintStyle: ").Append(_printStyle);
            stringBuilder.Append(" BindingLocation: ").Append(_bindingLocation);
            stringBuilder.Append(" Staple: ").Append(_staple);
            stringBuilder.Append(" StaplePosition: ").Append(_staplePosition);
            stringBuilder.Append(" HolePunch: ").Append(_holePunch);
            stringBuilder.Append(" Fold: ").Append(_fold);
            stringBuilder.Append(" FoldPattern: ").Append(_foldPattern);
            stringBuilder.Append(" BookletType: ").Append(_bookletType);
            stringBuilder.Append(" BookOpening: ").Append(_bookOpening);
            stringBuilder.Append(" OutputMethod: ").Append(_outputMethod);
            stringBuilder.Append(" OutputOffset: ").Append(_outputOffset);
            stringBuilder.Append(" OutputRotate: ").Append(_outputRotate);
            stringBuilder.Append(" NumberOfCopiesForOffset: ").Append(_numberOfCopiesForOffset);
            stringBuilder.Append(" PaperSource: ").Append(_paperSource);
            stringBuilder.Append(" FrontCover: ").Append(_frontCover);
            stringBuilder.Append(" BackCover: ").Append(_backCover);
            stringBuilder.Append(" TabPaper: ").Append(_tabPaper);
            stringBuilder.Append(" InsertedSheet: ").Append(_insertedSheet);
            stringBuilder.Append(" SecurityPrint: ").Append(_securityPrint);
            stringBuilder.Append(" BindingMarginSettingsVisibility: ").Append(BindingMarginSettingsVisibility);
            stringBuilder.Append(" BookletDetailSettingsVisibility: ").Append(BookletDetailSettingsVisibility);
            stringBuilder.Append(" OutputSettingsVisibility: ").Append(OutputSettingsVisibility);
            stringBuilder.Append(" DecorationSettingsVisibility: ").Append(DecorationSettingsVisibility);

            return stringBuilder.ToString();
        }

        /// <summary>Obtains an alternative item corresponding to the attribute.</summary>
        /// <param name="i_attribute">Attribute.</param>
        /// <returns>Alternative item.</returns>
        public IDtAlternativeItem GetAlternativeItem(int i_attribute)
        {
            IDtAlternativeItem alternativeItem = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtPrintSettingsElement.GetAlternativeItem", "Argument1 = {0}", new object[] { i_attribute });

                DtAttribute attribute = (DtAttribute)i_attribute;
                // Before initialization finishes, the bound controls hold only defaults, so the
                // processor is asked directly.
                if (InitializeCompleted)
                {
                    alternativeItem = PrintSettingsControlDataUtility.GetAlternativeItem(attribute);
                }

                // This is also the fallback when the utility has no item for the attribute.
                if (alternativeItem == null)
                {
                    alternativeItem = PrintSettingsProcessor.GetAlternativeItem(attribute);
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtPrintSettingsElement.GetAlternativeItem", "Return = {0}", new object[] { alternativeItem });
            }

            return alternativeItem;
        }

        /// <summary>Get preview with color mode setting.</summary>
        /// <returns>Returns preview with color mode setting.(True:ON, False:OFF, Null:cannot get)</returns> 
        internal bool? IsPreviewWithColorMode()
        {
            bool? isPreviewWithColorMode = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtPrintSettingsElement.IsPreviewWithColorMode");

                // CASE It's end the conflict try.
                if (m_binderStatusViewModel.InitializeStatus.HasFlag(DtBinderPluginInitializeStatus.InitializeConflictCompleted))
                {
                    // Returns null before conflict resolution finishes, and also when the toggle
                    // has no definite checked state.
                    if (PreviewWithColorMode.IsChecked.HasValue)
                    {
                        isPreviewWithColorMode = PreviewWithColorMode.IsChecked.Value;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtPrintSettingsElement.IsPreviewWithColorMode", "Return = {0}", new object[] { isPreviewWithColorMode });
            }

            return isPreviewWithColorMode;
        }

        /// <summary>Executes the integration of the notification of property change after the occurrence of events.</summary>
        /// <param name="i_info">Name of the property that has occurred change.</param>
        protected void OnPropertyChanged(string i_info)
        {
            // With no subscribers, notification is skipped.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(i_info));
            }
        }

        /// <summary>Executes setting of the document print settings of iW Binder.</summary>
        /// <param name="i_attribute">Attribute.</param>
        /// <param name="i_value">A value to be set.</param>
        /// <param name="i_restoreContlorHandler">The action delegate for restore control action.</param>
        /// <exception cref="CDtRestoreImpossibleException">CDtDocumentModelFacadeAccessAgent has not meaning. </exception>
        /// <exception cref="CDtStatusInconsistentException">CDtDocumentModelFacadeAccessAgent has not meaning. </exception>
        /// <exception cref="CDtDeviceCapabilityCacheException">Acquiring device capability eigenvalue has failed. </exception>
        private void setDocumentPrintSetting(DtAttribute i_attribute, object i_value, Action i_restoreContlorHandler)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintSettingsElement.setDocumentPrintSetting", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", new object[] { i_attribute, i_value, i_restoreContlorHandler });

                // On success the document change arrives later through Update. The control is not
                // set here.
                PrintSettingsProcessor.SetDocumentPrintSetting(i_attribute, i_value);
            }
            catch (OutOfMemoryException)
            {
                // The four rethrown types skip the restore handler and leave the control as the
                // user set it. Any other failure first puts the control back and then rethrows, so
                // the caller's message appears over the restored control.
                throw;
            }
            catch (CDtRestoreImpossibleException)
            {
                throw;
            }
            catch (CDtStatusInconsistentException)
            {
                throw;
            }
            catch (CDtDeviceCapabilityCacheException)
            {
                throw;
            }
            catch (Exception)
            {
                // Restore the control action when have the exception.
                if (i_restoreContlorHandler != null)
                {
                    // The handler runs before the rethrow. The handlers built in this class
                    // swallow their own errors except OutOfMemoryException, so the original
                    // exception is the one that reaches the caller.
                    i_restoreContlorHandler.Invoke();
                }

                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintSettingsElement.setDocumentPrintSetting");
            }
        }

        /// <summary>Executes initialization of data of print settings control.</summary>
        /// <param name="i_sender">ViewModel of the binder state.</param>
        /// <param name="i_args">The information of the property change.</param>
        private void binderStatusViewModelPropertyChangedEventHandler(object i_sender, PropertyChangedEventArgs i_args)
        {
            CDtBinderStatusViewModel sender = i_sender as CDtBinderStatusViewModel;

            // Associated with the property name.
            switch (i_args.PropertyName)
            {
                // Mode change initialization is completed.
                case "InitializeStatus":
                    // This is the deferred half of the constructor's check. The flag makes the
                    // defaults load once per initialization cycle, and InitializeData clears it
                    // when it starts a new cycle.
                    if (sender.InitializeStatus.HasFlag(DtBinderPluginInitializeStatus.CalledModeChangedInitialize) && !m_initializedDefaultPrintSettingsData)
                    {
                        // You initialize the value of the initial print setting.
                        initializeDefaultPrintSettingsData();
                        m_initializedDefaultPrintSettingsData = true;
                    }

                    break;

                default:
                    // There is nothing to do as follows.
                    break;
            }
        }

        /// <summary>Remove PropertyChanged of binder status view model.</summary>
        private void removeBinderStatusViewModelPropertyChangedEventHandler()
        {
            // CASE This m_binderStatusViewModel isn't null.
            if (m_binderStatusViewModel != null)
            {
                m_binderStatusViewModel.PropertyChanged -= binderStatusViewModelPropertyChangedEventHandler;
            }
        }

        /// <summary>Executes initialization of the print settings default data.</summary>
        /// <exception cref="CIwException">I cannot acquire default value of print settings. </exception>
        private void initializeDefaultPrintSettingsData()
        {
            // The controls get placeholder values and are all disabled until the background
            // creation binds real data. PrintMode and PreviewWithColorMode are set first because
            // neither has an entry in the attribute table walked below.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintSettingsElement.initializeDefaultPrintSettingsData");

                // Set the default value.
                // Caution :  Please be just as mentioned below the default value. 
                // The print mode.
                CDtPrintSettingsControlDataUtility.CheckEnumerationToggleButton(
                    PrintMode, 
                    typeof(DtPrintMode), 
                    DtPrintMode.ApplicationMode);

                // This is a control that can not be used, I did the grayed out.
                PrintMode.IsEnabled = false;

                // The preview with color mode.
                CDtPrintSettingsControlDataUtility.CheckEnumerationToggleButton(
                    PreviewWithColorMode,
                    typeof(bool),
                    false);

                // This is a control that can not be used, I did the grayed out.
                PreviewWithColorMode.IsEnabled = false;

                // Holds the attribute IDs from the table. Each is looked up again below to reach
                // its control instance.
                IList<DtAttribute> list = null;
                list = new List<DtAttribute>();

                // Each of the print settings controller.
                foreach (KeyValuePair<DtBindingSourceKey, DtAttribute> pair in PrintSettingsControlDataUtility.TableOfBindingSourceKeyAndAttributeID)
                {
                    list.Add(pair.Value);
                }

                foreach (DtAttribute attr in list)
                {
                    // A null result means the attribute has no control here, and it is skipped.
                    CDtItemsControlData control = PrintSettingsControlDataUtility.TryConvertControlDataFromAttributeID(attr);
                    if (control != null)
                    {
                        // Get value.
                        object value = m_binderStatusViewModel.GetFacadeAccessAgent().GetInitializationPrintSettingsValue(attr);

                        // A control matches at most one of the three types below, and each type
                        // takes the initialization value differently.
                        CDtPrintSettingsBasicItemsControlData basicItemsControl = control as CDtPrintSettingsBasicItemsControlData;
                        if (basicItemsControl != null)
                        {
                            // Get the alternative items.
                            IList<IDtAlternativeItem> alternativeItems = m_binderStatusViewModel.GetFacadeAccessAgent().GetInitializationPrintSettingsAlternativeItem(attr, value);

                            // Set the alternative items.
                            basicItemsControl.SetItems(alternativeItems);
                            // Items are set before selecting, so the ID is searched in the new
                            // list. The value must be a boxed int, because the unbox cast fails
                            // for any other boxed type.
                            CDtPrintSettingsControlDataUtility.SelectPrintSettingsBasicItem(basicItemsControl, (int)value);
                        }

                        CDtToggleButtonControlData toggleButtonControl = control as CDtToggleButtonControlData;
                        if (toggleButtonControl != null)
                        {
                            CDtPrintSettingsControlDataUtility.CheckPrintSettingsToggleButton(toggleButtonControl, attr, value);
                        }

                        CDtPrintSettingsCopiesData copiesData = control as CDtPrintSettingsCopiesData;

                        // CASE Number of copies setting.
                        if (copiesData != null)
                        {
                            // The maximum and the current value both take the initialization
                            // value, so the spin box starts at its top limit. An initialization
                            // value of 5 gives a maximum of 5 and a value of 5. The value must be
                            // a boxed int.
                            copiesData.MaxValue = (int)value;
                            copiesData.Value = (int)value;
                        }

                        // Every table-mapped control starts disabled. Only bindPrintSettings
                        // enables it, through IsEnable in the creation result.
                        control.IsEnabled = false;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintSettingsElement.initializeDefaultPrintSettingsData");
            }
        }

        /// <summary>Executes initialization of conflict resolution process has been completed.</summary>
        private void initializeResoloveConflictCompleted()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintSettingsElement.initializeResoloveConflictCompleted");

                // The OR keeps the other status flags. IsPreviewWithColorMode checks this flag
                // before it reads the control.
                m_binderStatusViewModel.InitializeStatus |= DtBinderPluginInitializeStatus.InitializeConflictCompleted;
                // Closes the timing opened before RunAsync. The else branch of InitializeData
                // reaches this too, without having opened one.
                CDtDefines.Logger.LogPerformanceEnd("Conflict_SubThread");

                // Sets it at the time of completion of the conflict resolution process.
                m_binderStatusViewModel.SetInitializeTemplateConflictStartEvent();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintSettingsElement.initializeResoloveConflictCompleted");
            }
        }

        /// <summary>Executes initialization of data creation process is complete.</summary>
        /// <param name="i_result">Creation result of the print settings control data.</param>
        private void initializeDataCreationCompleted(CDtPrintSettingsControlDataCreationResult i_result)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintSettingsElement.initializeDataCreationCompleted", "Argument1 = {0}", new object[] { i_result });

                // CASE It's not canceled.
                if (!i_result.IsCanceled)
                {
                    // CASE You want to throw Exceptions 
                    // Caution: In this process, because the exception that occurred by the Task has been accumulated, You need to use the Exception.Flatten ()
                    OutOfMemoryException outOfMemoryException = i_result.Result as OutOfMemoryException;
                    // Background failures come back inside the result rather than being thrown.
                    // These four are rethrown here so the catch blocks below decide whether they
                    // propagate or show a message.
                    if (outOfMemoryException != null)
                    {
                        throw outOfMemoryException;
                    }

                    CDtRestoreImpossibleException restoreImpossibleException = i_result.Result as CDtRestoreImpossibleException;
                    if (restoreImpossibleException != null)
                    {
                        throw restoreImpossibleException;
                    }

                    CDtStatusInconsistentException statusInconsistentException = i_result.Result as CDtStatusInconsistentException;
                    if (statusInconsistentException != null)
                    {
                        throw statusInconsistentException;
                    }

                    CDtInvalidPrinterException invalidPrinterException = i_result.Result as CDtInvalidPrinterException;
                    if (invalidPrinterException != null)
                    {
                        throw invalidPrinterException;
                    }

                    // CASE It's in Binder mode and the creator didn't cancel.
                    if (m_binderStatusViewModel != null
                        && m_binderStatusViewModel.CommonStatusViewModel != null
                        && m_binderStatusViewModel.CommonStatusViewModel.IsCurrentEditMode("Binder"))
                    {
                        try
                        {
                            // Reflect only while Binder is the current edit mode. Otherwise the
                            // result is dropped, InitializeCompleted stays false, and the next
                            // InitializeData starts creation again.
                            reflectInitializeDataCreationResult(i_result);
                        }
                        finally
                        {
                            // The count is refreshed even if reflecting throws, matching the
                            // document state that was just read.
                            cacheHistoryChanged();
                        }
                    }
                }
            }
            catch (OutOfMemoryException exx)
            {
                CDtDefines.Logger.LogErrorException(exx);
                throw;
            }
            catch (CDtRestoreImpossibleException exx)
            {
                CDtDefines.Logger.LogErrorException(exx);
                throw;
            }
            catch (CDtStatusInconsistentException exx)
            {
                CDtDefines.Logger.LogErrorException(exx);
                throw;
            }
            catch (CIwException exIw)
            {
                CDtDefines.Logger.LogErrorException(exIw);

                Type iwType = exIw.GetType();
                // These are exact type comparisons, so a subclass of CDtDeviceException or
                // CDtPrintSettingsException does not match. It falls through to the generic
                // MG_BND_0076 message.
                if (iwType == typeof(CDtDeviceException))
                {
                    CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), m_binderStatusViewModel.CommonStatusViewModel.IsSilentLaunch, "MG_BND_0030", CDtMessageBox.FormatErrorCode(exIw._ModuleId, exIw._ReturnCode));
                }
                else
                {
                    if (iwType == typeof(CDtPrintSettingsException))
                    {
                        CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), m_binderStatusViewModel.CommonStatusViewModel.IsSilentLaunch, "MG_BND_0031", CDtMessageBox.FormatErrorCode(exIw._ModuleId, exIw._ReturnCode));
                    }
                    else
                    {
                        // Cancel the initialization of the print setting when it's miss the method of TryGetDocumentValueWithoutConflictresoloveing.
                        if (iwType == typeof(CDtInvalidPrinterException))
                        {
                            // In this branch an invalid printer ends initialization without a
                            // message. Controls keep their default or partly bound state, but the
                            // pane stops waiting.
                            InitializeCompleted = true;
                        }
                        else
                        {
                            CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), m_binderStatusViewModel.CommonStatusViewModel.IsSilentLaunch, "MG_BND_0076", CDtMessageBox.FormatErrorCode(exIw._ModuleId, exIw._ReturnCode));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), m_binderStatusViewModel.CommonStatusViewModel.IsSilentLaunch, "MG_BND_0076", CDtMessageBox.FormatErrorCode("BND", Convert.ToInt32(CDtDefines.DtErrorCode.PrintSettingsError, CultureInfo.InvariantCulture)));
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintSettingsElement.initializeDataCreationCompleted");
            }
        }

        /// <summary>Executes reflectInitializeDataCreationResult.</summary>
        /// <param name="i_result">Creation result of the print settings control data.</param>
        private void reflectInitializeDataCreationResult(CDtPrintSettingsControlDataCreationResult i_result)
        {
            // Note : This method is stored in the part of specification.
            // Note : I try to get the following two exception , this exception is only used for throw after bindPrintSettingsControlData method is completed.
            CIwException cIwEx = i_result.Result as CIwException;
            // Capture the background task's exception before binding. Binding still runs with
            // whatever partial data the result holds. The captured exception takes precedence over
            // any raised while binding, and it is thrown only after InitializeCompleted is set.
            Exception otherEx = i_result.Result;

            try
            {
                // I try to bind Print setting.
                bindPrintSettingsControlData(i_result);

                // Changes during initialization of the update
                if (m_binderChangedDataCache != null)
                {
                    // Update
                    update(m_binderChangedDataCache);
                }
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            catch (CDtRestoreImpossibleException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            catch (CDtStatusInconsistentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            catch (CIwException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                // I try to store the first exception.
                if (cIwEx == null && otherEx == null)
                {
                    // Only the first failure is kept. An error from binding or replay is recorded
                    // only when the task itself returned no exception.
                    cIwEx = ex;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                // I try to store the first exception.
                if (cIwEx == null && otherEx == null)
                {
                    otherEx = ex;
                }
            }
            finally
            {
                // The cache is dropped on every exit path, including the rethrown fatal types.
                // Changes merged during initialization are therefore replayed at most once.
                m_binderChangedDataCache = null;
            }

            // CanEdit reads plain fields that raise no CanExecuteChanged, so WPF must be told to
            // re-query every command's CanExecute after initialization changes them.
            CommandManager.InvalidateRequerySuggested();

            // This is set before the stored exception is rethrown, so the pane becomes editable
            // even when creation partly failed. It is not reached when one of the three rethrown
            // types escapes above, and in that case initialization stays incomplete.
            InitializeCompleted = true;

            // CASE When i've got local exception recalling.
            if (cIwEx != null)
            {
                // When the result held a CIwException, cIwEx and otherEx are the same object, so
                // it is thrown once, here. A non-CIw failure from the task reaches the otherEx
                // branch instead.
                throw cIwEx;
            }

            if (otherEx != null)
            {
                throw otherEx;
            }
        }

        /// <summary>Executes caching history changed.</summary>
        private void cacheHistoryChanged()
        {
            // The stored count is compared by isHistoryChanged. It must be refreshed after every
            // bind that reflects the document, or InitializeData will rebuild needlessly.
            m_documentPrintSettingsChangedCount = m_binderStatusViewModel.GetFacadeAccessAgent().GetDocumentPrintSettingsChangedCount();
        }

        /// <summary>Checks whether the history has changed.</summary>
        /// <returns>In the case of True, History undergone a change.</returns>
        private bool isHistoryChanged()
        {
            bool isChanged = false;
            ulong documentPrintSettingsChangedCount = m_binderStatusViewModel.GetFacadeAccessAgent().GetDocumentPrintSettingsChangedCount();
            // Any difference counts as a change, whether the document count went up or down. For
            // example, a stored 7 against a current 6 still triggers a full rebuild.
            if (m_documentPrintSettingsChangedCount != documentPrintSettingsChangedCount)
            {
                isChanged = true;
            }

            return isChanged;
        }

        /// <summary>The entity of CheckingCommand.CanExecute.</summary>
        /// <param name="i_parameter">The command parameter.</param>
        /// <returns>A value indicating where could be executed. (Always true).</returns>
        private bool selectedChangedPrintSettingsCanExecute(object i_parameter)
        {
            // A null parameter disables the command even when editing is allowed.
            bool canExecute = false;
            try
            {
                // CASE Can editor and not null the parameter
                if (CanEdit && i_parameter != null)
                {
                    canExecute = true;
                }
            }
            catch (Exception)
            {
                canExecute = false;
            }

            return canExecute;
        }

        /// <summary>The entity of CheckingCommand.Execute.</summary>
        /// <param name="i_parameter">The command parameter.</param>
        /// <exception cref="CDtRestoreImpossibleException">CDtDocumentModelFacadeAccessAgent has not meaning. </exception>
        /// <exception cref="CDtStatusInconsistentException">CDtDocumentModelFacadeAccessAgent has not meaning. </exception>
        /// <exception cref="CDtDeviceCapabilityCacheException">Acquiring device capability eigenvalue has failed. </exception>
        private void selectedChangedPrintSettingsExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintSettingsElement.selectedChangedPrintSettingsExecute", "Argument1 = {0}", new object[] { i_parameter });

                // CASE Can editor and not null the parameter
                if (CanEdit && i_parameter != null)
                {
                    // Start an update the print settings.
                    m_isUpdating = true;

                    // Get Parameter of commands.
                    CDtPrintSettingsBasicItemData printSettingsData = CDtPrintSettingsControlDataUtility.GetPrintSettingsSelectionCommandParameter(i_parameter);

                    // The item key is logged before the null check below.
                    CDtDefines.Logger.LogCommand(GetType().FullName + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("selectedChangedPrintSettingsExecute"), "Parameter[{0}]", printSettingsData.ItemKey);

                    FrameworkElement associateControl = CDtPrintSettingsControlDataUtility.GetPrintSettingsSelectionAssociateObject(i_parameter);

                    if (printSettingsData != null)
                    {
                        // The document is written unless the ribbon case below finds nothing to
                        // change.
                        bool isCoerceProcess = true;

                        // The ribbon menu item is not fire in the event of CheckedChanged.
                        // handling event again within the main menu command is set is a case of neccesary.
                        if (CDtPrintSettingsControlDataUtility.IsRibbonMenuItem(associateControl))
                        {
                            // The print setting control.
                            CDtPrintSettingsBasicItemsControlData basicItems = PrintSettingsControlDataUtility.TryConvertControlDataFromItemKey(printSettingsData.ItemKey) as CDtPrintSettingsBasicItemsControlData;

                            // Is controller is null and the case in which selecteditem not changed.
                            if (basicItems != null
                                && printSettingsData.ID == basicItems.SelectedItem.ID)
                            {
                                // Re-selecting the item that is already current writes nothing to
                                // the document. The control is coerced back to its own selection,
                                // so the ribbon shows the current item again.
                                CDtPrintSettingsControlDataUtility.CoerceSelectPrintSettingsBasicItem(
                                    basicItems,
                                    basicItems.SelectedItem.ID);
                                isCoerceProcess = false;
                            }
                        }

                        if (isCoerceProcess)
                        {
                            // You get the attribute ID.
                            DtAttribute? attributeID = PrintSettingsControlDataUtility.TryConvertAttributeIDFromItemKey(printSettingsData.ItemKey);
                            // Item keys without an attribute ID are ignored and write nothing.
                            if (attributeID.HasValue)
                            {
                                // Create restore control action.
                                Action restoreControlHandler = createRestoreControlHandlerAction(printSettingsData);

                                // Ignore the message.
                                m_binderStatusViewModel.CommonStatusViewModel.DeviceSettingsChangeManager.IsNesesarryShowUpdateDeviceCapabilitiesMessage = false;

                                // You set the value.
                                setDocumentPrintSetting(attributeID.Value, printSettingsData.ID, restoreControlHandler);
                            }
                        }
                    }
                }
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            catch (CDtRestoreImpossibleException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw; 
            }
            catch (CDtStatusInconsistentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            catch (CDtDeviceCapabilityCacheException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_ITE_0134", CDtMessageBox.FormatErrorCode(ex._ModuleId, ex._ReturnCode));
            }
            catch (CIwException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0076", CDtMessageBox.FormatErrorCode(ex._ModuleId, ex._ReturnCode));
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0076", CDtMessageBox.FormatErrorCode("BND", Convert.ToInt32(CDtDefines.DtErrorCode.PrintSettingsError, CultureInfo.InvariantCulture)));
            }
            finally
            {
                // Return to the original state.
                m_isUpdating = false;

                // This is always set back to true, not to the value it had before the command
                // started.
                m_binderStatusViewModel.CommonStatusViewModel.DeviceSettingsChangeManager.IsNesesarryShowUpdateDeviceCapabilitiesMessage = true;

                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintSettingsElement.selectedChangedPrintSettingsExecute");
            }
        }

        /// <summary>Executes creating of the restore control action.</summary>
        /// <param name="i_basicItemData">A value to be set.</param>
        /// <returns>The action that delegate for restore controller action.</returns>
        private Action createRestoreControlHandlerAction(CDtPrintSettingsBasicItemData i_basicItemData)
        {
            return new Action(() =>
            {
                // Errors other than OutOfMemoryException are swallowed, so a failed restore cannot
                // replace the exception that setDocumentPrintSetting rethrows.
                try
                {
                    // The restore uses the control data's current selection. That still reflects
                    // the document, because a failed write produces no change notice.
                    CDtPrintSettingsBasicItemsControlData basicItems = PrintSettingsControlDataUtility.TryConvertControlDataFromItemKey(i_basicItemData.ItemKey) as CDtPrintSettingsBasicItemsControlData;
                    if (basicItems != null)
                    {
                        // Re-applying the selected ID pushes the control's value back to the view
                        // after the user's choice was rejected.
                        CDtPrintSettingsControlDataUtility.CoerceSelectPrintSettingsBasicItem(
                                basicItems,
                                basicItems.SelectedItem.ID);
                    }
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception)
                {
                    // Because save where this function when I got the exception has become.
                }
            });
        }

        /// <summary>The entity of CheckingCommand.CanExecute.</summary>
        /// <param name="i_parameter">The command parameter.</param>
        /// <returns>A value indicating where could be executed. (Always true).</returns>
        private bool checkedChangedPrintSettingsCanExecute(object i_parameter)
        {
            bool canExecute = false;
            try
            {
                // CASE Can editor and not null the parameter
                if (CanEdit && i_parameter != null)
                {
                    canExecute = true;
                }
            }
            catch (Exception)
            {
                canExecute = false;
            }

            return canExecute;
        }

        /// <summary>The entity of CheckingCommand.Execute.</summary>
        /// <param name="i_parameter">The command parameter.</param>
        /// <exception cref="CDtRestoreImpossibleException">CDtDocumentModelFacadeAccessAgent has not meaning. </exception>
        /// <exception cref="CDtStatusInconsistentException">CDtDocumentModelFacadeAccessAgent has not meaning. </exception>
        /// <exception cref="CDtDeviceCapabilityCacheException">Acquiring device capability eigenvalue has failed. </exception>
        private void checkedChangedPrintSettingsExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintSettingsElement.checkedChangedPrintSettingsExecute", "Argument1 = {0}", new object[] { i_parameter });

                // CASE Can editor and not null the parameter
                if (CanEdit && i_parameter != null)
                {
                    // Start an update the print settings.
                    m_isUpdating = true;

                    // Get Parameter of commands.
                    CDtEnumerationCheckableControlCheckParameter commandArgs = i_parameter as CDtEnumerationCheckableControlCheckParameter;

                    if (commandArgs != null)
                    {
						// Set a value.
                        DtAttribute targetAttribute = (DtAttribute)commandArgs.CommandParameter;
                        // Here CommandParameter carries a DtAttribute.
                        // CheckedChangedSettingsCommand carries a DtBindingSourceKey instead, so
                        // the two commands are not interchangeable in the view.
                        object modelValue = CDtPrintSettingsControlDataUtility.ConvertPrintSettingsValueTypeToModel(targetAttribute, commandArgs.Value);
                        // A value that has no model form writes nothing.
                        if (modelValue != null)
                        {
                            // We inspect the combination that is not permitted.
                            if (checkUnSettableCombination(targetAttribute, commandArgs, modelValue))
                            {
                                // On failure the view's checked state is reset to the control
                                // data's IsChecked, and only when the two differ.
                                Action restoreCheckStateHandler = new Action(() =>
                                {
                                    try
                                    {
                                        CDtToggleButtonControlData control = PrintSettingsControlDataUtility.TryConvertControlDataFromAttributeID(targetAttribute) as CDtToggleButtonControlData;
                                        if (control != null)
                                        {
                                            bool? beforeChanged = commandArgs.GetAssociatedObjectIsChecked();
                                            // Comparing first avoids an extra check toggle that
                                            // could fire this command again.
                                            if (control.IsChecked != beforeChanged)
                                            {
                                                commandArgs.SetAssociatedObjectIsChecked(control.IsChecked);
                                            }
                                        }
                                    }
                                    catch (OutOfMemoryException)
                                    {
                                        throw;
                                    }
                                    catch (Exception)
                                    {
                                        // Because save where this function when I got the exception has become.
                                    }
                                });

                                // Ignore the message.
                                m_binderStatusViewModel.CommonStatusViewModel.DeviceSettingsChangeManager.IsNesesarryShowUpdateDeviceCapabilitiesMessage = false;

                                // Runs only when checkUnSettableCombination allowed the value. A
                                // rejected combination has already been shown and unchecked there.
                                setDocumentPrintSetting(targetAttribute, modelValue, restoreCheckStateHandler);
                            }
                        }
                    }
                }
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            catch (CDtRestoreImpossibleException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw; 
            }
            catch (CDtStatusInconsistentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            catch (CDtDeviceCapabilityCacheException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_ITE_0134", CDtMessageBox.FormatErrorCode(ex._ModuleId, ex._ReturnCode));
            }
            catch (CIwException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0076", CDtMessageBox.FormatErrorCode(ex._ModuleId, ex._ReturnCode));
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0076", CDtMessageBox.FormatErrorCode("BND", Convert.ToInt32(CDtDefines.DtErrorCode.PrintSettingsError, CultureInfo.InvariantCulture)));
            }
            finally
            {
                // Return to the original state.
                m_isUpdating = false;

                // Cleared on every exit, so later bindings are not blocked by a failed write.
                m_binderStatusViewModel.CommonStatusViewModel.DeviceSettingsChangeManager.IsNesesarryShowUpdateDeviceCapabilitiesMessage = true;

                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintSettingsElement.checkedChangedPrintSettingsExecute");
            }
        }

        /// <summary>Inspects the combination that is not permitted.</summary>
        /// <param name="i_targetAttribute">The changed value enumeration kind.</param>
        /// <param name="i_commandArgs">The command args.</param>
        /// <param name="i_selectedValue">The selected value.</param>
        /// <returns>A value indicating where could be settable the combination of i_printMode and i_securityPrint . (true:Settable False:Not settable).</returns>
        private bool checkUnSettableCombination(DtAttribute i_targetAttribute, CDtEnumerationCheckableControlCheckParameter i_commandArgs, object i_selectedValue)
        {
            bool result = true;
            try
            {            
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintSettingsElement.checkUnSettableCombination", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", new object[] { i_targetAttribute, i_commandArgs, i_selectedValue });

                // We inspect the combination that is not permitted.
                result = PrintSettingsProcessor.CheckUnSettableCombination(i_targetAttribute, i_selectedValue);
                // A rejected combination shows MG_BND_0229, and the document is not written.
                if (!result)
                { 
                    // To display an error message.
                    CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0229");

                    // This causes the setting to the previous state.
                    if (i_commandArgs.GetAssociatedObjectIsChecked().HasValue)
                    {
                        // Only a control with a definite checked state is unchecked. It is set to
                        // false whatever it was before.
                        i_commandArgs.SetAssociatedObjectIsChecked(false);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintSettingsElement.checkUnSettableCombination", "Return = {0}", new object[] { result });   
            }

            return result;
        }

        /// <summary>The entity of CheckingCommand.CanExecute.</summary>
        /// <param name="i_parameter">The command parameter.</param>
        /// <returns>A value indicating where could be executed. (Always true).</returns>
        private bool checkedChangedSettingsCanExecute(object i_parameter)
        {
            bool canExecute = false;
            try
            {
                // CASE Can editor and not null the parameter
                if (CanEdit && i_parameter != null)
                {
                    canExecute = true;
                }
            }
            catch (Exception)
            {
                canExecute = false;
            }

            return canExecute;
        }

        /// <summary>The entity of CheckingCommand.Execute.</summary>
        /// <param name="i_parameter">The command parameter.</param>
        /// <exception cref="CDtRestoreImpossibleException">CDtDocumentModelFacadeAccessAgent has not meaning. </exception>
        /// <exception cref="CDtStatusInconsistentException">CDtDocumentModelFacadeAccessAgent has not meaning. </exception>
        /// <exception cref="CDtDeviceCapabilityCacheException">Acquiring device capability eigenvalue has failed. </exception>
        private void checkedChangedSettingsExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintSettingsElement.checkedChangedSettingsExecute", "Argument1 = {0}", new object[] { i_parameter });

                // CASE Can editor and not null the parameter
                if (CanEdit && i_parameter != null)
                {
                    // Start an update the print settings.
                    m_isUpdating = true;

                    // Get Parameter of commands.
                    CDtEnumerationCheckableControlCheckParameter commandArgs = i_parameter as CDtEnumerationCheckableControlCheckParameter;

                    if (commandArgs != null)
                    {
                        object value = commandArgs.Value;
                        // Only PrintMode and PreviewWithColorMode are acted on. Other keys pass
                        // through the switch with no effect.
                        DtBindingSourceKey target = (DtBindingSourceKey)commandArgs.CommandParameter;

                        // This is assigned before each processor call, so the catch below knows
                        // which control to put back.
                        CDtToggleButtonControlData restoreControl = null;

                        // Ignore the message.
                        m_binderStatusViewModel.CommonStatusViewModel.DeviceSettingsChangeManager.IsNesesarryShowUpdateDeviceCapabilitiesMessage = false;

                        try
                        {
                            // CASE Each case, the target.
                            switch (target)
                            {
                                // The print mode.
                                case DtBindingSourceKey.PrintMode:
                                    restoreControl = this.PrintMode;
                                    // The value must unbox to DtPrintMode.
                                    PrintSettingsProcessor.SetPrintMode((DtPrintMode)value);
                                    break;

                                // Preview with colour mode.
                                case DtBindingSourceKey.PreviewWithColorMode:
                                    restoreControl = this.PreviewWithColorMode;
                                    // The null attribute asks for a plain conversion. The result
                                    // must be a boxed bool for the cast below.
                                    object modelValue = CDtPrintSettingsControlDataUtility.ConvertPrintSettingsValueTypeToModel(null, value);
                                    PrintSettingsProcessor.SetPreviewWithColorMode((bool)modelValue);
                                    break;

                                default:
                                    break;
                            }
                        }
                        catch (OutOfMemoryException)
                        {
                            throw;
                        }
                        catch (CDtRestoreImpossibleException)
                        {
                            throw;
                        }
                        catch (CDtStatusInconsistentException)
                        {
                            throw;
                        }
                        catch (CDtDeviceCapabilityCacheException)
                        {
                            throw;
                        }
                        catch (Exception)
                        {
                            try
                            {
                                // Make the change data.
                                if (restoreControl != null)  
                                {
                                    // The view is brought back to the control data's state and
                                    // only changed if it differs. The exception is then rethrown
                                    // to the outer catch, which shows the message.
                                    bool? beforeChanged = commandArgs.GetAssociatedObjectIsChecked();
                                    if (restoreControl.IsChecked != beforeChanged)
                                    {
                                        commandArgs.SetAssociatedObjectIsChecked(restoreControl.IsChecked);
                                    }
                                }
                            }
                            catch (OutOfMemoryException)
                            {
                                throw;
                            }
                            catch (Exception)
                            {
                                // Because save where this function when I got the exception has become.
                            }

                            // Rethrown after the restore, so the outer catches log and show the
                            // message.
                            throw;
                        }
                    }
                }
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            catch (CDtRestoreImpossibleException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw; 
            }
            catch (CDtStatusInconsistentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            catch (CDtDeviceCapabilityCacheException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_ITE_0134", CDtMessageBox.FormatErrorCode(ex._ModuleId, ex._ReturnCode));
            }
            catch (CIwException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0076", CDtMessageBox.FormatErrorCode(ex._ModuleId, ex._ReturnCode));
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0076", CDtMessageBox.FormatErrorCode("BND", Convert.ToInt32(CDtDefines.DtErrorCode.PrintSettingsError, CultureInfo.InvariantCulture)));
            }
            finally
            {
                // Return to the original state.
                m_isUpdating = false;

                m_binderStatusViewModel.CommonStatusViewModel.DeviceSettingsChangeManager.IsNesesarryShowUpdateDeviceCapabilitiesMessage = true;

                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintSettingsElement.checkedChangedSettingsExecute");
            }
        }

        /// <summary>The entity of CheckingCommand.CanExecute.</summary>
        /// <param name="i_parameter">The command parameter.</param>
        /// <returns>A value indicating where could be executed. (Always true).</returns>
        private bool spinBoxValueChangedCanExecute(object i_parameter)
        {
            bool canExecute = false;
            try
            {
                // CASE Can editor and not null the parameter
                if (CanEdit && i_parameter != null)
                {
                    canExecute = true;
                }
            }
            catch (Exception)
            {
                canExecute = false;
            }

            return canExecute;
        }

        /// <summary>The entity of CheckingCommand.Execute.</summary>
        /// <param name="i_parameter">The command parameter.</param>
        /// <exception cref="CDtRestoreImpossibleException">CDtDocumentModelFacadeAccessAgent has not meaning. </exception>
        /// <exception cref="CDtStatusInconsistentException">CDtDocumentModelFacadeAccessAgent has not meaning. </exception>
        /// <exception cref="CDtDeviceCapabilityCacheException">Acquiring device capability eigenvalue has failed. </exception>
        private void spinBoxValueChangedExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintSettingsElement.spinBoxValueChangedExecute", "Argument1 = {0}", new object[] { i_parameter });

                // CASE Can editor and not null the parameter
                if (CanEdit && i_parameter != null)
                {
                    // Start an update the print settings.
                    m_isUpdating = true;

                    // Get Parameter of commands.
                    CDtTriggerActionCommandArgs commandArgs = i_parameter as CDtTriggerActionCommandArgs;

                    // It is pretreatment of the ger attribute ID.
                    if (commandArgs != null && (DtAttribute)commandArgs.CommandParameter == DtAttribute.NumberOfCopiesForOffset)
                    {
                        // Only the offset copy count is handled. Any other attribute, or a sender
                        // that is not a CDtCheckInputSpinBox with a DataContext, writes nothing.
                        CDtCheckInputSpinBox spinBox = commandArgs.AssociatedObject as CDtCheckInputSpinBox;

                        if (spinBox != null && spinBox.DataContext != null)
                        {
                            // The document value is read fresh rather than taken from the control,
                            // so the comparison is against what is actually stored.
                            int beforeChanged = Convert.ToInt32(m_binderStatusViewModel.GetFacadeAccessAgent().GetDocumentValue(DtAttribute.NumberOfCopiesForOffset), CultureInfo.InvariantCulture);

                            // This relies on the spin box having already pushed its new value into
                            // NumberOfCopiesForOffset through binding.
                            int modelValue = NumberOfCopiesForOffset.Value;

                            // CASE It changes the data.
                            if (beforeChanged != modelValue)
                            {
                                // A write happens only when the values differ. For example, a
                                // stored 3 with a control showing 5 writes 5. If that write fails,
                                // the restore re-reads 3 and puts it back into the spin box.
                                Action restoreControlHandler = new Action(() =>
                                {
                                    try
                                    {
                                        int restore = Convert.ToInt32(m_binderStatusViewModel.GetFacadeAccessAgent().GetDocumentValue(DtAttribute.NumberOfCopiesForOffset), CultureInfo.InvariantCulture);

                                        // The spin box is set only when it differs from the stored
                                        // value, so the restore does not re-trigger this command.
                                        if (spinBox.Value != restore)
                                        {
                                            spinBox.Value = restore;
                                        }
                                    }
                                    catch (OutOfMemoryException)
                                    {
                                        throw;
                                    }
                                    catch (Exception)
                                    {
                                        // Because save where this function when I got the exception has become.
                                    }
                                });

                                // Ignore the message.
                                m_binderStatusViewModel.CommonStatusViewModel.DeviceSettingsChangeManager.IsNesesarryShowUpdateDeviceCapabilitiesMessage = false;

                                // The model value is the control data's value, not spinBox.Value,
                                // when the write is made.
                                setDocumentPrintSetting(DtAttribute.NumberOfCopiesForOffset, modelValue, restoreControlHandler);
                            }
                        }
                    }
                }
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            catch (CDtRestoreImpossibleException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw; 
            }
            catch (CDtStatusInconsistentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            catch (CDtDeviceCapabilityCacheException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_ITE_0134", CDtMessageBox.FormatErrorCode(ex._ModuleId, ex._ReturnCode));
            }
            catch (CIwException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0076", CDtMessageBox.FormatErrorCode(ex._ModuleId, ex._ReturnCode));
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0076", CDtMessageBox.FormatErrorCode("BND", Convert.ToInt32(CDtDefines.DtErrorCode.PrintSettingsError, CultureInfo.InvariantCulture)));
            }
            finally
            {
                // Return to the original state.
                m_isUpdating = false;

                m_binderStatusViewModel.CommonStatusViewModel.DeviceSettingsChangeManager.IsNesesarryShowUpdateDeviceCapabilitiesMessage = true;

                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintSettingsElement.spinBoxValueChangedExecute");
            }
        }

        /// <summary>The entity of CheckingCommand.CanExecute.</summary>
        /// <param name="i_parameter">The command parameter.</param>
        /// <returns>A value indicating where could be executed. (Always true).</returns>
        private bool resetPrintSettingCommandCanExecute(object i_parameter)
        {
            bool canExecute = false;
            try
            {
                // CASE Can editor and Single mode.
                if (CanEdit && PrintMode.Visibility == Visibility.Visible)  
                {
                    // The reset is offered only while the print mode toggle is visible.
                    canExecute = true;
                }
            }
            catch (Exception)
            {
                canExecute = false;
            }

            return canExecute;
        }

        /// <summary>The entity of CheckingCommand.Execute.</summary>
        /// <param name="i_parameter">The command parameter.</param>
        /// <exception cref="CDtRestoreImpossibleException">CDtDocumentModelFacadeAccessAgent has not meaning. </exception>
        /// <exception cref="CDtStatusInconsistentException">CDtDocumentModelFacadeAccessAgent has not meaning. </exception>
        /// <exception cref="CDtDeviceCapabilityCacheException">Acquiring device capability eigenvalue has failed. </exception>
        private void resetPrintSettingCommandExecute(object i_parameter)
        {
            try
            {
                // The reset goes through the processor. The refreshed values arrive through
                // Update, like any other document change.
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintSettingsElement.resetPrintSettingCommandExecute", "Argument1 = {0}", new object[] { i_parameter });

                // Ignore the message.
                m_binderStatusViewModel.CommonStatusViewModel.DeviceSettingsChangeManager.IsNesesarryShowUpdateDeviceCapabilitiesMessage = false;

                // I try to restore the setting.
                PrintSettingsProcessor.ResetPrintSettings();
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            catch (CDtRestoreImpossibleException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw; 
            }
            catch (CDtStatusInconsistentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            catch (CDtDeviceCapabilityCacheException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_ITE_0134", CDtMessageBox.FormatErrorCode(ex._ModuleId, ex._ReturnCode));
            }
            catch (CIwException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0076", CDtMessageBox.FormatErrorCode(ex._ModuleId, ex._ReturnCode));
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0076", CDtMessageBox.FormatErrorCode("BND", Convert.ToInt32(CDtDefines.DtErrorCode.PrintSettingsError, CultureInfo.InvariantCulture)));
            }
            finally
            {
                // Return to the original state.
                m_binderStatusViewModel.CommonStatusViewModel.DeviceSettingsChangeManager.IsNesesarryShowUpdateDeviceCapabilitiesMessage = true;

                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintSettingsElement.resetPrintSettingCommandExecute");
            }
        }

        /// <summary>Determines whether print setting information should be updated.</summary>
        /// <param name="i_isChangedPrintMode">A value indicating whether the change print mode.</param>
        /// <param name="i_isChangedPreviewWithColorMode">A value indicating whether the change preview with color mode.</param>
        /// <param name="i_changedAttributeList">An attribute list that has changed.</param>
        /// <param name="i_validAttributeList">Attribute list that indicates any attributes are valid.</param>
        /// <param name="i_updateAlternativeList">The change alternative list.</param>
        /// <returns>True when the print settings is should update, false in any other case.</returns>
        private bool isPrintSettingsUpdateNecessary(
            bool i_isChangedPrintMode, 
            bool i_isChangedPreviewWithColorMode, 
            IList<DtAttribute> i_changedAttributeList, 
            IDictionary<DtAttribute, bool> i_validAttributeList, 
            IList<DtAlternativeKind> i_updateAlternativeList)
        {
            bool isPrintSettingsUpdateNecessary = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintSettingsElement.isPrintSettingsUpdateNecessary", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", new object[] { i_isChangedPrintMode, i_isChangedPreviewWithColorMode, i_changedAttributeList, i_validAttributeList, i_updateAlternativeList });

                // CASE It's changed print mode.
                if (i_isChangedPrintMode)
                {
                    // A print mode or preview change alone requires an update, even when all three
                    // lists are empty.
                    isPrintSettingsUpdateNecessary = true;
                }

                // CASE It's changed preview with colour mode.
                if (i_isChangedPreviewWithColorMode)
                {
                    isPrintSettingsUpdateNecessary = true;
                }

                // CASE It's not a change of print mode.
                if (!isPrintSettingsUpdateNecessary)
                {
                    // CASE It isn't done a change of print settings and effective setting and to change the setting alternatives
                    if ((i_changedAttributeList != null && 0 < i_changedAttributeList.Count) ||
                        (i_validAttributeList != null && 0 < i_validAttributeList.Count) ||
                        (i_updateAlternativeList != null && 0 < i_updateAlternativeList.Count))
                    {
                        // Once this block is entered, all three lists are read, so none of them
                        // may be null. Only attributes in the binding table matter. A change to an
                        // attribute with no control here is ignored.
                        foreach (KeyValuePair<DtBindingSourceKey, DtAttribute> pair in PrintSettingsControlDataUtility.TableOfBindingSourceKeyAndAttributeID)
                        {
                            DtAttribute attributeID = pair.Value;

                            if (i_changedAttributeList.Contains(attributeID))
                            {
                                isPrintSettingsUpdateNecessary = true;
                                break;
                            }

                            if (i_validAttributeList.ContainsKey(attributeID))
                            {
                                isPrintSettingsUpdateNecessary = true;
                                break;
                            }

                            // Alternative changes are matched by converting each attribute to its
                            // alternative kind. Attributes that have no kind are skipped.
                            if (CDtPrintSettingsUtility.CanConvertToAlternativeKindFromAttributeID(attributeID))
                            {
                                DtAlternativeKind altanative = CDtPrintSettingsUtility.ConvertToAlternativeKindFromAttributeID(attributeID);

                                if (i_updateAlternativeList.Contains(altanative))
                                {
                                    isPrintSettingsUpdateNecessary = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintSettingsElement.isPrintSettingsUpdateNecessary", "Return = {0}", new object[] { isPrintSettingsUpdateNecessary });
            }

            return isPrintSettingsUpdateNecessary;
        }

        /// <summary>Executes updating of the data.</summary>
        /// <param name="i_binderChangedData">Cache of binder change event data.</param>
        /// <exception cref="ArgumentNullException">i_binderChangedData has not meaning. </exception>
        private void update(CDtBinderChangeEventArgs i_binderChangedData)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintSettingsElement.update", "Argument1 = {0}", new object[] { i_binderChangedData });

                // You purchase the list of attributes that have changed.
                IList<DtAttribute> changedAttributeList
                    = CDtDocumentModelNoticeAnalyzer.GetDocumentPrintSettingsChangedList(
                        i_binderChangedData,
                        CDtChangeIwbEventArgs.CDtPrintSettings.DtKind.Update);

                // You suppose the valid list of attributes.
                IDictionary<DtAttribute, bool> validAttributeList
                    = CDtDocumentModelNoticeAnalyzer.GetDocumentPrintSettingsValidList(i_binderChangedData);

                // You acquire a list of alternatives exchange.
                IList<DtAlternativeKind> updateAlternativeList
                    = CDtDocumentModelNoticeAnalyzer.GetDocumentPrintSettingsAlternativeList(i_binderChangedData);

                // CASE It's changed a print settings.
                if (isPrintSettingsUpdateNecessary(
                        i_binderChangedData.IsChangedPrintMode,
                        i_binderChangedData.IsChangedPreviewWithColorMode,
                        changedAttributeList,
                        validAttributeList,
                        updateAlternativeList))
                {
                    try
                    {
                        // Update print setting.
                        updatePrintSettings(
                            i_binderChangedData.IsChangedPrintMode,
                            i_binderChangedData.IsDeviceSettingsChange,
                            changedAttributeList,
                            validAttributeList,
                            updateAlternativeList);
                    }
                    catch (OutOfMemoryException)
                    {
                        // Any other failure of the partial update falls back to rebuilding every
                        // control from the document. Exceptions raised by that rebuild propagate.
                        throw;
                    }
                    catch (Exception)
                    {
                        // Update all print settings.
                        updateAllPrintSettings();
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintSettingsElement.update");
            }
        }

        /// <summary>Executes updating of all print settings.</summary>
        private void updateAllPrintSettings()
        {
            try
            {
                // m_isUpdating makes CanEdit false while binding, so control changes caused by
                // binding cannot start the commands and write back to the document.
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintSettingsElement.updateAllPrintSettings");

                // Start an update the print settings.
                m_isUpdating = true;

                // We create a print settings control data.
                CDtPrintSettingsControlDataCreationResult creationResult = ControlDataCreator.RunSync();

                // You make binding.
                bindPrintSettingsControlData(creationResult);
            }
            finally
            {
                // Return to the original state.
                m_isUpdating = false;

                // Cleared on every exit, including when creation or binding throws.
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintSettingsElement.updateAllPrintSettings");
            }
        }

        /// <summary>Executes updating of the print settings.</summary>
        /// <param name="i_isChangedPrintMode">Whether exclusion history is change or not.</param>
        /// <param name="i_isDeviceSettingsChange">Whether update operation of the device capabilities from the history is change or not.</param>
        /// <param name="i_changedAttributeList">List of changed Attribute.</param>
        /// <param name="i_validAttributeList">Attribute list that indicates any attributes are valid.</param>
        /// <param name="i_updateAlternativeList">Update alternative list.</param>
        private void updatePrintSettings(
            bool i_isChangedPrintMode, 
            bool i_isDeviceSettingsChange,
            IList<DtAttribute> i_changedAttributeList, 
            IDictionary<DtAttribute, bool> i_validAttributeList, 
            IList<DtAlternativeKind> i_updateAlternativeList)
        {
            // Partial update: only the changed attributes, validity changes and alternative lists
            // are passed to the creator. m_isUpdating blocks the commands in the same way as the
            // full update.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintSettingsElement.updatePrintSettings", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
                    new object[] { i_isChangedPrintMode, i_isDeviceSettingsChange, "i_changedAttributeList", "i_validAttributeList", "i_updateAlternativeList" });

                // Start an update the print settings.
                m_isUpdating = true;

                // We create a print settings control data.
                CDtPrintSettingsControlDataCreationResult creationResult =
                    ControlDataCreator.RunSync(
                        i_isChangedPrintMode,
                        i_isDeviceSettingsChange,
                        i_changedAttributeList,
                        i_validAttributeList,
                        i_updateAlternativeList
                    );

                // You make binding.
                bindPrintSettingsControlData(creationResult);
            }
            finally
            {
                // Return to the original state.
                m_isUpdating = false;

                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintSettingsElement.updatePrintSettings");
            }
        }

        /// <summary>Executes biding of settings data.</summary>
        /// <param name="i_creationResult">Creation result of the print settings control data.</param>
        /// <exception cref="CDtSystemException">Invalid graph data is set. </exception>
        /// <exception cref="ArgumentNullException">Control is null. </exception>
        private void bindPrintSettingsControlData(CDtPrintSettingsControlDataCreationResult i_creationResult)
        {
            // Order of binding: print mode, then preview, then each table-mapped setting, then
            // section visibility. The command CanExecute checks read these results, for example
            // PrintMode.Visibility and OutputSettingsVisibility.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintSettingsElement.bindPrintSettingsControlData", "Argument1 = {0}", new object[] { "i_creationResult" });

                // You set the print mode.
                bindPrintMode(i_creationResult.PrintModeData);

                bindPreviewWithColorMode(i_creationResult.PreviewWithColorMode);

                // You set the print settings.
                bindPrintSettings(i_creationResult.PrintSettingsDataList);

                // Set the value of the print setting details.
                bindDetailSettings(i_creationResult.DetailPrintSettingsVisibilityList);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintSettingsElement.bindPrintSettingsControlData");
            }
        }

        /// <summary>Executes biding of print mode data.</summary>
        /// <param name="i_printModeData">Print mode controller.</param>
        private void bindPrintMode(CDtPrintSettingsControlData i_printModeData)
        {
            // The visibility of control.
            if (i_printModeData.IsVisible.HasValue)
            {
                // A null IsVisible, IsEnable or Value in the result leaves that part of the
                // control unchanged.
                PrintMode.Visibility = i_printModeData.IsVisible.Value ? Visibility.Visible : Visibility.Collapsed;
            }

            // The enabling of control.
            if (i_printModeData.IsEnable.HasValue)
            {
                PrintMode.IsEnabled = i_printModeData.IsEnable.Value;
            }

            // Control the selection state.
            if (i_printModeData.Value != null)
            {
                // The value must match a DtPrintMode member for the toggle to be checked.
                CDtPrintSettingsControlDataUtility.CheckEnumerationToggleButton(
                        PrintMode,
                        typeof(DtPrintMode),
                        i_printModeData.Value);
            }
        }

        /// <summary>Binding preview with color mode.</summary>
        /// <param name="i_previewWithColorMode">Preview with color mode controller.</param>
        private void bindPreviewWithColorMode(CDtPrintSettingsControlData i_previewWithColorMode)
        {
            // The visibility of control.
            if (i_previewWithColorMode.IsVisible.HasValue)
            {
                PreviewWithColorMode.Visibility = i_previewWithColorMode.IsVisible.Value ? Visibility.Visible : Visibility.Collapsed;
            }

            // The enabling of control.
            if (i_previewWithColorMode.IsEnable.HasValue)
            {
                PreviewWithColorMode.IsEnabled = i_previewWithColorMode.IsEnable.Value;
            }

            // Control the selection state.
            if (i_previewWithColorMode.Value != null)
            {
                CDtPrintSettingsControlDataUtility.CheckEnumerationToggleButton(
                        PreviewWithColorMode,
                        typeof(bool),
                        i_previewWithColorMode.Value);
            }
        }

        /// <summary>Executes biding of print settings.</summary>
        /// <param name="i_printSettingsDataList">List of print settings controller.</param>
        private void bindPrintSettings(IDictionary<DtAttribute, CDtPrintSettingsControlData> i_printSettingsDataList)
        {
            // Only attributes present in the result are touched. Controls not listed keep their
            // current state.
            foreach (KeyValuePair<DtAttribute, CDtPrintSettingsControlData> pair in i_printSettingsDataList)
            {
                DtAttribute attrID = pair.Key;

                // Get the control data.
                CDtItemsControlData control = PrintSettingsControlDataUtility.TryConvertControlDataFromAttributeID(attrID);
                // Attributes with no control here are skipped.
                if (control != null)
                {
                    CDtPrintSettingsControlData printSettings = pair.Value;

                    // The visibility of control.
                    if (printSettings.IsVisible.HasValue)
                    {
                        // A hidden control is collapsed, so it takes no layout space.
                        control.Visibility = printSettings.IsVisible.Value ? Visibility.Visible : Visibility.Collapsed;
                    }

                    // Enabling of control.
                    if (printSettings.IsEnable.HasValue)
                    {
                        control.IsEnabled = printSettings.IsEnable.Value;
                    }

                    // Maximum value of control.
                    if (printSettings.MaxValue != null)
                    {
                        // CASE With regard to the number of copies of the offset.
                        if (DtAttribute.NumberOfCopiesForOffset.Equals(attrID))
                        {
                            // A maximum is applied only to the offset copy count. Any other
                            // attribute's MaxValue is ignored.
                            NumberOfCopiesForOffset.MaxValue = (int)printSettings.MaxValue;
                        }
                    }

                    CDtPrintSettingsBasicItemsControlData basicItemsControl = control as CDtPrintSettingsBasicItemsControlData;
                    // The item list is replaced before the selection below, so the selected ID is
                    // looked up among the new alternatives.
                    if (printSettings.Items != null && basicItemsControl != null)
                    {
                        // Update the alternative items.
                        CDtPrintSettingsControlDataUtility.UpdatePrintSettingsBasicItems(basicItemsControl, printSettings.Items);
                    }

                    // Control the selection state.
                    if (printSettings.Value != null)
                    {
                        // PrintSettingsBasicItemsControlData
                        if (basicItemsControl != null)
                        {
                            // Selection values must be boxed ints for basic item controls and for
                            // the copy count.
                            CDtPrintSettingsControlDataUtility.SelectPrintSettingsBasicItem(basicItemsControl, (int)printSettings.Value);
                        }

                        // PrintSettingsToggleButtonControlData
                        CDtToggleButtonControlData buttonControl = control as CDtToggleButtonControlData;
                        if (buttonControl != null)
                        {
                            CDtPrintSettingsControlDataUtility.CheckPrintSettingsToggleButton(buttonControl, attrID, printSettings.Value);
                        }

                        // PrintSettingsCopiesData
                        CDtPrintSettingsCopiesData copiesData = control as CDtPrintSettingsCopiesData;

                        // CASE Number of copies setting.
                        if (copiesData != null)
                        {
                            // The maximum is bound above, before this value, when both arrive in
                            // the same result.
                            copiesData.Value = (int)printSettings.Value;
                        }
                    }
                }
            }
        }

        /// <summary>Executes biding of detail settings.</summary>
        /// <param name="i_detailPrintSettingsVisibilityList">List of detail print settings visibility.</param>
        private void bindDetailSettings(IDictionary<DtDetailPrintSettings, bool> i_detailPrintSettingsVisibilityList)
        {
            // Sections missing from the dictionary keep their current visibility. Every section
            // starts collapsed.
            foreach (KeyValuePair<DtDetailPrintSettings, bool> pair in i_detailPrintSettingsVisibilityList)
            {
                switch (pair.Key)
                {
                    case DtDetailPrintSettings.BindingMarginSettings:
                        BindingMarginSettingsVisibility = pair.Value ? Visibility.Visible : Visibility.Collapsed;
                        break;

                    case DtDetailPrintSettings.BookletDetailSettings:
                        BookletDetailSettingsVisibility = pair.Value ? Visibility.Visible : Visibility.Collapsed;
                        break;

                    case DtDetailPrintSettings.OutputSettings:
                        OutputSettingsVisibility = pair.Value ? Visibility.Visible : Visibility.Collapsed;
                        break;

                    case DtDetailPrintSettings.DecorationSettings:
                        DecorationSettingsVisibility = pair.Value ? Visibility.Visible : Visibility.Collapsed;
                        break;

                    case DtDetailPrintSettings.PrintAreaSetting:
                        PrintAreaSettingVisibility = pair.Value ? Visibility.Visible : Visibility.Collapsed;
                        break;

                    case DtDetailPrintSettings.FirstPageLastPageSettings:
                        FirstPageLastPageSettingsVisibility = pair.Value ? Visibility.Visible : Visibility.Collapsed;
                        break;

                    // Not among the object.
                    default:
                        // Other detail kinds have no section in this pane.
                        break;
                }
            }
        }

        /// <summary>Executes creation of the table of binding source key and attribute ID.</summary>
        /// <returns>A table that map a binding source key and the attribute ID.</returns>
        private static IDictionary<DtBindingSourceKey, DtAttribute> createTableOfBindingSourceKeyAndAttributeID()
        {
            // This table is the only link between controls and document attributes, and several
            // names differ: for example HolePunch maps to Punch and BookOpening to
            // DirRightBinding. Add throws on a duplicate key, so each key may appear only once.
            Dictionary<DtBindingSourceKey, DtAttribute> tableOfBindingSourceKeyAndAttributeID = new Dictionary<DtBindingSourceKey, DtAttribute>();

            tableOfBindingSourceKeyAndAttributeID.Add(DtBindingSourceKey.PaperSize, DtAttribute.PaperSize);
            tableOfBindingSourceKeyAndAttributeID.Add(DtBindingSourceKey.PaperOrient, DtAttribute.PaperOrient);
            tableOfBindingSourceKeyAndAttributeID.Add(DtBindingSourceKey.PageLayout, DtAttribute.PageLayout);
            tableOfBindingSourceKeyAndAttributeID.Add(DtBindingSourceKey.PageLayoutOrder, DtAttribute.PageLayoutOrder);
            tableOfBindingSourceKeyAndAttributeID.Add(DtBindingSourceKey.ChapterEnd, DtAttribute.ChapterEnd);
            tableOfBindingSourceKeyAndAttributeID.Add(DtBindingSourceKey.ColorMode, DtAttribute.ColorMode);
            tableOfBindingSourceKeyAndAttributeID.Add(DtBindingSourceKey.TwoToneColorCombinations, DtAttribute.TwoToneColorCombinations);

            tableOfBindingSourceKeyAndAttributeID.Add(DtBindingSourceKey.PrintStyle, DtAttribute.PrintStyle);
            tableOfBindingSourceKeyAndAttributeID.Add(DtBindingSourceKey.BindingLocation, DtAttribute.BindingLocation);
            tableOfBindingSourceKeyAndAttributeID.Add(DtBindingSourceKey.Staple, DtAttribute.Staple);
            tableOfBindingSourceKeyAndAttributeID.Add(DtBindingSourceKey.StaplePosition, DtAttribute.StaplePosition);
            // The key and attribute names differ here. Lookups in either direction go only through
            // this table.
            tableOfBindingSourceKeyAndAttributeID.Add(DtBindingSourceKey.HolePunch, DtAttribute.HolePunch);
            tableOfBindingSourceKeyAndAttributeID.Add(DtBindingSourceKey.Fold, DtAttribute.Folding);
            tableOfBindingSourceKeyAndAttributeID.Add(DtBindingSourceKey.FoldPattern, DtAttribute.FoldPattern);
            tableOfBindingSourceKeyAndAttributeID.Add(DtBindingSourceKey.BookletType, DtAttribute.BookletType);
            tableOfBindingSourceKeyAndAttributeID.Add(DtBindingSourceKey.BookOpening, DtAttribute.BookOpening);

            tableOfBindingSourceKeyAndAttributeID.Add(DtBindingSourceKey.OutputMethod, DtAttribute.OutputMethod);
            tableOfBindingSourceKeyAndAttributeID.Add(DtBindingSourceKey.OutputOffset, DtAttribute.OutputOffset);
            tableOfBindingSourceKeyAndAttributeID.Add(DtBindingSourceKey.OutputRotate, DtAttribute.OutputRotate);
            tableOfBindingSourceKeyAndAttributeID.Add(DtBindingSourceKey.NumberOfCopiesForOffset, DtAttribute.NumberOfCopiesForOffset);
            tableOfBindingSourceKeyAndAttributeID.Add(DtBindingSourceKey.PaperSource, DtAttribute.PaperSource);
            tableOfBindingSourceKeyAndAttributeID.Add(DtBindingSourceKey.FrontCover, DtAttribute.FrontCover);
            tableOfBindingSourceKeyAndAttributeID.Add(DtBindingSourceKey.BackCover, DtAttribute.BackCover);
            tableOfBindingSourceKeyAndAttributeID.Add(DtBindingSourceKey.TabPaper, DtAttribute.TabPrint);
            tableOfBindingSourceKeyAndAttributeID.Add(DtBindingSourceKey.InsertedSheet, DtAttribute.InsertedSheet);
            tableOfBindingSourceKeyAndAttributeID.Add(DtBindingSourceKey.SecurityPrint, DtAttribute.SecurityPrint);
            tableOfBindingSourceKeyAndAttributeID.Add(DtBindingSourceKey.Borderline, DtAttribute.Borderline);

            tableOfBindingSourceKeyAndAttributeID.Add(DtBindingSourceKey.ScaleAccordingPrintArea, DtAttribute.ScaleAccordingPrintArea);

            // PrintMode and PreviewWithColorMode are deliberately absent. They are written through
            // their own processor calls and bound from separate result fields.
            return tableOfBindingSourceKeyAndAttributeID;
        }

        /// <summary>Executes creation of the table of binding source key and control data.</summary>
        /// <returns>A table that map a binding source key and the control data.</returns>
        private IDictionary<DtBindingSourceKey, CDtItemsControlData> createTableOfBindingSourceKeyAndControlData()
        {
            // Reading each property here creates its control, so this table and the view share the
            // same instances. Its keys must match the attribute table, apart from PrintMode.
            Dictionary<DtBindingSourceKey, CDtItemsControlData> tableOfBindingSourceKeyAndControlData = new Dictionary<DtBindingSourceKey, CDtItemsControlData>();

            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.PaperSize, PaperSize);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.PaperOrient, PaperOrient);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.PageLayout, PageLayout);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.PageLayoutOrder, PageLayoutOrder);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.ChapterEnd, ChapterEnd);
            // PrintMode is listed here but has no attribute ID, so lookups by attribute never
            // return it.
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.PrintMode, PrintMode);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.ColorMode, ColorMode);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.TwoToneColorCombinations, TwoToneColorCombinations);

            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.PrintStyle, PrintStyle);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.BindingLocation, BindingLocation);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.Staple, Staple);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.StaplePosition, StaplePosition);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.HolePunch, HolePunch);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.Fold, Fold);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.FoldPattern, FoldPattern);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.BookletType, BookletType);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.BookOpening, BookOpening);

            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.OutputMethod, OutputMethod);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.OutputOffset, OutputOffset);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.OutputRotate, OutputRotate);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.NumberOfCopiesForOffset, NumberOfCopiesForOffset);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.PaperSource, PaperSource);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.FrontCover, FrontCover);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.BackCover, BackCover);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.TabPaper, TabPaper);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.InsertedSheet, InsertedSheet);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.SecurityPrint, SecurityPrint);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.Borderline, Borderline);
            tableOfBindingSourceKeyAndControlData.Add(DtBindingSourceKey.ScaleAccordingPrintArea, ScaleAccordingPrintArea);

            return tableOfBindingSourceKeyAndControlData;
        }

        /// <summary>The entity of CheckingCommand.CanExecute.</summary>
        /// <param name="i_parameter">The command parameter.</param>
        /// <returns>A value indicating where could be executed. (Always true).</returns>
        private bool settingDetailBindingLocationCanExecute(object i_parameter)
        {
            bool canExecute = false;
            try
            {
                // CASE You can edit.
                if (CanEdit)
                {
                    // Both the paper size and the print style must already have a selected item. A
                    // null SelectedItem throws, and the catch turns that into false.
                    canExecute = PrintSettingsProcessor.SettingDetailBindingLocationCanExecute(PaperSize.SelectedItem.ID, PrintStyle.SelectedItem.ID);
                }
            }
            catch (Exception)
            {
                canExecute = false;
            }

            return canExecute;
        }

        /// <summary>The entity of CheckingCommand.Execute.</summary>
        /// <param name="parameter">The command parameter.</param>
        private void settingDetailBindingLocationExecute(object parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintSettingsElement.settingDetailBindingLocationExecute", "Argument1 = {0}", new object[] { parameter });

                // The failure is logged and rethrown with no message box, unlike the print
                // settings commands.
                PrintSettingsProcessor.SettingDetailBindingLocationExecute();
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintSettingsElement.settingDetailBindingLocationExecute");
            }
        }

        /// <summary>The entity of CheckingCommand.CanExecute.</summary>
        /// <param name="parameter">The command parameter.</param>
        /// <returns>A value indicating where could be executed. (Always true).</returns>
        private bool settingDetailBookletCanExecute(object parameter)
        {
            bool canExecute = false;
            try
            {
                // CASE You can edit.
                if (CanEdit)
                {
                    // A print style with no selected item makes this false through the catch.
                    canExecute = PrintSettingsProcessor.SettingDetailBookletCanExecute(PrintStyle.SelectedItem.ID);
                }
            }
            catch (Exception)
            {
                canExecute = false;
            }

            return canExecute;
        }

        /// <summary>The entity of CheckingCommand.Execute.</summary>
        /// <param name="parameter">The command parameter.</param>
        private void settingDetailBookletExecute(object parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintSettingsElement.settingDetailBookletExecute", "Argument1 = {0}", new object[] { parameter });

                PrintSettingsProcessor.SettingDetailBookletExecute();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintSettingsElement.settingDetailBookletExecute");
            }
        }

        /// <summary>The entity of CheckingCommand.CanExecute.</summary>
        /// <param name="parameter">The command parameter.</param>
        /// <returns>A value indicating where could be executed. (Always true).</returns>
        private bool settingDetailPaperSourceCanExecute(object parameter)
        {
            bool canExecute = false;
            try
            {
                // CASE You can edit.
                if (CanEdit)
                {
                    // The decision uses only whether the four cover and insert toggles are
                    // enabled, not whether they are checked.
                    canExecute = PrintSettingsProcessor.SettingDetailPaperSourceCanExecute(FrontCover.IsEnabled, BackCover.IsEnabled, TabPaper.IsEnabled, InsertedSheet.IsEnabled);
                }
            }
            catch (Exception)
            {
                canExecute = false;
            }

            return canExecute;
        }

        /// <summary>The entity of CheckingCommand.Execute.</summary>
        /// <param name="parameter">The command parameter.</param>
        private void settingDetailPaperSourceExecute(object parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintSettingsElement.settingDetailPaperSourceExecute", "Argument1 = {0}", new object[] { parameter });

                PrintSettingsProcessor.SettingDetailPaperSourceExecute();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintSettingsElement.settingDetailPaperSourceExecute");
            }
        }

        /// <summary>The entity of CheckingCommand.CanExecute.</summary>
        /// <param name="parameter">The command parameter.</param>
        /// <returns>A value indicating where could be executed. (Always true).</returns>
        private bool settingOutputOptionCommandCanExecute(object parameter)
        {
            bool canExecute = false;
            try
            {
                // CASE Can be edited and multi mode display.
                if (CanEdit && OutputSettingsVisibility == Visibility.Visible)
                {
                    // Output options are offered only while the output section is visible.
                    canExecute = true;
                }
            }
            catch (Exception)
            {
                canExecute = false;
            }

            return canExecute;
        }

        /// <summary>The entity of CheckingCommand.Execute.</summary>
        /// <param name="parameter">The command parameter.</param>
        private void settingOutputOptionCommandExecute(object parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintSettingsElement.settingOutputOptionCommandExecute", "Argument1 = {0}", new object[] { parameter });

                PrintSettingsProcessor.SettingOutputOptionCommandExecute();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintSettingsElement.settingOutputOptionCommandExecute");
            }
        }

        /// <summary>The entity of CheckingCommand.CanExecute.</summary>
        /// <param name="i_parameter">The command parameter.</param>
        /// <returns>A value indicating where could be executed. (Always true).</returns>
        private bool firstPageLastPageCanExecute(object i_parameter)
        {
            bool result = false;
            try
            {
                // CASE Can be edited.
                if (CanEdit)
                {
                    // A print style with no selected item makes this false through the catch.
                    result = PrintSettingsProcessor.FirstPageLastPageCanExecute(PrintStyle.SelectedItem.ID);
                }
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }

        /// <summary>The entity of CheckingCommand.Execute.</summary>
        /// <param name="i_parameter">The command parameter.</param>
        private void firstPageLastPageExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintSettingsElement.firstPageLastPageExecute", "Argument1 = {0}", new object[] { i_parameter });
                // Nothing is caught here, so a failure reaches the command's caller unlogged by
                // this method.
                PrintSettingsProcessor.FirstPageLastPageExecute();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME);
            }
        }

        /// <summary>The entity of CheckingCommand.Execute.</summary>
        /// <param name="i_parameter">The command parameter.</param>
        private void printAreaSettingExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintSettingsElement.printAreaSettingExecute", "Argument1 = {0}", new object[] { i_parameter });

                PrintSettingsProcessor.PrintAreaSettingExecute();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintSettingsElement.printAreaSettingExecute");
            }
        }

        /// <summary>The entity of CheckingCommand.CanExecute.</summary>
        /// <param name="i_parameter">The command parameter.</param>
        /// <returns>A value indicating where could be executed. (Always true).</returns>
        private bool printAreaSettingCanExecute(object i_parameter)
        {
            bool canExecute = false;
            try
            {
                // CASE Can be edited.
                if (CanEdit)
                {
                    // Only CanEdit applies here, with no further check by the processor.
                    canExecute = true;
                }
            }
            catch (Exception)
            {
                canExecute = false;
            }

            return canExecute;
        }
        #endregion
    }
}
