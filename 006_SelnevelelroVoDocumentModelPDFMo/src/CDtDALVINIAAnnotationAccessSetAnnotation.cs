/*
 * Turns the wrapped annotation object (m_dalviniaAnnotation) into application info objects and
 * writes text, path state and line style back to it. Two static helpers regroup a flat, ordered
 * list of text runs into block and line data for text stamps and date stamps, guided by the
 * stamp's private data. The analyze methods read path state, quad points, vertices, rotation,
 * popup data, edit permissions and common metadata, converting page coordinates with m_pageSize.
 * setText rewrites free-text and callout content inside a WillUpdateAppearance /
 * UpdateAppearance-or-CancelAppearance bracket. Most methods hand a CIwAPIException to
 * CDtPDFError.SupportCPDFLAPIException and, if that returns, return what was built so far; other
 * exceptions are logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Diagnostics.CodeAnalysis;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using System.Globalization;

namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    using CIwAPIException = Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwAPIException;
    partial class CDtDALVINIAAnnotationAccess : CDtPDFError
    {
        /// <summary>
        /// Builds normalized text stamp data from the private data and the run list. If the private
        /// data is not a CDtPDFPrivateDataTextStamp (including null), an empty data object is
        /// returned. Old-format stamps become one centered Normal block with zero line spacing that
        /// holds every run on one line. New-format stamps get one block per BlockInfoList entry,
        /// each with its own alignment, type, spacing and font, and runs are handed out to lines by
        /// character count.
        /// </summary>
        static CDtNormalizeStampAnalyzeData normalizeStampV410AnalyzeData(
            CDtPDFPrivateData i_privateData,
            IList<CDtPDFTextInfo> i_pdfTextInfoList)
        {
            CDtNormalizeStampAnalyzeData data = new CDtNormalizeStampAnalyzeData();
            CDtPDFPrivateDataTextStamp privateData = i_privateData as CDtPDFPrivateDataTextStamp;

            if (privateData != null)
            {
                data.DateSettings = privateData.DateDetailSettings;

                // This cursor is shared by every block and every line, so runs are consumed
                // strictly in order and the input list must be ordered block by block, then line
                // by line.
                int pdfTextInfoListIndex = 0;

                // 旧の印影のAnnotationは　1ブロック　注文記号にする
                if (privateData.OldAnnotationType == AnnotationTypes.TextStamp)
                {

                    // Only the first block's font is used; the old format needs BlockInfoList to
                    // hold at least one entry, or the index throws.
                    CDtPDFPrivateTextStampBlockInfo blockInfo = privateData.BlockInfoList[0];

                    // バージョン410の印影の情報
                    CDtNormalizeStampBlockAnalyzeData blockData = new CDtNormalizeStampBlockAnalyzeData();
                    blockData.TextStampAlignment = DtTextStampAlignment.Center;
                    blockData.BlockType = DtBlockType.Normal;
                    blockData.LineSpacing = 0;
                    blockData.FontSettings = blockInfo.FontSettings;

                    // 旧印影は全てが注文記号、一つのブロックしかないから

                    string allText = string.Empty;

                    // Every run goes into the single block and its text is appended, so runs "AB"
                    // and "C" give the one line "ABC".
                    for (int i = 0; i < i_pdfTextInfoList.Count; i++)
                    {
                        CDtPDFTextInfo pdfTextInfoData = i_pdfTextInfoList[i];
                        blockData.PDFTextInfoList.Add(pdfTextInfoData);
                        allText = allText + pdfTextInfoData.Text;
                    }

                    blockData.LineTextList.Add(allText);

                    data.BlockDataList.Add(blockData);

                }
                else
                {

                    // New-format stamps: block settings are copied from the private data, and each
                    // line takes as many runs as its recorded length needs.
                    for (int blockIndex = 0; blockIndex < privateData.BlockInfoList.Count; blockIndex++)
                    {
                        CDtPDFPrivateTextStampBlockInfo blockInfo = privateData.BlockInfoList[blockIndex];

                        // バージョン410の印影の情報
                        CDtNormalizeStampBlockAnalyzeData blockData = new CDtNormalizeStampBlockAnalyzeData();
                        blockData.TextStampAlignment = blockInfo.Alignment;
                        blockData.BlockType = blockInfo.BlockType;
                        blockData.LineSpacing = blockInfo.LineSpacing;
                        blockData.FontSettings = blockInfo.FontSettings;


                        for (int lineIndex = 0; lineIndex < blockInfo.LineTextLengthList.Count; lineIndex++)
                        {
                            int lineLength = blockInfo.LineTextLengthList[lineIndex];

                            // A zero length adds an empty line and consumes no runs, so blank
                            // lines keep their place in LineTextList.
                            if (lineLength == 0)
                            {
                                blockData.LineTextList.Add(string.Empty);
                            }
                            else
                            {
                                string lineText = string.Empty;

                                // The counter advances by each run's text length, not by one, so
                                // the stored length is a character count. For length 5 and runs
                                // "AB", "CDE" the counter goes 2, then 5, and the loop stops with
                                // line "ABCDE". Runs are never split, and a run with empty text
                                // adds 0 and moves on to the next run.
                                for (int pdfTextInfoIndex = 0; pdfTextInfoIndex < lineLength; )
                                {
                                    CDtPDFTextInfo pdfTextInfoData = i_pdfTextInfoList[pdfTextInfoListIndex];

                                    blockData.PDFTextInfoList.Add(pdfTextInfoData);
                                    lineText = lineText + pdfTextInfoData.Text;
                                    pdfTextInfoIndex = pdfTextInfoIndex + pdfTextInfoData.Text.Length;

                                    pdfTextInfoListIndex++;
                                }

                                // The concatenated line is added only after its runs have been
                                // collected, so PDFTextInfoList and LineTextList stay in step line
                                // by line.
                                blockData.LineTextList.Add(lineText);
                            }
                        }

                        data.BlockDataList.Add(blockData);
                    }

                }

            }

            return data;
        }

        /// <summary>
        /// Builds normalized data for a date stamp: a single centered block of type Date whose font
        /// comes from the private data and whose one line is all run texts joined in order.
        /// LineSpacing is not assigned and keeps the block's default. If the private data is not a
        /// CDtPDFPrivateDataDateStamp, an empty data object is returned.
        /// </summary>
        static CDtNormalizeStampAnalyzeData normalizeDateStampAnalyzeData(
            CDtPDFPrivateData i_privateData, 
            IList<CDtPDFTextInfo> i_pdfTextInfoList)
        {
            CDtNormalizeStampAnalyzeData data = new CDtNormalizeStampAnalyzeData();

            CDtPDFPrivateDataDateStamp privateData = i_privateData as CDtPDFPrivateDataDateStamp;

            if (privateData != null)
            {

                data.DateSettings = privateData.DateDetailSettings;

                // バージョン410の印影の情報
                CDtNormalizeStampBlockAnalyzeData blockData = new CDtNormalizeStampBlockAnalyzeData();
                blockData.TextStampAlignment = DtTextStampAlignment.Center;
                blockData.BlockType = DtBlockType.Date;
                blockData.FontSettings = privateData.FontSettings;

                string sbtext = string.Empty;

                foreach (CDtPDFTextInfo pdfTextInfoData in i_pdfTextInfoList)
                {
                    sbtext = sbtext + pdfTextInfoData.Text;

                    blockData.PDFTextInfoList.Add(pdfTextInfoData);
                }

                blockData.LineTextList.Add(sbtext);

                data.BlockDataList.Add(blockData);
            }

            return data;
        }

        /// <summary>
        /// Reads color, transparency and quad points for text-markup annotations. Highlight types
        /// take fill color and transparency, while Underline and Strikethrough take line color and
        /// transparency. TextTempEditorHighlight also carries the private data. Each quad is
        /// converted to WPF page coordinates and added to ManuscriptTextQuad.
        /// </summary>
        CDtManuscriptTextAnnotationInfo analyzeManuscriptTextAnnotationInfo(AnnotationTypes i_annotationType)
        {

            CDtManuscriptTextAnnotationInfo info = null;

            try
            {
                info = new CDtManuscriptTextAnnotationInfo(i_annotationType);

                // One path state with all valid fields is fetched and shared by every analyze
                // helper in the switch below.
                CIwPathState pathState = this.GetPathState(IwValidPathStateFlag.ValidPathState_All);

                switch (i_annotationType)
                {
                    case AnnotationTypes.Highlight:
                    {
                        info.Color = analyzeFillColor(pathState);
                        info.Transparency = analyzeFillTrans(pathState);
                        break;
                    }
                    case AnnotationTypes.Underline:
                    case AnnotationTypes.Strikethrough:
                    {
                        info.Color = analyzeLineColor(pathState);
                        info.Transparency = analyzeLineTrans(pathState);
                        break;
                    }
                    case AnnotationTypes.TextTempEditorHighlight:
                    {
                        info.Color = analyzeFillColor(pathState);
                        info.Transparency = analyzeFillTrans(pathState);
                        info.PrivateData = GetPrivateData();
                        break;
                    }
                    // Any other type gets color 0 and transparency 0, and no quads are added
                    // further down.
                    default:
                    {
                        info.Color = 0;
                        info.Transparency = 0;
                        break;
                    }
                }

                // quadList stays null for types not listed below, which skips the conversion loop.
                CIwDQuad[] quadList = null;

                switch (i_annotationType)
                {
                    case AnnotationTypes.Highlight:
                    case AnnotationTypes.TextTempEditorHighlight:
                        // Both highlight variants are read through the highlight annotation class,
                        // so the wrapped object must be of that class for these types.
                        quadList = (m_dalviniaAnnotation as CIwDALVINIAHighlightAnnotation).GetQuadPoints();
                        break;
                    case AnnotationTypes.Underline:
                        quadList = (m_dalviniaAnnotation as CIwDALVINIAUnderlineAnnotation).GetQuadPoints();
                        break;
                    case AnnotationTypes.Strikethrough:
                        quadList = (m_dalviniaAnnotation as CIwDALVINIAStrikeOutAnnotation).GetQuadPoints();
                        break;
                    default:
                        break;
                }

                if (quadList != null)
                {
                    for (int i = 0; i < quadList.Length; i++)
                    {
                        CDtQuad quad = new CDtQuad();
                        
                        // Each of the four corners is converted separately with the page size, so
                        // a quad keeps its own four points instead of being reduced to a bounding
                        // rectangle.
                        quad.LeftTop = CDtPDFModelCommon.ConvertToWPFPoint(quadList[i].TopLeftX, quadList[i].TopLeftY, m_pageSize);
                        quad.RightTop = CDtPDFModelCommon.ConvertToWPFPoint(quadList[i].TopRightX, quadList[i].TopRightY, m_pageSize);
                        quad.RightBottom = CDtPDFModelCommon.ConvertToWPFPoint(quadList[i].BottomRightX, quadList[i].BottomRightY, m_pageSize);
                        quad.LeftBottom = CDtPDFModelCommon.ConvertToWPFPoint(quadList[i].BottomLeftX, quadList[i].BottomLeftY, m_pageSize);

                        info.ManuscriptTextQuad.Add(quad);

                    }
                }
            }
            catch (CIwAPIException exp)
            {
                // If SupportCPDFLAPIException returns, the partly filled info created on the first
                // line of the try is still returned.
                CDtPDFError.SupportCPDFLAPIException(exp);
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);

                throw;
            }

            return info;
        }

        /// <summary>
        /// Returns null when the annotation has no popup. Otherwise the popup's own rectangle is
        /// converted to page coordinates and visibility and read-only are set false. Rich text is
        /// filled from this annotation's string and character states, not from the popup's.
        /// </summary>
        CDtPDFPopupInfo analyzePopupAnnotationInfo(CIwDALVINIAAnnotation i_baseAnnotation, CDtPDFPrivateData i_privateData)
        {
            CDtPDFPopupInfo ret = null;

            try
            {
                CIwDALVINIAPopupAnnotation popupAnnotation = i_baseAnnotation.GetPopup();

                if (popupAnnotation != null)
                {
                    ret = new CDtPDFPopupInfo();

                    CIwDALVINIAFixedRect rect = new CIwDALVINIAFixedRect();

                    // GetRect fills these through ref parameters, so they need initial values
                    // before the call.
                    IW_DALVINIA_FIXED fLeft = 0;
                    IW_DALVINIA_FIXED fTop = 0;
                    IW_DALVINIA_FIXED fRight = 0;
                    IW_DALVINIA_FIXED fBottom = 0;

                    popupAnnotation.GetRect(ref fLeft, ref fTop, ref fRight, ref fBottom);

                    rect.Left = fLeft;
                    rect.Top = fTop;
                    rect.Right = fRight;
                    rect.Bottom = fBottom;

                    ret.AnnotationRect = CDtDALVINIAAccessCommon.ConvertToSystemWindowsRect(rect, m_pageSize);

                    ret.IsVisible = false;
                    ret.IsReadOnly = false;

                    string text = GetAnnotationString();

                    // Character states are read and rich text is built only when the annotation
                    // string is non-empty; otherwise RichTextData keeps its defaults.
                    if (!string.IsNullOrEmpty(text))
                    {
                        IwValidCharStateFlag flag = IwValidCharStateFlag.ValidCharState_All;
                        CIwCharState[] charList = GetCharState(flag, 
                                                               0, -1);

                        CDtDALVINIAAnnotationAccessEdit.AdjustPDFRichTextData(ret.RichTextData.AnnotationType, text, 0, charList, ret.RichTextData);
                    }

                    // When the annotation was last edited by the editor, the private data is
                    // applied after the character states, so its values overwrite those just taken
                    // from the PDF text.
                    ret.IsLastEditedAnnotationEditor = this.isLastEditedAnnotationEditor(i_privateData);

                    if (ret.IsLastEditedAnnotationEditor)
                    {
                        analyzePrivateDataToRichTextData(ret.RichTextData.AnnotationType, i_privateData, 0, ret.RichTextData);
                    }
                }

            }
            catch (CIwAPIException exp) 
            {
                CDtPDFError.SupportCPDFLAPIException(exp);
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);

                throw;
            }

            return ret;
        }

        /// <summary>
        /// Asks the wrapped annotation about six edit commands and ORs the matching restrict flag
        /// for each command it refuses. If only Move and Resize are refused, RestrictOperationInfo
        /// ends up as Move | Resize.
        /// </summary>
        CDtUnknownAnnotationInfo analyzeUnknownAnnotationInfo()
        {
            CDtUnknownAnnotationInfo ret = null;

            try
            {
                ret = new CDtUnknownAnnotationInfo(AnnotationTypes.Unknown);

                Dictionary<IwEditAnnotationCommand, DtRestrictOperationFlags> commandRestrictList = 
                    new Dictionary<IwEditAnnotationCommand,DtRestrictOperationFlags>();

                commandRestrictList.Add(IwEditAnnotationCommand.Copy, DtRestrictOperationFlags.Copy);
                commandRestrictList.Add(IwEditAnnotationCommand.Cut, DtRestrictOperationFlags.Cut);
                commandRestrictList.Add(IwEditAnnotationCommand.Remove, DtRestrictOperationFlags.Remove);
                commandRestrictList.Add(IwEditAnnotationCommand.ChangeOrder, DtRestrictOperationFlags.ChangeZindex);
                commandRestrictList.Add(IwEditAnnotationCommand.Move, DtRestrictOperationFlags.Move);
                commandRestrictList.Add(IwEditAnnotationCommand.Resize, DtRestrictOperationFlags.Resize);

                foreach (KeyValuePair<IwEditAnnotationCommand, DtRestrictOperationFlags> item in commandRestrictList)
                {
                    // canEdit starts false, so if the call leaves it unchanged the command counts
                    // as restricted.
                    bool canEdit = false;

                    m_dalviniaAnnotation.CanEdit(item.Key, ref canEdit);

                    if (!canEdit)
                    {
                        ret.RestrictOperationInfo |= item.Value;
                    }
                }

            }
            catch (CIwAPIException exp) 
            {
                CDtPDFError.SupportCPDFLAPIException(exp);
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);

                throw;
            }

            return ret;
        }

        /// <summary>
        /// Fills the fields shared by every annotation kind on the passed object and returns the
        /// same instance. The callout branch and the popup step read data from that object, so
        /// type-specific fields (callout LineRect and RichTextData, PrivateData) must already be
        /// set before this is called.
        /// </summary>
        CDtAbstractAnnotationInfo analyzeAnnotationCommonInfo(CDtAbstractAnnotationInfo i_abstractAnnotationInfo)
        {
            // 各々のアノテーション
            CDtAbstractAnnotationInfo info = i_abstractAnnotationInfo;
            info.AnnotationID = _annotationID;

            info.ZIndex = GetIndexDALVINIAAnnotationAccess();

            info.Author = GetAnnotationAuthor();

            CIwDate createDate = GetAnnotationCreationDate();
            info.CreationDate = CDtDALVINIAAccessCommon.ConvertToSystemDateTime(createDate);

            CIwDate modifiedDate = GetAnnotationModifiedDate();
            info.EditDate = CDtDALVINIAAccessCommon.ConvertToSystemDateTime(modifiedDate);

            // The circumscribed rectangle is fetched for every type but is used only in the
            // non-callout branch.
            CIwDALVINIAFixedRect rect = this.GetAnnotationCircumRect();

            if (info.AppAnnotationType == AnnotationTypes.Callout)
            {
                // 注釈の場合、間違える可能性がある、EditorWindowの範囲も表示エリアになる
                // 注釈情報は情報を再整理する
                CDtCalloutAnnotationInfo calloutInfo = info as CDtCalloutAnnotationInfo;
                // For a callout the external area is the union of the leader line and text
                // rectangles. A line rect at (0,0) sized 10×10 and a text rect at (20,0) sized
                // 30×10 give (0,0) sized 50×10.
                info.ExternalRect = Rect.Union(calloutInfo.LineRect, calloutInfo.RichTextData.AnnotationRect);
            }
            else
            {

                info.ExternalRect = CDtDALVINIAAccessCommon.ConvertToSystemWindowsRect(rect, m_pageSize);
            }

            // None and Unknown skip the size check; every other type must have a positive width
            // and height, or CDtAnalyzedInvalidDataException is thrown and the remaining fields
            // are not filled.
            if (info.AppAnnotationType != AnnotationTypes.None
                && info.AppAnnotationType != AnnotationTypes.Unknown)
            {
                bool checkSize = false;

                if (info.ExternalRect.Width > 0)
                {
                    if (info.ExternalRect.Height > 0)
                    {
                        checkSize = true;
                    }
                }

                if (!checkSize)
                {
                    throw new CDtAnalyzedInvalidDataException("幅または高さが0以下");
                }
            }

            info.PageNumber = _pageID;

            info.Title = GetAnnotationTitle();

            // Popup analysis runs last because it needs info.PrivateData to decide whether private
            // data overrides the popup's rich text.
            info.PopupInfo = this.analyzePopupAnnotationInfo(m_dalviniaAnnotation, info.PrivateData);

            return info;
        }

        /// <summary>
        /// Returns the vertices of a Polygon or Polyline converted to WPF page coordinates. posList
        /// is assigned only for these two types, so callers must pass one of them. After a handled
        /// API exception the points gathered so far are returned.
        /// </summary>
        IList<Point> getVerticesPositions(AnnotationTypes i_annotationType)
        {
            IList<Point> ret = new List<Point>();

            try
            {

                IList<CIwDALVINIAFixedPoint> posList = null;

                switch (i_annotationType)
                {
                    case AnnotationTypes.Polygon:
                        posList = (m_dalviniaAnnotation as CIwDALVINIAPolygonAnnotation).GetVerticesPosition();
                        break;
                    case AnnotationTypes.Polyline:
                        posList = (m_dalviniaAnnotation as CIwDALVINIAPolylineAnnotation).GetVerticesPosition();
                        break;

                }

                foreach (CIwDALVINIAFixedPoint point in posList)
                {
                    ret.Add(CDtPDFModelCommon.ConvertToWPFPoint(point, m_pageSize));
                }
            }
            catch (CIwAPIException exp) 
            {
                CDtPDFError.SupportCPDFLAPIException(exp);
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);

                throw;
            }

            return ret;
        }

        /// <summary>
        /// Reads the rotation as an integer angle and returns it as a double, so 90 becomes 90.0.
        /// After a handled API exception the result stays 0.
        /// </summary>
        double getRotate() 
        {
            double rotate = 0;
            try
            {
                int angle = 0;
                m_dalviniaAnnotation.GetRotate(ref angle);
                rotate = Convert.ToDouble(angle, CultureInfo.InvariantCulture);
            }
            catch (CIwAPIException exp)
            {
                CDtPDFError.SupportCPDFLAPIException(exp);
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);

                throw;
            }
            return rotate;
        }

        /// <summary>
        /// Rewrites the text and path state of free-text family and callout annotations. For any
        /// other type neither the rich text nor the path state is built, nothing is written, and
        /// true is returned. The text is replaced inside an appearance-update bracket that is
        /// committed when ret is true and cancelled when it is false.
        /// </summary>
        private bool setText(CDtAbstractAnnotationInfo i_data)
        {

            bool ret = true;

            try
            {
                CDtDefines.LOGGER.LogInformation("[CDtDALVINIAAnnotationAccess.setText] set data infomation : {0}", i_data);
            
                CDtAbstractAnnotationInfo info = i_data;
            
                CDtPDFRichTextData richTextData = null;
                CIwPathState pathState = null;
                double borderLineWidth = 0;
                double drawRotateAngle = 0;

                switch (info.AppAnnotationType)
                {
                    case AnnotationTypes.FreeText:
                    case AnnotationTypes.TextCallout:
                    case AnnotationTypes.TextTempEditor:
                    case AnnotationTypes.TextTempEditorCallout:
                    {
                        CDtFreeTextAnnotationInfo freeInfo = info as CDtFreeTextAnnotationInfo;
                        richTextData = freeInfo.RichTextData;
                        borderLineWidth = freeInfo.BorderlineWidth;
                        drawRotateAngle = freeInfo.DrawRotateAngle;
                        // The path state is built from the info's fill and stroke colors, stroke
                        // transparency, border style and width, and from the transparency helper.
                        pathState = CDtDALVINIAAnnotationAccessEdit.MakePathState(freeInfo.AppAnnotationType,
                                                                              getTransparencyFromAnnotatoinInfo(info),
                                                                              freeInfo.TransStroke,
                                                                              freeInfo.FillColor24Bit,
                                                                              freeInfo.StrokeColor24Bit,
                                                                              freeInfo.BorderlineStyle,
                                                                              freeInfo.BorderlineWidth);
                        break;
                    }

                    case AnnotationTypes.Callout:
                    {
                        CDtCalloutAnnotationInfo calloutInfo = info as CDtCalloutAnnotationInfo;
                        richTextData = calloutInfo.RichTextData;
                        borderLineWidth = calloutInfo.BorderlineWidth;
                        drawRotateAngle = calloutInfo.DrawRotateAngle;
                        pathState = CDtDALVINIAAnnotationAccessEdit.MakePathState(calloutInfo.AppAnnotationType,
                                                                              getTransparencyFromAnnotatoinInfo(info),
                                                                              calloutInfo.TransStroke,
                                                                              calloutInfo.FillColor24Bit,
                                                                              calloutInfo.StrokeColor24Bit,
                                                                              calloutInfo.BorderlineStyle,
                                                                              calloutInfo.BorderlineWidth);

                        break;
                    }


                }

                // 注釈追加の場合（ 印影はテキスト追加専用とする ）
                if (richTextData != null && pathState != null)
                {
                    // The type is read once and passed to all three appearance calls, so the
                    // bracket begins and ends with the same type.
                    IwAnnotationType annotationType = this.GetAnnotationType();
                    try
                    {
                        this.WillUpdateAppearance(annotationType);

                        Rect rect = richTextData.AnnotationRect;

                        (m_dalviniaAnnotation as CIwDALVINIAFreeTextAnnotation).RemoveText();

                        // RemoveText on the line above clears the old content first, so the new
                        // rich text is written into an empty annotation at the rectangle taken
                        // from richTextData.
                        ret = this.CreateContentsEditorTextInfo(richTextData,
                                                                rect,
                                                                drawRotateAngle,
                                                                borderLineWidth);
                    }
                    finally
                    {
                        // The result of CreateContentsEditorTextInfo decides whether the
                        // appearance change is kept or cancelled.
                        if (ret)
                        {
                            this.UpdateAppearance(annotationType);
                        }
                        else
                        {
                            this.CancelAppearance(annotationType);
                        }
                    }

                    // The path state is applied after the appearance bracket has closed, whichever
                    // way it closed.
                    m_dalviniaAnnotation.SetPathState(pathState);
                }
            }
            catch (CIwAPIException exp)
            {
                CDtPDFError.SupportCPDFLAPIException(exp);
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);

                throw;
            }

            return ret;

        }

        /// <summary>
        /// Decides whether the annotation's line style needs adjusting and applies one adjustment.
        /// If the current style is unknown, or is a cloud style on a Line or Polyline, a path state
        /// built from the info with width 0 is written and true is returned. Otherwise true is
        /// returned only when the current width is at most 0.25 and the type is in the list below,
        /// without writing anything; in every other case the result is false.
        /// </summary>
        private bool adjustLineStyle(CDtAbstractAnnotationInfo i_abstractAnnotationInfo)
        {
            // Sentinel compared with the integer value of the style read from the annotation;
            // cloud styles on lines are remapped to it so that both cases take the same branch.
            const int UNKNOWN_LINE = 2147483646;

            bool ret = false;

            try
            {
                if (i_abstractAnnotationInfo != null)
                {
                    CIwPathState sourceState = CDtDALVINIAAnnotationAccessEdit.MakePathState(i_abstractAnnotationInfo);


                    // Nothing is read or written when no source path state can be built from the
                    // info, and false is returned.
                    if (sourceState != null)
                    {
                        CIwPathState dalviniaPathState = this.GetPathState(
                                                            IwValidPathStateFlag.ValidPathState_LineWidth |
                                                            IwValidPathStateFlag.ValidPathState_LineStyle);

                        // Only the width and style fields are requested, since these are all the
                        // checks below use.
                        double lineWidth = analyzeLineWidth(dalviniaPathState);

                        LineTypes lineTypes = analyzeLineTypes(dalviniaPathState);

                        if (AnnotationTypes.Line == i_abstractAnnotationInfo.AppAnnotationType
                            || AnnotationTypes.Polyline == i_abstractAnnotationInfo.AppAnnotationType)
                        {
                            if (LineTypes.Cloud == lineTypes
                                                || LineTypes.LargeCloud == lineTypes)
                            {
                                // ライン、ポリラインの場合; CLOUDEFFECTS1,  CLOUDEFFECTS2
                                lineTypes = (LineTypes)UNKNOWN_LINE;
                            }
                        }

                        // The width stored in the info is discarded and 0 is written together with
                        // the rest of the source state.
                        if ((int)lineTypes == UNKNOWN_LINE)
                        {
                            sourceState.LineWidth = 0;

                            m_dalviniaAnnotation.SetPathState(sourceState);

                            ret = true;
                        }
                        else
                        {
                            double internalMinLineWidth = 0.25;

                            // The condition reduces to lineWidth ≤ 0.25, which also covers zero
                            // and negative widths. A width of 0.2 on an Ellipse returns true,
                            // while 0.3 returns false.
                            if (lineWidth <= 0
                                    || (0 < lineWidth && (lineWidth <= internalMinLineWidth)))
                            {
                                // 下記のアノテーションタイプはダミー線種（0.1mm）対象になる

                                if (AnnotationTypes.Line == i_abstractAnnotationInfo.AppAnnotationType
                                        || AnnotationTypes.Polyline == i_abstractAnnotationInfo.AppAnnotationType
                                        || AnnotationTypes.Callout == i_abstractAnnotationInfo.AppAnnotationType
                                        || AnnotationTypes.TextCallout == i_abstractAnnotationInfo.AppAnnotationType

                                        || AnnotationTypes.Ellipse == i_abstractAnnotationInfo.AppAnnotationType
                                        || AnnotationTypes.Ink == i_abstractAnnotationInfo.AppAnnotationType
                                        || AnnotationTypes.Polygon == i_abstractAnnotationInfo.AppAnnotationType
                                        || AnnotationTypes.TextTempEditorFreeHand == i_abstractAnnotationInfo.AppAnnotationType
                                        || AnnotationTypes.TextTempEditor == i_abstractAnnotationInfo.AppAnnotationType
                                        || AnnotationTypes.TextTempEditorCallout == i_abstractAnnotationInfo.AppAnnotationType
                                    )
                                {
                                    ret = true;
                                }
                            }
                        }
                    }
                }
            }
            catch (CIwAPIException exp) 
            {
                CDtPDFError.SupportCPDFLAPIException(exp);
            }
            catch (Exception exp)
            {
                CDtDefines.LOGGER.LogErrorException(exp);

                throw;
            }

            return ret;
        }
    }
}
