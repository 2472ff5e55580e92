/*
 * Helpers for one annotation object. They turn a library path state into stroke and fill settings,
 * using DrawingMode bit 1 for stroke, bit 2 for fill and ValidStateFlag bits for which values are
 * present. Other helpers stamp a modification date from the local clock, rotate points inside a
 * rectangle and read cloud Bezier points. Resizing converts a WPF rectangle to library coordinates
 * with m_pageSize and moves one or two corners through m_dalviniaAnnotation.ResizeRect. The rest
 * decide whether this editor made the last edit, fill empty rich text from private data, and read
 * one transparency from annotation info. Library exceptions go to
 * CDtPDFError.SupportCPDFLAPIException; other exceptions are logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Common.Library.Data;
using System.Diagnostics.CodeAnalysis;
using System.Collections;
using System.Windows.Media;

namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    using CIwAPIException = Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwAPIException;
    internal partial class CDtDALVINIAAnnotationAccess : CDtPDFError
    {
        #region [Method(private,static)]

        /// <summary>
        /// Maps a point inside i_rect for a rotation of exactly 90, 180 or 270 degrees. Any other
        /// value, such as -90 or 450, returns the point unchanged. The rectangle itself is not
        /// swapped for 90 or 270. Example with Left=0, Top=0, Right=100, Bottom=50 and point
        /// (10,20): 90 gives (100-20, 0+10) = (80,10); 180 gives (100-10, 50-20) = (90,30); 270
        /// gives (0+20, 50-10) = (20,40).
        /// </summary>
        private static Point adjustRotatePoint(Point i_point, double i_rotate, Rect i_rect)
        {
            // Starts as a copy of the input, so the unchanged result for other angles needs no
            // extra branch.
            Point rotatePoint = i_point;
            if (i_rotate == 90d)
            {
                rotatePoint.X = i_rect.Right - (i_point.Y - i_rect.Top);
                rotatePoint.Y = i_rect.Top + (i_point.X - i_rect.Left);
            }
            else if (i_rotate == 180d)
            {
                rotatePoint.X = i_rect.Right - (i_point.X - i_rect.Left);
                rotatePoint.Y = i_rect.Bottom - (i_point.Y - i_rect.Top);
            }
            else if (i_rotate == 270d)
            {
                rotatePoint.X = i_rect.Left + (i_point.Y - i_rect.Top);
                rotatePoint.Y = i_rect.Bottom - (i_point.X - i_rect.Left);
            }
            return rotatePoint;
        }

        /// <summary>
        /// Builds a CIwDate from DateTimeOffset.Now. The offset is stored as a sign string plus
        /// absolute hour and minute parts. Example: an offset of -03:30 gives Hours=-3 and
        /// Minutes=-30, stored as "-", 3 and 30. An offset of +09:00 gives "+", 9 and 0. A zero
        /// offset also gets "+".
        /// </summary>
        private static CIwDate makeModifyDate()
        {
            CIwDate iwDate = new CIwDate();
            DateTimeOffset now = DateTimeOffset.Now;

            iwDate.Year = Convert.ToInt16(now.Year);
            iwDate.Month = Convert.ToInt16(now.Month);
            iwDate.Day = Convert.ToInt16(now.Day);
            iwDate.Hour = Convert.ToInt16(now.Hour);
            iwDate.Minute = Convert.ToInt16(now.Minute);
            iwDate.Second = Convert.ToInt16(now.Second);
            int hours = now.Offset.Hours;
            int minutes = now.Offset.Minutes;
            string relationShip = "+";
            // A negative offset under one hour has Hours=0 and a negative Minutes, so the sign
            // must be checked on both parts.
            if (hours < 0 || minutes < 0)
            {
                relationShip = "-";
            }
            iwDate.GMTOffsetHour = Convert.ToInt16(Math.Abs(hours));
            iwDate.GMTOffsetMinute = Convert.ToInt16(Math.Abs(minutes));
            iwDate.GMTRelationship = relationShip;
            return iwDate;
        }

        /// <summary>
        /// Stroke fields are filled only when DrawingMode bit 1 is set. Otherwise they keep the
        /// defaults of the new CDtPDFCircumFigureInfo.
        /// </summary>
        private static CDtPDFCircumFigureInfo collectCircumFigureInfo(CIwPathState i_pathState)
        {

            CDtPDFCircumFigureInfo circumFigureInfo = new CDtPDFCircumFigureInfo();
            circumFigureInfo.EnablePathStateType = analyzeEnablePathState(i_pathState);
            if ((i_pathState.DrawingMode & 1u) != 0u)
            {
                circumFigureInfo.BorderlineStyle = analyzeLineTypes(i_pathState);
                circumFigureInfo.LineWidth = analyzeLineWidth(i_pathState);
                circumFigureInfo.StrokeColor24Bit = analyzeLineColor(i_pathState);
                circumFigureInfo.TransStroke = analyzeLineTrans(i_pathState);
            }
            if ((i_pathState.DrawingMode & 2u) != 0u)
            {
                // The fill color is read straight from the path state when the fill bit is set.
                // Unlike analyzeFillColor, it does not look at ValidStateFlag bit 8.
                circumFigureInfo.FillColor24Bit = i_pathState.FillColor;
            }
            // Fill transparency is converted from fixed point whatever the drawing mode.
            circumFigureInfo.TransFill = CIwTypeConverter.FixedToDouble(i_pathState.fxTransFill);
            return circumFigureInfo;
        }

        /// <summary>
        /// Returns the fixed-point line width as a double only when ValidStateFlag bit 64 is set,
        /// and 0 otherwise.
        /// </summary>
        private static double analyzeLineWidth(CIwPathState i_pathState)
        {
            double width = 0;
            if ((i_pathState.ValidStateFlag & 64) != 0)
            {
                width = CIwTypeConverter.FixedToDouble(i_pathState.LineWidth);
            }
            else
            {
                width = 0;
            }
            return width;
        }

        /// <summary>
        /// Returns LineColor when ValidStateFlag bit 16 is set, and 0 otherwise.
        /// </summary>
        private static int analyzeLineColor(CIwPathState i_pathState)
        {
            int lineColor = 0;
            if ((i_pathState.ValidStateFlag & 16) != 0)
            {
                lineColor = i_pathState.LineColor;
            }
            else
            {
                lineColor = 0;
            }
            return lineColor;
        }

        /// <summary>
        /// Checks, in order: ValidStateFlag bits 2 and 16 both set, then DrawingMode bit 1. Either
        /// match converts fxTransStroke; anything else yields 1.0. Example: ValidStateFlag=2 with
        /// DrawingMode=1 fails the first test and matches the second. ValidStateFlag=18 with
        /// DrawingMode=2 matches the first.
        /// </summary>
        private static double analyzeLineTrans(CIwPathState i_pathState)
        {
            double transStroke = 1.0;
            if (((i_pathState.ValidStateFlag & 2) != 0) &&
                ((i_pathState.ValidStateFlag & 16) != 0))
            {
                transStroke = CIwTypeConverter.FixedToDouble(i_pathState.fxTransStroke);
            }
            else if ((i_pathState.DrawingMode & 1u) != 0u)
            {
                transStroke = CIwTypeConverter.FixedToDouble(i_pathState.fxTransStroke);
            }
            else if ((i_pathState.DrawingMode & 1u) == 0u)
            {
                transStroke = 1.0;
            }
            else
            {
                transStroke = 1.0;
            }
            return transStroke;
        }

        /// <summary>
        /// Returns FillColor when ValidStateFlag bit 8 is set, and 0 otherwise.
        /// </summary>
        private static int analyzeFillColor(CIwPathState i_pathState)
        {
            int fillColor = 0;
            if ((i_pathState.ValidStateFlag & 8) != 0)
            {
                fillColor = i_pathState.FillColor;
            }
            else
            {
                fillColor = 0;
            }
            return fillColor;
        }

        /// <summary>
        /// Same precedence as analyzeLineTrans, with ValidStateFlag bit 8 and DrawingMode bit 2 in
        /// place of the stroke bits. It converts fxTransFill or falls back to 1.0.
        /// </summary>
        private static double analyzeFillTrans(CIwPathState i_pathState)
        {
            double transFill = 1.0;
            if (((i_pathState.ValidStateFlag & 2) != 0) &&
                ((i_pathState.ValidStateFlag & 8) != 0))
            {
                transFill = CIwTypeConverter.FixedToDouble(i_pathState.fxTransFill);
            }
            else if ((i_pathState.DrawingMode & 2u) != 0u)
            {
                transFill = CIwTypeConverter.FixedToDouble(i_pathState.fxTransFill);
            }
            else if ((i_pathState.DrawingMode & 2u) == 0u)
            {
                transFill = 1.0;
            }
            else
            {
                transFill = 1.0;
            }
            return transFill;
        }

        /// <summary>
        /// Converts the library line style only when ValidStateFlag bit 32 is set. Otherwise it
        /// returns Solid.
        /// </summary>
        private static LineTypes analyzeLineTypes(CIwPathState i_pathState)
        {
            LineTypes lineTypes = LineTypes.Solid;
            if ((i_pathState.ValidStateFlag & 32) != 0)
            {
                lineTypes = CDtDALVINIAAccessCommon.ConvertToELROVOLineTypes(i_pathState.LineStyle);
            }
            else
            {
                lineTypes = LineTypes.Solid;
            }
            return lineTypes;
        }

        /// <summary>
        /// Returns the annotation's cloud Bezier points, converted to WPF points against
        /// m_pageSize.
        /// </summary>
        private IList<Point> getCloudBezierPoints()
        {
            IList<Point> cloudBezierPoints = null;
            try
            {
                // The list exists before the library call, so a null array from the library yields
                // an empty list rather than null.
                cloudBezierPoints = new List<Point>();
                CIwDALVINIAFixedPoint[] dalviniaPoints = m_dalviniaAnnotation.GetCloudBezierPoints();
                if (dalviniaPoints != null)
                {
                    foreach (CIwDALVINIAFixedPoint dalviniaPoint in dalviniaPoints)
                    {
                        Point point = CDtPDFModelCommon.ConvertToWPFPoint(dalviniaPoint, m_pageSize);
                        cloudBezierPoints.Add(point);
                    }
                }
            }
            catch (CIwAPIException CPDFLExp)
            {
                // If this handler returns, the method returns whatever points were added before
                // the failure.
                CDtPDFError.SupportCPDFLAPIException(CPDFLExp);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            return cloudBezierPoints;
        }

        /// <summary>
        /// Builds the flags that say which path-state values are meaningful. The four stroke flags
        /// come from ValidStateFlag bits 32, 64, 16 and 2, and are set only when DrawingMode bit 1
        /// is set. Example: DrawingMode=1 and ValidStateFlag=48 give StrokeStyle, StrokeColor,
        /// FillColor and TransFill.
        /// </summary>
        private static EnablePathStateType analyzeEnablePathState(CIwPathState i_pathState)
        {
            EnablePathStateType enablePathState = default(EnablePathStateType);
            if ((i_pathState.DrawingMode & 1u) != 0u)
            {
                if ((i_pathState.ValidStateFlag & 32) != 0)
                {
                    enablePathState |= EnablePathStateType.StrokeStyle;
                }
                if ((i_pathState.ValidStateFlag & 64) != 0)
                {
                    enablePathState |= EnablePathStateType.StrokeThickness;
                }
                if ((i_pathState.ValidStateFlag & 16) != 0)
                {
                    enablePathState |= EnablePathStateType.StrokeColor;
                }
                if ((i_pathState.ValidStateFlag & 2) != 0)
                {
                    enablePathState |= EnablePathStateType.TransStroke;
                }
            }
            // Fill color and fill transparency are always flagged, even when the fill bit is
            // clear.
            enablePathState |= EnablePathStateType.FillColor;
            enablePathState |= EnablePathStateType.TransFill;
            return enablePathState;
        }

        /// <summary>
        /// Moves the annotation to i_resizeRect in up to two steps. It first moves the corner that
        /// getResizeOrder picks, then the opposite corner. Each step runs only when one of the two
        /// edges meeting at that corner differs from the rectangle read before any change.
        /// </summary>
        private void adjustRect(Rect i_resizeRect)
        {
            // Converts to library coordinates before comparing, because GetAnnotationCircumRect
            // returns a library rectangle.
            CIwDALVINIAFixedRect cirRect = CDtDALVINIAAccessCommon.ConvertToCPDFLCircumRect(i_resizeRect, m_pageSize);
            try
            {
                CIwUnitConverter.DevPixelToPt(i_resizeRect.Right - i_resizeRect.Left);
                CIwUnitConverter.DevPixelToPt(i_resizeRect.Bottom - i_resizeRect.Top);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }

            // 元のRECTを取得する
            CIwDALVINIAFixedRect origRect = GetAnnotationCircumRect();
            // The second check in each case still compares against origRect captured before the
            // first move; the rectangle is not read again.
            switch (getResizeOrder(origRect, cirRect))
            {
                case IwCorner.CornerTopLeft:
                    if ((cirRect.Left != origRect.Left) ||
                        (cirRect.Top != origRect.Top))
                    {
                        this.resizeRect(IwCorner.CornerTopLeft, cirRect);
                    }
                    if ((cirRect.Right != origRect.Right) ||
                        (cirRect.Bottom != origRect.Bottom))
                    {
                        this.resizeRect(IwCorner.CornerBottomRight, cirRect);
                    }
                    break;
                case IwCorner.CornerBottomLeft:
                    if ((cirRect.Left != origRect.Left) ||
                        (cirRect.Bottom != origRect.Bottom))
                    {
                        this.resizeRect(IwCorner.CornerBottomLeft, cirRect);
                    }
                    if ((cirRect.Right != origRect.Right) ||
                        (cirRect.Top != origRect.Top))
                    {
                        this.resizeRect(IwCorner.CornerTopRight, cirRect);
                    }
                    break;
                case IwCorner.CornerTopRight:
                    if ((cirRect.Right != origRect.Right) ||
                        (cirRect.Top != origRect.Top))
                    {
                        this.resizeRect(IwCorner.CornerTopRight, cirRect);
                    }
                    if ((cirRect.Left != origRect.Left) ||
                        (cirRect.Bottom != origRect.Bottom))
                    {
                        this.resizeRect(IwCorner.CornerBottomLeft, cirRect);
                    }
                    break;
                case IwCorner.CornerBottomRight:
                    if ((cirRect.Right != origRect.Right) ||
                        (cirRect.Bottom != origRect.Bottom))
                    {
                        this.resizeRect(IwCorner.CornerBottomRight, cirRect);
                    }
                    if ((cirRect.Left != origRect.Left) ||
                        (cirRect.Top != origRect.Top))
                    {
                        this.resizeRect(IwCorner.CornerTopLeft, cirRect);
                    }
                    break;
            }
        }

        /// <summary>
        /// Moves a single corner, chosen by getResizeCorner, and only when any of the four edges
        /// differs. One ResizeRect call is made, so this suits a drag of one corner.
        /// </summary>
        private void resizeRectAnnotation(Rect i_resizeRect)
        {
            CIwDALVINIAFixedRect cirRect = CDtDALVINIAAccessCommon.ConvertToCPDFLCircumRect(i_resizeRect, m_pageSize);
            CIwDALVINIAFixedRect origRect = GetAnnotationCircumRect();

            if ((cirRect.Left != origRect.Left) || (cirRect.Top != origRect.Top) ||
                (cirRect.Right != origRect.Right) || (cirRect.Bottom != origRect.Bottom))
            {
                IwCorner iwCorner = getResizeCorner(origRect, cirRect);
                this.resizeRect(iwCorner, cirRect);
            }
        }

        /// <summary>
        /// Passes to the library the corner being moved and that corner's target position, taken
        /// from i_resizeRect. For example, CornerBottomRight sends (Right, Bottom).
        /// </summary>
        private void resizeRect(IwCorner i_corner, CIwDALVINIAFixedRect i_resizeRect)
        {
            try
            {
                // 矩形サイズ変更の開始位置（固定位置）を設定する
                CIwDALVINIAFixedPoint cpoint = new CIwDALVINIAFixedPoint();

                // A corner value outside these four cases leaves cpoint as newly constructed.
                switch (i_corner)
                {
                    case IwCorner.CornerTopLeft:
                        cpoint.X = i_resizeRect.Left;
                        cpoint.Y = i_resizeRect.Top;
                        break;
                    case IwCorner.CornerBottomLeft:
                        cpoint.X = i_resizeRect.Left;
                        cpoint.Y = i_resizeRect.Bottom;
                        break;
                    case IwCorner.CornerTopRight:
                        cpoint.X = i_resizeRect.Right;
                        cpoint.Y = i_resizeRect.Top;
                        break;
                    case IwCorner.CornerBottomRight:
                        cpoint.X = i_resizeRect.Right;
                        cpoint.Y = i_resizeRect.Bottom;
                        break;
                }
                m_dalviniaAnnotation.ResizeRect(cpoint, i_corner);

            }
            catch (CIwAPIException CPDFLExp)
            {
                CDtPDFError.SupportCPDFLAPIException(CPDFLExp);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
        }

        /// <summary>
        /// Picks which corner adjustRect moves first, testing in order. Left decreased with Top
        /// increased gives TopLeft. Left decreased with Bottom decreased gives BottomLeft. Right
        /// increased with Top increased gives TopRight. Right increased with Bottom decreased gives
        /// BottomRight. Right increased or Bottom decreased alone also gives BottomRight.
        /// Everything else, including unchanged or shrinking-only rectangles, gives TopLeft.
        /// </summary>
        private static IwCorner getResizeOrder(CIwDALVINIAFixedRect i_baseRect, CIwDALVINIAFixedRect i_resizeRect)
        {
            IwCorner iwCorner = IwCorner.CornerTopLeft;
            if (i_baseRect.Left > i_resizeRect.Left && i_baseRect.Top < i_resizeRect.Top)
            {
                iwCorner = IwCorner.CornerTopLeft;
            }
            else if (i_baseRect.Left > i_resizeRect.Left && i_baseRect.Bottom > i_resizeRect.Bottom)
            {
                iwCorner = IwCorner.CornerBottomLeft;
            }
            else if (i_baseRect.Right < i_resizeRect.Right && i_baseRect.Top < i_resizeRect.Top)
            {
                iwCorner = IwCorner.CornerTopRight;
            }
            else if (i_baseRect.Right < i_resizeRect.Right && i_baseRect.Bottom > i_resizeRect.Bottom)
            {
                iwCorner = IwCorner.CornerBottomRight;
            }
            else if (i_baseRect.Right < i_resizeRect.Right || i_baseRect.Bottom > i_resizeRect.Bottom)
            {
                iwCorner = IwCorner.CornerBottomRight;
            }
            else
            {
                iwCorner = IwCorner.CornerTopLeft;
            }
            return iwCorner;
        }

        /// <summary>
        /// Picks the corner from the size of each edge's move. Bottom wins over Top only if its
        /// absolute change is strictly larger, and Right wins over Left the same way. Ties
        /// therefore fall to Top and Left. Example: changes L=0, T=0, R=5, B=3 give
        /// CornerBottomRight; all zero give CornerTopLeft.
        /// </summary>
        private static IwCorner getResizeCorner(CIwDALVINIAFixedRect i_baseRect, CIwDALVINIAFixedRect i_resizeRect)
        {
            IwCorner iwCorner = IwCorner.CornerTopLeft;
            IW_DALVINIA_FIXED lCoordDiff = (IW_DALVINIA_FIXED)Math.Abs(i_baseRect.Left - i_resizeRect.Left);
            IW_DALVINIA_FIXED topCoordDiff = (IW_DALVINIA_FIXED)Math.Abs(i_baseRect.Top - i_resizeRect.Top);
            IW_DALVINIA_FIXED rCoordDiff = (IW_DALVINIA_FIXED)Math.Abs(i_baseRect.Right - i_resizeRect.Right);
            IW_DALVINIA_FIXED bottomCoordDiff = (IW_DALVINIA_FIXED)Math.Abs(i_baseRect.Bottom - i_resizeRect.Bottom);

            if (bottomCoordDiff > topCoordDiff)
            {
                if (rCoordDiff > lCoordDiff)
                {
                    iwCorner = IwCorner.CornerBottomRight;
                }
                else
                {
                    iwCorner = IwCorner.CornerBottomLeft;
                }
            }
            else if (rCoordDiff > lCoordDiff)
            {
                iwCorner = IwCorner.CornerTopRight;
            }
            else
            {
                iwCorner = IwCorner.CornerTopLeft;
            }
            return iwCorner;
        }

        /// <summary>
        /// Removes every edit object of the contents editor for this annotation's type.
        /// </summary>
        private void removeAllContentsEditorObject()
        {
            IwAnnotationType type = GetAnnotationType();
            CDtDALVINIAContentsEditorAccess editor = GetContentsEditor(type);
            int size = editor.GetEditObjectNumber();
            if (size > 0)
            {
                // Passes the indices 0 to size-1 as ids. For example, a size of 3 sends [0,1,2].
                // With a size of 0 no remove call is made.
                int[] editObjectId = new int[size];
                for (int i = 0; i < size; i++)
                {
                    editObjectId[i] = i;
                }
                editor.RemoveEditObjects(editObjectId);
            }
        }

        /// <summary>
        /// True only when both dates exist and their ToString forms match exactly under ordinal
        /// comparison. A null date on either side gives false.
        /// </summary>
        private bool isLastEditedAnnotationEditor()
        {
            bool isLastEditedAnnotationEditor = false;
            CIwDate creationDate = GetAnnotationCreationDate();
            CIwDate modifiedDate = GetAnnotationModifiedDate();
            if (creationDate != null && modifiedDate != null)
            {
                if (String.Compare(creationDate.ToString(), modifiedDate.ToString(), StringComparison.Ordinal) == 0)
                {
                    isLastEditedAnnotationEditor = true;
                }
            }
            return isLastEditedAnnotationEditor;
        }

        /// <summary>
        /// Decides from private data whether this editor made the last edit. Null private data or
        /// an empty Version gives false.
        /// </summary>
        private bool isLastEditedAnnotationEditor(CDtPDFPrivateData i_privateData)
        {
            bool isLastEditedAnnotationEditor = false;
            if ((i_privateData != null) && (!String.IsNullOrEmpty(i_privateData.Version)))
            {
                if (i_privateData.IsVersion2())
                {
                    // A missing annotation type becomes None, which falls to the default branch
                    // and gives true.
                    AnnotationTypes annotationType = (i_privateData.AnnotationType == null ? AnnotationTypes.None : i_privateData.AnnotationType.Value);
                    switch (annotationType)
                    {
                        // For version 2 data, these three types always give false, and every other
                        // type gives true.
                        case AnnotationTypes.FreehandLine:
                        case AnnotationTypes.Group:
                        case AnnotationTypes.Callout:
                            isLastEditedAnnotationEditor = false;
                            break;
                        default:
                            isLastEditedAnnotationEditor = true;
                            break;
                    }
                }
                else
                {
                    // Data other than version 2 is judged by the private data itself, against the
                    // annotation's modification date.
                    CIwDate modifiedDate = GetAnnotationModifiedDate();
                    isLastEditedAnnotationEditor = i_privateData.IsLastEditedAnnotationEditor(modifiedDate);
                }
            }
            return isLastEditedAnnotationEditor;
        }

        /// <summary>
        /// Only Group annotations can be excluded. They are excluded when the private data is null
        /// or is version 2. Every other type returns true, even with null private data.
        /// </summary>
        private static bool isUpdatePrivateData(AnnotationTypes i_annotationType, CDtPDFPrivateData i_privateData)
        {
            bool isUpdatePrivateData = true;
            if (AnnotationTypes.Group == i_annotationType)
            {
                if (null == i_privateData)
                {
                    isUpdatePrivateData = false;
                }
                else if (i_privateData.IsVersion2())
                {
                    // Version2のグループプレゼンは、更新しない
                    isUpdatePrivateData = false;
                }
            }
            return isUpdatePrivateData;
        }

        /// <summary>
        /// Seeds empty rich text from private data. It does nothing if io_richTextData already has
        /// text.
        /// </summary>
        private static void analyzePrivateDataToRichTextData(AnnotationTypes i_annotatinoTypes, CDtPDFPrivateData i_privateData, double i_fontTransparency, CDtPDFRichTextData io_richTextData)
        {
            try
            {
                if (string.IsNullOrEmpty(io_richTextData.Text))
                {
                    // The annotation type is set even when the private data is not a rich text
                    // object; in that case nothing else changes.
                    io_richTextData.AnnotationType = i_annotatinoTypes;
                    CDtPDFPrivateDataRichTextObject privateDataRichTextObject = i_privateData as CDtPDFPrivateDataRichTextObject;
                    if (privateDataRichTextObject != null)
                    {
                        // Adds exactly one paragraph holding one empty run, so later text keeps
                        // the saved font settings and alignment.
                        CDtPDFRichTextParagraphData paragraphData = new CDtPDFRichTextParagraphData();
                        CDtPDFRichTextRunData runData = new CDtPDFRichTextRunData();
                        runData.Text = String.Empty;
                        CDtPDFPrivateDataFontSettings fontSettings = privateDataRichTextObject.FontSettings;
                        // Each font setting is copied only when present, so an absent value keeps
                        // the run's own default.
                        if (!string.IsNullOrEmpty(fontSettings.FontName))
                        {
                            runData.FontSettings.FontName = fontSettings.FontName;
                        }
                        double? fontSize = privateDataRichTextObject.FontSettings.FontSize;
                        if (fontSize.HasValue)
                        {
                            runData.FontSettings.FontSize = fontSize.Value;
                        }
                        int? fontColorCode = privateDataRichTextObject.FontSettings.TextColor;
                        if (fontColorCode.HasValue)
                        {
                            runData.FontSettings.Color = fontColorCode.Value;
                        }
                        // Transparency always comes from the caller, not from the private data.
                        runData.FontSettings.Transparency = i_fontTransparency;
                        bool? isBold = privateDataRichTextObject.FontSettings.IsBold;
                        if (isBold.HasValue)
                        {
                            runData.FontSettings.IsBold = isBold.Value;
                        }
                        bool? isItalic = privateDataRichTextObject.FontSettings.IsItalic;
                        if (isItalic.HasValue)
                        {
                            runData.FontSettings.IsItalic = isItalic.Value;
                        }
                        bool? isUnderline = privateDataRichTextObject.FontSettings.IsUnderline;
                        if (isUnderline.HasValue)
                        {
                            runData.FontSettings.IsUnderline = isUnderline.Value;
                        }
                        bool? isStrikethrough = privateDataRichTextObject.FontSettings.IsStrikethrough;
                        if (isStrikethrough.HasValue)
                        {
                            runData.FontSettings.IsStrikethrough = isStrikethrough.Value;
                        }
                        paragraphData.RunDataList.Add(runData);
                        DtHorizontalAlignment? textAlignment = privateDataRichTextObject.Alignment;
                        if (textAlignment.HasValue)
                        {
                            paragraphData.Alignment = textAlignment.Value;
                        }
                        io_richTextData.ParagraphDataList.Add(paragraphData);
                    }
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
        }

        /// <summary>
        /// Reads one transparency value from annotation info, chosen by its app annotation type.
        /// Types not listed return 0.
        /// </summary>
        private static double getTransparencyFromAnnotatoinInfo(CDtAbstractAnnotationInfo i_annotationInfo)
        {
            Double strokeAlpha = 0;
            AnnotationTypes appAnnotationType = i_annotationInfo.AppAnnotationType;
            switch (appAnnotationType)
            {
                case AnnotationTypes.Stamp:
                case AnnotationTypes.FreehandLine:
                case AnnotationTypes.Group:
                case AnnotationTypes.VideoObject:
                case AnnotationTypes.GifAnimationObject:
                {
                    // The image-like types use the fill transparency of CDtStampAnnotationInfo.
                    strokeAlpha = (i_annotationInfo as CDtStampAnnotationInfo).TransFill;
                    break;
                }
                case AnnotationTypes.SquareNote:
                case AnnotationTypes.Keyword:
                case AnnotationTypes.Tag:
                case AnnotationTypes.Check:
                {
                    strokeAlpha = (i_annotationInfo as CDtManuscriptTextAnnotationInfo).Transparency;
                    break;
                }
                case AnnotationTypes.FreeText:
                case AnnotationTypes.TextBox:
                {
                    CDtFreeTextAnnotationInfo freeTextAnnotationInfo = i_annotationInfo as CDtFreeTextAnnotationInfo;
                    // The break leaves only the inner loop, so the result is the first run of the
                    // last paragraph that has runs. Example: paragraph runs [0.2] then [0.5, 0.7]
                    // give 0.5. With no runs the result stays 0.
                    foreach (CDtPDFRichTextParagraphData rtp in freeTextAnnotationInfo.RichTextData.ParagraphDataList)
                    {
                        foreach (CDtPDFRichTextRunData runData in rtp.RunDataList)
                        {
                            strokeAlpha = runData.FontSettings.Transparency;
                            break;
                        }
                    }
                    break;
                }
                case AnnotationTypes.Callout:
                {
                    // Same traversal as the FreeText case, over the callout's rich text.
                    CDtCalloutAnnotationInfo calloutAnnotationInfo = i_annotationInfo as CDtCalloutAnnotationInfo;
                    foreach (CDtPDFRichTextParagraphData rtp in calloutAnnotationInfo.RichTextData.ParagraphDataList)
                    {
                        foreach (CDtPDFRichTextRunData runData in rtp.RunDataList)
                        {
                            strokeAlpha = runData.FontSettings.Transparency;
                            break;
                        }
                    }
                    break;
                }
            }
            return strokeAlpha;
        }

        /// <summary>
        /// When DrawingMode bit 2 is clear, io_fillColor is overwritten with Int32.MinValue as a
        /// no-fill marker. Otherwise the caller's value is left as it is.
        /// </summary>
        private static void complementFillColorValue(CIwPathState i_pathState, ref int io_fillColor)
        {
            if ((i_pathState.DrawingMode & 2u) == 0u)
            {
                io_fillColor = Int32.MinValue;
            }
        }

        #endregion
    }
}
