using System;

using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Wrapper.CPDFL.Common;
 
namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
	/// <summary>
	/// round rectangle edit object.
	/// </summary>
    public class CIwDALVINIAEditRoundRect : CIwDALVINIAEditObject
    {
        #region -- member variable --

        /// <summary>
        /// unmanaged ICNPLEditRoundRect instance
        /// </summary>
        private unsafe DALVINIA.ICNPLEditRoundRect* m_dalviniaEditRoundRect;

        #endregion

        #region -- constructor --

		/// <summary>
		/// constructor(with argument)<br/>
		/// * internal use only. public use is not recommended.
		/// </summary>
        /// <param name="i_attachEditRoundRect">
		/// unmanaged ICNPLEditRoundRect instance.
		/// </param>
		public unsafe CIwDALVINIAEditRoundRect(DALVINIA.ICNPLEditRoundRect* i_attachEditRoundRect)
			: base((DALVINIA.ICNPLEditObject*)i_attachEditRoundRect)
		{
			// The base constructor has already received the same pointer, cast to the common
			// edit-object type, before this body runs. Attach then stores the typed pointer, and a
			// null argument ends in ArgumentNullException.
			const string methodName = "CIwDALVINIAEditRoundRect.CIwDALVINIAEditRoundRect";

			try
			{
				s_logger.LogFunctionStart(methodName, "Argument1 = {0}",
					new object[] { new IntPtr(i_attachEditRoundRect) });

				// process entity is same to attach method
				Attach(i_attachEditRoundRect);
			}
			catch (ArgumentNullException e) // ArgumentNullException occured at attach method.
			{
				throw e;
			}
			catch (Exception e)
			{
				// unknown!(regeneration of exception)
				throw e;
			}
			finally
			{
				s_logger.LogFunctionEnd(methodName);
			}
		}

		/// <summary>
		/// constructor(no argument)<br/>
		/// * internal use only. public use is not recommended.
		/// </summary>
		public unsafe CIwDALVINIAEditRoundRect()
			: base(null)
		{
            // Built with nothing attached, so Detach throws InvalidOperationException until Attach
            // supplies a pointer.
            m_dalviniaEditRoundRect = null;

			const string methodName = "CIwDALVINIAEditRoundRect.CIwDALVINIAEditRoundRect";

			s_logger.LogFunctionStart(methodName);

			s_logger.LogFunctionEnd(methodName);
		}

		#endregion

        #region -- Basic functions --

        /// <summary>
		/// output text<br/>
		/// return the name of this class.
        /// * can not use even internal.
		/// </summary>
        public override string ToString()
        {
	        // Reports the runtime type, so it makes no native call and works whether or not a
	        // pointer is attached.
	        return this.GetType().FullName;
        }

        #endregion

        #region -- attach/detach control method --

		/// <summary>
		/// attach operation.
        /// * internal use only(actually, impossible to call).
		/// </summary>
        /// <param name="i_attachEditRoundRect">
        /// unmanaged ICNPLEditRoundRect instance
		/// </param>
        public unsafe void Attach(DALVINIA.ICNPLEditRoundRect* i_attachEditRoundRect)
        {
			const string methodName = "CIwDALVINIAEditRoundRect.Attach";

			try
			{
				s_logger.LogFunctionStart(methodName);

				// Null is checked before the attached state, so a null argument always gives
				// ArgumentNullException.
				if (i_attachEditRoundRect == null)
				{
					throw new ArgumentNullException("i_attachEditRoundRect");
				}

				// An attached pointer is never replaced. Detach must run first, otherwise this
				// throws InvalidOperationException.
				if (this.m_dalviniaEditRoundRect != null)
				{
					throw new InvalidOperationException();
				}

				// Only this class's typed field is set here; the pointer is not passed on to the
				// base class.
				m_dalviniaEditRoundRect = i_attachEditRoundRect;
			}
			catch (Exception e)
			{
				throw e;
			}
			finally
			{
				s_logger.LogFunctionEnd(methodName);
			}
        }

		/// <summary>
		/// detach operation.
        /// * internal use only.
		/// </summary>
        public unsafe DALVINIA.ICNPLEditRoundRect* Detach()
        {
			DALVINIA.ICNPLEditRoundRect* ret = null;
			const string methodName = "CIwDALVINIAEditRoundRect.Detach";

			try
			{
				s_logger.LogFunctionStart(methodName);

				// verify instance's access available
				this.verifyAccessUnmanagedInstance();

				// The pointer goes back to the caller and the field is cleared, so Attach can be
				// called again and a second Detach throws.
				ret = m_dalviniaEditRoundRect;
				m_dalviniaEditRoundRect = null;
			}
			finally
			{
				// Runs even when the check throws; ret is then still null and the log shows a zero
				// pointer.
				s_logger.LogFunctionEnd(methodName, "Return = {0}", new object[] { new IntPtr(ret) });
			}

			return ret;
        }

        #endregion


		#region -- private method --

        #region -- Verification control methods --

		/// <summary>
		/// internal unmanaged instance access availability check
		/// </summary>
        private unsafe void verifyAccessUnmanagedInstance()
        {
			try
			{
				if (m_dalviniaEditRoundRect == null)
				{
					throw new InvalidOperationException();
				}
			}
			finally
			{
			}
        }

        /// <summary>
        /// handle error code processing
        /// </summary>
        /// <param name="i_errorCode">
        /// Error code for API function
        /// </param>
		/// <param name="i_detailedErrorCode">
		/// Detailed Error code for API function
		/// </param>
        private static void throwDalviniaError(UInt16 i_errorCode, UInt32 i_detailedErrorCode)
        {
            try
            {
                // Any ushort converts to the enum, whether or not it is a defined member. This
                // method never returns normally.
                IwErrorCode tmp = (IwErrorCode)i_errorCode;
                throw new CIwAPIException(tmp, i_detailedErrorCode);
            }
            finally
            {
            }
        }

        #endregion

		#endregion

        #region Round rectangle

        /// <summary>
        /// Gets the radii of the rounded corners.
        /// </summary>
        /// <param name="o_radiusX">Set to the horizontal radius.</param>
        /// <param name="o_radiusY">Set to the vertical radius.</param>
        public unsafe void GetRoundRadius(ref IW_DALVINIA_FIXED o_radiusX, ref IW_DALVINIA_FIXED o_radiusY)
        {
            const string mname = "CIwDALVINIAEditRoundRect.GetRoundRadius";
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                int radiusX, radiusY;
                uint detailedErrorCode;
                ushort errorCode = m_dalviniaEditRoundRect->GetRoundRadius(out radiusX, out radiusY, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                o_radiusX = radiusX;
                o_radiusY = radiusY;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname);
            }
        }

        #endregion Round rectangle

        #region -- static variable --

        /// <summary>
        /// static reference to logger
        /// </summary>
        private static readonly CIwLogger s_logger = CIwLogManager.GetLogger("PDM");

        #endregion
    }
}
