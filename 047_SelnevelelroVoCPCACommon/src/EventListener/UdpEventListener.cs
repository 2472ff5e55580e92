using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Selnevel.elroVo.CPCA.Common.EventListener
{
    /// <summary>
    /// Listens on one UDP port of one address family for the events devices send, and passes
    /// each datagram, with its sender, to every subscribed observer.
    /// </summary>
    public class UdpEventListener : IDisposable
    {
        private readonly AddressFamily m_family;
        private readonly int m_port;
        private readonly List<IEventObserver> m_observers = new List<IEventObserver>();
        private readonly object m_sync = new object();
        private UdpClient m_client;
        private Thread m_thread;

        public UdpEventListener(AddressFamily i_family, int i_port)
        {
            m_family = i_family;
            m_port = i_port;
        }

        /// <summary>
        /// Adds an observer; it is notified of the events received from now on.
        /// </summary>
        public void Subscribe(IEventObserver i_observer)
        {
            if (null == i_observer)
            {
                throw new ArgumentNullException();
            }
            lock (m_sync)
            {
                if (!m_observers.Contains(i_observer))
                {
                    m_observers.Add(i_observer);
                }
            }
        }

        /// <summary>
        /// Binds the port (any address of the family) and starts receiving on a background
        /// thread. A port that cannot be bound throws SocketException. Does nothing when started.
        /// </summary>
        public void Start()
        {
            lock (m_sync)
            {
                if (null != m_client)
                {
                    return;
                }
                IPAddress any = (AddressFamily.InterNetworkV6 == m_family) ? IPAddress.IPv6Any : IPAddress.Any;
                m_client = new UdpClient(new IPEndPoint(any, m_port));
                m_thread = new Thread(receive);
                m_thread.IsBackground = true;
                m_thread.Start(m_client);
            }
        }

        /// <summary>
        /// Closes the port and waits for the receiving thread to end. Does nothing when stopped.
        /// </summary>
        public void Stop()
        {
            Thread thread;
            lock (m_sync)
            {
                if (null == m_client)
                {
                    return;
                }
                m_client.Close();
                m_client = null;
                thread = m_thread;
                m_thread = null;
            }
            if (Thread.CurrentThread != thread)
            {
                thread.Join();
            }
        }

        public void Dispose()
        {
            Stop();
        }

        /// <summary>
        /// Receives until the client is closed. Observers handle their own errors.
        /// </summary>
        private void receive(object i_client)
        {
            UdpClient client = (UdpClient)i_client;
            while (true)
            {
                IPEndPoint source = null;
                byte[] data;
                try
                {
                    data = client.Receive(ref source);
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                catch (SocketException)
                {
                    lock (m_sync)
                    {
                        if (client != m_client)
                        {
                            return;
                        }
                    }
                    continue;
                }

                IEventObserver[] observers;
                lock (m_sync)
                {
                    observers = m_observers.ToArray();
                }
                foreach (IEventObserver observer in observers)
                {
                    observer.EventReceived(source, data);
                }
            }
        }
    }
}
