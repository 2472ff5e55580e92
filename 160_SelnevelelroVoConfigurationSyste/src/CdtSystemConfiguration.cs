/*
 * Keeps two separate XML-backed settings sets, the system configuration and the FAX configuration,
 * each held as a loaded XmlDocument, the file's last write time at load, and a dictionary of
 * values set but not yet saved. Open and Refresh load the per-user file and fall back to the
 * shared default file when the user file cannot be used. GetValue reads a pending dictionary entry
 * first and otherwise the element's value attribute. SetValue only records the value in memory.
 * Save rereads the file under a named mutex, merges the pending values, writes the user file and
 * clears the dictionary. Open must succeed before GetValue or Save.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Xml;

using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Configuration.SystemSettingsCommon;

namespace Selnevel.elroVo.Configuration.SystemSettingsCommon
{
	/// <summary>
	/// システム制御情報取得 及び 書込み
	/// </summary>
	public class CDtSystemConfiguration
	{
		/// <summary>
		/// Loggerに出力する時のMODULE_ID
		/// </summary>
		private const string MODULE_ID = "SCL";

		#region■定数定義
		/// <summary>
		/// メインの要素ドキュメント
		/// </summary>
		public const string ELEMENT_DOCUMENT = "configuration";

		/// <summary>
		/// 子供の属性（値）
		/// </summary>
		private const string CHILD_ATTRIBUTE_VALUE = "value";

		/// <summary>
		/// システム制御情報ファイルのミューテックス
		/// </summary>
		private const string SYSTEM_CONFIGURATION_MUTEX = "SystemConfigurationMutex";

		/// <summary>
		/// システム制御情報XMLファイル名称
		/// </summary>
		public const string XML_SYSTEM_CONFIGURATION_FILENAME = "SystemConfiguration.xml";

		/// <summary>
		/// 汎用システム制御情報XMLファイル名称
		/// </summary>
		private const string XML_DEFAULT_SYSTEM_CONFIGURATION_FILENAME = "DefaultSystemConfiguration.xml";

		/// <summary>
		/// [PC]システム制御情報パス情報 登録XMLファイル名称
		/// </summary>
		private static readonly string XML_DATA_FOLDER_PATH = CIwAppEnvironment.GetLocalAppDataPath("Common") + Path.DirectorySeparatorChar;

		/// <summary>
		/// [PC]汎用システム制御情報パス情報 登録XMLファイル名称
		/// </summary>
		private static readonly string XML_DEFAULT_DATA_FOLDER_PATH = CIwAppEnvironment.GetCommonAppDataPath("Common", LocaleType.Current) + Path.DirectorySeparatorChar;

		/// <summary>
		/// エリア機能一覧XMLの要素ドキュメント
		/// </summary>
		private const string AREA_ELEMENT_DOCUMENT = "Area";

		/// <summary>
		/// ウィンドウカラーの要素
		/// </summary>
		private const string CHILD_ATTRIBUTE_WINDOW_COLOR = "WindowColor";

		/// <summary>
		/// エリア機能一覧XMLファイル名称
		/// </summary>
		private const string XML_AREA_FUNCTION_LIST_FILENAME = "AreaFunctionList.xml";

		#endregion

		#region■変数定義
		/// <summary>
		/// ロガー
		/// </summary>
		private static CIwLogger s_logger = CIwLogManager.GetLogger(MODULE_ID);

		/// <summary>
		/// システム制御情報XML要素ドキュメント
		/// </summary>
		private XmlDocument m_xmlDocument;

		/// <summary>
		/// ファイルの最終更新日
		/// </summary>
		private DateTime? m_lastWriteTime;

		/// <summary>
		/// システム制御情報XMLキーを含んだ連想配列
		/// </summary>
		private Dictionary<string, object> m_keyDictionary;
		#endregion

		#region FAX制御情報</summary>

		/// <summary>
		/// FAX制御情報XML要素対象
		/// </summary>
		private const string ELEMENT_DOCUMENT_FAX = "FAXConfiguration";

		/// <summary>
		/// FAX制御情報XMLファイル名称
		/// </summary>
		public const string XML_FAX_CONFIGURATION_FILENAME = "FAXConfiguration.xml";

		/// <summary>
		/// 汎用FAX制御情報XMLファイル名称
		/// </summary>
		private const string XML_DEFAULT_FAX_CONFIGURATION_FILENAME = "DefaultFAXConfiguration.xml";

		/// <summary>
		/// [PC]汎用FAX制御情報パス情報 登録XMLファイル名称
		/// </summary>
		private static readonly string XML_DEFAULT_FAX_DATA_FOLDER_PATH = CIwAppEnvironment.GetCommonAppDataPath("Common", LocaleType.Current) + Path.DirectorySeparatorChar;

		/// <summary>
		/// [PC]FAX制御情報パス情報 登録XMLファイル名称
		/// </summary>
		private static readonly string XML_FAX_DATA_FOLDER_PATH = CIwAppEnvironment.GetLocalAppDataPath("Common") + Path.DirectorySeparatorChar;

		/// <summary>
		/// FAX制御情報XML要素ドキュメント
		/// </summary>
		private XmlDocument m_xmlDocument_FAX;

		/// <summary>
		/// FAXファイルの最終更新日
		/// </summary>
		private DateTime? m_lastWriteTime_FAX;

		/// <summary>
		/// FAX制御情報XMLキーを含んだ連想配列
		/// </summary>
		private Dictionary<string, object> m_keyDictionary_FAX;
		#endregion

		/// <summary>
		/// システム制御情報ファイルのパス
		/// </summary>
		private static string s_systemConfigurationFilePath = null;

		/// <summary>
		/// FAX制御情報ファイルのパス
		/// </summary>
		private static string s_faxConfigurationFilePath = null;

		#region ■プロパティ定義
		/// <summary>
		/// プロパティ：システム制御情報ファイルのパス
		/// </summary>
		public static string SystemConfigurationFilePath
		{
			// Builds the path on the first read and then returns the cached string. The result is
			// the same folder-plus-file concatenation that Open, Refresh and Save use for the user
			// copy.
			get
			{
				// A null field means the path has not been built yet, so the folder and file name
				// are combined once.
				if (s_systemConfigurationFilePath == null)
				{
					// The folder constant already ends with a directory separator, so plain
					// concatenation gives a valid file path.
					s_systemConfigurationFilePath = XML_DATA_FOLDER_PATH + XML_SYSTEM_CONFIGURATION_FILENAME;
				}

				return s_systemConfigurationFilePath;
			}
		}

		/// <summary>
		/// プロパティ：FAX制御情報ファイルのパス
		/// </summary>
		public static string FaxConfigurationFilePath
		{
			// Works the same way as the system path property, but for the per-user FAX file.
			get
			{
				// Computed on first access only. Later reads return the stored string.
				if (s_faxConfigurationFilePath == null)
				{
					// The folder value ends with a separator, so no extra separator is inserted
					// here.
					s_faxConfigurationFilePath = XML_FAX_DATA_FOLDER_PATH + XML_FAX_CONFIGURATION_FILENAME;
				}

				// Returns the cached path, so every call after the first returns the same string
				// instance.
				return s_faxConfigurationFilePath;
			}
		}
		#endregion

		#region ■コンストラクタ

		// staticコンストラクタ
		static CDtSystemConfiguration()
		{	}

		/// <summary>
		/// 既定のコンストラクタ
		/// </summary>
		public CDtSystemConfiguration()
		{ }

		#endregion

		/// <summary>
		/// システム制御情報XMLのオープン
		/// </summary>
		/// <param name="i_isDefaultLoad">汎用システム制御情報読み込みフラグ</param>
		public void Open(bool i_isDefaultLoad)
		{
			// Runs in two stages. This first try block reads the per-user file only when the
			// default was not requested. Every failure here is swallowed so that control drops
			// into the second stage, which reads the default file.
			try
			{
				// 関数開始ログ
				string s_functionName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
				// The start log is written inside the first try. An exception from the logger is
				// caught by the handlers below, and the method still moves on to the default file.
				s_logger.LogFunctionStart(s_functionName);

				// Passing true skips the user file completely, and the method goes straight to the
				// default file below.
				if (!i_isDefaultLoad)
				{
					//ユーザ領域にあるFileXMLを反映
					this.load(XML_DATA_FOLDER_PATH + XML_SYSTEM_CONFIGURATION_FILENAME);
					// On a successful user load the method ends here and the default file is not
					// read.
					return;
				}
			}
			catch (CDtSystemConfigurationException e)
			{
				// A missing user file is the normal state before the first Save, so FileNotFound
				// is not logged. Other configuration errors are logged, and both cases fall
				// through to the default file.
				if (!e.ErrorCode.Equals(CDtSystemConfigurationException.DtKeyErrorCode.FileNotFound))
				{
					s_logger.LogErrorException(e);
				}
			}
			catch (Exception e)
			{
				// Any unexpected exception from the user load is also logged and then falls
				// through to the default file instead of propagating.
				s_logger.LogErrorException(e);
			}

			//汎用システム情報を使用する場合 汎用システム情報XMLを反映
			try
			{
				// Reads the shared default file. load compares its timestamp with the cached one,
				// so a document already cached from this same file with an unchanged timestamp is
				// reused without a new read.
				this.load(XML_DEFAULT_DATA_FOLDER_PATH + XML_DEFAULT_SYSTEM_CONFIGURATION_FILENAME);
				return;
			}
			catch (CDtSystemConfigurationException e)
			{
				if (e.ErrorCode.Equals(CDtSystemConfigurationException.DtKeyErrorCode.FileNotFound))
				{
					// A missing default file is logged only as a caution, but it is still rethrown
					// below, because at this point neither file could be loaded.
					s_logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "Default File Not Found:{0}"
							, XML_DEFAULT_DATA_FOLDER_PATH + XML_DEFAULT_SYSTEM_CONFIGURATION_FILENAME);
				}
				else
				{
					s_logger.LogErrorException(e);
				}
				//システム制御情報XML要素ドキュメントの破棄
				m_xmlDocument = null;
				// Both fields are cleared on failure so that a later Save fails its open check and
				// reports FailedSave instead of writing from a stale document.
				m_lastWriteTime = null;
				m_keyDictionary = null;
				// The rethrow keeps the original error code, for example FileNotFound or
				// XmlReadFailed, for the caller.
				throw;
			}
			catch (Exception e)
			{
				//システム制御情報XML要素ドキュメントの破棄
				CDtSystemConfigurationException exception = new CDtSystemConfigurationException("Unknown : 001", e);
				// Exceptions that are not configuration errors are wrapped with the Unknown code,
				// and the original is kept as the inner exception.
				exception.ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.Unknown;
				s_logger.LogErrorException(exception);
				m_xmlDocument = null;
				m_lastWriteTime = null;
				m_keyDictionary = null;
				// All three fields are cleared first, so the instance is left in the same
				// not-opened state as in the handler above.
				throw exception;
			}
			finally
			{
				// 関数終了ログ
				string s_functionName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
				s_logger.LogFunctionEnd(s_functionName);
			}
		}

		/// <summary>
		/// ファイル名をを指定してシステム制御情報XMLのオープンを行う
		/// </summary>
		/// <param name="i_systemConfigrationXmlPath">システム設定XMLパス</param>
		public void Open(string i_systemConfigrationXmlPath)
		{
			// Loads exactly the given path, with no fallback. load treats the path as the user
			// file only when it matches the user path, compared case-insensitively. Any other path
			// is loaded as a default file and gets the window colour elements appended.
			try
			{
				// 関数開始ログ
				s_logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("Open"), "Argument1 = {0}"
													, i_systemConfigrationXmlPath);
				//ファイルXML読み込み処理
				this.load(i_systemConfigrationXmlPath);
			}
			finally
			{
				// 関数終了ログ
				s_logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("Open"));
			}
		}

		/// <summary>
		/// FAX制御情報XMLのオープン
		/// </summary>
		/// <param name="i_isDefaultLoad">汎用FAX制御情報読み込みフラグ</param>
		/// <param name="i_configurationType">設定タイプ</param>
		public void Open(bool i_isDefaultLoad, DtConfigurationType i_configurationType)
		{
			// Only the FAX type does any work. DtConfigurationType.None returns at once, loading
			// nothing and throwing nothing.
			if (i_configurationType == DtConfigurationType.FAXConfiguration)
			{
				try
				{
					// 関数開始ログ
					string s_functionName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
					// Follows the same two stages as Open(bool): the user FAX file first, unless
					// the default is requested, and then the default FAX file. Each stage uses
					// only the FAX fields.
					s_logger.LogFunctionStart(s_functionName);

					if (!i_isDefaultLoad)
					{
						//FAX制御情報XMleファルを反映
						this.load(XML_FAX_DATA_FOLDER_PATH + XML_FAX_CONFIGURATION_FILENAME, i_configurationType);
						// Success with the user FAX file ends the call, and the default FAX file
						// is left unread.
						return;
					}
				}
				catch (CDtSystemConfigurationException e)
				{
					// A missing user FAX file is expected and passes silently. Any other error is
					// logged, and both cases continue to the default FAX file.
					if (!e.ErrorCode.Equals(CDtSystemConfigurationException.DtKeyErrorCode.FileNotFound))
					{
						s_logger.LogErrorException(e);
					}
				}
				catch (Exception e)
				{
					s_logger.LogErrorException(e);
				}

				//汎用FAX制御情報を使用する場合 汎用FAXFAX制御情報XMLを反映
				try
				{
					// Reads the default FAX file. It is reused from the cache when the cached
					// timestamp still matches the file.
					this.load(XML_DEFAULT_FAX_DATA_FOLDER_PATH + XML_DEFAULT_FAX_CONFIGURATION_FILENAME, i_configurationType);
					return;
				}
				catch (CDtSystemConfigurationException e)
				{
					if (e.ErrorCode.Equals(CDtSystemConfigurationException.DtKeyErrorCode.FileNotFound))
					{
						s_logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "Default File Not Found:{0}"
								, XML_DEFAULT_FAX_DATA_FOLDER_PATH + XML_DEFAULT_FAX_CONFIGURATION_FILENAME
								, i_configurationType);
					}
					else
					{
						s_logger.LogErrorException(e);
					}
					//FAX制御情報XML要素ドキュメントの破棄
					m_xmlDocument_FAX = null;
					m_lastWriteTime_FAX = null;
					m_keyDictionary_FAX = null;
					// The FAX document, timestamp and pending values are cleared before
					// rethrowing, so a later FAX Save reports FailedSave.
					throw;
				}
				catch (Exception e)
				{
					//FAX制御情報XML要素ドキュメントの破棄
					CDtSystemConfigurationException exception = new CDtSystemConfigurationException("Unknown : 001", e);
					// Unexpected errors during the default FAX load are wrapped as Unknown. The
					// FAX state is cleared the same way as in the handler above.
					exception.ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.Unknown;
					s_logger.LogErrorException(exception);
					m_xmlDocument_FAX = null;
					m_lastWriteTime_FAX = null;
					m_keyDictionary_FAX = null;
					throw exception;
				}
				finally
				{
					// 関数終了ログ
					string s_functionName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
					s_logger.LogFunctionEnd(s_functionName);
				}
			}
		}

		/// <summary>
		/// 指定したシステム制御情報XMLキーの値取得
		/// </summary>
		/// <param name="i_key">制御情報キー</param>
		/// <param name="o_value">制御情報値</param>
		public void GetValue<TKey, TValue>(TKey i_key, ref TValue o_value)
		{
			// The type of result is chosen by the runtime type of the incoming o_value, not only
			// by TValue. For example, passing false makes a stored "True" come back as true, and
			// passing an empty string returns the raw attribute text.
			try
			{
				//i_key,i_valuesの確認
				Type keyType = checkSupportKey<TKey>(i_key);
				// o_value must already hold a non-null bool or string. A null string or any other
				// type throws ValueEmpty or OutOfRangeValue before any lookup takes place.
				checkSupportValue<TValue>(o_value);

				//連想配列の生成
				if (m_keyDictionary == null)
				{
					// The dictionary is created on first use, so reads and writes can run in any
					// order after Open.
					m_keyDictionary = new Dictionary<string, object>();
				}

				string key = string.Empty;
				Object value = null;

				//サポートしているキーだった場合には文字列として扱う
				if (typeof(string).Equals(keyType))
				{
					// checkSupportKey has already rejected anything that is not a string, so this
					// branch always runs for keys that reach this point.
					key = i_key as string;
				}
				else
				{
					o_value = default(TValue);
					CDtSystemConfigurationException exceptionKeyCast = new CDtSystemConfigurationException("Out Of Range Key : 011");
					exceptionKeyCast.ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.OutOfRangeKey;
					exceptionKeyCast.Key = i_key;
					throw exceptionKeyCast;
				}

				//連想配列に存在した値を操作
				if (m_keyDictionary.TryGetValue(key, out value))
				{
					// A value stored by SetValue takes priority over the file. The cast must
					// match: a bool set through SetValue and read back into a string throws
					// InvalidCastException, which the general handler reports as Unknown.
					o_value = (TValue)value;
					return;
				}

				// Reads the root element named configuration. m_xmlDocument is set only by a
				// successful load or Save. Without one, this line throws, and the general handler
				// turns that into Unknown.
				XmlElement xmlElementDocument = m_xmlDocument[ELEMENT_DOCUMENT];
				if (xmlElementDocument == null)
				{
					// A document without the expected root is reported as FileFormatError, and
					// o_value is reset to its default.
					o_value = default(TValue);
					CDtSystemConfigurationException exceptionDocNull = new CDtSystemConfigurationException("XML File Format Error : 021");
					exceptionDocNull.ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.FileFormatError;
					throw exceptionDocNull;
				}

				// The indexer returns the first child element with the key's name, so only that
				// occurrence is read when duplicates exist.
				XmlNode xmlNode_key = xmlElementDocument[key];
				if (xmlNode_key != null)
				{
					XmlNode xmlNode_value = xmlNode_key.Attributes.GetNamedItem(CHILD_ATTRIBUTE_VALUE);
					if (xmlNode_value != null)
					{
						// Converts the attribute text into the type of o_value. Failures come out
						// as NotConvert from changeParameterType.
						changeParameterType<string,TValue>(xmlNode_value.Value, ref o_value);
						return;
					}
				}
				// Reached when the element or its value attribute is missing. o_value is reset to
				// default and ValueNotFound is thrown, the one code that GetValueOrDefault turns
				// into a fallback.
				o_value = default(TValue);
				CDtSystemConfigurationException exceptionValueNull = new CDtSystemConfigurationException("Value Not Found : 031");
				exceptionValueNull.ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.ValueNotFound;
				exceptionValueNull.Key = i_key;
				throw exceptionValueNull;
			}
			catch (CDtSystemConfigurationException e)
			{
				//任意のExceptionクラスにKeyを登録して再送出
				e.Key = i_key;
				// The key is attached to the exception before the rethrow, so callers can tell
				// which setting failed. The error code is left unchanged.
				throw;
			}
			catch (Exception e)
			{
				//キー取得に失敗した場合は空を返し例外
				o_value = default(TValue);
				// Any other failure sets o_value to default and is wrapped as Unknown, with the
				// key and the original exception attached.
				CDtSystemConfigurationException exceptionUnknown = new CDtSystemConfigurationException("Unknown :  041", e);
				exceptionUnknown.ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.Unknown;
				exceptionUnknown.Key = i_key;
				throw exceptionUnknown;
			}
		}

		/// <summary>
        /// 指定したシステム制御情報XMLキーの値取得
        /// </summary>
		public void GetValueOrDefault<TKey, TValue>(TKey i_key, ref TValue o_value)
		{
            // A copy is passed to GetValue because a failed GetValue resets its argument to
            // default. The caller's original value is still needed as the type sample for the
            // second lookup.
            TValue val = o_value;

			try
			{
                // The first lookup uses this instance: its pending dictionary first, then whatever
                // file it opened.
                this.GetValue(i_key, ref val);
				o_value = val;
			}
            catch (CDtSystemConfigurationException e)
            {
                // Only ValueNotFound triggers the fallback. Errors such as FileFormatError,
                // NotConvert or OutOfRangeKey are rethrown unchanged.
                if (CDtSystemConfigurationException.DtKeyErrorCode.ValueNotFound.Equals(e.ErrorCode))
                {
					s_logger.LogErrorException(e);

					// A separate instance opened with true reads the shared default file. This
					// instance's pending values and loaded document stay untouched.
					CDtSystemConfiguration defaultConfiguration = new CDtSystemConfiguration();
					defaultConfiguration.Open(true);
                    // val is restored from o_value because the failed lookup reset it to default,
                    // which would fail the non-null check on the second call.
                    val = o_value;
					// If the default file also lacks the key, or cannot be opened, that exception
					// reaches the caller and o_value keeps its original value.
					defaultConfiguration.GetValue(i_key, ref val);
					o_value = val;
                }
                else
                {
                    throw;
                }
            }
		}

		#region■GetValue(FAX制御情報用)
		/// <summary>
		/// 指定したFAX制御情報XMLキーの値取得
		/// </summary>
		/// <param name="i_key">制御情報キー</param>
		/// <param name="o_value">制御情報値</param>
		public void GetValueFAX<TKey, TValue>(TKey i_key, ref TValue o_value)
		{
			// Works like GetValue, using the FAX document and dictionary. It also accepts a
			// List<string> sample: for a key whose element has no value attribute, it appends each
			// child element's value attribute to that list.
			try
			{
				//i_key,i_valuesの確認
				Type keyType = checkSupportKey<TKey>(i_key);
				// The FAX check also accepts an exact List<string>. The list is the caller's own
				// object and is filled in place.
				checkSupportValueFAX<TValue>(o_value);

				//連想配列の生成
				if (m_keyDictionary_FAX == null)
				{
					// The FAX dictionary is created on first use. It is separate from the system
					// dictionary, so the two sets never share pending values.
					m_keyDictionary_FAX = new Dictionary<string, object>();
				}

				string key = string.Empty;
				Object value = null;

				//サポートしているキーだった場合には文字列として扱う
				if (typeof(string).Equals(keyType))
				{
					key = i_key as string;
				}
				else
				{
					o_value = default(TValue);
					CDtSystemConfigurationException exceptionKeyCast = new CDtSystemConfigurationException("Out Of Range Key : 011");
					exceptionKeyCast.ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.OutOfRangeKey;
					exceptionKeyCast.Key = i_key;
					throw exceptionKeyCast;
				}

				//連想配列に存在した値を操作
				if (m_keyDictionary_FAX.TryGetValue(key, out value))
				{
					// A pending value set through SetValueFAX is returned first, and it must cast
					// to TValue.
					o_value = (TValue)value;
					return;
				}

				// The FAX root element is FAXConfiguration. A document without it is reported as
				// FileFormatError.
				XmlElement xmlElementDocument = m_xmlDocument_FAX[ELEMENT_DOCUMENT_FAX];
				if (xmlElementDocument == null)
				{
					o_value = default(TValue);
					CDtSystemConfigurationException exceptionDocNull = new CDtSystemConfigurationException("XML File Format Error : 021");
					exceptionDocNull.ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.FileFormatError;
					throw exceptionDocNull;
				}

				XmlNode xmlNode_key = xmlElementDocument[key];
				if (xmlNode_key != null)
				{
					XmlNode xmlNode_value = xmlNode_key.Attributes.GetNamedItem(CHILD_ATTRIBUTE_VALUE);
					if (xmlNode_value != null)
					{
						// With a value attribute present and a List<string> sample, the conversion
						// finds no matching type pair and throws NotConvert.
						changeParameterType(xmlNode_value.Value, ref o_value);
						return;
					}
					else
					{
						// With no value attribute, the element's children are read as a list.
						XmlNodeList xmlNodeList = xmlNode_key.ChildNodes;
						if (xmlNodeList != null)
						{
							// For a bool or string sample the cast gives null, and the method
							// falls through to ValueNotFound.
							IList<String> valueList = o_value as IList<String>;
							if (valueList != null)
							{
								foreach (XmlNode item in xmlNodeList)
								{
									// Every child node must carry a value attribute. A child
									// without one, or a text or comment node, ends the call with
									// the Unknown code. Entries are added after any already in the
									// caller's list.
									xmlNode_value = item.Attributes.GetNamedItem(CHILD_ATTRIBUTE_VALUE);
									valueList.Add(xmlNode_value.Value);
								}
								
								// The list is returned filled but is not stored in the FAX
								// dictionary, so every call reads the document again.
								return;
							}
						}
					}
				}
				// Reached when the key element is missing, or when it has no value attribute and
				// the sample is not a list.
				o_value = default(TValue);
				CDtSystemConfigurationException exceptionValueNull = new CDtSystemConfigurationException("Value Not Found : 031");
				exceptionValueNull.ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.ValueNotFound;
				exceptionValueNull.Key = i_key;
				throw exceptionValueNull;
			}
			catch (CDtSystemConfigurationException e)
			{
				//任意のExceptionクラスにKeyを登録して再送出
				e.Key = i_key;
				// The key is attached and the original FAX error code is kept for the caller.
				throw;
			}
			catch (Exception e)
			{
				//キー取得に失敗した場合は空を返し例外
				o_value = default(TValue);
				// Other failures reset o_value and are wrapped as Unknown, carrying the key.
				CDtSystemConfigurationException exceptionUnknown = new CDtSystemConfigurationException("Unknown :  041", e);
				exceptionUnknown.ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.Unknown;
				exceptionUnknown.Key = i_key;
				throw exceptionUnknown;
			}
		}
		#endregion

		/// <summary>
		/// 指定したシステム制御情報XMLキーの値設定
		/// </summary>
		/// <param name="i_key">制御情報キー</param>
		/// <param name="i_value">制御情報値</param>
		public void SetValue<TKey, TValue>(TKey i_key, TValue i_value)
		{
			// Records the value in the in-memory dictionary only. Nothing reaches disk until Save,
			// and the key is checked against the allowed key list only at that point.
			try
			{
				string s_functionName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
				s_logger.LogFunctionStart(s_functionName, "Key={0} : Value={1}", i_key, i_value);

				//i_key,i_valuesの確認
				Type keyType = checkSupportKey<TKey>(i_key);
				// Only bool and string values are accepted. A null value throws ValueEmpty before
				// the dictionary is touched.
				checkSupportValue<TValue>(i_value);

				//連想配列の生成
				if (m_keyDictionary == null)
				{
					// The dictionary is created on first use, so SetValue works even before Open.
					// Save still needs a successful Open.
					m_keyDictionary = new Dictionary<string, object>();
				}

				string key = string.Empty;

				//サポートしているキーだった場合には文字列として扱う
				if (typeof(string).Equals(keyType))
				{
					key = i_key as string;
				}
				else
				{
					//キーキャスト失敗した場合は空を返し例外
					CDtSystemConfigurationException exceptionKeyCast = new CDtSystemConfigurationException("Out Of Range Value : 411");
					exceptionKeyCast.ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.OutOfRangeValue;
					exceptionKeyCast.Key = i_key;
					throw exceptionKeyCast;
				}

				if (m_keyDictionary.ContainsKey(key))
				{
					// An existing key is overwritten, so repeated SetValue calls before Save keep
					// only the last value.
					m_keyDictionary[key] = i_value;
				}
				else
				{
					m_keyDictionary.Add(key, i_value);
				}
				// The finally block still writes the end log after this return.
				return;
			}
			catch (CDtSystemConfigurationException e)
			{
				//任意のExceptionクラスにKeyを登録して再送出
				e.Key = i_key;
				// Configuration errors from the key and value checks get the key attached and are
				// rethrown unchanged.
				throw;
			}
			catch (Exception e)
			{
				//キー登録に失敗した場合は空を返し例外
				CDtSystemConfigurationException exceptionUnknown = new CDtSystemConfigurationException("Unknown : 421", e);
				// Any other failure is wrapped as Unknown with the key attached.
				exceptionUnknown.ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.Unknown;
				exceptionUnknown.Key = i_key;
				throw exceptionUnknown;
			}
			finally
			{
				string s_functionName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
				s_logger.LogFunctionEnd(s_functionName);
			}
		}

		/// <summary>
		/// 指定したFAX制御情報XMLキーの値設定
		/// </summary>
		/// <param name="i_key">制御情報キー</param>
		/// <param name="i_value">制御情報値</param>
		public void SetValueFAX<TKey, TValue>(TKey i_key, TValue i_value)
		{
			// Same as SetValue but stores into the FAX dictionary, which only a FAX Save writes
			// out.
			try
			{
				string s_functionName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
				s_logger.LogFunctionStart(s_functionName, "Key={0} : Value={1}", i_key, i_value);

				//i_key,i_valuesの確認
				Type keyType = checkSupportKey<TKey>(i_key);
				// The non-FAX check is used here, so a List<string> value is rejected with
				// OutOfRangeValue and only bool or string reaches the FAX dictionary.
				checkSupportValue<TValue>(i_value);

				//連想配列の生成
				if (m_keyDictionary_FAX == null)
				{
					m_keyDictionary_FAX = new Dictionary<string, object>();
				}

				string key = string.Empty;

				//サポートしているキーだった場合には文字列として扱う
				if (typeof(string).Equals(keyType))
				{
					key = i_key as string;
				}
				else
				{
					//キーキャスト失敗した場合は空を返し例外
					CDtSystemConfigurationException exceptionKeyCast = new CDtSystemConfigurationException("Out Of Range Value : 411");
					exceptionKeyCast.ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.OutOfRangeValue;
					exceptionKeyCast.Key = i_key;
					throw exceptionKeyCast;
				}

				if (m_keyDictionary_FAX.ContainsKey(key))
				{
					// The last value set for a key replaces earlier ones until the next FAX Save.
					m_keyDictionary_FAX[key] = i_value;
				}
				else
				{
					m_keyDictionary_FAX.Add(key, i_value);
				}
				// Nothing is written here. The FAX Save merges these entries into the file later.
				return;
			}
			catch (CDtSystemConfigurationException e)
			{
				//任意のExceptionクラスにKeyを登録して再送出
				e.Key = i_key;
				throw;
			}
			catch (Exception e)
			{
				//キー登録に失敗した場合は空を返し例外
				CDtSystemConfigurationException exceptionUnknown = new CDtSystemConfigurationException("Unknown : 421", e);
				exceptionUnknown.ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.Unknown;
				exceptionUnknown.Key = i_key;
				throw exceptionUnknown;
			}
			finally
			{
				string s_functionName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
				s_logger.LogFunctionEnd(s_functionName);
			}
		}

		/// <summary>
		/// SCリセットメソッド
		/// </summary>
		/// <param name="i_isDefaultLoad">汎用システム制御情報読み込みフラグ</param>
		public void Refresh(bool i_isDefaultLoad)
		{
			// Same two-stage flow as Open(bool), but pending SetValue entries are discarded first.
			// Unsaved changes are lost even if both loads then fail.
			try
			{
				// 関数開始ログ
				string s_functionName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
				s_logger.LogFunctionStart(s_functionName);

				if (m_keyDictionary != null)
				{
					// Clear keeps the same dictionary object, so later SetValue calls reuse it.
					m_keyDictionary.Clear();
				}

				// With false, the user file is reread. load keeps the cached document only when
				// the file's timestamp has not changed.
				if (!i_isDefaultLoad)
				{
					//ユーザ領域にあるFileXMLを反映
					this.load(XML_DATA_FOLDER_PATH + XML_SYSTEM_CONFIGURATION_FILENAME);
					// Success with the user file ends the refresh without touching the default
					// file.
					return;
				}
			}
			catch (CDtSystemConfigurationException e)
			{
				// A missing user file passes silently, other errors are logged, and both continue
				// to the default load.
				if (!e.ErrorCode.Equals(CDtSystemConfigurationException.DtKeyErrorCode.FileNotFound))
				{
					s_logger.LogErrorException(e);
				}
			}
			catch (Exception e)
			{
				s_logger.LogErrorException(e);
			}

			//汎用システム情報を使用する場合 汎用システム情報XMLを反映
			try
			{
				//リフレッシュのみキャッシュクリアしないとXmlDocument.Loadが例外にならない為リフレッシュの場合は強制的に汎用をロードさせる
				m_xmlDocument = null;
				m_lastWriteTime = null;
				// Because the cache fields were just nulled, load always rereads the default file
				// here, even when its timestamp equals the previous one.
				this.load(XML_DEFAULT_DATA_FOLDER_PATH + XML_DEFAULT_SYSTEM_CONFIGURATION_FILENAME);
				return;
			}
			catch (CDtSystemConfigurationException e)
			{
				if (e.ErrorCode.Equals(CDtSystemConfigurationException.DtKeyErrorCode.FileNotFound))
				{
					s_logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "Default File Not Found:{0}"
							, XML_DEFAULT_DATA_FOLDER_PATH + XML_DEFAULT_SYSTEM_CONFIGURATION_FILENAME);
				}
				else
				{
					s_logger.LogErrorException(e);
				}
				//システム制御情報XML要素ドキュメントの破棄
				m_xmlDocument = null;
				m_lastWriteTime = null;
				m_keyDictionary = null;
				// The original error code is rethrown after all state is cleared, as in Open.
				throw;
			}
			catch (Exception e)
			{
				//システム制御情報XML要素ドキュメントの破棄
				CDtSystemConfigurationException exception = new CDtSystemConfigurationException("Unknown :  051", e);
				// Unexpected failures are wrapped as Unknown with their own message number and
				// clear all three fields.
				exception.ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.Unknown;
				s_logger.LogErrorException(exception);
				m_xmlDocument = null;
				m_lastWriteTime = null;
				m_keyDictionary = null;
				throw exception;
			}
			finally
			{
				string s_functionName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
				s_logger.LogFunctionEnd(s_functionName);
			}
		}

		/// <summary>
		/// リフレッシュメソッド(FAXConfiguration)
		/// </summary>
		/// <param name="i_isDefaultLoad">汎用FAX制御情報読み込みフラグ</param>
		/// <param name="i_configurationType">設定タイプ</param>
		public void Refresh(bool i_isDefaultLoad, DtConfigurationType i_configurationType)
		{
			// Only the FAX type is handled. Any other type returns without clearing or loading
			// anything.
			if (i_configurationType == DtConfigurationType.FAXConfiguration)
			{
				try
				{
					// 関数開始ログ
					string s_functionName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
					s_logger.LogFunctionStart(s_functionName);

					if (m_keyDictionary_FAX != null)
					{
						// Pending FAX values are dropped before reloading, whether or not the
						// reload succeeds.
						m_keyDictionary_FAX.Clear();
					}

					if (!i_isDefaultLoad)
					{
						//FAX制御情報XMleファルを反映
						this.load(XML_FAX_DATA_FOLDER_PATH + XML_FAX_CONFIGURATION_FILENAME, i_configurationType);
						// A successful user FAX reload ends the call here.
						return;
					}
				}
				catch (CDtSystemConfigurationException e)
				{
					if (!e.ErrorCode.Equals(CDtSystemConfigurationException.DtKeyErrorCode.FileNotFound))
					{
						s_logger.LogErrorException(e);
					}
				}
				catch (Exception e)
				{
					s_logger.LogErrorException(e);
				}

				//汎用システム情報を使用する場合 汎用システム情報XMLを反映
				try
				{
					//リフレッシュのみキャッシュクリアしないとXmlDocument.Loadが例外にならない為リフレッシュの場合は強制的に汎用をロードさせる
					m_xmlDocument_FAX = null;
					m_lastWriteTime_FAX = null;
					// The FAX cache fields were nulled just above, so the default FAX file is
					// always reread.
					this.load(XML_DEFAULT_FAX_DATA_FOLDER_PATH + XML_DEFAULT_FAX_CONFIGURATION_FILENAME, i_configurationType);
					return;
				}
				catch (CDtSystemConfigurationException e)
				{
					if (e.ErrorCode.Equals(CDtSystemConfigurationException.DtKeyErrorCode.FileNotFound))
					{
						s_logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "Default File Not Found:{0}"
								, XML_DEFAULT_FAX_DATA_FOLDER_PATH + XML_DEFAULT_FAX_CONFIGURATION_FILENAME);
					}
					else
					{
						s_logger.LogErrorException(e);
					}
					//FAX制御情報XML要素ドキュメントの破棄
					m_xmlDocument_FAX = null;
					m_lastWriteTime_FAX = null;
					m_keyDictionary_FAX = null;
					// After a failed default FAX load the FAX state is empty, and a later FAX Save
					// throws FailedSave.
					throw;
				}
				catch (Exception e)
				{
					//FAX制御情報XML要素ドキュメントの破棄
					CDtSystemConfigurationException exception = new CDtSystemConfigurationException("Unknown :  051", e);
					exception.ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.Unknown;
					s_logger.LogErrorException(exception);
					m_xmlDocument_FAX = null;
					m_lastWriteTime_FAX = null;
					m_keyDictionary_FAX = null;
					// Unexpected FAX refresh failures are reported as Unknown after the state is
					// cleared.
					throw exception;
				}
				finally
				{
					string s_functionName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
					s_logger.LogFunctionEnd(s_functionName);
				}
			}
		}

		/// <summary>
		/// システム制御情報XMLの保存
		/// </summary>
		/// <param name="i_SaveType">保存タイプ種別</param>
		public void Save(DtSaveType i_SaveType)
		{
			// Declared outside the try so that finally can release and close it whichever path
			// exits.
			Mutex mutex = null;
			try
			{
				// 関数開始ログ
				string s_functionName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
				s_logger.LogFunctionStart(s_functionName);

				//保存されていなかった場合には終了
				if (DtSaveType.None == i_SaveType)
				{
					// Passing None always fails with FailedSave, before any file access.
					CDtSystemConfigurationException exception = new CDtSystemConfigurationException("Not Save :  061");
					exception.ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.FailedSave;
					throw exception;
				}

				//Openが行われていない場合
				if (m_xmlDocument == null || m_lastWriteTime == null)
				{
					// Both fields are set only by a successful load or Save, so this rejects an
					// instance that was never opened or whose last open failed.
					CDtSystemConfigurationException exception = new CDtSystemConfigurationException("Failed Save :  071");
					exception.ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.FailedSave;
					throw exception;
				}

				// Becomes true only when StopSaveDiff is requested and the user file changed on
				// disk after it was opened or last saved.
				bool s_isThrowNecessary = false;

				// The merge works on a fresh read of the file, not on m_xmlDocument. Changes
				// written by other processes to keys not in the dictionary are kept.
				XmlDocument work_xmlDocument = new XmlDocument();

				//ミューテックス生成＆所有権取得
				mutex = new Mutex(false, SYSTEM_CONFIGURATION_MUTEX);
				// Waits up to 500 ms for the named mutex. The release in finally sits inside its
				// own try because ownership may not have been gained by then. An abandoned mutex
				// surfaces as AbandonedMutexException and is mapped below.
				mutex.WaitOne(500);

				//XMLファイルの存在チェック
				if (File.Exists(XML_DATA_FOLDER_PATH + XML_SYSTEM_CONFIGURATION_FILENAME))
				{
					//XMLファイル読み込み処理
					CIwFile.Load(ref work_xmlDocument, XML_DATA_FOLDER_PATH + XML_SYSTEM_CONFIGURATION_FILENAME);

					//オープン時の時刻を比較
					if (m_lastWriteTime != File.GetLastWriteTime(XML_DATA_FOLDER_PATH + XML_SYSTEM_CONFIGURATION_FILENAME))
					{
						//変更停止STOPだった場合には例外に行く
						if (DtSaveType.StopSaveDiff == i_SaveType)
						{
							// This flag alone does not fail the save. The loop below throws only
							// for a key whose on-disk value differs from the new one.
							s_isThrowNecessary = true;
						}
					}
				}
				else
				{
					//汎用XMLファイル読み込み処理
					//後で比較変数として保持させているのでnullではない値が必要である。
					CIwFile.Load(ref work_xmlDocument, XML_DEFAULT_DATA_FOLDER_PATH + XML_DEFAULT_SYSTEM_CONFIGURATION_FILENAME, false);
					// When no user file exists yet, the default content plus the window colour
					// elements becomes the base, and all of it is written into the new user file.
					// No timestamp comparison is done, so StopSaveDiff cannot trigger.
					appendWindowColor(ref work_xmlDocument);
				}

				//連想配列が存在し，かつＸＭＬがnullでない場合に行う
				if (m_keyDictionary != null && m_keyDictionary.Count != 0)
				{
					//XmlからルートNODE取得
					XmlNode work_ParameterRoot = work_xmlDocument[ELEMENT_DOCUMENT];
					// A base document without the configuration root fails with FileFormatError,
					// and nothing is written.
					if (work_ParameterRoot == null)
					{
						CDtSystemConfigurationException exceptionDocNull = new CDtSystemConfigurationException("XML File Format Error :  081");
						exceptionDocNull.ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.FileFormatError;
						throw exceptionDocNull;
					}

					//キーリストの取得
					IList<String> keyList = CDtKeyDefines.KeyList;

					//すべての連想配列の要素を操作．ただしDictionaryフォーマットでは、iが一意であることを保証している
					foreach (KeyValuePair<string, Object> i in m_keyDictionary)
					{
						//連想配列のキーが存在しているか
						if (!keyList.Contains(i.Key))
						{
							// Every pending key must appear in the defined key list. One unknown
							// key aborts the whole save before anything is written.
							CDtSystemConfigurationException exception = new CDtSystemConfigurationException("Key Not Exist :  091");
							exception.ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.KeyNotFound;
							exception.Key = i.Key;
							throw exception;
						}

						// Looks up the first element with the key's name in the freshly read
						// document.
						XmlNode xmlNode_key = work_ParameterRoot[i.Key];
						string str_value = string.Empty;
						//値の型判定が必要
						if (i.Value.ToString().ToUpper().Equals(bool.TrueString.ToUpper()))
						{
							// Values whose text is "true" in any case are written as lowercase.
							// For example, SetValue("k", true) gives ToString "True", which
							// matches, so "true" is stored. A string "TRUE" is stored the same
							// way.
							str_value = bool.TrueString.ToLower();
						}
						else if (i.Value.ToString().ToUpper().Equals(bool.FalseString.ToUpper()))
						{
							str_value = bool.FalseString.ToLower();
						}
						else
						{
							// Anything else reaching here is a string, because SetValue accepts
							// only bool or string and both bool texts are handled above.
							str_value = (string)i.Value;
						}

						//KEYがあった場合の処理
						if (xmlNode_key != null)
						{
							//属性部分を取得
							XmlNode xmlNode_value = xmlNode_key.Attributes.GetNamedItem(CHILD_ATTRIBUTE_VALUE);

							//バリューがNullの場合((前バージョンと異なる)
							if (xmlNode_value == null)
							{
								//[例外][SCL]
								//バリューパラメータ取得エラー
								CDtSystemConfigurationException exception = new CDtSystemConfigurationException("Value Not Found :  101");
								// An existing element without a value attribute cannot be updated,
								// so the save fails with ValueNotFound.
								exception.ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.ValueNotFound;
								throw exception;
							}

							//書込み直前で最終書込み時刻が異なっていた場合
							if (s_isThrowNecessary && !xmlNode_value.Value.Equals(str_value))
							{
								//[システム制御情報]
								//書込み停止例外(変更差分あり)
								CDtSystemConfigurationException exception = new CDtSystemConfigurationException("Stop Save Difference :  111");
								// A conflict is raised only for keys whose on-disk value now
								// differs. For example, if another process changed the file but
								// the key already reads "true" and true is being saved, the save
								// goes on.
								exception.ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.StopSaveDiff;
								throw exception;
							}
							// Overwrites the attribute in the work document only. The file changes
							// at the Save call below.
							xmlNode_value.Value = str_value;
						}
						else
						{
							//KEYがなかった場合の処理
							XmlElement xmlElement_key = work_xmlDocument.CreateElement(i.Key);
							// A key that is allowed but not yet in the file is added as a new
							// element, with its value attribute, at the end of the root.
							xmlElement_key.SetAttribute(CHILD_ATTRIBUTE_VALUE, str_value);
							work_ParameterRoot.AppendChild(xmlElement_key);
						}
					}
				}

				//XMLファイルを保存
				if (!Directory.Exists(XML_DATA_FOLDER_PATH))
				{
					// Creates the per-user folder on the first save, so the write below does not
					// fail with DirectoryNotFoundException.
					Directory.CreateDirectory(XML_DATA_FOLDER_PATH);
				}

				// Always writes to the per-user path, even when the base came from the default
				// file.
				work_xmlDocument.Save(XML_DATA_FOLDER_PATH + XML_SYSTEM_CONFIGURATION_FILENAME);

				//XmlDocumentの更新
				m_xmlDocument = work_xmlDocument;
				// Adopts the merged document and its new timestamp, so a later StopSaveDiff save
				// compares against this write and not against the original open.
				m_lastWriteTime = File.GetLastWriteTime(XML_DATA_FOLDER_PATH + XML_SYSTEM_CONFIGURATION_FILENAME);

				//OS2起動時の際には，保存だけ行うので格納したデータを解放し，次回の情報取得時には新しい情報が取得できるように
				if (m_keyDictionary != null) m_keyDictionary.Clear();
				// The dictionary was cleared just above, so later reads come from the saved
				// document and not from stale pending values.
				return;
			}
			catch (CDtSystemConfigurationException)
			{
				// Exceptions already typed by this class pass through unchanged, keeping codes
				// such as StopSaveDiff or KeyNotFound.
				throw;
			}
			catch (UnauthorizedAccessException e)
			{
				// Each framework exception type is mapped to its own error code, with the original
				// kept as the inner exception.
				throw new CDtSystemConfigurationException("Access error :  121", e) { ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.UnauthorizedAccessException };
			}
			catch (ArgumentException e)
			{
				throw new CDtSystemConfigurationException("Invalid argument :  131", e) { ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.ArgumentException };
			}
			catch (PathTooLongException e)
			{
				throw new CDtSystemConfigurationException("Longer maximum length :  141", e) { ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.PathTooLongException };
			}
			catch (NotSupportedException e)
			{
				throw new CDtSystemConfigurationException("Not Supported :  151", e) { ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.NotSupportedException };
			}
			catch (XmlException e)
			{
				throw new CDtSystemConfigurationException("Failed Write :  161", e) { ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.XmlWriteFailed };
			}
			catch (DirectoryNotFoundException e)
			{
				// These handlers must stay above the IOException handler because both types derive
				// from it, and the compiler rejects the reverse order.
				throw new CDtSystemConfigurationException("Directory Not Found :  171", e) { ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.FileNotFound };
			}
			catch (FileNotFoundException e)
			{
				throw new CDtSystemConfigurationException("File Not Found :  181", e) { ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.FileNotFound };
			}
			catch (IOException e)
			{
				throw new CDtSystemConfigurationException("IO Exception :  191", e) { ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.IOException };
			}
			catch (System.Security.SecurityException e)
			{
				throw new CDtSystemConfigurationException("Security Exception :  201", e) { ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.SecurityException };
			}
			catch (ObjectDisposedException e)
			{
				throw new CDtSystemConfigurationException("Object Disposed Exception :  211", e) { ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.ObjectDisposedException };
			}
			catch (System.Threading.AbandonedMutexException e)
			{
				throw new CDtSystemConfigurationException("Abandoned Mutex Exception :  221", e) { ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.AbandonedMutexException };
			}
			catch (InvalidOperationException e)
			{
				throw new CDtSystemConfigurationException("Invalid Operation Exception :  231", e) { ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.InvalidOperationException };
			}
			catch (Exception e)
			{
				// Anything not matched above, for example a NullReferenceException, is reported as
				// Unknown.
				throw new CDtSystemConfigurationException("Unknown :  241", e) { ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.Unknown };
			}
			finally
			{
				if (mutex != null)
				{
					try
					{
						//ミューテックスを解放する
						mutex.ReleaseMutex();
					}
					catch (Exception)
					{	}
					// Close runs whether or not ReleaseMutex succeeded, so the handle is always
					// released when the Mutex was created.
					mutex.Close();
				}

				// 関数終了ログ
				s_logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// システム制御情報XMLの保存
		/// </summary>
		/// <param name="i_SaveType">保存タイプ種別</param>
		/// <param name="i_configurationType">プリファレンスの種類</param>
		public void Save(DtSaveType i_SaveType, DtConfigurationType i_configurationType)
		{
			// FAX counterpart of Save. Only the FAX type is handled, and any other type returns
			// without saving.
			if (i_configurationType == DtConfigurationType.FAXConfiguration)
			{
				Mutex mutex = null;
				try
				{
					// 関数開始ログ
					string s_functionName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
					s_logger.LogFunctionStart(s_functionName);

					//保存されていなかった場合には終了
					if (DtSaveType.None == i_SaveType)
					{
						// None is rejected with FailedSave before any FAX file access.
						CDtSystemConfigurationException exception = new CDtSystemConfigurationException("Not Save :  061");
						exception.ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.FailedSave;
						throw exception;
					}

					//Openが行われていない場合
					if (m_xmlDocument_FAX == null || m_lastWriteTime_FAX == null)
					{
						// Requires a successful FAX Open or Refresh beforehand, shown by both FAX
						// cache fields being set.
						CDtSystemConfigurationException exception = new CDtSystemConfigurationException("Failed Save :  071");
						exception.ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.FailedSave;
						throw exception;
					}

					bool s_isThrowNecessary = false;

					XmlDocument work_xmlDocument = new XmlDocument();

					//ミューテックス生成＆所有権取得
					mutex = new Mutex(false, SYSTEM_CONFIGURATION_MUTEX);
					// Uses the same mutex name as the system Save, so system and FAX saves across
					// processes wait on one another.
					mutex.WaitOne(500);

					//XMLファイルの存在チェック
					if (File.Exists(XML_FAX_DATA_FOLDER_PATH + XML_FAX_CONFIGURATION_FILENAME))
					{
						//XMLファイル読み込み処理
						CIwFile.Load(ref work_xmlDocument, XML_FAX_DATA_FOLDER_PATH + XML_FAX_CONFIGURATION_FILENAME);

						//オープン時の時刻を比較
						if (m_lastWriteTime_FAX != File.GetLastWriteTime(XML_FAX_DATA_FOLDER_PATH + XML_FAX_CONFIGURATION_FILENAME))
						{
							//変更停止STOPだった場合には例外に行く
							if (DtSaveType.StopSaveDiff == i_SaveType)
							{
								// The StopSaveDiff check applies only when the user FAX file
								// exists and its timestamp changed since the FAX load or the last
								// FAX save.
								s_isThrowNecessary = true;
							}
						}
					}
					else
					{
						//汎用XMLファイル読み込み処理
						//後で比較変数として保持させているのでnullではない値が必要である。
						CIwFile.Load(ref work_xmlDocument, XML_DEFAULT_FAX_DATA_FOLDER_PATH + XML_DEFAULT_FAX_CONFIGURATION_FILENAME, false);
					}

					//連想配列が存在し，かつＸＭＬがnullでない場合に行う
					if (m_keyDictionary_FAX != null && m_keyDictionary_FAX.Count != 0)
					{
						//XmlからルートNODE取得
						XmlNode work_ParameterRoot = work_xmlDocument[ELEMENT_DOCUMENT_FAX];
						// The base document must have the FAXConfiguration root, or the save fails
						// with FileFormatError.
						if (work_ParameterRoot == null)
						{
							CDtSystemConfigurationException exceptionDocNull = new CDtSystemConfigurationException("XML File Format Error :  081");
							exceptionDocNull.ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.FileFormatError;
							throw exceptionDocNull;
						}

						//キーリストの取得
						IList<String> keyList = CDtKeyDefines.FAXKeyList;

						//すべての連想配列の要素を操作．ただしDictionaryフォーマットでは、iが一意であることを保証している
						foreach (KeyValuePair<string, Object> i in m_keyDictionary_FAX)
						{
							//連想配列のキーが存在しているか
							if (!keyList.Contains(i.Key))
							{
								// FAX keys are checked against the FAX key list. One unknown key
								// stops the save before writing.
								CDtSystemConfigurationException exception = new CDtSystemConfigurationException("Key Not Exist :  091");
								exception.ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.KeyNotFound;
								exception.Key = i.Key;
								throw exception;
							}

							XmlNode xmlNode_key = work_ParameterRoot[i.Key];
							string str_value = string.Empty;
							//値の型判定が必要
							if (i.Value.ToString().ToUpper().Equals(bool.TrueString.ToUpper()))
							{
								// Text equal to "true" in any case is stored as lowercase "true".
								// Other strings are stored as they are.
								str_value = bool.TrueString.ToLower();
							}
							else if (i.Value.ToString().ToUpper().Equals(bool.FalseString.ToUpper()))
							{
								str_value = bool.FalseString.ToLower();
							}
							else
							{
								str_value = (string)i.Value;
							}

							//KEYがあった場合の処理
							if (xmlNode_key != null)
							{
								//属性部分を取得
								XmlNode xmlNode_value = xmlNode_key.Attributes.GetNamedItem(CHILD_ATTRIBUTE_VALUE);

								//バリューがNullの場合((前バージョンと異なる)
								if (xmlNode_value == null)
								{
									//[例外][SCL]
									//バリューパラメータ取得エラー
									CDtSystemConfigurationException exception = new CDtSystemConfigurationException("Value Not Found :  101");
									exception.ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.ValueNotFound;
									throw exception;
								}

								//書込み直前で最終書込み時刻が異なっていた場合
								if (s_isThrowNecessary && !xmlNode_value.Value.Equals(str_value))
								{
									//[システム制御情報]
									//書込み停止例外(変更差分あり)
									CDtSystemConfigurationException exception = new CDtSystemConfigurationException("Stop Save Difference :  111");
									// The conflict is raised only when the file changed and the
									// stored value differs from the pending one.
									exception.ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.StopSaveDiff;
									throw exception;
								}
								xmlNode_value.Value = str_value;
							}
							else
							{
								//KEYがなかった場合の処理
								XmlElement xmlElement_key = work_xmlDocument.CreateElement(i.Key);
								// Missing FAX keys are appended as new elements under the FAX
								// root.
								xmlElement_key.SetAttribute(CHILD_ATTRIBUTE_VALUE, str_value);
								work_ParameterRoot.AppendChild(xmlElement_key);
							}
						}
					}

					//XMLファイルを保存
					if (!Directory.Exists(XML_FAX_DATA_FOLDER_PATH))
					{
						// Creates the per-user FAX folder if needed before writing.
						Directory.CreateDirectory(XML_FAX_DATA_FOLDER_PATH);
					}
					// The FAX result always goes to the per-user FAX path.
					work_xmlDocument.Save(XML_FAX_DATA_FOLDER_PATH + XML_FAX_CONFIGURATION_FILENAME);

					//XmlDocumentの更新
					m_xmlDocument_FAX = work_xmlDocument;
					// The cache now tracks the file just written, and the pending FAX values are
					// cleared below.
					m_lastWriteTime_FAX = File.GetLastWriteTime(XML_FAX_DATA_FOLDER_PATH + XML_FAX_CONFIGURATION_FILENAME);

					//OS2起動時の際には，保存だけ行うので格納したデータを解放し，次回の情報取得時には新しい情報が取得できるように
					if (m_keyDictionary_FAX != null) m_keyDictionary_FAX.Clear();
					return;
				}
				catch (CDtSystemConfigurationException)
				{
					throw;
				}
				catch (UnauthorizedAccessException e)
				{
					throw new CDtSystemConfigurationException("Access error :  121", e) { ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.UnauthorizedAccessException };
				}
				catch (ArgumentException e)
				{
					throw new CDtSystemConfigurationException("Invalid argument :  131", e) { ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.ArgumentException };
				}
				catch (PathTooLongException e)
				{
					throw new CDtSystemConfigurationException("Longer maximum length :  141", e) { ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.PathTooLongException };
				}
				catch (NotSupportedException e)
				{
					throw new CDtSystemConfigurationException("Not Supported :  151", e) { ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.NotSupportedException };
				}
				catch (XmlException e)
				{
					throw new CDtSystemConfigurationException("Failed Write :  161", e) { ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.XmlWriteFailed };
				}
				catch (DirectoryNotFoundException e)
				{
					throw new CDtSystemConfigurationException("Directory Not Found :  171", e) { ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.FileNotFound };
				}
				catch (FileNotFoundException e)
				{
					throw new CDtSystemConfigurationException("File Not Found :  181", e) { ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.FileNotFound };
				}
				catch (IOException e)
				{
					throw new CDtSystemConfigurationException("IO Exception :  191", e) { ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.IOException };
				}
				catch (System.Security.SecurityException e)
				{
					throw new CDtSystemConfigurationException("Security Exception :  201", e) { ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.SecurityException };
				}
				catch (ObjectDisposedException e)
				{
					throw new CDtSystemConfigurationException("Object Disposed Exception :  211", e) { ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.ObjectDisposedException };
				}
				catch (System.Threading.AbandonedMutexException e)
				{
					throw new CDtSystemConfigurationException("Abandoned Mutex Exception :  221", e) { ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.AbandonedMutexException };
				}
				catch (InvalidOperationException e)
				{
					throw new CDtSystemConfigurationException("Invalid Operation Exception :  231", e) { ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.InvalidOperationException };
				}
				catch (Exception e)
				{
					throw new CDtSystemConfigurationException("Unknown :  241", e) { ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.Unknown };
				}
				finally
				{
					if (mutex != null)
					{
						try
						{
							//ミューテックスを解放する
							mutex.ReleaseMutex();
						}
						catch (Exception)
						{ }
						mutex.Close();
					}

					// 関数終了ログ
					s_logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
				}
			}
		}

		#region■private メソッド群

		#region■オブジェクトロード

		/// <summary>
		/// システム制御情報XMLのロード
		/// </summary>
		/// <param name="i_path">ロードするファイルパス</param>
		private void load(string i_path)
		{
			// Reloads only when nothing is cached or the file's last write time differs from the
			// cached one, so repeated Opens of an unchanged file reuse the document. A missing
			// file leaves the try and ends in FileNotFound.
			try
			{
				// When the file does not exist, the method skips past the handlers to the final
				// FileNotFound throw.
				if (File.Exists(i_path))
				{
					//ファイルの最終更新時刻を取得
					DateTime work_lastWriteTime = File.GetLastWriteTime(i_path);

					//あるはずのキャッシュが無かった or 時刻が異なっていたら新規作成
					if (m_xmlDocument == null || m_lastWriteTime != work_lastWriteTime)
					{
						//システム制御情報XMLの要素ドキュメントを作成する
						m_xmlDocument = null;
						// The old document is replaced, not updated, so nodes appended earlier by
						// appendWindowColor do not pile up across reloads.
						m_xmlDocument = new XmlDocument();

						//読み込んだパスによって、
						if (i_path.Equals(XML_DATA_FOLDER_PATH + XML_SYSTEM_CONFIGURATION_FILENAME,StringComparison.OrdinalIgnoreCase))
						{
							//ユーザ反映領域のXMLファイル読み込み。
							CIwFile.Load(ref m_xmlDocument, i_path);
						}
						else
						{
							//汎用設定領域のXMLファイル読み込み。汎用領域処理処理
							CIwFile.Load(ref m_xmlDocument, i_path, false);
							// Only documents loaded from a path other than the user file get the
							// two window colour elements from the area function list.
							appendWindowColor(ref m_xmlDocument);
						}
						//フィールドに情報格納
						m_lastWriteTime = work_lastWriteTime;
					}

					// Returns both after a fresh read and when the cached document is still
					// current. m_lastWriteTime is updated only after a successful read.
					return;
				}
			}
			catch (UnauthorizedAccessException e)
			{
				throw new CDtSystemConfigurationException("Access error :  251", e) { ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.UnauthorizedAccessException };
			}
			catch (ArgumentException e)
			{
				throw new CDtSystemConfigurationException("Invalid argument :  261", e) { ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.ArgumentException };
			}
			catch (PathTooLongException e)
			{
				throw new CDtSystemConfigurationException("Longer maximum length :  271", e) { ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.PathTooLongException };
			}
			catch (NotSupportedException e)
			{
				throw new CDtSystemConfigurationException("Not Supported :  281", e) { ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.NotSupportedException };
			}
			catch (XmlException e)
			{
				// XML parse errors during loading are reported as XmlReadFailed, unlike Save,
				// which reports them as XmlWriteFailed.
				throw new CDtSystemConfigurationException("Failed load :  291", e) { ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.XmlReadFailed };
			}
			catch (DirectoryNotFoundException e)
			{
				throw new CDtSystemConfigurationException("Directory Not Found :  301", e) { ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.FileNotFound };
			}
			catch (FileNotFoundException e)
			{
				throw new CDtSystemConfigurationException("File Not Found :  311", e) { ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.FileNotFound };
			}
			catch (IOException e)
			{
				throw new CDtSystemConfigurationException("IO Exception :  321", e) { ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.IOException };
			}
			catch (System.Security.SecurityException e)
			{
				throw new CDtSystemConfigurationException("Security Exception :  331", e) { ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.SecurityException };
			}
			catch (InvalidOperationException e)
			{
				throw new CDtSystemConfigurationException("Invalid Operation Exception :  351", e) { ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.InvalidOperationException };
			}
			// Reached only when the file does not exist. Callers such as Open treat this code as
			// the signal to try the default file.
			throw new CDtSystemConfigurationException("File Not Found :  341") { ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.FileNotFound };
		}

		/// <summary>
		/// システム制御情報XMLのロード
		/// </summary>
		/// <param name="i_configurationType">プリファレンスの種類</param>
		/// <param name="i_path">ロードするファイルパス</param>
		private void load(string i_path, DtConfigurationType i_configurationType)
		{
			// Only the FAX type loads anything. Other types return silently, leaving the FAX
			// fields as they were.
			if (i_configurationType == DtConfigurationType.FAXConfiguration)
			{
				try
				{
					// Same cache rule as the system load: reread when nothing is cached or the
					// timestamp changed.
					if (File.Exists(i_path))
					{
						//ファイルの最終更新時刻を取得
						DateTime work_lastWriteTime = File.GetLastWriteTime(i_path);

						//あるはずのキャッシュが無かった or 時刻が異なっていたら新規作成
						if (m_xmlDocument_FAX == null || m_lastWriteTime_FAX != work_lastWriteTime)
						{
							//システム制御情報XMLの要素ドキュメントを作成する
							m_xmlDocument_FAX = null;
							// FAX documents never get window colour elements, whichever path they
							// come from.
							m_xmlDocument_FAX = new XmlDocument();

							//読み込んだパスによって、
							if (i_path.Equals(XML_FAX_DATA_FOLDER_PATH + XML_FAX_CONFIGURATION_FILENAME, StringComparison.OrdinalIgnoreCase))
							{
								//ユーザ反映領域のXMLファイル読み込み。
								CIwFile.Load(ref m_xmlDocument_FAX, i_path);
							}
							else
							{
								//汎用設定領域のXMLファイル読み込み。汎用領域処理処理
								CIwFile.Load(ref m_xmlDocument_FAX, i_path, false);
							}
							//フィールドに情報格納
							m_lastWriteTime_FAX = work_lastWriteTime;
						}

						// Reached both after a reload and when the cached FAX document is still
						// current.
						return;
					}
				}
				catch (UnauthorizedAccessException e)
				{
					throw new CDtSystemConfigurationException("Access error :  251", e) { ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.UnauthorizedAccessException };
				}
				catch (ArgumentException e)
				{
					throw new CDtSystemConfigurationException("Invalid argument :  261", e) { ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.ArgumentException };
				}
				catch (PathTooLongException e)
				{
					throw new CDtSystemConfigurationException("Longer maximum length :  271", e) { ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.PathTooLongException };
				}
				catch (NotSupportedException e)
				{
					throw new CDtSystemConfigurationException("Not Supported :  281", e) { ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.NotSupportedException };
				}
				catch (XmlException e)
				{
					throw new CDtSystemConfigurationException("Failed load :  291", e) { ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.XmlReadFailed };
				}
				catch (DirectoryNotFoundException e)
				{
					throw new CDtSystemConfigurationException("Directory Not Found :  301", e) { ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.FileNotFound };
				}
				catch (FileNotFoundException e)
				{
					throw new CDtSystemConfigurationException("File Not Found :  311", e) { ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.FileNotFound };
				}
				catch (IOException e)
				{
					throw new CDtSystemConfigurationException("IO Exception :  321", e) { ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.IOException };
				}
				catch (System.Security.SecurityException e)
				{
					throw new CDtSystemConfigurationException("Security Exception :  331", e) { ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.SecurityException };
				}
				// Reached when the FAX file does not exist, which makes the FAX Open move on to
				// the default FAX file.
				throw new CDtSystemConfigurationException("File Not Found :  341") { ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.FileNotFound };
			}
		}
		#endregion

		#region■サポートしているKey32、Value32の型チェック

		/// <summary>
		/// i_keyのサポートチェック
		/// </summary>
		/// <param name="i_key">チェック対象の制御情報キー</param>
		/// <returns>Keyのタイプ</returns>
		private static Type checkSupportKey<TKey>(TKey i_key)
		{
			// A null reference key fails with KeyEmpty. A value-type key is never null and goes on
			// to the type check.
			if (i_key == null)
			{
				throw new CDtSystemConfigurationException("Key None :  351") { ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.KeyEmpty };
			}

			// The runtime type is checked, so a string passed as an object key is still accepted.
			Type keyType = i_key.GetType();
			if (typeof(string).Equals(keyType))
            { return keyType; }

			// Any key that is not a string is rejected with OutOfRangeKey.
			throw new CDtSystemConfigurationException("Out Of Range Key :  361") { ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.OutOfRangeKey };
		}

		/// <summary>
		/// i_valueのサポートチェック
		/// </summary>
		/// <param name="i_value">チェック対象の値</param>
		/// <returns>Valueのタイプ(SIL7)</returns>
		private static Type checkSupportValue<TValue>(TValue i_value)
		{
			// A null value fails with ValueEmpty. This is why GetValue callers must pass an
			// initialised string, such as an empty one, rather than null.
			if (i_value == null)
			{
				throw new CDtSystemConfigurationException("Value None :  371") { ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.ValueEmpty };
			}

			Type valueType = i_value.GetType();
			// Only the exact types bool and string are accepted.
			if (typeof(bool).Equals(valueType) || typeof(string).Equals(valueType))
			{ return valueType; }

			throw new CDtSystemConfigurationException("Out Of Range Value :  381") { ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.OutOfRangeValue };
		}


		#region checkSupportValueFAX(FAX用メソッド)
		/// <summary>
		/// i_valueのサポートチェック
		/// </summary>
		/// <param name="i_value">チェック対象の値</param>
		/// <returns>Valueのタイプ</returns>
		private static Type checkSupportValueFAX<TValue>(TValue i_value)
		{
			if (i_value == null)
			{
				throw new CDtSystemConfigurationException("Value None :  371") { ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.ValueEmpty };
			}

			Type valueType = i_value.GetType();
			// A list is accepted only as exactly List<string>. Other IList<string> implementations
			// are rejected with OutOfRangeValue.
			if (typeof(bool).Equals(valueType) || typeof(string).Equals(valueType) || typeof(System.Collections.Generic.List<string>).Equals(valueType))
			{ return valueType; }

			throw new CDtSystemConfigurationException("Out Of Range Value :  381") { ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.OutOfRangeValue };
		}
		#endregion
		#endregion

		#region■変換

		/// <summary>
		/// 変数を型から型に変換する
		/// </summary>
		/// <typeparam name="TBeforeParm">型変換前の引数</typeparam>
		/// <typeparam name="TAfterParm">型変換後の引数</typeparam>
		private static void changeParameterType<TBeforeParm, TAfterParm>(TBeforeParm i_beforeParm, ref TAfterParm o_afterParm)
		{
			//引数タイプ確認
			Type beforeParmType = i_beforeParm.GetType();
			// The target type is taken from the current value of o_afterParm, which the support
			// checks have already ensured is not null.
			Type afterParmType = o_afterParm.GetType();

			//同じ引数タイプの場合には変えて終了する
			if (beforeParmType.Equals(afterParmType))
			{
				// Matching types are copied as they are, so reading into a string returns the
				// attribute text unchanged.
				o_afterParm = (TAfterParm)(Object)i_beforeParm;
				return;
			}
			//文字列から型に変換できる変換用コード
			else if (typeof(bool).Equals(beforeParmType))
			{
				if (typeof(string).Equals(afterParmType))
				{
					// Convert.ToString of a bool gives "True" or "False".
					string afterParm =Convert.ToString((bool)(Object)i_beforeParm, CultureInfo.CurrentCulture);
					o_afterParm = (TAfterParm)(Object)afterParm;
					return;
				}
			}
			else if (typeof(string).Equals(beforeParmType))
			{
				if (typeof(bool).Equals(afterParmType))
				{
					bool afterParm = false;
					try
					{
						// Convert.ToBoolean accepts "true" or "false" in any case, with
						// surrounding white space allowed. Text such as "1" or "yes" throws
						// FormatException, which becomes NotConvert.
						afterParm = Convert.ToBoolean((string)(Object)i_beforeParm, CultureInfo.CurrentCulture);
					}
					catch (FormatException e)
					{
						o_afterParm = default(TAfterParm);
						throw new CDtSystemConfigurationException("Not convert argument parameter :  391", e) { ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.NotConvert };
					}

					o_afterParm = (TAfterParm)(Object)afterParm;
					return;
				}
			}
			// Any other pairing, such as attribute text into a List<string>, resets the target and
			// throws NotConvert.
			o_afterParm = default(TAfterParm);
			throw new CDtSystemConfigurationException("Out Of Range argument parameter :  401") { ErrorCode = CDtSystemConfigurationException.DtKeyErrorCode.NotConvert };
		}
		#endregion

		#region■ウィンドウカラーを汎用設定XMLから適用させる
		/// <summary>
		/// 利用者情報XMLにウィンドウカラー情報の親を付ける
		/// </summary>
		/// <param name="o_xmlDocument">パラメータ情報XMLドキュメント</param>
		private static void appendWindowColor(ref XmlDocument o_xmlDocument)
		{
			// Reads the area function list from the default folder. A failure there propagates to
			// the caller, which is load or Save.
			XmlDocument works_xmlDocument = new XmlDocument();
			CIwFile.Load(ref works_xmlDocument, XML_DEFAULT_DATA_FOLDER_PATH + XML_AREA_FUNCTION_LIST_FILENAME, false);

			// Expects an Area root holding WindowColor, which holds BrowserWindowColor and
			// EditorWindowColor. If any of them is missing, the code below throws
			// NullReferenceException.
			XmlElement works_element = works_xmlDocument[AREA_ELEMENT_DOCUMENT][CHILD_ATTRIBUTE_WINDOW_COLOR];
			XmlElement works_BrowserElement = works_element["BrowserWindowColor"];
			XmlElement works_EditorElement = works_element["EditorWindowColor"];

			// New nodes are created by the target document because nodes owned by the area list
			// document cannot be appended to it directly.
			XmlNode works_Node = o_xmlDocument.CreateNode(XmlNodeType.Element, works_BrowserElement.Name, null);
			XmlAttribute works_ValueAtt = o_xmlDocument.CreateAttribute(works_BrowserElement.Attributes[CHILD_ATTRIBUTE_VALUE].Name);
			// Only the value attribute is copied. Other attributes and child content of the source
			// elements are left out.
			works_ValueAtt.Value = works_BrowserElement.GetAttribute(works_BrowserElement.Attributes[CHILD_ATTRIBUTE_VALUE].Name);
			works_Node.Attributes.Append(works_ValueAtt);

			XmlNode works_EditorNode = o_xmlDocument.CreateNode(XmlNodeType.Element, works_EditorElement.Name, null);
			XmlAttribute works_EditorValueAtt = o_xmlDocument.CreateAttribute(works_EditorElement.Attributes[CHILD_ATTRIBUTE_VALUE].Name);
			works_EditorValueAtt.Value = works_EditorElement.GetAttribute(works_EditorElement.Attributes[CHILD_ATTRIBUTE_VALUE].Name);
			works_EditorNode.Attributes.Append(works_EditorValueAtt);

			// The elements are added at the end of the configuration root. If the file already has
			// elements with these names, GetValue's indexer still finds the earlier ones first.
			o_xmlDocument[ELEMENT_DOCUMENT].AppendChild(works_Node);
			o_xmlDocument[ELEMENT_DOCUMENT].AppendChild(works_EditorNode);
		}
		#endregion

		#endregion

		#region■プロパティ群
		/// <summary>
		/// 定数値の解放タイプ
		/// </summary>
		public enum DtSaveType
		{
			/// <summary>
			/// 保存なし
			/// </summary>
			None,
			/// <summary>
			/// 変更停止STOP
			/// </summary>
			StopSaveDiff,
			/// <summary>
			/// 上書きFORCE
			/// </summary>
			ForceSave
		};

		/// <summary>
		/// 設定ファイルの閲覧種類
		/// </summary>
		public enum DtConfigurationType
		{
			/// <summary>
			/// なし
			/// </summary>
			None,
			/// <summary>
			/// FAX制御情報
			/// </summary>
			FAXConfiguration,
		};
		#endregion
	}
}
