/*
 * Copies four browser settings files (SystemSetting.xml, PreviewNonDisplayExtensionList.xml, the
 * connector settings file and UserOutputSetting.xml) from the "Browser" subfolder of a work folder
 * over their installed copies. Each installed copy's content is replaced by the source's root
 * node. Import runs three steps in a fixed order through the instance fields: it loads and
 * version-checks every source root node, then loads every installed target document that exists,
 * then rebuilds and saves each target in turn. The static Backup and Rollback methods copy the
 * same four files to and from a "Browser" subfolder of a backup folder under the same names, so a
 * folder written by Backup is the input Rollback expects. Unsupported versions and load or save
 * failures come back as a Failure result, while a missing source file throws
 * FileNotFoundException.
 */
using System.IO;
using System.Xml;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.SettingImportExportLib.Common;
using Selnevel.elroVo.DMS;

namespace Selnevel.elroVo.Common.BrowserSystemSettingsPlugin
{
    using CDtSettingImportExportUtility = Selnevel.elroVo.Browser.Common.CDtSettingImportExportUtility;
    /// <summary>
    /// Import system related setting fro ADMIN-PC
    /// </summary>
    /// <history>
    /// v2.0.3 ADDED     - System Setting(SystemSetting.xml)
    ///                  - PreviewNonDisplayExtensionList.xml
    ///                  - ConnectorSetting.xml
    /// </history>
    internal class CDtBrowserSystemSettingsImporter
    {
        #region Private members of variables
        /// <summary>SystemSetting.xml version</summary>
        private string                  m_systemSettingXmlVersion           = string.Empty;

        /// <summary>input source SystemSetting.xml </summary>
        private XmlNode                 m_sourceSystemSettingRootNode       = null;
        /// <summary>input source PreviewNonDisplayExtensionList.xml </summary>
        private XmlNode                 m_sourcePreviewSettingRootNode      = null;
        /// <summary>input source ConnectorSetting.xml </summary>
        private XmlNode                 m_sourceConnectorSettingRootNode    = null;
        /// <summary>input source UserOutputSetting.xml </summary>
        private XmlNode                 m_sourceOutputSettingRootNode       = null;

        /// <summary>target SystemSetting.xml</summary>
        private XmlDocument             m_targetSystemSettingXml        = null;
        /// <summary>target PreviewNonDisplayExtensionList.xml</summary>
        private XmlDocument             m_targetPreviewSettingXml       = null;
        /// <summary>target ConnectorSetting.xml</summary>
        private XmlDocument             m_targetConnectorSettingXml     = null;
        /// <summary>target UserOutputSetting.xml</summary>
        private XmlDocument             m_targetOutputSettingXml        = null;
        #endregion Private members of variables


        #region Public methods of The Import function
        /// <summary>
        /// System settings importing process
        /// </summary>
        /// <param name="i_workFolderPath"></param>
        /// <returns>Processing Result information data</returns>
        public CDtResultData Import(string i_workFolderPath)
        {
            // The result starts as Failure, so every early return below carries Failure with
            // whatever details the failing step recorded. Only reaching the end of all three steps
            // switches it to Success.
            CDtResultData resultData = new CDtResultData(DtResultType.Failure);

            // Step 1: Set source XML from Import destination.
            if (!this.setSourceXmlRootNode(ref resultData, i_workFolderPath))
            {
                // Returning here means no installed file has been read or written yet. A missing
                // source file never reaches this return, because setSourceXmlRootNode throws
                // FileNotFoundException and that exception leaves Import uncaught.
                return resultData;
            }

            // Step 2: Set DataFull Browser2 assembly settings XML.
            if (!this.setTargetXml(ref resultData))
            {
                // At this point all four sources are held in memory, but nothing has been written,
                // so a failed target load leaves the installed files as they were.
                return resultData;
            }

            // Step 3: Update target settings XML.
            if (!this.updateTargetXml(ref resultData))
            {
                // Unlike the two earlier steps, this one can fail after some files are already
                // saved. updateTargetXml writes each file before moving to the next, and Rollback,
                // given the folder written by Backup, puts the four installed files back.
                return resultData;
            }

            resultData.Result = DtResultType.Success;
            return resultData;
        }
        #endregion Public methods of The Import function


        #region The Backup & Rollback implementation services
        /// <summary>
        /// Backup Processing information
        /// </summary>
        /// <param name="i_backUpFolderPath">Backup information folder path.</param>
        /// <returns></returns>
        public static CDtResultData Backup(string i_backUpFolderPath)
        {
            // Backup never sets Failure itself: after the four copy calls return it reports
            // Success, and anything those calls throw propagates to the caller.
            CDtResultData resultData = new CDtResultData(DtResultType.Failure);

            // Every backup goes under "<backup folder>\Browser", the same subfolder layout Import
            // reads from the work folder and Rollback reads back.
            string browserFolderPath = Path.Combine(i_backUpFolderPath, "Browser");

            string systemSettingBackupFilePath = Path.Combine(browserFolderPath, "SystemSetting.xml");
            CDtSettingImportExportUtility.Backup(CDtSystemSettingXmlDocument.SystemSettingXmlPath, systemSettingBackupFilePath);

            string previewExtensionSettingBackupFilePath = Path.Combine(browserFolderPath, "PreviewNonDisplayExtensionList.xml");
            CDtSettingImportExportUtility.Backup(CDtPreviewNonDisplayExtensionListXmlDocument.PreviewNonDisplayXmlPath, previewExtensionSettingBackupFilePath);

            // The connector backup takes its name from the installed path's file name instead of a
            // fixed literal, so Backup and Rollback agree on the name whatever the installed file
            // is called.
            string connectorSettingBackupFilePath = Path.Combine(browserFolderPath, Path.GetFileName(CDtLibraryManager.ConnectorSettingXmlPath));
            CDtSettingImportExportUtility.Backup(CDtLibraryManager.ConnectorSettingXmlPath, connectorSettingBackupFilePath);

            string outputSettingBackupFilePath = Path.Combine(browserFolderPath, "UserOutputSetting.xml");
            CDtSettingImportExportUtility.Backup(CDtOutputSettings.OutputSettingXmlPath, outputSettingBackupFilePath);

            resultData.Result = DtResultType.Success;
            return resultData;
        }

        /// <summary>
        /// Failed to Restore the backup file.
        /// </summary>
        /// <param name="i_backUpFolderPath">Restore backup information folder path.</param>
        /// <returns></returns>
        public static CDtResultData Rollback(string i_backUpFolderPath)
        {
            // Rollback mirrors Backup with the arguments swapped: the backup copy comes first and
            // the installed path second. It likewise reports Success once all four calls return.
            CDtResultData resultData = new CDtResultData(DtResultType.Failure);

            string browserFolderPath = Path.Combine(i_backUpFolderPath, "Browser");

            string systemSettingBackupFilePath = Path.Combine(browserFolderPath, "SystemSetting.xml");
            CDtSettingImportExportUtility.Rollback(systemSettingBackupFilePath, CDtSystemSettingXmlDocument.SystemSettingXmlPath);

            string previewExtensionSettingBackupFilePath = Path.Combine(browserFolderPath, "PreviewNonDisplayExtensionList.xml");
            CDtSettingImportExportUtility.Rollback(previewExtensionSettingBackupFilePath, CDtPreviewNonDisplayExtensionListXmlDocument.PreviewNonDisplayXmlPath);

            string connectorSettingBackupFilePath = Path.Combine(browserFolderPath, Path.GetFileName(CDtLibraryManager.ConnectorSettingXmlPath));
            CDtSettingImportExportUtility.Rollback(connectorSettingBackupFilePath, CDtLibraryManager.ConnectorSettingXmlPath);

            string outputSettingBackupFilePath = Path.Combine(browserFolderPath, "UserOutputSetting.xml");
            CDtSettingImportExportUtility.Rollback(outputSettingBackupFilePath, CDtOutputSettings.OutputSettingXmlPath);

            resultData.Result = DtResultType.Success;
            return resultData;
        }
        #endregion The Backup & Rollback implementation services

        #region The ver2.5 support Import processing service group
        /// <summary>
        /// Set source XML from Import destination.
        /// </summary>
        /// <param name="o_resultData"></param>
        /// <param name="i_workFolderPath"></param>
        /// <returns></returns>
        private bool setSourceXmlRootNode(ref CDtResultData o_resultData, string i_workFolderPath)
        {
            // SystemSetting.xml
            {
                // Load the import file.
                string filePath = Path.Combine(i_workFolderPath, "Browser", "SystemSetting.xml");
                // All four source files are required. A missing one throws instead of returning
                // false, so the caller sees an exception rather than a Failure result, and the
                // files after it are not checked.
                if (File.Exists(filePath))
                {
                    XmlDocument loadDoc = new XmlDocument();
                    CDtXmlFileAccess.Load(ref loadDoc, filePath, false);

                    // The version is seeded with the current constant and passed by ref together
                    // with the supported version list. The value logged on failure below is
                    // whatever GetImportSourceRootNode left in it.
                    m_systemSettingXmlVersion = CDtSettingImportExportConstants.SYSTEM_SETTING_XML_VERSION_NOW;

                    // Only SystemSetting.xml is checked against a list of versions; the other
                    // three files are checked against the single fixed version "2.0". A null root
                    // node means the loaded document's version was not accepted.
                    m_sourceSystemSettingRootNode = CDtCompatibleUtility.GetImportSourceRootNode(
                        loadDoc, CDtSettingImportExportConstants.SystemSettingXmlVersionList, ref m_systemSettingXmlVersion) as XmlNode;
                    if (m_sourceSystemSettingRootNode == null)
                    {
                        CDtDefines.Logger.LogError("Not supported version. xml={0} value={1}", "SystemSetting.xml", m_systemSettingXmlVersion);

                        o_resultData.Result = DtResultType.Failure;
                        // Each file passes its own error code ("001" to "004") into the shared
                        // message MG_SIE_0014, so the message shows which of the four files was
                        // rejected.
                        o_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SIE_0014", CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
                        // Returning false stops Import before any target is touched. Root nodes
                        // already set by earlier blocks stay in their fields but are not used.
                        return false;
                    }
                }
                else
                {
                    throw new FileNotFoundException("Import SystemSettings.xml not found.");
                }
            }


            // PreviewNonDisplayExtensionList.xml
            {
                // Load the import file.
                string        filePath = Path.Combine(i_workFolderPath, "Browser", "PreviewNonDisplayExtensionList.xml");

                if (File.Exists(filePath))
                {
                    XmlDocument loadDoc = new XmlDocument();
                    CDtXmlFileAccess.Load(ref loadDoc, filePath, false);

                    // The preview list is accepted only as version "2.0", and that fixed value is
                    // also what gets logged.
                    m_sourcePreviewSettingRootNode = CDtCompatibleUtility.GetImportSourceRootNode(loadDoc, "2.0") as XmlNode;
                    if (m_sourcePreviewSettingRootNode == null)
                    {
                        CDtDefines.Logger.LogError("Not supported version. xml={0} value={1}", "PreviewNonDisplayExtensionList.xml", "2.0");

                        o_resultData.Result = DtResultType.Failure;
                        o_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SIE_0014", CDtBrowserErrorCodeManager.Instance.GetProperty("002"));
                        return false;
                    }
                }
                else
                {
                    throw new FileNotFoundException("Import PreviewNonDisplayExtensionList.xml not found.");
                }
            }

            // ConnectorSetting.xml
            {
                // The source connector file must carry the same file name as the installed
                // connector file, because the name is taken from the installed path. The exception
                // text below names ConnectorSetting.xml whatever the actual name is.
                string dataFullFileName = Path.GetFileName(CDtLibraryManager.ConnectorSettingXmlPath);

                // Load the import file.
                string filePath = Path.Combine(i_workFolderPath, "Browser", dataFullFileName);
                if (File.Exists(filePath))
                {
                    XmlDocument loadDoc = new XmlDocument();
                    CDtXmlFileAccess.Load(ref loadDoc, filePath, false);

                    m_sourceConnectorSettingRootNode = CDtCompatibleUtility.GetImportSourceRootNode(loadDoc, "2.0") as XmlNode;
                    if (m_sourceConnectorSettingRootNode == null)
                    {
                        CDtDefines.Logger.LogError("Not supported version. xml={0} value={1}", dataFullFileName, "2.0");

                        o_resultData.Result = DtResultType.Failure;
                        o_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SIE_0014", CDtBrowserErrorCodeManager.Instance.GetProperty("003"));
                        return false;
                    }
                }
                else
                {
                    throw new FileNotFoundException("Import ConnectorSetting.xml not found.");
                }
            }

            // UserOutputSetting.xml
            {
                // Load the import file.
                string filePath = Path.Combine(i_workFolderPath, "Browser", "UserOutputSetting.xml");

                if (File.Exists(filePath))
                {
                    XmlDocument loadDoc = new XmlDocument();
                    CDtXmlFileAccess.Load(ref loadDoc, filePath, false);

                    // Same fixed "2.0" check as the preview and connector files; "004" marks this
                    // file in the error message.
                    m_sourceOutputSettingRootNode = CDtCompatibleUtility.GetImportSourceRootNode(loadDoc, "2.0") as XmlNode;
                    if (m_sourceOutputSettingRootNode == null)
                    {
                        CDtDefines.Logger.LogError("Not supported version. xml={0} value={1}", "UserOutputSetting.xml", "2.0");

                        o_resultData.Result = DtResultType.Failure;
                        o_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SIE_0014", CDtBrowserErrorCodeManager.Instance.GetProperty("004"));
                        return false;
                    }
                }
                else
                {
                    throw new FileNotFoundException("Import UserOutputSetting.xml not found.");
                }
            }

            // Reached only when all four root nodes were found and accepted, so every source field
            // is non-null from here on.
            return true;
        }

        /// <summary>
        /// Set DataFull Browser2 assembly settings XML.
        /// </summary>
        /// <param name="o_resultData"></param>
        /// <returns></returns>
        private bool setTargetXml(ref CDtResultData o_resultData)
        {
            // SystemSettings.xml
            if (File.Exists(CDtSystemSettingXmlDocument.SystemSettingXmlPath))
            {
                // An installed target is optional. If the file does not exist, the field stays
                // null and updateTargetXml builds a new document for it. If it exists but LoadXml
                // returns null, the import stops. This method sets no message itself and relies on
                // o_resultData, passed by ref to LoadXml.
                m_targetSystemSettingXml = CDtSettingImportExportUtility.LoadXml(ref o_resultData, CDtSystemSettingXmlDocument.SystemSettingXmlPath)
                    as XmlDocument;
                if (m_targetSystemSettingXml == null)
                {
                    return false;
                }
            }

            // PreviewNonDisplayExtensionList.xml
            if (File.Exists(CDtPreviewNonDisplayExtensionListXmlDocument.PreviewNonDisplayXmlPath))
            {
                // Same rule as SystemSetting.xml: absent means build fresh later, present but
                // unloadable means abort.
                m_targetPreviewSettingXml = CDtSettingImportExportUtility.LoadXml(ref o_resultData, CDtPreviewNonDisplayExtensionListXmlDocument.PreviewNonDisplayXmlPath)
                    as XmlDocument;
                if (m_targetPreviewSettingXml == null)
                {
                    return false;
                }
            }

            // ConnectorSetting.xml
            if (File.Exists(CDtLibraryManager.ConnectorSettingXmlPath))
            {
                // The connector target is read from the installed path whose file name was also
                // used to locate the source.
                m_targetConnectorSettingXml = CDtSettingImportExportUtility.LoadXml(ref o_resultData, CDtLibraryManager.ConnectorSettingXmlPath)
                    as XmlDocument;
                if (m_targetConnectorSettingXml == null)
                {
                    return false;
                }
            }

            // UserOutputSetting.xml
            if (File.Exists(CDtOutputSettings.OutputSettingXmlPath))
            {
                // This is the last of the four target loads. A null result here also leaves every
                // installed file unwritten.
                m_targetOutputSettingXml = CDtSettingImportExportUtility.LoadXml(ref o_resultData, CDtOutputSettings.OutputSettingXmlPath)
                    as XmlDocument;
                if (m_targetOutputSettingXml == null)
                {
                    return false;
                }
            }

            // True means each target field holds either a loaded document or null for a file that
            // does not exist yet.
            return true;
        }

        /// <summary>
        /// Update target settings XML.
        /// </summary>
        /// <param name="o_resultData"></param>
        /// <returns></returns>
        private bool updateTargetXml(ref CDtResultData o_resultData)
        {
            // SystemSetting.xml
            if (m_sourceSystemSettingRootNode != null)
            {
                if (m_targetSystemSettingXml != null)
                {
                    // RemoveAll clears every child of the loaded document, including any existing
                    // XML declaration, so the saved file holds only the imported root. Old values
                    // are discarded, not merged.
                    m_targetSystemSettingXml.RemoveAll();
                }
                else
                {
                    // No installed file existed, so a new document is built with a UTF-8
                    // declaration ahead of the root.
                    m_targetSystemSettingXml = new XmlDocument();

                    // XML declaration.
                    XmlDeclaration xmldecl = m_targetSystemSettingXml.CreateXmlDeclaration("1.0", "utf-8", null);
                    m_targetSystemSettingXml.AppendChild(xmldecl);

                    // ==v2.0.0 ADDED BEGIN
                    string xmlDirPath = Path.GetDirectoryName(CDtSystemSettingXmlDocument.SystemSettingXmlPath);
                    if (!Directory.Exists(xmlDirPath))
                    {
                        // The folder is created only in this branch, because an installed file
                        // that already existed implies its folder does, and the save below needs a
                        // folder to write into.
                        Directory.CreateDirectory(xmlDirPath);
                    }
                    // ==v2.0.0 ADDED END
                }

                // Adding the import source node
                XmlNode importNode = m_targetSystemSettingXml.ImportNode(m_sourceSystemSettingRootNode, true);
                m_targetSystemSettingXml.AppendChild(importNode);

                // Save XMl file
                if (!CDtSettingImportExportUtility.SaveXml(ref o_resultData, m_targetSystemSettingXml, CDtSystemSettingXmlDocument.SystemSettingXmlPath))
                {
                    // Returning here keeps nothing in memory from later files. The preview,
                    // connector and output files are left untouched, and earlier files saved in
                    // this method stay written.
                    return false;
                }
            }

            // PreviewNonDisplayExtensionList.xml
            if (m_sourcePreviewSettingRootNode != null)
            {
                if (m_targetPreviewSettingXml != null)
                {
                    // The existing preview list is cleared entirely before the imported root is
                    // appended, as for SystemSetting.xml.
                    m_targetPreviewSettingXml.RemoveAll();
                }
                else
                {
                    m_targetPreviewSettingXml = new XmlDocument();

                    // XML declaration.
                    XmlDeclaration xmldecl = m_targetPreviewSettingXml.CreateXmlDeclaration("1.0", "utf-8", null);
                    m_targetPreviewSettingXml.AppendChild(xmldecl);

                    // ==v2.0.0 ADDED BEGIN
                    string xmlDirPath = Path.GetDirectoryName(CDtPreviewNonDisplayExtensionListXmlDocument.PreviewNonDisplayXmlPath);
                    if (!Directory.Exists(xmlDirPath))
                    {
                        // The folder is created for the same reason as above: a missing target
                        // file may also mean a missing folder.
                        Directory.CreateDirectory(xmlDirPath);
                    }
                    // ==v2.0.0 ADDED END
                }

                // Adding the import source node
                XmlNode importNode = m_targetPreviewSettingXml.ImportNode(m_sourcePreviewSettingRootNode, true);
                // ImportNode with true deep-copies the preview root so this document owns it
                // before appending.
                m_targetPreviewSettingXml.AppendChild(importNode);

                // Save XMl file
                if (!CDtSettingImportExportUtility.SaveXml(ref o_resultData, m_targetPreviewSettingXml, CDtPreviewNonDisplayExtensionListXmlDocument.PreviewNonDisplayXmlPath))
                {
                    // If this fails, SystemSetting.xml has already been saved with the imported
                    // content, while the connector and output files remain as they were.
                    return false;
                }
            }

            // ConnectorSetting.xml
            if (m_sourceConnectorSettingRootNode != null)
            {
                if (m_targetConnectorSettingXml != null)
                {
                    // The connector target's old content, declaration included, is removed before
                    // the import.
                    m_targetConnectorSettingXml.RemoveAll();
                }
                else
                {
                    m_targetConnectorSettingXml = new XmlDocument();

                    // XML declaration.
                    XmlDeclaration xmldecl = m_targetConnectorSettingXml.CreateXmlDeclaration("1.0", "utf-8", null);
                    m_targetConnectorSettingXml.AppendChild(xmldecl);

                    // ==v2.0.0 ADDED BEGIN
                    string xmlDirPath = Path.GetDirectoryName(CDtLibraryManager.ConnectorSettingXmlPath);
                    if (!Directory.Exists(xmlDirPath))
                    {
                        Directory.CreateDirectory(xmlDirPath);
                    }
                    // ==v2.0.0 ADDED END
                }

                // Adding the import source node
                XmlNode importNode = m_targetConnectorSettingXml.ImportNode(m_sourceConnectorSettingRootNode, true);
                // The deep-copied connector root becomes the single root element of the target
                // document.
                m_targetConnectorSettingXml.AppendChild(importNode);

                // Save XMl file
                if (!CDtSettingImportExportUtility.SaveXml(ref o_resultData, m_targetConnectorSettingXml, CDtLibraryManager.ConnectorSettingXmlPath))
                {
                    // If this fails, the system and preview files are already overwritten, and the
                    // output file is left unchanged.
                    return false;
                }
            }

            // UserOutputSetting.xml
            if (m_sourceOutputSettingRootNode != null)
            {
                if (m_targetOutputSettingXml != null)
                {
                    // The output settings are wholly replaced as well; nothing from the previous
                    // file survives the RemoveAll.
                    m_targetOutputSettingXml.RemoveAll();
                }
                else
                {
                    m_targetOutputSettingXml = new XmlDocument();

                    // XML declaration.
                    XmlDeclaration xmldecl = m_targetOutputSettingXml.CreateXmlDeclaration("1.0", "utf-8", null);
                    m_targetOutputSettingXml.AppendChild(xmldecl);

                    // ==v2.0.0 ADDED BEGIN
                    string xmlDirPath = Path.GetDirectoryName(CDtOutputSettings.OutputSettingXmlPath);
                    if (!Directory.Exists(xmlDirPath))
                    {
                        Directory.CreateDirectory(xmlDirPath);
                    }
                    // ==v2.0.0 ADDED END
                }

                // Adding the import source node
                XmlNode importNode = m_targetOutputSettingXml.ImportNode(m_sourceOutputSettingRootNode, true);
                // The imported output root is appended last, after the declaration in a newly
                // created document or alone in a cleared one.
                m_targetOutputSettingXml.AppendChild(importNode);

                // Save XMl file
                if (!CDtSettingImportExportUtility.SaveXml(ref o_resultData, m_targetOutputSettingXml, CDtOutputSettings.OutputSettingXmlPath))
                {
                    // If this fails, the other three files are already saved with the imported
                    // content.
                    return false;
                }
            }

            // True only after all four targets have been saved, which lets Import mark the result
            // as Success.
            return true;
        }
        #endregion The ver2.5 support Import processing service group
    }
}
