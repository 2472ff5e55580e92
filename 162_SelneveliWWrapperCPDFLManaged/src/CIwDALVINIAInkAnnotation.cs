/*
 * Wraps an ink annotation pointer and lets callers add, count, read and clear the annotation's
 * strokes. The pointer is kept, cast to the base annotation type, in the slot inherited from
 * CIwDALVINIAAnnotation. Attach and Detach keep that slot to at most one pointer. Each stroke
 * method checks attachment, casts the slot back to the ink type and calls the unmanaged method,
 * turning a nonzero status into a CIwAPIException. Points cross the boundary as flat integer
 * arrays converted by CIwDALVINIAConvert.ToValues and ToPoints, and booleans cross as 1 or 0.
 */
using System;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Wrapper.CPDFL.Common;
namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
    public class CIwDALVINIAInkAnnotation : CIwDALVINIAAnnotation
    {
        internal static CIwLogger s_logger = CIwLogManager.GetLogger("PDM");

        #region Constructors and Finalizers

        /// <summary>
        /// Attaches the pointer during construction; a null argument throws ArgumentNullException
        /// from Attach. The catch blocks only rethrow, so the finally block still logs the end.
        /// </summary>
        public unsafe CIwDALVINIAInkAnnotation(DALVINIA.ICNPLInkAnnotation* _poDALVINIAInkAnnotation)
        {
            string methodName = null;

            methodName = "CIwDALVINIAInkAnnotation.CIwDALVINIAInkAnnotation";
            try
            {
                s_logger.LogFunctionStart(methodName, null, null);
                Attach(_poDALVINIAInkAnnotation);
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
        /// Attaches nothing, so every stroke method throws InvalidOperationException until Attach
        /// is called.
        /// </summary>
        public CIwDALVINIAInkAnnotation()
        {
            string methodName = null;

            methodName = "CIwDALVINIAInkAnnotation.CIwDALVINIAInkAnnotation";
            s_logger.LogFunctionStart(methodName, null, null);
            s_logger.LogFunctionEnd(methodName, null, null);
        }

        #endregion

        #region Public methods

        public override string ToString()
        {
            return typeof(CIwDALVINIAInkAnnotation).FullName;
        }

        /// <summary>
        /// A null pointer throws ArgumentNullException, and a slot that already holds a pointer
        /// throws InvalidOperationException instead of being overwritten.
        /// </summary>
        public unsafe void Attach(DALVINIA.ICNPLInkAnnotation* _poDALVINIAInkAnnotation)
        {
            string methodName = null;

            methodName = "CIwDALVINIAInkAnnotation.Attach";
            try
            {
                s_logger.LogFunctionStart(methodName, null, null);
                if (_poDALVINIAInkAnnotation != null)
                {
                    if (m_poDALVINIAAnnotation == null)
                    {
                        m_poDALVINIAAnnotation =
                            (DALVINIA.ICNPLAnnotation*)_poDALVINIAInkAnnotation;
                    }
                    else
                    {
                        throw new InvalidOperationException();
                    }
                }
                else
                {
                    throw new ArgumentNullException("_poDALVINIAInkAnnotation");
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
        /// Empties the slot and returns its pointer cast to the ink type; calling it on an empty
        /// slot throws InvalidOperationException.
        /// </summary>
        public unsafe DALVINIA.ICNPLInkAnnotation* Detach()
        {
            string methodName = null;

            methodName = "CIwDALVINIAInkAnnotation.Detach";
            var result = (DALVINIA.ICNPLInkAnnotation*)0;
            try
            {
                s_logger.LogFunctionStart(methodName, null, null);
                if (m_poDALVINIAAnnotation != null)
                {
                    result =
                        (DALVINIA.ICNPLInkAnnotation*)m_poDALVINIAAnnotation;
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
        #region Ink

        /// <summary>
        /// Adds a stroke.
        /// </summary>
        /// <param name="i_fixedPoints">The points of the stroke.</param>
        /// <param name="i_isUpdateAppearance">Whether the appearance is written again.</param>
        public unsafe void AddInkPoints(CIwDALVINIAFixedPoint[] i_fixedPoints, bool i_isUpdateAppearance)
        {
            const string mname = "CIwDALVINIAInkAnnotation.AddInkPoints";
            try
            {
                s_logger.LogFunctionStart(mname);
                // The attachment check runs before the null check on the points, so a detached
                // wrapper reports InvalidOperationException even when the points are also null.
                verifyAccessUnmanagedInstance();
                if (i_fixedPoints == null)
                {
                    throw new ArgumentNullException("i_fixedPoints");
                }
                uint detailedErrorCode;
                // ToValues flattens the points into integers for the unmanaged side. The
                // appearance flag goes across as 1 for true and 0 for false.
                ushort errorCode = ((DALVINIA.ICNPLInkAnnotation*)m_poDALVINIAAnnotation)->AddInkPoints(CIwDALVINIAConvert.ToValues(i_fixedPoints), i_isUpdateAppearance ? 1 : 0, out detailedErrorCode);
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
        /// Gets the number of strokes.
        /// </summary>
        /// <returns>The number.</returns>
        public unsafe int GetNumInks()
        {
            const string mname = "CIwDALVINIAInkAnnotation.GetNumInks";
            int result = 0;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode;
                // The count comes back through the out parameter. On a nonzero status, the
                // exception replaces it.
                ushort errorCode = ((DALVINIA.ICNPLInkAnnotation*)m_poDALVINIAAnnotation)->GetNumInks(out result, out detailedErrorCode);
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
        /// Gets the points of a stroke.
        /// </summary>
        /// <param name="i_inkIndex">The stroke.</param>
        /// <param name="o_isBezierPoints">Set to whether the points are bezier points (false: a polyline).</param>
        /// <returns>The points.</returns>
        public unsafe CIwDALVINIAFixedPoint[] GetInkPoints(int i_inkIndex, ref bool o_isBezierPoints)
        {
            const string mname = "CIwDALVINIAInkAnnotation.GetInkPoints";
            CIwDALVINIAFixedPoint[] result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                int[] points;
                int isBezier;
                uint detailedErrorCode;
                // The index is passed through unchecked, so the unmanaged call decides what an
                // index outside the strokes does.
                ushort errorCode = ((DALVINIA.ICNPLInkAnnotation*)m_poDALVINIAAnnotation)->GetInkPoints(i_inkIndex, out points, out isBezier, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                // Set only after a zero status, so on failure the caller's flag keeps its earlier
                // value. Any nonzero integer counts as bezier points.
                o_isBezierPoints = isBezier != 0;
                // ToPoints regroups the flat integer array into fixed points.
                result = CIwDALVINIAConvert.ToPoints(points);
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", (object)result);
            }
            return result;
        }

        /// <summary>
        /// Removes every stroke.
        /// </summary>
        /// <param name="i_isUpdateAppearance">Whether the appearance is written again.</param>
        public unsafe void ClearInkPoints(bool i_isUpdateAppearance)
        {
            const string mname = "CIwDALVINIAInkAnnotation.ClearInkPoints";
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode;
                // Removes all strokes in one unmanaged call; the appearance flag goes across as 1
                // or 0.
                ushort errorCode = ((DALVINIA.ICNPLInkAnnotation*)m_poDALVINIAAnnotation)->ClearInkPoints(i_isUpdateAppearance ? 1 : 0, out detailedErrorCode);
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

        #endregion Ink

    }
}
