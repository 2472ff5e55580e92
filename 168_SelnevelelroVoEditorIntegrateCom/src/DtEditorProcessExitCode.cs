namespace Selnevel.elroVo.Editor.Integrate.Common
{
	/// <summary>
	/// エディタプロセスの終了コード (CDtOutputManager.Output の結果。ブラウザの自動実行印刷が IPC の結果として受け取り、
	/// CDtAutoExecutionConverter が表示用のエラーコードに変換する)
	/// </summary>
	public enum DtEditorProcessExitCode
	{
		/// <summary>正常終了 (プロセスの終了コード 0)</summary>
		Success,

		/// <summary>UI 処理のエラー (結果を得られなかった。CDtOutputManager の既定値)</summary>
		UiiError,

		/// <summary>正常終了 (途中でキャンセルされた)</summary>
		SuccessAndCancel,

		/// <summary>結果なし (IPC の結果に終了コードがない)</summary>
		NoneResult,

		/// <summary>ジョブ操作へ引き継いだ</summary>
		JOBOPERATE,

		/// <summary>起動処理の異常終了</summary>
		ABNORMAL_TERMINATION_LAUNCH,

		/// <summary>キューイングされ起動待ち</summary>
		QueuingLaunch,

		/// <summary>文書が存在しない</summary>
		UnPublishedDocument,

		/// <summary>取り込み禁止</summary>
		InputProhibited,

		/// <summary>パスワードの有効期限切れ</summary>
		InputExpired,

		/// <summary>パスワード不一致</summary>
		PasswordMismatched,

		/// <summary>取り込み失敗 (アクセス権なし)</summary>
		InputFailedForNoPermissionAccess,

		/// <summary>取り込み失敗 (メッセージボックス表示)</summary>
		InputFailedForMessageBoxision,

		/// <summary>取り込み失敗 (本文データなし)</summary>
		InputFailedForNoBodyDataIn,

		/// <summary>取り込み失敗 (ページ数超過)</summary>
		InputFailedForTooManyPages,

		/// <summary>取り込み失敗 (ディスク I/O エラー)</summary>
		InputFailedForHDDError,

		/// <summary>取り込み失敗 (メモリ不足)</summary>
		InputFailedForOutOfMemory,

		/// <summary>出力エラー (ページ数超過)</summary>
		NG_OUTPUT_ECOSYSTEM_ErrDoForTooManyPages,

		/// <summary>出力エラー (データエラー)</summary>
		NG_OUTPUT_ECOSYSTEM_ErrDoDataError,

		/// <summary>出力エラー (メモリ不足)</summary>
		NG_OUTPUT_ECOSYSTEM_ErrDoForMemory,

		/// <summary>バックグラウンド出力エラー (ページ数超過)</summary>
		NG_OUTPUT_ECOSYSTEM_BackgroundErrDoForTooManyPages,

		/// <summary>バックグラウンド出力エラー (データエラー)</summary>
		NG_OUTPUT_ECOSYSTEM_BackgroundErrDoDataError,

		/// <summary>バックグラウンド出力エラー (メモリ不足)</summary>
		NG_OUTPUT_ECOSYSTEM_BackgroundErrDoForMemory,

		/// <summary>出力エラー (不明)</summary>
		NG_OUTPUT_ECOSYSTEM_ErrDoErrUnknown,

		/// <summary>バックグラウンド出力エラー (不明)</summary>
		NG_OUTPUT_ECOSYSTEM_BackgroundErrDoErrUnknown,

		/// <summary>出力エラー (印刷枚数超過)</summary>
		NG_OUTPUT_ECOSYSTEM_ErrDoForOverPrinting,

		/// <summary>出力エラー (PS エラー)</summary>
		NG_OUTPUT_ECOSYSTEM_ErrDoForPSError,

		/// <summary>出力エラー (PM エラー)</summary>
		NG_OUTPUT_ECOSYSTEM_ErrDoForPMError,

		/// <summary>出力エラー (認証エラー)</summary>
		NG_OUTPUT_ECOSYSTEM_ErrDoForAuthorizationError,

		/// <summary>出力エラー (内部処理エラー)</summary>
		NG_OUTPUT_ECOSYSTEM_ErrDoForInternalProcessError,

		/// <summary>出力エラー</summary>
		OutputError,

		/// <summary>インストールされていないプリンタ</summary>
		UseNullPrinter,

		/// <summary>接続エラー</summary>
		ConnectError,

		/// <summary>権限なし</summary>
		NoAuthority,

		/// <summary>サーバーが見つからない</summary>
		NotFountServer,

		/// <summary>未サポートのファイル</summary>
		NotSupportFile,

		/// <summary>ジョブ ID なし</summary>
		NullJobId,

		/// <summary>DS プラグイン共通エラー</summary>
		DSPluginCommonError,

		/// <summary>DS プラグイン: DM 接続プラグインが見つからない</summary>
		DSPluginDMConnectPluginNotFound,

		/// <summary>DS プラグイン: DM 接続エラー</summary>
		DSPluginDMConnectError,

		/// <summary>DS プラグイン: DM 設定の不備</summary>
		DSPluginDMTroubleSetting,

		/// <summary>DS プラグイン: DM が見つからない</summary>
		DSPluginDMNotFind,

		/// <summary>DS プラグイン: DM からのファイル取得失敗</summary>
		DSPluginDMFailedGetFile,

		/// <summary>DS プラグイン: RCP 共通エラー</summary>
		DSPluginRCPCommonError,

		/// <summary>DS プラグイン: RCP ソケット読み込みタイムアウト</summary>
		DSPluginRCPSocketReadTimeout,

		/// <summary>DS プラグイン: RCP ファイル転送失敗</summary>
		DSPluginRCPFileTransferFailed,

		/// <summary>DS プラグイン: RCP プリンタ名不正</summary>
		DSPluginRCPInvalidPrinterName,

		/// <summary>DS プラグイン: RCP 印刷 ID 超過</summary>
		DSPluginRCPPrintIDOver,

		/// <summary>DS プラグイン: RCP 幅広画像未サポート</summary>
		DSPluginRCPWideImageNotSupport,

		/// <summary>DS プラグイン: RCP タンデムプリンタが見つからない</summary>
		DSPluginRCPTandemPrinterNotFound,

		/// <summary>DS プラグイン: RCP タンデムプリンタのポート重複</summary>
		DSPluginRCPDuplicatePortsOnTandemPrinter,

		/// <summary>DS プラグイン: RCP ジョブログ設定不正</summary>
		DSPluginRCPInvalidJobLogSetting,

		/// <summary>DS プラグイン: RCP ページログ設定不正</summary>
		DSPluginRCPInvalidPageLogSetting,

		/// <summary>DS プラグイン: RCP 印刷セットが既に存在する</summary>
		DSPluginRCPPrintSetAreadyExist,

		/// <summary>DS プラグイン: RCP 出力ページ未選択</summary>
		DSPluginRCPNoPageOutputSelected,

		/// <summary>DS プラグイン: RCP 有効なアカウント未選択</summary>
		DSPluginRCPNotSelectValidAccount,

		/// <summary>DS プラグイン: 不明なエラー</summary>
		DSPluginUnknowError
	}
}
