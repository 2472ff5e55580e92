/*
 * Creates annotations of every kind on a page, looks up existing annotations, pastes copied ones
 * and hands out the page's contents editor, all by calling the unmanaged page through
 * m_poDALVINIAPage. Each method logs its start, calls verifyAccessUnmanagedInstance and checks its
 * required arguments. Optional settings are laid out as stack structs whose pointers stay null
 * when the argument is null, and points, quads and char states are flattened through
 * CIwDALVINIAConvert. A nonzero error code goes to throwDalviniaError with the detailed code. The
 * end log in finally records the result, which is still null when a step threw.
 */
using System;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.iW.Wrapper.CPDFL.Managed.NSCIwDALVINIAPage
{
    /// <summary>
    /// The page's members that make or hand out annotations and the contents editor.
    /// </summary>
    public partial class CIwDALVINIAPage
    {
        #region Annotations and contents editor

        /// <summary>
        /// Gets an annotation of the page by its index in the page's annotations.
        /// </summary>
        /// <param name="i_index">The index.</param>
        /// <returns>Its wrapper, of the class of its type.</returns>
        public unsafe CIwDALVINIAAnnotation GetAnnotation(uint i_index)
        {
            const string mname = "CIwDALVINIAPage.GetAnnotation";
            // result starts as null, so the finally block logs null when anything below throws.
            CIwDALVINIAAnnotation result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                // The index is passed on as it is; this method leaves its range to the engine.
                verifyAccessUnmanagedInstance();
                IntPtr annotation;
                uint detailedErrorCode;
                // The engine returns a ushort status and, through out parameters, the annotation
                // pointer and a detailed code. The pointer is used only when the status is 0.
                ushort errorCode = m_poDALVINIAPage->GetAnnotation(i_index, out annotation, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                // FromUnmanaged picks the wrapper class from the annotation's own type, so callers
                // may cast the result to the specific annotation class.
                result = CIwDALVINIAAnnotation.FromUnmanaged(annotation);
            }
            finally
            {
                // The result is logged in finally, so a failed lookup still leaves an end entry,
                // with null as its return value.
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Gets an annotation of the page by its ID (see CIwDALVINIAAnnotation.GetAnnotationID).
        /// </summary>
        /// <param name="i_id">The ID.</param>
        /// <returns>Its wrapper, of the class of its type.</returns>
        public unsafe CIwDALVINIAAnnotation GetAnnotationByID(uint i_id)
        {
            const string mname = "CIwDALVINIAPage.GetAnnotationByID";
            CIwDALVINIAAnnotation result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                IntPtr annotation;
                uint detailedErrorCode;
                // The ID is the value GetAnnotationID reports, not a position in the page's list;
                // GetAnnotation takes that position instead.
                ushort errorCode = m_poDALVINIAPage->GetAnnotationByID(i_id, out annotation, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                // As in GetAnnotation, the wrapper class follows the annotation's own type.
                result = CIwDALVINIAAnnotation.FromUnmanaged(annotation);
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Makes a square annotation on the page.
        /// </summary>
        /// <param name="i_annotRect">Rectangle of the annotation.</param>
        /// <param name="i_pathState">Colors and line of the annotation; null for the defaults.</param>
        /// <returns>The annotation.</returns>
        public unsafe CIwDALVINIASquareAnnotation CreateSquareAnnotation(CIwDALVINIAFixedRect i_annotRect, CIwPathState i_pathState)
        {
            const string mname = "CIwDALVINIAPage.CreateSquareAnnotation";
            // result stays null until the engine call has succeeded, and the finally block logs it
            // either way.
            CIwDALVINIASquareAnnotation result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                // The rectangle is required. Its Left, Top, Right and Bottom go to the engine as
                // four separate values.
                if (i_annotRect == null)
                {
                    throw new ArgumentNullException("i_annotRect");
                }
                // pathState lives on this method's stack, so its pointer is valid only for the
                // duration of the engine call below. A null i_pathState leaves the pointer null,
                // and the engine uses its defaults.
                IW_PATH_STATE pathState;
                IW_PATH_STATE* pathStatePointer = null;
                if (i_pathState != null)
                {
                    i_pathState.ToUnmanaged(&pathState);
                    pathStatePointer = &pathState;
                }
                IntPtr annotation;
                uint detailedErrorCode;
                // The square is made through the generic CreateAnnotation with AnnotationSquare as
                // the type; the circle and stamp methods use the same call with another type.
                ushort errorCode = m_poDALVINIAPage->CreateAnnotation((int)IwAnnotationType.AnnotationSquare, i_annotRect.Left, i_annotRect.Top, i_annotRect.Right, i_annotRect.Bottom, pathStatePointer, out annotation, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                // Unlike GetAnnotation, the wrapper class here is fixed by the requested type, so
                // the pointer is cast straight to the square interface.
                result = new CIwDALVINIASquareAnnotation((DALVINIA.ICNPLSquareAnnotation*)annotation);
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Makes a circle annotation on the page.
        /// </summary>
        /// <param name="i_annotRect">Rectangle of the annotation.</param>
        /// <param name="i_pathState">Colors and line of the annotation; null for the defaults.</param>
        /// <returns>The annotation.</returns>
        public unsafe CIwDALVINIACircleAnnotation CreateCircleAnnotation(CIwDALVINIAFixedRect i_annotRect, CIwPathState i_pathState)
        {
            const string mname = "CIwDALVINIAPage.CreateCircleAnnotation";
            CIwDALVINIACircleAnnotation result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                // The access check comes before the argument check, as in every method of this
                // class.
                verifyAccessUnmanagedInstance();
                if (i_annotRect == null)
                {
                    throw new ArgumentNullException("i_annotRect");
                }
                IW_PATH_STATE pathState;
                IW_PATH_STATE* pathStatePointer = null;
                if (i_pathState != null)
                {
                    // The caller's path state is written into the stack copy, and only its address
                    // crosses to the engine.
                    i_pathState.ToUnmanaged(&pathState);
                    pathStatePointer = &pathState;
                }
                IntPtr annotation;
                uint detailedErrorCode;
                // The same call as the square, with AnnotationCircle as the type.
                ushort errorCode = m_poDALVINIAPage->CreateAnnotation((int)IwAnnotationType.AnnotationCircle, i_annotRect.Left, i_annotRect.Top, i_annotRect.Right, i_annotRect.Bottom, pathStatePointer, out annotation, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                // The wrapper is the circle class because the circle type was requested.
                result = new CIwDALVINIACircleAnnotation((DALVINIA.ICNPLCircleAnnotation*)annotation);
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Makes a stamp annotation on the page (its appearance is set through SetImage or its contents editor).
        /// </summary>
        /// <param name="i_annotRect">Rectangle of the annotation.</param>
        /// <returns>The annotation.</returns>
        public unsafe CIwDALVINIAStampAnnotation CreateStampAnnotation(CIwDALVINIAFixedRect i_annotRect)
        {
            const string mname = "CIwDALVINIAPage.CreateStampAnnotation";
            CIwDALVINIAStampAnnotation result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                if (i_annotRect == null)
                {
                    throw new ArgumentNullException("i_annotRect");
                }
                // A stamp never gets a path state: the pointer is always null, so the engine's
                // defaults apply and the stamp's look comes from SetImage or the contents editor.
                IW_PATH_STATE* pathStatePointer = null;
                IntPtr annotation;
                uint detailedErrorCode;
                // The stamp uses the same generic call as the square and circle, with
                // AnnotationStamp as the type.
                ushort errorCode = m_poDALVINIAPage->CreateAnnotation((int)IwAnnotationType.AnnotationStamp, i_annotRect.Left, i_annotRect.Top, i_annotRect.Right, i_annotRect.Bottom, pathStatePointer, out annotation, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                result = new CIwDALVINIAStampAnnotation((DALVINIA.ICNPLStampAnnotation*)annotation);
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Makes a text (note) annotation on the page.
        /// </summary>
        /// <param name="i_Rect">Rectangle of the icon.</param>
        /// <param name="i_Name">Icon name; null for the default.</param>
        /// <param name="i_PathState">Colors of the annotation; null for the defaults.</param>
        /// <param name="i_notShareableByWeb">Whether the annotation is kept out of web sharing.</param>
        /// <returns>The annotation.</returns>
        public unsafe CIwDALVINIATextAnnotation CreateTextAnnotation(CIwDALVINIAFixedRect i_Rect, String i_Name, CIwPathState i_PathState, Boolean i_notShareableByWeb)
        {
            const string mname = "CIwDALVINIAPage.CreateTextAnnotation";
            CIwDALVINIATextAnnotation result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                // Only the rectangle is required; the name and the path state may each be null.
                if (i_Rect == null)
                {
                    throw new ArgumentNullException("i_Rect");
                }
                IW_PATH_STATE pathState;
                IW_PATH_STATE* pathStatePointer = null;
                if (i_PathState != null)
                {
                    i_PathState.ToUnmanaged(&pathState);
                    pathStatePointer = &pathState;
                }
                IntPtr annotation;
                uint detailedErrorCode;
                // The icon name is passed as it is, null included. The boolean becomes 1 or 0 for
                // the engine.
                ushort errorCode = m_poDALVINIAPage->CreateTextAnnotation(i_Rect.Left, i_Rect.Top, i_Rect.Right, i_Rect.Bottom, i_Name, pathStatePointer, i_notShareableByWeb ? 1 : 0, out annotation, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                // The pointer is cast to the text annotation interface because a text annotation
                // was requested.
                result = new CIwDALVINIATextAnnotation((DALVINIA.ICNPLTextAnnotation*)annotation);
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Makes the popup of an annotation of the page, closed.
        /// </summary>
        /// <param name="i_annotRect">Rectangle of the popup.</param>
        /// <param name="i_parentAnnotation">The annotation it belongs to.</param>
        /// <returns>The popup.</returns>
        public unsafe CIwDALVINIAPopupAnnotation CreatePopupAnnotation(CIwDALVINIAFixedRect i_annotRect, CIwDALVINIAAnnotation i_parentAnnotation)
        {
            const string mname = "CIwDALVINIAPage.CreatePopupAnnotation";
            CIwDALVINIAPopupAnnotation result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                if (i_annotRect == null)
                {
                    throw new ArgumentNullException("i_annotRect");
                }
                // Both the rectangle and the parent are required; the rectangle is checked first.
                if (i_parentAnnotation == null)
                {
                    throw new ArgumentNullException("i_parentAnnotation");
                }
                IntPtr popup;
                uint detailedErrorCode;
                // The parent crosses as its unmanaged annotation pointer wrapped in an IntPtr,
                // which is how the engine links the popup to that annotation.
                ushort errorCode = m_poDALVINIAPage->CreatePopupAnnotation(i_annotRect.Left, i_annotRect.Top, i_annotRect.Right, i_annotRect.Bottom, new IntPtr(i_parentAnnotation.p_m_dalviniaAnnotation), out popup, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                // The popup wrapper is built from the pointer returned through popup.
                result = new CIwDALVINIAPopupAnnotation((DALVINIA.ICNPLPopupAnnotation*)popup);
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Makes a free text annotation on the page with its text; its appearance is written.
        /// </summary>
        /// <param name="i_annotRect">Rectangle of the annotation.</param>
        /// <param name="i_pathState">Colors and border; null for the defaults.</param>
        /// <param name="i_calloutPosition">Two or three points of a callout line; null for none.</param>
        /// <param name="i_endStyle">Style of the end of the callout line.</param>
        /// <param name="i_endPointSetting">Sizes of the line ending shapes; null for the defaults.</param>
        /// <param name="i_textArray">The text, one part a line.</param>
        /// <param name="i_stateArray">States of the runs of characters.</param>
        /// <param name="i_fontEmbed">Whether the font is embedded.</param>
        /// <returns>The annotation.</returns>
        public unsafe CIwDALVINIAFreeTextAnnotation CreateFreeTextAnnotation(CIwDALVINIAFixedRect i_annotRect, CIwPathState i_pathState, CIwDALVINIAFixedPoint[] i_calloutPosition, IwEndPointStyle i_endStyle, CIwEndPointSetting i_endPointSetting, string[] i_textArray, CIwCharState[] i_stateArray, bool i_fontEmbed)
        {
            const string mname = "CIwDALVINIAPage.CreateFreeTextAnnotation";
            CIwDALVINIAFreeTextAnnotation result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                // Only the rectangle is required here; every other argument may be null.
                if (i_annotRect == null)
                {
                    throw new ArgumentNullException("i_annotRect");
                }
                IW_PATH_STATE pathState;
                IW_PATH_STATE* pathStatePointer = null;
                if (i_pathState != null)
                {
                    i_pathState.ToUnmanaged(&pathState);
                    pathStatePointer = &pathState;
                }
                // The end point setting follows the same rule as the path state: a stack copy when
                // it is given, a null pointer for the defaults.
                IW_END_POINT_SETTING setting;
                IW_END_POINT_SETTING* settingPointer = null;
                if (i_endPointSetting != null)
                {
                    i_endPointSetting.ToUnmanaged(&setting);
                    settingPointer = &setting;
                }
                // The char states are put into an unmanaged block before the call. A null element
                // throws here, before the inner try, and ToUnmanaged has already freed its own
                // block in that case.
                IntPtr states = CIwDALVINIAConvert.ToUnmanaged(i_stateArray);
                // The inner try ensures the block is released after the engine call, whether the
                // call or the wrapping fails or succeeds.
                try
                {
                    IntPtr annotation;
                    uint detailedErrorCode;
                    // ToValues turns null callout points into null, which means no callout; points
                    // (x1, y1) and (x2, y2) travel as [x1, y1, x2, y2]. The state count is 0 when
                    // i_stateArray is null, which matches the zero block passed with it.
                    ushort errorCode = m_poDALVINIAPage->CreateFreeTextAnnotation(i_annotRect.Left, i_annotRect.Top, i_annotRect.Right, i_annotRect.Bottom, pathStatePointer, CIwDALVINIAConvert.ToValues(i_calloutPosition),
                        (int)i_endStyle, settingPointer, i_textArray, (void*)states, i_stateArray == null ? 0 : i_stateArray.Length, i_fontEmbed ? 1 : 0, out annotation, out detailedErrorCode);
                    if (errorCode != 0)
                    {
                        throwDalviniaError(errorCode, detailedErrorCode);
                    }
                    result = new CIwDALVINIAFreeTextAnnotation((DALVINIA.ICNPLFreeTextAnnotation*)annotation);
                }
                finally
                {
                    // Release receives the same array that built the block and returns at once for
                    // a zero block.
                    CIwDALVINIAConvert.Release(states, i_stateArray);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Makes a line annotation on the page.
        /// </summary>
        /// <param name="i_start">Start point.</param>
        /// <param name="i_end">End point.</param>
        /// <param name="i_pathState">Colors and line; null for the defaults.</param>
        /// <param name="i_startStyle">Style of the start.</param>
        /// <param name="i_endStyle">Style of the end.</param>
        /// <param name="i_defaultSetting">Sizes of the line ending shapes; null for the defaults.</param>
        /// <returns>The annotation.</returns>
        public unsafe CIwDALVINIALineAnnotation CreateLineAnnotation(CIwDALVINIAFixedPoint i_start, CIwDALVINIAFixedPoint i_end, CIwPathState i_pathState, IwEndPointStyle i_startStyle, IwEndPointStyle i_endStyle, CIwEndPointSetting i_defaultSetting)
        {
            const string mname = "CIwDALVINIAPage.CreateLineAnnotation";
            CIwDALVINIALineAnnotation result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                // Both points are required. The exception names the first null one, start before
                // end.
                if (i_start == null || i_end == null)
                {
                    throw new ArgumentNullException(i_start == null ? "i_start" : "i_end");
                }
                IW_PATH_STATE pathState;
                IW_PATH_STATE* pathStatePointer = null;
                if (i_pathState != null)
                {
                    i_pathState.ToUnmanaged(&pathState);
                    pathStatePointer = &pathState;
                }
                IW_END_POINT_SETTING setting;
                IW_END_POINT_SETTING* settingPointer = null;
                if (i_defaultSetting != null)
                {
                    i_defaultSetting.ToUnmanaged(&setting);
                    settingPointer = &setting;
                }
                IntPtr annotation;
                uint detailedErrorCode;
                // The points go as four plain values, start x and y, then end x and y. The two
                // styles are passed as their enum numbers.
                ushort errorCode = m_poDALVINIAPage->CreateLineAnnotation(i_start.X, i_start.Y, i_end.X, i_end.Y, pathStatePointer, (int)i_startStyle, (int)i_endStyle, settingPointer, out annotation, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                // The wrapper class is the line class because the line call was used.
                result = new CIwDALVINIALineAnnotation((DALVINIA.ICNPLLineAnnotation*)annotation);
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Makes a polygon annotation on the page.
        /// </summary>
        /// <param name="i_verticesData">The points.</param>
        /// <param name="i_pathState">Colors and line; null for the defaults.</param>
        /// <returns>The annotation.</returns>
        public unsafe CIwDALVINIAPolygonAnnotation CreatePolygonAnnotation(CIwDALVINIAFixedPoint[] i_verticesData, CIwPathState i_pathState)
        {
            const string mname = "CIwDALVINIAPage.CreatePolygonAnnotation";
            CIwDALVINIAPolygonAnnotation result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                // The vertex array is checked here because ToValues would otherwise pass null on
                // to the engine.
                if (i_verticesData == null)
                {
                    throw new ArgumentNullException("i_verticesData");
                }
                IW_PATH_STATE pathState;
                IW_PATH_STATE* pathStatePointer = null;
                if (i_pathState != null)
                {
                    i_pathState.ToUnmanaged(&pathState);
                    pathStatePointer = &pathState;
                }
                IntPtr annotation;
                uint detailedErrorCode;
                // Polygons share CreatePolyAnnotation with polylines and ink. Both styles are 0
                // and the setting pointer is null. Vertices (0, 0), (10, 0) and (0, 10) travel as
                // [0, 0, 10, 0, 0, 10].
                ushort errorCode = m_poDALVINIAPage->CreatePolyAnnotation((int)IwAnnotationType.AnnotationPolygon, CIwDALVINIAConvert.ToValues(i_verticesData), pathStatePointer, 0, 0, null, out annotation, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                result = new CIwDALVINIAPolygonAnnotation((DALVINIA.ICNPLPolygonAnnotation*)annotation);
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Makes a polyline annotation on the page.
        /// </summary>
        /// <param name="i_verticesData">The points.</param>
        /// <param name="i_pathState">Colors and line; null for the defaults.</param>
        /// <param name="i_startStyle">Style of the start.</param>
        /// <param name="i_endStyle">Style of the end.</param>
        /// <param name="i_defaultSetting">Sizes of the line ending shapes; null for the defaults.</param>
        /// <returns>The annotation.</returns>
        public unsafe CIwDALVINIAPolylineAnnotation CreatePolylineAnnotation(CIwDALVINIAFixedPoint[] i_verticesData, CIwPathState i_pathState, IwEndPointStyle i_startStyle, IwEndPointStyle i_endStyle, CIwEndPointSetting i_defaultSetting)
        {
            const string mname = "CIwDALVINIAPage.CreatePolylineAnnotation";
            CIwDALVINIAPolylineAnnotation result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                // The vertex array is required for the same reason as in the polygon method.
                if (i_verticesData == null)
                {
                    throw new ArgumentNullException("i_verticesData");
                }
                IW_PATH_STATE pathState;
                IW_PATH_STATE* pathStatePointer = null;
                if (i_pathState != null)
                {
                    i_pathState.ToUnmanaged(&pathState);
                    pathStatePointer = &pathState;
                }
                IW_END_POINT_SETTING setting;
                IW_END_POINT_SETTING* settingPointer = null;
                if (i_defaultSetting != null)
                {
                    i_defaultSetting.ToUnmanaged(&setting);
                    settingPointer = &setting;
                }
                IntPtr annotation;
                uint detailedErrorCode;
                // The same call as the polygon, but it passes the caller's start and end styles
                // and the end point setting pointer.
                ushort errorCode = m_poDALVINIAPage->CreatePolyAnnotation((int)IwAnnotationType.AnnotationPolyLine, CIwDALVINIAConvert.ToValues(i_verticesData), pathStatePointer, (int)i_startStyle, (int)i_endStyle, settingPointer, out annotation, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                result = new CIwDALVINIAPolylineAnnotation((DALVINIA.ICNPLPolylineAnnotation*)annotation);
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Makes an ink (freehand) annotation on the page with one stroke.
        /// </summary>
        /// <param name="i_verticesData">The points.</param>
        /// <param name="i_pathState">Colors and line; null for the defaults.</param>
        /// <returns>The annotation.</returns>
        public unsafe CIwDALVINIAInkAnnotation CreateInkAnnotation(CIwDALVINIAFixedPoint[] i_verticesData, CIwPathState i_pathState)
        {
            const string mname = "CIwDALVINIAPage.CreateInkAnnotation";
            CIwDALVINIAInkAnnotation result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                if (i_verticesData == null)
                {
                    // The vertex array is required for the same reason as in the polygon method.
                    throw new ArgumentNullException("i_verticesData");
                }
                IW_PATH_STATE pathState;
                IW_PATH_STATE* pathStatePointer = null;
                if (i_pathState != null)
                {
                    i_pathState.ToUnmanaged(&pathState);
                    pathStatePointer = &pathState;
                }
                IntPtr annotation;
                uint detailedErrorCode;
                // Ink sends all its points as one stroke through the same call as the polygon,
                // with styles 0 and no setting.
                ushort errorCode = m_poDALVINIAPage->CreatePolyAnnotation((int)IwAnnotationType.AnnotationInk, CIwDALVINIAConvert.ToValues(i_verticesData), pathStatePointer, 0, 0, null, out annotation, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                result = new CIwDALVINIAInkAnnotation((DALVINIA.ICNPLInkAnnotation*)annotation);
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Makes a highlight annotation on the page over quads.
        /// </summary>
        /// <param name="i_quadInfoArray">The quads marked.</param>
        /// <param name="i_pathState">Color of the annotation; null for the default.</param>
        /// <returns>The annotation.</returns>
        public unsafe CIwDALVINIAHighlightAnnotation CreateHighlightAnnotation(CIwQuadInfo[] i_quadInfoArray, CIwPathState i_pathState)
        {
            const string mname = "CIwDALVINIAPage.CreateHighlightAnnotation";
            CIwDALVINIAHighlightAnnotation result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                // No null check is made here: a null i_quadInfoArray, or a null element in it,
                // makes CIwDALVINIAConvert.ToValues throw ArgumentNullException named i_quadInfos.
                IW_PATH_STATE pathState;
                IW_PATH_STATE* pathStatePointer = null;
                if (i_pathState != null)
                {
                    i_pathState.ToUnmanaged(&pathState);
                    pathStatePointer = &pathState;
                }
                IntPtr annotation;
                uint detailedErrorCode;
                // Only each info's DQuad goes through, eight values per quad. The argument after
                // the path state carries the fill color in CreateRedactAnnotation and is 0 here.
                ushort errorCode = m_poDALVINIAPage->CreateMarkupAnnotation((int)IwAnnotationType.AnnotationHighLight, CIwDALVINIAConvert.ToValues(i_quadInfoArray), pathStatePointer, 0, out annotation, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                // The result is cast to the highlight class because a highlight was requested.
                result = new CIwDALVINIAHighlightAnnotation((DALVINIA.ICNPLHighlightAnnotation*)annotation);
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Makes a highlight annotation on the page over character ranges of text objects.
        /// </summary>
        /// <param name="i_editTextArray">The text objects (of the page's contents editor).</param>
        /// <param name="i_charRangeArray">One character range per text object.</param>
        /// <param name="i_pathState">Color of the annotation; null for the default.</param>
        /// <returns>The annotation.</returns>
        public unsafe CIwDALVINIAHighlightAnnotation CreateHighlightAnnotation(CIwDALVINIAEditText[] i_editTextArray, CIwCharRange[] i_charRangeArray, CIwPathState i_pathState)
        {
            const string mname = "CIwDALVINIAPage.CreateHighlightAnnotation";
            CIwDALVINIAHighlightAnnotation result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                // Both arrays are required. The exception names the text array first when both are
                // null.
                if (i_editTextArray == null || i_charRangeArray == null)
                {
                    throw new ArgumentNullException(i_editTextArray == null ? "i_editTextArray" : "i_charRangeArray");
                }
                // Each text object is passed as its engine handle, m_dalviniaEditObject. The two
                // arrays are filled separately, each to its own length.
                IntPtr[] editTexts = new IntPtr[i_editTextArray.Length];
                int[] ranges = new int[i_charRangeArray.Length * 2];
                for (int index = 0; index < editTexts.Length; index++)
                {
                    editTexts[index] = i_editTextArray[index].m_dalviniaEditObject;
                }
                // The ranges are flattened to start and end pairs: ranges (3, 7) and (0, 4) give
                // [3, 7, 0, 4], and pair i belongs to text object i.
                for (int index = 0; index < i_charRangeArray.Length; index++)
                {
                    ranges[index * 2] = i_charRangeArray[index].Start;
                    ranges[index * 2 + 1] = i_charRangeArray[index].End;
                }
                IW_PATH_STATE pathState;
                IW_PATH_STATE* pathStatePointer = null;
                if (i_pathState != null)
                {
                    i_pathState.ToUnmanaged(&pathState);
                    pathStatePointer = &pathState;
                }
                IntPtr annotation;
                uint detailedErrorCode;
                // The text overload calls CreateMarkupAnnotationOnText, so the engine receives
                // text handles and ranges rather than quads, and there is no color argument.
                ushort errorCode = m_poDALVINIAPage->CreateMarkupAnnotationOnText((int)IwAnnotationType.AnnotationHighLight, editTexts, ranges, pathStatePointer, out annotation, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                result = new CIwDALVINIAHighlightAnnotation((DALVINIA.ICNPLHighlightAnnotation*)annotation);
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Makes a underline annotation on the page over quads.
        /// </summary>
        /// <param name="i_quadInfoArray">The quads marked.</param>
        /// <param name="i_pathState">Color of the annotation; null for the default.</param>
        /// <returns>The annotation.</returns>
        public unsafe CIwDALVINIAUnderlineAnnotation CreateUnderlineAnnotation(CIwQuadInfo[] i_quadInfoArray, CIwPathState i_pathState)
        {
            const string mname = "CIwDALVINIAPage.CreateUnderlineAnnotation";
            CIwDALVINIAUnderlineAnnotation result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                // No null check is made here; a null quad array throws from
                // CIwDALVINIAConvert.ToValues, as in the quad highlight.
                IW_PATH_STATE pathState;
                IW_PATH_STATE* pathStatePointer = null;
                if (i_pathState != null)
                {
                    i_pathState.ToUnmanaged(&pathState);
                    pathStatePointer = &pathState;
                }
                IntPtr annotation;
                uint detailedErrorCode;
                // The same call as the quad highlight, with AnnotationUnderline as the type and 0
                // in the color position.
                ushort errorCode = m_poDALVINIAPage->CreateMarkupAnnotation((int)IwAnnotationType.AnnotationUnderline, CIwDALVINIAConvert.ToValues(i_quadInfoArray), pathStatePointer, 0, out annotation, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                result = new CIwDALVINIAUnderlineAnnotation((DALVINIA.ICNPLUnderlineAnnotation*)annotation);
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Makes a underline annotation on the page over character ranges of text objects.
        /// </summary>
        /// <param name="i_editTextArray">The text objects (of the page's contents editor).</param>
        /// <param name="i_charRangeArray">One character range per text object.</param>
        /// <param name="i_pathState">Color of the annotation; null for the default.</param>
        /// <returns>The annotation.</returns>
        public unsafe CIwDALVINIAUnderlineAnnotation CreateUnderlineAnnotation(CIwDALVINIAEditText[] i_editTextArray, CIwCharRange[] i_charRangeArray, CIwPathState i_pathState)
        {
            const string mname = "CIwDALVINIAPage.CreateUnderlineAnnotation";
            CIwDALVINIAUnderlineAnnotation result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                // Both arrays are required, and the text array is named first.
                if (i_editTextArray == null || i_charRangeArray == null)
                {
                    throw new ArgumentNullException(i_editTextArray == null ? "i_editTextArray" : "i_charRangeArray");
                }
                // The text handles and the flattened start and end pairs are built the same way as
                // for the highlight over text.
                IntPtr[] editTexts = new IntPtr[i_editTextArray.Length];
                int[] ranges = new int[i_charRangeArray.Length * 2];
                for (int index = 0; index < editTexts.Length; index++)
                {
                    editTexts[index] = i_editTextArray[index].m_dalviniaEditObject;
                }
                for (int index = 0; index < i_charRangeArray.Length; index++)
                {
                    ranges[index * 2] = i_charRangeArray[index].Start;
                    ranges[index * 2 + 1] = i_charRangeArray[index].End;
                }
                IW_PATH_STATE pathState;
                IW_PATH_STATE* pathStatePointer = null;
                if (i_pathState != null)
                {
                    i_pathState.ToUnmanaged(&pathState);
                    pathStatePointer = &pathState;
                }
                IntPtr annotation;
                uint detailedErrorCode;
                // The same text call as the highlight, with AnnotationUnderline as the type.
                ushort errorCode = m_poDALVINIAPage->CreateMarkupAnnotationOnText((int)IwAnnotationType.AnnotationUnderline, editTexts, ranges, pathStatePointer, out annotation, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                result = new CIwDALVINIAUnderlineAnnotation((DALVINIA.ICNPLUnderlineAnnotation*)annotation);
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Makes a strikeout annotation on the page over quads.
        /// </summary>
        /// <param name="i_quadInfoArray">The quads marked.</param>
        /// <param name="i_pathState">Color of the annotation; null for the default.</param>
        /// <returns>The annotation.</returns>
        public unsafe CIwDALVINIAStrikeOutAnnotation CreateStrikeOutAnnotation(CIwQuadInfo[] i_quadInfoArray, CIwPathState i_pathState)
        {
            const string mname = "CIwDALVINIAPage.CreateStrikeOutAnnotation";
            CIwDALVINIAStrikeOutAnnotation result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                // No null check is made here; a null quad array throws from
                // CIwDALVINIAConvert.ToValues.
                IW_PATH_STATE pathState;
                IW_PATH_STATE* pathStatePointer = null;
                if (i_pathState != null)
                {
                    i_pathState.ToUnmanaged(&pathState);
                    pathStatePointer = &pathState;
                }
                IntPtr annotation;
                uint detailedErrorCode;
                // The same call as the quad highlight, with AnnotationStrikeOut as the type and 0
                // in the color position.
                ushort errorCode = m_poDALVINIAPage->CreateMarkupAnnotation((int)IwAnnotationType.AnnotationStrikeOut, CIwDALVINIAConvert.ToValues(i_quadInfoArray), pathStatePointer, 0, out annotation, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                result = new CIwDALVINIAStrikeOutAnnotation((DALVINIA.ICNPLStrikeOutAnnotation*)annotation);
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Makes a strikeout annotation on the page over character ranges of text objects.
        /// </summary>
        /// <param name="i_editTextArray">The text objects (of the page's contents editor).</param>
        /// <param name="i_charRangeArray">One character range per text object.</param>
        /// <param name="i_pathState">Color of the annotation; null for the default.</param>
        /// <returns>The annotation.</returns>
        public unsafe CIwDALVINIAStrikeOutAnnotation CreateStrikeOutAnnotation(CIwDALVINIAEditText[] i_editTextArray, CIwCharRange[] i_charRangeArray, CIwPathState i_pathState)
        {
            const string mname = "CIwDALVINIAPage.CreateStrikeOutAnnotation";
            CIwDALVINIAStrikeOutAnnotation result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                // Both arrays are required, and the text array is named first.
                if (i_editTextArray == null || i_charRangeArray == null)
                {
                    throw new ArgumentNullException(i_editTextArray == null ? "i_editTextArray" : "i_charRangeArray");
                }
                // The text handles and the start and end pairs are built the same way as for the
                // highlight over text.
                IntPtr[] editTexts = new IntPtr[i_editTextArray.Length];
                int[] ranges = new int[i_charRangeArray.Length * 2];
                for (int index = 0; index < editTexts.Length; index++)
                {
                    editTexts[index] = i_editTextArray[index].m_dalviniaEditObject;
                }
                for (int index = 0; index < i_charRangeArray.Length; index++)
                {
                    ranges[index * 2] = i_charRangeArray[index].Start;
                    ranges[index * 2 + 1] = i_charRangeArray[index].End;
                }
                IW_PATH_STATE pathState;
                IW_PATH_STATE* pathStatePointer = null;
                if (i_pathState != null)
                {
                    i_pathState.ToUnmanaged(&pathState);
                    pathStatePointer = &pathState;
                }
                IntPtr annotation;
                uint detailedErrorCode;
                // The same text call as the highlight, with AnnotationStrikeOut as the type.
                ushort errorCode = m_poDALVINIAPage->CreateMarkupAnnotationOnText((int)IwAnnotationType.AnnotationStrikeOut, editTexts, ranges, pathStatePointer, out annotation, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                result = new CIwDALVINIAStrikeOutAnnotation((DALVINIA.ICNPLStrikeOutAnnotation*)annotation);
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Makes a squiggly annotation on the page over quads.
        /// </summary>
        /// <param name="i_quadInfoArray">The quads marked.</param>
        /// <param name="i_pathState">Color of the annotation; null for the default.</param>
        /// <returns>The annotation.</returns>
        public unsafe CIwDALVINIASquigglyAnnotation CreateSquigglyAnnotation(CIwQuadInfo[] i_quadInfoArray, CIwPathState i_pathState)
        {
            const string mname = "CIwDALVINIAPage.CreateSquigglyAnnotation";
            CIwDALVINIASquigglyAnnotation result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                // No null check is made here; a null quad array throws from
                // CIwDALVINIAConvert.ToValues.
                IW_PATH_STATE pathState;
                IW_PATH_STATE* pathStatePointer = null;
                if (i_pathState != null)
                {
                    i_pathState.ToUnmanaged(&pathState);
                    pathStatePointer = &pathState;
                }
                IntPtr annotation;
                uint detailedErrorCode;
                // The same call as the quad highlight, with AnnotationSquiggly as the type and 0
                // in the color position.
                ushort errorCode = m_poDALVINIAPage->CreateMarkupAnnotation((int)IwAnnotationType.AnnotationSquiggly, CIwDALVINIAConvert.ToValues(i_quadInfoArray), pathStatePointer, 0, out annotation, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                result = new CIwDALVINIASquigglyAnnotation((DALVINIA.ICNPLSquigglyAnnotation*)annotation);
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Makes a redaction annotation on the page over quads.
        /// </summary>
        /// <param name="hDQuadArray">The quads to redact.</param>
        /// <param name="i_RedactColor">Color (0xRRGGBB) the redacted area is filled with.</param>
        /// <returns>The annotation.</returns>
        public unsafe CIwDALVINIARedactAnnotation CreateRedactAnnotation(CIwDQuad[] hDQuadArray, int i_RedactColor)
        {
            const string mname = "CIwDALVINIAPage.CreateRedactAnnotation";
            CIwDALVINIARedactAnnotation result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                IntPtr annotation;
                uint detailedErrorCode;
                // Redaction takes plain quads, so ToValues(CIwDQuad[]) throws for a null array or
                // element. No path state is passed, and the color is cast to uint keeping its
                // bits, so 0xFF0000 reaches the engine as 0xFF0000.
                ushort errorCode = m_poDALVINIAPage->CreateMarkupAnnotation((int)IwAnnotationType.AnnotationRedact, CIwDALVINIAConvert.ToValues(hDQuadArray), null, (uint)i_RedactColor, out annotation, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                // The result is cast to the redaction class because the redact type was requested.
                result = new CIwDALVINIARedactAnnotation((DALVINIA.ICNPLRedactAnnotation*)annotation);
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Adds the annotations last copied or cut in the document to the page, moved by a displacement.
        /// </summary>
        /// <param name="i_displacementX">Horizontal displacement.</param>
        /// <param name="i_displacementY">Vertical displacement.</param>
        /// <returns>The annotations added.</returns>
        public unsafe CIwDALVINIAAnnotation[] PasteAnnotation(IW_DALVINIA_FIXED i_displacementX, IW_DALVINIA_FIXED i_displacementY)
        {
            const string mname = "CIwDALVINIAPage.PasteAnnotation";
            CIwDALVINIAAnnotation[] result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                IntPtr[] annotations;
                uint detailedErrorCode;
                // IntPtr.Zero as the source document makes the engine paste the annotations last
                // copied or cut in this page's own document.
                ushort errorCode = m_poDALVINIAPage->PasteAnnotation(i_displacementX, i_displacementY, IntPtr.Zero, out annotations, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                // There is one wrapper per returned pointer, in the engine's order, and each
                // wrapper's class follows its annotation's type through FromUnmanaged.
                result = new CIwDALVINIAAnnotation[annotations.Length];
                for (int index = 0; index < annotations.Length; index++)
                {
                    result[index] = CIwDALVINIAAnnotation.FromUnmanaged(annotations[index]);
                }
            }
            finally
            {
                // The cast to object logs the array as a single argument; without it, the array
                // would itself become the params list of the log call.
                s_logger.LogFunctionEnd(mname, "Return = {0}", (object)result);
            }
            return result;
        }

        /// <summary>
        /// Adds the annotations last copied or cut in another document to the page, moved by a displacement.
        /// </summary>
        /// <param name="i_displacementX">Horizontal displacement.</param>
        /// <param name="i_displacementY">Vertical displacement.</param>
        /// <param name="i_sourceDocument">The document they were copied from.</param>
        /// <returns>The annotations added.</returns>
        public unsafe CIwDALVINIAAnnotation[] PasteAnnotation(IW_DALVINIA_FIXED i_displacementX, IW_DALVINIA_FIXED i_displacementY, CIwDALVINIADocument i_sourceDocument)
        {
            const string mname = "CIwDALVINIAPage.PasteAnnotation";
            CIwDALVINIAAnnotation[] result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                // The source document is required; passing IntPtr.Zero is only possible through
                // the other overload.
                if (i_sourceDocument == null)
                {
                    throw new ArgumentNullException("i_sourceDocument");
                }
                IntPtr[] annotations;
                uint detailedErrorCode;
                // The source crosses as its unmanaged document pointer. It must be the document
                // the annotations were copied or cut in.
                ushort errorCode = m_poDALVINIAPage->PasteAnnotation(i_displacementX, i_displacementY, i_sourceDocument.p_m_dalviniaDocument, out annotations, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                result = new CIwDALVINIAAnnotation[annotations.Length];
                for (int index = 0; index < annotations.Length; index++)
                {
                    // Each wrapper's class follows its annotation's type, as in the other
                    // overload.
                    result[index] = CIwDALVINIAAnnotation.FromUnmanaged(annotations[index]);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", (object)result);
            }
            return result;
        }

        /// <summary>
        /// Gets the contents editor of the page: the objects it makes are written to the page as content of their own.
        /// </summary>
        /// <param name="io_patternMatchingOption">How text objects are matched.</param>
        /// <returns>The editor.</returns>
        public unsafe CIwDALVINIAContentsEditor GetContentsEditor(ref IwPatternMatchingOption io_patternMatchingOption)
        {
            const string mname = "CIwDALVINIAPage.GetContentsEditor";
            CIwDALVINIAContentsEditor result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                // The enum is copied to an int for the by-reference call, because the engine takes
                // an int.
                int option = (int)io_patternMatchingOption;
                IntPtr editor;
                uint detailedErrorCode;
                ushort errorCode = m_poDALVINIAPage->GetContentsEditor(ref option, out editor, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                // The value the engine left in option is written back only after the error check,
                // so a failing call that throws leaves the caller's variable as it was.
                io_patternMatchingOption = (IwPatternMatchingOption)option;
                // Unlike the annotations, the editor is built from the IntPtr directly, with no
                // cast to an interface pointer.
                result = new CIwDALVINIAContentsEditor(editor);
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        #endregion Annotations and contents editor
    }
}
