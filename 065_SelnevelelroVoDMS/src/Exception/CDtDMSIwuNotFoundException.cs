using System;

namespace Selnevel.elroVo.DMS.Exception
{
    /// <summary>
    /// Derives from CDtDMSNotFoundException, so handlers for that type also catch it. The private
    /// constructor makes NewInstance the only way to build one from a message alone.
    /// </summary>
    [Serializable]
	public class CDtDMSIwuNotFoundException : CDtDMSNotFoundException
	{
		private CDtDMSIwuNotFoundException(string i_message, System.Exception i_exception)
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
		public CDtDMSIwuNotFoundException(string i_message, System.Exception i_exception,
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
		public static CDtDMSIwuNotFoundException NewInstance(string i_message, System.Exception i_exception)
		{
			CDtApiIdAttribute Attribute = getAttribute();
			if (Attribute == null)
			{
				// No API attribute found: the message gets "051", but no module ID or numeric code
				// is passed.
				return new CDtDMSIwuNotFoundException(createErrorIdString(i_message, "051"),
												 i_exception);
			}
			return new CDtDMSIwuNotFoundException(createErrorIdString(i_message, "051"), i_exception,
											Attribute.ModuleId, getErrorCode(Attribute.ApiNumber, "051"));
		}
		/// <summary>
		/// Create an instance of this class with the specified parameters as
		/// the message.
		/// </summary>
		/// <param name="i_message">Message.</param>
		/// <returns>An instance of this exception.</returns>
		public static CDtDMSIwuNotFoundException NewInstance(string i_message)
		{
			return NewInstance(i_message, null);
		}
	}
}
