namespace Selnevel.elroVo.DocumentModel.Common.Import
{
    /// <summary>
    /// 文書(ファイル)ごとの取込処理結果
    /// </summary>
    public enum DtImportResult
    {
        /// <summary>未処理・問題なし</summary>
        None = 0,

        /// <summary>中断</summary>
        CANCELED,

        /// <summary>ファイルが存在しない</summary>
        ERROR_FILE_NOT_FOUND,

        /// <summary>取込元ファイルが見つからない・ファイルパスが不正</summary>
        ERROR_NOT_FOUND_SOURCE_FILE,

        /// <summary>フォーマット不正</summary>
        ERROR_INVALID_FORMAT,

        /// <summary>データが壊れている</summary>
        ERROR_DATABROKEN,

        /// <summary>ライブラリ内部の不整合</summary>
        ERROR_INTERNAL_CONFLICT,

        /// <summary>想定外の失敗</summary>
        ERROR_FAILURE,

        /// <summary>パスワード付き(開く・印刷にパスワードが必要)</summary>
        ERROR_OPENED_BYPASSWARDORDERPINTING,

        /// <summary>パーミッションによる制限</summary>
        ERROR_INSUFFICIENT_ANNOTATIONRIGHTS,

        /// <summary>ページ数が上限を超えている</summary>
        ERROR_INSUFFICIENT_BINDPAGE_LIMIT,

        /// <summary>非対応ファイル形式</summary>
        ERROR_INVALID_SOURCE_FILE_ID,

        /// <summary>メモリ不足</summary>
        ERROR_INSUFFICIENT_MEMORY,

        /// <summary>成功</summary>
        Success,

        /// <summary>PDF STANDARD 非対応紙サイズ(sPDFの上限ページサイズを超えている)</summary>
        SPdfLimitPageSizeError,

        /// <summary>最大ページサイズを超えたページを除いて取り込んだ</summary>
        OverFullPage,

        /// <summary>オリジナルファイルの添付に失敗した</summary>
        OriginalFileOverflow,

        /// <summary>オリジナルファイルのバインド(Binder取込)に失敗した</summary>
        OriginalFileBindError,

        /// <summary>引数不正・変換ファイルが存在しない</summary>
        ArgumentError,

        /// <summary>ディスク容量不足</summary>
        InsufficientDiskCapacity,

        /// <summary>ファイル変換のタイムアウト</summary>
        FailOperationTimeout,

        /// <summary>変換ファイルの読込み・アクセスに失敗した</summary>
        ConvertFileError,

        /// <summary>セキュリティ警告</summary>
        WarningSecurity,

        /// <summary>署名付きファイルの警告</summary>
        WarningFileSignature,

        /// <summary>アノテーションのデータが丸められた</summary>
        WordCommentIsRounded,

        /// <summary>サポート外のバージョン</summary>
        UnsupportedVersion,

        /// <summary>サポート外のIWDバージョン(警告)</summary>
        UnsupportedVersionIwdFile,

        /// <summary>署名付きのため編集が許可されない</summary>
        FailNotAllowEditBySignature,

        /// <summary>ページ画像の取得に失敗した(IWE)</summary>
        FailIwedImageConvertNG,

        /// <summary>ページ画像の変換に失敗した(IWE)</summary>
        FailIwedImageConvert,

        /// <summary>変換アプリケーションへのアクセスに失敗した</summary>
        FailInternalAppAccess,

        /// <summary>サポート外のセキュリティ付きPDF(警告)</summary>
        WarningUnSupportSecurityPdf,

        /// <summary>編集できない文書</summary>
        FailUnsupportedEdit,

        /// <summary>エクスポートファイルが存在しない</summary>
        FailNotExistsExportFile,

        /// <summary>アノテーションの変換に失敗した(IWE)</summary>
        FailIweAnnotationConvert,

        /// <summary>IWE情報の取得に失敗した</summary>
        FailGetIweInfo,

        /// <summary>暗号化ファイルのチェックで失敗した</summary>
        FailEncryptFileCheck,

        /// <summary>変換設定値の不正</summary>
        FailConvertSettingValue,

        /// <summary>変換プロセスが終了した</summary>
        FailConvertProcessClose,

        /// <summary>変換アプリケーションの起動に失敗した</summary>
        FailAppStartUp,

        /// <summary>ネットワーク上のファイル</summary>
        FailAccessNetworkFile,

        /// <summary>前処理でのキャンセル</summary>
        PreprocessingCancel,

        /// <summary>妥当性チェックの警告</summary>
        ValidationCheckWarning,

        /// <summary>sPDFの不正なページ番号</summary>
        SPdfInvalidPageNumber,

        /// <summary>取込ファイルの削除をキャンセルした</summary>
        ImportFileDeleteCanceled,

        /// <summary>アクセス権がない</summary>
        FailureUnauthorizedAccessError,

        /// <summary>文書を開くアプリケーションのパスを取得できない</summary>
        FailureToGetApplicationExPath,

        /// <summary>Document Writerがインストールされていない</summary>
        FailureApplicationNotInstalled,

        /// <summary>Document Writerが使用中</summary>
        FailureApplicationIsBusy,

        /// <summary>文書ファイルが既に開かれている</summary>
        FailureAlreadyOpenedDocFile,

        /// <summary>文書ファイルのパスが長すぎる</summary>
        FailurePathTooLong,

        /// <summary>文書ファイルのオブジェクト数が多すぎる</summary>
        FailureObjectNumberTooLarge,

        /// <summary>書き込みエラー (CDtIwePdfManager)</summary>
        WriteError,

        /// <summary>取得失敗 (CDtIwePdfManager)</summary>
        AcquisitionFailed,

        /// <summary>NRS サーバーとの接続切断 (自動実行 PDF 変換)</summary>
        HttpToNrsServerDisconnected,

        /// <summary>NRS アカウントの購読権限エラー</summary>
        HttpToNrsToAccountSubscriptionPermissionFailed,

        /// <summary>NRS へのファイルアップロード失敗</summary>
        HttpToNrsFileUploadFailed,

        /// <summary>NRS へのジョブチケット送信失敗</summary>
        HttpToNrsSendJobTicketFailed,

        /// <summary>NRS サーバーでのユーザーキャンセル</summary>
        HttpToNrsServerUserCancel,

        /// <summary>NRS 内部エラー</summary>
        HttpToNrsInternalError,

        /// <summary>S3 への接続失敗</summary>
        HttpToS3ConnectionFailed,

        /// <summary>S3 へのファイル転送失敗</summary>
        HttpToS3FileTransferFailed,

        /// <summary>IWSS 接続エラー</summary>
        IWSSConnectError,

        /// <summary>未サポートのファイル</summary>
        NotSupportFileError,

        /// <summary>SMB ジョブチケット作成エラー</summary>
        SMBCreateJobTicktError,

        /// <summary>SMB 取り込みエラー</summary>
        SMBImpoetError,

        /// <summary>IWSS ジョブ要求数の上限エラー</summary>
        IWSSSendJobRequestMaxError,

        /// <summary>不明なエラー</summary>
        EnumUnKnoWN,

        /// <summary>空のファイル (PDF変換)</summary>
        EmptyFile,

        /// <summary>ソフトロックファイルが存在する (PDF変換)</summary>
        ExistSoftLockFile,

        /// <summary>中断した (PDF変換)</summary>
        Suspend,

        /// <summary>トレースのエラー (PDF変換)</summary>
        TraceError,

        /// <summary>トレースの警告 (PDF変換)</summary>
        TraceWarning,

        /// <summary>
        /// スキップした (エラーではない)
        /// </summary>
        Skip,

        /// <summary>
        /// チェックサムエラー (同じファイルがある)
        /// </summary>
        CheckSumErrorAlreadyExist,

        /// <summary>
        /// チェックサムエラー (ファイルが変更されていない)
        /// </summary>
        CheckSumErrorFileNoChange,

        /// <summary>
        /// 文書の保存エラー
        /// </summary>
        DocumentModelSaveError,

        /// <summary>
        /// 暗号化されたPDFは未対応
        /// </summary>
        EncryptionPdfNotSupport,

        /// <summary>
        /// 出力イメージの読み込みエラー
        /// </summary>
        ExportImageReadError,

        /// <summary>
        /// ファイルサイズの上限を超えた
        /// </summary>
        FileSizeLimitOver,

        /// <summary>
        /// ファイル形式の変換エラー
        /// </summary>
        FileTypeConvertError,

        /// <summary>
        /// 対応していないファイル形式
        /// </summary>
        FileTypeLimitOver,

        /// <summary>
        /// モジュールがない
        /// </summary>
        ModuleMissing,

        /// <summary>
        /// 履歴の対象がない
        /// </summary>
        NoHistoryTarget,

        /// <summary>
        /// 保護されたPDFは未対応
        /// </summary>
        ProtectionPdfNotSupport,

        /// <summary>
        /// パスワードが違う
        /// </summary>
        WrongPassword,

        /// <summary>
        /// パスワード入力の回数が上限を超えた
        /// </summary>
        PasswordLimitOver,

        /// <summary>
        /// パスワード入力をキャンセルした
        /// </summary>
        PasswordCancel,

        /// <summary>
        /// パスワード付きのファイル (展開できない)
        /// </summary>
        NeedPasswordFile,

        /// <summary>
        /// 形式の変換が必要 (変換して取り込む)
        /// </summary>
        NeedConvert,

        /// <summary>
        /// オリジナルファイルの事前取り込みが必要
        /// </summary>
        NeedPreImport,

        /// <summary>
        /// 開いている文書と同じファイル
        /// </summary>
        SameDocument,

        /// <summary>
        /// 読み取り専用のファイル
        /// </summary>
        ReadOnlyFile,

        /// <summary>
        /// 取り込みの上限を超えた
        /// </summary>
        ImportLimitOver,

        /// <summary>
        /// 変換がタイムアウトしたが継続を許可した (取り込みは続行)
        /// </summary>
        TimeoutAllow,

        /// <summary>
        /// ブロック番号タグを使用できない (取り込みは続行)
        /// </summary>
        CannotUseBlockNoTag,
    }
}
