/*
 * Encodes an IP endpoint as an address field of raw bytes followed by a 16-bit port, converting to
 * and from IPEndPoint. IPv4 addresses take 4 bytes; IPv6 addresses take their 16 bytes plus a
 * 4-byte scope id. When reading, the address field's length alone tells the two apart.
 */
using System;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Collections.Generic;

using Selnevel.elroVo.CPCA.Common.Data;

namespace Selnevel.elroVo.CPCA.Common.Structure
{
    public class CpcaIpEndPoint : CpcaStructure
    {
        public const string ADDRESS = "Address";
        public const string PORT    = "Port";

        /// <summary>
        /// The address starts as 4 zero bytes, an IPv4-sized field; the byte-array constructor
        /// replaces it to fit the input.
        /// </summary>
        private CpcaObject[] m_objects = {  new CpcaAny(new byte[4]),
                                            new CpcaUnsignedShort()
                                         };

        protected static readonly string[] m_names = {  ADDRESS,
                                                        PORT
                                                     };

        public CpcaIpEndPoint()
        {
        }

        public CpcaIpEndPoint(IPEndPoint i_endpoint)
        {
            EndPoint = i_endpoint;
        }

        /// <summary>
        /// Sizes the address field to whatever the port does not use before decoding, since the
        /// data carries no address length. With a 2-byte port, 6 input bytes give a 4-byte IPv4
        /// address, and 22 give 20 bytes, an IPv6 address with scope.
        /// </summary>
        public CpcaIpEndPoint(byte[] i_decoded)
        {
            if(i_decoded.Length < this[PORT].ByteLength)
            {
                throw new ArgumentException();
            }

            this[ADDRESS] = new CpcaAny(new byte[i_decoded.Length - this[PORT].ByteLength]);
            Decode(i_decoded);
        }

        public UInt16 Port
        {
            get
            {
                return ((CpcaUnsignedShort)this[PORT]).Value;
            }
            set
            {
                ((CpcaUnsignedShort)this[PORT]).Value = value;
            }
        }

        public IPAddress Address
        {
            get
            {
                List<Byte> raw = new List<Byte>(((CpcaAny)this[ADDRESS]).Value);

                // Twenty bytes mean 16 IPv6 address bytes followed by a scope id stored high byte
                // first; reversing it suits BitConverter on a little-endian host. Any other length
                // is handed to IPAddress unchanged.
                if (20 == raw.Count)
                {
                    List<Byte> address = raw.GetRange(16, 4);
                    address.Reverse();
                    long scope = BitConverter.ToUInt32(address.ToArray(), 0);

                    return new IPAddress(raw.GetRange(0, 16).ToArray(), scope);
                }
                else
                {
                    return new IPAddress(raw.ToArray());
                }
            }
            set
            {
                List<Byte> raw = new List<Byte>(value.GetAddressBytes());

                // Only IPv6 gets a scope appended. Scope 3 becomes 00 00 00 03 after the reverse
                // on a little-endian host, making 20 bytes in all.
                if (AddressFamily.InterNetworkV6 == value.AddressFamily)
                {
                    List<Byte> scope = new List<Byte>(BitConverter.GetBytes((UInt32)value.ScopeId));

                    scope.Reverse();
                    raw.AddRange(scope);
                }

                ((CpcaAny)this[ADDRESS]).Value = raw.ToArray();
            }
        }

        public AddressFamily AddressFamily
        {
            get
            {
                return this.Address.AddressFamily;
            }
        }

        /// <summary>
        /// Setting this can change the address field's length, so it also changes the size of the
        /// encoded form.
        /// </summary>
        public IPEndPoint EndPoint
        {
            get
            {
                return new IPEndPoint(this.Address, this.Port);
            }
            set
            {
                this.Address = value.Address;
                this.Port = (UInt16)value.Port;
            }
        }

        protected override IList<string> Names
        {
            get
            {
                return m_names;
            }
        }

        protected override IList<CpcaObject> Objects
        {
            get
            {
                return m_objects;
            }
        }
    }
}
