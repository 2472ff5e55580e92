/*
 * Wraps one annotation object from the PDF wrapper library, together with the page ID and page
 * size it sits on, and answers UI questions about it. It reports whether a clicked point or a
 * dragged rectangle hits the annotation, which character of a free-text box lies under a point,
 * whether the annotation has a popup, and what its title is. Before each hit test it converts the
 * UI point or rectangle into the library's fixed-point page coordinates using the stored page
 * size. It also reads and writes the application's private-data JSON stored on the annotation,
 * choosing a typed private-data class by annotation type, and it stamps a modified date on every
 * write. Most methods pass library exceptions to SupportCPDFLAPIException, and they log and
 * rethrow any other exception. Defining CODE_ANALYSIS keeps the SuppressMessage attribute on the
 * class in effect.
 */
#define CODE_ANALYSIS

using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    using CIwAPIException = Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwAPIException;
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    internal partial class CDtDALVINIAAnnotationAccess : CDtPDFError
    {
        #region const fields

        private const AnnotationTypes CONVERT_ESEAL_ANNOTATION_TYPE = AnnotationTypes.ImageStamp;

        #endregion

        #region private fields.

        /// <summary>
        /// Library annotation that every hit test, query and private-data write goes to. In the
        /// code shown it is assigned only in the constructor.
        /// </summary>
        private CIwDALVINIAAnnotation m_dalviniaAnnotation;
        /// <summary>
        /// Read once from the library in the constructor and cached, so GetAnnotationID returns it
        /// without calling into the library again.
        /// </summary>
        private uint _annotationID;
        /// <summary>
        /// Page index combined with GetIndexDALVINIAAnnotationAccess to build PreFix. It stays
        /// int.MinValue if the constructor fails before assigning it.
        /// </summary>
        private int _pageID = int.MinValue;
        /// <summary>
        /// Page size in UI units. ConvertToCPDFLPoint and ConvertToCPDFLCircumRect need it to map
        /// UI coordinates onto the page, so a wrong size shifts every hit test.
        /// </summary>
        private Size m_pageSize = Size.Empty;

        /// <summary>
        /// Click tolerance for line-like annotations: 6 device pixels converted to points, then
        /// cast to the library's fixed type. IsHit subtracts the stroke width from it, so a wider
        /// stroke gets a smaller extra margin.
        /// </summary>
        private readonly IW_DALVINIA_FIXED m_isHitMarginLine =
            (IW_DALVINIA_FIXED)CIwUnitConverter.DevPixelToPt(6);
        /// <summary>
        /// Click tolerance around free-text boxes: 10 device pixels converted the same way.
        /// IsHitTextbox shrinks it by the stroke width in the same manner as the line margin.
        /// </summary>
        private readonly IW_DALVINIA_FIXED m_isHitMarginTextbox =
            (IW_DALVINIA_FIXED)CIwUnitConverter.DevPixelToPt(10);

        #endregion

        #region Constructer

        internal CDtDALVINIAAnnotationAccess(CIwDALVINIAAnnotation i_annotation, int i_pageID, Size i_pageSize, CDtPDFError i_pdfError)
            : base(i_pdfError)
        {
            // The base CDtPDFError receives i_pdfError before this body runs. If GetAnnotationID
            // throws a library exception and SupportCPDFLAPIException returns, the ID stays 0 and
            // the page ID and size keep their defaults, because they are assigned after that call.
            try
            {
                m_dalviniaAnnotation = i_annotation;
                _annotationID = m_dalviniaAnnotation.GetAnnotationID();
                _pageID = i_pageID;
                m_pageSize = i_pageSize;
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        #endregion

        #region Property

        private string PreFix
        {
            get
            {
                // Computed on every read rather than cached, so it reflects the index this access
                // has at that moment.
                return CDtDALVINIAAccessCommon.MakeImageFilePreFix(_pageID, this.GetIndexDALVINIAAnnotationAccess());
            }
        }

        #endregion

        #region public methods.

        /// <summary>
        /// Returns the annotation ID.
        /// 
        /// </summary>
        internal uint GetAnnotationID()
        {
            return _annotationID;
        }

        /// <summary>
        /// Determines whether the annotation hits.
        /// </summary>
        /// <param name="i_hitPosition">position of UI(left mouse button) clicked.</param>
        /// <returns>
        /// Returns <c>true</c> if the annotation hits; otherwise, returns <c>false</c>.
        /// </returns>
        internal bool IsHit(Point i_hitPosition)
        {
            bool isHit = false;
            try
            {
                // The UI point is converted to page coordinates first, because the library's IsHit
                // works in its fixed-point page space.
                CIwDALVINIAFixedPoint dalviniaPoint = CDtPDFModelCommon.ConvertToCPDFLPoint(i_hitPosition, m_pageSize);
                IW_DALVINIA_FIXED dalviniaX = dalviniaPoint.X;
                IW_DALVINIA_FIXED dalviniaY = dalviniaPoint.Y;
                IW_DALVINIA_FIXED isHitMargin = (IW_DALVINIA_FIXED)0;

                // Line, square, circle and polyline get a margin that shrinks as the stroke
                // widens. For example, if the margin field holds 400 and the stroke width is 150,
                // the margin passed to the library is 250.
                switch (m_dalviniaAnnotation.GetType())
                {
                    case IwAnnotationType.AnnotationLine:
                    case IwAnnotationType.AnnotationSquare:
                    case IwAnnotationType.AnnotationCircle:
                    case IwAnnotationType.AnnotationPolyLine:
                        {
                            CIwPathState state = this.GetPathState(IwValidPathStateFlag.ValidPathState_LineWidth);
                            if (state.LineWidth > m_isHitMarginLine)
                            {
                                isHitMargin = (IW_DALVINIA_FIXED)65536;
                                break;
                            }
                            isHitMargin = (IW_DALVINIA_FIXED)(m_isHitMarginLine - state.LineWidth);
                        }
                        break;
                    default:
                        #region The other look for a substantial part of the area

                        // Every other annotation type gets the same fixed margin of 65536,
                        // whatever its stroke width.
                        isHitMargin = (IW_DALVINIA_FIXED)65536;

                        #endregion
                        break;
                }
                isHit = m_dalviniaAnnotation.IsHit(dalviniaX, dalviniaY, isHitMargin);
                // When the shape test misses, a free-text annotation can still be hit inside the
                // widened band around its inner rectangle. IsHitTextbox returns false for every
                // other type, so for those types this result stands.
                if (false == isHit)
                {
                    isHit = this.IsHitTextbox(i_hitPosition);
                }
            }
            catch (CIwAPIException ex)
            {
                // If the handler returns, the method reports no hit, because isHit is still false
                // from its initialisation.
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }

            return isHit;
        }

        /// <summary>
        /// Determines whether the annotation hits.
        /// </summary>
        /// <param name="i_hitArea">area of UI(left mouse button) dragged.</param>
        /// <returns>
        /// yes:true 
        /// no :false 
        /// </returns>
        internal bool IsHit(Rect i_hitArea)
        {
            bool isHit = false;
            try
            {
                // The dragged UI rectangle is converted into a library rectangle with the page
                // size, and its four edges are passed to the library's area hit test.
                CIwDALVINIAFixedRect rect
                    = CDtDALVINIAAccessCommon.ConvertToCPDFLCircumRect(i_hitArea, m_pageSize);

                isHit = m_dalviniaAnnotation.IsHit(rect.Left, rect.Top, rect.Right, rect.Bottom);
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            return isHit;
        }

        /// <summary>
        /// Determines whether Is Hit the char position.
        /// </summary>
        /// <param name="i_hitCharPosition">position of UI(left mouse button) clicked.</param>
        /// <returns>If character found returns charactor's position otherwise -1.</returns>
        internal int IsHitChar(Point i_hitCharPosition)
        {
            // The result stays -1 for every type except free text, and also when a library
            // exception is handled without rethrowing.
            int charIndex = -1;
            try
            {
                IwAnnotationType type = m_dalviniaAnnotation.GetType();
                switch (type)
                {
                    case IwAnnotationType.AnnotationFreeText:
                        CIwDALVINIAFreeTextAnnotation fAnnot = m_dalviniaAnnotation as CIwDALVINIAFreeTextAnnotation;

                        // Only the free-text case converts the point, so other types never call
                        // into the converter.
                        CIwDALVINIAFixedPoint dalviniaTextboxPoint = CDtPDFModelCommon.ConvertToCPDFLPoint(i_hitCharPosition, m_pageSize);
                        IW_DALVINIA_FIXED dalviniaTextboxX = dalviniaTextboxPoint.X;
                        IW_DALVINIA_FIXED dalviniaTextboxY = dalviniaTextboxPoint.Y;

                        charIndex = fAnnot.IsHitChar(dalviniaTextboxX, dalviniaTextboxY);
                        break;
                }
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            return charIndex;
        }

        /// <summary>
        /// Determines the Hit TexteditRect position is Hit
        /// </summary>
        /// <param name="i_hitTextEditRect">position of UI(left mouse button) clicked.</param>
        /// <returns>Hit:True not Hit:Fals</returns>
        internal bool IsHitTextEditRect(Point i_hitTextEditRect)
        {
            // A point counts as a hit if it lies on a character. Otherwise it counts if it lies
            // inside the inner rectangle shrunk by the stroke width on every side, that is, the
            // area within the frame line.
            bool isHit = false;
            try
            {
                IwAnnotationType type = m_dalviniaAnnotation.GetType();
                switch (type)
                {
                    case IwAnnotationType.AnnotationFreeText:
                        CIwDALVINIAFixedPoint dalviniaTextboxPoint = CDtPDFModelCommon.ConvertToCPDFLPoint(i_hitTextEditRect, m_pageSize);
                        CIwDALVINIAFreeTextAnnotation fAnnot = (m_dalviniaAnnotation as CIwDALVINIAFreeTextAnnotation);

                        IW_DALVINIA_FIXED hitPosX = dalviniaTextboxPoint.X;
                        IW_DALVINIA_FIXED hitPosY = dalviniaTextboxPoint.Y;

                        // Any non-negative index means the point lies on text, so the frame
                        // calculation is skipped.
                        int charIndex = fAnnot.IsHitChar(hitPosX, hitPosY);

                        if (0 <= charIndex)
                        {
                            isHit = true;
                        }
                        else
                        {
                            #region 枠線と枠内の矩形を求める

                            CIwDALVINIAFixedRect rect = new CIwDALVINIAFixedRect();
                            // 枠線の取得
                            fAnnot.GetInnerRect(ref rect);

                            // The frame is read here through GetPathState, the same way IsHit and
                            // IsHitTextbox read the stroke width.
                            IW_DALVINIA_FIXED lineWidth = GetPathState(IwValidPathStateFlag.ValidPathState_LineWidth).LineWidth;
                            // Top is larger than bottom in this rectangle, so the code adds the
                            // stroke width to left and bottom and subtracts it from right and top
                            // to shrink the rectangle inward. For example, with left 0, right
                            // 1000, bottom 0, top 500 and width 50, the accepted area is x 50..950
                            // and y 50..450.
                            IW_DALVINIA_FIXED leftLineHit = (IW_DALVINIA_FIXED)((int)rect.Left + (int)lineWidth);
                            IW_DALVINIA_FIXED topLineHit = (IW_DALVINIA_FIXED)(rect.Top - lineWidth);
                            IW_DALVINIA_FIXED rightLineHit = (IW_DALVINIA_FIXED)(rect.Right - lineWidth);
                            IW_DALVINIA_FIXED bottomLineHit = (IW_DALVINIA_FIXED)((int)rect.Bottom + (int)lineWidth);
                            #endregion

                            #region 枠線内の矩形の取得
                            // The bounds are inclusive, so a point exactly on the shrunk edge
                            // still counts.
                            if (leftLineHit <= hitPosX && hitPosX <= rightLineHit
                                && bottomLineHit <= hitPosY && hitPosY <= topLineHit)
                            {
                                isHit = true;
                            }

                            #endregion
                        }
                        break;
                }
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            return isHit;
        }

        /// <summary>
        /// whether presence is judged that the textbox in Cursor Position.
        /// </summary> 
        internal bool IsHitTextbox(Point i_position)
        {
            // The result stays false for every type except free text, and also after a handled
            // library exception.
            bool isHit = false;
            try
            {
                IwAnnotationType type = m_dalviniaAnnotation.GetType();
                switch (type)
                {
                    case IwAnnotationType.AnnotationFreeText:
                        #region calc hitMargin.

                        CIwDALVINIAFreeTextAnnotation fAnnot = m_dalviniaAnnotation as CIwDALVINIAFreeTextAnnotation;
                        CIwDALVINIAFixedRect rect = new CIwDALVINIAFixedRect();
                        fAnnot.GetInnerRect(ref rect);

                        // The margin works the same way as in IsHit: the margin field minus the
                        // stroke width, or 65536 when the stroke is wider than the field.
                        CIwPathState state = this.GetPathState(IwValidPathStateFlag.ValidPathState_LineWidth);
                        IW_DALVINIA_FIXED hitMargin = (IW_DALVINIA_FIXED)0;
                        if (state.LineWidth > m_isHitMarginTextbox)
                        {
                            hitMargin = (IW_DALVINIA_FIXED)65536;
                        }
                        else
                        {
                            hitMargin = (IW_DALVINIA_FIXED)(m_isHitMarginTextbox - state.LineWidth);
                        }

                        #endregion

                        #region cacl range.

                        // Unlike IsHitTextEditRect, this widens the inner rectangle outward by the
                        // margin on every side. For example, inner rectangle 0..1000 by 0..500
                        // with margin 100 accepts x -100..1100 and y -100..600.
                        IW_DALVINIA_FIXED left = (IW_DALVINIA_FIXED)(rect.Left - hitMargin);
                        IW_DALVINIA_FIXED top = (IW_DALVINIA_FIXED)((int)rect.Top + (int)hitMargin);
                        IW_DALVINIA_FIXED right = (IW_DALVINIA_FIXED)((int)rect.Right + (int)hitMargin);
                        IW_DALVINIA_FIXED bottom = (IW_DALVINIA_FIXED)(rect.Bottom - hitMargin);

                        // The point is converted only after the range is built, and it is compared
                        // against the range with inclusive bounds.
                        CIwDALVINIAFixedPoint dalviniaPoint = CDtPDFModelCommon.ConvertToCPDFLPoint(i_position, m_pageSize);
                        if (left <= dalviniaPoint.X && dalviniaPoint.X <= right && bottom <= dalviniaPoint.Y && dalviniaPoint.Y <= top)
                        {
                            isHit = true;
                        }

                        #endregion
                        break;
                }

            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }

            return isHit;
        }

        /// <summary>
        /// Determines whether the annotation has popup.
        /// </summary>
        /// <returns>
        /// yes:true 
        /// no:false 
        /// </returns>
        internal bool HasPopup()
        {
            bool hasPopup = false;
            try
            {
                // The annotation is checked for null before GetPopup is called, so a missing
                // annotation gives false instead of throwing.
                if (m_dalviniaAnnotation != null && (null != m_dalviniaAnnotation.GetPopup()))
                {
                    hasPopup = true;
                }
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }

            return hasPopup;
        }

        /// <summary>
        /// GetDALVINIAAnnotationInstance
        /// </summary>
        /// <returns>DALVINIA Annotation</returns>
        internal CIwDALVINIAAnnotation GetDALVINIAAnnotationInstance()
        {
            return m_dalviniaAnnotation;
        }

        /// <summary>
        /// Gets the instance of DALVINIA contents editor.
        /// </summary>
        /// <param name="i_annotationType">Type of the annotation.</param>
        /// <returns>The instance of DALVINIA contents editor.</returns>
        internal CDtDALVINIAContentsEditorAccess GetContentsEditor(IwAnnotationType i_annotationType)
        {
            CDtDALVINIAContentsEditorAccess cpdlAccess = null;
            try
            {
                // The option is passed by reference to the library, but the value it holds after
                // the call is not read here.
                IwPatternMatchingOption option = IwPatternMatchingOption.PattarnMatching_TextIObject;
                CIwDALVINIAContentsEditor dalviniaContentsEditor = null;
                // Only stamp and free-text types ask the library for an editor. For any other
                // type, dalviniaContentsEditor stays null when the wrapper is built.
                switch (i_annotationType)
                {
                    case IwAnnotationType.AnnotationStamp:
                        dalviniaContentsEditor = (m_dalviniaAnnotation as CIwDALVINIAStampAnnotation).GetContentsEditor(ref option);
                        break;
                    case IwAnnotationType.AnnotationFreeText:
                        dalviniaContentsEditor = (m_dalviniaAnnotation as CIwDALVINIAFreeTextAnnotation).GetContentsEditor(ref option);
                        break;
                }
                // This access is passed in so the editor wrapper can refer back to the annotation
                // it belongs to.
                cpdlAccess = new CDtDALVINIAContentsEditorAccess(dalviniaContentsEditor,this);
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            return cpdlAccess;
        }

        /// <summary>
        /// Gets the annotation title.
        /// </summary>
        /// <returns>The title the annotation.</returns>
        internal string GetAnnotationTitle()
        {
            // The empty string is returned when a library exception is handled without rethrowing.
            string title = string.Empty;
            try
            {
                title = m_dalviniaAnnotation.GetTitle();
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            return title;
        }

        /// <summary>
        /// Gets the private data.
        /// </summary>
        internal CDtPDFPrivateData GetPrivateData()
        {
            // The result is null when the stored JSON is null or empty, or when a library
            // exception is handled.
            CDtPDFPrivateData privateData = null;
            try
            {
                string json = string.Empty;

                json = m_dalviniaAnnotation.GetPrivateData();

                if (!string.IsNullOrEmpty(json))
                {
                    // The base record is deserialized first only to learn AnnotationType. When
                    // that is null, or the type is not listed below, the base record itself is
                    // returned.
                    privateData = new CDtPDFPrivateData();
                    privateData.Deserialize(json);

                    if (privateData.AnnotationType != null)
                    {
                        switch ((AnnotationTypes)privateData.AnnotationType)
                        {
                            case AnnotationTypes.TextStamp:
                                // Stamp and rich-text types are deserialized again from the same
                                // JSON into their typed class, which is constructed from the base
                                // record.
                                var textStamParam = new CDtPDFPrivateDataTextStamp(privateData);
                                textStamParam.Deserialize(json);
                                // When IsMajorUpTypeVersionStamp is true, null is returned instead
                                // of the typed record. The same rule holds for the other stamp
                                // cases and for IsMajorUpTypeVersionRichText.
                                if (textStamParam.IsMajorUpTypeVersionStamp())
                                {
                                    textStamParam = null;
                                }
                                privateData = textStamParam;
                                break;
                            case AnnotationTypes.DateStamp:
                                var dateStampParam = new CDtPDFPrivateDataDateStamp(privateData);
                                dateStampParam.Deserialize(json);
                                if (dateStampParam.IsMajorUpTypeVersionStamp())
                                {
                                    dateStampParam = null;
                                }
                                privateData = dateStampParam;
                                break;
                            case AnnotationTypes.ImageStamp:
                                var imageStampParam = new CDtPDFPrivateDataImageStamp(privateData);
                                imageStampParam.Deserialize(json);
                                if (imageStampParam.IsMajorUpTypeVersionStamp())
                                {
                                    imageStampParam = null;
                                }
                                privateData = imageStampParam;
                                break;
                            case AnnotationTypes.TextNote:
                            case AnnotationTypes.Replacement:
                            case AnnotationTypes.Callout:
                            case AnnotationTypes.ManuscriptText:
                            case AnnotationTypes.FreeText:
                                var richTextParam = new CDtPDFPrivateDataRichTextObject(privateData);
                                richTextParam.Deserialize(json);
                                if (richTextParam.IsMajorUpTypeVersionRichText())
                                {
                                    richTextParam = null;
                                }
                                privateData = richTextParam;
                                break;
                        }
                    }
                }
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            return privateData;
        }

        /// <summary>
        /// Sets the private data for elroVo PDF params for annonation.
        /// </summary>
        /// <param name="i_annotationInfo">The instance of CDtAbstractAnnotationInfo.</param>
        internal void SetPrivateData(CDtAbstractAnnotationInfo i_annotationInfo)
        {
            // There is no try/catch here, so a wrong cast or a library failure reaches the caller
            // without being logged.
            string json = string.Empty;
            // One date is used for both the JSON and the annotation's modified date, so the two
            // always agree.
            CIwDate Date = makeModifyDate();

            // Each case casts to the info class it expects. An info object whose AppAnnotationType
            // does not match its class throws InvalidCastException.
            switch (i_annotationInfo.AppAnnotationType)
            {
                case AnnotationTypes.TextStamp:
                    {
                        CDtStampAnnotationInfo info = (CDtStampAnnotationInfo)i_annotationInfo;
                        json = (new CDtPDFPrivateDataTextStamp(info, Date)).Serialize();
                    }
                    break;
                case AnnotationTypes.DateStamp:
                    {
                        CDtStampAnnotationInfo info = (CDtStampAnnotationInfo)i_annotationInfo;
                        json = (new CDtPDFPrivateDataDateStamp(info, Date)).Serialize();
                    }
                    break;
                case AnnotationTypes.ImageStamp:
                    {
                        CDtStampAnnotationInfo info = (CDtStampAnnotationInfo)i_annotationInfo;
                        json = (new CDtPDFPrivateDataImageStamp(info, Date)).Serialize();
                    }
                    break;
                case AnnotationTypes.TextNote:
                    {
                        CDtFreeTextAnnotationInfo info = (CDtFreeTextAnnotationInfo)i_annotationInfo;
                        json = (new CDtPDFPrivateDataRichTextObject(info, Date)).Serialize();
                    }
                    break;
                // Callout and ManuscriptText take their own info classes, although they
                // serialize to the same rich-text record as FreeText.
                case AnnotationTypes.Callout:
                    {
                        CDtCalloutAnnotationInfo info = (CDtCalloutAnnotationInfo)i_annotationInfo;
                        json = (new CDtPDFPrivateDataRichTextObject(info, Date)).Serialize();
                    }
                    break;
                case AnnotationTypes.Replacement:
                    {
                        CDtFreeTextAnnotationInfo info = (CDtFreeTextAnnotationInfo)i_annotationInfo;
                        json = (new CDtPDFPrivateDataRichTextObject(info, Date)).Serialize();
                    }
                    break;
                case AnnotationTypes.ManuscriptText:
                    {
                        CDtManuscriptTextAnnotationInfo info = (CDtManuscriptTextAnnotationInfo)i_annotationInfo;
                        json = (new CDtPDFPrivateDataRichTextObject(info, Date)).Serialize();
                    }
                    break;
                case AnnotationTypes.FreeText:
                    {
                        CDtFreeTextAnnotationInfo info = (CDtFreeTextAnnotationInfo)i_annotationInfo;
                        json = (new CDtPDFPrivateDataRichTextObject(info, Date)).Serialize();
                    }
                    break;
                default:
                    // Types without a case get the base record built from the general info.
                    json = (new CDtPDFPrivateData(i_annotationInfo, Date)).Serialize();
                    break;
            }

            // The JSON is written before the modified date. If the first call throws, neither
            // value is changed.
            m_dalviniaAnnotation.SetPrivateData(json);
            m_dalviniaAnnotation.SetModifiedDate(Date);
        }

        /// <summary>
        /// Updates the data of the elroVo private.
        /// </summary>
        /// <param name="i_annotationTypes">The type annotation.</param>
        internal void UpdatePrivateData(AnnotationTypes i_annotationTypes)
        {
            // This is null when no private data is stored or when GetPrivateData rejects the
            // stored version.
            CDtPDFPrivateData privateData = GetPrivateData();

            // When isUpdatePrivateData says no, nothing is written, and neither the JSON nor the
            // modified date changes.
            if (!isUpdatePrivateData(i_annotationTypes, privateData))
            {
                return;
            }

            string Json = null;
            CIwDate Date = makeModifyDate();
            if (privateData == null)
            {
                // An annotation without a record gets a fresh base record of the requested type.
                privateData = new CDtPDFPrivateData(i_annotationTypes, Date);
                Json = privateData.Serialize();
            }
            else
            {
                // An ESeal request, or a stored record that fails CheckPrivateData, replaces the
                // record with a new ESeal one and drops the stored fields. Otherwise only the
                // modify date inside the record is refreshed.
                if (i_annotationTypes == AnnotationTypes.ESeal || !privateData.CheckPrivateData())
                {
                    privateData = new CDtPDFPrivateData(AnnotationTypes.ESeal, Date);
                }
                else
                {
                    privateData.UpdateModifyDate(Date);
                }

                Json = privateData.Serialize();
            }
            // The JSON and the annotation's modified date are written with the same date, as in
            // SetPrivateData.
            m_dalviniaAnnotation.SetPrivateData(Json);
            m_dalviniaAnnotation.SetModifiedDate(Date);
        }
        #endregion
    }
}
