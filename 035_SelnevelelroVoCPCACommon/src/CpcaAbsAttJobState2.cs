using System.Collections.Generic;
using Selnevel.elroVo.CPCA.Common.Attribute;
using Selnevel.elroVo.CPCA.Common.Data;

namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// A base class for an attribute that has Last tourist state by the contents of communication and the reason
    /// </summary>
    public abstract class CpcaAbsAttJobState2 : CpcaAttribute
    {
        /// <summary>
        /// It acquires a data configuration instance. 
        /// </summary>
        public override CpcaObject Data {
            get { return m_data; }
        }

        /// <summary>
        /// Last tourist state by the contents of communication. 
        /// </summary>
        public byte State {
            get { return m_data.State; }
            set { m_data.State = value; }
        }

        /// <summary>
        /// reason. 
        /// </summary> 
        public byte Reason {
            get { return m_data.Reason; }
            set { m_data.Reason = value; }
        }

        /// <summary>
        /// Last tourist state. 
        /// </summary>
        public byte PrevState {
            get { return m_data.PrevState; }
            set { m_data.PrevState = value; }
        }

        /// <summary>
        /// Getting number lists. 
        /// </summary>
        public List<uint> StatusCodeList {
            // Each read builds a new list, so adding to or removing from it does not change the
            // attribute.
            get { return m_data.StatusCodeList; }
        }

        /// <summary>
        /// Attentional priorityg Supporting code. 
        /// </summary>
        public uint HintPriorityCode {
            get { return m_data.HintPriorityCode; }
            set { m_data.HintPriorityCode = value; }
        }

        /// <summary>
        /// Increase code. 
        /// </summary> 
        public byte[] Extended {
            // Read-only here; the attribute offers no way to assign this field.
            get { return m_data.Extended; }
        }
        
        /// <summary>
        /// Data returns this instance, so decoded values show through every property.
        /// </summary>
        CpcaStructJobState2 m_data = new CpcaStructJobState2();
    }
}
