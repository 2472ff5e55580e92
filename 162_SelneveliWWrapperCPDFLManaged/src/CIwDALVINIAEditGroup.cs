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
                // Any ushort converts to the enum, defined or not. The method always ends by
                // throwing.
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
        #region Group

        /// <summary>
        /// Gets the editor of the objects in the group.
        /// </summary>
        /// <param name="io_patternMatchingOption">How text objects are matched (an IwPatternMatchingOption number).</param>
        /// <returns>The editor.</returns>
        public unsafe CIwDALVINIAContentsEditor GetContentsEditor(ref uint io_patternMatchingOption)
        {
            const string mname = "CIwDALVINIAEditGroup.GetContentsEditor";
            CIwDALVINIAContentsEditor result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                int option = checked((int)io_patternMatchingOption);
                IntPtr editor;
                uint detailedErrorCode;
                ushort errorCode = ((DALVINIA.ICNPLEditGroup*)m_dalviniaEditObject)->GetContentsEditor(ref option, out editor, out detailedErrorCode);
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

        /// <summary>
        /// Puts the group in an optional content group (a layer).
        /// </summary>
        /// <param name="i_optionalContent">The optional content group.</param>
        public unsafe void SetOptionalContent(CIwDALVINIAOptionalContent i_optionalContent)
        {
            const string mname = "CIwDALVINIAEditGroup.SetOptionalContent";
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                if (i_optionalContent == null)
                {
                    throw new ArgumentNullException("i_optionalContent");
                }
                uint detailedErrorCode;
                ushort errorCode = ((DALVINIA.ICNPLEditGroup*)m_dalviniaEditObject)->SetOptionalContent(new IntPtr(i_optionalContent.UnmanagedOptionalContent), out detailedErrorCode);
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
        /// Keeps bates number settings in the piece info of the group.
        /// </summary>
        /// <param name="i_batesNumberData">The settings.</param>
        /// <returns>The piece info.</returns>
        public unsafe CIwDALVINIAPieceInfo CreatePieceInfo(CIwBatesNumberData i_batesNumberData)
        {
            const string mname = "CIwDALVINIAEditGroup.CreatePieceInfo";
            CIwDALVINIAPieceInfo result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                if (i_batesNumberData == null)
                {
                    throw new ArgumentNullException("i_batesNumberData");
                }
                IW_BATES_NUMBER_DATA data;
                i_batesNumberData.ToUnmanaged(&data);
                try
                {
                    IntPtr pieceInfo;
                    uint detailedErrorCode;
                    ushort errorCode = ((DALVINIA.ICNPLEditGroup*)m_dalviniaEditObject)->CreatePieceInfo(&data, out pieceInfo, out detailedErrorCode);
                    if (errorCode != 0)
                    {
                        throwDalviniaError(errorCode, detailedErrorCode);
                    }
                    result = new CIwDALVINIAPieceInfo((DALVINIA.ICNPLPieceInfo*)pieceInfo);
                }
                finally
                {
                    CIwBatesNumberData.ReleaseUnmanaged(&data);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Gets the piece info of the group.
        /// </summary>
        /// <returns>The piece info; null when the group has none.</returns>
        public unsafe CIwDALVINIAPieceInfo GetPieceInfo()
        {
            const string mname = "CIwDALVINIAEditGroup.GetPieceInfo";
            CIwDALVINIAPieceInfo result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                IntPtr pieceInfo;
                uint detailedErrorCode;
                ushort errorCode = ((DALVINIA.ICNPLEditGroup*)m_dalviniaEditObject)->GetPieceInfo(out pieceInfo, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                if (pieceInfo != IntPtr.Zero)
                {
                    result = new CIwDALVINIAPieceInfo((DALVINIA.ICNPLPieceInfo*)pieceInfo);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        #endregion Group

    }
}
