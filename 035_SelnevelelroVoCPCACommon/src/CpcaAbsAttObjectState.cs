/*
 * Wraps one private CpcaStructObjectState and forwards each property to it; Data hands out that
 * same instance. State, Reason, HintPriorityCode and OnlineState can be set. StatusCodeList and
 * Extended are read-only here.
 */
using System;
using System.Collections.Generic;

using Selnevel.elroVo.CPCA.Common.Attribute;
using Selnevel.elroVo.CPCA.Common.Data;

namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// オブジェクト状態共通
    /// </summary>
    public abstract class CpcaAbsAttObjectState : CpcaAttribute
    {
        /// <summary>
        /// データ参照用
        /// </summary>
        private CpcaStructObjectState m_data = new CpcaStructObjectState();

        /// <summary>
        /// 状態情報
        /// </summary>
        public Byte State 
        {
            get { return m_data.State; }
            // Each setter writes into the struct behind Data, so no separate copy needs syncing.
            set { m_data.State = value; }
        }
        /// <summary>
        /// 状態要因
        /// </summary>
        public Byte Reason 
        { 
            get { return m_data.Reason; }
            set { m_data.Reason = value; }
        }
        /// <summary>
        /// 状態コードリスト（読み取り専用）
        /// </summary>
        public List<UInt32> StatusCodeList { get { return m_data.StatusCodeList; } }
        /// <summary>
        /// 重要状態コード情報
        /// </summary>
        public UInt32 HintPriorityCode 
        { 
            // A single 32-bit code kept apart from the codes in StatusCodeList.
            get { return m_data.HintPriorityCode; }
            set { m_data.HintPriorityCode = value; }
        }
        /// <summary>
        /// オンラインステータス情報
        /// </summary>
        public Byte OnlineState 
        { 
            // Reads and writes the member keyed by the struct's ONLINE_STATE constant.
            get { return m_data.OnlineState; }
            set { m_data.OnlineState = value; }
        }
        /// <summary>
        /// 拡張データ（読み取り専用）
        /// </summary>
        public Byte[] Extended { get { return m_data.Extended; } }

        /// <summary>
        /// データ参照
        /// </summary>
        public override CpcaObject Data { get { return m_data; } }
    }
}
