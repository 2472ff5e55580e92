/*
 * Validates the send-button wizard's input when the user leaves a page, and shows a message box
 * for the first problem it finds. The public entry point maps the page index to one private check,
 * and the mapping differs between create mode and edit mode. Each check reads the shared
 * CDtSBSettingSendButtonData object and may also write back to it, by trimming paths or clearing
 * fields. The check returns the message box result when a check fails, and a freshly constructed
 * result when it passes. Character-level checks convert each text element through the
 * InputBarManager's OriginalCode and ConvertEnc encodings, and they collect every element that
 * cannot be encoded into one message.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Xml;
using System.Xml.XPath;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Browser.BrowserLib;
using Selnevel.elroVo.Library;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// One instance is bound to one wizard's data, its logic view model and its window, and
    /// CheckEnteredSendButtonData can be called repeatedly as pages change.
    /// </summary>
    public class CDtSBSettingEnteredSendButtonDataChecker
    {
        #region メンバ変数

        // 入力された情報
        private CDtSBSettingSendButtonData m_sendButtonData;

        // CDtLogicViewModel
        private CDtLogicViewModel m_logicViewModel;

        /// <summary>
        /// Used as the owner of every message box, and cast to CDtSBSettingWizardDialog in
        /// destinationFolderCheck, so the window passed in must be that dialog type.
        /// </summary>
        private Window m_wizardWindow;

        #endregion メンバ変数

        #region パブリックメソッド

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_sendButtonData">送信ボタン情報</param>
        /// <param name="i_logicViewModel">CDtLogicViewModel</param>
        /// <param name="i_wizardWindow">送信ボタン設定ウィンドウ</param>
        public CDtSBSettingEnteredSendButtonDataChecker(CDtSBSettingSendButtonData i_sendButtonData, CDtLogicViewModel i_logicViewModel, Window i_wizardWindow)
        {
            // These are references, not copies. The checks trim and null fields on this data
            // object, so those changes are visible to whoever holds the same instance.
            m_sendButtonData = i_sendButtonData;
            m_logicViewModel = i_logicViewModel;
            m_wizardWindow = i_wizardWindow;
        }

        /// <summary>
        /// 送信ボタン設定ウィザード入力情報チェック
        /// </summary>
        /// <param name="i_currentPageIndex">移動前のページインデックス</param>
        /// <returns>入力チェック結果</returns>
        public CDtMessageBoxResultData CheckEnteredSendButtonData(int i_currentPageIndex)
        {
            try
            {
                // Every method here logs its start in the try block and its end in the finally
                // block, so the end is logged even on early returns and on exceptions.
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Page indexes with no check fall through and return this default result. Callers
                // in this file treat a MessageResult of DtMessageResult.None as "passed".
                CDtMessageBoxResultData checkResult = new CDtMessageBoxResultData();

                // Create mode and edit mode number their pages differently. For example, the
                // destination check runs on create pages 1 and 5 but on edit pages 0 and 3, and no
                // edit-mode index reaches deviceCheck.
                if (m_sendButtonData.IsCreate)
                {
                    if (i_currentPageIndex == 1 || i_currentPageIndex == 5) // SBS0004C, SBS0303C
                    {
                        checkResult = destinationFolderCheck();
                    }
                    else if (i_currentPageIndex == 2) // SBS0005C
                    {
                        checkResult = deviceCheck();
                    }
                    else if (i_currentPageIndex == 3) // SBS0006C
                    {
                        checkResult = deviceInformationCheck();

                    }
                    else if (i_currentPageIndex == 4) // SBS0202C
                    {
                        checkResult = sourceFolderCheck();
                    }
                }
                else
                {
                    // The edit-mode mapping has no device page. Index 1 goes straight to the
                    // button name and comment check.
                    if (i_currentPageIndex == 0 || i_currentPageIndex == 3) // SBS0004C, SBS0303C
                    {
                        checkResult = destinationFolderCheck();
                    }
                    else if (i_currentPageIndex == 1) // SBS0005C
                    {
                        checkResult = deviceInformationCheck();
                    }
                    else if (i_currentPageIndex == 2) // SBS0202C
                    {
                        checkResult = sourceFolderCheck();
                    }
                }
                // Returns whichever check ran, or the default result if the index matched none.
                return checkResult;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion パブリックメソッド

        #region プライベートメソッド

        /// <summary>
        /// 送り先情報チェック
        /// </summary>
        /// <returns>送り先情報チェック結果</returns>
        private CDtMessageBoxResultData destinationFolderCheck()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // チェック結果返却用
                CDtMessageBoxResultData checkResult = new CDtMessageBoxResultData();

                // 送り先
                if (m_sendButtonData.DestinationFolderType.Equals("0"))
                {
                    // バッチ送信先フォルダが未選択の場合
                    if (string.IsNullOrEmpty(m_sendButtonData.DestinatonPath))
                    {
                        // An empty or null destination path stops the check. The result of
                        // ShowMessageBox becomes the check result.
                        checkResult = CDtBrowserMessageBoxHelper.ShowMessageBox(m_wizardWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0002", CDtBrowserErrorCodeManager.Instance.GetProperty("001")));
                        
                        return checkResult;
                    }

                    // The trimmed path is written back before the folder check. The delegate, and
                    // anything that later saves this data, therefore sees the value without
                    // surrounding whitespace.
                    m_sendButtonData.DestinatonPath = m_sendButtonData.DestinatonPath.Trim();
                    // Fails with an invalid cast if the window given to the constructor is not a
                    // CDtSBSettingWizardDialog.
                    CDtSBSettingWizardDialog wizardDlg = (CDtSBSettingWizardDialog)m_wizardWindow;
                    // Dispatcher.Invoke runs the dialog's folder-check delegate synchronously on
                    // the window's dispatcher thread and blocks until it returns. The object it
                    // returns is cast to DtSBSettingResult.
                    DtSBSettingResult folderResult = (DtSBSettingResult)m_wizardWindow.Dispatcher.Invoke(wizardDlg.FolderCheckDelegate, m_sendButtonData.DestinatonPath, m_logicViewModel);
                    // Success falls through to the final return with the default result. Each
                    // known failure value gets its own message and error code.
                    if (folderResult != DtSBSettingResult.Success)
                    {
                        if (folderResult == DtSBSettingResult.ExistsError)
                        {
                            checkResult = CDtBrowserMessageBoxHelper.ShowMessageBox(m_wizardWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0039", CDtBrowserErrorCodeManager.Instance.GetProperty("002")));
                        }
                        else if (folderResult == DtSBSettingResult.AnotherError)
                        {
                            checkResult = CDtBrowserMessageBoxHelper.ShowMessageBox(m_wizardWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0040", CDtBrowserErrorCodeManager.Instance.GetProperty("003")));
                        }
                        else if (folderResult == DtSBSettingResult.NotUploadError)
                        {
                            checkResult = CDtBrowserMessageBoxHelper.ShowMessageBox(m_wizardWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0273", CDtBrowserErrorCodeManager.Instance.GetProperty("004")));
                        }
                        else if (folderResult == DtSBSettingResult.NotSupportedLibraryError)
                        {
                            checkResult = CDtBrowserMessageBoxHelper.ShowMessageBox(m_wizardWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0366", CDtBrowserErrorCodeManager.Instance.GetProperty("005")));
                        }
                        else
                        {
                            // 存在チェックエラー
                            checkResult.MessageResult = DtMessageResult.Yes;
                        }
                        // Any failure value not matched above produces a Yes result without
                        // showing a message box. The caller still receives it as a non-passing
                        // result.
                        return checkResult;
                    }
                }

                // Reached when DestinationFolderType is anything other than "0", or when the
                // folder check succeeded. In both cases no destination error is reported.
                return checkResult;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 入力ボタン情報-送信元情報チェック
        /// </summary>
        /// <returns>入力ボタン情報-送信元情報チェック結果</returns>
        private CDtMessageBoxResultData deviceCheck()
        {
            // Declared outside the try block so the SocketException and ArgumentException handlers
            // below can assign and return it.
            CDtMessageBoxResultData checkResult = new CDtMessageBoxResultData();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // 送信元：デバイス
                if (m_sendButtonData.DeviceType.Equals(CDtSBSettingSendDataConstants.DEVICE_TYPE_LIST))
                {
                    // リストから選択した場合、IPアドレスは必ずnull以外になり、文字列：nullにはなり得ない
                    if (m_sendButtonData.DeviceIPAddress == null)
                    {
                        // デバイスが未選択の場合
                        checkResult = CDtBrowserMessageBoxHelper.ShowMessageBox(m_wizardWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0010", CDtBrowserErrorCodeManager.Instance.GetProperty("011")));
                        
                        // In list mode the selection supplies the IP address, so a null address
                        // means nothing was picked. On success SourcePath is cleared, because list
                        // mode keeps only the device fields.
                        return checkResult;
                    }
                    // ファイルパスは空で登録
                    m_sendButtonData.SourcePath = null;
                }
                // 送信元：フォルダ
                else
                {
                    // デバイスが未入力の場合
                    if (string.IsNullOrEmpty(m_sendButtonData.SourcePath))
                    {
                        // In folder mode SourcePath holds the typed host name or IP address, and
                        // it must not be empty.
                        checkResult = CDtBrowserMessageBoxHelper.ShowMessageBox(m_wizardWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0010", CDtBrowserErrorCodeManager.Instance.GetProperty("012")));

                        return checkResult;
                    }

                    // 入力ボタン情報の取得
                    XmlElement rootElement = (this.m_logicViewModel.InputBarManager.SendButtonDocument as XmlDocument).DocumentElement;
                    // If the send-button document has no root element, or the root has no
                    // children, the duplicate scan is skipped. The typed value is then never
                    // resolved, so an unresolvable host name passes this check.
                    if (rootElement != null)
                    {
                        if (rootElement.HasChildNodes)
                        {
                            // Holds every address the typed value stands for. A literal IP gives
                            // one entry, and a host name may give several.
                            IPAddress[] sendButtonIpAddress = null;

                            // DNSにもしない場合はIPアドレスに直接変えてから入れる必要がある
                            IPAddress inputIp = null;
                            // A value that parses as an IP address is used directly, with no DNS
                            // lookup.
                            if (IPAddress.TryParse(m_sendButtonData.SourcePath, out inputIp))
                            {
                                sendButtonIpAddress = new IPAddress[] { inputIp };
                            }
                            else
                            {
                                // 変換できない場合、hostname→ipaddressの変換
                                sendButtonIpAddress = Dns.GetHostAddresses(m_sendButtonData.SourcePath);

                                // Dnsクラスで解決できなかった場合
                                if (sendButtonIpAddress == null)
                                {
                                    // Dns.GetHostAddresses throws SocketException or
                                    // ArgumentException when it cannot resolve the name. Because
                                    // the typed value is resolved outside the inner try, those
                                    // exceptions reach the outer handlers and show the "address
                                    // does not exist" messages.
                                    throw new ArgumentException("No IP Address.");
                                }
                            }

                            // 入力ボタン情報単位のループ
                            foreach (XmlElement inputButton in rootElement.ChildNodes)
                            {
                                // Only child elements whose name is ELEMENT_INPUTBUTTON, and whose
                                // watchStatus is not NONE_WATCH_STATUS, take part in the duplicate
                                // check.
                                if (CDtHotFolderConstants.ELEMENT_INPUTBUTTON.Equals(inputButton.Name))
                                {
                                    // ウォッチ動作が登録されている場合
                                    if (CDtHotFolderConstants.NONE_WATCH_STATUS.Equals(inputButton.GetAttribute("watchStatus")) == false)
                                    {
                                        // An input button with an empty or missing deviceIPAddress
                                        // attribute is skipped.
                                        string inputButtonIpAddress = inputButton.GetAttribute("deviceIPAddress");
                                        if (!string.IsNullOrEmpty(inputButtonIpAddress))
                                        {
                                            IPAddress[] inputButtonIpAddress2 = null;
                                            // Registered addresses are resolved the same way as
                                            // the typed value. Here, however, a resolution failure
                                            // is only logged, and that entry is skipped instead of
                                            // failing the whole check.
                                            try
                                            {
                                                // DNSにもしない場合はIPアドレスに直接変えてから入れる必要がある
                                                IPAddress inputIp2 = null;
                                                if (IPAddress.TryParse(inputButtonIpAddress, out inputIp2))
                                                {
                                                    inputButtonIpAddress2 = new IPAddress[] { inputIp2 };
                                                }
                                                else
                                                {
                                                    // 変換できない場合、hostname→ipaddressの変換
                                                    inputButtonIpAddress2 = Dns.GetHostAddresses(inputButtonIpAddress);

                                                    // Dnsクラスで解決できなかった場合
                                                    if (inputButtonIpAddress2 == null)
                                                    {
                                                        throw new ArgumentException("No IP Address.");
                                                    }
                                                }
                                            }
                                            catch (ArgumentException)
                                            {
                                                // 存在しないhostnameが登録された場合はスキップ
                                                CDtDefines.Logger.LogWarning("Registered deviceIPAddress [{0}] argument error", inputButtonIpAddress);
                                                continue;
                                            }
                                            catch (SocketException)
                                            {
                                                CDtDefines.Logger.LogWarning("Registered deviceIPAddress [{0}] not connect.", inputButtonIpAddress);
                                                continue;
                                            }

                                            // Every address of the typed value is compared with
                                            // every address of the registered entry. For example,
                                            // a typed host resolving to two addresses, checked
                                            // against a registered literal address, gives two
                                            // comparisons, and one match is enough to fail.
                                            foreach (IPAddress sendButtonItem in sendButtonIpAddress)
                                            {
                                                foreach (IPAddress inputButtonItem in inputButtonIpAddress2)
                                                {
                                                    // 登録済IPアドレスと入力されたアドレスを比較
                                                    if (sendButtonItem.Equals(inputButtonItem))
                                                    {
                                                        // チェックNG
                                                        checkResult = CDtBrowserMessageBoxHelper.ShowMessageBox(m_wizardWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("014")));
                                                        
                                                        // Returns on the first duplicate found, so later
                                                        // input buttons are not examined.
                                                        return checkResult;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // デバイス（IPアドレス）は空で登録
                    m_sendButtonData.DeviceName = null;
                    // Once the duplicate scan passes in folder mode, the device name and device IP
                    // are cleared, and only SourcePath is kept for this source type.
                    m_sendButtonData.DeviceIPAddress = null;
                }

                return checkResult;
            }
            catch (SocketException sEx)
            {
                // 存在しないIPアドレス
                CDtDefines.Logger.LogErrorException(sEx);
                // A SocketException from resolving the typed value means the host could not be
                // resolved. The error is logged and then reported with error code 015.
                checkResult = CDtBrowserMessageBoxHelper.ShowMessageBox(m_wizardWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0003", CDtBrowserErrorCodeManager.Instance.GetProperty("015")));
                
                return checkResult;
            }
            catch (ArgumentException argEx)
            {
                // 存在しないHostname
                CDtDefines.Logger.LogErrorException(argEx);
                // An ArgumentException comes from an invalid host name or from the null-result
                // branch above, and it is reported with error code 016.
                checkResult = CDtBrowserMessageBoxHelper.ShowMessageBox(m_wizardWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0003", CDtBrowserErrorCodeManager.Instance.GetProperty("016")));

                return checkResult;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 入力ボタン情報-入力ボタン情報チェック
        /// </summary>
        /// <returns>入力ボタン情報-入力ボタン情報チェック結果</returns>
        private CDtMessageBoxResultData deviceInformationCheck()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                CDtMessageBoxResultData checkResult = new CDtMessageBoxResultData();

                // ボタン名の入力が未入力、もしくは16バイトを超える場合
                checkResult = checkCharacterString(m_sendButtonData.MyButtonName, 2, 16);
                // The button name is checked first, against 2 lines of at most 16 bytes each. If
                // it fails, the comment is not checked.
                if (checkResult.MessageResult != DtMessageResult.None)
                {
                    return checkResult;
                }

                // ボタンコメントの入力が26バイトを超える場合
                checkResult = checkCharacterString(m_sendButtonData.MyButtonComment, 3, 26);

                // The comment uses 3 lines of 26 bytes, and its result is returned as it is. An
                // empty comment passes, because checkCharacterString only rejects emptiness for
                // the name.
                return checkResult;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 文字列（ボタン名、ボタンコメント）のバイト数に関するチェックを行う
        /// </summary>
        /// <param name="i_character">チェック対象の文字列</param>
        /// <param name="i_limitedLineNum">制限行数(ボタン名:2行, ボタンコメント:3行)</param>
        /// <param name="i_limitedCharNum">行あたりの制限バイト数(ボタン名:16バイト, ボタンコメント:26バイト)</param>
        /// <returns>チェック結果</returns>
        private CDtMessageBoxResultData checkCharacterString(string i_character, int i_limitedLineNum, int i_limitedCharNum)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                CDtMessageBoxResultData checkResult = new CDtMessageBoxResultData();

                // The line-limit argument also selects the field. The value 2 means the button
                // name, so an empty name is an error, while an empty comment returns the default
                // passing result.
                if (i_character == null || (i_character != null && i_character.Length == 0))
                {
                    if (i_limitedLineNum == 2)
                    {
                        checkResult = CDtBrowserMessageBoxHelper.ShowMessageBox(m_wizardWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0006", CDtBrowserErrorCodeManager.Instance.GetProperty("021")));
                        
                    }
                    return checkResult;
                }

                // Splits on LF and CRLF, and the line count includes empty pieces. For example,
                // "AB" followed by a trailing newline gives two lines, "AB" and "".
                string[] aryCharacter = i_character.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.None);

                // A three-line button name exceeds the limit of 2 and gets the name-specific
                // message. Otherwise the comment message is used.
                if (aryCharacter.Length > i_limitedLineNum)
                {
                    if (i_limitedLineNum == 2)
                    {
                        checkResult = CDtBrowserMessageBoxHelper.ShowMessageBox(m_wizardWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0006", CDtBrowserErrorCodeManager.Instance.GetProperty("022")));
                        
                    }
                    else
                    {
                        checkResult = CDtBrowserMessageBoxHelper.ShowMessageBox(m_wizardWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0034", CDtBrowserErrorCodeManager.Instance.GetProperty("023")));
                        
                    }
                    return checkResult;
                }

                // The counter and the list of unsendable elements are not reset per line. They
                // gather problems from all lines and are reported once, after the last line.
                string strNotSendable = null;
                int i = 0;
                for (int line = 0; line < aryCharacter.Length; line++)
                {
                    // 文字間の文字数も考慮したの文字数でカウント
                    StringInfo stInfo = new StringInfo(aryCharacter[line]);

                    // バイト数カウント
                    int byteCount = 0;
                    // Counting is per text element, so a surrogate pair or a combining sequence is
                    // converted and counted as one unit. The byte count restarts at zero for each
                    // line, so the limit applies per line.
                    for (int textCount = 0; textCount < stInfo.LengthInTextElements; textCount++)
                    {
                        try
                        {
                            // Each element is taken as UTF-16 bytes and converted from
                            // OriginalCode to ConvertEnc. An element that ConvertEnc cannot
                            // represent can raise EncoderFallbackException here.
                            byte[] convertByte = Encoding.Convert(m_logicViewModel.InputBarManager.OriginalCode, m_logicViewModel.InputBarManager.ConvertEnc, Encoding.Unicode.GetBytes(stInfo.SubstringByTextElements(textCount, 1)));
                            string strConvert = m_logicViewModel.InputBarManager.ConvertEnc.GetString(convertByte);
                            // Adds the element's byte length in ConvertEnc. For a 16-byte name
                            // line, 16 one-byte characters pass and the 17th fails. If each
                            // character takes two bytes, 8 pass and the 9th brings the total to
                            // 18.
                            byteCount = byteCount + m_logicViewModel.InputBarManager.ConvertEnc.GetByteCount(strConvert);

                            // The first overflow returns at once, even if unsendable elements were
                            // already collected. The byte-limit message therefore takes precedence
                            // over the unsendable-character message.
                            if (byteCount > i_limitedCharNum)
                            {
                                if (i_limitedLineNum == 2)
                                {
                                    checkResult = CDtBrowserMessageBoxHelper.ShowMessageBox(m_wizardWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0006", CDtBrowserErrorCodeManager.Instance.GetProperty("024")));
                                    
                                }
                                else
                                {
                                    checkResult = CDtBrowserMessageBoxHelper.ShowMessageBox(m_wizardWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0034", CDtBrowserErrorCodeManager.Instance.GetProperty("025")));
                                    
                                }
                                return checkResult;
                            }
                        }
                        catch (EncoderFallbackException eEx)
                        {
                            // An element that cannot be encoded is recorded and scanning
                            // continues. Because the exception comes before the addition, such an
                            // element adds nothing to the byte count.
                            CDtDefines.Logger.LogErrorException(eEx);

                            i = i + 1;
                            if (i == 1)
                            {
                                strNotSendable = stInfo.SubstringByTextElements(textCount, 1);
                            }
                            else
                            {
                                // Elements are joined with single spaces. Two bad elements X and Y
                                // end up as "X Y" in the message.
                                strNotSendable = strNotSendable + " " + stInfo.SubstringByTextElements(textCount, 1);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any other conversion failure shows a generic message, chosen by
                            // field through the error code, and stops the check.
                            CDtDefines.Logger.LogErrorException(ex);
                            if (i_limitedLineNum == 2)
                            {
                                checkResult = CDtBrowserMessageBoxHelper.ShowMessageBox(m_wizardWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("026")));
                                
                            }
                            else
                            {
                                checkResult = CDtBrowserMessageBoxHelper.ShowMessageBox(m_wizardWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("027")));
                                
                            }
                            return checkResult;
                        }
                    }
                    // This is evaluated after each line's inner loop, so it also fires when the
                    // last line is empty. Unsendable elements from earlier lines are reported only
                    // once the final line has been scanned.
                    if (line == aryCharacter.Length - 1 && i != 0)
                    {
                        if (i_limitedLineNum == 2)
                        {
                            checkResult = CDtBrowserMessageBoxHelper.ShowMessageBox(m_wizardWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0035", strNotSendable, CDtBrowserErrorCodeManager.Instance.GetProperty("028")));
                            
                        }
                        else
                        {
                            checkResult = CDtBrowserMessageBoxHelper.ShowMessageBox(m_wizardWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0036", strNotSendable, CDtBrowserErrorCodeManager.Instance.GetProperty("029")));
                            
                        }
                        return checkResult;
                    }
                }
                
                // Reached only if no line was too long, there were not too many lines, and no
                // element failed to encode.
                return checkResult;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 入力ボタン情報-送信先格納情報チェック
        /// </summary>
        /// <returns>入力ボタン情報-送信先格納情報チェック結果</returns>
        private CDtMessageBoxResultData sourceFolderCheck()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The storage-folder checks branch on SendFolderType first. The user ID and
                // password checks after the branch apply to both local and server folders.
                CDtMessageBoxResultData checkResult = new CDtMessageBoxResultData();

                // 格納対象
                if (m_sendButtonData.SendFolderType.Equals(CDtSBSettingSendDataConstants.SEND_FOLDER_TYPE_LOCAL))
                {
                    // ローカル：フォルダパスが入力されていません。
                    if (string.IsNullOrEmpty(m_sendButtonData.LocalFolderPath))
                    {
                        // In local mode the folder path must not be empty.
                        checkResult = CDtBrowserMessageBoxHelper.ShowMessageBox(m_wizardWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0007", CDtBrowserErrorCodeManager.Instance.GetProperty("031")));
                        
                        return checkResult;
                    }

                    // IPアドレス、および FQDNアドレスの入力されていない場合
                    if (string.IsNullOrEmpty(m_sendButtonData.IpAddressText) && string.IsNullOrEmpty(m_sendButtonData.FqdnText))
                    {
                        // Either an IP address or an FQDN is enough. Only when both are empty does
                        // the check fail.
                        checkResult = CDtBrowserMessageBoxHelper.ShowMessageBox(m_wizardWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0007", CDtBrowserErrorCodeManager.Instance.GetProperty("135")));
                        
                        return checkResult;
                    }

                    // The local path is trimmed only after the emptiness test. A whitespace-only
                    // path is therefore not caught as empty, and it fails the Directory.Exists
                    // test instead.
                    m_sendButtonData.LocalFolderPath = m_sendButtonData.LocalFolderPath.Trim();

                    // ローカル：存在チェック
                    if (!Directory.Exists(m_sendButtonData.LocalFolderPath))
                    {
                        // A path that does not exist on disk is reported with error code 133.
                        checkResult = CDtBrowserMessageBoxHelper.ShowMessageBox(m_wizardWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_NTF_0001", CDtBrowserErrorCodeManager.Instance.GetProperty("133")));
                        
                        return checkResult;
                    }

                    // ローカル：共有フォルダを格納対象に指定しているかチェック
                    if (!CDtSBSettingSetSourceFolderPageView.IsShareFolder(m_sendButtonData.LocalFolderPath))
                    {
                        // 指定したフォルダは共有フォルダではありません。
                        checkResult = CDtBrowserMessageBoxHelper.ShowMessageBox(m_wizardWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0032", CDtBrowserErrorCodeManager.Instance.GetProperty("134")));
                        
                        return checkResult;
                    }

                    //ローカル：WIA未対応文字チェック
                    checkResult = checkEncodingConvertString(m_sendButtonData.LocalFolderPath, "MG_SND_0038");
                    // The local path must also convert cleanly into ConvertEnc. Passing
                    // MG_SND_0038 makes checkEncodingConvertString use error code 043.
                    if (checkResult.MessageResult != DtMessageResult.None)
                    {
                        return checkResult;
                    }

                    // 修正かつ､格納先に変更が加えられている場合
                    if (this.m_sendButtonData.OriginalSendButtonData != null)
                    {
                        // Runs only in edit mode, when original data exists. The original path is
                        // taken from the original's own folder type, so changing from server to
                        // local is also compared against the old server path.
                        string originalSendFolderPath;
                        if (this.m_sendButtonData.OriginalSendButtonData.SendFolderType.Equals(CDtSBSettingSendDataConstants.SEND_FOLDER_TYPE_LOCAL))
                        {
                            originalSendFolderPath = this.m_sendButtonData.OriginalSendButtonData.LocalFolderPath;
                        }
                        else
                        {
                            originalSendFolderPath = this.m_sendButtonData.OriginalSendButtonData.ServerFolderPath;
                        }

                        // The paths are compared with an ordinal, case-insensitive comparison. A
                        // path that differs only in letter case counts as unchanged and skips the
                        // existing-data check.
                        if (!this.m_sendButtonData.LocalFolderPath.Equals(originalSendFolderPath, StringComparison.OrdinalIgnoreCase))
                        {
                            // 格納対象のフォルダが変更されている場合で､既存データが有る場合
                            bool exists = false;
                            IXPathNavigable xmlDoc = CDtAccessRightsConstants.ReadFileNameRestrictXml();
                            // Looks under the old folder, in the subfolder named
                            // DEVICE_FOLDER_NAME_HEADER followed by this input button's UUID. Any
                            // entry that GetFilesHotFolder returns blocks the change of storage
                            // folder.
                            ArrayList hotFolders = CDtAccessRightsConstants.GetFilesHotFolder(originalSendFolderPath + System.IO.Path.DirectorySeparatorChar.ToString() + CDtBrowserDataFileConstants.DEVICE_FOLDER_NAME_HEADER + this.m_sendButtonData.InputButtonUuid, xmlDoc, false);
                            if (hotFolders != null && hotFolders.Count > 0)
                            {
                                exists = true;
                            }
                            if (exists)
                            {
                                // ローカル：存在チェックエラー
                                checkResult = CDtBrowserMessageBoxHelper.ShowMessageBox(m_wizardWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0015", CDtBrowserErrorCodeManager.Instance.GetProperty("032")));
                                
                                // Existing files under the old location make the local change fail
                                // with error code 032.
                                return checkResult;
                            }
                        }
                    }
                }
                else
                {
                    // サーバー：フォルダパスが入力されていません。
                    if (string.IsNullOrEmpty(m_sendButtonData.ServerFolderPath))
                    {
                        // In server mode the folder path must not be empty.
                        checkResult = CDtBrowserMessageBoxHelper.ShowMessageBox(m_wizardWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0007", CDtBrowserErrorCodeManager.Instance.GetProperty("033")));
                        
                        return checkResult;
                    }

                    // Trimmed and then tested again, so a path made only of whitespace is reported
                    // as empty with error code 034.
                    m_sendButtonData.ServerFolderPath = m_sendButtonData.ServerFolderPath.Trim();

                    // サーバー：フォルダパスが入力されていません。
                    if (string.IsNullOrEmpty(m_sendButtonData.ServerFolderPath))
                    {
                        checkResult = CDtBrowserMessageBoxHelper.ShowMessageBox(m_wizardWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0007", CDtBrowserErrorCodeManager.Instance.GetProperty("034")));
                        
                        return checkResult;
                    }

                    // サーバー：IPアドレス、および FQDNアドレスの入力されていない場合
                    if (string.IsNullOrEmpty(m_sendButtonData.IpAddressText) && string.IsNullOrEmpty(m_sendButtonData.FqdnText))
                    {
                        // Unlike the local branch, the IP/FQDN test here runs after trimming, but
                        // the rule is the same: at least one of the two must be entered.
                        checkResult = CDtBrowserMessageBoxHelper.ShowMessageBox(m_wizardWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0007", CDtBrowserErrorCodeManager.Instance.GetProperty("136")));
                        return checkResult;
                    }

                    // サーバー：存在チェック
                    if (!Directory.Exists(m_sendButtonData.ServerFolderPath))
                    {
                        // A server path that does not exist is reported with error code 131.
                        checkResult = CDtBrowserMessageBoxHelper.ShowMessageBox(m_wizardWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_NTF_0001", CDtBrowserErrorCodeManager.Instance.GetProperty("131")));

                        return checkResult;
                    }

                    // サーバー：共有フォルダを格納対象に指定しているかチェック
                    if (!CDtAccessRightsDialogConstants.IsShareFolder(m_sendButtonData.ServerFolderPath, false))
                    {
                        // 指定したフォルダは共有フォルダではありません。
                        checkResult = CDtBrowserMessageBoxHelper.ShowMessageBox(m_wizardWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0032", CDtBrowserErrorCodeManager.Instance.GetProperty("132")));

                        // A server path that exists but is not shared is rejected with error code
                        // 132.
                        return checkResult;
                    }

                    // 格納対象が共有化できる基本情報フォルダを登録できるかをチェックする
                    CDtResultData checkHotFolderResultData = CDtAccessRightsDialogConstants.CheckHotFolderPathValid(m_sendButtonData.ServerFolderPath);
                    // CheckHotFolderPathValid supplies its own message data on error, and that
                    // data is shown unchanged.
                    if (checkHotFolderResultData.Result.Equals(DtResultType.Error))
                    {
                        checkResult = CDtBrowserMessageBoxHelper.ShowMessageBox(m_wizardWindow, checkHotFolderResultData.ErrorMessageData);
                        
                        return checkResult;
                    }

                    //サーバー：WIA未対応文字チェック
                    checkResult = checkEncodingConvertString(m_sendButtonData.ServerFolderPath, "MG_SND_0038");
                    // The server path must convert cleanly into ConvertEnc, and MG_SND_0038
                    // selects error code 043.
                    if (checkResult.MessageResult != DtMessageResult.None)
                    {
                        return checkResult;
                    }

                    // 修正かつ､格納先に変更が加えられている場合
                    if (m_sendButtonData.OriginalSendButtonData != null)
                    {
                        // This is the same edit-mode change check as the local branch, applied to
                        // the server path.
                        string originalSendFolderPath;
                        if (m_sendButtonData.OriginalSendButtonData.SendFolderType.Equals(CDtSBSettingSendDataConstants.SEND_FOLDER_TYPE_LOCAL))
                        {
                            originalSendFolderPath = m_sendButtonData.OriginalSendButtonData.LocalFolderPath;
                        }
                        else
                        {
                            originalSendFolderPath = m_sendButtonData.OriginalSendButtonData.ServerFolderPath;
                        }

                        if (!m_sendButtonData.ServerFolderPath.Equals(originalSendFolderPath, StringComparison.OrdinalIgnoreCase))
                        {
                            // 格納対象のフォルダが変更されている場合で､既存データが有る場合
                            bool exists = false;
                            IXPathNavigable xmlDoc = CDtAccessRightsConstants.ReadFileNameRestrictXml();
                            // Existing files in the old location's device subfolder block the
                            // change, reported with error code 035.
                            ArrayList hotFolders = CDtAccessRightsConstants.GetFilesHotFolder(originalSendFolderPath + System.IO.Path.DirectorySeparatorChar.ToString() + CDtBrowserDataFileConstants.DEVICE_FOLDER_NAME_HEADER + m_sendButtonData.InputButtonUuid, xmlDoc, false);
                            if (hotFolders != null && hotFolders.Count > 0)
                            {
                                exists = true;
                            }
                            if (exists)
                            {
                                // サーバー：存在チェックエラー
                                checkResult = CDtBrowserMessageBoxHelper.ShowMessageBox(m_wizardWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0015", CDtBrowserErrorCodeManager.Instance.GetProperty("035")));
                                
                                return checkResult;
                            }
                        }
                    }
                }

                // ユーザーIDが入力されていない場合
                if (m_sendButtonData.SendFolderUID == null || (m_sendButtonData.SendFolderUID != null && m_sendButtonData.SendFolderUID.Length == 0))
                {
                    // The user ID is required for both folder types.
                    checkResult = CDtBrowserMessageBoxHelper.ShowMessageBox(m_wizardWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0007", CDtBrowserErrorCodeManager.Instance.GetProperty("036")));
                    
                    return checkResult;
                }

                //WIA未対応文字チェック
                checkResult = checkEncodingConvertString(m_sendButtonData.SendFolderUID, "MG_SND_0037");
                // The encoding check runs only after the emptiness test, so StringInfo never
                // receives null. MG_SND_0037 leads to error code 042.
                if (checkResult.MessageResult != DtMessageResult.None)
                {
                    return checkResult;
                }

                // The length is measured in text elements, not in bytes or UTF-16 units. A
                // 101-element user ID fails, and exactly 100 passes.
                StringInfo stInfo = new StringInfo(m_sendButtonData.SendFolderUID);

                // ユーザーIDの入力文字数が100文字を超える場合
                if (stInfo.LengthInTextElements > 100)
                {
                    checkResult = CDtBrowserMessageBoxHelper.ShowMessageBox(m_wizardWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0012", CDtBrowserErrorCodeManager.Instance.GetProperty("037")));
                    
                    return checkResult;
                }

                // パスワードが入力されていない場合
                if (m_sendButtonData.SendFolderPass == null || (m_sendButtonData.SendFolderPass != null && m_sendButtonData.SendFolderPass.Length == 0))
                {
                    // The password must not be empty. Unlike the user ID, it is not run through
                    // the encoding check.
                    checkResult = CDtBrowserMessageBoxHelper.ShowMessageBox(m_wizardWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0007", CDtBrowserErrorCodeManager.Instance.GetProperty("038")));
                    
                    return checkResult;
                }

                // The password uses the same 100-text-element limit as the user ID.
                stInfo = new StringInfo(m_sendButtonData.SendFolderPass);

                // パスワードの入力文字数が100文字を超える場合
                if (stInfo.LengthInTextElements > 100)
                {
                    checkResult = CDtBrowserMessageBoxHelper.ShowMessageBox(m_wizardWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_SND_0013", CDtBrowserErrorCodeManager.Instance.GetProperty("039")));
                    
                    return checkResult;
                }

                // Returns the result of the user ID encoding check, which is the passing result
                // once every later test has passed.
                return checkResult;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// WIA環境でのエンコード・コンバートのチェックを行います。
        /// </summary>
        /// <param name="i_checkString">チェック対象文字列</param>
        /// <param name="i_errorMsgID">エラーメッセージID</param>
        /// <returns>チェック結果</returns>
        private CDtMessageBoxResultData checkEncodingConvertString(string i_checkString, string i_errorMsgID)
        {
            // Stays the default passing result unless a conversion problem is found.
            CDtMessageBoxResultData checkResult = new CDtMessageBoxResultData();

            // A null string would make StringInfo throw ArgumentNullException. Every caller here
            // first ensures the value is not null or empty.
            StringInfo stInfo = new StringInfo(i_checkString);
            string strNotSendable = null;
            int i = 0;
            for (int count = 0; count < stInfo.LengthInTextElements; count++)
            {
                try
                {
                    // The check depends only on whether this conversion throws. The converted text
                    // is not measured.
                    byte[] convertByte = Encoding.Convert(m_logicViewModel.InputBarManager.OriginalCode, m_logicViewModel.InputBarManager.ConvertEnc, Encoding.Unicode.GetBytes(stInfo.SubstringByTextElements(count, 1)));
                    string strConvert = m_logicViewModel.InputBarManager.ConvertEnc.GetString(convertByte);
                }
                catch (EncoderFallbackException eEx)
                {
                    // Unencodable elements are collected and space-separated, as in
                    // checkCharacterString, and scanning continues past them.
                    CDtDefines.Logger.LogErrorException(eEx);

                    i = i + 1;
                    if (i == 1)
                    {
                        strNotSendable = stInfo.SubstringByTextElements(count, 1);
                    }
                    else
                    {
                        strNotSendable = strNotSendable + " " + stInfo.SubstringByTextElements(count, 1);
                    }
                }
                catch (Exception ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    // Any other exception shows a generic message with error code 041 and stops at
                    // once.
                    checkResult = CDtBrowserMessageBoxHelper.ShowMessageBox(m_wizardWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("041")));
                    
                    return checkResult;
                }

                // The report is made only after the last element. An empty string never enters the
                // loop, so it passes.
                if (count == stInfo.LengthInTextElements - 1 && i != 0)
                {
                    string errorCode = "042";
                    // The error code follows the message ID: MG_SND_0038 gives 043, and any other
                    // ID gives 042.
                    if (i_errorMsgID == "MG_SND_0038")
                    {
                        errorCode = "043";
                    }
                    checkResult = CDtBrowserMessageBoxHelper.ShowMessageBox(m_wizardWindow, CDtBrowserMessageBoxHelper.GetMessageData(i_errorMsgID, strNotSendable, CDtBrowserErrorCodeManager.Instance.GetProperty(errorCode)));
                    
                    return checkResult;
                }
            }

            // Reached when every element converted without error.
            return checkResult;
        }

        #endregion プライベートメソッド
    }
}
