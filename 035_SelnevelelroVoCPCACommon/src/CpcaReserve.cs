/*
 * Builds the reserve request (operation 2) and reads its reply, backing Data with
 * CpcaReserveTxData for a request and CpcaReserveRxData for a reply. Service, ObjectHandle and
 * EndPointFamily exist in both structures, and their accessors are routed by TxRx. IpEndPoint
 * exists only in the reply structure, so it throws unless the packet is a reply.
 */
using System;
using System.Net;
using Selnevel.elroVo.CPCA.Common.Data;
using Selnevel.elroVo.CPCA.Common.Packet;

namespace Selnevel.elroVo.CPCA.Common
{
    public class CpcaReserve : CpcaPacket
    {
        public const UInt16 ID = 2;
        public CpcaReserve()
        {
            OperationId = ID;
            FlagRequestReply = true;
        }
        /// <summary>
        /// Only RESPONSE selects the reply structure. The casts in the properties below assume this
        /// choice was made for the current TxRx.
        /// </summary>
        protected override void SetPacketMode()
        {
            CpcaObject data;
            if (Direction.RESPONSE != TxRx)
            {
                data = new CpcaReserveTxData();
            }
            else
            {
                data = new CpcaReserveRxData();
            }
            Data = data;
        }
        /// <summary>
        /// The same property writes the outgoing service on a request and exposes the returned one
        /// on a reply, because both accessors pick the structure by TxRx.
        /// </summary>
        public UInt16 Service
        {
            get
            {
                if (Direction.REQUEST == TxRx)
                {
                    return ((CpcaReserveTxData)Data).Service;
                }
                else
                {
                    return ((CpcaReserveRxData)Data).Service;
                }
            }
            set
            {
                if (Direction.REQUEST == TxRx)
                {
                    ((CpcaReserveTxData)Data).Service = value;
                }
                else
                {
                    ((CpcaReserveRxData)Data).Service = value;
                }
            }
        }
        public UInt32 ObjectHandle
        {
            get
            {
                if (Direction.REQUEST == TxRx)
                {
                    return ((CpcaReserveTxData)Data).ObjectHandle;
                }
                else
                {
                    return ((CpcaReserveRxData)Data).ObjectHandle;
                }
            }
            set
            {
                if (Direction.REQUEST == TxRx)
                {
                    ((CpcaReserveTxData)Data).ObjectHandle = value;
                }
                else
                {
                    ((CpcaReserveRxData)Data).ObjectHandle = value;
                }
            }
        }
        public UInt16 EndPointFamily
        {
            get
            {
                if (Direction.REQUEST == TxRx)
                {
                    return ((CpcaReserveTxData)Data).EndPointFamily;
                }
                else
                {
                    return ((CpcaReserveRxData)Data).EndPointFamily;
                }
            }
            set
            {
                if (Direction.REQUEST == TxRx)
                {
                    ((CpcaReserveTxData)Data).EndPointFamily = value;
                }
                else
                {
                    ((CpcaReserveRxData)Data).EndPointFamily = value;
                }
            }
        }
        /// <summary>
        /// Reply-only, since the request structure has no endpoint field. Both accessors throw
        /// InvalidOperationException unless TxRx is RESPONSE, before Data is cast.
        /// </summary>
        public IPEndPoint IpEndPoint
        {
            get
            {
                if (Direction.RESPONSE != TxRx)
                {
                    throw new InvalidOperationException();
                }
                return ((CpcaReserveRxData)Data).IpEndPoint;
            }
            set
            {
                if (Direction.RESPONSE != TxRx)
                {
                    throw new InvalidOperationException();
                }
                 ((CpcaReserveRxData)Data).IpEndPoint = value;
            }
        }
    } /// end of class
} /// end of Selnevel.elroVo.CPCA.Common
