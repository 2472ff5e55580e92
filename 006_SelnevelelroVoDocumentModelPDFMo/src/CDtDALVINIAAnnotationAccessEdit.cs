/*
 * Builds CPDFL drawing-state objects from annotation and text settings, and maps CPDFL character
 * states back into rich-text paragraph and run data. The path-state overloads form a chain: the
 * annotation-info overload casts to the concrete info class and calls the annotation-type
 * overload. That overload picks the base flags and drawing mode for each type, then calls the
 * explicit-flag overload, which fills the object. MakeTextState wraps the single character state
 * built by MakeCharState. AdjustPDFRichTextData walks the character states over the paragraphs of
 * the text to build runs. AdjustPDFTextStampBlockInfo marks each font property that differs
 * between text items as invalid, then lets fontValidate apply a substitute font.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.elroVo.Common.FontManager;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    /// <summary>
    /// CNPLアノテーション編集アクセスクラス
    /// </summary>
    static class CDtDALVINIAAnnotationAccessEdit
    {
        /// <summary>
        /// 線の透過度、塗りつぶしの透過度、各種色、線の太さからCPDFLのパスステートオブジェクトを作成します。
        /// </summary>
        /// <param name="i_fillTrans">塗りつぶしの透過度(0.0～1.0)</param>
        /// <param name="i_lineTrans">線の透過度(0.0～1.0)</param>
        /// <param name="i_fillColor">塗りつぶしの色</param>
        /// <param name="i_lineColor">線の色</param>
        /// <param name="i_lineTypes">線の種類</param>
        /// <param name="i_lineWidth">線の太さ</param>
        /// <returns>CPDFLのパスステートオブジェクト</returns>
        internal static CIwPathState MakePathState(double i_fillTrans, double i_lineTrans, int i_fillColor, int i_lineColor, LineTypes i_lineTypes, double i_lineWidth)
        {
            // Starts from the drawing-mode flag alone. The line width, both transparencies and the
            // fill colour go to SetPathStateFlag, and its result, not the starting flag, is what
            // the explicit overload receives.
            IwValidPathStateFlag validStateFlag =
                CDtDALVINIAAccessCommon.SetPathStateFlag(IwValidPathStateFlag.ValidPathState_DrawingMode, i_lineWidth, i_lineTrans, i_fillTrans, i_fillColor);
            // SetDrawingMode returns an int, which is cast to IwDrawingMode on the next line.
            // Going through the explicit overload keeps the stroke-only transparency adjustment in
            // effect for these values.
            int drawingMode = CDtDALVINIAAccessCommon.SetDrawingMode(i_lineWidth, i_fillTrans, i_fillColor);
            return MakePathState(validStateFlag, (IwDrawingMode)drawingMode, i_fillTrans, i_lineTrans, i_fillColor, i_lineColor, i_lineTypes, i_lineWidth);
        }

        /// <summary>
        /// CPDFLのパスステートオブジェクトを作成します。
        /// </summary>
        /// <param name="i_validStateFlag">有効なステートを示すフラグ</param>
        /// <param name="i_drawingMode">パスの描画形態</param>
        /// <param name="i_fillTrans">塗りつぶしの透過度(0~1.0)</param>
        /// <param name="i_lineTrans">線の透過度(0~1.0)</param>
        /// <param name="i_fillColor">塗りつぶしの色</param>
        /// <param name="i_lineColor">線の色</param>
        /// <param name="i_lineTypes">線の種類</param>
        /// <param name="i_lineWidth">線の太さ</param>
        internal static CIwPathState MakePathState(IwValidPathStateFlag i_validStateFlag, IwDrawingMode i_drawingMode,
            double i_fillTrans, double i_lineTrans, int i_fillColor, int i_lineColor, LineTypes i_lineTypes, double i_lineWidth)
        {
            // A new object is made on every call, so fields that are not assigned below keep their
            // defaults.
            CIwPathState pathState = new CIwPathState();

            // The flag tells the library which fields below are meaningful. Fields that are
            // assigned but not flagged are still written.
            pathState.ValidStateFlag = (int)i_validStateFlag;
            // The blend mode is always Normal, whatever flags the caller passes.
            pathState.TransBlendMode = IwBlendMode.BlendMode_Normal;
            // Both transparencies are converted from double (expected 0.0 to 1.0) to the library's
            // fixed-point type before the stroke-only check below compares the raw doubles.
            pathState.fxTransFill = CIwTypeConverter.DoubleToFixed(i_fillTrans);
            pathState.fxTransStroke = CIwTypeConverter.DoubleToFixed(i_lineTrans);

            //#2874始まり
            //上記処理でpathState.fxTransFill = CIwTypeConverter.DoubleToFixed(i_fillTrans); は
            //透過度が0の場合は 0を変換結果として返却する
            //したがって、塗りつぶしつま下描画モードもstrokeのみを指定されているのに
            //fillの透過度が0になると frill|Strokeの透過度が「0」という扱いになる
            //結果、線属性、面属性が0になって描画されないということになる。
            //これを回避すのため、fill属性を無効にした場合はPDFModel内部では、下記対象を行い
            //透過度が0以外ならば塗りつぶしの透過度もstrokeと同じ値をセットする
            if ((int)IwValidPathStateFlag.ValidPathState_TransParency == ((int)i_validStateFlag & (int)IwValidPathStateFlag.ValidPathState_TransParency))
            {
                // This applies only when the fill transparency flag is valid, the mode is stroke
                // only, stroke transparency is non-zero and fill transparency is exactly 0. In
                // that case the fill transparency takes the stroke's fixed value rather than its
                // own.
                if (IwDrawingMode.DrawMode_Stroke == i_drawingMode
                        && (0 != i_lineTrans)
                        && (0 == i_fillTrans))
                {
                    pathState.fxTransFill = pathState.fxTransStroke;
                }
            }
            //#2874ここまで

            pathState.DrawingMode = (uint)i_drawingMode;
            // Colours are stored as given even when their flag is not set. The Ink path, for
            // example, passes int.MinValue as the fill colour.
            pathState.FillColor = i_fillColor;
            pathState.LineColor = i_lineColor;
            // The model's line type is translated into the CPDFL line style. Callers that want a
            // visible border replace None with Solid before they get here.
            pathState.LineStyle = CDtDALVINIAAccessCommon.ConvertToCPDFLLineType(i_lineTypes);
            // The width becomes fixed point as well. The manuscript-text cases pass 0 here,
            // together with LineTypes.None.
            pathState.LineWidth = CIwTypeConverter.DoubleToFixed(i_lineWidth);
            return pathState;
        }

        /// <summary>
        /// アノテーションに対してCPDFLのパスステートオブジェクトを作成します。
        /// </summary>
        /// <param name="i_annotationType">アノテーション種類</param>
        /// <param name="i_fillTrans">塗りつぶしの透過度(0.0～1.0)</param>
        /// <param name="i_lineTrans">線の透過度(0.0～1.0)</param>
        /// <param name="i_fillColor">塗りつぶしの色</param>
        /// <param name="i_lineColor">線の色</param>
        /// <param name="i_lineTypes">線の種類</param>
        /// <param name="i_lineWidth">線の太さ</param>
        /// <returns>CPDFLのパスステートオブジェクト</returns>
        internal static CIwPathState MakePathState(AnnotationTypes i_annotationType,
            double i_fillTrans, double i_lineTrans, int i_fillColor, int i_lineColor, LineTypes i_lineTypes, double i_lineWidth)
        {
            // The result stays null for annotation types that get no path state, so callers of
            // this overload must handle a null return.
            CIwPathState pathState = null;
            int drawingMode = 0;
            LineTypes lineTypes = 0;

            // Each branch decides the base valid-flag set, the base drawing mode and the line
            // type, then builds the object through one of the other overloads.
            switch (i_annotationType)
            {
                // 楕円、正方形、線種未適用時は実線をセットしたポリゴンの場合
                case AnnotationTypes.Circle:
                case AnnotationTypes.Square:
                case AnnotationTypes.Polygon:
                case AnnotationTypes.FreeText:
                    // Closed shapes and FreeText always flag line colour and line width on top of
                    // the drawing mode, and start from stroke mode. SetPathStateFlag and
                    // SetDrawingMode then adjust these for the fill values.
                    IwValidPathStateFlag validStateFlag =
                        CDtDALVINIAAccessCommon.SetPathStateFlag(IwValidPathStateFlag.ValidPathState_DrawingMode | IwValidPathStateFlag.ValidPathState_LineColor | IwValidPathStateFlag.ValidPathState_LineWidth, i_lineWidth, i_lineTrans, i_fillTrans, i_fillColor);
                    drawingMode = CDtDALVINIAAccessCommon.SetDrawingMode(IwDrawingMode.DrawMode_Stroke, i_lineWidth, i_fillTrans, i_fillColor);
                    lineTypes = i_lineTypes;
                    // A missing line type becomes Solid, so a Circle with LineTypes.None is drawn
                    // with a solid border instead of passing None to the converter.
                    if (lineTypes == LineTypes.None)
                    {
                        // 実線をセットする
                        lineTypes = LineTypes.Solid;
                    }
                    pathState = MakePathState(validStateFlag, (IwDrawingMode)drawingMode, i_fillTrans, i_lineTrans, i_fillColor, i_lineColor, lineTypes, i_lineWidth);

                    break;

                // 丸（フリーハンド）、テキスト、コールアウト型、正方形型
                case AnnotationTypes.Squiggly:
                case AnnotationTypes.Text:
                case AnnotationTypes.Strikethrough:
                    // These types take the simplest route: only the drawing-mode flag to start
                    // with. The line type is passed through unchanged, including None.
                    pathState = MakePathState(i_fillTrans, i_lineTrans, i_fillColor, i_lineColor, i_lineTypes, i_lineWidth);

                    break;

                // コールアウト
                case AnnotationTypes.Callout:
                    // A Callout without a line type flags the line style and forces Solid, but
                    // unlike the closed shapes it does not flag the line colour. A Callout with a
                    // line type takes the same simple route as Text.
                    if (i_lineTypes == LineTypes.None)
                    {
                        validStateFlag = CDtDALVINIAAccessCommon.SetPathStateFlag(IwValidPathStateFlag.ValidPathState_DrawingMode | IwValidPathStateFlag.ValidPathState_LineWidth | IwValidPathStateFlag.ValidPathState_LineStyle,
                                i_lineWidth, i_lineTrans, i_fillTrans, i_fillColor);
                        drawingMode = CDtDALVINIAAccessCommon.SetDrawingMode(IwDrawingMode.DrawMode_Stroke, i_lineWidth, i_fillTrans, i_fillColor);
                        lineTypes = LineTypes.Solid;
                        pathState = MakePathState(validStateFlag, (IwDrawingMode)drawingMode, i_fillTrans, i_lineTrans, i_fillColor, i_lineColor, lineTypes, i_lineWidth);
                    }
                    else
                    {
                        pathState = MakePathState(i_fillTrans, i_lineTrans, i_fillColor, i_lineColor, i_lineTypes, i_lineWidth);
                    }

                    break;

                // ポリライン
                case AnnotationTypes.Polyline:
                case AnnotationTypes.Line:

                    // Lines and polylines flag the line colour and line style in addition to
                    // width. The caller's line type is kept as is, even None.
                    validStateFlag = CDtDALVINIAAccessCommon.SetPathStateFlag(IwValidPathStateFlag.ValidPathState_DrawingMode | IwValidPathStateFlag.ValidPathState_LineWidth | IwValidPathStateFlag.ValidPathState_LineColor | IwValidPathStateFlag.ValidPathState_LineStyle,
                            i_lineWidth, i_lineTrans, i_fillTrans, i_fillColor);
                    drawingMode = CDtDALVINIAAccessCommon.SetDrawingMode(IwDrawingMode.DrawMode_Stroke, i_lineWidth, i_fillTrans, i_fillColor);
                    pathState = MakePathState(validStateFlag, (IwDrawingMode)drawingMode, i_fillTrans, i_lineTrans, i_fillColor, i_lineColor, i_lineTypes, i_lineWidth);

                    break;

                // インク
                case AnnotationTypes.Ink:

                    // Ink never calls SetDrawingMode. Its mode is fixed to stroke, so its fill
                    // values can only influence the flag set.
                    validStateFlag = CDtDALVINIAAccessCommon.SetPathStateFlag(IwValidPathStateFlag.ValidPathState_DrawingMode | IwValidPathStateFlag.ValidPathState_LineWidth | IwValidPathStateFlag.ValidPathState_LineColor | IwValidPathStateFlag.ValidPathState_LineStyle,
                            i_lineWidth, i_lineTrans, i_fillTrans, i_fillColor);
                    pathState = MakePathState(validStateFlag, IwDrawingMode.DrawMode_Stroke, i_fillTrans, i_lineTrans, i_fillColor, i_lineColor, i_lineTypes, i_lineWidth);

                    break;

                // ハイライトのみ、設定値に応じて色付き四角を書かせる
                case AnnotationTypes.Highlight:
                    // Highlight is built here directly instead of through the explicit overload.
                    // Only fill transparency is set; stroke transparency, width and style keep
                    // their defaults. The line colour is stored although its flag is not set.
                    pathState = new CIwPathState();
                    pathState.ValidStateFlag = (int)(IwValidPathStateFlag.ValidPathState_DrawingMode | IwValidPathStateFlag.ValidPathState_FillColor | IwValidPathStateFlag.ValidPathState_TransParency);
                    pathState.TransBlendMode = IwBlendMode.BlendMode_Normal;
                    pathState.fxTransFill = CIwTypeConverter.DoubleToFixed(i_fillTrans);
                    pathState.DrawingMode = (uint)IwDrawingMode.DrawMode_Fill;
                    pathState.FillColor = i_fillColor;
                    pathState.LineColor = i_lineColor;
                    break;

                // アノテーションの更新を行わない種類の場合
                case AnnotationTypes.Link:
                case AnnotationTypes.FileAttachment:
                case AnnotationTypes.Sound:
                case AnnotationTypes.Stamp:
                case AnnotationTypes.ImageStamp:
                case AnnotationTypes.StickyNote:
                case AnnotationTypes.TextStamp:
                    // These types produce no path state, and the method returns null for them, as
                    // it does for any type not listed.
                    break;

                default:
                    break;
            }
            return (pathState);
        }

        /// <summary>
        /// Each branch casts with "as" and uses the result without a null check. The runtime class
        /// of the info object must therefore match the annotation type, or a NullReferenceException
        /// follows.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily")]
        internal static CIwPathState MakePathState(CDtAbstractAnnotationInfo i_abstractAnnotationInfo)
        {
            CIwPathState pathState = null;

            // A null info object yields a null path state.
            if (i_abstractAnnotationInfo != null)
            {
                switch (i_abstractAnnotationInfo.AppAnnotationType)
                {
                    //楕円
                    case AnnotationTypes.Circle:
                    // Squiggly annotations are read as circle info, but the type overload routes
                    // Squiggly through its simple branch rather than the closed-shape branch that
                    // Circle takes.
                    case AnnotationTypes.Squiggly:

                        CDtCircleAnnotationInfo circleAnnotationInfo = i_abstractAnnotationInfo as CDtCircleAnnotationInfo;
                        pathState = MakePathState(i_abstractAnnotationInfo.AppAnnotationType, circleAnnotationInfo.TransFill,
                                circleAnnotationInfo.TransStroke, circleAnnotationInfo.FillColor24Bit, circleAnnotationInfo.StrokeColor24Bit,
                                circleAnnotationInfo.BorderlineStyle, circleAnnotationInfo.BorderlineWidth);
                        break;
                    //直線
                    case AnnotationTypes.Line:

                        // Lines and polylines read their values from the Line-prefixed properties
                        // (TransLineFill, LineStyle, LineWidth) rather than the Border-prefixed
                        // ones used by shapes.
                        CDtLineAnnotationInfo lineAnnotationInfo = i_abstractAnnotationInfo as CDtLineAnnotationInfo;
                        pathState = MakePathState(i_abstractAnnotationInfo.AppAnnotationType, lineAnnotationInfo.TransLineFill,
                                lineAnnotationInfo.TransLineStroke, lineAnnotationInfo.LineFillColor24Bit, lineAnnotationInfo.LineStrokeColor24Bit,
                                lineAnnotationInfo.LineStyle, lineAnnotationInfo.LineWidth);
                        break;
                    //ポリライン
                    case AnnotationTypes.Polyline:

                        CDtPolylineAnnotationInfo polylineAnnotationInfo = i_abstractAnnotationInfo as CDtPolylineAnnotationInfo;
                        pathState = MakePathState(i_abstractAnnotationInfo.AppAnnotationType, polylineAnnotationInfo.TransLineFill,
                                polylineAnnotationInfo.TransLineStroke, polylineAnnotationInfo.LineFillColor24Bit, polylineAnnotationInfo.LineStrokeColor24Bit,
                                polylineAnnotationInfo.LineStyle, polylineAnnotationInfo.LineWidth);
                        break;

                    //正方形
                    case AnnotationTypes.Square:
                    // Strikethrough and Highlight are also read as square info. Highlight then
                    // ends in the fill-only branch of the type overload, which ignores line width
                    // and style.
                    case AnnotationTypes.Strikethrough:
                    case AnnotationTypes.Highlight:

                        CDtSquareAnnotationInfo squareAnnotationInfo = i_abstractAnnotationInfo as CDtSquareAnnotationInfo;
                        pathState = MakePathState(i_abstractAnnotationInfo.AppAnnotationType, squareAnnotationInfo.TransFill, squareAnnotationInfo.TransStroke,
                                squareAnnotationInfo.FillColor24Bit, squareAnnotationInfo.StrokeColor24Bit, squareAnnotationInfo.BorderlineStyle, squareAnnotationInfo.BorderlineWidth);
                        break;

                    //多角形
                    case AnnotationTypes.Polygon:

                        CDtPolygonAnnotationInfo polygonAnnotationInfo = i_abstractAnnotationInfo as CDtPolygonAnnotationInfo;
                        pathState = MakePathState(i_abstractAnnotationInfo.AppAnnotationType, polygonAnnotationInfo.TransFill, polygonAnnotationInfo.TransStroke,
                                polygonAnnotationInfo.FillColor24Bit, polygonAnnotationInfo.StrokeColor24Bit, polygonAnnotationInfo.BorderlineStyle, polygonAnnotationInfo.BorderlineWidth);
                        break;

                    //インク
                    case AnnotationTypes.Ink:
                        // Ink never supplies a real fill colour: int.MinValue reaches
                        // SetPathStateFlag in place of one, while its line transparency and fill
                        // transparency still come from the info object.
                        CDtInkAnnotationInfo inkAnnotationInfo = i_abstractAnnotationInfo as CDtInkAnnotationInfo;
                        // 塗り潰しがちな色の透過度とフォーカス設定は不要
                        pathState = MakePathState(inkAnnotationInfo.AppAnnotationType, inkAnnotationInfo.TransLineFill,
                           inkAnnotationInfo.TransLineStroke, int.MinValue, inkAnnotationInfo.LineStrokeColor24Bit,
                           inkAnnotationInfo.LineStyle, inkAnnotationInfo.LineWidth);
                        break;

                    //フリーテキスト、フリーテキスト回転入り
                    case AnnotationTypes.Text:
                    // Text and FreeText share the free-text info class, but the type overload
                    // treats them differently: FreeText gets the closed-shape defaults and Text
                    // the simple route.
                    case AnnotationTypes.FreeText:

                        CDtFreeTextAnnotationInfo freeTextAnnotationInfo = i_abstractAnnotationInfo as CDtFreeTextAnnotationInfo;
                        pathState = MakePathState(i_abstractAnnotationInfo.AppAnnotationType, freeTextAnnotationInfo.TransFill, freeTextAnnotationInfo.TransStroke,
                                freeTextAnnotationInfo.FillColor24Bit, freeTextAnnotationInfo.StrokeColor24Bit, freeTextAnnotationInfo.BorderlineStyle,
                                freeTextAnnotationInfo.BorderlineWidth);

                        break;

                    //コールアウト（囲み枠）
                    case AnnotationTypes.Callout:

                        CDtCalloutAnnotationInfo calloutAnnotationInfo = i_abstractAnnotationInfo as CDtCalloutAnnotationInfo;
                        pathState = MakePathState(i_abstractAnnotationInfo.AppAnnotationType, calloutAnnotationInfo.TransFill,
                                calloutAnnotationInfo.TransStroke, calloutAnnotationInfo.FillColor24Bit, calloutAnnotationInfo.StrokeColor24Bit,
                                calloutAnnotationInfo.BorderlineStyle, calloutAnnotationInfo.BorderlineWidth);

                        break;

                    //下線
                    case AnnotationTypes.GalriniaInternalUnderline:
                    case AnnotationTypes.GalriniaInternalHighlight:

                        // Underline and highlight manuscript marks are fill-only. They flag the
                        // fill colour and transparency, but not the drawing mode, and their single
                        // Transparency value is passed as the fill transparency. Stroke values are
                        // 0.
                        CDtManuscriptTextAnnotationInfo underlineAnnotationInfo = i_abstractAnnotationInfo as CDtManuscriptTextAnnotationInfo;
                        pathState = MakePathState(IwValidPathStateFlag.ValidPathState_FillColor | IwValidPathStateFlag.ValidPathState_TransParency,
                                IwDrawingMode.DrawMode_Fill, underlineAnnotationInfo.Transparency, 0, underlineAnnotationInfo.Color,
                                0, LineTypes.None, 0);
                        break;

                    // 囲み枠
                    case AnnotationTypes.GalriniaInternalRectangle:
                    case AnnotationTypes.GalriniaInternalCircle:

                        // Frame marks are stroke-only, but their Transparency still goes into the
                        // fill-transparency slot and 0 into the line one. Because the line
                        // transparency is 0, the stroke-only copy in the explicit overload does
                        // not run, so the stroke transparency stays the fixed value of 0.
                        CDtManuscriptTextAnnotationInfo textAnnotationInfo = i_abstractAnnotationInfo as CDtManuscriptTextAnnotationInfo;
                        // The colour is passed as the line colour, and the fill colour argument is
                        // 0.
                        pathState = MakePathState(IwValidPathStateFlag.ValidPathState_TransParency | IwValidPathStateFlag.ValidPathState_LineColor,
                                IwDrawingMode.DrawMode_Stroke, textAnnotationInfo.Transparency, 0, 0,
                                textAnnotationInfo.Color, LineTypes.None, 0);

                        break;

                    //CPDFLのパスステートを更新作成しないアノテーション
                    default:
                        // Annotation types with no case here return null.
                        break;
                }
            }

            return (pathState);
        }

        /// <summary>
        /// PDF文字列情報構造体情報から、CPDFLの文字列属性オブジェクトを作成します。
        /// </summary>
        /// <param name="i_pdfTextInfo">文字列情報構造体</param>
        /// <param name="i_page">ページサイズ</param>
        internal static CIwCharState MakeCharState(CDtPDFTextInfo i_pdfTextInfo, Size i_page)
        {
            // A new character state is made per call. The flag chosen next decides which of the
            // fields set below the library reads.
            CIwCharState charState = new CIwCharState();
            IwValidCharStateFlag validStateFlag = 0;
            // While the text is being edited, spacing, decoration and baseline are left out of the
            // flags, although their fields are still filled in below.
            if (i_pdfTextInfo.EditObjectEditing == true)
            {
                validStateFlag = IwValidCharStateFlag.ValidCharState_Color | IwValidCharStateFlag.ValidCharState_FontName | IwValidCharStateFlag.ValidCharState_FontSize |
                        IwValidCharStateFlag.ValidCharState_FontStyle | IwValidCharStateFlag.ValidCharState_AnnotTextAlign;
            }
            else
            {
                validStateFlag = IwValidCharStateFlag.ValidCharState_Color | IwValidCharStateFlag.ValidCharState_FontName | IwValidCharStateFlag.ValidCharState_FontSize |
                         IwValidCharStateFlag.ValidCharState_FontStyle | IwValidCharStateFlag.ValidCharState_Spacing |
                         IwValidCharStateFlag.ValidCharState_AnnotTextDeco | IwValidCharStateFlag.ValidCharState_AnnotBaseline | IwValidCharStateFlag.ValidCharState_AnnotTextAlign;
            }
            // This flag may be narrowed again at the end if there is no usable alignment.
            charState.ValidStateFlag = (uint)validStateFlag;
            // Model coordinates are converted to CPDFL points using the page size. The baseline is
            // written even when its flag is not set.
            CIwDALVINIAFixedPoint baselinePoint = CDtPDFModelCommon.ConvertToCPDFLPoint(i_pdfTextInfo.BaselineStart, i_page);
            charState.Baseline.X = baselinePoint.X;
            charState.Baseline.Y = baselinePoint.Y;
            // The int colour is reinterpreted as uint without any range check.
            charState.ulColor = (uint)i_pdfTextInfo.FontColor;
            charState.FontName = i_pdfTextInfo.FontName;
            charState.fxFontSize = CIwTypeConverter.DoubleToFixed(i_pdfTextInfo.FontSize);

            // The style is built by OR-ing bits onto Regular, so a text that is both bold and
            // italic gets Bold | Italic here.
            IwFontStyle fontAttrib = IwFontStyle.FontType_Regular;
            if (i_pdfTextInfo.IsBold == true)
            {
                fontAttrib = fontAttrib | IwFontStyle.FontType_Bold;
            }
            if (i_pdfTextInfo.IsItalic == true)
            {
                fontAttrib = fontAttrib | IwFontStyle.FontType_Italic;
            }
            charState.FontStyle = fontAttrib;

            // Start and end are both inclusive indexes, as getTextCountInCharState assumes when it
            // adds 1.
            charState.lStartIndex = i_pdfTextInfo.StartIndex;
            charState.lEndIndex = i_pdfTextInfo.EndIndex;
            // Spacing is always sent as 0, even when its flag is set.
            charState.fxSpacing = 0;

            // Decorations start cleared. Underline and strikethrough are added independently, each
            // only when its width is above 0, so a width of 0 or less drops it together with its
            // positions.
            charState.TextDecoration = IwTextDecoration.None;
            if (i_pdfTextInfo.UnderlineWidth > 0)
            {
                charState.TextDecoration |= IwTextDecoration.Underline;
                // The widths are stored in device pixels in the model and converted to points for
                // the library.
                charState.UnderlineWidth = CIwUnitConverter.DevPixelToPt(i_pdfTextInfo.UnderlineWidth);
                CIwDALVINIAFixedPoint underlineStart = CDtPDFModelCommon.ConvertToCPDFLPoint(i_pdfTextInfo.UnderlineStart, i_page);
                charState.UnderlineStartPosition = underlineStart;
                CIwDALVINIAFixedPoint underlineEnd = CDtPDFModelCommon.ConvertToCPDFLPoint(i_pdfTextInfo.UnderlineEnd, i_page);
                charState.UnderlineEndPosition = underlineEnd;
            }
            if (i_pdfTextInfo.StrikethroughWidth > 0)
            {
                charState.TextDecoration |= IwTextDecoration.LineThrough;
                charState.LineThroughWidth = CIwUnitConverter.DevPixelToPt(i_pdfTextInfo.StrikethroughWidth);
                CIwDALVINIAFixedPoint strikethroughStart = CDtPDFModelCommon.ConvertToCPDFLPoint(i_pdfTextInfo.StrikethroughStart, i_page);
                charState.LineThroughStartPosition = strikethroughStart;
                CIwDALVINIAFixedPoint strikethroughEnd = CDtPDFModelCommon.ConvertToCPDFLPoint(i_pdfTextInfo.StrikethroughEnd, i_page);
                charState.LineThroughEndPosition = strikethroughEnd;
            }

            // Alignments that have no CPDFL equivalent, including None, come back as null.
            IwTextAlignment? align = convertHorizontalAlignmentToPDF(i_pdfTextInfo.Alignment);
            if (align != null)
            {
                charState.HorizontalAlignment = align.Value;
            }
            else
            {
                // Without an alignment, its flag is cleared so the library does not apply the
                // default value of HorizontalAlignment.
                charState.ValidStateFlag = charState.ValidStateFlag & ~(uint)IwValidCharStateFlag.ValidCharState_AnnotTextAlign;
            }

            return (charState);
        }

        /// <summary>
        /// PDF文字列情報構造体情報から、CPDFLのテキストステートオブジェクトを作成します。
        /// </summary>
        /// <param name="i_textInfo">文字列情報構造体</param>
        /// <param name="i_pageSize">ページサイズ</param>
        internal static CIwTextState MakeTextState(CDtPDFTextInfo i_textInfo, Size i_pageSize)
        {
            // The transparency is converted and stored even when it is 0. In that case it is
            // simply not flagged.
            IW_DALVINIA_FIXED fxTransparency = CIwTypeConverter.DoubleToFixed(i_textInfo.TextTransparency);
            // The character state carries the colour, font and decorations. The text state adds
            // only transparency and blend mode around it.
            CIwCharState charState = MakeCharState(i_textInfo, i_pageSize);
            IwValidTextStateFlag validtextStateFlag = 0;

            // The blend mode has no flag of its own. Transparency is flagged only when it is non-zero, so
            // 0 sends no transparency value.
            if (i_textInfo.TextTransparency != 0)
            {
                validtextStateFlag = validtextStateFlag | IwValidTextStateFlag.ValidTextState_Transparency;
            }

            // The collection holds exactly one character state, covering the whole StartIndex to
            // EndIndex range.
            Collection<CIwCharState> charStates = new Collection<CIwCharState>();
            charStates.Add(charState);

            CIwTextState textState = new CIwTextState();
            textState.ValidStateFlag = (uint)validtextStateFlag;
            textState.fxTransparency = fxTransparency;
            textState.TransBlendMode = IwBlendMode.BlendMode_Normal;
            textState.pastCharStates = charStates;

            return (textState);
        }

        /// <summary>
        ///  CPDFLアノテーション情報をもとに、PDFリッチテキストの情報で指定された文字情報(TextInfo)のデータのみ属性情報を変更する
        /// </summary>
        /// <param name="i_annotationTypes">アノテーション情報</param>
        /// <param name="i_annotationText">アノテーションの文字列</param>
        /// <param name="i_fontTransparency">フォントの透過度</param>
        /// <param name="i_charStates">アノテーションのCIwCharStateクラスのコレクション</param>
        /// <param name="io_richTextData">IOパス：PDFリッチテキストの属性情報</param>
        public static void AdjustPDFRichTextData(AnnotationTypes i_annotationTypes, string i_annotationText, double i_fontTransparency, CIwCharState[] i_charStates, CDtPDFRichTextData io_richTextData)
        {
            // The annotation type is recorded first. With null character states it is the only
            // change made to the rich-text data.
            io_richTextData.AnnotationType = i_annotationTypes;

            if (i_charStates != null)
            {
                // 文字列を文字単位で分解する処理を追加
                StringInfo annotationTextStr = new StringInfo(i_annotationText);
                // Paragraphs keep their own line break at the end, so their lengths add up to the
                // length of the whole text in text elements.
                IList<StringInfo> paragraphInfoList = splitTextToParagraph(i_annotationText);

                // 段落、改行ごとのPDF属性情報を生成
                int CInPDFIndex = 0;
                // CInPDFIndex is the current paragraph and paragraphDataIndex is the offset inside
                // it. Both carry over from one character state to the next, so a run from a later
                // state can continue a paragraph started by an earlier one.
                int paragraphDataIndex = 0;
                foreach (CIwCharState charState in i_charStates)
                {
                    // Each character state covers an inclusive index range, so a state from 3 to 7
                    // covers 5 text elements.
                    int charStateTextCount = getTextCountInCharState(charState);

                    // The counter is also moved forward inside the body, so each pass emits one
                    // run that ends either at the end of the state or at the end of the paragraph.
                    for (int charIndex = 0;
                            charStateTextCount > charIndex;
                            charIndex++)
                    {
                        // The start index is absolute within the whole annotation text, not
                        // relative to the paragraph.
                        int startIndex = charState.lStartIndex + charIndex;
                        // This is the number of elements of this character state not yet emitted.
                        int length = getTextCountInCharState(charState) - charIndex;

                        // 改行を跨いだケースの処理
                        int endParagraphIndex = paragraphInfoList[CInPDFIndex].LengthInTextElements - paragraphDataIndex;
                        // ランデータを生成するサイズを小さい値に合わせる
                        if (endParagraphIndex < length)
                        {
                            // A run is cut at the paragraph end. For "ab\ncd" and a state covering
                            // 0 to 4, the first pass has length 5 and room 3, so it emits "ab\n".
                            // The offset then reaches 3, the paragraph advances, and the next pass
                            // emits "cd".
                            length = endParagraphIndex;
                        }

                        // 新しい段落データ生成
                        CDtPDFRichTextParagraphData newPdfRichTextParagraphData = null;
                        bool isNewParagraph = false;

                        // An existing paragraph at this index is reused and extended. Otherwise a
                        // new one is created, and it is added to the list only after its first run
                        // is in place.
                        if (io_richTextData.ParagraphDataList.Count - 1  < CInPDFIndex)
                        {
                            newPdfRichTextParagraphData = new CDtPDFRichTextParagraphData();
                            isNewParagraph = true;
                        }
                        else
                        {
                            newPdfRichTextParagraphData = io_richTextData.ParagraphDataList[CInPDFIndex];
                            isNewParagraph = false;
                        }

                        // Each run starts with default font settings. Only attributes whose flag
                        // is set in the character state overwrite them.
                        CDtPDFRichTextRunData newRichTextRunAttr = new CDtPDFRichTextRunData();

                        // The substring is taken by text elements, matching the element counts
                        // used above. Its line breaks are then normalised to "\n".
                        newRichTextRunAttr.Text = replaceNewLine(annotationTextStr.SubstringByTextElements(startIndex, length));
                        // The transparency comes from the method argument, not from the character
                        // state, and is applied only together with the colour.
                        if (((int)charState.ValidStateFlag & (int)IwValidCharStateFlag.ValidCharState_Color) != 0)
                        {
                            newRichTextRunAttr.FontSettings.Color = (int)charState.ulColor;
                            newRichTextRunAttr.FontSettings.Transparency = i_fontTransparency;
                        }
                        if (((int)charState.ValidStateFlag & (int)IwValidCharStateFlag.ValidCharState_FontSize) != 0)
                        {
                            // 注：浮動小数点型での演算のため、少数第三位以下は四捨五入する
                            double fontSize = Math.Round(CIwTypeConverter.FixedToDouble((int)charState.fxFontSize)*100)/100;

                            newRichTextRunAttr.FontSettings.FontSize = fontSize;
                        }
                        if (((int)charState.ValidStateFlag & (int)IwValidCharStateFlag.ValidCharState_AnnotTextDeco) != 0)
                        {
                            // Bit value 2 of the decoration is read as strikethrough and bit value
                            // 1 as underline. Each is tested separately, so both can be true.
                            bool isStrikethrough = (2 == ((int)charState.TextDecoration & 2));
                            bool isUnderline = (1 == ((int)charState.TextDecoration & 1));

                            newRichTextRunAttr.FontSettings.IsStrikethrough = isStrikethrough;
                            newRichTextRunAttr.FontSettings.IsUnderline = isUnderline;
                        }
                        if (((int)charState.ValidStateFlag & (int)IwValidCharStateFlag.ValidCharState_FontName) != 0)
                        {
                            newRichTextRunAttr.FontSettings.FontName = charState.FontName;
                        }
                        if (((int)charState.ValidStateFlag & (int)IwValidCharStateFlag.ValidCharState_FontStyle) != 0)
                        {
                            // This is an exact comparison, not a bit test, so a style value other
                            // than Bold or BoldItalic reads as not bold.
                            bool isBold = (charState.FontStyle == IwFontStyle.FontType_Bold ||
                                        charState.FontStyle == IwFontStyle.FontType_BoldItalic) ? true : false;

                            newRichTextRunAttr.FontSettings.IsBold = isBold;
                        }
                        if (((int)charState.ValidStateFlag & (int)IwValidCharStateFlag.ValidCharState_FontStyle) != 0)
                        {
                            // Italic uses the same exact comparison, against Italic or BoldItalic.
                            bool isItalic = (charState.FontStyle == IwFontStyle.FontType_Italic ||
                                        charState.FontStyle == IwFontStyle.FontType_BoldItalic) ? true : false;

                            newRichTextRunAttr.FontSettings.IsItalic = isItalic;
                        }
                        // The run is appended even to a reused paragraph, so calling this twice on
                        // the same data adds runs again.
                        newPdfRichTextParagraphData.RunDataList.Add(newRichTextRunAttr);

                        if (((int)charState.ValidStateFlag & (int)IwValidCharStateFlag.ValidCharState_AnnotTextAlign) != 0)
                        {
                            // Alignment belongs to the paragraph, so the last character state
                            // touching a paragraph decides its alignment.
                            newPdfRichTextParagraphData.Alignment = convertHorizontalAlignmentToPDFModel(charState.HorizontalAlignment);
                        }

                        // 段落完成、リストに追加
                        if (isNewParagraph)
                        {
                            io_richTextData.ParagraphDataList.Add(newPdfRichTextParagraphData);
                        }

                        // Moves the offset inside the paragraph forward by the elements just
                        // emitted.
                        paragraphDataIndex += length;
                        // Combined with the loop's own increment, the counter moves forward by
                        // exactly the length emitted: a run of 3 moves it from 0 to 3.
                        charIndex += length - 1;

                        // 段落までの文字サイズと、リッチテキスト上の段落文字サイズが同じ場合、pdfTextPropertyを次の段落へ移す
                        if (paragraphInfoList[CInPDFIndex].LengthInTextElements <= paragraphDataIndex)
                        {
                            // Once the paragraph is full, the next run starts at offset 0 of the
                            // following paragraph.
                            CInPDFIndex++;
                            paragraphDataIndex = 0;
                        }
                    }
                }
                // 段落情報が作成不可時      （CDtTextParagraphProperty.PropertyLengthは改行文の直後がNullの場合限定）
                //                      ※リッチテキスト形式で、改行直後に空文字列はありえない。
                //                      ※PDFライブラリには改行直後に空文字列が必ず含まれる。（例）「3つの改行」→「4つの改行」）
                if (io_richTextData.ParagraphDataList.Count < paragraphInfoList.Count
                        && string.IsNullOrEmpty(paragraphInfoList.Last().String))
                {
                    // 描画されるフォント属性値を新しいACでコピーする処理
                    CDtPDFRichTextParagraphData lastParagraph = io_richTextData.ParagraphDataList.Last();
                    // When the text ends with a line break, the split yields a final empty
                    // paragraph that no character state covers. A paragraph is added for it here,
                    // copying the last run's font settings and the last paragraph's alignment.
                    // This expects at least one paragraph and run to exist already.
                    CDtPDFRichTextParagraphData newPdfRichTextParagraphData = new CDtPDFRichTextParagraphData();
                    CDtPDFRichTextRunData lastRunData = lastParagraph.RunDataList.Last();
                    // The copied run gets no Text assigned, so it keeps its default value.
                    CDtPDFRichTextRunData newRichTextRunAttr = new CDtPDFRichTextRunData();

                    newRichTextRunAttr.FontSettings.Color = lastRunData.FontSettings.Color;
                    newRichTextRunAttr.FontSettings.Transparency = lastRunData.FontSettings.Transparency;
                    newRichTextRunAttr.FontSettings.FontSize = lastRunData.FontSettings.FontSize;
                    newRichTextRunAttr.FontSettings.IsStrikethrough = lastRunData.FontSettings.IsStrikethrough;
                    newRichTextRunAttr.FontSettings.IsUnderline = lastRunData.FontSettings.IsUnderline;
                    newRichTextRunAttr.FontSettings.FontName = lastRunData.FontSettings.FontName;
                    newRichTextRunAttr.FontSettings.IsBold = lastRunData.FontSettings.IsBold;
                    newRichTextRunAttr.FontSettings.IsItalic = lastRunData.FontSettings.IsItalic;
                    newPdfRichTextParagraphData.RunDataList.Add(newRichTextRunAttr);
                    // The new paragraph takes the alignment of the paragraph before it.
                    newPdfRichTextParagraphData.Alignment = lastParagraph.Alignment;

                    // 文字幅で完了した段落の次の段落としてデータ登録
                    io_richTextData.ParagraphDataList.Add(newPdfRichTextParagraphData);
                }
            }
        }

        /// <summary>
        /// 対象文字列の文字数をリッチテキスト構造体の文字数に変換
        /// </summary>
        /// <param name="i_charState">文字属性情報</param>
        /// <returns>文字属性情報の文字数</returns>
        private static int getTextCountInCharState(CIwCharState i_charState)
        {
            // The end index is inclusive, so start 3 and end 7 give 5.
            return i_charState.lEndIndex - i_charState.lStartIndex + 1;
        }

        /// <summary>
        /// Maps a library alignment back to the model. Any value without a match returns None.
        /// </summary>
        private static DtHorizontalAlignment convertHorizontalAlignmentToPDFModel(IwTextAlignment i_iwTextAlignment)
        {
            DtHorizontalAlignment retValue = DtHorizontalAlignment.None;

            switch (i_iwTextAlignment)
            {
                case IwTextAlignment.Left:
                    retValue = DtHorizontalAlignment.Left;
                    break;
                case IwTextAlignment.Center:
                    retValue = DtHorizontalAlignment.Center;
                    break;
                case IwTextAlignment.Right:
                    retValue = DtHorizontalAlignment.Right;
                    break;
                case IwTextAlignment.Justify:
                    retValue = DtHorizontalAlignment.Justify;
                    break;
            }

            return retValue;
        }
        /// <summary>
        /// The reverse mapping. None and any unmatched value return null, which MakeCharState uses
        /// to drop the alignment flag.
        /// </summary>
        private static IwTextAlignment? convertHorizontalAlignmentToPDF(DtHorizontalAlignment i_horizontalAlignment)
        {
            IwTextAlignment? retValue = null;

            switch (i_horizontalAlignment)
            {
                case DtHorizontalAlignment.Left:
                    retValue = IwTextAlignment.Left;
                    break;
                case DtHorizontalAlignment.Center:
                    retValue = IwTextAlignment.Center;
                    break;
                case DtHorizontalAlignment.Right:
                    retValue = IwTextAlignment.Right;
                    break;
                case DtHorizontalAlignment.Justify:
                    retValue = IwTextAlignment.Justify;
                    break;
            }

            return retValue;
        }
        private static string replaceNewLine(string i_annotationString)
        {
            // "\r\n" is listed first so it is replaced as a single break instead of producing two.
            // A lone "\r" or "\n" also becomes "\n".
            return Regex.Replace(i_annotationString, @"\r\n|\r|\n", "\n");
        }

        private static IList<StringInfo> splitTextToParagraph(string i_annotationText)
        {
            List<StringInfo> list = new List<StringInfo>();
            // The zero-width lookbehinds split after a lone "\r", after a lone "\n" and after
            // "\r\n", keeping each break on its paragraph and never splitting a "\r\n" pair.
            // "a\r\nb\n" gives "a\r\n", "b\n" and "". Empty text gives one empty paragraph.
            string[] strs = Regex.Split(i_annotationText, @"(?<=\r(?!\n))|(?<=(?<!\r)\n)|(?<=\r\n)");

            foreach (string text in strs)
            {
                // Wrapping each piece in StringInfo gives lengths in text elements, the same unit
                // SubstringByTextElements uses in AdjustPDFRichTextData.
                StringInfo targetText = new StringInfo(text);

                list.Add(targetText);
            }

            return list;
        }

        /// <summary>
        /// テキストスタンプ付箋情報の属性情報を、対象の文字情報から属性情報を取得し、値を変更する
        /// </summary>
        /// <param name="i_pdfTextInfoList">文字列情報</param>
        /// <param name="i_accordedFontName">Acrobat Readerで表示される代替フォント名</param>
        /// <param name="io_pdfTextStampBlockInfo">PDFテキストスタンプ付箋情報</param>
        internal static void AdjustPDFTextStampBlockInfo(IList<CDtPDFTextInfo> i_pdfTextInfoList, string i_accordedFontName, CDtPDFTextStampBlockInfo io_pdfTextStampBlockInfo)
        {
            // This is the same object as the parameter, so every change below is visible to the
            // caller.
            CDtPDFTextStampBlockInfo  pdfTextStampBlockInfo = io_pdfTextStampBlockInfo;

            // 文字変更前の無効情報判定のため文字情報がNULLでない場合をセット(PDF文字情報が全て空文字の時に想定)
            if (pdfTextStampBlockInfo.TextFontSettings == null)
            {
                // The settings object is guaranteed to exist even for an empty list, where the
                // loop leaves it without new values.
                pdfTextStampBlockInfo.TextFontSettings = new CDtPDFTextBoxFontSettings();
            }

            CDtPDFTextBoxFontSettings pdfFontSettings = pdfTextStampBlockInfo.TextFontSettings;

            // 設定文字列からスタンプテキスト情報を作成
            for (int i = 0; i < i_pdfTextInfoList.Count; i++)
            {
                // The first item seeds each setting and later items are compared with it. After
                // the first mismatch, that property's invalid flag is set and it is neither
                // compared nor changed again. A property already flagged on entry is never seeded
                // at all.
                CDtPDFTextInfo pdfText = i_pdfTextInfoList[i];

                // Colour and transparency count as one property: a difference in either one
                // invalidates FontColor.
                if (!pdfTextStampBlockInfo.InvalidTextProperty.HasFlag(DtInvalidTextPropertyFlags.FontColor))
                {
                    if (i == 0)
                    {
                        pdfFontSettings.Color = pdfText.FontColor;
                        pdfFontSettings.Transparency = pdfText.TextTransparency;
                    }
                    else if (pdfFontSettings.Color != pdfText.FontColor
                        || pdfFontSettings.Transparency != pdfText.TextTransparency)
                    {
                        pdfTextStampBlockInfo.InvalidTextProperty = pdfTextStampBlockInfo.InvalidTextProperty | DtInvalidTextPropertyFlags.FontColor;
                    }
                }

                // A font size that differs from the first item's marks the size invalid. The sizes
                // are compared as exact doubles.
                if (!pdfTextStampBlockInfo.InvalidTextProperty.HasFlag(DtInvalidTextPropertyFlags.FontSize))
                {
                    if (i == 0)
                    {
                        pdfFontSettings.FontSize = pdfText.FontSize;
                    }
                    else if (pdfFontSettings.FontSize != pdfText.FontSize)
                    {
                        pdfTextStampBlockInfo.InvalidTextProperty = pdfTextStampBlockInfo.InvalidTextProperty | DtInvalidTextPropertyFlags.FontSize;
                    }
                }

                // Font names are compared with the string inequality operator, so the comparison
                // is ordinal and case-sensitive.
                if (!pdfTextStampBlockInfo.InvalidTextProperty.HasFlag(DtInvalidTextPropertyFlags.FontName))
                {
                    if (i == 0)
                    {
                        pdfFontSettings.FontName = pdfText.FontName;
                    }
                    else if (pdfFontSettings.FontName != pdfText.FontName)
                    {
                        pdfTextStampBlockInfo.InvalidTextProperty = pdfTextStampBlockInfo.InvalidTextProperty | DtInvalidTextPropertyFlags.FontName;
                    }
                }

                // Bold and italic are tracked separately, so a mix of bold and non-bold text
                // invalidates only IsBold.
                if (!pdfTextStampBlockInfo.InvalidTextProperty.HasFlag(DtInvalidTextPropertyFlags.IsBold))
                {
                    if (i == 0)
                    {
                        pdfFontSettings.IsBold = pdfText.IsBold;
                    }
                    else if (pdfText.IsBold != pdfFontSettings.IsBold)
                    {
                        pdfTextStampBlockInfo.InvalidTextProperty = pdfTextStampBlockInfo.InvalidTextProperty | DtInvalidTextPropertyFlags.IsBold;
                    }
                }

                if (!pdfTextStampBlockInfo.InvalidTextProperty.HasFlag(DtInvalidTextPropertyFlags.IsItalic))
                {
                    if (i == 0)
                    {
                        pdfFontSettings.IsItalic = pdfText.IsItalic;
                    }
                    else if (pdfText.IsItalic != pdfFontSettings.IsItalic)
                    {
                        pdfTextStampBlockInfo.InvalidTextProperty = pdfTextStampBlockInfo.InvalidTextProperty | DtInvalidTextPropertyFlags.IsItalic;
                    }
                }
            }
            // 置き換わったフォントを使用する場合
            // 設定した文字の内リストの文字列から設定する文字列があれば代替フォントは設定しない
            // 代替フォントが設定しているフォント以外の場合は、代替フォントにあうように文字属性を変更する
            if (!string.IsNullOrEmpty(i_accordedFontName))
            {
                // Set when a text item already uses the substitute font, which skips the
                // font-manager lookup below.
                bool isContainsMyFont = false;

                for (int i = 0; i < i_pdfTextInfoList.Count; i++)
                {

                    CDtPDFTextInfo pdfText = i_pdfTextInfoList[i];

                    // The first item using the substitute font supplies the bold and italic values
                    // that are applied.
                    if (i_accordedFontName.Equals(pdfText.FontName))
                    {
                        // フォントの判定を行い、必要に応じてフォント情報を変更する
                        fontValidate(i_accordedFontName, pdfText.IsBold, pdfText.IsItalic, pdfTextStampBlockInfo);
                        isContainsMyFont = true;
                        break;
                    }
                }
                if (!isContainsMyFont)
                {
                    // Without an initialised font manager, the current bold and italic are kept,
                    // so at most the font name changes. The settings object here only carries
                    // these values to fontValidate.
                    if (!CDtFontManager.IsInitialized())
                    {
                        // 取得した文字属性情報に設定文字列自身を入れた情報を生成して設定する処理を追加
                        CDtTextPropertySettings settingTextData = new CDtTextPropertySettings();
                        settingTextData.FontName = i_accordedFontName;
                        settingTextData.IsBold = pdfFontSettings.IsBold;
                        settingTextData.IsItalic = pdfFontSettings.IsItalic;
                    
                        // フォントの判定を行い、必要に応じてフォント情報を変更する
                        fontValidate(i_accordedFontName, settingTextData.IsBold, settingTextData.IsItalic, pdfTextStampBlockInfo);

                        // This early return has the same effect as reaching the end of the method.
                        return;
                    }
                    else
                    {
                        // 置き換わったフォントを調べて、リスト内に属性を無効化するものがある場合は、属性情報を変更
                        elroVo.Common.FontManager.CDtFontStyleSelectable fontParam = CDtFontManager.GetFontStyleSelectable(i_accordedFontName);

                        // Bold survives only if the settings are bold and the font allows bold.
                        // For example, bold settings with a font that is not bold-selectable give
                        // false, and fontValidate then marks IsBold invalid.
                        bool boldSelectable = pdfFontSettings.IsBold & fontParam.BoldSelectable;
                        bool italicSelectable = pdfFontSettings.IsItalic & fontParam.ItalicSelectable;

                        // フォントの判定を行い、必要に応じてフォント情報を変更する
                        fontValidate(i_accordedFontName, boldSelectable, italicSelectable, pdfTextStampBlockInfo);
                    }
                }
            }
            // When no substitute font name is given, the settings keep the values gathered in the
            // loop.
            return;
        }

        /// <summary>
        /// Overwrites the name, bold and italic with the given values and marks each one that
        /// actually changed as invalid. Unchanged properties keep their current flags.
        /// </summary>
        private static void fontValidate(string i_fontName, bool i_isBold, bool i_isItalic, CDtPDFTextStampBlockInfo io_pdfTextStampBlockInfo)
        {
            CDtPDFTextBoxFontSettings pdfFontSettings = io_pdfTextStampBlockInfo.TextFontSettings;

            // A null current font name never equals the given name, so it is always replaced and
            // flagged.
            if (!i_fontName.Equals(pdfFontSettings.FontName))
            {
                pdfFontSettings.FontName = i_fontName;
                io_pdfTextStampBlockInfo.InvalidTextProperty = io_pdfTextStampBlockInfo.InvalidTextProperty | DtInvalidTextPropertyFlags.FontName;
            }
            if (i_isBold != pdfFontSettings.IsBold)
            {
                pdfFontSettings.IsBold = i_isBold;
                io_pdfTextStampBlockInfo.InvalidTextProperty = io_pdfTextStampBlockInfo.InvalidTextProperty | DtInvalidTextPropertyFlags.IsBold;
            }
            if (i_isItalic != pdfFontSettings.IsItalic)
            {
                pdfFontSettings.IsItalic = i_isItalic;
                io_pdfTextStampBlockInfo.InvalidTextProperty = io_pdfTextStampBlockInfo.InvalidTextProperty | DtInvalidTextPropertyFlags.IsItalic;
            }

            // The changes are made on the caller's block info and its shared settings object, so
            // nothing needs to be returned.
            return;
        }
    }
}
