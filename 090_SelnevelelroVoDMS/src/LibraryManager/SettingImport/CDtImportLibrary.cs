/*
 * Imports library settings from a working folder into the system's own files. The Cabinets xml
 * gains the libraries that are not yet registered, the LibraryConfiguration xml is replaced as a
 * whole after the user confirms, and each plugin config xml is merged node by node, raising only
 * numeric values. ImportUserData runs the steps in a fixed order, and they share state through the
 * member fields: each step either returns true to continue or sets the result and returns false to
 * stop. Target files are loaded only for sources that were found, and duplicates are removed
 * before the count check, so that only libraries actually added are counted.
 */
using System;
using System.Xml;
using System.Windows;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.Common.Configuration.Import;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.Library.UI;
using System.Collections.Generic;
using Selnevel.elroVo.Common.SettingImportExportLib.Common;
using Selnevel.iW.Common.Library.Log;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Selnevel.elroVo.DMS.LibraryManager.SettingImport
{
    /// <summary>
    /// ライブラリ構成のインポート定義クラス
    /// </summary>
    public class CDtImportLibrary
    {
        #region 定数
        /// <summary>
        /// 属性「LibraryRootPath」
        /// </summary>
        private const string XML_ATTR_LIBRARYROOTPATH = "LibraryRootPath";

        /// <summary>
        /// 属性「AccessInfoType」
        /// </summary>
        private const string XML_ATTR_ACCESSINFOTYPE = "AccessInfoType";

        /// <summary>
        /// 要素「ProtocolHandlerHOME」
        /// </summary>
        private const string XML_NODE_PROTOCOLHANDLER_HOME = "ProtocolHandlerHOME";
        #endregion

        #region メンバー変数
        /// <summary>
        /// インポートソースのCabinets.xmlのRootNode
        /// </summary>
        private XmlNode m_sourceCabinetsRootNode;

        /// <summary>
        /// インポートソースのLibraryConfiguration.xmlのRootNode
        /// </summary>
        private XmlNode m_sourceLibraryConfigurationRootNode;

        /// <summary>
        /// インポートソースのPluginConfig.xmlのRootNodeのdictionary、キーはインポートされるデータ（プラグインConfig）名
        /// </summary>
        private Dictionary<string, XmlNode> m_sourcePluginConfigRootNodeDictionary;

        /// <summary>
        /// ターゲットのcabinets.xml
        /// </summary>
        private XmlDocument m_targetCabinetsXml;

        /// <summary>
        /// ターゲットのLibraryConfiguration.xml
        /// </summary>
        private XmlDocument m_targetLibraryConfigurationXml;

        /// <summary>
        /// ターゲットのPluginConfig.xmlのxmlDocumentのdictionary、キーはインポートされるデータ（プラグインConfig）名
        /// </summary>
        private Dictionary<string, XmlDocument> m_targetPluginConfigXmlDictionary;

        /// <summary>
        /// キーにファイル名、値にバージョンを持つDictionary
        /// </summary>
        private Dictionary<string, string> m_pluginConfigXmlVersionDictionary;

        /// <summary>
        /// インポート対象Cabinets.mxlのバージョン
        /// </summary>
        private string m_cabinetsXmlVersion = string.Empty;

        /// <summary>
        /// インポート対象LibraryConfiguration.xmlのバージョン
        /// </summary>
        private string m_libraryConfigurationXmlVersion = string.Empty;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public CDtImportLibrary()
        {
        }
        #endregion

        #region パブリックメソッド
        /// <summary>
        /// ライブラリ構成をインポートする
        /// </summary>
        /// <param name="i_workFolderPath">ワーキングフォルダのパス</param>
        /// <param name="i_ownerWindow">メッセージボックスのウィンドウオーナー</param>
        /// <returns>
        /// インポート処理の結果
        /// </returns>
        [System.CLSCompliant(false)]
        public CDtImportResult ImportUserData(string i_workFolderPath, Window i_ownerWindow)
        {
            // The result starts as NG with no message data. Every failed step returns with NG, and
            // the finally block supplies a generic message if the step set none. The one exception
            // is isUpdateTargetXML, which sets OK before returning false.
            CDtImportResultEx importResult = new CDtImportResultEx(DtImportResultKinds.NG);

            // The try covers every step, so file errors and any other exception become an NG
            // result with its own message ID instead of propagating to CDtComponentImportImpl.
            try
            {
                CDtLogging.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_workFolderPath);

                // 各情報を設定
                if (!setSourceXmlRootNode(ref importResult, i_workFolderPath))
                {
                    // Fails when the Cabinets xml is missing or when any source xml has an
                    // unsupported version; nothing has been written at this point.
                    return importResult;
                }

                #region ターゲット情報の設定
                // Loads only the targets that matter for the sources found; a target field left
                // null means the target file does not exist yet, and later steps create it.
                setTargetXml();
                #endregion

                #region 重複チェックと削除の実施
                // Drops source libraries that the library manager refuses to add. This must run
                // before checkMaxCount so that those entries are not counted against the limit.
                if (!checkDuplicatedAndRemove())
                {
                    return importResult;
                }
                #endregion

                #region インポートされるか判定。されないならここでreturn。
                // When nothing is left to import, the method returns with OK; because the result
                // is not NG, no message box is shown.
                if (!isUpdateTargetXML(ref importResult))
                {
                    return importResult;
                }
                #endregion

                #region iwdtの追加可能数判定
                // Rejects the import if existing plus new libraries would exceed the registration
                // limit.
                if (!checkMaxCount(ref importResult))
                {
                    return importResult;
                }
                #endregion

                #region Libraryのインポート判定
                // Asks each library's access info whether its root path can be imported; only an
                // including conflict stops the import.
                if (!checkLibraryImport(ref importResult))
                {
                    return importResult;
                }
                #endregion

                #region 関連XMLチェック
                // Asks the user before an existing LibraryConfiguration is overwritten; answering
                // No ends the import.
                if (!checkRelatedXml(ref importResult, i_ownerWindow))
                {
                    return importResult;
                }
                #endregion

                #region XMLの更新
                // Writes the files. A false return comes only from a plugin config format error,
                // and files saved before that point are not rolled back.
                if (!updateTargetXml(ref importResult))
                {
                    return importResult;
                }
                #endregion

                // OK is set only after every step has passed and the files have been saved.
                importResult.Result = DtImportResultKinds.OK;

                //ファイル入出力エラー
                //※メッセージ番号：MG-SIE-0015
            }
            catch (System.IO.IOException ioException)
            {
                // IOException is matched before the general catch, so file errors get IOError and
                // message ELMD000408 instead of the generic Failed result.
                CDtLogging.LogErrorException(ioException);
                importResult.Result = DtImportResultKinds.NG;
                importResult.Error = DtImportErrorType.IOError;

                importResult.MessageData = CDtMessageBoxHelper.GetMessageData("MG_SIE_0015", "ELMD000408");
            }
            catch (System.Exception exception)
            {
                // Any other exception, for example an XmlException from loading or a
                // FormatException or OverflowException from int.Parse in updateValue, becomes
                // Failed with message ELMD000409.
                CDtLogging.LogErrorException(exception);
                importResult.Result = DtImportResultKinds.NG;
                importResult.Error = DtImportErrorType.Failed;
                importResult.MessageData = CDtMessageBoxHelper.GetMessageData("MG_SIE_0015", "ELMD000409");
            }
            finally
            {
                // The fields only hold state for one import and are released here on every exit
                // path, whether success, early return or exception.
                m_sourceCabinetsRootNode = null;
                m_sourceLibraryConfigurationRootNode = null;
                m_targetCabinetsXml = null;
                m_targetLibraryConfigurationXml = null;

                // The version dictionary is created together with the source dictionary in
                // setSourceXmlRootNode, so this null check guards both Clear calls.
                if (m_sourcePluginConfigRootNodeDictionary != null)
                {
                    m_sourcePluginConfigRootNodeDictionary.Clear();
                    m_pluginConfigXmlVersionDictionary.Clear();
                }

                if (m_targetPluginConfigXmlDictionary != null)
                {
                    m_targetPluginConfigXmlDictionary.Clear();
                }

                // An NG result always ends with a message box, including the user's own cancel in
                // checkRelatedXml.
                if (DtImportResultKinds.NG.Equals(importResult.Result))
                {
                    //エラー発生時メッセージボックス表示
                    if (importResult.MessageData == null)
                    {
                        CDtLogging.LogError("Unexpected error.");
                        importResult.Error = DtImportErrorType.Failed;
                        importResult.MessageData = CDtMessageBoxHelper.GetMessageData("MG_SIE_0015", "ELMD000410");
                    }

                    // Shown through the dispatcher wrapper, so the box appears on the owner
                    // window's thread.
                    CDtComponentImportImpl.ShowMessageBox(i_ownerWindow, importResult.MessageData);
                }

                CDtLogging.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "Return = {0}", importResult);
            }
            return importResult;
        }
        #endregion

        #region プライベートメソッド
        /// <summary>
        /// インポートソースのxmlを解析・取得する。
        /// </summary>
        /// <param name="o_importResult">インポート結果</param>
        /// <param name="i_workFolderPath">インポートワーキングフォルダのパス</param>
        /// <returns>
        /// インポート可能な場合true、不可能な場合false
        /// </returns>
        private bool setSourceXmlRootNode(ref CDtImportResultEx o_importResult, string i_workFolderPath)
        {
            // Cabinets xml is the only mandatory source file; if it is missing, the import stops
            // with message ELMD000401.
            string cabinetsImportXmlPath = Path.Combine(i_workFolderPath, CDtSettingImportExportUtility.FILE_NAME_CABINETS_XML);
            if (!File.Exists(cabinetsImportXmlPath))
            {
                CDtLogging.LogError("Import xml not exists. xml={0}", cabinetsImportXmlPath);
                o_importResult.Result = DtImportResultKinds.NG;
                o_importResult.Error = DtImportErrorType.Failed;

                o_importResult.MessageData = CDtMessageBoxHelper.GetMessageData("MG_SIE_0015", "ELMD000401");
                return false;
            }

            XmlDocument cabinetsSourceDocument = new XmlDocument();
            // false marks this as a source file read from the working folder rather than a system
            // target.
            CDtComponentImportImpl.LoadXml(ref cabinetsSourceDocument, cabinetsImportXmlPath, false);
            // The version starts at the current value and is passed by ref to
            // GetImportSourceRootNode; whatever it holds afterwards is logged when the root node
            // comes back null.
            m_cabinetsXmlVersion = CDtSettingImportExportUtility.CABINETS_XML_VERSION_NOW; //初期値は現行バージョン

            m_sourceCabinetsRootNode = CDtCompatibleUtility.GetImportSourceRootNode(cabinetsSourceDocument, CDtSettingImportExportUtility.CabinetsXmlVersionList, ref m_cabinetsXmlVersion) as XmlNode;
            // A null root node is treated as an unsupported version, which yields VersionError
            // with message ELMD000402.
            if (m_sourceCabinetsRootNode == null)
            {
                CDtLogging.LogError("Not supported version. xml={0} value={1}", CDtSettingImportExportUtility.FILE_NAME_CABINETS_XML, m_cabinetsXmlVersion);
                o_importResult.Result = DtImportResultKinds.NG;
                o_importResult.Error = DtImportErrorType.VersionError;

                o_importResult.MessageData = CDtMessageBoxHelper.GetMessageData("MG_SIE_0015", "ELMD000402");
                return false;
            }

            string libraryConfigurationImportXmlPath = Path.Combine(i_workFolderPath, CDtSettingImportExportUtility.FILE_NAME_LIBRARYCONFIGURATION_XML);
            // LibraryConfiguration is optional; when it is absent its source stays null, so its
            // target is neither loaded, confirmed with the user nor written.
            if (File.Exists(libraryConfigurationImportXmlPath))
            {
                XmlDocument libraryConfigurationSourceDocument = new XmlDocument();
                CDtComponentImportImpl.LoadXml(ref libraryConfigurationSourceDocument, libraryConfigurationImportXmlPath, false);
                m_libraryConfigurationXmlVersion = CDtSettingImportExportUtility.LIBRARYCONFIGURATION_XML_VERSION_NOW; //初期値は現行バージョン
                m_sourceLibraryConfigurationRootNode = CDtCompatibleUtility.GetImportSourceRootNode(libraryConfigurationSourceDocument, CDtSettingImportExportUtility.LibraryConfigurationXmlVersionList, ref m_libraryConfigurationXmlVersion) as XmlNode;
                if (m_sourceLibraryConfigurationRootNode == null)
                {
                    CDtLogging.LogError("Not supported version. xml={0} value={1}", CDtSettingImportExportUtility.FILE_NAME_LIBRARYCONFIGURATION_XML, m_libraryConfigurationXmlVersion);
                    o_importResult.Result = DtImportResultKinds.NG;
                    o_importResult.Error = DtImportErrorType.VersionError;

                    o_importResult.MessageData = CDtMessageBoxHelper.GetMessageData("MG_SIE_0015", "ELMD000403");
                    return false;
                }
            }

            // Only files directly in the working folder are scanned. Any name ending with the
            // plugin config suffix, other than the two fixed file names, is compared ignoring case
            // and treated as a plugin config source.
            foreach (var pluginConfigImportXmlPath in Directory.GetFiles(i_workFolderPath))
            {
                string fileName = System.IO.Path.GetFileName(pluginConfigImportXmlPath);
                if (!CDtSettingImportExportUtility.FILE_NAME_CABINETS_XML.Equals(fileName, StringComparison.OrdinalIgnoreCase) &&
                    !CDtSettingImportExportUtility.FILE_NAME_LIBRARYCONFIGURATION_XML.Equals(fileName, StringComparison.OrdinalIgnoreCase) &&
                    fileName.EndsWith(CDtSettingImportExportUtility.FILE_NAME_PLUGINCONFIG_XML, StringComparison.OrdinalIgnoreCase) &&
                    File.Exists(pluginConfigImportXmlPath))
                {
                    XmlDocument pluginConfigSourceDocument = new XmlDocument();
                    CDtComponentImportImpl.LoadXml(ref pluginConfigSourceDocument, pluginConfigImportXmlPath, false);
                    // Each plugin config file gets its own version, starting at the current value,
                    // and the result is stored per file name.
                    string version = CDtSettingImportExportUtility.PLUGINCONFIG_XML_VERSION_NOW; //初期値は現行バージョン

                    XmlNode pluginConfigRootNode = CDtCompatibleUtility.GetImportSourceRootNode(pluginConfigSourceDocument, CDtSettingImportExportUtility.PluginConfigXmlVersionList, ref version) as XmlNode;
                    if (pluginConfigRootNode == null)
                    {
                        CDtLogging.LogError("Not supported version. xml={0} value={1}", fileName, version);
                        o_importResult.Result = DtImportResultKinds.NG;
                        o_importResult.Error = DtImportErrorType.VersionError;

                        o_importResult.MessageData = CDtMessageBoxHelper.GetMessageData("MG_SIE_0015", "ELMD000404");
                        // A single plugin config with an unsupported version aborts the whole
                        // import before anything is written.
                        return false;
                    }

                    // Created lazily, so the dictionary stays null when the folder has no plugin
                    // config file; isUpdateTargetXML relies on that null.
                    if (m_sourcePluginConfigRootNodeDictionary == null)
                    {
                        m_sourcePluginConfigRootNodeDictionary = new Dictionary<string, XmlNode>();
                        m_pluginConfigXmlVersionDictionary = new Dictionary<string, string>();
                    }
                    // The file name is the key, and it is later appended to
                    // FOLDER_PATH_PLUGINCONFIG to form the target path.
                    m_sourcePluginConfigRootNodeDictionary.Add(fileName, pluginConfigRootNode);
                    m_pluginConfigXmlVersionDictionary.Add(fileName, version);
                }
            }

            return true;
        }

        /// <summary>
        /// ターゲットとなるシステムのXMLをすべて搬入する
        /// </summary>
        private void setTargetXml()
        {
            // The existing Cabinets xml is loaded whenever it exists, regardless of the source,
            // because it is needed for the duplicate check and for the count check.
            if (File.Exists(CDtLibraryManager.GetInstance().CabinetsXmlFilePath))
            {
                m_targetCabinetsXml = new XmlDocument();
                CDtComponentImportImpl.LoadXml(ref m_targetCabinetsXml, CDtLibraryManager.GetInstance().CabinetsXmlFilePath, true);
            }

            // The existing LibraryConfiguration is loaded only if there is a source to import;
            // checkRelatedXml asks for confirmation only when both are present.
            if (m_sourceLibraryConfigurationRootNode != null && File.Exists(CDtLibraryConfigurationManager.GetXmlFilePath()))
            {
                m_targetLibraryConfigurationXml = new XmlDocument();
                CDtComponentImportImpl.LoadXml(ref m_targetLibraryConfigurationXml, CDtLibraryConfigurationManager.GetXmlFilePath(), true);
            }

            if (m_sourcePluginConfigRootNodeDictionary != null && m_sourcePluginConfigRootNodeDictionary.Count > 0)
            {
                foreach (string dictionaryKey in m_sourcePluginConfigRootNodeDictionary.Keys)
                {
                    // The target path is built by string concatenation of the folder constant and
                    // the source file name.
                    string pluginConfigXmlPath = CDtSettingImportExportUtility.FOLDER_PATH_PLUGINCONFIG + dictionaryKey;
                    if (File.Exists(pluginConfigXmlPath))
                    {
                        XmlDocument pluginConfigXmlDocument = new XmlDocument();
                        CDtComponentImportImpl.LoadXml(ref pluginConfigXmlDocument, pluginConfigXmlPath, true);

                        // Only plugin configs that already exist on the system get an entry here;
                        // for the others, updateTargetXml writes the source document as a new
                        // file.
                        if (m_targetPluginConfigXmlDictionary == null)
                        {
                            m_targetPluginConfigXmlDictionary = new Dictionary<string, XmlDocument>();
                        }
                        m_targetPluginConfigXmlDictionary.Add(dictionaryKey, pluginConfigXmlDocument);
                    }
                }
            }
        }

        /// <summary>
        /// 重複チェックと削除の実施
        /// </summary>
        /// <returns>
        /// 正常な場合true、異常な場合false
        /// </returns>
        private bool checkDuplicatedAndRemove()
        {
            // Without an existing Cabinets xml no duplicate check is made, and every source
            // library is kept.
            if (m_targetCabinetsXml != null)
            {
                //同一ライブラリの完全一致削除
                IList<XmlNode> removeNodeList = new System.Collections.ObjectModel.Collection<XmlNode>();
                foreach (XmlElement node in m_sourceCabinetsRootNode.ChildNodes)
                {
                    // The library data is built from the LibraryRootPath attribute alone, and
                    // CanAddNewLibrary decides on that data whether the library may be added.
                    CDtLibraryData libraryData = new CDtLibraryData(null, null, node.GetAttribute(XML_ATTR_LIBRARYROOTPATH), false, null, null);

                    if (!CDtLibraryManager.GetInstance().CanAddNewLibrary(libraryData))
                    {
                        // Refused nodes are collected first and removed after the loop, because
                        // removing children while enumerating ChildNodes would disturb the
                        // enumeration.
                        removeNodeList.Add(node);
                    }
                }

                // For example, with 3 source libraries of which 1 is refused, 1 node is removed
                // and 2 remain; if all 3 are refused, the counts are equal and the else branch
                // runs.
                if (m_sourceCabinetsRootNode.ChildNodes.Count != removeNodeList.Count)
                {
                    //全てのノードが削除対象でなければ、削除対象のノードのみソースノードから削除
                    foreach (XmlNode node in removeNodeList)
                    {
                        m_sourceCabinetsRootNode.RemoveChild(node);
                    }
                }
                else
                {
                    //全てのノードが削除対象の場合は、インポート対象なし
                    m_sourceCabinetsRootNode = null;
                    // Clearing the target as well means that checkMaxCount, checkLibraryImport and
                    // updateTargetXml all skip Cabinets, so the existing file is not rewritten.
                    m_targetCabinetsXml = null;
                }
            }

            return true;
        }

        /// <summary>
        /// iWDTの追加可能数をチェックする。
        /// </summary>
        /// <param name="o_importResult">インポート結果</param>
        /// <returns>
        /// インポート可能な場合true、不可能な場合false
        /// </returns>
        private bool checkMaxCount(ref CDtImportResultEx o_importResult)
        {
            //重複チェック処理後の今回インポート数
            if (m_sourceCabinetsRootNode != null)
            {
                //インポート合計数
                int addCount = m_sourceCabinetsRootNode.ChildNodes.Count +
                    (m_targetCabinetsXml != null ? m_targetCabinetsXml.DocumentElement.ChildNodes.Count : 0);

                // The new total may equal the limit but not exceed it. For example, with a limit
                // of 10, 8 existing and 3 new libraries give 11, so the import stops with
                // ELMD000406.
                if (CDtLibraryManager.GetInstance().ELROVO_MAX_LIBRARY_RESIST_COUNT < addCount)
                {
                    CDtLogging.LogError("MaxCount check NG.");
                    o_importResult.Result = DtImportResultKinds.NG;
                    o_importResult.Error = DtImportErrorType.Failed;

                    o_importResult.MessageData = CDtMessageBoxHelper.GetMessageData("MG_BSR_0026", "ELMD000406");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Libraryのインポート判定を実施する
        /// </summary>
        /// <param name="o_importResult">インポート結果</param>
        /// <returns>
        /// インポート可能な場合true、不可能な場合false
        /// </returns>
        private bool checkLibraryImport(ref CDtImportResultEx o_importResult)
        {
            if (m_sourceCabinetsRootNode != null)
            {
                // The list of available access info types is fetched once and reused for every
                // library node.
                IList<CDtAccessInfoData> accessInfoDataList = CDtLibraryManager.GetInstance().GetAccessInfoDataAllList();

                foreach (XmlElement libraryNode in m_sourceCabinetsRootNode.ChildNodes)
                {
                    try
                    {
                        string accessInfoType = libraryNode.GetAttribute(XML_ATTR_ACCESSINFOTYPE);
                        // One access info type name is mapped to another before the lookup, so
                        // libraries of the first type are checked with the second type's access
                        // info.
                        if (accessInfoType == "Selnevel.elroVo.DMS.SampleLibrary.CDtAccessInfo")  // elroVo-79
                        {
                            accessInfoType = "Selnevel.elroVo.DMS.Local.CDtAccessInfo";
                        }
                        // SingleOrDefault throws if more than one entry has the same type, and
                        // ImportUserData's general catch turns that into Failed.
                        CDtAccessInfoData accessInfoData = accessInfoDataList.SingleOrDefault(x => x.AccessInfoType == accessInfoType);
                        if (accessInfoData == null)
                        {
                            CDtLogging.LogError("AccessInfo not found. Type={0}", accessInfoType);
                            // A library whose access info type is unknown is logged and skipped;
                            // it does not stop the import and stays in the source.
                            continue;
                        }

                        string libraryRootPath = libraryNode.GetAttribute(XML_ATTR_LIBRARYROOTPATH);
                        // Argument, plug-in load and plug-in not-found exceptions are only logged,
                        // so the library is still imported; only CDtLibraryIncludingException
                        // stops the loop.
                        CDtLibraryManager.GetInstance().CreateAccessInfo(accessInfoData).CheckLibraryImport(libraryRootPath);
                    }
                    catch (CDtArgumentException argumentException)
                    {
                        CDtLogging.LogErrorException(argumentException);
                    }
                    catch (CDtPlugInLoadException loadException)
                    {
                        CDtLogging.LogErrorException(loadException);
                    }
                    catch (CDtPlugInNotFoundException notFoundException)
                    {
                        CDtLogging.LogErrorException(notFoundException);
                    }
                    catch (CDtLibraryIncludingException IncludingException)
                    {
                        // The first including conflict ends the check, and its IncludingFolderPath
                        // is placed into message MG_BSR_0027 for the user.
                        CDtLogging.LogError("LibraryIncluding check NG.");
                        o_importResult.Result = DtImportResultKinds.NG;
                        o_importResult.Error = DtImportErrorType.Failed;

                        CDtMessageData messageData = CDtMessageBoxHelper.GetMessageData("MG_BSR_0027",
                                                                                            IncludingException.IncludingFolderPath,
                                                                                            "ELMD000411");

                        o_importResult.MessageData = messageData;
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// 関連XMLチェック
        /// </summary>
        /// <param name="o_importResult">インポート結果</param>
        /// <param name="i_ownerWindow">メッセージボックスのウィンドウオーナー</param>
        /// <returns>処理続行の場合true、それ以外はfalse</returns>
        private bool checkRelatedXml(ref CDtImportResultEx o_importResult, Window i_ownerWindow)
        {
            //LibraryConfiguration.xml(全体)のインポート確認メッセージ
            if ((m_sourceLibraryConfigurationRootNode != null) && (m_targetLibraryConfigurationXml != null))
            {
                // Reached only when an existing LibraryConfiguration would be overwritten; if no
                // target file exists, the source is written without asking.
                CDtMessageData libraryConfigurationMessageData = CDtMessageBoxHelper.GetMessageData("MG_BSR_0028", "ELMD000405");

                CDtMessageBoxResultData libraryConfigurationResultData = CDtComponentImportImpl.ShowMessageBox(i_ownerWindow, libraryConfigurationMessageData);
                // Only an explicit No cancels. A null result or any other answer continues the
                // import.
                if (libraryConfigurationResultData != null && DtMessageResult.No == libraryConfigurationResultData.MessageResult)
                {
                    //「いいえ」押下時は、エラー判定（インポートはキャンセル）
                    o_importResult.Result = DtImportResultKinds.NG;
                    o_importResult.Error = DtImportErrorType.Cancel;
                    // No message data is set here, so the finally block in ImportUserData adds the
                    // generic message.
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// ターゲットのXMLを更新する
        /// </summary>
        /// <param name="o_importResult">インポート結果</param>
        private bool updateTargetXml(ref CDtImportResultEx o_importResult)
        {
            if (m_sourceCabinetsRootNode != null)
            {
                if (m_targetCabinetsXml != null)
                {
                    // ImportNode makes deep copies owned by the target document, since the source
                    // nodes belong to another XmlDocument; they are appended after the existing
                    // entries.
                    XmlNode root = m_targetCabinetsXml.DocumentElement;
                    foreach (XmlNode itemNode in m_sourceCabinetsRootNode.ChildNodes)
                    {
                        XmlNode import = m_targetCabinetsXml.ImportNode(itemNode, true);
                        root.AppendChild(import);
                    }
                }
                else
                {
                    // With no existing file, a new document is built with a UTF-8 declaration, and
                    // the whole source root, including its element name, is imported as the root.
                    m_targetCabinetsXml = new XmlDocument();
                    XmlDeclaration tempXmlDeclaration = m_targetCabinetsXml.CreateXmlDeclaration("1.0", "utf-8", null);
                    m_targetCabinetsXml.AppendChild(tempXmlDeclaration);
                    XmlNode root = m_targetCabinetsXml.ImportNode(m_sourceCabinetsRootNode, true);
                    m_targetCabinetsXml.AppendChild(root);
                }
                // SaveXml creates the folder if needed before writing.
                CDtComponentImportImpl.SaveXml(m_targetCabinetsXml, CDtLibraryManager.GetInstance().CabinetsXmlFilePath);
            }

            if (m_sourceLibraryConfigurationRootNode != null)
            {
                if (m_targetLibraryConfigurationXml != null)
                {
                    // The existing root is removed and the source root put in its place, so the
                    // whole content is replaced while the declaration is kept.
                    m_targetLibraryConfigurationXml.RemoveChild(m_targetLibraryConfigurationXml.DocumentElement);
                    XmlNode root = m_targetLibraryConfigurationXml.ImportNode(m_sourceLibraryConfigurationRootNode, true);
                    m_targetLibraryConfigurationXml.AppendChild(root);
                }
                else
                {
                    m_targetLibraryConfigurationXml = new XmlDocument();
                    XmlDeclaration tempXmlDeclaration = m_targetLibraryConfigurationXml.CreateXmlDeclaration("1.0", "utf-8", null);
                    m_targetLibraryConfigurationXml.AppendChild(tempXmlDeclaration);
                    XmlNode root = m_targetLibraryConfigurationXml.ImportNode(m_sourceLibraryConfigurationRootNode, true);
                    m_targetLibraryConfigurationXml.AppendChild(root);
                }
                CDtComponentImportImpl.SaveXml(m_targetLibraryConfigurationXml, CDtLibraryConfigurationManager.GetXmlFilePath());
            }

            // Plugin configs are merged rather than replaced: missing nodes are added, and
            // existing numeric values are only raised.
            if (m_sourcePluginConfigRootNodeDictionary != null)
            {
                foreach (KeyValuePair<string, XmlNode> kvp in m_sourcePluginConfigRootNodeDictionary)
                {
                    //ターゲット情報取得
                    XmlDocument targetXml = null;

                    // STEP 1 : PLUGINCONFIGファイル更新
                    if ((m_targetPluginConfigXmlDictionary != null) && m_targetPluginConfigXmlDictionary.TryGetValue(kvp.Key, out targetXml))
                    {
                        // Nodes are matched by name with SelectSingleNode, so only the first
                        // target node with that name is compared.
                        XmlNode targetRoot = targetXml.DocumentElement;
                        bool isUpdateTargetXml = false;

                        // ProtocolHandlerHOMEに対してのみ2階層目の設定内容を比較するため、親要素を用意
                        bool isCheck2rdLayerValue = XML_NODE_PROTOCOLHANDLER_HOME.Equals(targetRoot.Name, StringComparison.OrdinalIgnoreCase);

                        foreach (XmlNode sourceParentNode in kvp.Value.ChildNodes)
                        {
                            XmlNode targetParentNode = targetRoot.SelectSingleNode(sourceParentNode.Name);
                            // A first-level node missing from the target is copied in whole;
                            // existing target nodes are never removed.
                            if (targetParentNode == null)
                            {
                                //ターゲットが見つからなかったら追加
                                targetRoot.AppendChild(targetXml.ImportNode(sourceParentNode, true));
                                isUpdateTargetXml = true;
                            }
                            else
                            {
                                //各ノードの値の更新
                                if (isCheck2rdLayerValue)
                                {
                                    //2階層目の各ノードの値の更新し、有無を判断 
                                    foreach (XmlNode sourceChildNode in sourceParentNode.ChildNodes)
                                    {
                                        // Used only when the target root is ProtocolHandlerHOME:
                                        // each child of the matched node is compared one level
                                        // deeper.
                                        XmlNode targetChildNode = targetParentNode.SelectSingleNode(sourceChildNode.Name);
                                        if (targetChildNode == null)
                                        {
                                            //ターゲットが見つからなかったら追加
                                            targetParentNode.AppendChild(targetXml.ImportNode(sourceChildNode, true));
                                            isUpdateTargetXml = true;
                                        }
                                        else
                                        {
                                            // |= keeps the flag true once any node has changed, so
                                            // a later unchanged node does not reset it.
                                            isUpdateTargetXml |= updateValue(sourceChildNode, ref targetChildNode, ref o_importResult);
                                            // updateValue signals a format mismatch by setting
                                            // Error to Failed; this file is then left unsaved and
                                            // the method stops at once, with the message already
                                            // set.
                                            if (DtImportErrorType.Failed.Equals(o_importResult.Error))
                                            {
                                                //インポート予定データにフォーマットエラーが発生した場合
                                                return false;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    //1階層目の各ノードの値の更新し、有無を判断 
                                    isUpdateTargetXml |= updateValue(sourceParentNode, ref targetParentNode, ref o_importResult);
                                    if (DtImportErrorType.Failed.Equals(o_importResult.Error))
                                    {
                                        //インポート予定データにフォーマットエラーが発生した場合
                                        return false;
                                    }
                                }
                            }
                        }

                        // The file is rewritten only if at least one node was added or raised.
                        if (isUpdateTargetXml)
                        {
                            CDtComponentImportImpl.SaveXml(targetXml, CDtSettingImportExportUtility.FOLDER_PATH_PLUGINCONFIG + kvp.Key);
                        }
                    }
                    else
                    {
                        //ターゲットのXMLが存在しない場合
                        if (targetXml == null)
                        {
                            // Reached when the plugin config does not exist on the system; the
                            // source document becomes a new file with a UTF-8 declaration.
                            targetXml = new XmlDocument();
                            XmlDeclaration tempXmlDeclaration = targetXml.CreateXmlDeclaration("1.0", "utf-8", null);
                            targetXml.AppendChild(tempXmlDeclaration);
                            XmlNode root = targetXml.ImportNode(kvp.Value, true);
                            targetXml.AppendChild(root);
                        }
                        CDtComponentImportImpl.SaveXml(targetXml, CDtSettingImportExportUtility.FOLDER_PATH_PLUGINCONFIG + kvp.Key);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 値を更新する
        /// </summary>
        /// <param name="i_sourceNode">ブラウザ情報ファイルのノード（更新元）</param>
        /// <param name="i_targetNode">ライブラリ情報ファイルのノード（更新先）</param>
        /// <param name="o_importResult">インポート結果</param>
        /// <returns>更新されたかどうか（true:更新された false:更新されなかった）</returns>
        private static bool updateValue(XmlNode i_sourceNode, ref XmlNode i_targetNode, ref CDtImportResultEx o_importResult)
        {
            // Both values must parse as invariant integers; text that does not parse throws, and
            // ImportUserData's general catch handles it.
            bool isUpdate = false;

            // A Timeout node holds its value directly. The larger value wins: target 30 with
            // source 60 becomes 60 and returns true, while source 20 leaves it at 30.
            if ("Timeout".Equals(i_targetNode.Name))
            {
                int sourceValue = int.Parse(i_sourceNode.InnerText, CultureInfo.InvariantCulture);

                if (int.Parse(i_targetNode.InnerText, CultureInfo.InvariantCulture) < sourceValue)
                {
                    i_targetNode.InnerText = i_sourceNode.InnerText;
                    isUpdate = true;
                }
            }
            else if (i_sourceNode.FirstChild.Name.Equals(i_targetNode.FirstChild.Name))
            {
                // For other nodes, the first children must have the same name, and their integer
                // texts are compared in the same keep-the-larger way.
                int sourceValue = int.Parse(i_sourceNode.FirstChild.InnerText, CultureInfo.InvariantCulture);

                if (int.Parse(i_targetNode.FirstChild.InnerText, CultureInfo.InvariantCulture) < sourceValue)
                {
                    i_targetNode.FirstChild.InnerText = i_sourceNode.FirstChild.InnerText;
                    isUpdate = true;
                }
            }
            else
            {
                // First children with different names are a format error. Setting Failed makes
                // updateTargetXml stop, and message ELMD000407 is shown.
                CDtLogging.LogError("Format error. NodeName={0}", i_sourceNode.FirstChild.InnerText);
                o_importResult.Result = DtImportResultKinds.NG;
                o_importResult.Error = DtImportErrorType.Failed;

                o_importResult.MessageData = CDtMessageBoxHelper.GetMessageData("MG_SIE_0015", "ELMD000407");
            }

            return isUpdate;
        }

        /// <summary>
        /// インポート可能かどうか判定する
        /// </summary>
        /// <param name="o_importResult">インポート結果</param>
        /// <returns>処理続行の場合true、それ以外はfalse</returns>
        private bool isUpdateTargetXML(ref CDtImportResultEx o_importResult)
        {
            // All three are null only when every Cabinets entry already existed (or the checks
            // cleared it) and there is neither a LibraryConfiguration nor any plugin config
            // source. OK is set here so that ImportUserData returns success without writing or
            // showing a message.
            if (m_sourceCabinetsRootNode == null && m_sourceLibraryConfigurationRootNode == null && m_sourcePluginConfigRootNodeDictionary == null)
            {
                o_importResult.Result = DtImportResultKinds.OK;
                return false;
            }

            return true;
        }
        #endregion
    }
}
