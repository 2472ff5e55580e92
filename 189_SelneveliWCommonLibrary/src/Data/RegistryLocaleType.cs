namespace Selnevel.iW.Common.Library.Data
{
	/// <summary>
	/// 製品情報に登録されたロケールの種別
	/// </summary>
	/// <remarks>
	/// 値はCIwAppEnvironmentのロケール情報キャッシュの添字になるため、0から隙間なく並べます。
	/// 呼出し元が使う他の名前は、三つのどれかと同じ値の別名です。
	/// </remarks>
	public enum RegistryLocaleType
	{
		#region ローカルロケール
		/// <summary>
		/// ローカルロケール(ログイン画面などで選ばれたロケール)
		/// </summary>
		LocaleString = 0,

		/// <summary>LocaleString の別名</summary>
		LCID = LocaleString,
		/// <summary>LocaleString の別名</summary>
		LOGIN = LocaleString,
		/// <summary>LocaleString の別名</summary>
		Modified = LocaleString,
		/// <summary>LocaleString の別名</summary>
		IWLocaleState = LocaleString,
		/// <summary>LocaleString の別名</summary>
		OriginalLocale = LocaleString,
		#endregion

		#region オリジナルロケール
		/// <summary>
		/// オリジナルロケール(製品の原語)
		/// </summary>
		OriginalLocaleString = 1,

		/// <summary>OriginalLocaleString の別名</summary>
		Original = OriginalLocaleString,
		/// <summary>OriginalLocaleString の別名</summary>
		ORIGINAL = OriginalLocaleString,
		/// <summary>OriginalLocaleString の別名</summary>
		OriginalLocaleState = OriginalLocaleString,
		/// <summary>OriginalLocaleString の別名</summary>
		Standard = OriginalLocaleString,
		/// <summary>OriginalLocaleString の別名</summary>
		Common = OriginalLocaleString,
		/// <summary>OriginalLocaleString の別名</summary>
		LocaleType = OriginalLocaleString,
		#endregion

		#region 選択言語
		/// <summary>
		/// 選択言語(格納言語)
		/// </summary>
		SelectedLanguageString = 2,

		/// <summary>SelectedLanguageString の別名</summary>
		SelectedLanguage = SelectedLanguageString,
		/// <summary>SelectedLanguageString の別名</summary>
		SELECTED = SelectedLanguageString,
		/// <summary>SelectedLanguageString の別名</summary>
		SelectedLanguageState = SelectedLanguageString,
		/// <summary>SelectedLanguageString の別名</summary>
		Localyze = SelectedLanguageString,
		/// <summary>SelectedLanguageString の別名</summary>
		Server = SelectedLanguageString,
		#endregion
	}
}
