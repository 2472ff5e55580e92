/*
 * Builds the list-objects request (operation 114) and reads its replies, keeping request fields in
 * a CpcaListObjects2TxData and reply fields in a CpcaListObjects2RxData. SetPacketMode picks which
 * structure backs Data from TxRx, and each property then casts Data to the structure for the
 * current direction. Because of that cast, request-only properties throw on a reply and reply-only
 * ones throw on a request. GetUdpResponses sends the request again and again, changing its
 * continuation fields between rounds, and gathers the replies. OnHeaderDecoded sizes the reply's
 * handle block from DataLength, and ToObjectHandleList turns that block into 32-bit handles.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Net;
using Selnevel.elroVo.CPCA.Common.Data;
using Selnevel.elroVo.CPCA.Common.Packet;

namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// Public properties fall into three groups marked by the /// tags: fields both structures
    /// share, request-only fields and reply-only fields.
    /// </summary>
    public class CpcaListObjects2 : CpcaPacket
    {
        public const UInt16 ID = 114;
        public CpcaListObjects2()
        {
            OperationId = CpcaListObjects2.ID;
            FlagRequestReply = true;
        }
        /// <summary>
        /// Opens a UdpClient for the target through BindByUdp and runs the client overload on it.
        /// The using block disposes the client when that overload returns or throws, so the socket
        /// lives for one listing only.
        /// </summary>
        public IList<CpcaPacket> GetUdpResponses(
            IDictionary<UInt16, Type> i_dictionary, IPAddress i_target)
        {
            using (UdpClient client = CpcaPacket.BindByUdp(i_target))
            {
                return GetUdpResponses(i_dictionary, client);
            }
        }
        /// <summary>
        /// Pages through the listing on a client the caller owns; this overload does not dispose
        /// it. The request's continuation fields and StartIndex are reset first, so the same packet
        /// can run another listing. Later rounds change only ContinuationMode and ContinuationID.
        /// The result holds the replies in arrival order, and it is empty when the first
        /// GetUdpResponse gives null.
        /// </summary>
        public IList<CpcaPacket> GetUdpResponses(
            IDictionary<UInt16, Type> i_dictionary, UdpClient i_client)
        {
            List<CpcaPacket> responses = new List<CpcaPacket>();
        
            // These setters write into the request structure. ContinuationMode and StartIndex
            // throw InvalidOperationException if this packet is not in request direction.
            ContinuationMode = 1;
            ContinuationID = 0;
            StartIndex = 0;
            CpcaPacket response;
            do
            {
                response = GetUdpResponse(i_dictionary, i_client);
                // A null reply ends the loop at once and keeps the replies already gathered.
                if (response == null)
                {
                    break;
                }
                responses.Add(response);

                // Status 29 is the only code that asks for another round: the next request
                // switches ContinuationMode from 1 to 3 and echoes the reply's ContinuationID.
                // Example: a first reply with status 29 and ContinuationID 7 sends a second
                // request with mode 3 and id 7. A later reply with any other status is still
                // added, then ends the loop.
                if (29 == response.StatusCode)
                {
                    ContinuationMode = 3;
                    // The cast assumes the dictionary decodes this operation's reply as
                    // CpcaListObjects2; any other type here throws InvalidCastException.
                    ContinuationID = ((CpcaListObjects2)response).ContinuationID;
                }

            } while (29 == response.StatusCode);

            return responses;
        }
        /// <summary>
        /// Works only on a reply; on a request it throws InvalidOperationException before Data is
        /// touched. A list passed in gets the handles appended after its items and is returned
        /// itself, while null makes a new list.
        /// </summary>
        public List<UInt32> ToObjectHandleList(List<UInt32> listObjectHandle)
        {
            if (Direction.RESPONSE != TxRx)
            {
                throw new InvalidOperationException();
            }
            return ((CpcaListObjects2RxData)Data).ToObjectHandleList(listObjectHandle);
        }
        /// <summary>
        /// Same as passing null, so the result is always a new list.
        /// </summary>
        public List<UInt32> ToObjectHandleList()
        {
            return ToObjectHandleList(null);
        }

        /// <summary>
        /// Only RESPONSE gets the reply structure; any other direction gets the request one. The
        /// accessors below depend on this choice, because each casts Data to the type that matches
        /// TxRx.
        /// </summary>
        protected override void SetPacketMode()
        {
            CpcaObject data;
            if (Direction.RESPONSE != TxRx)
            {
                data = new CpcaListObjects2TxData();
            }
            else
            {
                data = new CpcaListObjects2RxData();
            }
            Data = data;
        }

        /// <summary>
        /// Zero DataLength passes, while 1 to 15 throw InvalidDataException. The cast below needs
        /// SetPacketMode to have already picked the reply structure.
        /// </summary>
        protected override void OnHeaderDecoded()
        {
            // Bytes taken by the eight fixed reply fields that come before the handle block in
            // CpcaListObjects2RxData.
            const UInt16 HEADER_SIZE = 16;
            if (!DataLength.Equals((UInt16)0) && DataLength < HEADER_SIZE)
            {
                throw new InvalidDataException();
            }
            // The handle list has no size of its own in the structure, so it is sized from the
            // bytes left over. Example: a DataLength of 28 leaves 12 bytes, which is three 4-byte
            // handles. A zero length (a reply with no body) gives an empty handle list.
            if (HEADER_SIZE != DataLength)
            {
                ((CpcaListObjects2RxData)Data).SetDataSize(
                    (UInt16)((DataLength > HEADER_SIZE) ? (DataLength - HEADER_SIZE) : 0));
            }
        }

/// <TxData, RxData>
        public UInt16 ContinuationID
        {
            // Reads from whichever structure TxRx selects, so on a request this is the id being
            // sent and on a reply the id that came back; GetUdpResponses copies the second into
            // the first.
            get
            {
                if (Direction.REQUEST == TxRx)
                {
                    return ((CpcaListObjects2TxData)Data).ContinuationID;
                }
                else
                {
                    return ((CpcaListObjects2RxData)Data).ContinuationID;
                }
            }
            set
            {
                if (Direction.REQUEST == TxRx)
                {
                    ((CpcaListObjects2TxData)Data).ContinuationID = value;
                }
                else
                {
                    ((CpcaListObjects2RxData)Data).ContinuationID = value;
                }
            }
        }
        /// <summary>
        /// ClassId, StateFilter and HandleFilter exist in both structures, so these accessors route
        /// by TxRx and do not throw on either direction.
        /// </summary>
        public UInt16 ClassId
        {
            get
            {
                if (Direction.REQUEST == TxRx)
                {
                    return ((CpcaListObjects2TxData)Data).ClassId;
                }
                else
                {
                    return ((CpcaListObjects2RxData)Data).ClassId;
                }
            }
            set
            {
                if (Direction.REQUEST == TxRx)
                {
                    ((CpcaListObjects2TxData)Data).ClassId = value;
                }
                else
                {
                    ((CpcaListObjects2RxData)Data).ClassId = value;
                }
            }
        }
        public Byte StateFilter
        {
            get
            {
                if (Direction.REQUEST == TxRx)
                {
                    return ((CpcaListObjects2TxData)Data).StateFilter;
                }
                else
                {
                    return ((CpcaListObjects2RxData)Data).StateFilter;
                }
            }
            set
            {
                if (Direction.REQUEST == TxRx)
                {
                    ((CpcaListObjects2TxData)Data).StateFilter = value;
                }
                else
                {
                    ((CpcaListObjects2RxData)Data).StateFilter = value;
                }
            }
        }
        public UInt32 HandleFilter
        {
            get
            {
                if (Direction.REQUEST == TxRx)
                {
                    return ((CpcaListObjects2TxData)Data).HandleFilter;
                }
                else
                {
                    return ((CpcaListObjects2RxData)Data).HandleFilter;
                }
            }
            set
            {
                if (Direction.REQUEST == TxRx)
                {
                    ((CpcaListObjects2TxData)Data).HandleFilter = value;
                }
                else
                {
                    ((CpcaListObjects2RxData)Data).HandleFilter = value;
                }
            }
        }
/// </TxData, RxData>

/// <TX>
        public UInt16 SeparationSize
        {
            // From here to the reply group, each getter and setter is request-only: on a reply it
            // throws InvalidOperationException before reaching Data.
            get
            {
                if (Direction.REQUEST == TxRx)
                {
                    return ((CpcaListObjects2TxData)Data).SeparationSize;
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
            set
            {
                if (Direction.REQUEST == TxRx)
                {
                    ((CpcaListObjects2TxData)Data).SeparationSize = value;
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
        }
        public Byte ContinuationMode
        {
            get
            {
                if (Direction.REQUEST == TxRx)
                {
                    return ((CpcaListObjects2TxData)Data).ContinuationMode;
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
            set
            {
                if (Direction.REQUEST == TxRx)
                {
                    ((CpcaListObjects2TxData)Data).ContinuationMode = value;
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
        }
        /// <summary>
        /// Maps to the structure field named Password.
        /// </summary>
        public UInt32 FileBoxPassword
        {
            get
            {
                if (Direction.REQUEST == TxRx)
                {
                    return ((CpcaListObjects2TxData)Data).Password;
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
            set
            {
                if (Direction.REQUEST == TxRx)
                {
                    ((CpcaListObjects2TxData)Data).Password = value;
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
        }
        /// <summary>
        /// GetUdpResponses sets this to 0 at the start of each call and does not change it between
        /// rounds.
        /// </summary>
        public UInt16 StartIndex
        {
            get
            {
                if (Direction.REQUEST == TxRx)
                {
                    return ((CpcaListObjects2TxData)Data).StartIndex;
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
            set
            {
                if (Direction.REQUEST == TxRx)
                {
                    ((CpcaListObjects2TxData)Data).StartIndex = value;
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
        }
/// </TX>

/// <RX>
        public Byte ListChangedFlag
        {
            // Reply-only group: reading any of these on a request throws
            // InvalidOperationException, and this class gives them no setters.
            get
            {
                if (Direction.REQUEST == TxRx)
                {
                    throw new InvalidOperationException();
                }
                else
                {
                    return ((CpcaListObjects2RxData)Data).ListChangedFlag;
                }
            }
        }
        public UInt16 ListTotalCount
        {
            get
            {
                if (Direction.REQUEST == TxRx)
                {
                    throw new InvalidOperationException();
                }
                else
                {
                    return ((CpcaListObjects2RxData)Data).ListTotalCount;
                }
            }
        }
        public UInt16 ListStartIndex
        {
            get
            {
                if (Direction.REQUEST == TxRx)
                {
                    throw new InvalidOperationException();
                }
                else
                {
                    return ((CpcaListObjects2RxData)Data).ListStartIndex;
                }
            }
        }
        public UInt16 ObjectHandleCount
        {
            get
            {
                if (Direction.REQUEST == TxRx)
                {
                    throw new InvalidOperationException();
                }
                else
                {
                    return ((CpcaListObjects2RxData)Data).ObjectHandleCount;
                }
            }
        }
        /// <summary>
        /// Raw handle bytes, four per handle, sized by OnHeaderDecoded; ToObjectHandleList decodes
        /// them.
        /// </summary>
        public Byte[] ObjectHandleList
        {
            get
            {
                if (Direction.REQUEST == TxRx)
                {
                    throw new InvalidOperationException();
                }
                else
                {
                    return ((CpcaListObjects2RxData)Data).ObjectHandleList;
                }
            }
        }
/// </RX>

        private const UInt16 OFFSET_RESOURCE_DATA = 16;
    } /// end of class
} /// end of Selnevel.elroVo.CPCA.Common
