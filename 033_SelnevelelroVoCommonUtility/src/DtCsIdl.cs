namespace Selnevel.elroVo.Common.Utility
{
	/// <summary>
	/// フォルダダイアログのルートフォルダを表す CSIDL 値。
	/// </summary>
	/// <remarks>
	/// The dialog helpers cast this value to <see cref="System.Environment.SpecialFolder"/>, so each member
	/// carries the shell's CSIDL number.
	/// </remarks>
	public enum DtCsIdl
	{
		/// <summary>
		/// デスクトップ (CSIDL_DESKTOP)
		/// </summary>
		Desktop = 0x0000,

		/// <summary>
		/// ネットワーク (CSIDL_NETWORK)
		/// </summary>
		CSIDL_NETWORK = 0x0012,

		/// <summary>
		/// ネットワークショートカット (CSIDL_NETHOOD)
		/// </summary>
		CSIDL_NETHOOD = 0x0013
	}
}
