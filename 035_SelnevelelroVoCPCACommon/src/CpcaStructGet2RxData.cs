/*
 * Describes the response payload. CpcaStructGet2RxData holds one list of CpcaStructRecord entries,
 * and each entry pairs a uint record number with a list of attribute information. ToDictionary
 * walks the records in order and files each record's attributes into an inner dictionary keyed by
 * its record number, which ObjectHandle exposes under a second name. The result maps handle to
 * attribute id to attribute.
 */
using Selnevel.elroVo.CPCA.Common.Attribute;
using Selnevel.elroVo.CPCA.Common.Data;
using System;
using System.Collections.Generic;

namespace Selnevel.elroVo.CPCA.Common
{
    public class CpcaStructGet2RxData : Data.CpcaStructure
    {
        public const string OBJECT_ATTRIBUTE_LIST = "ObjectAttributeList";

        public CpcaStructRecord GetObjectAttribute(int i_recordIndex)
        {
            return (CpcaStructRecord)ObjectAttributeList[i_recordIndex];
        }

        public IDictionary<uint, IDictionary<ushort, Attribute.CpcaAttribute>>
            ToDictionary(
            IDictionary<ushort, Type> i_map,
            IDictionary<uint, IDictionary<ushort, Attribute.CpcaAttribute>> i_dictionary)
        {
            // A null map throws before any table is touched, so a caller's dictionary is left as
            // it was.
            if (null == i_map)
            {
                throw new ArgumentNullException();
            }

            // With no table given, a new one is made. When a table is passed, records are merged
            // into it and that same instance is returned, so calls over several responses can
            // collect into one table.
            IDictionary<uint, IDictionary<ushort, Attribute.CpcaAttribute>> table = i_dictionary;
            if (null == table)
            {
                table = new Dictionary<uint, IDictionary<ushort, Attribute.CpcaAttribute>>();
            }

            // Example: records with handles 5, 9 and 5 give the keys 5 and 9, and the third record
            // writes into the inner dictionary made for the first. With no records, the table
            // comes back unchanged.
            int count = ObjectAttributeList.Count;
            for (int i = 0; i < count; i++)
            {
                CpcaStructRecord structRecord = (CpcaStructRecord)ObjectAttributeList[i];
                uint key = structRecord.ObjectHandle;
                if (!table.ContainsKey(key))
                {
                    table.Add(key, new Dictionary<ushort, CpcaAttribute>());
                }
                IDictionary<ushort, CpcaAttribute> d = table[key];
                // The call's return value is not kept. The table holds d itself, so only what is
                // written into d appears under this handle.
                structRecord.AttributeInformationList.ToDictionary(i_map, d);
            }
            return table;
        }
        public CpcaValiableLengthList ObjectAttributeList
        {
            get
            {
                return (CpcaValiableLengthList)this[OBJECT_ATTRIBUTE_LIST];
            }
        }

        protected override System.Collections.Generic.IList<string> Names
        {
            get { return m_names; }
        }

        protected override System.Collections.Generic.IList<CpcaObject> Objects
        {
            get { return m_objects; }
        }

        private CpcaObject[] m_objects = {
            new CpcaList16(typeof(CpcaStructRecord))
        };

        private static readonly string[] m_names = {
            "ObjectAttributeList"
        };
    }

    public class CpcaStructRecord : Data.CpcaStructure
    {
        public const string RECORD_NUMBER = "RecordNumber";
        public const string ATTRIBUTES = "Attributes";

        /// <summary>
        /// Passes both arguments straight on, with no null check of its own.
        /// </summary>
        public IDictionary<ushort, Attribute.CpcaAttribute>
            ToDictionary(
            IDictionary<ushort, Type> i_map,
            IDictionary<ushort, Attribute.CpcaAttribute> i_dictionary)
        {
            return AttributeInformationList.ToDictionary(i_map, i_dictionary);
        }

        public uint RecordNumber
        {
            get
            {
                return ((CpcaUnsignedLong)this[RECORD_NUMBER]).Value;
            }
            set
            {
                ((CpcaUnsignedLong)this[RECORD_NUMBER]).Value = value;
            }
        }

        /// <summary>
        /// Another name for RecordNumber: reading or writing either one touches the same stored
        /// field.
        /// </summary>
        public uint ObjectHandle
        {
            get
            {
                return this.RecordNumber;
            }
            set
            {
                this.RecordNumber = value;
            }
        }

        public CpcaAbsStructAttributeInformationList AttributeInformationList
        {
            get
            {
                return (CpcaAbsStructAttributeInformationList)this[ATTRIBUTES];
            }
        }

        protected override System.Collections.Generic.IList<string> Names
        {
            get { return m_names; }
        }

        protected override System.Collections.Generic.IList<CpcaObject> Objects
        {
            get { return m_objects; }
        }

        /// <summary>
        /// The order must match m_names, because the properties cast the RecordNumber entry to
        /// CpcaUnsignedLong and the Attributes entry to CpcaAbsStructAttributeInformationList.
        /// </summary>
        private CpcaObject[] m_objects = {
            new CpcaUnsignedLong(),
            new CpcaStructAttributeInformationList16()
        };
        private static readonly string[] m_names = {
            "RecordNumber",
            "Attributes"
        };
    }
}
