/*
 * Subscribes to and unsubscribes from device event notifications over UDP, and receives those
 * notifications on two local UDP listeners: IPv4 on port 62215 and IPv6 on port 62216. A single
 * lazily created instance owns the listeners. SubscribeListener starts them on first use and
 * attaches the observer to both. The static SetEvent and RemoveEvent each build a notification
 * profile and send it as a set-list request, then check the device's status code. The profile
 * holds the event IDs to report, the local address and listener port to report to, the text method
 * and a four-minute period. SetEvent makes up to three attempts on socket failure, while
 * RemoveEvent makes one; Dispose stops and releases both listeners.
 */
using Selnevel.elroVo.CPCA.Common;
using Selnevel.elroVo.CPCA.Common.Attribute;
using Selnevel.elroVo.CPCA.Common.EventListener;
using Selnevel.elroVo.CPCA.Common.Packet;
using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;

namespace Selnevel.elroVo.JobManager.Trace
{
    /// <summary>
    /// Class that manages elroVo events.
    /// </summary>
    public class CDtEventMonitor : IDisposable
    {
        #region Constants

        /// <summary>
        /// Port number for IPv4 communications.
        /// </summary>
        private const int DEFAULT_EVENT_PORT_IPV4 = 62215;

        /// <summary>
        /// Port number for IPv6 communications.
        /// </summary>
        private const int DEFAULT_EVENT_PORT_IPV6 = 62216;

        /// <summary>
        /// Effective period (hours)
        /// </summary>
        private const int EFFECTIVE_HOURS = 0;

        /// <summary>
        /// Effective period (minutes)
        /// </summary>
        private const int EFFECTIVE_MINUTES = 4;

        /// <summary>
        /// Block master number
        /// </summary>
        private const int BLOCK_NUMBER = 13;

        /// <summary>
        /// Event ID for print notifications
        /// </summary>
        private const ushort EVENT_ID_PRINT = 154;

        /// <summary>
        /// Event ID for network protocol notifications
        /// </summary>
        private const ushort EVENT_ID_NETWORK_PROTOCOL = 54;

        /// <summary>
        /// Notification method for unicode
        /// </summary>
        private const uint METHOD_UNICODE = 0x10000007;

        /// <summary>
        /// Notification method for jis
        /// </summary>
        private const uint METHOD_JIS = 0x00000007;

        #endregion

        #region Static members

        /// <summary>
        /// Instance of class to handle events.
        /// </summary>
        private static CDtEventMonitor s_Instance;

        #endregion

        #region Private Member

        /// <summary>
        /// Both listeners are created together in startEventListener and set back to null in
        /// Dispose. SubscribeListener only skips starting them when both are non-null.
        /// </summary>
        private UdpEventListener m_listenerV4;
        private UdpEventListener m_listenerV6;

        /// <summary>
        /// Counts attempts, not extra retries, and only SetEvent uses it. Three attempts with a 500
        /// ms sleep after each of the first two add at most one second of waiting.
        /// </summary>
        private const int MAX_RETRY_COUNT = 3;
        /// <summary>
        /// Keeps Dispose from releasing the listeners twice. startEventListener clears it, so
        /// listeners rebuilt after a Dispose can be released again.
        /// </summary>
        private bool m_disposed = false;
        /// <summary>
        /// Constructor
        /// </summary>
        private CDtEventMonitor()
        {
            // The constructor only logs; no socket is opened until the first subscription starts
            // the listeners.
            CDtTracerConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            CDtTracerConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        #endregion

        #region Public Method

        /// <summary>
        /// Return Class Istance.
        /// </summary>
        /// <returns></returns>
        public static CDtEventMonitor GetInstance()
        {
            // The instance is created on the first call and returned on every later call, even
            // after Dispose. Its listeners are rebuilt by the next SubscribeListener call because
            // Dispose leaves both fields null.
            if (s_Instance == null)
            {
                s_Instance = new CDtEventMonitor();
            }

            return s_Instance;
        }

        /// <summary>
        /// Add listener event.  
        /// </summary>
        /// <param name="i_notifyListner">Listnener object</param>
        [CLSCompliant(false)]
        public void SubscribeListener( IEventObserver i_notifyListner )
        {
            // A null observer is logged and ignored rather than thrown, so the caller gets no
            // signal that nothing was subscribed.
            if (i_notifyListner == null)
            {
                CDtTracerConstants.Logger.LogComment(2u, "i_notifyListner is null at {0}.", MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                return;
            }

            try
            {
                CDtTracerConstants.Logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );

                // eventlistener start
                if (this.m_listenerV4 == null || this.m_listenerV6 == null)
                {
                    // Creates and starts both listeners on the first subscription, or on the first
                    // one after Dispose.
                    startEventListener();
                }

                // The same observer goes to both listeners so notifications arriving over either
                // address family reach it. A listener whose Start failed was only logged in
                // startEventListener, so it is still subscribed here.
                this.m_listenerV4.Subscribe( i_notifyListner );
                this.m_listenerV6.Subscribe( i_notifyListner );
            }
            finally
            {
                CDtTracerConstants.Logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
            }
        }

        /// <summary>
        /// Add event function of Trace monitor
        /// </summary>
        /// <param name="i_eventType"> Event type to get</param>
        /// <param name="i_ipAddress">IP address.</param>
        /// <param name="i_unicode">Flag for unicode / jis</param>
        /// <exception cref="SocketException">Failed to create UDP Socket, or overlapping subscriptions</exception>
        public static void SetEvent(DtMonitorType i_eventType, IPAddress i_ipAddress, bool i_unicode)
        {
            try
            {
                if (i_ipAddress == null)
                {
                    // The address is checked before the log call because that call formats it with
                    // ToString. This exception is thrown outside the retry loop, so it reaches the
                    // caller at once.
                    throw new ArgumentNullException(null, "i_ipAddress is null or empty");
                }

                CDtTracerConstants.Logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_eventType=[{0}], i_ipAddress=[{1}], i_unicode=[{2}]",
                            i_eventType.ToString(), i_ipAddress.ToString(), i_unicode.ToString() );

                // Trace of the loop when every attempt throws a SocketException: attempt 0 fails
                // and sleeps, attempt 1 fails and sleeps, attempt 2 fails with no sleep, and
                // exception holds the last failure. Only SocketException is retried; any other
                // exception leaves the loop immediately.
                bool isSuccess = false;
                SocketException exception = null;
                for(int retryCount = 0; retryCount < MAX_RETRY_COUNT; retryCount++)
                {
                    try
                    {
                        setEvent(i_eventType, i_ipAddress, i_unicode, false);
                        isSuccess = true;
                        break;
                    }
                    catch(SocketException se)
                    {
                        exception = se;
                        if(retryCount < MAX_RETRY_COUNT - 1)
                        {
                            Thread.Sleep(500);
                        }
                    }
                }
                if(!isSuccess)
                {
                    CDtTracerConstants.Logger.LogError( "setEvent is failed" );
                    // After the error is logged, the caller receives the SocketException from the
                    // final attempt.
                    throw exception;
                }
            }
            finally
            {
                CDtTracerConstants.Logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
            }

        }

        /// <summary>
        /// Remove event function of Trace monitor
        /// </summary>
        /// <param name="i_eventType"> Event type to get</param>
        /// <param name="i_ipAddress">IP address.</param>
        /// <param name="i_unicode">Flag for unicode / jis</param>
        /// <exception cref="SocketException">Failed to create UDP Socket, or no registered events</exception>
        public static void RemoveEvent(DtMonitorType i_eventType, IPAddress i_ipAddress, bool i_unicode)
        {
            try
            {
                if ( i_ipAddress == null )
                {
                    throw new ArgumentNullException(null, "i_ipAddress is null or empty");
                }

                CDtTracerConstants.Logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_eventType=[{0}], i_ipAddress=[{1}], i_unicode=[{2}]",
                            i_eventType.ToString(), i_ipAddress.ToString(), i_unicode.ToString() );
                // Unlike SetEvent, removal is tried once; any SocketException goes straight to the
                // caller.
                setEvent( i_eventType, i_ipAddress, i_unicode, true );
            }
            finally
            {
                CDtTracerConstants.Logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
            }

        }

        #endregion Public Method

        #region Private Method

        /// <summary>
        /// Add or Remove event
        /// </summary>
        /// <param name="i_eventType"> Event type to get</param>
        /// <param name="i_ipAddress">IP address.</param>
        /// <param name="i_unicode">Flag for unicode / jis</param>
        /// <param name="i_isDelete">Flag for add or delete</param>
        private static void setEvent(DtMonitorType i_eventType, IPAddress i_ipAddress, bool i_unicode, bool i_isDelete)
        {
            try
            {
                CDtTracerConstants.Logger.LogLocalFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_eventType=[{0}], i_unicode=[{1}], i_ipAddress=[{2}], isDelete=[{3}]",
                                                                 i_eventType.ToString(), i_unicode.ToString(), i_ipAddress.ToString(), i_isDelete.ToString() );

                // None sends no request and returns as a success, so SetEvent and RemoveEvent
                // finish without error.
                if (i_eventType == DtMonitorType.None)
                {
                    return;
                }

                // UDP Client
                UdpClient udpClient = CpcaPacket.BindByUdp( i_ipAddress );
                // The local endpoint that BindByUdp chose gives the address the device should send
                // events back to. A new IPAddress is built from its raw bytes, and the port is
                // picked to match the listener of that family: 62216 for IPv6, otherwise 62215. In
                // the next step, any family other than InterNetwork is sent as UDP_IPV6.
                IPEndPoint endPoint
                    = new IPEndPoint( new IPAddress( ( ( IPEndPoint )udpClient.Client.LocalEndPoint ).Address.GetAddressBytes() ),
                                      ( ( IPEndPoint )udpClient.Client.LocalEndPoint ).AddressFamily == AddressFamily.InterNetworkV6
                                      ? DEFAULT_EVENT_PORT_IPV6 : DEFAULT_EVENT_PORT_IPV4 );

                // Address Family
                CpcaID.EndpointFamily endPointFamily = endPoint.AddressFamily == AddressFamily.InterNetwork
                                                       ? CpcaID.EndpointFamily.UDPIP : CpcaID.EndpointFamily.UDP_IPV6;

                CpcaStructNotificationProfile notificationProfile = null;
                CpcaAtt00002_NotificationProfile notificationProfileAtt = null;
                CpcaSetListElement setListElement = null;
                CpcaSetListElement setListResponseElement = null;
                // The event type decides the object handle and the event IDs. Print uses handle
                // 501 with ID 154, FaxSend uses 503 with IDs 154 and 54, and FaxRecieve uses 504
                // with ID 54. Any other non-None type leaves the handle at 0 and the profile
                // without event IDs.
                uint objectHandle = 0;

                // Creating Struct information
                notificationProfile = new CpcaStructNotificationProfile();

                // Setting Method, EndPoint and valid period
                if ( DtMonitorType.Print == i_eventType )
                {
                    // Print - Destination
                    objectHandle = 501;
                    notificationProfile.Add( EVENT_ID_PRINT );
                }
                else if ( DtMonitorType.FaxSend == i_eventType )
                {
                    // Fax Send
                    objectHandle = 503;
                    notificationProfile.Add( EVENT_ID_PRINT );
                    notificationProfile.Add( EVENT_ID_NETWORK_PROTOCOL );
                }
                else if ( DtMonitorType.FaxRecieve == i_eventType )
                {
                    // Fax Recieve
                    objectHandle = 504;
                    notificationProfile.Add( EVENT_ID_NETWORK_PROTOCOL );
                }

                // Notification method depends on unicode / jis
                if ( i_unicode )
                {
                    // i_unicode true selects METHOD_UNICODE, and false selects METHOD_JIS.
                    notificationProfile.Method = METHOD_UNICODE;
                }
                else
                {
                    notificationProfile.Method = METHOD_JIS;
                }
               
                // The enum value is passed as its UInt16 number together with the endpoint built
                // above.
                notificationProfile.SetEndPoint( ( UInt16 )endPointFamily, endPoint );
                // TimeSpan(0, 4, 0) gives a period of four minutes, taken from EFFECTIVE_HOURS and
                // EFFECTIVE_MINUTES.
                notificationProfile.Time = new TimeSpan( EFFECTIVE_HOURS, EFFECTIVE_MINUTES, 0 );

                // Create Attribute
                notificationProfileAtt = new CpcaAtt00002_NotificationProfile();
                // The profile is wrapped in a single attribute; the request carries exactly this
                // one profile.
                notificationProfileAtt.Add( notificationProfile );

                setListElement = new CpcaSetListElement();
                // The request always targets block 13 with user ID 0; only the object handle and
                // the handling mode vary per call.
                setListElement.BlockNumber = BLOCK_NUMBER;
                setListElement.UserId = 0;
                setListElement.ObjectHandle = objectHandle;

                // determine Add or Delete currently
                if ( i_isDelete )
                {
                    // Delete Event ID
                    setListElement.HandlingMode = 0x04;
                }
                else
                {
                    // Add Event ID
                    setListElement.HandlingMode = 0x02;
                }

                // set NotificationProfileAtt to CpcaSetListElement
                setListElement.Attribute = notificationProfileAtt;

                // Get Return value from device
                setListResponseElement = ( CpcaSetListElement )setListElement.GetUdpResponse( CpcaIdTypeMap.OperationMap, udpClient );

                // Every response status other than OK is treated as failure, not only a specific
                // error code.
                int statusCode           = 1; // The setup release failed.
                if ( (ushort)CpcaID.StatusCode.OK == setListResponseElement.StatusCode )
                {
                    statusCode = 0; // success
                }

                // The client is closed before the status is checked, so a rejected request does
                // not keep the bound socket open.
                udpClient.Close();

                if ( statusCode != 0 )
                {
                    // A device rejection is raised as SocketException, so SetEvent's loop retries
                    // it exactly like a network failure.
                    throw new SocketException();
                }
            }
            finally
            {
                CDtTracerConstants.Logger.LogLocalFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
            }
        }

        /// <summary>
        /// Start Event Listner
        /// </summary>
        private void startEventListener()
        {
            try
            {
                CDtTracerConstants.Logger.LogLocalFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );

                // Returns if either listener already exists, so the two fields are always assigned
                // together.
                if ( this.m_listenerV4 != null || this.m_listenerV6 != null )
                {
                    return;
                }
                // Clearing the flag lets a later Dispose release these new listeners.
                m_disposed = false;  // Reset Dispose status Flag

                int ipv4Port = DEFAULT_EVENT_PORT_IPV4;
                int ipv6Port = DEFAULT_EVENT_PORT_IPV6;

                // Both listeners are assigned before either is started. Each Start has its own
                // try, so a host without IPv6 still gets a running IPv4 listener. A listener whose
                // Start failed stays assigned and is not started again by later subscriptions.
                this.m_listenerV4 = new UdpEventListener(AddressFamily.InterNetwork, ipv4Port);
                this.m_listenerV6 = new UdpEventListener(AddressFamily.InterNetworkV6, ipv6Port);

                try
                {
                    this.m_listenerV4.Start();
                }
                catch ( SocketException ex )
                {
                    CDtTracerConstants.Logger.LogErrorException( ex );
                }

                try
                {
                    this.m_listenerV6.Start();
                }
                catch ( SocketException ex )
                {
                    CDtTracerConstants.Logger.LogErrorException( ex );
                }
            }
            finally
            {
                CDtTracerConstants.Logger.LogLocalFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
            }
        }

        #endregion Private Method

        #region IDisposable Member

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing">Flag</param>
        protected virtual void Dispose(bool disposing)
        {
            CDtTracerConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            // A second call does nothing, whether it comes from Dispose or from the finalizer.
            if (!this.m_disposed)
            {
                // Set Dispose status Flag.
                m_disposed = true;

                // When called from the finalizer (disposing false), the listeners are left alone,
                // because they are managed objects that the collector handles itself.
                if (disposing)
                {
                    // Frees managed resources.
                    try
                    {
                        // Each listener is released in its own try, so an exception from the IPv4
                        // listener does not stop IPv6 cleanup. The field is cleared only when both
                        // Stop and Dispose complete.
                        if (this.m_listenerV4 != null)
                        {
                            this.m_listenerV4.Stop();
                            this.m_listenerV4.Dispose();
                            this.m_listenerV4 = null;
                            CDtTracerConstants.Logger.LogComment(2u, "dispose m_listenerV4.");
                        }
                    }
                    catch (Exception ex)
                    {
                        CDtTracerConstants.Logger.LogErrorException(ex);
                    }

                    try
                    {
                        if (this.m_listenerV6 != null)
                        {
                            this.m_listenerV6.Stop();
                            this.m_listenerV6.Dispose();
                            this.m_listenerV6 = null;
                            CDtTracerConstants.Logger.LogComment(2u, "dispose m_listenerV6.");
                        }
                    }
                    catch (Exception ex)
                    {
                        CDtTracerConstants.Logger.LogErrorException(ex);
                    }
                }
            }
            CDtTracerConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Suppressing finalization keeps the finalizer from calling Dispose(false) after an
            // explicit Dispose.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~CDtEventMonitor()
        {
            // Reached only if Dispose was never called; it passes false so no listener is touched.
            Dispose(false);
        }

        #endregion IDisposable Member
    }
}
