using System;
using System.Globalization;
using System.Runtime.Serialization;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Binder
{
    /// <summary>
    /// When create of pdf doc, the file has higher version than its.
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtUpperVersionException : CIwException
    {
        /// <summary>
        /// Initializes a new instance of the CDtUpperVersionException class.
        /// </summary>
        public CDtUpperVersionException()
            : base("", "BNL", 2)
        {
            // Every constructor starts with IsComplement false; callers set it after construction.
            this.IsComplement = false;
        }

        /// <summary>
        /// Initializes a new instance of the CDtUpperVersionException class.
        /// </summary>
        /// <param name="i_message">A well-defined error message.</param>
        public CDtUpperVersionException(string i_message)
            : base(i_message, "BNL", 2)
        {
            this.IsComplement = false;
        }

        /// <summary>
        /// Initializes a new instance of the CDtUpperVersionException class.
        /// </summary>
        /// <param name="i_messgae">A well-defined error message.</param>
        /// <param name="i_innerException">To save the exception, it will re-throw the inner exception.</param>
        public CDtUpperVersionException(string i_messgae, Exception i_innerException)
            : base(i_messgae, i_innerException, "BNL", 2)
        {
            this.IsComplement = false;
        }

        /// <summary>
        /// Returns the content of the object as string.
        /// </summary>
        /// <returns>The string of the content.</returns>
        public override string ToString()
        {
            // IsComplement is a bool, so it prints as True or False whatever the current culture.
            return string.Format(CultureInfo.CurrentCulture, "Base : {0} IsComplement : {1}", base.ToString(), this.IsComplement);
        }

        /// <summary>
        /// Infomation contained in a SerializationInfo object is used
        /// to deserialize the object. This method serializes the data for this object.
        /// </summary>
        /// <param name="info">The data set to be serialized.</param>
        /// <param name="context">Destination of serialization.</param>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (null != info)
            {
                // Base data is written first, so the entries below are added to the base
                // exception's set of values.
                base.GetObjectData(info, context);
                // A reader must use this exact key to restore the flag.
                info.AddValue("IsComplement", this.IsComplement);
                info.AddValue("Source", this.Source);
            }
            else
            {
                // A null info is reported as ArgumentNullException naming the parameter, not as a
                // NullReferenceException from AddValue.
                throw new ArgumentNullException("info");
            }
        }

        /// <summary>
        /// Gets an or sets a value if o the base variable is compatible with the document.
        /// </summary>
        public bool IsComplement { get; set; }

        /// <summary>
        /// Gets or sets a value if exceptions' source is none or binder or variable.
        /// </summary>
        public DtVersionExceptionSource ExceptionSource { get; set; }
    }
}
