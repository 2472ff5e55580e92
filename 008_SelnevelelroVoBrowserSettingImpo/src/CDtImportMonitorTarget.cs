/*
 * Imports monitoring-target settings from an extracted folder by merging its
 * MonitorTargetDefinition.xml, and optionally its MonitorConfig.xml, into the user's current
 * files. ImportUserData runs a fixed chain of steps: load the source, load the destination, drop
 * duplicate or unusable targets, check and merge the configured limits, check capacity, and write
 * the files. The steps share state through instance fields: loaded documents, per-kind target
 * counts and the effective limits, where -1 means not yet set. Any step can end the chain by
 * filling the result and returning false. A failed result is shown in a message box before
 * returning.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Configuration;
using Selnevel.elroVo.Common.Configuration.Import;
using Selnevel.elroVo.Common.SettingImportExportLib.Common;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Xml;

namespace Selnevel.elroVo.Browser.SettingImport
{
    /// <summary>
    /// モニタリング対象インポートクラス
    /// </summary>
    public class CDtImportMonitorTarget
    {
        /// <summary>
        /// 取込み元XMLのMonitorTargetDefinition.xmlのルートノード
        /// </summary>
        private XmlNode m_sourceMonitorTargetDefinitionRootNode;

        /// <summary>
        /// 取込み元XMLのMonitorConfig.xmlのルートノード
        /// </summary>
        private XmlNode m_sourceMonitorConfigRootNode;

        /// <summary>
        /// 取込み先のMonitorTargetDefinitionデータ
        /// </summary>
        private XmlDocument m_targetMonitorTargetDefinitionXml;

        /// <summary>
        /// 取込み先のMonitorConfigデータ
        /// </summary>
        private XmlDocument m_targetMonitorConfigXml;

        /// <summary>
        /// 取込み先のカテゴリ検索条件
        /// </summary>
        private XmlDocument m_targetCategorySearchConditionXml;

        /// <summary>
        /// 取込み元MonitorTarget件数
        /// </summary>
        private int m_sourceMonitorTargetCount;

        /// <summary>
        /// 取込み元SeigtonFax件数
        /// </summary>
        private int m_sourceSeitonFaxCount;

        /// <summary>
        /// 最大モニタリング対象数（変更なしの場合はMonitorConfig.xmlが取り込まれないため、この値を初期化）
        /// </summary>
        private int m_maxTargets = -1;

        /// <summary>
        /// 最大静音FAX受信モニタリング対象数（変更なしの場合はMonitorConfig.xmlが取り込まれないため、この値を初期化）
        /// </summary>
        private int m_maxSeitonFaxTargets = -1;

        /// <summary>
        /// MonitorTargetDefinitionXMLのバージョン
        /// </summary>
        private string m_monitorTargetDefinitionXmlVersion = string.Empty;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtImportMonitorTarget()
        {
        }

        /// <summary>
        /// モニタリング対象のユーザデータをインポートする
        /// </summary>
        /// <param name="i_workFolderPath">取り込み対象の展開されているフォルダのパス</param>
        /// <param name="i_ownerWindow">オーナーWindow</param>
        /// <returns>取込み結果</returns>
        [CLSCompliant(false)]
        public CDtImportResult ImportUserData(string i_workFolderPath, Window i_ownerWindow)
        {
            // The result starts as NG, so a path that neither sets OK nor fills a message still
            // falls into the fallback message in the finally block.
            var importResult = new CDtImportResultEx(DtImportResultKinds.NG);

            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("ImportUserData"),
                                               "Argument1 = {0}", i_workFolderPath);

                // 込み元XMLの妥当性チェック
                if (!setSourceXmlRootNode(ref importResult, i_workFolderPath))
                {
                    // Source loading must come first, because setTargetXml loads the destination
                    // MonitorConfig only when a source MonitorConfig root was stored.
                    return importResult;
                }

                // 取込み先の情報を取得する
                setTargetXml();

                // 重複のチェックを行う
                if (!checkDuplicatedAndRemove(ref importResult))
                {
                    // This check only fails when the source root's first child is not the target
                    // list; duplicates are removed silently.
                    return importResult;
                }

                // 更新が必要かのチェック
                if (!isUpdateTargetXML(ref importResult))
                {
                    // If every source target was a duplicate or was skipped, and no MonitorConfig
                    // was supplied, both source roots are now null, so the import ends here with
                    // OK and nothing is written.
                    return importResult;
                }

                // 関連XMLのチェック
                if (!checkRelatedXml(ref importResult))
                {
                    // checkRelatedXml can null the MonitorConfig source root when the destination
                    // needs no change, so update need is checked a second time below.
                    return importResult;
                }

                // 更新が必要かのチェック
                if (!isUpdateTargetXML(ref importResult))
                {
                    // For example, a source holding only already-registered targets plus limits
                    // that change nothing ends here as OK with no file written.
                    return importResult;
                }

                // 最大件数のチェックを行う
                if (!checkMaxCount(ref importResult))
                {
                    // Capacity is checked only after the limits are final, because
                    // checkMonitorConfigXml may raise them from the source file or take them from
                    // the manager.
                    return importResult;
                }

                // 取込み先ファイルを更新する
                if (!updateTargetXml(ref importResult))
                {
                    // As shown, updateTargetXml returns false only when a target list node is not
                    // where it is expected.
                    return importResult;
                }

                // 結果を入力する
                importResult.Result = DtImportResultKinds.OK;
            }
            catch (IOException e)
            {
                // ロギングする
                CDtDefines.Logger.LogErrorException(e);
                // An I/O failure in any step maps to IOError with error code 091, and this
                // replaces any message a step set before throwing.
                importResult.Result = DtImportResultKinds.NG;
                importResult.Error = DtImportErrorType.IOError;
                importResult.MessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                    "MG_SIE_0015",
                    new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("091") });
            }
            catch (Exception e)
            {
                // ロギングする
                CDtDefines.Logger.LogErrorException(e);
                // Any other exception maps to Failed with code 101, for example Enum.Parse on an
                // unknown target type or int.Parse on a non-numeric limit.
                importResult.Result = DtImportResultKinds.NG;
                importResult.Error = DtImportErrorType.Failed;
                importResult.MessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                    "MG_SIE_0015",
                    new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("101") });
            }
            finally
            {
                // 取込み元XML
                m_sourceMonitorTargetDefinitionRootNode = null;
                // The loaded documents are released after every call, whether it succeeded or
                // failed.
                m_sourceMonitorConfigRootNode = null;

                // 取込み先XML
                m_targetMonitorTargetDefinitionXml = null;
                m_targetMonitorConfigXml = null;

                // 失敗の場合はメッセージボックスを表示
                if (DtImportResultKinds.NG.Equals(importResult.Result))
                {
                    // This is a safety net for an NG result that has no message, so the user
                    // always sees some error (code 111).
                    if (importResult.MessageData == null)
                    {
                        CDtDefines.Logger.LogError("Unexpected error.");
                        importResult.Error = DtImportErrorType.Failed;
                        importResult.MessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                            "MG_SIE_0015",
                            new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("111") });
                    }

                    // Every NG outcome, including early returns from the helpers, reaches the user
                    // here.
                    CDtComponentImportImpl.ShowMessageBox(i_ownerWindow, importResult.MessageData);
                }

                // ロギングする
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("ImportUserData"),
                                               "Return = {0}", importResult);
            }

            // On the early no-update paths this result carries OK, set by isUpdateTargetXML.
            return importResult;
        }

        /// <summary>
        /// 取込み元XMLをチェックし、妥当であれば取込み元XMLのルートノードを格納する。
        /// </summary>
        /// <param name="o_importResult">インポート結果</param>
        /// <param name="i_workFolderPath">取り込み対象の展開されているフォルダのパス</param>
        /// <returns>妥当であればTrue、妥当でなければFalse</returns>
        private bool setSourceXmlRootNode(ref CDtImportResultEx o_importResult, string i_workFolderPath)
        {
            // MonitorTargetDefinition.xmlのチェックを行い、失敗の場合はエラーデータを返却する
            string targetPath = Path.Combine(i_workFolderPath, CDtMonitorTargetHandler.TARGET_DIFINITION_FILE_NAME);

            // MonitorTargetDefinition.xml is mandatory; without it the import fails with code 001
            // before anything else is read.
            if (!File.Exists(targetPath))
            {
                CDtDefines.Logger.LogError("Import xml not exists. xml={0}", targetPath);
                o_importResult.Result = DtImportResultKinds.NG;
                o_importResult.Error = DtImportErrorType.Failed;
                o_importResult.MessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                    "MG_SIE_0015",
                    new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("001") });
                return false;
            }

            XmlDocument source = new XmlDocument();
            // The file is loaded in full before its version is examined.
            CDtComponentImportImpl.LoadXml(ref source, targetPath, false);

            // モニタリング対象定義ファイルのバージョンをチェック
            m_monitorTargetDefinitionXmlVersion = CDtSettingImportExportConstants.MONITOR_TARGET_DEFINITION_XML_VERSION_NOW;
            // The version string is preset to the current version constant and passed by ref; its
            // value after the call is what gets logged. A null root means the version is not
            // supported, which gives VersionError with code 011.
            m_sourceMonitorTargetDefinitionRootNode
                = CDtCompatibleUtility.GetImportSourceRootNode(source, CDtSettingImportExportConstants.MonitorTargetDefinitionXmlVersionList, ref m_monitorTargetDefinitionXmlVersion) as XmlNode;

            if (m_sourceMonitorTargetDefinitionRootNode == null)
            {
                CDtDefines.Logger.LogError("Not supported version. xml={0} value={1}",
                    CDtMonitorTargetHandler.TARGET_DIFINITION_FILE_NAME, m_monitorTargetDefinitionXmlVersion);

                o_importResult.Result = DtImportResultKinds.NG;
                o_importResult.Error = DtImportErrorType.VersionError;
                o_importResult.MessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                    "MG_SIE_0014",
                    new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("011") });
                return false;
            }

            // MonitorConfig.xmlのチェックを行い、失敗の場合はエラーデータを返却する
            string monitorConfigPath = Path.Combine(i_workFolderPath, CDtMonitorTargetHandler.MONITOR_CONFIG_FILE_NAME);
            // MonitorConfig.xml is optional. When it is absent, m_sourceMonitorConfigRootNode
            // stays null, so setTargetXml skips the destination config and checkMonitorConfigXml
            // falls back to the manager's limits.
            if (File.Exists(monitorConfigPath))
            {
                XmlDocument monitorConfig = new XmlDocument();
                CDtComponentImportImpl.LoadXml(ref monitorConfig, monitorConfigPath, false);

                // Only version "1.0" of MonitorConfig is accepted; anything else fails with code
                // 021.
                m_sourceMonitorConfigRootNode = CDtCompatibleUtility.GetImportSourceRootNode(monitorConfig, "1.0") as XmlNode;

                if (m_sourceMonitorConfigRootNode == null)
                {
                    CDtDefines.Logger.LogError("Not supported version. xml={0} value={1}",
                        CDtMonitorTargetHandler.MONITOR_CONFIG_FILE_NAME, "1.0");

                    o_importResult.Result = DtImportResultKinds.NG;
                    o_importResult.Error = DtImportErrorType.VersionError;
                    o_importResult.MessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                        "MG_SIE_0014",
                        new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("021") });
                    return false;
                }
            }

            // Both source roots are now stored; the config root may be null.
            return true;
        }

        /// <summary>
        /// 取込先XMLを格納する。
        /// </summary>
        private void setTargetXml()
        {
            // MonitorTargetDefinition.xml
            if (File.Exists(CDtMonitorTargetHandler.TARGET_DIFINITION_FILE_PATH))
            {
                // If no destination definition file exists, the field stays null and
                // updateTargetXml later creates a new file from the source root.
                m_targetMonitorTargetDefinitionXml = new XmlDocument();
                CDtComponentImportImpl.LoadXml(ref m_targetMonitorTargetDefinitionXml, CDtMonitorTargetHandler.TARGET_DIFINITION_FILE_PATH, true);
            }

            // MonitorConfig.xml
            if (m_sourceMonitorConfigRootNode != null &&
                File.Exists(CDtMonitorTargetHandler.MONITOR_CONFIG_FILE_PATH))
            {
                // The destination config is loaded only when the source supplies one, so the limit
                // merge in checkMonitorConfigXml runs only when both are present.
                m_targetMonitorConfigXml = new XmlDocument();
                CDtComponentImportImpl.LoadXml(ref m_targetMonitorConfigXml, CDtMonitorTargetHandler.MONITOR_CONFIG_FILE_PATH, true);
            }
        }


        /// <summary>
        /// 重複のチェックを行い、チェック対象のXMLから重複しているノードを削除する。
        /// </summary>
        /// <param name="o_importResult">インポート結果</param>
        /// <returns>重複の有無。重複なしはTrue、重複ありはFalse</returns>
        private bool checkDuplicatedAndRemove(ref CDtImportResultEx o_importResult)
        {
            // The target entries are expected under the first child of the source root, which must
            // be the target list element; otherwise the import fails with code 031.
            XmlNode source = m_sourceMonitorTargetDefinitionRootNode.FirstChild;

            if (!source.Name.Equals(CDtMonitorTargetHandler.XML_NODE_TARGETLIST))
            {
                CDtDefines.Logger.LogError("Import xml is broken. node={0}", CDtMonitorTargetHandler.XML_NODE_TARGETLIST);
                o_importResult.Result = DtImportResultKinds.NG;
                o_importResult.Error = DtImportErrorType.Failed;
                o_importResult.MessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                    "MG_SIE_0015",
                    new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("031") });
                return false;
            }

            // Nodes to drop are collected here and removed after the loop, so the child list is
            // not changed while it is being enumerated.
            var removeList = new Collection<XmlNode>();

            foreach (XmlNode node in source.ChildNodes)
            {
                // A target counts as a duplicate when the manager already has one with the same
                // cabinet path and folder path pair.
                XmlNode cabinetPathNode = node.SelectSingleNode(CDtMonitorTargetHandler.XML_NODE_CABINETPATH);
                XmlNode folderPathNode = node.SelectSingleNode(CDtMonitorTargetHandler.XML_NODE_FOLDERPATH);

                if (CDtMoniTargetHandlerManager.Instance.GetMonitorTarget(cabinetPathNode.InnerText, folderPathNode.InnerText) != null)
                {
                    // 重複しているのでノードを削除する
                    removeList.Add(node);
                }
                else
                {
                    // A type that matches none of the branches below is neither counted nor
                    // removed, so it stays in the list to be imported.
                    XmlNode typeNode = node.SelectSingleNode(CDtMonitorTargetHandler.XML_NODE_TYPE);
                    // Enum.Parse throws for a type name the enum does not define, and that is
                    // reported by the general catch in ImportUserData.
                    DtMonitorTargetType monitorTargetType = (DtMonitorTargetType)Enum.Parse(typeof(DtMonitorTargetType), typeNode.InnerText);

                    if (DtMonitorTargetType.Normal.Equals(monitorTargetType) ||
                        DtMonitorTargetType.CategoryGlobalSearchCondition.Equals(monitorTargetType))
                    {
                        // Normal targets and global category-search targets both count toward the
                        // general monitoring limit.
                        m_sourceMonitorTargetCount++;
                    }
                    else if (DtMonitorTargetType.CategoryLocalSearchCondition.Equals(monitorTargetType))
                    {
                        // 取込み条件が一つ以上存在する場合ならばOK
                        if (checkLocalSearchCondition(folderPathNode))
                        {
                            // A local category-search target is kept and counted only if the
                            // destination's CategorySearchCondition.xml has a condition for its
                            // folder; otherwise it is removed.
                            m_sourceMonitorTargetCount++;
                        }
                        else
                        {
                            //条件なしならばスキップ
                            removeList.Add(node);
                        }
                    }
                    else if (DtMonitorTargetType.SeitonFax.Equals(monitorTargetType))
                    {
                        // SeitonFax targets are counted separately against their own limit, and
                        // their target list children are emptied so no search conditions are
                        // imported with them.
                        m_sourceSeitonFaxCount++;
                        // SeitonFaxの場合は、検索条件を無視して取込む
                        node.SelectSingleNode(CDtMonitorTargetHandler.XML_NODE_SEITONFAXTARGETLIST).RemoveAll();
                    }
                }

            }

            // 取込み元にモニタリング対象がない場合
            if (m_sourceMonitorTargetCount == 0 && m_sourceSeitonFaxCount == 0)
            {
                // 取込み先ファイルを更新する必要がないので、ルートノードをnullにする
                m_sourceMonitorTargetDefinitionRootNode = null;
                // With no importable target left, the whole definition import is dropped, so the
                // pending removals are never applied. For example, a source holding two
                // already-registered targets gives counts 0 and 0, and only MonitorConfig can
                // still be written.
                m_targetMonitorTargetDefinitionXml = null;
                return true;
            }

            // 削除対象のノードを削除する
            foreach (XmlNode node in removeList)
            {
                // Removal happens only when at least one target remains to import.
                source.RemoveChild(node);
            }

            // 正常・何もしない
            return true;
        }


        /// <summary>
        /// 取込みデータがローカルディレクトリのモニタリング設定である場合の<br />
        /// 検索条件の有無をチェックする
        /// </summary>
        /// <param name="i_folderPathNode">フォルダパスノード</param>
        /// <returns>フォルダに対する検索条件があればTrue、それ以外はFalse</returns>
        private bool checkLocalSearchCondition(XmlNode i_folderPathNode)
        {
            // The destination condition file is loaded at most once per instance and then reused;
            // it is not cleared in the finally block of ImportUserData.
            if (m_targetCategorySearchConditionXml == null)
            {
                // The path is built under the local user-neutral app data search folder.
                string path = Path.Combine(CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath, CDtBrowserDataFileConstants.SEARCH_FOLDER,
                    "CategorySearchCondition.xml");

                if (File.Exists(path))
                {
                    m_targetCategorySearchConditionXml = new XmlDocument();
                    CDtComponentImportImpl.LoadXml(ref m_targetCategorySearchConditionXml, path, true);
                }
            }

            if (m_targetCategorySearchConditionXml != null)
            {
                // The condition ID is derived from the folder path text; an empty ID means no
                // condition can match.
                string id = CDtCommonDataUtility.GetCategorySearchItemID(i_folderPathNode.InnerText);

                if (!string.IsNullOrEmpty(id))
                {
                    // フォルダに対しての条件があればインポート可能
                    if (m_targetCategorySearchConditionXml.DocumentElement.SelectSingleNode("Category/Condition[@Id='" + id + "']") != null)
                    {
                        // A Condition element under Category whose Id attribute equals the derived
                        // ID makes the target importable.
                        return true;
                    }
                }
            }

            // The result is false when the condition file does not exist, when no ID can be
            // derived, or when no condition matches.
            return false;
        }

        /// <summary>
        /// 取込み対象の関連するXMLだけが存在する場合が<br />
        /// 存在するのでそのチェックをここで行う
        /// </summary>
        /// <param name="o_importResult">インポート結果</param>
        /// <returns>妥当だとTrue、妥当ではないとFalse</returns>
        private bool checkRelatedXml(ref CDtImportResultEx o_importResult)
        {
            // MonitorConfig.xmlのチェック
            if (!checkMonitorConfigXml(ref o_importResult))
            {
                // This wraps only the MonitorConfig check; its failure result already carries the
                // message.
                return false;
            }

            return true;
        }

        /// <summary>
        /// MonitorConfigXmlのチェックを行う
        /// </summary>
        /// <param name="o_importResult">インポート結果</param>
        /// <returns>妥当だとTrue、妥当ではないとFalse</returns>
        private bool checkMonitorConfigXml(ref CDtImportResultEx o_importResult)
        {
            // Limits are read from the source file only when one was supplied and accepted;
            // otherwise the else branch uses the manager's values.
            if (m_sourceMonitorConfigRootNode != null)
            {
                // 取込み数を取得する
                foreach (XmlNode node in m_sourceMonitorConfigRootNode.ChildNodes)
                {
                    if (node.Name.Equals(CDtMonitorTargetHandler.XML_NODE_MAXTARGETS))
                    {
                        // int.Parse throws on non-numeric text, which ends the import through the
                        // general catch in ImportUserData.
                        m_maxTargets = int.Parse(node.InnerText, CultureInfo.InvariantCulture);
                    }
                    else if (node.Name.Equals(CDtMonitorTargetHandler.XML_NODE_MAXSEITONFAXTARGETS))
                    {
                        m_maxSeitonFaxTargets = int.Parse(node.InnerText, CultureInfo.InvariantCulture);
                    }
                }

                // チェック
                if (m_maxTargets == -1 ||
                    m_maxSeitonFaxTargets == -1)
                {
                    // A -1 left in either field means the source file lacked that element, so the
                    // file is rejected with code 041.
                    CDtDefines.Logger.LogWarning("MonitorConfig.xml check NG.");
                    o_importResult.Result = DtImportResultKinds.NG;
                    o_importResult.Error = DtImportErrorType.Failed;
                    o_importResult.MessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                        "MG_SIE_0015",
                        new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("041") });
                    return false;
                }

                // 他の数値より小さいのであれば、そちらに書き換える
                if (m_targetMonitorConfigXml != null)
                {
                    // This flag tracks whether the destination config needs writing at all.
                    bool isChanged = false;

                    foreach (XmlNode node in m_targetMonitorConfigXml.DocumentElement.ChildNodes)
                    {
                        if (node.Name.Equals(CDtMonitorTargetHandler.XML_NODE_MAXTARGETS))
                        {
                            // The source limit is written into the destination only when it
                            // exceeds the manager's current maximum. For example, with a manager
                            // maximum of 20 and a source value of 30, the node becomes "30"; with
                            // a manager maximum of 50, the node is left alone and m_maxTargets
                            // takes the node's own text.
                            if (CDtMoniTargetHandlerManager.MaximumMonitorTargets < m_maxTargets)
                            {
                                isChanged = true;
                                node.InnerText = m_maxTargets.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                // Managerの最大数の方が小さいので、Managerの値を使用するようにする
                                m_maxTargets = int.Parse(node.InnerText, CultureInfo.InvariantCulture);
                            }
                        }
                        else if (node.Name.Equals(CDtMonitorTargetHandler.XML_NODE_MAXSEITONFAXTARGETS))
                        {
                            // The SeitonFax limit follows the same rule, comparing against the
                            // manager instance's SeitonFax maximum.
                            if (CDtMoniTargetHandlerManager.Instance.MaximumSeitonFaxMonitorTargets < m_maxSeitonFaxTargets)
                            {
                                isChanged = true;
                                node.InnerText = m_maxSeitonFaxTargets.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                // Managerの最大数の方が小さいので、Managerの値を使用するようにする
                                m_maxSeitonFaxTargets = int.Parse(node.InnerText, CultureInfo.InvariantCulture);
                            }
                        }
                    }

                    // 何も書き換えがなかった場合は何もしない
                    if (!isChanged)
                    {
                        // When no limit was raised, the config is neither written nor counted as
                        // an update, and the second isUpdateTargetXML can end the import as OK.
                        m_sourceMonitorConfigRootNode = null;
                        m_targetMonitorConfigXml = null;
                    }
                }


            }
            else
            {
                // Managerの値を使用する
                m_maxTargets = CDtMoniTargetHandlerManager.MaximumMonitorTargets;
                // With no source config, capacity is checked against the limits the manager
                // already has.
                m_maxSeitonFaxTargets = CDtMoniTargetHandlerManager.Instance.MaximumSeitonFaxMonitorTargets;
            }

            // If the destination has no MonitorConfig, the source limits are used as they are and
            // the file is written new.
            return true;
        }

        /// <summary>
        /// 最大件数のチェックを行う
        /// </summary>
        /// <param name="o_importResult">インポート結果</param>
        /// <returns>最大件数を超えない場合はTrue、最大件数を超える場合はFalse</returns>
        private bool checkMaxCount(ref CDtImportResultEx o_importResult)
        {
            // The capacity check is skipped when only MonitorConfig is being imported, because no
            // targets are added.
            if (m_sourceMonitorTargetDefinitionRootNode != null)
            {
                //　MonitorTarget
                int targetCount = m_sourceMonitorTargetCount + CDtMoniTargetHandlerManager.Instance.CurrentNumberOfMonitorTargets;

                // The limit is compared with the existing targets plus the importable ones. For
                // example, a maximum of 10 with 8 registered and 3 importable gives 11, which
                // fails with code 051.
                if (m_maxTargets < targetCount)
                {
                    CDtDefines.Logger.LogError("MonitorTarget maxCount check NG.");
                    o_importResult.Result = DtImportResultKinds.NG;

                    string propertyValue = CDtBrowserErrorCodeManager.Instance.GetProperty("051");
                    o_importResult.Error = DtImportErrorType.Failed;
                    o_importResult.MessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_BSR_0026", new object[] { propertyValue });
                    return false;
                }

                // SeitonFax
                int seitonFaxCount = m_sourceSeitonFaxCount + CDtMoniTargetHandlerManager.Instance.CurrentNumberOfSeitonFax;

                // SeitonFax capacity is checked on its own, with its own count and limit, and
                // fails with code 061.
                if (m_maxSeitonFaxTargets < seitonFaxCount)
                {
                    CDtDefines.Logger.LogError("SeitonFax maxCount check NG.");
                    o_importResult.Result = DtImportResultKinds.NG;

                    string propertyValue = CDtBrowserErrorCodeManager.Instance.GetProperty("061");
                    o_importResult.Error = DtImportErrorType.Failed;
                    o_importResult.MessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_BSR_0026", new object[] { propertyValue });
                    return false;
                }
            }

            // True means both totals fit, or there were no definitions to import.
            return true;

        }

        /// <summary>
        /// 取込先ファイルを更新する
        /// </summary>
        /// <param name="o_importResult">インポート結果</param>
        /// <returns>妥当だとTrue、妥当ではないとFalse</returns>
        private bool updateTargetXml(ref CDtImportResultEx o_importResult)
        {
            // ファイルの更新有無
            bool isUpdated = false;

            // try/finally lets the cache be cleared even if saving the second file throws after
            // the first was saved.
            try
            {
                if (m_sourceMonitorTargetDefinitionRootNode != null)
                {
                    // 取込み先ファイルに結合する
                    if (m_targetMonitorTargetDefinitionXml != null)
                    {
                        // The source target list is checked again here before merging; a mismatch
                        // fails with code 071.
                        XmlNode sourceTargetList = m_sourceMonitorTargetDefinitionRootNode.FirstChild;

                        if (!sourceTargetList.Name.Equals(CDtMonitorTargetHandler.XML_NODE_TARGETLIST))
                        {
                            CDtDefines.Logger.LogError("Import xml is broken. node={0}", CDtMonitorTargetHandler.XML_NODE_TARGETLIST);
                            o_importResult.Result = DtImportResultKinds.NG;
                            o_importResult.Error = DtImportErrorType.Failed;
                            o_importResult.MessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                                                            "MG_SIE_0015",
                                                            new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("071") });
                            return false;
                        }

                        // The destination's entries must sit under the first child of its document
                        // element, otherwise the merge fails with code 081.
                        XmlNode targetTargetList = m_targetMonitorTargetDefinitionXml.DocumentElement.FirstChild;

                        if (!targetTargetList.Name.Equals(CDtMonitorTargetHandler.XML_NODE_TARGETLIST))
                        {
                            CDtDefines.Logger.LogError("Target xml is broken. node={0}", CDtMonitorTargetHandler.XML_NODE_TARGETLIST);
                            o_importResult.Result = DtImportResultKinds.NG;
                            o_importResult.Error = DtImportErrorType.Failed;
                            o_importResult.MessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                                                            "MG_SIE_0015",
                                                            new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("081") });
                            return false;
                        }

                        // インポートデータの追加
                        foreach (XmlNode importedMonitorTargetNode in sourceTargetList.ChildNodes)
                        {
                            // Each source target is deep-copied into the destination document and
                            // appended after the existing targets, keeping source order; the
                            // source list is not modified while it is enumerated.
                            XmlNode newMonitorTargetNode = m_targetMonitorTargetDefinitionXml.ImportNode(importedMonitorTargetNode, true);
                            targetTargetList.AppendChild(newMonitorTargetNode);
                        }
                    }
                    else
                    {
                        // ファイルのインポートのため、ファイルのフォーマットを取り込む
                        m_targetMonitorTargetDefinitionXml = new XmlDocument();   //宣言用

                        // XML宣言を設定
                        XmlDeclaration xmlDeclaration = m_targetMonitorTargetDefinitionXml.CreateXmlDeclaration("1.0", "utf-8", null);
                        // For a new file, an XML declaration is added first, then a full copy of
                        // the source root, with the duplicate and skipped nodes already removed.
                        m_targetMonitorTargetDefinitionXml.AppendChild(xmlDeclaration);

                        XmlNode MonitorTargetDefinitionNode = m_targetMonitorTargetDefinitionXml.ImportNode(
                            m_sourceMonitorTargetDefinitionRootNode, true);
                        m_targetMonitorTargetDefinitionXml.AppendChild(MonitorTargetDefinitionNode);
                    }

                    // 保存
                    CDtComponentImportImpl.SaveXml(m_targetMonitorTargetDefinitionXml, CDtMonitorTargetHandler.TARGET_DIFINITION_FILE_PATH);
                    // Saving either file sets this flag, which triggers the cache clear in
                    // finally.
                    isUpdated = true;
                }

                // The config is either built fresh from the source root or is the destination
                // document already edited in place by checkMonitorConfigXml.
                if (m_sourceMonitorConfigRootNode != null)
                {
                    // 新規作成の場合は宣言を行う
                    if (m_targetMonitorConfigXml == null)
                    {
                        m_targetMonitorConfigXml = new XmlDocument();

                        // XML宣言を設定
                        XmlDeclaration xmlDeclaration = m_targetMonitorConfigXml.CreateXmlDeclaration("1.0", "utf-8", null);
                        m_targetMonitorConfigXml.AppendChild(xmlDeclaration);

                        XmlNode MonitorConfigNode = m_targetMonitorConfigXml.ImportNode(
                            m_sourceMonitorConfigRootNode, true);
                        m_targetMonitorConfigXml.AppendChild(MonitorConfigNode);

                    }

                    // This branch runs only when the source config survived checkMonitorConfigXml.
                    CDtComponentImportImpl.SaveXml(m_targetMonitorConfigXml, CDtMonitorTargetHandler.MONITOR_CONFIG_FILE_PATH);
                    isUpdated = true;

                }
            }
            finally
            {
                // 保存に成功する場合はキャッシュをクリアする
                if (isUpdated)
                {
                    // The manager's cached targets are cleared so its lookups and counts reflect
                    // the saved files.
                    CDtMoniTargetHandlerManager.Instance.ClearMonitorTarget();
                }
            }

            // Save failures surface as exceptions rather than a false return.
            return true;
        }

        /// <summary>
        /// インポートデータが更新を行うべきデータか、チェックを行う
        /// </summary>
        /// <param name="o_importResult">インポート結果</param>
        /// <returns>更新が必要であればTrue、更新が不要であればFalse</returns>
        private bool isUpdateTargetXML(ref CDtImportResultEx o_importResult)
        {
            // With both source roots null there is nothing to write, so the result is set to OK,
            // and false tells ImportUserData to stop without an error message.
            if (m_sourceMonitorTargetDefinitionRootNode == null && m_sourceMonitorConfigRootNode == null)
            {
                o_importResult.Result = DtImportResultKinds.OK;
                return false;
            }

            return true;
        }
    }
}
