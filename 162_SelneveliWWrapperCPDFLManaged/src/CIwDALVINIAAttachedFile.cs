/*
 * Holds one raw pointer to an unmanaged attached-file object. Construction, Attach and Detach are
 * internal, so only code in the same assembly can create, fill or empty a wrapper. Attach stores a
 * pointer only when one is given and none is held. Detach returns the pointer and empties the
 * wrapper, throwing InvalidOperationException when nothing is held. Unlike some sibling wrappers,
 * it logs no pointer values. The parameterless constructor neither logs nor sets anything, leaving
 * the field at its default null, and the class offers no operations on the file itself.
 */
using System;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
    #region Class CIwDALVINIAAttachedFile
    /// <summary>
    /// Class CIwDALVINIAAttachedFile
    /// </summary>
    public class CIwDALVINIAAttachedFile
    {
        #region Member

        /// <summary>
        /// Logger instance
        /// </summary>
        internal static CIwLogger s_logger = CIwLogManager.GetLogger("PDM");
        /// <summary>
        /// DALVINIAAttachedFile instance
        /// </summary>
        private unsafe DALVINIA.ICNPLAttachedFile* m_poDALVINIAAttachedFile;

        #endregion Member

        #region Constructor/Destructor

        /// <summary>
        /// Constructor with the paramter.
        /// </summary>
        /// <param name="i_poDALVINIAAttachedFile">DALVINIA attached file object</param>
        internal unsafe CIwDALVINIAAttachedFile(DALVINIA.ICNPLAttachedFile* i_poDALVINIAAttachedFile)
        {
            
            // Tags both the start and the end log entry.
            const string mname = "CIwDALVINIAAttachedFile.CIwDALVINIAAttachedFile";
            try
            {
                s_logger.LogFunctionStart(mname);
                // Attach does all the checks, so a null pointer throws ArgumentNullException out
                // of the constructor.
                this.Attach(i_poDALVINIAAttachedFile);
            }
            catch (ArgumentNullException)
            {
                // The catches rethrow unchanged, so the caller sees the original exception and
                // stack trace after the finally block has logged the end.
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
        internal CIwDALVINIAAttachedFile()
        {
        }

        #endregion Constructor/Destructor

        #region Method

        /// <summary>
        /// The DALVINIAAttachedFile attach method.
        /// </summary>
        /// <param name="i_poDALVINIAAttachedFile">DALVINIA attached file object</param>
        internal unsafe void Attach(DALVINIA.ICNPLAttachedFile* i_poDALVINIAAttachedFile)
        {
            const string mname = "CIwDALVINIAAttachedFile.Attach";
            try
            {
                s_logger.LogFunctionStart(mname);
                // Null is rejected before the held-pointer test, so it reports
                // ArgumentNullException whatever state the wrapper is in.
                if (i_poDALVINIAAttachedFile != null)
                {
                    if (this.m_poDALVINIAAttachedFile == null)
                    {
                        this.m_poDALVINIAAttachedFile = i_poDALVINIAAttachedFile;
                    }
                    else
                    {
                        // A second Attach without a Detach in between throws and keeps the first
                        // pointer.
                        throw new InvalidOperationException();
                    }
                }
                else
                {
                    throw new ArgumentNullException("i_poDALVINIAAttachedFile");
                }
            }
            catch (Exception)
            {
                // Rethrows unchanged; its only effect is that the finally block runs before the
                // exception leaves.
                throw;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname);
            }
        }


        /// <summary>
        /// The detach method of DALVINIAAttachedFile.
        /// </summary>
        /// <returns>Unmanaged instance of DALVINIAAttachedFile.</returns>
        internal unsafe DALVINIA.ICNPLAttachedFile* Detach()
        {
            // Stays null unless a pointer is held. On the empty path an exception is thrown, so
            // null is never returned.
            DALVINIA.ICNPLAttachedFile* local = null;
            const string mname = "CIwDALVINIAAttachedFile.Detach";
            try
            {
                s_logger.LogFunctionStart(mname);
                if (this.m_poDALVINIAAttachedFile != null)
                {
                    local = this.m_poDALVINIAAttachedFile;
                    // From here the wrapper is empty, and further Detach calls throw until a new
                    // Attach.
                    this.m_poDALVINIAAttachedFile = null;
                }
                else
                {
                    // Detach makes the held-pointer test inline here instead of calling
                    // verifyAccessUnmanagedInstance.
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
            return typeof(CIwDALVINIAAttachedFile).FullName;
        }

        /// <summary>
        /// Method to verify the instance.
        /// </summary>
        private unsafe void verifyAccessUnmanagedInstance()
        {
            try
            {
                // Throws InvalidOperationException when no pointer is held.
                if (m_poDALVINIAAttachedFile == null)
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
                // The ushort status is cast to the enum without a range check, so unnamed values
                // pass through as numbers.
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
    #endregion Class CIwDALVINIAAttachedFile
}
