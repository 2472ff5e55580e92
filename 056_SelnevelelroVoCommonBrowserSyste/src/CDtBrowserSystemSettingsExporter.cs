/*
 * Copies the browser's setting XML files into a "Browser" folder under a given work folder,
 * wrapping each one in an export document. Export handles the system setting, preview non-display
 * extension, connector and user output files in that order, skips any that don't exist, and stops
 * at the first load or save failure, returning the result data as the failing call left it.
 * createExportXml builds each export document from an XML declaration and one compatibility node
 * per listed version, each node holding its own deep copy of the source root. Success is set only
 * after every file that exists has been saved.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Xml;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.SettingImportExportLib.Common;
using Selnevel.elroVo.DMS;

// ReSharper disable once CheckNamespace
namespace Selnevel.elroVo.Common.BrowserSystemSettingsPlugin
{
    using CDtSettingImportExportUtility = Selnevel.elroVo.Browser.Common.CDtSettingImportExportUtility;
    internal static class CDtBrowserSystemSettingsExporter
    {
        #region Method

        #region Public Method

        /// <summary>
        /// Export browser system settings.
        /// </summary>
        /// <param name="i_workFolderPath">Path of work folder to export</param>
        /// <returns>Result data</returns>
        internal static CDtResultData Export(string i_workFolderPath)
        {
            // Starts as a failure so that every early return below reports failure unless a helper
            // has changed the result.
            CDtResultData wResultData = new CDtResultData(DtResultType.Failure);

            string wBrowserWorkFolderPath = Path.Combine(i_workFolderPath, "Browser");
            // Created when missing so that the saves below have a target folder.
            if (!Directory.Exists(wBrowserWorkFolderPath))
            {
                Directory.CreateDirectory(wBrowserWorkFolderPath);
            }

            // Export SystemSetting.xml
            if (File.Exists(CDtSystemSettingXmlDocument.SystemSettingXmlPath))
            {
                // The system setting file uses the shared version list, so it may get several
                // compatibility nodes; the other three files get only "2.0".
                var wSystemSettingXmlDoc = createExportXml(ref wResultData,
                    CDtSystemSettingXmlDocument.SystemSettingXmlPath, CDtSettingImportExportConstants.SystemSettingXmlVersionList);
                if (null == wSystemSettingXmlDoc)
                {
                    // A null document means loading failed, and the later files are not attempted.
                    return wResultData;
                }

                string wSettingFilePath = Path.Combine(wBrowserWorkFolderPath, "SystemSetting.xml");
                if (!CDtSettingImportExportUtility.SaveXml(ref wResultData, wSystemSettingXmlDoc, wSettingFilePath))
                {
                    return wResultData;
                }
            }

            // Export PreviewNonDisplayExtensionList.xml
            if (File.Exists(CDtPreviewNonDisplayExtensionListXmlDocument.PreviewNonDisplayXmlPath))
            {
                // A single "2.0" version gives exactly one compatibility node wrapping the copied
                // root.
                var wPreviewNonDisplayXmlDoc = createExportXml(ref wResultData,
                    CDtPreviewNonDisplayExtensionListXmlDocument.PreviewNonDisplayXmlPath, new Collection<string> { "2.0" });
                if (null == wPreviewNonDisplayXmlDoc)
                {
                    return wResultData;
                }

                string wSettingFilePath = Path.Combine(wBrowserWorkFolderPath, "PreviewNonDisplayExtensionList.xml");
                if (!CDtSettingImportExportUtility.SaveXml(ref wResultData, wPreviewNonDisplayXmlDoc, wSettingFilePath))
                {
                    return wResultData;
                }
            }

            // Export ConnectorSetting.xml
            if (File.Exists(CDtLibraryManager.ConnectorSettingXmlPath))
            {
                var wConnectorXmlDoc = createExportXml(ref wResultData,
                    CDtLibraryManager.ConnectorSettingXmlPath, new Collection<string> { "2.0" });
                if (null == wConnectorXmlDoc)
                {
                    return wResultData;
                }

				// Keeps the connector file's own name from its source path, while the other three
				// files use fixed names.
				string wSettingFilePath = Path.Combine(wBrowserWorkFolderPath, Path.GetFileName(CDtLibraryManager.ConnectorSettingXmlPath));
                if (!CDtSettingImportExportUtility.SaveXml(ref wResultData, wConnectorXmlDoc, wSettingFilePath))
                {
                    return wResultData;
                }
            }

            // Export UserOutputSetting.xml
            if (File.Exists(CDtOutputSettings.OutputSettingXmlPath))
            {
                var wOutputSettingXmlDoc = createExportXml(ref wResultData,
                    CDtOutputSettings.OutputSettingXmlPath, new Collection<string> { "2.0" });
                if (null == wOutputSettingXmlDoc)
                {
                    return wResultData;
                }

                string wSettingFilePath = Path.Combine(wBrowserWorkFolderPath, "UserOutputSetting.xml");
                if (!CDtSettingImportExportUtility.SaveXml(ref wResultData, wOutputSettingXmlDoc, wSettingFilePath))
                {
                    return wResultData;
                }
            }

            // Reached only when every existing file was saved; files that are missing are skipped
            // without affecting this result.
            wResultData.Result = DtResultType.Success;

            return wResultData;
        }

        #endregion

        #region Private Method

        /// <summary>
        /// Created export xml document to save by adding compatibility version node.
        /// </summary>
        /// <param name="o_resultData">Result data</param>
        /// <param name="i_sourceXmlPath">Path of browser setting xml file</param>
        /// <param name="i_versionList">Version list</param>
        /// <returns>Export xml document. null when failed to create.</returns>
        private static XmlDocument createExportXml(ref CDtResultData o_resultData, string i_sourceXmlPath, IList<string> i_versionList)
        {
            // A null result means the source could not be loaded, and the null is passed on so
            // that Export stops.
            XmlDocument wSourceXmlDoc = CDtSettingImportExportUtility.LoadXml(ref o_resultData, i_sourceXmlPath) as XmlDocument;
            if (null == wSourceXmlDoc)
            {
                return null;
            }

            XmlDocument wExportXmlDoc = new XmlDocument();

            // Create xml declaration
            XmlDeclaration wXmlDeclaration = wExportXmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
            // The declaration comes first, before any compatibility node is appended.
            wExportXmlDoc.AppendChild(wXmlDeclaration);

            // Create nodes for compatibility version
            foreach (var wVersion in i_versionList)
            {
                // The helper is given the export document and one version; the node it returns
                // receives that version's copy of the settings.
                XmlNode wVersionNode = CDtCompatibleUtility.AppendCompatibleNode(wExportXmlDoc, wVersion) as XmlNode;

                // Imported inside the loop so each version node owns a separate deep copy, and a
                // removal made for one version does not affect the others.
                XmlNode wCopyNode = wExportXmlDoc.ImportNode(wSourceXmlDoc.DocumentElement, true);

                // Eliminate therefore export filename when old version
                if (i_sourceXmlPath.EndsWith(CDtSystemSettingXmlDocument.SystemSettingXmlPath, StringComparison.OrdinalIgnoreCase)
                    && CDtCompatibleUtility.IsOldVersion(CDtSettingImportExportConstants.SystemSettingXmlVersionList, "3.0", wVersion))
                {
                    // Matches the item whose property is the same text getSystemSettingNodeName
                    // uses for the export file name setting; it is removed only when IsOldVersion
                    // returns true for this version against "3.0".
                    var wFileName = wCopyNode.SelectSingleNode("Item[@property=\"Therefore Export File Name\"]");
                    if(null != wFileName)
                    {
                        wCopyNode.RemoveChild(wFileName);
                    }
                }

                // The copied root, possibly with that item removed, becomes the only content of
                // this version's node.
                wVersionNode.AppendChild(wCopyNode);
            }

            return wExportXmlDoc;
        }

        #endregion

        #endregion
    }
}
