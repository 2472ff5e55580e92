/*
 * Lays out an object state as six named members in a fixed order: two status bytes, a list of
 * 32-bit status codes with an 8-bit length, a 32-bit priority code, an online-state byte and a raw
 * byte field. Each property looks up its member by name through the base indexer. It then casts
 * the member to the type placed at the same position in m_objects.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.CPCA.Common.Data;

namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// オブジェクト状態
    /// </summary>
    public class CpcaStructObjectState : CpcaStructure
    {
        public const String STATE = "State";
        public const String REASON = "Reason";
        /// <summary>
        /// The StatusCodeList property builds a new List&lt;UInt32&gt; with ConvertAll, so editing
        /// that list leaves this member unchanged.
        /// </summary>
        public const String STATUS_CODE_LIST = "StatusCodeList";
        public const String HINT_PRIORITY_CODE = "HintPriorityCode";
        /// <summary>
        /// Every property uses this constant and not a literal, so the key is always looked up
        /// exactly as written here, colon included.
        /// </summary>
        public const String ONLINE_STATE = "OnlineState:";
        public const String EXTENDED = "Extended";

        /// <summary>
        /// 状態情報
        /// </summary>
        public Byte State { get { return ((Selnevel.elroVo.CPCA.Common.Data.CpcaUnsignedByte)this[STATE]).Value; } set { ((Selnevel.elroVo.CPCA.Common.Data.CpcaUnsignedByte)this[STATE]).Value = value; } }
        /// <summary>
        /// 状態要因
        /// </summary>
        public Byte Reason { get { return ((Selnevel.elroVo.CPCA.Common.Data.CpcaUnsignedByte)this[REASON]).Value; } set { ((Selnevel.elroVo.CPCA.Common.Data.CpcaUnsignedByte)this[REASON]).Value = value; } }
        /// <summary>
        /// 状態コードリスト（読み取り専用）
        /// </summary>
        public List<UInt32> StatusCodeList { get { return (((Selnevel.elroVo.CPCA.Common.Data.CpcaList8)this[STATUS_CODE_LIST]).Value.ConvertAll<UInt32>((x) => ((Selnevel.elroVo.CPCA.Common.Data.CpcaUnsignedLong)x).Value)); } }
        /// <summary>
        /// 重要状態コード情報
        /// </summary>
        public UInt32 HintPriorityCode { get { return ((Selnevel.elroVo.CPCA.Common.Data.CpcaUnsignedLong)this[HINT_PRIORITY_CODE]).Value; } set { ((Selnevel.elroVo.CPCA.Common.Data.CpcaUnsignedLong)this[HINT_PRIORITY_CODE]).Value = value; } }
        /// <summary>
        /// オンラインステータス情報
        /// </summary>
        public Byte OnlineState { get { return ((Selnevel.elroVo.CPCA.Common.Data.CpcaUnsignedByte)this[ONLINE_STATE]).Value; } set { ((Selnevel.elroVo.CPCA.Common.Data.CpcaUnsignedByte)this[ONLINE_STATE]).Value = value; } }
        /// <summary>
        /// 拡張データ（読み取り専用）
        /// </summary>
        public Byte[] Extended { get { return ((Selnevel.elroVo.CPCA.Common.Data.CpcaField8)this[EXTENDED]).Value; } }

        /// <summary>
        /// Static and shared by every instance, because it holds only key strings.
        /// </summary>
        static readonly String[] m_names = new String[] { STATE, REASON, STATUS_CODE_LIST, HINT_PRIORITY_CODE, ONLINE_STATE, EXTENDED };
        protected override IList<String> Names { get { return m_names; } }

        /// <summary>
        /// Paired with m_names position by position, and the property casts depend on that pairing;
        /// for example, HintPriorityCode casts the fourth object to CpcaUnsignedLong.
        /// </summary>
        CpcaObject[] m_objects = new CpcaObject[]
        {
          new CpcaUnsignedByte(), new CpcaUnsignedByte(), new CpcaList8(typeof(CpcaUnsignedLong)), 
          new CpcaUnsignedLong(), new CpcaUnsignedByte(), new CpcaField8()
        };
        /// <summary>
        /// Each instance has its own array, so member values are never shared between state
        /// objects.
        /// </summary>
        protected override IList<CpcaObject> Objects { get { return m_objects; } }
    }
}
