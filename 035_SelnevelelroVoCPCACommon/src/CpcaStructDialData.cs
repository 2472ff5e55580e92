/*
 * Describes dial data as a named structure of two members: a 16-bit speed-dial value and a nested
 * CpcaStructNormalDialData. Names and Objects list the members in the same order, each name beside
 * its default object.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.CPCA.Common.Data;

namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// ダイアル情報
    /// </summary>
    public class CpcaStructDialData : CpcaStructure
    {
        public const String SPEED = "Speed";
        public const String NORMAL = "Normal";

        public UInt16 Speed
        {
            get { return ((Selnevel.elroVo.CPCA.Common.Data.CpcaUnsignedShort)(this[SPEED])).Value; }
            // The cast relies on the SPEED slot holding the CpcaUnsignedShort placed first in
            // m_objects.
            set { ((Selnevel.elroVo.CPCA.Common.Data.CpcaUnsignedShort)(this[SPEED])).Value = value; }
        }

        public CpcaStructNormalDialData Normal
        {
          get { return (CpcaStructNormalDialData)this[NORMAL]; }
          // Replaces the nested structure object itself rather than copying its fields.
          set { this[NORMAL] = value; }
        }

        static readonly String[] m_names = new String[] { SPEED, NORMAL };

        protected override IList<String> Names { get { return m_names; } }

        /// <summary>
        /// An instance field, unlike the static names, so each dial structure gets its own member
        /// objects.
        /// </summary>
        private CpcaObject[] m_objects = new CpcaObject[]
        {
          new CpcaUnsignedShort(), new CpcaStructNormalDialData()
        };
        protected override IList<CpcaObject> Objects { get { return m_objects; } }
    }
}
