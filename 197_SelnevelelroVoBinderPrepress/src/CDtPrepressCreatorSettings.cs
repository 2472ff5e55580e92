/*
 * Holds prepress adjustment settings as nullable properties, where null means "not specified", and
 * builds them from job print settings or by layering one settings set over another. ConvertFrom
 * reads each job attribute for which IsExistAttribute returns true into its matching property and
 * leaves the rest null. Merge copies a base set through the copy constructor, then overwrites only
 * the properties the second set actually holds. Object-valued properties such as MarginArea and
 * TabCustomData are assigned by reference, so copies and merge results can share those objects
 * with their inputs. ToString renders most properties on one line for logging, and ConvertFrom and
 * Merge log their start, their result and any exception before rethrowing it.
 */
using System;
using System.Globalization;
using System.Drawing;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;

namespace  Selnevel.elroVo.Binder.Prepress
{
    /// <summary>
    /// プリプレス調整時の情報格納クラス
    /// </summary>
    internal class CDtPrepressCreatorSettings
    {
        #region 定数定義

        /// <summary>
        /// ログ出力用のクラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtPrepressCreatorSettings";

        #endregion

        #region プロパティ

        /// <summary>用紙レイアウト</summary>
        public DtPageLayout? Layout { get; set; }

        /// <summary>ページレイアウト時のレイアウト順</summary>
        public DtPageLayoutOrder? LayoutOrder { get; set; }

        /// <summary>レイアウト行数</summary>
        public int? LayoutRows { get; set; }

        /// <summary>レイアウト列数</summary>
        public int? LayoutCols { get; set; }

        /// <summary>用紙サイズ</summary>
        public int? PaperSize { get; set; }

        /// <summary>プリントスタイル</summary>
        public DtPrintStyle? PrintStyle { get; set; }

        /// <summary>出力方向</summary>
        public DtPaperOrient? PaperOrient { get; set; }

        /// <summary>用紙の横幅</summary>
        public int? PaperWidth { get; set; }

        /// <summary>用紙の縦幅</summary>
        public int? PaperHeight { get; set; }

        /// <summary>綴じ位置</summary>
        public DtBindingLocation? BindingLocation { get; set; }

        /// <summary>印刷領域に対する等倍方法</summary>
        public DtScaleAccordingPrintArea? ScaleAccordingPrintArea { get; set; }

        /// <summary>印刷基準領域での等倍対象の領域</summary>
        public DtPrintAreaType? PrintAreaType { get; set; }
        
        /// <summary>印刷領域</summary>
        public Rectangle? PrintArea { get; set; }

        /// <summary>印刷基準領域となる余白領域</summary>
        public CDtMarginArea MarginArea { get; set; }

        /// <summary>原稿拡大率</summary>
        public int? ManuscriptScaleRate { get; set; }

        /// <summary>原稿の等倍判定</summary>
        public bool? IsManuscriptZoom { get; set; }

        /// <summary>製本の開き方向</summary>
        public DtBookOpening? BookOpening { get; set; }

        /// <summary>表カバー印刷有無</summary>
        public bool? FrontCover { get; set; }

        /// <summary>表カバー給紙方法</summary>
        public int? FrontCoverSource { get; set; }

        /// <summary>裏カバー印刷有無</summary>
        public bool? BackCover { get; set; }

        /// <summary>裏カバー給紙方法</summary>
        public int? BackCoverSource { get; set; }

        /// <summary>差し込み印刷有無</summary>
        public bool? InsertedSheet { get; set; }

        /// <summary>差し込み印刷給紙方法</summary>
        public int? InsertedSheetSource { get; set; }

        /// <summary>見出し紙有無</summary>
        public bool? TabPaper { get; set; }

        /// <summary>見出し紙給紙方法</summary>
        public int? TabPaperSource { get; set; }

        /// <summary>見出し紙フォーマット</summary>
        public DtTabPaperFormat? TabPaperFormat { get; set; }

        /// <summary>見出し紙の出力順</summary>
        public DtTabPaperOrder? TabPaperOrder { get; set; }

        /// <summary>自由見出し情報</summary>
        public CDtTabCustomData TabCustomData { get; set; }

        /// <summary>見出し紙印刷設定</summary>
        public CDtTabPrintSettings TabPrintSettings { get; set; }

        /// <summary>本文用給紙方法</summary>
        public int? PaperSource { get; set; }

        /// <summary>カラーモード</summary>
        public DtColorMode? ColorMode { get; set; }

        /// <summary>章扉の余白</summary>
        public DtChapterEnd? ChapterEnd { get; set; }

        /// <summary>本文サイズの印刷可能エリア</summary>
        public Rectangle? OriginalPrintableArea { get; set; }

        /// <summary>章扉印刷カラーモード</summary>
        public DtColorMode? ChapterColorMode { get; set; }

        /// <summary>長辺とじ左右入れ替え可能フラグ</summary>
        public bool? CanReverseHeaderFooterHorizontalPosition { get; set; }

        /// <summary>プリプレス変更フラグ</summary>
        public bool? IsChangePrepress { get; set; }

        /// <summary>原稿サイズ</summary>
        public Size? DocumentSize { get; set; }

        /// <summary>Nページレイアウトでのレイアウトページ総数</summary>
        public int? LayoutedPageNumber { get; set; }

        /// <summary>裏カバーの給紙指定</summary>
        public DtPaperOrderSelection? DecoretionPaperOrder { get; set; }

        /// <summary>用紙の横幅</summary>
        public int? LargePaperWidth { get; set; }

        /// <summary>用紙の縦幅</summary>
        public int? LargePaperHeight { get; set; }

        /// <summary>拡張サイズの印刷可能エリア</summary>
        public Rectangle? LargePrintableArea { get; set; }

        /// <summary>原稿方向による用紙向き混載の可否</summary>
        public bool? IsMixedPaperSizeDecisionByManuscript { get; set; }

        /// <summary>小冊子の原稿のクイック設定</summary>
        public DtBookletManuscriptAdjustment? BookletManuscriptAdjustment { get; set; }

        /// <summary>小冊子の綴じ代の幅</summary>
        public int? BindingMarginWidth { get; set; }

        /// <summary>原稿シフトのクイック設定</summary>
        public DtManuscriptAdjustment? ManuscriptAdjustment { get; set; }

        /// <summary>表カバー印刷方式</summary>
        public DtCoverPrintMode? FrontCoverPrintMode { get; set; }

        /// <summary>裏カバー印刷方式</summary>
        public DtCoverPrintMode? BackCoverPrintMode { get; set; }

        /// <summary>差し込み印刷方式</summary>
        public DtInsertSheetPrintMode? InsertedSheetPrintMode { get; set; }

        /// <summary>ステープルの有無</summary>
        public DtStaple? Staple { get; set; }

        /// <summary>小冊子のステープルの有無(3つ折り小冊子対応)</summary>
        public DtSubsetStapleState? SubsetStapleState { get; set; }

        /// <summary>捺印の有無</summary>
        public bool? Stamp { get; set; }

        /// <summary>ヘッダー・フッターにつけるページ情報をNページレイアウト実施時のページにするか</summary>
        public bool? HeaderFooterLayoutedPageChapter { get; set; }

        /// <summary>ヘッダーでNページレイアウト実施時のページにするか</summary>
        public bool? IsHeaderLayoutedPage { get; set; }
        
        /// <summary>フッターでNページレイアウト実施時のページにするか</summary>
        public bool? IsFooterLayoutedPage { get; set; }

        /// <summary>ヘッダーNページレイアウト実施時枚数制限をするか</summary>
        public bool? IsHeaderLayoutedPageCount { get; set; }

        /// <summary>フッターNページレイアウト実施時枚数制限をするか</summary>
        public bool? IsFooterLayoutedPageCount { get; set; }

        /// <summary>原稿の配置</summary>
        public DtManuscriptArrange? ManuscriptArrange { get; set; }

        /// <summary>原稿の配置の詳細値</summary>
        public CDtManuscriptArrangeOffset ManuscriptArrangeOffset { get; set; }

        /// <summary>境界線</summary>
        public DtBorderline? Borderline { get; set; }

        /// <summary>先頭ページの印刷</summary>
        public DtPrintFirstPage? PrintFirstPage { get; set; }

        /// <summary>最終ページの印刷</summary>
        public DtPrintLastPage? PrintLastPage { get; set; }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtPrepressCreatorSettings()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_prepressCreatorSettings">コピー元のプリプレス調整情報</param>
        public CDtPrepressCreatorSettings(CDtPrepressCreatorSettings i_prepressCreatorSettings)
        {
            // A null source is rejected before any property is read. The message is logged and the
            // exception is thrown at once. This constructor has no catch block of its own, so the
            // error is logged only once here. Merge checks its own arguments first, so it never
            // reaches this branch.
            if (i_prepressCreatorSettings == null)
            {
                var ex = new ArgumentNullException("i_prepressCreatorSettings");

                CDtDefines.LOGGER.LogError("{0}", ex.Message);
                throw ex;
            }

            // Each property is assigned exactly as it stands on the source, null included, so the
            // copy starts with the same filled and empty properties. Any property added to the
            // class must also be added to this list. If it is missing, every copy and every Merge
            // result starts with it null and keeps only what the merge set supplies.
            this.Layout = i_prepressCreatorSettings.Layout;
            this.LayoutOrder = i_prepressCreatorSettings.LayoutOrder;
            this.LayoutRows = i_prepressCreatorSettings.LayoutRows;
            this.LayoutCols = i_prepressCreatorSettings.LayoutCols;
            this.PaperSize = i_prepressCreatorSettings.PaperSize;
            this.PrintStyle = i_prepressCreatorSettings.PrintStyle;
            this.PaperOrient = i_prepressCreatorSettings.PaperOrient;
            this.PaperWidth = i_prepressCreatorSettings.PaperWidth;
            this.PaperHeight = i_prepressCreatorSettings.PaperHeight;
            this.BindingLocation = i_prepressCreatorSettings.BindingLocation;
            // BookOpening follows BindingLocation here, while the print-area, margin and zoom
            // properties declared between them are copied at the end. Order has no effect because
            // each assignment touches only its own auto-property. Checking the list against the
            // declarations by position will not line up, so check by name.
            this.BookOpening = i_prepressCreatorSettings.BookOpening;
            this.FrontCover = i_prepressCreatorSettings.FrontCover;
            this.FrontCoverSource = i_prepressCreatorSettings.FrontCoverSource;
            this.BackCover = i_prepressCreatorSettings.BackCover;
            this.BackCoverSource = i_prepressCreatorSettings.BackCoverSource;
            this.InsertedSheet = i_prepressCreatorSettings.InsertedSheet;
            this.InsertedSheetSource = i_prepressCreatorSettings.InsertedSheetSource;
            this.TabPaper = i_prepressCreatorSettings.TabPaper;
            this.TabPaperSource = i_prepressCreatorSettings.TabPaperSource;
            this.TabPaperFormat = i_prepressCreatorSettings.TabPaperFormat;
            this.TabPaperOrder = i_prepressCreatorSettings.TabPaperOrder;
            // TabCustomData holds an object reference (ConvertFrom reads it with 'as', which needs
            // a reference type). The copy and the source therefore point at the same object, and a
            // change made through either one shows in both.
            this.TabCustomData = i_prepressCreatorSettings.TabCustomData;
            this.TabPrintSettings = i_prepressCreatorSettings.TabPrintSettings;
            this.PaperSource = i_prepressCreatorSettings.PaperSource;
            this.ColorMode = i_prepressCreatorSettings.ColorMode;
            this.ChapterEnd = i_prepressCreatorSettings.ChapterEnd;
            // Rectangle and Size are value types, so the printable areas and the document size are
            // copied as independent values. Changing the copy's rectangle does not alter the
            // source's.
            this.OriginalPrintableArea = i_prepressCreatorSettings.OriginalPrintableArea;
            this.ChapterColorMode = i_prepressCreatorSettings.ChapterColorMode;
            this.CanReverseHeaderFooterHorizontalPosition = i_prepressCreatorSettings.CanReverseHeaderFooterHorizontalPosition;
            this.IsChangePrepress = i_prepressCreatorSettings.IsChangePrepress;
            this.DocumentSize = i_prepressCreatorSettings.DocumentSize;
            this.LayoutedPageNumber = i_prepressCreatorSettings.LayoutedPageNumber;
            this.DecoretionPaperOrder = i_prepressCreatorSettings.DecoretionPaperOrder;
            this.LargePaperWidth = i_prepressCreatorSettings.LargePaperWidth;
            this.LargePaperHeight = i_prepressCreatorSettings.LargePaperHeight;
            this.LargePrintableArea = i_prepressCreatorSettings.LargePrintableArea;
            this.IsMixedPaperSizeDecisionByManuscript = i_prepressCreatorSettings.IsMixedPaperSizeDecisionByManuscript;
            this.BookletManuscriptAdjustment = i_prepressCreatorSettings.BookletManuscriptAdjustment;
            this.BindingMarginWidth = i_prepressCreatorSettings.BindingMarginWidth;
            this.ManuscriptAdjustment = i_prepressCreatorSettings.ManuscriptAdjustment;
            this.FrontCoverPrintMode = i_prepressCreatorSettings.FrontCoverPrintMode;
            this.BackCoverPrintMode = i_prepressCreatorSettings.BackCoverPrintMode;
            this.InsertedSheetPrintMode = i_prepressCreatorSettings.InsertedSheetPrintMode;
            this.Staple = i_prepressCreatorSettings.Staple;
            this.SubsetStapleState = i_prepressCreatorSettings.SubsetStapleState;
            this.Stamp = i_prepressCreatorSettings.Stamp;
            this.HeaderFooterLayoutedPageChapter = i_prepressCreatorSettings.HeaderFooterLayoutedPageChapter;
            this.IsHeaderLayoutedPage = i_prepressCreatorSettings.IsHeaderLayoutedPage;
            this.IsFooterLayoutedPage = i_prepressCreatorSettings.IsFooterLayoutedPage;
            this.IsHeaderLayoutedPageCount = i_prepressCreatorSettings.IsHeaderLayoutedPageCount;
            this.IsFooterLayoutedPageCount = i_prepressCreatorSettings.IsFooterLayoutedPageCount;
            this.ManuscriptArrange = i_prepressCreatorSettings.ManuscriptArrange;
            this.ManuscriptArrangeOffset = i_prepressCreatorSettings.ManuscriptArrangeOffset;
            this.Borderline = i_prepressCreatorSettings.Borderline;
            this.PrintFirstPage = i_prepressCreatorSettings.PrintFirstPage;
            this.PrintLastPage = i_prepressCreatorSettings.PrintLastPage;
            this.ScaleAccordingPrintArea = i_prepressCreatorSettings.ScaleAccordingPrintArea;
            this.PrintAreaType = i_prepressCreatorSettings.PrintAreaType;
            this.PrintArea = i_prepressCreatorSettings.PrintArea;
            // MarginArea is also a reference type, as its 'as' read in ConvertFrom shows. It is
            // shared between copy and source in the same way as TabCustomData.
            this.MarginArea = i_prepressCreatorSettings.MarginArea;
            this.ManuscriptScaleRate = i_prepressCreatorSettings.ManuscriptScaleRate;
            this.IsManuscriptZoom = i_prepressCreatorSettings.IsManuscriptZoom;
        }

        #endregion


        #region Staticメソッド

        /// <summary>
        /// ジョブ情報からプリプレス調整情報を作成
        /// </summary>
        /// <param name="i_printSettings">ジョブ情報</param>
        public static CDtPrepressCreatorSettings ConvertFrom(CDtPrintSettings i_printSettings)
        {
            // Stays null when the job settings are null, and the caller then gets null back rather
            // than an exception. If a cast below throws part way, the finally block logs the
            // partly filled object while the exception propagates.
            CDtPrepressCreatorSettings prepressCreatorSettings = null;

            // Start logging sits inside the try, so the matching end entry in finally is written
            // on every path. That includes a null input, a normal return and a failed cast.
            try
            {
                // ログ出力（処理開始部分）
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ConvertFrom", "Argument1 = {0}", "i_printSettings");
                // The start entry above names only the parameter. This entry logs the job settings
                // object itself as the format argument.
                CDtDefines.LOGGER.LogInformation(LOG_CLASS_NAME + ".ConvertFrom : Argument1 = {0}", i_printSettings);

                // A null job yields a null result, with no error logged. For a non-null job, the
                // new object starts with every property null. Each block below fills one property
                // only when IsExistAttribute returns true, so a null property later means "not
                // specified" to Merge.
                if (i_printSettings != null)
                {
                    prepressCreatorSettings = new CDtPrepressCreatorSettings();

                    if (i_printSettings.IsExistAttribute(DtAttribute.PageLayout))
                    {
                        // GetValue returns the stored value as an object, so each assignment casts
                        // it to the property's type. For the enum-like, int and bool properties
                        // this is an unboxing cast. It throws InvalidCastException when the boxed
                        // value cannot be unboxed to that type, and NullReferenceException when
                        // the stored value is null. Either exception reaches the catch block,
                        // which logs and rethrows it.
                        prepressCreatorSettings.Layout = (DtPageLayout) i_printSettings.GetValue(DtAttribute.PageLayout);
                    }

                    if (i_printSettings.IsExistAttribute(DtAttribute.PageLayoutOrder))
                    {
                        prepressCreatorSettings.LayoutOrder = (DtPageLayoutOrder) i_printSettings.GetValue(DtAttribute.PageLayoutOrder);
                    }

                    if (i_printSettings.IsExistAttribute(DtAttribute.PageLayoutRows))
                    {
                        // Rows and columns are read as two separate attributes, so a job may
                        // supply one and leave the other null. No check ties them to each other or
                        // to Layout.
                        prepressCreatorSettings.LayoutRows = (int) i_printSettings.GetValue(DtAttribute.PageLayoutRows);
                    }

                    if (i_printSettings.IsExistAttribute(DtAttribute.PageLayoutColumns))
                    {
                        prepressCreatorSettings.LayoutCols = (int)i_printSettings.GetValue(DtAttribute.PageLayoutColumns);
                    }

                    if (i_printSettings.IsExistAttribute(DtAttribute.PaperSize))
                    {
                        // The paper size is kept as a plain integer and copied through unchanged.
                        // It is not compared with the width and height read below, so all three
                        // can come from the job independently.
                        prepressCreatorSettings.PaperSize = (int)i_printSettings.GetValue(DtAttribute.PaperSize);
                    }

                    if (i_printSettings.IsExistAttribute(DtAttribute.PrintStyle))
                    {
                        prepressCreatorSettings.PrintStyle = (DtPrintStyle)i_printSettings.GetValue(DtAttribute.PrintStyle);
                    }

                    if (i_printSettings.IsExistAttribute(DtAttribute.PaperOrient))
                    {
                        prepressCreatorSettings.PaperOrient = (DtPaperOrient)i_printSettings.GetValue(DtAttribute.PaperOrient);
                    }

                    if (i_printSettings.IsExistAttribute(DtAttribute.PaperWidth))
                    {
                        // Width and height are read separately. A job that supplies only one of
                        // them produces a result with the other still null.
                        prepressCreatorSettings.PaperWidth = (int)i_printSettings.GetValue(DtAttribute.PaperWidth);
                    }

                    if (i_printSettings.IsExistAttribute(DtAttribute.PaperHeight))
                    {
                        prepressCreatorSettings.PaperHeight = (int)i_printSettings.GetValue(DtAttribute.PaperHeight);
                    }

                    if (i_printSettings.IsExistAttribute(DtAttribute.BindingLocation))
                    {
                        prepressCreatorSettings.BindingLocation = (DtBindingLocation)i_printSettings.GetValue(DtAttribute.BindingLocation);
                    }

                    if (i_printSettings.IsExistAttribute(DtAttribute.ScaleAccordingPrintArea))
                    {
                        prepressCreatorSettings.ScaleAccordingPrintArea = (DtScaleAccordingPrintArea)i_printSettings.GetValue(DtAttribute.ScaleAccordingPrintArea);
                    }

                    // The scaling mode and the area type are read from the job, but the PrintArea
                    // rectangle itself has no attribute read in this method. A result from
                    // ConvertFrom can therefore carry an area type while PrintArea is null.
                    if (i_printSettings.IsExistAttribute(DtAttribute.PrintAreaType))
                    {
                        prepressCreatorSettings.PrintAreaType = (DtPrintAreaType)i_printSettings.GetValue(DtAttribute.PrintAreaType);
                    }

                    if (i_printSettings.IsExistAttribute(DtAttribute.MarginArea))
                    {
                        // MarginArea is read with 'as' rather than a cast. A stored value of
                        // another type, or a null, leaves the property null instead of throwing,
                        // and Merge then treats it as absent.
                        prepressCreatorSettings.MarginArea = i_printSettings.GetValue(DtAttribute.MarginArea) as CDtMarginArea;
                    }

                    if (i_printSettings.IsExistAttribute(DtAttribute.ManuscriptScaleRate))
                    {
                        // The scale rate is taken as the job gives it. No range or sign is checked
                        // here.
                        prepressCreatorSettings.ManuscriptScaleRate = (int)i_printSettings.GetValue(DtAttribute.ManuscriptScaleRate);
                    }

                    if (i_printSettings.IsExistAttribute(DtAttribute.IsManuscriptZoom))
                    {
                        prepressCreatorSettings.IsManuscriptZoom = (bool)i_printSettings.GetValue(DtAttribute.IsManuscriptZoom);
                    }

                    if (i_printSettings.IsExistAttribute(DtAttribute.PrintableArea))
                    {
                        // The job's PrintableArea attribute fills OriginalPrintableArea. The names
                        // differ, so a search for a matching attribute name will not find this
                        // mapping. The rectangle is unboxed, so a null or differently typed stored
                        // value throws.
                        prepressCreatorSettings.OriginalPrintableArea = (Rectangle)i_printSettings.GetValue(DtAttribute.PrintableArea);
                    }

                    if (i_printSettings.IsExistAttribute(DtAttribute.BookOpening))
                    {
                        prepressCreatorSettings.BookOpening = (DtBookOpening)i_printSettings.GetValue(DtAttribute.BookOpening);
                    }

                    if (i_printSettings.IsExistAttribute(DtAttribute.FrontCover))
                    {
                        // Each cover, insert and tab flag is read separately from its paper
                        // source. A source can therefore be present while the matching flag is
                        // null, and the reverse.
                        prepressCreatorSettings.FrontCover = (bool)i_printSettings.GetValue(DtAttribute.FrontCover);
                    }

                    if (i_printSettings.IsExistAttribute(DtAttribute.FrontCoverSource))
                    {
                        // Paper sources are kept as plain integers for each sheet kind. None of
                        // them falls back to the body PaperSource read further down.
                        prepressCreatorSettings.FrontCoverSource = (int)i_printSettings.GetValue(DtAttribute.FrontCoverSource);
                    }

                    if (i_printSettings.IsExistAttribute(DtAttribute.BackCover))
                    {
                        prepressCreatorSettings.BackCover = (bool)i_printSettings.GetValue(DtAttribute.BackCover);
                    }

                    if (i_printSettings.IsExistAttribute(DtAttribute.BackCoverSource))
                    {
                        prepressCreatorSettings.BackCoverSource = (int)i_printSettings.GetValue(DtAttribute.BackCoverSource);
                    }

                    if (i_printSettings.IsExistAttribute(DtAttribute.InsertedSheet))
                    {
                        prepressCreatorSettings.InsertedSheet = (bool)i_printSettings.GetValue(DtAttribute.InsertedSheet);
                    }

                    if (i_printSettings.IsExistAttribute(DtAttribute.InsertedSheetSource))
                    {
                        prepressCreatorSettings.InsertedSheetSource = (int)i_printSettings.GetValue(DtAttribute.InsertedSheetSource);
                    }

                    if (i_printSettings.IsExistAttribute(DtAttribute.TabPaper))
                    {
                        prepressCreatorSettings.TabPaper = (bool)i_printSettings.GetValue(DtAttribute.TabPaper);
                    }

                    if (i_printSettings.IsExistAttribute(DtAttribute.TabPaperSource))
                    {
                        prepressCreatorSettings.TabPaperSource = (int)i_printSettings.GetValue(DtAttribute.TabPaperSource);
                    }

                    if (i_printSettings.IsExistAttribute(DtAttribute.TabPaperFormat))
                    {
                        prepressCreatorSettings.TabPaperFormat = (DtTabPaperFormat)i_printSettings.GetValue(DtAttribute.TabPaperFormat);
                    }

                    if (i_printSettings.IsExistAttribute(DtAttribute.TabPaperOrder))
                    {
                        prepressCreatorSettings.TabPaperOrder = (DtTabPaperOrder)i_printSettings.GetValue(DtAttribute.TabPaperOrder);
                    }

                    if ( i_printSettings.IsExistAttribute(DtAttribute.TabCustomData))
                    {
                        // TabCustomData uses 'as', so a mismatched stored value ends as null.
                        // TabPrintSettings in the next block uses a direct cast instead, which
                        // throws InvalidCastException on a mismatch.
                        prepressCreatorSettings.TabCustomData = i_printSettings.GetValue(DtAttribute.TabCustomData) as CDtTabCustomData;
                    }

                    if (i_printSettings.IsExistAttribute(DtAttribute.TabPrintSettings))
                    {
                        prepressCreatorSettings.TabPrintSettings = (CDtTabPrintSettings)i_printSettings.GetValue(DtAttribute.TabPrintSettings);
                    }

                    if (i_printSettings.IsExistAttribute(DtAttribute.PaperSource))
                    {
                        // The body paper source is a separate attribute from the cover, insert and
                        // tab sources read above. Reading it does not change them.
                        prepressCreatorSettings.PaperSource = (int)i_printSettings.GetValue(DtAttribute.PaperSource);
                    }

                    if (i_printSettings.IsExistAttribute(DtAttribute.ColorMode))
                    {
                        // ChapterColorMode is not derived from ColorMode and has no attribute of
                        // its own in this method, so it stays null in every result from
                        // ConvertFrom.
                        prepressCreatorSettings.ColorMode = (DtColorMode)i_printSettings.GetValue(DtAttribute.ColorMode);
                    }

                    if (i_printSettings.IsExistAttribute(DtAttribute.ChapterEnd))
                    {
                        prepressCreatorSettings.ChapterEnd = (DtChapterEnd)i_printSettings.GetValue(DtAttribute.ChapterEnd);
                    }

                    if (i_printSettings.IsExistAttribute(DtAttribute.DecoretionPaperOrder))
                    {
                        prepressCreatorSettings.DecoretionPaperOrder = (DtPaperOrderSelection)i_printSettings.GetValue(DtAttribute.DecoretionPaperOrder);
                    }

                    if (i_printSettings.IsExistAttribute(DtAttribute.LargePaperWidth))
                    {
                        // The large paper width, height and printable area are three separate
                        // attributes, read apart from the ordinary paper size and area above. Any
                        // of them can be present without the others.
                        prepressCreatorSettings.LargePaperWidth = (int)i_printSettings.GetValue(DtAttribute.LargePaperWidth);
                    }

                    if (i_printSettings.IsExistAttribute(DtAttribute.LargePaperHeight))
                    {
                        prepressCreatorSettings.LargePaperHeight = (int)i_printSettings.GetValue(DtAttribute.LargePaperHeight);
                    }

                    if (i_printSettings.IsExistAttribute(DtAttribute.LargePrintableArea))
                    {
                        prepressCreatorSettings.LargePrintableArea = (Rectangle)i_printSettings.GetValue(DtAttribute.LargePrintableArea);
                    }

                    if (i_printSettings.IsExistAttribute(DtAttribute.BookletManuscriptAdjustment))
                    {
                        // The booklet adjustment and the binding margin width are read
                        // independently. A width can arrive without a booklet adjustment, and no
                        // value is checked against the other.
                        prepressCreatorSettings.BookletManuscriptAdjustment = (DtBookletManuscriptAdjustment)i_printSettings.GetValue(DtAttribute.BookletManuscriptAdjustment);
                    }

                    if (i_printSettings.IsExistAttribute(DtAttribute.BindingMarginWidth))
                    {
                        prepressCreatorSettings.BindingMarginWidth = (int)i_printSettings.GetValue(DtAttribute.BindingMarginWidth);
                    }

                    if (i_printSettings.IsExistAttribute(DtAttribute.ManuscriptAdjustment))
                    {
                        prepressCreatorSettings.ManuscriptAdjustment = (DtManuscriptAdjustment)i_printSettings.GetValue(DtAttribute.ManuscriptAdjustment);
                    }

                    if (i_printSettings.IsExistAttribute(DtAttribute.FrontCoverPrintMode))
                    {
                        // Front cover, back cover and inserted sheet print modes are separate
                        // attributes, read regardless of whether the matching FrontCover,
                        // BackCover or InsertedSheet flag was present.
                        prepressCreatorSettings.FrontCoverPrintMode = (DtCoverPrintMode)i_printSettings.GetValue(DtAttribute.FrontCoverPrintMode);
                    }

                    if (i_printSettings.IsExistAttribute(DtAttribute.BackCoverPrintMode))
                    {
                        prepressCreatorSettings.BackCoverPrintMode = (DtCoverPrintMode)i_printSettings.GetValue(DtAttribute.BackCoverPrintMode);
                    }

                    if (i_printSettings.IsExistAttribute(DtAttribute.InsertedSheetPrintMode))
                    {
                        prepressCreatorSettings.InsertedSheetPrintMode = (DtInsertSheetPrintMode)i_printSettings.GetValue(DtAttribute.InsertedSheetPrintMode);
                    }

                    if (i_printSettings.IsExistAttribute(DtAttribute.Staple))
                    {
                        prepressCreatorSettings.Staple = (DtStaple)i_printSettings.GetValue(DtAttribute.Staple);
                    }

                    if (i_printSettings.IsExistAttribute(DtAttribute.Stamp))
                    {
                        // No attribute is read here for SubsetStapleState,
                        // CanReverseHeaderFooterHorizontalPosition, IsChangePrepress,
                        // DocumentSize, LayoutedPageNumber or
                        // IsMixedPaperSizeDecisionByManuscript. They stay null in results from
                        // ConvertFrom and can only be filled through their setters or through
                        // Merge.
                        prepressCreatorSettings.Stamp = (bool)i_printSettings.GetValue(DtAttribute.Stamp);
                    }

                    // ヘッダー・フッターにつけるページ情報をレイアウトページにするかどうか
                    prepressCreatorSettings.HeaderFooterLayoutedPageChapter = false;
                    // The flag was just set to false, so every result of this method holds a value
                    // here even when the job has no header or footer. It turns true only when both
                    // attributes exist and the header or footer type is EveryChapter. Only
                    // the presence of UseLayoutedHeaderFooter is tested, not its value.
                    if (i_printSettings.IsExistAttribute(DtAttribute.UseLayoutedHeaderFooter)
                        && i_printSettings.IsExistAttribute(DtAttribute.HeaderFooter))
                    {
                        CDtHeaderFooter headerFooter = (CDtHeaderFooter)i_printSettings.GetValue(DtAttribute.HeaderFooter);
                        if (   (headerFooter.HeaderSettingType == DtHeaderFooterSettingType.EveryChapter)
                            || (headerFooter.FooterSettingType == DtHeaderFooterSettingType.EveryChapter) )
                        {
                            prepressCreatorSettings.HeaderFooterLayoutedPageChapter = true;
                        }
                    }

                    // UseLayoutedHeaderFooter gives one shared value for header and footer. This
                    // block must run before the two specific attributes below, which override it
                    // one side at a time. Example: UseLayoutedHeaderFooter true and
                    // IsFooterLayoutedPage false gives header true, footer false. With neither
                    // specific attribute present, both take true.
                    if (i_printSettings.IsExistAttribute(DtAttribute.UseLayoutedHeaderFooter))
                    {
                        bool isLayoutedPageHeaderFooter = (bool)i_printSettings.GetValue(DtAttribute.UseLayoutedHeaderFooter);
                        prepressCreatorSettings.IsHeaderLayoutedPage = isLayoutedPageHeaderFooter;
                        prepressCreatorSettings.IsFooterLayoutedPage = isLayoutedPageHeaderFooter;
                    }

                    // If UseLayoutedHeaderFooter is absent and only this attribute exists, the
                    // header flag is set while the footer flag stays null, and the reverse holds
                    // for the next block.
                    if (i_printSettings.IsExistAttribute(DtAttribute.IsHeaderLayoutedPage))
                    {
                        prepressCreatorSettings.IsHeaderLayoutedPage = (bool)i_printSettings.GetValue(DtAttribute.IsHeaderLayoutedPage);
                    }

                    if (i_printSettings.IsExistAttribute(DtAttribute.IsFooterLayoutedPage))
                    {
                        prepressCreatorSettings.IsFooterLayoutedPage = (bool)i_printSettings.GetValue(DtAttribute.IsFooterLayoutedPage);
                    }

                    if (i_printSettings.IsExistAttribute(DtAttribute.IsHeaderLayoutedPageCount))
                    {
                        // The page-count flags have no shared default. Each one is taken only from
                        // its own attribute and otherwise stays null.
                        prepressCreatorSettings.IsHeaderLayoutedPageCount = (bool)i_printSettings.GetValue(DtAttribute.IsHeaderLayoutedPageCount);
                    }

                    if (i_printSettings.IsExistAttribute(DtAttribute.IsFooterLayoutedPageCount))
                    {
                        prepressCreatorSettings.IsFooterLayoutedPageCount = (bool)i_printSettings.GetValue(DtAttribute.IsFooterLayoutedPageCount);
                    }

                    if (i_printSettings.IsExistAttribute(DtAttribute.ManuscriptArrange))
                    {
                        prepressCreatorSettings.ManuscriptArrange = (DtManuscriptArrange)i_printSettings.GetValue(DtAttribute.ManuscriptArrange);
                    }

                    if (i_printSettings.IsExistAttribute(DtAttribute.ManuscriptArrangeOffset))
                    {
                        // The arrangement offset is cast directly rather than read with 'as', so a
                        // stored value of another type throws here instead of quietly becoming
                        // null.
                        prepressCreatorSettings.ManuscriptArrangeOffset = (CDtManuscriptArrangeOffset)i_printSettings.GetValue(DtAttribute.ManuscriptArrangeOffset);
                    }

                    if (i_printSettings.IsExistAttribute(DtAttribute.Borderline))
                    {
                        prepressCreatorSettings.Borderline = (DtBorderline)i_printSettings.GetValue(DtAttribute.Borderline);
                    }

                    if (i_printSettings.IsExistAttribute(DtAttribute.PrintFirstPage))
                    {
                        // First and last page printing are read last. Their place in the sequence
                        // has no effect, since each block sets only its own property.
                        prepressCreatorSettings.PrintFirstPage = (DtPrintFirstPage)i_printSettings.GetValue(DtAttribute.PrintFirstPage);
                    }

                    if (i_printSettings.IsExistAttribute(DtAttribute.PrintLastPage))
                    {
                        prepressCreatorSettings.PrintLastPage = (DtPrintLastPage)i_printSettings.GetValue(DtAttribute.PrintLastPage);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a failed cast above, is logged with its exception details.
                // It is then rethrown with 'throw;', which keeps the original stack trace, so
                // callers must handle it.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // ログ出力（処理終了部分）
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ConvertFrom", "Return = {0}", prepressCreatorSettings);
            }

            // Reached only when nothing threw. The value is null exactly when the job settings
            // were null; otherwise it is a new object.
            return prepressCreatorSettings;
        }

        /// <summary>
        /// プリプレス調整情報を合成する
        /// </summary>
        /// <param name="i_originalPrepressCreatorSettings">合成元のプリプレス調整情報</param>
        /// <param name="i_mergePrepressCreatorSettings">合成するプリプレス調整情報</param>
        /// <returns>合成したプリプレス調整情報</returns>
        public static CDtPrepressCreatorSettings Merge(
            CDtPrepressCreatorSettings i_originalPrepressCreatorSettings,
            CDtPrepressCreatorSettings i_mergePrepressCreatorSettings)
        {
            // Remains null when an argument check throws, so the end-of-method log entry records a
            // null result in that case.
            CDtPrepressCreatorSettings prepressCreatorSettings = null;

            try
            {
                // ログ出力（処理開始部分）
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".Merge",
                    "Argument1 = {0} : Argument2 = {1}", "i_originalPrepressCreatorSettings", "i_mergePrepressCreatorSettings");
                // Both arguments are logged before they are checked, so null inputs still appear
                // in the log ahead of the error.
                CDtDefines.LOGGER.LogInformation(LOG_CLASS_NAME + ".Merge:Argument1 = {0} : Argument2 = {1}",
                    i_originalPrepressCreatorSettings, i_mergePrepressCreatorSettings);

                // These checks throw inside the try block. The ArgumentNullException is therefore
                // logged here with its message, then logged again by the catch block below before
                // it leaves the method.
                if (i_originalPrepressCreatorSettings == null)
                {
                    var ex = new ArgumentNullException("i_originalPrepressCreatorSettings");

                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }

                // Both arguments are required. To merge nothing, pass a new instance with every
                // property null; the result is then a plain copy of the original.
                if (i_mergePrepressCreatorSettings == null)
                {
                    var ex = new ArgumentNullException("i_mergePrepressCreatorSettings");

                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }

                // The result starts as a copy of the original, so every property the merge set
                // leaves null keeps the original's value. Neither input object is modified.
                // Because the copy shares object references, MarginArea and TabCustomData in the
                // result may be the same objects as in either input.
                prepressCreatorSettings = new CDtPrepressCreatorSettings(i_originalPrepressCreatorSettings);

                // Each block lets the merge set win only where it holds a value. A null in the
                // merge set can never clear a value that the original holds.
                if (i_mergePrepressCreatorSettings.Layout.HasValue)
                {
                    prepressCreatorSettings.Layout = i_mergePrepressCreatorSettings.Layout;
                }

                if (i_mergePrepressCreatorSettings.LayoutOrder.HasValue)
                {
                    prepressCreatorSettings.LayoutOrder = i_mergePrepressCreatorSettings.LayoutOrder;
                }

                // Example: original LayoutRows 2 with merge LayoutRows null gives 2, while merge
                // LayoutRows 3 gives 3. LayoutCols is decided on its own, so rows and columns may
                // come from different inputs.
                if (i_mergePrepressCreatorSettings.LayoutRows.HasValue)
                {
                    prepressCreatorSettings.LayoutRows = i_mergePrepressCreatorSettings.LayoutRows;
                }

                if (i_mergePrepressCreatorSettings.LayoutCols.HasValue)
                {
                    prepressCreatorSettings.LayoutCols = i_mergePrepressCreatorSettings.LayoutCols;
                }

                if (i_mergePrepressCreatorSettings.PaperSize.HasValue)
                {
                    // Some blocks assign .Value and others the nullable itself. Inside a HasValue
                    // check, both store the same value.
                    prepressCreatorSettings.PaperSize = i_mergePrepressCreatorSettings.PaperSize.Value;
                }

                if (i_mergePrepressCreatorSettings.PrintStyle.HasValue)
                {
                    prepressCreatorSettings.PrintStyle = i_mergePrepressCreatorSettings.PrintStyle.Value;
                }

                if (i_mergePrepressCreatorSettings.PaperOrient.HasValue)
                {
                    prepressCreatorSettings.PaperOrient = i_mergePrepressCreatorSettings.PaperOrient;
                }

                // Width and height are merged independently. A merge set holding only PaperWidth
                // yields its width together with the original's height.
                if (i_mergePrepressCreatorSettings.PaperWidth.HasValue)
                {
                    prepressCreatorSettings.PaperWidth = i_mergePrepressCreatorSettings.PaperWidth;
                }

                if (i_mergePrepressCreatorSettings.PaperHeight.HasValue)
                {
                    prepressCreatorSettings.PaperHeight = i_mergePrepressCreatorSettings.PaperHeight;
                }

                if (i_mergePrepressCreatorSettings.BindingLocation.HasValue)
                {
                    prepressCreatorSettings.BindingLocation = i_mergePrepressCreatorSettings.BindingLocation;
                }

                if (i_mergePrepressCreatorSettings.ScaleAccordingPrintArea.HasValue)
                {
                    prepressCreatorSettings.ScaleAccordingPrintArea = i_mergePrepressCreatorSettings.ScaleAccordingPrintArea.Value;
                }

                if (i_mergePrepressCreatorSettings.PrintAreaType.HasValue)
                {
                    prepressCreatorSettings.PrintAreaType = i_mergePrepressCreatorSettings.PrintAreaType.Value;
                }

                if (i_mergePrepressCreatorSettings.PrintArea.HasValue)
                {
                    // PrintArea is merged like the rest, even though ConvertFrom never fills it.
                    // Its value can only come from a set whose property was assigned directly.
                    prepressCreatorSettings.PrintArea = i_mergePrepressCreatorSettings.PrintArea;
                }

                // Object-valued properties are tested against null instead of HasValue, with the
                // same rule: a null MarginArea in the merge set keeps the original's. A non-null
                // one is assigned by reference, not cloned.
                if (i_mergePrepressCreatorSettings.MarginArea != null)
                {
                    prepressCreatorSettings.MarginArea = i_mergePrepressCreatorSettings.MarginArea;
                }

                if (i_mergePrepressCreatorSettings.ManuscriptScaleRate.HasValue)
                {
                    prepressCreatorSettings.ManuscriptScaleRate = i_mergePrepressCreatorSettings.ManuscriptScaleRate.Value;
                }

                // For bool? properties, only HasValue decides. An explicit false in the merge set
                // therefore replaces an original true.
                if (i_mergePrepressCreatorSettings.IsManuscriptZoom.HasValue)
                {
                    prepressCreatorSettings.IsManuscriptZoom = i_mergePrepressCreatorSettings.IsManuscriptZoom.Value;
                }

                if (i_mergePrepressCreatorSettings.OriginalPrintableArea.HasValue)
                {
                    prepressCreatorSettings.OriginalPrintableArea = i_mergePrepressCreatorSettings.OriginalPrintableArea;
                }

                if (i_mergePrepressCreatorSettings.BookOpening.HasValue)
                {
                    prepressCreatorSettings.BookOpening = i_mergePrepressCreatorSettings.BookOpening;
                }

                if (i_mergePrepressCreatorSettings.FrontCover.HasValue)
                {
                    prepressCreatorSettings.FrontCover = i_mergePrepressCreatorSettings.FrontCover;
                }

                // Cover, insert and tab flags and their paper sources are merged one by one. A
                // merge set holding only FrontCoverSource changes the source and keeps the
                // original's FrontCover flag.
                if (i_mergePrepressCreatorSettings.FrontCoverSource.HasValue)
                {
                    prepressCreatorSettings.FrontCoverSource = i_mergePrepressCreatorSettings.FrontCoverSource;
                }

                if (i_mergePrepressCreatorSettings.BackCover.HasValue)
                {
                    prepressCreatorSettings.BackCover = i_mergePrepressCreatorSettings.BackCover;
                }

                if (i_mergePrepressCreatorSettings.BackCoverSource.HasValue)
                {
                    prepressCreatorSettings.BackCoverSource = i_mergePrepressCreatorSettings.BackCoverSource;
                }

                if (i_mergePrepressCreatorSettings.InsertedSheet.HasValue)
                {
                    prepressCreatorSettings.InsertedSheet = i_mergePrepressCreatorSettings.InsertedSheet;
                }

                if (i_mergePrepressCreatorSettings.InsertedSheetSource.HasValue)
                {
                    prepressCreatorSettings.InsertedSheetSource = i_mergePrepressCreatorSettings.InsertedSheetSource;
                }

                if (i_mergePrepressCreatorSettings.TabPaper.HasValue)
                {
                    prepressCreatorSettings.TabPaper = i_mergePrepressCreatorSettings.TabPaper;
                }

                if (i_mergePrepressCreatorSettings.TabPaperSource.HasValue)
                {
                    prepressCreatorSettings.TabPaperSource = i_mergePrepressCreatorSettings.TabPaperSource;
                }

                if (i_mergePrepressCreatorSettings.TabPaperFormat.HasValue)
                {
                    prepressCreatorSettings.TabPaperFormat = i_mergePrepressCreatorSettings.TabPaperFormat;
                }

                if (i_mergePrepressCreatorSettings.TabPaperOrder.HasValue)
                {
                    prepressCreatorSettings.TabPaperOrder = i_mergePrepressCreatorSettings.TabPaperOrder;
                }

                if (i_mergePrepressCreatorSettings.TabCustomData != null)
                {
                    prepressCreatorSettings.TabCustomData = i_mergePrepressCreatorSettings.TabCustomData;
                }

                if (i_mergePrepressCreatorSettings.TabPrintSettings != null)
                {
                    prepressCreatorSettings.TabPrintSettings = i_mergePrepressCreatorSettings.TabPrintSettings;
                }

                if (i_mergePrepressCreatorSettings.PaperSource.HasValue)
                {
                    prepressCreatorSettings.PaperSource = i_mergePrepressCreatorSettings.PaperSource;
                }

                if (i_mergePrepressCreatorSettings.ColorMode.HasValue)
                {
                    prepressCreatorSettings.ColorMode = i_mergePrepressCreatorSettings.ColorMode;
                }

                if (i_mergePrepressCreatorSettings.ChapterEnd.HasValue)
                {
                    prepressCreatorSettings.ChapterEnd = i_mergePrepressCreatorSettings.ChapterEnd;
                }

                if (i_mergePrepressCreatorSettings.OriginalPrintableArea.HasValue)
                {
                    prepressCreatorSettings.OriginalPrintableArea = i_mergePrepressCreatorSettings.OriginalPrintableArea;
                }

                // These properties have no attribute read in ConvertFrom. A value here comes only
                // from a set that was filled through its setters.
                if (i_mergePrepressCreatorSettings.ChapterColorMode.HasValue)
                {
                    prepressCreatorSettings.ChapterColorMode = i_mergePrepressCreatorSettings.ChapterColorMode;
                }

                if (i_mergePrepressCreatorSettings.CanReverseHeaderFooterHorizontalPosition.HasValue)
                {
                    prepressCreatorSettings.CanReverseHeaderFooterHorizontalPosition = i_mergePrepressCreatorSettings.CanReverseHeaderFooterHorizontalPosition;
                }

                if (i_mergePrepressCreatorSettings.IsChangePrepress.HasValue)
                {
                    prepressCreatorSettings.IsChangePrepress = i_mergePrepressCreatorSettings.IsChangePrepress;
                }

                if (i_mergePrepressCreatorSettings.DocumentSize.HasValue)
                {
                    prepressCreatorSettings.DocumentSize = i_mergePrepressCreatorSettings.DocumentSize;
                }

                if (i_mergePrepressCreatorSettings.LayoutedPageNumber.HasValue)
                {
                    prepressCreatorSettings.LayoutedPageNumber = i_mergePrepressCreatorSettings.LayoutedPageNumber;
                }

                if (i_mergePrepressCreatorSettings.DecoretionPaperOrder.HasValue)
                {
                    prepressCreatorSettings.DecoretionPaperOrder = i_mergePrepressCreatorSettings.DecoretionPaperOrder;
                }

                if (i_mergePrepressCreatorSettings.LargePaperWidth.HasValue)
                {
                    prepressCreatorSettings.LargePaperWidth = i_mergePrepressCreatorSettings.LargePaperWidth;
                }

                if (i_mergePrepressCreatorSettings.LargePaperHeight.HasValue)
                {
                    prepressCreatorSettings.LargePaperHeight = i_mergePrepressCreatorSettings.LargePaperHeight;
                }

                if (i_mergePrepressCreatorSettings.LargePrintableArea.HasValue)
                {
                    prepressCreatorSettings.LargePrintableArea = i_mergePrepressCreatorSettings.LargePrintableArea;
                }

                if (i_mergePrepressCreatorSettings.IsMixedPaperSizeDecisionByManuscript.HasValue)
                {
                    prepressCreatorSettings.IsMixedPaperSizeDecisionByManuscript = i_mergePrepressCreatorSettings.IsMixedPaperSizeDecisionByManuscript;
                }

                if (i_mergePrepressCreatorSettings.BookletManuscriptAdjustment.HasValue)
                {
                    prepressCreatorSettings.BookletManuscriptAdjustment = i_mergePrepressCreatorSettings.BookletManuscriptAdjustment;
                }

                if (i_mergePrepressCreatorSettings.BindingMarginWidth.HasValue)
                {
                    prepressCreatorSettings.BindingMarginWidth = i_mergePrepressCreatorSettings.BindingMarginWidth;
                }

                if (i_mergePrepressCreatorSettings.ManuscriptAdjustment.HasValue)
                {
                    prepressCreatorSettings.ManuscriptAdjustment = i_mergePrepressCreatorSettings.ManuscriptAdjustment;
                }

                if (i_mergePrepressCreatorSettings.FrontCoverPrintMode.HasValue)
                {
                    // The print modes, staple and subset staple state are merged independently of
                    // the cover, insert and staple flags above.
                    prepressCreatorSettings.FrontCoverPrintMode = i_mergePrepressCreatorSettings.FrontCoverPrintMode.Value;
                }

                if (i_mergePrepressCreatorSettings.BackCoverPrintMode.HasValue)
                {
                    prepressCreatorSettings.BackCoverPrintMode = i_mergePrepressCreatorSettings.BackCoverPrintMode.Value;
                }

                if (i_mergePrepressCreatorSettings.InsertedSheetPrintMode.HasValue)
                {
                    prepressCreatorSettings.InsertedSheetPrintMode = i_mergePrepressCreatorSettings.InsertedSheetPrintMode.Value;
                }

                if (i_mergePrepressCreatorSettings.Staple.HasValue)
                {
                    prepressCreatorSettings.Staple = i_mergePrepressCreatorSettings.Staple.Value;
                }

                if (i_mergePrepressCreatorSettings.SubsetStapleState.HasValue)
                {
                    prepressCreatorSettings.SubsetStapleState = i_mergePrepressCreatorSettings.SubsetStapleState.Value;
                }

                if (i_mergePrepressCreatorSettings.Stamp.HasValue)
                {
                    prepressCreatorSettings.Stamp = i_mergePrepressCreatorSettings.Stamp;
                }

                // A merge set built by ConvertFrom always has this flag set, to true or false.
                // Merging such a set always replaces the original's value, even with false.
                if (i_mergePrepressCreatorSettings.HeaderFooterLayoutedPageChapter.HasValue)
                {
                    prepressCreatorSettings.HeaderFooterLayoutedPageChapter = i_mergePrepressCreatorSettings.HeaderFooterLayoutedPageChapter;
                }

                // Header and footer flags are merged one by one. A merge set carrying only
                // IsFooterLayoutedPage changes the footer flag and keeps the original's header
                // flag.
                if (i_mergePrepressCreatorSettings.IsHeaderLayoutedPage.HasValue)
                {
                    prepressCreatorSettings.IsHeaderLayoutedPage = i_mergePrepressCreatorSettings.IsHeaderLayoutedPage;
                }

                if (i_mergePrepressCreatorSettings.IsFooterLayoutedPage.HasValue)
                {
                    prepressCreatorSettings.IsFooterLayoutedPage = i_mergePrepressCreatorSettings.IsFooterLayoutedPage;
                }
                
                if (i_mergePrepressCreatorSettings.IsHeaderLayoutedPageCount.HasValue)
                {
                    prepressCreatorSettings.IsHeaderLayoutedPageCount = i_mergePrepressCreatorSettings.IsHeaderLayoutedPageCount;
                }

                if (i_mergePrepressCreatorSettings.IsFooterLayoutedPageCount.HasValue)
                {
                    prepressCreatorSettings.IsFooterLayoutedPageCount = i_mergePrepressCreatorSettings.IsFooterLayoutedPageCount;
                }

                if (i_mergePrepressCreatorSettings.ManuscriptArrange.HasValue)
                {
                    prepressCreatorSettings.ManuscriptArrange = i_mergePrepressCreatorSettings.ManuscriptArrange;
                }

                // The arrangement offset is replaced only when the merge set's offset is non-null.
                // The arrangement enum above is decided separately, so the offset and the
                // arrangement may come from different inputs.
                if (i_mergePrepressCreatorSettings.ManuscriptArrangeOffset != null)
                {
                    prepressCreatorSettings.ManuscriptArrangeOffset = i_mergePrepressCreatorSettings.ManuscriptArrangeOffset;
                }

                if (i_mergePrepressCreatorSettings.Borderline.HasValue)
                {
                    prepressCreatorSettings.Borderline = i_mergePrepressCreatorSettings.Borderline;
                }

                if (i_mergePrepressCreatorSettings.PrintFirstPage.HasValue)
                {
                    prepressCreatorSettings.PrintFirstPage = i_mergePrepressCreatorSettings.PrintFirstPage;
                }

                if (i_mergePrepressCreatorSettings.PrintLastPage.HasValue)
                {
                    prepressCreatorSettings.PrintLastPage = i_mergePrepressCreatorSettings.PrintLastPage;
                }
            }
            catch (Exception ex)
            {
                // Argument errors and any other exception are logged with their details and
                // rethrown unchanged.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                // ログ出力（処理終了部分）
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".Merge", "Return = {0}", prepressCreatorSettings);
            }

            // Never null here, because every path that would leave it null has already thrown.
            return prepressCreatorSettings;
        }

        #endregion

        #region 関数

        /// <summary>
        /// プリプレス調整情報を返します。
        /// </summary>
        /// <returns>プリプレス調整情報</returns>
        public override string ToString()
        {
            // Builds one line of "Name: value" pairs, led by base.ToString(), which for this class
            // gives the full type name as object.ToString does. A property without a value prints
            // as empty text, since a null argument formats as an empty string. PrintArea,
            // Borderline, PrintFirstPage and PrintLastPage are not in the output. Placeholders run
            // from 0 to 58 and must stay in step with the arguments, because String.Format throws
            // FormatException when a placeholder has no argument.
            return string.Format(CultureInfo.CurrentCulture, 
                "Base: {0} " +
                "Layout: {1} " +
                "LayoutOrder: {2} " +
                "LayoutRows: {3} " +
                "LayoutCols: {4} " +
                "PaperSize: {5} " +
                "PrintStyle: {6} " +
                "PaperOrient: {7} " +
                "PaperWidth: {8} " +
                "PaperHeight: {9} " +
                "BindingLocation: {10} " +
                "ScaleAccordingPrintArea: {11} " +
                "PrintAreaType: {12} " +
                "BookOpening: {13} " +
                "FrontCover: {14} " +
                "FrontCoverSource: {15} " +
                "BackCover: {16} " +
                "BackCoverSource: {17} " +
                "InsertedSheet: {18} " +
                "InsertedSheetSource: {19} " +
                "TabPaper: {20} " +
                "TabPaperSource: {21} " +
                "TabPaperFormat: {22} " +
                "TabCustomData: {23} " +
                "TabPaperOrder: {24} " +
                "TabPrintSettings: {25} " +
                "PaperSource: {26} " +
                "ColorMode: {27} " +
                "ChapterEnd: {28} " +
                "OriginalPrintableArea: {29} " +
                "ChapterColorMode: {30} " +
                "CanReverseHeaderFooterHorizontalPosition: {31} " +
                "IsChangePrepress: {32} " +
                "DocumentSize: {33} " +
                "LayoutedPageNumber: {34} " +
                "DecoretionPaperOrder: {35} " +
                "LargePaperWidth: {36} " +
                "LargePaperHeight: {37} " +
                "LargePrintableArea: {38} " +
                "IsMixedPaperSizeDecisionByManuscript: {39} " +
                "BookletManuscriptAdjustment: {40} " +
                "BindingMarginWidth: {41} " +
                "ManuscriptAdjustment: {42} " +
                "FrontCoverPrintMode: {43} " +
                "BackCoverPrintMode: {44} " +
                "Staple: {45} " +
                "SubsetStapleState: {46} " +
                "Stamp: {47} " +
                "HeaderFooterLayoutedPageChapter: {48} " +
                "IsHeaderLayoutedPage: {49} " +
                "IsFooterLayoutedPage: {50} " +
                "IsHeaderLayoutedPageCount: {51} " +
                "IsFooterLayoutedPageCount: {52} " +
                "InsertedSheetPrintMode: {53}" +
                "ManuscriptArrange: {54}" +
                "ManuscriptArrangeOffset: {55}" +
                "MarginArea: {56}" +
                "ManuscriptScaleRate: {57}" +
                "IsManuscriptZoom: {58}",
                base.ToString(),
                Layout,
                LayoutOrder,
                LayoutRows,
                LayoutCols,
                PaperSize,
                PrintStyle,
                PaperOrient,
                PaperWidth,
                PaperHeight,
                BindingLocation,
                ScaleAccordingPrintArea,
                PrintAreaType,
                BookOpening,
                FrontCover,
                FrontCoverSource,
                BackCover,
                BackCoverSource,
                InsertedSheet,
                InsertedSheetSource,
                TabPaper,
                TabPaperSource,
                TabPaperFormat,
                TabCustomData,
                TabPaperOrder,
                TabPrintSettings,
                PaperSource,
                ColorMode,
                ChapterEnd,
                OriginalPrintableArea,
                ChapterColorMode,
                CanReverseHeaderFooterHorizontalPosition,
                IsChangePrepress,
                DocumentSize,
                LayoutedPageNumber,
                DecoretionPaperOrder,
                LargePaperWidth,
                LargePaperHeight,
                LargePrintableArea,
                IsMixedPaperSizeDecisionByManuscript,
                BookletManuscriptAdjustment,
                BindingMarginWidth,
                ManuscriptAdjustment,
                FrontCoverPrintMode,
                BackCoverPrintMode,
                Staple,
                SubsetStapleState,
                Stamp,
                HeaderFooterLayoutedPageChapter,
                IsHeaderLayoutedPage,
                IsFooterLayoutedPage,
                IsHeaderLayoutedPageCount,
                IsFooterLayoutedPageCount,
                InsertedSheetPrintMode,
                ManuscriptArrange,
                ManuscriptArrangeOffset,
                MarginArea,
                ManuscriptScaleRate,
                IsManuscriptZoom);
        }
        #endregion
    }
}
