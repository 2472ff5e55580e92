/*
 * Holds the two-field unreserve body, an endpoint family followed by an endpoint byte field. It
 * converts the byte field to and from an IPEndPoint through CpcaIpEndPoint. It uses the same field
 * names and value types as the endpoint part of CpcaReserveRxData.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Selnevel.elroVo.CPCA.Common.Data;
using Selnevel.elroVo.CPCA.Common.Structure;

namespace Selnevel.elroVo.CPCA.Common
{
    public class CpcaUnreserveData : CpcaStructure
    {
        public const String ENDPOINT_FAMILY = "Family";
        public const String ENDPOINT_DATA = "EndPoint";

        public UInt16 EndPointFamily
        {
            get { return ((CpcaUnsignedShort)this[ENDPOINT_FAMILY]).Value; }
            set { ((CpcaUnsignedShort)this[ENDPOINT_FAMILY]).Value = value; }
        }
        /// <summary>
        /// Reading decodes a new CpcaIpEndPoint from the stored bytes each time. Writing re-encodes
        /// the bytes but does not change EndPointFamily, which has to be set on its own.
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

        private static readonly String[] m_names =
        {
            ENDPOINT_FAMILY,
            ENDPOINT_DATA
         };
        private CpcaObject[] m_objects =
        {
            new CpcaUnsignedShort(),
            new CpcaField8()
        };   
    } /// end of class
} /// end of Selnevel.elroVo.CPCA.Common
