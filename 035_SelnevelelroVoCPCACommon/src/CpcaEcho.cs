using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Selnevel.elroVo.CPCA.Common.Data;
using Selnevel.elroVo.CPCA.Common.Packet;


namespace Selnevel.elroVo.CPCA.Common
{
    public class CpcaEcho : CpcaPacket
    {
        /// <summary>
        /// OperationID for this packet.
        /// </summary>
        public const ushort ID = 0x01;

        private const string QUERY_CPCA_V2_OPERATION = "Support CPCA v2 Operations?";
        private const string SUPPORT_CPCA_V2_OPERATION = "yes";

        /// <summary>
        /// The only entry maps ID to CpcaEcho, and the cast of each reply to CpcaEcho depends on
        /// it.
        /// </summary>
        static IDictionary<ushort, Type> opMap = CpcaPacketFactory.CreatePacketFactoryDictionary(
            new ushort[] { 
                ID
            },
            new Type[] { 
                typeof(CpcaEcho)
            }
        );

        /// <summary>
        /// Constructor.
        /// </summary>
        public CpcaEcho()
            : base()
        {
            this.OperationId = ID;
            this.FlagRequestReply = true;
            this.Data = new CpcaAny();
        }

        /// <summary>
        /// Verifies the CPCA side supports CPCA version 2 operations.
        /// </summary>
        /// <param name="i_target">Address of the target device</param>
        /// <returns>true if version 2 operations are supported</returns>
        public static bool VerifyV2Support(IPAddress i_target)
        {
            CpcaEcho cpcaEchoReply;
            cpcaEchoReply = (CpcaEcho)
                new CpcaEcho()
                {
                    EchoMessage = QUERY_CPCA_V2_OPERATION
                }.GetUdpResponse(opMap, i_target);

            // This is an exact, case-sensitive comparison of the ASCII reply, so "Yes" or "yes "
            // returns false.
            return (SUPPORT_CPCA_V2_OPERATION == cpcaEchoReply.EchoMessage);
        }
        /// <summary>
        /// Verifies the CPCA side supports CPCA version 2 operations.
        /// </summary>
        /// <param name="i_client">UDP client connected to the target device</param>
        /// <returns>true if version 2 operations are supported</returns>
        public static bool VerifyV2Support(UdpClient i_client)
        {
            CpcaEcho cpcaEchoReply;
            // This sends the same query as the IPAddress overload, but over the caller's client.
            cpcaEchoReply = (CpcaEcho)
                new CpcaEcho()
                {
                    EchoMessage = QUERY_CPCA_V2_OPERATION
                }.GetUdpResponse(opMap, i_client);

            return (SUPPORT_CPCA_V2_OPERATION == cpcaEchoReply.EchoMessage);
        }

        /// <summary>
        /// Overridden.
        /// </summary>
        protected override void SetPacketMode()
        {
            //DO NOTHING
        }

        /// <summary>
        /// Overridden.
        /// </summary>
        protected override void OnHeaderDecoded()
        {
            //Set variable length data.
            this.Data = new CpcaAny(new Byte[this.DataLength]);
        }

        /// <summary>
        /// Echo data.
        /// </summary>
        public Byte[] EchoByte
        {
            get { return ((CpcaAny)this.Data).Value; }
            // EchoByte and EchoMessage both replace Data, so whichever is set last wins.
            set { this.Data = new CpcaAny(value); }
        }

        /// <summary>
        /// Echo data as ASCII text.
        /// </summary>
        public string EchoMessage
        {
            // Encoding.ASCII turns non-ASCII characters into '?' when writing and bytes above 0x7F
            // into '?' when reading, so only 7-bit text round-trips.
            get { return Encoding.ASCII.GetString(((CpcaAny)this.Data).Value); }
            set
            {
                // A null message installs CpcaAny() instead of being encoded, because GetBytes
                // would throw ArgumentNullException on null.
                if(value == null)
                {
                    this.Data = new CpcaAny();
                    return;
                }

                this.Data = new CpcaAny(
                    Encoding.ASCII.GetBytes(value)
                );
            }
        }
    }
}
