/*
 * Edits an existing send button as a background worker. The DoWork handler first runs
 * updateSendButtonEventHandler through the view model's agent. That method loads the button's
 * current settings from the icon's XML element into SendRegisterInformation, marks them as an edit
 * and shows the wizard. If that step succeeds, the worker prepares the hot folder (passing the old
 * folder path when the source folder changed). It then writes the button into the input bar list
 * XML, finishes the hot folder setup and returns the icon's XML element as detail data. Two string
 * fields hold keys for error-code lookup: one for steps inside the worker and one for the wizard
 * step. Every run stores a CDtResultData in e.Result, including runs that end early.
 */
using System;
using System.Globalization;
using System.IO;
using System.Security;
using System.Reflection;
using System.ComponentModel;
using System.Windows.Threading;
using System.Xml;
using System.Xml.XPath;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Backend.CustomMenu;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Common;
namespace Selnevel.elroVo.Browser.Command.Input
{
    /// <summary>
    /// 入力バー 送信ボタン更新ビジネスワーカークラス
    /// </summary>
    public class CDtUpdateSendButtonBusinessWorker : CDtSBSettingBusinessWorkerBase
    {
        /// <summary>
        /// ビジネスワーカ内で の処理で発生したエラーメッセージID
        /// </summary>
        private string m_errorMessageMW;

        /// <summary>
        /// ウィザード内処理で発生したエラーメッセージID
        /// </summary>
        private string m_errorMessageWD;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtUpdateSendButtonBusinessWorker()
            : base()
        {
            // The whole constructor sits inside one try so the end log is written even if building
            // the registration objects throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name
                    + CIwLogger.WORD_DOT + MethodBase.GetCurrentMethod().Name);

                // Attaching the handler here means each RunWorkerAsync on this instance runs the
                // update.
                this.DoWork += new DoWorkEventHandler(this.doWorkUpdateSendButtonEventHandler);

                //送信ボタン登録情報クラスの初期化
                //出力先アプリ
                CDtCustomMenuButton destinationApp = new CDtCustomMenuButton();
                //入力ボタン情報
                AddButtonInfo inputButtonData = new AddButtonInfo();
                //送信ボタン情報
                CDtSBSettingSendButtonData sendButtonData =
                    new CDtSBSettingSendButtonData();

                //送信ボタン仕様情報
                CDtSBSettingButtonSpecInformation sendButtonSpecInfomation =
                        new CDtSBSettingButtonSpecInformation();

                // SendRegisterInformation starts from four empty objects. Its SendButtonData is
                // filled from the icon's XML on every run before the wizard is shown.
                this.SendRegisterInformation =
                    new CDtSBSettingRegisterInformation(destinationApp, inputButtonData, sendButtonData, sendButtonSpecInfomation);

                // Both keys start null. The wizard-step handler treats null as "no key chosen
                // yet".
                this.m_errorMessageMW = null;
                this.m_errorMessageWD = null;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name
                    + CIwLogger.WORD_DOT + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 送信ボタン更新ビジネスワーカー処理
        /// </summary>
        /// <param name="i_sender">イベント発生元</param>
        /// <param name="i_e">DoWorkEventArgs</param>
        private void doWorkUpdateSendButtonEventHandler(object i_sender, DoWorkEventArgs i_e)
        {
            // Declared before the try so the finally can hand it to i_e.Result on every way out of
            // the method, including the early returns below.
            CDtResultData resultData = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name
                    + CIwLogger.WORD_DOT + MethodBase.GetCurrentMethod().Name);

                // A fresh result per run, so nothing carries over from an earlier run on the same
                // instance.
                resultData = new CDtResultData();

                UpdateSendButtonEventHandlerDelegate updateSendButtonEventHandler =
                    new UpdateSendButtonEventHandlerDelegate(this.updateSendButtonEventHandler);

                // The wizard step is handed to the agent's Invoke at Normal dispatcher priority
                // with the original sender and event args. Its CDtResultData return value comes
                // back as object and is cast.
                CDtResultData ret = this.LogicViewModel.Agent.Invoke(DispatcherPriority.Normal,
                    updateSendButtonEventHandler, i_sender, i_e) as CDtResultData;

                // Only a successful wizard run touches files and folders. Otherwise control skips
                // to the end, where ret's result and message are copied into resultData.
                if (DtResultType.Success.Equals(ret.Result))
                {
                    try
                    {
                        // This key is what a catch below reports if nothing more specific was
                        // recorded. For example, an IOException in
                        // updateSendButtonInformationToFile replaces it with "021" before
                        // rethrowing, so that catch reports "021" instead.
                        this.m_errorMessageMW = "001";

                        // The icon is the argument Execute passed to RunWorkerAsync, the same one
                        // the wizard step read.
                        CDtInputIconViewModel iconVM = i_e.Argument as CDtInputIconViewModel;

                        // The wizard step returns the send button data it worked on as its detail
                        // data.
                        CDtSBSettingSendButtonData data = ret.DetailData as CDtSBSettingSendButtonData;

                        string sourceFolderPath = CDtSBSettingSendDataConstants.GetSourceFolderPath(data);
                        // The new button folder is this source folder, a separator,
                        // DEVICE_FOLDER_NAME_HEADER and the button UUID. For example, source
                        // "D:\Scan" with UUID "abc" gives "D:\Scan" + separator + header + "abc".
                        sourceFolderPath = CDtBrowserPathUtility.RemoveLastSeparatorChars(sourceFolderPath);

                        // 新送信ボタンフォルダパスの作成
                        string sendButtonFolderPath = sourceFolderPath + Path.DirectorySeparatorChar
                        + CDtBrowserDataFileConstants.DEVICE_FOLDER_NAME_HEADER + data.InputButtonUuid;

                        // The condition reduces to IsCreate, or EndPageNum differing from
                        // SBSETTING_ENDEDITPAGE_SETDEPT. An edit whose EndPageNum equals that
                        // constant skips presetting and goes straight to the file update.
                        if (data.IsCreate || ((!data.IsCreate) && (CDtHotFolderConstants.SBSETTING_ENDEDITPAGE_SETDEPT != data.EndPageNum)))
                        {
                            // 旧送信ボタンフォルダパスの作成
                            string oldSourceFolderPath = CDtSBSettingSendDataConstants.GetSourceFolderPath(data.OriginalSendButtonData);

                            // An empty old path is what PresetHotFolder receives when the source
                            // folder is unchanged.
                            string oldSendButtonFolderPath = string.Empty;

                            // The comparison is ordinal and ignores case, so "D:\Scan" and
                            // "d:\scan" count as the same folder, and no old path is built.
                            if (!(oldSourceFolderPath.Equals(sourceFolderPath, StringComparison.OrdinalIgnoreCase)))
                            {
                                oldSendButtonFolderPath = oldSourceFolderPath + Path.DirectorySeparatorChar
                                + CDtBrowserDataFileConstants.DEVICE_FOLDER_NAME_HEADER + data.OriginalSendButtonData.InputButtonUuid;
                            }

                            // PresetHotFolder's result replaces resultData, so a failure below is
                            // reported with whatever Result it returned.
                            resultData = CDtHotFolderConstants.PresetHotFolder(sendButtonFolderPath, oldSendButtonFolderPath,
                            DtHotFolderType.Send);

                            // Here Result is left as PresetHotFolder set it, and only the error
                            // type and message are filled in.
                            if (!DtResultType.Success.Equals(resultData.Result))
                            {
                                this.m_errorMessageMW = "003";

                                // ホットフォルダ制御処理（基本設定）失敗
                                resultData.ErrorType = DtResultErrorType.SystemError;
                                resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_BRW_0001",
                                            CDtBrowserErrorCodeManager.Instance.GetProperty(this.m_errorMessageMW));
                                // Returning skips the final copy from ret, which would otherwise
                                // overwrite this failure with the wizard's Success.
                                return;
                            }
                        }

                        // 送信ボタン情報を更新する
                        this.updateSendButtonInformationToFile(iconVM, data);

                        // 送信ボタンフォルダパスの作成
                        resultData = CDtHotFolderConstants.PostsetHotFolder(sendButtonFolderPath);

                        // PostsetHotFolder runs only after the input bar list XML has been
                        // updated.
                        if (!DtResultType.Success.Equals(resultData.Result))
                        {
                            this.m_errorMessageMW = "004";

                            // ホットフォルダ制御処理（追加設定/設定変更）失敗
                            resultData.Result = DtResultType.Error;
                            // Unlike the preset failure above, Result is forced to Error here.
                            resultData.ErrorType = DtResultErrorType.SystemError;
                            resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_BRW_0001",
                                        CDtBrowserErrorCodeManager.Instance.GetProperty(this.m_errorMessageMW));
                            // The early return keeps this error from being overwritten by ret's
                            // Success at the end.
                            return;
                        }

                        // 送信ボタン更新後情報
                        resultData.DetailData = iconVM.XmlElement;
                    }
                    catch (IOException ioEx)
                    {
                        // All five catch blocks build the same MG_SND_0009 message with whichever
                        // key was last recorded, so the reported key identifies the step that
                        // failed rather than the exception type.
                        CDtDefines.Logger.LogErrorException(ioEx);

                        // Result is forced to Error because resultData may still hold a successful
                        // hot-folder result.
                        resultData.Result = DtResultType.Error;
                        resultData.ErrorType = DtResultErrorType.Error;
                        resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0009",
                                        CDtBrowserErrorCodeManager.Instance.GetProperty(this.m_errorMessageMW));
                        // The return keeps the copy from ret from replacing this error.
                        return;
                    }
                    catch (UnauthorizedAccessException unEx)
                    {
                        CDtDefines.Logger.LogErrorException(unEx);

                        resultData.Result = DtResultType.Error;
                        resultData.ErrorType = DtResultErrorType.Error;
                        resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0009",
                                        CDtBrowserErrorCodeManager.Instance.GetProperty(this.m_errorMessageMW));
                        return;
                    }
                    catch (NotSupportedException nsEx)
                    {
                        CDtDefines.Logger.LogErrorException(nsEx);

                        resultData.Result = DtResultType.Error;
                        resultData.ErrorType = DtResultErrorType.Error;
                        resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0009",
                                        CDtBrowserErrorCodeManager.Instance.GetProperty(this.m_errorMessageMW));
                        return;
                    }
                    catch (SecurityException seEx)
                    {
                        CDtDefines.Logger.LogErrorException(seEx);

                        resultData.Result = DtResultType.Error;
                        resultData.ErrorType = DtResultErrorType.Error;
                        resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0009",
                                        CDtBrowserErrorCodeManager.Instance.GetProperty(this.m_errorMessageMW));
                        return;
                    }
                    catch (InvalidOperationException ioEx)
                    {
                        CDtDefines.Logger.LogErrorException(ioEx);

                        // Exceptions outside these five types leave the handler. The finally still
                        // stores resultData, but BackgroundWorker then reports e.Error, and the
                        // command's handler ignores the result.
                        resultData.Result = DtResultType.Error;
                        resultData.ErrorType = DtResultErrorType.Error;
                        resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0009",
                                        CDtBrowserErrorCodeManager.Instance.GetProperty(this.m_errorMessageMW));
                        return;
                    }
                }

                // This is reached when the wizard did not succeed (copying its result into a fresh
                // resultData) and on full success. In the success case, resultData already holds
                // PostsetHotFolder's result and the icon's element, and now takes ret's Success
                // and message.
                resultData.Result = ret.Result;
                resultData.ErrorMessageData = ret.ErrorMessageData;
            }
            finally
            {
                // e.Result is set in finally, so the completion handler always has a result to
                // read after a normal completion.
                i_e.Result = resultData;

                // メソッド終了のログを出力する場合:[Result;resultData.Result]
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name
                    + CIwLogger.WORD_DOT + MethodBase.GetCurrentMethod().Name, "Result = {0}", resultData.Result);
            }
        }

        /// <summary>
        /// 送信ボタン情報を取得する処理
        /// </summary>
        /// <param name="i_updateIconVM">更新アイコンViewModel</param>
        /// <param name="i_sendButtonData">送信ボタン情報</param>
        private void getSendButtonInformationFromFile(CDtInputIconViewModel i_updateIconVM, CDtSBSettingSendButtonData i_sendButtonData)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name
                    + CIwLogger.WORD_DOT + MethodBase.GetCurrentMethod().Name);

                // The root of the input bar's send button document; its children are the
                // registered buttons.
                XmlElement defaultInputBarList =
                    (LogicViewModel.InputBarManager.SendButtonDocument as XmlDocument)
                    .DocumentElement;
                // All values below are read from this element, the icon's own XML.
                XmlElement updateIcon = i_updateIconVM.XmlElement as XmlElement;

                // The list is used only to confirm that an ELEMENT_INPUTBUTTON with the icon's
                // uuid exists. If none matches, the send button data is left unchanged and
                // SetOriginal is not called.
                foreach (XmlElement inputBarIconXmlElement in defaultInputBarList.ChildNodes)
                {
                    if (inputBarIconXmlElement.Name.Equals(CDtHotFolderConstants.ELEMENT_INPUTBUTTON)
                        && inputBarIconXmlElement.GetAttribute("uuid").Equals(updateIcon.GetAttribute("uuid")))
                    {
                        // 出力先種別を送信ボタン情報に設定する
                        i_sendButtonData.DestinationFolderType = updateIcon.GetAttribute("destFolderType");
                        // 出力先パスを送信ボタン情報に設定する
                        //この表示は登録時のみなので、出力先パス本来の送信ボタン情報に設定する値は送信ボタンごとの登録出力先パスではなく、送信先アプリのパス。
                        i_sendButtonData.DestinatonPath = updateIcon.GetAttribute("destPath");
                        // 入力ボタンUUIDを送信ボタン情報に設定する
                        i_sendButtonData.InputButtonUuid = updateIcon.GetAttribute("uuid");
                        // IDを送信ボタン情報に設定する
                        i_sendButtonData.DeviceType = updateIcon.GetAttribute("deviceType");
                        // デバイス名称を送信ボタン情報に設定する
                        i_sendButtonData.DeviceName = updateIcon.GetAttribute("deviceName");
                        // The deviceIPAddress attribute fills DeviceIPAddress for DEVICE_TYPE_LIST
                        // and SourcePath for every other device type.
                        if (i_sendButtonData.DeviceType.Equals(CDtSBSettingSendDataConstants.DEVICE_TYPE_LIST))
                        {
                            // IPアドレスを送信ボタン情報に設定する
                            i_sendButtonData.DeviceIPAddress = updateIcon.GetAttribute("deviceIPAddress");
                        }
                        else //HOTFOLDER
                        {
                            i_sendButtonData.SourcePath = updateIcon.GetAttribute("deviceIPAddress");
                        }
                        // マイボタン名を送信ボタン情報に設定する
                        i_sendButtonData.MyButtonName = updateIcon.GetAttribute("myButtonName");
                        // コメントを送信ボタン情報に設定する
                        i_sendButtonData.MyButtonComment = updateIcon.GetAttribute("comment");
                        // 押下時動作を送信ボタン情報に設定する
                        i_sendButtonData.PushedMovement = Convert.ToInt32(updateIcon.GetAttribute("pushedMovement"),
                            CultureInfo.InvariantCulture);
                        // 読込色設定を送信ボタン情報に設定する
                        i_sendButtonData.ColorSetting = Convert.ToInt32(updateIcon.GetAttribute("colorSetting"),
                            CultureInfo.InvariantCulture);
                        // 読込解像度を送信ボタン情報に設定する
                        i_sendButtonData.Resolution = Convert.ToInt32(updateIcon.GetAttribute("resolution"),
                            CultureInfo.InvariantCulture);
                        // ファイル形式を送信ボタン情報に設定する
                        i_sendButtonData.FileFormat = Convert.ToInt32(updateIcon.GetAttribute("fileFormat"),
                            CultureInfo.InvariantCulture);
                        // ページごとに分割を送信ボタン情報に設定する
                        i_sendButtonData.DevideEveryPage = Convert.ToBoolean(updateIcon.GetAttribute("devideEveryPage"),
                            CultureInfo.InvariantCulture);
                        // 高圧縮を送信ボタン情報に設定する
                        i_sendButtonData.HighCompression = Convert.ToBoolean(updateIcon.GetAttribute("highCompression"),
                            CultureInfo.InvariantCulture);
                        // OCRを送信ボタン情報に設定する
                        i_sendButtonData.Ocr = Convert.ToBoolean(updateIcon.GetAttribute("ocr"),
                            CultureInfo.InvariantCulture);
                        // アウトラインを送信ボタン情報に設定する
                        i_sendButtonData.Outline = Convert.ToBoolean(updateIcon.GetAttribute("outline"),
                            CultureInfo.InvariantCulture);
                        // リーダー拡張を送信ボタン情報に設定する
                        i_sendButtonData.ReaderExtensions = Convert.ToBoolean(updateIcon.GetAttribute("readerExtensions"),
                            CultureInfo.InvariantCulture);
                        // 印刷スタイルを送信ボタン情報に設定する
                        i_sendButtonData.PrintStyle = Convert.ToInt32(updateIcon.GetAttribute("printStyle"),
                            CultureInfo.InvariantCulture);
                        // 濃度調整を送信ボタン情報に設定する
                        i_sendButtonData.Density = Convert.ToInt32(updateIcon.GetAttribute("density"),
                            CultureInfo.InvariantCulture);
                        // 原稿の種類を送信ボタン情報に設定する
                        i_sendButtonData.ManuscriptKind = Convert.ToInt32(updateIcon.GetAttribute("manuscriptKind"),
                            CultureInfo.InvariantCulture);

                        // The numeric and boolean attributes above are converted with the
                        // invariant culture. A missing one gives "" from GetAttribute, which the
                        // conversions reject with FormatException, so updateSendButtonEventHandler
                        // reports it as a SystemException. ocrLanguage is optional; when it is
                        // absent, OcrLanguage keeps its previous value.
                        if (updateIcon.HasAttribute("ocrLanguage"))
                        {
                            // 認識言語を送信ボタン情報に設定する
                            i_sendButtonData.OcrLanguage = Convert.ToInt32(updateIcon.GetAttribute("ocrLanguage"), CultureInfo.InvariantCulture);
                        }

                        // 送信先フォルダ情報取得
                        i_sendButtonData.SendFolderType = updateIcon.GetAttribute("sourceFolderType");

                        DirectoryInfo directoryInfo = null;

                        // Both branches store the parent folder of sourcePath, and only the target
                        // property differs. For example, "D:\Scan\dev1" gives "D:\Scan".
                        if (i_sendButtonData.SendFolderType.Equals(CDtSBSettingSendDataConstants.SEND_FOLDER_TYPE_LOCAL))
                        {
                            directoryInfo = Directory.GetParent(updateIcon.GetAttribute("sourcePath"));
                            i_sendButtonData.LocalFolderPath = directoryInfo.FullName;
                        }
                        else
                        {
                            directoryInfo = Directory.GetParent(updateIcon.GetAttribute("sourcePath"));
                            i_sendButtonData.ServerFolderPath = directoryInfo.FullName;
                        }

                        // The send format type and watch status are stored as the raw attribute
                        // strings.
                        i_sendButtonData.SendFormatType = updateIcon.GetAttribute("sendFormatType");

                        // 監視有無を送信ボタン情報に設定する
                        i_sendButtonData.WatchStatus = updateIcon.GetAttribute("watchStatus");

                        // SetOriginal runs only after every field is filled, and break stops at
                        // the first matching entry.
                        i_sendButtonData.SetOriginal();
                        break;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name
                + CIwLogger.WORD_DOT + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 送信ボタン情報を ファイルに登録 処理
        /// </summary>
        /// <param name="i_updateIconVM">更新アイコンViewModel</param>
        /// <param name="i_sendButtonData">送信ボタン情報</param>
        private void updateSendButtonInformationToFile(CDtInputIconViewModel i_updateIconVM, CDtSBSettingSendButtonData i_sendButtonData)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name
                    + CIwLogger.WORD_DOT + MethodBase.GetCurrentMethod().Name);

                // The folder that holds the input bar list XML is created when it is missing,
                // before that file is updated.
                string inputBarListXmlDir = Directory.GetParent(CDtHotFolderConstants.INPUT_BAR_LIST_XML_FILE).FullName;
                if (!Directory.Exists(inputBarListXmlDir))
                {
                    CDtDefines.Logger.LogComment(15, "CreateDirectory:{0} at {1}", inputBarListXmlDir,
                        MethodBase.GetCurrentMethod().DeclaringType.Name + CIwLogger.WORD_DOT + MethodBase.GetCurrentMethod().Name);

                    // The creation is logged just before it happens.
                    Directory.CreateDirectory(inputBarListXmlDir);
                }

                // 入力バー情報を取得する
                XmlDocument defaultInputBarList =
                    LogicViewModel.InputBarManager.SendButtonDocument as XmlDocument;

                //入力バーリストXMLを更新する
#pragma warning disable 4014
                CDtHotFolderConstants.UpdateInputBarListXml(((XmlElement)i_updateIconVM.XmlElement).GetAttribute("uuid"), i_sendButtonData, (IXPathNavigable)defaultInputBarList);
#pragma warning restore 4014
            }
            catch (IOException ioEx)
            {
                // Each catch records a key for its exception type and rethrows, so the DoWork
                // handler's matching catch reports that key: "021", "022", "024" or "025". A
                // SecurityException is not caught here and reaches DoWork still carrying "001".
                CDtDefines.Logger.LogErrorException(ioEx);
                this.m_errorMessageMW = "021";
                throw;
            }
            catch (UnauthorizedAccessException unEx)
            {
                CDtDefines.Logger.LogErrorException(unEx);
                this.m_errorMessageMW = "022";
                throw;
            }
            catch (NotSupportedException nsEx)
            {
                CDtDefines.Logger.LogErrorException(nsEx);
                this.m_errorMessageMW = "024";
                throw;
            }
            catch (InvalidOperationException ioEx)
            {
                CDtDefines.Logger.LogErrorException(ioEx);
                this.m_errorMessageMW = "025";
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name
                + CIwLogger.WORD_DOT + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 送信ボタン情報を 登録 処理
        /// </summary>
        /// <param name="i_sender">イベント発生元</param>
        /// <param name="i_e">DoWorkEventArgs</param>
        /// <returns>結果</returns>
        private CDtResultData updateSendButtonEventHandler(object i_sender, DoWorkEventArgs i_e)
        {
            // Created before the try so the catch blocks below can fill in an error on the same
            // object.
            CDtResultData resultData = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name
                    + CIwLogger.WORD_DOT + MethodBase.GetCurrentMethod().Name);
                //更新対象アイコンを取得する
                CDtInputIconViewModel iconVM = i_e.Argument as CDtInputIconViewModel;

                //更新対象アイコンに含まれている送信ボタン情報を取得する
                this.getSendButtonInformationFromFile(iconVM, this.SendRegisterInformation.SendButtonData);

                //新規登録フラグをOFFにする
                this.SendRegisterInformation.SendButtonData.IsCreate = false;

                // The wizard's result replaces resultData and becomes the value that Invoke hands
                // back to the DoWork handler.
                resultData = this.showWizard(resultData);
            }
            catch (ApplicationException appEx)
            {
                // エラーログ出力
                CDtDefines.Logger.LogErrorException(appEx);

                // A key is chosen only when none is set yet. Within this class the field is reset
                // to null only in the constructor, so the first key chosen stays for the instance.
                if (null == this.m_errorMessageWD)
                {
                    this.m_errorMessageWD = "031";
                }

                // The message uses the wizard-step key, not the worker-step key.
                resultData.Result = DtResultType.Error;
                resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                    "MG_FLV_0019",
                    CDtBrowserErrorCodeManager.Instance.GetProperty(this.m_errorMessageWD));
            }
            catch (SystemException sysEx)
            {
                // エラーログ出力
                CDtDefines.Logger.LogErrorException(sysEx);

                // The same keep-the-first-key rule applies to system exceptions, such as a
                // FormatException while reading the icon attributes.
                if (null == this.m_errorMessageWD)
                {
                    this.m_errorMessageWD = "032";
                }

                // Caught exceptions become an Error result instead of leaving through the agent's
                // Invoke.
                resultData.Result = DtResultType.Error;
                resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                    "MG_FLV_0019",
                    CDtBrowserErrorCodeManager.Instance.GetProperty(this.m_errorMessageWD));
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name
                    + CIwLogger.WORD_DOT + MethodBase.GetCurrentMethod().Name);
            }

            // Exceptions that are neither ApplicationException nor SystemException are not caught
            // and leave this method instead of returning a result.
            return resultData;
        }

        /// <summary>
        /// 'ウィザードを表示する'処理　の外部メソッドデリゲート
        /// </summary>
        /// <param name="i_sender">イベント発生元</param>
        /// <param name="i_e">DoWorkEventArgs</param>
        /// <returns>結果</returns>
        private delegate CDtResultData UpdateSendButtonEventHandlerDelegate(object i_sender, DoWorkEventArgs i_e);
    }
}
