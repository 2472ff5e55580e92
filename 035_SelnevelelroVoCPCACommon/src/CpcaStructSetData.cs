/*
 * Gives the set-attribute structure its concrete layout: a 32-bit object handle, a 16-bit
 * attribute ID and raw attribute bytes. These are paired by position with the names from
 * CpcaAbsStructSetData.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.CPCA.Common.Data;

namespace Selnevel.elroVo.CPCA.Common
{
	/// <summary>
	/// The structure which has attribute to modify.
	/// </summary>
	public class CpcaStructSetData : CpcaAbsStructSetData
    {
        /// <summary>
        /// AttributeData starts as an empty array, so GetAttribute throws InvalidOperationException
        /// until SetDataSize or the Attribute setter stores non-empty bytes; for example,
        /// SetDataSize(4) installs four zero bytes.
        /// </summary>
        CpcaObject[] m_objects = new CpcaObject[] 
        {
            new CpcaUnsignedLong()
            , new CpcaUnsignedShort()
            , new CpcaAny(new Byte[0])
        };

        /// <summary>
        /// Shared by all instances and ordered to match m_objects, so each property's cast finds
        /// the type it expects.
        /// </summary>
        private static readonly string[] m_names = new String[]
        { 
            CpcaAbsStructSetData.OBJECT_HANDLE
            , CpcaAbsStructSetData.ATTRIBUTE_ID
            , CpcaAbsStructSetData.ATTRIBUTE_DATA
        };

        /// <summary>
        /// Structure item names list.
        /// </summary>
        protected override IList<String> Names
        {
            get
            {
                return CpcaStructSetData.m_names;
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
