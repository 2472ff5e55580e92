/*
 * Replaces the live Document Monitor setting file with one taken from a work folder. Import runs
 * three steps in a fixed order. setSourceXmlRootNode loads DocumentMonitor\DocMonitorSetting.xml
 * and keeps the node returned by the "2.0" compatibility lookup in a field. setTargetXml loads the
 * current live file into a second field when that file exists, and updateTargetXml clears or
 * creates that document, copies the source node in and saves it. Each step returns false after
 * recording failure in the ref result, which stops Import, while the static Backup and Rollback
 * copy the live file to and from the same relative path under a backup folder.
 */
using System.IO;
using System.Windows;
using System.Xml;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.SettingImportExportLib.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.TaskTray.DocumentMonitor;

namespace Selnevel.elroVo.Common.BrowserSystemSettingsPlugin
{
    /// <summary>
    /// Document monitor のシステム設定の Importer クラスです。
    /// </summary>
    internal class CDtDocumentMonitorSystemSettingsImporter
    {
        /// <summary>
        /// 指定したワーキングフォルダからインポート対象となる Document monitor のシステム設定のインポートを行います。 
        /// </summary>
        /// <param name="i_workFolderPath">The work folder path.</param>
        /// <returns>CDtResultData</returns>
        public CDtResultData Import(string i_workFolderPath)
        {
            // Starts as Failure so each failed step reports failure unless the step sets its
            // own error data. The steps must run in this order because the source node and target
            // document are kept in fields that updateTargetXml reads.
            CDtResultData result = new CDtResultData(DtResultType.Failure);

            //import元XMLの設定
            if (!this.setSourceXmlRootNode(ref result, i_workFolderPath))
            {
                return result;
            }

            //targetXMLの設定
            if (!this.setTargetXml(ref result))
            {
                return result;
            }

            //targetXMLの更新
            if (!this.updateTargetXml(ref result))
            {
                return result;
            }

            result.Result = DtResultType.Success;

            return result;
        }

        #region バックアップ/リストア
        /// <summary>
        /// インポート対象のバックアップを対象フォルダに作成します
        /// </summary>
        /// <param name="i_backUpFolderPath">バックアップを作成する対象のフォルダパス</param>
        /// <returns>編集結果</returns>
        public static CDtResultData Backup(string i_backUpFolderPath)
        {
            CDtResultData outParam = new CDtResultData(DtResultType.Failure);

            // The backup goes to the same DocumentMonitor\DocMonitorSetting.xml path that Export
            // writes and Import reads, relative to the given folder.
            string outFile = Path.Combine(
                Path.Combine(i_backUpFolderPath, "DocumentMonitor"),
                "DocMonitorSetting.xml");

            CDtSettingImportExportUtility.Backup(
                CDtSettigInfoHandler.SettingFileName,
                outFile);

            // Reached whenever the helper returns without throwing, so the result is Success in
            // that case.
            outParam.Result = DtResultType.Success;

            return outParam;
        }

        /// <summary>
        /// インポート失敗時のリストアを行います。
        /// </summary>
        /// <param name="i_backUpFolderPath">リストア対象のフォルダパス</param>
        /// <returns>編集結果</returns>
        public static CDtResultData Rollback(string i_backUpFolderPath)
        {
            CDtResultData outParam = new CDtResultData(DtResultType.Failure);

            string srcFile = Path.Combine(
                Path.Combine(i_backUpFolderPath, "DocumentMonitor"),
                "DocMonitorSetting.xml");

            // Source and destination are the reverse of Backup: the saved copy is written back
            // over the live setting file.
            CDtSettingImportExportUtility.Rollback(
                srcFile,
                CDtSettigInfoHandler.SettingFileName);

            outParam.Result = DtResultType.Success;

            return outParam;
        }
        #endregion

        #region 内部関数
        /// <summary>
        /// インポート元XMLをデシリアライズしたデータをメンバに保存します。
        /// </summary>
        /// <param name="o_resultData">結果データ</param>
        /// <param name="i_workFolderPath">インポート対象のフォルダパス</param>
        /// <returns>処理成否</returns>
        private bool setSourceXmlRootNode(ref CDtResultData o_resultData, string i_workFolderPath)
        {
            //importするファイル
            string importFilePath = Path.Combine(i_workFolderPath, "DocumentMonitor", "DocMonitorSetting.xml");
            // A missing import file raises FileNotFoundException rather than returning false, so
            // Import's caller gets an exception instead of a failure result.
            if (File.Exists(importFilePath))
            {
                XmlDocument importXmlDoc = new XmlDocument();

                CDtXmlFileAccess.Load(ref importXmlDoc, importFilePath, false);

                // The version string matches the one Export passes to AppendCompatibleNode, and a
                // null node is treated as an unsupported version.
                m_sourceDocMonitorSettingRootNode = CDtCompatibleUtility.GetImportSourceRootNode(
                                    importXmlDoc,
                                    "2.0") as XmlNode;

                if (m_sourceDocMonitorSettingRootNode == null)
                {
                    CDtDefines.Logger.LogError("Not supported version. xml={0} value={1}",
                                 "DocMonitorSetting.xml",
                                 "2.0");

                    // The result is filled in here directly, because no helper on this path writes
                    // error data into it.
                    o_resultData.Result = DtResultType.Failure;
                    o_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                                   "MG_SIE_0014",
                                   CDtBrowserErrorCodeManager.Instance.GetProperty("001"));

                    return false;
                }
            }
            else
            {
                throw new FileNotFoundException("Import DocMonitorSetting.xml not found.");
            }

            return true;
        }

        /// <summary>
        /// 書き込み先のXMLをロードします。
        /// </summary>
        /// <param name="o_resultData">結果データ</param>
        /// <returns>処理成否</returns>
        private bool setTargetXml(ref CDtResultData o_resultData)
        {
            // When no live file exists, the target field is left untouched and the step still
            // succeeds, and updateTargetXml then builds a new document.
            if (File.Exists(CDtSettigInfoHandler.SettingFileName))
            {
                m_targetDocMonitorSettingXml = CDtSettingImportExportUtility.LoadXml(
                                    ref o_resultData,
                                    CDtSettigInfoHandler.SettingFileName) as XmlDocument;

                // A null document means LoadXml failed, and it has had the chance to record the
                // error through the ref result.
                if (m_targetDocMonitorSettingXml == null)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// ターゲットのXMLデータを更新します。
        /// </summary>
        /// <param name="o_resultData">結果データ</param>
        /// <returns>処理成否</returns>
        private bool updateTargetXml(ref CDtResultData o_resultData)
        {
            // Nothing is written when no source node was stored.
            if (m_sourceDocMonitorSettingRootNode != null)
            {
                // RemoveAll clears the loaded document so that the imported node becomes its only
                // root element, because an XmlDocument allows just one document element.
                if (m_targetDocMonitorSettingXml != null)
                {
                    //今まで保存していた内容を削除する
                    m_targetDocMonitorSettingXml.RemoveAll();
                }
                else
                {
                    //今まで保存していた内容がなければ、新規XMLを作成する
                    m_targetDocMonitorSettingXml = new XmlDocument();

                    //XML宣言
                    XmlDeclaration xmldecl;
                    xmldecl = m_targetDocMonitorSettingXml.CreateXmlDeclaration("1.0", "utf-8", null);
                    m_targetDocMonitorSettingXml.AppendChild(xmldecl);

                    // This branch covers the case with no existing setting file, so the file's
                    // folder is created here before SaveXml writes into it.
                    string directoryName = Path.GetDirectoryName(CDtSettigInfoHandler.SettingFileName);
                    if (!Directory.Exists(directoryName))
                    {
                        Directory.CreateDirectory(directoryName);
                    }
                }

                //データのセットを置き換える
                //importした値をexportした値に入れ替え
                //ワークフォルダXMLに移し変えてファイルを更新
                XmlNode exportNode = m_targetDocMonitorSettingXml.ImportNode(m_sourceDocMonitorSettingRootNode, true);
                // ImportNode with deep set to true gives the target document its own copy of the
                // source node, so the copy can be appended.
                m_targetDocMonitorSettingXml.AppendChild(exportNode);

                //xmlデータを保存する
                if (!CDtSettingImportExportUtility.SaveXml(
                    ref o_resultData,
                    m_targetDocMonitorSettingXml,
                    CDtSettigInfoHandler.SettingFileName))
                {
                    return false;
                }
            }

            return true;
        }
        #endregion

        #region フィールド
        /// <summary>
        /// ソース XML ドキュメントのルートノード
        /// </summary>
        private XmlNode m_sourceDocMonitorSettingRootNode;

        /// <summary>
        /// ターゲット XML ドキュメント
        /// </summary>
        private XmlDocument m_targetDocMonitorSettingXml;
        #endregion
    }
}
