/*
 * Creates annotations and drawn content on one PDF page and reads or changes that page's edit
 * objects by element index. Stamp, text-markup, popup and provisional-signature annotations are
 * made through m_dalviniaPage and wrapped in CDtDALVINIAAnnotationAccess. Stamp, line, polyline
 * and polygon drawings are written straight into the page contents through a new contents editor
 * and CDtSubroutine. The creation methods share one error pattern: a CIwAPIException goes to
 * SupportCPDFLAPIException and, if that returns, the method returns its starting value, while any
 * other exception is logged and rethrown. The edit-object methods have no handler of their own, so
 * their exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Windows;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    using CIwAPIException = Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwAPIException;
    /// <summary>
    /// The class is instance of CPDFExt.CIwDALVINIAPage.
    /// </summary>
    internal partial class CDtDALVINIAPageAccess : CDtPDFError
    {
        /// <summary>
        /// Newly create an annotation.
        /// </summary>
        /// <param name="i_willCreateAnnotation">Annotation information.</param>
        /// <returns>CDtDALVINIAAnnotationAccess.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        internal CDtDALVINIAAnnotationAccess CreateStampAnnotation(CDtAbstractAnnotationInfo i_willCreateAnnotation)
        {
            CDtDALVINIAAnnotationAccess annotationAccess = null;
            // Becomes true only once the library annotation exists, so the finally block removes
            // an annotation only when there is one to remove.
            bool createAnnotation = false;
            // Set when a subroutine reports the stamp should be discarded or when an exception
            // occurs; the finally block then removes the annotation and the method returns null.
            bool throwAwayAnnotation = false;

            try
            {
                // The 'as' cast gives null for any other info type, so the next use of stampInfo
                // throws NullReferenceException; the general handler logs and rethrows it, and
                // nothing needs removing yet.
                CDtStampAnnotationInfo stampInfo = i_willCreateAnnotation as CDtStampAnnotationInfo;

                // Create Annotation
                System.Windows.Size pageSize = this.GetPageSize();
                // ExternalRect is in display coordinates and is converted to the library's fixed
                // rectangle against the current page size; this rectangle positions the new stamp.
                CIwDALVINIAFixedRect upRightPos = CDtDALVINIAAccessCommon.ConvertToCPDFLCircumRect(stampInfo.ExternalRect, pageSize);
                // The wrapper keeps the page ID, the page size and this page accessor alongside
                // the new library annotation.
                annotationAccess = new CDtDALVINIAAnnotationAccess(this.m_dalviniaPage.CreateStampAnnotation(upRightPos), this._pageID, pageSize, this);
                // From here on, any exception or discard flag leads to the annotation being
                // removed in the finally block.
                createAnnotation = true;

                annotationAccess.SetAnnotationAuthor(stampInfo.Author);

                // The area read back from the created annotation is the default clip used when the
                // info carries no ClipRect.
                Rect checkRect = annotationAccess.GetAnnotationArea();

                // Resize
                CIwDALVINIAFixedRect drawRect = upRightPos;

                // A rotated stamp draws its image into the converted OriginalRect rather than the
                // circumscribing ExternalRect; text stamps never receive drawRect.
                if (stampInfo.RotateAngle != 0)
                {
                    drawRect = CDtDALVINIAAccessCommon.ConvertToCPDFLCircumRect(
                        stampInfo.OriginalRect, pageSize);
                }

                Rect clipRect = checkRect;
                // Rect.Intersect returns Rect.Empty when the rectangles don't overlap; for
                // example, ClipRect (0,0,10,10) and ExternalRect (20,20,5,5) leave nothing
                // visible, so the stamp is dropped.
                if (stampInfo.ClipRect != Rect.Empty)
                {
                    clipRect = Rect.Intersect(stampInfo.ClipRect, stampInfo.ExternalRect);
                    if (clipRect == Rect.Empty)
                    {
                        IList<uint> testRemoveAnnots = new List<uint>
                        {
                            annotationAccess.GetAnnotationID()
                        };

                        // The annotation was already created, so it is removed here before
                        // returning null.
                        this.RemoveAnnotation(testRemoveAnnots);
                        // The finally block still runs, but throwAwayAnnotation is false, so the
                        // annotation is not removed a second time.
                        return null;
                    }
                }

                // The editor is requested for the stamp type before the appearance update is
                // opened; both are handed to the subroutines that draw the stamp.
                CDtDALVINIAContentsEditorAccess contentsEditor = annotationAccess.GetContentsEditor(IwAnnotationType.AnnotationStamp);
                // This opens an appearance update that the code below closes with UpdateAppearance
                // or CancelAppearance; if an exception is thrown in between, neither runs and the
                // finally block removes the annotation.
                annotationAccess.WillUpdateAppearance(IwAnnotationType.AnnotationStamp);

                // Create appearance stream by application type.
                switch (stampInfo.AppAnnotationType)
                {
                    // Each subroutine returns true when the stamp should be discarded; image
                    // stamps also get drawRect, which holds the unrotated rectangle for rotated
                    // stamps.
                    case AnnotationTypes.ImageStamp:
                        throwAwayAnnotation = CDtSubroutine.CreateRelationImageStampAnnotation(
                            stampInfo, pageSize, annotationAccess, contentsEditor, drawRect, clipRect);
                        break;
                    // Date stamps take the same text-stamp path as text stamps.
                    case AnnotationTypes.TextStamp:
                    case AnnotationTypes.DateStamp:
                        throwAwayAnnotation = CDtSubroutine.CreateRelationTextStampAnnotation(
                            stampInfo, pageSize, annotationAccess, contentsEditor, clipRect);
                        break;
                    // These types draw nothing, keep throwAwayAnnotation false and go on to
                    // UpdateAppearance with the stamp as created.
                    case AnnotationTypes.TextBox:
                        break;
                    case AnnotationTypes.Text:
                        break;
                    case AnnotationTypes.FreeText:
                        break;
                    case AnnotationTypes.TextNote:
                        break;
                }

                if (!throwAwayAnnotation)
                {
                    // Transparency is set before the appearance is updated, the path state after
                    // it, and the private data last.
                    annotationAccess.SetTextStampV310Transparency(stampInfo);
                    annotationAccess.UpdateAppearance(IwAnnotationType.AnnotationStamp);
                    annotationAccess.SetTextStampV310PathState(stampInfo);
                    annotationAccess.SetPrivateData(stampInfo);
                }
                else
                {
                    // The pending appearance is dropped; the finally block then removes the
                    // annotation itself.
                    annotationAccess.CancelAppearance(IwAnnotationType.AnnotationStamp);
                }
            }
            catch (CIwAPIException ex)
            {
                // Flagging here makes the finally block remove the annotation and clear
                // annotationAccess, so the result is null if SupportCPDFLAPIException returns.
                throwAwayAnnotation = true;
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                // The annotation is still removed in the finally block before the exception
                // reaches the caller.
                CDtDefines.LOGGER.LogErrorException(ex);
                throwAwayAnnotation = true;
                throw;
            }
            finally
            {
                // When creation failed before the annotation existed, annotationAccess may be null
                // and there is nothing to remove.
                if (createAnnotation)
                {
                    if (throwAwayAnnotation)
                    {
                        // Remove the Annotation
                        IList<uint> removeAnnot = new List<uint> { annotationAccess.GetAnnotationID() };
                        this.RemoveAnnotation(removeAnnot);
                        // Callers receive null for a stamp that was removed.
                        annotationAccess = null;
                    }
                }
            }

            return annotationAccess;
        }

        /// <summary>
        /// Create Acro Field Provisional Signatures annotation.
        /// </summary>
        /// <param name="i_acroFieldAccess">The instance of CDtDALVINIAAcroField.</param>
        /// <returns>The id of the the acro field object.</returns>
        internal int CreateProvisionalSignature(CDtDALVINIAAcroFieldAccess i_acroFieldAccess)
        {
            // int.MinValue is returned when no new field ID can be found or when an API exception
            // is handled.
            int id = int.MinValue;
            try
            {
                IwAcroFieldType type = i_acroFieldAccess.GetAcroFieldType();

                // IDs of fields of the same type are captured before the add; the new field's ID
                // is whichever one appears only afterwards.
                IList<int> copyOrigSignIds = this.getAcroFieldObjectIDTable(type);

                // The field instance held by the accessor is added to this page, with null as the
                // second argument.
                this.m_dalviniaPage.AddAcroField(i_acroFieldAccess.DALVINIAAcroFieldInstance, null);

                // Pickup accessor of add object.
                foreach (int currentIndex in this.getAcroFieldObjectIDTable(type))
                {
                    // The first ID missing from the snapshot is taken; for example, {3, 5} before
                    // and {3, 5, 7} after gives 7, and an unchanged list leaves int.MinValue.
                    if (!copyOrigSignIds.Contains(currentIndex))
                    {
                        id = currentIndex;
                        break;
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

            return id;
        }

        /// <summary>
        /// Newly create a popup annotation .
        /// </summary>
        /// <param name="i_popupArea">Popup box information.</param>
        /// <param name="i_parentAnnotation">Parent annotation information.</param>
        /// <returns>Flag of a return value.</returns>
        internal bool CreatePopupAnnotation(CIwDALVINIAFixedRect i_popupArea, CIwDALVINIAAnnotation i_parentAnnotation)
        {
            // The value is never changed, so each path that reaches the return yields true,
            // including one that goes through a handled API exception.
            bool returnValue = true;

            try
            {
                CIwDALVINIAFixedRect popupRect = i_popupArea;
                // With no area given, a default popup rectangle is built from the page size and
                // the parent annotation's rectangle.
                if (popupRect == null)
                {
                    // Calculate Fixed value of annotation
                    IW_DALVINIA_FIXED xVal = 0;
                    IW_DALVINIA_FIXED yVal = 0;
                    IW_DALVINIA_FIXED xValEnd = 0;
                    IW_DALVINIA_FIXED yValEnd = 0;
                    IW_DALVINIA_FIXED annotLeft = 0;
                    IW_DALVINIA_FIXED annotBottom = 0;

                    // Only xVal from the page size is used: it becomes the popup's left edge,
                    // rather than the parent annotation's left.
                    this.m_dalviniaPage.GetSize(ref xVal, ref yVal);
                    // The second value filled in by GetRect, stored in yValEnd, becomes the
                    // popup's top, so the popup starts level with the parent annotation.
                    i_parentAnnotation.GetRect(ref annotLeft, ref yValEnd, ref xValEnd, ref annotBottom);

                    popupRect = new CIwDALVINIAFixedRect();
                    popupRect.Left = xVal;
                    popupRect.Top = yValEnd;
                    // Widths are added as int values in the library's fixed units after the
                    // default popup size is converted to those units.
                    popupRect.Right = (IW_DALVINIA_FIXED)((int)popupRect.Left + (int)CDtPDFModelCommon.ConvertToCPDFLFixedValue(
                        CDtPDFPopupInfo.DEFAULT_WIDTH));
                    // The bottom is the top minus the default height, so in these coordinates y
                    // grows upward; top T and height H give bottom T - H.
                    popupRect.Bottom = (IW_DALVINIA_FIXED)((int)popupRect.Top - (int)CDtPDFModelCommon.ConvertToCPDFLFixedValue(
                        CDtPDFPopupInfo.DEFAULT_HEIGHT));
                }

                this.m_dalviniaPage.CreatePopupAnnotation(popupRect, i_parentAnnotation);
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

            return returnValue;
        }

        /// <summary>
        /// Delete acro field.
        /// </summary>
        /// <param name="i_signatureID">Id of signature.</param>
        internal void DeleteAcroField(int i_signatureID)
        {
            try
            {
                // The ID is one the library assigned, such as the value returned by
                // CreateProvisionalSignature.
                this.m_dalviniaPage.RemoveAcroField(i_signatureID);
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

        /// <summary>
        /// Create piece information of page.
        /// </summary>
        /// <param name="i_pieceInfoKey">Key of piece information.</param>
        /// <param name="i_inputData">Input data.</param>
        /// <returns>The instance of CDtDALVINIAPieceInfoAccess class.</returns>
        internal CDtDALVINIAPieceInfoAccess CreatePieceInfo(string i_pieceInfoKey, string i_inputData)
        {
            CDtDALVINIAPieceInfoAccess returnValue = null;

            try
            {
                // Encoding.Unicode gives UTF-16 little-endian bytes without a byte order mark, so
                // "AB" becomes 4 bytes; a null string makes GetBytes throw ArgumentNullException,
                // which is logged and rethrown.
                byte[] data = Encoding.Unicode.GetBytes(i_inputData);

                // The returned accessor wraps the new piece info and keeps a reference to this
                // page accessor.
                returnValue = new CDtDALVINIAPieceInfoAccess(this.m_dalviniaPage.CreatePieceInfo(i_pieceInfoKey, data), this);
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

            return returnValue;
        }

        /// <summary>
        /// Newly create an annotation.
        /// </summary>
        /// <param name="i_willCreateAnnotation">Annotation information.</param>
        /// <returns>CDtDALVINIAAnnotationAccess.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        internal CDtDALVINIAAnnotationAccess CreateManuscriptTextAnnotation(CDtAbstractAnnotationInfo i_willCreateAnnotation)
        {
            CDtDALVINIAAnnotationAccess annotationAccess = null;

            try
            {
                // As with stamps, another info type gives null here, and the next line's
                // NullReferenceException is logged and rethrown.
                CDtManuscriptTextAnnotationInfo msTextInfo = i_willCreateAnnotation as CDtManuscriptTextAnnotationInfo;
                // A null or empty text list creates nothing and the method returns null.
                if (msTextInfo.ManuscriptTextInfoList != null)
                {
                    int count = msTextInfo.ManuscriptTextInfoList.Count;
                    if (count > 0)
                    {
                        CIwDALVINIAEditText[] dalviniaTextTable = null;
                        CIwCharRange[] charrangeTable = null;
                        CIwQuadInfo[] quadinfoTable = null;

                        // Quad info that already comes as a CIwQuadInfo array takes precedence;
                        // the text and char-range tables then stay null and each case uses the
                        // quad overload.
                        quadinfoTable = msTextInfo.QuadInfos as CIwQuadInfo[];

                        if (quadinfoTable == null)
                        {
                            IwPatternMatchingOption option = IwPatternMatchingOption.PattarnMatching_Non;
                            // The option is passed by reference, and the value it holds after this
                            // call is handed to each text lookup below.
                            CDtDALVINIAContentsEditorAccess contentEditor = new CDtDALVINIAContentsEditorAccess(this.m_dalviniaPage.GetContentsEditor(ref option), this);

                            dalviniaTextTable = new CIwDALVINIAEditText[count];
                            // offset and newCount carry over from one edit object to the next.
                            // Each call appends found texts to dalviniaTextTable, and the scan stops
                            // once count entries are filled. Entries that are not found stay null.
                            int offset = 0;
                            int newCount = 0;
                            foreach (CDtDALVINIAEditObjectAccess access in contentEditor.GetEditObjects())
                            {
                                access.GetDALVINIAEditTextList(option, ref offset, msTextInfo.ManuscriptTextInfoList, dalviniaTextTable, ref newCount);
                                // The scan stops as soon as every list entry has been looked up,
                                // without visiting the remaining edit objects.
                                if (count <= newCount) // All get
                                {
                                    break;
                                }
                            }

                            // There is one char range per list entry, at the same index as its
                            // text in dalviniaTextTable.
                            charrangeTable = new CIwCharRange[count];
                            // Start and End are copied from the entry's character indexes as they
                            // stand.
                            for (int i = 0; i < count; i++)
                            {
                                charrangeTable[i] = new CIwCharRange();
                                charrangeTable[i].Start = msTextInfo.ManuscriptTextInfoList[i].StartCharIndex;
                                charrangeTable[i].End = msTextInfo.ManuscriptTextInfoList[i].EndCharIndex;
                            }
                        }

                        CIwDALVINIAAnnotation msAnnotation = null;

                        CIwPathState ps = null;
                        // Every markup type gets transparency; each case adds either the
                        // fill-color or the line-color flag.
                        IwValidPathStateFlag flags = IwValidPathStateFlag.ValidPathState_TransParency; // Alpha Flag ON

                        switch (msTextInfo.AppAnnotationType)
                        {
                            // Highlight and memo pass Color in the first of the two color
                            // arguments and 0 in the second, in fill mode; underline and
                            // strikethrough reverse this and use stroke mode, matching the flag
                            // each one sets.
                            case AnnotationTypes.Highlight:
                                flags |= IwValidPathStateFlag.ValidPathState_FillColor; // Ext Color Flag ON
                                ps = CDtDALVINIAAnnotationAccessEdit.MakePathState(flags, IwDrawingMode.DrawMode_Fill,
                                   msTextInfo.Transparency, 0,
                                   msTextInfo.Color, 0,
                                   LineTypes.Solid, 0);

                                CIwDALVINIAHighlightAnnotation msHL = null;
                                // The quad overload places the markup from ready-made quads; the
                                // other overload places it from the found texts and their char
                                // ranges.
                                if (quadinfoTable != null)
                                {
                                    msHL = this.m_dalviniaPage.CreateHighlightAnnotation(quadinfoTable, ps);
                                }
                                else
                                {
                                    msHL = this.m_dalviniaPage.CreateHighlightAnnotation(dalviniaTextTable, charrangeTable, ps);
                                }

                                msAnnotation = msHL;
                                break;
                            case AnnotationTypes.Underline:
                                flags |= IwValidPathStateFlag.ValidPathState_LineColor; // Stroke Color Flag ON
                                ps = CDtDALVINIAAnnotationAccessEdit.MakePathState(flags, IwDrawingMode.DrawMode_Stroke,
                                    msTextInfo.Transparency, 0,
                                    0, msTextInfo.Color,
                                    LineTypes.Solid, 0);

                                CIwDALVINIAUnderlineAnnotation msUL = null;
                                if (quadinfoTable != null)
                                {
                                    msUL = this.m_dalviniaPage.CreateUnderlineAnnotation(quadinfoTable, ps);
                                }
                                else
                                {
                                    msUL = this.m_dalviniaPage.CreateUnderlineAnnotation(dalviniaTextTable, charrangeTable, ps);
                                }

                                msAnnotation = msUL;
                                break;
                            case AnnotationTypes.Strikethrough:
                                flags |= IwValidPathStateFlag.ValidPathState_LineColor; // Stroke Color Flag ON
                                ps = CDtDALVINIAAnnotationAccessEdit.MakePathState(flags, IwDrawingMode.DrawMode_Stroke,
                                    msTextInfo.Transparency, 0,
                                    0, msTextInfo.Color,
                                    LineTypes.Solid, 0);

                                CIwDALVINIAStrikeOutAnnotation msSO = null;
                                if (quadinfoTable != null)
                                {
                                    msSO = this.m_dalviniaPage.CreateStrikeOutAnnotation(quadinfoTable, ps);
                                }
                                else
                                {
                                    msSO = this.m_dalviniaPage.CreateStrikeOutAnnotation(dalviniaTextTable, charrangeTable, ps);
                                }

                                msAnnotation = msSO;
                                break;
                            // A text memo is a highlight annotation with a popup created right
                            // after it.
                            case AnnotationTypes.TextMemo:
                                flags |= IwValidPathStateFlag.ValidPathState_FillColor; // Ext Color Flag ON
                                ps = CDtDALVINIAAnnotationAccessEdit.MakePathState(flags, IwDrawingMode.DrawMode_Fill,
                                   msTextInfo.Transparency, 0,
                                   msTextInfo.Color, 0,
                                   LineTypes.Solid, 0);

                                CIwDALVINIAHighlightAnnotation msMemo = null;
                                if (quadinfoTable != null)
                                {
                                    msMemo = this.m_dalviniaPage.CreateHighlightAnnotation(quadinfoTable, ps);
                                }
                                else
                                {
                                    msMemo = this.m_dalviniaPage.CreateHighlightAnnotation(dalviniaTextTable, charrangeTable, ps);
                                }

                                // Popup area
                                CIwDALVINIAFixedRect popupRect = null;
                                // The popup geometry repeats the default one in
                                // CreatePopupAnnotation, here computed from the new highlight's
                                // rectangle; changes to one should be kept in step with the other.
                                IW_DALVINIA_FIXED xVal = 0;
                                IW_DALVINIA_FIXED yVal = 0;
                                IW_DALVINIA_FIXED xValEnd = 0;
                                IW_DALVINIA_FIXED yValEnd = 0;
                                IW_DALVINIA_FIXED annotLeft = 0;
                                IW_DALVINIA_FIXED annotBottom = 0;

                                this.m_dalviniaPage.GetSize(ref xVal, ref yVal);
                                msMemo.GetRect(ref annotLeft, ref yValEnd, ref xValEnd, ref annotBottom);

                                popupRect = new CIwDALVINIAFixedRect();
                                popupRect.Left = xVal;
                                popupRect.Top = yValEnd;
                                popupRect.Right = (IW_DALVINIA_FIXED)((int)popupRect.Left + (int)CDtPDFModelCommon.ConvertToCPDFLFixedValue(CDtPDFPopupInfo.DEFAULT_WIDTH));
                                popupRect.Bottom = (IW_DALVINIA_FIXED)((int)popupRect.Top - (int)CDtPDFModelCommon.ConvertToCPDFLFixedValue(CDtPDFPopupInfo.DEFAULT_HEIGHT));

                                // The popup is created with the highlight as its parent before the
                                // wrapper is built.
                                this.m_dalviniaPage.CreatePopupAnnotation(popupRect, msMemo);

                                msAnnotation = msMemo;
                                break;
                        }

                        // Any other annotation type leaves msAnnotation null, so nothing is
                        // created and null is returned.
                        if (msAnnotation != null)
                        {
                            annotationAccess = new CDtDALVINIAAnnotationAccess(msAnnotation, this._pageID, this.GetPageSize(), this);
                            annotationAccess.SetAnnotationAuthor(msTextInfo.Author);

                            // Rich text is set only when both the popup info and its rich text
                            // data are present.
                            if (msTextInfo.PopupInfo != null && msTextInfo.PopupInfo.RichTextData != null)
                            {
                                annotationAccess.SetPopupProperty(msTextInfo.PopupInfo.RichTextData);
                            }

                            // Private data is written last, after the author and popup text.
                            annotationAccess.SetPrivateData(msTextInfo);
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

            return annotationAccess;
        }

        /// <summary>
        /// Create contents of annotation.
        /// </summary>
        /// <param name="i_willCreateContents">Annotation information.</param>
        /// <returns>Annotationaccess.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        internal CDtDALVINIAAnnotationAccess CreateStampContents(CDtAbstractAnnotationInfo i_willCreateContents)
        {
            // This method creates no annotation: the stamp is drawn into the page contents, and
            // null is returned on each path that returns.
            CDtDALVINIAAnnotationAccess annotationAccess = null;

            try
            {
                CDtStampAnnotationInfo stampInfo = i_willCreateContents as CDtStampAnnotationInfo;
                System.Windows.Size pageSize = this.GetPageSize();

                // Convert from display coordinate system
                CIwDALVINIAFixedRect drawRect = CDtDALVINIAAccessCommon.ConvertToCPDFLCircumRect(stampInfo.OriginalRect, pageSize);

                // Without a ClipRect the whole ExternalRect, in display coordinates, is the clip
                // area.
                System.Windows.Rect clipRect = stampInfo.ExternalRect;
                if (stampInfo.ClipRect != Rect.Empty)
                {
                    clipRect = Rect.Intersect(stampInfo.ClipRect, stampInfo.ExternalRect);
                    if (clipRect == Rect.Empty)
                    {
                        // No overlap between the clip and the stamp means nothing is drawn.
                        return null;
                    }
                }

                IwPatternMatchingOption option = IwPatternMatchingOption.PattarnMatching_Non;
                // Each call builds a fresh contents editor over the page; the option variable is
                // passed by reference.
                CDtDALVINIAContentsEditorAccess contentEditor = new CDtDALVINIAContentsEditorAccess(this.m_dalviniaPage.GetContentsEditor(ref option), this);

                // Only text and image stamps draw anything here; date stamps and other types leave
                // the page unchanged.
                switch (stampInfo.AppAnnotationType)
                {
                    case AnnotationTypes.TextStamp:
                        CDtSubroutine.CreateTextStampContents(stampInfo, pageSize, contentEditor, clipRect);
                        break;
                    case AnnotationTypes.ImageStamp:
                        CDtSubroutine.CreateImageStampContents(stampInfo, pageSize, contentEditor, drawRect, clipRect);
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

            return annotationAccess;
        }

        /// <summary>
        /// Create contents of line.
        /// </summary>
        /// <param name="i_willCreateContents">Annotation info.</param>
        internal void CreateLineContents(CDtAbstractAnnotationInfo i_willCreateContents)
        {
            try
            {
                CDtLineAnnotationInfo lineInfo = i_willCreateContents as CDtLineAnnotationInfo;
                // The line width is converted from points to device pixels before the rectangle is
                // grown.
                double lineWidth = CDtPDFModelCommon.PointToDevPixel(lineInfo.LineWidth);
                System.Windows.Rect drawRect = lineInfo.ExternalRect;
                // The rectangle is grown by half the width on each side so the stroke fits; a
                // 4-pixel line adds 2 on every side, 4 to both width and height. drawRect is a
                // copy of the struct, so the info's ExternalRect is not changed.
                drawRect.Inflate(lineWidth / 2, lineWidth / 2);

                System.Windows.Size pageSize = this.GetPageSize();

                IwPatternMatchingOption option = IwPatternMatchingOption.PattarnMatching_Non;
                CDtDALVINIAContentsEditorAccess contentEditor = new CDtDALVINIAContentsEditorAccess(this.m_dalviniaPage.GetContentsEditor(ref option), this);

                CDtSubroutine.CreateLineContents(lineInfo, pageSize, contentEditor, drawRect);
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

        /// <summary>
        /// Create contents of poly line.
        /// </summary>
        /// <param name="i_willCreateContents">Annotation info.</param>
        internal void CreatePolylineContents(CDtAbstractAnnotationInfo i_willCreateContents)
        {
            try
            {
                CDtPolylineAnnotationInfo polylineInfo = i_willCreateContents as CDtPolylineAnnotationInfo;
                // The polyline uses ExternalRect as given, without the half-width growth applied
                // to lines.
                System.Windows.Rect drawRect = polylineInfo.ExternalRect;
                System.Windows.Size pageSize = this.GetPageSize();

                IwPatternMatchingOption option = IwPatternMatchingOption.PattarnMatching_Non;
                CDtDALVINIAContentsEditorAccess contentEditor = new CDtDALVINIAContentsEditorAccess(this.m_dalviniaPage.GetContentsEditor(ref option), this);

                CDtSubroutine.CreatePolylineContents(polylineInfo, pageSize, contentEditor, drawRect);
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

        /// <summary>
        /// Create contents of ploygon.
        /// </summary>
        /// <param name="i_willCreateContents">Annotation info.</param>
        internal void CreatePolygonContents(CDtAbstractAnnotationInfo i_willCreateContents)
        {
            try
            {
                CDtPolygonAnnotationInfo polygonInfo = i_willCreateContents as CDtPolygonAnnotationInfo;
                // The polygon also uses ExternalRect as given, without growing it by the line
                // width.
                System.Windows.Rect drawRect = polygonInfo.ExternalRect;
                System.Windows.Size pageSize = this.GetPageSize();

                IwPatternMatchingOption option = IwPatternMatchingOption.PattarnMatching_Non;
                CDtDALVINIAContentsEditorAccess contentEditor = new CDtDALVINIAContentsEditorAccess(this.m_dalviniaPage.GetContentsEditor(ref option), this);

                CDtSubroutine.CreatePolygonContents(polygonInfo, pageSize, contentEditor, drawRect);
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

        /// <summary>
        /// Group the edit objects.
        /// </summary>
        /// <param name="i_paramElementIndexes">Element indexes.</param>
        internal void GroupObjects(int[] i_paramElementIndexes)
        {
            // The element indexes are passed to the page's contents editor as given; like the
            // other edit-object methods, this one lets exceptions reach the caller.
            this.getDALVINIAContentsEditorAccess().CreateGroup(i_paramElementIndexes);
        }

        /// <summary>
        /// Ungroup the edit objects.
        /// </summary>
        /// <param name="elementIndex">Element indexes.</param>
        internal void UngroupObjects(int elementIndex)
        {
            // The single element index names the group to be dissolved.
            this.getDALVINIAContentsEditorAccess().CancelGroup(elementIndex);
        }

        /// <summary>
        /// The element index is forwarded to the contents editor's CancelBatesNumber.
        /// </summary>
        internal void CancelBatesNumber(int elementIndex)
        {
            this.getDALVINIAContentsEditorAccess().CancelBatesNumber(elementIndex);
        }

        /// <summary>
        /// Get the rectangle of the edit object by its element index.
        /// </summary>
        /// <param name="i_elementIndex">Element index.</param>
        /// <returns>The Dt rectangle of edit objects.</returns>
        internal System.Windows.Rect GetEditObjectDBox(int i_elementIndex)
        {
            System.Windows.Rect returnValue = System.Windows.Rect.Empty;

            // The box is converted against the page size in points, not the display page size used
            // by the creation methods, so the result is in points.
            returnValue = CDtDALVINIAAccessCommon.ConvertToRectPt(this.getDALVINIAContentsEditorAccess().GetEditObject(i_elementIndex).GetEditObjectDBox(), this.GetPageSizePt());

            return returnValue;
        }

        /// <summary>
        /// Get the edit object type.
        /// </summary>
        /// <param name="i_elementIndex">Element index.</param>
        /// <returns>The type of edit objects.</returns>
        internal EditObjectType GetEditObjectType(int i_elementIndex)
        {
            // The library's edit object type is mapped to the model's EditObjectType.
            return CDtDALVINIAAccessCommon.ConvertToObjectType(this.getDALVINIAContentsEditorAccess().GetEditObject(i_elementIndex).GetEditObjectType());
        }

        /// <summary>
        /// Get the text about the CRC string.
        /// </summary>
        /// <param name="i_elementIndex">Element index.</param>
        /// <returns>Text strng.</returns>
        internal string GetEditTextString(int i_elementIndex)
        {
            string returnValue = null;

            // GetEditObject is looked up again on each call; the text is returned as the edit
            // object gives it.
            returnValue = this.getDALVINIAContentsEditorAccess().GetEditObject(i_elementIndex).GetEditTextString();

            return returnValue;
        }

        /// <summary>
        /// Get the text about the CRC string.
        /// </summary>
        /// <param name="i_elementIndex">Element index.</param>
        /// <param name="o_status">Status.</param>
        /// <returns>Text strng.</returns>
        internal string GetEditTextString(int i_elementIndex, ref IwGetString o_status)
        {
            string returnValue = null;

            // This overload also returns the edit object's status through o_status.
            returnValue = this.getDALVINIAContentsEditorAccess().GetEditObject(i_elementIndex).GetEditTextString(ref o_status);

            return returnValue;
        }

        /// <summary>
        /// Set the text about the CRC string.
        /// </summary>
        /// <param name="i_elementIndex">Element index.</param>
        /// <param name="i_text">Text strng.</param>
        /// <param name="i_textInfo">Character info.</param>
        internal void SetEditTextString(int i_elementIndex, string i_text, CDtPDFTextInfo i_textInfo)
        {
            CDtDALVINIAEditObjectAccess editObjectAccess = this.getDALVINIAContentsEditorAccess().GetEditObject(i_elementIndex);

            CIwCharState charState = null;
            // With no text info, null is passed as the char state; otherwise it is built from the
            // text info and the display page size.
            if (i_textInfo != null)
            {
                charState = CDtDALVINIAAnnotationAccessEdit.MakeCharState(i_textInfo, this.GetPageSize());
            }

            // The new text and the char state are applied together to the same edit object.
            editObjectAccess.SetEditTextString(i_text, charState);
        }

        /// <summary>
        /// Get the font name that corresponds to the character index of the edit object.
        /// </summary>
        /// <param name="i_elementIndex">Element index.</param>
        /// <returns>The name of a font.</returns>
        internal string GetEditTextFontName(int i_elementIndex)
        {
            // Each font getter and setter reads or writes the edit object found by the element
            // index.
            return this.getDALVINIAContentsEditorAccess().GetEditObject(i_elementIndex).GetEditTextFontName();
        }

        /// <summary>
        /// Set the font name that corresponds to the character index of the edit object.
        /// </summary>
        /// <param name="i_elementIndex">Element index.</param>
        /// <param name="i_fontName">The name of a font.</param>
        internal void SetEditTextFontName(int i_elementIndex, string i_fontName)
        {
            this.getDALVINIAContentsEditorAccess().GetEditObject(i_elementIndex).SetEditTextFontName(i_fontName);
        }

        /// <summary>
        /// Get the font size that corresponds to the character index of the edit object.
        /// </summary>
        /// <param name="i_elementIndex">Element index.</param>
        /// <returns>The size of a font.</returns>
        internal double GetEditTextFontSize(int i_elementIndex)
        {
            // The size is returned as a double, the value the edit object gives.
            return this.getDALVINIAContentsEditorAccess().GetEditObject(i_elementIndex).GetEditTextFontSize();
        }

        /// <summary>
        /// Set the font size that corresponds to the character index of the edit object.
        /// </summary>
        /// <param name="i_elementIndex">Element index.</param>
        /// <param name="i_fontSize">The size of a font.</param>
        internal void SetEditTextFontSize(int i_elementIndex, double i_fontSize)
        {
            this.getDALVINIAContentsEditorAccess().GetEditObject(i_elementIndex).SetEditTextFontSize(i_fontSize);
        }

        /// <summary>
        /// Get the font style that corresponds to the character index of the edit object.
        /// </summary>
        /// <param name="i_elementIndex">Element index.</param>
        /// <returns>The style of a font.</returns>
        internal DtPdfFontStyle GetEditTextFontStyle(int i_elementIndex)
        {
            // The style is returned as the model's DtPdfFontStyle.
            return this.getDALVINIAContentsEditorAccess().GetEditObject(i_elementIndex).GetEditTextFontStyle();
        }

        /// <summary>
        /// Set the font style that corresponds to the character index of the edit object.
        /// </summary>
        /// <param name="i_elementIndex">Element index.</param>
        /// <param name="i_fontStyle">The style of a font.</param>
        internal void SetEditTextFontStyle(int i_elementIndex, DtPdfFontStyle i_fontStyle)
        {
            this.getDALVINIAContentsEditorAccess().GetEditObject(i_elementIndex).SetEditTextFontStyle(i_fontStyle);
        }

        /// <summary>
        /// Get the font color that corresponds to the character index of the edit object.
        /// </summary>
        /// <param name="i_elementIndex">Element index.</param>
        /// <returns>The color of a font.</returns>
        internal uint GetEditTextFontColor(int i_elementIndex)
        {
            // The font color is read through the edit object's general color accessor.
            return this.getDALVINIAContentsEditorAccess().GetEditObject(i_elementIndex).GetColor();
        }

        /// <summary>
        /// Set the font color that corresponds to the character index of the edit object.
        /// </summary>
        /// <param name="i_elementIndex">Element index.</param>
        /// <param name="i_fontColor">The color of a font.</param>
        internal void SetEditTextFontColor(int i_elementIndex, uint i_fontColor)
        {
            // The uint color is passed to the edit object's SetColor unchanged.
            this.getDALVINIAContentsEditorAccess().GetEditObject(i_elementIndex).SetColor(i_fontColor);
        }
    }
}
