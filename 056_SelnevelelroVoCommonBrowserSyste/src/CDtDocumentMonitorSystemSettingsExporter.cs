/*
 * Copies the Document Monitor setting file into a work folder as
 * DocumentMonitor\DocMonitorSetting.xml. Export loads the live file named by
 * CDtSettigInfoHandler.SettingFileName through createExportXml. That method builds a new document
 * with a UTF-8 declaration and a compatibility node tagged "2.0", and places a deep copy of the
 * source root beneath that node. Export then writes the document with SaveXml, and error details
 * come back through the ref result.
 */
using System.IO;
using System.Xml;
using System.Xml.XPath;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.SettingImportExportLib.Common;
using Selnevel.elroVo.TaskTray.DocumentMonitor;

namespace Selnevel.elroVo.Common.BrowserSystemSettingsPlugin
{
    /// <summary>
    /// Document monitor のシステム設定の Exporter クラスです。
    /// </summary>
    internal static class CDtDocumentMonitorSystemSettingsExporter
    {
        /// <summary>
        /// 指定したワーキングフォルダパスに Document monitor のシステム設定のエクスポートを行います。 
        /// </summary>
        /// <param name="i_workFolderPath">The work folder path.</param>
        /// <returns>CDtResultData</returns>
        internal static CDtResultData Export(string i_workFolderPath)
        {
            // Starts as Failure so every early return reports failure. The helpers fill in
            // error details through the ref parameter.
            CDtResultData result = new CDtResultData(DtResultType.Failure);

            // The subfolder is created even when there is no setting file to export, so it exists
            // after any call that gets past this point.
            string outputFolder = Path.Combine(i_workFolderPath, "DocumentMonitor");
            if (!Directory.Exists(outputFolder))
            {
                Directory.CreateDirectory(outputFolder);
            }

            // With no live setting file, the copy is skipped and the method still reports Success.
            if (File.Exists(CDtSettigInfoHandler.SettingFileName))
            {
                XmlDocument exportXml;

                exportXml = CDtDocumentMonitorSystemSettingsExporter.createExportXml(
                    ref result,
                    CDtSettigInfoHandler.SettingFileName);

                // A null document means loading failed, and result is returned with whatever
                // LoadXml wrote into it.
                if (exportXml == null)
                {
                    return result;
                }

                string saveFilePath = Path.Combine(outputFolder, "DocMonitorSetting.xml");
                if (!CDtSettingImportExportUtility.SaveXml(ref result, exportXml, saveFilePath))
                {
                    return result;
                }
            }

            result.Result = DtResultType.Success;

            return result;
        }

        /// <summary>
        /// エクスポート用XMLデータ作成
        /// </summary>
        /// <param name="o_resultData">結果データ</param>
        /// <param name="i_sourceXmlPath">ソース XML パス</param>
        /// <returns>XMLデータ</returns>
        private static XmlDocument createExportXml(ref CDtResultData o_resultData, string i_sourceXmlPath)
        {
            XmlDocument sourceXmlDoc;
            sourceXmlDoc = CDtSettingImportExportUtility.LoadXml(ref o_resultData, i_sourceXmlPath) as XmlDocument;
            if (sourceXmlDoc == null)
            {
                return null;
            }

            XmlDocument exportXml = new XmlDocument();

            XmlDeclaration xmldecl;
            xmldecl = exportXml.CreateXmlDeclaration("1.0", "utf-8", null);
            exportXml.AppendChild(xmldecl);

            // The copied settings go under this version node, not directly at the document root.
            XmlNode rootNode = CDtCompatibleUtility.AppendCompatibleNode(
                 exportXml,
                 "2.0") as XmlNode;

            // ImportNode with deep set to true copies the whole source tree into exportXml,
            // because a node owned by another document cannot be appended directly.
            XmlNode exportNode = exportXml.ImportNode(sourceXmlDoc.DocumentElement, true);

            rootNode.AppendChild(exportNode);

            return exportXml;
        }
    }
}
