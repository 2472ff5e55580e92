using System;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Wrapper.CPDFL.Common;

namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
    /// <summary>
    /// The base class of object classes for editing like drawing objects and link information.
    /// </summary>
    /// <remarks>
    /// <para>You cannot create a new object of this class. This class is inherited by the following seven classes:
    /// <list type="bullet">
    /// <item><see cref="CIwDALVINIAEditLine"/></item>
    /// <item><see cref="CIwDALVINIAEditRect"/></item>
    /// <item><see cref="CIwDALVINIAEditEllipse"/></item>
    /// <item><see cref="CIwDALVINIAEditImage"/></item>
    /// <item><see cref="CIwDALVINIAEditText"/></item>
    /// <item><see cref="CIwDALVINIAEditFragment"/></item>
    /// <item><see cref="CIwDALVINIAEditTextImage"/></item>
    /// </list>
    /// </para>
    /// <para>
    /// This class can be inherited by only the above-mentioned classes. 
    /// Therefore, do not define a new class that inherits this class. If you want to create, obtain, and delete an
    /// object, operate the <see cref="CIwDALVINIAEditObjectShelf"/> object tied in the PDF page as a document <see cref="CIwDALVINIADocument"/>
    /// object <see cref="CIwDALVINIAContentsEditor"/>.
    /// </para>
    /// </remarks>  
    public class CIwDALVINIAEditObject
    {
        #region internal member variable

        /// <summary>
        /// Internal, so derived classes in this assembly can read it. Zero means nothing is
        /// attached.
        /// </summary>
        internal IntPtr m_dalviniaEditObject;

        /// <summary>
        /// Derived classes declare their own s_logger, which hides this one inside their own code.
        /// </summary>
        internal static CIwLogger s_logger = CIwLogManager.GetLogger("PDM");

        #endregion

        #region public constructor and destructor

        /// <summary>
        /// <para>Constructor</para>
        /// </summary>
        /// <remarks>
        /// This constructor is internally used in the related classes of this product.
        /// You cannot use it from customer source code.
        /// </remarks>   
        public CIwDALVINIAEditObject(IntPtr i_dalviniaEditObject)
        {
            // Reset before Attach, which refuses a non-zero field.
            m_dalviniaEditObject = IntPtr.Zero;
            String funcName = null;
            Exception exception = null;
            ArgumentNullException nullException = null;
            try
            {
                funcName = "CIwDALVINIAEditObject.CIwDALVINIAEditObject";//(CIwDALVINIAEditObject of 'CIwDALVINIAEditObject')

                s_logger.LogFunctionStart(funcName, null, null);
                // Attach is not virtual, so this always runs the base version, even while
                // constructing a derived class.
                Attach(i_dalviniaEditObject);
            }
            catch (ArgumentNullException e)
            {
                nullException = e;
                throw nullException;
            }
            catch (Exception e)
            {
                exception = e;
                throw exception;
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, null, null);
            }
        }

        /// <summary>
        /// <para>Constructor</para>
        /// </summary>
        /// <remarks>
        /// This constructor is internally used in the related classes of this product.
        /// You cannot use it from customer source code.
        /// </remarks>   
        public CIwDALVINIAEditObject()
        {
            // Nothing is attached. Detach and verifyAccessUnmanagedInstance throw until Attach is
            // called.
            m_dalviniaEditObject = IntPtr.Zero;
            String funcName = null;

            funcName = "CIwDALVINIAEditObject.CIwDALVINIAEditObject";

            s_logger.LogFunctionStart(funcName, null, null);

            s_logger.LogFunctionEnd(funcName, null, null);
        }

        /// <summary>
        /// Constructor over the engine object pointer a subclass holds; a null pointer leaves the instance unattached, as
        /// the parameterless constructor does.
        /// </summary>
        /// <param name="i_dalviniaEditObject">The engine edit object, or null.</param>
        public unsafe CIwDALVINIAEditObject(DALVINIA.ICNPLEditObject* i_dalviniaEditObject)
        {
            m_dalviniaEditObject = IntPtr.Zero;
            String funcName = "CIwDALVINIAEditObject.CIwDALVINIAEditObject";
            try
            {
                s_logger.LogFunctionStart(funcName, "Argument1 = {0}", new IntPtr(i_dalviniaEditObject));
                if (i_dalviniaEditObject != null)
                {
                    Attach(new IntPtr(i_dalviniaEditObject));
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, null, null);
            }
        }

        #endregion

        #region public method

        /// <summary>
        /// <para>Acquires an unmanaged instance of the ICNPLEditObject interface.</para>
        /// </summary>
        /// <remarks>
        /// This method is internally used in the related classes of this product, and is not supposed
        /// to be called from the customer source code.
        /// </remarks>
        /// <exception cref="InvalidOperationException">
        /// This exception occurs if an instance of ICNPLEditObject already exists in this object.
        /// </exception>
        public void Attach(IntPtr i_attachEditObject)
        {
            String funcName = null;
            Exception exception = null;
            ArgumentNullException nullException = null;
            InvalidOperationException invalidOperationException = null;
            try
            {
                funcName = "CIwDALVINIAEditObject.Attach";//('Attach' of 'CIwDALVINIAEditObject')
                s_logger.LogFunctionStart(funcName, null, null);

                // A zero argument throws ArgumentNullException. An occupied field throws
                // InvalidOperationException and keeps the existing pointer.
                if (IntPtr.Zero != i_attachEditObject)
                {
                    if (IntPtr.Zero == m_dalviniaEditObject)
                    {
                        m_dalviniaEditObject = i_attachEditObject;
                    }
                    else
                    {
                        invalidOperationException = new InvalidOperationException();
                        throw invalidOperationException;
                    }
                }
                else
                {
                    nullException = new ArgumentNullException("i_attachEditObject");
                    throw nullException;
                }
            }
            catch (Exception e)
            {
                exception = e;
                throw exception;
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, null, null);
            }
        }

        /// <summary>
        /// <para>Releases the unmanaged instance of the ICNPLEditObject interface.</para>
        /// </summary>
        /// <remarks>
        /// This method is internally used in the related classes of this product, and is not supposed
        /// to be called from the customer source code.
        /// </remarks>
        /// <returns>An unmanaged instance of the ICNPLEditObject interface.</returns>  
        public IntPtr Detach()
        {
            String funcName = null;
            IntPtr dalviniaEditObject = IntPtr.Zero;
            Exception exception = null;
            InvalidOperationException invalidOperationException = null;

            try
            {

                funcName = "CIwDALVINIAEditObject.Detach";

                s_logger.LogFunctionStart(funcName, null, null);
                // With nothing attached, Detach throws InvalidOperationException rather than
                // returning zero.
                if (IntPtr.Zero != m_dalviniaEditObject)
                {
                    dalviniaEditObject = m_dalviniaEditObject;
                    // Clearing the field passes ownership of the pointer to the caller.
                    m_dalviniaEditObject = IntPtr.Zero;
                }
                else
                {
                    invalidOperationException = new InvalidOperationException();
                    throw invalidOperationException;
                }
                
            }
            catch (Exception e)    
            {
                exception = e;
                throw exception;
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, null, null);
            }
            return dalviniaEditObject;
        }


        #region Edit object

        /// <summary>
        /// Tells whether a point lies on the object, within a margin.
        /// </summary>
        /// <param name="i_xCoordinate">X of the point.</param>
        /// <param name="i_yCoordinate">Y of the point.</param>
        /// <param name="i_margin">Margin around the object.</param>
        /// <returns>True when it does.</returns>
        public unsafe bool IsHit(IW_DALVINIA_FIXED i_xCoordinate, IW_DALVINIA_FIXED i_yCoordinate, IW_DALVINIA_FIXED i_margin)
        {
            const string mname = "CIwDALVINIAEditObject.IsHit";
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                int hit;
                uint detailedErrorCode;
                ushort errorCode = ((DALVINIA.ICNPLEditObject*)m_dalviniaEditObject)->IsHit(i_xCoordinate, i_yCoordinate, i_margin, out hit, out detailedErrorCode);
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
        /// Gets the corners of the object (rotated with it).
        /// </summary>
        /// <param name="o_bbox">Filled with the corners.</param>
        public unsafe void GetBBox(ref CIwDQuad o_bbox)
        {
            const string mname = "CIwDALVINIAEditObject.GetBBox";
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                GetBBox(ref o_bbox, false);
            }
            finally
            {
                s_logger.LogFunctionEnd(mname);
            }
        }

        /// <summary>
        /// Gets the corners of the object (rotated with it), cut to its clip when asked.
        /// </summary>
        /// <param name="o_bbox">Filled with the corners.</param>
        /// <param name="i_includeClip">Whether the clip cuts the box.</param>
        public unsafe void GetBBox(ref CIwDQuad o_bbox, bool i_includeClip)
        {
            const string mname = "CIwDALVINIAEditObject.GetBBox";
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                IW_DQUAD quad;
                uint detailedErrorCode;
                ushort errorCode = ((DALVINIA.ICNPLEditObject*)m_dalviniaEditObject)->GetBBox(&quad, i_includeClip ? 1 : 0, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                if (o_bbox == null)
                {
                    o_bbox = new CIwDQuad();
                }
                o_bbox.FromUnmanaged(&quad);
            }
            finally
            {
                s_logger.LogFunctionEnd(mname);
            }
        }

        /// <summary>
        /// Gets the box around the object as drawn (rotated).
        /// </summary>
        /// <param name="o_left">Left.</param>
        /// <param name="o_top">Top.</param>
        /// <param name="o_right">Right.</param>
        /// <param name="o_bottom">Bottom.</param>
        /// <returns>True when it was got.</returns>
        public unsafe bool GetDBox(ref IW_DALVINIA_FIXED o_left, ref IW_DALVINIA_FIXED o_top, ref IW_DALVINIA_FIXED o_right, ref IW_DALVINIA_FIXED o_bottom)
        {
            const string mname = "CIwDALVINIAEditObject.GetDBox";
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                int left, top, right, bottom;
                uint detailedErrorCode;
                ushort errorCode = ((DALVINIA.ICNPLEditObject*)m_dalviniaEditObject)->GetDBox(out left, out top, out right, out bottom, out detailedErrorCode);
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
        /// Moves the object by a displacement.
        /// </summary>
        /// <param name="i_displacementX">Horizontal displacement.</param>
        /// <param name="i_displacementY">Vertical displacement.</param>
        /// <returns>True when it was moved.</returns>
        public unsafe bool MoveObject(IW_DALVINIA_FIXED i_displacementX, IW_DALVINIA_FIXED i_displacementY)
        {
            const string mname = "CIwDALVINIAEditObject.MoveObject";
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode;
                ushort errorCode = ((DALVINIA.ICNPLEditObject*)m_dalviniaEditObject)->MoveObject(i_displacementX, i_displacementY, out detailedErrorCode);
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
        /// Scales the object about a point.
        /// </summary>
        /// <param name="i_positionX">X of the point.</param>
        /// <param name="i_positionY">Y of the point.</param>
        /// <param name="i_zoomRate">Scale (1.0 keeps the size).</param>
        public unsafe void ZoomObject(IW_DALVINIA_FIXED i_positionX, IW_DALVINIA_FIXED i_positionY, IW_DALVINIA_FIXED i_zoomRate)
        {
            const string mname = "CIwDALVINIAEditObject.ZoomObject";
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode;
                ushort errorCode = ((DALVINIA.ICNPLEditObject*)m_dalviniaEditObject)->ZoomObject(i_positionX, i_positionY, i_zoomRate, out detailedErrorCode);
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
        /// Sets the rotation of the object in degrees, counterclockwise about its center.
        /// </summary>
        /// <param name="i_rotateAngle">The angle.</param>
        /// <returns>True when it was set.</returns>
        public unsafe bool SetRotate(IW_DALVINIA_FIXED i_rotateAngle)
        {
            const string mname = "CIwDALVINIAEditObject.SetRotate";
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode;
                ushort errorCode = ((DALVINIA.ICNPLEditObject*)m_dalviniaEditObject)->SetRotate(i_rotateAngle, out detailedErrorCode);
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
        /// Gets the rotation of the object in degrees.
        /// </summary>
        /// <param name="o_rotateAngle">Set to the angle.</param>
        /// <returns>True when it was got.</returns>
        public unsafe bool GetRotate(ref IW_DALVINIA_FIXED o_rotateAngle)
        {
            const string mname = "CIwDALVINIAEditObject.GetRotate";
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                int angle;
                uint detailedErrorCode;
                ushort errorCode = ((DALVINIA.ICNPLEditObject*)m_dalviniaEditObject)->GetRotate(out angle, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                o_rotateAngle = angle;
                result = true;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Gets the type of the object.
        /// </summary>
        /// <returns>The type.</returns>
        public unsafe IwEditObjectType GetObjectType()
        {
            const string mname = "CIwDALVINIAEditObject.GetObjectType";
            IwEditObjectType result = IwEditObjectType.Unknown;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                int type;
                uint detailedErrorCode;
                ushort errorCode = ((DALVINIA.ICNPLEditObject*)m_dalviniaEditObject)->GetObjectType(out type, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                result = (IwEditObjectType)type;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Gets the fill color (0xRRGGBB).
        /// </summary>
        /// <param name="o_fillColor">Set to the color.</param>
        public unsafe void GetFillColor(ref uint o_fillColor)
        {
            const string mname = "CIwDALVINIAEditObject.GetFillColor";
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                IW_PATH_STATE pathState;
                uint detailedErrorCode;
                ushort errorCode = ((DALVINIA.ICNPLEditObject*)m_dalviniaEditObject)->GetPathState(&pathState, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                CIwPathState state = new CIwPathState(&pathState);
                o_fillColor = (uint)state.FillColor;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname);
            }
        }

        /// <summary>
        /// Gets the line color (0xRRGGBB).
        /// </summary>
        /// <param name="o_lineColor">Set to the color.</param>
        public unsafe void GetLineColor(ref uint o_lineColor)
        {
            const string mname = "CIwDALVINIAEditObject.GetLineColor";
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                IW_PATH_STATE pathState;
                uint detailedErrorCode;
                ushort errorCode = ((DALVINIA.ICNPLEditObject*)m_dalviniaEditObject)->GetPathState(&pathState, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                CIwPathState state = new CIwPathState(&pathState);
                o_lineColor = (uint)state.LineColor;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname);
            }
        }

        /// <summary>
        /// Gets the line style.
        /// </summary>
        /// <param name="o_lineStyle">Set to the style.</param>
        public unsafe void GetLineStyle(ref IwLineStyle o_lineStyle)
        {
            const string mname = "CIwDALVINIAEditObject.GetLineStyle";
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                IW_PATH_STATE pathState;
                uint detailedErrorCode;
                ushort errorCode = ((DALVINIA.ICNPLEditObject*)m_dalviniaEditObject)->GetPathState(&pathState, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                CIwPathState state = new CIwPathState(&pathState);
                o_lineStyle = state.LineStyle;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname);
            }
        }

        /// <summary>
        /// Gets the opacity of filling and stroking (1.0 opaque) and the blend mode.
        /// </summary>
        /// <param name="o_transFill">Set to the fill opacity.</param>
        /// <param name="o_transStroke">Set to the stroke opacity.</param>
        /// <param name="o_blendMode">Set to the blend mode.</param>
        public unsafe void GetTransparency(ref IW_DALVINIA_FIXED o_transFill, ref IW_DALVINIA_FIXED o_transStroke, ref IwBlendMode o_blendMode)
        {
            const string mname = "CIwDALVINIAEditObject.GetTransparency";
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                IW_PATH_STATE pathState;
                uint detailedErrorCode;
                ushort errorCode = ((DALVINIA.ICNPLEditObject*)m_dalviniaEditObject)->GetPathState(&pathState, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                CIwPathState state = new CIwPathState(&pathState);
                o_transFill = state.fxTransFill;
                o_transStroke = state.fxTransStroke;
                o_blendMode = state.TransBlendMode;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname);
            }
        }

        /// <summary>
        /// Gets the line width.
        /// </summary>
        /// <param name="o_lineWidth">Set to the width.</param>
        public unsafe void GetLineWidth(ref IW_DALVINIA_FIXED o_lineWidth)
        {
            const string mname = "CIwDALVINIAEditObject.GetLineWidth";
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                IW_PATH_STATE pathState;
                uint detailedErrorCode;
                ushort errorCode = ((DALVINIA.ICNPLEditObject*)m_dalviniaEditObject)->GetPathState(&pathState, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                CIwPathState state = new CIwPathState(&pathState);
                o_lineWidth = state.LineWidth;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname);
            }
        }

        /// <summary>
        /// Gets how the object is drawn (stroked, filled).
        /// </summary>
        /// <param name="o_drawingMode">Set to the mode.</param>
        public unsafe void GetDrawingMode(ref IwDrawingMode o_drawingMode)
        {
            const string mname = "CIwDALVINIAEditObject.GetDrawingMode";
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                IW_PATH_STATE pathState;
                uint detailedErrorCode;
                ushort errorCode = ((DALVINIA.ICNPLEditObject*)m_dalviniaEditObject)->GetPathState(&pathState, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                CIwPathState state = new CIwPathState(&pathState);
                o_drawingMode = (IwDrawingMode)state.DrawingMode;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname);
            }
        }

        /// <summary>
        /// Sets the fill color (0xRRGGBB).
        /// </summary>
        /// <param name="i_fillColor">The color.</param>
        public unsafe void SetFillColor(uint i_fillColor)
        {
            const string mname = "CIwDALVINIAEditObject.SetFillColor";
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                CIwPathState state = new CIwPathState();
                state.ValidStateFlag = (int)(IwValidPathStateFlag.ValidPathState_FillColor);
                state.FillColor = (int)i_fillColor;
                IW_PATH_STATE pathState;
                state.ToUnmanaged(&pathState);
                uint detailedErrorCode;
                ushort errorCode = ((DALVINIA.ICNPLEditObject*)m_dalviniaEditObject)->SetPathState(&pathState, out detailedErrorCode);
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
        /// Sets the line color (0xRRGGBB).
        /// </summary>
        /// <param name="i_lineColor">The color.</param>
        public unsafe void SetLineColor(uint i_lineColor)
        {
            const string mname = "CIwDALVINIAEditObject.SetLineColor";
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                CIwPathState state = new CIwPathState();
                state.ValidStateFlag = (int)(IwValidPathStateFlag.ValidPathState_LineColor);
                state.LineColor = (int)i_lineColor;
                IW_PATH_STATE pathState;
                state.ToUnmanaged(&pathState);
                uint detailedErrorCode;
                ushort errorCode = ((DALVINIA.ICNPLEditObject*)m_dalviniaEditObject)->SetPathState(&pathState, out detailedErrorCode);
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
        /// Sets the line style.
        /// </summary>
        /// <param name="i_lineStyle">The style.</param>
        public unsafe void SetLineStyle(IwLineStyle i_lineStyle)
        {
            const string mname = "CIwDALVINIAEditObject.SetLineStyle";
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                CIwPathState state = new CIwPathState();
                state.ValidStateFlag = (int)(IwValidPathStateFlag.ValidPathState_LineStyle);
                state.LineStyle = i_lineStyle;
                IW_PATH_STATE pathState;
                state.ToUnmanaged(&pathState);
                uint detailedErrorCode;
                ushort errorCode = ((DALVINIA.ICNPLEditObject*)m_dalviniaEditObject)->SetPathState(&pathState, out detailedErrorCode);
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
        /// Sets the line width.
        /// </summary>
        /// <param name="i_lineWidth">The width.</param>
        public unsafe void SetLineWidth(IW_DALVINIA_FIXED i_lineWidth)
        {
            const string mname = "CIwDALVINIAEditObject.SetLineWidth";
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                CIwPathState state = new CIwPathState();
                state.ValidStateFlag = (int)(IwValidPathStateFlag.ValidPathState_LineWidth);
                state.LineWidth = i_lineWidth;
                IW_PATH_STATE pathState;
                state.ToUnmanaged(&pathState);
                uint detailedErrorCode;
                ushort errorCode = ((DALVINIA.ICNPLEditObject*)m_dalviniaEditObject)->SetPathState(&pathState, out detailedErrorCode);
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
        /// Sets the opacity of filling and stroking (1.0 opaque) and the blend mode.
        /// </summary>
        /// <param name="i_transFill">Fill opacity.</param>
        /// <param name="i_transStroke">Stroke opacity.</param>
        /// <param name="i_blendMode">Blend mode.</param>
        public unsafe void SetTransparency(IW_DALVINIA_FIXED i_transFill, IW_DALVINIA_FIXED i_transStroke, IwBlendMode i_blendMode)
        {
            const string mname = "CIwDALVINIAEditObject.SetTransparency";
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                CIwPathState state = new CIwPathState();
                state.ValidStateFlag = (int)(IwValidPathStateFlag.ValidPathState_TransParency);
                state.fxTransFill = i_transFill;
                state.fxTransStroke = i_transStroke;
                state.TransBlendMode = i_blendMode;
                IW_PATH_STATE pathState;
                state.ToUnmanaged(&pathState);
                uint detailedErrorCode;
                ushort errorCode = ((DALVINIA.ICNPLEditObject*)m_dalviniaEditObject)->SetPathState(&pathState, out detailedErrorCode);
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
        /// Clips the object to a rectangle.
        /// </summary>
        /// <param name="i_left">Left.</param>
        /// <param name="i_top">Top.</param>
        /// <param name="i_right">Right.</param>
        /// <param name="i_bottom">Bottom.</param>
        public unsafe void SetClip(IW_DALVINIA_FIXED i_left, IW_DALVINIA_FIXED i_top, IW_DALVINIA_FIXED i_right, IW_DALVINIA_FIXED i_bottom)
        {
            const string mname = "CIwDALVINIAEditObject.SetClip";
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode;
                ushort errorCode = ((DALVINIA.ICNPLEditObject*)m_dalviniaEditObject)->SetClip(i_left, i_top, i_right, i_bottom, out detailedErrorCode);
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
        /// Makes the wrapper of an engine edit object: the class of its type, the base class for an unknown type.
        /// </summary>
        /// <param name="i_editObject">The engine edit object (ICNPLEditObject*).</param>
        /// <param name="i_type">Its type.</param>
        /// <returns>The wrapper; null for a zero pointer.</returns>
        internal static unsafe CIwDALVINIAEditObject FromUnmanaged(IntPtr i_editObject, IwEditObjectType i_type)
        {
            const string mname = "CIwDALVINIAEditObject.FromUnmanaged";
            CIwDALVINIAEditObject result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                if (i_editObject == IntPtr.Zero)
                {
                    return result;
                }
                switch (i_type)
                {
                    case IwEditObjectType.Line: result = new CIwDALVINIAEditLine(i_editObject); break;
                    case IwEditObjectType.Rectangle: result = new CIwDALVINIAEditRect(i_editObject); break;
                    case IwEditObjectType.RoundRect: result = new CIwDALVINIAEditRoundRect((DALVINIA.ICNPLEditRoundRect*)i_editObject); break;
                    case IwEditObjectType.Ellipse: result = new CIwDALVINIAEditEllipse((DALVINIA.ICNPLEditEllipse*)i_editObject); break;
                    case IwEditObjectType.PolyShape: result = new CIwDALVINIAEditPolyShape((DALVINIA.ICNPLEditPolyShape*)i_editObject); break;
                    case IwEditObjectType.Text: result = new CIwDALVINIAEditText((DALVINIA.ICNPLEditText*)i_editObject); break;
                    case IwEditObjectType.Image: result = new CIwDALVINIAEditImage((DALVINIA.ICNPLEditImage*)i_editObject); break;
                    case IwEditObjectType.Group: result = new CIwDALVINIAEditGroup((DALVINIA.ICNPLEditGroup*)i_editObject); break;
                    case IwEditObjectType.Shading: result = new CIwDALVINIAEditShading((DALVINIA.ICNPLEditShading*)i_editObject); break;
                    case IwEditObjectType.BatesNumber: result = new CIwDALVINIAEditBatesNumber((DALVINIA.ICNPLEditBatesNumber*)i_editObject); break;
                    default: result = new CIwDALVINIAEditObject(i_editObject); break;
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        #endregion Edit object

        #endregion

        #region private method

        /// <summary>
        /// Throws InvalidOperationException while no edit object pointer is attached.
        /// </summary>
        private void verifyAccessUnmanagedInstance()
        {
            Exception exception = null;
            InvalidOperationException invalidOperationException = null;

            try
            {
                if (IntPtr.Zero == m_dalviniaEditObject)
                {
                    invalidOperationException = new InvalidOperationException();
                    throw invalidOperationException;
                }
            }
            catch (Exception e)
            {
                exception = e;
                throw exception;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Always throws CIwAPIException. Both handlers only rethrow.
        /// </summary>
        private static void throwDalviniaError(UInt16 i_errorCode, UInt32 i_detailedErrorCode)
        {
            Exception exception = null;
            ArgumentNullException argumentException = null;
            try
            {
                IwErrorCode mwErrorCode = (IwErrorCode)i_errorCode;
                throw new CIwAPIException(mwErrorCode, i_detailedErrorCode);
            }
            catch (ArgumentNullException e)
            {
                argumentException = e;
                throw argumentException;
            }
            catch (Exception e)
            {
                exception = e;
                throw exception;
            }
            finally
            {
            }
        }


        #endregion
    }
}
