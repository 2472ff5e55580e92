/*
 * Reads the type-specific data of one wrapped annotation (m_dalviniaAnnotation) into an annotation
 * info object, and writes line, text, transparency and color settings back onto that same wrapper.
 * AnalyzeAnnotationInfo maps the analyzed application-level type to a type-specific analyzer and
 * passes that analyzer's result through analyzeAnnotationCommonInfo. If the data is found invalid,
 * it falls back to the unknown-annotation analyzer. Most getters and setters wrap wrapper calls:
 * CIwAPIException goes to SupportCPDFLAPIException, and any other exception is logged and
 * rethrown. If SupportCPDFLAPIException returns normally, the method returns the value it was
 * initialised with. SetLineInfo depends on its call order: it reads the stored line style first,
 * then sets end points, path state, end styles and finally resizes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;

using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;
using Selnevel.iW.Common.Library.Data;

using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    using CIwAPIException = Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwAPIException;
    /// <summary>
    /// Class to manage access to Annotation objects.
    /// This class is Super class of Annotation access.
    /// </summary>
    internal partial class CDtDALVINIAAnnotationAccess : CDtPDFError
    {
        #region Public methods

        /// <summary>
        /// Analyze annotation information. 
        /// </summary>
        /// <returns>Annotation information.</returns>
        internal CDtAbstractAnnotationInfo AnalyzeAnnotationInfo(PDFModelCommon.DtDataExclusion i_dataExclusion)
        {
            // Stays null for every type in the exclusion group and for any type no case lists, so
            // callers must expect a null result as well as a built info object.
            CDtAbstractAnnotationInfo annotationInfo = null;
            try
            {
                // Get annotation type.
                AnnotationTypes annotationTypes = this.AnalyzeAnnotationTypes(i_dataExclusion);
                // Branches on the application-level type from AnalyzeAnnotationTypes, not on the
                // raw wrapper type that IsValidAnnotationType checks, so a type such as Highlight
                // passes that check but still yields null here.
                switch (annotationTypes)
                {
                    #region Exclusion target annotation.
                    // These types only break, leaving annotationInfo null. Ellipse3 is excluded
                    // even though Ellipse is built as square info.
                    case AnnotationTypes.Movie:
                    case AnnotationTypes.Sound:
                    case AnnotationTypes.Popup:
                    case AnnotationTypes.FormField:
                    case AnnotationTypes.Screen:
                    case AnnotationTypes.PrintMark:
                    case AnnotationTypes.Highlight:
                    case AnnotationTypes.Squiggly:
                    case AnnotationTypes.Underline:
                    case AnnotationTypes.Other:
                    case AnnotationTypes.FileAttachment:
                    case AnnotationTypes.Ellipse3:
                    case AnnotationTypes.Link:
                    case AnnotationTypes.Polyline:
                        break;
                    #endregion

                    #region Circle
                    // Circle and RectAngle are built as circle info, while Ellipse, Cross and
                    // Checkmark are built as square info. Moving a case changes the info class
                    // callers receive.
                    case AnnotationTypes.Circle:
                    // The actual type is passed to the circle analyzer, so it receives either
                    // Circle or RectAngle. Its result is then given to
                    // analyzeAnnotationCommonInfo, whose return value becomes the result.
                    case AnnotationTypes.RectAngle:
                        CDtCircleAnnotationInfo circleAnnotationInfo = this.analyzeCircleAnnotationInfo(annotationTypes);
                        annotationInfo = this.analyzeAnnotationCommonInfo(circleAnnotationInfo);
                        break;
                    #endregion

                    #region Square
                    case AnnotationTypes.Ellipse:
                    case AnnotationTypes.Cross:
                    case AnnotationTypes.Checkmark:
                        // The square analyzer receives Ellipse, Cross or Checkmark as
                        // annotationTypes. Each built info then goes through the same common step
                        // as the other branches.
                        CDtSquareAnnotationInfo squareAnnotationInfo = this.analyzeSquareAnnotationInfo(annotationTypes);
                        annotationInfo = this.analyzeAnnotationCommonInfo(squareAnnotationInfo);
                        break;
                    #endregion

                    #region Polygon
                    case AnnotationTypes.Polygon:
                        // The polygon analyzer takes no arguments, so neither the type nor
                        // i_dataExclusion reaches it.
                        CDtPolygonAnnotationInfo polygonAnnotationInfo = this.analyzePolygonAnnotationInfo();
                        annotationInfo = this.analyzeAnnotationCommonInfo(polygonAnnotationInfo);
                        break;
                    #endregion

                    #region Line
                    case AnnotationTypes.Line:
                        // The line analyzer takes no arguments. GetLineEdgeStyle serves this type
                        // by reading the line wrapper's end-point styles.
                        CDtLineAnnotationInfo lineAnnotationInfo = this.analyzeLineAnnotationInfo();
                        annotationInfo = this.analyzeAnnotationCommonInfo(lineAnnotationInfo);
                        break;
                    #endregion

                    #region PolyLine
                    // Arrow is built as polyline info, whereas AnnotationTypes.Polyline is in the
                    // exclusion group and yields null.
                    case AnnotationTypes.Arrow:
                        // Arrow is read through the polyline analyzer, which matches
                        // GetLineEdgeStyle and SetLineInfo treating Arrow annotations as polyline
                        // wrappers.
                        CDtPolylineAnnotationInfo polylineAnnotationInfo = this.analyzePolylineAnnotationInfo();
                        annotationInfo = this.analyzeAnnotationCommonInfo(polylineAnnotationInfo);
                        break;
                    #endregion

                    #region Ink
                    case AnnotationTypes.Ink:
                        // Ink is one of the three branches, along with stamp and free text, that
                        // forward i_dataExclusion. The remaining analyzers never see it.
                        CDtInkAnnotationInfo inkAnnotationInfo = this.analyzeInkAnnotationInfo(i_dataExclusion);
                        annotationInfo = this.analyzeAnnotationCommonInfo(inkAnnotationInfo);
                        break;
                    #endregion

                    #region Stamp
                    case AnnotationTypes.Text:
                    case AnnotationTypes.Name:
                    case AnnotationTypes.Image:
                    case AnnotationTypes.InsertText:
                    case AnnotationTypes.TextStampV310:
                        // Text, Name, Image, InsertText and TextStampV310 all become stamp info.
                        // The analyzer receives the actual type plus the exclusion setting.
                        CDtStampAnnotationInfo stampAnnotationInfo = this.analyzeStampAnnotationInfo(annotationTypes, i_dataExclusion);
                        annotationInfo = this.analyzeAnnotationCommonInfo(stampAnnotationInfo);
                        break;
                    #endregion

                    #region FreeText Annotation
                    case AnnotationTypes.FreeText:
                    case AnnotationTypes.TextBox:
                        // FreeText and TextBox share the free-text analyzer and are distinguished
                        // only by the type argument passed in.
                        CDtFreeTextAnnotationInfo freeTextAnnotationInfo = this.analyzeFreeTextAnnotationInfo(annotationTypes, i_dataExclusion);
                        annotationInfo = this.analyzeAnnotationCommonInfo(freeTextAnnotationInfo);
                        break;
                    #endregion

                    #region Callout Annotation
                    case AnnotationTypes.Callout:
                        CDtCalloutAnnotationInfo calloutAnnotationInfo = this.analyzeCalloutAnnotationInfo();
                        annotationInfo = this.analyzeAnnotationCommonInfo(calloutAnnotationInfo);
                        break;
                    #endregion

                    #region TextManuscriptFontSize Annotation
                    case AnnotationTypes.ManuscriptText:
                        // Only ManuscriptText reaches here, yet the type is still passed to its
                        // analyzer.
                        CDtManuscriptTextAnnotationInfo manuscriptTextAnnotationInfo = this.analyzeManuscriptTextAnnotationInfo(annotationTypes);
                        annotationInfo = this.analyzeAnnotationCommonInfo(manuscriptTextAnnotationInfo);
                        break;
                    #endregion

                    #region Unknown Annotation
                    case AnnotationTypes.Unknown:
                        // The Unknown case takes the same path as the invalid-data fallback in the
                        // catch block below.
                        CDtUnknownAnnotationInfo unknownAnnotationInfo = this.analyzeUnknownAnnotationInfo();
                        annotationInfo = this.analyzeAnnotationCommonInfo(unknownAnnotationInfo);
                        break;
                    #endregion
                }
            }
            catch (CDtDALVINIAAnnotationAccess.CDtAnalyzedInvalidDataException daide)
            {
                // Invalid data is logged at information level and is not rethrown. The annotation
                // is then re-analyzed as Unknown, so the caller gets a non-null info object
                // instead of an error.
                CDtDefines.LOGGER.LogInformation(daide.Message);

                // Analyze as Unknown Annotation.
                CDtUnknownAnnotationInfo unknownAnnotationInfo = this.analyzeUnknownAnnotationInfo();
                // An exception thrown by this fallback is not handled by the general catch clause
                // that follows, because sibling catch clauses do not cover code inside a catch
                // block. Such an exception propagates without being logged here.
                annotationInfo = this.analyzeAnnotationCommonInfo(unknownAnnotationInfo);
            }
            catch (Exception e)
            {
                // Any other failure is logged and rethrown with its original stack trace,
                // including failures from AnalyzeAnnotationTypes or any analyzer.
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }

            // Holds the common-info result for built types, or null for excluded ones.
            return annotationInfo;
        }

        /// <summary>
        /// Analyze annotation information.
        /// </summary>
        /// <returns>Annotation information.</returns>
        internal CDtAbstractAnnotationInfo AnalyzeAnnotationInfo()
        {
            // Convenience overload that analyzes with DtDataExclusion.None, so no exclusion option
            // reaches the ink, stamp or free-text analyzers.
            return this.AnalyzeAnnotationInfo(PDFModelCommon.DtDataExclusion.None);
        }

        /// <summary>
        /// Check Valid AnnotationType
        /// </summary>
        /// <returns>result</returns>
        internal bool IsValidAnnotationType()
        {
            // Starts false, so every wrapper type outside the listed thirteen is reported as
            // invalid.
            bool valid = false;

            try
            {
                IwAnnotationType annotationType = this.GetAnnotationType();
                // This checks the raw wrapper type from GetAnnotationType. Stamp, StrikeOut and
                // Caret count as valid here even though AnalyzeAnnotationInfo uses its own
                // application-level types.
                switch (annotationType)
                {
                    case IwAnnotationType.AnnotationText:
                    case IwAnnotationType.AnnotationStamp:
                    case IwAnnotationType.AnnotationSquare:
                    case IwAnnotationType.AnnotationCircle:
                    case IwAnnotationType.AnnotationLine:
                    case IwAnnotationType.AnnotationPolyLine:
                    case IwAnnotationType.AnnotationHighLight:
                    case IwAnnotationType.AnnotationSquiggly:
                    case IwAnnotationType.AnnotationStrikeOut:
                    case IwAnnotationType.AnnotationUnderline:
                    case IwAnnotationType.AnnotationInk:
                    case IwAnnotationType.AnnotationFreeText:
                    case IwAnnotationType.AnnotationCaret:
                        valid = true;
                        break;
                    default:
                        valid = false;
                        break;
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            return valid;
        }

        /// <summary>
        /// Get pathstate of annotation.
        /// </summary>
        /// <param name="i_validPathStateFlag">Valid state flag.</param>
        /// <returns>Pathstate information.</returns>
        internal CIwPathState GetPathState(IwValidPathStateFlag i_validPathStateFlag)
        {
            // A fresh state object is filled by the wrapper through ref. If an API exception is
            // handled without rethrow, this unfilled object is returned.
            CIwPathState pathState = new CIwPathState();

            try
            {
                // The flag is forwarded unchanged. SetLineInfo, for example, asks only for
                // ValidPathState_LineStyle.
                this.m_dalviniaAnnotation.GetPathState(i_validPathStateFlag, ref pathState);
            }
            catch (CIwAPIException ciae)
            {
                SupportCPDFLAPIException(ciae);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }

            return pathState;
        }

        /// <summary>
        /// Get line start position.
        /// </summary>
        /// <returns>Start position.</returns>
        internal CIwDALVINIAFixedPoint GetLineStartPosition()
        {
            // Precondition: the wrapped annotation must be a line annotation. Otherwise the
            // as-cast yields null, and the resulting NullReferenceException is logged and rethrown
            // by the general catch.
            CIwDALVINIAFixedPoint linePoint = new CIwDALVINIAFixedPoint();

            try
            {
                (this.m_dalviniaAnnotation as CIwDALVINIALineAnnotation).GetStartPosition(ref linePoint);
            }
            catch (CIwAPIException ciae)
            {
                SupportCPDFLAPIException(ciae);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }

            return linePoint;
        }

        /// <summary>
        /// Get line end position.
        /// </summary>
        /// <returns>End position.</returns>
        internal CIwDALVINIAFixedPoint GetLineEndPosition()
        {
            // Same precondition and fallback as GetLineStartPosition, but this reads the end
            // point.
            CIwDALVINIAFixedPoint linePoint = new CIwDALVINIAFixedPoint();

            try
            {
                (this.m_dalviniaAnnotation as CIwDALVINIALineAnnotation).GetEndPosition(ref linePoint);
            }
            catch (CIwAPIException ciae)
            {
                SupportCPDFLAPIException(ciae);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }

            return linePoint;
        }

        /// <summary>
        /// Get line edge style.
        /// </summary>
        /// <param name="i_annotationType">Annotation type</param>
        /// <returns>Start & end edge style array.</returns>
        internal IwEndPointStyle[] GetLineEdgeStyle(AnnotationTypes i_annotationType)
        {
            // Index 0 holds the start style and index 1 the end style. Callers read the array by
            // these positions.
            IwEndPointStyle[] edgeStyles = new IwEndPointStyle[2];
            try
            {
                // For any type other than Line or Arrow, no wrapper call is made and both entries
                // are returned as None.
                IwEndPointStyle start = IwEndPointStyle.None;
                IwEndPointStyle end = IwEndPointStyle.None;

                switch (i_annotationType)
                {
                    case AnnotationTypes.Line:
                        (this.m_dalviniaAnnotation as CIwDALVINIALineAnnotation).GetEndPointStyle(ref start, ref end);
                        break;
                    // Arrow is read through the polyline wrapper, matching how Arrow info is
                    // analyzed and how SetLineInfo writes it back.
                    case AnnotationTypes.Arrow:
                        (this.m_dalviniaAnnotation as CIwDALVINIAPolylineAnnotation).GetEndPointStyle(ref start, ref end);
                        break;
                }

                edgeStyles[0] = start;
                edgeStyles[1] = end;
            }
            catch (CIwAPIException ciae)
            {
                SupportCPDFLAPIException(ciae);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }

            return edgeStyles;
        }

        /// <summary>
        /// Set line information.
        /// </summary>
        /// <param name="i_abstractAnnotationInfo">Annotation Info</param>
        public void SetLineInfo(CDtAbstractAnnotationInfo i_abstractAnnotationInfo)
        {
            try
            {
                // A null info does nothing and raises no error.
                if (null != i_abstractAnnotationInfo)
                {
                    // The path state to write is built from the info. If it comes back null,
                    // nothing at all is written, not even end styles or size.
                    CIwPathState pathState = CDtDALVINIAAnnotationAccessEdit.MakePathState(i_abstractAnnotationInfo);
                    Rect rect = Rect.Empty;
                    IwEndPointStyle styleStart = IwEndPointStyle.None;
                    IwEndPointStyle styleEnd = IwEndPointStyle.None;
                    double lineWidth = 0d;
                    // getLineInfo fills the bounding rect, both end styles and the line width
                    // through ref. The rect may stay Rect.Empty, which disables the resize step
                    // below.
                    getLineInfo(i_abstractAnnotationInfo, ref rect, ref styleStart, ref styleEnd, ref lineWidth);

                    if (null != pathState)
                    {
                        // The line type is taken from the annotation's stored path state before
                        // SetPathState runs. The dash decision therefore reflects the state prior
                        // to this update, not the new info.
                        LineTypes currentLineType = analyzeLineTypes(this.GetPathState(IwValidPathStateFlag.ValidPathState_LineStyle));
                        if (AnnotationTypes.Line == i_abstractAnnotationInfo.AppAnnotationType
                            || AnnotationTypes.Arrow == i_abstractAnnotationInfo.AppAnnotationType)
                        {
                            // The Dot-to-Dash mapping applies only to Line and Arrow. A dotted
                            // Callout keeps its line type and so skips the resize below.
                            if (LineTypes.Dot == currentLineType
                                || LineTypes.DotMiddle == currentLineType)
                            {
                                // NOTE: Dotted line type can not use. 
                                // Treated as dashed in the viewer because it does not allow the use of Dotted line type.
                                currentLineType = LineTypes.Dash;
                            }
                        }

                        if (i_abstractAnnotationInfo.AppAnnotationType == AnnotationTypes.Line
                            || i_abstractAnnotationInfo.AppAnnotationType == AnnotationTypes.Arrow
                            || i_abstractAnnotationInfo.AppAnnotationType == AnnotationTypes.Callout)
                        {
                            // End-point geometry is sized from the line width and set before the
                            // path state is written. Each branch casts to the wrapper subclass
                            // that matches the type.
                            CIwEndPointSetting setting = createEndPointSetting(lineWidth);
                            if (i_abstractAnnotationInfo.AppAnnotationType == AnnotationTypes.Line)
                            {
                                (this.m_dalviniaAnnotation as CIwDALVINIALineAnnotation).SetDefaultEndPoint(setting);
                            }
                            else if (i_abstractAnnotationInfo.AppAnnotationType == AnnotationTypes.Arrow)
                            {
                                (this.m_dalviniaAnnotation as CIwDALVINIAPolylineAnnotation).SetDefaultEndPoint(setting);
                            }
                            else
                            {
                                (this.m_dalviniaAnnotation as CIwDALVINIAFreeTextAnnotation).SetDefaultEndPoint(setting);
                            }
                        }

                        // Logs the path state about to be written. This is the only point in the
                        // method where that state is recorded.
                        CDtDefines.LOGGER.LogInformation("[CDtDALVINIAAnnotationAccess.SetLineInfo] Set PathState Infomation : {0}", pathState);
                        // The built path state is written once here, after the end-point setting
                        // and before the end styles.
                        this.m_dalviniaAnnotation.SetPathState(pathState);

                        // Line and Arrow use both end styles. A Callout uses only styleStart, as
                        // its callout end style, and ignores styleEnd.
                        if (i_abstractAnnotationInfo.AppAnnotationType == AnnotationTypes.Line)
                        {
                            (this.m_dalviniaAnnotation as CIwDALVINIALineAnnotation).SetEndPointStyle(styleStart, styleEnd);
                        }
                        if (i_abstractAnnotationInfo.AppAnnotationType == AnnotationTypes.Arrow)
                        {
                            (this.m_dalviniaAnnotation as CIwDALVINIAPolylineAnnotation).SetEndPointStyle(styleStart, styleEnd);
                        }
                        if (i_abstractAnnotationInfo.AppAnnotationType == AnnotationTypes.Callout)
                        {
                            (this.m_dalviniaAnnotation as CIwDALVINIAFreeTextAnnotation).SetCalloutEndStyle(styleStart);
                        }
                        // Resizing happens only when the stored line type was Dash (including
                        // dotted Line or Arrow mapped to Dash) and getLineInfo produced a
                        // non-empty rect.
                        if (currentLineType == LineTypes.Dash && rect != Rect.Empty)
                        {
                            if (i_abstractAnnotationInfo.AppAnnotationType == AnnotationTypes.Callout)
                            {
                                // Family specification.
                                SetFreeTextBoxRect(rect);
                            }
                            else
                            {
                                // The rect is converted to a fixed rect using m_pageSize. Both the
                                // bottom-left and top-right corners are then moved to that same
                                // rect, one after the other.
                                CIwDALVINIAFixedRect fixedRect = CDtDALVINIAAccessCommon.ConvertToCPDFLCircumRect(rect, this.m_pageSize);
                                this.resizeRect(IwCorner.CornerBottomLeft, fixedRect);
                                this.resizeRect(IwCorner.CornerTopRight, fixedRect);
                            }
                        }
                    }
                }
            }
            catch (CIwAPIException cs)
            {
                SupportCPDFLAPIException(cs);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
        }

        /// <summary>
        /// Is E-Seal annotation.
        /// </summary>
        /// <param name="i_editObjectList">Edit Object List.</param>
        /// <returns>Determination.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        internal bool IsESealAnnotation(IList<CDtDALVINIAEditObjectAccess> i_editObjectList)
        {
            bool isESealAnnotation = false;
            try
            {
                // Precondition: the wrapper must be a stamp annotation. Otherwise the as-cast
                // gives null, and the resulting exception is logged and rethrown.
                CIwDALVINIAStampAnnotation stampAnnotation = this.m_dalviniaAnnotation as CIwDALVINIAStampAnnotation;
                bool hasResourceName = false;
                // GetName returns the resource name and reports through hasResourceName whether
                // one exists.
                string resourceName = stampAnnotation.GetName(ref hasResourceName);

                bool isNameStamp = false;
                // A name containing the marker, or the absence of any resource name, makes the
                // stamp a name stamp. Any other name leaves the result false.
                if (resourceName.Contains("#CreatedBySelnevel"))
                {
                    isNameStamp = true;
                }
                else if (!hasResourceName)
                {
                    // Regard no RN stamps as name stamps.
                    isNameStamp = true;
                }
                if (isNameStamp)
                {
                    // The title must be exactly one character, and that character must match \s.
                    // For example, " " qualifies, while "  " (length 2) and "a" do not.
                    string titleString = this.m_dalviniaAnnotation.GetTitle();

                    // ESeal annotation has only one white space character as Title value.
                    if (titleString.Length == 1
                        && Regex.IsMatch(titleString, "\\s"))
                    {
                        // Exactly one edit object with an appropriate resource name is required.
                        // Any other count leaves the result false.
                        if (1 == i_editObjectList.Count && i_editObjectList[0].IsAppropriateResourceName())
                        {
                            // The private data is searched for the enum names "Name" and "Image"
                            // as plain substrings, so any text containing either word rules the
                            // stamp out.
                            string privateDataString = this.m_dalviniaAnnotation.GetPrivateData();

                            // Not ESeal annotation if CPDFLStamp.dll v1.0.0 input.
                            if (privateDataString.Contains(Enum.GetName(typeof(AnnotationTypes), AnnotationTypes.Name))
                                || privateDataString.Contains(Enum.GetName(typeof(AnnotationTypes), AnnotationTypes.Image)))
                            {
                                isESealAnnotation = false;
                            }
                            else
                            {
                                isESealAnnotation = true;
                            }
                        }
                    }
                    else
                    {
                        isESealAnnotation = false;
                    }
                }
            }
            catch (CIwAPIException ciae)
            {
                SupportCPDFLAPIException(ciae);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }

            return isESealAnnotation;
        }

        /// <summary>
        /// Get Character State.
        /// </summary>
        /// <param name="i_validCharState">Valid Character State.</param>
        /// <param name="i_startIndex">Star Character Index.</param>
        /// <param name="i_endIndex">End Character Index.</param>
        /// <returns>Character State Array.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        internal CIwCharState[] GetCharState(IwValidCharStateFlag i_validCharState, int i_startIndex, int i_endIndex)
        {
            // Null is returned when an API exception is handled without rethrow, so callers must
            // check for it.
            CIwCharState[] charStates = null;

            try
            {
                // The indices are forwarded unchecked. Their range is left to the wrapper.
                charStates = this.m_dalviniaAnnotation.GetCharState(i_validCharState, i_startIndex, i_endIndex);
            }
            catch (CIwAPIException ciae)
            {
                SupportCPDFLAPIException(ciae);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }

            return charStates;
        }

        /// <summary>
        /// Get Annotation String.
        /// </summary>
        /// <returns>Annotation String.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object)")]
        internal string GetAnnotationString()
        {
            // Empty string is the fallback result when an API exception is handled without
            // rethrow.
            string annnotationString = string.Empty;

            try
            {
                annnotationString = this.m_dalviniaAnnotation.GetString();
            }
            catch (CIwAPIException ciae)
            {
                SupportCPDFLAPIException(ciae);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }

            return annnotationString;
        }

        /// <summary>
        /// Set text property.
        /// </summary>
        /// <param name="i_changeAnnotationInfo">Changed annotation info.</param>
        /// <returns>set result.</returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
        [SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "Destroted at PDF object destruction.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object)")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        internal bool SetTextProperty(CDtAbstractAnnotationInfo i_changeAnnotationInfo)
        {
            // Starts true, so any type not handled by the switch is reported as a successful
            // change even though nothing is written.
            bool result = true;

            try
            {
                CDtDefines.LOGGER.LogInformation("[CDtDALVINIAAnnotationAccess.SetTextProperty] Set Text Property Infomation : {0}", i_changeAnnotationInfo);

                // A null i_changeAnnotationInfo fails here with an exception that is logged and
                // rethrown.
                AnnotationTypes annotationType = i_changeAnnotationInfo.AppAnnotationType;
                switch (annotationType)
                {
                    case AnnotationTypes.FreeText:
                    case AnnotationTypes.TextBox:
                    case AnnotationTypes.Callout:
                        // FreeText, TextBox and Callout all go through SetResize, and its result
                        // is returned as is.
                        result = this.SetResize(i_changeAnnotationInfo);
                        break;
                    case AnnotationTypes.Text:
                    case AnnotationTypes.TextStampV310:
                        // The as-cast yields null when the info is not a CDtStampAnnotationInfo,
                        // and that null is passed on unchanged.
                        CDtStampAnnotationInfo stampInfo = i_changeAnnotationInfo as CDtStampAnnotationInfo;
                        result = this.remakeTextStamp(stampInfo);
                        break;
                }
            }
            catch (CIwAPIException ciae)
            {
                SupportCPDFLAPIException(ciae);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Set text stamp transparency in v3.1.0
        /// </summary>
        /// <param name="i_stampAnnotationInfo">Stamp Annotation Info</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        internal void SetTextStampV310Transparency(CDtStampAnnotationInfo i_stampAnnotationInfo)
        {
            // Only V3.1.0 text stamps (TextStampV310) are regrouped. Other types are
            // left unchanged.
            if (i_stampAnnotationInfo.AppAnnotationType == AnnotationTypes.TextStampV310)
            {
                // The contents editor is fetched for the AnnotationText wrapper type. This method
                // has no try/catch, so its exceptions reach the caller unlogged.
                CDtDALVINIAContentsEditorAccess contentsAccess = this.GetContentsEditor(IwAnnotationType.AnnotationText);

                // CSRD-0911_00977 [Text Stamp][V3.1.0] Fix bug insert margin after existing text stamps.
                IList<CDtDALVINIAEditObjectAccess> editObjectList = contentsAccess.GetEditObjects();

                // A null list leaves the annotation unchanged.
                if (editObjectList != null)
                {
                    // When the contents are already a single Group object, the transparency goes
                    // straight onto that group and no new group is made.
                    if (editObjectList.Count == 1 &&
                        editObjectList[0].GetEditObjectType() == IwEditObjectType.Group)
                    {
                        // TransStroke is converted to the wrapper's fixed-point type before being
                        // applied, as at every other transparency call in this file.
                        editObjectList[0].SetTransparency((IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(i_stampAnnotationInfo.TransStroke)); // Bug #237163.
                        return;
                    }

                    // Otherwise every object is regrouped under one form group carrying the
                    // transparency. The returned group is not used here.
                    setTextStampV310Transparency(contentsAccess, editObjectList, i_stampAnnotationInfo.TransStroke);
                }
            }
        }

        /// <summary>
        /// Set text stamp transparency in v3.1.0
        /// </summary>
        /// <param name="i_contentsEditorAccess">Contents editor access.</param>
        /// <param name="i_editObjectList">Edit object list.</param>
        /// <param name="i_transparency">Transparency.</param>
        /// <returns>Form editor access.</returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Caller Dispose")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        private static CDtDALVINIAEditObjectAccess setTextStampV310Transparency(CDtDALVINIAContentsEditorAccess i_contentsEditorAccess,
                                                        IList<CDtDALVINIAEditObjectAccess> i_editObjectList,
                                                        double i_transparency)
        {
            // Returns null when the list is null or empty, in which case nothing is changed.
            CDtDALVINIAEditObjectAccess formEditObjectAccess = null;

            if (i_editObjectList != null && 0 < i_editObjectList.Count)
            {
                foreach (CDtDALVINIAEditObjectAccess editObjetAccess in i_editObjectList)
                {
                    // Each object's own transparency is set to the fixed value of 0 before
                    // grouping, so only the group created below carries i_transparency.
                    editObjetAccess.SetTransparency((IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(0));
                }

                // The config lists every index in order. For three objects it is {0, 1, 2}, so all
                // objects go into one form group.
                int[] config = new int[i_editObjectList.Count];

                for (int i = 0; i < i_editObjectList.Count; i++)
                {
                    config[i] = i;
                }

                // The new group receives the requested transparency, and the group is returned to
                // the caller.
                formEditObjectAccess = i_contentsEditorAccess.CreateFormGroup(config);
                formEditObjectAccess.SetTransparency((IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(i_transparency));
            }

            return formEditObjectAccess;
        }

        /// <summary>
        /// Set text stamp PathState in v3.1.0
        /// </summary>
        /// <param name="i_stampAnnotationInfo">Stamp Annotation Info</param>
        internal void SetTextStampV310PathState(CDtStampAnnotationInfo i_stampAnnotationInfo)
        {
            try
            {
                // Other stamp types are left untouched.
                if (i_stampAnnotationInfo.AppAnnotationType == AnnotationTypes.TextStampV310)
                {
                    // Only the three flagged parts are marked valid, so the wrapper is asked to
                    // apply fill color, drawing mode and transparency, and nothing else.
                    CIwPathState pathState = new CIwPathState();

                    // Due to CSRD-0911_00829 [Text stamp][v3.1.0] CSRD reject.
                    pathState.ValidStateFlag = Convert.ToInt32(
                          IwValidPathStateFlag.ValidPathState_FillColor
                        | IwValidPathStateFlag.ValidPathState_DrawingMode
                        | IwValidPathStateFlag.ValidPathState_TransParency
                        , CultureInfo.InvariantCulture);

                    // The fill is taken from the stroke color field. The stamp's text is drawn in
                    // fill mode, so the stroke color becomes its visible color.
                    pathState.FillColor = i_stampAnnotationInfo.StrokeColor24Bit;

                    pathState.DrawingMode = Convert.ToUInt32(IwDrawingMode.DrawMode_Fill, CultureInfo.InvariantCulture);

                    // Transparency likewise comes from TransStroke, converted to fixed point, and
                    // not from TransFill.
                    pathState.fxTransFill = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(i_stampAnnotationInfo.TransStroke);

                    // Written as a single path state call, so all three parts change together.
                    this.m_dalviniaAnnotation.SetPathState(pathState);
                }
            }
            // To support cpdflib2.4.4 API exception
            catch (CIwAPIException ciae)
            {
                SupportCPDFLAPIException(ciae);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
        }

        /// <summary>
        /// Set image stamp PathState in v3.1.0
        /// </summary>
        /// <param name="i_stampAnnotationInfo">Stamp Annotation Info</param>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
        internal void SetImageStampPathState(CDtStampAnnotationInfo i_stampAnnotationInfo)
        {
            // This does not check the stamp type, and it has no try/catch, so wrapper exceptions
            // propagate without logging.
            CIwPathState pathState = new CIwPathState();

            // Only the transparency part is marked valid, which leaves color and drawing mode as
            // they are.
            pathState.ValidStateFlag = Convert.ToInt32(
                IwValidPathStateFlag.ValidPathState_TransParency
                , CultureInfo.InvariantCulture);

            // Image stamps use TransFill, unlike text stamps, which use TransStroke.
            pathState.fxTransFill = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(i_stampAnnotationInfo.TransFill);

            this.m_dalviniaAnnotation.SetPathState(pathState);
        }

        /// <summary>
        /// Create end point setting.
        /// </summary>
        /// <param name="i_lineWidth">line width</param>
        /// <returns>end point setting.</returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
        private static CIwEndPointSetting createEndPointSetting(double i_lineWidth)
        {
            // Builds end-point geometry from a line width. SetLineInfo applies it to Line, Arrow
            // and Callout annotations.
            CIwEndPointSetting iwEndPointSetting = new CIwEndPointSetting();

            // Arrow length and circle radius are both derived from the line width with a second
            // argument of 1, then converted to fixed point.
            double arrowUnitLength = CDtPDFModelCommon.GetArrowUnitLength(i_lineWidth, 1);
            double circleUnitRadius = CDtPDFModelCommon.GetCircleUnitRadius(i_lineWidth, 1);
            iwEndPointSetting.ArrowUnitLength = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(arrowUnitLength);
            iwEndPointSetting.CircleUnitRadius = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(circleUnitRadius);

            return iwEndPointSetting;
        }
        #endregion

        #region Internal methods

        /// <summary>
        /// Set the color.
        /// </summary>
        /// <remarks>
        /// Since there is no member to which settings are applied, 
        /// it is distinguished from other methods.
        /// </remarks>
        /// <param name="i_data">Information reflected in stamp objects.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1305:SpecifyIFormatProvider", MessageId = "System.Convert.ToUInt32(System.Object)")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        internal void SetStampColor(object i_data)
        {
            try
            {
                // The parameter is typed object. A null value or a non-stamp info does nothing.
                CDtStampAnnotationInfo stampInfo = i_data as CDtStampAnnotationInfo;
                if (null != stampInfo)
                {
                    // The contents editor is chosen by the annotation's current wrapper type.
                    IwAnnotationType iwAnnotType = this.GetAnnotationType();
                    IList<CDtDALVINIAEditObjectAccess> editObjects = this.GetContentsEditor(iwAnnotType).GetEditObjects();

                    // When the contents are one Group, the method descends a single level and
                    // colors the group's members rather than the group itself.
                    if (editObjects != null && editObjects.Count == 1 && editObjects[0].GetEditObjectType() == IwEditObjectType.Group)
                    {
                        editObjects = editObjects[0].GetContentsEditor().GetEditObjects();
                    }
                    if (null != editObjects)
                    {
                        // WillUpdateAppearance comes before the color changes and UpdateAppearance
                        // after them, bracketing all the edits.
                        this.WillUpdateAppearance(iwAnnotType);
                        foreach (CDtDALVINIAEditObjectAccess editObject in editObjects)
                        {
                            // Every object receives the same color, StrokeColor24Bit converted to
                            // an unsigned integer with the invariant culture.
                            editObject.SetColor(Convert.ToUInt32(stampInfo.StrokeColor24Bit, CultureInfo.InvariantCulture));
                        }
                        this.UpdateAppearance(iwAnnotType);
                    }
                }
            }
            catch (CIwAPIException ciae)
            {
                SupportCPDFLAPIException(ciae);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
        }

        #endregion
    }
}
