/*
 * Holds the body of a received notify packet: a 32-bit object handle followed by a list of event
 * information entries. CpcaNotify reads these through ObjectHandle and EventInformationList.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.CPCA.Common.Data;
using Selnevel.elroVo.CPCA.Common.Attribute;

namespace Selnevel.elroVo.CPCA.Common
{
    public class CpcaNotifyRxData : CpcaStructure
    {
        /// <summary>
        /// name of the attribute.
        /// </summary>
        public const string OBJECT_HANDLE = "ObjectHandle";
        public const string EVENTS = "Events";

        /// <summary>
        /// Per-instance value objects in the same order as m_names, so each name lines up with the
        /// type its property casts to: ObjectHandle with CpcaUnsignedLong, Events with the event
        /// list.
        /// </summary>
        CpcaObject[] m_objects = new CpcaObject[] 
        {
            new CpcaUnsignedLong()
            , new CpcaStructEventInformationList8()
        };

        /// <summary>
        /// Static and shared by all instances; only m_objects carries per-message values.
        /// </summary>
        private static readonly string[] m_names = new String[]
        { 
            CpcaNotifyRxData.OBJECT_HANDLE,
            CpcaNotifyRxData.EVENTS
        };
        /// <summary>
        /// Object handle
        /// </summary>
        public UInt32 ObjectHandle
        {
            get { return ((CpcaUnsignedLong)this[OBJECT_HANDLE]).Value; }
            set { ((CpcaUnsignedLong)this[OBJECT_HANDLE]).Value = value; }
        }

        public CpcaAbsStructEventInformationList EventInformationList
        {
            get { return (CpcaAbsStructEventInformationList)this[EVENTS]; }
        }
        /// <summary>
        /// Structure item names list.
        /// </summary>
        protected override IList<String> Names
        {
            get
            {
                return CpcaNotifyRxData.m_names;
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
