/*
 * Holds one raw pointer to an unmanaged action object. Attach sets it once and refuses a null or a
 * second pointer; Detach hands it back and empties the wrapper. The class exposes no action
 * operations of its own. The pointer field and the logger are private protected, so only derived
 * classes in the same assembly can reach them, while the guard and the error helper stay private
 * to this class. Each logged method writes its start and end entries in pairs, with the end in a
 * finally block.
 */
using System;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
    #region Class CIwDALVINIAAction
    /// <summary>
    /// Class CIwDALVINIAAction
    /// </summary>
    public class CIwDALVINIAAction
    {
        #region Member

        /// <summary>
        /// Logger instance
        /// </summary>
        private protected static CIwLogger s_logger = CIwLogManager.GetLogger("PDM");
        /// <summary>
        /// CIwDALVINIAAction instance
        /// </summary>
        private protected unsafe DALVINIA.ICNPLAction* m_poDALVINIAAction;

        #endregion Member

        #region Constructor/Destructor

        /// <summary>
        /// Constructor with the paramter.
        /// </summary>
        /// <param name="_poDALVINIAAction">DALVINIAAction object.</param>
        public unsafe CIwDALVINIAAction(DALVINIA.ICNPLAction* _poDALVINIAAction)
        {
            // Tags both the start and the end log entry, so they can be matched.
            const string mname = "CIwDALVINIAAction.CIwDALVINIAAction";

            try
            {
                // The pointer is logged as an IntPtr because a pointer cannot be boxed to object.
                object[] args = new object[1];
                args[0] = new IntPtr(_poDALVINIAAction);
                s_logger.LogFunctionStart(mname, "Argument1 = {0}", args);

                Attach(_poDALVINIAAction);

            }
            catch (ArgumentNullException)
            {
                // The rethrows keep the stack trace. A null pointer makes construction fail with
                // the ArgumentNullException from Attach, and the end is still logged.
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
        public unsafe CIwDALVINIAAction()
        {
            // Leaves the wrapper empty, so Detach throws InvalidOperationException until Attach
            // gives it a pointer.
            m_poDALVINIAAction = null;
            const string mname = "CIwDALVINIAAction.CIwDALVINIAAction";
            s_logger.LogFunctionStart(mname);
            s_logger.LogFunctionEnd(mname);
        }

        #endregion Constructor/Destructor

        #region Method

        /// <summary>
        /// The DALVINIAAction attach method.
        /// </summary>
        /// <param name="_poDALVINIAAction">DALVINIAAction object.</param>
        public unsafe void Attach(DALVINIA.ICNPLAction* _poDALVINIAAction)
        {
            const string mname = "CIwDALVINIAAction.Attach";

            try
            {
                object[] args = new object[1];
                args[0] = new IntPtr(_poDALVINIAAction);
                s_logger.LogFunctionStart(mname, "Argument1 = {0}", args);
                // Checked before the held-pointer test, so a null argument always reports
                // ArgumentNullException.
                if (_poDALVINIAAction == null)
                {
                    throw new ArgumentNullException("_poDALVINIAAction");
                }

                // Refuses to overwrite a held pointer; Detach must run first.
                if (m_poDALVINIAAction != null)
                {
                    throw new InvalidOperationException();
                }

                m_poDALVINIAAction = _poDALVINIAAction;

            }
            finally
            {
                s_logger.LogFunctionEnd(mname);
            }
        }

        /// <summary>
        /// The detach method of CIwDALVINIAAction.
        /// </summary>
        /// <returns>Unmanaged instance of CIwDALVINIAAction.</returns>
        public unsafe DALVINIA.ICNPLAction* Detach()
        {
            DALVINIA.ICNPLAction* local;

            const string mname = "CIwDALVINIAAction.Detach";
            // Stays null until the guard passes, so the end log shows a zero pointer when Detach
            // fails.
            local = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();

                local = m_poDALVINIAAction;

                // After this the wrapper is empty, and the returned pointer is the only copy the
                // wrapper had.
                m_poDALVINIAAction = null;
            }
            finally
            {
                object[] args = new object[1];
                args[0] = new IntPtr(local);
                s_logger.LogFunctionEnd(mname, "Return = {0}", args);
            }
            return local;
        }

        /// <summary>
        /// Method to verify the instance.
        /// </summary>
        private unsafe void verifyAccessUnmanagedInstance()
        {
            try
            {
                if (m_poDALVINIAAction == null)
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
                // The status is cast to the enum without a range check.
                IwErrorCode error = (IwErrorCode)(i_errorCode);

                // This always throws, so no caller continues past a nonzero status.
                throw new CIwAPIException(error, i_detailedErrorCode);

            }
            finally
            {
            }
        }

        #endregion Method
    }
    #endregion Class CIwDALVINIAAction
}
