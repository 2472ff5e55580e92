using System;

namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    /// <summary>
    /// 編集テキストのフォントスタイル（太字・斜体のビットの組み合わせ）。
    /// </summary>
    [Flags]
    public enum DtPdfFontStyle
    {
        /// <summary>標準</summary>
        None = 0,
        /// <summary>太字</summary>
        Bold = 1,
        /// <summary>斜体</summary>
        Italic = 2,
        /// <summary>太字斜体</summary>
        BoldItalic = Bold | Italic,
    }

    /// <summary>
    /// ヘッダ・フッタ領域にあるオブジェクトの種類。
    /// </summary>
    public enum CDtHFObjectType
    {
        /// <summary>その他</summary>
        Others,
        /// <summary>テキスト</summary>
        Text,
        /// <summary>画像</summary>
        Image,
        /// <summary>ロゴ</summary>
        Logo,
    }

    /// <summary>
    /// ページ画像作成時の警告。
    /// </summary>
    [Flags]
    public enum DtPdfPageImageWarning
    {
        /// <summary>警告なし</summary>
        None = 0,
        /// <summary>不正なフォントがあった</summary>
        InvalidFont = 1,
        /// <summary>作成できないデータがあった</summary>
        UncreatableData = 2,
    }

    /// <summary>
    /// PDFオブジェクトの種類（UI向け）。
    /// </summary>
    public enum PDFObjectTypeIF
    {
        /// <summary>テキスト・グループ・ベイツ番号以外のオブジェクト</summary>
        Object,
        /// <summary>テキスト</summary>
        Text,
        /// <summary>グループ</summary>
        Group,
        /// <summary>ベイツ番号</summary>
        Bates,
    }

    /// <summary>
    /// コピーしたデータの種類。
    /// </summary>
    public enum DtPdfCopiedDataState
    {
        /// <summary>コピーしたデータなし</summary>
        None,
        /// <summary>注釈</summary>
        Annotation,
        /// <summary>ページオブジェクト</summary>
        Object,
    }

    /// <summary>
    /// 例外をスローする条件。
    /// </summary>
    public enum DtThrowErrorType
    {
        /// <summary>指定したエラーコードのときだけスローする</summary>
        Include,
        /// <summary>指定したエラーコード以外のときにスローする</summary>
        Except,
    }

    /// <summary>
    /// ページ同士の結合方法。
    /// </summary>
    internal enum MergeType
    {
        /// <summary>結合できない</summary>
        Unmergeable,
        /// <summary>はみ出して結合する</summary>
        Overflow,
        /// <summary>余白を詰めて結合する</summary>
        SpaceCompress,
    }

    /// <summary>
    /// ヘッダ・フッタ検出の状態。
    /// </summary>
    internal enum HFDetectionState
    {
        /// <summary>未検出</summary>
        NoDetectionPerformed,
        /// <summary>ヘッダ・フッタあり</summary>
        HasHeaderFooter,
        /// <summary>ヘッダ・フッタなし</summary>
        HasNoHeaderFooter,
    }

    /// <summary>
    /// オブジェクトのページに対する位置。
    /// </summary>
    internal enum ObjectLoc
    {
        /// <summary>ページ内</summary>
        Inside,
        /// <summary>ページ外</summary>
        Outside,
    }
}
