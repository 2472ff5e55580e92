/*
 * Defines the exception type that the target manager can raise when a folder count goes past the
 * monitoring limit; it carries only a message passed to CIwException. It is marked serializable,
 * and its GetObjectData override demands serialization-formatter permission and then defers to the
 * base class, adding no state of its own.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager
{
    /// <summary>
    /// 監視対象フォルダ達と紐付ける自動追加フォルダの数が監視上限数を超えた場合に送出する例外クラスです。
    /// </summary>
    /// <remarks>
    /// 監視可能な上限数を超えた監視対象フォルダ個数を自動追加フォルダを指定して処理した場合に送出します。
    /// </remarks>
    [Serializable()]
    [System.CLSCompliant( false )]
    public class CDtOutOfMaximumTargetException : CIwException
    {
        /// <summary>
        /// 標準コンストラクタです。
        /// </summary>
        /// <param name="i_message">エラーメッセージです。</param>
        public CDtOutOfMaximumTargetException( string i_message )
            : base( i_message )
        {
        }

        /// <summary>
        /// シリアライズを行います。
        /// </summary>
        /// <param name="info">転送先の<see cref="SerializationInfo"/>。</param>
        /// <param name="context">この直列化に関する<see cref="StreamingContext"/>。</param>
        [SecurityPermissionAttribute( SecurityAction.Demand, SerializationFormatter = true )]
        public override void GetObjectData( SerializationInfo info, StreamingContext context )
        {
            // No fields are declared here, so the base class writes all of the exception's
            // serialized data.
            base.GetObjectData( info, context );
        }
    }
}
