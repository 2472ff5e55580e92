using Selnevel.elroVo.CPCA.Common.Attribute;
using Selnevel.elroVo.CPCA.Common.Data;

namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// A base class for an attribute that has a structure element of the array format
    /// </summary>
    public abstract class CpcaAbsAttFaxCommErrPageList8 : CpcaAttribute
    {
        /// <summary>
        /// It adds a structure element. 
        /// </summary>
        public void Add(CpcaStructFaxCommErrPage i_addData) {
            m_data.Add(i_addData);
        }

        /// <summary>
        /// It adds a structure element built from a page number and an error code. 
        /// </summary>
        public void Add(ushort i_errorPage, ushort i_errorCode) {
            // Each call builds a new element and appends it, so the same page and code pair can be
            // added more than once.
            CpcaStructFaxCommErrPage addData = new CpcaStructFaxCommErrPage();
            addData.ErrorPage = i_errorPage;
            addData.ErrorCode = i_errorCode;
            m_data.Add(addData);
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
        public CpcaStructFaxCommErrPage this[int i_index] {
            // The cast relies on the list's element type given below.
            get { return (CpcaStructFaxCommErrPage)m_data[i_index]; }
            set { m_data[i_index] = value; }
        }

        /// <summary>
        /// The list is given CpcaStructFaxCommErrPage as its element type, which keeps the indexer
        /// cast valid for added and decoded elements.
        /// </summary>
        private CpcaList8 m_data = new CpcaList8(typeof(CpcaStructFaxCommErrPage));
    }
}
