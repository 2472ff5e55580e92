using System;

namespace Selnevel.elroVo.DMS
{
	/// <summary>
	/// It's an exception that notifies unsuccessfully acquired for a XML File.
	/// </summary>
	[Serializable]
	public class CDtResourceXmlLoadException : System.Exception
	{
		/// <summary>
		/// Initializes a new instance of CDtResourceXmlLoadException class.
		/// </summary>
		/// <param name="i_message">It's a message.</param>
		public CDtResourceXmlLoadException(string i_message) 
			: base(i_message)
		{
		}
		/// <summary>
		/// Initializes a new instance of CDtResourceXmlLoadException class.
		/// </summary>
		/// <param name="i_message">It's a message.</param>
		/// <param name="i_innerException">It's a inner exception.</param>
		public CDtResourceXmlLoadException(string i_message, System.Exception i_innerException) 
			: base(i_message, i_innerException)
		{
		}
	}
}
