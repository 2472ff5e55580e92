using System;
using System.Collections.Generic;
using Selnevel.elroVo.CPCA.Common.Attribute;

namespace Selnevel.elroVo.CPCA.Common.Data
{
    /// <summary>
    /// A structure holding one counted list of attribute information (id plus encoded value).
    /// The derived class gives the list, and so the width of its count.
    /// </summary>
    public abstract class CpcaAbsStructAttributeInformationList : CpcaStructure
    {
        public const string LIST = "List";

        private static readonly string[] m_names = { LIST };

        protected override IList<string> Names
        {
            get { return m_names; }
        }

        public CpcaValiableLengthList List
        {
            get { return (CpcaValiableLengthList)this[LIST]; }
        }

        public int Count
        {
            get { return List.Count; }
        }

        public CpcaAttributeInformation this[int i_index]
        {
            get { return (CpcaAttributeInformation)List[i_index]; }
        }

        /// <summary>
        /// Appends the attribute as information: its id and its value encoded now.
        /// </summary>
        public void Add(CpcaAttribute i_attribute)
        {
            CpcaAttributeInformation information = new CpcaAttributeInformation();
            information.AttributeId = i_attribute.AttributeId;
            information.AttributeData = i_attribute.Encode();
            List.Add(information);
        }

        /// <summary>
        /// Same as ToDictionary(i_map, null): a new table.
        /// </summary>
        public IDictionary<UInt16, CpcaAttribute> ToDictionary(IDictionary<UInt16, Type> i_map)
        {
            return ToDictionary(i_map, null);
        }

        /// <summary>
        /// Decodes each entry whose id i_map knows and whose value is not empty, and stores it
        /// under its id in i_dictionary (a new table when null), replacing an entry of the same
        /// id. Entries of other ids are left out. A null i_map throws ArgumentNullException.
        /// </summary>
        public IDictionary<UInt16, CpcaAttribute> ToDictionary(IDictionary<UInt16, Type> i_map, IDictionary<UInt16, CpcaAttribute> i_dictionary)
        {
            if (null == i_map)
            {
                throw new ArgumentNullException();
            }

            IDictionary<UInt16, CpcaAttribute> table = i_dictionary;
            if (null == table)
            {
                table = new Dictionary<UInt16, CpcaAttribute>();
            }

            for (int i = 0; i < Count; i++)
            {
                CpcaAttributeInformation information = this[i];
                if (i_map.ContainsKey(information.AttributeId) && 0 < information.AttributeData.Length)
                {
                    table[information.AttributeId] = information.GetAttribute(i_map);
                }
            }
            return table;
        }
    }

    /// <summary>
    /// Attribute information list with a two-byte count.
    /// </summary>
    public class CpcaStructAttributeInformationList16 : CpcaAbsStructAttributeInformationList
    {
        private CpcaObject[] m_objects = { new CpcaList16(typeof(CpcaAttributeInformation)) };

        protected override IList<CpcaObject> Objects
        {
            get { return m_objects; }
        }
    }

    /// <summary>
    /// A structure holding one counted list of event information (event id plus encoded event
    /// data), read with the event table the same way as attribute information.
    /// </summary>
    public abstract class CpcaAbsStructEventInformationList : CpcaAbsStructAttributeInformationList
    {
    }

    /// <summary>
    /// Event information list with a one-byte count.
    /// </summary>
    public class CpcaStructEventInformationList8 : CpcaAbsStructEventInformationList
    {
        private CpcaObject[] m_objects = { new CpcaList8(typeof(CpcaAttributeInformation)) };

        protected override IList<CpcaObject> Objects
        {
            get { return m_objects; }
        }
    }
}
