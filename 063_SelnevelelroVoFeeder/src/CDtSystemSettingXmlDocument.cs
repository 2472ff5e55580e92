/*
 * Loads the Feeder system settings XML into a document, reads the unread-only flag out of it, and
 * can later write that flag back into the same document and save it. The caller loads first,
 * either from a given file or through InitializeSystemSetting from the common default file.
 * SavePropertyDataToXmlNodes then copies IsUnReadOnly into the matching node, and
 * SaveSystemSettingXmlDocument writes the whole document to a path. Loading and saving each wait
 * on the named mutex that the settings plug-in also uses. IsUnReadOnly is guarded by a lock object
 * that the caller passes in and shares with other settings code.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Feeder
{
    /// <summary>
    /// Feederのシステム設定ファイル（SystemSetting.xml）の読込み/保存クラスです。
    /// </summary>
    /// <remarks>
    /// The same file the Feeder system-setting plug-in (078) writes: every child of the document
    /// element carries a property and a value attribute; bool values are "True" or "False".
    /// </remarks>
    public class CDtSystemSettingXmlDocument
    {
        #region Field

        /// <summary> クラスID </summary>
        private const string CLASS_ID = "19";

        /// <summary> システム設定ファイル名 </summary>
        private const string SYSTEM_SETTING_FILE_NAME = "SystemSetting.xml";

        /// <summary> 初期値用システム設定ファイル名 </summary>
        private const string DEFAULT_SYSTEM_SETTING_FILE_NAME = "DefaultSystemSetting.xml";

        /// <summary> 設定項目名の属性名 </summary>
        private const string SYSTEM_XMLNODE_PROPERTY = "property";

        /// <summary> 設定値の属性名 </summary>
        private const string SYSTEM_XMLNODE_VALUE = "value";

        /// <summary> 設定項目名：未読のみ表示 </summary>
        private const string SYSTEM_SETTING_PROPERTY_UNREAD_ONLY_MODE = "UnRead Only Mode";

        /// <summary> システム設定ファイルへのアクセスに使用するMutex名（設定プラグインと共通） </summary>
        private const string MUTEX_WORD_SYSTEMSETTING_XML = "elroVo_SystemSettingXmlMutex";

        /// <summary> ユーザのシステム設定ファイルパス </summary>
        public static readonly string SYSTEM_SETTING_XML_PATH =
            CIwAppEnvironment.GetLocalAppDataPath(CDtFeederConstants.FEEDER_FOLDER) +
            Path.DirectorySeparatorChar + SYSTEM_SETTING_FILE_NAME;

        /// <summary> 初期値用システム設定ファイルパス </summary>
        public static readonly string SYSTEM_DEFAULT_XML_PATH =
            CIwAppEnvironment.GetCommonAppDataPath(CDtFeederConstants.FEEDER_FOLDER) +
            Path.DirectorySeparatorChar + DEFAULT_SYSTEM_SETTING_FILE_NAME;

        /// <summary> 設定値の排他に使うロックオブジェクト（CDtUserSettingsと共通） </summary>
        private readonly object m_systemSettingDataLockData;

        /// <summary> 読み込んだシステム設定 </summary>
        private XmlDocument m_document = null;

        /// <summary> 未読のみ表示する設定 </summary>
        private bool m_isUnReadOnly = false;

        #endregion Field

        #region Constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_lockData">設定値の排他に使うロックオブジェクト</param>
        public CDtSystemSettingXmlDocument(object i_lockData)
        {
            // The lock object is not created here. Sharing the caller's object means this flag and
            // the other settings guarded by it are never read or written at the same time. A null
            // argument is stored as is, and fails only when the property first locks on it.
            m_systemSettingDataLockData = i_lockData;
        }

        #endregion Constructor

        #region Property

        /// <summary>
        /// 未読のみ表示する設定プロパティ
        /// </summary>
        public bool IsUnReadOnly
        {
            get
            {
                lock (m_systemSettingDataLockData)
                {
                    return m_isUnReadOnly;
                }
            }
            set
            {
                lock (m_systemSettingDataLockData)
                {
                    m_isUnReadOnly = value;
                }
            }
        }

        #endregion Property

        #region Public Method

        /// <summary>
        /// ユーザのシステム設定ファイルが無い時、初期値用システム設定ファイルから設定を初期化する
        /// </summary>
        /// <exception cref="CDtFeederSystemSettingException">初期値用システム設定ファイルの読込みに失敗した場合</exception>
        public void InitializeSystemSetting()
        {
            // The default file's document becomes the one a following save writes to the user
            // file.
            SetInitialNodeData(SYSTEM_DEFAULT_XML_PATH);
        }

        /// <summary>
        /// 指定システム設定ファイルを読み込み、設定値を取得する
        /// </summary>
        /// <param name="i_path">システム設定ファイルパス</param>
        /// <exception cref="CDtFeederSystemSettingException">読込みに失敗した場合、または内容が不正な場合</exception>
        public void SetInitialNodeData(string i_path)
        {
            // Error codes combine CLASS_ID, this METHOD_ID and a per-site number. So "19", "01",
            // "001" marks a load failure reported by the helper, and "19", "01", "002" marks any
            // other failure here.
            const string METHOD_ID = "01";
            // The wrapper is created before the try so that the finally block can dispose it even
            // when InitializeMutex or WaitOne throws.
            CDtMutexWrapper mutex = new CDtMutexWrapper();
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("SetInitialNodeData"), "i_path={0}", i_path);
                // The settings plug-in writes this file under the same named mutex.
                mutex.InitializeMutex(MUTEX_WORD_SYSTEMSETTING_XML);
                mutex.WaitOne();

                // The file is read into a local document, so a failed or invalid read leaves
                // m_document and the flag as they were.
                XmlDocument document = new XmlDocument();
                // A backup is made only for the user's file, as the settings plug-in does. The load
                // helper reports failure by returning true.
                if (new CDtFeederXmlFileAccess().LoadXmlFileWithoutMessageShowing(ref document, i_path, !CDtFeederUtility.IsCommonDataPath(i_path)))
                {
                    throw new CDtFeederSystemSettingException(CDtFeederConstants.MESSAGE_XML_LOAD_ERROR,
                                                              CDtFeederConstants.MODULE_ID_FEEDER,
                                                              CDtFeederUtility.CreateFullErrorCode(CLASS_ID, METHOD_ID, "001"));
                }
                // A document without a root element has no settings to read. The FormatException
                // thrown here is wrapped by the general catch as load error 002.
                if (document.DocumentElement == null)
                {
                    throw new FormatException(string.Format(CultureInfo.CurrentCulture, CDtFeederConstants.MESSAGE_XML_FILE_ERROR, "SystemSetting data don't exist."));
                }

                // The flag stays false when no node names the unread-only property. If several
                // nodes name it, the last one's value wins.
                bool isUnReadOnly = false;
                foreach (XmlNode node in document.DocumentElement.ChildNodes)
                {
                    // Comments, whitespace and other non-element children are skipped, since they
                    // carry no property attribute.
                    if (node.NodeType != XmlNodeType.Element)
                    {
                        continue;
                    }
                    // Every element child must carry a property attribute, including those for
                    // other settings, or getAttributeNode throws. The name match is exact and
                    // case-sensitive.
                    if (getAttributeNode(node, SYSTEM_XMLNODE_PROPERTY).Value.Equals(SYSTEM_SETTING_PROPERTY_UNREAD_ONLY_MODE))
                    {
                        // bool.Parse accepts "True" or "False" in any letter case, with
                        // surrounding whitespace. Any other text throws FormatException, which
                        // becomes error 002.
                        isUnReadOnly = bool.Parse(getAttributeNode(node, SYSTEM_XMLNODE_VALUE).Value);
                    }
                }

                // The flag is set through the property, so the write happens under the shared
                // lock. The document is kept only after every node has parsed.
                IsUnReadOnly = isUnReadOnly;
                m_document = document;
            }
            catch (CDtFeederSystemSettingException error)
            {
                // This exception is already in the form callers expect, so it is logged and
                // rethrown unchanged rather than wrapped again as 002.
                CDtDefines.Logger.LogErrorException(error);
                throw;
            }
            catch (Exception error)
            {
                CDtDefines.Logger.LogErrorException(error);
                throw new CDtFeederSystemSettingException(CDtFeederConstants.MESSAGE_XML_LOAD_ERROR,
                                                          error,
                                                          CDtFeederConstants.MODULE_ID_FEEDER,
                                                          CDtFeederUtility.CreateFullErrorCode(CLASS_ID, METHOD_ID, "002"));
            }
            finally
            {
                // Runs on success and failure alike, so the mutex wrapper is always disposed and
                // the end of the call is always logged.
                mutex.Dispose();
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("SetInitialNodeData"), null);
            }
        }

        /// <summary>
        /// 設定値を、読み込んだシステム設定のノードに反映する
        /// </summary>
        /// <exception cref="CDtFeederSystemSettingException">システム設定が読み込まれていない場合</exception>
        public void SavePropertyDataToXmlNodes()
        {
            const string METHOD_ID = "02";
            // There is nothing to update until a load has succeeded. Calling this first fails with
            // code "19", "02", "001".
            if (m_document == null || m_document.DocumentElement == null)
            {
                throw new CDtFeederSystemSettingException(CDtFeederConstants.MESSAGE_XML_SAVE_ERROR,
                                                          CDtFeederConstants.MODULE_ID_FEEDER,
                                                          CDtFeederUtility.CreateFullErrorCode(CLASS_ID, METHOD_ID, "001"));
            }

            // Only the in-memory document changes; the file is untouched until
            // SaveSystemSettingXmlDocument runs. Nodes for other settings keep their loaded
            // values. If no node names the unread-only property, nothing is written and no node is
            // added.
            foreach (XmlNode node in m_document.DocumentElement.ChildNodes)
            {
                if (node.NodeType != XmlNodeType.Element)
                {
                    continue;
                }
                // As when loading, each element child needs a property attribute. A missing one
                // makes getAttributeNode throw a FormatException, which this method passes to the
                // caller without wrapping.
                if (getAttributeNode(node, SYSTEM_XMLNODE_PROPERTY).Value.Equals(SYSTEM_SETTING_PROPERTY_UNREAD_ONLY_MODE))
                {
                    // bool writes "True" or "False", as the settings plug-in does.
                    getAttributeNode(node, SYSTEM_XMLNODE_VALUE).Value = IsUnReadOnly.ToString(CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// 読み込んだシステム設定を指定ファイルに保存する
        /// </summary>
        /// <param name="i_xmlFilePath">保存先のシステム設定ファイルパス</param>
        /// <exception cref="CDtFeederSystemSettingException">保存に失敗した場合</exception>
        public void SaveSystemSettingXmlDocument(string i_xmlFilePath)
        {
            const string METHOD_ID = "03";
            CDtMutexWrapper mutex = new CDtMutexWrapper();
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("SaveSystemSettingXmlDocument"), "i_xmlFilePath={0}", i_xmlFilePath);
                // Uses the same named mutex as loading, so a save waits for any holder of that
                // mutex before writing.
                mutex.InitializeMutex(MUTEX_WORD_SYSTEMSETTING_XML);
                mutex.WaitOne();

                // Writes whatever m_document holds at this moment, so SavePropertyDataToXmlNodes
                // must run first for a changed flag to reach the file.
                new CDtFeederXmlFileAccess().SaveXmlFileWithException(m_document, i_xmlFilePath);
            }
            catch (Exception error)
            {
                // Every failure here, including one from the mutex, becomes save error "19", "03",
                // "001", with the original exception kept as the inner one.
                CDtDefines.Logger.LogErrorException(error);
                throw new CDtFeederSystemSettingException(CDtFeederConstants.MESSAGE_XML_SAVE_ERROR,
                                                          error,
                                                          CDtFeederConstants.MODULE_ID_FEEDER,
                                                          CDtFeederUtility.CreateFullErrorCode(CLASS_ID, METHOD_ID, "001"));
            }
            finally
            {
                mutex.Dispose();
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("SaveSystemSettingXmlDocument"), null);
            }
        }

        #endregion Public Method

        #region Private Method

        /// <summary>
        /// XmlNode に含まれる子 Attribute Node を取得する
        /// </summary>
        /// <param name="i_node">対象ノード</param>
        /// <param name="i_attributeName">属性名</param>
        /// <returns>属性ノード</returns>
        private static XmlNode getAttributeNode(XmlNode i_node, string i_attributeName)
        {
            // Looks the attribute up by name. A missing attribute becomes a FormatException that
            // names the element and the attribute, never a null result, so callers can read .Value
            // directly.
            XmlNode attributeNode = i_node.Attributes.GetNamedItem(i_attributeName);
            if (attributeNode == null)
            {
                throw new FormatException(string.Format(CultureInfo.CurrentCulture, CDtFeederConstants.MESSAGE_XML_ATTRIBUTE_ERROR_FORMAT, i_node.Name, i_attributeName));
            }
            return attributeNode;
        }

        #endregion Private Method
    }
}
