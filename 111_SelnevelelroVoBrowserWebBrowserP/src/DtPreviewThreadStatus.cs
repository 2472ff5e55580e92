namespace Selnevel.elroVo.Browser.WebBrowserPreview
{
	/// <summary>
	///   dispatcher 状態列挙型
	/// </summary>
	public enum DtPreviewThreadStatus
	{
		/// <summary>初期化前</summary>
		None	= 0x00,
		/// <summary>初期化完了</summary>
		Initialized	= 0x01,
		/// <summary>終了処理完了</summary>
		Finished	= 0x02,
	}
}
