using System;

using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Wrapper.CPDFL.Common;
 
namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
	/// <summary>
	/// group edit object.
	/// </summary>
    public class CIwDALVINIAEditGroup : CIwDALVINIAEditObject
    {
        #region -- constructor --

		/// <summary>
		/// constructor(with argument)<br/>
		/// * internal use only. public use is not recommended.
		/// </summary>
        /// <param name="i_dalviniaEditGroup">
		/// unmanaged ICNPLEditGroup instance.
		/// </param>
		public unsafe CIwDALVINIAEditGroup(DALVINIA.ICNPLEditGroup* i_dalviniaEditGroup)
			: base((DALVINIA.ICNPLEditObject*)i_dalviniaEditGroup)
		{
			// This wrapper keeps no typed pointer of its own. The native object is held only
			// through the base class, and this body does no null check on the argument.
			const string methodName = "CIwDALVINIAEditGroup.CIwDALVINIAEditGroup";

			try
			{
				// Only logging runs inside the try, so the catch clauses here see logging failures
				// only.
				s_logger.LogFunctionStart(methodName);
			}
			catch (ArgumentNullException e)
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
		public unsafe CIwDALVINIAEditGroup()
			: base(null)
		{
			// Passes null to the base, so the check below fails until the base field is set.
			const string methodName = "CIwDALVINIAEditGroup.CIwDALVINIAEditGroup";

			s_logger.LogFunctionStart(methodName);

			s_logger.LogFunctionEnd(methodName);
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
				// Checks the base class field, because this class has no typed field of its own.
				if (m_dalviniaEditObject == null)
				{
					InvalidOperationException exception = new InvalidOperationException();
					throw exception;
				}
			}
			catch (Exception e)
			{
				throw e;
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
                CIwAPIException e = new CIwAPIException(tmp, i_detailedErrorCode);
                throw e;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
            }
        }

        #endregion

		#endregion
    }
}
