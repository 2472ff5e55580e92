using System;
using Selnevel.iW.Wrapper.CPDFL;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
    #region Class CIwDALVINIAAcroField
    /// <summary>
    /// Class CIwDALVINIAAcroField
    /// </summary>
    public class CIwDALVINIAAcroField
    {
        #region Member

        /// <summary>
        /// Logger instance
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("PDM");
        /// <summary>
        /// DALVINIAAcroField instance
        /// </summary>
        private unsafe DALVINIA.ICNPLAcroField* m_dalviniaAcroField;

        #endregion Member

        #region Constructor/Destructor

        /// <summary>
        /// Constructor with the paramter.
        /// </summary>
        /// <param name="i_dalviniaAcroField">DALVINIA Acro Field object</param>
        public unsafe CIwDALVINIAAcroField(DALVINIA.ICNPLAcroField* i_dalviniaAcroField)
        {
            // Building with a pointer is the same as the parameterless constructor followed by
            // Attach. A null pointer fails here with ArgumentNullException and no object is
            // created.
            const string mname = "CIwDALVINIAAcroField.CIwDALVINIAAcroField";
            try
            {
                object[] args = new object[1];
                // The pointer is wrapped in an IntPtr only so the logger can format its address.
                // Logging neither checks nor keeps it.
                IntPtr argptr1 = new IntPtr(i_dalviniaAcroField);
                args[0] = argptr1;
                s_logger.LogFunctionStart(mname, "Argument1 = {0}", args);

                // Attach unmanaged object.
                Attach(i_dalviniaAcroField);

            }
            catch (ArgumentNullException)
            {
                // A bare throw keeps the original stack trace. The finally logs the end on success
                // and failure alike.
                throw;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname);
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public unsafe CIwDALVINIAAcroField()
        {
            // Starts empty: Detach throws and ToUnmanaged returns null until Attach supplies a
            // pointer.
            m_dalviniaAcroField = null;
            const string mname = "CIwDALVINIAAcroField.CIwDALVINIAAcroField";
            s_logger.LogFunctionStart(mname);
            s_logger.LogFunctionEnd(mname);
        }

        #endregion Constructor/Destructor

        #region Method
        /// <summary>
        /// Override method.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {               
            // GetType gives the runtime type, so a subclass reports its own full name rather than
            // this one.
            string moduleName = GetType().FullName;
            return moduleName;
        }

        /// <summary>
        /// The DALVINIAAcroField attach method.
        /// </summary>
        /// <param name="i_attachAcroField">DALVINIA Acro Field object</param>
        public unsafe void Attach(DALVINIA.ICNPLAcroField* i_attachAcroField)
        {
            const string mname = "CIwDALVINIAAcroField.Attach";

            try
            {
                object[] args = new object[1];
                IntPtr argptr1 = new IntPtr(i_attachAcroField);
                args[0] = argptr1;
                s_logger.LogFunctionStart(mname, "Argument1 = {0}", args);

                // Null is checked first, so a null argument raises ArgumentNullException even when
                // a pointer is already held.
                if (i_attachAcroField == null)
                {
                    throw new ArgumentNullException("i_attachAcroField");
                }

                // Only one pointer is held at a time. To replace it, call Detach first; otherwise
                // this throws and the held pointer stays.
                if (m_dalviniaAcroField != null)
                {
                    throw new InvalidOperationException();
                }

                m_dalviniaAcroField = i_attachAcroField;

            }
            finally
            {
                s_logger.LogFunctionEnd(mname);
            }
        }

        /// <summary>
        /// The detach method of CIwDALVINIAAcroField.
        /// </summary>
        /// <returns>Unmanaged instance of CIwDALVINIAAcroField.</returns>
        public unsafe DALVINIA.ICNPLAcroField* Detach()
        {
            // Starts null so the finally logs a zero return when the check below throws.
            DALVINIA.ICNPLAcroField* local = null;

            const string mname = "CIwDALVINIAAcroField.Detach";
            try
            {
                s_logger.LogFunctionStart(mname);
                // An empty wrapper throws InvalidOperationException, so two Detach calls in a row
                // always fail on the second.
                verifyAccessUnmanagedInstance();

                local = m_dalviniaAcroField;

                // Cleared after the copy, so the caller takes over the pointer and this wrapper no
                // longer refers to it.
                m_dalviniaAcroField = null;
            }
            finally
            {
                object[] args = new object[1];
                IntPtr argptr2 = new IntPtr(local);
                args[0] = argptr2;
                s_logger.LogFunctionEnd(mname, "Return = {0}", args);
            }
            return local;
        }

        /// <summary>
        /// Method to convert the object into unmanaged pointer.
        /// </summary>
        /// <returns></returns>
        public unsafe DALVINIA.ICNPLAcroField* ToUnmanaged()
        {
            // Hands out the pointer without clearing or checking it. Returns null when nothing is
            // attached or after Detach.
            return m_dalviniaAcroField;
        }

        /// <summary>
        /// Method to verify the instance.
        /// </summary>
        private unsafe void verifyAccessUnmanagedInstance()
        {
            try
            {
                if (m_dalviniaAcroField == null)
                {
                    throw new InvalidOperationException();
                }

            }
            finally
            {
            }
        }

        /// <summary>
        /// Method to throw the DALVINIA Error.
        /// </summary>
        /// <param name="i_errorCode">The error code</param>
        /// <param name="i_detailedErrorCode">Indicate the error code of detailed error code</param>
        private static void throwDalviniaError(ushort i_errorCode, uint i_detailedErrorCode)
        {
            try
            {
                // This method never returns normally; every call ends in a CIwAPIException
                // carrying both codes.
                IwErrorCode error = (IwErrorCode)(i_errorCode);

                throw new CIwAPIException(error, i_detailedErrorCode);

            }
            finally
            {
            }
        }

        #endregion Method
    }
    #endregion Class CIwDALVINIAAcroField
}
