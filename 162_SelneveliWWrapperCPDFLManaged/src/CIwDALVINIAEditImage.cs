using System;

using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Wrapper.CPDFL.Common;

namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
    /// <summary>
    /// Image edit object<br/>
	/// * internal use only. public use is not recommended.
    /// </summary>
    public class CIwDALVINIAEditImage : CIwDALVINIAEditObject
    {
        #region -- member variable --

        /// <summary>
        /// unmanaged ICNPLEditImage instance
        /// </summary>
        private unsafe DALVINIA.ICNPLEditImage* m_dalviniaEditImage;

        #endregion

		#region -- constructor/destructor --

		/// <summary>
		/// constructor(with argument)<br/>
		/// * internal use only. public use is not recommended.
		/// </summary>
        /// <param name="i_dalviniaEditImage">
		/// unmanaged ICNPLEditImage instance.
		/// </param>
		public unsafe CIwDALVINIAEditImage(DALVINIA.ICNPLEditImage* i_dalviniaEditImage)
			: base((DALVINIA.ICNPLEditObject*)i_dalviniaEditImage)
		{
			// The base already holds this pointer as the common edit-object type. Only
			// ArgumentNullException is caught here; every other exception passes straight through,
			// and the end is still logged.
			const string methodName = "CIwDALVINIAEditImage.CIwDALVINIAEditImage";

			try
			{
				s_logger.LogFunctionStart(methodName, "Argument1 = {0}",
					new object[] { new IntPtr(i_dalviniaEditImage) });

				// process entity is same to attach method
				Attach(i_dalviniaEditImage);
			}
			catch (ArgumentNullException e) // ArgumentNullException occured at attach method.
			{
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
		public unsafe CIwDALVINIAEditImage()
			: base(null)
		{
            // Nothing is attached yet, so Detach throws InvalidOperationException until Attach is
            // called.
            m_dalviniaEditImage = null;

			const string methodName = "CIwDALVINIAEditImage.CIwDALVINIAEditImage";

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
	        // Uses only the runtime type, so it works with or without an attached pointer.
	        return this.GetType().FullName;
        }

        #endregion

        #region -- attach/detach control method --

		/// <summary>
		/// attach operation.
        /// * internal use only(actually, impossible to call).
		/// </summary>
        /// <param name="i_attachEditImage">
        /// unmanaged ICNPLEditImage instance
		/// </param>
        public unsafe void Attach(DALVINIA.ICNPLEditImage* i_attachEditImage)
        {
			const string methodName = "CIwDALVINIAEditImage.Attach";

			try
			{
				// The argument is logged before it is checked, so a rejected null shows as zero.
				s_logger.LogFunctionStart(methodName, "Argument1 = {0}",
					new object[] { new IntPtr(i_attachEditImage) });

				// Null is checked first, so a null argument always gives ArgumentNullException,
				// whatever the attached state.
				if (i_attachEditImage == null)
				{
					throw new ArgumentNullException("i_attachEditImage");
				}

				// A held pointer is never replaced; Detach must run first or this throws
				// InvalidOperationException.
				if (this.m_dalviniaEditImage != null)
				{
					throw new InvalidOperationException();
				}

				// Only the typed field is set; the base class is not given the pointer here.
				m_dalviniaEditImage = i_attachEditImage;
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
        public unsafe DALVINIA.ICNPLEditImage* Detach()
        {
			DALVINIA.ICNPLEditImage* ret = null;
			const string methodName = "CIwDALVINIAEditImage.Detach";

			try
			{
				s_logger.LogFunctionStart(methodName);

				// verify instance's access available
				this.verifyAccessUnmanagedInstance();

				// Returning the pointer and clearing the field lets Attach run again; a second
				// Detach throws.
				ret = m_dalviniaEditImage;
				m_dalviniaEditImage = null;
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
				if (m_dalviniaEditImage == null)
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
                // Any ushort converts to the enum, defined or not. The method always throws.
                IwErrorCode tmp = (IwErrorCode)i_errorCode;
                throw new CIwAPIException(tmp, i_detailedErrorCode);
            }
            finally
            {
            }
        }

        #endregion

		#endregion

        #region Image

        /// <summary>
        /// Gets the name of the image in the page resources.
        /// </summary>
        /// <returns>The name; empty until the page was written.</returns>
        public unsafe String GetResourceName()
        {
            const string mname = "CIwDALVINIAEditImage.GetResourceName";
            String result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode;
                ushort errorCode = m_dalviniaEditImage->GetResourceName(out result, out detailedErrorCode);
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

        #endregion Image

        #region -- static variable --

        /// <summary>
        /// static reference to logger
        /// </summary>
        private static readonly CIwLogger s_logger = CIwLogManager.GetLogger("PDM");

        #endregion

	}
}
