/*
 * Holds one output sheet of the imposition: a grid of DivisionX by DivisionY cells into which
 * ImposePage places manuscript pages one at a time, plus a list of decorations and a page-level
 * output color mode. Each ImposePage call takes the next free cell, chosen by getLayoutOriginPoint
 * from LayoutOrder and the current layout count. It scales and aligns the manuscript inside that
 * cell and appends a CDtLayout whose Y coordinates are stored with a bottom-left origin.
 * Decorations are kept in insertion order, but DecorationList returns them sorted by s_sortTable.
 * SetLayoutColorMode merges color requests by priority, and ColorMode falls back to
 * DocumentColorMode while none is set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.Binder.Prepress
{
    /// <summary>
    /// ページ面付け単位のページレイアウトクラス
    /// PDFの１ページ単位の処理クラス
    /// </summary>
    public class CDtLayoutedPage
    {
        #region フィールド

        /// <summary>
        /// レイアウトデータのリスト
        /// </summary>
        private List<CDtLayout> m_layoutList = null;

        /// <summary>
        /// 装飾データのリスト
        /// </summary>
        private List<CDtDecoration> m_decorationList = null;

        /// <summary>
        /// 出力色モード
        /// </summary>
        private DtColorMode? m_colorMode = default(DtColorMode?);

        /// <summary>
        /// 出力色モードの設定の優先度
        /// </summary>
        private DtColorSetteingsPriority m_colorSetteingPriority = DtColorSetteingsPriority.Document;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        internal CDtLayoutedPage()
        {
            // Both lists are created before any property is set, so LayoutList, DecorationList,
            // IsBlank and LayoutableCount never meet a null list.
            m_layoutList = new List<CDtLayout>();
            m_decorationList = new List<CDtDecoration>();

            // A fresh default properties object supplies the starting values, so both constructors
            // set the same members; with those defaults DivisionX and DivisionY are 0, making
            // IsLayoutablePage false until they are assigned.
            CDtLayoutedPageProperties initialProperties = new CDtLayoutedPageProperties();  // 初期設定

            this.Width = initialProperties.Width;                            // 用紙の幅
            this.Height = initialProperties.Height;                          // 用紙の高さ
            this.DivisionX = initialProperties.DivisionX;                    // 用紙の横方向分割数
            this.DivisionY = initialProperties.DivisionY;                    // 用紙の縦方向分割数
            this.LayoutOrder = initialProperties.LayoutOrder;                // ページレイアウト順

            this.IsPrintTarget = initialProperties.IsPrintTarget;            // プリント対象フラグ
            this.IsMakablePdf = initialProperties.IsMakablePdf;              // Pdf化可能フラグ
            this.LayoutArea = initialProperties.LayoutArea;                  // ページレイアウト可能エリア
            this.DecorationArea = initialProperties.DecorationArea;          // 装飾エリア
            this.ClipArea = initialProperties.ClipArea;                      // クリップエリア(装飾込)

            this.IsInserter = initialProperties.IsInserter;                  // インサータ面フラグ
            this.IsOddPosition = initialProperties.IsOddPosition;            // 奇数面フラグ
            m_colorMode = initialProperties.ColorMode;                       // 出力色モード
            // The priority always starts at Document rather than coming from the properties
            // object, so later SetLayoutColorMode calls are compared against Document until one of
            // them succeeds.
            m_colorSetteingPriority = DtColorSetteingsPriority.Document;    // 出力色モードの設定の優先度
            this.ChapterIndex = initialProperties.ChapterIndex;              // 何章目か
            this.DocumentColorMode = initialProperties.DocumentColorMode;    // ドキュメントの出力色モード
        }

        /// <summary>
        /// クラスタグ
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtLayoutedPage";

        #endregion

        #region コンストラクタ(ページ面付けプロパティ指定)

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_properties">[in] ページ面付けプロパティクラス</param>
        internal CDtLayoutedPage(CDtLayoutedPageProperties i_properties)
        {
            // nullチェック
            if (i_properties == null)
            {
                // The exception is logged before it is thrown, and no instance escapes because the
                // constructor throws before the lists are created.
                ArgumentNullException argumentNullException = new ArgumentNullException("i_properties", "nullを指定できない");
                CDtDefines.LOGGER.LogError("{0}", argumentNullException.Message);
                throw argumentNullException;
            }

            m_layoutList = new List<CDtLayout>();
            m_decorationList = new List<CDtDecoration>();

            this.Width = i_properties.Width;                            // 用紙の幅
            this.Height = i_properties.Height;                          // 用紙の高さ
            this.DivisionX = i_properties.DivisionX;                    // 用紙の横方向分割数
            this.DivisionY = i_properties.DivisionY;                    // 用紙の縦方向分割数
            this.LayoutOrder = i_properties.LayoutOrder;                // ページレイアウト順

            this.IsPrintTarget = i_properties.IsPrintTarget;            // プリント対象フラグ
            this.IsMakablePdf = i_properties.IsMakablePdf;              // Pdf化可能フラグ
            this.LayoutArea = i_properties.LayoutArea;                  // ページレイアウト可能エリア
            this.DecorationArea = i_properties.DecorationArea;          // 装飾エリア
            this.ClipArea = i_properties.ClipArea;                      // クリップエリア(装飾込)

            this.IsInserter = i_properties.IsInserter;                  // インサータ面フラグ
            this.IsOddPosition = i_properties.IsOddPosition;            // 奇数面フラグ
            // The properties' ColorMode may be null and is kept as null, so the ColorMode getter
            // then falls back to DocumentColorMode.
            m_colorMode = i_properties.ColorMode;                       // 出力色モード
            m_colorSetteingPriority = DtColorSetteingsPriority.Document;    // 出力色モードの設定の優先度
            this.ChapterIndex = i_properties.ChapterIndex;              // 何章目か
            this.DocumentColorMode = i_properties.DocumentColorMode;    // ドキュメントの出力色モード
        }

        #endregion

        #region メソッド

        /// <summary>
        /// 文字列化
        /// </summary>
        /// <returns>文字列化したクラスデータ</returns>
        public override string ToString()
        {
            // Reading DecorationList here builds a freshly sorted copy, so the decorations appear
            // in drawing-priority order, not insertion order.
            return String.Format(
                CultureInfo.CurrentCulture,
                "Base: {0} " +
                "LayoutList: {1} Width: {2} Height: {3} DivisionX: {4} DivisionY: {5} LayoutOrder: {6} IsPrintable: {7} " +
                "LayoutArea: {8} DecorationArea: {9} ClipArea: {10} IsPrintTarget: {11} IsMakablePdf: {12} IsInserter: {13} " +
                "IsOddPosition: {14} DecorationList: {15} ColorMode: {16} DocumentColorMode: {17} ChapterIndex: {18} IsAfterPaperChange: {19}",
                base.ToString(),
                this.LayoutList, Width, Height, DivisionX, DivisionY, LayoutOrder, IsPrintable,
                LayoutArea, DecorationArea, ClipArea, IsPrintTarget, IsMakablePdf, IsInserter,
                IsOddPosition, DecorationList, ColorMode, DocumentColorMode, ChapterIndex, IsAfterPaperChange);
        }

        /// <summary>
        /// ページ面付けデータクラスをコピーして複製する。
        /// </summary>
        /// <returns>複製したページ面付けデータクラス (エラーの場合はExceptionをスロー)</returns>
        public CDtLayoutedPage Clone()
        {
            CDtLayoutedPage layoutedPage = null;

            try
            {

                CDtDefines.LOGGER.LogFunctionStart("CDtLayoutedPage.Clone", null);

                // 初期化
                layoutedPage = new CDtLayoutedPage();

                // Each layout is copied through its own Clone and added straight to the new page's
                // private list, bypassing ImposePage, so no cell, zoom or chapter logic runs
                // again.
                foreach (CDtLayout layout in this.LayoutList)
                {
                    layoutedPage.m_layoutList.Add(layout.Clone());
                }

                layoutedPage.Width = this.Width;
                layoutedPage.Height = this.Height;
                // DecorationList returns the priority-sorted copy, so the clone stores its
                // decorations in sorted order even if this page holds them in another order.
                foreach (CDtDecoration decoration in this.DecorationList)
                {
                    layoutedPage.m_decorationList.Add(decoration.Clone());
                }

                layoutedPage.IsInserter = this.IsInserter;
                layoutedPage.DivisionX = this.DivisionX;
                layoutedPage.DivisionY = this.DivisionY;
                layoutedPage.LayoutOrder = this.LayoutOrder;

                layoutedPage.LayoutArea = this.LayoutArea;
                layoutedPage.DecorationArea = this.DecorationArea;
                layoutedPage.ClipArea = this.ClipArea;
                layoutedPage.IsMakablePdf = this.IsMakablePdf;
                layoutedPage.IsPrintTarget = this.IsPrintTarget;
                layoutedPage.IsOddPosition = this.IsOddPosition;

                // The private fields are copied directly instead of going through
                // SetLayoutColorMode, so an unset (null) mode stays unset and the stored priority
                // is kept exactly.
                layoutedPage.m_colorMode = m_colorMode;
                layoutedPage.m_colorSetteingPriority = m_colorSetteingPriority;
                layoutedPage.ChapterIndex = ChapterIndex;
                layoutedPage.DocumentColorMode = DocumentColorMode;

            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                // The finally block logs whatever layoutedPage holds, which is still null if the
                // parameterless constructor failed.
                CDtDefines.LOGGER.LogFunctionEnd("CDtLayoutedPage.Clone", "Return = {0}", layoutedPage);
            }
            return layoutedPage;
        }

        /// <summary>
        /// レイアウトリストの切り取りを行う(指定した位置以降を削除)
        /// </summary>
        /// <param name="i_index">[in] 切り取る位置</param>
        public void CutoffLayoutList(int i_index)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtLayoutedPage.CutoffLayoutList", "Argument1 = {0}", i_index);
                // RemoveRange keeps entries 0 to i_index-1. With 5 layouts and i_index 2, three
                // are removed and LayoutableCount rises by 3. An i_index equal to Count removes
                // nothing. A negative i_index, or one above Count, makes RemoveRange throw
                // ArgumentOutOfRangeException, which is logged and rethrown. ChapterIndex is not
                // touched here.
                m_layoutList.RemoveRange(i_index, checked(m_layoutList.Count - i_index));
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtLayoutedPage.CutoffLayoutList");
            }
        }

        /// <summary>
        /// 面付け処理
        /// </summary>
        /// <param name="i_treePosition">[in] ツリー上の位置データ</param>
        /// <param name="i_pageNumber">[in] 文章中の原稿ページ番号</param>
        /// <param name="i_pageID">[in] 面付け用ページID</param>
        /// <param name="i_documentPageSize">[in] 原稿ページサイズ</param>
        /// <param name="i_layoutImposition">[in] 位置指定データ</param>
        /// <param name="i_extraScale">[in] 拡大率補正値(配置を調整するため)</param>
        /// <remarks>面付け位置等は装飾を含むエリアから計算する。</remarks>
        internal void ImposePage(CDtTreePosition i_treePosition, int i_pageNumber, uint i_pageID, Size i_documentPageSize, CDtLayoutImposition i_layoutImposition, double i_extraScale)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtLayoutedPage.ImposePage", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : " +
                    "Argument4 = {3} : Argument5 = {4} : Argument6 = {5}",
                    i_treePosition, i_pageNumber, i_pageID, i_documentPageSize, i_layoutImposition,
                    i_extraScale);

                // 面付けする盤面が残っているか
                if (!(this.LayoutableCount > 0))
                {
                    // LayoutableCount is DivisionX*DivisionY minus the layouts already placed, so
                    // a full page, or one whose divisions are 0, is refused here. This throw is
                    // inside the try, so the general catch below wraps it in
                    // CDtLayoutCreationException.
                    var exception = new InvalidOperationException("面付け数を超えている。");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // nullチェック
                if (i_layoutImposition == null)
                {
                    // This check runs after the capacity check and is also caught by the general
                    // catch, so callers receive a CDtLayoutCreationException with the
                    // ArgumentNullException as its inner exception.
                    ArgumentNullException argumentNullException = new ArgumentNullException("i_layoutImposition", "原稿の位置指定データクラスがnull。");
                    CDtDefines.LOGGER.LogError("{0}", argumentNullException.Message);
                    throw argumentNullException;
                }

                // 面付けする盤面の基礎となるエリアの指標となる矩形とポイント
                Rectangle layoutBaseArea = Rectangle.Empty;
                // The cell size computed below uses integer division, so any remainder is dropped.
                // For example, a LayoutArea 1000 wide with DivisionX 3 gives cells 333 wide and
                // leaves 1 unit unused at the far edge.
                Point layoutOriginPoint = Point.Empty;

                // 分割寸法の計算
                Size divisionSize = new Size(this.LayoutArea.Width / this.DivisionX, this.LayoutArea.Height / this.DivisionY);   // 分割寸法

                // 基礎エリアの位置計算
                layoutOriginPoint = getLayoutOriginPoint(checked(this.m_layoutList.Count + 1));       // レイアウトの原点座標を取得する
                // getLayoutOriginPoint is given Count+1 because it numbers cells from 1, and it
                // returns a cell index counted from the bottom-left. This line flips the row so
                // the rectangle math below counts rows from the top, as System.Drawing does. With
                // DivisionY 2, bottom row 0 becomes top-based row 1.
                layoutOriginPoint.Y = checked(this.DivisionY - layoutOriginPoint.Y - 1);              // layoutOriginPointの値は左下原点のため、左上原点の値に変換する
                // The cell rectangle is the LayoutArea origin plus whole cell steps; with
                // LayoutArea.X 100, a cell width of 400 and column 1, X is 500.
                layoutBaseArea.X = checked(this.LayoutArea.X + divisionSize.Width * layoutOriginPoint.X);          // 基準となる矩形のX座標
                layoutBaseArea.Y = checked(this.LayoutArea.Y + divisionSize.Height * layoutOriginPoint.Y);         // 基準となる矩形のY座標
                layoutBaseArea.Width = divisionSize.Width;                                                      // 基準となる矩形の幅
                layoutBaseArea.Height = divisionSize.Height;                                                    // 基準となる矩形の高さ

                // 配置先の指標となるエリアを計算
                double zoomRatio = 0;                                                       // 拡大率
                // Only the zoom bits of ImpositionFlag choose the scale; the horizontal and
                // vertical bits are masked out separately below.
                DtImpositionFlag zoomMaskflag = (i_layoutImposition.ImpositionFlag & DtImpositionFlag.ZoomMask);    // 拡大率のマスクフラグ

                // ズームの設定より最大拡大率を設定
                switch (zoomMaskflag)
                {
                    // ZoomInside fits the whole manuscript page inside the cell and keeps its
                    // aspect ratio. For a 500x700 cell and a 1000x1000 page the ratios are 0.5 and
                    // 0.7, so 0.5 is used and the placed page becomes 500x500.
                    case DtImpositionFlag.ZoomInside:
                        double widthZoomRatio = (double)layoutBaseArea.Width / (double)i_documentPageSize.Width;     // 横の拡大率
                        double heightZoomRatio = (double)layoutBaseArea.Height / (double)i_documentPageSize.Height;   // 縦の拡大率
                        zoomRatio = Math.Min(widthZoomRatio, heightZoomRatio);                   // 拡大率は小さい方を優先
                        break;
                    // Any other zoom setting places the page at its original size, so it can be
                    // larger than the cell; the offsets below then go negative and the clipping
                    // trims the overflow.
                    default:
                        zoomRatio = 1;
                        break;
                }
                // i_extraScale multiplies whichever ratio was chosen; for example, a ZoomInside
                // ratio of 0.5 with i_extraScale 0.9 gives 0.45.
                zoomRatio *= i_extraScale;                       // 拡大率の補正値を付加

                // 拡大率から配置後の大きさを割り出す
                Size dispositoinSize = Size.Empty;
                // The cast truncates any fraction toward zero, so 1001*0.5 becomes 500. Because it
                // is checked, a product outside the int range throws OverflowException, which the
                // general catch wraps.
                dispositoinSize.Width = checked((int)(i_documentPageSize.Width * zoomRatio));          // 配置後の幅
                dispositoinSize.Height = checked((int)(i_documentPageSize.Height * zoomRatio));        // 配置後の高さ

                // 指定された位置に合わせた配置先の座標
                Point imageOrigin = Point.Empty;
                // offsetPoint is the placed page's position inside the cell, counted from the
                // top-left. A masked flag value that matches no case leaves that axis at 0, the
                // same as left or top fit.
                Point offsetPoint = Point.Empty;
                // X座標を求める
                switch (i_layoutImposition.ImpositionFlag & DtImpositionFlag.HorizontalMask)
                {
                    // 配置指定なし(中央に配置する)
                    case DtImpositionFlag.None:
                        // Centering a 450-wide page in a 500-wide cell gives (500-450)/2 = 25.
                        // Integer division drops an odd remainder, so a difference of 49 gives 24.
                        offsetPoint.X = checked(layoutBaseArea.Width - dispositoinSize.Width) / 2;    // 左右の中央にする（小数以下切り捨て）
                        break;
                    // 左寄せ
                    case DtImpositionFlag.HorizontalLeftFit:
                        offsetPoint.X = 0;                                                                   // 左端
                        break;
                    // 右寄せ
                    case DtImpositionFlag.HorizontalRightFit:
                        // When the page is wider than the cell, the difference is negative and the
                        // page extends past the cell's left edge.
                        offsetPoint.X = checked(layoutBaseArea.Width - dispositoinSize.Width);       // 右端
                        break;
                    // 面付けデータ相対座標
                    case DtImpositionFlag.HorizontalCustom:
                        // とりあえず真ん中に持ってきておく
                        offsetPoint.X = checked(layoutBaseArea.Width - dispositoinSize.Width) / 2;
                        // オフセット加算
                        offsetPoint.X = checked(offsetPoint.X + i_layoutImposition.HorizontalOffset);
                        // The custom case adds HorizontalOffset to the centered position, so a
                        // positive offset moves the page right.
                        break;
                }

                // Y座標を求める
                switch (i_layoutImposition.ImpositionFlag & DtImpositionFlag.VerticalMask)
                {
                    // 配置指定なし(中央に配置する)
                    case DtImpositionFlag.None:
                        offsetPoint.Y = checked(layoutBaseArea.Height - dispositoinSize.Height) / 2;  // 上下真ん中（小数以下は切り捨て）
                        break;
                    // 上寄せ
                    case DtImpositionFlag.VerticalTopFit:
                        offsetPoint.Y = 0;                                                                   // 上端
                        break;
                    // 下寄せ
                    case DtImpositionFlag.VerticalBottomFit:
                        offsetPoint.Y = checked(layoutBaseArea.Height - dispositoinSize.Height);     // 下端
                        break;
                    // 面付けデータ相対座標
                    case DtImpositionFlag.VerticalCustom:
                        // とりあえず、中央に持ってきておく
                        offsetPoint.Y = checked(layoutBaseArea.Height - dispositoinSize.Height) / 2;
                        // オフセット分を減算する
                        offsetPoint.Y = checked(offsetPoint.Y - i_layoutImposition.VerticalOffset);
                        // The vertical offset is subtracted because offsetPoint.Y grows downward
                        // here. A positive VerticalOffset therefore moves the page up, which
                        // becomes a larger Y after the bottom-left conversion below.
                        break;
                }

                // レイアウト指定により、指標となるエリアの座標を更新する
                imageOrigin.X = checked(layoutBaseArea.X + offsetPoint.X);
                // imageOrigin is the page's top-left corner in sheet coordinates: the cell origin
                // plus the alignment offset.
                imageOrigin.Y = checked(layoutBaseArea.Y + offsetPoint.Y);

                // レイアウト
                CDtLayout pageLayout = new CDtLayout(i_pageNumber, i_pageID);
                // 原稿の配置情報
                Rectangle pagePosition = new Rectangle(imageOrigin, dispositoinSize);
                pageLayout.X = pagePosition.X;                                               // 配置先X座標
                // CDtLayout stores Y from a bottom-left origin. For a sheet Height of 2970 and a
                // page whose top-based Bottom is 1500, Y is 1470. X needs no conversion.
                pageLayout.Y = checked(this.Height - pagePosition.Bottom); // 配置先Y座標

                pageLayout.Width = pagePosition.Width;                                       // 配置先幅
                pageLayout.Height = pagePosition.Height;                                     // 配置先高さ
                // Zoom records the final ratio, including i_extraScale, converted by
                // CIwTypeConverter.DoubleToFixed; DocumentPageSize keeps the unscaled input size.
                pageLayout.Zoom = CIwTypeConverter.DoubleToFixed(zoomRatio);                 // 配置拡大率
                pageLayout.DocumentPageSize = new Size(i_documentPageSize.Width, i_documentPageSize.Height);  // 配置原稿ページのオリジナルサイズ

                // クリッピング
                Rectangle clippingRectangleArea = Rectangle.Empty;
                // The clip is the overlap of ClipArea, the cell and the placed page, so nothing is
                // drawn outside the cell even when the page overflows it. Rectangle.Intersect
                // returns Rectangle.Empty when there is no overlap, which gives a zero width and
                // height.
                Rectangle intersectClipArea = Rectangle.Intersect(this.ClipArea, layoutBaseArea);
                clippingRectangleArea = Rectangle.Intersect(intersectClipArea, pagePosition);
                pageLayout.ClipAreaX = clippingRectangleArea.X;                                          // クリッピング指示矩形のX座標
                // The same bottom-left conversion as the layout Y is applied here to the clip
                // rectangle.
                pageLayout.ClipAreaY = checked(this.Height - clippingRectangleArea.Bottom); // クリッピング指示矩形のY座標
                pageLayout.ClipAreaWidth = clippingRectangleArea.Width;                                  // クリッピング指示矩形の幅
                pageLayout.ClipAreaHeight = clippingRectangleArea.Height;                                // クリッピング指示矩形の高さ

                // レイアウト状態
                pageLayout.DivisionArea = layoutBaseArea;                // 基準となる矩形
                pageLayout.DivisionPosition = layoutOriginPoint;         // 配置原点座標(左下原点で格納する)
                // ツリー位置
                pageLayout.TreePosition = new CDtTreePosition((CDtCompositionPlace)i_treePosition);

                // レイアウト更新
                if (m_layoutList.Count == 0)
                {
                    // 最初にレイアウトされるのならばこの章はここから始まると判定し、章情報に格納する
                    this.ChapterIndex = ((CDtCompositionPlace)i_treePosition).ChapterIndex;
                }
                // ChapterIndex is taken from the tree position only when the page was empty before
                // this call, so the first layout on a page decides its chapter. After ClearLayout
                // or CutoffLayoutList(0), the next imposition sets it again.
                m_layoutList.Add(pageLayout);
            }
            catch (OutOfMemoryException exception)
            {
                // OutOfMemoryException and CIwException are logged and rethrown unchanged. Every
                // other exception is wrapped, including the InvalidOperationException and
                // ArgumentNullException raised above.
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            catch (CIwException exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                // The original exception becomes the inner exception, so the cause is still
                // reachable from the CDtLayoutCreationException.
                CDtLayoutCreationException layoutCreationException =
                    new CDtLayoutCreationException("CDtLayoutedPage.ImposePage()でエラー発生。", exception);
                CDtDefines.LOGGER.LogError("{0}", layoutCreationException.Message);
                throw layoutCreationException;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtLayoutedPage.ImposePage");
            }
        }

        /// <summary>
        /// 装飾の追加
        /// </summary>
        /// <param name="i_addDecoration">[in] 追加する装飾(データクラスCDtDecoration)</param>
        internal void AddDecoration(CDtDecoration i_addDecoration)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtLayoutedPage.AddDecoration", "Argument1 = {0}", i_addDecoration);

                // nullチェック
                if (null == i_addDecoration)
                {
                    // Only null is rejected; duplicates are not checked, so the same decoration
                    // object can be added twice.
                    ArgumentNullException argumentNullException = new ArgumentNullException("i_addDecoration");
                    CDtDefines.LOGGER.LogError("{0}", argumentNullException.Message);
                    throw argumentNullException;
                }

                // Decorations are stored in call order; drawing priority is applied only when
                // DecorationList is read.
                m_decorationList.Add(i_addDecoration);
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtLayoutedPage.AddDecoration");
            }
        }

        /// <summary>
        /// 装飾の追加
        /// </summary>
        /// <param name="i_addDecorations">[in] 追加する装飾リスト(データクラスCDtDecorationのリスト(配列可))</param>
        /// <param name="i_addPosition">[in] 追加する箇所を特定する引数。</param>
        /// <remarks>-1を指定すると末尾に追加される(デフォルト値)</remarks>
        internal void AddDecorations(IList<CDtDecoration> i_addDecorations, int i_addPosition)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtLayoutedPage.AddDecorations", "Argument1 = {0} : Argument2 = {1}", i_addDecorations, i_addPosition);

                // nullチェック
                if (null == i_addDecorations)
                {
                    ArgumentNullException argumentNullException = new ArgumentNullException("i_addDecorations", "追加する装飾データがnullです");
                    CDtDefines.LOGGER.LogError("{0}", argumentNullException.Message);
                    throw argumentNullException;
                }

                // A value of -1 appends the whole list in a single AddRange.
                if (-1 == i_addPosition)
                {
                    // 末尾に追加する。
                    m_decorationList.AddRange(i_addDecorations);
                }
                else
                {
                    // Each element goes in after the previous one, so the input order is kept:
                    // [A,B] with [X,Y] at position 1 becomes [A,X,Y,B]. The position must be
                    // between 0 and Count; otherwise the first Insert throws
                    // ArgumentOutOfRangeException before anything is added. Null elements are not
                    // checked in either branch.
                    int position = i_addPosition;
                    foreach (CDtDecoration decoration in i_addDecorations)
                    {
                        m_decorationList.Insert(position, decoration);
                        position = checked(position + 1);
                    }
                }
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtLayoutedPage.AddDecorations");
            }
        }
        /// <summary>
        /// 装飾の削除
        /// </summary>
        /// <param name="i_deleteDecoration">[in] 削除する装飾データクラス</param>
        internal void DeleteDecoration(CDtDecoration i_deleteDecoration)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtLayoutedPage.DeleteDecoration", "Argument1 = {0}", i_deleteDecoration);

                // nullチェック
                if (null == i_deleteDecoration)
                {
                    ArgumentNullException argumentNullException = new ArgumentNullException("i_deleteDecoration", "削除する装飾データがnullです");
                    CDtDefines.LOGGER.LogError("{0}", argumentNullException.Message);
                    throw argumentNullException;
                }

                // List.Remove deletes only the first element equal to the argument and returns
                // false when none matches. That result is ignored, so removing an absent
                // decoration does nothing.
                m_decorationList.Remove(i_deleteDecoration);
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtLayoutedPage.DeleteDecoration");
            }
        }

        /// <summary>
        /// 出力色モードレイアウト設定を行う
        /// </summary>
        /// <param name="i_layoutColorMode">[in] カラーモード</param>
        /// <param name="i_priority">[in] 色設定の優先度</param>
        /// <remarks>設定は優先度に基づいて上書きされる。nullの場合は変更しない</remarks>
        internal void SetLayoutColorMode(DtColorMode? i_layoutColorMode, DtColorSetteingsPriority i_priority)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtLayoutedPage.SetLayoutColorMode", "Argument1 = {0} : Argument2 = {1}", i_layoutColorMode, i_priority);

                // 変更チェック
                if (i_layoutColorMode.HasValue)
                {
                    // A null request leaves both mode and priority unchanged. Otherwise the
                    // request wins in three cases: no mode is set yet, i_priority ranks above the
                    // stored priority in enum order, or the priorities are equal, the modes differ
                    // and the stored mode is not Monochrome. So at equal priority Monochrome
                    // sticks: Color then Monochrome gives Monochrome, and Monochrome then Color
                    // stays Monochrome. A lower priority never overrides.
                    bool needChangeMode = false;

                    if (!m_colorMode.HasValue)
                    {
                        // 初期値なので変更する
                        needChangeMode = true;   // 設定を変更する
                    }
                    else if (i_priority > m_colorSetteingPriority)
                    {
                        // 設定の優先度が高ければ変更する
                        needChangeMode = true;   // 設定を変更する
                    }
                    else if ((i_priority == m_colorSetteingPriority) &&
                            ((i_layoutColorMode != m_colorMode) && (DtColorMode.Monochrome != m_colorMode)))
                    {
                        // 優先度が同じで色モードが異なり、現在の値がモノクロでなければ変更する
                        needChangeMode = true;   // 設定を変更する
                    }

                    // データ変更実施
                    if (needChangeMode)
                    {
                        // 色設定を格納する
                        m_colorMode = i_layoutColorMode;                     // 出力色モード
                        // The priority is stored together with the mode, so later requests are
                        // compared against the level that set the current mode.
                        m_colorSetteingPriority = i_priority;                // 色設定の優先度
                    }
                }
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtLayoutedPage.SetLayoutColorMode");
            }
        }

        /// <summary>
        /// ページレイアウト面をクリアする
        /// </summary>
        internal void ClearLayout()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtLayoutedPage.ClearLayout", null, null);

                // Only the layout and decoration lists are emptied; size, divisions, color mode
                // and ChapterIndex stay. Afterwards IsBlank is true and LayoutableCount is back to
                // DivisionX*DivisionY.
                m_layoutList.Clear();
                m_decorationList.Clear();
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtLayoutedPage.ClearLayout");
            }
        }

        #endregion

        #region プライベートメソッド

        /// <summary>
        /// レイアウト原点の座標を取得する。
        /// </summary>
        /// <param name="i_layoutNo">[in] レイアウト番号(1から何面付けかを指定する) </param>
        /// <returns>レイアウトの原点座標(左下・スタート：0,0) </returns>
        private Point getLayoutOriginPoint(int i_layoutNo)
        {
            // Cells are indexed from the bottom-left corner at (0,0). Each LayoutOrder sets three
            // things: a starting corner through offsetX/offsetY (0 means the first column or
            // bottom row, 1 the last), a step direction addX/addY of +1 or -1, and whether a row
            // or a column is filled first.
            Point layoutOrigin = default(Point);

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtLayoutedPage.getLayoutOriginPoint", "Argument1 = {0}", i_layoutNo);

                int offsetX = 0;
                int offsetY = 0;
                int addX = 0;
                int addY = 0;
                bool isRowPriority = default(bool);

                switch (this.LayoutOrder)
                {
                    // None uses the same parameters as RightFromLowerLeft: it starts bottom-left,
                    // fills each row left to right, then moves up.
                    case DtPageLayoutOrder.None:
                        offsetX = 0;
                        offsetY = 0;
                        addX = 1;
                        addY = 1;
                        isRowPriority = true;
                        break;

                    // Starting on the top row means offsetY 1 with addY -1. For a 2x2 grid, pages
                    // 1 to 4 go to (0,1), (1,1), (0,0), (1,0).
                    case DtPageLayoutOrder.AcrossFromUpperLeft:
                        offsetX = 0;
                        offsetY = 1;
                        addX = 1;
                        addY = -1;
                        isRowPriority = true;
                        break;

                    // This order starts at the same corner as the one above but fills columns
                    // first. For a 2x2 grid, pages 1 to 4 go to (0,1), (0,0), (1,1), (1,0).
                    case DtPageLayoutOrder.DownFromUpperLeft:
                        offsetX = 0;
                        offsetY = 1;
                        addX = 1;
                        addY = -1;
                        isRowPriority = false;
                        break;

                    // For a top-right start, offsetX 1 with addX -1 makes the column index count
                    // down from DivisionX-1.
                    case DtPageLayoutOrder.AcrossFromUpperRight:
                        offsetX = 1;
                        offsetY = 1;
                        addX = -1;
                        addY = -1;
                        isRowPriority = true;
                        break;

                    case DtPageLayoutOrder.DownFromUpperRight:
                        offsetX = 1;
                        offsetY = 1;
                        addX = -1;
                        addY = -1;
                        isRowPriority = false;
                        break;

                    // 追加余白
                    case DtPageLayoutOrder.RightFromLowerLeft:
                        // 左下(行優先)
                        offsetX = 0;
                        offsetY = 0;
                        addX = 1;
                        addY = 1;
                        isRowPriority = true;
                        break;

                    case DtPageLayoutOrder.UpperFromLowerLeft:
                        // 左下(列優先)
                        offsetX = 0;
                        offsetY = 0;
                        addX = 1;
                        addY = 1;
                        isRowPriority = false;
                        break;

                    case DtPageLayoutOrder.LeftFromLowerRight:
                        // 右下(行優先)
                        offsetX = 1;
                        offsetY = 0;
                        addX = -1;
                        addY = 1;
                        isRowPriority = true;
                        break;

                    case DtPageLayoutOrder.UpperFromLowerRight:
                        // 右下(列優先)
                        offsetX = 1;
                        offsetY = 0;
                        addX = -1;
                        addY = 1;
                        isRowPriority = false;
                        break;

                    // Any other LayoutOrder value throws InvalidOperationException. Only
                    // OutOfMemoryException has its own catch here, so the exception propagates to
                    // ImposePage, whose general catch wraps it.
                    default:
                        InvalidOperationException invalidOperationException = new InvalidOperationException("ページレイアウト順が未定義。");
                        CDtDefines.LOGGER.LogError("{0}", invalidOperationException.Message);
                        throw invalidOperationException;
                }

                // フラグによって座標を求める。
                if (isRowPriority)
                {
                    // 行優先
                    layoutOrigin.X = checked(offsetX * (this.DivisionX - 1) + (i_layoutNo - 1) % this.DivisionX * addX);
                    // When rows are filled first, (n-1) % DivisionX is the position in the row and
                    // (n-1) / DivisionX is the row count. For AcrossFromUpperLeft on a 3x2 grid
                    // with n=5: X = 0 + 4%3*1 = 1 and Y = 1*1 + 4/3*(-1) = 0, the middle cell of
                    // the bottom row. Numbers beyond DivisionX*DivisionY give cells outside the
                    // grid; ImposePage prevents that through LayoutableCount.
                    layoutOrigin.Y = checked(offsetY * (this.DivisionY - 1) + (i_layoutNo - 1) / this.DivisionX * addY);
                }
                else
                {
                    // 列優先
                    layoutOrigin.X = checked(offsetX * (this.DivisionX - 1) + (i_layoutNo - 1) / this.DivisionY * addX);
                    // When columns are filled first, DivisionY is used for both the division and
                    // the modulo: (n-1) / DivisionY is the column and (n-1) % DivisionY is the row
                    // within it.
                    layoutOrigin.Y = checked(offsetY * (this.DivisionY - 1) + (i_layoutNo - 1) % this.DivisionY * addY);
                }
            }
            catch (OutOfMemoryException exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtLayoutedPage.getLayoutOriginPoint", "Return = {0}", layoutOrigin);
            }
            return layoutOrigin;
        }

        /// <summary>
        /// 装飾の種類を描画の優先度表に基づいて比較する
        /// </summary>
        /// <param name="i_x">[in] 比較する装飾</param>
        /// <param name="i_y">[in] 比較する装飾</param>
        /// <returns>比較結果</returns>
        private static int compareDecorationKind(CDtDecoration i_x, CDtDecoration i_y)
        {
            int result = 0;

            // A null decoration sorts before any non-null one, and two nulls compare equal.
            if ((i_x == null) && (i_y == null))
            {
                result = 0;
            }
            else if ((i_x == null) && (i_y != null))
            {
                result = -1;
            }
            else if ((i_x != null) && (i_y == null))
            {
                result = 1;
            }
            else
            {
                // A decoration's priority is the last table index whose flags are all present in
                // its Kind, since HasFlag requires every bit of the entry. A Kind that matches no
                // entry keeps 0 and ties with the first entry. A Kind containing Borderline gets 4
                // and sorts after all lower indexes.
                int xPriority = 0;     // 優先度表上の位置
                int yPriority = 0;     // 優先度表上の位置
                for (int index = 0; index < s_sortTable.Count; index = checked(index + 1))
                {
                    if (i_x.Kind.HasFlag(s_sortTable[index]))
                    {
                        xPriority = index;
                    }
                    if (i_y.Kind.HasFlag(s_sortTable[index]))
                    {
                        yPriority = index;
                    }
                }
                // The comparison is ascending, so lower table indexes come first in
                // DecorationList.
                result = xPriority.CompareTo(yPriority);
            }

            return result;
        }

        #endregion

        #region 描画の優先度表

        /// <summary>
        /// 描画の優先度表
        /// </summary>
        /// <remarks>
        /// インデックス番号の若い方から順に並べる。
        /// リストにない装飾はインデックス0として扱う。
        /// </remarks>
        private static readonly List<DtDecorationKind> s_sortTable = new List<DtDecorationKind>()
        {
            // 自ページ装飾
            (DtDecorationKind.Area_ManuscriptPage | DtDecorationKind.Type_HeaderFooter),    // 原稿ヘッダフッタ
            (DtDecorationKind.Area_LayoutedPage | DtDecorationKind.Type_Stamp),             // レイアウト用紙スタンプ
            (DtDecorationKind.Area_LayoutedPage | DtDecorationKind.Type_HeaderFooter),      // レイアウト用紙ヘッダフッタ

            // 他ページ装飾
            (DtDecorationKind.Area_LayoutedPage | DtDecorationKind.Type_TabLabel),          // タブラベル

            // 枠線
            (DtDecorationKind.Borderline)                                                   // 枠線
        };

        #endregion

        #region プロパティ
        /// <summary>
        /// レイアウトデータのリスト[ReadOnly]
        /// </summary>
        /// <remarks>読み取り専用　中の値を変更する場合はメソッドを使って下さい</remarks>
        public ReadOnlyCollection<CDtLayout> LayoutList
        {
            get
            {
                // AsReadOnly wraps the live list, so the returned collection reflects later
                // ImposePage, CutoffLayoutList and ClearLayout calls.
                return m_layoutList.AsReadOnly();
            }
        }

        /// <summary>
        /// 用紙の幅
        /// </summary>
        public int Width
        {
            get;
            internal set;
        }

        /// <summary>
        /// 用紙の高さ
        /// </summary>
        public int Height
        {
            get;
            internal set;
        }

        /// <summary>
        /// レイアウト段数数値の取得
        /// </summary>
        public int LayoutableCount
        {
            get
            {
                // checked makes an overflowing product throw instead of wrapping around. A 2x3
                // grid with 4 layouts placed gives 2, and the result is 0 or below when the
                // divisions are 0.
                int count = checked(this.DivisionX * this.DivisionY);  // 総面数
                count = checked(count - this.m_layoutList.Count);           // 総面数から配置済の面数をひくと、まだ配置可能な面数となる
                return count;
            }
        }

        /// <summary>
        /// PDFのプリント可能状態を返す
        /// </summary>
        /// <returns>プリント可能ならばtrue、不可能ならばfalse</returns>
        public bool IsPrintable
        {
            get
            {
                // Both flags must be set; the defaults from CDtLayoutedPageProperties set both to
                // true.
                return (this.IsMakablePdf && this.IsPrintTarget);
            }
        }

        /// <summary>
        /// レイアウトページに何も無いか？
        /// </summary>
        public bool IsBlank
        {
            get
            {
                bool isBlank;
                // A page counts as blank only with neither layouts nor decorations; a page holding
                // only decorations is not blank.
                isBlank = (m_layoutList.Count == 0) && (m_decorationList.Count == 0);
                return isBlank;

            }
        }

        /// <summary>
        /// 装飾データリスト[ReadOnly]
        /// </summary>
        /// <remarks>Readonly　中の値を変更する場合はメソッドを使って下さい</remarks>
        public ReadOnlyCollection<CDtDecoration> DecorationList
        {
            get
            {
                // A new copy is sorted on every read, so the stored insertion order never changes
                // and the returned collection does not follow later additions. List.Sort is not
                // stable, so decorations of equal priority may not keep their insertion order.
                List<CDtDecoration> sortedDecorationList = new List<CDtDecoration>(m_decorationList);
                sortedDecorationList.Sort(compareDecorationKind);                                        // 描画の優先度で並べ替える

                return sortedDecorationList.AsReadOnly();
            }
        }

        /// <summary>
        /// インサータ面か
        /// </summary>
        public bool IsInserter
        {
            get;
            internal set;
        }

        /// <summary>
        /// 出力色モード
        /// </summary>
        public DtColorMode ColorMode
        {
            get
            {
                // The Color start value is always replaced; an unset page mode falls back to
                // DocumentColorMode.
                DtColorMode colorMode = DtColorMode.Color;

                if (m_colorMode.HasValue)
                {
                    // 設定値優先
                    colorMode = m_colorMode.Value;
                }
                else
                {
                    // ドキュメント値適用
                    colorMode = this.DocumentColorMode;
                }

                return colorMode;
            }
        }

        /// <summary>
        /// 用紙の横方向分割数
        /// </summary>
        public int DivisionX
        {
            get;
            internal set;
        }

        /// <summary>
        /// 用紙の縦方向分割数
        /// </summary>
        public int DivisionY
        {
            get;
            internal set;
        }

        /// <summary>
        /// ページレイアウト順
        /// </summary>
        public DtPageLayoutOrder LayoutOrder
        {
            get;
            internal set;
        }

        /// <summary>
        /// 色設定の優先度
        /// </summary>
        public DtColorSetteingsPriority ColorSetteingsPriority
        {
            get
            {
                return m_colorSetteingPriority;
            }
        }

        /// <summary>
        /// ページレイアウト可能エリア
        /// </summary>
        internal Rectangle LayoutArea
        {
            get;
            set;
        }

        /// <summary>
        /// 装飾エリア
        /// </summary>
        internal Rectangle DecorationArea
        {
            get;
            set;
        }

        /// <summary>
        /// クリップエリア(装飾込)
        /// </summary>
        internal Rectangle ClipArea
        {
            get;
            set;
        }

        /// <summary>
        /// Pdf化可能フラグ
        /// </summary>
        /// <remarks>Pdfの作成を可能にするか。</remarks>
        internal bool IsMakablePdf
        {
            get;
            set;
        }

        /// <summary>
        /// プリント対象フラグ
        /// </summary>
        /// <remarks>対象印刷の際にプリントをプリントするか。</remarks>
        internal bool IsPrintTarget
        {
            get;
            set;
        }

        /// <summary>
        /// 奇数面
        /// </summary>
        internal bool IsOddPosition
        {
            get;
            set;
        }

        /// <summary>
        /// 文書の出力色モード
        /// </summary>
        internal DtColorMode DocumentColorMode
        {
            get;
            set;
        }

        /// <summary>
        /// 面付け処理が可能なページであるか
        /// </summary>
        /// <value>面付けが可能であればtrueを返す。</value>
        public bool IsLayoutablePage
        {
            get
            {
                // Divisions of 0, as in the defaults, mean the page has no cells; ImposePage then
                // refuses the page through its LayoutableCount check.
                return (this.DivisionX > 0) && (this.DivisionY > 0);
            }
        }

        /// <summary>
        /// 何章目か
        /// </summary>
        internal int ChapterIndex
        {
            get;
            set;
        }

        /// <summary>
        /// 改丁ページの直後のページであるか
        /// </summary>
        internal bool IsAfterPaperChange
        {
            get;
            set;
        }
        #endregion
    }
}   // end namespace
