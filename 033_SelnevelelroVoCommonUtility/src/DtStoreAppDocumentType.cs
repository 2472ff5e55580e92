namespace Selnevel.elroVo.Common.Utility
{
	/// <summary>
	/// 拡張子に関連付けられたストアアプリ版Officeのアプリケーションの種類
	/// </summary>
	public enum DtStoreAppDocumentType
	{
		/// <summary>
		/// ストアアプリ版Officeではない、または分からない
		/// </summary>
		UnKnown = 0,
		/// <summary>
		/// Word
		/// </summary>
		Word,
		/// <summary>
		/// Excel
		/// </summary>
		Excel,
		/// <summary>
		/// PowerPoint
		/// </summary>
		PowerPoint,
	}
}
