/*
 * Wraps operation 110 as a request-reply packet whose payload type depends on direction.
 * SetPacketMode installs a CpcaAcquireRecords2TxData for a request. That payload holds a log
 * object, read type, start record, read count, read flag and a field id list. Otherwise it
 * installs a CpcaStructGet2RxData holding the returned records. Every request accessor checks that
 * TxRx is REQUEST before casting Data, and every response accessor checks RESPONSE, so each cast
 * meets the type SetPacketMode chose. A call made on the wrong side throws
 * InvalidOperationException.
 */
using Selnevel.elroVo.CPCA.Common.Data;
using Selnevel.elroVo.CPCA.Common.Packet;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;

namespace Selnevel.elroVo.CPCA.Common
{
    public class CpcaAcquireRecords2 : CpcaPacket
    {
        /// <summary>
        /// Operation id that the constructor stores in OperationId for every instance.
        /// </summary>
        public const ushort ID = 110;

        public CpcaAcquireRecords2() : base()
        {
            OperationId = ID;
            FlagRequestReply = true;
        }
        /// <summary>
        /// Both GetUdpResponse overloads throw InvalidOperationException on any call, whatever the
        /// arguments, so this packet yields no UDP response from either an address or a client.
        /// </summary>
        public override CpcaPacket GetUdpResponse(
            IDictionary<ushort, Type> i_dictionary,
            IPAddress i_target)
        {
            throw new InvalidOperationException();
        }

        public override CpcaPacket GetUdpResponse(
            IDictionary<ushort, Type> i_dictionary,
            UdpClient i_client)
        {
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Request only. Each call appends the id as a new CpcaUnsignedShort, and nothing here
        /// checks for duplicates, so adding the same id twice lists it twice.
        /// </summary>
        public void AddFieldId(ushort i_fieldId)
        {
            if (Direction.REQUEST != this.TxRx)
            {
                throw new InvalidOperationException();
            }

            ((CpcaAcquireRecords2TxData)this.Data)
                .FieldIdList.Add(new CpcaUnsignedShort(i_fieldId));
        }

        /// <summary>
        /// Response only. Casts entry i_index of the response list to CpcaStructRecord; valid
        /// indexes run from 0 to RecordCount - 1.
        /// </summary>
        public CpcaStructRecord GetRecord(int i_index)
        {
            if (Direction.RESPONSE != TxRx)
            {
                throw new InvalidOperationException();
            }
            return (CpcaStructRecord)((CpcaStructGet2RxData)Data).ObjectAttributeList[i_index];
        }

        /// <summary>
        /// The direction is checked here and again inside GetRecord. Example: (0, 2) returns the
        /// third attribute entry of the first record.
        /// </summary>
        public Attribute.CpcaAttributeInformation GetAttributeInformation(
            int i_recordIndex,
            int i_fieldIndex)
        {
            if (Direction.RESPONSE != TxRx)
            {
                throw new InvalidOperationException();
            }
            return GetRecord(i_recordIndex).AttributeInformationList[i_fieldIndex];
        }

        /// <summary>
        /// Response only. Delegates to CpcaStructGet2RxData.ToDictionary, which files each record's
        /// attributes under its handle, either into i_dictionary or into a new table when that is
        /// null.
        /// </summary>
        public IDictionary<uint, IDictionary<ushort, Attribute.CpcaAttribute>>
            ToDictionary(
            IDictionary<ushort, Type> i_map,
            IDictionary<uint, IDictionary<ushort, Attribute.CpcaAttribute>> i_dictionary)
        {
            if (Direction.RESPONSE != TxRx)
            {
                throw new InvalidOperationException();
            }
            return ((CpcaStructGet2RxData)Data).ToDictionary(i_map, i_dictionary);
        }
        /// <summary>
        /// Passes null so a fresh table is built; the direction check still runs in the
        /// two-argument overload.
        /// </summary>
        public IDictionary<uint, IDictionary<ushort, Attribute.CpcaAttribute>>
            ToDictionary(
            IDictionary<ushort, Type> i_map)
        {
            return ToDictionary(i_map, null);
        }


        /// <summary>
        /// Each of the five request properties reads or writes one field of the tx payload and
        /// throws for a response, in the getter as well as the setter.
        /// </summary>
        public uint LogObject
        {
            get
            {
                if (Direction.REQUEST != this.TxRx)
                {
                    throw new InvalidOperationException();
                }
                return ((CpcaAcquireRecords2TxData)this.Data).LogObject;
            }
            set
            {
                if (Direction.REQUEST != this.TxRx)
                {
                    throw new InvalidOperationException();
                }
                ((CpcaAcquireRecords2TxData)this.Data).LogObject = value;
            }
        }

        public byte ReadType
        {
            get
            {
                if (Direction.REQUEST != this.TxRx)
                {
                    throw new InvalidOperationException();
                }
                return ((CpcaAcquireRecords2TxData)this.Data).ReadType;
            }
            set
            {
                if (Direction.REQUEST != this.TxRx)
                {
                    throw new InvalidOperationException();
                }
                ((CpcaAcquireRecords2TxData)this.Data).ReadType = value;
            }
        }

        public uint StartRecord
        {
            get
            {
                if (Direction.REQUEST != this.TxRx)
                {
                    throw new InvalidOperationException();
                }
                return ((CpcaAcquireRecords2TxData)this.Data).StartRecord;
            }
            set
            {
                if (Direction.REQUEST != this.TxRx)
                {
                    throw new InvalidOperationException();
                }
                ((CpcaAcquireRecords2TxData)this.Data).StartRecord = value;
            }
        }

        public uint ReadCount
        {
            get
            {
                if (Direction.REQUEST != this.TxRx)
                {
                    throw new InvalidOperationException();
                }
                return ((CpcaAcquireRecords2TxData)this.Data).ReadCount;
            }
            set
            {
                if (Direction.REQUEST != this.TxRx)
                {
                    throw new InvalidOperationException();
                }
                ((CpcaAcquireRecords2TxData)this.Data).ReadCount = value;
            }
        }

        public byte ReadFlag
        {
            get
            {
                if (Direction.REQUEST != this.TxRx)
                {
                    throw new InvalidOperationException();
                }
                return ((CpcaAcquireRecords2TxData)this.Data).ReadFlag;
            }
            set
            {
                if (Direction.REQUEST != this.TxRx)
                {
                    throw new InvalidOperationException();
                }
                ((CpcaAcquireRecords2TxData)this.Data).ReadFlag = value;
            }
        }

        /// <summary>
        /// Count of records in the response list; 0 when the response carries none.
        /// </summary>
        public int RecordCount
        {
            get
            {
                if (Direction.RESPONSE != TxRx)
                {
                    throw new InvalidOperationException();
                }
                return ((CpcaStructGet2RxData)Data).ObjectAttributeList.Count;
            }
        }

        /// <summary>
        /// Any direction other than REQUEST gets the receive structure, which is what the RESPONSE
        /// checks above cast to. Assigning Data replaces the previous payload, so field values set
        /// before this call are not carried over.
        /// </summary>
        protected override void SetPacketMode()
        {
            CpcaObject data;
            if (Direction.REQUEST != this.TxRx)
            {
                data = new CpcaStructGet2RxData();
            }
            else
            {
                data = new CpcaAcquireRecords2TxData();
            }
            this.Data = data;
        }
    }

}
