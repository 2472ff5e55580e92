/*
 * Holds the Print tab of the page settings dialog. It covers a color mode selection and a paper
 * source selection, each with a toggle for whether it is used. Control data objects are created on
 * first read and cached. Initialize builds the exception and process lists: each "use" toggle
 * governs one attribute, and each selection is bound to its attribute and passed to
 * BeginWatchChangeValue. Only color mode gets an UpdateValueAction, updateColorModeValue, which
 * falls back to the first listed item when the given ID is not found.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Utility;
using System;
using System.Globalization;
using System.Linq;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Dialog
{
    /// <summary>
    /// Properties (Print Page setting) data class
    /// </summary>
    public class CDtPageSettingPrintViewModel : CDtPageSettingChildViewModel
    {
        /// <summary>
        /// The method name is appended to this prefix for the start and end log entries.
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtPageSettingPrintViewModel.";

        #region member
        /// <summary>
        /// Backing fields stay null until their getter first runs. Setters can replace them, but
        /// the lists built during Initialize keep the instances read at that time.
        /// </summary>
        private CDtToggleButtonControlData _isUseColorMode;
        private CDtPrintSettingsBasicItemsControlData _colorMode;
        private CDtToggleButtonControlData _isUsePaperSource;
        private CDtPrintSettingsBasicItemsControlData _paperSource;
        #endregion

        #region property
        /// <summary>
        /// Presence or absence setting of the color mode
        /// </summary>
        public CDtToggleButtonControlData IsUseColorMode
        {
            get
            {
                if (_isUseColorMode == null)
                {
                    _isUseColorMode = new CDtToggleButtonControlData(DtBindingSourceKey.IsUseColorMode);
                }
                return _isUseColorMode;
            }
            set
            {
                _isUseColorMode = value;
            }
        }

        /// <summary>
        /// The selected item index of the color mode setting values
        /// </summary>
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

        /// <summary>
        /// Setting value of the paper source setting
        /// </summary>
        public CDtToggleButtonControlData IsUsePaperSource
        {
            get
            {
                if (_isUsePaperSource == null)
                {
                    _isUsePaperSource = new CDtToggleButtonControlData(DtBindingSourceKey.IsUsePaperSource);
                }
                return _isUsePaperSource;
            }
            set
            {
                _isUsePaperSource = value;
            }
        }

        /// <summary>
        /// The selected item index of the paper source setting
        /// </summary>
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
#endregion

        #region method
        /// <summary>
        /// Default constructor. Use forbidden.
        /// </summary>
        private CDtPageSettingPrintViewModel()
            : base(null, null)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_accessAssistant">Access assistant object</param>
        /// <param name="i_binderStatusViewModel">Binder status view model object</param>
        public CDtPageSettingPrintViewModel(IDtPageSettingChildAccessAssistant i_accessAssistant, CDtBinderStatusViewModel i_binderStatusViewModel)
            : base(i_accessAssistant, i_binderStatusViewModel)
        {
        }

        /// <summary>
        /// Convert instance in character string
        /// </summary>
        /// <returns>Character string that shows instance especially</returns>
        public override string ToString()
        {
            return CIwToStringFormatter.Format(CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                "IsUseColorMode", _isUseColorMode,
                "ColorMode", _colorMode,
                "IsUsePaperSource", _isUsePaperSource,
                "PaperSource", _paperSource
            );
        }

        /// <summary>
        /// Initialization
        /// </summary>
        public override void Initialize()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "Initialize");
                createAttributeProcessList();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "Initialize");
            }
        }

        /// <summary>
        /// End process
        /// </summary>
        public override void Terminate()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "Terminate");
                EndWatchChange();

            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "Terminate");
            }
        }

        /// <summary>
        /// Generation of the property processing information list which is associated with attribute
        /// </summary>
        /// <remarks>
        /// This list is used at synchronization processing of UI value and attribute value. 
        /// </remarks>
        private void createAttributeProcessList()
        {
            PageExceptionList.Clear();
            AttributeProcessList.Clear();

            CDtPageSettingExceptionData exceptionData = new CDtPageSettingExceptionData(IsUseColorMode);
            exceptionData.AssociateAttribute.Add(DtAttribute.ColorMode);
            PageExceptionList.Add(exceptionData);
            BeginWatchChangePageException(IsUseColorMode);

            CDtPageSettingAttributeProcessData colorProcessData = new CDtPageSettingAttributeProcessData(DtAttribute.ColorMode);
            colorProcessData.BindingControlData = ColorMode;
            // Values handed to this action go through updateColorModeValue instead of being
            // applied directly.
            colorProcessData.UpdateValueAction = new Action<object>(updateColorModeValue);
            AttributeProcessList.Add(colorProcessData.Attribute, colorProcessData);
            BeginWatchChangeValue(ColorMode);

            CDtPageSettingExceptionData printPaperSourceExceptionData = new CDtPageSettingExceptionData(IsUsePaperSource);
            printPaperSourceExceptionData.AssociateAttribute.Add(DtAttribute.PaperSource);
            PageExceptionList.Add(printPaperSourceExceptionData);
            BeginWatchChangePageException(IsUsePaperSource);

            CDtPageSettingAttributeProcessData sourceProcessData = new CDtPageSettingAttributeProcessData(DtAttribute.PaperSource);
            sourceProcessData.BindingControlData = PaperSource;
            // Paper source has no UpdateValueAction, so the fallback in updateColorModeValue does
            // not apply to it.
            AttributeProcessList.Add(sourceProcessData.Attribute, sourceProcessData);
            BeginWatchChangeValue(PaperSource);
        }

        /// <summary>
        /// Selects the color mode item whose ID equals i_value. For example, with item IDs 1, 2 and
        /// 3, a value of 2 selects item 2, while a value of 5 has no match and selects item 1, the
        /// first in the list.
        /// </summary>
        private void updateColorModeValue(object i_value)
        {
            // A null value leaves the current selection unchanged.
            if (i_value != null)
            {
                // This is an unboxing cast, so the value must be a boxed int; any other boxed type
                // throws InvalidCastException.
                int setValue = (int)i_value;
                if (!ColorMode.Items.Where(item => item.ID.Equals(setValue)).Any())
                {
                    // First throws InvalidOperationException if Items is empty.
                    setValue = ColorMode.Items.First().ID;
                }
                CDtPrintSettingsControlDataUtility.SelectPrintSettingsBasicItem(ColorMode, setValue);
            }
        }
        #endregion
    }
}
