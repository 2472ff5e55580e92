using System;
using Selnevel.elroVo.CPCA.Common.Data;

namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// 対応状態共通
    /// </summary>
    public abstract class CpcaStructObjectSupport : CpcaStructure
    {
        /// <summary>
        /// 対応
        /// </summary>
        protected const Byte READY = 1;
        /// <summary>
        /// 未対応
        /// </summary>
        protected const Byte NOT_READY = 2;

        /// <summary>
        /// 状態データ参照
        /// </summary>
        protected abstract CpcaUnsignedByte CpcaSupport { get; }

        /// <summary>
        /// 対応状態
        /// </summary>
        public bool Support
        {
            // Only 1 reads as supported. A 2, or any other received value such as 0, reads as
            // false.
            get { return READY == CpcaSupport.Value; }
            // The setter only ever writes 1 or 2.
            set { CpcaSupport.Value = value ? READY : NOT_READY; }
        }
    }
}
