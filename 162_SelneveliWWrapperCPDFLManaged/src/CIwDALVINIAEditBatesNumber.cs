using System;

using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Wrapper.CPDFL.Common;
 
namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
	/// <summary>
	/// BatesNumber edit object.
	/// </summary>
    public class CIwDALVINIAEditBatesNumber : CIwDALVINIAEditObject
    {
        #region -- constructor --

		/// <summary>
		/// constructor(with argument)<br/>
		/// * internal use only. public use is not recommended.
		/// </summary>
        /// <param name="i_dalviniaEditBatesNumber">
		/// unmanaged ICNPLEditBatesNumber instance.
		/// </param>
		public unsafe CIwDALVINIAEditBatesNumber(DALVINIA.ICNPLEditBatesNumber* i_dalviniaEditBatesNumber)
			: base((DALVINIA.ICNPLEditObject*)i_dalviniaEditBatesNumber)
		{
			// There is no typed field and no argument-free constructor, so the native object is
			// held only through the base class. This body does not check the argument for null.
			const string methodName = "CIwDALVINIAEditBatesNumber.CIwDALVINIAEditBatesNumber";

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
				// Checks the base class field, since this class keeps no typed pointer.
				if (m_dalviniaEditObject == null)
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
        #region Bates number

        /// <summary>
        /// Gets the editor of the objects in the bates number.
        /// </summary>
        /// <param name="io_patternMatchingOption">How text objects are matched (an IwPatternMatchingOption number).</param>
        /// <returns>The editor.</returns>
        public unsafe CIwDALVINIAContentsEditor GetContentsEditor(ref uint io_patternMatchingOption)
        {
            const string mname = "CIwDALVINIAEditBatesNumber.GetContentsEditor";
            CIwDALVINIAContentsEditor result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                int option = checked((int)io_patternMatchingOption);
                IntPtr editor;
                uint detailedErrorCode;
                ushort errorCode = ((DALVINIA.ICNPLEditBatesNumber*)m_dalviniaEditObject)->GetContentsEditor(ref option, out editor, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                io_patternMatchingOption = checked((uint)option);
                result = new CIwDALVINIAContentsEditor(editor);
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        #endregion Bates number

    }
}
