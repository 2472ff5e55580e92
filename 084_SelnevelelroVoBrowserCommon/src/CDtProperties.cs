/*
 * Loads key/value strings from an XML file, read through CDtXmlFileAccess, into a dictionary in
 * one of two ways. Lookups return null or a caller default when a key is absent. The one-argument
 * load takes the first attribute of each child's last child node as a key and looks up its text in
 * the WPF application resources. The three-argument load reads the key and the value from two
 * attributes whose names the caller passes. Both loads keep the first value for a repeated key,
 * and both log any failure and rethrow it as CDtBrowserXmlLoadException.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.Common
{
	/// <summary>
	/// プロパティファイルの読込を行うクラスです。
	/// </summary>
	public class CDtProperties
	{
		/// <summary>
		/// プロパティファイルの内容を保持します。
		/// </summary>
		private Dictionary<string, string>  m_properties;

		/// <summary>
		/// Browserメッセージプロパティファイルの内容を保持します。
		/// </summary>
		private Dictionary<string, CDtMessageData> m_browserMessageProperties;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CDtProperties()
		{
			this.m_properties = new Dictionary<string, string>();
			this.m_browserMessageProperties = new Dictionary<string, CDtMessageData>();
		}

		/// <summary>
		/// ファイルからプロパティコレクションへ設定をロードします
		/// </summary>
		public void load(string i_propertyFilePath)
		{
			try
			{
				XmlNode rootNode = CDtXmlFileAccess.GetProgramData(i_propertyFilePath) as XmlNode;
				if (rootNode != null)
				{
					for (int i = 0; i < rootNode.ChildNodes.Count; i++)
					{
						// The key is trimmed before use, so surrounding whitespace in the
						// attribute does not change the resource name.
						string key = rootNode.ChildNodes[i].LastChild.Attributes[0].Value.Trim();
						// Keys whose resource is missing or is not a string produce null here and
						// are skipped. Without a running WPF application, Application.Current is
						// null, and the resulting exception is wrapped like any other.
						string value = Application.Current.Resources[key] as string;
						if (key != null && value != null && !this.m_properties.ContainsKey(key))
						{
							this.m_properties.Add(key, value);
						}
					}
				}
			}
			catch (Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);

				// Wrapping the exception lets callers such as CDtBrowserLocalizeData catch one
				// exception type for every load failure.
				throw new CDtBrowserXmlLoadException("XML設定ファイルの読込み時にエラーが発生しました。", ex);
			}
		}

		/// <summary>
		/// プロパティファイルからプロパティコレクションへ設定をロードします
		/// </summary>
		public void load(string i_propertyFilePath, string i_propertyName, string i_value)
		{
			try
			{
				XmlNode rootNode = CDtXmlFileAccess.GetProgramData(i_propertyFilePath) as XmlNode;
				if (rootNode != null)
				{
					foreach (XmlNode node in rootNode.ChildNodes)
					{
						XmlAttributeCollection attrs = node.Attributes;
						// The caller names the attributes; for example, load(path, "propertyName",
						// "value") reads the same node shape that CDtMetaDataProperties reads.
						XmlNode propertyNameAttr = attrs.GetNamedItem(i_propertyName);
						XmlNode valueAttr = attrs.GetNamedItem(i_value);
						if (propertyNameAttr != null && valueAttr != null && !this.m_properties.ContainsKey(propertyNameAttr.Value))
						{
							m_properties.Add(propertyNameAttr.Value, valueAttr.Value);
						}
					}
				}
			}
			catch (Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);

				throw new CDtBrowserXmlLoadException("XML設定ファイルの読込み時にエラーが発生しました。", ex);
			}
		}

		/// <summary>
		/// プロパティファイルから指定されたプロパティを取得します。
		/// </summary>
		/// <param name="i_key">キー文字列</param>
		/// <returns>値文字列(取得できない場合は、null)</returns>
		public string GetProperty(string i_key)
		{
			if(this.m_properties.ContainsKey(i_key))
			{
				return this.m_properties[i_key];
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
			if(this.m_properties.ContainsKey(i_key))
			{
				return this.m_properties[i_key];
			}
			return i_defaultValue;
		}

		/// <summary>
		/// Browser独自のメッセージプロパティファイルから指定されたプロパティを取得します。
		/// </summary>
		/// <param name="i_key">キー文字列</param>
		/// <returns>値構造体オブジェクト(取得できない場合は、null)</returns>
		public CDtMessageData GetBrowserMessageProperty(string i_key)
		{
			if(this.m_browserMessageProperties.ContainsKey(i_key))
			{
				// The stored entry is passed to a new CDtMessageData, so the caller gets a
				// separate object rather than the stored one.
				return new CDtMessageData(this.m_browserMessageProperties[i_key]);
			}
			return null;
		}
	}
}
