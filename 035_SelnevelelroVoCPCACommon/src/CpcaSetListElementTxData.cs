using System;
using System.Collections.Generic;
using Selnevel.elroVo.CPCA.Common.Attribute;
using Selnevel.elroVo.CPCA.Common.Data;

namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// Attributes to include list operation data for SetListElement command.
    /// </summary>
    public class CpcaSetListElementTxData : CpcaAbsStructSetData
    {
        /// <summary>
        /// Key name for identifier of handling mode.
        /// </summary>
        public const String HANDLING_MODE = "Handling Mode ";

        /// <summary>
        /// Key name for identifier of optional parameter type.
        /// </summary>
        public const String OPTIONAL_PARAMETER_TYPE = "OpParameterType";

        /// <summary>
        /// Key name for identifier of optional parameter.
        /// </summary>
        public const String OPTIONAL_PARAMETER = "OpParameter";

        /// <summary>
        /// These items are kept per instance because each one holds this packet's values, while the
        /// names array is shared. The attribute data slot starts as null and is filled by the
        /// Attribute setter.
        /// </summary>
        private CpcaObject[] m_objects = new CpcaObject[] {
            new CpcaUnsignedByte()
            , new CpcaUnsignedByte()
            , new CpcaField8()
            , new CpcaUnsignedLong()
            , new CpcaUnsignedShort()
            , null
        };

        /// <summary>
        /// This array is parallel to m_objects: the name at each position labels the object at the
        /// same position. Lookups are by exact string, so these literals must stay equal to the
        /// constants above, trailing space included.
        /// </summary>
        private static readonly String[] m_names = new String[]
        { 
            "Handling Mode "
            , "OpParameterType"
            , "OpParameter"
            , CpcaSetListElementTxData.OBJECT_HANDLE
            , CpcaSetListElementTxData.ATTRIBUTE_ID
            , CpcaSetListElementTxData.ATTRIBUTE_DATA
        };

        /// <summary>
        /// Handling mode.
        /// </summary>
        public Byte HandlingMode
        {
            get { return ((CpcaUnsignedByte)this[HANDLING_MODE]).Value; }
            set { ((CpcaUnsignedByte)this[HANDLING_MODE]).Value = value; }
        }

        /// <summary>
        /// Optional parameter type.
        /// </summary>
        public Byte OptionalParameterType
        {
            get { return ((CpcaUnsignedByte)this[OPTIONAL_PARAMETER_TYPE]).Value; }
            set { ((CpcaUnsignedByte)this[OPTIONAL_PARAMETER_TYPE]).Value = value; }
        }

        /// <summary>
        /// Optional parameter.
        /// </summary>
        public Byte[] OptionalParameter
        {
            get { return ((CpcaField8)this[OPTIONAL_PARAMETER]).Value; }
            set { ((CpcaField8)this[OPTIONAL_PARAMETER]).Value = value; }
        }

        /// <summary>
        /// Attribute.
        /// </summary>
        public override CpcaAttribute Attribute
        {
            // The cast requires the attribute's data to be a CpcaList; other data types throw
            // InvalidCastException, and a null value throws NullReferenceException. IsForListOpe
            // is set before Encode so the flag is in effect when the bytes are produced. The flag
            // is also left set on the caller's attribute data.
            set
            {
                //Set AttributeId 
                this.AttributeId = value.AttributeId;
                ((CpcaList)value.Data).IsForListOpe = true;
                //Set a value after packing.
                this[ATTRIBUTE_DATA] = new CpcaAny(value.Data.Encode());
            }
        }

        /// <summary>
        /// Structure item names list.
        /// </summary>
        protected override IList<String> Names
        {
            get { return CpcaSetListElementTxData.m_names; }
        }

        /// <summary>
        /// Structure item objects list.
        /// </summary>
        protected override IList<CpcaObject> Objects
        {
            get { return this.m_objects; }
        }
    }
}
