/*
 * Wraps a connection-manager object loaded from a plug-in and exposes it as IDtConnectionManager,
 * forwarding each call to that object. CDtConnectionManagerFactory builds it with the
 * three-argument constructor, passing the reflected plug-in object, the protocol handler and the
 * plug-in version string. The constructor gives the protocol handler to the plug-in before any
 * call is forwarded. Two views of the same object are kept: the DMS view that the other members
 * forward to, and an optional second view, set only for version "3.4", that backs
 * ConnectWithThereforeDialog. Most connect and disconnect methods log the start with arguments
 * through CDtConnectorLogging, forward the call, log and rethrow any exception under the plug-in's
 * type name, and log the end in a finally block.
 */
using System;
using System.Reflection;

namespace Selnevel.elroVo.DMS
{
	/// <summary>
	/// Adapter class of ConnectionManager.
	/// </summary>
	public class CDtConnectorAdapter : IDtConnectionManager
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="i_adaptersView">Instance of the class to adapt</param>
		[CLSCompliant(false)]
		public CDtConnectorAdapter(IDtConnectionManagerDMS i_adaptersView, IDtProtocolHandler i_adaptee)
		{
			s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().Name);
			try
			{
				// A null view leaves both fields unset, and the second view is never set by this
				// constructor, so ConnectWithThereforeDialog returns false for adapters built
				// here.
				if (null != i_adaptersView)
				{
					m_adaptersView = i_adaptersView;
					m_adaptersView.ProtocolHandler = i_adaptee;
				}
			}
			finally
			{
				s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().Name);
			}
		}

		public CDtConnectorAdapter(Object i_connectionManager, Object i_protocolHandler, string i_pluginVersion)
		{
			s_logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().Name);
			try
			{
				if (null != i_connectionManager)
				{
					// The version is compared as an exact string, so "3.40" or "3.4.0" take the
					// else branch and get no second view.
					if (i_pluginVersion == "3.4")
					{
						m_adaptersView = i_connectionManager as IDtConnectionManagerDMS;
						// The same plug-in object is cast to the second interface; if it does not
						// implement it, the cast yields null and only the DMS view is used.
						m_adaptersViewT4 = i_connectionManager as IDtConnectionManagerDMSTherefore;
						m_adaptersView.ProtocolHandler = i_protocolHandler;
						// Both views refer to one object, but each gets the protocol handler
						// through its own interface property.
						if (null != m_adaptersViewT4)
						{
							m_adaptersViewT4.ProtocolHandler = i_protocolHandler;
						}
					}
					else
					{
						m_adaptersView = i_connectionManager as IDtConnectionManagerDMS;
						m_adaptersView.ProtocolHandler = i_protocolHandler;
					}
				}
			}
			finally
			{
				// The plug-in version is logged only when the DMS view was set; otherwise only the
				// end of the constructor is logged.
				if (null != m_adaptersView)
				{
					s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().Name,
					"pluginVersion=[{0}]", m_adaptersView.GetPluginVersion());
				}
				else
				{
					s_logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().Name);
				}
			}
		}

		#region IDtConnectionManager Members

		/// <summary>
		/// A value indicating whether to allow a connection.
		/// </summary>
		public bool CanConnect
		{
			get
			{
				// The state properties forward to the plug-in with no logging or exception
				// handling.
				return m_adaptersView.CanConnect;
			}
		}

		/// <summary>
		/// A value indicating whether to allow a disconnect.
		/// </summary>
		public bool CanDisconnect
		{
			get
			{
				return m_adaptersView.CanDisconnect;
			}
		}

		/// <summary>
		/// A value indicating whether connected.
		/// </summary>
		public bool Connected
		{
			get
			{
				return m_adaptersView.Connected;
			}
		}

		/// <summary>
		/// Get protocol handler.
		/// </summary>
		[CLSCompliant(false)]
		public IDtProtocolHandler ProtocolHandler
		{
			get
			{
				// The plug-in stores the handler as a plain object, so the cast returns null if
				// the stored object is not an IDtProtocolHandler.
				return m_adaptersView.ProtocolHandler as IDtProtocolHandler;
			}
		}

		/// <summary>
		/// Connect
		/// </summary>
		/// <param name="i_ownerWindow">Owner window handle.</param>
		/// <returns>A value indicating whether connected.</returns>
		public bool Connect(object i_ownerWindow)
		{
			CDtConnectorLogging.WriteLog(CDtConnectorLogging.LOG_FUNCTION_START,
				System.Reflection.MethodBase.GetCurrentMethod(),
				i_ownerWindow);

			try
			{
				return m_adaptersView.Connect(i_ownerWindow);
			}
			catch (System.Exception e)
			{
				// The plug-in's concrete type name is logged as the location, and the arguments
				// are logged against this method's parameter names.
				CDtConnectorLogging.WriteLog(e,
					m_adaptersView.GetType().ToString(),
					System.Reflection.MethodBase.GetCurrentMethod(),
					i_ownerWindow);
				throw;
			}
			finally
			{
				CDtConnectorLogging.WriteLog(CDtConnectorLogging.LOG_FUNCTION_END,
					System.Reflection.MethodBase.GetCurrentMethod(),
					i_ownerWindow);
			}
		}

		/// <summary>
		/// Connect
		/// </summary>
		/// <param name="i_ownerWindow">Owner window handle.</param>
        /// <param name="i_silent">login silently</param>
		/// <returns>A value indicating whether connected.</returns>
		public bool Connect(object i_ownerWindow, bool i_silent)
		{
			// Only the owner window is passed to the start log, so i_silent is not written to the
			// argument log.
			CDtConnectorLogging.WriteLog(CDtConnectorLogging.LOG_FUNCTION_START,
				System.Reflection.MethodBase.GetCurrentMethod(),
				i_ownerWindow);

			try
			{
				return m_adaptersView.Connect(i_ownerWindow,i_silent);
			}
			catch (System.Exception e)
			{
				CDtConnectorLogging.WriteLog(e,
					m_adaptersView.GetType().ToString(),
					System.Reflection.MethodBase.GetCurrentMethod(),
					i_ownerWindow);
				throw;
			}
			finally
			{
				CDtConnectorLogging.WriteLog(CDtConnectorLogging.LOG_FUNCTION_END,
					System.Reflection.MethodBase.GetCurrentMethod(),
					i_ownerWindow);
			}
		}

		/// <summary>
		/// Connect
		/// </summary>
		/// <param name="i_ownerWindow">Owner window handle.</param>
		/// <returns>A value indicating whether connected.</returns>
		public bool TryConnect(object i_ownerWindow)
		{
			CDtConnectorLogging.WriteLog(CDtConnectorLogging.LOG_FUNCTION_START,
				System.Reflection.MethodBase.GetCurrentMethod(),
				i_ownerWindow);

			try
			{
				return m_adaptersView.TryConnect(i_ownerWindow);
			}
			catch (System.Exception e)
			{
				CDtConnectorLogging.WriteLog(e,
					m_adaptersView.GetType().ToString(),
					System.Reflection.MethodBase.GetCurrentMethod(),
					i_ownerWindow);
				throw;
			}
			finally
			{
				CDtConnectorLogging.WriteLog(CDtConnectorLogging.LOG_FUNCTION_END,
					System.Reflection.MethodBase.GetCurrentMethod(),
					i_ownerWindow);
			}
		}

		/// <summary>
		/// Connect
		/// </summary>
		/// <param name="i_ownerWindow">Owner window handle.</param>
		/// <returns>A value indicating whether connected.</returns>
		public bool ConnectAs(object i_ownerWindow)
		{
			CDtConnectorLogging.WriteLog(CDtConnectorLogging.LOG_FUNCTION_START,
				System.Reflection.MethodBase.GetCurrentMethod(),
				i_ownerWindow);

			try
			{
				return m_adaptersView.ConnectAs(i_ownerWindow);
			}
			catch (System.Exception e)
			{
				CDtConnectorLogging.WriteLog(e,
					m_adaptersView.GetType().ToString(),
					System.Reflection.MethodBase.GetCurrentMethod(),
					i_ownerWindow);
				throw;
			}
			finally
			{
				CDtConnectorLogging.WriteLog(CDtConnectorLogging.LOG_FUNCTION_END,
					System.Reflection.MethodBase.GetCurrentMethod(),
					i_ownerWindow);
			}
		}

		/// <summary>
		/// Disconnect
		/// </summary>
		/// <param name="i_reason">Reason why this method called.</param>
		/// <returns>A value indicating whether disconnected.</returns>
		public bool Disconnect(DtDisconnectReason i_reason)
		{
			CDtConnectorLogging.WriteLog(CDtConnectorLogging.LOG_FUNCTION_START,
				System.Reflection.MethodBase.GetCurrentMethod(),
				i_reason);

			try
			{
				// The enum is passed to the plug-in as its integer value; for example,
				// DtDisconnectReason.TestConnect is sent as 5.
				return m_adaptersView.Disconnect((int)i_reason);
			}
			catch (System.Exception e)
			{
				CDtConnectorLogging.WriteLog(e,
					m_adaptersView.GetType().ToString(),
					System.Reflection.MethodBase.GetCurrentMethod(),
					i_reason);
				throw;
			}
			finally
			{
				CDtConnectorLogging.WriteLog(CDtConnectorLogging.LOG_FUNCTION_END,
					System.Reflection.MethodBase.GetCurrentMethod(),
					i_reason);
			}
		}

		/// <summary>
		/// connect back
		/// </summary>
		/// <param name="i_ownerWindow">Owner window handle.</param>
		/// <returns></returns>
		public string ConnectBack(object i_ownerWindow)
		{
			// Unlike the other calls, ConnectBack is forwarded without logging, so any exception
			// reaches the caller without being logged.
			return m_adaptersView.ConnectBack(i_ownerWindow);
		}

		/// <summary>
		/// Connect With Therefore Dialog
		/// </summary>
		/// <param name="i_ownerWindow"></param>
		/// <returns></returns>
		public bool ConnectWithThereforeDialog(object i_ownerWindow)
		{
			CDtConnectorLogging.WriteLog(CDtConnectorLogging.LOG_FUNCTION_START,
				System.Reflection.MethodBase.GetCurrentMethod(),
				i_ownerWindow);

			try
			{
				// When no second view exists, the call returns false without reaching the plug-in.
				bool result = false;
				if (m_adaptersViewT4 != null)
				{
					result = m_adaptersViewT4.ConnectWithThereforeDialog(i_ownerWindow);
				}
				return result;
			}
			catch (System.Exception e)
			{
				// The error is logged under the DMS view's type, which is the same object as the
				// second view when both are set.
				CDtConnectorLogging.WriteLog(e,
					m_adaptersView.GetType().ToString(),
					System.Reflection.MethodBase.GetCurrentMethod(),
					i_ownerWindow);
				throw;
			}
			finally
			{
				CDtConnectorLogging.WriteLog(CDtConnectorLogging.LOG_FUNCTION_END,
					System.Reflection.MethodBase.GetCurrentMethod(),
					i_ownerWindow);
			}
		}
		#endregion

		#region Private Member

		/// <summary>
		/// Set only by a constructor and read by every member; it stays null if the constructor
		/// received a null plug-in object.
		/// </summary>
		IDtConnectionManagerDMS m_adaptersView = null;
		/// <summary>
		/// Non-null only when the version was "3.4" and the plug-in implements the second
		/// interface.
		/// </summary>
		IDtConnectionManagerDMSTherefore m_adaptersViewT4 = null;

		/// <summary>
		/// Uses the same "IIDMS.CON" logger name as the factory and CDtConnectorLogging; here it
		/// logs only constructor start and end.
		/// </summary>
		private static Selnevel.iW.Common.Library.Log.CIwLogger s_logger =
			Selnevel.iW.Common.Library.Log.CIwLogManager.GetLogger("IIDMS.CON");
		#endregion

	}

}
