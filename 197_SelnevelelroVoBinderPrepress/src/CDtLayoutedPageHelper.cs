/*
 * Places document pages onto prepress sheets (layouted pages) and decorates those sheets with
 * headers, footers, stamps, borderlines, variable field IDs and a monochrome color mode.
 * LayoutPage is the per-page pipeline. It imposes the page using flags built by
 * GetLayoutImposition and GetManuscriptImposition, then runs each decoration step on the same
 * CDtLayoutParam, whose flags these steps read and update. ReLayoutPage rebuilds one sheet by
 * calling LayoutPage for each layout of a source sheet. Before each call it refreshes the
 * manager's current prepress settings from the chapter and then from the page. Sheet rectangles
 * have a Bottom measured from the top, and they are flipped to bottom-up coordinates before being
 * passed to the decoration creators. Every decoration removal in this class goes through
 * deleteDecoration, which matches on DtDecorationKind bit flags.
 */
using System;
using System.Collections.Generic;
using Selnevel.iW.Common.Library.Log;
using System.Drawing;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.Binder.Common;
using System.Diagnostics.CodeAnalysis;

namespace Selnevel.elroVo.Binder.Prepress
{
    /// <summary>
    /// <para>レイアウトページに対するヘルパーである。</para>
    /// </summary>
    [SuppressMessage(CDtDefines.SuppressMessageCategories.CA1506, CDtDefines.SuppressMessageCheckIds.CA1506, Justification = "length is valid.")]
    internal static class CDtLayoutedPageHelper
    {
        /// <summary>
        /// クラス名。
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtLayoutedPageHelper";

        /// <summary>
        /// <para>割り付け面割り付け情報を取得する。</para>
        /// </summary>
        /// <param name="i_prepressCreatorSettingsManager">プリプレス作成情報管理。</param>
        /// <param name="i_prepressCreatorSettings">プリプレス作成情報。</param>
        /// <param name="i_sideKind">面種別。</param>
        /// <returns>割り付け面割り付け情報を返す。</returns>
        internal static CDtLayoutImposition GetLayoutImposition(CDtPrepressCreatorSettingsManager i_prepressCreatorSettingsManager, CDtPrepressCreatorSettings i_prepressCreatorSettings, DtSideKind i_sideKind)
        {
            // Builds the imposition for one side in a fixed order, and reordering the steps
            // changes which setting wins. The arrangement flags come first, and FitPrintArea then
            // adds ZoomInside. A disabled manuscript zoom clears the ZoomMask bits, a booklet
            // moved to the binding position overwrites one axis, and the free offsets are copied
            // last. ScaleAccordingPrintArea and PrintStyle are read with Value, so they must be
            // set. BookletManuscriptAdjustment must be set only for booklets, and
            // ManuscriptArrange may be missing.
            CDtLayoutImposition result = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(),
                    "Argument1 = {0} : Argument2 = {1}",
                    new object[] { i_prepressCreatorSettings, i_sideKind });

                // The result is created before any setting is read, so if a later step throws, the
                // finally block logs a partly filled imposition.
                result = new CDtLayoutImposition();

                //版面印刷サイズに合わせての印刷情報を取得する。
                DtScaleAccordingPrintArea scaleAccordingPrintArea = i_prepressCreatorSettings.ScaleAccordingPrintArea.Value;

                //小冊子調整情報を取得する。
                bool isNeedBookletManuscriptAdjustment = false;
                // The Left default is never used as is: bindingLocation is read only when
                // isNeedBookletManuscriptAdjustment is true, and by then it holds the manager's
                // value for this side.
                DtBindingLocation bindingLocation = DtBindingLocation.Left;
                // Both conditions must hold: a booklet print style and the MoveToBindingPosition
                // adjustment. Any other style or adjustment keeps the chosen arrangement on both
                // axes.
                if (i_prepressCreatorSettings.PrintStyle.Value == DtPrintStyle.Booklet)
                {
                    if (i_prepressCreatorSettings.BookletManuscriptAdjustment.Value == DtBookletManuscriptAdjustment.MoveToBindingPosition)
                    {
                        isNeedBookletManuscriptAdjustment = true;
                        //版面閉じ部位置を取得する。
                        bindingLocation = i_prepressCreatorSettingsManager.GetBindingLocation(i_prepressCreatorSettings, i_sideKind);
                    }
                }
                //割付方法を取得する。
                DtManuscriptArrange manuscriptArrange = DtManuscriptArrange.Center;
                // A missing arrangement falls back to Center, which GetManuscriptImposition turns
                // into no horizontal and no vertical fit bit.
                if (i_prepressCreatorSettings.ManuscriptArrange.HasValue)
                {
                    manuscriptArrange = i_prepressCreatorSettings.ManuscriptArrange.Value;
                }

                // This is an assignment, not an OR, so ImpositionFlag is reset to the
                // arrangement's pair of axis flags before the zoom and binding steps adjust it.
                result.ImpositionFlag = GetManuscriptImposition(manuscriptArrange);

                if (scaleAccordingPrintArea == DtScaleAccordingPrintArea.FitPrintArea)
                {
                    // Only FitPrintArea adds ZoomInside. Any other value leaves the zoom bits as
                    // the arrangement set them, and no arrangement sets any.
                    result.ImpositionFlag |= DtImpositionFlag.ZoomInside;
                }

                //版面拡大印刷を取得する。
                if (i_prepressCreatorSettings.IsManuscriptZoom == false)
                {
                    // The clearing runs after the FitPrintArea step, so with manuscript zoom off
                    // it removes every ZoomMask bit, including ZoomInside whenever that flag lies
                    // inside the mask. getExtraScaleRate later tests exactly these bits to decide
                    // whether the booklet extra scale applies.
                    result.ImpositionFlag &= (~DtImpositionFlag.ZoomMask);
                }

                // Each binding side replaces only its own axis. Left and Right clear the
                // HorizontalMask bits and set a left or right fit, while Up and Down clear the
                // VerticalMask bits and set a top or bottom fit. For example, arrangement Center
                // with binding Up ends as VerticalTopFit plus whatever bits outside VerticalMask
                // were already set. A binding location other than these four leaves the flags
                // unchanged.
                if (isNeedBookletManuscriptAdjustment)
                {
                    //小冊子反製を考慮した割り付けフラグを設定する。
                    switch (bindingLocation)
                    {
                        case DtBindingLocation.Left:
                            result.ImpositionFlag = (result.ImpositionFlag & ~(DtImpositionFlag.HorizontalMask))
                                                       | DtImpositionFlag.HorizontalLeftFit;
                            break;
                        case DtBindingLocation.Up:
                            result.ImpositionFlag = (result.ImpositionFlag & ~(DtImpositionFlag.VerticalMask))
                                                 | DtImpositionFlag.VerticalTopFit;
                            break;
                        case DtBindingLocation.Right:
                            result.ImpositionFlag = (result.ImpositionFlag & ~(DtImpositionFlag.HorizontalMask))
                                                       | DtImpositionFlag.HorizontalRightFit;
                            break;
                        case DtBindingLocation.Down:
                            result.ImpositionFlag = (result.ImpositionFlag & ~(DtImpositionFlag.VerticalMask))
                                                 | DtImpositionFlag.VerticalBottomFit;
                            break;
                    }
                }

                // The offsets are copied only when an offset object exists. Otherwise
                // HorizontalOffset and VerticalOffset keep whatever values the new
                // CDtLayoutImposition started with.
                if (i_prepressCreatorSettings.ManuscriptArrangeOffset != null)
                {
                    // 任意調整用オフセット値を取得する。
                    result.HorizontalOffset = i_prepressCreatorSettings.ManuscriptArrangeOffset.HorizontalOffset;
                    result.VerticalOffset = i_prepressCreatorSettings.ManuscriptArrangeOffset.VerticalOffset;
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                // The exception is logged and then rethrown with a bare throw, so callers still
                // receive the original exception with its stack trace.
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(),
                    "Return = {0}",
                    new object[] { result });
            }
            return result;
        }

        /// <summary>
        /// <para>版面割付のレイアウト情報を取得する。</para>
        /// </summary>
        /// <param name="i_manuscriptArrange">版面割付。</param>
        /// <returns>レイアウト情報を返す。</returns>
        internal static DtImpositionFlag GetManuscriptImposition(DtManuscriptArrange i_manuscriptArrange)
        {
            // Maps the arrangement values to one horizontal and one vertical fit flag. A Center
            // component on either axis contributes None, so that axis carries no fit bit, and
            // Custom sets the custom bit on both axes. A value not listed in the switch leaves the
            // result at None, exactly like Center. There is no catch block here; the finally block
            // only writes the end-of-function log.
            DtImpositionFlag result = DtImpositionFlag.None;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(),
                    "Argument1 = {0}",
                    new object[] { i_manuscriptArrange });

                switch (i_manuscriptArrange)
                {
                    //カスタム割付を設定する。
                    case DtManuscriptArrange.Custom:
                        result |= DtImpositionFlag.HorizontalCustom;
                        result |= DtImpositionFlag.VerticalCustom;
                        break;

                    //左上合わせを設定する。
                    case DtManuscriptArrange.LeftTop:
                        result |= DtImpositionFlag.HorizontalLeftFit;
                        result |= DtImpositionFlag.VerticalTopFit;
                        break;

                    //左中央合わせを設定する。
                    case DtManuscriptArrange.LeftCenter:
                        result |= DtImpositionFlag.HorizontalLeftFit;
                        result |= DtImpositionFlag.None;
                        break;

                    //左下合わせを設定する。
                    case DtManuscriptArrange.LeftBottom:
                        result |= DtImpositionFlag.HorizontalLeftFit;
                        result |= DtImpositionFlag.VerticalBottomFit;
                        break;

                    //真ん中上を設定する。
                    case DtManuscriptArrange.CenterTop:
                        result |= DtImpositionFlag.None;
                        result |= DtImpositionFlag.VerticalTopFit;
                        break;

                    //真ん中を設定する。
                    case DtManuscriptArrange.Center:
                        // OR-ing None changes nothing; these two lines only keep this case in the
                        // same two-axis shape as the others.
                        result |= DtImpositionFlag.None;
                        result |= DtImpositionFlag.None;
                        break;

                    //真ん中下を設定する。
                    case DtManuscriptArrange.CenterBottom:
                        result |= DtImpositionFlag.None;
                        result |= DtImpositionFlag.VerticalBottomFit;
                        break;

                    //右上を設定する。
                    case DtManuscriptArrange.RightTop:
                        result |= DtImpositionFlag.HorizontalRightFit;
                        result |= DtImpositionFlag.VerticalTopFit;
                        break;

                    //右中央を設定する。
                    case DtManuscriptArrange.RightCenter:
                        result |= DtImpositionFlag.HorizontalRightFit;
                        result |= DtImpositionFlag.None;
                        break;

                    //右下を設定する。
                    case DtManuscriptArrange.RightBottom:
                        result |= DtImpositionFlag.HorizontalRightFit;
                        result |= DtImpositionFlag.VerticalBottomFit;
                        break;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                     LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(),
                     "Return = {0}",
                     new object[] { result });
            }
            return result;
        }

        /// <summary>
        /// <para>表表紙のヘッダフッタ情報を修正する。</para>
        /// </summary>
        /// <param name="i_prepressList">プリプレストスト。</param>
        /// <param name="i_headerFooterDecorationManager">ヘッダ・フッタ装飾管理。</param>
        /// <param name="i_prepressCreatorSettings">プリプレス作成情報情報。</param>
        /// <param name="i_decorationScale">装飾印刷倍率。</param>
        internal static void RemakeFrontCoverHeaderFooterDecorationData(
            IList<CDtPrepress> i_prepressList,
            CDtHeaderFooterDecorationManager i_headerFooterDecorationManager,
            CDtPrepressCreatorSettings i_prepressCreatorSettings,
            double i_decorationScale)
        {
            // Rebuilds the headers and footers of every sheet in the first prepress of the list,
            // and of no other prepress. Each sheet is addressed as position (0, i), so the page
            // order computed in AddLayoutedPageHeaderFooterDecoration is simply i.
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtLayoutedPageHelper" + "RemakeFrontCoverHeaderFooterDecorationData");

                // The list must contain at least one prepress for this index to succeed.
                CDtPrepress prepress = i_prepressList[0];
                // The loop index is also the layouted page index of the position built below, so
                // the order of LayoutedPageList decides the page order each sheet's headers and
                // footers receive.
                for (int i = 0; i < prepress.LayoutedPageList.Count; i++)
                {
                    CDtLayoutedPage LayoutedPage = prepress.LayoutedPageList[i];
                    //印刷位置を取得する。
                    CDtPrepressPosition prepressPosition = new CDtPrepressPosition(0, i);

                    //レイアウトページヘッダ・フッタを削除する。
                    // Only header and footer decorations are removed here, since only those are
                    // re-added below.
                    deleteDecoration(LayoutedPage, DtDecorationKind.Type_HeaderFooter);

                    //表面のレイアウトページヘッダ・フッタを追加する。
                    AddLayoutedPageHeaderFooterDecoration(i_prepressList, i_headerFooterDecorationManager, LayoutedPage, prepressPosition, i_prepressCreatorSettings.CanReverseHeaderFooterHorizontalPosition.Value, i_decorationScale);

                    //レイアウトごとの版面印刷ヘッダ・フッタを追加する。
                    foreach (CDtLayout layout in LayoutedPage.LayoutList)
                    {
                        // Here every layout on the sheet gets its manuscript headers and footers,
                        // whereas addHeaderFooterDecoration adds them only for the layout whose
                        // PageNumber matches the page just imposed.
                        AddManuscriptPageHeaderFooterDecoration(i_headerFooterDecorationManager, LayoutedPage, layout, i_decorationScale);
                    }
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtLayoutedPageHelper" + "RemakeFrontCoverHeaderFooterDecorationData");
            }
        }

        /// <summary>
        /// <para>レイアウトページのヘッダ・フッタを追加する。</para>
        /// </summary>
        /// <param name="i_prepressList">プリプレストスト。</param>
        /// <param name="i_headerFooterDecorationManager">ヘッダ・フッタ装飾管理。</param>
        /// <param name="i_layoutedPage">レイアウトページ。</param>
        /// <param name="i_layoutedPagePosition">レイアウトページ位置。</param>
        /// <param name="i_canReverseHeaderFooterHorizontalPosition">ヘッダ・フッタレイアウト方向が逆方向かどうか。</param>
        /// <param name="i_decorationScale">装飾印刷倍率。</param>
        internal static void AddLayoutedPageHeaderFooterDecoration(
            IList<CDtPrepress> i_prepressList,
            CDtHeaderFooterDecorationManager i_headerFooterDecorationManager,
            CDtLayoutedPage i_layoutedPage,
            CDtPrepressPosition i_layoutedPagePosition,
            bool i_canReverseHeaderFooterHorizontalPosition,
            double i_decorationScale)
        {
            // Adds the sheet-level headers and footers. The sheet's DecorationArea and ClipArea
            // are flipped to bottom-up coordinates by using Height minus the rectangle's Bottom as
            // the new y, with left, width and height unchanged. For a Bottom of 300 on a 1000-high
            // sheet, the converted y is 700. A null list from the creator adds nothing, and a
            // non-null list is added with -1 as the position argument, where the manuscript
            // variant passes 0.
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(
                        "CDtLayoutedPageHelper" + ".addLayoutedPageHeaderFooterDecoration",
                        "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
                        new object[] { i_headerFooterDecorationManager, i_layoutedPage, i_layoutedPagePosition, i_canReverseHeaderFooterHorizontalPosition, i_decorationScale });

                //座標変換し、矩形を取得する。
                CDtPdfRectangle decorationArea = new CDtPdfRectangle(
                                i_layoutedPage.DecorationArea.Left,
                                i_layoutedPage.Height - i_layoutedPage.DecorationArea.Bottom,
                                i_layoutedPage.DecorationArea.Width,
                                i_layoutedPage.DecorationArea.Height);

                //座標変換し、矩形を取得する。
                CDtPdfRectangle clipArea = new CDtPdfRectangle(
                                i_layoutedPage.ClipArea.Left,
                                i_layoutedPage.Height - i_layoutedPage.ClipArea.Bottom,
                                i_layoutedPage.ClipArea.Width,
                                i_layoutedPage.ClipArea.Height);

                //印刷順を取得する。
                int pageOrder = 0;
                // pageOrder is the running number of this sheet across all prepresses: the sheet
                // counts of every earlier prepress plus the sheet's index within its own prepress.
                // With earlier prepresses of 4 and 3 sheets, position (2, 1) gives 4 + 3 + 1 = 8.
                // PrepressIndex must not exceed the list length, or the indexer fails.
                for (int i = 0; i < i_layoutedPagePosition.PrepressIndex; i++)
                {
                    pageOrder += i_prepressList[i].LayoutedPageList.Count;
                }
                pageOrder += i_layoutedPagePosition.LayoutedPageIndex;

                //レイアウトページのヘッダ・フッタの装飾一覧を取得する。
                IList<CDtDecoration> decorationList = CDtDecorationHeaderFooterCreator.CreateLayoutedPageDecoration(
                    i_headerFooterDecorationManager,
                    decorationArea,
                    clipArea,
                    pageOrder,
                    i_canReverseHeaderFooterHorizontalPosition,
                    i_layoutedPage.IsOddPosition,
                    i_decorationScale);

                //装飾一覧が存在するとき、
                if (decorationList != null)
                {
                    //装飾を追加する。
                    i_layoutedPage.AddDecorations(decorationList, -1);
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                   "CDtLayoutedPageHelper" + ".addLayoutedPageHeaderFooterDecoration");
            }
        }

        /// <summary>
        /// <para>版面印刷ヘッダ・フッタ装飾を追加する。</para>
        /// </summary>
        /// <param name="i_headerFooterDecorationManager">ヘッダ・フッタ装飾管理。</param>
        /// <param name="i_lyaoutedPage">レイアウトページ。</param>
        /// <param name="i_layout">レイアウト。</param>
        /// <param name="i_decorationScale">装飾印刷倍率。</param>
        internal static void AddManuscriptPageHeaderFooterDecoration(
            CDtHeaderFooterDecorationManager i_headerFooterDecorationManager,
            CDtLayoutedPage i_lyaoutedPage,
            CDtLayout i_layout,
            double i_decorationScale)
        {
            // Adds the headers and footers of one placed manuscript. Its decoration area is the
            // layout's DivisionArea, flipped using the height of the containing sheet, because the
            // resulting coordinates are those of the whole sheet, not of the layout.
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    "CDtLayoutedPageHelper" + "AddManuscriptPageHeaderFooterDecoration",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    new object[] { i_headerFooterDecorationManager, i_lyaoutedPage, i_layout, i_decorationScale });

                //座標変換した矩形を取得する。
                CDtPdfRectangle decorationArea = new CDtPdfRectangle(
                                i_layout.DivisionArea.Left,
                                i_lyaoutedPage.Height - i_layout.DivisionArea.Bottom,
                                i_layout.DivisionArea.Width,
                                i_layout.DivisionArea.Height);

                //見切り枠とトリミング枠の重複部分取得して、座標変換した矩形を取得する。
                Rectangle clipAreaRect = Rectangle.Intersect(i_lyaoutedPage.ClipArea, i_layout.DivisionArea);
                // The clip is the overlap of the sheet's ClipArea and the layout's DivisionArea,
                // so it never extends beyond this manuscript's division. When the two rectangles
                // do not overlap, Rectangle.Intersect returns Rectangle.Empty, and the clip
                // becomes a zero-sized rectangle whose y equals the full sheet height.
                CDtPdfRectangle clipArea = new CDtPdfRectangle(
                                clipAreaRect.Left,
                                i_lyaoutedPage.Height - clipAreaRect.Bottom,
                                clipAreaRect.Width,
                                clipAreaRect.Height);

                //版面印刷のヘッダ・フッタの装飾一覧を取得する。
                IList<CDtDecoration> decorationList = CDtDecorationHeaderFooterCreator.CreateManuscriptPageDecoration(
                                i_headerFooterDecorationManager,
                                decorationArea,
                                clipArea,
                                i_layout.TreePosition,
                                i_decorationScale);

                //装飾一覧が存在するとき、
                if (decorationList != null)
                {
                    //装飾を追加する。
                    i_lyaoutedPage.AddDecorations(decorationList, 0);
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    "CDtLayoutedPageHelper" + "AddManuscriptPageHeaderFooterDecoration");
            }
        }

        /// <summary>
        /// <para>スタンプを追加する。</para>
        /// </summary>
        /// <param name="i_layoutedPage">レイアウトページ。</param>
        /// <param name="i_decorationStampCreator">装飾スタンプ作成機能。</param>
        internal static void AddStampDecoration(CDtLayoutedPage i_layoutedPage, CDtDecorationStampCreator i_decorationStampCreator)
        {
            // Creates stamp decorations for the whole sheet. The creator receives four rectangles.
            // The full page starts at the origin and needs no flip, while the decoration, layout
            // and clip areas are each flipped to bottom-up coordinates as in the header and footer
            // methods.
            try
            {   
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtLayoutedPageHelper" + "AddStampDecoration",
                    "Result1 = {0} : Result2 = {1}",
                    new object[] { i_layoutedPage, i_decorationStampCreator }); 

                //座標変換した矩形を取得する。
                CDtPdfRectangle pageArea = new CDtPdfRectangle(
                                0,
                                0,
                                i_layoutedPage.Width,
                                i_layoutedPage.Height);

                CDtPdfRectangle decorationArea = new CDtPdfRectangle(
                                i_layoutedPage.DecorationArea.Left,
                                i_layoutedPage.Height - i_layoutedPage.DecorationArea.Bottom,
                                i_layoutedPage.DecorationArea.Width,
                                i_layoutedPage.DecorationArea.Height);

                CDtPdfRectangle layoutArea = new CDtPdfRectangle(
                                i_layoutedPage.LayoutArea.Left,
                                i_layoutedPage.Height - i_layoutedPage.LayoutArea.Bottom,
                                i_layoutedPage.LayoutArea.Width,
                                i_layoutedPage.LayoutArea.Height);

                CDtPdfRectangle clipArea = new CDtPdfRectangle(
                                i_layoutedPage.ClipArea.Left,
                                i_layoutedPage.Height - i_layoutedPage.ClipArea.Bottom,
                                i_layoutedPage.ClipArea.Width,
                                i_layoutedPage.ClipArea.Height);

                //装飾一覧を取得する。
                IList<CDtDecoration> decorationList = i_decorationStampCreator.Create(
                                pageArea,
                                decorationArea,
                                layoutArea,
                                clipArea);

                //装飾一覧が存在するとき、
                if (decorationList != null)
                {
                    // Each stamp decoration is added individually through AddDecoration, unlike
                    // headers and footers, which are added as a list through AddDecorations. A
                    // null list from the creator adds nothing.
                    foreach (CDtDecoration decoration in decorationList)
                    {
                        //装飾を追加する。
                        i_layoutedPage.AddDecoration(decoration);
                    }
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtLayoutedPageHelper" + "AddStampDecoration"); 
            }
        }

        /// <summary>
        /// <para>スタンプを削除する。</para>
        /// </summary>
        /// <param name="i_layoutedPage">レイアウトページ。</param>
        internal static void DeleteStampDecoration(CDtLayoutedPage i_layoutedPage)
        {
            // Removes every decoration on the sheet whose kind includes Type_Stamp and leaves all
            // other decorations alone. The boolean returned by deleteDecoration is ignored, so a
            // sheet without stamps passes through quietly.
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    "CDtLayoutedPageHelper" + "DeleteStampDecoration",
                    "Result1 = {0}",
                    new object[] { i_layoutedPage });

                deleteDecoration(i_layoutedPage, DtDecorationKind.Type_Stamp);
            }
            catch(Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtLayoutedPageHelper" + "DeleteStampDecoration");
            }
        }

        /// <summary>
        /// <para>レイアウトページを印刷する。</para>
        /// </summary>
        /// <param name="io_param">レイアウトパラメータ。</param>
        internal static void LayoutPage(CDtLayoutParam io_param)
        {
            // The steps run in this order for a reason. imposePage returns the page index that
            // addHeaderFooterDecoration matches against each layout's PageNumber. The front-cover
            // rebuild deletes and re-adds only the headers and footers on the first prepress's
            // pages, and leaves their stamps and borders in place.
            CDtPrepressCreatorSettings prepressCreatorSettings = io_param.PrepressCreatorSettingsManager.CurrentPrepressCreatorSettings;

            //面付けを行う。
            int pageIndex = imposePage(io_param, prepressCreatorSettings);

            //表表紙のヘッダ・フッタ情報を修正する。       
            remakeFrontCoverHeaderFooter(io_param, prepressCreatorSettings);

            //短文フィールドを追加する。
            addVariableField(io_param);

            //スタンプを追加する。
            addStamp(io_param, prepressCreatorSettings);

            //ヘッダー・フッダー装飾を付ける。
            addHeaderFooterDecoration(io_param, prepressCreatorSettings, pageIndex);

            //罫線を付ける。
            addBorderline(io_param, prepressCreatorSettings);

            //色かえモードを設定する。
            setLayoutColorMode(io_param, prepressCreatorSettings);
        }

        /// <summary>
        /// <para>レイアウトページを再印刷する。</para>
        /// </summary>
        /// <param name="i_binderFileData">バインダファイルデータ。</param>
        /// <param name="i_prepressCreatorSettingsManager">プリプレス作成情報管理。</param>
        /// <param name="i_headerFooterDecorationManager">ヘッダ・フッタ装飾管理。</param>
        /// <param name="i_decorationStampCreator">装飾スタンプ作成機能。</param>
        /// <param name="i_prepressList">プリプレストスト。</param>
        /// <param name="i_prepress">プリプレス。</param>
        /// <param name="i_sourceLayoutedPage">同じプリプレス名のレイアウトページ。</param>
        [SuppressMessage(CDtDefines.SuppressMessageCategories.CA1506, CDtDefines.SuppressMessageCheckIds.CA1506, Justification = "length is valid.")]
        internal static void ReLayoutPage(
                    CDtBinderFileData i_binderFileData,
                    CDtPrepressCreatorSettingsManager i_prepressCreatorSettingsManager,
                    CDtHeaderFooterDecorationManager i_headerFooterDecorationManager,
                    CDtDecorationStampCreator i_decorationStampCreator,
                    IList<CDtPrepress> i_prepressList,
                    CDtPrepress i_prepress,
                    CDtLayoutedPage i_sourceLayoutedPage)
        {
            // Rebuilds one sheet. A new layouted page is added to i_prepress, and each layout of
            // i_sourceLayoutedPage is replayed onto it through LayoutPage in source order. Before
            // each layout, the manager's current settings are refreshed: first from the chapter
            // when the chapter changes, then from the page. This way the settings LayoutPage reads
            // belong to the page being placed.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtLayoutedPageHelper" + "." + CIwLogger.GetMethodName(),
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6}",
                    new object[] { i_binderFileData, i_prepressCreatorSettingsManager, i_headerFooterDecorationManager, i_decorationStampCreator, i_prepressList, i_prepress, i_sourceLayoutedPage });

                // Starting at -1 means the first layout normally sees a different chapter index
                // and loads its chapter. Later layouts reload chapter data only when the index
                // changes between consecutive layouts.
                int chapterIndex = -1;
                CDtChapter chapter = null;

                // This stays null until the first layout, which creates and adds the sheet, and
                // all later layouts are placed onto that same sheet. A source sheet with no
                // layouts therefore adds no sheet at all.
                CDtLayoutedPage newLayoutedPage = null;

                // This is passed as false to every LayoutPage call below, so a relayout never
                // triggers the front-cover header and footer rebuild.
                bool isNeedRemakeFrontCoverHeaderFooter = false;

                // Starts at Document and switches to Chapter once a chapter with a ColorMode value
                // is loaded. Nothing sets it back, so it stays Chapter for every later layout in
                // the same call, even one whose chapter has no ColorMode.
                DtColorSetteingsPriority chapterColorSetteingsPriority = DtColorSetteingsPriority.Document;

                DtPrintStyle printStyle = (DtPrintStyle)i_binderFileData.EditDocument.GetDocumentValue(DtAttribute.PrintStyle);
                // Computed once for the whole sheet from the document's print style.
                // setLayoutColorMode later uses it to decide whether to raise
                // IsNecessaryToColorSettingInDocumentBack.
                bool isBookletPrint = printStyle == DtPrintStyle.Booklet;

                //装飾印刷倍率を取得する。
                double physicalDecorationScale = i_prepressCreatorSettingsManager.GetBookletExtraScale(i_binderFileData);

                //レイアウトを取得する。
                foreach (CDtLayout layout in i_sourceLayoutedPage.LayoutList)
                {
                    //章を取得する。
                    if (chapterIndex != layout.TreePosition.ChapterIndex)
                    {
                        // The chapter, its print settings and its color priority are refreshed
                        // only here, and the chapter update reaches the manager before the
                        // page-level update that follows in the same iteration.
                        chapterIndex = layout.TreePosition.ChapterIndex;
                        chapter = i_binderFileData.EditDocument.GetChapter(chapterIndex) as CDtChapter;
                        //印刷設定を取得する。
                        CDtPrintSettings chapterPrintSettings = i_binderFileData.EditDocument.GetChapterPrintSettings(chapterIndex);
                        //プリプレス作成情報を更新する。
                        i_prepressCreatorSettingsManager.UpdataCurrentPrepresssCreatorSettings(chapter, chapterPrintSettings);

                        //章の色設定優先度を判断する。
                        object chapterColorSetteingsPriorityValue = i_binderFileData.EditDocument.GetChapterValue(layout.TreePosition.ChapterIndex, DtAttribute.ColorMode);
                        // Any non-null ColorMode value on the chapter, whatever it is, makes the
                        // chapter the color settings source.
                        if (chapterColorSetteingsPriorityValue != null)
                        {
                            chapterColorSetteingsPriority = DtColorSetteingsPriority.Chapter;
                        }
                    }

                    //ページを取得する。
                    CDtPage page = chapter.Pages[layout.TreePosition.PageIndex];
                    //印刷設定を取得する。
                    CDtPrintSettings pagePrintSettings = i_binderFileData.EditDocument.GetPagePrintSettings(layout.TreePosition);
                    //プリプレス作成情報を更新する。
                    i_prepressCreatorSettingsManager.UpdataCurrentPrepresssCreatorSettings(page, pagePrintSettings);

                    //原稿サイズで混在用紙を決定する場合、
                    if (i_prepressCreatorSettingsManager.CurrentPrepressCreatorSettings.IsMixedPaperSizeDecisionByManuscript == true)
                    {
                        //ページサイズで混在用紙情報を更新する。
                        i_prepressCreatorSettingsManager.UpdateMixedPaperDataByPageSize(page.Size);
                    }

                    //レイアウトページ番号を設定する。
                    i_prepressCreatorSettingsManager.CurrentPrepressCreatorSettings.LayoutedPageNumber = i_prepress.LayoutedPageList.Count + 1;

                    //現在のレイアウトページを判断する。
                    if (newLayoutedPage == null)
                    {
                        // The side is computed from the current sheet count, which is the index
                        // the new sheet takes in the list; on a two-sided style an odd count gives
                        // Back. imposePage computes the side from Count - 1 instead.
                        DtSideKind sideKind = GetSideKind(i_prepress.PrintStyle, i_prepress.LayoutedPageList.Count);
                        newLayoutedPage = i_prepressCreatorSettingsManager.GetNormalLayoutedPage(true, sideKind);
                        // The sheet is added before any layout is placed on it. LayoutedPageNumber
                        // for the first layout was set from the count taken before this addition.
                        i_prepress.AddPage(newLayoutedPage);
                    }

                    //レイアウトパラメータを取得する。
                    CDtLayoutParam param = new CDtLayoutParam(
                                      i_binderFileData,
                                      i_prepressCreatorSettingsManager,
                                      i_headerFooterDecorationManager,
                                      i_decorationStampCreator,
                                      isBookletPrint,
                                      physicalDecorationScale,
                                      i_prepressList,
                                      i_prepress,
                                      newLayoutedPage,
                                      page,
                                      layout.TreePosition,
                                      isNeedRemakeFrontCoverHeaderFooter,
                                      chapterColorSetteingsPriority,
                                      false,
                                      false);

                    // ページをレイアウトする。
                    LayoutPage(param);
                }
            }
            catch(Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    "CDtLayoutedPageHelper" + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// <para>面付けを行う。</para>
        /// </summary>
        /// <param name="io_param">レイアウトパラメータ。</param>
        /// <param name="i_prepressCreatorSettings">プリプレス作成情報。</param>
        /// <returns>面付けページ番号。</returns>
        private static int imposePage(CDtLayoutParam io_param, CDtPrepressCreatorSettings i_prepressCreatorSettings)
        {
            //ページの面種別を取得する。
            DtSideKind sideKind = GetSideKind(io_param.Prepress.PrintStyle, io_param.Prepress.LayoutedPageList.Count - 1);

            //割付情報を取得する。
            CDtLayoutImposition layoutImposition = GetLayoutImposition(io_param.PrepressCreatorSettingsManager, i_prepressCreatorSettings, sideKind);

            //面付けページのオーダを仮に取得する。
            int pageIndex = io_param.BinderFileData.EditDocument.GetPageIndex(io_param.TreePosition);

            // おしらせ印倍率を取得する。
            double extraScaleRate = getExtraScaleRate(io_param, layoutImposition);

            //レイアウトページに面付けを行う。
            io_param.LayoutedPage.ImposePage(io_param.TreePosition, pageIndex, io_param.Page.ID, io_param.Page.Size, layoutImposition, extraScaleRate);

            // imposePage takes the side from Count - 1, the index of the last sheet in the
            // prepress, so the sheet being imposed must already be in LayoutedPageList. With an
            // empty list that index is -1, which GetSideKind treats as Back on two-sided styles.
            return pageIndex;
        }

        /// <summary>
        /// <para>おしらせ印倍率を取得する。（小冊子版面倍率×版面拡大設定版面倍率）</para>
        /// </summary>
        /// <param name="i_param">レイアウトパラメータ。</param>
        /// <param name="i_layoutImposition">レイアウト面付け情報。</param>
        /// <returns>おしらせ印倍率を返す。</returns>
        private static double getExtraScaleRate(CDtLayoutParam i_param, CDtLayoutImposition i_layoutImposition)
        {
            // Starts from 1 and applies two optional multipliers. The booklet extra scale applies
            // only when no ZoomMask bit remains after GetLayoutImposition. The manuscript scale
            // rate is a percentage and applies whenever it has a value. With a booklet scale of
            // 0.7 and a rate of 150, the result is 0.7 × 150 / 100 = 1.05; with neither, it stays
            // 1.
            double extraScaleRate = 1;

            // プリプレス作成情報を取得する。
            CDtPrepressCreatorSettings prepressCreatorSettings = i_param.PrepressCreatorSettingsManager.CurrentPrepressCreatorSettings;

            // 版面印刷拡大が「しない」の場合は、
            if ((i_layoutImposition.ImpositionFlag & DtImpositionFlag.ZoomMask) == DtImpositionFlag.None)
            {
                // 版面印刷拡大倍率を取得する。
                extraScaleRate = i_param.PrepressCreatorSettingsManager.GetBookletExtraScale(i_param.BinderFileData);
            }

            // The settings come from the manager's current settings, not from a parameter. Because
            // extraScaleRate is already a double, the product and the division stay in double, so
            // a rate of 33 scales by 0.33 with no integer truncation.
            if (prepressCreatorSettings.ManuscriptScaleRate.HasValue)
            {
                // 版面拡大印刷倍率を取得する。
                extraScaleRate = extraScaleRate * prepressCreatorSettings.ManuscriptScaleRate.Value / 100;
            }

            return extraScaleRate;
        }

        /// <summary>
        /// <para>色かえモードを設定する。</para>
        /// </summary>
        /// <param name="io_param">レイアウトパラメータ。</param>
        /// <param name="i_prepressCreatorSettings">プリプレス作成情報。</param>
        private static void setLayoutColorMode(CDtLayoutParam io_param, CDtPrepressCreatorSettings i_prepressCreatorSettings)
        {
            // Color modes are set only for monochrome printing; in any other print mode, the
            // sheet's color mode and priority are left as they are. A page-level ColorMode value
            // takes precedence over the chapter color mode held in the settings, and only in that
            // case is io_param's priority raised to Page.
            if (io_param.BinderFileData.PrintMode == DtPrintMode.Monochrome)
            {
                DtColorMode? layoutColorMode = null;

                object pageLayoutColorModeValue = io_param.BinderFileData.EditDocument.GetPageValue(io_param.TreePosition, DtAttribute.ColorMode);
                if (pageLayoutColorModeValue != null)
                {
                    layoutColorMode = (DtColorMode)pageLayoutColorModeValue;
                    io_param.PageColorSetteingsPriority = DtColorSetteingsPriority.Page;
                }
                else
                {
                    // Without a page value, the chapter mode from the settings is used, and the
                    // priority passed on is whatever io_param already carries.
                    layoutColorMode = i_prepressCreatorSettings.ChapterColorMode;
                }

                io_param.LayoutedPage.SetLayoutColorMode(layoutColorMode, io_param.PageColorSetteingsPriority);

                // For booklet printing, once the sheet's resulting priority is anything other than
                // Document, io_param is flagged. This method only ever sets that flag to true and
                // never clears it.
                if (io_param.IsBookletPrint && io_param.LayoutedPage.ColorSetteingsPriority != DtColorSetteingsPriority.Document)
                {
                    if (io_param.IsNecessaryToColorSettingInDocumentBack == false)
                    {
                        io_param.IsNecessaryToColorSettingInDocumentBack = true;
                    }
                }
            }
        }

        /// <summary>
        /// <para>ヘッダー・フッダー装飾を付ける。</para>
        /// </summary>
        /// <param name="io_param">レイアウトパラメータ。</param>
        /// <param name="i_prepressCreatorSettings">プリプレス作成情報。</param>
        /// <param name="i_pageNumber">面付けページ番号。</param>
        private static void addHeaderFooterDecoration(CDtLayoutParam io_param, CDtPrepressCreatorSettings i_prepressCreatorSettings, int i_pageNumber)
        {
            //ヘッダ・フッタ装飾管理を取得していないとき以下を実行しない（実行しても何もしない）。
            if (io_param.HeaderFooterDecorationManager != null)
            {
                //プリプレスインデックスを取得する。
                int prepressIndex = io_param.PrepressList.IndexOf(io_param.Prepress);
                //レイアウトページインデックスを取得する。
                int layoutedPageIndex = io_param.Prepress.LayoutedPageList.Count - 1;
                //印刷位置を取得する。
                CDtPrepressPosition prepressPosition = new CDtPrepressPosition(prepressIndex, layoutedPageIndex);

                //レイアウト数が1の場合
                if (io_param.LayoutedPage.LayoutList.Count == 1)
                {
                    //レイアウトページヘッダ・フッタを追加する。
                    AddLayoutedPageHeaderFooterDecoration(io_param.PrepressList, io_param.HeaderFooterDecorationManager, io_param.LayoutedPage, prepressPosition, i_prepressCreatorSettings.CanReverseHeaderFooterHorizontalPosition.Value, io_param.DecorationScale);
                  
                }
                //レイアウト数が2以上の場合
                else if (io_param.LayoutedPage.LayoutList.Count > 1)
                {
                    // Page-level headers and footers are added only while the sheet holds a single
                    // layout, which is the branch above. With more layouts, this branch adds
                    // nothing and only removes the parts the current page explicitly turns off. A
                    // missing IsHeaderDocumentPage or IsFooterDocumentPage value counts as on, and
                    // only a stored false triggers removal.
                    bool isNeedHeaderRemoval = false;
                    //ヘッダ出力するを取得する。
                    object isHeaderOutputValue = io_param.BinderFileData.EditDocument.GetPageValue(io_param.TreePosition, DtAttribute.IsHeaderDocumentPage);
                    if ((isHeaderOutputValue != null) && (!(bool)isHeaderOutputValue))
                    {
                        isNeedHeaderRemoval = true;
                    }

                    bool isNeedFooterRemoval = false;
                    //フッタ出力するを取得する。
                    object isFooterOutputValue = io_param.BinderFileData.EditDocument.GetPageValue(io_param.TreePosition, DtAttribute.IsFooterDocumentPage);
                    if ((isFooterOutputValue != null) && (!(bool)isFooterOutputValue))
                    {
                        isNeedFooterRemoval = true;
                    }

                    if (isNeedHeaderRemoval || isNeedFooterRemoval)
                    {
                        // None never reaches deleteDecoration, because this block runs only when
                        // at least one removal is needed and every branch below replaces it.
                        // Passed there, None would match every decoration.
                        DtDecorationKind decorationKind = DtDecorationKind.None;
                        // deleteDecoration matches a decoration only when its kind carries all the
                        // requested bits. Adding Category_Header or Category_Footer therefore
                        // narrows the removal to that category, while the bare Area_LayoutedPage
                        // plus Type_HeaderFooter pair removes both. Decorations without the
                        // Area_LayoutedPage bit are never matched here.
                        if ((isNeedHeaderRemoval) && (isNeedFooterRemoval))
                        {
                            decorationKind = DtDecorationKind.Area_LayoutedPage
                                                        | DtDecorationKind.Type_HeaderFooter;
                        }
                        else if (isNeedHeaderRemoval)
                        { 
                            decorationKind = DtDecorationKind.Area_LayoutedPage
                                                        | DtDecorationKind.Type_HeaderFooter
                                                        | DtDecorationKind.Category_Header;
                        }
                        else if (isNeedFooterRemoval)
                        {
                            decorationKind = DtDecorationKind.Area_LayoutedPage
                                                        | DtDecorationKind.Type_HeaderFooter
                                                        | DtDecorationKind.Category_Footer;
                        }

                        //装飾を削除する。
                        bool isDeletedDecoration = deleteDecoration(io_param.LayoutedPage, decorationKind);

                        // Cutoff is called with this sheet's position only when something was
                        // actually removed, so a sheet with nothing to delete leaves the text
                        // manager untouched.
                        if (isDeletedDecoration)
                        {
                            //挿入位置の不要を削除する。
                            io_param.HeaderFooterDecorationManager.TextManager.Cutoff(prepressPosition);
                        }
                    }
                }

                //レイアウトを取得する。
                foreach (CDtLayout layout in io_param.LayoutedPage.LayoutList)
                {
                    //版面が今合っている場合、
                    if (layout.PageNumber == i_pageNumber)
                    {
                        //版面印刷ヘッダ・フッタを追加する。
                        AddManuscriptPageHeaderFooterDecoration(io_param.HeaderFooterDecorationManager, io_param.LayoutedPage, layout, io_param.DecorationScale);
                        // Only the first layout whose PageNumber equals the imposed page index
                        // gets manuscript headers and footers here. The loop stops after that
                        // layout, so a later layout with the same number is skipped.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// <para>罫線を付ける。</para>
        /// </summary>
        /// <param name="io_param">レイアウトパラメータ。</param>
        /// <param name="i_prepressCreatorSettings">プリプレス作成情報。</param>
        private static void addBorderline(CDtLayoutParam io_param, CDtPrepressCreatorSettings i_prepressCreatorSettings)
        {
            //レイアウトページへの罫線の設定。
            //レイアウト数が1の場合
            if (io_param.LayoutedPage.LayoutList.Count == 1)
            {
                // A missing setting counts as OriginalSize. Borders are added only while the sheet
                // holds exactly one layout, and later layouts on the same sheet leave them as they
                // are.
                DtScaleAccordingPrintArea scaleAccordingPrintArea = DtScaleAccordingPrintArea.OriginalSize;
                if (i_prepressCreatorSettings.ScaleAccordingPrintArea.HasValue)
                {
                    scaleAccordingPrintArea = i_prepressCreatorSettings.ScaleAccordingPrintArea.Value;
                }

                // Any setting other than OriginalSize, such as FitPrintArea, is passed to the
                // borderline creator as true.
                bool isValidScaleAccordingPrintArea = scaleAccordingPrintArea != DtScaleAccordingPrintArea.OriginalSize;

                CDtDecorationBorderlineCreator.AddBorderline(i_prepressCreatorSettings.Borderline, isValidScaleAccordingPrintArea, io_param.LayoutedPage);
            }
        }

        /// <summary>
        /// <para>スタンプを追加する。</para>
        /// </summary>
        /// <param name="io_param">レイアウトパラメータ。</param>
        /// <param name="i_prepressCreatorSettings">プリプレス作成情報。</param>
        private static void addStamp(CDtLayoutParam io_param, CDtPrepressCreatorSettings i_prepressCreatorSettings)
        {
            // Stamps are handled only when a stamp creator exists. While the sheet has one layout,
            // a stamp is added if the settings explicitly enable it and the page does not store
            // false. Once the sheet holds more layouts, a stamp added earlier is removed as soon
            // as a later page disables it. IsAddedStampDecolation on io_param records whether a
            // stamp has been added and not yet removed.
            if (io_param.DecorationStampCreator != null)
            {
                //レイアウト数が1の場合
                if (io_param.LayoutedPage.LayoutList.Count == 1)
                {
                    bool isNeedDecorationStamp = true;
                    if (isNeedDecorationStamp)
                    {
                        // A missing Stamp setting counts as off, so adding a stamp needs an
                        // explicit true.
                        if (!i_prepressCreatorSettings.Stamp.HasValue || i_prepressCreatorSettings.Stamp.Value != true)
                        {
                            isNeedDecorationStamp = false;
                        }
                    }

                    if (isNeedDecorationStamp)
                    {
                        object isStampOutputValue = io_param.BinderFileData.EditDocument.GetPageValue(io_param.TreePosition, DtAttribute.Stamp);
                        // Only a stored false on the page suppresses the stamp. A missing page
                        // value leaves the decision to the settings.
                        if ((isStampOutputValue != null) && (!(bool)isStampOutputValue))
                        {
                            isNeedDecorationStamp = false;
                        }
                    }

                    if (isNeedDecorationStamp)
                    {
                        //スタンプ装飾を設定する。
                        AddStampDecoration(io_param.LayoutedPage, io_param.DecorationStampCreator);

                        //スタンプ装飾追加フラグを変更する。
                        io_param.IsAddedStampDecolation = true;
                    }
                }
                //レイアウト数が2以上の場合
                else if (io_param.LayoutedPage.LayoutList.Count > 1)
                {
                    // Nothing is removed unless the single-layout branch added a stamp and it has
                    // not been removed since.
                    if (io_param.IsAddedStampDecolation)
                    {
                        bool isNeedRemoveDecorationStamp = false;
                        if (isNeedRemoveDecorationStamp == false)
                        {
                            // Unlike the adding path, a missing Stamp setting does not cause
                            // removal; only an explicit false does.
                            if (i_prepressCreatorSettings.Stamp.HasValue && i_prepressCreatorSettings.Stamp.Value == false)
                            {
                                isNeedRemoveDecorationStamp = true;
                            }
                        }

                        if (isNeedRemoveDecorationStamp == false)
                        {
                            object isStampOutputValue = io_param.BinderFileData.EditDocument.GetPageValue(io_param.TreePosition, DtAttribute.Stamp);
                            // The page check runs only if the settings did not already require
                            // removal, and, as on the adding path, it reacts only to a stored
                            // false.
                            if ((isStampOutputValue != null) && (!(bool)isStampOutputValue))
                            {
                                isNeedRemoveDecorationStamp = true;
                            }
                        }

                        // Removal takes every stamp off the sheet, not only one tied to the
                        // current page. The flag is then reset so that later layouts do not try to
                        // remove stamps again.
                        if (isNeedRemoveDecorationStamp)
                        {
                            //スタンプ装飾を削除する。
                            DeleteStampDecoration(io_param.LayoutedPage);

                            //スタンプ装飾追加フラグを初期化する。
                            io_param.IsAddedStampDecolation = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// <para>短文フィールドを追加する。</para>
        /// </summary>
        /// <param name="io_param">レイアウトパラメータ。</param>
        private static void addVariableField(CDtLayoutParam io_param)
        {
            //最後のレイアウトに短文フィールドIDを追加する。
            if (io_param.LayoutedPage.LayoutList.Count > 0 && io_param.Page.VariableFieldIDList.Count > 0)
            {
                // The page's variable field IDs are appended to the last layout in the sheet's
                // list, with no check for IDs already present, so handling the same page twice
                // duplicates them. A sheet without layouts or a page without IDs is skipped.
                CDtLayout layout = io_param.LayoutedPage.LayoutList[io_param.LayoutedPage.LayoutList.Count - 1];

                foreach (string variableFieldId in io_param.Page.VariableFieldIDList)
                {
                    layout.VariableFieldIdList.Add(variableFieldId);
                }
            }
        }

        /// <summary>
        /// <para>表表紙のヘッダフッタ情報を修正する。</para>
        /// </summary>
        /// <param name="io_param">レイアウトパラメータ。</param>
        /// <param name="i_prepressCreatorSettings">プリプレス作成情報。</param>
        private static void remakeFrontCoverHeaderFooter(CDtLayoutParam io_param, CDtPrepressCreatorSettings i_prepressCreatorSettings)
        {
            // 表表紙のヘッダ・フッタを再生成が必要か実行する。
            if (io_param.NeedRemakeFrontCoverHeaderFooter)
            {
                // The rebuild runs once per raised flag, because the flag is cleared only after a
                // rebuild. When no header and footer manager exists, nothing is rebuilt and the
                // flag stays set.
                if (io_param.HeaderFooterDecorationManager != null)
                {
                    // 表表紙のヘッダフッタ情報を修正する。
                    RemakeFrontCoverHeaderFooterDecorationData(
                        io_param.PrepressList,
                        io_param.HeaderFooterDecorationManager,
                        i_prepressCreatorSettings,
                        io_param.DecorationScale);

                    io_param.NeedRemakeFrontCoverHeaderFooter = false;
                }
            }
        }

        /// <summary>
        /// <para>レイアウトページの装飾を削除する</para>
        /// </summary>
        /// <param name="io_layoutedPage">レイアウトページ。</param>
        /// <param name="i_decorationKind">削除する装飾種別。</param>
        /// <returns>削除したのかどうか。</returns>
        private static bool deleteDecoration(CDtLayoutedPage io_layoutedPage, DtDecorationKind i_decorationKind)
        {
            // Returns true if at least one decoration whose kind contains every bit of
            // i_decorationKind was removed. HasFlag with None is true for any kind, so None would
            // remove every decoration. A null sheet returns false without error.
            bool isDeletedDecoration = false;

            //レイアウトページがある場合、
            if (io_layoutedPage != null)
            {
                //反復中に変更すると例外が発生するので、反復中はコピーリストから削除する。
                CDtDecoration[] allDecorationList = new CDtDecoration[io_layoutedPage.DecorationList.Count];
                io_layoutedPage.DecorationList.CopyTo(allDecorationList, 0);

                foreach (CDtDecoration decoration in allDecorationList)
                {
                    //装飾が指定した種別を持っている場合、
                    if (decoration.Kind.HasFlag(i_decorationKind))
                    {
                        //装飾を削除する。
                        io_layoutedPage.DeleteDecoration(decoration);

                        // The flag records any match at all, so the caller learns only that
                        // something was removed, not how many decorations were removed.
                        isDeletedDecoration = true;
                    }
                }
            }

            return isDeletedDecoration;
        }

        /// <summary>
        /// 面種別を取得する。
        /// </summary>
        /// <param name="i_printStyle">印刷スタイル。</param>
        /// <param name="i_layoutedPageIndex">レイアウトページインデックス。</param>
        /// <returns>面種別。</returns>
        internal static DtSideKind GetSideKind(DtPrintStyle i_printStyle, int i_layoutedPageIndex)
        {
            // Two-sided styles alternate sides by index parity: index 0 is Front, 1 is Back, 2 is
            // Front, and so on. OneSide always gives Front. In C#, a negative index such as -1
            // leaves remainder -1, which is not 0, so it yields Back on a two-sided style.
            DtSideKind sideKind = DtSideKind.Front;
            try
            {
                if (i_printStyle != DtPrintStyle.OneSide)
                {
                    if (i_layoutedPageIndex % 2 == 0)
                    {
                        sideKind = DtSideKind.Front;
                    }
                    else
                    {
                        sideKind = DtSideKind.Back;
                    }
                }
                else
                {
                    sideKind = DtSideKind.Front;
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }

            return sideKind;
        }
    }
}
