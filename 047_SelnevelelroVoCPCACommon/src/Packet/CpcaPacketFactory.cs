/*
 * Creates the packet object that matches a received header. The header is decoded alone to read
 * the operation id, the id is looked up in a map of packet types, and that type is built with its
 * parameterless constructor. The returned packet is empty; callers decode the bytes into it
 * afterwards.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace Selnevel.elroVo.CPCA.Common.Packet
{
    public static class CpcaPacketFactory
    {
        private static UInt16[] m_operationIds = new UInt16[0];
        private static Type[] m_operationTypes = new Type[0];

        /// <summary>
        /// Pairs ids with types by index. Both lists must have the same count, and a repeated id
        /// throws ArgumentException from Dictionary.Add.
        /// </summary>
        public static IDictionary<UInt16, Type> CreatePacketFactoryDictionary(IList<UInt16> i_ids, IList<Type> i_types)
        {
            if (null == i_ids || null == i_types) { throw new ArgumentNullException(); }
            if (i_ids.Count != i_types.Count) { throw new ArgumentException(); }

            Dictionary<UInt16, Type> retval = new Dictionary<ushort, Type>();
            for (int i = 0; i < i_ids.Count; i++)
            {
                retval.Add(i_ids[i], i_types[i]);
            }

            return retval;
        }

        public static CpcaPacket CreateCpcaPacket(IDictionary<UInt16, Type> i_dictionary, byte[] i_data, int i_start, int i_size)
        {
            if (null == i_data) { throw new ArgumentNullException(); }
            // Start plus size must lie within the data, and the size must cover at least the 20
            // header bytes. Decoding the header also rejects a wrong signature with
            // InvalidDataException.
            if (i_data.Length < (i_start + i_size)) { throw new ArgumentOutOfRangeException(); }
            if (i_size < CpcaPacket.CPCA_HEADER_SIZE) { throw new InvalidDataException(); }

            CpcaHeader header = new CpcaHeader();
            header.Decode(i_data, i_start);

            return CreateCpcaPacket(i_dictionary, header.OperationId);
        }

        public static CpcaPacket CreateCpcaPacket(IDictionary<UInt16, Type> i_dictionary, byte[] i_data, int i_size)
        {
            return CreateCpcaPacket(i_dictionary, i_data, 0x00, i_size);
        }

        public static CpcaPacket CreateCpcaPacket(IDictionary<UInt16, Type> i_dictionary, UInt16 i_operationId)
        {
            // An operation id missing from the map throws ArgumentOutOfRangeException, and the
            // mapped type must derive from CpcaPacket or the cast throws.
            if (false == i_dictionary.ContainsKey(i_operationId)) { throw new ArgumentOutOfRangeException(); }

            return (CpcaPacket)Activator.CreateInstance(i_dictionary[i_operationId]);
        }
    }
}
