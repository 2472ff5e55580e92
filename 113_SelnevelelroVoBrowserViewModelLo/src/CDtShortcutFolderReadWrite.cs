/*
 * Reads and writes folder shortcut files. Each is a small XML document whose FolderShortcut root
 * holds a Link element, and that element's first child, FolderPath, carries the target folder in
 * its value attribute. CreateShortcutFile builds this document and saves it as name.iwlf under the
 * temporary Shortcut folder, recording the result in TempShortcutFullPath. The static
 * WriteLocalShortcutFile saves the same shape to a path the caller gives. IsShortcutFilePath looks
 * only at the path, while IsShortcutFile and ReadLocalShortcutFile also parse the file through
 * doReadLocalShortcutFileContent. Read and create failures on instances are shown in message boxes
 * owned by the view model agent's OwnerWindow; the static methods only log.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Xml;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// CDtShortcutFolderReadWriteクラスです。
    /// </summary>
    public sealed class CDtShortcutFolderReadWrite
    {
        #region フィールド
        /// <summary>
        /// フォルダショートカットノードを表す値を表します。
        /// </summary>
        private const string SHORTCUT_ELEMENT_ROOT = "FolderShortcut";

        /// <summary>
        /// フォルダ情報が格納されているノードを表す値を表します。
        /// </summary>
        private const string SHORTCUT_ELEMENT_LINK = "Link";

        /// <summary>
        /// フォルダアドレスが格納されているノードを表す値を表します。
        /// </summary>
        private const string SHORTCUT_ELEMENT_FOLDERPATH = "FolderPath";

        /// <summary>
        /// フォルダ名称が格納されているノードのAttribute要素の値を表します。
        /// </summary>
        private const string SHORTCUT_ATTRIBUTE_FOLDERPATH_VALUE = "value";

        /// <summary>
        /// 論理ビューのビューモデルを保持します。
        /// </summary>
        private CDtLogicViewModel m_logicViewModel;
        #endregion

        #region プロパティ
        /// <summary>
        /// テンポラリ上ショートカットファイルの名称(Full)です。
        /// </summary>
        public string TempShortcutFullPath { get; set; }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// CDtShortcutFolderReadWriteクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="i_logicViewModel">ビューモデル</param>
        public CDtShortcutFolderReadWrite(CDtLogicViewModel i_logicViewModel)
        {
            // The view model is kept only to supply Agent.OwnerWindow as the owner of error
            // message boxes; no other member of it is used here.
            this.m_logicViewModel = i_logicViewModel;
        }
        #endregion

        #region メソッド
        /// <summary>
        /// ショートカットファイルを読み込みします。
        /// </summary>
        /// <param name="i_path">読み込みファイルのパスを指定します。</param>
        /// <returns>読み込みファイル情報のリストを返します。</returns>
        public IList<string> ReadLocalShortcutFile(string i_path)
        {
            // Every read failure, including an empty value attribute, arrives here as null after
            // its message box has already been shown.
            string pathDescription = this.doReadLocalShortcutFileContent(i_path);

            IList<string> retList = new List<string>();
            // The result always has exactly one element: the folder path, or the EMPTY_STRING
            // constant when reading failed. Callers can therefore index element 0 without checking
            // the count.
            if (string.IsNullOrEmpty(pathDescription))
            {
                retList.Add(CDtBrowserConstants.EMPTY_STRING);
            }
            else
            {
                retList.Add(pathDescription);
            }

            return retList;
        }

        /// <summary>
        /// フォルダショートカットファイルを作成します。
        /// </summary>
        /// <param name="i_path">作成するショートカットファイルのパスを指定します。</param>
        /// <param name="i_fileName">ファイル名を指定します。</param>
        public void CreateShortcutFile(string i_path, string i_fileName)
        {
            try
            {
                // Every exit, including the early return and each handled exception, passes
                // through the finally block, so each start log is paired with an end log.
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + @"." + CIwLogger.GetMethodName(), "Path={0}", i_path);
                // Check path
                if (string.IsNullOrEmpty(i_path))
                {
                    // 動作ログ
                    CDtDefines.Logger.LogError("Create shortcutFile failed(Path is Null or Empty) at {0}", this.GetType().Name + "." + CIwLogger.GetMethodName());
                    // エラーメッセージの表示
                    CDtBrowserMessageBoxHelper.ShowMessageBox(this.m_logicViewModel.Agent.OwnerWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty(CDtBrowserErrorCode.Code001)));

                    // This path returns before TempShortcutFullPath is assigned, so the property
                    // keeps whatever value it had before the call.
                    return;
                }

                // Create document
                XmlDocument doc = new XmlDocument();

                // Create XMLDeclaration Node
                XmlDeclaration xmldelc = doc.CreateXmlDeclaration("1.0", "utf-8", null);
                // The declaration is appended before the root element because an XmlDocument
                // accepts a declaration only as its first child.
                doc.AppendChild(xmldelc);

                // Create FolderPath Node
                XmlAttribute fPathAtt = doc.CreateAttribute(SHORTCUT_ATTRIBUTE_FOLDERPATH_VALUE);
                fPathAtt.Value = i_path;

                // The resulting nesting is FolderShortcut, then Link, then FolderPath with the
                // value attribute; doReadLocalShortcutFileContent reads the path back through
                // exactly this nesting.
                XmlElement fPathElmt = doc.CreateElement(SHORTCUT_ELEMENT_FOLDERPATH);
                fPathElmt.Attributes.Append(fPathAtt);

                // Create Link Node
                XmlElement linkElmt = doc.CreateElement(SHORTCUT_ELEMENT_LINK);
                linkElmt.AppendChild(fPathElmt);

                // Create FolderShortcut Node
                XmlElement folderShortcutElmt = doc.CreateElement(SHORTCUT_ELEMENT_ROOT);
                folderShortcutElmt.AppendChild(linkElmt);

                doc.AppendChild(folderShortcutElmt);

                // Check Temp Directory
                string tempFolder = CDtBrowserApplicationPathManager.TemporaryPath + Path.DirectorySeparatorChar + CDtShortcutManager.SHORTCUT_TEMPFOLDER;
                // The Shortcut folder under the application's temporary path is created on demand.
                // CDtShortcutManager.DeleteTemporaryFile hands the same folder to
                // DeleteTempFolder.
                if (!Directory.Exists(tempFolder))
                {
                    // 動作ログ
                    CDtDefines.Logger.LogComment(15u, "CreateDirectory:{0} at {1}", tempFolder, this.GetType().Name + "." + CIwLogger.GetMethodName());

                    Directory.CreateDirectory(tempFolder);
                }

                // Example: temporary folder T and file name Docs give T, a separator, then
                // Docs.iwlf. The name is checked only after this assignment, so when the check
                // rejects it, the catch blocks below clear the property again.
                this.TempShortcutFullPath = tempFolder + Path.DirectorySeparatorChar + i_fileName + ".iwlf";

                // Check Name
                CDtBrowserCheckUtility.CheckItemName(this.TempShortcutFullPath);

                // 動作ログ
                CDtDefines.Logger.LogComment(15u, "CreateFile:{0} at {1}", this.TempShortcutFullPath, this.GetType().Name + "." + CIwLogger.GetMethodName());

                // Save Xml File 
                doc.Save(this.TempShortcutFullPath);
            }
            catch (ArgumentException ex)
            {
                // 動作ログ
                CDtDefines.Logger.LogErrorException(ex);

                // エラーメッセージの表示
                CDtBrowserMessageBoxHelper.ShowMessageBox(this.m_logicViewModel.Agent.OwnerWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty(CDtBrowserErrorCode.Code011)));
                // Every handler resets TempShortcutFullPath to the EMPTY_STRING constant after its
                // message. A caller reading the property after the call therefore sees no path
                // when creation failed.
                this.TempShortcutFullPath = CDtBrowserConstants.EMPTY_STRING;
            }
            catch (PathTooLongException ex)
            {
                // 動作ログ
                CDtDefines.Logger.LogErrorException(ex);

                // エラーメッセージの表示
                CDtBrowserMessageBoxHelper.ShowMessageBox(this.m_logicViewModel.Agent.OwnerWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0093", CDtBrowserErrorCodeManager.Instance.GetProperty(CDtBrowserErrorCode.Code021)));
                // This handler must sit before the IOException handler, because
                // PathTooLongException derives from IOException and would otherwise be
                // unreachable.
                this.TempShortcutFullPath = CDtBrowserConstants.EMPTY_STRING;
            }
            catch (IOException ex)
            {
                // 動作ログ
                CDtDefines.Logger.LogErrorException(ex);

                // エラーメッセージの表示
                CDtBrowserMessageBoxHelper.ShowMessageBox(this.m_logicViewModel.Agent.OwnerWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0045", CDtBrowserErrorCodeManager.Instance.GetProperty(CDtBrowserErrorCode.Code031)));
                this.TempShortcutFullPath = CDtBrowserConstants.EMPTY_STRING;
            }
            catch (NotSupportedException ex)
            {
                // 動作ログ
                CDtDefines.Logger.LogErrorException(ex);

                // エラーメッセージの表示
                CDtBrowserMessageBoxHelper.ShowMessageBox(this.m_logicViewModel.Agent.OwnerWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty(CDtBrowserErrorCode.Code041)));
                this.TempShortcutFullPath = CDtBrowserConstants.EMPTY_STRING;
            }
            catch (UnauthorizedAccessException ex)
            {
                // 動作ログ
                CDtDefines.Logger.LogErrorException(ex);

                // エラーメッセージの表示
                CDtBrowserMessageBoxHelper.ShowMessageBox(this.m_logicViewModel.Agent.OwnerWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0010", CDtBrowserErrorCodeManager.Instance.GetProperty(CDtBrowserErrorCode.Code051)));
                this.TempShortcutFullPath = CDtBrowserConstants.EMPTY_STRING;
            }
            catch (CDtInvalidItemNameException ex)
            {
                // 動作ログ
                CDtDefines.Logger.LogErrorException(ex);

                // エラーメッセージの表示
                CDtBrowserMessageBoxHelper.ShowMessageBox(this.m_logicViewModel.Agent.OwnerWindow, ex.DisplayMessageData);
                // Unlike the other handlers, which pass a fixed message id and error code, this
                // exception supplies its own message data.
                this.TempShortcutFullPath = CDtBrowserConstants.EMPTY_STRING;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// ローカルショートカットファイルの出力を行います。
        /// </summary>
        /// <param name="i_shortcutPath">ローカルショートカットファイル。</param>
        /// <param name="i_path">ショートカットファイルに出力するパス名の値を指定します。</param>
        public static void WriteLocalShortcutFile(string i_shortcutPath, string i_path)
        {
            try
            {
                // Being static, this method has no view model, so failures are only logged. Only
                // ArgumentException and XmlException are caught; I/O or access errors from Save
                // reach the caller.
                CDtDefines.Logger.LogFunctionStart("CDtShortcutFolderReadWrite." + CIwLogger.GetMethodName());

                #region create file
                // Create document
                XmlDocument doc = new XmlDocument();
                // Create XMLDeclaration Node
                XmlDeclaration xmldelc = doc.CreateXmlDeclaration("1.0", "utf-8", null);

                doc.AppendChild(xmldelc);

                // Create FolderPath Node
                XmlAttribute fPathAtt = doc.CreateAttribute(SHORTCUT_ATTRIBUTE_FOLDERPATH_VALUE);
                // The nesting matches CreateShortcutFile, but no temporary folder, name check or
                // extension is involved, and the given path is written as it comes.
                fPathAtt.Value = i_path;

                XmlElement fPathElmt = doc.CreateElement(SHORTCUT_ELEMENT_FOLDERPATH);
                fPathElmt.Attributes.Append(fPathAtt);

                // Create Link Node
                XmlElement linkElmt = doc.CreateElement(SHORTCUT_ELEMENT_LINK);
                linkElmt.AppendChild(fPathElmt);

                // Create FolderShortcut Node             
                XmlElement folderShortcutElmt = doc.CreateElement(SHORTCUT_ELEMENT_ROOT);
                folderShortcutElmt.AppendChild(linkElmt);

                doc.AppendChild(folderShortcutElmt);
                #endregion

                // Save Xml File 
                doc.Save(i_shortcutPath);
            }
            catch (ArgumentException ex)
            {
                // 動作ログ
                CDtDefines.Logger.LogErrorException(ex);
            }
            catch (XmlException ex)
            {
                // 動作ログ
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtShortcutFolderReadWrite." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// ショートカットファイルかどうかを判定する。
        /// </summary>
        /// <param name="i_path">[in]読み込みファイルのパスを指定します。</param>
        /// <returns>ショートカットファイルの場合はtrue、以外はfalse</returns>
        public bool IsShortcutFile(string i_path)
        {
            // The path-only check runs first, so a file whose path fails it is never opened.
            if (!IsShortcutFilePath(i_path))
            {
                return false;
            }

            // A file counts only if it parses and has a non-empty FolderPath value. A failed read
            // here also shows the read error message, so this check can put up a message box.
            if (string.IsNullOrEmpty(this.doReadLocalShortcutFileContent(i_path)))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 指定されたファイルパスがショートカットファイルのフォルダのファイルパスかどうかを判断します。
        /// </summary>
        /// <param name="i_path">[in]ファイルパス</param>
        /// <returns>ショートカットファイルのフォルダのファイルパスの場合はtrue、以外はfalse</returns>
        public static bool IsShortcutFilePath(string i_path)
        {
            try
            {
                // 動作ログ
                CDtDefines.Logger.LogComment(1u, "IsShortcutFile:{0} at {1}", i_path, "CDtShortcutFolderReadWrite." + CIwLogger.GetMethodName());

                // The decision rests entirely on CDtBrowserCheckUtility.IsIwlf. An
                // ArgumentException from it is logged and treated as not a shortcut path.
                return CDtBrowserCheckUtility.IsIwlf(i_path);
            }
            catch (ArgumentException ex)
            {
                // 動作ログ
                CDtDefines.Logger.LogErrorException(ex);
                return false;
            }
        }
        #endregion

        #region プライベートメソッド
        /// <summary>
        /// ショートカットファイルを読み込みます。
        /// </summary>
        /// <param name="i_path">[in]読み込みファイルのパスを指定します。</param>
        /// <returns>ショートカットファイルに記録されたフォルダパスを返します。</returns>
        private string doReadLocalShortcutFileContent(string i_path)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + @"." + CIwLogger.GetMethodName());

                XmlDocument doc = new XmlDocument();

                // The document is passed by ref, so the loader may replace the instance created
                // above.
                CDtXmlFileAccess.Load(ref doc, i_path, false);

                // GetElementsByTagName searches all descendants of the root, not only its direct
                // children, and only the first match is used below.
                XmlNodeList nodeList = doc.DocumentElement.GetElementsByTagName(SHORTCUT_ELEMENT_LINK);

                // The attributes are taken from whatever node comes first inside that Link. With
                // no Link element the indexer yields null, and the resulting
                // NullReferenceException lands in the general catch below, which shows
                // MG_BSR_0004.
                XmlAttributeCollection xmlAtts = nodeList[0].FirstChild.Attributes;

                // An empty value is reported under the same message id as the general failure,
                // though with its own error code, and returns null, so callers treat both cases as
                // not a shortcut.
                if (string.IsNullOrEmpty(xmlAtts.GetNamedItem(SHORTCUT_ATTRIBUTE_FOLDERPATH_VALUE).InnerText))
                {
                    CDtBrowserMessageBoxHelper.ShowMessageBox(this.m_logicViewModel.Agent.OwnerWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_BSR_0004", CDtBrowserErrorCodeManager.Instance.GetProperty(CDtBrowserErrorCode.Code061)));

                    return null;
                }

                return xmlAtts.GetNamedItem(SHORTCUT_ATTRIBUTE_FOLDERPATH_VALUE).InnerText;
            }
            catch (ArgumentException ex)
            {
                // 動作ログ
                CDtDefines.Logger.LogErrorException(ex);

                // エラーメッセージの表示
                CDtBrowserMessageBoxHelper.ShowMessageBox(this.m_logicViewModel.Agent.OwnerWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty(CDtBrowserErrorCode.Code071)));

                // Each handler pairs a message id with its own error code, so the code shown tells
                // which failure occurred, and each returns null.
                return null;
            }
            catch (PathTooLongException ex)
            {
                // 動作ログ
                CDtDefines.Logger.LogErrorException(ex);

                // エラーメッセージの表示
                CDtBrowserMessageBoxHelper.ShowMessageBox(this.m_logicViewModel.Agent.OwnerWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0093", CDtBrowserErrorCodeManager.Instance.GetProperty(CDtBrowserErrorCode.Code081)));

                return null;
            }
            catch (IOException ex)
            {
                // 動作ログ
                CDtDefines.Logger.LogErrorException(ex);

                // エラーメッセージの表示
                CDtBrowserMessageBoxHelper.ShowMessageBox(this.m_logicViewModel.Agent.OwnerWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0045", CDtBrowserErrorCodeManager.Instance.GetProperty(CDtBrowserErrorCode.Code091)));

                return null;
            }
            catch (NotSupportedException ex)
            {
                // 動作ログ
                CDtDefines.Logger.LogErrorException(ex);

                // エラーメッセージの表示
                CDtBrowserMessageBoxHelper.ShowMessageBox(this.m_logicViewModel.Agent.OwnerWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty(CDtBrowserErrorCode.Code101)));

                return null;
            }
            catch (UnauthorizedAccessException ex)
            {
                // 動作ログ
                CDtDefines.Logger.LogErrorException(ex);

                // エラーメッセージの表示
                CDtBrowserMessageBoxHelper.ShowMessageBox(this.m_logicViewModel.Agent.OwnerWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0010", CDtBrowserErrorCodeManager.Instance.GetProperty(CDtBrowserErrorCode.Code111)));

                return null;
            }
            catch (Exception ex)
            {
                // 動作ログ
                CDtDefines.Logger.LogErrorException(ex);

                // エラーメッセージの表示
                CDtBrowserMessageBoxHelper.ShowMessageBox(this.m_logicViewModel.Agent.OwnerWindow, CDtBrowserMessageBoxHelper.GetMessageData("MG_BSR_0004", CDtBrowserErrorCodeManager.Instance.GetProperty(CDtBrowserErrorCode.Code121)));

                // The final handler takes everything not matched above, including XmlException
                // from malformed content, so parse errors reach callers as null rather than as
                // exceptions.
                return null;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + @"." + CIwLogger.GetMethodName());
            }
        }
        #endregion
    }
}
