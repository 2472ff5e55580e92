namespace Selnevel.elroVo.Common.Scan.Twain
{
    /// <summary>
    /// スキャンパラメータの出力ファイル形式。スキャン設定ファイルには名前で保存される。
    /// スキャンヘルパーはCDtScanParametersに持つだけで値を読み書きしない。
    /// </summary>
    public enum DtStorageFormatType
    {
        /// <summary>ドキュメント (既定値)</summary>
        Binder,

        /// <summary>PDF</summary>
        PDF,

        /// <summary>サーチャブルPDF</summary>
        SPdf,

        /// <summary>Word</summary>
        Word,

        /// <summary>Excel</summary>
        Excel,

        /// <summary>TIFF</summary>
        Tiff,

        /// <summary>マルチページTIFF</summary>
        MultiPageTiff,

        /// <summary>JPEG</summary>
        Jpeg,

        /// <summary>データソースの形式 (設定画面ではPDFとして表示する)</summary>
        DATASOURCE,

        /// <summary>キャプチャ出力先 (進捗バー付きダイアログで結合する)</summary>
        DTarget,

        /// <summary>キャプチャ出力先 (進捗バー付きダイアログで結合する)</summary>
        iLinkMp4,

        /// <summary>キャプチャ出力先 (進捗バー付きダイアログで結合する)</summary>
        PdfCenter,
    }

    /// <summary>
    /// スキャンパラメータのファイル名指定形式。スキャン設定ファイルには名前で保存される。
    /// スキャンヘルパーはCDtScanParametersに持つだけで値を読み書きしない。
    /// </summary>
    public enum DtDocumentNameType
    {
        /// <summary>現在の日時 (既定値)</summary>
        CurrentDate,

        /// <summary>指定ファイル名 + 開始番号</summary>
        TextNumber,
    }

    /// <summary>
    /// スキャンパラメータの画像整列方法。スキャン設定ファイルには名前で保存される。
    /// スキャンヘルパーはCDtScanParametersに持つだけで値を読み書きしない。
    /// </summary>
    public enum DtImageOrderType
    {
        /// <summary>先頭から (既定値)</summary>
        FromFirst,

        /// <summary>最後から (逆順)</summary>
        FromLast,
    }

    /// <summary>
    /// スキャンパラメータの保存オプション。スキャン設定ファイルには名前で保存される。
    /// スキャンヘルパーはCDtScanParametersに持つだけで値を読み書きしない。
    /// </summary>
    public enum DtSaveOptionType
    {
        /// <summary>全ページを1ファイル (既定値)</summary>
        AllPage,

        /// <summary>1ページごとに1ファイル</summary>
        EachPage,

        /// <summary>指定ページ数ごとに1ファイル</summary>
        SpecifiedPage,
    }

    /// <summary>
    /// スキャンパラメータの原稿送り方向の指定。スキャン設定ファイルには名前で保存される。
    /// スキャンヘルパーはCDtScanParametersに持つだけで値を読み書きしない。
    /// </summary>
    public enum DtImageRotateType
    {
        /// <summary>回転しない (既定値)</summary>
        NoRotate,

        /// <summary>1枚おきに180度回転する</summary>
        OnceAndOnce,
    }
}
