/*
 * Rewrites XML setting files so that machine-specific paths can move between computers. The
 * constructor builds a table of CDtReplaceSettingInfo entries, each naming a file, an element tag,
 * an optional attribute and a kind of rewrite. Each entry is passed as the third argument of
 * CopyResourceFiles and ReWriteSettingFile, and both do nothing unless the setting file's name
 * equals the entry's file name. ReWriteSettingFile loads the file, selects the entry's elements
 * and hands them to an import or export routine. That routine swaps special-folder paths and
 * bracketed tokens, points resource paths into a resource folder, or applies per-file rules, and
 * the file is saved only when something changed. CopyResourceFiles and the import rewrite number
 * nodes the same way and use getResourceFolderPath, so each copied resource sits in the subfolder
 * its rewritten path names.
 */
using System;
using System.IO;
using System.Windows;

using System.Xml;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Reflection;
using Selnevel.iW.Common.Library.IO;
using Selnevel.elroVo.Common.Configuration.Import;
using Selnevel.iW.Common.Library.Data;

namespace Selnevel.elroVo.Common.SettingImportExportLib.Common
{
    /// <summary>
    /// Singleton that holds the replacement table. CopyResourceFiles and getResourceFolderPath are
    /// static; ReWriteSettingFile and its helpers are instance methods because they read the
    /// special-folder arrays.
    /// </summary>
    internal class CDtReplaceSettingManager
    {
        #region メンバー
        /// <summary>データ格納用フォルダ名</summary>
        private const string PROGRAM_DATA               = "<ProgramData>";

        /// <summary>
        /// Created on the first read of Instance and reused after that; the constructor is private,
        /// so Instance is the only way to get an object.
        /// </summary>
        private static CDtReplaceSettingManager s_instance;
        
        /// <summary>Personal および DesktopDirectory</summary>
        private Environment.SpecialFolder[] REPLACE_SPECIALFOLDER_LIST = new Environment.SpecialFolder[]{ Environment.SpecialFolder.Personal, Environment.SpecialFolder.DesktopDirectory };

        /// <summary>SpecialFolder "Personal" は、XMLに記述されるタグが文字列であり、".NET Framework 4.6.1" から追加されたが、
        /// 切り替えて使用するためにここでは記述しておく。</summary>
        private string[] REPLACE_SPECIALFOLDER_PERSONAL_STRING_LIST = new string[] { "Personal", "MyDocuments" };
        #endregion

        #region プロパティ
        /// <summary>
        /// 置換対象設定ファイルの情報リスト
        /// </summary>
        Collection<CDtReplaceSettingInfo> m_replaceSettingInfoList;
        /// <summary>
        /// Returns the collection filled in the constructor itself, so any change a caller makes to
        /// it is seen by every later caller of Instance.
        /// </summary>
        public Collection<CDtReplaceSettingInfo> ReplaceSettingInfoList
        {
            get { return this.m_replaceSettingInfoList; }
        }
        #endregion

        #region コンストラクタ

        /// <summary>
        /// Registers every rewrite target as file name, element tag, optional attribute name and
        /// kind. One file can appear in several entries with different tags, and each entry is
        /// processed on its own, so such a file may be loaded and saved once per entry.
        /// </summary>
        private CDtReplaceSettingManager()
        {
            this.m_replaceSettingInfoList = new Collection<CDtReplaceSettingInfo>();

            // パス置換対象の「参照リソースファイル」（↓10件）
            m_replaceSettingInfoList.Add(new CDtReplaceSettingInfo("UserStamp.xml", "ImageSource", DtReplaceKind.ReferResource));
            // Both UserESeal.xml and UserStamp.xml are filtered further in CopyResourceFiles and
            // the import rewrite: only ImageSource nodes whose parent element has ESeals (or
            // Stamps) equal to "User" are handled.
            m_replaceSettingInfoList.Add(new CDtReplaceSettingInfo("UserESeal.xml", "ImageSource", DtReplaceKind.ReferResource));
            m_replaceSettingInfoList.Add(new CDtReplaceSettingInfo("GadgetSettings.xml", "ImageFilePath", DtReplaceKind.ReferResource));
            m_replaceSettingInfoList.Add(new CDtReplaceSettingInfo("GadgetSettings.xml", "SoundFilePath", DtReplaceKind.ReferResource));
            m_replaceSettingInfoList.Add(new CDtReplaceSettingInfo("Cabinets.xml", "Icon", DtReplaceKind.ReferResource));
            m_replaceSettingInfoList.Add(new CDtReplaceSettingInfo("PrinterMonitorSetting.xml", "SoundFilePath", DtReplaceKind.ReferResource));
            m_replaceSettingInfoList.Add(new CDtReplaceSettingInfo("UserOutputBarList.xml", "UserImageFilePath", DtReplaceKind.ReferResource));
            m_replaceSettingInfoList.Add(new CDtReplaceSettingInfo("UserOutputBarList.xml", "ImagePath", DtReplaceKind.ReferResource));
            m_replaceSettingInfoList.Add(new CDtReplaceSettingInfo("DocMonitorSetting.xml", "NewArrivalSoundFilePath", DtReplaceKind.ReferResource));
            m_replaceSettingInfoList.Add(new CDtReplaceSettingInfo("DocMonitorSetting.xml", "ImportSoundFilePath", DtReplaceKind.ReferResource));

            // パス置換対象の「参照リソースファイル」以外（↓27件）
            m_replaceSettingInfoList.Add(new CDtReplaceSettingInfo("UserOutputBarList.xml", "Path", DtReplaceKind.ReplaceLocalPath));
            // ReplaceLocalPath entries without an attribute name take the element's trimmed inner
            // text as the path; replaceSpecialFolder converts it between a real special-folder
            // path and a bracketed token.
            m_replaceSettingInfoList.Add(new CDtReplaceSettingInfo("UserOutputBarList.xml", "FolderPath", DtReplaceKind.ReplaceLocalPath));
            m_replaceSettingInfoList.Add(new CDtReplaceSettingInfo("GadgetSettings.xml", "PDFLocation", DtReplaceKind.ReplaceLocalPath));
            m_replaceSettingInfoList.Add(new CDtReplaceSettingInfo("GadgetSettings.xml", "WordLocation", DtReplaceKind.ReplaceLocalPath));

            m_replaceSettingInfoList.Add(new CDtReplaceSettingInfo("MonitorTargetDefinition.xml", "CabinetPath", DtReplaceKind.ReplaceLocalPath));
            m_replaceSettingInfoList.Add(new CDtReplaceSettingInfo("MonitorTargetDefinition.xml", "FolderPath", DtReplaceKind.ReplaceLocalPath));
            m_replaceSettingInfoList.Add(new CDtReplaceSettingInfo("TempMonitorFileList.xml", "FolderPath", DtReplaceKind.ReplaceLocalPath));
            m_replaceSettingInfoList.Add(new CDtReplaceSettingInfo("TempMonitorFileList.xml", "Location", DtReplaceKind.ReplaceLocalPath));
            
            m_replaceSettingInfoList.Add(new CDtReplaceSettingInfo("WorkIconList.xml", "Path", DtReplaceKind.ReplaceLocalPath));
            m_replaceSettingInfoList.Add(new CDtReplaceSettingInfo("WorkIconList.xml", "FolderPath", DtReplaceKind.ReplaceLocalPath));
            
            m_replaceSettingInfoList.Add(new CDtReplaceSettingInfo("ExtractSettings.xml", "RootPath", DtReplaceKind.ReplaceLocalPath));
            m_replaceSettingInfoList.Add(new CDtReplaceSettingInfo("ExtractSettings.xml", "LibraryPath", DtReplaceKind.ReplaceLocalPath));

            m_replaceSettingInfoList.Add(new CDtReplaceSettingInfo("AutoExecutionFolderList.xml", "CabinetPath", DtReplaceKind.ReplaceLocalPath));
            m_replaceSettingInfoList.Add(new CDtReplaceSettingInfo("AutoExecutionFolderList.xml", "FolderPath", DtReplaceKind.ReplaceLocalPath));
            m_replaceSettingInfoList.Add(new CDtReplaceSettingInfo("AutoExecutionFileList.xml", "FolderPath", DtReplaceKind.ReplaceLocalPath));
            m_replaceSettingInfoList.Add(new CDtReplaceSettingInfo("AutoExecutionFileList.xml", "Location", DtReplaceKind.ReplaceLocalPath));
            
            // Entries with four arguments name an attribute, and the path is read from and written
            // to that attribute (here libraryPath on each Library element) instead of the inner
            // text.
            m_replaceSettingInfoList.Add(new CDtReplaceSettingInfo("FileListViewCabinetColumnInfo.xml", "Library", "libraryPath", DtReplaceKind.ReplaceLocalPath));
            m_replaceSettingInfoList.Add(new CDtReplaceSettingInfo("FileListViewFaxColumnInfo.xml", "Library", "libraryPath", DtReplaceKind.ReplaceLocalPath));
            m_replaceSettingInfoList.Add(new CDtReplaceSettingInfo("RecipientListColumnInfo.xml", "Library", "libraryPath", DtReplaceKind.ReplaceLocalPath));
            m_replaceSettingInfoList.Add(new CDtReplaceSettingInfo("FileListViewCheckoutFolderColumnInfo.xml", "Library", "libraryPath", DtReplaceKind.ReplaceLocalPath));
            m_replaceSettingInfoList.Add(new CDtReplaceSettingInfo("FileListViewRecycleBinColumnInfo.xml", "Library", "libraryPath", DtReplaceKind.ReplaceLocalPath));
            m_replaceSettingInfoList.Add(new CDtReplaceSettingInfo("FileListViewSiteColumnInfo.xml", "Library", "libraryPath", DtReplaceKind.ReplaceLocalPath));
            m_replaceSettingInfoList.Add(new CDtReplaceSettingInfo("FileListViewWorkingFolderColumnInfo.xml", "Library", "libraryPath", DtReplaceKind.ReplaceLocalPath));
            


            m_replaceSettingInfoList.Add(new CDtReplaceSettingInfo("FaxSendDialogSetting.xml", "FaxSendInfo", "abkFilePath", DtReplaceKind.ReplaceLocalPath));

            m_replaceSettingInfoList.Add(new CDtReplaceSettingInfo("SearchCondition.xml", "condition", "m_location", DtReplaceKind.ReplaceLocalPath));
            m_replaceSettingInfoList.Add(new CDtReplaceSettingInfo("SearchCondition.xml", "condition", "locationLibrary", DtReplaceKind.ReplaceLocalPath));
            m_replaceSettingInfoList.Add(new CDtReplaceSettingInfo("SearchCondition.xml", "condition", "root", DtReplaceKind.ReplaceLocalPath));

            // パス置換対象の「その他パス設定」（↓9件）
            m_replaceSettingInfoList.Add(new CDtReplaceSettingInfo("WorkingFolderHFList.xml", "UniFlowHF", DtReplaceKind.Others));
            // Others entries get no generic handling; each one is acted on only through a matching
            // file-and-tag branch in reWriteSettingFileForImport or reWriteSettingFileForExport.
            m_replaceSettingInfoList.Add(new CDtReplaceSettingInfo("WorkingFolderHFList.xml", "CircularHF", DtReplaceKind.Others));
            // The value attribute is used by the SystemSetting branches, which touch only Item
            // elements whose property is one of the two Reply Number settings.
            m_replaceSettingInfoList.Add(new CDtReplaceSettingInfo("SystemSetting.xml", "Item", "value", DtReplaceKind.Others));
            m_replaceSettingInfoList.Add(new CDtReplaceSettingInfo("Cabinets.xml", "Cabinet", DtReplaceKind.Others));
            m_replaceSettingInfoList.Add(new CDtReplaceSettingInfo("MonitorTargetDefinition.xml", "CDtMonitorTarget", DtReplaceKind.Others));
            m_replaceSettingInfoList.Add(new CDtReplaceSettingInfo("FaxCabinets.xml", "Icon", DtReplaceKind.Others));
            m_replaceSettingInfoList.Add(new CDtReplaceSettingInfo("FaxCabinets.xml", "Cabinet", DtReplaceKind.Others));
            m_replaceSettingInfoList.Add(new CDtReplaceSettingInfo("ExtractSettings.xml", "Item", DtReplaceKind.Others));
            m_replaceSettingInfoList.Add(new CDtReplaceSettingInfo("AutoExecutionFolderList.xml", "AutoExecutionFolder", DtReplaceKind.Others));


        }
        #endregion

        #region プロパティ

        public static CDtReplaceSettingManager Instance
        {
            get
            {
                // Lazy creation on first access; later accesses return the same object and
                // therefore the same table.
                if (s_instance == null)
                {
                    s_instance = new CDtReplaceSettingManager();
                }
                return s_instance;
            }
        }
        #endregion

        /// <summary>
        /// 該当設定の置換用フォルダを返します
        /// </summary>
        /// <param name="i_info">対象の設定ファイル置換情報</param>
        /// <param name="i_index">該当設定ファイルの順序</param>
        /// <returns>置換用フォルダ</returns>
        private static string getResourceFolderPath(CDtReplaceSettingInfo i_info, int i_index)
        {
            // Builds the relative subfolder for the i_index-th resource of an entry from the file
            // name without extension, a separator, the tag name and the index in invariant digits.
            // For UserStamp.xml, ImageSource and index 2 it yields UserStamp\ImageSource2 on
            // Windows. A null entry gives an empty string, which Path.Combine ignores.
            if (i_info == null)
            {
                return string.Empty;
            }

            return Path.GetFileNameWithoutExtension(i_info.FileName)
                                + Path.DirectorySeparatorChar + i_info.SettingName + i_index.ToString(CultureInfo.InvariantCulture);

        }

        /// <summary>
        /// 該当設定ファイルが参照するリソースファイルをリソースフォルダに保存する
        /// </summary>
        /// <param name="i_settingFilePath">対象の設定ファイル</param>
        /// <param name="i_resourceFolderPath">リソースフォルダ</param>
        /// <param name="i_info">対象の設定ファイル置換情報</param>
        /// <returns>参照するリソース保存失敗list</returns>
        public static Collection<string> CopyResourceFiles(string i_settingFilePath, string i_resourceFolderPath, CDtReplaceSettingInfo i_info)
        {
            // Collects the referenced paths that were missing or could not be copied. It is
            // returned empty when the entry is null or belongs to another file.
            Collection<string> failedReferFilelist = new Collection<string>();

            try
            {
                // Logs the call with its arguments; the finally block logs the exit on every path,
                // including the early returns.
                CDtSettingLibDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name +
                                                        "." + MethodBase.GetCurrentMethod().Name,
                                                        "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                                                        i_settingFilePath,
                                                        i_resourceFolderPath,
                                                        i_info);
                //Parameter Check
                if (i_info == null)
                {
                    return failedReferFilelist;
                }

                //Parameter Check
                if (Path.GetFileName(i_settingFilePath) != i_info.FileName)
                {
                    // A setting file whose name differs from the entry's FileName, even only by
                    // letter case, is left alone.
                    return failedReferFilelist;
                }


                XmlDocument sDoc = new XmlDocument();
                // CIwFile.Load fills sDoc by reference; whitespace is not preserved here because
                // this method only reads the document.
                CIwFile.Load(ref sDoc, i_settingFilePath);

                // GetElementsByTagName matches the tag at any depth in the document, in document
                // order.
                XmlNodeList nodeList = sDoc.GetElementsByTagName(i_info.SettingName);
                // index counts only the non-empty nodes that pass the User filters. The import
                // rewrite counts the same way, so the nth copied resource and the nth rewritten
                // path share a subfolder.
                int index = 0;

                foreach (XmlNode node in nodeList)
                {
                    // Values are trimmed; empty or whitespace-only nodes are skipped and do not
                    // use up an index.
                    string referFilePath = node.InnerText.Trim();

                    if (!string.IsNullOrEmpty(referFilePath))
                    {
                        // Only user stamps are handled: an ImageSource whose parent is not an
                        // element, or whose Stamps attribute is missing or not "User", is skipped
                        // without counting.
                        if (i_info.FileName == "UserStamp.xml" && i_info.SettingName == "ImageSource" && (!(node.ParentNode is XmlElement) || ((XmlElement)node.ParentNode).GetAttribute("Stamps") != "User"))
                        {
                            continue;
                        }
                        if (i_info.FileName == "UserESeal.xml" && i_info.SettingName == "ImageSource" && (!(node.ParentNode is XmlElement) || ((XmlElement)node.ParentNode).GetAttribute("ESeals") != "User"))
                        {
                            continue;
                        }

                        // A missing or inaccessible file is added to the failed list rather than
                        // thrown, and the loop goes on with the next node.
                        if (File.Exists(referFilePath))
                        {
                            try
                            {
                                // Each resource gets its own numbered subfolder, so two nodes
                                // pointing at files with the same name do not collide. Example:
                                // with resource folder R, index 0 gives R\UserStamp\ImageSource0.
                                string saveFolderPath = Path.Combine(i_resourceFolderPath, getResourceFolderPath(i_info, index));

                                if (!Directory.Exists(saveFolderPath))
                                {
                                    Directory.CreateDirectory(saveFolderPath);
                                }

                                // File.Copy is called without overwrite, so it throws if the
                                // target already exists; that error, like any other copy error, is
                                // caught and the source path is added to the failed list.
                                File.Copy(referFilePath, Path.Combine(saveFolderPath, Path.GetFileName(referFilePath)));
                            }
                            catch (Exception e)
                            {
                                CDtSettingLibDefines.Logger.LogErrorException(e);
                                CDtSettingLibDefines.Logger.LogComment(2u,
                                                        "failed resource file:[{0}]", referFilePath);
                                failedReferFilelist.Add(referFilePath);
                            }

                        }
                        else
                        {
                            CDtSettingLibDefines.Logger.LogError("referFilePath not exist or cannot access.");
                            CDtSettingLibDefines.Logger.LogComment(2u,
                                                    "failed resource file:[{0}]", referFilePath);
                            failedReferFilelist.Add(referFilePath);
                        }

                        // The index advances even when the file was missing or the copy failed,
                        // which keeps the numbering aligned with the import rewrite, since that
                        // rewrite counts every non-empty node that passes the filters.
                        index++;
                    }
                }
            }
            finally
            {
                CDtSettingLibDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name +
                                                       "." + MethodBase.GetCurrentMethod().Name, null);
            }

            return failedReferFilelist;
        }

        /// <summary>
        /// 設定ファイルの情報に従って設定ファイルを書き換える
        /// </summary>
        /// <param name="i_settingFilePath">対象の設定ファイル</param>
        /// <param name="i_resourceFolderPath">リソースフォルダ</param>
        /// <param name="i_info">対象の設定ファイル置換情報</param>
        /// <param name="i_isImport">インポートオペレーションの場合</param>
        /// <param name="i_importMode">インポート動作モード</param>
        public void ReWriteSettingFile(string i_settingFilePath, string i_resourceFolderPath, CDtReplaceSettingInfo i_info, bool i_isImport, DtImportMode i_importMode)
        {
            // Entry point for both directions. It checks that the entry matches the file, loads
            // the file, selects the entry's elements and lets the import or export routine edit
            // them in place.
            try
            {
                CDtSettingLibDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name +
                                                        "." + MethodBase.GetCurrentMethod().Name,
                                                        "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
                                                        i_settingFilePath,
                                                        i_resourceFolderPath,
                                                        i_info,
                                                        i_isImport,
                                                        i_importMode);

                //Parameter Check
                if (i_info == null)
                {
                    return;
                }

                //Parameter Check
                if (Path.GetFileName(i_settingFilePath) != i_info.FileName)
                {
                    return;
                }

                var doc = new XmlDocument();
                // PreserveWhitespace keeps the original layout and spacing, so saving back changes
                // only the edited values.
                doc.PreserveWhitespace = true;
                CIwFile.Load(ref doc, i_settingFilePath);

                // The list is live over doc, so a node removed by the import routine drops out of
                // it at once.
                XmlNodeList nodeList = doc.GetElementsByTagName(i_info.SettingName);

                bool isWriteBackDocument = false;
                if (i_isImport)
                {
                     isWriteBackDocument = reWriteSettingFileForImport(i_resourceFolderPath, i_info, nodeList, i_importMode);
                }
                else
                {
                   isWriteBackDocument = reWriteSettingFileForExport(i_info, nodeList);
                }

                // Save writes over the same path the document was loaded from, and only when the
                // chosen routine reported a change.
                if (isWriteBackDocument)
                {
                    CIwFile.Save(doc, i_settingFilePath);
                }
            }
            finally
            {
                CDtSettingLibDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name +
                                                       "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        #region  設定ファイルを書き換える



        /// <summary>
        /// インポート動作の場合、該当設定ファイルに対して、値を書き換えます
        /// </summary>
        /// <param name="i_resourceFolderPath">リソースフォルダ</param>
        /// <param name="i_info">対象の設定ファイル置換情報</param>
        /// <param name="nodeList">対象のタグ</param>
        /// <param name="i_importMode">インポート動作モード</param>
        /// <returns>書き換える場合はtrueが返します</returns>
        private bool reWriteSettingFileForImport(string i_resourceFolderPath, CDtReplaceSettingInfo i_info, XmlNodeList nodeList, DtImportMode i_importMode)
        {
            // Returns whether doc must be saved. It dispatches on the entry's kind:
            // DeleteLocalPath does nothing, and Others is dispatched again on file and tag names.
            bool isWriteBackDocument = false;


            if (i_info.ReplaceKind == DtReplaceKind.ReferResource)
            {
                // Skips and counts nodes with the same rules as CopyResourceFiles, so each
                // rewritten path names the subfolder where that method placed the nth resource.
                int index = 0;
                foreach (XmlNode node in nodeList)
                {
                    string originalValue = node.InnerText.Trim();
                    if (!string.IsNullOrEmpty(originalValue))
                    {
                        if (i_info.FileName == "UserStamp.xml" && i_info.SettingName == "ImageSource" && (!(node.ParentNode is XmlElement) || ((XmlElement)node.ParentNode).GetAttribute("Stamps") != "User"))
                        {

                            continue;
                        }
                        if (i_info.FileName == "UserESeal.xml" && i_info.SettingName == "ImageSource" && (!(node.ParentNode is XmlElement) || ((XmlElement)node.ParentNode).GetAttribute("ESeals") != "User"))
                        {

                            continue;
                        }

                        // Only the file name of the original path is kept. Example: C:\img\s.png
                        // as index 1 of UserStamp.xml ImageSource with resource folder R becomes
                        // R\UserStamp\ImageSource1\s.png. The path is written whether or not the
                        // copy succeeded.
                        node.InnerText = Path.Combine(i_resourceFolderPath, getResourceFolderPath(i_info, index), Path.GetFileName(originalValue));

                        index++;
                    }
                }

                // index above zero means at least one node was rewritten.
                if (index > 0)
                {
                    isWriteBackDocument = true;
                }
            }
            else if (i_info.ReplaceKind == DtReplaceKind.DeleteLocalPath)
            {
                // 現時点で無し
            }
            else if (i_info.ReplaceKind == DtReplaceKind.ReplaceLocalPath)
            {
                // The |= keeps the flag true once any node has changed, while every node is still
                // visited.
                foreach (XmlNode node in nodeList)
                {
                    isWriteBackDocument |= replaceSpecialFolder(node, true, i_info);
                }
            }
            else if (i_info.ReplaceKind == DtReplaceKind.Others)
            {
                // On import every UniFlowHF or CircularHF element gets destPath set to the local
                // working folder and its sourcePath tokens expanded. The file is marked for saving
                // even when the list is empty.
                if (i_info.FileName == "WorkingFolderHFList.xml" && (i_info.SettingName == "UniFlowHF" || i_info.SettingName == "CircularHF"))
                {
                    CIwAppEnvironment.GetAppDataRootPath(AppDataType.Local);
                    string destFolderPath = CDtSettingLibDefines.GetWorkingFolderPath();

                    foreach (XmlElement el in nodeList)
                    {
                        // SetAttribute creates destPath if it is absent and overwrites it
                        // otherwise.
                        el.SetAttribute("destPath", destFolderPath);
                        string sourcePath = el.GetAttribute("sourcePath");
                        string replacedSourcePath = replaceSpecialFolderForImport(sourcePath);
                        if (sourcePath != replacedSourcePath)
                        {
                            el.SetAttribute("sourcePath", replacedSourcePath);
                        }
                    }
                    isWriteBackDocument = true;
                }
                // Cabinets are walked from the end: a removed node leaves the live list, and going
                // backwards keeps the indexes still to be visited valid.
                if ((i_info.FileName == "Cabinets.xml" && i_info.SettingName == "Cabinet") ||
                    (i_info.FileName == "FaxCabinets.xml" && i_info.SettingName == "Cabinet"))
                {
                    for (int i = nodeList.Count - 1; i >= 0; i--)
                    {
                        XmlElement el = nodeList[i] as XmlElement;
                        string libraryRootPath = el.GetAttribute("LibraryRootPath");

                        bool elementRemoved = false;
                        if (i_importMode == DtImportMode.Distribution)
                        {
                            if (el.GetAttribute("ProtoclolHandlerType") == "Selnevel.elroVo.DMS.Local.CDtProtocolHandlerLocal" || libraryRootPath.StartsWith("file:///", StringComparison.OrdinalIgnoreCase))
                            {
                                nodeList[i].ParentNode.RemoveChild(nodeList[i]);
                                isWriteBackDocument = true;

                                elementRemoved = true;
                            }
                        }

                        // Cabinets that are kept have their LibraryRootPath tokens expanded. The
                        // file is saved only if a value changed or a cabinet was removed.
                        if (!elementRemoved)
                        {
                            string replacedLibraryRootPath = replaceSpecialFolderForImport(libraryRootPath);
                            if (libraryRootPath != replacedLibraryRootPath)
                            {
                                el.SetAttribute("LibraryRootPath", replacedLibraryRootPath);
                                isWriteBackDocument = true;
                            }
                        }
                    }
                }
                else if (i_info.FileName == "SystemSetting.xml" && i_info.SettingName == "Item")
                {
                    // Only the two Reply Number properties hold paths; other Item elements are
                    // left untouched. The path sits in the attribute the entry names.
                    foreach (XmlElement el in nodeList)
                    {
                        string property = el.GetAttribute("property");
                        if (property == "Reply Number RootPath" || property == "Reply Number Library")
                        {
                            string value = el.GetAttribute(i_info.AttributeName);
                            string replacedValue = replaceSpecialFolderForImport(value);
                            if (value != replacedValue)
                            {
                                el.SetAttribute(i_info.AttributeName, replacedValue);
                                isWriteBackDocument = true;
                            }
                        }
                    }
                }
                else if (i_info.FileName == "MonitorTargetDefinition.xml" && i_info.SettingName == "CDtMonitorTarget")
                {
                    // Outside Distribution mode, monitor targets are kept unchanged.
                    if (i_importMode == DtImportMode.Distribution)
                    {
                        for (int i = nodeList.Count - 1; i >= 0; i--)
                        {
                            // The null-conditional chain turns a missing CabinetPath child into
                            // null, and ?? false keeps such targets.
                            string value = nodeList[i].SelectSingleNode("CabinetPath")?.InnerText?.Trim();

                            if (value?.StartsWith("file:///", StringComparison.OrdinalIgnoreCase) ?? false)
                            {
                                nodeList[i].ParentNode.RemoveChild(nodeList[i]);
                                isWriteBackDocument = true;
                            }
                        }
                    }
                }
                else if (i_info.FileName == "AutoExecutionFolderList.xml" && i_info.SettingName == "AutoExecutionFolder")
                {
                    if (i_importMode == DtImportMode.Distribution)
                    {
                        for (int i = nodeList.Count - 1; i >= 0; i--)
                        {
                            // Same rule as for monitor targets, but here the cabinet path sits
                            // under a CommonSettings child.
                            string value = nodeList[i].SelectSingleNode("CommonSettings/CabinetPath")?.InnerText?.Trim();

                            if (value?.StartsWith("file:///", StringComparison.OrdinalIgnoreCase) ?? false)
                            {
                                nodeList[i].ParentNode.RemoveChild(nodeList[i]);
                                isWriteBackDocument = true;
                            }
                        }
                    }
                }
                else if (i_info.FileName == "FaxCabinets.xml" && i_info.SettingName == "Icon")
                {
                    foreach (XmlNode node in nodeList)
                    {
                        string originalValue = node.InnerText.Trim();
                        if (!string.IsNullOrEmpty(originalValue))
                        {
                            // Expands the <ProgramData> token to the common application data path
                            // for Plugin, with every "Neutral" substring removed. The export
                            // branch performs the reverse substitution.
                            node.InnerText = originalValue.Replace(PROGRAM_DATA, CIwAppEnvironment.GetCommonAppDataPath("Plugin").Replace("Neutral", ""));

                            isWriteBackDocument = true;
                        }
                    }
                }
                else if (i_info.FileName == "ExtractSettings.xml" && i_info.SettingName == "Item")
                {
                    if (i_importMode == DtImportMode.Distribution)
                    {
                        for (int i = nodeList.Count - 1; i >= 0; i--)
                        {
                            // Here the path is the RootPath attribute; a missing attribute reads
                            // as empty and the item is kept.
                            string value = (nodeList[i] as XmlElement).GetAttribute("RootPath");

                            if (value.StartsWith("file:///", StringComparison.OrdinalIgnoreCase))
                            {
                                nodeList[i].ParentNode.RemoveChild(nodeList[i]);
                                isWriteBackDocument = true;
                            }
                        }
                    }
                }
                
            }

            return isWriteBackDocument;
        }


        /// <summary>
        /// エキスポート動作の場合、該当設定ファイルに対して、値を書き換えます
        /// </summary>
        /// <param name="i_info">対象の設定ファイル置換情報</param>
        /// <param name="nodeList">対象のタグ</param>
        /// <returns>書き換える場合はtrueが返します</returns>
        private bool reWriteSettingFileForExport(CDtReplaceSettingInfo i_info, XmlNodeList nodeList)
        {
            // Export counterpart that turns real paths into tokens. ReferResource and
            // DeleteLocalPath entries leave the file unchanged here.
            bool isWriteBackDocument = false;



            if (i_info.ReplaceKind == DtReplaceKind.ReferResource)
            {
                // 現時点で無し
            }
            else if (i_info.ReplaceKind == DtReplaceKind.DeleteLocalPath)
            {
                // 現時点で無し
            }
            else if (i_info.ReplaceKind == DtReplaceKind.ReplaceLocalPath)
            {
                foreach (XmlNode node in nodeList)
                {
                    isWriteBackDocument |= replaceSpecialFolder(node, false, i_info);
                }
            }
            else if (i_info.ReplaceKind == DtReplaceKind.Others)
            {
                // On export only CircularHF elements get their sourcePath turned into tokens, and
                // destPath is not written.
                if (i_info.FileName == "WorkingFolderHFList.xml" && i_info.SettingName == "CircularHF")
                {
                    foreach (XmlElement el in nodeList)
                    {
                        string sourcePath = el.GetAttribute("sourcePath");
                        string replacedSourcePath = replaceSpecialFolderForExport(sourcePath);
                        if (sourcePath != replacedSourcePath)
                        {
                            el.SetAttribute("sourcePath", replacedSourcePath);
                            isWriteBackDocument = true;
                        }
                    }
                }
                else if ((i_info.FileName == "Cabinets.xml" && i_info.SettingName == "Cabinet") ||
                         (i_info.FileName == "FaxCabinets.xml" && i_info.SettingName == "Cabinet"))
                {
                    // Unlike import, export removes no cabinets; it only turns LibraryRootPath
                    // into tokens.
                    foreach (XmlElement el in nodeList)
                    {
                        string libraryRootPath = el.GetAttribute("LibraryRootPath");

                        string replacedLibraryRootPath = replaceSpecialFolderForExport(libraryRootPath);
                        if (libraryRootPath != replacedLibraryRootPath)
                        {
                            el.SetAttribute("LibraryRootPath", replacedLibraryRootPath);
                            isWriteBackDocument = true;
                        }
                    }
                }
                else if (i_info.FileName == "SystemSetting.xml" && i_info.SettingName == "Item")
                {
                    foreach (XmlElement el in nodeList)
                    {
                        string property = el.GetAttribute("property");
                        if (property == "Reply Number RootPath" || property == "Reply Number Library")
                        {
                            string value = el.GetAttribute(i_info.AttributeName);
                            string replacedValue = replaceSpecialFolderForExport(value);
                            if (value != replacedValue)
                            {
                                el.SetAttribute(i_info.AttributeName, replacedValue);
                                isWriteBackDocument = true;
                            }
                        }
                    }
                }
                else if (i_info.FileName == "FaxCabinets.xml" && i_info.SettingName == "Icon")
                {
                    foreach (XmlNode node in nodeList)
                    {
                        string originalValue = node.InnerText.Trim();
                        if (!string.IsNullOrEmpty(originalValue))
                        {
                            // The same Plugin path as on import, with Neutral removed, is replaced
                            // by the <ProgramData> token, so the importing side restores its own
                            // path.
                            string folderPath = CIwAppEnvironment.GetCommonAppDataPath("Plugin").Replace("Neutral", ""); 
                            node.InnerText = originalValue.Replace(folderPath, PROGRAM_DATA);
                            
                        }
                    }

                    // "ProgramData" に置換した後から書き戻す。
                    if (nodeList.Count > 0)
                    {
                        // The file is marked for saving whenever any Icon element exists, even if
                        // no text contained the folder path.
                        isWriteBackDocument = true;
                    }
                }


            }

            return isWriteBackDocument;
        }



        /// <summary>
        /// インポート動作の場合、<>で囲む特殊フォルダの名前を実際特殊フォルダパスに置換し、エキスポート動作の場合、
        /// 特殊フォルダ内のパスを<>で囲む特殊フォルダの名前に置換します。
        /// </summary>
        /// <param name="i_node">対象のタグ</param>
        /// <param name="i_isImport">インポートオペレーションの場合</param>
        /// <param name="i_info">対象の設定ファイル置換情報</param>
        /// <returns>置換する場合はtrueが返します</returns>
        private bool replaceSpecialFolder(XmlNode i_node, bool i_isImport, CDtReplaceSettingInfo i_info)
        {
            // Shared by both directions for ReplaceLocalPath entries. Returns true only when the
            // value actually changed and was written back.
            bool isWriteBackDocument = false;
            XmlElement el = i_node as XmlElement;

            string orignalLocalPath;
            // Without an attribute name the path is the trimmed inner text; with one it is that
            // attribute of the element, which reads as empty when missing.
            if (string.IsNullOrEmpty(i_info.AttributeName))
            {
                orignalLocalPath = i_node.InnerText.Trim();
            }
            else
            {
                orignalLocalPath = el.GetAttribute(i_info.AttributeName);
            }

            string replacedLocalPath;
            if (i_isImport)
            {
                replacedLocalPath = replaceSpecialFolderForImport(orignalLocalPath);
            }
            else
            {
                replacedLocalPath = replaceSpecialFolderForExport(orignalLocalPath);
            }

            // Unchanged values are not written back, so the trimmed text does not replace the
            // original text when no token applied.
            if (orignalLocalPath != replacedLocalPath)
            {
                if (string.IsNullOrEmpty(i_info.AttributeName))
                {
                    i_node.InnerText = replacedLocalPath;
                }
                else
                {
                    el.SetAttribute(i_info.AttributeName, replacedLocalPath);
                }

                isWriteBackDocument = true;
            }

            return isWriteBackDocument;
        }

        /// <summary>
        /// <>で囲む特殊フォルダの名前を実際特殊フォルダパスに置換します
        /// </summary>
        /// <param name="i_path">該当パス</param>
        /// <returns>置換パス</returns>
        private string replaceSpecialFolderForImport(string i_path)
        {
            // Expands tokens made of <, a separator, a folder name and > into the current user's
            // folder path. It tries Personal before DesktopDirectory and stops at the first folder
            // that changed the string.
            string replacedPath = i_path;

            foreach (Environment.SpecialFolder specialFolder in REPLACE_SPECIALFOLDER_LIST)
            {
                string specialFolderPath = Environment.GetFolderPath(specialFolder);

                // The backslash form of the token gets the path as returned. Example on Windows
                // with the desktop at C:\Desk: <\DesktopDirectory>\a.txt becomes C:\Desk\a.txt.
                replacedPath = replacedPath.Replace("<" + Path.DirectorySeparatorChar + specialFolder.ToString() + ">", specialFolderPath);

                // The slash form of the token gets the path with its separators turned into
                // forward slashes; for example, </DesktopDirectory>/a.txt becomes C:/Desk/a.txt.
                specialFolderPath = specialFolderPath.Replace(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                replacedPath = replacedPath.Replace("<" + Path.AltDirectorySeparatorChar + specialFolder.ToString() + ">", specialFolderPath);

                if (replacedPath != i_path)
                {
                    break;
                }

                // SpecialFolder "Personal" は、XMLに記述されるタグが文字列であり、".NET Framework 4.6.1" から追加されたが、
                // 切り替えて使用するためにここでの置換処理を記述しておく。
                if (specialFolder == Environment.SpecialFolder.Personal)
                {
                    // Personal and MyDocuments are the same enum value, so its ToString text may
                    // be either name. Both spellings are tried, so a token written as <\Personal>
                    // or <\MyDocuments> is expanded.
                    foreach (string personalString in REPLACE_SPECIALFOLDER_PERSONAL_STRING_LIST)
                    {
                        replacedPath = replacedPath.Replace("<" + Path.DirectorySeparatorChar + personalString + ">", specialFolderPath);

                        specialFolderPath = specialFolderPath.Replace(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                        replacedPath = replacedPath.Replace("<" + Path.AltDirectorySeparatorChar + personalString + ">", specialFolderPath);
                    }
                }

                if (replacedPath != i_path)
                {
                    break;
                }


            }

            return replacedPath;
        }

        /// <summary>
        /// 特殊フォルダ内のパスを<>で囲む特殊フォルダの名前に置換します
        /// </summary>
        /// <param name="i_path">該当パス</param>
        /// <returns>置換パス</returns>
        private string replaceSpecialFolderForExport(string i_path)
        {
            // Reverse of the import expansion: replaces the first special-folder path found with
            // its token, trying Personal first.
            string replacedPath = i_path;
            
            foreach (Environment.SpecialFolder specialFolder in REPLACE_SPECIALFOLDER_LIST)
            {
                string specialFolderPath = Environment.GetFolderPath(specialFolder);
                string specialFolderName;

                // The Personal token is always spelled Personal, whichever name the shared enum
                // value formats to, and the import side accepts that spelling.
                if (specialFolder == Environment.SpecialFolder.Personal)
                {
                    specialFolderName = "Personal";
                }
                else
                {
                    specialFolderName = specialFolder.ToString();
                }

                // string.Replace is ordinal and case-sensitive, so a path stored with different
                // casing than GetFolderPath returns is left unchanged. Example: with Personal at
                // C:\Docs, C:\Docs\a.txt becomes <\Personal>\a.txt.
                replacedPath = replacedPath.Replace(specialFolderPath, "<" + Path.DirectorySeparatorChar + specialFolderName + ">");

                specialFolderPath = specialFolderPath.Replace(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                replacedPath = replacedPath.Replace(specialFolderPath, "<" + Path.AltDirectorySeparatorChar + specialFolderName + ">");

                // Only one special folder is substituted per value: the loop ends after the first
                // folder whose path matched.
                if (replacedPath != i_path)
                {
                    break;
                }


            }

            return replacedPath;
        }

        #endregion 
    }
}
