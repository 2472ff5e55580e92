/*
 * Backs a ribbon tab shown while a detail mode is active, exposing bindable commands for adding
 * text, font name, size, color, bold and italic, stacking order, grouping, alignment and closing.
 * Each command property lazily builds a CDtIntegrateRelayCommand from a private execute method, an
 * optional can-execute predicate and the common status view model. Execute methods mostly forward
 * to the detail status view model reached through the owning LE_DetailMode, and the predicates
 * read that model's selection and editing flags. Font state held here feeds two-way bindings and
 * the size parser. RibbonTabResource must be set before RibbonGroupList is first read. Failures
 * are logged and wrapped in LE_Exception tagged with CLASS_ID and a Method_ID value.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Controls.Ribbon;
using System.Windows.Input;
using System.Windows.Media;
using System.Collections.ObjectModel;
using Selnevel.elroVo.CommonUI.Controls.Ribbon;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Controls;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.Common.FontManager;

namespace Selnevel.elroVo.Editor.Layout.UI.ViewModel
{
    public class LE_DetailRibbonTabViewModel : CDtViewModelBase, IDtRibbonTabViewModel, IDisposable
    {
        #region Constants
        /// <summary>
        /// Header text for the tab. Most constants that follow are keys into RibbonTabResource.
        /// Within this class, only the five keys ending in _GROUP are actually looked up, and that
        /// happens when RibbonGroupList builds its collection.
        /// </summary>
        public const string TOOL_RIBBONTAB_HEADER = "DetailDetail Mode";
        /// <summary>
        /// Each key string is the constant's own name with a Detail_ prefix. Resource lookup
        /// matches the exact string, so changing a value here also means changing the matching
        /// x:Key in the resource dictionary. Otherwise the lookup silently yields null.
        /// </summary>
        public const string TOOL_RIBBONTAB_ADDTEXT_BUTTON = "Detail_TOOL_RIBBONTAB_ADDTEXT_BUTTON";
        public const string TOOL_RIBBONTAB_TEXT_GROUP = "Detail_TOOL_RIBBONTAB_TEXT_GROUP";
        public const string TOOL_RIBBONTAB_SEARCH_BUTTON = "Detail_TOOL_RIBBONTAB_SEARCH_BUTTON";
        public const string TOOL_RIBBONTAB_SEARCH_GROUP = "Detail_TOOL_RIBBONTAB_SEARCH_GROUP";
        public const string DETAIL_RIBBONTAB_POSITION_STANDINROW = "Detail_DETAIL_RIBBONTAB_POSITION_STANDINROW";
        public const string DETAIL_RIBBONTAB_POSITION_ORDER = "Detail_DETAIL_RIBBONTAB_POSITION_ORDER";
        public const string DETAIL_RIBBONTAB_POSITION_MAKEGROUP = "Detail_DETAIL_RIBBONTAB_POSITION_MAKEGROUP";
        public const string DETAIL_RIBBONTAB_POSITION_STANDINROW_TOP = "Detail_DETAIL_RIBBONTAB_POSITION_STANDINROW_TOP";
        public const string DETAIL_RIBBONTAB_POSITION_STANDINROW_MIDDLE = "Detail_DETAIL_RIBBONTAB_POSITION_STANDINROW_MIDDLE";
        public const string DETAIL_RIBBONTAB_POSITION_STANDINROW_BOTTOM = "Detail_DETAIL_RIBBONTAB_POSITION_STANDINROW_BOTTOM";
        public const string DETAIL_RIBBONTAB_POSITION_STANDINROW_LEFT = "Detail_DETAIL_RIBBONTAB_POSITION_STANDINROW_LEFT";
        public const string DETAIL_RIBBONTAB_POSITION_STANDINROW_CENTER = "Detail_DETAIL_RIBBONTAB_POSITION_STANDINROW_CENTER";
        public const string DETAIL_RIBBONTAB_POSITION_STANDINROW_RIGHT = "Detail_DETAIL_RIBBONTAB_POSITION_STANDINROW_RIGHT";
        public const string DETAIL_RIBBONTAB_POSITION_ORDER_TOP = "Detail_DETAIL_RIBBONTAB_POSITION_ORDER_TOP";
        public const string DETAIL_RIBBONTAB_POSITION_ORDER_BOTTOM = "Detail_DETAIL_RIBBONTAB_POSITION_ORDER_BOTTOM";
        public const string DETAIL_RIBBONTAB_POSITION_ORDER_FORWARD = "Detail_DETAIL_RIBBONTAB_POSITION_ORDER_FORWARD";
        public const string DETAIL_RIBBONTAB_POSITION_ORDER_BACKWARD = "Detail_DETAIL_RIBBONTAB_POSITION_ORDER_BACKWARD";
        public const string DETAIL_RIBBONTAB_POSITION_MAKEGROUP_GROUP = "Detail_DETAIL_RIBBONTAB_POSITION_MAKEGROUP_GROUP";
        public const string DETAIL_RIBBONTAB_POSITION_MAKEGROUP_UNGROUP = "Detail_DETAIL_RIBBONTAB_POSITION_MAKEGROUP_UNGROUP";
        public const string DETAIL_RIBBONTAB_POSITION_GROUP = "Detail_DETAIL_RIBBONTAB_POSITION_GROUP";
        public const string FONT_RIBBONTAB_FONT_TYPE = "Detail_FONT_RIBBONTAB_FONT_TYPE";
        public const string FONT_RIBBONTAB_FONT_SIZE = "Detail_FONT_RIBBONTAB_FONT_SIZE";
        public const string FONT_RIBBONTAB_FONT_COLOR = "Detail_FONT_RIBBONTAB_FONT_COLOR";
        public const string FONT_RIBBONTAB_FONT_STRIKETHROUGH = "Detail_FONT_RIBBONTAB_FONT_STRIKETHROUGH";
        public const string FONT_RIBBONTAB_FONT_UNDERLINE = "Detail_FONT_RIBBONTAB_FONT_UNDERLINE";
        public const string FONT_RIBBONTAB_FONT_ITALIC = "Detail_FONT_RIBBONTAB_FONT_ITALIC";
        public const string FONT_RIBBONTAB_FONT_BOLD = "Detail_FONT_RIBBONTAB_FONT_BOLD";
        public const string FONT_RIBBONTAB_FONT_GROUP = "Detail_FONT_RIBBONTAB_FONT_GROUP";
        public const string CLOSE_RIBBONTAB_CLOSE_BUTTON = "Detail_CLOSE_RIBBONTAB_CLOSE_BUTTON";
        public const string CLOSE_RIBBONTAB_CLOSE_GROUP = "Detail_CLOSE_RIBBONTAB_CLOSE_GROUP";
        /// <summary>
        /// These are pack URIs pointing at image files compiled into other assemblies. Both base
        /// paths end with a slash, so the icon constants further down can be built by plain string
        /// concatenation with no separator of their own.
        /// </summary>
        public const string INTEGRATE_RESOURCE_PATH = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/";
        public const string ANNOTATION_RESOURCE_PATH = "pack://application:,,,/elroVo.Editor.Annotation.Editor;component/Resources/ImageFiles/";
        public const string DETAIL_ADDTEXT_ICON_S = "pack://application:,,,/elroVo.Editor.Layout.UI;component/Resources/ImageFiles/text_add-s.png";
        public const string DETAIL_ADDTEXT_ICON_L = "pack://application:,,,/elroVo.Editor.Layout.UI;component/Resources/ImageFiles/text_add-l.png";
        public const string DETAIL_ORDERFRONT_ICON_S = "pack://application:,,,/elroVo.Editor.Layout.UI;component/Resources/ImageFiles/order_front-s.png";
        public const string DETAIL_ORDERBACK_ICON_S = "pack://application:,,,/elroVo.Editor.Layout.UI;component/Resources/ImageFiles/order_back-s.png";
        public const string DETAIL_ORDERFORWARD_ICON_S = "pack://application:,,,/elroVo.Editor.Layout.UI;component/Resources/ImageFiles/order_forward-s.png";
        public const string DETAIL_ORDERBACKWARD_ICON_S = "pack://application:,,,/elroVo.Editor.Layout.UI;component/Resources/ImageFiles/order_backward-s.png";
        public const string DETAIL_GROUP_ICON_S = "pack://application:,,,/elroVo.Editor.Layout.UI;component/Resources/ImageFiles/group_group-s.png";
        public const string DETAIL_UNGROUP_ICON_S = "pack://application:,,,/elroVo.Editor.Layout.UI;component/Resources/ImageFiles/group_ungroup-s.png";
        public const string DETAIL_ALIGNTOP_ICON_S = "pack://application:,,,/elroVo.Editor.Layout.UI;component/Resources/ImageFiles/align_top-s.png";
        public const string DETAIL_ALIGNMIDDLE_ICON_S = "pack://application:,,,/elroVo.Editor.Layout.UI;component/Resources/ImageFiles/align_vertical_center-s.png";
        public const string DETAIL_ALIGNBOTTOM_ICON_S = "pack://application:,,,/elroVo.Editor.Layout.UI;component/Resources/ImageFiles/align_bottom-s.png";
        public const string DETAIL_ALIGNLEFT_ICON_S = "pack://application:,,,/elroVo.Editor.Layout.UI;component/Resources/ImageFiles/align_left-s.png";
        public const string DETAIL_ALIGNCENTER_ICON_S = "pack://application:,,,/elroVo.Editor.Layout.UI;component/Resources/ImageFiles/align_horizontal_center-s.png";
        public const string DETAIL_ALIGNRIGHT_ICON_S = "pack://application:,,,/elroVo.Editor.Layout.UI;component/Resources/ImageFiles/align_right-s.png";
        /// <summary>
        /// A const string joined to a string literal is still a compile-time constant. These
        /// composed paths can therefore appear wherever a constant is required, such as attribute
        /// arguments, just like the literal paths above.
        /// </summary>
        public const string DETAIL_FONTCOLOR_ICON_S = INTEGRATE_RESOURCE_PATH + "textstyle_font_color-s.png";
        public const string DETAIL_FONTCOLOR_ICON_L = INTEGRATE_RESOURCE_PATH + "textstyle_font_color-l.png";
        public const string DETAIL_FONTGROUP_ICON_L = ANNOTATION_RESOURCE_PATH + "fontname-l.png";
        public const string DETAIL_EDITGROUP_ICON_L = INTEGRATE_RESOURCE_PATH + "order_front-l.png";
        // 13 : This class ID
        private const int CLASS_ID = 13;
        /// <summary>
        /// These are the lower and upper clamp bounds applied only by ParsedFontSize. Typed sizes
        /// below 3 become 3, and sizes above 72 become 72. The FontSize setter does not consult
        /// these bounds.
        /// </summary>
        private const double MIN_FONT_VALUE = 3;
        private const double MAX_FONT_VALUE = 72;
        /// <summary>
        /// Members are numbered implicitly from zero in declaration order, and the cast value is
        /// what LE_Exception receives as the method identifier. Inserting or reordering members
        /// shifts the numbers of every member after the change point. New identifiers should
        /// therefore be appended after the last one.
        /// </summary>
        private enum Method_ID : int
        {
            // The method ID of this class
            addTextCanExecute,
            detailModeModalTabCloseExecute,
            fontNamePreviewKeyDownExecute,
            fontSizeDropDownClosedExecute,
            fontSizeLoadedExecute,
            fontSizePreviewTextInputExecute,
            fontStyleClickedExecute,
            fontWeightClickedExecute,
            LE_DetailRibbonTabViewModel,
            makeGroupGroupCommandExecute,
            makeGroupUngroupCommandExecute,
            positionAlignBottomCommandExecute,
            positionAlignCenterCommandExecute,
            positionAlignLeftCommandExecute,
            positionAlignMiddleCommandExecute,
            positionAlignRightCommandExecute,
            positionAlignTopCommandExecute,
            positionOrderBackwardCommandExecute,
            positionOrderBottomCommandExecute,
            positionOrderForwardCommandExecute,
            positionOrderTopCommandExecute,
            SetCurrentFontName,
            get_AddTextCommand,
            get_CommonStatusViewModel,
            set_CommonStatusViewModel,
            get_CommonViewModel,
            get_CurrentFontColor,
            set_CurrentFontColor,
            get_CurrentFontName,
            set_CurrentFontName,
            get_DetaileModeModalTabCloseCommand,
            get_DetailStatusViewModel,
            get_FontSize,
            set_FontSize,
            get_IsFontNameDropDownOpen,
            set_IsFontNameDropDownOpen,
            get_IsFontSizeDropDownOpen,
            set_IsFontSizeDropDownOpen,
            get_IsVisible,
            set_IsVisible,
            get_MakeGroupGroupCommand,
            get_MakeGroupUngroupCommand,
            get_MergeConsecutiveCommand,
            get_OnFontNamePreviewKeyDownCommand,
            get_OnFontSizeDropDownClosedCommand,
            get_OnFontSizeGotFocusCommand,
            get_OnFontSizeLoadedCommand,
            get_OnFontSizePreviewKeyDownCommand,
            get_OnFontSizePreviewTextInputCommand,
            get_OnFontStyleClickedCommand,
            get_OnFontStyleLoadedCommand,
            get_OnFontWeightClickedCommand,
            get_OnFontWeightLoadedCommand,
            get_ParsedFontSize,
            get_PositionAlignBottomCommand,
            get_PositionAlignCenterCommand,
            get_PositionAlignLeftCommand,
            get_PositionAlignMiddleCommand,
            get_PositionAlignRightCommand,
            get_PositionAlignTopCommand,
            get_PositionOrderBackwardCommand,
            get_PositionOrderBottomCommand,
            get_PositionOrderForwardCommand,
            get_PositionOrderTopCommand,
            get_PrevFontSize,
            set_PrevFontSize,
            get_RibbonGroupList,
            set_RibbonGroupList,
            get_RibbonTabID,
            set_RibbonTabID,
            get_RibbonTabResource,
            set_RibbonTabResource,
            set_PrevFontName,
            get_FontSizeText,
            set_FontSizeText,
            fontSizeComboBoxSelectedValueChangedExecute,
            get_FontSizeComboBoxSelectedValueChangedCommand,
            get_FontColorChangeCommand,
            FontColorChangeCommandExecute,
            set_IsFontColorDroppedDown,
            fontNameComboBoxSelectedValueChangedExecute,
            fontNameComboBoxGotFocusExecute,
            fontNameComboBoxLostFocusExecute,
            get_FontNameComboBoxSelectedValueChangedCommand,
            get_FontNameComboBoxGotFocusCommand,
            get_FontNameComboBoxLostFocusCommand,
            AddTextCommandExecute,
        }
        #endregion
        /// <summary>
        /// The field initializer runs inside the constructor, so GetCurrentMethod returns the
        /// constructor here, and its DeclaringType is this class. The resulting name is computed
        /// once per instance and used as the prefix of the function-end log entries written by
        /// OnFontSizeLoadedCommand and SetCurrentFontName.
        /// </summary>
        private readonly String DeclaringTypeString = MethodBase.GetCurrentMethod().DeclaringType.Name;
        #region Fields
        /// <summary>
        /// This is the owner passed to the constructor. DetailStatusViewModel,
        /// DetailWorkPaneViewModel and, inside ParsedFontSize, the ribbon tab view model used for
        /// the fallback size are all reached through it on each use rather than being cached here.
        /// </summary>
        private LE_DetailMode detailMode;
        /// <summary>
        /// Set by Dispose(bool) so that a second Dispose call does nothing.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// Set true by fontNameComboBoxGotFocusExecute and false by
        /// fontNameComboBoxLostFocusExecute. fontNameComboBoxSelectedValueChangedExecute pushes the
        /// chosen font to the text only while this is true, so selection changes raised while the
        /// name box lacks focus never call UpdateTextFontName.
        /// </summary>
        private bool isFontNameComboBoxFocused = false;
        private LE_CommonViewModel commonViewModel;
        private CDtCommonStatusViewModel commonStatusViewModel;
        /// <summary>
        /// These are the backing fields for the lazily created commands. Each stays null until its
        /// property getter is first read, then holds the same command instance for the life of this
        /// object. No code here resets them.
        /// </summary>
        private CDtIntegrateRelayCommand m_onFontNamePreviewKeyDown;
        private CDtIntegrateRelayCommand m_fontNameComboBoxSelectedValueChanged;
        private CDtIntegrateRelayCommand m_fontNameComboBoxGotFocus;
        private CDtIntegrateRelayCommand m_fontNameComboBoxLostFocus;
        private CDtIntegrateRelayCommand m_fontSizeComboBoxSelectedValueChanged;
        private CDtIntegrateRelayCommand m_onFontSizePreviewTextInput;
        private CDtIntegrateRelayCommand m_onFontSizePreviewKeyDown;
        private CDtIntegrateRelayCommand m_fontSizeLoadedCommand;
        private CDtIntegrateRelayCommand m_FontColorChangeCommand;
        private CDtIntegrateRelayCommand m_onFontWeightClicked;
        private CDtIntegrateRelayCommand m_onFontStyleClicked;
        private CDtIntegrateRelayCommand m_positionOrderTopCommand;
        private CDtIntegrateRelayCommand m_positionOrderBottomCommand;
        private CDtIntegrateRelayCommand m_positionOrderForwardCommand;
        private CDtIntegrateRelayCommand m_positionOrderBackwardCommand;
        private CDtIntegrateRelayCommand m_makeGroupGroupCommand;
        private CDtIntegrateRelayCommand m_makeGroupUngroupCommand;
        private CDtIntegrateRelayCommand m_positionAlignTopCommand;
        private CDtIntegrateRelayCommand m_positionAlignMiddleCommand;
        private CDtIntegrateRelayCommand m_positionAlignBottomCommand;
        private CDtIntegrateRelayCommand m_positionAlignLeftCommand;
        private CDtIntegrateRelayCommand m_positionAlignCenterCommand;
        private CDtIntegrateRelayCommand m_positionAlignRightCommand;
        private CDtIntegrateRelayCommand m_addTextCommand;
        /// <summary>
        /// Backing flags for the two-way drop-down state of the size, name and color boxes. All
        /// start closed.
        /// </summary>
        private bool isFontSizeDropDownOpen = false;
        private bool isFontNameDropDownOpen = false;
        private bool isFontColorDroppedDown = false;
        /// <summary>
        /// This is the last size accepted from the size combo box. ParsedFontSize falls back to it
        /// when the typed text cannot be parsed.
        /// </summary>
        private double prevFontSize;
        /// <summary>
        /// NaN here stands for a blank size box. The FontSize setter stores either NaN or a value
        /// already truncated to one decimal place.
        /// </summary>
        private double fontSize;
        /// <summary>
        /// Raw text of the editable size box, which may be unparseable or out of range.
        /// ParsedFontSize turns it into a number.
        /// </summary>
        private string fontSizeText;
        /// <summary>
        /// The font name shown in the name box. Writing it through CurrentFontName also refreshes
        /// bold and italic availability, while SetCurrentFontName writes it directly.
        /// </summary>
        private string currentFontName;
        private string prevFontName;
        private SolidColorBrush currentFontColor;
        private String m_ribbonTabID;
        private bool _isVisible;
        /// <summary>
        /// Built once by the RibbonGroupList getter from RibbonTabResource entries, unless it is
        /// replaced through the setter.
        /// </summary>
        private ObservableCollection<RibbonGroup> _ribbonGroupList;
        private ResourceDictionary _ribbonTabResource;
        private CDtIntegrateRelayCommand m_detailModeModalTabCloseCommand;
        #endregion
        #region Properties
        /// <summary>
        /// Returns the common view model copied from the detail mode at construction. Most wrapped
        /// exceptions in this class read CommonViewModel.WorkPaneManager.IsOleOpen from it to fill
        /// the last LE_Exception argument.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public LE_CommonViewModel CommonViewModel
        {
            get
            {
                try
                {
                    return commonViewModel;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(
                        CLASS_ID,
                        (int)Method_ID.get_CommonViewModel,
                        e,
                        CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
        }
        /// <summary>
        /// This property is not cached, so each read goes through detailMode and reflects whatever
        /// status view model the detail mode holds at that moment. An LE_Exception is logged and
        /// rethrown unchanged, while any other exception is wrapped with get_DetailStatusViewModel
        /// as its method identifier.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public LE_DetailStatusViewModel DetailStatusViewModel
        {
            get
            {
                try
                {
                    return detailMode.DetailStatusViewModel;
                }
                catch (LE_Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(
                        CLASS_ID,
                        (int)Method_ID.get_DetailStatusViewModel,
                        e,
                        CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
        }
        /// <summary>
        /// Set once by the constructor from the editor parameter, and the setter raises a change
        /// notification. Each command built below captures the value current when it is created, so
        /// replacing this later does not reach commands that already exist.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtCommonStatusViewModel CommonStatusViewModel
        {
            get
            {
                try
                {
                    return commonStatusViewModel;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(
                        CLASS_ID,
                        (int)Method_ID.get_CommonStatusViewModel,
                        e,
                        CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
            set
            {
                try
                {
                    commonStatusViewModel = value;
                    this.NotifyPropertyChanged("CommonStatusViewModel");
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(
                        CLASS_ID,
                        (int)Method_ID.set_CommonStatusViewModel,
                        e,
                        CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
        }
        /// <summary>
        /// All command getters that follow use the same lazy pattern: build on first read, then
        /// return the stored field. The can-execute argument is null here, so this class supplies
        /// no enabling rule for the command. On failure the error is logged and handled in place
        /// rather than thrown, and the getter returns whatever the field holds, which may still be
        /// null.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtIntegrateRelayCommand OnFontNamePreviewKeyDownCommand
        {
            get
            {
                try
                {
                    if (m_onFontNamePreviewKeyDown == null)
                    {
                        m_onFontNamePreviewKeyDown = new CDtIntegrateRelayCommand(
                            this.fontNamePreviewKeyDownExecute,
                            null,
                            CommonStatusViewModel);
                    }
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    LE_Exception exception = new LE_Exception(
                        CLASS_ID,
                        (int)Method_ID.get_OnFontNamePreviewKeyDownCommand,
                        e,
                        CommonViewModel.WorkPaneManager.IsOleOpen);
                    // HandleException runs instead of a throw, so a failure while creating the
                    // command never escapes this getter to the binding that reads it.
                    exception.HandleException();
                }
                return m_onFontNamePreviewKeyDown;
            }
        }
        /// <summary>
        /// Carries name-box selection changes to fontNameComboBoxSelectedValueChangedExecute. That
        /// method decides from focus and selection state whether the change is applied to text.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtIntegrateRelayCommand FontNameComboBoxSelectedValueChangedCommand
        {
            get
            {
                try
                {
                    if (m_fontNameComboBoxSelectedValueChanged == null)
                    {
                        m_fontNameComboBoxSelectedValueChanged = new CDtIntegrateRelayCommand(
                            this.fontNameComboBoxSelectedValueChangedExecute,
                            null,
                            CommonStatusViewModel);
                    }
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    LE_Exception exception = new LE_Exception(
                        CLASS_ID,
                        (int)Method_ID.get_FontNameComboBoxSelectedValueChangedCommand,
                        e,
                        CommonViewModel.WorkPaneManager.IsOleOpen);
                    exception.HandleException();
                }
                return m_fontNameComboBoxSelectedValueChanged;
            }
        }
        /// <summary>
        /// This command and the LostFocus and OnFontSizeLoaded commands are built with a fourth
        /// argument, false. The other command getters use the three-argument form. Together, the
        /// GotFocus and LostFocus commands maintain isFontNameComboBoxFocused.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtIntegrateRelayCommand FontNameComboBoxGotFocusCommand
        {
            get
            {
                try
                {
                    if (m_fontNameComboBoxGotFocus == null)
                    {
                        m_fontNameComboBoxGotFocus = new CDtIntegrateRelayCommand(
                            this.fontNameComboBoxGotFocusExecute,
                            null,
                            CommonStatusViewModel,
                            false);
                    }
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    LE_Exception exception = new LE_Exception(
                        CLASS_ID,
                        (int)Method_ID.get_FontNameComboBoxGotFocusCommand,
                        e,
                        CommonViewModel.WorkPaneManager.IsOleOpen);
                    exception.HandleException();
                }
                return m_fontNameComboBoxGotFocus;
            }
        }
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtIntegrateRelayCommand FontNameComboBoxLostFocusCommand
        {
            get
            {
                try
                {
                    if (m_fontNameComboBoxLostFocus == null)
                    {
                        m_fontNameComboBoxLostFocus = new CDtIntegrateRelayCommand(
                            this.fontNameComboBoxLostFocusExecute,
                            null,
                            CommonStatusViewModel,
                            false);
                    }
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    LE_Exception exception = new LE_Exception(
                        CLASS_ID,
                        (int)Method_ID.get_FontNameComboBoxLostFocusCommand,
                        e,
                        CommonViewModel.WorkPaneManager.IsOleOpen);
                    exception.HandleException();
                }
                return m_fontNameComboBoxLostFocus;
            }
        }
        /// <summary>
        /// Routes the size combo box's value change, whose arguments carry a double NewValue, to
        /// fontSizeComboBoxSelectedValueChangedExecute. That method records the new size as the
        /// fallback and applies it.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtIntegrateRelayCommand FontSizeComboBoxSelectedValueChangedCommand
        {
            get
            {
                try
                {
                    if (m_fontSizeComboBoxSelectedValueChanged == null)
                    {
                        m_fontSizeComboBoxSelectedValueChanged = new CDtIntegrateRelayCommand(
                            this.fontSizeComboBoxSelectedValueChangedExecute,
                            null,
                            CommonStatusViewModel);
                    }
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    LE_Exception exception = new LE_Exception(
                        CLASS_ID,
                        (int)Method_ID.get_FontSizeComboBoxSelectedValueChangedCommand,
                        e,
                        CommonViewModel.WorkPaneManager.IsOleOpen);
                    exception.HandleException();
                }
                return m_fontSizeComboBoxSelectedValueChanged;
            }
        }
        /// <summary>
        /// Routes each text input in the size box to fontSizePreviewTextInputExecute. That method
        /// either flags the size as updated or re-applies it immediately, depending on whether the
        /// status view model holds a text box.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtIntegrateRelayCommand OnFontSizePreviewTextInputCommand
        {
            get
            {
                try
                {
                    if (m_onFontSizePreviewTextInput == null)
                    {
                        m_onFontSizePreviewTextInput = new CDtIntegrateRelayCommand(
                            this.fontSizePreviewTextInputExecute,
                            null,
                            CommonStatusViewModel);
                    }
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    LE_Exception exception = new LE_Exception(
                        CLASS_ID,
                        (int)Method_ID.get_OnFontSizePreviewTextInputCommand,
                        e,
                        CommonViewModel.WorkPaneManager.IsOleOpen);
                    exception.HandleException();
                }
                return m_onFontSizePreviewTextInput;
            }
        }
        /// <summary>
        /// Routes key presses in the size box to fontSizePreviewKeyDownExecute, which only marks
        /// Escape as handled.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtIntegrateRelayCommand OnFontSizePreviewKeyDownCommand
        {
            get
            {
                try
                {
                    if (m_onFontSizePreviewKeyDown == null)
                    {
                        m_onFontSizePreviewKeyDown = new CDtIntegrateRelayCommand(
                            this.fontSizePreviewKeyDownExecute,
                            null,
                            CommonStatusViewModel);
                    }
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    LE_Exception exception = new LE_Exception(
                        CLASS_ID,
                        (int)Method_ID.get_OnFontSizePreviewTextInputCommand,
                        e,
                        CommonViewModel.WorkPaneManager.IsOleOpen);
                    exception.HandleException();
                }
                return m_onFontSizePreviewKeyDown;
            }
        }
        /// <summary>
        /// Unlike its siblings, this getter returns from inside the try block, and its catch builds
        /// the exception with true as the last argument instead of reading CommonViewModel. The
        /// finally block runs on both paths and logs the function end. Because GetCurrentMethod
        /// inside a property getter returns the accessor, the logged name is the class name
        /// followed by .get_OnFontSizeLoadedCommand.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtIntegrateRelayCommand OnFontSizeLoadedCommand
        {
            get
            {
                try
                {
                    if (m_fontSizeLoadedCommand == null)
                    {
                        m_fontSizeLoadedCommand = new CDtIntegrateRelayCommand(
                            this.fontSizeLoadedExecute,
                            null,
                            CommonStatusViewModel,
                            false);
                    }
                    return m_fontSizeLoadedCommand;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    LE_Exception exception = new LE_Exception(
                        CLASS_ID,
                        (int)Method_ID.get_OnFontSizeLoadedCommand,
                        e,
                        true);
                    exception.HandleException();
                    return m_fontSizeLoadedCommand;
                }
                finally
                {
                    LE_Defines.LogFunctionEnd(DeclaringTypeString + "." + MethodBase.GetCurrentMethod().Name, null);
                }
            }
        }
        /// <summary>
        /// Routes color changes, whose arguments carry old and new brushes, to
        /// FontColorChangeCommandExecute.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public CDtIntegrateRelayCommand FontColorChangeCommand
        {
            get
            {
                try
                {
                    if (m_FontColorChangeCommand == null)
                    {
                        m_FontColorChangeCommand = new CDtIntegrateRelayCommand(
                            this.FontColorChangeCommandExecute,
                            null,
                            CommonStatusViewModel);
                    }
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    LE_Exception exception = new LE_Exception(
                        CLASS_ID,
                        (int)Method_ID.get_FontColorChangeCommand,
                        e,
                        CommonViewModel.WorkPaneManager.IsOleOpen);
                    exception.HandleException();
                }
                return m_FontColorChangeCommand;
            }
        }
        /// <summary>
        /// Paired with fontWeightCanExecute, which reads IsFontBoldEnabled. The CurrentFontName
        /// setter recomputes that flag whenever a different font name is assigned.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtIntegrateRelayCommand OnFontWeightClickedCommand
        {
            get
            {
                try
                {
                    if (m_onFontWeightClicked == null)
                    {
                        m_onFontWeightClicked = new CDtIntegrateRelayCommand(
                            this.fontWeightClickedExecute,
                            this.fontWeightCanExecute,
                            CommonStatusViewModel);
                    }
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    LE_Exception exception = new LE_Exception(
                        CLASS_ID,
                        (int)Method_ID.get_OnFontWeightClickedCommand,
                        e,
                        CommonViewModel.WorkPaneManager.IsOleOpen);
                    exception.HandleException();
                }
                return m_onFontWeightClicked;
            }
        }
        /// <summary>
        /// Paired with fontStyleCanExecute, which reads IsFontItalicEnabled. Like the bold flag, it
        /// is refreshed from the font manager by the CurrentFontName setter.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtIntegrateRelayCommand OnFontStyleClickedCommand
        {
            get
            {
                try
                {
                    if (m_onFontStyleClicked == null)
                    {
                        m_onFontStyleClicked = new CDtIntegrateRelayCommand(
                            this.fontStyleClickedExecute,
                            this.fontStyleCanExecute,
                            CommonStatusViewModel);
                    }
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    LE_Exception exception = new LE_Exception(
                        CLASS_ID,
                        (int)Method_ID.get_OnFontStyleClickedCommand,
                        e,
                        CommonViewModel.WorkPaneManager.IsOleOpen);
                    exception.HandleException();
                }
                return m_onFontStyleClicked;
            }
        }
        /// <summary>
        /// The four stacking-order commands (top, bottom, forward and backward) share one enabling
        /// rule in their predicates: disabled while text is being created or edited, and otherwise
        /// following HasSelectedObject.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtIntegrateRelayCommand PositionOrderTopCommand
        {
            get
            {
                try
                {
                    if (this.m_positionOrderTopCommand == null)
                    {
                        this.m_positionOrderTopCommand = new CDtIntegrateRelayCommand(
                            this.positionOrderTopCommandExecute,
                            this.positionOrderTopCanExecute,
                            this.CommonStatusViewModel);
                    }
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    LE_Exception exception = new LE_Exception(
                        CLASS_ID,
                        (int)Method_ID.get_PositionOrderTopCommand,
                        e,
                        CommonViewModel.WorkPaneManager.IsOleOpen);
                    exception.HandleException();
                }
                return this.m_positionOrderTopCommand;
            }
        }
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtIntegrateRelayCommand PositionOrderBottomCommand
        {
            get
            {
                try
                {
                    if (this.m_positionOrderBottomCommand == null)
                    {
                        this.m_positionOrderBottomCommand = new CDtIntegrateRelayCommand(
                            this.positionOrderBottomCommandExecute,
                            this.positionOrderBottomCanExecute,
                            this.CommonStatusViewModel);
                    }
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    LE_Exception exception = new LE_Exception(
                        CLASS_ID,
                        (int)Method_ID.get_PositionOrderBottomCommand,
                        e,
                        CommonViewModel.WorkPaneManager.IsOleOpen);
                    exception.HandleException();
                }
                return this.m_positionOrderBottomCommand;
            }
        }
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtIntegrateRelayCommand PositionOrderForwardCommand
        {
            get
            {
                try
                {
                    if (m_positionOrderForwardCommand == null)
                    {
                        this.m_positionOrderForwardCommand = new CDtIntegrateRelayCommand(
                            this.positionOrderForwardCommandExecute,
                            this.positionOrderForwardCanExecute,
                            this.CommonStatusViewModel);
                    }
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    LE_Exception exception = new LE_Exception(
                        CLASS_ID,
                        (int)Method_ID.get_PositionOrderForwardCommand,
                        e,
                        CommonViewModel.WorkPaneManager.IsOleOpen);
                    exception.HandleException();
                }
                return this.m_positionOrderForwardCommand;
            }
        }
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtIntegrateRelayCommand PositionOrderBackwardCommand
        {
            get
            {
                try
                {
                    if (this.m_positionOrderBackwardCommand == null)
                    {
                        this.m_positionOrderBackwardCommand = new CDtIntegrateRelayCommand(
                            this.positionOrderBackwardCommandExecute,
                            this.positionOrderBackwardCanExecute,
                            this.CommonStatusViewModel);
                    }
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    LE_Exception exception = new LE_Exception(
                        CLASS_ID,
                        (int)Method_ID.get_PositionOrderBackwardCommand,
                        e,
                        CommonViewModel.WorkPaneManager.IsOleOpen);
                    exception.HandleException();
                }
                return this.m_positionOrderBackwardCommand;
            }
        }
        /// <summary>
        /// Grouping is enabled by HasMultipleSelectedObjects alone. Ungrouping instead follows
        /// HasGroupedObjects and is also blocked during text editing.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtIntegrateRelayCommand MakeGroupGroupCommand
        {
            get
            {
                try
                {
                    if (this.m_makeGroupGroupCommand == null)
                    {
                        m_makeGroupGroupCommand = new CDtIntegrateRelayCommand(
                            this.makeGroupGroupCommandExecute,
                            this.makeGroupGroupCanExecute,
                            this.CommonStatusViewModel);
                    }
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    LE_Exception exception = new LE_Exception(
                        CLASS_ID,
                        (int)Method_ID.get_MakeGroupGroupCommand,
                        e,
                        CommonViewModel.WorkPaneManager.IsOleOpen);
                    exception.HandleException();
                }
                return m_makeGroupGroupCommand;
            }
        }
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtIntegrateRelayCommand MakeGroupUngroupCommand
        {
            get
            {
                try
                {
                    if (this.m_makeGroupUngroupCommand == null)
                    {
                        this.m_makeGroupUngroupCommand = new CDtIntegrateRelayCommand(
                            this.makeGroupUngroupCommandExecute,
                            this.makeGroupUngroupCanExecute,
                            this.CommonStatusViewModel);
                    }
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    LE_Exception exception = new LE_Exception(
                        CLASS_ID,
                        (int)Method_ID.get_MakeGroupUngroupCommand,
                        e,
                        CommonViewModel.WorkPaneManager.IsOleOpen);
                    exception.HandleException();
                }
                return this.m_makeGroupUngroupCommand;
            }
        }
        /// <summary>
        /// The six alignment commands (top, middle, bottom, left, center and right) are all enabled
        /// only when HasMultipleSelectedObjects is true on the status view model. Each forwards to
        /// the matching alignment method there.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtIntegrateRelayCommand PositionAlignTopCommand
        {
            get
            {
                try
                {
                    if (this.m_positionAlignTopCommand == null)
                    {
                        this.m_positionAlignTopCommand = new CDtIntegrateRelayCommand(
                            this.positionAlignTopCommandExecute,
                            this.positionAlignTopCanExecute,
                            this.CommonStatusViewModel);
                    }
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    LE_Exception exception = new LE_Exception(
                        CLASS_ID,
                        (int)Method_ID.get_PositionAlignTopCommand,
                        e,
                        CommonViewModel.WorkPaneManager.IsOleOpen);
                    exception.HandleException();
                }
                return m_positionAlignTopCommand;
            }
        }
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtIntegrateRelayCommand PositionAlignMiddleCommand
        {
            get
            {
                try
                {
                    if (this.m_positionAlignMiddleCommand == null)
                    {
                        this.m_positionAlignMiddleCommand = new CDtIntegrateRelayCommand(
                            this.positionAlignMiddleCommandExecute,
                            this.positionAlignMiddleCanExecute,
                            this.CommonStatusViewModel);
                    }
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    LE_Exception exception = new LE_Exception(
                        CLASS_ID,
                        (int)Method_ID.get_PositionAlignMiddleCommand,
                        e,
                        CommonViewModel.WorkPaneManager.IsOleOpen);
                    exception.HandleException();
                }
                return m_positionAlignMiddleCommand;
            }
        }
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtIntegrateRelayCommand PositionAlignBottomCommand
        {
            get
            {
                try
                {
                    if (this.m_positionAlignBottomCommand == null)
                    {
                        this.m_positionAlignBottomCommand = new CDtIntegrateRelayCommand(
                            this.positionAlignBottomCommandExecute,
                            this.positionAlignBottomCanExecute,
                            this.CommonStatusViewModel);
                    }
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    LE_Exception exception = new LE_Exception(
                        CLASS_ID,
                        (int)Method_ID.get_PositionAlignBottomCommand,
                        e,
                        CommonViewModel.WorkPaneManager.IsOleOpen);
                    exception.HandleException();
                }
                return m_positionAlignBottomCommand;
            }
        }
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtIntegrateRelayCommand PositionAlignLeftCommand
        {
            get
            {
                try
                {
                    if (this.m_positionAlignLeftCommand == null)
                    {
                        this.m_positionAlignLeftCommand = new CDtIntegrateRelayCommand(
                            this.positionAlignLeftCommandExecute,
                            this.positionAlignLeftCanExecute,
                            this.CommonStatusViewModel);
                    }
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    LE_Exception exception = new LE_Exception(
                        CLASS_ID,
                        (int)Method_ID.get_PositionAlignLeftCommand,
                        e,
                        CommonViewModel.WorkPaneManager.IsOleOpen);
                    exception.HandleException();
                }
                return m_positionAlignLeftCommand;
            }
        }
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtIntegrateRelayCommand PositionAlignCenterCommand
        {
            get
            {
                try
                {
                    if (this.m_positionAlignCenterCommand == null)
                    {
                        this.m_positionAlignCenterCommand = new CDtIntegrateRelayCommand(
                            this.positionAlignCenterCommandExecute,
                            this.positionAlignCenterCanExecute,
                            this.CommonStatusViewModel);
                    }
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    LE_Exception exception = new LE_Exception(
                        CLASS_ID,
                        (int)Method_ID.get_PositionAlignCenterCommand,
                        e,
                        CommonViewModel.WorkPaneManager.IsOleOpen);
                    exception.HandleException();
                }
                return m_positionAlignCenterCommand;
            }
        }
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtIntegrateRelayCommand PositionAlignRightCommand
        {
            get
            {
                try
                {
                    if (this.m_positionAlignRightCommand == null)
                    {
                        this.m_positionAlignRightCommand = new CDtIntegrateRelayCommand(
                            this.positionAlignRightCommandExecute,
                            this.positionAlignRightCanExecute,
                            this.CommonStatusViewModel);
                    }
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    LE_Exception exception = new LE_Exception(
                        CLASS_ID,
                        (int)Method_ID.get_PositionAlignRightCommand,
                        e,
                        CommonViewModel.WorkPaneManager.IsOleOpen);
                    exception.HandleException();
                }
                return this.m_positionAlignRightCommand;
            }
        }
        /// <summary>
        /// Unlike the other command getters, failures here propagate. An LE_Exception is logged and
        /// rethrown, and any other exception is wrapped and thrown, so the caller receives an
        /// exception rather than a null command.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtIntegrateRelayCommand AddTextCommand
        {
            get
            {
                try
                {
                    if (m_addTextCommand == null)
                    {
                        m_addTextCommand = new CDtIntegrateRelayCommand(
                            this.AddTextCommandExecute,
                            this.addTextCanExecute,
                            CommonStatusViewModel);
                    }
                    return m_addTextCommand;
                }
                catch (LE_Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(
                        CLASS_ID,
                        (int)Method_ID.get_AddTextCommand,
                        e,
                        CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
        }
        /// <summary>
        /// Two-way flag for the size box's drop-down. The setter raises a notification on every
        /// write, even when the value is unchanged.
        /// </summary>
        public bool IsFontSizeDropDownOpen
        {
            get
            {
                try
                {
                    return isFontSizeDropDownOpen;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    // The catch only logs and rethrows, without wrapping the exception in
                    // LE_Exception.
                    throw;
                }
            }
            set
            {
                try
                {
                    this.isFontSizeDropDownOpen = value;
                    this.NotifyPropertyChanged("IsFontSizeDropDownOpen");
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    LE_Exception exception = new LE_Exception(
                        CLASS_ID,
                        (int)Method_ID.set_IsFontSizeDropDownOpen,
                        e,
                        CommonViewModel.WorkPaneManager.IsOleOpen);

                    exception.HandleException();
                    // A bare throw rethrows the original caught exception, not the LE_Exception
                    // that was just built and handled, so callers still see the underlying error
                    // type.
                    throw;
                }
            }
        }
        /// <summary>
        /// Two-way flag for the name box's drop-down. fontNamePreviewKeyDownExecute writes false to
        /// it on Escape, closing the list through the binding.
        /// </summary>
        public bool IsFontNameDropDownOpen
        {
            get
            {
                try
                {
                    return isFontNameDropDownOpen;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw;
                }
            }
            set
            {
                try
                {
                    this.isFontNameDropDownOpen = value;
                    this.NotifyPropertyChanged("IsFontNameDropDownOpen");
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    LE_Exception exception = new LE_Exception(
                        CLASS_ID,
                        (int)Method_ID.set_IsFontNameDropDownOpen,
                        e,
                        CommonViewModel.WorkPaneManager.IsOleOpen);

                    exception.HandleException();
                    throw;
                }
            }
        }
        /// <summary>
        /// Opening the color drop-down, with value true, also sets IsFontColorUpdateByRibbon on the
        /// status view model. Closing it does not clear that flag here.
        /// </summary>
        public bool IsFontColorDroppedDown
        {
            get
            {
                try
                {
                    return isFontColorDroppedDown;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw;
                }
            }
            set
            {
                try
                {
                    this.isFontColorDroppedDown = value;
                    if (value == true)
                    {
                        // This step runs before the notification, so the status view model already
                        // carries the flag by the time listeners react to the drop-down opening.
                        this.DetailStatusViewModel.IsFontColorUpdateByRibbon = true;
                    }
                    this.NotifyPropertyChanged("IsFontColorDroppedDown");
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    LE_Exception exception = new LE_Exception(
                        CLASS_ID,
                        (int)Method_ID.set_IsFontColorDroppedDown,
                        e,
                        CommonViewModel.WorkPaneManager.IsOleOpen);

                    exception.HandleException();
                    throw;
                }
            }
        }
        /// <summary>
        /// Plain storage with no change notification. It is written by
        /// fontSizeComboBoxSelectedValueChangedExecute with each accepted size and read by
        /// ParsedFontSize when the typed text cannot be parsed.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public double PrevFontSize
        {
            get
            {
                try
                {
                    return prevFontSize;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(
                        CLASS_ID,
                        (int)Method_ID.get_PrevFontSize,
                        e,
                        CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
            set
            {
                try
                {
                    this.prevFontSize = value;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(
                        CLASS_ID,
                        (int)Method_ID.set_PrevFontSize,
                        e,
                        CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
        }
        /// <summary>
        /// Bindable size. It stores NaN to show an empty box, or otherwise a value truncated to one
        /// decimal place.
        /// </summary>
        public double FontSize
        {
            get
            {
                return fontSize;
            }
            set
            {
                // The inequality test skips redundant writes. Under IEEE rules NaN is never equal
                // to itself, so assigning NaN while NaN is already stored still passes this test
                // and raises a notification.
                if (fontSize != value)
                {
                    // A blank result comes either from a NaN input or from IsFontSizeBlank when no
                    // text object is selected. For example, writing 12 while IsFontSizeBlank is
                    // true and HasSelectedTextObject is false stores NaN, not 12. With a text
                    // object selected, the same write stores 12.
                    if ((Double.IsNaN(value)) || (this.DetailStatusViewModel.IsFontSizeBlank && !this.DetailStatusViewModel.HasSelectedTextObject))
                    {
                        fontSize = Double.NaN;
                    }
                    else
                    {
                        // This is the normal path. For example, 10.56 is stored as 10.5.
                        fontSize = convertFontSize(value);
                    }
                    NotifyPropertyChanged("FontSize");
                }
            }
        }
        /// <summary>
        /// Raw text of the editable size box, which ParsedFontSize reads. The setter stores the
        /// value on every branch and raises the notification in finally, so each write notifies
        /// whether or not the text changed.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public string FontSizeText
        {
            get
            {
                try
                {
                    return this.fontSizeText;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    LE_Exception exception = new LE_Exception(
                        CLASS_ID,
                        (int)Method_ID.get_FontSizeText,
                        e,
                        CommonViewModel.WorkPaneManager.IsOleOpen);

                    exception.HandleException();
                    throw;
                }
            }
            set
            {
                try
                {
                    // A plain string assignment. The FormatException branch below simply repeats
                    // the store, keeping the value and the notification consistent on any path.
                    this.fontSizeText = value;
                }
                catch (FormatException)
                {
                    this.fontSizeText = value;
                }
                catch (Exception e)
                {
                    this.fontSizeText = value;
                    LE_Defines.LogErrorException(e);
                    LE_Exception exception = new LE_Exception(
                        CLASS_ID,
                        (int)Method_ID.set_FontSizeText,
                        e,
                        CommonViewModel.WorkPaneManager.IsOleOpen);

                    exception.HandleException();
                    throw;
                }
                finally
                {
                    this.NotifyPropertyChanged("FontSizeText");
                }
            }
        }
        /// <summary>
        /// Converts FontSizeText to a number. Empty or whitespace text gives NaN. Otherwise the
        /// text is parsed in the current culture, allowing only a decimal point and thousands
        /// separators, with no sign and no leading or trailing spaces, and is then clamped to
        /// 3..72. In a culture using a dot for decimals, 10.5 gives 10.5, 2 gives 3, 100 gives 72,
        /// and 1,000 parses as 1000 and becomes 72.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public double ParsedFontSize
        {
            get
            {
                try
                {
                    double fontSizeValue = Double.NaN;

                    if (!string.IsNullOrWhiteSpace(FontSizeText))
                    {
                        fontSizeValue = Double.Parse(
                            FontSizeText,
                            NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands, 
                            CultureInfo.CurrentCulture);
                        
                        if (fontSizeValue < MIN_FONT_VALUE)
                        {
                            fontSizeValue = MIN_FONT_VALUE;
                        }
                        else if (fontSizeValue > MAX_FONT_VALUE)
                        {
                            fontSizeValue = MAX_FONT_VALUE;
                        }
                    }

                    return fontSizeValue;
                }
                catch (FormatException e) // It occurs when the text starts with a character.
                {
                    LE_Defines.LogErrorException(e);
                    // The reset goes through detailMode.DetailRibbonTabViewModel rather than this,
                    // so it lands on whichever ribbon tab view model the detail mode currently
                    // holds. The value returned is read from that same object.
                    detailMode.DetailRibbonTabViewModel.FontSize = detailMode.DetailRibbonTabViewModel.PrevFontSize;
                    return detailMode.DetailRibbonTabViewModel.PrevFontSize;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(
                        CLASS_ID,
                        (int)Method_ID.get_ParsedFontSize,
                        e,
                        CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
        }
        /// <summary>
        /// The setter ignores null and unchanged names. A new name refreshes IsFontBoldEnabled and
        /// IsFontItalicEnabled from the font manager, which in turn drive the bold and italic
        /// commands' can-execute. Any failure in that lookup is swallowed, and the notification
        /// still fires. SetCurrentFontName bypasses all of this.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public String CurrentFontName
        {
            get
            {
                try
                {
                    return this.currentFontName;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    LE_Exception exception = new LE_Exception(
                        CLASS_ID,
                        (int)Method_ID.get_CurrentFontName,
                        e,
                        CommonViewModel.WorkPaneManager.IsOleOpen);
                    exception.HandleException();
                    throw;
                }
            }
            set
            {
                try
                {
                    if ((value != null) && (value != this.currentFontName))
                    {
                        this.currentFontName = value;
                        try
                        {
                            // Calling ToString on a string returns that same string, so the
                            // culture argument has no effect on the name passed to the font
                            // manager.
                            this.DetailStatusViewModel.IsFontBoldEnabled =
                                CDtFontManager.IsBoldSelectable(this.currentFontName.ToString(CultureInfo.InvariantCulture));
                            this.DetailStatusViewModel.IsFontItalicEnabled =
                                CDtFontManager.IsItalicSelectable(this.currentFontName.ToString(CultureInfo.InvariantCulture));
                        }
                        catch
                        {
                            ; // Skip to assign the event.
                        }
                        this.NotifyPropertyChanged("CurrentFontName");
                    }
                }
                catch (LE_Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    e.HandleException();
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    LE_Exception exception = new LE_Exception(
                        CLASS_ID,
                        (int)Method_ID.set_CurrentFontName,
                        e,
                        CommonViewModel.WorkPaneManager.IsOleOpen);
                    exception.HandleException();
                    throw;
                }
            }
        }
        /// <summary>
        /// Stored without a change notification, so bound views are not told when it changes.
        /// </summary>
        public String PrevFontName
        {
            get
            {
                return this.prevFontName;
            }
            set
            {
                try
                {
                    this.prevFontName = value;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(
                        CLASS_ID,
                        (int)Method_ID.set_PrevFontName,
                        e,
                        CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
        }
        /// <summary>
        /// Bindable font color. The setter raises its notification in finally, so listeners are
        /// told even when the catch path rethrows.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public SolidColorBrush CurrentFontColor
        {
            get
            {
                try
                {
                    return this.currentFontColor;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    LE_Exception exception = new LE_Exception(
                        CLASS_ID,
                        (int)Method_ID.get_CurrentFontColor,
                        e,
                        CommonViewModel.WorkPaneManager.IsOleOpen);
                    exception.HandleException();
                    throw;
                }
            }
            set
            {
                try
                {
                    this.currentFontColor = value;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    LE_Exception exception = new LE_Exception(
                        CLASS_ID,
                        (int)Method_ID.set_CurrentFontColor,
                        e,
                        CommonViewModel.WorkPaneManager.IsOleOpen);
                    exception.HandleException();
                    throw;
                }
                finally
                {
                    this.NotifyPropertyChanged("CurrentFontColor");
                }
            }
        }
        /// <summary>
        /// Plain identifier storage with no notification. The getter and setter only wrap their
        /// single statement in error logging.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public string RibbonTabID
        {
            get
            {
                try
                {
                    return m_ribbonTabID;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(
                        CLASS_ID,
                        (int)Method_ID.get_RibbonTabID,
                        e,
                        CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
            set
            {
                try
                {
                    m_ribbonTabID = value;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(
                        CLASS_ID,
                        (int)Method_ID.set_RibbonTabID,
                        e,
                        CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
        }
        /// <summary>
        /// Visibility flag stored without a change notification, so a bound view is not told when
        /// it changes.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public bool IsVisible
        {
            get
            {
                try
                {
                    return _isVisible;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(
                        CLASS_ID,
                        (int)Method_ID.get_IsVisible,
                        e,
                        CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
            set
            {
                try
                {
                    _isVisible = value;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(
                        CLASS_ID,
                        (int)Method_ID.set_IsVisible,
                        e,
                        CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// Built once, on first read, from five RibbonTabResource entries in display order: text,
        /// font, position, search and close. If RibbonTabResource is still null, the indexer call
        /// throws, the error is handled, null is returned, and the next read tries again. A missing
        /// key, or an entry that is not a RibbonGroup, becomes a null element, because the
        /// ResourceDictionary indexer returns null for unknown keys and the as cast does not throw.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public ObservableCollection<RibbonGroup> RibbonGroupList
        {
            get
            {
                try
                {
                    if (_ribbonGroupList == null)
                    {
                        this._ribbonGroupList = new ObservableCollection<RibbonGroup>()
                        {   
                            // Text tool group   
                            this.RibbonTabResource[TOOL_RIBBONTAB_TEXT_GROUP] as RibbonGroup,
                            // Font group
                            this.RibbonTabResource[FONT_RIBBONTAB_FONT_GROUP] as RibbonGroup,
                            // Position group
                            this.RibbonTabResource[DETAIL_RIBBONTAB_POSITION_GROUP] as RibbonGroup,
                            // Search group
                            this.RibbonTabResource[TOOL_RIBBONTAB_SEARCH_GROUP] as RibbonGroup,
                            // Close group
                            this.RibbonTabResource[CLOSE_RIBBONTAB_CLOSE_GROUP] as RibbonGroup,
                        };
                    }
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    LE_Exception exception = new LE_Exception(
                        CLASS_ID,
                        (int)Method_ID.get_RibbonGroupList,
                        e,
                        CommonViewModel.WorkPaneManager.IsOleOpen);
                    exception.HandleException();
                }
                return _ribbonGroupList;
            }
            // Replacing the list raises a notification. Failures are handled and never rethrown,
            // and an LE_Exception is handled without being wrapped again.
            set
            {
                try
                {
                    _ribbonGroupList = value;
                    this.NotifyPropertyChanged("RibbonGroupList");
                }
                catch (LE_Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    e.HandleException();
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    LE_Exception exception = new LE_Exception(
                        CLASS_ID,
                        (int)Method_ID.set_RibbonGroupList,
                        e,
                        CommonViewModel.WorkPaneManager.IsOleOpen);
                    exception.HandleException();
                }
            }
        }

        /// <summary>
        /// Raises no notification. RibbonGroupList reads it only while building its collection, so
        /// assigning a new dictionary after that first read does not rebuild the groups.
        /// Dispose(bool) sets it to null.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public ResourceDictionary RibbonTabResource
        {
            get
            {
                try
                {
                    return _ribbonTabResource;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    throw new LE_Exception(
                        CLASS_ID,
                        (int)Method_ID.get_RibbonTabResource,
                        e,
                        CommonViewModel.WorkPaneManager.IsOleOpen);
                }
            }
            set
            {
                try
                {
                    _ribbonTabResource = value;
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    LE_Exception exception = new LE_Exception(
                        CLASS_ID,
                        (int)Method_ID.set_RibbonTabResource,
                        e,
                        CommonViewModel.WorkPaneManager.IsOleOpen);
                    exception.HandleException();
                }
            }
        }
        #endregion
        #region Life cycle management
        /// <summary>
        /// Internal, so instances are created only from within this assembly. commonViewModel is
        /// assigned before CommonStatusViewModel, so a failure in that setter can still build its
        /// exception from CommonViewModel.WorkPaneManager. The status view model is taken from
        /// detailMode.EditorParameter and stored through the property, which raises a change
        /// notification.
        /// </summary>
        internal LE_DetailRibbonTabViewModel(LE_DetailMode detailMode)
        {
            try
            {
                this.detailMode = detailMode;

                commonViewModel = detailMode.CommonViewModel;

                this.CommonStatusViewModel = detailMode.EditorParameter.CommonStatusViewModel;
            }
            catch (LE_Exception e)
            {
                LE_Defines.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
                throw new LE_Exception(
                    CLASS_ID,
                    (int)Method_ID.LE_DetailRibbonTabViewModel,
                    e,
                    CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
            }
        }
        /// <summary>
        /// Standard dispose pattern: the actual release work is done in the virtual Dispose(bool),
        /// which derived classes can override, and finalization is suppressed afterwards.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Sets the name and notifies without the null or equality check and without recomputing
        /// bold and italic availability, all of which the CurrentFontName setter does. A null name
        /// is accepted. The finally block logs the end of the function under the class name
        /// followed by .SetCurrentFontName.
        /// </summary>
        internal void SetCurrentFontName(string name)
        {
            try
            {
                this.currentFontName = name;
                this.NotifyPropertyChanged("CurrentFontName");
            }
            catch (LE_Exception e)
            {
                LE_Defines.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
                throw new LE_Exception(CLASS_ID,
                    (int)Method_ID.SetCurrentFontName,
                    e,
                    CommonViewModel.WorkPaneManager.IsOleOpen);
            }
            finally
            {
                LE_Defines.LogLocalFunctionEnd(DeclaringTypeString + "." +
                    MethodBase.GetCurrentMethod().Name, null);
            }
        }
        /// <summary>
        /// Releases only the reference to RibbonTabResource. Commands, groups and font state stay
        /// in place. Because _disposed is set outside the disposing branch, a call with false also
        /// marks the object as disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Dispose managed resources.
                    if (this.RibbonTabResource != null)
                    {
                        this.RibbonTabResource = null;
                    }
                }
                // Note disposing has been done.
                _disposed = true;
            }
        }
        #endregion
        #region internal methodss
        /// <summary>
        /// Expects CDtTriggerActionCommandArgs wrapping KeyEventArgs. Any other shape makes one of
        /// the as casts yield null, and the resulting NullReferenceException is caught, wrapped and
        /// handled. On Escape the key is marked handled so it goes no further, and the name
        /// drop-down is closed through IsFontNameDropDownOpen.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void fontNamePreviewKeyDownExecute(Object parameter)
        {
            try
            {
                CDtTriggerActionCommandArgs commandArgs = parameter as CDtTriggerActionCommandArgs;
                KeyEventArgs eventArgs = commandArgs.EventArgs as KeyEventArgs;
                if (eventArgs.Key == Key.Escape)
                {
                    eventArgs.Handled = true;
                    this.IsFontNameDropDownOpen = false;
                }
            }
            catch (LE_Exception e)
            {
                LE_Defines.LogErrorException(e);
                e.HandleException();
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
                LE_Exception exception = new LE_Exception(CLASS_ID, (int)Method_ID.fontNamePreviewKeyDownExecute, e,
                    CommonViewModel.WorkPaneManager.IsOleOpen);
                exception.HandleException();
            }
            finally
            {
            } 

        }

        /// <summary>
        /// Applies a font name chosen in the name box to text, but only after three early-return
        /// checks. It returns when the arguments are not SelectionChangedEventArgs. It returns when
        /// no text is being created and nothing is selected, meaning SelectedObjectIndex holds 0
        /// items. It returns when the first added and first removed items are the same object.
        /// After those checks, it acts only while the box has focus.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal void fontNameComboBoxSelectedValueChangedExecute(Object parameter)
        {
            try
            {
                CDtTriggerActionCommandArgs commandArgs = parameter as CDtTriggerActionCommandArgs;
                SelectionChangedEventArgs eventArgs = commandArgs.EventArgs as SelectionChangedEventArgs;

                if (eventArgs == null)
                {
                    return;
                }

                if ((this.DetailStatusViewModel != null) &&
                    !this.DetailStatusViewModel.IsCreatingText &&
                    this.DetailStatusViewModel.DetailPageInfoProperty.SelectedObjectIndex.Count < 1)
                {
                    return;
                }

                // The items are typed as object, so == compares references. A selection event that
                // removes and re-adds the very same item therefore does not reach
                // UpdateTextFontName.
                if (eventArgs.AddedItems.Count > 0 && eventArgs.RemovedItems.Count > 0 && eventArgs.AddedItems[0] == eventArgs.RemovedItems[0])
                {
                    return;
                }
                if (this.isFontNameComboBoxFocused)
                {
                    this.DetailStatusViewModel.UpdateTextFontName();
                }
            }
            catch (LE_Exception e)
            {
                LE_Defines.LogErrorException(e);
                e.HandleException();
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
                LE_Exception exception = new LE_Exception(CLASS_ID, (int)Method_ID.fontNameComboBoxSelectedValueChangedExecute, e,
                    CommonViewModel.WorkPaneManager.IsOleOpen);
                exception.HandleException();
            }
            finally
            {
            } 
        }

        /// <summary>
        /// Records that the name box has focus, which enables
        /// fontNameComboBoxSelectedValueChangedExecute to apply selections.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal void fontNameComboBoxGotFocusExecute(Object parameter)
        {
            try
            {
                this.isFontNameComboBoxFocused = true;
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
                LE_Exception exception = new LE_Exception(CLASS_ID, (int)Method_ID.fontNameComboBoxGotFocusExecute, e,
                    CommonViewModel.WorkPaneManager.IsOleOpen);
                exception.HandleException();
            }
            finally
            {
            }
        }

        /// <summary>
        /// Clears the focus flag, so later selection changes in the name box are not applied to
        /// text.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal void fontNameComboBoxLostFocusExecute(Object parameter)
        {
            try
            {
                this.isFontNameComboBoxFocused = false;
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
                LE_Exception exception = new LE_Exception(CLASS_ID, (int)Method_ID.fontNameComboBoxLostFocusExecute, e,
                    CommonViewModel.WorkPaneManager.IsOleOpen);
                exception.HandleException();
            }
            finally
            {
            }
        }

        /// <summary>
        /// Rounds to two decimals, then truncates to one. For example, 10.56 stays 10.56, times 10
        /// is 105.6, floor gives 105, and the result is 10.5. Likewise, 10.449 rounds to 10.45,
        /// then 104.5, floor gives 104, and the result is 10.4. The first rounding absorbs binary
        /// noise: 10.2999999 becomes 10.3, then 103, giving 10.3 rather than 10.2.
        /// </summary>
        private static double convertFontSize(double i_originalFontSize)
        {
            return Math.Floor(Math.Round(i_originalFontSize, 2) * 10) / 10;
        }

        /// <summary>
        /// Ignores a NaN new value, which stands for a blank box. Otherwise it flags
        /// IsFontSizeUpdated on the work pane view model before the update runs, records the size
        /// as PrevFontSize for ParsedFontSize's fallback, and asks the status view model to apply
        /// it. The finally block clears IsMoreThanFontChangeLimitMessageDisplayed on every path,
        /// including the NaN early return and any error.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal void fontSizeComboBoxSelectedValueChangedExecute(Object parameter)
        {
            try
            {
                CDtTriggerActionCommandArgs commandArgs = parameter as CDtTriggerActionCommandArgs;
                CDtValueChangedEventArgs<double> eventArgs = commandArgs.EventArgs as CDtValueChangedEventArgs<double>;
                if (double.IsNaN(eventArgs.NewValue))
                {
                    return;
                }
                this.detailMode.DetailWorkPaneViewModel.IsFontSizeUpdated = true;
                this.PrevFontSize = eventArgs.NewValue;
                this.DetailStatusViewModel.UpdateTextFontSize();
            }
            catch (LE_Exception e)
            {
                LE_Defines.LogErrorException(e);
                e.HandleException();
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
                LE_Exception exception = new LE_Exception(CLASS_ID, (int)Method_ID.fontSizeComboBoxSelectedValueChangedExecute, e,
                    CommonViewModel.WorkPaneManager.IsOleOpen);
                exception.HandleException();
            }
            finally
            {
                this.DetailStatusViewModel.IsMoreThanFontChangeLimitMessageDisplayed = false;
            } 
        }

        /// <summary>
        /// Branches on whether the status view model holds a text box. Without one, non-empty typed
        /// text only sets IsFontSizeUpdated on the work pane view model. With one, every input
        /// event re-applies the size through UpdateTextFontSize regardless of the text. Empty input
        /// with no text box does nothing.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void fontSizePreviewTextInputExecute(Object parameter)
        {
            try
            {
                CDtTriggerActionCommandArgs commandArgs = parameter as CDtTriggerActionCommandArgs;
                TextCompositionEventArgs eventArgs = commandArgs.EventArgs as TextCompositionEventArgs;
                // The condition to prevent from not updating while keystroking
                if (!String.IsNullOrEmpty(eventArgs.Text) && this.DetailStatusViewModel.textBox == null)
                {
                    this.detailMode.DetailWorkPaneViewModel.IsFontSizeUpdated = true;
                }
                else if (this.DetailStatusViewModel.textBox != null)
                {
                    this.DetailStatusViewModel.UpdateTextFontSize();
                }
            }
            catch (LE_Exception e)
            {
                LE_Defines.LogErrorException(e);
                e.HandleException();
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
                LE_Exception exception = new LE_Exception(CLASS_ID, (int)Method_ID.fontSizePreviewTextInputExecute, e,
                    CommonViewModel.WorkPaneManager.IsOleOpen);
                exception.HandleException();
            }
            finally
            {
            } 
        }

        /// <summary>
        /// Marks Escape as handled in the size box so the key stops there. Unlike the name box
        /// handler, it does not close the drop-down.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void fontSizePreviewKeyDownExecute(Object parameter)
        {
            try
            {
                CDtTriggerActionCommandArgs commandArgs = parameter as CDtTriggerActionCommandArgs;
                KeyEventArgs eventArgs = commandArgs.EventArgs as KeyEventArgs;
                if (eventArgs.Key == Key.Escape)
                {
                    eventArgs.Handled = true;
                }
            }
            catch (LE_Exception e)
            {
                LE_Defines.LogErrorException(e);
                e.HandleException();
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
                LE_Exception exception = new LE_Exception(CLASS_ID, (int)Method_ID.fontSizePreviewTextInputExecute, e,
                    CommonViewModel.WorkPaneManager.IsOleOpen);
                exception.HandleException();
            }
            finally
            {
            } 

        }

        /// <summary>
        /// Receives the ComboBox itself rather than trigger arguments. It looks up the template
        /// part named PART_EditableTextBox and caps that text box's undo history at
        /// LE_Defines.FONTSIZE_TEXTBOX_UNDO_LIMIT. A parameter that is not a ComboBox is ignored,
        /// while a template part of another type makes the direct cast throw, and that error is
        /// handled here.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void fontSizeLoadedExecute(Object parameter)
        {
            try
            {
                ComboBox comboBox = parameter as ComboBox;
                if (comboBox != null)
                {
                    TextBox textBox = (TextBox)comboBox.Template.FindName("PART_EditableTextBox", comboBox);
                    if (textBox != null)
                    {
                        textBox.UndoLimit = LE_Defines.FONTSIZE_TEXTBOX_UNDO_LIMIT;
                    }
                }
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
                LE_Exception exception = new LE_Exception(CLASS_ID, (int)Method_ID.fontSizeLoadedExecute, e, true);
                exception.HandleException();
            }
            finally
            {
            } 
        }

        /// <summary>
        /// Public, unlike the other execute methods. Brush does not overload ==, so the inequality
        /// test compares old and new brushes by reference. The old brush, not the new one, is what
        /// UpdateTextFontColor receives. Arguments of any other type are ignored.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void FontColorChangeCommandExecute(Object parameter)
        {
            try
            {
                CDtTriggerActionCommandArgs commandArgs = parameter as CDtTriggerActionCommandArgs;
                CDtValueChangedEventArgs<System.Windows.Media.Brush> eventArgs = commandArgs.EventArgs as CDtValueChangedEventArgs<System.Windows.Media.Brush>;
                if ((eventArgs != null) && (eventArgs.OldValue != eventArgs.NewValue))
                {
                    this.DetailStatusViewModel.UpdateTextFontColor(eventArgs.OldValue);
                }
            }
            catch (LE_Exception e)
            {
                LE_Defines.LogErrorException(e);
                e.HandleException();
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
                LE_Exception exception = new LE_Exception(
                    CLASS_ID,
                    (int)Method_ID.FontColorChangeCommandExecute,
                    e,
                    CommonViewModel.WorkPaneManager.IsOleOpen);
                exception.HandleException();
            }
            finally
            {
            }

        }
        
        /// <summary>
        /// Delegates entirely to UpdateTextFontWeight on the detail mode's status view model.
        /// Enabling is decided separately by fontWeightCanExecute.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void fontWeightClickedExecute(Object parameter)
        {
            try
            {
                this.detailMode.DetailStatusViewModel.UpdateTextFontWeight();
            }
            catch (LE_Exception e)
            {
                LE_Defines.LogErrorException(e);
                e.HandleException();
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
                LE_Exception exception = new LE_Exception(CLASS_ID, (int)Method_ID.fontWeightClickedExecute, e,
                    CommonViewModel.WorkPaneManager.IsOleOpen);
                exception.HandleException();
            }
            finally
            {
            }
        }

        /// <summary>
        /// Every can-execute predicate in this class has the same shape. It starts from false,
        /// reads one or two status view model flags, and keeps false if the read throws. Such
        /// errors are only logged, never handled or rethrown, so a failing status lookup simply
        /// disables the command.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private bool fontWeightCanExecute(Object parameter)
        {
            bool returnValue = false;
            try
            {
                returnValue = this.DetailStatusViewModel.IsFontBoldEnabled;
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
            }
            finally
            {
            }
            return returnValue;
        }

        /// <summary>
        /// Delegates to UpdateTextFontStyle on the status view model. Enabling follows
        /// IsFontItalicEnabled through fontStyleCanExecute.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void fontStyleClickedExecute(Object parameter)
        {
            try
            {
                this.detailMode.DetailStatusViewModel.UpdateTextFontStyle();
            }
            catch (LE_Exception e)
            {
                LE_Defines.LogErrorException(e);
                e.HandleException();
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
                LE_Exception exception = new LE_Exception(CLASS_ID, (int)Method_ID.fontStyleClickedExecute, e,
                    CommonViewModel.WorkPaneManager.IsOleOpen);
                exception.HandleException();
            }
            finally
            {
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private bool fontStyleCanExecute(Object parameter)
        {
            bool returnValue = false;
            try
            {
                returnValue = this.DetailStatusViewModel.IsFontItalicEnabled;
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
            }
            finally
            {
            } 
            return returnValue;
        }

        /// <summary>
        /// Reaches the work pane view model through the status view model and calls
        /// ChangeCursorMove on it. Enabling is decided by addTextCanExecute.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void AddTextCommandExecute(Object parameter)
        {
            try
            {
                this.DetailStatusViewModel.DetailWorkPaneViewModel.ChangeCursorMove();
            }
            catch (LE_Exception e)
            {
                LE_Defines.LogErrorException(e);
                e.HandleException();
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
                LE_Exception exception = new LE_Exception(CLASS_ID, (int)Method_ID.AddTextCommandExecute, e,
                    CommonViewModel.WorkPaneManager.IsOleOpen);
                exception.HandleException();
            }
            finally
            {
            }
        }
        
        /// <summary>
        /// Enabled exactly when IsCreateTextEnabled is true on the status view model, or disabled
        /// if reading it fails.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private bool addTextCanExecute(Object parameter)
        {
            bool returnValue = false;
            try
            {
                returnValue = this.DetailStatusViewModel.IsCreateTextEnabled;              
    
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
            }
            finally
            {
            }
            return returnValue;
        }
        
        /// <summary>
        /// Moves the selection to the front through BringToFront on the status view model.
        /// LE_Exception errors are handled directly, and others are wrapped first.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void positionOrderTopCommandExecute(Object parameter)
        {
            try
            {
                this.DetailStatusViewModel.BringToFront();
            }
            catch (LE_Exception e)
            {
                LE_Defines.LogErrorException(e);
                e.HandleException();
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
                LE_Exception exception = new LE_Exception(CLASS_ID, (int)Method_ID.positionOrderTopCommandExecute, e,
                    CommonViewModel.WorkPaneManager.IsOleOpen);
                exception.HandleException();
            }
            finally
            {
            }
        }
        
        /// <summary>
        /// Returns false while text is being created or edited. Otherwise it returns
        /// HasSelectedObject. For example, with one object selected and no text editing, the
        /// command is enabled.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private bool positionOrderTopCanExecute(Object parameter)
        {
            bool returnValue = false;
            try
            {
                if (this.DetailStatusViewModel.IsCreatingOrEditingText)
                {
                    returnValue = false;
                }
                else
                {
                    returnValue = this.DetailStatusViewModel.HasSelectedObject;
                }
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
            }
            finally
            {
            }
            return returnValue;
        }
        
        /// <summary>
        /// Sends the selection to the back through SendToBack. It uses the same error handling as
        /// the other order commands.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void positionOrderBottomCommandExecute(Object parameter)
        {
            try
            {
                this.DetailStatusViewModel.SendToBack();
            }
            catch (LE_Exception e)
            {
                LE_Defines.LogErrorException(e);
                e.HandleException();
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
                LE_Exception exception = new LE_Exception(CLASS_ID, (int)Method_ID.positionOrderBottomCommandExecute, e,
                    CommonViewModel.WorkPaneManager.IsOleOpen);
                exception.HandleException();
            }
            finally
            {
            }
        }
        
        /// <summary>
        /// Same rule as the top-order predicate: blocked during text editing, otherwise it follows
        /// HasSelectedObject.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private bool positionOrderBottomCanExecute(Object parameter)
        {
            bool returnValue = false;
            try
            {
                if (this.DetailStatusViewModel.IsCreatingOrEditingText)
                {
                    returnValue = false;
                }
                else
                {
                    returnValue = this.DetailStatusViewModel.HasSelectedObject;
                }
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
            }
            finally
            {
            }
            return returnValue;
        }
        
        /// <summary>
        /// Moves the selection one step forward through BringForward on the status view model.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void positionOrderForwardCommandExecute(Object parameter)
        {
            try
            {
                this.DetailStatusViewModel.BringForward();
            }
            catch (LE_Exception e)
            {
                LE_Defines.LogErrorException(e);
                e.HandleException();
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
                LE_Exception exception = new LE_Exception(CLASS_ID, (int)Method_ID.positionOrderForwardCommandExecute, e,
                    CommonViewModel.WorkPaneManager.IsOleOpen);
                exception.HandleException();
            }
            finally
            {
            }
        }
        
        /// <summary>
        /// Same rule as the other order predicates: false while editing text, else
        /// HasSelectedObject.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private bool positionOrderForwardCanExecute(Object parameter)
        {
            bool returnValue = false;
            try
            {
                if (this.DetailStatusViewModel.IsCreatingOrEditingText)
                {
                    returnValue = false;
                }
                else
                {
                    returnValue = this.DetailStatusViewModel.HasSelectedObject;
                }
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
            }
            finally
            {
            }
            return returnValue;
        }

        /// <summary>
        /// Moves the selection one step backward through SendBackward on the status view model.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void positionOrderBackwardCommandExecute(Object parameter)
        {
            try
            {
                this.DetailStatusViewModel.SendBackward();
             }
            catch (LE_Exception e)
            {
                LE_Defines.LogErrorException(e);
                e.HandleException();
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
                LE_Exception exception = new LE_Exception(CLASS_ID, (int)Method_ID.positionOrderBackwardCommandExecute, e,
                    CommonViewModel.WorkPaneManager.IsOleOpen);
                exception.HandleException();
            }
            finally
            {
            }
        }
        
        /// <summary>
        /// Same rule as the other three order predicates, so all four stacking buttons enable and
        /// disable together.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private bool positionOrderBackwardCanExecute(Object parameter)
        {
            bool returnValue = false;
            try
            {
                if (this.DetailStatusViewModel.IsCreatingOrEditingText)
                {
                    returnValue = false;
                }
                else
                {
                    returnValue = this.DetailStatusViewModel.HasSelectedObject;
                }
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
            }
            finally
            {
            }
            return returnValue;
        }

        /// <summary>
        /// Calls GroupObjects with true. This method has a single catch, so an LE_Exception is also
        /// wrapped in a new LE_Exception here rather than handled as it is. The ungroup method
        /// below behaves the same way.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void makeGroupGroupCommandExecute(Object parameter)
        {
            try
            {
                this.DetailStatusViewModel.GroupObjects(true);
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
                LE_Exception exception = new LE_Exception(
                    CLASS_ID,
                    (int)Method_ID.makeGroupGroupCommandExecute,
                    e,
                    CommonViewModel.WorkPaneManager.IsOleOpen);

                exception.HandleException();
            }
            finally
            {
            }
        }
        
        /// <summary>
        /// Checks only HasMultipleSelectedObjects and, unlike the ungroup predicate, does not test
        /// IsCreatingOrEditingText.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private bool makeGroupGroupCanExecute(Object parameter)
        {
            bool returnValue = false;
            try
            {
                returnValue = this.DetailStatusViewModel.HasMultipleSelectedObjects;
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
            }
            finally
            {
            }
            return returnValue;
        }

        /// <summary>
        /// Calls UngroupObjects with true on the status view model. Any failure is wrapped and
        /// handled.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void makeGroupUngroupCommandExecute(Object parameter)
        {
            try
            {
                this.DetailStatusViewModel.UngroupObjects(true);
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
                LE_Exception exception = new LE_Exception(
                    CLASS_ID,
                    (int)Method_ID.makeGroupUngroupCommandExecute,
                    e,
                    CommonViewModel.WorkPaneManager.IsOleOpen);

                exception.HandleException();
            }
            finally
            {
            }
        }
        
        /// <summary>
        /// Returns false during text creation or editing. Otherwise it returns HasGroupedObjects,
        /// so ungrouping can be enabled with only one object selected, as long as that object is a
        /// group.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private bool makeGroupUngroupCanExecute(Object parameter)
        {
            bool returnValue = false;
            try
            {
                if (this.DetailStatusViewModel.IsCreatingOrEditingText)
                {
                    returnValue = false;
                }
                else
                {
                    returnValue = this.DetailStatusViewModel.HasGroupedObjects;
                }
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
            }
            finally
            {
            }
            return returnValue;
        }

        /// <summary>
        /// Aligns the selection by calling TopAlign on the status view model. The other alignment
        /// execute methods follow this same shape with their own alignment call.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void positionAlignTopCommandExecute(Object parameter)
        {
            try
            {
                this.DetailStatusViewModel.TopAlign();
            }
            catch (LE_Exception e)
            {
                LE_Defines.LogErrorException(e);
                e.HandleException();
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
                LE_Exception exception = new LE_Exception(CLASS_ID, (int)Method_ID.positionAlignTopCommandExecute, e,
                    CommonViewModel.WorkPaneManager.IsOleOpen);
                exception.HandleException();
            }
            finally
            {
            }
        }
        
        /// <summary>
        /// Enabled only with more than one selected object according to HasMultipleSelectedObjects.
        /// All six alignment predicates read this same flag.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private bool positionAlignTopCanExecute(Object parameter)
        {
            bool returnValue = false;
            try
            {
                returnValue = this.DetailStatusViewModel.HasMultipleSelectedObjects;
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
            }
            finally
            {
            }
            return returnValue;
        }

        /// <summary>
        /// Calls MiddleAlign on the status view model. Errors are logged and handled, never
        /// rethrown.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void positionAlignMiddleCommandExecute(Object parameter)
        {
            try
            {
                this.DetailStatusViewModel.MiddleAlign();
            }
            catch (LE_Exception e)
            {
                LE_Defines.LogErrorException(e);
                e.HandleException();
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
                LE_Exception exception = new LE_Exception(CLASS_ID, (int)Method_ID.positionAlignMiddleCommandExecute, e,
                    CommonViewModel.WorkPaneManager.IsOleOpen);
                exception.HandleException();
            }
            finally
            {
            }
        }
        
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private bool positionAlignMiddleCanExecute(Object parameter)
        {
            bool returnValue = false;
            try
            {
                returnValue = this.DetailStatusViewModel.HasMultipleSelectedObjects;
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
            }
            finally
            {
            }
            return returnValue;
        }
        
        /// <summary>
        /// Calls BottomAlign on the status view model. Errors are logged and handled, never
        /// rethrown.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void positionAlignBottomCommandExecute(Object parameter)
        {
            try
            {
                this.DetailStatusViewModel.BottomAlign();
            }
            catch (LE_Exception e)
            {
                LE_Defines.LogErrorException(e);
                e.HandleException();
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
                LE_Exception exception = new LE_Exception(CLASS_ID, (int)Method_ID.positionAlignBottomCommandExecute, e,
                    CommonViewModel.WorkPaneManager.IsOleOpen);
                exception.HandleException();
            }
            finally
            {
            }
        }
        
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private bool positionAlignBottomCanExecute(Object parameter)
        {
            bool returnValue = false;
            try
            {
                returnValue = this.DetailStatusViewModel.HasMultipleSelectedObjects;
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
            }
            finally
            {
            }
            return returnValue;
        }
        
        /// <summary>
        /// Calls LeftAlign on the status view model. Errors are logged and handled, never rethrown.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void positionAlignLeftCommandExecute(Object parameter)
        {
            try
            {
                this.DetailStatusViewModel.LeftAlign();
            }
            catch (LE_Exception e)
            {
                LE_Defines.LogErrorException(e);
                e.HandleException();
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
                LE_Exception exception = new LE_Exception(CLASS_ID, CLASS_ID, e,
                    CommonViewModel.WorkPaneManager.IsOleOpen);
                exception.HandleException();
            }
            finally
            {
            }
        }
        
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private bool positionAlignLeftCanExecute(Object parameter)
        {
            bool returnValue = false;
            try
            {
                returnValue = this.DetailStatusViewModel.HasMultipleSelectedObjects;
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
            }
            finally
            {
            }
            return returnValue;
        }

        /// <summary>
        /// Calls CenterAlign on the status view model. Errors are logged and handled, never
        /// rethrown.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void positionAlignCenterCommandExecute(Object parameter)
        {
            try
            {
                this.DetailStatusViewModel.CenterAlign();
            }
            catch (LE_Exception e)
            {
                LE_Defines.LogErrorException(e);
                e.HandleException();
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
                LE_Exception exception = new LE_Exception(CLASS_ID, (int)Method_ID.positionAlignCenterCommandExecute, e,
                    CommonViewModel.WorkPaneManager.IsOleOpen);
                exception.HandleException();
            }
            finally
            {
            }
        }
        
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private bool positionAlignCenterCanExecute(Object parameter)
        {
            bool returnValue = false;
            try
            {
                returnValue = this.DetailStatusViewModel.HasMultipleSelectedObjects;
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
            }
            finally
            {
            }
            return returnValue;
        }
        
        /// <summary>
        /// Calls RightAlign on the status view model. Errors are logged and handled, never
        /// rethrown.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void positionAlignRightCommandExecute(Object parameter)
        {
            try
            {
                this.DetailStatusViewModel.RightAlign();
            }
            catch (LE_Exception e)
            {
                LE_Defines.LogErrorException(e);
                e.HandleException();
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
                LE_Exception exception = new LE_Exception(CLASS_ID, (int)Method_ID.positionAlignRightCommandExecute, e,
                    CommonViewModel.WorkPaneManager.IsOleOpen);
                exception.HandleException();
            }
            finally
            {
            }
        }
        
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private bool positionAlignRightCanExecute(Object parameter)
        {
            bool returnValue = false;
            try
            {
                returnValue = this.DetailStatusViewModel.HasMultipleSelectedObjects;

            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
            }
            finally
            {
            }
            return returnValue;
        }

        /// <summary>
        /// Built lazily like the other commands, with no can-execute predicate, so this class never
        /// disables it.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtIntegrateRelayCommand DetaileModeModalTabCloseCommand
        {
            get
            {
                try
                {
                    if (m_detailModeModalTabCloseCommand == null)
                    {
                        m_detailModeModalTabCloseCommand = new CDtIntegrateRelayCommand(
                            this.detailModeModalTabCloseExecute,
                            null,
                            CommonStatusViewModel);
                    }
                }
                catch (Exception e)
                {
                    LE_Defines.LogErrorException(e);
                    LE_Exception exception = new LE_Exception(
                        CLASS_ID,
                        (int)Method_ID.get_DetaileModeModalTabCloseCommand,
                        e,
                        CommonViewModel.WorkPaneManager.IsOleOpen);
                    exception.HandleException();
                }
                return m_detailModeModalTabCloseCommand;
            }
        }

        /// <summary>
        /// Asks the status view model to close the detail mode through CloseDetailMode. A failure
        /// is logged and handled without being rethrown, so the command returns normally even when
        /// the close does not complete.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void detailModeModalTabCloseExecute(Object parameter)
        {
            try
            {
                this.DetailStatusViewModel.CloseDetailMode();
            }
            catch (LE_Exception e)
            {
                LE_Defines.LogErrorException(e);
                e.HandleException();
            }
            catch (Exception e)
            {
                LE_Defines.LogErrorException(e);
                LE_Exception exception = new LE_Exception(
                    CLASS_ID,
                    (int)Method_ID.detailModeModalTabCloseExecute,
                    e,
                    CommonViewModel.WorkPaneManager.IsOleOpen);

                exception.HandleException();
            }
            finally
            {
            }
        }
        #endregion
    }
}
