namespace Selnevel.iW.Common.Library.Data
{
	/// <summary>
	/// 製品のエディション
	/// </summary>
	/// <remarks>
	/// CIwAppEnvironment.GetEditionが返すのはNone、Standard、Liteの三つです。
	/// </remarks>
	public enum EditionType
	{
		/// <summary>
		/// エディションが取得できない、または不明
		/// </summary>
		None = 0,

		/// <summary>
		/// スタンダードエディション(エディション文字列 "1000")
		/// </summary>
		Standard = 1,

		/// <summary>
		/// ライトエディション(エディション文字列 "2000")
		/// </summary>
		Lite = 2,
	}
}
