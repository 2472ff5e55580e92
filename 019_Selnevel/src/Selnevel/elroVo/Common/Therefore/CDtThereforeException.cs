/*
 * Exception for the Therefore-related code that carries an ErrorKind value. Each constructor
 * passes the module ID "THF" and the enum value, cast to int, to CIwException as its return code,
 * and ErrorCode casts that code back. An optional ErrorInfo object can be attached and is added to
 * the serialized data.
 */
namespace Selnevel.elroVo.Common.Therefore
{
    using Selnevel.iW.Common.Exception;
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.Serialization;
    using System.Security.Permissions;

    [CLSCompliant(false), Serializable]
    public class CDtThereforeException : CIwException
    {
        private const string MODULE_ID = "THF";

        public CDtThereforeException(ErrorKind errorKind) : base(string.Empty, "THF", (int) errorKind)
        {
        }

        public CDtThereforeException(ErrorKind errorKind, string message) : base(message, "THF", (int) errorKind)
        {
        }

        public CDtThereforeException(ErrorKind errorKind, string message, Exception innerException) : base(message, innerException, "THF", (int) errorKind)
        {
        }

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter=true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The base fills its own fields first; ErrorInfo is then added under the key
            // "ErrorInfo", so any object stored there must itself be serializable or serialization
            // fails.
            base.GetObjectData(info, context);
            info.AddValue("ErrorInfo", this.ErrorInfo);
        }

        public ErrorKind ErrorCode
        {
            get
            {
                // This casts back from the (int) conversion done in the constructors, so it
                // returns the ErrorKind the exception was built with.
                return (ErrorKind) base._ReturnCode;
            }
        }

        /// <summary>
        /// Free-form detail for the handler; no constructor sets it, so it stays null unless
        /// assigned after creation.
        /// </summary>
        public object ErrorInfo { get; set; }

        /// <summary>
        /// In decimal, the codes come in blocks: 1001–1004, 2001, 3001–3026, 4001–4008, with NONE
        /// at 0 and UNKNOWN_ERROR at 99999.
        /// </summary>
        public enum ErrorKind
        {
            NONE = 0,
            INVALID_PARAMETER = 0x3e9,
            NULL_PARAMETER = 0x3ea,
            THEREFORE_API_ERROR = 0x3eb,
            INSTANCE_DISPOSED = 0x3ec,
            ACCESS_DENIED = 0x7d1,
            USER_CANCEL = 0xbb9,
            FILE_NOT_FOUND = 0xbba,
            DOC_NOT_FOUND = 0xbbb,
            DOC_CHECKEDOUT_ANOTHER_USER = 0xbbc,
            DOC_NOT_CHECKEDOUT = 0xbbd,
            CATEGORY_NOT_FOUND = 0xbbe,
            CREATE_FOLDER_ERROR = 0xbbf,
            CREATE_FILE_ERROR = 0xbc0,
            OPERATION_TIMEOUT = 0xbc1,
            INDEX_FIELD_NOT_FOUND = 0xbc2,
            SEARCH_CONDITION_ERROR = 0xbc3,
            REGULAR_EXPRESSION_MISSMATCH = 0xbc4,
            LOAD_SEARCH_CONDITION_ERROR = 0xbc5,
            INVALID_LOGON_USER = 0xbc6,
            USER_MUST_CHANGE_PASSWORD = 0xbc7,
            ACCOUNT_LOCKED = 0xbc8,
            OTHER_SESSION = 0xbc9,
            CONFIGURED_LANG = 0xbca,
            THEREFORE_TIMEOUT = 0xbcb,
            DOC_ARCHIVE_ERROR = 0xbcc,
            INDEX_FIELD_LENGTH_OVER = 0xbcd,
            UPLOAD_INVALID_FILE_NAME = 0xbce,
            UPLOAD_PATH_TOO_LONG = 0xbcf,
            DOWNLOAD_PATH_INVALID = 0xbd0,
            DOWNLOAD_PATH_TOO_LONG = 0xbd1,
            ZIP_FILES_MAX_OVER = 0xbd2,
            THEREFORE_NOT_INSTALLED = 0xfa1,
            THEREFORE_NOT_SUPPORTED_VERSION = 0xfa2,
            THEREFORE_REG_ACCESS_ERROR = 0xfa3,
            THEREFORE_SERVER_SERVICE_ACCESS_DENIED = 0xfa4,
            THEREFORE_CONNECT_LIMIT_EXCEEDED = 0xfa5,
            THEREFORE_CONNECT_LICENSE_ERROR = 0xfa6,
            THEREFORE_OLD_CLIENT = 0xfa7,
            THEREFORE_OLD_SERVER = 0xfa8,
            UNKNOWN_ERROR = 0x1869f
        }
    }
}
