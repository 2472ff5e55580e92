/*
 * Runs the dialog that creates or edits one FAX output icon, and writes the accepted settings back
 * into the icon info object that the caller passed in. The constructor reads the text limits and
 * the remote UI header from the shared output bar data. It then unpacks the caller's data as an
 * object array and fills the controls through initializeAtAdd or initializeAtEdit. While the
 * dialog is open, the handlers keep related controls in step: choosing a fax name fills the
 * display name and the remote UI URL, the delivery type enables or disables the default-address
 * option, and the image choice drives the preview. OK runs three input checks and then
 * updateIconInfo. Three flags coordinate the handlers: m_initialized (construction is finished),
 * m_faxSelectionChanging (blocks re-entry) and m_close (the window is closing).
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.CommonUI.FaxSendDialog;
using Selnevel.elroVo.Library.UI;
using System.Collections;
using Selnevel.elroVo.Browser.Resource;

namespace Selnevel.elroVo.Browser.Output.Fax
{
    /// <summary>
    /// ファイルバー出力先設定(F)・出力先の修正ダイアログ(FAX) のクラスです。
    /// </summary>
    public sealed partial class CDtOutputFaxSetDialog : CDtDialogBase
    {
        /// <summary>
        /// Icon info supplied by the caller. Edit mode reads its values into the controls, and
        /// updateIconInfo writes the accepted values back into this same object. It stays null when
        /// the dialog data does not carry an object array.
        /// </summary>
        private CDtOutputFaxIconInfo m_iconInfo = null;
        private string m_imageDialogTitle = string.Empty;            // 参照ダイアログのタイトル
        private string m_imageDialogFilter = string.Empty;           // 参照ダイアログのファイルフィルタ
        private CDtOutputDeviceManager m_deviceManager = null;       // デバイス管理機能
        /// <summary>
        /// Stays false while the constructor fills the controls, so selecting a fax name during
        /// initialization skips the recipient-clearing confirmation. The constructor's finally
        /// block sets it to true even if initialization throws.
        /// </summary>
        private bool m_initialized = false;                          // 初期化フラグ
        /// <summary>
        /// Re-entry guard for the fax name handler. When that handler restores the previous
        /// selection, SelectionChanged is raised again, and this flag makes the nested call return
        /// at once.
        /// </summary>
        private bool m_faxSelectionChanging = false;                 // FAX名選択変更中判定
        /// <summary>
        /// Prefix put in front of the device address in the remote UI box. IsUrlStringError treats
        /// text equal to this prefix alone as no input.
        /// </summary>
        private string m_remoteUIHeader = string.Empty;              // リモートUI文字列ヘッダ
        /// <summary>
        /// Set once the window starts closing. The lost-focus handlers then skip their validation,
        /// so no error message appears while the dialog is going away.
        /// </summary>
        private bool m_close = false;                                // 終了判定フラグ
        /// <summary>
        /// Upper limit used by IsImageFilePathLengthOver. It stays 0 until the constructor reads it
        /// from the output bar data.
        /// </summary>
        private int m_maxImageFilePathLength = 0;                    // イメージファイルパスの最大文字列長
        /// <summary>
        /// Upper limit for the display name. It is used both to truncate a selected device name and
        /// by IsDisplayNameLengthOver.
        /// </summary>
        private int m_maxDisplayLength = 0;                          // 最大表示名の文字列長

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_dialogData">ダイアログ共通情報を保持するクラスのインスタンス</param>
        public CDtOutputFaxSetDialog(CDtDialogData i_dialogData)
            : base(i_dialogData)
        {
            // The try/finally makes sure m_initialized becomes true whether or not any of the
            // steps below throw.
            try
            {
                {
                    // 共通リソースを取得
                    Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedDictionary);
                }

                // Called after the shared dictionary has been merged, so resources the XAML looks
                // up while loading can be found there.
                InitializeComponent();

                // デバイス管理機能を取得する
                m_deviceManager = CDtOutputDeviceManager.GetInstance();   

                // ファイルバー出力先設定(F)・出力先の修正で設定した値を取得
                CDtOutputBarData dtOutputBardata = CDtOutputBarData.GetInstance();
                // Kept so the fax name handler can prepend it to the device address, and so the
                // URL check can recognise a header-only value.
                m_remoteUIHeader = 
                    dtOutputBardata.GetStringData(DtOutputBarStringData.RemoteUIHeader);
             
                // 最大表示名の文字列長を取得する
                m_maxDisplayLength = 
                    dtOutputBardata.GetNumericData(DtOutputBarNumericData.MaxIconDisplayLength);

                // イメージファイルパスの最大文字列長を取得する
                m_maxImageFilePathLength = 
                    dtOutputBardata.GetNumericData(DtOutputBarNumericData.MaxIconImagePathLength);


                // 参照ダイアログの情報を取得する
                CDtOutputBarLocalizeData outputbarLocaliza = CDtOutputBarLocalizeData.GetInstance();
                // Localized text for the title of the reference (open file) dialog.
                m_imageDialogTitle = outputbarLocaliza.GetProperty("GL_OTB_0016_0001");
                // Raw localized filter text. On its own it is not yet a complete file dialog
                // filter.
                string filter = outputbarLocaliza.GetProperty("GL_OTB_0016_0002");
                // Combines the localized text with the image extension pattern. The result is
                // assigned to OpenFileDialog.Filter in referenceButtonClickHandler, which logs an
                // ArgumentException if the format is rejected.
                m_imageDialogFilter = CDtBrowserUtility.GetFilterString(filter,"*.bmp;*.jpg;*.jpeg;*.gif;*.png;*.tif;*.tiff");


                // ダイアログ起動直後はFAX名ボックスにフォーカスする
                this.m_faxNameBox.Focus();

                // IndividualData is expected to be an object array of three items: [0] the icon
                // info, [1] the list of fax names and [2] a nullable create flag. If the dialog
                // data is null or not an array, neither initializer runs and the controls keep
                // their XAML defaults.
                object[] iconData = (null != i_dialogData)
                    ? (i_dialogData.IndividualData as object[])
                    : null;

                // Every later handler that reads m_iconInfo depends on this branch having set it.
                if (null != iconData)
                {
                    // パラメータ設定
                    m_iconInfo = iconData[0] as CDtOutputFaxIconInfo;

                    // Each "as" cast yields null when an item has the wrong type. setFaxNames
                    // iterates this list directly, so it must be non-null.
                    IList<String> faxNames = iconData[1] as IList<string>;
                    // A missing or non-bool flag becomes null, and "?? false" then treats it as
                    // edit. For example, true selects add, while false or null selects edit.
                    bool? isCreate = iconData[2] as bool?;
                    if (isCreate ?? false)
                    {
                        // 印刷先アイコンの状態から「作成」であることが判明した場合
                        initializeAtAdd(faxNames);
                    }
                    else
                    {
                        // 印刷先アイコン状態から「編集」であることが判明した場合
                        initializeAtEdit(faxNames);
                    }
                }
                // FAXリストビューのカラムを追加
                addListViewColumn();
                // Inner try so that a failure to load the default-address image does not stop the
                // rest of the constructor.
                try
                {
                    // FAX送信先をデフォルト送信先にするイメージ設定
                    m_subImage.Source = CDtOutputBarCommon.CreateBitmapImage(CDtOutputFaxIconInfo.OUTPUT_FAX_USE_DEFAULT_ADDRESS_IMAGE);
                }
                catch (CDtOutputBarException)
                {
                    // 取得に失敗した場合は空の画像を表示する
                    m_iconImage.Source = null;
                }
           }
            finally
            {
                // 初期化が完了したら必ず初期化フラグをOnにする
                m_initialized = true;
            }
        }

        /// <summary>
        /// アイコン管理情報を取得
        /// </summary>
        public CDtOutputFaxIconInfo IconInfo
        {
            // Returns the same object that was passed in. After OK, it holds the values written by
            // updateIconInfo.
            get
            {
                return this.m_iconInfo;
            }
        }

        #region "イベントハンドラー"

        /// <summary>
        /// OKボタンクリックイベントハンドラー
        /// </summary>
        private void okButtonClickHandler(object sender, RoutedEventArgs e)
        {
            //入力値の判定
            if (this.IsImageFilePathLengthOver() ||
                this.IsDisplayNameLengthOver() ||
                this.IsUrlStringError()
                )
            {
                // Returning leaves the dialog open. Because the checks short-circuit, only the
                // first failing one shows its message and moves focus. For example, if both the
                // image path and the display name are too long, only the path error appears.
                return;
            }

                //プロパティ画面で入力された値からアイコン管理情報を更新
                this.updateIconInfo();
                // A true DialogResult tells the caller that IconInfo now holds the edited values.
                this.DialogResult = true;
                // Closing raises windowClosingHandler, which sets m_close so that lost-focus
                // validation no longer shows messages.
                this.Close();
        }

        /// <summary>
        /// Cancelボタンクリックイベントハンドラー
        /// </summary>
        private void cancelButtonClickHandler(object sender, RoutedEventArgs e)
        {
            // On cancel, updateIconInfo never runs, so m_iconInfo keeps the values it had on
            // entry.
            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// 画像チェッククリックイベントハンドラー
        /// </summary>
        private void imageButtonCheckedHandler(object sender, RoutedEventArgs  e)
        {
            // The try/finally pairs the start log with the end log on every exit path.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                // One handler serves both image radio buttons. The default-image branch is tested
                // first.
                if (false != this.m_defaultImageButton.IsChecked)
                {
                    // デフォルトイメージチェックされたとき
                    this.m_userImagePathLabel.IsEnabled = false;
                    // The user path box is disabled because the default image ignores it.
                    // updateIconInfo also clears UserImagePath whenever the user image button is
                    // not checked.
                    this.m_userImagePathBox.IsEnabled = false;

                    // The icon info's default image file name is appended to the image data folder
                    // constant, so this branch needs m_iconInfo to be set.
                    String browserDataPath = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + this.m_iconInfo.DefaultImageFile;
                    this.m_iconImage.Source = Common.CDtOutputBarCommon.CreateBitmapImage(browserDataPath);
                }
                else if (false != this.m_userImageButton.IsChecked)
                {
                    //　ユーザーイメージがチェックされたとき
                    this.m_userImagePathLabel.IsEnabled = true;
                    // Re-enables the path box so the user can type or browse for a path.
                    this.m_userImagePathBox.IsEnabled = true;

                    // ユーザー指定のイメージパスが存在すれば、アイコン画像に表示する
                    if (!String.IsNullOrEmpty(this.m_userImagePathBox.Text) && File.Exists(m_userImagePathBox.Text))
                    {
                        // The preview is shown only for an existing file. A load failure of type
                        // CDtOutputBarException is caught below and leaves a blank image.
                        m_iconImage.Source = Common.CDtOutputBarCommon.CreateBitmapImage(m_userImagePathBox.Text);
                    }
                    else
                    {
                        // 空の画像を表示する
                        this.m_iconImage.Source = null;
                    }
                }
            }
            catch (CDtOutputBarException)
            {
                // 取得に失敗した場合は空の画像を表示する
                this.m_iconImage.Source = null;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 参照ボタンクリックイベントハンドラー
        /// </summary>
        private void referenceButtonClickHandler(object sender, RoutedEventArgs  e)
        {
            // The try/finally guarantees the end log line whatever path the method takes.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                // 参照ダイアログを出力する
                System.Windows.Forms.OpenFileDialog openDialog = getOpenFileDialog();

                // 参照ダイアログにプロパティを設定する                
                openDialog.Title = this.m_imageDialogTitle;
                // With single selection, FileName holds exactly one path after OK.
                openDialog.Multiselect = false;
                // 参照ダイアログで存在しないファイルを選択すると「ファイルが存在しません」ダイアログが表示されるプロパティをOFFにする。
                openDialog.CheckFileExists = false;
                // Starts the dialog in the folder of the path already typed, if there is one.
                if(!String.IsNullOrEmpty(this.m_userImagePathBox.Text))
                {
                    try
                    {   
                        // Path.GetDirectoryName can throw ArgumentException for invalid
                        // characters, or an IOException such as PathTooLongException. Either one
                        // is only logged, and the dialog opens in its default folder.
                        openDialog.InitialDirectory = Path.GetDirectoryName(this.m_userImagePathBox.Text);
                    }
                    catch (System.ArgumentException exception)
                    {
                        CDtDefines.Logger.LogErrorException(exception);
                    }
                    catch (System.IO.IOException exception)
                    {
                        CDtDefines.Logger.LogErrorException(exception);
                    }
                }

                // An unusable filter string must not stop the dialog from opening.
                try
                {
                    // OpenFileDialog.Filter throws ArgumentException for a badly formed filter.
                    // The exception is logged and the dialog keeps its previous filter.
                    openDialog.Filter = this.m_imageDialogFilter;
                }
                catch (System.ArgumentException exception)
                {
                    CDtDefines.Logger.LogErrorException(exception);
                }

                //参照ダイアログを開く
                System.Windows.Forms.DialogResult result;
                // Only an InvalidCastException is handled here. It is logged, and the method
                // returns without changing anything.
                try
                {
                    result = openDialog.ShowDialog();
                }
                catch (InvalidCastException exception)
                {
                    CDtDefines.Logger.LogErrorException(exception);
                    return;
                }
                // Any result other than OK leaves the path box and the preview as they were.
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    // The PathTooLongException handler below covers every step in this block and
                    // shows the same message id that the path length check uses. When the user
                    // image button was not checked, the else branch only checks it and draws no
                    // preview here.
                    try
                    {
                        // ユーザー指定イメージに選択したファイルパスを表示する
                        this.m_userImagePathBox.Text = openDialog.FileName;

                        // ユーザー指定イメージボタンを選択する
                        if (true == this.m_userImageButton.IsChecked)
                        {
                            // ユーザー指定イメージボタンが選択されている場合のみユーザー指定のイメージを表示を行う
                            String filePath = openDialog.FileName;
                            // This inner try makes a failed image load blank the preview without
                            // reaching the PathTooLongException handler.
                            try
                            {
                                // CheckFileExists is off, so the chosen name may not exist. In
                                // that case the preview is simply blanked.
                                if (File.Exists(filePath))
                                {
                                    m_iconImage.Source = Common.CDtOutputBarCommon.CreateBitmapImage(filePath);
                                }
                                else
                                {
                                    // 空の画像を表示する
                                    m_iconImage.Source = null;
                                }
                            }
                            catch (CDtOutputBarException)
                            {
                                // 取得に失敗した場合は空の画像を表示する
                                m_iconImage.Source = null;
                            }
                        }
                        else
                        {
                            // デフォルトイメージやアイコンを表示していたかもしれないので、
                            // ユーザー指定のイメージアイコンを選択状態にする
                            this.m_userImageButton.IsChecked = true;
                        }
                    }
                    catch (PathTooLongException exception)
                    {
                        // The exception is logged before the message is shown.
                        CDtDefines.Logger.LogErrorException(exception);

                        //パスの文字列長が長すぎる場合、PathTooLongExceptionのため、
                        //ここでパスが長すぎるエラーを表示する
                        string errorCode = CDtOutputBarException.GetErrorCode("007");
                        // Error code "007" is combined with the same message id that
                        // IsImageFilePathLengthOver uses.
                        CDtMessageData messageData = CDtOutputBarException.GetErrorMessage("MG_OTB_0018", errorCode);

                        // The message box is owned by this dialog.
                        CDtBrowserMessageBoxHelper.ShowMessageBox(this, messageData);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// デバイス名ボックスの選択変更イベントハンドラー
        /// </summary>
        private void faxNameBoxSelectionChangedHandler(object sender, SelectionChangedEventArgs e)
        {
            // The finally block resets the re-entry flag and writes the end log on every path,
            // including the early returns.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                // 選択の変更処理中に発生した場合は抜ける
                if (this.m_faxSelectionChanging)
                {
                    // This is a nested call caused by the selection being restored below, so it
                    // must not prompt again or overwrite the fields.
                    return;
                }

                //FAX名選択変更中判定フラグをONにする
                this.m_faxSelectionChanging = true;

                // 選択されたデバイス名を取得する
                String deviceName = this.m_faxNameBox.SelectedItem as String;
                // The name is null when the selection is cleared or the item is not a string.
                // Nothing is updated in that case.
                if (null != deviceName)
                {
                    // 初期化完了後に送信先が設定されている場合は、送信先の削除を確認する
                    if (this.m_initialized)
                    {
                        // The null-conditional gives null when the list view or its items are
                        // missing. "0 < null" is false, so no prompt appears. For example, three
                        // recipients give 3 and the prompt is shown.
                        int? recipientCount = this.m_recipientListView?.Items?.Count;
                        if (0 < recipientCount)
                        {
                            // The message asks whether the existing recipients may be discarded,
                            // because they belong to the previous fax.
                            CDtMessageData messageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_OTB_0194");
                            // Only a Yes answer continues. Any other result falls through to the
                            // else branch and restores the old selection.
                            DtMessageResult result = CDtBrowserMessageBoxHelper.ShowMessageBox(this, messageData).MessageResult;
                            // A new empty list replaces ItemsSource rather than clearing the old
                            // list in place.
                            if (DtMessageResult.Yes == result)
                            {
                                // 送信先リストをクリアする
                                this.m_recipientListView.ItemsSource = new List<CDtFaxAddress>();
                                // デフォルト送信先を使用するチェックボックスをクリアする
                                this.m_useDefaultFaxAddress.IsChecked = false;
                            }
                            else
                            {
                                // 選択されたFAX名を元に戻す
                                if (null != e && 0 < e.RemovedItems?.Count)
                                {
                                    // Setting SelectedItem back raises SelectionChanged again, but
                                    // m_faxSelectionChanging is still true, so the nested call
                                    // returns at once. The display name and URL keep their earlier
                                    // values.
                                    this.m_faxNameBox.SelectedItem = e.RemovedItems[0];
                                }
                                // This return skips the display name and URL updates. The finally
                                // block still clears the flag.
                                return;
                            }
                        }
                    }

                    //表示名を選択したFAX名で表示する


                    // 念のためデバイス名が最大文字数以内か判定し、以内であれば表示名に取得したデバイス名を設定する
                    if (deviceName.Length <= m_maxDisplayLength)
                    {
                        // For example, with a limit of 10, a 7-character name is copied unchanged.
                        this.m_displayNameBox.Text = deviceName;
                    }
                    else
                    {
                        // With a limit of 10, "ABCDEFGHIJKL" becomes "ABCDEFGHIJ", so the later
                        // display name check cannot fail because of a long device name.
                        this.m_displayNameBox.Text = deviceName.Substring(0, this.m_maxDisplayLength);
                    }

                    //URLに取得したIPアドレスを表示する 
                    String iPAddress = this.m_deviceManager.GetTargetDeviceAddress(deviceName);
                    // The address comes from the device manager. A CDtOutputBarException from this
                    // call is caught below, which leaves the display name already changed and the
                    // URL box unchanged.
                    if (!String.IsNullOrEmpty(iPAddress))
                    {
                        // The address is appended directly to the header with no separator added.
                        this.m_remoteUIBox.Text = m_remoteUIHeader + iPAddress;
                    }
                    else
                    {
                        // IPアドレスの取得に失敗した


                        this.m_remoteUIBox.Text = m_remoteUIHeader;
                    }
                }
            }
            catch (CDtOutputBarException)
            {
                // デバイス情報の取得に失敗した場合
                // 何もしない
            }
            finally
            {
                // Cleared last so that the next user selection is handled normally.
                this.m_faxSelectionChanging = false;

                // Paired with the start log at the top of the method.
                CDtDefines.Logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// イメージパスボックスのフォーカスが移るイベントハンドラー
        /// </summary>
        private void userImagePathBoxLostKeyboardFocusHandler(object sender, KeyboardFocusChangedEventArgs e)
        {
            // 「キャンセル」「参照」「デフォルトを使用する」へのフォーカス移動は除く
            // ユーザーキャンセルを行った際にメッセージを表示しないようにするため
            if (e.NewFocus != null &&
                 !e.NewFocus.Equals(this.m_cancelButton) &&
                 !e.NewFocus.Equals(this.m_userImageReferenceButton) &&
                 !e.NewFocus.Equals(this.m_defaultImageButton) &&
                 !m_close)     // 終了ボタンが押された場合は除く
            {
                // ファイルパス入力ボックスの入力文字数判定
                this.IsImageFilePathLengthOver();
            }
        }

        /// <summary>
        /// 表示名ボックスのフォーカスが移るイベントハンドラー
        /// </summary>
        private void displayNameBoxLostKeyBoardFocusHandler(object sender, KeyboardFocusChangedEventArgs e)
        {
            // 「キャンセル」へのフォーカス移動は除く
            // ユーザーキャンセルを行った際にメッセージを表示しないようにするため
            if (e.NewFocus != null &&
                 !e.NewFocus.Equals(this.m_cancelButton) &&
                 !m_close)     // 終了ボタンが押された場合は除く
            {
                // 表示名ボックスの入力文字数判定
                this.IsDisplayNameLengthOver();
            }

        }

        /// <summary>
        /// リモートUI設定ボックスのフォーカスが移るイベントハンドラー
        /// </summary>
        private void remoteUIBoxLostKeyBoardFocusHandler(object sender, KeyboardFocusChangedEventArgs e)
        {
            // 「キャンセル」へのフォーカス移動は除く
            // ユーザーキャンセルを行った際にメッセージを表示しないようにするため
            if (e.NewFocus != null &&
                 !e.NewFocus.Equals(this.m_cancelButton) &&
                 !m_close)     // 終了ボタンが押された場合は除く
            {
                // リモートUIボックス入力判定
                this.IsUrlStringError();
            }
        }

        /// <summary>
        /// ウィンドウが閉じるイベントハンドラー
        /// </summary>
        private void windowClosingHandler(object sender, CancelEventArgs e)
        {
            // 終了するボタンが押されたことを認識する
            m_close = true;
        }

        /// <summary>
        /// 配送ボックスの選択変更イベントハンドラー
        /// </summary>
        private void specifiedFaxSendBoxSelectionChangedHandler(object sender, SelectionChangedEventArgs e)
        {

            // Unlike the fax name handler, this one has no re-entry flag and does not check
            // m_initialized.
            try
            {
                // Logs entry. The finally block below logs the exit.
                CDtDefines.Logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name );
                // Guards against the combo box field being null when this event is raised.
                if (null != m_specifiedFaxSendBox)
                {
                    // 選択位置を取得
                    int selectIndex = this.m_specifiedFaxSendBox.SelectedIndex;

                    // The combo box index is compared with the enum's numeric value, so the item
                    // order in the combo box must match DtSpecifiedFaxSendType.
                    if ((int)DtSpecifiedFaxSendType.Application == selectIndex)
                    {
                        //　「アプリケーションから送信する先を指定」が選択された場合
                        if (0 < this.m_recipientListView.Items.Count)
                        {
                            // 送信先情報の削除を確認する
                            CDtMessageData messageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_OTB_0191");
                            // The prompt appears only when recipients exist, because "Application"
                            // mode gives up the stored recipient list.
                            DtMessageResult result = CDtBrowserMessageBoxHelper.ShowMessageBox(this, messageData).MessageResult;
                            // On Yes, the list is replaced with an empty one and the
                            // default-address option is unchecked and disabled.
                            if (DtMessageResult.Yes == result)
                            {
                             // 送信先リストをクリアする
                                this.m_recipientListView.ItemsSource = new List<CDtFaxAddress>();
                                // デフォルト送信先を使用するチェックボックスをクリアする
                                this.m_useDefaultFaxAddress.IsChecked = false;
                                // デフォルト送信先を使用するチェックボックスを無効にする
                                this.m_useDefaultFaxAddress.IsEnabled = false;
                            }
                            else
                            {
                                // 選択されたインデックスを元に戻す
                                m_specifiedFaxSendBox.SelectedItem = e.RemovedItems[0];
                                // Restoring the old item raises this handler again for that item,
                                // which runs in full. This return skips greying out the annotation
                                // text.
                                return;
                            }
                        }
                        else
                        {
                            // デフォルト送信先を使用するチェックボックスをクリアする
                            this.m_useDefaultFaxAddress.IsChecked = false;
                            // デフォルト送信先を使用するチェックボックスを無効にする
                            this.m_useDefaultFaxAddress.IsEnabled = false;
                        }

                        // 注釈テキストをグレー表示にする
                        m_annotationEditorTextBlock.Foreground = SystemColors.GrayTextBrush;
                    }
                    else
                    {
                        // 「アプリケーションから送信する先を指定」以外が選択された場合
                        // デフォルト送信先を使用するチェックボックスを有効にする

                        if (false == m_useDefaultFaxAddress.IsEnabled)
                        {
                            // Only the enabled state is restored. A checkbox that was unchecked
                            // when Application was chosen stays unchecked.
                            this.m_useDefaultFaxAddress.IsEnabled = true;
                        }
                        // 注釈テキストを通常表示にする
                        m_annotationEditorTextBlock.Foreground = SystemColors.ControlTextBrush;
                    }
                }
            }
            finally
            {
                // Paired with the start log and runs even after the early return.
                CDtDefines.Logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 送信先のリストビューのヘッダ部をクリックしたイベントハンドラー
        /// </summary>
        private void recipientListViewColumnClickHandler(object sender, RoutedEventArgs e)
        {

        }


        /// <summary>
        /// 送信先のリストビューの選択変更が行われた
        /// </summary>
        private void recipientListSelectionChangedHandler(object sender, SelectionChangedEventArgs e)
        {

        }

        /// <summary>
        /// 送信先の作成ボタンが押下された
        /// </summary>
        private void settingsButtonClickHandler(object sender, RoutedEventArgs e)
        {
            // The method name is built once here and used for both log lines.
            string methodName = this.GetType().Name + "." + CIwLogger.GetMethodName("settingsButtonClickHandler");

            // Declared outside the try so that the finally block can dispose it.
            CDtFaxSendSetDialog faxSendSetDlg = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(methodName);

                // Stays null when the list view has no IList source, and that null is then passed
                // to the sub-dialog.
                IList<CDtFaxAddress> recipientList = null;
                // In edit mode, ItemsSource can be null if the icon had no saved list.
                IList<CDtFaxAddress> currentRecipientList = this.m_recipientListView.ItemsSource as IList<CDtFaxAddress>; 
                // Only an existing list is copied. A null source is passed on as null.
                if (null != currentRecipientList)
                {
                    // Builds a separate list, so the sub-dialog does not work on the list shown
                    // here.
                    recipientList = new List<CDtFaxAddress>();
                    // Each recipient is copied one by one in the same order.
                    foreach (CDtFaxAddress recipient in currentRecipientList)
                    {
                        // Clones each address, so edits made in the sub-dialog reach this dialog
                        // only through GetFaxAddress after OK.
                        recipientList.Add(recipient.Clone() as CDtFaxAddress);
                    }
                }
                // Receives the selected fax name and the cloned recipients, and opens in Settings
                // mode.
                faxSendSetDlg = new CDtFaxSendSetDialog(this.m_faxNameBox.SelectedItem as String, IntPtr.Zero, false, true, DtFaxSendDialogMode.Settings, recipientList);
                // Owned by this window, so it opens modally on top of this dialog.
                faxSendSetDlg.Owner = this;
                // Blocks until the sub-dialog closes.
                faxSendSetDlg.ShowDialog();

                // Any result other than true keeps the current recipient list.
                if (true == faxSendSetDlg.DialogResult)
                {
                    // OrderBy sorts by DisplaySendToName in ascending order and keeps equal names
                    // in their original order. For example, "B","A" becomes "A","B".
                    List<CDtFaxAddress> faxAddressList = faxSendSetDlg.GetFaxAddress().OrderBy(x => x.DisplaySendToName).ToList();
                    // A new list object replaces ItemsSource. updateIconInfo later copies it into
                    // the icon info.
                    this.m_recipientListView.ItemsSource = faxAddressList;
                }
            }
            finally
            {
                // Disposed in the finally block, so the sub-dialog is released even if showing it
                // throws.
                if (null != faxSendSetDlg)
                {
                    // Releases the sub-dialog once its results have been read.
                    faxSendSetDlg.Dispose();
                } 
                // Paired with the start log.
                CDtDefines.Logger.LogLocalFunctionEnd(methodName);
            }
        }

        #endregion

        #region "privateメソッド"

        /// <summary>
        /// アイコンの作成時に選択状態を設定する
        /// </summary>
        private void initializeAtAdd(IList<String> faxNames)
        {
            // Runs while m_initialized is still false, so selecting the first fax name here skips
            // the recipient confirmation.
            try
            {
                // Logs entry. The finally block logs the exit.
                CDtDefines.Logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                //取得したデバイス名・宛先名をボックスにセットする
                this.setFaxNames(faxNames);

                // 先頭リストを選択する
                this.m_faxNameBox.SelectedIndex = 0;
                 
                // 「デフォルトイメージ」がチェックされた状態にする
                m_defaultImageButton.IsChecked = true;


                // 配送方法を設定する
                m_specifiedFaxSendBox.SelectedIndex = (int)DtSpecifiedFaxSendType.IndividuallyBinder;

                // デフォルト送信先を使用するチェックボックスをOFFにする
                m_useDefaultFaxAddress.IsChecked = false;

                //送信先リストをクリアする
                m_recipientListView.ItemsSource = new List<CDtFaxAddress>();
            }
            finally
            {
                // Paired with the start log.
                CDtDefines.Logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// アイコンの編集時に選択状態を設定する
        /// </summary>
        private void initializeAtEdit(IList<String> faxNames)
        {
            // The saved values are applied after the fax names are loaded. The remote UI text and
            // the display name are set after the fax selection, so the saved values replace
            // anything the selection step wrote.
            try
            {
                // Logs entry. The finally block logs the exit.
                CDtDefines.Logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                //取得したデバイス名・宛先名をボックスにセットする
                this.setFaxNames(faxNames);

                // Records whether the saved fax name is missing from the current list, which
                // decides below whether the saved recipients are kept.
                bool isError = false;

                //アイコンに登録してあるFAX名がボックスにセットされているかどうかを判定する  
                if (this.m_faxNameBox.Items.Contains(this.m_iconInfo.FaxName))
                {
                    //セットされていれば元のアイコンが指定したFAX名をFAX名ボックスに表示し、デバイスステータスの表示・リモートUIも表示する
                    this.m_faxNameBox.SelectedItem = this.m_iconInfo.FaxName;
                    // The device status setting is restored only when the saved fax still exists.
                    this.m_deviceStatusBox.IsChecked = this.m_iconInfo.IsDisplayStatus;

                    // Set after SelectedItem, so the saved URL replaces the address that the
                    // selection step fills in.
                    this.m_remoteUIBox.Text = this.m_iconInfo.RemoteUI;
                }
                else
                {
                    //セットされていなければエラーメッセージを表示し、先頭リストを選択状態にし、送信先リストをクリアする
                    string errorCode = CDtOutputBarException.GetErrorCode("001");
                    // Error code "001" with this message reports that the saved fax name is not
                    // among the available ones.
                    var messageData = CDtOutputBarException.GetErrorMessage("MG_OTB_0015", errorCode);
                    // Shown during construction, before the dialog itself is displayed.
                    CDtBrowserMessageBoxHelper.ShowMessageBox(this, messageData);
                    // Falls back to the first fax so that a device stays selected.
                    this.m_faxNameBox.SelectedIndex = 0;
                    // Recipients saved for a fax that no longer exists are not carried over.
                    isError = true;
                }

                // エラーの場合は送信先設定をクリア
                if (isError)
                {
                    // A new empty list means updateIconInfo always finds a list to copy.
                    this.m_recipientListView.ItemsSource = new List<CDtFaxAddress>();
                    //デフォルト送信先を使用するチェックボックスをクリアする
                    this.m_useDefaultFaxAddress.IsChecked = false;
                }
                else
                {
                    //デフォルト送信先を使用するチェックボックスを設定する
                    this.m_useDefaultFaxAddress.IsChecked = this.m_iconInfo.UseDefaultFaxAddress;

                    //送信先リストを設定する
                    IList<CDtFaxAddress> faxAddressList = null;
                    // With no saved list, ItemsSource becomes null.
                    if (null != this.m_iconInfo.DefaultFaxAddressList)
                    {
                        // A separate list, so edits in this dialog do not reach the icon info
                        // before OK.
                        faxAddressList = new List<CDtFaxAddress>();
                        // Copies in the saved order.
                        foreach (CDtFaxAddress faxAddress in this.m_iconInfo.DefaultFaxAddressList)
                        {
                            // Clones each address, so canceling leaves the icon's own list and
                            // items untouched.
                            faxAddressList.Add(faxAddress.Clone() as CDtFaxAddress);
                        }
                    }
                    // May be null. settingsButtonClickHandler then passes null to the sub-dialog.
                    this.m_recipientListView.ItemsSource = faxAddressList;
                }

                // 「表示名」を設定する
                this.m_displayNameBox.Text = this.m_iconInfo.DisplayName;

                // 「配送方法」を設定する
                this.m_specifiedFaxSendBox.SelectedIndex = (int)this.m_iconInfo.SpecifiedFaxSendType;

                // 「ユーザー指定イメージ」に「ファイルパス」を設定する
                this.m_userImagePathBox.Text = this.m_iconInfo.UserImagePath;

                // The user image path is filled in before the radio button is checked, so the user
                // image branch can preview that path.
                if (this.m_iconInfo.IsDefaultImage)
                {
                    // 「デフォルトイメージ」を表示状態にする
                    this.m_defaultImageButton.IsChecked = true;
                }
                else
                {
                    // 「ユーザー指定のイメージ」を表示状態にする
                    this.m_userImageButton.IsChecked = true;
                }
            }
            finally
            {
                // Paired with the start log.
                CDtDefines.Logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// リストビューのカラムを追加
        /// </summary>
        private void addListViewColumn()
        {
            // FAX名読みの有無を判定し、FAX名読みが有効でない場合は列を追加しない
            if (CDtFaxSendDialogCommon.IsValidFaxNameRead())
            {
                // ヘッダはHeaderTemplate属性ではないと表示できないようなので、
                // Dataテンプレートを使って作成することを断念し、ハードコードで作成する。
                var view = m_recipientListView.View as GridView;
                // The header is built in code because the header content is not produced through
                // the DataTemplate.
                GridViewColumnHeader header = new GridViewColumnHeader();
                // Tag identifies this column's header.
                header.Tag = "DisplayNameRead";
                // The header text comes from the application-level resources, not from this
                // window's own dictionary.
                header.Content = System.Windows.Application.Current.Resources["GL_OTB_0010_0050"] as string;
                // Width, cell template, header template and header style are all taken from this
                // window's resources.
                GridViewColumn column = new GridViewColumn();

                // 列幅
                column.Width = 110;

                // 列要素
                column.CellTemplate = this.Resources["NameReadTemplate"] as DataTemplate;

                // 列ヘッダ
                column.HeaderTemplate = this.Resources["HeaderTemplateDefault"] as DataTemplate;

                // 列ヘッダのスタイル
                column.HeaderContainerStyle = this.Resources["myHeaderStyle"] as Style;

                // 列ヘッダ内文字列
                column.Header = header;

                // Inserted as the second column, so the XAML view must be a GridView that already
                // has at least one column.
                view.Columns.Insert(1, column);
            }
        }

        /// <summary>
        /// fax名設定処理
        /// </summary>
        private void setFaxNames(IList<String> faxNames)
        {
            // 取得したFAX名をFAX名ボックスにセットする
            foreach (String faxName in faxNames)
            {
                // Items are appended in the given order with no clearing or de-duplication. Both
                // initializers call this once, before anything is selected.
                this.m_faxNameBox.Items.Add(faxName);
            }
        }

        /// <summary>
        /// アイコン管理情報アイコン更新
        /// </summary>
        private void updateIconInfo()
        {
            // Must run only after the three OK checks pass. It writes into m_iconInfo in place.
            try
            {
                // Logs entry. The finally block logs the exit.
                CDtDefines.Logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                // FAX名を更新
                this.m_iconInfo.FaxName = this.m_faxNameBox.SelectedItem as String;

                // リモートUIを更新
                this.m_iconInfo.RemoteUI = this.m_remoteUIBox.Text.Trim();

                // 配送方法を更新
                int selectIndex = this.m_specifiedFaxSendBox.SelectedIndex;
                // Each known index maps to its enum value. Any other index, including -1 when
                // nothing is selected, falls to CollectivelyBinder.
                if ((int)DtSpecifiedFaxSendType.CollectivelyBinderDisplay == selectIndex)
                {
                    // 一括・一維表示
                    this.m_iconInfo.SpecifiedFaxSendType = DtSpecifiedFaxSendType.CollectivelyBinderDisplay;
                }
                else if ((int)DtSpecifiedFaxSendType.IndividuallyBinder == selectIndex)
                    {
                        // 個別・一冊
                        this.m_iconInfo.SpecifiedFaxSendType = DtSpecifiedFaxSendType.IndividuallyBinder;
                    }
                    else if ((int)DtSpecifiedFaxSendType.Application == selectIndex)
                        {
                            // アプリケーションから送信先を指定
                            this.m_iconInfo.SpecifiedFaxSendType = DtSpecifiedFaxSendType.Application;
                        }
                        else
                        {
                            // 一括・一冊
                            this.m_iconInfo.SpecifiedFaxSendType = DtSpecifiedFaxSendType.CollectivelyBinder;
                        }

                // デバイスステータスの表示を更新
                if (this.m_deviceStatusBox.IsEnabled)
                {
                    // While the checkbox is enabled, its checked state is saved directly.
                    this.m_iconInfo.IsDisplayStatus = this.m_deviceStatusBox.IsChecked.Value;
                }
                else
                {
                    // 表示の切り替えが出来ない場合
                    if (true == this.m_deviceStatusBox.IsChecked.Value)
                    {
                        // 表示が指定されていた場合はエラーメッセージを表示する
                        string errorCode = CDtOutputBarException.GetErrorCode("002");
                        // Error code "002" is shown when status display was requested but cannot
                        // be switched.
                        var messageData = CDtOutputBarException.GetErrorMessage("MG_OTB_0019", errorCode);
                        // This message does not stop saving, and the value is still forced to
                        // false.
                        CDtBrowserMessageBoxHelper.ShowMessageBox(this, messageData);
                    }
                    // A disabled checkbox always saves false, whatever its checked state.
                    this.m_iconInfo.IsDisplayStatus = false;
                }

                // デフォルト送信先を使用するを更新
                this.m_iconInfo.UseDefaultFaxAddress = this.m_useDefaultFaxAddress.IsChecked.Value;

                // 送信先リストを更新
                List<CDtFaxAddress> faxAddressList = (this.m_recipientListView.ItemsSource as IEnumerable<CDtFaxAddress>).ToList<CDtFaxAddress>();
                // The icon's existing list is cleared and refilled rather than replaced, so anyone
                // holding that list object sees the new contents.
                this.m_iconInfo.DefaultFaxAddressList.Clear();
                // The list was copied with ToList first, so refilling works from a snapshot of the
                // displayed items.
                foreach (CDtFaxAddress faxAddress in faxAddressList)
                {
                    // The address objects themselves are shared with the list view, not cloned
                    // again.
                    this.m_iconInfo.DefaultFaxAddressList.Add(faxAddress);
                }

                //表示名を更新
                this.m_iconInfo.DisplayName = this.m_displayNameBox.Text;

                //ユーザー指定のイメージがチェックされていれば、ユーザー指定イメージのパスをアイコン管理情報に書き込む。
                if (true == m_userImageButton.IsChecked)
                {
                    // Precondition for a user image: the path must be non-empty and the file must
                    // exist.
                    if (m_userImagePathBox.Text.Length == 0 || !File.Exists(m_userImagePathBox.Text))
                    {
                        // ユーザー指定のイメージが取得できない場合
                        string errorCode = CDtOutputBarException.GetErrorCode("003");
                        // Error code "003" reports that the user image cannot be obtained.
                        var messageData = CDtOutputBarException.GetErrorMessage("MG_OTB_0020", errorCode);
                        // Shown from OK. The display name and the other values were already saved
                        // above.
                        CDtBrowserMessageBoxHelper.ShowMessageBox(this, messageData);

                        // A failed user image leaves no stale path behind.
                        m_iconInfo.UserImagePath = null;
                        // Exits early. Only the end log in finally runs after this.
                        return;
                    }
                    else
                    {
                        // ユーザー指定のイメージが取得できる場合、イメージアイコンにパスを書き込みする
                        try
                        {
                            // ユーザー指定のイメージが取得できるかチェック（成功したら、画像を設定予定候補になる）
                            m_iconImage.Source = Common.CDtOutputBarCommon.CreateBitmapImage(m_userImagePathBox.Text);

                            // フルパスをユーザーイメージファイルパスに書き込む
                            m_iconInfo.UserImagePath = m_userImagePathBox.Text;
                        }
                        catch (CDtOutputBarException exception)
                        {
                            // An exception that arrives without a code gets one derived from
                            // itself, together with message MG_OTB_0021. Otherwise the message it
                            // already carries is shown.
                            if (String.IsNullOrEmpty(exception.ErrorCode))
                            {
                                // The code is derived from the exception itself.
                                exception.ErrorCode = CDtOutputBarException.GetErrorCode(exception);
                                // The message data is built from that code and stored on the same
                                // exception.
                                exception.ErrorMessageData = CDtOutputBarException.GetErrorMessage("MG_OTB_0021", exception.ErrorCode);
                            }
                            // Shows either the message that was just built or the one the
                            // exception already held.
                            CDtBrowserMessageBoxHelper.ShowMessageBox(this, exception.ErrorMessageData);

                            // A file that exists but cannot be loaded is treated like a missing
                            // one, so no path is saved.
                            m_iconInfo.UserImagePath = null;
                        }
                    }
                }
                else
                {
                    // With the default image chosen, no user path is kept.
                    m_iconInfo.UserImagePath = null;
                }
            }
            finally
            {
                // Paired with the start log.
                CDtDefines.Logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// イメージファイルパスの入力文字数判定
        /// </summary>
        private bool IsImageFilePathLengthOver()
        {
            // 「ユーザー指定イメージ」がチェックされ、パス入力ボックスが最大文字数を超えた場合
            if ((false != this.m_userImageButton.IsChecked) &&
                (this.m_maxImageFilePathLength < m_userImagePathBox.Text.Length))
            {
                // Only checked when the user image is selected. The test is strict, so with a
                // limit of 10, a 10-character path passes and 11 characters fail.
                string errorCode = CDtOutputBarException.GetErrorCode("004");
                // Shares message id MG_OTB_0018 with the PathTooLongException handler, but uses
                // error code "004".
                var messageData = CDtOutputBarException.GetErrorMessage("MG_OTB_0018", errorCode);
                // Shown both from OK and from the path box's lost-focus handler.
                CDtBrowserMessageBoxHelper.ShowMessageBox(this, messageData);
                // Moves focus back so the user can correct the path at once.
                this.m_userImagePathBox.Focus();
                // True makes the OK handler return without saving.
                return true; // 文字列オーバー有り
            }

            // False also covers the case where the default image is selected.
            return false; // 文字列オーバー無し
        }

        /// <summary>
        /// 表示名ボックスの入力文字数判定
        /// </summary>
        private bool IsDisplayNameLengthOver()
        {           
            // 表示名ボックスが最大文字数を超えた場合
            if (this.m_maxDisplayLength < m_displayNameBox.Text.Length)
            {
                // The comparison is strict, like the path check: a length equal to the limit is
                // accepted.
                string errorCode = CDtOutputBarException.GetErrorCode("005");
                // Message MG_OTB_0017 with error code "005".
                var messageData = CDtOutputBarException.GetErrorMessage("MG_OTB_0017", errorCode);
                // Shown from OK or from the display name box's lost-focus handler.
                CDtBrowserMessageBoxHelper.ShowMessageBox(this, messageData);
                // Focus returns to the box that is too long.
                this.m_displayNameBox.Focus();
                // Stops OK from saving.
                return true; // 文字列オーバー有り
            }

            // The display name is within the limit.
            return false; // 文字列オーバー無し
        }

        /// <summary>
        /// リモートUIボックスの文字列判定
        /// </summary>
        private bool IsUrlStringError()
        {

            // A null Text counts as no error.
            if (null != m_remoteUIBox.Text)
            {
                // Surrounding spaces are ignored, which matches updateIconInfo saving the trimmed
                // text.
                String remoteUI = m_remoteUIBox.Text.Trim();

                // Blank text, or the header alone, means no URL was set and is accepted. For
                // example, the header followed only by spaces trims down to the header.
                if (String.IsNullOrEmpty(remoteUI) ||
                    remoteUI == this.m_remoteUIHeader) // ヘッダ部だけの場合設定無しとみなす
                {
                    // This input is accepted as empty.
                    return false;  // 有効入力無し
                }

                // Only a non-empty value other than the header is checked by
                // CDtOutputBarCheckCommon.IsUrlString.
                if (!CDtOutputBarCheckCommon.IsUrlString(remoteUI))
                {
                    // Error code "006" with message MG_OTB_0062.
                    string errorCode = CDtOutputBarException.GetErrorCode("006");
                    var messageData = CDtOutputBarException.GetErrorMessage("MG_OTB_0062", errorCode);
                    // Shown from OK or from the lost-focus handler.
                    CDtBrowserMessageBoxHelper.ShowMessageBox(this, messageData);
                    // Focus returns to the URL box.
                    this.m_remoteUIBox.Focus();
                    // Blocks saving until the URL is corrected or cleared.
                    return true; // 文字列エラー有り
                }
            }

            // Reached for a valid URL or a null Text.
            return false; // 文字列エラー無し
        }

        /// <summary>
        /// OpenFileDialogを取得する。
        /// </summary>
        private static System.Windows.Forms.OpenFileDialog getOpenFileDialog()
        {
            // Returns a new dialog on each call. The caller sets its title, filter and initial
            // folder.
            return new System.Windows.Forms.OpenFileDialog();
        }

        #endregion
    }
}
