/*
 * Code-behind for a text stamp editing panel that connects WPF controls (font, size, style, color,
 * line direction, border, stamp size, padding, transparency) to a CDtTextStampViewModel taken from
 * DataContext. PrepareTextEdit must run after DataContext holds that view model. It loads the
 * settings into the view model, subscribes to PropertyChanged and copies the merged values into
 * the controls. From then on, control events become view model commands, and view model property
 * changes flow back through viewModelPropertyChanged into the controls. A shared counter
 * suppresses control events fired during programmatic updates, so they are not sent back as
 * commands. Size and padding spin boxes are checked on focus loss and by ValidateSpinBoxValue,
 * which show a message on bad input.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Selnevel.elroVo.Editor.Annotation.Editor.Controls;
using Selnevel.elroVo.Editor.Annotation.Editor.Manager;
using Selnevel.elroVo.Editor.Annotation.FileControl;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;
using Selnevel.elroVo.Editor.Annotation.FileControl.Common;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Controls.Common;
using Selnevel.elroVo.CommonUI.Controls.Common;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Wrapper.CPDFL.Common;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Dialogs.ManageStampDialog
{
    /// <summary>
    /// CDtStampDialog_TextStamp.xaml の相互作用ロジック
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
    public sealed partial class CDtStampDialog_TextStamp : UserControl
    {
        #region メンバー変数

        /// <summary>
        /// Re-entrancy guard shared by every handler. Any code that sets control values, or runs a
        /// view model command, raises the counter in a try and lowers it in the finally. While it
        /// is above zero, the control change handlers return at once. Using a counter rather than a
        /// bool keeps the guard held correctly when these updates nest, for example a command whose
        /// PropertyChanged callback raises the counter again before the outer finally runs.
        /// </summary>
        private int m_canRaiseSelectionChangedCounter;

        #endregion

        #region プロパティ

        /// <summary>
        /// 数値入力ボックスが数値不正の場合にメッセージボックスを表示するかどうか
        /// </summary>
        public bool ShowWarningMessage
        {
            get
            {
                // Read by validateSpinBoxLimitValue. When this is false, that method returns true
                // without looking at the box, so no value is rejected and no message is shown.
                return this._showWarningMessage;
            }
            set
            {
                this._showWarningMessage = value;
            }
        }
        private bool _showWarningMessage = true;

        #endregion

        #region コンストラクタ

        public CDtStampDialog_TextStamp()
        {
            InitializeComponent();

            // The font size list, color list and color button name come from resources defined by
            // this control, so the shared sub-controls show the stamp-specific choices.
            FontSizeControl.FontItems = FindResource("EditStampFontSize") as ComboBox;
            ColorControl.ColorItems = FindResource("EditStampColorCombo") as ComboBox;
            ColorControl.ColorButtonName = FindResource("EditStampColorButton").ToString();

            // ラベルとコンボボックスの紐付け
            FontLabel.Target = this.FontFamilyComboBox.FontFamilyComboBox;
            // Pointing each label's Target at the inner combo box makes the label's access key
            // move focus to that combo box rather than to the wrapper control.
            ColorLabel.Target = this.ColorControl.ColorComboBox;

            // 警告ダイアログの表示に関連
            FontSizeControl.ShowWarningMessage = true;
            // Keeps the transparency box correcting its value on focus loss; its parse errors are
            // reported by TransparencyBox_TextParseError.
            TransparencyBox.IsSuppressingFixValueOnLostFocus = false;

            // イベントハンドラ登録
            FontStyleButtons.FontWeightChangedHandler += fontStyleButtons_FontStyleChangedHandler;
            // Bold, italic, underline and strikethrough all go to one handler. The view model
            // command receives the sender and works out which style changed.
            FontStyleButtons.FontStyleChangedHandler += fontStyleButtons_FontStyleChangedHandler;
            FontStyleButtons.UnderLineChangedHandler += fontStyleButtons_FontStyleChangedHandler;
            FontStyleButtons.StrikeLineChangedHandler += fontStyleButtons_FontStyleChangedHandler;
            FontFamilyComboBox.FontFamilyChangedHandler += fontFamilyComboBox_StampFontFamiliyChangedHandler;
            FontSizeControl.FontSizeChangedHandler += fontSizeComboBox_FontSizeChangedHandler;
            ColorControl.SelectedColorChangedHandler += colorControl_SelectedColorChangedHandler;

            // PreviewLostKeyboardFocus is used instead of LostKeyboardFocus because marking the
            // preview event handled cancels the focus change in WPF. Invalid input therefore keeps
            // the caret in the box. The three size boxes share one handler and one message; the
            // three padding boxes share another.
            StampSizeHorizontalSpin.PreviewLostKeyboardFocus += stampSizeSpinBoxLostFocusEventHandler;
            StampSizeVerticalSpin.PreviewLostKeyboardFocus += stampSizeSpinBoxLostFocusEventHandler;
            StampSizeDiameterSpin.PreviewLostKeyboardFocus += stampSizeSpinBoxLostFocusEventHandler;
            PaddingLeftRightBox.PreviewLostKeyboardFocus += spinBoxLostFocusEventHandler;
            PaddingTopBottomBox.PreviewLostKeyboardFocus += spinBoxLostFocusEventHandler;
            PaddingTopBottomLeftRightBox.PreviewLostKeyboardFocus += spinBoxLostFocusEventHandler;
        }
        
        #endregion

        #region 公開メソッド

        /// <summary>
        /// 入力ボックスの入力ルールを更新する
        /// </summary>
        /// <param name="i_increment">増減値</param>
        /// <param name="i_decimalPlace">小数点以下桁数</param>
        [CLSCompliant(false)]
        public void SetSpinBoxIncrementDecimalPlace(double i_increment, uint i_decimalPlace)
        {
            // All six size and padding boxes get the same step and precision. For example, (0.1,
            // 1) makes each arrow press move the value by 0.1 and show one decimal place.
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

        /// <summary>
        /// 編集用パラメーターを設定します。
        /// </summary>
        /// <param name="i_settings">Rubber Stamp詳細設定</param>
        /// <param name="i_dateFormatManager">日付管理クラス</param>
        /// <param name="i_editMode">編集モード</param>
        [CLSCompliant(false)]
        public void PrepareTextEdit(CDtTextStampAnnotationSettings i_settings, CDtDateFormatManager i_dateFormatManager, DtStampEditMode i_editMode)
        {
            // Each argument check logs the exception message before throwing, so the failure is
            // recorded even if a caller swallows the exception.
            if (i_settings == null)
            {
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

            // The view model is not created here. The host must assign DataContext before calling,
            // otherwise an InvalidOperationException is logged and thrown.
            CDtTextStampViewModel vm = DataContext as CDtTextStampViewModel;
            if (vm == null)
            {
                InvalidOperationException ex = new InvalidOperationException("TextStampVieModelを設定してください");
                CDtDefines.LOGGER.LogError("{0}", ex.Message);
                throw ex;
            }

            try
            {
                // Raised for the whole preparation, because setting combo boxes and buttons below
                // fires their change events. Without the guard, those events would run commands
                // that write the old control values back into the freshly loaded view model.
                ++this.m_canRaiseSelectionChangedCounter;

                // プロパティ変更のハンドラー登録
                vm.PropertyChanged += viewModelPropertyChanged;

                // The view model is loaded before any control is read from it. Every step below
                // depends on its StampDirection, StampBoxType and merged block values.
                vm.PrepareTextEdit(i_settings, i_dateFormatManager, i_editMode);

                DateTime dtNow = DateTime.Now;
                // An existing stamp keeps its stored date. When no date is stored, the current
                // local time seeds the date list.
                if (i_settings.DateData.DateTime.HasValue)
                {
                    dtNow = i_settings.DateData.DateTime.Value;
                }

                vm.InitializeDateList(dtNow, this.StampMiddleComboBox);

                // The merged block gives one combined font and color view of the stamp's text
                // blocks. It is used for the shared font, style, size and color controls.
                CDtStampBlockViewModel mergedVm = vm.GetMergedBlockViewModel();
                // 設定値反映
                updateSelectedColor(vm, mergedVm);
                updateSelectedFontSettings(mergedVm);
                this.FontSizeControl.StampFontSize = mergedVm.FontSize;

                // Each direction item carries a DtTextOrientation in its Tag. If no Tag matches,
                // the previous selection stays as it was, unlike the border list below.
                for (int index = 0; index < this.DirectionComboBox.Items.Count; index++)
                {
                    ComboBoxItem item = this.DirectionComboBox.Items[index] as ComboBoxItem;
                    if (vm.StampDirection.Equals((DtTextOrientation)item.Tag))
                    {
                        this.DirectionComboBox.SelectedIndex = index;
                        break;
                    }
                }

                // 枠
                bool isFinding = false;
                // Each border item carries a StampBoxTypes value in its Tag; the first match is
                // selected.
                for (int index = 0; index < this.BorderComboBox.Items.Count; index++)
                {
                    ComboBoxItem item = this.BorderComboBox.Items[index] as ComboBoxItem;
                    if (vm.StampBoxType.Equals((StampBoxTypes)item.Tag))
                    {
                        this.BorderComboBox.SelectedIndex = index;
                        isFinding = true;
                        break;
                    }
                }

                // With no matching border item, the selection is cleared instead of leaving a
                // stale choice from an earlier stamp.
                if (!isFinding)
                {
                    this.BorderComboBox.SelectedIndex = -1;
                }
            }
            finally
            {
                // Lowered in finally so an exception thrown during preparation does not leave the
                // counter raised. A raised counter would make every later control event be
                // ignored.
                --this.m_canRaiseSelectionChangedCounter;
            }
        }

        #endregion
        #region 内部メソッド

        /// <summary>
        /// 初期化します。
        /// </summary>
        public void Initialize()
        {
            // 縦書きスタンプが無効な場合は行の方向を非表示にする
            if (!CDtFileControlCommon.IsVerticalStampEnabled())
            {
                // Both the caption and the combo box are hidden, so users cannot choose vertical
                // text when the feature is off.
                this.DirectionName.Visibility = Visibility.Collapsed;
                this.DirectionComboBox.Visibility = Visibility.Collapsed;
            }

            // フォントのリスト取得
            this.FontFamilyComboBox.SetFontFamilies(DtFontDirections.Horizontal);

            // 日付リストをクリアする
            this.StampMiddleComboBox.Items.Clear();

            // FontSizeの初期化
            this.FontSizeControl.StampFontSize = (double)this.FindResource("DefaultFontSize");

            // 行の方向、水平を設定
            this.DirectionComboBox.SelectedIndex = 0;

            // サイズ、指定サイズを設定
            this.StampSizeComboBox.SelectedIndex = 0;

            // 枠線を設定
            this.BorderComboBox.SelectedIndex = 4;

            // 文字色、未選択に設定
            this.ColorControl.ColorComboBox.SelectedIndex = -1;

            // Transparencyのフィールドを0に設定
            this.TransparencyBox.Value = 0;

            // The same style is applied to the four style toggle buttons of FontStyleButtons.
            Style fontStyleSystemDialogBugFixStyle = this.FindResource("ToggleButtonStyle_SystemDialogBugFix") as Style;
            this.FontStyleButtons.BoldButton.Style = fontStyleSystemDialogBugFixStyle;
            this.FontStyleButtons.ItalicButton.Style = fontStyleSystemDialogBugFixStyle;
            this.FontStyleButtons.StrikeLineButton.Style = fontStyleSystemDialogBugFixStyle;
            this.FontStyleButtons.UnderLineButton.Style = fontStyleSystemDialogBugFixStyle;
        }

        /// <summary>
        /// SpinBoxの値を検証する。
        /// </summary>
        /// <returns>すべて設定可能であった場合はtrue、それ以外はfalse</returns>
        internal bool ValidateSpinBoxValue()
        {
            // Starts false and only becomes true when at least one box is checked and passes. If
            // no relevant box has its template applied, the method returns false.
            bool retVal = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("ValidateSpinBoxValue"));

                bool ans = true;
                // The set of boxes checked depends on the border type. Round uses the diameter and
                // the all-sides padding. Other types use vertical and horizontal size, and padding
                // only when there is a border. With None, padding boxes are never checked.
                var vm = DataContext as CDtTextStampViewModel;
                // 枠の種類に応じて入力値の判別を行う
                if (vm.StampBoxType == StampBoxTypes.Round)
                {
                    // 楕円のときの判別対象
                    if (ans && this.StampSizeDiameterSpin.IsAppliedTemplate)
                    {
                        // Boxes whose template is not applied yet are skipped. The checks then
                        // stop at the first failure: once ans is false, later boxes are skipped.
                        // That way only one message is shown and focus lands on the first bad box.
                        retVal = this.validateSpinBoxLimitValue(this.StampSizeDiameterSpin, "MG_ANO_0148", "WANO81048");
                        ans = retVal;
                    }
                    if (ans && this.PaddingTopBottomLeftRightBox.IsAppliedTemplate)
                    {
                        retVal = this.validateSpinBoxLimitValue(this.PaddingTopBottomLeftRightBox, "MG_ANO_0146", "WANO81046");
                        ans = retVal;
                    }
                }
                else
                {
                    // Example for a rectangular border: if the vertical size is invalid, a message
                    // appears, retVal and ans become false, and the horizontal and padding boxes
                    // are not checked.
                    if (ans && this.StampSizeVerticalSpin.IsAppliedTemplate)
                    {
                        retVal = this.validateSpinBoxLimitValue(this.StampSizeVerticalSpin, "MG_ANO_0148", "WANO81048");
                        ans = retVal;
                    }
                    if (ans && this.StampSizeHorizontalSpin.IsAppliedTemplate)
                    {
                        retVal = this.validateSpinBoxLimitValue(this.StampSizeHorizontalSpin, "MG_ANO_0148", "WANO81048");
                        ans = retVal;
                    }
                    if (vm.StampBoxType != StampBoxTypes.None)
                    {
                        if (ans && this.PaddingTopBottomBox.IsAppliedTemplate)
                        {
                            retVal = this.validateSpinBoxLimitValue(this.PaddingTopBottomBox, "MG_ANO_0146", "WANO81046");
                            ans = retVal;
                        }
                        if (ans && this.PaddingLeftRightBox.IsAppliedTemplate)
                        {
                            retVal = this.validateSpinBoxLimitValue(this.PaddingLeftRightBox, "MG_ANO_0146", "WANO81046");
                            ans = retVal;
                        }
                    }
                }
            }
            finally
            {
                // The end log records the final result, whether the method returns normally or
                // with an exception.
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("ValidateSpinBoxValue"), "Return = {0}", retVal);
            }
            return retVal;
        }
        #endregion

        #region 内部メソッド

        #region プロパティイベント
        /// <summary>
        /// プロパティ変更時
        /// </summary>
        /// <param name="i_sender"></param>
        /// <param name="i_args"></param>
        private void viewModelPropertyChanged(object i_sender, System.ComponentModel.PropertyChangedEventArgs i_args)
        {
            // Events from any other sender type are ignored. Each case refreshes only the controls
            // that depend on the changed property.
            CDtTextStampViewModel viewModel = i_sender as CDtTextStampViewModel;
            if (viewModel == null)
            {
                return;
            }

            // フォント用の変数
            CDtStampBlockViewModel mergedVm = null;

            // プロパティ名の判別
            switch (i_args.PropertyName)
            {
                // フォント変更判別
                case "FontSettings":
                    try
                    {
                        // Counter raised so that setting the font name and style buttons does not
                        // fire commands back into the view model.
                        ++this.m_canRaiseSelectionChangedCounter;

                        mergedVm = viewModel.GetMergedBlockViewModel();

                        updateSelectedFontSettings(mergedVm);
                    }
                    finally
                    {
                        --this.m_canRaiseSelectionChangedCounter;
                    }
                    break;
                // サイズ変更判別
                case "FontSize":
                    try
                    {
                        ++this.m_canRaiseSelectionChangedCounter;

                        mergedVm = viewModel.GetMergedBlockViewModel();

                        // Only the size control is updated here. The font name and style buttons
                        // are left as they are.
                        this.FontSizeControl.StampFontSize = mergedVm.FontSize;
                    }
                    finally
                    {
                        --this.m_canRaiseSelectionChangedCounter;
                    }
                    break;
                // フォントスタイル判別
                case "FontStyles":
                    // Unlike the other cases, this one sets the toggle states without raising the
                    // counter.
                    mergedVm = viewModel.GetMergedBlockViewModel();

                    this.FontStyleButtons.BoldButton.IsChecked = mergedVm.IsBold;
                    this.FontStyleButtons.ItalicButton.IsChecked = mergedVm.IsItalic;
                    this.FontStyleButtons.UnderLineButton.IsChecked = mergedVm.IsUnderline;
                    this.FontStyleButtons.StrikeLineButton.IsChecked = mergedVm.IsStrikethrough;
                    break;
                // フォント方向
                case "StampDirection":
                    // Changing direction reloads the font list for horizontal or vertical fonts.
                    // It then reselects the current font name, because the reload replaces the
                    // previous list.
                    updateSelectedDirection(viewModel);
                    this.updateSelectedFontName(viewModel.GetMergedBlockViewModel());
                    break;
                // スタンプサイズのタイプ変更判別
                case "StampSizeType":
                    updateSelectedStampSizeType(viewModel);
                    break;
                // フォント色
                case "Foreground":
                // 底色判別
                case "BaseColor":
                // 枠線スタイル判別
                case "StampBoxType":
                    // Text color, base color and border type all feed the combined color choice,
                    // so any of them triggers a full recalculation in updateSelectedColor.
                    try
                    {
                        ++this.m_canRaiseSelectionChangedCounter;

                        mergedVm = viewModel.GetMergedBlockViewModel();

                        updateSelectedColor(viewModel, mergedVm);
                    }
                    finally
                    {
                        --this.m_canRaiseSelectionChangedCounter;
                    }
                    break;
                // Turning the upper, date or lower line on or off changes which blocks are merged.
                // Font settings, color and size are all refreshed from the new merged block.
                case "UseUpper":
                case "UseDate":
                case "UseLower":
                    try
                    {
                        ++this.m_canRaiseSelectionChangedCounter;

                        mergedVm = viewModel.GetMergedBlockViewModel();
                        // 設定値反映
                        updateSelectedFontSettings(mergedVm);
                        updateSelectedColor(viewModel, mergedVm);
                        this.FontSizeControl.StampFontSize = mergedVm.FontSize;
                    }
                    finally
                    {
                        --this.m_canRaiseSelectionChangedCounter;
                    }
                    break;
            }
        }
        #endregion

        #region Font Style Handler

        /// <summary>
        /// フォントスタイルボタンのハンドラ
        /// </summary>
        /// <param name="sender">イベント発信元</param>
        /// <param name="e">イベント引数</param>
        private void fontStyleButtons_FontStyleChangedHandler(object sender, EventArgs e)
        {
            CDtTextStampViewModel vm = DataContext as CDtTextStampViewModel;

            if (vm != null)
            {
                // Checked only after the view model is found, so that events caused by
                // programmatic updates end here without running the command.
                if (0 < this.m_canRaiseSelectionChangedCounter)
                {
                    return;
                }

                if (vm.FontStyleChangedCommand.CanExecute(sender))
                {
                    try
                    {
                        // Counter raised while the command runs, so control updates caused by its
                        // PropertyChanged callbacks do not fire this or other handlers again.
                        ++this.m_canRaiseSelectionChangedCounter;

                        vm.FontStyleChangedCommand.Execute(sender);
                    }
                    finally
                    {
                        --this.m_canRaiseSelectionChangedCounter;
                    }
                }
            }
        }

        #endregion

        #region Font Family Handler

        /// <summary>
        /// FontFamiliyの変更に反応する
        /// </summary>
        /// <param name="sender">イベント発信元</param>
        /// <param name="e">イベント引数</param>
        private void fontFamilyComboBox_StampFontFamiliyChangedHandler(object sender, EventArgs e)
        {
            // A null family, such as while the list is being rebuilt, is ignored.
            if (this.FontFamilyComboBox.StampFontFamily != null)
            {
                if (0 < this.m_canRaiseSelectionChangedCounter)
                {
                    return;
                }

                var viewModel = DataContext as CDtTextStampViewModel;
                CDtTextPropertySettings textSettings = null;
                // For vertical stamps a new settings object is built with "@" added before the
                // font name. Only bold and italic are copied from the original settings. For
                // example, a selected font "X" becomes "@X" with the same bold and italic flags.
                if (viewModel.StampDirection == DtTextOrientation.Vertical)
                {
                    // 縦書きの場合はフォント名に縦書き用の記号を付ける
                    textSettings = this.FontFamilyComboBox.GetFontSettings();
                    bool bold = textSettings.IsBold;
                    bool italic = textSettings.IsItalic;
                    textSettings = new CDtTextPropertySettings("@" + textSettings.FontName, System.Globalization.CultureInfo.CurrentCulture);
                    textSettings.IsBold = bold;
                    textSettings.IsItalic = italic;
                }
                else
                {
                    textSettings = this.FontFamilyComboBox.GetFontSettings();
                }

                // The command gets the built settings object as its parameter, while CanExecute is
                // asked about the combo box itself.
                var vm = DataContext as CDtTextStampViewModel;
                if (vm != null && vm.FontFamilyChangedCommand.CanExecute(this.FontFamilyComboBox))
                {
                    try
                    {
                        ++this.m_canRaiseSelectionChangedCounter;

                        vm.FontFamilyChangedCommand.Execute(textSettings);
                    }
                    finally
                    {
                        --this.m_canRaiseSelectionChangedCounter;
                    }
                }
            }
        }
        #endregion

        #region Font Size Handler

        /// <summary>
        /// FontSizeの値が変更されたとき
        /// </summary>
        /// <param name="sender">イベント発信元</param>
        /// <param name="e">イベント引数</param>
        private void fontSizeComboBox_FontSizeChangedHandler(object sender, EventArgs e)
        {
            // This handler checks the guard but, unlike the others, does not raise the counter
            // while the command runs.
            if (0 < this.m_canRaiseSelectionChangedCounter)
            {
                return;
            }

            var vm = DataContext as CDtTextStampViewModel;
            if (vm != null && vm.FontSizeChangedCommand.CanExecute(sender))
            {
                vm.FontSizeChangedCommand.Execute(sender);
            }
        }

        #endregion

        #region Color Handler

        /// <summary>
        /// 色選択ハンドラ
        /// </summary>
        /// <param name="sender">発生元</param>
        /// <param name="e">イベント引数</param>
        private void colorControl_SelectedColorChangedHandler(object sender, System.EventArgs e)
        {
            if (0 < this.m_canRaiseSelectionChangedCounter)
            {
                return;
            }

            var vm = DataContext as CDtTextStampViewModel;
            if (vm != null && vm.BaseColorChangedCommand.CanExecute(sender))
            {
                try
                {
                    ++this.m_canRaiseSelectionChangedCounter;

                    // Although it is raised by the text color control, this handler runs the view
                    // model's base color command.
                    vm.BaseColorChangedCommand.Execute(sender);
                }
                finally
                {
                    --this.m_canRaiseSelectionChangedCounter;
                }
            }
        }
        #endregion

        #region LostFocusHandler
        /// <summary>
        /// LostFocusのハンドラ
        /// スタンプサイズの横、縦、直径の値を確認
        /// </summary>
        /// <param name="i_sender">呼出元</param>
        /// <param name="io_e">イベント引数</param>
        private void stampSizeSpinBoxLostFocusEventHandler(object i_sender, KeyboardFocusChangedEventArgs io_e)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("stampSizeSpinBoxLostFocusEventHandler"), "Argument1 = {0} : Argument2 = {1}", i_sender, io_e);

                // Events from anything other than a decimal spin box are ignored here, so focus is
                // never held for them.
                CDtDecimalNumericUpDownBox spinBox = i_sender as CDtDecimalNumericUpDownBox;
                if (spinBox != null)
                {
                    if (!this.validateSpinBoxLimitValue(spinBox, "MG_ANO_0148", "WANO81048"))
                    {
                        // Marking the preview event handled cancels the focus move, so the user
                        // stays in the box that validateSpinBoxLimitValue has just reset and
                        // selected.
                        io_e.Handled = true;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("stampSizeSpinBoxLostFocusEventHandler"));
            }
        }

        /// <summary>
        /// LostFocusのハンドラ
        /// パディングの上下、左右、上下左右の値を確認
        /// </summary>
        /// <param name="i_sender">呼出元</param>
        /// <param name="io_e">イベント引数</param>
        private void spinBoxLostFocusEventHandler(object i_sender, KeyboardFocusChangedEventArgs io_e)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("spinBoxLostFocusEventHandler"), "Argument1 = {0} : Argument2 = {1}", i_sender, io_e);

                // The sender is passed unchecked. With warnings on, a sender that is not a decimal
                // spin box makes validateSpinBoxLimitValue return false, and focus is then held.
                if (!this.validateSpinBoxLimitValue(i_sender, "MG_ANO_0146", "WANO81046"))
                {
                    io_e.Handled = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("spinBoxLostFocusEventHandler"));
            }
        }

        #region ValidateLimitValueheckMethod
        /// <summary>
        /// SpinboxLimitの値をチェックするメソッド
        /// </summary>
        /// <param name="i_sender">検査対象</param>
        /// <param name="i_messageID">メッセージ表示に利用するメッセージID</param>
        /// <param name="i_errorID">エラーの原因となったパラメータ名</param>
        /// <returns>検査結果</returns>
        private bool validateSpinBoxLimitValue(object i_sender, string i_messageID, string i_errorID)
        {
            // The start value carries the whole result when warnings are off (true) or when
            // warnings are on but the sender is not a decimal spin box (false).
            bool retVal = !this.ShowWarningMessage;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("validateSpinBoxLimitValue"));

                if (this.ShowWarningMessage)
                {
                    CDtDecimalNumericUpDownBox spinBox = i_sender as CDtDecimalNumericUpDownBox;
                    if (spinBox != null)
                    {
                        // On bad text, the order matters. The message box is shown with this
                        // control's window as owner, then the text is rounded back to a valid
                        // value, focus is put back and the text is selected so the user can
                        // retype.
                        retVal = spinBox.ValidateText();
                        if (!retVal)
                        {
                            // 文字列が不正であった場合はエラーメッセージを表示して、エラー前の値に戻す
                            // エラーメッセージ
                            CDtShowMessageBox.ShowMessageBoxWithOwner(Window.GetWindow(this), i_messageID, i_errorID, null);

                            spinBox.RoundText();
                            spinBox.Focus();
                            spinBox.SelectAll();
                        }
                        else
                        {
                            // Valid text is rewritten from the parsed value, so the display
                            // matches the stored number and the box's decimal place setting.
                            spinBox.SetTextByValue();
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("validateSpinBoxLimitValue"), "Return = {0}", retVal);
            }

            return retVal;
        }
        #endregion
        #endregion
        #region Transparency
        private void TransparencyBox_TextParseError(object sender, CDtTextParseErrorEventArgs e)
        {
            // Shows the transparency message and marks the event handled, so the box's own error
            // handling for the parse failure does not run.
            CDtShowMessageBox.ShowMessageBoxWithOwner(Window.GetWindow(this), "MG_ANO_0095", "WANO81036", null);
            e.Handled = true;
        }
        #endregion

        #region 状態更新メソッド

        /// <summary>
        /// フォント名、フォントスタイルを更新する
        /// </summary>
        /// <param name="i_blockVM">更新元</param>
        private void updateSelectedFontSettings(CDtStampBlockViewModel i_blockVM)
        {
            // フォント名
            this.updateSelectedFontName(i_blockVM);

            // フォントスタイル(太字，斜体，下線，打消し線)
            this.FontStyleButtons.BoldButton.IsEnabled = i_blockVM.CanSettingBold;
            // Bold and italic can be disabled when the merged block cannot take them. Underline
            // and strikethrough are always left enabled; only their checked state is set.
            this.FontStyleButtons.BoldButton.IsChecked = i_blockVM.IsBold;

            this.FontStyleButtons.ItalicButton.IsEnabled = i_blockVM.CanSettingItalic;
            this.FontStyleButtons.ItalicButton.IsChecked = i_blockVM.IsItalic;

            this.FontStyleButtons.UnderLineButton.IsChecked = i_blockVM.IsUnderline;
            this.FontStyleButtons.StrikeLineButton.IsChecked = i_blockVM.IsStrikethrough;
        }

        /// <summary>
        /// フォント色を更新する
        /// </summary>
        /// <param name="i_viewModel">スタンプのフォント、あて先日付、枠線種別のViewModel</param>
        /// <param name="i_blockVM">更新元</param>
        private void updateSelectedColor(CDtTextStampViewModel i_viewModel, CDtStampBlockViewModel i_blockVM)
        {
            // A brush that is not a SolidColorBrush counts as no color, so gradients or null lead
            // to a cleared selection.
            SolidColorBrush block = i_blockVM.Foreground as SolidColorBrush;
            SolidColorBrush viewModel = i_viewModel.BaseColor as SolidColorBrush;
            SolidColorBrush update = null;

            // block と viewmodel の設定値を確認して、色を更新する
            if (i_viewModel.UseUpper.HasValue && !i_viewModel.UseUpper.Value)
            {
                // The first rule applies only when upper, date and lower are each explicitly
                // false. A null value counts as not disabled. In that case there is no text, so
                // the text color is shown when there is no border, and the base color otherwise.
                if (i_viewModel.UseDate.HasValue && !i_viewModel.UseDate.Value)
                {
                    if (i_viewModel.UseLower.HasValue && !i_viewModel.UseLower.Value)
                    {
                        if (i_viewModel.StampBoxType == StampBoxTypes.None)
                        {
                            if (block != null)
                            {
                                update = new SolidColorBrush(block.Color);
                            }
                        }
                        else
                        {
                            if (viewModel != null)
                            {
                                update = new SolidColorBrush(viewModel.Color);
                            }
                        }
                    }
                }
            }

            // Otherwise, with no border the text color is shown. With a border, a color is shown
            // only when the base color and the text color are equal. Example: base red and text
            // blue with a border gives no match, so the combo box is cleared.
            if (update == null)
            {
                if (i_viewModel.StampBoxType == StampBoxTypes.None)
                {
                    if (block != null)
                    {
                        update = new SolidColorBrush(block.Color);
                    }
                }
                else
                {
                    if (block != null && viewModel != null)
                    {
                        // Comparing the Color values rather than the brushes makes two separate
                        // brushes of the same color count as a match.
                        if (Color.Equals(viewModel.Color, block.Color))
                        {
                            update = new SolidColorBrush(viewModel.Color);
                        }
                    }
                }
            }

            if (update != null)
            {
                this.ColorControl.SelectedColor = update;
            }
            else
            {
                // Index -1 leaves the color combo box with nothing selected, which shows that
                // there is no single color.
                this.ColorControl.ColorComboBox.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// フォント名を更新する
        /// </summary>
        /// <param name="i_blockVM">ViewModel</param>
        private void updateSelectedFontName(CDtStampBlockViewModel i_blockVM)
        {
            var fontName = string.Empty;
            if (!string.IsNullOrEmpty(i_blockVM.FontName))
            {
                // Every "@" is removed so that a vertical font name such as "@X" matches the plain
                // name "X" in the font list. A null or empty name selects an empty string.
                fontName = i_blockVM.FontName.Replace("@", "");
            }

            this.FontFamilyComboBox.SelectedFontName = fontName; 
        }

        /// <summary>
        /// 選択されている方向を更新する
        /// </summary>
        /// <param name="i_viewModel">更新元</param>
        private void updateSelectedDirection(CDtTextStampViewModel i_viewModel)
        {
            // Any orientation other than Vertical loads the horizontal font list.
            DtFontDirections fontDirection = DtFontDirections.Horizontal;
            if (i_viewModel.StampDirection == DtTextOrientation.Vertical)
            {
                fontDirection = DtFontDirections.Vertical;
            }

            this.FontFamilyComboBox.SetFontFamilies(fontDirection);
        }

        /// <summary>
        /// サイズコントロールの値を更新する
        /// </summary>
        /// <param name="i_viewModel">更新元</param>
        private void updateSelectedStampSizeType(CDtTextStampViewModel i_viewModel)
        {
            // Each size item carries a DtTextStampSizings value in its Tag. The first match is
            // selected, and with no match the current selection is kept.
            for (int index = 0; index < this.StampSizeComboBox.Items.Count; index++)
            {
                ComboBoxItem item = this.StampSizeComboBox.Items[index] as ComboBoxItem;
                if (i_viewModel.StampSizeType.Equals((DtTextStampSizings)item.Tag))
                {
                    this.StampSizeComboBox.SelectedIndex = index;
                    break;
                }
            }
        }

        #endregion

        #endregion

    }
}
