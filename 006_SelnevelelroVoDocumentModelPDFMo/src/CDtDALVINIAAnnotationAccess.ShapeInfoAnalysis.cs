/*
 * Reads the style, geometry and text of a wrapped PDF annotation into editor-side info objects,
 * one builder per annotation kind: circle, square, polygon, line, polyline, ink and callout. It
 * also holds a static helper that places a stamp's border rectangle and a check that turns stored
 * private data into an annotation type. Most builders follow the same order. They read the path
 * state with every flag, reduce it through collectCircumFigureInfo, copy the style values, and set
 * IsLastEditedAnnotationEditor from the private data. They clear that flag when a style value is
 * Unknown and fill in the fill color through complementFillColorValue only when the flag survives.
 * Coordinates are converted against the shared m_pageSize, and kind-specific data is read by
 * treating m_dalviniaAnnotation as the matching concrete annotation type.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.DocumentModel.PDFModel {
	//******************************************************************
	//*概　要：CIwDALVINIAAnnotationアクセスクラス
    //*　　　：情報取得専用
	//******************************************************************
    internal partial class CDtDALVINIAAnnotationAccess : CDtPDFError {
        #region 静的メソッド
        /// <summary>
        /// Returns Rect.Empty when the stamp's text border is empty. Otherwise it returns that
        /// border, pulled inward by half the converted line width on each side when a surrounding
        /// figure is drawn, then moved by the stamp's top-left origin. Example: a 100x40 border
        /// with a converted line width of 2 becomes 98x38, with its corner moved in by 1 on each
        /// axis, before the offset is applied.
        /// </summary>
        internal static Rect GetStampBorderRect(CDtStampAnnotationInfo i_stampAnnotationInfo) {
            Rect borderRect = Rect.Empty;

            if (!i_stampAnnotationInfo.PDFTextStampInfo.BorderRect.IsEmpty) {
                borderRect = i_stampAnnotationInfo.PDFTextStampInfo.BorderRect;

                //線回り図形指定を含む場合は、以下の調整を行う
                //1.線幅分だけBorder四隅を内側に調整
                if (i_stampAnnotationInfo.CircumFigureType != StampBoxTypes.None &&
                    i_stampAnnotationInfo.BorderlineWidth > 0f) {
                    double lineWidth = CDtDataConvertCommon.ConvertPointToDevPixel(i_stampAnnotationInfo.BorderlineWidth);
                    // Each axis is shrunk only when it is wider than the line. An axis no larger
                    // than the line width keeps its full size, so the rectangle cannot be inflated
                    // into a negative size.
                    if (borderRect.Width > lineWidth) {
                        // Inflate with -lineWidth/2 takes half the width off each side, so the
                        // total width drops by the full line width while the rectangle stays
                        // centred.
                        borderRect.Inflate(-lineWidth / 2, 0);
                    }
                    if (borderRect.Height > lineWidth) {
                        borderRect.Inflate(0, -lineWidth / 2);
                    }
                }

                //回転情報に応じてBorder四隅をシフトさせる
                Vector vec = new Vector();
                // Any non-zero angle, positive or negative, counts as rotated. A rotated stamp is
                // positioned from OriginalRect and an unrotated one from ExternalRect.
                if (i_stampAnnotationInfo.RotateAngle > 0f || i_stampAnnotationInfo.RotateAngle < 0f) {
                    vec.X = i_stampAnnotationInfo.OriginalRect.Left;
                    vec.Y = i_stampAnnotationInfo.OriginalRect.Top;
                }
                else {
                    vec.X = i_stampAnnotationInfo.ExternalRect.Left;
                    vec.Y = i_stampAnnotationInfo.ExternalRect.Top;
                }
                // A zero-length vector means the origin is (0,0), so the offset is skipped because
                // it would not move the rectangle.
                if (vec.Length > 0f) {
                    borderRect.Offset(vec);
                }
            }
            
            return borderRect;
        }
        #endregion 静的メソッド

        #region アプリ標識（エディタを一度起動したファイルかどうかを見分ける）処理
        /// <summary>
        /// Returns None unless private data exists, marks the annotation as last edited by the
        /// editor, is not version 2, and carries an annotation type. Otherwise the stored type is
        /// used. When owner-authority data is not excluded, a stamp type is refined by
        /// analyzeTextStampType.
        /// </summary>
        private AnnotationTypes getAnnotationTypesFromPrivateData(DtDataExclusion i_dataExclusion) {
            AnnotationTypes annotationType = AnnotationTypes.None;

            CDtPDFPrivateData privateData = GetPrivateData();
            if(privateData != null && isLastEditedAnnotationEditor(privateData) && !privateData.IsVersion2() ) {
                if(privateData.AnnotationType.HasValue) {
                    annotationType = privateData.AnnotationType.Value;

                    //非表示データを含む場合
                    if(!i_dataExclusion.HasFlag(DtDataExclusion.NeedOwnerAuthority) ) {
                        if(annotationType == AnnotationTypes.Stamp ||
                           annotationType == AnnotationTypes.Stamp) {
                            annotationType = analyzeTextStampType(annotationType, privateData);
                        }
                    }
                }
            }

            return annotationType;
        }

        /// <summary>
        /// Returns TextStamp only when the stamp's contents hold exactly one edit object, that
        /// object is Text, and at least one of its nested edit objects is also Text. In every other
        /// case the incoming type comes back unchanged. Null private data also returns the incoming
        /// type, and the private data is not otherwise read here.
        /// </summary>
        private AnnotationTypes analyzeTextStampType(AnnotationTypes i_annotationType, CDtPDFPrivateData i_privateData) {
            AnnotationTypes annotationType = i_annotationType;

            if(i_privateData != null) {
                //隠しテキスト含んでいるかのStamp有無判断
                IList<CDtDALVINIAEditObjectAccess> editObjects = GetContentsEditor(IwAnnotationType.AnnotationStamp).GetEditObjects();
                // With zero objects, several objects, or a single non-text object, the nested scan
                // is skipped and the type is not promoted.
                if(editObjects.Count == 1 && editObjects[0].GetEditObjectType() == IwEditObjectType.Text) {
                    editObjects = editObjects[0].GetContentsEditor().GetEditObjects();
                    foreach(CDtDALVINIAEditObjectAccess editObject in editObjects) {
                        if(editObject.GetEditObjectType() == IwEditObjectType.Text) {
                            // The first nested text object is enough to decide the type, so the
                            // loop stops there.
                            annotationType = AnnotationTypes.TextStamp;
                            break;
                        }
                    }
                }
            }

            return annotationType;
        }
        #endregion アプリ標識（エディタを一度起動したファイルかどうかを見分ける）処理

        #region Circle, Square
        /// <summary>
        /// Builds circle info with a Round surrounding figure. The flag that says the editor last
        /// edited the annotation decides whether the fill color is completed from the path state.
        /// </summary>
        private CDtCircleAnnotationInfo analyzeCircleAnnotationInfo(AnnotationTypes i_annotationType) {
            CDtCircleAnnotationInfo circleAnnotationInfo = null;
            AnnotationTypes annotationType = i_annotationType;

            IwValidPathStateFlag validPathState = IwValidPathStateFlag.ValidPathState_All;
            // The same path state is used twice, for the style summary and later for completing
            // the fill color, so it is read once up front.
            CIwPathState pathState = GetPathState(validPathState);
            circleAnnotationInfo = new CDtCircleAnnotationInfo(annotationType);
            circleAnnotationInfo.CircumFigureType = StampBoxTypes.Round;
            CDtPDFCircumFigureInfo pdfCircumFigureInfo = collectCircumFigureInfo(pathState);
            circleAnnotationInfo.BorderlineStyle = pdfCircumFigureInfo.BorderlineStyle;
            circleAnnotationInfo.BorderlineWidth = pdfCircumFigureInfo.LineWidth;
            circleAnnotationInfo.FillColor24Bit = pdfCircumFigureInfo.FillColor24Bit;
            circleAnnotationInfo.TransFill = pdfCircumFigureInfo.TransFill;
            circleAnnotationInfo.StrokeColor24Bit = pdfCircumFigureInfo.StrokeColor24Bit;
            circleAnnotationInfo.TransStroke = pdfCircumFigureInfo.TransStroke;
            circleAnnotationInfo.EnablePathStateType = pdfCircumFigureInfo.EnablePathStateType;
            // Private data is fetched again here instead of being passed in, so the flag always
            // reflects the annotation's current private data.
            circleAnnotationInfo.IsLastEditedAnnotationEditor = isLastEditedAnnotationEditor(GetPrivateData());
            //線種をC#画面で扱える線種に修正する
            if (circleAnnotationInfo.IsLastEditedAnnotationEditor) {
                // The check runs only when the flag is set, so an annotation already marked as not
                // editor-edited stays that way whatever its line style.
                if (circleAnnotationInfo.BorderlineStyle == LineTypes.Unknown) {
                    //C#画面で扱えない線種は、エディタを一度も起動していないものとして、処理を流す
                    circleAnnotationInfo.IsLastEditedAnnotationEditor = false;
                }
            }
            // The fill color is copied to a local because complementFillColorValue takes it by
            // ref, and the result is written back to the info object.
            if(circleAnnotationInfo.IsLastEditedAnnotationEditor) {
                int fillColor24Bit = circleAnnotationInfo.FillColor24Bit;
                complementFillColorValue(pathState, ref fillColor24Bit);
                circleAnnotationInfo.FillColor24Bit = fillColor24Bit;
            }

            return circleAnnotationInfo;
        }

        /// <summary>
        /// Same steps as the circle builder, except the surrounding figure type is Square and a
        /// Square info object is returned.
        /// </summary>
        private CDtSquareAnnotationInfo analyzeSquareAnnotationInfo(AnnotationTypes i_annotationType) {
            CDtSquareAnnotationInfo squareAnnotationInfo = null;
            AnnotationTypes annotationType = i_annotationType;

            IwValidPathStateFlag validPathState = IwValidPathStateFlag.ValidPathState_All;
            CIwPathState pathState = GetPathState(validPathState);
            squareAnnotationInfo = new CDtSquareAnnotationInfo(annotationType);
            squareAnnotationInfo.CircumFigureType = StampBoxTypes.Square;
            CDtPDFCircumFigureInfo pdfCircumFigureInfo = collectCircumFigureInfo(pathState);
            squareAnnotationInfo.BorderlineStyle = pdfCircumFigureInfo.BorderlineStyle;
            squareAnnotationInfo.BorderlineWidth = pdfCircumFigureInfo.LineWidth;
            squareAnnotationInfo.FillColor24Bit = pdfCircumFigureInfo.FillColor24Bit;
            squareAnnotationInfo.TransFill = pdfCircumFigureInfo.TransFill;
            squareAnnotationInfo.StrokeColor24Bit = pdfCircumFigureInfo.StrokeColor24Bit;
            squareAnnotationInfo.TransStroke = pdfCircumFigureInfo.TransStroke;
            squareAnnotationInfo.EnablePathStateType = pdfCircumFigureInfo.EnablePathStateType;
            squareAnnotationInfo.IsLastEditedAnnotationEditor = isLastEditedAnnotationEditor(GetPrivateData());
            //線種をC#画面で扱える線種に修正する
            if (squareAnnotationInfo.IsLastEditedAnnotationEditor) {
                // An Unknown border style makes the square be treated as never opened in the
                // editor, which also skips the fill-color completion below.
                if (squareAnnotationInfo.BorderlineStyle == LineTypes.Unknown) {
                    //C#画面で扱えない線種は、エディタを一度も起動していないものとして、処理を流す
                    squareAnnotationInfo.IsLastEditedAnnotationEditor = false;
                }
            }
            if(squareAnnotationInfo.IsLastEditedAnnotationEditor) {
                int fillColor24Bit = squareAnnotationInfo.FillColor24Bit;
                complementFillColorValue(pathState, ref fillColor24Bit);
                squareAnnotationInfo.FillColor24Bit = fillColor24Bit;
            }
            return squareAnnotationInfo;
        }
        #endregion Circle, Square

        #region Polygon, Polyline
        /// <summary>
        /// Builds polygon info from the shared style summary, plus the vertex list read for the
        /// Polygon type. The editor flag and fill-color completion work as in the circle builder.
        /// </summary>
        private CDtPolygonAnnotationInfo analyzePolygonAnnotationInfo() {
            CDtPolygonAnnotationInfo polygonAnnotationInfo = null;

            IwValidPathStateFlag validPathStateFlag = IwValidPathStateFlag.ValidPathState_All;
            CIwPathState pathState = GetPathState(validPathStateFlag);

            polygonAnnotationInfo = new CDtPolygonAnnotationInfo();
            CDtPDFCircumFigureInfo pdfCircumFigureInfo = collectCircumFigureInfo(pathState);
            polygonAnnotationInfo.BorderlineStyle = pdfCircumFigureInfo.BorderlineStyle;
            polygonAnnotationInfo.BorderlineWidth = pdfCircumFigureInfo.LineWidth;
            polygonAnnotationInfo.FillColor24Bit = pdfCircumFigureInfo.FillColor24Bit;
            polygonAnnotationInfo.TransFill = pdfCircumFigureInfo.TransFill;
            polygonAnnotationInfo.StrokeColor24Bit = pdfCircumFigureInfo.StrokeColor24Bit;
            polygonAnnotationInfo.TransStroke = pdfCircumFigureInfo.TransStroke;
            polygonAnnotationInfo.EnablePathStateType = pdfCircumFigureInfo.EnablePathStateType;

            // The vertices are copied one by one into the info's own VerticesPositions collection,
            // in the order getVerticesPositions returns them.
            IList<Point> verticesPosition = getVerticesPositions(AnnotationTypes.Polygon);
            foreach (Point pos in verticesPosition) {
                polygonAnnotationInfo.VerticesPositions.Add(pos);
            }
            
            polygonAnnotationInfo.IsLastEditedAnnotationEditor = isLastEditedAnnotationEditor(GetPrivateData());
            //線種をC#画面で扱える線種に修正する
            if(polygonAnnotationInfo.IsLastEditedAnnotationEditor) {
                if(polygonAnnotationInfo.BorderlineStyle == LineTypes.Unknown){
                    //C#画面で扱えない線種は、エディタを一度も起動していないものとして、処理を流す
                    polygonAnnotationInfo.IsLastEditedAnnotationEditor = false;
                }
            }
            // The fill color is completed only after the vertices are set and the flag has been
            // checked for an Unknown style.
            if(polygonAnnotationInfo.IsLastEditedAnnotationEditor) {
                int fillColor24Bit = polygonAnnotationInfo.FillColor24Bit;
                complementFillColorValue(pathState, ref fillColor24Bit);
                polygonAnnotationInfo.FillColor24Bit = fillColor24Bit;
            }

            return polygonAnnotationInfo;
        }

        /// <summary>
        /// Builds straight-line info: the end points are converted against m_pageSize, the stroke
        /// and fill come from the style summary, and the two line-end styles are converted. Any
        /// Unknown style or end style turns the editor flag off.
        /// </summary>
        private CDtLineAnnotationInfo analyzeLineAnnotationInfo() {
            CDtLineAnnotationInfo lineAnnotationInfo = null;

            IwValidPathStateFlag validPathState = IwValidPathStateFlag.ValidPathState_All;
            CIwPathState pathState = GetPathState(validPathState);

            lineAnnotationInfo = new CDtLineAnnotationInfo(AnnotationTypes.Line);
            // The start and end positions come straight from the annotation, not from the vertex
            // list used by polygon and polyline.
            lineAnnotationInfo.StartPoint = CDtPDFModelCommon.ConvertToWPFPoint(GetLineStartPosition(), m_pageSize);
            lineAnnotationInfo.EndPoint = CDtPDFModelCommon.ConvertToWPFPoint(GetLineEndPosition(), m_pageSize);
            CDtPDFCircumFigureInfo pdfCircumFigureInfo = collectCircumFigureInfo(pathState);
            lineAnnotationInfo.LineWidth = pdfCircumFigureInfo.LineWidth;
            lineAnnotationInfo.LineStrokeColor24Bit = pdfCircumFigureInfo.StrokeColor24Bit;
            lineAnnotationInfo.TransLineStroke = pdfCircumFigureInfo.TransStroke;
            lineAnnotationInfo.LineFillColor24Bit = pdfCircumFigureInfo.FillColor24Bit;
            lineAnnotationInfo.TransLineFill = pdfCircumFigureInfo.TransFill;
            //四角は、エディタとしては非サポート。BSと同じ判断をする
            if (LineTypes.Dash == pdfCircumFigureInfo.BorderlineStyle ||
                LineTypes.DotLarge == pdfCircumFigureInfo.BorderlineStyle) {
                lineAnnotationInfo.LineStyle = LineTypes.Unknown;
            }
            else {
                lineAnnotationInfo.LineStyle = pdfCircumFigureInfo.BorderlineStyle;
            }
            lineAnnotationInfo.EnablePathStateType = pdfCircumFigureInfo.EnablePathStateType;
            // Index 0 of the returned array is used as the start style and index 1 as the end
            // style, so the array must hold at least two entries.
            IwEndPointStyle[] lineEdgeStyles = GetLineEdgeStyle(AnnotationTypes.Line);
            lineAnnotationInfo.LineStartPointStyle = CDtDALVINIAAccessCommon.ConvertToELROVOLineEndTypes(lineEdgeStyles[0]);
            lineAnnotationInfo.LineEndPointStyle = CDtDALVINIAAccessCommon.ConvertToELROVOLineEndTypes(lineEdgeStyles[1]);

            lineAnnotationInfo.IsLastEditedAnnotationEditor = isLastEditedAnnotationEditor(GetPrivateData());
            //線種・線端種類をC#画面で扱える線種に修正する
            if (lineAnnotationInfo.IsLastEditedAnnotationEditor) {
                // Any single Unknown among the line style, start style or end style is enough to
                // clear the flag.
                if (lineAnnotationInfo.LineStyle == LineTypes.Unknown ||
                    lineAnnotationInfo.LineStartPointStyle == LineEndTypes.Unknown ||
                    lineAnnotationInfo.LineEndPointStyle == LineEndTypes.Unknown) {
                    //C#画面で扱えない線種や線端種類は、エディタを一度も起動していないものとして、処理を流す
                    lineAnnotationInfo.IsLastEditedAnnotationEditor = false;
                }
            }
            // The fill is completed only for annotations still marked as editor-edited, using the
            // path state read at the top.
            if (lineAnnotationInfo.IsLastEditedAnnotationEditor) {
                int fillColor24Bit = lineAnnotationInfo.LineFillColor24Bit;
                complementFillColorValue(pathState, ref fillColor24Bit);
                lineAnnotationInfo.LineFillColor24Bit = fillColor24Bit;
            }

            return lineAnnotationInfo;
        }

        /// <summary>
        /// Builds polyline info. The style and end-style rules are the same as for a straight line,
        /// but the start and end points are taken from the vertex list.
        /// </summary>
        private CDtPolylineAnnotationInfo analyzePolylineAnnotationInfo() {
            CDtPolylineAnnotationInfo polylineAnnotationInfo = null;

            IwValidPathStateFlag validPathState = IwValidPathStateFlag.ValidPathState_All;
            CIwPathState pathState = GetPathState(validPathState);

            polylineAnnotationInfo = new CDtPolylineAnnotationInfo();
            CDtPDFCircumFigureInfo pdfCircumFigureInfo = collectCircumFigureInfo(pathState);
            polylineAnnotationInfo.LineWidth = pdfCircumFigureInfo.LineWidth;
            polylineAnnotationInfo.LineStrokeColor24Bit = pdfCircumFigureInfo.StrokeColor24Bit;
            polylineAnnotationInfo.TransLineStroke = pdfCircumFigureInfo.TransStroke;
            polylineAnnotationInfo.LineFillColor24Bit = pdfCircumFigureInfo.FillColor24Bit;
            polylineAnnotationInfo.TransLineFill = pdfCircumFigureInfo.TransFill;
            //四角は、エディタとしては非サポート。BSと同じ判断をする
            if (LineTypes.Dash == pdfCircumFigureInfo.BorderlineStyle ||
                LineTypes.DotLarge == pdfCircumFigureInfo.BorderlineStyle) {
                // As with a straight line, Dash and DotLarge become Unknown so that such a
                // polyline is not treated as editor-edited.
                polylineAnnotationInfo.LineStyle = LineTypes.Unknown;
            }
            else {
                polylineAnnotationInfo.LineStyle = pdfCircumFigureInfo.BorderlineStyle;
            }
            polylineAnnotationInfo.EnablePathStateType = pdfCircumFigureInfo.EnablePathStateType;

            IList<Point> verticesPositions = getVerticesPositions(AnnotationTypes.Polyline);
            // With no vertices, StartPoint, EndPoint and VerticesPositions keep their initial
            // values. With one vertex, start and end are the same point.
            if (0 < verticesPositions.Count) {
                polylineAnnotationInfo.StartPoint = verticesPositions[0];
                // EndPoint is the last vertex. For vertices (0,0), (5,5) and (9,2), the start is
                // (0,0) and the end is (9,2).
                polylineAnnotationInfo.EndPoint = verticesPositions[verticesPositions.Count - 1];
                foreach (Point pos in verticesPositions) {
                    polylineAnnotationInfo.VerticesPositions.Add(pos);
                }
            }
            IwEndPointStyle[] lineEdgeStyles = GetLineEdgeStyle(AnnotationTypes.Polyline);
            polylineAnnotationInfo.LineStartPointStyle = CDtDALVINIAAccessCommon.ConvertToELROVOLineEndTypes(lineEdgeStyles[0]);
            polylineAnnotationInfo.LineEndPointStyle = CDtDALVINIAAccessCommon.ConvertToELROVOLineEndTypes(lineEdgeStyles[1]);

            polylineAnnotationInfo.IsLastEditedAnnotationEditor = isLastEditedAnnotationEditor(GetPrivateData());
            //線種・線端種類をC#画面で扱える線種に修正する
            if (polylineAnnotationInfo.IsLastEditedAnnotationEditor) {
                // One Unknown among the style and the two end styles clears the editor flag, which
                // also skips the fill completion.
                if (polylineAnnotationInfo.LineStyle == LineTypes.Unknown ||
                    polylineAnnotationInfo.LineStartPointStyle == LineEndTypes.Unknown ||
                    polylineAnnotationInfo.LineEndPointStyle == LineEndTypes.Unknown) {
                    //C#画面で扱えない線種や線端種類は、エディタを一度も起動していないものとして、処理を流す
                    polylineAnnotationInfo.IsLastEditedAnnotationEditor = false;
                }
            }
            if (polylineAnnotationInfo.IsLastEditedAnnotationEditor) {
                int fillColor24Bit = polylineAnnotationInfo.LineFillColor24Bit;
                complementFillColorValue(pathState, ref fillColor24Bit);
                polylineAnnotationInfo.LineFillColor24Bit = fillColor24Bit;
            }
            return polylineAnnotationInfo;
        }
        #endregion Polygon, Polyline

        #region Ink
        /// <summary>
        /// Builds ink info: one CDtInkStroke per ink in the annotation, each holding converted
        /// points and a type. An ink with no strokes is rejected with an exception instead of
        /// returning empty info.
        /// </summary>
        private CDtInkAnnotationInfo analyzeInkAnnotationInfo(DtDataExclusion i_dataExclusion) {
            CDtInkAnnotationInfo inkAnnotationInfo = null;

            IwValidPathStateFlag validPathState = IwValidPathStateFlag.ValidPathState_All;
            CIwPathState pathState = GetPathState(validPathState);

            inkAnnotationInfo = new CDtInkAnnotationInfo();
            CDtPDFCircumFigureInfo pdfCircumFigureInfo = collectCircumFigureInfo(pathState);
            inkAnnotationInfo.LineWidth = pdfCircumFigureInfo.LineWidth;
            inkAnnotationInfo.LineStrokeColor24Bit = pdfCircumFigureInfo.StrokeColor24Bit;
            // Both transparency values are taken from the stroke transparency. The fill color is
            // not read for ink.
            inkAnnotationInfo.TransLineFill = pdfCircumFigureInfo.TransStroke;
            inkAnnotationInfo.TransLineStroke = pdfCircumFigureInfo.TransStroke;
            //四角は、エディタとしては非サポート。BSと同じ判断をする
            if (LineTypes.Dash == pdfCircumFigureInfo.BorderlineStyle ||
                LineTypes.DotLarge == pdfCircumFigureInfo.BorderlineStyle) {
                inkAnnotationInfo.LineStyle = LineTypes.Unknown;
            }
            else {
                inkAnnotationInfo.LineStyle = pdfCircumFigureInfo.BorderlineStyle;
            }
            inkAnnotationInfo.EnablePathStateType = pdfCircumFigureInfo.EnablePathStateType;

            CIwDALVINIAInkAnnotation dalviniaInkAnnotation = m_dalviniaAnnotation as CIwDALVINIAInkAnnotation;
            // The stroke count comes from the ink annotation itself, and a count of zero or less
            // stops the analysis with CDtAnalyzedInvalidDataException.
            int inkNum = dalviniaInkAnnotation.GetNumInks();
            if (inkNum <= 0) {
                throw new CDtAnalyzedInvalidDataException("Ink注釈の線が0本");
            }
            // isMarked is declared once outside the loop and passed by ref. Each stroke's type
            // therefore follows whatever value the latest GetInkPoints call left in it.
            bool isMarked = false;
            for (int i = 0; i < inkNum; i++) {
                CDtInkStroke inkStroke = new CDtInkStroke();
                // When hidden data is excluded, the points are never read. Each stroke is still
                // added, but with no points and with isMarked still false, so the stroke count is
                // kept and every stroke is PointSet.
                if (!i_dataExclusion.HasFlag(DtDataExclusion.NeedOwnerAuthority)) {
                    // Each point is converted against m_pageSize and added in the order returned,
                    // so stroke point order is kept.
                    IList<CIwDALVINIAFixedPoint> points = dalviniaInkAnnotation.GetInkPoints(i, ref isMarked);
                    foreach (CIwDALVINIAFixedPoint point in points) {
                        Point wpfPoint = CDtPDFModelCommon.ConvertToWPFPoint(point, m_pageSize);
                        inkStroke.InkPoints.Add(wpfPoint);
                    }
                }

                // A stroke is PointSet unless isMarked is true, in which case it is Bezier.
                InkTypes inkType = InkTypes.PointSet;
                if (isMarked) {
                    inkType = InkTypes.Bezier;
                }
                inkStroke.InkType = inkType;
                // A stroke is added on every pass, so InkStrokes always ends up with inkNum
                // entries.
                inkAnnotationInfo.InkStrokes.Add(inkStroke);
            }

            return inkAnnotationInfo;
        }
        #endregion Ink

        #region Callout
        /// <summary>
        /// Builds callout info. It reads the leader line points and their bounding box, the inner
        /// text rectangle, the end style, the border style, the rotation and the rich text. It
        /// stores the private data on the result and reuses it for the editor flag and for
        /// rich-text recovery.
        /// </summary>
        private CDtCalloutAnnotationInfo analyzeCalloutAnnotationInfo() {
            CDtCalloutAnnotationInfo calloutAnnotationInfo = null;

            //エディタとして表示可能な注釈種類をCalloutとする
            calloutAnnotationInfo = new CDtCalloutAnnotationInfo(AnnotationTypes.Callout);

            //線の開始位置と終了位置と中間位置を取得
            CIwDALVINIAFreeTextAnnotation dalviniaFreeTextAnnotation = m_dalviniaAnnotation as CIwDALVINIAFreeTextAnnotation;
            // Only counts of two or three leader points are handled. Any other count leaves the
            // points at their initial values and LineRect as Rect.Empty.
            CIwDALVINIAFixedPoint[] calloutPositions = dalviniaFreeTextAnnotation.GetCalloutPosition();
            Rect lineRect = Rect.Empty;
            int positionsCount = calloutPositions.Length;
            if (positionsCount == 2) {
                calloutAnnotationInfo.StartPoint = CDtPDFModelCommon.ConvertToWPFPoint(calloutPositions[0], m_pageSize);
                calloutAnnotationInfo.EndPoint = CDtPDFModelCommon.ConvertToWPFPoint(calloutPositions[1], m_pageSize);
                // For two points, the rectangle spans them directly. Start (10,50) and end (60,20)
                // give a rectangle from (10,20) to (60,50).
                lineRect = new Rect(calloutAnnotationInfo.StartPoint, calloutAnnotationInfo.EndPoint);
            }
            else if (positionsCount == 3) {
                calloutAnnotationInfo.StartPoint = CDtPDFModelCommon.ConvertToWPFPoint(calloutPositions[0], m_pageSize);
                calloutAnnotationInfo.MidPoint = CDtPDFModelCommon.ConvertToWPFPoint(calloutPositions[1], m_pageSize);
                calloutAnnotationInfo.EndPoint = CDtPDFModelCommon.ConvertToWPFPoint(calloutPositions[2], m_pageSize);
                // For three points, the rectangle is the bounding box of all three. Start (10,50),
                // mid (30,20) and end (60,40) give minimum (10,20) and maximum (60,50), so the box
                // is 50 wide and 30 high.
                double minX = Math.Min(calloutAnnotationInfo.StartPoint.X, calloutAnnotationInfo.MidPoint.X);
                minX = Math.Min(minX, calloutAnnotationInfo.EndPoint.X);
                double minY = Math.Min(calloutAnnotationInfo.StartPoint.Y, calloutAnnotationInfo.MidPoint.Y);
                minY = Math.Min(minY, calloutAnnotationInfo.EndPoint.Y);
                double maxX = Math.Max(calloutAnnotationInfo.StartPoint.X, calloutAnnotationInfo.MidPoint.X);
                maxX = Math.Max(maxX, calloutAnnotationInfo.EndPoint.X);
                double maxY = Math.Max(calloutAnnotationInfo.StartPoint.Y, calloutAnnotationInfo.MidPoint.Y);
                maxY = Math.Max(maxY, calloutAnnotationInfo.EndPoint.Y);
                lineRect = new Rect(new Point(minX, minY), new Point(maxX, maxY));
            }
            calloutAnnotationInfo.LineRect = lineRect;

            //テキスト用の図形エリア情報
            CIwDALVINIAFixedRect innerRect = null;
            // The inner rectangle is returned through a ref argument and converted against
            // m_pageSize to become the rich text's annotation rectangle.
            dalviniaFreeTextAnnotation.GetInnerRect(ref innerRect);
            calloutAnnotationInfo.RichTextData.AnnotationRect = CDtDALVINIAAccessCommon.ConvertToSystemWindowsRect(innerRect, m_pageSize);

            //線端の種類を取得
            IwEndPointStyle calloutEnd = default(IwEndPointStyle);
            // The annotation gives a single callout end style, and it is stored as the start-point
            // style.
            dalviniaFreeTextAnnotation.GetCalloutEndStyle(ref calloutEnd);
            calloutAnnotationInfo.LineStartPointStyle = CDtDALVINIAAccessCommon.ConvertToELROVOLineEndTypes(calloutEnd);
            // Only the three-point form gets an explicit end style. A two-point callout keeps
            // whatever end style the info object started with.
            if (calloutPositions.Length == 3) {
                //3点Callout（折れ線）の場合は、終端側の描画はないが、コンバート時に逆側の線終端を描画してしまうため、
                //その逆側の線終端の種類はClosedArrowとする
                calloutAnnotationInfo.LineEndPointStyle = LineEndTypes.Triangle;
            }

            //線種・線幅の取得
            IwValidPathStateFlag validPathState = IwValidPathStateFlag.ValidPathState_All;
            CIwPathState pathState = GetPathState(validPathState);
            // The text box border is always treated as a Square surrounding figure, whatever the
            // path state holds.
            calloutAnnotationInfo.CircumFigureType = StampBoxTypes.Square;
            CDtPDFCircumFigureInfo pdfCircumFigureInfo = collectCircumFigureInfo(pathState);
            calloutAnnotationInfo.BorderlineStyle = pdfCircumFigureInfo.BorderlineStyle;
            calloutAnnotationInfo.BorderlineWidth = pdfCircumFigureInfo.LineWidth;
            calloutAnnotationInfo.FillColor24Bit = pdfCircumFigureInfo.FillColor24Bit;
            calloutAnnotationInfo.TransFill = pdfCircumFigureInfo.TransFill;
            calloutAnnotationInfo.StrokeColor24Bit = pdfCircumFigureInfo.StrokeColor24Bit;
            calloutAnnotationInfo.TransStroke = pdfCircumFigureInfo.TransStroke;
            calloutAnnotationInfo.EnablePathStateType = pdfCircumFigureInfo.EnablePathStateType;

            //回転角度の取得
            calloutAnnotationInfo.DrawRotateAngle = getRotate();

            //アプリ標識（エディタを一度起動したファイルかどうかを見分ける）処理
            //PrivateDataの取得
            double fillOpacity = calloutAnnotationInfo.TransFill;
            // The private data is read once and stored on the info. The same object is later
            // passed to isLastEditedAnnotationEditor and analyzePrivateDataToRichTextData.
            calloutAnnotationInfo.PrivateData = GetPrivateData();
            //Callout内テキストを見てフォント情報を補修
            string annotationString = GetAnnotationString();
            // With a null or empty annotation string, the PDF-based font adjustment is skipped and
            // RichTextData keeps only its annotation rectangle.
            if (!string.IsNullOrEmpty(annotationString)) {
                //注釈に含まれるすべての文字を取得（連続する装飾が同じ文字列が１つの文字列になる分割した文字列として取得）
                IwValidCharStateFlag validCharState = IwValidCharStateFlag.ValidCharState_All;
                // The character states are read with every flag set, then passed with the string
                // and the fill opacity captured earlier to AdjustPDFRichTextData, which writes
                // into the callout's RichTextData.
                CIwCharState[] charState = GetCharState(validCharState, 0, -1);
                //PDF情報からエディタ情報に、フォント情報を補修して変換
                //PrivateDataを取得したので呼出し可能表示
                CDtDALVINIAAnnotationAccessEdit.AdjustPDFRichTextData(calloutAnnotationInfo.AppAnnotationType, annotationString, fillOpacity, charState, calloutAnnotationInfo.RichTextData);
            }
            //アプリ標識なし（ビューア表示、BSで編集）の場合の線種変換
            calloutAnnotationInfo.IsLastEditedAnnotationEditor = isLastEditedAnnotationEditor(calloutAnnotationInfo.PrivateData);
            //線種・線端種類をC#画面で扱える線種に修正する
            if (calloutAnnotationInfo.IsLastEditedAnnotationEditor) {
                // An Unknown border style or an Unknown start or end style clears the flag. The
                // three-point end style is forced to Triangle earlier, so only the start style can
                // fail on that side.
                if (calloutAnnotationInfo.BorderlineStyle == LineTypes.Unknown ||
                    calloutAnnotationInfo.LineStartPointStyle == LineEndTypes.Unknown ||
                    calloutAnnotationInfo.LineEndPointStyle == LineEndTypes.Unknown) {
                    //C#画面で扱えない線種や線端種類は、エディタを一度も起動していないものとして、処理を流す
                    calloutAnnotationInfo.IsLastEditedAnnotationEditor = false;
                }
            }
            // When the flag survives, rich text from the private data is applied after the
            // PDF-based adjustment, to the same RichTextData, and then the fill color is completed
            // from the path state.
            if (calloutAnnotationInfo.IsLastEditedAnnotationEditor) {
                // The fill opacity passed here is the TransFill value captured before the
                // rich-text steps, the same value given to AdjustPDFRichTextData.
                analyzePrivateDataToRichTextData(calloutAnnotationInfo.AppAnnotationType, calloutAnnotationInfo.PrivateData, fillOpacity, calloutAnnotationInfo.RichTextData);
                int fillColor24Bit = calloutAnnotationInfo.FillColor24Bit;
                complementFillColorValue(pathState, ref fillColor24Bit);
                calloutAnnotationInfo.FillColor24Bit = fillColor24Bit;
            }
            return calloutAnnotationInfo;
        }
        #endregion Callout
    }
}
