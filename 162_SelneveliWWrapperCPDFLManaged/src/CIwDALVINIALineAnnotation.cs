/*
 * Wraps a line annotation pointer, kept cast to the base annotation type in the slot inherited
 * from CIwDALVINIAAnnotation. It reads and writes the line's two end points and the styles of its
 * two ends, and sets the default sizes of those endings. The unmanaged GetPosition and SetPosition
 * take an index, 0 for the start and 1 for the end, so the start and end methods make the same
 * call and differ only in that number. Each method checks attachment, makes the call and turns a
 * nonzero status into a CIwAPIException. The bool result is therefore true whenever a method
 * returns, because failures arrive as exceptions, not as false.
 */
using System;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Wrapper.CPDFL.Common;
namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
    public class CIwDALVINIALineAnnotation : CIwDALVINIAAnnotation
    {
        internal static CIwLogger s_logger = CIwLogManager.GetLogger("PDM");

        #region Constructors and Finalizers

        /// <summary>
        /// Attaches the pointer during construction, so a null argument throws
        /// ArgumentNullException from Attach. The catch blocks only rethrow, so the finally block
        /// still logs the end.
        /// </summary>
        public unsafe CIwDALVINIALineAnnotation(DALVINIA.ICNPLLineAnnotation* _poDALVINIALineAnnotation)
        {
            string methodName = null;

            methodName = "CIwDALVINIALineAnnotation.CIwDALVINIALineAnnotation";
            try
            {
                s_logger.LogFunctionStart(methodName, null, null);
                Attach(_poDALVINIALineAnnotation);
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
        /// Attaches nothing; every line method and Detach throw InvalidOperationException until
        /// Attach is called.
        /// </summary>
        public CIwDALVINIALineAnnotation()
        {
            string methodName = null;

            methodName = "CIwDALVINIALineAnnotation.CIwDALVINIALineAnnotation";
            s_logger.LogFunctionStart(methodName, null, null);
            s_logger.LogFunctionEnd(methodName, null, null);
        }

        #endregion

        #region Public methods

        public override string ToString()
        {
            return typeof(CIwDALVINIALineAnnotation).FullName;
        }

        /// <summary>
        /// Fills the inherited slot only when it is empty. A null pointer throws
        /// ArgumentNullException, and an occupied slot throws InvalidOperationException.
        /// </summary>
        public unsafe void Attach(DALVINIA.ICNPLLineAnnotation* _poDALVINIALineAnnotation)
        {
            string methodName = null;

            methodName = "CIwDALVINIALineAnnotation.Attach";
            try
            {
                s_logger.LogFunctionStart(methodName, null, null);
                if (_poDALVINIALineAnnotation != null)
                {
                    if (m_poDALVINIAAnnotation == null)
                    {
                        m_poDALVINIAAnnotation =
                            (DALVINIA.ICNPLAnnotation*)_poDALVINIALineAnnotation;
                    }
                    else
                    {
                        throw new InvalidOperationException();
                    }
                }
                else
                {
                    throw new ArgumentNullException("_poDALVINIALineAnnotation");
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
        /// Empties the slot and returns its pointer cast to the line type, assuming a line
        /// annotation was stored; an empty slot throws InvalidOperationException.
        /// </summary>
        public unsafe DALVINIA.ICNPLLineAnnotation* Detach()
        {
            string methodName = null;

            methodName = "CIwDALVINIALineAnnotation.Detach";
            var result = (DALVINIA.ICNPLLineAnnotation*)0;
            try
            {
                s_logger.LogFunctionStart(methodName, null, null);
                if (m_poDALVINIAAnnotation != null)
                {
                    result =
                        (DALVINIA.ICNPLLineAnnotation*)m_poDALVINIAAnnotation;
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
        #region Line

        /// <summary>
        /// Gets the start point of the line.
        /// </summary>
        /// <param name="o_startPoint">Filled with the point.</param>
        /// <returns>True when it was got.</returns>
        public unsafe bool GetStartPosition(ref CIwDALVINIAFixedPoint o_startPoint)
        {
            const string mname = "CIwDALVINIALineAnnotation.GetStartPosition";
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                int x, y;
                uint detailedErrorCode;
                // Index 0 selects the start point.
                ushort errorCode = ((DALVINIA.ICNPLLineAnnotation*)m_poDALVINIAAnnotation)->GetPosition(0, out x, out y, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                // A null reference gets a new point. Otherwise the caller's own object is
                // overwritten in place, so anything else holding that object sees the new
                // coordinates. A failed call leaves the object untouched, because the throw comes
                // first.
                if (o_startPoint == null)
                {
                    o_startPoint = new CIwDALVINIAFixedPoint();
                }
                o_startPoint.X = x;
                o_startPoint.Y = y;
                // Every failure throws before this line, so false never comes back to a caller and
                // appears only in the log.
                result = true;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Sets the start point of the line.
        /// </summary>
        /// <param name="i_startPoint">The point.</param>
        /// <returns>True when it was set.</returns>
        public unsafe bool SetStartPosition(CIwDALVINIAFixedPoint i_startPoint)
        {
            const string mname = "CIwDALVINIALineAnnotation.SetStartPosition";
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                // The null check follows the attachment check, so an unattached wrapper reports
                // InvalidOperationException first.
                if (i_startPoint == null)
                {
                    throw new ArgumentNullException("i_startPoint");
                }
                uint detailedErrorCode;
                // Index 0 writes the start point, passing X and Y exactly as given with no range
                // check here.
                ushort errorCode = ((DALVINIA.ICNPLLineAnnotation*)m_poDALVINIAAnnotation)->SetPosition(0, i_startPoint.X, i_startPoint.Y, out detailedErrorCode);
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
        /// Gets the end point of the line.
        /// </summary>
        /// <param name="o_endPoint">Filled with the point.</param>
        /// <returns>True when it was got.</returns>
        public unsafe bool GetEndPosition(ref CIwDALVINIAFixedPoint o_endPoint)
        {
            const string mname = "CIwDALVINIALineAnnotation.GetEndPosition";
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                int x, y;
                uint detailedErrorCode;
                // Index 1 selects the end point. Everything else matches GetStartPosition,
                // including creating a point for a null reference or filling the caller's object
                // in place.
                ushort errorCode = ((DALVINIA.ICNPLLineAnnotation*)m_poDALVINIAAnnotation)->GetPosition(1, out x, out y, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                if (o_endPoint == null)
                {
                    o_endPoint = new CIwDALVINIAFixedPoint();
                }
                o_endPoint.X = x;
                o_endPoint.Y = y;
                result = true;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Sets the end point of the line.
        /// </summary>
        /// <param name="i_endPoint">The point.</param>
        /// <returns>True when it was set.</returns>
        public unsafe bool SetEndPosition(CIwDALVINIAFixedPoint i_endPoint)
        {
            const string mname = "CIwDALVINIALineAnnotation.SetEndPosition";
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                if (i_endPoint == null)
                {
                    throw new ArgumentNullException("i_endPoint");
                }
                uint detailedErrorCode;
                // Index 1 writes the end point; X and Y pass through unchanged.
                ushort errorCode = ((DALVINIA.ICNPLLineAnnotation*)m_poDALVINIAAnnotation)->SetPosition(1, i_endPoint.X, i_endPoint.Y, out detailedErrorCode);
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
        /// Gets the styles of the start and the end of the line.
        /// </summary>
        /// <param name="o_startPointStyle">Set to the start style.</param>
        /// <param name="o_endPointStyle">Set to the end style.</param>
        /// <returns>True when they were got.</returns>
        public unsafe bool GetEndPointStyle(ref IwEndPointStyle o_startPointStyle, ref IwEndPointStyle o_endPointStyle)
        {
            const string mname = "CIwDALVINIALineAnnotation.GetEndPointStyle";
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                int startStyle, endStyle;
                uint detailedErrorCode;
                // One unmanaged call returns both styles.
                ushort errorCode = ((DALVINIA.ICNPLLineAnnotation*)m_poDALVINIAAnnotation)->GetEndPointStyle(out startStyle, out endStyle, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                // Each integer is cast to IwEndPointStyle with no check that it names a member.
                // Both ref arguments are set only after a zero status; on failure they keep the
                // caller's values.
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
            const string mname = "CIwDALVINIALineAnnotation.SetEndPointStyle";
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode;
                // The enum values cross as their underlying integers, so the numbering of
                // IwEndPointStyle has to match what the unmanaged side reads.
                ushort errorCode = ((DALVINIA.ICNPLLineAnnotation*)m_poDALVINIAAnnotation)->SetEndPointStyle((int)i_startPointStyle, (int)i_endPointStyle, out detailedErrorCode);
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
        /// Sets the sizes of the line ending shapes.
        /// </summary>
        /// <param name="i_defaultEndPointSetting">The sizes.</param>
        /// <returns>True when they were set.</returns>
        public unsafe bool SetDefaultEndPoint(CIwEndPointSetting i_defaultEndPointSetting)
        {
            const string mname = "CIwDALVINIALineAnnotation.SetDefaultEndPoint";
            bool result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                if (i_defaultEndPointSetting == null)
                {
                    throw new ArgumentNullException("i_defaultEndPointSetting");
                }
                // A local struct filled by ToUnmanaged. Taking its address needs no fixed
                // statement, because a local in an unsafe method does not move.
                IW_END_POINT_SETTING setting;
                i_defaultEndPointSetting.ToUnmanaged(&setting);
                uint detailedErrorCode;
                ushort errorCode = ((DALVINIA.ICNPLLineAnnotation*)m_poDALVINIAAnnotation)->SetDefaultEndPoint(&setting, out detailedErrorCode);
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

        #endregion Line

    }
}
