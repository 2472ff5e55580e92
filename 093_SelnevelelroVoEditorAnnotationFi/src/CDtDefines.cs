using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Annotation.FileControl
{
	/// <summary>
	/// テキストオーサリング共通定義クック
	/// </summary>
	internal static class CDtDefines
	{
		/// <summary>モジュールID</summary>
		internal const string MODULE_ID = "AEF";
		/// <summary>お気に入りボタン幅 </summary>
		internal const double FAVORITE_BUTTON_WIDTH = 50.0;
		/// <summary>お気に入りボタン高 </summary>
		internal const double FAVORITE_BUTTON_HEIGHT = 50.0;
		///  <summary> XMLバージョン</summary>
		internal const string XML_VERSION = "1.0";
		///  <summary> XMLエンコーディング</summary>
		internal const string XML_ENCODING = "utf-8";
		///  <summary> スキーマ情報のURI</summary>
		internal const string XML_SCHEMA_URI = "http://schemas.microsoft.com/winfx/2006/xaml";
		/// <summary>Loggerオブジェクト</summary>
		internal static readonly CIwLogger LOGGER = CIwLogManager.GetLogger(MODULE_ID);
	}
}
