/*
 * Sorts source attributes into conversion categories and prepares the tables used for simple
 * conversion, one set per document level. initializeConvertDivideTable fills six dictionaries from
 * DtIwdAttributeId to DtConvertType (Simple, Change or UnSupported): book, book attribute,
 * chapter, chapter attribute, logical page and logical-page attribute.
 * initializeSimpleConvertTable covers the book, chapter and logical-page attribute levels. For
 * each of these it creates an id table that maps to DtAttribute and a value table of
 * object-to-object dictionaries, then calls that level's filler method. Both methods log a start
 * and end around their work, and both replace their fields with new dictionaries on every call
 * rather than adding to the old ones.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Convert.IwdConvert;
using DtIwdAttributeId = Selnevel.elroVo.Binder.Convert.IwdConvert.CDtIwdInformation.DtIwdAttributeId;

namespace Selnevel.elroVo.Binder.Convert
{
    public partial class CDtIwdConverter
    {
        /// <summary>
        /// 変換テーブル初期化。
        /// </summary>
        private void initializeConvertDivideTable()
        {
            // The end log sits in a finally block, so it is written even if an Add throws. For
            // example, Dictionary.Add throws ArgumentException when the same id is added twice to
            // one table.
            try
            {
                // The method name comes from reflection at run time, so the log text follows a
                // rename. GetType() returns the runtime type, so a derived instance would log its
                // own class name here.
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

                //-------------------------------------------
                // CBookInfo
                //-------------------------------------------
                m_bookConvertTypeDivideTable = new Dictionary<DtIwdAttributeId, DtConvertType>();

                //--- 変換しない属性 ---
                m_bookConvertTypeDivideTable.Add(DtIwdAttributeId.BookDeviceName, DtConvertType.Change);		    // 機種情報
                // The book-level table holds exactly three ids: BookDeviceName as Change, and this
                // id and the next as UnSupported. Looking up an id that was never added through
                // the Dictionary indexer throws KeyNotFoundException, so lookups of arbitrary ids
                // need TryGetValue or ContainsKey.
                m_bookConvertTypeDivideTable.Add(DtIwdAttributeId.BookLocaleId, DtConvertType.UnSupported);		// 地域ID
                m_bookConvertTypeDivideTable.Add(DtIwdAttributeId.BookLogWmarkIds, DtConvertType.UnSupported);	    // 電子SCAN透かし識別子

                //-------------------------------------------
                // CBookAttributeInfo
                //-------------------------------------------
                m_bookAttributeConvertTypeDivideTable = new Dictionary<DtIwdAttributeId, DtConvertType>();

                //--- 単純変換によって変換したほうが効率がよい属性 ---
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.DocOrientation, DtConvertType.Simple);   // 原稿の向き
                // Each level has its own dictionary, so one id can carry different categories at
                // different levels. For example, PaperWatermark is Change in this book-attribute
                // table but Simple in the chapter-attribute table.
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.PageLayout, DtConvertType.Simple);       // 面付レイアウト
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.PageOrder, DtConvertType.Simple);        // 面付順
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.ChapDivide, DtConvertType.Simple);       // 章区切
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.BindLocation, DtConvertType.Simple);     // 綴じ位置
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.MsAdjust, DtConvertType.Simple);         // 用紙混在印刷調整
                // Staple and StaplePos are separate keys, each classified on its own, so changing
                // one entry does not move the other.
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.Staple, DtConvertType.Simple);           // ステープル
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.StaplePos, DtConvertType.Simple);        // ステープル位置
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.ZFold, DtConvertType.Simple);            // Z折
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.BkltOpen, DtConvertType.Simple);         // 冊子開く向き
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.BkltSaddleStitch, DtConvertType.Simple); // 冊子中綴じ
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.BkltBindCenter, DtConvertType.Simple);   // 中綴じ位置調整
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.BkltUnit, DtConvertType.Simple);         // 冊子折丁単位
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.BkltVolPage, DtConvertType.Simple);      // 冊子折丁ページ数
                // FrontCoverSource and BackCoverSource are Simple here, while the general
                // PaperSource id further down is Change.
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.FrontCoverSource, DtConvertType.Simple); // 表紙給紙元
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.BackCoverSource, DtConvertType.Simple);  // 裏表紙給紙元
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.TabpSource, DtConvertType.Simple);       // 見出し給紙元
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.TabpType, DtConvertType.Simple);         // 見出しの指定方法
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.InterleaveSource, DtConvertType.Simple); // 挿入紙給紙元
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.InterleavePrint, DtConvertType.Simple);  // 挿入紙印刷
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.IndextabType, DtConvertType.Simple);     // インデックス種類
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.FrontCoverPrint, DtConvertType.Simple);  // 表紙印刷
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.BackCoverPrint, DtConvertType.Simple);   // 裏表紙印刷
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.HolePunch, DtConvertType.Simple);        // 穴あけ
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.Trustprint, DtConvertType.Simple);       // 信頼性印刷
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.BorderLine, DtConvertType.Simple);       // 用紙混在境界線
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.MsArrange, DtConvertType.Simple);        // 用紙混在給紙マージ
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.FirstPage, DtConvertType.Simple);        // 開始ページ
                // The Simple group of the book-attribute table ends here, with 29 entries from
                // DocOrientation to LastPage.
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.LastPage, DtConvertType.Simple);         // 終了ページ

                //--- 変換倍率を計算する必要がある属性 ---
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.PaperSize, DtConvertType.Change);           // 用紙サイズ
                // The Change group of the book-attribute table has 14 entries, from PaperSize down
                // to PmarginInside.
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.PrintStyle, DtConvertType.Change);          // 印刷面設定
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.BindMargin, DtConvertType.Change);          // 綴じ代幅
                // PaperWatermark is Change at book-attribute level. The chapter-attribute table
                // lists the same id as Simple.
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.PaperWatermark, DtConvertType.Change);      // 用紙透かし指定
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.PaperSource, DtConvertType.Change);         // 給紙元
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.ColorMonoPrint, DtConvertType.Change);      // 色混在モノクロ印刷指定
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.DecoratePattern, DtConvertType.Change);      // 装飾パターン
                // ZoomForArea is Change both here and in the chapter-attribute table. ZoomForPaper
                // appears only at chapter level.
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.ZoomForArea, DtConvertType.Change);         // 領域指定の倍率
                // All six page-margin ids (left, top, right, bottom, outside, inside) are Change
                // here. None of them is a key in the chapter or logical-page attribute tables.
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.PmarginLeft, DtConvertType.Change);         // 本文のページの余白左
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.PmarginTop, DtConvertType.Change);          // 本文のページの余白上
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.PmarginRight, DtConvertType.Change);        // 本文のページの余白右
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.PmarginBottom, DtConvertType.Change);       // 本文のページの余白下
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.PmarginOutside, DtConvertType.Change);      // 本文のページの余白外側
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.PmarginInside, DtConvertType.Change);       // 本文のページの余白内側

                //--- 変換しない属性 ---
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.BkltBind, DtConvertType.UnSupported);             // 冊子綴じ指定
                // The UnSupported group of the book-attribute table has 23 entries, from BkltBind
                // to PftBottom.
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.BkltBindMargin, DtConvertType.UnSupported);       // 冊子綴じ代幅
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.BkltMsAdjust, DtConvertType.UnSupported);         // 冊子の用紙混在印刷調整
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.BkltGutterShift, DtConvertType.UnSupported);       // 冊子シフト
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.BkltGutterShiftMethod, DtConvertType.UnSupported); // 冊子シフト方法
                // Keys are enum members, so names such as BkltGutterShiftvolAll must match
                // DtIwdAttributeId exactly, or the file does not compile.
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.BkltGutterShiftvolAll, DtConvertType.UnSupported); // 冊子折全体の冊子シフト量
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.BkltGutterShiftvolPaper, DtConvertType.UnSupported);// 冊子折紙の冊子シフト量
                // MsWatermark is UnSupported at all three attribute levels: book, chapter and
                // logical page.
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.MsWatermark, DtConvertType.UnSupported);          // 用紙毎の透かし指定
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.PrnAnnotation, DtConvertType.UnSupported);        // 付箋出力の必要性
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.TocOrientation, DtConvertType.UnSupported);       // 見出し目次最上部ラベルの向き
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.TocHeadMark, DtConvertType.UnSupported);          // 見出し目次最上部ラベルの表示のしかた
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.TocPrnPage, DtConvertType.UnSupported);           // 見出し目次文字列のページ標記
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.TocLeader, DtConvertType.UnSupported);            // 見出し目次のリーダー符
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.TocFontName, DtConvertType.UnSupported);          // 見出し目次のフォント名
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.TocFontSize, DtConvertType.UnSupported);          // 見出し目次のフォントサイズ
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.TocFontColor, DtConvertType.UnSupported);         // 見出し目次のフォント色
                // PostcardType is registered only in the book-attribute table.
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.PostcardType, DtConvertType.UnSupported);         // はがき指定
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.BkltTrimmer, DtConvertType.UnSupported);          // 冊子折丁カッター
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.BkltTrimmerCut, DtConvertType.UnSupported);       // 冊子折丁カット量
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.BkltAbsTrimmerCut, DtConvertType.UnSupported);    // 冊子折丁カット量設値
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.AccordSpecprn, DtConvertType.UnSupported);        // 本文１ページ目調整
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.PhdTop, DtConvertType.UnSupported);               // ヘッダー上白ベタ
                // PftBottom is UnSupported here, while PftNoPrn is Change in the logical-page
                // attribute table. The two are separate enum members with separate entries.
                m_bookAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.PftBottom, DtConvertType.UnSupported);            // フッター下白べた

                //-------------------------------------------
                // CChapterInfo
                //-------------------------------------------
                m_chapterConvertTypeDivideTable = new Dictionary<DtIwdAttributeId, DtConvertType>();

                //-------------------------------------------
                // CChapterAttributeInfo
                //-------------------------------------------
                m_chapterAttributeConvertTypeDivideTable = new Dictionary<DtIwdAttributeId, DtConvertType>();

                //--- 単純変換によって変換したほうが効率がよい属性 ---
                m_chapterAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.StapleChap, DtConvertType.Simple);     // ステープル指定
                // The chapter-level table m_chapterConvertTypeDivideTable is created with no
                // entries, so every lookup in it misses. This chapter-attribute table starts with
                // four Simple ids, including StapleChap, which appears at no other level.
                m_chapterAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.PaperWatermark, DtConvertType.Simple); // 本文用紙透かし指定
                m_chapterAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.BorderLine, DtConvertType.Simple);     // 用紙混在境界線
                // MsArrange is Simple at all three attribute levels, so it gets the same category
                // wherever it is found.
                m_chapterAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.MsArrange, DtConvertType.Simple);      // 用紙混在給紙マージ

                //--- 変換倍率を計算する必要がある属性 ---
                m_chapterAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.PaperSize, DtConvertType.Change);         // 用紙サイズ
                // PrintStyle and PaperSize are Change at both book and chapter attribute level.
                m_chapterAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.PrintStyle, DtConvertType.Change);        // 印刷面設定
                m_chapterAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.PaperSource, DtConvertType.Change);       // 給紙元
                m_chapterAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.ColorMonoPrint, DtConvertType.Change);    // 色混在モノクロ印刷指定
                m_chapterAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.ZoomForArea, DtConvertType.Change);       // 領域指定の倍率
                // ZoomForPaper is a key only in this table. The chapter-attribute Change group
                // ends here with six entries.
                m_chapterAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.ZoomForPaper, DtConvertType.Change);      // 用紙指定の倍率

                //--- 変換しない属性 ---
                m_chapterAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.MsWatermark, DtConvertType.UnSupported);           // 用紙毎の透かし指定
                // The chapter-attribute UnSupported group has four entries: MsWatermark,
                // TocPrnCaption and the two FollowBookattr ids.
                m_chapterAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.TocPrnCaption, DtConvertType.UnSupported);         // 章タイトルの見出し目次印刷の必要性
                m_chapterAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.PzFollowBookattr, DtConvertType.UnSupported);      // 本文のページのレイアウトの設定
                // PaFollowBookattr is a key only here. The logical-page attribute table has a
                // separate PaFollowChapattr entry.
                m_chapterAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.PaFollowBookattr, DtConvertType.UnSupported);      // 本文のページの余白の設定

                //-------------------------------------------
                // CLogPageInfo
                //-------------------------------------------
                m_logPageConvertTypeDivideTable = new Dictionary<DtIwdAttributeId, DtConvertType>();

                //--- 変換しない属性 ---
                m_logPageConvertTypeDivideTable.Add(DtIwdAttributeId.ChapterBorderlineId, DtConvertType.UnSupported);   // 章毎の境界線の識別番号

                //-------------------------------------------
                // CLogPageAttributeInfo
                //-------------------------------------------
                m_logPageAttributeConvertTypeDivideTable = new Dictionary<DtIwdAttributeId, DtConvertType>();
                //--- 単純変換によって変換したほうが効率がよい属性 ---
                m_logPageAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.CmFollowChapattr, DtConvertType.Simple); // 報告書等のカラーモノクロ印刷の設定
                // The logical-page attribute table has three Simple ids: CmFollowChapattr, NoZoom
                // and MsArrange.
                m_logPageAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.NoZoom, DtConvertType.Simple);           // 拡大印刷を無効
                // MsArrange completes its Simple classification at all three attribute levels.
                m_logPageAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.MsArrange, DtConvertType.Simple);        // 用紙混在給紙のマージ量

                //--- 変換倍率を計算する必要がある属性 ---
                m_logPageAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.PageRotation, DtConvertType.Change);     // 変換倍率と出力制御
                // ColorMonoPrint is Change in the book, chapter and logical-page attribute tables
                // alike.
                m_logPageAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.ColorMonoPrint, DtConvertType.Change);    // 色混在モノクロ印刷指定
                // The Change group here has nine entries, from PageRotation to PftNoPrn. ZoomRate
                // is a key only at this level.
                m_logPageAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.ZoomRate, DtConvertType.Change);          // 倍率
                m_logPageAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.MsPosXLength, DtConvertType.Change);      // 部分印刷x座標位置
                // MsPosYLlength is the enum member as spelled. MsPosXLength and MsPosYLlength are
                // Change, while Ms_PosX and Ms_PosY below are UnSupported.
                m_logPageAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.MsPosYLlength, DtConvertType.Change);     // 部分印刷y座標位置
                m_logPageAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.MhdNoPrn, DtConvertType.Change);          // ヘッダ部分印刷を無効
                m_logPageAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.MftNoPrn, DtConvertType.Change);          // フッター部分印刷を無効
                // The four NoPrn ids (MhdNoPrn, MftNoPrn, PhdNoPrn, PftNoPrn) are distinct keys,
                // all classified as Change.
                m_logPageAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.PhdNoPrn, DtConvertType.Change);          // ヘッダ部分印刷を無効
                m_logPageAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.PftNoPrn, DtConvertType.Change);          // フッター部分印刷を無効

                //--- 変換しない属性 ---
                m_logPageAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.MsWatermark, DtConvertType.UnSupported);  // 用紙毎の透かし指定
                // TocPageTag has no trailing remark but is still registered as UnSupported.
                m_logPageAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.TocPageTag, DtConvertType.UnSupported);
                // Ms_PosX and Ms_PosY differ from MsPosXLength and MsPosYLlength above, so each
                // pair keeps its own category.
                m_logPageAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.Ms_PosX, DtConvertType.UnSupported);      // 部分印刷x座標位置
                m_logPageAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.Ms_PosY, DtConvertType.UnSupported);      // 部分印刷y座標位置
                m_logPageAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.EdFollowChapattr, DtConvertType.UnSupported); // 本文のページ用の面付の設定
                // The logical-page attribute UnSupported group ends here with six entries.
                m_logPageAttributeConvertTypeDivideTable.Add(DtIwdAttributeId.PaFollowChapattr, DtConvertType.UnSupported); // 本文のページのレイアウトの設定
            }
            finally
            {
                // This runs on both normal exit and exception, and builds the method name the same
                // way as the start log, so the two log lines pair up.
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 単純変換テーブル初期化。
        /// </summary>
        private void initializeSimpleConvertTable()
        {
            // As in the divide-table method, the finally block keeps the start and end log calls
            // paired even if a filler method throws.
            try
            {
                // Unlike initializeConvertDivideTable, this log text is a fixed string. Renaming
                // the class or method does not change what is logged here or in the matching end
                // call.
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtIwdConverter.initializeSimpleConvertTable");

                //-------------------------------------------
                // CBookAttributeInfo
                //-------------------------------------------
                m_bookSimpleIdConvertTable = new Dictionary<DtIwdAttributeId, DtAttribute>();
                // The value table maps each id to its own inner dictionary with object keys and
                // values, so value pairs of different types can share one outer table.
                m_bookSimpleValueConvertTable = new Dictionary<DtIwdAttributeId, Dictionary<object, object>>();
                // The filler runs only after both book dictionaries have been assigned. Because
                // new instances are created each time, calling this method again starts from empty
                // tables instead of hitting duplicate-key errors.
                initializeBookAttributeSimpleConvertTable();

                //-------------------------------------------
                // CChapterAttributeInfo
                //-------------------------------------------
                m_chapterSimpleIdConvertTable = new Dictionary<DtIwdAttributeId, DtAttribute>();
                // The chapter id and value tables follow the same layout as the book pair. They
                // are separate instances, so chapter entries never mix with book entries.
                m_chapterSimpleValueConvertTable = new Dictionary<DtIwdAttributeId, Dictionary<object, object>>();
                // This is called after both chapter dictionaries exist, matching the order used
                // for the book level.
                initializeChapterAttributeSimpleConvertTable();

                //-------------------------------------------
                // CLogPageAttributeInfo
                //-------------------------------------------
                m_logPageSimpleIdConvertTable = new Dictionary<DtIwdAttributeId, DtAttribute>();
                // The logical-page pair uses the same key and value types as the other two levels.
                m_logPageSimpleValueConvertTable = new Dictionary<DtIwdAttributeId, Dictionary<object, object>>();
                // This is the last of the three fillers. The order is book, chapter, then logical
                // page.
                initializeLogPageAttributeSimpleConvertTable();
            }
            finally
            {
                // The end log text repeats the fixed string of the start log, so both must be
                // edited together when the method is renamed.
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtIwdConverter.initializeSimpleConvertTable");
            }
        }
    }
}
