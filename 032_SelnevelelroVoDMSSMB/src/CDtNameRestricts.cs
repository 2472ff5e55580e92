/*
 * Supplies name restrictions loaded once from an embedded XML resource and cached as a string.
 * LocationMaxLength parses a maximum location length from that string, with a fallback of 220.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Xml;
using System.Xml.Linq;

namespace Selnevel.elroVo.DMS.SMB
{
	internal static class CDtNameRestricts
	{
		#region static
		#region static fields
		private static string s_restricts;
		#endregion
		#region static property
		/// <summary>
		/// Location 文字列最大長
		/// </summary>
		//	NameRestrict.xmlから読み込んだ値はs_locationMaxLengthが保持する
		private static int s_locationMaxLength;
		public static int LocationMaxLength
		{
			get
			{
				// A value of zero or less means not yet loaded. A parsed value of zero or less is
				// therefore re-read on every access.
				if (s_locationMaxLength <= 0)
				{
					bool successed = false;

					string restricts = GetRestrictsString();
					XmlDocument xmlRestricts = new XmlDocument();
					xmlRestricts.LoadXml(restricts);

					XmlElement elm = xmlRestricts.DocumentElement;
					// Expected shape: a root with exactly one child, whose "url" child contains a
					// single "length.max" element with one text node.
					if (elm.HasChildNodes && elm.ChildNodes.Count == 1)
					{
						XmlNode elmFileItem = elm.ChildNodes[0];
						if (elmFileItem.HasChildNodes)
						{
							foreach (XmlNode itemElement in elmFileItem.ChildNodes)
							{
								if ("url".Equals(itemElement.Name) && itemElement.HasChildNodes && itemElement.ChildNodes.Count == 1)
								{
									XmlNode elmMaxLength = itemElement.FirstChild;
									if ("length.max".Equals(elmMaxLength.Name) && elmMaxLength.HasChildNodes && elmMaxLength.ChildNodes.Count == 1)
									{
										// Parsed with the current culture; non-numeric text throws
										// instead of falling back.
										s_locationMaxLength = System.Convert.ToInt32(elmMaxLength.FirstChild.Value, Thread.CurrentThread.CurrentCulture);
										successed = true;
									}
								}
							}
						}
					}


					//デフォルト値
					if (!successed)
					{
						// Used when the XML does not have the expected shape.
						s_locationMaxLength = 220;
					}
				}
				return s_locationMaxLength;
			}
		}
		#endregion
		#region static methods

		public static string GetRestrictsString()
		{
			// An empty or null cache triggers a reload from the resource.
			if (string.IsNullOrEmpty(s_restricts))
			{
				s_restricts = getNameRestricts();
			}
			return s_restricts;
		}
		#endregion
		#region private methods
		private static string getNameRestricts()
		{
			var doc = CDtNameRestricts.loadTemplate();
			// XDocument.ToString omits the declaration, so it is prepended here.
			return doc.Declaration.ToString() + doc.ToString();
		}
		private static XDocument loadTemplate()
		{
			Stream stream = null;
			try
			{
				stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Selnevel.elroVo.DMS.SMB.Template.NameRestrict.xml");
				using (TextReader reader = new StreamReader(stream))
				{
					// Once the reader owns the stream, the local reference is cleared so finally
					// does not dispose it a second time; the reader disposes it.
					stream = null;
					return XDocument.Load(reader, LoadOptions.PreserveWhitespace);
				}
			}
			finally
			{
				if (stream != null)
				{
					stream.Dispose();
				}
			}
		}
		#endregion
		#endregion
	}
}
