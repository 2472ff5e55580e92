/*
 * Builds the unauthorized-access exception for this module and records an item count on it. The
 * static NewInstance factory reads the current API attribute from CDtDMSException, builds the
 * message with error id "100" and picks one of the two constructors based on whether that
 * attribute exists. The item count is set through the ItemCount property after construction in
 * both branches.
 */
using System;
namespace Selnevel.elroVo.DMS.Exception {

    [Serializable]
    internal class CDtLocalUnauthorizedAccessException : Selnevel.elroVo.DMS.Exception.CDtUnauthorizedAccessException {
        /// <summary>
        /// Stays -1 only when the public constructor is called directly, because NewInstance always
        /// assigns ItemCount.
        /// </summary>
        internal int m_itemCount = -1;
        private CDtLocalUnauthorizedAccessException(string i_message, System.Exception i_exception): 
            base(i_message,i_exception) { 
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="i_message">Exception message.</param>
        /// <param name="i_exception">System.Exception</param>
        /// <param name="i_moduleId">Selnevel.iW.Common.Exception.CIwException.ModuleId</param>
        /// <param name="i_errorCode">Selnevel.iW.Common.Exception.CIwException._returnCode</param>
        public CDtLocalUnauthorizedAccessException(string i_message, System.Exception i_exception, string i_moduleId, int i_errorCode) :
            base(i_message, i_exception, i_moduleId, i_errorCode)
        {
        }

        internal int ItemCount
        {
            get { return m_itemCount; }
            set { m_itemCount = value; }
        }

        /// <summary>
        /// DtUnauthorizedAccess is created with message and inner exception.
        /// </summary>
        /// <param name="i_message">The exception message.</param>
        /// <param name="i_exception">The exception thrown.</param>
        /// <param name="i_itemCount">Item count.</param>
        /// <returns></returns>
        public static CDtLocalUnauthorizedAccessException NewInstance(string i_message, System.Exception i_exception, int i_itemCount)
        {
            CDtApiIdAttribute attribute = CDtDMSException.getAttribute();

            // With no API attribute, the exception gets no module id and no numeric error code,
            // because the private constructor passes only the message and inner exception to the
            // base.
            if (attribute == null)
            {
                return new CDtLocalUnauthorizedAccessException(CDtDMSException.createErrorIdString(
                    i_message, "100"), i_exception) {
                        ItemCount = i_itemCount
                    };
            }

            // When the attribute exists, the module id and an error code built from its ApiNumber
            // and "100" are passed to the base along with the same message.
            return new CDtLocalUnauthorizedAccessException(CDtDMSException.createErrorIdString(
                i_message, "100"),
                    i_exception, attribute.ModuleId,
                       CDtDMSException.getErrorCode(attribute.ApiNumber, "100")) { ItemCount = i_itemCount};
        }
    }
}
