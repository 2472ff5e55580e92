namespace Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager
{
	/// <summary>
	/// 監視対象種別
	/// </summary>
	public enum DtMonitorTargetType : int
	{
		/// <summary> 未定義 </summary>
		None = 0,
		/// <summary> 通常監視（フォルダ、検索条件） </summary>
		Normal = 1,
		/// <summary> 製本FAX監視</summary>
		SeitonFax = 2,
		/// <summary> 製本FAX サブフォルダ</summary>
		SeitonFaxSubFolder = 3,
		/// <summary> 製本FAX 製本FAX設定ファイルのString.Emptyによる監視</summary>
		SeitonFaxWithoutFolderRule = 4,
		/// <summary> カテゴリ別グローバル検索条件監視</summary>
		CategoryGlobalSearchCondition = 5,
		/// <summary> カテゴリ別ローカル検索条件監視</summary>
		CategoryLocalSearchCondition = 6,
		/// <summary> Sprocket 監視 (CDtFolderMonitorExecutor の種別変換)</summary>
		Sprocket = 7,
		/// <summary> Scas 監視 (CDtFolderMonitorExecutor の種別変換)</summary>
		Scas = 8,
		/// <summary> 削除のみ監視する検索条件 (DocumentMonitorMain がファイルキャッシュのクリアを依頼)</summary>
		DeleteonlyMonitorTarget = 9,
		/// <summary> 製本FAX監視の検索条件 (DocumentMonitorMain がファイルキャッシュのクリアを依頼)</summary>
		SeitonFaxMonitorTarget = 10,
		/// <summary> 定期運用フォルダ監視</summary>
		PeriodOperationFolder = 11
	}

	/// <summary>
	/// 監視対象更新状態種別
	/// </summary>
	public enum DtUpdateTargetStatus : int
	{
		/// <summary> 未定義 </summary>
		None = 0,
		/// <summary> フォルダ、検索条件追加 </summary>
		Add = 1,
		/// <summary> フォルダ、検索条件変更 </summary>
		Change = 2,
		/// <summary> フォルダ、検索条件削除 </summary>
		Remove = 3,
		/// <summary> 監視対象の更新失敗 </summary>
		Failed = 4
	}

	/// <summary>
	/// 製本FAX設定ファイル情報のエラー種別
	/// </summary>
	public enum DtSeitonFaxConfigFileErrorType : int
	{
		// 共通
		/// <summary>エラーなし</summary>
		None = 0,
		/// <summary>読み込みエラー</summary>
		LoadError = 1,
		/// <summary>アプリケーションバージョンエラー</summary>
		AppVersionError = 2,
		/// <summary>ファイルバージョンエラー</summary>
		FileVersionError = 3,
		/// <summary>製本ルールエラー</summary>
		FileNameRuleError = 4,
		/// <summary>フォルダ作成ルールエラー</summary>
		FolderRuleError = 5,
		/// <summary>生成先フォルダパスエラー</summary>
		CreatePathError = 6,
		/// <summary>変更先フォルダパスエラー</summary>
		ChangedPathError = 7,
		/// <summary>変更先の設定ファイルが製本FAX設定ファイルとして読めない</summary>
		InValidSeitonFremat = 8,
		/// <summary>変更先の設定ファイルの生成先パスが監視フォルダと一致しない</summary>
		MonitorFolderPathDoNotMatch = 9,
		/// <summary>ユーザーが変更先への切り替えをキャンセルした</summary>
		UserCansel = 10
	}
}
