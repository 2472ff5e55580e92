/*
 * Runs a WPF dialog that creates or edits one stamp, which is either text or an image, and returns
 * the result in CompletedStampData. The constructor loads the incoming stamp and the default stamp
 * of the other type into a single CDtMakeStampData. It sets the value ranges and control states,
 * makes that object the DataContext, and only then subscribes to its change notifications. After
 * that, edits in the bound controls raise property changes that call updateStampPreview, which
 * renders the stamp through the facade agent and places it on the preview canvas. The canvas size
 * and origin fields are shared between updateGridPreview and updateStampPreview, so the grid must
 * be measured on Loaded before any stamp preview can be positioned correctly. The OK handler runs
 * a chain of checks, builds the finished stamp from the current settings, and sets DialogResult.
 */
using Selnevel.elroVo.Binder.Common;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.FontManager;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;
using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent.Facade;
using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Controls.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace Selnevel.elroVo.Editor.Binder.Editor.Dialog.Stamp
{
    /// <summary>
    /// CDtMakeStampDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class CDtMakeStampDialog : Window
    {
        /// <summary>
        /// ログ用クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtMakeStampDialog";

        /// <summary>
        /// スタンプ編集ダイアログで使用するフォント名
        /// </summary>
        private const string STYLEBUTTON_PRIMARY_FONTNAME = "Times New Roman";

        /// <summary>
        /// ダイアログ表示ユーティリティ
        /// </summary>
        IDtDialogUtility m_dialogUtility;

        /// <summary>
        /// プレビューキャンバス初期幅
        /// </summary>
        double m_canvasWidth;
        /// <summary>
        /// プレビューキャンバス初期高さ
        /// </summary>
        double m_canvasHeight;
        /// <summary>
        /// プレビューキャンバス中心点X座標
        /// </summary>
        double m_canvasOriginX;
        /// <summary>
        /// プレビューキャンバス中心点Y座標
        /// </summary>
        double m_canvasOriginY;

        /// <summary>
        /// 編集完了スタンプデータ
        /// </summary>
        private CDtStampData _completedStampData;

        #region プロパティ
        /// <summary>
        /// スタンプ設定データ
        /// </summary>
        public CDtMakeStampData SettingsData { get; set; }
        /// <summary>
        /// 開始時編集モード
        /// </summary>
        public DtEditStampMode StartupMode { get; set; }

        /// <summary>
        /// 設定された編集完了スタンプデータ
        /// </summary>
        public CDtStampData CompletedStampData
        {
            // Backed by a field that only the OK handler assigns, so it stays null when the dialog
            // is cancelled or any check fails; callers should read it only after DialogResult is
            // true.
            get { return _completedStampData; }
        }
        /// <summary>
        /// スタンプ文字情報
        /// </summary>
        private CDtStampDataText StampTextData { get; set; }
        /// <summary>
        /// スタンプイメージ情報
        /// </summary>
        private CDtStampDataImage StampImageData { get; set; }

        #endregion

        /// <summary>
        /// 編集前スタンプ名
        /// </summary>
        private string m_beforeStampName = string.Empty;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtMakeStampDialog()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_stampData">スタンプ情報</param>
        /// <param name="i_startupMode">編集モード</param>
        /// <param name="i_dialogUtility">ダイアログ表示ユーティリティ</param>
        internal CDtMakeStampDialog(CDtStampData i_stampData, DtEditStampMode i_startupMode, IDtDialogUtility i_dialogUtility)
        {
            // The steps below follow a fixed order. The controls are created first, then the
            // choice lists are filled, then the stamp values are loaded (which select items in
            // those lists), then the numeric boxes are initialised, and the change handlers are
            // attached last so that loading does not trigger preview refreshes.
            try
            {
                // Logs the three constructor arguments on entry; the matching end entry is written
                // in the finally block even if construction throws.
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".CDtMakeStampDialog", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_stampData, i_startupMode, i_dialogUtility);

                // コンポーネントの初期化
                InitializeComponent();
                // ダイアログ表示ユーティリティを保持
                m_dialogUtility = i_dialogUtility;
                // データ調製
                this.SettingsData = new CDtMakeStampData();

                // アイコン設定
                this.Icon = CDtUIUtility.GetIcon();

                #region 操作制御設定

                // The font combo box and the encircle list start enabled in every mode; whether
                // the type radio buttons are usable is decided further down by StartupMode.
                this.FontNameComboBox.IsEnabled = true;
                this.EncircleList.IsEnabled = true;

                // These flags are the initial enabled states of the bound settings items. Bold and
                // italic can still be switched off later by refreshFontStyleControls when the
                // selected font does not offer those styles.
                this.SettingsData.StampName.IsEnabled = true;  //スタンプ名
                this.SettingsData.StampText.IsEnabled = true;  //スタンプ文字列
                this.SettingsData.FontColor.IsEnabled = true;  //フォント色
                this.SettingsData.Encircle.IsEnabled = true;   //囲み
                this.SettingsData.FileName.IsEnabled = true;  //ファイル名
                this.SettingsData.FontStyleBold.IsEnabled = true; //スタイル:太字
                this.SettingsData.FontStyleItalic.IsEnabled = true; //スタイル:斜体

                // 透過度テキスト最小値 
                this.SettingsData.TransparencyTextMin = 0;
                // 透過度テキスト最大値 
                this.SettingsData.TransparencyTextMax = 100;

                // 透過度イメージ最小値 
                this.SettingsData.TransparencyImageMin = 0;
                // 透過度イメージ最大値 
                this.SettingsData.TransparencyImageMax = 100;

                // 挿入位置X方向最小値
                this.SettingsData.PositionXMin = -50;
                // 挿入位置X方向最大値
                this.SettingsData.PositionXMax = 50;
                // 挿入位置Y方向最小値
                this.SettingsData.PositionYMin = -50;
                // 挿入位置Y方向最大値
                this.SettingsData.PositionYMax = 50;
                // 文字列回転の角度最小値
                this.SettingsData.AngleMin = -180;
                // 文字列回転の角度最大値
                this.SettingsData.AngleMax = 180;

                // フォントサイズ最小値
                this.SettingsData.FontSizeMin = 3;
                // フォントサイズ最大値 
                this.SettingsData.FontSizeMax = 500;

                // 拡大率最小値
                this.SettingsData.ZoomMin = 50;
                // 拡大率最大値
                this.SettingsData.ZoomMax = 200;

                #endregion

                #region 共通データ設定

                // スタンプのフォント名を設定
                this.setFontName();
                // スタンプのフォント色を設定
                this.setFontColor();
                // スタンプの囲みを設定
                this.setEnCircle();

                // For a text stamp, the default image stamp is loaded first and the text stamp
                // second. StampName, PositionXValue, PositionYValue and OpacityValue are shared by
                // both setters, so the one called last decides what those shared fields show. Here
                // that leaves the text stamp's values on screen, while the image-only fields still
                // get sensible defaults for a later switch of type.
                if (i_stampData.StampType == DtStampDataType.Text)
                {
                    // スタンプの文字情報を設定
                    this.SettingsData.StampType.SelectedItem = DtStampDataType.Text;
                    // スタンプのデフォルトイメージ情報を設定
                    this.StampImageData = CDtStampManager.DefaultImageStamp;
                    // スタンプの文字情報
                    StampTextData = i_stampData as CDtStampDataText;
                    // The original name is kept so that the OK handler can accept an edited stamp
                    // that keeps its own name, even though that name is already registered.
                    this.m_beforeStampName = StampTextData.Name;
                    // スタンプのデフォルトイメージ情報を設定
                    this.setImageStamp( this.StampImageData ); 
                    // スタンプの文字情報を設定
                    this.setTextStamp( this.StampTextData );
                }
                else if (i_stampData.StampType == DtStampDataType.Image)
                {
                    // スタンプのイメージ情報を設定
                    this.SettingsData.StampType.SelectedItem = DtStampDataType.Image;
                    // スタンプのデフォルトの文字情報を設定
                    this.StampTextData = CDtStampManager.DefaultTextStamp;
                    // スタンプのイメージ情報
                    StampImageData = i_stampData as CDtStampDataImage;
                    // Mirror of the text branch. The default text stamp is loaded first and the
                    // image stamp last, so the shared fields end up holding the image stamp's
                    // name, position and opacity.
                    this.m_beforeStampName = StampImageData.Name;

                    // スタンプのデフォルトの文字情報を設定
                    this.setTextStamp(this.StampTextData);
                    // スタンプのイメージ情報を設定
                    this.setImageStamp(this.StampImageData);
                }

                // Only New and Edit are handled below. With any other mode, neither branch runs
                // and the title, panel visibility and radio button states are left as they were.
                this.StartupMode = i_startupMode;
                if (StartupMode == DtEditStampMode.New)
                {
                    // 新規ダイアログ
                    this.Title = m_dialogUtility.ResourceManager.FindResource( "STAMP_EDIT_DIALOG_TITLE_NEW" ).ToString();
                    // In New mode the stamp type can be changed freely, so the type selector is
                    // enabled.
                    this.StampType.IsEnabled = true;

                    // New mode starts with the text panel shown and the image panel hidden.
                    this.TextStampPanel.Visibility = Visibility.Visible;
                    this.ImageStampPanel.Visibility = Visibility.Hidden;
                }
                else if (StartupMode == DtEditStampMode.Edit)
                {
                    // 編集ダイアログ
                    this.Title = m_dialogUtility.ResourceManager.FindResource( "STAMP_EDIT_DIALOG_TITLE_EDIT" ).ToString();
                    if (i_stampData.StampType == DtStampDataType.Text)
                    {
                        // In Edit mode the visible panel follows the incoming stamp's type, and
                        // the radio button for the other type is disabled so that an existing
                        // stamp cannot change its type.
                        this.TextStampPanel.Visibility = Visibility.Visible;
                        this.ImageStampPanel.Visibility = Visibility.Hidden;
                        this.TextStampRadioButton.IsEnabled = true;
                        // Disabling the image radio button keeps a text stamp from being turned
                        // into an image stamp while it is edited.
                        this.ImageStampRadioButton.IsEnabled = false;
                    }
                    else if (i_stampData.StampType == DtStampDataType.Image)
                    {
                        this.TextStampPanel.Visibility = Visibility.Hidden;
                        this.ImageStampPanel.Visibility = Visibility.Visible;
                        // Disabling the text radio button keeps an image stamp from being turned
                        // into a text stamp while it is edited.
                        this.TextStampRadioButton.IsEnabled = false;
                        this.ImageStampRadioButton.IsEnabled = true;
                    }
                }

                // AngleType was set from the text stamp by setTextStamp above. Only the Free angle
                // type allows a numeric angle, so the numeric box and the slider are enabled only
                // in that case.
                if (this.SettingsData.AngleType.SelectedItem == DtStampAngleType.Free)
                { 
                    // 自由角度の場合、回転〈角度入力〉、回転〈スライダー〉で回転角度数値指定
                    this.DegreenumericUpDownCtrl.IsEnabled = true;
                    this.RotateSlider.IsEnabled = true;
                }
                else
                {
                    // RightUp and RightDown fix the rotation, so both angle inputs start disabled;
                    // changeAngleTypeEventHandler applies the same rule when the selection changes
                    // later.
                    this.DegreenumericUpDownCtrl.IsEnabled = false;
                    this.RotateSlider.IsEnabled = false;
                }
                // ImageScaling was set from the image stamp by setImageStamp. Only Free scaling
                // lets the user type a zoom percentage.
                if (this.SettingsData.ImageScaling.SelectedItem == DtStampImageScaling.Free)
                {
                    // 拡大率指定の場合、拡大率〈角度入力〉で数値指定 
                    this.ZoomupCtrl.IsEnabled = true;
                }
                else
                {
                    // Original and FitPaper both compute the size themselves, so the zoom box
                    // starts disabled; changeZoomTypeEventHandler keeps this rule in step later
                    // on.
                    this.ZoomupCtrl.IsEnabled = false;
                }

                #endregion

                // This runs after setTextStamp has selected a font, so the bold and italic items
                // can be enabled or disabled, and unchecked, to match what that font supports.
                this.refreshFontStyleControls();

                #region 数値入力コントロールInitialize
                // The numeric boxes are given their starting values from the settings data that
                // was just filled. The casts turn the integer settings into the double the boxes
                // expect.
                this.FontSizeUpDownCtrl.InitiliazeValue = this.SettingsData.FontSize;
                this.DegreenumericUpDownCtrl.InitiliazeValue = (double)this.SettingsData.AngleValue;
                this.TransparencynumericUpDownCtrl.InitiliazeValue = (double)this.SettingsData.TransparencyTextValue;
                this.ZoomupCtrl.InitiliazeValue = (double)this.SettingsData.ZoomValue;
                this.TransparencyNumericUpDownCtrl_Image.InitiliazeValue = (double)this.SettingsData.TransparencyImageValue;
                this.PointXDecimalNumericUpDownBox.InitiliazeValue = this.SettingsData.PositionXValue;
                this.PointYDecimalNumericUpDownBox.InitiliazeValue = this.SettingsData.PositionYValue;
                #endregion

                // The markup binds the loaded settings data (a binding in markup would read SettingsData before it is set)
                this.DataContext = this.SettingsData;

                // These handlers are attached only after every value above has been set.
                // Subscribing earlier would run a preview refresh for each value as it is loaded,
                // before the canvas has been measured.
                this.SettingsData.PropertyChanged += new PropertyChangedEventHandler(this.propertyChangedEditStampDialogEventHandler);
                // The text, font name, colour and encircle settings are separate objects with
                // their own PropertyChanged events. They share one handler, which decides from the
                // property name whether to refresh the preview.
                this.SettingsData.StampText.PropertyChanged += new PropertyChangedEventHandler( this.propertyChangedEditStampDialogEventHandler );
                // フォント名ドロップダウンの値変更イベント
                this.SettingsData.FontName.PropertyChanged += new PropertyChangedEventHandler( this.propertyChangedEditStampDialogEventHandler );
                // A colour change, including a custom colour chosen in the colour pane, reaches
                // the shared handler through this subscription.
                this.SettingsData.FontColor.PropertyChanged += new PropertyChangedEventHandler( this.propertyChangedEditStampDialogEventHandler );
                this.SettingsData.Encircle.PropertyChanged += new PropertyChangedEventHandler( this.propertyChangedEditStampDialogEventHandler );
                // A type switch needs more than a redraw, because positions and the angle have to
                // be swapped between the text and image values, so it gets its own handler.
                this.SettingsData.StampType.PropertyChanged += new PropertyChangedEventHandler(this.changeStampTypeEventHandler);
                // A change of scaling mode enables or disables the zoom box before redrawing.
                this.SettingsData.ImageScaling.PropertyChanged += new PropertyChangedEventHandler(this.changeZoomTypeEventHandler);
                // A change of angle type resets the angle and toggles the angle controls before
                // redrawing.
                this.SettingsData.AngleType.PropertyChanged += new PropertyChangedEventHandler(this.changeAngleTypeEventHandler);
            }
            catch (Exception ex)
            {
                // ロギング
                CDtDefines.Logger.LogErrorException(ex);

                // 　再スロー
                throw;
            }
            finally
            {
                // The end entry is logged whether construction succeeded or the exception was
                // logged and rethrown.
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".CDtMakeStampDialog", null);
            }
        }

        /// <summary>
        /// 文字列表現を返す。
        /// </summary>
        /// <returns>クラスの文字列表現。</returns>
        public override string ToString()
        {
            // Prefixes the base window's text, for example "Base: " followed by the type name and
            // title produced by Window.ToString.
            return String.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }

        #region イベントハンドラ

        /// <summary>
        /// ダイアログ表示Loadedイベントハンドラ
        /// </summary>
        /// <param name="i_sender">イベントの発行元のオブジェクト</param>
        /// <param name="i_args">Windowsイベントにより送信される状態情報およびイベントデータを格納しているイベントデータクラス</param>
        private void loadedEventHandler(object i_sender, RoutedEventArgs i_args)
        {
            // Runs once the window is laid out, when PreviewBorder.ActualHeight is known and can
            // be used to size the grid image.
            try
            {
                // Logs the sender and arguments of the Loaded event.
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".loadedEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                // プレビュー
                this.updateGridPreview();

                // The grid preview is built first because it sets m_canvasWidth and
                // m_canvasHeight, which updateStampPreview needs. A new stamp gets no stamp
                // preview here; the first one is drawn when the user changes a setting.
                if ( this.StartupMode == DtEditStampMode.Edit )
                {
                    // In Edit mode the existing stamp is drawn right away so the user sees what
                    // they are changing.
                    this.updateStampPreview();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".loadedEventHandler", null);
            }
        }

        /// <summary>
        /// 太字、斜体のテキストブロック初期化時イベントハンドラ
        /// </summary>
        /// <param name="i_sender">イベントの発行元のオブジェクト</param>
        /// <param name="i_args">Windowsイベントにより送信される状態情報およびイベントデータを格納しているイベントデータクラス</param>
        private void initializedFontStyleTextBlock(object i_sender, EventArgs i_args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".initializedFontStyleTextBlock", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                // The handler can be attached to any element, so it does nothing unless the sender
                // is a TextBlock.
                TextBlock sender = i_sender as TextBlock;

                if (sender != null)
                {
                    // The fixed serif font comes first so the bold and italic caption letters look
                    // the same on every system.
                    string fontFamilyStr = STYLEBUTTON_PRIMARY_FONTNAME;
                    string localizedFontFamilyStr = SystemFonts.CaptionFontFamily.Source;
                    
                    if (!string.IsNullOrEmpty(localizedFontFamilyStr))
                    {
                        // WPF treats a comma-separated family name as a fallback list. The result
                        // reads like "Times New Roman, <system caption font>", so characters the
                        // first font lacks are taken from the system caption font.
                        fontFamilyStr =  fontFamilyStr + ", " + localizedFontFamilyStr;
                    }
                   
                    // The family is set once, when the text block is initialised, and is not
                    // changed afterwards.
                    sender.FontFamily = new FontFamily(fontFamilyStr);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".initializedFontStyleTextBlock", null);
            }
        }

        /// <summary>
        /// ContentRenderedイベントハンドラ
        /// </summary>
        /// <param name="i_sender">イベントの発行元のオブジェクト</param>
        /// <param name="i_args">Windowsイベントにより送信される状態情報およびイベントデータを格納しているイベントデータクラス</param>
        private void contentRenderedEventHandler( object i_sender, EventArgs i_args )
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart( LOG_CLASS_NAME + ".contentRenderedEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender , i_args );

                // The transparency sliders are hooked up only after the first render. Value
                // changes made while the window is built and bound therefore do not reach these
                // handlers or overwrite the loaded transparency and opacity.
                this.TransparencyTextSlider.ValueChanged += new RoutedPropertyChangedEventHandler<double>( this.transparencyTextSliderValueChangedEventHandler );

                // The image slider gets its own handler because it writes TransparencyImageValue
                // instead of the text value.
                this.TransparencyImageSlider.ValueChanged += new RoutedPropertyChangedEventHandler<double>( this.transparencyImageSliderValueChangedEventHandler );

            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd( LOG_CLASS_NAME + ".contentRenderedEventHandler", null );
            }
        }

        /// <summary>
        /// OKボタンクリック時のイベントハンドラー
        /// </summary>
        /// <param name="i_sender">イベントの発行元のオブジェクト</param>
        /// <param name="i_args">Windowsイベントにより送信される状態情報およびイベントデータを格納しているイベントデータクラス</param>
        private void okButtonClickHandler(object i_sender, RoutedEventArgs i_args)
        {
            // Each check below runs only while isSubmit is still true. The first failing check
            // shows its message, moves focus to the field at fault and stops the later checks, so
            // the user sees one problem at a time.
            bool isSubmit = true;

            try
            {
                // The button press is logged as a command before the function start entry.
                CDtDefines.Logger.LogCommand( this.GetType().FullName + "." + CIwLogger.GetMethodName( "okButtonClickHandler" ), string.Empty );

                // Logs the sender and arguments of the OK click.
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".okButtonClickHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                // Moving focus to the OK button first makes the focused numeric box run its
                // lost-focus check. If that check marks the event handled, the focus change is
                // cancelled and Focus returns false, so nothing below runs and the invalid value
                // stays selected.
                if (this.OkButton.Focus())
                {
                    // スタンプ名が未入力
                    if (string.IsNullOrWhiteSpace(this.SettingsData.StampName.Text))
                    {
                        // A name that is empty or only whitespace is refused; the message code is
                        // built from the error enum and shown with the MG_BND_0171 message.
                        string message = CreateWarningMessage(CDtDefines.DtErrorCode.InvalidStampName);
                        CDtMessageBox.ShowMessageBox(this, "MG_BND_0171", new[] { message });
                        this.StampNameTextBox.Focus();
                        this.StampNameTextBox.SelectAll();
                        isSubmit = false;
                    }
                    // スタンプ名の重複
                    if (isSubmit)
                    {
                        // Asks the facade whether a registered stamp already uses the typed name.
                        CDtFacadeAccessAgent fcade = m_dialogUtility.GetFacadeAccessAgent();
                        bool isResult = fcade.IsExistRegisterStampName(this.SettingsData.StampName.Text);
                        // In New mode any existing match is a conflict. In Edit mode a match
                        // counts only when the name differs from the original. For example,
                        // editing stamp "A" and keeping "A" passes, but renaming it to an existing
                        // "B" is refused.
                        if ((StartupMode == DtEditStampMode.New && isResult) ||
                            (StartupMode == DtEditStampMode.Edit && (this.SettingsData.StampName.Text != m_beforeStampName) && isResult))
                        {
                            string message = CreateWarningMessage(CDtDefines.DtErrorCode.InvalidStampNameUnique);
                            CDtMessageBox.ShowMessageBox(this, "MG_BND_0172", new[] { message });
                            this.StampNameTextBox.Focus();
                            this.StampNameTextBox.SelectAll();
                            isSubmit = false;
                        }
                    }


                    if (isSubmit)
                    {
                        // テキストスタンプの場合スタンプ文字列が未入力
                        if (this.SettingsData.StampType.SelectedItem == DtStampDataType.Text)
                        {
                            // Only a text stamp needs text. An image stamp with an empty text
                            // setting passes this check.
                            if (string.IsNullOrWhiteSpace(this.SettingsData.StampText.Text))
                            {
                                string message = CreateWarningMessage(CDtDefines.DtErrorCode.StampTextError);
                                CDtMessageBox.ShowMessageBox(this, "MG_BND_0190", new[] { message });
                                this.StampTextBox.Focus();
                                this.StampTextBox.SelectAll();
                                isSubmit = false;
                            }
                        }
                    }

                    // テキストスタンプの場合フォント名が未指定
                    if (isSubmit)
                    {
                        if (this.SettingsData.StampType.SelectedItem == DtStampDataType.Text)
                        {
                            // A text stamp needs a selected font with a non-empty name. Either a
                            // missing selection or an empty name shows MG_BND_0188 and focuses the
                            // font list.
                            if (this.SettingsData.FontName.SelectedItem == null || string.IsNullOrEmpty(this.SettingsData.FontName.SelectedItem.Name))
                            {
                                string message = CreateWarningMessage(CDtDefines.DtErrorCode.FontNameError);
                                CDtMessageBox.ShowMessageBox(this, "MG_BND_0188", new[] { message });
                                this.FontNameComboBox.Focus();
                                isSubmit = false;
                            }
                        }
                    }

                    // イメージスタンプの場合ファイル名が未指定、存在しないファイル
                    if (isSubmit)
                    {
                        if (this.SettingsData.StampType.SelectedItem == DtStampDataType.Image)
                        {
                            // File.Exists returns false for a null, empty or malformed path as
                            // well as a missing file, so an empty file name field also leads to
                            // the invalid-file message.
                            if (!File.Exists(this.SettingsData.FileName.Text))
                            {
                                // イメージファイルの指定エラー
                                invalidStampImageFile();
                                isSubmit = false;
                            }
                            else
                            {
                                // イメージ指定ファイル読み込み確認
                                bool isRead = false;
                                // Opening the file for reading and closing it straight away checks
                                // that it can be read. Missing permission or a lock only sets a
                                // flag here, because the extension check below is reported first.
                                try
                                {
                                    // イメージファイルオープン
                                    using (File.OpenRead(this.SettingsData.FileName.Text)) { }
                                }
                                catch (UnauthorizedAccessException)
                                {
                                    // 権限不足
                                    isRead = true;
                                }
                                catch (IOException)
                                {
                                    // 読み込み不可（ロック中など）
                                    isRead = true;
                                }

                                // イメージファイルの拡張子取得
                                FileInfo sPath = new FileInfo(this.SettingsData.FileName.Text);

                                // 拡張子を大文字に
                                var extension = sPath.Extension.ToUpperInvariant();
                                // サポートされている拡張子
                                var supportedExtensions = m_dialogUtility.GetFacadeAccessAgent().GetSupportStampImageExtensions();
                                // The extension from FileInfo includes the leading dot, for
                                // example ".PNG" for "logo.png", and it is compared without regard
                                // to case against the list the facade supplies.
                                bool result = false;
                                foreach (string s in supportedExtensions)
                                {
                                    // Stops at the first supported extension that matches.
                                    if (string.Equals(s, extension, StringComparison.OrdinalIgnoreCase))
                                    {
                                        result = true;
                                        break;
                                    }
                                }

                                // 拡張子がサポート外の場合
                                if (!result)
                                {
                                    // サポートしていない画像フォーマット
                                    invalidStampImageFileSupprt(true);
                                    // An unsupported extension is reported before a read failure,
                                    // so a locked file with an unsupported extension shows the
                                    // format message.
                                    isSubmit = false;
                                }
                                // 読み込み権限不足、またはロック中などで読み込めない場合
                                else if (isRead)
                                {
                                    // 指定されたデータファイルの指定エラー
                                    invalidStampImageFile();
                                    // The extension is supported but the earlier read probe
                                    // failed, so the invalid-file message is shown and focus moves
                                    // to the file name box.
                                    isSubmit = false;
                                }
                                else
                                {
                                    // プレビュー更新
                                    this.updateStampPreview();

                                    // プレビューイメージが存在しない場合
                                    if (this.SettingsData.PreviewStampImage == null)
                                    {
                                        // サポートしていない画像フォーマット
                                        invalidStampImageFileSupprt(true);
                                        // The file exists, can be read and has a supported
                                        // extension, but the facade still produced no preview. It
                                        // is then treated as an unsupported image format.
                                        isSubmit = false;
                                    }
                                }
                            }
                        }
                    }

                    //スタンプオブジェクト設定
                    if (isSubmit)
                    {
                        // The finished stamp is built from the current settings through the same
                        // getters the preview uses, so what is saved matches what was last shown.
                        if (this.SettingsData.StampType.SelectedItem == DtStampDataType.Text)
                        {
                            this._completedStampData = this.getTextStamp();
                        }
                        else if (this.SettingsData.StampType.SelectedItem == DtStampDataType.Image)
                        {
                            this._completedStampData = this.getImageStamp();
                        }

                        // On a window opened with ShowDialog, setting DialogResult closes it and
                        // returns true to the caller, which can then read CompletedStampData.
                        DialogResult = true;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".okButtonClickHandler", null);
            }

        }

        /// <summary>
        /// スタンプ種類ラジオボタンの選択状態変更イベントハンドラ
        /// </summary>
        /// <param name="i_sender">イベントの発行元のオブジェクト</param>
        /// <param name="i_args">プロパティの値の変更情報</param>
        private void changeStampTypeEventHandler( object i_sender, PropertyChangedEventArgs i_args )
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".changeStampTypeEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                // SelectedItem already holds the new type when this runs, but PositionXValue and
                // PositionYValue still hold the old type's position. Those values are saved into
                // the old type's own fields before the new type's values are restored.
                if (this.SettingsData.StampType.SelectedItem == DtStampDataType.Text)
                {
                    // テキスト
                    var imageStampData = this.getImageStamp();    

                    // getImageStamp reads the position currently on screen, which still belongs to
                    // the image stamp, and keeps it for a later switch back.
                    this.SettingsData.PositionXImageValue = imageStampData.PositionX;   //挿入位置X方向
                    this.SettingsData.PositionYImageValue = imageStampData.PositionY;   //挿入位置Y方向


                    // Restores the position the text stamp had when the user last switched away
                    // from it, or its loaded value.
                    this.SettingsData.PositionXValue = this.SettingsData.PositionXTextValue;        //挿入位置X方向
                    this.SettingsData.PositionYValue = this.SettingsData.PositionYTextValue;        //挿入位置Y方向
                    // Opacity is worked out from the text transparency, for example 40 becomes
                    // 0.6, because the sliders only update it when they move.
                    this.SettingsData.OpacityValue = toOpacity(this.SettingsData.TransparencyTextValue);        //表示透過度

                    // Restores the angle that was parked in StampTextData when switching to image.
                    // Image stamps always leave AngleValue at 0.
                    this.SettingsData.AngleValue = this.StampTextData.Angle;                  //文字列回転の角度
                    
                    this.TextStampPanel.Visibility = Visibility.Visible;
                    this.ImageStampPanel.Visibility = Visibility.Hidden;

                }
                else if (this.SettingsData.StampType.SelectedItem == DtStampDataType.Image)
                {
                    // イメージ
                    var textStampData = this.getTextStamp();    

                    // The text stamp's current on-screen position is kept in its own fields so it
                    // comes back if the user switches to text again.
                    this.SettingsData.PositionXTextValue = textStampData.PositionX;     //挿入位置X方向
                    this.SettingsData.PositionYTextValue = textStampData.PositionY;     //挿入位置Y方向

                    // Shows the position kept for the image stamp, either from loading or from the
                    // last switch away from image.
                    this.SettingsData.PositionXValue = this.SettingsData.PositionXImageValue;       //挿入位置X方向
                    this.SettingsData.PositionYValue = this.SettingsData.PositionYImageValue;       //挿入位置Y方向
                    // Opacity now follows the image transparency value instead of the text one.
                    this.SettingsData.OpacityValue = toOpacity(this.SettingsData.TransparencyImageValue);         //表示透過度

                    // The text angle is stored in StampTextData, the object loaded in the
                    // constructor, before AngleValue is cleared. A later switch back to text reads
                    // it from there.
                    this.StampTextData.Angle = this.SettingsData.AngleValue;             //文字列回転の角度
                    // Image stamps are previewed without rotation, so the shared angle value is
                    // zeroed while the image type is active.
                    this.SettingsData.AngleValue = 0;

                    this.TextStampPanel.Visibility = Visibility.Hidden;
                    this.ImageStampPanel.Visibility = Visibility.Visible;
                }

                // プレビュー更新
                this.updateStampPreview();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".changeStampTypeEventHandler", null);
            }
        }

        /// <summary>
        /// スタンプ拡大方法ラジオボタンの選択状態変更イベントハンドラ
        /// </summary>
        /// <param name="i_sender">イベントの発行元のオブジェクト</param>
        /// <param name="i_args">プロパティの値の変更情報</param>
        private void changeZoomTypeEventHandler( object i_sender, PropertyChangedEventArgs i_args )
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".changeZoomTypeEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                // Original and FitPaper both work out the size themselves, so the zoom box is
                // disabled for both.
                if (this.SettingsData.ImageScaling.SelectedItem == DtStampImageScaling.Original)
                {
                    this.ZoomupCtrl.IsEnabled = false;
                }
                else if (this.SettingsData.ImageScaling.SelectedItem == DtStampImageScaling.FitPaper)
                {
                    this.ZoomupCtrl.IsEnabled = false;
                }
                else if (this.SettingsData.ImageScaling.SelectedItem == DtStampImageScaling.Free)
                {
                    this.ZoomupCtrl.IsEnabled = true;
                }

                // The preview is redrawn in every case, because the scaling mode changes the ratio
                // and scale used by updateStampPreview.
                updateStampPreview();  
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".changeZoomTypeEventHandler", null);
            }
        }

        /// <summary>
        /// 回転角度方法ラジオボタンの選択状態変更イベントハンドラ
        /// </summary>
        /// <param name="i_sender">イベントの発行元のオブジェクト</param>
        /// <param name="i_args">プロパティの値の変更情報</param>
        private void changeAngleTypeEventHandler(object i_sender, PropertyChangedEventArgs i_args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".changeAngleTypeEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);
                
                // Both fixed 90-degree angle types reset the free angle to 0 and lock the angle
                // inputs, so a leftover free angle is not combined with the fixed rotation.
                if (this.SettingsData.AngleType.SelectedItem == DtStampAngleType.RightUp)
                {
                    // 左に９０度にした場合
                    this.SettingsData.AngleValue = 0;

                    // グリッド上の回転角コントロールを使用不可
                    this.DegreenumericUpDownCtrl.IsEnabled = false;
                    // The slider is disabled together with the numeric box so the two angle inputs
                    // always share the same enabled state.
                    this.RotateSlider.IsEnabled = false;
                }
                else if (this.SettingsData.AngleType.SelectedItem == DtStampAngleType.RightDown)
                {
                    // 右に９０度にした場合
                    this.SettingsData.AngleValue = 0;

                    // グリッド上の回転角コントロールを使用不可
                    this.DegreenumericUpDownCtrl.IsEnabled = false;
                    // Same lock as for RightUp: the angle is fixed by the selected type, so both
                    // free-angle inputs are disabled.
                    this.RotateSlider.IsEnabled = false;
                }
                else if (this.SettingsData.AngleType.SelectedItem == DtStampAngleType.Free)
                {
                    // 自由角度の場合
                    // グリッド上の回転角コントロールを使用可能
                    this.DegreenumericUpDownCtrl.IsEnabled = true;
                    // Free re-enables both angle inputs but keeps the current AngleValue, which is
                    // 0 if a fixed type was chosen before.
                    this.RotateSlider.IsEnabled = true;
                }
                // プレビュー更新
                updateStampPreview();  
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".changeAngleTypeEventHandler", null);
            }
        }
        
        /// <summary>
        /// 参照ボタンクリック時のイベントハンドラー
        /// </summary>
        /// <param name="i_sender">イベントの発行元のオブジェクト</param>
        /// <param name="i_args">イベントデータ</param>
        private void referenceButtonClickEventHandler(object i_sender, RoutedEventArgs i_args)
        {
            // The button press is logged as a command before the function start entry.
            try
            {
                CDtDefines.Logger.LogCommand( this.GetType().FullName + "." + CIwLogger.GetMethodName( "referenceButtonClickEventHandler" ), string.Empty );

                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".referenceButtonClickEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                // ファイルダイアログ
                OpenFileDialog OpenFileDialog = new OpenFileDialog();

                // Each description string from the resources is paired with its pattern, giving
                // bmp, jpeg, tiff, png, gif and a final all-images entry taken from CDtExtensions.
                OpenFileDialog.Filter =
                    this.m_dialogUtility.ResourceManager.FindResource("GL_BND_0074_0002") as string + @"|*.bmp|" +
                    this.m_dialogUtility.ResourceManager.FindResource("GL_BND_0074_0003") + @"|*.jpeg;*.jpg|" +
                    this.m_dialogUtility.ResourceManager.FindResource("GL_BND_0074_0004") + @"|*.tiff;*.tif|" +
                    this.m_dialogUtility.ResourceManager.FindResource("GL_BND_0074_0005") + @"|*.png|" +
                    this.m_dialogUtility.ResourceManager.FindResource("GL_BND_0074_0006") + @"|*.gif|" +
                    this.m_dialogUtility.ResourceManager.FindResource("GL_BND_0074_0007") + CDtExtensions.AllImageFileter;

                // FilterIndex counts from 1, so 6 picks the sixth pair, the all-images entry, as
                // the default.
                OpenFileDialog.FilterIndex = 6;
                OpenFileDialog.Title = this.m_dialogUtility.ResourceManager.FindResource("GL_BND_0074_0001") as string;

                // ShowDialog returns a nullable bool, and only an explicit true (a file was
                // chosen) is acted on; a cancelled dialog leaves the settings unchanged.
                if (OpenFileDialog.ShowDialog() == true)
                {
                    // Setting the file name raises a change on the file name setting. The explicit
                    // refresh below makes sure the preview has been built before the null check.
                    this.SettingsData.FileName.Text = OpenFileDialog.FileName;

                    // プレビュー更新
                    this.updateStampPreview();

                    // プレビューイメージが存在しない場合
                    if (this.SettingsData.PreviewStampImage == null)
                    {
                        // ファイル名を未指定
                        this.SettingsData.FileName.Text = string.Empty;
                        // サポートしていない画像フォーマット
                        invalidStampImageFileSupprt(false);
                    }

                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".referenceButtonClickEventHandler", null);
            }
        }

        /// <summary>
        /// 中央ボタンイベント
        /// </summary>
        /// <param name="i_sender">イベントの発行元のオブジェクト</param>
        /// <param name="i_args">イベントデータ</param>
        private void centerButtonClickEventHandler( object i_sender, RoutedEventArgs i_args )
        {
            try
            {
                CDtDefines.Logger.LogCommand( this.GetType().FullName + "." + CIwLogger.GetMethodName( "centerButtonClickEventHandler" ), string.Empty );

                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".centerButtonClickEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                // Zero on both axes means the stamp sits at the canvas origin computed by
                // updateStampPreview, that is, centred. The shared property handler does not
                // redraw on these two properties.
                this.SettingsData.PositionXValue = 0;
                this.SettingsData.PositionYValue = 0;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".centerButtonClickEventHandler", null);
            }
        }

        /// <summary>
        /// 太字ボタンイベント
        /// </summary>
        /// <param name="i_sender">イベントの発行元のオブジェクト</param>
        /// <param name="i_args">イベントデータ</param>
        private void boldButtonClickEventHandler( object i_sender, RoutedEventArgs i_args )
        {
            // Sets FontStyle from both toggle buttons at once, so the result is the same whichever
            // of the two was clicked.
            try
            {
                CDtDefines.Logger.LogCommand( this.GetType().FullName + "." + CIwLogger.GetMethodName( "boldButtonClickEventHandler" ), string.Empty );

                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".boldButtonClickEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                // スタイルを決定する
                if (this.BoldButton.IsChecked == true && this.ItalicButton.IsChecked == true)
                {
                    // Both checked gives the combined flag value Bold | Italic. Bold only gives
                    // Bold, italic only gives Italic, and neither gives Normal, as the branches
                    // below show.
                    this.SettingsData.FontStyle = (DtFontStyle.Bold | DtFontStyle.Italic);
                }
                else if (this.BoldButton.IsChecked == true && this.ItalicButton.IsChecked == false)
                {
                    this.SettingsData.FontStyle = DtFontStyle.Bold;
                }
                else if (this.BoldButton.IsChecked == false && this.ItalicButton.IsChecked == true)
                {
                    this.SettingsData.FontStyle = DtFontStyle.Italic;
                }
                else
                {
                    this.SettingsData.FontStyle = DtFontStyle.Normal;
                }

                // プレビュー更新
                this.updateStampPreview();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".boldButtonClickEventHandler", null);
            }
        }

        /// <summary>
        /// 斜体ボタンイベント
        /// </summary>
        /// <param name="i_sender">イベントの発行元のオブジェクト</param>
        /// <param name="i_args">イベントデータ</param>
        private void italicButtonClickEventHandler( object i_sender, RoutedEventArgs i_args )
        {
            // Same four-way mapping as the bold handler, which keeps FontStyle in step no matter
            // which button changed.
            try
            {
                CDtDefines.Logger.LogCommand( this.GetType().FullName + "." + CIwLogger.GetMethodName( "italicButtonClickEventHandler" ), string.Empty );

                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".italicButtonClickEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                // スタイルを決定する
                if (this.BoldButton.IsChecked == true && this.ItalicButton.IsChecked == true)
                {
                    // Bold and italic together are stored as one combined flag value.
                    this.SettingsData.FontStyle = (DtFontStyle.Bold | DtFontStyle.Italic);
                }
                else if (this.BoldButton.IsChecked == true && this.ItalicButton.IsChecked == false)
                {
                    this.SettingsData.FontStyle = DtFontStyle.Bold;
                }
                else if (this.BoldButton.IsChecked == false && this.ItalicButton.IsChecked == true)
                {
                    this.SettingsData.FontStyle = DtFontStyle.Italic;
                }
                else
                {
                    this.SettingsData.FontStyle = DtFontStyle.Normal;
                }

                // プレビュー更新
                this.updateStampPreview();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".italicButtonClickEventHandler", null);
            }
        }

        /// <summary>
        /// 水平方向スライダープロパティ変更時ハンドラ
        /// </summary>
        /// <param name="i_sender">イベントの発行元のオブジェクト</param>
        /// <param name="i_args">プロパティの値の変更情報</param>
        private void horizontalSliderValueChangedEventHandler( object i_sender, RoutedPropertyChangedEventArgs<double> i_args )
        {
            try
            {
                CDtDefines.Logger.LogCommand( this.GetType().FullName + "." + CIwLogger.GetMethodName( "horizontalSliderValueChangedEventHandler" ), string.Empty );

                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".horizontalSliderValueChangedEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                // The slider value is a percentage of the canvas width measured from the centring
                // origin. For example, with originX 100, width 300 and value 20, the left edge is
                // 100 + 300 * 0.2 = 160, cut to an int.
                this.SettingsData.StampLeftValue = (int)(m_canvasOriginX + (m_canvasWidth * (i_args.NewValue / 100)));
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".horizontalSliderValueChangedEventHandler", null);
            }
        }

        /// <summary>
        /// 垂直方向スライダープロパティ変更時ハンドラ
        /// </summary>
        /// <param name="i_sender">イベントの発行元のオブジェクト</param>
        /// <param name="i_args">プロパティの値の変更情報</param>
        private void verticalSliderValueChangedEventHander( object i_sender, RoutedPropertyChangedEventArgs<double> i_args )
        {
            try
            {
                CDtDefines.Logger.LogCommand( this.GetType().FullName + "." + CIwLogger.GetMethodName( "verticalSliderValueChangedEventHander" ), string.Empty );

                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".verticalSliderValueChangedEventHander", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                // Vertical percentages are subtracted, so positive values move the stamp up. For
                // example, with originY 80, height 200 and value 25, the top is 80 - 50 = 30.
                this.SettingsData.StampTopValue = (int)(m_canvasOriginY - (m_canvasHeight * (i_args.NewValue / 100)));
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".verticalSliderValueChangedEventHander", null);
            }
        }

        /// <summary>
        /// 透過量スライダー（テキスト）値変更ハンドラ
        /// </summary>
        /// <param name="i_sender">イベントの発行元のオブジェクト</param>
        /// <param name="i_args">プロパティの値の変更情報</param>
        private void transparencyTextSliderValueChangedEventHandler( object i_sender, RoutedPropertyChangedEventArgs<double> i_args )
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".transparencyTextSliderValueChangedEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                // The slider gives transparency from 0 to 100. toOpacity turns it into a 0 to 1
                // opacity, for example 25 gives 0.75, and the int cast drops any fraction before
                // storing the text value.
                this.SettingsData.OpacityValue = toOpacity(i_args.NewValue);
                this.SettingsData.TransparencyTextValue = (int)i_args.NewValue;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".transparencyTextSliderValueChangedEventHandler", null);
            }
        }

        /// <summary>
        /// 透過量スライダー（イメージ）値変更ハンドラ
        /// </summary>
        /// <param name="i_sender">イベントの発行元のオブジェクト</param>
        /// <param name="i_args">プロパティの値の変更情報</param>
        private void transparencyImageSliderValueChangedEventHandler(object i_sender, RoutedPropertyChangedEventArgs<double> i_args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".transparencyImageSliderValueChangedEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                // Same conversion as the text slider, but the result goes into the image
                // transparency field that getImageStamp reads.
                this.SettingsData.OpacityValue = toOpacity(i_args.NewValue);
                this.SettingsData.TransparencyImageValue = (int)i_args.NewValue;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".transparencyImageSliderValueChangedEventHandler", null);
            }
        }

        /// <summary>
        /// 編集対象データ変更ハンドラ
        /// </summary>
        /// <param name="i_sender">イベントの発行元のオブジェクト</param>
        /// <param name="i_args">プロパティの値の変更情報</param>
        private void propertyChangedEditStampDialogEventHandler( object i_sender, PropertyChangedEventArgs i_args )
        {
            try
            {
                // Logs the sender and the changed property of the settings event.
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".propertyChangedEditStampDialogEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                // フォント名変更を伴うとき、太字・斜体の制御
                if (i_args.PropertyName == CDtSelectableControlData<CDtFontNameItemData>.PROPERTY_NAME_SELECTED_ITEM)
                {
                    // Only a change of selected item, such as a new font choice, runs the bold and
                    // italic check. Other property names skip it.
                    this.refreshFontStyleControls();
                }

                // PreviewStampImage変更でStampTopValue、StampLeftValueを更新しているので
                // PreviewStampImageの変更でプレビュー更新はしない。  
                if(    ( i_args.PropertyName != CDtMakeStampData.PROPERTY_NAME_PREVIEW_STAMP_IMAGE)
                    && ( i_args.PropertyName != CDtMakeStampData.PROPERTY_NAME_PREVIEW_IMAGE)
                    && ( i_args.PropertyName != CDtMakeStampData.PROPERTY_NAME_STAMPLEFT_VALUE)
                    && ( i_args.PropertyName != CDtMakeStampData.PROPERTY_NAME_STAMPTOP_VALUE)
                    && ( i_args.PropertyName != CDtMakeStampData.PROPERTY_NAME_POSITIONX_VALUE)
                    && ( i_args.PropertyName != CDtMakeStampData.PROPERTY_NAME_POSITIONY_VALUE)
                    && ( i_args.PropertyName != CDtMakeStampData.PROPERTY_NAME_IMAGE_SCALE_VALUE)
                    && ( i_args.PropertyName != CDtMakeStampData.PROPERTY_NAME_ANGLE_VALUE)
                    && ( i_args.PropertyName != CDtMakeStampData.PROPERTY_NAME_TRANSPARENCY_TEXT_VALUE)
                    && ( i_args.PropertyName != CDtMakeStampData.PROPERTY_NAME_OPACITY_VALUE) )
                {
                    // The names excluded above are those that updateStampPreview writes itself,
                    // such as PreviewStampImage, StampLeftValue, StampTopValue and
                    // ImageScaleValue, or that the sliders and position boxes keep up to date.
                    // Redrawing on them would start the preview again from inside itself.
                    this.updateStampPreview();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".propertyChangedEditStampDialogEventHandler", null);
            }
        }

        /// <summary>
        /// エスケープキーでのボタンフォーカス移動時のイベントハンドラー
        /// </summary>
        /// <param name="i_sender">イベントの発行元のオブジェクト</param>
        /// <param name="i_args">キーボードフォーカスの変更についての情報</param>
        private void lostFocusControlsEventHandler( object i_sender, KeyboardFocusChangedEventArgs i_args )
        {
            try
            {
                // The focus change is logged as a command before the function start entry.
                CDtDefines.Logger.LogCommand( this.GetType().FullName + "." + CIwLogger.GetMethodName( "lostFocusControlsEventHandler" ), string.Empty );

                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".lostFocusControlsEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                // ダイアログキャンセル時またはエスケープキーによるフォーカス移動時
                if ( !Object.ReferenceEquals( i_args.NewFocus , this.CancelButton ) )
                {
                    // プレビュー更新
                    this.updateStampPreview();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".lostFocusControlsEventHandler", null);
            }
        }

        /// <summary>
        /// 文字情報：フォントサイズ エスケープキーでのボタンフォーカス移動時のイベントハンドラー
        /// </summary>
        /// <param name="i_sender">イベントの発行元のオブジェクト</param>
        /// <param name="i_args">キーボードフォーカスの変更についての情報</param>
        private void lostFocusFontSizeControlsEventHandler( object i_sender, KeyboardFocusChangedEventArgs i_args )
        {
            try
            {
                CDtDefines.Logger.LogCommand( this.GetType().FullName + "." + CIwLogger.GetMethodName( "lostFocusFontSizeControlsEventHandler" ), string.Empty );

                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".lostFocusFontSizeControlsEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                // Used for the font size box. Validation runs only when focus is not going to
                // Cancel and the element losing focus is not the box itself, for example an inner
                // text field losing focus.
                CDtDecimalNumericUpDownBox decimalNumericUpDownBox = i_sender as CDtDecimalNumericUpDownBox;

                if ( !Object.ReferenceEquals( i_args.NewFocus , this.CancelButton ) && !Object.ReferenceEquals( i_args.OldFocus , decimalNumericUpDownBox ) )
                {
                    bool valid = true;
                    // ValidateText is the box's own check of the typed text against its limits.
                    if ( !decimalNumericUpDownBox.ValidateText() )
                    {
                        string message = CreateWarningMessage( CDtDefines.DtErrorCode.InvalidFontSizeError );
                        CDtMessageBox.ShowMessageBox( this , "MG_BND_0126" , new[] { message } );
                        valid = false;
                    }
                    if(valid)
                    {
                        // A valid entry is written back in the box's normal number format.
                        decimalNumericUpDownBox.SetTextByValue();
                    }
                    else
                    {
                        // For an invalid entry, RoundText is applied first, then focus goes back
                        // to the box with its text selected. Marking the preview event handled
                        // cancels the focus move, so the user cannot leave the field.
                        decimalNumericUpDownBox.RoundText();
                        // メッセージON状態で問題ある方に遷移した場合は、対象値を選択する。
                        decimalNumericUpDownBox.Focus();
                        decimalNumericUpDownBox.SelectAll();
                        // Because the move is cancelled, OkButton.Focus in the OK handler returns
                        // false while this field is invalid, and the submission stops.
                        i_args.Handled = true;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".lostFocusFontSizeControlsEventHandler", null);
            }
        }

        /// <summary>
        /// 透過量スライダー（テキスト、イメージ）ダイアログ コントロールフォーカス外れハンドラ
        /// </summary>
        /// <param name="i_sender">イベントの発行元のオブジェクト</param>
        /// <param name="i_args">キーボードフォーカスの変更についての情報</param>
        private void lostFocusTransparencyControlsEventHandler( object i_sender, KeyboardFocusChangedEventArgs i_args )
        {
            try
            {
                CDtDefines.Logger.LogCommand( this.GetType().FullName + "." + CIwLogger.GetMethodName( "lostFocusTransparencyControlsEventHandler" ), string.Empty );

                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".lostFocusTransparencyControlsEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                // Shared by the text and image transparency boxes. It follows the same skip
                // conditions and revert pattern as the font size check, with the transparency
                // range message.
                CDtDecimalNumericUpDownBox decimalNumericUpDownBox = i_sender as CDtDecimalNumericUpDownBox;
                if ( !Object.ReferenceEquals( i_args.NewFocus , this.CancelButton ) && !Object.ReferenceEquals( i_args.OldFocus , decimalNumericUpDownBox ) )
                {
                    bool valid =  true;

                    // A failed range check shows MG_BND_0164 with the transparency range code
                    // before the entry is reverted.
                    if ( !decimalNumericUpDownBox.ValidateText() )
                    {
                        string message = CreateWarningMessage( CDtDefines.DtErrorCode.InvalidTransparencyRange );
                        CDtMessageBox.ShowMessageBox( this , "MG_BND_0164" , new[] { message } );
                        valid = false;
                    }

                    if (valid)
                    {
                        decimalNumericUpDownBox.SetTextByValue();
                    }
                    else
                    {
                        // Rounding, refocusing, selecting and marking the event handled keep focus
                        // on the invalid transparency box.
                        decimalNumericUpDownBox.RoundText();
                        // メッセージON状態で問題ある方に遷移した場合は、対象値を選択する。
                        decimalNumericUpDownBox.Focus();
                        decimalNumericUpDownBox.SelectAll();
                        i_args.Handled = true;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".lostFocusTransparencyControlsEventHandler", null);
            }
        }

        /// <summary>
        /// 回転角度の値変更（角度入力）触り値が外れたとき呼ばれる
        /// </summary>
        /// <param name="i_sender">イベントの発行元のオブジェクト</param>
        /// <param name="i_args">キーボードフォーカスの変更についての情報</param>
        private void lostFocusAngleControlsEventHandler(object i_sender, KeyboardFocusChangedEventArgs i_args)
        {
            try
            {
                CDtDefines.Logger.LogCommand( this.GetType().FullName + "." + CIwLogger.GetMethodName( "lostFocusAngleControlsEventHandler" ), string.Empty );

                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".lostFocusAngleControlsEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);
                
                // The angle box uses the same pattern, with the angle range message. The limits
                // come from AngleMin and AngleMax, -180 to 180, set in the constructor.
                CDtDecimalNumericUpDownBox decimalNumericUpDownBox = i_sender as CDtDecimalNumericUpDownBox;
                if (!Object.ReferenceEquals(i_args.NewFocus, this.CancelButton) && !Object.ReferenceEquals(i_args.OldFocus, decimalNumericUpDownBox))
                {
                    bool valid = true;
                    if (!decimalNumericUpDownBox.ValidateText())
                    {
                        string message = CreateWarningMessage(CDtDefines.DtErrorCode.InvalidStampAngleRange);
                        CDtMessageBox.ShowMessageBox(this, "MG_BND_0166", new[] { message });
                        valid = false;
                    }
                    if (valid)
                    {
                        decimalNumericUpDownBox.SetTextByValue();
                    }
                    else
                    {
                        // Handling the event keeps focus in the angle box until the entry is
                        // valid.
                        decimalNumericUpDownBox.RoundText();
                        // メッセージON状態で問題ある方に遷移した場合は、対象値を選択する。
                        decimalNumericUpDownBox.Focus();
                        decimalNumericUpDownBox.SelectAll();
                        i_args.Handled = true;
                    }
                }
            }
            finally
            { 
                CDtDefines.Logger.LogLocalFunctionEnd( LOG_CLASS_NAME + ".lostFocusAngleControlsEventHandler", null );
            }
        }

        /// <summary>
        /// 拡大率の値変更（角度入力）触り値が外れたとき呼ばれる
        /// </summary>
        /// <param name="i_sender">イベントの発行元のオブジェクト</param>
        /// <param name="i_args">キーボードフォーカスの変更についての情報</param>
        private void lostFocusZoomControlsEventHandler(object i_sender, KeyboardFocusChangedEventArgs i_args)
        {
            try
            {
                CDtDefines.Logger.LogCommand( this.GetType().FullName + "." + CIwLogger.GetMethodName( "lostFocusZoomControlsEventHandler" ), string.Empty );

                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".lostFocusZoomControlsEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);
                
                // The zoom box uses the same pattern, with the zoom range message, checked against
                // ZoomMin and ZoomMax of 50 to 200.
                CDtDecimalNumericUpDownBox decimalNumericUpDownBox = i_sender as CDtDecimalNumericUpDownBox;
                if (!Object.ReferenceEquals(i_args.NewFocus, this.CancelButton) && !Object.ReferenceEquals(i_args.OldFocus, decimalNumericUpDownBox))
                {
                    bool valid = true;
                    if (!decimalNumericUpDownBox.ValidateText())
                    {
                        string message = CreateWarningMessage(CDtDefines.DtErrorCode.InvalidStampZoomRange);
                        CDtMessageBox.ShowMessageBox(this, "MG_BND_0186", new[] { message });
                        valid = false;
                    }
                    if (valid)
                    {
                        decimalNumericUpDownBox.SetTextByValue();
                    }
                    else
                    {
                        // As in the other checks, the rounded text stays selected and the focus
                        // move is cancelled.
                        decimalNumericUpDownBox.RoundText();
                        // メッセージON状態で問題ある方に遷移した場合は、対象値を選択する。
                        decimalNumericUpDownBox.Focus();
                        decimalNumericUpDownBox.SelectAll();
                        i_args.Handled = true;
                    }
                }
            }
            finally
            { 
                CDtDefines.Logger.LogLocalFunctionEnd( LOG_CLASS_NAME + ".lostFocusZoomControlsEventHandler", null );
            }
        }
        
        /// <summary>
        /// 位置指定X,Yのキー入力値触り値が外れたとき呼ばれる
        /// </summary>
        /// <param name="i_sender">イベントの発行元のオブジェクト</param>
        /// <param name="i_args">キーボードフォーカスの変更についての情報</param>
        private void lostFocusPositionControlsEventHandler(object i_sender, KeyboardFocusChangedEventArgs i_args)
        {
            try
            {
                CDtDefines.Logger.LogCommand( this.GetType().FullName + "." + CIwLogger.GetMethodName( "lostFocusPositionControlsEventHandler" ), string.Empty );

                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".lostFocusPositionControlsEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);
                
                // Shared by the X and Y position boxes, which allow -50 to 50 as set in the
                // constructor. An invalid entry shows MG_BND_0165.
                CDtDecimalNumericUpDownBox decimalNumericUpDownBox = i_sender as CDtDecimalNumericUpDownBox;
                if (!Object.ReferenceEquals(i_args.NewFocus, this.CancelButton) && !Object.ReferenceEquals(i_args.OldFocus, decimalNumericUpDownBox))
                {
                    bool valid = true;
                    if (!decimalNumericUpDownBox.ValidateText())
                    {
                        string message = CreateWarningMessage(CDtDefines.DtErrorCode.InvalidStampPositionRange);
                        CDtMessageBox.ShowMessageBox(this, "MG_BND_0165", new[] { message });
                        valid = false;
                    }
                    if (valid)
                    {
                        decimalNumericUpDownBox.SetTextByValue();
                    }
                    else
                    {
                        // The invalid position is rounded and selected, and handling the event
                        // keeps focus here.
                        decimalNumericUpDownBox.RoundText();
                        // メッセージON状態で問題ある方に遷移した場合は、対象値を選択する。
                        decimalNumericUpDownBox.Focus();
                        decimalNumericUpDownBox.SelectAll();
                        i_args.Handled = true;
                    }
                }
            }
            finally
            { 
                CDtDefines.Logger.LogLocalFunctionEnd( LOG_CLASS_NAME + ".lostFocusPositionControlsEventHandler", null );
            }
        }
        /// <summary>
        /// 種類(スタンプ種類)ラジオボタンアクセスキー入力時のイベントハンドラー
        /// </summary>
        /// <param name="i_sender">イベントの発行元のオブジェクト</param>
        /// <param name="i_args">アクセスキー押下時のイベントデータ</param>
        private void accessKeyPressedStampTypeEventHandler( object i_sender, AccessKeyPressedEventArgs i_args )
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".accessKeyPressedStampTypeEventHandler",
                                            "Argument1 = {0} : Argument2 = {1}",
                                            i_sender,
                                            i_args);

                // Acts only when a key is present and one of the two type radio buttons currently
                // has focus.
                if (null != i_args.Key)
                {
                    if (this.TextStampRadioButton.IsFocused || this.ImageStampRadioButton.IsFocused)
                    {
                        // When the key came from an access text label, focus moves to the
                        // StampType group control instead of staying on the radio button.
                        if (i_args.OriginalSource is AccessText)
                        {
                            this.StampType.Focus();
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".accessKeyPressedStampTypeEventHandler",
                                                 null);
            }
        }

        /// <summary>
        /// ダイアログクローズ時の処理
        /// </summary>
        /// <param name="i_sender">イベントの発行元のオブジェクト</param>
        /// <param name="i_e">ウィンドウのClosingイベントを格納しているイベントデータクラス</param>
        private void closingEventHandler(object i_sender, CancelEventArgs i_e)
        {
            try
            {
                // The lost-focus checks are detached before the window closes, so focus changes
                // during closing do not run the validation and show messages. The custom colours
                // are then handed back to the dialog utility, which provided them in setFontColor.
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".closingEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);

                //フォントサイズフォーカス外れるイベントを削除
                this.FontSizeUpDownCtrl.PreviewLostKeyboardFocus -= this.lostFocusFontSizeControlsEventHandler;
                //透過イベントフォーカス外れるイベントを削除
                this.TransparencynumericUpDownCtrl.PreviewLostKeyboardFocus -= this.lostFocusTransparencyControlsEventHandler;
                //回転角度フォーカス外れるイベントを削除
                this.DegreenumericUpDownCtrl.PreviewLostKeyboardFocus -= this.lostFocusAngleControlsEventHandler;
                //拡大率フォーカスイベントを削除
                this.ZoomupCtrl.PreviewLostKeyboardFocus -= this.lostFocusZoomControlsEventHandler;
                //透過イベントフォーカス外れるイベントを削除
                this.TransparencyNumericUpDownCtrl_Image.PreviewLostKeyboardFocus -= this.lostFocusTransparencyControlsEventHandler;
                //挿入位置X方向フォーカス外れるイベントを削除
                this.PointXDecimalNumericUpDownBox.PreviewLostKeyboardFocus -= this.lostFocusPositionControlsEventHandler;
                //挿入位置Y方向フォーカス外れるイベントを削除
                this.PointYDecimalNumericUpDownBox.PreviewLostKeyboardFocus -= this.lostFocusPositionControlsEventHandler;

                // カスタム色を設定する
                m_dialogUtility.SetCustomColors(FontColorPane.CustomColors);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".closingEventHandler", null);
            }

        }
        #endregion

        #region プライベートメソッド

        /// <summary>
        /// スタンプのフォント名一覧を設定
        /// </summary>
        private void setFontName()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart( LOG_CLASS_NAME + ".setFontName", null );

                // フォント名の一覧を取得
                var fontList = CDtModelFacade.GetStampFontNameAlternative();

                // 表示中のスタンプフォント名のデータを削除
                this.SettingsData.FontName.Items.Clear();
                // The list is cleared and refilled so it holds exactly the facade's fonts. This
                // has to run before setTextStamp, because selectFontName searches these items.
                foreach (CDtFontNameItemData font in fontList)
                {
                    // スタンプフォント名のデータを新規作成
                    this.SettingsData.FontName.Items.Add(font);
                }
            }
            catch (Exception ex)
            {
                // ロギング
                CDtDefines.Logger.LogErrorException(ex);

                // 再スロー
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".setFontName", null);
            }

        }

        /// <summary>
        /// スタンプのフォント色一覧を取得
        /// </summary>
        private void setFontColor()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart( LOG_CLASS_NAME + ".setFontColor", null );

                // フォント色のデータセットを取得
                var fontColorList = m_dialogUtility.GetFacadeAccessAgent().GetStampFontColorAlternative();

                // カスタムカラーのデータ作成に必要となるため、UIに対してDataContextを求める
                this.FontColorPane.DataContext = m_dialogUtility;

                // 表示中の描画色のデータを削除
                this.SettingsData.FontColor.Items.Clear();
                // Filled before setTextStamp runs, so selectFontColor can match the stamp's colour
                // against these entries or add a custom one.
                foreach (CDtColorItemData fontColor in fontColorList)
                {
                    // 描画色のデータを新規作成
                    this.SettingsData.FontColor.Items.Add(fontColor);
                }

                // カスタムカラーデータを作成
                this.FontColorPane.CustomColors = m_dialogUtility.GetCustomColors();
            }
            catch (Exception ex)
            {
                // ロギング
                CDtDefines.Logger.LogErrorException(ex);

                // 再スロー
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".setFontColor", null);
            }
        }

        /// <summary>
        /// スタンプの囲みの種類を設定
        /// </summary>
        private void setEnCircle()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".setEnCircle", null);

                // 囲み種類の一覧を取得
                var encircleList = m_dialogUtility.GetFacadeAccessAgent().GetStampEncircleAlternative();

                // 表示中の囲み種類のデータを削除
                this.SettingsData.Encircle.Items.Clear();
                // Filled before setTextStamp runs, because selectEncircle looks up the stamp's
                // encircle type in this list.
                foreach (var encircle in encircleList)
                {
                    // 囲みのデータを新規作成
                    this.SettingsData.Encircle.Items.Add(encircle);
                }
            }
            catch (Exception ex)
            {
                // ロギング
                CDtDefines.Logger.LogErrorException(ex);

                // 再スロー
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".setEnCircle", null);
            }

        }

        /// <summary>
        /// スタンプ(文字)情報
        /// </summary>
        /// <param name="i_stamp">スタンプ(文字)データ</param>
        private void setTextStamp(CDtStampDataText i_stamp)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".setTextStamp", "Argument1 = {0}", "CDtStampDataText");

                // The name and the shared position are written here and also by setImageStamp, so
                // whichever of the two runs last decides what is shown.
                this.SettingsData.StampName.Text = i_stamp.Name;                    //スタンプ名
                this.SettingsData.StampText.Text = i_stamp.Text;                    //文字列
                this.SettingsData.PositionXValue = i_stamp.PositionX;       //挿入位置X方向
                this.SettingsData.PositionYValue = i_stamp.PositionY;       //挿入位置Y方向
                // The text-only position copies are kept apart from the shared on-screen position
                // so they survive a switch to image and back.
                this.SettingsData.PositionXTextValue = i_stamp.PositionX;   //挿入位置X方向
                this.SettingsData.PositionYTextValue = i_stamp.PositionY;   //挿入位置Y方向
                // The raw transparency is stored for the text slider, and the matching opacity is
                // stored next to it.
                this.SettingsData.TransparencyTextValue = i_stamp.Transparent;     //表示透過度
                this.SettingsData.OpacityValue = toOpacity(i_stamp.Transparent);        //表示透過度

                this.SettingsData.FontSize = i_stamp.FontSize;                      //フォントサイズ
                // The stored angle type is cast to the enum, and the angle is cut to an int for
                // the settings.
                this.SettingsData.AngleType.SelectedItem = (DtStampAngleType)i_stamp.AngleType;                  //文字列回転の角度指定
                this.SettingsData.AngleValue = (int)i_stamp.Angle;                      //文字列回転の角度
    
                //スタイル:太字
                if ((i_stamp.FontStyle & DtFontStyle.Bold) != 0)       // 太字
                {
                    // Each style is checked by testing its bit in the flag value, so a stamp
                    // stored as Bold | Italic checks both items.
                    this.SettingsData.FontStyleBold.IsChecked =  true;
                }
                else
                {
                    this.SettingsData.FontStyleBold.IsChecked = false;
                }

                //スタイル:斜体
                if ((i_stamp.FontStyle & DtFontStyle.Italic) != 0)      // 斜体
                {
                    this.SettingsData.FontStyleItalic.IsChecked = true;
                }
                else
                {
                    this.SettingsData.FontStyleItalic.IsChecked = false;
                }
                
                //フォント色
                this.selectFontColor();
                //フォント名
                this.selectFontName();
                //囲み
                this.selectEncircle();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".setTextStamp", null);
            }
        }

        /// <summary>
        /// スタンプ(イメージ)情報
        /// </summary>
        /// <param name="i_stamp">スタンプ(イメージ)データ</param>
        private void setImageStamp(CDtStampDataImage i_stamp)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".setImageStamp", "Argument1 = {0}", "CDtStampDataImage");

                // The image-only fields, file name, scaling and zoom, are set together with the
                // shared name and position, and the position is also kept in the image-only
                // copies.
                this.SettingsData.StampName.Text = i_stamp.Name;                   //スタンプ名
                this.SettingsData.FileName.Text = i_stamp.ImageFile;               //ファイル名
                this.SettingsData.PositionXValue = i_stamp.PositionX;             //挿入位置X方向
                this.SettingsData.PositionYValue = i_stamp.PositionY;             //挿入位置Y方向
                this.SettingsData.PositionXImageValue = i_stamp.PositionX;           //挿入位置X方向
                this.SettingsData.PositionYImageValue = i_stamp.PositionY;             //挿入位置Y方向
                this.SettingsData.TransparencyImageValue = i_stamp.Transparent;           //表示透過度
                this.SettingsData.OpacityValue = toOpacity(i_stamp.Transparent);               //表示透過度
                this.SettingsData.ImageScaling.SelectedItem = i_stamp.ImageScaling;     //イメージ拡大方法
                // The zoom is cut to an int for the settings value.
                this.SettingsData.ZoomValue = (int)i_stamp.Zoom;                          //拡大率
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".setImageStamp", null);
            }
        }

        /// <summary>
        /// スタンプ(文字)情報取得
        /// </summary>
        /// <returns>スタンプ(文字)データ</returns>
        private CDtStampDataText getTextStamp()
        {
            // Builds a new text stamp from the values on screen. The OK handler, the type switch
            // and every preview refresh use it, so it must not change any settings itself.
            CDtStampDataText i_stamp = new CDtStampDataText();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".getTextStamp", null);

                // スタンプ名
                i_stamp.Name = this.SettingsData.StampName.Text;
                // 文字列
                i_stamp.Text = this.SettingsData.StampText.Text;
                // 挿入位置X方向
                i_stamp.PositionX = this.SettingsData.PositionXValue;   
                // 挿入位置Y方向
                i_stamp.PositionY = this.SettingsData.PositionYValue; 
                // 表示透過度
                i_stamp.Transparent = this.SettingsData.TransparencyTextValue;     
                // 文字列回転の角度
                i_stamp.Angle = this.SettingsData.AngleValue; 
                // 文字列回転の角度指定
                i_stamp.AngleType = this.SettingsData.AngleType.SelectedItem;        
                // フォントサイズ
                i_stamp.FontSize = this.SettingsData.FontSize;       

                // スタイルを決定する
                DtFontStyle fontStyle = DtFontStyle.Normal;
                // 太字
                if (this.SettingsData.FontStyleBold.IsEnabled
                    && this.SettingsData.FontStyleBold.IsChecked == true)

                {
                    // A style counts only if its item is both enabled and checked. For a font that
                    // cannot be bolded, refreshFontStyleControls disables the item, so Bold is
                    // left out even if a stale check remained.
                    fontStyle |= DtFontStyle.Bold;
                }
                // 斜体
                if (this.SettingsData.FontStyleItalic.IsEnabled
                    && this.SettingsData.FontStyleItalic.IsChecked == true)
                {
                    fontStyle |= DtFontStyle.Italic;
                }
                   
                // スタイル
                i_stamp.FontStyle = fontStyle;
               
                // フォント名
                if(this.SettingsData.FontName.SelectedItem != null)
                {
                // The displayed font name is converted to its invariant-culture form before it is
                // stored in the stamp.
                i_stamp.FontName = CDtFontManager.ConvertInvariantCultureFontName(this.SettingsData.FontName.SelectedItem.Name);
                }
                // 新しく選択したフォント名がない場合
                if(i_stamp.FontName == null)
                {
                    // 前に選択していたフォント名を取得する
                    i_stamp.FontName = CDtFontManager.ConvertInvariantCultureFontName(this.StampTextData.FontName);
                }

                // フォント色
                if (this.SettingsData.FontColor.SelectedItem != null)
                {
                // Colour and encircle are copied only when an item is selected; otherwise the new
                // stamp keeps its constructor defaults.
                i_stamp.FontColor = this.SettingsData.FontColor.SelectedItem.Color;
                }

                // 囲み
                if (this.SettingsData.Encircle.SelectedItem != null)
                { 
                i_stamp.EncircleType = this.SettingsData.Encircle.SelectedItem.EncircleType;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".getTextStamp", "Return = {0}", i_stamp);
            }

            return i_stamp;
        }

        /// <summary>
        /// スタンプ(イメージ)情報取得
        /// </summary>
        /// <returns>スタンプ(イメージ)データ</returns>
        private CDtStampDataImage getImageStamp()
        {
            // Builds a new image stamp from the shared position, the image transparency and the
            // scaling settings. Like getTextStamp, it only reads settings.
            CDtStampDataImage i_stamp = new CDtStampDataImage();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".getImageStamp", null);

                i_stamp.Name = this.SettingsData.StampName.Text;                   //スタンプ名
                i_stamp.ImageFile = this.SettingsData.FileName.Text;               //ファイル名
                i_stamp.PositionX = this.SettingsData.PositionXValue;              //挿入位置X方向
                i_stamp.PositionY = this.SettingsData.PositionYValue;              //挿入位置Y方向
                i_stamp.Zoom = this.SettingsData.ZoomValue;                        //拡大率
                i_stamp.Transparent = this.SettingsData.TransparencyImageValue;  //表示透過度
                i_stamp.ImageScaling = this.SettingsData.ImageScaling.SelectedItem;    //イメージ拡大方法
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".getImageStamp", "Return = {0}", i_stamp);
            }

            return i_stamp;
        }

        /// <summary>
        /// フォント名選択
        /// </summary>
        private void selectFontName()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".selectFontName", null);

                // フォント名が選択されている場合
                if (this.SettingsData.FontName.SelectedItem != null)
                {
                    // 現在の言語に対応したフォント名を取得
                    string fontName = StampTextData.FontName;
                    // Stored names may be in invariant form. They are converted to the current
                    // culture's name so they can match the display names in the list.
                    if (CDtFontManager.IsInvariantCultureFontName(StampTextData.FontName))
                    {
                        fontName = CDtFontManager.GetCurentCultureFontName(StampTextData.FontName);
                    }

                    // スタンプのフォント名一覧の内容をみて、現在のスタンプのフォント名と合致するもの場合
                    foreach (CDtFontNameItemData item in this.SettingsData.FontName.Items)
                    {
                        // The comparison is an exact, case-sensitive string match. The first match
                        // is selected; if none matches, the selection stays as it was.
                        if (item.Name.Equals(fontName))
                        {
                            // スタンプのフォント名一覧の該当の要素下を選択
                            this.SettingsData.FontName.SelectedItem = item;
                            // 処理終了
                            break;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".selectFontName", null);
            }
        }

        /// <summary>
        /// フォント色選択
        /// </summary>
        private void selectFontColor()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".selectFontColor", null);

                bool findFlg = false;
                foreach (CDtColorItemData item in this.SettingsData.FontColor.Items)
                {
                    // Colours are compared by their ARGB integer, so only an exact match on all
                    // four channels, alpha included, selects a preset.
                    if (StampTextData.FontColor.ToArgb().Equals(item.Color.ToArgb()))
                    {
                        this.SettingsData.FontColor.SelectedItem = item;
                        findFlg = true;
                        break;
                    }
                }
                if (!findFlg)
                {
                    // カスタムカラーに色を追加する
                    CDtColorItemData customColorItem = CDtColorItemData.CreateCustomColorItem(StampTextData.FontColor);
                    // A colour missing from the presets is added as a custom item and selected, so
                    // the stamp's exact colour is kept when it is saved again.
                    this.SettingsData.FontColor.Items.Add(customColorItem);
                    // スタンプのフォント色を設定
                    this.SettingsData.FontColor.SelectedItem = customColorItem;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".selectFontColor", null);
            }
        }

        /// <summary>
        /// 囲み選択
        /// </summary>
        private void selectEncircle()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".selectEncircle", null);

                bool findFlg = false;
                foreach (CDtEncircleItem item in this.SettingsData.Encircle.Items)
                {
                    if (item.EncircleType == this.StampTextData.EncircleType)
                    {
                        this.SettingsData.Encircle.SelectedItem = item;
                        findFlg = true;
                        break;
                    }
                }
                // 一致する囲みが見つからなかった場合は、先頭の囲みを選択する
                if (!findFlg && this.SettingsData.Encircle.Items.Count > 0)
                {
                    // With no matching encircle type, the first entry is chosen. An empty list
                    // leaves the selection unchanged.
                    this.SettingsData.Encircle.SelectedItem = this.SettingsData.Encircle.Items[0];
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".selectEncircle", null);
            }
        }

        /// <summary>
        /// プレビュー更新（罫線）
        /// </summary>
        private void updateGridPreview()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".updateGridPreview", null);

                // プレビュー罫線の情報を取得する
                var img = m_dialogUtility.GetFacadeAccessAgent().GetStampPreviewGridImage(this.PreviewBorder.ActualHeight);
                // The facade builds the grid image to fit the border's current height and returns
                // its drawing size, which then drives the layout of the border and canvas.
                var width = img.DrawingWidth;
                var height = img.DrawingHeight;

                // 罫線の幅を調整する
                this.PreviewBorder.Width = width;
                this.PreviewBorder.Height = height;

                // プレビューキャンバスの高さ、幅を調整する
                m_canvasWidth = width - 5;
                // The canvas is 5 units smaller than the border on each axis. For example, a 310
                // by 410 drawing gives a 305 by 405 canvas, and these fields are used for every
                // later position calculation.
                m_canvasHeight = height - 5;
                this.PreviewCanvas.Width = m_canvasWidth;
                this.PreviewCanvas.Height = m_canvasHeight;

                // 罫線のイメージを調整する
                this.PreviewGridImage.Width = m_canvasWidth;
                this.PreviewGridImage.Height = m_canvasHeight;

                //プレビューラインの状態
                this.SettingsData.PreviewImage = img.GridImage;
            }
            catch (Exception ex)
            {
                // ロギング
                CDtDefines.Logger.LogErrorException(ex);
                // If the grid cannot be built, the error is logged and the grid image is cleared
                // instead of rethrown, so the dialog still opens.
                this.SettingsData.PreviewImage = null;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".updateGridPreview", null);
            }
        }

        /// <summary>
        /// プレビュー更新（スタンプイメージ）
        /// </summary>
        private void updateStampPreview( )
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".updateStampPreview", null);

                // The facade renders a list of stamps. Here the list holds one stamp, a prepared
                // copy of the current settings.
                var stampList = new List<CDtStampData>();

                // Starts true, and each stamp type replaces it with its own check, so no preview
                // is attempted for empty text or a file the facade rejects.
                bool bEditValidation = true;

                //枠組みのサイズからスタンプ最大サイズを決定
                double ratio = 2;

                // The ratio is 2 unless an image uses FitPaper, in which case it becomes 1 below.
                // It is passed to the facade along with the canvas height.
                if(this.SettingsData.StampType.SelectedItem == DtStampDataType.Text)
                {
                    var textStamp = this.getTextStamp();
                    bEditValidation = !string.IsNullOrEmpty(textStamp.Text);
                    
                    // テキスト値複製　　
                    var tmp = CDtStampManager.DefaultTextStamp;
                    // The current text settings are copied onto the default text stamp, and the
                    // copy is then changed for drawing.
                    tmp.Copy(textStamp);
                    // 修正
                    if (tmp.AngleType == DtStampAngleType.Free)
                    {
                        // With a free angle, the preview image is rendered unrotated.
                        tmp.Angle = 0;
                    }
                    // Position is zeroed because placement on the canvas is done through
                    // StampLeftValue and StampTopValue further down.
                    tmp.PositionX = 0;
                    tmp.PositionY = 0;
                    // Transparency is zeroed for rendering, since the preview's see-through effect
                    // is carried separately in OpacityValue.
                    tmp.Transparent = 0;
                    stampList.Add(tmp);
                }
                else if (this.SettingsData.StampType.SelectedItem == DtStampDataType.Image)
                {
                    var imageStamp = this.getImageStamp();
                    // For image stamps, the facade decides whether the file can be used, so a
                    // missing or unsupported file skips the render and clears the preview.
                    bEditValidation = m_dialogUtility.GetFacadeAccessAgent().IsValidateFileImage(imageStamp.ImageFile);
                    var tmp = CDtStampManager.DefaultImageStamp;
                    tmp.Copy(imageStamp);
                    tmp.PositionX = 0;
                    tmp.PositionY = 0;
                    tmp.Transparent = 0;
                    stampList.Add(tmp);
                    if (tmp.ImageScaling == DtStampImageScaling.FitPaper)
                    {
                        // With FitPaper the ratio passed to the facade changes from 2 to 1.
                        ratio = 1;
                    }
                }

                // 編集可能か判断
                if (bEditValidation)
                {
                    // プレビュー画像
                    var stamp = m_dialogUtility.GetFacadeAccessAgent().GetStampPreviewImage(m_canvasHeight, stampList, ratio);

                    // プレビュー
                    this.SettingsData.PreviewStampImage = stamp.PreviewImage;

                    // プレビュー画像が取得できた場合
                    if (this.SettingsData.PreviewStampImage != null)
                    {
                        // PreviewBorderのレイアウト更新
                        this.PreviewBorder.UpdateLayout();

                        // スタンプ画像のX,Y位置を求める。
                        m_canvasOriginY = m_canvasHeight / 2 - this.SettingsData.PreviewStampImage.Height / 2;
                        // The origin is the top-left point that centres the rendered image on the
                        // canvas. For example, a canvas 300 wide and an image 100 wide give
                        // originX = 150 - 50 = 100. The origins keep their previous values when no
                        // image comes back.
                        m_canvasOriginX = m_canvasWidth / 2 - this.SettingsData.PreviewStampImage.Width / 2;

                        // 調整後の拡大率
                        this.SettingsData.ImageScaleValue = stamp.ImageScale;
                    }
                }
                else
                {
                    // スタンプ画像を無効とする
                    this.SettingsData.PreviewStampImage = null;
                }

                // プレビュー画像情報取得
                if (this.SettingsData.StampType.SelectedItem == DtStampDataType.Text)
                {
                    // The stamp is placed from the percentage position, using the same formula as
                    // the sliders. For example, originX 100, width 300 and PositionX -10 give a
                    // left edge of 100 - 30 = 70, while positive Y moves the stamp up.
                    var i_stamp = this.getTextStamp();

                    //挿入位置X方向
                    this.SettingsData.StampLeftValue = (int)(m_canvasOriginX + m_canvasWidth * i_stamp.PositionX / 100);
                    //挿入位置y方向
                    this.SettingsData.StampTopValue = (int)(m_canvasOriginY - (m_canvasHeight * i_stamp.PositionY / 100));

                }
                else if (this.SettingsData.StampType.SelectedItem == DtStampDataType.Image)
                {
                    // The image stamp is placed with the same formula, using the shared position
                    // value.
                    var i_stamp = this.getImageStamp();

                    //挿入位置X方向
                    this.SettingsData.StampLeftValue = (int)(m_canvasOriginX + m_canvasWidth * i_stamp.PositionX / 100);
                    //挿入位置y方向
                    this.SettingsData.StampTopValue = (int)(m_canvasOriginY - (m_canvasHeight * i_stamp.PositionY / 100));

                }
            }
            catch (Exception ex)
            {
                // ロギング
                CDtDefines.Logger.LogErrorException(ex);
                // Any failure while rendering or placing the stamp is logged and clears the
                // preview, which the OK handler and the browse button then treat as an unsupported
                // image.
                this.SettingsData.PreviewStampImage = null;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".updateStampPreview", null);
            }
        }

        /// <summary>
        /// 太字、斜体コントロール更新
        /// </summary>
        private void refreshFontStyleControls()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart( LOG_CLASS_NAME + ".refreshFontStyleControls", null );

                // Reads the invariant-culture name of the selected font, which is used to ask
                // CDtFontManager which styles that font supports.
                string invariantCultureFontName = this.SettingsData.FontName.SelectedItem.InvariantCultureFontName;

                if ( !String.IsNullOrEmpty( invariantCultureFontName ) )
                {
                    // Enabling only happens when the item is currently disabled, and disabling
                    // also unchecks it, so a style that cannot be used never stays checked.
                    if ( CDtFontManager.IsBoldSelectable( invariantCultureFontName ) )
                    {
                        // フォントが太字属性をサポートしているとき、スタイル:太字をアクティブにする
                        if ( !this.SettingsData.FontStyleBold.IsEnabled )
                        {
                            this.SettingsData.FontStyleBold.IsEnabled = true;
                        }
                    }
                    else
                    {
                        // フォントが太字属性をサポートしていないとき、太字のチェックを外しスタイルを非アクティブにする。
                        if ( this.SettingsData.FontStyleBold.IsEnabled )
                        {
                            // The check is cleared before the item is disabled, so getTextStamp
                            // and the buttons see a consistent unchecked state.
                            this.SettingsData.FontStyleBold.IsChecked = false;
                            this.SettingsData.FontStyleBold.IsEnabled = false;
                        }

                    }

                    if ( CDtFontManager.IsItalicSelectable( invariantCultureFontName ) )
                    {
                        // フォントが斜体属性をサポートしているとき、スタイル:斜体をアクティブにする
                        if ( !this.SettingsData.FontStyleItalic.IsEnabled )
                        {
                            this.SettingsData.FontStyleItalic.IsEnabled = true;
                        }
                    }
                    else
                    {
                        // フォントが斜体属性をサポートしていないとき、斜体のチェックを外しスタイルを非アクティブにする。
                        if ( this.SettingsData.FontStyleItalic.IsEnabled )
                        {
                            // The italic item follows the same rule as bold: cleared first, then
                            // disabled.
                            this.SettingsData.FontStyleItalic.IsChecked = false;
                            this.SettingsData.FontStyleItalic.IsEnabled = false;
                        }
                    }
                }
                else
                {
                    // With no invariant name to check, both styles are unchecked and enabled, so
                    // the user starts from a normal style with both choices open.
                    this.SettingsData.FontStyleBold.IsChecked = false;
                    this.SettingsData.FontStyleBold.IsEnabled = true;
                    this.SettingsData.FontStyleItalic.IsChecked = false;
                    this.SettingsData.FontStyleItalic.IsEnabled = true;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd( LOG_CLASS_NAME + ".refreshFontStyleControls", null );
            }
        }

        /// <summary>
        /// 透過量を透過度に変換
        /// </summary>
        /// <param name="i_transparency">透過量</param>
        /// <returns>透過度</returns>
        private static double toOpacity( double i_transparency )
        {
            // The default of 1.0 is replaced on every path, and the value is logged before it is
            // returned.
            double opacity = 1.0;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart( LOG_CLASS_NAME + ".ToOpacity", "Argument1 = {0}", i_transparency );

                // 透過度の最大値は1
                if ( 0.0 >= i_transparency )
                {
                    opacity = 1.0;
                }
                else if ( 100.0 <= i_transparency )
                {
                    opacity = 0.0;
                }
                else
                {
                    // Between the limits the result is linear, for example transparency 30 gives
                    // (100 - 30) / 100 = 0.7. Values at or below 0 give 1.0, and values at or
                    // above 100 give 0.0.
                    opacity = ( ( 100.0 - i_transparency ) / 100.0 );
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd( LOG_CLASS_NAME + ".ToOpacity", "Return = {0}", opacity );
            }
            return opacity;
        }

        /// <summary>
        /// エラーメッセージ：存在しないイメージ
        /// </summary>
        private void invalidStampImageFile()
        {
            // 指定されたデータファイルの指定エラー
            string message = CreateWarningMessage(CDtDefines.DtErrorCode.InvalidStampImageFile);
            // The message receives the file name as well as the warning code, and focus moves to
            // the file name box with its text selected.
            CDtMessageBox.ShowMessageBox(this, "MG_BND_0169", new string[] { this.SettingsData.FileName.Text, message });
            this.FileNameTextBox.Focus();
            this.FileNameTextBox.SelectAll();
        }

        /// <summary>
        /// エラーメッセージ：サポートしていないフォーマット
        /// </summary>
        /// <param name="i_FocusSet">フォーカス設定</param>
        private void invalidStampImageFileSupprt(bool i_FocusSet)
        {
            // サポートしていない画像フォーマット
            string message = CreateWarningMessage(CDtDefines.DtErrorCode.InvalidStampImageFileSupprt);
            // Focus is moved only when asked. The browse button passes false because it has
            // already cleared the file name box.
            CDtMessageBox.ShowMessageBox(this, "MG_BND_0170", new string[] { message });
            if (i_FocusSet)
            {
                this.FileNameTextBox.Focus();
                this.FileNameTextBox.SelectAll();
            }
        }

        /// <summary>
        /// 警告メッセージコード作成
        /// </summary>
        /// <param name="i_errorCode">エラーコード</param>
        private static string CreateWarningMessage(CDtDefines.DtErrorCode i_errorCode)
        {
            // The error enum is turned into its integer value with the invariant culture and then
            // formatted with the BND prefix into the warning code shown in message boxes.
            var errCode = Convert.ToInt32(i_errorCode, CultureInfo.InvariantCulture);
            return CDtMessageBox.FormatWarningCode("BND", errCode);
        }
        #endregion

        /// <summary>
        /// スタンプ編集モード
        /// </summary>
        public enum DtEditStampMode
        {
            /// <summary>
            /// なし
            /// </summary>
            None = 0,
            /// <summary>
            /// 新規
            /// </summary>
            New = 1,
            /// <summary>
            /// 編集
            /// </summary>
            Edit = 2,
        }
    }
}
