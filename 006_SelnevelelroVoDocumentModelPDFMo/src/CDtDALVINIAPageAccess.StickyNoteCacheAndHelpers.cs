/*
 * Keeps a per-page value, stored as one byte in the page's piece info under
 * EXIST_OUTSIDE_STICKYNOTE_KEY, that tells whether line or arrow annotations reach past the page
 * edge, and computes that state from a list of annotation IDs. GetExistOutsideStickyNoteCache
 * reads the stored byte only while nothing is cached yet, SetExistOutsideStickyNoteCache overrides
 * the cache, and WriteExistOutsideStickyNoteCache writes only when a value is cached. Other
 * helpers copy an annotation from another document onto this page, map widget annotation IDs to
 * AcroField IDs by their shared position, and walk annotation group trees. Further helpers gather
 * edit object types and boxes, build drawing parameters, size the crop box for the page rotation
 * and fit a rect into a regulation rect. Most methods pass library API exceptions to
 * SupportCPDFLAPIException, and log and rethrow other exceptions.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Common.ImageLib;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Wrapper.CPDFL.Managed;
using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;

namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    using CIwDALVINIAContentsEditor = Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwDALVINIAContentsEditor;
    using CIwDALVINIADocument = Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwDALVINIADocument;
    using CIwDALVINIAAnnotation = Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwDALVINIAAnnotation;
    using CIwDALVINIAPieceInfo = Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwDALVINIAPieceInfo;
    using CIwAPIException = Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwAPIException;
    using Point = System.Windows.Point;

    /// <summary>
    /// DALVINIA page access class
    /// </summary>
    internal partial class CDtDALVINIAPageAccess : CDtPDFError
    {
        /// <summary>
        /// Judge whether the line annotations are existed in PDF which exists outside of StickyNote Annotation.
        /// </summary>
        /// <param name="i_stickyNoteAnnotationIDs">StickyNoteAnnotation Id</param>
        /// <param name="i_hasOwnerAuthority">True if the user has owner authority.</param>
        /// <returns>true:Annotation Data Exists Outside of StickyNote Annotation.</returns>
        public bool GetExistOutsideStickyNoteAnnotation(IList<uint> i_stickyNoteAnnotationIDs, bool? i_hasOwnerAuthority)
        {
            // Stays false unless some line or arrow annotation straddles the page edge.
            bool retValue = false;
            try
            {
                // The ArgumentNullException is caught by the general catch below, which logs it
                // and rethrows it to the caller.
                if (i_stickyNoteAnnotationIDs == null)
                {
                    throw new ArgumentNullException("i_stickyNoteAnnotationIDs");
                }

                // Size.Empty marks that the page size has not been read yet. The size is fetched
                // only when the first line or arrow annotation turns up, so a list without such
                // annotations never queries the page size.
                Size size = Size.Empty;
                Rect rect = Rect.Empty;

                foreach (uint id in i_stickyNoteAnnotationIDs)
                {
                    CDtDALVINIAAnnotationAccess annotationAccess = LoadAnnotation(id);

                    // This process excludes editing contents annotation, and annotation by template files and restriction.
                    DtDataExclusion exclusion = !i_hasOwnerAuthority.GetValueOrDefault() == false ? (DtDataExclusion)0 : DtDataExclusion.NeedOwnerAuthority;
                    // The exclusion above is zero when authority is true. It is NeedOwnerAuthority
                    // when authority is false or null, because GetValueOrDefault turns null into
                    // false.
                    CDtAbstractAnnotationInfo info = AnalyzeAllAnnotationInfo(annotationAccess, exclusion);

                    // A null info means the analysis produced nothing for this ID under the chosen
                    // exclusion, and the ID is skipped.
                    if (info != null)
                    {
                        if ((info.AppAnnotationType == AnnotationTypes.Line) || (info.AppAnnotationType == AnnotationTypes.Arrow))
                        {
                            if (size.IsEmpty == true)
                            {
                                // Get page size.
                                size = GetPageSize();
                                // The page rect starts at (0,0) and spans the page size, in the
                                // same space as ExternalRect.
                                rect = new Rect(default(Point), size);
                            }

                            // Only a partial overlap counts. For a 600x800 page, a rect at
                            // (550,10) with width 100 intersects the page but is not contained in
                            // it, so it counts. A rect lying wholly inside the page does not
                            // count, and neither does one at (700,10) that misses the page
                            // entirely.
                            if ((rect.IntersectsWith(info.ExternalRect) == true) && (rect.Contains(info.ExternalRect) == false))
                            {
                                retValue = true;
                                // The first straddling annotation settles the result, so the rest
                                // of the IDs are not analyzed.
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Non-API exceptions, including the null-argument case, are logged here and then
                // rethrown unchanged.
                CDtDefines.LOGGER.LogErrorException(exc);
                throw;
            }

            return retValue;
        }

        /// <summary>
        /// Get the judge for the existence state of line annotations data which exists outside the StickyNote annotations.
        /// </summary>
        /// <param name="i_hasOwnerAuthority">True if the user has owner authority.</param>
        /// <returns>Existence state of line annotations data which exists outside the StickyNote annotations.</returns>
        public DtAnnotationExist GetExistOutsideStickyNoteCache(bool? i_hasOwnerAuthority)
        {
            try
            {
                // The piece info is consulted only while nothing is cached. The finally block sets
                // the flag even after a failed read or a handled API exception, so later calls
                // return the field as it stands without reading again.
                if (m_isCachedExistOutsideStickyNote == false)
                {
                    // The comparison with true on a nullable treats null like false. Without owner
                    // authority, the cached state is forced to the zero value.
                    if (i_hasOwnerAuthority == true)
                    {
                        CIwDALVINIAPieceInfo pieceInfo = m_dalviniaPage.GetPieceInfo();
                        CDtDALVINIAPieceInfoAccess pieceInfoAccess = new CDtDALVINIAPieceInfoAccess(pieceInfo, this);
                        // Both the page piece info and the key must exist. Otherwise the cache
                        // keeps its previous field value, which is still marked as cached.
                        if ((pieceInfo != null) && (pieceInfoAccess.IsKeyExists(EXIST_OUTSIDE_STICKYNOTE_KEY) == true))
                        {
                            byte[] data = pieceInfoAccess.GetPieceInfoDataByte(EXIST_OUTSIDE_STICKYNOTE_KEY);
                            // Only a one-byte payload is accepted, the same layout that
                            // WriteExistOutsideStickyNoteCache produces. Payloads of any other
                            // length leave the field unchanged.
                            if (data.Length == 1)
                            {
                                // The single byte is taken directly as the enum's numeric value.
                                m_existOutsideStickyNoteCache = (DtAnnotationExist)Enum.ToObject(typeof(DtAnnotationExist), data[0]);
                            }
                        }
                    }
                    else
                    {
                        m_existOutsideStickyNoteCache = (DtAnnotationExist)0;
                    }
                }
            }
            catch (CIwAPIException cpe)
            {
                // After the handler returns, control falls through to the finally block and then
                // returns the current field value.
                SupportCPDFLAPIException(cpe);
            }
            catch (Exception exc)
            {
                CDtDefines.LOGGER.LogErrorException(exc);
                throw;
            }
            finally
            {
                // Runs on every path, including exceptions, so a failed first read is not retried
                // on later calls.
                m_isCachedExistOutsideStickyNote = true;
            }

            return this.m_existOutsideStickyNoteCache;
        }

        /// <summary>
        /// Set the existence state of line annotations data which exists outside the StickyNote annotations.
        /// </summary>
        /// <param name="i_existStickyNote">Existence state of line annotations data which exists outside the StickyNote annotations.</param>
        public void SetExistOutsideStickyNoteCache(DtAnnotationExist i_existStickyNote)
        {
            // The zero value is ignored. It cannot overwrite an existing cache and does not mark
            // the cache as filled, so a later Get still reads the piece info.
            if (i_existStickyNote != (DtAnnotationExist)0)
            {
                m_existOutsideStickyNoteCache = i_existStickyNote;
                // Marking the cache as filled makes GetExistOutsideStickyNoteCache return this
                // value without reading the piece info, and lets WriteExistOutsideStickyNoteCache
                // store it.
                m_isCachedExistOutsideStickyNote = true;
            }
        }

        /// <summary>
        /// Write Annotation information to original file.
        /// </summary>
        public void WriteExistOutsideStickyNoteCache()
        {
            try
            {
                // With nothing cached there is nothing to store, and the page piece info is left
                // untouched.
                if (m_isCachedExistOutsideStickyNote == true)
                {
                    // Stored as a single byte, the only length GetExistOutsideStickyNoteCache
                    // accepts when it reads the value back. A Set followed by a Write is read back
                    // by a later Get with owner authority.
                    byte[] data = new byte[] { (byte)m_existOutsideStickyNoteCache };
                    m_dalviniaPage.CreatePieceInfo(EXIST_OUTSIDE_STICKYNOTE_KEY, data);
                }
            }
            catch (CIwAPIException cpe)
            {
                SupportCPDFLAPIException(cpe);
            }
            catch (Exception exc)
            {
                CDtDefines.LOGGER.LogErrorException(exc);
                throw;
            }
        }

        /// <summary>
        /// Create Annotation behind StickyNote.
        /// </summary>
        /// <param name="i_originalPdf">A PDF of access objects that have Annotation collection.</param>
        /// <param name="i_copyPageIndex">A page number to copy.</param>
        /// <param name="i_annotationId">A annotation ID to copy.</param>
        /// <param name="i_offsetX">Offset value(X axis).</param>
        /// <param name="i_offsetY">Offset value(Y axis).</param>
        /// <param name="i_convertColor">Conversion format of color.</param>
        /// <returns>Annotation information after it was created.</returns>
        public CDtAbstractAnnotationInfo CreateBehindStickyNoteAnnotation(
            CDtAccessPDF i_originalPdf,
            int i_copyPageIndex,
            uint i_annotationId,
            double i_offsetX,
            double i_offsetY,
            Func<int, int> i_convertColor)
        {
            CDtAbstractAnnotationInfo retValue = null;
            try
            {
                // The offsets arrive in device pixels. DevPixelToPt and the fixed/double
                // conversions turn them into the fixed-point values that PasteAnnotation takes.
                // CopyAnnotation on the source document must run before the paste, which then
                // receives that source document instance.
                double xpt = CIwTypeConverter.FixedToDouble(CIwUnitConverter.DevPixelToPt(i_offsetX));
                double ypt = CIwTypeConverter.FixedToDouble(CIwUnitConverter.DevPixelToPt(i_offsetY));
                IW_DALVINIA_FIXED xPt = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(xpt);
                IW_DALVINIA_FIXED yPt = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(ypt);

                // Copy Annotation
                i_originalPdf.CopyAnnotation(i_copyPageIndex, new List<uint>() { i_annotationId }, string.Empty);

                // Paste Annotation
                CIwDALVINIAAnnotation[] annotation = this.m_dalviniaPage.PasteAnnotation(xPt, yPt, i_originalPdf.GetPDFDocumentInstance() as CIwDALVINIADocument);
                // An empty paste result leaves retValue null, and the method returns null.
                // Otherwise the first pasted annotation is recolored if a converter was given,
                // then re-analyzed by its new ID with a zero exclusion.
                if (annotation.Length != 0)
                {
                    // Only 1 Annotation exists in the updated list.
                    CIwDALVINIAAnnotation annot = annotation[0];

                    // Conversion format of color.
                    if (i_convertColor != null)
                    {
                        // Only the fill color flag is requested. The converter receives the
                        // current fill color, and its result is written back with SetPathState;
                        // other path state is not changed here.
                        CIwPathState path = new CIwPathState();
                        IwValidPathStateFlag flag = IwValidPathStateFlag.ValidPathState_FillColor;
                        annot.GetPathState(flag, ref path);
                        path.FillColor = i_convertColor(path.FillColor);
                        annot.SetPathState(path);
                    }

                    // Get AnnotationInfo
                    retValue = AnalyzeAllAnnotationInfo(annot.GetAnnotationID(), 0);
                }
            }
            catch (CIwAPIException cpe)
            {
                // When an API exception is handled, the method returns whatever retValue held,
                // null if the failure came before the analysis.
                SupportCPDFLAPIException(cpe);
            }
            catch (Exception exc)
            {
                CDtDefines.LOGGER.LogErrorException(exc);
                throw;
            }

            return retValue;
        }

        /// <summary>
        /// Get information indicates color space of target element.
        /// </summary>
        /// <param name="i_controlValue">Select color type information one of CDtDALVINIADrawingData class.</param>
        /// <returns>Color type information.</returns>
        internal IwColorType GetColorType(IwControlFlags i_controlValue)
        {
            // ColorTypeUndef is what the caller gets when the library call raises a handled API
            // exception.
            IwColorType retValue = IwColorType.ColorTypeUndef;

            try
            {
                retValue = this.m_dalviniaPage.GetColorType(i_controlValue);
            }
            catch (CIwAPIException cpe)
            {
                SupportCPDFLAPIException(cpe);
            }
            catch (Exception exc)
            {
                CDtDefines.LOGGER.LogErrorException(exc);
                throw;
            }

            return retValue;
        }

        /// <summary>
        /// Get DALVINIA Contents Editor access object.
        /// </summary>
        /// <returns>Contents editor access object.</returns>
        private CDtDALVINIAContentsEditorAccess getDALVINIAContentsEditorAccess()
        {
            // If creating the editor fails with a handled API exception, null is returned and the
            // field stays null, so the next call tries to create the editor again.
            CDtDALVINIAContentsEditorAccess retValue = null;

            try
            {
                // Created once with the PattarnMatching_TextIObject matching option and then reused. The option is
                // passed by reference, so the call may change it.
                if (this.m_contentsEditorAccess == null)
                {
                    IwPatternMatchingOption option = IwPatternMatchingOption.PattarnMatching_TextIObject;
                    CIwDALVINIAContentsEditor editor = m_dalviniaPage.GetContentsEditor(ref option);
                    this.m_contentsEditorAccess = new CDtDALVINIAContentsEditorAccess(editor, this);
                }

                retValue = this.m_contentsEditorAccess;
            }
            catch (CIwAPIException cpe)
            {
                SupportCPDFLAPIException(cpe);
            }
            catch (Exception exc)
            {
                CDtDefines.LOGGER.LogErrorException(exc);
                throw;
            }

            return retValue;
        }

        /// <summary>
        /// Get parent ID by top-level.
        /// </summary>
        /// <param name="i_annotationAccess">DALVINIA Annotation Access.</param>
        /// <returns>Parent ID.</returns>
        private uint getTopParentID(CDtDALVINIAAnnotationAccess i_annotationAccess)
        {
            // uint.MaxValue is the "no group" result. It is returned for a null input, and for an
            // annotation that neither leads a group nor has a parent.
            uint retValue = uint.MaxValue;
            bool endLoop = false;
            CDtDALVINIAAnnotationAccess annotationAccess = i_annotationAccess;
            if (annotationAccess != null)
            {
                // An annotation that has a group index list leads a group itself, so its own ID is
                // the starting candidate.
                if (annotationAccess.GetGroupIndexList() != null)
                {
                    retValue = annotationAccess.GetAnnotationID();
                }

                while (endLoop == false)
                {
                    // GetGroupParent returns an index rather than an ID, with uint.MaxValue at the
                    // top. The loop climbs one level per pass and keeps the ID of the last
                    // annotation it loaded. For a child C whose parent G sits at index 3, pass one
                    // loads index 3 and takes G's ID. If G has no parent, pass two ends the loop
                    // and G's ID is returned.
                    uint parentID = annotationAccess.GetGroupParent();

                    if (parentID != uint.MaxValue)
                    {
                        // From here on the parent is the annotation being inspected, so the next
                        // pass asks for its own parent.
                        annotationAccess = this.LoadAnnotationIndex(parentID);
                        retValue = annotationAccess.GetAnnotationID();
                    }
                    else
                    {
                        endLoop = true;
                    }
                }
            }

            return retValue;
        }

        /// <summary>
        /// Get IDs of children recursively.
        /// </summary>
        /// <param name="i_currentID">Current ID of annotation.</param>
        /// <param name="io_groupIDList">List of IDs of children group.</param>
        private void getGroupIDList(uint i_currentID, IList<uint> io_groupIDList)
        {
            // The result is appended to io_groupIDList, which must not be null and is never
            // cleared here, so earlier contents are kept.
            CDtDALVINIAAnnotationAccess access = this.LoadAnnotation(i_currentID);
            if (access != null)
            {
                // A null list means the annotation has no children, so the recursion ends here.
                IList<uint> list = access.GetGroupIndexList();
                if (list != null)
                {
                    // The remaining entries are child indexes. Each is turned into an ID,
                    // appended, and then expanded before the next sibling. So group A with
                    // children B (which holds D) and C yields B, D, C.
                    list.RemoveAt(0); // Because first index is parent index.
                    foreach (uint index in list)
                    {
                        uint id = this.LoadAnnotationIndex(index).GetAnnotationID();
                        io_groupIDList.Add(id);
                        this.getGroupIDList(id, io_groupIDList);
                    }
                }
            }

            return;
        }

        /// <summary>
        /// Get parent ID list of child ID lists.
        /// </summary>
        /// <param name="i_groupIDs">An ID list of group.</param>
        /// <returns>An parent ID list of child.</returns>
        private IList<uint> getGroupParentIDList(IList<uint> i_groupIDs)
        {
            // Keeps, in input order, only the IDs whose annotation leads a group; IDs that load as
            // null are skipped.
            List<uint> retValue = new List<uint>();
            foreach (uint id in i_groupIDs)
            {
                CDtDALVINIAAnnotationAccess access = this.LoadAnnotation(id);
                if ((access != null) && (access.GetGroupIndexList() != null))
                {
                    retValue.Add(id);
                }
            }

            return retValue;
        }

        /// <summary>
        /// Collect edit object IDs.
        /// </summary>
        /// <param name="i_contentsEditorAccess">Contents editor access.</param>
        /// <returns>A list of object IDs.</returns>
        private static IList<int> collectEditObjectIDs(CDtDALVINIAContentsEditorAccess i_contentsEditorAccess)
        {
            // Returns the indexes 0 to count minus 1; a count of 3 gives 0, 1, 2. For a count of
            // zero or less it returns null rather than an empty list, so callers must check for
            // null.
            IList<int> retValues = null;
            int objectNumber = i_contentsEditorAccess.GetEditObjectNumber();
            if (0 < objectNumber)
            {
                retValues = new List<int>();
                for (int i = 0; i < objectNumber; i++)
                {
                    retValues.Add(i);
                }
            }

            return retValues;
        }

        /// <summary>
        /// Collect edit object infos.
        /// </summary>
        /// <param name="i_contentsEditorAccess">Contents editor access.</param>
        /// <param name="i_objectIndexes">A list of object indexes.</param>
        /// <returns>A list of edit object infos.</returns>
        private IList<Tuple<EditObjectType, Rect>> collectEditObjectInfos(
            CDtDALVINIAContentsEditorAccess i_contentsEditorAccess,
            IList<int> i_objectIndexes)
        {
            IList<Tuple<EditObjectType, Rect>> retValues = null;

            // Text details are not requested, so each resulting DBox is already in points,
            // converted by collectEditObjectData.
            IList<CDtEditObjectInfo> editObjectDatas = this.collectEditObjectData(i_contentsEditorAccess, i_objectIndexes, false);

            retValues = new List<Tuple<EditObjectType, Rect>>();
            foreach (CDtEditObjectInfo info in editObjectDatas)
            {
                retValues.Add(new Tuple<EditObjectType, Rect>(info.ObjectType, info.DBox));
            }

            return retValues;
        }

        /// <summary>
        /// Collect edit object infos.
        /// </summary>
        /// <param name="i_editObjectAccesses">Edit object accesses.</param>
        /// <returns>A list of edit object infos.</returns>
        private IList<Tuple<EditObjectType, Rect>> collectEditObjectInfos(
            IList<CDtDALVINIAEditObjectAccess> i_editObjectAccesses)
        {
            IList<Tuple<EditObjectType, Rect>> retValues = new List<Tuple<EditObjectType, Rect>>();

            // The page size in points is read once and used to convert every DBox, so each box
            // ends up in the same point space as the other overload.
            Size pageSize = this.GetPageSizePt();
            foreach (CDtDALVINIAEditObjectAccess access in i_editObjectAccesses)
            {
                // The DBox as the edit object access reports it, before conversion by
                // ConvertToRectPt.
                var dBoxOfDevicePixel = access.GetEditObjectDBox();
                Rect dBoxOfPoints = CDtDALVINIAAccessCommon.ConvertToRectPt(dBoxOfDevicePixel, pageSize);

                EditObjectType objectType = CDtDALVINIAAccessCommon.ConvertToObjectType(access.GetEditObjectType());

                retValues.Add(new Tuple<EditObjectType, Rect>(objectType, dBoxOfPoints));
            }

            return retValues;
        }

        /// <summary>
        /// Collect edit object datas.
        /// </summary>
        /// <param name="i_contentsEditorAccess">Contents editor access.</param>
        /// <param name="i_objectIndexes">A list of object indexes.</param>
        /// <param name="i_needTextInfo">True if text info is required.</param>
        /// <returns>A list of edit object datas.</returns>
        private IList<CDtEditObjectInfo> collectEditObjectData(
            CDtDALVINIAContentsEditorAccess i_contentsEditorAccess,
            IList<int> i_objectIndexes,
            bool i_needTextInfo)
        {
            // Produces one info per index, in index order, with its ID, type and DBox in points.
            IList<CDtEditObjectInfo> retValues = new List<CDtEditObjectInfo>();

            Size pageSize = this.GetPageSizePt();
            foreach (int index in i_objectIndexes)
            {
                CDtEditObjectInfo info = new CDtEditObjectInfo();
                CDtDALVINIAEditObjectAccess editObjectAccess = i_contentsEditorAccess.GetEditObject(index);

                info.ObjectID = editObjectAccess.ObjectID;
                info.ObjectType = CDtDALVINIAAccessCommon.ConvertToObjectType(editObjectAccess.GetEditObjectType());
                info.DBox = CDtDALVINIAAccessCommon.ConvertToRectPt(editObjectAccess.GetEditObjectDBox(), pageSize);
                // Text and font size are read only when the caller asks for them and the object is
                // text; other objects keep the info's defaults.
                if (i_needTextInfo == true && EditObjectType.Text == info.ObjectType)
                {
                    // The status starts as success, and GetEditTextString may change it through
                    // the ref argument. Whatever it ends as is stored next to the text.
                    IwGetString getStatus = IwGetString.GetString_Success;
                    info.Text = editObjectAccess.GetEditTextString(ref getStatus);
                    info.GetStringStatus = getStatus;
                    info.FontSize = editObjectAccess.GetEditTextFontSize();
                }

                retValues.Add(info);
            }

            return retValues;
        }

        /// <summary>
        /// Convert Annotation ID To SignatureID.
        /// </summary>
        /// <param name="i_annotationID">An annotation ID.</param>
        /// <returns>An AcroField ID.</returns>
        private int convertAnnotationIdToSignatureId(uint i_annotationID)
        {
            // int.MinValue comes back only when a handled API exception interrupts the search. A
            // failed search throws instead.
            int retValue = int.MinValue;

            bool breakLoop = false;
            try
            {
                int acroAccessArrayIndex = 0;
                // The k-th widget annotation on the page is matched to the k-th entry of this
                // table of all AcroField types, so position in both lists links the two IDs.
                IList<int> acroIdArray = this.getAcroFieldObjectIDTable(IwAcroFieldType.All);

                uint annotationNum = GetAnnotationObjectNumber();

                // The scan stops once every table entry has been paired with a widget, so widgets
                // beyond the table's size are never looked at.
                for (uint annotationsIndex = 0; (annotationsIndex < annotationNum) && (acroAccessArrayIndex < acroIdArray.Count); annotationsIndex++)
                {
                    CIwDALVINIAAnnotation annotation = this.m_dalviniaPage.GetAnnotation(annotationsIndex);

                    // The annotation type and the widget type are compared as int values. Only
                    // widgets advance the table position.
                    if ((int)annotation.GetType() == (int)IwAnnotationType.AnnotationWidget)
                    {
                        if (i_annotationID == annotation.GetAnnotationID())
                        {
                            // A matching widget whose field is not a signature ends the search
                            // with breakLoop still false, which leads to the exception below. For
                            // example, with annotations [text, widget 10, widget 12] and table [5,
                            // 7], ID 12 maps to 7, but only if field 7 is a signature.
                            if (this.GetAcroFieldAcccess(acroIdArray[acroAccessArrayIndex]).GetAcroFieldType() != IwAcroFieldType.AcroFieldSignature)
                            {
                                break;
                            }

                            retValue = acroIdArray[acroAccessArrayIndex];
                            breakLoop = true;
                            break;
                        }

                        // Each widget that is not the one sought moves on to the next table entry.
                        ++acroAccessArrayIndex;
                    }
                }

                // Reached both for an ID that is not found and for a non-signature match. The
                // ArgumentException is logged by the general catch and rethrown.
                if (!breakLoop)
                {
                    throw new System.ArgumentException("Invalid annotation ID.");
                }
            }
            catch (CIwAPIException apiException)
            {
                SupportCPDFLAPIException(apiException);
            }
            catch (System.Exception exc)
            {
                CDtDefines.LOGGER.LogErrorException(exc);
                throw;
            }

            return retValue;
        }

        /// <summary>
        /// Convert Signature ID To AnnotationID.
        /// </summary>
        /// <param name="i_signatureID">An signature ID.</param>
        /// <returns>An annotation ID.</returns>
        private uint convertSignatureIdToAnnotationId(int i_signatureID)
        {
            // Zero is returned only when a handled API exception interrupts the search. An unknown
            // ID throws.
            uint retValue = 0;
            bool breakLoop = false;

            try
            {
                IList<int> acroIdArray = this.getAcroFieldObjectIDTable(IwAcroFieldType.All);
                uint annotationNum = GetAnnotationObjectNumber();
                // The position of the ID in the all-types table picks the widget with the same
                // position among the page's widgets. Unlike the reverse conversion, the field type
                // is not checked here.
                int acroAccessArrayIndex = acroIdArray.IndexOf(i_signatureID);

                if (0 <= acroIdArray.IndexOf(i_signatureID))
                {
                    int signatureIndex = 0;
                    // A position of -1 skips this loop, which leaves breakLoop false and ends in
                    // the ArgumentException.
                    for (uint annotationsIndex = 0; annotationsIndex < annotationNum; annotationsIndex++)
                    {
                        CIwDALVINIAAnnotation annotation = this.m_dalviniaPage.GetAnnotation(annotationsIndex);

                        if ((int)annotation.GetType() == (int)IwAnnotationType.AnnotationWidget)
                        {
                            // signatureIndex counts only widget annotations, so it lines up with
                            // positions in the AcroField table.
                            if (signatureIndex == acroAccessArrayIndex)
                            {
                                retValue = annotation.GetAnnotationID();
                                breakLoop = true;
                                break;
                            }

                            ++signatureIndex;
                        }
                    }
                }

                // Also reached when the table is longer than the number of widgets on the page, so
                // no widget matches the position.
                if (!breakLoop)
                {
                    throw new System.ArgumentException("Invalid signature ID.");
                }
            }
            catch (CIwAPIException apiException)
            {
                SupportCPDFLAPIException(apiException);
            }
            catch (System.Exception exc)
            {
                CDtDefines.LOGGER.LogErrorException(exc);
                throw;
            }

            return retValue;
        }

        /// <summary>
        /// Make CIwDrawingInfo class.
        /// </summary>
        /// <param name="dwZoom">It draws by specifying the magnification for the data of PDF. And specify it in the case of printing.</param>
        /// <param name="i_isOutputAnnotation">Output annotations flag</param>
        /// <param name="i_isOwnerAuthority">Owner Authority.</param>
        /// <returns>CIwDrawingInfo class.</returns>
        private CIwDrawingInfo makeGetImageParam(double dwZoom, bool i_isOutputAnnotation, bool i_isOwnerAuthority)
        {
            var info = new CIwDrawingInfo();

            // Annotation drawing is either left on or turned off entirely. No other control flags
            // are set here.
            info.ControlFlags = IwControlFlags.DalviniaCFNone;
            if (i_isOutputAnnotation == false)
            {
                info.ControlFlags = IwControlFlags.DalviniaCFDisableDrawAnnotation;
            }

            info.PageLeft = (IW_DALVINIA_FIXED)int.MaxValue;
            info.PageTop = (IW_DALVINIA_FIXED)int.MaxValue;
            info.Right = (IW_DALVINIA_FIXED)int.MaxValue;
            info.Bottom = (IW_DALVINIA_FIXED)int.MaxValue;
            // Zoom and both resolutions are passed in the library's fixed-point form. The
            // coordinates are given in PDF user space.
            info.Zoom = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(dwZoom);
            info.ResolutionX = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(PDF_DATA_RESOLUTIUON);
            info.ResolutionY = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(PDF_DATA_RESOLUTIUON);
            info.DrawingAreaCoordinate = IwCoordinateType.PdfUserCoordinate;

            info.CallBackInfo = new CIwCallBackFuncInfo();

            // Only the cancel event's name is handed to the drawing parameters. checkCancelEvent
            // polls the event object separately.
            info.CancelEvent = this.m_drawToMemoryCancelEventName;

            info.ColorSettings = null;

            info.PageRotateAngle = 0;
            // Copy restrictions are applied only when the caller lacks owner authority.
            info.AllowContentCopyingRestriction = !i_isOwnerAuthority;

            return info;
        }

        /// <summary>
        /// Check Cancel event.
        /// </summary>
        /// <returns>bool</returns>
        private bool checkCancelEvent()
        {
            // Without a cancel event object, the drawing never counts as cancelled.
            bool retValue = false;

            if (this.m_drawToMemoryCancelEvent != null)
            {
                // A zero timeout polls the event without blocking; it returns true only if the
                // event is already signaled.
                retValue = this.m_drawToMemoryCancelEvent.WaitOne(0);
            }

            return retValue;
        }

        /// <summary>
        /// Get the AcroField Id Table of Widget Signature.
        /// </summary>
        /// <returns>AcroField Id Table of Widget Signature.</returns>
        private IList<int> getAcroFieldObjectIDTable()
        {
            // The parameterless form lists only signature fields. The ID conversions use the
            // all-types form instead, to keep positions aligned with widgets.
            return getAcroFieldObjectIDTable(IwAcroFieldType.AcroFieldSignature);
        }

        /// <summary>
        /// Get the AcroField Id Table of selected type.
        /// </summary>
        /// <param name="i_acroFieldType">Widget type.</param>
        /// <returns>AcroField Id Table of selected type</returns>
        private IList<int> getAcroFieldObjectIDTable(IwAcroFieldType i_acroFieldType)
        {
            IList<int> retValue = null;
            try
            {
                // A null table from the library becomes an empty list, so callers can use Count
                // and IndexOf. The result is still null if a handled API exception occurs.
                retValue = m_dalviniaPage.GetAcroFieldObjectNumber(i_acroFieldType);
                if (retValue == null)
                {
                    retValue = new List<int>();
                }
            }
            catch (CIwAPIException apiException)
            {
                SupportCPDFLAPIException(apiException);
            }
            catch (System.Exception exc)
            {
                CDtDefines.LOGGER.LogErrorException(exc);
                throw;
            }

            return retValue;
        }

        /// <summary>
        /// Get size of the crop box.
        /// </summary>
        /// <returns>Size of the crop box.</returns>
        private Size getCropBoxSize()
        {
            Size retValue = Size.Empty;

            try
            {
                IW_DALVINIA_FIXED dwLeft = default(IW_DALVINIA_FIXED), dwBottom = default(IW_DALVINIA_FIXED), dwRight = default(IW_DALVINIA_FIXED), dwTop = default(IW_DALVINIA_FIXED);
                // The crop box is read in PDF user coordinates, as four fixed-point values passed
                // by reference.
                this.m_dalviniaPage.GetBoundaryBox(IwPdfBoxType.CropBox,
                    IwCoordinateType.PdfUserCoordinate,
                    ref dwLeft, ref dwBottom, ref dwRight, ref dwTop);

                // Width and height come from the differences of the raw fixed-point values,
                // converted to device pixels.
                double width = CIwUnitConverter.PtToDevPixel((int)dwRight - (int)dwLeft);
                double height = CIwUnitConverter.PtToDevPixel((int)dwBottom - (int)dwTop);

                int rotateAngle = this.m_dalviniaPage.GetRotate();
                // The angle is reduced to one turn. C# % keeps the sign, so a negative angle stays
                // negative and takes the last branch.
                rotateAngle %= 360;

                // Quarter turns swap the two sides, and the other angles keep them. For example,
                // 450 reduces to 90 and swaps, 180 keeps them, and any angle from 270 to 359
                // swaps.
                if (270 <= rotateAngle)
                {
                    retValue = new Size(height, width);
                }
                else if (180 <= rotateAngle)
                {
                    retValue = new Size(width, height);
                }
                else if (90 <= rotateAngle)
                {
                    retValue = new Size(height, width);
                }
                else
                {
                    retValue = new Size(width, height);
                }
            }
            catch (CIwAPIException apiException)
            {
                SupportCPDFLAPIException(apiException);
            }
            catch (System.Exception exc)
            {
                CDtDefines.LOGGER.LogErrorException(exc);
                throw;
            }

            return retValue;
        }

        /// <summary>
        /// Get annotation actual rect.
        /// </summary>
        /// <param name="i_annotationInfo">An annotation info.</param>
        /// <returns>Actual rect.</returns>
        private static Rect getAnnotationActualRect(CDtAbstractAnnotationInfo i_annotationInfo)
        {
            // A null info yields Rect.Empty.
            Rect retValue = Rect.Empty;

            if (i_annotationInfo != null)
            {
                if (AnnotationTypes.Line == i_annotationInfo.AppAnnotationType)
                {
                    // Convert to rect
                    CDtLineAnnotationInfo annotionInfo = i_annotationInfo as CDtLineAnnotationInfo;
                    // Rect(Point, Point) orders the corners, so a line from (10,50) to (30,20)
                    // becomes x 10, y 20, width 20, height 30.
                    retValue = new Rect(annotionInfo.StartPoint, annotionInfo.EndPoint);
                }
                else if (AnnotationTypes.Polyline == i_annotationInfo.AppAnnotationType)
                {
                    // Calculation Top,Left,Right,Bottom
                    CDtPolylineAnnotationInfo annotionInfo = i_annotationInfo as CDtPolylineAnnotationInfo;
                    // The bounds start as a zero-size rect at the first vertex, which must exist.
                    // Union grows it to cover each further vertex; vertices (0,0), (5,8) and
                    // (3,-2) give x 0, y -2, width 5, height 10.
                    retValue = new Rect(annotionInfo.VerticesPositions[0].X, annotionInfo.VerticesPositions[0].Y, 0, 0);
                    for (int i = 1; i < annotionInfo.VerticesPositions.Count; ++i)
                    {
                        retValue.Union(annotionInfo.VerticesPositions[i]);
                    }
                }
                else if (AnnotationTypes.Polygon == i_annotationInfo.AppAnnotationType)
                {
                    // Calculation Top,Left,Right,Bottom
                    CDtPolygonAnnotationInfo annotionInfo = i_annotationInfo as CDtPolygonAnnotationInfo;
                    retValue = new Rect(annotionInfo.VerticesPositions[0].X, annotionInfo.VerticesPositions[0].Y, 0, 0);
                    for (int i = 1; i < annotionInfo.VerticesPositions.Count; ++i)
                    {
                        retValue.Union(annotionInfo.VerticesPositions[i]);
                    }
                }
                else
                {
                    // Every other type uses its ExternalRect unchanged.
                    retValue = i_annotationInfo.ExternalRect;
                }
            }

            return retValue;
        }

        /// <summary>
        /// Get measured rect.
        /// </summary>
        /// <param name="i_targetRect">Target rect.</param>
        /// <param name="i_regulationExternalRect">Regulation external rect.</param>
        /// <param name="i_regulationMinimumSize">Regulation minimum size.</param>
        /// <param name="i_dislocate">Dislocate size.</param>
        /// <param name="i_dislocationFactor">Dislocation factor.</param>
        /// <param name="i_allowResize">True if resize is allowed.</param>
        /// <param name="i_observanceOrigin">True to observance regulation rect origin first.</param>
        /// <returns>Measured rect.</returns>
        private static Rect getMeasuredRect(
            Rect i_targetRect,
            Rect i_regulationExternalRect,
            Size i_regulationMinimumSize,
            Point i_dislocate,
            int i_dislocationFactor,
            bool i_allowResize,
            bool i_observanceOrigin)
        {
            // The target is adjusted in stages. It first grows to the minimum size, then moves so
            // that stepping back by the dislocation stays inside the left and top edges, then
            // pulls back from any right or bottom overflow. Only when there was such overflow can
            // it shrink, be shifted again, and be clipped to the regulation size.
            Rect retValue = i_targetRect;

            var dislocationFactor = Convert.ToDouble(i_dislocationFactor, CultureInfo.InvariantCulture);
            var actualDislocate = new Point(i_dislocate.X * dislocationFactor, i_dislocate.Y * dislocationFactor);
            // Growing to the minimum here is why a later resize term, the minimum size minus the
            // current size, is never positive.
            if (i_allowResize == true)
            {
                if (retValue.Width < i_regulationMinimumSize.Width)
                {
                    retValue.Width = i_regulationMinimumSize.Width;
                }

                if (retValue.Height < i_regulationMinimumSize.Height)
                {
                    retValue.Height = i_regulationMinimumSize.Height;
                }
            }

            // If stepping back by the scaled dislocation would cross the left or top edge, the
            // rect is pushed right or down by that amount. For example, with left edge 0, rect
            // left 5 and dislocation 10, stepping back gives -5, so the rect moves to 10.
            if (i_observanceOrigin == true)
            {
                // move.Left and move.Top are where the rect would sit after undoing the
                // dislocation.
                Rect move = Rect.Offset(retValue, -actualDislocate.X, -actualDislocate.Y);
                Vector moveLeftTop = new Vector(Math.Max(0, i_regulationExternalRect.Left - move.Left), Math.Max(0, i_regulationExternalRect.Top - move.Top));
                if (0 < moveLeftTop.Length)
                {
                    actualDislocate = new Point(i_dislocate.X * dislocationFactor, i_dislocate.Y * dislocationFactor);

                    move.Offset(moveLeftTop);
                    move.Offset(actualDislocate.X, actualDislocate.Y);

                    // After the two offsets, move has gained only moveLeftTop, so this difference
                    // equals the push needed. The rect is then shifted by it.
                    moveLeftTop = Point.Subtract(move.Location, retValue.Location);

                    retValue.Offset(moveLeftTop);
                }
            }

            Vector preMove = default(Vector), moveSum = default(Vector);
            // Each component is zero or negative, the amount by which the right or bottom edge
            // extends past the regulation rect. The whole block below runs only when there is such
            // overflow.
            Vector moveRightBottom = new Vector(Math.Min(0, i_regulationExternalRect.Right - retValue.Right), Math.Min(0, i_regulationExternalRect.Bottom - retValue.Bottom));
            if (0 < moveRightBottom.Length)
            {
                // The pull-back along the dislocation is tried only when the dislocation points
                // right or down in at least one axis.
                if (0 < actualDislocate.X || 0 < actualDislocate.Y)
                {
                    var point = Point.Add(retValue.Location, new Vector(-actualDislocate.X, -actualDislocate.Y));
                    // This works out to minus the scaled dislocation, in each axis where the
                    // dislocation is positive, and zero elsewhere.
                    preMove = new Vector(Math.Min(0, point.X - retValue.Left), Math.Min(0, point.Y - retValue.Top));

                    if (0 < preMove.Length)
                    {
                        // Each axis takes the smaller backward move, no more than the dislocation
                        // and no more than the overflow. One component is then rescaled so that
                        // the move stays parallel to the dislocation.
                        moveSum = new Vector(Math.Max(preMove.X, moveRightBottom.X), Math.Max(preMove.Y, moveRightBottom.Y));

                        // For a dislocation of (10,10) and an overflow of (-4,-6), moveSum starts
                        // as (-4,-6). The else branch sets X to -6, so the rect moves back by
                        // (-6,-6) and both remaining overflows become zero.
                        var lengthRatioX = actualDislocate.X / preMove.Length;
                        var lengthRatioY = actualDislocate.Y / preMove.Length;
                        if (moveSum.X * lengthRatioX < moveSum.Y * lengthRatioY)
                        {
                            moveSum.Y = moveSum.X * (i_dislocate.Y / i_dislocate.X);
                        }
                        else
                        {
                            moveSum.X = moveSum.Y * (i_dislocate.X / i_dislocate.Y);
                        }

                        retValue.Offset(moveSum);
                        // The overflow is reduced by the move just made and capped at zero, so
                        // moving back further than an axis needed leaves no overflow in that axis.
                        moveRightBottom.X = Math.Min(0, moveRightBottom.X - moveSum.X);
                        moveRightBottom.Y = Math.Min(0, moveRightBottom.Y - moveSum.Y);
                    }
                }

                // Leftover overflow is absorbed first by shrinking, but only when resizing is
                // allowed.
                if (0 < moveRightBottom.Length)
                {
                    if (i_allowResize == true)
                    {
                        // Each axis shrinks by the overflow, but never below the minimum size. For
                        // width 100, minimum 80 and overflow -30, the width becomes 80 and -10 of
                        // overflow remains.
                        var sizeOffset = new Point(
                            Math.Max(i_regulationMinimumSize.Width - retValue.Width, moveRightBottom.X),
                            Math.Max(i_regulationMinimumSize.Height - retValue.Height, moveRightBottom.Y));

                        retValue.Width += sizeOffset.X;
                        retValue.Height += sizeOffset.Y;
                        moveRightBottom.X = Math.Min(0, moveRightBottom.X - sizeOffset.X);
                        moveRightBottom.Y = Math.Min(0, moveRightBottom.Y - sizeOffset.Y);
                    }
                }

                // Any overflow still left is removed by shifting the rect left or up.
                if (0 < moveRightBottom.Length)
                {
                    retValue.Offset(moveRightBottom);
                }

                // When the rect is still larger than the regulation rect, it is moved the rest of
                // the way back along the dislocation. The left and top edges are then restored, so
                // the origin side wins over the right and bottom edges.
                if (i_observanceOrigin == true)
                {
                    if (i_regulationExternalRect.Width < retValue.Width || i_regulationExternalRect.Height < retValue.Height)
                    {
                        // preMove minus moveSum is the part of the full step back that was not yet
                        // taken. In the earlier example, (-10,-10) minus (-6,-6) gives (-4,-4).
                        if (moveSum.Length < preMove.Length)
                        {
                            retValue.Offset((preMove - moveSum));
                        }
                    }

                    // Reuses the vector to push the rect right or down until its left and top
                    // edges are inside the regulation rect again.
                    moveRightBottom = new Vector(Math.Max(0, i_regulationExternalRect.Left - retValue.Left), Math.Max(0, i_regulationExternalRect.Top - retValue.Top));
                    if (0 < moveRightBottom.Length)
                    {
                        retValue.Offset(moveRightBottom);
                    }
                }

                // As the last step, each side is clipped to the regulation rect's size. This can
                // leave the rect below the minimum size when the regulation rect is smaller than
                // that minimum.
                if (i_allowResize == true)
                {
                    if (i_regulationExternalRect.Width < retValue.Width)
                    {
                        retValue.Width = i_regulationExternalRect.Width;
                    }

                    if (i_regulationExternalRect.Height < retValue.Height)
                    {
                        retValue.Height = i_regulationExternalRect.Height;
                    }
                }
            }

            return retValue;
        }
    }
}
