/*
 * Reports a problem with a seiton FAX settings file. ErrorType says which part failed, such as
 * loading, the version or a required path.
 */
using System;
using Selnevel.iW.Common.Exception;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Diagnostics.CodeAnalysis;

namespace Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager
{
    /// <summary>
    /// 製本FAX向け設定ファイル読み込みエラーによって発生する例外クラス。
    /// </summary>
    [CLSCompliant(false)]
    [Serializable]
    public class CDtSeitonFaxConfigFileException : CIwException
    {
        #region フィールド

        /// <summary>
        /// Public and settable so a handler can inspect or adjust it. The parameterless constructor
        /// leaves it at None.
        /// </summary>
        public DtSeitonFaxConfigFileErrorType ErrorType { get; set; }

        #endregion

        #region コンストラクタ

        public CDtSeitonFaxConfigFileException() : base() { }

        /// <summary>
        /// Chains to the three-argument constructor with no inner exception, keeping the ErrorType
        /// assignment in one place.
        /// </summary>
        public CDtSeitonFaxConfigFileException(string message, DtSeitonFaxConfigFileErrorType i_errorType) : this(message, null, i_errorType) { }

        public CDtSeitonFaxConfigFileException(string message, Exception innerException, DtSeitonFaxConfigFileErrorType i_errorType) : base(message, innerException)
        {
            this.ErrorType = i_errorType;
        }

        #endregion

        #region ISerializable メンバ
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            // Added after the base data under the key ErrorType, so the error kind is kept when
            // the exception is serialized.
            info.AddValue("ErrorType", this.ErrorType);
        }
        #endregion
    }
}
