/*
 * Checks that the installed Therefore version is acceptable and turns any failure during the check
 * into an add-in exception carrying a full error code built from "MAT", this class's identifier,
 * the method identifier and a reason code. The add-in's menu-click processing calls
 * CheckThereforeVersion before preparing documents and sets its static flag only after the call
 * returns, so a failure that throws leaves the check to run again on the next click.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Common.AddIn.Therefore
{
    /*--------------------------------------------------
      * <summary>Parameter check class</summary>
      *--------------------------------------------------
      */
    /// <summary>
    /// This class is the Validator of the parameter in this program.
    /// </summary>
    internal class CDtThereforeAddInValidator
    {
        #region private member

        /// <summary>
        /// Destruction common message
        /// </summary>
        private const string INTERNAL_ERROR_MESSAGE = "Internal Error.";

        /// <summary>
        /// Therefore Version error message
        /// </summary>
        private const string INVALID_THEREFORE_VERSION_ERROR_MESSAGE = "Therefore Version Error.";

        /// <summary>
        /// Invalid folder name of trigger folder
        /// </summary>
        private const string INVALID_FOLDER_NAME = "Invalid folder Name.";

        /// <summary>
        /// Invalid image file name
        /// </summary>
        private const string INVALID_FILE_NAME = "Invalid file Name.";

        /// <summary>
        /// Class Identifier
        /// </summary>
        private static string CLASS_ID = "02";
        #endregion private member


        #region public constant member

        /// <summary>
        /// Constant used when Validation proxy URI
        /// </summary>
        public const int VALIDATE_PROXY_URI = 1004;

        #endregion public constant member


        #region public method(static)

        /*-----------------------------------------------
          * <summary>Therefore version check method</summary>
          *-----------------------------------------------
          */
        /// <summary>
        /// Therefore version check method.
        /// </summary>
        public static void CheckThereforeVersion()
        {
            // Combined with CLASS_ID "02" in each error code created here, so the three codes this
            // method can raise share the class and method parts and differ only in the reason
            // code.
            string methodID = "01";

            try
            {
                CDtThereforeAddInDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                //Therefore version check
                if (!Common.Therefore.CDtThereforeUtility.CheckThereforeVersion())
                {
                    // A false result from the utility is reported as a validation failure with
                    // reason VALID_THERERFOREVERSION; because it is thrown inside the try, the
                    // catch clauses below also see it.
                    throw new ThereforeException.CDtThereoforeAddInValidateException("therefore version error."
                        , CDtErrorCodeDefinition.CreateFullErrorCode(
                                                "MAT"
                                              , CLASS_ID
                                              , methodID
                                              , CDtErrorCodeDefinition.VALID_THERERFOREVERSION
                        )
                    );
                }
            }
            catch (Common.Therefore.CDtThereforeException tfx)
            {
                // A Therefore SDK exception is logged and wrapped as a remote exception, kept as
                // the inner exception, with its return code used as the reason part of the error
                // code.
                CDtThereforeAddInDefines.Logger.LogErrorException(tfx);
                throw new ThereforeException.CDtThereforeAddInRemoteException("ctfsdkexception error."
                    , tfx
                    , CDtErrorCodeDefinition.CreateFullErrorCode(
                                                "MAT"
                                              , CLASS_ID
                                              , methodID
                                              , tfx._ReturnCode
                    )
                );
            }
            catch (ThereforeException.CDtThereoforeAddInValidateException vfx)
            {
                // This clause must stay ahead of the general Exception clause, or the
                // version-failure exception thrown above would be re-wrapped as an internal error
                // and lose its reason code.
                CDtThereforeAddInDefines.Logger.LogErrorException(vfx);
                // A bare throw rethrows the same exception object with its original stack trace.
                throw;
            }
            catch (Exception ex)
            {
                // Any other exception becomes the base add-in exception with reason
                // INTERNAL_ERROR, keeping the cause as the inner exception.
                CDtThereforeAddInDefines.Logger.LogErrorException(ex);
                throw new ThereforeException.CDtThereforeAddInExceptionBase(
                    "exception error."
                    , ex
                    , CDtErrorCodeDefinition.CreateFullErrorCode(
                                                "MAT"
                                              , CLASS_ID
                                              , methodID
                                              , CDtErrorCodeDefinition.INTERNAL_ERROR
                    )
                );
            }
            finally
            {
                // Runs both on success and when an exception leaves the method, so the end of the
                // check is logged either way.
                CDtThereforeAddInDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                                                             + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion public method(static)
    }
}
