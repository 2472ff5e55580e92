using System;
using System.IO;
using System.Xml.Serialization;
using System.Text;

namespace Selnevel.elroVo.DMS.Exception
{
    /// <summary>
    ///  Exception class that indecates the license for Mane is invalid.
    /// </summary>

    [Serializable]
    public class CDtInvalidLicenseException : CDtDMSException
    {
        /// <summary>
        /// Private so that a message-only instance is built only through
        /// createInvalidLicenseExceptionMessage. Every property below parses that XML.
        /// </summary>
        private CDtInvalidLicenseException(string i_message, System.Exception i_exception)
            : base(i_message, i_exception)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_message">Message</param>
        /// <param name="i_exception">Inner exception</param>
        /// <param name="i_moduleId">Module Id</param>
        /// <param name="i_errorCode">Error code based on iW Framework spec</param>
        public CDtInvalidLicenseException(string i_message, System.Exception i_exception,
                                          string i_moduleId, int i_errorCode)
            : base(i_message, i_exception, i_moduleId, i_errorCode)
        {
        }

        /// <summary>
        /// Create an instance of this class and default values are used for the properties.
        /// </summary>
        /// <param name="i_message">Message</param>
        /// <param name="i_exception">Inner exception</param>
        /// <returns> An instance of this exception </returns>
        public static CDtInvalidLicenseException NewInstance(string i_message, System.Exception i_exception)
        {
            // Defaults are error type None and empty product, language and comment strings. All of
            // them go through the XML round trip like real values.
            return NewInstance(i_message, DtInvalidLicenseErrorType.None, 
                                string.Empty, string.Empty, string.Empty, i_exception);
        }

        /// <summary>
        /// Create an instance of this class and default values are used for the properties.
        /// Note: If InnerException is not set, use this method to create the instance.
        /// </summary>
        /// <param name="i_message">Message.</param>
        /// <returns> An instance of this exception </returns>
        public static CDtInvalidLicenseException NewInstance(string i_message)
        {
            return NewInstance(i_message, DtInvalidLicenseErrorType.None, 
                                string.Empty, string.Empty, string.Empty);
        }

        #region Properties

        /// <summary>
        /// Gets type of error occurred
        /// </summary>
        public DtInvalidLicenseErrorType ErrorType
        {
            // Each property parses the whole stored XML again, so reading all five parses it five
            // times. With a plain-text message from the public constructor, XmlSerializer throws
            // InvalidOperationException instead of returning a value.
            get { return createInvalidLicenseInformation().ErrorType; }
        }

        /// <summary>
        /// Gets product name of Mane
        /// </summary>
        public string DMSProductVersion
        {
            get { return createInvalidLicenseInformation().DMSProductVersion; }
        }

        /// <summary>
        /// Gets language of Mane
        /// </summary>
        public string DMSLanguage
        {
            get { return createInvalidLicenseInformation().DMSLanguage; }
        }

        /// <summary>
        /// Gets Fourth and fifth characters of License
        /// </summary>
        public string DMSComment
        {
            get { return createInvalidLicenseInformation().DMSComment; }
        }

        /// <summary>
        /// Gets a message that describes the current exception.
        /// </summary>
        public override string Message
        {
            // Returns BaseMessage, which carries the "110" error ID, not the XML text stored in
            // the base class.
            get { return createInvalidLicenseInformation().BaseMessage; }
        }

        #endregion Properties

        /// <summary>
        /// Create an instance of this class and all properties are set with specified values.
        /// </summary>
        /// <param name="i_message">Message</param>
        /// <param name="i_errorType">Type of error occurred</param>
        /// <param name="i_dmsProductVersion">Product name of Mane</param>
        /// <param name="i_dmsLanguage">Language of Mane</param>
        /// <param name="i_dmsComment">Fourth and fifth characters of License</param>
        /// <param name="i_exception">Inner exception</param>
        /// <returns>An instance of this exception</returns>
        public static CDtInvalidLicenseException NewInstance(string i_message, DtInvalidLicenseErrorType i_errorType,
                                                             string i_dmsProductVersion, string i_dmsLanguage, string i_dmsComment, 
                                                             System.Exception i_exception)
        {
            string message = createInvalidLicenseExceptionMessage(i_message, i_errorType, 
                                                                  i_dmsProductVersion, i_dmsLanguage, i_dmsComment);
            CDtApiIdAttribute attribute = getAttribute();

            // The inner exception goes to the constructor. The return code is set afterwards, and
            // no module ID is supplied.
            CDtInvalidLicenseException exception = new CDtInvalidLicenseException(message, i_exception);
            if (attribute != null)
            {
                exception._returnCode = getErrorCode(attribute.ApiNumber, "110");
            }

            return exception;
        }

        /// <summary>
        /// Create an instance of this class and all properties are set with specified values.
        /// Note: If InnerException is not set, use this method to create the instance.
        /// </summary>
        /// <param name="i_message">Message.</param>
        /// <param name="i_errorType">Type of error occurred</param>
        /// <param name="i_dmsProductVersion">Product name of Mane</param>
        /// <param name="i_dmsLanguage">Language of Mane</param>
        /// <param name="i_dmsComment">Fourth and fifth characters of License</param>
        /// <returns>An instance of this exception.</returns>
        public static CDtInvalidLicenseException NewInstance(string i_message, DtInvalidLicenseErrorType i_errorType,
                                                             string i_dmsProductVersion, string i_dmsLanguage, string i_dmsComment)
        {
            string message = createInvalidLicenseExceptionMessage(i_message, i_errorType, 
                                                                  i_dmsProductVersion, i_dmsLanguage, i_dmsComment);
            CDtApiIdAttribute attribute = getAttribute();

            // Same as the overload above, but with no inner exception.
            CDtInvalidLicenseException exception = new CDtInvalidLicenseException(message, null);
            if (attribute != null)
            {
                exception._returnCode = getErrorCode(attribute.ApiNumber, "110");
            }

            return exception;
        }
        #region Privat Methods
        /// <summary>
        /// Create invaild license infomation from base message string.
        /// </summary>
        /// <returns>
        /// </returns>
        private CDtInvalidLicenseInfomation createInvalidLicenseInformation()
        {
            // base.Message is the raw XML. Going through this.Message would re-enter the override
            // and never return.
            StringReader Reader = new StringReader(base.Message);

            XmlSerializer Serializer = new XmlSerializer(typeof(CDtInvalidLicenseInfomation));
            CDtInvalidLicenseInfomation InfomationLicense = (CDtInvalidLicenseInfomation)Serializer.Deserialize(Reader);

            return InfomationLicense;
        }
        /// <summary>
        ///  Create message string of exception from information.
        /// </summary>
        /// <param name="i_message"> Base message </param>
        /// <param name="i_errorType"> Type of error occurred </param>
        /// <param name="i_dmsProductVersion"> Product name of Mane </param>
        /// <param name="i_dmsLanguage"> Language of Mane </param>
        /// <param name="i_dmsComment"> Fourth and fifth characters of License </param>
        /// <returns>
        /// Message string of exception.
        /// </returns>
        private static string createInvalidLicenseExceptionMessage(string i_message, DtInvalidLicenseErrorType i_errorType,
                                                                   string i_dmsProductVersion, string i_dmsLanguage, string i_dmsComment)
        {
            // XmlSerializer writes ErrorType by member name. A value not defined in
            // DtInvalidLicenseErrorType makes Serialize throw InvalidOperationException.
            CDtInvalidLicenseInfomation Infomation = new CDtInvalidLicenseInfomation
                                                        {
                                                            ErrorType = i_errorType,
                                                            DMSProductVersion = i_dmsProductVersion,
                                                            DMSLanguage = i_dmsLanguage,
                                                            DMSComment = i_dmsComment,
                                                            BaseMessage = createErrorIdString(i_message, 
                                                                                "110")
                                                        };

            MemoryStream stream = new MemoryStream();
            XmlSerializer serializer = new XmlSerializer(typeof(CDtInvalidLicenseInfomation));
            serializer.Serialize(stream, Infomation);

            // This XML text becomes the message stored by the base class and parsed by every
            // property above.
            return Encoding.UTF8.GetString(stream.ToArray());
        }
        #endregion
    }
    /// <summary>
    /// Exception class that indecates the license for Mane is invalid.
    /// </summary>
    public class CDtInvalidLicenseInfomation
    {
        /// <summary>
        /// Type of error occurred
        /// </summary>
        public DtInvalidLicenseErrorType ErrorType { get; set; }
        /// <summary>
        /// Product name of Mane
        /// </summary>
        public string DMSProductVersion { get; set; }
        /// <summary>
        /// Language of Mane
        /// </summary>
        public string DMSLanguage { get; set; }
        /// <summary>
        /// Fourth and fifth characters of License
        /// </summary>
        public string DMSComment { get; set; }
        /// <summary>
        /// Base message.
        /// </summary>
        public string BaseMessage { get; set; }
    }
}
