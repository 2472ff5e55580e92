namespace Selnevel.elroVo.DMS.Utility.IwzToolkit
{
	/// <summary>
	/// Iwzファイルを開くモード
	/// </summary>
	public enum DtIwzFileOpenMode : int
	{
		/// <summary>読み込み</summary>
		Read = 0,
		/// <summary>書き込み（既存ファイルを削除して作成）</summary>
		Write = 1,
		/// <summary>新規作成</summary>
		Create = 2
	}
}
