using System.Collections.Generic;
using Selnevel.elroVo.CPCA.Common.Data;

namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// A structure that has one data (Size:1 byte) and one data (Size:2 byte)
    /// </summary>
    public class CpcaStructUbyteUshort : CpcaStructure
    {
        /// <summary>
        /// These names are the indexer keys and must match m_names.
        /// </summary>
        public const string UBYTE = "Ubyte";
        public const string USHORT = "Ushort";
        
        /// <summary>
        /// Transmitting method (standard resolution standard speed, fine, super fine ,400dp). 
        /// </summary>
        public byte UByte {
            // The summary describes one use of this byte, but the structure stores any byte value.
            get { return ((CpcaUnsignedByte)this[CpcaStructUbyteUshort.UBYTE]).Value; }
            set { ((CpcaUnsignedByte)this[CpcaStructUbyteUshort.UBYTE]).Value = value; }
        }

        /// <summary>
        /// Page number to transmit. 
        /// </summary>
        public ushort UShort {
            get { return ((CpcaUnsignedShort)this[CpcaStructUbyteUshort.USHORT]).Value; }
            set { ((CpcaUnsignedShort)this[CpcaStructUbyteUshort.USHORT]).Value = value; }
        }
        
        /// <summary>
        /// The one-byte field comes before the two-byte field. The order must match m_names.
        /// </summary>
        private CpcaObject[] m_objects = new CpcaObject[] {
            new CpcaUnsignedByte(),
            new CpcaUnsignedShort(),
        };
        /// <summary>
        /// Field list. 
        /// </summary>
        protected override IList<CpcaObject> Objects {
            get { return m_objects; }
        }
        
        static readonly string[] m_names = {
            UBYTE,
            USHORT,
        };
        /// <summary>
        /// Field name list. 
        /// </summary>
        protected override IList<string> Names {
            get { return m_names; }
        }
    }
}
