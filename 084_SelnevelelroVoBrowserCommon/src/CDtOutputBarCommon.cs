using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Media.Imaging;
using Selnevel.iW.Common.Library.Log;
using System.IO;
using System.Xml;
using Selnevel.elroVo.Browser.Common;
using System.Globalization;
using System.Windows.Media;
using System.Drawing;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.Common.Data;
using System.Collections.ObjectModel;
using System.Drawing.Imaging;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Documents;
using System.Threading;
using System.Windows.Controls;
using System.Security;
using System.Windows.Threading;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// This class have Common functions for OutputBar.
    /// </summary>
    public static class CDtOutputBarCommon
    {
        #region Private and Protected Fields

        /// <summary>
        /// task bar color for icons.
        /// </summary>
        private static System.Windows.Media.SolidColorBrush s_defaultBrush;

        #endregion

        #region constant fields

        /// <summary>
        /// OutputBar Output Type to Printer.
        /// </summary>
        public const string OUTPUT_FUNCTION_PRINTER = "Printer";

        /// <summary>
        /// OutputBar Output Type to Fax.
        /// </summary>
        public const string OUTPUT_FUNCTION_FAX = "Fax";

        /// <summary>
        /// OutputBar Output Type to Application.
        /// </summary>
        public const string OUTPUT_FUNCTION_APPLICATION = "Application";

        /// <summary>
        /// OutputBar Output Type to Mail.
        /// </summary>
        public const string OUTPUT_FUNCTION_MAIL = "Mail";

        /// <summary>
        /// OutputBar Output Type to Binder Editor.
        /// </summary>
        public const string OUTPUT_FUNCTION_BINDER_EDITOR = "BinderEditor";

        /// <summary>
        /// OutputBar Output Type to Action.
        /// </summary>
        public const string OUTPUT_FUNCTION_ACTION_FOLDER = "ActionFolder";

        /// <summary>
        /// OutputBar Output Type to CooperativeFolder.
        /// </summary>
        public const string OUTPUT_FUNCTION_COOPERATIVE_FOLDER = "CooperativeFolder";

        /// <summary>
        /// OutputBar Output Type to uniFLOW folder.
        /// </summary>
        public const string OUTPUT_FUNCTION_UNIFLOW_FOLDER = "UniFlowFolder";

        /// <summary>
        /// OutputBar Output Type to EditProperty.
        /// </summary>
        public const string OUTPUT_FUNCTION_EDIT_PROPERTY = "EditProperty";

        /// <summary>
        /// Filter of image file in BrowseForFolder.
        /// </summary>
        public const string IMAGE_FILE_FILTER_FOOTER = "*.bmp;*.jpg;*.jpeg;*.gif;*.png;*.tif;*.tiff";

        /// <summary>
        /// Xml Node name for setting file of OutputBar(Basic part).
        /// </summary>
        public const string OUTPUT_XMLNODE_ROOT = "OutputButtons";

        /// <summary>
        /// Xml Node name for setting file of OutputBar(Button part).
        /// </summary>
        public const string OUTPUT_XMLNODE_BUTTON = "OutputButton";

        /// <summary>
        /// Xml Node name for setting file of OutputBar(ID).
        /// </summary>
        public const string OUTPUT_XMLNODE_ID = "ID";

        /// <summary>
        /// Xml Node name for setting file of OutputBar(Description).
        /// </summary>
        public const string OUTPUT_XMLNODE_DISPLAY = "Display";

        /// <summary>
        /// Xml Node name for setting file of OutputBar(UserImageFilePath).
        /// </summary>
        public const string OUTPUT_XMLNODE_USER_IMAGE_PATH = "UserImageFilePath";

        /// <summary>
        /// Xml Node name for setting file of OutputBar(ShortcutKey).
        /// </summary>
        public const string OUTPUT_XMLNODE_SHORTCUTKEY = "ShortcutKey";

        /// <summary>
        /// Xml Node name for setting file of OutputBar(ImagePath).
        /// </summary>
        public const string OUTPUT_XMLNODE_PRINTER_TEMPLATE_IMAGEPATH = "ImagePath";

        /// <summary>
        /// Xml Node name for setting file of OutputBar(PresetProperties).
        /// </summary>
        public const string OUTPUT_XMLNODE_PRESET_PROPERTIES = "PresetProperties";

        /// <summary>
        /// Xml Node name for setting file of OutputBar(Property).
        /// </summary>
        public const string OUTPUT_XMLNODE_PROPERTY = "Property";

        /// <summary>
        /// Xml Node name for setting file of OutputBar(Name).
        /// </summary>
        public const string OUTPUT_XMLNODE_PROPERTY_NAME = "Name";

        /// <summary>
        /// Xml Node attribute for setting file of OutputBar(FunctionName).
        /// </summary>
        public const string OUTPUT_XMLATTR_FUNC = "functionName";

        /// <summary>
        /// Xml Node attribute for setting file of OutputBar(Default Setting Image1).
        /// </summary>
        public const string OUTPUT_XMLATTR_DEFAULT = "isDefault";

        /// <summary>
        /// Xml Node attribute for setting file of OutputBar(Default Setting Image2).
        /// </summary>
        public const string OUTPUT_XMLATTR_DEFAULT_WORK = "isDefaultWork";

        /// <summary>
        /// Xml Node attribute for setting file of OutputBar(Default Setting Image3).
        /// </summary>
        public const string OUTPUT_XMLATTR_FIRST = "isFirst";

        /// <summary>
        /// Xml Node name for item of output xml file.
        /// </summary>
        public const string XML_NODE_OUTPUT_ITEM = "Item";

        /// <summary>
        /// Xml attribute name for fax address xml file.
        /// </summary>
        public const string XML_ATTR_OUTPUT_SOURCE = "source";

        /// <summary>
        /// Xml Node name for fax address xml file.
        /// </summary>
        public const string XML_NODE_FAX_ADDRESS_LIST = "FaxAddressList";

        /// <summary>
        /// Xml Node name for mail convert file xml file.
        /// </summary>
        public const string XML_NODE_MAIL_CONVERT_FILE_LIST = "MailConvertFileList";

        /// <summary>
        /// folder name for OutputBar save data in local application data area.
        /// </summary>
        private const string OUTPUTBAR_LOCAL_FOLDER_NAME = "OutputBar";

        /// <summary>
        /// date string format for output master file.
        /// </summary>
        public const string OUTPUT_DATE_FORMAT = "yyyyMMddHHmmssfff";

        /// <summary>
        /// output master file's extention.
        /// </summary>
        private const string OUTPUT_XML_EXTENSION = ".XML";

        /// <summary>
        /// Header for Fax address file.
        /// </summary>
        private const string FAX_ADDRESS_XML_HEADER = "FXL";

        /// <summary>
        /// Header for Mail convert file path file.
        /// </summary>
        private const string MAIL_CONVERT_FILE_XML_HEADER = "MXL";

        /// <summary>
        /// Format for drag and drop (DataObject parameter) that is drag from Browser.
        /// </summary>
        public const string DROP_FORMAT_SHELL = "Shell IDList Array";

        /// <summary>
        /// Format for drag and drop from printer that is drag from the AvalonGridView of browser.
        /// </summary>
        public const string DROP_FORMAT_PRINTER = "PrinterFriendlyName";

        /// <summary>
        /// Format for drag and drop of an output button.
        /// </summary>
        public const string DROP_FORMAT_OUTPUTBUTTON = "CDtOutputButton";

        public const string TOOLTIP_BLANK = " ";
        #endregion

        #region Public and Internal Methods

        /// <summary>
        /// Create BitmapImage from image file.
        /// </summary>
        /// <param name="imageFilePath">image file path.</param>
        /// <returns>BitmapImage object.</returns>
        public static BitmapSource CreateBitmapImage(string imageFilePath)
        {
            try
            {
                return CDtIconManager.Instance.GetOutputBarIcon(imageFilePath);
            }
            catch (System.SystemException e)
            {
                // Only SystemException is wrapped, with return code 101. Other exceptions from the
                // icon manager pass through.
                CDtDefines.Logger.LogErrorException(e);
                string moduleID = CDtOutputBarException.GetModuleId(typeof(CDtOutputBarCommon).Namespace);
                string returnCode = CDtOutputBarException.GetReturnCode("101");
                throw new CDtOutputBarException(e.Message, e, moduleID, returnCode);
            }
        }

        /// <summary>
        /// Create BitmapImage from image file.
        /// </summary>
        /// <param name="imageFilePath">image file path.</param>
        /// <param name="sizeType">Icon type.</param>
        /// <returns>BitmapSource object.</returns>
        public static BitmapSource CreateBitmapImage(string imageFilePath, DtIconSize sizeType)
        {
            try
            {
                return CDtIconManager.Instance.GetOutputBarIcon(imageFilePath, sizeType);
            }
            catch (System.SystemException e)
            {
                // Same wrapping and return code as the single-argument overload.
                CDtDefines.Logger.LogErrorException(e);
                string moduleID = CDtOutputBarException.GetModuleId(typeof(CDtOutputBarCommon).Namespace);
                string returnCode = CDtOutputBarException.GetReturnCode("101");
                throw new CDtOutputBarException(e.Message, e, moduleID, returnCode);
            }
        }

        /// <summary>
        /// get default icon color from theme xaml file.
        /// </summary>
        /// <returns>&nbsp;default color.</returns>
        public static System.Drawing.Color GetDefaultIconColor()
        {
            // The brush is looked up once and cached. If the resource is missing, the field stays
            // null and the lookup repeats on every call.
            if (s_defaultBrush == null)
            {
                s_defaultBrush = System.Windows.Application.Current.TryFindResource("RbnWin_RibbonToolbarBG") as System.Windows.Media.SolidColorBrush;
            }

            if (s_defaultBrush != null)
            {
                System.Windows.Media.Color themeColor = s_defaultBrush.Color;
                // Alpha is copied along with RGB, so a translucent theme brush gives a translucent
                // color.
                return System.Drawing.Color.FromArgb(s_defaultBrush.Color.A, s_defaultBrush.Color.R, s_defaultBrush.Color.G, s_defaultBrush.Color.B);
            }

            // This is the fallback when the theme has no such brush: opaque light gray with 250 on
            // each channel.
            return System.Drawing.Color.FromArgb(255, 250, 250, 250);
        }

        /// <summary>
        /// Get OutputBar local saved data's folder path.
        /// </summary>
        /// <returns>returns user folder path.</returns>
        public static string GetUserOutputBarDataFolderPath()
        {
            string settingFileRootPath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath + OUTPUTBAR_LOCAL_FOLDER_NAME + Path.DirectorySeparatorChar;
            // The folder is created on every call, so callers can write into the returned path at
            // once. The path ends with a separator.
            CreateFolder(settingFileRootPath);
            return settingFileRootPath;
        }

        /// <summary>
        /// Get folder path for wrintg user browsed image.
        /// </summary>
        /// <returns>Get template image folder path.</returns>
        public static string GetTemplateImageFolderPath()
        {
            string settingFileRootPath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath + OUTPUTBAR_LOCAL_FOLDER_NAME + Path.DirectorySeparatorChar + CDtBrowserDataFileConstants.TEMPLATE_IMAGEFILE_LOCAL_FOLDER_NAME;
            // No separator is appended after the template folder name, so a caller joining a file
            // name adds one unless the constant already ends with one.
            CreateFolder(settingFileRootPath);

            return settingFileRootPath;
        }

        /// <summary>
        /// Get temporary folder path for mail output.
        /// </summary>
        /// <returns>mail temporary folder path.</returns>
        public static string GetShortcutMailTempFolderPath()
        {
            string targetFolderPath = CDtBrowserDataFileConstants.LOCAL_TEMPORARY_FOLDER_PATH + OUTPUT_FUNCTION_MAIL + Path.DirectorySeparatorChar;
            // This path ends with a separator and is created if missing. DeleteTemporaryFile and
            // DeleteSpecifiedTemporaryFolder work inside this folder.
            CreateFolder(targetFolderPath);

            return targetFolderPath;
        }

        /// <summary>
        /// Get temporary folder path for binder editor output.
        /// </summary>
        /// <returns>binder editor temporary folder path.</returns>
        public static string GetBinderEditorTempFolderPath()
        {
            string targetFolderPath = CDtBrowserDataFileConstants.LOCAL_TEMPORARY_FOLDER_PATH + OUTPUT_FUNCTION_BINDER_EDITOR + Path.DirectorySeparatorChar;
            // This path ends with a separator and is created if missing.
            CreateFolder(targetFolderPath);

            return targetFolderPath;
        }

        /// <summary>
        /// Get Output temporary folder path.
        /// </summary>
        /// <returns>user folder path.</returns>
        public static string GetOutputTempFolderPath()
        {
            string settingFileRootPath = CDtBrowserDataFileConstants.LOCAL_TEMPORARY_FOLDER_PATH + "Output" + Path.DirectorySeparatorChar;
            // GetReplyNumberXmlFilePath builds its file name inside this folder, so the path ends
            // with a separator.
            CreateFolder(settingFileRootPath);
            return settingFileRootPath;
        }

        /// <summary>
        /// Get fax address xml file path.
        /// </summary>
        /// <returns>Fax address xml file path.</returns>
        public static string GetReplyNumberXmlFilePath()
        {
            // The name is the header, a 17-digit timestamp and ".XML", so FXL plus 17 digits plus
            // .XML gives 24 characters. InvariantCulture keeps the timestamp independent of the
            // user's culture. Two calls in the same millisecond produce the same name. Only the
            // folder is created here, not the file.
            return GetOutputTempFolderPath() + FAX_ADDRESS_XML_HEADER + DateTime.Now.ToString(OUTPUT_DATE_FORMAT, CultureInfo.InvariantCulture) + OUTPUT_XML_EXTENSION;
        }

        /// <summary>
        /// Create fax address xml file.
        /// </summary>
        /// <param name="i_faxAddressTable">fax address.</param>
        /// <param name="i_folderPath">output folder path.</param>
        /// <returns>output file path.</returns>
        public static string CreateFaxAddressXmlFile(IDictionary<string, string> i_faxAddressTable, string i_folderPath)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    "CDtOutputBarCommon." + CIwLogger.GetMethodName(),
                    null,
                    null);

                // Same naming rule as GetReplyNumberXmlFilePath, but the folder is whatever the
                // caller passes.
                string fileName = FAX_ADDRESS_XML_HEADER + DateTime.Now.ToString(OUTPUT_DATE_FORMAT, CultureInfo.InvariantCulture) + OUTPUT_XML_EXTENSION;

                return CreateFaxAddressXmlFile(i_faxAddressTable, i_folderPath, fileName);
            }
            catch (System.FormatException e)
            {
                // Only a FormatException is wrapped here, with return code 110. Anything else
                // leaves as the three-argument overload threw it.
                CDtDefines.Logger.LogErrorException(e);
                string moduleID = CDtOutputBarException.GetModuleId(typeof(CDtOutputBarCommon).Namespace);
                string returnCode = CDtOutputBarException.GetReturnCode("110");
                throw new CDtOutputBarException(e.Message, e, moduleID, returnCode);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtOutputBarCommon." + CIwLogger.GetMethodName(),
                    null,
                    null);
            }
        }

        /// <summary>
        /// Create fax address xml file.
        /// </summary>
        /// <param name="i_faxAddressTable">fax address.</param>
        /// <param name="i_folderPath">output folder path.</param>
        /// <param name="i_fileName">output file name.</param>
        /// <returns>output file path.</returns>
        public static string CreateFaxAddressXmlFile(IDictionary<string, string> i_faxAddressTable, string i_folderPath, string i_fileName)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    "CDtOutputBarCommon." + CIwLogger.GetMethodName(),
                    null,
                    null);
                if (i_faxAddressTable == null)
                {
                    i_faxAddressTable = CDtBrowserUtility.ValidateArgument<IDictionary<string, string>>(i_faxAddressTable, "i_faxAddressTable");
                }

                CreateFolder(i_folderPath);

                // The file name is appended without inserting a separator, so i_folderPath must
                // already end with one. The folder getters in this class that end in the separator
                // return such paths.
                string fullPath = i_folderPath + i_fileName;

                XmlDocument xmlDoc = new XmlDocument();
                XmlNode faxAddressListNode = xmlDoc.CreateElement(XML_NODE_FAX_ADDRESS_LIST);
                xmlDoc.AppendChild(faxAddressListNode);

                foreach (string source in i_faxAddressTable.Keys)
                {
                    // Each pair becomes <Item source="key">address</Item> under <FaxAddressList>,
                    // in the table's key enumeration order. An empty table writes the root element
                    // alone.
                    XmlElement itemNode = xmlDoc.CreateElement(XML_NODE_OUTPUT_ITEM);
                    itemNode.SetAttribute(XML_ATTR_OUTPUT_SOURCE, source);
                    XmlText faxAddress = xmlDoc.CreateTextNode(i_faxAddressTable[source]);
                    itemNode.AppendChild(faxAddress);
                    faxAddressListNode.AppendChild(itemNode);
                }

                CDtXmlFileAccess.SaveXmlDocument(xmlDoc, fullPath, false);

                return fullPath;
            }
            catch (System.SystemException e)
            {
                // Any SystemException, including a failed save, is logged and rethrown as
                // CDtOutputBarException with return code 102, keeping the original as the inner
                // exception.
                CDtDefines.Logger.LogErrorException(e);
                string moduleID = CDtOutputBarException.GetModuleId(typeof(CDtOutputBarCommon).Namespace);
                string returnCode = CDtOutputBarException.GetReturnCode("102");
                throw new CDtOutputBarException(e.Message, e, moduleID, returnCode);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtOutputBarCommon." + CIwLogger.GetMethodName(),
                    null,
                    null);
            }
        }

        /// <summary>
        /// Create mail convert file path xml file.
        /// </summary>
        /// <param name="i_convertFilePathList">convert file path list</param>
        /// <param name="i_folderPath">output folder path</param>
        /// <returns>output file path.</returns>
        public static string CreateMailConvertFilePathXmlFile(IList<string> i_convertFilePathList, string i_folderPath)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    "CDtOutputBarCommon." + CIwLogger.GetMethodName(),
                    null,
                    null);

                string fileName = MAIL_CONVERT_FILE_XML_HEADER + DateTime.Now.ToString(OUTPUT_DATE_FORMAT, CultureInfo.InvariantCulture) + OUTPUT_XML_EXTENSION;

                return CreateMailConvertFilePathXmlFile(i_convertFilePathList, i_folderPath, fileName);
            }
            catch (FormatException e)
            {
                // A FormatException from the timestamp is logged and rethrown as is.
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtOutputBarCommon." + CIwLogger.GetMethodName(),
                    null,
                    null);
            }
        }

        /// <summary>
        /// Create mail convert file path xml file.
        /// </summary>
        /// <param name="i_convertFilePathList">convert file path list</param>
        /// <param name="i_folderPath">output folder path</param>
        /// <param name="i_fileName">output file name.</param>
        /// <returns>output file path.</returns>
        public static string CreateMailConvertFilePathXmlFile(IList<string> i_convertFilePathList, string i_folderPath, string i_fileName)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    "CDtOutputBarCommon." + CIwLogger.GetMethodName(),
                    null,
                    null);

                if (i_convertFilePathList == null)
                {
                    i_convertFilePathList = CDtBrowserUtility.ValidateArgument<IList<string>>(i_convertFilePathList, "i_convertFilePathList");
                }

                CreateFolder(i_folderPath);

                string fullPath = i_folderPath + i_fileName;

                XmlDocument xmlDoc = new XmlDocument();
                XmlNode convertFilesNode = xmlDoc.CreateElement(XML_NODE_MAIL_CONVERT_FILE_LIST);
                xmlDoc.AppendChild(convertFilesNode);

                foreach (string path in i_convertFilePathList)
                {
                    // Each path becomes <Item>path</Item> under <MailConvertFileList>, in list
                    // order with duplicates kept. An empty list writes the root element alone.
                    XmlElement itemNode = xmlDoc.CreateElement(XML_NODE_OUTPUT_ITEM);
                    XmlText xmlPath = xmlDoc.CreateTextNode(path);
                    itemNode.AppendChild(xmlPath);
                    convertFilesNode.AppendChild(itemNode);
                }

                CDtXmlFileAccess.SaveXmlDocument(xmlDoc, fullPath, false);

                return fullPath;
            }
            catch (System.SystemException e)
            {
                // Unlike the fax file, errors thrown here are logged and rethrown unchanged rather
                // than wrapped.
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtOutputBarCommon." + CIwLogger.GetMethodName(),
                    null,
                    null);
            }
        }

        /// <summary>
        /// Trim '\r' and '\n' and ' ' string.
        /// </summary>
        /// <param name="target">string want to trim.</param>
        /// <returns>&nbsp;trimmed string</returns>
        public static string TrimString(string target)
        {
            if (target == null)
            {
                target = CDtBrowserUtility.ValidateArgument<string>(target, "target");
            }

            // CR and LF from Environment.NewLine are trimmed from both ends first, then
            // whitespace. Example: "\r\n  abc \r\n" becomes "  abc " and then "abc". Line breaks
            // inside the text stay.
            return target.Trim(Environment.NewLine.ToCharArray()).Trim();
        }

        /// <summary>
        /// Creates the unique folder.
        /// </summary>
        /// <param name="folderPath">The folder path.</param>
        /// <returns>&nbsp;the created folder path</returns>
        public static string CreateUniqueFolder(string folderPath)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    "CDtOutputBarCommon." + CIwLogger.GetMethodName(),
                    null,
                    null);

                string sOutFolder = null;
                string sRet = null;
                bool blnExist = false;
                Random rnd = new Random();
                while (!blnExist)
                {
                    // Next(999999999) yields 0 to 999999998 with no zero padding, so names as
                    // short as "7" and as long as "999999998" both occur.
                    sOutFolder = rnd.Next(999999999).ToString(CultureInfo.InvariantCulture);
                    sRet = CDtBrowserPathUtility.ConcatSeparator(folderPath, Path.DirectorySeparatorChar.ToString(CultureInfo.InvariantCulture)) + sOutFolder;
                    // blnExist is true when the candidate is free. The loop keeps drawing until it
                    // finds a name not yet on disk.
                    blnExist = !Directory.Exists(sRet);
                }

                CreateFolder(sRet);
                // The returned path has no trailing separator.
                return sRet;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtOutputBarCommon." + CIwLogger.GetMethodName(),
                    null,
                    null);
            }
        }

        /// <summary>
        /// Clear mail temporary files.
        /// </summary>
        public static void DeleteTemporaryFile()
        {
            // Files and subfolders are removed but the mail folder itself stays. Fetching its path
            // recreates the folder if it was missing, so the existence check below passes.
            deleteSubFileFolders(GetShortcutMailTempFolderPath());
        }

        /// <summary>
        /// Delete the mail temporary folders that hold the specified files.
        /// </summary>
        /// <param name="i_filePathList">target file list.</param>
        public static void DeleteSpecifiedTemporaryFolder(IList<string> i_filePathList)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    "CDtOutputBarCommon." + CIwLogger.GetMethodName(),
                    null,
                    null);

                if (i_filePathList == null)
                {
                    // A null list is not an error; nothing is deleted.
                    return;
                }

                IList<string> deleteTargetList = new List<string>();

                string mailTempFolderPath = GetShortcutMailTempFolderPath();
                // The prefix is compared with a trailing separator so that a sibling folder such
                // as "MailOld" does not match "Mail".
                mailTempFolderPath = CDtBrowserPathUtility.ConcatSeparator(mailTempFolderPath, Path.DirectorySeparatorChar.ToString(CultureInfo.InvariantCulture));

                foreach (string filePath in i_filePathList)
                {
                    // Only paths under the mail temporary folder are considered, and the
                    // comparison ignores case. Any other path in the list is ignored.
                    if (filePath.StartsWith(mailTempFolderPath, StringComparison.OrdinalIgnoreCase))
                    {
                        deleteTargetList.Add(filePath);
                    }
                }

                if (deleteTargetList.Count != 0)
                {
                    string[] targetFolderList = Directory.GetDirectories(mailTempFolderPath);

                    foreach (string deleteTargetFilePath in deleteTargetList)
                    {
                        foreach (string targetFolder in targetFolderList)
                        {
                            string targetFolderHeader = CDtBrowserPathUtility.ConcatSeparator(targetFolder, Path.DirectorySeparatorChar.ToString(CultureInfo.InvariantCulture));
                            // This deletes the whole first-level subfolder that holds the file, so
                            // every other file in that subfolder goes with it. A file lying
                            // directly in the mail temporary folder matches no subfolder and is
                            // left in place.
                            if (deleteTargetFilePath.StartsWith(targetFolderHeader, StringComparison.OrdinalIgnoreCase))
                            {
                                CDtBrowserUtility.DeleteTempFolder(targetFolder);
                                break;
                            }
                        }
                    }
                }
            }
            catch (System.ArgumentException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                // An ArgumentException is logged and swallowed, so the caller sees a normal
                // return. Other exceptions propagate.
                return;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                                        "CDtOutputBarCommon." + CIwLogger.GetMethodName(),
                                        null,
                                        null);
            }
        }

        /// <summary>
        /// Delete files and sub folders of the folder.
        /// </summary>
        /// <param name="folderPath">target folder path.</param>
        private static void deleteSubFileFolders(string folderPath)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    "CDtOutputBarCommon." + CIwLogger.GetMethodName(),
                    null,
                    null);

                // A missing folder is not an error.
                if (!Directory.Exists(folderPath))
                {
                    return;
                }

                try
                {
                    string[] files = Directory.GetFiles(folderPath);
                    if (files != null)
                    {
                        foreach (string file in files)
                        {
                            try
                            {
                                // A file that cannot be deleted is skipped so the rest are still
                                // tried. It stays in the temporary folder.
                                DeleteFile(file);
                            }
                            catch (CDtOutputBarException)
                            {
                                // It remains even if Temp is not deleted
                            }
                        }
                    }
                }
                catch (IOException e)
                {
                    // An enumeration failure is logged, and subfolder deletion below still runs.
                    CDtDefines.Logger.LogErrorException(e);
                }
                catch (UnauthorizedAccessException e)
                {
                    CDtDefines.Logger.LogErrorException(e);
                }

                try
                {
                    string[] directories = Directory.GetDirectories(folderPath);
                    if (directories != null)
                    {
                        foreach (string directory in directories)
                        {
                            CDtBrowserUtility.DeleteTempFolder(directory);
                        }
                    }
                }
                catch (IOException e)
                {
                    CDtDefines.Logger.LogErrorException(e);
                }
                catch (UnauthorizedAccessException e)
                {
                    CDtDefines.Logger.LogErrorException(e);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                                        "CDtOutputBarCommon." + CIwLogger.GetMethodName(),
                                        null,
                                        null);
            }
        }

        /// <summary>
        /// File deletion is executed.
        /// </summary>
        /// <param name="filePath">Delete file path.</param>
        public static void DeleteFile(String filePath)
        {
            try
            {
                // A missing file is not an error, and nothing is thrown.
                if (File.Exists(filePath))
                {
                    CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "DeleteFile:{0} at {1}", filePath,
                        "CDtOutputBarCommon." + CIwLogger.GetMethodName());
                    File.Delete(filePath);
                }
            }
            catch (SystemException e)
            {
                // Failures such as a locked or read-only file are wrapped in CDtOutputBarException
                // with return code 103.
                CDtDefines.Logger.LogErrorException(e);

                string moduleID = CDtOutputBarException.GetModuleId(typeof(CDtOutputBarCommon).Namespace);
                string returnCode = CDtOutputBarException.GetReturnCode("103");
                throw new CDtOutputBarException(e.Message, e, moduleID, returnCode);
            }
        }

        /// <summary>
        /// Create folder.
        /// </summary>
        /// <param name="folderPath">folder path.</param>
        public static void CreateFolder(String folderPath)
        {
            try
            {
                // An existing folder is left as is. CreateDirectory also creates any missing
                // parent folders.
                if (!Directory.Exists(folderPath))
                {
                    CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "CreateDirectory:{0} at {1}", folderPath,
                        "CDtOutputBarCommon." + CIwLogger.GetMethodName());
                    Directory.CreateDirectory(folderPath);
                }
            }
            catch (SystemException e)
            {
                // A null, empty or invalid path, or denied access, ends here and is wrapped with
                // return code 104.
                CDtDefines.Logger.LogErrorException(e);
                string moduleID = CDtOutputBarException.GetModuleId(typeof(CDtOutputBarCommon).Namespace);
                string returnCode = CDtOutputBarException.GetReturnCode("104");
                throw new CDtOutputBarException(e.Message, e, moduleID, returnCode);
            }
        }

        /// <summary>
        /// Create ToolTip content.
        /// </summary>
        /// <param name="i_displayContents">display conents.</param>
        /// <param name="i_toolTipImage">tool tip icon.</param>
        /// <param name="i_subImage">sub image</param>
        /// <returns>Tooltip content</returns>
        public static object CreateToolTipContent(object[] i_displayContents, System.Windows.Media.ImageSource i_toolTipImage, System.Windows.Media.ImageSource i_subImage)
        {
            if (i_displayContents == null)
            {
                i_displayContents = CDtBrowserUtility.ValidateArgument<object[]>(i_displayContents, "displayContents");
            }

            // This builds WPF elements, so it must run on the thread that will own the tooltip.
            StackPanel tooltipPanel = new StackPanel();
            tooltipPanel.Orientation = System.Windows.Controls.Orientation.Horizontal;
            tooltipPanel.Margin = new System.Windows.Thickness(3);

            System.Windows.Controls.Image toolTipImage = new System.Windows.Controls.Image();
            toolTipImage.Height = 48;
            toolTipImage.Width = 48;
            toolTipImage.Source = i_toolTipImage;

            // With a sub image, the 48-pixel icon and a 32-pixel badge share one 76x48 grid. The
            // margins shift the icon left and the badge right and down so the badge overlaps the
            // icon's lower right corner.
            if (i_subImage != null)
            {
                // Icon of reduced data according to reduced mail function 
                Grid gridPanel = new Grid();
                gridPanel.Width = 76;
                gridPanel.Height = 48;
                gridPanel.HorizontalAlignment = HorizontalAlignment.Center;

                // Normal icon
                toolTipImage.Margin = new System.Windows.Thickness(-30, 0, 0, 0);
                gridPanel.Children.Add(toolTipImage);

                // Small icon of right lower part
                System.Windows.Controls.Image smallIcon = new System.Windows.Controls.Image();
                smallIcon.Height = 32;
                smallIcon.Width = 32;
                smallIcon.Margin = new System.Windows.Thickness(46, 8, 0, 0);
                smallIcon.Source = i_subImage;
                gridPanel.Children.Add(smallIcon);

                tooltipPanel.Children.Add(gridPanel);
            }
            else
            {
                tooltipPanel.Children.Add(toolTipImage);
            }

            TextBlock tooltipText = new TextBlock();
            // Text wraps at 500 pixels instead of widening the tooltip.
            tooltipText.MaxWidth = 500;
            tooltipText.Margin = new System.Windows.Thickness(7, 0, 0, 0);
            tooltipText.TextWrapping = TextWrapping.Wrap;

            foreach (object content in i_displayContents)
            {
                // Null and empty strings are skipped. Content order is kept.
                string text = content as string;
                if (!string.IsNullOrEmpty(text))
                {
                    tooltipText.Inlines.Add(text);
                    continue;
                }

                LineBreak lineBreak = content as LineBreak;
                if (lineBreak != null)
                {
                    tooltipText.Inlines.Add(lineBreak);
                    continue;
                }

                // InlineCollection wraps a UIElement in an InlineUIContainer. Items of any other
                // type are dropped silently.
                UIElement uiElement = content as UIElement;
                if (uiElement != null)
                {
                    tooltipText.Inlines.Add(uiElement);
                    continue;
                }
            }

            tooltipPanel.Children.Add(tooltipText);
            return tooltipPanel;
        }

        /// <summary>
        /// Creates the property settings text.
        /// </summary>
        /// <param name="i_libraryName">Name of the library.</param>
        /// <param name="i_properties">The properties.</param>
        /// <param name="i_includeFuncDescription">if set to <c>true</c> [include function description].</param>
        /// <returns>preset property string for dialog.</returns>
        [CLSCompliant(false)]
        public static string CreatePropertySettingsText(string i_libraryName, IList<CDtItemProperty> i_properties, bool i_includeFuncDescription)
        {
            StringBuilder result = new StringBuilder();

            // Layout: optional description line, library line, property lines, a blank line, then
            // the complement text.
            if (i_includeFuncDescription)
            {
                result.AppendLine(CreateFuncDescriptionText());
            }

            result.AppendLine(CreateLibraryText(i_libraryName));

            // At most the first 10 properties are listed, so with 12 the last 2 are left out. A
            // null list throws ArgumentNullException from Take.
            foreach (CDtItemProperty i_property in i_properties.Take(10))
            {
                result.AppendLine(CreatePropertyText(i_property));
            }

            result.AppendLine();
            // The complement text is the last part and gets no trailing newline.
            result.Append(CreatePropertyComplementText());
            return result.ToString();
        }

        /// <summary>
        /// Creates the function description text.
        /// </summary>
        /// <returns>preset property string for dialog.</returns>
        [CLSCompliant(false)]
        public static string CreateFuncDescriptionText()
        {
            return CDtOutputBarLocalizeData.GetInstance().GetProperty("GL_OTB_0048_0001");
        }

        /// <summary>
        /// Creates the library text.
        /// </summary>
        /// <param name="i_libraryName">Name of the library.</param>
        /// <returns>preset property string for dialog.</returns>
        [CLSCompliant(false)]
        public static string CreateLibraryText(string i_libraryName)
        {
            StringBuilder result = new StringBuilder();
            result.Append(CDtOutputBarLocalizeData.GetInstance().GetProperty("GL_OTB_0048_0002"));
            result.Append(@" ");
            // A null name appends nothing, leaving the label followed by a space.
            result.Append(i_libraryName);
            return result.ToString();
        }

        /// <summary>
        /// Creates the property text.
        /// </summary>
        /// <param name="i_property">The i_property.</param>
        /// <returns>preset property string for dialog.</returns>
        [CLSCompliant(false)]
        public static string CreatePropertyText(CDtItemProperty i_property)
        {
            StringBuilder result = new StringBuilder();
            // A null property gives only the middle text between two spaces.
            result.Append(i_property?.DisplayName);
            result.Append(@" ");
            result.Append(CDtOutputBarLocalizeData.GetInstance().GetProperty("GL_OTB_0048_0003"));
            result.Append(@" ");
            result.Append(convertDisplayValue(i_property));
            return result.ToString();
        }

        /// <summary>
        /// Creates the property complement text.
        /// </summary>
        /// <returns>preset property string for dialog.</returns>
        [CLSCompliant(false)]
        public static string CreatePropertyComplementText()
        {
            return CDtOutputBarLocalizeData.GetInstance().GetProperty("GL_OTB_0048_0004");
        }

        /// <summary>
        /// Creates the concat properties text.
        /// </summary>
        /// <param name="i_properties">The properties.</param>
        /// <returns>preset property string for dialog.</returns>
        [CLSCompliant(false)]
        public static string CreateConcatPropertiesText(IList<CDtItemProperty> i_properties)
        {
            StringBuilder result = new StringBuilder();
            if (i_properties != null)
            {
                foreach (CDtItemProperty i_property in i_properties)
                {
                    // A null element contributes an empty string but still gets its separator. A
                    // null list returns an empty string.
                    result.Append(convertDisplayValue(i_property));
                    if (i_properties.IndexOf(i_property) < (i_properties.Count - 1))
                    {
                        result.Append(@", ");
                    }
                }
            }

            return result.ToString();
        }

        /// <summary>
        /// An item property to be displayed in the format string for UI level is generated.
        /// </summary>
        /// <param name="i_itemProperty">Item property.</param>
        /// <returns>UI display string.</returns>
        private static string convertDisplayValue(CDtItemProperty i_itemProperty)
        {
            if (i_itemProperty == null)
            {
                return string.Empty;
            }

            // Only single-line strings have line breaks removed. Other text types, and non-string
            // values, fall through to the generic conversion at the end.
            if (i_itemProperty.Format == typeof(string) && i_itemProperty.TextType == DtTextType.String)
            {
                string strValue = i_itemProperty.Value as string;
                if (strValue != null)
                {
                    // Breaks are removed, not replaced by spaces: "a\r\nb" becomes "ab".
                    return strValue.Replace("\r", string.Empty).Replace("\n", string.Empty);
                }
            }
            else if (i_itemProperty.Format == typeof(DateTime))
            {
                // The value must be a boxed DateTime, because null or another type throws on
                // unboxing. ToLocalTime treats an Unspecified kind as UTC.
                DateTime dtValue = (DateTime)i_itemProperty.Value;
                if (i_itemProperty.DateOnly == true)
                {
                    // "d" is the short date pattern of the current thread culture.
                    return CDtBrowserConvertUtility.ParseToString(dtValue.ToLocalTime(), @"d", Thread.CurrentThread.CurrentCulture);
                }
                else
                {
                    return CDtBrowserConvertUtility.ParseToString(CDtBrowserConvertUtility.RoundDateTimeMillisecond(dtValue).ToLocalTime(), string.Empty, Thread.CurrentThread.CurrentCulture);
                }
            }
            else if (i_itemProperty.Format == typeof(bool))
            {
                // A null value unboxes to an empty bool? and displays as an empty string.
                bool? value = (bool?)i_itemProperty.Value;

                if (value.HasValue == false)
                {
                    return string.Empty;
                }

                if (value.Value.Equals(true))
                {
                    return CDtOutputBarLocalizeData.GetInstance().GetProperty("GL_OTB_0048_0005");
                }

                return CDtOutputBarLocalizeData.GetInstance().GetProperty("GL_OTB_0048_0006");
            }

            return CDtBrowserConvertUtility.ConvertItemPropertyValueToString(i_itemProperty.Value);
        }

        /// <summary>
        /// This method sorts the file list according to the Browser.
        /// </summary>
        /// <param name="filePathList">List of the file path which the SelectedItems acquired before the sort was done.</param>
        /// <param name="selectedItems">SelectedItems object of the Browser.</param>
        /// <param name="sortedItems">SortedItems object of the Browser.</param>
        /// <returns>Returns the file list after sorting.</returns>
        public static IList<string> SortFileFromViewItem(IList<string> filePathList, IList<IDtViewItemInfo> selectedItems, IList<IDtViewItemInfo> sortedItems)
        {
            // Any null list, or a count mismatch between paths and selection, returns filePathList
            // itself, unsorted.
            if ((selectedItems != null) && (sortedItems != null) && (filePathList != null) && (filePathList.Count == selectedItems.Count))
            {
                IList<string> sortedFilePathList = new Collection<string>();
                foreach (IDtViewItemInfo tempSorted in sortedItems)
                {
                    for (int count = 0; count < selectedItems.Count; count++)
                    {
                        // filePathList and selectedItems are parallel: the path at index i belongs
                        // to the item at index i. The first equal selected item wins, and sorted
                        // items that were not selected add nothing, so the result can be shorter
                        // than the input. Example: selected X, Y, Z with paths pX, pY, pZ and
                        // sorted Z, X, Y give pZ, pX, pY.
                        if (tempSorted.Equals(selectedItems[count]))
                        {
                            sortedFilePathList.Add(filePathList[count]);
                            break;
                        }
                    }
                }

                return sortedFilePathList;
            }
            else
            {
                return filePathList;
            }
        }

        /// <summary>
        /// Show the message box of the method file Move/Copy for IDtOutputAction.
        /// </summary>
        /// <param name="i_ownerWindow">Message box owner window.</param>
        /// <param name="i_folderPath">action path.</param>
        /// <returns>Window display result.</returns>
        public static DtActionType ShowActionTypeSelectMessageBox(Window i_ownerWindow, string i_folderPath)
        {
            DtActionType actionType = DtActionType.None;

            // The folder path is the only argument inserted into the message text.
            var messageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_OTB_0154", new object[] { i_folderPath });

            var messageResult = CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, messageData);

            // Left maps to Move and Right to Copy. Any other result, such as closing the box,
            // gives None.
            if (messageResult.MessageResult.Equals(DtMessageResult.Custom1))
            {
                actionType = DtActionType.Move;
            }
            else if (messageResult.MessageResult.Equals(DtMessageResult.Custom2))
            {
                actionType = DtActionType.Copy;
            }
            return actionType;
        }

        /// <summary>
        /// Show the message box of the method file Move/Copy for IDtOutputAction.
        /// </summary>
        /// <param name="i_ownerWindow">Message box owner window.</param>
        /// <param name="i_folderPath">action path.</param>
        /// <returns>Window display result.</returns>
        public static DtActionType ShowEditProperyActionTypeSelectMessageBox(Window i_ownerWindow, string i_folderPath)
        {
            DtActionType actionType = DtActionType.None;

            var messageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_OTB_0193", new object[] { i_folderPath });

            var messageResult = CDtBrowserMessageBoxHelper.ShowMessageBox(i_ownerWindow, messageData);

            // Same mapping as ShowActionTypeSelectMessageBox; only the message ID differs.
            if (messageResult.MessageResult.Equals(DtMessageResult.Custom1))
            {
                actionType = DtActionType.Move;
            }
            else if (messageResult.MessageResult.Equals(DtMessageResult.Custom2))
            {
                actionType = DtActionType.Copy;
            }
            return actionType;
        }

        /// <summary>
        /// Wait until the queue is cleared.
        /// </summary>
        [SecurityCritical]
        public static void DoEvents()
        {
            try
            {
                // The sleep makes each call take at least 10 ms before pending work is processed,
                // which adds up when called in a loop.
                System.Threading.Thread.Sleep(10);
                CDtBrowserUtility.DoEvents();
            }
            catch (System.SystemException e)
            {
                // A SystemException, including an interrupted sleep, is wrapped with return code
                // 109.
                CDtDefines.Logger.LogErrorException(e);
                string moduleID = CDtOutputBarException.GetModuleId(typeof(CDtOutputBarCommon).Namespace);
                string returnCode = CDtOutputBarException.GetReturnCode("109");
                throw new CDtOutputBarException(e.Message, e, moduleID, returnCode);
            }
        }
        #endregion
    }
}
