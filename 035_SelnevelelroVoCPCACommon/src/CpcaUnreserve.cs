/*
 * Builds the unreserve request (operation 63) around one CpcaUnreserveData that serves both
 * directions, so its endpoint properties work whatever TxRx is.
 */
using System;
using System.Net;
using Selnevel.elroVo.CPCA.Common.Data;
using Selnevel.elroVo.CPCA.Common.Packet;

namespace Selnevel.elroVo.CPCA.Common
{
    public class CpcaUnreserve : CpcaPacket
    {
        public const UInt16 ID = 63;
        public CpcaUnreserve()
        {
            OperationId = ID;
            FlagRequestReply = true;
            // m_data is initialised before the constructor body runs, so Data gets a live
            // structure here.
            Data = m_data;
        }
        /// <summary>
        /// Left empty so the structure set in the constructor is kept for every direction.
        /// </summary>
        protected override void SetPacketMode()
        {
        }
        private CpcaUnreserveData m_data =
            new CpcaUnreserveData();

        public UInt16 EndPointFamily
        {
            get { return m_data.EndPointFamily; }
            set { m_data.EndPointFamily = value; }
        }
        public IPEndPoint IpEndPoint
        {
            get { return m_data.IpEndPoint; }
            set { m_data.IpEndPoint = value; }
        }
    } /// end of class
} /// end of Selnevel.elroVo.CPCA.Common
