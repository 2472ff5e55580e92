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
		ImportAndFax,

		/// <summary>なし (the jump list clears the command before it looks the key up)</summary>
		None,

		/// <summary>プレビューからの起動 (the first start of a preview is redirected to the beginners' manual)</summary>
		Preview,

		/// <summary>かんたん設定からの起動 (the editor configures itself automatically)</summary>
		EasySetup,

		/// <summary>印刷時のジョブ操作指示で編集起動に切り替えた起動</summary>
		STARTUP_OPEN_PRINT_EUT
	}
}
