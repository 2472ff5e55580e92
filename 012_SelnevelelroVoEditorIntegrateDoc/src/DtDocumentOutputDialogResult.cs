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
        GeneralError = 27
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
