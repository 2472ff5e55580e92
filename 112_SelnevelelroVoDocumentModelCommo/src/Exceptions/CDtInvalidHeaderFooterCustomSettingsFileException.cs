using System;
using System.Globalization;
using System.Security;

namespace Selnevel.elroVo.DocumentModel.Common.Exceptions
{
    /// <summary>
    /// HeaderFooterCustomSettings file is invalid.
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtInvalidHeaderFooterCustomSettingsFileException : iW.Common.Exception.CIwException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CDtInvalidHeaderFooterCustomSettingsFileException"/> class.
        /// </summary>
        private CDtInvalidHeaderFooterCustomSettingsFileException()
            : base("", "DMC", -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtInvalidHeaderFooterCustomSettingsFileException"/> class.
        /// </summary>
        /// <param name="i_moduleId">Id of the module that exception has been thrown.</param>
        /// <param name="i_returnCode">Unique id for users / CSE to analyze the cause.</param>
        public CDtInvalidHeaderFooterCustomSettingsFileException(string i_moduleId, int i_returnCode)
            : base("", i_moduleId, i_returnCode)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtInvalidHeaderFooterCustomSettingsFileException"/> class.
        /// </summary>
        /// <param name="i_message">What the message users see / what engineers can analyze.</param>
        /// <param name="i_moduleId">Id of the module that exception has been thrown.</param>
        /// <param name="i_returnCode">Unique id for users / CSE to analyze the cause.</param>
        public CDtInvalidHeaderFooterCustomSettingsFileException(string i_message, string i_moduleId, int i_returnCode)
            : base(i_message, i_moduleId, i_returnCode)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtInvalidHeaderFooterCustomSettingsFileException"/> class.
        /// </summary>
        /// <param name="i_messgae">What the message users see / what engineers can analyze.</param>
        /// <param name="i_innerException">Inner exception.</param>
        /// <param name="i_moduleId">Id of the module that exception has been thrown.</param>
        /// <param name="i_returnCode">Unique id for users / CSE to analyze the cause.</param>
        public CDtInvalidHeaderFooterCustomSettingsFileException(string i_messgae, Exception i_innerException, string i_moduleId, int i_returnCode)
            : base(i_messgae, i_innerException, i_moduleId, i_returnCode)
        {
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // This type has no state of its own, so ToString only prefixes "Base : " to the base
            // text, and base serialization covers everything. The two-argument constructor leaves
            // the message empty. The private parameterless constructor fixes module id "DMC" and
            // return code -1 and cannot be called from outside. Every public constructor therefore
            // requires a module id and return code. To keep the error that made the settings file
            // invalid, use the inner-exception overload.
            return string.Format(CultureInfo.CurrentCulture, "Base : {0}", base.ToString());
        }
    }
}
