using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Configuration.SystemSettingsCommon
{
    /// <summary>
    ///     <para>SystemSettings Exception Class</para>
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtSystemConfigurationException : CIwException
    {
        #region Public Enum

        /// <summary>
        ///     <para>Key error code definitions</para>
        /// </summary>
        public enum DtKeyErrorCode
        {
            /// <summary>Error code None</summary>
            None,

            /// <summary>Error code OutOfRangeKey</summary>
            OutOfRangeKey,

            /// <summary>Error code OutOfRangeValue</summary>
            OutOfRangeValue,

            /// <summary>Error code FileNotFound</summary>
            FileNotFound,

            /// <summary>Error code FileFormatError</summary>
            FileFormatError,

            /// <summary>Error code KeyNotFound</summary>
            KeyNotFound,

            /// <summary>Error code ValueNotFound</summary>
            ValueNotFound,

            /// <summary>Error code KeyEmpty</summary>
            KeyEmpty,

            /// <summary>Error code ValueEmpty</summary>
            ValueEmpty,

            /// <summary>Error code NotConvert</summary>
            NotConvert,

            /// <summary>Error code XmlReadFailed</summary>
            XmlReadFailed,

            /// <summary>Error code XmlWriteFailed</summary>
            XmlWriteFailed,

            /// <summary>Error code StopSaveDiff</summary>
            StopSaveDiff,

            /// <summary>Error code FailedSave</summary>
            FailedSave,

            /// <summary>Error code UnauthorizedAccessException</summary>
            UnauthorizedAccessException,

            /// <summary>Error code ArgumentException</summary>
            ArgumentException,

            /// <summary>Error code PathTooLongException</summary>
            PathTooLongException,

            /// <summary>Error code NotSupportedException</summary>
            NotSupportedException,

            /// <summary>Error code IOException</summary>
            IOException,

            /// <summary>Error code SecurityException</summary>
            SecurityException,

            /// <summary>Error code ObjectDisposedException</summary>
            ObjectDisposedException,

            /// <summary>Error code AbandonedMutexException</summary>
            AbandonedMutexException,

            /// <summary>Error Code InvalidOperationException</summary>
            InvalidOperationException,

            /// <summary>Error code Unknown</summary>
            Unknown
        }

        #endregion

        #region Constructor

        /// <summary>
        ///     SystemSettings exception class
        /// </summary>
        /// <param name="i_message">message</param>
        public CDtSystemConfigurationException(string i_message) : base(i_message)
        {
            // None means no settings-specific code is attached yet; the public setter lets the
            // throwing code assign the real code after construction.
            ErrorCode = DtKeyErrorCode.None;
            // Key is typed object so any key form can be recorded; null means no offending key has
            // been set.
            Key       = null;
        }

        /// <summary>
        ///     SystemSettings exception class
        /// </summary>
        /// <param name="i_message">message</param>
        /// <param name="i_innerException">inner exception</param>
        public CDtSystemConfigurationException(string i_message, Exception i_innerException)
            : base(i_message, i_innerException)
        {
            // The inner exception is kept by the base only; no code is derived from it, so
            // ErrorCode stays None until the caller assigns one.
            ErrorCode = DtKeyErrorCode.None;
            // Null until the caller records the offending key, matching the message-only
            // constructor.
            Key       = null;
        }

        /// <summary>
        ///     Restores an exception written by GetObjectData, with its error code and key.
        /// </summary>
        /// <param name="info">SerializationInfo holding the serialized exception</param>
        /// <param name="context">Information about the source of serialization</param>
        protected CDtSystemConfigurationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            ErrorCode = (DtKeyErrorCode)info.GetValue("ErrorCode", typeof(DtKeyErrorCode));
            Key       = info.GetValue("Key", typeof(object));
        }

        /// <summary>
        ///     Error code
        /// </summary>
        public DtKeyErrorCode ErrorCode { get; set; }

        /// <summary>
        ///     Key Definition of Error
        /// </summary>
        public object Key { get; set; }

        #endregion

        #region OverRide Method

        /// <summary>
        ///     This method is called when the serialization service creates the serialization object.
        /// </summary>
        /// <param name="info">SerializationInfo containing information needed for serialization</param>
        /// <param name="context">Information about the source or destination of serialization</param>
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The base data is written first, then ErrorCode and Key, which the serialization
            // constructor reads back. The attribute makes every caller hold SerializationFormatter
            // permission.
            base.GetObjectData(info, context);
            info.AddValue("ErrorCode", ErrorCode);
            info.AddValue("Key", Key);
        }

        #endregion
    }
}
