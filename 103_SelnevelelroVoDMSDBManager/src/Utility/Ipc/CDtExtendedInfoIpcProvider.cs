/*
 * Hosts a .NET Remoting IPC server through which clients read and write path extended info and
 * change crawl state. Register builds or reuses a named IpcServerChannel, wires three private
 * handlers into a CDtExtendedInfoShared object through its delegates, and marshals that object at
 * CDtExtendedInfoShared.OBJ_URI, so remote calls on it run the handlers in this process. Each
 * handler wraps its argument in a CDtExtendedInfoContainer and hands it to
 * CDtExtendedRequestManager. Unregister releases the channel, and Register must have run for the
 * handlers to be reachable.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting.Lifetime;
using System.Security;
using System.Security.Principal;
using Selnevel.iW.Common.Library.Terminal;

namespace Selnevel.elroVo.DMS.DBManager.Utility.Ipc
{
    using Exception = System.Exception;
    /// <summary>パス拡張情報提供用IPCサーバ</summary>
    public class CDtExtendedInfoIpcProvider
    {
        /// <summary>ログクラス</summary>
        static private CDtDbmLogging s_log = CDtDbmLogging.GetInstance();

        /// <summary>チャンネル名</summary>
        private const string CHANNEL_NAME = "DBManagerThumbnailTaker Server";

        /// <summary>サーバチャンネル</summary>
        private IpcServerChannel m_serverChannel = null;

        /// <summary>提供用インスタンス</summary>
        private CDtExtendedInfoShared m_shared = null;

        /// <summary>
        /// IPCサーバ起動
        /// </summary>
        public void Register()
        {
            CDtDbmLogging.LogFunctionStart();

            try
            {
                //クライアントからのコールによりサーバ側の処理がタイムアウトしてしまうため

                LifetimeServices.LeaseTime = TimeSpan.Zero; // 非アクティブ状態でも、リースは永続的
                // Both lease settings are static and process-wide, so they apply to every remoted
                // object in the AppDomain, not only the shared instance created below, and they
                // are set again on every Register call.
                LifetimeServices.RenewOnCallTime = TimeSpan.Zero; // コールがあっても、リースを延長しない

                // Channel setup runs only while this instance holds no channel; a repeated
                // Register keeps the existing channel and only re-creates and re-marshals the
                // shared object.
                if (this.m_serverChannel == null)
                {
                    // Ipc附加文字列取得
                    string terminalExclusiveName = CDtTerminalManager.CreateTerminalExclusiveName(
                        CDtTerminalManager.DtExclusiveType.IPC
                        , CHANNEL_NAME);
                    s_log.LogComment(15u, "CreateTerminalExclusiveName. at {0}: [terminalExclusiveName] {1}",
                        MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, terminalExclusiveName);

                    // A channel already registered under the same name in this AppDomain is
                    // reused, because registering a second channel with a duplicate name makes
                    // RegisterChannel throw a RemotingException.
                    this.m_serverChannel = ChannelServices.GetChannel(terminalExclusiveName) as IpcServerChannel;
                    if (null == this.m_serverChannel)
                    {
                        // Ipc附加文字列取得
                        string terminalExclusiveNameForPort = CDtTerminalManager.CreateTerminalExclusiveName(
                       CDtTerminalManager.DtExclusiveType.IPC
                       , "DBManager");
                        s_log.LogComment(15u, "CreateTerminalExclusiveName. at {0}: [terminalExclusiveName] {1}",
                       MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, terminalExclusiveNameForPort);

                        // "name" is the key ChannelServices knows the channel by, while "portName"
                        // is the named pipe clients connect to; the two are built from different
                        // base strings.
                        IDictionary props = new Hashtable();
                        props["name"] = terminalExclusiveName;
                        props["portName"] = terminalExclusiveNameForPort;
                        // The pipe name is not claimed exclusively by this channel.
                        props["exclusiveAddressUse"] = false;
                        // The identity object is disposed right after its Name is copied into the
                        // property table; the copied string stays valid.
                        using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
                        {
                            // 接続は実行ユーザー自身のプロセスに限定する
                            props["authorizedGroup"] = identity.Name;
                        }

                        this.m_serverChannel = new IpcServerChannel(props, null);
                        // With ensureSecurity false the channel adds no encryption or signing, so
                        // access control here comes from the authorizedGroup property.
                        ChannelServices.RegisterChannel(this.m_serverChannel, /*ensureSecurity*/false);
                    }
                }

                // The delegates are assigned before Marshal so that the first remote call already
                // finds its handlers.
                this.m_shared = new CDtExtendedInfoShared();
                this.m_shared.FuncGetCDtExtendedInfo = this.getCDtExtendedInfo;
                this.m_shared.FuncSetCDtExtendedInfo = this.setCDtExtendedInfo;
                this.m_shared.FuncSetCrawlState = this.setCrawlState;

                // Publishes this instance at the fixed URI; combined with the zero lease time it
                // stays reachable until the process unregisters or ends.
                RemotingServices.Marshal(this.m_shared,
                                CDtExtendedInfoShared.OBJ_URI,
                                typeof(CDtExtendedInfoShared));
            }
            catch (RemotingException ex)
            {
                // Failures are only logged and Register returns normally, so callers cannot tell
                // that the server did not start; other exception types propagate after the finally
                // block logs the end.
                s_log.LogErrorException(ex);
            }
            catch (SecurityException ex)
            {
                s_log.LogErrorException(ex);
            }
            finally
            {
                CDtDbmLogging.LogFunctionEnd();
            }
        }

        /// <summary>
        /// IPCサーバ停止
        /// </summary>
        public void Unregister()
        {
            CDtDbmLogging.LogFunctionStart();

            try
            {
                if (this.m_serverChannel != null)
                {
                    // Clearing both fields lets the next Register build a fresh channel and shared
                    // object.
                    ChannelServices.UnregisterChannel(this.m_serverChannel);
                    this.m_serverChannel = null;
                    this.m_shared = null;
                }
            }
            catch (SecurityException ex)
            {
                s_log.LogErrorException(ex);
            }
            finally
            {
                CDtDbmLogging.LogFunctionEnd();
            }
        }

        /// <summary>
        /// パス拡張情報取得
        /// </summary>
        /// <param name="arg">構造体</param>
        /// <returns>パス拡張情報</returns>
        private CDtExtendedInfo getCDtExtendedInfo(CDtIpcExtendedInfoArgument arg)
        {
            // Every handler creates its container with i_isFirstPriority true, and the using block
            // disposes it even when a branch returns from inside.
            using (CDtExtendedInfoContainer container = new CDtExtendedInfoContainer(arg, i_isFirstPriority: true))
            {
                // Annotation and Pdf share the annotation path, while Iwe and All share the Iwz
                // path.
                if (arg.Method == DtExtendedInfoMethod.Annotation || arg.Method == DtExtendedInfoMethod.Pdf)
                {
                    s_log.LogComment(9u, "IPC({0}) GetExtended-Annotation Begin. target:{1}", this.GetType().Name, arg.Path);
                    CDtExtendedInfo extended = CDtExtendedRequestManager.GetAnnotationExtended(container);
                    s_log.LogComment(9u, "IPC({0}) GetExtended-Annotation End. target:{1}", this.GetType().Name, arg.Path);
                    return extended;
                }
                else if (arg.Method == DtExtendedInfoMethod.Iwe || arg.Method == DtExtendedInfoMethod.All)
                {
                    s_log.LogComment(9u, "IPC({0}) GetExtended-Iwz Begin. target:{1}", this.GetType().Name, arg.Path);
                    CDtExtendedInfo extended = CDtExtendedRequestManager.GetIwzExtended(container);
                    s_log.LogComment(9u, "IPC({0}) GetExtended-Iwz End. target:{1}", this.GetType().Name, arg.Path);
                    return extended;
                }
            }
            // Any other Method value gets null, after the container is disposed.
            return null;
        }

        /// <summary>
        /// パス拡張情報設定
        /// </summary>
        /// <param name="arg">構造体</param>
        /// <returns>設定値</returns>
        private CDtExtendedInfo setCDtExtendedInfo(CDtIpcExtendedInfoArgument arg)
        {
            using (CDtExtendedInfoContainer container = new CDtExtendedInfoContainer(arg, i_isFirstPriority: true))
            {
                CDtExtendedInfo setContainer = new CDtExtendedInfo();
                // A TotalPages of -1 marks that the caller could not build extended info. For
                // example, 12 pages with only a small thumbnail yields ExtendedCompleted, 12 pages
                // with all three thumbnails null yields ThumbnailDelete plus ExtendedCompleted,
                // and -1 clears every field and yields ExtendedNoRetry.
                if (arg.TotalPages != -1)
                {
                    //設定
                    setContainer.TotalPages = arg.TotalPages;
                    setContainer.SetTexts(arg.GetTexts());
                    setContainer.HasAnnotation = arg.HasAnnotation;
                    setContainer.SetThumbnailL(arg.GetThumbnailL());
                    setContainer.SetThumbnailM(arg.GetThumbnailM());
                    setContainer.SetThumbnailS(arg.GetThumbnailS());

                    //サムネイルが一つも取得できなかった場合はサムネイル削除扱いとする
                    if (null == arg.GetThumbnailL() &&
                        null == arg.GetThumbnailM() &&
                        null == arg.GetThumbnailS())
                    {
                        setContainer.State = (DtExtendedInfoState.ThumbnailDelete | DtExtendedInfoState.ExtendedCompleted);
                    }
                    else
                    {
                        setContainer.State = DtExtendedInfoState.ExtendedCompleted;
                    }
                }
                else
                {
                    //上位で拡張情報出来てないとき
                    setContainer.TotalPages = default(long?);
                    setContainer.HasAnnotation = default(bool?);
                    setContainer.SetTexts(null);
                    setContainer.SetThumbnailL(null);
                    setContainer.SetThumbnailM(null);
                    setContainer.SetThumbnailS(null);

                    // Every value is reset to null in this branch so nothing from the argument is
                    // stored alongside the ExtendedNoRetry state.
                    setContainer.State = DtExtendedInfoState.ExtendedNoRetry;
                }

                // The container carries the built values into SetAnnotationExtended, which both
                // branches use whatever arg.Method is.
                container.ExtendedInfo = setContainer;

                s_log.LogComment(9u, "IPC({0}) SetExtended-Annotation Begin. target:{1}", this.GetType().Name, arg.Path);
                CDtExtendedInfo extended = CDtExtendedRequestManager.SetAnnotationExtended(container);
                s_log.LogComment(9u, "IPC({0}) SetExtended-Annotation End. target:{1}", this.GetType().Name, arg.Path);
                return extended;
            }
        }

        /// <summary>
        /// クロール対象状態変更
        /// </summary>
        /// <param name="arg">構造体</param>
        /// <returns>設定値</returns>
        private CDtExtendedInfo setCrawlState(CDtIpcCrawlSettingInfoArgument arg)
        {
            using (CDtExtendedInfoContainer container = new CDtExtendedInfoContainer(arg, i_isFirstPriority: true))
            {
                // ログ出力
                s_log.LogComment(9u, "IPC({0}) SetCrawlState Begin.", this.GetType().Name);
                
                // Exceptions from the manager are not rethrown to the remote caller; they come
                // back as a CDtExtendedInfo whose ResultCode names the failure, while on success
                // the manager's own result is returned.
                CDtExtendedInfo extended = null;
                try
                {
                    extended = CDtExtendedRequestManager.SetCrawState(container);
                }
                catch (Exception ex)
                {
                    //エラー情報を返却する
                    extended = SetCrawlStateErrorCode(extended, ex);                    
                }

                // ログ出力
                s_log.LogComment(9u, "IPC({0}) SetCrawlState End.", this.GetType().Name);

                return extended;
            }
        }

        /// <summary>
        /// エラーコード設定
        /// </summary>
        /// <param name="ret">戻り値</param>
        /// <param name="ex">例外</param>
        /// <returns>戻り値</returns>
        private static CDtExtendedInfo SetCrawlStateErrorCode(CDtExtendedInfo ret, Exception ex)
        {
            // Each caught failure is logged here, since the caller only receives a numeric code.
            s_log.LogErrorException(ex);                     
            // The passed value is replaced, so the returned object carries only ResultCode.
            ret = new CDtExtendedInfo();
            // Codes: 1 item not found, 2 CDt unauthorized access, 3 CDt argument error, 4
            // System.UnauthorizedAccessException, 5 FileNotFoundException, 6 any other
            // IOException, 7 everything else.
            if (ex is Selnevel.elroVo.DMS.Exception.CDtItemNotFoundException)
            {
                ret.ResultCode = 1;
            }
            else if (ex is Selnevel.elroVo.DMS.Exception.CDtUnauthorizedAccessException)
            {
                ret.ResultCode = 2;
            }
            else if (ex is Selnevel.elroVo.DMS.Exception.CDtArgumentException)
            {
                ret.ResultCode = 3;
            }
            else if (ex is UnauthorizedAccessException)
            {
                ret.ResultCode = 4;
            }
            else if (ex is System.IO.FileNotFoundException)
            {
                // FileNotFoundException derives from IOException, so this test must come before
                // the IOException test; in the reverse order a missing file would get 6 instead of
                // 5.
                ret.ResultCode = 5;
            }
            else if (ex is System.IO.IOException)
            {
                ret.ResultCode = 6;
            }
            else
            {
                ret.ResultCode = 7;
            }

            return ret;
        }
    }
}
