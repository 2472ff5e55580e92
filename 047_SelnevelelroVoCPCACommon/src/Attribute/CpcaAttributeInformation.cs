using System;
using System.Collections.Generic;
using Selnevel.elroVo.CPCA.Common.Data;

namespace Selnevel.elroVo.CPCA.Common.Attribute
{
    /// <summary>
    /// One attribute (or event) as a reply carries it: the id, then the encoded value preceded by
    /// its two-byte length, so that a value of an unknown type can be stepped over.
    /// </summary>
    public class CpcaAttributeInformation : CpcaStructure
    {
        public const string ATTRIBUTE_ID = "AttributeId";
        public const string ATTRIBUTE_DATA = "AttributeData";

        private static readonly string[] m_names = { ATTRIBUTE_ID, ATTRIBUTE_DATA };

        private CpcaObject[] m_objects = { new CpcaUnsignedShort(), new CpcaField16() };

        public UInt16 AttributeId
        {
            get { return ((CpcaUnsignedShort)this[ATTRIBUTE_ID]).Value; }
            set { ((CpcaUnsignedShort)this[ATTRIBUTE_ID]).Value = value; }
        }

        public byte[] AttributeData
        {
            get { return ((CpcaField16)this[ATTRIBUTE_DATA]).Value; }
            set { ((CpcaField16)this[ATTRIBUTE_DATA]).Value = value; }
        }

        /// <summary>
        /// The value decoded as the type i_map gives for AttributeId.
        /// </summary>
        public CpcaAttribute GetAttribute(IDictionary<UInt16, Type> i_map)
        {
            return CpcaAttributeFactory.CreateCpcaAttribute(i_map, AttributeId, AttributeData);
        }

        protected override IList<string> Names
        {
            get { return m_names; }
        }

        protected override IList<CpcaObject> Objects
        {
            get { return m_objects; }
        }
    }
}
