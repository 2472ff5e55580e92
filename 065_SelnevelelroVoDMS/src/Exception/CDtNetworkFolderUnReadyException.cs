/*
 * Signals that a network folder is not ready, tagged with exception id "160". Its shorter
 * constructor is private, so outside code either passes the module id and error code itself or
 * calls NewInstance. NewInstance appends the id to the message and fills both values from the
 * calling API's attribute when that attribute exists.
 */
using System;
using Selnevel.elroVo.DMS.Exception;

namespace Selnevel.elroVo.DMS.Exception
{
	[Serializable]
	public class CDtNetworkFolderUnReadyException : CDtDMSException
	{
		private CDtNetworkFolderUnReadyException(string i_message, System.Exception i_exception)
			: base(i_message, i_exception)
		{
		}
		public CDtNetworkFolderUnReadyException(string i_message, System.Exception i_exception,
										string i_moduleId, int i_errorCode)
			: base(i_message, i_exception, i_moduleId, i_errorCode)
		{
		}
		public static CDtNetworkFolderUnReadyException NewInstance(string i_message, System.Exception i_exception)
		{
            CDtApiIdAttribute Attribute = getAttribute();
            if (Attribute == null)
            {
                return new CDtNetworkFolderUnReadyException(createErrorIdString(i_message, "160"),
                                                   i_exception);
            }
			// Both values come from the one attribute found above, so the module id and error code
			// describe the same API.
			return new CDtNetworkFolderUnReadyException(createErrorIdString(i_message, "160"), i_exception,
											Attribute.ModuleId, getErrorCode(Attribute.ApiNumber, "160"));
		}
		/// <summary>
		/// Create an instance of this class with the specified parameters as
		/// the message.
		/// </summary>
		/// <param name="i_message">Message.</param>
		/// <returns>An instance of this exception.</returns>
		public static CDtNetworkFolderUnReadyException NewInstance(string i_message)
		{
			return NewInstance(i_message, null);
		}
	}
}
