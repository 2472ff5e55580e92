namespace Selnevel.iW.Common.Library.Data
{
	/// <summary>
	/// アプリケーションデータフォルダのロケール種別
	/// </summary>
	/// <remarks>
	/// CIwAppEnvironment.GetLocalAppDataPath / GetCommonAppDataPath が扱うのは、言語に依存しない
	/// フォルダ(Neutral)と現在の表示言語のフォルダ(Current)の二つだけです。
	/// </remarks>
	public enum LocaleType
	{
		/// <summary>
		/// 言語に依存しないフォルダ(フォルダ名 "Neutral")
		/// </summary>
		Neutral = 0,

		/// <summary>
		/// 現在の表示言語のフォルダ(フォルダ名はDetermineLocaleTypeで決まるロケールコード)
		/// </summary>
		Current = 1,
	}
}
