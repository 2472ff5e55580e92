/*
 * Wraps a native underline annotation pointer and reads its quad points. The pointer lives in the
 * inherited m_poDALVINIAAnnotation field. The pointer constructor or Attach fills it once, Detach
 * empties it, and GetQuadPoints casts it to DALVINIA.ICNPLUnderlineAnnotation* for the native
 * call. GetQuadPoints runs the inherited access check, calls native code, and sends a nonzero
 * ushort code to throwDalviniaError. Only after that does it convert the raw int array with
 * CIwDALVINIAConvert.ToQuads. Each method logs its end from a finally block, so failures are
 * logged too.
 */
using Selnevel.iW.Wrapper.CPDFL.Common;
using System;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
    public class CIwDALVINIAUnderlineAnnotation : CIwDALVINIAAnnotation
    {
        internal static CIwLogger s_logger = CIwLogManager.GetLogger("PDM");

        /// <summary>
        /// Goes through Attach, so null input gives ArgumentNullException and a held pointer gives
        /// InvalidOperationException, both rethrown here.
        /// </summary>
        public unsafe CIwDALVINIAUnderlineAnnotation(DALVINIA.ICNPLUnderlineAnnotation* _poDALVINIAUnderlineAnnotation)
        {
            String l_strMethodName = null;

            try
            {
                l_strMethodName = "CIwDALVINIAUnderlineAnnotation.CIwDALVINIAUnderlineAnnotation";
                s_logger.LogFunctionStart(l_strMethodName);

                Attach(_poDALVINIAUnderlineAnnotation);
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
        /// Attaches nothing; GetQuadPoints cannot reach native code until a later Attach supplies
        /// the pointer.
        /// </summary>
        public CIwDALVINIAUnderlineAnnotation()
        {
            String l_strMethodName = null;

            l_strMethodName = "CIwDALVINIAUnderlineAnnotation.CIwDALVINIAUnderlineAnnotation";
            s_logger.LogFunctionStart(l_strMethodName);

            s_logger.LogFunctionEnd(l_strMethodName);
        }

        /// <summary>
        /// Returns "Selnevel.iW.Wrapper.CPDFL.Managed.CIwDALVINIAUnderlineAnnotation" for every
        /// instance.
        /// </summary>
        public override String ToString()
        {
            Type l_type = null;

            l_type = typeof(CIwDALVINIAUnderlineAnnotation);

            String l_str = l_type.FullName;

            return l_str;
        }

        /// <summary>
        /// Stores the pointer, upcast to the base annotation type, only when it is non-null and the
        /// field is empty; attaching twice without Detach throws InvalidOperationException.
        /// </summary>
        public unsafe void Attach(DALVINIA.ICNPLUnderlineAnnotation* _poDALVINIAUnderlineAnnotation)
        {
            String l_strMethodName = null;

            try
            {
                l_strMethodName = "CIwDALVINIAUnderlineAnnotation.Attach";
                s_logger.LogFunctionStart(l_strMethodName);

                if (_poDALVINIAUnderlineAnnotation != null)
                {
                    if (null == m_poDALVINIAAnnotation)
                    {
                        m_poDALVINIAAnnotation = (DALVINIA.ICNPLAnnotation*)_poDALVINIAUnderlineAnnotation;
                    }
                    else
                    {
                        throw new InvalidOperationException();
                    }
                }
                else
                {
                    throw new ArgumentNullException("_poDALVINIAUnderlineAnnotation");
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
        /// Casts the field back to the underline type, nulls it and returns it, so the wrapper is
        /// free for another Attach; with nothing held it throws InvalidOperationException.
        /// </summary>
        public unsafe DALVINIA.ICNPLUnderlineAnnotation* Detach()
        {
            String l_strMethodName = null;
            DALVINIA.ICNPLUnderlineAnnotation* l_poDALVINIAUnderlineAnnotation = null;

            try
            {
                l_strMethodName = "CIwDALVINIAUnderlineAnnotation.Detach";
                s_logger.LogFunctionStart(l_strMethodName);

                if (null != m_poDALVINIAAnnotation)
                {
                    l_poDALVINIAUnderlineAnnotation = (DALVINIA.ICNPLUnderlineAnnotation*)m_poDALVINIAAnnotation;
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

            return l_poDALVINIAUnderlineAnnotation;
        }

        #region Markup

        /// <summary>
        /// Gets the quads the annotation marks.
        /// </summary>
        /// <returns>The quads.</returns>
        public unsafe CIwDQuad[] GetQuadPoints()
        {
            const string mname = "CIwDALVINIAUnderlineAnnotation.GetQuadPoints";
            CIwDQuad[] result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                // The inherited access check runs before the field is cast and dereferenced below.
                verifyAccessUnmanagedInstance();
                int[] quads;
                uint detailedErrorCode;
                // Native code returns the quads as a flat int array through an out parameter,
                // along with the detailed error code.
                ushort errorCode = ((DALVINIA.ICNPLUnderlineAnnotation*)m_poDALVINIAAnnotation)->GetQuadPoints(out quads, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                // Conversion happens only past the error check; on failure result stays null, and
                // the finally block logs that null.
                result = CIwDALVINIAConvert.ToQuads(quads);
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", (object)result);
            }
            return result;
        }

        #endregion Markup

    }
}
