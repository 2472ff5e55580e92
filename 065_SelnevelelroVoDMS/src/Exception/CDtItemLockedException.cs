using System;

namespace Selnevel.elroVo.DMS.Exception
{
    /// <summary>
    /// Error for a locked item. It derives from CDtAccessDeniedException, so handlers for that type
    /// also catch it.
    /// </summary>
    [Serializable]
    public class CDtItemLockedException : CDtAccessDeniedException
    {
        /// <summary>
        /// Private so that outside code uses NewInstance or the public constructor with an explicit
        /// module ID and code.
        /// </summary>
        private CDtItemLockedException(string i_message, System.Exception i_exception)
            : base(i_message, i_exception)
        {
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_message"></param>
        /// <param name="i_exception"></param>
        /// <param name="i_moduleId"></param>
        /// <param name="i_errorCode"></param>
        public CDtItemLockedException(string i_message, System.Exception i_exception,
                                     string i_moduleId, int i_errorCode)
            : base(i_message, i_exception, i_moduleId, i_errorCode)
        {
        }
        /// <summary>
        /// Create an instance of this class with the specified parameters.
        /// </summary>
        /// <param name="i_message">Message.</param>
        /// <param name="i_exception">Inner exception.</param>
        /// <returns>An instance of this exception.</returns>
        public static CDtItemLockedException NewInstance(string i_message, System.Exception i_exception)
        {
            CDtApiIdAttribute Attribute = getAttribute();
            if (Attribute == null)
            {
                // With no API attribute, the message still carries the "011" ID, but no module ID
                // or numeric code is passed.
                return new CDtItemLockedException(createErrorIdString(i_message, "011"),
                                                 i_exception);
            }
            return new CDtItemLockedException(createErrorIdString(i_message, "011"), i_exception,
                                            Attribute.ModuleId, getErrorCode(Attribute.ApiNumber, "011"));
        }



        /// <summary>
        /// Create an instance of this class with the specified parameters as
        /// the message.
        /// </summary>
        /// <param name="i_message">Message.</param>
        /// <returns>An instance of this exception.</returns>
        public static CDtItemLockedException NewInstance(string i_message)
        {
            return NewInstance(i_message, null);
        }
    }
}
