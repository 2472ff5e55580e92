namespace Selnevel.elroVo.Editor.Integrate.DocumentOutput
{
    /// <summary>
    ///  文書出力共通処理実行後の返却値
    /// </summary>
    public enum DtCommandLineOutputResult
    {
        #region フィールド

        /// <summary>
        /// 初期値（指示なし）
        /// </summary>
        None = 0,

        /// <summary>
        /// 成功
        /// </summary>
        Success = 1,

        /// <summary>
        /// キャンセル
        /// </summary>
        Cancel = 2,

        /// <summary>
        /// エディタで印刷ダイアログを表示する文書が作成された
        /// </summary>
        ShowEditorDocumentCreated = 3,

        /// <summary>
        /// 印刷処理が失敗した
        /// </summary>
        PrintProcessError = 4,

        /// <summary>
        /// メモリ不足
        /// </summary>
        OutOfMemoryError = 5,

        /// <summary>
        /// 無効なプリンタ指定がされた場合
        /// </summary>
        InvalidPrinterError = 6,

        /// <summary>
        /// 文書定義を取得できない場合
        /// </summary>
        CannotReadTemplateError = 7,

        /// <summary>
        /// サイレント印刷でキャンセルになるケース（可変情報あり）
        /// </summary>
        SilentPrintCancelByVariableField = 8,

        /// <summary>
        /// サイレント印刷でキャンセルになるケース（テンプレート不一致）
        /// </summary>
        SilentPrintCancelByTemplateConflict = 9,

        /// <summary>
        /// サイレント印刷でキャンセルになるケース（IWDのバージョンが対応していない場合）
        /// </summary>
        SilentPrintCancelByUnsupportedVersionIwd = 10,

        /// <summary>
        /// サイレント印刷でキャンセルになるケース（紐づいている電子決裁文書が対応していない場合）
        /// </summary>
        SilentPrintCancelByUnsupportedAnnData = 11,

        /// <summary>
        /// サイレント印刷でキャンセルになるケース（付箋の座標を変更しなければならない場合）
        /// </summary>
        SilentPrintCancelByNeedPieceInfoConversion = 12,

        /// <summary>
        /// サイレント印刷でキャンセルになるケース（Excel文書取り込み時にPassword付きだった場合）
        /// </summary>
        SilentPrintCancelByPassword = 13,

        /// <summary>
        /// サイレント印刷で起こりうるpdf取り込みによるエラーケース（普通のエラー）
        /// </summary>
        SilentPrintImportErrorByFailed = 14,

        /// <summary>
        /// サイレント印刷で起こりうるpdf取り込みによるエラーケース（(出力先フォルダへのアクセス権限がない場合)
        /// </summary>
        SilentPrintImportErrorByUnautorizedAccess = 15,

        /// <summary>
        /// サイレント印刷で起こりうるpdf取り込みによるエラーケース（(Acrobat8~のライターが存在しない場合)
        /// </summary>
        SilentPrintImportErrorByWriterNotFound = 16,

        /// <summary>
        /// サイレント印刷で起こりうるpdf取り込みによるエラーケース（未対応文書)
        /// </summary>
        SilentPrintImportErrorByNotSupported = 17,

        /// <summary>
        /// サイレント印刷で起こりうるpdf取り込みによるエラーケース（すでにユーザーがEditor等でライターを開いていた場合)
        /// </summary>
        SilentPrintImportErrorByAlreadyOpened = 18,

        /// <summary>
        /// サイレント印刷で起こりうるpdf取り込みによるエラーケース（編集不可の暗号化文書)
        /// </summary>
        SilentPrintImportErrorByUnsupportedSecurityPdf = 19,

        /// <summary>
        /// サイレント印刷で起こりうるpdf取り込みによるエラーケース（オブジェクト数が125以上)
        /// </summary>
        SilentPrintImportErrorByObjectOver = 20,

        /// <summary>
        /// サイレント印刷で起こりうるpdf取り込みによるエラーケース（ライターの起動に時間をかけすぎている場合)
        /// </summary>
        SilentPrintImportErrorByBusyWriter = 21,

        /// <summary>
        /// サイレント印刷で起こりうるpdf取り込みによるエラーケース（OverMaxPath)
        /// </summary>
        SilentPrintImportErrorByOverMaxPath = 22,

        /// <summary>
        /// サイレント印刷で起こりうるpdf取り込みによるエラーケース（FileNotFound)
        /// </summary>
        SilentPrintImportErrorByFileNotFound = 23,

        /// <summary>
        /// サイレント印刷で起こりうるpdf取り込みによるエラーケース（ページサイズ制限オーバーのページがあった場合）
        /// </summary>
        SilentPrintImportErrorByOverMaxPageSize = 24,

        /// <summary>
        /// サイレント印刷で起こりうるpdf取り込みによるエラーケース（.Netプログラミングサポートがインストールされていない場合）
        /// </summary>
        SilentPrintImportErrorByDotNetProgrammingSupportIsNotInstalled = 25,

        /// <summary>
        /// サイレント印刷で起こりうるpdf取り込みによるエラーケース（ファイルアクセス権限ない場合）
        /// </summary>
        SilentPrintImportErrorByFileAccessFailed = 26,

        /// <summary>
        /// 一般エラー
        /// </summary>
        GeneralError = 27,

        /// <summary>
        /// パスワードの有効期限切れ
        /// </summary>
        NG_INVALID_PASSWORD_EXPIRED = 28,

        /// <summary>
        /// 取り込み失敗 (メッセージボックスの表示が必要)
        /// </summary>
        NG_IMPORT_MESSAGE_BOX = 29,

        /// <summary>
        /// 取り込み失敗 (本文データなし)
        /// </summary>
        NG_IMPORT_DataLost = 30,

        /// <summary>
        /// 取り込み失敗 (ページ数超過)
        /// </summary>
        NG_IMPORT_TOO_MANY_PAGE = 31,

        /// <summary>
        /// 出力エラー (ページ数超過)
        /// </summary>
        NG_OUTPUT_ECOSYSTEM_ErrDoForTooManyPages = 32,

        /// <summary>
        /// 出力エラー (データエラー)
        /// </summary>
        NG_OUTPUT_ECOSYSTEM_ErrDoDataError = 33,

        /// <summary>
        /// 出力エラー (メモリ不足)
        /// </summary>
        NG_OUTPUT_ECOSYSTEM_ErrDoForMemory = 34,

        /// <summary>
        /// バックグラウンド出力エラー (ページ数超過)
        /// </summary>
        NG_OUTPUT_ECOSYSTEM_BackgroundErrDoForTooManyPages = 35,

        /// <summary>
        /// バックグラウンド出力エラー (データエラー)
        /// </summary>
        NG_OUTPUT_ECOSYSTEM_BackgroundErrDoDataError = 36,

        /// <summary>
        /// バックグラウンド出力エラー (メモリ不足)
        /// </summary>
        NG_OUTPUT_ECOSYSTEM_BackgroundErrDoForMemory = 37,

        /// <summary>
        /// 出力エラー (不明)
        /// </summary>
        NG_OUTPUT_ECOSYSTEM_ErrDoErrUnknown = 38,

        /// <summary>
        /// バックグラウンド出力エラー (不明)
        /// </summary>
        NG_OUTPUT_ECOSYSTEM_BackgroundErrDoErrUnknown = 39,

        /// <summary>
        /// 出力エラー (印刷枚数超過)
        /// </summary>
        NG_OUTPUT_ECOSYSTEM_ErrDoForOverPrinting = 40,

        /// <summary>
        /// 出力エラー (PS エラー)
        /// </summary>
        NG_OUTPUT_ECOSYSTEM_ErrDoForPSError = 41,

        /// <summary>
        /// 出力エラー (PM エラー)
        /// </summary>
        NG_OUTPUT_ECOSYSTEM_ErrDoForPMError = 42,

        /// <summary>
        /// 出力エラー (認証エラー)
        /// </summary>
        NG_OUTPUT_ECOSYSTEM_ErrDoForAuthorizationError = 43,

        /// <summary>
        /// 出力エラー (内部処理エラー)
        /// </summary>
        NG_OUTPUT_ECOSYSTEM_ErrDoForInternalProcessError = 44,

        /// <summary>
        /// 一部のファイルだけ取り込んで完了
        /// </summary>
        COMPLETE_PARTIALLY_IMPORT = 45
        #endregion フィールド
    }

    /// <summary>
    /// 文書出力ファイルタイプ
    /// </summary>
    internal enum DtExportFileType
    {
        #region フィールド

        /// <summary>
        /// 未指定
        /// </summary>
        None = 0,

        /// <summary>
        /// PDF
        /// </summary>
        PDF = 1,

        /// <summary>
        /// Word
        /// </summary>
        WORD = 2,

        /// <summary>
        /// Image
        /// </summary>
        IMAGE = 3,

        /// <summary>
        /// Excel
        /// </summary>
        EXCEL = 4
        #endregion フィールド
    }

    /// <summary>
    /// 文書出力画像タイプ
    /// </summary>
    public enum DtExportImageType
    {
        #region フィールド

        /// <summary>
        /// 未指定
        /// </summary>
        None = 0,

        /// <summary>
        /// TIFF
        /// </summary>
        Tiff = 1,

        /// <summary>
        /// JPEG
        /// </summary>
        Jpeg = 2
        #endregion フィールド
    }

    /// <summary>
    /// Check結果を伝えるデリゲート
    /// </summary>
    /// <param name="i_isOutput">   出力できる場合true</param>
    public delegate void DocumentOutputProgressChangedHandler(bool i_isOutput);
}
