using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.EDoc
{
    /// <summary>
    /// This class is exception which is called in EDocTk.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance")]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    [Serializable]
    public class CDtEDocToolKitException : CIwException
    {
        #region define

        /// <summary>Its message</summary>
        private const string MESSAGE = "EDocTKの処理でエラーが発生しました。";

        #endregion

        #region variable

        /// <summary>Backing store for ErrorCode.</summary>
        private DtEDocErrorCode _errorCode;

        /// <summary>
        /// エラーコード
        /// </summary>
        /// <value>Error code</value>
        public DtEDocErrorCode ErrorCode
        {
            get
            {
                // The constructors that take an exception, a message or nothing never set this. It
                // then holds the enum's default (0) while the return code is EDocToolKitError (3).
                return this._errorCode;
            }

            // The setter also writes the inherited _returnCode, so the numeric return code always
            // equals the toolkit code. Assigning _errorCode directly would let the two fields
            // drift apart.
            set
            {
                this._errorCode = value;
                this._returnCode = (int)value;
            }
        }

        #endregion

        #region create

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtEDocToolKitException"/> class.
        /// </summary>
        /// <param name="i_errorCode">The error code.</param>
        public CDtEDocToolKitException(DtEDocErrorCode i_errorCode)
            : base(MESSAGE, CDtDefines.MODULE_ID)
        {
            // Assigned through the property, not the field. The base constructor used here takes
            // no code, so this is what sets the return code.
            this.ErrorCode = i_errorCode;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtEDocToolKitException"/> class.
        /// </summary>
        /// <param name="i_ex">The ex.</param>
        public CDtEDocToolKitException(Exception i_ex)
            : base(MESSAGE, i_ex, CDtDefines.MODULE_ID, (int)CDtDefines.DtErrorCode.EDocToolKitError)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtEDocToolKitException"/> class.
        /// </summary>
        /// <param name="i_message">メッセージ</param>
        public CDtEDocToolKitException(string i_message)
            : base(i_message, CDtDefines.MODULE_ID, (int)CDtDefines.DtErrorCode.EDocToolKitError)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtEDocToolKitException"/> class.
        /// </summary>
        public CDtEDocToolKitException()
            : base(MESSAGE, CDtDefines.MODULE_ID, (int)CDtDefines.DtErrorCode.EDocToolKitError)
        {
        }

        #endregion

        #region method
        #region public

        /// <summary>
        /// Get string of this class.
        /// </summary>
        /// <returns>String of this class.</returns>
        public override string ToString()
        {
            // ErrorCode is formatted as its enum name, or as its number when the value has no
            // name.
            return string.Format(CultureInfo.CurrentCulture, "Base:{0} ErrorCode{1}", base.ToString(), this.ErrorCode);
        }

        /// <summary>
        /// Gets the object data.
        /// </summary>
        /// <param name="info">Information being serialized.</param>
        /// <param name="context">Context of stream being serialized.</param>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // A null info is rejected with ArgumentNullException instead of being passed on to the
            // base.
            if (info != null)
            {
                // Base data is written first, then the toolkit code under the key "_errorCode".
                // Anything that reads it back must use that same key.
                base.GetObjectData(info, context);

                info.AddValue("_errorCode", this._errorCode);
            }
            else
            {
                throw new ArgumentNullException("info");
            }
        }
        #endregion

        #endregion
    }
}
