/*
 * Saves two lists of recently opened file entries, pinned and recent, to an XML file and reads
 * them back. Write builds a Root element holding a Pinned and a Recently element, each with one
 * child element per entry; the child's name (WindowsFile, LibraryFile or T4File) records the
 * entry's concrete type, and its attributes hold that type's data, plus a JumpKey attribute when
 * handledJumpKey is true. Read reverses this through getRecentlyOpenedFileInfoFromXml, skips
 * entries that cannot be rebuilt, and sets Pin on pinned entries and on recent entries that match
 * one. WriteClear is Write with both lists null. The public methods log exceptions instead of
 * passing them to the caller.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Xml;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Editor.Integrate.Common;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Common.RecentlyOpenedFile.Internal
{
    /// <summary>
    /// CDtCommonRecentlyOpenedFileXmlSettings:保存ファイルパスクラス
    /// </summary>
    internal static class CDtCommonRecentlyOpenedFileXmlSettings
    {
        /// <summary>
        /// Prefixed to the method name in every start, end and error log entry written by this
        /// class.
        /// </summary>
        private const string CLASS_NAME = "CDtCommonRecentlyOpenedFileXmlSettings";

        #region Definition (XML参照パス)

        // ルート要素
        private const string XML_ROOT = "Root";

        /// <summary>
        /// バージョン
        /// </summary>
        private const string XML_VERSION = "Version";

        // 要素(ピン留め設定バージョン履歴)
        private const string XML_PINNED = "Pinned";

        // 要素(最近使ったドキュメント履歴)
        private const string XML_RECENTLY = "Recently";

        // 要素(Windowsファイル履歴)
        private const string XML_WINDOWS_FILE = "WindowsFile";

        // 属性(Windowsファイルパス)
        private const string XML_WINDOWS_FILEPATH = "FilePath";

        // 要素(ライブラリファイル履歴)
        private const string XML_LIBRARY_FILE = "LibraryFile";

        // 属性(ライブラリドキュメント位置)※ファイル単位で使用
        private const string XML_LIBRARY_LOCATION = "Location";

        // 属性(ライブラリルート位置)※複数ファイル対応
        private const string XML_LIBRARY_ROOT_LOCATION = "RootLocation";

        // 属性(ライブラリルート位置)※複数ファイル対応
        private const string XML_LIBRARY_ROOT_LIBRARY_LOCATION = "RootLibraryLocation";

        // 属性(ライブラリドキュメント名)
        private const string XML_LIBRARY_DOCUMENT_NAME = "DocumentName";

        // 要素(T4ファイル履歴)
        private const string XML_T4_FILE = "T4File";

        // 属性(ドキュメントID)
        private const string XML_T4_DOCUMENT_ID = "DocumentID";

        // 属性(カテゴリID)
        private const string XML_T4_CATEGORY_ID = "CategoryID";

        // 属性(T4ドキュメント名)
        private const string XML_T4_DOCUMENT_NAME = "DocumentName";

        // 属性(カテゴリ名)
        private const string XML_T4_CATEGORY_NAME = "CategoryName";

        /// <summary>
        /// ジャンプキー
        /// </summary>
        private const string XML_JUMP_KEY = "JumpKey";

        #endregion

        #region Method

        /// <summary>
        /// XMLファイルのクリア
        /// </summary>
        /// <param name="xmlFilePath">XMLファイルパス</param>
        internal static void WriteClear(string xmlFilePath)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(CLASS_NAME + "." + CIwLogger.GetMethodName(), null, new object[] { });

                // Null lists still produce empty Pinned and Recently elements, so the cleared file
                // reads back as two empty collections rather than as a missing file.
                CDtCommonRecentlyOpenedFileXmlSettings.Write(xmlFilePath, null, null, false);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(CLASS_NAME + "." + CIwLogger.GetMethodName(), null, new object[] { });
            }
        }

        /// <summary>
        /// XMLファイルへの書き込み
        /// </summary>
        /// <param name="xmlFilePath">XMLファイルパス</param>
        /// <param name="pinnedFileInfoList">表示中のピン留めされているドキュメント一覧</param>
        /// <param name="recentlyOpenedFileInfoList">表示中の最近使ったドキュメント一覧</param>
        /// <param name="handledJumpKey">パラメータの JumpKey が必要か</param>
        internal static void Write(string xmlFilePath, Collection<CDtRecentlyOpenedFileInfo> pinnedFileInfoList, Collection<CDtRecentlyOpenedFileInfo> recentlyOpenedFileInfoList, bool handledJumpKey)
        {
            // Any exception inside this try, including the ArgumentException for an unsupported
            // entry, is logged below and not rethrown, so the caller gets no sign of failure.
            try
            {
                CDtDefines.Logger.LogFunctionStart(CLASS_NAME + "." + CIwLogger.GetMethodName(), null, new object[] { });

                // XML作成
                XmlDocument xmlDoc = new XmlDocument();

                // xml定義の作成
                XmlDeclaration xmlSetting = xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);

                // RootNodeの作成
                XmlElement xmlRootNode = xmlDoc.CreateElement(CDtCommonRecentlyOpenedFileXmlSettings.XML_ROOT);

                // The declaration is appended before the root element because XmlDocument requires
                // the declaration to be the document's first node.
                xmlDoc.AppendChild(xmlSetting);

                xmlDoc.AppendChild(xmlRootNode);

                // Selects the Root element appended just above; it is the same node as
                // xmlRootNode.
                XmlNode parentNode = xmlDoc.SelectSingleNode(CDtCommonRecentlyOpenedFileXmlSettings.XML_ROOT);

                // ピン留めリスト作成
                setRecentlyOpenedFileInfoListToXml(xmlDoc, parentNode, CDtCommonRecentlyOpenedFileXmlSettings.XML_PINNED, pinnedFileInfoList, handledJumpKey);

                // 最近使ったドキュメント一覧リスト作成
                setRecentlyOpenedFileInfoListToXml(xmlDoc, parentNode, CDtCommonRecentlyOpenedFileXmlSettings.XML_RECENTLY, recentlyOpenedFileInfoList, handledJumpKey);

                // Saving comes after both sections are built, so an exception while building them
                // leaves the existing file untouched.
                CIwFile.Save(xmlDoc, xmlFilePath);
            }
            catch (Exception e)
            {
                // Write logs through CDtDefines directly, while Read logs through
                // CDtDefines.Logger.
                CDtDefines.LogErrorException(e);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(CLASS_NAME + "." + CIwLogger.GetMethodName(), null, new object[] { });
            }
        }

        /// <summary>
        /// XMLファイルからの読み込み
        /// </summary>
        /// <param name="xmlFilePath">XMLファイルパス</param>
        /// <param name="pinnedFileInfoList">表示中のピン留めされているドキュメント一覧</param>
        /// <param name="recentlyOpenedFileInfoList">表示中の最近使ったドキュメント一覧</param>
        /// <param name="handledJumpKey">パラメータの JumpKey が必要か</param>
        internal static void Read(string xmlFilePath, out Collection<CDtRecentlyOpenedFileInfo> pinnedFileInfoList, out Collection<CDtRecentlyOpenedFileInfo> recentlyOpenedFileInfoList, bool handledJumpKey)
        {
            // Both out collections are created before the try, so the caller always gets non-null
            // lists, even when the file is missing or reading fails partway.
            pinnedFileInfoList = new Collection<CDtRecentlyOpenedFileInfo>();
            recentlyOpenedFileInfoList = new Collection<CDtRecentlyOpenedFileInfo>();

            try
            {
                CDtDefines.Logger.LogFunctionStart(CLASS_NAME + "." + CIwLogger.GetMethodName(), null, new object[] { });

                // A missing file is not an error; both lists simply stay empty.
                if (File.Exists(xmlFilePath))
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    CIwFile.Load(ref xmlDoc, xmlFilePath);

                    // If the document element is not named Root, this returns null and the next
                    // call throws; the catch below logs it and both lists stay empty.
                    XmlNode xmlRootElement = xmlDoc.SelectSingleNode(CDtCommonRecentlyOpenedFileXmlSettings.XML_ROOT);

                    // A missing Pinned or Recently section is skipped rather than treated as an
                    // error.
                    XmlNode xmlPinnedRootElement = xmlRootElement.SelectSingleNode(CDtCommonRecentlyOpenedFileXmlSettings.XML_PINNED);
                    if (xmlPinnedRootElement != null)
                    {
                        // ピン留めファイルを取得する。
                        foreach (XmlElement element in xmlPinnedRootElement.ChildNodes)
                        {
                            // Each child is converted on its own, so one bad element does not stop
                            // the others from loading.
                            var recentlyOpenedFileInfo = getRecentlyOpenedFileInfoFromXml(element, handledJumpKey);
                            // Null comes back for an unknown element name or for an element whose
                            // attributes could not be parsed.
                            if (recentlyOpenedFileInfo != null) // 取得できない場合がある。
                            {
                                // Every entry under Pinned is marked pinned, whatever it held when
                                // it was saved.
                                recentlyOpenedFileInfo.Pin = true;
                                pinnedFileInfoList.Add(recentlyOpenedFileInfo);
                            }
                        }
                    }

                    // Pinned must be read before Recently, because matching recent entries against
                    // pinned ones below needs the pinned list already filled.
                    XmlNode xmlRecentlyRootElement = xmlRootElement.SelectSingleNode(CDtCommonRecentlyOpenedFileXmlSettings.XML_RECENTLY);
                    if (xmlRecentlyRootElement != null)
                    {
                        // ピン留め以外を取得する。
                        foreach (XmlElement element in xmlRecentlyRootElement.ChildNodes)
                        {
                            var recentlyOpenedFileInfo = getRecentlyOpenedFileInfoFromXml(element, handledJumpKey);
                            if (recentlyOpenedFileInfo != null) // 取得できない場合がある。
                            {
                                // ピン留めファイルを含んでいたらピン留めを有効にする。
                                var samePinned = CDtRecentlyOpenedFileManager.FindSameFileInfo(recentlyOpenedFileInfo, pinnedFileInfoList);
                                // For example, if the same file appears under both Pinned and
                                // Recently, its recent copy is also given Pin = true, so both
                                // lists show it as pinned.
                                if (samePinned != null)
                                {
                                    recentlyOpenedFileInfo.Pin = true;
                                }

                                recentlyOpenedFileInfoList.Add(recentlyOpenedFileInfo);
                            }
                        }
                    }
                }

                // The finally block still runs after this return and writes the end log entry.
                return;
            }
            catch (Exception e)
            {
                // Entries added before the exception stay in the lists, so a failed read can
                // return partial results.
                CDtDefines.Logger.LogErrorException(e);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(CLASS_NAME + "." + CIwLogger.GetMethodName(), null, new object[] { });
            }
        }

        /// <summary>
        /// XmlDocument に大して RecentlyOpenedFileInfoリストの書き込みを行う
        /// </summary>
        /// <param name="xmlDocument">XMLドキュメント</param>
        /// <param name="rootNode">親要素ノード</param>
        /// <param name="nodeName">要素名</param>
        /// <param name="fileInfoList">ファイル情報リスト</param>
        /// <param name="handledJumpKey">パラメータの JumpKey が必要か</param>
        private static void setRecentlyOpenedFileInfoListToXml(XmlDocument xmlDocument, XmlNode rootNode, string nodeName, Collection<CDtRecentlyOpenedFileInfo> fileInfoList, bool handledJumpKey)
        {
            // The section element is created even for a null or empty list, so the written file
            // always contains both sections.
            XmlNode node = xmlDocument.CreateNode(XmlNodeType.Element, nodeName, null);

            if (fileInfoList != null)
            {
                // List order is kept in the file, and Read rebuilds the lists in that same order.
                foreach (var fileInfo in fileInfoList)
                {
                    setRecentlyOpenedFileInfoToXml(xmlDocument, node, fileInfo, handledJumpKey);
                }
            }

            rootNode.AppendChild(node);
        }

        /// <summary>
        /// XmlDocument に大して RecentlyOpenedFileInfo の書き込みを行う
        /// </summary>
        /// <param name="xmlDocument">XMLドキュメント</param>
        /// <param name="rootNode">親要素ノード</param>
        /// <param name="fileInfo">ファイル情報</param>
        /// <param name="handledJumpKey">パラメータの JumpKey が必要か</param>
        private static void setRecentlyOpenedFileInfoToXml(XmlDocument xmlDocument, XmlNode rootNode, CDtRecentlyOpenedFileInfo fileInfo, bool handledJumpKey)
        {
            string elementName = "";
            var attribute = new Dictionary<string, string>();

            // The subtypes are checked in this order and the first match decides the element name;
            // getRecentlyOpenedFileInfoFromXml switches on that name when reading.
            if (fileInfo as CDtRecentlyOpenedWindowsFolderFileInfo is CDtRecentlyOpenedWindowsFolderFileInfo windows)
            {
                elementName = CDtCommonRecentlyOpenedFileXmlSettings.XML_WINDOWS_FILE;

                attribute.Add(CDtCommonRecentlyOpenedFileXmlSettings.XML_WINDOWS_FILEPATH, windows.FilePath);
            }
            else if (fileInfo as CDtRecentlyOpenedLibraryFileInfo is CDtRecentlyOpenedLibraryFileInfo library)
            {
                elementName = CDtCommonRecentlyOpenedFileXmlSettings.XML_LIBRARY_FILE;

                // Location holds the single path built by CDtDMSFileData.GetLibraryFilePath; on
                // reading it becomes the only item of the rebuilt location collection.
                attribute.Add(CDtCommonRecentlyOpenedFileXmlSettings.XML_LIBRARY_LOCATION, CDtDMSFileData.GetLibraryFilePath(library.LibraryFileData));
                attribute.Add(CDtCommonRecentlyOpenedFileXmlSettings.XML_LIBRARY_ROOT_LOCATION, library.LibraryFileData.RootLocation);
                attribute.Add(CDtCommonRecentlyOpenedFileXmlSettings.XML_LIBRARY_ROOT_LIBRARY_LOCATION, library.LibraryFileData.RootLibraryLocation);
                attribute.Add(CDtCommonRecentlyOpenedFileXmlSettings.XML_LIBRARY_DOCUMENT_NAME, library.FileName);
            }
            else if (fileInfo as CDtRecentlyOpenedT4FileInfo is CDtRecentlyOpenedT4FileInfo t4)
            {
                elementName = CDtCommonRecentlyOpenedFileXmlSettings.XML_T4_FILE;

                // IDs are written with the invariant culture so the invariant int.Parse in
                // getRecentlyOpenedFileInfoFromXml can read them back, for example 1234 is written
                // as "1234".
                attribute.Add(CDtCommonRecentlyOpenedFileXmlSettings.XML_T4_DOCUMENT_ID, t4.DocumentID.ToString(CultureInfo.InvariantCulture));
                attribute.Add(CDtCommonRecentlyOpenedFileXmlSettings.XML_T4_CATEGORY_ID, t4.CategoryID.ToString(CultureInfo.InvariantCulture));
                // DocumentName is also the attribute name used by LibraryFile; the two do not
                // clash because they sit on different element names.
                attribute.Add(CDtCommonRecentlyOpenedFileXmlSettings.XML_T4_DOCUMENT_NAME, t4.FileName);
                attribute.Add(CDtCommonRecentlyOpenedFileXmlSettings.XML_T4_CATEGORY_NAME, t4.CategoryName);
            }
            else
            {
                // A null entry or an unsupported subtype ends the whole Write; the exception
                // reaches Write's catch, and nothing is saved.
                throw new ArgumentException("FileInfo is Null or NotExpected.", nameof(fileInfo));
            }

            // Read must be given the same handledJumpKey; with true and no stored JumpKey, the
            // rebuilt entry gets an empty JumpKey.
            if (handledJumpKey)
            {
                attribute.Add(CDtCommonRecentlyOpenedFileXmlSettings.XML_JUMP_KEY, fileInfo.JumpKey);
            }

            // The element is created only after the type checks, because the branch that matched
            // chooses its name.
            XmlElement element = xmlDocument.CreateElement(elementName);

            foreach (var item in attribute)
            {
                // Attributes are written one by one from the dictionary; each key can appear only
                // once, since Dictionary.Add throws on a duplicate key.
                element.SetAttribute(item.Key, item.Value);
            }

            // The entry element goes under the Pinned or Recently node passed in as rootNode.
            rootNode.AppendChild(element);
        }

        /// <summary>
        /// XmlElement から FileInfo を取得
        /// </summary>
        /// <param name="element">ファイル情報(要素)</param>
        /// <param name="handledJumpKey">パラメータの JumpKey が必要か</param>
        /// <returns>ファイル情報</returns>
        private static CDtRecentlyOpenedFileInfo getRecentlyOpenedFileInfoFromXml(XmlElement element, bool handledJumpKey)
        {
            // Stays null for an element name not handled by the switch, and is returned as null
            // whenever an exception is caught.
            CDtRecentlyOpenedFileInfo result = null;

            try
            {
                // An unmatched name leaves result null; with handledJumpKey true the JumpKey
                // assignment then throws and is logged, and null is returned either way.
                switch (element.Name)
                {
                    case CDtCommonRecentlyOpenedFileXmlSettings.XML_WINDOWS_FILE:
                    {
                        // GetAttribute returns an empty string, not null, when the attribute is
                        // absent, so CreateFileInfo receives an empty path in that case.
                        var filePath = element.GetAttribute(CDtCommonRecentlyOpenedFileXmlSettings.XML_WINDOWS_FILEPATH);
                        result = CDtRecentlyOpenedFileManager.CreateFileInfo(filePath);
                        break;
                    }
                    case CDtCommonRecentlyOpenedFileXmlSettings.XML_LIBRARY_FILE:
                    {
                        var location = element.GetAttribute(CDtCommonRecentlyOpenedFileXmlSettings.XML_LIBRARY_LOCATION);
                        var rootLocation = element.GetAttribute(CDtCommonRecentlyOpenedFileXmlSettings.XML_LIBRARY_ROOT_LOCATION);
                        var rootLibraryLocation = element.GetAttribute(CDtCommonRecentlyOpenedFileXmlSettings.XML_LIBRARY_ROOT_LIBRARY_LOCATION);
                        var fileName = element.GetAttribute(CDtCommonRecentlyOpenedFileXmlSettings.XML_LIBRARY_DOCUMENT_NAME);

                        // The library data is rebuilt with Location as the only item of its first
                        // collection and an empty collection as its last argument.
                        result = CDtRecentlyOpenedFileManager.CreateFileInfo(new CDtLibraryFileData(new Collection<string>() { location }, rootLocation, rootLibraryLocation, new Collection<string>()), fileName);
                        break;
                    }
                    case CDtCommonRecentlyOpenedFileXmlSettings.XML_T4_FILE:
                    {
                        var documentIDText = element.GetAttribute(CDtCommonRecentlyOpenedFileXmlSettings.XML_T4_DOCUMENT_ID);
                        var categoryIDText = element.GetAttribute(CDtCommonRecentlyOpenedFileXmlSettings.XML_T4_CATEGORY_ID);
                        // A missing or non-numeric ID makes int.Parse throw; the catch logs it and
                        // Read skips the entry.
                        var documentID = int.Parse(documentIDText, CultureInfo.InvariantCulture);
                        var categoryID = int.Parse(categoryIDText, CultureInfo.InvariantCulture);
                        var documentName = element.GetAttribute(CDtCommonRecentlyOpenedFileXmlSettings.XML_T4_DOCUMENT_NAME);
                        var categoryName = element.GetAttribute(CDtCommonRecentlyOpenedFileXmlSettings.XML_T4_CATEGORY_NAME);
                        // The category name goes into CDtT4FileData, while the document name is
                        // passed separately to CreateFileInfo.
                        result = CDtRecentlyOpenedFileManager.CreateFileInfo(new CDtT4FileData(documentID, categoryID, categoryName), documentName);
                        break;
                    }
                }

                if (handledJumpKey)
                {
                    // Set after the switch, so the same JumpKey handling applies to all three
                    // entry kinds.
                    result.JumpKey = element.GetAttribute(CDtCommonRecentlyOpenedFileXmlSettings.XML_JUMP_KEY);
                }
            }
            catch (Exception e)
            {
                // Catching everything here lets Read carry on with the next element instead of
                // losing the rest of the file.
                CDtDefines.LogErrorException(e);
            }

            return result;
        }

        #endregion
    }
}
