/*
 * Shared helpers for the PDF setting dialogs: a module logger, a style dictionary loaded on first
 * use, window setup, and password checking. CheckPassword is the main path. It checks the password
 * flags, validates the open and edit passwords through getPassword and rejects an identical pair.
 * It then makes the user retype each required password in checkPasswordDialog and
 * checkPermissionsPasswordDialog. Validation failures are thrown as InvalidOperationException
 * whose message is one of the MG_BND_ keys; CheckPassword catches them, shows the mapped message
 * box and turns the key into a result value. InitializeDialog sets a window's owner, taskbar flag
 * and startup position, and hooks loadedEventHandler.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.CommonUI.SettingDialog;
using System.Windows.Interop;

namespace Selnevel.elroVo.CommonUI.PdfSettingDialog
{
    #region public static class CDtPdfSettingCommon

    /// <summary>
    /// UPSモジュールで利用する共通処理を定義する
    /// </summary>
    public static class CDtPdfSettingCommon
    {
        #region Constant Field Definition

        /// <summary>
        /// Module name passed to CIwLogManager when the shared logger is created.
        /// </summary>
        internal const string MODULE_ID = "UPS";

        internal const string PROPERTY_NAME_SELECTED_COMPATIBILITY = "SelectedCompatibilityData";

        /// <summary>
        /// Each MG_BND_ key is both thrown as an exception message and matched in CheckPassword's
        /// catch block. A new key needs an entry in the catch block's condition, in its switch and
        /// in the result mapping, or it falls into the plain logging branch.
        /// </summary>
        internal const string MG_BND_SET_EITHER_PASSWORD = "MG_BND_SET_EITHER_PASSWORD";

        internal const string MG_BND_EXPORT_PW_ENTER_SAME_PASSWORD = "MG_BND_EXPORT_PW_ENTER_SAME_PASSWORD";
        internal const string MG_BND_EXPORT_PW_ENTER_USERPASS = "MG_BND_EXPORT_PW_ENTER_USERPASS";
        internal const string MG_BND_EXPORT_PW_ENTER_OWNERPASS = "MG_BND_EXPORT_PW_ENTER_OWNERPASS";

        internal const string MG_BND_ERR_OPENPASSWORD = "MG_BND_ERR_OPENPASSWORD";
        internal const string MG_BND_ERR_OWNERPASSWORD = "MG_BND_ERR_OWNERPASSWORD";

        #endregion

        #region Static Field

        /// <summary>
        /// Created once when the type is initialized and shared by every dialog class that writes
        /// through Logger.
        /// </summary>
        private static readonly CIwLogger s_logger = CIwLogManager.GetLogger(MODULE_ID);

        #endregion

        #region Static Property Definition

        internal static CIwLogger Logger
        {
            get { return s_logger; }
        }

        /// <summary>
        /// スタイル定義を格納したリソース
        /// </summary>
        internal static ResourceDictionary SharedDictionary
        {
            get
            {
                // スタイル格納リソースのインスタンス
                if (s_sharedDictionary == null)
                {
                    // Relative pack URI into the style assembly. The result is cached in
                    // s_sharedDictionary, so LoadComponent runs only while the field is still null
                    // and later reads return the same instance.
                    Uri uri = new Uri(@"/elroVo.CommonUI.Style;component/StyleBase.xaml", UriKind.Relative);
                    lock (s_lockObject)
                    {
                        s_sharedDictionary = (ResourceDictionary)Application.LoadComponent(uri);
                    }
                }
                return s_sharedDictionary;
            }
        }

        /// <summary>
        /// <see cref="ResourceDictionary"/>を定義する
        /// </summary>
        private static ResourceDictionary s_sharedDictionary;

        /// <summary>
        /// ロック用オブジェクト
        /// </summary>
        private static object s_lockObject = new Object();
        #endregion

        #region Static Method Definition

        /// <summary>
        /// <see cref="Window"/>を初期化する
        /// </summary>
        /// <param name="i_window">対象の<see cref="Window"/></param>
        /// <param name="i_ownerWindow">親Windowインスタンス</param>
        /// <param name="i_ownerWindowHandle">親WindowのHandle</param>
        internal static void InitializeDialog(Window i_window, Window i_ownerWindow, IntPtr i_ownerWindowHandle)
        {
            // A null window leaves everything unchanged, including the Loaded subscription.
            if (i_window == null)
            {
                return;
            }

            // 親ウインドウ設定
            if ((i_ownerWindow != null) && i_ownerWindow.IsVisible)
            {
                // ウィンドウのオーナー設定
                i_window.Owner = i_ownerWindow;
            }

            // 用語集用の<see cref="ResourceDictionary"/>を登録する
            if ((bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue)
            {
                // 用語集用メッセージキーの登録
                CDtGlossaryHelper.AddGlossaryResource(Application.Current.Resources.MergedDictionaries, "gl_elrovo_browser.xaml");
            }

            // Every call adds another subscription, so initializing the same window twice makes it
            // activate twice on load.
            i_window.Loaded += new RoutedEventHandler(loadedEventHandler);
            i_window.ShowInTaskbar = false;

            // WindowのStartupLocationをすでにオーナーで設定されていない場合、
            // オーナーと同じ位置になるように設定
            if (i_window.Owner != null)
            {
                // Owner may have been set just above or by the caller beforehand. The one-argument
                // overload tests visibility again and falls back to screen centering for a hidden
                // owner.
                setWindowStartupLocation(i_window);
            }
            else
            {
                bool ownerSet = false;
                // IntPtr.Zero means no native parent was given, so ownerSet stays false and the
                // window is centered on the screen.
                if (i_ownerWindowHandle != IntPtr.Zero)
                {
                    WindowInteropHelper interop = new WindowInteropHelper(i_window);
                    try
                    {
                        // Assigns a native parent by handle when no visible WPF owner exists. An
                        // OverflowException is only logged, and ownerSet stays false so screen
                        // centering is used.
                        interop.Owner = i_ownerWindowHandle;
                        ownerSet = true;
                    }
                    catch (OverflowException ex)
                    {
                        Logger.LogErrorException(ex);
                    }
                }

                // 設定を変更
                setWindowStartupLocation(i_window, ownerSet);
            }
        }

        /// <summary>
        /// パスワードの設定が必要かチェックする
        /// </summary>
        /// <param name="io_pdfSettingsData">PDFの出力設定情報</param>
        /// <param name="i_openPassword">入力された開くためのパスワード</param>
        /// <param name="i_ownerPassword">入力された編集のためのパスワード</param>
        /// <param name="i_owner">親ウィンドウ</param>
        /// <returns>処理結果
        /// <para>OK:処理を継続する</para>
        /// <para>Cancel:処理を中断する</para>
        /// <para>Unknown:不明</para>
        /// </returns>
        public static DtPdfPasswordCheckResult CheckPassword(CDtPdfSettingsData io_pdfSettingsData,
                                                             string i_openPassword, string i_ownerPassword,
                                                             Window i_owner)
        {
            // None is what the caller receives if the catch block logs an unmapped
            // InvalidOperationException before any other value was assigned.
            DtPdfPasswordCheckResult result = DtPdfPasswordCheckResult.None;

            try
            {
                Logger.LogLocalFunctionStart(
                    "CDtPdfSettingCommon." + CIwLogger.GetMethodName("CheckPassword"));

                // ArgumentException is not an InvalidOperationException, so these null checks
                // escape the catch below and reach the caller after the finally logs.
                if (io_pdfSettingsData == null)
                {
                    // パラメータがnullの時
                    throw new ArgumentException("Param is Null", nameof(io_pdfSettingsData));
                }

                if (i_owner == null)
                {
                    // パラメータがnullの時
                    throw new ArgumentException("Param is Null", nameof(i_owner));
                }
                // Only the master flag enforces "at least one password". getPassword below
                // validates each password from its own flag, whatever RequirePassword holds.
                if (io_pdfSettingsData.RequirePassword)
                {
                    if (!io_pdfSettingsData.RequireOpenDocumentPassword
                        && !io_pdfSettingsData.RequireEditDocumentPassword)
                    {
                        // どちらのパスワードも指定されなかったので、エラー
                        throw new InvalidOperationException(MG_BND_SET_EITHER_PASSWORD);
                    }
                }

                // The open password is checked first, so when both are invalid only the open error
                // is reported. A throw here skips the assignments, which keep their previous
                // values. A password that is not required becomes string.Empty, so the Equals call
                // below never sees null.
                io_pdfSettingsData.OpenDocumentPassword = getPassword(io_pdfSettingsData.RequireOpenDocumentPassword, i_openPassword, MG_BND_EXPORT_PW_ENTER_USERPASS, MG_BND_ERR_OPENPASSWORD);
                io_pdfSettingsData.EditDocumentPassword = getPassword(io_pdfSettingsData.RequireEditDocumentPassword, i_ownerPassword, MG_BND_EXPORT_PW_ENTER_OWNERPASS, MG_BND_ERR_OWNERPASSWORD);

                // For example, an open password "abc" and an edit password "abc" both pass
                // getPassword but fail here, which leads to ErrorOpenPassword.
                if (io_pdfSettingsData.RequireOpenDocumentPassword && io_pdfSettingsData.RequireEditDocumentPassword)
                {
                    if (io_pdfSettingsData.EditDocumentPassword.Equals(io_pdfSettingsData.OpenDocumentPassword))
                    {
                        // 同一のパスワードの場合、エラー
                        throw new InvalidOperationException(MG_BND_EXPORT_PW_ENTER_SAME_PASSWORD);
                    }
                }

                // パスワード確認ダイアログの表示
                if (!checkPasswordDialog(io_pdfSettingsData, i_owner)
                    || !checkPermissionsPasswordDialog(io_pdfSettingsData, i_owner))
                {
                    // The || short-circuits, so the permissions dialog is shown only after the
                    // open-password dialog succeeds. Either dialog returning false marks the whole
                    // check as cancelled.
                    result = DtPdfPasswordCheckResult.Cancel;
                }

                // パスワードを利用しない場合は互換性を無効にする
                if (!io_pdfSettingsData.RequirePassword)
                {
                    // 互換性なしにする
                    io_pdfSettingsData.SelectedCompatibility = DtPdfEncryptionLevel.Pdf40Bit;
                }
                // These resets run even after a Cancel, as does the compatibility reset above.
                // Without an edit password, the print, change and copy settings are forced to
                // their most permissive values.
                if (!io_pdfSettingsData.RequireEditDocumentPassword)
                {
                    io_pdfSettingsData.SelectedPrintingAllowed = DtPdfPrintPermission.HighResolutionQuality;
                    io_pdfSettingsData.SelectedChangeAllowed = DtPdfEditPermission.InsertDeleteCreateExtractRotateModifyPage;
                    io_pdfSettingsData.SelectedCopyContents = DtPdfContentsCopyPermission.Approve;
                }

                // Cancel from the dialogs is kept; any other path that reaches here becomes
                // Success.
                if (!DtPdfPasswordCheckResult.Cancel.Equals(result))
                {
                    result = DtPdfPasswordCheckResult.Success;
                }
            }
            catch (InvalidOperationException ex)
            {
                if (ex.Message.Equals(MG_BND_ERR_OPENPASSWORD) || ex.Message.Equals(MG_BND_ERR_OWNERPASSWORD) ||
                    ex.Message.Equals(MG_BND_SET_EITHER_PASSWORD) || ex.Message.Equals(MG_BND_EXPORT_PW_ENTER_USERPASS) ||
                    ex.Message.Equals(MG_BND_EXPORT_PW_ENTER_OWNERPASS) || ex.Message.Equals(MG_BND_EXPORT_PW_ENTER_SAME_PASSWORD))
                {
                    // Each of the six keys in the test above has a case below, so clientKey is
                    // non-empty whenever this block runs.
                    string clientKey = string.Empty;
                    switch (ex.Message)
                    {
                        case MG_BND_ERR_OPENPASSWORD:
                            clientKey = "MG_FLV_0202";
                            break;
                        case MG_BND_ERR_OWNERPASSWORD:
                            clientKey = "MG_FLV_0204";
                            break;
                        case MG_BND_SET_EITHER_PASSWORD:
                            clientKey = "MG_FLV_0198";
                            break;
                        case MG_BND_EXPORT_PW_ENTER_USERPASS:
                            clientKey = "MG_FLV_0201";
                            break;
                        case MG_BND_EXPORT_PW_ENTER_OWNERPASS:
                            clientKey = "MG_FLV_0203";
                            break;
                        case MG_BND_EXPORT_PW_ENTER_SAME_PASSWORD:
                            clientKey = "MG_FLV_0200";
                            break;
                    }
                    if (!string.IsNullOrEmpty(clientKey))
                    {
                        // メッセージ定義
                        string messageId = "UPS06001";
                        // Every mapped key shares message ID UPS06001; only the client key varies.
                        CDtMessageData data = CDtMessageBoxHelper.GetMessageData(clientKey, messageId);
                        CDtMessageBoxHelper.ShowMessageBox(i_owner, data);
                    }

                    // Maps the keys to results: SET_EITHER gives ErrorSetEitherPassword; the
                    // open-password keys and the same-password key give ErrorOpenPassword; the
                    // owner-password keys give ErrorOwnerPassword.
                    if (ex.Message.Equals(MG_BND_SET_EITHER_PASSWORD))
                    {
                        result = DtPdfPasswordCheckResult.ErrorSetEitherPassword;
                    }
                    if (ex.Message.Equals(MG_BND_ERR_OPENPASSWORD) ||
                        ex.Message.Equals(MG_BND_EXPORT_PW_ENTER_USERPASS) ||
                        ex.Message.Equals(MG_BND_EXPORT_PW_ENTER_SAME_PASSWORD))
                    {
                        result = DtPdfPasswordCheckResult.ErrorOpenPassword;
                    }
                    if (ex.Message.Equals(MG_BND_ERR_OWNERPASSWORD) ||
                        ex.Message.Equals(MG_BND_EXPORT_PW_ENTER_OWNERPASS))
                    {
                        result = DtPdfPasswordCheckResult.ErrorOwnerPassword;
                    }
                }
                else
                {
                    // Any other InvalidOperationException is only logged, and result keeps the
                    // value it held when the exception was thrown.
                    Logger.LogErrorException(ex);
                }
            }
            finally
            {
                Logger.LogLocalFunctionEnd(
                    "CDtPdfSettingCommon." + CIwLogger.GetMethodName("CheckPassword"),
                    "result {0}", result);
            }
            return result;
        }
        /// <summary>
        /// パスワードの存在チェックを行い、パスワードを返す
        /// </summary>
        /// <param name="i_isPassword">パスワード利用するか否か</param>
        /// <param name="i_password">パスワード</param>
        /// <param name="i_resourceKeyEmpty">パスワードが空文字の場合のリソースキー</param>
        /// <param name="i_resourceKeyInvalid">パスワードにASCII文字(0x20文字～0x7E)以外があった場合のリソースキー</param>
        /// <returns></returns>
        private static string getPassword(bool i_isPassword, string i_password, string i_resourceKeyEmpty, string i_resourceKeyInvalid)
        {
            // Returned unchanged when the password is not required.
            string result = string.Empty;
            try
            {
                Logger.LogLocalFunctionStart(
                    "CDtPdfSettingCommon." + CIwLogger.GetMethodName("getPassword"),
                    "i_isPassword {0}", i_isPassword);
                if (i_isPassword)
                {
                    // パスワードを利用する時はパスワードをセットする
                    if (string.IsNullOrEmpty(i_password))
                    {
                        // パスワードが空だったので、エラー
                        throw new InvalidOperationException(i_resourceKeyEmpty);
                    }
                    // Only printable ASCII is accepted: "Pass 1!" passes, because space is 0x20,
                    // while a tab (0x09) or any non-ASCII character throws the invalid key.
                    foreach (char c in i_password)
                    {
                        //ASCII文字(0x20文字～0x7E)の判定
                        if (c < 0x20 || 0x7E < c)
                        {
                            // エラー
                            throw new InvalidOperationException(i_resourceKeyInvalid);
                        }
                    }
                    // Returned as given, with no trimming, so leading or trailing spaces count
                    // toward the later comparisons.
                    result = i_password;
                }
            }
            finally
            {
                Logger.LogLocalFunctionEnd(
                    "CDtPdfSettingCommon." + CIwLogger.GetMethodName("getPassword"));
            }
            return result;
        }

        /// <summary>
        /// パスワード確認ダイアログを表示する
        /// </summary>
        /// <param name="i_pdfSettingsData">PDFの出力設定情報</param>
        /// <param name="i_owner"></param>
        /// <returns></returns>
        private static bool checkPasswordDialog(CDtPdfSettingsData i_pdfSettingsData, Window i_owner)
        {
            // Stays false when the user cancels or when an exception is logged; CheckPassword then
            // reports Cancel.
            bool isOK = false;
            try
            {
                Logger.LogLocalFunctionStart(
                    "CDtPdfSettingCommon." + CIwLogger.GetMethodName("checkPasswordDialog"));

                // When no open password is required, no dialog is shown and the check passes.
                if (i_pdfSettingsData.RequireOpenDocumentPassword)
                {
                    // The dialog is shown again until the retyped text matches or the user closes
                    // it without confirming.
                    while (!isOK)
                    {
                        // パスワード確認ダイアログを表示する
                        CDtOutputPasswordDialog pwDialog = new CDtOutputPasswordDialog(i_owner, DtOutputPasswordDialogType.OpenDocumentPassword);
                        // ShowDialog is modal, so DialogResult is read only after the user closes
                        // the dialog.
                        pwDialog.ShowDialog();

                        // DialogResult is a nullable bool, so both false and null (closed without
                        // a choice) end the loop with isOK false.
                        if (pwDialog.DialogResult != true)
                        {
                            break;
                        }

                        // ドキュメントを開くためのパスワード入力が異なる場合
                        if (string.Compare(pwDialog.Password, i_pdfSettingsData.OpenDocumentPassword, StringComparison.Ordinal) != 0)
                        {
                            // エラーメッセージ表示
                            string messageId = "UPS06002";
                            // An ordinal mismatch shows this message, and the loop then opens a
                            // new dialog.
                            CDtMessageData data = CDtMessageBoxHelper.GetMessageData("MG_FLV_0199", messageId);
                            CDtMessageBoxHelper.ShowMessageBox(i_owner, data);
                        }
                        else
                        {
                            isOK = true;
                        }
                    }
                }
                else
                {
                    isOK = true;
                }
            }
            catch (ArgumentException ex)
            {
                // An exception thrown inside the loop leaves isOK false, which CheckPassword
                // treats as Cancel.
                Logger.LogErrorException(ex);
            }
            catch (NotSupportedException ex)
            {
                Logger.LogErrorException(ex);
            }
            finally
            {
                Logger.LogLocalFunctionEnd(
                    "CDtPdfSettingCommon." + CIwLogger.GetMethodName("checkPasswordDialog"),
                    "isOK {0}", isOK);
            }
            return isOK;
        }

        /// <summary>
        /// 権限パスワード確認ダイアログを表示する
        /// </summary>
        /// <param name="i_pdfSettingsData">PDFの出力設定情報</param>
        /// <param name="i_owner"></param>
        /// <returns></returns>
        private static bool checkPermissionsPasswordDialog(CDtPdfSettingsData i_pdfSettingsData, Window i_owner)
        {
            bool isOK = false;
            try
            {
                Logger.LogLocalFunctionStart(
                    "CDtPdfSettingCommon." + CIwLogger.GetMethodName("checkPermissionsPasswordDialog"));

                // Follows the same steps as checkPasswordDialog for the edit password, using
                // CDtInputPasswordDialog and message ID UPS06003.
                if (i_pdfSettingsData.RequireEditDocumentPassword)
                {
                    while (!isOK)
                    {
                        // パスワード確認ダイアログを表示する
                        CDtInputPasswordDialog pwDialog = new CDtInputPasswordDialog(i_owner, string.Empty, DtInputPasswordDialogType.EditDocumentPassword);
                        pwDialog.ShowDialog();

                        if (pwDialog.DialogResult != true)
                        {
                            break;
                        }

                        // 許可操作のパスワード入力が異なる場合
                        if (string.Compare(pwDialog.Password, i_pdfSettingsData.EditDocumentPassword, StringComparison.Ordinal) != 0)
                        {
                            // エラーメッセージ表示
                            string messageId = "UPS06003";
                            CDtMessageData data = CDtMessageBoxHelper.GetMessageData("MG_FLV_0199", messageId);
                            CDtMessageBoxHelper.ShowMessageBox(i_owner, data);
                        }
                        else
                        {
                            isOK = true;
                        }
                    }
                }
                else
                {
                    // Without an edit password there is nothing to confirm.
                    isOK = true;
                }
            }
            catch (ArgumentException ex)
            {
                // As in checkPasswordDialog, a logged exception leaves isOK false.
                Logger.LogErrorException(ex);
            }
            catch (NotSupportedException ex)
            {
                Logger.LogErrorException(ex);
            }
            finally
            {
                Logger.LogLocalFunctionEnd(
                    "CDtPdfSettingCommon." + CIwLogger.GetMethodName("checkPermissionsPasswordDialog"),
                    "isOK {0}", isOK);
            }
            return isOK;
        }
        #endregion

        #region Event Handler

        /// <summary>
        /// ロードイベントのハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void loadedEventHandler(object sender, RoutedEventArgs e)
        {
            // Windowのアクティブ化する
            Window window = sender as Window;
            if (window != null)
            {
                // Runs once the window has loaded, bringing it to the foreground.
                window.Activate();
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// 設定の表示位置を決める
        /// </summary>
        /// <param name="i_window">設定する<see cref="Window"/></param>
        private static void setWindowStartupLocation(Window i_window)
        {
            // Visibility is tested again because Owner may have been set by the caller, not only
            // by InitializeDialog's visible-owner branch.
            if ((i_window.Owner != null) && i_window.Owner.IsVisible)
            {
                // オーナーのセンターに表示される。
                i_window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else
            {
                // 画面のセンターに表示される。
                i_window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
        }

        /// <summary>
        /// 設定の表示位置を決める
        /// </summary>
        /// <param name="i_window">設定する<see cref="Window"/></param>
        /// <param name="i_hasOwner"><see cref="Window"/>が親を持つならtrue</param>
        private static void setWindowStartupLocation(Window i_window, bool i_hasOwner)
        {
            // The caller passes whether WindowInteropHelper accepted the native owner handle.
            if (i_hasOwner)
            {
                // オーナーのセンターに表示される。
                i_window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else
            {
                // 画面のセンターに表示される。
                i_window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
        }

        #endregion
    }
    #endregion
}
