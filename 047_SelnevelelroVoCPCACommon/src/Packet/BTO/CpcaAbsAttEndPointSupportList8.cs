/*
 * Wraps a CpcaList8 of CpcaStructEndPointSupport entries as the attribute's data. Subclasses add
 * only the attribute ID, while Count, the indexer and Add all read and write that one list.
 */
using Selnevel.elroVo.CPCA.Common.Attribute;
using Selnevel.elroVo.CPCA.Common.Data;

namespace Selnevel.elroVo.CPCA.Common.Packet.BTO {
	public abstract class CpcaAbsAttEndPointSupportList8 : CpcaAttribute {
		private CpcaList8 m_data = new CpcaList8(( typeof( CpcaStructEndPointSupport ) ));

		public override CpcaObject Data {
			get { return m_data; }
		}

		public int Count {
			get { return m_data.Count; }
		}

		public CpcaStructEndPointSupport this[int i_index] {
			get { return (CpcaStructEndPointSupport)m_data[i_index]; }
			set { m_data[i_index] = value; }
		}

		public void Add( CpcaStructEndPointSupport i_addData ) {
			m_data.Add( i_addData );
		}
	}
}
