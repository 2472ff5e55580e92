/*
 * Filters and checks files against restriction data read from three XML files kept under a neutral
 * data folder. GetFilesHotFolder lists a folder's files and keeps those whose access rights value
 * has bit 1 set. CanImportFile tests bit 2 of the same value for a single file, and both get that
 * value from CDtFileAccessRights.GetFileAccessRights using restriction data the caller passes in.
 * CheckHotFolderLength reads the file name restriction XML and compares a folder path's length
 * against its folder limit. Each reader fetches a node through CDtXmlFileAccess.GetProgramData
 * under its own lock and returns a new XmlDocument holding a deep copy of it.
 */
using System;
using System.Xml;
using System.Collections;
using System.Xml.XPath;
using Selnevel.iW.Common.Library.Log;
using System.Windows;
using Selnevel.elroVo.Common.Utility;
using System.IO;
using System.Globalization;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// 権限の設定された定数オブジェクト格納クラスです。<para/>
    /// </summary>
    public static class CDtAccessRightsConstants
    {
       /// <summary>名称制限XMLファイルの固定ファイルパス</summary>
        public static readonly string NAME_RESTRICT_XML_FILE = CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH + "NameRestrict.xml";

        /// <summary>ファイル名制限XMLファイルの固定ファイルパス</summary>
        public static readonly string FILE_NAME_RESTRICT_XML_FILE = CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH + "FileNameRestrict.xml";

        /// <summary>Windows標準名称制限XMLファイルの固定ファイルパス</summary>
        public static readonly string WINDOWS_NAME_RESTRICT_XML_FILE = CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH + "WindowsNameRestrict.xml";

        /// <summary>ファイル名制限XML読み込み用LOCKオブジェクト</summary>
        private static object s_readFileNameRestrictXmlLockObject = new object();

        /// <summary>名称制限XML読み込み用LOCKオブジェクト</summary>
        private static object s_readNameRestrictXmlLockObject = new object();

        /// <summary>Windows標準名称制限XML読み込み用LOCKオブジェクト</summary>
        private static object s_readWindowsNameRestrictXmlLockObject = new object();

        /// <summary>
        /// ホットフォルダのファイル名取得処理を行います。
        /// </summary>
        /// <param name="i_isMove">ファイルの移動を制御するフラグ</param>
        /// <param name="i_folderPath">ホットフォルダのフォルダパス</param>
        /// <param name="i_restricts">ファイル名制限情報</param>
        /// <returns>ファイル名</returns>
        public static ArrayList GetFilesHotFolder(string i_folderPath, IXPathNavigable i_restricts, bool i_isMove)
        {
            // Files are added as they pass the check, so if an exception is caught partway through
            // the loop, the files accepted so far are still returned.
            ArrayList a_retArr = new ArrayList();
            // Set only by the four caught exception types; the finally block reads it to decide
            // whether the watched folder is marked invalid.
            bool b_errorFlag = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    "CDtAccessRightsConstants." + CIwLogger.GetMethodName("GetFilesHotFolder"),
                    "folderPath={0}", i_folderPath);

                // Directory.GetFiles returns full paths of the files directly in the folder;
                // subfolders and their contents are not listed.
                string[] folderNames = System.IO.Directory.GetFiles(i_folderPath);
                foreach (string file in folderNames)
                {
                    // Only bit 1 of the rights value matters here: a value of 3 gives 3 & 1 = 1
                    // and the file is kept, while a value of 2 gives 0 and the file is skipped.
                    if (((int)CDtFileAccessRights.GetFileAccessRights(file, i_restricts, i_isMove)
                        & 1) != 0)
                    {
                        a_retArr.Add(file);
                    }
                }
            }
            catch (UnauthorizedAccessException unauthorizedEx)
            {
                // Each caught exception is logged and swallowed. Any other exception type still
                // propagates, and the finally block then runs with the flag false, so no watch
                // status is changed.
                CDtDefines.Logger.LogErrorException(unauthorizedEx);
                b_errorFlag = true;
            }
            catch (DirectoryNotFoundException directoryNotFoundEx)
            {
                CDtDefines.Logger.LogErrorException(directoryNotFoundEx);
                b_errorFlag = true;
            }
            catch (System.IO.IOException iOEx)
            {
                CDtDefines.Logger.LogErrorException(iOEx);
                b_errorFlag = true;
            }
            catch (ArgumentException argEx)
            {
                CDtDefines.Logger.LogErrorException(argEx);
                b_errorFlag = true;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtAccessRightsConstants." + CIwLogger.GetMethodName("GetFilesHotFolder"));

                // This runs after the end-of-function log and only when one of the caught
                // exceptions occurred.
                if (b_errorFlag)
                {
                    string watchingFolderPath = i_folderPath;
                    // With i_isMove the folder passed in is a subfolder of the watched one, so
                    // GetDirectoryName drops the last segment: C:\Hot\Sub becomes C:\Hot.
                    if (i_isMove)
                    {
                        // move権限の場合、xxxxFrom_もしくはTo_を含むことになるため、それらをremoveする。
                        watchingFolderPath = System.IO.Path.GetDirectoryName(i_folderPath);
                    }
                    // The status is keyed by the watched folder path, which is why the move case
                    // passes the parent rather than the subfolder.
                    CDtHotFolderConstants.SetWatchStatus(watchingFolderPath, CDtHotFolderConstants.INVALID_WATCH_STATUS);
                }
            }
            // Reached on success and after a caught exception; in the second case the list may be
            // empty or partial.
            return a_retArr;
        }

        /// <summary>
        /// ファイルがアクセス権の制御対象かどうか判定する。
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        /// <returns>true:可, false:不可</returns>
        public static bool CanFileAccessControl(string i_filePath)
        {
            // The try block exists so that the end-of-function log is written even when the
            // delegated check throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    "CDtAccessRightsConstants." + CIwLogger.GetMethodName("CanFileAccessControl"));

                return CDtFileAccessRights.CanFileAccessControl(i_filePath);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtAccessRightsConstants." + CIwLogger.GetMethodName("CanFileAccessControl"));
            }
        }

        /// <summary>
        /// 文書インポートできるかどうか判定する。
        /// </summary>
        /// <param name="i_filePath">選択されたファイルパス</param>
        /// <param name="i_restrict">文書名制限情報</param>
        /// <returns>true:可, false:不可</returns>
        public static bool CanImportFile(string i_filePath, IXPathNavigable i_restrict)
        {
            // Import is allowed only when bit 2 of the rights value is set, checked with the move
            // flag false. A value of 2 or 3 gives true; a value of 1 or 0 gives false.
            bool retFlag = false;

            // ファイルアクセス権限
            if (((int)CDtFileAccessRights.GetFileAccessRights(i_filePath, i_restrict, false)
                & 2) != 0)
            {
                retFlag = true;
            }

            return retFlag;
        }

        /// <summary>
        /// ホットフォルダのパス文字数チェックを行います。
        /// </summary>
        /// <param name="i_folderPath">フォルダパス</param>
        /// <returns>処理結果</returns>
        public static CDtResultData CheckHotFolderLength(string i_folderPath)
        {
            // The result starts as Success and changes only when a folder length limit is
            // exceeded.
            CDtResultData retData = new CDtResultData();

            retData.Result = DtResultType.Success;
            // A fresh copy of the file name restriction data is read on every call.
            XmlDocument document = ReadFileNameRestrictXml() as XmlDocument;

            // <fileName>要素を見つける
            XmlNode parentNode = null;
            // Only the first direct child of the root element named fileName is used; later ones
            // with the same name are ignored.
            foreach (XmlNode childNode in document.DocumentElement.ChildNodes)
            {
                if (childNode.Name == "fileName")
                {
                    parentNode = childNode;
                    break;
                }
            }

            // Without a fileName element no limit applies and Success is returned.
            if (parentNode != null)
            {
                // Children other than elements, such as comments, are skipped.
                foreach (XmlNode childNode in parentNode)
                {
                    XmlElement node = childNode as XmlElement;
                    //フォルダ最大パス文字数のみチェック
                    if (node != null && node.Name.Equals("length.max") && node.GetAttribute("type").Equals("folder"))
                    {
                        // The limit is parsed as a short with invariant culture. Text that is not
                        // a number, or that lies outside the short range, throws here and is not
                        // caught in this method.
                        short TargetLength = short.Parse(node.InnerText, CultureInfo.InvariantCulture);

                        //パス文字数チェック
                        if (i_folderPath != null && i_folderPath.Length > TargetLength)
                        {
                            // Example: with a limit of 200, a path of 201 characters fails with a
                            // warning while one of exactly 200 passes; a null path always passes.
                            retData.Result = DtResultType.Failure;
                            retData.ErrorType = DtResultErrorType.Warning;
                            retData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_HFM_0006", CDtBrowserErrorCodeManager.Instance.GetProperty("021"));
                            // Returns on the first exceeded limit, so later length.max entries are
                            // not examined.
                            return retData;
                        }
                    }
                }

            }

            return retData;
        }

        /// <summary>
        /// ファイル名制限XMLファイルの読み込み
        /// </summary>
        /// <returns>ファイル名制限情報</returns>
        public static IXPathNavigable ReadFileNameRestrictXml()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    "CDtAccessRightsConstants." + CIwLogger.GetMethodName("ReadFileNameRestrictXml"));
                // A new document is built per call, so no caller shares or alters another caller's
                // copy.
                XmlDocument xmlDocument = new XmlDocument();
                // Each file has its own lock, so reads of the same file are serialized while reads
                // of different restriction files may run at the same time.
                lock (s_readFileNameRestrictXmlLockObject)
                {
                    XmlNode innerNode = CDtXmlFileAccess.GetProgramData(FILE_NAME_RESTRICT_XML_FILE) as XmlNode;
                    // The node belongs to another document, so ImportNode deep-copies it before
                    // AppendChild, which rejects nodes created by a different document.
                    XmlNode exportNode = xmlDocument.ImportNode(innerNode, true);
                    xmlDocument.AppendChild(exportNode);
                }
                // The caller owns this document; CheckHotFolderLength, for one, casts it back to
                // XmlDocument.
                return xmlDocument;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtAccessRightsConstants." + CIwLogger.GetMethodName("ReadFileNameRestrictXml"));
            }
        }

        /// <summary>
        /// 文書インポートの文書名、サブフォルダ名称XMLファイルの読み込み
        /// </summary>
        /// <returns>ファイル名、サブフォルダ名称制限情報</returns>
        public static IXPathNavigable ReadNameRestrictXml()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    "CDtAccessRightsConstants." + CIwLogger.GetMethodName("ReadNameRestrictXml"));
                XmlDocument xmlDocument = new XmlDocument();

                lock (s_readNameRestrictXmlLockObject)
                {
                    // Same fetch, deep copy and append steps as the file name reader, guarded by
                    // the name restriction lock.
                    XmlNode innerNode = CDtXmlFileAccess.GetProgramData(NAME_RESTRICT_XML_FILE) as XmlNode;
                    XmlNode exportNode = xmlDocument.ImportNode(innerNode, true);
                    xmlDocument.AppendChild(exportNode);
                }
                return xmlDocument;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtAccessRightsConstants." + CIwLogger.GetMethodName("ReadNameRestrictXml"));
            }
        }

        /// <summary>
        /// Windows標準名称制限XMLファイルの読み込み
        /// </summary>
        /// <returns>Windows標準名称制限情報</returns>
        public static IXPathNavigable ReadWindowsNameRestrictXml()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    "CDtAccessRightsConstants." + CIwLogger.GetMethodName("ReadWindowsNameRestrictXml"));

                XmlDocument xmlDocument = new XmlDocument();

                lock (s_readWindowsNameRestrictXmlLockObject)
                {
                    // Same pattern again under the Windows name restriction lock; the returned
                    // document does not depend on the fetched node.
                    XmlNode innerNode = CDtXmlFileAccess.GetProgramData(WINDOWS_NAME_RESTRICT_XML_FILE) as XmlNode;
                    XmlNode exportNode = xmlDocument.ImportNode(innerNode, true);
                    xmlDocument.AppendChild(exportNode);
                }
                return xmlDocument;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtAccessRightsConstants." + CIwLogger.GetMethodName("ReadWindowsNameRestrictXml"));
            }
        }
    }
}
