/*
 * Describes the request payload as a structure of six named fields: a uint log object, a byte read
 * type, a uint start record, a uint read count, a byte read flag, and a CpcaList16 of
 * CpcaUnsignedShort field ids. Each property passes a name constant to the base indexer and casts
 * the result to the type that sits at the same position in m_objects as that name does in m_names.
 */
using Selnevel.elroVo.CPCA.Common.Data;

namespace Selnevel.elroVo.CPCA.Common
{
    public class CpcaAcquireRecords2TxData : Data.CpcaStructure
    {
        /// <summary>
        /// These constants must stay equal to the strings in m_names. The properties look fields up
        /// through the constants, while the base structure takes its names from m_names.
        /// </summary>
        public const string LOG_OBJECT = "LogObejct";
        public const string READ_TYPE = "ReadType";
        public const string START_RECORD = "StartRecord";
        public const string READ_COUNT = "ReadCount";
        public const string READ_FLAG = "ReadFlag";
        public const string FIELD_IDS = "FieldIds";

        public uint LogObject
        {
            get
            {
                return ((CpcaUnsignedLong)this[LOG_OBJECT]).Value;
            }
            set
            {
                ((CpcaUnsignedLong)this[LOG_OBJECT]).Value = value;
            }
        }

        public byte ReadType
        {
            get
            {
                return ((CpcaUnsignedByte)this[READ_TYPE]).Value;
            }
            set
            {
                ((CpcaUnsignedByte)this[READ_TYPE]).Value = value;
            }
        }

        public uint StartRecord
        {
            get
            {
                return ((CpcaUnsignedLong)this[START_RECORD]).Value;
            }
            set
            {
                ((CpcaUnsignedLong)this[START_RECORD]).Value = value;
            }
        }

        public uint ReadCount
        {
            get
            {
                return ((CpcaUnsignedLong)this[READ_COUNT]).Value;
            }
            set
            {
                ((CpcaUnsignedLong)this[READ_COUNT]).Value = value;
            }
        }

        public byte ReadFlag
        {
            get
            {
                return ((CpcaUnsignedByte)this[READ_FLAG]).Value;
            }
            set
            {
                ((CpcaUnsignedByte)this[READ_FLAG]).Value = value;
            }
        }

        /// <summary>
        /// There is no setter: callers change the contents of the list object itself, as
        /// CpcaAcquireRecords2.AddFieldId does.
        /// </summary>
        public CpcaValiableLengthList FieldIdList
        {
            get
            {
                return (CpcaValiableLengthList)this[FIELD_IDS];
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
        /// Position i here pairs with position i of m_names, and the property casts assume this
        /// order. For example, swapping the first two entries would hand LogObject a
        /// CpcaUnsignedByte. The array is per instance, so each payload keeps its own values, while
        /// the names are static and shared.
        /// </summary>
        private CpcaObject[] m_objects = {
            new CpcaUnsignedLong(),
            new CpcaUnsignedByte(),
            new CpcaUnsignedLong(),
            new CpcaUnsignedLong(),
            new CpcaUnsignedByte(),
            new CpcaList16(typeof(CpcaUnsignedShort))
        };

        private static readonly string[] m_names = {
            "LogObejct",
            "ReadType",
            "StartRecord",
            "ReadCount",
            "ReadFlag",
            "FieldIds"
        };
    }
}
