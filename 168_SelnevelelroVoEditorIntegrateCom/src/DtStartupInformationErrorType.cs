namespace Selnevel.elroVo.Editor.Integrate.Common
{
	/// <summary>
	/// 起動情報のエラー種別
	/// </summary>
	public enum DtStartupInformationErrorType
	{
		/// <summary>エラーなし</summary>
		None,

		/// <summary>通知するエラー (e.g. a jump-list key that is not found)</summary>
		NoticeError,

		/// <summary>エラー (an exception while building the startup information)</summary>
		Error
	}
}
