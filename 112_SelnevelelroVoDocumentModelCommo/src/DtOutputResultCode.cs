namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    /// 出力結果コード。数値はそのまま出力結果のリターンコードとして使われます。
    /// </summary>
    public enum DtOutputResultCode
    {
        /// <summary>成功</summary>
        Success = 0,

        /// <summary>エラー</summary>
        Error = 1,

        /// <summary>キャンセル</summary>
        Cancel = 2,

        /// <summary>ライブラリ例外(CIwException)によるエラー</summary>
        IwExceptionError = 3,

        /// <summary>メモリ不足</summary>
        OutOfMemory = 4,

        /// <summary>SPDFの上限ページサイズ超過</summary>
        OverSPdfLimitPageSize = 5,

        /// <summary>システムエラー(原因を特定できないエラー)</summary>
        SystemError = 6,

        /// <summary>PDF/Aの作成エラー</summary>
        ErrorOfPdfA = 7,

        /// <summary>ディスクの空き容量不足</summary>
        NoSpaceOnDisk = 8,

        /// <summary>PDFライブラリのメモリ不足</summary>
        NotEnoughMemory = 9,

        /// <summary>PDFライブラリのヒープ上限によるメモリ不足</summary>
        HeapLimitNotEnoughMemory = 10,

        /// <summary>出力データのエラー</summary>
        ErrorOfOutputData = 11,

        /// <summary>ファイルにアクセスできない</summary>
        CannotAccessFile = 12,

        /// <summary>ファイルパスが長すぎる</summary>
        FilePathIsTooLong = 13,

        /// <summary>不正なフォントを含む(出力は継続)</summary>
        ContainsInvalidFont = 14,

        /// <summary>装飾の出力に失敗したが継続する</summary>
        OutputDecorationContinue = 15,

        /// <summary>バリアブルテキストの出力に失敗したが継続する</summary>
        OutputVariableTextContinue = 16,

        /// <summary>バリアブル画像の出力に失敗したが継続する</summary>
        OutputVariableImageContinue = 17,

        /// <summary>マルチシート分離の出力に失敗した</summary>
        FailMultiSheetDetachment = 18,

        /// <summary>継続できるエラー</summary>
        CanContinue = 19,

        /// <summary>処理がタイムアウトした</summary>
        ProcessIsTimedOut = 20,

        /// <summary>マルチビューの出力に失敗した</summary>
        FailMultiView = 21,

        /// <summary>マルチパラレルビューの出力に失敗した</summary>
        FailMultiParallelView = 22,

        /// <summary>マルチオーバーレイビューの出力に失敗した</summary>
        FailMultiOverlayView = 23,

        /// <summary>DTDファイルからの追加が範囲外</summary>
        AddFromDtdFileOutOfRange = 24,

        /// <summary>更新するテンプレート番号が範囲外</summary>
        UpdateTemplateNumberOutOfRange = 25,

        /// <summary>印刷処理の回数エラー</summary>
        PrintProcessFrequencyError = 26,

        /// <summary>PDFインデックスファイルが見つからない</summary>
        PdfIndexFileNotFound = 27,

        /// <summary>PieceInfoの追加</summary>
        AddPieceInfo = 28,

        /// <summary>重ね合わせファイルのパスが不正</summary>
        InvalidSuperimposeFilePath = 29,

        /// <summary>上書きに失敗した</summary>
        OverwriteFilePathFailed = 30,

        /// <summary>対象の拡張データを削除する権限がない</summary>
        FileNoAuthorityDeleteExtensionData = 31,

        /// <summary>ライセンス拡張データを編集する権限がない</summary>
        FileNoAuthorityEditLicenceExtension = 32,

        /// <summary>重ね合わせファイルと合成したPDFはPDF/A-1bで出力できない</summary>
        CanNotExportPdfWithSuperimposeFileWhenPdfA1b = 33,

        /// <summary>一時ファイルの作成に失敗した</summary>
        CreateTempFileFailed = 34,
    }
}
