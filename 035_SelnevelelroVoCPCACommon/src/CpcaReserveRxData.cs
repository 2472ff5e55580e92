/*
 * Lays out the reserve reply as a service number, an object handle, an endpoint family and an
 * endpoint byte field. IpEndPoint converts between that byte field and an IPEndPoint through
 * CpcaIpEndPoint in both directions, so callers do not handle the encoded bytes.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Selnevel.elroVo.CPCA.Common.Data;
using Selnevel.elroVo.CPCA.Common.Structure;

namespace Selnevel.elroVo.CPCA.Common
{
    public class CpcaReserveRxData : CpcaStructure
    {
        public const String SERVICE = "Service";
        public const String OBJECT_HANDLE = "Object";
        public const String ENDPOINT_FAMILY = "Family";
        public const String ENDPOINT_DATA = "EndPoint";

        public UInt16 Service
        {
            get { return ((CpcaUnsignedShort)this[SERVICE]).Value; }
            set { ((CpcaUnsignedShort)this[SERVICE]).Value = value; }
        }
        public UInt32 ObjectHandle
        {
            get { return ((CpcaUnsignedLong)this[OBJECT_HANDLE]).Value; }
            set { ((CpcaUnsignedLong)this[OBJECT_HANDLE]).Value = value; }
        }
        public UInt16 EndPointFamily
        {
            get { return ((CpcaUnsignedShort)this[ENDPOINT_FAMILY]).Value; }
            set { ((CpcaUnsignedShort)this[ENDPOINT_FAMILY]).Value = value; }
        }
        /// <summary>
        /// Each read builds a new CpcaIpEndPoint from the stored bytes. Each write encodes the
        /// value and replaces the stored bytes, leaving EndPointFamily unchanged.
        /// </summary>
        public IPEndPoint IpEndPoint
        {
            get
            {
                return new CpcaIpEndPoint(
                    ((CpcaField8)this[ENDPOINT_DATA]).Value).EndPoint;
            }
            set
            {
                ((CpcaField8)this[ENDPOINT_DATA]).Value =
                    new CpcaIpEndPoint(value).Encode();
            }
        }

        #region CpcaStructure members
        
        protected override IList<String> Names
        {
            get { return m_names; }
        }
        protected override IList<CpcaObject> Objects
        {
            get { return m_objects; }
        }
        
        #endregion /// end of CPcaStructure members

        /// <summary>
        /// The first three names match CpcaReserveTxData in the same order, with ENDPOINT_DATA
        /// added last. Positions pair with m_objects.
        /// </summary>
        private static readonly String[] m_names =
        {
            SERVICE,
            OBJECT_HANDLE,
            ENDPOINT_FAMILY,
            ENDPOINT_DATA
         };
        private CpcaObject[] m_objects =
        {
            new CpcaUnsignedShort(),
            new CpcaUnsignedLong(),
            new CpcaUnsignedShort(),
            new CpcaField8()
        };   
    } /// end of class
} /// end of Selnevel.elroVo.CPCA.Common
