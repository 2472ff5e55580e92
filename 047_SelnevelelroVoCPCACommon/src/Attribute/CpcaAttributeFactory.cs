using System;
using System.Collections.Generic;

namespace Selnevel.elroVo.CPCA.Common.Attribute
{
    /// <summary>
    /// Builds attributes (and events) from their id through an id-to-type table.
    /// </summary>
    public static class CpcaAttributeFactory
    {
        /// <summary>
        /// Pairs ids and types by index. A duplicate id throws ArgumentException from
        /// Dictionary.Add.
        /// </summary>
        public static IDictionary<UInt16, Type> CreateAttributeFactoryDictionary(IList<UInt16> i_ids, IList<Type> i_types)
        {
            if (null == i_ids || null == i_types) { throw new ArgumentNullException(); }
            if (i_ids.Count != i_types.Count) { throw new ArgumentException(); }

            Dictionary<UInt16, Type> retval = new Dictionary<UInt16, Type>();
            for (int i = 0; i < i_ids.Count; i++)
            {
                retval.Add(i_ids[i], i_types[i]);
            }

            return retval;
        }

        /// <summary>
        /// Creates the attribute mapped to i_attributeId and decodes i_data into it. An id not in
        /// the table throws ArgumentOutOfRangeException; the mapped type needs a public
        /// parameterless constructor and must derive from CpcaAttribute.
        /// </summary>
        public static CpcaAttribute CreateCpcaAttribute(IDictionary<UInt16, Type> i_map, UInt16 i_attributeId, byte[] i_data)
        {
            if (null == i_map || null == i_data) { throw new ArgumentNullException(); }
            if (false == i_map.ContainsKey(i_attributeId)) { throw new ArgumentOutOfRangeException(); }

            CpcaAttribute retval = (CpcaAttribute)Activator.CreateInstance(i_map[i_attributeId]);
            retval.Decode(i_data, 0x00);

            return retval;
        }
    }
}
