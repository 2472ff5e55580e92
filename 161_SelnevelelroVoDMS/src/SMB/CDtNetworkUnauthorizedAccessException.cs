/*
 * Builds an unauthorized-access exception that also carries an item count, which is -1 unless a
 * caller sets one. NewInstance adds error id "100" to the message. When an API id attribute is
 * found, it also passes that attribute's module id and an error code built from the attribute's
 * API number and "100".
 */
using System;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;

namespace Selnevel.elroVo.DMS.SMB
{
    /// <summary>
    /// The exception content for: UnauthorizedAccessException
    /// </summary>
    [Serializable]
    class CDtNetworkUnauthorizedAccessException : CDtUnauthorizedAccessException
    {
        /// <summary>
        /// Holds -1 until NewInstance or the ItemCount setter assigns a count.
        /// </summary>
        internal int m_itemCount = -1;

        internal int ItemCount
        {
            get { return m_itemCount; }
            set { m_itemCount = value; }
        }
        /// <summary>
        /// CreateInstance of CDtNetworkUnauthorizedAccessException
        /// </summary>
        /// <param name="i_message"></param>
        /// <param name="i_exception"></param>
        /// <returns></returns>
        public static CDtNetworkUnauthorizedAccessException NewInstance(string i_message, System.Exception i_exception, int i_itemCount)
        {
            CDtApiIdAttribute apiIdAttr = getAttribute();
            // With no attribute there is no API number to build an error code from, so the
            // exception gets neither a module id nor an error code.
            if (apiIdAttr == null)
            {
                CDtNetworkUnauthorizedAccessException ne = new CDtNetworkUnauthorizedAccessException(createErrorIdString(i_message, "100"), i_exception);
                ne.ItemCount = i_itemCount;
                return ne;
            }
            else
            {
                CDtNetworkUnauthorizedAccessException ne =
                    new CDtNetworkUnauthorizedAccessException(createErrorIdString(i_message, "100"), i_exception,
               apiIdAttr.ModuleId, getErrorCode(apiIdAttr.ApiNumber, "100"));
                ne.ItemCount = i_itemCount;
                return ne;
            }
        }

        /// <summary>
        /// Private, and reached only from NewInstance when no API id attribute exists.
        /// </summary>
        private CDtNetworkUnauthorizedAccessException(string i_message, System.Exception i_exception)
            : base(i_message, i_exception)
        {
        }

        public CDtNetworkUnauthorizedAccessException(string i_message, System.Exception i_exception, string i_moduleId, int i_errorCode)
            : base(i_message, i_exception, i_moduleId, i_errorCode)
        {
        }
    }
}
