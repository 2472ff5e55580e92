namespace Selnevel.iW.Common.Library.Data
{
	/// <summary>
	/// アプリケーションデータフォルダの種別
	/// </summary>
	/// <remarks>
	/// CIwAppEnvironmentはLocal(ユーザー毎)とそれ以外(全ユーザー共有)を区別します。
	/// </remarks>
	public enum AppDataType
	{
		/// <summary>
		/// ユーザー毎(ローカル、非ローミング)のアプリケーションデータフォルダ
		/// </summary>
		Local = 0,

		/// <summary>
		/// 全ユーザー共有のアプリケーションデータフォルダ
		/// </summary>
		Common = 1,
	}
}
