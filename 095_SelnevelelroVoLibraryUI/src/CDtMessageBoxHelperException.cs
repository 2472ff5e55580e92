/*
 * Exception derived from CIwException that also copies the message into the public
 * ShowExceptionMessage property. Its constructors pass their arguments straight to the matching
 * base constructors.
 */
using System;
using System.Security.Permissions;
using System.Runtime.Serialization;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Library.UI
{
    /// <summary>
    /// CDtMessageBoxHelperException
    /// </summary>
    [Serializable()]
    [CLSCompliant(false)]
    public class CDtMessageBoxHelperException : CIwException, ISerializable
    {
        /// <summary>
        /// Set by every constructor that takes a message; the parameterless one leaves it null.
        /// </summary>
        public string ShowExceptionMessage { get; set; }

        public CDtMessageBoxHelperException()
            : base()
        {
        }

        public CDtMessageBoxHelperException(string i_message)
            : base(i_message)
        {
            this.ShowExceptionMessage = i_message;
        }

        public CDtMessageBoxHelperException(string i_message, Exception innerException)
            : base(i_message, innerException)
        {
            this.ShowExceptionMessage = i_message;
        }

        /// <summary>
        /// The module id and return code are forwarded to the base class only.
        /// </summary>
        public CDtMessageBoxHelperException(string i_message, string i_moduleId, int i_returnCode)
            : base(i_message, i_moduleId, i_returnCode)
        {
            this.ShowExceptionMessage = i_message;
        }

        public CDtMessageBoxHelperException(string i_message, Exception i_innerException, string i_moduleId, int i_returnCode)
            : base(i_message, i_innerException, i_moduleId, i_returnCode)
        {
            this.ShowExceptionMessage = i_message;
        }

        /// <summary>
        /// Demands serialization formatter permission and adds nothing beyond the base data, so
        /// ShowExceptionMessage is not written out.
        /// </summary>
        [SecurityPermissionAttribute(SecurityAction.Demand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
