/*
 * Holds a raw pointer to an unmanaged optional content object in a private field. Attach fills the
 * field once, and Detach empties it and returns the pointer without freeing it. The only
 * constructor attaches its argument, so a new instance starts attached or construction fails.
 * Other code in the assembly reads the pointer through UnmanagedOptionalContent. Attach, Detach
 * and the constructor log their entry and exit, with pointers written as IntPtr values. The
 * private helpers check that a pointer is attached and convert a CNPLlib status into a
 * CIwAPIException.
 */
using System;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Wrapper.CPDFL.Common;
namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
    public class CIwDALVINIAOptionalContent
    {
        #region Member variables

        /// <summary>
        /// handle for the class logger
        /// </summary>
        ///
        private static CIwLogger s_logger = CIwLogManager.GetLogger("PDM");

        /// <summary>
        /// pointer to wrapped unmanaged instance
        /// </summary>
        ///
        private unsafe DALVINIA.ICNPLOptionalContent* m_dalviniaOptionalContent;

        #endregion

        #region Constructors and Finalizers

        /// <summary>
        /// A null argument makes Attach throw ArgumentNullException, and no instance results. The
        /// catch blocks rethrow unchanged after the end has been logged.
        /// </summary>
        public unsafe CIwDALVINIAOptionalContent(DALVINIA.ICNPLOptionalContent* i_dalviniaOptionalContent)
        {
            string methodName = null;

            methodName = "CIwDALVINIAOptionalContent.CIwDALVINIAOptionalContent";
            try
            {
                s_logger.LogFunctionStart(methodName, null, null);
                Attach(i_dalviniaOptionalContent);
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
                s_logger.LogFunctionEnd(methodName, null, null);
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// associates a managed wrapper with an unmanaged CNPLlib instance that was obtained
        /// </summary>
        ///

        public unsafe void Attach(DALVINIA.ICNPLOptionalContent* i_dalviniaOptionalContent)
        {
            string methodName = null;

            methodName = "CIwDALVINIAOptionalContent.Attach";
            try
            {
                object[] array = new object[1];
                IntPtr value = (IntPtr)i_dalviniaOptionalContent;
                array[0] = value;
                s_logger.LogFunctionStart(methodName, "Argument1 = {0}", array);
                // Rejected before the field is touched, so a failed Attach leaves the wrapper as
                // it was.
                if (i_dalviniaOptionalContent == null)
                {
                    throw new ArgumentNullException("i_dalviniaOptionalContent");
                }
                // One pointer at a time: attaching over an existing pointer throws
                // InvalidOperationException, so Detach must come first.
                if (m_dalviniaOptionalContent != null)
                {
                    throw new InvalidOperationException();
                }
                m_dalviniaOptionalContent = i_dalviniaOptionalContent;
            }
            finally
            {
                s_logger.LogFunctionEnd(methodName, null, null);
            }
        }

        /// <summary>
        /// releases association between a managed wrapper and an unmanaged CNPLlib instance
        /// </summary>
        ///
        public unsafe DALVINIA.ICNPLOptionalContent* Detach()
        {
            // Starts as zero, so a failed Detach logs zero as its return.
            var result = (DALVINIA.ICNPLOptionalContent*)0;
            string methodName = null;

            methodName = "CIwDALVINIAOptionalContent.Detach";
            object[] array;
            try
            {
                s_logger.LogFunctionStart(methodName, null, null);
                // Detaching an empty wrapper throws InvalidOperationException instead of returning
                // zero.
                verifyAccessUnmanagedInstance();
                result = m_dalviniaOptionalContent;
                // Clearing the field passes the pointer to the caller and lets the wrapper accept
                // a new one.
                m_dalviniaOptionalContent = null;
            }
            finally
            {
                array = new object[1];
                array[0] = (IntPtr)result;
                s_logger.LogFunctionEnd(methodName, "Return = {0}", array);
            }
            return result;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// provides access to pointer to wrapped unmanaged instance that was created by
        /// CNPLlib
        ///
        /// </summary>
        ///
        internal unsafe DALVINIA.ICNPLOptionalContent* UnmanagedOptionalContent
        {
            // Returns the field as it is, null after Detach, so callers must check it before
            // dereferencing.
            get
            {
                return m_dalviniaOptionalContent;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// provides verification that the last CNPLlib API call succeeded
        /// </summary>
        ///
        private void verifyLastDalviniaError()
        {
            ushort num = 0;
            try
            {
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode = 0u;
                if (num != 0)
                {
                    throwDalviniaError(num, detailedErrorCode);
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// provides verification that DALVINIA library instance exists
        /// </summary>
        ///
        private unsafe void verifyAccessUnmanagedInstance()
        {
            // Throws InvalidOperationException when nothing is attached; the catch passes it on to
            // the caller.
            Exception ex = null;
            try
            {
                if (m_dalviniaOptionalContent == null)
                {
                    throw new InvalidOperationException();
                }
            }
            catch (Exception ex3)
            {
                ex = ex3;
                throw ex;
            }
            finally
            {
            }
        }

        /// <summary>
        /// converts CNPLlib error codes into CPDFLlib exceptions and throws...
        /// </summary>
        ///
        private static void throwDalviniaError(ushort i_errorCode, uint i_detailedErrorCode)
        {
            // Always throws a CIwAPIException built from the status, which is cast to IwErrorCode
            // with no range check, together with the detailed code.
            Exception ex = null;
            CIwAPIException ex2 = null;
            try
            {
                var iwErrorCode = (IwErrorCode)i_errorCode;
                ex2 = new CIwAPIException(iwErrorCode, i_detailedErrorCode);
                throw ex2;
            }
            catch (Exception ex3)
            {
                ex = ex3;
                throw ex;
            }
            finally
            {
            }
        }

        #endregion
    }
}
