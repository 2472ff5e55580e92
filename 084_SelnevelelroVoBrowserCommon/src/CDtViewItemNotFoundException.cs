using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// View item not found error
    /// </summary>
    [Serializable]
    [System.CLSCompliant(false)]
    public class CDtViewItemNotFoundException : CIwException
    {
        /// <summary>
        /// Hexadecimal representation of the error code.
        /// </summary>
        public string HexadecimalErrorCode
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the CDtViewItemNotFoundException class.
        /// </summary>
        public CDtViewItemNotFoundException()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the CDtViewItemNotFoundException class with a specified error message.
        /// </summary>
        /// <param name="i_message">The message that describes the error.</param>
        public CDtViewItemNotFoundException(string i_message)
            : base(i_message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the CDtViewItemNotFoundException class with a specified error message and module ID.
        /// </summary>
        /// <param name="i_message">The error message that explains the reason for the exception.</param>
        /// <param name="i_moduleId">Module ID</param>
        /// <param name="i_hexadecimalErrorCode">Hexadecimal representation of the error code.</param>
        public CDtViewItemNotFoundException(string i_message, string i_moduleId, string i_hexadecimalErrorCode)
            : base(i_message, i_moduleId)
        {
            // Only this constructor sets HexadecimalErrorCode. The other constructors leave it
            // null.
            this.HexadecimalErrorCode = i_hexadecimalErrorCode;
        }

        /// <summary>
        /// Sets the info.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">Streaming context</param>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The base fields are written first. The property is then stored under the key
            // "HexadecimalErrorCode", and renaming that key changes the serialized form.
            base.GetObjectData(info, context);
            info.AddValue("HexadecimalErrorCode", this.HexadecimalErrorCode);
       }
    }
}
