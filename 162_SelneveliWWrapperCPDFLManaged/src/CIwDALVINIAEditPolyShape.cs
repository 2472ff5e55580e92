using System;

using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Wrapper.CPDFL.Common;
 
namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
	/// <summary>
	/// polygon edit object.
	/// </summary>
    public class CIwDALVINIAEditPolyShape : CIwDALVINIAEditObject
    {
        #region -- member variable --

        /// <summary>
        /// unmanaged ICNPLEditPolyShape instance
        /// </summary>
        private unsafe DALVINIA.ICNPLEditPolyShape* m_dalviniaEditPolyShape;

        #endregion

        #region -- constructor --

		/// <summary>
		/// constructor(with argument)<br/>
		/// * internal use only. public use is not recommended.
		/// </summary>
        /// <param name="i_attachEditPolyShape">
		/// unmanaged ICNPLEditPolyShape instance.
		/// </param>
		public unsafe CIwDALVINIAEditPolyShape(DALVINIA.ICNPLEditPolyShape* i_attachEditPolyShape)
			: base((DALVINIA.ICNPLEditObject*)i_attachEditPolyShape)
		{
			// The base receives the same pointer as the common edit-object type before this body
			// runs. Attach stores the typed pointer and rejects null with ArgumentNullException.
			const string methodName = "CIwDALVINIAEditPolyShape.CIwDALVINIAEditPolyShape";

			try
			{
				s_logger.LogFunctionStart(methodName, "Argument1 = {0}",
					new object[] { new IntPtr(i_attachEditPolyShape) });

				// process entity is same to attach method
				Attach(i_attachEditPolyShape);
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
		public unsafe CIwDALVINIAEditPolyShape()
			: base(null)
		{
            // Starts with nothing attached, so Detach throws InvalidOperationException until
            // Attach is called.
            m_dalviniaEditPolyShape = null;

			const string methodName = "CIwDALVINIAEditPolyShape.CIwDALVINIAEditPolyShape";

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
	        // Uses only the runtime type, so it works whether or not a pointer is attached.
	        return this.GetType().FullName;
        }

        #endregion

        #region -- attach/detach control method --

		/// <summary>
		/// attach operation.
        /// * internal use only(actually, impossible to call).
		/// </summary>
        /// <param name="i_attachEditPolyShape">
        /// unmanaged ICNPLEditPolyShape instance
		/// </param>
        public unsafe void Attach(DALVINIA.ICNPLEditPolyShape* i_attachEditPolyShape)
        {
			const string methodName = "CIwDALVINIAEditPolyShape.Attach";

			try
			{
				// The argument is logged before the checks, so a rejected null pointer is logged
				// as zero.
				s_logger.LogFunctionStart(methodName, "Argument1 = {0}",
					new object[] { new IntPtr(i_attachEditPolyShape) });

				// The null test encloses the attached-state test, so a null argument always gives
				// ArgumentNullException, even when attached.
				if (i_attachEditPolyShape != null)
                {
                    if (this.m_dalviniaEditPolyShape == null)
                    {
					    // Stored only while the field is empty; an attached pointer is never
					    // overwritten.
					    m_dalviniaEditPolyShape = i_attachEditPolyShape;
                    }
					else
					{
						throw new InvalidOperationException();
					}
				}
				else
				{
					throw new ArgumentNullException("i_attachEditPolyShape");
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
        public unsafe DALVINIA.ICNPLEditPolyShape* Detach()
        {
			DALVINIA.ICNPLEditPolyShape* ret = null;
			const string methodName = "CIwDALVINIAEditPolyShape.Detach";

			try
			{
				s_logger.LogFunctionStart(methodName);

				// verify instance's access available
				this.verifyAccessUnmanagedInstance();

				// The pointer goes back to the caller and the field is cleared, so Attach may run
				// again and a second Detach throws.
				ret = m_dalviniaEditPolyShape;
				m_dalviniaEditPolyShape = null;
			}
			finally
			{
				// Runs in finally, so a failed check is logged with a zero return pointer.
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
				if (m_dalviniaEditPolyShape == null)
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
