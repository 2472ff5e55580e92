/*
 * Internal contract for supplying a Stream on request through GetStream.
 */
using System.IO;

namespace Selnevel.elroVo.CPCA.Common.Packet
{
    internal interface StreamFactory
    {
        Stream GetStream();
    }
}
