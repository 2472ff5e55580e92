/*
 * Builds the drawn content of an annotation through a contents editor, and works out which
 * annotation type an existing annotation represents. Stamp decorations, separators and rich text
 * runs become line and text edit objects. These are created on the editor for the annotation's own
 * type, positioned against a reference rectangle with adjustRotatePoint or setRotateTextContent,
 * and then clipped to a given area using m_pageSize. Rich text is also regrouped into one string
 * and one char state per run and handed to the annotation through SetProperty. Type analysis first
 * consults private data, then the underlying annotation kind, and for stamps counts the edit
 * objects by kind.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    using CIwAPIException = Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwAPIException;
    /// <summary>
    /// PDFAnnotationクラスをCNPL用にしたクラスファイル.
    /// </summary>
    internal partial class CDtDALVINIAAnnotationAccess : CDtPDFError
    {
        /// <summary>
        /// テキストBlock編集させるデータを作成する.
        /// </summary>
        /// <param name="i_blockTextDrawingData">テキストコードデータ.</param>
        /// <param name="i_rotate">コメントの回転</param>
        /// <param name="i_clipArea">クリップエリア</param>
        public void createStampTextDecoration(CDtNormalizeStampBlockDrawingData i_blockTextDrawingData, double i_rotate, Rect i_clipArea)
        {
            // The editor is fetched once for the annotation's current type, and every underline
            // and strikethrough below is added to it as a separate line object.
            CDtDALVINIAContentsEditorAccess work_editor = GetContentsEditor(GetAnnotationType());
            foreach (var lineDrawData in i_blockTextDrawingData.LineDataList)
            {
                // Lines with no text info are skipped, so the First and Last calls below always
                // have at least one element to read.
                if (lineDrawData.PDFTextInfoList.Count > 0)
                {
                    // One decoration spans the whole line, from the first run's start point to the
                    // last run's end point, even when the line holds several runs. Width, colour
                    // and transparency are taken from the first run only.
                    CDtPDFTextInfo first_info = lineDrawData.PDFTextInfoList.First();
                    CDtPDFTextInfo last_info = lineDrawData.PDFTextInfoList.Last();

                    // The line's text rectangle is the reference that adjustRotatePoint uses to
                    // place the start and end points for the given rotation.
                    Rect drawTextRect = lineDrawData.TextRectangle;

                    //アンダーラインあり
                    if (i_blockTextDrawingData.IsUnderline)
                    {
                        // The underline is always solid, whatever the run's own settings, and is
                        // drawn in the font colour and text transparency of the first run.
                        var undersrideLine = new CDtPDFLineInfo();
                        undersrideLine.StartPoint = adjustRotatePoint(first_info.UnderlineStart, i_rotate, drawTextRect);
                        undersrideLine.EndPoint = adjustRotatePoint(last_info.UnderlineEnd, i_rotate, drawTextRect);
                        undersrideLine.LineWidth = first_info.UnderlineWidth;
                        undersrideLine.LineStyle = LineTypes.Solid;
                        undersrideLine.LineStrokeColor24Bit = first_info.FontColor;
                        undersrideLine.TransLineStroke = first_info.TextTransparency;
                        // CreateEditLine receives m_pageSize, and the clip that follows is set
                        // with the same page size, so both are expressed in the same page terms.
                        CDtDALVINIAEditObjectAccess lineEditObj = work_editor.CreateEditLine(undersrideLine, m_pageSize);
                        lineEditObj.SetClipArea(i_clipArea, m_pageSize);
                    }

                    //打ち消し線あり
                    if (i_blockTextDrawingData.IsStrikethrough)
                    {
                        // Built exactly like the underline but from the strikethrough points and
                        // width. When both flags are set, a line yields two independent line
                        // objects.
                        var strikethrough = new CDtPDFLineInfo();
                        strikethrough.StartPoint = adjustRotatePoint(first_info.StrikethroughStart, i_rotate, drawTextRect);
                        strikethrough.EndPoint = adjustRotatePoint(last_info.StrikethroughEnd, i_rotate, drawTextRect);
                        strikethrough.LineWidth = first_info.StrikethroughWidth;
                        strikethrough.LineStyle = LineTypes.Solid;
                        strikethrough.LineStrokeColor24Bit = first_info.FontColor;
                        strikethrough.TransLineStroke = first_info.TextTransparency;
                        CDtDALVINIAEditObjectAccess lineEditObj = work_editor.CreateEditLine(strikethrough, m_pageSize);
                        lineEditObj.SetClipArea(i_clipArea, m_pageSize);
                    }
                }
            }
        }

        /// <summary>
        /// スタンプセパレータ情報ラインを生成する.
        /// </summary>
        /// <param name="i_stampAnnotationRect">annotationのrect</param>
        /// <param name="i_lineThicknessPt">線幅</param>
        /// <param name="i_lineColor">線色</param>
        /// <param name="i_transparency">透過</param>
        /// <param name="i_rotate">アノテーションの回転角度</param>
        /// <param name="i_clipArea">クリップエリア</param>
        /// <param name="i_sparatorList">スタンプセパレータ情報</param>
        public void createStampSeparator(Rect i_stampAnnotationRect, double i_lineThicknessPt, int i_lineColor, double i_transparency, double i_rotate, Rect i_clipArea, IList<CDtTextStampSeparatorInfo> i_sparatorList)
        {
            // Each separator entry yields one solid line sharing the given thickness, colour and
            // transparency. An empty list creates nothing.
            CDtDALVINIAContentsEditorAccess lineEditor = GetContentsEditor(GetAnnotationType());
            foreach (var seperatorInfo in i_sparatorList)
            {
                var sLineInfo = new CDtPDFLineInfo();
                sLineInfo.LineStyle = LineTypes.Solid;
                sLineInfo.LineWidth = i_lineThicknessPt;
                sLineInfo.LineStrokeColor24Bit = i_lineColor;
                sLineInfo.TransLineStroke = i_transparency;
                // The points are rotated against the whole stamp annotation rectangle rather than
                // a per-line text rectangle.
                sLineInfo.StartPoint = adjustRotatePoint(seperatorInfo.Start, i_rotate, i_stampAnnotationRect);
                sLineInfo.EndPoint = adjustRotatePoint(seperatorInfo.End, i_rotate, i_stampAnnotationRect);
                CDtDALVINIAEditObjectAccess lineEditObj = lineEditor.CreateEditLine(sLineInfo, m_pageSize);
                lineEditObj.SetClipArea(i_clipArea, m_pageSize);
            }
        }

        /// <summary>
        /// CNPL内部のコンテンツエディタに編集データを作成する.
        /// </summary>
        /// <param name="i_pdfRichTextData">編集変更内容を保持したデータ</param>
        /// <param name="i_clipArea">クリップエリア</param>
        /// <param name="i_rotate">回転情報</param>
        /// <param name="i_borderThickness">枠線幅（回転矩形からインターセクトする際に利用）</param>
        /// <returns>結果</returns>
        public bool CreateContentsEditorTextInfo(CDtPDFRichTextData i_pdfRichTextData, Rect i_clipArea, double i_rotate, double i_borderThickness)
        {
            //返却結果
            bool result = true;
            //矩形文字編集で利用し、テキスト作成時に、「矩形文字描画不可」 の場合、trueを返す.
            bool isImpossibleCreateText = false;
            // The editor is fetched before the null check. With null data nothing is created and
            // the method still returns true.
            CDtDALVINIAContentsEditorAccess contentsEditor = GetContentsEditor(GetAnnotationType());
            if (i_pdfRichTextData != null)
            {
                //クリップエリア・・・内間DeviceIndependentPixel → デバイスピクセル

                //枠線を考慮した矩形とする
                double borderWidth = CDtDataConvertCommon.ConvertPointToDevPixel(i_borderThickness);

                // A negative inflate shrinks every side by the border width in device pixels. For
                // example, a clip of (0,0,100,50) with a 2 px border becomes (2,2,96,46).
                Rect rotateAndBorderRect = Rect.Inflate(i_clipArea, -borderWidth, -borderWidth);

                //頂点が矩形から外れてしまっている場合ClipAreaが負になる場合がある→その場合は、0で補正して描画を行う。
                if (rotateAndBorderRect == Rect.Empty)
                {
                    // Rect.Empty has infinite position and negative size, so it is replaced by a
                    // zero rectangle at the origin to give a usable clip.
                    rotateAndBorderRect = new Rect();
                }

                //アノテーション描画領域コピー
                Rect drawArea = i_pdfRichTextData.AnnotationRect;

                //テキストコンテンツ作製
                if (i_pdfRichTextData.PdfTextInfoList != null && 0 < i_pdfRichTextData.PdfTextInfoList.Count)
                {
                    //エディタに渡したテキスト情報は、改行も含んでいる。
                    foreach (var pdfTextInfo in i_pdfRichTextData.PdfTextInfoList)
                    {
                        //改行は渡さない
                        if (!CDtPDFTextInfoAnalyzer.IsNewline(pdfTextInfo.Text))
                        {
                            //テキストオブジェクト作成
                            CDtDALVINIAEditObjectAccess txtEditObj = contentsEditor.CreateEditText(pdfTextInfo, m_pageSize);
                            // A null edit object marks the text as not drawable and stops the
                            // loop. Text objects already created stay in the editor, but the
                            // optional lines and the FreeText property are then skipped and false
                            // is returned.
                            if (txtEditObj == null)
                            {
                                isImpossibleCreateText = true;
                                break;  //文字列追加に失敗した場合は終了
                            }

                            //回転情報がある場合は回転を適用
                            if (i_rotate != 0d)
                            {
                                // Only non-zero rotations reposition the object, using the
                                // annotation rectangle as the frame the rotated text must land in.
                                setRotateTextContent(txtEditObj, i_rotate, drawArea);
                            }

                            //クリップを設定する
                            txtEditObj.SetClipArea(rotateAndBorderRect, m_pageSize);
                        }
                    }
                }

                //オプショナル線追加
                if (isImpossibleCreateText == false && i_pdfRichTextData.OptionalLineInfoList != null
                        && 0 < i_pdfRichTextData.OptionalLineInfoList.Count)
                {
                    // Each optional line is drawn as a stroke through the vertical middle of its
                    // outer rectangle, with the stroke width equal to the rectangle height, so the
                    // stroke fills the rectangle.
                    foreach (var lineInfo in i_pdfRichTextData.OptionalLineInfoList)
                    {
                        var paintlineInfo = new CDtPDFLineInfo();

                        // 線を書くのにマージンの関係で書く位置を調整する.
                        double midY = lineInfo.OuterRectangle.Y + (lineInfo.OuterRectangle.Height / 2);
                        // Worked example: an outer rectangle with Y=10 and Height=4 gives midY=12,
                        // and a 4-wide stroke along y=12 covers 10 to 14. The ends run from its
                        // Left to its Right.
                        Point start = new Point(lineInfo.OuterRectangle.Left, midY);
                        Point end = new Point(lineInfo.OuterRectangle.Right, midY);
                        paintlineInfo.StartPoint = adjustRotatePoint(start, i_rotate, drawArea);
                        paintlineInfo.EndPoint = adjustRotatePoint(end, i_rotate, drawArea);
                        paintlineInfo.LineWidth = lineInfo.OuterRectangle.Height;
                        paintlineInfo.LineStyle = LineTypes.Solid;
                        paintlineInfo.LineStrokeColor24Bit = lineInfo.Color24bit;
                        paintlineInfo.TransLineStroke = lineInfo.Transparency;
                        CDtDALVINIAEditObjectAccess lineEditObj = contentsEditor.CreateEditLine(paintlineInfo, m_pageSize);
                        // Lines are clipped by the same border-shrunk rectangle as the text, so
                        // decorations never cross the frame.
                        lineEditObj.SetClipArea(rotateAndBorderRect, m_pageSize);
                    }
                }

                //AnnotationTypesから、プロパティを追加する。
                switch (i_pdfRichTextData.AnnotationType)
                {
                    // Only these three kinds receive the regrouped text as an annotation property,
                    // and only when every text object was created.
                    case AnnotationTypes.TextBox:
                    case AnnotationTypes.FreeText:
                    case AnnotationTypes.Callout:  //callout...Arrow
                        if (!isImpossibleCreateText)
                        {
                            setFreeTextAnnotationProperty(i_pdfRichTextData);
                        }
                        break;
                    default:
                        break;
                }

                // The result turns false only in the case where text could not be created; a null
                // data object or an empty list still yields true.
                if (isImpossibleCreateText)
                {
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// 回転情報を加味し、テキストGeometryのrectを設定する
        /// </summary>
        /// <param name="i_editObjectAccess">CNPLのオブジェクトアクセス</param>
        /// <param name="i_rotate">回転量</param>
        /// <param name="i_textContentRect">回転情報を加味した矩形</param>
        private void setRotateTextContent(CDtDALVINIAEditObjectAccess i_editObjectAccess, double i_rotate, Rect i_textContentRect)
        {
            // The guard is repeated here, so a zero angle leaves the object untouched even if this
            // method is called directly.
            if (i_rotate != 0d)
            {
                // The bounding box the library reports for the created object is turned into a
                // rectangle in page terms, using m_pageSize.
                CIwDQuad geometryBBox = i_editObjectAccess.GetEditObjectBBox();
                Rect geometryRect = CDtDALVINIAAccessCommon.ConvertToSystemWindowsRect(new CIwDALVINIAFixedRect()
                {
                    Left = geometryBBox.TopLeftX,
                    Top = geometryBBox.TopLeftY,
                    Right = geometryBBox.BottomRightX,
                    Bottom = geometryBBox.BottomRightY,
                }, m_pageSize);

                //左下の座標は、90度の回転であれば、以下位置に移動する。
                Rect deviceTextRect = Rect.Empty;
                Point rotateAdjust = new Point();
                // For 90 degrees, the corner offsets are swapped onto the other axes and width and
                // height are exchanged. Example: with a content rectangle of (0,0,100,50) and
                // geometry Left 10 and Bottom 20, the adjustment is (10,20), giving X=100-20=80
                // and Y=0+10=10, with the geometry's height as width.
                if (i_rotate == 90d)
                {
                    rotateAdjust.X = geometryRect.Left - i_textContentRect.Left;
                    rotateAdjust.Y = geometryRect.Bottom - i_textContentRect.Top;
                    deviceTextRect = new Rect(i_textContentRect.Right - rotateAdjust.Y, i_textContentRect.Top + rotateAdjust.X, geometryRect.Bottom - geometryRect.Top, geometryRect.Right - geometryRect.Left);
                }
                else if (i_rotate == 180d)
                {
                    // For 180 degrees, the offsets are measured from the far corner and mirrored
                    // on both axes, and the size is kept. Example: with a content rectangle of
                    // (0,0,100,50) and geometry Right 30 and Bottom 20, the box lands at X=70 and
                    // Y=30.
                    rotateAdjust.X = geometryRect.Right - i_textContentRect.Left;
                    rotateAdjust.Y = geometryRect.Bottom - i_textContentRect.Top;
                    deviceTextRect = new Rect(i_textContentRect.Right - rotateAdjust.X, i_textContentRect.Bottom - rotateAdjust.Y, geometryRect.Right - geometryRect.Left, geometryRect.Bottom - geometryRect.Top);
                }
                else if (i_rotate == 270d)
                {
                    // For 270 degrees, the vertical offset becomes the distance from the left edge
                    // and the horizontal offset is taken up from the bottom edge, with width and
                    // height exchanged as for 90.
                    rotateAdjust.X = geometryRect.Right - i_textContentRect.Left;
                    rotateAdjust.Y = geometryRect.Top - i_textContentRect.Top;
                    deviceTextRect = new Rect(i_textContentRect.Left + rotateAdjust.Y, i_textContentRect.Bottom - rotateAdjust.X, geometryRect.Bottom - geometryRect.Top, geometryRect.Right - geometryRect.Left);
                }

                //デバイスピクセルの中心座標を算出する
                var devCenterPoint = new Point(deviceTextRect.X + (deviceTextRect.Width / 2), deviceTextRect.Y + (deviceTextRect.Height / 2));
                // The target centre is compared with the unrotated device quad. The move needed is
                // the offset that CalculateErrcoordinate derives from them for this page size.
                var devNoRotate = CDtPDFModelCommon.ConvertPixcelQuad(geometryBBox);
                Point calcDiffPos = CDtDALVINIAAccessCommon.CalculateErrcoordinate(devCenterPoint, devNoRotate, m_pageSize);

                //Xについては、特になにも気にしない
                //ただし、原点が左下になるため、マイナスをかけて、もとに戻す必要があります。
                //トンボのトリム位置調整の影響でマイナスになることがあるので気を付ける.
                i_editObjectAccess.MoveEditObject((IW_DALVINIA_FIXED)CIwUnitConverter.DevPixelToPt(calcDiffPos.X),
                    (IW_DALVINIA_FIXED)CIwUnitConverter.DevPixelToPt(calcDiffPos.Y * -1d));

                // The rotation is applied only after the move, converted from degrees to the
                // library's fixed-point type.
                i_editObjectAccess.SetRotate((IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(i_rotate));
            }
        }

        /// <summary>
        /// i_dalviniaAnnotationのIndexを得ます。
        /// </summary>
        /// <returns>Index.</returns>
        internal uint GetIndexDALVINIAAnnotationAccess()
        {
            // The index is filled through the ref argument. Any exception, including library ones,
            // is logged and rethrown without calling SupportCPDFLAPIException.
            uint index = 0;
            try
            {
                m_dalviniaAnnotation.GetIndex(ref index);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }

            return index;
        }

        /// <summary>
        /// FreeTextアノテーションプロパティを設定します。
        /// </summary>
        /// <param name="i_pdfRichTextData">PDF回転文字矩形RichText情報.(取得時用)</param>
        private void setFreeTextAnnotationProperty(CDtPDFRichTextData i_pdfRichTextData)
        {
            try
            {
                // Both arrays are filled by makeAnnotationTextPropertyInfo and stay index-aligned,
                // one entry per text run.
                CIwCharState[] charStateArray;
                string[] textArray;

                // 文字情報から、文字情報、文字状態情報を生成する.
                makeAnnotationTextPropertyInfo(
                    i_pdfRichTextData,
                    out charStateArray,
                    out textArray);

                // m_dalviniaAnnotation must be a CIwDALVINIAFreeTextAnnotation, or the as-cast gives null.
                // When no run has text, null arrays are passed as they are.
                var freeTextAnnot = m_dalviniaAnnotation as CIwDALVINIAFreeTextAnnotation;
                freeTextAnnot.SetProperty(textArray, charStateArray);
            }
            catch (CIwAPIException i_ex)
            {
                SupportCPDFLAPIException(i_ex);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
        }

        /// <summary>
        /// ポップアップアノテーションプロパティを設定します。
        /// </summary>
        /// <param name="i_pdfRichTextData">PDF回転文字矩形RichText情報.(取得時用)</param>
        internal void SetPopupProperty(CDtPDFRichTextData i_pdfRichTextData)
        {
            try
            {
                CIwCharState[] charStateArray;
                string[] textArray;

                // 文字情報から、文字情報、文字状態情報を生成する.
                makeAnnotationTextPropertyInfo(
                    i_pdfRichTextData,
                    out charStateArray,
                    out textArray);
                // When no run had text, both arrays come back null. The popup then gets a single
                // empty string with null char states, unlike the FreeText path.
                if (textArray == null && charStateArray == null)
                {
                    textArray = new string[1];
                    textArray[0] = string.Empty;
                }

                // The popup property is set on the annotation as it is, without casting to a
                // specific annotation class.
                m_dalviniaAnnotation.SetProperty(textArray, charStateArray);
            }
            catch (CIwAPIException i_ex)
            {
                SupportCPDFLAPIException(i_ex);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
        }

        /// <summary>
        /// 文字情報から、文字情報、文字状態情報を生成する.
        /// </summary>
        /// <param name="i_pdfRichTextData"> PDF回転文字矩形RichText情報.(取得時用) </param>
        /// <param name="o_charStateArray">文字状態情報の配列.</param>
        /// <param name="o_textArray">文字情報の配列.</param>
        private void makeAnnotationTextPropertyInfo(CDtPDFRichTextData i_pdfRichTextData, out CIwCharState[] o_charStateArray, out string[] o_textArray)
        {
            // The outputs stay null unless at least one run with text is found, which is the case
            // that the callers test for.
            o_charStateArray = null;
            o_textArray = null;

            // 文字列ごとに文字状態と文字情報の配列にした形でアノテーションに渡す必要がある.
            // 文字列単位のリストに再編成する　文字の進み方をベースに再編成する必要がある為.
            IList<CDtPDFTextInfo> textInfoList = i_pdfRichTextData.PdfTextInfoList;
            if (textInfoList != null && 0 < textInfoList.Count)
            {
                // Text info entries are smaller than runs. Each run consumes consecutive entries
                // until their text lengths reach the run length, and pos is shared across all
                // paragraphs. The runs must therefore follow the same order as the text info list.
                IList<CDtPDFTextInfo> togatherTextInfoList = new List<CDtPDFTextInfo>();
                int pos = 0;
                foreach (var one_line_info in i_pdfRichTextData.ParagraphDataList)
                {
                    foreach (var one_annt_run_info in one_line_info.RunDataList)
                    {
                        List<Rect> spacingList = new List<Rect>();
                        int startindex = pos;
                        int lastindex = pos;
                        // A run with null or empty text has length 0, consumes no entries and adds
                        // nothing to the result.
                        int runLength = (string.IsNullOrEmpty(one_annt_run_info.Text) == false) ?
                            one_annt_run_info.Text.Length : 0;

                        // アノテーションの矩形描画情報　複数書き出しにも対応
                        if (0 < runLength)
                        {
                            // Worked example: for the run "abcd" over the entries "ab", "c" and
                            // "d", the loop adds 2, 1 and 1. This leaves startindex 0, lastindex 2
                            // and pos 3 for the next run.
                            for (var i = 0; i < runLength;)
                            {
                                lastindex = pos;
                                // The write offsets of every consumed entry are appended in order,
                                // so the merged run keeps the spacing of each character.
                                spacingList.AddRange(textInfoList[pos].TextWriteOffset);
                                i += textInfoList[pos].Text.Length;
                                pos++;
                            }

                            // Attributes that describe where the run starts come from its first
                            // entry, while the end points, end index and alignment come from its
                            // last entry.
                            CDtPDFTextInfo addData = new CDtPDFTextInfo()
                            {
                                // アノテーション形式で積み上げるものを探す
                                FontSize = textInfoList[startindex].FontSize,
                                FontColor = textInfoList[startindex].FontColor,
                                BaselineStart = textInfoList[startindex].BaselineStart,
                                IsBold = textInfoList[startindex].IsBold,
                                IsItalic = textInfoList[startindex].IsItalic,
                                StrikethroughStart = textInfoList[startindex].StrikethroughStart,
                                StrikethroughWidth = textInfoList[startindex].StrikethroughWidth,
                                UnderlineStart = textInfoList[startindex].UnderlineStart,
                                UnderlineWidth = textInfoList[startindex].UnderlineWidth,
                                StartIndex = textInfoList[startindex].StartIndex,
                                RotateAngle = textInfoList[startindex].RotateAngle,
                                TextTransparency = textInfoList[startindex].TextTransparency,
                                EditObjectEditing = textInfoList[startindex].EditObjectEditing,
                                FontEmbed = textInfoList[startindex].FontEmbed,
                                LineCount = textInfoList[startindex].LineCount,

                                // アノテーション形式で 書き出し方法や、文字送りの方法が違う項目
                                // 終了する場所の文字表示
                                BaselineEnd = textInfoList[lastindex].BaselineEnd,
                                StrikethroughEnd = textInfoList[lastindex].StrikethroughEnd,
                                UnderlineEnd = textInfoList[lastindex].UnderlineEnd,
                                EndIndex = textInfoList[lastindex].EndIndex,

                                // アノテーションに送る場合に揃え位置を送る必要がある 自前で改行を生成
                                Alignment = textInfoList[lastindex].Alignment,
                            };

                            // The merged spacing list collected in the loop is set in one step
                            // after the object is built.
                            addData.SetTextWriteOffset(spacingList);

                            // TEXTっぽいところの結合と取得を行う
                            addData.Text = one_annt_run_info.Text;
                            // The text and font name come from the run itself, not from the
                            // entries, so the run's own string and font win over the pieces.
                            addData.FontName = one_annt_run_info.FontSettings.FontName;
                            togatherTextInfoList.Add(addData);
                        }
                    }
                }

                if (0 < togatherTextInfoList.Count)
                {
                    // Both arrays are sized to the merged run count, so a text string and its char
                    // state share the same index.
                    o_charStateArray = new CIwCharState[togatherTextInfoList.Count];
                    o_textArray = new string[togatherTextInfoList.Count];
                    int index = 0;
                    foreach (var txtInfo in togatherTextInfoList)
                    {
                        o_textArray[index] = txtInfo.Text;
                        // Each char state is built by MakeCharState from the merged run and the
                        // page size.
                        o_charStateArray[index] = CDtDALVINIAAnnotationAccessEdit.MakeCharState(txtInfo, m_pageSize);
                        index++;
                    }
                }
            }
        }

        /// <summary>
        /// CNPLの編集オブジェクトから、プレゼントアノテーションタイプを解析する.
        /// </summary>
        /// <returns> アノテーション種類の解析結果. </returns>
        internal AnnotationTypes AnalyzeAnnotationTypes()
        {
            // The overload without an argument analyses with no exclusion, so stamps are always
            // inspected by their contents.
            return AnalyzeAnnotationTypes(DtDataExclusion.None);
        }

        /// <summary>
        /// CNPLの編集オブジェクトから、プレゼントアノテーションタイプを解析する.
        /// </summary>
        /// <param name="i_dataExclusion">DOMReader作成時の除外指定.</param>
        /// <returns> アノテーション種類の解析結果. </returns>
        internal AnnotationTypes AnalyzeAnnotationTypes(DtDataExclusion i_dataExclusion)
        {
            AnnotationTypes analyzeAnotationType = AnnotationTypes.Unknown;
            try
            {
                // A type found in private data takes precedence. The underlying annotation kind is
                // consulted only when that lookup gives Unknown.
                analyzeAnotationType = getAnnotationTypesFromPrivateData(i_dataExclusion);
                if (analyzeAnotationType == AnnotationTypes.Unknown)
                {
                    IwAnnotationType type = GetAnnotationType();
                    switch (type)
                    {
                        // Widget, note, ink and unknown-kind annotations are all treated as Text.
                        case IwAnnotationType.AnnotationWidget:
                        case IwAnnotationType.AnnotationText:
                        case IwAnnotationType.AnnotationInk:
                        case IwAnnotationType.AnnotationUnknown:
                            analyzeAnotationType = AnnotationTypes.Text;
                            break;

                        // These kinds are left as Unknown without logging, unlike unlisted kinds,
                        // which reach the default branch.
                        case IwAnnotationType.AnnotationAll:
                        case IwAnnotationType.AnnotationSquiggly:
                        case IwAnnotationType.AnnotationCircle:
                        case IwAnnotationType.AnnotationSquare:
                        case IwAnnotationType.AnnotationLine:
                        case IwAnnotationType.AnnotationSound:
                        case IwAnnotationType.AnnotationMovie:
                        case IwAnnotationType.AnnotationScreen:
                        case IwAnnotationType.AnnotationPrinterMark:
                        case IwAnnotationType.AnnotationTrapnet:
                            analyzeAnotationType = AnnotationTypes.Unknown;
                            break;

                        case IwAnnotationType.AnnotationLink:
                            analyzeAnotationType = AnnotationTypes.Link;
                            break;

                        case IwAnnotationType.AnnotationFreeText:
                            // A FreeText annotation with any callout points counts as Callout.
                            // Without callout points it counts as plain FreeText.
                            CIwDALVINIAFixedPoint[] calloutPointArray = GetFreeTextCalloutPosition();
                            if (calloutPointArray.Length != 0)
                            {
                                analyzeAnotationType = AnnotationTypes.Callout;
                            }
                            else
                            {
                                analyzeAnotationType = AnnotationTypes.FreeText;
                            }

                            break;

                        case IwAnnotationType.AnnotationPolygon:
                            analyzeAnotationType = AnnotationTypes.Polygon;
                            break;

                        case IwAnnotationType.AnnotationPopup:
                            analyzeAnotationType = AnnotationTypes.Popup;
                            break;

                        case IwAnnotationType.AnnotationHighLight:
                            analyzeAnotationType = AnnotationTypes.Highlight;
                            break;

                        case IwAnnotationType.AnnotationStrikeOut:
                            analyzeAnotationType = AnnotationTypes.Strikethrough;
                            break;

                        case IwAnnotationType.AnnotationUnderline:
                            analyzeAnotationType = AnnotationTypes.Underline;
                            break;

                        case IwAnnotationType.AnnotationStamp:
                            // With the NeedOwnerAuthority exclusion set, a stamp is taken as Text
                            // without looking at its contents.
                            if (!((i_dataExclusion & DtDataExclusion.NeedOwnerAuthority) == DtDataExclusion.NeedOwnerAuthority))
                            {
                                // Stamps are classified by counting the kinds of their edit
                                // objects, in AnalyzeStampAnnotationType.
                                analyzeAnotationType = AnalyzeStampAnnotationType();
                            }
                            else
                            {
                                analyzeAnotationType = AnnotationTypes.Text;
                            }

                            break;

                        case IwAnnotationType.AnnotationCaret:
                            // A caret annotation maps to Caret whether or not it has a popup.
                            analyzeAnotationType = AnnotationTypes.Caret;
                            if (m_dalviniaAnnotation.GetPopup() != null)
                            {
                                analyzeAnotationType = AnnotationTypes.Caret;
                            }
                            break;

                        case IwAnnotationType.AnnotationPolyLine:
                            analyzeAnotationType = AnnotationTypes.Polyline;
                            break;

                        case IwAnnotationType.AnnotationFileAttachment:
                            analyzeAnotationType = AnnotationTypes.FileAttachment;
                            break;

                        default:
                            // Kinds not listed above are logged as a warning with their value and
                            // reported as Unknown.
                            CDtDefines.LOGGER.LogWarning(" Unanalyzable Annotation is detected. {0}", type);
                            analyzeAnotationType = AnnotationTypes.Unknown;
                            break;
                    }
                }
            }
            catch (CIwAPIException i_ex)
            {
                // Library errors go to SupportCPDFLAPIException. If that returns, the method
                // returns the last value assigned, which is Unknown when nothing was assigned yet.
                SupportCPDFLAPIException(i_ex);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }

            return analyzeAnotationType;
        }

        /// <summary>
        /// スタンプ型アノテーション解析.
        /// </summary>
        /// <remarks>
        /// テキストアノテーションに関しては編集結果の矩形を優先して文字コードデータ化する  。
        /// アノテーションの主たる内容をタイプとして判定する。
        /// </remarks>
        /// <returns>スタンプ解析結果.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public AnnotationTypes AnalyzeStampAnnotationType()
        {
            // Text is the fallback when no rule below assigns a type, including when the
            // combination of objects is unsupported.
            AnnotationTypes analyzeAnotationType = AnnotationTypes.Text;
            try
            {
                // The edit objects are always read through the stamp editor, whatever kind the
                // annotation reports.
                IList<CDtDALVINIAEditObjectAccess> editObjList = GetContentsEditor(IwAnnotationType.AnnotationStamp)
                    .GetEditObjects();
                int imgCount = 0;
                int lineCount = 0;
                int textCount = 0;
                int textPrivateCount = 0;
                int tblCount = 0;
                int othrsCount = 0;
                bool isPossibleRotate = true;
                foreach (var eObj in editObjList)
                {
                    bool isTextObjReadOrder = false;
                    switch (eObj.GetEditObjectType())
                    {
                        // The counters map as follows: Text objects to textPrivateCount, PolyShape
                        // and Shading to textCount, Image to imgCount, Group to tblCount, and
                        // anything else to othrsCount.
                        case IwEditObjectType.Text:
                            textPrivateCount++;
                            isTextObjReadOrder = true;
                            break;
                        case IwEditObjectType.Line:
                            lineCount++;
                            break;
                        case IwEditObjectType.PolyShape:
                        case IwEditObjectType.Shading:
                            textCount++;
                            isTextObjReadOrder = true;
                            break;
                        case IwEditObjectType.Image:
                            imgCount++;
                            isTextObjReadOrder = true;
                            break;
                        case IwEditObjectType.Group:
                            tblCount++;
                            break;
                        default:
                            othrsCount++;
                            break;
                    }

                    // 4方向 (90度単位)の回転の場合、回転は読み込み限定でサポートは出来る。0は回転ナシとみなす
                    if (isTextObjReadOrder && isPossibleRotate)
                    {
                        // Rotation is checked only for Text, PolyShape, Shading and Image objects.
                        // Any angle other than 0, 90, 180 or 270 clears isPossibleRotate, and once
                        // it is cleared the remaining objects are not checked.
                        double angle = eObj.GetRotate();
                        if (angle != 0 && angle != 90 && angle != 180 && angle != 270)
                        {
                            isPossibleRotate = false;
                        }
                    }
                }

                // Exactly one group and no images, text, shapes or lines makes a table or an
                // eSeal; objects counted as others do not affect this test.
                if (1 == tblCount &&
                    (imgCount + textCount + textPrivateCount + lineCount == 0))
                {
                    // テーブルのみで構成されているオブジェクトにおいて、インクアノテーションの場合は、
                    // Esealアノテーションとして判定する
                    if (IsESealAnnotation(editObjList))
                    {
                        analyzeAnotationType = AnnotationTypes.ESeal;
                    }
                    else
                    {
                        analyzeAnotationType = AnnotationTypes.Table;
                    }
                }
                else
                {
                    // Every other combination needs version 2 private data to be supported at all.
                    CDtPDFPrivateData privData = GetPrivateData();

                    // 「画像Pathテキスト」の組合せデータに限定　それ以外のデータ形式は未対応とする  。
                    // OFF回転も不可
                    bool isSupportData = false;
                    if (privData != null && privData.IsVersion2())
                    {
                        // A supported combination has no other objects, no groups and only
                        // right-angle rotations. It may hold one Text object or one PolyShape or
                        // Shading object, but not both. Lines are allowed only alongside at least
                        // one image, so an image with a line and one text object is supported,
                        // while two Text objects leave the type as Text.
                        if ((othrsCount == 0) && (tblCount == 0) && isPossibleRotate)
                        {
                            if (((textPrivateCount == 0) && (textCount == 0)) ||
                                ((textPrivateCount == 0) && (1 == textCount)) ||
                                ((1 == textPrivateCount) && (textCount == 0)))
                            {
                                if (lineCount != 0)
                                {
                                    // ラインの場合は画像とラインを配置したタイプとなる
                                    if (imgCount != 0)
                                    {
                                        isSupportData = true;
                                    }
                                }
                                else
                                {
                                    isSupportData = true;
                                }
                            }
                        }
                    }

                    if (isSupportData)
                    {
                        // Among supported data, having no counted objects or having any text or
                        // shape gives Image. Only images and lines take the type from private
                        // data, which is Unknown when that type is not set.
                        if (imgCount + textCount + textPrivateCount + lineCount == 0)
                        {
                            analyzeAnotationType = AnnotationTypes.Image;
                        }
                        else if ((textPrivateCount + textCount != 0))
                        {
                            analyzeAnotationType = AnnotationTypes.Image;
                        }
                        else
                        {
                            analyzeAnotationType = (privData.AnnotationType == null) ? AnnotationTypes.Unknown : privData.AnnotationType.Value;
                        }
                    }
                }
            }
            catch (CIwAPIException i_ex)
            {
                // Library errors go to SupportCPDFLAPIException. If that returns, the default Text
                // or the last value assigned is returned.
                SupportCPDFLAPIException(i_ex);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }

            return analyzeAnotationType;
        }
    }
}
