/*
 * Stores named string properties in small XML files and reads them back. Both writers build a
 * "configuration" root holding an optional "FileVersion" element, a "version" element and the
 * properties. In user mode the properties sit inside a "UserSettings" wrapper. The writers hold
 * the same named mutex around the whole build-and-save, so two writers in different processes that
 * open the same name cannot interleave. The readers load the file with CIwFile.Load, save it again
 * into memory, and scan that copy with a forward-only XmlTextReader. GetPropertyValues only scans
 * files whose version element passes versionCheck. The single-value readers turn most failures
 * into null, while GetUserPropertyValues rethrows.
 */
using System; 
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows;
using System.Xml;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Common.SystemSettings.Common
{

	/// <summary>
	/// プロパティ設定のデータアクセスを提供するサービスです。
	/// </summary>
	public static class CDtPropertySettings
	{
        // --------------------------------------------------------------------
        // 定数

		/// <summary>名前付きMutex名</summary>
		private const string SET_PROPERTY_VALUES_MUTEX_NAME = "Selnevel.elroVo.Common.SystemSettings.Common.CDtPropertySettings.setPropertyValues";
		/// <summary>
		/// Used as the log-name prefix by the two writers and by versionCheck. The public readers
		/// log only the bare method name.
		/// </summary>
		private const string CLASS_NAME = "CDtPropertySettings";
        private const string ATTRIBUTE_UID = "x:Uid";
        private const string ATTRIBUTE_VALUE = "value";
		/// <summary>
		/// This file-format version goes into the "FileVersion" element, and only when
		/// i_isAppendFileVersion is true. It is separate from the caller-supplied "version"
		/// element, and the readers here never read it back.
		/// </summary>
		private const uint SYSTEMSETTING_FILE_MAJOR_VERSION = 1u;
		private const uint SYSTEMSETTING_FILE_MINOR_VERSION = 0u;
		private const uint SYSTEMSETTING_FILE_REVISION = 0u;

        // ------------------------------------------------------------------------
        // 公開メソッド

        /// <summary>
        /// プロパティの値を指定のXMLファイルに書き込みます。
        /// </summary>
        /// <param name="i_settingPath">XMLファイルのパス</param>
        /// <param name="i_propertyValueList">プロパティ値をおさめた、プロパティ名をキーとするソート済みリスト</param>
        /// <param name="i_isUserSetting">True=ユーザー設定。False=共有設定</param>
        /// <param name="i_versionInfo">バージョン情報</param>
        /// <param name="i_isAppendFileVersion">ファイルバージョンを付加するかどうか</param>
        public static void SetPropertyValues(
                                        string i_settingPath,
                                        SortedList<string, string> i_propertyValueList,
                                        bool i_isUserSetting,
                                        CDtPropertySettingsVersionInfo i_versionInfo,
                                        bool i_isAppendFileVersion
        )
        {
            // Any exception, including the argument checks below, is logged and then rethrown. The
            // finally block logs the function end on every path.
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    CLASS_NAME + "." + CIwLogger.GetMethodName(),
                    CDtLogFormat.FUNCSTART_ARGUMENT_5,
                    i_settingPath,
                    i_propertyValueList,
                    i_isUserSetting,
                    i_versionInfo,
                    i_isAppendFileVersion);

                // An empty list is allowed and produces a file that holds only the version
                // elements.
                if (String.IsNullOrEmpty(i_settingPath))
                {
                    ArgumentException ex = new ArgumentException("Param is Null or Empty", "i_settingPath");
                    throw ex;
                }
                if (i_propertyValueList == null)
                {
                    ArgumentNullException ex = new ArgumentNullException("i_propertyValueList");
                    throw ex;
                }
                if (i_versionInfo == null)
                {
                    throw new ArgumentNullException("i_versionInfo");
                }

                // SetPropertyValue uses the same mutex name, so the two writers wait on each
                // other. The mutex is created without initial ownership and must be acquired
                // before anything is written.
                using (Mutex mutex = new Mutex(false, SET_PROPERTY_VALUES_MUTEX_NAME))
                {
                    bool _isGetMutexSuccess = true;

                    try
                    {
                        // WaitOne without a timeout blocks until the mutex is owned. When it
                        // throws AbandonedMutexException, the calling thread still gains
                        // ownership, so the write goes ahead and the mutex must still be released.
                        _isGetMutexSuccess = mutex.WaitOne();
                    }
                    catch (AbandonedMutexException)
                    {
                        _isGetMutexSuccess = true;
                    }

                    // Both ways out of the wait leave this flag true, and the finally below
                    // releases the mutex only inside this branch.
                    if (_isGetMutexSuccess)
                    {
                        MemoryStream memoryStream = null;
                        XmlTextWriter xmlTextWriter = null;


                        try
                        {
                            // The whole document is built in memory first. An exception while
                            // building therefore means CIwFile.Save is never called.
                            memoryStream = new MemoryStream();
                            xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);

                            xmlTextWriter.Formatting = Formatting.Indented;

                            xmlTextWriter.WriteStartDocument();
                            xmlTextWriter.WriteStartElement("configuration");

                            if (i_isAppendFileVersion == true)
                            {
                                xmlTextWriter.WriteStartElement("FileVersion");
                                xmlTextWriter.WriteAttributeString("Major", SYSTEMSETTING_FILE_MAJOR_VERSION.ToString(CultureInfo.CurrentCulture));
                                xmlTextWriter.WriteAttributeString("Minor", SYSTEMSETTING_FILE_MINOR_VERSION.ToString(CultureInfo.CurrentCulture));
                                xmlTextWriter.WriteAttributeString("Revision", SYSTEMSETTING_FILE_REVISION.ToString(CultureInfo.CurrentCulture));
                                xmlTextWriter.WriteEndElement();
                            }

                            // versionCheck looks for exactly this element at depth 1 directly
                            // under the root. It reads the Major, Minor and Revision attributes
                            // and rejects files newer than the running product.
                            xmlTextWriter.WriteStartElement("version");
                            xmlTextWriter.WriteAttributeString("Major", i_versionInfo.MajorVersion.ToString(CultureInfo.CurrentCulture));
                            xmlTextWriter.WriteAttributeString("Minor", i_versionInfo.MinorVersion.ToString(CultureInfo.CurrentCulture));
                            xmlTextWriter.WriteAttributeString("Revision", i_versionInfo.Revision.ToString(CultureInfo.CurrentCulture));
                            xmlTextWriter.WriteEndElement();

                            // GetUserPropertyValues collects only elements inside this wrapper. In
                            // shared mode the properties are direct children of the root.
                            if (i_isUserSetting == true)
                            {
                                xmlTextWriter.WriteStartElement("UserSettings");
                            }

                            // A SortedList enumerates in key order, so the elements come out
                            // sorted by the list's comparer. Each key becomes an element name.
                            foreach (KeyValuePair<string, string> _info in i_propertyValueList)
                            {
                                xmlTextWriter.WriteElementString(_info.Key, _info.Value);
                            }

                            if (i_isUserSetting == true)
                            {
                                xmlTextWriter.WriteEndElement();
                            }
                            // Closes the root. Flush pushes the writer's buffered output into the
                            // stream before ToArray copies its bytes.
                            xmlTextWriter.WriteEndElement();
                            xmlTextWriter.Flush();

                            CIwFile.Save(memoryStream.ToArray(), i_settingPath);
                        }
                        finally
                        {
                            // Closing the writer also closes the memory stream it writes to, so
                            // the stream reference is only dropped. The dispose below runs only if
                            // the writer was never created.
                            if (xmlTextWriter != null)
                            {
                                xmlTextWriter.Close();
                                memoryStream = null;
                            }

                            if (memoryStream != null)
                            {
                                memoryStream.Dispose();
                                memoryStream = null;
                            }

                            // Released in the finally so the mutex is freed even when building or
                            // saving throws. This runs only after the mutex was acquired.
                            mutex.ReleaseMutex();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A bare throw keeps the original stack trace for the caller.
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Sets one property under the same mutex as SetPropertyValues. If the file exists, parses,
        /// and holds exactly one target node, the node is updated in place. Otherwise the file is
        /// rebuilt holding only this property. i_value may be null, and only a null name is
        /// rejected.
        /// </summary>
        public static void SetPropertyValue(
                                        string i_settingPath,
                                        bool i_isUserSetting,
                                        string i_propertyName,
                                        string i_value,
                                        CDtPropertySettingsVersionInfo i_versionInfo,
                                        bool i_isAppendFileVersion
        )
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    CLASS_NAME + "." + CIwLogger.GetMethodName(),
                    CDtLogFormat.FUNCSTART_ARGUMENT_5,
                    i_settingPath,
                    i_propertyName,
                    i_value,
                    i_versionInfo,
                    i_isAppendFileVersion);

                if (String.IsNullOrEmpty(i_settingPath))
                {
                    ArgumentException ex = new ArgumentException("Param is Null or Empty", "i_settingPath");
                    throw ex;
                }
                if (i_propertyName == null)
                {
                    ArgumentNullException ex = new ArgumentNullException("i_propertyName");
                    throw ex;
                }
                if (i_versionInfo == null)
                {
                    throw new ArgumentNullException("i_versionInfo");
                }

                using (Mutex mutex = new Mutex(false, SET_PROPERTY_VALUES_MUTEX_NAME))
                {
                    bool _isGetMutexSuccess = true;

                    try
                    {
                        _isGetMutexSuccess = mutex.WaitOne();
                    }
                    catch (AbandonedMutexException)
                    {
                        _isGetMutexSuccess = true;
                    }

                    if (_isGetMutexSuccess)
                    {
                        MemoryStream memoryStream = null;
                        XmlTextWriter xmlTextWriter = null;
                        XmlDocument xmlDocument = null;
                        XmlNode selectedXmlNode = null;

                        try
                        {
                            Boolean _isCreateXmlFileNewly = false;
                            // A fresh file is written in three cases: the file is missing, it
                            // fails to parse, or its target node count is not exactly one.
                            if (File.Exists(i_settingPath) == false)
                            {
                                _isCreateXmlFileNewly = true;
                            }
                            else
                            {
                                try
                                {
                                    xmlDocument = new XmlDocument();
                                    // Loaded into a DOM so that every existing element survives
                                    // the in-place update.
                                    CIwFile.Load(ref xmlDocument, i_settingPath, false);
                                }
                                catch (XmlException)
                                {
                                    // The unreadable file is deleted, and every property it held
                                    // is lost when the new file is written.
                                    File.Delete(i_settingPath);
                                    _isCreateXmlFileNewly = true;
                                }

                                //新規作成不要な場合
                                if (_isCreateXmlFileNewly == false)
                                {
                                    //ユーザー設定の場合はUserSettingsノード、共有設定の場合はconfigurationノードに書き込む。
                                    String _targetNodeName = "configuration";
                                    if (i_isUserSetting == true)
                                    {
                                        _targetNodeName = "UserSettings";
                                    }

                                    // GetElementsByTagName searches the whole document at any
                                    // depth, not just the root's children.
                                    XmlNodeList _nodeList = xmlDocument.GetElementsByTagName(_targetNodeName);

                                    //対象ノードが無い、あるいは対象ノードが複数見つかった場合
                                    if (_nodeList.Count == 0 || 1 < _nodeList.Count)
                                    {
                                        _nodeList = null;
                                        xmlDocument = null;
                                        File.Delete(i_settingPath);
                                        _isCreateXmlFileNewly = true;
                                    }
                                    else
                                    {
                                        selectedXmlNode = _nodeList[0];
                                    }
                                    
                                }
                            }

                            if (_isCreateXmlFileNewly == true)
                            {
                                // Same layout as SetPropertyValues, but with the single property.
                                // Here i_versionInfo and i_isAppendFileVersion only matter on this
                                // path.
                                memoryStream = new MemoryStream();
                                xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);

                                xmlTextWriter.Formatting = Formatting.Indented;

                                xmlTextWriter.WriteStartDocument();
                                xmlTextWriter.WriteStartElement("configuration");

                                if (i_isAppendFileVersion == true)
                                {
                                    xmlTextWriter.WriteStartElement("FileVersion");
                                    xmlTextWriter.WriteAttributeString("Major", SYSTEMSETTING_FILE_MAJOR_VERSION.ToString(CultureInfo.CurrentCulture));
                                    xmlTextWriter.WriteAttributeString("Minor", SYSTEMSETTING_FILE_MINOR_VERSION.ToString(CultureInfo.CurrentCulture));
                                    xmlTextWriter.WriteAttributeString("Revision", SYSTEMSETTING_FILE_REVISION.ToString(CultureInfo.CurrentCulture));
                                    xmlTextWriter.WriteEndElement();
                                }

                                xmlTextWriter.WriteStartElement("version");
                                xmlTextWriter.WriteAttributeString("Major", i_versionInfo.MajorVersion.ToString(CultureInfo.CurrentCulture));
                                xmlTextWriter.WriteAttributeString("Minor", i_versionInfo.MinorVersion.ToString(CultureInfo.CurrentCulture));
                                xmlTextWriter.WriteAttributeString("Revision", i_versionInfo.Revision.ToString(CultureInfo.CurrentCulture));
                                xmlTextWriter.WriteEndElement();

                                if (i_isUserSetting == true)
                                {
                                    xmlTextWriter.WriteStartElement("UserSettings");
                                }

                                xmlTextWriter.WriteElementString(i_propertyName, i_value);

                                if (i_isUserSetting == true)
                                {
                                    xmlTextWriter.WriteEndElement();
                                }

                                xmlTextWriter.WriteEndElement();
                                xmlTextWriter.Flush();

                                CIwFile.Save(memoryStream.ToArray(), i_settingPath);
                            }
                            else
                            {
                                // The name is evaluated as an XPath expression relative to the
                                // target node. A plain name returns the first direct child with
                                // that name. A name that is not valid XPath throws, and the outer
                                // catch logs and rethrows it.
                                XmlNode _xmlNode = selectedXmlNode.SelectSingleNode(i_propertyName);
                                if (_xmlNode != null)
                                {
                                    // InnerText replaces the element's children but keeps its
                                    // attributes. The readers check x:Uid, and GetPropertyValue
                                    // also checks "value", before they look at the text.
                                    _xmlNode.InnerText = i_value;
                                }
                                else
                                {
                                    // The new element has no namespace and is appended after the
                                    // node's existing children.
                                    _xmlNode = xmlDocument.CreateNode(XmlNodeType.Element, i_propertyName.ToString(), null);
                                    _xmlNode.InnerText = i_value;
                                    selectedXmlNode.AppendChild(_xmlNode);
                                }

                                // The existing version and FileVersion elements are saved
                                // unchanged. An in-place update never rewrites them from
                                // i_versionInfo.
                                CIwFile.Save(xmlDocument, i_settingPath);
                            }

                        }
                        finally
                        {
                            if (xmlTextWriter != null)
                            {
                                xmlTextWriter.Close();
                                memoryStream = null;
                            }

                            if (memoryStream != null)
                            {
                                memoryStream.Dispose();
                                memoryStream = null;
                            }

                            // Setting these to null only drops the references; the file has
                            // already been saved or abandoned.
                            if (selectedXmlNode != null)
                            {
                                selectedXmlNode = null;
                            }

                            if (xmlDocument != null)
                            {
                                xmlDocument = null;
                            }

                            // Runs on every path that acquired the mutex, including failed loads
                            // and saves.
                            mutex.ReleaseMutex();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
		/// プロパティ設定を指定したXMLから取得します。
		/// </summary>
		/// <param name="i_xmlPath">プロパティ設定のXMLファイルのパス</param>
		/// <param name="i_propertyName">プロパティ名</param>
		/// <returns>取得したプロパティの値。取得に失敗した場合はnullを返します。</returns>
        public static string GetPropertyValues(string i_xmlPath, string i_propertyName)
		{
			// Stays null when the property is not found, when versionCheck rejects the file, or
			// when any exception other than OutOfMemoryException occurs.
			string _value = null;

			XmlTextReader _xmlTextReader = null;
			MemoryStream _memoryStream = null;

			try
			{
				// Logs only the method name, without the CLASS_NAME prefix the writers use.
				CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name, CDtLogFormat.FUNCSTART_ARGUMENT_2, i_xmlPath, i_propertyName);

				// This exception is thrown inside the try, so the general catch below turns it
				// into a null return instead of passing it to the caller.
				if (String.IsNullOrEmpty(i_xmlPath))
				{
					ArgumentException ex = new ArgumentException("Param is Null or Empty", "i_xmlPath");
					throw ex;
				}

				if (String.IsNullOrEmpty(i_propertyName))
				{
					ArgumentException ex = new ArgumentException("Param is Null or Empty", "i_propertyName");
					throw ex;
				}

                XmlDocument xmlDocument = new XmlDocument();
                CIwFile.Load(ref xmlDocument, i_xmlPath, false);
                _memoryStream = new MemoryStream();
                // The loaded document is written again into memory, and that copy, not the file on
                // disk, is what the reader scans.
                xmlDocument.Save(_memoryStream);

				// After Save the stream position is at the end. Without rewinding, the reader
				// would find no nodes.
				_memoryStream.Seek(0, SeekOrigin.Begin);
				_xmlTextReader = new XmlTextReader(_memoryStream);
				// With no resolver, external DTDs or entities referenced by the file are not
				// fetched.
				_xmlTextReader.XmlResolver = null;

				//バージョンの確認
				if (_xmlTextReader != null && versionCheck(_xmlTextReader) == true)
				{
					// Reading continues from where versionCheck stopped, so only nodes after the
					// accepted version element are searched. If no acceptable version element
					// exists, nothing is searched and null is returned.
					while (_xmlTextReader.Read())
					{
						// The first element with that name at any depth matches, including one
						// inside "UserSettings".
						if (_xmlTextReader.NodeType == XmlNodeType.Element && _xmlTextReader.Name == i_propertyName)
						{
							string _uid = _xmlTextReader.GetAttribute(ATTRIBUTE_UID);
							if (!String.IsNullOrEmpty(_uid))
							{
								// The x:Uid value is used as a WPF resource key. A missing key or
								// a missing Application makes FindResource fail, which the catch
								// turns into null. A resource that is not a string gives null
								// through the as cast.
								_value = Application.Current.FindResource(_uid) as string;
								break;
							}
							else
							{
								// Steps to the node after the start tag. For <Name>abc</Name> that
								// is the text "abc". A whitespace node gives an empty string. Any
								// other node supplies its own Value, which is empty for node types
								// such as an end element.
								_xmlTextReader.Read();
								if (_xmlTextReader.NodeType == XmlNodeType.Whitespace)
								{
									_value = String.Empty;
								}
								else
								{
									_value = _xmlTextReader.Value;
								}
								break;
							}
						}
					}
				}
			}
			catch (OutOfMemoryException ex)
			{
				// Only out-of-memory is rethrown. Every other failure is logged and treated as
				// "not found".
				CDtDefines.Logger.LogErrorException(ex);
				throw;
			}
			catch (Exception ex)
			{
				// 失敗は今のところ致命的とはみなさない(通常動作を止めないために)
				CDtDefines.Logger.LogErrorException(ex);
				_value = null;
			}
			finally
			{
				// Closing a reader built on a stream also closes that stream, so the stream
				// reference is only dropped here.
				if (_xmlTextReader != null)
				{
					_xmlTextReader.Close();
					_xmlTextReader = null;
					_memoryStream = null;
				}

				if (_memoryStream != null)
				{
					_memoryStream.Dispose();
					_memoryStream = null;
				}

				// The end log records the value being returned, which may be null.
				CDtDefines.Logger.LogFunctionEnd(
					MethodBase.GetCurrentMethod().Name,
					CDtLogFormat.FUNCEND_RETURN,
					_value);
			}

			return _value;
        }

        /// <summary>
        /// プロパティ設定を指定したXMLから取得します。
        /// </summary>
        /// <param name="i_xmlPath">プロパティ設定のXMLファイルのパス</param>
        /// <param name="i_propertyName">プロパティ名</param>
        /// <returns>取得したプロパティの値。取得に失敗した場合はnullを返します。</returns>
        public static string GetPropertyValue(string i_xmlPath, string i_propertyName)
        {
            // Works like GetPropertyValues but skips the version check. It also accepts a
            // non-empty "value" attribute as the property value.
            string _value = null;

            XmlTextReader _xmlTextReader = null;
            MemoryStream _memoryStream = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name, CDtLogFormat.FUNCSTART_ARGUMENT_2, i_xmlPath, i_propertyName);

                if (String.IsNullOrEmpty(i_xmlPath))
                {
                    ArgumentException ex = new ArgumentException("Param is Null or Empty", "i_xmlPath");
                    throw ex;
                }

                if (String.IsNullOrEmpty(i_propertyName))
                {
                    ArgumentException ex = new ArgumentException("Param is Null or Empty", "i_propertyName");
                    throw ex;
                }

                XmlDocument xmlDocument = new XmlDocument();
                CIwFile.Load(ref xmlDocument, i_xmlPath, false);
                _memoryStream = new MemoryStream();
                xmlDocument.Save(_memoryStream);

                _memoryStream.Seek(0, SeekOrigin.Begin);
                _xmlTextReader = new XmlTextReader(_memoryStream);
                _xmlTextReader.XmlResolver = null;

                // With no version check, the scan starts at the document's beginning. It can match
                // an element that appears before the version element.
                if (_xmlTextReader != null)
                {
                    while (_xmlTextReader.Read())
                    {
                        if (_xmlTextReader.NodeType == XmlNodeType.Element && _xmlTextReader.Name == i_propertyName)
                        {
                            string _uid = _xmlTextReader.GetAttribute(ATTRIBUTE_UID);
                            // Priority order is the x:Uid resource, then the "value" attribute,
                            // then the element text.
                            if (!String.IsNullOrEmpty(_uid))
                            {
                                _value = Application.Current.FindResource(_uid) as string;
                                break;
                            }
                            else
                            {
                                // For example, <Name value="5">7</Name> yields "5". An empty value
                                // attribute falls through to the text, so <Name value="">7</Name>
                                // yields "7".
                                string _attributeValue = _xmlTextReader.GetAttribute(ATTRIBUTE_VALUE);
                                if (!String.IsNullOrEmpty(_attributeValue))
                                {
                                    _value = _attributeValue;
                                    break;
                                }
                                else
                                {
                                    // Same text rule as GetPropertyValues: a whitespace node gives
                                    // an empty string, and any other node gives its Value.
                                    _xmlTextReader.Read();
                                    if (_xmlTextReader.NodeType == XmlNodeType.Whitespace)
                                    {
                                        _value = String.Empty;
                                    }
                                    else
                                    {
                                        _value = _xmlTextReader.Value;
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (OutOfMemoryException ex)
            {
                // As in GetPropertyValues, every failure except out-of-memory is logged and turned
                // into null.
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                // 失敗は今のところ致命的とはみなさない(通常動作を止めないために)
                CDtDefines.Logger.LogErrorException(ex);
                _value = null;
            }
            finally
            {
                if (_xmlTextReader != null)
                {
                    _xmlTextReader.Close();
                    _xmlTextReader = null;
                    _memoryStream = null;
                }

                if (_memoryStream != null)
                {
                    _memoryStream.Dispose();
                    _memoryStream = null;
                }

                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().Name,
                    CDtLogFormat.FUNCEND_RETURN,
                    _value);
            }

            return _value;
        }

        /// <summary>
        /// ユーザー設定のプロパティを指定したXMLからすべて取得します。
        /// </summary>
        /// <param name="i_xmlPath">プロパティ設定のXMLファイルのパス</param>
        /// <returns>取得したプロパティの値をおさめた、プロパティ名をキーとするソート済みリスト</returns>
        public static SortedList<string, string> GetUserPropertyValues(string i_xmlPath)
        {
            // Returned empty when the file has no "UserSettings" element. Unlike the single-value
            // readers, failures reach the caller instead of becoming an empty or null result.
            SortedList<string, string> _values = new SortedList<string, string>();

            XmlTextReader _xmlTextReader = null;
            MemoryStream _memoryStream = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name, CDtLogFormat.FUNCSTART_ARGUMENT_1, i_xmlPath);

                if (String.IsNullOrEmpty(i_xmlPath))
                {
                    throw new ArgumentException("Param is Null or Empty", "i_xmlPath");
                }

                XmlDocument xmlDocument = new XmlDocument();
                CIwFile.Load(ref xmlDocument, i_xmlPath, true);
                _memoryStream = new MemoryStream();
                xmlDocument.Save(_memoryStream);

                _memoryStream.Seek(0, SeekOrigin.Begin);
                _xmlTextReader = new XmlTextReader(_memoryStream);
                _xmlTextReader.XmlResolver = null;

                string _key = string.Empty;
                string _value = string.Empty;
                // A start tag sets this flag and the matching end tag clears it. While it is set,
                // every start element is recorded.
                bool _flagInUserSettings = false; // UserSettingsノード内にいるかどうかを表すフラグ
                while (_xmlTextReader.Read())
                {
                    if (_xmlTextReader.NodeType == XmlNodeType.Element)
                    {
                        // The name comparison ignores case, so "usersettings" also opens the
                        // section.
                        if (string.Equals(_xmlTextReader.Name, "UserSettings", StringComparison.OrdinalIgnoreCase))
                        {
                            // UserSettingsノードに入った
                            _flagInUserSettings = true;
                        }
                        else if (_flagInUserSettings)
                        {
                            // Elements nested at any depth inside the section are recorded, not
                            // only direct children.
                            _key = _xmlTextReader.Name;

                            string _uid = _xmlTextReader.GetAttribute(ATTRIBUTE_UID);
                            if (!String.IsNullOrEmpty(_uid))
                            {
                                // A missing resource key or a missing Application throws here, and
                                // the exception propagates through the rethrowing catch.
                                _value = Application.Current.FindResource(_uid) as string;
                            }
                            else
                            {
                                // Same text rule as the single-value readers: a whitespace node
                                // gives an empty string, and any other node gives its Value.
                                _xmlTextReader.Read();
                                if (_xmlTextReader.NodeType == XmlNodeType.Whitespace)
                                {
                                    _value = String.Empty;
                                }
                                else
                                {
                                    _value = _xmlTextReader.Value;
                                }
                            }
                            // Add throws when a name repeats inside the section. Because the catch
                            // rethrows, the whole call fails on a duplicate.
                            _values.Add(_key, _value);
                        }
                    }
                    else if (_xmlTextReader.NodeType == XmlNodeType.EndElement)
                    {
                        if (string.Equals(_xmlTextReader.Name, "UserSettings", StringComparison.OrdinalIgnoreCase))
                        {
                            // UserSettings ノードから出た
                            _flagInUserSettings = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged and rethrown, so callers must handle load and parse failures
                // themselves.
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                if (_xmlTextReader != null)
                {
                    _xmlTextReader.Close();
                    _xmlTextReader = null;
                    _memoryStream = null;
                }

                if (_memoryStream != null)
                {
                    _memoryStream.Dispose();
                    _memoryStream = null;
                }

                // The end log records the collected list.
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().Name,
                    CDtLogFormat.FUNCEND_RETURN,
                    _values);
            }

            return _values;
        }

		/// <summary>
		/// バージョンのチェック
		/// </summary>
		/// <param name="io_xmlTextReader">XmlTextReader</param>
		/// <returns>False=アセンブリバージョンより新しい、True=それ以外</returns>
		private static bool versionCheck(XmlTextReader io_xmlTextReader)
		{
			// Stays false unless a depth-1 version element carries all three attributes and is not
			// newer than the running product. Any exception other than out-of-memory also leaves
			// it false.
			bool _returnBool = false;

			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, CDtLogFormat.FUNCSTART_ARGUMENT_1, io_xmlTextReader);

				if (io_xmlTextReader == null)
				{
					throw new ArgumentNullException("io_xmlTextReader");
				}

				// Read runs before the flag is tested. After a match, one more node is consumed
				// before the loop ends, so the caller resumes past that node.
				while (io_xmlTextReader.Read() && _returnBool == false)
				{
					// The end tag of a version element also passes this test, but it has no
					// attributes, so the null check below skips it.
					if (io_xmlTextReader.Name == "version" && io_xmlTextReader.Depth == 1)
					{
						string _major = io_xmlTextReader.GetAttribute("Major");
						string _minor = io_xmlTextReader.GetAttribute("Minor");
						string _revision = io_xmlTextReader.GetAttribute("Revision");

						int _compareResult = 0;

						// The product's own version is the reference that the file's version is
						// compared against.
						CIwProductInfo iwProductInfo = CIwAppEnvironment.GetProductInfo();

                        //すべての情報がそろっているか？　昔のバージョンの場合 Major / Minor / Revision情報が無いので、読み込み無視する。
						if (_major != null && _minor != null && _revision != null)
						{
                            // Each level is compared only when all higher levels are equal.
                            // Product 3.0.0 against file 2.9.9 gives +100 and is accepted. Product
                            // 2.1.0 against file 2.3.5 gives -10 and is rejected. Equal versions
                            // give 0 and are accepted.
                            if (iwProductInfo.MajorVersion > Convert.ToInt32(_major, CultureInfo.CurrentCulture))
							{
								_compareResult += 100;
							}
                            else if (iwProductInfo.MajorVersion == Convert.ToInt32(_major, CultureInfo.CurrentCulture))
							{
                                if (iwProductInfo.MinorVersion > Convert.ToInt32(_minor, CultureInfo.CurrentCulture))
								{
									_compareResult += 10;
								}
                                else if (iwProductInfo.MinorVersion == Convert.ToInt32(_minor, CultureInfo.CurrentCulture))
								{
                                    if (iwProductInfo.Revision > Convert.ToInt32(_revision, CultureInfo.CurrentCulture))
									{
										_compareResult += 1;
									}
                                    else if (iwProductInfo.Revision < Convert.ToInt32(_revision, CultureInfo.CurrentCulture))
									{
										_compareResult -= 1;
									}
								}
								else
								{
									_compareResult -= 10;
								}
							}
							else
							{
								_compareResult -= 100;
							}

							// Zero means the same version and a positive score means the file is
							// older; both are readable. A non-numeric attribute makes Convert
							// throw, and the catch returns false.
							if (_compareResult >= 0)
							{
								_returnBool = true;
							}
						}
					}
				}
			}
			catch (OutOfMemoryException ex)
			{
				// Out-of-memory propagates. Any other failure returns false, which makes
				// GetPropertyValues return null.
				CDtDefines.Logger.LogErrorException(ex);
				throw;
			}
			catch (Exception ex)
			{
				// 失敗は今のところ致命的とはみなさない(通常動作を止めないために)
				CDtDefines.Logger.LogErrorException(ex);
				_returnBool = false;
			}
			finally
			{
				// The end log records the result together with the reader.
				CDtDefines.Logger.LogLocalFunctionEnd(
					CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name,
					CDtLogFormat.FUNCEND_RETURN_AND_OUT_1,
					_returnBool,
					io_xmlTextReader);
			}

			return _returnBool;
        }
		
    }
}
