/*
 * Runs a modal dialog that registers a new application entry or edits an existing one, copying the
 * entered values into a CDtOutputApplicationIconInfo object. The constructor loads length limits
 * and localized file-dialog text, then fills the controls from the passed data in either add or
 * edit mode. While the dialog is open, the browse buttons, the icon radio buttons and the
 * lost-focus handlers keep the preview image and input lengths in check. OK repeats the length
 * checks, checks the application file, and then updateIconInfo writes the controls back into
 * m_iconInfo. The m_close flag, set on Closing, stops the lost-focus checks from showing messages
 * while the window is shutting down.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.Output.Application
{
    /// <summary>
    /// hDi対象アプリケーション登録・編集画面クラス
    /// </summary>
    public sealed partial class CDtOutputApplicationSetDialog : CDtDialogBase
    {
        #region　メンバ変数定義

        /// <summary>
        /// ロガー
        /// </summary>
        private CIwLogger m_logger = CIwLogManager.GetLogger("MOA");

        /// <summary>
        /// アプリケーション参照ダイアログのタイトル
        /// </summary>
        private string m_applicationDialogTitle = string.Empty;

        /// <summary>
        /// アプリケーション参照ダイアログのフィルター
        /// </summary>
        private string m_applicationDialogFilter = string.Empty;

        /// <summary>
        /// 画像参照ダイアログのタイトル
        /// </summary>
        private string m_imageDialogTitle = string.Empty;

        /// <summary>
        /// 画像参照ダイアログのフィルター
        /// </summary>
        private string m_imageDialogFilter = string.Empty;

        /// <summary>
        /// アプリケーションファイルのフィルター
        /// </summary>
        private const string APPLICATION_FILE_FILTER_FOOTER = "*.exe";

        /// <summary>
        /// 入力した１アプリ情報
        /// </summary>
        private CDtOutputApplicationIconInfo m_iconInfo;
        #endregion

        #region 終了フラグ
        /// <summary>
        /// ダイアログを閉じる途中かどうか
        /// </summary>
        private bool m_close = false;
        #endregion

        #region　プロパティ定義

        /// <summary>
        /// 入力した１アプリ情報を取得する
        /// </summary>
        public CDtOutputApplicationIconInfo IconInfo
        {
            // Returns the same object that came in as the first item of IndividualData, after
            // updateIconInfo has overwritten its fields. Callers should read it only when
            // DialogResult is true, because its path, name and launch type are written before the
            // image check can still block OK.
            get { return this.m_iconInfo; }
        }

        /// <summary>
        /// ファイルパスの最大文字数
        /// </summary>
        private int m_maxImageFilePathLength = 0;

        /// <summary>
        /// ツールバー名称の最大文字数
        /// </summary>
        private int m_maxDisplayLength = 0;
        #endregion

        #region　コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_dialogData">ダイアログ表示データ</param>
        [System.Security.SecurityCritical]
        public CDtOutputApplicationSetDialog(CDtDialogData i_dialogData)
            : base(i_dialogData)
        {
            // The shared resource dictionary is merged before InitializeComponent so that
            // resources referenced by the XAML can be found while the elements are created.
            this.Resources.MergedDictionaries.Add(Selnevel.elroVo.Browser.Resource.CDtSharedDictionaryManager.SharedDictionary);

            // 本ダイアログ上のエレメントをウィンドウに追加する
            this.InitializeComponent();

            // The display-name and path limits are read once here and kept in fields. The length
            // checks and the name truncation in the application browse handler both use these
            // cached values.
            CDtOutputBarData barData = CDtOutputBarData.GetInstance();
            // ツールバー名称の最大文字数を採取
            this.m_maxDisplayLength =
                barData.GetNumericData(DtOutputBarNumericData.MaxIconDisplayLength);
            // ファイルパスの最大文字数を採取
            this.m_maxImageFilePathLength =
                barData.GetNumericData(DtOutputBarNumericData.MaxIconImagePathLength);

            // ローカライズからダイアログ用メッセージを取り出す
            CDtOutputBarLocalizeData dt = CDtOutputBarLocalizeData.GetInstance();
            // The localized title and filter text for the application file dialog. GetFilterString
            // combines the filter text with the "*.exe" pattern into the Filter string the dialog
            // accepts.
            this.m_applicationDialogTitle = dt.GetProperty("GL_OTB_0018_0001");
            // Raw filter label from the localization data. It becomes the first argument to
            // GetFilterString.
            string applicationFilter = dt.GetProperty("GL_OTB_0018_0002");
            // The result is assigned to OpenFileDialog.Filter later, inside a try block that logs
            // an ArgumentException if the string is not in a valid filter format.
            this.m_applicationDialogFilter = CDtBrowserUtility.GetFilterString
                (applicationFilter, APPLICATION_FILE_FILTER_FOOTER);

            // The same title and filter setup as for the application, but for the image dialog.
            this.m_imageDialogTitle = dt.GetProperty("GL_OTB_0016_0001");
            // Raw image filter label, combined below with the list of bitmap, JPEG, GIF, PNG and
            // TIFF patterns.
            string imageFilter = dt.GetProperty("GL_OTB_0016_0002");
            // The image filter allows several extensions in one entry, separated by semicolons, so
            // one filter entry shows all supported picture types.
            this.m_imageDialogFilter = CDtBrowserUtility.GetFilterString
                (imageFilter,
                 "*.bmp;*.jpg;*.jpeg;*.gif;*.png;*.tif;*.tiff");

            // テキストボックスの最大文字数の設定
            //パス
            m_ApplicationPathTextBox.MaxLength = CDtBrowserDataFileConstants.COMMON_MAX_LENGTH;
            //パス
            m_userImagePathBox.MaxLength = CDtBrowserDataFileConstants.COMMON_MAX_LENGTH;

            // アプリケーション参照ボタンを初期のフォーカス位置とする
            this.m_referenceApplicationButton.Focus();

            // IndividualData is expected to be an object array. Item 0 is the icon info and item 1
            // is a boolean add flag. If the data is null or not an array, rcvData is null,
            // m_iconInfo stays null and neither initializer runs.
            object[] rcvData = i_dialogData != null
                ? i_dialogData.IndividualData as object[] : null;
            // Only a received array leads to initialization. Without one, the controls keep their
            // XAML defaults.
            if (null != rcvData)
            {
                // If item 0 is not a CDtOutputApplicationIconInfo, the as cast leaves m_iconInfo
                // null.
                this.m_iconInfo = rcvData[0] as CDtOutputApplicationIconInfo;

                // Only an explicit true selects add mode. False, null or a non-boolean value all
                // fall through to edit mode.
                if (true == (rcvData[1]as bool?))
                {
                    // Add mode clears the inputs and selects multi-process with the default icon.
                    initializeAtAdd();
                }
                else
                {
                    // Edit mode copies the existing entry's values into the controls.
                    initializeAtEdit();
                }
            }
        }
        #endregion

        #region　イベントハンドラ

        /// <summary>
        /// OKボタン ハンドラ
        /// </summary>
        /// <param name="sender">イベントの発生源</param>
        /// <param name="e">イベント データ</param>
        private void okButtonClickHandler
            (object sender, RoutedEventArgs e)
        {
            // The try/finally makes sure the end log is written on every early return below.
            try
            {
                // プロシージャー：開始ログ出力
                this.m_logger.LogLocalFunctionStart
                    (System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + System.Reflection.MethodBase.GetCurrentMethod().Name, null, null);

                // アプリケーション情報入力制御
                if (this.IsApplicationFilePathLengthOver() == true
                    || this.IsImageFilePathLengthOver() == true
                    || this.IsDisplayNameLengthOver() == true)
                {
                    // Each length check shows its own message and moves focus to the offending
                    // box. The || short-circuits, so only the first box that is over its limit is
                    // reported.
                    return;
                }

                // ファイルの存在チェック
                if (!File.Exists(this.m_ApplicationPathTextBox.Text))
                {
                    //エラーメッセージ取得
                    string errorCode = CDtOutputBarException.GetErrorCode("001");
                    // A missing application file blocks OK with error code 001 and message
                    // MG_OTB_0022.
                    CDtMessageData messageData = CDtOutputBarException.GetErrorMessage
                         ("MG_OTB_0022", errorCode);

                    //ダイアログ表示
                    CDtBrowserMessageBoxHelper.ShowMessageBox(this, messageData);

                    // Returns before updateIconInfo, so m_iconInfo is unchanged when the file does
                    // not exist.
                    return;
                }

                // 実行ファイルかどうかチェックを行う
                if (!CDtBrowserCheckUtility.IsExe(this.m_ApplicationPathTextBox.Text)
                    && !CDtBrowserCheckUtility.IsLnk(this.m_ApplicationPathTextBox.Text))
                {
                    //エラーメッセージ取得
                    string errorCode = CDtOutputBarException.GetErrorCode("002");
                    // A typed path may be either an executable or a shortcut. The browse handler
                    // resolves shortcuts to their targets, but a path typed by hand can still end
                    // in .lnk.
                    CDtMessageData messageData = CDtOutputBarException.GetErrorMessage
                         ("MG_OTB_0023", errorCode);

                    //ダイアログ表示
                    CDtBrowserMessageBoxHelper.ShowMessageBox(this, messageData);

                    // Returns before anything is written back, so a path of the wrong file type
                    // leaves m_iconInfo untouched.
                    return;
                }

                // updateIconInfo writes the path, name and launch type first, then checks the user
                // image. On an image error it shows a message itself and sets UserImagePath to
                // null.
                this.updateIconInfo();
                // A null UserImagePath with the user-icon radio checked means updateIconInfo
                // rejected the image. The dialog stays open so the user can correct it.
                if (false != this.m_userImageButton.IsChecked
                    && null == this.m_iconInfo.UserImagePath)
                {
                    // No further message is needed here, because updateIconInfo has already shown
                    // one.
                    return;
                }
                // A true DialogResult tells the caller to read IconInfo. The Closing handler then
                // sets m_close.
                this.DialogResult = true;
                // Close raises Closing, which sets m_close so that the lost-focus checks stay
                // quiet during shutdown.
                this.Close();
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd
                    (System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + System.Reflection.MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// キャンセルボタン ハンドラ
        /// </summary>
        /// <param name="sender">イベントの発生源</param>
        /// <param name="e">イベント データ</param>
        private void cancelButtonClickHandler
            (object sender, RoutedEventArgs e)
        {
            // A false DialogResult means the caller should ignore IconInfo.
            this.DialogResult = false;
            // Cancel runs no validation. The lost-focus handlers also skip their checks when focus
            // moves to the cancel button, so no length message blocks cancelling.
            this.Close();
        }

        /// <summary>
        /// アイコン選択ボタンのチェック時ハンドラ
        /// </summary>
        /// <param name="sender">イベントの発生源</param>
        /// <param name="e">イベント データ</param>
        private void imageButtonCheckedHandler
            (object sender, RoutedEventArgs e)
        {
            // One handler serves both icon radio buttons. It reads which button is checked instead
            // of looking at the sender.
            try
            {
                // プロシージャー：開始ログ出力
                this.m_logger.LogLocalFunctionStart
                    (System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + System.Reflection.MethodBase.GetCurrentMethod().Name, null, null);

                // IsChecked is a nullable bool. Comparing it with false treats only a true value
                // as checked.
                if (false != this.m_defaultImageButton.IsChecked)
                {
                    // In default-icon mode the user path controls are disabled but keep their
                    // text, so switching back restores the earlier path.
                    this.m_userImagePathLabel.IsEnabled = false;
                    // The path box is disabled together with its label.
                    this.m_userImagePathBox.IsEnabled = false;
                    // デフォルトアイコン画像設定
                    if (File.Exists(this.m_ApplicationPathTextBox.Text))
                    {
                        // If the application file exists, the preview shows the large icon taken
                        // from that file.
                        this.m_iconImage.Source =
                            CDtIconManager.Instance.GetLargeIconFromFilePath(this.m_ApplicationPathTextBox.Text);
                    }
                    else
                    {
                        // If there is no usable application file, the preview falls back to the
                        // bundled image named by DefaultImageFile in the image data folder.
                        this.m_iconImage.Source = CDtOutputBarCommon.CreateBitmapImage
                            (CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH
                             + this.m_iconInfo.DefaultImageFile);
                    }
                }
                else if (false != this.m_userImageButton.IsChecked)
                {
                    // User-icon mode enables the path controls so a path can be typed or browsed.
                    this.m_userImagePathLabel.IsEnabled = true;
                    // The box is enabled together with its label.
                    this.m_userImagePathBox.IsEnabled = true;
                    // ユーザーアイコン画像設定
                    if (!string.IsNullOrEmpty(this.m_userImagePathBox.Text)
                        && File.Exists(this.m_userImagePathBox.Text))
                    {
                        // The preview shows the user image only when the path is not empty and the
                        // file exists. Otherwise it stays blank.
                        this.m_iconImage.Source = CDtOutputBarCommon.CreateBitmapImage
                            (this.m_userImagePathBox.Text);
                    }
                    else
                    {
                        // A missing or empty user path clears the preview instead of keeping the
                        // previous image.
                        this.m_iconImage.Source = null;
                    }
                }
            }
            catch (CDtOutputBarException)
            {
                // Any CDtOutputBarException from loading an image leaves the preview blank and
                // shows no message.
                this.m_iconImage.Source = null;
            }
            finally
            {
                // The end log is written whichever branch ran.
                this.m_logger.LogLocalFunctionEnd
                    (System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + System.Reflection.MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// アプリケーション参照ボタン ハンドラ
        /// </summary>
        /// <param name="sender">イベントの発生源</param>
        /// <param name="e">イベント データ</param>
        private void referenceApplicationButtonClickHandler
            (object sender, RoutedEventArgs e)
        {
            // The whole handler is wrapped in try/finally so that every return path writes the end
            // log.
            try
            {
                // プロシージャー：開始ログ出力
                this.m_logger.LogLocalFunctionStart
                    (System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + System.Reflection.MethodBase.GetCurrentMethod().Name, null, null);

                // ファイル選択ダイアログ生成
                var dialog = getOpenFileDialog();
                // Setup shared with the image browse handler, apart from the title and filter.
                dialog.Title = this.m_applicationDialogTitle;
                // Only one file can be selected.
                dialog.Multiselect = false;
                // CheckFileExists is false, so the dialog accepts a name that does not exist. The
                // File.Exists checks later in this handler cover that case.
                dialog.CheckFileExists = false;
                // DereferenceLinks is false, so choosing a shortcut returns the .lnk path itself.
                // The code below then resolves it with GetLinkTargetPath.
                dialog.DereferenceLinks = false;

                // 初期表示位置取得
                if (!string.IsNullOrEmpty(this.m_ApplicationPathTextBox.Text))
                {
                    // Invalid path text only loses the starting folder. Both exception types are
                    // logged and the dialog still opens.
                    try
                    {
                        // The dialog opens in the folder of the current path, for example C:\Tools
                        // for C:\Tools\app.exe.
                        dialog.InitialDirectory = Path.GetDirectoryName(
                            this.m_ApplicationPathTextBox.Text);
                    }
                    catch (ArgumentException argExp)
                    {
                        // Malformed path characters only lose the starting folder.
                        this.m_logger.LogErrorException(argExp);
                    }
                    catch (IOException ioExp)
                    {
                        // PathTooLongException derives from IOException, so an overlong path is
                        // also caught here.
                        this.m_logger.LogErrorException(ioExp);
                    }
                }

                // ファイルのフィルタ取得
                try
                {
                    // An invalid filter string is logged and the dialog opens without a filter.
                    dialog.Filter = this.m_applicationDialogFilter;
                }
                catch (ArgumentException argExp)
                {
                    // Only the filter is lost; the dialog is still shown.
                    this.m_logger.LogErrorException(argExp);
                }

                // ダイアログ表示
                System.Windows.Forms.DialogResult ret;
                // ShowDialog is wrapped because an InvalidCastException from it is caught.
                try
                {
                    // This is the WinForms dialog, so the result is a
                    // System.Windows.Forms.DialogResult and not a WPF bool.
                    ret = dialog.ShowDialog();
                }
                catch (InvalidCastException castEx)
                {
                    // On this exception nothing has been changed yet, so returning leaves the form
                    // as it was.
                    this.m_logger.LogErrorException(castEx);
                    // The early return still passes through the finally block that writes the end
                    // log.
                    return;
                }

                // 「開く」ボタンが押下された場合
                if (ret == System.Windows.Forms.DialogResult.OK)
                {
                    // This try catches PathTooLongException from any of the path operations below
                    // and shows error 009.
                    try
                    {
                        // The file name and the full path are tracked separately. The name is used
                        // for the extension checks and the default display name, and the path goes
                        // into the text box.
                        string strFileName = System.IO.Path.GetFileName(dialog.FileName);
                        // This path is replaced by the shortcut target when a .lnk file was
                        // chosen.
                        string strFilePath = dialog.FileName;

                        //ショートカットが選択された場合はリンク先を取得
                        if (CDtBrowserCheckUtility.IsLnk(strFileName))
                        {
                            // A failure to resolve the shortcut is reported with the exception's
                            // own message data.
                            try
                            {
                                // After this point both the path and the name refer to the
                                // shortcut's target, so the extension check below applies to the
                                // target.
                                strFilePath = CDtOutputApplicationManager.GetLinkTargetPath(strFilePath);
                                // The file name is taken again from the resolved target path.
                                strFileName = Path.GetFileName(strFilePath);
                            }
                            catch (CDtOutputBarException lnkEx)
                            {
                                //エラーコードがまだ生成されていない場合、ここで作成する
                                if (string.IsNullOrEmpty(lnkEx.ErrorCode))
                                {
                                    // An error code already set by the thrower is kept. Only an
                                    // empty one is filled here, using MG_OTB_0005.
                                    lnkEx.ErrorCode =
                                        CDtOutputBarException.GetErrorCode(lnkEx);

                                    // The message data is built only together with a newly created
                                    // code, so an existing code keeps its existing message.
                                    lnkEx.ErrorMessageData =
                                    CDtOutputBarException.GetErrorMessage(
                                    "MG_OTB_0005", lnkEx.ErrorCode);
                                }

                                //ダイアログ表示
                                CDtBrowserMessageBoxHelper.ShowMessageBox(this,
                                    lnkEx.ErrorMessageData);
                                // A shortcut that cannot be resolved leaves the form unchanged.
                                return;
                            }
                        }

                        //実行ファイル以外が選択された場合は、エラーメッセージを表示
                        if (!CDtBrowserCheckUtility.IsExe(strFileName))
                        {
                            //エラーメッセージ取得
                            string errorCode = CDtOutputBarException.GetErrorCode("003");
                            // Rejecting a non-executable uses the same message as the OK check,
                            // but with error code 003.
                            CDtMessageData messageData = CDtOutputBarException.GetErrorMessage
                                 ("MG_OTB_0023", errorCode);

                            //ダイアログ表示
                            CDtBrowserMessageBoxHelper.ShowMessageBox(this, messageData);

                            // The text box is not updated when the choice is rejected.
                            return;
                        }

                        // The path is written before the default-icon update below, which reads
                        // the icon from this text box.
                        this.m_ApplicationPathTextBox.Text = strFilePath;

                        // ファイル名から拡張子省いた名称を先頭から最大文字数までにして
                        // 登録・編集ダイアログのアプリ名称に
                        string strName = Path.GetFileNameWithoutExtension(strFileName);
                        // The suggested name is cut to the maximum display length. For example,
                        // with a limit of 10, "VeryLongApplication.exe" becomes "VeryLongAp".
                        if (strName.Length > this.m_maxDisplayLength)
                        {
                            // Substring(0, max) keeps the first characters up to the limit.
                            this.m_ApplicationNameTextBox.Text
                                = strName.Substring(0, this.m_maxDisplayLength);
                        }
                        else
                        {
                            // A name within the limit, for example "app" from "app.exe", is used
                            // as it is.
                            this.m_ApplicationNameTextBox.Text = strName;
                        }

                        // デフォルトアイコンが選択されている場合はアイコン画像を更新する
                        if (m_defaultImageButton.IsChecked.Value)
                        {
                            // デフォルトアイコン画像設定
                            if (File.Exists(this.m_ApplicationPathTextBox.Text))
                            {
                                // The large icon of the newly chosen executable replaces the
                                // preview.
                                this.m_iconImage.Source =
                                    CDtIconManager.Instance.GetLargeIconFromFilePath(
                                    this.m_ApplicationPathTextBox.Text);
                            }
                            else
                            {
                                try
                                {
                                    // If the file is gone, the bundled default image is shown
                                    // instead.
                                    this.m_iconImage.Source =
                                        CDtOutputBarCommon.CreateBitmapImage
                                        (CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH
                                        + this.m_iconInfo.DefaultImageFile);
                                }
                                catch (CDtOutputBarException)
                                {
                                    // アプリケーション画像が存在しない場合は表示しない。
                                    this.m_iconImage.Source = null;
                                    // An image that cannot be created only blanks the preview. The
                                    // path and name set above are kept.
                                    return;
                                }
                            }
                        }
                    }
                    catch (PathTooLongException exp)
                    {
                        // The overlong path is logged and reported with error 009 under
                        // MG_OTB_0018, the message the length checks also use.
                        this.m_logger.LogErrorException(exp);
                        // Code 009 is specific to the application browse path; the image browse
                        // handler uses 010.
                        string strErrorCode =
                            CDtOutputBarException.GetErrorCode("009");
                        // The message data is built from the code, then shown modally over this
                        // dialog.
                        CDtMessageData messageData =
                            CDtOutputBarException.GetErrorMessage
                            ("MG_OTB_0018", strErrorCode);
                        //ダイアログ表示
                        CDtBrowserMessageBoxHelper.ShowMessageBox
                            (this, messageData);
                    }
                }
            }
            finally
            {
                // The end log is always written.
                this.m_logger.LogLocalFunctionEnd
                    (System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + System.Reflection.MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// 画像の参照ボタン ハンドラ
        /// </summary>
        /// <param name="sender">イベントの発生源</param>
        /// <param name="e">イベント データ</param>
        private void referenceButtonClickHandler
            (object sender, RoutedEventArgs e)
        {
            // The image browse handler follows the same pattern as the application browse handler.
            try
            {
                // プロシージャー：開始ログ出力
                this.m_logger.LogLocalFunctionStart
                    (System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + System.Reflection.MethodBase.GetCurrentMethod().Name, null, null);

                // ファイル選択ダイアログ生成
                var dialog = getOpenFileDialog();
                // Unlike the application dialog, DereferenceLinks is left at its default here.
                dialog.Title = this.m_imageDialogTitle;
                // Only one file can be chosen.
                dialog.Multiselect = false;
                // A name that does not exist is accepted. The preview code below checks
                // File.Exists before loading.
                dialog.CheckFileExists = false;

                // 初期表示位置取得
                if (!String.IsNullOrEmpty(this.m_userImagePathBox.Text))
                {
                    // An unusable current path only loses the starting folder.
                    try
                    {
                        // The dialog starts in the folder of the current user image path.
                        dialog.InitialDirectory = Path.GetDirectoryName(this.m_userImagePathBox.Text);
                    }
                    catch (ArgumentException argExp)
                    {
                        // Malformed path text is logged and ignored.
                        this.m_logger.LogErrorException(argExp);
                    }
                    catch (IOException ioExp)
                    {
                        // This also catches an overlong path.
                        this.m_logger.LogErrorException(ioExp);
                    }
                }

                // ファイルのフィルタ取得
                try
                {
                    // An invalid filter is logged and the dialog opens without one.
                    dialog.Filter = this.m_imageDialogFilter;
                }
                catch (ArgumentException argExp)
                {
                    // Only the filter is lost.
                    this.m_logger.LogErrorException(argExp);
                }

                // ダイアログ表示
                System.Windows.Forms.DialogResult ret;
                // The dialog is shown inside a guard for InvalidCastException.
                try
                {
                    // The result is a WinForms DialogResult.
                    ret = dialog.ShowDialog();
                }
                catch (InvalidCastException castEx)
                {
                    // On this exception nothing has changed, so the handler returns.
                    this.m_logger.LogErrorException(castEx);
                    // The finally block still writes the end log.
                    return;
                }

                // 「開く」ボタンが押下された場合
                if (ret == System.Windows.Forms.DialogResult.OK)
                {
                    // PathTooLongException from setting or loading the chosen path is reported as
                    // error 010.
                    try
                    {
                        // The text is set before the radio button changes below, so the Checked
                        // handler reads the new path.
                        this.m_userImagePathBox.Text = dialog.FileName;
                        // When user-icon mode is already on, the Checked event will not fire
                        // again, so the preview is refreshed here directly.
                        if (m_userImageButton.IsChecked.Value)
                        {
                            // アイコン画像設定
                            try
                            {
                                // A file that does not exist blanks the preview.
                                if (File.Exists(dialog.FileName))
                                {
                                    // The preview is loaded from the chosen file.
                                    this.m_iconImage.Source =
                                        CDtOutputBarCommon.CreateBitmapImage(
                                        dialog.FileName);
                                }
                                else
                                {
                                    // The preview stays empty until a file that exists is chosen.
                                    this.m_iconImage.Source = null;
                                }
                            }
                            catch (CDtOutputBarException)
                            {
                                // An image that cannot be loaded only blanks the preview. The path
                                // text remains in the box.
                                this.m_iconImage.Source = null;
                                // The handler returns early after clearing the preview.
                                return;
                            }
                        }
                        else
                        {
                            // 参照ボタンもしくはパスを入力した場合は
                            // ユーザーアイコンとして参照もしくは入力した
                            // 画像を使用する
                            this.m_userImageButton.IsChecked = true;
                        }
                    }
                    catch (PathTooLongException exp)
                    {
                        // The overlong image path is logged and reported with error 010.
                        this.m_logger.LogErrorException(exp);
                        // Code 010 marks the image browse path.
                        string strErrorCode =
                            CDtOutputBarException.GetErrorCode("010");
                        // MG_OTB_0018 is the same message the path length checks use.
                        CDtMessageData messageData =
                            CDtOutputBarException.GetErrorMessage
                            ("MG_OTB_0018", strErrorCode);
                        //ダイアログ表示
                        CDtBrowserMessageBoxHelper.ShowMessageBox
                            (this, messageData);
                    }
                }
            }
            finally
            {
                // The end log is always written.
                this.m_logger.LogLocalFunctionEnd
                    (System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + System.Reflection.MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// アプリケーションパス入力ボックス上のキー ボード フォーカス喪失
        /// </summary>
        /// <param name="sender">イベントの発生源</param>
        /// <param name="e">イベント データ</param>
        private void userApplicationPathBoxLostKeyboardFocusHandler
            (object sender, KeyboardFocusChangedEventArgs e)
        {
            // The length check is skipped when focus leaves the window (NewFocus null), when it
            // moves to cancel or to the application browse button, and while the window is
            // closing. This way a message box never blocks cancelling, browsing or shutdown.
            if (e.NewFocus != null
                && !e.NewFocus.Equals(this.m_cancelButton)
                && !e.NewFocus.Equals(this.m_referenceApplicationButton)
                && !this.m_close)
            {
                // ダイアログを閉じる途中でなければ入力文字数をチェックする
                this.IsApplicationFilePathLengthOver();
            }
        }

        /// <summary>
        /// ユーザーアイコンのパス入力ボックス上のキー ボード フォーカス喪失
        /// </summary>
        /// <param name="sender">イベントの発生源</param>
        /// <param name="e">イベント データ</param>
        private void userImagePathBoxLostKeyboardFocusHandler
            (object sender, KeyboardFocusChangedEventArgs e)
        {
            // The image path check also skips the default-icon radio button. Choosing the default
            // icon makes the user path irrelevant, and IsImageFilePathLengthOver checks only in
            // user-icon mode anyway.
            if (e.NewFocus != null
                && !e.NewFocus.Equals(this.m_cancelButton)
                && !e.NewFocus.Equals(this.m_userImageReferenceButton)
                && !e.NewFocus.Equals(this.m_defaultImageButton)
                && !this.m_close)
            {
                // ダイアログを閉じる途中でなければ入力文字数をチェックする
                this.IsImageFilePathLengthOver();
            }
        }

        /// <summary>
        /// ツールバー名称入力ボックス上のキー ボード フォーカス喪失
        /// </summary>
        /// <param name="sender">イベントの発生源</param>
        /// <param name="e">イベント データ</param>
        private void displayNameBoxLostKeyBoardFocusHandler
            (object sender, KeyboardFocusChangedEventArgs e)
        {
            // Only cancel and window closing are exempt for the display name, because no browse
            // button is related to this box.
            if (e.NewFocus != null
                && !e.NewFocus.Equals(this.m_cancelButton)
                && !this.m_close)
            {
                // ダイアログを閉じる途中でなければ入力文字数をチェックする
                this.IsDisplayNameLengthOver();
            }
        }


        /// <summary>
        /// ダイアログを閉じる中、ハンドラ
        /// </summary>
        /// <param name="sender">イベントの発生源</param>
        /// <param name="e">イベント データ</param>
        private void windowClosingHandler
            (object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing fires before the window loses focus, so this flag is already set when the
            // lost-focus handlers run during shutdown.
            this.m_close = true;
        }
        #endregion

        #region private メソッド

        /// <summary>
        /// 追加ボタン押下の場合は初期化を行う
        /// </summary>
        private void initializeAtAdd()
        {
            // Exceptions from creating the default image are logged and not shown as a message.
            try
            {
                // プロシージャー：開始ログ出力
                this.m_logger.LogLocalFunctionStart
                    (System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + System.Reflection.MethodBase.GetCurrentMethod().Name, null, null);

                // Both text boxes are emptied so the add form starts blank.
                this.m_ApplicationNameTextBox.Text = string.Empty;
                // An empty path makes the Checked handler below use the bundled default image.
                this.m_ApplicationPathTextBox.Text = string.Empty;
                // If creating this image throws, control jumps to the catch block. The radio
                // buttons and the user path assignments after it are then skipped.
                this.m_iconImage.Source = CDtOutputBarCommon.CreateBitmapImage
                    (CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH
                     + this.m_iconInfo.DefaultImageFile);
                // New entries default to multi-process launching.
                this.m_multiProcessButton.IsChecked = true;
                // Setting this radio button raises its Checked event. imageButtonCheckedHandler
                // then disables the user path box and reloads the default preview.
                this.m_defaultImageButton.IsChecked = true;
                // The user path is cleared after the radio change, so the Checked handler never
                // sees an old value.
                this.m_userImagePathBox.Text = string.Empty;
            }
            catch (CDtOutputBarException rcvEx)
            {
                this.m_logger.LogErrorException(rcvEx);
            }
            finally
            {
                // プロシージャー：終了ログ出力
                this.m_logger.LogLocalFunctionEnd
                    (System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + System.Reflection.MethodBase.GetCurrentMethod().Name, null, null);

            }
        }

        /// <summary>
        /// 編集ボタン押下の場合は初期化を行う
        /// </summary>
        private void initializeAtEdit()
        {
            // Edit mode has no catch, so a CDtOutputBarException raised here reaches the
            // constructor.
            try
            {
                // プロシージャー：開始ログ出力
                this.m_logger.LogLocalFunctionStart
                    (System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + System.Reflection.MethodBase.GetCurrentMethod().Name, null, null);

                // A missing executable is only reported with error 004. The stored values are
                // still loaded so the user can correct the path.
                if (!File.Exists(this.m_iconInfo.ApplicationPath))
                {
                    //エラーメッセージ取得
                    string errorCode = CDtOutputBarException.GetErrorCode("004");
                    // The message text comes from MG_OTB_0016 combined with the error code.
                    CDtMessageData messageData = CDtOutputBarException.GetErrorMessage
                         ("MG_OTB_0016", errorCode);

                    //ダイアログ表示
                    CDtBrowserMessageBoxHelper.ShowMessageBox(this, messageData);
                }

                // Text fields are filled before the radio buttons, so the Checked handler sees the
                // stored paths when it builds the preview.
                this.m_ApplicationPathTextBox.Text = this.m_iconInfo.ApplicationPath;
                // The display name is copied from the stored entry.
                this.m_ApplicationNameTextBox.Text = this.m_iconInfo.DisplayName;
                // The stored user path is loaded even in default-icon mode. It stays in the
                // disabled box.
                this.m_userImagePathBox.Text = this.m_iconInfo.UserImagePath;
                // Only Single selects the single-process button. None and Multi both show as
                // multi-process.
                if (DtApplicationExecuteType.Single != this.m_iconInfo.ExecuteType)
                {
                    // Both None and Multi map to this button.
                    this.m_multiProcessButton.IsChecked = true;
                }
                else
                {
                    // Only a stored Single value reaches this branch.
                    this.m_singleProcessButton.IsChecked = true;
                }

                // Checking either icon radio button raises imageButtonCheckedHandler, which sets
                // the preview and the enabled state of the path box.
                if (this.m_iconInfo.IsDefaultImage)
                {
                    // Default-icon mode disables the path box and shows the application or bundled
                    // icon.
                    this.m_defaultImageButton.IsChecked = true;
                }
                else
                {
                    // User-icon mode enables the path box and shows the stored user image if that
                    // file exists.
                    this.m_userImageButton.IsChecked = true;
                }
            }
            finally
            {
                // プロシージャー：終了ログ出力
                this.m_logger.LogLocalFunctionEnd
                    (System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + System.Reflection.MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// 入力した１アプリ情報を更新させる
        /// </summary>
        private void updateIconInfo()
        {
            // Fields are written in order, so the path, name and launch type are already stored
            // even when the image check below fails.
            try
            {
                // プロシージャー：開始ログ出力
                this.m_logger.LogLocalFunctionStart
                    (System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + System.Reflection.MethodBase.GetCurrentMethod().Name, null, null);

                //実行ファイル名称
                this.m_iconInfo.ApplicationPath = this.m_ApplicationPathTextBox.Text;
                //表示名称
                this.m_iconInfo.DisplayName = this.m_ApplicationNameTextBox.Text;
                // 起動方法
                if (m_singleProcessButton.IsChecked.Value)
                {
                    // The single-process radio maps to Single. Any other state is stored as Multi,
                    // so None is never written back.
                    this.m_iconInfo.ExecuteType = DtApplicationExecuteType.Single;
                }
                else
                {
                    // Multi is the fallback when single-process is not selected.
                    this.m_iconInfo.ExecuteType = DtApplicationExecuteType.Multi;
                }

                // ユーザーアイコンが選択されている場合
                if (m_userImageButton.IsChecked.Value)
                {
                    // An empty or missing user image is rejected with error 005. UserImagePath is
                    // set to null, which OK reads as the signal to keep the dialog open.
                    if (m_userImagePathBox.Text.Length == 0 ||
                        !File.Exists(m_userImagePathBox.Text))
                    {
                        //エラーメッセージ取得
                        string errorCode = CDtOutputBarException.GetErrorCode("005");
                        // MG_OTB_0020 combined with code 005 describes the missing image.
                        CDtMessageData messageData = CDtOutputBarException.GetErrorMessage
                             ("MG_OTB_0020", errorCode);

                        //ダイアログ表示
                        CDtBrowserMessageBoxHelper.ShowMessageBox(this, messageData);
                        // Null here is the failure marker that okButtonClickHandler checks after
                        // this call.
                        this.m_iconInfo.UserImagePath = null;
                        // Returns without touching the preview.
                        return;
                    }
                    else
                    {
                        // Loading the image both refreshes the preview and confirms that the file
                        // can be decoded before its path is stored.
                        try
                        {
                            // If CreateBitmapImage throws, the assignment below is skipped.
                            this.m_iconImage.Source =
                                CDtOutputBarCommon.CreateBitmapImage
                                (this.m_userImagePathBox.Text);
                            // The text is stored exactly as entered, so a relative path stays
                            // relative.
                            this.m_iconInfo.UserImagePath
                                = this.m_userImagePathBox.Text;
                        }
                        // パスは相対パスもOKなので※あくまでIConInfoに設定するのは入力文字列
                        catch (CDtOutputBarException exp)
                        {
                            // An existing error code is kept. Only an empty one gets a new code
                            // and MG_OTB_0021 message data.
                            if (string.IsNullOrEmpty(exp.ErrorCode))
                            {
                                // The code is created from the exception itself.
                                exp.ErrorCode =
                                    CDtOutputBarException.GetErrorCode(exp);

                                // The message data is built only together with a newly created
                                // code.
                                exp.ErrorMessageData =
                                    CDtOutputBarException.GetErrorMessage(
                                    "MG_OTB_0021", exp.ErrorCode);
                            }

                            // The message is shown before the failure marker is set.
                            CDtBrowserMessageBoxHelper.ShowMessageBox
                                (this, exp.ErrorMessageData);
                            // Null again signals OK to keep the dialog open.
                            this.m_iconInfo.UserImagePath = null;
                            // Returns after the failed image load.
                            return;
                        }
                    }
                }
                else
                {
                    // In default-icon mode UserImagePath is cleared. OK then passes because its
                    // null check applies only in user-icon mode.
                    this.m_iconInfo.UserImagePath = null;
                    // Returns after clearing the path.
                    return;
                }
            }
            finally
            {
                // プロシージャー：終了ログ出力
                this.m_logger.LogLocalFunctionEnd
                    (System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + System.Reflection.MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// 実行ファイルパスの文字数が最大を超えているかチェックする
        /// </summary>
        /// <returns>true=文字数超過 false=制限内</returns>
        private bool IsApplicationFilePathLengthOver()
        {
            // ファイルのフルパス文字数最大チェック
            if (this.m_ApplicationPathTextBox.Text.Length >
                this.m_maxImageFilePathLength)
            {
                //エラーコード取得
                string strErrorCode =
                    CDtOutputBarException.GetErrorCode("006");
                //エラーメッセージ生成
                CDtMessageData messageData =
                    CDtOutputBarException.GetErrorMessage
                    ("MG_OTB_0018", strErrorCode);
                //ダイアログ表示
                CDtBrowserMessageBoxHelper.ShowMessageBox
                    (this, messageData);
                // Focus moves back to the box so the user can shorten the path. This lost-focus
                // check runs only when focus leaves the box, so returning to it triggers nothing.
                this.m_ApplicationPathTextBox.Focus();

                // True makes okButtonClickHandler stop before any file checks.
                return true;
            }

            // An application path within the limit reaches this line.
            return false;
        }

        /// <summary>
        /// ユーザーアイコンのパスの文字数が最大を超えているかチェックする
        /// </summary>
        /// <returns>true=文字数超過 false=制限内</returns>
        private bool IsImageFilePathLengthOver()
        {
            // ファイルのフルパス文字数最大チェック
            if (false != this.m_userImageButton.IsChecked &&
                this.m_userImagePathBox.Text.Length >
                this.m_maxImageFilePathLength)
            {
                //エラーコード取得
                string strErrorCode =
                    CDtOutputBarException.GetErrorCode("007");
                //エラーメッセージ生成
                CDtMessageData messageData =
                    CDtOutputBarException.GetErrorMessage
                    ("MG_OTB_0018", strErrorCode);
                //ダイアログ表示
                CDtBrowserMessageBoxHelper.ShowMessageBox
                    (this, messageData);
                // Focus returns to the user image path box after the message.
                this.m_userImagePathBox.Focus();

                // True blocks OK.
                return true;
            }

            // Also reached in default-icon mode, however long the path text is, because the check
            // above applies only in user-icon mode.
            return false;
        }

        /// <summary>
        /// 表示名称の文字数が最大を超えているかチェックする
        /// </summary>
        /// <returns>
        /// true=文字数超過 false=制限内
        /// </returns>
        private bool IsDisplayNameLengthOver()
        {
            // ツールバー名称の文字数が制限を超えている場合はエラーメッセージをダイアログ表示する
            if (this.m_ApplicationNameTextBox.Text.Length > this.m_maxDisplayLength)
            {
                //エラーコード取得
                string strErrorCode =
                    CDtOutputBarException.GetErrorCode("008");
                //エラーメッセージ生成
                CDtMessageData messageData =
                    CDtOutputBarException.GetErrorMessage
                    ("MG_OTB_0017", strErrorCode);
                //ダイアログ表示
                CDtBrowserMessageBoxHelper.ShowMessageBox
                    (this, messageData);
                // Focus returns to the name box after the message.
                this.m_ApplicationNameTextBox.Focus();

                // True blocks OK.
                return true;
            }

            // A name within the limit reaches this line.
            return false;
        }

        /// <summary>
        /// ファイル選択ダイアログを生成する。
        /// </summary>
        /// <returns>ファイル選択ダイアログ</returns>
        private static System.Windows.Forms.OpenFileDialog getOpenFileDialog()
        {
            // Each call creates a new WinForms OpenFileDialog. Both browse handlers set its
            // properties and then show it.
            return new System.Windows.Forms.OpenFileDialog();
        }
        #endregion
    }
}
