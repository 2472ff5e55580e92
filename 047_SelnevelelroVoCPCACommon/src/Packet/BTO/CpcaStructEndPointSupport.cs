/*
 * Models one endpoint entry: an interface byte and a list of ushort IDs, each with a readiness
 * flag. IsSupport and Add search that list linearly by ID, one to read a flag and the other to
 * update or append. ToDictionary copies the list into a map.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.CPCA.Common.Data;

namespace Selnevel.elroVo.CPCA.Common.Packet.BTO {
	public class CpcaStructEndPointSupport : CpcaStructure {
		public const string INTERFACE = "Interface";
		public const string USHORT_SUPPORT_LIST = "UnsignedShortSupportList";

		/// <summary>
		/// Returns the flag of the first matching ID. An ID not in the list throws
		/// ArgumentOutOfRangeException rather than returning false.
		/// </summary>
		public bool IsSupport(ushort i_id) {
			CpcaValiableLengthList tmpUshortSupporList = UnsignedShortSupportList;

			for (int i = 0; i < tmpUshortSupporList.Count; i++) {
				if (i_id == ((CpcaStructUnsignedShortSupport)tmpUshortSupporList[i]).Id) {
					return ((CpcaStructUnsignedShortSupport)tmpUshortSupporList[i]).Support;
				}
			}
			throw new ArgumentOutOfRangeException();
		}

		/// <summary>
		/// An existing ID gets its flag overwritten in place, and only an unseen ID appends an
		/// entry, so Add itself never creates duplicates.
		/// </summary>
		public void Add(ushort i_id, bool i_ready) {
			CpcaValiableLengthList tmpUshortSupporList = UnsignedShortSupportList;

			for (int i = 0; i < tmpUshortSupporList.Count; i++) {
				if (i_id == ((CpcaStructUnsignedShortSupport)tmpUshortSupporList[i]).Id) {
					((CpcaStructUnsignedShortSupport)tmpUshortSupporList[i]).Support = i_ready;
					return;
				}
			}
			var tmp = new CpcaStructUnsignedShortSupport();
			tmp.Id = i_id;
			tmp.Support = i_ready;
			tmpUshortSupporList.Add(tmp);
		}

		/// <summary>
		/// Dictionary.Add throws ArgumentException on a repeated ID, so a list holding one ID twice
		/// cannot be converted. An empty list gives an empty map.
		/// </summary>
		public IDictionary<ushort, bool> ToDictionary() {
			var ret = new Dictionary<ushort, bool>();
			var tmp = UnsignedShortSupportList;

			for (int i = 0; i < tmp.Count; i++) {
				ret.Add(((CpcaStructUnsignedShortSupport)tmp[i]).Id,
						     ((CpcaStructUnsignedShortSupport)tmp[i]).Support);
			}

			return ret;
		}

		private CpcaObject[] m_objects = new CpcaObject[] {
			new CpcaUnsignedByte(),
			new CpcaList8( typeof( CpcaStructUnsignedShortSupport ) ) };

		private static readonly string[] m_names = { INTERFACE,USHORT_SUPPORT_LIST };

		public byte Interface {
			get { return ((CpcaUnsignedByte)this[INTERFACE]).Value; }
			set { ((CpcaUnsignedByte)this[INTERFACE]).Value = value; }
		}

		public CpcaValiableLengthList UnsignedShortSupportList {
			get { return (CpcaValiableLengthList)this[USHORT_SUPPORT_LIST]; }
		}

		protected override IList<string> Names {
			get { return m_names; }
		}
		protected override IList<CpcaObject> Objects {
			get { return m_objects; }
		}
	}
}
