using System;

namespace Selnevel.elroVo.DMS.Exception
{
    /// <summary>
    /// <p>Target item that is specified in the parameter not found.</p>
    ///   <p>This indicates any one of the following condition:</p> 
    ///     <ul>
    ///         <li>Item does not exist.</li> 
    ///         <li>Item is invisible by a filter condition.</li> 
    ///         <li>All items are deleted.</li> 
    ///         <li>Item is in the deleted column.</li> 
    ///     </ul>
    /// </summary>
  
    [Serializable]
    public class CDtItemNotFoundException : CDtDMSException
    {
        /// <summary>
        /// Private so that an instance built from a message alone always gets the "090" ID through
        /// NewInstance.
        /// </summary>
        private CDtItemNotFoundException(string i_message, System.Exception i_exception)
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
        public CDtItemNotFoundException(string i_message, System.Exception i_exception,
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
        public static CDtItemNotFoundException NewInstance(string i_message, System.Exception i_exception)
        {
            CDtApiIdAttribute Attribute = getAttribute();
            if (Attribute == null)
            {
                // With no API attribute, the message still gets "090", but no module ID or numeric
                // code is passed.
                return new CDtItemNotFoundException(createErrorIdString(i_message, "090"),
                                                 i_exception);
            }
            // Both the message ID and the numeric code use "090".
            return new CDtItemNotFoundException(createErrorIdString(i_message, "090"), i_exception,
                                            Attribute.ModuleId, getErrorCode(Attribute.ApiNumber, "090"));
        }
        /// <summary>
        /// Create an instance of this class with the specified parameters as
        /// the message.
        /// </summary>
        /// <param name="i_message">Message.</param>
        /// <returns>An instance of this exception.</returns>
        public static CDtItemNotFoundException NewInstance(string i_message)
        {
            // Passes null as the inner exception, for callers with no cause to wrap.
            return NewInstance(i_message, null);
        }
    }
}
