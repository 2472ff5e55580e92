using System;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
    #region Class CIwDALVINIAAnnotation
    /// <summary>
    /// Class CIwDALVINIAAnnotation
    /// </summary>
    public class CIwDALVINIAAnnotation
    {
        #region Member

        /// <summary>
        /// Logger instance
        /// </summary>
        private protected static CIwLogger s_logger = CIwLogManager.GetLogger("PDM");
        /// <summary>
        /// DALVINIAAnnotation instance
        /// </summary>
        private protected unsafe DALVINIA.ICNPLAnnotation* m_poDALVINIAAnnotation;

        #endregion Member

        #region Constructor/Destructor

        /// <summary>
        /// Constructor with the paramter.
        /// </summary>
        /// <param name="_poDALVINIAAnnotation">CNLPAnnotation object.</param>
        public unsafe CIwDALVINIAAnnotation(DALVINIA.ICNPLAnnotation* _poDALVINIAAnnotation)
        {
            // Same as the parameterless constructor plus Attach. A null pointer fails with
            // ArgumentNullException.
            const string mname = "CIwDALVINIAAnnotation.CIwDALVINIAAnnotation";
            try
            {
                object[] args = new object[1];
                // IntPtr only carries the address into the log arguments.
                IntPtr argptr1 = new IntPtr(_poDALVINIAAnnotation);
                args[0] = argptr1;
                s_logger.LogFunctionStart(mname, "Argument1 = {0}", args);

                Attach(_poDALVINIAAnnotation);

            }
            catch (ArgumentNullException)
            {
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
        public unsafe CIwDALVINIAAnnotation()
        {
            // Subclass constructors run this one first, so the shared field is null before their
            // own Attach.
            m_poDALVINIAAnnotation = null;
            const string mname = "CIwDALVINIAAnnotation.CIwDALVINIAAnnotation";
            s_logger.LogFunctionStart(mname);
            s_logger.LogFunctionEnd(mname);
        }

        #endregion Constructor/Destructor

        #region Method

        /// <summary>
        /// The DALVINIAAnnotation attach method.
        /// </summary>
        /// <param name="_poDALVINIAAnnotation">DALVINIAAnnotation object.</param>
        public unsafe void Attach(DALVINIA.ICNPLAnnotation* _poDALVINIAAnnotation)
        {
            const string mname = "CIwDALVINIAAnnotation.Attach";

            try
            {
                object[] args = new object[1];
                IntPtr argptr1 = new IntPtr(_poDALVINIAAnnotation);
                args[0] = argptr1;
                s_logger.LogFunctionStart(mname, "Argument1 = {0}", args);

                // Null is checked first, so it gives ArgumentNullException even when a pointer is
                // already held.
                if (_poDALVINIAAnnotation == null)
                {
                    throw new ArgumentNullException("_poDALVINIAAnnotation");
                }

                // The field is shared with the stamp and popup subclasses, so a pointer attached
                // through any of their Attach methods blocks this one.
                if (m_poDALVINIAAnnotation != null)
                {
                    throw new InvalidOperationException();
                }

                m_poDALVINIAAnnotation = _poDALVINIAAnnotation;

            }
            finally
            {
                s_logger.LogFunctionEnd(mname);
            }
        }

        /// <summary>
        /// The detach method of CIwDALVINIAAnnotation.
        /// </summary>
        /// <returns>Unmanaged instance of CIwDALVINIAAnnotation.</returns>
        public unsafe DALVINIA.ICNPLAnnotation* Detach()
        {
            DALVINIA.ICNPLAnnotation* local;

            const string mname = "CIwDALVINIAAnnotation.Detach";
            // Stays null until the copy, so a failed Detach logs a zero return.
            local = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                // Protected so subclass Detach methods can reuse the same empty check.
                verifyAccessUnmanagedInstance();

                local = m_poDALVINIAAnnotation;

                // The caller now owns the pointer, and the wrapper can be attached again.
                m_poDALVINIAAnnotation = null;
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
        /// Gets the unmanaged pointer.
        /// </summary>
        public unsafe DALVINIA.ICNPLAnnotation* p_m_dalviniaAnnotation
        {
            // Returns the same pointer as ToUnmanaged. Reading it does not detach, and it is null
            // when nothing is attached.
            get { return m_poDALVINIAAnnotation; }
        }

        /// <summary>
        /// Method to convert the object into unmanaged pointer.
        /// </summary>
        /// <returns></returns>
        public unsafe DALVINIA.ICNPLAnnotation* ToUnmanaged()
        {
            // Does not clear the field; the wrapper still holds the pointer afterwards.
            return m_poDALVINIAAnnotation;
        }

        /// <summary>
        /// Method to verify the instance.
        /// </summary>
        protected unsafe void verifyAccessUnmanagedInstance()
        {
            try
            {
                if (m_poDALVINIAAnnotation == null)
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
        protected static void throwDalviniaError(ushort i_errorCode, uint i_detailedErrorCode)
        {
            try
            {
                // Protected so subclasses can raise the same exception. It never returns normally.
                IwErrorCode error = (IwErrorCode)(i_errorCode);

                throw new CIwAPIException(error, i_detailedErrorCode);

            }
            finally
            {
            }
        }

        #endregion Method
    }
    #endregion Class CIwDALVINIAAnnotation
}
