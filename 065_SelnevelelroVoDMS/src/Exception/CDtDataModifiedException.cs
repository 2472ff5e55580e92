using System;

namespace Selnevel.elroVo.DMS.Exception
{
    /// <summary>
    /// Raised when data was changed, with id "120". The two-argument constructor is private.
    /// Outside code uses NewInstance or the public four-argument constructor.
    /// </summary>
    [Serializable]
    public class CDtDataModifiedException : CDtDMSException
    {
        #region "constructor"
        //==============================================================================
        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <param name="i_exception">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
        /// <return>none</return>
        //==============================================================================
        private CDtDataModifiedException(string i_message, System.Exception i_exception) : base(i_message, i_exception) { }

        //==============================================================================
        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <param name="i_exception">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
        /// <param name="i_moduleId">Module id.</param>
        /// <param name="i_errorCode">Error code.</param>
        /// <return>none</return>
        //==============================================================================
        public CDtDataModifiedException(string i_message, System.Exception i_exception, string i_moduleId, int i_errorCode) : base(i_message, i_exception, i_moduleId, i_errorCode) { }
        #endregion

        #region "static method"
        //==============================================================================
        /// <summary>
        ///     Create a CDtDataModifiedException object.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <param name="i_innerException">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
        /// <return>CDtDataModifiedException object</return>
        //==============================================================================
        public static CDtDataModifiedException NewInstance(string i_message, System.Exception i_innerException)
        {
            // The attribute comes from the outermost attributed method on the call stack.
            CDtApiIdAttribute l_apiIdAttribute = getAttribute();
            if (l_apiIdAttribute == null)
            {
                // No attribute: the message has no suffix and no error code is set.
                return new CDtDataModifiedException(createErrorIdString(i_message,"120"), i_innerException);
            }
            // The id "120" appears three times and must match in each. API number "12" gives code
            // 12120.
            return new CDtDataModifiedException(createErrorIdString(i_message,"120"), i_innerException, l_apiIdAttribute.ModuleId, getErrorCode(l_apiIdAttribute.ApiNumber,"120"));
        }

        //==============================================================================
        /// <summary>
        ///     Create a CDtDataModifiedException object.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <return>CDtDataModifiedException object</return>
        //==============================================================================
        public static CDtDataModifiedException NewInstance(string i_message)
        {
            return NewInstance(i_message, null);
        }
        #endregion
    }
}
