using Selnevel.elroVo.CPCA.Common.Attribute;
using Selnevel.elroVo.CPCA.Common.Data;

namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// A base class for an attribute that has a structure element of the array format
    /// </summary>
    public abstract class CpcaAbsAttNormalDialDataList8 : CpcaAttribute
    {
        /// <summary>
        /// It adds a structure element. 
        /// </summary>
        public void Add(CpcaStructNormalDialData i_addData) {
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
        public CpcaStructNormalDialData this[int i_index] {
            // The cast holds because the list's element type is CpcaStructNormalDialData.
            get { return (CpcaStructNormalDialData)m_data[i_index]; }
            set { m_data[i_index] = value; }
        }

        /// <summary>
        /// Uses an 8-bit list of CpcaStructNormalDialData. The "2" variant pairs CpcaList16 with
        /// CpcaStructNormalDialData2.
        /// </summary>
        private CpcaList8 m_data = new CpcaList8(typeof(CpcaStructNormalDialData));
    }
}
