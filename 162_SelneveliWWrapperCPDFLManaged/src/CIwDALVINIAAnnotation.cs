using System;
using Selnevel.iW.Wrapper.CPDFL.Common;
using System.Runtime.InteropServices;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
    #region Class CIwDALVINIAAnnotation
    /// <summary>
    /// Class CIwDALVINIAAnnotation
    /// </summary>
    public class CIwDALVINIAAnnotation
    {
        #region Member

        /// <summary>
        /// Logger instance
        /// </summary>
        private protected static CIwLogger s_logger = CIwLogManager.GetLogger("PDM");
        /// <summary>
        /// DALVINIAAnnotation instance
        /// </summary>
        private protected unsafe DALVINIA.ICNPLAnnotation* m_poDALVINIAAnnotation;

        #endregion Member

        #region Constructor/Destructor

        /// <summary>
        /// Constructor with the paramter.
        /// </summary>
        /// <param name="_poDALVINIAAnnotation">CNLPAnnotation object.</param>
        public unsafe CIwDALVINIAAnnotation(DALVINIA.ICNPLAnnotation* _poDALVINIAAnnotation)
        {
            // Same as the parameterless constructor plus Attach. A null pointer fails with
            // ArgumentNullException.
            const string mname = "CIwDALVINIAAnnotation.CIwDALVINIAAnnotation";
            try
            {
                object[] args = new object[1];
                // IntPtr only carries the address into the log arguments.
                args[0] = new IntPtr(_poDALVINIAAnnotation);
                s_logger.LogFunctionStart(mname, "Argument1 = {0}", args);

                Attach(_poDALVINIAAnnotation);

            }
            catch (ArgumentNullException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname);
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public unsafe CIwDALVINIAAnnotation()
        {
            // Subclass constructors run this one first, so the shared field is null before their
            // own Attach.
            m_poDALVINIAAnnotation = null;
            const string mname = "CIwDALVINIAAnnotation.CIwDALVINIAAnnotation";
            s_logger.LogFunctionStart(mname);
            s_logger.LogFunctionEnd(mname);
        }

        #endregion Constructor/Destructor

        #region Method

        /// <summary>
        /// The DALVINIAAnnotation attach method.
        /// </summary>
        /// <param name="_poDALVINIAAnnotation">DALVINIAAnnotation object.</param>
        public unsafe void Attach(DALVINIA.ICNPLAnnotation* _poDALVINIAAnnotation)
        {
            const string mname = "CIwDALVINIAAnnotation.Attach";

            try
            {
                object[] args = new object[1];
                args[0] = new IntPtr(_poDALVINIAAnnotation);
                s_logger.LogFunctionStart(mname, "Argument1 = {0}", args);

                // Null is checked first, so it gives ArgumentNullException even when a pointer is
                // already held.
                if (_poDALVINIAAnnotation == null)
                {
                    throw new ArgumentNullException("_poDALVINIAAnnotation");
                }

                // The field is shared with the stamp and popup subclasses, so a pointer attached
                // through any of their Attach methods blocks this one.
                if (m_poDALVINIAAnnotation != null)
                {
                    throw new InvalidOperationException();
                }

                m_poDALVINIAAnnotation = _poDALVINIAAnnotation;

            }
            finally
            {
                s_logger.LogFunctionEnd(mname);
            }
        }

        /// <summary>
        /// The detach method of CIwDALVINIAAnnotation.
        /// </summary>
        /// <returns>Unmanaged instance of CIwDALVINIAAnnotation.</returns>
        public unsafe DALVINIA.ICNPLAnnotation* Detach()
        {
            DALVINIA.ICNPLAnnotation* local;

            const string mname = "CIwDALVINIAAnnotation.Detach";
            // Stays null until the copy, so a failed Detach logs a zero return.
            local = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                // Protected so subclass Detach methods can reuse the same empty check.
                verifyAccessUnmanagedInstance();

                local = m_poDALVINIAAnnotation;

                // The caller now owns the pointer, and the wrapper can be attached again.
                m_poDALVINIAAnnotation = null;
            }
            finally
            {
                object[] args = new object[1];
                args[0] = new IntPtr(local);
                s_logger.LogFunctionEnd(mname, "Return = {0}", args);
            }
            return local;
        }

        /// <summary>
        /// Gets the unmanaged pointer.
        /// </summary>
        public unsafe DALVINIA.ICNPLAnnotation* p_m_dalviniaAnnotation
        {
            // Returns the same pointer as ToUnmanaged. Reading it does not detach, and it is null
            // when nothing is attached.
            get { return m_poDALVINIAAnnotation; }
        }

        /// <summary>
        /// Method to convert the object into unmanaged pointer.
        /// </summary>
        /// <returns></returns>
        public unsafe DALVINIA.ICNPLAnnotation* ToUnmanaged()
        {
            // Does not clear the field; the wrapper still holds the pointer afterwards.
            return m_poDALVINIAAnnotation;
        }

        /// <summary>
        /// Method to verify the instance.
        /// </summary>
        protected unsafe void verifyAccessUnmanagedInstance()
        {
            try
            {
                if (m_poDALVINIAAnnotation == null)
                {
                    throw new InvalidOperationException();
                }

            }
            finally
            {
            }
        }

        /// <summary>
        /// Method to throw the DALVINIA Error.
        /// </summary>
        /// <param name="i_errorCode">The error code</param>
        /// <param name="i_detailedErrorCode">Indicate the error code of detailed error code</param>
        protected static void throwDalviniaError(ushort i_errorCode, uint i_detailedErrorCode)
        {
            try
            {
                // Protected so subclasses can raise the same exception. It never returns normally.
                IwErrorCode error = (IwErrorCode)(i_errorCode);

                throw new CIwAPIException(error, i_detailedErrorCode);

            }
            finally
            {
            }
        }

        #region Annotation

        /// <summary>
        /// Gets the title (subject) of the annotation.
        /// </summary>
        /// <returns>The title; empty when the annotation has none.</returns>
        public unsafe string GetTitle()
        {
            const string mname = "CIwDALVINIAAnnotation.GetTitle";
            string result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode;
                ushort errorCode = m_poDALVINIAAnnotation->GetTitle(out result, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Sets the title (subject) of the annotation.
        /// </summary>
        /// <param name="i_annotationTitle">The title.</param>
        /// <returns>True when it was set.</returns>
        public unsafe bool SetTitle(string i_annotationTitle)
        {
            const string mname = "CIwDALVINIAAnnotation.SetTitle";
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode;
                ushort errorCode = m_poDALVINIAAnnotation->SetTitle(i_annotationTitle, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                result = true;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Gets the author of the annotation.
        /// </summary>
        /// <returns>The author; empty when the annotation has none.</returns>
        public unsafe string GetAuthor()
        {
            const string mname = "CIwDALVINIAAnnotation.GetAuthor";
            string result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode;
                ushort errorCode = m_poDALVINIAAnnotation->GetAuthor(out result, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Sets the author of the annotation.
        /// </summary>
        /// <param name="i_author">The author.</param>
        /// <returns>True when it was set.</returns>
        public unsafe bool SetAuthor(string i_author)
        {
            const string mname = "CIwDALVINIAAnnotation.SetAuthor";
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode;
                ushort errorCode = m_poDALVINIAAnnotation->SetAuthor(i_author, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                result = true;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Gets the rectangle of the annotation (PDF user space, top the greater y).
        /// </summary>
        /// <param name="o_left">Left.</param>
        /// <param name="o_top">Top.</param>
        /// <param name="o_right">Right.</param>
        /// <param name="o_bottom">Bottom.</param>
        /// <returns>True when it was got.</returns>
        public unsafe bool GetRect(ref IW_DALVINIA_FIXED o_left, ref IW_DALVINIA_FIXED o_top, ref IW_DALVINIA_FIXED o_right, ref IW_DALVINIA_FIXED o_bottom)
        {
            const string mname = "CIwDALVINIAAnnotation.GetRect";
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                int left, top, right, bottom;
                uint detailedErrorCode;
                ushort errorCode = m_poDALVINIAAnnotation->GetRect(out left, out top, out right, out bottom, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                o_left = left;
                o_top = top;
                o_right = right;
                o_bottom = bottom;
                result = true;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Gives the annotation a new rectangle; its points (line, vertices, quads, ink) scale with it.
        /// </summary>
        /// <param name="i_fxLeft">Left.</param>
        /// <param name="i_fxTop">Top.</param>
        /// <param name="i_fxRight">Right.</param>
        /// <param name="i_fxBottom">Bottom.</param>
        /// <returns>True when it was set.</returns>
        public unsafe bool SetRect(IW_DALVINIA_FIXED i_fxLeft, IW_DALVINIA_FIXED i_fxTop, IW_DALVINIA_FIXED i_fxRight, IW_DALVINIA_FIXED i_fxBottom)
        {
            const string mname = "CIwDALVINIAAnnotation.SetRect";
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode;
                ushort errorCode = m_poDALVINIAAnnotation->SetRect(i_fxLeft, i_fxTop, i_fxRight, i_fxBottom, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                result = true;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Moves one corner of the rectangle to a point; the opposite corner stays.
        /// </summary>
        /// <param name="i_ptPosition">The new place of the corner.</param>
        /// <param name="i_eCorner">The corner.</param>
        /// <returns>True when it was resized.</returns>
        public unsafe bool ResizeRect(CIwDALVINIAFixedPoint i_ptPosition, IwCorner i_eCorner)
        {
            const string mname = "CIwDALVINIAAnnotation.ResizeRect";
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                if (i_ptPosition == null)
                {
                    throw new ArgumentNullException("i_ptPosition");
                }
                IW_DALVINIA_FIXED_POINT point;
                i_ptPosition.ToUnmanaged(&point);
                uint detailedErrorCode;
                ushort errorCode = m_poDALVINIAAnnotation->ResizeRect(&point, (int)i_eCorner, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                result = true;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Gets the type of the annotation (it hides Object.GetType: callers ask the annotation type).
        /// </summary>
        /// <returns>The annotation type.</returns>
        public new unsafe IwAnnotationType GetType()
        {
            const string mname = "CIwDALVINIAAnnotation.GetType";
            IwAnnotationType result = IwAnnotationType.AnnotationUnknown;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                int type;
                uint detailedErrorCode;
                ushort errorCode = m_poDALVINIAAnnotation->GetType(out type, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                result = (IwAnnotationType)type;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Gets the creation date of the annotation.
        /// </summary>
        /// <param name="o_date">Filled with the date.</param>
        /// <returns>True when it was got; the engine error DalviniaErrorNoValue when the annotation has none.</returns>
        public unsafe bool GetCreationDate(ref CIwDate o_date)
        {
            const string mname = "CIwDALVINIAAnnotation.GetCreationDate";
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                IW_DATE date;
                uint detailedErrorCode;
                ushort errorCode = m_poDALVINIAAnnotation->GetCreationDate(&date, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                if (o_date == null)
                {
                    o_date = new CIwDate();
                }
                o_date.FromUnmanaged(&date);
                result = true;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Gets the date of the last change of the annotation.
        /// </summary>
        /// <param name="o_date">Filled with the date.</param>
        /// <returns>True when it was got; the engine error DalviniaErrorNoValue when the annotation has none.</returns>
        public unsafe bool GetModifiedDate(ref CIwDate o_date)
        {
            const string mname = "CIwDALVINIAAnnotation.GetModifiedDate";
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                IW_DATE date;
                uint detailedErrorCode;
                ushort errorCode = m_poDALVINIAAnnotation->GetModifiedDate(&date, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                if (o_date == null)
                {
                    o_date = new CIwDate();
                }
                o_date.FromUnmanaged(&date);
                result = true;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Sets the date of the last change of the annotation.
        /// </summary>
        /// <param name="i_Date">The date.</param>
        public unsafe void SetModifiedDate(CIwDate i_Date)
        {
            const string mname = "CIwDALVINIAAnnotation.SetModifiedDate";
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                if (i_Date == null)
                {
                    throw new ArgumentNullException("i_Date");
                }
                IW_DATE date;
                i_Date.ToUnmanaged(&date);
                try
                {
                    uint detailedErrorCode;
                    ushort errorCode = m_poDALVINIAAnnotation->SetModifiedDate(&date, out detailedErrorCode);
                    if (errorCode != 0)
                    {
                        throwDalviniaError(errorCode, detailedErrorCode);
                    }
                }
                finally
                {
                    CIwDate.ReleaseUnmanaged(&date);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(mname);
            }
        }

        /// <summary>
        /// Moves the annotation (with its points) by a displacement.
        /// </summary>
        /// <param name="i_displacementX">Horizontal displacement.</param>
        /// <param name="i_displacementY">Vertical displacement.</param>
        /// <returns>True when it was moved.</returns>
        public unsafe bool MoveAnnotation(IW_DALVINIA_FIXED i_displacementX, IW_DALVINIA_FIXED i_displacementY)
        {
            const string mname = "CIwDALVINIAAnnotation.MoveAnnotation";
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode;
                ushort errorCode = m_poDALVINIAAnnotation->MoveAnnotation(i_displacementX, i_displacementY, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                result = true;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Keeps the application's private data with the annotation.
        /// </summary>
        /// <param name="i_privateData">The data.</param>
        /// <returns>True when it was set.</returns>
        public unsafe bool SetPrivateData(string i_privateData)
        {
            const string mname = "CIwDALVINIAAnnotation.SetPrivateData";
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode;
                ushort errorCode = m_poDALVINIAAnnotation->SetPrivateData(i_privateData, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                result = true;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Gets the application's private data kept with the annotation.
        /// </summary>
        /// <returns>The data; empty when there is none.</returns>
        public unsafe string GetPrivateData()
        {
            const string mname = "CIwDALVINIAAnnotation.GetPrivateData";
            string result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode;
                ushort errorCode = m_poDALVINIAAnnotation->GetPrivateData(out result, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Gets the drawing state (colors, line, transparency) of the annotation.
        /// </summary>
        /// <param name="i_getStateFlag">The members asked for.</param>
        /// <param name="o_pathState">Filled with the state; its ValidStateFlag names the members got.</param>
        /// <returns>True when it was got.</returns>
        public unsafe bool GetPathState(IwValidPathStateFlag i_getStateFlag, ref CIwPathState o_pathState)
        {
            const string mname = "CIwDALVINIAAnnotation.GetPathState";
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                IW_PATH_STATE pathState;
                uint detailedErrorCode;
                ushort errorCode = m_poDALVINIAAnnotation->GetPathState((uint)i_getStateFlag, &pathState, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                if (o_pathState == null)
                {
                    o_pathState = new CIwPathState();
                }
                o_pathState.FromUnmanaged(&pathState);
                result = true;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Sets the members of the drawing state that a path state marks valid.
        /// </summary>
        /// <param name="i_pathState">The state.</param>
        /// <returns>True when it was set.</returns>
        public unsafe bool SetPathState(CIwPathState i_pathState)
        {
            const string mname = "CIwDALVINIAAnnotation.SetPathState";
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                if (i_pathState == null)
                {
                    throw new ArgumentNullException("i_pathState");
                }
                IW_PATH_STATE pathState;
                i_pathState.ToUnmanaged(&pathState);
                uint detailedErrorCode;
                ushort errorCode = m_poDALVINIAAnnotation->SetPathState(&pathState, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                result = true;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Gets the popup of the annotation.
        /// </summary>
        /// <returns>The popup; null when the annotation has none.</returns>
        public unsafe CIwDALVINIAPopupAnnotation GetPopup()
        {
            const string mname = "CIwDALVINIAAnnotation.GetPopup";
            CIwDALVINIAPopupAnnotation result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                IntPtr popup;
                uint detailedErrorCode;
                ushort errorCode = m_poDALVINIAAnnotation->GetPopup(out popup, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                if (popup != IntPtr.Zero)
                {
                    result = new CIwDALVINIAPopupAnnotation((DALVINIA.ICNPLPopupAnnotation*)popup);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Tells whether a point lies on the annotation, within a margin.
        /// </summary>
        /// <param name="i_positionX">X of the point.</param>
        /// <param name="i_positionY">Y of the point.</param>
        /// <param name="i_margin">Margin around the rectangle.</param>
        /// <returns>True when it does.</returns>
        public unsafe bool IsHit(IW_DALVINIA_FIXED i_positionX, IW_DALVINIA_FIXED i_positionY, IW_DALVINIA_FIXED i_margin)
        {
            const string mname = "CIwDALVINIAAnnotation.IsHit";
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                int hit;
                uint detailedErrorCode;
                ushort errorCode = m_poDALVINIAAnnotation->IsHit(i_positionX, i_positionY, i_margin, out hit, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                result = hit != 0;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Tells whether the annotation overlaps a rectangle.
        /// </summary>
        /// <param name="i_left">Left.</param>
        /// <param name="i_top">Top.</param>
        /// <param name="i_right">Right.</param>
        /// <param name="i_bottom">Bottom.</param>
        /// <returns>True when it does.</returns>
        public unsafe bool IsHit(IW_DALVINIA_FIXED i_left, IW_DALVINIA_FIXED i_top, IW_DALVINIA_FIXED i_right, IW_DALVINIA_FIXED i_bottom)
        {
            const string mname = "CIwDALVINIAAnnotation.IsHit";
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                int hit;
                uint detailedErrorCode;
                ushort errorCode = m_poDALVINIAAnnotation->IsHitRect(i_left, i_top, i_right, i_bottom, out hit, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                result = hit != 0;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Gets the bezier points of a cloudy border: per bump its start and two control points, then the end point.
        /// </summary>
        /// <returns>The points; empty when the border is not cloudy.</returns>
        public unsafe CIwDALVINIAFixedPoint[] GetCloudBezierPoints()
        {
            const string mname = "CIwDALVINIAAnnotation.GetCloudBezierPoints";
            CIwDALVINIAFixedPoint[] result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                int[] points;
                uint detailedErrorCode;
                ushort errorCode = m_poDALVINIAAnnotation->GetCloudBezierPoints(out points, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                result = CIwDALVINIAConvert.ToPoints(points);
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", (object)result);
            }
            return result;
        }

        /// <summary>
        /// Tells whether an edit command may be used on the annotation (read-only and locked annotations refuse some).
        /// </summary>
        /// <param name="i_eCommand">The command.</param>
        /// <param name="o_canEdit">Set to whether it may.</param>
        public unsafe void CanEdit(IwEditAnnotationCommand i_eCommand, ref bool o_canEdit)
        {
            const string mname = "CIwDALVINIAAnnotation.CanEdit";
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                int canEdit;
                uint detailedErrorCode;
                ushort errorCode = m_poDALVINIAAnnotation->CanEdit((int)i_eCommand, out canEdit, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                o_canEdit = canEdit != 0;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname);
            }
        }

        /// <summary>
        /// Gets the index of the annotation in its page's annotations.
        /// </summary>
        /// <param name="o_index">Set to the index.</param>
        public unsafe void GetIndex(ref uint o_index)
        {
            const string mname = "CIwDALVINIAAnnotation.GetIndex";
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                uint index;
                uint detailedErrorCode;
                ushort errorCode = m_poDALVINIAAnnotation->GetIndex(out index, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                o_index = index;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname);
            }
        }

        /// <summary>
        /// Gets the rotation of the annotation in degrees.
        /// </summary>
        /// <param name="o_rotateAngle">Set to the angle.</param>
        public unsafe void GetRotate(ref int o_rotateAngle)
        {
            const string mname = "CIwDALVINIAAnnotation.GetRotate";
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                int angle;
                uint detailedErrorCode;
                ushort errorCode = m_poDALVINIAAnnotation->GetRotate(out angle, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                o_rotateAngle = angle;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname);
            }
        }

        /// <summary>
        /// Sets the rotation of the annotation in degrees (a multiple of 90).
        /// </summary>
        /// <param name="i_rotateAngle">The angle.</param>
        public unsafe void SetRotate(int i_rotateAngle)
        {
            const string mname = "CIwDALVINIAAnnotation.SetRotate";
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode;
                ushort errorCode = m_poDALVINIAAnnotation->SetRotate(i_rotateAngle, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(mname);
            }
        }

        /// <summary>
        /// Gets the states of the runs of characters of the annotation text from i_startIndex to i_endIndex (-1: to the end).
        /// </summary>
        /// <param name="i_getStateFlag">The members asked for.</param>
        /// <param name="i_startIndex">First character.</param>
        /// <param name="i_endIndex">Last character, -1 for the end.</param>
        /// <returns>One state per run; ValidStateFlag names the members asked for.</returns>
        public unsafe CIwCharState[] GetCharState(IwValidCharStateFlag i_getStateFlag, int i_startIndex, int i_endIndex)
        {
            const string mname = "CIwDALVINIAAnnotation.GetCharState";
            CIwCharState[] result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                IntPtr states;
                int count;
                uint detailedErrorCode;
                ushort errorCode = m_poDALVINIAAnnotation->GetCharState((uint)i_getStateFlag, i_startIndex, i_endIndex, out states, out count, out detailedErrorCode);
                try
                {
                    if (errorCode != 0)
                    {
                        throwDalviniaError(errorCode, detailedErrorCode);
                    }
                    result = CIwDALVINIAConvert.ToCharStates(states, count);
                }
                finally
                {
                    Marshal.FreeHGlobal(states);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", (object)result);
            }
            return result;
        }

        /// <summary>
        /// Gets the text of the annotation.
        /// </summary>
        /// <returns>The text; empty when it has none.</returns>
        public unsafe string GetString()
        {
            const string mname = "CIwDALVINIAAnnotation.GetString";
            string result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode;
                ushort errorCode = m_poDALVINIAAnnotation->GetString(out result, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Sets the text of the annotation (the parts become lines) and the states of its runs of characters.
        /// </summary>
        /// <param name="i_textArray">The text parts.</param>
        /// <param name="i_charStateArray">States of the runs (start and end index each); null for the defaults.</param>
        public unsafe void SetProperty(string[] i_textArray, CIwCharState[] i_charStateArray)
        {
            const string mname = "CIwDALVINIAAnnotation.SetProperty";
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                IntPtr states = CIwDALVINIAConvert.ToUnmanaged(i_charStateArray);
                try
                {
                    uint detailedErrorCode;
                    ushort errorCode = m_poDALVINIAAnnotation->SetProperty(i_textArray, (void*)states, i_charStateArray == null ? 0 : i_charStateArray.Length, out detailedErrorCode);
                    if (errorCode != 0)
                    {
                        throwDalviniaError(errorCode, detailedErrorCode);
                    }
                }
                finally
                {
                    CIwDALVINIAConvert.Release(states, i_charStateArray);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(mname);
            }
        }

        /// <summary>
        /// Gets the indexes (in the page's annotations) of the group the annotation is in, the group's parent first.
        /// </summary>
        /// <returns>The indexes; empty when the annotation is in no group.</returns>
        public unsafe uint[] GetGroupIndex()
        {
            const string mname = "CIwDALVINIAAnnotation.GetGroupIndex";
            uint[] result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode;
                ushort errorCode = m_poDALVINIAAnnotation->GetGroupIndex(out result, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Gets the parent of the annotation's group.
        /// </summary>
        /// <param name="o_existParent">Set to whether the annotation is a member of a group.</param>
        /// <param name="o_parentIndex">Set to the parent's index.</param>
        public unsafe void GetGroupParent(ref bool o_existParent, ref uint o_parentIndex)
        {
            const string mname = "CIwDALVINIAAnnotation.GetGroupParent";
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                int exists;
                uint parentIndex;
                uint detailedErrorCode;
                ushort errorCode = m_poDALVINIAAnnotation->GetGroupParent(out exists, out parentIndex, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                o_existParent = exists != 0;
                o_parentIndex = parentIndex;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname);
            }
        }

        /// <summary>
        /// Gets the ID of the annotation, unique while the engine runs (see CIwDALVINIAPage.GetAnnotationByID).
        /// </summary>
        /// <returns>The ID.</returns>
        public unsafe uint GetAnnotationID()
        {
            const string mname = "CIwDALVINIAAnnotation.GetAnnotationID";
            uint result = 0;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode;
                ushort errorCode = m_poDALVINIAAnnotation->GetAnnotationID(out result, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Makes the wrapper of an engine annotation: the class of its type (stamp, free text, line, ...), the base class for others.
        /// </summary>
        /// <param name="i_annotation">The engine annotation (ICNPLAnnotation*).</param>
        /// <returns>The wrapper; null for a zero pointer.</returns>
        internal static unsafe CIwDALVINIAAnnotation FromUnmanaged(IntPtr i_annotation)
        {
            const string mname = "CIwDALVINIAAnnotation.FromUnmanaged";
            CIwDALVINIAAnnotation result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                if (i_annotation == IntPtr.Zero)
                {
                    return result;
                }
                DALVINIA.ICNPLAnnotation* annotation = (DALVINIA.ICNPLAnnotation*)i_annotation;
                int type;
                uint detailedErrorCode;
                ushort errorCode = annotation->GetType(out type, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                switch ((IwAnnotationType)type)
                {
                    case IwAnnotationType.AnnotationPopup: result = new CIwDALVINIAPopupAnnotation((DALVINIA.ICNPLPopupAnnotation*)annotation); break;
                    case IwAnnotationType.AnnotationStamp: result = new CIwDALVINIAStampAnnotation((DALVINIA.ICNPLStampAnnotation*)annotation); break;
                    case IwAnnotationType.AnnotationText: result = new CIwDALVINIATextAnnotation((DALVINIA.ICNPLTextAnnotation*)annotation); break;
                    case IwAnnotationType.AnnotationLink: result = new CIwDALVINIALinkAnnotation((DALVINIA.ICNPLLinkAnnotation*)annotation); break;
                    case IwAnnotationType.AnnotationFreeText: result = new CIwDALVINIAFreeTextAnnotation((DALVINIA.ICNPLFreeTextAnnotation*)annotation); break;
                    case IwAnnotationType.AnnotationLine: result = new CIwDALVINIALineAnnotation((DALVINIA.ICNPLLineAnnotation*)annotation); break;
                    case IwAnnotationType.AnnotationSquare: result = new CIwDALVINIASquareAnnotation((DALVINIA.ICNPLSquareAnnotation*)annotation); break;
                    case IwAnnotationType.AnnotationCircle: result = new CIwDALVINIACircleAnnotation((DALVINIA.ICNPLCircleAnnotation*)annotation); break;
                    case IwAnnotationType.AnnotationHighLight: result = new CIwDALVINIAHighlightAnnotation((DALVINIA.ICNPLHighlightAnnotation*)annotation); break;
                    case IwAnnotationType.AnnotationUnderline: result = new CIwDALVINIAUnderlineAnnotation((DALVINIA.ICNPLUnderlineAnnotation*)annotation); break;
                    case IwAnnotationType.AnnotationStrikeOut: result = new CIwDALVINIAStrikeOutAnnotation((DALVINIA.ICNPLStrikeOutAnnotation*)annotation); break;
                    case IwAnnotationType.AnnotationPolygon: result = new CIwDALVINIAPolygonAnnotation((DALVINIA.ICNPLPolygonAnnotation*)annotation); break;
                    case IwAnnotationType.AnnotationPolyLine: result = new CIwDALVINIAPolylineAnnotation((DALVINIA.ICNPLPolylineAnnotation*)annotation); break;
                    case IwAnnotationType.AnnotationSquiggly: result = new CIwDALVINIASquigglyAnnotation((DALVINIA.ICNPLSquigglyAnnotation*)annotation); break;
                    case IwAnnotationType.AnnotationCaret: result = new CIwDALVINIACaretAnnotation((DALVINIA.ICNPLCaretAnnotation*)annotation); break;
                    case IwAnnotationType.AnnotationInk: result = new CIwDALVINIAInkAnnotation((DALVINIA.ICNPLInkAnnotation*)annotation); break;
                    case IwAnnotationType.AnnotationFileAttachment: result = new CIwDALVINIAFileAttachmentAnnotation((DALVINIA.ICNPLFileAttachmentAnnotation*)annotation); break;
                    case IwAnnotationType.AnnotationRedact: result = new CIwDALVINIARedactAnnotation((DALVINIA.ICNPLRedactAnnotation*)annotation); break;
                    default: result = new CIwDALVINIAAnnotation(annotation); break;
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        #endregion Annotation

        #endregion Method
    }
    #endregion Class CIwDALVINIAAnnotation
}
