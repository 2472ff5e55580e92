/*
 * Signals that adding a target would exceed a limit. ErrorType carries which kind of target
 * reached the limit.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager
{
    /// <summary>
    /// 監視対象の最大数を超過したことによって発生するエラーに使用される例外クラス
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtOutOfMaximumTargetException : CIwException
    {
        #region フィールド

        /// <summary>
        /// Defaults to Normal, so the parameterless constructor reports Normal unless the property
        /// is set afterwards.
        /// </summary>
        public DtMonitorTargetType ErrorType { get; set; } = DtMonitorTargetType.Normal;
        #endregion

        #region コンストラクタ

        public CDtOutOfMaximumTargetException() : base() { }

        public CDtOutOfMaximumTargetException(string i_message, DtMonitorTargetType i_errorType) : base(i_message)
        {
            this.ErrorType = i_errorType;
        }
        #endregion

        #region ISerializable メンバ
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The base data is written first, then ErrorType is added under the key ErrorType so
            // it travels with the serialized exception.
            base.GetObjectData(info, context);

            info.AddValue("ErrorType", this.ErrorType);
        }
        #endregion
    }
}
