/*
 * Reads an XML document embedded as a manifest resource in this assembly and caches its full text,
 * declaration included, in a static field. GetRestrictsString loads the document on its first call
 * and returns the cached string afterwards. An empty cached value counts as not loaded, so the
 * next call loads it again.
 */
using System.Reflection;
using System.Xml.Linq;
using System.IO;

namespace Selnevel.elroVo.Browser.Common
{
	/// <summary>
	/// メタデータファイルに定義されている文字列のうち、
	/// 制限事項に定義されているものを取得します。
	/// </summary>
	class CDtMetaDataRestricts
	{
		#region --- 定数定義 etc. ---

		/// <summary>
		/// 取得した文字列を保持する静的変数です。
		/// </summary>
		private static string s_restricts;

		#endregion --- 定数定義 etc. ---

		#region --- private コンストラクタ etc. ---

		/// <summary>
		/// コンストラクタ
		/// </summary>
		private CDtMetaDataRestricts()
		{
		}

		#endregion --- private コンストラクタ etc. ---

		#region --- public メソッド etc. ---

		/// <summary>
		/// 対象文字を取得します。
		/// </summary>
		/// <returns></returns>
		public static string GetRestrictsString()
		{
			// The check uses IsNullOrEmpty, so an empty cached value triggers a fresh load.
			if(string.IsNullOrEmpty(s_restricts))
			{
				s_restricts = CDtMetaDataRestricts.getNameRestricts();
			}
			return s_restricts;
		}

		#endregion --- public メソッド etc. ---

		#region --- private メソッド etc. ---

		/// <summary>
		/// 対象文字を取得します。
		/// </summary>
		/// <returns></returns>
		private static string getNameRestricts()
		{
			XDocument xmlDoc = CDtMetaDataRestricts.loadTemplate();
			// XDocument.ToString leaves out the XML declaration, so the declaration text is put in
			// front to keep the full document text.
			return xmlDoc.Declaration.ToString() + xmlDoc.ToString();
		}

		/// <summary>
		/// テンプレートの XML データを読み込みます。
		/// </summary>
		/// <returns></returns>
		private static XDocument loadTemplate()
		{
			Stream templateStream = null;
			try
			{
				templateStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Selnevel.elroVo.Browser.Common.MetaDataRestrict.xml");
				using(TextReader reader = new StreamReader(templateStream))
				{
					// The StreamReader now owns the stream and disposes it together with itself.
					// Clearing the local variable keeps the finally block from disposing the
					// stream a second time.
					templateStream = null;
					return XDocument.Load(reader, LoadOptions.PreserveWhitespace);
				}
			}
			finally
			{
				// This branch disposes the stream only when the reader was never created to take
				// ownership of it.
				if(templateStream != null)
				{
					templateStream.Dispose();
				}
			}
		}

		#endregion --- private メソッド etc. ---
	}
}
