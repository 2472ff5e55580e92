namespace Selnevel.iW.Common.Library.Data
{
	/// <summary>
	/// ロケール情報を扱うクラス
	/// </summary>
	public class CIwLocaleData
	{
		/// <summary>
		/// イニシャライズ
		/// </summary>
		public CIwLocaleData()
		{
		}

		/// <summary>
		/// ロケールIDを取得設定
		/// </summary>
		public string LocaleId { get; set; }
		/// <summary>
		/// ロケールコードを取得設定
		/// </summary>
		public string LocaleCode { get; set; }
		/// <summary>
		/// ロケール文字列を取得設定
		/// </summary>
		public string LocaleString { get; set; }
	}
}
