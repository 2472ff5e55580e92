/*
 * Restores fax cooperation settings from a work folder into the live configuration file, and also
 * backs that file up and rolls it back. Import runs three steps in order, and they share state
 * through two fields. setSourceXmlRootNode reads the exported FAXConfiguration.xml and keeps its
 * version-checked root node. setTargetXml loads the current live file if one exists.
 * updateTargetXml replaces the live contents with a copy of the source root and saves it. Each
 * step returns false after filling the result data, which stops the chain. Backup and Rollback are
 * static and copy the file between the live path and the same FaxCooperation\FAXConfiguration.xml
 * layout under a backup folder.
 */
using System.IO;
using System.Xml;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Configuration.SystemSettingsCommon;
using Selnevel.elroVo.Common.SettingImportExportLib.Common;

namespace Selnevel.elroVo.Common.FaxCooperationSystemSettingsPlugin
{
    /// <summary>
    /// FAX連携システム設定インポートクラス
    /// </summary>
    class CDtFaxCooperationSystemSettingImporter
    {
        /// <summary>
        /// Root node found inside the exported file's compatibility wrapper; setSourceXmlRootNode
        /// sets it and updateTargetXml reads it.
        /// </summary>
        private XmlNode m_sourceFaxCoopSettingRootNode = null;
        /// <summary>
        /// The live configuration document, or null when no live file exists; setTargetXml fills it
        /// and updateTargetXml either clears it or creates it.
        /// </summary>
        private XmlDocument m_targetFaxCoopSettingXml = null;

        /// <summary>
        /// FAX連携システム設定インポート
        /// </summary>
        /// <param name="i_workFolderPath"></param>
        /// <returns></returns>
        public CDtResultData Import( string i_workFolderPath )
        {
            var resultData = new CDtResultData( DtResultType.Failure );
            // The order matters: updateTargetXml relies on both fields that the two calls before
            // it set.
            if (setSourceXmlRootNode( ref resultData, i_workFolderPath ) == false)
            {
                return resultData;
            }
            if (setTargetXml( ref resultData ) == false)
            {
                return resultData;
            }
            if (updateTargetXml( ref resultData ) == false)
            {
                return resultData;
            }
            resultData.Result = DtResultType.Success;

            return resultData;
        }

        static public CDtResultData Backup( string i_backUpFolderPath )
        {
            var resultData = new CDtResultData( DtResultType.Failure );
            // Builds <backup folder>\FaxCooperation\FAXConfiguration.xml, the same relative layout
            // the exporter writes in the work folder.
            var backupFilePath = Path.Combine( Path.Combine( i_backUpFolderPath, "FaxCooperation" ), "FAXConfiguration.xml" );

            // The result is set to Success whatever Backup does; a failure inside it can only
            // surface as an exception for the caller to catch.
            CDtSettingImportExportUtility.Backup( CDtSystemConfiguration.FaxConfigurationFilePath, backupFilePath );
            resultData.Result = DtResultType.Success;

            return resultData;
        }

        static public CDtResultData Rollback( string i_backUpFolderPath )
        {
            var resultData = new CDtResultData( DtResultType.Failure );

            var backupFilePath = Path.Combine( Path.Combine( i_backUpFolderPath, "FaxCooperation" ), "FAXConfiguration.xml" );

            // Copies in the opposite direction to Backup: from the backup file back over the live
            // configuration path.
            CDtSettingImportExportUtility.Rollback( backupFilePath, CDtSystemConfiguration.FaxConfigurationFilePath );
            resultData.Result = DtResultType.Success;

            return resultData;
        }

        /// <summary>
        /// インポート対象のバージョンチェック
        /// </summary>
        /// <param name="o_resultData">エラー時の値設定用</param>
        /// <param name="i_workFolderPath">インポートXML読み込み用パス設定</param>
        /// <returns></returns>
        private bool setSourceXmlRootNode( ref CDtResultData o_resultData, string i_workFolderPath )
        {
            // Three-argument Path.Combine gives the same path shape that Backup and Rollback build
            // with nested two-argument calls.
            var sourceFaxCoopSettingXmlPath = Path.Combine( i_workFolderPath, "FaxCooperation", "FAXConfiguration.xml" );
            // A missing import file throws FileNotFoundException instead of returning false, so it
            // reaches the caller's exception handler rather than the result-data message.
            if (File.Exists( sourceFaxCoopSettingXmlPath ) == true)
            {
                // バージョンチェックのためにインポートソース情報を読み込む
                var sourceFaxCoopSettingXml = new XmlDocument();
                CDtXmlFileAccess.Load( ref sourceFaxCoopSettingXml, sourceFaxCoopSettingXmlPath, false );
                // Null means no node compatible with version "2.0" was found; that is reported as
                // an unsupported version through the result data, not thrown.
                m_sourceFaxCoopSettingRootNode = CDtCompatibleUtility.GetImportSourceRootNode( sourceFaxCoopSettingXml, "2.0" ) as XmlNode;

                // バージョンチェック検証失敗
                if (m_sourceFaxCoopSettingRootNode == null)
                {
                    CDtDefines.Logger.LogError( "Not supported version. xml={0} value={1}", "FAXConfiguration.xml", "2.0" );
                    o_resultData.Result = DtResultType.Failure;
                    o_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData( "MG_SIE_0014", CDtBrowserErrorCodeManager.Instance.GetProperty( "001" ) );
                    return false;
                }
            }
            else
            {
                // 想定外ケース
                throw new FileNotFoundException( "Import FAXConfiguration.xml not found." );
            }

            return true;
        }

        /// <summary>
        /// インポートターゲットのシステム設定XMLを設定
        /// </summary>
        /// <param name="o_resultData">エラー時の値設定用</param>
        /// <returns></returns>
        private bool setTargetXml( ref CDtResultData o_resultData )
        {
            // 現在の システム設定XMLをロード
            if ( File.Exists( CDtSystemConfiguration.FaxConfigurationFilePath ) == true )
            {
                // LoadXml fills the result data when it fails. A missing live file is not an
                // error: the field stays null and updateTargetXml builds a fresh document.
                m_targetFaxCoopSettingXml = CDtSettingImportExportUtility.LoadXml( ref o_resultData, CDtSystemConfiguration.FaxConfigurationFilePath ) as XmlDocument;
                if ( m_targetFaxCoopSettingXml == null )
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// インポートソースの設定値をインポートターゲットのシステム設定に反映
        /// </summary>
        /// <param name="o_resultData">エラー時の値設定用</param>
        /// <returns></returns>
        private bool updateTargetXml( ref CDtResultData o_resultData )
        {
            // Through Import this is always non-null, because setSourceXmlRootNode stops the chain
            // whenever the root is null.
            if ( m_sourceFaxCoopSettingRootNode != null )
            {
                // そのまま上書きをするので旧エリアをクリアして作成
                if ( m_targetFaxCoopSettingXml != null )
                {
                    // RemoveAll empties the loaded document, declaration included, so only the
                    // imported root remains; an XML document may hold only one root element, so
                    // appending without clearing would fail.
                    m_targetFaxCoopSettingXml.RemoveAll();
                }
                else
                {
                    m_targetFaxCoopSettingXml = new XmlDocument( );
                    var xmldecl = m_targetFaxCoopSettingXml.CreateXmlDeclaration( "1.0", "utf-8", null );
                    m_targetFaxCoopSettingXml.AppendChild( xmldecl );

                    // ファイルの階層が存在しない場合、フォルダ生成
                    var folderPath = System.IO.Path.GetDirectoryName( CDtSystemConfiguration.FaxConfigurationFilePath );
                    // The live file may not exist yet, and saving needs its folder to be present.
                    if ( System.IO.Directory.Exists( folderPath ) == false )
                    {
                        System.IO.Directory.CreateDirectory( folderPath );
                    }
                }

                // ソースとなるデータを転送
                var writeOut = m_targetFaxCoopSettingXml.ImportNode( m_sourceFaxCoopSettingRootNode, true );
                m_targetFaxCoopSettingXml.AppendChild( writeOut );

                if ( CDtSettingImportExportUtility.SaveXml( ref o_resultData, m_targetFaxCoopSettingXml, CDtSystemConfiguration.FaxConfigurationFilePath ) == false )
                {
                    return false;
                }
            }

            return true;
        }

    }
}
