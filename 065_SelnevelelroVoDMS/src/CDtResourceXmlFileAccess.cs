/*
 * Loads an XML file from disk into an XmlDocument and returns it as IXPathNavigable, logging the
 * start and end of each call. Each load failure caught below is logged with the file's bare name
 * and becomes a null result, so callers must check for null. Exceptions of other types still
 * propagate. The instance field holding that bare name is rewritten on every call, and all the log
 * lines read it.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security;
using System.Xml;
using System.Xml.XPath;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.DMS
{
	/// <summary>
	/// This is a class to manage a response defined in XML file.
	/// </summary>
	public class CDtResourceXmlFileAccess
	{
		#region private variables
		/// <summary>
		/// This is a logger.
		/// </summary>
		private static CIwLogger s_logger = CIwLogManager.GetLogger("DMS");
		/// <summary>
		/// XML File name.
		/// </summary>
		private string m_xmlFileName;
		#endregion

		#region constructor
		/// <summary>
		/// Initializes a new instance of CDtResourceXmlFileAccess class.
		/// </summary>
		public CDtResourceXmlFileAccess() 
		{
		}
		#endregion

		#region public methods
		/// <summary>
		/// Load XML File.
		/// </summary>
		/// <param name="i_xmlFileName">XML File name.</param>
		/// <returns>IXPathNavigable type instance.</returns>
		public IXPathNavigable LoadXmlFile(string i_xmlFileName)
		{
			// Only the file-name part is kept for logging, e.g. "C:\res\a.xml" gives "a.xml"; the
			// full path is still what gets loaded.
			m_xmlFileName = Path.GetFileName(i_xmlFileName);

			try
			{
				s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name
					+ "." + MethodBase.GetCurrentMethod().Name, "XmlName={0}", m_xmlFileName);

				// With XmlResolver set to null, external resources the document references, such
				// as an external DTD, are not fetched during Load.
				IXPathNavigable xmlDocument = new XmlDocument();
				((XmlDocument)xmlDocument).XmlResolver = null;
				((XmlDocument)xmlDocument).Load(i_xmlFileName);

				return xmlDocument;
			}
			catch(System.InvalidOperationException ex)
			{
				// Every catch logs the same message and returns null. The specific IO types must
				// stay ahead of IOException, and ArgumentNullException ahead of ArgumentException,
				// or the compiler rejects the order.
				s_logger.LogError("XmlReadNG:{0}", m_xmlFileName);
				s_logger.LogErrorException(ex);
				return null;
			}
			catch(DirectoryNotFoundException ex)
			{
				s_logger.LogError("XmlReadNG:{0}", m_xmlFileName);
				s_logger.LogErrorException(ex);
				return null;
			}
			catch(FileNotFoundException ex)
			{
				s_logger.LogError("XmlReadNG:{0}", m_xmlFileName);
				s_logger.LogErrorException(ex);
				return null;
			}
			catch(PathTooLongException ex)
			{
				s_logger.LogError("XmlReadNG:{0}", m_xmlFileName);
				s_logger.LogErrorException(ex);
				return null;
			}
			catch(IOException ex)
			{
				s_logger.LogError("XmlReadNG:{0}", m_xmlFileName);
				s_logger.LogErrorException(ex);
				return null;
			}
			catch(NotSupportedException ex)
			{
				s_logger.LogError("XmlReadNG:{0}", m_xmlFileName);
				s_logger.LogErrorException(ex);
				return null;
			}
			catch(SecurityException ex)
			{
				s_logger.LogError("XmlReadNG:{0}", m_xmlFileName);
				s_logger.LogErrorException(ex);
				return null;
			}
			catch(UnauthorizedAccessException ex)
			{
				s_logger.LogError("XmlReadNG:{0}", m_xmlFileName);
				s_logger.LogErrorException(ex);
				return null;
			}
			catch(XmlException ex)
			{
				s_logger.LogError("XmlReadNG:{0}", m_xmlFileName);
				s_logger.LogErrorException(ex);
				return null;
			}
			catch(ArgumentNullException ex)
			{
				s_logger.LogError("XmlReadNG:{0}", m_xmlFileName);
				s_logger.LogErrorException(ex);
				return null;
			}
			catch(ArgumentException ex)
			{
				s_logger.LogError("XmlReadNG:{0}", m_xmlFileName);
				s_logger.LogErrorException(ex);
				return null;
			}
			finally
			{
				// Runs after success and failure alike, so every start entry gets a matching end
				// entry.
				s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name
					+ "." + MethodBase.GetCurrentMethod().Name, "XmlName={0}", m_xmlFileName);
			}
		}
		#endregion
	}
}
