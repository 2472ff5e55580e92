using Selnevel.elroVo.CPCA.Common.Attribute;
using Selnevel.elroVo.CPCA.Common.Data;

namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// A base class for an attribute that has a structure element of the array format 2
    /// </summary>
    public abstract class CpcaAbsAttFaxCommCompletedList16 : CpcaAttribute
    {
        /// <summary>
        /// It adds a structure element. 
        /// </summary>
        public void Add(CpcaStructFaxCommCompleted i_addData) {
            m_data.Add(i_addData);
        }

        /// <summary>
        /// It acquires a data configuration instance. 
        /// </summary>
        public override CpcaObject Data {
            get { return m_data; }
        }

        /// <summary>
        /// Returns the number of array elements. 
        /// </summary>
        public int Count { get { return m_data.Count; } }

        /// <summary>
        /// Acquires the structure of an array element. 
        /// </summary>
        public CpcaStructFaxCommCompleted this[int i_index] {
            // The cast holds because the list's element type is CpcaStructFaxCommCompleted.
            get { return (CpcaStructFaxCommCompleted)m_data[i_index]; }
            set { m_data[i_index] = value; }
        }

        /// <summary>
        /// Uses a 16-bit list whose elements are created as CpcaStructFaxCommCompleted. This keeps
        /// the indexer cast valid for added and decoded elements.
        /// </summary>
        private CpcaList16 m_data = new CpcaList16(typeof(CpcaStructFaxCommCompleted));
    }
}
