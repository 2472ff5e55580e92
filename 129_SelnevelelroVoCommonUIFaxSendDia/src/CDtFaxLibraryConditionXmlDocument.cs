/*
 * Keeps a cached, process-wide view of the fax library registration flag stored in the user's
 * local FaxLibraryCondition XML file. On first read, the static property builds the instance
 * through loadFaxLibraryConditionSettingFile. That method creates a default object and, if the
 * file exists, fills it with SetInitialNodeData. ClearFaxLibraryConditionXmlDocument drops the
 * cache and can also delete the file, so the next property read starts over. Read failures are
 * logged and recorded in IsSuccessReadSettingFile; they are not passed to the property's caller.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Xml;

namespace Selnevel.elroVo.CommonUI.FaxSendDialog
{
    /// <summary>
    /// <para>FaxLibraryCondition用XMLファイル管理クラスです。</para>
    /// </summary>
    internal class CDtFaxLibraryConditionXmlDocument
    {
        /// <summary>
        /// クラスの唯一無二のインスタンス
        /// </summary>
        private static CDtFaxLibraryConditionXmlDocument s_faxLibraryConditionXmlDocument;

        #region メンバ変数
        /// <summary>
        /// FaxLibraryの登録状態
        /// </summary>
        private bool m_isRegisteredFaxLibrary;

        /// <summary>
        /// XmlDocumentオブジェクト
        /// </summary>
        private XmlDocument m_faxLibraryConditionXmlDocument;
        #endregion

        #region 定数

        /// <summary>
        /// FaxLibraryCondition
        /// </summary>
        private const string FAXLIBRAYR_XMLNODE_FAX_LIBRARY_CONDITION = "FaxLibraryCondition";

        /// <summary>
        /// RegisteredFaxLibrary
        /// </summary>
        private const string FAXLIBRARY_XMLNODE_REGISTERED_FAX_LIBRARY = "RegisteredFaxLibrary";

        /// <summary>
        /// value
        /// </summary>
        private const string FAXLIBRARY_XMLATTRIBUTE_VALUE = "value";
        #endregion

        /// <summary>
        /// FaxLibraryConditionDataを初期化する
        /// </summary>
        /// <param name="i_isFileDelete">xmlファイルの削除(true:する、false:しない)</param>
        internal static void ClearFaxLibraryConditionXmlDocument(bool i_isFileDelete)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // 一連のやり取りはクリア
                if (s_faxLibraryConditionXmlDocument != null)
                {
                    // Dropping the cached object makes the next FaxLibraryConditionXmlDocument
                    // read reload from disk. This happens before the delete, so the cache is
                    // cleared even when deletion fails.
                    s_faxLibraryConditionXmlDocument = null;
                }
                if (i_isFileDelete)
                {
                    // xml削除
                    string filePath = CDtFaxSendDialogCommon.LocalUserNeutralAppDataPath + CDtFaxSendDialogConstants.USER_SETTINGS_FAX_LIBRARY_CONDITION_XML_FILE_PATH;
                    // With the file gone, the next load yields a default instance that is not
                    // registered and has IsSuccessReadSettingFile true.
                    if (File.Exists(filePath))
                    {
                        File.Delete(filePath);
                    }
                }
            }
            catch (ArgumentException e)
            {
                // File.Delete メソッドでスロー(パスが無効な場合)
                CDtDefines.Logger.LogErrorException(e);
            }
            catch (IOException e)
            {
                // File.Delete メソッドでスロー
                CDtDefines.Logger.LogErrorException(e);
            }
            catch (UnauthorizedAccessException e)
            {
                // ディレクトリへの書き込みアクセス権限がない
                CDtDefines.Logger.LogErrorException(e);
            }
            catch (NotSupportedException e)
            {
                // File.Delete メソッドでスロー(パスの形式が無効な場合)
                CDtDefines.Logger.LogErrorException(e);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// FaxLibraryConditionDataを取得する
        /// </summary>
        /// <remarks>なければ新規に作成して返す</remarks>
        internal static CDtFaxLibraryConditionXmlDocument FaxLibraryConditionXmlDocument
        {
            get
            {
                // The field is null at start-up and after ClearFaxLibraryConditionXmlDocument. The
                // load assigns a new instance before it reads the file.
                if (s_faxLibraryConditionXmlDocument == null)
                {
                    loadFaxLibraryConditionSettingFile();
                }
                return s_faxLibraryConditionXmlDocument;
            }
        }

        /// <summary>
        /// FaxLibraryConditionのparamファイルを読み込む
        /// </summary>
        private static void loadFaxLibraryConditionSettingFile()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                string filePath = CDtFaxSendDialogCommon.LocalUserNeutralAppDataPath + CDtFaxSendDialogConstants.USER_SETTINGS_FAX_LIBRARY_CONDITION_XML_FILE_PATH;

                // The instance is stored before the file is read, so a failed read still leaves an
                // object to return, with IsRegisteredFaxLibrary false and IsSuccessReadSettingFile
                // false.
                s_faxLibraryConditionXmlDocument = new CDtFaxLibraryConditionXmlDocument();

                // When the file is absent, the defaults stand: not registered, and
                // IsSuccessReadSettingFile keeps its initial true.
                if (File.Exists(filePath))
                {
                    try
                    {
                        // FaxLibraryCondition設定ファイル読み込み
                        s_faxLibraryConditionXmlDocument.SetInitialNodeData(filePath);
                    }
                    catch (CDtFaxSendSetException e)
                    {
                        // SetInitialNodeData wraps every failure in this exception type, so the
                        // load logs it and returns the partly set instance instead of throwing.
                        CDtDefines.Logger.LogErrorException(e);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// FaxLibraryの登録状態
        /// </summary>
        internal bool IsRegisteredFaxLibrary
        {
            get
            {
                return m_isRegisteredFaxLibrary;
            }
            set
            {
                m_isRegisteredFaxLibrary = value;
            }
        }

        /// <summary>
        /// 設定ファイル読込み(true:成功、false:失敗)
        /// </summary>
        internal bool IsSuccessReadSettingFile
        {
            get
            {
                return m_isSuccessReadSettingFile;
            }
            set
            {
                m_isSuccessReadSettingFile = value;
            }
        }

        /// <summary>
        /// Starts true, so an instance whose file was never read reports success; only
        /// SetInitialNodeData sets it to false.
        /// </summary>
        private bool m_isSuccessReadSettingFile = true;

        /// <summary>
        /// <para>CDtFaxLibraryConditionXmlDocumentクラスの新しいインスタンスを初期化します。</para>
        /// </summary>
        internal CDtFaxLibraryConditionXmlDocument()
        {
            // Starts empty. SetInitialNodeData loads into it and
            // saveFaxLibraryConditionDataToXmlNodes rebuilds it.
            m_faxLibraryConditionXmlDocument = new XmlDocument();
        }

        /// <summary>
        /// 初期ノードをセットする
        /// </summary>
        /// <param name="i_path">読み込むファイルのパス</param>
        internal void SetInitialNodeData(string i_path)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
                // xml読み込み
                CDtXmlFileAccess.Load(ref m_faxLibraryConditionXmlDocument, i_path, false);

                // Expected form: a FaxLibraryCondition root holding exactly one
                // RegisteredFaxLibrary child element with a value attribute, for example
                // value="TRUE".
                XmlNode rootNode = m_faxLibraryConditionXmlDocument.DocumentElement;

                // ノードの確認
                if (rootNode == null || !rootNode.Name.Equals(FAXLIBRAYR_XMLNODE_FAX_LIBRARY_CONDITION))
                {
                    throw new FormatException(String.Format(Thread.CurrentThread.CurrentCulture, CDtFaxSendSetException.MESSAGE_XML_FILE_ERROR, "FaxLibraryCondition data don't exist."));
                }

                // SelectNodes with a bare name matches only direct children of the root, so a
                // RegisteredFaxLibrary nested deeper is not counted. Zero matches and two matches
                // are both rejected.
                XmlNodeList registeredFaxLibrarytNodes = rootNode.SelectNodes(FAXLIBRARY_XMLNODE_REGISTERED_FAX_LIBRARY);

                if (registeredFaxLibrarytNodes.Count != 1)
                {
                    throw new FormatException(String.Format(Thread.CurrentThread.CurrentCulture, CDtFaxSendSetException.MESSAGE_XML_FILE_ERROR, "registeredFaxLibrarytNodes Node Count isn't 1."));
                }

                // A missing value attribute makes GetNamedItem return null; the exception that
                // follows is caught below like any other.
                XmlNode registeredFaxLibrarytAttribute = registeredFaxLibrarytNodes[0].Attributes.GetNamedItem(FAXLIBRARY_XMLATTRIBUTE_VALUE);
                // bool.Parse ignores case and surrounding white space, so "TRUE" and "false" both
                // parse, while "1" or "yes" throws FormatException.
                m_isRegisteredFaxLibrary = bool.Parse(registeredFaxLibrarytAttribute.Value);

                // 読込は成功
                m_isSuccessReadSettingFile = true;
            }
            catch (Exception e)
            {
                // Any failure in loading or checking ends here. The flag is set to false, and the
                // error is rethrown as CDtFaxSendSetException with the load message and the
                // original as the inner exception. IsRegisteredFaxLibrary keeps whatever value it
                // held before the call.
                CDtDefines.Logger.LogErrorException(e);

                // 読込に失敗はfalse
                m_isSuccessReadSettingFile = false;
                throw new CDtFaxSendSetException(CDtFaxSendSetException.MESSAGE_XML_LOAD_ERROR, e);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }

        /// <summary>
        /// FaxLibraryの登録状態をXmlに反映させる。
        /// </summary>
        private void saveFaxLibraryConditionDataToXmlNodes()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // Clears the whole document, then builds the root and its single child, so the
                // result has exactly the shape SetInitialNodeData accepts.
                m_faxLibraryConditionXmlDocument.RemoveAll();

                XmlNode faxLibraryConditionNode = m_faxLibraryConditionXmlDocument.CreateElement(FAXLIBRAYR_XMLNODE_FAX_LIBRARY_CONDITION);
                m_faxLibraryConditionXmlDocument.AppendChild(faxLibraryConditionNode);

                XmlNode registeredFaxLibrarytNode = m_faxLibraryConditionXmlDocument.CreateNode(XmlNodeType.Element, FAXLIBRARY_XMLNODE_REGISTERED_FAX_LIBRARY, null);
                XmlAttribute registeredFaxLibrarytAttribute = m_faxLibraryConditionXmlDocument.CreateAttribute(FAXLIBRARY_XMLATTRIBUTE_VALUE);
                // Writes "TRUE" or "FALSE". bool.ToString gives "True" or "False", and
                // upper-casing changes only the letter case, which bool.Parse ignores on read.
                registeredFaxLibrarytAttribute.Value = m_isRegisteredFaxLibrary.ToString(CultureInfo.InvariantCulture).ToUpperInvariant();
                registeredFaxLibrarytNode.Attributes.Append(registeredFaxLibrarytAttribute);

                // The tree is built only in memory; this method does not write it to the file.
                faxLibraryConditionNode.AppendChild(registeredFaxLibrarytNode);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
            }
        }
    }
}
