/*
 * Exports the fax cooperation configuration into a work folder. Export makes a FaxCooperation
 * subfolder. If the live configuration file exists, createExportXml loads it, copies its root
 * element under a compatibility node tagged "2.0" in a new document, and Export saves that as
 * FAXConfiguration.xml. A missing live file counts as success with nothing written. Load and save
 * failures are reported through one CDtResultData passed by reference; it starts as Failure and is
 * set to Success only on the paths that finish.
 */
using System.IO;
using System.Xml;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.SettingImportExportLib.Common;
using Selnevel.elroVo.Configuration.SystemSettingsCommon;

namespace Selnevel.elroVo.Common.FaxCooperationSystemSettingsPlugin
{
    internal static class CDtFaxCooperationSystemSettingExporter
    {
        static internal CDtResultData Export( string i_workFolderPath )
        {
            // Starts as Failure so every early return reports failure; the load and save helpers
            // write their error details into it by reference.
            var resultData = new CDtResultData( DtResultType.Failure );
            var faxCoopConfigurationFolderPath = Path.Combine( i_workFolderPath, "FaxCooperation" );

            if (Directory.Exists( faxCoopConfigurationFolderPath ) == false)
            {
                Directory.CreateDirectory( faxCoopConfigurationFolderPath );
            }

            if (File.Exists( CDtSystemConfiguration.FaxConfigurationFilePath ) == true)
            {
                var faxConfigXml = createExportXml( ref resultData, CDtSystemConfiguration.FaxConfigurationFilePath );
                if (faxConfigXml == null)
                {
                    return resultData;
                }
                var faxConfigFileExportPath = Path.Combine( faxCoopConfigurationFolderPath, "FAXConfiguration.xml" );
                if (CDtSettingImportExportUtility.SaveXml( ref resultData, faxConfigXml, faxConfigFileExportPath ) == false)
                {
                    return resultData;
                }
            }
            else
            {
                // 何もせず終了
                resultData.Result = DtResultType.Success;
                // With no live configuration there is nothing to export, and that is reported as
                // success rather than as an error.
                return resultData;
            }

            resultData.Result = DtResultType.Success;
            return resultData;
        }

        /// <summary>
        /// エクスポートファイルのXMLを作成
        /// </summary>
        /// <param name="o_resultData"></param>
        /// <param name="i_sourceXmlPath"></param>
        /// <returns></returns>
        static private XmlDocument createExportXml( ref CDtResultData o_resultData, string i_sourceXmlPath )
        {
            var sourceXml = CDtSettingImportExportUtility.LoadXml( ref o_resultData, i_sourceXmlPath ) as XmlDocument;
            if (sourceXml == null)
            {
                return null;
            }

            var resultXml = new XmlDocument();
            XmlDeclaration xmldecl = resultXml.CreateXmlDeclaration( "1.0", "utf-8", null );
            resultXml.AppendChild( xmldecl );
            // The "2.0" tag here matches the version the importer passes to
            // GetImportSourceRootNode when it reads this file back.
            var compatibleNode = CDtCompatibleUtility.AppendCompatibleNode( resultXml, "2.0" ) as XmlNode;
            // ImportNode with deep set to true copies the whole source tree into resultXml, which
            // is needed because a node can only be appended to the document that owns it.
            var writeOut = resultXml.ImportNode( sourceXml.DocumentElement, true );
            compatibleNode.AppendChild( writeOut );

            return resultXml;
        }

    }
}
