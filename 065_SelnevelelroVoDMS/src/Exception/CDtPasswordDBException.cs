/*
 * Signals a failure of the password database, tagged with exception id "200". It derives from
 * CIwException, so it carries its own copies of the attribute lookup, message tagging and
 * error-code helpers used by NewInstance. Each NewInstance walks the call stack to find the API
 * attribute. That attribute decides which constructor is used and supplies the module id and the
 * numeric code.
 */
using System;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.DMS.Exception
{
    /// <summary>
    /// <p>Exception class for failure of password database.</p>
    /// </summary>

    [Serializable]
    public class CDtPasswordDBException : CIwException
    {
        public CDtPasswordDBException(string i_message) 
            : base(i_message)
        {
        }

        public CDtPasswordDBException(string i_message, System.Exception i_exception)
            : base(i_message, i_exception)
        {
        }

        public CDtPasswordDBException(string i_message, System.Exception i_exception,
                                              string i_moduleId, int i_errorCode)
            : base(i_message, i_exception , i_moduleId, i_errorCode)
        {
        }

		/// <summary>
		/// Create an instance of this class with the specified parameters.
		/// </summary>
		/// <param name="i_message">Message.</param>
		/// <param name="i_exception">Inner exception.</param>
		/// <returns>An instance of this exception.</returns>
		public static CDtPasswordDBException NewInstance(string i_message, System.Exception i_exception)
		{
			CDtApiIdAttribute Attribute = getAttribute();
			if (Attribute == null)
			{
				return new CDtPasswordDBException(createErrorIdString(i_message, "200"),
												 i_exception);
			}
			return new CDtPasswordDBException(createErrorIdString(i_message, "200"), i_exception,
											Attribute.ModuleId, getErrorCode(Attribute.ApiNumber, "200"));
		}

		/// <summary>
		/// Create an instance of this class with the specified parameters as
		/// the message.
		/// </summary>
		/// <param name="i_message">Message.</param>
		/// <returns>An instance of this exception.</returns>
		public static CDtPasswordDBException NewInstance(string i_message)
		{
			return NewInstance(i_message, null );
		}

		protected static string createErrorIdString(string i_message, string i_exceptionId)
		{
			System.Text.StringBuilder errorIdMessage = new System.Text.StringBuilder(i_message);
			// getPublicApiName is called twice here, so the stack is walked twice for each
			// message. An empty name leaves the message unchanged.
			if (!String.IsNullOrEmpty(getPublicApiName()))
			{
				errorIdMessage.Append(getPublicApiName()).Append(i_exceptionId);
			}
			return errorIdMessage.ToString();
		}


		private static string getPublicApiName()
		{
			string publicApiName = String.Empty;
			CDtApiIdAttribute applicationInfo = getAttribute();

			if (applicationInfo != null)
			{
				// For a module id "AB" and an api number "12", the name is "EAB12", and
				// createErrorIdString then turns "Failed" into "FailedEAB12200".
				publicApiName = new System.Text.StringBuilder("E").Append(applicationInfo.ModuleId).Append(applicationInfo.ApiNumber).ToString();
			}
			return publicApiName;
		}


		protected static CDtApiIdAttribute getAttribute()
		{
			System.Diagnostics.StackFrame[] frames = new System.Diagnostics.StackTrace(false).GetFrames();
			CDtApiIdAttribute result = null;
			if (frames != null)
			{
				object[] attributes;
				// GetFrames puts the current method at index 0, so counting down from the end
				// starts at the outermost caller. The first method carrying exactly one such
				// attribute wins.
				for (int i = frames.Length - 1; i >= 0; i--)
				{
					attributes = frames[i].GetMethod().GetCustomAttributes(typeof(CDtApiIdAttribute), false);
					if (attributes != null && attributes.Length == 1)
					{
						result = attributes[0] as CDtApiIdAttribute;
						if (result != null)
						{
							return result;
						}
					}
				}
			}

			return result;
		}

		protected static int getErrorCode(string i_apiNumber, string i_errorcode)
		{
			int number = -1;
			try
			{
				// The api number and the code are joined as text before parsing, so "12" and "200"
				// give 12200. Text that is not a valid Int32, for example one that is too long,
				// yields -1.
				if (Int32.TryParse(i_apiNumber + i_errorcode, out number))
				{
					return number;
				}
				else
				{
					return -1;
				}
			}
			catch (ArgumentException)
			{ 
				return -1;
			}
		}

    }
}
