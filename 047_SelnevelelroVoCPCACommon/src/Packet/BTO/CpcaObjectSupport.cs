/*
 * Defines two-field structures that pair an identifier with a one-byte readiness flag, with
 * unsigned long, unsigned short and unsigned byte widths for the Id. Each subclass lists its
 * fields in Objects and their names in Names in the same order, Id then Support, and reaches them
 * through this[name]. The abstract base turns the flag into a bool shared by all three.
 */
using System.Collections.Generic;
using Selnevel.elroVo.CPCA.Common.Data;

namespace Selnevel.elroVo.CPCA.Common.Packet.BTO {
	public abstract class CpcaStructObjectSupport : CpcaStructure {
		protected abstract CpcaUnsignedByte CpcaSupport { get; }
		protected const byte READY = 1;
		protected const byte NOT_READY = 2;

		/// <summary>
		/// Reading gives true only when the byte is exactly 1, so 0, 2 or any other received value
		/// reads as false. Writing only ever stores 1 or 2.
		/// </summary>
		public bool Support {
			get { return READY == this.CpcaSupport.Value; }
			set { this.CpcaSupport.Value = value ? READY : NOT_READY; }
		}
	}

	public class CpcaStructUnsignedLongSupport : CpcaStructObjectSupport {
		public const string OBJECT_ID = "Id";
		public const string SUPPORT = "Support";

		public uint Id {
			get { return ((CpcaUnsignedLong)this[OBJECT_ID]).Value; }
			set { ((CpcaUnsignedLong)this[OBJECT_ID]).Value = value; }
		}

		protected override CpcaUnsignedByte CpcaSupport {
			get { return (CpcaUnsignedByte)this[SUPPORT]; }
		}

		/// <summary>
		/// Each instance builds its own field objects, so values are per instance, while the names
		/// array is static and shared. Support starts at 1, so a new entry reads as supported until
		/// changed.
		/// </summary>
		private CpcaObject[] m_objects = new CpcaObject[] {
			new CpcaUnsignedLong(),
			new CpcaUnsignedByte( READY ),
		};

		private static readonly string[] m_names = { OBJECT_ID, SUPPORT };

		protected override IList<string> Names {
			get { return m_names; }
		}

		protected override IList<CpcaObject> Objects {
			get { return m_objects; }
		}
	}

	public class CpcaStructUnsignedShortSupport : CpcaStructObjectSupport {
		public const string OBJECT_ID = "Id";
		public const string SUPPORT = "Support";

		public ushort Id {
			get { return ((CpcaUnsignedShort)this[OBJECT_ID]).Value; }
			set { ((CpcaUnsignedShort)this[OBJECT_ID]).Value = value; }
		}

		protected override CpcaUnsignedByte CpcaSupport {
			get { return (CpcaUnsignedByte)this[SUPPORT]; }
		}

		private CpcaObject[] m_objects = new CpcaObject[] {
			new CpcaUnsignedShort(),
			new CpcaUnsignedByte( READY ),
		};

		private static readonly string[] m_names = { OBJECT_ID, SUPPORT };

		protected override IList<string> Names {
			get { return m_names; }
		}

		protected override IList<CpcaObject> Objects {
			get { return m_objects; }
		}
	}

	public class CpcaStructUnsignedByteSupport : CpcaStructObjectSupport {
		public const string OBJECT_ID = "Id";
		public const string SUPPORT = "Support";

		public byte Id {
			get { return ((CpcaUnsignedByte)this[OBJECT_ID]).Value; }
			set { ((CpcaUnsignedByte)this[OBJECT_ID]).Value = value; }
		}

		protected override CpcaUnsignedByte CpcaSupport {
			get { return (CpcaUnsignedByte)this[SUPPORT]; }
		}

		/// <summary>
		/// Both fields are CpcaUnsignedByte here, so only their position and names tell Id from
		/// Support.
		/// </summary>
		private CpcaObject[] m_objects = new CpcaObject[] {
			new CpcaUnsignedByte(),
			new CpcaUnsignedByte( READY ),
		};

		private static readonly string[] m_names = { OBJECT_ID, SUPPORT };

		protected override IList<string> Names{
			get { return m_names; }
		}

		protected override IList<CpcaObject> Objects{
			get { return m_objects; }
		}
	}
}
