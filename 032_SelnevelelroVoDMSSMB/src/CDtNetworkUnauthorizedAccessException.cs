/*
 * Unauthorized-access exception for network access that also records an item count. The factory
 * tags the message with "100". It adds a module id and error code only when getAttribute returns
 * an attribute.
 */
using System;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.DMS.Exception;

namespace Selnevel.elroVo.DMS.SMB
{
	/// <summary>
	/// The exception that is thrown when a network access is unauthorized.
	/// 認証エラー
	/// </summary>
	[Serializable]
	internal class CDtNetworkUnauthorizedAccessException : CDtUnauthorizedAccessException
    {
		/// <summary>
		/// -1 marks a count that was never set.
		/// </summary>
		internal int m_itemCount = -1;

		private CDtNetworkUnauthorizedAccessException(string i_message, System.Exception i_exception)
			: base(i_message, i_exception)
		{
		}

		/// <summary>
		/// constructor.
		/// </summary>
		public CDtNetworkUnauthorizedAccessException(string i_message, System.Exception i_exception, string i_moduleId, int i_errorCode)
			: base(i_message,i_exception, i_moduleId, i_errorCode)
		{
		}

        internal int ItemCount
        {
            get { return this.m_itemCount; }
            set { this.m_itemCount = value; }
        }

		/// <summary>
		/// factory method.
		/// </summary>
		public static CDtNetworkUnauthorizedAccessException NewInstance(string i_message, System.Exception i_exception, int i_itemCount )
		{
			var attr = CDtDMSException.getAttribute();
			// Without an attribute, the short constructor is used, so no module id or error code
			// is set.
			if (attr == null)
			{
				return new CDtNetworkUnauthorizedAccessException(CDtDMSException.createErrorIdString(i_message,"100"), i_exception) { ItemCount = i_itemCount};
			}

			return new CDtNetworkUnauthorizedAccessException(CDtDMSException.createErrorIdString(i_message,"100"), i_exception, attr.ModuleId, CDtDMSException.getErrorCode(attr.ApiNumber, "100")){ItemCount = i_itemCount};
		}
	}
}
