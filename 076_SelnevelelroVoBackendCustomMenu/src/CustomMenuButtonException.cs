using System;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Backend.CustomMenu
{
    /// <summary>
    /// A failed step of CDtCustomMenuButton's custom menu calls. The caller sets the step's message
    /// (SetMessage) and writes it to the log (Writelog) where it catches it.
    /// </summary>
    [Serializable]
    public class CustomMenuButtonException : Exception
    {
        /// <summary>
        /// Log category (that of CDtCustomMenuButton).
        /// </summary>
        private const string LogCategoryName = "CustomMenu";

        /// <summary>
        /// The step's message (replaces the exception's own once set).
        /// </summary>
        private string m_message;

        /// <summary>
        /// Creates the exception without a message.
        /// </summary>
        public CustomMenuButtonException()
        {
        }

        /// <summary>
        /// Creates the exception with a message.
        /// </summary>
        /// <param name="message">Message.</param>
        public CustomMenuButtonException(string message)
            : base(message)
        {
            m_message = message;
        }

        /// <summary>
        /// Creates the exception with a message and its cause.
        /// </summary>
        /// <param name="message">Message.</param>
        /// <param name="innerException">Cause.</param>
        public CustomMenuButtonException(string message, Exception innerException)
            : base(message, innerException)
        {
            m_message = message;
        }

        /// <summary>
        /// Creates the exception from serialized data.
        /// </summary>
        protected CustomMenuButtonException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// The message: the step's message once set, else the exception's own.
        /// </summary>
        public override string Message
        {
            get { return m_message ?? base.Message; }
        }

        /// <summary>
        /// Sets the step's message.
        /// </summary>
        /// <param name="message">Message.</param>
        public void SetMessage(string message)
        {
            m_message = message;
        }

        /// <summary>
        /// Writes the exception to the custom menu log.
        /// </summary>
        public void Writelog()
        {
            CIwLogger logger = CIwLogManager.GetLogger(LogCategoryName);
            logger.LogError("CustomMenuButtonException : {0}", this.Message);
        }
    }
}
