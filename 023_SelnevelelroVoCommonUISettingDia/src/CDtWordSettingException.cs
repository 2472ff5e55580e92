using Selnevel.iW.Common.Exception;
using System;
using System.Globalization;

namespace Selnevel.elroVo.CommonUI.SettingDialog
{
    /// <summary>
    /// CDtWordSettingException Implementation.
    /// </summary>
    [CLSCompliant(false)]
    [Serializable]
    public class CDtWordSettingException : CIwException
    {
        #region Constructors

        /// <summary>
        /// CDtWordSettingException Constructors.
        /// </summary>
        public CDtWordSettingException()
        {
            // Every constructor sets _returnCode to GeneralError after the base constructor has
            // run.
            _returnCode = Convert.ToInt32(DtSettingDialogErrorCode.GeneralError, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// CDtWordSettingException Constructors.
        /// </summary>
        /// <param name="message">message.</param>
        public CDtWordSettingException(string message)
            : base(message)
        {
            _returnCode = Convert.ToInt32(DtSettingDialogErrorCode.GeneralError, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Overloaded Constructor to propagate Inner Exception.
        /// </summary>
        /// <param name="message">message.</param>
        /// <param name="innerException">innerException.</param>
        public CDtWordSettingException(string message, Exception innerException)
            : base(message, innerException)
        {
            _returnCode = Convert.ToInt32(DtSettingDialogErrorCode.GeneralError, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Overloaded Contructor to add ModuleID and Return Codes.
        /// </summary>
        /// <param name="message">message.</param>
        /// <param name="moduleId">moduleId.</param>
        /// <param name="returnCode">returnCode.</param>
        public CDtWordSettingException(string message, string moduleId, int returnCode)
            : base(message, moduleId, returnCode)
        {
            // The returnCode argument is passed to the base constructor, but _returnCode is
            // overwritten with GeneralError right after.
            _returnCode = Convert.ToInt32(DtSettingDialogErrorCode.GeneralError, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Overloaded Contructor to add ModuleID, Return Codes and Inner Exception.
        /// </summary>
        /// <param name="message">message.</param>
        /// <param name="innerException">innerException.</param>
        /// <param name="i_moduleId">i_moduleId.</param>
        /// <param name="i_returnCode">i_returnCode.</param>
        public CDtWordSettingException(string message, Exception innerException, string i_moduleId, int i_returnCode)
            : base(message, innerException, i_moduleId, i_returnCode)
        {
            _returnCode = Convert.ToInt32(DtSettingDialogErrorCode.GeneralError, CultureInfo.InvariantCulture);
        }

        #endregion

        /// <summary>
        /// Convert to string.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // The base text is prefixed with "Base: " and formatted with the current culture.
            return string.Format(
                CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }
    }
}
