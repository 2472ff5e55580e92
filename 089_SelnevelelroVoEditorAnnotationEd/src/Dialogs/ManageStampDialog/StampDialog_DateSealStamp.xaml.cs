/*
 * Code-behind for a WPF control that edits the settings of a date seal stamp, working against a
 * CDtDateSealStampViewModel that must already be the DataContext. Changes the user makes in the
 * font, size, style and color controls are forwarded to the view model's commands. Property
 * changes raised by the view model are copied back into those controls. The counter
 * m_canRaiseSelectionChangedCounter is raised while the control writes to its own children, so the
 * change handlers that check it return early and those writes are not sent back as commands. Spin
 * box values are checked when a box loses focus and again through ValidateSpinBoxValue.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.CommonUI.Controls;
using PDFModelCommon = Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.Editor.Controls;
using Selnevel.elroVo.Editor.Annotation.Editor.Manager;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel;
using Selnevel.elroVo.Editor.Annotation.FileControl;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Controls.Common;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Dialogs.ManageStampDialog
{
    /// <summary>
    /// 「StampDialog_DateSealStamp.xaml」の相互作用ロジック
    /// </summary>
    public sealed partial class CDtStampDialog_DateSealStamp : UserControl
    {
        #region メンバ変数

        /// <summary>選択変更イベントの抑止カウンタ。</summary>
        private int m_canRaiseSelectionChangedCounter;

        /// <summary>スピンボックスのエラーメッセージ表示可否。</summary>
        private bool _showWarningMessage = true;

        #endregion

        #region プロパティ

        /// <summary>スピンボックスのエラーメッセージ表示可否。</summary>
        public bool ShowWarningMessage
        {
            // When this is false, validateSpinBoxLimitValue returns true without checking or
            // correcting any box, so neither the focus handlers nor ValidateSpinBoxValue can block
            // input.
            get
            {
                return this._showWarningMessage;
            }
            set
            {
                this._showWarningMessage = value;
            }
        }

        #endregion

        #region コンストラクタ

        /// <summary>コンストラクタ。</summary>
        public CDtStampDialog_DateSealStamp()
        {
            // InitializeComponent creates the named child controls, so it must run before any of
            // the assignments below touch them.
            this.InitializeComponent();

            // フォントサイズ・色のリソースを割り当て
            this.FontSizeControl.FontItems = this.FindResource("EditStampFontSize") as ComboBox;
            // ColorItems receives the resource as a ComboBox, or null if the resource is some
            // other type, while ColorButtonName takes the resource's ToString text.
            this.ColorControl.ColorItems = this.FindResource("EditStampColorCombo") as ComboBox;
            this.ColorControl.ColorButtonName = this.FindResource("EditStampColorButton").ToString();

            // ラベルとコンボボックスを直接リンクさせる。
            this.FontLabel.Target = this.FontFamilyComboBox.FontFamilyComboBox;
            // Each label targets the inner combo box rather than the wrapping control, so the
            // label's access key moves focus straight into the combo box.
            this.ColorLabel.Target = this.ColorControl.ColorComboBox;

            // This turns on warnings inside the font size control itself and is separate from this
            // control's own ShowWarningMessage.
            this.FontSizeControl.ShowWarningMessage = true;
            this.TransparencyBox.IsSuppressingFixValueOnLostFocus = false;

            // メンバのイベントをロジックに登録する
            this.FontStyleButtons.FontWeightChangedHandler += this.fontStyleButtons_FontStyleChangedHandler;
            // All four style events share one handler, which passes the raising sender on as the
            // command parameter.
            this.FontStyleButtons.FontStyleChangedHandler += this.fontStyleButtons_FontStyleChangedHandler;
            this.FontStyleButtons.UnderLineChangedHandler += this.fontStyleButtons_FontStyleChangedHandler;
            this.FontStyleButtons.StrikeLineChangedHandler += this.fontStyleButtons_FontStyleChangedHandler;
            this.FontFamilyComboBox.FontFamilyChangedHandler += this.fontFamilyComboBox_StampFontFamiliyChangedHandler;
            this.FontSizeControl.FontSizeChangedHandler += this.fontSizeComboBox_FontSizeChangedHandler;
            this.ColorControl.SelectedColorChangedHandler += this.colorControl_SelectedColorChangedHandler;

            // WebDRには下線、取消線は利用しないため、非表示にしておく。
            this.FontStyleButtons.UnderLineButton.Visibility = Visibility.Collapsed;
            // The underline and strikeline buttons are only collapsed, so later code still sets
            // their IsChecked and Style.
            this.FontStyleButtons.StrikeLineButton.Visibility = Visibility.Collapsed;

            // フォーカス喪失時の入力値確認
            this.StampSizeHorizontalSpin.PreviewLostKeyboardFocus += this.stampSizeSpinBoxLostFocusEventHandler;
            this.StampSizeVerticalSpin.PreviewLostKeyboardFocus += this.stampSizeSpinBoxLostFocusEventHandler;
            this.StampSizeDiameterSpin.PreviewLostKeyboardFocus += this.stampSizeSpinBoxLostFocusEventHandler;
            this.PaddingLeftRightBox.PreviewLostKeyboardFocus += this.spinBoxLostFocusEventHandler;
            this.PaddingTopBottomBox.PreviewLostKeyboardFocus += this.spinBoxLostFocusEventHandler;
            this.PaddingTopBottomLeftRightBox.PreviewLostKeyboardFocus += this.spinBoxLostFocusEventHandler;
        }

        #endregion

        #region メソッド

        /// <summary>CDtDecimalNumericUpDownBoxのIncrementとDecimalPlaceを設定する</summary>
        [CLSCompliant(false)]
        public void SetSpinBoxIncrementDecimalPlace(double i_increment, uint i_decimalPlace)
        {
            // The same step and number of decimal places are applied to all six size and padding
            // boxes; TransparencyBox is not changed here.
            this.StampSizeHorizontalSpin.Increment = i_increment;
            this.StampSizeHorizontalSpin.DecimalPlace = i_decimalPlace;
            this.StampSizeVerticalSpin.Increment = i_increment;
            this.StampSizeVerticalSpin.DecimalPlace = i_decimalPlace;
            this.StampSizeDiameterSpin.Increment = i_increment;
            this.StampSizeDiameterSpin.DecimalPlace = i_decimalPlace;
            this.PaddingLeftRightBox.Increment = i_increment;
            this.PaddingLeftRightBox.DecimalPlace = i_decimalPlace;
            this.PaddingTopBottomBox.Increment = i_increment;
            this.PaddingTopBottomBox.DecimalPlace = i_decimalPlace;
            this.PaddingTopBottomLeftRightBox.Increment = i_increment;
            this.PaddingTopBottomLeftRightBox.DecimalPlace = i_decimalPlace;
        }

        /// <summary>日付印設定のダイアログの初期化処理。</summary>
        [CLSCompliant(false)]
        public void PrepareTextEdit(CDtTextStampAnnotationSettings i_settings, CDtDateFormatManager i_dateFormatManager, DtStampEditMode i_editMode)
        {
            // Each null argument is logged before it is thrown, so the failure appears in the log
            // even if the caller catches the exception.
            if (i_settings == null)
            {
                var exc = new ArgumentNullException("i_settings");
                CDtDefines.LOGGER.LogError("{0}", exc.Message);
                throw exc;
            }
            if (i_dateFormatManager == null)
            {
                var exc = new ArgumentNullException("i_dateFormatManager");
                CDtDefines.LOGGER.LogError("{0}", exc.Message);
                throw exc;
            }

            // A DataContext that is missing, or is another type, is rejected here before any
            // control is changed.
            CDtDateSealStampViewModel vm =
                this.DataContext as CDtDateSealStampViewModel;
            if (vm == null)
            {
                var exc = new InvalidOperationException("DateSealStampVieModelを設定してください");
                CDtDefines.LOGGER.LogError("{0}", exc.Message);
                throw exc;
            }

            try
            {
                // The counter is raised so that the combo and color selections set during
                // population do not come back as view model commands.
                this.m_canRaiseSelectionChangedCounter++;

                // The handler is attached before vm.PrepareTextEdit runs, so property changes
                // raised during that call are already mirrored into the controls.
                vm.PropertyChanged += this.viewModelPropertyChanged;
                //ダイアログを開くときに、現在の設定を反映させる。
                vm.PrepareTextEdit(i_settings, i_dateFormatManager, i_editMode);

                // The date defaults to the current time and is replaced by the stored date when
                // the settings carry one. The cast to CDtStampAnnotationSettings is what gives
                // access to DateData.
                var date = DateTime.Now;

                if (((CDtStampAnnotationSettings)i_settings).DateData.DateTime.HasValue)
                {
                    date = ((CDtStampAnnotationSettings)i_settings).DateData.DateTime.Value;
                }

                // The view model receives both the chosen date and the middle combo box.
                vm.InitializeDateList(date, this.StampMiddleComboBox);

                // The merged block view model is the single source for the color, font name,
                // styles and size shown next.
                var blockVM = vm.GetMergedBlockViewModel();
                this.updateSelectedColor(vm, blockVM);
                this.updateSelectedFontSettings(blockVM);
                this.FontSizeControl.StampFontSize = blockVM.FontSize;

                var isSetBorderStatus = false;
                // Each border item's Tag is compared with the view model's box type. For example,
                // if the Tag of item 2 equals vm.StampBoxType, the loop sets SelectedIndex to 2
                // and stops.
                for (int i = 0; i < this.BorderComboBox.Items.Count; i++)
                {
                    var item = this.BorderComboBox.Items[i] as ComboBoxItem;
                    if (vm.StampBoxType.Equals((PDFModelCommon.StampBoxTypes)item.Tag))
                    {
                        this.BorderComboBox.SelectedIndex = i;
                        isSetBorderStatus = true;
                        break;
                    }
                }

                // When no Tag matches, the selection is cleared rather than left on whatever item
                // Initialize chose.
                if (!isSetBorderStatus)
                {
                    this.BorderComboBox.SelectedIndex = -1;
                }
            }
            finally
            {
                // The counter is decremented in finally, so an exception during population cannot
                // leave every change handler permanently muted.
                this.m_canRaiseSelectionChangedCounter--;
            }
        }

        /// <summary>ダイアログの初期化処理。</summary>
        public void Initialize()
        {
            // Initialize sets defaults only: horizontal font families, an empty middle combo box,
            // the resource font size, a round border, no color and zero transparency.
            this.FontFamilyComboBox.SetFontFamilies(PDFModelCommon.DtFontDirections.Horizontal);
            this.StampMiddleComboBox.Items.Clear();

            this.FontSizeControl.StampFontSize = (double)FindResource("DefaultFontSize");
            // SelectedIndex takes the integer value of Round, so this selects the round item only
            // when the combo's items follow the enum's order.
            this.BorderComboBox.SelectedIndex = (int)PDFModelCommon.StampBoxTypes.Round;
            
            // An index of -1 leaves no color selected.
            this.ColorControl.ColorComboBox.SelectedIndex = -1;  // 色の選択

            this.TransparencyBox.Value = 0;  // 透過率

            // One shared style from the resources is applied to all four style toggle buttons,
            // including the two that are collapsed.
            var style = FindResource("ToggleButtonStyle_SystemDialogBugFix") as Style;
            this.FontStyleButtons.BoldButton.Style = style;
            this.FontStyleButtons.ItalicButton.Style = style;
            this.FontStyleButtons.StrikeLineButton.Style = style;
            this.FontStyleButtons.UnderLineButton.Style = style;
        }

        /// <summary>スピンボックスの値を制限の確認をする。</summary>
        internal bool ValidateSpinBoxValue()
        {
            // result starts as false and keeps the value of the last box checked. If no box
            // qualifies, for example a round stamp whose two boxes have no applied template, the
            // method returns false.
            bool result = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                bool isContinue = true;
                // The DataContext is assumed to be a CDtDateSealStampViewModel here, because
                // StampBoxType is read from it without a null check.
                var dataContext = this.DataContext as CDtDateSealStampViewModel;
                // A round stamp is checked only on its diameter and its single padding box. Every
                // other shape is checked on its vertical and horizontal size, and on the two
                // padding boxes unless the type is None.
                if (dataContext.StampBoxType == PDFModelCommon.StampBoxTypes.Round)
                {
                    // isContinue stops the sequence at the first failing box, so at most one
                    // message is shown per call. Boxes whose template is not yet applied are
                    // skipped.
                    if (isContinue && StampSizeDiameterSpin.IsAppliedTemplate)
                    {
                        result = this.validateSpinBoxLimitValue(StampSizeDiameterSpin, "MG_ANO_0148", "WANO81048");
                        isContinue = result;
                    }

                    if (isContinue && PaddingTopBottomLeftRightBox.IsAppliedTemplate)
                    {
                        result = this.validateSpinBoxLimitValue(PaddingTopBottomLeftRightBox, "MG_ANO_0146", "WANO81046");
                        isContinue = result;
                    }
                }
                else
                {
                    if (isContinue && StampSizeVerticalSpin.IsAppliedTemplate)
                    {
                        result = this.validateSpinBoxLimitValue(StampSizeVerticalSpin, "MG_ANO_0148", "WANO81048");
                        isContinue = result;
                    }

                    if (isContinue && StampSizeHorizontalSpin.IsAppliedTemplate)
                    {
                        result = this.validateSpinBoxLimitValue(StampSizeHorizontalSpin, "MG_ANO_0148", "WANO81048");
                        isContinue = result;
                    }

                    if (dataContext.StampBoxType != PDFModelCommon.StampBoxTypes.None)
                    {
                        if (isContinue && PaddingTopBottomBox.IsAppliedTemplate)
                        {
                            result = this.validateSpinBoxLimitValue(PaddingTopBottomBox, "MG_ANO_0146", "WANO81046");
                            isContinue = result;
                        }

                        if (isContinue && PaddingLeftRightBox.IsAppliedTemplate)
                        {
                            result = this.validateSpinBoxLimitValue(PaddingLeftRightBox, "MG_ANO_0146", "WANO81046");
                            isContinue = result;
                        }
                    }
                }
            }
            finally
            {
                // The log entry is written in finally, so the returned value is recorded even if a
                // check throws.
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Return = {0}", new Object[] { result });
            }

            return result;
        }

        /// <summary>
        ///ビューモデルのプロパティが変わった時に呼ばれるイベントハンドラ
        /// </summary>
        /// <param name="i_sender">送信元</param>
        /// <param name="i_args">引数</param>
        private void viewModelPropertyChanged(object i_sender, System.ComponentModel.PropertyChangedEventArgs i_args)
        {
            // Events from any sender other than the view model are ignored.
            var viewModel = i_sender as CDtDateSealStampViewModel;
            if (viewModel is null)
            {
                return;
            }
            CDtStampBlockViewModel blockViewModel = null;
            string defaultFontFamilyName = string.Empty;
            switch (i_args.PropertyName)
            {
                // Font name and style buttons are refreshed with the counter raised. Setting
                // SelectedFontName therefore cannot loop back into FontFamilyChangedCommand.
                case "FontSettings":
                    try
                    {
                        this.m_canRaiseSelectionChangedCounter++;
                        blockViewModel = viewModel.GetMergedBlockViewModel();
                        this.updateSelectedFontSettings(blockViewModel);
                    }
                    finally
                    {
                        this.m_canRaiseSelectionChangedCounter--;
                    }
                    break;
                case "StampDirection":
                    // A vertical stamp direction switches the family list to vertical fonts; any
                    // other direction uses horizontal ones.
                    var fontDirection = PDFModelCommon.DtFontDirections.Horizontal;
                    if (viewModel.StampDirection == DtTextOrientation.Vertical)
                    {
                        fontDirection = PDFModelCommon.DtFontDirections.Vertical;
                    }
                    this.FontFamilyComboBox.SetFontFamilies(fontDirection);

                    blockViewModel = viewModel.GetMergedBlockViewModel();
                    if (!string.IsNullOrEmpty(blockViewModel.FontName))
                    {
                        // Every '@' is removed before matching, so "@Name" is selected as "Name".
                        // An empty or null name leaves the selection empty.
                        defaultFontFamilyName = blockViewModel.FontName.Replace("@", "");
                    }
                    this.FontFamilyComboBox.SelectedFontName = defaultFontFamilyName;
                    break;
                case "FontSize":
                    try
                    {
                        this.m_canRaiseSelectionChangedCounter++;
                        blockViewModel = viewModel.GetMergedBlockViewModel();
                        // Pushing the size with the counter raised keeps
                        // fontSizeComboBox_FontSizeChangedHandler from sending the same size back.
                        this.FontSizeControl.StampFontSize = blockViewModel.FontSize;
                    }
                    finally
                    {
                        this.m_canRaiseSelectionChangedCounter--;
                    }
                    break;
                case "FontStyles":
                    blockViewModel = viewModel.GetMergedBlockViewModel();
                    // The four check states are copied from the merged block, including the
                    // collapsed underline and strikeline buttons.
                    this.FontStyleButtons.BoldButton.IsChecked = blockViewModel.IsBold;
                    this.FontStyleButtons.ItalicButton.IsChecked = blockViewModel.IsItalic;
                    this.FontStyleButtons.UnderLineButton.IsChecked = blockViewModel.IsUnderline;
                    this.FontStyleButtons.StrikeLineButton.IsChecked = blockViewModel.IsStrikethrough;
                    break;
                // A change to the base color, the text color or the box type can each change which
                // color should appear selected, so all three recompute it.
                case "BaseColor":
                case "Foreground":
                case "StampBoxType":
                    try
                    {
                        this.m_canRaiseSelectionChangedCounter++;
                        this.updateSelectedColor(viewModel, viewModel.GetMergedBlockViewModel());
                    }
                    finally
                    {
                        this.m_canRaiseSelectionChangedCounter--;
                    }
                    break;
            }
        }
        #endregion


        #region フォント・色設定コントロールイベント

        /// <summary>
        /// 文字スタイルボタンのイベントハンドラ
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">引数</param>
        private void fontStyleButtons_FontStyleChangedHandler(object sender, EventArgs e)
        {
            // The sender is handed to both CanExecute and Execute. This handler does not consult
            // the counter.
            var vm = this.DataContext as CDtDateSealStampViewModel;
            if (vm != null && vm.FontStyleChangedCommand.CanExecute(sender))
            {
                vm.FontStyleChangedCommand.Execute(sender);
            }
        }

        /// <summary>
        /// フォント名の変更を扱うイベントハンドラ
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">引数</param>
        private void fontFamilyComboBox_StampFontFamiliyChangedHandler(object sender, EventArgs e)
        {
            // A null StampFontFamily is ignored. A change that occurs while the counter is raised
            // came from this control's own updates, so it is dropped.
            if (this.FontFamilyComboBox.StampFontFamily != null)
            {
                if (this.m_canRaiseSelectionChangedCounter > 0)
                {
                    return;
                }
                // CanExecute is given the combo box, but Execute is given the font settings read
                // from it.
                var blockingFont = this.FontFamilyComboBox.GetFontSettings();
                var vm = this.DataContext as CDtDateSealStampViewModel;
                if (vm != null && vm.FontFamilyChangedCommand.CanExecute(this.FontFamilyComboBox))
                {
                    try
                    {
                        // The counter is raised during Execute so that view model updates caused
                        // by the command do not re-enter this handler through the combo box.
                        this.m_canRaiseSelectionChangedCounter++;
                        vm.FontFamilyChangedCommand.Execute(blockingFont);
                    }
                    finally
                    {
                        this.m_canRaiseSelectionChangedCounter--;
                    }
                }
            }
        }

        /// <summary>
        /// フォントサイズを扱うイベントハンドラ
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">引数</param>
        private void fontSizeComboBox_FontSizeChangedHandler(object sender, EventArgs e)
        {
            // Size changes made while the counter is raised are dropped; this handler does not
            // raise the counter itself.
            if (this.m_canRaiseSelectionChangedCounter > 0)
            {
                return;
            }

            var vm = this.DataContext as CDtDateSealStampViewModel;
            if (vm != null && vm.FontSizeChangedCommand.CanExecute(sender))
            {
                vm.FontSizeChangedCommand.Execute(sender);
            }
        }

        /// <summary>
        /// 色の変更を扱うイベントハンドラ
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">引数</param>
        private void colorControl_SelectedColorChangedHandler(object sender, EventArgs e)
        {
            if (this.m_canRaiseSelectionChangedCounter > 0)
            {
                return;
            }
            var vm = this.DataContext as CDtDateSealStampViewModel;
            if (vm != null && vm.BaseColorChangedCommand.CanExecute(sender))
            {
                try
                {
                    // The counter is raised while the command runs, so a resulting BaseColor or
                    // Foreground notification can reselect the color without re-running this
                    // handler.
                    this.m_canRaiseSelectionChangedCounter++;
                    vm.BaseColorChangedCommand.Execute(sender);
                }
                finally
                {
                    this.m_canRaiseSelectionChangedCounter--;
                }
            }
        }
        #endregion

        #region スピンボックスイベント

        /// <summary>
        /// スタンプサイズのスピンボックスのフォーカス変更イベント処理。
        /// </summary>
        /// <param name="i_sender">送信元</param>
        /// <param name="io_e">引数</param>
        private void stampSizeSpinBoxLostFocusEventHandler(Object i_sender, KeyboardFocusChangedEventArgs io_e)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", new Object[] { i_sender, io_e });
                // Senders that are not decimal boxes pass through without any check, and focus is
                // allowed to move.
                if (i_sender is CDtDecimalNumericUpDownBox)
                {
                    if (!this.validateSpinBoxLimitValue(i_sender, "MG_ANO_0148", "WANO81048"))
                    {
                        // Handling the preview event keeps focus in the box that was just clamped
                        // and selected by validateSpinBoxLimitValue.
                        io_e.Handled = true;
                    }

                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }


        /// <summary>
        /// スピンボックスのフォーカス変更イベント処理。
        /// </summary>
        /// <param name="i_sender">送信元</param>
        /// <param name="io_e">引数</param>
        private void spinBoxLostFocusEventHandler(Object i_sender, KeyboardFocusChangedEventArgs io_e)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", new Object[] { i_sender, io_e });
                // There is no type check here. While warnings are shown, validateSpinBoxLimitValue
                // returns false for a sender that is not a CDtDecimalNumericUpDownBox, which would
                // keep focus. Only decimal boxes are registered for this handler.
                if (!this.validateSpinBoxLimitValue(i_sender, "MG_ANO_0146", "WANO81046"))
                {
                    // A failed padding check cancels the focus move, leaving the corrected value
                    // selected for retyping.
                    io_e.Handled = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 入力値の制限を確認するメソッド。
        /// </summary>
        /// <param name="i_sender">送信元</param>
        /// <param name="i_messageID">制限値を超えた時に表示するメッセージ。</param>
        /// <param name="i_errorID">エラーコード</param> 
        /// <returns>入力値が制限内の場合はTrue。</returns>
        private bool validateSpinBoxLimitValue(Object i_sender, String i_messageID, String i_errorID)
        {
            // Starting from !ShowWarningMessage makes the result true when warnings are off. When
            // warnings are on, a sender that is not a decimal box leaves it false.
            bool result = !this.ShowWarningMessage;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // With warnings off, no box is checked or corrected and true is returned.
                if (this.ShowWarningMessage)
                {
                    CDtDecimalNumericUpDownBox spin = i_sender as CDtDecimalNumericUpDownBox;

                    if (spin != null)
                    {
                        // On failure, the message box appears first, and then RoundText corrects
                        // the text. Focus and SelectAll place the corrected value ready for
                        // retyping.
                        result = spin.ValidateText();
                        if (!result)
                        {
                            // The owner window is found from this control, so the message box
                            // opens over the dialog that hosts it.
                            CDtShowMessageBox.ShowMessageBoxWithOwner(Window.GetWindow(this), i_messageID, i_errorID);

                            //無効な値の設定した場合制限された値を設定する（self.Textが更新される）
                            spin.RoundText();
                            spin.Focus();
                            spin.SelectAll();
                        }
                        else
                        {
                            //値に合わせてテキストを再設定する
                            spin.SetTextByValue();
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Return = {0}" , new Object[]{ result});
            }
            return result;
        }
        #endregion

        #region スピンボックスの挙動

        /// <summary>パース処理でエラーが起こったとき呼ばれる</summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">パース処理でエラーが起こったときのイベント情報</param>
        private void TransparencyBox_TextParseError(object sender, CDtTextParseErrorEventArgs e)
        {
            // Marking the error as handled means nothing past this handler reacts to the same
            // parse failure.
            CDtShowMessageBox.ShowMessageBoxWithOwner(Window.GetWindow(this), "MG_ANO_0095", "WANO81036");
            e.Handled = true;
        }
        #endregion

        #region プライベートメソッド

        /// <summary>既存スタンプ編集時、フォント設定を画面に反映する</summary>
        private void updateSelectedFontSettings(CDtStampBlockViewModel i_blockVM)
        {
            // Bold and italic buttons are enabled according to the block's capabilities as well as
            // checked. Underline and strikeline only receive a check state.
            this.updateSelectedFontName(i_blockVM);
            this.FontStyleButtons.BoldButton.IsEnabled = i_blockVM.CanSettingBold;
            this.FontStyleButtons.BoldButton.IsChecked = i_blockVM.IsBold;
            this.FontStyleButtons.ItalicButton.IsEnabled = i_blockVM.CanSettingItalic;
            this.FontStyleButtons.ItalicButton.IsChecked = i_blockVM.IsItalic;
            this.FontStyleButtons.UnderLineButton.IsChecked = i_blockVM.IsUnderline;
            this.FontStyleButtons.StrikeLineButton.IsChecked = i_blockVM.IsStrikethrough;
        }

        /// <summary>既存スタンプ編集時、フォント名を画面に反映する</summary>
        private void updateSelectedFontName(CDtStampBlockViewModel i_blockVM)
        {
            var defaultFontFamilyName = string.Empty;
            if (!string.IsNullOrEmpty(i_blockVM.FontName))
            {
                // The '@' removal matches the StampDirection case, so both paths select the same
                // combo entry for a given font name.
                defaultFontFamilyName = i_blockVM.FontName.Replace("@", "");
            }
            this.FontFamilyComboBox.SelectedFontName = defaultFontFamilyName;
        }

        /// <summary>既存スタンプ編集時、色設定を画面に反映する</summary>
        private void updateSelectedColor(CDtDateSealStampViewModel i_viewModel, CDtStampBlockViewModel i_blockVM)
        {
            // Either brush is null when its value is not a SolidColorBrush. A null foreground then
            // rules out both the None case and the equality case.
            var brush = i_blockVM.Foreground as SolidColorBrush;
            var basebrush = i_viewModel.BaseColor as SolidColorBrush;
            SolidColorBrush selectedColor = null;

            // When the upper, date and lower parts are all explicitly off (not null) and a box is
            // drawn, the base color alone is shown. A null flag skips this case.
            if(i_viewModel.UseUpper.HasValue && !i_viewModel.UseUpper.Value &&
                i_viewModel.UseDate.HasValue && !i_viewModel.UseDate.Value &&
                i_viewModel.UseLower.HasValue && !i_viewModel.UseLower.Value &&
                !(i_viewModel.StampBoxType == PDFModelCommon.StampBoxTypes.None))
            {
                selectedColor = new SolidColorBrush(basebrush.Color);
            }
            else if(i_viewModel.StampBoxType == PDFModelCommon.StampBoxTypes.None)
            {
                if (brush != null)
                {
                    selectedColor = new SolidColorBrush(brush.Color);
                }
            }
            else if (brush != null && basebrush != null && Color.Equals(basebrush.Color, brush.Color))
            {
                selectedColor = new SolidColorBrush(basebrush.Color);
            }

            // A new brush is built from the Color rather than passing on the view model's brush.
            // With no usable color, the combo is cleared to index -1.
            if (selectedColor != null)
            {
                this.ColorControl.SelectedColor = selectedColor;
            }
            else
            {
                this.ColorControl.ColorComboBox.SelectedIndex = -1;
            }
        }

        #endregion
    }
}
