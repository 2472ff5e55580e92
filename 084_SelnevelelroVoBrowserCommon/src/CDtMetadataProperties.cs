/*
 * Loads name/value pairs from a metadata properties XML file in the common application data folder
 * into a dictionary, once, through a lazily created instance with a private constructor. Each
 * child of the root element contributes its propertyName and value attributes, and the first
 * occurrence of a name wins. Argument, I/O, security, access and XML errors during the load are
 * logged and keep whatever was read so far. Lookups then return null or the caller's default.
 * Public constants supply keys and fallback numbers for callers to use when a property is absent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security;
using System.Xml;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.Common
{
	/// <summary>
	/// Metadata拡張データ項目定義ファイルを保持するクラス
	/// </summary>
	public sealed class CDtMetaDataProperties
	{
		/// <summary>
		/// XML設定ファイルパス
		/// </summary>
		public static readonly string XML_FILE_FOLDER_PATH = CIwAppEnvironment.GetCommonAppDataPath("Common", LocaleType.Current) + Path.DirectorySeparatorChar;

		/// <summary>
		/// ファイル名。
		/// </summary>
		public const string XML_FILE_NAME = "MetaDataProperties.xml";

		/// <summary>
		/// "UniFlow.TimeOut.Days"
		/// </summary>
		public const string UNIFLOW_TIME_OUT_DAYS = "UniFlow.TimeOut.Days";

		/// <summary>
		/// "UniFlow.TimeOut.Days"の初期値
		/// </summary>
		public const int UNIFLOW_TIME_OUT_DAYS_DEFAULT_VALUE = 10;

		/// <summary>
		/// メタデータ読み込み失敗時のリトライ間隔
		/// </summary>
		public const int METADATA_LOAD_RETRY_INTERVAL_DEFAULT_VALUE = 500;

		/// <summary>
		/// メタデータ読み込み失敗時のリトライ回数
		/// </summary>
		public const int METADATA_LOAD_RETRY_COUNT_DEFAULT_VALUE = 10;

		/// <summary>
		/// インスタンスを保持します
		/// </summary>
		private static CDtMetaDataProperties s_instance;

		/// <summary>
		/// Common.Dataで使用するプロパティファイルの内容を保持します。
		/// </summary>
		private Dictionary<string, string>  m_properties;

		/// <summary>
		/// ローカライズ管理クラスのインスタンスを取得します。
		/// </summary>
		public static CDtMetaDataProperties Instance
		{
			get
			{
				// The instance is created on the first access, which is also when the file is
				// read; later accesses reuse it without reading the file again.
				if (s_instance == null)
				{
					s_instance = new CDtMetaDataProperties();
				}
				return s_instance;
			}
		}

		/// <summary>
		/// プライベートコンストラクタ
		/// </summary>
		private CDtMetaDataProperties()
		{
			try
			{
				// Start and end are logged around the load, and the finally block writes the end
				// entry even when an exception is caught.
				CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);

				// The dictionary exists before the load, so GetProperty works even if loading
				// fails. Exception types not listed below leave the constructor and the Instance
				// getter.
				m_properties = new Dictionary<string, string>();
				string filePath = XML_FILE_FOLDER_PATH + XML_FILE_NAME;

				loadXml(filePath);
			}
			catch (ArgumentException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
			}
			catch (IOException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
			}
			catch (NotSupportedException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
			}
			catch (SecurityException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
			}
			catch (UnauthorizedAccessException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
			}
			catch (XmlException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
			}
		}

		/// <summary>
		/// プロパティファイルからプロパティコレクションへ設定をロードします
		/// </summary>
		private void loadXml(string i_propertyFilePath)
		{
			XmlDocument metadataPropertiesDoc = new XmlDocument();
			// CDtXmlFileAccess.Load fills the document from the file path, with the flag passed as
			// false.
			CDtXmlFileAccess.Load(ref metadataPropertiesDoc, i_propertyFilePath, false);

			XmlNode rootNode = metadataPropertiesDoc.DocumentElement;
			if (rootNode != null)
			{
				foreach (XmlNode node in rootNode.ChildNodes)
				{
					XmlAttributeCollection attrs = node.Attributes;
					XmlNode propertyNameAttr = attrs.GetNamedItem("propertyName");
					XmlNode valueAttr = attrs.GetNamedItem("value");
					// Nodes lacking either attribute are skipped, and repeated names keep their
					// first value; for example, two nodes with name A and values "1" and "2" give
					// A = "1".
					if (propertyNameAttr != null && valueAttr != null && !m_properties.ContainsKey(propertyNameAttr.Value))
					{
						m_properties.Add(propertyNameAttr.Value, valueAttr.Value);
					}
				}
			}
		}

		/// <summary>
		/// プロパティファイルから指定されたプロパティを取得します。
		/// </summary>
		/// <param name="i_key">キー文字列</param>
		/// <returns>値文字列(取得できない場合は、null)</returns>
		public string GetProperty(string i_key)
		{
			// Dictionary.ContainsKey throws ArgumentNullException for a null key, so callers must
			// pass a non-null key.
			if (m_properties.ContainsKey(i_key))
			{
				return m_properties[i_key];
			}
			return null;
		}

		/// <summary>
		/// プロパティファイルから指定されたプロパティを取得します。
		/// </summary>
		/// <param name="i_key">キー文字列</param>
		/// <param name="i_defaultValue">デフォルトの値</param>
		/// <returns>値文字列(取得できない場合は、指定されたデフォルト値)</returns>
		public string GetProperty(string i_key, string i_defaultValue)
		{
			// For example, GetProperty(UNIFLOW_TIME_OUT_DAYS, "10") returns "10" when the file did
			// not define that name.
			if (m_properties.ContainsKey(i_key))
			{
				return m_properties[i_key];
			}
			return i_defaultValue;
		}
	}
}
