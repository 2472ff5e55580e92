namespace Selnevel.elroVo.Editor.Integrate.Common
{
	/// <summary>
	/// 起動種別 (what the editor is started to do, parsed from the command line by CDtStartupInformation)
	/// </summary>
	public enum DtCommandType
	{
		/// <summary>不明 (not parsed yet, or a command without the arguments it needs)</summary>
		Unknown,

		/// <summary>新規作成</summary>
		New,

		/// <summary>ファイル(.iwb/.pdf)を開く</summary>
		Open,

		/// <summary>.iwd ファイルを変換して開く</summary>
		ConvertIwd,

		/// <summary>ファイル群またはインポート情報ファイルのインポート</summary>
		Import,

		/// <summary>Writer からのインポート (ファイルと新規章名)</summary>
		Writer,

		/// <summary>印刷</summary>
		Print,

		/// <summary>プリンタを指定して印刷</summary>
		PrintTo,

		/// <summary>インポート情報ファイルをインポートして印刷</summary>
		ImportAndPrint,

		/// <summary>インポート情報ファイルをインポートしてFAX送信</summary>
		ImportAndFax
	}
}
