namespace Selnevel.iW.Common.Library.Data
{
	/// <summary>
	/// アプリケーションデータフォルダの種別
	/// </summary>
	/// <remarks>
	/// CIwAppEnvironmentはLocal(ユーザー毎)とそれ以外(全ユーザー共有)を区別します。
	/// 呼出し元が使う他の名前は、そのどちらかと同じ値の別名です。
	/// </remarks>
	public enum AppDataType
	{
		#region ユーザー毎
		/// <summary>
		/// ユーザー毎(ローカル、非ローミング)のアプリケーションデータフォルダ
		/// </summary>
		Local = 0,

		/// <summary>Local の別名</summary>
		USER = Local,
		/// <summary>Local の別名</summary>
		UserAppDataRoot = Local,
		/// <summary>Local の別名</summary>
		Roaming = Local,
		/// <summary>Local の別名</summary>
		Neutral = Local,
		/// <summary>Local の別名</summary>
		ParentDirectory = Local,
		/// <summary>Local の別名</summary>
		ELROVO = Local,
		#endregion

		#region 全ユーザー共有
		/// <summary>
		/// 全ユーザー共有のアプリケーションデータフォルダ
		/// </summary>
		Common = 1,

		/// <summary>Common の別名</summary>
		SystemCommon = Common,
		/// <summary>Common の別名</summary>
		COMMON_SELNEVEL = Common,
		/// <summary>Common の別名</summary>
		Installed = Common,
		/// <summary>Common の別名</summary>
		AppDataPath = Common,
		/// <summary>Common の別名</summary>
		Resource = Common,
		#endregion
	}
}
