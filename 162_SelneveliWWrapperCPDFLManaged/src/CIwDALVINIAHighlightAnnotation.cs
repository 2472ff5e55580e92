/*
 * Wraps a highlight annotation pointer and exposes the quadrilaterals the highlight covers. The
 * pointer is kept, cast to the base annotation type, in the slot inherited from
 * CIwDALVINIAAnnotation. Attach and Detach move it in and out of that slot under a
 * one-pointer-at-a-time rule, logging through this class's own logger. GetQuadPoints first calls
 * the inherited attachment check. It then casts the slot back to the highlight type for the
 * unmanaged call, sends a nonzero status to the inherited error conversion, and turns the returned
 * flat integer array into CIwDQuad values.
 */
using System;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Wrapper.CPDFL.Common;
namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
    public class CIwDALVINIAHighlightAnnotation : CIwDALVINIAAnnotation
    {
        /// <summary>
        /// Internal, so other types in the assembly can reach this logger.
        /// </summary>
        internal static CIwLogger s_logger = CIwLogManager.GetLogger("PDM");

        #region Constructors and Finalizers

        /// <summary>
        /// Attaches the pointer during construction, so a null argument throws the
        /// ArgumentNullException from Attach. The catch blocks only rethrow, leaving the finally
        /// block to log the end.
        /// </summary>
        public unsafe CIwDALVINIAHighlightAnnotation(DALVINIA.ICNPLHighlightAnnotation* _poDALVINIAHighlightAnnotation)
        {
            string methodName = null;

            methodName = "CIwDALVINIAHighlightAnnotation.CIwDALVINIAHighlightAnnotation";
            try
            {
                s_logger.LogFunctionStart(methodName, null, null);
                Attach(_poDALVINIAHighlightAnnotation);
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
                s_logger.LogFunctionEnd(methodName, null, null);
            }
        }

        /// <summary>
        /// Attaches nothing; GetQuadPoints and Detach throw InvalidOperationException until Attach
        /// is called.
        /// </summary>
        public CIwDALVINIAHighlightAnnotation()
        {
            string methodName = null;

            methodName = "CIwDALVINIAHighlightAnnotation.CIwDALVINIAHighlightAnnotation";
            s_logger.LogFunctionStart(methodName, null, null);
            s_logger.LogFunctionEnd(methodName, null, null);
        }

        #endregion

        #region Public methods

        public override string ToString()
        {
            return typeof(CIwDALVINIAHighlightAnnotation).FullName;
        }

        /// <summary>
        /// A null pointer throws ArgumentNullException and an occupied slot throws
        /// InvalidOperationException. The catch only rethrows, so the caller gets either exception
        /// after the end has been logged.
        /// </summary>
        public unsafe void Attach(DALVINIA.ICNPLHighlightAnnotation* _poDALVINIAHighlightAnnotation)
        {
            string methodName = null;

            methodName = "CIwDALVINIAHighlightAnnotation.Attach";
            try
            {
                s_logger.LogFunctionStart(methodName, null, null);
                if (_poDALVINIAHighlightAnnotation != null)
                {
                    if (m_poDALVINIAAnnotation == null)
                    {
                        m_poDALVINIAAnnotation =
                            (DALVINIA.ICNPLAnnotation*)_poDALVINIAHighlightAnnotation;
                    }
                    else
                    {
                        throw new InvalidOperationException();
                    }
                }
                else
                {
                    throw new ArgumentNullException("_poDALVINIAHighlightAnnotation");
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                s_logger.LogFunctionEnd(methodName, null, null);
            }
        }

        /// <summary>
        /// Empties the slot and returns its pointer cast to the highlight type; an empty slot
        /// throws InvalidOperationException.
        /// </summary>
        public unsafe DALVINIA.ICNPLHighlightAnnotation* Detach()
        {
            string methodName = null;

            methodName = "CIwDALVINIAHighlightAnnotation.Detach";
            var result = (DALVINIA.ICNPLHighlightAnnotation*)0;
            try
            {
                s_logger.LogFunctionStart(methodName, null, null);
                if (m_poDALVINIAAnnotation != null)
                {
                    result =
                        (DALVINIA.ICNPLHighlightAnnotation*)m_poDALVINIAAnnotation;
                    m_poDALVINIAAnnotation = null;
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                s_logger.LogFunctionEnd(methodName, null, null);
            }
            return result;
        }

        #endregion
        #region Markup

        /// <summary>
        /// Gets the quads the annotation marks.
        /// </summary>
        /// <returns>The quads.</returns>
        public unsafe CIwDQuad[] GetQuadPoints()
        {
            const string mname = "CIwDALVINIAHighlightAnnotation.GetQuadPoints";
            CIwDQuad[] result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                int[] quads;
                uint detailedErrorCode;
                // The slot holds the base pointer type, so it is cast back to the highlight
                // interface for this call. This relies on Attach having stored a highlight
                // annotation.
                ushort errorCode = ((DALVINIA.ICNPLHighlightAnnotation*)m_poDALVINIAAnnotation)->GetQuadPoints(out quads, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                // Reached only after a zero status. ToQuads groups the flat integer list into
                // quads.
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
