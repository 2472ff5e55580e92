/*
 * Converts annotations in both directions between the editor's drawing model
 * (CDtAbstractAnnotationDrawingInfo and its subclasses) and the PDF-side annotation model
 * (CDtAbstractAnnotationInfo and its subclasses). ConvertToPDFAnnotationInfo and
 * ConvertToAnnotationDrawingInfo each switch on the annotation type and hand off to one private
 * make method per shape family. They then copy the fields every type shares: ID, ZIndex and popup
 * when saving; ZIndex, creation date, popup and group when loading. Text stamps take an extra
 * layout step: GetTextStampInfo builds per-block arguments for
 * CDtDataConvertCommon.CalculationTextStampInfo, and toPDFTextStampInfo turns that layout into
 * page-based text boxes, rotated rects, separators and PDF text runs. Colors pass through
 * convertToRGBColor and convertToSolidColorBrush, where int.MinValue stands for a transparent
 * brush. The class is static and holds only constants, so no state carries over between calls.
 */
using System;
using System.Windows;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows.Media;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Globalization;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;


namespace Selnevel.elroVo.Editor.Annotation.DataConvert
{
    /// <summary>
    /// 注釈情報コンバータークラス
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public static class CDtAnnotationInfoConverter
    {
        #region 内部定数

        /// <summary>
        /// クラス名
        /// </summary>
        private const string TYPE_NAME = "CDtAnnotationInfoConverter";

        /// <summary>
        /// 注釈図形の最小サイズ値（幅＆高さ）
        /// </summary>
        private const double s_criteriaMinimumSize = 2.0;

        /// <summary>
        /// 閾値線の太さ
        /// </summary>
        private const double s_criteriaLineThicknessValue = 1.0;
        /// <summary>
        /// 署名用シェイプ注釈図形の最小サイズ値（幅＆高さ）
        /// </summary>
        private const double s_signatureCriteriaMinimumSize = 16;
        #endregion

        #region ConvertToPDFAnnotationInfo メソッド

        /// <summary>
        /// PDFアノテーション情報に変換する
        /// </summary>
        /// <param name="i_annotationInfo">注釈情報</param>
        /// <returns>PDFアノテーション情報</returns>
        public static CDtAbstractAnnotationInfo ConvertToPDFAnnotationInfo(CDtAbstractAnnotationDrawingInfo i_annotationInfo)
        {
            // Stays null when the argument is null or when its type has no case below, so callers
            // must handle a null return.
            CDtAbstractAnnotationInfo result = null;

            // The try/finally makes sure the end-of-function log line is written even when a make
            // method throws; the exception itself is not caught and reaches the caller.
            try
            {
                // The logged method name is built by reflection on each call, so renaming the
                // method changes the log text but not the behavior.
                CDtDefines.LOGGER.LogFunctionStart(TYPE_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_annotationInfo);

                if (i_annotationInfo != null)
                {
                    // Several editor types share one PDF class. The type is passed on to that
                    // class's constructor, so a Marker or MaskRectAngle saved as a square
                    // annotation keeps its own type.
                    switch (i_annotationInfo.AnnotationType)
                    {
                        case AnnotationTypes.RectAngle:
                        case AnnotationTypes.Marker:
                        case AnnotationTypes.MaskRectAngle:
                            // Each make method casts the argument with as and uses the result
                            // without a null check, so the drawing info's runtime class must match
                            // the family its type selects.
                            result = makeSquareAnnotationInfo(i_annotationInfo);
                            break;
                        case AnnotationTypes.Polygon:
                            result = makePolygonAnnotationInfo(i_annotationInfo);
                            break;
                        case AnnotationTypes.Ellipse:
                        case AnnotationTypes.MaskEllipse:
                            result = makeCircleAnnotationInfo(i_annotationInfo);
                            break;
                        case AnnotationTypes.Line:
                            result = makeLineAnnotationInfo(i_annotationInfo);
                            break;
                        case AnnotationTypes.Polyline:
                            result = makePolylineAnnotationInfo(i_annotationInfo);
                            break;
                        case AnnotationTypes.Ink:
                            result = makeInkAnnotationInfo(i_annotationInfo);
                            break;
                        case AnnotationTypes.TextBox:
                        case AnnotationTypes.Text:
                        case AnnotationTypes.StickyNoteL:
                        case AnnotationTypes.StickyNoteM:
                            // Text boxes, plain text and both sticky note sizes all become
                            // free-text annotations; the type passed along is what tells them
                            // apart.
                            result = makeFreeTextAnnotationInfo(i_annotationInfo);
                            break;
                        case AnnotationTypes.TextMemo:
                            // A text memo has a text box plus a leader line, so it is saved as a
                            // callout, not as free text.
                            result = makeCalloutAnnotationInfo(i_annotationInfo);
                            break;
                        case AnnotationTypes.ImageStamp:
                        case AnnotationTypes.Image:
                            // Image stamps and plain images share one stamp conversion that keeps
                            // the image path and StampID.
                            result = makeImageStampAnnotationInfo(i_annotationInfo);
                            break;
                        case AnnotationTypes.DateStamp:
                        case AnnotationTypes.HorizontalTextStampV410:
                        case AnnotationTypes.VerticalTextStampV410:
                            // Date stamps and both V410 text stamps go through the layout path: a
                            // stored layout is reused, otherwise GetTextStampInfo computes one.
                            result = makeTextStampAnnotationInfo(i_annotationInfo);
                            break;
                        case AnnotationTypes.ESeal:
                            // Every ESeal goes through this method; it switches the stored type to
                            // TemporaryESeal only when the drawing info's IsTemporary is set.
                            result = makeTemporaryESealAnnotationInfo(i_annotationInfo);
                            break;
                        case AnnotationTypes.Highlight:
                        case AnnotationTypes.Underline:
                        case AnnotationTypes.Strikethrough:
                        case AnnotationTypes.TextNote:
                            // Highlight, underline, strike-through and text note are text markups
                            // that carry quads instead of a rectangle.
                            result = makeManuscriptTextAnnotationInfo(i_annotationInfo);
                            break;
                        case AnnotationTypes.Unknown:
                            result = makeUnknownAnnotationInfo(i_annotationInfo);
                            break;
                        // Types with no case, such as Signature or TemporarySignature, reach this
                        // branch and the method returns null.
                        default:
                            // nop
                            break;
                    }
                    // The shared fields are set here, after the switch, so the make methods do not
                    // set the ID, ZIndex or popup themselves.
                    if (result != null)
                    {
                        result.AnnotationID = i_annotationInfo.ID;
                        // The unchecked cast turns a negative ZIndex into a large uint instead of
                        // throwing; for example -1 becomes 4294967295.
                        result.ZIndex = unchecked((uint)i_annotationInfo.ZIndex);
                        if (i_annotationInfo.PopupInfo != null)
                        {
                            // A new popup object is made each time, so the result does not share
                            // popup state with the drawing info.
                            result.PopupInfo = new CDtPDFPopupInfo();
                            result.PopupInfo.AnnotationRect =
                                new Rect(i_annotationInfo.PopupInfo.X,
                                    i_annotationInfo.PopupInfo.Y,
                                    i_annotationInfo.PopupInfo.Width,
                                    i_annotationInfo.PopupInfo.Height);
                            // Visibility is copied as is; the anchor point is not stored here and
                            // is worked out again from the annotation on load.
                            result.PopupInfo.IsVisible = i_annotationInfo.PopupInfo.IsVisible;

                            // The popup's rich text is made relative to the popup rect. The
                            // opacity argument receives the constant 1.0, so popup runs get the
                            // transparency for full opacity whatever the annotation's own Opacity
                            // is.
                            toPDFRichTextData(i_annotationInfo.PopupInfo.RichTextInfo,
                                result.PopupInfo.AnnotationRect,
                                i_annotationInfo.AnnotationType,
                                i_annotationInfo.PopupInfo.InvalidTextPropertyFlags,
                                s_criteriaLineThicknessValue,
                                result.PopupInfo.RichTextData);
                        }
                    }
                }
            }
            finally
            {
                // Logs the return value on every exit, including null results and exceptions.
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }

            // Returns null for a null argument or an unhandled type, otherwise a fully populated
            // PDF-side annotation.
            return result;
        }
        #endregion

        #region ConvertToAnnotationDrawingInfo メソッド

        /// <summary>
        /// 注釈描画情報に変換する
        /// </summary>
        /// <param name="i_annotationInfo">PDFアノテーション用注釈情報</param>
        /// <returns>注釈情報</returns>
        public static CDtAbstractAnnotationDrawingInfo ConvertToAnnotationDrawingInfo(CDtAbstractAnnotationInfo i_annotationInfo)
        {
            // Stays null for a null argument or a type with no case below.
            CDtAbstractAnnotationDrawingInfo result = null;

            // Same try/finally logging as the save path: exceptions from the make methods
            // propagate after the end log is written.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_annotationInfo);

                if (i_annotationInfo != null)
                {
                    // The switch uses AppAnnotationType, the editor type stored with the PDF
                    // annotation, not the PDF subtype of the object.
                    switch (i_annotationInfo.AppAnnotationType)
                    {
                        case AnnotationTypes.RectAngle:
                        case AnnotationTypes.Marker:
                        case AnnotationTypes.MaskRectAngle:
                            // Marker and MaskRectAngle come back through the same square
                            // conversion; the type passed to the drawing info keeps them apart.
                            result = makeSquareAnnotationDrawingInfo(i_annotationInfo);
                            break;
                        case AnnotationTypes.Polygon:
                            result = makePolygonAnnotationDrawingInfo(i_annotationInfo);
                            break;
                        case AnnotationTypes.Ellipse:
                        case AnnotationTypes.MaskEllipse:
                            result = makeCircleAnnotationDrawingInfo(i_annotationInfo);
                            break;
                        case AnnotationTypes.Line:
                            result = makeLineAnnotationDrawingInfo(i_annotationInfo);
                            break;
                        case AnnotationTypes.Polyline:
                            result = makePolylineAnnotationDrawingInfo(i_annotationInfo);
                            break;
                        case AnnotationTypes.Ink:
                            result = makeInkAnnotationDrawingInfo(i_annotationInfo);
                            break;
                        case AnnotationTypes.TextBox:
                        case AnnotationTypes.Text:
                        case AnnotationTypes.StickyNoteL:
                        case AnnotationTypes.StickyNoteM:
                            // All four text types load through the free-text conversion, which
                            // keeps AppAnnotationType on the drawing info.
                            result = makeFreeTextAnnotationDrawingInfo(i_annotationInfo);
                            break;
                        case AnnotationTypes.TextMemo:
                            result = makeCalloutAnnotationDrawingInfo(i_annotationInfo);
                            break;
                        case AnnotationTypes.ImageStamp:
                        case AnnotationTypes.Image:
                            // Images and image stamps both come back as image drawing infos
                            // carrying the image path and StampID.
                            result = makeImageAnnotationDrawingInfo(i_annotationInfo);
                            break;
                        case AnnotationTypes.DateStamp:
                        case AnnotationTypes.HorizontalTextStampV410:
                        case AnnotationTypes.VerticalTextStampV410:
                            // When vertical stamps are turned off, a stored vertical V410 stamp is
                            // not dropped. It is rebuilt as an Unknown annotation that keeps its
                            // ID, rect, rotation, author and popup, so it still shows and is kept
                            // in the document.
                            if (CDtAnnotationCommon.IsVerticalStampEnabled() == false
                                && i_annotationInfo.AppAnnotationType == AnnotationTypes.VerticalTextStampV410)
                            {
                                // convertToUnknownAnnotationInfo is needed because
                                // makeUnknownAnnotationDrawingInfo casts its argument to
                                // CDtUnknownAnnotationInfo, which a stamp info is not.
                                result = makeUnknownAnnotationDrawingInfo(convertToUnknownAnnotationInfo(i_annotationInfo));
                            }
                            else
                            {
                                // Horizontal stamps, date stamps and vertical stamps (when
                                // enabled) keep their text-stamp form.
                                result = makeTextStampAnnotationDrawingInfo(i_annotationInfo);
                            }
                            break;
                        case AnnotationTypes.ESeal:
                            // A stored ESeal loads through the signature conversion, which expects
                            // a CDtSignatureAnnotationInfo and marks the result as not temporary.
                            result = makeSignatureAnnotationDrawingInfo(i_annotationInfo);
                            break;
                        // A stored TemporaryESeal is loaded back as ESeal with
                        // IsTemporary set. makeTemporaryESealAnnotationInfo does the reverse when
                        // saving, so the pair round-trips.
                        case AnnotationTypes.TemporaryESeal:
                            result = makeTemporaryESealAnnotationDrawingInfo(i_annotationInfo);
                            break;
                        case AnnotationTypes.Unknown:
                            // Unknown annotations keep only their rect, author and restriction
                            // flags.
                            result = makeUnknownAnnotationDrawingInfo(i_annotationInfo);
                            break;
                        case AnnotationTypes.Highlight:
                        case AnnotationTypes.Underline:
                        case AnnotationTypes.Strikethrough:
                        case AnnotationTypes.TextNote:
                            // Text markups rebuild their selection from the stored quads.
                            result = makeManuscriptTextAnnotationDrawingInfo(i_annotationInfo);
                            break;
                        default:
                            // nop
                            break;
                    }
                    // Shared fields are filled only when a make method produced a result.
                    if (result != null)
                    {
                        // Convert.ToInt32 is checked, so a stored ZIndex above int.MaxValue throws
                        // an OverflowException here instead of wrapping.
                        result.ZIndex = Convert.ToInt32(i_annotationInfo.ZIndex);
                        // The "o" round-trip format with the invariant culture gives the same ISO
                        // 8601 text on every machine, whatever its regional settings.
                        result.CreateDate = i_annotationInfo.CreationDate.ToString("o", System.Globalization.CultureInfo.InvariantCulture);
                        // ConvertToPopupInfo returns null when the annotation has no popup, so
                        // PopupInfo is cleared in that case.
                        result.PopupInfo = ConvertToPopupInfo(i_annotationInfo);
                        // convertToGroupInfo likewise returns null when there is no group.
                        result.GroupInfo = convertToGroupInfo(i_annotationInfo);
                    }
                }
            }
            finally
            {
                // Logs the return value on every exit.
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }

            return result;
        }
        #endregion

        #region ConvertToPopupInfo メソッド

        /// <summary>
        /// ポップアップ情報へ変換
        /// </summary>
        /// <param name="i_annotationInfo">PDFアノテーション情報</param>
        /// <returns>ポップアップ情報</returns>
        public static CDtPopupInfo ConvertToPopupInfo(CDtAbstractAnnotationInfo i_annotationInfo)
        {
            // Stays null unless both the annotation and its popup exist.
            CDtPopupInfo result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_annotationInfo);

                // Both checks are needed: the popup fields below are read through
                // i_annotationInfo.PopupInfo.
                if ((i_annotationInfo != null) && (i_annotationInfo.PopupInfo != null))
                {
                    // アンカー位置
                    double anchorX = i_annotationInfo.ExternalRect.Left;
                    // The anchor defaults to the annotation's top-left corner in the same
                    // coordinates as ExternalRect.
                    double anchorY = i_annotationInfo.ExternalRect.Top;

                    // 手書き文字図形の場合
                    CDtManuscriptTextAnnotationInfo manuscriptAnnotationInfo = i_annotationInfo as CDtManuscriptTextAnnotationInfo;
                    // For text markups with at least one quad, the anchor moves to the first
                    // quad's top-left, so the popup points at the start of the marked text rather
                    // than the bounding rect.
                    if ((manuscriptAnnotationInfo != null) && (manuscriptAnnotationInfo.ManuscriptTextQuad.Count != 0))
                    {
                        anchorX = manuscriptAnnotationInfo.ManuscriptTextQuad[0].LeftTop.X;
                        anchorY = manuscriptAnnotationInfo.ManuscriptTextQuad[0].LeftTop.Y;
                    }

                    // A fresh object is built, so later edits to the popup do not touch the
                    // PDF-side data.
                    result = new CDtPopupInfo();

                    result.X = i_annotationInfo.PopupInfo.AnnotationRect.Left;
                    result.Y = i_annotationInfo.PopupInfo.AnnotationRect.Top;
                    // Width and height are raised to floors of 135 and 105; for example a stored
                    // 100 by 200 popup opens as 135 by 200, and a 150 by 90 one as 150 by 105.
                    result.Width = Math.Max(i_annotationInfo.PopupInfo.AnnotationRect.Width, 135);
                    result.Height = Math.Max(i_annotationInfo.PopupInfo.AnnotationRect.Height, 105);
                    result.AnchorX = anchorX;
                    result.AnchorY = anchorY;
                    result.IsVisible = i_annotationInfo.PopupInfo.IsVisible;
                    // The popup's rich text is rebuilt into the editor's paragraph and run form.
                    result.RichTextInfo = convertRichTextInfo(i_annotationInfo.PopupInfo.RichTextData);
                    // The invalid-property flags are read from the rich text data, which is where
                    // the save path stored them.
                    result.InvalidTextPropertyFlags = i_annotationInfo.PopupInfo.RichTextData.InvalidTextProperty;
                    // Copied so the editor can tell whether this popup was last edited here.
                    result.IsLastEditedAnnotationEditor = i_annotationInfo.PopupInfo.IsLastEditedAnnotationEditor;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }

            return result;
        }
        #endregion

        #region GetMinimumAnnotationSize メソッド

        /// <summary>
        /// 指定された注釈図形情報から最小サイズを取得する
        /// </summary>
        /// <param name="i_drawingInfo">注釈図形情報</param>
        /// <returns>注釈図形の最小サイズ</returns>
        public static Size GetMinimumAnnotationSize(CDtAbstractAnnotationDrawingInfo i_drawingInfo)
        {
            // Size.Empty is only the start value: every case of the switch assigns a real size.
            Size result = Size.Empty;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_drawingInfo);
                // A null argument throws ArgumentNullException; the finally block still logs
                // Size.Empty as the return value.
                if (i_drawingInfo == null)
                {
                    throw new ArgumentNullException("i_drawingInfo");
                }

                // The type decides which rule applies; line thickness matters only in the default
                // case.
                AnnotationTypes annotationType = i_drawingInfo.AnnotationType;
                switch (annotationType)
                {
                    case AnnotationTypes.ImageStamp:
                    case AnnotationTypes.Image:

                        // Images start from the general 2 by 2 floor.
                        double width = s_criteriaMinimumSize;
                        double height = s_criteriaMinimumSize;

                        // An image already smaller than the floor keeps its own size in that
                        // dimension, so it is not forced to grow; for example 1.5 by 40 gives 1.5
                        // by 2.
                        if (i_drawingInfo.Width < s_criteriaMinimumSize)
                        {
                            width = i_drawingInfo.Width;
                        }
                        if (i_drawingInfo.Height < s_criteriaMinimumSize)
                        {
                            height = i_drawingInfo.Height;
                        }

                        // Each dimension is decided on its own.
                        result = new Size(width, height);
                        break;

                    case AnnotationTypes.Signature:
                    case AnnotationTypes.TemporarySignature:
                    case AnnotationTypes.TemporaryESeal:
                    case AnnotationTypes.ESeal:
                        // Signatures and electronic seals use the larger 16 by 16 floor whatever
                        // their drawn size.
                        result = new Size(s_signatureCriteriaMinimumSize, s_signatureCriteriaMinimumSize);
                        break;

                    case AnnotationTypes.Line:
                    case AnnotationTypes.Ink:
                        // Lines and ink use the 2 by 2 floor and ignore line thickness.
                        result = new Size(s_criteriaMinimumSize, s_criteriaMinimumSize);
                        break;

                    default:
                        // For other shapes the line thickness is converted from points to device
                        // pixels first, so the comparison below is in pixels. ShapeSettings must
                        // be set before this is called.
                        double lineWidth = CDtDataConvertCommon.ConvertPointToDevPixel(i_drawingInfo.ShapeSettings.LineThickness);

                        // A border thicker than one pixel needs room for both sides: for example 3
                        // pixels gives a 6 by 6 minimum. At exactly 1.0 or less the fixed 2 by 2
                        // floor applies.
                        if (lineWidth > s_criteriaLineThicknessValue)
                        {
                            result = new Size((lineWidth * 2), (lineWidth * 2));
                        }
                        else
                        {
                            result = new Size(s_criteriaMinimumSize, s_criteriaMinimumSize);
                        }
                        break;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }
            // Callers store this as MinimumAnnotationSize on the drawing info.
            return result;
        }
        #endregion

        #region ConvertDtHorizontalAlignment
        /// <summary>
        /// 横方向配置タイプへ変換
        /// </summary>
        /// <param name="i_alignment">アライメント</param>
        /// <returns>横方向配置タイプ</returns>
        public static DtHorizontalAlignment ConvertDtHorizontalAlignment(TextAlignment i_alignment)
        {
            // Left is the result for any value the switch does not list; convertTextAlignment
            // performs the reverse mapping.
            DtHorizontalAlignment result = DtHorizontalAlignment.Left;

            switch (i_alignment)
            {
                case TextAlignment.Center:
                    result = DtHorizontalAlignment.Center;
                    break;

                case TextAlignment.Right:
                    result = DtHorizontalAlignment.Right;
                    break;

                case TextAlignment.Left:
                    result = DtHorizontalAlignment.Left;
                    break;

                case TextAlignment.Justify:
                    result = DtHorizontalAlignment.Justify;
                    break;

                default:
                    // NOP
                    break;
            }

            // Returns the matching horizontal alignment, or Left for unlisted values.
            return result;
        }
        #endregion

        #region MakeTextStampAnnotationInfo メソッド

        /// <summary>
        /// テキスト配置が確定したスタンプ図形情報からテキストスタンプ注釈情報を生成する
        /// </summary>
        /// <param name="i_drawingInfo">スタンプ図形情報</param>
        /// <param name="i_textStampInfo">テキスト情報を確定している情報</param>
        /// <param name="i_verticalDefaultFontName">縦書きスタンプで利用するデフォルトフォント名</param>
        /// <returns>スタンプ配置注釈情報</returns>
        public static CDtAbstractAnnotationInfo MakeTextStampAnnotationInfo(
            CDtAbstractAnnotationDrawingInfo i_drawingInfo,
            CDtTextStampInfo i_textStampInfo,
            string i_verticalDefaultFontName)
        {
            // Both nulls are logged before the exception is thrown, so the error shows in the log
            // even when a caller catches it.
            if (i_drawingInfo == null)
            {
                var ex = new ArgumentNullException("i_drawingInfo");
                CDtDefines.LOGGER.LogError("{0}", ex.Message);
                throw ex;
            }
            // The layout is needed to size the stamp and place each text box, so it cannot be
            // missing.
            if (i_textStampInfo == null)
            {
                var ex = new ArgumentNullException("i_textStampInfo");
                CDtDefines.LOGGER.LogError("{0}", ex.Message);
                throw ex;
            }
            // i_drawingInfo must be a CDtStampAnnotationDrawingInfo; the as cast gives null for
            // any other class.
            return makeTextStampAnnotationInfo(i_drawingInfo as CDtStampAnnotationDrawingInfo, i_textStampInfo, i_verticalDefaultFontName);
        }
        #endregion

        #region GetTextStampInfo メソッド

        /// <summary>
        /// テキストスタンプ情報を取得する
        /// </summary>
        /// <param name="i_textStampDirection">横方向、縦方向</param>
        /// <param name="i_stampAnnotationDrawingInfo">スタンプ描画情報</param>
        /// <param name="i_verticalDefaultFontName">縦書きスタンプ用デフォルトフォント名</param>
        /// <returns>確定テキスト情報</returns>
        /// <remarks>レイアウト確定済みのテキストスタンプ描画情報を取得</remarks>
        public static CDtTextStampInfo GetTextStampInfo(
            DtTextStampDirection i_textStampDirection,
            CDtStampAnnotationDrawingInfo i_stampAnnotationDrawingInfo,
            string i_verticalDefaultFontName)
        {
            // The null check comes first because the block list is read right away.
            if (i_stampAnnotationDrawingInfo == null)
            {
                var ex = new ArgumentNullException("i_stampAnnotationDrawingInfo");
                CDtDefines.LOGGER.LogError("{0}", ex.Message);
                throw ex;
            }

            // Only this local args object is filled and then handed to the layout calculation.
            CDtTextStampInfoArgs args = new CDtTextStampInfoArgs();
            // Clear makes the list start empty whatever the constructor put in it.
            args.BlockInfoList.Clear();

            // There is one block argument per entry of isValid. Invalid blocks are still added,
            // with an empty text and Left alignment, so block indexes stay aligned.
            Collection<bool> isValid = evaluationIsValid(i_stampAnnotationDrawingInfo);

            // One iteration per entry returned by evaluationIsValid; blocks past the drawing
            // info's list still get an argument.
            for (int i = 0; i < isValid.Count; i++)
            {
                CDtTextStampBlockInfoArgs blockInfoArgs = new CDtTextStampBlockInfoArgs();
                // Defaults for a block that is not valid or not used: Left alignment, empty text
                // and no font settings.
                blockInfoArgs.Alignment = DtTextStampAlignment.Left;
                blockInfoArgs.IsValid = isValid[i];
                blockInfoArgs.Text = string.Empty;
                // Only valid blocks may take the drawing block's text and style.
                if (blockInfoArgs.IsValid)
                {
                    // ブロック数が１、またはレイアウト情報存在かつ、IsUse == Trueの場合
                    if (i_stampAnnotationDrawingInfo.BlockInfoList.Count == 1
                            || (i_stampAnnotationDrawingInfo.BlockInfoList.Count > i
                                && i_stampAnnotationDrawingInfo.BlockInfoList[i].IsUse == true))
                    {
                        // The alignment, font, line spacing and text all come from the drawing
                        // block at the same index.
                        blockInfoArgs.Alignment = i_stampAnnotationDrawingInfo.BlockInfoList[i].TextAlignment;
                        CDtPDFFontSettings fontSettings = new CDtPDFFontSettings();
                        fontSettings.FontName = i_stampAnnotationDrawingInfo.BlockInfoList[i].TextProperty.FontName;
                        fontSettings.FontSize = i_stampAnnotationDrawingInfo.BlockInfoList[i].TextProperty.FontSize;
                        // Font color is turned into a 24-bit RGB value for the PDF-side font
                        // settings.
                        fontSettings.Color = CDtDataConvertCommon.ConvertToRGBColor(i_stampAnnotationDrawingInfo.BlockInfoList[i].TextProperty.FontColor);
                        fontSettings.IsBold = i_stampAnnotationDrawingInfo.BlockInfoList[i].TextProperty.IsBold;
                        fontSettings.IsItalic = i_stampAnnotationDrawingInfo.BlockInfoList[i].TextProperty.IsItalic;
                        fontSettings.IsStrikethrough = i_stampAnnotationDrawingInfo.BlockInfoList[i].TextProperty.IsStrikethrough;
                        fontSettings.IsUnderline = i_stampAnnotationDrawingInfo.BlockInfoList[i].TextProperty.IsUnderline;
                        // Transparency comes from the stamp-wide Opacity, not from the block, so
                        // every block of one stamp shares it.
                        fontSettings.Transparency = CDtDataConvertCommon.ConvertToTransparency(i_stampAnnotationDrawingInfo.Opacity);
                        blockInfoArgs.FontSettings = fontSettings;

                        // The cast truncates toward zero, so a LineSpacing of 1.8 becomes 1.
                        blockInfoArgs.LineSpacing = ((int)i_stampAnnotationDrawingInfo.BlockInfoList[i].LineSpacing);
                        blockInfoArgs.Text = i_stampAnnotationDrawingInfo.BlockInfoList[i].Text;
                    }
                }
                // Every block, valid or not, is added, so index i here matches index i in the
                // drawing info and in the layout result.
                args.BlockInfoList.Add(blockInfoArgs);
            }

            // シール図形タイプとシールスタイルの図形余白最小値がなかった時用のデフォルト値
            CDtTextStampAnnotationDrawingInfo textStampAnnotationDrawingInfo = i_stampAnnotationDrawingInfo as CDtTextStampAnnotationDrawingInfo;
            // Defaults for stamps that are not text stamps, such as a date stamp drawing info: no
            // box, no outer size and default padding.
            StampBoxTypes stampBoxType = StampBoxTypes.None;
            Size outerSize = Size.Empty;
            // 外寸の最小余白の値
            CDtOffsetAdjustment offsetAdjustment = new CDtOffsetAdjustment();
            if (textStampAnnotationDrawingInfo != null)
            {
                // The box type decides below whether separators are drawn.
                stampBoxType = textStampAnnotationDrawingInfo.StampBoxType;
                // An outer size is passed only in the outer-size and fixed-size modes. Otherwise it stays
                // Size.Empty and the layout is not bound by a box size.
                if ((textStampAnnotationDrawingInfo.StampSizings == DtTextStampSizings.SpecifiedOuterSize) 
                   || (textStampAnnotationDrawingInfo.StampSizings == DtTextStampSizings.SpecifiedFixedSize))
                {
                    // 90度・270度回転の場合は幅と高さを入れ替える
                    if ((textStampAnnotationDrawingInfo.RotateAngle == 90.0) || (textStampAnnotationDrawingInfo.RotateAngle == 270.0))
                    {
                        // At 90 or 270 degrees width and height are swapped, so a box of 100 by 40
                        // is laid out as 40 by 100. The check uses exact equality, so any other
                        // angle keeps the given order.
                        outerSize = new Size(textStampAnnotationDrawingInfo.BoxHeight, textStampAnnotationDrawingInfo.BoxWidth);
                    }
                    else
                    {
                        // At 0, 180 or any other angle the box size is passed unchanged.
                        outerSize = new Size(textStampAnnotationDrawingInfo.BoxWidth, textStampAnnotationDrawingInfo.BoxHeight);
                    }
                }

                // Padding is passed as left-right and top-bottom offsets; setOffsetAdjustment
                // later writes the same values into the PDF stamp info.
                offsetAdjustment = new CDtOffsetAdjustment(textStampAnnotationDrawingInfo.PaddingLeftRight, textStampAnnotationDrawingInfo.PaddingTopBottom);
            }

            // ２ブロック目が有効かつ外枠がある場合、セパレータを設定する
            if (args.BlockInfoList.Count >= 2
                && args.BlockInfoList[1].IsValid == true
                && stampBoxType != StampBoxTypes.None)
            {
                // Both of the first two blocks are marked, so a line is drawn between them; with
                // no box, or when block 1 is not valid, neither is marked.
                args.BlockInfoList[0].IsSeparator = true;
                args.BlockInfoList[1].IsSeparator = true;
            }


            // The direction tells the layout whether to place the text horizontally or vertically.
            args.Direction = i_textStampDirection;
            args.StampBoxType = stampBoxType;
            // Size.Empty here means the layout is free to size the stamp from its text.
            args.OuterSize = outerSize;
            args.OffsetAdjustment = offsetAdjustment;

            // The layout is held to font sizes from 3 to 72.
            args.MinFontSize = 3;
            args.MaxFontSize = 72;
            // A fixed minimum border size, equal in both dimensions, is passed to the layout.
            args.MinBorderSize = new Size(2.8346456692913384, 2.8346456692913384);
            // No block is given as the center block.
            args.CenterBlockIndex = null;

            // Null for horizontal stamps; the vertical caller passes its default font name.
            args.VerticalDefaultFont = i_verticalDefaultFontName;

            // The sizing mode picks how CalculationTextStampInfo fits the text. Its result
            // supplies StampSize, the text boxes per block, BorderRect, separators, output font
            // sizes and LineThicknessPx for makeTextStampAnnotationInfo and toPDFTextStampInfo.
            return CDtDataConvertCommon.CalculationTextStampInfo(i_stampAnnotationDrawingInfo.StampSizings, args);
        }
        #endregion

        #region MakeSquareAnnotationInfo メソッド

        /// <summary>
        /// 四角図形注釈情報を生成する
        /// </summary>
        /// <param name="i_drawingInfo">注釈図形情報</param>
        /// <returns>注釈情報</returns>
        private static CDtAbstractAnnotationInfo makeSquareAnnotationInfo(CDtAbstractAnnotationDrawingInfo i_drawingInfo)
        {
            // The type is passed to the constructor so Marker and MaskRectAngle survive the round
            // trip as their own types.
            CDtAbstractAnnotationInfo result = new CDtSquareAnnotationInfo(i_drawingInfo.AnnotationType);
            CDtSquareAnnotationInfo info = result as CDtSquareAnnotationInfo;
            // RectAngle, Marker and MaskRectAngle drawings must all be
            // CDtShapeAnnotationDrawingInfo, since the fields below are read without a null check.
            CDtShapeAnnotationDrawingInfo drawingInfo = i_drawingInfo as CDtShapeAnnotationDrawingInfo;

            // ExternalRect is the unrotated rectangle; rotation is stored apart in
            // DrawRotateAngle.
            info.ExternalRect = new Rect(drawingInfo.X, drawingInfo.Y, drawingInfo.Width, drawingInfo.Height);
            info.DrawRotateAngle = drawingInfo.RotateAngle;
            info.Author = drawingInfo.Author;

            info.BorderlineStyle = drawingInfo.ShapeSettings.LineType;
            // The border width is kept in the same unit as the drawing's LineThickness; no
            // point-to-pixel conversion happens here.
            info.BorderlineWidth = drawingInfo.ShapeSettings.LineThickness;
            info.StrokeColor24Bit = CDtDataConvertCommon.ConvertToRGBColor(drawingInfo.ShapeSettings.LineColor);
            // Fill goes through the local convertToRGBColor, so a transparent fill is stored as
            // int.MinValue, while the stroke goes straight through CDtDataConvertCommon and has no
            // such mapping.
            info.FillColor24Bit = convertToRGBColor(drawingInfo.ShapeSettings.FillColor);
            info.TransStroke = CDtDataConvertCommon.ConvertToTransparency(drawingInfo.Opacity);
            // Stroke and fill transparency come from the single Opacity; on load only TransFill is
            // read back.
            info.TransFill = CDtDataConvertCommon.ConvertToTransparency(drawingInfo.Opacity);

            // Returns the square annotation with geometry, border and colors filled.
            return result;
        }
        #endregion

        #region MakePolygonAnnotationInfo メソッド

        /// <summary>
        /// 多角形図形注釈情報を生成する
        /// </summary>
        /// <param name="i_drawingInfo">注釈図形情報</param>
        /// <returns>注釈情報</returns>
        private static CDtAbstractAnnotationInfo makePolygonAnnotationInfo(CDtAbstractAnnotationDrawingInfo i_drawingInfo)
        {
            CDtAbstractAnnotationInfo result = null;
            // A polygon has no type argument, so the PDF-side class decides its own type.
            result = new CDtPolygonAnnotationInfo();

            CDtPolygonAnnotationInfo info = result as CDtPolygonAnnotationInfo;
            // The drawing must be a CDtShapeAnnotationDrawingInfo that carries the vertices in
            // ShapeSettings.
            CDtShapeAnnotationDrawingInfo drawingInfo = i_drawingInfo as CDtShapeAnnotationDrawingInfo;

            // The bounding rect is stored next to the vertices; on load the drawing's X, Y, Width
            // and Height are worked out again from the vertices.
            info.ExternalRect = new Rect(drawingInfo.X, drawingInfo.Y, drawingInfo.Width, drawingInfo.Height);
            info.DrawRotateAngle = drawingInfo.RotateAngle;
            info.Author = drawingInfo.Author;

            info.BorderlineStyle = drawingInfo.ShapeSettings.LineType;
            info.BorderlineWidth = drawingInfo.ShapeSettings.LineThickness;
            info.StrokeColor24Bit = CDtDataConvertCommon.ConvertToRGBColor(drawingInfo.ShapeSettings.LineColor);
            // A transparent fill becomes int.MinValue, so it loads back as a transparent brush.
            info.FillColor24Bit = convertToRGBColor(drawingInfo.ShapeSettings.FillColor);
            info.TransStroke = CDtDataConvertCommon.ConvertToTransparency(drawingInfo.Opacity);
            info.TransFill = CDtDataConvertCommon.ConvertToTransparency(drawingInfo.Opacity);
            // Vertices are added one by one in their original order, which the polygon outline
            // follows.
            foreach (Point verticesPosition in drawingInfo.ShapeSettings.VerticesPositions)
            {
                info.VerticesPositions.Add(verticesPosition);
            }

            // Returns the polygon annotation with its bounds, style and vertex list.
            return result;
        }
        #endregion

        #region MakePolylineAnnotationInfo メソッド

        /// <summary>
        /// 連続線図形注釈情報を生成する
        /// </summary>
        /// <param name="i_drawingInfo">注釈図形情報</param>
        /// <returns>注釈情報</returns>
        private static CDtAbstractAnnotationInfo makePolylineAnnotationInfo(CDtAbstractAnnotationDrawingInfo i_drawingInfo)
        {
            CDtAbstractAnnotationInfo result = null;
            // Polylines use the same drawing class as single lines, with vertices added.
            result = new CDtPolylineAnnotationInfo();

            CDtPolylineAnnotationInfo info = result as CDtPolylineAnnotationInfo;
            // The drawing must be a CDtLineAnnotationDrawingInfo, which holds the end styles and
            // end points.
            CDtLineAnnotationDrawingInfo drawingInfo = i_drawingInfo as CDtLineAnnotationDrawingInfo;

            info.ExternalRect = new Rect(drawingInfo.X, drawingInfo.Y, drawingInfo.Width, drawingInfo.Height);
            info.DrawRotateAngle = drawingInfo.RotateAngle;
            info.Author = drawingInfo.Author;
            info.LineStyle = drawingInfo.ShapeSettings.LineType;
            info.LineWidth = drawingInfo.ShapeSettings.LineThickness;
            info.LineStrokeColor24Bit = CDtDataConvertCommon.ConvertToRGBColor(drawingInfo.ShapeSettings.LineColor);
            info.LineFillColor24Bit = convertToRGBColor(drawingInfo.ShapeSettings.FillColor);
            info.TransLineStroke = CDtDataConvertCommon.ConvertToTransparency(drawingInfo.Opacity);
            info.TransLineFill = CDtDataConvertCommon.ConvertToTransparency(drawingInfo.Opacity);
            // Start and end styles decide the arrowhead or circle drawn at each end of the line.
            info.LineStartPointStyle = drawingInfo.StartLineType;
            info.LineEndPointStyle = drawingInfo.EndLineType;
            // The end points are stored in addition to the vertices.
            info.StartPoint = drawingInfo.StartLinePoint;
            info.EndPoint = drawingInfo.EndLinePoint;

            // Vertex order gives the path of the polyline.
            foreach (Point verticesPosition in drawingInfo.ShapeSettings.VerticesPositions)
            {
                info.VerticesPositions.Add(verticesPosition);
            }

            // Returns the polyline annotation with bounds, style, ends and vertices.
            return result;
        }
        #endregion

        #region MakeInkAnnotationInfo メソッド

        /// <summary>
        /// 自由線図形注釈情報を生成する
        /// </summary>
        /// <param name="i_drawingInfo">注釈図形情報</param>
        /// <returns>注釈情報</returns>
        private static CDtAbstractAnnotationInfo makeInkAnnotationInfo(CDtAbstractAnnotationDrawingInfo i_drawingInfo)
        {
            // Ink keeps its strokes instead of a shape outline.
            CDtAbstractAnnotationInfo result = new CDtInkAnnotationInfo();
            CDtInkAnnotationInfo info = result as CDtInkAnnotationInfo;
            CDtInkAnnotationDrawingInfo drawingInfo = i_drawingInfo as CDtInkAnnotationDrawingInfo;

            // ExternalRect is the bounding rect of the strokes as held on the drawing info.
            info.ExternalRect = new Rect(drawingInfo.X, drawingInfo.Y, drawingInfo.Width, drawingInfo.Height);
            info.DrawRotateAngle = drawingInfo.RotateAngle;
            info.Author = drawingInfo.Author;

            info.LineStyle = drawingInfo.ShapeSettings.LineType;
            info.LineWidth = drawingInfo.ShapeSettings.LineThickness;
            // Ink has only a stroke color; no fill color is set here.
            info.LineStrokeColor24Bit = CDtDataConvertCommon.ConvertToRGBColor(drawingInfo.ShapeSettings.LineColor);
            info.TransLineStroke = CDtDataConvertCommon.ConvertToTransparency(drawingInfo.Opacity);
            // The fill transparency is still set from Opacity, because the load path reads Opacity
            // back from TransLineFill.
            info.TransLineFill = CDtDataConvertCommon.ConvertToTransparency(drawingInfo.Opacity);
            // Strokes are added in drawing order.
            foreach (CDtInkStroke inkStroke in drawingInfo.InkStrokes)
            {
                info.InkStrokes.Add(inkStroke);
            }

            // Returns the ink annotation with its bounds, line style and strokes.
            return result;
        }
        #endregion

        #region MakeCircleAnnotationInfo メソッド

        /// <summary>
        /// 円図形注釈情報を生成する
        /// </summary>
        /// <param name="i_drawingInfo">注釈図形情報</param>
        /// <returns>注釈情報</returns>
        private static CDtAbstractAnnotationInfo makeCircleAnnotationInfo(CDtAbstractAnnotationDrawingInfo i_drawingInfo)
        {
            // The type argument keeps Ellipse and MaskEllipse apart after saving.
            CDtAbstractAnnotationInfo result = new CDtCircleAnnotationInfo(i_drawingInfo.AnnotationType);

            CDtCircleAnnotationInfo info = result as CDtCircleAnnotationInfo;
            // Both ellipse types must be CDtShapeAnnotationDrawingInfo.
            CDtShapeAnnotationDrawingInfo drawingInfo = i_drawingInfo as CDtShapeAnnotationDrawingInfo;

            // An ellipse is stored by its unrotated bounding rectangle; rotation is stored
            // separately.
            info.ExternalRect = new Rect(drawingInfo.X, drawingInfo.Y, drawingInfo.Width, drawingInfo.Height);
            info.DrawRotateAngle = drawingInfo.RotateAngle;
            info.Author = drawingInfo.Author;

            info.BorderlineWidth = drawingInfo.ShapeSettings.LineThickness;
            info.BorderlineStyle = drawingInfo.ShapeSettings.LineType;
            info.StrokeColor24Bit = CDtDataConvertCommon.ConvertToRGBColor(drawingInfo.ShapeSettings.LineColor);
            // A transparent fill is stored as int.MinValue.
            info.FillColor24Bit = convertToRGBColor(drawingInfo.ShapeSettings.FillColor);
            info.TransStroke = CDtDataConvertCommon.ConvertToTransparency(drawingInfo.Opacity);
            info.TransFill = CDtDataConvertCommon.ConvertToTransparency(drawingInfo.Opacity);
            // Returns the ellipse annotation with geometry, border and colors.
            return result;
        }
        #endregion

        #region MakeLineAnnotationInfo メソッド

        /// <summary>
        /// 線図形注釈情報を生成する
        /// </summary>
        /// <param name="i_drawingInfo">注釈図形情報</param>
        /// <returns>注釈情報</returns>
        private static CDtAbstractAnnotationInfo makeLineAnnotationInfo(CDtAbstractAnnotationDrawingInfo i_drawingInfo)
        {
            // The type argument keeps the line's editor type on the PDF-side record.
            CDtAbstractAnnotationInfo result = new CDtLineAnnotationInfo(i_drawingInfo.AnnotationType);

            CDtLineAnnotationInfo info = result as CDtLineAnnotationInfo;
            // The drawing must be a CDtLineAnnotationDrawingInfo.
            CDtLineAnnotationDrawingInfo drawingInfo = i_drawingInfo as CDtLineAnnotationDrawingInfo;

            // The rect is kept, but on load the drawing's bounds are worked out again from
            // StartPoint and EndPoint.
            info.ExternalRect = new Rect(drawingInfo.X, drawingInfo.Y, drawingInfo.Width, drawingInfo.Height);
            info.DrawRotateAngle = drawingInfo.RotateAngle;
            info.Author = drawingInfo.Author;

            info.LineStyle = drawingInfo.ShapeSettings.LineType;
            info.LineWidth = drawingInfo.ShapeSettings.LineThickness;
            info.LineStrokeColor24Bit = CDtDataConvertCommon.ConvertToRGBColor(drawingInfo.ShapeSettings.LineColor);
            info.LineFillColor24Bit = convertToRGBColor(drawingInfo.ShapeSettings.FillColor);
            info.TransLineStroke = CDtDataConvertCommon.ConvertToTransparency(drawingInfo.Opacity);
            info.TransLineFill = CDtDataConvertCommon.ConvertToTransparency(drawingInfo.Opacity);
            // End styles are needed on load to recompute arrowhead and circle sizes from the line
            // width.
            info.LineStartPointStyle = drawingInfo.StartLineType;
            info.LineEndPointStyle = drawingInfo.EndLineType;
            info.StartPoint = drawingInfo.StartLinePoint;
            info.EndPoint = drawingInfo.EndLinePoint;
            // Returns the line annotation with its end points and end styles.
            return result;
        }
        #endregion

        #region makeFreeTextAnnotationInfo メソッド

        /// <summary>
        /// テキストボックス注釈情報を生成する
        /// </summary>
        /// <param name="i_drawingInfo">注釈図形情報</param>
        /// <returns>注釈情報</returns>
        private static CDtAbstractAnnotationInfo makeFreeTextAnnotationInfo(CDtAbstractAnnotationDrawingInfo i_drawingInfo)
        {
            // Text boxes, plain text and both sticky note sizes share one free-text class; the
            // type argument keeps them apart.
            CDtAbstractAnnotationInfo result = new CDtFreeTextAnnotationInfo(i_drawingInfo.AnnotationType);

            CDtFreeTextAnnotationInfo info = result as CDtFreeTextAnnotationInfo;
            // All four types must be CDtTextAnnotationDrawingInfo so that their rich text can be
            // read.
            CDtTextAnnotationDrawingInfo drawingInfo = i_drawingInfo as CDtTextAnnotationDrawingInfo;

            // The text box rect is also the origin the rich text positions are shifted by below.
            info.ExternalRect = new Rect(drawingInfo.X, drawingInfo.Y, drawingInfo.Width, drawingInfo.Height);
            info.DrawRotateAngle = drawingInfo.RotateAngle;
            info.Author = drawingInfo.Author;

            info.BorderlineWidth = drawingInfo.ShapeSettings.LineThickness;
            info.BorderlineStyle = drawingInfo.ShapeSettings.LineType;
            info.StrokeColor24Bit = CDtDataConvertCommon.ConvertToRGBColor(drawingInfo.ShapeSettings.LineColor);
            info.FillColor24Bit = convertToRGBColor(drawingInfo.ShapeSettings.FillColor);
            info.TransStroke = CDtDataConvertCommon.ConvertToTransparency(drawingInfo.Opacity);
            info.TransFill = CDtDataConvertCommon.ConvertToTransparency(drawingInfo.Opacity);
            // The rich text is moved from box-relative to page coordinates by the box's top-left,
            // and its runs take the annotation's Opacity.
            toPDFRichTextData(drawingInfo.RichTextInfo,
                info.ExternalRect,
                drawingInfo.AnnotationType,
                drawingInfo.InvalidTextPropertyFlags,
                drawingInfo.Opacity,
                info.RichTextData);
            // Returns the free-text annotation with border, fill and rich text.
            return result;
        }
        #endregion

        #region makeCalloutAnnotationInfo メソッド

        /// <summary>
        /// 注釈用図形注釈情報を生成する
        /// </summary>
        /// <param name="i_drawingInfo">注釈図形情報</param>
        /// <returns>注釈情報</returns>
        private static CDtAbstractAnnotationInfo makeCalloutAnnotationInfo(CDtAbstractAnnotationDrawingInfo i_drawingInfo)
        {
            // A text memo is saved as a callout that keeps its type.
            CDtAbstractAnnotationInfo result = new CDtCalloutAnnotationInfo(i_drawingInfo.AnnotationType);

            CDtCalloutAnnotationInfo info = result as CDtCalloutAnnotationInfo;
            // The drawing must be a CDtTextMemoAnnotationDrawingInfo, which holds the box and the
            // leader line points.
            CDtTextMemoAnnotationDrawingInfo drawingInfo = i_drawingInfo as CDtTextMemoAnnotationDrawingInfo;

            // ExternalRect is set at the end from the text box rect.
            info.DrawRotateAngle = drawingInfo.RotateAngle;
            info.Author = drawingInfo.Author;

            info.BorderlineWidth = drawingInfo.ShapeSettings.LineThickness;
            info.BorderlineStyle = drawingInfo.ShapeSettings.LineType;
            info.StrokeColor24Bit = CDtDataConvertCommon.ConvertToRGBColor(drawingInfo.ShapeSettings.LineColor);
            info.FillColor24Bit = convertToRGBColor(drawingInfo.ShapeSettings.FillColor);
            info.TransStroke = CDtDataConvertCommon.ConvertToTransparency(drawingInfo.Opacity);
            info.TransFill = CDtDataConvertCommon.ConvertToTransparency(drawingInfo.Opacity);

            // The box rect covers only the text box, not the leader line.
            Rect boxRect = new Rect(drawingInfo.BoxX, drawingInfo.BoxY, drawingInfo.BoxWidth, drawingInfo.BoxHeight);

            // The start point is the leader line's tip.
            info.StartPoint = drawingInfo.StartLinePoint;
            // The end point is where the line from the refraction point meets the text box edge,
            // found with the box's rotation and line thickness, so the leader line stops at the
            // border.
            info.EndPoint = CDtPDFModelCommon.GetIntersectionOfPointAndRect(
                                drawingInfo.RefractionPoint,
                                boxRect,
                                drawingInfo.RotateAngle,
                                drawingInfo.ShapeSettings.LineThickness);
            // The refraction point is kept as the middle point; the load path maps it back to
            // RefractionPoint.
            info.MidPoint = drawingInfo.RefractionPoint;
            info.LineStartPointStyle = drawingInfo.StartLineType;
            info.LineWidth = drawingInfo.ShapeSettings.LineThickness;

            // Rich text is made relative to the box rect, not to the overall callout.
            toPDFRichTextData(drawingInfo.RichTextInfo,
                boxRect,
                drawingInfo.AnnotationType,
                drawingInfo.InvalidTextPropertyFlags,
                drawingInfo.Opacity,
                info.RichTextData);

            // The box rect becomes the annotation's rect; on load the box is read back from
            // RichTextData.AnnotationRect, which was set to this same rect above.
            info.ExternalRect = boxRect;
            info.Author = drawingInfo.Author;

            // Returns the callout annotation with leader line, box and rich text.
            return result;
        }
        #endregion

        #region makeImageStampAnnotationInfo メソッド

        /// <summary>
        /// イメージスタンプ注釈情報を生成する
        /// </summary>
        /// <param name="i_drawingInfo">注釈図形情報</param>
        /// <returns>注釈情報</returns>
        private static CDtAbstractAnnotationInfo makeImageStampAnnotationInfo(CDtAbstractAnnotationDrawingInfo i_drawingInfo)
        {
            // Images and image stamps both become stamp annotations that keep their type.
            CDtAbstractAnnotationInfo result = new CDtStampAnnotationInfo(i_drawingInfo.AnnotationType);

            CDtStampAnnotationInfo info = result as CDtStampAnnotationInfo;
            // Both types must be CDtImageAnnotationDrawingInfo.
            CDtImageAnnotationDrawingInfo drawingInfo = i_drawingInfo as CDtImageAnnotationDrawingInfo;

            info.ExternalRect = new Rect(drawingInfo.X, drawingInfo.Y, drawingInfo.Width, drawingInfo.Height);
            info.DrawRotateAngle = drawingInfo.RotateAngle;
            info.Author = drawingInfo.Author;

            // The image is stored by file path in LogoFilePath.
            info.LogoFilePath = drawingInfo.ImageSourcePath;
            // Saved image stamps stay editable.
            info.ReadOnly = false;
            // Only the fill transparency is set; an image stamp has no stroke here.
            info.TransFill = CDtDataConvertCommon.ConvertToTransparency(drawingInfo.Opacity);
            // StampID is carried so the load path can link the image back to its stamp.
            info.StampID = drawingInfo.StampID;
            return result;
        }
        #endregion

        #region makeTextStampAnnotationInfo メソッド

        /// <summary>
        /// テキストスタンプ注釈情報を生成する
        /// </summary>
        /// <param name="i_drawingInfo">注釈図形情報</param>
        /// <returns>注釈情報</returns>
        private static CDtAbstractAnnotationInfo makeTextStampAnnotationInfo(CDtAbstractAnnotationDrawingInfo i_drawingInfo)
        {
            // Date stamps and V410 text stamps must be CDtStampAnnotationDrawingInfo.
            CDtStampAnnotationDrawingInfo stampAnnotationDrawingInfo = i_drawingInfo as CDtStampAnnotationDrawingInfo;

            // Horizontal is the default; only the vertical V410 type changes it.
            DtTextStampDirection direction = DtTextStampDirection.Horizontal;
            // Stays null for horizontal and date stamps, which need no vertical default font.
            string verticalDefaultFontName = null;

            // Only the vertical V410 type changes direction and font.
            switch (i_drawingInfo.AnnotationType)
            {
                case AnnotationTypes.VerticalTextStampV410:
                    direction = DtTextStampDirection.Vertical;
                    // The font name comes from an application resource with @ put in front.
                    // FindResource throws when the resource key cannot be found.
                    verticalDefaultFontName = "@" + Application.Current.FindResource("GL_ANO_1003_0011");
                    break;
                default:
                    // nop
                    break;
            }

            // A layout already stored on the drawing info is used as it is, without a fresh
            // layout.
            CDtTextStampInfo textStampInfo = null;
            if (stampAnnotationDrawingInfo.TextStampInfo != null)
            {
                textStampInfo = stampAnnotationDrawingInfo.TextStampInfo;
            }
            else
            {
                // With no stored layout, one is computed now from the blocks, direction and font.
                textStampInfo = GetTextStampInfo(direction, stampAnnotationDrawingInfo, verticalDefaultFontName);
            }

            // The overload below builds the stamp from the drawing info and the chosen layout.
            return makeTextStampAnnotationInfo(stampAnnotationDrawingInfo, textStampInfo, verticalDefaultFontName);
        }

        /// <summary>
        /// テキストスタンプ注釈情報を生成する
        /// </summary>
        /// <param name="i_textStampDrawingInfo">テキストスタンプ図形情報</param>
        /// <param name="i_textStampInfo">テキスト配置情報</param>
        /// <param name="i_verticalDefaultFontName">縦書きスタンプ用デフォルトフォント名</param>
        /// <returns>結果</returns>
        private static CDtAbstractAnnotationInfo makeTextStampAnnotationInfo(CDtStampAnnotationDrawingInfo i_textStampDrawingInfo, CDtTextStampInfo i_textStampInfo, string i_verticalDefaultFontName)
        {
            // The type is kept so date, horizontal and vertical stamps stay apart after saving.
            CDtAbstractAnnotationInfo result = new CDtStampAnnotationInfo(i_textStampDrawingInfo.AnnotationType);

            CDtStampAnnotationInfo info = result as CDtStampAnnotationInfo;

            // 90度・270度回転の場合は幅と高さを入れ替える
            if ((i_textStampDrawingInfo.RotateAngle == 90.0) || (i_textStampDrawingInfo.RotateAngle == 270.0))
            {
                // The layout's StampSize is swapped at 90 and 270 degrees: a 100 by 40 layout
                // becomes a 40 by 100 ExternalRect.
                info.ExternalRect = new Rect(i_textStampDrawingInfo.X, i_textStampDrawingInfo.Y, i_textStampInfo.StampSize.Height, i_textStampInfo.StampSize.Width);
            }
            else
            {
                // At other angles, 180 among them, the layout size is used as it is.
                info.ExternalRect = new Rect(i_textStampDrawingInfo.X, i_textStampDrawingInfo.Y, i_textStampInfo.StampSize.Width, i_textStampInfo.StampSize.Height);
            }

            // The rotation is stored apart so the load path can swap sizes back.
            info.DrawRotateAngle = i_textStampDrawingInfo.RotateAngle;
            info.Author = i_textStampDrawingInfo.Author;

            info.StrokeColor24Bit = CDtDataConvertCommon.ConvertToRGBColor(i_textStampDrawingInfo.ShapeSettings.LineColor);
            // A transparent fill is stored as int.MinValue.
            info.FillColor24Bit = convertToRGBColor(i_textStampDrawingInfo.ShapeSettings.FillColor);
            info.TransStroke = CDtDataConvertCommon.ConvertToTransparency(i_textStampDrawingInfo.Opacity);
            info.TransFill = CDtDataConvertCommon.ConvertToTransparency(i_textStampDrawingInfo.Opacity);
            // StampID links the annotation to the stamp definition it was made from.
            info.StampID = i_textStampDrawingInfo.StampID;
            // テキストスタンプ情報を描画・PDF書き込み用の物に変換
            toPDFTextStampInfo(i_textStampDrawingInfo, i_textStampInfo, i_verticalDefaultFontName, info.PDFTextStampInfo);

            // 座標は回転していない時の座標で統一する
            if ((i_textStampDrawingInfo.RotateAngle == 90.0) || (i_textStampDrawingInfo.RotateAngle == 270.0))
            {
                // OriginalRect uses the drawing info's own Width and Height, not the layout size,
                // swapped in the same way at 90 and 270 degrees.
                info.OriginalRect = new Rect(i_textStampDrawingInfo.X, i_textStampDrawingInfo.Y, i_textStampDrawingInfo.Height, i_textStampDrawingInfo.Width);
            }
            else
            {
                info.OriginalRect = new Rect(i_textStampDrawingInfo.X, i_textStampDrawingInfo.Y, i_textStampDrawingInfo.Width, i_textStampDrawingInfo.Height);
            }

            // Box type, border width and stamp style exist only on the text-stamp subclass; date
            // stamps skip this block.
            CDtTextStampAnnotationDrawingInfo textStampAnnotationDrawingInfo = i_textStampDrawingInfo as CDtTextStampAnnotationDrawingInfo;
            if (textStampAnnotationDrawingInfo != null)
            {
                // The box type is saved as the circumference figure type and read back into
                // StampBoxType on load.
                info.CircumFigureType = textStampAnnotationDrawingInfo.StampBoxType;

                // 外枠の線の太さをポイント単位で
                info.BorderlineWidth = CDtDataConvertCommon.ConvertDevPixelToPoint(i_textStampInfo.LineThicknessPx);
                // The stamp style is stored so isUseBlock can decide on load which blocks are in
                // use.
                info.StampStyle = textStampAnnotationDrawingInfo.StampType;
            }

            // デフォルト実線で
            info.BorderlineStyle = LineTypes.Solid;

            // 日付詳細設定
            info.DateDetailSettings.Culture = i_textStampDrawingInfo.DatePatternCulture;
            // Calendar info, calendar type, format, fixed time and the AM and PM designators are
            // stored so a date stamp redraws its date the same way.
            info.DateDetailSettings.CalendarInfo = i_textStampDrawingInfo.DatePatternCalendarInfo;
            info.DateDetailSettings.CalendarType = i_textStampDrawingInfo.DatePatternCalendarType;
            info.DateDetailSettings.Format = i_textStampDrawingInfo.DatePatternFormat;
            info.DateDetailSettings.FixedTime = i_textStampDrawingInfo.FixedTime;
            // IsFixedTime is stored so the date can stay fixed on load instead of following the
            // clock.
            info.DateDetailSettings.IsFixedTime = i_textStampDrawingInfo.IsFixedTime;
            info.DateDetailSettings.AM = i_textStampDrawingInfo.AMDesignator;
            info.DateDetailSettings.PM = i_textStampDrawingInfo.PMDesignator;

            // Returns the stamp annotation with geometry, box, text layout and date settings.
            return result;
        }

        /// <summary>
        /// ブロック情報を使うかをブロックスタイルから取得する
        /// </summary>
        /// <param name="i_stampStyle">スタンプスタイル</param>
        /// <param name="i_blockInfo">確定情報</param>
        /// <returns>使うか</returns>
        private static bool isUseBlock(DtStampStyles i_stampStyle, CDtPDFTextStampBlockInfo i_blockInfo)
        {
            // False unless one of the rules below marks the block as used.
            bool result = false;
            // For the SimpleDate and Name styles every block counts as used, whatever its text or
            // font.
            if (i_stampStyle == DtStampStyles.SimpleDate || i_stampStyle == DtStampStyles.Name)
            {
                // テキストブロック、単体の場合、有効
                result = true;
            }
            else if (i_blockInfo.BlockType != DtBlockType.None)
            {
                // For other styles, a block typed None is never used. Otherwise it is used
                // when it has text, or when its font settings have a non-empty name and a size
                // above zero.
                if (!string.IsNullOrEmpty(i_blockInfo.Text))
                {
                    // 日付・テキストで文字列が入っていれば有効
                    result = true;
                }
                else if (i_blockInfo.TextFontSettings != null && !string.IsNullOrEmpty(i_blockInfo.TextFontSettings.FontName) && 0 < i_blockInfo.TextFontSettings.FontSize)
                {
                    // それ以外はフォント設定が正しく取れていれば有効
                    result = true;
                }
            }
            // The load path copies this result into each drawing block's IsUse.
            return result;
        }
        #endregion

        #region makeTemporaryESealAnnotationInfo メソッド

        /// <summary>
        /// 電子印鑑注釈情報を生成する
        /// </summary>
        /// <param name="i_drawingInfo">注釈図形情報</param>
        /// <returns>注釈情報</returns>
        private static CDtAbstractAnnotationInfo makeTemporaryESealAnnotationInfo(CDtAbstractAnnotationDrawingInfo i_drawingInfo)
        {
            // The drawing type is ESeal here; the stored type is changed below only for temporary
            // seals.
            CDtAbstractAnnotationInfo result = new CDtStampAnnotationInfo(i_drawingInfo.AnnotationType);

            CDtStampAnnotationInfo info = result as CDtStampAnnotationInfo;
            // The drawing must be a CDtESealAnnotationDrawingInfo, which holds IsTemporary and the
            // image path.
            CDtESealAnnotationDrawingInfo drawingInfo = i_drawingInfo as CDtESealAnnotationDrawingInfo;

            // 暫定版の場合は暫定版電子印鑑として保存する
            if (drawingInfo.IsTemporary)
            {
                // Otherwise AppAnnotationType stays as the constructor set it from the drawing
                // type.
                info.AppAnnotationType = AnnotationTypes.TemporaryESeal;
            }

            info.ExternalRect = new Rect(drawingInfo.X, drawingInfo.Y, drawingInfo.Width, drawingInfo.Height);
            info.DrawRotateAngle = drawingInfo.RotateAngle;
            info.Author = drawingInfo.Author;
            // The seal image is stored by path in the same field image stamps use.
            info.LogoFilePath = drawingInfo.ImageSourcePath;
            info.ReadOnly = false;
            // Transparency is computed straight as 1 minus Opacity; for example an opacity of 0.8
            // gives 0.2.
            info.TransFill = 1 - drawingInfo.Opacity;
            // Returns the seal annotation with rect, image path and transparency.
            return result;
        }
        #endregion

        #region makeManuscriptTextAnnotationInfo メソッド

        #region 手書き文字注釈情報の生成

        /// <summary>
        /// 手書き文字注釈情報を生成する
        /// </summary>
        /// <param name="i_drawingInfo">注釈図形情報</param>
        /// <returns>注釈情報</returns>
        private static CDtAbstractAnnotationInfo makeManuscriptTextAnnotationInfo(CDtAbstractAnnotationDrawingInfo i_drawingInfo)
        {
            // The type argument tells highlight, underline, strike-through and text note apart.
            CDtAbstractAnnotationInfo result = new CDtManuscriptTextAnnotationInfo(i_drawingInfo.AnnotationType);

            // All four markup types must be CDtManuscriptTextAnnotationDrawingInfo, since
            // SelectionSettings is read below.
            CDtManuscriptTextAnnotationDrawingInfo drawingInfo = i_drawingInfo as CDtManuscriptTextAnnotationDrawingInfo;
            CDtManuscriptTextAnnotationInfo info = result as CDtManuscriptTextAnnotationInfo;

            // Markups have no rectangle of their own here; their position comes only from the
            // quads set below.
            info.Author = drawingInfo.Author;
            // Highlight and text note marks store their fill color, while underline and strike-through
            // marks store their line color. Any other type leaves Color and Transparency at their
            // defaults.
            switch (i_drawingInfo.AnnotationType)
            {
                case AnnotationTypes.TextNote:
                case AnnotationTypes.Highlight:
                    info.Color = CDtDataConvertCommon.ConvertToRGBColor(drawingInfo.ShapeSettings.FillColor);
                    info.Transparency = CDtDataConvertCommon.ConvertToTransparency(drawingInfo.Opacity);
                    break;
                case AnnotationTypes.Underline:
                case AnnotationTypes.Strikethrough:
                    info.Color = CDtDataConvertCommon.ConvertToRGBColor(drawingInfo.ShapeSettings.LineColor);
                    info.Transparency = CDtDataConvertCommon.ConvertToTransparency(drawingInfo.Opacity);
                    break;
                default:
                    // nop
                    break;
            }

            // The quads and text from the selection define where the markup is drawn;
            // ConvertToPopupInfo later anchors the popup to the first quad.
            info.SetManuscriptTextInfoList(drawingInfo.SelectionSettings.GetManuscriptTextInfo());
            // Returns the markup annotation with color, transparency and quads.
            return result;
        }
        #endregion

        #endregion

        #region makeUnknownAnnotationInfo メソッド

        /// <summary>
        /// 不明な注釈情報を生成する
        /// </summary>
        /// <param name="i_drawingInfo">注釈図形情報</param>
        /// <returns>注釈情報</returns>
        private static CDtAbstractAnnotationInfo makeUnknownAnnotationInfo(CDtAbstractAnnotationDrawingInfo i_drawingInfo)
        {
            // Unknown annotations keep only their place, rotation and author; no other data is
            // carried over here.
            CDtAbstractAnnotationInfo result = new CDtUnknownAnnotationInfo(i_drawingInfo.AnnotationType);

            CDtUnknownAnnotationInfo info = result as CDtUnknownAnnotationInfo;
            // The drawing must be a CDtUnknownAnnotationDrawingInfo.
            CDtUnknownAnnotationDrawingInfo drawingInfo = i_drawingInfo as CDtUnknownAnnotationDrawingInfo;

            info.ExternalRect = new Rect(drawingInfo.X, drawingInfo.Y, drawingInfo.Width, drawingInfo.Height);
            info.DrawRotateAngle = drawingInfo.RotateAngle;
            info.Author = drawingInfo.Author;

            // Returns the minimal unknown annotation.
            return result;
        }
        #endregion

        #region convertToRGBColor メソッド

        /// <summary>
        /// ブラシからRGB値への変換
        /// </summary>
        /// <param name="i_color">ブラシ色</param>
        /// <returns>RGB値、透明の場合int.MinValue</returns>
        private static int convertToRGBColor(SolidColorBrush i_color)
        {
            // int.MinValue is the sentinel for transparent; convertToSolidColorBrush turns it back
            // into a transparent brush.
            int result = int.MinValue;

            try
            {
                // Only a color equal to Colors.Transparent (white with zero alpha) maps to the
                // sentinel; another zero-alpha color such as black at alpha 0 is converted as an
                // ordinary RGB value.
                if (!i_color.Color.Equals(Colors.Transparent))
                {
                    result = CDtDataConvertCommon.ConvertToRGBColor(i_color);
                }
            }
            catch (Exception ex)
            {
                // Errors, including a null brush, are logged and then rethrown with throw, which
                // keeps the original stack trace.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }

            // Returns a 24-bit RGB value, or int.MinValue for a transparent brush.
            return result;
        }
        #endregion

        #region convertToSolidColorBrush メソッド

        /// <summary>
        /// RGB値からブラシへの変換
        /// </summary>
        /// <param name="i_rgbColor">RGB値</param>
        /// <returns>ブラシ色、int.MinValueの場合Colors.Transparent</returns>
        private static SolidColorBrush convertToSolidColorBrush(int i_rgbColor)
        {
            // A new brush is made on each call.
            SolidColorBrush result = null;

            try
            {
                // Reverses the sentinel from convertToRGBColor, so a transparent fill round-trips
                // as transparent.
                if (i_rgbColor == int.MinValue)
                {
                    result = new SolidColorBrush(Colors.Transparent);
                }
                else
                {
                    // Any other value is converted by the shared helper into a color.
                    result = new SolidColorBrush(CDtDataConvertCommon.ConvertToColor(i_rgbColor));
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and rethrown unchanged.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }

            // Returns a new solid brush for the stored color.
            return result;
        }
        #endregion

        #region toPDFTextStampInfo メソッド

        /// <summary>
        /// コンテンツテキストスタンプ情報を描画・書き込み用のテキストスタンプ情報に変換する
        /// </summary>
        /// <param name="i_drawingInfo">第１引数：コンテンツテキストスタンプ情報</param>
        /// <param name="i_textStampInfo">第２引数：テキストを配置確定した確定情報</param>
        /// <param name="i_verticalDefaultFontName">縦書きスタンプ用デフォルトフォント名</param>
        /// <param name="io_stampAnnotationInfo">第３引数：書き込み用スタンプ情報</param>
        private static void toPDFTextStampInfo(
            CDtAbstractAnnotationDrawingInfo i_drawingInfo,
            CDtTextStampInfo i_textStampInfo,
            string i_verticalDefaultFontName,
            CDtPDFTextStampInfo io_stampAnnotationInfo)
        {
            // Both the date stamp and the text stamp path pass a stamp drawing info, so this cast
            // is relied on without a check.
            var stampAnnotationDrawingInfo = i_drawingInfo as CDtStampAnnotationDrawingInfo;
            // Null for plain stamp drawing infos; the padding and corner radius steps at the end
            // are then skipped.
            var textStampDrawingInfo = stampAnnotationDrawingInfo as CDtTextStampAnnotationDrawingInfo;
            // The block list is cleared so a second conversion into the same object does not add
            // duplicate blocks.
            io_stampAnnotationInfo.BlockTextInfoList.Clear();
            // Page-based copies of the layout's text boxes, keyed by the layout's own box. The
            // layout may be the one stored on the drawing info, so it is left as it is.
            var pageTextBoxInfos = new Dictionary<CDtTextStampTextBoxInfo, CDtTextStampTextBoxInfo>();
            // The same validity rule as GetTextStampInfo, so index positions here match the
            // layout's BlockInfoList.
            Collection<bool> isValid = evaluationIsValid(stampAnnotationDrawingInfo);
            // A list that runs side by side with the output blocks: one entry per index, null
            // where a block is not valid or has no drawing block. The second pass reads it by the
            // same index.
            List<CDtPDFTextBoxFontSettings> fontSetting = new List<CDtPDFTextBoxFontSettings>();

            // Builds one output block per validity entry, in order.
            for (int index = 0; index < isValid.Count; index++)
            {
                // A block starts typed None and only gets a real type when its drawing block is in
                // use.
                CDtPDFTextStampBlockInfo stampInfo = new CDtPDFTextStampBlockInfo();
                stampInfo.BlockType = DtBlockType.None;
                CDtPDFTextBoxFontSettings confirmFontSetting = null;

                // A valid block whose index has no matching drawing block is still added, but with
                // BlockType None and a null font setting.
                if (isValid[index] == true)
                {
                    // フォント情報が渡されているかつ確定情報が存在
                    if (index < stampAnnotationDrawingInfo.BlockInfoList.Count)
                    {
                        // 比較用の値
                        var stampBlockInfo = stampAnnotationDrawingInfo.BlockInfoList[index];
                        // A null IsUse counts as not in use.
                        bool isUse = (stampBlockInfo.IsUse == true);

                        // 有効化されている場合のみブロック種類を設定
                        stampInfo.BlockType = isUse == false ? DtBlockType.None : stampBlockInfo.BlockType;

                        // フレーム座標補正用
                        foreach (var layoutTextBoxInfo in i_textStampInfo.BlockInfoList[index].TextBoxInfo)
                        {
                            // The text box objects belong to i_textStampInfo, which a later save
                            // converts again. A copy is made page-based here and added to the
                            // output list instead.
                            var textBoxInfo = new CDtTextStampTextBoxInfo() { Text = layoutTextBoxInfo.Text, TextRect = layoutTextBoxInfo.TextRect, VerticalTextPositionGap = layoutTextBoxInfo.VerticalTextPositionGap };
                            // Records which copy belongs to which layout box, so the second pass
                            // can find the page-based rect.
                            pageTextBoxInfos[layoutTextBoxInfo] = textBoxInfo;
                            // Unrotated stamps only need a shift by the stamp's origin: a text
                            // rect at (5, 3) in a stamp at (100, 200) becomes (105, 203).
                            if (i_drawingInfo.RotateAngle == 0)
                            {
                                // 回転していない場合はリサイズ影響のみ
                                textBoxInfo.TextRect = new Rect(
                                    textBoxInfo.TextRect.X + i_drawingInfo.X,
                                    textBoxInfo.TextRect.Y + i_drawingInfo.Y,
                                    textBoxInfo.TextRect.Width,
                                    textBoxInfo.TextRect.Height);
                            }
                            else
                            {
                                // 回転していた場合はスタンプ矩形起点で座標系を調整
                                var beseRect = new Rect(
                                    i_drawingInfo.X,
                                    i_drawingInfo.Y,
                                    i_drawingInfo.Width,
                                    i_drawingInfo.Height);

                                // adjustTextStampRect remaps the rect for 90, 180 and 270 degrees;
                                // at any other nonzero angle it returns the rect unchanged.
                                textBoxInfo.TextRect = adjustTextStampRect(textBoxInfo.TextRect, beseRect, i_drawingInfo.RotateAngle);
                            }

                            // The page-based copy, not the layout's own box, goes into the output
                            // block.
                            stampInfo.TextBoxInfoList.Add(textBoxInfo);
                        }

                        // ブロック情報の有効無効にかかわらずフォント情報を入れる
                        var confvertFontSetting = stampBlockInfo.TextProperty.Clone();

                        // Font settings are filled in even when the block is not in use, so its
                        // style is kept for later editing.
                        confirmFontSetting = new CDtPDFTextBoxFontSettings();
                        confirmFontSetting.Color = CDtDataConvertCommon.ConvertToRGBColor(confvertFontSetting.FontColor);
                        confirmFontSetting.FontFamily = confvertFontSetting.FontFamily;
                        confirmFontSetting.FontName = confvertFontSetting.FontName;
                        // The size is the one the layout chose for the block, not the size
                        // requested on the drawing block.
                        confirmFontSetting.FontSize = i_textStampInfo.BlockInfoList[index].OutputFontSize;
                        confirmFontSetting.FontStretch = confvertFontSetting.FontStretch;
                        confirmFontSetting.FontStyle = confvertFontSetting.FontStyle;
                        confirmFontSetting.FontWeight = confvertFontSetting.FontWeight;
                        confirmFontSetting.IsBold = confvertFontSetting.IsBold;
                        confirmFontSetting.IsItalic = confvertFontSetting.IsItalic;
                        confirmFontSetting.IsStrikethrough = confvertFontSetting.IsStrikethrough;
                        confirmFontSetting.IsUnderline = confvertFontSetting.IsUnderline;
                        // All blocks take their transparency from the stamp's Opacity.
                        confirmFontSetting.Transparency = CDtDataConvertCommon.ConvertToTransparency(stampAnnotationDrawingInfo.Opacity);
                        stampInfo.TextFontSettings = confirmFontSetting;

                        stampInfo.TextStampAlignment = stampBlockInfo.TextAlignment;
                        // The cast truncates toward zero.
                        stampInfo.LineSpacing = (int)stampBlockInfo.LineSpacing;
                    }

                    // A valid block is added even without a matching drawing block, in which case
                    // it stays typed None and its font setting entry is null.
                    io_stampAnnotationInfo.BlockTextInfoList.Add(stampInfo);
                    fontSetting.Add(confirmFontSetting);
                }
                else
                {
                    // Invalid blocks get an empty font settings object in the output, while their
                    // entry in the side list stays null.
                    stampInfo.TextFontSettings = new CDtPDFTextBoxFontSettings();
                    io_stampAnnotationInfo.BlockTextInfoList.Add(stampInfo);
                    fontSetting.Add(confirmFontSetting);
                }
            }

            // The border rect comes from the layout and is relative to the stamp.
            io_stampAnnotationInfo.BorderRect = i_textStampInfo.BorderRect;
            if (i_drawingInfo.RotateAngle != 0)
            {
                // For rotated stamps the border is remapped inside a base rect at the origin sized
                // by StampSize, so it stays relative to the stamp and is not shifted by the
                // stamp's position.
                io_stampAnnotationInfo.BorderRect = getAnnotationInfoRotateBorderRect(i_textStampInfo, io_stampAnnotationInfo.BorderRect, i_drawingInfo.RotateAngle);
            }

            // Second pass: each text box of each layout block that has a matching drawing block
            // becomes one or more PDF text entries.
            for (int i = 0; i < i_textStampInfo.BlockInfoList.Count; i++)
            {
                if (i < stampAnnotationDrawingInfo.BlockInfoList.Count)
                {
                    CDtTextStampBlockInfo blockInfoList = i_textStampInfo.BlockInfoList[i];
                    for (int j = 0; j < blockInfoList.TextBoxInfo.Count; j++)
                    {
                        CDtTextStampTextBoxInfo temp;
                        // Boxes with no page-based copy (from blocks skipped in the first pass)
                        // fall back to the layout's own box.
                        if (!pageTextBoxInfos.TryGetValue(blockInfoList.TextBoxInfo[j], out temp))
                        {
                            temp = blockInfoList.TextBoxInfo[j];
                        }
                        Rect textRect = Rect.Empty;
                        // The page-based copy made above is used, whose rect has already been
                        // remapped for rotation. At 90 and 270, width and height are swapped back
                        // to the unrotated extents before the PDF text info is built.
                        if ((i_drawingInfo.RotateAngle == 90.0) || (i_drawingInfo.RotateAngle == 270.0))
                        {
                            // For example a remapped rect of 10 by 30 at 90 degrees is passed on
                            // as 30 by 10.
                            textRect = new Rect(temp.TextRect.X, temp.TextRect.Y, temp.TextRect.Height, temp.TextRect.Width);
                        }
                        else
                        {
                            textRect = new Rect(temp.TextRect.X, temp.TextRect.Y, temp.TextRect.Width, temp.TextRect.Height);
                        }

                        var blockInfo = new CDtPDFTextBoxSettings();

                        // Null when no drawing block has text properties.
                        System.Globalization.CultureInfo cultureInfo = null;

                        // 先頭にカルチャ情報があればそれを入れる
                        foreach (var item in stampAnnotationDrawingInfo.BlockInfoList)
                        {
                            if (item.TextProperty != null)
                            {
                                // The culture is taken from the first drawing block with text
                                // properties and used for every text box.
                                cultureInfo = item.TextProperty.CultureInfo;
                                break;
                            }
                        }

                        blockInfo.Text = temp.Text;
                        blockInfo.CultureInfo = cultureInfo;
                        // May be null for blocks that were not valid in the first pass.
                        blockInfo.TextFontSettings = fontSetting[i];

                        // 矩形ごとにPDFTextInfo情報を挿入する
                        foreach (var pdfInfo in CDtPDFTextInfoAnalyzer.GetPDFTextInfo(stampAnnotationDrawingInfo.AnnotationType, textRect, blockInfo, null, i_verticalDefaultFontName, temp.VerticalTextPositionGap))
                        {
                            // All entries made from the same text box share its index within the
                            // block.
                            pdfInfo.LineCount = j;

                            // Entries are added in block order, then text box order.
                            io_stampAnnotationInfo.PDFTextInfoList.Add(pdfInfo);
                        }
                    }
                }
            }


            // Separators are rebuilt from the layout on each call.
            io_stampAnnotationInfo.SeparatorInfo.Clear();
            foreach (var item in i_textStampInfo.SeparatorInfoList)
            {
                // Separator points are moved by the stamp's X and Y only; rotation is not applied
                // to them. A moved copy is added, so the items of i_textStampInfo stay as laid out.
                io_stampAnnotationInfo.SeparatorInfo.Add(new CDtTextStampSeparatorInfo(
                    new Point(item.Start.X + i_drawingInfo.X, item.Start.Y + i_drawingInfo.Y),
                    new Point(item.End.X + i_drawingInfo.X, item.End.Y + i_drawingInfo.Y)));
            }

            // Padding is copied only for text stamps; the method does nothing when the cast above
            // gave null.
            setOffsetAdjustment(textStampDrawingInfo, io_stampAnnotationInfo);

            if (textStampDrawingInfo != null)
            {
                // Only text stamps get a corner radius.
                double radius = 0;
                // The shorter side of the border sets the radius: a border of 80 by 30 with
                // RoundRatio 0.2 gives 6, used for both radii.
                if (io_stampAnnotationInfo.BorderRect.Width < io_stampAnnotationInfo.BorderRect.Height)
                {
                    radius = io_stampAnnotationInfo.BorderRect.Width * textStampDrawingInfo.RoundRatio;
                }
                else
                {
                    radius = io_stampAnnotationInfo.BorderRect.Height * textStampDrawingInfo.RoundRatio;
                }

                // Equal horizontal and vertical radii give round corners.
                io_stampAnnotationInfo.SquareRadius = new CDtSquareRadius(radius, radius);
            }
        }

        #endregion

        /// <summary>
        /// 回転を考慮した外枠の座標を取得する
        /// </summary>
        /// <param name="i_textStampInfo">スタンプ情報</param>
        /// <param name="i_borderRectBefore">元の座標</param>
        /// <param name="i_rotateAngle">回転角度</param>
        /// <returns>長方形の座標</returns>
        private static Rect getAnnotationInfoRotateBorderRect(CDtTextStampInfo i_textStampInfo, Rect i_borderRectBefore, double i_rotateAngle)
        {
            // The base rect sits at the origin, so the result stays relative to the stamp.
            Rect contentStampRect = Rect.Empty;
            if ((i_rotateAngle == 90.0) || (i_rotateAngle == 270.0))
            {
                // At 90 and 270 degrees StampSize is swapped: 100 by 40 becomes a base of 40 by
                // 100.
                contentStampRect = new Rect(0, 0, i_textStampInfo.StampSize.Height, i_textStampInfo.StampSize.Width);
            }
            else
            {
                contentStampRect = new Rect(0, 0, i_textStampInfo.StampSize.Width, i_textStampInfo.StampSize.Height);
            }

            // The border is remapped inside that base by the same rule used for text boxes.
            return adjustTextStampRect(i_borderRectBefore, contentStampRect, i_rotateAngle);
        }

        /// <summary>
        /// ブロックの有効状態を評価する
        /// </summary>
        /// <param name="i_stampAnnotationDrawingInfo">注釈図形情報</param>
        /// <returns>ブロックごとの有効状態</returns>
        private static Collection<bool> evaluationIsValid(CDtStampAnnotationDrawingInfo i_stampAnnotationDrawingInfo)
        {
            // One entry per drawing block, in order.
            List<bool> isUse = new List<bool>();

            foreach (var item in i_stampAnnotationDrawingInfo.BlockInfoList)
            {
                // A null IsUse counts as false.
                isUse.Add(item.IsUse == true);
            }
           // The shared helper decides which blocks are valid; its count sets how many blocks both
           // stamp methods build, and it may differ from the drawing block count.
           return CDtAnnotationCommon.EvaluationIsValid(isUse);
        }

        /// <summary>
        /// オフセット情報
        /// </summary>
        /// <param name="i_drawingInfo">図形情報</param>
        /// <param name="io_pdfTextStampInfo">PDFスタンプ情報</param>
        private static void setOffsetAdjustment(CDtTextStampAnnotationDrawingInfo i_drawingInfo, CDtPDFTextStampInfo io_pdfTextStampInfo)
        {
            // Date stamps pass null and keep whatever OffsetAdjustment the PDF stamp info already
            // has.
            if (i_drawingInfo != null)
            {
                // X carries the left-right padding and Y the top-bottom padding; the load path
                // reads them back in that order.
                CDtOffsetAdjustment offsetAdjustment = new CDtOffsetAdjustment(i_drawingInfo.PaddingLeftRight, i_drawingInfo.PaddingTopBottom);

                io_pdfTextStampInfo.OffsetAdjustment = offsetAdjustment;
            }
        }

        #region toPDFRichTextData メソッド

        /// <summary>
        /// リッチテキストデータをPDF用リッチテキストデータに変換する
        /// </summary>
        /// <param name="i_richText">リッチテキスト情報</param>
        /// <param name="i_rect">位置情報</param>
        /// <param name="i_annotationType">注釈情報タイプ</param>
        /// <param name="i_InvalidFlag">無効テキストプロパティフラグ</param>
        /// <param name="i_opacity">不透明度</param>
        /// <param name="o_pdfRichTextData">PDF用リッチテキスト情報</param>
        private static void toPDFRichTextData(CDtRichTextInfo i_richText, Rect i_rect, AnnotationTypes i_annotationType, DtInvalidTextPropertyFlags i_InvalidFlag, double i_opacity, CDtPDFRichTextData o_pdfRichTextData)
        {
            // Fills the given PDF rich text object in place.
            o_pdfRichTextData.AnnotationType = i_annotationType;
            // The rect is copied into a new Rect, so the PDF data has its own value.
            o_pdfRichTextData.AnnotationRect = new Rect(i_rect.X, i_rect.Y, i_rect.Width, i_rect.Height);
            // The culture is carried so the text is shaped the same on load.
            o_pdfRichTextData.CultureInfo = i_richText.CulutureInfo;
            // The flags record which text properties are marked invalid for this text.
            o_pdfRichTextData.InvalidTextProperty = i_InvalidFlag;

            // Baseline points are shifted by the rect's top-left, turning box-relative positions
            // into page positions.
            foreach (CDtPDFTextInfo textDrawInfo in i_richText.TextDrawInfoList)
            {
                textDrawInfo.BaselineStart.Offset(i_rect.Left, i_rect.Top);
                textDrawInfo.BaselineEnd.Offset(i_rect.Left, i_rect.Top);
                o_pdfRichTextData.PdfTextInfoList.Add(textDrawInfo);
            }

            // Underline and strike-through line boxes are shifted by the same offset.
            foreach (CDtTextOptionalLineInfo optionalLineInfo in i_richText.OptionalLineInfoList)
            {
                optionalLineInfo.OuterRectangle.Offset(i_rect.Left, i_rect.Top);
                o_pdfRichTextData.OptionalLineInfoList.Add(optionalLineInfo);
            }

            // Paragraphs are converted one by one with the annotation's opacity applied to every
            // run.
            foreach (var paragraphInfo in i_richText.ParagraphList)
            {
                var pdfParagraph = convertPDFRichTextParagraphData(paragraphInfo, i_opacity);
                o_pdfRichTextData.ParagraphDataList.Add(pdfParagraph);
            }
        }

        /// <summary>
        /// リッチテキスト段落情報を取る
        /// </summary>
        /// <param name="i_paragraphInfo">リッチテキスト段落情報</param>
        /// <param name="i_opacity">不透明度</param>
        /// <returns>リッチテキスト段落情報</returns>
        private static CDtPDFRichTextParagraphData convertPDFRichTextParagraphData(CDtRichTextParagraphInfo i_paragraphInfo, double i_opacity)
        {
            // One PDF paragraph per editor paragraph.
            var pdfParagraphData = new CDtPDFRichTextParagraphData();
            // The WPF alignment is mapped to the PDF-side horizontal alignment.
            pdfParagraphData.Alignment = ConvertDtHorizontalAlignment(i_paragraphInfo.TextAlignment);
            // The stored line height is read back on load as a fixed 1, not from this value.
            pdfParagraphData.LineHeight = i_paragraphInfo.LineHeight;
            // Runs keep their order within the paragraph.
            foreach (var runInfo in i_paragraphInfo.RunList)
            {
                var pdfRunData = convertPDFRichTextRunData(runInfo, i_opacity);
                pdfParagraphData.RunDataList.Add(pdfRunData);
            }

            // Returns the converted paragraph with its runs.
            return pdfParagraphData;
        }

        /// <summary>
        /// リッチテキスト詳細行情報を取る
        /// </summary>
        /// <param name="i_runInfo">リッチテキスト詳細行情報</param>
        /// <param name="i_opacity">不透明度</param>
        /// <returns>リッチテキスト詳細行情報</returns>
        private static CDtPDFRichTextRunData convertPDFRichTextRunData(CDtRichTextRunInfo i_runInfo, double i_opacity)
        {
            // One PDF run per editor run.
            var pdfRunData = new CDtPDFRichTextRunData();
            pdfRunData.Text = i_runInfo.Text;
            // Font settings are written into the run's existing FontSettings object.
            toRDFRichTextFontSettings(i_runInfo.FontSettings, i_opacity, pdfRunData.FontSettings);
            // Returns the run with its text and fonts.
            return pdfRunData;
        }

        /// <summary>
        /// リッチテキストフォント設定情報をPDF用リッチテキストフォント設定情報に変換する
        /// </summary>
        /// <param name="i_fontSettings">テキストフォント設定情報</param>
        /// <param name="i_opacity">不透明度</param>
        /// <param name="o_pdfFontSettings">PDF用テキストフォント設定情報</param>
        private static void toRDFRichTextFontSettings(CDtRichTextFontSettingsInfo i_fontSettings, double i_opacity, CDtPDFFontSettings o_pdfFontSettings)
        {
            // Name, size, style flags and color are copied; font family, stretch, style and weight
            // are not carried over.
            o_pdfFontSettings.FontName = i_fontSettings.FontName;
            o_pdfFontSettings.FontSize = i_fontSettings.FontSize;
            o_pdfFontSettings.IsBold = i_fontSettings.IsBold;
            o_pdfFontSettings.IsItalic = i_fontSettings.IsItalic;
            o_pdfFontSettings.IsUnderline = i_fontSettings.IsUnderline;
            o_pdfFontSettings.IsStrikethrough = i_fontSettings.IsStrikethrough;
            // Each run keeps its own color.
            o_pdfFontSettings.Color = CDtDataConvertCommon.ConvertToRGBColor(i_fontSettings.FontColor);
            // Transparency comes from the opacity passed in, not from the run.
            o_pdfFontSettings.Transparency = CDtDataConvertCommon.ConvertToTransparency(i_opacity);
        }
        #endregion

        #region makeSquareAnnotationDrawingInfo メソッド

        /// <summary>
        /// 四角図形注釈描画情報を生成する
        /// </summary>
        /// <param name="i_annotationInfo">注釈情報</param>
        /// <returns>注釈描画情報</returns>
        private static CDtAbstractAnnotationDrawingInfo makeSquareAnnotationDrawingInfo(CDtAbstractAnnotationInfo i_annotationInfo)
        {
            // The drawing info is built from the stored editor type and the annotation ID.
            CDtAbstractAnnotationDrawingInfo result = new CDtShapeAnnotationDrawingInfo(i_annotationInfo.AppAnnotationType, i_annotationInfo.AnnotationID);
            CDtShapeAnnotationDrawingInfo drawingInfo = result as CDtShapeAnnotationDrawingInfo;
            CDtSquareAnnotationInfo info = i_annotationInfo as CDtSquareAnnotationInfo;

            // ShapeSettings must exist before its fields are set below.
            drawingInfo.ShapeSettings = new CDtShapePropertySettings();

            // The stored unrotated rect gives the drawing's position and size.
            drawingInfo.X = info.ExternalRect.Left;
            drawingInfo.Y = info.ExternalRect.Top;
            drawingInfo.Width = info.ExternalRect.Width;
            drawingInfo.Height = info.ExternalRect.Height;
            drawingInfo.RotateAngle = info.DrawRotateAngle;

            // The original size is taken from the rect with no swap for rotation.
            drawingInfo.OriginalWidth = info.ExternalRect.Width;
            drawingInfo.OriginalHeight = info.ExternalRect.Height;
            // Opacity is read back from the fill transparency only.
            drawingInfo.Opacity = CDtDataConvertCommon.ConvertToOpacity(info.TransFill);
            drawingInfo.Author = info.Author;
            drawingInfo.ShapeSettings.LineType = info.BorderlineStyle;
            drawingInfo.ShapeSettings.LineThickness = info.BorderlineWidth;
            // int.MinValue colors come back as transparent brushes.
            drawingInfo.ShapeSettings.LineColor = convertToSolidColorBrush(info.StrokeColor24Bit);
            drawingInfo.ShapeSettings.FillColor = convertToSolidColorBrush(info.FillColor24Bit);
            // Must come after ShapeSettings.LineThickness is set, because the default rule of
            // GetMinimumAnnotationSize reads it.
            drawingInfo.MinimumAnnotationSize = GetMinimumAnnotationSize(drawingInfo);
            drawingInfo.IsLastEditedAnnotationEditor = info.IsLastEditedAnnotationEditor;

            // Returns the square drawing info.
            return result;
        }
        #endregion

        #region makePolygonAnnotationDrawingInfo メソッド

        /// <summary>
        /// 多角形図形注釈描画情報を生成する
        /// </summary>
        /// <param name="i_annotationInfo">注釈情報</param>
        /// <returns>注釈描画情報</returns>
        private static CDtAbstractAnnotationDrawingInfo makePolygonAnnotationDrawingInfo(CDtAbstractAnnotationInfo i_annotationInfo)
        {
            // Built from the stored type and ID.
            CDtAbstractAnnotationDrawingInfo result = new CDtShapeAnnotationDrawingInfo(i_annotationInfo.AppAnnotationType, i_annotationInfo.AnnotationID);
            result.ShapeSettings = new CDtShapePropertySettings();
            CDtShapeAnnotationDrawingInfo drawingInfo = result as CDtShapeAnnotationDrawingInfo;
            CDtPolygonAnnotationInfo info = i_annotationInfo as CDtPolygonAnnotationInfo;

            // Stays Rect.Empty only until one of the branches below sets it.
            Rect boundsRect = Rect.Empty;
            if (0 < info.VerticesPositions.Count)
            {
                // The bounds start as a zero-size rect at the first vertex and grow with each
                // further one: (10, 20), (50, 5) and (30, 60) give X 10, Y 5, width 40, height 55.
                boundsRect = new Rect(info.VerticesPositions[0].X, info.VerticesPositions[0].Y, 0, 0);
                for (int i = 1; i < info.VerticesPositions.Count; i++)
                {
                    boundsRect.Union(info.VerticesPositions[i]);
                }
            }
            else
            {
                // With no vertices the stored rect is used.
                boundsRect = info.ExternalRect;
            }
            drawingInfo.X = boundsRect.Left;
            drawingInfo.Y = boundsRect.Top;
            drawingInfo.Width = boundsRect.Width;
            drawingInfo.Height = boundsRect.Height;
            drawingInfo.RotateAngle = info.DrawRotateAngle;

            // The original size comes from the stored rect, not from the bounds worked out above.
            drawingInfo.OriginalWidth = info.ExternalRect.Width;
            drawingInfo.OriginalHeight = info.ExternalRect.Height;
            drawingInfo.Opacity = CDtDataConvertCommon.ConvertToOpacity(info.TransFill);
            drawingInfo.Author = info.Author;
            drawingInfo.ShapeSettings.LineType = info.BorderlineStyle;
            drawingInfo.ShapeSettings.LineThickness = info.BorderlineWidth;
            drawingInfo.ShapeSettings.LineColor = convertToSolidColorBrush(info.StrokeColor24Bit);
            drawingInfo.ShapeSettings.FillColor = convertToSolidColorBrush(info.FillColor24Bit);
            // Vertices are copied in order into the drawing's shape settings.
            foreach (Point verticesPosition in info.VerticesPositions)
            {
                drawingInfo.ShapeSettings.VerticesPositions.Add(verticesPosition);
            }
            // Computed after line thickness is set, which the default rule reads.
            drawingInfo.MinimumAnnotationSize = GetMinimumAnnotationSize(drawingInfo);
            drawingInfo.IsLastEditedAnnotationEditor = info.IsLastEditedAnnotationEditor;

            // Returns the polygon drawing info.
            return result;
        }
        #endregion

        #region makeCircleAnnotationDrawingInfo メソッド

        /// <summary>
        /// 円図形注釈描画情報を生成する
        /// </summary>
        /// <param name="i_annotationInfo">注釈情報</param>
        /// <returns>注釈描画情報</returns>
        private static CDtAbstractAnnotationDrawingInfo makeCircleAnnotationDrawingInfo(CDtAbstractAnnotationInfo i_annotationInfo)
        {
            // Built from the stored type, so Ellipse and MaskEllipse come back as themselves.
            CDtAbstractAnnotationDrawingInfo result = new CDtShapeAnnotationDrawingInfo(i_annotationInfo.AppAnnotationType, i_annotationInfo.AnnotationID);
            result.ShapeSettings = new CDtShapePropertySettings();
            CDtShapeAnnotationDrawingInfo drawingInfo = result as CDtShapeAnnotationDrawingInfo;
            CDtCircleAnnotationInfo info = i_annotationInfo as CDtCircleAnnotationInfo;

            // The stored rect gives the ellipse bounds directly.
            drawingInfo.X = info.ExternalRect.Left;
            drawingInfo.Y = info.ExternalRect.Top;
            drawingInfo.Width = info.ExternalRect.Width;
            drawingInfo.Height = info.ExternalRect.Height;
            drawingInfo.RotateAngle = info.DrawRotateAngle;

            drawingInfo.OriginalWidth = info.ExternalRect.Width;
            drawingInfo.OriginalHeight = info.ExternalRect.Height;
            // Opacity is read back from the fill transparency.
            drawingInfo.Opacity = CDtDataConvertCommon.ConvertToOpacity(info.TransFill);
            drawingInfo.Author = info.Author;
            drawingInfo.ShapeSettings.LineType = info.BorderlineStyle;
            drawingInfo.ShapeSettings.LineThickness = info.BorderlineWidth;
            drawingInfo.ShapeSettings.LineColor = convertToSolidColorBrush(info.StrokeColor24Bit);
            drawingInfo.ShapeSettings.FillColor = convertToSolidColorBrush(info.FillColor24Bit);
            // Computed after line thickness is set.
            drawingInfo.MinimumAnnotationSize = GetMinimumAnnotationSize(drawingInfo);
            drawingInfo.IsLastEditedAnnotationEditor = info.IsLastEditedAnnotationEditor;

            // Returns the ellipse drawing info.
            return result;
        }
        #endregion

        #region makeLineAnnotationDrawingInfo メソッド

        /// <summary>
        /// 線図形注釈描画情報を生成する
        /// </summary>
        /// <param name="i_annotationInfo">注釈情報</param>
        /// <returns>注釈描画情報</returns>
        private static CDtAbstractAnnotationDrawingInfo makeLineAnnotationDrawingInfo(CDtAbstractAnnotationInfo i_annotationInfo)
        {
            // Built from the stored type and ID.
            CDtAbstractAnnotationDrawingInfo result = new CDtLineAnnotationDrawingInfo(i_annotationInfo.AppAnnotationType, i_annotationInfo.AnnotationID);
            result.ShapeSettings = new CDtShapePropertySettings();
            CDtLineAnnotationDrawingInfo drawingInfo = result as CDtLineAnnotationDrawingInfo;
            CDtLineAnnotationInfo info = i_annotationInfo as CDtLineAnnotationInfo;

            // The Rect built from two points covers both, whichever order they are in: start (50,
            // 10) and end (20, 40) give X 20, Y 10, width 30, height 30.
            Rect boundsRect = new Rect(info.StartPoint, info.EndPoint);
            drawingInfo.X = boundsRect.Left;
            drawingInfo.Y = boundsRect.Top;
            drawingInfo.Width = boundsRect.Width;
            drawingInfo.Height = boundsRect.Height;
            drawingInfo.RotateAngle = info.DrawRotateAngle;
            // Opacity comes from the line fill transparency, which the save path set from the same
            // Opacity.
            drawingInfo.Opacity = CDtDataConvertCommon.ConvertToOpacity(info.TransLineFill);
            drawingInfo.Author = info.Author;

            drawingInfo.ShapeSettings.LineType = info.LineStyle;
            drawingInfo.ShapeSettings.LineThickness = info.LineWidth;
            drawingInfo.ShapeSettings.LineColor = convertToSolidColorBrush(info.LineStrokeColor24Bit);
            drawingInfo.ShapeSettings.FillColor = convertToSolidColorBrush(info.LineFillColor24Bit);
            // Line types take the fixed 2 by 2 minimum.
            drawingInfo.MinimumAnnotationSize = GetMinimumAnnotationSize(drawingInfo);

            drawingInfo.StartLineType = info.LineStartPointStyle;
            drawingInfo.EndLineType = info.LineEndPointStyle;
            drawingInfo.StartLinePoint = info.StartPoint;
            drawingInfo.EndLinePoint = info.EndPoint;
            drawingInfo.IsLastEditedAnnotationEditor = info.IsLastEditedAnnotationEditor;
            // Arrow and circle ends get their size from the line width; other end styles keep the
            // Length already on the settings.
            drawingInfo.StartLinePointSettings.Length = getLinePointSettingsLength(drawingInfo.StartLineType, drawingInfo.ShapeSettings.LineThickness, drawingInfo.StartLinePointSettings.Length);
            drawingInfo.EndLinePointSettings.Length = getLinePointSettingsLength(drawingInfo.EndLineType, drawingInfo.ShapeSettings.LineThickness, drawingInfo.EndLinePointSettings.Length);

            // Returns the line drawing info.
            return result;
        }
        #endregion

        #region makePolylineAnnotationDrawingInfo メソッド

        /// <summary>
        /// 連続線図形注釈描画情報を生成する
        /// </summary>
        /// <param name="i_annotationInfo">注釈情報</param>
        /// <returns>注釈描画情報</returns>
        private static CDtAbstractAnnotationDrawingInfo makePolylineAnnotationDrawingInfo(CDtAbstractAnnotationInfo i_annotationInfo)
        {
            // Polylines use the line drawing class.
            CDtAbstractAnnotationDrawingInfo result = new CDtLineAnnotationDrawingInfo(i_annotationInfo.AppAnnotationType, i_annotationInfo.AnnotationID);
            result.ShapeSettings = new CDtShapePropertySettings();
            CDtLineAnnotationDrawingInfo drawingInfo = result as CDtLineAnnotationDrawingInfo;
            CDtPolylineAnnotationInfo info = i_annotationInfo as CDtPolylineAnnotationInfo;

            Rect boundsRect = Rect.Empty;
            if (0 < info.VerticesPositions.Count)
            {
                // Bounds grow from the first vertex as for polygons; with no vertices the stored
                // rect is used.
                boundsRect = new Rect(info.VerticesPositions[0].X, info.VerticesPositions[0].Y, 0, 0);
                for (int i = 1; i < info.VerticesPositions.Count; i++)
                {
                    boundsRect.Union(info.VerticesPositions[i]);
                }
            }
            else
            {
                boundsRect = info.ExternalRect;
            }
            drawingInfo.X = boundsRect.Left;
            drawingInfo.Y = boundsRect.Top;
            drawingInfo.Width = boundsRect.Width;
            drawingInfo.Height = boundsRect.Height;
            drawingInfo.RotateAngle = info.DrawRotateAngle;
            drawingInfo.Opacity = CDtDataConvertCommon.ConvertToOpacity(info.TransLineFill);
            drawingInfo.Author = info.Author;

            drawingInfo.ShapeSettings.LineType = info.LineStyle;
            drawingInfo.ShapeSettings.LineThickness = info.LineWidth;
            drawingInfo.ShapeSettings.LineColor = convertToSolidColorBrush(info.LineStrokeColor24Bit);
            drawingInfo.ShapeSettings.FillColor = convertToSolidColorBrush(info.LineFillColor24Bit);
            foreach (Point verticesPosition in info.VerticesPositions)
            {
                drawingInfo.ShapeSettings.VerticesPositions.Add(verticesPosition);
            }
            // Polylines fall into the default rule of GetMinimumAnnotationSize, which reads the
            // line thickness set above.
            drawingInfo.MinimumAnnotationSize = GetMinimumAnnotationSize(drawingInfo);

            drawingInfo.StartLineType = info.LineStartPointStyle;
            drawingInfo.EndLineType = info.LineEndPointStyle;
            drawingInfo.StartLinePoint = info.StartPoint;
            drawingInfo.EndLinePoint = info.EndPoint;
            drawingInfo.IsLastEditedAnnotationEditor = info.IsLastEditedAnnotationEditor;
            // End sizes follow the line width, as for single lines.
            drawingInfo.StartLinePointSettings.Length = getLinePointSettingsLength(drawingInfo.StartLineType, drawingInfo.ShapeSettings.LineThickness, drawingInfo.StartLinePointSettings.Length);
            drawingInfo.EndLinePointSettings.Length = getLinePointSettingsLength(drawingInfo.EndLineType, drawingInfo.ShapeSettings.LineThickness, drawingInfo.EndLinePointSettings.Length);
            // Returns the polyline drawing info.
            return result;
        }
        #endregion

        #region makeInkAnnotationDrawingInfo メソッド

        /// <summary>
        /// 自由線図形注釈描画情報を生成する
        /// </summary>
        /// <param name="i_annotationInfo">注釈情報</param>
        /// <returns>注釈描画情報</returns>
        private static CDtAbstractAnnotationDrawingInfo makeInkAnnotationDrawingInfo(CDtAbstractAnnotationInfo i_annotationInfo)
        {
            // Built from the stored type and ID.
            CDtAbstractAnnotationDrawingInfo result = new CDtInkAnnotationDrawingInfo(i_annotationInfo.AppAnnotationType, i_annotationInfo.AnnotationID);
            result.ShapeSettings = new CDtShapePropertySettings();
            CDtInkAnnotationDrawingInfo drawingInfo = result as CDtInkAnnotationDrawingInfo;
            CDtInkAnnotationInfo info = i_annotationInfo as CDtInkAnnotationInfo;

            drawingInfo.X = info.ExternalRect.Left;
            drawingInfo.Y = info.ExternalRect.Top;
            drawingInfo.Width = info.ExternalRect.Width;
            drawingInfo.Height = info.ExternalRect.Height;
            drawingInfo.RotateAngle = info.DrawRotateAngle;
            // Opacity comes from the line fill transparency.
            drawingInfo.Opacity = CDtDataConvertCommon.ConvertToOpacity(info.TransLineFill);
            drawingInfo.Author = info.Author;

            drawingInfo.ShapeSettings.LineType = info.LineStyle;
            drawingInfo.ShapeSettings.LineThickness = info.LineWidth;
            drawingInfo.ShapeSettings.LineColor = convertToSolidColorBrush(info.LineStrokeColor24Bit);
            // Strokes keep their order.
            foreach (CDtInkStroke inkStroke in info.InkStrokes)
            {
                drawingInfo.InkStrokes.Add(inkStroke);
            }
            // Ink takes the fixed 2 by 2 minimum.
            drawingInfo.MinimumAnnotationSize = GetMinimumAnnotationSize(drawingInfo);
            drawingInfo.IsLastEditedAnnotationEditor = info.IsLastEditedAnnotationEditor;

            // Returns the ink drawing info.
            return result;
        }
        #endregion

        #region makeFreeTextAnnotationDrawingInfo メソッド

        /// <summary>
        /// テキストボックス注釈描画情報を生成する
        /// </summary>
        /// <param name="i_annotationInfo">注釈情報</param>
        /// <returns>注釈描画情報</returns>
        private static CDtAbstractAnnotationDrawingInfo makeFreeTextAnnotationDrawingInfo(CDtAbstractAnnotationInfo i_annotationInfo)
        {
            // Built from the stored type, so text boxes, text and sticky notes stay apart.
            CDtAbstractAnnotationDrawingInfo result = new CDtTextAnnotationDrawingInfo(i_annotationInfo.AppAnnotationType, i_annotationInfo.AnnotationID);

            result.ShapeSettings = new CDtShapePropertySettings();
            // TextSettings must exist for the text drawing info even though none of its fields are
            // set here.
            result.TextSettings = new CDtTextPropertySettings();

            CDtTextAnnotationDrawingInfo drawingInfo = result as CDtTextAnnotationDrawingInfo;
            CDtFreeTextAnnotationInfo info = i_annotationInfo as CDtFreeTextAnnotationInfo;

            drawingInfo.X = info.ExternalRect.Left;
            drawingInfo.Y = info.ExternalRect.Top;
            drawingInfo.Width = info.ExternalRect.Width;
            drawingInfo.Height = info.ExternalRect.Height;
            drawingInfo.RotateAngle = info.DrawRotateAngle;
            // At 90 and 270 degrees the stored rect holds the turned extents, so the original size
            // swaps them: a 40 by 100 rect gives an original 100 by 40.
            if ((info.DrawRotateAngle == 90) ||
                (info.DrawRotateAngle == 270))
            {
                drawingInfo.OriginalWidth = info.ExternalRect.Height;
                drawingInfo.OriginalHeight = info.ExternalRect.Width;
            }
            else
            {
                drawingInfo.OriginalWidth = info.ExternalRect.Width;
                drawingInfo.OriginalHeight = info.ExternalRect.Height;
            }
            // Opacity is read back from the fill transparency.
            drawingInfo.Opacity = CDtDataConvertCommon.ConvertToOpacity(info.TransFill);
            drawingInfo.Author = info.Author;

            drawingInfo.ShapeSettings.LineType = info.BorderlineStyle;
            drawingInfo.ShapeSettings.LineThickness = info.BorderlineWidth;
            drawingInfo.ShapeSettings.LineColor = convertToSolidColorBrush(info.StrokeColor24Bit);
            drawingInfo.ShapeSettings.FillColor = convertToSolidColorBrush(info.FillColor24Bit);
            // Computed after line thickness is set.
            drawingInfo.MinimumAnnotationSize = GetMinimumAnnotationSize(drawingInfo);

            // The rich text is rebuilt into editor paragraphs and runs.
            drawingInfo.RichTextInfo = convertRichTextInfo(info.RichTextData);
            drawingInfo.IsHitTextEditArea = info.IsHitTextEditArea;
            drawingInfo.IsHitCaretIndex = info.IsHitCaretIndex;
            // The invalid-property flags come from the rich text data, where the save path stored
            // them.
            drawingInfo.InvalidTextPropertyFlags = info.RichTextData.InvalidTextProperty;
            drawingInfo.IsLastEditedAnnotationEditor = info.IsLastEditedAnnotationEditor;
            // Returns the free-text drawing info.
            return result;
        }
        #endregion

        #region makeCalloutAnnotationDrawingInfo メソッド

        /// <summary>
        /// 注釈用図形注釈描画情報を生成する
        /// </summary>
        /// <param name="i_annotationInfo">注釈情報</param>
        /// <returns>注釈描画情報</returns>
        private static CDtAbstractAnnotationDrawingInfo makeCalloutAnnotationDrawingInfo(CDtAbstractAnnotationInfo i_annotationInfo)
        {
            // Built from the stored type and ID.
            CDtAbstractAnnotationDrawingInfo result = new CDtTextMemoAnnotationDrawingInfo(i_annotationInfo.AppAnnotationType, i_annotationInfo.AnnotationID);

            result.ShapeSettings = new CDtShapePropertySettings();
            result.TextSettings = new CDtTextPropertySettings();

            CDtTextMemoAnnotationDrawingInfo drawingInfo = result as CDtTextMemoAnnotationDrawingInfo;
            CDtCalloutAnnotationInfo info = i_annotationInfo as CDtCalloutAnnotationInfo;

            // ExternalRect was saved as the text box rect, so X to Height describe the box here.
            drawingInfo.X = info.ExternalRect.Left;
            drawingInfo.Y = info.ExternalRect.Top;
            drawingInfo.Width = info.ExternalRect.Width;
            drawingInfo.Height = info.ExternalRect.Height;
            drawingInfo.RotateAngle = info.DrawRotateAngle;

            // The leader line's own rect is read from LineRect.
            drawingInfo.LineX = info.LineRect.Left;
            drawingInfo.LineY = info.LineRect.Top;
            drawingInfo.LineWidth = info.LineRect.Width;
            drawingInfo.LineHeight = info.LineRect.Height;

            // The box is read from the rich text rect, which the save path set to the box rect.
            drawingInfo.BoxX = info.RichTextData.AnnotationRect.Left;
            drawingInfo.BoxY = info.RichTextData.AnnotationRect.Top;
            drawingInfo.BoxWidth = info.RichTextData.AnnotationRect.Width;
            drawingInfo.BoxHeight = info.RichTextData.AnnotationRect.Height;

            // The original box size swaps width and height at 90 and 270 degrees, as for free
            // text.
            if ((info.DrawRotateAngle == 90) ||
                (info.DrawRotateAngle == 270))
            {
                drawingInfo.BoxOriginalWidth = info.RichTextData.AnnotationRect.Height;
                drawingInfo.BoxOriginalHeight = info.RichTextData.AnnotationRect.Width;
            }
            else
            {
                drawingInfo.BoxOriginalWidth = info.RichTextData.AnnotationRect.Width;
                drawingInfo.BoxOriginalHeight = info.RichTextData.AnnotationRect.Height;
            }

            drawingInfo.StartLineType = info.LineStartPointStyle;
            drawingInfo.StartLinePoint = info.StartPoint;
            // The middle point of the saved line is the refraction point of the memo.
            drawingInfo.RefractionPoint = info.MidPoint;
            drawingInfo.EndLinePoint = info.EndPoint;
            // Only the start end has a style here; its size follows the border width.
            drawingInfo.StartLinePointSettings.Length = getLinePointSettingsLength(drawingInfo.StartLineType, info.BorderlineWidth, drawingInfo.StartLinePointSettings.Length);

            // Opacity is read back from the fill transparency.
            drawingInfo.Opacity = CDtDataConvertCommon.ConvertToOpacity(info.TransFill);

            drawingInfo.ShapeSettings.LineType = info.BorderlineStyle;
            drawingInfo.ShapeSettings.LineThickness = info.BorderlineWidth;
            drawingInfo.ShapeSettings.LineColor = convertToSolidColorBrush(info.StrokeColor24Bit);
            drawingInfo.ShapeSettings.FillColor = convertToSolidColorBrush(info.FillColor24Bit);

            drawingInfo.Text = info.RichTextData.Text;
            // The full rich text is rebuilt as well as the plain text above.
            drawingInfo.RichTextInfo = convertRichTextInfo(info.RichTextData);
            drawingInfo.IsHitType = info.IsHitType;
            drawingInfo.IsHitTextEditArea = info.IsHitTextEditArea;
            drawingInfo.IsHitCaretIndex = info.IsHitCaretIndex;

            drawingInfo.Author = info.Author;

            drawingInfo.InvalidTextPropertyFlags = info.RichTextData.InvalidTextProperty;
            // Computed after line thickness is set.
            drawingInfo.MinimumAnnotationSize = GetMinimumAnnotationSize(drawingInfo);
            drawingInfo.IsLastEditedAnnotationEditor = info.IsLastEditedAnnotationEditor;

            // Returns the text memo drawing info.
            return result;
        }
        #endregion

        #region makeImageAnnotationDrawingInfo メソッド

        /// <summary>
        /// イメージスタンプ注釈描画情報を生成する
        /// </summary>
        /// <param name="i_annotationInfo">注釈情報</param>
        /// <returns>注釈描画情報</returns>
        private static CDtAbstractAnnotationDrawingInfo makeImageAnnotationDrawingInfo(CDtAbstractAnnotationInfo i_annotationInfo)
        {
            // Built from the stored type and ID.
            CDtAbstractAnnotationDrawingInfo result = new CDtImageAnnotationDrawingInfo(i_annotationInfo.AppAnnotationType, i_annotationInfo.AnnotationID);
            result.ShapeSettings = new CDtShapePropertySettings();
            CDtImageAnnotationDrawingInfo drawingInfo = result as CDtImageAnnotationDrawingInfo;
            CDtStampAnnotationInfo info = i_annotationInfo as CDtStampAnnotationInfo;

            drawingInfo.X = info.ExternalRect.Left;
            drawingInfo.Y = info.ExternalRect.Top;
            drawingInfo.Width = info.ExternalRect.Width;
            drawingInfo.Height = info.ExternalRect.Height;
            drawingInfo.RotateAngle = info.DrawRotateAngle;
            // Opacity is read back from the fill transparency, the only transparency image stamps
            // store.
            drawingInfo.Opacity = CDtDataConvertCommon.ConvertToOpacity(info.TransFill);
            drawingInfo.Author = info.Author;
            drawingInfo.ShapeSettings.LineType = info.BorderlineStyle;
            drawingInfo.ShapeSettings.LineThickness = info.BorderlineWidth;
            // The dash pattern is cleared, so any border is drawn solid.
            drawingInfo.ShapeSettings.LinePattern.Clear();
            drawingInfo.ShapeSettings.LineColor = convertToSolidColorBrush(info.StrokeColor24Bit);
            drawingInfo.ShapeSettings.FillColor = convertToSolidColorBrush(info.FillColor24Bit);
            // Image types use the 2-pixel floor unless the image is smaller.
            drawingInfo.MinimumAnnotationSize = GetMinimumAnnotationSize(drawingInfo);

            drawingInfo.ImageSourcePath = info.LogoFilePath;
            // The stored last-edited flag drives the image's editing preview state.
            drawingInfo.IsImageStampEditingPreview = info.IsLastEditedAnnotationEditor;

            drawingInfo.StampID = info.StampID;

            // Returns the image drawing info.
            return result;
        }
        #endregion

        #region makeTextStampAnnotationDrawingInfo メソッド

        /// <summary>
        /// テキストスタンプ注釈描画情報を生成する
        /// </summary>
        /// <param name="i_annotationInfo">注釈情報</param>
        /// <returns>注釈描画情報</returns>
        private static CDtAbstractAnnotationDrawingInfo makeTextStampAnnotationDrawingInfo(CDtAbstractAnnotationInfo i_annotationInfo)
        {
            // Set by one of the two branches below.
            CDtAbstractAnnotationDrawingInfo result = null;
            // Only the horizontal and vertical V410 types get the text-stamp subclass. A
            // DateStamp stays a plain stamp drawing info, so the box, padding and size block
            // below is skipped for it.
            if ((i_annotationInfo.AppAnnotationType == AnnotationTypes.HorizontalTextStampV410) ||
                (i_annotationInfo.AppAnnotationType == AnnotationTypes.VerticalTextStampV410))
            {
                result = new CDtTextStampAnnotationDrawingInfo(i_annotationInfo.AppAnnotationType, i_annotationInfo.AnnotationID);
            }
            else
            {
                result = new CDtStampAnnotationDrawingInfo(i_annotationInfo.AppAnnotationType, i_annotationInfo.AnnotationID);
            }
            // ShapeSettings must exist before line and fill colors are set below.
            result.ShapeSettings = new CDtShapePropertySettings();
            CDtStampAnnotationDrawingInfo drawingInfo = result as CDtStampAnnotationDrawingInfo;
            CDtStampAnnotationInfo info = i_annotationInfo as CDtStampAnnotationInfo;

            drawingInfo.X = info.ExternalRect.Left;
            drawingInfo.Y = info.ExternalRect.Top;
            drawingInfo.Width = info.ExternalRect.Width;
            drawingInfo.Height = info.ExternalRect.Height;
            // Opacity is read back from the fill transparency.
            drawingInfo.Opacity = CDtDataConvertCommon.ConvertToOpacity(info.TransFill);
            drawingInfo.Author = info.Author;

            // 外枠なしの場合は線を透明にする
            bool isNoneBox = true;
            // Null for date stamps, which skip the box, padding and size block.
            CDtTextStampAnnotationDrawingInfo textStampDrawingInfo = drawingInfo as CDtTextStampAnnotationDrawingInfo;
            if (textStampDrawingInfo != null)
            {
                // The circumference figure type saved earlier becomes the box type again.
                textStampDrawingInfo.StampBoxType = info.CircumFigureType;
                isNoneBox = (textStampDrawingInfo.StampBoxType == StampBoxTypes.None);
                // Padding is read from the offset adjustment written by setOffsetAdjustment.
                textStampDrawingInfo.PaddingLeftRight = info.PDFTextStampInfo.OffsetAdjustment.X;
                textStampDrawingInfo.PaddingTopBottom = info.PDFTextStampInfo.OffsetAdjustment.Y;
                textStampDrawingInfo.StampType = info.StampStyle;
                // The round ratio comes from an application resource, not from the stored
                // annotation; FindResource throws when the key is missing and the cast throws when
                // the value is not a double.
                textStampDrawingInfo.RoundRatio = (double)Application.Current.FindResource("TextStampBeginData_RoundRatio");

                // 外枠の寸法をポイント単位で
                if (!info.PDFTextStampInfo.BorderRect.IsEmpty)
                {
                    // The border rect is in device pixels and is converted to points for the box
                    // size.
                    textStampDrawingInfo.BoxWidth = CDtDataConvertCommon.ConvertDevPixelToPoint(info.PDFTextStampInfo.BorderRect.Width);
                    textStampDrawingInfo.BoxHeight = CDtDataConvertCommon.ConvertDevPixelToPoint(info.PDFTextStampInfo.BorderRect.Height);
                }
                else
                {
                    // With no border rect the stamp's own rect is used.
                    textStampDrawingInfo.BoxWidth = CDtDataConvertCommon.ConvertDevPixelToPoint(info.ExternalRect.Width);
                    textStampDrawingInfo.BoxHeight = CDtDataConvertCommon.ConvertDevPixelToPoint(info.ExternalRect.Height);
                }
                // Computed once the box size is known.
                textStampDrawingInfo.MinimumAnnotationSize = GetMinimumAnnotationSize(drawingInfo);

                // 90度・270度回転の場合は幅と高さを入れ替える
                if (info.DrawRotateAngle % 180 == 0)
                {
                    // Angles that are multiples of 180 keep the stored width and height; any other
                    // angle, 45 included, takes the swapped branch.
                    textStampDrawingInfo.OriginalWidth = info.ExternalRect.Width;
                    textStampDrawingInfo.OriginalHeight = info.ExternalRect.Height;
                }
                else
                {
                    textStampDrawingInfo.OriginalWidth = info.ExternalRect.Height;
                    textStampDrawingInfo.OriginalHeight = info.ExternalRect.Width;
                }
            }

            // Blocks are rebuilt from the PDF block list, in the same order.
            drawingInfo.BlockInfoList.Clear();
            foreach (CDtPDFTextStampBlockInfo pdfBlockInfo in info.PDFTextStampInfo.BlockTextInfoList)
            {
                CDtStampBlockDrawingInfo blockInfo = new CDtStampBlockDrawingInfo();
                blockInfo.BlockType = pdfBlockInfo.BlockType;
                // Use is decided from the stamp style and the block's content.
                blockInfo.IsUse = isUseBlock(info.StampStyle, pdfBlockInfo);
                blockInfo.LineSpacing = pdfBlockInfo.LineSpacing;
                blockInfo.Text = pdfBlockInfo.Text;
                blockInfo.TextAlignment = pdfBlockInfo.TextStampAlignment;

                CDtTextPropertySettings textProperty = new CDtTextPropertySettings();
                // A font color stored as int.MinValue becomes transparent.
                textProperty.FontColor = convertToSolidColorBrush(pdfBlockInfo.TextFontSettings.Color);
                textProperty.FontName = pdfBlockInfo.TextFontSettings.FontName;
                textProperty.FontSize = pdfBlockInfo.TextFontSettings.FontSize;
                textProperty.IsBold = pdfBlockInfo.TextFontSettings.IsBold;
                textProperty.IsItalic = pdfBlockInfo.TextFontSettings.IsItalic;
                textProperty.IsStrikethrough = pdfBlockInfo.TextFontSettings.IsStrikethrough;
                textProperty.IsUnderline = pdfBlockInfo.TextFontSettings.IsUnderline;
                // The drawing block holds a clone of the text properties built here.
                blockInfo.TextProperty = textProperty.Clone();

                drawingInfo.BlockInfoList.Add(blockInfo);
            }

            // 末尾の未使用ブロックを削除する（先頭ブロックは残す）
            for (int index = drawingInfo.BlockInfoList.Count - 1; 1 <= index; index--)
            {
                // Trailing blocks not in use are dropped from the end back toward block 1,
                // stopping at the first block in use; block 0 is never removed. For example [used,
                // unused, used, unused, unused] keeps the first three.
                if (drawingInfo.BlockInfoList[index].IsUse != false)
                {
                    break;
                }
                drawingInfo.BlockInfoList.RemoveAt(index);
            }

            drawingInfo.ShapeSettings.LineType = info.BorderlineStyle;
            // The rotation is set after the blocks are rebuilt.
            drawingInfo.RotateAngle = info.DrawRotateAngle;
            if (isNoneBox)
            {
                // isNoneBox starts as true and only the text-stamp subclass can clear it. A
                // DateStamp stamp, or one whose box type is None, therefore always gets a
                // transparent outline, whatever stroke color is stored.
                drawingInfo.ShapeSettings.LineColor = Brushes.Transparent;
            }
            else
            {
                // Only a text stamp with a box type other than None draws its stored stroke color.
                drawingInfo.ShapeSettings.LineColor = convertToSolidColorBrush(info.StrokeColor24Bit);
            }
            // The fill is built by the shared converter with the argument 1.0 instead of the local
            // int.MinValue mapping.
            drawingInfo.ShapeSettings.FillColor = CDtDataConvertCommon.ConvertToSolidColorBrush(info.FillColor24Bit, 1.0);

            // 日付詳細設定
            drawingInfo.DatePatternCulture = info.DateDetailSettings.Culture;
            // The date settings copied below make the stamp render its date the same way it was
            // saved.
            drawingInfo.DatePatternCalendarInfo = info.DateDetailSettings.CalendarInfo;
            drawingInfo.DatePatternCalendarType = info.DateDetailSettings.CalendarType;
            drawingInfo.DatePatternFormat = info.DateDetailSettings.Format;
            drawingInfo.FixedTime = info.DateDetailSettings.FixedTime;
            // A missing IsFixedTime counts as false.
            drawingInfo.IsFixedTime = info.DateDetailSettings.IsFixedTime ?? false;
            drawingInfo.AMDesignator = info.DateDetailSettings.AM;
            drawingInfo.PMDesignator = info.DateDetailSettings.PM;
            // Records whether the stored date settings use the defaults.
            drawingInfo.HasDateDetailDefault = info.DateDetailSettings.HasDefault;
            // StampID links the drawing back to its stamp definition.
            drawingInfo.StampID = info.StampID;

            // Returns the stamp drawing info with blocks, box and date settings.
            return result;
        }
        #endregion

        #region makeTemporaryESealAnnotationDrawingInfo メソッド

        /// <summary>
        /// 暫定版電子印鑑注釈描画情報を生成する
        /// </summary>
        /// <param name="i_annotationInfo">注釈情報</param>
        /// <returns>注釈描画情報</returns>
        private static CDtAbstractAnnotationDrawingInfo makeTemporaryESealAnnotationDrawingInfo(CDtAbstractAnnotationInfo i_annotationInfo)
        {
            // The drawing type is fixed to ESeal, whatever AppAnnotationType the
            // stored record has.
            CDtAbstractAnnotationDrawingInfo result = new CDtESealAnnotationDrawingInfo(AnnotationTypes.ESeal, i_annotationInfo.AnnotationID);
            // ShapeSettings must exist before its fields are set below.
            result.ShapeSettings = new CDtShapePropertySettings();
            CDtESealAnnotationDrawingInfo drawingInfo = result as CDtESealAnnotationDrawingInfo;
            CDtStampAnnotationInfo info = i_annotationInfo as CDtStampAnnotationInfo;

            drawingInfo.X = info.ExternalRect.Left;
            drawingInfo.Y = info.ExternalRect.Top;
            drawingInfo.Width = info.ExternalRect.Width;
            drawingInfo.Height = info.ExternalRect.Height;
            drawingInfo.RotateAngle = info.DrawRotateAngle;
            // Opacity is read back from the fill transparency.
            drawingInfo.Opacity = CDtDataConvertCommon.ConvertToOpacity(info.TransFill);
            drawingInfo.Author = info.Author;
            drawingInfo.ShapeSettings.LineType = info.BorderlineStyle;
            drawingInfo.ShapeSettings.LineThickness = info.BorderlineWidth;
            // The dash pattern is cleared, so any border is drawn solid.
            drawingInfo.ShapeSettings.LinePattern.Clear();
            drawingInfo.ShapeSettings.LineColor = convertToSolidColorBrush(info.StrokeColor24Bit);
            drawingInfo.ShapeSettings.FillColor = convertToSolidColorBrush(info.FillColor24Bit);
            drawingInfo.ImageSourcePath = info.LogoFilePath;
            // The temporary flag is restored, so saving again writes TemporaryESeal once more.
            drawingInfo.IsTemporary = true;
            drawingInfo.IsWarrant = true;
            // Seal types use the fixed 16 by 16 minimum.
            drawingInfo.MinimumAnnotationSize = GetMinimumAnnotationSize(result);

            // Returns the temporary seal drawing info.
            return result;
        }
        #endregion

        #region makeUnknownAnnotationDrawingInfo メソッド

        /// <summary>
        /// 不明な注釈描画情報を生成する
        /// </summary>
        /// <param name="i_annotationInfo">注釈情報</param>
        /// <returns>注釈描画情報</returns>
        private static CDtAbstractAnnotationDrawingInfo makeUnknownAnnotationDrawingInfo(CDtAbstractAnnotationInfo i_annotationInfo)
        {
            // Built from the stored type, which is Unknown or whatever type the record carries.
            CDtAbstractAnnotationDrawingInfo result = new CDtUnknownAnnotationDrawingInfo(i_annotationInfo.AppAnnotationType, i_annotationInfo.AnnotationID);
            CDtUnknownAnnotationDrawingInfo drawingInfo = result as CDtUnknownAnnotationDrawingInfo;
            CDtUnknownAnnotationInfo info = i_annotationInfo as CDtUnknownAnnotationInfo;

            drawingInfo.X = info.ExternalRect.Left;
            drawingInfo.Y = info.ExternalRect.Top;
            drawingInfo.Width = info.ExternalRect.Width;
            drawingInfo.Height = info.ExternalRect.Height;
            // Restriction flags limit which operations the editor allows on this annotation.
            drawingInfo.SetRestrictFlag(info.RestrictOperationInfo);
            drawingInfo.Author = info.Author;

            // Returns the unknown drawing info.
            return result;
        }
        #endregion

        #region makeSignatureAnnotationDrawingInfo メソッド

        /// <summary>
        /// 署名注釈描画情報を生成する
        /// </summary>
        /// <param name="i_annotationInfo">注釈情報</param>
        /// <returns>注釈描画情報</returns>
        private static CDtAbstractAnnotationDrawingInfo makeSignatureAnnotationDrawingInfo(CDtAbstractAnnotationInfo i_annotationInfo)
        {
            // The stored type is kept; this method is reached for ESeal records.
            CDtAbstractAnnotationDrawingInfo result = new CDtESealAnnotationDrawingInfo(i_annotationInfo.AppAnnotationType, i_annotationInfo.AnnotationID);
            result.ShapeSettings = new CDtShapePropertySettings();
            CDtESealAnnotationDrawingInfo drawingInfo = result as CDtESealAnnotationDrawingInfo;
            // The record must be a CDtSignatureAnnotationInfo.
            CDtSignatureAnnotationInfo info = i_annotationInfo as CDtSignatureAnnotationInfo;

            drawingInfo.X = info.ExternalRect.Left;
            drawingInfo.Y = info.ExternalRect.Top;
            drawingInfo.Width = info.ExternalRect.Width;
            drawingInfo.Height = info.ExternalRect.Height;
            drawingInfo.RotateAngle = info.DrawRotateAngle;
            drawingInfo.Author = info.Author;

            drawingInfo.ImageSourcePath = info.LogoFilePath;
            // A stored seal loaded this way is not temporary.
            drawingInfo.IsTemporary = false;
            drawingInfo.IsWarrant = true;
            // Convert.ToInt32 throws when the stored SignatureID cannot be turned into an int.
            drawingInfo.SignatureID = Convert.ToInt32(info.SignatureID);

            // Returns the seal drawing info with its signature ID.
            return result;
        }
        #endregion

        #region makeManuscriptTextAnnotationDrawingInfo メソッド

        /// <summary>
        /// 手書き文字注釈描画情報を生成する
        /// </summary>
        /// <param name="i_annotationInfo">注釈情報</param>
        /// <returns>注釈描画情報</returns>
        private static CDtAbstractAnnotationDrawingInfo makeManuscriptTextAnnotationDrawingInfo(CDtAbstractAnnotationInfo i_annotationInfo)
        {
            // Built from the stored type, so the four markup types stay apart.
            CDtAbstractAnnotationDrawingInfo result = new CDtManuscriptTextAnnotationDrawingInfo(i_annotationInfo.AppAnnotationType, i_annotationInfo.AnnotationID);
            result.ShapeSettings = new CDtShapePropertySettings();

            CDtManuscriptTextAnnotationDrawingInfo drawingInfo = result as CDtManuscriptTextAnnotationDrawingInfo;
            CDtManuscriptTextAnnotationInfo info = i_annotationInfo as CDtManuscriptTextAnnotationInfo;

            // The stored rect gives the markup's bounds.
            drawingInfo.X = info.ExternalRect.Left;
            drawingInfo.Y = info.ExternalRect.Top;
            drawingInfo.Width = info.ExternalRect.Width;
            drawingInfo.Height = info.ExternalRect.Height;
            drawingInfo.Author = info.Author;

            // 手書き文字情報を図形に入れる
            drawingInfo.SelectionSettings = new CDtTextSelectionPropertySettings(info.ManuscriptTextQuad, null);
            // Opacity is read back from the markup's transparency.
            drawingInfo.Opacity = CDtDataConvertCommon.ConvertToOpacity(info.Transparency);

            // 手書き文字線の色を保存
            drawingInfo.ShapeSettings.LineColor = CDtDataConvertCommon.ConvertToSolidColorBrush(info.Color, 0.0);
            // Line and fill take the same stored color, since only one color is saved per markup.
            drawingInfo.ShapeSettings.FillColor = CDtDataConvertCommon.ConvertToSolidColorBrush(info.Color, 0.0);
            
            // Only text notes get an update date.
            if (i_annotationInfo.AppAnnotationType == AnnotationTypes.TextNote)
            {
                // Only text note marks get an update date. ToString without a format uses the current
                // culture, so the text differs between regional settings.
                drawingInfo.UpdateDate = i_annotationInfo.EditDate.ToString();
            }

            // The quads are set on the selection again after it is built.
            drawingInfo.SelectionSettings.SetTextQuad(info.ManuscriptTextQuad);
            // Returns the markup drawing info.
            return result;
        }
        #endregion

        #region ConvertRichTextInfo メソッド

        /// <summary>
        /// リッチテキスト情報を変換する
        /// </summary>
        /// <param name="i_pdfRichTextData">PDF用リッチテキスト情報</param>
        /// <returns>リッチテキスト情報</returns>
        private static CDtRichTextInfo convertRichTextInfo(CDtPDFRichTextData i_pdfRichTextData)
        {
            // A new rich text object is built for each call.
            CDtRichTextInfo result = new CDtRichTextInfo();

            foreach (var paragraph in i_pdfRichTextData.ParagraphDataList)
            {
                // Paragraphs keep their order.
                var paragraphInfo = convertRichTextParagraphInfo(paragraph);
                result.ParagraphList.Add(paragraphInfo);
            }

            // Text draw info is carried into the editor's rich text as stored.
            foreach (CDtPDFTextInfo textDrawInfo in i_pdfRichTextData.PdfTextInfoList)
            {
                result.TextDrawInfoList.Add(textDrawInfo);
            }

            // Underline and strike-through line info is carried as stored.
            foreach (CDtTextOptionalLineInfo optionalLineInfo in i_pdfRichTextData.OptionalLineInfoList)
            {
                result.OptionalLineInfoList.Add(optionalLineInfo);
            }
            // The stored culture is restored.
            result.CulutureInfo = i_pdfRichTextData.CultureInfo;
            // Returns the rebuilt rich text.
            return result;
        }

        /// <summary>
        /// リッチテキスト段落情報を変換する
        /// </summary>
        /// <param name="i_pdfParagraphData">PDF式リッチテキスト段落情報</param>
        /// <returns>リッチテキスト段落情報</returns>
        private static CDtRichTextParagraphInfo convertRichTextParagraphInfo(CDtPDFRichTextParagraphData i_pdfParagraphData)
        {
            // A new paragraph for each PDF paragraph.
            CDtRichTextParagraphInfo result = new CDtRichTextParagraphInfo();
            // The PDF-side alignment is mapped back to a WPF TextAlignment.
            result.TextAlignment = convertTextAlignment(i_pdfParagraphData.Alignment);
            // Line height is set to 1 here; the value written on save is not read back.
            result.LineHeight = 1;
            // Runs keep their order.
            foreach (var run in i_pdfParagraphData.RunDataList)
            {
                var resultRun = convertRichTextRunInfo(run);
                result.RunList.Add(resultRun);
            }

            // Returns the rebuilt paragraph.
            return result;
        }

        /// <summary>
        /// リッチテキスト詳細行情報を変換する
        /// </summary>
        /// <param name="i_pdfRunData">PDF式リッチテキスト詳細行情報</param>
        /// <returns>リッチテキスト詳細行情報</returns>
        private static CDtRichTextRunInfo convertRichTextRunInfo(CDtPDFRichTextRunData i_pdfRunData)
        {
            // One editor run for each PDF run.
            var result = new CDtRichTextRunInfo();
            result.Text = i_pdfRunData.Text;
            // Font settings are rebuilt as a new object.
            result.FontSettings = convertRichTextFontSettingsInfo(i_pdfRunData.FontSettings);
            // Returns the rebuilt run.
            return result;
        }

        /// <summary>
        /// リッチテキストフォント設定情報を変換する
        /// </summary>
        /// <param name="i_pdfRichTextFontSettings">PDF用リッチテキストフォント設定情報</param>
        /// <returns>リッチテキストフォント設定情報</returns>
        private static CDtRichTextFontSettingsInfo convertRichTextFontSettingsInfo(CDtPDFFontSettings i_pdfRichTextFontSettings)
        {
            // A new settings object for each run.
            CDtRichTextFontSettingsInfo result = new CDtRichTextFontSettingsInfo();
            result.FontName = i_pdfRichTextFontSettings.FontName;
            result.FontSize = i_pdfRichTextFontSettings.FontSize;
            // The color is rebuilt by the shared converter with the argument 0.0; the stored
            // transparency is not read back here.
            result.FontColor = CDtDataConvertCommon.ConvertToSolidColorBrush(i_pdfRichTextFontSettings.Color, 0.0);
            result.IsBold = i_pdfRichTextFontSettings.IsBold;
            result.IsItalic = i_pdfRichTextFontSettings.IsItalic;
            result.IsUnderline = i_pdfRichTextFontSettings.IsUnderline;
            result.IsStrikethrough = i_pdfRichTextFontSettings.IsStrikethrough;
            // Returns the rebuilt font settings.
            return result;
        }
        #endregion

        #region getLinePointSettingsLength メソッド

        /// <summary>
        /// 端点設定の長さを取得する
        /// </summary>
        /// <param name="i_lineEndTypes">直線端点種類</param>
        /// <param name="i_LineWidth">線幅</param>
        /// <param name="i_defaultLength">デフォルト長</param>
        /// <returns>端点設定の長さ</returns>
        private static double getLinePointSettingsLength(LineEndTypes i_lineEndTypes, double i_LineWidth, double i_defaultLength)
        {
            // End styles other than arrows and circles keep the default length passed in.
            double result = i_defaultLength;
            switch (i_lineEndTypes)
            {
                case LineEndTypes.Allow:
                case LineEndTypes.ReverseArrow:
                    // Both arrow styles use the arrow unit length for this line width at scale
                    // 1.0.
                    result = CDtPDFModelCommon.GetArrowUnitLength(i_LineWidth, 1.0);
                    break;
                case LineEndTypes.Circle:
                    // Circle ends use the circle unit radius for this line width at scale 1.0.
                    result = CDtPDFModelCommon.GetCircleUnitRadius(i_LineWidth, 1.0);
                    break;
                default:
                    // NOP
                    break;
            }

            // Returns the end size to store in the line point settings.
            return result;
        }
        #endregion

        #region adjustTextStampRect メソッド

        /// <summary>
        /// テキストスタンプの長方形の位置調整する
        /// </summary>
        /// <param name="i_tragetRect">対象となる長方形</param>
        /// <param name="i_beseRect">起点となる長方形</param>
        /// <param name="i_rotateAngle">回転角度</param>
        /// <returns>座標計算後の長方形</returns>
        private static Rect adjustTextStampRect(Rect i_tragetRect, Rect i_beseRect, double i_rotateAngle)
        {
            // Any angle other than 90, 180 and 270 returns the rect unchanged.
            Rect result = i_tragetRect;

            if (i_rotateAngle == 90)
            {
                // Worked at 90 degrees, with a base of (100, 200, 60, 40) and a target of (5, 3,
                // 20, 10): X is 160 minus 13, which is 147, Y is 200 plus 5, which is 205, and the
                // size becomes 10 by 20.
                result.X = i_beseRect.Right - i_tragetRect.Bottom;
                result.Y = i_beseRect.Top + i_tragetRect.X;
                result.Width = i_tragetRect.Height;
                result.Height = i_tragetRect.Width;
            }
            else if (i_rotateAngle == 180)
            {
                // At 180 degrees the same example gives X 160 minus 25, which is 135, and Y 240
                // minus 13, which is 227, with the size kept.
                result.X = i_beseRect.Right - i_tragetRect.Right;
                result.Y = i_beseRect.Bottom - i_tragetRect.Bottom;
            }
            else if (i_rotateAngle == 270)
            {
                // At 270 degrees the same example gives X 100 plus 3, which is 103, Y 240 minus
                // 25, which is 215, and a size of 10 by 20.
                result.X = i_beseRect.Left + i_tragetRect.Y;
                result.Y = i_beseRect.Bottom - i_tragetRect.Right;
                result.Width = i_tragetRect.Height;
                result.Height = i_tragetRect.Width;
            }

            // Returns the remapped rect.
            return result;
        }
        #endregion

        #region convertToGroupInfo メソッド
        /// <summary>
        /// グループ情報を変換する
        /// </summary>
        /// <param name="i_annotationInfo">PDFアノテーション情報</param>
        /// <returns>グループ情報</returns>
        private static CDtGroupInfo convertToGroupInfo(CDtAbstractAnnotationInfo i_annotationInfo)
        {
            // Stays null when there is no annotation or no group.
            CDtGroupInfo result = null;
            try
            {
                // Uses the local logging variant.
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_annotationInfo);

                if ((i_annotationInfo != null) && (i_annotationInfo.GroupInfo != null))
                {
                    // A new group object is built for the drawing side.
                    result = new CDtGroupInfo();
                    result.ID = i_annotationInfo.GroupInfo.ID;
                    // IDs are added one by one to the new group's list.
                    foreach (uint annotationId in i_annotationInfo.GroupInfo.IDList)
                    {
                        result.IDList.Add(annotationId);
                    }
                    // The selection state is copied along with the IDs.
                    result.Selected = i_annotationInfo.GroupInfo.Selected;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_NAME + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }

            // Returns the group, or null when there is none.
            return result;
        }
        #endregion

        #region convertTextAlignment
        /// <summary>
        /// テキスト配置へ変換
        /// </summary>
        /// <param name="i_alignment">横方向配置タイプ</param>
        /// <returns>テキスト配置</returns>
        private static TextAlignment convertTextAlignment(DtHorizontalAlignment i_alignment)
        {
            // Left is the result for any value the switch does not list; this reverses
            // ConvertDtHorizontalAlignment.
            TextAlignment result = TextAlignment.Left;

            switch (i_alignment)
            {
                case DtHorizontalAlignment.Center:
                    result = TextAlignment.Center;
                    break;

                case DtHorizontalAlignment.Right:
                    result = TextAlignment.Right;
                    break;

                case DtHorizontalAlignment.Left:
                    result = TextAlignment.Left;
                    break;

                case DtHorizontalAlignment.Justify:
                    result = TextAlignment.Justify;
                    break;

                default:
                    // NOP
                    break;
            }

            // Returns the WPF text alignment.
            return result;
        }
        #endregion

        #region convertToUnknownAnnotationInfo メソッド

        /// <summary>
        /// PDFアノテーション用情報を不明種類の情報へ変換
        /// </summary>
        /// <param name="i_annotationInfo">PDFアノテーション情報</param>
        /// <returns>不明注釈情報</returns>
        private static CDtUnknownAnnotationInfo convertToUnknownAnnotationInfo(CDtAbstractAnnotationInfo i_annotationInfo)
        {
            // The new record is typed Unknown, so it loads as an unknown annotation.
            CDtUnknownAnnotationInfo result = new CDtUnknownAnnotationInfo(AnnotationTypes.Unknown);
            // The fields copied below are the ones every annotation has; shape and stamp data are
            // not carried over.
            result.AnnotationID = i_annotationInfo.AnnotationID;
            result.Author = i_annotationInfo.Author;
            result.CreationDate = i_annotationInfo.CreationDate;
            result.DrawRotateAngle = i_annotationInfo.DrawRotateAngle;
            result.EditDate = i_annotationInfo.EditDate;
            result.ExternalRect = i_annotationInfo.ExternalRect;
            result.GroupInfo = i_annotationInfo.GroupInfo;
            result.PageNumber = i_annotationInfo.PageNumber;
            // Popup and group are assigned, not rebuilt, so the popup and group still show after
            // the conversion.
            result.PopupInfo = i_annotationInfo.PopupInfo;
            result.PrivateData = i_annotationInfo.PrivateData;
            result.RenderingOffset = i_annotationInfo.RenderingOffset;
            result.Title = i_annotationInfo.Title;
            result.ZIndex = i_annotationInfo.ZIndex;
            result.ZoomRate = i_annotationInfo.ZoomRate;
            // Returns the unknown-typed record for makeUnknownAnnotationDrawingInfo.
            return result;
        }
        #endregion
    }
}
