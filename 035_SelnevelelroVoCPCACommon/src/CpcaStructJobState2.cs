using System.Collections.Generic;
using Selnevel.elroVo.CPCA.Common.Data;

namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// A structure that has Last tourist state by the contents of communication and the reason
    /// </summary>
    public class CpcaStructJobState2 : CpcaStructure
    {
        /// <summary>
        /// These names are the indexer keys and must appear in m_names at their field's position.
        /// </summary>
        public const string STATE = "State";
        public const string REASON = "Reason";
        public const string PREV_STATE = "PrevState";
        public const string STATUS_CODE_LIST = "StatusCodeList";
        public const string HINT_PRIORITY_CODE = "HintPriorityCode";
        public const string EXTENDED = "Extended";
        
        /// <summary>
        /// Last tourist state by the contents of communication. 
        /// </summary>
        public byte State {
            get { return ((CpcaUnsignedByte)this[CpcaStructJobState2.STATE]).Value; }
            set { ((CpcaUnsignedByte)this[CpcaStructJobState2.STATE]).Value = value; }
        }

        /// <summary>
        /// reason. 
        /// </summary> 
        public byte Reason {
            get { return ((CpcaUnsignedByte)this[CpcaStructJobState2.REASON]).Value; }
            set { ((CpcaUnsignedByte)this[CpcaStructJobState2.REASON]).Value = value; }
        }

        /// <summary>
        /// Last tourist state. 
        /// </summary>
        public byte PrevState {
            get { return ((CpcaUnsignedByte)this[CpcaStructJobState2.PREV_STATE]).Value; }
            set { ((CpcaUnsignedByte)this[CpcaStructJobState2.PREV_STATE]).Value = value; }
        }

        /// <summary>
        /// Getting number lists. 
        /// </summary>
        public List<uint> StatusCodeList {
            // ConvertAll copies the values into a new list on every read. Each element must be a
            // CpcaUnsignedLong, which is the element type given to the list in m_objects.
            get { return ((CpcaList8)this[CpcaStructJobState2.STATUS_CODE_LIST]).Value.ConvertAll(
                                x => ((CpcaUnsignedLong)x).Value); 
            }
        }

        /// <summary>
        /// Attentional priorityg Supporting code. 
        /// </summary>
        public uint HintPriorityCode {
            get { return ((CpcaUnsignedLong)this[CpcaStructJobState2.HINT_PRIORITY_CODE]).Value; }
            set { ((CpcaUnsignedLong)this[CpcaStructJobState2.HINT_PRIORITY_CODE]).Value = value; }
        }

        /// <summary>
        /// Increase code. 
        /// </summary> 
        public byte[] Extended {
            // There is no setter, so this field can only be filled by decoding.
            get { return ((CpcaField8)this[CpcaStructJobState2.EXTENDED]).Value; }
        }

        /// <summary>
        /// Six fields in order: state, reason and previous state as bytes, a list of unsigned
        /// longs, the hint code, and the extended field. The order must match m_names.
        /// </summary>
        private CpcaObject[] m_objects = new CpcaObject[]{
            new CpcaUnsignedByte(),
            new CpcaUnsignedByte(),
            new CpcaUnsignedByte(),
            new CpcaList8(typeof(CpcaUnsignedLong)),
            new CpcaUnsignedLong(),
            new CpcaField8()
        };
        /// <summary>
        /// Field list. 
        /// </summary>
        protected override IList<CpcaObject> Objects {
            get { return m_objects; }
        }
        
        /// <summary>
        /// Field name array
        /// </summary>
        static readonly string[] m_names = new string[]{STATE, REASON, PREV_STATE, STATUS_CODE_LIST, HINT_PRIORITY_CODE, EXTENDED};
        /// <summary>
        /// Field name list. 
        /// </summary>
        protected override IList<string> Names {
            get { return m_names; }
        }
    }
}
