using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Selnevel.elroVo.CPCA.Common;
using Selnevel.elroVo.CPCA.Common.Attribute;
using Selnevel.elroVo.CPCA.Common.Data;
using Selnevel.elroVo.CPCA.Common.Packet;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// The device protocol (CPCA): a Get2 request as sent to a device, a device's Get2 and
    /// ListObjects2 replies read back, and a TCP exchange with a device that hangs up.
    /// </summary>
    public class CpcaProtocolTest
    {
        [Fact]
        public void Get2RequestIsEncodedWithHeaderAndCountedLists()
        {
            CpcaGet2 request = new CpcaGet2();
            request.AddObjectHandle(0x65u);
            request.AddAttributeId(CpcaAtt00004_JobName.ID);

            byte[] expected =
            {
                0xCD, 0xCA, 0x10, 0x04, 0x00, 0x66, 0x00, 0x00, 0x00, 0x0E,
                0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                0x00, 0x00, 0x00, 0x00, 0x00, 0x01, 0x00, 0x00, 0x00, 0x65, 0x00, 0x01, 0x00, 0x04,
            };
            Assert.Equal(expected, request.Encode());
        }

        [Fact]
        public void Get2ReplyIsReadIntoAttributesByObjectAndId()
        {
            byte[] reply =
            {
                0xCD, 0xCA, 0x10, 0x01, 0x00, 0x66, 0x00, 0x01, 0x00, 0x12,
                0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x01,
                0x00, 0x01, 0x00, 0x00, 0x00, 0x65, 0x00, 0x01,
                0x00, 0x04, 0x00, 0x06, 0x00, 0x11, 0x03, (byte)'A', (byte)'B', (byte)'C',
            };

            CpcaPacket packet = CpcaPacketFactory.CreateCpcaPacket(CpcaIdTypeMap.OperationMap, reply, reply.Length);
            Assert.Equal(reply.Length, packet.Decode(reply));

            IDictionary<uint, IDictionary<ushort, CpcaAttribute>> attributes = ((CpcaGet2)packet).ToDictionary(CpcaIdTypeMap.AttributeMap);
            Assert.Equal((ushort)CpcaID.StatusCode.OK, packet.StatusCode);
            Assert.Equal("ABC", ((CpcaAtt00004_JobName)attributes[0x65u][CpcaAtt00004_JobName.ID]).Text);
        }

        [Fact]
        public void ListOperationDataHasNoElementCount()
        {
            CpcaList8 list = new CpcaList8(typeof(CpcaUnsignedShort));
            list.Add(new CpcaUnsignedShort(0x0102));
            Assert.Equal(new byte[] { 0x01, 0x01, 0x02 }, list.Encode());

            list.IsForListOpe = true;
            Assert.Equal(2, list.Decode(new byte[] { 0x00, 0x07, 0x00, 0x08 }, 2));
            Assert.Equal((ushort)8, ((CpcaUnsignedShort)list[0]).Value);
        }

        [Fact]
        public void ReplyShorterThanItsHeaderClaimsIsRejected()
        {
            byte[] reply = { 0xCD, 0xCA, 0x10, 0x01, 0x00, 0x66, 0x00, 0x01, 0x00, 0x12, 0, 0, 0, 0, 0, 0, 0, 0, 0, 1, 0x00 };
            CpcaPacket packet = CpcaPacketFactory.CreateCpcaPacket(CpcaIdTypeMap.OperationMap, reply, reply.Length);
            Assert.Throws<System.IO.InvalidDataException>(() => packet.Decode(reply));
        }

        [Fact]
        public void ListObjects2ReplyWithoutBodyHasNoHandles()
        {
            byte[] reply = { 0xCD, 0xCA, 0x10, 0x01, 0x00, 0x72, 0x00, 0x01, 0x00, 0x00, 0, 0, 0, 0, 0, 0, 0, 0, 0x00, 0x07 };

            CpcaPacket packet = CpcaPacketFactory.CreateCpcaPacket(CpcaIdTypeMap.OperationMap, reply, reply.Length);
            Assert.Equal(reply.Length, packet.Decode(reply));
            Assert.Empty(((CpcaListObjects2)packet).ToObjectHandleList());
        }

        [Fact]
        public void TcpPeerThatHangsUpWithoutReplyingFailsTheRequest()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                Task<IList<CpcaPacket>> request = Task.Run(() => new CpcaEcho().GetTcpResponse(CpcaIdTypeMap.OperationMap, IPAddress.Loopback, port));
                // The device accepts and closes its side at once, sending no reply.
                using (TcpClient peer = listener.AcceptTcpClient())
                {
                    peer.Client.Shutdown(SocketShutdown.Send);
                    Assert.True(Task.WaitAny(new Task[] { request }, 5000) == 0, "the request never returned");
                }
                Assert.IsType<IOException>(request.Exception?.InnerException);
            }
            finally
            {
                listener.Stop();
            }
        }
    }
}
