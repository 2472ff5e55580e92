/*
 * Holds one raw pointer to an unmanaged PDF package info object, with public constructors, Attach
 * and Detach. Attach stores a pointer only when it is not null and no other is held. Detach
 * returns the held pointer and empties the wrapper, or throws InvalidOperationException when there
 * is none. The parameterless constructor leaves the field at its default null and only logs, so
 * such a wrapper needs Attach before Detach can succeed. No operations on the package info are
 * exposed beyond these, and pointer values are not written to the log.
 */
using System;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Common.Library.Log;




namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
    #region Class CIwDALVINIAPdfPackageInfo
    /// <summary>
    /// Class CIwDALVINIAPdfPackageInfo
    /// </summary>
    public class CIwDALVINIAPdfPackageInfo
    {
        #region Member

        /// <summary>
        /// Logger instance
        /// </summary>
        internal static CIwLogger s_logger = CIwLogManager.GetLogger("PDM");
        /// <summary>
        /// DALVINIAPdfPackageInfo instance
        /// </summary>
        private unsafe DALVINIA.ICNPLPdfPackageInfo* m_poDALVINIAPdfPackageInfo;

        #endregion Member

        #region Constructor/Destructor

        /// <summary>
        /// Constructor with the paramter.
        /// </summary>
        /// <param name="i_poDALVINIAPdfPackageInfo">DALVINIA PDF package info object</param>
        public unsafe CIwDALVINIAPdfPackageInfo(DALVINIA.ICNPLPdfPackageInfo* i_poDALVINIAPdfPackageInfo)
        {
            // Tags both the start and the end log entry, so they can be paired.
            const string mname = "CIwDALVINIAPdfPackageInfo.CIwDALVINIAPdfPackageInfo";
            try
            {
                s_logger.LogFunctionStart(mname);
                // Attach does all the checks, so a null pointer throws ArgumentNullException out
                // of the constructor.
                this.Attach(i_poDALVINIAPdfPackageInfo);
            }
            catch (ArgumentNullException)
            {
                // Both catches rethrow with the original stack trace, after the finally block has
                // logged the end.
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
        public CIwDALVINIAPdfPackageInfo()
        {
            // The field is not assigned here, so it keeps its default null until Attach.
            const string mname = "CIwDALVINIAPdfPackageInfo.CIwDALVINIAPdfPackageInfo";
            s_logger.LogFunctionStart(mname);
            s_logger.LogFunctionEnd(mname);
        }

        #endregion Constructor/Destructor

        #region Method

        /// <summary>
        /// The DALVINIAPdfPackageInfo attach method.
        /// </summary>
        /// <param name="i_poDALVINIAPdfPackageInfo">DALVINIA PDF package info object</param>
        public unsafe void Attach(DALVINIA.ICNPLPdfPackageInfo* i_poDALVINIAPdfPackageInfo)
        {
            const string mname = "CIwDALVINIAPdfPackageInfo.Attach";
            try
            {
                s_logger.LogFunctionStart(mname);
                // Null is rejected before the held-pointer test, so it reports
                // ArgumentNullException whatever the state.
                if (i_poDALVINIAPdfPackageInfo != null)
                {
                    if (m_poDALVINIAPdfPackageInfo == null)
                    {
                        m_poDALVINIAPdfPackageInfo = i_poDALVINIAPdfPackageInfo;
                    }
                    else
                    {
                        // A second Attach without a Detach throws and leaves the first pointer
                        // held.
                        throw new InvalidOperationException();
                    }
                }
                else
                {
                    throw new ArgumentNullException("i_poDALVINIAPdfPackageInfo");
                }
            }
            catch (Exception)
            {
                // Rethrows unchanged; the finally block still logs the end.
                throw;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname);
            }
        }


        /// <summary>
        /// The detach method of CIwDALVINIAPdfPackageInfo.
        /// </summary>
        /// <returns>Unmanaged instance of CIwDALVINIAPdfPackageInfo.</returns>
        public unsafe DALVINIA.ICNPLPdfPackageInfo* Detach()
        {
            // Stays null unless a pointer is held. On the empty path an exception is thrown, so
            // null is never returned.
            DALVINIA.ICNPLPdfPackageInfo* local = null;
            const string mname = "CIwDALVINIAPdfPackageInfo.Detach";
            try
            {
                s_logger.LogFunctionStart(mname);
                if (m_poDALVINIAPdfPackageInfo != null)
                {
                    local = m_poDALVINIAPdfPackageInfo;
                    // The wrapper is empty from here, and the caller keeps the only copy the
                    // wrapper had.
                    m_poDALVINIAPdfPackageInfo = null;
                }
                else
                {
                    // Detach on an empty wrapper throws instead of returning null, and makes this
                    // test inline rather than through verifyAccessUnmanagedInstance.
                    throw new InvalidOperationException();
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname);
            }
            return local;
        }

        /// <summary>
        /// Override method.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // typeof fixes the name, so a derived class reports this class's name unless it
            // overrides ToString.
            return typeof(CIwDALVINIAPdfPackageInfo).FullName;
        }

        /// <summary>
        /// Method to verify the instance.
        /// </summary>
        private unsafe void verifyAccessUnmanagedInstance()
        {
            try
            {
                // Throws InvalidOperationException when no pointer is held.
                if (m_poDALVINIAPdfPackageInfo == null)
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
                // The ushort status is cast to the enum without a range check.
                IwErrorCode error = (IwErrorCode)(i_errorCode);

                // This always throws, carrying both the status and the detailed code.
                throw new CIwAPIException(error, i_detailedErrorCode);

            }
            finally
            {
            }
        }

        #endregion Method
    }
    #endregion Class CIwDALVINIAPdfPackageInfo
}
