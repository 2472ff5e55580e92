using System;
using System.IO;
using System.Xml.Serialization;
using System.Text;

namespace Selnevel.elroVo.DMS.Exception
{
    /// <summary>
    /// Represents errors of item entity duplicated.
    /// </summary>

    [Serializable]
    public class CDtDuplicatedException : CDtDMSException
    {
        #region Constant Values
        /// <summary>
        /// Indicate the delimitter between the properties serialized.
        /// </summary>
        public const Char PATH_DERIMITTER = '|';
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_message"></param>
        /// <param name="i_exception"></param>
        protected CDtDuplicatedException(string i_message, System.Exception i_exception)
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
        public CDtDuplicatedException( string i_message, System.Exception i_exception,
                                       string i_moduleId, int i_errorCode )
            : base( i_message, i_exception, i_moduleId, i_errorCode )
        {
        }

        /// <summary>
        /// Create an instance of this class with the specified parameters as
        /// the message and inner exception.
        /// </summary>
        /// <param name="i_message">Message.</param>
        /// <param name="i_exception">Inner exception.</param>
        /// <returns>An instance of this exception.</returns>
        public static CDtDuplicatedException NewInstance(string i_message, System.Exception i_exception)
        {
            return NewInstance(i_message, string.Empty, i_exception);
        }

        /// <summary>
        /// Create an instance of this class with the specified parameters as
        /// the message.
        /// </summary>
        /// <param name="i_message">Message.</param>
        /// <returns>An instance of this exception.</returns>
        public static CDtDuplicatedException NewInstance(string i_message)
        {
            return NewInstance(i_message, string.Empty);
        }

        /// <summary>
        /// Create an instance of this class with the specified parameters as
        /// the message, inner exception and path.
        /// </summary>
        /// <param name="i_message">Message.</param>
        /// <param name="i_path">Logical path.</param>
        /// <param name="i_exception">Inner exception.</param>
        /// <returns>An instance of this exception.</returns>
        public static CDtDuplicatedException NewInstance(string i_message, string i_path, System.Exception i_exception)
        {
            // The base class stores the XML text from createDuplicatedExceptionMessage as the
            // message. Message and Path parse it back, so it must stay in that form.
            CDtDuplicatedException exception = new CDtDuplicatedException
                                                (createDuplicatedExceptionMessage(i_message, i_path), i_exception);
            CDtApiIdAttribute attribute = getAttribute();
            if (attribute != null)
            {
                // Only the return code is taken from the API attribute; no module ID is passed on
                // this path.
                exception._returnCode = getErrorCode(attribute.ApiNumber, "080");
            }

            return exception;
        }

        /// <summary>
        /// Create an instance of this class with the specified parameters as
        /// the message and path.
        /// </summary>
        /// <param name="i_message">Message.</param>
        /// <param name="i_path">Logical path.</param>
        /// <returns>An instance of this exception.</returns>
        public static CDtDuplicatedException NewInstance(string i_message, string i_path)
        {
            string message = createDuplicatedExceptionMessage(i_message, i_path);
            CDtApiIdAttribute attribute = getAttribute();

            // Same as the overload above, with no inner exception.
            CDtDuplicatedException exception = new CDtDuplicatedException(message, null);
            if (attribute != null)
            {
                exception._returnCode = getErrorCode(attribute.ApiNumber, "080");
            }

            return exception;
        }

        /// <summary>
        /// Gets a message that describes the current exception.
        /// </summary>
        public override string Message
        {
            // Returns only BaseMessage, not the XML text the base class holds. The text is parsed
            // again on every read. If the instance came from the public constructor with a
            // plain-text message, XmlSerializer throws InvalidOperationException here instead of
            // returning.
            get
            {
                string strMessage = null;

                CDtDuplicatedInfomation Info = createDuplicatedInfomation();
                if (Info != null)
                {
                    strMessage = Info.BaseMessage;
                }

                return strMessage;
            }
        }
        #region Properties
        /// <summary>
        /// Gets path name that was duplicated.
        /// </summary>
        public virtual string Path
        {
            get
            {
                string path = null;

                CDtDuplicatedInfomation Info = createDuplicatedInfomation();
                if (Info != null)
                {
                    path = Info.Path;
                }

                return path;
            }
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// Create duplicated exception int information from base message string.
        /// </summary>
        /// <returns>
        /// </returns>
        protected CDtDuplicatedInfomation createDuplicatedInfomation()
        {
            // Reads base.Message, the stored raw text. Reading this.Message would call the
            // override above and recurse without end.
            StringReader Reader = new StringReader(base.Message);

            XmlSerializer Serializer = new XmlSerializer(typeof(CDtDuplicatedInfomation));
            CDtDuplicatedInfomation DuplicatedInfomation = (CDtDuplicatedInfomation)Serializer.Deserialize(Reader);

            return DuplicatedInfomation;
        }

        /// <summary>
        ///  Create base message string of duplicated exception from information. 
        /// </summary>
        /// <param name="i_message"> Base message </param>
        /// <param name="i_path"> Logical path </param>
        /// <returns>
        /// Base message string of duplicated exception
        /// </returns>
        protected static string createDuplicatedExceptionMessage(string i_message, string i_path)
        {
            // The "080" ID string is built into BaseMessage before serialization, so Message
            // returns the text with its ID.
            CDtDuplicatedInfomation Infomation = new CDtDuplicatedInfomation
                                                    {
                                                        Path = i_path,
                                                        BaseMessage = createErrorIdString(i_message, 
                                                                        "080")
                                                    };

            MemoryStream stream = new MemoryStream();
            XmlSerializer serializer = new XmlSerializer(typeof(CDtDuplicatedInfomation));
            serializer.Serialize(stream, Infomation);

            // The UTF-8 bytes written by XmlSerializer become the stored message.
            // createDuplicatedInfomation reads this text back through a StringReader.
            return Encoding.UTF8.GetString(stream.ToArray());
        }
        #endregion
    }
    /// <summary>
    /// Class for duplicated exception.
    /// </summary>
    public class CDtDuplicatedInfomation
    {
        /// <summary>
        /// Path name that was duplicated.
        /// </summary>
        public string Path { get; set; }
        /// <summary>
        /// Base message.
        /// </summary>
        public string BaseMessage { get; set; }
    }
}
