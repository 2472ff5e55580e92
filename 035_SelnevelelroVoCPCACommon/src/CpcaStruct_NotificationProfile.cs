/*
 * Defines the notification profile structure and the endpoint structure encoded inside it. A
 * profile holds a CpcaList16 of 16-bit event numbers, a 32-bit method, an endpoint and a time. The
 * endpoint is kept only in encoded form in a CpcaField16. SetEndPoint builds a CpcaStructEndpoint
 * and stores its encoding, and EndPointFamily and IpEndPoint decode those bytes again on every
 * read.
 */
using System;
using System.Net;
using System.Collections.Generic;

using Selnevel.elroVo.CPCA.Common.Data;
using Selnevel.elroVo.CPCA.Common.Structure;


namespace Selnevel.elroVo.CPCA.Common
{
    public class CpcaStructNotificationProfile : CpcaStructure
    {
        public const int ID_METHOD_NOTIFY = 7;

        public const string EVENTS      = "Events";
        public const string METHOD      = "Method";
        public const string END_POINT   = "EndPoint";
        public const string TIME        = "Time";

        /// <summary>
        /// Members in the order of m_names. The event list is created for CpcaUnsignedShort items,
        /// matching the casts in Add and GetEventAt.
        /// </summary>
        private CpcaObject[] m_objects = new CpcaObject[]
                {
                    new CpcaList16(typeof(CpcaUnsignedShort)),  new CpcaUnsignedLong(),
                    new CpcaField16(),                          new CpcaTime()
                };

        private static readonly string[] m_names =
                {
                    EVENTS,    METHOD,      END_POINT,              TIME
                };


        public CpcaStructNotificationProfile()
        {}

        /// <summary>
        /// Wraps the number in a new element, so repeated events stay as separate entries in the
        /// order added.
        /// </summary>
        public void Add(UInt16 i_event)
        {
            Events.Add(new CpcaUnsignedShort(i_event));
        }

        public UInt16 GetEventAt(int i_index)
        {
            return ((CpcaUnsignedShort) Events[i_index]).Value;
        }

        /// <summary>
        /// Returns a new List&lt;ushort&gt;, so adding to or removing from it does not touch the
        /// profile.
        /// </summary>
        public IList<ushort> GetEvents()
        {
            List<ushort>    p   =    new List<ushort>();

            for (int i = 0; i < Count; i++)
            {
                p.Add(GetEventAt(i));
            }

            return p;
        }


        /// <summary>
        /// The endpoint has no property setter. The family and address go into a temporary
        /// CpcaStructEndpoint, and only its encoding is stored.
        /// </summary>
        public void     SetEndPoint(UInt16 i_family, IPEndPoint i_ipEndPoint)
        {
           CpcaStructEndpoint   x   =   new CpcaStructEndpoint(i_family, i_ipEndPoint);

           ((CpcaField16) this[END_POINT]).Value = x.Encode();
        }


        public CpcaValiableLengthList   Events
        {
            get { return (CpcaValiableLengthList) this[EVENTS];  }
        }

        public int Count
        {
            get { return Events.Count; }
        }

        public UInt32   Method
        {
            get { return ((CpcaUnsignedLong) this[METHOD]).Value; }
            set { ((CpcaUnsignedLong) this[METHOD]).Value = value; }
        }

        /// <summary>
        /// Decodes the whole stored endpoint to read just the family, so reading both this and
        /// IpEndPoint decodes it twice.
        /// </summary>
        public UInt16   EndPointFamily
        {
            get
            {
               CpcaStructEndpoint   z   =   new CpcaStructEndpoint();

               z.Decode(((CpcaField16) this[END_POINT]).Value);

               return z.Family;
            }
        }

        /// <summary>
        /// Decodes the stored bytes on each call and returns the address that CpcaIpEndPoint
        /// rebuilds from them.
        /// </summary>
        public IPEndPoint   IpEndPoint
        {
            get
            {
               CpcaStructEndpoint   z   =   new CpcaStructEndpoint();

               z.Decode(((CpcaField16) this[END_POINT]).Value);

               return z.Addr;
            }
        }

        public TimeSpan Time
        {
            get { return ((CpcaTime) this[TIME]).Span; }
            set { ((CpcaTime) this[TIME]).Span = value; }
        }

        protected override IList<string> Names
        {
            get { return m_names;   }
        }

        protected override IList<CpcaObject> Objects
        {
            get { return m_objects; }
        }
    }


    public class CpcaStructEndpoint : CpcaStructure
    {
        public const string ENDPOINT_FAMILY = "Family";                //endpoint_family
        public const string ENDPOINT_DATA   = "Addr";                  //endpoint_address

        /// <summary>
        /// Family as a CpcaUnsignedShort, then the address bytes in a CpcaField8, in the order of
        /// m_names.
        /// </summary>
        private CpcaObject[] m_objects = new CpcaObject[]
                {
                    new CpcaUnsignedShort(), new CpcaField8()
                };

        private static readonly string[] m_names =
                {
                    ENDPOINT_FAMILY,                ENDPOINT_DATA
                };


        public CpcaStructEndpoint()
        {}

        /// <summary>
        /// Assigning through the properties works here because the field initializers have already
        /// created m_objects when this body runs.
        /// </summary>
        public CpcaStructEndpoint(UInt16 i_family, IPEndPoint i_ipEndPoint)
        {
            Family  =   i_family;
            Addr    =   i_ipEndPoint;
        }

        public UInt16 Family
        {
            get	{ return ((CpcaUnsignedShort) this[ENDPOINT_FAMILY]).Value; }
            set { ((CpcaUnsignedShort) this[ENDPOINT_FAMILY]).Value = value; }
        }


        /// <summary>
        /// Holds no IPEndPoint. The getter rebuilds one from the CpcaField8 bytes, and the setter
        /// replaces those bytes with the encoding from CpcaIpEndPoint.
        /// </summary>
        public IPEndPoint   Addr
        {
            get
            {
               CpcaIpEndPoint   a        =   new CpcaIpEndPoint(((CpcaField8) this[ENDPOINT_DATA]).Value);
               return   a.EndPoint;
            }
            set
            {
               CpcaIpEndPoint   a        =   new CpcaIpEndPoint(value);
               ((CpcaField8) this[ENDPOINT_DATA]).Value = a.Encode();
            }
        }

        protected override IList<string> Names
        {
            get { return m_names;   }
        }

        protected override IList<CpcaObject> Objects
        {
            get { return m_objects; }
        }
    }
}
