/*
 * Builds, reads and writes the settings of cooperative folder buttons through a single shared
 * manager instance. CreateIconInfo makes button info for a newly chosen folder path: it trims the
 * display name, rejects over-long, unshared and own receive folders, and asks the user before
 * accepting a folder that is not an other-receive folder. CreateIcon rebuilds a button from user
 * XML applied over basic XML, reading FolderPath and ActionType child nodes. AddIcon and EditIcon
 * write those same two nodes back next to the basic fields, which lets the settings round-trip.
 * GetLinkTargetPath resolves a shortcut file to its target, trying the installer shortcut form
 * first.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.XPath;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.Resource;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Library.UI;

//==============================================================================
// # FILE OVERVIEW
//  Operationsceneprocess
//
//==============================================================================
namespace Selnevel.elroVo.Browser.Output.CooperativeFolder
{
    /// <summary>
    /// CDtCooperativeFolderManager
    /// </summary>
    public class CDtCooperativeFolderManager : CDtOutputIconEditManager
    {
        /// <summary>
        /// Log object. Declare instance
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("MOO");

        /// <summary>
        /// basicxml"FolderPath"Node
        /// </summary>
        private const string OUTPUT_XMLNODE_FOLDER = "FolderPath";

        /// <summary>
        /// basicxml"actiontype"Node
        /// </summary>
        private const string OUTPUT_XMLNODE_ACTION = "ActionType";

        /// <summary>
        /// Self-instance
        /// </summary>
        private static CDtCooperativeFolderManager s_cooperativeFolderManager = null;

        /// <summary>
        /// Initializes the CDtCooperativeFolderManager instance.
        /// </summary>
        private CDtCooperativeFolderManager()
        {
        }

        /// <summary>
        /// Self-instanceoperation
        /// </summary>
        /// <returns>Self-instance</returns>
        public static CDtCooperativeFolderManager GetInstance()
        {
            // The instance is created on the first call, and the same one is returned afterwards.
            if (s_cooperativeFolderManager == null)
            {
                s_cooperativeFolderManager = new CDtCooperativeFolderManager();
            }

            return s_cooperativeFolderManager;
        }

        /// <summary>
        /// Cooperativefoldericoninformationget。
        /// </summary>
        /// <param name="i_folderPath">Cooperativefolderpath</param>
        /// <param name="i_basicXml">Masterxml data。</param>
        /// <returns>Cooperativefolderranks</returns>
        public CDtCooperativeFolderIconInfo CreateIconInfo(string i_folderPath, IXPathNavigable i_basicXml)
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Folder={0}", new object[] { i_folderPath });
                CDtCooperativeFolderIconInfo cooperativeFolderIconInfo = new CDtCooperativeFolderIconInfo();
                // Basic XML values are applied first, and the folder-specific fields are set on
                // top of them.
                this.SetBasicIconInfoFromXml(cooperativeFolderIconInfo, i_basicXml);
                // A null path skips every check and returns info holding only the basic XML
                // values, an empty FolderPath and Move.
                if (i_folderPath != null)
                {
                    // The display name is the last path segment, cut to MaxIconDisplayLength
                    // characters. With a limit of 10, "Quarterly Reports" becomes "Quarterly ". A
                    // path ending in a separator gives an empty name.
                    string folderInfo = Path.GetFileName(i_folderPath);
                    int folderNameLenght = CDtOutputBarData.GetInstance().GetNumericData(DtOutputBarNumericData.MaxIconDisplayLength);
                    if (folderInfo.Length > folderNameLenght)
                    {
                        cooperativeFolderIconInfo.DisplayName = folderInfo.Substring(0, folderNameLenght);
                    }
                    else
                    {
                        cooperativeFolderIconInfo.DisplayName = folderInfo;
                    }

                    // The length limit is checked only after the display name has been set. An
                    // over-long path throws code 001 with the limit in the message.
                    if (i_folderPath.Length > CDtCooperativeFolderPlugIn.COOPERATIVE_FOLDER_MAX_LENGTH)
                    {
                        string errorCode = CDtOutputBarException.GetErrorCode("001");
                        throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0096", errorCode, CDtCooperativeFolderPlugIn.COOPERATIVE_FOLDER_MAX_LENGTH.ToString(CultureInfo.CurrentCulture)), errorCode);
                    }

                    // A path that IsShareFolder rejects throws code 002.
                    if (!CDtAccessRightsDialogConstants.IsShareFolder(i_folderPath, false))
                    {
                        string errorCode = CDtOutputBarException.GetErrorCode("002");
                        throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0110", errorCode), errorCode);
                    }

                    // The user's own receive folder is refused outright with code 003. A folder
                    // that is not an other-receive folder only needs confirmation.
                    if (CDtHotFolderConstants.IsMyReceiveFolder(i_folderPath))
                    {
                        string errorCode = CDtOutputBarException.GetErrorCode("003");
                        throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0108", errorCode), errorCode);
                    }

                    // Only an explicit No returns null. Any other answer continues, and the path
                    // is stored.
                    if (!CDtHotFolderConstants.IsOtherReceiveFolder(i_folderPath))
                    {
                        string errorCode = CDtOutputBarException.GetErrorCode("004");
                        DtMessageResult response = CDtBrowserMessageBoxHelper.ShowMessageBox(new CDtBrowserDialogOwnerWindowInfo(), CDtOutputBarException.GetErrorMessage("MG_OTB_0111", errorCode)).MessageResult;

                        // No
                        if (response.Equals(DtMessageResult.No))
                        {
                            return null;
                        }
                    }

                    // FolderPath is set only after every check has passed.
                    cooperativeFolderIconInfo.FolderPath = i_folderPath;
                }

                return cooperativeFolderIconInfo;
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// shortcutThe external folder is retrieved from the file and acquired.
        /// </summary>
        /// <param name="linkFilePath">shortcutfile path</param>
        /// <returns>Outward folder location</returns>
        /// <exception cref="CDtOutputBarException">If you do not have file access.
        /// Or if the file cannot be read。</exception>
        [System.Security.SecurityCritical]
        public static string GetLinkTargetPath(string linkFilePath)
        {
            CDtShellLink shortcut = null;

            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Lnk={0}", new object[] { linkFilePath });

                // retrieve the external path using the Windows Installer API
                string msiTarget = CDtShellLink.ParseMsiShortcut(linkFilePath);
                // A null or empty result from ParseMsiShortcut means the link is not an installer
                // shortcut, so the shell link's TargetPath is read instead.
                if (string.IsNullOrEmpty(msiTarget))
                {
                    shortcut = new CDtShellLink(linkFilePath);
                    return shortcut.TargetPath;
                }
                else
                {
                    return msiTarget;
                }
            }
            catch (System.SystemException ex)
            {
                // Any SystemException is logged and rethrown as a CDtOutputBarException with
                // return code 101. This includes exceptions from ParseMsiShortcut. The shell link
                // is disposed in finally either way.
                s_logger.LogErrorException(ex);
                string moduleId = CDtOutputBarException.GetModuleId(MethodBase.GetCurrentMethod().DeclaringType.Namespace);
                string returnCode = CDtOutputBarException.GetReturnCode("101");
                throw new CDtOutputBarException(ex.Message, ex, moduleId, returnCode);
            }
            finally
            {
                if (shortcut != null)
                {
                    shortcut.Dispose();
                }

                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// Retrieve the operation icon information from the IXpathNavigable class
        /// </summary>
        /// <param name="userNavi">Operateiconinformation is displayed in XML format.</param>
        /// <param name="basicNavi">Baseinformation is stored in XML format. </param>
        /// <returns>Operation icon information</returns>
        public override CDtOutputIconInfo CreateIcon(IXPathNavigable userNavi, IXPathNavigable basicNavi)
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                XmlElement element = userNavi as XmlElement;

                // Navigators that are not XmlElement give no icon.
                if (element == null)
                {
                    return null;
                }

                CDtCooperativeFolderIconInfo cooperativeFolderIconinfo = new CDtCooperativeFolderIconInfo();

                // User XML is applied after basic XML, so wherever both set a field the user value
                // is applied last.
                this.SetBasicIconInfoFromXml(cooperativeFolderIconinfo, basicNavi);
                this.SetBasicIconInfoFromXml(cooperativeFolderIconinfo, userNavi);

                if (element.HasChildNodes)
                {
                    // Only direct children named exactly FolderPath or ActionType are read, and
                    // only when their first child is a text node. A missing node keeps the
                    // constructor default: an empty path or Move.
                    foreach (XmlNode childNode in element.ChildNodes)
                    {
                        if (childNode.Name.Equals(OUTPUT_XMLNODE_FOLDER))
                        {
                            if (childNode.FirstChild is XmlText)
                            {
                                XmlText xmlText = childNode.FirstChild as XmlText;
                                cooperativeFolderIconinfo.FolderPath = xmlText.Data;
                            }
                        }
                        else if (childNode.Name.Equals(OUTPUT_XMLNODE_ACTION))
                        {
                            if (childNode.FirstChild is XmlText)
                            {
                                XmlText xmlText = childNode.FirstChild as XmlText;
                                // The parse ignores case, so "copy" gives Copy. A name that is not
                                // defined throws ArgumentException, which this method does not
                                // catch.
                                cooperativeFolderIconinfo.ActionType = (DtCooperativeActionType)Enum.Parse(typeof(DtCooperativeActionType), xmlText.Data, true);
                            }
                        }
                    }
                }

                return cooperativeFolderIconinfo;
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// Write the icon information into the XML.
        /// </summary>
        /// <param name="addIconInfo">Shortcutsinformation</param>
        /// <param name="userNavi">Shortcutsinformation is displayed in XML format.</param>
        /// <param name="basicNavi">Baseinformation in XML notation.</param>
        public override void AddIcon(CDtOutputIconInfo addIconInfo, IXPathNavigable userNavi, IXPathNavigable basicNavi)
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
                XmlElement element = userNavi as XmlElement;
                CDtCooperativeFolderIconInfo cooperativeFolderIconInfo = addIconInfo as CDtCooperativeFolderIconInfo;
                // If the node is not an XmlElement or the info is not cooperative-folder info, the
                // method writes nothing.
                if (element == null || cooperativeFolderIconInfo == null)
                {
                    return;
                }

                // Basic fields are written first, then the two child nodes. ActionType is stored
                // as its enum name, which CreateIcon parses back.
                this.SetXmlFromBasicIconInfo(addIconInfo, element);
                CDtOutputBaseManager.SetNode(OUTPUT_XMLNODE_FOLDER, cooperativeFolderIconInfo.FolderPath, element);
                CDtOutputBaseManager.SetNode(OUTPUT_XMLNODE_ACTION, cooperativeFolderIconInfo.ActionType.ToString(), element);
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// Write the edited icon information into the XML.
        /// </summary>
        /// <param name="editIconInfo">Shortcutsinformation</param>
        /// <param name="userNavi">Shortcutsinformation is displayed in XML format.</param>
        public override void EditIcon(CDtOutputIconInfo editIconInfo, IXPathNavigable userNavi)
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
                XmlElement element = userNavi as XmlElement;
                CDtCooperativeFolderIconInfo cooperativeFolderIconInfo = editIconInfo as CDtCooperativeFolderIconInfo;

                // As in AddIcon, the wrong node type or info type leaves the XML untouched. No
                // basic XML is involved in an edit.
                if (element == null || cooperativeFolderIconInfo == null)
                {
                    return;
                }

                // The same basic fields and the same two nodes as in AddIcon are written again
                // with the edited values.
                this.SetXmlFromBasicIconInfo(editIconInfo, element);
                CDtOutputBaseManager.SetNode(OUTPUT_XMLNODE_FOLDER, cooperativeFolderIconInfo.FolderPath, element);
                CDtOutputBaseManager.SetNode(OUTPUT_XMLNODE_ACTION, cooperativeFolderIconInfo.ActionType.ToString(), element);
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }
    }
}
