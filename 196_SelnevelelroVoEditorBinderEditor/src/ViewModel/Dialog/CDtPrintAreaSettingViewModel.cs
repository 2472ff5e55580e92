using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using Selnevel.iW.Common.Library;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Utility;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Dialog
{
    /// <summary>
    /// Provides behavior for printarea dialog
    /// </summary>
    public class CDtPrintAreaSettingViewModel : CDtDialogViewModelBase
    {
        #region constants
        /// <summary>
        /// Log class name
        /// </summary>
        private const String LOG_CLASS_NAME = "CDtPrintAreaSettingViewModel.";

        /// <summary>
        /// These limits are kept per display unit. createDefaultMarginData hands both pairs to
        /// LengthUnitUtility, so each margin accepts 0 to 30 mm, or 0 to 1.2 inch.
        /// </summary>
        private readonly Double PRINTMARGIN_MIN_VALUE_MM = 0.0;
        private readonly Double PRINTMARGIN_MIN_VALUE_INCH = 0.0;

        /// <summary>
        /// The inch limit is not an exact conversion of the mm limit. 30 mm is about 1.18 inch, so
        /// the inch range allows slightly more.
        /// </summary>
        private readonly Double PRINTMARGIN_MAX_VALUE_MM = 30.0;
        private readonly Double PRINTMARGIN_MAX_VALUE_INCH = 1.2;

        #endregion

        #region variables
        /// <summary>
        /// Callback method to reflect setting
        /// <remarks>This class does not need to be terminated because it is referenced from outside.</remarks>
        /// </summary>
        private PrintAreaSettingReflectHandler m_reflectCallback;

        /// <summary>
        /// print area settings have been changed or not
        /// </summary>
        private Boolean m_isChanged;

        /// <summary>
        /// validate error has occurred or not
        /// </summary>
        private Boolean m_hasValidateError;

        /// <summary>
        /// margin setting value
        /// </summary>
        private CDtMarginArea m_originalMarginArea;

        /// <summary>
        /// MarginAreaViewModel
        /// </summary>
        private CDtMarginAreaViewModel _marginAreaViewModel;

        /// <summary>
        /// print area setting
        /// </summary>
        private DtPrintAreaType _printAreaType;

        /// <summary>
        /// <c>true</c> if [is complete]; otherwise, <c>false</c>.
        /// </summary>
        private Boolean _isComplete;

        /// <summary>
        /// <c>true</c> if [allow validate]; otherwise, <c>false</c>.
        /// </summary>
        private Boolean _allowValidate;

        /// <summary>
        /// Command to apply
        /// </summary>
        private ICommand _applyCommand;

        /// <summary>
        /// Command to decide
        /// </summary>
        private ICommand _decideCommand;

        /// <summary>
        /// Command to perform change value
        /// </summary>
        private ICommand _changeValueCommand;

        /// <summary>
        /// Command to allow validate
        /// </summary>
        private ICommand _allowValidateCommand;

        #endregion

        #region accessors

        /// <summary>
        /// Gets or sets the margin area.
        /// </summary>
        /// <value>The margin area.</value>
        public CDtMarginAreaViewModel MarginAreaViewModel
        {
            get
            {
                return _marginAreaViewModel;
            }
            private set
            {
                // Only a different instance raises PropertyChanged. deleteMarginAreaViewModel sets
                // null here, so the view releases the terminated view model.
                if (!ReferenceEquals(_marginAreaViewModel, value))
                {
                    _marginAreaViewModel = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the print area setting.
        /// </summary>
        /// <value>The print area setting.</value>
        public DtPrintAreaType PrintAreaType
        {
            get
            {
                return _printAreaType;
            }
            set
            {
                // Any real change sets m_isChanged, which enables ApplyCommand.
                // SetPrintAreaSetting clears the flag right after assigning, so loading a value
                // does not count as a user change.
                if (_printAreaType != value)
                {
                    _printAreaType = value;
                    NotifyPropertyChanged();
                    m_isChanged = true;
                }
            }
        }
        /// <summary>
        /// Gets the manuscript arrange.
        /// </summary>
        /// <value>The manuscript arrange.</value>
        public CDtPrintSettingsBasicItemsControlData ManuscriptArrange { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is complete.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is complete; otherwise, <c>false</c>.
        /// </value>
        public Boolean IsComplete
        {
            get
            {
                return _isComplete;
            }
            set
            {
                if (_isComplete != value)
                {
                    _isComplete = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [allow validate].
        /// </summary>
        /// <value>
        /// <c>true</c> if [allow validate]; otherwise, <c>false</c>.
        /// </value>
        public Boolean AllowValidate
        {
            get
            {
                return _allowValidate;
            }
            // When this is false, marginValidateCallback neither shows a message nor records an
            // error, so margin validation never blocks an apply.
            set
            {
                if (_allowValidate != value)
                {
                    _allowValidate = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets an command to apply
        /// </summary>
        /// <value>The command to apply</value>
        public ICommand ApplyCommand
        {
            get
            {
                if (null == _applyCommand)
                {
                    // Apply can run only while m_isChanged is set.
                    _applyCommand = this.CreateCommand(executeApply, canExecuteApply);
                }

                return _applyCommand;
            }
        }

        /// <summary>
        /// Gets an command to decide
        /// </summary>
        /// <value>The command to decide</value>
        public ICommand DecideCommand
        {
            get
            {
                if (null == _decideCommand)
                {
                    // Decide has no can-execute check, so it runs executeApply even when nothing
                    // has changed.
                    _decideCommand = CreateCommand(executeApply);
                }

                return _decideCommand;
            }
        }

        /// <summary>
        /// Gets an command to Change Value
        /// </summary>
        /// <value>The command to Change Value</value>
        public ICommand ChangeValueCommand
        {
            get
            {
                if (null == _changeValueCommand)
                {
                    _changeValueCommand = CreateCommand(executeChangeValue);
                }

                return _changeValueCommand;
            }
        }

        /// <summary>
        /// Gets the allow validate command.
        /// </summary>
        /// <value>The allow validate command.</value>
        public ICommand AllowValidateCommand
        {
            get
            {
                if (null == _allowValidateCommand)
                {
                    // The parameter must be the string "True" or "False". Boolean.Parse throws on
                    // null or on any other text.
                    _allowValidateCommand = CreateCommand((param) =>
                    {
                        // It works in CboxAllowValidate.Checked and Unchecked.
                        this.AllowValidate = Boolean.Parse(param as String);
                    });
                }

                return _allowValidateCommand;
            }
        }

        #endregion

        #region constructor

        /// <summary>
        /// Prevents a default instance of the <see cref="CDtPrintAreaSettingViewModel" /> class from being created.
        /// </summary>
        private CDtPrintAreaSettingViewModel()
            : base(null)
        {
            // noop
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtPrintAreaSettingViewModel" /> class.
        /// </summary>
        /// <param name="i_binderStatusViewModel">Instance of binder status view model</param>
        /// <param name="i_reflectCallback">Instance of PrintAreaSettingReflectHandler</param>
        internal CDtPrintAreaSettingViewModel(CDtBinderStatusViewModel i_binderStatusViewModel, PrintAreaSettingReflectHandler i_reflectCallback)
            : base(i_binderStatusViewModel)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "CDtPrintAreaSettingViewModel", "Argument1 = {0} : Argument2 = {1}", i_binderStatusViewModel, i_reflectCallback);
                // The callback is required because executeApply invokes it without a null check.
                if (null == i_reflectCallback)
                {
                    var exp = new ArgumentNullException("i_reflectCallback");
                    CDtDefines.Logger.LogError("{0}", exp.Message);
                    throw exp;
                }

                m_reflectCallback = i_reflectCallback;
                m_isChanged = false;
                m_hasValidateError = false;
                // This empty margin area is the baseline until SetMarginArea runs. A margin view
                // model built before then is filled from it.
                m_originalMarginArea = new CDtMarginArea();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "CDtPrintAreaSettingViewModel");
            }
        }

        #endregion

        #region public method

        /// <summary>
        /// Format this instance with readable format.
        /// </summary>
        /// <returns>
        /// Return string of this instance.
        /// </returns>
        public override String ToString()
        {
            return CIwToStringFormatter.Format(
                                    CultureInfo.CurrentCulture,
                                    "Base", base.ToString(),
                                    "MarginAreaViewModel", this.MarginAreaViewModel,
                                    "PrintAreaType", this.PrintAreaType,
                                    "ManuscriptArrange", this.ManuscriptArrange,
                                    "IsComplete", this.IsComplete,
                                    "AllowValidate", this.AllowValidate);
        }

        /// <summary>
        /// Release
        /// </summary>
        public override void Terminate()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "Initialize");
                // This terminates the margin view model and clears the property. A later
                // SetMarginSettingInfomation builds a new one from m_originalMarginArea.
                deleteMarginAreaViewModel();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "Initialize");
            }
        }

        /// <summary>
        /// Margin Setting
        /// </summary>
        /// <param name="i_printStyle">Instance of print style type</param>
        /// <param name="i_paperOrient">Instance of paper orient type</param>
        /// <param name="i_bindingLocation">Instance of binding location type</param>
        public void SetMarginSettingInfomation(DtPrintStyle i_printStyle,
                                               DtPaperOrient i_paperOrient,
                                               DtBindingLocation i_bindingLocation)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "SetMarginSettingInfomation", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_printStyle, i_paperOrient, i_bindingLocation);
                // This may be called repeatedly. The view model is rebuilt only when style and
                // orientation select a different type; otherwise only orientation and binding
                // location are updated.
                createMarginAreaViewModel(i_printStyle, i_paperOrient, i_bindingLocation);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "SetMarginSettingInfomation");
            }
        }

        /// <summary>
        /// Set margin area
        /// </summary>
        /// <param name="i_marginArea">Margin area</param>
        public void SetMarginArea(CDtMarginArea i_marginArea)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "SetMarginArea", "Argument1 = {0}", i_marginArea);
                if (null == i_marginArea)
                {
                    var exp = new ArgumentNullException("i_marginArea");
                    CDtDefines.Logger.LogError("{0}", exp.Message);
                    throw exp;
                }

                // The value is stored as a clone. GetMarginArea later replaces this field with the
                // values read back.
                m_originalMarginArea = i_marginArea.Clone();

                // Without a view model, the values are only kept in m_originalMarginArea. They are
                // loaded when createMarginAreaViewModel builds one.
                if (null != MarginAreaViewModel)
                {
                    // Each margin gets a new control data object rather than a new Value, so it
                    // carries the validate callback and the current unit limits.
                    MarginAreaViewModel.TopMargin = createDefaultMarginData(m_originalMarginArea.TopMargin);
                    MarginAreaViewModel.BottomMargin = createDefaultMarginData(m_originalMarginArea.BottomMargin);
                    MarginAreaViewModel.LeftMargin = createDefaultMarginData(m_originalMarginArea.LeftMargin);
                    MarginAreaViewModel.RightMargin = createDefaultMarginData(m_originalMarginArea.RightMargin);
                    MarginAreaViewModel.OutSideMargin = createDefaultMarginData(m_originalMarginArea.OutSideMargin);
                    MarginAreaViewModel.InSideMargin = createDefaultMarginData(m_originalMarginArea.InSideMargin);
                }

                // Loading values is not a user change, so Apply stays disabled.
                m_isChanged = false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "SetMarginArea");
            }
        }

        /// <summary>
        /// Return margin area
        /// </summary>
        /// <returns>Margin area</returns>
        public CDtMarginArea GetMarginArea()
        {
            // Without a view model, this fresh CDtMarginArea is returned without its margins being
            // set.
            var marginArea = new CDtMarginArea();
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "GetMarginArea");
                if (null != MarginAreaViewModel)
                {
                    // Display values in the current unit are converted back to points, the unit
                    // createDefaultMarginData reads them in.
                    marginArea.TopMargin = LengthUnitUtility.ConvertDisplayValueToPoint(MarginAreaViewModel.TopMargin.Value);
                    marginArea.BottomMargin = LengthUnitUtility.ConvertDisplayValueToPoint(MarginAreaViewModel.BottomMargin.Value);
                    marginArea.LeftMargin = LengthUnitUtility.ConvertDisplayValueToPoint(MarginAreaViewModel.LeftMargin.Value);
                    marginArea.RightMargin = LengthUnitUtility.ConvertDisplayValueToPoint(MarginAreaViewModel.RightMargin.Value);
                    marginArea.OutSideMargin = LengthUnitUtility.ConvertDisplayValueToPoint(MarginAreaViewModel.OutSideMargin.Value);
                    marginArea.InSideMargin = LengthUnitUtility.ConvertDisplayValueToPoint(MarginAreaViewModel.InSideMargin.Value);
                    // Reading also moves the baseline. These values become m_originalMarginArea
                    // and refill a rebuilt view model.
                    m_originalMarginArea = marginArea.Clone();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "GetMarginArea", "Return = {0}", marginArea);
            }

            return marginArea;
        }

        /// <summary>
        /// Set print area setting
        /// </summary>
        /// <param name="i_printAreaTypeValue">Print area setting</param>
        public void SetPrintAreaSetting(DtPrintAreaType i_printAreaTypeValue)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "SetPrintAreaSetting", "Argument1 = {0}", i_printAreaTypeValue);
                // The setter marks a change, so the reset below must come after it.
                PrintAreaType = i_printAreaTypeValue;
                m_isChanged = false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "SetPrintAreaSetting");
            }
        }

        /// <summary>
        /// Return print area setting selecting index value
        /// </summary>
        /// <returns>selecting index value</returns>
        public DtPrintAreaType GetPrintAreaTypeValue()
        {
            DtPrintAreaType value = DtPrintAreaType.None;
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "GetPrintAreaTypeValue");
                value = PrintAreaType;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "GetPrintAreaTypeValue", "Return = {0}", value);
            }

            return value;
        }

        /// <summary>
        /// Set manuscript arrange setting
        /// </summary>
        /// <param name="i_arrangeItems">Arrange items</param>
        /// <param name="i_arrangeValue">Arrange value</param>
        public void SetManuscriptArrangeSetting(IList<IDtAlternativeItem> i_arrangeItems, DtManuscriptArrange i_arrangeValue)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "SetManuscriptArrangeSetting", "Argument1 = {0} : Argument2 = {1}", i_arrangeItems, i_arrangeValue);

                if (null == i_arrangeItems)
                {
                    var exp = new ArgumentNullException("i_arrangeItems");
                    CDtDefines.Logger.LogError("{0}", exp.Message);
                    throw exp;
                }

                var szBasicControlData = new CDtPrintSettingsBasicItemsControlData(DtBindingSourceKey.ManuscriptArrange);
                // There are conditions it becomes not selectable the same as print media. 
                szBasicControlData.Visibility = Visibility.Visible;
                szBasicControlData.IsEnabled = true;
                szBasicControlData.SetItems(i_arrangeItems);

                // The enum value is used as the item ID. GetManuscriptArrangeValue casts the
                // selected ID back, so item IDs must match DtManuscriptArrange values.
                CDtPrintSettingsControlDataUtility.SelectPrintSettingsBasicItem(szBasicControlData, (int)i_arrangeValue);
                ManuscriptArrange = szBasicControlData;
                // Loading the choices is not a user change.
                m_isChanged = false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "SetManuscriptArrangeSetting");
            }
        }

        /// <summary>
        /// Retutnr manuscript arrange value
        /// </summary>
        /// <returns>Manuscript arrange value</returns>
        public DtManuscriptArrange GetManuscriptArrangeValue()
        {
            // LeftOnly is returned when no data was set or nothing is selected.
            DtManuscriptArrange value = DtManuscriptArrange.LeftTop;
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "GetManuscriptArrangeValue");

                if (null != ManuscriptArrange
                    && null != ManuscriptArrange.SelectedItem)
                {
                    value = (DtManuscriptArrange)ManuscriptArrange.SelectedItem.ID;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "GetManuscriptArrangeValue", "Return = {0}", value);
            }

            return value;
        }

        #endregion

        #region private method

        /// <summary>
        /// I answer whether the command can be executed
        /// </summary>
        /// <param name="i_parameter">Parameter information</param>
        /// <returns>It is true if you can execute it.</returns>
        private Boolean canExecuteApply(Object i_parameter)
        {
            // Set by PrintAreaType and ChangeValueCommand. Cleared by the Set methods and by a
            // successful apply.
            return m_isChanged;
        }

        /// <summary>
        /// Processing at the time of command execution
        /// </summary>
        /// <param name="i_parameter">Parameter information</param>
        private void executeApply(Object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + "executeApply", "Argument1 = {0}", i_parameter);
                // MarginAreaViewModel must already exist here, since hasValidateError reads its
                // margins. On an error nothing is reflected and m_isChanged stays set, so Apply
                // remains enabled.
                if (!hasValidateError())
                {
                    // The callback runs before the flag is cleared. If it throws, m_isChanged
                    // stays true.
                    m_reflectCallback(this);
                    m_isChanged = false;

                    Boolean isComplete = false;
                    // IsComplete changes only when the parameter is "True" or "False". Any other
                    // parameter applies without touching it.
                    if (Boolean.TryParse(i_parameter as String, out isComplete))
                    {
                        this.IsComplete = isComplete;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + "executeApply");
            }
        }

        /// <summary>
        /// 値が変更された時の処理
        /// </summary>
        /// <param name="i_parameter">パラメータ情報</param>
        private void executeChangeValue(Object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + "executeChangeValue", "Argument1 = {0}", i_parameter);

                // Any value change enables Apply, without comparing against the stored value.
                m_isChanged = true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + "executeChangeValue");
            }
        }

        /// <summary>
        /// Validate error has occurred or not
        /// </summary>
        /// <returns>error state</returns>
        private Boolean hasValidateError()
        {
            Boolean hasError = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "hasValidateError");

                // The list order is the order of checking. The first error stops the scan, so at
                // most one message box appears per apply.
                var marginList = new List<CDtDecimalNumericControlData>()
                {
                    MarginAreaViewModel.TopMargin,
                    MarginAreaViewModel.BottomMargin,
                    MarginAreaViewModel.LeftMargin,
                    MarginAreaViewModel.RightMargin,
                    MarginAreaViewModel.OutSideMargin,
                    MarginAreaViewModel.InSideMargin
                };

                // Only marginValidateCallback sets this flag to true.
                m_hasValidateError = false;
                foreach (var item in marginList)
                {
                    // Detection relies on this setter running the validate callback synchronously.
                    // Otherwise the flag checked below stays false.
                    item.FixValue = true;

                    if (m_hasValidateError)
                    {
                        hasError = true;
                        break;
                    }
                }

                // The flag is cleared so a stale error cannot affect a later check. The result is
                // carried in hasError.
                m_hasValidateError = false;
                // Items after the break were never fixed. The filter releases only the ones that
                // were.
                foreach (var item in marginList.Where(item => item.FixValue))
                {
                    item.FixValue = false;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "hasValidateError", "Return = {0}", hasError);
            }

            return hasError;
        }

        /// <summary>
        /// Create view model of margin area
        /// </summary>
        /// <param name="i_printStyle">Instance of print style type</param>
        /// <param name="i_paperOrient">Instance of paper orient type</param>
        /// <param name="i_bindingLocation">Instance of binding location type</param>
        private void createMarginAreaViewModel(DtPrintStyle i_printStyle,
                                               DtPaperOrient i_paperOrient,
                                               DtBindingLocation i_bindingLocation)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + "createMarginAreaViewModel", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_printStyle, i_paperOrient, i_bindingLocation);
                CDtMarginAreaViewModel viewModel = null;

                // This is null on the first call. GetType().Equals(null) is false, so a view model
                // is always built then.
                Type originalViewModelType = null != MarginAreaViewModel ? MarginAreaViewModel.GetType() : null;
                // Double-sided uses one type for both orientations. Any other style, or a booklet
                // with another orientation, falls to one-sided.
                if (DtPrintStyle.BothSides == i_printStyle)
                {
                    viewModel = new CDtBothSidesMarginAreaViewModel(this.BinderStatusViewModel);
                }
                else if (DtPrintStyle.Booklet == i_printStyle
                    && DtPaperOrient.Portrait == i_paperOrient)
                {
                    viewModel = new CDtBookletPortraitMarginAreaViewModel(this.BinderStatusViewModel);
                }
                else if (DtPrintStyle.Booklet == i_printStyle
                    && DtPaperOrient.Landscape == i_paperOrient)
                {
                    viewModel = new CDtBookletLandscapeMarginAreaViewModel(this.BinderStatusViewModel);
                }
                else
                {
                    viewModel = new CDtOneSideMarginAreaViewModel(this.BinderStatusViewModel);
                }

                // With the same type, the existing view model and the user's edits are kept, and
                // the instance just constructed is dropped without Initialize.
                if (!viewModel.GetType().Equals(originalViewModelType))
                {
                    var modelValue = this.m_originalMarginArea;
                    // I get only setting value that I changed by user.
                    if (null != MarginAreaViewModel)
                    {
                        // The values must be read before deleteMarginAreaViewModel terminates the
                        // old view model.
                        modelValue = GetMarginArea();
                    }
                    deleteMarginAreaViewModel();
                    // SetMarginArea fills the margins only when MarginAreaViewModel is set, so it
                    // must follow the assignment. It also clears m_isChanged, so a layout change
                    // alone does not enable Apply.
                    viewModel.Initialize();
                    MarginAreaViewModel = viewModel;
                    SetMarginArea(modelValue);
                }

                // These are applied on every call, including when the view model type stays the
                // same.
                MarginAreaViewModel.PaperOrient = i_paperOrient;
                MarginAreaViewModel.BindingLocation = i_bindingLocation;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + "createMarginAreaViewModel");
            }
        }

        /// <summary>
        /// Create default data of margin
        /// </summary>
        /// <param name="i_marginPointValue">Instans of point</param>
        /// <returns>Margin data</returns>
        private CDtDecimalNumericControlData createDefaultMarginData(int i_marginPointValue)
        {
            CDtDecimalNumericControlData data = new CDtDecimalNumericControlData();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + "createDefaultMarginData", "Argument1 = {0}", i_marginPointValue);
                // The input is in points. The shown value is in LengthUnitUtility's current
                // display unit.
                data.Value = LengthUnitUtility.ConvertPointToDisplayValue(i_marginPointValue);
                data.Increment = LengthUnitUtility.IncrimentValue;
                data.DecimalPlace = LengthUnitUtility.DecimalPlace;
                data.FixValue = false;
                // Every margin reports to the same callback, which records errors for
                // hasValidateError.
                data.ValidateCallback = new Action<Window, bool>(marginValidateCallback);
                // LengthUnitUtility holds the limits as shared state. MinValue and MaxValue return
                // whatever was last set, so both Set calls must come first.
                LengthUnitUtility.SetMinValue(PRINTMARGIN_MIN_VALUE_MM, PRINTMARGIN_MIN_VALUE_INCH);
                LengthUnitUtility.SetMaxValue(PRINTMARGIN_MAX_VALUE_MM, PRINTMARGIN_MAX_VALUE_INCH);
                data.MinValue = LengthUnitUtility.MinValue;
                data.MaxValue = LengthUnitUtility.MaxValue;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + "createDefaultMarginData", "Return = {0}", data);
            }
            return data;
        }

        /// <summary>
        /// Delete view model of margin area
        /// </summary>
        private void deleteMarginAreaViewModel()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + "deleteMarginAreaViewModel");
                if (null != MarginAreaViewModel)
                {
                    MarginAreaViewModel.Terminate();
                    MarginAreaViewModel = null;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + "deleteMarginAreaViewModel");
            }
        }

        /// <summary>
        /// Validate callback method
        /// </summary>
        /// <param name="i_window">Validate target window</param>
        /// <param name="i_isError">Is error or not</param>
        private void marginValidateCallback(Window i_window, bool i_isError)
        {
            // Illegal value Message->debug dialog
            if (AllowValidate
                && i_isError)
            {
                // The message is shown with the validated window as owner. The flag set below is
                // what hasValidateError checks right after each FixValue.
                var errCode = CDtMessageBox.FormatWarningCode("BND", 113);
                CDtMessageBox.ShowMessageBox(i_window, "MG_BND_0255", errCode);
                m_hasValidateError = true;
            }
        }

        #endregion

    }
}
