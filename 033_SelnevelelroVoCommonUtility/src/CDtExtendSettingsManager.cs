using System.IO;
using System.Xml;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;

namespace Selnevel.elroVo.Common.Utility
{
	/// <summary>
	/// 拡張設定（ユーザ共通設定フォルダのExtendSettings.xml）を参照します。
	/// 設定項目は &lt;Item property="キー" value="値" /&gt; の形式です。
	/// </summary>
	public static class CDtExtendSettingsManager
	{
		/// <summary>
		/// 拡張設定ファイル名
		/// </summary>
		private const string EXTEND_SETTINGS_FILE_NAME = "ExtendSettings.xml";

		/// <summary>
		/// 設定項目ノード名
		/// </summary>
		private const string XMLNODE_ITEM = "Item";

		/// <summary>
		/// キー属性名
		/// </summary>
		private const string XMLATTRIBUTE_PROPERTY = "property";

		/// <summary>
		/// 値属性名
		/// </summary>
		private const string XMLATTRIBUTE_VALUE = "value";

		/// <summary>
		/// 指定キーの拡張設定が存在するかどうかを返します。
		/// </summary>
		/// <param name="i_key">キー</param>
		/// <returns>存在する場合はtrue</returns>
		public static bool ContainsKey(string i_key)
		{
			return findItem(i_key) != null;
		}

		/// <summary>
		/// 指定キーの拡張設定値を返します。
		/// </summary>
		/// <param name="i_key">キー</param>
		/// <returns>設定値。キーが存在しない場合はnull</returns>
		public static string GetValue(string i_key)
		{
			XmlElement item = findItem(i_key);
			return (item != null) ? item.GetAttribute(XMLATTRIBUTE_VALUE) : null;
		}

		/// <summary>
		/// 指定キーの設定項目を検索します。
		/// </summary>
		/// <param name="i_key">キー</param>
		/// <returns>設定項目。ファイルまたはキーが存在しない場合はnull</returns>
		private static XmlElement findItem(string i_key)
		{
			string filePath = Path.Combine(CIwAppEnvironment.GetLocalAppDataPath("Common", LocaleType.Neutral), EXTEND_SETTINGS_FILE_NAME);
			if (string.IsNullOrEmpty(i_key) || !File.Exists(filePath))
			{
				return null;
			}

			XmlDocument document = new XmlDocument();
			CIwFile.Load(ref document, filePath);
			foreach (XmlElement item in document.GetElementsByTagName(XMLNODE_ITEM))
			{
				if (item.GetAttribute(XMLATTRIBUTE_PROPERTY) == i_key)
				{
					return item;
				}
			}

			return null;
		}
	}
}
