/*
 * Sends a list of files to an external mail program as attachments. It also reads and writes the
 * mail-specific icon settings (conversion type and file size limit) in XML definition elements.
 * MailByShortcut writes one shortcut file per view item and passes those paths to Mail. Mail then
 * runs attachmentFileCheck, which converts IWE targets to PDF and copies IWB targets when needed.
 * Mail next checks the total size against the limit, asking the user on excess, and writes the
 * final path list to an XML file whose path StartMailProcess hands to the mail executable. Icon
 * creation uses the shared default icon set through SetDefaultIconInfo on the single instance from
 * GetInstance.
 */
namespace Selnevel.elroVo.Browser.Output.Mail
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.Security;
    using System.Security.Permissions;
    using System.Xml;
    using System.Xml.XPath;

    using Selnevel.iW.Common.Library.Data;
    using Selnevel.iW.Common.Library.IO;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.Browser.Common;
    using Selnevel.elroVo.Browser.ViewModel.Common;
    using Selnevel.elroVo.Browser.ViewModel.Logic;
    using Selnevel.elroVo.Library.UI;

    /// <summary>
    /// メールの管理クラスです。
    /// </summary>
    public class CDtOutputMailManager : CDtOutputBaseManager
    {
        #region MEMBER
        /// <summary>
        /// OutputDefXMLのConvertTypeノードのテキストです。
        /// </summary>
        private const string OUTPUT_XMLNODE_CONVERT = "ConvertType";

        /// <summary>
        /// OutputDefXMLのFileSizeLimitノードのテキストです。
        /// </summary>
        private const string OUTPUT_XMLNODE_FILE_SIZE_LIMIT = "FileSizeLimit";

        /// <summary>
        /// MAPIメール起動exeのファイル名です。
        /// </summary>
        private const string MAPIMAIL_NAME = "elroVo.Browser.SimpleMAPIMail.exe";

        /// <summary>
        /// アイコンの追加時に使用するデフォルトアイコン情報を定義します。
        /// </summary>
        private CDtOutputMailIconInfo m_defaultIconInfo;
        #endregion

        #region FIELD
        /// <summary>
        /// Shared by static and instance members alike; each method logs its start in the try and
        /// its end in the finally, so the end entry is written even when the method throws.
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("MOM");

        /// <summary>
        /// CDtOutputMailManagerのインスタンス
        /// </summary>
        private static CDtOutputMailManager s_outputMailManager = null;
        #endregion

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        private CDtOutputMailManager()
        {
        }

        /// <summary>
        /// インスタンスを取得します。
        /// </summary>
        ///
        /// <returns>CDtOutputMailManagerのインスタンス</returns>
        public static CDtOutputMailManager GetInstance()
        {
            // The first call creates the instance and every later call returns that same object,
            // so the default icon info set on it is seen by all callers.
            if (s_outputMailManager == null)
            {
                s_outputMailManager = new CDtOutputMailManager();
            }

            return s_outputMailManager;
        }

        /// <summary>
        /// アイコンの追加時に使用するデフォルトアイコン情報を設定します。
        /// </summary>
        /// <param name="i_iconInfo">アイコン情報</param>
        public void SetDefaultIconInfo(CDtOutputMailIconInfo i_iconInfo)
        {
            // The reference is stored as given; passing null makes CreateIconInfo fall back to
            // building icon info from the basic XML again.
            m_defaultIconInfo = i_iconInfo;
        }

        /// <summary>
        /// アイコン情報を生成します。
        /// </summary>
        /// <param name="i_basicXml">ベースXML</param>
        ///
        /// <returns>CDtOutputMailIconInfoのインスタンス</returns>
        public CDtOutputMailIconInfo CreateIconInfo(IXPathNavigable i_basicXml)
        {
            try
            {
                s_logger.LogFunctionStart(
                              System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                              System.Reflection.MethodBase.GetCurrentMethod().Name);

                // Without a default, a fresh object is filled from the basic XML only, and its Id
                // is whatever SetBasicIconInfoFromXml leaves there.
                if (m_defaultIconInfo == null)
                {
                    CDtOutputMailIconInfo info = new CDtOutputMailIconInfo();
                    this.SetBasicIconInfoFromXml(info, i_basicXml);
                    return info;
                }

                // Works on the object Clone returns rather than on m_defaultIconInfo itself, and
                // clears Id so the caller assigns its own, as CreateIcon does with its fixed
                // button Id.
                CDtOutputMailIconInfo mailInfo = m_defaultIconInfo.Clone() as CDtOutputMailIconInfo;
                mailInfo.Id = string.Empty;
                return mailInfo;
            }
            finally
            {
                s_logger.LogFunctionEnd(
                              System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                              System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 指定ファイルをメールに設定します。
        /// </summary>
        /// <param name="i_fileNameList">ファイル名リスト</param>
        /// <param name="i_fileSizeLimit">各ファイルのファイルサイズ上限値</param>
        /// <param name="i_logicVM">ファイルサイズ超過時メッセージ出力用ロジックVM</param>
        [SecurityCritical]
        public static void Mail(
                            IList<string> i_fileNameList,
                            int i_fileSizeLimit,
                            CDtLogicViewModel i_logicVM
                            )
        {
            try
            {
                // Logs the attachment count, or 0 when the list is null, before any argument check
                // runs.
                s_logger.LogFunctionStart(
                              System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                              System.Reflection.MethodBase.GetCurrentMethod().Name,
                              "AttachmentCount={0}",
                              new object[] { i_fileNameList != null ? i_fileNameList.Count : 0 });

                // ValidateArgument is reached only when an argument is null, and its result
                // replaces that argument; the same pattern guards i_logicVM below.
                if (i_fileNameList == null)
                {
                    i_fileNameList = CDtBrowserUtility.ValidateArgument<IList<string>>(i_fileNameList, "i_fileNameList");
                }

                if (i_logicVM == null)
                {
                    i_logicVM = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicVM, "i_logicVM");
                }

                IList<string> fileNameList = new List<string>();

                // The empty list from the previous line is replaced at once. The checked list can
                // differ from the input: IWE paths become converted PDF paths, and IWB paths may
                // become temporary copies.
                fileNameList = attachmentFileCheck(i_fileNameList, i_logicVM);

                // ファイルサイズ判定
                if (i_fileSizeLimit != 0)
                {
                    long allTotalFileSize = 0;

                    // A limit of 0 skips this loop and the prompt entirely. A path that no longer
                    // exists makes FileInfo.Length throw, which the handler below wraps with code
                    // 007.
                    foreach (string filePath in fileNameList)
                    {
                        // ファイルサイズ取得
                        FileInfo fileInfo = new FileInfo(filePath);

                        // 最新のファイルサイズ判定を行う為、FileInfoのRefreshを行う。
                        fileInfo.Refresh();

                        // Sizes are summed over all attachments, not checked per file. Example:
                        // with a limit of 1000, the cap is 1000 * 1024 = 1,024,000 bytes, and
                        // three files of 400, 300 and 500 KB total 1,228,800 bytes, which exceeds
                        // it and triggers the prompt.
                        allTotalFileSize += fileInfo.Length;
                    }

                    // 1024byte => 1 KBとして計算
                    long fileSizeLimitByte = i_fileSizeLimit * 1024;

                    // 添付するファイルサイズがファイルサイズ上限値を超えている場合はエラーメッセージを表示
                    if (allTotalFileSize > fileSizeLimitByte)
                    {
                        // メッセージの表示
                        CDtMessageData message = CDtBrowserMessageBoxHelper.GetMessageData("MG_OTB_0162", i_fileSizeLimit);
                        // Only a Yes answer continues and sends the oversized set; any other
                        // result cleans up and returns without starting the mail process.
                        if (DtMessageResult.Yes != CDtBrowserMessageBoxHelper.ShowMessageBox(i_logicVM.Agent.OwnerWindow, message).MessageResult)
                        {
                            // Each manager receives the full attachment list, and which of those
                            // paths it treats as its own temporary folders is decided inside that
                            // manager.
                            CDtOutputBarCommon.DeleteSpecifiedTemporaryFolder(fileNameList);
                            CDtIwePdfManager.DeleteSpecifiedTemporaryFolder(fileNameList);
                            CDtFaxLibPdfManager.DeleteSpecifiedTemporaryFolder(fileNameList);
                            CDtConvertPdfManager.DeleteSpecifiedTemporaryFolder(fileNameList);
                            // This clears the list built by attachmentFileCheck, not the caller's
                            // i_fileNameList.
                            fileNameList.Clear();
                            return;
                        }
                    }
                }

                // The attachment paths are written to an XML file under the shortcut-mail temp
                // folder; only that file's path reaches the external process.
                string mailConvertListFilePath = CDtOutputBarCommon.CreateMailConvertFilePathXmlFile(fileNameList, CDtOutputBarCommon.GetShortcutMailTempFolderPath());

                StartMailProcess(mailConvertListFilePath);
            }
            catch (Exception e)
            {
                // CDtOutputBarException raised by attachmentFileCheck already carries its own
                // message and code, so it passes through unchanged. Anything else is logged and
                // wrapped with code 007 and MG_OTB_0030.
                if (e is CDtOutputBarException)
                {
                    throw;
                }

                s_logger.LogErrorException(e);
                string errorCode = CDtOutputBarException.GetErrorCode("007");

                throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0030", errorCode), errorCode);
            }
            finally
            {
                s_logger.LogFunctionEnd(
                              System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                              System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ショートカットファイルをメールに設定します。
        /// </summary>
        /// <param name="i_rootNode">ルートノード(i-Browser7.0から従来の製本ツリー構造を持っていた場合)</param>
        /// <param name="i_fileItemList">Windowsから送られてきた紙文書一覧List</param>
        /// <param name="i_fileSizeLimit">ファイルサイズ上限値</param>
        /// <param name="i_logicVM">ファイルサイズ超過時メッセージ出力用ロジックVM</param>
        [SecurityCritical]
        public static void MailByShortcut(string i_rootNode, IList<IDtViewItemInfo> i_fileItemList, int i_fileSizeLimit, CDtLogicViewModel i_logicVM)
        {
            try
            {
                s_logger.LogFunctionStart(
                                 System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                                 System.Reflection.MethodBase.GetCurrentMethod().Name);

                if (i_fileItemList == null)
                {
                    i_fileItemList = CDtBrowserUtility.ValidateArgument<IList<IDtViewItemInfo>>(i_fileItemList, "i_fileItemList");
                }

                // Holds one shortcut path per item in input order and is passed to Mail as its
                // attachment list.
                IList<string> filePathList = new Collection<string>();
                foreach (IDtViewItemInfo viewItemInfo in i_fileItemList)
                {
                    {
                        // Address is written into the shortcut as the item identifier, while
                        // FileLeafName becomes the file name on disk.
                        string idString = viewItemInfo.Address;
                        string leafName = viewItemInfo.FileLeafName;
                        string extensionName = null;

                        if (viewItemInfo.ViewItemType == DtFileType.Container)
                        {
                            // Container items get the .iwl extension, and every other item type
                            // gets .iwlf.
                            extensionName = ".iwl";
                        }
                        else
                        {
                            extensionName = ".iwlf";
                        }

                        // メール添付用の一時フォルダを管理する共通フォルダを取得する。
                        string shortcutMailFolderPath = CDtOutputBarCommon.GetShortcutMailTempFolderPath();

                        // 一時フォルダパス取得
                        string uniqueFolderPath = CDtOutputBarCommon.CreateUniqueFolder(shortcutMailFolderPath);

                        // ファイル名作成
                        string fullPath = uniqueFolderPath + System.IO.Path.DirectorySeparatorChar + leafName + extensionName;

                        // ファイル名のチェック
                        CDtBrowserCheckUtility.CheckItemName(fullPath);

                        // 一時フォルダにショートカットファイルを出力する。
                        s_logger.LogComment(15, "CreateFile:{0} at {1}", new object[] { fullPath, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name });
                        // CheckItemName runs first, so an invalid name stops here with
                        // CDtInvalidItemNameException before anything is written. Example: a
                        // container leaf "Report" yields "<unique folder>\Report.iwl".
                        CDtShortcutManager.WriteLocalShortcutFile(fullPath, i_rootNode, idString);

                        // 作成したショートカットファイルのパスを保持する。
                        filePathList.Add(fullPath);
                    }
                }

                // Mail reports its own failures as CDtOutputBarException, which the general
                // handler below rethrows as is.
                Mail(filePathList, i_fileSizeLimit, i_logicVM);
            }
            catch (PathTooLongException e)
            {
                // PathTooLongException derives from IOException, so this clause must stay above
                // the IOException one or it would never be reached; it maps to code 002.
                s_logger.LogErrorException(e);
                string errorCode = CDtOutputBarException.GetErrorCode("002");

                throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_FLV_0093", errorCode), errorCode);
            }
            catch (IOException e)
            {
                // Any other I/O failure while creating folders or writing shortcuts maps to code
                // 003.
                s_logger.LogErrorException(e);
                string errorCode = CDtOutputBarException.GetErrorCode("003");

                throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_FLV_0045", errorCode), errorCode);
            }
            catch (UnauthorizedAccessException e)
            {
                // Access-denied failures on the temp folder or shortcut file map to code 004.
                s_logger.LogErrorException(e);
                string errorCode = CDtOutputBarException.GetErrorCode("004");

                throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_FLV_0010", errorCode), errorCode);
            }
            catch (CDtInvalidItemNameException e)
            {
                // The invalid-name exception supplies its own display message data, so no error
                // code is generated here.
                s_logger.LogErrorException(e);
                throw new CDtOutputBarException(e.DisplayMessageData);
            }
            catch (Exception e)
            {
                // Exceptions already converted pass through untouched; all remaining ones are
                // logged and wrapped with code 001.
                if (e is CDtOutputBarException)
                {
                    throw;
                }

                s_logger.LogErrorException(e);
                string errorCode = CDtOutputBarException.GetErrorCode("001");

                throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0030", errorCode), errorCode);
            }
            finally
            {
                s_logger.LogFunctionEnd(
                                 System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                                 System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        #region Add,Edit,Createアイコン関連メソッド定義
        /// <summary>
        /// XML定義ファイルから生成したXmlElementから、アイコン情報を生成します。
        /// </summary>
        /// <param name="userNavi">ピボットチャート定義XMLから生成した、IXPathNavigableインタフェースを実装したXmlElementのインスタンス</param>
        /// <param name="basicNavi">デフォルトピボットチャート定義XMLから生成した、IXPathNavigableインスタンス</param>
        /// <returns>アイコン情報</returns>
        public override CDtOutputIconInfo CreateIcon(IXPathNavigable userNavi, IXPathNavigable basicNavi)
        {
            try
            {
                s_logger.LogFunctionStart(
                                 System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                                 System.Reflection.MethodBase.GetCurrentMethod().Name);

                // userNavi must be an XmlElement because child nodes are read directly; any other
                // navigable yields null.
                XmlElement mailElement = userNavi as XmlElement;
                if (mailElement == null)
                {
                    return null;
                }

                CDtOutputMailIconInfo iconInfo = null;

                // For the default work element, the icon info is built from the default or basic
                // XML and given the fixed Id. It is then written back into userNavi through
                // AddIcon, so the element is filled in rather than read.
                if (IsDefaultWorkXmlElement(mailElement))
                {
                    CDtOutputMailIconInfo addIconInfo = this.CreateIconInfo(basicNavi);
                    addIconInfo.Id = "FAX_RIBBONTAB_MAIL_BUTTON";

                    this.AddIcon(addIconInfo, userNavi, basicNavi);

                    iconInfo = addIconInfo;
                }
                else
                {
                    iconInfo = new CDtOutputMailIconInfo();

                    //// Basicの情報の設定
                    this.SetBasicIconInfoFromXml(iconInfo, basicNavi);
                    // basicNavi is read first and userNavi second into the same object, before the
                    // mail-specific children are parsed.
                    this.SetBasicIconInfoFromXml(iconInfo, userNavi);

                    //// Mail固有の属性を設定する

                    if (mailElement.HasChildNodes)
                    {
                        // Only children whose first child is a text node are read. Empty elements,
                        // or elements starting with other content, are skipped, and the current
                        // value is kept.
                        foreach (XmlNode node in mailElement.ChildNodes)
                        {
                            // Node names are compared with string.Equals, which is case-sensitive,
                            // so differently cased names are ignored like any unknown child.
                            XmlText nodeText = node.FirstChild as XmlText;

                            if (nodeText != null)
                            {
                                try
                                {
                                    if (node.Name.Equals(OUTPUT_XMLNODE_CONVERT))
                                    {
                                        // Enum.Parse ignores case here and also accepts numeric
                                        // text. An unrecognised name throws ArgumentException,
                                        // which is caught below and leaves ConvertType unchanged.
                                        iconInfo.ConvertType = (DtConvertType)Enum.Parse(typeof(DtConvertType), nodeText.Data, true);
                                    }
                                    else if (node.Name.Equals(OUTPUT_XMLNODE_FILE_SIZE_LIMIT))
                                    {
                                        // Parsed with the invariant culture to match how AddIcon
                                        // and EditIcon write it. Text like "abc" raises
                                        // FormatException, and "99999999999" raises
                                        // OverflowException; both leave FileSizeLimit unchanged.
                                        iconInfo.FileSizeLimit = int.Parse(nodeText.Data, CultureInfo.InvariantCulture);
                                    }
                                }
                                catch (ArgumentException e)
                                {
                                    // Errors are caught per child node, so one bad value is logged
                                    // and the remaining children are still read.
                                    s_logger.LogErrorException(e);
                                }
                                catch (FormatException e)
                                {
                                    s_logger.LogErrorException(e);
                                }
                                catch (OverflowException e)
                                {
                                    s_logger.LogErrorException(e);
                                }
                            }
                        }
                    }
                }

                // Null is returned only when userNavi is not an XmlElement; otherwise an icon info
                // is always returned.
                return iconInfo;
            }
            finally
            {
                s_logger.LogFunctionEnd(
                                 System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                                 System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// アイコン情報を、XML定義ファイルから生成したXmlElementへ設定します。
        /// </summary>
        /// <param name="addIconInfo">追加したいアイコン情報</param>
        /// <param name="userNavi">ピボットチャート定義XMLから生成した、IXPathNavigableインテーフェースを実装したXmlElementのインスタンス</param>
        /// <param name="basicNavi">デフォルトピボットチャート定義XMLから生成した、IXPathNavigableインスタンス</param>
        public override void AddIcon(CDtOutputIconInfo addIconInfo, IXPathNavigable userNavi, IXPathNavigable basicNavi)
        {
            try
            {
                s_logger.LogFunctionStart(
                                 System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                                 System.Reflection.MethodBase.GetCurrentMethod().Name);

                XmlElement mailElement = userNavi as XmlElement;
                CDtOutputMailIconInfo mailIconInfo = addIconInfo as CDtOutputMailIconInfo;

                // Both the element and the mail-specific icon type are required; otherwise the
                // method returns silently without changing the XML.
                if (mailElement == null || mailIconInfo == null)
                {
                    return;
                }

                //// Basicの情報の設定
                SetXmlFromBasicIconInfo(addIconInfo, mailElement);

                //// Mail固有の属性を設定する
                SetNode(OUTPUT_XMLNODE_CONVERT, mailIconInfo.ConvertType.ToString(), mailElement);
                // ConvertType is written as its enum name and FileSizeLimit with the invariant
                // culture, the forms CreateIcon parses back, so values survive a save and reload.
                SetNode(OUTPUT_XMLNODE_FILE_SIZE_LIMIT, mailIconInfo.FileSizeLimit.ToString(CultureInfo.InvariantCulture), mailElement);
            }
            finally
            {
                s_logger.LogFunctionEnd(
                                 System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                                 System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// アイコン情報を、XML定義ファイルから生成したXmlElementに変更します。
        /// </summary>
        /// <param name="editIconInfo">編集アイコン情報</param>
        /// <param name="userNavi">ピボットチャート定義XMLから生成した、IXPathNavigableインテーフェースを実装したXmlElementのインスタンス</param>
        public override void EditIcon(CDtOutputIconInfo editIconInfo, IXPathNavigable userNavi)
        {
            try
            {
                s_logger.LogFunctionStart(
                                 System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                                 System.Reflection.MethodBase.GetCurrentMethod().Name);

                XmlElement mailElement = userNavi as XmlElement;
                CDtOutputMailIconInfo mailIconInfo = editIconInfo as CDtOutputMailIconInfo;

                // Same type requirement as AddIcon; a mismatch leaves the element untouched
                // without error.
                if (mailElement == null || mailIconInfo == null)
                {
                    return;
                }

                //// Basicの情報の設定
                SetXmlFromBasicIconInfo(editIconInfo, mailElement);

                //// Mail固有の属性を設定する
                SetNode(OUTPUT_XMLNODE_CONVERT, mailIconInfo.ConvertType.ToString(), mailElement);
                // Writes the same two mail nodes in the same format as AddIcon, so edited and
                // newly added icons read back identically.
                SetNode(OUTPUT_XMLNODE_FILE_SIZE_LIMIT, mailIconInfo.FileSizeLimit.ToString(CultureInfo.InvariantCulture), mailElement);
            }
            finally
            {
                s_logger.LogFunctionEnd(
                                 System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                                 System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        /// <summary>
        /// 出力したファイルを使って、指定した処理を実行します。
        /// </summary>
        /// <param name="i_targetFileInfoXmlPath">出力したファイルパス</param>
        [SecurityCritical]
        [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
        private static void StartMailProcess(string i_targetFileInfoXmlPath)
        {
            // Starts the executable directly (UseShellExecute false), so FileName must be the
            // program path itself. The XML path is quoted so a path with spaces stays one
            // argument. The call does not wait for the process, so Mail returns as soon as it has
            // started.
            try
            {
                s_logger.LogFunctionStart(
                                 System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                                 System.Reflection.MethodBase.GetCurrentMethod().Name);

                //// フォルダ内に含まれるファイルを添付したメール作成を行うプロセスを起動する
                Process.Start(new ProcessStartInfo()
                {

                    FileName = CIwAppEnvironment.GetInstallPath() + MAPIMAIL_NAME,
                    UseShellExecute = false,
                    Arguments = "  \"" + i_targetFileInfoXmlPath + "\""

                });
            }
            catch (Exception e)
            {
                // The original exception is rethrown after logging, and Mail's handler then wraps
                // it with code 007.
                s_logger.LogErrorException(e);
                throw;
            }
            finally
            {
                s_logger.LogFunctionEnd(
                                 System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                                 System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// メールのファイルをチェックします
        /// </summary>
        /// <param name="i_fileNameList">ファイル名リスト</param>
        /// <param name="i_logicVM">ファイルサイズ超過時メッセージ出力用ロジックVM</param>
        /// <returns>添付ファイルリスト</returns>
        [SecurityCritical]
        private static IList<string> attachmentFileCheck(IList<string> i_fileNameList, CDtLogicViewModel i_logicVM)
        {
            // A new list is built, so the caller's list is never modified; each target adds
            // exactly one path or throws, keeping the input order and count.
            IList<string> fileNameList = new List<string>();

            // 出力対象が1ファイル変換コマンドからきている出力対象の可能性があるかを取得。

            CDtTreeItemViewModel selectNodeVm = i_logicVM.Agent.Browser.Status.SelectedNavigationNode;
            // Defaults to true, so when there is no selected node, no logical root, or the root is
            // not a cabinet, IWB files are attached in place without copying.
            bool fileDirectReference = true;
            if (selectNodeVm != null && selectNodeVm.LogicalRootNode != null)
            {
                CDtCabinet cabinet = selectNodeVm.LogicalRootNode.ViewItem as CDtCabinet;

                if (cabinet != null)
                {
                    fileDirectReference = cabinet.FileDirectReference;
                }
            }

            // 出力対象一覧を回す。
            foreach (string target in i_fileNameList)
            {
                // 出力対象がIWEの場合
                if (CDtBrowserCheckUtility.IsIwe(target))
                {
                    // 一時フォルダにPDFをCIWを作成する。
                    CDtResultData outPutResult = CDtIwePdfManager.Instance.Convert(target);
                    // A successful conversion must put the output path in DetailData as a string;
                    // a non-string value is treated as failure with code 005.
                    if (DtResultType.Success == outPutResult.Result)
                    {
                        // 戻り値は必ずstringにしていること。
                        string fileFullPath = outPutResult.DetailData as string;

                        if (fileFullPath != null)
                        {
                            fileNameList.Add(fileFullPath);
                        }
                        else
                        {
                            string errorCode = CDtOutputBarException.GetErrorCode("005");
                            throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0030", errorCode), errorCode);
                        }
                    }
                    else
                    {
                        // 複合の変換に失敗した場合は失敗メッセージを返却
                        throw new CDtOutputBarException(outPutResult.ErrorMessageData);
                    }
                }
                else if (CDtBrowserCheckUtility.IsIwb(target))
                {
                    // 出力対象がIWBの場合
                    try
                    {
                        // When the cabinet is not direct-reference, the file is copied into a
                        // fresh unique folder under its original name, overwriting any file
                        // already there.
                        if (!fileDirectReference)
                        {
                            // HddMgrに渡されていて、HddMgr上にあるファイルを上書きしたくないので、
                            // 一時フォルダにファイルをコピーして登録
                            string uniqueFolderPath = CDtOutputBarCommon.CreateUniqueFolder(CDtOutputBarCommon.GetShortcutMailTempFolderPath());
                            string fullPath = uniqueFolderPath + System.IO.Path.DirectorySeparatorChar + Path.GetFileName(target);
                            CIwFile.Copy(target, fullPath, true);
                            fileNameList.Add(fullPath);
                        }
                        else
                        {
                            // コピーは必要なし
                            fileNameList.Add(target);
                        }
                    }
                    catch (Exception e)
                    {
                        // Any failure in this branch, including creating the unique folder, is
                        // wrapped with code 006.
                        s_logger.LogErrorException(e);
                        string errorCode = CDtOutputBarException.GetErrorCode("006");
                        throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0030", errorCode), errorCode);
                    }
                }
                else
                {
                    // 出力対象がIWBでもIWEでもない
                    fileNameList.Add(target);
                }
            }

            // Entries are either converted PDF paths, temporary copies, or the original paths
            // unchanged.
            return fileNameList;
        }
    }
}
