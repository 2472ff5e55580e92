/*
 * A lazily created singleton that builds and saves icon info for the UniFlow-folder output. The
 * UniFlow enable flag and folder path are read once, when the instance is constructed.
 * CreateIconInfo uses them: when UniFlow is disabled it removes the hot-folder entry and returns
 * null. When enabled, it checks the path length, creates the folder and registers it as a
 * working-folder hot folder, showing hot-folder problems in a message box while still returning
 * the icon. CreateIcon reads the FolderPath and ActionType child nodes from the user XML on top of
 * the template values, and AddIcon and EditIcon write the same two nodes back. showMessageBox
 * moves message boxes onto the owner window's dispatcher.
 */
using System;
using System.IO;
using System.Security;
using System.Xml;
using System.Xml.XPath;
using System.Reflection;
using System.Threading;
using System.Windows;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Library.UI;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.Output.UniFlowFolder
{
    public class CDtUniFlowFolderManager : CDtOutputBaseManager
    {
        private static CIwLogger s_logger = CIwLogManager.GetLogger("MOU");

        // Instance of the manager
        private static CDtUniFlowFolderManager s_uniflowFolderManager = null;

        // Is Enable UniFlow flag
        private static bool s_isEnableUniFlow = false;

        // UniFlow Folder Path
        private static string s_uniFlowFolderPath = null;

        // Output flag
        private const string OUTPUT_XMLNODE_FOLDER = "FolderPath";
        /// <summary>
        /// These node names are shared by CreateIcon for reading and by AddIcon and EditIcon for
        /// writing, so a saved icon reads back with the same values.
        /// </summary>
        private const string OUTPUT_XMLNODE_ACTION = "ActionType";

        /// <summary>
        /// This is constructor of Uniflow Folder manger.
        /// </summary>
        private CDtUniFlowFolderManager()
        {
            // Both values are read only once, when the single instance is built, and are never
            // read again afterwards.
            s_isEnableUniFlow = CDtBrowserUtility.IsEnableUniFlow();
            s_uniFlowFolderPath = CDtWorkingFolderConstants.GetUniFlowFolder();
        }

        /// <summary>
        /// This method returns the instance of this class.
        /// </summary>
        /// <returns>The instanse of this class.</returns>
        public static CDtUniFlowFolderManager GetInstance()
        {
            // The instance is created on the first call and returned on every later call.
            if (s_uniflowFolderManager == null)
            {
                s_uniflowFolderManager = new CDtUniFlowFolderManager();
            }

            return s_uniflowFolderManager;
        }

        /// <summary>
        /// This function is used to create CreateIconInfo.
        /// </summary>
        /// <param name="i_basicXml">xml about UniFlow Folder definition</param>
        /// <param name="i_ownerWindow">Owner Window of browser</param>       
        /// <returns>CDtUniFlowFolderIconInfo</returns>
        public CDtUniFlowFolderIconInfo CreateIconInfo(IXPathNavigable i_basicXml, Window i_ownerWindow)
        {
            try
            {
                s_logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "."
                    + MethodInfo.GetCurrentMethod().Name);

                CDtUniFlowFolderIconInfo iconInfo = new CDtUniFlowFolderIconInfo();
                // Template values are applied first, so the FolderPath set below replaces any
                // folder path they contain.
                SetBasicIconInfoFromXml(iconInfo, i_basicXml);

                // Is UniFlow Folder Manage Setting?
                string iconFolderPath = s_uniFlowFolderPath;

                // When UniFlow is disabled, no icon is produced. The hot-folder entry is removed
                // only when a working folder path is configured.
                if (s_isEnableUniFlow == false)
                {
                    string WorkingFolderPath = CDtWorkingFolderConstants.GetWorkingFolderPath();
                    if (!string.IsNullOrEmpty(WorkingFolderPath))
                    {
                        // The removal is keyed on the pair of the UniFlow folder path and the
                        // working folder path.
                        CDtHotFolderPathSet removeHotFolderMsg = new CDtHotFolderPathSet(iconFolderPath, WorkingFolderPath);
                        CDtHotFolderConstants.RemoveHF(i_ownerWindow, CDtHotFolderConstants.ELEMENT_UNIFLOW_HF, removeHotFolderMsg, CDtHotFolderConstants.WORKINGFOLDER_HF_LIST_XML_FILE);
                    }
                    return null;
                }

                // The length is checked before any folder is created. For example, a path one
                // character over UNIFLOW_FOLDER_MAX_LENGTH fails with code 001.
                if (iconFolderPath.Length > CDtUniFlowFolderPlugIn.UNIFLOW_FOLDER_MAX_LENGTH)
                {
                    string commonErrorCode = CDtOutputBarException.GetErrorCode("001");
                    throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0096", commonErrorCode, CDtUniFlowFolderPlugIn.UNIFLOW_FOLDER_MAX_LENGTH.ToString(Thread.CurrentThread.CurrentCulture)), commonErrorCode);
                }

                iconInfo.FolderPath = iconFolderPath;

                // Folder creation errors map to distinct codes: access denied gives 002, a path
                // too long gives 003, and any other SystemException gives 004. The specific
                // catches come first because both of those types derive from SystemException.
                if (!Directory.Exists(iconInfo.FolderPath))
                {
                    try
                    {
                        s_logger.LogComment(15, "CreateDirectory:{0} at {1}", iconInfo.FolderPath, MethodInfo.GetCurrentMethod().DeclaringType.Name
                        + "." + MethodInfo.GetCurrentMethod().Name);

                        Directory.CreateDirectory(iconInfo.FolderPath);
                    }
                    catch (UnauthorizedAccessException exception)
                    {
                        // UniFlow folder [{0}] is inaccesible.
                        s_logger.LogErrorException(exception);
                        string commonErrorCode = CDtOutputBarException.GetErrorCode("002");
                        throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0095", commonErrorCode), commonErrorCode);
                    }
                    catch (PathTooLongException exception)
                    {
                        s_logger.LogErrorException(exception);
                        string commonErrorCode = CDtOutputBarException.GetErrorCode("003");
                        throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0096", commonErrorCode, CDtUniFlowFolderPlugIn.UNIFLOW_FOLDER_MAX_LENGTH.ToString(Thread.CurrentThread.CurrentCulture)), commonErrorCode);
                    }
                    catch (SystemException exception)
                    {
                        s_logger.LogErrorException(exception);
                        string commonErrorCode = CDtOutputBarException.GetErrorCode("004");
                        throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0097", commonErrorCode), commonErrorCode);
                    }
                }

                //append workingfolder to hotfolder list
                string desktopHFPath = CDtWorkingFolderConstants.GetUniFlowFolder();
                // The UniFlow folder path is fetched fresh here instead of using the value cached
                // in the constructor. An empty result skips hot-folder registration, and the icon
                // is still returned.
                if (!string.IsNullOrEmpty(desktopHFPath))
                {
                    try
                    {
                        if (!Directory.Exists(desktopHFPath))
                        {
                            s_logger.LogComment(15, "CreateDirectory:{0} at {1}", desktopHFPath, MethodInfo.GetCurrentMethod().DeclaringType.Name
                                + "." + MethodInfo.GetCurrentMethod().Name);
                            Directory.CreateDirectory(desktopHFPath);
                        }
                        // The result is checked in two steps. When the folder can be changed, it
                        // is preset. A Cancel at either step shows the message and returns the
                        // icon without writing the hot-folder list. Any result that is neither
                        // Success nor Cancel falls through to the write below.
                        CDtResultData changeHotFolderResult = CDtHotFolderConstants.CanChangeHotFolderIcon(i_ownerWindow, desktopHFPath, DtChangeType.Create);
                        if (DtResultType.Success.Equals(changeHotFolderResult.Result))
                        {
                            string UniFlowPath = CDtHotFolderConstants.GetWorkingFolderHF(CDtHotFolderConstants.ELEMENT_UNIFLOW_HF);
                            changeHotFolderResult = CDtHotFolderConstants.PresetHotFolder(desktopHFPath, UniFlowPath, DtHotFolderType.WorkingFolder);
                            // A Cancel from the preset shows its message and returns before the
                            // hot-folder list is written.
                            if (DtResultType.Cancel.Equals(changeHotFolderResult.Result))
                            {// The same show as hotfolder
                                showMessageBox(i_ownerWindow, changeHotFolderResult.ErrorMessageData);
                                return iconInfo;
                            }
                        }
                        else
                        {
                            if (DtResultType.Cancel.Equals(changeHotFolderResult.Result))
                            {
                                // Operation was cancelled.
                                showMessageBox(i_ownerWindow, changeHotFolderResult.ErrorMessageData);
                                return iconInfo;
                            }
                        }
                    }
                    catch (UnauthorizedAccessException exception) 
                    {
                        // Each hot-folder error shows MG_OTB_0112 with its own code, from 005 to
                        // 008, and still returns the icon, so the button exists even though the
                        // hot folder is not registered.
                        s_logger.LogErrorException(exception);
                        string commonErrorCode = CDtOutputBarException.GetErrorCode("005");
                        CDtMessageData messageData = CDtOutputBarException.GetErrorMessage("MG_OTB_0112", commonErrorCode);    
                        showMessageBox(i_ownerWindow, messageData);
                        return iconInfo;
                    }
                    catch (PathTooLongException exception)
                    {
                        // PathTooLongException derives from IOException, so it must be caught
                        // before the IOException clause below.
                        s_logger.LogErrorException(exception);
                        string commonErrorCode = CDtOutputBarException.GetErrorCode("006");
                        CDtMessageData messageData = CDtOutputBarException.GetErrorMessage("MG_OTB_0112", commonErrorCode);                        
                        showMessageBox(i_ownerWindow, messageData);
                        return iconInfo;
                    }
                    catch (IOException exception)
                    {
                        s_logger.LogErrorException(exception);
                        string commonErrorCode = CDtOutputBarException.GetErrorCode("007");
                        CDtMessageData messageData = CDtOutputBarException.GetErrorMessage("MG_OTB_0112", commonErrorCode);                        
                        showMessageBox(i_ownerWindow, messageData);
                        return iconInfo;
                    }
                    catch (TargetException exception)
                    {
                        s_logger.LogErrorException(exception);
                        string commonErrorCode = CDtOutputBarException.GetErrorCode("008");
                        CDtMessageData messageData = CDtOutputBarException.GetErrorMessage("MG_OTB_0112", commonErrorCode);                        
                        showMessageBox(i_ownerWindow, messageData);
                        return iconInfo;
                    }  

                    // Reached only when the try completed, since a cancel or a shown error returns
                    // above, so the hot folder is written only then.
                    // Status and post-setup happen only if the write succeeds.
                    bool setHotFolderResult = CDtHotFolderConstants.WriteWorkingFolderHF(desktopHFPath, CDtHotFolderConstants.ELEMENT_UNIFLOW_HF);
                    if (setHotFolderResult)
                    {
                        CDtHotFolderConstants.SetStatusWorkingFolderHF(DtWorkingFolderKind.UniFlowWatchFolder, CDtHotFolderConstants.VALID_WATCH_STATUS);
                        CDtHotFolderConstants.PostsetHotFolder(desktopHFPath);
                    }
                }
                
                return iconInfo;
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "."
                    + MethodInfo.GetCurrentMethod().Name);
            }
        }

        // Impliment Abstract method:
        /// <summary>
        /// This function is used to create Icon.
        /// </summary>
        /// <param name="userNavi">&quot;/Ribbon/CustomOutputButtons/Outputs/Output&quot; </param>
        /// <param name="basicNavi">Template</param>
        /// <returns>CDtOutputIconInfo</returns>
        public override CDtOutputIconInfo CreateIcon(IXPathNavigable userNavi, IXPathNavigable basicNavi)
        {
            try
            {
                s_logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "."
                    + MethodInfo.GetCurrentMethod().Name);

                // A user node that is not an XmlElement produces no icon.
                XmlElement userElement = userNavi as XmlElement;

                if (userElement == null)
                {
                    return null;
                }

                CDtUniFlowFolderIconInfo iconInfo = new CDtUniFlowFolderIconInfo();
                SetBasicIconInfoFromXml(iconInfo, basicNavi);
                // The user node is applied after the template, so its values override the
                // template's.
                SetBasicIconInfoFromXml(iconInfo, userNavi);

                // Only direct child elements are read, and only when their first child is a text
                // node. Otherwise the constructor defaults stay: an empty path and the Move
                // action.
                if (userElement.HasChildNodes)
                {
                    foreach (XmlNode node in userElement.ChildNodes)
                    {
                        if (node.Name.Equals(OUTPUT_XMLNODE_FOLDER))
                        {
                            if ((node.FirstChild is XmlText))
                            {
                                XmlText folderPath = (node.FirstChild as XmlText);
                                iconInfo.FolderPath = folderPath.Data;
                            }
                        }
                        else if (node.Name.Equals(OUTPUT_XMLNODE_ACTION))
                        {
                            if ((node.FirstChild is XmlText))
                            {
                                XmlText actionType = (node.FirstChild as XmlText);
                                // The action name is parsed ignoring case, so "move" gives Move. A
                                // name that is not in the enum throws ArgumentException from
                                // Enum.Parse.
                                iconInfo.ActionType = (DtUniFlowActionType)Enum.Parse(typeof(DtUniFlowActionType), actionType.Data, true);
                            }
                        }
                    }
                }

                return iconInfo;
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "."
                    + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// This function is used to add Icon.
        /// </summary>
        /// <param name="addIconInfo">iconInfo</param>
        /// <param name="userNavi">&quot;/Ribbon/CustomOutputButtons/Outputs/Output&quot;</param>
        /// <param name="basicNavi">Template</param>
        public override void AddIcon(CDtOutputIconInfo addIconInfo, IXPathNavigable userNavi, IXPathNavigable basicNavi)
        {
            try
            {
                s_logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "."
                    + MethodInfo.GetCurrentMethod().Name);

                XmlElement userElement = userNavi as XmlElement;
                CDtUniFlowFolderIconInfo iconInfo = addIconInfo as CDtUniFlowFolderIconInfo;

                // A non-element node or an icon of another type is ignored silently, and nothing
                // is written.
                if ((userElement == null) || (iconInfo == null))
                {
                    return;
                }

                SetXmlFromBasicIconInfo(addIconInfo, userElement);
                SetNode(OUTPUT_XMLNODE_FOLDER, iconInfo.FolderPath, userElement);
                // ActionType is written as its enum name, which is the form CreateIcon parses
                // back.
                SetNode(OUTPUT_XMLNODE_ACTION, iconInfo.ActionType.ToString(), userElement);
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "."
                    + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// This function is used to edit Icon.
        /// </summary>
        /// <param name="editIconInfo">iconInfo</param>
        /// <param name="userNavi">&quot;/Ribbon/CustomOutputButtons/Outputs/CDtOutputButtonDef&quot;</param>
        public override void EditIcon(CDtOutputIconInfo editIconInfo, IXPathNavigable userNavi)
        {
            try
            {
                s_logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "."
                    + MethodInfo.GetCurrentMethod().Name);

                XmlElement editElement = userNavi as XmlElement;
                CDtUniFlowFolderIconInfo iconInfo = editIconInfo as CDtUniFlowFolderIconInfo;

                // Same silent no-op rule as AddIcon.
                if ((editElement == null) || (iconInfo == null))
                {
                    return;
                }

                SetXmlFromBasicIconInfo(editIconInfo, editElement);
                SetNode(OUTPUT_XMLNODE_FOLDER, iconInfo.FolderPath, editElement);
                // Writes the same two nodes as AddIcon, so an edited icon reads back the same way
                // through CreateIcon.
                SetNode(OUTPUT_XMLNODE_ACTION, iconInfo.ActionType.ToString(), editElement);
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "."
                    + MethodInfo.GetCurrentMethod().Name);
            }
        }
        
        /// <summary>
        /// This function is used to show MessageBox with different Thread
        /// </summary>
        /// <param name="i_ownerWindow">Owner Window of browser</param>
        /// <param name="i_messageData"><see cref="CDtMessageData"/>Info</param>
        private static void showMessageBox(Window i_ownerWindow, CDtMessageData i_messageData)
        {
            // With no owner window, the message box is shown on the calling thread.
            if (i_ownerWindow == null)
            {
                CDtBrowserMessageBoxHelper.ShowMessageBox(i_messageData);
            }
            else
            {
                ShowMessageBoxDelegate showMessageBoxDelegate = CDtBrowserMessageBoxHelper.ShowMessageBox;
                // Dispatcher.Invoke runs the call synchronously on the window's UI thread, and the
                // caller waits until the box is closed.
                i_ownerWindow.Dispatcher.Invoke(showMessageBoxDelegate, i_ownerWindow, i_messageData);
            }
        }
    }
}
