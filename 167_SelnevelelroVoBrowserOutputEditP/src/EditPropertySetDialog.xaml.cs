/*
 * Runs the dialog that adds a new output bar icon or edits an existing one. The constructor reads
 * length limits and localized strings, then unpacks the dialog's individual data as an object
 * array holding the icon info, an add flag and a logic view model, and fills the controls through
 * the add or the edit initializer. A cabinet is picked through a folder browser, after which the
 * category is connected if needed and its preset properties are entered in a separate property
 * dialog; the summary and display name follow from them. OK runs the length and shortcut checks,
 * copies every control into m_iconInfo through updateIconInfo and closes with a true result, so
 * the caller reads IconInfo afterwards. m_cabinet is the state most handlers share, and m_close,
 * set while closing, suppresses the display-name focus check.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.BrowserLib;
using Selnevel.elroVo.Browser.Resource;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.Output.EditProperty
{
    /// <summary>
    /// 出力バーアイコン編集ダイアログを処理するビューロジック クラスです。
    /// </summary>
    public sealed partial class CDtEditPropertySetDialog : CDtDialogBase
    {
        #region フィールド
        /// <summary>
        /// 出力バーアイコン情報
        /// </summary>
        /// <remarks>
        /// 追加時は新規の出力バーアイコン情報、編集時は編集対象の出力バーアイコン情報とします。
        /// </remarks>
        private CDtEditPropertyIconInfo m_iconInfo;

        /// <summary>
        /// ビジネスロジック処理用ビューモデル
        /// </summary>
        private CDtLogicViewModel m_logicViewModel;

        /// <summary>
        /// キャビネット
        /// </summary>
        private IDtViewItemInfo m_cabinet;

        /// <summary>
        /// ウィンドウを閉じる時に使用するフラグ
        /// </summary>
        private bool m_close;

        /// <summary>
        /// 画像ファイルパスの最大入力文字数
        /// </summary>
        private int m_maxImageFilePathLength;

        /// <summary>
        /// 表示名の最大入力文字数
        /// </summary>
        private int m_maxDisplayLength;

        /// <summary>
        /// 画像ファイルダイアログタイトル
        /// </summary>
        private string m_imageDialogTitle = string.Empty;

        /// <summary>
        /// 画像ファイルダイアログフィルタ
        /// </summary>
        private string m_imageDialogFilter = string.Empty;

        #endregion

        #region コンストラクタ
        /// <summary>
        /// クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="i_dialogData">ダイアログ データ</param>
        /// <exception cref="ArgumentNullException">
        /// <para>引数 i_dialogData に NULL が指定された場合にスローされます。</para>
        /// </exception>
        /// <exception cref="ArgumentException">
        /// <para>引数 i_dialogData の初期化データに
        /// 互換性のないデータが指定された時にスローされます。</para>
        /// </exception>
        [SecurityCritical]
        public CDtEditPropertySetDialog(CDtDialogData i_dialogData)
            : base(i_dialogData)
        {
            // The shared dictionary is merged before InitializeComponent, so its resources are
            // already in the window's dictionary while the markup loads.
            Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedDictionary);

            InitializeComponent();

            // 最大文字数の取得
            var outputBarData = CDtOutputBarData.GetInstance();
            // The limits are read before the add or edit initializer runs, because the
            // display-name truncation in the property edit path and both length checks compare
            // against these fields.
            m_maxDisplayLength = outputBarData.GetNumericData(
                DtOutputBarNumericData.MaxIconDisplayLength);
            m_maxImageFilePathLength = outputBarData.GetNumericData(
                DtOutputBarNumericData.MaxIconImagePathLength);

            // ローカライズテーブルから画像ダイアログのタイトルと拡張子のリストを取得する
            CDtOutputBarLocalizeData localizeData = CDtOutputBarLocalizeData.GetInstance();
            // The localization keys are passed as they stand. The extension string fetched next is
            // combined with the literal pattern list by GetFilterString into the filter string
            // used later by the image file dialog.
            m_imageDialogTitle = localizeData.GetProperty("GL_OTB_0016_0001");
            string localizeTargetExtensions = localizeData.GetProperty("GL_OTB_0016_0002");
            m_imageDialogFilter = CDtBrowserUtility.GetFilterString(localizeTargetExtensions, "*.bmp;*.jpg;*.jpeg;*.gif;*.png;*.tif;*.tiff");

            // Focus starts on the reference button; the initializers below do not move it.
            m_referenceButton.Focus();

            // IndividualData must be an object array with the icon info at index 0, a nullable
            // bool add flag at index 1 and the logic view model at index 2. Any other shape leaves
            // every field unset and the controls as the markup made them.
            var initializeData = (null == i_dialogData ? null :
                                  i_dialogData.IndividualData as object[]);
            if (initializeData != null)
            {
                m_iconInfo = initializeData[0] as CDtEditPropertyIconInfo;
                // The "as bool?" cast yields null for a missing or non-bool entry, and the test
                // below treats null like false, so such data takes the edit path.
                var bIsAdd = initializeData[1] as bool?;
                m_logicViewModel = initializeData[2] as CDtLogicViewModel;

                // 出力バーアイコンの新規追加の場合、ダイアログを初期化する。
                if ((true == bIsAdd))
                {
                    initializeAtAdd();
                }
                    // 出力バーアイコンの編集の場合、ダイアログを初期化する。
                else
                {
                    initializeAtEdit();
                }
            }
        }

        #endregion

        #region プロパティ
        /// <summary>
        /// 出力バーアイコン情報を取得します。
        /// </summary>
        /// <value>出力バーアイコン情報</value>
        public CDtEditPropertyIconInfo IconInfo
        {
            // Returns the same instance the caller passed in, which updateIconInfo has modified in
            // place once OK has succeeded.
            get
            {
                return m_iconInfo;
            }
        }

        #endregion

        #region イベント ハンドラ
        /// <summary>
        /// [Ok]ボタンのクリック時に呼び出されるハンドラです。
        /// </summary>
        /// <param name="sender">
        /// 発生元オブジェクト
        /// </param>
        /// 引数 e に設定する値はありません。
        private void okButtonClickHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("okButtonClickHandler"));

                // The checks short-circuit in this order, so at most one message is shown per
                // click: path length, then display name length, then shortcut duplication. Each
                // failing check shows its own message before returning true.
                if (isImageFilePathLengthOver() ||
                    isDisplayNameLengthOver() ||
                    isShortcutKeyUsed())
                {
                    return;
                }

                // 入力した値を対応するデータに入れ・出力バーアイコン情報を更新する
                updateIconInfo();
                // "false != IsChecked" is true for both checked and indeterminate. updateIconInfo
                // sets UserImagePath to null after showing its own message when the user image is
                // missing or unreadable, so this return keeps the dialog open. The other fields
                // updateIconInfo already wrote stay in m_iconInfo.
                if (false != m_userImageButton.IsChecked && null == m_iconInfo.UserImagePath)
                {
                    return;
                }

                // Setting DialogResult on a dialog window shown modally already ends it; Close
                // follows as an explicit close.
                DialogResult = true;
                Close();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("okButtonClickHandler"));
            }
        }

        /// <summary>
        /// [Cancel]ボタンのクリック時に呼び出されるハンドラです。
        /// </summary>
        /// <param name="sender">
        /// 発生元オブジェクト
        /// </param>
        /// 引数 e に設定する値はありません。
        private void cancelButtonClickHandler(object sender, RoutedEventArgs e)
        {
            // A false result tells the caller to ignore IconInfo. Fields are only written by
            // updateIconInfo during OK, so Cancel leaves them as they were after the last OK
            // attempt.
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// [キャビネット参照]ボタンのクリック時に呼び出されるハンドラです。
        /// </summary>
        /// <param name="sender">発生元オブジェクト</param>
        /// <param name="e">引数 e に設定する値はありません。</param>
        private void referenceLibraryButtonClickHandler(object sender, RoutedEventArgs e)
        {
            // The folder dialog is disposed when this block ends, including the early return after
            // the error message below.
            using (var folderDialog = new CDtFolderBrowserDialog(DtBrowserType.FolderBrowserLibraryOnlyDialog))
            {
                // フォルダ参照ダイアログのタイトルを設定する。
                folderDialog.Title = TryFindResource("GL_OTB_0050_0001") as string;
                folderDialog.Icon = Icon;

                // With a cabinet already chosen, the browser opens at that cabinet and uses it as
                // the root path; with none, it opens at its own default.
                if (m_cabinet != null)
                {
                    // 初期表示ディレクトリのセット
                    folderDialog.InitialDirectory = m_cabinet.Address;

                    // 一時ライブラリ一覧の表示でキャビネットを指定すると
                    // スキーマ上はあり得ないキャビネット未選択状態が設定できてしまう。
                    // そのため、一時ライブラリ一覧以外の表示とした場合には、
                    // 運用上はあり得ないことだが最低限の
                    // 整合性チェックはここで実施しておく。
                    folderDialog.SelectedRootDirectoryPath = m_cabinet.Address;
                }

                // 個別ポイントまで開くようにする
                if (folderDialog.ShowBrowserDialog(this) == DtBrowserDialogResult.OK)
                {
                    // ライブラリ参照し、キャビネットが選択された場合に、
                    // キャビネットと選択解除ボタンを表示する。
                    var viewItemInfo = folderDialog.SelectedViewItemInfo;
                    // A successful browse with nothing selected disables the edit button but keeps
                    // m_cabinet, the summary and the OK button state unchanged.
                    if (viewItemInfo != null)
                    {
                        // 一時ライブラリの場合はエラー
                        IDtRootItemInfo cabinet = viewItemInfo as IDtRootItemInfo;
                        // A temporary library or an item that is not a root item is rejected with
                        // a message. The current cabinet, its properties and the button states are
                        // kept as they were.
                        if (cabinet == null || !cabinet.IsThereforeLibrary)
                        {
                            string errorCode = CDtOutputBarException.GetErrorCode("001");
                            CDtMessageData messageData =
                                CDtOutputBarException.GetErrorMessage(
                                    "MG_OTB_0178",
                                    errorCode);
                            CDtBrowserMessageBoxHelper.ShowMessageBox(this, messageData);
                            // Returning here leaves m_cabinet and every control untouched, so the
                            // dialog stays as it was before the browse.
                            return;
                        }

                        // 現在選択しているキャビネットと異なるなら
                        if (m_cabinet == null
                            || !cabinet.EqualsItem(m_cabinet))
                        {
                            // Reselecting the cabinet already held is a no-op, so existing preset
                            // properties survive choosing the same cabinet again.
                            m_cabinet = cabinet;
                            updateCabinetBox();

                            // [編集]ボタンを利用可能にする
                            m_propertyEditButton.IsEnabled = true;

                            // キャビネット変更時はプロパティを削除する
                            m_iconInfo.SetPresetProperties(null);
                            // Preset properties belong to one cabinet, so they are cleared
                            // together with their summary; the display name is left as it was
                            // until new properties are entered.
                            m_summaryTextBox.Text = string.Empty;

                            // [Ok]ボタンを利用可能にする
                            m_okButton.IsEnabled = true;

                            // キャビネット変更時は即プロパティ編集分岐へ移行する
                            editPropertyButtonClickHandler(sender, e);
                        }
                    }
                    else
                    {
                        // Reached only when the browser returned OK without a selected item.
                        m_propertyEditButton.IsEnabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// [編集]ボタンのクリック時に呼び出されるハンドラです。
        /// </summary>
        /// <param name="sender">発生元オブジェクト</param>
        /// <param name="e">引数 e に設定する値はありません。</param>
        private async void editPropertyButtonClickHandler(object sender, RoutedEventArgs e)
        {
            // The pattern match does the whole job: a cabinet that is not a CDtCategory, or a null
            // cabinet, makes this handler do nothing, including when it is called directly from
            // the cabinet browse handler.
            if (m_cabinet is CDtCategory cat)
            {
                try
                {
                    // ダイアログのオーナーのためのカーソル変更
                    Cursor = Cursors.Arrow;

                    // The button is disabled for the whole run, including the awaited connect, so
                    // a second click cannot start a parallel edit; the finally block turns it back
                    // on on every path.
                    m_propertyEditButton.IsEnabled = false;

                    if (!cat.IsConnected)
                    {
                        // Connect runs on a pool thread via Task.Run, and the await resumes on the
                        // dialog's dispatcher thread, so the UI code after it touches controls on
                        // their own thread. The returned data is checked before the property
                        // dialog is shown.
                        var resultData =
                            await System.Threading.Tasks.Task.Run(() => cat.Connect(
                                new CDtBrowserDialogOwnerWindowInfo(this), m_logicViewModel));
                        // A null result counts as success. A failure with an empty message returns
                        // silently, and the return still passes through the finally block.
                        if ((resultData != null) && (resultData.Result != DtResultType.Success))
                        {
                            // 接続失敗した場合はメッセージを表示する
                            if (resultData.ErrorMessageData != null &&
                                !string.IsNullOrEmpty(resultData.ErrorMessageData.Message))
                            {
                                CDtBrowserMessageBoxHelper.ShowMessageBox(this, resultData.ErrorMessageData);
                            }

                            return;
                        }
                    }

                    // The property dialog is given the current presets to prefill and reports back
                    // as a two-element list: the browser dialog result at index 0 and the input
                    // view model at index 1.
                    var dialogResultValues = m_logicViewModel.ShowCategoryPropertyInputDialogDelegate(
                        new CDtBrowserDialogOwnerWindowInfo(this),
                        cat,
                        m_iconInfo.PresetProperties,
                        DtCategoryPropertyInputDialogMode.Edit);

                    // Any other count, a non-OK result, or a second element of another type leaves
                    // the presets, summary and display name unchanged.
                    if (dialogResultValues != null && dialogResultValues.Count == 2
                        && (DtBrowserDialogResult)dialogResultValues[0] == DtBrowserDialogResult.OK)
                    {
                        if (dialogResultValues[1] is CDtCategoryPropertyInputDialogViewModel viewModel)
                        {
                            m_iconInfo.SetPresetProperties(viewModel.GetInputProperties());

                            // 入力値をサマリに設定する
                            if (m_iconInfo.PresetProperties.Count > 0)
                            {
                                // The display name is overwritten from the summary each time
                                // properties are accepted. For example, with a limit of 10 and a
                                // 14-character summary, the first 10 characters become the display
                                // name, while the summary box keeps all 14.
                                string summaryText = CDtOutputBarCommon.CreateConcatPropertiesText(m_iconInfo.PresetProperties);
                                m_summaryTextBox.Text = summaryText;
                                string tempSummaryText = summaryText;
                                // 表示名の設定
                                if (tempSummaryText.Length > m_maxDisplayLength)
                                {
                                    m_displayNameBox.Text = tempSummaryText.Substring(0, m_maxDisplayLength);
                                }
                                else
                                {
                                    m_displayNameBox.Text = tempSummaryText;
                                }
                            }
                            else
                            {
                                // An empty property set clears the summary but leaves the display
                                // name as it was.
                                m_summaryTextBox.Text = string.Empty;
                            }
                        }
                    }
                }
                finally
                {
                    // Setting Cursor to null removes the local cursor, so the dialog shows its
                    // inherited cursor again.
                    Cursor = null;
                    m_propertyEditButton.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// ショートカットキーのテキストボックスがフォーカスを
        /// 得た際に呼び出されるハンドラです。
        /// </summary>
        /// <param name="sender">
        /// 引数 sender は使用しない
        /// </param>
        /// <param name="e">
        /// 引数 e は使用しない
        /// </param>
        private void shortcutKeyTextBoxGotKeyboardFocusEventHandler(object sender, KeyboardFocusChangedEventArgs e)
        {
            // テキストの選択
            // （フォーカスが外れる直前に実施しなければならない。
            // 　LostFocusイベントだと間に合わない）
            selectAllShortcutKeyTextBox();
        }

        /// <summary>
        /// ショートカットキーのテキストボックスの文字列を全選択する。
        /// </summary>
        private void selectAllShortcutKeyTextBox()
        {
            // SelectAll is queued with BeginInvoke, so it runs after the current input or text
            // event has finished rather than inside it. With the whole text selected, the next key
            // typed replaces the previous one instead of being appended.
            Dispatcher.BeginInvoke(new Action(m_shortcutKeyTextBox.SelectAll));
        }

        /// <summary>
        /// ショートカットキーのテキストボックスの文字列が変更された際に
        /// 呼び出されるハンドラです。
        /// </summary>
        /// <param name="sender">
        /// 引数 sender は使用しない
        /// </param>
        /// <param name="e">
        /// 引数 e は使用しない
        /// </param>
        private void shortcutKeyTextBoxTextChangedEventHandler(object sender, TextChangedEventArgs e)
        {
            // An empty box is left as it is and is not selected; updateIconInfo treats empty text
            // as "no shortcut".
            if (m_shortcutKeyTextBox != null && !string.IsNullOrEmpty(m_shortcutKeyTextBox.Text))
            {
                if (CDtOutputBarCheckCommon.ShortcutKeyRegex.IsMatch(m_shortcutKeyTextBox.Text.ToString(
                        System.Globalization.CultureInfo.InvariantCulture)) == false)
                {
                    // The handler is detached while the text is cleared, because assigning Text
                    // raises TextChanged again and would otherwise re-enter this method. It is
                    // reattached right after, so later edits are checked as before.
                    m_shortcutKeyTextBox.TextChanged -= shortcutKeyTextBoxTextChangedEventHandler;
                    m_shortcutKeyTextBox.Text = string.Empty;
                    m_shortcutKeyTextBox.TextChanged += shortcutKeyTextBoxTextChangedEventHandler;
                }
                // テキストの選択
                // （フォーカスが外れる直前に実施しなければならない。
                // 　LostFocusイベントだと間に合わない）
                selectAllShortcutKeyTextBox();
            }
        }

        /// <summary>
        /// [タスクアイコン画像]のラジオボタンが選択された際に
        /// 呼び出されるハンドラです。
        /// </summary>
        /// <param name="sender">
        /// 引数 sender は使用しない
        /// </param>
        /// <param name="e">
        /// 引数 e は使用しない
        /// </param>
        private void imageButtonCheckedHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("imageButtonCheckedHandler"));

                // This handler serves both image radio buttons and reads their state rather than
                // the sender. "!= false" also accepts an indeterminate button. The default image
                // is loaded from the image data folder joined with the icon's DefaultImageFile.
                if (m_defaultImageButton.IsChecked != false)
                {
                    // The path label and box are enabled only while the user image is chosen, so a
                    // path can be typed only then.
                    m_userImagePathLabel.IsEnabled = false;
                    m_userImagePathBox.IsEnabled = false;

                    m_iconImage.Source = CDtOutputBarCommon.CreateBitmapImage(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + m_iconInfo.DefaultImageFile);
                }
                else if (m_userImageButton.IsChecked != false)
                {
                    m_userImagePathLabel.IsEnabled = true;
                    m_userImagePathBox.IsEnabled = true;

                    string filePath = m_userImagePathBox.Text;
                    // The preview is loaded only for a non-empty path to an existing file; an
                    // empty or missing path clears it. This is the same test updateIconInfo
                    // applies when saving.
                    if (!(string.IsNullOrEmpty(filePath) || !System.IO.File.Exists(filePath)))
                    {
                        m_iconImage.Source = CDtOutputBarCommon.CreateBitmapImage(filePath);
                    }
                    else
                    {
                        m_iconImage.Source = null;
                    }
                }
            }
            // 画像を読み込めなかった場合のエラーハンドリング
            catch (CDtOutputBarException)
            {
                // A CDtOutputBarException from CreateBitmapImage, for either button, is swallowed
                // and only clears the preview; no message is shown here.
                m_iconImage.Source = null;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("imageButtonCheckedHandler"));
            }
        }

        /// <summary>
        /// [ユーザ画像の選択]の参照ボタンのクリック時に呼び出されるハンドラです。
        /// </summary>
        /// <param name="sender">発生元オブジェクト</param>
        /// <param name="e">引数 e に設定する値はありません。</param>
        private void referenceImageButtonClickHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("referenceImageButtonClickHandler"));

                // A new WinForms OpenFileDialog is created for every click, so the settings below
                // never carry over from a previous browse.
                var openFileDialog = getOpenFileDialog();

                // ダイアログのタイトル設定
                openFileDialog.Title = m_imageDialogTitle;
                openFileDialog.Multiselect = false;
                // CheckFileExists is off, so the dialog can return a name that does not exist; the
                // File.Exists test after it decides the preview, and updateIconInfo decides on
                // save.
                openFileDialog.CheckFileExists = false;

                // 最初のディレクトリは、入力がある場合はその入力した値のディレクトリ
                if (!string.IsNullOrEmpty(m_userImagePathBox.Text))
                {
                    // 入力された文字列がファイルパスでなかった場合のエラー対応
                    try
                    {
                        // GetDirectoryName throws ArgumentException for a string that is not a
                        // valid path and PathTooLongException, an IOException, for one too long.
                        // Either is only logged, and the dialog then opens at its default
                        // directory.
                        string initialDirectory = System.IO.Path.GetDirectoryName(m_userImagePathBox.Text);
                        openFileDialog.InitialDirectory = initialDirectory;
                    }
                    catch (ArgumentException exception)
                    {
                        CDtDefines.Logger.LogErrorException(exception);
                    }
                    catch (System.IO.IOException exception)
                    {
                        CDtDefines.Logger.LogErrorException(exception);
                    }
                }

                // 読み込むファイルの拡張子は可変なのでファイルリスト取得
                try
                {
                    // The Filter setter throws ArgumentException for a malformed filter string; it
                    // is logged and the dialog then shows with no filter.
                    openFileDialog.Filter = m_imageDialogFilter;
                }
                catch (ArgumentException exception)
                {
                    CDtDefines.Logger.LogErrorException(exception);
                }

                // エラーの場合はダイアログを表示しない
                System.Windows.Forms.DialogResult result;
                try
                {
                    // An InvalidCastException from ShowDialog is logged and ends the handler with
                    // every control unchanged.
                    result = openFileDialog.ShowDialog();
                }
                catch (InvalidCastException exception)
                {
                    CDtDefines.Logger.LogErrorException(exception);
                    return;
                }

                // ユーザが[ 開く ]ボタンを押下した場合
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    try
                    {
                        // The chosen name replaces the box text even when the file does not exist.
                        m_userImagePathBox.Text = openFileDialog.FileName;

                        // [ユーザ]のラジオボタンが押下されていた場合は、プレビュー画像を更新する
                        if (m_userImageButton.IsChecked.Value)
                        {
                            try
                            {
                                string filePath = openFileDialog.FileName;
                                // A nonexistent file clears the preview, and a
                                // CDtOutputBarException from loading an existing file also clears
                                // it silently.
                                if (System.IO.File.Exists(filePath))
                                {
                                    m_iconImage.Source = CDtOutputBarCommon.CreateBitmapImage(filePath);
                                }
                                else
                                {
                                    m_iconImage.Source = null;
                                }
                            }
                            catch (CDtOutputBarException)
                            {
                                // 画像を読み込めない場合はエラーは出させない。
                                // プレビュー画像は未設定となる。
                                m_iconImage.Source = null;
                            }
                        }
                        else
                        {
                            // When the default button was checked, choosing a file switches the
                            // selection to the user button instead of updating the preview here.
                            m_userImageButton.IsChecked = true;
                        }
                    }
                    catch (PathTooLongException exception)
                    {
                        // A PathTooLongException in this block is logged and reported with a
                        // message; the text box keeps whatever was assigned before the throw.
                        CDtDefines.Logger.LogErrorException(exception);

                        string errorCode = CDtOutputBarException.GetErrorCode("002");
                        CDtMessageData messageData =
                            CDtOutputBarException.GetErrorMessage(
                                "MG_OTB_0018",
                                errorCode);
                        CDtBrowserMessageBoxHelper.ShowMessageBox(this, messageData);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("referenceImageButtonClickHandler"));
            }
        }

        /// <summary>
        /// 表示名テキストボックスでフォーカスが失われたときに
        /// 呼び出されるハンドラです。
        /// </summary>
        /// <param name="sender">
        /// 発生元オブジェクト
        /// </param>
        /// 引数 e に設定する値はありません。
        private void displayNameBoxLostKeyBoardFocusHandler(object sender, KeyboardFocusChangedEventArgs e)
        {
            // The length check is skipped when focus leaves for nowhere, moves to Cancel, or the
            // window is closing, so pressing Cancel or closing never raises a length message. The
            // result of the check is ignored here; OK repeats it.
            if (e.NewFocus != null && (!e.NewFocus.Equals(m_cancelButton)) && (!m_close))
            {
                // 文字数チェック
                isDisplayNameLengthOver();
            }
        }

        /// <summary>
        /// ウィンドウが閉じられるときに呼び出されるハンドラです。
        /// </summary>
        /// <param name="sender">
        /// 発生元オブジェクト
        /// </param>
        /// 引数 e に設定する値はありません。
        private void windowClosingHandler(object sender, CancelEventArgs e)
        {
            // The flag is only set and never reset, so once closing has started, the display name
            // focus check stays off.
            m_close = true;
        }

        #endregion

        #region ユーザ定義メソッド

        /// <summary>
        /// 新規に出力バーアイコンを追加するタイミングでの
        /// ダイアログの初期化処理を行う。
        /// </summary>
        private void initializeAtAdd()
        {
            try
            {
                // m_cabinet is still null in add mode, so updateCabinetBox shows the selection
                // template; the edit and OK buttons stay disabled until a cabinet is picked in the
                // browse handler.
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("initializeAtAdd"));

                // キャビネットの表示更新
                updateCabinetBox();

                // [編集]ボタンを利用不可とする
                m_propertyEditButton.IsEnabled = false;

                // ショートカット
                m_shortcutKeyTextBox.Text = string.Empty;

                // 追加時のデフォルトアイコン情報をプレビューに表示する
                m_iconImage.Source = CDtOutputBarCommon.CreateBitmapImage(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + m_iconInfo.DefaultImageFile);

                // デフォルト画像は、常時選択されている状態とする
                m_defaultImageButton.IsChecked = true;

                // ユーザ画像のテキストボックスイメージのクリア
                m_userImagePathBox.Text = string.Empty;

                // [Ok]ボタンを利用不可とする
                m_okButton.IsEnabled = false;
            }
            catch (CDtOutputBarException exception)
            {
                // If CreateBitmapImage throws, the steps after it in this block are skipped and
                // only the log entry remains.
                CDtDefines.Logger.LogErrorException(exception);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("initializeAtAdd"));
            }
        }

        /// <summary>
        /// 出力バーアイコン編集にて編集を行うタイミングでの
        /// ダイアログの初期化処理を行う。
        /// </summary>
        private void initializeAtEdit()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("initializeAtEdit"));

                // The cabinet is looked up from the icon's stored library path. An unknown path,
                // or a root item that is not an IDtRootItemInfo, leaves m_cabinet null.
                var treeViewItemViewModel =
                    m_logicViewModel.Agent.AddressHelper.GetRootNodeFromAddress(m_iconInfo.LibraryPath);
                if (treeViewItemViewModel != null)
                {
                    m_cabinet = treeViewItemViewModel.RootNode.ViewItem as IDtRootItemInfo;
                }

                // キャビネットのボックス更新
                updateCabinetBox();

                // 変更前の情報に見合ったキャビネットが存在しない場合
                if (m_cabinet == null)
                {
                    // With no matching cabinet, the message is shown and both buttons are
                    // disabled. The remaining fields are still loaded, and the user can pick a
                    // cabinet through the browse handler, which re-enables both buttons.
                    string errorCode = CDtOutputBarException.GetErrorCode("003");
                    CDtMessageData messageData =
                        CDtOutputBarException.GetErrorMessage(
                            "MG_OTB_0179",
                            errorCode);
                    CDtBrowserMessageBoxHelper.ShowMessageBox(this, messageData);

                    // [編集]ボタンを利用不可
                    m_propertyEditButton.IsEnabled = false;

                    // [Ok]ボタンを使用不可にする
                    m_okButton.IsEnabled = false;
                }
                else
                {
                    // プロパティの入力内容
                    string summaryText = CDtOutputBarCommon.CreateConcatPropertiesText(m_iconInfo.PresetProperties);
                    m_summaryTextBox.Text = summaryText;
                }

                // 編集タイプを比較しラジオボタンを選択状態にする
                m_immediateRadioButton.IsChecked =
                    (m_iconInfo.EditType == DtPropertyEditType.NotInputDialogAndUpdate);
                // When the stored edit type matches neither value, both radio buttons end
                // unchecked, and updateIconInfo then keeps the stored EditType.
                m_inputRadioButton.IsChecked =
                    (m_iconInfo.EditType == DtPropertyEditType.InputDialogAndUpdate);

                // ショートカットキー
                if (m_iconInfo.ShortcutKey != null)
                {
                    // Only the key's enum name is shown, for example "F5". The modifiers are not
                    // shown, because updateIconInfo always rebuilds the gesture with Control and
                    // Shift.
                    m_shortcutKeyTextBox.Text = m_iconInfo.ShortcutKey.Key.ToString();
                }
                else
                {
                    m_shortcutKeyTextBox.Text = string.Empty;
                }

                // 表示名
                m_displayNameBox.Text = m_iconInfo.DisplayName;

                // 画像ファイルパス
                m_userImagePathBox.Text = m_iconInfo.UserImagePath;

                // 画像のタイプを比較してラジオボタンを選択状態にする
                if (m_iconInfo.IsDefaultImage)
                {
                    // Checking a button here raises the buttons' Checked events while the dialog
                    // is being built, so the path box is set beforehand.
                    m_defaultImageButton.IsChecked = true;
                }
                else
                {
                    m_userImageButton.IsChecked = true;
                }

                // 動作タイプを比較してラジオボタンを設定状態にする
                if (m_iconInfo.ActionType == DtActionType.Move)
                {
                    m_moveButton.IsChecked = true;
                }
                else if (m_iconInfo.ActionType == DtActionType.Copy)
                {
                    m_copyButton.IsChecked = true;
                }
                else if (m_iconInfo.ActionType == DtActionType.Designation)
                {
                    m_designationButton.IsChecked = true;
                }
                else
                {
                    // An unrecognised action type, including None, is shown as designation, so
                    // saving such an icon stores Designation.
                    m_designationButton.IsChecked = true;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("initializeAtEdit"));
            }
        }

        /// <summary>
        /// キャビネットボタンを更新する。
        /// </summary>
        private void updateCabinetBox()
        {
            // The box content is a CDtCabinetBoxData, and the data template is chosen by whether a
            // cabinet is set. TryFindResource returns null for a missing key, which leaves the
            // content with no template.
            if (m_cabinet != null)
            {
                m_cabinetBox.Content = new CDtCabinetBoxData(m_cabinet);
                m_cabinetBox.ContentTemplate = TryFindResource("CabinetTemplate") as DataTemplate;
            }
            else
            {
                var data = new CDtCabinetBoxData();
                // The empty name gives the selection template a non-null string to show.
                data.Name = string.Empty;
                m_cabinetBox.Content = data;
                m_cabinetBox.ContentTemplate = TryFindResource("SelectTemplate") as DataTemplate;
            }
        }

        /// <summary>
        /// 出力バーアイコン情報を更新します。
        /// </summary>
        private void updateIconInfo()
        {
            try
            {
                // The OK button is enabled only after a cabinet is set, so m_cabinet is non-null
                // here; its Address becomes the stored library path.
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("updateIconInfo"));

                // 入力したキャビネットのパスをIconInfo.LibraryPathに入れる
                m_iconInfo.LibraryPath = m_cabinet.Address;

                // 編集タイプ
                if (m_immediateRadioButton.IsChecked.Value)
                {
                    // If neither edit-type button is checked, EditType keeps its previous value.
                    m_iconInfo.EditType = DtPropertyEditType.NotInputDialogAndUpdate;
                }
                else if (m_inputRadioButton.IsChecked.Value)
                {
                    m_iconInfo.EditType = DtPropertyEditType.InputDialogAndUpdate;
                }

                // ショートカットキー
                if (string.IsNullOrEmpty(m_shortcutKeyTextBox.Text))
                {
                    // 入力をクリアされている場合、無しに設定する。
                    m_iconInfo.ShortcutKey = null;
                }
                else
                {
                    // The box text is parsed back as a Key enum name, as written by
                    // initializeAtEdit and filtered by the TextChanged handler. For example, "F5"
                    // becomes Key.F5 and is stored as Ctrl+Shift+F5.
                    Key key = (Key)(Enum.Parse(typeof(Key), m_shortcutKeyTextBox.Text));
                    m_iconInfo.ShortcutKey = new KeyGesture(key, ModifierKeys.Control | ModifierKeys.Shift);
                }

                // 表示名
                m_iconInfo.DisplayName = m_displayNameBox.Text;

                // ユーザ画像ファイルパス
                if (m_userImageButton.IsChecked.Value)
                {
                    // An empty or missing path shows a message and clears the user image, so the
                    // OK handler keeps the dialog open.
                    if (m_userImagePathBox.Text.Length == 0 || !System.IO.File.Exists(m_userImagePathBox.Text))
                    {
                        // ファイルの入力が必須となるようにエラーメッセージを出す
                        string errorCode = CDtOutputBarException.GetErrorCode("004");
                        // The message is shown here, while OK itself only sees UserImagePath
                        // become null and stays open.
                        CDtMessageData messageData =
                            CDtOutputBarException.GetErrorMessage(
                                "MG_OTB_0020",
                                errorCode);
                        CDtBrowserMessageBoxHelper.ShowMessageBox(this, messageData);

                        // ユーザ画像ファイルパスは無しにする
                        m_iconInfo.UserImagePath = null;
                    }
                    else
                    {
                        // The image is loaded once more at save time, so a file that exists but
                        // cannot be read is rejected here, and the preview is refreshed from the
                        // file that will be saved.
                        try
                        {
                            // プレビュー画像を出力バーアイコン情報にセットする
                            // （参照ダイアログで項目を変更した場合、内部的にプレビューされるため、このような設定を行う）
                            m_iconImage.Source = CDtOutputBarCommon.CreateBitmapImage(m_userImagePathBox.Text);

                            m_iconInfo.UserImagePath = m_userImagePathBox.Text;
                        }
                        catch (CDtOutputBarException err)
                        {
                            // An exception without an error code gets a code and a message built
                            // from it before the message is shown; one that already has a code is
                            // shown with its own message data.
                            if (string.IsNullOrEmpty(err.ErrorCode))
                            {
                                err.ErrorCode = CDtOutputBarException.GetErrorCode(err);
                                err.ErrorMessageData = CDtOutputBarException.GetErrorMessage(
                                                             "MG_OTB_0021",
                                                             err.ErrorCode);
                            }
                            CDtBrowserMessageBoxHelper.ShowMessageBox(this, err.ErrorMessageData);

                            // ユーザ画像ファイルパスは無しにする
                            m_iconInfo.UserImagePath = null;
                        }
                    }
                }
                else
                {
                    // ユーザ画像ファイルパスは無しにする
                    m_iconInfo.UserImagePath = null;
                }

                // 動作タイプ
                m_iconInfo.ActionType = DtActionType.None;
                // None was assigned first so that, with no action button checked, None is
                // stored instead of the previous action.
                if (m_moveButton.IsChecked == true)
                {
                    // The checks run in a fixed order, so if several action buttons were somehow
                    // checked, Move wins over Copy and Copy over Designation.
                    m_iconInfo.ActionType = DtActionType.Move;
                }
                else if (m_copyButton.IsChecked == true)
                {
                    m_iconInfo.ActionType = DtActionType.Copy;
                }
                else if (m_designationButton.IsChecked == true)
                {
                    m_iconInfo.ActionType = DtActionType.Designation;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("updateIconInfo"));
            }
        }

        /// <summary>
        /// 入力したユーザ画像パスは、入力文字数制限をOverしていないかチェックします。
        /// </summary>
        /// <returns>真：入力文字数制限をOver</returns>
        private bool isImageFilePathLengthOver()
        {
            // ユーザ画像のファイルパスが入力文字数制限をOverしたら
            if ((m_userImageButton.IsChecked != false)
                && (m_userImagePathBox.Text.Length > m_maxImageFilePathLength))
            {
                // The check applies only while the user image is selected or indeterminate. With a
                // limit of 10, an 11-character path fails while a 10-character one passes, because
                // the comparison is strictly greater.
                string errorCode = CDtOutputBarException.GetErrorCode("005");

                CDtMessageData messageData =
                    CDtOutputBarException.GetErrorMessage(
                        "MG_OTB_0018",
                        errorCode);
                CDtBrowserMessageBoxHelper.ShowMessageBox(this, messageData);

                // フォーカスを「ユーザ画像の参照入力」にあてる
                m_userImagePathBox.Focus();

                // On failure the path box receives focus, so the user lands on the field to
                // shorten.
                return true;
            }

            return false;
        }

        /// <summary>
        /// 入力された表示名は、入力文字数制限をOverしていないかチェックします。
        /// </summary>
        /// <returns>真：入力文字数制限をOver</returns>
        private bool isDisplayNameLengthOver()
        {
            // 表示名の文字数制限を超えたら
            if (m_displayNameBox.Text.Length > m_maxDisplayLength)
            {
                // Also called from the focus handler, where its result is ignored. Equal to the
                // limit passes: with a limit of 10, a 10-character name is accepted and an
                // 11-character one is rejected.
                string errorCode = CDtOutputBarException.GetErrorCode("006");

                CDtMessageData messageData =
                    CDtOutputBarException.GetErrorMessage(
                        "MG_OTB_0017",
                        errorCode);
                CDtBrowserMessageBoxHelper.ShowMessageBox(this, messageData);

                // フォーカスを「表示名」にあてる
                m_displayNameBox.Focus();

                // On failure the display name box is focused again.
                return true;
            }

            return false;
        }

        /// <summary>
        /// ショートカットキーの入力したキーが使われていないかチェックを行う。
        /// </summary>
        /// <returns>真：既に使用されている</returns>
        private bool isShortcutKeyUsed()
        {
            // An empty box means no shortcut, so it is never a duplicate and the list is not
            // fetched.
            if (!string.IsNullOrEmpty(m_shortcutKeyTextBox.Text))
            {
                // The current key list is fetched on every check. It is passed, together with the
                // icon being edited and this window as owner, to the shared duplicate test, whose
                // result is returned unchanged.
                IDictionary<string, Key> shortcutKeys = CDtOutputIconHelper.GetShortcutKeyList();

                return CDtOutputBarCheckCommon.IsDuplicatedShortcutKey(m_shortcutKeyTextBox.Text,
                                                                       m_iconInfo,
                                                                       shortcutKeys,
                                                                       this);
            }

            return false;
        }

        /// <summary>
        /// ファイルダイアログを取得するメソッド
        /// </summary>
        /// <returns>ファイルダイアログ</returns>
        private static System.Windows.Forms.OpenFileDialog getOpenFileDialog()
        {
            // Kept as a separate factory so that every browse in referenceImageButtonClickHandler
            // starts from a fresh dialog.
            return new System.Windows.Forms.OpenFileDialog();
        }

        #endregion

        /// <summary>
        /// キャビネットの選択時に表示するボックスのデータです。
        /// </summary>
        private class CDtCabinetBoxData
        {
            #region フィールド

            /// <summary>
            /// 表示名
            /// </summary>
            private string m_name;

            /// <summary>
            /// アイコン
            /// </summary>
            private ImageSource m_icon;

            /// <summary>
            /// キャビネット情報
            /// </summary>
            private IDtViewItemInfo m_cabinet;

            #endregion

            #region コンストラクタ

            /// <summary>
            /// クラスの新しいインスタンスを初期化します。
            /// </summary>
            public CDtCabinetBoxData()
            {
            }

            /// <summary>
            /// クラスの新しいインスタンスを初期化します。
            /// </summary>
            /// <param name="i_source">
            /// キャビネットノード情報
            /// </param>
            public CDtCabinetBoxData(IDtViewItemInfo i_source)
                : this()
            {
                // The source must be non-null, since its members are read directly;
                // updateCabinetBox calls this only when m_cabinet is set. The parameterless
                // constructor leaves all three fields null.
                this.m_name = i_source.FileLeafName;
                this.m_icon = i_source.IconImageSource;
                this.m_cabinet = i_source;
            }

            #endregion

            #region プロパティ

            /// <summary>
            /// 表示名を取得もしくは、設定します。
            /// </summary>
            /// <value>表示名</value>
            public string Name
            {
                get
                {
                    return this.m_name;
                }

                // Only the name can be changed after construction; the icon and the cabinet are
                // fixed by the constructor.
                set
                {
                    this.m_name = value;
                }
            }

            /// <summary>
            /// アイコンを取得します。
            /// </summary>
            /// <value>アイコン</value>
            public ImageSource Icon
            {
                // Null for box data built without a cabinet, as in the selection-template case.
                get
                {
                    return this.m_icon;
                }
            }

            /// <summary>
            /// キャビネット情報を取得します。
            /// </summary>
            /// <value>キャビネット情報</value>
            public IDtViewItemInfo Cabinet
            {
                // Returns the same object that was passed to the constructor, or null for the
                // empty box.
                get
                {
                    return this.m_cabinet;
                }
            }

            #endregion
        }
    }
}
