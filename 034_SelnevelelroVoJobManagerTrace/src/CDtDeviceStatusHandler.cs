/*
 * Queries a network device over SNMPv1 by building GetRequest messages byte by byte in BER,
 * sending them by UDP to port 161, and decoding the GetResponse into one value per requested OID.
 * The public methods choose the OIDs and community name and hand the values to toDeviceStatus or
 * turn them into text. get encodes the request with the encode helpers, which build each TLV from
 * the inside out, then keeps receiving until readResponse accepts a datagram. The read helpers
 * share one position cursor that only moves forward through the buffer. The only shared state is
 * s_requestId, which is incremented atomically so concurrent calls get distinct request IDs.
 */
namespace Selnevel.elroVo.JobManager.Trace
{
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Net.Sockets;
    using System.Reflection;
    using System.Text;

    /// <summary>
    /// デバイスの状態と製品名を、SNMP (v1) の標準MIB (Host Resources MIB, RFC 2790 / Printer MIB, RFC 3805) で取得します。
    /// デバイス監視 (CDtDeviceMonitor) とジョブトレーサー (CDtJobTracerBase) が使います。
    /// </summary>
    public static class CDtDeviceStatusHandler
    {
        #region 定数

        /// <summary>
        /// SNMPのポート番号
        /// </summary>
        private const int SNMP_PORT = 161;

        /// <summary>
        /// 応答の待ち時間 (5[sec])
        /// </summary>
        private const int RECEIVE_TIMEOUT = 5000;

        /// <summary>
        /// デスクトップデバイスのSNMPコミュニティ名
        /// </summary>
        private const string DESKTOP_DEVICE_COMMUNITY_NAME = "public";

        /// <summary>
        /// hrDeviceStatus.1 (unknown(1), running(2), warning(3), testing(4), down(5))
        /// </summary>
        private static readonly int[] OID_HR_DEVICE_STATUS = { 1, 3, 6, 1, 2, 1, 25, 3, 2, 1, 5, 1 };

        /// <summary>
        /// hrPrinterDetectedErrorState.1 (先頭バイトのビット1 (0x02) が offline)
        /// </summary>
        private static readonly int[] OID_HR_PRINTER_DETECTED_ERROR_STATE = { 1, 3, 6, 1, 2, 1, 25, 3, 5, 1, 2, 1 };

        /// <summary>
        /// hrDeviceDescr.1 (デバイスの製品名)
        /// </summary>
        private static readonly int[] OID_HR_DEVICE_DESCR = { 1, 3, 6, 1, 2, 1, 25, 3, 2, 1, 3, 1 };

        #endregion

        #region 変数

        /// <summary>
        /// 要求ID
        /// </summary>
        private static int s_requestId;

        #endregion

        #region メソッド

        /// <summary>
        /// デスクトップデバイスの状態を取得します。
        /// </summary>
        /// <param name="i_ipAddress">デバイスのIPアドレス</param>
        /// <returns>デバイスの状態</returns>
        /// <exception cref="SocketException">デバイスと通信できない場合</exception>
        public static DtDeviceStatus GetDeviceStatus(IPAddress i_ipAddress)
        {
            // Socket errors, including the receive timeout, reach the caller here, whereas
            // GetDeviceStatusStandardMIB turns them into Impossible.
            return toDeviceStatus(get(i_ipAddress, DESKTOP_DEVICE_COMMUNITY_NAME, OID_HR_DEVICE_STATUS, OID_HR_PRINTER_DETECTED_ERROR_STATE));
        }

        /// <summary>
        /// 標準MIB対応デバイスの状態を取得します。通信できない場合は Impossible を返します。
        /// </summary>
        /// <param name="i_ipAddress">デバイスのIPアドレス</param>
        /// <param name="i_communityName">SNMPコミュニティ名</param>
        /// <returns>デバイスの状態</returns>
        public static DtDeviceStatus GetDeviceStatusStandardMIB(IPAddress i_ipAddress, string i_communityName)
        {
            try
            {
                return toDeviceStatus(get(i_ipAddress, i_communityName, OID_HR_DEVICE_STATUS, OID_HR_PRINTER_DETECTED_ERROR_STATE));
            }
            catch (SocketException e)
            {
                // Only SocketException is caught; a malformed response that makes the parser throw
                // still reaches the caller.
                CDtTracerConstants.Logger.LogErrorException(e);
                return DtDeviceStatus.Impossible;
            }
        }

        /// <summary>
        /// デバイスの製品名を取得します。
        /// </summary>
        /// <param name="i_ipAddress">デバイスのIPアドレス</param>
        /// <returns>製品名 (デバイスが返さない場合はnull)</returns>
        /// <exception cref="SocketException">デバイスと通信できない場合</exception>
        public static string GetDeviceProductName(string i_ipAddress)
        {
            // IPAddress.Parse throws FormatException for a malformed address string, and this
            // method does not catch it.
            IList<object> values = get(IPAddress.Parse(i_ipAddress), DESKTOP_DEVICE_COMMUNITY_NAME, OID_HR_DEVICE_DESCR);
            // The value is null when the device reports an error status or returns a type other
            // than OCTET STRING.
            byte[] descr = values[0] as byte[];
            // Trailing NUL characters are removed from the decoded text.
            return (descr != null) ? Encoding.UTF8.GetString(descr).TrimEnd('\0') : null;
        }

        /// <summary>
        /// hrDeviceStatus と hrPrinterDetectedErrorState からデバイスの状態を決めます。
        /// </summary>
        /// <param name="i_values">取得した値 (hrDeviceStatus, hrPrinterDetectedErrorState)</param>
        /// <returns>デバイスの状態</returns>
        private static DtDeviceStatus toDeviceStatus(IList<object> i_values)
        {
            // The offline bit is checked before hrDeviceStatus, so it takes priority: errorState
            // {0x02} with status 2 (running) still yields Offline.
            byte[] errorState = i_values[1] as byte[];
            if (errorState != null && errorState.Length > 0 && (errorState[0] & 0x02) != 0)
            {
                return DtDeviceStatus.Offline;
            }

            // Covers null from an error response and any non-INTEGER value.
            if (!(i_values[0] is long))
            {
                return DtDeviceStatus.Impossible;
            }

            // running(2) maps to Printable and testing(4) to Offline; unknown(1) and out-of-range
            // values fall to Impossible.
            switch ((long)i_values[0])
            {
                case 2:
                    return DtDeviceStatus.Printable;
                case 3:
                    return DtDeviceStatus.Warning;
                case 4:
                    return DtDeviceStatus.Offline;
                case 5:
                    return DtDeviceStatus.Error;
                default:
                    return DtDeviceStatus.Impossible;
            }
        }

        /// <summary>
        /// SNMP GetRequest を送り、各OIDの値を返します (INTEGER は long、OCTET STRING は byte[]、それ以外は null)。
        /// </summary>
        /// <param name="i_ipAddress">デバイスのIPアドレス</param>
        /// <param name="i_communityName">SNMPコミュニティ名</param>
        /// <param name="i_oids">取得するOID</param>
        /// <returns>OIDごとの値</returns>
        private static IList<object> get(IPAddress i_ipAddress, string i_communityName, params int[][] i_oids)
        {
            CDtTracerConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                "i_ipAddress=[{0}]", i_ipAddress);

            // Created outside the try so that the finally block can log a count even when an
            // exception escapes.
            IList<object> values = new List<object>();
            try
            {
                // Increment wraps from int.MaxValue to int.MinValue, and the mask keeps the ID
                // non-negative as encodeInteger requires; int.MinValue & 0x7FFFFFFF gives 0.
                int requestId = System.Threading.Interlocked.Increment(ref s_requestId) & 0x7FFFFFFF;

                List<byte> bindings = new List<byte>();
                foreach (int[] oid in i_oids)
                {
                    List<byte> binding = encodeOid(oid);
                    // Each varbind is SEQUENCE { OID, NULL }, and 05 00 is the empty NULL value
                    // that a GetRequest carries.
                    binding.AddRange(new byte[] { 0x05, 0x00 });
                    bindings.AddRange(encode(0x30, binding));
                }

                // PDU fields in order: request-id, error-status 0, error-index 0, then the varbind
                // list.
                List<byte> pdu = encodeInteger(requestId);
                pdu.AddRange(encodeInteger(0));
                pdu.AddRange(encodeInteger(0));
                pdu.AddRange(encode(0x30, bindings));

                // Version 0 denotes SNMPv1.
                List<byte> message = encodeInteger(0);
                // A null community is sent as empty, and Encoding.ASCII replaces non-ASCII
                // characters with '?'.
                message.AddRange(encode(0x04, new List<byte>(Encoding.ASCII.GetBytes(i_communityName ?? string.Empty))));
                // 0xA0 is the GetRequest PDU tag, and the outer SEQUENCE wraps the whole message.
                message.AddRange(encode(0xA0, pdu));
                byte[] request = encode(0x30, message).ToArray();

                byte[] response;
                // Using the target's address family lets IPv6 addresses work as well as IPv4.
                using (UdpClient client = new UdpClient(i_ipAddress.AddressFamily))
                {
                    // Receive throws SocketException if nothing arrives within 5 seconds.
                    client.Client.ReceiveTimeout = RECEIVE_TIMEOUT;
                    IPEndPoint endPoint = new IPEndPoint(i_ipAddress, SNMP_PORT);
                    client.Send(request, request.Length, endPoint);
                    // Datagrams that are not a GetResponse with this request ID are discarded.
                    // Each Receive restarts the 5-second timeout, so stray packets can extend the
                    // total wait.
                    do
                    {
                        response = client.Receive(ref endPoint);
                    }
                    while (readResponse(response, requestId, i_oids.Length, values) == false);
                }

                return values;
            }
            finally
            {
                CDtTracerConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "ValueCount=[{0}]", values.Count);
            }
        }

        /// <summary>
        /// GetResponse を読み、要求IDが一致すれば値を o_values に入れます。
        /// </summary>
        /// <param name="i_response">受信データ</param>
        /// <param name="i_requestId">要求ID</param>
        /// <param name="i_count">OIDの数</param>
        /// <param name="o_values">OIDごとの値 (エラー応答の場合はすべて null)</param>
        /// <returns>true: 要求への応答、false: 別の応答</returns>
        private static bool readResponse(byte[] i_response, int i_requestId, int i_count, IList<object> o_values)
        {
            // Parsing starts at the outer Message SEQUENCE; its end bounds the varbind loop below.
            int position = 0;
            byte tag;
            int end = readHeader(i_response, ref position, out tag);
            // Skips the version and then the community string.
            readValue(i_response, ref position);
            readValue(i_response, ref position);
            readHeader(i_response, ref position, out tag);
            // readValue boxes a long, and a boxed long never equals a boxed int, so the ID is
            // converted to long before Equals.
            if (tag != 0xA2 || !Convert.ToInt64(i_requestId).Equals(readValue(i_response, ref position)))
            {
                return false;
            }

            // A non-zero error-status still returns true, so the caller stops waiting, but every
            // value becomes null.
            bool isError = !((long)0).Equals(readValue(i_response, ref position));
            // Skips error-index and then enters the varbind list SEQUENCE.
            readValue(i_response, ref position);
            readHeader(i_response, ref position, out tag);
            for (int index = 0; index < i_count; index++)
            {
                object value = null;
                // If the response holds fewer bindings than requested, the rest are null, so
                // o_values always gains exactly i_count entries.
                if (!isError && position < end)
                {
                    // Steps into the varbind SEQUENCE, skips its OID, and reads the value.
                    readHeader(i_response, ref position, out tag);
                    readValue(i_response, ref position);
                    value = readValue(i_response, ref position);
                }
                o_values.Add(value);
            }

            return true;
        }

        /// <summary>
        /// TLVのタグと長さを読み、内容の終わりの位置を返します。
        /// </summary>
        private static int readHeader(byte[] i_data, ref int io_position, out byte o_tag)
        {
            o_tag = i_data[io_position++];
            int length = readLength(i_data, ref io_position);
            // Returns an absolute end index while leaving the cursor at the start of the contents,
            // so callers can descend into constructed types.
            return io_position + length;
        }

        /// <summary>
        /// BERの長さを読みます。
        /// </summary>
        private static int readLength(byte[] i_data, ref int io_position)
        {
            int length = i_data[io_position++];
            // Long form: the low 7 bits give the number of big-endian length bytes that follow;
            // 0x82 0x01 0x2C gives 300.
            if ((length & 0x80) != 0)
            {
                int count = length & 0x7F;
                length = 0;
                for (int index = 0; index < count; index++)
                {
                    length = (length << 8) | i_data[io_position++];
                }
            }
            return length;
        }

        /// <summary>
        /// TLVを1つ読み、INTEGER は long、OCTET STRING は byte[]、それ以外は null を返します。
        /// </summary>
        private static object readValue(byte[] i_data, ref int io_position)
        {
            byte tag;
            int end = readHeader(i_data, ref io_position, out tag);
            int start = io_position;
            // The cursor jumps past the contents, so the caller continues at the next sibling
            // whatever the tag.
            io_position = end;
            if (tag == 0x02)
            {
                // Starting from -1 when the first byte's high bit is set sign-extends the
                // two's-complement value: 0x80 gives (-1 << 8) | 0x80 = -128. Empty contents give
                // 0.
                long value = (end > start && (i_data[start] & 0x80) != 0) ? -1 : 0;
                for (int index = start; index < end; index++)
                {
                    value = (value << 8) | i_data[index];
                }
                return value;
            }
            if (tag == 0x04)
            {
                byte[] value = new byte[end - start];
                Array.Copy(i_data, start, value, 0, value.Length);
                return value;
            }
            // Other tags, such as NULL or application types, yield null.
            return null;
        }

        /// <summary>
        /// タグと長さを付けます。
        /// </summary>
        private static List<byte> encode(byte i_tag, List<byte> i_contents)
        {
            List<byte> result = new List<byte>();
            result.Add(i_tag);
            int length = i_contents.Count;
            // Short-form length for contents under 128 bytes.
            if (length < 0x80)
            {
                result.Add((byte)length);
            }
            else
            {
                List<byte> lengthBytes = new List<byte>();
                // Long form: 300 becomes bytes {0x01, 0x2C}, preceded by 0x82.
                for (; length > 0; length >>= 8)
                {
                    lengthBytes.Insert(0, (byte)(length & 0xFF));
                }
                result.Add((byte)(0x80 | lengthBytes.Count));
                result.AddRange(lengthBytes);
            }
            result.AddRange(i_contents);
            return result;
        }

        /// <summary>
        /// 0以上の INTEGER を符号化します。
        /// </summary>
        private static List<byte> encodeInteger(int i_value)
        {
            List<byte> contents = new List<byte>();
            // do-while emits at least one byte, so 0 encodes as 02 01 00.
            do
            {
                contents.Insert(0, (byte)(i_value & 0xFF));
                i_value >>= 8;
            }
            while (i_value > 0);
            // A leading 0x00 keeps a positive value from reading as negative: 200 encodes as 00
            // C8.
            if ((contents[0] & 0x80) != 0)
            {
                contents.Insert(0, 0x00);
            }
            return encode(0x02, contents);
        }

        /// <summary>
        /// OBJECT IDENTIFIER を符号化します。
        /// </summary>
        private static List<byte> encodeOid(int[] i_oid)
        {
            List<byte> contents = new List<byte>();
            // The first two arcs are packed as 40 * first + second: 1.3 becomes 43 (0x2B).
            contents.Add((byte)(i_oid[0] * 40 + i_oid[1]));
            for (int index = 2; index < i_oid.Length; index++)
            {
                int value = i_oid[index];
                List<byte> part = new List<byte>();
                part.Add((byte)(value & 0x7F));
                // Base-128 with the high bit set on every byte but the last: arc 200 becomes 0x81
                // 0x48.
                for (value >>= 7; value > 0; value >>= 7)
                {
                    part.Insert(0, (byte)(0x80 | (value & 0x7F)));
                }
                contents.AddRange(part);
            }
            return encode(0x06, contents);
        }

        #endregion
    }
}
