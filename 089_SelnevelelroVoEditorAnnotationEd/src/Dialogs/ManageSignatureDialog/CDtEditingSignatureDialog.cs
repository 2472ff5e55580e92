/*
 * Edits one electronic seal, either text or image, in a WPF dialog and can save it through
 * IDtESealControl. Callers construct it with a temporary path, call Initialize, then call one of
 * the three Prepare methods before showing it; the Loaded handler throws while m_editMode is still
 * None. Control changes call updatePreview, which draws text seals directly and passes image paths
 * to an availability check whose callback draws them. OK sets m_isUpdateForSave, so a successful
 * preview run also copies the controls into _eSealData, registers or replaces the seal, and sets
 * DialogResult. While an image check is pending, m_imageCheckEvent is reset and a CDtPaneGardThumb
 * sits in DialogGrid, so OK waits and Closing is cancelled.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.FileControl;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.Editor.Controls;
using Selnevel.elroVo.Editor.Annotation.Editor.Manager;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Dialogs.ManageSignatureDialog
{
    using Image = System.Windows.Controls.Image;
    /// <summary>
    /// 電子印鑑編集ダイアログ M1.2.3.3
    /// </summary>
    public partial class CDtEditingSignatureDialog : Window, IDisposable
    {
        #region メンバ変数の定義 / Member Field Definitions

        /// <summary>
        /// Snapshot cloned from the seal passed to a Prepare edit method. isESealEdited compares
        /// against it. The OK duplicate check lets a listed name through only in EditingAndSave
        /// mode and only when it equals this Name. saveEsealData copies its ID and state flags
        /// back. It starts as an empty instance, so in Adding mode it is non-null but holds only
        /// default values.
        /// </summary>
        private CDtESealData m_beforeESealData = new CDtESealData();
        // DtESealsList の変更前データ / Data before change of DtESealsList


        // 画像登録の入力データのチェック用
        // For input data check of Image Registration
        private ManualResetEvent m_imageCheckEvent = new ManualResetEvent(true);

        // ディスポーズ済みかどうかのフラグ
        // Whether disposed or not
        private bool m_disposed = false;

        // 現在操作Tabに関わらず保存処理が行われているかどうか
        // Whether it is doing preservation irrespectively of present operation Tab or not
        private bool m_isUpdateForSave;

        // ダイアログの操作を制御するコントロール
        // The control which controls operation of a dialog
        private CDtPaneGardThumb m_paneGard;

        // 前にフォーカスを持っていたコントロール
        // The control to which focus was set
        private IInputElement m_beforeFocus;

        // Tabが変更するのを待っているかどうか
        // Whether it is waiting until Tab changes
        private bool m_isWaitingTabChange;

        #endregion


        #region メンバプロパティの定義 / Member Property Definitions

        /// <summary>
        /// 電子印鑑情報
        /// </summary>
        public CDtESealData ESealData
        {
            // Returns the same instance that createSignatureData overwrites from the controls on
            // every call, so after OK the caller reads the values that were saved or shown in the
            // preview.
            get { return _eSealData; }
            set { _eSealData = value; }
        }

        /// <summary>
        /// 日付フォーマット管理マネージャ M1.2.3.3.13
        /// </summary>
        public CDtDateFormatManager DateFormatManager
        {
            // Must be set before any Prepare method runs, because those methods pass it to
            // EditText. Nothing else in this class reads it.
            get;
            set;
        }

        #endregion


        #region メンバ変数の定義 / Member Variable Definiton

        /// <summary>
        /// 電子印鑑データ
        /// </summary>
        private CDtESealData _eSealData;

        /// <summary>
        /// 編集モード
        /// </summary>
        private DtEditMode m_editMode;

        /// <summary>
        /// 重複チェック用リスト M1.2.3.3.17.1
        /// </summary>
        private Collection<string> m_signatureNameList;

        /// <summary>
        /// 電子印鑑制御インターフェース
        /// </summary>
        private IDtESealControl m_eSealControl;

        #endregion

        #region Methods

        /// <summary>
        /// 初期化を行っていないコンストラクタを使用できなくする為delete
        /// </summary>
        private CDtEditingSignatureDialog()
        {
        }

        /// <summary>
        /// コンストラクタ M1.2.3.3.1
        /// </summary>
        public CDtEditingSignatureDialog(string i_temporaryPath)
        {
            // InitializeComponent must run first, because every following line reaches named
            // controls that it creates.
            this.InitializeComponent();

            // アイコンを実行イメージのものと同じにする
            this.Icon = CDtUIUtility.GetIcon();

            // EditImage keeps this window as its owner and the caller's temporary path. This class
            // never reads the path again.
            this.EditImage.Owner = this;
            this.EditImage.TemporaryPath = i_temporaryPath;

            // Subscribed in code, so any check of the text radio moves the tab to EditTextItem and
            // refreshes the preview. This includes the programmatic checks in the Prepare edit
            // methods and the deferred switch made by checkImageAvailableCallBackHandler.
            this.TextSignatureRadio.Checked += this.changeToTextTab;


            //文字サイズは、ComboBox内のEditモード時にも決まらないため、ビュー側でロード前に決める
            this.EditText.FontCombo.SetFontFamilies();

            // The resource key and the culture together pick the font. The matched name, not the
            // raw resource string, becomes the selection. FindResource throws if the key is
            // missing, and the as-cast yields null if the resource is not a string.
            string defaultFontFamily = this.FindResource("SignatureDefaultFont") as string;
            CultureInfo cultureInfo = CDtTextPropertySettings.GetFontNameMatchingCulture();
            CDtTextPropertySettings textPropertySettings = new CDtTextPropertySettings(defaultFontFamily, cultureInfo);
            this.EditText.FontCombo.SelectedFontName = textPropertySettings.MatchingFontName;

            // Filled by initializeSignatureNameList. It stays empty in Editing mode, where that
            // method is never called, so OK finds no duplicate names there.
            m_signatureNameList = new Collection<string>();

            //電子印鑑データを作成して、初期化する
            _eSealData = new CDtESealData();
            // New seals start visible, as user seals, and fully opaque. createSignatureData never
            // touches these three values. In EditingAndSave mode saveEsealData overwrites
            // IsVisible from the snapshot.
            _eSealData.IsVisible = true;
            _eSealData.ESeal = ESeals.User;
            _eSealData.Opacity = 1.0;

            //編集モードを不正値にしておく
            m_editMode = DtEditMode.None;
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~CDtEditingSignatureDialog()
        {
            // The finalizer passes false. Dispose(bool) closes the event the same way for both
            // values.
            Dispose(false);
        }

        /// <summary>
        /// クラスの初期化を行う
        /// </summary>
        public void Initialize()
        {
            //EditImageが使用しているイベントを登録する。
            this.EditImage.ImageChangedHandler += this.editImage_ImageChangedHandler;
            // Initialize is meant to be called once. Each extra call adds another subscription, so
            // every image or text change would then run updatePreview that many times.
            this.EditText.TextChangedHandler += this.editText_TextChangedHandler;

            //日付の文字列リストを作成
            this.EditText.DateCombo.SelectedIndex = 0;

            // 編集SignatureDialogにて色指定がデフォルトの赤にすることを追加
            this.EditText.ColorCombo.ColorComboBox.SelectedIndex = 0;
            // Index 0 is selected first as a fallback. The loop then looks for the first item
            // whose Fill is a SolidColorBrush equal to Red. Items with other brush types are
            // skipped, and if no item is red, index 0 stays selected.
            Color defaultColor = Colors.Red;
            foreach (CDtColorComboItem colorItem in this.EditText.ColorCombo.ColorComboBox.Items)
            {
                SolidColorBrush colorBrush = colorItem.Fill as SolidColorBrush;
                if (colorBrush != null && defaultColor.Equals(colorBrush.Color))
                {
                    // IndexOf is used because foreach gives no position. break keeps the first red
                    // entry if there are several.
                    this.EditText.ColorCombo.ColorComboBox.SelectedIndex = this.EditText.ColorCombo.ColorComboBox.Items.IndexOf(colorItem);
                    break;
                }
            }

            //Edit信号のTextBox文字サイズでは、デフォルトフォントサイズを指定する
            this.EditText.SizeCombo.StampFontSize = (double)this.FindResource("DefaultFontSize");
            // The name fields are enabled here, and PrepareSignatureEdit disables them again.
            // Initialize must therefore run before PrepareSignatureEdit, or the fields end up
            // enabled in Editing mode.
            this.SignatureNameText.IsEnabled = true;
            this.SignatureNameLabel.IsEnabled = true;
        }

        /// <summary>
        /// サイン追加前の処理
        /// </summary>
        /// <param name="i_ESealControl">電子印鑑情報</param>
        /// <exception cref="ArgumentNullException">電子印鑑情報がnull</exception>
        public void PrepareSignatureAdding(IDtESealControl i_eSealControl)
        {
            // A null control is logged and then rethrown as the same exception object. The mode
            // stays None, so a later Loaded still fails.
            if (i_eSealControl == null)
            {
                ArgumentNullException ane = new ArgumentNullException("i_eSealControl");
                CDtDefines.LOGGER.LogError("{0}", ane.Message);
                throw ane;
            }

            // Kept for initializeSignatureNameList and for saveEsealData, which registers the new
            // seal with this control when OK succeeds.
            this.m_eSealControl = i_eSealControl;

            //プロパティで受け取った日付フォーマット管理マネージャで、コンボボックスの日付文字列リストを作成
            EditText.DateSettings = creteDateSettings();
            // A new seal gets fresh date settings built from the current culture and time. The
            // edit paths instead clone the snapshot's DateData.
            this.EditText.DateFormatManager = DateFormatManager;
            // EditText builds its list of date strings from the current time, using the manager
            // set on the line above. The manager must therefore be assigned first.
            this.EditText.InitializeDateList(DateTime.Now);

            //印鑑名称リストを初期化する
            this.initializeSignatureNameList();

            // The mode is set last, after all setup succeeded. A throw above leaves it None, and
            // the Loaded handler then refuses to show the dialog.
            this.m_editMode = DtEditMode.Adding;
        }

        /// <summary>
        /// サイン編集前の処理
        /// </summary>
        /// <param name="editEseal">編集する電子印鑑情報</param>
        /// <exception cref="ArgumentNullException">電子印鑑情報がnull</exception>
        public void PrepareSignatureEdit(CDtESealData editEseal)
        {
            // Returns silently when _eSealData is null. The constructor always sets it, so this
            // only happens if ESealData was assigned null from outside.
            if (this._eSealData == null)
            {
                return;
            }

            if (editEseal == null)
            {
                throw new ArgumentNullException("editEseal", "電子印鑑情報が不正です");
            }

            // 名前は変更できないように無効にする。
            this.SignatureNameText.Text = "";
            // With the text cleared, createSignatureData gives ESealData an empty Name in Editing
            // mode. The OK empty-name check skips this mode, so the empty name never blocks
            // saving.
            this.SignatureNameText.IsEnabled = false;
            this.SignatureNameLabel.IsEnabled = false;

            // 比較用に電子印鑑情報のクローンを取っておく。
            this.m_beforeESealData = editEseal.Clone() as CDtESealData;

            // m_beforeESealData.DateData must be non-null here. A clone is handed over so that
            // date edits made in EditText cannot alter the snapshot that isESealEdited compares
            // against.
            this.EditText.DateSettings = m_beforeESealData.DateData.Clone();
            this.EditText.DateFormatManager = DateFormatManager;

            // Only the radio matching the seal's type stays enabled, so the type cannot change
            // while editing. A type other than text or image leaves both radios as they were.
            if (editEseal.ESealType == ESealTypes.TextESeal)
            {
                this.TextSignatureRadio.IsChecked = true;
                this.ImageSignatureRadio.IsEnabled = false;
                // EditText gets its own clone. Neither the snapshot nor the caller's object is
                // changed by what the user types.
                this.EditText.PrepareTextEdit(this.m_beforeESealData.Clone() as CDtESealData);
            }
            else if (editEseal.ESealType == ESealTypes.ImageESeal)
            {
                this.ImageSignatureRadio.IsChecked = true;
                this.TextSignatureRadio.IsEnabled = false;
                // The stored path is shown as the selected file. ImageChanged or Loaded then
                // starts the availability check that draws it.
                this.EditImage.FilePathText.Text = editEseal.ImageSource;

                // 日付情報を無効にするため起動時刻を設定しておく
                EditText.InitializeDateList(DateTime.Now);
            }

            // Editing never saves through a control; saveEsealData ignores this mode. The caller
            // reads ESealData after DialogResult is set.
            this.m_editMode = DtEditMode.Editing;
        }

        /// <summary>
        /// 編集して保存するサインの準備を行う。
        /// </summary>
        /// <param name="editEseal">編集する電子印鑑情報</param>
        /// <param name="i_ESealControl">電子印鑑インスタンス</param>
        public void PrepareSignatureEditingAndSave(CDtESealData editEseal, IDtESealControl i_eSealControl)
        {
            // Same silent return as PrepareSignatureEdit when ESealData was set to null.
            if (this._eSealData == null)
            {
                return;
            }
            if (editEseal == null)
            {
                throw new ArgumentNullException("editEseal", "電子印鑑情報が不正です");
            }

            // Unlike PrepareSignatureAdding, this does not check for null. With no control,
            // initializeSignatureNameList leaves the name list empty, and updateTextPreview sets
            // DialogResult without saving.
            this.m_eSealControl = i_eSealControl;

            // The list includes this seal's own name. That is why the OK duplicate check also
            // compares with the snapshot Name before rejecting.
            this.initializeSignatureNameList();

            // The name stays editable here, keeping the enabled state from Initialize, so a rename
            // is possible. isESealEdited treats any name change as an edit.
            this.SignatureNameText.Text = editEseal.Name;

            // 比較用に電子印鑑情報のクローンを取っておく。
            this.m_beforeESealData = editEseal.Clone() as CDtESealData;

            // Date settings and the date manager are given to EditText only for text seals in this
            // mode. The image branch leaves EditText's dates untouched.
            if (editEseal.ESealType == ESealTypes.TextESeal)
            {
                this.TextSignatureRadio.IsChecked = true;
                this.ImageSignatureRadio.IsEnabled = false;


                //編集前の日付設定と日付フォーマット管理マネージャを設定する
                EditText.DateSettings = m_beforeESealData.DateData.Clone();
                this.EditText.DateFormatManager = DateFormatManager;

                this.EditText.PrepareTextEdit(this.m_beforeESealData.Clone() as CDtESealData);
            }
            else if (editEseal.ESealType == ESealTypes.ImageESeal)
            {
                this.ImageSignatureRadio.IsChecked = true;
                this.EditImage.FilePathText.Text = editEseal.ImageSource;
                this.TextSignatureRadio.IsEnabled = false;
                // The image radio is enabled explicitly, so a previously disabled radio cannot
                // block the check made two lines above.
                this.ImageSignatureRadio.IsEnabled = true;
            }

            // This mode makes OK require a non-empty, non-duplicate name, and makes saveEsealData
            // replace the seal only when isESealEdited reports a change.
            this.m_editMode = DtEditMode.EditingAndSave;
        }

        #endregion

        #region イベントハンドラの定義 / Event Handler Definition

        /// <summary>
        /// テキスト署名への遷移を実行する。
        /// </summary>
        /// <param name="sender">イベント発行オブジェクト</param>
        /// <param name="e">イベントの状態</param>
        private void changeToTextTab(object sender, RoutedEventArgs e)
        {
            // Selects the tab that holds EditTextItem. IndexOf returns -1 if that item is not
            // among the tabs, which leaves no tab selected.
            if (EditSignatureTab != null)
            {
                // テキストTabにする
                int index = this.EditSignatureTab.Items.IndexOf(this.EditTextItem);
                this.EditSignatureTab.SelectedIndex = index;



                // プレビューの更新
                try
                {
                    // Errors from reading files are swallowed, because a tab switch is not a save.
                    // Messages appear only when m_isUpdateForSave is true, and this line clears
                    // it. A save requested earlier is therefore dropped once this runs.
                    this.m_isUpdateForSave = false;
                    this.updatePreview();
                }
                catch (ArgumentException)
                {
                }
                catch (NotSupportedException)
                {
                }
                catch (DirectoryNotFoundException)
                {
                }
                catch (FileNotFoundException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
                catch (PathTooLongException)
                {
                }
                catch (UriFormatException)
                {
                }
            }
        }

        /// <summary>
        /// テキスト署名がチェックされた時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textSignatureRadio_CheckedHandler(object sender, RoutedEventArgs e)
        {
            // Logs the command, then records that the text tab must wait. A pane object exists
            // only while an image check is pending.
            CDtDefines.LOGGER.LogCommand(
                GetType().FullName + "." + CIwLogger.GetMethodName("textSignatureRadio_CheckedHandler"),
                string.Empty);

            // The flag is read by checkImageAvailableCallBackHandler, which calls changeToTextTab
            // and clears the flag once the check has finished. Handled stops the Checked event
            // from bubbling further.
            if (m_paneGard != null)
            {
                // 操作をするとTabが変更されるのを待たせる
                this.m_isWaitingTabChange = true;
                e.Handled = true;
            }
        }

        /// <summary>
        /// イメージ署名にチェックした時の処理が書かれたメソッド
        /// </summary>
        /// <param name="sender">イベント発行オブジェクト</param>
        /// <param name="e">イベントの状態</param>
        private void imageSignatureRadio_CheckedHandler(object sender, RoutedEventArgs e)
        {
            // Logs the command, then moves to the image tab and starts an image preview.
            CDtDefines.LOGGER.LogCommand(
                GetType().FullName + "." + CIwLogger.GetMethodName("imageSignatureRadio_CheckedHandler"),
                string.Empty);

            // An empty path makes updateImagePreview throw FileNotFoundException, which lands in
            // these empty catches. Switching to an image seal with no file just leaves a cleared
            // preview.
            if (this.EditSignatureTab != null)
            {
                // 画像Tabにする
                int index = this.EditSignatureTab.Items.IndexOf(this.EditImageItem);
                this.EditSignatureTab.SelectedIndex = index;

                // プレビューの更新
                try
                {
                    this.m_isUpdateForSave = false;
                    // For an existing file this resets m_imageCheckEvent and adds the pane. The
                    // actual drawing happens later in checkImageAvailableCallBackHandler.
                    this.updatePreview();
                }
                catch (ArgumentException)
                {
                }
                catch (NotSupportedException)
                {
                }
                catch (DirectoryNotFoundException)
                {
                }
                catch (FileNotFoundException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
                catch (PathTooLongException)
                {
                }
                catch (UriFormatException)
                {
                }
                catch (FileFormatException)
                {
                }
            }
        }

        /// <summary>
        /// Image変更イベントのハンドラ
        /// </summary>
        /// <param name="sender">イベント発行オブジェクト</param>
        /// <param name="e">なし</param>
        private void editImage_ImageChangedHandler(object sender, System.EventArgs e)
        {
            try
            {
                // Each new image selection clears save mode and previews again. Failures stay
                // silent here, and the OK path reports them instead.
                this.m_isUpdateForSave = false;
                this.updatePreview();
            }
            catch (ArgumentException)
            {
            }
            catch (NotSupportedException)
            {
            }
            catch (DirectoryNotFoundException)
            {
            }
            catch (FileNotFoundException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
            catch (PathTooLongException)
            {
            }
            catch (UriFormatException)
            {
            }
            catch (FileFormatException)
            {
            }
        }

        /// <summary>
        /// Text変更イベントのハンドラ
        /// </summary>
        /// <param name="sender">イベント発行オブジェクト</param>
        /// <param name="e">なし</param>
        private void editText_TextChangedHandler(object sender, EventArgs e)
        {
            try
            {
                // Any text-side change triggers a full redraw of the text seal. Only missing files
                // or folders for the logo are caught inside updateTextPreview; these catches
                // absorb the rest of the listed types.
                this.m_isUpdateForSave = false;
                this.updatePreview();
            }
            catch (ArgumentException)
            {
            }
            catch (NotSupportedException)
            {
            }
            catch (DirectoryNotFoundException)
            {
            }
            catch (FileNotFoundException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
            catch (PathTooLongException)
            {
            }
            catch (UriFormatException)
            {
            }
        }

        /// <summary>
        /// キャンセルボタンイベントのハンドラ M1.2.3.3.19
        /// </summary>
        /// <param name="sender">イベント発行オブジェクト</param>
        /// <param name="e">なし</param>
        private void cancelButton_ClickHandler(object sender, RoutedEventArgs e)
        {
            // Logs the cancel command before closing.
            CDtDefines.LOGGER.LogCommand(
                GetType().FullName + "." + CIwLogger.GetMethodName("cancelButton_ClickHandler"),
                string.Empty);

            // A pending image check leaves the pane in place, and window_Closing cancels any close
            // while the pane is set. The pane is removed first so that Close can succeed.
            if (this.m_paneGard != null)
            {
                this.removeDialogGard();
            }

            this.Close();
        }

        /// <summary>
        /// OKボタンイベントのハンドラ M1.2.3.3.20
        /// </summary>
        /// <param name="sender">イベント発行オブジェクト</param>
        /// <param name="e">なし</param>
        [SuppressMessage("Microsoft.Design",
                         "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void okButton_ClickHandler(object sender, RoutedEventArgs e)
        {
            //入力内容をチェックして電子印鑑を保存する
            CDtDefines.LOGGER.LogCommand(
                GetType().FullName + "." + CIwLogger.GetMethodName("okButton_ClickHandler"),
                string.Empty);

            //印鑑追加の場合は、SignatureNameTextの中身を見て登録の行動に移る
            //登録と編集の場合は、SignatureNameTextの中身を見て登録の行動に移る
            if (this.m_editMode == DtEditMode.Adding || this.m_editMode == DtEditMode.EditingAndSave)
            {
                //SignatureNameTextの空文字チェック。
                if (string.IsNullOrEmpty(this.SignatureNameText.Text))
                {
                    // Adding and EditingAndSave require a name. In Editing mode the name field is
                    // disabled and empty, so this check is skipped.
                    CDtShowMessageBox.ShowMessageBox("MG_ANO_0047", "WANO82007");
                    return;
                }
            }
            // Validation runs in this order: name, font, duplicate name, image file. Each failure
            // shows one message and returns before anything is saved. Only after all checks pass
            // does the method wait for a pending image check and run updatePreview in save mode.
            bool? targetValue = TextSignatureRadio.IsChecked;

            // SelectedIndex -1 means no font is chosen. This is checked only for text seals,
            // because image seals never use the font.
            if (targetValue == true && EditText.FontCombo.FontFamilyComboBox.SelectedIndex == -1)
            {
                CDtShowMessageBox.ShowMessageBox("MG_ANO_0092", "WANO82035");
                return;
            }

            //印鑑の名称と既存の印鑑名称をStringクラスで、中身が同じか比較して重複チェック処理をする。
            foreach (string lwSignatureName in this.m_signatureNameList)
            {
                // string.Equals is ordinal and case-sensitive, so "A" and "a" are different names.
                // Example in EditingAndSave with original name X: typing X matches the list but
                // also the snapshot Name, so it passes. Typing another existing name Y fails with
                // the duplicate message.
                if (SignatureNameText.Text.Equals(lwSignatureName))
                {
                    if (m_editMode != DtEditMode.EditingAndSave ||
                        m_beforeESealData == null || !SignatureNameText.Text.Equals(m_beforeESealData.Name))
                    {
                        CDtShowMessageBox.ShowMessageBox("MG_ANO_0048", "WANO82008");
                        return;
                    }
                }
            }

            //イメージ署名である時の処理。SignatureNameTextの中身を見て登録の行動に移る
            targetValue = ImageSignatureRadio.IsChecked;

            // Only image seals need a file. Text seals go straight to the wait and save step.
            if (targetValue == true)
            {
                //画像ファイルの存在チェック
                bool isEmptyFilePath = string.IsNullOrEmpty(EditImage.FilePathText.Text);

                bool isExist = false;
                if (!isEmptyFilePath)
                {
                    // The FileInfo constructor throws for malformed, unsupported or too-long
                    // paths. Each of these gets its own tooltip ID under the same message.
                    try
                    {
                        isExist = new FileInfo(EditImage.FilePathText.Text).Exists;
                    }
                    catch (ArgumentException)
                    {
                        CDtShowMessageBox.ShowMessageBox("MG_ANO_0049", "WANO82009");
                        return;
                    }
                    catch (NotSupportedException)
                    {
                        CDtShowMessageBox.ShowMessageBox("MG_ANO_0049", "WANO82032");
                        return;
                    }
                    catch (PathTooLongException)
                    {
                        CDtShowMessageBox.ShowMessageBox("MG_ANO_0049", "WANO82033");
                        return;
                    }
                }

                // Exists is false both for missing files and for directories. The directory case
                // is told apart so the user sees a different message. An empty path also arrives
                // here and gets the not-found message.
                if (!isExist)
                {
                    bool isDirectory = false;
                    if (!isEmptyFilePath)
                    {
                        isDirectory = new DirectoryInfo(EditImage.FilePathText.Text).Exists;
                    }
                    if (isDirectory)
                    {
                        CDtShowMessageBox.ShowMessageBox("MG_ANO_0050", "WANO82016");
                        return;
                    }
                    CDtShowMessageBox.ShowMessageBox("MG_ANO_0049", "WANO82010");
                    return;
                }
            }

            try
            {
                // 画像チェック完了の待機
                if (this.m_imageCheckEvent != null)
                {
                    // WaitOne(100) returns false while an image check started by
                    // updateImagePreview has not reached its callback. doEvents pumps the
                    // dispatcher between waits, so work queued to this thread, such as a callback
                    // delivered through it, can run and set the event. After Dispose the event is
                    // null and there is no wait.
                    while (!this.m_imageCheckEvent.WaitOne(100))
                    {
                        this.doEvents();
                    }
                }

                // In save mode, a text seal is saved inside updateTextPreview. An image seal
                // starts a new check and is saved later in checkImageAvailableCallBackHandler. If
                // the window is not active, updatePreview returns at once and OK does nothing.
                this.m_isUpdateForSave = true;
                this.updatePreview();
            }
            catch (Exception ex)
            {
                // Any exception, including one from saveEsealData during a text save, is logged
                // and then turned into a mode-dependent message. The dialog stays open.
                CDtDefines.LOGGER.LogErrorException(ex);
                updatePreviewExceptionHandler(ex);
            }
        }

        /// <summary>
        /// 画面が起動された後に行われる処理
        /// </summary>
        /// <param name="sender">イベント発行オブジェクト</param>
        /// <param name="e">イベントの状態</param>
        private void window_LoadedHandler(object sender, RoutedEventArgs e)
        {
            // None means no Prepare method ran. The dialog refuses to load rather than show
            // controls with no data or mode.
            if (this.m_editMode.Equals(DtEditMode.None))
            {
                InvalidOperationException ex = new InvalidOperationException("準備処理が呼び出されていません");
                CDtDefines.LOGGER.LogError("{0}", ex.Message);
                throw ex;
            }

            // Focus goes to whichever type radio is checked, which after an edit Prepare is the
            // only enabled one.
            bool? targetValue = ImageSignatureRadio.IsChecked;

            if (targetValue == true)
            {
                // 画像選択Radioにフォーカスを設定する
                ImageSignatureRadio.Focus();
            }
            else
            {
                // テキスト選択Radioにフォーカスを設定する
                TextSignatureRadio.Focus();
            }

            // The first preview is queued with BeginInvoke instead of run here. When it runs,
            // updatePreview still checks IsActive and IsLoaded, and save mode is off.
            this.m_isUpdateForSave = false;
            Dispatcher.BeginInvoke(new Action(this.updatePreview));
        }

        /// <summary>
        /// 画面が閉まる前に走るイベント
        /// </summary>
        /// <param name="sender">イベント発行オブジェクト</param>
        /// <param name="e">イベントの状態</param>
        private void window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // A pending image check keeps the window open. The close is cancelled until the
            // callback or Cancel removes the pane.
            if (this.m_paneGard != null)
            {
                e.Cancel = true;
                return;
            }

            // 文字サイズの警告メッセージ表示を解除する
            this.EditText.SizeCombo.ShowWarningMessage = false;
        }

        /// <summary>
        /// 警告表示を抑止するコントロールでマウス左ボタンが押された時の処理
        /// </summary>
        /// <param name="sender">イベント発行オブジェクト</param>
        /// <param name="e">イベントの状態</param>
        private void ignoreWarningControl_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A click on a disabled control is ignored, so the font-size warning is hidden only
            // when the click can actually move focus. LostFocus turns the warning back on.
            Control control = sender as Control;
            if (control != null && control.IsEnabled)
            {
                // 文字サイズの警告メッセージ表示を解除する
                this.EditText.SizeCombo.ShowWarningMessage = false;
            }
        }

        /// <summary>
        /// 警告表示を抑止するコントロールからフォーカスが外れた時の処理
        /// </summary>
        /// <param name="sender">イベント発行オブジェクト</param>
        /// <param name="e">イベントの状態</param>
        private void ignoreWarningControl_LostFocus(object sender, RoutedEventArgs e)
        {
            // 文字サイズの警告メッセージ表示を戻す
            this.EditText.SizeCombo.ShowWarningMessage = true;
        }
        #endregion

        #region Private Method

        /// <summary>
        /// Image または Text のプレビューを更新する
        /// </summary>
        private void updatePreview()
        {
            // Nothing is drawn unless the window is both loaded and the active window. This also
            // blocks the save path when OK is used while another window is active.
            if (!this.IsActive || !this.IsLoaded)
            {
                return;
            }

            // The preview is cleared before branching. Even a branch that draws nothing, such as a
            // missing image file or a missing font, removes the old preview.
            this.PreviewArea.Children.Clear();

            bool? targetValue = ImageSignatureRadio.IsChecked;

            if (targetValue == true)
            {
                this.updateImagePreview();
            }
            else
            {
                // With neither radio checked (both false or null), the preview stays empty.
                targetValue = TextSignatureRadio.IsChecked;

                if (targetValue == true)
                {
                    this.updateTextPreview();
                }
            }
        }

        /// <summary>
        /// テキストのプレビューを更新する
        /// </summary>
        private void updateTextPreview()
        {
            // プレビュー領域の背景はWhiteとする
            this.PreviewArea.Background = Brushes.White;

            // フォント設定が選択されていれば処理を行う
            if (this.EditText.FontCombo.FontFamilyComboBox.SelectedItem != null)
            {
                // createSignatureData fills _eSealData and returns it, so the preview and
                // ESealData share one object. The date override below changes ESealData.DateData
                // too, which is why the save path calls createSignatureData again.
                CDtESealData signatureData = createSignatureData();

                if (signatureData.DateData != null)
                {
                    // Only an explicit false IsFixedTime swaps in
                    // EditText.InitializeDateListDateTime for both date and time. A null or true
                    // value keeps the stored date.
                    if (signatureData.DateData.IsFixedTime.HasValue)
                    {
                        if (!signatureData.DateData.IsFixedTime.Value)
                        {
                            signatureData.DateData.Date = EditText.InitializeDateListDateTime;
                            signatureData.DateData.Time = EditText.InitializeDateListDateTime;
                        }
                    }
                }

                // プレビュー領域に配置するために印影データを作成する
                DrawingVisual visual = null;

                // Set when the logo cannot be built because a file or folder is missing. Other
                // exceptions from MakeSignatureLogoVisual propagate to the caller's catches.
                bool isMakeLogoVisualIOException = false;

                try
                {
                    visual = CDtSignatureLogoCreator.MakeSignatureLogoVisual(signatureData, MethodBase.GetCurrentMethod());
                }
                catch (FileNotFoundException fnfe)
                {
                    CDtDefines.LOGGER.LogErrorException(fnfe);
                    isMakeLogoVisualIOException = true;
                }
                catch (DirectoryNotFoundException dnfe)
                {
                    CDtDefines.LOGGER.LogErrorException(dnfe);
                    isMakeLogoVisualIOException = true;
                }

                // On failure nothing is added to the cleared preview. In save mode a message is
                // shown and DialogResult stays unset, so the dialog remains open.
                if (isMakeLogoVisualIOException)
                {
                    // 保存時はメッセージを表示する
                    if (this.m_isUpdateForSave)
                    {
                        CDtShowMessageBox.ShowMessageBox("MG_ANO_0092", "WANO82035");
                    }

                    return;
                }

                // プレビュー領域に印影を配置し
                // サインイメージボードを作成
                CDtSignatureImageBoard image = new CDtSignatureImageBoard(
                        visual,
                        PreviewArea.ActualWidth,
                        PreviewArea.ActualHeight
                        );

                // The board is built from PreviewArea's ActualWidth and ActualHeight, which are
                // only meaningful after layout. This is one reason updatePreview refuses to run
                // before the window is loaded.
                image.VerticalAlignment = VerticalAlignment.Center;
                image.HorizontalAlignment = HorizontalAlignment.Center;
                PreviewArea.Children.Add(image);

                // プレビュー領域を更新
                PreviewArea.UpdateLayout();

                // OK ボタンが押された場合は引数の設定値をプロパティに設定する
                if (this.m_isUpdateForSave)
                {
                    // Called again so the saved DateData is a fresh clone from EditText, without
                    // the preview's non-fixed date override made above.
                    createSignatureData();
                    // With a control, saveEsealData registers (Adding) or replaces
                    // (EditingAndSave, when changed) the seal; in Editing mode it does nothing.
                    // Without a control, only DialogResult is set. Setting DialogResult requires
                    // the window to have been shown with ShowDialog, otherwise WPF throws
                    // InvalidOperationException.
                    if (m_eSealControl != null)
                    {
                        saveEsealData();

                        // メソッドを抜ける前に、画面を閉じる
                        this.DialogResult = true;
                    }
                    else
                    {
                        this.DialogResult = true;
                    }
                }
            }
        }

        /// <summary>
        /// イメージのプレビューを更新する
        /// </summary>
        private void updateImagePreview()
        {
            // Image previews use a grey background, while text previews use white.
            PreviewArea.Background = Brushes.Gainsboro;

            //画像ファイルが見つからないというException
            string filePath = EditImage.FilePathText.Text;
            if (string.IsNullOrEmpty(filePath))
            {
                // An empty path is reported as FileNotFoundException. The change and tab handlers
                // swallow it, and OK's own file check stops before this point.
                throw new FileNotFoundException();
            }

            FileInfo fi = new FileInfo(filePath);
            //ファイルがなかったら、ここでメソッド抜ける
            if (!fi.Exists)
            {
                // A path that does not exist returns without resetting the event or adding the
                // pane. OK therefore does not wait on a check that never started.
                return;
            }

            // The event stays reset until checkImageAvailableCallBackHandler sets it. OK spins on
            // it meanwhile.
            if (this.m_imageCheckEvent != null)
            {
                // 次のイメージの候補が確定するまで OK ボタンは動作無効

                this.m_imageCheckEvent.Reset();
            }

            // The pane goes in before the check starts. Closing and a switch to the text tab are
            // held back until the callback removes it.
            addDialogGard();

            // 画像ファイルのサポートチェック
            CDtAnnotationUIUtility.CheckImageAvailable(
                filePath,
                this.checkImageAvailableCallBackHandler,
                MethodBase.GetCurrentMethod());
        }

        /// <summary>
        /// 強制で Dispatcher のイベントを処理します
        /// </summary>
        [SuppressMessage("Microsoft.Design",
                         "CA1031:DoNotCatchGeneralExceptionTypes")]
        [System.Security.SecurityCritical]
        private void doEvents()
        {
            // Pushes a nested dispatcher frame and queues exitFrames at Background priority to end
            // it. Background ranks below normal and input priorities, so pending work with higher
            // priority runs before the frame exits. Errors are logged and swallowed so the OK wait
            // loop keeps going.
            try
            {
                DispatcherFrame frame = new DispatcherFrame();
                Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background,
                                                         new DispatcherOperationCallback(this.exitFrames),
                                                         frame);
                Dispatcher.PushFrame(frame);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
            }
        }

        /// <summary>
        /// フレームを終了させます
        /// </summary>
        /// <param name="i_frame">処理フレーム</param>
        /// <returns>なし</returns>
        private object exitFrames(object i_frame)
        {
            // Ending the frame makes Dispatcher.PushFrame in doEvents return. A
            // non-DispatcherFrame argument raises InvalidCastException, which is logged and
            // rethrown.
            object result = null;

            try
            {
                ((DispatcherFrame)i_frame).Continue = false;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }

            return result;
        }

        /// <summary>
        /// 日付データを作成して返します
        /// </summary>
        /// <returns>日付データ</returns>
        private static CDtDateSettingsData creteDateSettings()
        {
            // A new seal starts with a non-fixed date set to the current time, so its preview
            // follows the time the date list was built.
            CDtDateSettingsData retSettingsData = new CDtDateSettingsData
            {
                IsFixedTime = false,
                Date = System.DateTime.Now
            };

            // Date and time hold the same instant.
            retSettingsData.Time = retSettingsData.Date;
            // The format pieces come from the current culture. For example, under en-US the short
            // date pattern is M/d/yyyy with AM and PM designators, the calendar is Gregorian, and
            // Culture stores the name "en-US".
            DateTimeFormatInfo dateTimeFormatInfo = CultureInfo.CurrentCulture.DateTimeFormat;
            retSettingsData.DateFormat = dateTimeFormatInfo.ShortDatePattern;
            retSettingsData.AMDesignator = dateTimeFormatInfo.AMDesignator;
            retSettingsData.PMDesignator = dateTimeFormatInfo.PMDesignator;
            retSettingsData.Calendar = CultureInfo.CurrentCulture.Calendar;
            retSettingsData.Culture = CultureInfo.CurrentCulture.ToString();

            return retSettingsData;
        }

        /// <summary>
        /// 画面情報から電子印鑑データを作成します
        /// </summary>
        /// <returns>電子印鑑情報</returns>
        private CDtESealData createSignatureData()
        {
            // The name is copied for every seal type, including the empty, disabled field in
            // Editing mode.
            this._eSealData.Name = this.SignatureNameText.Text;

            bool? targetValue = ImageSignatureRadio.IsChecked;

            // Only the fields of the checked type are written. In the image branch, _eSealData
            // keeps whatever text, font and date values it already held.
            if (targetValue == true)
            {
                this._eSealData.ESealType = ESealTypes.ImageESeal;
                this._eSealData.ImageSource = this.EditImage.FilePathText.Text.Trim(new char[] { ' ', '\u3000' });

            }
            else
            {
                targetValue = TextSignatureRadio.IsChecked;

                if (targetValue == true)
                {
                    targetValue = EditText.UpperTextCheckBox.IsChecked;

                    if (targetValue == true)
                    {
                        // An unchecked option stores an empty string rather than null.
                        // isESealEdited turns null snapshot strings into empty ones to match this.
                        this._eSealData.IsAddUpperText = true;
                        this._eSealData.UpperText = EditText.SignatureUpperText.Text;
                    }
                    else
                    {
                        this._eSealData.IsAddUpperText = false;
                        this._eSealData.UpperText = string.Empty;
                    }

                    targetValue = EditText.TextCheckBox.IsChecked;

                    if (targetValue == true)
                    {
                        this._eSealData.IsAddText = true;
                        this._eSealData.Text = EditText.SignatureText.Text;
                    }
                    else
                    {
                        this._eSealData.IsAddText = false;
                        this._eSealData.Text = string.Empty;
                    }

                    targetValue = EditText.DateCheckBox.IsChecked;

                    if (targetValue == true)
                    {
                        this._eSealData.IsAddDate = true;
                    }
                    else
                    {
                        this._eSealData.IsAddDate = false;
                    }

                    if (this.EditText.DateSettings != null)
                    {
                        // 直接プロパティに設定するとプロパティから
                        // 呼び出してクローンを取得する時に元のデータが
                        // 変更されてしまうので、クローンを取る
                        _eSealData.DateData = EditText.DateSettings.Clone();
                    }
                    else
                    {
                        this._eSealData.DateData = null;
                    }

                    // InvariantCulture keeps a dot as the decimal separator. For example, 10.5 is
                    // stored as "10.5", never "10,5" under a culture that uses commas.
                    this._eSealData.FontSize = EditText.SizeCombo.StampFontSize.ToString(CultureInfo.InvariantCulture);

                    bool isBold = false;
                    bool isItalic = false;

                    // A disabled Bold or Italic button counts as off even if it is still checked.
                    // The stored style then never carries a style the font cannot use.
                    if (EditText.BoldButton.IsEnabled)
                    {
                        targetValue = EditText.BoldButton.IsChecked;

                        if (targetValue == true)
                        {
                            isBold = true;
                        }
                    }

                    if (EditText.ItalicButton.IsEnabled)
                    {
                        targetValue = EditText.ItalicButton.IsChecked;

                        if (targetValue == true)
                        {
                            isItalic = true;
                        }
                    }

                    // The two flags map to four styles: both on gives BoldItalic, bold only gives
                    // Bold, italic only gives Italic, and neither gives Normal.
                    if (isBold)
                    {
                        if (isItalic)
                        {
                            this._eSealData.ESealFontStyle = ESealFontStyles.BoldItalic;
                        }
                        else
                        {
                            this._eSealData.ESealFontStyle = ESealFontStyles.Bold;
                        }
                    }
                    else
                    {
                        if (isItalic)
                        {
                            this._eSealData.ESealFontStyle = ESealFontStyles.Italic;
                        }
                        else
                        {
                            this._eSealData.ESealFontStyle = ESealFontStyles.Normal;
                        }
                    }

                    // Both the WPF family source and the Win32 font name are stored. isESealEdited
                    // compares each of them separately.
                    this._eSealData.FontFamilyString = EditText.FontCombo.StampFontFamily.Source;
                    _eSealData.Win32FontFamilyString = EditText.FontCombo.SelectedFontName;
                    this._eSealData.Foreground = EditText.ColorCombo.SelectedColor;

                    this._eSealData.FontStretch = EditText.TextFontStrech;
                }
            }

            // The returned object is _eSealData itself, not a copy, so callers that change it
            // change ESealData.
            return this._eSealData;
        }

        /// <summary>
        /// 電子印鑑ファイルに対する、印鑑に印影を保存処理
        /// </summary>
        private void saveEsealData()
        {
            // Adding always registers the data as a user seal. EditingAndSave replaces it only
            // when isESealEdited reports a change. Editing and None do nothing. The nested finally
            // blocks write end log entries even when the control throws, and the exception still
            // reaches the caller.
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(
                                                        GetType().Name + "." + MethodInfo.GetCurrentMethod().Name,
                                                        "CDtEditingSignatureDialog ... call CDtESealControl.Initialize()");
                if (this.m_editMode == DtEditMode.EditingAndSave)
                {
                    // An unchanged seal is not replaced. OK still closes the dialog with
                    // DialogResult true.
                    if (isESealEdited())
                    {
                        if (this.m_beforeESealData != null)
                        {
                            // 削除状態などが解消するのを防ぐ為の代入作業
                            this.ESealData.ESealID = this.m_beforeESealData.ESealID;
                            // The ID and state flags come from the snapshot. Replacing the data
                            // therefore targets the same stored seal and keeps its removed, moved
                            // and registered state as it was.
                            this.ESealData.IsModified = this.m_beforeESealData.IsModified;
                            this.ESealData.IsMoved = this.m_beforeESealData.IsMoved;
                            this.ESealData.IsRegistered = this.m_beforeESealData.IsRegistered;
                            this.ESealData.IsRemoved = this.m_beforeESealData.IsRemoved;
                            this.ESealData.IsVisible = this.m_beforeESealData.IsVisible;
                        }

                        try
                        {
                            CDtDefines.LOGGER.LogLocalFunctionStart(
                                                                    GetType().Name + "." + MethodInfo.GetCurrentMethod().Name,
                                                                    "CDtEditingSignatureDialog ... call IDtESealControl.ReplaceESealData()");
                            this.m_eSealControl.ReplaceESealData(this.ESealData);
                        }
                        finally
                        {
                            CDtDefines.LOGGER.LogLocalFunctionEnd(
                                                            GetType().Name + "." + MethodInfo.GetCurrentMethod().Name,
                                                            string.Empty);
                        }
                    }
                }
                else if (this.m_editMode == DtEditMode.Adding)
                {
                    try
                    {
                        CDtDefines.LOGGER.LogLocalFunctionStart(
                                                                GetType().Name + "." + MethodInfo.GetCurrentMethod().Name,
                                                                "CDtEditingSignatureDialog ... call IDtESealControl.RegisterESealData()");
                        // New seals are always registered as user seals, matching the ESeals.User
                        // value set in the constructor.
                        this.m_eSealControl.RegisterESealData(this.ESealData, ESeals.User);
                    }
                    finally
                    {
                        CDtDefines.LOGGER.LogLocalFunctionEnd(
                                                                GetType().Name + "." + MethodInfo.GetCurrentMethod().Name,
                                                                string.Empty);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                                                GetType().Name + "." + MethodInfo.GetCurrentMethod().Name,
                                                string.Empty);
            }
        }

        /// <summary>
        /// Creates the pane once and adds it to cell 0,0 of DialogGrid unless it already has a
        /// parent. It then remembers the focused element and moves focus to the pane. A second call
        /// while the pane is shown does nothing, so m_beforeFocus keeps the first focus.
        /// </summary>
        private void addDialogGard()
        {
            if (this.m_paneGard == null)
            {
                this.m_paneGard = new CDtPaneGardThumb();
            }

            if (this.m_paneGard.Parent != null)
            {
                return;
            }

            Grid.SetColumn(this.m_paneGard, 0);
            Grid.SetColumnSpan(this.m_paneGard, 1);
            Grid.SetRow(this.m_paneGard, 0);
            Grid.SetRowSpan(this.m_paneGard, 1);
            this.DialogGrid.Children.Add(this.m_paneGard);
            this.m_beforeFocus = Keyboard.FocusedElement;
            this.m_paneGard.Focus();
        }

        /// <summary>
        /// Detaches the pane, calls its DeleteEvent and drops the reference, so window_Closing and
        /// the text-radio handler stop deferring. Focus returns to the element saved by
        /// addDialogGard. Nothing happens if there is no pane or it is not in the tree.
        /// </summary>
        private void removeDialogGard()
        {
            if (this.m_paneGard == null)
            {
                return;
            }

            if (this.m_paneGard.Parent == null)
            {
                return;
            }

            this.DialogGrid.Children.Remove(this.m_paneGard);
            this.m_paneGard.DeleteEvent();
            this.m_paneGard = null;

            if (this.m_beforeFocus != null)
            {
                this.m_beforeFocus.Focus();
                this.m_beforeFocus = null;
            }
        }

        /// <summary>
        /// 編集状態を示しているかどうかを取得する
        /// </summary>
        /// <returns>True:ESealが編集された False:ESealは編集されていない</returns>
        private bool isESealEdited()
        {
            // With no snapshot, everything counts as changed, so EditingAndSave would always
            // replace the seal.
            if (this.m_beforeESealData == null)
            {
                return true;
            }
            
            bool retIsEitited = false;

            // string.Equals treats null and null as equal, but null and "" as different.
            bool isEqualsSealName = string.Equals(this.ESealData.Name, this.m_beforeESealData.Name);


            // クローンを作成した時にNullのままだと落ちるので_beforeESealDataのUpperText, Textに != null文を追加
            if (m_beforeESealData.UpperText == null)
            {
                // createSignatureData writes empty strings for unchecked options. Turning null
                // snapshot strings into "" stops an untouched seal from looking edited. This
                // changes the snapshot itself.
                m_beforeESealData.UpperText = string.Empty;
            }
            if (m_beforeESealData.Text == null)
            {
                m_beforeESealData.Text = string.Empty;
            }
            

            // A changed name alone is enough, and the detailed comparison is skipped.
            if (!isEqualsSealName)
            {
                retIsEitited = true;
            }
            else
            {
                // Text seals compare flags, texts, date settings, font size, family, style, colour
                // and Win32 font name. Image seals compare only the path. Any other type reports
                // no change.
                if (this.ESealData.ESealType == ESealTypes.TextESeal)
                {
                    retIsEitited |= !(this.ESealData.IsAddUpperText == this.m_beforeESealData.IsAddUpperText);
                    retIsEitited |= !(this.ESealData.IsAddText == this.m_beforeESealData.IsAddText);
                    retIsEitited |= !(this.ESealData.IsAddDate == this.m_beforeESealData.IsAddDate);
                    retIsEitited |= !string.Equals(this.ESealData.Text, this.m_beforeESealData.Text);
                    retIsEitited |= !string.Equals(this.ESealData.UpperText, this.m_beforeESealData.UpperText);

                    // DateData is compared with CDtDateSettingsData.Equals, called on whichever
                    // side is non-null. Both null counts as unchanged.
                    if (this.ESealData.DateData != null)
                    {
                        retIsEitited |= !this.ESealData.DateData.Equals(this.m_beforeESealData.DateData);
                    }
                    else if (this.m_beforeESealData.DateData != null)
                    {
                        retIsEitited |= !this.m_beforeESealData.DateData.Equals(this.ESealData.DateData);
                    }
                    retIsEitited |= !string.Equals(this.ESealData.FontSize, this.m_beforeESealData.FontSize);
                    retIsEitited |= !string.Equals(this.ESealData.FontFamilyString, this.m_beforeESealData.FontFamilyString);
                    retIsEitited |= !(this.ESealData.ESealFontStyle == this.m_beforeESealData.ESealFontStyle);

                    // Colours are compared by their ToString text rather than by reference. Two
                    // separate objects that print the same count as equal.
                    if (this.ESealData.Foreground != null && this.m_beforeESealData.Foreground != null)
                    {
                        string esealColor = this.ESealData.Foreground.ToString();
                        string esealBeforeColor = this.m_beforeESealData.Foreground.ToString();

                        retIsEitited |= !string.Equals(esealColor, esealBeforeColor);
                    }
                    else if (this.ESealData.Foreground != null || this.m_beforeESealData.Foreground != null)
                    {
                        // Exactly one side is null, which always counts as a change.
                        retIsEitited = true;
                    }
                    // null 同士の場合は変更なし

                    retIsEitited |= !string.Equals(this.ESealData.Win32FontFamilyString, this.m_beforeESealData.Win32FontFamilyString);
                }
                else if (this.ESealData.ESealType == ESealTypes.ImageESeal)
                {
                    // Only the path string is compared, exactly and case-sensitively. The file's
                    // content is not checked.
                    retIsEitited |= !string.Equals(this.ESealData.ImageSource, this.m_beforeESealData.ImageSource);
                }
            }

            return retIsEitited;
        }

        /// <summary>
        /// 印鑑データ名称リストの初期化
        /// </summary>
        private void initializeSignatureNameList()
        {
            // FindESealData starts an enumeration, and NextESealData returns seals until it gives
            // null. Seals of Unknown type are skipped. Without a control, the list is left exactly
            // as it was.
            if (this.m_eSealControl != null)
            {
                this.m_eSealControl.FindESealData();

                try
                {
                    // The list is cleared inside the try. An UnauthorizedAccessException during
                    // enumeration keeps the names read so far, and OK then checks against that
                    // partial list.
                    this.m_signatureNameList.Clear();

                    CDtESealData lwESealData = this.m_eSealControl.NextESealData();
                    while (lwESealData != null)
                    {
                        // タイプが不明なもの（プリンタ印鑑情報）は比較しない。
                        if (lwESealData.ESealType != ESealTypes.Unknown)
                        {
                            // 印鑑名称をリストに追加
                            this.m_signatureNameList.Add(lwESealData.Name);
                        }

                        lwESealData = this.m_eSealControl.NextESealData();
                    }
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
        }

        /// <summary>
        /// Called when CheckImageAvailable finishes. It always releases the OK wait and removes the
        /// pane, then runs any deferred switch to the text tab. After that, only image mode
        /// continues: an unsupported file shows an analysis message in save mode, and a supported
        /// file is drawn. In save mode, a drawing error shows a message; otherwise the seal is
        /// saved and the dialog closes.
        /// </summary>
        [SuppressMessage("Microsoft.Design",
                         "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void checkImageAvailableCallBackHandler(string filePath, bool isAvailable, Exception e)
        {
            if (this.m_imageCheckEvent != null)
            {
                this.m_imageCheckEvent.Set();
            }

            this.removeDialogGard();

            if (this.m_isWaitingTabChange)
            {
                // changeToTextTab ignores its sender. It clears m_isUpdateForSave and checks the
                // text radio's tab, so a save requested before the deferred switch stops at the
                // image-radio test below.
                changeToTextTab(MethodInfo.GetCurrentMethod(), new RoutedEventArgs());
                this.m_isWaitingTabChange = false;
            }

            bool? targetValue = ImageSignatureRadio.IsChecked;

            // Only an explicit false stops here. A null (indeterminate) state continues like true.
            if (targetValue == false)
            {
                return;
            }

            // サポートされていない場合はプレビューを切り替える
            if (isAvailable == false)
            {
                if (this.m_isUpdateForSave)
                {
                    // The unsupported-image exception is analysed only for a save. During normal
                    // previews the preview just stays empty.
                    CDtErrorAnalysis.AnalyzeCheckSupportImageException(e, ActionState.SigunatureDialog);
                }

                return;
            }

            bool isMakeImageVisualIOException = false;

            string errorMessage = string.Empty;

            string tooltip = string.Empty;

            try
            {
                Image image = new Image();
                // new Uri(filePath) throws UriFormatException for a relative path such as "a.png",
                // and BitmapImage reads the file at once. Load errors fall into the catches below.
                BitmapImage bitmap = new BitmapImage(new Uri(filePath));
                image.Source = bitmap;

                // 表示領域より大きい場合は変形する
                if (PreviewAreaBorder.MaxWidth < bitmap.Width || PreviewAreaBorder.MaxHeight < bitmap.Height)
                {
                    image.Stretch = Stretch.Uniform;
                }
                else
                {
                    image.Stretch = Stretch.None;
                }

                image.HorizontalAlignment = HorizontalAlignment.Center;
                image.VerticalAlignment = VerticalAlignment.Center;
                // PreviewArea was already cleared by updatePreview, so this image is the only
                // child.
                this.PreviewArea.Children.Add(image);
            }
            catch (ArgumentException)
            {
                // Each failure records a message ID and tooltip instead of showing them. They are
                // shown below only when OK asked for the save.
                errorMessage = "MG_ANO_0050";
                tooltip = "WANO82011";
                isMakeImageVisualIOException = true;
            }
            catch (NotSupportedException)
            {
                errorMessage = "MG_ANO_0050";
                tooltip = "WANO82017";
                isMakeImageVisualIOException = true;
            }
            catch (DirectoryNotFoundException)
            {
                errorMessage = "MG_ANO_0049";
                tooltip = "WANO82012";
                isMakeImageVisualIOException = true;
            }
            catch (FileNotFoundException)
            {
                errorMessage = "MG_ANO_0049";
                tooltip = "WANO82013";
                isMakeImageVisualIOException = true;
            }
            catch (UnauthorizedAccessException)
            {
                errorMessage = "MG_ANO_0049";
                tooltip = "WANO82014";
                isMakeImageVisualIOException = true;
            }
            catch (UriFormatException)
            {
                errorMessage = "MG_ANO_0049";
                tooltip = "WANO82015";
                isMakeImageVisualIOException = true;
            }
            catch (FileFormatException)
            {
                errorMessage = "MG_ANO_0050";
                tooltip = "WANO82037";
                isMakeImageVisualIOException = true;
            }

            // OK ボタン押下時に発生した場合はメッセージを表示
            if (this.m_isUpdateForSave)
            {
                // A load error in save mode shows its message and leaves the dialog open without
                // saving.
                if (isMakeImageVisualIOException)
                {
                    CDtShowMessageBox.ShowMessageBox(errorMessage, tooltip);
                }
                else
                {
                    // OK ボタンが押された場合は引数の設定値をプロパティに設定する
                    createSignatureData();

                    // Adding and EditingAndSave save before closing. Editing only sets
                    // DialogResult, leaving the caller to read ESealData.
                    if (this.m_editMode == DtEditMode.Adding || this.m_editMode == DtEditMode.EditingAndSave)
                    {
                        saveEsealData();
                        this.DialogResult = true;
                    }
                    else
                    {
                        this.DialogResult = true;
                    }

                }
            }
        }

        /// <summary>
        /// updatePreviewの中にあった例外処理を省く為の新規メソッド
        /// </summary>
        /// <param name="i_ex"></param>
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily")]
        private void updatePreviewExceptionHandler(Exception i_ex)
        {
            // Maps an exception from the OK save path to a message and tooltip pair. Missing
            // folders and missing files share a message. Access-denied errors, errors that
            // CDtEAnalysis.IsNotEnoughHDDException recognises, and all other errors each pick a
            // pair depending on whether the mode is Adding.
            if (i_ex == null)
            {
                throw new ArgumentNullException("i_ex");
            }

            string messageID = string.Empty;
            string tooltip = string.Empty;

            // DirectoryNotFoundException and FileNotFoundException share one message but get
            // separate tooltips, matching the pairs used in checkImageAvailableCallBackHandler.
            if (i_ex is DirectoryNotFoundException ||
                i_ex is FileNotFoundException)
            {
                messageID = "MG_ANO_0049";
                if (i_ex is DirectoryNotFoundException)
                {
                    tooltip = "WANO82012";
                }
                else
                {
                    tooltip = "WANO82013";
                }
            }
            else if (i_ex is UnauthorizedAccessException)
            {
                // Editing and EditingAndSave share the non-Adding pairs here and in the branches
                // below.
                if (this.m_editMode == DtEditMode.Adding)
                {
                    messageID = "MG_ANO_0052";
                    tooltip = "WANO82103";
                }
                else
                {
                    messageID = "MG_ANO_0080";
                    tooltip = "WANO82303";
                }
            }
            else if (CDtEAnalysis.IsNotEnoughHDDException(i_ex))
            {
                if (this.m_editMode == DtEditMode.Adding)
                {
                    messageID = "MG_ANO_0051";
                    tooltip = "WANO82101";
                }
                else
                {
                    messageID = "MG_ANO_0079";
                    tooltip = "WANO82301";
                }
            }
            else
            {
                // Every other exception uses the same message in both modes, with only the tooltip
                // depending on whether the mode is Adding.
                if (this.m_editMode == DtEditMode.Adding)
                {
                    messageID = "MG_ANO_0053";
                    tooltip = "WANO82100";
                }
                else
                {
                    messageID = "MG_ANO_0053";
                    tooltip = "WANO82300";
                }
            }

            CDtShowMessageBox.ShowMessageBox(messageID, tooltip);
        }

        #endregion

        /// <summary>
        /// リソースを解放する
        /// </summary>
        public void Dispose()
        {
            // SuppressFinalize skips the finalizer, since the event is already closed.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool bDispose)
        {
            // The lock together with m_disposed makes repeated or concurrent Dispose calls
            // harmless. Only the first call closes the event.
            lock (this)
            {
                if (this.m_disposed)
                {
                    return;
                }

                if (this.m_imageCheckEvent != null)
                {
                    // After this the event field is null. The OK wait loop, updateImagePreview and
                    // the callback all check for null and skip the event from then on.
                    this.m_imageCheckEvent.Close();
                    this.m_imageCheckEvent = null;
                }

                m_disposed = true;
            }
        }

        /// <summary>
        /// 編集モード
        /// </summary>
        private enum DtEditMode
        {
            /// <summary>
            /// Constructor default; the Loaded handler rejects it.
            /// </summary>
            None,
            /// <summary>
            /// Set by PrepareSignatureAdding; a successful OK registers a new user seal.
            /// </summary>
            Adding,
            /// <summary>
            /// Set by PrepareSignatureEdit; this class never saves in this mode, and the caller
            /// reads ESealData.
            /// </summary>
            Editing,
            /// <summary>
            /// Set by PrepareSignatureEditingAndSave; OK replaces the stored seal only when
            /// isESealEdited finds a change.
            /// </summary>
            EditingAndSave
        }

    }
}
