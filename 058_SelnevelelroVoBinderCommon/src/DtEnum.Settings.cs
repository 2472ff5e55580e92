using System;

/// <summary>
/// The Binder common
/// </summary>
namespace Selnevel.elroVo.Binder.Common
{
    /// <summary>
    /// 属性の設定対象（文書/章/ページ）。CDtAttributeInformation はフラグとして合成します。
    /// </summary>
    [Flags]
    public enum DtAttributeTarget
    {
        /// <summary>
        /// 設定対象なし
        /// </summary>
        None = 0,

        /// <summary>
        /// 文書
        /// </summary>
        Document = 1,

        /// <summary>
        /// 章
        /// </summary>
        Chapter = 2,

        /// <summary>
        /// ページ
        /// </summary>
        Page = 4,

        /// <summary>
        /// 印刷
        /// </summary>
        Print = 8
    }

    /// <summary>
    /// 属性のプロパティ（属性情報テーブルの各行に付くフラグ）
    /// </summary>
    [Flags]
    public enum DtAttributeProperty
    {
        /// <summary>
        /// 指定なし
        /// </summary>
        NoSetting = 0,

        /// <summary>
        /// 面付け後に有効な属性
        /// </summary>
        Layouted = 1,

        /// <summary>
        /// ページ単位で設定可能な属性
        /// </summary>
        PageSettings = 2,

        /// <summary>
        /// 製本印刷では無効な属性
        /// </summary>
        InvalidBooklet = 4,

        /// <summary>
        /// 製本印刷でのみ有効な属性
        /// </summary>
        ValidBooklet = 8,

        /// <summary>
        /// 用紙方向に依存する属性
        /// </summary>
        DependPaperOrient = 16
    }

    /// <summary>
    /// ヘッダ・フッタのマクロ書式
    /// </summary>
    public enum DtHeaderFooterMacroFormat
    {
        /// <summary>
        /// ページ番号
        /// </summary>
        PageNo = 0,

        /// <summary>
        /// ページ番号（ハイフン付き）
        /// </summary>
        PageNoWithHyphen = 1,

        /// <summary>
        /// ページ番号と総ページ数
        /// </summary>
        PageNoAndTotalPages = 2,

        /// <summary>
        /// 章番号と章内ページ番号
        /// </summary>
        ChapterNoAndPageNoInChapter = 3,

        /// <summary>
        /// 章名
        /// </summary>
        ChapterName = 4,

        /// <summary>
        /// 章名と章内ページ番号
        /// </summary>
        ChapterNameAndPageNoInChapter = 5,

        /// <summary>
        /// 文書名
        /// </summary>
        DocumentName = 6,

        /// <summary>
        /// 短い日付
        /// </summary>
        ShortDate = 7,

        /// <summary>
        /// 長い日付
        /// </summary>
        LongDate = 8
    }

    /// <summary>
    /// ヘッダ・フッタの設定種別
    /// </summary>
    public enum DtHeaderFooterSettingType
    {
        /// <summary>
        /// 設定なし
        /// </summary>
        None = 0,

        /// <summary>
        /// 文書全体で一つの設定
        /// </summary>
        EntireDocument = 1,

        /// <summary>
        /// 章ごとの設定
        /// </summary>
        EveryChapter = 2,

        /// <summary>
        /// 自動(IWD)
        /// </summary>
        DtAuto = 3,

        /// <summary>
        /// 手動(IWD)
        /// </summary>
        DtManual = 4,

        /// <summary>
        /// ユーザー定義(プリセットから選んだヘッダ・フッタ)
        /// </summary>
        Custom = 5
    }

    /// <summary>
    /// ヘッダ・フッタのプリセットの設定位置
    /// </summary>
    public enum DtHeaderFooterSettingPosition
    {
        /// <summary>
        /// 印刷ページのヘッダ
        /// </summary>
        LayoutedPageHeader = 0,

        /// <summary>
        /// 印刷ページのフッタ
        /// </summary>
        LayoutedPageFooter = 1,

        /// <summary>
        /// 文書ページのヘッダ
        /// </summary>
        DocumentPageHeader = 2,

        /// <summary>
        /// 文書ページのフッタ
        /// </summary>
        DocumentPageFooter = 3
    }

    /// <summary>
    /// ヘッダかフッタか
    /// </summary>
    public enum DtHeaderFooter
    {
        /// <summary>
        /// ヘッダ
        /// </summary>
        Header = 0,

        /// <summary>
        /// フッタ
        /// </summary>
        Footer = 1
    }

    /// <summary>
    /// ヘッダ・フッタの描画オプション
    /// </summary>
    [Flags]
    public enum DtHeaderFooterDrawOption
    {
        /// <summary>
        /// 指定なし
        /// </summary>
        None = 0,

        /// <summary>
        /// 文書の先頭ページに描画しない
        /// </summary>
        FirstPage = 1,

        /// <summary>
        /// 文書の最終ページに描画しない
        /// </summary>
        LastPage = 2,

        /// <summary>
        /// 章の先頭ページに描画しない
        /// </summary>
        FirstPageInChapter = 4
    }

    /// <summary>
    /// ヘッダ・フッタの番号形式
    /// </summary>
    public enum DtHeaderFooterNumberFormat
    {
        /// <summary>
        /// 指定なし
        /// </summary>
        None = 0,

        /// <summary>
        /// アラビア数字
        /// </summary>
        Arabia = 1,

        /// <summary>
        /// アラビア数字（先頭0埋め）
        /// </summary>
        ArabiaLeadingZero = 2,

        /// <summary>
        /// ローマ数字（大文字）
        /// </summary>
        RomanianCapital = 3,

        /// <summary>
        /// ローマ数字（小文字）
        /// </summary>
        RomanianSmall = 4,

        /// <summary>
        /// アルファベット（大文字）
        /// </summary>
        AlphabetCapital = 5,

        /// <summary>
        /// アルファベット（小文字）
        /// </summary>
        AlphabetSmall = 6,

        /// <summary>
        /// 縦中横の数字（左から右、先頭0なし）
        /// </summary>
        LeftToRightNumberVerticallyWideningWithoutLeadingZero = 7,

        /// <summary>
        /// 縦中横の数字（右から左、先頭0なし）
        /// </summary>
        RightToLeftNumberVerticallyWideningWithoutLeadingZero = 8,

        /// <summary>
        /// 全角数字
        /// </summary>
        FullwidthDecimal = 9,

        /// <summary>
        /// 全角漢数字
        /// </summary>
        FullwidthIdeographicDecimal = 10,

        /// <summary>
        /// 数字(ピリオド付き、IWD)
        /// </summary>
        DtNumberWithPoint = 11,

        /// <summary>
        /// 全角数字(ピリオド付き、IWD)
        /// </summary>
        DtFullWidthNumberWithPoint = 12,

        /// <summary>
        /// タイ数字(IWD)
        /// </summary>
        DtDaedthong = 13,

        /// <summary>
        /// タイ語(IWD)
        /// </summary>
        DtThai = 14
    }

    /// <summary>
    /// ヘッダ・フッタの表示位置（旧形式の柱設定）
    /// </summary>
    public enum DtHeaderFooterPosition
    {
        /// <summary>
        /// 表示しない
        /// </summary>
        None = 0,

        /// <summary>
        /// ヘッダ左
        /// </summary>
        HeaderLeft = 1,

        /// <summary>
        /// ヘッダ中央
        /// </summary>
        HeaderCenter = 2,

        /// <summary>
        /// ヘッダ右
        /// </summary>
        HeaderRight = 3,

        /// <summary>
        /// フッタ左
        /// </summary>
        FooterLeft = 4,

        /// <summary>
        /// フッタ中央
        /// </summary>
        FooterCenter = 5,

        /// <summary>
        /// フッタ右
        /// </summary>
        FooterRight = 6
    }

    /// <summary>
    /// ヘッダ・フッタに表示する情報（旧形式の柱設定）
    /// </summary>
    public enum DtHeaderFooterSubject
    {
        /// <summary>
        /// ページ番号
        /// </summary>
        PageNumber = 0,

        /// <summary>
        /// 章名
        /// </summary>
        ChapterName = 1,

        /// <summary>
        /// 文書名
        /// </summary>
        DocumentName = 2,

        /// <summary>
        /// 任意文字列
        /// </summary>
        FreeText = 3
    }

    /// <summary>
    /// ページ番号の表示形式（旧形式の柱設定）
    /// </summary>
    public enum DtHeaderFooterPageNumberFormat
    {
        /// <summary>
        /// ページ番号のみ
        /// </summary>
        OnlyPage = 0,

        /// <summary>
        /// ハイフン付きページ番号
        /// </summary>
        PageInHyphen = 1,

        /// <summary>
        /// ページ番号と総ページ数
        /// </summary>
        PageSheet = 2
    }

    /// <summary>
    /// 目次の見出し記号
    /// </summary>
    public enum DtContentsHeaderSign
    {
        /// <summary>
        /// 付けない
        /// </summary>
        NotApplied = 0,

        /// <summary>
        /// 付ける
        /// </summary>
        Applied = 1
    }

    /// <summary>
    /// 目次のページ番号の種類
    /// </summary>
    public enum DtContentsPageNumbering
    {
        /// <summary>
        /// 文書ページ番号
        /// </summary>
        DocumentPageNumber = 0,

        /// <summary>
        /// 印刷ページ番号
        /// </summary>
        PrintPageNumber = 1,

        /// <summary>
        /// ファイルページ番号
        /// </summary>
        FilePageNumber = 2
    }

    /// <summary>
    /// 目次のリーダー線
    /// </summary>
    public enum DtContentsLeadLine
    {
        /// <summary>
        /// 付けない
        /// </summary>
        NotApplied = 0,

        /// <summary>
        /// 付ける
        /// </summary>
        Applied = 1
    }

    /// <summary>
    /// 目次の挿入位置
    /// </summary>
    public enum DtContentsInsertion
    {
        /// <summary>
        /// 先頭に挿入
        /// </summary>
        Insert = 0,

        /// <summary>
        /// 後ろに挿入
        /// </summary>
        Behind = 1
    }

    /// <summary>
    /// CDCT（印刷設定初期化）のモード
    /// </summary>
    public enum DtCdctMode
    {
        /// <summary>
        /// iWPM モード（印刷設定を初期化しない）
        /// </summary>
        Iwpm = 0,

        /// <summary>
        /// 基本初期化モード
        /// </summary>
        BasicInit = 1,

        /// <summary>
        /// 基本初期化モード（V3.01 モード）
        /// </summary>
        BasisToV301 = 2,

        /// <summary>
        /// デバイスモードを初期化する
        /// </summary>
        FactoryReset = 3
    }

    /// <summary>
    /// CDCT の対象プリンタ
    /// </summary>
    public enum DtCdctObjectPrinter
    {
        /// <summary>
        /// 対象プリンタなし（すべてのプリンタ）
        /// </summary>
        NoObjectPrinter = 0,

        /// <summary>
        /// 指定されたプリンタ
        /// </summary>
        SpecifiedPrinter = 1,

        /// <summary>
        /// Selnevelプリンタのみ
        /// </summary>
        SelnevelPrinterOnly = 2,

        /// <summary>
        /// すべてのプリンタ
        /// </summary>
        AllPrinter = 3
    }

    /// <summary>
    /// プレビューのクリッピングモード
    /// </summary>
    public enum DtClippingMode
    {
        /// <summary>
        /// クリッピングしない
        /// </summary>
        None = 0,

        /// <summary>
        /// 印刷可能領域でクリッピングする
        /// </summary>
        PrintableArea = 1,

        /// <summary>
        /// 原稿の印刷可能領域に合わせてクリッピングする
        /// </summary>
        ManuscriptPrintableAreaAccordance = 2
    }

    /// <summary>
    /// フォントスタイル
    /// </summary>
    [Flags]
    public enum DtFontStyle
    {
        /// <summary>
        /// 標準
        /// </summary>
        Normal = 0,

        /// <summary>
        /// 太字
        /// </summary>
        Bold = 1,

        /// <summary>
        /// 斜体
        /// </summary>
        Italic = 2
    }

    /// <summary>
    /// 混在用紙（値は DtPaperSize の混在用紙と同じ）
    /// </summary>
    public enum DtMixedPaper
    {
        /// <summary>
        /// A4/A3 混在
        /// </summary>
        MixedPaperA4A3 = DtPaperSize.MixedPaperA4A3,

        /// <summary>
        /// B5/B4 混在
        /// </summary>
        MixedPaperB5B4 = DtPaperSize.MixedPaperB5B4,

        /// <summary>
        /// LTR/11x17 混在
        /// </summary>
        MixedPaperLTR1117 = DtPaperSize.MixedPaperLTR1117,

        /// <summary>
        /// LTR/LGL 混在
        /// </summary>
        MixedPaperLTRLGL = DtPaperSize.MixedPaperLTRLGL
    }

    /// <summary>
    /// 混在用紙を構成する用紙
    /// </summary>
    public enum DtComponentMixedPaper
    {
        /// <summary>
        /// 混在用紙でない
        /// </summary>
        None = 0,

        /// <summary>
        /// 小さい方の用紙
        /// </summary>
        SmallPaper = 1,

        /// <summary>
        /// 大きい方の用紙
        /// </summary>
        LargePaper = 2
    }

    /// <summary>
    /// 混在用紙のとじ位置のパターン
    /// </summary>
    public enum DtBindLocationPattern
    {
        /// <summary>
        /// 大小の用紙で異なる辺をとじる
        /// </summary>
        DifferentEdge = 0,

        /// <summary>
        /// 大小の用紙で同じ辺をとじる
        /// </summary>
        SameEdge = 1
    }

    /// <summary>
    /// 折りの属性
    /// </summary>
    public enum DtFolding
    {
        /// <summary>
        /// 折りなし
        /// </summary>
        Off = 0,

        /// <summary>
        /// 二つ折り
        /// </summary>
        TwoFold = 1,

        /// <summary>
        /// 内三つ折り
        /// </summary>
        CFold = 2,

        /// <summary>
        /// Z折り
        /// </summary>
        ZFold = 3,

        /// <summary>
        /// 観音折り
        /// </summary>
        FourFold = 4,

        /// <summary>
        /// 中折り
        /// </summary>
        SaddleFold = 5,

        /// <summary>
        /// 外三つ折り
        /// </summary>
        OuterThreeFold = 6,

        /// <summary>
        /// 中折りあり左右２
        /// </summary>
        HalfDoubleParallel = 7,

        /// <summary>
        /// 中折りあり左右２クロス
        /// </summary>
        HalfDoubleCross = 8,

        /// <summary>
        /// ３折りクロス
        /// </summary>
        TripleCross = 9,

        /// <summary>
        /// すき間なし折り
        /// </summary>
        Nogapless = 10,

        /// <summary>
        /// 折りあり
        /// </summary>
        FoldOn = 11,

        /// <summary>
        /// 温度異常
        /// </summary>
        TemperatureAbnormal = 12,

        /// <summary>
        /// 中とじ
        /// </summary>
        SADDLESTITCH = 13,

        /// <summary>
        /// 中とじ(三つ折り)
        /// </summary>
        SADDLESTITCH_THREE = 14,

        /// <summary>
        /// 自動
        /// </summary>
        Auto = 15,

        /// <summary>
        /// 製本（綴じ）
        /// </summary>
        Breading = 16,

        /// <summary>
        /// Ａ４一回折
        /// </summary>
        GATEFOLD = 17,

        /// <summary>
        /// タイト
        /// </summary>
        HARD_COVER = 18,

        /// <summary>
        /// 2枚から差し込み
        /// </summary>
        Insert_from_2_Sheets = 19,

        /// <summary>
        /// 丸め折り対応
        /// </summary>
        ROUND_FOLD_SUPPORT = 20,

        /// <summary>
        /// ホワイトタイ
        /// </summary>
        WHITE_TIE = 21,

        /// <summary>
        /// 1枚から巻き
        /// </summary>
        Wrap_from_1_Sheet = 22,

        /// <summary>
        /// 2枚から巻き
        /// </summary>
        Wrap_from_2_Sheets = 23
    }

    /// <summary>
    /// パンチの属性
    /// </summary>
    public enum DtHolePunch
    {
        /// <summary>
        /// 未指定
        /// </summary>
        NoAssign = -1,

        /// <summary>
        /// パンチなし
        /// </summary>
        Off = 0,

        /// <summary>
        /// 2穴
        /// </summary>
        TwoHoles = 1,

        /// <summary>
        /// 3穴（右）
        /// </summary>
        ThreeHolesRight = 2,

        /// <summary>
        /// 3穴（上）
        /// </summary>
        ThreeHolesTop = 3,

        /// <summary>
        /// 4穴
        /// </summary>
        FourHoles = 4,

        /// <summary>
        /// 中とじ
        /// </summary>
        SaddleBind = 5,

        /// <summary>
        /// 12穴（上）
        /// </summary>
        TwelveHolesTop = 6,

        /// <summary>
        /// 地域別の穴
        /// </summary>
        RegionalHole = 7,

        /// <summary>
        /// 穴あけあり(IWD)
        /// </summary>
        Punch = 8
    }
}
