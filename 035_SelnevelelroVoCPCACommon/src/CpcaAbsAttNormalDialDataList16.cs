using Selnevel.elroVo.CPCA.Common.Attribute;
using Selnevel.elroVo.CPCA.Common.Data;

namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// A base class for an attribute that has a structure element of the array format 2
    /// </summary>
    public abstract class CpcaAbsAttNormalDialDataList16 : CpcaAttribute
    {
        /// <summary>
        /// It adds a structure element. 
        /// </summary>
        public void Add(CpcaStructNormalDialData2 i_addData) {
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
        public CpcaStructNormalDialData2 this[int i_index] {
            // The cast holds because the list's element type is CpcaStructNormalDialData2.
            get { return (CpcaStructNormalDialData2)m_data[i_index]; }
            set { m_data[i_index] = value; }
        }

        /// <summary>
        /// Uses a 16-bit list of CpcaStructNormalDialData2. The 8-bit variant pairs CpcaList8 with
        /// CpcaStructNormalDialData.
        /// </summary>
        private CpcaList16 m_data = new CpcaList16(typeof(CpcaStructNormalDialData2));
    }
}
