using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Security;
using System.Security.Permissions;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.DocumentModel.Common.Exceptions
{
    /// <summary>
    /// Thrown when command is not completed due to input range is invalid.
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtPrintRangeException : iW.Common.Exception.CIwException
    {
        /// <summary>
        /// Gets or sets a value indicating whether is empty chapter.
        /// </summary>
        public bool IsEmptyChapter
        {
            // This defaults to false and is not set by any constructor. Callers must assign it
            // after construction and before throwing if it should be true.
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtPrintRangeException"/> class.
        /// </summary>
        private CDtPrintRangeException()
            : base("", "", -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtPrintRangeException"/> class.
        /// </summary>
        /// <param name="i_message">What the message users see / what engineers can analyze.</param>
        /// <param name="i_moduleId">Id of the module that exception has been thrown.</param>
        /// <param name="i_returnCode">Unique id for users / CSE to analyze the cause.</param>
        public CDtPrintRangeException(string i_message, string i_moduleId, int i_returnCode)
            : base(i_message, i_moduleId, i_returnCode)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtPrintRangeException"/> class.
        /// </summary>
        /// <param name="i_messgae">What the message users see / what engineers can analyze.</param>
        /// <param name="i_innerException">Inner exception.</param>
        /// <param name="i_moduleId">Id of the module that exception has been thrown.</param>
        /// <param name="i_returnCode">Unique id for users / CSE to analyze the cause.</param>
        public CDtPrintRangeException(string i_messgae, Exception i_innerException, string i_moduleId, int i_returnCode)
            : base(i_messgae, i_innerException, i_moduleId, i_returnCode)
        {
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // Names and values are passed as pairs, "Base" with the base text and "IsEmptyChapter"
            // with the flag. The extra property therefore shows up in the output.
            return CIwToStringFormatter.Format(CultureInfo.CurrentCulture,
                "Base", base.ToString(), "IsEmptyChapter", this.IsEmptyChapter);
        }

        /// <summary>
        /// Serializes the exception.
        /// </summary>
        /// <param name="info">Serialization Info.</param>
        /// <param name="context">Serialization Context.</param>
        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The null check runs before the base call, so a null info fails with an
            // ArgumentNullException naming the parameter.
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            base.GetObjectData(info, context);
            // IsEmptyChapter is stored under the key "IsEmptyChapter" after the base data. Any
            // reader must use the same key to get the flag back.
            info.AddValue("IsEmptyChapter", this.IsEmptyChapter);
        }
    }
}
