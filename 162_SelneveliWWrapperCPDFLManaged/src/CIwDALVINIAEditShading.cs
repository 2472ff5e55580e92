using System;

using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Wrapper.CPDFL.Common;
 
namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
	/// <summary>
	/// shading edit object.
	/// </summary>
    public class CIwDALVINIAEditShading : CIwDALVINIAEditObject
    {
        #region -- member variable --

        /// <summary>
        /// unmanaged ICNPLEditShading instance
        /// </summary>
        private unsafe DALVINIA.ICNPLEditShading* m_dalviniaEditShading;

        #endregion

        #region -- constructor --

		/// <summary>
		/// constructor(with argument)<br/>
		/// * internal use only. public use is not recommended.
		/// </summary>
        /// <param name="i_dalviniaEditShading">
		/// unmanaged ICNPLEditShading instance.
		/// </param>
		public unsafe CIwDALVINIAEditShading(DALVINIA.ICNPLEditShading* i_dalviniaEditShading)
			: base((DALVINIA.ICNPLEditObject*)i_dalviniaEditShading)
		{
			// The base already holds this pointer as the common edit-object type. Attach stores
			// the typed copy and rejects null with ArgumentNullException.
			const string methodName = "CIwDALVINIAEditShading.CIwDALVINIAEditShading";

			try
			{
				s_logger.LogFunctionStart(methodName, "Argument1 = {0}",
					new object[] { new IntPtr(i_dalviniaEditShading) });

				// process entity is same to attach method
				Attach(i_dalviniaEditShading);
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
		public unsafe CIwDALVINIAEditShading()
			: base(null)
		{
            // Nothing is attached yet, so Detach throws InvalidOperationException until Attach is
            // called.
            m_dalviniaEditShading = null;

			const string methodName = "CIwDALVINIAEditShading.CIwDALVINIAEditShading";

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
	        // Uses only the runtime type, so it needs no attached pointer and makes no native
	        // call.
	        return this.GetType().FullName;
        }

        #endregion

        #region -- attach/detach control method --

		/// <summary>
		/// attach operation.
        /// * internal use only(actually, impossible to call).
		/// </summary>
        /// <param name="i_attachEditShading">
        /// unmanaged ICNPLEditShading instance
		/// </param>
        public unsafe void Attach(DALVINIA.ICNPLEditShading* i_attachEditShading)
        {
			const string methodName = "CIwDALVINIAEditShading.Attach";

			try
			{
				// The argument is logged before the checks, so a rejected null appears in the log
				// as zero.
				s_logger.LogFunctionStart(methodName, "Argument1 = {0}",
					new object[] { new IntPtr(i_attachEditShading) });

				// The null test wraps the attached-state test, so null always gives
				// ArgumentNullException, whatever the attached state.
				if (i_attachEditShading != null)
                {
                    if (this.m_dalviniaEditShading == null)
                    {
					    // Stored only when empty; a held pointer is never replaced, and Detach
					    // must run first.
					    m_dalviniaEditShading = i_attachEditShading;
                    }
					else
					{
						throw new InvalidOperationException();
					}
				}
				else
				{
					throw new ArgumentNullException("i_attachEditShading");
				}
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
        public unsafe DALVINIA.ICNPLEditShading* Detach()
        {
			DALVINIA.ICNPLEditShading* ret = null;
			const string methodName = "CIwDALVINIAEditShading.Detach";

			try
			{
				s_logger.LogFunctionStart(methodName);

				// verify instance's access available
				this.verifyAccessUnmanagedInstance();

				// Returning the pointer and clearing the field lets Attach run again; a second
				// Detach throws InvalidOperationException.
				ret = m_dalviniaEditShading;
				m_dalviniaEditShading = null;
			}
			catch (Exception e)
			{
				throw e;
			}
			finally
			{
				// Logged in finally, so a failed check still logs, with a zero return pointer.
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
				if (m_dalviniaEditShading == null)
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
                // Any ushort converts to the enum, defined or not. This method never returns
                // normally.
                IwErrorCode tmp = (IwErrorCode)i_errorCode;
                throw new CIwAPIException(tmp, i_detailedErrorCode);
            }
            finally
            {
            }
        }

        #endregion

		#endregion

        #region -- static variable --

        /// <summary>
        /// static reference to logger
        /// </summary>
        private static readonly CIwLogger s_logger = CIwLogManager.GetLogger("PDM");

        #endregion
    }
}
