/*
 * Reads the name-restriction XML embedded in the assembly, caches it as text with its XML
 * declaration, and derives the maximum location length from it. GetRestrictsString loads the
 * resource on first use. LocationMaxLength parses that text once and falls back to 255 when the
 * expected element is not found.
 */
using System;
using System.IO;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;

namespace Selnevel.elroVo.DMS.Fax
{
	/// <summary>
	/// 禁止名称情報を取得するクラス
	/// </summary>
	internal static class CDtNameRestricts
	{
		/// <summary>禁止名称取得のXML</summary>
		private static string s_restricts;

		/// <summary>ロケーションの最大長</summary>
		private static int s_locationMaxLength;

		/// <summary>
		/// ロケーションの最大長を返す
		/// </summary>
		public static int LocationMaxLength
		{
			get
			{
				// A value of zero or less means the length has not been computed yet, so a
				// length.max of 0 in the XML would be parsed again on every read.
				if (s_locationMaxLength <= 0)
				{
					bool isNullLocationMaxLength = false;
					string restricts = GetRestrictsString();
					XmlDocument doc = new XmlDocument();

					doc.LoadXml(restricts);
					XmlElement root = doc.DocumentElement;
					// The expected shape is a root with exactly one child, which holds a 'url'
					// element whose only child is 'length.max' with a single text node. For
					// example, the text '300' yields 300.
					if (root.HasChildNodes && root.ChildNodes.Count == 1)
					{
						XmlNode nameRestricts = root.ChildNodes[0];
						if (nameRestricts.HasChildNodes)
						{
							foreach (XmlNode noteNode in nameRestricts.ChildNodes)
							{
								if ("url".Equals(noteNode.Name) && noteNode.HasChildNodes
									&& noteNode.ChildNodes.Count == 1)
								{
									XmlNode urlElem = noteNode.FirstChild;
									if ("length.max".Equals(urlElem.Name) && urlElem.HasChildNodes
										&& urlElem.ChildNodes.Count == 1)
									{
										// The text is parsed with the current thread's culture,
										// and non-numeric text throws FormatException to the
										// caller. A later matching 'url' element overwrites an
										// earlier one.
										s_locationMaxLength = Convert.ToInt32(urlElem.FirstChild.Value, Thread.CurrentThread.CurrentCulture);
										isNullLocationMaxLength = true;
									}
								}
							}
						}
					}

					if (!isNullLocationMaxLength)
					{
						// 255 is the default when no usable length.max was found.
						s_locationMaxLength = 255;
					}
				}

				return s_locationMaxLength;
			}
		}

		/// <summary>
		/// 禁止名称取得のXMLを返す
		/// </summary>
		/// <returns>禁止名称取得のXML</returns>
		public static string GetRestrictsString()
		{
			// The text is cached after the first load; an empty result would be rebuilt on the
			// next call.
			if (string.IsNullOrEmpty(s_restricts))
			{
				s_restricts = getNameRestricts();
			}
			return s_restricts;
		}

		/// <summary>
		/// 禁止名称XMLを作成する
		/// </summary>
		/// <returns>禁止名称取得のXML</returns>
		private static string getNameRestricts()
		{
			XDocument doc = loadTemplate();

			// @note
			// doc.ToString()は、XMLヘッダを出力しないため、boxproファイル作成の際に不正なXMLを作成していた
			return doc.Declaration.ToString() + doc.ToString();
		}

		/// <summary>
		/// リソースからファイルを読み込む
		/// </summary>
		/// <returns>読み込んだXMLドキュメント</returns>
		private static XDocument loadTemplate()
		{
			const string NAME_RESTRICTS_XML_PATH = "Selnevel.elroVo.DMS.Fax.Template.NameRestrict.xml";
			Stream strm = null;
			
			try
			{
				// GetManifestResourceStream returns null when the name is not in the assembly, and
				// the StreamReader constructor then throws ArgumentNullException.
				strm = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(NAME_RESTRICTS_XML_PATH);
				using (TextReader reader = new StreamReader(strm))
				{
					// The reader now owns the stream and disposes it, and clearing strm keeps the
					// finally block from closing it a second time. If StreamReader's constructor
					// throws, strm is still set and the finally block closes it.
					strm = null;
					//ヘッダが削除されないように
					return XDocument.Load(reader, LoadOptions.PreserveWhitespace);
				}
			}
			finally
			{
				if (strm != null)
				{
					strm.Close();
					strm.Dispose();
					strm = null;
				}
			}
		}
	}
}
