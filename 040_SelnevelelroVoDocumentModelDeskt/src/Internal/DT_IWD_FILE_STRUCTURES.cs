using System;
using System.Runtime.InteropServices;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.AnnotationConverter.Internal
{
    #region アノテーションファイル構造体

    /// <summary>
    /// インデックスファイルのファイルヘッダー
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct DT_INDEX_FILEHEADER
    {
        /// <summary>ファイル識別子（CDtIwdAnnotation.IDENTIFER_NUM バイト）</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string Identifier;

        /// <summary>ファイルバージョン</summary>
        public uint FileVersion;

        /// <summary>インデックスレコード数</summary>
        public uint DataNumber;
    }

    /// <summary>
    /// インデックスファイルのレコード（1オブジェクト分）
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct DT_INDEX_RECORD
    {
        /// <summary>データインデックス（DT_OBJECT_HEADER.Index と対応）</summary>
        public int DataIndex;

        /// <summary>データファイル内のレコード長（オブジェクトヘッダーを含む）</summary>
        public uint RecordSize;

        /// <summary>オブジェクトのカテゴリ（CDtConstants.PMCATEGORY_～）</summary>
        public short ObjectCategory;

        /// <summary>オブジェクトのタイプ（EL_DT_PMTYPE）</summary>
        public short ObjectType;
    }

    /// <summary>
    /// データファイルのファイルヘッダー
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct DT_DATA_FILEHEADER
    {
        /// <summary>ファイル識別子（CDtIwdAnnotation.IDENTIFER_NUM バイト）</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string Identifier;

        /// <summary>ファイルバージョン</summary>
        public uint FileVersion;
    }

    /// <summary>
    /// データファイルのオブジェクトヘッダー
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct DT_OBJECT_HEADER
    {
        /// <summary>データインデックス（DT_INDEX_RECORD.DataIndex と対応）</summary>
        public int Index;
    }

    /// <summary>
    /// データファイルのオブジェクトコモン
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct DT_OBJECT_COMMON
    {
        /// <summary>オブジェクトバージョン（1の位：偶数=MBCS、奇数=UNICODE）</summary>
        public uint Version;

        /// <summary>オブジェクト（アノテーション）ID</summary>
        public int Id;
    }

    #endregion

    #region ページマーク種別

    /// <summary>
    /// ページマークのタイプ（DT_INDEX_RECORD.ObjectType の値）
    /// </summary>
    internal enum EL_DT_PMTYPE : short
    {
        /// <summary>透かし（テキスト）</summary>
        WATERMARK_TEXT = CDtConstants.PM_TYPE_WATERMARK_TEXT,

        /// <summary>透かし（画像）</summary>
        WATERMARK_IMAGE = CDtConstants.PM_TYPE_WATERMARK_IMAGE,

        /// <summary>ヘッダー</summary>
        HEADER = CDtConstants.PM_TYPE_HEADER,

        /// <summary>フッター</summary>
        FOOTER = CDtConstants.PM_TYPE_FOOTER,

        /// <summary>テキスト</summary>
        TEXT = CDtConstants.PM_TYPE_TEXT,

        /// <summary>メモ</summary>
        MEMO = CDtConstants.PM_TYPE_MEMO,

        /// <summary>蛍光ペン</summary>
        MARKER = CDtConstants.PM_TYPE_MARKER,

        /// <summary>直線</summary>
        LINE = CDtConstants.PM_TYPE_LINE,

        /// <summary>四角形</summary>
        RECT = CDtConstants.PM_TYPE_RECT,

        /// <summary>角丸四角形</summary>
        ROUND_RECT = CDtConstants.PM_TYPE_ROUNDRECT,

        /// <summary>円(楕円)</summary>
        CIRCLE = CDtConstants.PM_TYPE_CIRCLE,

        /// <summary>画像</summary>
        IMAGE = CDtConstants.PM_TYPE_IMAGE,

        /// <summary>長方形枠以外マスク</summary>
        RECT_MASK = CDtConstants.PM_TYPE_RECTMASK,

        /// <summary>楕円枠以外マスク</summary>
        CIRCLE_MASK = CDtConstants.PM_TYPE_CIRCLEMASK,

        /// <summary>タブ文字列</summary>
        TAB_STRING = CDtConstants.PM_TYPE_TAB_STRING,

        /// <summary>冊子面付用の罫線</summary>
        BORDER = CDtConstants.PM_TYPE_BORDERLINE,

        /// <summary>EXTRAタグ（テキスト）</summary>
        EXTRA_TEXT = CDtConstants.PM_TYPE_EXTRA_TEXT,

        /// <summary>EXTRAタグ（画像）</summary>
        EXTRA_IMAGE = CDtConstants.PM_TYPE_EXTRA_IMAGE,

        /// <summary>EXTRAタグ（塗りつぶし）</summary>
        EXTRA_FILL = CDtConstants.PM_TYPE_EXTRA_FILL,

        /// <summary>面付け：トンボ</summary>
        BLEED_MARK = CDtConstants.PM_TYPE_BLEED_MARK,

        /// <summary>面付け：面番号</summary>
        FACE_OPTION = CDtConstants.PM_TYPE_FACE_OPTION,
    }

    #endregion
}
