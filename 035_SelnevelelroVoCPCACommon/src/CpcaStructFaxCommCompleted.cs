/*
 * Holds a fax-communication completion record whose Type byte decides which dial form follows it
 * on decode. Decode reads Type first, then walks the remaining names in order. It skips Dial_Speed
 * unless Type is 1 and Dial_Normal unless Type is 2, so at most one dial member is read before
 * Result. After each member is read, a handler registered under its name in DecodeHandlers is
 * called. Decode returns the number of bytes consumed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Selnevel.elroVo.CPCA.Common.Data;

namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// Fax送信完了情報
    /// </summary>
    public class CpcaStructFaxCommCompleted : CpcaStructure
    {
        public const String TYPE = "Type";
        public const String DIAL_SPEED = "Dial_Speed";
        public const String DIAL_NORMAL = "Dial_Normal";
        public const String RESULT = "Result";

        public Byte Type
        {
            get { return ((Selnevel.elroVo.CPCA.Common.Data.CpcaUnsignedByte)(this[TYPE])).Value; }
            set { ((Selnevel.elroVo.CPCA.Common.Data.CpcaUnsignedByte)(this[TYPE])).Value = value; }
        }
        public UInt16 DialSpeed
        {
            get { return ((Selnevel.elroVo.CPCA.Common.Data.CpcaUnsignedShort)(this[DIAL_SPEED])).Value; }
            set { ((Selnevel.elroVo.CPCA.Common.Data.CpcaUnsignedShort)(this[DIAL_SPEED])).Value = value; }
        }
        public CpcaStructNormalDialData DialNormal
        {
            get { return (CpcaStructNormalDialData)this[DIAL_NORMAL]; }
            set { this[DIAL_NORMAL] = value; }
        }

        public UInt16 Result
        {
            get { return ((Selnevel.elroVo.CPCA.Common.Data.CpcaUnsignedShort)(this[RESULT])).Value; }
            set { ((Selnevel.elroVo.CPCA.Common.Data.CpcaUnsignedShort)(this[RESULT])).Value = value; }
        }

        /// <summary>
        /// The order here is the order Decode reads members from the buffer.
        /// </summary>
        static readonly String[] m_names = new String[] { TYPE, DIAL_SPEED, DIAL_NORMAL, RESULT };
        protected override IList<String> Names { get { return m_names; } }

        CpcaObject[] m_objects = new CpcaObject[]
        {
            new CpcaUnsignedByte(), new CpcaUnsignedShort(),
            new CpcaStructNormalDialData(), new CpcaUnsignedShort()
        };
        protected override IList<CpcaObject> Objects { get { return m_objects; } }

        #region CpcaValue Membors
        public override Int32 Decode(Byte[] i_buffer, Int32 i_start)
        {
            Int32 index = i_start;
            // Type has to be decoded before anything else, because its value selects which later
            // members are present.
            Int32 length = this.Members[TYPE].Decode(i_buffer, index);
            // Each member's Decode returns the number of bytes it used, and that moves index
            // forward.
            index += length;

            // The handler runs straight after its member is filled, so it sees that member's new
            // value.
            if (this.DecodeHandlers != null && this.DecodeHandlers.ContainsKey(TYPE))
            {
                this.DecodeHandlers[TYPE](this, TYPE);
            }

            var data = this.Members[TYPE] as CpcaUnsignedByte;

            // Example: Type 1 reads Type, Dial_Speed and Result; Type 3 reads only Type and
            // Result, and both dial members keep whatever values they already held. Members whose
            // entry is null are skipped altogether.
            foreach (var n in this.Names.Where<String>(n => (this.Members[n] != null)))
            {
                // Type was read above, so it is not read a second time.
                if (n == TYPE) continue;

                // SpeedDial 以外のときは
                if (n == DIAL_SPEED && data.Value != 1) continue;

                // NormalDial 以外のときは
                if (n == DIAL_NORMAL && data.Value != 2) continue;

                length = this.Members[n].Decode(i_buffer, index);
                index += length;

                if (this.DecodeHandlers != null && this.DecodeHandlers.ContainsKey(n))
                {
                    this.DecodeHandlers[n](this, n);
                }
            }

            // Example: if Type takes 1 byte and each later member 2, a start of 10 with Type 1
            // ends at 15 and 5 is returned.
            return index - i_start;
        }

        #endregion
    }
}
