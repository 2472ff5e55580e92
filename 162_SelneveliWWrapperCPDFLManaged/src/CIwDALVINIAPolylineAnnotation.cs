/*
 * Wraps a native polyline annotation pointer and forwards vertex, line-ending style and
 * line-ending size calls to it. The pointer is kept in the inherited m_poDALVINIAAnnotation field.
 * The pointer constructor or Attach sets the field once, Detach clears it, and each forwarding
 * method casts it to DALVINIA.ICNPLPolylineAnnotation* at the moment of the call. The forwarding
 * methods share one shape: log the start, run the inherited access check, and call native code.
 * Any nonzero ushort code goes with its detailed code to throwDalviniaError; otherwise the result
 * is converted or reported. The end is logged in a finally block.
 */
using Selnevel.iW.Wrapper.CPDFL.Common;
using System;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
    public class CIwDALVINIAPolylineAnnotation : CIwDALVINIAAnnotation
    {
        internal static CIwLogger s_logger = CIwLogManager.GetLogger("PDM");

        /// <summary>
        /// Routes the pointer through Attach, so the null check and the already-attached check
        /// there also apply during construction.
        /// </summary>
        public unsafe CIwDALVINIAPolylineAnnotation(DALVINIA.ICNPLPolylineAnnotation* _poDALVINIAPolylineAnnotation)
        {
            String l_strMethodName = null;
    
            try
            {
                l_strMethodName = "CIwDALVINIAPolylineAnnotation.CIwDALVINIAPolylineAnnotation";
                s_logger.LogFunctionStart(l_strMethodName);
    
                Attach(_poDALVINIAPolylineAnnotation);
            }
            catch (ArgumentNullException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                s_logger.LogFunctionEnd(l_strMethodName);
            }
        }

        /// <summary>
        /// Attaches nothing; the native pointer has to come from a later Attach before any
        /// forwarding method is called.
        /// </summary>
        public CIwDALVINIAPolylineAnnotation()
        {
            String l_strMethodName = null;
    
            l_strMethodName = "CIwDALVINIAPolylineAnnotation.CIwDALVINIAPolylineAnnotation";
            s_logger.LogFunctionStart(l_strMethodName);
    
            s_logger.LogFunctionEnd(l_strMethodName);
        }

        /// <summary>
        /// Gives "Selnevel.iW.Wrapper.CPDFL.Managed.CIwDALVINIAPolylineAnnotation" for every
        /// instance, attached or not.
        /// </summary>
        public override String ToString()
        {
            Type l_type = null;
    
            l_type = typeof(CIwDALVINIAPolylineAnnotation);
    
            String l_str = l_type.FullName;
    
            return l_str;
        }

        /// <summary>
        /// Accepts a non-null pointer only while the field is empty, upcasting it to the base
        /// annotation pointer type. A second Attach without a Detach in between throws
        /// InvalidOperationException, and null throws ArgumentNullException.
        /// </summary>
        public unsafe void Attach(DALVINIA.ICNPLPolylineAnnotation* _poDALVINIAPolylineAnnotation)
        {
            String l_strMethodName = null;
    
            try
            {
                l_strMethodName = "CIwDALVINIAPolylineAnnotation.Attach";
                s_logger.LogFunctionStart(l_strMethodName);
    
                if (_poDALVINIAPolylineAnnotation != null)
                {
                    if (null == m_poDALVINIAAnnotation)
                    {
                        m_poDALVINIAAnnotation = (DALVINIA.ICNPLAnnotation*)_poDALVINIAPolylineAnnotation;
                    }
                    else
                    {
                        throw new InvalidOperationException();
                    }
                }
                else
                {
                    throw new ArgumentNullException("_poDALVINIAPolylineAnnotation");
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                s_logger.LogFunctionEnd(l_strMethodName);
            }
        }

        /// <summary>
        /// Hands the held pointer back as the polyline type and nulls the field. This frees the
        /// slot for Attach and cuts this wrapper off from the native object. With nothing held it
        /// throws InvalidOperationException.
        /// </summary>
        public unsafe DALVINIA.ICNPLPolylineAnnotation* Detach()
        {
            String l_strMethodName = null;
            DALVINIA.ICNPLPolylineAnnotation* l_poDALVINIAPolylineAnnotation = null;
    
            try
            {
                l_strMethodName = "CIwDALVINIAPolylineAnnotation.Detach";
                s_logger.LogFunctionStart(l_strMethodName);
    
                if (null != m_poDALVINIAAnnotation)
                {
                    l_poDALVINIAPolylineAnnotation = (DALVINIA.ICNPLPolylineAnnotation*)m_poDALVINIAAnnotation;
                    m_poDALVINIAAnnotation = null;
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                s_logger.LogFunctionEnd(l_strMethodName);
            }
    
            return l_poDALVINIAPolylineAnnotation;
        }

        #region Polyline

        /// <summary>
        /// Gets the vertices.
        /// </summary>
        /// <returns>The vertices.</returns>
        public unsafe CIwDALVINIAFixedPoint[] GetVerticesPosition()
        {
            const string mname = "CIwDALVINIAPolylineAnnotation.GetVerticesPosition";
            CIwDALVINIAFixedPoint[] result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                // Checked before the cast below dereferences the field.
                verifyAccessUnmanagedInstance();
                int[] points;
                uint detailedErrorCode;
                ushort errorCode = ((DALVINIA.ICNPLPolylineAnnotation*)m_poDALVINIAAnnotation)->GetVerticesPosition(out points, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                // Reached only past the error check; if the native call fails, result stays null
                // and the finally block logs that null.
                result = CIwDALVINIAConvert.ToPoints(points);
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", (object)result);
            }
            return result;
        }

        /// <summary>
        /// Sets the vertices; the rectangle of the annotation follows them.
        /// </summary>
        /// <param name="i_verticesData">The vertices.</param>
        /// <returns>True when they were set.</returns>
        public unsafe Boolean SetVerticesPosition(CIwDALVINIAFixedPoint[] i_verticesData)
        {
            const string mname = "CIwDALVINIAPolylineAnnotation.SetVerticesPosition";
            Boolean result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                // A null array is refused before CIwDALVINIAConvert.ToValues sees it.
                if (i_verticesData == null)
                {
                    throw new ArgumentNullException("i_verticesData");
                }
                uint detailedErrorCode;
                // The managed points are converted by CIwDALVINIAConvert.ToValues into the
                // argument form the native SetVerticesPosition takes.
                ushort errorCode = ((DALVINIA.ICNPLPolylineAnnotation*)m_poDALVINIAAnnotation)->SetVerticesPosition(CIwDALVINIAConvert.ToValues(i_verticesData), out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                // True follows the error check; a nonzero code has already been handed to
                // throwDalviniaError by this point.
                result = true;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Gets the styles of the start and the end of the line.
        /// </summary>
        /// <param name="o_startPointStyle">Set to the start style.</param>
        /// <param name="o_endPointStyle">Set to the end style.</param>
        /// <returns>True when they were got.</returns>
        public unsafe bool GetEndPointStyle(ref IwEndPointStyle o_startPointStyle, ref IwEndPointStyle o_endPointStyle)
        {
            const string mname = "CIwDALVINIAPolylineAnnotation.GetEndPointStyle";
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                // The native side reports both styles as plain ints through out parameters,
                // together with the detailed error code.
                int startStyle, endStyle;
                uint detailedErrorCode;
                ushort errorCode = ((DALVINIA.ICNPLPolylineAnnotation*)m_poDALVINIAAnnotation)->GetEndPointStyle(out startStyle, out endStyle, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                // The ref arguments are written only after the error check. An int that matches no
                // named IwEndPointStyle member still casts, because C# enum casts do not validate
                // the value.
                o_startPointStyle = (IwEndPointStyle)startStyle;
                o_endPointStyle = (IwEndPointStyle)endStyle;
                result = true;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Sets the styles of the start and the end of the line.
        /// </summary>
        /// <param name="i_startPointStyle">The start style.</param>
        /// <param name="i_endPointStyle">The end style.</param>
        /// <returns>True when they were set.</returns>
        public unsafe bool SetEndPointStyle(IwEndPointStyle i_startPointStyle, IwEndPointStyle i_endPointStyle)
        {
            const string mname = "CIwDALVINIAPolylineAnnotation.SetEndPointStyle";
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode;
                // Each IwEndPointStyle is sent as its underlying int value; whether a value is
                // accepted is reported back only through errorCode.
                ushort errorCode = ((DALVINIA.ICNPLPolylineAnnotation*)m_poDALVINIAAnnotation)->SetEndPointStyle((int)i_startPointStyle, (int)i_endPointStyle, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                // True is set only once the native call's code has passed the error check.
                result = true;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Sets the sizes of the line ending shapes.
        /// </summary>
        /// <param name="i_defaultEndPointSetting">The sizes.</param>
        /// <returns>True when they were set.</returns>
        public unsafe bool SetDefaultEndPoint(CIwEndPointSetting i_defaultEndPointSetting)
        {
            const string mname = "CIwDALVINIAPolylineAnnotation.SetDefaultEndPoint";
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                // Null is refused before ToUnmanaged would be called on it.
                if (i_defaultEndPointSetting == null)
                {
                    throw new ArgumentNullException("i_defaultEndPointSetting");
                }
                // The unmanaged struct is a local on this method's stack, so taking its address
                // needs no fixed block; that address stays valid only until this method returns.
                IW_END_POINT_SETTING setting;
                // ToUnmanaged fills the local struct through its address before the native call
                // reads it.
                i_defaultEndPointSetting.ToUnmanaged(&setting);
                uint detailedErrorCode;
                // Native code receives the address of the local copy, not the managed
                // CIwEndPointSetting object itself.
                ushort errorCode = ((DALVINIA.ICNPLPolylineAnnotation*)m_poDALVINIAAnnotation)->SetDefaultEndPoint(&setting, out detailedErrorCode);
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

        #endregion Polyline

    }
}
