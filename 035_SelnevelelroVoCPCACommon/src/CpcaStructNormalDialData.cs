using System;
using System.Collections.Generic;
using System.Text;
using Selnevel.elroVo.CPCA.Common.Data;

namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// A structure that has a numeric dial key[0x30..0x39,0x2a,0x23], a pause dial key[0x5e], a hook key[0x21], an escape code[0x27], and a Return-price list
    /// </summary>
    public class CpcaStructNormalDialData : CpcaStructure
    {
        public const string LINE = "Line";
        /// <summary>
        /// DialData has no typed property. Read it through this[DIAL_DATA] as a CpcaString8.
        /// </summary>
        public const string DIAL_DATA = "DialData";
        public const string FCODE = "Fcode";
        public const string ITU_T_PASSWORD = "ItuTPassword";
        public const string INCH_CONVERT = "InchConvert";
        
        /// <summary>
        /// line type 0：Normal 1：Super G3 G10.4k 2：Super G3 G07.2k 4："Super G3 Line #3" 
        /// </summary>
        public byte Line {
            // Only the values 0, 1, 2 and 4 are described above, but any byte is stored.
            get { return ((CpcaUnsignedByte)this[CpcaStructNormalDialData.LINE]).Value; }
            set { ((CpcaUnsignedByte)this[CpcaStructNormalDialData.LINE]).Value = value; }
        }

        /// <summary>
        /// An Fcode character string. 
        /// </summary>
        public String DialData {
            get { return ((CpcaString8)this[CpcaStructNormalDialData.DIAL_DATA]).Value; }
            set { ((CpcaString8)this[CpcaStructNormalDialData.DIAL_DATA]).Value = value; }
        }

        public String Fcode {
            get { return ((CpcaFixedLengthString)this[CpcaStructNormalDialData.FCODE]).Value; }
            set { ((CpcaFixedLengthString)this[CpcaStructNormalDialData.FCODE]).Value = value; }
        }

        /// <summary>
        /// An ITU-T password. 
        /// </summary>
        public String ItuTPassword {
            get { return ((CpcaFixedLengthString)this[CpcaStructNormalDialData.ITU_T_PASSWORD]).Value; }
            set { ((CpcaFixedLengthString)this[CpcaStructNormalDialData.ITU_T_PASSWORD]).Value = value; }
        }

        /// <summary>
        /// An inch convert. 
        /// </summary>
        public bool InchConvert {
            // Stored as an unsigned byte and exposed as a flag through IsTrue.
            get { return ((CpcaUnsignedByte)this[CpcaStructNormalDialData.INCH_CONVERT]).IsTrue; }
            set { ((CpcaUnsignedByte)this[CpcaStructNormalDialData.INCH_CONVERT]).IsTrue = value; }
        }

        /// <summary>
        //Get/set the encoding of the Fcode character string.
        /// </summary>
        public Encoding FcodeEncoder {
            // The encoder belongs to the Fcode field itself, so it affects how that field's text
            // is handled. It does not touch the ITU-T password.
            get { return ((CpcaFixedLengthString)this[CpcaStructNormalDialData.FCODE]).Encoder; }
            set { ((CpcaFixedLengthString)this[CpcaStructNormalDialData.FCODE]).Encoder = value; }
        }

        /// <summary>
        /// Get/set the encoding of the ITU-T password character string. 
        /// </summary>
        public Encoding ItuTPasswordEncoder {
            get { return ((CpcaFixedLengthString)this[CpcaStructNormalDialData.ITU_T_PASSWORD]).Encoder; }
            set { ((CpcaFixedLengthString)this[CpcaStructNormalDialData.ITU_T_PASSWORD]).Encoder = value; }
        }

        /// <summary>
        /// Five fields in wire order: line, dial data, Fcode, ITU-T password, inch convert. Both
        /// strings have the fixed length 20 passed to their constructors. This order must match
        /// m_names.
        /// </summary>
        private CpcaObject[] m_objects = new CpcaObject[] {
            new CpcaUnsignedByte(),
            new CpcaString8(),
            new CpcaFixedLengthString(20),
            new CpcaFixedLengthString(20),
            new CpcaUnsignedByte(),
        };
        /// <summary>
        /// Field list. 
        /// </summary>
        protected override IList<CpcaObject> Objects {
            get { return m_objects; }
        }
        
        /// <summary>
        /// Each name lines up by index with the matching entry in m_objects.
        /// </summary>
        static readonly string[] m_names = {
            LINE,
            DIAL_DATA,
            FCODE,
            ITU_T_PASSWORD,
            INCH_CONVERT,
        };
        /// <summary>
        /// Field name list. 
        /// </summary>
        protected override IList<string> Names {
            get { return m_names; }
        }
    }
}
