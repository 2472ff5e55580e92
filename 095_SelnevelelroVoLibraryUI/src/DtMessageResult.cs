namespace Selnevel.elroVo.Library.UI
{
	/// <summary>
	/// メッセージボックスで押されたボタンを表す値。
	/// 標準ボタンの値は Win32 の IDOK～IDNO と同じ番号、Custom1～Custom4 はカスタムボタンの左からの順番です。
	/// </summary>
	public enum DtMessageResult
	{
		/// <summary>選択なし（ボタンを押さずに閉じた）</summary>
		None = 0,

		/// <summary>OK</summary>
		OK = 1,

		/// <summary>キャンセル</summary>
		Cancel = 2,

		/// <summary>中止</summary>
		Abort = 3,

		/// <summary>再試行</summary>
		Retry = 4,

		/// <summary>無視</summary>
		Ignore = 5,

		/// <summary>はい</summary>
		Yes = 6,

		/// <summary>いいえ</summary>
		No = 7,

		/// <summary>カスタムボタン1</summary>
		Custom1 = 8,

		/// <summary>カスタムボタン2</summary>
		Custom2 = 9,

		/// <summary>カスタムボタン3</summary>
		Custom3 = 10,

		/// <summary>カスタムボタン4</summary>
		Custom4 = 11,
	}
}
