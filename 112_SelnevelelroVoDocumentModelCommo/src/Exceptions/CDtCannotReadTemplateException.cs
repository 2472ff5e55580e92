using System;
using System.Globalization;
using System.Security;

namespace Selnevel.elroVo.DocumentModel.Common.Exceptions
{
    /// <summary>
    /// Broken document column of document list.
    /// Unable to read template configure file.
    /// For example : all levels of Chapter do not exists.
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtCannotReadTemplateException : iW.Common.Exception.CIwException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CDtCannotReadTemplateException"/> class.
        /// </summary>
        private CDtCannotReadTemplateException()
            : base("", "DMC", -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtCannotReadTemplateException"/> class.
        /// </summary>
        /// <param name="i_message">What the message users see / what engineers can analyze.</param>
        /// <param name="i_moduleId">Id of the module that exception has been thrown.</param>
        /// <param name="i_returnCode">Unique id for users / CSE to analyze the cause.</param>
        public CDtCannotReadTemplateException(string i_message, string i_moduleId, int i_returnCode)
            : base(i_message, i_moduleId, i_returnCode)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtCannotReadTemplateException"/> class.
        /// </summary>
        /// <param name="i_messgae">What the message users see / what engineers can analyze.</param>
        /// <param name="i_innerException">Inner exception.</param>
        /// <param name="i_moduleId">Id of the module that exception has been thrown.</param>
        /// <param name="i_returnCode">Unique id for users / CSE to analyze the cause.</param>
        public CDtCannotReadTemplateException(string i_messgae, Exception i_innerException, string i_moduleId, int i_returnCode)
            : base(i_messgae, i_innerException, i_moduleId, i_returnCode)
        {
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // This type carries no data beyond the base exception, so ToString only prefixes "Base
            // : " to the base text. The private parameterless constructor uses module id "DMC" and
            // return code -1 and is unreachable from outside. Every public constructor therefore
            // takes an explicit message, module id and return code. To keep the error that made
            // the template unreadable, use the overload that takes an inner exception.
            return string.Format(CultureInfo.CurrentCulture, "Base : {0}", base.ToString());
        }
    }
}
