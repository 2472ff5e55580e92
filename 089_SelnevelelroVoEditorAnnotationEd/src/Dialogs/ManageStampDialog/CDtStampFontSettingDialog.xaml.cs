//--------------------------------------------------------
// #File Name : CDtStampFontSettingDialog.xaml.cs
// #Brief     : スタンプの編集設定の入力を受け付けるダイアログ
//--------------------------------------------------------
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Reflection;
using System.Globalization;

using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.Editor.Annotation.FileControl;


using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Editor.Annotation.Editor.Controls;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.CommonUI;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Dialogs.ManageStampDialog
{
    /// <summary>
    /// CDtStampFontSettingDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class CDtStampFontSettingDialog : System.Windows.Window
    {
        #region メンバ変数

        /// <summary>
        /// コントロール+Tabでのフォーカス移動かを判定するフラグ
        /// </summary>
        private bool m_byCtrlTab = false;

        /// <summary>
        /// スタンプの向き
        /// </summary>
        private DtTextOrientation m_stampDirection;

        /// <summary>
        /// 縦書き可能か（プレビュー可能か）
        /// </summary>
        private bool m_canPreview;

        /// <summary>
        /// 変更ハンドラの処理を行ってよい場合True
        /// </summary>
        private bool m_canRaiseTextChangedHandler = true;

        /// <summary>
        /// ブロックテキスト
        /// </summary>
        private string m_blockText = string.Empty;

        #endregion メンバ変数

        #region プロパティ

        /// <summary>
        /// Backing field for ShowWarningMessage. It is cleared when the window starts closing or
        /// when an enabled control wired to ignoreWarningControl_PreviewMouseLeftButtonDown is
        /// pressed, and set again when such a control loses focus; LineSpacingBox_TextParseError
        /// shows its message box only while it is true.
        /// </summary>
        private bool _showWarningMessage = true;

        /// <summary>
        /// Show警告画面
        /// </summary>
        public bool ShowWarningMessage
        {
            get { return _showWarningMessage; }
            set { _showWarningMessage = value; }
        }

        #endregion プロパティ

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// CDtStampFontSettingDialog のクラス定義
        /// </summary>
        /// <param name="i_viewModel">ViewModel</param>
        /// <param name="i_targetBlock">対象ブロック</param>
        public CDtStampFontSettingDialog(CDtStampViewModelBase i_viewModel, DtTargetBlock i_targetBlock)
        {

            // @チェック:チェック不要 理由:public関数は外部からの呼び出しと見做し、引数の型をチェックする。
            if (null == i_viewModel)
            {
                // The exception is logged before it is thrown so the missing argument shows up in
                // the log; because this happens before InitializeComponent, no controls are built
                // for a null view model.
                System.ArgumentNullException e = new ArgumentNullException("i_viewModel");
                CDtDefines.LOGGER.LogError("{0}", e.Message);
                throw e;
            }

            // InitializeComponent has to run before InitializeStyle, because InitializeStyle
            // reaches into FontStyleButtons, which only exists once the XAML has been loaded.
            this.InitializeComponent();
            InitializeStyle();

            // If i_targetBlock matches none of the three branches, blockViewModel stays null and
            // m_blockText stays empty; DataContext then becomes null, and the handlers below check
            // for that with their "as" casts.
            CDtStampBlockViewModel blockViewModel = null;
            if (i_targetBlock == DtTargetBlock.Upper)
            {
                blockViewModel = i_viewModel.UpperBlockViewModel;
                m_blockText = i_viewModel.UpperText;
            }
            else if (i_targetBlock == DtTargetBlock.Middle)
            {
                blockViewModel = i_viewModel.MiddleBlockViewModel;
                // For the middle block the text is not stored text but the date formatted from the
                // view model's date settings; this string is what canCreateVerticalText later
                // checks on OK.
                m_blockText = CDtDateSettingsData.GetDateString(i_viewModel.InitializeDateListDateTime, i_viewModel.DateSettings.DateFormat, 
                    i_viewModel.DateSettings.Culture, i_viewModel.DateSettings.Calendar, 
                    i_viewModel.DateSettings.AMDesignator, i_viewModel.DateSettings.PMDesignator);
            }
            else if (i_targetBlock == DtTargetBlock.Lower)
            {
                blockViewModel = i_viewModel.LowerBlockViewModel;
                m_blockText = i_viewModel.LowerText;
            }
            // Every handler in this class reads the block view model back from DataContext instead
            // of keeping its own reference.
            this.DataContext = blockViewModel;
            // Direction and preview ability are cached here so canCreateVerticalText and the font
            // family handler can work without the outer view model.
            m_stampDirection = i_viewModel.StampDirection;
            m_canPreview = i_viewModel.CanPreview;
            this.Icon = CDtUIUtility.GetIcon();
            // StampDefaultFont is the fallback font name; only date seal stamps and text stamps
            // replace it below, so every other stamp type keeps it.
            string fontName = this.FindResource("StampDefaultFont") as string;

            if (null != i_viewModel)
            {
                // Set available font list to combo box.
                DtFontDirections direction = DtFontDirections.Horizontal;
                // A vertical stamp loads the vertical font list into the combo box; any other
                // orientation loads the horizontal list.
                if (i_viewModel.StampDirection == DtTextOrientation.Vertical)
                {
                    direction = DtFontDirections.Vertical;
                }

                this.FontFamilyComboBox.SetFontFamilies(direction);

                if (i_viewModel.StampType == StampTypes.DateSealStamp)
                {
                    fontName = this.FindResource("GL_ANO_1003_0006") as string;
                }
                else if (i_viewModel.StampType == StampTypes.TextStamp)
                {
                    if (i_viewModel.StampDirection == DtTextOrientation.Vertical)
                    {
                        // Vertical text stamps use the "@"-prefixed face name, the Windows
                        // convention for the vertical variant of a font. The object is
                        // concatenated directly, so a missing resource gives just "@".
                        fontName = ("@" + this.FindResource("GL_ANO_1003_0011"));
                    }
                    else
                    {
                        fontName = this.FindResource("GL_ANO_1003_0003") as string;
                    }
                }
            }

            // Set initial font name
            CDtTextPropertySettings property = new CDtTextPropertySettings(fontName, CultureInfo.InvariantCulture);
            // The raw resource name is resolved through CDtTextPropertySettings, and the combo box
            // selects its MatchingFontName rather than the resource string itself.
            this.FontFamilyComboBox.SelectedFontName = property.MatchingFontName;
            // The list of selectable font sizes comes from a ComboBox stored as the resource
            // EditStampFontSize.
            this.FontSizeControl.FontItems = this.FindResource("EditStampFontSize") as ComboBox;
            // Points the label's access key at the inner combo box, so the key focuses the list
            // itself rather than its wrapper control.
            this.FontLabel.Target = this.FontFamilyComboBox.FontFamilyComboBox;
            this.FontSizeControl.ShowWarningMessage = true;
            this.LineSpacingBox.IsSuppressingFixValueOnLostFocus = false;

            // Handlers are attached only after the initial SelectedFontName has been set, so that
            // first selection does not push anything into the view model.
            this.initializeEventHandler();

            // ApplyTemplate builds the slider's visual tree now, before the window is shown, so
            // PART_Track can be found; if it returns false, the repeat-button hooks are not
            // attached.
            if (this.LineSpacingSlider.ApplyTemplate())
            {
                ControlTemplate template = this.LineSpacingSlider.Template;
                if (null != template)
                {
                    Track track = template.FindName("PART_Track", this.LineSpacingSlider) as Track;
                    if (null != track)
                    {
                        // Pressing either track repeat button moves keyboard focus to the slider,
                        // so lineSpacingSlider_PreviewGotKeyboardFocus runs for repeat-button
                        // clicks just as it does for other focus moves onto the slider.
                        track.DecreaseRepeatButton.PreviewMouseLeftButtonDown += sliderRepeatButtonPressed;
                        track.IncreaseRepeatButton.PreviewMouseLeftButtonDown += sliderRepeatButtonPressed;
                    }
                }
            }

            // Visibility is set last because it needs the resolved block view model and the target
            // block.
            this.initializeControlVisibility(i_viewModel, blockViewModel, i_targetBlock);
        }

        /// <summary>
        /// 初期化のメソッド
        /// </summary>
        public void InitializeStyle()
        {
            // The same toggle style is applied to all four style buttons, so they look and behave
            // alike.
            Style defaultStyle = this.FindResource("ToggleButtonStyle_SystemDialogBugFix") as Style;
            this.FontStyleButtons.BoldButton.Style = defaultStyle;
            this.FontStyleButtons.ItalicButton.Style = defaultStyle;
            this.FontStyleButtons.StrikeLineButton.Style = defaultStyle;
            this.FontStyleButtons.UnderLineButton.Style = defaultStyle;
        }
        #endregion コンストラクタ

        #region メソッド

        /// <summary>
        /// 編集ダイアログによる設定値をViewModelへ反映する。
        /// </summary>
        public void PrepareTextEdit()
        {
            // Copies the block view model's current settings into the controls. It must be called
            // after the constructor, and it needs a non-null DataContext, since blockViewModel is
            // dereferenced without a check.
            CDtStampBlockViewModel blockViewModel = this.DataContext as CDtStampBlockViewModel;
            try
            {
                // While the flag is false, the change events raised by these assignments are
                // ignored. Otherwise, setting one toggle would call UpdateFontStyle with the other
                // toggles still holding their old values.
                m_canRaiseTextChangedHandler = false;

                string name = string.Empty;
                if (false == string.IsNullOrEmpty(blockViewModel.FontName))
                {
                    // The combo box lists names without the vertical prefix, so, for example,
                    // "@Name" is selected as "Name"; the family handler adds "@" back for vertical
                    // stamps.
                    name = blockViewModel.FontName.Replace("@", "");
                }
                this.FontFamilyComboBox.SelectedFontName = name;

                this.StampColorControl.SelectedColorBrush = blockViewModel.Foreground;
                this.FontSizeControl.StampFontSize = blockViewModel.FontSize;
                this.FontStyleButtons.BoldButton.IsChecked = blockViewModel.IsBold;
                this.FontStyleButtons.ItalicButton.IsChecked = blockViewModel.IsItalic;
                this.FontStyleButtons.UnderLineButton.IsChecked = blockViewModel.IsUnderline;
                this.FontStyleButtons.StrikeLineButton.IsChecked = blockViewModel.IsStrikethrough;
                this.FontStyleButtons.BoldButton.IsEnabled = blockViewModel.CanSettingBold;
                this.FontStyleButtons.ItalicButton.IsEnabled = blockViewModel.CanSettingItalic;

                // Only the toggle matching the alignment is checked; an unlisted value leaves
                // every alignment toggle as it was.
                switch (blockViewModel.TextAlignment)
                {
                    case DtTextStampAlignment.Left:
                        this.AlignLeftToggle.IsChecked = true;
                        break;
                    case DtTextStampAlignment.Top:
                        this.AlignTopToggle.IsChecked = true;
                        break;
                    case DtTextStampAlignment.Right:
                        this.AlignRightToggle.IsChecked = true;

                        break;
                    case DtTextStampAlignment.Bottom:
                        this.AlignBottomToggle.IsChecked = true;

                        break;
                    case DtTextStampAlignment.Center:
                        this.AlignCenterToggle.IsChecked = true;
                        break;
                    default:
                        break;
                }
            }
            finally
            {
                // The finally block turns the handlers back on even if one of the assignments
                // throws.
                m_canRaiseTextChangedHandler = true;
            }
            // The subscription is made after the controls are filled, and each call to
            // PrepareTextEdit adds one more subscription.
            blockViewModel.PropertyChanged += new PropertyChangedEventHandler(viewModelPropertyChanged);

        }

        /// <summary>
        /// ViewModelから設定が変更された場合に呼ばれるメソッド
        /// </summary>
        /// <param name="i_sender">イベント送信元オブジェクト</param>
        /// <param name="i_args">イベント引数</param>
        protected void viewModelPropertyChanged(object i_sender, PropertyChangedEventArgs i_args)
        {
            // @チェック:1-1.正常値と境界値 理由:i_argsがnullの時は処理を行わずreturnする。
            if (null == i_args)
            {
                return;
            }
            // Only a FontSize change is mirrored back into the controls; every other property name
            // passes through the switch and is ignored.
            CDtStampBlockViewModel blockViewModel = this.DataContext as CDtStampBlockViewModel;

            // @チェック:1-1.正常値と境界値 理由:blockViewModelがnullの時は処理を行わずreturnする。
            if (null == blockViewModel)
            {
                return;
            }
            string propertyName = i_args.PropertyName;

            switch (propertyName)
            {
                case "FontSize":
                    try
                    {
                        // Suppressing the handlers stops fontSizeComboBox_FontSizeChangedHandler
                        // from parsing the control's text and writing the same size back to the
                        // view model.
                        m_canRaiseTextChangedHandler = false;
                        this.FontSizeControl.StampFontSize = blockViewModel.FontSize;
                    }
                    finally
                    {
                        m_canRaiseTextChangedHandler = true;
                    }
                    break;
            }

        }
        #endregion メソッド

        #region イベントハンドラ

        /// <summary>
        /// TextBoxでキーを押した際のイベントハンドラ
        /// </summary>
        /// <param name="sender">イベント送信元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void lineSpacingTextArea_KeyDown(object sender, KeyEventArgs e)
        {
            // On Tab, the flag is set only when Shift (left or right) is held and the key came
            // from a TextBox inside LineSpacingBox; a plain Tab leaves it unchanged.
            if (Key.Tab == e.Key)
            {
                if (false == e.OriginalSource is TextBox)
                {
                    return;
                }
                bool isLeftShift = Keyboard.IsKeyDown(Key.LeftShift);
                bool isRightShift = Keyboard.IsKeyDown(Key.RightShift);
                if (isLeftShift || isRightShift)
                {
                    m_byCtrlTab = true;
                }
            }
        }

        /// <summary>
        /// スライダーがフォーカスされる直前に起動するイベント
        /// </summary>
        /// <param name="sender">イベント送信元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void lineSpacingSlider_PreviewGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // When focus moves from the text inside LineSpacingBox onto the slider, the box takes
            // the slider's value. If the Shift+Tab flag is set, the flag is consumed and the copy
            // is skipped. The flag otherwise stays set until such a move happens.
            TextBox textArea = e.OldFocus as TextBox;
            if (null != textArea && this.LineSpacingBox.IsAncestorOf(textArea))
            {
                if (m_byCtrlTab)
                {
                    m_byCtrlTab = false;
                    return;
                }
                this.LineSpacingBox.Value = this.LineSpacingSlider.Value;
            }
        }

        /// <summary>
        /// スライダーのリピートボタンが押された時にスライダーへフォーカスを移す
        /// </summary>
        /// <param name="sender">イベント送信元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void sliderRepeatButtonPressed(object sender, MouseButtonEventArgs e)
        {
            // Called from the track repeat buttons hooked in the constructor.
            this.LineSpacingSlider.Focus();
        }

        /// <summary>
        /// フォント Style 変更ハンドラ
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="i_args">イベント引数</param>
        private void fontStyleButtons_FontStyleChangedHandler(object sender, EventArgs i_args)
        {
            // While PrepareTextEdit or the family handler is updating the controls, style events
            // are ignored.
            if (false == m_canRaiseTextChangedHandler)
            {
                return;
            }
            CDtStampBlockViewModel blockViewModel = this.DataContext as CDtStampBlockViewModel;

            if (null != blockViewModel)
            {
                // All four states are passed together, whichever button fired. ".Value" requires
                // each toggle to hold true or false; an indeterminate (null) state would throw.
                blockViewModel.UpdateFontStyle(this.FontStyleButtons.BoldButton.IsChecked.Value,
                    this.FontStyleButtons.ItalicButton.IsChecked.Value,
                    this.FontStyleButtons.UnderLineButton.IsChecked.Value,
                    this.FontStyleButtons.StrikeLineButton.IsChecked.Value);
            }
        }

        /// <summary>
        /// フォントサイズのコンボ変更ハンドラ
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="i_args">ハンドラへ渡されるイベント作成情報</param>
        private void fontSizeComboBox_FontSizeChangedHandler(object sender, EventArgs i_args)
        {
            if (false == m_canRaiseTextChangedHandler)
            {
                return;
            }
            CDtStampBlockViewModel blockViewModel = this.DataContext as CDtStampBlockViewModel;
            if (null != blockViewModel)
            {
                // The size is parsed from the combo box text with the invariant culture, so "10.5"
                // becomes 10.5 whatever the user's locale. Text that is not a number throws
                // FormatException, which is not caught here.
                blockViewModel.FontSize = Convert.ToDouble(((ComboBox)sender).Text, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// フォントファミリーの変更ハンドラ
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="i_args">ハンドラへ渡されるイベント作成情報</param>
        private void fontFamilyComboBox_StampFontFamiliyChangedHandler(object sender, EventArgs i_args)
        {
            // @チェック:1-1.正常値と境界値 理由:StampFontFamilyがnullの時は処理を行わずreturnする。
            if (null != this.FontFamilyComboBox.StampFontFamily)
            {
                // The guard sits inside the null check, so a null family returns before the flag
                // is even read.
                if (false == m_canRaiseTextChangedHandler)
                {
                    return;
                }
                CDtTextPropertySettings property = null;
                // For vertical stamps the chosen name is prefixed and resolved again (for example
                // "Name" becomes "@Name"); horizontal stamps use the combo box's settings as they
                // are.
                if (m_stampDirection == DtTextOrientation.Vertical)
                {
                    property = new CDtTextPropertySettings(string.Concat("@", FontFamilyComboBox.GetFontSettings().FontName), CultureInfo.InvariantCulture);
                }
                else
                {
                    property = FontFamilyComboBox.GetFontSettings();
                }

                try
                {
                    // The flag is cleared while the buttons are reconfigured for the new font, so
                    // any style events those changes raise do not reach the view model.
                    m_canRaiseTextChangedHandler = false;

                    // Bold is offered only when the chosen font supports it; the same is done for
                    // italic below.
                    if (property.CanSettingBold)
                    {
                        this.FontStyleButtons.BoldButton.IsEnabled = true;
                    }
                    else
                    {
                        this.FontStyleButtons.BoldButton.IsEnabled = false;
                    }

                    // The weight and style values the chosen font supports are handed to
                    // FontStyleButtons.
                    this.FontStyleButtons.NormalWeight = property.WeightNormal;
                    this.FontStyleButtons.BolderWeight = property.WeightBold;

                    if (property.CanSettingItalic)
                    {
                        this.FontStyleButtons.ItalicButton.IsEnabled = true;
                    }
                    else
                    {
                        this.FontStyleButtons.ItalicButton.IsEnabled = false;
                    }

                    this.FontStyleButtons.NormalStyle = property.StyleNormal;
                    this.FontStyleButtons.ItalicStyle = property.StyleItalic;

                    CDtStampBlockViewModel blockViewModel = this.DataContext as CDtStampBlockViewModel;

                    if (null != blockViewModel)
                    {
                        // The view model receives the whole resolved settings object rather than
                        // just the name.
                        blockViewModel.UpdateFontName(property);
                    }
                }
                finally
                {
                    m_canRaiseTextChangedHandler = true;
                }
            }
        }


        /// <summary>
        /// 入力された行間の値のバリデーションエラー時に起動するイベントハンドラ
        /// </summary>
        /// <param name="sender">イベント送信元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        void LineSpacingBox_TextParseError(object sender, CDtTextParseErrorEventArgs e)
        {
            // When warnings are suppressed, the parse error is left unhandled here and no message
            // box appears.
            if (ShowWarningMessage)
            {
                CDtShowMessageBox.ShowMessageBoxWithOwner(Window.GetWindow(this), "MG_ANO_0147", "WANO81047", null);
                e.Handled = true;
            }
        }

        /// <summary>
        /// 確定ボタンのイベントハンドラ
        /// </summary>
        /// <param name="sender">イベント送信元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void clickOkButtonEventHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                // Logs the command and the start of the method; the matching end entry is written
                // in the finally block.
                CDtDefines.LOGGER.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName("clickOkButtonEventHandler"), string.Empty);
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, null, null);

                //スタンプの向きが縦向きかつプレビュー可能で、縦書きテキストを作成できない場合は警告を出します
                if (false == this.canCreateVerticalText())
                {
                    CDtShowMessageBox.ShowMessageBoxWithOwner(Window.GetWindow(this), "MG_ANO_0112", "WANO81049", null);
                    return;
                }

                // Setting DialogResult on a modally shown window closes it and returns true to the
                // caller. On a window that was not shown modally, WPF throws
                // InvalidOperationException, which the catch below logs.
                this.DialogResult = true;
                this.Close();
            }
            catch (InvalidOperationException ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
            }
            finally
            {


                // The finally block also runs after the early return for the vertical-text
                // warning, so the log records DialogResult in that case too, while it is still
                // unset.
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "DialogResult {0}", this.DialogResult);
            }
        }

        /// <summary>
        /// 「ウィンドウを閉じる処理」が呼ばれたから呼ばれるイベント
        /// </summary>
        /// <param name="sender">イベント送信元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Turning warnings off before closing keeps validation, triggered as focus leaves an
            // input, from opening message boxes over a closing window.
            this.FontSizeControl.ShowWarningMessage = false;
            this.ShowWarningMessage = false;
        }

        /// <summary>
        /// 警告を表示しないコントロールからフォーカスが外れる時に記録する
        /// </summary>
        /// <param name="sender">イベント送信元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void ignoreWarningControl_LostFocus(object sender, RoutedEventArgs e)
        {
            // Once the focus leaves a warning-ignoring control, validation warnings are shown
            // again.
            this.FontSizeControl.ShowWarningMessage = true;
            this.ShowWarningMessage = true;
        }

        /// <summary>
        /// 警告を表示しないコントロールがクリックされたら記録する
        /// </summary>
        /// <param name="sender">イベント送信元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void ignoreWarningControl_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A disabled control, or a sender that is not a Control, leaves the warning state
            // unchanged.
            Control ctrl = sender as Control;
            if (false == (ctrl != null && ctrl.IsEnabled))
            {
                return;
            }

            // Warnings are switched off on mouse down, before the focused input loses focus and
            // validates, so clicking one of these controls does not raise a warning.
            this.FontSizeControl.ShowWarningMessage = false;
            this.ShowWarningMessage = false;
        }


        #endregion イベントハンドラ

        #region その他のメソッド

        /// <summary>
        /// イベントハンドラの登録を行う
        /// </summary>
        private void initializeEventHandler()
        {
            // 太字変更ハンドラを登録する
            this.FontStyleButtons.FontWeightChangedHandler += new EventHandler(this.fontStyleButtons_FontStyleChangedHandler);
            // 斜体変更ハンドラを登録する
            this.FontStyleButtons.FontStyleChangedHandler += new EventHandler(this.fontStyleButtons_FontStyleChangedHandler);
            // 下線変更ハンドラを登録する
            this.FontStyleButtons.UnderLineChangedHandler += new EventHandler(this.fontStyleButtons_FontStyleChangedHandler);
            // 取り消し線変更ハンドラを登録する
            this.FontStyleButtons.StrikeLineChangedHandler += new EventHandler(this.fontStyleButtons_FontStyleChangedHandler);
            // フォントファミリー変更ハンドラを登録する
            this.FontFamilyComboBox.FontFamilyChangedHandler += new EventHandler(this.fontFamilyComboBox_StampFontFamiliyChangedHandler);
            // フォントサイズ変更ハンドラを登録する
            this.FontSizeControl.FontSizeChangedHandler += new EventHandler(this.fontSizeComboBox_FontSizeChangedHandler);
            //行間のTextBox上でキーが押された時に反応するイベントハンドラ
            this.LineSpacingBox.KeyDown += new KeyEventHandler(this.lineSpacingTextArea_KeyDown);
            //行間のスライダーにキーボードフォーカスがある場合に反応するイベントハンドラ
            this.LineSpacingSlider.PreviewGotKeyboardFocus += new KeyboardFocusChangedEventHandler(this.lineSpacingSlider_PreviewGotKeyboardFocus);
        }

        /// <summary>
        /// VIEW上の各種コントロールを表示状態を、VIEWModelの情報に
        /// あわせる形で制御する機構を初期化する。
        /// </summary>
        /// <param name="i_viewModel">ViewModel</param>
        /// <param name="io_blockViewModel">io_blockViewModel</param>
        /// <param name="i_targetBlock">targetブロック</param>
        private void initializeControlVisibility(CDtStampViewModelBase i_viewModel,
            CDtStampBlockViewModel io_blockViewModel,
            DtTargetBlock i_targetBlock)
        {
            // Initialize controls visibility by view model.
            if (null != i_viewModel)
            {
                // Date seal stamps hide underline, strikethrough and the alignment group; other
                // stamp types keep them.
                if (i_viewModel.StampType == StampTypes.DateSealStamp)
                {
                    this.FontStyleButtons.UnderLineButton.Visibility = System.Windows.Visibility.Collapsed;
                    this.FontStyleButtons.StrikeLineButton.Visibility = System.Windows.Visibility.Collapsed;
                    this.AlignGroupBox.Visibility = System.Windows.Visibility.Collapsed;
                }

                // The font size control is editable only when the stamp's size type is
                // SpecifiedFontSize.
                this.FontSizeControl.IsEnabled = i_viewModel.StampSizeType == DtTextStampSizings.SpecifiedFontSize;
            }

            // Set align horizontal and align vertical visibility.
            if (null != io_blockViewModel)
            {
                // Horizontal stamps show only the horizontal alignment toggles; any other
                // direction shows only the vertical ones.
                io_blockViewModel.HorizontalAlignVisibility = i_viewModel.StampDirection == DtTextOrientation.Horizontal ? Visibility.Visible : Visibility.Collapsed;
                io_blockViewModel.VerticalAlignVisibility = i_viewModel.StampDirection == DtTextOrientation.Horizontal ? Visibility.Collapsed : Visibility.Visible;
            }

            // Set line spacing visibility.
            if (null != io_blockViewModel)
            {
                // The middle (date) block hides line spacing, while the upper and lower blocks
                // show it.
                io_blockViewModel.LineSpacingVisibility = i_targetBlock == DtTargetBlock.Middle ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        /// <summary>
        /// 縦書きテキストを作成できるか判定する
        /// </summary>
        /// <returns>作成できる場合true</returns>
        private bool canCreateVerticalText()
        {
            // Defaults to true, so horizontal stamps, stamps without preview, and a null
            // DataContext all pass.
            bool canPass = true;
            if (this.m_stampDirection == DtTextOrientation.Vertical && this.m_canPreview)
            {
                CDtStampBlockViewModel blockViewModel = this.DataContext as CDtStampBlockViewModel;

                if (null != blockViewModel)
                {
                    // The check uses m_blockText, captured in the constructor (the formatted date
                    // for the middle block), together with the block view model's current
                    // settings.
                    canPass = CDtStampDialogUtility.CanCreateVerticalText(this.m_blockText, blockViewModel);
                }
            }
            return canPass;
        }
        #endregion その他のメソッド
    }
}
