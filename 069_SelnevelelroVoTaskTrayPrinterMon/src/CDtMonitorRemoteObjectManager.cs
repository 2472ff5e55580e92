/*
 * Publishes one remote object over an IPC channel and lets other processes get a proxy to it.
 * Register stores the action the object will run, opens a server channel on a per-terminal port
 * limited to the current user, and marshals the object. Unregister clears the action and undoes
 * Register in reverse order. GetRemotoObject builds a client channel once per process and returns
 * a proxy addressed to the same port and URI. Server and client agree only because both derive the
 * port name through getPortName.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Security.Principal;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Library.Terminal;

namespace Selnevel.elroVo.TaskTray.PrinterMonitor
{
    /// <summary>
    /// プリンタモニタのリモートオブジェクトを公開・取得するクラス
    /// </summary>
    /// <remarks>
    /// The port name is made per terminal (CDtTerminalManager), so each user session has its own running
    /// instance; the channel only accepts the current user.
    /// </remarks>
    public class CDtMonitorRemoteObjectManager
    {
        #region 定数

        /// <summary>IPCポート名の元になる名前</summary>
        private const string IPC_PORT_NAME = "PrinterMonitorIpcServerChannelPortName";

        /// <summary>クライアントチャネル名</summary>
        private const string CLIENT_CHANNEL_NAME = "PrinterMonitorIpcClientChannel";

        /// <summary>リモートオブジェクトのURI</summary>
        private const string OBJECT_URI = "CDtMonitorRemoteObject";

        #endregion

        #region メンバ変数

        /// <summary>ロガー</summary>
        private static readonly CIwLogger s_logger = CIwLogManager.GetLogger("TPM");

        /// <summary>公開中のサーバチャネル</summary>
        private IChannel m_serverChannel;

        /// <summary>公開中のリモートオブジェクト</summary>
        private CDtMonitorRemoteObject m_remoteObject;

        /// <summary>公開情報</summary>
        private ObjRef m_objRef;

        #endregion

        #region メソッド

        /// <summary>
        /// リモートオブジェクトを公開する
        /// </summary>
        /// <param name="i_executeAction">呼び出されたときに実行する処理</param>
        public void Register(Action i_executeAction)
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The action is stored before the object is published, so a call arriving right
                // after Marshal already finds it set.
                CDtMonitorRemoteObject.SetExecuteAction(i_executeAction);

                IDictionary properties = new Hashtable();
                // Server and client both build the port name with getPortName, so they connect
                // only when it yields the same name.
                properties["portName"] = getPortName();
                properties["exclusiveAddressUse"] = false;
                using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
                {
                    // 接続は実行ユーザー自身のプロセスに限定する
                    properties["authorizedGroup"] = identity.Name;
                }
                // A null sink provider keeps the channel's default formatter chain.
                m_serverChannel = new IpcServerChannel(properties, null);
                // false turns off Remoting's built-in secure channel option; the authorizedGroup
                // set above is what limits who can connect.
                ChannelServices.RegisterChannel(m_serverChannel, false);

                m_remoteObject = new CDtMonitorRemoteObject();
                // Marshal publishes this one instance under OBJECT_URI, so every client call
                // reaches the same object. The ObjRef is kept until Unregister.
                m_objRef = RemotingServices.Marshal(m_remoteObject, OBJECT_URI, typeof(CDtMonitorRemoteObject));
            }
            catch (RemotingException ex)
            {
                // A second launch then cannot reach this instance; the tray itself still starts.
                s_logger.LogErrorException(ex);
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// リモートオブジェクトの公開をやめる
        /// </summary>
        public void Unregister()
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The action is cleared first, then the object, then the channel. Each field is
                // nulled, so a second call, or a call without a prior Register, skips the remoting
                // steps.
                CDtMonitorRemoteObject.SetExecuteAction(null);
                if (m_remoteObject != null)
                {
                    // Disconnect stops serving the instance, so proxies that clients already hold
                    // fail on their next call.
                    RemotingServices.Disconnect(m_remoteObject);
                    m_remoteObject = null;
                    m_objRef = null;
                }
                if (m_serverChannel != null)
                {
                    ChannelServices.UnregisterChannel(m_serverChannel);
                    m_serverChannel = null;
                }
            }
            catch (RemotingException ex)
            {
                s_logger.LogErrorException(ex);
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 常駐しているプリンタモニタのリモートオブジェクトを取得する
        /// </summary>
        /// <returns>リモートオブジェクトのプロキシ。取得できない場合は null</returns>
        public static CDtMonitorRemoteObject GetRemotoObject()
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The client side needs an IPC client channel to reach the running instance.
                if (ChannelServices.GetChannel(CLIENT_CHANNEL_NAME) == null)
                {
                    // Registered at most once per process; the name check stops a second call from
                    // adding a duplicate channel.
                    ChannelServices.RegisterChannel(new IpcClientChannel(CLIENT_CHANNEL_NAME, null), false);
                }

                string url = "ipc://" + getPortName() + "/" + OBJECT_URI;
                // Activator.GetObject only builds a proxy. If no instance is running, the error
                // shows up on the first call through the proxy, not as null here.
                return (CDtMonitorRemoteObject)Activator.GetObject(typeof(CDtMonitorRemoteObject), url);
            }
            catch (RemotingException ex)
            {
                s_logger.LogErrorException(ex);
                return null;
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 端末ごとのIPCポート名
        /// </summary>
        private static string getPortName()
        {
            return CDtTerminalManager.CreateTerminalExclusiveName(CDtTerminalManager.DtExclusiveType.IPC, IPC_PORT_NAME);
        }

        #endregion
    }
}
