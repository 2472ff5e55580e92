/*
 * Describes where a piece of equipment sits using two CPCA members, a one-byte Position and a
 * two-byte PositionDetail. The properties read and write them through the CpcaStructure name
 * indexer.
 */
using System.Collections.Generic;
using Selnevel.elroVo.CPCA.Common.Data;

namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// 装置の位置
    /// </summary>
    public class CpcaStructEquipmentPosition : CpcaStructure
    {
        public const string POSITION = "Position";
        public const string POSITION_DETAIL = "PositionDetail";

        private static readonly string[] m_names = new string[] {
            POSITION, POSITION_DETAIL
        };

        /// <summary>
        /// Matches m_names by position: Position is a CpcaUnsignedByte and PositionDetail a
        /// CpcaUnsignedShort, the types the property casts expect.
        /// </summary>
        private CpcaObject[] m_objects = new CpcaObject[] {
            new CpcaUnsignedByte(), 
            new CpcaUnsignedShort(), 
        };

        /// <summary>
        /// 位置特定記述
        /// </summary>
        public byte Position
        {
            get { return (this[POSITION] as CpcaUnsignedByte).Value; }
            set { (this[POSITION] as CpcaUnsignedByte).Value = value; }
        }

        /// <summary>
        /// 詳細位置記述
        /// </summary>
        public ushort PositionDetail
        {
            // A wrong entry type makes the as cast give null and the access throw
            // NullReferenceException.
            get { return (this[POSITION_DETAIL] as CpcaUnsignedShort).Value; }
            set { (this[POSITION_DETAIL] as CpcaUnsignedShort).Value = value; }
        }

        protected override IList<string> Names
        {
            get { return m_names; }
        }

        protected override IList<CpcaObject> Objects
        {
            get { return m_objects; }
        }
    }
}
