/*
 * Wraps a native polygon annotation pointer for managed callers and forwards vertex reads and
 * writes to it. The pointer lives in the inherited m_poDALVINIAAnnotation field. The pointer
 * constructor or Attach stores it once, Detach takes it back out, and the vertex methods cast it
 * to DALVINIA.ICNPLPolygonAnnotation* at each call. Every method logs its start and end, with the
 * end in a finally block so it is written even when an exception leaves the method. A nonzero
 * ushort code from native code goes to throwDalviniaError before any result is built.
 */
using Selnevel.iW.Wrapper.CPDFL.Common;
using System;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
    public class CIwDALVINIAPolygonAnnotation : CIwDALVINIAAnnotation
    {
        internal static CIwLogger s_logger = CIwLogManager.GetLogger("PDM");

        /// <summary>
        /// Routes the pointer through Attach, so a null pointer surfaces as ArgumentNullException
        /// and a pointer already held in the base field surfaces as InvalidOperationException, both
        /// rethrown from here.
        /// </summary>
        public unsafe CIwDALVINIAPolygonAnnotation(DALVINIA.ICNPLPolygonAnnotation* _poDALVINIAPolygonAnnotation)
        {
            String l_strMethodName = null;
    
            try
            {
                l_strMethodName = "CIwDALVINIAPolygonAnnotation.CIwDALVINIAPolygonAnnotation";
                s_logger.LogFunctionStart(l_strMethodName);
    
                Attach(_poDALVINIAPolygonAnnotation);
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
        /// Attaches nothing; a later Attach call has to supply the native pointer before the vertex
        /// methods are used.
        /// </summary>
        public CIwDALVINIAPolygonAnnotation()
        {
            String l_strMethodName = null;
    
            l_strMethodName = "CIwDALVINIAPolygonAnnotation.CIwDALVINIAPolygonAnnotation";
            s_logger.LogFunctionStart(l_strMethodName);
    
            s_logger.LogFunctionEnd(l_strMethodName);
        }

        /// <summary>
        /// Returns the type's full name,
        /// "Selnevel.iW.Wrapper.CPDFL.Managed.CIwDALVINIAPolygonAnnotation", whatever pointer is
        /// held.
        /// </summary>
        public override String ToString()
        {
            Type l_type = null;
    
            l_type = typeof(CIwDALVINIAPolygonAnnotation);
    
            String l_str = l_type.FullName;
    
            return l_str;
        }

        /// <summary>
        /// Stores the pointer, upcast to the base annotation pointer type, only when it is non-null
        /// and no pointer is held yet. A wrapper holds one pointer at a time, so attaching twice
        /// without a Detach in between throws InvalidOperationException instead of replacing the
        /// first pointer.
        /// </summary>
        public unsafe void Attach(DALVINIA.ICNPLPolygonAnnotation* _poDALVINIAPolygonAnnotation)
        {
            String l_strMethodName = null;
    
            try
            {
                l_strMethodName = "CIwDALVINIAPolygonAnnotation.Attach";
                s_logger.LogFunctionStart(l_strMethodName);
    
                if (_poDALVINIAPolygonAnnotation != null)
                {
                    if (null == m_poDALVINIAAnnotation)
                    {
                        m_poDALVINIAAnnotation = (DALVINIA.ICNPLAnnotation*)_poDALVINIAPolygonAnnotation;
                    }
                    else
                    {
                        throw new InvalidOperationException();
                    }
                }
                else
                {
                    throw new ArgumentNullException("_poDALVINIAPolygonAnnotation");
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
        /// Casts the held pointer back to the polygon type, clears the field so another pointer can
        /// be attached, and returns it. With nothing held it throws InvalidOperationException.
        /// After it returns, the vertex methods no longer reach the native object through this
        /// wrapper.
        /// </summary>
        public unsafe DALVINIA.ICNPLPolygonAnnotation* Detach()
        {
            String l_strMethodName = null;
            DALVINIA.ICNPLPolygonAnnotation* l_poDALVINIAPolygonAnnotation = null;
    
            try
            {
                l_strMethodName = "CIwDALVINIAPolygonAnnotation.Detach";
                s_logger.LogFunctionStart(l_strMethodName);
    
                if (null != m_poDALVINIAAnnotation)
                {
                    l_poDALVINIAPolygonAnnotation = (DALVINIA.ICNPLPolygonAnnotation*)m_poDALVINIAAnnotation;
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
    
            return l_poDALVINIAPolygonAnnotation;
        }

        #region Polygon

        /// <summary>
        /// Gets the vertices.
        /// </summary>
        /// <returns>The vertices.</returns>
        public unsafe CIwDALVINIAFixedPoint[] GetVerticesPosition()
        {
            const string mname = "CIwDALVINIAPolygonAnnotation.GetVerticesPosition";
            CIwDALVINIAFixedPoint[] result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                // The inherited access check runs before the field is cast and dereferenced on the
                // next lines.
                verifyAccessUnmanagedInstance();
                int[] points;
                uint detailedErrorCode;
                // Native code fills points and detailedErrorCode through out parameters; a return
                // of 0 is the only value treated as success.
                ushort errorCode = ((DALVINIA.ICNPLPolygonAnnotation*)m_poDALVINIAAnnotation)->GetVerticesPosition(out points, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                // Conversion runs only once the error check has passed, so on a failing call
                // result stays null, and that null is what the end log records.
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
            const string mname = "CIwDALVINIAPolygonAnnotation.SetVerticesPosition";
            Boolean result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                // A null array is refused here, before CIwDALVINIAConvert.ToValues is handed it.
                if (i_verticesData == null)
                {
                    throw new ArgumentNullException("i_verticesData");
                }
                uint detailedErrorCode;
                ushort errorCode = ((DALVINIA.ICNPLPolygonAnnotation*)m_poDALVINIAAnnotation)->SetVerticesPosition(CIwDALVINIAConvert.ToValues(i_verticesData), out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                // True is set only after the error check; a nonzero native code is passed to
                // throwDalviniaError before this line.
                result = true;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        #endregion Polygon

    }
}
