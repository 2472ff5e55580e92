namespace Selnevel.iW.Common.Library.Data
{
	/// <summary>
	/// 製品のエディション
	/// </summary>
	/// <remarks>
	/// CIwAppEnvironment.GetEditionが返すのはNone、Standard、Liteの三つです。
	/// 呼出し元が使う他の名前は、そのどれかと同じ値の別名です。
	/// </remarks>
	public enum EditionType
	{
		#region エディション不明
		/// <summary>
		/// エディションが取得できない、または不明
		/// </summary>
		None = 0,

		/// <summary>None の別名</summary>
		EditionType_None = None,
		/// <summary>None の別名</summary>
		Undefined = None,
		/// <summary>None の別名</summary>
		WDT_TRIAL = None,
		#endregion

		#region スタンダード
		/// <summary>
		/// スタンダードエディション(エディション文字列 "1000")
		/// </summary>
		Standard = 1,

		/// <summary>Standard の別名</summary>
		STANDARD = Standard,
		/// <summary>Standard の別名</summary>
		WDT_STANDARD = Standard,
		/// <summary>Standard の別名</summary>
		EditionType_iW5_DT = Standard,
		#endregion

		#region ライト
		/// <summary>
		/// ライトエディション(エディション文字列 "2000")
		/// </summary>
		Lite = 2,

		/// <summary>Lite の別名</summary>
		LITE = Lite,
		/// <summary>Lite の別名</summary>
		EditionType_iW3_DT = Lite,
		/// <summary>Lite の別名</summary>
		Express = Lite,
		/// <summary>Lite の別名</summary>
		Simple = Lite,
		/// <summary>Lite の別名</summary>
		OEMEdition = Lite,
		#endregion
	}
}
