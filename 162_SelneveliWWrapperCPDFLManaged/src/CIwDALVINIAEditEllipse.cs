using System;

using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Wrapper.CPDFL.Common;
 
namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
	/// <summary>
	/// ellipse edit object.
	/// </summary>
    public class CIwDALVINIAEditEllipse : CIwDALVINIAEditObject
    {
        #region -- member variable --

        /// <summary>
        /// unmanaged ICNPLEditEllipse instance
        /// </summary>
        private unsafe DALVINIA.ICNPLEditEllipse* m_dalviniaEditEllipse;

        #endregion

        #region -- constructor --

		/// <summary>
		/// constructor(with argument)<br/>
		/// * internal use only. public use is not recommended.
		/// </summary>
        /// <param name="i_cnpEditEllipse">
		/// unmanaged ICNPLEditEllipse instance.
		/// </param>
		public unsafe CIwDALVINIAEditEllipse(DALVINIA.ICNPLEditEllipse* i_cnpEditEllipse)
			: base((DALVINIA.ICNPLEditObject*)i_cnpEditEllipse)
		{
			// The base already holds this pointer as the common edit-object type. Attach stores
			// the typed copy and rejects null with ArgumentNullException.
			const string methodName = "CIwDALVINIAEditEllipse.CIwDALVINIAEditEllipse";

			try
			{
				s_logger.LogFunctionStart(methodName, "Argument1 = {0}",
					new object[] { new IntPtr(i_cnpEditEllipse) });

				// process entity is same to attach method
				Attach(i_cnpEditEllipse);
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
		public unsafe CIwDALVINIAEditEllipse()
			: base(null)
		{
            // Nothing is attached yet, so Detach throws InvalidOperationException until Attach is
            // called.
            m_dalviniaEditEllipse = null;

			const string methodName = "CIwDALVINIAEditEllipse.CIwDALVINIAEditEllipse";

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
	        // Reports the runtime type only, so it needs no attached pointer.
	        return this.GetType().FullName;
        }

        #endregion

        #region -- attach/detach control method --

		/// <summary>
		/// attach operation.
        /// * internal use only(actually, impossible to call).
		/// </summary>
        /// <param name="i_attachEditEllipse">
        /// unmanaged ICNPLEditEllipse instance
		/// </param>
        public unsafe void Attach(DALVINIA.ICNPLEditEllipse* i_attachEditEllipse)
        {
			const string methodName = "CIwDALVINIAEditEllipse.Attach";

			try
			{
				// The argument is logged before validation, so a rejected null pointer still
				// appears in the log as zero.
				s_logger.LogFunctionStart(methodName, "Argument1 = {0}",
					new object[] { new IntPtr(i_attachEditEllipse) });

				// Null is tested before the attached state, so a null argument gives
				// ArgumentNullException even on an attached instance.
				if (i_attachEditEllipse == null)
				{
					throw new ArgumentNullException("i_attachEditEllipse");
				}

				// Attach never overwrites a held pointer; call Detach first or this throws
				// InvalidOperationException.
				if (this.m_dalviniaEditEllipse != null)
				{
					throw new InvalidOperationException();
				}

				// Only the typed field changes; the base class is not given the pointer here.
				m_dalviniaEditEllipse = i_attachEditEllipse;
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
        public unsafe DALVINIA.ICNPLEditEllipse* Detach()
        {
			DALVINIA.ICNPLEditEllipse* ret = null;
			const string methodName = "CIwDALVINIAEditEllipse.Detach";

			try
			{
				s_logger.LogFunctionStart(methodName);

				// verify instance's access available
				this.verifyAccessUnmanagedInstance();

				// Handing the pointer back and clearing the field lets Attach run again; a second
				// Detach throws.
				ret = m_dalviniaEditEllipse;
				m_dalviniaEditEllipse = null;
			}
			finally
			{
				// Logged in finally, so a failed check is logged with a zero return pointer.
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
				if (m_dalviniaEditEllipse == null)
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
                // Any ushort converts to the enum, defined or not. The method always ends by
                // throwing.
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
