using System;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
    #region Class CIwDALVINIAStampAnnotation
    /// <summary>
    /// Class CIwDALVINIAStampAnnotation
    /// </summary>
    public class CIwDALVINIAStampAnnotation : CIwDALVINIAAnnotation
    {
        #region Member

        /// <summary>
        /// Logger instance
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("PDM");

        #endregion Member

        #region Constructor/Destructor

        /// <summary>
        /// Constructor with the paramter
        /// </summary>
        /// <param name="_poDALVINIAStampAnnotation">DALVINIA Stamp Annotation object</param>
        public unsafe CIwDALVINIAStampAnnotation(DALVINIA.ICNPLStampAnnotation* _poDALVINIAStampAnnotation)
        {
            // The base parameterless constructor has already run and left the shared field null,
            // so this Attach finds it empty.
            const string mname = "CIwDALVINIAStampAnnotation.CIwDALVINIAStampAnnotation";
            try
            {
                object[] args = new object[1];
                IntPtr argptr1 = new IntPtr(_poDALVINIAStampAnnotation);
                args[0] = argptr1;
                s_logger.LogFunctionStart(mname, "Argument1 = {0}", args);

                // Binds to the stamp overload of Attach, which stores into the base annotation
                // field.
                Attach(_poDALVINIAStampAnnotation);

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
        public CIwDALVINIAStampAnnotation()
        {
            const string mname = "CIwDALVINIAStampAnnotation.CIwDALVINIAStampAnnotation";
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
            Type t = null;
            // typeof names this class even when the object is a derived type, unlike GetType.
            t = typeof(CIwDALVINIAStampAnnotation);
                string moduleName = t.FullName;
            return moduleName;
        }

        /// <summary>
        /// The DALVINIAStampAnnotation attach method.
        /// </summary>
        /// <param name="_poDALVINIAStampAnnotation">Indicated the DALVINIAStampAnnotation.</param>
        public unsafe void Attach(DALVINIA.ICNPLStampAnnotation* _poDALVINIAStampAnnotation)
        {
            const string mname = "CIwDALVINIAStampAnnotation.Attach";

            try
            {
                object[] args = new object[1];
                IntPtr argptr1 = new IntPtr(_poDALVINIAStampAnnotation);
                args[0] = argptr1;
                s_logger.LogFunctionStart(mname, "Argument1 = {0}", args);
                // Null is tested before the held pointer, so it always gives
                // ArgumentNullException.
                if (_poDALVINIAStampAnnotation == null)
                {
                    throw new ArgumentNullException("_poDALVINIAStampAnnotation");
                }

                // The field is shared with the base class, so a pointer attached through either
                // Attach overload blocks the other.
                if (m_poDALVINIAAnnotation != null)
                {
                    throw new InvalidOperationException();
                }

                // The pointer cast keeps the address unchanged; the stamp object is stored as an
                // annotation pointer.
                m_poDALVINIAAnnotation = (DALVINIA.ICNPLAnnotation*)_poDALVINIAStampAnnotation;

            }
            finally
            {
                s_logger.LogFunctionEnd(mname);
            }
        }

        /// <summary>
        /// The detach method of CIwDALVINIAStampAnnotation.
        /// </summary>
        /// <returns>Unmanaged instance of CIwDALVINIAStampAnnotation.</returns>
        public unsafe DALVINIA.ICNPLStampAnnotation* Detach()
        {
            DALVINIA.ICNPLStampAnnotation* local;

            const string mname = "CIwDALVINIAStampAnnotation.Detach";
            local = null;

            try
            {
                s_logger.LogFunctionStart(mname);

                // Uses the base check, so an empty wrapper throws InvalidOperationException and
                // logs a zero return.
                verifyAccessUnmanagedInstance();

                // Casts back whatever the base field holds. Call this only when the pointer was
                // attached as a stamp.
                local = (DALVINIA.ICNPLStampAnnotation*)m_poDALVINIAAnnotation;

                // The caller owns the pointer from here, and the wrapper is empty.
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

        #endregion Method
    }
    #endregion Class CIwDALVINIAStampAnnotation
}
