/*
 * Binds attribute ID 1045 to the shared endpoint support list and adds no other behaviour.
 */
using Selnevel.elroVo.CPCA.Common.Data;

namespace Selnevel.elroVo.CPCA.Common.Packet.BTO {
	public class CpcaAtt01045_EndPointFamiliesSupported : CpcaAbsAttEndPointSupportList8 {
		public const ushort ID = 1045;

		public override ushort AttributeId {
			get { return ID; }
		}
	}
}
