/*
 * Callback contract through which received event bytes are delivered together with the sender's
 * network endpoint.
 */
using System.Net;

namespace Selnevel.elroVo.CPCA.Common.EventListener
{
    public interface IEventObserver
    {
        void EventReceived(IPEndPoint i_source, byte[] i_data);
    }
}
