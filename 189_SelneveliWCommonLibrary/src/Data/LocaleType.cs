namespace Selnevel.iW.Common.Library.Data
{
	/// <summary>
	/// アプリケーションデータフォルダのロケール種別
	/// </summary>
	/// <remarks>
	/// CIwAppEnvironment.GetLocalAppDataPath / GetCommonAppDataPath が扱うのは、言語に依存しない
	/// フォルダ(Neutral)と現在の表示言語のフォルダ(Current)の二つだけです。
	/// 呼出し元が使う他の名前は、そのどちらかと同じ値の別名です。
	/// </remarks>
	public enum LocaleType
	{
		#region 言語に依存しないフォルダ
		/// <summary>
		/// 言語に依存しないフォルダ(フォルダ名 "Neutral")
		/// </summary>
		Neutral = 0,

		/// <summary>Neutral の別名</summary>
		NEUTRAL = Neutral,
		/// <summary>Neutral の別名</summary>
		Nuetral = Neutral,
		/// <summary>Neutral の別名</summary>
		LOCALE_NEUTRAL = Neutral,
		/// <summary>Neutral の別名</summary>
		Invariant = Neutral,
		/// <summary>Neutral の別名</summary>
		INVARIANT = Neutral,
		/// <summary>Neutral の別名</summary>
		InvariantCulture = Neutral,
		/// <summary>Neutral の別名</summary>
		CULTURE_INVARIANT = Neutral,
		/// <summary>Neutral の別名</summary>
		None = Neutral,
		/// <summary>Neutral の別名</summary>
		NONE = Neutral,
		/// <summary>Neutral の別名</summary>
		NoLocale = Neutral,
		/// <summary>Neutral の別名</summary>
		NonLocale = Neutral,
		/// <summary>Neutral の別名</summary>
		NonLocalized = Neutral,
		/// <summary>Neutral の別名</summary>
		NotLocalized = Neutral,
		/// <summary>Neutral の別名</summary>
		LocaleIndependent = Neutral,
		/// <summary>Neutral の別名</summary>
		NoRelatedToCulture = Neutral,
		/// <summary>Neutral の別名</summary>
		DontCare = Neutral,
		/// <summary>Neutral の別名</summary>
		Unspecified = Neutral,
		/// <summary>Neutral の別名</summary>
		NON_CHANGE = Neutral,
		/// <summary>Neutral の別名</summary>
		NoZero = Neutral,
		/// <summary>Neutral の別名</summary>
		Default = Neutral,
		/// <summary>Neutral の別名</summary>
		LANG_DEFAULT = Neutral,
		/// <summary>Neutral の別名</summary>
		Standard = Neutral,
		/// <summary>Neutral の別名</summary>
		Common = Neutral,
		/// <summary>Neutral の別名</summary>
		CommonGeneral = Neutral,
		/// <summary>Neutral の別名</summary>
		ApplicationCommonLocaleType = Neutral,
		/// <summary>Neutral の別名</summary>
		App = Neutral,
		/// <summary>Neutral の別名</summary>
		Product = Neutral,
		/// <summary>Neutral の別名</summary>
		System = Neutral,
		/// <summary>Neutral の別名</summary>
		Environment = Neutral,
		/// <summary>Neutral の別名</summary>
		ENV = Neutral,
		/// <summary>Neutral の別名</summary>
		GlobalLocale = Neutral,
		/// <summary>Neutral の別名</summary>
		International = Neutral,
		/// <summary>Neutral の別名</summary>
		INTERNAL = Neutral,
		/// <summary>Neutral の別名</summary>
		Alternative = Neutral,
		/// <summary>Neutral の別名</summary>
		C = Neutral,
		/// <summary>Neutral の別名</summary>
		English = Neutral,
		/// <summary>Neutral の別名</summary>
		Eng = Neutral,
		/// <summary>Neutral の別名</summary>
		EN_US = Neutral,
		/// <summary>Neutral の別名</summary>
		Japan = Neutral,
		/// <summary>Neutral の別名</summary>
		Resource = Neutral,
		/// <summary>Neutral の別名</summary>
		Protocol = Neutral,
		/// <summary>Neutral の別名</summary>
		MAP = Neutral,
		/// <summary>Neutral の別名</summary>
		Z_MASTERDATA = Neutral,
		/// <summary>Neutral の別名</summary>
		Device = Neutral,
		/// <summary>Neutral の別名</summary>
		Machine = Neutral,
		/// <summary>Neutral の別名</summary>
		Terminal = Neutral,
		/// <summary>Neutral の別名</summary>
		Local = Neutral,
		/// <summary>Neutral の別名</summary>
		USER = Neutral,
		/// <summary>Neutral の別名</summary>
		Usr = Neutral,
		/// <summary>Neutral の別名</summary>
		USER_INDEPENDENT = Neutral,
		/// <summary>Neutral の別名</summary>
		CommonApp = Neutral,
		#endregion

		#region 現在の表示言語のフォルダ
		/// <summary>
		/// 現在の表示言語のフォルダ(フォルダ名はDetermineLocaleTypeで決まるロケールコード)
		/// </summary>
		Current = 1,

		/// <summary>Current の別名</summary>
		CurrentLocale = Current,
		/// <summary>Current の別名</summary>
		CurrentCulture = Current,
		/// <summary>Current の別名</summary>
		CurrentUserCulture = Current,
		/// <summary>Current の別名</summary>
		Culture = Current,
		/// <summary>Current の別名</summary>
		Locale = Current,
		/// <summary>Current の別名</summary>
		LOCALE = Current,
		/// <summary>Current の別名</summary>
		LocalLocale = Current,
		/// <summary>Current の別名</summary>
		UserLocale = Current,
		/// <summary>Current の別名</summary>
		UserOverride = Current,
		/// <summary>Current の別名</summary>
		UserDependent = Current,
		/// <summary>Current の別名</summary>
		UserDataDependent = Current,
		/// <summary>Current の別名</summary>
		DesktopLocaleCode = Current,
		/// <summary>Current の別名</summary>
		LocaleIsOsDefault = Current,
		/// <summary>Current の別名</summary>
		OSDefault = Current,
		/// <summary>Current の別名</summary>
		MarketLocale = Current,
		/// <summary>Current の別名</summary>
		Region = Current,
		/// <summary>Current の別名</summary>
		Language = Current,
		/// <summary>Current の別名</summary>
		LangCode = Current,
		/// <summary>Current の別名</summary>
		LANGUAGECODE = Current,
		/// <summary>Current の別名</summary>
		Localized = Current,
		/// <summary>Current の別名</summary>
		Applied = Current,
		/// <summary>Current の別名</summary>
		CURRENT_CULTURE = Current,
		/// <summary>Current の別名</summary>
		CurrentCultureWithFallback = Current,
		/// <summary>Current の別名</summary>
		UserDefinedLocale = Current,
		#endregion
	}
}
