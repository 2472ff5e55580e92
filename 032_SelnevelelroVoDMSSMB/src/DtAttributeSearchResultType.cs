namespace Selnevel.elroVo.DMS.SMB
{
	/// <summary>
	/// 属性検索結果の種類
	/// </summary>
	enum DtAttributeSearchResultType : int
	{
		/// <summary>非再帰検索</summary>
		UnRecusive,
		/// <summary>再帰検索</summary>
		Recursive,
		/// <summary>直下一括検索</summary>
		ExcludeSelf,
		/// <summary>フォルダ配下のファイルとフォルダを子孫まで返す(フォルダ自身除く)</summary>
		Both = Recursive | ExcludeSelf
	}

}
