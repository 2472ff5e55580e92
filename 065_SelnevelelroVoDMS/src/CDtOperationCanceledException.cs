namespace Selnevel.elroVo.DMS {
    #region using
    using System;
    using System.Runtime.Serialization;
    using System.Security.Permissions;
    #endregion using

    /// <summary>
    /// Overrides OperationCanceledException and takes the status of cancellation as a new argument.
    /// </summary>
    [Serializable]
    public class CDtOperationCanceledException : OperationCanceledException {
        /// <summary>
        /// Status values of a cancellation.
        /// </summary>
        public enum CancelType {
            /// <summary>
            /// Cancelled before any item was done.
            /// </summary>
            None = 0,

            /// <summary>
            /// Cancelled after some items were done; those stay done.
            /// </summary>
            CancelAfterDone = 1,
        }

        /// <summary>
        /// Constructor. 
        /// Takes the status of cancellation as an added parameter.
        /// </summary>
        /// <param name="i_message">Cancel message.</param>
        /// <param name="i_status">Represent a value indicating the status of cancellation.</param>
        public CDtOperationCanceledException(string i_message, int i_status)
            : base(i_message) {
            // Status is a plain int chosen by whoever throws the exception. Its setter is public,
            // so a handler can still change it after construction.
            this.Status = i_status;
        }

        /// <summary>
        /// Get or set the status of cancellation.
        /// </summary>
        public int Status {
            get;
            set;
        }

        /// <summary>
        /// Sets overrides the GetObjectData(SerializationInfo, StreamingContext) method and stores 
        /// values for serialization.
        /// </summary>
        /// <param name="info">SerializationInfo object.</param>
        /// <param name="context">StreamingContext object.</param>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
            // The base data is written first, so the standard exception fields are present. Status
            // is then added under the key "Status", which any reader of the serialized form has to
            // use.
            base.GetObjectData(info, context);
            info.AddValue("Status", this.Status);
        }
    }
}
