using System;
using System.Linq;
using System.Globalization;

using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Wrapper.CPDFL.Common;
 
namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
	/// <summary>
	/// text edit object.
	/// </summary>
    public partial class CIwDALVINIAEditText : CIwDALVINIAEditObject
    {
        #region -- member variable --

        /// <summary>
        /// unmanaged ICNPLEditText instance
        /// </summary>
        private unsafe DALVINIA.ICNPLEditText* m_dalviniaEditText;

        #endregion

        #region -- constructor --

		/// <summary>
		/// constructor(with argument)<br/>
		/// * internal use only. public use is not recommended.
		/// </summary>
        /// <param name="i_attachEditText">
		/// unmanaged ICNPLEditText instance.
		/// </param>
		public unsafe CIwDALVINIAEditText(DALVINIA.ICNPLEditText* i_attachEditText)
			: base((DALVINIA.ICNPLEditObject*)i_attachEditText)
		{
			// The base receives the same pointer as the common edit-object type first. Attach then
			// stores the typed pointer, and a null argument ends in ArgumentNullException.
			const string methodName = "CIwDALVINIAEditText.CIwDALVINIAEditText";

			try
			{
				s_logger.LogFunctionStart(methodName, "Argument1 = {0}",
					new object[] { new IntPtr(i_attachEditText) });

				// process entity is same to attach method
				Attach(i_attachEditText);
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
		public unsafe CIwDALVINIAEditText()
			: base(null)
		{
			// The typed field is not set here and keeps its default of null, so Detach throws
			// InvalidOperationException until Attach is called.
			const string methodName = "CIwDALVINIAEditText.CIwDALVINIAEditText";

			s_logger.LogFunctionStart(methodName);

			s_logger.LogFunctionEnd(methodName);
		}

		#endregion

        #region -- Basic functions --

        /// <summary>
		/// output text
        /// * can not use even internal.
		/// </summary>
        public override string ToString()
        {
	        string ret = null;

			const string methodName = "CIwDALVINIAEditText.ToString";

			try
			{
				s_logger.LogFunctionStart(methodName);

		        // With one string argument the culture has no effect, so the result equals the
		        // type's full name. No native call is made, so this works while detached.
		        ret = String.Format(CultureInfo.CurrentCulture, "{0}",
			        this.GetType().FullName);
			}
			catch (Exception e)
			{
				throw e;
			}
			finally
			{
				s_logger.LogFunctionEnd(methodName);
			}

			return ret;
        }

        #endregion

        #region -- attach/detach control method --

		/// <summary>
		/// attach operation.
        /// * internal use only(actually, impossible to call).
		/// </summary>
        /// <param name="i_attachEditText">
        /// unmanaged ICNPLEditText instance
		/// </param>
        public unsafe void Attach(DALVINIA.ICNPLEditText* i_attachEditText)
        {
			const string methodName = "CIwDALVINIAEditText.Attach";

			try
			{
				s_logger.LogFunctionStart(methodName);

				// The null test wraps the attached-state test, so a null argument always gives
				// ArgumentNullException, even on an attached instance.
				if (i_attachEditText != null)
                {
                    if (this.m_dalviniaEditText == null)
                    {
					    // Set only while empty; an attached pointer is never overwritten, and
					    // Detach must run first.
					    m_dalviniaEditText = i_attachEditText;
                    }
					else
					{
						InvalidOperationException exception = new InvalidOperationException();
						throw exception;
					}
				}
				else
				{
					ArgumentNullException aEx = new ArgumentNullException("i_attachEditText");
					throw aEx;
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
        public unsafe DALVINIA.ICNPLEditText* Detach()
        {
			DALVINIA.ICNPLEditText* ret = null;
			const string methodName = "CIwDALVINIAEditText.Detach";

			try
			{
				s_logger.LogFunctionStart(methodName);

				this.verifyAccessUnmanagedInstance();

				// The pointer is returned and the field cleared, so Attach can run again and a
				// second Detach throws.
				ret = m_dalviniaEditText;
				m_dalviniaEditText = null;
			}
			catch (Exception e)
			{
				throw e;
			}
			finally
			{
				// Runs even when the check throws; ret is then null and the log shows zero.
				s_logger.LogFunctionEnd(methodName, "Return = {0}", new object[] { new IntPtr(ret) });
			}

			return ret;
        }

        #endregion


        #region -- DALVINIA API methods --

        /// <summary>
        /// RZ005: Text replacement function<br/>
        /// * reduced form
        /// </summary>
        /// <param name="i_StartIndex">
        /// text replacement by index<br/>
        /// Position to start the change(Starting from 0)(*1)(*3)
		/// </param>
		/// <param name="i_EndIndex">
        /// text replacement by index<br/>
		/// End position to change(Starting from 0)(*2)(*3)
		/// </param>
		/// <param name="i_RepStr">
		/// text replacement by text<br/>
		/// Replacement string<br/>
		/// need not put NULL at the end when set
		/// </param>
        /// <param name="o_ChrNumber">
        /// Number of total replacement strings once to be opposite (number)
        /// </param>
        /// <returns>
        /// result is that object can change. 
        /// </returns>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool ReplaceTxt(int i_StartIndex, int i_EndIndex, string i_RepStr, int o_ChrNumber)
        {
            // Forwards to the five-argument overload with null as the final argument and returns
            // its result unchanged.
            bool ret = this.ReplaceTxt(i_StartIndex, i_EndIndex, i_RepStr, o_ChrNumber, null);
            return ret;
        }

        #endregion
          

		#region -- property(unsafe) --

		/// <summary>
		/// property:unmanaged value m_dalviniaEditText for internal use
		/// </summary>
        public unsafe DALVINIA.ICNPLEditText* p_m_dalviniaEditText
        {
            get
            {
                // Returns the field without checking it, so this is null before Attach and after
                // Detach. Reading it does not detach.
                DALVINIA.ICNPLEditText* ret = m_dalviniaEditText;
                return ret;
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
				if (m_dalviniaEditText == null)
				{
					InvalidOperationException exception = new InvalidOperationException();
					throw exception;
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
                CIwAPIException e = new CIwAPIException(tmp, i_detailedErrorCode);
                throw e;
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
