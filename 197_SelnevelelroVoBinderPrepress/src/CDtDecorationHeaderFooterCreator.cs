/*
 * Builds the header and footer decorations for a printed page, addressed by layouted page index,
 * or for a manuscript page, addressed by a CDtTreePosition. Each public method asks
 * CDtHeaderFooterDecorationManager for the header and footer settings. For each area that exists,
 * it builds up to three slot decorations (left, center, right) from TextManager text or a loaded
 * image. Each item is placed in the bound area using an alignment derived from its decoration kind
 * plus an inward offset. Only printed pages swap left and right, on even pages of a spread. Every
 * method logs entry and exit, and logs and rethrows failures.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Device;
using Selnevel.elroVo.Binder.Text;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Binder.Prepress
{
    /// <summary>
    /// ヘッダ・フッタを表す装飾物を作成するクラス
    /// </summary>
    static internal class CDtDecorationHeaderFooterCreator
    {
        #region 定数

        /// <summary>ログ出力用のクラス名</summary>
        private const string LOG_CLASS_NAME = "CDtDecorationHeaderFooterCreator";

        #endregion

        #region 公開メソッド

        /// <summary>
        /// 印刷ページヘッダ・フッタを表す装飾物を作成する
        /// </summary>
        /// <param name="i_headerFooterDecorationManager">[in] ヘッダ・フッタ装飾物管理クラスインスタンス</param>
        /// <param name="i_boundArea">[in] 文字を表示する外枠領域(単位 : 72dpi)</param>
        /// <param name="i_clippingArea">[in] クリッピング領域(単位 : 72dpi)</param>
        /// <param name="i_targetLayoutedPageIndex">[in] 対象の印刷ページインデックス</param>
        /// <param name="i_canReverseHeaderFooterHorizontalPosition">[in] ヘッダ・フッタの左右を入れ替え可能か否か</param>
        /// <param name="i_isOddPosition">[in] ページが見開きの奇数Pageか否か</param>
        /// <param name="i_decorationScale">[in] 装飾物の倍率</param>
        /// <returns>印刷ページヘッダ・フッタを表す装飾物(装飾なしの場合はnullが返る)</returns>
        static public IList<CDtDecoration> CreateLayoutedPageDecoration(CDtHeaderFooterDecorationManager i_headerFooterDecorationManager,
            CDtPdfRectangle i_boundArea, CDtPdfRectangle i_clippingArea, int i_targetLayoutedPageIndex, 
            bool i_canReverseHeaderFooterHorizontalPosition, bool i_isOddPosition, double i_decorationScale)
        {
            // Stays null unless the header or footer yields at least one decoration, so callers
            // get null rather than an empty list when the page has nothing to draw. The finally
            // block logs whatever this variable holds at exit.
            List<CDtDecoration> decorationHeaderFooterList = null;

            try
            {
                // Logs entry with all seven arguments. The matching exit log is in the finally
                // block, so it is written whether the method returns or throws.
                CDtDefines.LOGGER.LogFunctionStart("CDtDecorationHeaderFooterCreator.CreateLayoutedPageDecoration", 
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6}",
                    i_headerFooterDecorationManager, i_boundArea, i_clippingArea, i_targetLayoutedPageIndex, 
                    i_canReverseHeaderFooterHorizontalPosition, i_isOddPosition, i_decorationScale);

                // nullチェック
                if (i_headerFooterDecorationManager == null)
                {
                    // The three null checks run before any lookup, because the manager is used
                    // immediately and both rectangles are passed to every slot decoration. Each
                    // failure is logged here and then logged again by the catch below, which logs
                    // and rethrows every exception.
                    ArgumentNullException ex = new ArgumentNullException("i_headerFooterDecorationManager", "nullが指定されました");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }
                if (i_boundArea == null)
                {
                    ArgumentNullException ex = new ArgumentNullException("i_boundArea", "nullが指定されました");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }
                if (i_clippingArea == null)
                {
                    ArgumentNullException ex = new ArgumentNullException("i_clippingArea", "nullが指定されました");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }

                //-------------------------------------------------
                // 表示領域のヘッダ・フッタ設定を取得する
                //-------------------------------------------------
                // 表示領域のヘッダを取得
                List<CDtDecoration> decorationHeaderList = null;
                // A null setting means this page has no header, and the header list then stays
                // null. The area type is passed down explicitly because, on this path, the
                // category flag is chosen from that argument and not from the setting's own Area.
                CDtHeaderFooterArea headerFooterAreaTopHeader = i_headerFooterDecorationManager.GetLayoutedPageHeaderFooterSetting(i_targetLayoutedPageIndex, CDtHeaderFooterArea.DtArea.Header);
                if (headerFooterAreaTopHeader != null)
                {
                    decorationHeaderList = createLayoutedPageAreaDecorations(
                        headerFooterAreaTopHeader, 
                        CDtHeaderFooterArea.DtArea.Header, 
                        i_headerFooterDecorationManager,
                        i_boundArea,
                        i_clippingArea,
                        i_targetLayoutedPageIndex,
                        i_canReverseHeaderFooterHorizontalPosition,
                        i_isOddPosition,
                        i_decorationScale
                    );
                }

                // 表示領域のフッタを取得
                List<CDtDecoration> decorationFooterList = null;
                // Looked up independently of the header, so a page may have only a footer, only a
                // header, both or neither.
                CDtHeaderFooterArea headerFooterAreaTopFooter =i_headerFooterDecorationManager.GetLayoutedPageHeaderFooterSetting(i_targetLayoutedPageIndex, CDtHeaderFooterArea.DtArea.Footer);
                if (headerFooterAreaTopFooter != null)
                {
                    decorationFooterList = createLayoutedPageAreaDecorations(
                        headerFooterAreaTopFooter,
                        CDtHeaderFooterArea.DtArea.Footer,
                        i_headerFooterDecorationManager,
                        i_boundArea,
                        i_clippingArea,
                        i_targetLayoutedPageIndex,
                        i_canReverseHeaderFooterHorizontalPosition,
                        i_isOddPosition,
                        i_decorationScale
                    );
                }

                // 印刷ページヘッダ・フッタの装飾物の作成
                if (decorationHeaderList != null || decorationFooterList != null)
                {
                    // Built only when at least one area produced decorations. Headers always come
                    // before footers, and within each area the order comes from
                    // setHeaderFooterAreaDecorationList. For example, a header with left and right
                    // items plus a footer with a center item gives header-left, header-right,
                    // footer-center on an unreversed page.
                    decorationHeaderFooterList = new List<CDtDecoration>();

                    // 印刷ページヘッダを格納
                    if (decorationHeaderList != null)
                    {
                        decorationHeaderFooterList.AddRange(decorationHeaderList);
                    }

                    // 印刷ページフッタを格納
                    if (decorationFooterList != null)
                    {
                        decorationHeaderFooterList.AddRange(decorationFooterList);
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                // A bare throw keeps the original stack trace. Inner methods have already logged
                // the same exception in their own catch blocks, so one failure can appear in the
                // log once per level.
                throw;
            }
            finally
            {
                // Runs on success and failure alike, logging the list variable as it stands at
                // that moment.
                CDtDefines.LOGGER.LogFunctionEnd("CDtDecorationHeaderFooterCreator.CreateLayoutedPageDecoration",
                    "Return = {0}", decorationHeaderFooterList);
            }

            // Null means neither the header nor the footer has anything to draw on this printed
            // page.
            return decorationHeaderFooterList;
        }

        /// <summary>
        /// 原稿ページを表す装飾物を作成する
        /// </summary>
        /// <param name="i_headerFooterDecorationManager">[in] ヘッダ・フッタ装飾物管理クラスインスタンス</param>
        /// <param name="i_boundArea">[in] 文字を表示する外枠領域(単位 : 72dpi)</param>
        /// <param name="i_clippingArea">[in] クリッピング領域(単位 : 72dpi)</param>
        /// <param name="i_targetPosition">[in] 対象の原稿ページ位置</param>
        /// <param name="i_decorationScale">[in] 装飾物の倍率</param>
        /// <returns>原稿ページを表す装飾物(装飾なしの場合はnullが返る)</returns>
        static public IList<CDtDecoration> CreateManuscriptPageDecoration(CDtHeaderFooterDecorationManager i_headerFooterDecorationManager,
            CDtPdfRectangle i_boundArea, CDtPdfRectangle i_clippingArea, CDtTreePosition i_targetPosition, double i_decorationScale)
        {
            // Same contract as the printed-page method: null when neither header nor footer
            // produces a decoration, otherwise headers first and footers after.
            List<CDtDecoration> decorationHeaderFooterList = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtDecorationHeaderFooterCreator.CreateManuscriptPageDecoration",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
                    i_headerFooterDecorationManager, i_boundArea, i_clippingArea, i_targetPosition, i_decorationScale);

                // nullチェック
                if (i_headerFooterDecorationManager == null)
                {
                    ArgumentNullException ex = new ArgumentNullException("i_headerFooterDecorationManager", "nullが指定されました");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }
                if (i_boundArea == null)
                {
                    ArgumentNullException ex = new ArgumentNullException("i_boundArea", "nullが指定されました");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }
                if (i_clippingArea == null)
                {
                    ArgumentNullException ex = new ArgumentNullException("i_clippingArea", "nullが指定されました");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }

                //-------------------------------------------------
                // 表示領域のヘッダ・フッタ設定を取得する
                //-------------------------------------------------
                // 表示領域のヘッダを取得
                List<CDtDecoration> decorationHeaderList = null;
                // Manuscript settings are keyed by tree position rather than page index. No spread
                // or reversal information is taken, so manuscript decorations are never swapped
                // left to right.
                CDtHeaderFooterArea headerFooterAreaTopHeader = i_headerFooterDecorationManager.GetDocumentPageHeaderFooterSetting(i_targetPosition, CDtHeaderFooterArea.DtArea.Header);
                if (headerFooterAreaTopHeader != null)
                {
                    decorationHeaderList = createManuscriptPageAreaDecorations(
                        headerFooterAreaTopHeader,
                        i_headerFooterDecorationManager,
                        i_boundArea,
                        i_clippingArea,
                        i_targetPosition,
                        i_decorationScale
                    );
                }

                // 表示領域のフッタを取得
                List<CDtDecoration> decorationFooterList = null;
                // The footer lookup is independent of the header lookup; either may return null.
                CDtHeaderFooterArea headerFooterAreaTopFooter =i_headerFooterDecorationManager.GetDocumentPageHeaderFooterSetting(i_targetPosition, CDtHeaderFooterArea.DtArea.Footer);
                if (headerFooterAreaTopFooter != null)
                {
                    decorationFooterList = createManuscriptPageAreaDecorations(
                        headerFooterAreaTopFooter,
                        i_headerFooterDecorationManager,
                        i_boundArea,
                        i_clippingArea,
                        i_targetPosition,
                        i_decorationScale
                    );
                }

                // 原稿ページヘッダ・フッタの装飾物の作成
                if (decorationHeaderList != null || decorationFooterList != null)
                {
                    // The concatenation order matches the printed-page path: all header
                    // decorations, then all footer decorations.
                    decorationHeaderFooterList = new List<CDtDecoration>();

                    // 原稿ページヘッダを格納
                    if (decorationHeaderList != null)
                    {
                        decorationHeaderFooterList.AddRange(decorationHeaderList);
                    }

                    // 原稿ページフッタを格納
                    if (decorationFooterList != null)
                    {
                        decorationHeaderFooterList.AddRange(decorationFooterList);
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtDecorationHeaderFooterCreator.CreateManuscriptPageDecoration",
                    "Return = {0}", decorationHeaderFooterList);
            }

            // Null when the manuscript page has no visible header or footer content.
            return decorationHeaderFooterList;
        }

        #endregion
        #region 内部メソッド

        /// <summary>
        /// エリアに応じた印刷ページヘッダ・フッタを表す装飾物を作成する
        /// </summary>
        /// <param name="i_headerFooterArea">[in] ヘッダ・フッタ情報</param>
        /// <param name="i_headerFooterAreaType">[in] ヘッダ・フッタ種別</param>
        /// <param name="i_headerFooterDecorationManager">[in] ヘッダ・フッタ装飾物管理クラスインスタンス</param>
        /// <param name="i_boundArea">[in] 文字を表示する外枠領域(単位 : 72dpi)</param>
        /// <param name="i_clippingArea">[in] クリッピング領域(単位 : 72dpi)</param>
        /// <param name="i_targetLayoutedPageIndex">[in] 対象の印刷ページインデックス</param>
        /// <param name="i_canReverseHeaderFooterHorizontalPosition">[in] ヘッダ・フッタの左右を入れ替え可能か否か</param>
        /// <param name="i_isOddPosition">[in] ページが見開きの奇数Pageか否か</param>
        /// <param name="i_decorationScale">[in] 装飾物の倍率</param>
        /// <returns>印刷ページヘッダ・フッタを表す装飾物(装飾なしの場合はnullが返る)</returns>
        static private List<CDtDecoration> createLayoutedPageAreaDecorations(CDtHeaderFooterArea i_headerFooterArea, CDtHeaderFooterArea.DtArea i_headerFooterAreaType,
            CDtHeaderFooterDecorationManager i_headerFooterDecorationManager, CDtPdfRectangle i_boundArea, CDtPdfRectangle i_clippingArea, int i_targetLayoutedPageIndex,
            bool i_canReverseHeaderFooterHorizontalPosition, bool i_isOddPosition, double i_decorationScale)
        {
            // Stays null when none of the left, center or right slots produced a decoration, which
            // lets the public method treat this area as absent.
            List<CDtDecoration> decorationHeaderFooterList = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    "CDtDecorationHeaderFooterCreator.createLayoutedPageAreaDecorations",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6} : Argument8 = {7} : Argument9 = {8}",
                    i_headerFooterArea, i_headerFooterAreaType, i_headerFooterDecorationManager, i_boundArea, i_clippingArea, i_targetLayoutedPageIndex, 
                    i_canReverseHeaderFooterHorizontalPosition, i_isOddPosition, i_decorationScale);

                // 印刷ページヘッダ・印刷ページフッタのDTカインド
                DtDecorationKind decorationKind = DtDecorationKind.Area_LayoutedPage | DtDecorationKind.Type_HeaderFooter;
                // The category flag added here drives placement, not just labelling.
                // getVerticalAlignment aligns headers to the top and footers to the bottom.
                // getItemPositionOffset negates the vertical offset for headers.
                if (i_headerFooterAreaType == CDtHeaderFooterArea.DtArea.Header)
                {
                    decorationKind |= DtDecorationKind.Category_Header;                     // 印刷ページヘッダ
                }
                else if (i_headerFooterAreaType == CDtHeaderFooterArea.DtArea.Footer)
                {
                    decorationKind |= DtDecorationKind.Category_Footer;                     // 印刷ページフッタ
                }

                // バインダー側から取得したDtPositionのデータ
                CDtHeaderFooterPosition headerFooterPositionLeft = i_headerFooterArea.Left;     // 左位置
                CDtHeaderFooterPosition headerFooterPositionRight = i_headerFooterArea.Right;     // 右位置

                // 反転処理が行われる場合はDtPositionの左位置、右位置を置き換えて取得する
                // 片方がnullの場合もある
                CDtHeaderFooterPosition.DtPosition dtPositionLeft = CDtHeaderFooterPosition.DtPosition.Left;
                CDtHeaderFooterPosition.DtPosition dtPositionRight = CDtHeaderFooterPosition.DtPosition.Right;
                // When reversal applies, this replaces the two slot settings and the DtPosition
                // keys used for lookups. For example, after a swap the left slot holds the Right
                // setting and queries DtPosition.Right. It is still built with the Value_Left
                // kinds, so that setting is drawn aligned to the left edge. The returned flag is
                // passed on to offset calculation and to list ordering.
                bool reverseCoordinates = correctReverseCoordinates(i_headerFooterArea, i_canReverseHeaderFooterHorizontalPosition, i_isOddPosition,
                                                                out headerFooterPositionLeft, out headerFooterPositionRight, out dtPositionLeft, out dtPositionRight);

                //-------------------------------------------------
                // 左装飾物作成
                //  -バインダー側からnullの場合は空欄扱いとし、装飾物は作成しない
                //  -画像と文字列どちらも長さ0の場合は、余白扱いとし、装飾物は作成しない
                //-------------------------------------------------
                CDtDecoration decorationHeaderFooterLeft = null;
                // A null slot is left blank. Text and Image are the only accepted drawing types;
                // any other type raises ArgumentException rather than being skipped.
                if (headerFooterPositionLeft != null)
                {
                    // テキストの装飾物の作成
                    if (CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType.Text == headerFooterPositionLeft.DrawingDataType)
                    {
                        // テキストの種別を加味して、対象テキストを取得する
                        String text = i_headerFooterDecorationManager.TextManager.GetLayoutedPageHeaderFooterText(
                            i_targetLayoutedPageIndex, i_headerFooterAreaType, dtPositionLeft);
                        // The text comes from the text manager, keyed by page index, area and the
                        // possibly swapped position, so it can differ from page to page. A null or
                        // empty string produces no decoration for this slot.
                        if (!String.IsNullOrEmpty(text))
                        {
                            decorationHeaderFooterLeft = createPositionTextDecoration(
                                headerFooterPositionLeft, decorationKind | DtDecorationKind.Value_LeftText,
                                i_boundArea, i_clippingArea, text, reverseCoordinates, i_decorationScale);
                        }
                    }
                    // 画像の装飾物の作成
                    else if (CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType.Image == headerFooterPositionLeft.DrawingDataType)
                    {
                        // 画像の種別を加味して、対象画像の装飾を作成する
                        bool isApply = i_headerFooterDecorationManager.IsApplyLayoutedPageHeaderFooter(
                            i_targetLayoutedPageIndex, i_headerFooterAreaType, dtPositionLeft);
                        // For images, the manager decides per page whether the image applies. When
                        // it returns false the slot stays empty even though an image is
                        // configured.
                        if (isApply)
                        {
                            decorationHeaderFooterLeft = createPositionImageDecoration(
                                headerFooterPositionLeft, decorationKind | DtDecorationKind.Value_LeftImage,
                                i_boundArea, i_clippingArea, reverseCoordinates, i_decorationScale);
                        }
                    }
                    else
                    {
                        // Reached when DrawingDataType is neither Text nor Image. The exception is
                        // logged here, again in this method's catch, and again in the calling
                        // method.
                        ArgumentException ex = new ArgumentException("種類が不明な印刷ページヘッダ・フッタ(左)が指定されました");
                        CDtDefines.LOGGER.LogError("{0}", ex.Message);
                        throw ex;
                    }
                }

                //-------------------------------------------------
                // 中央装飾物作成
                //  -バインダー側からnullの場合は空欄扱いとし、装飾物は作成しない
                //  -画像と文字列どちらも長さ0の場合は、余白扱いとし、装飾物は作成しない
                //-------------------------------------------------
                CDtDecoration decorationHeaderFooterCenter = null;
                // The center slot is never swapped: it always reads the Center setting with
                // DtPosition.Center. Reversal affects it only through the reverseCoordinates flag,
                // which flips the sign of its horizontal offset.
                if (i_headerFooterArea.Center != null)
                {
                    // テキストの装飾物の作成
                    if (CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType.Text == i_headerFooterArea.Center.DrawingDataType)
                    {
                        // テキストの種別を加味して、対象テキストを取得する
                        String text = i_headerFooterDecorationManager.TextManager.GetLayoutedPageHeaderFooterText(
                            i_targetLayoutedPageIndex, i_headerFooterAreaType, CDtHeaderFooterPosition.DtPosition.Center);
                        if (!String.IsNullOrEmpty(text))
                        {
                            // Passing reverseCoordinates makes getItemPositionOffset negate the
                            // center X offset on reversed pages. A center item shifted right on an
                            // odd page is therefore shifted left on the facing even page.
                            decorationHeaderFooterCenter = createPositionTextDecoration(
                                i_headerFooterArea.Center, decorationKind | DtDecorationKind.Value_CenterText,
                                i_boundArea, i_clippingArea, text, reverseCoordinates, i_decorationScale);
                        }
                    }
                    // 画像の装飾物の作成
                    else if (CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType.Image == i_headerFooterArea.Center.DrawingDataType)
                    {
                        // 画像の種別を加味して、対象画像の装飾を作成する
                        bool isApply = i_headerFooterDecorationManager.IsApplyLayoutedPageHeaderFooter(
                            i_targetLayoutedPageIndex, i_headerFooterAreaType, CDtHeaderFooterPosition.DtPosition.Center);
                        if (isApply)
                        {
                            decorationHeaderFooterCenter = createPositionImageDecoration(
                                i_headerFooterArea.Center, decorationKind | DtDecorationKind.Value_CenterImage,
                                i_boundArea, i_clippingArea, reverseCoordinates, i_decorationScale);
                        }
                    }
                    else
                    {
                        ArgumentException ex = new ArgumentException("種類が不明な印刷ページヘッダ・フッタ(中央)が指定されました");
                        CDtDefines.LOGGER.LogError("{0}", ex.Message);
                        throw ex;
                    }
                }

                //-------------------------------------------------
                // 右装飾物作成
                //  -バインダー側からnullの場合は空欄扱いとし、装飾物は作成しない
                //  -画像と文字列どちらも長さ0の場合は、余白扱いとし、装飾物は作成しない
                //-------------------------------------------------
                CDtDecoration decorationHeaderFooterRight = null;
                // Uses the possibly swapped right slot. On a reversed page this holds the
                // configured Left setting, looked up with DtPosition.Left but aligned to the right
                // edge through the Value_Right kinds.
                if (headerFooterPositionRight != null)
                {
                    // テキストの装飾物の作成
                    if (CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType.Text == headerFooterPositionRight.DrawingDataType)
                    {
                        // テキストの種別を加味して、対象テキストを取得する
                        String text = i_headerFooterDecorationManager.TextManager.GetLayoutedPageHeaderFooterText(
                            i_targetLayoutedPageIndex, i_headerFooterAreaType, dtPositionRight);
                        if (!String.IsNullOrEmpty(text))
                        {
                            // The Value_RightText flag makes the text right-aligned and negates
                            // its X offset, so a positive setting coordinate pushes the item
                            // inward from the right edge.
                            decorationHeaderFooterRight = createPositionTextDecoration(
                                headerFooterPositionRight, decorationKind | DtDecorationKind.Value_RightText,
                                i_boundArea, i_clippingArea, text, reverseCoordinates, i_decorationScale);
                        }
                    }
                    // 画像の装飾物の作成
                    else if (CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType.Image == headerFooterPositionRight.DrawingDataType)
                    {
                        // 画像の種別を加味して、対象画像の装飾を作成する
                        bool isApply = i_headerFooterDecorationManager.IsApplyLayoutedPageHeaderFooter(
                            i_targetLayoutedPageIndex, i_headerFooterAreaType, dtPositionRight);
                        if (isApply)
                        {
                            decorationHeaderFooterRight = createPositionImageDecoration(
                                headerFooterPositionRight, decorationKind | DtDecorationKind.Value_RightImage,
                                i_boundArea, i_clippingArea, reverseCoordinates, i_decorationScale);
                        }
                    }
                    else
                    {
                        ArgumentException ex = new ArgumentException("種類が不明な印刷ページヘッダ・フッタ(右)が指定されました");
                        CDtDefines.LOGGER.LogError("{0}", ex.Message);
                        throw ex;
                    }
                }

                // ヘッダ・フッタエリアに存在する装飾物を設定
                if (decorationHeaderFooterLeft != null || 
                    decorationHeaderFooterCenter != null ||
                    decorationHeaderFooterRight != null)
                {
                    // Called only when something exists. reverseCoordinates decides whether the
                    // list runs left, center, right or right, center, left.
                    decorationHeaderFooterList = setHeaderFooterAreaDecorationList(
                        decorationHeaderFooterLeft,
                        decorationHeaderFooterCenter, 
                        decorationHeaderFooterRight,
                        reverseCoordinates);
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtDecorationHeaderFooterCreator.createLayoutedPageAreaDecorations", 
                    "Return = {0}", decorationHeaderFooterList);
            }

            // Null here tells the public method to skip this area.
            return decorationHeaderFooterList;
        }

        /// <summary>
        /// 原稿ページ位置・エリアに応じた原稿ページヘッダ・フッタを表す装飾物を作成する
        /// </summary>
        /// <param name="i_headerFooterArea">[in] ヘッダ・フッタ情報</param>
        /// <param name="i_headerFooterDecorationManager">[in] ヘッダ・フッタ装飾物管理クラスインスタンス</param>
        /// <param name="i_boundArea">[in] 文字を表示する外枠領域(単位 : 72dpi)</param>
        /// <param name="i_clippingArea">[in] クリッピング領域(単位 : 72dpi)</param>
        /// <param name="i_targetPosition">[in] 対象の原稿ページ位置</param>
        /// <param name="i_decorationScale">[in] 装飾物の倍率</param>
        /// <returns>原稿ページヘッダ・フッタを表す装飾物(装飾なしの場合はnullが返る)</returns>
        static private List<CDtDecoration> createManuscriptPageAreaDecorations(CDtHeaderFooterArea i_headerFooterArea,
            CDtHeaderFooterDecorationManager i_headerFooterDecorationManager, CDtPdfRectangle i_boundArea, 
            CDtPdfRectangle i_clippingArea, CDtTreePosition i_targetPosition, double i_decorationScale)
        {
            // Null unless at least one slot yields a decoration. Unlike the printed-page variant,
            // the area type is read from the setting itself and slots are never swapped.
            List<CDtDecoration> decorationHeaderFooterList = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    "CDtDecorationHeaderFooterCreator.createManuscriptPageAreaDecorations",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5}",
                    i_headerFooterArea, i_headerFooterDecorationManager, i_boundArea, i_clippingArea, i_targetPosition, i_decorationScale);

                // ヘッダ・フッタのDTカインド
                DtDecorationKind decorationKind = DtDecorationKind.Area_ManuscriptPage | DtDecorationKind.Type_HeaderFooter;
                // The category comes from the setting's Area. Any value other than Header or
                // Footer is rejected below, so every manuscript decoration carries exactly one
                // category flag.
                if (i_headerFooterArea.Area == CDtHeaderFooterArea.DtArea.Header)
                {
                    decorationKind |= DtDecorationKind.Category_Header;                 // ヘッダ
                }
                else if (i_headerFooterArea.Area == CDtHeaderFooterArea.DtArea.Footer)
                {
                    decorationKind |= DtDecorationKind.Category_Footer;                 // フッタ
                }
                else
                {
                    // Thrown before any slot is processed, so an unknown area yields no partial
                    // decorations.
                    ArgumentException ex = new ArgumentException("DtAreaが不明なヘッダ・フッタ情報が指定されました");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }

                //-------------------------------------------------
                // 左装飾物作成
                //  -バインダー側からnullの場合は空欄扱いとし、装飾物は作成しない
                //  -画像と文字列どちらも長さ0の場合は、余白扱いとし、装飾物は作成しない
                //-------------------------------------------------
                CDtDecoration decorationHeaderFooterLeft = null;
                // Blank when null. Text and image follow the same rules as on printed pages, but
                // lookups use the tree position and the setting's Area.
                if (i_headerFooterArea.Left != null)
                {
                    // テキストの装飾物の作成
                    if (CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType.Text == i_headerFooterArea.Left.DrawingDataType)
                    {
                        // テキストの種別を加味して、対象テキストを取得する
                        String text = i_headerFooterDecorationManager.TextManager.GetDocumentPageHeaderFooterText(
                            i_targetPosition, i_headerFooterArea.Area, CDtHeaderFooterPosition.DtPosition.Left);
                        if (!String.IsNullOrEmpty(text))
                        {
                            // The literal false keeps manuscript offsets unmirrored: left and
                            // center X offsets stay positive, and only the right slot's X offset
                            // is negated.
                            decorationHeaderFooterLeft = createPositionTextDecoration(
                                i_headerFooterArea.Left, decorationKind | DtDecorationKind.Value_LeftText,
                                i_boundArea, i_clippingArea, text, false, i_decorationScale);
                        }
                    }
                    // 画像の装飾物の作成
                    else if (CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType.Image == i_headerFooterArea.Left.DrawingDataType)
                    {
                        // 画像の種別を加味して、対象画像の装飾を作成する
                        bool isApply = i_headerFooterDecorationManager.IsApplyDocumentPageHeaderFooter(
                            i_targetPosition, i_headerFooterArea.Area, CDtHeaderFooterPosition.DtPosition.Left);
                        if (isApply)
                        {
                            // Built only when the manager reports that the image applies at this
                            // tree position, area and slot.
                            decorationHeaderFooterLeft = createPositionImageDecoration(
                                i_headerFooterArea.Left, decorationKind | DtDecorationKind.Value_LeftImage,
                                i_boundArea, i_clippingArea, false, i_decorationScale);
                        }
                    }
                    else
                    {
                        ArgumentException ex = new ArgumentException("種類が不明な原稿ページヘッダ・フッタ(左)が指定されました");
                        CDtDefines.LOGGER.LogError("{0}", ex.Message);
                        throw ex;
                    }
                }

                //-------------------------------------------------
                // 中央装飾物作成
                //  -バインダー側からnullの場合は空欄扱いとし、装飾物は作成しない
                //  -画像と文字列どちらも長さ0の場合は、余白扱いとし、装飾物は作成しない
                //-------------------------------------------------
                CDtDecoration decorationHeaderFooterCenter = null;
                // The center slot is handled exactly like the left and right slots, since nothing
                // is swapped on manuscript pages.
                if (i_headerFooterArea.Center != null)
                {
                    // テキストの装飾物の作成
                    if (CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType.Text == i_headerFooterArea.Center.DrawingDataType)
                    {
                        // テキストの種別を加味して、対象テキストを取得する
                        String text = i_headerFooterDecorationManager.TextManager.GetDocumentPageHeaderFooterText(
                            i_targetPosition, i_headerFooterArea.Area, CDtHeaderFooterPosition.DtPosition.Center);
                        if (!String.IsNullOrEmpty(text))
                        {
                            decorationHeaderFooterCenter = createPositionTextDecoration(
                                i_headerFooterArea.Center, decorationKind | DtDecorationKind.Value_CenterText,
                                i_boundArea, i_clippingArea, text, false, i_decorationScale);
                        }
                    }
                    // 画像の装飾物の作成
                    else if (CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType.Image == i_headerFooterArea.Center.DrawingDataType)
                    {
                        // 画像の種別を加味して、対象画像の装飾を作成する
                        bool isApply = i_headerFooterDecorationManager.IsApplyDocumentPageHeaderFooter(
                            i_targetPosition, i_headerFooterArea.Area, CDtHeaderFooterPosition.DtPosition.Center);
                        if (isApply)
                        {
                            decorationHeaderFooterCenter = createPositionImageDecoration(
                                i_headerFooterArea.Center, decorationKind | DtDecorationKind.Value_CenterImage,
                                i_boundArea, i_clippingArea, false, i_decorationScale);
                        }
                    }
                    else
                    {
                        ArgumentException ex = new ArgumentException("種類が不明な原稿ページヘッダ・フッタ(中央)が指定されました");
                        CDtDefines.LOGGER.LogError("{0}", ex.Message);
                        throw ex;
                    }
                }

                //-------------------------------------------------
                // 右装飾物作成
                //  -バインダー側からnullの場合は空欄扱いとし、装飾物は作成しない
                //  -画像と文字列どちらも長さ0の場合は、余白扱いとし、装飾物は作成しない
                //-------------------------------------------------
                CDtDecoration decorationHeaderFooterRight = null;
                // The right slot's text or image is aligned to the right edge of the bound area,
                // and its X offset is negated so it moves inward.
                if (i_headerFooterArea.Right != null)
                {
                    // テキストの装飾物の作成
                    if (CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType.Text == i_headerFooterArea.Right.DrawingDataType)
                    {
                        // テキストの種別を加味して、対象テキストを取得する
                        String text = i_headerFooterDecorationManager.TextManager.GetDocumentPageHeaderFooterText(
                            i_targetPosition, i_headerFooterArea.Area, CDtHeaderFooterPosition.DtPosition.Right);
                        if (!String.IsNullOrEmpty(text))
                        {
                            decorationHeaderFooterRight = createPositionTextDecoration(
                                i_headerFooterArea.Right, decorationKind | DtDecorationKind.Value_RightText,
                                i_boundArea, i_clippingArea, text, false, i_decorationScale);
                        }
                    }
                    // 画像の装飾物の作成
                    else if (CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType.Image == i_headerFooterArea.Right.DrawingDataType)
                    {
                        // 画像の種別を加味して、対象画像の装飾を作成する
                        bool isApply = i_headerFooterDecorationManager.IsApplyDocumentPageHeaderFooter(
                            i_targetPosition, i_headerFooterArea.Area, CDtHeaderFooterPosition.DtPosition.Right);
                        if (isApply)
                        {
                            decorationHeaderFooterRight = createPositionImageDecoration(
                                i_headerFooterArea.Right, decorationKind | DtDecorationKind.Value_RightImage,
                                i_boundArea, i_clippingArea, false, i_decorationScale);
                        }
                    }
                    else
                    {
                        ArgumentException ex = new ArgumentException("種類が不明な原稿ページヘッダ・フッタ(右)が指定されました");
                        CDtDefines.LOGGER.LogError("{0}", ex.Message);
                        throw ex;
                    }
                }

                // ヘッダ・フッタエリアに存在する装飾物を設定
                if (decorationHeaderFooterLeft != null || 
                    decorationHeaderFooterCenter != null ||
                    decorationHeaderFooterRight != null)
                {
                    // False keeps the left, center, right order in the returned list.
                    decorationHeaderFooterList = setHeaderFooterAreaDecorationList(
                        decorationHeaderFooterLeft, 
                        decorationHeaderFooterCenter, 
                        decorationHeaderFooterRight, 
                        false);
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtDecorationHeaderFooterCreator.createManuscriptPageAreaDecorations",
                    "Return = {0}", decorationHeaderFooterList);
            }

            // Null when this area has nothing to draw.
            return decorationHeaderFooterList;
        }

        /// <summary>
        /// 印刷ページヘッダ・フッタの位置における文字列の装飾物を作成する
        /// </summary>
        /// <param name="i_headerFooterPosition">[in] 印刷ページヘッダ・フッタの位置情報</param>
        /// <param name="i_decorationKind">[in] ヘッダ・フッタのDTカインド</param>
        /// <param name="i_boundArea">[in] 文字を表示する外枠領域(単位 : 72dpi)</param>
        /// <param name="i_clippingArea">[in] クリッピング領域(単位 : 72dpi)</param>
        /// <param name="i_text">[in] 装飾物として表示するテキスト</param>
        /// <param name="i_reverseCoordinates">[in] 表示座標を逆転させるか否か</param>
        /// <param name="i_decorationScale">[in] 装飾物の倍率</param>
        /// <returns>印刷ページヘッダ・フッタの位置における文字列の装飾物(装飾なしの場合はnullが返る)</returns>
        static private CDtDecoration createPositionTextDecoration(CDtHeaderFooterPosition i_headerFooterPosition,
            DtDecorationKind i_decorationKind, CDtPdfRectangle i_boundArea, CDtPdfRectangle i_clippingArea, String i_text,
            bool i_reverseCoordinates, double i_decorationScale)
        {
            // Remains null when the text is empty or the formatter cannot lay it out within the
            // bound width, so callers simply see an empty slot.
            CDtDecoration decoration = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtDecorationHeaderFooterCreator.createPositionDecoration", 
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6}",
                    i_headerFooterPosition, i_decorationKind, i_boundArea, i_clippingArea, i_text, i_reverseCoordinates, i_decorationScale);

                // Font settings are required for text. This check runs before the empty-text
                // check, so a setting without a font throws even when its text is empty.
                if (i_headerFooterPosition.FontSettings == null)
                {
                    ArgumentNullException ex = new ArgumentNullException("i_headerFooterPosition", "ヘッダ・フッタのフォント情報がnullです");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }

                // Repeats the callers' condition; both callers pass only non-empty text.
                if (!String.IsNullOrEmpty(i_text))
                {
                    // 水平アライメント, 垂直アライメント取得
                    DtHorizontalAlignment horizontalAlignment = getHorizontalAlignment(i_decorationKind);
                    // Alignment is derived entirely from the kind flags: the Value_ slot flag
                    // picks the horizontal alignment, and the category picks the vertical one. The
                    // font size is then multiplied by the decoration scale, for example 10 × 1.5 =
                    // 15, while font, color and style are passed through unchanged.
                    DtVerticalAlignment verticalAlignment = getVerticalAlignment(i_decorationKind);

                    // 倍率調整
                    CDtFontSettings fontSettings = new CDtFontSettings(
                        i_headerFooterPosition.FontSettings.Font,
                        i_headerFooterPosition.FontSettings.Size * i_decorationScale,
                        i_headerFooterPosition.FontSettings.Color,
                        i_headerFooterPosition.FontSettings.Style);

                    // テキストを表示する際に使用する情報を作成する
                    List<CDtDecorationItem> itemList = createTextDecorationItems(i_text, fontSettings, i_boundArea.Width, horizontalAlignment);
                    // A null or empty list means the formatter could not fit the text, and no
                    // decoration is made. Otherwise the steps below run in order: offset from the
                    // setting, outer area of all items, aligned start point in the bound area,
                    // then a correction from the text bounding box.
                    if (itemList != null && itemList.Count > 0)
                    {
                        // DecorationItem配置開始点からバインダー側から指定された座標ずらす値を取得する
                        Point offsetPoint = getItemPositionOffset(i_headerFooterPosition, i_decorationKind, i_reverseCoordinates);
                        
                        // itemListから描画範囲を取得する
                        CDtPdfRectangle outerRectangle = CDtDecorationItem.GetDecorationItemOuterArea(itemList);

                        // 開始座標
                        Point startPoint = getDrawingPoint(i_boundArea,
                            new Size(outerRectangle.Width, outerRectangle.Height), offsetPoint, horizontalAlignment, verticalAlignment);

                        // テキスト配置
                        CDtPdfRectangle boundingBox = CDtDecorationItemText.AlignmentTextItems(itemList, true);
                        // AlignmentTextItems measures from the first item's baseline at 0,0, while
                        // outerRectangle holds only the items' left, bottom, width and height. The
                        // left difference is therefore added to X. For example, with
                        // boundingBox.Left at -2 and outerRectangle.Left at 0, the start moves 2
                        // units left. Only X is corrected; Y stays as getDrawingPoint computed it.
                        if (boundingBox != null)
                        {
                            // outerRectangleはitemの左端・下端・幅・高さのみの情報なのに対し、boundingBoxは最初のアイテムのBaseLineの座標が0,0になるので差分を加味する。
                            startPoint.X += boundingBox.Left - outerRectangle.Left;
                        }

                        // 装飾物の作成
                        decoration = new CDtDecoration();
                        // The stored kind keeps the area, type, category and slot flags that were
                        // used to choose alignment and offset signs.
                        decoration.Kind = i_decorationKind;
                        // The drawing size comes from the text bounding box, whereas the image
                        // path uses outerRectangle for its size.
                        decoration.DrawingPoint = new Point(startPoint.X, startPoint.Y);
                        decoration.DrawingSize = new Size(boundingBox.Width, boundingBox.Height);
                        // Clipping is anchored at the clipping area's left-bottom corner with its
                        // full size, so every decoration built from one call shares the same clip
                        // rectangle.
                        decoration.ClippingPoint = new Point(i_clippingArea.Left, i_clippingArea.Bottom);
                        decoration.ClippingSize = new Size(i_clippingArea.Width, i_clippingArea.Height);
                        // Header and footer text is never rotated.
                        decoration.Angle = 0.0;
                        // Text decorations get an empty Id, while image decorations use the image
                        // ID.
                        decoration.Id = "";

                        // デコレーションリストに設定
                        foreach (CDtDecorationItem item in itemList)
                        {
                            // Items are attached in formatter order, with the positions already
                            // normalized in createTextDecorationItems.
                            decoration.AddDecorationItem(item);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtDecorationHeaderFooterCreator.createPositionDecoration", 
                    "Return = {0}", decoration);
            }

            // Null when nothing was drawn for this slot.
            return decoration;
        }

        /// <summary>
        /// テキスト装飾物アイテムリストを作成する
        /// </summary>
        /// <param name="i_text">[in] 表示するテキスト</param>
        /// <param name="i_fontSettings">[in] フォント情報</param>
        /// <param name="i_boundWidth">[in] バウンディング領域の幅</param>
        /// <param name="i_horizontalAlignment">[in] 水平アラインメント</param>
        /// <returns>テキスト装飾物アイテムリスト(作成出来ない場合はnullを返す)</returns>
        static private List<CDtDecorationItem> createTextDecorationItems(string i_text, CDtFontSettings i_fontSettings, int i_boundWidth, DtHorizontalAlignment i_horizontalAlignment)
        {
            // Null when the formatter rejects the text width. Otherwise there is one
            // CDtDecorationItemText per CDtGlyphData, with positions shifted so the smallest X and
            // Y are zero.
            List<CDtDecorationItem> itemList = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtDecorationHeaderFooterCreator.createTextDecorationItems", 
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", 
                    i_text, i_fontSettings, i_boundWidth, i_horizontalAlignment);

                // 文書の各文字を切出
                ReadOnlyCollection<CDtGlyphData> glyphDataClass = null;
                // The inner try turns only CDtNotAlignWidthException into a null result. Text that
                // cannot be aligned within the bound width is logged and skipped instead of
                // failing the whole header or footer. Any other exception reaches the outer catch
                // and is rethrown.
                try
                {
                    // Layout starts at origin 0,0 with bottom alignment, a factor of 1.0 and no
                    // rotation. The bound area's width is passed as the width limit; the item set
                    // is placed on the page later through the decoration's drawing point.
                    glyphDataClass = CDtTextFormatter.AlignGlyphs(i_text, i_fontSettings, new Point(0, 0), i_boundWidth, i_horizontalAlignment, DtVerticalAlignment.Bottom, 1.0, DtAngle.Angle0);
                }
                catch (CDtNotAlignWidthException ex)
                {
                    CDtDefines.LOGGER.LogErrorException(ex);
                    glyphDataClass = null;
                }

                if (glyphDataClass != null)
                {
                    // Fontリストを装飾物アイテムリストの形式に変換処理
                    itemList = new List<CDtDecorationItem>();
                    // minPoint is seeded from the first glyph rather than from 0,0, so glyph sets
                    // whose coordinates are all positive are also pulled back to zero.
                    Point minPoint = new Point(0, 0);
                    foreach (CDtGlyphData glyphData in glyphDataClass)
                    {
                        CDtDecorationItemText decorationItemText = new CDtDecorationItemText();
                        // Position, size, text, font data, baseline and pitches are copied from
                        // each glyph, with Transparent set to 0.
                        decorationItemText.ItemPoint = new Point(glyphData.Point.X, glyphData.Point.Y);
                        decorationItemText.ItemSize = new Size(glyphData.Size.Width, glyphData.Size.Height);
                        decorationItemText.Transparent = 0;
                        decorationItemText.Text = glyphData.Text;
                        decorationItemText.FontSettings = glyphData.FontData;
                        decorationItemText.Baseline = glyphData.Baseline;
                        decorationItemText.CharacterPitches = glyphData.CharacterPitches;
                        // Negative side bearings become positive run-over amounts and non-negative
                        // ones become zero. A left bearing of -2 gives RunoverLeftSide 2, and a
                        // bearing of 3 gives 0.
                        decorationItemText.RunoverLeftSide = glyphData.LeftSideBearing < 0 ? 0 - glyphData.LeftSideBearing : 0;     // マイナス値なら左側へのはみ出し量(絶対値)とする
                        decorationItemText.RunoverRightSide = glyphData.RightSideBearing < 0 ? 0 - glyphData.RightSideBearing : 0; // マイナス値なら右側へのはみ出し量(絶対値)とする
                        itemList.Add(decorationItemText);

                        // 表示物の最小座標を求める
                        if (1 == itemList.Count)
                        {
                            // The first item initializes the minimum. Later items lower each axis
                            // independently, so the minimum may combine X from one glyph and Y
                            // from another.
                            minPoint.X = glyphData.Point.X;
                            minPoint.Y = glyphData.Point.Y;
                        }
                        else
                        {
                            minPoint.X = Math.Min(minPoint.X, glyphData.Point.X);
                            minPoint.Y = Math.Min(minPoint.Y, glyphData.Point.Y);
                        }
                    }

                    // 表示物の座標で最小値が0でないなら0になるようすべてずらす
                    if (minPoint.X != 0 || minPoint.Y != 0)
                    {
                        // Shifts every item by the minimum so the set starts at 0,0. For example,
                        // glyphs at (5,3) and (20,7) have a minimum of (5,3) and become (0,0) and
                        // (15,4).
                        foreach (CDtDecorationItem item in itemList)
                        {
                            item.ItemPoint = new Point(item.ItemPoint.X - minPoint.X, item.ItemPoint.Y - minPoint.Y);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtDecorationHeaderFooterCreator.createTextDecorationItems", 
                    "Return = {0}", itemList);
            }

            // The caller treats null and an empty list the same way: no decoration.
            return itemList;
        }

        /// <summary>
        /// 印刷ページヘッダ・フッタの位置における画像の装飾物を作成する
        /// </summary>
        /// <param name="i_headerFooterPosition">[in] 印刷ページヘッダ・フッタの位置情報</param>
        /// <param name="i_decorationKind">[in] ヘッダ・フッタのDTカインド</param>
        /// <param name="i_boundArea">[in] 文字を表示する外枠領域(単位 : 72dpi)</param>
        /// <param name="i_clippingArea">[in] クリッピング領域(単位 : 72dpi)</param>
        /// <param name="i_reverseCoordinates">[in] 表示座標を逆転させるか否か</param>
        /// <param name="i_decorationScale">[in] 装飾物の倍率</param>
        /// <returns>印刷ページヘッダ・フッタの位置における画像の装飾物(装飾なしの場合はnullが返る)</returns>
        static private CDtDecoration createPositionImageDecoration(CDtHeaderFooterPosition i_headerFooterPosition,
            DtDecorationKind i_decorationKind, CDtPdfRectangle i_boundArea, CDtPdfRectangle i_clippingArea, 
            bool i_reverseCoordinates, double i_decorationScale)
        {
            // Once this method is reached it always builds a decoration, because the caller has
            // already checked that the image applies. The decoration holds exactly one image item.
            CDtDecoration decoration = null;

            try
            {
                // The method name is resolved through CIwLogger.GetMethodName for both the entry
                // log and the exit log.
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtDecorationHeaderFooterCreator." +
                    CIwLogger.GetMethodName("createPositionImageDecoration"),
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5}",
                    i_headerFooterPosition, i_decorationKind, i_boundArea, i_clippingArea, i_reverseCoordinates, i_decorationScale);

                // 水平アライメント, 垂直アライメント取得
                DtHorizontalAlignment horizontalAlignment = getHorizontalAlignment(i_decorationKind);
                // Alignment uses the same kind flags as text. A left header image is aligned left
                // and top; a right footer image is aligned right and bottom.
                DtVerticalAlignment verticalAlignment = getVerticalAlignment(i_decorationKind);

                // 画像を表示する際に使用する情報を作成する
                CDtDecorationItemImage decorationItemImage = createImageDecorationItem(i_headerFooterPosition, i_decorationScale);

                // DecorationItem配置開始点からバインダー側から指定された座標ずらす値を取得する
                Point offsetPoint = getItemPositionOffset(i_headerFooterPosition, i_decorationKind, i_reverseCoordinates);

                // itemListから描画範囲を取得する
                CDtPdfRectangle outerRectangle = CDtDecorationItem.GetDecorationItemOuterArea(new List<CDtDecorationItem>() { decorationItemImage });

                // 開始座標
                Point startPoint = getDrawingPoint(i_boundArea, 
                    new Size(outerRectangle.Width, outerRectangle.Height), 
                    offsetPoint, horizontalAlignment, verticalAlignment);

                // 装飾物の作成
                decoration = new CDtDecoration();
                // Position and size come straight from the aligned start point and the scaled
                // image size. No baseline correction is applied because the single image item sits
                // at 0,0.
                decoration.Kind = i_decorationKind;
                decoration.DrawingPoint = new Point(startPoint.X, startPoint.Y);
                decoration.DrawingSize = new Size(outerRectangle.Width, outerRectangle.Height);
                // Clipping uses the same left-bottom origin and size as text decorations.
                decoration.ClippingPoint = new Point(i_clippingArea.Left, i_clippingArea.Bottom);
                decoration.ClippingSize = new Size(i_clippingArea.Width, i_clippingArea.Height);
                decoration.Angle = 0.0;
                // The image ID becomes the decoration Id through ToString, unlike text
                // decorations, whose Id is empty.
                decoration.Id = i_headerFooterPosition.ImageID.ToString();

                // デコレーションリストに設定
                decoration.AddDecorationItem(decorationItemImage);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtDecorationHeaderFooterCreator." +
                    CIwLogger.GetMethodName("createPositionImageDecoration"), "Return = {0}", decoration);
            }

            // Non-null on the normal path; any failure throws instead.
            return decoration;
        }

        /// <summary>
        /// 装飾物アイテム(画像)を作成する
        /// </summary>
        /// <param name="i_headerFooterPosition">[in] 印刷ページヘッダ・フッタの位置情報</param>
        /// <param name="i_decorationScale">[in] 装飾物の倍率</param>
        /// <returns>装飾物アイテム(作成出来ない場合はnullを返す)</returns>
        static private CDtDecorationItemImage createImageDecorationItem(CDtHeaderFooterPosition i_headerFooterPosition, double i_decorationScale)
        {
            // Holds a single image item at 0,0. Its size in points comes from pixel size,
            // resolution and the combined scale.
            CDtDecorationItemImage decorationItemImage = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtDecorationHeaderFooterCreator." +
                    CIwLogger.GetMethodName("createImageDecorationItem"),
                    "Argument1 = {0} : Argument2 = {1}", i_headerFooterPosition, i_decorationScale);

                // The scaling mode is None in every case; the requested scale is folded into
                // ItemSize below instead.
                DtDecorationItemImageScaling scalingMode = DtDecorationItemImageScaling.None;
                double scale = 0.0;
                // OriginalSize uses only the decoration scale, while Free treats the setting's
                // Scale as a percentage. For example, Scale 50 with a decoration scale of 2 gives
                // 0.5 × 2 = 1.0. Any other scaling type is rejected.
                if (i_headerFooterPosition.ImageScalingType == CDtHeaderFooterPosition.DtHeaderFooterImageScalingType.OriginalSize)
                {
                    scale = 1.0 * i_decorationScale;
                }
                else if (i_headerFooterPosition.ImageScalingType == CDtHeaderFooterPosition.DtHeaderFooterImageScalingType.Free)
                {
                    scale = (i_headerFooterPosition.Scale / 100.0) * i_decorationScale;
                }
                else
                {
                    // Thrown before LoadImage, so nothing is loaded for an unsupported scaling
                    // type.
                    ArgumentException ex = new ArgumentException("イメージの拡縮設定が不正なヘッダ・フッタデータが指定されました");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }

                // 画像情報を読み込む
                i_headerFooterPosition.LoadImage();

                // サイズ (pt)
                double imageFixWidth = (i_headerFooterPosition.ImageWidth / i_headerFooterPosition.ImageHorizontalResolution) * 72.0;
                // Computed after LoadImage has been called. Pixels become points by dividing by
                // the resolution and multiplying by 72: a 300-pixel-wide image at 150 per inch is
                // 2 inches, or 144 points. Width and height use their own resolutions, so unequal
                // horizontal and vertical resolutions are respected.
                double imageFixHeight = (i_headerFooterPosition.ImageHeight / i_headerFooterPosition.ImageVerticalResolution) * 72.0;
                // The scaled point sizes pass through CIwTypeConverter.DoubleToFixed before being
                // stored in the integer Size.
                Size imageFixSize = new Size(CIwTypeConverter.DoubleToFixed(imageFixWidth * scale), CIwTypeConverter.DoubleToFixed(imageFixHeight * scale));

                decorationItemImage = new CDtDecorationItemImage();
                decorationItemImage.ItemPoint = new Point(0, 0);
                decorationItemImage.ItemSize = new Size(imageFixSize.Width, imageFixSize.Height);
                // DecorationImage is taken from the setting's Image property after loading.
                decorationItemImage.DecorationImage = i_headerFooterPosition.Image;
                decorationItemImage.ScalingMode = scalingMode;
                decorationItemImage.Transparent = 0;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtDecorationHeaderFooterCreator." +
                    CIwLogger.GetMethodName("createImageDecorationItem"), "Return = {0}", decorationItemImage);
            }

            // Non-null whenever no exception was thrown.
            return decorationItemImage;
        }

        /// <summary>
        /// 描画座標を取得する
        /// </summary>
        /// <param name="i_boundArea">[in] 文字を表示する外枠領域(単位 : 72dpi)</param>
        /// <param name="i_itemSize">[in] ヘッダ・フッタのサイズ</param>
        /// <param name="i_offsetItemPosition">[in] DecorationItem配置開始点からバインダー側から指定された座標ずらす値</param>
        /// <param name="i_horizontalAlignment">[in] 水平アラインメント</param>
        /// <param name="i_verticalAlignment">[in] 垂直アラインメント</param>
        /// <returns>描画座標</returns>
        static private Point getDrawingPoint(CDtPdfRectangle i_boundArea, Size i_itemSize, Point i_offsetItemPosition, 
            DtHorizontalAlignment i_horizontalAlignment, DtVerticalAlignment i_verticalAlignment)
        {
            // Computes the item's lower-left start point: X from the horizontal alignment, Y from
            // the vertical alignment, then the signed offset added. Top lies above Bottom in the
            // bound area, so top alignment subtracts the item height.
            Point point = Point.Empty;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtDecorationHeaderFooterCreator.getDrawingPoint", 
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", 
                    i_boundArea, i_itemSize, i_offsetItemPosition, i_horizontalAlignment, i_verticalAlignment);

                // 左右位置
                int x = 0;
                // An alignment outside Left, Center and Right leaves X at 0. Likewise, Y stays 0
                // for any vertical value other than Top or Bottom.
                if (i_horizontalAlignment == DtHorizontalAlignment.Left)
                {
                    x = i_boundArea.Left;
                }
                else if (i_horizontalAlignment == DtHorizontalAlignment.Center)
                {
                    // Both halves use integer division. With Left 100, Right 501 and width 81, the
                    // result is 601 / 2 - 81 / 2 = 300 - 40 = 260, so odd sizes can shift the item
                    // by up to one unit.
                    x = (i_boundArea.Right + i_boundArea.Left) / 2 - (i_itemSize.Width / 2);
                }
                else if (i_horizontalAlignment == DtHorizontalAlignment.Right)
                {
                    // Puts the item's right edge on the bound area's right edge: Right 500 with
                    // width 80 gives X 420.
                    x = i_boundArea.Right - i_itemSize.Width;
                }

                // 上下位置
                int y = 0;
                if (i_verticalAlignment == DtVerticalAlignment.Top)
                {
                    // Puts the item's top on the bound top: Top 800 with height 20 gives Y 780.
                    y = i_boundArea.Top - i_itemSize.Height;
                }
                else if (i_verticalAlignment == DtVerticalAlignment.Bottom)
                {
                    // Puts the item's bottom on the bound bottom.
                    y = i_boundArea.Bottom;
                }

                // 得られた座標にずらす値を足して最終的な座標とする
                point = new Point(x + i_offsetItemPosition.X, y + i_offsetItemPosition.Y);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtDecorationHeaderFooterCreator.getDrawingPoint", "Return = {0}", point);
            }

            // The returned point already includes the offset from getItemPositionOffset.
            return point;
        }

        /// <summary>
        /// 印刷ページヘッダ・フッタの位置(Left, Center, Right)からバインダー側から指定された座標ずらす値を取得する
        /// </summary>
        /// <param name="i_headerFooterPosition">[in] 印刷ページヘッダ・フッタ位置情報</param>
        /// <param name="i_decorationKind">[in] ヘッダ・フッタのDTカインド</param>
        /// <param name="i_reverseCoordinates">[in] 表示座標を逆転させるか否か</param>
        /// <returns>印刷ページヘッダ・フッタの位置からバインダー側から指定された座標ずらす値</returns>
        static private Point getItemPositionOffset(CDtHeaderFooterPosition i_headerFooterPosition, DtDecorationKind i_decorationKind, bool i_reverseCoordinates)
        {
            // Turns the setting's Coordinates into a signed offset, so positive values move an
            // item inward from the edge it is aligned to. Right slots negate X, center slots
            // negate X only on reversed pages, and headers negate Y. For example, Coordinates (10,
            // 5) on a right header give (-10, -5): left from the right edge and down from the top.
            Point point = Point.Empty;

            // 横方向
            int xPlus = 1;
            // Right is tested before center, so a kind carrying both flags would be treated as
            // right. Left slots fall through and keep +1.
            if ((i_decorationKind & (DtDecorationKind.Value_RightText | DtDecorationKind.Value_RightImage)) != 0)         // 右
            {
                xPlus = -1;
            }
            else if ((i_decorationKind & (DtDecorationKind.Value_CenterText | DtDecorationKind.Value_CenterImage)) != 0)   // 中央
            {
                // Mirrors the center offset on reversed even pages. A center item shifted 10 units
                // right on an odd page is shifted 10 units left on its facing page.
                if (i_reverseCoordinates)
                {
                    xPlus = -1;
                }
            }

            // 縦方向
            int yPlus = 1;
            // Headers are top aligned, so a positive Y must move the item down. Footers keep +1
            // and move up from the bottom.
            if ((i_decorationKind & DtDecorationKind.Category_Header) != 0)                                                 // ヘッダ
            {
                yPlus = -1;
            }

            // The signs multiply the coordinates, so a zero coordinate gives no offset on either
            // side.
            point = new Point(xPlus * i_headerFooterPosition.Coordinates.X, yPlus * i_headerFooterPosition.Coordinates.Y);

            return point;
        }

        /// <summary>
        /// 水平アライメントを取得する
        /// </summary>
        /// <param name="i_decorationKind">[in] 装飾物の種別</param>
        /// <returns>水平アライメント</returns>
        static private DtHorizontalAlignment getHorizontalAlignment(DtDecorationKind i_decorationKind)
        {
            // テキスト位置配置
            DtHorizontalAlignment horizontalAlignment = DtHorizontalAlignment.Left;
            // Left flags are checked first, then center, then right. A kind with none of these
            // flags defaults to Left.
            if ((i_decorationKind & (DtDecorationKind.Value_LeftText | DtDecorationKind.Value_LeftImage)) != 0)
            {
                horizontalAlignment = DtHorizontalAlignment.Left;
            }
            else if ((i_decorationKind & (DtDecorationKind.Value_CenterText | DtDecorationKind.Value_CenterImage)) != 0)
            {
                horizontalAlignment = DtHorizontalAlignment.Center;
            }
            else if ((i_decorationKind & (DtDecorationKind.Value_RightText | DtDecorationKind.Value_RightImage)) != 0)
            {
                horizontalAlignment = DtHorizontalAlignment.Right;
            }

            return horizontalAlignment;
        }

        /// <summary>
        /// 垂直アライメントを取得する
        /// </summary>
        /// <param name="i_decorationKind">[in] 装飾物の種別</param>
        /// <returns>垂直アライメント</returns>
        static private DtVerticalAlignment getVerticalAlignment(DtDecorationKind i_decorationKind)
        {
            // テキスト位置配置
            DtVerticalAlignment verticalAlignment = DtVerticalAlignment.Top;
            // Header takes precedence if both category flags are present. A kind with neither flag
            // defaults to Top.
            if ((i_decorationKind & DtDecorationKind.Category_Header) != 0)
            {
                verticalAlignment = DtVerticalAlignment.Top;
            }
            else if ((i_decorationKind & DtDecorationKind.Category_Footer) != 0)
            {
                verticalAlignment = DtVerticalAlignment.Bottom;
            }

            return verticalAlignment;
        }

        /// <summary>
        /// ヘッダ・フッタの左右の座標を入替て取得する
        /// </summary>
        /// <param name="i_headerFooterArea">[in] 印刷ページのヘッダ・フッタ情報</param>
        /// <param name="i_canReverseHeaderFooterHorizontalPosition">[in] ヘッダ・フッタの左右を入れ替え可能か否か</param>
        /// <param name="i_isOddPosition">[in] ページが見開きの奇数Pageか否か</param>
        /// <param name="o_headerFooterAreaLeft">[out] 位置情報左</param>
        /// <param name="o_headerFooterAreaRight">[out] 位置情報右</param>
        /// <param name="o_headerFooterPositionLeft">[out] 位置情報左のDTカインド</param>
        /// <param name="o_headerFooterPositionRight">[out] 位置情報右のDTカインド</param>
        /// <returns>座標情報を左右で入れ替えたか否か</returns>
        static private bool correctReverseCoordinates(CDtHeaderFooterArea i_headerFooterArea, bool i_canReverseHeaderFooterHorizontalPosition, bool i_isOddPosition,
            out CDtHeaderFooterPosition o_headerFooterAreaLeft, out CDtHeaderFooterPosition o_headerFooterAreaRight,
            out CDtHeaderFooterPosition.DtPosition o_headerFooterPositionLeft, out CDtHeaderFooterPosition.DtPosition o_headerFooterPositionRight)
        {
            // Returns false, with the unswapped settings and position keys, unless all three swap
            // conditions hold.
            bool isReverse = false;
            
            // By default the settings and DtPosition keys keep their configured order.
            o_headerFooterAreaLeft = i_headerFooterArea.Left;
            o_headerFooterAreaRight = i_headerFooterArea.Right;

            o_headerFooterPositionLeft = CDtHeaderFooterPosition.DtPosition.Left;
            o_headerFooterPositionRight = CDtHeaderFooterPosition.DtPosition.Right;

            // 左右を入れ替える場合は取得する情報を左右を入替えて取得する
            // 見開きの偶数ページで反転印刷が行われる
            if (! i_isOddPosition && i_headerFooterArea.IsReverseLeftRightPosition && i_canReverseHeaderFooterHorizontalPosition)
            {
                // Only the even page of a spread is swapped, and only when both the area setting
                // and the caller allow it. Both the settings and the position keys are swapped, so
                // text and image lookups follow the moved setting.
                o_headerFooterAreaLeft = i_headerFooterArea.Right;
                o_headerFooterAreaRight = i_headerFooterArea.Left;

                o_headerFooterPositionLeft = CDtHeaderFooterPosition.DtPosition.Right;
                o_headerFooterPositionRight = CDtHeaderFooterPosition.DtPosition.Left;

                // A true result is what mirrors the center offset and reverses the list order in
                // the caller.
                isReverse = true;
            }

            return isReverse;
        }

        /// <summary>
        /// ヘッダ・フッタエリアに存在する装飾物を順番に格納したリストの情報を返す
        /// </summary>
        /// <param name="i_decorationHeaderFooterLeft">[in] ヘッダ・フッタ左の装飾物</param>
        /// <param name="i_decorationHeaderFooterCenter">[in] ヘッダ・フッタ中央の装飾物</param>
        /// <param name="i_decorationHeaderFooterRight">[in] ヘッダ・フッタ右の装飾物</param>
        /// <param name="i_reverseCoordinates">[in] 座標情報を左右で入れ替えたか否か</param>
        /// <returns>ヘッダ・フッタを表す装飾物リスト</returns>
        static private List<CDtDecoration> setHeaderFooterAreaDecorationList(CDtDecoration i_decorationHeaderFooterLeft, 
            CDtDecoration i_decorationHeaderFooterCenter, CDtDecoration i_decorationHeaderFooterRight, bool i_reverseCoordinates)
        {
            // Always returns a list, never null. It would be empty only if all three inputs were
            // null, which both callers rule out before calling.
            List<CDtDecoration> decorationHeaderFooterList = new List<CDtDecoration>();

            // ヘッダ・フッタ左中右についてDecorationを格納する
            if (i_decorationHeaderFooterLeft != null ||
                i_decorationHeaderFooterCenter != null ||
                i_decorationHeaderFooterRight != null)
            {
                // Without reversal, the order follows the visual left-to-right order. With
                // reversal, the list starts with the right slot, which holds the configured Left
                // setting. Either way, the list follows the configured order Left, Center, Right.
                if (!i_reverseCoordinates)
                {
                    // 左・中央・右の順にヘッダ・フッタを取得する(左右反転なし)
                    if (i_decorationHeaderFooterLeft != null)
                    {
                        decorationHeaderFooterList.Add(i_decorationHeaderFooterLeft);
                    }
                    if (i_decorationHeaderFooterCenter != null)
                    {
                        decorationHeaderFooterList.Add(i_decorationHeaderFooterCenter);
                    }
                    if (i_decorationHeaderFooterRight != null)
                    {
                        decorationHeaderFooterList.Add(i_decorationHeaderFooterRight);
                    }
                }
                else
                {
                    // 右・中央・左の順にヘッダ・フッタを取得する(左右反転あり)
                    if (i_decorationHeaderFooterRight != null)
                    {
                        decorationHeaderFooterList.Add(i_decorationHeaderFooterRight);
                    }
                    if (i_decorationHeaderFooterCenter != null)
                    {
                        decorationHeaderFooterList.Add(i_decorationHeaderFooterCenter);
                    }
                    if (i_decorationHeaderFooterLeft != null)
                    {
                        decorationHeaderFooterList.Add(i_decorationHeaderFooterLeft);
                    }
                }
            }

            // Goes back to the area method, which returns it to the public method for
            // concatenation with the other area.
            return decorationHeaderFooterList;
        }

        #endregion

    }
}
