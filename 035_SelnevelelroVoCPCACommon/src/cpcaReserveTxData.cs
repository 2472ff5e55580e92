/*
 * Lays out the reserve request as three named fields for CpcaStructure: service, object handle and
 * endpoint family. Each property casts the stored object to its numeric type. There is no endpoint
 * data field, which is why CpcaReserve.IpEndPoint throws on a request.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.CPCA.Common.Data;

namespace Selnevel.elroVo.CPCA.Common
{
    public class CpcaReserveTxData : CpcaStructure
    {
        public const String SERVICE = "Service";
        public const String OBJECT_HANDLE = "Object";
        public const String ENDPOINT_FAMILY = "Family";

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

        #region CpcaStructure

        protected override IList<String> Names
        {
            get { return m_names; }
        }
        protected override IList<CpcaObject> Objects
        {
            get { return m_objects; }
        }

        #endregion /// end of CpcaStructure

        #region construct

        /// <summary>
        /// Positions pair with m_objects and match the first three fields of CpcaReserveRxData.
        /// </summary>
        private static readonly String[] m_names =
        {
            SERVICE,
            OBJECT_HANDLE,
            ENDPOINT_FAMILY
        };
        private CpcaObject[] m_objects =
        {
            new CpcaUnsignedShort(),
            new CpcaUnsignedLong(),
            new CpcaUnsignedShort()
        };

        #endregion /// end of construct
    } /// end of class
} /// end of Selnevel.elroVo.CPCA.Common
