/*
 * Edits the settings of a name-seal stamp: font family, size and style, line color, transparency,
 * stamp size and the padding spin boxes. The constructor wires the child controls' change events
 * to handlers that forward each edit as a command on the CDtNameSealStampViewModel held in
 * DataContext. PrepareTextEdit subscribes to the view model's PropertyChanged, so changes on the
 * view model flow back into the controls. The shared counter m_canRaiseSelectionChangedCounter is
 * raised while code pushes values into controls or runs a command, and the forwarding handlers
 * return early while it is above zero, so programmatic updates are not sent back as user edits.
 * Padding spin boxes are validated on focus loss and through ValidateSpinBoxValue; bad input shows
 * a warning and keeps focus in the box.
 */
#region using
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.Editor.Controls;
using Selnevel.elroVo.Editor.Annotation.Editor.Manager;
using Selnevel.elroVo.Editor.Annotation.FileControl;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Controls.Common;
using Selnevel.elroVo.CommonUI.Controls;

#endregion //using

namespace Selnevel.elroVo.Editor.Annotation.Editor.Dialogs.ManageStampDialog
{
    /// <summary>
    /// StampDialog_NameSealStamp.xaml の相互作用ロジック
    /// </summary>
    public sealed partial class CDtStampDialog_NameSealStamp : UserControl
    {

        #region field
        /// <summary>
        /// Re-entrancy guard. Every increment sits in a try whose finally decrements, so an
        /// exception cannot leave it raised. Increments may nest: PrepareTextEdit raises it to 1,
        /// and a "FontSettings" change raised inside raises it to 2. Any handler that sees a value
        /// above zero skips its command.
        /// </summary>
        private int m_canRaiseSelectionChangedCounter;
        #endregion field

        #region properties
        /// <summary>
        /// 数値フォーマットエラー時の警告メッセージ表示フラグ
        /// </summary>
        public bool ShowWarningMessage
        {
            get
            {
                return _showWarningMessage;
            }
            set
            {
                _showWarningMessage = value;
            }
        }
        /// <summary>
        /// Defaults to true. When false, validateSpinBoxLimitValue reports every box valid without
        /// checking it, and line-spacing parse errors are left unhandled. Transparency parse errors
        /// still show their message.
        /// </summary>
        private bool _showWarningMessage = true;
        #endregion //properties

        #region constructor
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtStampDialog_NameSealStamp()
        {
            // Must run first, because the named child controls used below exist only after the
            // XAML is loaded.
            InitializeComponent();

            // FindResource throws if a key is missing. The "as" cast yields null if the resource
            // is not a ComboBox.
            FontSizeControl.FontItems = this.FindResource("EditStampFontSize") as ComboBox;
            ColorControl.ColorItems = this.FindResource("EditStampColorCombo") as ComboBox;
            ColorControl.ColorButtonName = this.FindResource("EditStampColorButton").ToString();
            
            // ラベルに関連付けるコントロールを設定する
            FontLabel.Target = FontFamilyComboBox.FontFamilyComboBox;
            ColorLabel.Target = ColorControl.ColorComboBox;

            // FontSize警告メッセージ表示
            FontSizeControl.ShowWarningMessage = true;

            //透明度の外の入力が補正されないように設定
            TransparencyBox.IsSuppressingFixValueOnLostFocus = false;

            // All four style events share one handler, which passes the firing button on as the
            // command parameter so the view model can tell which style changed.
            FontStyleButtons.FontWeightChangedHandler += new EventHandler(fontStyleButtons_FontStyleChangedHandler);
            FontStyleButtons.FontStyleChangedHandler += new EventHandler(fontStyleButtons_FontStyleChangedHandler);
            FontStyleButtons.UnderLineChangedHandler += new EventHandler(fontStyleButtons_FontStyleChangedHandler);
            FontStyleButtons.StrikeLineChangedHandler += new EventHandler(fontStyleButtons_FontStyleChangedHandler);

            FontFamilyComboBox.FontFamilyChangedHandler += new EventHandler(fontFamilyComboBox_StampFontFamiliyChangedHandler);
            FontSizeControl.FontSizeChangedHandler += new EventHandler(fontSizeComboBox_FontSizeChangedHandler);
            ColorControl.SelectedColorChangedHandler += new EventHandler(colorControl_SelectedColorChangedHandler);

            // 下線取消線は非表示とする
            FontStyleButtons.UnderLineButton.Visibility = Visibility.Hidden;
            // Hidden, unlike Collapsed, keeps the buttons' layout space, so the remaining buttons
            // do not shift.
            FontStyleButtons.StrikeLineButton.Visibility = Visibility.Hidden;
            
            //間隔左右のPreviewLostKeyboardFocusイベントにイベントハンドラを追加
            PaddingLeftRightBox.PreviewLostKeyboardFocus += new KeyboardFocusChangedEventHandler(spinBoxLostFocusEventHandler);
            //間隔上下のPreviewLostKeyboardFocusイベントにイベントハンドラを追加
            PaddingTopBottomBox.PreviewLostKeyboardFocus += new KeyboardFocusChangedEventHandler(spinBoxLostFocusEventHandler);
            //間隔上下左右のPreviewLostKeyboardFocusイベントにイベントハンドラを追加
            PaddingTopBottomLeftRightBox.PreviewLostKeyboardFocus += new KeyboardFocusChangedEventHandler(spinBoxLostFocusEventHandler);
        }
        #endregion constructor

        /// <summary>
        /// 間隔のインクリメント及び小数点制御を行う
        /// </summary>
        /// <param name="i_increment"></param>
        /// <param name="i_decimalPlace"></param>
        [System.CLSCompliant(false)]
        public void SetSpinBoxIncrementDecimalPlace(double i_increment, uint i_decimalPlace)
        {
            // The same increment and decimal places go to all three padding boxes. For example,
            // (0.5, 1) makes each arrow step 0.5 with one decimal shown.
            PaddingLeftRightBox.Increment = i_increment;
            PaddingLeftRightBox.DecimalPlace = i_decimalPlace;
            PaddingTopBottomBox.Increment = i_increment;
            PaddingTopBottomBox.DecimalPlace = i_decimalPlace;
            PaddingTopBottomLeftRightBox.Increment = i_increment;
            PaddingTopBottomLeftRightBox.DecimalPlace = i_decimalPlace;
        }

        /// <summary>
        /// TextEditの準備をする
        /// </summary>
        /// <param name="i_settings">テキストスタンプの設定</param>
        /// <param name="i_dateFormatManager">日付フォーマットマネージャー</param>
        /// <param name="i_editMode">編集モード</param>
        /// <exception cref="System.ArgumentNullException">
        /// 引き数がnullの場合</exception>
        [System.CLSCompliant(false)]
        public void PrepareTextEdit(CDtTextStampAnnotationSettings i_settings, CDtDateFormatManager i_dateFormatManager, DtStampEditMode i_editMode)
        {
            // Argument Check
            if (i_settings == null)
            {
                // Each argument failure is logged before it is thrown, so the log records the
                // parameter name.
                ArgumentNullException ex = new ArgumentNullException("i_settings");
                CDtDefines.LOGGER.LogError("{0}", ex.Message);
                throw ex;
            }

            if (i_dateFormatManager == null)
            {
                ArgumentNullException ex = new ArgumentNullException("i_dateFormatManager");
                CDtDefines.LOGGER.LogError("{0}", ex.Message);
                throw ex;
            }


            // The view model must already be set as DataContext. Otherwise the call fails here,
            // before any control or subscription is touched.
            var viewModel = this.DataContext as CDtNameSealStampViewModel;
            if (viewModel == null)
            {
                InvalidOperationException ex = new InvalidOperationException("NameSealStampViewModelを設定してください");
                CDtDefines.LOGGER.LogError("{0}", ex.Message);
                throw ex;
            }

            try
            {
                // The counter is raised before subscribing and before the view model prepares.
                // Property changes raised during preparation then update the controls, but the
                // controls' own change events do not send commands back.
                this.m_canRaiseSelectionChangedCounter++;
                viewModel.PropertyChanged += this.viewModelPropertyChanged;
                viewModel.PrepareTextEdit(i_settings, i_dateFormatManager, i_editMode);
                // The view model decides which stamp-size entry matches the settings.
                this.StampSizeComboBox.SelectedIndex = viewModel.GetStampSizeComboBoxSelectedIndex();
                // A null line color clears the color selection (index -1) instead of picking a
                // default entry.
                if (i_settings.ShapeSettings.LineColor != null)
                {
                    this.ColorControl.SelectedColor = i_settings.ShapeSettings.LineColor;
                }
                else
                {
                    this.ColorControl.ColorComboBox.SelectedIndex = -1;
                }

                // Font controls show the merged block values. The size is set last, still under
                // the counter, so it does not trigger FontSizeChangedCommand.
                CDtStampBlockViewModel blockViewModel = viewModel.GetMergedBlockViewModel();
                this.updateSelectedFontSettings(blockViewModel);
                this.FontSizeControl.StampFontSize = blockViewModel.FontSize;
            }
            finally
            {
                this.m_canRaiseSelectionChangedCounter--;
            }
        }

        /// <summary>
        /// コントロール初期状態設定
        /// </summary>
        public void Initialize()
        {
            // The vertical font list is loaded here. A later "StampDirection" change reloads the
            // list for the new direction.
            this.FontFamilyComboBox.SetFontFamilies(DtFontDirections.Vertical);

            // The explicit cast throws if the resource is not a boxed double.
            this.FontSizeControl.StampFontSize = (double)this.FindResource("DefaultFontSize");

            var viewModel = this.DataContext as CDtNameSealStampViewModel;
            if (viewModel != null)
            {
                // ItemsSource is set only when a view model is present. Selecting index 0 below
                // happens either way.
                this.StampSizeComboBox.ItemsSource = viewModel.StampSizeComboBoxItemCollection;
            }

            this.StampSizeComboBox.SelectedIndex = 0;

            // -1 leaves no color selected, matching a null line color in PrepareTextEdit.
            this.ColorControl.ColorComboBox.SelectedIndex = -1;

            this.TransparencyBox.Value = 0;

            // One style goes to all four toggle buttons. If the resource is not a Style, the cast
            // gives null and the buttons fall back to their default style.
            var style = this.FindResource("ToggleButtonStyle_SystemDialogBugFix") as Style;
            this.FontStyleButtons.BoldButton.Style = style;
            this.FontStyleButtons.ItalicButton.Style = style;
            this.FontStyleButtons.StrikeLineButton.Style = style;
            this.FontStyleButtons.UnderLineButton.Style = style;
        }

        /// <summary>
        /// 入力された値が有効な値かチェックを行う
        /// </summary>
        /// <returns>
        /// true:入力された値が有効な値
        /// false:入力された値が有効な値でない
        /// </returns>
        internal bool ValidateSpinBoxValue()
        {
            // 戻り値初期化
            bool l_return = false;

            // Start and end are logged in try/finally, so the result is logged on every path.
            try
            {
                // Function Start
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(ValidateSpinBoxValue)));

                // isValid stops checking after the first failure, so at most one warning is shown.
                // l_return starts false, so a box whose template is not yet applied is not checked
                // and leaves the result false.
                bool isValid = true;

                CDtNameSealStampViewModel viewModel = this.DataContext as CDtNameSealStampViewModel;

                // 押印バー表示モードの場合は、チェックしない
                if (viewModel.StampBoxType == StampBoxTypes.None)
                {
                    // With no frame there is no padding to check, so the result is true.
                    l_return = true;
                }
                // 押印枠表示モードで、すべてで共通の場合は1つの値で共通
                else if (viewModel.StampBoxType == StampBoxTypes.Round)
                {
                    // A rounded frame uses one common padding value, so only the combined box is
                    // checked.
                    if (isValid && this.PaddingTopBottomLeftRightBox.IsAppliedTemplate)
                    {
                        l_return = this.validateSpinBoxLimitValue(this.PaddingTopBottomLeftRightBox);
                        isValid = l_return;
                    }
                }
                // 押印枠表示モードで、上下左右で別々の値
                else
                {
                    // Separate padding values: top-bottom is checked first, and left-right only if
                    // top-bottom passed. For example, an invalid top-bottom value shows the
                    // warning, refocuses that box and returns false without checking left-right.
                    if (isValid && this.PaddingTopBottomBox.IsAppliedTemplate)
                    {
                        l_return = this.validateSpinBoxLimitValue(this.PaddingTopBottomBox);
                        isValid = l_return;
                    }
                    if (isValid && this.PaddingLeftRightBox.IsAppliedTemplate)
                    {
                        l_return = this.validateSpinBoxLimitValue(this.PaddingLeftRightBox);
                        isValid = l_return;
                    }
                }
            }
            finally
            {
                // Function End
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(ValidateSpinBoxValue)), "Return = {0}", l_return);
            }

            return l_return;
        }

        #region Private Methods

        /// <summary>
        /// viewModelのプロパティが変わった時に、UIのコントロールに反映
        /// </summary>
        /// <param name="i_sender"></param>
        /// <param name="i_args"></param>
        private void viewModelPropertyChanged(object i_sender, System.ComponentModel.PropertyChangedEventArgs i_args)
        {
            // Only changes from the name-seal view model are handled; any other sender is ignored.
            CDtNameSealStampViewModel viewModel = i_sender as CDtNameSealStampViewModel;
            if (viewModel == null)
            {
                return;
            }
            CDtStampBlockViewModel mergeBlockViewModel = null;
            string fontName = string.Empty;
            string propertyName = i_args.PropertyName;
            // For "FontSettings", the name, the enabled and checked state of bold and italic, and
            // the underline and strikethrough states are all refreshed from the merged block.
            if (propertyName == "FontSettings")
            {
                try
                {
                    // Setting SelectedFontName and IsChecked fires the font handlers. The counter
                    // stops them from executing commands for values that came from the view model.
                    this.m_canRaiseSelectionChangedCounter++;
                    mergeBlockViewModel = viewModel.GetMergedBlockViewModel();
                    if (!string.IsNullOrEmpty(mergeBlockViewModel.FontName))
                    {
                        // Every "@" is removed, e.g. "@Face" becomes "Face". The family handler
                        // adds the prefix again when the user picks a font. A null or empty name
                        // leaves an empty string.
                        fontName = mergeBlockViewModel.FontName.Replace("@", "");
                    }
                    this.FontFamilyComboBox.SelectedFontName = fontName;
                    this.FontStyleButtons.BoldButton.IsEnabled = mergeBlockViewModel.CanSettingBold;
                    this.FontStyleButtons.BoldButton.IsChecked = mergeBlockViewModel.IsBold;
                    this.FontStyleButtons.ItalicButton.IsEnabled = mergeBlockViewModel.CanSettingItalic;
                    this.FontStyleButtons.ItalicButton.IsChecked = mergeBlockViewModel.IsItalic;
                    this.FontStyleButtons.UnderLineButton.IsChecked = mergeBlockViewModel.IsUnderline;
                    this.FontStyleButtons.StrikeLineButton.IsChecked = mergeBlockViewModel.IsStrikethrough;
                    // This return still runs the finally, so the counter is restored.
                    return;
                }
                finally
                {
                    this.m_canRaiseSelectionChangedCounter--;
                }
            }
            else if (propertyName == "StampDirection")
            {
                // The font list is reloaded for the new direction, and the current name is
                // reselected after stripping "@". Unlike the other branches, this one does not
                // raise the counter.
                DtFontDirections fontDirection = DtFontDirections.Horizontal;
                if (viewModel.StampDirection == DtTextOrientation.Vertical)
                {
                    fontDirection = DtFontDirections.Vertical;
                }
                this.FontFamilyComboBox.SetFontFamilies(fontDirection);
                mergeBlockViewModel = viewModel.GetMergedBlockViewModel();
                if (!string.IsNullOrEmpty(mergeBlockViewModel.FontName))
                {
                    fontName = mergeBlockViewModel.FontName.Replace("@", "");
                }
                this.FontFamilyComboBox.SelectedFontName = fontName;
            }
            else if (propertyName == "FontSize")
            {
                try
                {
                    // The size is pushed under the counter, so the size control's change event
                    // does not execute FontSizeChangedCommand again.
                    this.m_canRaiseSelectionChangedCounter++;
                    mergeBlockViewModel = viewModel.GetMergedBlockViewModel();
                    this.FontSizeControl.StampFontSize = mergeBlockViewModel.FontSize;
                    return;
                }
                finally
                {
                    this.m_canRaiseSelectionChangedCounter--;
                }
            }
            else if (propertyName == "FontStyles")
            {
                // Only the checked states are refreshed here; the enabled states stay as they are.
                // This branch does not raise the counter.
                mergeBlockViewModel = viewModel.GetMergedBlockViewModel();
                this.FontStyleButtons.BoldButton.IsChecked = mergeBlockViewModel.IsBold;
                this.FontStyleButtons.ItalicButton.IsChecked = mergeBlockViewModel.IsItalic;
                this.FontStyleButtons.UnderLineButton.IsChecked = mergeBlockViewModel.IsUnderline;
                this.FontStyleButtons.StrikeLineButton.IsChecked = mergeBlockViewModel.IsStrikethrough;
                return;
            }
        }

        /// <summary>
        /// FontStyleプロパティの変更
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void fontStyleButtons_FontStyleChangedHandler(object sender, EventArgs e)
        {
            // The handler does nothing without a view model. While the counter is raised, the
            // style change came from code, not the user.
            var viewModel = this.DataContext as CDtNameSealStampViewModel;
            if (viewModel != null)
            {
                if (this.m_canRaiseSelectionChangedCounter > 0)
                {
                    return;
                }

                // The counter is raised around Execute. Controls the view model updates in
                // response then do not send their own commands back.
                if (viewModel.FontStyleChangedCommand.CanExecute(sender))
                {
                    try
                    {
                        this.m_canRaiseSelectionChangedCounter++;
                        viewModel.FontStyleChangedCommand.Execute(sender);
                    }
                    finally
                    {
                        this.m_canRaiseSelectionChangedCounter--;
                    }
                }
            }
        }

        /// <summary>
        /// FontFamilyプロパティの変更
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void fontFamilyComboBox_StampFontFamiliyChangedHandler(object sender, EventArgs e)
        {
            // A null family (nothing selected) is ignored.
            if (this.FontFamilyComboBox.StampFontFamily != null)
            {
                if (this.m_canRaiseSelectionChangedCounter > 0)
                {
                    return;
                }

                var viewModel = this.DataContext as CDtNameSealStampViewModel;
                if (viewModel != null)
                {
                    // The new settings object is built from name and culture only, so bold and
                    // italic are read first and copied across.
                    CDtTextPropertySettings fontSettings = this.FontFamilyComboBox.GetFontSettings();
                    bool isBold = fontSettings.IsBold;
                    bool isItalic = fontSettings.IsItalic;
                    // The "@" prefix is added so the view model receives the vertical form of the
                    // chosen name, matching the stripping in viewModelPropertyChanged.
                    fontSettings = new CDtTextPropertySettings("@" + fontSettings.FontName, System.Globalization.CultureInfo.CurrentCulture);
                    fontSettings.IsBold = isBold;
                    fontSettings.IsItalic = isItalic;
                    // CanExecute is asked with the combo box, but Execute receives the rebuilt
                    // settings.
                    if (viewModel.FontFamilyChangedCommand.CanExecute(this.FontFamilyComboBox))
                    {
                        viewModel.FontFamilyChangedCommand.Execute(fontSettings);
                    }
                }
            }
        }

        /// <summary>
        /// FontSizeプロパティの変更
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void fontSizeComboBox_FontSizeChangedHandler(object sender, EventArgs e)
        {
            // The guard only stops echoes from code. Unlike the style and color handlers, the
            // counter is not raised around Execute here.
            if (this.m_canRaiseSelectionChangedCounter > 0)
            {
                return;
            }

            var viewModel = this.DataContext as CDtNameSealStampViewModel;
            if (viewModel != null && viewModel.FontSizeChangedCommand.CanExecute(sender))
            {
                viewModel.FontSizeChangedCommand.Execute(sender);
            }
        }

        /// <summary>
        /// SelectedColorプロパティの変更
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void colorControl_SelectedColorChangedHandler(object sender, EventArgs e)
        {
            // Skipped while code is updating the controls, e.g. when PrepareTextEdit sets
            // SelectedColor.
            if (this.m_canRaiseSelectionChangedCounter > 0)
            {
                return;
            }

            var viewModel = this.DataContext as CDtNameSealStampViewModel;
            if (viewModel != null && viewModel.BaseColorChangedCommand.CanExecute(sender))
            {
                try
                {
                    // The counter is raised around Execute, so controls refreshed by the view
                    // model in response do not fire further commands.
                    this.m_canRaiseSelectionChangedCounter++;
                    viewModel.BaseColorChangedCommand.Execute(sender);
                }
                finally
                {
                    this.m_canRaiseSelectionChangedCounter--;
                }
            }
        }

        /// <summary>
        /// 行間の「値」にフォーマット外の入力値が入り、フォーカスが移った時。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LineSpacingBox_TextParseError(object sender, CDtTextParseErrorEventArgs e)
        {
            // The message is shown and the error marked handled only when warnings are on.
            // Otherwise the event stays unhandled.
            if (ShowWarningMessage)
            {
                CDtShowMessageBox.ShowMessageBoxWithOwner(Window.GetWindow(this), "MG_ANO_0147", "WANO81047");
                e.Handled = true;
            }
        }

        /// <summary>
        /// 数値テキストボックスのフォーカス喪失時のイベントハンドラ
        /// </summary>
        /// <param name="i_sender">イベントが発生したオブジェクト</param>
        /// <param name="io_e">キーボードフォーカスが変更したイベントの情報</param>
        private void spinBoxLostFocusEventHandler(object i_sender, KeyboardFocusChangedEventArgs io_e)
        {
            // Both log calls sit in try/finally, so the end entry is written even if validation
            // throws.
            try
            {
                //Function Starts
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(spinBoxLostFocusEventHandler)), "Argument1 = {0} : Argument2 = {1}", i_sender, io_e);

                // Marking PreviewLostKeyboardFocus as handled cancels the focus change, so the
                // user stays in the invalid box.
                if (!validateSpinBoxLimitValue(i_sender))
                {
                    //フォーカスの移動を取り消す
                    io_e.Handled = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(spinBoxLostFocusEventHandler)));
            }
        }

        /// <summary>
        /// 数値テキストボックスの入力、数値チェック
        /// </summary>
        /// <param name="i_sender">イベントが発生したオブジェクト</param>
        /// <returns>
        /// true:入力された値が有効な値
        /// false:入力された値が有効な値でない
        /// </returns>
        private bool validateSpinBoxLimitValue(object i_sender)
        {
            // When warnings are on, the result starts false. A sender that is not a
            // CDtDecimalNumericUpDownBox is therefore reported invalid.
            bool l_return = !ShowWarningMessage;
            try
            {
                //Function Starts
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(validateSpinBoxLimitValue)));
                // When warnings are off, no box is checked and the result stays true.
                if (ShowWarningMessage)
                {
                    CDtDecimalNumericUpDownBox paddingSpinBox = i_sender as CDtDecimalNumericUpDownBox;
                    if (paddingSpinBox != null)
                    {
                        // On failure the warning is shown, then the text is rounded, focused and
                        // fully selected for correction. The early return still logs through the
                        // finally.
                        l_return = paddingSpinBox.ValidateText();
                        if (!l_return)
                        {
                            CDtShowMessageBox.ShowMessageBoxWithOwner(Window.GetWindow(this), "MG_ANO_0146", "WANO81046");
                            paddingSpinBox.RoundText();
                            paddingSpinBox.Focus();
                            paddingSpinBox.SelectAll();
                            return l_return;
                        }
                        // A valid entry has its text rewritten from the parsed value, so the
                        // display matches the box's formatting.
                        paddingSpinBox.SetTextByValue();
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(nameof(validateSpinBoxLimitValue)), "Return = {0}", l_return);
            }
            return l_return;
        }

        /// <summary>
        /// 透明度の「値」にフォーマット外の入力値が入り、フォーカスが移った時。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TransparencyBox_TextParseError(object sender, CDtTextParseErrorEventArgs e)
        {
            // Unlike the line-spacing handler, this message is shown whatever ShowWarningMessage
            // is.
            CDtShowMessageBox.ShowMessageBoxWithOwner(Window.GetWindow(this), "MG_ANO_0095", "WANO81036");
            e.Handled = true;
        }

        /// <summary>
        /// Sets the same controls as the "FontSettings" branch of viewModelPropertyChanged. It
        /// raises no counter itself; PrepareTextEdit calls it with the counter already raised.
        /// </summary>
        private void updateSelectedFontSettings(CDtStampBlockViewModel i_blockVM)
        {
            this.updateSelectedFontName(i_blockVM);

            this.FontStyleButtons.BoldButton.IsEnabled = i_blockVM.CanSettingBold;
            this.FontStyleButtons.BoldButton.IsChecked = i_blockVM.IsBold;

            this.FontStyleButtons.ItalicButton.IsEnabled = i_blockVM.CanSettingItalic;
            this.FontStyleButtons.ItalicButton.IsChecked = i_blockVM.IsItalic;

            this.FontStyleButtons.UnderLineButton.IsChecked = i_blockVM.IsUnderline;
            this.FontStyleButtons.StrikeLineButton.IsChecked = i_blockVM.IsStrikethrough;
        }

        /// <summary>
        /// A null or empty font name gives an empty selection name. Otherwise every "@" is removed
        /// before the combo box is set.
        /// </summary>
        private void updateSelectedFontName(CDtStampBlockViewModel i_blockVM)
        {
            string currentFontName = string.Empty;
            if (!string.IsNullOrEmpty(i_blockVM.FontName))
            {
                currentFontName = i_blockVM.FontName.Replace("@", "");
            }
            this.FontFamilyComboBox.SelectedFontName = currentFontName;
        }
        #endregion //Private Methods
    }
}
