/*
 * Carries a user's saved settings files from an earlier product version over to the current one
 * during an upgrade, with one public Edit method per settings file. Each method checks its
 * arguments and turns the previous version string into a number with
 * CDtBrowserUpgradeCommon.CheckPreviousVersion. It only touches its file when that number falls in
 * the range it handles; otherwise it reports success and changes nothing. The XML edits load the
 * user's file, often compare it with a bundled default file to add missing entries and to rename
 * or drop old ones, and then write it back through saveXml, which swaps a temporary file in place
 * of the original in one call. Files from the older version are found by putting the previous
 * version string in place of m_currentVersion in the current path, and the methods share no
 * mutable state besides that string and the logger.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.XPath;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.CommonUI.Controls.Ribbon.Dialog;

namespace Selnevel.elroVo.Browser.Upgrade
{
    /// <summary>
    /// It edits User Data saved to the specified file.
    /// </summary>
    public class CDtEditUserData
    {
        /// <summary> Logger </summary>
        private CIwLogger m_logger = CIwLogManager.GetLogger("MBU");

        /// <summary> Current version </summary>
        private string m_currentVersion;

        /// <summary> "xml extension" </summary>
        private const string EXTENSION_XML = ".xml";

        /// <summary> Class number </summary>
        private const int CLASS_NUM = 2;

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public CDtEditUserData()
        {
            // Builds "Major.Minor" with the invariant culture, so major 4 and minor 5 give "4.5"
            // whatever the user's locale. Several methods find the previous version's files by
            // replacing this text with i_previousVersion inside the current path. If the current
            // path does not contain this text, those replacements leave the path unchanged and the
            // method ends up reading the current version's own folder.
            m_currentVersion = string.Format(CultureInfo.InvariantCulture, "{0}.{1}", CIwAppEnvironment.GetProductInfo().MajorVersion, CIwAppEnvironment.GetProductInfo().MinorVersion);
        }
        #endregion

        #region Editor Methods

        /// <summary>
        /// SystemSetting.xmlを編集する
        /// </summary>
        /// <param name="i_currentFilePath">Current setting file path.</param>
        /// <param name="i_previousVersion">Previous version.</param>
        /// <returns> true:Success False:Fail</returns>
        public bool EditSystemSettingXml(string i_currentFilePath, string i_previousVersion)
        {
            // The try/finally pairs LogFunctionStart with LogFunctionEnd, so the end entry is
            // written on every exit: the normal return, each early false return and the handled
            // exceptions below. Every public Edit method follows the same pattern.
            try
            {
                m_logger.LogFunctionStart(string.Format("{0}.{1}", this.GetType().Name, CIwLogger.GetMethodName()));
                //// 引数チェック
                i_currentFilePath = i_currentFilePath ?? CDtBrowserUtility.ValidateArgument<string>(i_currentFilePath, "i_currentFilePath");
                i_previousVersion = i_previousVersion ?? CDtBrowserUtility.ValidateArgument<string>(i_previousVersion, "i_previousVersion");

                // CheckPreviousVersion maps the version string to a number. A result of 0 skips
                // all editing and the method still returns true, so a caller cannot tell a skipped
                // file from an edited one by the return value alone.
                double version = CDtBrowserUpgradeCommon.CheckPreviousVersion(i_previousVersion);
                if (version != 0)
                {
                    //// xmlファイルを読み込む
                    XmlDocument destinationXmlDocument = new XmlDocument();
                    // A missing user file counts as a failure here, unlike
                    // EditWorkingFolderHFListXml, which returns true in the same situation.
                    if (!File.Exists(i_currentFilePath))
                    {
                        // ファイルがない場合ここには処理なし
                        return false;
                    }

                    if (!CDtBrowserUpgradeCommon.LoadXml(ref destinationXmlDocument, i_currentFilePath))
                    {
                        return false;
                    }

                    // ルート要素を取得
                    XmlNode destinationRootNode = destinationXmlDocument.DocumentElement;
                    // The user file must have an Items root. Any other root is rejected before the
                    // default file is read, and nothing is written.
                    if (destinationRootNode == null || !destinationRootNode.Name.Equals("Items"))
                    {
                        return false;
                    }

                    // Entries in the bundled default file that the user file lacks are copied into
                    // the user file below, each with the default's property and value.
                    string defaultSystemSettingXmlPath = CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH + "DefaultSystemSetting.xml";
                    
                    // xmlファイルを読み込む
                    XmlDocument defaultSystemSettingDocument = new XmlDocument();
                    if (new CDtXmlFileAccess().LoadXmlFile(ref defaultSystemSettingDocument, defaultSystemSettingXmlPath))
                    {
                        return false;
                    }

                    // ルート要素を取得
                    XmlNode defaultSystemSettingRootNode = defaultSystemSettingDocument.DocumentElement;
                    // The default file must also have an Items root, since its children are
                    // matched one by one against the user's children on the property attribute.
                    if (defaultSystemSettingRootNode == null || !defaultSystemSettingRootNode.Name.Equals("Items"))
                    {
                        return false;
                    }

                    // 削除対象のノードリスト
                    IList<XmlNode> removeNodeList = new List<XmlNode>();
                    // These two flags let the Reserve ConvertedFile value conversion run at most
                    // once. The first is set after converting, or up front when the version number
                    // is 4.0 or more, so that no conversion happens at all. The second is set when
                    // the property had to be added from the default file, so the newly appended
                    // node, which already carries the default's value, is not run through
                    // bool.Parse when later inner scans reach it.
                    bool isAppendReserveConvertedFile = false;
                    bool isAppendReserveConvertedFileOnSearchConditionXml = false;

                    // Version3.6以降にバージョンアップしている場合は不要
                    if (version >= 4.0)
                    {
                        isAppendReserveConvertedFile = true;
                    }

                    // 動的Annotationの仕様変更により、設定項目は削除する
                    foreach (XmlElement defaultNode in defaultSystemSettingRootNode.ChildNodes)
                    {
                        // isCheck records whether the current default property already exists in
                        // the user file. Every child of both roots must be an element, because
                        // each foreach casts its nodes to XmlElement.
                        bool isCheck = false;
                        foreach (XmlElement destinationNode in destinationRootNode.ChildNodes)
                        {
                            // A node without a property attribute yields an empty string rather
                            // than null, so the Equals calls below always get a string to compare.
                            string propertyAttribute = destinationNode.GetAttribute("property");

                            // Nodes for the three annotation properties are queued for deletion
                            // wherever a scan meets them. The Contains check keeps a node from
                            // being queued twice when several outer passes reach it, which would
                            // otherwise make the later RemoveChild fail on a node already removed.
                            if (propertyAttribute.Equals("Drag Drop Annotation") || propertyAttribute.Equals("Annotation Convert Outer Paste") || propertyAttribute.Equals("Annotation Convert Output And Export"))
                            {
                                if (!removeNodeList.Contains(destinationNode))
                                {
                                    removeNodeList.Add(destinationNode);
                                }
                            }

                            // Version3.5の設定までReserve ConvertedFileが存在しないので追加する
                            if (propertyAttribute.Equals("Reserve ConvertedFile") && (!isAppendReserveConvertedFile && !isAppendReserveConvertedFileOnSearchConditionXml))
                            {
                                // The flag is set before the conversion, so only the first Reserve
                                // ConvertedFile node reached is converted, even if the file holds
                                // more than one.
                                isAppendReserveConvertedFile = true;

                                // Reserve ConvertedFileの値を数値に変更する
                                XmlNode reserveConvertedFileNode = destinationNode.GetAttributeNode("value");
                                // The stored value was a boolean string and is rewritten as an
                                // enum name: "True" becomes the name of DtReservedType.Native and
                                // "False" the name of DtReservedType.Pdf. bool.Parse accepts
                                // either letter case and surrounding white space, but any other
                                // text throws FormatException.
                                if (bool.Parse(reserveConvertedFileNode.InnerText))
                                {
                                    reserveConvertedFileNode.InnerText = DtReservedType.Native.ToString();
                                }
                                else
                                {
                                    reserveConvertedFileNode.InnerText = DtReservedType.Pdf.ToString();
                                }
                            }

                            // Matching is exact and case-sensitive on the property attribute. The
                            // break ends the scan, so user nodes after the match are checked for
                            // removal or conversion only in passes that reach them, such as the
                            // full scan made for a property the user file lacks.
                            if (propertyAttribute.Equals(defaultNode.GetAttribute("property")))
                            {
                                isCheck = true;
                                break;
                            }
                        }

                        if (!isCheck)
                        {
                            // A missing property is rebuilt as a new element with the default
                            // node's element name and only its property and value attributes; any
                            // other attributes on the default node are not copied. The node is
                            // created by the user's document because a node owned by the default
                            // document cannot be appended to it.
                            XmlNode newItemNode = destinationXmlDocument.CreateNode(XmlNodeType.Element, defaultNode.Name, null);
                            XmlAttribute newPropertyAttribute = destinationXmlDocument.CreateAttribute("property");
                            newPropertyAttribute.Value = defaultNode.GetAttribute("property");
                            newItemNode.Attributes.Append(newPropertyAttribute);
                            XmlAttribute newValueAttribute = destinationXmlDocument.CreateAttribute("value");
                            newValueAttribute.Value = defaultNode.GetAttribute("value");
                            newItemNode.Attributes.Append(newValueAttribute);
                            destinationRootNode.AppendChild(newItemNode);

                            // Version3.5以降の設定画面にReserve ConvertedFileがあるかチェック
                            if (newPropertyAttribute.Value.Equals("Reserve ConvertedFile"))
                            {
                                isAppendReserveConvertedFileOnSearchConditionXml = true;
                            }
                        }
                    }

                    // Removal waits until both loops finish, because ChildNodes is a live list and
                    // deleting while it is being enumerated would shift later nodes and could skip
                    // some of them.
                    foreach (XmlNode removeNode in removeNodeList)
                    {
                        destinationRootNode.RemoveChild(removeNode);
                    }

                    // Reached only after every check passed. Any earlier false return leaves the
                    // file on disk as it was, since all edits so far were made to the in-memory
                    // document.
                    if (!this.saveXml(destinationXmlDocument, i_currentFilePath))
                    {
                        return false;
                    }
                }

                return true;
            }
            catch (ArgumentException exception)
            {
                // Only these three exception types become a logged false. Others, such as
                // FormatException from bool.Parse or InvalidCastException from the XmlElement
                // casts, pass on to the caller after the end of the function is logged.
                m_logger.LogErrorException(exception);
                return false;
            }
            catch (InvalidOperationException exception)
            {
                m_logger.LogErrorException(exception);
                return false;
            }
            catch (NotSupportedException exception)
            {
                m_logger.LogErrorException(exception);
                return false;
            }
            finally
            {
                m_logger.LogFunctionEnd(string.Format("{0}.{1}", this.GetType().Name, CIwLogger.GetMethodName()));
            }
        }

        /// <summary>
        /// CheckoutFolderMgn.xmlを編集する
        /// </summary>
        /// <param name="i_currentFilePath">Current setting file path.</param>
        /// <param name="i_previousVersion">Previous version.</param>
        /// <param name="i_currentCheckoutFolderPath">Current Checkout folder path.</param>
        /// <returns> true:Success False:Fail</returns>
        public bool EditCheckoutFolderMgnXml(string i_currentFilePath, string i_previousVersion, string i_currentCheckoutFolderPath)
        {
            try
            {
                m_logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                //// 引数チェック
                i_currentFilePath = i_currentFilePath ?? CDtBrowserUtility.ValidateArgument<string>(i_currentFilePath, "i_currentFilePath");
                i_previousVersion = i_previousVersion ?? CDtBrowserUtility.ValidateArgument<string>(i_previousVersion, "i_previousVersion");
                i_currentCheckoutFolderPath = i_currentCheckoutFolderPath ?? CDtBrowserUtility.ValidateArgument<string>(i_currentCheckoutFolderPath, "i_currentCheckoutFolderPath");

                // A 0 means no migration. Otherwise the old file path is derived by replacing
                // every occurrence of m_currentVersion with i_previousVersion, e.g.
                // "...\4.5\x.xml" with previous "4.3" becomes "...\4.3\x.xml".
                double previousVersion = CDtBrowserUpgradeCommon.CheckPreviousVersion(i_previousVersion);
                if (previousVersion != 0)
                {
                    // 1つ前のバージョンのファイルパスを取得
                    string previousFilePath = i_currentFilePath.Replace(m_currentVersion, i_previousVersion);

                    // 一時フォルダからCheckout用フォルダにファイルのコピーを行う
                    if (previousVersion < 4.4)
                    {
                        // アップグレード前バージョンのチェックアウトフォルダパスが取得できるかチェック
                        if (!CDtBrowserUpgradeCommon.CheckFolderCopySpace(Path.GetDirectoryName(previousFilePath)))
                        {
                            // A false from CheckFolderCopySpace on the old folder stops the method
                            // before anything is copied.
                            return false;
                        }

                        // ショートカットファイルはダウングレードに対応できないため、チェックアウトパスにコピーする
                        if (!CDtBrowserUpgradeCommon.CopyDirectory(Path.GetDirectoryName(previousFilePath), Path.GetDirectoryName(i_currentFilePath), false, true, previousVersion, false))
                        {
                            // This first copy targets the folder holding i_currentFilePath, the
                            // file loaded below. The next copy fills i_currentCheckoutFolderPath,
                            // the folder whose files are later used to rewrite the old paths. The
                            // two calls differ in their target and in the third and fourth flags,
                            // whose meaning lies in CopyDirectory.
                            return false;
                        }

                        // アップグレード前バージョンのチェックアウトフォルダからCheckout用フォルダへ先頭文字大文字で移行する
                        if (!CDtBrowserUpgradeCommon.CopyDirectory(Path.GetDirectoryName(previousFilePath), i_currentCheckoutFolderPath, true, false, previousVersion, false))
                        {
                            // Before 4.4 the third argument of this copy is true, and from 4.4 on
                            // it is false. That flag and the space check are the only differences
                            // between the two branches.
                            return false;
                        }
                    }
                    else
                    {
                        // アップグレード前バージョンのチェックアウトフォルダパスが取得できるかチェック
                        if (!CDtBrowserUpgradeCommon.CheckFileCopySpace(previousFilePath))
                        {
                            // From 4.4 on, CheckFileCopySpace is given only the previous file
                            // itself, rather than its whole folder.
                            return false;
                        }

                        // ショートカットファイルはダウングレードに対応できないため、チェックアウトパスにコピーする
                        if (!CDtBrowserUpgradeCommon.CopyDirectory(Path.GetDirectoryName(previousFilePath), Path.GetDirectoryName(i_currentFilePath), false, true, previousVersion, false))
                        {
                            return false;
                        }

                        // アップグレード前バージョンのチェックアウトフォルダからCheckout用フォルダへ移行する
                        if (!CDtBrowserUpgradeCommon.CopyDirectory(Path.GetDirectoryName(previousFilePath), i_currentCheckoutFolderPath, false, false, previousVersion, false))
                        {
                            return false;
                        }
                    }

                    //// xmlファイルを読み込む
                    XmlDocument checkoutFolderMgnXmlDocument = new XmlDocument();
                    // The existence check runs after the copies, so it sees whatever they placed
                    // at i_currentFilePath.
                    if (!File.Exists(i_currentFilePath))
                    {
                        // ファイルがない場合ここには処理なし
                        return false;
                    }

                    if (!CDtBrowserUpgradeCommon.LoadXml(ref checkoutFolderMgnXmlDocument, i_currentFilePath))
                    {
                        return false;
                    }

                    XmlNode rootNode = checkoutFolderMgnXmlDocument.DocumentElement;
                    // The checkout file must have a checkout root. Any other root returns false
                    // after the folder copies have already been made.
                    if (rootNode == null || !rootNode.Name.Equals("checkout"))
                    {
                        return false;
                    }

                    // Checkoutフォルダに配置されたドキュメント、Checkoutフォルダパス、Checkoutパスを取得
                    List<string> documentPathList = new List<string>();
                    // Every file under the new checkout folder, at any depth, is a candidate for
                    // rewriting old paths. A missing folder makes Directory.GetFiles throw
                    // DirectoryNotFoundException, which is not among the caught types and so
                    // reaches the caller.
                    string[] documentPathArray = Directory.GetFiles(i_currentCheckoutFolderPath, "*", SearchOption.AllDirectories);
                    documentPathList.AddRange(documentPathArray);
                    // Each child of the root is cast to XmlElement, so the checkout root may hold
                    // only elements.
                    foreach (XmlElement checkoutFile in rootNode.ChildNodes)
                    {
                        string filePath = checkoutFile.GetAttribute("path");
                        foreach (string path in documentPathList)
                        {
                            string postFolderPath = getPostFolderPath(path);
                            // Matching uses only the last two path segments, compared
                            // case-insensitively. An old path "C:\Old\Docs\a.pdf" matches a new
                            // file "D:\New\Checkout\Docs\a.pdf" because both end in "\Docs\a.pdf".
                            // The first file in GetFiles order that matches wins, and entries that
                            // match nothing keep their old path.
                            if (filePath.EndsWith(postFolderPath, StringComparison.OrdinalIgnoreCase))
                            {
                                // バージョンアップ前のパスをバージョンアップ後のパスに更新
                                checkoutFile.SetAttribute("path", path);
                                break;
                            }
                        }

                        // Entries without a url attribute get both flags cleared to empty strings.
                        // Entries with one get filedirectreference="false" and
                        // checkinmanagement="true", the lower-case forms of bool.FalseString and
                        // bool.TrueString.
                        if (string.IsNullOrEmpty(checkoutFile.GetAttribute("url")))
                        {
                            checkoutFile.SetAttribute("filedirectreference", string.Empty);
                            checkoutFile.SetAttribute("checkinmanagement", string.Empty);
                        }
                        else
                        {
                            checkoutFile.SetAttribute("filedirectreference", bool.FalseString.ToLower(CultureInfo.InvariantCulture));
                            checkoutFile.SetAttribute("checkinmanagement", bool.TrueString.ToLower(CultureInfo.InvariantCulture));
                        }
                    }

                    // The rewritten checkout list replaces the file in one call through saveXml. A
                    // false here leaves the copied files in place.
                    if (!this.saveXml(checkoutFolderMgnXmlDocument, i_currentFilePath))
                    {
                        return false;
                    }
                }

                return true;
            }
            catch (ArgumentException exception)
            {
                m_logger.LogErrorException(exception);
                return false;
            }
            catch (PathTooLongException exception)
            {
                m_logger.LogErrorException(exception);
                return false;
            }
            catch (XmlException exception)
            {
                m_logger.LogErrorException(exception);
                return false;
            }
            finally
            {
                m_logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Fax送信で使用する[.abk]ファイルを移行する
        /// </summary>
        /// <param name="i_currentFilePath">Current setting file path.</param>
        /// <param name="i_previousVersion">Previous version.</param>
        /// <returns> true:Success False:Fail</returns>
        public bool EditFaxSendDialogSettingXml(string i_currentFilePath, string i_previousVersion)
        {
            // This method has no catch clauses, so any exception from the directory listing or the
            // copy goes to the caller once the end of the function is logged.
            try
            {
                m_logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                //// 引数チェック
                i_currentFilePath = i_currentFilePath ?? CDtBrowserUtility.ValidateArgument<string>(i_currentFilePath, "i_currentFilePath");
                i_previousVersion = i_previousVersion ?? CDtBrowserUtility.ValidateArgument<string>(i_previousVersion, "i_previousVersion");
                
                double version = CDtBrowserUpgradeCommon.CheckPreviousVersion(i_previousVersion);
                if (version != 0)
                {
                    // カレントのバージョンの「Profile」フォルダのパス
                    string currentProfilePath = Path.GetDirectoryName(i_currentFilePath);

                    // 1つ前回のバージョンの「Profile」フォルダのパス
                    string previousProfilePath = Path.GetDirectoryName(i_currentFilePath.Replace(m_currentVersion, i_previousVersion));
                    // A missing previous Profile folder is reported as failure. The current folder
                    // is taken straight from i_currentFilePath and is not checked for existence.
                    if (!Directory.Exists(previousProfilePath))
                    {
                        // 1つ前のバージョンの「Profile」フォルダが存在しない
                        return false;
                    }

                    // GetFileSystemEntries lists only the top level of the old Profile folder,
                    // files and subfolders together. Nothing below that level is visited.
                    List<string> fileEntries = new List<string>();

                    // 「Profile」フォルダ配下のファイル、フォルダの一覧を取得
                    fileEntries.AddRange(Directory.GetFileSystemEntries(previousProfilePath));
                    foreach (string entry in fileEntries)
                    {
                        // 1つ前バージョンの「Profile」フォルダにある、FaxSend.exeで使用する[.abk]拡張子のファイルのみ処理
                        if (CDtBrowserCheckUtility.IsAbk(entry))
                        {
                            // ファイル/フォルダ名を取得
                            string entryName = Path.GetFileName(entry);
                            
                            // カレントバージョンのフォルダにある、同じ名前のファイル/フォルダに、1つ前バージョンの「Profile」フォルダから取得したファイル/フォルダを上書きコピーする
                            string dstPath = Path.Combine(currentProfilePath, entryName);
                            // Each entry that IsAbk accepts is copied under the same name into the
                            // current Profile folder. Entries it rejects are not copied.
                            CIwFile.Copy(entry, dstPath, true);
                        }
                    }
                }

                // Returns true even when no entry was copied, and also when CheckPreviousVersion
                // gave 0.
                return true;
            }
            finally
            {
                m_logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// UserOutputBarList.xmlを編集する
        /// </summary>
        /// <param name="i_currentFilePath">Current setting file path.</param>
        /// <param name="i_previousVersion">Previous version.</param>
        /// <returns> true:Success False:Fail</returns>
        public bool EditUserOutputBarListXml(string i_currentFilePath, string i_previousVersion)
        {
            try
            {
                m_logger.LogFunctionStart(string.Format("{0}.{1}", this.GetType().Name, CIwLogger.GetMethodName()));
                //// 引数チェック
                i_currentFilePath = i_currentFilePath ?? CDtBrowserUtility.ValidateArgument<string>(i_currentFilePath, "i_currentFilePath");
                i_previousVersion = i_previousVersion ?? CDtBrowserUtility.ValidateArgument<string>(i_previousVersion, "i_previousVersion");

                // A 0 skips everything and returns true. Any other number runs the Template folder
                // copy, the button edits and the save.
                double version = CDtBrowserUpgradeCommon.CheckPreviousVersion(i_previousVersion);
                if (version != 0)
                {
                    //// Upgrade前のデータフォルダよりテンプレートフォルダ配下を上書きコピーする
                    // 現在のバージョンのUserOutputBarList.xmlが格納されているフォルダパス
                    string currentTemplateReferenceFileBasePath = Path.Combine(Path.GetDirectoryName(i_currentFilePath), "Template");
                    // The previous Template folder is found beside the previous file by swapping
                    // the version text in the path. If it does not exist, the copy is skipped and
                    // editing goes on.
                    string previousTemplateReferenceFileBasePath = Path.Combine(Path.GetDirectoryName(i_currentFilePath.Replace(m_currentVersion, i_previousVersion)), "Template");
                    if (Directory.Exists(previousTemplateReferenceFileBasePath))
                    {
                        // 同じファイル/フォルダ名の場合は上書きする
                        if (!CDtBrowserUpgradeCommon.CopyAllDirectory(previousTemplateReferenceFileBasePath, currentTemplateReferenceFileBasePath, version))
                        {
                            return false;
                        }
                    }

                    // UserOutputBarList.xmlを読み込む
                    XmlDocument currentUserOutputBarList = new XmlDocument();
                    // No File.Exists check comes first here, so a missing file is handled only
                    // through LoadXml's result, whose false ends the method.
                    if (!CDtBrowserUpgradeCommon.LoadXml(ref currentUserOutputBarList, i_currentFilePath))
                    {
                        return false;
                    }

                    // ルート要素を取得
                    XmlNode node = currentUserOutputBarList.DocumentElement;
                    // The root must be OutputButtons. Otherwise the method returns false after the
                    // Template copy has already been made.
                    if (node == null || !node.Name.Equals("OutputButtons"))
                    {
                        return false;
                    }

                    // Only direct OutputButton children of the root are visited; buttons nested
                    // deeper are not touched.
                    XmlNodeList outputButtons = node.SelectNodes("OutputButton");
                    // findMailNode limits the FileSizeLimit step to the first button whose
                    // functionName is Mail. Later Mail buttons are left as they are.
                    bool findMailNode = false;
                    foreach (XmlNode outputButtonNode in outputButtons)
                    {
                        XmlElement outputButton = outputButtonNode as XmlElement;
                        if (outputButton != null)
                        {
                            string functionName = outputButton.GetAttribute("functionName");

                            // OutputButtonFunctionがMail ファイルサイズ制限とファールの統合設定を行う
                            // 先頭のMailボタンしか見ていない、ファイルサイズ制限で0を与えている
                            // FileSizeLimitが存在しない場合は追加
                            if (!findMailNode && !string.IsNullOrEmpty(functionName) && functionName.Equals("Mail"))
                            {
                                findMailNode = true;
                                // An existing FileSizeLimit is kept whatever its value. Only a
                                // missing one is added, with the text 0, giving
                                // <FileSizeLimit>0</FileSizeLimit> as the button's last child.
                                if (outputButtonNode.SelectSingleNode("FileSizeLimit") == null)
                                {
                                    XmlElement fileSizeLimitElement = outputButtonNode.OwnerDocument.CreateElement("FileSizeLimit");
                                    XmlText fileSizeLimitText = outputButtonNode.OwnerDocument.CreateTextNode("0");
                                    fileSizeLimitElement.AppendChild(fileSizeLimitText);
                                    outputButtonNode.AppendChild(fileSizeLimitElement);
                                }
                            }

                            // 送信種別設定の判定
                            if (!string.IsNullOrEmpty(functionName))
                            {
                                // These are the values used when a Fax button lacks the old
                                // settings: Binder counts as true and BinderDisplay as false, so a
                                // button with neither element ends up with SpecifiedFaxSendType
                                // CollectivelyBinder.
                                bool isBinder = true;
                                bool isBinderDisplay = false;
                                bool isSpecifiedFaxSendType = false;
                                string specifiedFaxSendType = string.Empty;

                                // 「Fax」かどうか判定する
                                if (functionName.Equals("Fax"))
                                {
                                    // 不要になる設定値のNodeをリストへ保存する
                                    IList<XmlNode> removeNodeList = new List<XmlNode>();
                                    // Scans the Fax button's direct children. Binder and
                                    // BinderDisplay are read, and queued for removal, only when
                                    // their first child is a text node, so an empty <Binder/>
                                    // keeps the default and stays in the file. Text other than a
                                    // boolean throws FormatException.
                                    foreach (XmlNode node1 in outputButton.ChildNodes)
                                    {
                                        // 送付状作成ダイアログ表示の設定かを判定する
                                        if (node1.Name.Equals("Binder"))
                                        {
                                            if (node1.FirstChild is XmlText)
                                            {
                                                isBinder = bool.Parse((node1.FirstChild as XmlText).Data);
                                                removeNodeList.Add(node1);
                                            }
                                        }

                                        // 確認ダイアログ表示の設定かを判定する
                                        else if (node1.Name.Equals("BinderDisplay"))
                                        {
                                            if (node1.FirstChild is XmlText)
                                            {
                                                isBinderDisplay = bool.Parse((node1.FirstChild as XmlText).Data);
                                                removeNodeList.Add(node1);
                                            }
                                        }

                                        // 送信種別設定がすでに存在するかどうかを判定する
                                        else if (node1.Name.Equals("SpecifiedFaxSendType"))
                                        {
                                            // An existing SpecifiedFaxSendType means this button
                                            // is already in the new form. The old Binder nodes are
                                            // then neither removed nor used.
                                            isSpecifiedFaxSendType = true;
                                        }
                                    }

                                    // 送信種別設定が存在しない場合
                                    if (!isSpecifiedFaxSendType)
                                    {
                                        // 送信種別設定の値を判定する
                                        if (isBinder && isBinderDisplay)
                                        {
                                            // Binder true and BinderDisplay true give
                                            // CollectivelyBinderDisplay. Binder true and
                                            // BinderDisplay false give CollectivelyBinder. Binder
                                            // false gives Application whatever BinderDisplay says.
                                            specifiedFaxSendType = "CollectivelyBinderDisplay";
                                        }
                                        else if (isBinder && !isBinderDisplay)
                                        {
                                            specifiedFaxSendType = "CollectivelyBinder";
                                        }
                                        else
                                        {
                                            specifiedFaxSendType = "Application";
                                        }

                                        // UserOutputBarList.xmlから不要ノードを削除する
                                        foreach (XmlNode removeNode in removeNodeList)
                                        {
                                            // Removal runs only after the scan of ChildNodes has
                                            // finished, so the live child list is not changed
                                            // while it is being enumerated.
                                            outputButton.RemoveChild(removeNode);
                                        }

                                        // 送信種別設定のNodeを作成し、UserOutputBarList.xmlへ加える
                                        XmlElement specifiedFaxSendTypeElement = outputButtonNode.OwnerDocument.CreateElement("SpecifiedFaxSendType");
                                        XmlText specifiedFaxSendTypeText = outputButtonNode.OwnerDocument.CreateTextNode(specifiedFaxSendType);
                                        specifiedFaxSendTypeElement.AppendChild(specifiedFaxSendTypeText);
                                        // The new element is added as the button's last child, not
                                        // where Binder stood.
                                        outputButtonNode.AppendChild(specifiedFaxSendTypeElement);
                                    }
                                }
                            }
                        }

                        // The Template rewrite runs for every button whenever the previous version
                        // number is not 1.0, whatever the button's functionName.
                        if (version != 1.0)
                        {
                            // Templateノードが存在しなければ処理は呼ばない
                            XmlNodeList templateList = outputButtonNode.SelectNodes("Template");
                            // Buttons without a Template child are skipped. When several exist,
                            // only the first is edited.
                            if (!templateList.Count.Equals(0))
                            {
                                // 必ず1つだけ読み込まれる
                                XmlNode templateNode = templateList[0];

                                // ImagePathとPathを修正する
                                // Nodeが1つだけ存在することをチェックする
                                XmlNodeList imagePathList = templateNode.SelectNodes("ImagePath");
                                // Exactly one ImagePath is required. Zero or several abort the
                                // whole method with false, and because saving comes last, every
                                // change already made to earlier buttons is discarded.
                                if (!imagePathList.Count.Equals(1))
                                {
                                    return false;
                                }

                                // Every occurrence of the previous version text becomes the
                                // current one. With i_previousVersion "4.3" and m_currentVersion
                                // "4.5", "C:\Data\4.3\Template\a.png" becomes
                                // "C:\Data\4.5\Template\a.png"; text without "4.3" is unchanged.
                                imagePathList[0].InnerText = imagePathList[0].InnerText.Replace(i_previousVersion, m_currentVersion);

                                // Pathが正しく存在すればPath内の文字を置き換える
                                XmlNodeList pathList = templateNode.SelectNodes("Path");
                                // Path is optional. When present it must be unique, and it is cut
                                // down to its file name, so "C:\Data\4.3\Template\form.xml"
                                // becomes "form.xml".
                                if (!pathList.Count.Equals(0))
                                {
                                    if (!pathList.Count.Equals(1))
                                    {
                                        return false;
                                    }

                                    pathList[0].InnerText = Path.GetFileName(pathList[0].InnerText);
                                }
                            }
                        }
                    }

                    if (!saveXml(currentUserOutputBarList, i_currentFilePath))
                    {
                        return false;
                    }
                }

                return true;
            }
            catch (PathTooLongException exception)
            {
                // NullReferenceException and XPathException are caught here as well, so a button
                // missing an expected node is logged and reported as false, with the file left
                // unsaved.
                m_logger.LogErrorException(exception);
                return false;
            }
            catch (ArgumentException exception)
            {
                m_logger.LogErrorException(exception);
                return false;
            }
            catch (NullReferenceException exception)
            {
                m_logger.LogErrorException(exception);
                return false;
            }
            catch (XPathException exception)
            {
                m_logger.LogErrorException(exception);
                return false;
            }
            finally
            {
                m_logger.LogFunctionEnd(string.Format("{0}.{1}", this.GetType().Name, CIwLogger.GetMethodName()));
            }
        }

        /// <summary>
        /// WorkingFolder_HotFolderList.xmlを編集する
        /// </summary>
        /// <param name="i_currentFilePath">Current setting file path.</param>
        /// <param name="i_previousVersion">Previous version.</param>
        /// <returns> true:Success False:Fail</returns>
        /// <remarks>VersionArtist2.0.x以前を使用した場合には
        /// "WorkingFolder_HotFolderList.xml"ファイルは対象外です。</remarks>
        public bool EditWorkingFolderHFListXml(string i_currentFilePath, string i_previousVersion)
        {
            try
            {
                m_logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                //// 引数チェック
                i_currentFilePath = i_currentFilePath ?? CDtBrowserUtility.ValidateArgument<string>(i_currentFilePath, "i_currentFilePath");
                i_previousVersion = i_previousVersion ?? CDtBrowserUtility.ValidateArgument<string>(i_previousVersion, "i_previousVersion");
              
                // Runs only when the previous version number is above 1.1. A value of exactly 1.1,
                // lower values and 0 all return true without touching anything.
                if (CDtBrowserUpgradeCommon.CheckPreviousVersion(i_previousVersion) > 1.1)
                {
                   //// xmlファイルを読み込む
                    XmlDocument destinationXmlDocument = new XmlDocument();

                    // アップグレード先のファイルが無かった場合ここには処理来ない
                    if (!File.Exists(i_currentFilePath))
                    {
                        // A missing file is treated as success here, so the upgrade carries on.
                        return true;
                    }

                    if (!CDtBrowserUpgradeCommon.LoadXml(ref destinationXmlDocument, i_currentFilePath))
                    {
                        return false;
                    }

                    XmlNode destinationRootNode = destinationXmlDocument.DocumentElement;
                    // The root must be HotFolders, and every child must be a UniFlowHF or
                    // CircularHF element, with names compared case-insensitively. Any other child
                    // name ends the method with false before anything is saved.
                    if (destinationRootNode == null || !destinationRootNode.Name.Equals("HotFolders"))
                    {
                        return false;
                    }

                    // Working Hot Folder List のHot Folder一つ一つを走査
                    foreach (XmlElement destinationNode in destinationRootNode.ChildNodes)
                    {
                        // Hot Folder種別のチェック
                        if (!(destinationNode.Name.Equals("UniFlowHF", StringComparison.OrdinalIgnoreCase) ||
                              destinationNode.Name.Equals("CircularHF", StringComparison.OrdinalIgnoreCase)))
                        {
                            // その他、異常系
                            return false;
                        }

                        // Every hot folder's destPath is overwritten with the same working folder,
                        // whatever its old value. The attribute must already exist on each node,
                        // because it is fetched here rather than created.
                        XmlAttribute destPathAttribute = destinationNode.GetAttributeNode("destPath");
                        string workingFolderPath = CDtWorkingFolderConstants.GetWorkingFolderPath();
                        if (string.IsNullOrEmpty(workingFolderPath))
                        {
                            return false;
                        }

                        destPathAttribute.InnerText = new Uri(workingFolderPath).AbsoluteUri;
                    }

                    if (!this.saveXml(destinationXmlDocument, i_currentFilePath))
                    {
                        return false;
                    }
                    
                }

                return true;
            }
            catch (ArgumentException exception)
            {
                m_logger.LogErrorException(exception);
                return false;
            }
            catch(UriFormatException exception)
            {
                m_logger.LogErrorException(exception);
                return false;
            }
            finally
            {
                m_logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// SearchConditionManagement.xmlを編集する
        /// </summary>
        /// <param name="i_currentFilePath">Current setting file path.</param>
        /// <param name="i_previousVersion">Previous version.</param>
        /// <returns> true:Success False:Fail</returns>
        /// <remarks>SearchCondition.Xmlを検索条件管理で使用を行うように修正したため
        /// このメソッドが呼ばれた場合は以前使用していたxmlをInputとする</remarks>
        public bool EditSearchConditionXml(string i_currentFilePath, string i_previousVersion)
        {
            try
            {
                m_logger.LogFunctionStart(string.Format("{0}.{1}", this.GetType().Name, CIwLogger.GetMethodName()));
                //// 引数チェック
                i_currentFilePath = i_currentFilePath ?? CDtBrowserUtility.ValidateArgument<string>(i_currentFilePath, "i_currentFilePath");
                i_previousVersion = i_previousVersion ?? CDtBrowserUtility.ValidateArgument<string>(i_previousVersion, "i_previousVersion");

                double version = CDtBrowserUpgradeCommon.CheckPreviousVersion(i_previousVersion);
                if (version != 0)
                {
                    ////////////////////////////////////////////////////////////////////////////////
                    // プロパティ属性の値、演算子属性の値を修正する。
                    // 1つ前のバージョンが3.3.x場合は取得方法を変更でプロパティ属性の値は1を6に、演算子属性の値は1下げる
                    // 1つ前のバージョンが3.4.x以降はURLライブラリ機能を入れた為に変更ないため演算子属性の値は1下げる
                    ////////////////////////////////////////////////////////////////////////////////
                    //// xmlファイルを読み込む

                    // SearchConditionManagement.xmlが存在しなければ処理中止
                    if (!File.Exists(i_currentFilePath))
                    {
                        // A missing SearchConditionManagement file counts as failure.
                        return false;
                    }

                    XmlDocument currentSearchConditionXmlDocument = new XmlDocument();
                    if (!CDtBrowserUpgradeCommon.LoadXml(ref currentSearchConditionXmlDocument, i_currentFilePath))
                    {
                        return false;
                    }

                    XmlNode rootNode = currentSearchConditionXmlDocument.DocumentElement;
                    // The root must be SearchConditionList. Both edits below walk its direct
                    // children, each cast to XmlElement.
                    if (rootNode == null || !rootNode.Name.Equals("SearchConditionList"))
                    {
                        return false;
                    }

                    // Version3.3.xのみ、
                    // プロパティ属性の値、演算子属性の値、URLライブラリを設定する処理を行う
                    if (version == 1.0)
                    {
                        ////////////////////////////////////////////////////////////////////////////////
                        // URLライブラリプロパティを追加する。
                        // 1つ前のバージョンが3.3.xなのでURLライブラリの処理のみ
                        ////////////////////////////////////////////////////////////////////////////////
                        // URLライブラリ保持用
                        IList<string> urlLibrary = new List<string>();

                        // 置き換え条件用
                        bool isContinue = false;

                        // 1つ前のバージョン(3.3.x)のencoded-cabinets.xmlの編集
                        string previousEncodedCabinetsPath = CIwAppEnvironment.GetLocalAppDataPath("Browser", LocaleType.Neutral, i_previousVersion) + Path.DirectorySeparatorChar + CDtBrowserUpgradeConstants.CABINETS_XML_FILE_PATH;
                        // The previous version's encoded cabinets file supplies the URL library
                        // list. If it cannot be loaded, or its root is not Cabinets, isContinue
                        // stays false and every condition gets an empty locationLibrary, but the
                        // property and operator rewrites still run.
                        XmlDocument documet = new XmlDocument();
                        if (CDtBrowserUpgradeCommon.LoadXml(ref documet, previousEncodedCabinetsPath))
                        {
                            XmlNode node = documet.DocumentElement;
                            if (node != null && node.Name.Equals("Cabinets"))
                            {
                                // Each Cabinets child adds its encodedAbsUrl attribute in file
                                // order, or an empty string when the attribute is absent. An empty
                                // entry would match any location, and the order decides which
                                // prefix wins below.
                                foreach (XmlElement element in node.ChildNodes)
                                {
                                    // URL要素の値を保存する
                                    string item = element.GetAttribute("encodedAbsUrl");

                                    // encodedAbsUrlを列挙
                                    urlLibrary.Add(item);
                                }

                                isContinue = true;
                            }
                            else
                            {
                                isContinue = false;
                            }
                        }
                        else
                        {
                            isContinue = false;
                        }

                        // カレントバージョンのsearchcondition.xmlの編集
                        foreach (XmlElement node in rootNode.ChildNodes)
                        {
                            ////////////////////////////////////////////////////////////////////////////////
                            // 属性が5つ(1行)あるので以下の処理をItterate
                            // 1.プロパティ属性の値を1を6に修正する
                            // 2.演算子属性の値を1下げる;
                            ////////////////////////////////////////////////////////////////////////////////
                            for (int num = 1; num <= 5; num++)
                            {
                                // Attributes m_property_1 to m_property_5 and m_operator_1 to
                                // m_operator_5 are read for each condition, and all ten must hold
                                // integers. A missing attribute gives an empty string, int.Parse
                                // then throws FormatException, and that exception is caught, so
                                // the method returns false before anything is saved.
                                string property = "m_property_" + num;
                                string tmpData = node.GetAttribute(property);
                                // Property code 6 gets its matching m_valueType_N set to the
                                // integer of DtSearchValueType.StringType. Code 4 gets
                                // m_propertyName_N set to the localized text for GL_PTY_0001_0012.
                                // Other codes change nothing, and the m_property_N value itself is
                                // never rewritten here.
                                int data = int.Parse(tmpData, CultureInfo.InvariantCulture);

                                // プロパティ属性の値
                                if (data == 6)
                                {
                                    // valueTypeの変換
                                    node.SetAttribute("m_valueType_" + num, Convert.ToInt32(DtSearchValueType.StringType, Thread.CurrentThread.CurrentCulture).ToString(CultureInfo.InvariantCulture));
                                }
                                else if (data == 4)
                                {
                                    // m_propertyNameの変換
                                    string dataName = CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0012");
                                    node.SetAttribute("m_propertyName_" + num, Convert.ToString(dataName, CultureInfo.InvariantCulture));
                                }

                                // 演算子の値
                                property = "m_operator_" + num;
                                tmpData = node.GetAttribute(property);
                                data = int.Parse(tmpData, CultureInfo.InvariantCulture);

                                // 定義済みの演算子の範囲内であれば値を1下げる
                                if ((data >= (Convert.ToInt32(DtSearchOperator.Contains, CultureInfo.InvariantCulture) + 1)) && (data <= (Convert.ToInt32(DtSearchOperator.LessThan, CultureInfo.InvariantCulture) + 1)))
                                {
                                    // Operators inside the shifted range move down by one. Taking
                                    // c as the value of DtSearchOperator.Contains and l as that of
                                    // DtSearchOperator.LessThan, a stored c+1 becomes c and l+1
                                    // becomes l. Anything outside the range, such as c itself or
                                    // l+2, is replaced by 1.
                                    data -= 1;
                                    node.SetAttribute("m_operator_" + num, data.ToString(CultureInfo.InvariantCulture));
                                }
                                else
                                {
                                    // 他の値が来たら01とする
                                    data = 1;
                                    node.SetAttribute("m_operator_" + num, data.ToString(CultureInfo.InvariantCulture));
                                }
                            }

                            ////////////////////////////////////////////////////////////////////////////////
                            // URLライブラリ属性の値を修正する
                            //////////////////////////////////////////////////////////////////////////////// 
                            string setValue = string.Empty;
                            if (isContinue)
                            {
                                string value = node.GetAttribute("m_location");
                                foreach (string row in urlLibrary)
                                {
                                    if (value.StartsWith(row, StringComparison.OrdinalIgnoreCase))
                                    {
                                        setValue = row;
                                        break;
                                    }
                                }
                            }

                            // locationLibrary is written on every condition in the 1.0 branch, as
                            // an empty string when there was no match or no library list.
                            node.SetAttribute("locationLibrary", setValue);
                        }
                    }

                    // This step is separate from the 1.0 branch and runs for every non-zero
                    // previous version number up to 4.1, including 1.0 itself.
                    if (version <= 4.1)
                    {
                        // 2.x以前のcase-sensitive-indexの機能は、限定的にのみ使用していたので、
                        // 設定画面へ反映予定はなし。
                        // アップグレードした時は、m_isUnusedIndexSearchがfalseの時、
                        // 検索条件からm_isUnusedIndexSearchを削除する
                        foreach (XmlElement node in rootNode.ChildNodes)
                        {
                            // Only an explicit false removes the attribute. True, or an absent or
                            // empty attribute, leaves it as it is, and any other text throws
                            // FormatException, which is caught below.
                            string m_isUnusedIndexSearch = node.GetAttribute("m_isUnusedIndexSearch");
                            if (!string.IsNullOrEmpty(m_isUnusedIndexSearch) && !bool.Parse(m_isUnusedIndexSearch))
                            {
                                node.RemoveAttribute("m_isUnusedIndexSearch");
                            }
                        }
                    }

                    if (!this.saveXml(currentSearchConditionXmlDocument, i_currentFilePath))
                    {
                        return false;
                    }
                }

                return true;
            }
            catch (ArgumentException exception)
            {
                // Parse failures (FormatException, OverflowException) and enum conversion failures
                // (InvalidCastException) are logged and reported as false, with the file unchanged
                // on disk.
                m_logger.LogErrorException(exception);
                return false;
            }
            catch (NotSupportedException exception)
            {
                m_logger.LogErrorException(exception);
                return false;
            }
            catch (XmlException exception)
            {
                m_logger.LogErrorException(exception);
                return false;
            }
            catch (InvalidCastException exception)
            {
                m_logger.LogErrorException(exception);
                return false;
            }
            catch (FormatException exception)
            {
                m_logger.LogErrorException(exception);
                return false;
            }
            catch (OverflowException exception)
            {
                m_logger.LogErrorException(exception);
                return false;
            }
            finally
            {
                m_logger.LogFunctionEnd(string.Format("{0}.{1}", this.GetType().Name, CIwLogger.GetMethodName()));
            }
        }

        /// <summary>
        /// PreviewPane.xmlを編集する
        /// </summary>
        /// <param name="i_currentFilePath">Current setting file path.</param>
        /// <param name="i_previousVersion">Previous version.</param>
        /// <returns> true:Success False:Fail</returns>
        public bool EditPreviewPaneXml(string i_currentFilePath, string i_previousVersion)
        {
            try
            {
                m_logger.LogFunctionStart(string.Format("{0}.{1}", this.GetType().Name, CIwLogger.GetMethodName()));
                //// 引数チェック
                i_currentFilePath = i_currentFilePath ?? CDtBrowserUtility.ValidateArgument<string>(i_currentFilePath, "i_currentFilePath");
                i_previousVersion = i_previousVersion ?? CDtBrowserUtility.ValidateArgument<string>(i_previousVersion, "i_previousVersion");

                double version = CDtBrowserUpgradeCommon.CheckPreviousVersion(i_previousVersion);
                if (version != 0)
                {
                    //// xmlファイルを読み込む
                    XmlDocument destinationXmlDocument = new XmlDocument();
                    if (!File.Exists(i_currentFilePath))
                    {
                        // ファイルがない場合ここには処理なし
                        return false;
                    }

                    if (!CDtBrowserUpgradeCommon.LoadXml(ref destinationXmlDocument, i_currentFilePath))
                    {
                        return false;
                    }

                    XmlNode destinationRootNode = destinationXmlDocument.DocumentElement;
                    // Unlike the other files, no particular root name is required here, only a
                    // root that holds exactly one PreviewPaneItemList.
                    if (destinationRootNode == null)
                    {
                        return false;
                    }

                    // Exactly one PreviewPaneItemList must sit directly under the root. Its
                    // children are the items being merged.
                    XmlNodeList destinationRootNodeList = destinationRootNode.SelectNodes("PreviewPaneItemList");
                    int nodeSelested = destinationRootNodeList.Count;
                    if (!nodeSelested.Equals(1))
                    {
                        return false;
                    }

                    if (destinationRootNodeList[0].ChildNodes == null)
                    {
                        return false;
                    }

                    // The bundled default must have the same shape, one PreviewPaneItemList whose
                    // items are compared with the user's items.
                    string defaultPreviewPaneList = CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH + "DefaultPreviewPane.xml";
                    
                    // xmlファイルを読み込む
                    XmlDocument defaultXmlDocument = new XmlDocument();
                    if (new CDtXmlFileAccess().LoadXmlFile(ref defaultXmlDocument, defaultPreviewPaneList))
                    {
                        return false;
                    }

                    XmlNode defaultRootNode = defaultXmlDocument.DocumentElement;
                    if (defaultRootNode == null)
                    {
                        return false;
                    }

                    XmlNodeList defaultRootNodeList = defaultRootNode.SelectNodes("PreviewPaneItemList");
                    nodeSelested = defaultRootNodeList.Count;
                    if (!nodeSelested.Equals(1))
                    {
                        return false;
                    }

                    if (defaultRootNodeList[0].ChildNodes == null)
                    {
                        return false;
                    }

                    // 削除対象のノードリスト
                    IList<XmlNode> removeNodeList = new List<XmlNode>();

                    // Version3.7～3.7.2まで使用していたノード
                    // 3.7.3以上ではpreview-pane.xmlは、ダウングレードをサポートしていないので、ダウングレード時用にzoom-typeのノードの更新を行う
                    string srcPreviewZoomType = null;

                    // Version3.7～3.7.2まで使用していたノード
                    // 3.7.3以上ではpreview-pane.xmlは、ダウングレードをサポートしていないので、ダウングレード時用にzoom-typeのノードの更新を行う
                    XmlNode dstZoomSettingType = null;

                    // The src wait times come from DefaultPreviewPane.xml, while the dst variables
                    // hold nodes of the user's document. srcPreviewZoomType differs: it is read
                    // from the user's old ZoomType item.
                    string srcWaitTime = null;
                    string srcHandlerWaitTime = null;
                    string srcPreviewWaitTime = null;
                    XmlNode dstHandlerWaitTime = null;
                    XmlNode dstPreviewWaitTime = null;

                    foreach (XmlElement defaultChildNode in defaultRootNodeList[0].ChildNodes)
                    {
                        // Every item in both lists must carry exactly one attribute, and that
                        // attribute's name is the key used for matching. An item with zero or two
                        // attributes makes the method return false with nothing saved.
                        bool isCheck = false;
                        ////////////////////////////////////////////////////////////////////////////////
                        // 保持するnode属性は属性数が1であることを保証しているので
                        // 属性が1の属性名を読み込む
                        ////////////////////////////////////////////////////////////////////////////////
                        nodeSelested = defaultChildNode.Attributes.Count;
                        if (!nodeSelested.Equals(1))
                        {
                            return false;
                        }

                        // An item whose single attribute is PreviewWaitTime="3000" has the key
                        // PreviewWaitTime. Element names play no part in matching.
                        string defaultNodeName = defaultChildNode.Attributes[0].Name;

                        // 取得待機時間を属性から取得する
                        if ((srcPreviewWaitTime == null) && (defaultNodeName != null) && defaultNodeName.Equals("PreviewWaitTime"))
                        {
                            // The null checks keep the first value found for each of the two
                            // default wait times.
                            srcPreviewWaitTime = defaultChildNode.GetAttribute("PreviewWaitTime");
                        }

                        // 変換待機時間を属性から取得する
                        if ((srcHandlerWaitTime == null) && (defaultNodeName != null) && defaultNodeName.Equals("PreviewHandlerWaitTime"))
                        {
                            srcHandlerWaitTime = defaultChildNode.GetAttribute("PreviewHandlerWaitTime");
                        }

                        // 新システムのDefaultPreviewPane.xmlの内容とPreviewPane.xmlを比較する
                        foreach (XmlElement destinationChildNode in destinationRootNodeList[0].ChildNodes)
                        {
                            // The same one-attribute rule applies to the user's items; one bad
                            // user item fails the whole method.
                            nodeSelested = destinationChildNode.Attributes.Count;
                            if (!nodeSelested.Equals(1))
                            {
                                return false;
                            }

                            // BitmapScalingModeは削除対象とする
                            string destNodeName = destinationChildNode.Attributes[0].Name;
                            // BitmapScalingMode items are queued for removal, with Contains
                            // keeping a node from being listed twice across outer passes.
                            if (destNodeName.Equals("BitmapScalingMode") && !removeNodeList.Contains(destinationChildNode))
                            {
                                removeNodeList.Add(destinationChildNode);
                            }

                            // 取得待機時間のNodeが存在したらPreviewPane.xmlへ更新する
                            if ((dstPreviewWaitTime == null) && destNodeName.Equals("PreviewWaitTime"))
                            {
                                // Only the first user PreviewWaitTime item is kept, as a node, so
                                // its value can be read or overwritten after the merge.
                                dstPreviewWaitTime = destinationChildNode;
                            }

                            // 3.7～3.7.2ではZoomTypeプロパティ属性を削除し、代わりにプロパティ属性ZoomSettingTypeを追加する
                            if ((srcPreviewZoomType == null) && destNodeName.Equals("ZoomType"))
                            {
                                // ZoomType is only read here and is never removed. Its value
                                // decides the newly added ZoomSettingType below.
                                srcPreviewZoomType = destinationChildNode.GetAttribute("ZoomType");
                            }

                            // Because the scan stops at the first match, user items after the
                            // matching one are examined for BitmapScalingMode, PreviewWaitTime and
                            // ZoomType only in passes that reach them, such as the full scan made
                            // for a key the user file lacks.
                            if (destNodeName.Equals(defaultNodeName))
                            {
                                isCheck = true;
                                break;
                            }
                        }

                        // PreviewPane.xmlに存在しないNodeは新システムのDefaultPreviewPane.xmlから追加する
                        if (!isCheck)
                        {
                            // The missing key is added as a new element with the default item's
                            // element name and its single attribute. It is created through the
                            // user's document so it can be appended there.
                            XmlNode newItemNode = destinationXmlDocument.CreateNode(XmlNodeType.Element, defaultChildNode.Name, null);

                            // 属性も属性名と値を取得して登録する
                            XmlAttribute newPropertyAttribute = destinationXmlDocument.CreateAttribute(defaultNodeName);
                            newPropertyAttribute.Value = defaultChildNode.GetAttribute(defaultNodeName);
                            newItemNode.Attributes.Append(newPropertyAttribute);
                            destinationRootNodeList[0].AppendChild(newItemNode);

                            // ZoomSettingTypeの更新Nodeを取得する
                            if (defaultNodeName.Equals("ZoomSettingType"))
                            {
                                // ZoomSettingType and PreviewHandlerWaitTime are remembered only
                                // when newly added, so the adjustments below never overwrite
                                // values the user already had.
                                dstZoomSettingType = newItemNode;
                            }
                            else if (defaultNodeName.Equals("PreviewHandlerWaitTime"))
                            {
                                dstHandlerWaitTime = newItemNode;
                            }
                        }
                    }

                    // 削除対象のNodeを削除する
                    foreach (XmlNode removeNode in removeNodeList)
                    {
                        destinationRootNodeList[0].RemoveChild(removeNode);
                    }

                    // ZoomSettingTypeの更新を行う
                    if ((dstZoomSettingType != null) && (srcPreviewZoomType != null))
                    {
                        // An old ZoomType of 0 maps to a ZoomSettingType of 100, and any other old
                        // value maps to 0. This happens only when ZoomSettingType was just added
                        // and a ZoomType item was seen.
                        if (srcPreviewZoomType.Equals("0"))
                        {
                            // スケールを100%に更新する
                            dstZoomSettingType.Attributes[0].Value = "100";
                        }
                        else
                        {
                            // 引き伸ばす
                            dstZoomSettingType.Attributes[0].Value = "0";
                        }
                    }

                    // Version3.2までの64bit版の待機時間は32bit上限値で設定されていて越えている為
                    if (version <= 3.2)
                    {
                        // 不具合対応として取得待機時間のみの更新を行う
                        if ((srcPreviewWaitTime != null) && (dstPreviewWaitTime != null))
                        {
                            // For previous version numbers up to 3.2, the user's PreviewWaitTime
                            // is replaced by the default file's value, whatever the user had.
                            dstPreviewWaitTime.Attributes[0].Value = srcPreviewWaitTime;
                        }
                    }
                    else
                    {
                        // For later versions the user's PreviewWaitTime is kept, and a newly added
                        // PreviewHandlerWaitTime is raised to it when it is larger. User
                        // PreviewWaitTime 5000 and default handler wait 3000 give a handler wait
                        // of 5000; with user 2000 the new node keeps 3000.
                        if ((dstPreviewWaitTime != null) && (srcHandlerWaitTime != null))
                        {
                            string tmpPreviewWaitTime = dstPreviewWaitTime.Attributes[0].Value;

                            if ((dstHandlerWaitTime != null) && int.Parse(tmpPreviewWaitTime, CultureInfo.InvariantCulture) > int.Parse(srcHandlerWaitTime, CultureInfo.InvariantCulture))
                            {
                                dstHandlerWaitTime.Attributes[0].Value = tmpPreviewWaitTime;
                            }
                        }
                    }

                    if (!this.saveXml(destinationXmlDocument, i_currentFilePath))
                    {
                        return false;
                    }
                }

                return true;
            }
            catch (ArgumentException exception)
            {
                m_logger.LogErrorException(exception);
                return false;
            }
            catch (XPathException exception)
            {
                m_logger.LogErrorException(exception);
                return false;
            }
            catch (InvalidOperationException exception)
            {
                m_logger.LogErrorException(exception);
                return false;
            }
            finally
            {
                m_logger.LogFunctionEnd(string.Format("{0}.{1}", this.GetType().Name, CIwLogger.GetMethodName()));
            }
        }

        /// <summary>
        /// ToolBarList.xmlを編集する
        /// </summary>
        /// <param name="i_currentFilePath">Current setting file path.</param>
        /// <param name="i_previousVersion">Previous version.</param>
        /// <returns> true:Success False:Fail</returns>
        public bool EditToolBarListXml(string i_currentFilePath, string i_previousVersion)
        {
            try
            {
                m_logger.LogFunctionStart(string.Format("{0}.{1}", this.GetType().Name, CIwLogger.GetMethodName()));
                //// 引数チェック
                i_currentFilePath = i_currentFilePath ?? CDtBrowserUtility.ValidateArgument<string>(i_currentFilePath, "i_currentFilePath");
                i_previousVersion = i_previousVersion ?? CDtBrowserUtility.ValidateArgument<string>(i_previousVersion, "i_previousVersion");

                double version = CDtBrowserUpgradeCommon.CheckPreviousVersion(i_previousVersion);
                // Only previous version numbers above 0 and up to 3.2 are handled. All others
                // return true and leave the file untouched.
                if (version != 0 && version <= 3.2)
                {
                    //// xmlファイルを読み込む
                    XmlDocument destinationXmlDocument = new XmlDocument();
                    if (!File.Exists(i_currentFilePath))
                    {
                        // ファイルがない場合ここには処理なし
                        return false;
                    }

                    if (!CDtBrowserUpgradeCommon.LoadXml(ref destinationXmlDocument, i_currentFilePath))
                    {
                        return false;
                    }

                    XmlNode destinationRootNode = destinationXmlDocument.DocumentElement;
                    if (destinationRootNode == null)
                    {
                        return false;
                    }

                    // Exactly one ItemList must sit directly under the root. updateItemList then
                    // rewrites its ids and appends the three new items.
                    XmlNodeList destinationItemListNodeList = destinationRootNode.SelectNodes("ItemList");
                    int nodeSelested = destinationItemListNodeList.Count;
                    if (!nodeSelested.Equals(1))
                    {
                        return false;
                    }

                    if (destinationItemListNodeList[0].ChildNodes == null)
                    {
                        return false;
                    }

                    // Update ItemList.['ID']
                    updateItemList(destinationXmlDocument, destinationItemListNodeList[0]);

                    // ToolBarPosition,ToolBarSizeが存在しているかチェック
                    bool isAppendToolBarPosition = false;
                    // Either setting counts as present if at least one such element sits directly
                    // under the root. Only the missing ones are taken from the default file.
                    if (destinationRootNode.SelectNodes("ToolBarPosition").Count >= 1)
                    {
                        isAppendToolBarPosition = true;
                    }

                    bool isAppendToolBarSize = false;
                    if (destinationRootNode.SelectNodes("ToolBarSize").Count >= 1)
                    {
                        isAppendToolBarSize = true;
                    }

                    // 存在していない場合はデフォルトToolBarList.xmlから読み込む
                    if (!isAppendToolBarPosition || !isAppendToolBarSize)
                    {
                        // The default file is read only when at least one of the two settings is
                        // missing.
                        string defaultToolBarList = CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH + "DefaultToolBarList.xml";
                        
                        // xmlファイルを読み込む
                        XmlDocument defaultXmlDocument = new XmlDocument();
                        if (new CDtXmlFileAccess().LoadXmlFile(ref defaultXmlDocument, defaultToolBarList))
                        {
                            return false;
                        }

                        XmlNode defaultRootNode = defaultXmlDocument.DocumentElement;
                        if (defaultRootNode == null)
                        {
                            return false;
                        }

                        if (!isAppendToolBarPosition)
                        {
                            // ToolBarPositionを適応
                            XmlNodeList toolBarPositionNodeList = defaultRootNode.SelectNodes("ToolBarPosition");
                            // The default must hold exactly one ToolBarPosition element. Its
                            // ShowQuickAccessToolBarOnTop value is copied onto a fresh element
                            // built by createNode, and no other attributes of the default element
                            // are carried over.
                            if (!toolBarPositionNodeList.Count.Equals(1))
                            {
                                return false;
                            }

                            XmlElement toolBarPositionElement = toolBarPositionNodeList[0] as XmlElement;
                            if (toolBarPositionElement == null)
                            {
                                return false;
                            }

                            XmlNode newToolBarPosition = createNode(destinationXmlDocument, "ToolBarPosition", "ShowQuickAccessToolBarOnTop", toolBarPositionElement.GetAttribute("ShowQuickAccessToolBarOnTop"));
                            destinationRootNode.AppendChild(newToolBarPosition);
                        }

                        if (!isAppendToolBarSize)
                        {
                            // ToolBarSizeを適応
                            XmlNodeList toolBarSizeNodeList = defaultRootNode.SelectNodes("ToolBarSize");
                            // The same rule applies to ToolBarSize: exactly one element in the
                            // default, and only QuickAccessToolBarItemBottomImageSizeIsLarge is
                            // copied, into an element appended at the end of the user's root.
                            if (!toolBarSizeNodeList.Count.Equals(1))
                            {
                                return false;
                            }

                            XmlElement toolBarSizeElement = toolBarSizeNodeList[0] as XmlElement;
                            if (toolBarSizeElement == null)
                            {
                                return false;
                            }

                            XmlNode newToolBarSize = createNode(destinationXmlDocument, "ToolBarSize", "QuickAccessToolBarItemBottomImageSizeIsLarge", toolBarSizeElement.GetAttribute("QuickAccessToolBarItemBottomImageSizeIsLarge"));
                            destinationRootNode.AppendChild(newToolBarSize);
                        }
                    }

                    if (!this.saveXml(destinationXmlDocument, i_currentFilePath))
                    {
                        return false;
                    }
                }

                return true;
            }
            catch (ArgumentException exception)
            {
                m_logger.LogErrorException(exception);
                return false;
            }
            catch (XPathException exception)
            {
                m_logger.LogErrorException(exception);
                return false;
            }
            catch (InvalidOperationException exception)
            {
                m_logger.LogErrorException(exception);
                return false;
            }
            finally
            {
                m_logger.LogFunctionEnd(string.Format("{0}.{1}", this.GetType().Name, CIwLogger.GetMethodName()));
            }
        }

        /// <summary>
        /// CustomizeTabList.xmlを編集する
        /// </summary>
        /// <param name="i_currentFilePath">Current setting file path.</param>
        /// <param name="i_previousVersion">Previous version.</param>
        /// <returns> true:Success False:Fail</returns>
        public bool EditCustomizeTabListXml(string i_currentFilePath, string i_previousVersion)
        {
            try
            {
                m_logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                //// 引数チェック
                i_currentFilePath = i_currentFilePath ?? CDtBrowserUtility.ValidateArgument<string>(i_currentFilePath, "i_currentFilePath");
                i_previousVersion = i_previousVersion ?? CDtBrowserUtility.ValidateArgument<string>(i_previousVersion, "i_previousVersion");

                double version = CDtBrowserUpgradeCommon.CheckPreviousVersion(i_previousVersion);
                // Numbers up to 3.2 edit the user file directly. Exactly 4 hands the file to
                // CDtRibbonCustomizeXmlDocument.ArrangementUserData. Every other non-zero number,
                // including those between 3.2 and 4, leaves the file as it is and returns true.
                if (version != 0)
                {
                    // Version3.3.x以前の編集
                    if (version <= 3.2)
                    {
                        //// xmlファイルを読み込む
                        XmlDocument destinationXmlDocument = new XmlDocument();
                        if (!File.Exists(i_currentFilePath))
                        {
                            // ファイルがない場合ここには処理なし
                            return false;
                        }

                        if (!CDtBrowserUpgradeCommon.LoadXml(ref destinationXmlDocument, i_currentFilePath))
                        {
                            return false;
                        }

                        XmlNode destinationRootNode = destinationXmlDocument.DocumentElement;
                        if (destinationRootNode == null)
                        {
                            return false;
                        }

                        // Ribbon must be an element directly under the root. Otherwise the method
                        // returns false without saving.
                        XmlNode destinationRibbonNode = destinationRootNode.SelectSingleNode("Ribbon");
                        if (destinationRibbonNode == null)
                        {
                            return false;
                        }

                        XmlElement destinationRibbonElement = destinationRibbonNode as XmlElement;
                        if (destinationRibbonElement == null)
                        {
                            return false;
                        }

                        // version3.2の時は、リボン値を取得できないのでDefault値を取得しないといけない。
                        // isMinimizedは取得できるDefaultの値が取れていないので初期値Falseにしないといけない
                        XmlAttribute destinationMinimizedAttribute = destinationRibbonElement.GetAttributeNode("isMinimized");
                        // isMinimized must already be present; this method edits it but never
                        // creates it.
                        if (destinationMinimizedAttribute == null)
                        {
                            return false;
                        }

                        // The attribute is set to bool.TrueString, which is "True" with a capital
                        // T, whatever the user had before.
                        destinationMinimizedAttribute.InnerText = bool.TrueString;

                        if (!this.saveXml(destinationXmlDocument, i_currentFilePath))
                        {
                            return false;
                        }
                    }
                    else if (version == 4)
                    {
                        // Version4.0のみ使用可能となる機能に対応したリボンの位置へ更新する
                        CDtRibbonCustomizeXmlDocument.ArrangementUserData(i_currentFilePath);
                    }
                }

                return true;
            }
            catch (ArgumentException exception)
            {
                // CDtRibbonCustomizeException from the ArrangementUserData branch is caught along
                // with the XML exceptions and reported as false.
                m_logger.LogErrorException(exception);
                return false;
            }
            catch (XPathException exception)
            {
                m_logger.LogErrorException(exception);
                return false;
            }
            catch (InvalidOperationException exception)
            {
                m_logger.LogErrorException(exception);
                return false;
            }
            catch (CDtRibbonCustomizeException exception)
            {
                m_logger.LogErrorException(exception);
                return false;
            }
            finally
            {
                m_logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// WorkIconList.xmlを編集する
        /// </summary>
        /// <param name="i_currentFilePath">Current setting file path.</param>
        /// <param name="i_previousVersion">Previous version.</param>
        /// <returns> true:Success False:Fail</returns>
        public bool EditWorkIconListXml(string i_currentFilePath, string i_previousVersion)
        {
            try
            {
                m_logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                //// 引数チェック
                i_currentFilePath = i_currentFilePath ?? CDtBrowserUtility.ValidateArgument<string>(i_currentFilePath, "i_currentFilePath");
                i_previousVersion = i_previousVersion ?? CDtBrowserUtility.ValidateArgument<string>(i_previousVersion, "i_previousVersion");

                // Only previous version numbers of 4 or more are handled. The file must have an
                // OutputButtons root, and the Template rewrite below matches the one in
                // EditUserOutputBarListXml.
                if (CDtBrowserUpgradeCommon.CheckPreviousVersion(i_previousVersion) >= 4)
                {
                    //// xmlファイルを読み込む
                    XmlDocument destinationXmlDocument = new XmlDocument();
                    // No File.Exists check comes before the load, so a missing file shows up only
                    // as LoadXml's false.
                    if (!CDtBrowserUpgradeCommon.LoadXml(ref destinationXmlDocument, i_currentFilePath))
                    {
                        return false;
                    }

                    XmlNode destinationRootNode = destinationXmlDocument.DocumentElement;
                    if (destinationRootNode == null || !destinationRootNode.Name.Equals("OutputButtons"))
                    {
                        return false;
                    }

                    XmlNodeList outputButtons = destinationRootNode.SelectNodes("OutputButton");

                    // 既存のOutputButtonの数分ループ開始
                    foreach (XmlNode outputButton in outputButtons)
                    {
                        // Buttons without a Template child are skipped, and only the first
                        // Template of a button is edited.
                        XmlNodeList templateList = outputButton.SelectNodes("Template");

                        // Templateノードが存在しなければ処理は呼ばない
                        if (!templateList.Count.Equals(0))
                        {
                            // 必ず1つだけ読み込まれる
                            XmlNode templateNode = templateList[0];

                            // ImagePathとPathを修正する
                            // Nodeが1つだけ存在することをチェックする
                            XmlNodeList imagePathList = templateNode.SelectNodes("ImagePath");
                            // Exactly one ImagePath is required. Otherwise the method returns
                            // false and earlier buttons' changes are not saved.
                            if (!imagePathList.Count.Equals(1))
                            {
                                return false;
                            }

                            // With previous "4.3" and current "4.5", every "4.3" in the ImagePath
                            // text becomes "4.5".
                            imagePathList[0].InnerText = imagePathList[0].InnerText.Replace(i_previousVersion, m_currentVersion);

                            // Pathが正しく存在すればPath内の文字を置き換える
                            XmlNodeList pathList = templateNode.SelectNodes("Path");
                            if (!pathList.Count.Equals(0))
                            {
                                if (!pathList.Count.Equals(1))
                                {
                                    return false;
                                }

                                // The template Path keeps only its file name, so a full path
                                // becomes just the name after its last separator.
                                pathList[0].InnerText = Path.GetFileName(pathList[0].InnerText);
                            }
                        }
                    }

                    if (!this.saveXml(destinationXmlDocument, i_currentFilePath))
                    {
                        return false;
                    }
                }

                return true;
            }
            catch (PathTooLongException exception)
            {
                m_logger.LogErrorException(exception);
                return false;
            }
            catch (ArgumentException exception)
            {
                m_logger.LogErrorException(exception);
                return false;
            }
            catch (NullReferenceException exception)
            {
                m_logger.LogErrorException(exception);
                return false;
            }
            catch (XPathException exception)
            {
                m_logger.LogErrorException(exception);
                return false;
            }
            finally
            {
                m_logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Version4.1.0のみ使用したSPdfSaveSetting.xmlを編集し、ダウングレードの対応をする
        /// </summary>
        /// <param name="i_currentFilePath">Current setting file path.</param>
        /// <param name="i_previousVersion">Previous version.</param>
        /// <returns> true:Success False:Fail</returns>
        public bool EditSPdfSettingXml(string i_currentFilePath, string i_previousVersion)
        {
            // result carries the outcome through the try, the catch clauses and the finally, where
            // it is logged, so the method has a single return at the end.
            bool result = true;

            try
            {
                // Unlike the other methods, the start and end log entries here include the
                // arguments and the returned result.
                m_logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(),
                    "Argument1 = {0} : Argument2 = {1}", i_currentFilePath, i_previousVersion); // @@LOG 関数開始

                //// 引数チェック
                i_currentFilePath = i_currentFilePath ?? CDtBrowserUtility.ValidateArgument<string>(i_currentFilePath, "i_currentFilePath");
                i_previousVersion = i_previousVersion ?? CDtBrowserUtility.ValidateArgument<string>(i_previousVersion, "i_previousVersion");

                // バージョン4.3に対応したカラー表示の選択色設定、選択色の色情報を修正
                if (CDtBrowserUpgradeCommon.CheckPreviousVersion(i_previousVersion) <= 4.3)
                {
                    //// xmlファイルを読み込む
                    XmlDocument destinationXmlDocument = new XmlDocument();
                    // This step runs for any previous version number of 4.3 or less, 0 included,
                    // since there is no separate zero check here.
                    result = CDtBrowserUpgradeCommon.LoadXml(ref destinationXmlDocument, i_currentFilePath);
                    if(result)
                    {
                        bool isEdited = false;
                        // 全てのループを回して該当する項目を変更する
                        foreach (XmlNode node in destinationXmlDocument.DocumentElement.SelectNodes("Item"))
                        {
                            // カラー表示の選択色設定を選択し、選択色の色情報を保持する属性を変更する
                            if (2 <= node.Attributes.Count)
                            {
                                // Attributes are read by position: the first must be "Imaged
                                // SelectedColor" and the second receives "3". An item whose
                                // attributes appear in another order in the file is not matched,
                                // and items with fewer than two attributes are skipped.
                                if (node.Attributes[0].Value == "Imaged SelectedColor")
                                {
                                    node.Attributes[1].Value = "3";
                                    isEdited = true;
                                    // The loop stops at the first matching item, so at most one
                                    // item is changed.
                                    break;
                                }

                            }
                        }

                        // The file is rewritten only when an item changed. Otherwise result stays
                        // true from the load and the file is left untouched.
                        if (isEdited)
                        {
                            // 変更をファイルに書き込む
                            result = this.saveXml(destinationXmlDocument, i_currentFilePath);
                        }
                    }
                }
            }
            catch (ArgumentException exception)
            {
                m_logger.LogErrorException(exception);
                result = false;
            }
            catch (XPathException exception)
            {
                m_logger.LogErrorException(exception);
                result = false;
            }
            finally
            {
                m_logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(),
                   "Return = {0}", result); // @@LOG 関数終了

            }

            return result;
        }

        /// <summary>
        /// SystemConfiguration.xmlを編集する
        /// </summary>
        /// <param name="i_currentFilePath">Current setting file path.</param>
        /// <param name="i_previousVersion">Previous version.</param>
        /// <returns> true:Success False:Fail</returns>
        public bool EditSystemConfigurationXml(string i_currentFilePath, string i_previousVersion)
        {
            try
            {
                m_logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                //// 引数チェック
                i_currentFilePath = i_currentFilePath ?? CDtBrowserUtility.ValidateArgument<string>(i_currentFilePath, "i_currentFilePath");
                i_previousVersion = i_previousVersion ?? CDtBrowserUtility.ValidateArgument<string>(i_previousVersion, "i_previousVersion");

                // Only previous version numbers of 3 or more are handled; lower numbers and 0
                // return true with no change.
                if (CDtBrowserUpgradeCommon.CheckPreviousVersion(i_previousVersion) >= 3)
                {
                    //// xmlファイルを読み込む
                    XmlDocument destinationXmlDocument = new XmlDocument();
                    if (!File.Exists(i_currentFilePath))
                    {
                        // ファイルがない場合ここには処理なし
                        return false;
                    }

                    if (!CDtBrowserUpgradeCommon.LoadXml(ref destinationXmlDocument, i_currentFilePath))
                    {
                        return false;
                    }

                    // ルート要素を取得
                    XmlNode destinationRootNode = destinationXmlDocument.DocumentElement;
                    if (destinationRootNode == null || !destinationRootNode.Name.Equals("configuration"))
                    {
                        return false;
                    }

                    // This default comes from the common data folder rather than the browser one
                    // used by the other methods, and it is loaded with
                    // CDtBrowserUpgradeCommon.LoadXml.
                    string defaultSystemConfigurationXmlPath = CDtBrowserDataFileConstants.COMMON_NEUTRAL_XML_DATA_FOLDER_PATH + "DefaultSystemConfiguration.xml";
                    
                    // xmlファイルを読み込む
                    XmlDocument defaultSystemConfigurationDocument = new XmlDocument();
                    if (!CDtBrowserUpgradeCommon.LoadXml(ref defaultSystemConfigurationDocument, defaultSystemConfigurationXmlPath))
                    {
                        return false;
                    }

                    // The window colour entries are added to the in-memory default before the
                    // merge, so they reach the user file through the same missing-entry loop. The
                    // default file on disk is never saved.
                    if (!appendWindowColor(ref defaultSystemConfigurationDocument))
                    {
                        return false;
                    }

                    // ルート要素を取得
                    XmlNode defaultSystemConfigurationRootNode = defaultSystemConfigurationDocument.DocumentElement;
                    if (defaultSystemConfigurationRootNode == null || !defaultSystemConfigurationRootNode.Name.Equals("configuration"))
                    {
                        return false;
                    }

                    // Matching is by element name only. An entry already in the user file keeps
                    // its own value, and missing ones are appended with a single value attribute.
                    foreach (XmlElement defaultNode in defaultSystemConfigurationRootNode.ChildNodes)
                    {
                        bool isCheck = false;
                        foreach (XmlElement destinationNode in destinationRootNode.ChildNodes)
                        {
                            if (destinationNode.Name.Equals(defaultNode.Name))
                            {
                                isCheck = true;
                                break;
                            }
                        }

                        if (!isCheck)
                        {
                            XmlNode newItemNode = destinationXmlDocument.CreateNode(XmlNodeType.Element, defaultNode.Name, null);
                            XmlAttribute newValueAttribute = destinationXmlDocument.CreateAttribute("value");

                            // Version1.0のジョブ記録の記録場所が初期値と変わっているため修正する
                            if ("WriterImportMode".Equals(defaultNode.Name))
                            {
                                // A newly added WriterImportMode always gets Binder instead of the
                                // default file's value. An existing WriterImportMode is not
                                // changed.
                                newValueAttribute.Value = "Binder";
                            }
                            else
                            {
                                newValueAttribute.Value = defaultNode.GetAttribute("value");
                            }

                            newItemNode.Attributes.Append(newValueAttribute);
                            destinationRootNode.AppendChild(newItemNode);
                        }
                    }

                    if (!this.saveXml(destinationXmlDocument, i_currentFilePath))
                    {
                        return false;
                    }
                }

                return true;
            }
            catch (ArgumentException exception)
            {
                m_logger.LogErrorException(exception);
                return false;
            }
            catch (InvalidOperationException exception)
            {
                m_logger.LogErrorException(exception);
                return false;
            }
            catch (NotSupportedException exception)
            {
                m_logger.LogErrorException(exception);
                return false;
            }
            finally
            {
                m_logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }
        #endregion

        #region Private Method
        /// <summary>
        /// XMLドキュメントを一時ファイルに書き込んで、置換するメソッド
        /// </summary>
        /// <param name="i_xmlDocument">XmlDocument circulate</param>
        /// <param name="i_saveFilePath">SaveFilePath</param>
        /// <returns> true:Success False:Fail</returns>
        private bool saveXml(XmlDocument i_xmlDocument,string i_saveFilePath)
        {
            // Both temporary paths start as null so the finally block can test them even when the
            // failure happens before they are built; File.Exists returns false for null.
            string temporaryFilePath1 = null;
            string temporaryFilePath2 = null;
            try
            {
                // 一時ファイルを一つ目の名前に格納する
                string savePath = Path.GetDirectoryName(i_saveFilePath);
                // Temporary names are non-negative random integers with an .xml extension, placed
                // in the target file's own folder, e.g. 123456.xml beside the file being replaced.
                Random ran = new Random();
                int i = ran.Next();

                temporaryFilePath1 = (savePath + Path.DirectorySeparatorChar + i.ToString(CultureInfo.InvariantCulture) + EXTENSION_XML);
                // The document is written as UTF-8 with indentation, so the saved layout is
                // reformatted whatever the loaded file looked like.
                using (XmlTextWriter writer = new XmlTextWriter(temporaryFilePath1, Encoding.UTF8))
                {
                    writer.Formatting = Formatting.Indented;
                    i_xmlDocument.Save(writer);
                }

                i = ran.Next();

                // 一つ目のバックアップファイルの名前を変更する
                temporaryFilePath2 = (savePath + Path.DirectorySeparatorChar + i.ToString(CultureInfo.InvariantCulture) + EXTENSION_XML);

                m_logger.LogComment(15u, "ReplaceFile:{0} -> {1}", temporaryFilePath1, i_saveFilePath);

                m_logger.LogWarning("(Backup:{0}) at {1}", temporaryFilePath2, string.Format("{0}.{1}", this.GetType().Name, CIwLogger.GetMethodName()));

                // File.Replace moves the temporary file into place and moves the old contents to
                // the backup path in one call. The destination must already exist; if it does not,
                // the call throws an IOException and the method returns false.
                File.Replace(temporaryFilePath1, i_saveFilePath, temporaryFilePath2);

                // After a successful replace the temporary file no longer exists and only the
                // backup remains, which the finally block deletes, so no backup is kept.
                return true;
            }
            catch (ArgumentException exception)
            {
                // Write, replace and permission failures are logged and reported as false to the
                // calling Edit method, which then returns false itself.
                m_logger.LogErrorException(exception);
                return false;
            }
            catch (IOException exception)
            {
                m_logger.LogErrorException(exception);
                return false;
            }
            catch (PlatformNotSupportedException exception)
            {
                m_logger.LogErrorException(exception);
                return false;
            }
            catch (UnauthorizedAccessException exception)
            {
                m_logger.LogErrorException(exception);
                return false;
            }
            catch (XmlException exception)
            {
                m_logger.LogErrorException(exception);
                return false;
            }
            catch (SecurityException exception)
            {
                m_logger.LogErrorException(exception);
                return false;
            }
            finally
            {
                // 生成した一時ファイルが残っていれば削除
                if (File.Exists(temporaryFilePath1))
                {
                    // Cleanup runs on success and failure alike. On failure the unused temporary
                    // file is deleted; on success the backup of the previous contents is.
                    CDtBrowserUpgradeCommon.DeleteFile(temporaryFilePath1);
                }
                
                if (File.Exists(temporaryFilePath2))
                {
                    CDtBrowserUpgradeCommon.DeleteFile(temporaryFilePath2);
                }
            }
        }

        /// <summary>
        /// ディレクトリパスから2つ後のフォルダパスを取得する
        /// </summary>
        /// <param name="i_filePath">ディレクトリパス</param>
        /// <returns>2つ後のディレクトリパス</returns>
        private static string getPostFolderPath(string i_filePath)
        {
            // Splits on the platform separator and rebuilds the last two segments, each preceded
            // by a separator, so "C:\Data\Docs\a.pdf" gives "\Docs\a.pdf". The input needs at
            // least two segments, and a forward slash is not treated as a separator on Windows.
            string[] split = i_filePath.Split(Path.DirectorySeparatorChar);
            string result = "";
            for (int i = (split.Length - 2); i < split.Length; i++)
            {
                result += Path.DirectorySeparatorChar;
                result += split[i];
            }

            return result;
        }

        /// <summary>Ｘｍｌドキュメント内にノードを作成する
        /// 
        /// </summary>
        /// <param name="i_parentXmlDocument">親のXmlDocument</param>
        /// <param name="i_nodeName">ノード名</param>
        /// <param name="i_attributeName">属性名</param>
        /// <param name="i_value">値</param>
        /// <returns>結果</returns>
        private static XmlNode createNode(XmlDocument i_parentXmlDocument, string i_nodeName, string i_attributeName, string i_value)
        {
            // Creates an element owned by i_parentXmlDocument with one attribute, not yet attached
            // anywhere. The caller must append it, and only within that same document.
            XmlNode newItemNode = i_parentXmlDocument.CreateNode(XmlNodeType.Element, i_nodeName, null);
            XmlAttribute newPropertyAttribute = i_parentXmlDocument.CreateAttribute(i_attributeName);
            newPropertyAttribute.Value = i_value;
            newItemNode.Attributes.Append(newPropertyAttribute);
            return newItemNode;
        }

        /// <summary>
        /// ToolBarListのIDをiWDTのIDと統一する
        /// </summary>
        /// <param name="i_rootXmlDocument">Root xmlDocument</param>
        /// <param name="i_toolBarItemListNode">ToolBarItemList Node</param>
        /// <returns>結果</returns>
        private static bool updateItemList(XmlDocument i_rootXmlDocument, XmlNode i_toolBarItemListNode)
        {
            // Each child must be an element named Item with exactly one attribute. The first child
            // that breaks this ends the method with false, leaving earlier items already renamed
            // and the three closing items not appended.
            foreach (XmlElement toolBarItemNode in i_toolBarItemListNode.ChildNodes)
            {
                int nodeSelested = 0;

                // Children name is Item?
                if (!"Item".Equals(toolBarItemNode.Name))
                {
                    return false;
                }

                // Attributes Count == 1.
                nodeSelested = toolBarItemNode.Attributes.Count;
                if (!nodeSelested.Equals(1))
                {
                    return false;
                }

                // Update Attribute Id of ItemId.
                if (toolBarItemNode.Attributes[0].Name.Equals("id"))
                {
                    // Only an attribute named id is rewritten. Old numeric ids 0 to 37 map to
                    // ribbon command ids, e.g. "3" becomes HOME_RIBBONTAB_DELETE_BUTTON. Values
                    // are compared as exact strings, so "03" matches no case.
                    switch (toolBarItemNode.Attributes[0].Value)
                    {
                        // Id : 0 = Separator.
                        case "0":
                            toolBarItemNode.Attributes[0].Value = "SEPARATOR_ID";
                            break;

                        // Id : 1 = Create Folder.
                        case "1":
                            toolBarItemNode.Attributes[0].Value = "HOME_RIBBONTAB_NEW_FOLDER_BUTTON";
                            break;

                        // Id : 2 = Scan.
                        case "2":
                            toolBarItemNode.Attributes[0].Value = "APPLICATION_MENU_SCAN_SCAN_MENUITEM";
                            break;

                        // Id : 3 => Delete.
                        case "3":
                            toolBarItemNode.Attributes[0].Value = "HOME_RIBBONTAB_DELETE_BUTTON";
                            break;

                        // Id : 4 => Preview.
                        case "4":
                            toolBarItemNode.Attributes[0].Value = "DISPLAY_RIBBONTAB_PREVIEW_BUTTON";
                            break;

                        // Id : 5 => Navigation.
                        case "5":
                            toolBarItemNode.Attributes[0].Value = "DISPLAY_RIBBONTAB_NAVIGATION_BUTTON";
                            break;

                        // Id : 6 => Search.
                        case "6":
                            toolBarItemNode.Attributes[0].Value = "HOME_RIBBONTAB_SEARCH_BUTTON";
                            break;

                        // Id : 7 => Property.
                        case "7":
                            toolBarItemNode.Attributes[0].Value = "DISPLAY_RIBBONTAB_PROPERTY_BUTTON";
                            break;

                        // Id : 8 => Split Button.
                        case "8":
                            toolBarItemNode.Attributes[0].Value = "DISPLAY_RIBBONTAB_OUTPUT_SPLIT_BUTTON";
                            break;

                        // Id : 9 => PDF Split Button.
                        case "9":
                            toolBarItemNode.Attributes[0].Value = "EDIT_RIBBONTAB_PDF_SPLIT_BUTTON_MENUITEM";
                            break;

                        // Id : 10 => Single Split Button.
                        case "10":
                            toolBarItemNode.Attributes[0].Value = "EDIT_RIBBONTAB_SINGLE_SPLIT_BUTTON_MENUITEM";
                            break;

                        // Id : 11 => Separate Single Page.
                        case "11":
                            toolBarItemNode.Attributes[0].Value = "EDIT_RIBBONTAB_SEPARATE_SINGLE_PAGE_MENUITEM";
                            break;

                        // Id : 12 => Separate Selected Page.
                        case "12":
                            toolBarItemNode.Attributes[0].Value = "EDIT_RIBBONTAB_SEPARATE_SELECTED_PAGE_MENUITEM";
                            break;

                        // Id : 13 => Page Extract.
                        case "13":
                            toolBarItemNode.Attributes[0].Value = "EDIT_RIBBONTAB_PAGE_EXTRACT_BUTTON";
                            break;

                        // Id : 14 => Page Duplicate.
                        case "14":
                            toolBarItemNode.Attributes[0].Value = "EDIT_RIBBONTAB_PAGE_DUPLICATE_BUTTON";
                            break;

                        // Id : 15 => Convert Annotation New Version.
                        case "15":
                            toolBarItemNode.Attributes[0].Value = "OTHERS_RIBBONTAB_CONVERT_ANNOTATIONS_TO_NEW_VERSION_BUTTON";
                            break;

                        // Id : 16 => Set details.
                        case "16":
                            toolBarItemNode.Attributes[0].Value = "EDIT_RIBBONTAB_SET_DETAILS_SPLIT_BUTTON_MENUITEM";
                            break;

                        // Id : 17 => Page Delete.
                        case "17":
                            toolBarItemNode.Attributes[0].Value = "EDIT_RIBBONTAB_PAGE_DELETE_BUTTON";
                            break;

                        // Id : 18 => Open File Button Menu
                        case "18":
                            toolBarItemNode.Attributes[0].Value = "HOME_RIBBONTAB_OPEN_MENUITEM";
                            break;

                        // Id : 19 => Import
                        case "19":
                            toolBarItemNode.Attributes[0].Value = "APPLICATION_MENU_IMPORT_BUTTON";
                            break;

                        // Id : 20 => Export
                        case "20":
                            toolBarItemNode.Attributes[0].Value = "APPLICATION_MENU_EXPORT_BUTTON";
                            break;

                        // Id : 21 => Cut
                        case "21":
                            toolBarItemNode.Attributes[0].Value = "HOME_RIBBONTAB_CUT_BUTTON";
                            break;

                        // Id : 22 => Copy
                        case "22":
                            toolBarItemNode.Attributes[0].Value = "HOME_RIBBONTAB_COPY_BUTTON";
                            break;

                        // Id : 23 => Paste
                        case "23":
                            toolBarItemNode.Attributes[0].Value = "HOME_RIBBONTAB_PASTE_BUTTON";
                            break;

                        // Id : 24 => Duplicate
                        case "24":
                            toolBarItemNode.Attributes[0].Value = "HOME_RIBBONTAB_DUPLICATE_BUTTON";
                            break;

                        // Id : 25 => Thumbnail Large Menu
                        case "25":
                            toolBarItemNode.Attributes[0].Value = "DISPLAY_RIBBONTAB_THUMBNAIL_LARGE_BUTTON";
                            break;

                        // Id : 26 => Thumbnail Medium Menu
                        case "26":
                            toolBarItemNode.Attributes[0].Value = "DISPLAY_RIBBONTAB_THUMBNAIL_MEDIUM_BUTTON";
                            break;

                        // Id : 27 => Thumbnail Small Menu
                        case "27":
                            toolBarItemNode.Attributes[0].Value = "DISPLAY_RIBBONTAB_THUMBNAIL_SMALL_BUTTON";
                            break;

                        // Id : 28 => List Menu
                        case "28":
                            toolBarItemNode.Attributes[0].Value = "DISPLAY_RIBBONTAB_LIST_BUTTON";
                            break;

                        // Id : 29 => Document Checkout
                        case "29":
                            toolBarItemNode.Attributes[0].Value = "SHARELIBRARY_RIBBONTAB_DOCUMENT_CHECKOUT_MENUITEM";
                            break;

                        // Id : 30 => Document File Checkout Cancel
                        case "30":
                            toolBarItemNode.Attributes[0].Value = "SHARELIBRARY_RIBBONTAB_DOCUMENT_CHECKOUT_CANCEL_MENUITEM";
                            break;

                        // Id : 31 => Checkin
                        case "31":
                            toolBarItemNode.Attributes[0].Value = "SHARELIBRARY_RIBBONTAB_CHECKIN_BUTTON";
                            break;

                        // Id : 32 => Read Mark
                        case "32":
                            toolBarItemNode.Attributes[0].Value = "OTHERS_RIBBONTAB_READ_BUTTON";
                            break;

                        // Id : 33 => Unread Mark
                        case "33":
                            toolBarItemNode.Attributes[0].Value = "OTHERS_RIBBONTAB_UNREAD_BUTTON";
                            break;

                        // Id : 34 => Convert TIFF
                        case "34":
                            toolBarItemNode.Attributes[0].Value = "EDIT_RIBBONTAB_TIFF_BUTTON";
                            break;

                        // Id : 35 => Memo Edit
                        case "35":
                            toolBarItemNode.Attributes[0].Value = "HOME_RIBBONTAB_MEMO_EDIT_MENUITEM";
                            break;

                        // Id : 36 => Memo Delete
                        case "36":
                            toolBarItemNode.Attributes[0].Value = "HOME_RIBBONTAB_MEMO_DELETE_MENUITEM";
                            break;

                        // Id : 37 => Page Order Reverse
                        case "37":
                            toolBarItemNode.Attributes[0].Value = "EDIT_RIBBONTAB_REVERSE_PAGE_ORDER_BUTTON";
                            break;

                        // Any other value, including ids already in the new named form, is left as
                        // it is.
                        default:
                            break;
                    }
                }
            }

            // Append Item.['id' = "SEPARATOR_ID"].
            System.Xml.XmlNode newNode = createNode(i_rootXmlDocument, "Item", "id", "SEPARATOR_ID");
            // The three appended items always go at the end of the list, after the renamed ones,
            // and are added even if the list already holds items with these ids.
            i_toolBarItemListNode.AppendChild(newNode);

            // Append Item.['id' = "FILELISTTYPE_SPLIT_BUTTON"].
            System.Xml.XmlNode newSplitNode = createNode(i_rootXmlDocument, "Item", "id", "FILELISTTYPE_SPLIT_BUTTON");
            i_toolBarItemListNode.AppendChild(newSplitNode);

            // 3.7以前のバージョンには、表示レイアウトが存在しないので設定
            System.Xml.XmlNode displayLayoutNode = createNode(i_rootXmlDocument, "Item", "id", "DISPLAY_RIBBONTAB_LAYOUT_GROUP");
            i_toolBarItemListNode.AppendChild(displayLayoutNode);

            // Returns true whenever every child passed the name and attribute checks.
            return true;
        }

        /// <summary>
        /// ウィンドウ色の設定をシステム設定のデータへ追記する
        /// </summary>
        /// <param name="o_xmlDocument">アップグレード先のシステム設定のデータ</param>
        /// <returns>結果</returns>
        private static bool appendWindowColor(ref XmlDocument o_xmlDocument)
        {
            // Reads the window colour defaults from AreaFunctionList.xml in the common data
            // folder. A load failure returns false before o_xmlDocument is touched.
            string areaFunctionListFilePath = CDtBrowserDataFileConstants.COMMON_NEUTRAL_XML_DATA_FOLDER_PATH + "AreaFunctionList.xml";
            XmlDocument areaFunctionListDocument = new XmlDocument();

            if(!CDtBrowserUpgradeCommon.LoadXml(ref areaFunctionListDocument,areaFunctionListFilePath))
            {
                return false;
            }

            // <Areaルート
            XmlElement areaFunctionElement = areaFunctionListDocument["Area"];

            // The path Area, then WindowColor, then BrowserWindowColor and EditorWindowColor is
            // walked with the element indexers, which return the first child element with that
            // name, or null when there is none.
            XmlElement windowColorElement = areaFunctionElement["WindowColor"];
            XmlElement browserColorIndexElement = windowColorElement["BrowserWindowColor"];
            XmlElement editorColorIndexElement = windowColorElement["EditorWindowColor"];
            
            // ブラウザウィンドウの色の行追加
            XmlNode newNode = o_xmlDocument.CreateNode(XmlNodeType.Element, browserColorIndexElement.Name, null);
            // Each copied element keeps its own name and gets one attribute named value, carrying
            // the same value as the source. Any other attributes of the source are not copied.
            XmlAttribute newPropertyAttribute = o_xmlDocument.CreateAttribute(browserColorIndexElement.Attributes["value"].Name);
            newPropertyAttribute.Value = browserColorIndexElement.GetAttribute(browserColorIndexElement.Attributes["value"].Name);
            newNode.Attributes.Append(newPropertyAttribute);

            // エディタウィンドウの色の行の追加
            XmlNode newNode2 = o_xmlDocument.CreateNode(XmlNodeType.Element, editorColorIndexElement.Name, null);
            XmlAttribute newPropertyAttribute2 = o_xmlDocument.CreateAttribute(editorColorIndexElement.Attributes["value"].Name);
            newPropertyAttribute2.Value = editorColorIndexElement.GetAttribute(editorColorIndexElement.Attributes["value"].Name);
            newNode2.Attributes.Append(newPropertyAttribute2);

            // Both new elements are appended under the document's configuration element, after its
            // existing children, so the merge loop in EditSystemConfigurationXml sees them last.
            o_xmlDocument["configuration"].AppendChild(newNode);
            o_xmlDocument["configuration"].AppendChild(newNode2);

            return true;
        }
        #endregion
    }
}
