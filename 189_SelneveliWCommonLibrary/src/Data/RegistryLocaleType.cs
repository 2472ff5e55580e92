namespace Selnevel.iW.Common.Library.Data
{
	/// <summary>
	/// 製品情報に登録されたロケールの種別
	/// </summary>
	/// <remarks>
	/// 値はCIwAppEnvironmentのロケール情報キャッシュの添字になるため、0から隙間なく並べます。
	/// </remarks>
	public enum RegistryLocaleType
	{
		/// <summary>
		/// ローカルロケール(ログイン画面などで選ばれたロケール)
		/// </summary>
		LocaleString = 0,

		/// <summary>
		/// オリジナルロケール(製品の原語)
		/// </summary>
		OriginalLocaleString = 1,

		/// <summary>
		/// 選択言語(格納言語)
		/// </summary>
		SelectedLanguageString = 2,
	}
}
