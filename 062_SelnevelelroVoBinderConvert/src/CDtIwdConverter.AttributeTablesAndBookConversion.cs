/*
 * Reads attribute records from IWD data and turns them into this program's own attribute IDs and
 * enum or flag values, at book, book-attribute, chapter and logical-page level. Simple attributes
 * go through two lookups: an ID table that renames the attribute and a value table that maps its
 * raw code to a target value. Attributes that need more work go through delegate tables that send
 * each attribute ID to a handler method. convertIwdInfroamtion drives the run: it prepares the
 * tables, converts book data, then book attributes with their chapters, then header and footer
 * formats, passing the same accessor to each step.
 */
using Selnevel.elroVo.Binder.Common;
using System;
using System.Collections.Generic;
using System.Reflection;
using Selnevel.elroVo.Binder.Convert;
using Selnevel.elroVo.Binder.Convert.IwdConvert;


namespace Selnevel.elroVo.Binder.Convert
{
    /// <summary>
    /// IWDデータに対するコンバートを行うImportクラス。
    /// </summary>
    public partial class CDtIwdConverter
    {
        /// <summary>
        /// ChapterAttribute用のConvertテーブルを生成する
        /// </summary>
        private void initializeChapterAttributeSimpleConvertTable()
        {
            // 登録するデータを類型化する
            m_chapterAttributeSimpleIdConvertTable = new Dictionary<CDtIwdInformation.DtIwdAttributeId, DtAttribute>();

            /// 用紙サイズ
            m_chapterAttributeSimpleIdConvertTable.Add(CDtIwdInformation.DtIwdAttributeId.PaperSize, DtAttribute.PaperSize);
            /// 印刷の方向
            m_chapterAttributeSimpleIdConvertTable.Add(CDtIwdInformation.DtIwdAttributeId.PrintStyle, DtAttribute.PrintStyle);
            /// ステイプルオフセットチャプター
            m_chapterAttributeSimpleIdConvertTable.Add(CDtIwdInformation.DtIwdAttributeId.StapleChap, DtAttribute.Staple);
            /// 用紙に合わせる
            m_chapterAttributeSimpleIdConvertTable.Add(CDtIwdInformation.DtIwdAttributeId.PaperWatermark, DtAttribute.ChapterZoomForPaper);
            /// 枠線
            m_chapterAttributeSimpleIdConvertTable.Add(CDtIwdInformation.DtIwdAttributeId.BorderLine, DtAttribute.Borderline);
            /// 配置の種類
            m_chapterAttributeSimpleIdConvertTable.Add(CDtIwdInformation.DtIwdAttributeId.MsArrange, DtAttribute.ManuscriptArrange);

            // 変換する値を類型化する。
            m_chapterAttributeSimpleValueConvertTable = new Dictionary<CDtIwdInformation.DtIwdAttributeId, Dictionary<object, object>>();

            /// 印刷の方向
            Dictionary<object, object> changeSourceAndTargetValuePrintStyle = new Dictionary<object, object>();
            // Keys are boxed bytes, and a boxed byte only equals another boxed byte, so a lookup
            // with an int or short 1 finds nothing; raw 1 gives OneSide and raw 2 gives BothSides.
            changeSourceAndTargetValuePrintStyle.Add((byte)1, DtPrintStyle.OneSide);
            changeSourceAndTargetValuePrintStyle.Add((byte)2, DtPrintStyle.BothSides);
            // The value table uses the same attribute ID as the ID table, so one ID finds both the
            // target attribute and its value map; Add throws if an ID is registered twice, so this
            // method can only run once per table instance.
            m_chapterAttributeSimpleValueConvertTable.Add(CDtIwdInformation.DtIwdAttributeId.PrintStyle, changeSourceAndTargetValuePrintStyle);

            /// ステープル印刷のオン/オフ
            Dictionary<object, object> changeSourceAndTargetValueStaple = new Dictionary<object, object>();
            // Raw 0 gives SET and raw 1 gives SIMPLE; any other byte has no entry here.
            changeSourceAndTargetValueStaple.Add((byte)0, DtStaple.SET);
            changeSourceAndTargetValueStaple.Add((byte)1, DtStaple.SIMPLE);
            // StapleChap is renamed to the Staple attribute by the ID table above, and this map
            // gives it its value.
            m_chapterAttributeSimpleValueConvertTable.Add(CDtIwdInformation.DtIwdAttributeId.StapleChap, changeSourceAndTargetValueStaple);

            /// 用紙に合わせる
            Dictionary<object, object> changeSourceAndTargetValueZoomForPaper = new Dictionary<object, object>();
            // A 0/1 byte becomes a bool, so raw 1 sets the zoom-for-paper attribute to true.
            changeSourceAndTargetValueZoomForPaper.Add((byte)0, false);
            changeSourceAndTargetValueZoomForPaper.Add((byte)1, true);
            // This is registered under PaperWatermark, which the ID table above renames to
            // ChapterZoomForPaper.
            m_chapterAttributeSimpleValueConvertTable.Add(CDtIwdInformation.DtIwdAttributeId.PaperWatermark, changeSourceAndTargetValueZoomForPaper);

            /// 枠線
            Dictionary<object, object> changeSourceAndTargetValueBorderLine = new Dictionary<object, object>();
            // Codes 0 to 8 each map to one border style; for example raw 3 gives VERT1 and raw 8
            // gives HORI2.
            changeSourceAndTargetValueBorderLine.Add((byte)0, DtBorderline.None);
            changeSourceAndTargetValueBorderLine.Add((byte)1, DtBorderline.FULL1);
            changeSourceAndTargetValueBorderLine.Add((byte)2, DtBorderline.HORI1);
            changeSourceAndTargetValueBorderLine.Add((byte)3, DtBorderline.VERT1);
            changeSourceAndTargetValueBorderLine.Add((byte)4, DtBorderline.TBOX1);
            changeSourceAndTargetValueBorderLine.Add((byte)5, DtBorderline.PORT1);
            changeSourceAndTargetValueBorderLine.Add((byte)6, DtBorderline.TTAL1);
            changeSourceAndTargetValueBorderLine.Add((byte)7, DtBorderline.VERT2);
            changeSourceAndTargetValueBorderLine.Add((byte)8, DtBorderline.HORI2);
            // PaperSize is in the chapter ID table but gets no value map in this method, unlike
            // the five IDs mapped here.
            m_chapterAttributeSimpleValueConvertTable.Add(CDtIwdInformation.DtIwdAttributeId.BorderLine, changeSourceAndTargetValueBorderLine);

            /// 配置の種類
            Dictionary<object, object> changeSourceAndTargetValueMsArrange = new Dictionary<object, object>();
            // Codes 1 to 9 map to arrangement kinds, with 9 giving None; raw 0 has no entry.
            changeSourceAndTargetValueMsArrange.Add((byte)1, DtManuscriptArrange.Replicate);
            changeSourceAndTargetValueMsArrange.Add((byte)2, DtManuscriptArrange.Overlay);
            changeSourceAndTargetValueMsArrange.Add((byte)3, DtManuscriptArrange.Cutmark);
            changeSourceAndTargetValueMsArrange.Add((byte)4, DtManuscriptArrange.Crossmark);
            changeSourceAndTargetValueMsArrange.Add((byte)5, DtManuscriptArrange.RightDirection);
            changeSourceAndTargetValueMsArrange.Add((byte)6, DtManuscriptArrange.DownDirection);
            changeSourceAndTargetValueMsArrange.Add((byte)7, DtManuscriptArrange.LeftDirection);
            changeSourceAndTargetValueMsArrange.Add((byte)8, DtManuscriptArrange.UpDirection);
            changeSourceAndTargetValueMsArrange.Add((byte)9, DtManuscriptArrange.None);
            // The same codes are mapped again for logical pages below, where code 10 is also
            // accepted.
            m_chapterAttributeSimpleValueConvertTable.Add(CDtIwdInformation.DtIwdAttributeId.MsArrange, changeSourceAndTargetValueMsArrange);
        }


        /// <summary>
        /// LogPageAttribute用のConvertテーブルを生成する
        /// </summary>
        private void initializeLogPageAttributeSimpleConvertTable()
        {
            // 登録するデータを類型化する
            m_logPageAttributeSimpleIdConvertTable = new Dictionary<CDtIwdInformation.DtIwdAttributeId, DtAttribute>();

            /// 等倍フラグ
            m_logPageAttributeSimpleIdConvertTable.Add(CDtIwdInformation.DtIwdAttributeId.NoZoom, DtAttribute.LogPageNoZoom);
            /// 配置の種類
            m_logPageAttributeSimpleIdConvertTable.Add(CDtIwdInformation.DtIwdAttributeId.MsArrange, DtAttribute.ManuscriptArrange);

            // 変換する値を類型化する。
            m_logPageAttributeSimpleValueConvertTable = new Dictionary<CDtIwdInformation.DtIwdAttributeId, Dictionary<object,object>>();

            /// 等倍フラグ
            Dictionary<object, object> changeSourceAndTargetLogPageNoZoom = new Dictionary<object, object>();
            // The mapping is reversed: raw 0 gives LogPageNoZoom true and raw 1 gives false.
            changeSourceAndTargetLogPageNoZoom.Add((byte)0, true);
            changeSourceAndTargetLogPageNoZoom.Add((byte)1, false);
            // NoZoom is renamed to LogPageNoZoom by the ID table above and gets its value from
            // this map.
            m_logPageAttributeSimpleValueConvertTable.Add(CDtIwdInformation.DtIwdAttributeId.NoZoom, changeSourceAndTargetLogPageNoZoom);

            /// 配置の種類
            Dictionary<object, object> changeSourceAndTargetValueMsArrange = new Dictionary<object, object>();
            // Codes 1 to 9 match the chapter arrangement map built in
            // initializeChapterAttributeSimpleConvertTable.
            changeSourceAndTargetValueMsArrange.Add((byte)1, DtManuscriptArrange.Replicate);
            changeSourceAndTargetValueMsArrange.Add((byte)2, DtManuscriptArrange.Overlay);
            changeSourceAndTargetValueMsArrange.Add((byte)3, DtManuscriptArrange.Cutmark);
            changeSourceAndTargetValueMsArrange.Add((byte)4, DtManuscriptArrange.Crossmark);
            changeSourceAndTargetValueMsArrange.Add((byte)5, DtManuscriptArrange.RightDirection);
            changeSourceAndTargetValueMsArrange.Add((byte)6, DtManuscriptArrange.DownDirection);
            changeSourceAndTargetValueMsArrange.Add((byte)7, DtManuscriptArrange.LeftDirection);
            changeSourceAndTargetValueMsArrange.Add((byte)8, DtManuscriptArrange.UpDirection);
            changeSourceAndTargetValueMsArrange.Add((byte)9, DtManuscriptArrange.None);
            // default(DtManuscriptArrange) is the enum value whose number is 0, so raw 10 gives
            // whichever member, if any, has that number.
            changeSourceAndTargetValueMsArrange.Add((byte)10, default(DtManuscriptArrange));
            // This map is separate from the chapter one, so a change to either arrangement map
            // does not affect the other.
            m_logPageAttributeSimpleValueConvertTable.Add(CDtIwdInformation.DtIwdAttributeId.MsArrange, changeSourceAndTargetValueMsArrange);
        }


        /// <summary>
        /// 複雑なコンバートを行うためのデリゲートテーブルを作成する。
        /// </summary>
        private void initializeChangeConvertTable()
        {
            // Each table maps an attribute ID to a delegate bound to this instance, so a handler
            // looked up here runs against this converter's state. Handlers are grouped by level:
            // book, book attribute, chapter, chapter attribute, logical page and logical-page
            // attribute.
            try
            {
                // The method name comes from reflection at run time, and the log name begins with
                // the runtime type name.
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
                
                /// Bookの属性ID取得対象の変換テーブル
                m_bookChangeConvertTable = new Dictionary<CDtIwdInformation.DtIwdAttributeId,changeConvertBookMethod> ();
                /// プリンター名
                m_bookChangeConvertTable.Add(CDtIwdInformation.DtIwdAttributeId.BookDeviceName, new changeConvertBookMethod(this.changeConvertBookDeviceName));

                /// BookAttributeの属性ID取得対象の変換テーブル
                m_bookAttributeChangeConvertTable = new Dictionary<CDtIwdInformation.DtIwdAttributeId,changeConvertBookMethod>();
                /// 用紙サイズ
                m_bookAttributeChangeConvertTable.Add(CDtIwdInformation.DtIwdAttributeId.PaperSize, new changeConvertBookMethod(this.changeConvertPaperSize));
                /// 印刷の方向
                m_bookAttributeChangeConvertTable.Add(CDtIwdInformation.DtIwdAttributeId.PrintStyle, new changeConvertBookMethod(this.changeConvertPrintStyle));
                /// 製本余白
                m_bookAttributeChangeConvertTable.Add(CDtIwdInformation.DtIwdAttributeId.BindMargin, new changeConvertBookMethod(this.changeConvertBindMargin));
                /// 用紙に合わせる
                m_bookAttributeChangeConvertTable.Add(CDtIwdInformation.DtIwdAttributeId.PaperWatermark, new changeConvertBookMethod(this.changeConvertPaperWatermark));
                /// 給紙トレイ
                m_bookAttributeChangeConvertTable.Add(CDtIwdInformation.DtIwdAttributeId.PaperSource, new changeConvertBookMethod(this.changeConvertPaperSource));
                /// カラー／モノクロ印刷の指定
                m_bookAttributeChangeConvertTable.Add(CDtIwdInformation.DtIwdAttributeId.ColorMonoPrint, new changeConvertBookMethod(this.changeConvertColorMonoPrint));
                /// スタンプ配置の種類
                m_bookAttributeChangeConvertTable.Add(CDtIwdInformation.DtIwdAttributeId.DecoratePattern, new changeConvertBookMethod(this.changeConvertDecoratePattern));
                ///エリアに合わせる
                m_bookAttributeChangeConvertTable.Add(CDtIwdInformation.DtIwdAttributeId.ZoomForArea, new changeConvertBookMethod(this.changeConvertZoomForAreaPaper));
                /// 左
                m_bookAttributeChangeConvertTable.Add(CDtIwdInformation.DtIwdAttributeId.PmarginLeft, new changeConvertBookMethod(this.changeConvertMarginArea));
                /// 上
                m_bookAttributeChangeConvertTable.Add(CDtIwdInformation.DtIwdAttributeId.PmarginTop, new changeConvertBookMethod(this.changeConvertMarginArea));
                /// 右
                m_bookAttributeChangeConvertTable.Add(CDtIwdInformation.DtIwdAttributeId.PmarginRight, new changeConvertBookMethod(this.changeConvertMarginArea));
                /// 下
                m_bookAttributeChangeConvertTable.Add(CDtIwdInformation.DtIwdAttributeId.PmarginBottom, new changeConvertBookMethod(this.changeConvertMarginArea));
                /// 外側
                m_bookAttributeChangeConvertTable.Add(CDtIwdInformation.DtIwdAttributeId.PmarginOutside, new changeConvertBookMethod(this.changeConvertMarginArea));
                /// 内側
                m_bookAttributeChangeConvertTable.Add(CDtIwdInformation.DtIwdAttributeId.PmarginInside, new changeConvertBookMethod(this.changeConvertMarginArea));

                /// Chapterの属性ID取得対象の変換テーブル
                m_chapterChangeConvertTable = new Dictionary<CDtIwdInformation.DtIwdAttributeId, changeConvertChapterMethod>();

                /// ChapterAttributeの属性ID取得対象の変換テーブル
                m_chapterAttributeChangeConvertTable = new Dictionary<CDtIwdInformation.DtIwdAttributeId, changeConvertChapterMethod>();
                /// 用紙サイズ
                m_chapterAttributeChangeConvertTable.Add(CDtIwdInformation.DtIwdAttributeId.PaperSize, new changeConvertChapterMethod(this.changeConvertPaperSize));
                /// 印刷の方向
                m_chapterAttributeChangeConvertTable.Add(CDtIwdInformation.DtIwdAttributeId.PrintStyle, new changeConvertChapterMethod(this.changeConvertPrintStyle));
                /// 給紙トレイ
                m_chapterAttributeChangeConvertTable.Add(CDtIwdInformation.DtIwdAttributeId.PaperSource, new changeConvertChapterMethod(this.changeConvertPaperSource));
                /// カラー／モノクロ印刷の指定
                m_chapterAttributeChangeConvertTable.Add(CDtIwdInformation.DtIwdAttributeId.ColorMonoPrint, new changeConvertChapterMethod(this.changeConvertColorMonoPrint));
                ///エリアに合わせる
                m_chapterAttributeChangeConvertTable.Add(CDtIwdInformation.DtIwdAttributeId.ZoomForArea, new changeConvertChapterMethod(this.changeConvertZoomForAreaPaper));
                /// 用紙に合わせる
                m_chapterAttributeChangeConvertTable.Add(CDtIwdInformation.DtIwdAttributeId.ZoomForPaper, new changeConvertChapterMethod(this.changeConvertZoomForAreaPaper));

                /// LogPageの属性ID取得対象の変換テーブル
                m_logPageChangeConvertTable = new Dictionary<CDtIwdInformation.DtIwdAttributeId, changeConvertLogPageMethod>();

                /// LogPageAttributeの属性ID取得対象の変換テーブル
                m_logPageAttributeChangeConvertTable = new Dictionary<CDtIwdInformation.DtIwdAttributeId, changeConvertLogPageMethod>();
                /// カラー／モノクロ印刷の指定
                m_logPageAttributeChangeConvertTable.Add(CDtIwdInformation.DtIwdAttributeId.ColorMonoPrint, new changeConvertLogPageMethod(this.changeConvertColorMonoPrint));
                /// ページ回転
                m_logPageAttributeChangeConvertTable.Add(CDtIwdInformation.DtIwdAttributeId.PageRotation, new changeConvertLogPageMethod(this.changeConvertPageRotation));
                /// 拡大率
                m_logPageAttributeChangeConvertTable.Add(CDtIwdInformation.DtIwdAttributeId.ZoomRate, new changeConvertLogPageMethod(this.changeConvertZoomRate));
                /// 配置の補正(X:インチ)
                m_logPageAttributeChangeConvertTable.Add(CDtIwdInformation.DtIwdAttributeId.MsPosXLength, new changeConvertLogPageMethod(this.changeConvertManuscriptArrangeOffset));
                /// 配置の補正(Y:インチ)
                m_logPageAttributeChangeConvertTable.Add(CDtIwdInformation.DtIwdAttributeId.MsPosYLlength, new changeConvertLogPageMethod(this.changeConvertManuscriptArrangeOffset));
                /// ドキュメントヘッダー開始ページ
                m_logPageAttributeChangeConvertTable.Add(CDtIwdInformation.DtIwdAttributeId.MhdNoPrn, new changeConvertLogPageMethod(this.changeConvertHeaderDocumentPage));
                /// ドキュメントフッター開始ページ
                m_logPageAttributeChangeConvertTable.Add(CDtIwdInformation.DtIwdAttributeId.MftNoPrn, new changeConvertLogPageMethod(this.changeConvertFooterDocumentPage));
                /// レイアウトヘッダー開始ページ
                m_logPageAttributeChangeConvertTable.Add(CDtIwdInformation.DtIwdAttributeId.PhdNoPrn, new changeConvertLogPageMethod(this.changeConvertHeaderLayoutedPage));
                /// レイアウトフッター開始ページ
                m_logPageAttributeChangeConvertTable.Add(CDtIwdInformation.DtIwdAttributeId.PftNoPrn, new changeConvertLogPageMethod(this.changeConvertFooterLayoutedPage));
            }
            finally
            {
                // This sits in finally, so the end entry is logged even if an Add throws, for
                // example on a duplicate key.
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
            
        }

        /// <summary>
        /// 値のコンバートに用いるテーブルを作成する。
        /// </summary>
        private void initializeChangeConvertValueTable()
        {
            // These tables map raw values only and take no attribute ID, so each can be reused by
            // any handler that converts the matching kind of value.
            try
            {
                // The entry is logged inside the try, and its finally partner below logs the end
                // on every exit path.
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);

                //用紙サイズ
                m_paperSizeValueConvertTable = new Dictionary<object, object> ();
                // 0 gives no paper size (original size), and -1 to -4 give the mixed papers. Positive codes
                // other than 0 have no entry here.
                m_paperSizeValueConvertTable.Add((short)0, DtPaperSize.MatchOriginalSize);
                // Keys here are boxed shorts, so only a short raw value matches; a byte or int -1
                // finds no entry.
                m_paperSizeValueConvertTable.Add((short)-1, DtPaperSize.MixedPaperA4A3);
                m_paperSizeValueConvertTable.Add((short)-2, DtPaperSize.MixedPaperB5B4);
                m_paperSizeValueConvertTable.Add((short)-3, DtPaperSize.MixedPaperLTR1117);
                // Codes -1 to -4 each pick one mixed-paper pair, for example -3 gives
                // MixedPaperLTR1117.
                m_paperSizeValueConvertTable.Add((short)-4, DtPaperSize.MixedPaperLTRLGL);

                //印刷の方向
                m_paperOrientationValueConvertTable = new Dictionary<object, object> ();
                // Raw 1 gives Portrait and raw 2 gives Landscape; the keys are bytes, unlike the
                // short keys of the paper-size table.
                m_paperOrientationValueConvertTable.Add((byte)1, DtPaperOrient.Portrait);
                // This table is separate from the PrintStyle value map for chapters, which maps
                // the same codes 1 and 2 to one-sided and two-sided printing instead.
                m_paperOrientationValueConvertTable.Add((byte)2, DtPaperOrient.Landscape);

                //パンフレットレイアウト
                m_pageLayoutValueConvertTable = new Dictionary<object, object> ();
                // Codes 1 to 7 give the pages-per-sheet layouts in rising order, for example raw 3
                // gives FourUp.
                m_pageLayoutValueConvertTable.Add((byte)1, DtPageLayout.OneUp);
                m_pageLayoutValueConvertTable.Add((byte)2, DtPageLayout.TwoUp);
                m_pageLayoutValueConvertTable.Add((byte)3, DtPageLayout.FourUp);
                m_pageLayoutValueConvertTable.Add((byte)4, DtPageLayout.SixUp);
                m_pageLayoutValueConvertTable.Add((byte)5, DtPageLayout.EightUp);
                m_pageLayoutValueConvertTable.Add((byte)6, DtPageLayout.NineUp);
                // Raw 0 and codes above 7 have no entry in this table.
                m_pageLayoutValueConvertTable.Add((byte)7, DtPageLayout.SixteenUp);

                //ページ順
                m_pageLayoutOrderValueConvertTable = new Dictionary<object, object> ();
                // Codes 0 to 12 each have an entry, but some target values repeat, so the table
                // cannot be turned round into a unique reverse map.
                m_pageLayoutOrderValueConvertTable.Add((byte)0, DtPageLayoutOrder.LowerRight);
                m_pageLayoutOrderValueConvertTable.Add((byte)1, DtPageLayoutOrder.LowerLeft);
                m_pageLayoutOrderValueConvertTable.Add((byte)2, DtPageLayoutOrder.UpperRight);
                m_pageLayoutOrderValueConvertTable.Add((byte)3, DtPageLayoutOrder.UpperLeft);
                m_pageLayoutOrderValueConvertTable.Add((byte)4, DtPageLayoutOrder.Right);
                // Raw 5 gives LowerLeft, the same value as raw 1; raw 6 and 7 likewise repeat the
                // values of raw 2 and 3.
                m_pageLayoutOrderValueConvertTable.Add((byte)5, DtPageLayoutOrder.LowerLeft);
                m_pageLayoutOrderValueConvertTable.Add((byte)6, DtPageLayoutOrder.UpperRight);
                m_pageLayoutOrderValueConvertTable.Add((byte)7, DtPageLayoutOrder.UpperLeft);
                m_pageLayoutOrderValueConvertTable.Add((byte)8, DtPageLayoutOrder.Left);
                m_pageLayoutOrderValueConvertTable.Add((byte)9, DtPageLayoutOrder.Bottom);
                m_pageLayoutOrderValueConvertTable.Add((byte)10, DtPageLayoutOrder.Up);
                // Raw 11 gives Right, the same value as raw 4.
                m_pageLayoutOrderValueConvertTable.Add((byte)11, DtPageLayoutOrder.Right);
                m_pageLayoutOrderValueConvertTable.Add((byte)12, DtPageLayoutOrder.Down);
            }
            finally
            {
                // This runs in finally, so the end entry is logged even if building a table fails
                // partway.
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// 取得したコネクタークラスの情報から、コンバート処理を行うメソッド.
        /// </summary>
        /// <param name="i_iwdInformation">取得したコネクタークラスの情報</param>
        /// <param name="i_iwdInformationAccessor">IWD情報のアクセサー</param>
        private void convertIwdInfroamtion(CDtIwdInformation i_iwdInformation, CDtIwdInformationAccessor i_iwdInformationAccessor)
        {
            // i_iwdInformation must not be null, because its members are read without a check.
            try
            {
                // Both arguments are logged at entry, formatted into the two placeholders.
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}",
                    i_iwdInformation, i_iwdInformationAccessor);

                //コンバートテーブルの初期化
                initializeConvertTable();

                // Bookデータをコンバート
                convertIwdBookInfroamtion(i_iwdInformation.Book, i_iwdInformationAccessor);

                // BookAttributeデータをコンバート
                convertIwdBookAttribute(i_iwdInformation.BookAttribute, i_iwdInformationAccessor);

                // ヘッダー・フッターフォーマットのコンバート
                convertIwdHeaderFooterControlInformation(i_iwdInformation.Book.HeaderFooterControlInformationList, i_iwdInformationAccessor);
            }
            finally
            {
                // The end entry is logged in finally, so it is written even when a conversion step
                // throws.
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// 取得したBookクラスの情報から、コンバート処理を行うメソッド.
        /// </summary>
        /// <param name="i_bookInformation">取得したBookクラスの情報</param>
        /// <param name="i_iwdInformationAccessor">IWD情報のアクセサー</param>
        private void convertIwdBookInfroamtion(CDtIwdBookInformation i_bookInformation, CDtIwdInformationAccessor i_iwdInformationAccessor)
        {
            // A null book or a null information list makes this method do nothing but log its
            // entry and exit.
            try
            {
                // The book and the accessor are logged at entry, formatted into the two
                // placeholders.
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}",
                    i_bookInformation, i_iwdInformationAccessor);
                // With a null book nothing is converted and no error is raised.
                if (i_bookInformation != null)
                {
                    // The records are split using the book-level type table, simple ID table,
                    // simple value table and delegate table, all of which must already be built.
                    if (i_bookInformation.InformationList != null)
                    {
                        // Bookデータの取得
                        //Bookデータの内、Bookの属性ID取得対象部にあたるBookIDをキーに情報をコンバート
                        this.divideIwdBookData(i_bookInformation.InformationList,
                            this.m_bookConvertTypeDivideTable, this.m_bookSimpleIdConvertTable, this.m_bookSimpleValueConvertTable, this.m_bookChangeConvertTable, i_iwdInformationAccessor);
                    }
                }
            }
            finally
            {
                // The end entry is logged in finally, whether or not the split succeeds.
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// 取得したBookAttributeクラスの情報から、コンバート処理を行うメソッド.
        /// </summary>
        /// <param name="i_bookAttribute">取得したBookAttributeクラスの情報</param>
        /// <param name="i_iwdInformationAccessor">IWD情報のアクセサー</param>
        private void convertIwdBookAttribute(CDtIwdBookAttributeInformation i_bookAttribute, CDtIwdInformationAccessor i_iwdInformationAccessor)
        {
            // A null book attribute skips all work, including the chapter steps.
            try
            {
                // The book attribute and the accessor are logged at entry, formatted into the two
                // placeholders.
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}",
                    i_bookAttribute, i_iwdInformationAccessor);
                // A null information list only skips the book-attribute split; the chapter print
                // settings and chapter conversions below still run.
                if (i_bookAttribute != null)
                {
                    // This uses the same splitting method as the book level, but with the
                    // book-attribute tables in place of the book tables.
                    if (i_bookAttribute.InformationList != null)
                    {
                        // BookAttributeデータの取得
                        //BookAttributeデータの内、Bookの属性ID取得対象部にあたるBookAttributeIDをキーに情報をコンバート
                        this.divideIwdBookData(i_bookAttribute.InformationList,
                            this.m_bookAttributeConvertTypeDivideTable, this.m_bookAttributeSimpleIdConvertTable, this.m_bookAttributeSimpleValueConvertTable, this.m_bookAttributeChangeConvertTable, i_iwdInformationAccessor);
                    }

                    // 章ページ用印刷設定テーブル情報の作成
                    initializePrintSettingsDataForChapterPage(i_bookAttribute.ChapterAttributeInformationList);
                    // 章ページ用属性のコンバート
                    convertIwdChapterAttribute(i_bookAttribute.ChapterAttributeInformationList, i_iwdInformationAccessor);
                    // 個別ページ用属性のコンバート
                    convertIwdChapterInformation(i_bookAttribute.ChapterInformationList, i_iwdInformationAccessor);
                }
            }
            finally
            {
                // The end entry is logged in finally, so it is written even if a chapter
                // conversion throws.
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }
    }
}
