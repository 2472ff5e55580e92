/*
 * Loads localized message definitions from XML resource files into static sorted lists keyed by
 * message ID, and shows those messages through WPF, Windows Forms, the Win32 MessageBoxW call or
 * custom one-to-four-button dialogs, returning a common result object. LoadXml records each file
 * name with its caption. When the active locale is not the original one, it also parses the
 * localized file straight away. GetMessageData looks an ID up in the localized list first; on a
 * miss it parses every recorded file in the original locale into a second list and reads from
 * there. The ShowMessageBox overloads either take ready message data or fetch it by ID, turn its
 * string button, image and default fields into the chosen toolkit's enums or flags, show the box,
 * and map the toolkit's answer back to DtMessageResult. Logging brackets each call, and conversion
 * failures become CDtMessageBoxHelperException after an error box is shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Library.UI
{
    /// <summary>
    /// All state lives in static fields, so every instance shares the same data and instances are
    /// interchangeable. The shared state is a file-name-to-caption list still waiting for its
    /// original-locale load, the localized message list, the original-locale fallback list, a lock
    /// object for the fallback load, and a cached common caption.
    /// </summary>
    public class CDtMessageBoxImpl : IDtMessageBoxDIContainer
    {
        /// <summary>
        /// MessageBoxのオーナー指定オプション。
        /// </summary>
        private const int FORMS_MESSAGE_BOX_OWNER_OPTION = 0;

        #region エラーメッセージ

        /// <summary>
        /// ファイルパスが見つからないときのエラーメッセージを処理しています。
        /// </summary>
        private const string FILE_PATH_NOT_FOUND = "Filepath is not found \nQuits the application.\nFilePath:";

        /// <summary>
        /// 指定したメッセージIDが存在しない場合のエラーメッセージを処理しています。
        /// </summary>
        private const string MESSAGE_ID_NOT_FOUND = "An error occurred in an environment that you are using.\nQuits the application.\nErrorCode:";

        /// <summary>
        /// 文字列情報を読み込んでMessageBoxButton型に変換できない場合のエラーメッセージを処理しています。
        /// </summary>
        private const string WPF_MESSAGE_BUTTON_CONVERT_FAILD = "String to MessageBoxButton conversion failed.";

        /// <summary>
        /// 文字列情報を読み込んでMessageBoxButton型に変換できない場合のエラーメッセージを処理しています。
        /// </summary>
        private const string FORMS_MESSAGE_BUTTONS_CONVERT_FAILD = "String to Form MessageBoxButtons conversion failed.";

        /// <summary>
        /// 文字列情報を読み込んでMessageBoxButton型に変換できない場合のエラーメッセージを処理しています。
        /// </summary>
        private const string INTPTR_MESSGE_BUTTON_CONVERT_FAILD = "String to WindowHandle MessageBoxButtons conversion failed.";

        /// <summary>
        /// カスタムメッセージボタン範囲外のエラーメッセージを処理しています。
        /// </summary>
        private const string CUSTOM_MESSAGE_BUTTON_OUT_RANGE = "The number is out of range of custom buttons.";

        /// <summary>
        /// 文字列情報を読み込んでMessageBoxImage型に変換できない場合のエラーメッセージを処理しています。
        /// </summary>
        private const string WPF_MESSAGE_IMAGE_CONVERT_FAILD = "String to MessageBoxImage conversion failed.";

        /// <summary>
        /// 文字列情報を読み込んでMessageBoxIcon型に変換できない場合のエラーメッセージを処理しています。
        /// </summary>
        private const string FORMS_MESSAGE_ICON_CONVERT_FAILD = "String to MessageBoxIcon conversion failed.";

        /// <summary>
        /// 文字列情報を読み込んでMessageBoxIcon型に変換できない場合のエラーメッセージを処理しています。
        /// </summary>
        private const string INTPTR_MESSAGE_IMAGE_CONVERT_FAILD = "String to Win32API MessageBoxIcon conversion failed.";

        /// <summary>
        /// 文字列情報を読み込んでBitmapSource型に変換できない場合のエラーメッセージを処理しています。
        /// </summary>
        private const string CUSTOM_MESSAGE_IMAGE_CONVERT_FAILD = "String to  BitmapSource conversion failed.";

        /// <summary>
        /// 文字列情報を読み込んでMessageBoxResult型に変換できない場合のエラーメッセージを処理しています。
        /// </summary>
        private const string WPF_MESSAGE_DEFAULT_FOCUS_CONVERT_FAILD = "String to MessageBoxResult conversion failed.";

        /// <summary>
        /// 文字列情報を読み込んでMessageBoxResult型に変換できない場合のエラーメッセージを処理しています。
        /// </summary>
        private const string FORMS_MESSAGE_DEFAULT_FOCUS_CONVERT_FAILD  = "String to Form MessageBoxDefaultButton conversion failed.";

        /// <summary>
        /// 文字列情報を読み込んでMessageBoxResult型に変換できない場合のエラーメッセージを処理しています。
        /// </summary>
        private const string INTPTR__MESSAGE_DEFAULT_FOCUS_CONVERT_FAILD = "String to WindowHandle MessageBoxDefaultButton conversion failed.";
        #endregion エラーメッセージ

        #region ローカライズ用XMLファイル定義

        /// <summary>
        /// ローカライズされたメッセージ情報を保持するXMLのRootノードを処理しています
        /// </summary>
        private const string ROOT_NODE = "LocalizeData";

        /// <summary>
        /// ローカライズされたメッセージ情報を保持するXMLのMessageDataノードを処理しています
        /// </summary>
        private const string MESSAGE_DATA_NODE = "MessageData";

        /// <summary>
        /// ローカライズされたメッセージ情報を保持するXMLのMessageIDノードを処理しています
        /// </summary>
        private const string MESSAGE_ID_ATTRIBUTE = "x:Uid";

        /// <summary>
        /// ローカライズされたメッセージ情報を保持するXMLのMessageIconノードを処理しています
        /// </summary>
        private const string MESSAGE_ICON_NODE = "MessageBoxImage";

        /// <summary>
        /// ローカライズされたメッセージ情報を保持するXMLのMessageButtonノードを処理しています
        /// </summary>
        private const string MESSAGE_BUTTON_NODE = "MessageButton";

        /// <summary>
        /// ローカライズされたメッセージ情報を保持するXMLのMessageButtonTypeノードを処理しています
        /// </summary>
        private const string MESSAGE_BUTTON_TYPE_NODE = "MessageBoxButton";

        /// <summary>
        /// ローカライズされたメッセージ情報を保持するXMLのMessageDefaultButtonノードを処理しています
        /// </summary>
        private const string MESSAGE_DEFAULT_BUTTON_NODE = "MessageBoxResult";

        /// <summary>
        /// ローカライズされたメッセージ情報を保持するXMLのMessageButtonTypeノードを処理しています
        /// </summary>
        private const string BUTTON_TYPE_IS_CUSTOM = "Custom";

        /// <summary>
        /// ローカライズされたメッセージ情報を保持するXMLのCustomButton要素内のCustomButtonノードを処理しています
        /// </summary>
        private const string CUSTOM_BUTTON_NODE = "CustomButton";

        /// <summary>
        /// ローカライズされたメッセージ情報を保持するXMLのCustomButton要素内のButtonContentノードを処理しています。
        /// </summary>
        private const string CUSTOM_BUTTON_CONTENT_NODE = "ButtonContent";

        /// <summary>
        /// ローカライズされたメッセージ情報を保持するXMLのCheckBoxノードを処理しています。
        /// </summary>
        private const string CHECK_BOX_CONTENT_NODE = "CheckBox";
        #endregion ローカライズ用XMLファイル定義

        #region Win32 API MessageBox parameter

        /// <summary>
        /// メッセージボタンのOKの定義。
        /// </summary>
        private const uint MESSAGE_BOX_BUTTON_OK = 0x00000000;

        /// <summary>
        /// メッセージボタンのOKキャンセルの定義。
        /// </summary>
        private const uint MESSAGE_BOX_BUTTON_OK_CANCEL = 0x00000001;

        /// <summary>
        /// メッセージボタンのAbort-Retry-Ignoreの定義。
        /// </summary>
        private const uint MESSAGE_BOX_BUTTON_ABORT_RETRY_IGNORE = 0x00000002;

        /// <summary>
        /// メッセージボタンのYes-No-Cancelの定義。
        /// </summary>
        private const uint MESSAGE_BOX_BUTTON_YES_NO_CANCEL = 0x00000003;

        /// <summary>
        /// メッセージボタンのYes-Noの定義。
        /// </summary>
        private const uint MESSAGE_BOX_BUTTON_YES_NO = 0x00000004;

        /// <summary>
        /// メッセージボタンのRetry-Cancelの定義。
        /// </summary>
        private const uint MESSAGE_BOX_BUTTON_RETRY_CANCEL = 0x00000005;

        /// <summary>
        /// アイコンタイプのNoneアイコンの定義。
        /// </summary>
        private const uint MESSAGE_BOX_ICON_NONE = 0x00000000;

        /// <summary>
        /// アイコンタイプのエラーアイコンの定義。
        /// </summary>
        private const uint MESSAGE_BOX_ICON_ERROR = 0x00000010;

        /// <summary>
        /// アイコンタイプの質問アイコンの定義。
        /// </summary>
        private const uint MESSAGE_BOX_ICON_QUESTION = 0x00000020;

        /// <summary>
        /// アイコンタイプの警告アイコンの定義。
        /// </summary>
        private const uint MESSAGE_BOX_ICON_WARNING = 0x00000030;

        /// <summary>
        /// アイコンタイプの情報アイコンの定義。
        /// </summary>
        private const uint MESSAGE_BOX_ICON_INFORMATION = 0x00000040;

        /// <summary>
        /// フォーカスの初期位置　第1番目のボタンの定義。
        /// </summary>
        private const uint MESSAGE_BOX_DEFAULT_BUTTON1 = 0x00000000;

        /// <summary>
        /// フォーカスの初期位置　第2番目のボタンの定義。
        /// </summary>
        private const uint MESSAGE_BOX_DEFAULT_BUTTON2 = 0x00000100;

        /// <summary>
        /// フォーカスの初期位置　第3番目のボタンの定義。
        /// </summary>
        private const uint MESSAGE_BOX_DEFAULT_BUTTON3 = 0x00000200;

        #endregion Win32 API MessageBox parameter

        #region member

        /// <summary>iwデザインツールライブラリErrorLog</summary>
        private static CIwLogger s_logger = CDtDefines.Logger;
        #endregion member

        #region static private member
        /// <summary>Xmlファイルパスを入れるクラス変数です。</summary>
        private static SortedList<string, string> s_fileNameList = new SortedList<string, string>();

        /// <summary>Messageデータを入れるクラス変数です。</summary>
        private static SortedList<string, CDtMessageData> s_messageData = new SortedList<string, CDtMessageData>();

        /// <summary>
        /// ローカライズ設定がOriginalLocaleState以外の場合に、OriginalLocaleStatのメッセージ情報を格納する変数です。
        /// </summary>
        private static SortedList<string, CDtMessageData> s_originalLocalseMessageDatas = new SortedList<string, CDtMessageData>();

        /// <summary>スレッドセーフ用のオブジェクトです。</summary>
        private static object s_lock = new object();
        
        /// <summary>共通キャプションです。</summary>
        private static String s_commonCaption = string.Empty;
        #endregion static memberprivate
        /// <summary>
        /// XMLファイルのロードを行います。
        /// </summary>
        /// <param name="i_fileName">Localizeフォルダ直下のファイル名<example>Xxxx.xml</example></param>
        /// <param name="i_caption">キャプション</param>
        /// <returns>読込結果データ</returns>
        public CDtMessageBoxResultData LoadXml(String i_fileName, string i_caption)
        {
            // Records the file for a later original-locale load and, if the active locale differs
            // from the original, parses the localized copy into the shared localized list. Every
            // exception, including the caption check below, is caught, logged as a warning and
            // turned into an empty result, so callers never see a failure from this method.
            try
            {
                // Paired with LogFunctionEnd in the finally block, so the end entry is written on
                // every exit path, including the caught-exception path.
                s_logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);
                // For the original locale this empty object is returned unchanged; loadXmlFile
                // also returns a fresh empty object, so the result carries no load information
                // either way.
                CDtMessageBoxResultData retdata = new CDtMessageBoxResultData();
                // Starts from the original-locale assumption; the branches below switch away only
                // when a locale string that differs from the original is present.
                RegistryLocaleType localeType = RegistryLocaleType.OriginalLocaleString;

                // The check runs before registration, so an empty caption leaves the file
                // unregistered and it will never be loaded as an original-locale fallback.
                if (string.IsNullOrEmpty(i_caption))
                {
                    throw new CDtMessageBoxHelperException("MessageBox Caption is null or Empty", "UIL", 2);
                }

                CIwProductInfo product = CIwAppEnvironment.GetProductInfo();
                // A selected language takes precedence over LocaleString. If
                // SelectedLanguageString is set but equals the original locale, the type stays
                // OriginalLocaleString and LocaleString is not consulted. LocaleString only matters
                // when no language is selected. For example, selected empty and LocaleString
                // different from the original gives LocaleString.
                if(!string.IsNullOrEmpty(product.SelectedLanguageString))
                {
                    // string.Equals is ordinal and case-sensitive, so a selected language that
                    // differs from the original only in letter case still counts as a different
                    // locale.
                    if (!product.SelectedLanguageString.Equals(product.OriginalLocaleString))
                    {
                        localeType = RegistryLocaleType.SelectedLanguageString;
                    }
                }
                else if (!string.IsNullOrEmpty(product.LocaleString) && !product.LocaleString.Equals(product.OriginalLocaleString))
                {
                    // Reached only when no language is selected. An empty LocaleString, or one
                    // equal to the original, keeps the original type.
                    localeType = RegistryLocaleType.LocaleString;
                }

                // The first registration wins. A later LoadXml for the same file with a different
                // caption keeps the first caption, and that caption is the one stamped on the
                // file's original-locale messages.
                if (!s_fileNameList.ContainsKey(i_fileName))
                {
                    // The pending entry is used up by loadOriginalLocaleString, which clears the
                    // list after a successful load. A file registered after the first fallback
                    // lookup is therefore picked up at the next lookup miss.
                    s_fileNameList.Add(i_fileName, i_caption);
                }

                // For the original locale nothing is parsed here; those messages are read only on
                // demand, when GetMessageData misses and triggers the fallback load.
                if (!localeType.Equals(RegistryLocaleType.OriginalLocaleString))
                {
                    // loadXmlFile adds only IDs not yet present, so for a duplicate ID across
                    // files the file loaded first keeps its entry.
                    retdata = loadXmlFile(CIwAppEnvironment.GetResourcePath(i_fileName, localeType), i_caption, s_messageData);
                }

                return retdata;
            }
            catch (System.Exception ex)
            {
                // Only the exception message is logged here; the full exception and stack trace
                // are not written.
                s_logger.LogWarning("LocaleString load failed. Message={0}", ex.Message);
                // A second entry records which file failed, because the warning above carries only
                // the exception text.
                s_logger.LogComment(15u, "LocaleString load failed. FileName={0}", i_fileName);
                // Callers get an empty result on failure, the same as on success, so a failed load
                // is visible only in the log.
                return new CDtMessageBoxResultData();
            }
            finally
            {
                s_logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// XMLファイルを取込、エラーコードに該当するメッセージデータが存在する場合は、
        /// そのメッセージデータを返します。
        /// メッセージデータが存在しない場合は、
        /// オリジナル00の言語のメッセージデータを返却します。
        /// それも存在しない場合は、例外を返します。
        /// </summary>
        /// <param name="i_key">エラーコード</param>
        /// <param name="i_args">フォーマット変換</param>
        /// <returns>メッセージデータ</returns>
        public CDtMessageData GetMessageData(string i_key, params object[] i_args)
        {
            // Looks the ID up in the localized list first. On a miss it triggers the
            // original-locale load and indexes that list, whose indexer throws
            // KeyNotFoundException when the ID is in neither list. The result is a new object
            // built from the cached entry, and formatting is applied to it. File errors raised
            // during the fallback load are not caught here and pass straight to the caller.
            try
            {
                // Logged through the instance's type name, so a subclass would appear under its
                // own name in the function start and end entries.
                s_logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);

                CDtMessageData msdata;
                // With the original locale active the localized list stays empty, so every lookup
                // takes this branch and reads from the fallback list.
                if (!s_messageData.ContainsKey(i_key))
                {
                    // May throw CDtMessageBoxHelperException for unreadable files. That exception
                    // is not among the catches below, so it propagates after the finally block
                    // logs the function end.
                    loadOriginalLocaleString();
                    // Throws KeyNotFoundException when the ID is absent here too; the first catch
                    // below handles that case.
                    msdata = s_originalLocalseMessageDatas[i_key];
                }
                else
                {
                    msdata = s_messageData[i_key];
                }
                
                // The callers below set the message text, arguments, caption and check-box default
                // on this new instance rather than on the entry held in the shared list.
                CDtMessageData retMsData = new CDtMessageData(msdata);

                string msg = retMsData.Message;
                // When args is null or empty, the template text is returned as stored and SetArgs
                // is not called, so brace placeholders remain literally in the message.
                if (i_args != null && i_args.Length > 0)
                {
                    // Uses the current thread culture, so numbers and dates follow the user's
                    // settings. For example, "Saved {0} of {1}" with args (3, 10) gives "Saved 3
                    // of 10". A placeholder past the argument count, such as "{2}" with two args,
                    // throws FormatException.
                    msg = string.Format(Thread.CurrentThread.CurrentCulture, msg, i_args);

                    //Logに設定引数情報を出力するの使用に変更
                    retMsData.Message = msg;
                    // Keeps the raw arguments so logMessageResult can write them, hashing any
                    // argument that does not match its ID pattern.
                    retMsData.SetArgs(i_args);
                }
                return retMsData;
            }
            catch (KeyNotFoundException ex)
            {
                // The exception is logged before the user sees the box, so the log entry exists
                // even if the application stops at the error dialog.
                s_logger.LogErrorException(ex);
                // The box has no caption and appends the requested ID to the fixed text so the
                // user can report which ID failed.
                MessageBox.Show(MESSAGE_ID_NOT_FOUND + i_key, null, MessageBoxButton.OK, MessageBoxImage.Error);
                // Code 10 marks a missing ID; the format failure below uses code 9 with the same
                // user-facing text.
                throw new CDtMessageBoxHelperException(ex.Message, ex.InnerException, "UIL", 10);
            }
            catch (FormatException ex)
            {
                // A bad template or mismatched arguments end up here, after the ID was found.
                s_logger.LogErrorException(ex);
                // Shows the same text as a missing ID, so only the exception code and the log tell
                // the two failures apart.
                MessageBox.Show(MESSAGE_ID_NOT_FOUND + i_key, null, MessageBoxButton.OK, MessageBoxImage.Error);
                // Code 9 separates a formatting failure from a missing ID, which is code 10.
                throw new CDtMessageBoxHelperException(ex.Message, ex.InnerException, "UIL", 9);
            }
            finally
            {
                // Runs on every exit, including the rethrown helper exceptions above.
                s_logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }
        /// <summary>
        /// XMLに設定されていない情報を渡してMessageBoxを出力します。
        /// </summary>
        /// <param name="i_window">オーナーウインドウの参照</param>
        /// <param name="i_messageData">上書きMessageデータ</param>
        /// <returns>MessageBoxの結果データ</returns>
        public CDtMessageBoxResultData ShowMessageBox(Window i_window, CDtMessageData i_messageData)
        {
            // Returned unchanged when the message data is null, so a null argument shows no box
            // and yields a default result.
            CDtMessageBoxResultData retdata = new CDtMessageBoxResultData();

            // WPF-owner variant. Custom data goes to the WPF custom dialog as a modal window;
            // otherwise the string fields are converted to WPF MessageBox enums and the standard
            // WPF box is shown.
            try
            {
                s_logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);
                // A null argument skips both logging of the display and the box itself, but
                // logMessageResult below still runs and writes an end entry with a null ID.
                if (i_messageData != null)
                {
                    // The display is logged before any conversion, so a message whose button or
                    // image strings fail to convert still leaves a "Show" entry.
                    logMessageBeforeShowing(i_messageData);

                    // Ordinal comparison with "Custom". Any other value is treated as the name of
                    // a standard button set.
                    if (i_messageData.ButtonType.Equals(BUTTON_TYPE_IS_CUSTOM))
                    {
                        // カスタムメッセージ用のダイアログを表示する。
                        retdata = showCustomButtonMessageBox(i_window, i_messageData, false);
                    }
                    else
                    {
                        // Accepts only names present in the WPF MessageBoxButton enum (OK,
                        // OKCancel, YesNoCancel, YesNo) or numeric strings. "AbortRetryIgnore" and
                        // "RetryCancel" fail here with code 11, although the Forms and Win32 paths
                        // accept them.
                        MessageBoxButton button = convertToMessageBoxButton(i_messageData.ButtonType);
                        // The image name must be one of Error, Information, None, Question or
                        // Warning; anything else throws code 13.
                        MessageBoxImage image = convertToMessageBoxImage(i_messageData.ImageName);
                        // Parsed as any WPF MessageBoxResult name. Unlike the Forms and Win32
                        // paths, it is not checked against the chosen button set.
                        MessageBoxResult focus = convertTomessageBoxResult(i_messageData.DefaultResultValue);

                        // The message data's caption is passed, but showWindowsMessageBox replaces
                        // it with the shared caption whenever getCaption can obtain one.
                        retdata = showWindowsMessageBox(i_window, i_messageData.Message, i_messageData.Caption, button, image, focus);
                    }
                }
                // Runs for both the custom and standard branches, and also when no box was shown.
                logMessageResult(i_messageData, retdata);
                // The result holds the mapped button plus, for custom dialogs, the check-box
                // state.
                return retdata;
            }
            catch (CDtMessageBoxHelperException exc)
            {
                // Only helper exceptions, such as conversion failures, are caught; any other
                // exception propagates without the error box.
                s_logger.LogErrorException(exc);
                // Shows the exception's display text with no caption before rethrowing, so the
                // user sees the failure even if the caller handles the exception silently.
                System.Windows.MessageBox.Show(exc.ShowExceptionMessage, null, MessageBoxButton.OK, MessageBoxImage.Error);
                // A bare throw keeps the original stack trace.
                throw;
            }
            finally
            {
                // Pairs with the start entry on every path.
                s_logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// XMLに設定されていない情報を渡してMessageBoxを出力します。
        /// </summary>
        /// <param name="i_window">オーナーウインドウの参照</param>
        /// <param name="i_messageData">上書きMessageデータ</param>
        /// <returns>MessageBoxの結果データ</returns>
        public CDtMessageBoxResultData ShowMessageBox(System.Windows.Forms.IWin32Window i_window, CDtMessageData i_messageData)
        {
            // Returned unchanged when the message data is null.
            CDtMessageBoxResultData retdata = new CDtMessageBoxResultData();

            // Windows Forms variant. Custom data goes through the handle-based custom dialog using
            // the owner's window handle; otherwise the string fields are converted to Forms enums.
            try
            {
                // Same start and end logging pattern as the WPF overload.
                s_logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);
                // A null argument shows nothing, but the result is still logged with a null ID.
                if (i_messageData != null)
                {
                    // The display is logged before conversion, so failed conversions still leave a
                    // "Show" entry.
                    logMessageBeforeShowing(i_messageData);

                    // Custom messages go to the IWin32Window overload, which reduces the owner to
                    // a handle or IntPtr.Zero.
                    if (i_messageData.ButtonType.Equals(BUTTON_TYPE_IS_CUSTOM))
                    {
                        // カスタムメッセージ用のダイアログを表示する。
                        retdata = showCustomButtonMessageBox(i_window, i_messageData);
                    }
                    else
                    {
                        // Uses the Forms enum, which also has AbortRetryIgnore and RetryCancel; a
                        // name outside it throws code 12.
                        System.Windows.Forms.MessageBoxButtons button = convertToMessageBoxButtons(i_messageData.ButtonType);
                        // Error, Information, None, Question and Warning map to Forms icons;
                        // anything else throws code 14.
                        System.Windows.Forms.MessageBoxIcon icon = convertToMessageBoxIcon(i_messageData.ImageName);
                        // The default result is validated against the button set just parsed. For
                        // example, buttons YesNo with default "Cancel" throws code 16.
                        System.Windows.Forms.MessageBoxDefaultButton focus = convertToMessageBoxDefaultButton(button, i_messageData.DefaultResultValue);

                        // A Win32Exception raised while showing with an owner is logged inside
                        // showFormsMessageBox and yields a None result instead of an exception.
                        retdata = showFormsMessageBox(i_window, i_messageData.Message, i_messageData.Caption, button, icon, focus);
                    }
                }
                // Logs the mapped result, or the custom button label for custom dialogs.
                logMessageResult(i_messageData, retdata);
                return retdata;
            }
            catch (CDtMessageBoxHelperException exc)
            {
                // Same handling as the WPF overload: log, show the exception text in a WPF error
                // box, then rethrow.
                s_logger.LogErrorException(exc);
                // A WPF MessageBox is used for the error even in this Forms path.
                System.Windows.MessageBox.Show(exc.ShowExceptionMessage, null, MessageBoxButton.OK, MessageBoxImage.Error);
                // Rethrow keeps the stack trace.
                throw;
            }
            finally
            {
                // End entry is written on every exit.
                s_logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// XMLに設定されていない情報を渡してMessageBoxを出力します。
        /// 親ウインドウなしのMessageBoxを表示します。
        /// </summary>
        /// <param name="i_messageData">上書きMessageデータ</param>
        /// <returns>MessageBoxの結果データ</returns>
        public CDtMessageBoxResultData ShowMessageBox(CDtMessageData i_messageData)
        {
            // Returned unchanged for null message data.
            CDtMessageBoxResultData retdata = new CDtMessageBoxResultData();

            // Ownerless variant. Custom data goes to the WPF custom dialog with no owner, shown
            // modally; standard data goes to the Forms MessageBox without an owner.
            try
            {
                // Same logging pattern as the other core overloads.
                s_logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);
                // Null data shows nothing; the end entry is still logged with a null ID.
                if (i_messageData != null)
                {
                    // Logged before conversion.
                    logMessageBeforeShowing(i_messageData);

                    // Unlike the Forms-owner overload, this ownerless path uses the WPF custom
                    // dialog variant.
                    if (i_messageData.ButtonType.Equals(BUTTON_TYPE_IS_CUSTOM))
                    {
                        // カスタムメッセージ用のダイアログを表示する。
                        retdata = showCustomButtonMessageBox(null, i_messageData, false);
                    }
                    else
                    {
                        // Forms button names, including AbortRetryIgnore and RetryCancel, are
                        // accepted here.
                        System.Windows.Forms.MessageBoxButtons button = convertToMessageBoxButtons(i_messageData.ButtonType);
                        // Unknown image names throw code 14.
                        System.Windows.Forms.MessageBoxIcon icon = convertToMessageBoxIcon(i_messageData.ImageName);
                        // The default result must name a button in the chosen set, or code 16 is
                        // thrown.
                        System.Windows.Forms.MessageBoxDefaultButton focus = convertToMessageBoxDefaultButton(button, i_messageData.DefaultResultValue);

                        // A null owner selects the ownerless MessageBox.Show call in
                        // showFormsMessageBox.
                        retdata = showFormsMessageBox(null, i_messageData.Message, i_messageData.Caption, button, icon, focus);
                    }
                }
                // Logged for both branches.
                logMessageResult(i_messageData, retdata);
                return retdata;
            }
            catch (CDtMessageBoxHelperException exc)
            {
                // Helper exceptions are logged, shown and rethrown.
                s_logger.LogErrorException(exc);
                // The error box has no caption.
                System.Windows.MessageBox.Show(exc.ShowExceptionMessage, null, MessageBoxButton.OK, MessageBoxImage.Error);
                // Rethrow keeps the stack trace.
                throw;
            }
            finally
            {
                // End entry on every exit.
                s_logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// XMLに設定されていない情報を渡してMessageBoxを出力します。
        /// </summary>
        /// <param name="i_ownerWindowHandle">オーナーウインドウ</param>
        /// <param name="i_messageData">メッセージデータ</param>
        /// <returns>MessageBoxの結果データ</returns>
        public CDtMessageBoxResultData ShowMessageBox(IntPtr i_ownerWindowHandle, CDtMessageData i_messageData)
        {
            // Returned unchanged for null message data.
            CDtMessageBoxResultData retdata = new CDtMessageBoxResultData();

            // Raw-handle variant. Standard data is turned into Win32 style flags and passed to
            // MessageBoxW; custom data goes to the handle-based custom dialog.
            try
            {
                // Same logging pattern.
                s_logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);
                // Null data shows nothing; the result is still logged.
                if (i_messageData != null)
                {
                    // Logged before conversion.
                    logMessageBeforeShowing(i_messageData);

                    // The handle is passed through unchanged to the custom dialog.
                    if (i_messageData.ButtonType.Equals(BUTTON_TYPE_IS_CUSTOM))
                    {
                        // カスタムメッセージ用のダイアログを表示する。
                        retdata = showCustomButtonMessageBox(i_ownerWindowHandle, i_messageData);
                    }
                    else
                    {
                        // Accepts the six button-set names; others throw code 17.
                        uint button = convertToHandleMessageBoxButton(i_messageData.ButtonType);
                        // Icon names map to style bits; unknown names throw code 18.
                        uint icon = convertToHandleMessageBoxIcon(i_messageData.ImageName);
                        // The default button depends on the button flags just computed. For
                        // example, YesNoCancel (0x3) with "Cancel" gives the third-button flag
                        // 0x200.
                        uint focus = convertToHandleMessageBoxDefaultButton(button, i_messageData.DefaultResultValue);

                        // The three values occupy separate bit ranges and are OR-ed together
                        // inside showHandleMessageBox.
                        retdata = showHandleMessageBox(i_ownerWindowHandle, i_messageData.Message, i_messageData.Caption, button, icon, focus);
                    }
                }
                // Logged for both branches.
                logMessageResult(i_messageData, retdata);
                return retdata;
            }
            catch (CDtMessageBoxHelperException exc)
            {
                // Helper exceptions are logged, shown in a WPF error box and rethrown.
                s_logger.LogErrorException(exc);
                // The error box has no caption.
                System.Windows.MessageBox.Show(exc.ShowExceptionMessage, null, MessageBoxButton.OK, MessageBoxImage.Error);
                // Rethrow keeps the stack trace.
                throw;
            }
            finally
            {
                // End entry on every exit.
                s_logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>指定したエラーID情報を取り込んで、MessageBoxを出力します。</summary>
        /// <param name="i_window">オーナーウインドウ引数</param>
        /// <param name="i_checkBoxDefault">チェックボックスの初期値を設定する</param>
        /// <param name="i_messageId">MessageDataを識別するためのID</param>
        /// <param name="args">フォーマット変換</param>
        /// <returns>MessageBoxの結果データ</returns>
        public CDtMessageBoxResultData ShowMessageBox(Window i_window, bool i_checkBoxDefault, string i_messageId, params object[] args)
        {
            // Lookup and formatting happen first. An unknown ID shows an error box and throws
            // here, before any message box is shown.
            CDtMessageData messageData = this.GetMessageData(i_messageId, args);
            // Set on the new instance returned by GetMessageData, not on the cached entry.
            messageData.CheckBoxDefault = i_checkBoxDefault;

            // Delegates to the WPF core overload, which handles logging, conversion and errors.
            return this.ShowMessageBox(i_window, messageData);
        }

        /// <summary>指定したエラーID情報を取り込んで、MessageBoxを出力します。</summary>
        /// <param name="i_window">オーナーウインドウ引数</param>
        /// <param name="i_checkBoxDefault">チェックボックスの初期値を設定する</param>
        /// <param name="i_messageId">MessageDataを識別するためのID</param>
        /// <param name="args">フォーマット変換</param>
        /// <returns>MessageBoxの結果データ</returns>
        public CDtMessageBoxResultData ShowMessageBox(System.Windows.Forms.IWin32Window i_window, bool i_checkBoxDefault, string i_messageId, params object[] args)
        {
            // Same fetch as the WPF ID overload; lookup failures throw before display.
            CDtMessageData messageData = this.GetMessageData(i_messageId, args);
            // Applied to the returned instance only.
            messageData.CheckBoxDefault = i_checkBoxDefault;

            // Delegates to the Forms core overload.
            return this.ShowMessageBox(i_window, messageData);
        }

        /// <summary>指定したエラーID情報を取り込んで、MessageBoxを出力します。</summary>
        /// <param name="i_checkBoxDefault">チェックボックスの初期値を設定する</param>
        /// <param name="i_messageId">MessageDataを識別するためのID</param>
        /// <param name="args">フォーマット変換</param>
        /// <returns>MessageBoxの結果データ</returns>
        public CDtMessageBoxResultData ShowMessageBox(bool i_checkBoxDefault, string i_messageId, params object[] args)
        {
            // Fetches and formats by ID; failures throw before display.
            CDtMessageData messageData = this.GetMessageData(i_messageId, args);
            // Applied to the returned instance only.
            messageData.CheckBoxDefault = i_checkBoxDefault;

            // Delegates to the ownerless core overload.
            return this.ShowMessageBox(messageData);
        }

        /// <summary>指定したエラーID情報を取り込んで、MessageBoxを出力します。</summary>
        /// <param name="i_ownerWindowHandle">オーナーウインドウ</param>
        /// <param name="i_checkBoxDefault">チェックボックスの初期値を設定する</param>
        /// <param name="i_messageId">MessageDataを識別するためのID</param>
        /// <param name="args">フォーマット変換</param>
        /// <returns>MessageBoxの結果データ</returns>
        public CDtMessageBoxResultData ShowMessageBox(IntPtr i_ownerWindowHandle, bool i_checkBoxDefault, string i_messageId, params object[] args)
        {
            // Fetches and formats by ID.
            CDtMessageData messageData = this.GetMessageData(i_messageId, args);
            // Applied to the returned instance only.
            messageData.CheckBoxDefault = i_checkBoxDefault;

            // Delegates to the raw-handle core overload.
            return this.ShowMessageBox(i_ownerWindowHandle, messageData);
        }

        /// <summary>指定したボタン、メッセージ、メッセージを表示するようのWindowを出力します。</summary>
        /// <param name="i_checkBoxDefault">チェックボックスの初期値</param>
        /// <param name="i_messageData">ボタン、メッセージ、xaml情報の設定、返却命令ボタン値</param>
        /// <param name="i_modelessCustomMessage">モードレス表示の有無</param>
        /// <returns>MessageBoxの結果データ</returns>
        public CDtMessageBoxResultData ShowMessageBox(bool i_checkBoxDefault, CDtMessageData i_messageData, bool i_modelessCustomMessage)
        {
            // Goes straight to the WPF custom dialog with no owner. It bypasses the logging and
            // error-box handling of the core overloads, and needs custom data with one to four
            // buttons; any other count throws code 23. Only the one-button dialog receives the
            // modeless flag.
            return showCustomButtonMessageBox(null, i_messageData, i_modelessCustomMessage);
        }

        #region captionオーバーロード
        /// <summary>Messageデータなども上書きしてMessageBoxを出力します<br /> </summary>
        /// <param name="i_messageData">captionを上書きしたいMessageData</param>
        /// <param name="i_caption">Captionデータ</param>
        /// <returns>MessageBoxの結果データ</returns>
        public CDtMessageBoxResultData ShowMessageBox(CDtMessageData i_messageData, string i_caption)
        {
            // Null data skips the assignment; the ownerless core overload then returns a default
            // result.
            if(i_messageData != null)
            {
                // Assigns to the caller's object. The display methods pass this caption through
                // getCaption, which returns the shared caption when it can obtain one, so this
                // value reaches the dialog only when that lookup throws.
                i_messageData.Caption = i_caption;
            }

            // Delegates to the ownerless core overload.
            return this.ShowMessageBox(i_messageData);
        }

        /// <summary>
        /// XMLに設定されていない情報を渡してMessageBoxを出力します。
        /// </summary>
        /// <param name="i_window">オーナーウインドウの参照</param>
        /// <param name="i_messageData">上書きMessageデータ</param>
        /// <param name="i_caption">captionテスト</param>
        /// <returns>MessageBoxの結果データ</returns>
        public CDtMessageBoxResultData ShowMessageBox(Window i_window, CDtMessageData i_messageData, string i_caption)
        {
            // Null data is passed on and yields a default result.
            if (i_messageData != null)
            {
                // Mutates the caller's object; getCaption uses this value only as its exception
                // fallback.
                i_messageData.Caption = i_caption;
            }
            
            // Delegates to the WPF core overload.
            return this.ShowMessageBox(i_window, i_messageData);
        }

        /// <summary>指定したメッセージの情報を取り込んで、MessageBoxを出力します。</summary>
        /// <param name="i_window">オーナーウインドウ引数</param>
        /// <param name="i_messageData">メッセージデータ</param>
        /// <param name="i_caption">captionデータ</param>
        /// <returns>MessageBoxの結果データ</returns>
        public CDtMessageBoxResultData ShowMessageBox(System.Windows.Forms.IWin32Window i_window, CDtMessageData i_messageData, string i_caption)
        {
            // Null data is passed on unchanged.
            if (i_messageData != null)
            {
                // Mutates the caller's object; same caption precedence as the other overloads.
                i_messageData.Caption = i_caption;
            }

            // Delegates to the Forms core overload.
            return this.ShowMessageBox(i_window, i_messageData);
        }

        /// <summary>
        /// XMLに設定されていない情報を渡してMessageBoxを出力します。
        /// </summary>
        /// <param name="i_ownerWindowHandle">オーナーウインドウ</param>
        /// <param name="i_messageData">上書きMessageデータ</param>
        /// <param name="i_caption">captionテスト</param>
        /// <returns>MessageBoxの結果データ</returns>
        public CDtMessageBoxResultData ShowMessageBox(IntPtr i_ownerWindowHandle, CDtMessageData i_messageData, string i_caption)
        {
            // Null data is passed on unchanged.
            if (i_messageData != null)
            {
                // Mutates the caller's object; same caption precedence.
                i_messageData.Caption = i_caption;
            }

            // Delegates to the raw-handle core overload.
            return this.ShowMessageBox(i_ownerWindowHandle, i_messageData);
        }

        /// <summary>指定したエラーID情報を取り込んで、MessageBoxを出力します。</summary>
        /// <param name="i_window">オーナーウインドウ引数</param>
        /// <param name="i_caption">capsionデータ</param>
        /// <param name="i_checkBoxDefault">チェックボックスの初期値を設定する</param>
        /// <param name="i_messageId">MessageDataを識別するためのID</param>
        /// <param name="args">フォーマット変換</param>
        /// <returns>MessageBoxの結果データ</returns>
        public CDtMessageBoxResultData ShowMessageBox(Window i_window, string i_caption, bool i_checkBoxDefault, string i_messageId, params object[] args)
        {
            // Fetches and formats by ID, throwing before display for an unknown ID.
            CDtMessageData messageData = this.GetMessageData(i_messageId, args);
            // Applied to the returned instance.
            messageData.CheckBoxDefault = i_checkBoxDefault;
            // The caption is set after lookup, so it replaces the one stamped during XML loading.
            messageData.Caption = i_caption;
            

            // Delegates to the WPF core overload.
            return this.ShowMessageBox(i_window, messageData);
        }

        /// <summary>指定したエラーID情報を取り込んで、MessageBoxを出力します。</summary>
        /// <param name="i_window">オーナーウインドウ引数</param>
        /// <param name="i_checkBoxDefault">チェックボックスの初期値を設定する</param>
        /// <param name="i_caption">caption</param>
        /// <param name="i_messageId">MessageDataを識別するためのID</param>
        /// <param name="args">フォーマット変換</param>
        /// <returns>MessageBoxの結果データ</returns>
        public CDtMessageBoxResultData ShowMessageBox(System.Windows.Forms.IWin32Window i_window, string i_caption, bool i_checkBoxDefault, string i_messageId, params object[] args)
        {
            // Fetches and formats by ID.
            CDtMessageData messageData = this.GetMessageData(i_messageId, args);
            // Applied to the returned instance.
            messageData.CheckBoxDefault = i_checkBoxDefault;
            // Replaces the caption stamped during XML loading.
            messageData.Caption = i_caption;

            // Delegates to the Forms core overload.
            return this.ShowMessageBox(i_window, messageData);
        }

        /// <summary>指定したエラーID情報を取り込んで、MessageBoxを出力します。</summary>
        /// <param name="i_checkBoxDefault">チェックボックスの初期値を設定する</param>
        /// <param name="i_caption">caption</param>
        /// <param name="i_messageId">MessageDataを識別するためのID</param>
        /// <param name="args">フォーマット変換</param>
        /// <returns>MessageBoxの結果データ</returns>
        public CDtMessageBoxResultData ShowMessageBox(string i_caption, bool i_checkBoxDefault, string i_messageId, params object[] args)
        {
            // Fetches and formats by ID.
            CDtMessageData messageData = this.GetMessageData(i_messageId, args);
            // Applied to the returned instance.
            messageData.CheckBoxDefault = i_checkBoxDefault;
            // Replaces the caption stamped during XML loading.
            messageData.Caption = i_caption;

            // Delegates to the ownerless core overload.
            return this.ShowMessageBox(messageData);
        }

        /// <summary>指定したエラーID情報を取り込んで、MessageBoxを出力します。</summary>
        /// <param name="i_ownerWindowHandle">オーナーウインドウ</param>
        /// <param name="i_caption">caption</param>
        /// <param name="i_checkBoxDefault">チェックボックスの初期値を設定する</param>
        /// <param name="i_messageId">MessageDataを識別するためのID</param>
        /// <param name="args">フォーマット変換</param>
        /// <returns>MessageBoxの結果データ</returns>
        public CDtMessageBoxResultData ShowMessageBox(IntPtr i_ownerWindowHandle, string i_caption, bool i_checkBoxDefault, string i_messageId, params object[] args)
        {
            // Fetches and formats by ID.
            CDtMessageData messageData = this.GetMessageData(i_messageId, args);
            // Applied to the returned instance.
            messageData.CheckBoxDefault = i_checkBoxDefault;
            // Replaces the caption stamped during XML loading.
            messageData.Caption = i_caption;

            // Delegates to the raw-handle core overload.
            return this.ShowMessageBox(i_ownerWindowHandle, messageData);
        }

        /// <summary>captionを上書きしてカスタムボタンのMessageBoxを出力します</summary>
        /// <param name="i_checkBoxDefault">チェックボックスの初期値</param>
        /// <param name="i_messageData">ボタン、メッセージ、xaml情報の設定、返却命令ボタン値</param>
        /// <param name="i_modelessCustomMessage">モードレス表示の有無</param>
        /// <param name="i_caption">Captionデータ</param>
        /// <returns>MessageBoxの結果データ</returns>
        public CDtMessageBoxResultData ShowMessageBox(bool i_checkBoxDefault, CDtMessageData i_messageData, bool i_modelessCustomMessage, string i_caption)
        {
            // Null data skips the assignment and is passed straight to the custom dialog.
            if (i_messageData != null)
            {
                // Mutates the caller's object. showCustomButtonMessageBox overwrites it again with
                // the getCaption result.
                i_messageData.Caption = i_caption;
            }

            // Same direct custom-dialog path as the modeless overload above, without the core
            // logging and error box.
            return showCustomButtonMessageBox(null, i_messageData, i_modelessCustomMessage);
        }
        #endregion captionオーバーロード

        /// <summary>XMLファイルを取込、メッセージデータを作成します。</summary>
        /// <param name="i_filePath">XMLファイルパス</param>
        /// <param name="i_caption">Caption</param>
        /// <param name="i_messageDataList">MessageDataリスト</param>
        /// <returns>読込結果データ</returns>
        static private CDtMessageBoxResultData loadXmlFile(string i_filePath, string i_caption, SortedList<string, CDtMessageData> i_messageDataList)
        {
            // Always returns a new empty result; the real output is the entries added to the list
            // passed in.
            CDtMessageBoxResultData retdata = new CDtMessageBoxResultData();
            CDtMessageData messageData;

            // XMLデータ読み込み
            XmlDocument xml = new XmlDocument();
            // Fills the document through the ref parameter. Nothing here catches its IO or XML
            // exceptions, so they reach the caller: LoadXml swallows them, and
            // loadOriginalLocaleString maps them to error codes.
            CIwFile.Load(ref xml, i_filePath);

            // ルートノード
            XmlNode rootNode = xml.DocumentElement;

            // A missing root, or a root with another name, leaves the list unchanged and raises no
            // error.
            if (rootNode != null && rootNode.Name.Equals(ROOT_NODE))
            {
                // ローカライズしたメッセージの情報を保持するメッセージノードを読み込む
                XmlNodeList nodeMsgList = rootNode.SelectNodes(MESSAGE_DATA_NODE);

                // A plain element name selects only direct MessageData children of the root.
                foreach (XmlNode node in nodeMsgList)
                {
                    // Each element is expected to have an x:Uid attribute, a first child holding
                    // the text, MessageBoxImage, and MessageButton with MessageBoxButton and
                    // MessageBoxResult children; a Custom message also needs CustomButton. A
                    // missing required part raises NullReferenceException at its dereference,
                    // which the fallback loader reports with code 6.
                    messageData = new CDtMessageData();

                    // 共通キャプションがかけている時はmessageDataのキャプションを使用する
                    messageData.Caption = i_caption;

                    // MessageIDの取り込み
                    XmlNode nodeMsgId = node.Attributes.GetNamedItem(MESSAGE_ID_ATTRIBUTE);

                    // SortListにすでにKeyがキーが登録されていない場合は登録処理を実行する。
                    // ※上位ファイルの記載が優先される
                    if (!i_messageDataList.ContainsKey(nodeMsgId.Value))
                    {
                        // The same attribute value is both the list key and the stored ID, so
                        // lookups and log entries use identical IDs.
                        messageData.MessageId = nodeMsgId.Value;

                        // Message情報の取り込み
                        messageData.Message = node.FirstChild.InnerText;

                        // Message画像名の取り込み
                        XmlNode nodeImgName = node.SelectSingleNode(MESSAGE_ICON_NODE);
                        // Stored as raw text such as "Warning"; the conversion to an icon happens
                        // only at display time, so an invalid name fails only when the message is
                        // shown.
                        messageData.ImageName = nodeImgName.InnerText;

                        // Message押されたボタンと返却値の取り込み
                        XmlNode nodeButton = node.SelectSingleNode(MESSAGE_BUTTON_NODE);

                        // ボタンタイプの取り込み
                        XmlNode nodeButtonType = nodeButton.SelectSingleNode(MESSAGE_BUTTON_TYPE_NODE);
                        // Kept as a string. "Custom" selects the custom dialogs; any other value
                        // is parsed by the toolkit-specific converter when the message is shown.
                        messageData.ButtonType = nodeButtonType.InnerText;

                        // ボタン押下時の返却値の取り込み
                        XmlNode nodeDefaultButton = nodeButton.SelectSingleNode(MESSAGE_DEFAULT_BUTTON_NODE);
                        // Holds a result name such as "Yes"; its validity against the button set
                        // is checked only at display time.
                        messageData.DefaultResultValue = nodeDefaultButton.InnerText;

                        // カスタムボタンの場合
                        if (messageData.ButtonType.Equals(BUTTON_TYPE_IS_CUSTOM))
                        {
                            // ボタンの内容の取り込み
                            XmlNodeList nodeCustomButtonList = node.SelectSingleNode(CUSTOM_BUTTON_NODE).SelectNodes(CUSTOM_BUTTON_CONTENT_NODE);
                            // Document order sets each button's index, and that index is what
                            // logMessageResult maps Custom1 through Custom4 back to.
                            foreach (XmlNode buttonNode in nodeCustomButtonList)
                            {
                                // The first ButtonContent lands at index 0 and is reported as
                                // Custom1.
                                messageData.CustomButtonText.Add(buttonNode.InnerText);
                            }

                            // The count is stored as a decimal string, for example three elements
                            // give "3". The custom display methods accept only "1" to "4", so zero
                            // or more than four buttons throw code 23 when shown.
                            messageData.CustomButtonNumber = nodeCustomButtonList.Count.ToString("D", CultureInfo.CurrentCulture);

                            // チェックボックスの内容の取り込み
                            XmlNode nodeCheckBox = node.SelectSingleNode(CHECK_BOX_CONTENT_NODE);
                            // The CheckBox element is optional; when it is absent, CheckBoxText is
                            // left as the constructor set it.
                            if (nodeCheckBox != null)
                            {
                                messageData.CheckBoxText = nodeCheckBox.InnerText;
                            }
                        }
                        // Guarded by the ContainsKey check above, so a duplicate ID within one
                        // file or across files keeps the first entry and later ones are ignored
                        // silently.
                        i_messageDataList.Add(nodeMsgId.Value, messageData);
                    }
                }
            }
            // Empty result; callers read the list instead.
            return retdata;
        }
        #region OriginalLocaleStrings読込
        /// <summary>
        /// ローカライズ設定がOriginalLocaleState以外の場合に、OriginalLocaleStatのメッセージ情報を読み込みます。
        /// </summary>
        private static void loadOriginalLocaleString()
        {
            // Serializes fallback loads so two threads cannot iterate and clear the pending file
            // list at the same time.
            lock (s_lock)
            {
                // Declared outside the try so each catch can show the last path attempted; it
                // stays empty if the failure comes before the first path is resolved.
                string path = string.Empty;
                try
                {
                    // After a successful load the list is empty, so later lookup misses cost only
                    // this check and parse nothing.
                    if (s_fileNameList.Count > 0)
                    {
                        // SortedList iterates its keys in sorted order, so files load in file-name
                        // order and the earliest name keeps any duplicate ID.
                        foreach (string key in s_fileNameList.Keys)
                        {
                            // Resolves the same file name under the original locale.
                            path = CIwAppEnvironment.GetResourcePath(key, RegistryLocaleType.OriginalLocaleString);
                            // The caption recorded at registration is applied to every message in
                            // that file.
                            loadXmlFile(path, s_fileNameList[key], s_originalLocalseMessageDatas);
                        }
                        // Cleared only after every file has loaded. If one throws, nothing is
                        // cleared, so the next miss retries all files; those already loaded add
                        // nothing new because of the ContainsKey check.
                        s_fileNameList.Clear();
                    }
                }
                catch (ArgumentException ex)
                {
                    // Each catch logs the exception, shows an error box with the failing path and
                    // no caption, then throws a helper exception whose code names the failure
                    // kind; ArgumentException uses code 1.
                    s_logger.LogErrorException(ex);
                    
                    // The path appended to the message may be empty if resolving the path itself
                    // failed.
                    MessageBox.Show(FILE_PATH_NOT_FOUND + path, null, MessageBoxButton.OK, MessageBoxImage.Error);
                    // Code 1.
                    throw new CDtMessageBoxHelperException(ex.Message, ex.InnerException, "UIL", 1);
                }
                catch (NullReferenceException ex)
                {
                    // Covers malformed message elements in loadXmlFile, where a required node is
                    // missing.
                    s_logger.LogErrorException(ex);
                    MessageBox.Show(FILE_PATH_NOT_FOUND + path, null, MessageBoxButton.OK, MessageBoxImage.Error);
                    // Code 6.
                    throw new CDtMessageBoxHelperException(ex.Message, ex.InnerException, "UIL", 6);
                }
                catch (FileNotFoundException ex)
                {
                    // File missing at the resolved path.
                    s_logger.LogErrorException(ex);
                    MessageBox.Show(FILE_PATH_NOT_FOUND + path, null, MessageBoxButton.OK, MessageBoxImage.Error);
                    // Code 5.
                    throw new CDtMessageBoxHelperException(ex.Message, ex.InnerException, "UIL", 5);
                }
                catch (DirectoryNotFoundException ex)
                {
                    // A directory on the path is missing.
                    s_logger.LogErrorException(ex);
                    MessageBox.Show(FILE_PATH_NOT_FOUND + path, null, MessageBoxButton.OK, MessageBoxImage.Error);
                    // Code 4.
                    throw new CDtMessageBoxHelperException(ex.Message, ex.InnerException, "UIL", 4);
                }
                catch (PathTooLongException ex)
                {
                    // The resolved path exceeds the system limit.
                    s_logger.LogErrorException(ex);
                    MessageBox.Show(FILE_PATH_NOT_FOUND + path, null, MessageBoxButton.OK, MessageBoxImage.Error);
                    // Code 3.
                    throw new CDtMessageBoxHelperException(ex.Message, ex.InnerException, "UIL", 3);
                }
                catch (SecurityException ex)
                {
                    // Security exceptions are handled like the file errors.
                    s_logger.LogErrorException(ex);
                    MessageBox.Show(FILE_PATH_NOT_FOUND + path, null, MessageBoxButton.OK, MessageBoxImage.Error);
                    // Code 8.
                    throw new CDtMessageBoxHelperException(ex.Message, ex.InnerException, "UIL", 8);
                }
                catch (UnauthorizedAccessException ex)
                {
                    // Access to the file is refused.
                    s_logger.LogErrorException(ex);
                    MessageBox.Show(FILE_PATH_NOT_FOUND + path, null, MessageBoxButton.OK, MessageBoxImage.Error);
                    // Code 25.
                    throw new CDtMessageBoxHelperException(ex.Message, ex.InnerException, "UIL", 25);
                }
                catch(XmlException ex)
                {
                    // The file is not well-formed XML.
                    s_logger.LogErrorException(ex);
                    MessageBox.Show(FILE_PATH_NOT_FOUND + path, null, MessageBoxButton.OK, MessageBoxImage.Error);
                    // Code 26.
                    throw new CDtMessageBoxHelperException(ex.Message, ex.InnerException, "UIL", 26);
                }
                catch (IOException ex)
                {
                    // FileNotFoundException, DirectoryNotFoundException and PathTooLongException
                    // derive from IOException, so this catch must stay after them; it handles the
                    // remaining IO errors.
                    s_logger.LogErrorException(ex);
                    MessageBox.Show(FILE_PATH_NOT_FOUND + path, null, MessageBoxButton.OK, MessageBoxImage.Error);
                    // Code 7.
                    throw new CDtMessageBoxHelperException(ex.Message, ex.InnerException, "UIL", 7);
                }
            }
        }
        #endregion

        #region テスト用canon提供のMessageのクリックされたボタンの値の取得
        /// <summary>
        /// wpf用MessageBoxを出力します
        /// </summary>
        /// <param name="i_ownerWindow">オーナーウインドウ</param>
        /// <param name="i_message">メッセージ内容</param>
        /// <param name="i_caption">{キャプション}型</param>
        /// <param name="i_messageBoxButton">messageBoxButton}型</param>
        /// <param name="i_messageBoxImage">{messageBoxImage}型</param>
        /// <param name="i_defaultResult">{messageBoxResult}型</param>
        /// <returns>{MessageBoxResult}型</returns>
        private static CDtMessageBoxResultData showWindowsMessageBox(Window i_ownerWindow, string i_message, string i_caption, MessageBoxButton i_messageBoxButton, MessageBoxImage i_messageBoxImage, MessageBoxResult i_defaultResult)
        {
            // Overwritten by either branch below.
            MessageBoxResult dialogResult = MessageBoxResult.None;
            // The shared caption takes precedence; the message's own caption is used only when the
            // shared lookup throws.
            string caption = getCaption(i_caption);

            // A null owner picks the ownerless overload instead of passing null as the owner.
            if (i_ownerWindow == null)
            {
                // No options are set, so default layout and modality apply.
                dialogResult = MessageBox.Show(i_message, caption, i_messageBoxButton, i_messageBoxImage, i_defaultResult, MessageBoxOptions.None);
            }
            else
            {
                // Passing the owner keeps the box in front of that window.
                dialogResult = MessageBox.Show(i_ownerWindow, i_message, caption, i_messageBoxButton, i_messageBoxImage, i_defaultResult, MessageBoxOptions.None);
            }

            // OK, Cancel, Yes and No map directly; any other WPF result, including None, maps to
            // DtMessageResult.None.
            return new CDtMessageBoxResultData { MessageResult = convertToMessageResult(dialogResult) };
        }

        /// <summary>
        /// Forms用MessageBoxを出力します
        /// </summary>
        /// <param name="i_ownerWindow">オーナーウインドウ</param>
        /// <param name="i_message">メッセージ内容</param>
        /// <param name="i_caption">{キャプション}型</param>
        /// <param name="i_messageBoxButton">messageBoxButton}型</param>
        /// <param name="i_messageBoxIcon">{messageBoxImage}型</param>
        /// <param name="i_defaultButton">{messageBoxResult}型</param>
        /// <returns>{MessageBoxResult}型</returns>
        private static CDtMessageBoxResultData showFormsMessageBox(System.Windows.Forms.IWin32Window i_ownerWindow, string i_message, string i_caption, System.Windows.Forms.MessageBoxButtons i_messageBoxButton, System.Windows.Forms.MessageBoxIcon i_messageBoxIcon, System.Windows.Forms.MessageBoxDefaultButton i_defaultButton)
        {
            // Stays None when the owned show throws, which maps to DtMessageResult.None.
            System.Windows.Forms.DialogResult dialogResult = System.Windows.Forms.DialogResult.None;
            // Same caption precedence as the WPF path.
            string caption = getCaption(i_caption);

            if (i_ownerWindow == null)
            {
                // The zero option value, cast to the Forms enum, sets no option flags.
                dialogResult = System.Windows.Forms.MessageBox.Show(i_message, caption, i_messageBoxButton, i_messageBoxIcon, i_defaultButton, (System.Windows.Forms.MessageBoxOptions)FORMS_MESSAGE_BOX_OWNER_OPTION);
            }
            else
            {
                // Only the owned call is guarded; the ownerless call above can still throw.
                try
                {
                    dialogResult = System.Windows.Forms.MessageBox.Show(i_ownerWindow, i_message, caption, i_messageBoxButton, i_messageBoxIcon, i_defaultButton, (System.Windows.Forms.MessageBoxOptions)FORMS_MESSAGE_BOX_OWNER_OPTION);
                }
                catch(Win32Exception exc)
                {
                    // The error is logged with its native code and not rethrown, so the caller
                    // receives a None result.
                    s_logger.LogError("Win32Exception:Message = {0}, ErrorCode = {1}, NativeErrorCode = {2}", exc.Message, exc.ErrorCode, exc.NativeErrorCode);
                }
            }

            // Forms results, including Abort, Retry and Ignore, map to the matching
            // DtMessageResult.
            return new CDtMessageBoxResultData { MessageResult = convertToMessageResult(dialogResult) };
        }

        /// <summary>
        /// Forms用MessageBoxを出力します
        /// </summary>
        /// <param name="i_ownerWindowHandle">オーナーウインドウハンドル</param>
        /// <param name="i_message">メッセージ内容</param>
        /// <param name="i_caption">{キャプション}型</param>
        /// <param name="i_messageBoxButton">messageBoxButton}型</param>
        /// <param name="i_messageBoxIcon">{messageBoxImage}型</param>
        /// <param name="i_defaultButton">{messageBoxResult}型</param>
        /// <returns>{MessageBoxResult}型</returns>
        private static CDtMessageBoxResultData showHandleMessageBox(IntPtr i_ownerWindowHandle, string i_message, string i_caption, uint i_messageBoxButton, uint i_messageBoxIcon, uint i_defaultButton)
        {
            // Assigned from the native call below.
            int dialogResult;
            // Same caption precedence.
            string caption = getCaption(i_caption);
            // The three flag groups use separate bits and are OR-ed together. For example, YesNo
            // 0x4, Question 0x20 and second-button 0x100 give 0x124.
            dialogResult = NativeMethods.MessageBoxW(i_ownerWindowHandle, i_message, caption, i_messageBoxButton | i_messageBoxIcon | i_defaultButton);

            // The integer returned by MessageBoxW is translated by the int overload of
            // convertToMessageResult.
            return new CDtMessageBoxResultData { MessageResult = convertToMessageResult(dialogResult) };
        }

        /// <summary>
        /// WPF用のカスタムMessageBoxを表示します。
        /// </summary>
        /// <param name="i_window">表示メッセージ</param>
        /// <param name="i_messageData">Messageデータ</param>
        /// <param name="i_modelessCustomMessage">モードレス表示の有無.</param>
        /// <returns>ボタンの返却値</returns>
        private static CDtMessageBoxResultData showCustomButtonMessageBox(Window i_window, CDtMessageData i_messageData, bool i_modelessCustomMessage)
        {
            // Replaced by whichever dialog is chosen; the else branch throws instead.
            CDtCustomMessageBoxResultData retCustomData = new CDtCustomMessageBoxResultData();
            // Stays null when the image name is "None", so the dialog shows no icon.
            BitmapSource image = null;

            // Resolves the caption before display because the dialogs read it from the message
            // data.
            string caption = getCaption(i_messageData.Caption);
            // Writes the resolved caption back into the caller's message data.
            i_messageData.Caption = caption;

            // Compares with "None", the WPF enum name. Other names go to the icon converter, which
            // throws code 24 for unknown names.
            if (!i_messageData.ImageName.Equals(MessageBoxImage.None.ToString()))
            {
                image = convertToCustomMessageBoxImage(i_messageData.ImageName);
            }

            // カスタムボタンの数に応じたダイアログを表示する
            if (i_messageData.CustomButtonNumber.Equals("1"))
            {
                // One button: the only dialog that receives the modeless flag.
                CDtCustomMessageBox1 customMessageDialog = new CDtCustomMessageBox1();
                // The modeless flag is passed here only.
                retCustomData = customMessageDialog.ShowCustomMessageBox(i_window, i_messageData, image, i_modelessCustomMessage);  
            }
            else if (i_messageData.CustomButtonNumber.Equals("2"))
            {
                // Two buttons, always shown without the modeless flag.
                CDtCustomMessageBox2 customMessageDialog = new CDtCustomMessageBox2();
                // Called without the modeless flag.
                retCustomData = customMessageDialog.ShowCustomMessageBox(i_window, i_messageData, image);
            }
            else if (i_messageData.CustomButtonNumber.Equals("3"))
            {
                // Three buttons.
                CDtCustomMessageBox3 customMessageDialog = new CDtCustomMessageBox3();
                // Called without the modeless flag.
                retCustomData = customMessageDialog.ShowCustomMessageBox(i_window, i_messageData, image);
            }
            else if (i_messageData.CustomButtonNumber.Equals("4"))
            {
                // Four buttons, the largest set handled.
                CDtCustomMessageBox4 customMessageDialog = new CDtCustomMessageBox4();
                // Called without the modeless flag.
                retCustomData = customMessageDialog.ShowCustomMessageBox(i_window, i_messageData, image);
            }
            else
            {
                // Any other count, such as "0" for a custom message with no ButtonContent, throws
                // code 23.
                throw new CDtMessageBoxHelperException(CUSTOM_MESSAGE_BUTTON_OUT_RANGE, "UIL", 23);
            }

            // A returned string such as "Custom2" becomes DtMessageResult.Custom2, and the
            // check-box result is passed through unchanged.
            return new CDtMessageBoxResultData(convertToCustomButtonMessageResult(retCustomData.CustomButtonResult), retCustomData.CustomCheckBoxResult);
        }

        /// <summary>
        /// Forms用のカスタムMessageBoxを表示します。
        /// </summary>
        /// <param name="i_window">オーナーウインドウ</param>
        /// <param name="i_messageData">Messageデータ</param>
        /// <returns>ボタンの返却値</returns>
        private static CDtMessageBoxResultData showCustomButtonMessageBox(System.Windows.Forms.IWin32Window i_window, CDtMessageData i_messageData)
        {
            // IntPtr.Zero stands for no owner when no window is given.
            IntPtr ownerWindowHandle = IntPtr.Zero;
            // A null window leaves the zero handle.
            if (i_window != null)
            {
                // Only the native handle is passed on, so the custom dialog needs no Forms types.
                ownerWindowHandle = i_window.Handle;
            }

            // Continues in the handle-based overload.
            return showCustomButtonMessageBox(ownerWindowHandle, i_messageData);
        }

        /// <summary>
        /// ローカライズの切替可能なMessageBoxを表示します。
        /// </summary>
        /// <param name="i_ownerWindowHandle">メッセージボックスのオーナーウインドウ</param>
        /// <param name="i_messageData">Messageデータ</param>
        /// <returns>ボタンの返却値</returns>
        private static CDtMessageBoxResultData showCustomButtonMessageBox(IntPtr i_ownerWindowHandle, CDtMessageData i_messageData)
        {
            // Replaced by the chosen dialog's result.
            CDtCustomMessageBoxResultData retCustomData = new CDtCustomMessageBoxResultData();
            // Stays null for "None".
            BitmapSource image = null;

            // Resolved because the dialogs read the caption from the message data.
            string caption = getCaption(i_messageData.Caption);
            // Writes the resolved caption back into the caller's object.
            i_messageData.Caption = caption;

            // Same "None" check as the WPF variant.
            if (!i_messageData.ImageName.Equals(MessageBoxImage.None.ToString()))
            {
                // Unknown names throw code 24.
                image = convertToCustomMessageBoxImage(i_messageData.ImageName);
            }

            // カスタムボタンの数に応じたダイアログを表示する
            if (i_messageData.CustomButtonNumber.Equals("1"))
            {
                // One button, owned by the handle.
                CDtCustomMessageBox1 customMessageDialog = new CDtCustomMessageBox1();
                // Called with the handle and no modeless flag.
                retCustomData = customMessageDialog.ShowCustomMessageBox(i_ownerWindowHandle, i_messageData, image);
            }
            else if (i_messageData.CustomButtonNumber.Equals("2"))
            {
                // Two buttons.
                CDtCustomMessageBox2 customMessageDialog = new CDtCustomMessageBox2();
                // Called with the handle.
                retCustomData = customMessageDialog.ShowCustomMessageBox(i_ownerWindowHandle, i_messageData, image);
            }
            else if (i_messageData.CustomButtonNumber.Equals("3"))
            {
                // Three buttons.
                CDtCustomMessageBox3 customMessageDialog = new CDtCustomMessageBox3();
                // Called with the handle.
                retCustomData = customMessageDialog.ShowCustomMessageBox(i_ownerWindowHandle, i_messageData, image);
            }
            else if (i_messageData.CustomButtonNumber.Equals("4"))
            {
                // Four buttons.
                CDtCustomMessageBox4 customMessageDialog = new CDtCustomMessageBox4();
                // Called with the handle.
                retCustomData = customMessageDialog.ShowCustomMessageBox(i_ownerWindowHandle, i_messageData, image);
            }
            else
            {
                // Counts outside "1" to "4" throw code 23.
                throw new CDtMessageBoxHelperException(CUSTOM_MESSAGE_BUTTON_OUT_RANGE, "UIL", 23);
            }

            // Maps the custom result string and passes through the check-box state.
            return new CDtMessageBoxResultData(convertToCustomButtonMessageResult(retCustomData.CustomButtonResult), retCustomData.CustomCheckBoxResult);
        }
        #endregion

        #region 既存のUtilityを参考にして作成したメソッド
        /// <summary>
        /// 文字列の情報をMessageBoxButtons型に変換して返却します。
        /// </summary>
        /// <param name="i_buttonType">ボタンのタイプ</param>
        /// <returns>MessageBoxButton型</returns>
        private static MessageBoxButton convertToMessageBoxButton(string i_buttonType)
        {
            // Any parse failure, including null, empty or an unknown name, becomes code 11.
            try
            {
                // Enum.Parse is case-sensitive and also accepts numeric strings.
                return (MessageBoxButton)Enum.Parse(typeof(MessageBoxButton), i_buttonType);
            }
            catch
            {
                // The original parse exception is not kept in the helper exception.
                throw new CDtMessageBoxHelperException(WPF_MESSAGE_BUTTON_CONVERT_FAILD, "UIL", 11);
            }
        }

        /// <summary>
        /// 文字列の情報をMessageBoxButtons型に変換して返却します。
        /// </summary>
        /// <param name="i_buttonType">ボタンのタイプ</param>
        /// <returns>MessageBoxButtons型</returns>
        private static System.Windows.Forms.MessageBoxButtons convertToMessageBoxButtons(string i_buttonType)
        {
            // Parse failures become code 12.
            try
            {
                // The Forms enum names include AbortRetryIgnore and RetryCancel.
                return (System.Windows.Forms.MessageBoxButtons)Enum.Parse(typeof(System.Windows.Forms.MessageBoxButtons), i_buttonType);
            }
            catch
            {
                // The inner exception is dropped.
                throw new CDtMessageBoxHelperException(FORMS_MESSAGE_BUTTONS_CONVERT_FAILD, "UIL", 12);
            }
        }

        /// <summary>
        /// 文字列の情報をMessageBoxButtons型に変換して返却します。
        /// </summary>
        /// <param name="i_buttonType">ボタンのタイプ</param>
        /// <returns>MessageBoxButtons型</returns>
        private static uint convertToHandleMessageBoxButton(string i_buttonType)
        {
            // Maps button-set names to Win32 style values by hand.
            uint retButton;

            // The WPF enum's names supply four of the strings, so the accepted text matches the
            // WPF path.
            if (i_buttonType.Equals(MessageBoxButton.OK.ToString()))
            {
                retButton = MESSAGE_BOX_BUTTON_OK;
            }
            else if (i_buttonType.Equals(MessageBoxButton.OKCancel.ToString()))
            {
                retButton = MESSAGE_BOX_BUTTON_OK_CANCEL;
            }
            else if (i_buttonType.Equals("AbortRetryIgnore"))
            {
                // A literal is used because the WPF enum has no AbortRetryIgnore member.
                retButton = MESSAGE_BOX_BUTTON_ABORT_RETRY_IGNORE;
            }
            else if (i_buttonType.Equals(MessageBoxButton.YesNoCancel.ToString()))
            {
                retButton = MESSAGE_BOX_BUTTON_YES_NO_CANCEL;
            }
            else if (i_buttonType.Equals(MessageBoxButton.YesNo.ToString()))
            {
                retButton = MESSAGE_BOX_BUTTON_YES_NO;
            }
            else if (i_buttonType.Equals("RetryCancel"))
            {
                // Literal for the same reason: WPF has no RetryCancel member.
                retButton = MESSAGE_BOX_BUTTON_RETRY_CANCEL;
            }
            else
            {
                // Unknown names throw code 17; a null name throws NullReferenceException at the
                // first Equals instead.
                throw new CDtMessageBoxHelperException(INTPTR_MESSGE_BUTTON_CONVERT_FAILD, "UIL", 17);
            }

            // A value from 0x0 to 0x5, confined to the low bits so it can be OR-ed with the icon
            // and default flags.
            return retButton;
        }

        /// <summary>WPFのMessageBoxのImageの出力イメージ名を返す</summary>
        /// <param name="i_messageImageName">MessageImage名</param>
        /// <returns>MessageBoxImage</returns>
        private static MessageBoxImage convertToMessageBoxImage(string i_messageImageName)
        {
            // Starts at None; every listed name overwrites it and others throw.
            MessageBoxImage retImage = MessageBoxImage.None;
            // Literal-first Equals, so a null name falls through to the throw rather than raising
            // NullReferenceException.
            if ("Error".Equals(i_messageImageName))
            {
                // Hand has the same enum value as Error in the WPF enum, so this is the error
                // icon.
                retImage = MessageBoxImage.Hand;
            }
            else if ("Information".Equals(i_messageImageName))
            {
                // Asterisk has the same value as Information.
                retImage = MessageBoxImage.Asterisk;
            }
            else if ("None".Equals(i_messageImageName))
            {
                retImage = MessageBoxImage.None;
            }
            else if ("Question".Equals(i_messageImageName))
            {
                retImage = MessageBoxImage.Question;
            }
            else if ("Warning".Equals(i_messageImageName))
            {
                // Exclamation has the same value as Warning.
                retImage = MessageBoxImage.Exclamation;
            }
            else
            {
                // Unknown names throw code 13.
                throw new CDtMessageBoxHelperException(WPF_MESSAGE_IMAGE_CONVERT_FAILD, "UIL", 13);
            }

            return retImage;
        }

        /// <summary>Formsの出力イメージ名を返す</summary>
        /// <param name="i_messageBoxImageName">MessageImage名</param>
        /// <returns>{MessageBoxIcon}型</returns>
        private static System.Windows.Forms.MessageBoxIcon convertToMessageBoxIcon(string i_messageBoxImageName)
        {
            // Same mapping for the Forms icon enum.
            System.Windows.Forms.MessageBoxIcon retImage = System.Windows.Forms.MessageBoxIcon.None;
            // A null name reaches the throw.
            if ("Error".Equals(i_messageBoxImageName))
            {
                // Hand equals Error in the Forms enum.
                retImage = System.Windows.Forms.MessageBoxIcon.Hand;
            }
            else if ("Information".Equals(i_messageBoxImageName))
            {
                // Asterisk equals Information.
                retImage = System.Windows.Forms.MessageBoxIcon.Asterisk;
            }
            else if ("None".Equals(i_messageBoxImageName))
            {
                retImage = System.Windows.Forms.MessageBoxIcon.None;
            }
            else if ("Question".Equals(i_messageBoxImageName))
            {
                retImage = System.Windows.Forms.MessageBoxIcon.Question;
            }
            else if ("Warning".Equals(i_messageBoxImageName))
            {
                // Exclamation equals Warning.
                retImage = System.Windows.Forms.MessageBoxIcon.Exclamation;
            }
            else
            {
                // Unknown names throw code 14.
                throw new CDtMessageBoxHelperException(FORMS_MESSAGE_ICON_CONVERT_FAILD, "UIL", 14);
            }

            return retImage;
        }

        /// <summary>Formsの出力イメージ名を返す</summary>
        /// <param name="i_messageBoxImageName">MessageImage名</param>
        /// <returns>{MessageBoxIcon}型</returns>
        private static uint convertToHandleMessageBoxIcon(string i_messageBoxImageName)
        {
            // Starts at the zero icon value.
            uint retImage = MESSAGE_BOX_ICON_NONE;
            // A null name reaches the throw.
            if ("Error".Equals(i_messageBoxImageName))
            {
                // 0x10, in the icon bit range, separate from the button bits.
                retImage = MESSAGE_BOX_ICON_ERROR;
            }
            else if ("Information".Equals(i_messageBoxImageName))
            {
                // 0x40.
                retImage = MESSAGE_BOX_ICON_INFORMATION;
            }
            else if ("None".Equals(i_messageBoxImageName))
            {
                // Zero adds no bits when OR-ed.
                retImage = MESSAGE_BOX_ICON_NONE;
            }
            else if ("Question".Equals(i_messageBoxImageName))
            {
                // 0x20.
                retImage = MESSAGE_BOX_ICON_QUESTION;
            }
            else if ("Warning".Equals(i_messageBoxImageName))
            {
                // 0x30.
                retImage = MESSAGE_BOX_ICON_WARNING;
            }
            else
            {
                // Unknown names throw code 18.
                throw new CDtMessageBoxHelperException(INTPTR_MESSAGE_IMAGE_CONVERT_FAILD, "UIL", 18);
            }

            // A value from 0x00 to 0x40.
            return retImage;
        }

        /// <summary>
        /// String型のデータからカスタムメッセージボックスに表示するイメージ部分を作成します。
        /// </summary>
        /// <param name="i_imageName">メッセージボックスに表示するイメージ名</param>
        /// <returns>BitmapSource型</returns>
        private static BitmapSource convertToCustomMessageBoxImage(string i_imageName)
        {
            // Stays zero only until a listed name sets it; otherwise the method throws.
            IntPtr imageHandle = IntPtr.Zero;
            // "None" is not listed; callers skip this method for "None", so "None" reaching it
            // would throw code 24.
            if ("Error".Equals(i_imageName))
            {
                // Takes the handle of the shared system icon.
                imageHandle = System.Drawing.SystemIcons.Error.Handle;
            }
            else if ("Information".Equals(i_imageName))
            {
                imageHandle = System.Drawing.SystemIcons.Information.Handle;
            }
            else if ("Question".Equals(i_imageName))
            {
                imageHandle = System.Drawing.SystemIcons.Question.Handle;
            }
            else if ("Warning".Equals(i_imageName))
            {
                imageHandle = System.Drawing.SystemIcons.Warning.Handle;
            }
            else
            {
                // Unknown names throw code 24.
                throw new CDtMessageBoxHelperException(CUSTOM_MESSAGE_IMAGE_CONVERT_FAILD, "UIL", 24);
            }

            // An empty rectangle converts the whole icon, and null size options keep its native
            // size.
            return Imaging.CreateBitmapSourceFromHIcon(imageHandle, System.Windows.Int32Rect.Empty, null);
        }

        /// <summary>マウスのクリック箇所を返却する</summary>
        /// <param name="i_resultString">返却文字列</param>
        /// <returns>クリックされたボタンの値：MessageBoxResult</returns>
        private static MessageBoxResult convertTomessageBoxResult(string i_resultString)
        {
            // Overwritten on success; the catch throws instead.
            MessageBoxResult defaultResult = MessageBoxResult.None;
            try
            {
                // Case-sensitive, and numeric strings are also accepted.
                defaultResult = (MessageBoxResult)Enum.Parse(typeof(MessageBoxResult), i_resultString);
            }
            catch
            {
                // Any failure becomes code 15.
                throw new CDtMessageBoxHelperException(WPF_MESSAGE_DEFAULT_FOCUS_CONVERT_FAILD, "UIL", 15);
            }

            // Used as the WPF box's default result.
            return defaultResult;
        }

        /// <summary>マウスのクリック箇所を返却する</summary>
        /// <param name="i_messageBoxButtons">ボタンタイプ</param>
        /// <param name="i_resultString">返却文字列</param>
        /// <returns>クリックされたボタンの値：{MessageBoxDefaultButton}型</returns>
        private static System.Windows.Forms.MessageBoxDefaultButton convertToMessageBoxDefaultButton(System.Windows.Forms.MessageBoxButtons i_messageBoxButtons, string i_resultString)
        {
            // The result name gives the button's position within the set. For example, YesNoCancel
            // with "No" gives Button2.
            System.Windows.Forms.MessageBoxDefaultButton defaultButton;

            // OKである
            if (System.Windows.Forms.MessageBoxButtons.OK.Equals(i_messageBoxButtons))
            {
                // OK has one button, so only "OK" is accepted.
                if (System.Windows.Forms.DialogResult.OK.ToString().Equals(i_resultString))
                {
                    defaultButton = System.Windows.Forms.MessageBoxDefaultButton.Button1;
                }
                else
                {
                    // Any other name with OK throws code 16.
                    throw new CDtMessageBoxHelperException(FORMS_MESSAGE_DEFAULT_FOCUS_CONVERT_FAILD, "UIL", 16);
                }
            }
            // OKCanceの時
            else if (System.Windows.Forms.MessageBoxButtons.OKCancel.Equals(i_messageBoxButtons))
            {
                // "OK" is the first button.
                if (System.Windows.Forms.DialogResult.OK.ToString().Equals(i_resultString))
                {
                    defaultButton = System.Windows.Forms.MessageBoxDefaultButton.Button1;
                }
                else if (System.Windows.Forms.DialogResult.Cancel.ToString().Equals(i_resultString))
                {
                    // "Cancel" is the second button.
                    defaultButton = System.Windows.Forms.MessageBoxDefaultButton.Button2;
                }
                else
                {
                    throw new CDtMessageBoxHelperException(FORMS_MESSAGE_DEFAULT_FOCUS_CONVERT_FAILD, "UIL", 16);
                }                
            }
            // YesNo
            else if (System.Windows.Forms.MessageBoxButtons.YesNo.Equals(i_messageBoxButtons))
            {
                // "Yes" is the first button.
                if (System.Windows.Forms.DialogResult.Yes.ToString().Equals(i_resultString))
                {
                    defaultButton = System.Windows.Forms.MessageBoxDefaultButton.Button1;
                }
                else if (System.Windows.Forms.DialogResult.No.ToString().Equals(i_resultString))
                {
                    // "No" is the second button.
                    defaultButton = System.Windows.Forms.MessageBoxDefaultButton.Button2;
                }
                else
                {
                    throw new CDtMessageBoxHelperException(FORMS_MESSAGE_DEFAULT_FOCUS_CONVERT_FAILD, "UIL", 16);
                }
            }
            // YesNoCancel
            else if (System.Windows.Forms.MessageBoxButtons.YesNoCancel.Equals(i_messageBoxButtons))
            {
                if (System.Windows.Forms.DialogResult.Yes.ToString().Equals(i_resultString))
                {
                    // Yes, No, Cancel are the first, second and third buttons.
                    defaultButton = System.Windows.Forms.MessageBoxDefaultButton.Button1;
                }
                else if (System.Windows.Forms.DialogResult.No.ToString().Equals(i_resultString))
                {
                    defaultButton = System.Windows.Forms.MessageBoxDefaultButton.Button2;
                }
                else if (System.Windows.Forms.DialogResult.Cancel.ToString().Equals(i_resultString))
                {
                    // "Cancel" is the third button.
                    defaultButton = System.Windows.Forms.MessageBoxDefaultButton.Button3;
                }
                else
                {
                    throw new CDtMessageBoxHelperException(FORMS_MESSAGE_DEFAULT_FOCUS_CONVERT_FAILD, "UIL", 16);
                }
            }
            // AbortRetryIgnore
            else if (System.Windows.Forms.MessageBoxButtons.AbortRetryIgnore.Equals(i_messageBoxButtons))
            {
                if (System.Windows.Forms.DialogResult.Abort.ToString().Equals(i_resultString))
                {
                    // Abort, Retry, Ignore are the first, second and third buttons.
                    defaultButton = System.Windows.Forms.MessageBoxDefaultButton.Button1;
                }
                else if (System.Windows.Forms.DialogResult.Retry.ToString().Equals(i_resultString))
                {
                    defaultButton = System.Windows.Forms.MessageBoxDefaultButton.Button2;
                }
                else if (System.Windows.Forms.DialogResult.Ignore.ToString().Equals(i_resultString))
                {
                    defaultButton = System.Windows.Forms.MessageBoxDefaultButton.Button3;
                }
                else
                {
                    throw new CDtMessageBoxHelperException(FORMS_MESSAGE_DEFAULT_FOCUS_CONVERT_FAILD, "UIL", 16);
                }
            }
            // RetryCancel
            else if (System.Windows.Forms.MessageBoxButtons.RetryCancel.Equals(i_messageBoxButtons))
            {
                if (System.Windows.Forms.DialogResult.Retry.ToString().Equals(i_resultString))
                {
                    // "Retry" is the first button.
                    defaultButton = System.Windows.Forms.MessageBoxDefaultButton.Button1;
                }
                else if (System.Windows.Forms.DialogResult.Cancel.ToString().Equals(i_resultString))
                {
                    // "Cancel" is the second button.
                    defaultButton = System.Windows.Forms.MessageBoxDefaultButton.Button2;
                }
                else
                {
                    throw new CDtMessageBoxHelperException(FORMS_MESSAGE_DEFAULT_FOCUS_CONVERT_FAILD, "UIL", 16);
                }
            }
            else
            {
                // Button sets not handled above throw code 16.
                throw new CDtMessageBoxHelperException(FORMS_MESSAGE_DEFAULT_FOCUS_CONVERT_FAILD, "UIL", 16);
            }

            // Passed as the Forms default button.
            return defaultButton;
        }

        /// <summary>マウスのクリック箇所を返却する</summary>
        /// <param name="i_messageBoxButtons">ボタンタイプ</param>
        /// <param name="i_resultString">返却文字列</param>
        /// <returns>クリックされたボタンの値：{uint}型</returns>
        private static uint convertToHandleMessageBoxDefaultButton(uint i_messageBoxButtons, string i_resultString)
        {
            // Same position logic on Win32 values; the result is OR-ed with the button and icon
            // flags.
            uint defaultButton;

            // OKである
            if (MESSAGE_BOX_BUTTON_OK == i_messageBoxButtons)
            {
                // WPF result names are used for OK, Cancel, Yes and No; they match the Forms
                // names.
                if (MessageBoxResult.OK.ToString().Equals(i_resultString))
                {
                    defaultButton = MESSAGE_BOX_DEFAULT_BUTTON1;
                }
                else
                {
                    // Mismatched names throw code 22.
                    throw new CDtMessageBoxHelperException(INTPTR__MESSAGE_DEFAULT_FOCUS_CONVERT_FAILD, "UIL", 22);
                }
            }
            // OKCanceの時
            else if (MESSAGE_BOX_BUTTON_OK_CANCEL == i_messageBoxButtons)
            {
                if (MessageBoxResult.OK.ToString().Equals(i_resultString))
                {
                    defaultButton = MESSAGE_BOX_DEFAULT_BUTTON1;
                }
                else if (MessageBoxResult.Cancel.ToString().Equals(i_resultString))
                {
                    // For example, OKCancel 0x1 with "Cancel" gives 0x100.
                    defaultButton = MESSAGE_BOX_DEFAULT_BUTTON2;
                }
                else
                {
                    throw new CDtMessageBoxHelperException(INTPTR__MESSAGE_DEFAULT_FOCUS_CONVERT_FAILD, "UIL", 22);
                }
            }
            // YesNo
            else if (MESSAGE_BOX_BUTTON_YES_NO == i_messageBoxButtons)
            {
                if (MessageBoxResult.Yes.ToString().Equals(i_resultString))
                {
                    defaultButton = MESSAGE_BOX_DEFAULT_BUTTON1;
                }
                else if (MessageBoxResult.No.ToString().Equals(i_resultString))
                {
                    defaultButton = MESSAGE_BOX_DEFAULT_BUTTON2;
                }
                else
                {
                    throw new CDtMessageBoxHelperException(INTPTR__MESSAGE_DEFAULT_FOCUS_CONVERT_FAILD, "UIL", 22);
                }
            }
            // YesNoCancel
            else if (MESSAGE_BOX_BUTTON_YES_NO_CANCEL == i_messageBoxButtons)
            {
                if (MessageBoxResult.Yes.ToString().Equals(i_resultString))
                {
                    defaultButton = MESSAGE_BOX_DEFAULT_BUTTON1;
                }
                else if (MessageBoxResult.No.ToString().Equals(i_resultString))
                {
                    defaultButton = MESSAGE_BOX_DEFAULT_BUTTON2;
                }
                else if (MessageBoxResult.Cancel.ToString().Equals(i_resultString))
                {
                    // "Cancel" is the third button, 0x200.
                    defaultButton = MESSAGE_BOX_DEFAULT_BUTTON3;
                }
                else
                {
                    throw new CDtMessageBoxHelperException(INTPTR__MESSAGE_DEFAULT_FOCUS_CONVERT_FAILD, "UIL", 22);
                }
            }
            // AbortRetryIgnore
            else if (MESSAGE_BOX_BUTTON_ABORT_RETRY_IGNORE == i_messageBoxButtons)
            {
                // Forms DialogResult names are used here because the WPF result enum has no Abort,
                // Retry or Ignore.
                if (System.Windows.Forms.DialogResult.Abort.ToString().Equals(i_resultString))
                {
                    defaultButton = MESSAGE_BOX_DEFAULT_BUTTON1;
                }
                else if (System.Windows.Forms.DialogResult.Retry.ToString().Equals(i_resultString))
                {
                    defaultButton = MESSAGE_BOX_DEFAULT_BUTTON2;
                }
                else if (System.Windows.Forms.DialogResult.Ignore.ToString().Equals(i_resultString))
                {
                    // "Ignore" is the third button.
                    defaultButton = MESSAGE_BOX_DEFAULT_BUTTON3;
                }
                else
                {
                    throw new CDtMessageBoxHelperException(INTPTR__MESSAGE_DEFAULT_FOCUS_CONVERT_FAILD, "UIL", 22);
                }
            }
            // RetryCancel
            else if (MESSAGE_BOX_BUTTON_RETRY_CANCEL == i_messageBoxButtons)
            {
                // "Retry" is the first button, 0x0.
                if (System.Windows.Forms.DialogResult.Retry.ToString().Equals(i_resultString))
                {
                    defaultButton = MESSAGE_BOX_DEFAULT_BUTTON1;
                }
                else if (System.Windows.Forms.DialogResult.Cancel.ToString().Equals(i_resultString))
                {
                    // "Cancel" is the second button, 0x100.
                    defaultButton = MESSAGE_BOX_DEFAULT_BUTTON2;
                }
                else
                {
                    throw new CDtMessageBoxHelperException(INTPTR__MESSAGE_DEFAULT_FOCUS_CONVERT_FAILD, "UIL", 22);
                }
            }
            else
            {
                // Any other button value throws code 22.
                throw new CDtMessageBoxHelperException(INTPTR__MESSAGE_DEFAULT_FOCUS_CONVERT_FAILD, "UIL", 22);
            }

            // 0x0, 0x100 or 0x200.
            return defaultButton;
        }

        /// <summary>クリックされたボタンの値を返却する</summary>
        /// <param name="i_result">クリックされたボタンの値</param>
        /// <returns>クリックされたボタンの値型：DtMessageResult</returns>
        private static DtMessageResult convertToMessageResult(System.Windows.MessageBoxResult i_result)
        {
            // The WPF box can return only OK, Cancel, Yes, No or None, so four cases cover it.
            DtMessageResult messageResult = DtMessageResult.None;
            if (MessageBoxResult.OK.Equals(i_result))
            {
                messageResult = DtMessageResult.OK;
            }
            else if (MessageBoxResult.Cancel.Equals(i_result))
            {
                messageResult = DtMessageResult.Cancel;
            }
            else if (MessageBoxResult.Yes.Equals(i_result))
            {
                messageResult = DtMessageResult.Yes;
            }
            else if (MessageBoxResult.No.Equals(i_result))
            {
                messageResult = DtMessageResult.No;
            }
            else
            {
                // None and any unexpected value map to None.
                messageResult = DtMessageResult.None;
            }

            return messageResult;
        }

        /// <summary>クリックされたボタンの値を返却する</summary>
        /// <param name="i_result">クリックされたボタンの値</param>
        /// <returns>クリックされたボタンの値型：DtMessageResult</returns>
        private static DtMessageResult convertToMessageResult(System.Windows.Forms.DialogResult i_result)
        {
            // The Forms box can also return Abort, Retry and Ignore, so this mapping has seven
            // cases.
            DtMessageResult messageResult = DtMessageResult.None;
            if (System.Windows.Forms.DialogResult.OK.Equals(i_result))
            {
                messageResult = DtMessageResult.OK;
            }
            else if (System.Windows.Forms.DialogResult.Cancel.Equals(i_result))
            {
                messageResult = DtMessageResult.Cancel;
            }
            else if (System.Windows.Forms.DialogResult.Yes.Equals(i_result))
            {
                messageResult = DtMessageResult.Yes;
            }
            else if (System.Windows.Forms.DialogResult.No.Equals(i_result))
            {
                messageResult = DtMessageResult.No;
            }
            else if (System.Windows.Forms.DialogResult.Abort.Equals(i_result))
            {
                messageResult = DtMessageResult.Abort;
            }
            else if (System.Windows.Forms.DialogResult.Retry.Equals(i_result))
            {
                messageResult = DtMessageResult.Retry;
            }
            else if (System.Windows.Forms.DialogResult.Ignore.Equals(i_result))
            {
                messageResult = DtMessageResult.Ignore;
            }
            else
            {
                // None and any other DialogResult map to None.
                messageResult = DtMessageResult.None;
            }

            return messageResult;
        }

        /// <summary>クリックされた結果値が戻り値にinteで入ってきているので、MessageResult値に変換して返却する</summary>
        /// <param name="i_result">i_result</param>
        /// <returns>MessageResult型</returns>
        private static DtMessageResult convertToMessageResult(int i_result)
        {
            // Maps MessageBoxW's return codes by number.
            DtMessageResult messageResult = DtMessageResult.None;
            // 1 is OK.
            if(1.Equals(i_result))
            {
                messageResult = DtMessageResult.OK;
            }
            else if(2.Equals(i_result))
            {
                // 2 is Cancel.
                messageResult = DtMessageResult.Cancel;
            }
            else if (3.Equals(i_result))
            {
                // 3 is Abort.
                messageResult = DtMessageResult.Abort;
            }
            else if (4.Equals(i_result))
            {
                // 4 is Retry.
                messageResult = DtMessageResult.Retry;
            }
            else if (5.Equals(i_result))
            {
                // 5 is Ignore.
                messageResult = DtMessageResult.Ignore;
            }
            else if (6.Equals(i_result))
            {
                // 6 is Yes.
                messageResult = DtMessageResult.Yes;
            }
            else if (7.Equals(i_result))
            {
                // 7 is No.
                messageResult = DtMessageResult.No;
            }
            else
            {
                // Zero, returned when the call fails, and any other code map to None.
                messageResult = DtMessageResult.None;
            }
            return messageResult;
        }

        /// <summary>ローカライズ可能なMessageBoxから表示する命を受けて返却値を変換する</summary>
        /// <param name="i_result">ボタンの返却値</param>
        /// <returns>クリックされたボタンの値型：DtMessageResult</returns>
        private static DtMessageResult convertToCustomButtonMessageResult(string i_result)
        {
            // Translates the custom dialogs' result strings.
            DtMessageResult messageResult = DtMessageResult.None;

            // Exact, case-sensitive match on "Custom1" to "Custom4".
            if ("Custom1".Equals(i_result))
            {
                messageResult = DtMessageResult.Custom1;
            }
            else if ("Custom2".Equals(i_result))
            {
                messageResult = DtMessageResult.Custom2;
            }
            else if ("Custom3".Equals(i_result))
            {
                messageResult = DtMessageResult.Custom3;
            }
            else if ("Custom4".Equals(i_result))
            {
                messageResult = DtMessageResult.Custom4;
            }
            else
            {
                // Any other string, including null, maps to None.
                messageResult = DtMessageResult.None;
            }

            return messageResult;
        }
        #endregion

        #region log
        /// <summary>
        /// MessageBoxを表示する前にログを出力します。
        /// </summary>
        /// <param name="i_messageData">メッセージデータ</param>
        private static void logMessageBeforeShowing(CDtMessageData i_messageData)
        {
            // Writes a "Show" entry with the message ID before the box appears.
            try
            {
                s_logger.LogFunctionStart(CIwLogger.GetMethodName(), null);

                if (i_messageData != null)
                {
                    // The empty third argument means no argument details are logged at display
                    // time; logMessageResult writes them afterwards.
                    s_logger.LogMessage(i_messageData.MessageId, "Show", string.Empty);
                }
            }
            finally
            {
                // The end entry reads the message ID for its text.
                s_logger.LogFunctionEnd(CIwLogger.GetMethodName(), "MessageID:{0}", i_messageData.MessageId);
            }
        }

        /// <summary>
        /// MessageBoxを閉じたときの値をログに出力します。
        /// </summary>
        /// <param name="i_messageData">メッセージデータ</param>
        /// <param name="i_resultData">返却値データ</param>
        private static void logMessageResult(CDtMessageData i_messageData, CDtMessageBoxResultData i_resultData)
        {
            // Stays null for a custom message whose result is None, so the log shows no button.
            string messageResult = null;
            s_logger.LogFunctionStart(CIwLogger.GetMethodName(), null);
            // Both the message and the result are needed to log anything beyond the start and end
            // entries.
            if (i_messageData != null && i_resultData != null)
            {
                // カスタムボタンの場合はMessageResultをCUSTOMで処理をしているため、該当するボタンの名称を取得
                if (i_messageData.ButtonType.Equals(BUTTON_TYPE_IS_CUSTOM))
                {
                    // Logs the button's label rather than Custom1, by indexing the texts loaded in
                    // document order.
                    if (i_resultData.MessageResult.Equals(DtMessageResult.Custom1))
                    {
                        // Custom1 is index 0.
                        messageResult = i_messageData.CustomButtonText[0];
                    }
                    else if (i_resultData.MessageResult.Equals(DtMessageResult.Custom2))
                    {
                        messageResult = i_messageData.CustomButtonText[1];
                    }
                    else if (i_resultData.MessageResult.Equals(DtMessageResult.Custom3))
                    {
                        messageResult = i_messageData.CustomButtonText[2];
                    }
                    else if (i_resultData.MessageResult.Equals(DtMessageResult.Custom4))
                    {
                        // Custom4 is index 3.
                        messageResult = i_messageData.CustomButtonText[3];
                    }
                }
                else
                {
                    // For standard boxes the enum name, such as "Yes", is logged.
                    messageResult = i_resultData.MessageResult.ToString();
                }
                
                // 引数情報がID形式でない場合はログ出力用にハッシュコード変換する
                string args = "";
                if (i_messageData.Args != null)
                {
                    // Accepts uppercase letters followed by digits, optionally followed by an
                    // underscore and more digits, such as "ERR12" or "ERR12_3"; other values are
                    // hashed.
                    Regex reg = new Regex(@"^[A-Z]+([0-9]+$|[0-9]+_[0-9]+$)");
                    StringBuilder builder = new StringBuilder();
                    // Placeholders are numbered from 1 in the log text.
                    int i = 1;
                    foreach (object argObj in i_messageData.Args)
                    {
                        string argStr = argObj.ToString();
                        if (!reg.Match(argStr).Success)
                        {
                            // The hash code is logged instead of the raw text of any argument that
                            // does not match the pattern.
                            argStr = argStr.GetHashCode().ToString(CultureInfo.InvariantCulture);
                        }
                        // For example, args ("ERR12", "report") produce "{1}=ERR12 : {2}=<hash> :
                        // ".
                        builder.Append("{").Append(i).Append("}=").Append(argStr).Append(" : ");
                        i++;
                    }
                    args = builder.ToString();
                }
                // One entry records the ID, the chosen button and the arguments.
                s_logger.LogMessage(i_messageData.MessageId, messageResult, args);
            }
            // When the message data is null, a null ID is written.
            s_logger.LogFunctionEnd(CIwLogger.GetMethodName(), "MessageID:{0} ButtonResult:{1}", i_messageData != null ? i_messageData.MessageId : null, messageResult);
        }
        #endregion

        /// <summary>
        /// メッセージボックスのキャプションを取得する。
        /// </summary>
        /// <param name="i_caption">メッセージボックスのキャプションを直接指定する場合の値</param>
        /// <returns>メッセージボックスのキャプションの値</returns>
        private static string getCaption(string i_caption)
        {
            // Resolves the shared caption once and caches it; later calls return the cache without
            // touching resources.
            try
            {
                // The cache is filled only by a non-empty string. If the lookup returns null or a
                // non-string, the cache stays null, the lookup repeats on the next call, and null
                // is returned rather than the argument.
                if (string.IsNullOrEmpty(s_commonCaption))
                {
                    // Merges the common glossary dictionary into the application resources so the
                    // lookup below can find its keys; this runs again on each retry.
                    CDtGlossaryHelper.AddGlossaryResource(Application.Current.Resources.MergedDictionaries, "gl_elrovo_common.xaml");

                    // The edition decides which glossary key supplies the caption.
                    if (CIwAppEnvironment.GetEdition().Equals(EditionType.Lite))
                    {
                        s_commonCaption = Application.Current.TryFindResource("GL_COM_COMPANY_AND_APPNAME_LITE") as string;
                    }
                    else
                    {
                        s_commonCaption = Application.Current.TryFindResource("GL_COM_COMPANY_AND_APPNAME") as string;
                    }
                }

                // Returns the cached caption in preference to the argument.
                return s_commonCaption;
            }
            catch (System.Exception)
            {
                // Reached when any step throws, for example when no WPF Application is running;
                // nothing is cached, so the next call tries again.
                s_logger.LogComment(15u, "Use the messageData of the caption");
                // The caller's caption is the fallback only on the exception path.
                return i_caption;
            }
        }
    }
}
