/*
 * Loads localized strings once into a lazily created shared instance and formats them with the
 * current thread culture. The constructor fills a CDtProperties lookup from a fixed XML file name
 * appended to a data folder path. A load failure is logged and leaves only the entries read so
 * far, so later lookups log "not found" and return an empty string. GetProperty reads from that
 * lookup, while the static GetPropertyFromResourceDictionary reads WPF resources reachable from a
 * given element. Both return "" instead of throwing when a key is missing or formatting fails.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Windows;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;
using System.Diagnostics.CodeAnalysis;
using System.Security;

namespace Selnevel.elroVo.Browser.Common
{
	/// <summary>
	/// Browserの外部定義 ファイルを保持するクラス
	/// </summary>
	public sealed class CDtBrowserLocalizeData
	{
		/// <summary>
		/// ローカライズ用データ格納XMLのファイル名
		/// </summary>
		public const string LOCALIZE_DATA_XML_FILE_NAME = @"BrowserLocalizeData.xml";

		/// <summary>
		/// インスタンスを保持します。
		/// </summary>
		private static CDtBrowserLocalizeData s_instance;

		/// <summary>
		/// Browser内で使用するプロパティファイルの内容を保持します。
		/// </summary>
		private CDtProperties m_browserLocalizeData;

		/// <summary>
		/// ローカライズ管理クラスのインスタンスを取得します。
		/// </summary>
		public static CDtBrowserLocalizeData Instance
		{
			get
			{
				// The instance is created on first access and reused after that; the constructor
				// stays public, so separate instances can also be built.
				if (s_instance == null)
				{
					s_instance = new CDtBrowserLocalizeData();
				}
				return s_instance;
			}
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CDtBrowserLocalizeData()
		{
			try
			{
				// The lookup is created before the load, so GetProperty can still run against it
				// if loading throws.
				m_browserLocalizeData = new CDtProperties();
				string xmlFilePath = CDtBrowserDataFileConstants.LOCALIZE_XML_DATA_FOLDER_PATH + LOCALIZE_DATA_XML_FILE_NAME;
				// CDtProperties.load takes key names from the XML and their text from the
				// application's resources, and wraps any failure in CDtBrowserXmlLoadException,
				// which is the only type caught here.
				m_browserLocalizeData.load(xmlFilePath);
			}
			catch(CDtBrowserXmlLoadException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
			}
		}
		
		/// <summary>
		/// ローカライズ用プロパティファイルから指定されたプロパティを取得します。
		/// </summary>
		/// <param name="i_key">ローカライズ用プロパティファイルのキー文字列</param>
		/// <param name="args">引数</param>
		/// <returns>ローカライズ用プロパティファイルの値文字列</returns>
		public string GetProperty(string i_key, params object[] args)
		{
			string localizeData = m_browserLocalizeData.GetProperty(i_key);
			// A missing key is logged with the key and the method name and yields "" without any
			// formatting.
			if (localizeData == null)
			{
				CDtDefines.Logger.LogError("Localize Data(Key={0}) not found at {1}.", i_key, this.GetType().Name + "." + CIwLogger.GetMethodName("GetProperty"));
				return "";
			}

			String retString = "";
			try
			{
				// The stored text is a composite format string; for example, "{0} of {1}" with
				// args 2 and 5 gives "2 of 5". A placeholder index beyond the supplied args throws
				// FormatException, which makes the result "".
				retString = String.Format(System.Threading.Thread.CurrentThread.CurrentCulture, localizeData, args);
			}
			catch (ArgumentNullException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				CDtDefines.Logger.LogError("Argument(Key={0}) is null at {1}.", i_key, this.GetType().Name + "." + CIwLogger.GetMethodName("GetProperty"));
			}
			catch (FormatException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				CDtDefines.Logger.LogError("Format Error(Key={0}) at {1}.", i_key, this.GetType().Name + "." + CIwLogger.GetMethodName("GetProperty"));
			}
			return retString;
		}

		/// <summary>
		/// 外部定義 ファイルから指定されたプロパティを取得します。
		/// </summary>
		/// <param name="i_element">リソース定義を持つFrameworkElement</param>
		/// <param name="i_key">リソース文字列ID</param>
		/// <param name="args">引数</param>
		/// <returns>取得した文字列</returns>
		public static string GetPropertyFromResourceDictionary(FrameworkElement i_element, string i_key, params object[] args)
		{
			string localizeData = "";

			try
			{
				// A null element is logged and yields "" before any resource lookup.
				if(i_element == null)
				{
					CDtDefines.Logger.LogError("FrameworkElement is null at {0}.", "CDtBrowserLocalizeData." + CIwLogger.GetMethodName("GetPropertyFromResourceDictionary"));
					return "";
				}

				// FindResource searches the element's resource tree up to the application
				// resources and throws ResourceReferenceKeyNotFoundException when the key is
				// absent; that exception is caught below.
				localizeData = (string)i_element.FindResource(i_key);
				if (localizeData == null)
				{
					CDtDefines.Logger.LogError("Resource(Key={0}) not found at {1}.", i_key, "CDtBrowserLocalizeData." + CIwLogger.GetMethodName("GetPropertyFromResourceDictionary"));
					return "";
				}
			}
			catch (ResourceReferenceKeyNotFoundException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				CDtDefines.Logger.LogError("ResourceKey(Key={0}) not found at {1}.", i_key, "CDtBrowserLocalizeData." + CIwLogger.GetMethodName("GetPropertyFromResourceDictionary"));
				return "";
			}
			catch (ArgumentNullException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				CDtDefines.Logger.LogError("Argument(Key={0}) is null at {1}.", i_key, "CDtBrowserLocalizeData." + CIwLogger.GetMethodName("GetPropertyFromResourceDictionary"));
				return "";
			}
			String retString = "";
			try
			{
				// Formatting follows the same rules as GetProperty: a bad format or a null
				// argument array is logged and leaves the result as "".
				retString = String.Format(System.Threading.Thread.CurrentThread.CurrentCulture, localizeData, args);
			}
			catch (ArgumentNullException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				CDtDefines.Logger.LogError("Argument(Key={0}) is null at {1}.", i_key, "CDtBrowserLocalizeData." + CIwLogger.GetMethodName("GetPropertyFromResourceDictionary"));
			}
			catch (FormatException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				CDtDefines.Logger.LogError("Format Error(Key={0}) at {1}.", i_key, "CDtBrowserLocalizeData." + CIwLogger.GetMethodName("GetPropertyFromResourceDictionary"));
			}
			return retString;
		}
	}
}
