/*
 * Converts application icons between icon info objects and their XML elements, and resolves
 * shortcut files to their targets. One shared manager, created on the first GetInstance call,
 * builds icon info from a dropped executable path or from basic and user XML. It writes the path
 * and execute type back as child elements when an icon is added or edited. Writing and reading use
 * the same element names, so a saved icon reloads with the same settings.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security;
using System.Xml;
using System.Xml.XPath;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;

namespace Selnevel.elroVo.Browser.Output.Application
{
    public class CDtOutputApplicationManager : CDtOutputIconEditManager
    {
        /// <summary>
        /// Names of the child elements that hold the executable path and the execute type. Both
        /// reading and writing use them, so changing one changes the saved format.
        /// </summary>
        private const string OUTPUT_XMLNODE_APPLICATION = "Application";
        private const string OUTPUT_XMLNODE_EXECUTE = "ExecuteType";
        private static CIwLogger s_logger = CIwLogManager.GetLogger("MOA");
        /// <summary>
        /// Created lazily by GetInstance; the private constructor makes that the only way to get a
        /// manager.
        /// </summary>
        private static CDtOutputApplicationManager s_outputApplicationManager = null;

        private CDtOutputApplicationManager()
        {
        }

        /// <summary>
        /// Creates the manager on the first call and returns that same instance on every later
        /// call.
        /// </summary>
        public static CDtOutputApplicationManager GetInstance()
        {
            if (CDtOutputApplicationManager.s_outputApplicationManager == null)
            {
                CDtOutputApplicationManager.s_outputApplicationManager = new CDtOutputApplicationManager();
            }
            return CDtOutputApplicationManager.s_outputApplicationManager;
        }

        /// <summary>
        /// Builds a new icon for an executable. The display name is the file name without
        /// extension, cut to MaxIconDisplayLength; with a limit of 8, "Calculator.exe" gives
        /// "Calculat". A null path keeps the empty ApplicationPath and whatever name the basic XML
        /// set.
        /// </summary>
        public CDtOutputApplicationIconInfo CreateIconInfo(string i_exeFilePath, IXPathNavigable i_basicXml)
        {
            try
            {
                s_logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + '.' + MethodInfo.GetCurrentMethod().Name, "Appli={0}", i_exeFilePath);

                CDtOutputApplicationIconInfo t_iconInfo = new CDtOutputApplicationIconInfo();
                // 基本情報をセットする
                this.SetBasicIconInfoFromXml(t_iconInfo, i_basicXml);

                if (i_exeFilePath != null)
                {
                    string t_name = Path.GetFileNameWithoutExtension(i_exeFilePath);
                    // The limit is read from the output bar's numeric settings on each call.
                    int t_maxLength
                        = CDtOutputBarData.GetInstance().GetNumericData(DtOutputBarNumericData.MaxIconDisplayLength);
                    if (t_name.Length > t_maxLength)
                    {
                        t_iconInfo.DisplayName = t_name.Substring(0, t_maxLength);
                    }
                    else
                    {
                        t_iconInfo.DisplayName = t_name;
                    }
                    t_iconInfo.ApplicationPath = i_exeFilePath;
                }

                return t_iconInfo;
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + '.' + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Returns the executable a shortcut points to. An installer-style shortcut's target comes
        /// from ParseMsiShortcut when that yields text; otherwise the shell link's TargetPath is
        /// used.
        /// </summary>
        [System.Security.SecurityCritical]
        public static string GetLinkTargetPath(string linkFilePath)
        {
            CDtShellLink t_link = null;
            try
            {
                s_logger.LogFunctionStart(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + '.' + MethodInfo.GetCurrentMethod().Name,
                    "Lnk={0}", linkFilePath);
                // Installer shortcuts are tried first. A null or empty result means an ordinary
                // link, which is then opened through CDtShellLink.
                string t_msiShortcutTarget = CDtShellLink.ParseMsiShortcut(linkFilePath);
                if (string.IsNullOrEmpty(t_msiShortcutTarget))
                {
                    t_link = new CDtShellLink(linkFilePath);
                    return t_link.TargetPath;
                }
                else
                {
                    return t_msiShortcutTarget;
                }
            }
            catch (SystemException t_exception)
            {
                // ログ出力
                s_logger.LogErrorException(t_exception);

                // システム例外をユーザー例外に変換して再送出する
                string t_moduleId = CDtOutputBarException.GetModuleId(MethodInfo.GetCurrentMethod().DeclaringType.Namespace);
                // Any SystemException is logged and rethrown as an output-bar exception carrying
                // the original message, a module id taken from this namespace and return code
                // "101".
                string t_returnCode = CDtOutputBarException.GetReturnCode("101");

                throw new CDtOutputBarException(t_exception.Message, t_exception, t_moduleId, t_returnCode);
            }
            finally
            {
                // The link exists only on the ordinary-link path. It is disposed whether the read
                // succeeded or threw.
                if (t_link != null)
                {
                    t_link.Dispose();
                }
                s_logger.LogFunctionEnd(
                   MethodInfo.GetCurrentMethod().DeclaringType.Name + '.' + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Returns null when the user data is not an XmlElement. Basic XML is applied first and
        /// user XML second, so user values override basic ones.
        /// </summary>
        public override CDtOutputIconInfo CreateIcon(IXPathNavigable userNavi, IXPathNavigable basicNavi)
        {
            try
            {
                s_logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + '.' + MethodInfo.GetCurrentMethod().Name);

                XmlElement t_userXmlEl = userNavi as XmlElement;
                if (t_userXmlEl == null)
                {
                    return null;
                }

                CDtOutputApplicationIconInfo t_iconInfo = new CDtOutputApplicationIconInfo();
                this.SetBasicIconInfoFromXml(t_iconInfo, basicNavi);
                this.SetBasicIconInfoFromXml(t_iconInfo, userNavi);

                // Elements other than the two known names are ignored. A missing element leaves
                // the constructor default, an empty path or Multi, and when a name repeats, the
                // last occurrence wins.
                if (t_userXmlEl.HasChildNodes == true)
                {
                    foreach (XmlNode t_elAttr in t_userXmlEl.ChildNodes)
                    {
                        if (t_elAttr.Name.Equals(CDtOutputApplicationManager.OUTPUT_XMLNODE_APPLICATION))
                        {
                            // Only a text first child is read, so an empty element keeps the
                            // default.
                            if (t_elAttr.FirstChild is XmlText)
                            {
                                XmlText t_appAttr = t_elAttr.FirstChild as XmlText;
                                if (t_appAttr != null)
                                {
                                    t_iconInfo.ApplicationPath = t_appAttr.Data;
                                }
                            }
                        }
                        else if (t_elAttr.Name.Equals(OUTPUT_XMLNODE_EXECUTE))
                        {
                            if (t_elAttr.FirstChild is XmlText)
                            {
                                XmlText t_appAttr = t_elAttr.FirstChild as XmlText;
                                if (t_appAttr != null)
                                {
                                    // Parsing ignores case, so "single" gives Single. A name that
                                    // is not a member makes Enum.Parse throw ArgumentException,
                                    // which propagates out of this method.
                                    t_iconInfo.ExecuteType = 
                                        (DtApplicationExecuteType)Enum.Parse(typeof(DtApplicationExecuteType), t_appAttr.Data, true);
                                }
                            }
                        }

                    }
                }

                return t_iconInfo;
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + '.' + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Writes a new icon into the user element: base fields first, then the path and execute
        /// type. Does nothing if the data is not an XmlElement or the icon is not an application
        /// icon.
        /// </summary>
        public override void AddIcon(CDtOutputIconInfo addIconInfo, IXPathNavigable userNavi, IXPathNavigable basicNavi)
        {
            try
            {
                s_logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + '.' + MethodInfo.GetCurrentMethod().Name);

                XmlElement t_el = userNavi as XmlElement;
                var t_iconInfo = addIconInfo as CDtOutputApplicationIconInfo;
                if (t_el == null || t_iconInfo == null)
                {
                    return;
                }

                this.SetXmlFromBasicIconInfo(addIconInfo, t_el);
                CDtOutputApplicationManager.SetNode(OUTPUT_XMLNODE_APPLICATION, t_iconInfo.ApplicationPath, t_el);
                // ToString writes the enum member name, such as "Multi", which CreateIcon parses
                // back.
                CDtOutputApplicationManager.SetNode(OUTPUT_XMLNODE_EXECUTE, t_iconInfo.ExecuteType.ToString(), t_el);
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + '.' + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Writes the same fields as AddIcon into an existing element. The same type checks make it
        /// do nothing for other data.
        /// </summary>
        public override void EditIcon(CDtOutputIconInfo editIconInfo, IXPathNavigable userNavi)
        {
            try
            {
                s_logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + '.' + MethodInfo.GetCurrentMethod().Name);

                XmlElement t_xmlEl = userNavi as XmlElement;
                CDtOutputApplicationIconInfo t_iconInfo = editIconInfo as CDtOutputApplicationIconInfo;
                if (t_xmlEl == null || t_iconInfo == null)
                {
                    return;
                }

                this.SetXmlFromBasicIconInfo(editIconInfo, t_xmlEl);
                CDtOutputApplicationManager.SetNode(CDtOutputApplicationManager.OUTPUT_XMLNODE_APPLICATION, t_iconInfo.ApplicationPath, t_xmlEl);
                CDtOutputApplicationManager.SetNode(OUTPUT_XMLNODE_EXECUTE, t_iconInfo.ExecuteType.ToString(), t_xmlEl);
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + '.' + MethodInfo.GetCurrentMethod().Name);
            }
        }
    }
}
