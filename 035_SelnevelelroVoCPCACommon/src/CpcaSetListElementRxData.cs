using System;
using System.Collections.Generic;

using Selnevel.elroVo.CPCA.Common.Data;
using Selnevel.elroVo.CPCA.Common.Attribute;

namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// Attributes to include list operation data for SetListElement command. (Response Message Only)
    /// </summary>
    public class CpcaSetListElementRxData : CpcaStructure
    {
        /// <summary>
        /// Key name for identifier for object handle.
        /// </summary>
        public const string OBJECT_HANDLE = "ObjectHandle";

        /// <summary>
        /// Key name for identifier for attribute ID.
        /// </summary>
        public const string ATTRIBUTE_ID = "AttributeId";

        /// <summary>
        /// Key name for identifier for index.
        /// </summary>
        public const string INDEX = "Index";

        /// <summary>
        /// The response layout is object handle, attribute ID, then index. The items are per
        /// instance because each holds decoded values, while the names array is shared.
        /// </summary>
        CpcaObject[] m_objects = new CpcaObject[] 
        {
            new CpcaUnsignedLong()
            , new CpcaUnsignedShort()
            , new CpcaUnsignedShort()
        };

        /// <summary>
        /// This array is parallel to m_objects, and each name labels the object at the same
        /// position. Reordering one array without the other makes the typed casts below throw
        /// InvalidCastException.
        /// </summary>
        private static readonly string[] m_names = new String[]
        { 
            CpcaSetListElementRxData.OBJECT_HANDLE
            , CpcaSetListElementRxData.ATTRIBUTE_ID
            , CpcaSetListElementRxData.INDEX
        };

        /// <summary>
        /// Object handle
        /// </summary>
        public UInt32 ObjectHandle
        {
            get { return ((CpcaUnsignedLong)this[OBJECT_HANDLE]).Value; }
            set { ((CpcaUnsignedLong)this[OBJECT_HANDLE]).Value = value; }
        }

        /// <summary>
        /// Attribute with which the CPCA reject request.
        /// </summary>
        public UInt16 AttributeId
        {
            // This layout has no handling mode, optional parameter or attribute data, which is why
            // the packet accessors for those fields throw in RX mode.
            get { return ((CpcaUnsignedShort)this[ATTRIBUTE_ID]).Value; }
            set { ((CpcaUnsignedShort)this[ATTRIBUTE_ID]).Value = value; }
        }

        /// <summary>
        /// Attribute index. range 0x0000-0xFFFF. 
        /// </summary>
        public UInt16 Index
        {
            get { return ((CpcaUnsignedShort)this[INDEX]).Value; }
            set { ((CpcaUnsignedShort)this[INDEX]).Value = value; }
        }

        /// <summary>
        /// Structure item names list.
        /// </summary>
        protected override IList<String> Names
        {
            get
            {
                return CpcaSetListElementRxData.m_names;
            }
        }

        /// <summary>
        /// Structure item objects list.
        /// </summary>
        protected override IList<CpcaObject> Objects
        {
            get
            {
                return this.m_objects;
            }
        }
    }
}
