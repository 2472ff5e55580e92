/*
 * Builds, sends and parses CPCA packets, each a CpcaHeader followed by an optional data object
 * supplied by subclasses. Encode fixes DataLength and writes the header then the data; Decode
 * reverses this, with hooks after the header and after the whole packet. The send methods stamp a
 * block number from a static counter shared by all packets and send over UDP, TCP or SSL. When
 * FlagRequestReply is set, they let CpcaPacketFactory choose the reply type by operation id before
 * decoding it. A packet must be in REQUEST mode to send, and TxRx switches mode, letting the
 * subclass reset its data through SetPacketMode.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Collections;
using System.Threading;
using System.Collections.Generic;

using Selnevel.elroVo.CPCA.Common.Packet.BTO;

namespace Selnevel.elroVo.CPCA.Common.Packet
{
    public abstract class CpcaPacket : CpcaObject
    {
        #region definitions

        /// <summary>
        /// 20 bytes, the sum of the header field sizes.
        /// </summary>
        public const int    CPCA_HEADER_SIZE    = 0x14;
        public const ushort CPCA_SIGNATURE      = 0xCDCA;
        public const byte   CPCA_DEFAULT_VERSION = 0x10;
        public const int CPCA_PORT      = 47545;
        public const int CPCA_SSL_PORT  = 47547;

        /// <summary>
        /// Largest possible packet, 20 + 65535 = 65555 bytes, since the data length field is 16
        /// bits. It is also the size of the TCP read buffer.
        /// </summary>
        internal const int CPCA_PACKET_MAX_SIZE = CPCA_HEADER_SIZE + UInt16.MaxValue;

        /// <summary>
        /// Shared by every packet in the process and guarded by m_syncBlockNumber, so concurrent
        /// senders get distinct numbers until the counter wraps.
        /// </summary>
        static private UInt16 m_blockNumber     = 0;
        static private Object m_syncBlockNumber = new Object();

        /// <summary>
        /// Attempt limit, pause between attempts, and the default receive timeout in milliseconds.
        /// The send methods replace the timeout with 7500 before each exchange.
        /// </summary>
        private const int    MAX_RETRY_COUNT        = 5;
        private const int    RETRY_WAIT_MILLISECOND = 500;
        private const int    DEFAULT_RX_TIMEOUT     = 2000;

        public enum Direction
        {
            RESPONSE = 0,
            REQUEST  = 1,
        }

        #endregion

        #region CPCA data

        /// <summary>
        /// Each packet owns its header. The data object stays null until a subclass or caller sets
        /// Data; until then, Encode sends only the 20 header bytes.
        /// </summary>
        private CpcaHeader m_header = new CpcaHeader();
        private CpcaObject m_data   = null;

        //direction
        private Direction m_mode = Direction.RESPONSE;
        /// <summary>
        /// Called by the TxRx setter whenever the direction changes, before FlagReply is updated.
        /// Subclasses install the Data object for the new direction here.
        /// </summary>
        protected abstract void SetPacketMode();
        #endregion

        #region members

        //control
        private int m_rxTimeout = DEFAULT_RX_TIMEOUT;

        #endregion

        /// <summary>
        /// m_mode starts as RESPONSE, so this assignment switches to REQUEST and runs SetPacketMode:
        /// each packet starts with its request data.
        /// </summary>
        protected CpcaPacket()
        {
            this.TxRx = Direction.REQUEST;
        }

        /// <summary>
        /// For UDP, Connect only fixes the default remote end on the CPCA port; nothing is sent.
        /// </summary>
        public static UdpClient BindByUdp(IPAddress i_target)
        {
            if (null == i_target)
            {
                throw new ArgumentNullException();
            }

            UdpClient retVal = new UdpClient(i_target.AddressFamily);
            retVal.Connect(i_target, CPCA_PORT);

            return retVal;
        }

        public static TcpClient BindByTcp(IPAddress i_target)
        {
            return BindByTcp(i_target, CPCA_PORT);
        }

        public static TcpClient BindByTcp(IPAddress i_target, int i_port)
        {
            if (null == i_target)
            {
                throw new ArgumentNullException();
            }

            // The client is created for the target's address family, so IPv6 targets work. Connect
            // blocks until the TCP connection is made or throws.
            TcpClient retVal = new TcpClient(i_target.AddressFamily);
            retVal.Connect(i_target, i_port);

            return retVal;
        }

        /// <summary>
        /// Switching to response mode first lets SetPacketMode install the reply data object before
        /// its bytes are read. Returns the bytes consumed, which must be exactly 20 plus the
        /// header's data length.
        /// </summary>
        public override int Decode(byte[] i_buffer, int i_start)
        {
            TxRx = Direction.RESPONSE;

            int offset = i_start;
            offset += m_header.Decode(i_buffer, offset);
            // Hook for subclasses to act on header values, such as the operation id, before the
            // data is decoded.
            OnHeaderDecoded();

            // Rejects a buffer too short for the announced data. Starting at 0 with DataLength 16,
            // offset is 20 after the header, so the buffer needs at least 36 bytes.
            if (i_buffer.Length < (offset + m_header.DataLength)) { throw new InvalidDataException(); }

            // With no data object, or a length of zero, the data section is skipped. The next
            // check then fails if data was announced but not consumed.
            if (null != m_data && 0 < this.DataLength)
            {
                offset += m_data.Decode(i_buffer, offset);
            }

            // Catches a data object that read more or fewer bytes than DataLength announced.
            if ((CPCA_HEADER_SIZE + DataLength) != (offset - i_start)) { throw new InvalidDataException(); }

            OnPacketDecoded();

            return (offset - i_start);
        }

        /// <summary>
        /// DataLength is taken from the actually encoded data just before the header is encoded, so
        /// the header always matches the bytes that follow it.
        /// </summary>
        public override byte[] Encode()
        {
            byte[] data = new byte[0x00];
            if (null != m_data) { data = this.Data.Encode(); }

            // Data over 65535 bytes cannot be described by the 16-bit length field.
            if (UInt16.MaxValue < data.Length) { throw new InvalidOperationException(); }

            DataLength = (UInt16)data.Length;

            ByteArrayBuilder builder = new ByteArrayBuilder();
            builder.Add(m_header.Encode());
            builder.Add(data);

            return builder.ToArray();
        }

        /// <summary>
        /// Sends over an already connected client and retries the whole exchange, each time with a
        /// new block number, up to five times in total when a reply fails to parse or carries
        /// another operation id. It pauses 500 ms between attempts. Only InvalidDataException is
        /// retried; a receive timeout surfaces as a SocketException and leaves at once.
        /// </summary>
        public virtual CpcaPacket GetUdpResponse(IDictionary<UInt16, Type> i_dictionary, UdpClient i_client)
        {
            if (null == i_client) { throw new ArgumentNullException(); }
            if (Direction.REQUEST != this.TxRx) { throw new InvalidOperationException(); }

            CpcaPacket reply = null;
            int retryCount = 0;
            while (retryCount < MAX_RETRY_COUNT)
            {
                try
                {
                    reply = udpCommunication(i_dictionary, i_client);
                    break;
                }
                catch (InvalidDataException)
                {
                    // There is no pause after the last failed attempt.
                    if (++retryCount < MAX_RETRY_COUNT)
                    {
                        Thread.Sleep(RETRY_WAIT_MILLISECOND);
                    }
                }
            }

            // A null reply is expected when no reply was requested. Otherwise every attempt
            // failed, and the count is reported.
            if (null == reply && this.FlagRequestReply)
            {
                throw new InvalidDataException(retryCount.ToString() + " consecutive failures.");
            }

            return reply;
        }

        /// <summary>
        /// Same retry scheme as the connected-client overload, but each attempt opens its own
        /// UdpClient and sends to the target's CPCA port.
        /// </summary>
        public virtual CpcaPacket GetUdpResponse(IDictionary<UInt16, Type> i_dictionary, IPAddress i_target)
        {
            if (null == i_target) { throw new ArgumentNullException(); }
            if (Direction.REQUEST != this.TxRx) { throw new InvalidOperationException(); }

            CpcaPacket reply = null;
            int retryCount = 0;
            while (retryCount < MAX_RETRY_COUNT)
            {
                try
                {
                    reply = udpCommunication(i_dictionary, i_target);
                }
                catch (InvalidDataException)
                {
                    if (++retryCount < MAX_RETRY_COUNT)
                    {
                        Thread.Sleep(RETRY_WAIT_MILLISECOND);
                    }
                    continue;
                }
                break;
            }

            if (null == reply && this.FlagRequestReply)
            {
                throw new InvalidDataException(retryCount.ToString() + " consecutive failures.");
            }

            return reply;
        }

        /// <summary>
        /// One send-and-receive round: stamps the next block number, encodes, sends, and, when a
        /// reply is requested, reads one datagram, creates the packet type named by its operation
        /// id and decodes it. Returns null when no reply is requested.
        /// </summary>
        private CpcaPacket udpCommunication(IDictionary<UInt16, Type> i_dictionary, UdpClient i_client)
        {
            CpcaPacket reply = null;

            this.BlockNumber = GetNextBlockNumber();
            // Replaces the default timeout for this exchange, and the value is copied to the
            // socket before Send.
            this.ReceiveTimeout = 7500;
            
            byte[] sendByte = this.Encode();
            i_client.Client.ReceiveTimeout = this.ReceiveTimeout;
            i_client.Send(sendByte, sendByte.Length);

            if (true == this.FlagRequestReply)
            {
                IPEndPoint endPoint = null;
                // Blocks until one datagram arrives or the receive timeout expires; endPoint
                // receives the sender.
                byte[] receiveByte = i_client.Receive(ref endPoint);

                reply = CpcaPacketFactory.CreateCpcaPacket(i_dictionary, receiveByte, receiveByte.Length);

                // A reply for another operation throws InvalidDataException, so the caller's loop
                // sends again. The message includes bytes 5 and 7 of both packets, which lie in
                // the operation id and block number fields.
                if (this.OperationId != reply.OperationId)
                {
                    throw new InvalidDataException("OperationId[" + OperationId + "], response.OperationId[" + reply.OperationId + "]" +
                                                ", sendID[" + sendByte[5] + "], sendBlockNumber[" + sendByte[7] + "], receivedID[" + receiveByte[5] + "], receivedBlockNumber[" + receiveByte[7] + "]");
                }

                // Switching to response mode here, before OnBeforeDecode, lets the hook see the
                // reply with its response data object in place.
                reply.TxRx = Direction.RESPONSE;

                // Hook that lets the request prepare the reply object before its bytes are parsed.
                OnBeforeDecode(reply);
                reply.Decode(receiveByte);

                return reply;
            }
            else
            {
                return reply;
            }
        }

        /// <summary>
        /// Same round as the other overload, but on a client created for this attempt and disposed
        /// when it ends, so the reply must arrive on that client's local port.
        /// </summary>
        private CpcaPacket udpCommunication(IDictionary<UInt16, Type> i_dictionary, IPAddress i_target)
        {
            CpcaPacket reply = null;

            using (UdpClient client = new UdpClient(i_target.AddressFamily))
            {
                this.BlockNumber = GetNextBlockNumber();
                this.ReceiveTimeout = 7500;

                client.Client.ReceiveTimeout = this.ReceiveTimeout;

                byte[] sendByte = this.Encode();
                IPEndPoint endPoint = new IPEndPoint(i_target, CPCA_PORT);
                client.Send(sendByte, sendByte.Length, endPoint);

                if (true == this.FlagRequestReply)
                {
                    endPoint = null;
                    byte[] receiveByte = client.Receive(ref endPoint);

                    reply = CpcaPacketFactory.CreateCpcaPacket(i_dictionary, receiveByte, receiveByte.Length);

                    if (this.OperationId != reply.OperationId)
                    {
                        throw new InvalidDataException("OperationId[" + OperationId + "], response.OperationId[" + reply.OperationId + "]" +
                                                        ", sendID[" + sendByte[5] + "], sendBlockNumber[" + sendByte[7] + "], receivedID[" + receiveByte[5] + "], receivedBlockNumber[" + receiveByte[7] + "]");
                    }

                    reply.TxRx = Direction.RESPONSE;

                    OnBeforeDecode(reply);
                    reply.Decode(receiveByte);

                    return reply;
                }
            }

            return reply;
        }

        /// <summary>
        /// Stamps a new block number on this packet only, not on the trail packets, and applies a
        /// 7500 ms receive timeout to the TCP client before the shared stream exchange runs.
        /// </summary>
        public virtual IList<CpcaPacket> GetTcpResponse(IDictionary<UInt16, Type> i_dictionary, TcpClient i_client, params CpcaPacket[] i_trail)
        {
            if (null == i_client) { throw new ArgumentNullException(); }

            this.BlockNumber = GetNextBlockNumber();
            this.ReceiveTimeout = 7500;

            i_client.ReceiveTimeout = this.ReceiveTimeout;

            return getStreamResponse(i_dictionary, new TcpStreamFactory(i_client), i_trail);
        }

		/// <summary>
		/// Writes this packet and then every trail packet to the stream; when a reply is requested,
		/// it reads until the last reply has been parsed. Returns null when no reply is requested,
		/// otherwise the replies in arrival order.
		/// </summary>
		private IList<CpcaPacket> getStreamResponse(IDictionary<UInt16, Type> i_dictionary, StreamFactory i_factory, params CpcaPacket[] i_trail)
		{
			if (Direction.REQUEST != TxRx) { throw new InvalidOperationException(); }

			verifyTrail(i_trail);
			Stream stream = i_factory.GetStream();

			//request
			byte[] sendByte = this.Encode();
			stream.Write(sendByte, 0x00, sendByte.Length);

			foreach (CpcaPacket packet in i_trail)
			{
				sendByte = packet.Encode();
				stream.Write(sendByte, 0x00, sendByte.Length);
			}

			//response
			IList<CpcaPacket> replyList = null;

			if (this.FlagRequestReply)
			{
				CpcaPacket reply = null;
				replyList = new List<CpcaPacket>();
				bool flagContinue = true;
				byte[] buffer = new byte[CPCA_PACKET_MAX_SIZE];
				byte[] receiveByte = new byte[0x00];
				// Keeps reading while the last parsed header was marked reply-and-continue or
				// unparsed bytes remain. flagContinue starts true, so at least one read happens.
				while (flagContinue | (receiveByte.Length != 0))
				{
					int receiveSize = stream.Read(buffer, 0x00, CPCA_PACKET_MAX_SIZE);
					// A zero-byte read means the peer closed the stream before the replies were
					// complete.
					if (0 == receiveSize) { throw new IOException(); }

					receiveByte = concat(receiveByte, buffer, receiveSize);

					// Parses as many complete packets as the buffered bytes hold; a partial packet
					// stays buffered for the next read.
					while (CPCA_HEADER_SIZE <= receiveByte.Length)
					{
						// Bytes 8 and 9 hold the data length, after signature, version, flag,
						// operation id and block number, high byte first. Swapping them suits
						// BitConverter on a little-endian host: 0x00, 0x10 gives 16, so the packet
						// is 36 bytes.
						int packetSize = CPCA_HEADER_SIZE + BitConverter.ToUInt16(new byte[] { receiveByte[0x09], receiveByte[0x08] }, 0x00);
						// Byte 3 is the flag byte. Only the exact value 0x03, reply plus continue,
						// marks more replies to come.
						flagContinue = (0x03 == receiveByte[0x03]);

						if (receiveByte.Length < packetSize) { break; }

						// The factory decodes only this packet's header, to pick the reply type by
						// operation id.
						reply = CpcaPacketFactory.CreateCpcaPacket(i_dictionary, receiveByte, packetSize);

						if (OperationId != reply.OperationId)
						{
							throw new InvalidDataException();
						}

						reply.TxRx = Direction.RESPONSE;

						OnBeforeDecode(reply);
						// Decodes from offset 0 of the buffered bytes, where this packet begins;
						// any following packet's bytes are left alone.
						int receiveSizeOfReply = reply.Decode(receiveByte);

						if (packetSize < receiveSizeOfReply)
						{
							throw new InvalidDataException();
						}
						replyList.Add(reply);

						// Drops the parsed packet, leaving any following bytes at the front for
						// the next pass.
						receiveByte = tail(receiveByte, packetSize);
					}
				}
			}

			return replyList;
		}

        /// <summary>
        /// Copies everything from i_startIndex to the end; a start equal to the length yields an
        /// empty array.
        /// </summary>
        private static byte[] tail(byte[] i_array, int i_startIndex)
        {
            int tailSize = i_array.Length - i_startIndex;

            byte[] tailArray = new byte[tailSize];
            Array.Copy(i_array, i_startIndex, tailArray, 0x00, tailSize);

            return tailArray;
        }

        /// <summary>
        /// Returns a new array holding i_left followed by the first i_rightLength bytes of i_right;
        /// neither input is changed.
        /// </summary>
        private static byte[] concat(byte[] i_left, byte[] i_right, int i_rightLength)
        {
            byte[] buffer = new byte[i_left.Length + i_rightLength];

            i_left.CopyTo(buffer, 0x00);
            Array.Copy(i_right, 0x00, buffer, i_left.Length, i_rightLength);

            return buffer;
        }

        /// <summary>
        /// A trail is allowed only when this packet is marked continue. Every trail packet but the
        /// last must be marked continue, the last must not be, and all must share this packet's
        /// operation id. For three trail packets, the continue flags must read true, true, false.
        /// </summary>
        private void verifyTrail(CpcaPacket[] i_trail)
        {
            //validate trail
            if (null != i_trail && 0 != i_trail.Length)
            {
                if (false == this.FlagContinue) { throw new ArgumentException(); }

                for (int i = 0; i < i_trail.Length; i++)
                {
                    bool end = ((i_trail.Length) == (i + 1));
                    if (i_trail[i].FlagContinue == end)
                    {
                        throw new ArgumentException();
                    }
                    if (this.OperationId != i_trail[i].OperationId)
                    {
                        throw new ArgumentException();
                    }
                }
            }
        }

        /// <summary>
        /// Opens a connection to the given port, runs the exchange on it, and closes it afterwards,
        /// also when the exchange throws.
        /// </summary>
        public virtual IList<CpcaPacket> GetTcpResponse(IDictionary<UInt16, Type> i_dictionary, IPAddress i_target, int i_port, params CpcaPacket[] i_trail)
        {
            if (null == i_target) { throw new ArgumentNullException(); }

            IList<CpcaPacket> reply = null;
            using (TcpClient client = BindByTcp(i_target, i_port))
            {
                reply = GetTcpResponse(i_dictionary, client, i_trail);
            }

            return reply;
        }

        /// <summary>
        /// Uses the plain CPCA port 47545.
        /// </summary>
        public virtual IList<CpcaPacket> GetTcpResponse(IDictionary<UInt16, Type> i_dictionary, IPAddress i_target, params CpcaPacket[] i_trail)
        {
            return GetTcpResponse(i_dictionary, i_target, CPCA_PORT, i_trail);
        }

        /// <summary>
        /// Same as the TCP overload, but the stream comes from SslStreamFactory with the given
        /// certificate verifier.
        /// </summary>
        public virtual IList<CpcaPacket> GetSslResponse(IDictionary<UInt16, Type> i_dictionary, TcpClient i_client, SslCertificateVerifier i_verifier, params CpcaPacket[] i_trail)
        {
            if (null == i_client) { throw new ArgumentNullException(); }

            this.BlockNumber = GetNextBlockNumber();
            this.ReceiveTimeout = 7500;

            i_client.ReceiveTimeout = this.ReceiveTimeout;

            return getStreamResponse(i_dictionary, new SslStreamFactory(i_client, i_verifier), i_trail);
        }

        public virtual IList<CpcaPacket> GetSslResponse(IDictionary<UInt16, Type> i_dictionary, IPAddress i_target, int i_port, SslCertificateVerifier i_verifier, params CpcaPacket[] i_trail)
        {
            if (null == i_target) { throw new ArgumentNullException(); }

            IList<CpcaPacket> reply = null;
            using (TcpClient client = BindByTcp(i_target, i_port))
            {
                reply = GetSslResponse(i_dictionary, client, i_verifier, i_trail);
            }
            
            return reply;
        }

        /// <summary>
        /// Uses the SSL port 47547.
        /// </summary>
        public virtual IList<CpcaPacket> GetSslResponse(IDictionary<UInt16, Type> i_dictionary, IPAddress i_target, SslCertificateVerifier i_verifier, params CpcaPacket[] i_trail)
        {
            return GetSslResponse(i_dictionary, i_target, CPCA_SSL_PORT, i_verifier, i_trail);
        }

        /// <summary>
        /// Sends a Get2 request over UDP for object handle 101, attribute 0x0415, and scans the
        /// returned endpoint families. Among entries with Interface 1, it returns the Support value
        /// of the first protocol with id 101. Returns false when the status code is not 1 or no
        /// such protocol is listed.
        /// </summary>
        public virtual bool SslCheck(IPAddress i_target)
        {
            bool flagSsl = false;

            //Get - EndpointFamiliesSupported
            CpcaGet2 question = new CpcaGet2();
            question.AddObjectHandle(101u);
            question.AddAttributeId(0x0415);

            CpcaGet2 reply = question.GetUdpResponse(CpcaIdTypeMap.OperationMap, i_target) as CpcaGet2;
            if (1 == reply.StatusCode)
            {
                CpcaAtt01045_EndPointFamiliesSupported response = (CpcaAtt01045_EndPointFamiliesSupported)reply.ToDictionary(CpcaIdTypeMap.AttributeMap)[101u][(ushort)0x0415];
                for (int i = 0; i < response.Count; i++)
                {
                    if (1 == response[i].Interface)
                    {
                        bool notFound = true;

                        foreach (BTO.CpcaStructUnsignedShortSupport protocol in response[i].UnsignedShortSupportList.Value)
                        {
                            if (101 == protocol.Id)
                            {
                                flagSsl = protocol.Support;
                                notFound = false;
                                break;
                            }
                        }
                        // Stops at the first interface entry that listed protocol 101; otherwise
                        // later entries are searched.
                        if (false == notFound) { break; }
                    }
                }
            }

            return flagSsl;
        }

        /// <summary>
        /// Uses SSL over TCP and returns the first reply when the target reports support; otherwise
        /// it falls back to the UDP exchange with retries. The check itself is an extra UDP round
        /// trip on every call.
        /// </summary>
        public virtual CpcaPacket GetUdpSslResponse(IDictionary<UInt16, Type> i_dictionary, IPAddress i_target)
        {
            CpcaPacket retval = null;

            if (true == this.SslCheck(i_target))
            {
                retval = this.GetSslResponse(i_dictionary,
                                                i_target,
                                                SslCertificateVerifier.SimpleDeviceVerifier)[0];
            }
            else
            {
                retval = this.GetUdpResponse(i_dictionary, i_target);
            }

            return retval;
        }

        protected virtual void OnHeaderDecoded()
        {
        }

        protected virtual void OnPacketDecoded()
        {
        }

        protected virtual void OnBeforeDecode(CpcaPacket i_rxPacket)
        {
        }

        /// <summary>
        /// Increments the shared counter under the lock and returns the new value. The first number
        /// handed out is 1, and the cast wraps 65535 + 1 to 0.
        /// </summary>
        protected UInt16 GetNextBlockNumber()
        {
            UInt16 newBlockNumber = 0;
            lock (m_syncBlockNumber)
            {
                newBlockNumber = m_blockNumber = (UInt16)(m_blockNumber + 1);
            }
            return newBlockNumber;
        }

        #region properties

        #region mode

        /// <summary>
        /// Acts only when the direction actually changes: SetPacketMode runs first, then FlagReply
        /// becomes true for RESPONSE and false for REQUEST. Assigning the current value does
        /// nothing.
        /// </summary>
        public Direction TxRx
        {
            set
            {
                if (m_mode != value)
                {
                    m_mode = value;
                    SetPacketMode();

                    this.FlagReply = (Direction.RESPONSE == m_mode);
                }
            }
            get
            {
                return m_mode;
            }
        }

        #endregion

        #region CPCA

        public CpcaObject Data
        {
            set
            {
                m_data = value;
            }
            get
            {
                return m_data;
            }
        }

        public UInt16 OperationId
        {
            protected set
            {
                m_header.OperationId = value;
            }
            get
            {
                return m_header.OperationId;
            }
        }


        public UInt16 BlockNumber
        {
            set
            {
                m_header.BlockNumber = value;
            }
            get
            {
                return m_header.BlockNumber;
            }
        }

        /// <summary>
        /// Encode replaces whatever is set here with the size of the encoded data.
        /// </summary>
        public UInt16 DataLength
        {
            set
            {
                m_header.DataLength = value;
            }
            get
            {
                return m_header.DataLength;
            }
        }

        public UInt32 UserId
        {
            set
            {
                m_header.UserId = value;
            }
            get
            {
                return m_header.UserId;
            }
        }

        public UInt32 Password
        {
            set
            {
                m_header.Password = value;
            }
            get
            {
                return m_header.Password;
            }
        }

        public UInt16 StatusCode
        {
            set
            {
                m_header.StatusCode = value;
            }
            get
            {
                return m_header.StatusCode;
            }
        }

        /// <summary>
        /// Shares storage with StatusCode as its high byte, so setting it also rewrites the status
        /// code.
        /// </summary>
        public Byte ChannelNumber
        {
            set
            {
                m_header.ChannelNumber = value;
            }
            get
            {
                return m_header.ChannelNumber;
            }
        }

        public bool FlagReply
        {
            set
            {
                m_header.FlagReply = value;
            }
            get
            {
                return m_header.FlagReply;
            }
        }

        public bool FlagContinue
        {
            set
            {
                m_header.FlagContinue = value;
            }
            get
            {
                return m_header.FlagContinue;
            }
        }

        public bool FlagRequestReply
        {
            set
            {
                m_header.FlagRequestReply = value;
            }
            get
            {
                return m_header.FlagRequestReply;
            }
        }

        public bool FlagMultiChannel
        {
            set
            {
                m_header.FlagMultiChannel = value;
            }
            get
            {
                return m_header.FlagMultiChannel;
            }
        }

        #endregion


        #region control

        /// <summary>
        /// Only the send methods apply this to a socket, and each of them sets it to 7500 first, so
        /// a value assigned beforehand is replaced.
        /// </summary>
        public int ReceiveTimeout
        {
            set
            {
                m_rxTimeout = value;
            }
            get
            {
                return m_rxTimeout;
            }
        }

        #endregion

        #endregion
    }
}
