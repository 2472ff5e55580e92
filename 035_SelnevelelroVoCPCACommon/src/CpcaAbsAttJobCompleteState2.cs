/*
 * Keeps a job completion state in one private CpcaStructJobCompleteState2 and exposes it through
 * typed properties. Data returns that same instance, so the properties and Data always show the
 * same values. State can only be read here.
 */
using System;

using Selnevel.elroVo.CPCA.Common.Attribute;
using Selnevel.elroVo.CPCA.Common.Data;

namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// ジョブ完了状態（詳細添え字付き１６ビット）
    /// </summary>
    public abstract class CpcaAbsAttJobCompleteState2 : CpcaAttribute
    {
        /// <summary>
        /// データ参照用
        /// </summary>
        private CpcaStructJobCompleteState2 m_data = new CpcaStructJobCompleteState2();

        /// <summary>
        /// 状態（読み取り専用）
        /// </summary>
        public Byte State { get { return this.m_data.State; } }
        /// <summary>
        /// 詳細理由
        /// </summary>
        public UInt16 DetailedReason 
        { 
            get { return m_data.DetailedReason; }
            // Writes into the shared struct, so the new reason is seen at once through Data.
            set { m_data.DetailedReason = value; } 
        }

        /// <summary>
        /// データ参照
        /// </summary>
        public override CpcaObject Data { get { return this.m_data; } }
    }
}
