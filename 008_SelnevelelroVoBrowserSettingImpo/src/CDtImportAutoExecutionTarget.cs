/*
 * Imports auto-execution folder settings from a definition file in a work folder and merges them
 * into the installed definition file. ImportUserData runs a fixed chain: load and version-check
 * the source, load the installed file if there is one, drop entries whose folder path is already
 * registered, and stop with success if none are left. It then rejects the import if the count
 * limit would be exceeded, and otherwise merges and saves. The steps pass data through instance
 * fields holding the source root node, the target document and the count of new entries, so they
 * must run in this order on one instance. A failed import ends with a message box on the owner
 * window.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.SettingImport;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Configuration.Import;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.Common.SettingImportExportLib.Common;
using System;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using System.Windows;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.Common;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager;

namespace Selnevel.elroVo.Browser.SettingImport
{
    /// <summary>
    /// 自動実行フォルダ設定のImport処理クラス
    /// </summary>
    public class CDtImportAutoExecutionTarget
    {
        /// <summary>自動実行フォルダリストXMLのバージョン</summary>
        private string m_autoExecutionFolderListXmlVersion = string.Empty;
        /// <summary>自動実行フォルダリストXML ルートノード</summary>
        private XmlNode m_sourceAutoExecutionFolderListRootNode;
        /// <summary>自動実行フォルダリストXMLドキュメント</summary>
        private XmlDocument m_targetAutoExecutionFolderListXml;
        /// <summary>自動実行フォルダ数</summary>
        private int m_autoExecutionTargetCount = 0;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtImportAutoExecutionTarget()
        {
        }

        /// <summary>
        /// Import処理
        /// </summary>
        /// <param name="i_workFolderPath">workフォルダのパス</param>
        /// <param name="i_ownerWindow">メッセージボックスの親window</param>
        [System.CLSCompliant(false)]
        public CDtImportResult ImportUserData(string i_workFolderPath, Window i_ownerWindow)
        {
            // Starts as NG; only the last step of the try block, or isUpdateTargetXML when every
            // entry is a duplicate, sets it to OK.
            var o_importResult = new CDtImportResultEx(DtImportResultKinds.NG);

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name),
                    "Argument1 = {0}", i_workFolderPath);

                // 設定ファイルをImport元からXmlDocument型に読込み(Backup含む)
                if (!this.setSourceXmlRootNode(ref o_importResult, i_workFolderPath))
                {
                    // A missing file or an unsupported version ends the import here;
                    // setSourceXmlRootNode has already filled in the error type and message.
                    return o_importResult;
                }

                // Import先のXmlDocumentデータ取得
                this.setTargetXml();

                // 重複チェック
                if (!this.checkDuplicatedAndRemove(ref o_importResult) ||
                    // Import先のXMLファイルが作成できるか判定
                    !this.isUpdateTargetXML(ref o_importResult))
                {
                    // The || short-circuits, so isUpdateTargetXML runs only after the duplicate
                    // check passes. When isUpdateTargetXML returns false, the result is already
                    // OK, so this return reports success with no file written. For example,
                    // importing three folders that are all registered gives a count of 0, the
                    // source root is cleared, and nothing is saved.
                    return o_importResult;
                }

                // 最大数チェック
                if (!this.checkMaxCount(ref o_importResult))
                {
                    // The count-limit failure has already set its own message, which the finally
                    // block shows.
                    return o_importResult;
                }

                // 設定ファイル(TargetXML)の更新
                if (!this.updateTargetXml(ref o_importResult))
                {
                    return o_importResult;
                }
                // Reached only after updateTargetXml has returned true, which follows a completed
                // save.
                o_importResult.Result = DtImportResultKinds.OK;
            }
            catch (IOException e)
            {
                // IOException is caught before the general handler so that file access problems
                // are reported as IOError rather than Failed; each handler sets its own message
                // for the finally block to show.
                CDtDefines.Logger.LogErrorException(e);
                o_importResult.Result = DtImportResultKinds.NG;
                o_importResult.Error = DtImportErrorType.IOError;
                o_importResult.MessageData =
                    CDtBrowserMessageBoxHelper.GetMessageData(
                        "MG_SIE_0015",
                        CDtBrowserErrorCodeManager.Instance.GetProperty("091"));
            }
            catch (Exception e)
            {
                // Any other exception is reported as Failed, with an error code different from the
                // IOException handler.
                CDtDefines.Logger.LogErrorException(e);
                o_importResult.Result = DtImportResultKinds.NG;
                o_importResult.Error = DtImportErrorType.Failed;
                o_importResult.MessageData =
                    CDtBrowserMessageBoxHelper.GetMessageData(
                        "MG_SIE_0015",
                        CDtBrowserErrorCodeManager.Instance.GetProperty("101"));
            }
            finally
            {
                // 使用済みオブジェクトの参照を解放
                m_sourceAutoExecutionFolderListRootNode = null;
                // Only the two XML references are released here; m_autoExecutionTargetCount keeps
                // its value.
                m_targetAutoExecutionFolderListXml = null;

                // インポートに失敗した場合
                if (DtImportResultKinds.NG.Equals(o_importResult.Result))
                {
                    // A failure path that set no message gets a generic one here, so a message box
                    // is shown for every NG result.
                    if (o_importResult.MessageData == null)
                    {
                        CDtDefines.Logger.LogError("Unexpected error.");
                        o_importResult.Error = DtImportErrorType.Failed;
                        o_importResult.MessageData =
                            CDtBrowserMessageBoxHelper.GetMessageData(
                                "MG_SIE_0015",
                                CDtBrowserErrorCodeManager.Instance.GetProperty("111"));
                    }
                    // The dialog is shown before the method returns; a successful import shows
                    // nothing here.
                    CDtComponentImportImpl.ShowMessageBox(i_ownerWindow, o_importResult.MessageData);
                }
                // This runs on every exit path, including the early returns, so every result is
                // logged.
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name),
                    "Return = {0}", o_importResult);
            }
            return o_importResult;
        }

        /// <summary>
        /// Import元XML読み込み
        /// </summary>
        /// <param name="o_importResult">Import結果</param>
        /// <param name="i_workFolderPath">workフォルダのパス</param>
        /// <returns>成功可否</returns>
        private bool setSourceXmlRootNode(ref CDtImportResultEx o_importResult, string i_workFolderPath)
        {
            // The source file is looked up in the work folder under the handler's definition file
            // name constant.
            var autoExecutionFolderListXmlSourcePath = Path.Combine(
                                                       i_workFolderPath,
                                                       CDtAutoExecutionFolderHandler.TARGET_DIFINITION_FILE_NAME);
            // A missing source file is reported as IOError before any XML is read.
            if (!File.Exists(autoExecutionFolderListXmlSourcePath))
            {
                CDtDefines.Logger.LogError("Import xml not exists. xml={0}", autoExecutionFolderListXmlSourcePath);
                o_importResult.Result = DtImportResultKinds.NG;
                o_importResult.Error = DtImportErrorType.IOError;
                o_importResult.MessageData =
                    CDtBrowserMessageBoxHelper.GetMessageData(
                    "MG_SIE_0015",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
                return false;
            }
            var sourceDoc = new XmlDocument();
            // The backup flag is false for the import source, whereas setTargetXml passes true for
            // the installed file.
            CDtComponentImportImpl.LoadXml(ref sourceDoc, autoExecutionFolderListXmlSourcePath, false);
            // The version starts as the current constant and is passed by ref, so the helper may
            // replace it; the failure log below shows whatever value it holds afterward.
            m_autoExecutionFolderListXmlVersion = CDtSettingImportExportConstants.AUTOEXECUTION_FOLDER_LIST_XML_VERSION_NOW;
            m_sourceAutoExecutionFolderListRootNode =
                    CDtCompatibleUtility.GetImportSourceRootNode(
                                    sourceDoc,
                                    CDtSettingImportExportConstants.AutoExecutionFolderListXmlVersionList,
                                    ref m_autoExecutionFolderListXmlVersion) as XmlNode;
            // バージョンの取得に失敗した場合
            if (m_sourceAutoExecutionFolderListRootNode == null)
            {
                // A null root from the compatibility helper is treated as an unsupported version
                // and reported as VersionError, with message MG_SIE_0014 instead of the
                // MG_SIE_0015 used by the other failures.
                CDtDefines.Logger.LogError("Not supported version. xml={0} value={1}",
                    CDtAutoExecutionFolderHandler.TARGET_DIFINITION_FILE_NAME,
                    m_autoExecutionFolderListXmlVersion);
                o_importResult.Result = DtImportResultKinds.NG;
                o_importResult.Error = DtImportErrorType.VersionError;
                o_importResult.MessageData =
                    CDtBrowserMessageBoxHelper.GetMessageData(
                    "MG_SIE_0014",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
                return false;
            }
            // On success the root node stays in m_sourceAutoExecutionFolderListRootNode for the
            // later steps.
            return true;
        }

        /// <summary>
        /// Importが行われる既存のシステムの設定ファイル読み込み
        /// </summary>
        private void setTargetXml()
        {
            // システムの設定ファイルが存在するかを調査
            if (File.Exists(CDtAutoExecutionFolderHandler.TARGET_DIFINITION_FILE_PATH))
            {
                // When the installed file does not exist, the field stays null and updateTargetXml
                // builds a new document instead.
                m_targetAutoExecutionFolderListXml = new XmlDocument();
                CDtComponentImportImpl.LoadXml(
                    ref m_targetAutoExecutionFolderListXml,
                    CDtAutoExecutionFolderHandler.TARGET_DIFINITION_FILE_PATH, true);
            }
        }

        /// <summary>
        /// 重複フォルダのチェックを行い、有ればImport元から削除
        /// </summary>
        /// <param name="o_importResult">Import結果</param>
        /// <returns>成功可否</returns>
        private bool checkDuplicatedAndRemove(ref CDtImportResultEx o_importResult)
        {
            // 判定処理へ
            var autoExecutionFolderListRootNodeSource = m_sourceAutoExecutionFolderListRootNode;
            // The source root must be the auto-execution target list element; any other root fails
            // as Failed before any entry is examined.
            if (!autoExecutionFolderListRootNodeSource.Name.Equals(
                           CDtAutoExecutionFolderHandler.XML_ROOTNODE_AUTOEXECUTIONTARGETLIST))
            {
                CDtDefines.Logger.LogError("Import xml is broken. node={0}",
                    CDtAutoExecutionFolderHandler.XML_ROOTNODE_AUTOEXECUTIONTARGETLIST);
                o_importResult.Result = DtImportResultKinds.NG;
                o_importResult.Error = DtImportErrorType.Failed;
                o_importResult.MessageData =
                    CDtBrowserMessageBoxHelper.GetMessageData(
                        "MG_SIE_0015",
                        CDtBrowserErrorCodeManager.Instance.GetProperty("031"));
                return false;
            }

            // Duplicates are only collected in this loop and removed after it, because removing
            // children while enumerating ChildNodes would disturb that enumeration.
            var blackList = new System.Collections.ObjectModel.Collection<XmlNode>();
            foreach (XmlNode autoExecutionSetting
                in autoExecutionFolderListRootNodeSource.ChildNodes)
            {
                // Each entry's folder path is read from its common-settings child; if either child
                // is missing, SelectSingleNode returns null and the next call throws, which
                // ImportUserData reports as Failed.
                var folderPath = autoExecutionSetting.SelectSingleNode(
                                 CDtAutoExecutionFolderHandler.XML_NODE_COMMONSETTINGS).SelectSingleNode(
                                 CDtAutoExecutionFolderHandler.XML_NODE_FOLDERPATH);
                // An entry counts as a duplicate when the folder manager already returns a target
                // for that exact path text; only entries that are not duplicates raise
                // m_autoExecutionTargetCount.
                if (CDtAutoExecutionFolderManager.Instance.GetAutoExecutionTarget(folderPath.InnerText) != null)
                {
                    blackList.Add(autoExecutionSetting);
                }
                else
                {
                    m_autoExecutionTargetCount++;
                }
            }

            // With three source entries of which two are registered, the count is 1 and the two
            // duplicates are removed, so one entry is merged. If all three are registered, the
            // count is 0 and both XML references are cleared, which isUpdateTargetXML reads as
            // nothing to import.
            if (m_autoExecutionTargetCount == 0)
            {
                m_sourceAutoExecutionFolderListRootNode = null;
                m_targetAutoExecutionFolderListXml = null;
            }
            else if (m_sourceAutoExecutionFolderListRootNode != null)
            {
                foreach (var targetSetting in blackList)
                {
                    autoExecutionFolderListRootNodeSource.RemoveChild(targetSetting);
                }
            }
            // Returns true in every case past the root-name check; the nothing-to-import outcome
            // is signalled through the cleared field, not through the return value.
            return true;
        }

        /// <summary>
        /// 設定ファイルの更新可能可否
        /// </summary>
        /// <param name="o_importResult">Import結果</param>
        /// <returns>成功可否</returns>
        private bool isUpdateTargetXML(ref CDtImportResultEx o_importResult)
        {
            // XMLの更新が必要か判定
            if (m_sourceAutoExecutionFolderListRootNode == null)
            {
                // XMLを更新しない場合、 Import結果をSucces(Duplicated)にする
                o_importResult.Result = DtImportResultKinds.OK;
                // Returning false stops ImportUserData early, but OK is already set, so the
                // finally block shows no message and no file is written.
                return false;
            }
            return true;
        }

        /// <summary>
        /// 最大数チェック
        /// </summary>
        /// <param name="o_importResult">Import結果</param>
        /// <returns>成功可否</returns>
        private bool checkMaxCount(ref CDtImportResultEx o_importResult)
        {
            // 全自動対象の登録数取得
            if (m_sourceAutoExecutionFolderListRootNode != null &&
                (m_autoExecutionTargetCount + CDtMonitorTargetCountManager.Instance.TargetCount) >
                 CDtMonitorTargetCountManager.Instance.MaxTargetCount)
            {
                // New entries are added to CDtMonitorTargetCountManager's TargetCount and compared
                // with MaxTargetCount; reaching the limit exactly passes. For example, with a
                // maximum of 20 and 18 counted, importing 2 passes and importing 3 fails.
                CDtDefines.Logger.LogError("AutoExecutionTarget maxCount check NG.");
                o_importResult.Result = DtImportResultKinds.NG;
                o_importResult.Error = DtImportErrorType.Failed;
                o_importResult.MessageData =
                    CDtBrowserMessageBoxHelper.GetMessageData(
                        "MG_BSR_0026",
                        CDtBrowserErrorCodeManager.Instance.GetProperty("051"));
                return false;
            }
            // Duplicates were already left out of m_autoExecutionTargetCount, so importing folders
            // that are already registered does not count against the limit.
            return true;
        }

        /// <summary>
        /// 設定ファイルの更新
        /// </summary>
        /// <param name="o_importResult">Import結果</param>
        /// <returns>成功可否</returns>
        private bool updateTargetXml(ref CDtImportResultEx o_importResult)
        {
            // The finally block reads this flag, so ClearAutoExecutionFolder runs only after a
            // completed save.
            var isUpdateTagetXml = false;
            try
            {
                // 取り込み対象リストがある場合
                if (m_sourceAutoExecutionFolderListRootNode != null)
                {
                    // 既存のシステム設定ファイルが存在する場合
                    if (m_targetAutoExecutionFolderListXml != null)
                    {
                        // The source root and the installed root must both be the target list
                        // element before any node is merged; the two failures use different error
                        // codes.
                        var sourceRootNode = m_sourceAutoExecutionFolderListRootNode;
                        if (!sourceRootNode.Name.Equals(CDtAutoExecutionFolderHandler.XML_ROOTNODE_AUTOEXECUTIONTARGETLIST))
                        {
                            CDtDefines.Logger.LogError("Import xml is broken. node={0}",
                                CDtAutoExecutionFolderHandler.XML_ROOTNODE_AUTOEXECUTIONTARGETLIST);
                            o_importResult.Result = DtImportResultKinds.NG;
                            o_importResult.Error = DtImportErrorType.Failed;
                            o_importResult.MessageData =
                                CDtBrowserMessageBoxHelper.GetMessageData(
                                    "MG_SIE_0015",
                                    CDtBrowserErrorCodeManager.Instance.GetProperty("071"));
                            return false;
                        }

                        var targetRootNode = m_targetAutoExecutionFolderListXml.DocumentElement;
                        if (!targetRootNode.Name.Equals(CDtAutoExecutionFolderHandler.XML_ROOTNODE_AUTOEXECUTIONTARGETLIST))
                        {
                            CDtDefines.Logger.LogError("Target xml is broken. node={0}",
                                CDtAutoExecutionFolderHandler.XML_ROOTNODE_AUTOEXECUTIONTARGETLIST);
                            o_importResult.Result = DtImportResultKinds.NG;
                            o_importResult.Error = DtImportErrorType.Failed;
                            o_importResult.MessageData =
                                CDtBrowserMessageBoxHelper.GetMessageData(
                                    "MG_SIE_0015",
                                    CDtBrowserErrorCodeManager.Instance.GetProperty("081"));
                            return false;
                        }

                        foreach (XmlNode newInfo in sourceRootNode.ChildNodes)
                        {
                            // ImportNode deep-copies each entry into the target document, because
                            // AppendChild rejects a node that belongs to another XmlDocument;
                            // imported entries are placed after the existing ones.
                            var inportNode = m_targetAutoExecutionFolderListXml.ImportNode(newInfo, true);
                            targetRootNode.AppendChild(inportNode);
                        }
                    }

                    // 既存のシステムの設定ファイルが存在しない場合
                    // 必要な宣言と情報を付加する
                    else
                    {
                        // With no installed file, a new document gets a UTF-8 declaration and the
                        // whole source root is imported as its document element, so the saved file
                        // keeps the same root element.
                        m_targetAutoExecutionFolderListXml = new XmlDocument();

                        // XML宣言部
                        // XML宣言部だけを作ったものがXmlDeclarationです。
                        XmlDeclaration dec = m_targetAutoExecutionFolderListXml.CreateXmlDeclaration("1.0", "utf-8", null);
                        m_targetAutoExecutionFolderListXml.AppendChild(dec);

                        // データ周り
                        XmlNode inportNode = m_targetAutoExecutionFolderListXml.ImportNode(m_sourceAutoExecutionFolderListRootNode, true);
                        m_targetAutoExecutionFolderListXml.AppendChild(inportNode);
                    }
                    // 設定ファイルの更新を行う
                    CDtComponentImportImpl.SaveXml(m_targetAutoExecutionFolderListXml, CDtAutoExecutionFolderHandler.TARGET_DIFINITION_FILE_PATH);
                    // The flag is set only after SaveXml returns; if saving throws, the exception
                    // reaches ImportUserData and the folder manager is not cleared.
                    isUpdateTagetXml = true;
                }
            }
            finally
            {
                // 成功時でAutoExecutionFolder設定が更新された場合
                if (isUpdateTagetXml)
                {
                    // The manager whose GetAutoExecutionTarget decided the duplicates is cleared
                    // once the installed file has been rewritten.
                    CDtAutoExecutionFolderManager.Instance.ClearAutoExecutionFolder();
                }
            }
            // Reached whenever neither root-name check failed, including the case where the source
            // root is null and nothing was saved.
            return true;
        }
    }
}
