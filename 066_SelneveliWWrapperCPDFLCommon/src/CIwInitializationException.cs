namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Runtime.Serialization;
    using Selnevel.iW.Common.Exception;
    using Selnevel.iW.Common.Library.Log;

    /// <summary>
    /// Application data loading exception.
    /// </summary>
    [Serializable]
    public class CIwInitializationException : CIwException
    {
        /// <summary>
        /// Target of message key that is output for the method which does not designate the message key.
        /// </summary>
        private const string MESSAGE = "CPDFLのDLLロードに失敗しました";
        
        /// <summary>
        /// CPDFL error code.
        /// </summary>
        private uint _errorCode;

        /// <summary>
        /// Logger instance.
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("PCM");

        /// <summary>
        /// Initializes a new instance of the CIwManagedInitializationException.
        /// </summary>
        /// <param name="i_message">Error message.</param>
        /// <param name="i_exception">Inner exception.</param>
        public CIwInitializationException(string i_message, Exception i_exception)
            : base(i_message, i_exception, "PDM", -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the CIwManagedInitializationException.
        /// </summary>
        /// <param name="i_message">Error message.</param>
        public CIwInitializationException(string i_message)
            : base(i_message, "PDM", -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the CIwManagedInitializationException.
        /// </summary>
        /// <param name="i_exception">Inner exception.</param>
        public CIwInitializationException(Exception i_exception)
            : base(CIwInitializationException.MESSAGE, i_exception, "PDM", -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the CIwManagedInitializationException.
        /// </summary>
        /// <param name="i_errorCode">CPDFL error code.</param>
        public CIwInitializationException(uint i_errorCode)
            : base(CIwInitializationException.MESSAGE, "PDM")
        {
            // This sets the code through the property, so the inherited _returnCode is set as
            // well. The other constructors pass -1 for that code instead.
            this.ErrorCode = i_errorCode;
        }

        /// <summary>
        /// Initializes a new instance of the CIwManagedInitializationException.
        /// </summary>
        public CIwInitializationException()
            : base(CIwInitializationException.MESSAGE, "PDM", -1)
        {
        }

        /// <summary>
        /// Gets or sets the CPDFL error code.
        /// </summary>
        public uint ErrorCode
        {
            get
            {
                return this._errorCode;
            }

            set
            {
                this._errorCode = value;

                // The uint is cast to int in an unchecked context, so values above int.MaxValue
                // wrap around. For example, 0x80000001 becomes -2147483647.
                this._returnCode = (int)value;
            }
        }

        /// <summary>
        /// Serializes the class data.
        /// </summary>
        /// <param name="info">Serialization data.</param>
        /// <param name="context">Streaming context.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            Exception exception = null;

            try
            {
                // A null info is turned into ArgumentNullException before any data is written.
                if (info != null)
                {
                    base.GetObjectData(info, context);

                    // The key "_errorCode" is part of the serialized form. Renaming it changes
                    // what stored data contains.
                    info.AddValue("_errorCode", this._errorCode);
                }
                else
                {
                    ArgumentNullException argumentNullException = new ArgumentNullException("info");

                    throw argumentNullException;
                }
            }
            catch (Exception e)
            {
                // Every failure, including the ArgumentNullException above, leaves the method as
                // an exception.
                exception = e;

                throw exception;
            }
        }

        /// <summary>
        /// Returns a String representation of this object.
        /// </summary>
        /// <returns>Object string representation</returns>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1062:Validate arguments of public methods",
            MessageId = "0",
            Justification = "Confirmed processing is correct.")]
        public override string ToString()
        {
            // The base text, which includes message and stack trace, comes first, and the native
            // error code is appended after it.
            string toString = string.Format(
                CultureInfo.CurrentCulture,
                "Base: {0} " + 
                " ErrorCode: {1}",
                base.ToString(),
                this._errorCode);

            return toString;
        }
    }
}
