/*
 * Imports extraction settings from an unpacked work folder into the application's own
 * extraction-settings XML file. ImportUserData runs a fixed chain of private steps that share
 * state through two fields: the root node of the source file and the loaded target document. The
 * chain loads the source, loads the target if it exists, drops source entries that are already
 * registered, stops with OK if nothing remains, overwrites target entries for the same property
 * after one user confirmation, checks the registration limit, and finally appends what is left and
 * saves. Each step reports failure by filling the shared result and returning false, and
 * ImportUserData then shows a message for any failure except a cancel and clears the shared
 * fields.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Xml;
using System.Xml.XPath;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Configuration.Import;
using Selnevel.elroVo.Common.SettingImportExportLib.Common;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.SettingImport
{
    /// <summary>
    /// 抽出情報設定インポートクラス
    /// </summary>
    public class CDtImportExtract
    {
        /// <summary>
        /// Set to the current version constant before each lookup and passed by ref to the
        /// compatibility lookup; whatever it holds afterwards is logged when no supported root node
        /// is found.
        /// </summary>
        private string m_extractSettingXmlVersion = string.Empty;
        /// <summary>
        /// Root of the source list. Later steps remove children from it as they are handled. It is
        /// set to null when every entry is already registered, which tells isUpdateTargetXML that
        /// there is nothing to import.
        /// </summary>
        private XmlNode m_sourceExtractSettingsRootNode;
        /// <summary>
        /// Null when no target file exists yet. Edits made in memory by checkExtractSettingsXml
        /// reach disk only through the save in updateTargetXml.
        /// </summary>
        private XmlDocument m_targetExtractSettingsXml;
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtImportExtract()
        {
            // NOP
        }

        /// <summary>
        /// ユーザデータインポート処理
        /// </summary>
        /// <param name="i_workFolderPath">解凍先フォルダパス</param>
        /// <param name="i_ownerWindow">表示メッセージ画面用の親ウィンドウ(nullの場合は親ウィンドウ無し)</param>
        /// <returns>インポート結果</returns>
        [CLSCompliant(false)]
        public CDtImportResult ImportUserData(string i_workFolderPath, Window i_ownerWindow)
        {
            // Starts as NG so that an early return or an exception counts as a failure; only the
            // end of the chain and isUpdateTargetXML set OK.
            CDtImportResultEx _importResult = new CDtImportResultEx(DtImportResultKinds.NG);
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName("ImportUserData")
                    , "Argument1 = {0}"
                    , i_workFolderPath);

                if (!this.setSourceXmlRootNode(ref _importResult, i_workFolderPath))
                {
                    return _importResult;
                }

                // Runs after the source is found and before the duplicate check, which sets this
                // document back to null when every source entry is already registered.
                this.setTargetXml();

                if (!this.checkDuplicatedAndRemove(ref _importResult))
                {
                    return _importResult;
                }

                // A false result here means nothing is left to import and Result is already OK, so
                // the early return reports success and no message box is shown.
                if (!isUpdateTargetXML(ref _importResult))
                {
                    return _importResult;
                }

                // Must come before checkMaxCount: entries that only overwrite existing ones are
                // removed from the source here, so they do not count toward the registration
                // limit.
                if (!this.checkExtractSettingsXml(ref _importResult, i_ownerWindow))
                {
                    return _importResult;
                }

                if (!this.checkMaxCount(ref _importResult))
                {
                    return _importResult;
                }

                // Nothing is written to disk before this step, so any earlier failure leaves the
                // target file unchanged.
                if (!this.updateTargetXml(ref _importResult))
                {
                    return _importResult;
                }

                _importResult.Result = DtImportResultKinds.OK;
            }
            catch (IOException ioEx)
            {
                // IO failures get their own error type. Any other exception falls to the general
                // handler below as Failed, for example an entry missing a child element or holding
                // non-boolean case text.
                CDtDefines.Logger.LogErrorException(ioEx);
                _importResult.Result = DtImportResultKinds.NG;
                _importResult.Error = DtImportErrorType.IOError;
                _importResult.MessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                    "MG_SIE_0015", CDtBrowserErrorCodeManager.Instance.GetProperty("061"));
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                _importResult.Result = DtImportResultKinds.NG;
                _importResult.Error = DtImportErrorType.Failed;
                _importResult.MessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                    "MG_SIE_0015", CDtBrowserErrorCodeManager.Instance.GetProperty("071"));
            }
            finally
            {
                // Cleared on every exit, so the instance holds no XML between calls and the next
                // call reloads both documents.
                this.m_sourceExtractSettingsRootNode = null;
                this.m_targetExtractSettingsXml = null;

                // エラー画面表示
                if (_importResult.Result == DtImportResultKinds.NG
                    && _importResult.Error != DtImportErrorType.Cancel)
                {
                    // Every failing step sets MessageData, except a cancel, which is excluded
                    // above. This fallback keeps the message box from being shown without data.
                    if (_importResult.MessageData == null)
                    {
                        CDtDefines.Logger.LogError("Unexpected error.");
                        _importResult.Error = DtImportErrorType.Failed;
                        _importResult.MessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                            "MG_SIE_0015", CDtBrowserErrorCodeManager.Instance.GetProperty("081"));
                    }

                    // The error box is shown here, after the result is final, so each step only
                    // records its failure and never displays it itself.
                    CDtComponentImportImpl.ShowMessageBox(i_ownerWindow, _importResult.MessageData);
                }

                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName("ImportUserData"),
                    "Return = {0}",
                    _importResult);
            }

            return _importResult;
        }

        /// <summary>
        /// インポート元のXmlルートノードを取得する
        /// </summary>
        /// <param name="o_importResult">インポート結果</param>
        /// <param name="i_workFolderPath">解凍先フォルダパス</param>
        /// <returns>true:エラー無し false:エラー有り</returns>
        private bool setSourceXmlRootNode(ref CDtImportResultEx o_importResult, string i_workFolderPath)
        {
            // The source file is looked up by its fixed file name inside the work folder. The
            // target, by contrast, uses a fixed full path.
            string _extractSettingXmlFilePath = Path.Combine(i_workFolderPath, CDtExtractManager.FILE_NAME_EXTRACTSETTINGS);

            if (!File.Exists(_extractSettingXmlFilePath))
            {
                CDtDefines.Logger.LogError(
                    "Import xml not exists. xml={0}",
                    _extractSettingXmlFilePath);
                // A missing source file is reported as Failed, not VersionError; VersionError is
                // used only when the file loads but its version is not in the supported list.
                o_importResult.Result = DtImportResultKinds.NG;
                o_importResult.Error = DtImportErrorType.Failed;
                o_importResult.MessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                    "MG_SIE_0015", CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
                return false;
            }

            XmlDocument _extractSettingsxml = new XmlDocument();
            CDtComponentImportImpl.LoadXml(ref  _extractSettingsxml, _extractSettingXmlFilePath, false);

            // Resets the version before each lookup, so a value from an earlier call cannot carry
            // over into this one.
            this.m_extractSettingXmlVersion = CDtSettingImportExportConstants.EXTRACT_SETTING_XML_VERSION_NOW;

            // The lookup checks the loaded document against the supported version list and returns
            // the root node to import, or null.
            this.m_sourceExtractSettingsRootNode =
                CDtCompatibleUtility.GetImportSourceRootNode(
                _extractSettingsxml,
                CDtSettingImportExportConstants.ExtractSettingXmlVersionList,
                ref m_extractSettingXmlVersion) as XmlNode;

            // A null root means the version is not supported. The version value left by the lookup
            // goes into the log.
            if (this.m_sourceExtractSettingsRootNode == null)
            {
                CDtDefines.Logger.LogError(
                    "Not supported version. xml={0} value={1}",
                    CDtExtractManager.FILE_NAME_EXTRACTSETTINGS,
                    this.m_extractSettingXmlVersion);
                o_importResult.Result = DtImportResultKinds.NG;
                o_importResult.Error = DtImportErrorType.VersionError;
                o_importResult.MessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                    "MG_SIE_0014", CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
                return false;
            }
            return true;
        }

        /// <summary>
        /// ターゲットのXmlオブジェクト取得の取得
        /// </summary>
        private void setTargetXml()
        {
            // When no target file exists the field stays null. The conflict check then does
            // nothing, and updateTargetXml builds a new document.
            if (File.Exists(CDtExtractManager.FILE_PATH_EXTRACTSETTINGS))
            {
                this.m_targetExtractSettingsXml = new XmlDocument();
                CDtComponentImportImpl.LoadXml(ref  this.m_targetExtractSettingsXml, CDtExtractManager.FILE_PATH_EXTRACTSETTINGS, true);
            }
        }

        /// <summary>
        /// 重複チェック
        /// Importファイルの内容が、Iwdt上と同一かのチェック
        /// </summary>
        /// <param name="o_importResult">インポート結果</param>
        /// <returns>true:エラー無し false:エラー有り</returns>
        private bool checkDuplicatedAndRemove(ref CDtImportResultEx o_importResult)
        {
            // ノードリストを確認
            if (!this.m_sourceExtractSettingsRootNode.Name.Equals(CDtExtractManager.XML_ROOTNODE_LIST))
            {
                // The source root is dereferenced here without a null check, which relies on
                // setSourceXmlRootNode having returned true. A root with a different name is
                // treated as a broken file.
                CDtDefines.Logger.LogError(
                    "Import xml is broken. node={0}",
                    CDtExtractManager.XML_ROOTNODE_LIST);
                o_importResult.Result = DtImportResultKinds.NG;
                o_importResult.Error = DtImportErrorType.Failed;
                o_importResult.MessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                    "MG_SIE_0015", CDtBrowserErrorCodeManager.Instance.GetProperty("021"));
                return false;
            }

            // 重複した場合の除外Node取得
            IList<XmlNode> _deleteExtractNodeList = new Collection<XmlNode>();
            // Each child must contain all eight elements. A missing one makes SelectSingleNode
            // return null, and the InnerText access then throws, which ends as Failed in
            // ImportUserData. Convert.ToBoolean accepts only "True" or "False", ignoring case, and
            // throws FormatException on other text.
            foreach (XmlNode _extractNode in this.m_sourceExtractSettingsRootNode.ChildNodes)
            {
                XmlNode _rootPathNode = _extractNode.SelectSingleNode(CDtExtractManager.XML_NODE_ROOTPATH);
                XmlNode _libraryPathNode = _extractNode.SelectSingleNode(CDtExtractManager.XML_NODE_LIBRARYPATH);
                XmlNode _libraryNameNode = _extractNode.SelectSingleNode(CDtExtractManager.XML_NODE_LIBRARYNAME);
                XmlNode _propertyNameNode = _extractNode.SelectSingleNode(CDtExtractManager.XML_NODE_PROPERTYNAME);
                XmlNode _propertyIDNode = _extractNode.SelectSingleNode(CDtExtractManager.XML_NODE_PROPERTYID);
                XmlNode _regexDiscriptionNode = _extractNode.SelectSingleNode(CDtExtractManager.XML_NODE_REGEXDESCRIPTION);
                XmlNode _regexPatternNode = _extractNode.SelectSingleNode(CDtExtractManager.XML_NODE_REGEXPATTERN);
                XmlNode _regexClassifyCase = _extractNode.SelectSingleNode(CDtExtractManager.XML_NODE_REGEXCLASSIFYCASE);

                // An entry counts as a duplicate only when all eight values match. An entry for
                // the same property with, say, a different pattern stays in the source and is
                // handled later as an overwrite.
                if (CDtExtractManager.Instance.IsRegisted(
                    _rootPathNode.InnerText,
                    _libraryPathNode.InnerText,
                    _libraryNameNode.InnerText,
                    _propertyNameNode.InnerText,
                    _propertyIDNode.InnerText,
                    _regexDiscriptionNode.InnerText,
                    _regexPatternNode.InnerText,
                    Convert.ToBoolean(_regexClassifyCase.InnerText, CultureInfo.InvariantCulture)))
                {
                    // Entries are collected here and removed after the loop, because removing from
                    // ChildNodes while enumerating it would disturb the enumeration.
                    _deleteExtractNodeList.Add(_extractNode);
                }
            }

            // 全件重複時はインポートしない
            if (this.m_sourceExtractSettingsRootNode.ChildNodes.Count == _deleteExtractNodeList.Count)
            {
                // Also reached when the source list is empty: 0 children equals 0 collected, so an
                // empty file imports nothing and ends as OK. Nulling both fields is the signal
                // isUpdateTargetXML reads.
                this.m_sourceExtractSettingsRootNode = null;
                this.m_targetExtractSettingsXml = null;
                return true;
            }

            foreach (XmlNode _extractNode in _deleteExtractNodeList)
            {
                this.m_sourceExtractSettingsRootNode.RemoveChild(_extractNode);
            }
            return true;
        }

        /// <summary>
        /// 抽出情報設定XMLチェック
        /// </summary>
        /// <param name="o_importResult">インポート結果</param>
        /// <param name="i_ownerWindow">表示メッセージ画面用の親ウィンドウ(nullの場合は親ウィンドウ無し)</param>
        /// <returns>true:エラー無し false:エラー有り</returns>
        private bool checkExtractSettingsXml(ref CDtImportResultEx o_importResult, Window i_ownerWindow)
        {
            // Skipped when there is no target document, since an empty target cannot conflict with
            // any imported entry.
            if (this.m_sourceExtractSettingsRootNode != null
                && this.m_targetExtractSettingsXml != null)
            {
                // ノードリストを確認
                XmlNode _targetExtractSettingsRootNode = this.m_targetExtractSettingsXml.DocumentElement;
                if (!_targetExtractSettingsRootNode.Name.Equals(CDtExtractManager.XML_ROOTNODE_LIST))
                {
                    CDtDefines.Logger.LogError(
                        "Target xml is broken. node={0}",
                        CDtExtractManager.XML_ROOTNODE_LIST);
                    o_importResult.Result = DtImportResultKinds.NG;
                    o_importResult.Error = DtImportErrorType.Failed;
                    o_importResult.MessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                        "MG_SIE_0015", CDtBrowserErrorCodeManager.Instance.GetProperty("031"));
                    return false;
                }

                // Keeps the overwrite confirmation to at most one per import. Any answer other
                // than Cancel approves every overwrite in this run.
                bool _isReplaceMessageDoneFlag = false;
                IList<XmlNode> _deleteExtractNodeList = new Collection<XmlNode>();
                foreach (XmlNode _importExtractNode in this.m_sourceExtractSettingsRootNode.ChildNodes)
                {
                    XmlNode _importLibraryPathNode = _importExtractNode.SelectSingleNode(CDtExtractManager.XML_NODE_LIBRARYPATH);
                    XmlNode _importPropertyIDNode = _importExtractNode.SelectSingleNode(CDtExtractManager.XML_NODE_PROPERTYID);

                    foreach (XmlNode _targetExtractNode in _targetExtractSettingsRootNode.ChildNodes)
                    {
                        XmlNode _targetLibraryPathNode = _targetExtractNode.SelectSingleNode(CDtExtractManager.XML_NODE_LIBRARYPATH);
                        XmlNode _targetPropertyIDNode = _targetExtractNode.SelectSingleNode(CDtExtractManager.XML_NODE_PROPERTYID);
                        
                        // Matching is by library path and property ID only. The remaining fields
                        // of the matched target entry are replaced with the imported values.
                        if (CDtExtractManager.CompareSameProperty(_importLibraryPathNode.InnerText, _importPropertyIDNode.InnerText, _targetLibraryPathNode.InnerText, _targetPropertyIDNode.InnerText))
                        {
                            // 同一プロパティが登録済みの場合は上書き
                            if (!_isReplaceMessageDoneFlag)
                            {
                                // 登録されている場合は、メッセージ表示
                                CDtMessageData _messageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_BSR_0033");
                                if (CDtComponentImportImpl.ShowMessageBox(i_ownerWindow, _messageData).MessageResult == DtMessageResult.Cancel)
                                {
                                    // Returning Cancel makes ImportUserData skip the error box.
                                    // Overwrites already applied to the in-memory target are never
                                    // saved and are dropped in the finally block.
                                    o_importResult.Result = DtImportResultKinds.NG;
                                    o_importResult.Error = DtImportErrorType.Cancel;
                                    return false;
                                }

                                _isReplaceMessageDoneFlag = true;
                            }

                            XmlNode _importRootPathNode = _importExtractNode.SelectSingleNode(CDtExtractManager.XML_NODE_ROOTPATH);
                            // Six fields are copied. Library path and property ID are left as they
                            // are because they are the match key. The target entry must contain
                            // each element, or the InnerText assignment throws.
                            _targetExtractNode.SelectSingleNode(CDtExtractManager.XML_NODE_ROOTPATH).InnerText = _importRootPathNode.InnerText;

                            XmlNode _importLibraryName = _importExtractNode.SelectSingleNode(CDtExtractManager.XML_NODE_LIBRARYNAME);
                            _targetExtractNode.SelectSingleNode(CDtExtractManager.XML_NODE_LIBRARYNAME).InnerText = _importLibraryName.InnerText;

                            XmlNode _importPropertyName = _importExtractNode.SelectSingleNode(CDtExtractManager.XML_NODE_PROPERTYNAME);
                            _targetExtractNode.SelectSingleNode(CDtExtractManager.XML_NODE_PROPERTYNAME).InnerText = _importPropertyName.InnerText;

                            XmlNode _importRegExDescriptionNode = _importExtractNode.SelectSingleNode(CDtExtractManager.XML_NODE_REGEXDESCRIPTION);
                            _targetExtractNode.SelectSingleNode(CDtExtractManager.XML_NODE_REGEXDESCRIPTION).InnerText = _importRegExDescriptionNode.InnerText;

                            XmlNode _importRegExPatternNode = _importExtractNode.SelectSingleNode(CDtExtractManager.XML_NODE_REGEXPATTERN);
                            _targetExtractNode.SelectSingleNode(CDtExtractManager.XML_NODE_REGEXPATTERN).InnerText = _importRegExPatternNode.InnerText;

                            XmlNode _importRegexClassifyCase = _importExtractNode.SelectSingleNode(CDtExtractManager.XML_NODE_REGEXCLASSIFYCASE);
                            _targetExtractNode.SelectSingleNode(CDtExtractManager.XML_NODE_REGEXCLASSIFYCASE).InnerText = _importRegexClassifyCase.InnerText;

                            // The handled source node is queued for removal so that
                            // updateTargetXml does not append it again as a new entry.
                            _deleteExtractNodeList.Add(_importExtractNode);
                            // Stops at the first matching target entry, so only that one is
                            // updated even if several target entries share the same key.
                            break;
                        }
                    }
                }

                foreach (XmlNode _extractNode in _deleteExtractNodeList)
                {
                    this.m_sourceExtractSettingsRootNode.RemoveChild(_extractNode);
                }
            }
            return true;
        }

        /// <summary>
        /// 抽出情報設定最大登録件数チェック
        /// </summary>
        /// <param name="o_importResult">インポート結果</param>
        /// <returns>true:エラー無し false:エラー有り</returns>
        private bool checkMaxCount(ref CDtImportResultEx o_importResult)
        {
            // Counts only entries that will be added as new, because overwrites were already
            // removed. For example, with RegistCount 95 and a maximum of 100, six new entries give
            // 101 and fail, while five give 100 and pass.
            if (this.m_sourceExtractSettingsRootNode != null
                && CDtExtractManager.Instance.RegistCount
                + this.m_sourceExtractSettingsRootNode.ChildNodes.Count
                > CDtExtractManager.RegistMaxCount)
            {
                CDtDefines.Logger.LogError(
                    "ExtractSetting maxCount check NG.");
                o_importResult.Result = DtImportResultKinds.NG;
                o_importResult.Error = DtImportErrorType.Failed;
                o_importResult.MessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                    "MG_BSR_0026", CDtBrowserErrorCodeManager.Instance.GetProperty("041"));
                return false;
            }
            return true;
        }

        /// <summary>
        /// ターゲットのXMLに対してExtractSettings.xmlで指定された情報を追加する
        /// </summary>
        /// <param name="o_importResult">インポート結果</param>
        /// <returns>true:エラー無し false:エラー有り</returns>
        private bool updateTargetXml(ref CDtImportResultEx o_importResult)
        {
            // flagの名称は、登録成功したこととしています
            bool _isSavedFlag = false;
            try
            {
                // The source list can be empty here when every remaining entry was an overwrite.
                // The append loop then adds nothing, but the save still writes the overwritten
                // values.
                if (this.m_sourceExtractSettingsRootNode != null)
                {
                    // 抽出情報設定にSourceのXMLを登録する
                    if (this.m_targetExtractSettingsXml != null)
                    {
                        // ノードリストを確認
                        XmlNode _xmlRootNode = this.m_targetExtractSettingsXml.DocumentElement;
                        // Checks the root name again, because checkExtractSettingsXml performs
                        // this check only when both documents exist.
                        if (!_xmlRootNode.Name.Equals(CDtExtractManager.XML_ROOTNODE_LIST))
                        {
                            CDtDefines.Logger.LogError(
                                "Target xml is broken. node={0}",
                                CDtExtractManager.XML_ROOTNODE_LIST);
                            o_importResult.Result = DtImportResultKinds.NG;
                            o_importResult.Error = DtImportErrorType.Failed;
                            o_importResult.MessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                                "MG_SIE_0015", CDtBrowserErrorCodeManager.Instance.GetProperty("051"));
                            return false;
                        }

                        foreach (XmlNode _extractSettingsNode in this.m_sourceExtractSettingsRootNode.ChildNodes)
                        {
                            // ノード追加
                            XmlNode _importNode = this.m_targetExtractSettingsXml.ImportNode(
                                _extractSettingsNode, true);
                            _xmlRootNode.AppendChild(_importNode);
                        }
                    }
                    else
                    {
                        // With no existing file, a new document is built: first the declaration,
                        // then a deep copy of the whole source root. The saved file's root is
                        // therefore the source list element with its remaining children.
                        this.m_targetExtractSettingsXml = new XmlDocument();

                        // xml宣言
                        XmlDeclaration _xmlDeclaration = this.m_targetExtractSettingsXml.CreateXmlDeclaration(
                            "1.0", "utf-8", null);
                        this.m_targetExtractSettingsXml.AppendChild(_xmlDeclaration);

                        // ノード追加
                        XmlNode _importNode = this.m_targetExtractSettingsXml.ImportNode(
                            this.m_sourceExtractSettingsRootNode, true);
                        this.m_targetExtractSettingsXml.AppendChild(_importNode);
                    }
                 
                    // The only place the target file is written, so all earlier changes to the
                    // document take effect here or not at all.
                    CDtComponentImportImpl.SaveXml(this.m_targetExtractSettingsXml, CDtExtractManager.FILE_PATH_EXTRACTSETTINGS);
                    _isSavedFlag = true;
                }
            }
            finally
            {
                // どれか一つでも登録されていたら読み込み直し
                if (_isSavedFlag)
                {
                    // Runs only after SaveXml returns. If saving throws, the flag stays false, the
                    // manager instance is left as it was, and the exception reaches
                    // ImportUserData.
                    CDtExtractManager.ClearInstance();
                }
            }
            return true;
        }

        /// <summary>
        /// インポートで更新があるかどうかのチェック
        /// </summary>
        /// <param name="o_importResult">インポート結果</param>
        /// <returns>true:更新あり false:更新なし</returns>
        private bool isUpdateTargetXML(ref CDtImportResultEx o_importResult)
        {
            // Null only after checkDuplicatedAndRemove found every source entry already
            // registered. Reporting OK with false lets ImportUserData stop early without an error
            // box.
            if (this.m_sourceExtractSettingsRootNode == null)
            {
                o_importResult.Result = DtImportResultKinds.OK;
                return false;
            }

            return true;
        }

    }
}
