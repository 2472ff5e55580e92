using Selnevel.iW.Common.Library.Terminal;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using System;
using System.Globalization;

namespace Selnevel.elroVo.DMS.DBManager.Utility.Ipc
{
    public class CDtExtendedInfoIpcGetter
    {
        /// <summary>
        /// ログ出力クラスのインスタンスを取得.
        /// </summary>
        private static CDtDbmLogging s_log = CDtDbmLogging.GetInstance();

        /// <summary>
        /// Base name for the client channel; the name actually registered is built from it by
        /// CDtTerminalManager.
        /// </summary>
        private const string CHANNEL_NAME = "DBManagerThumbnailTaker Client";
        private CDtExtendedInfoShared m_shared;
        private IpcClientChannel m_clientChannel;

        /// <summary>
        /// A no-op by default, so retry can call it whether or not a callback was given.
        /// </summary>
        private Action m_recoveryIpcServer = () => { };

        /// <summary>
        /// Registers at once, so a new instance is ready for calls.
        /// </summary>
        public CDtExtendedInfoIpcGetter()
        {
            Register();
        }

        public CDtExtendedInfoIpcGetter(Action recoveryIpcServer)
            : this()
        {
            // Runs after this() has already registered; the callback is only used from the retry
            // helpers.
            m_recoveryIpcServer = recoveryIpcServer;
        }

        internal void Register()
        {
            // When a channel is already held, only a new proxy is created.
            if (null == m_clientChannel)
            {
                string terminalExclusiveName = CDtTerminalManager.CreateTerminalExclusiveName(CDtTerminalManager.DtExclusiveType.IPC, CHANNEL_NAME);
                s_log.LogComment(15u, "CreateTerminalExclusiveName. at {0}: [terminalExclusiveName] {1}", MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, terminalExclusiveName);
                // channel
                m_clientChannel = ChannelServices.GetChannel(terminalExclusiveName) as IpcClientChannel;
                if (null == m_clientChannel)
                {
                    m_clientChannel = new IpcClientChannel(terminalExclusiveName, null);
                    ChannelServices.RegisterChannel(m_clientChannel, false);
                }

                // The well-known client type mapping applies to the whole AppDomain, and
                // Unregister does not remove it, so it is set only the first time.
                if (RemotingConfiguration.IsWellKnownClientType(typeof(CDtExtendedInfoShared)) == null)
                {
                    // sink
                    string serverExclusiveName = CDtTerminalManager.CreateTerminalExclusiveName(CDtTerminalManager.DtExclusiveType.IPC, "DBManager");
                    s_log.LogComment(15u, "CreateTerminalExclusiveName. at {0}: [terminalExclusiveName] {1}", MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, serverExclusiveName);
                    string url = string.Format(CultureInfo.InvariantCulture, "ipc://{0}/{1}", serverExclusiveName, "ExtendedInfoShared");
                    RemotingConfiguration.RegisterWellKnownClientType(typeof(CDtExtendedInfoShared), url);
                }
            }
            // Because the type is mapped as a well-known client type, new returns a transparent
            // proxy; no connection is made until a method on it is called.
            m_shared = new CDtExtendedInfoShared();
        }

        /// <summary>
        /// [共通] IPCサーバーのアンロード
        /// </summary>
        public void Unregister()
        {
            // A second call does nothing, because the channel field is already null.
            if (null != m_clientChannel)
            {
                ChannelServices.UnregisterChannel(m_clientChannel);
                m_clientChannel = null;
                m_shared = null;
            }
        }

        /// <summary>
        /// Makes up to 10 attempts, pausing 100 ms after each RemotingException; any other
        /// exception passes straight through. After 10 failures, about one second of pauses in
        /// total, the callback runs and the last exception is thrown.
        /// </summary>
        private CDtIpcExtendedInfoResult retry(Func<CDtIpcExtendedInfoArgument, CDtIpcExtendedInfoResult> trance, CDtIpcExtendedInfoArgument arg)
        {
            int count = 10;
            System.Exception cause = null;
            while (count-- > 0)
            {
                try
                {
                    return trance(arg);
                }
                catch (RemotingException ex)
                {
                    int lastError = System.Runtime.InteropServices.Marshal.GetLastWin32Error();
                    s_log.LogWarning("{0}#{1} {2}({3}):{4}", GetType().Name, MethodBase.GetCurrentMethod().Name, ex.GetType().Name, lastError, ex.Message);
                    System.Threading.Thread.Sleep(100);
                    // ERROR_FILE_NOT_FOUND
                    if (lastError == 2)
                    {
                        m_recoveryIpcServer();
                        // The rebuilt proxy is only used by later calls, because the delegate
                        // passed in was bound to the old m_shared.
                        Unregister();
                        Register();
                        cause = ex;
                        throw cause;
                    }
                    cause = ex;
                    continue;
                }
            }
            m_recoveryIpcServer();
            throw cause;
        }

        /// <summary>
        /// Same attempt count, pause, error-2 handling and final callback as the overload above,
        /// for the crawl-setting call.
        /// </summary>
        private CDtIpcCrawlSettingInfoResult retry(Func<CDtIpcCrawlSettingInfoArgument, CDtIpcCrawlSettingInfoResult> trance, CDtIpcCrawlSettingInfoArgument arg)
        {
            int count = 10;
            System.Exception cause = null;
            while (count-- > 0)
            {
                try
                {
                    return trance(arg);
                }
                catch (RemotingException ex)
                {
                    int lastError = System.Runtime.InteropServices.Marshal.GetLastWin32Error();
                    s_log.LogWarning("{0}#{1} {2}({3}):{4}", GetType().Name, MethodBase.GetCurrentMethod().Name, ex.GetType().Name, lastError, ex.Message);
                    System.Threading.Thread.Sleep(100);
                    // ERROR_FILE_NOT_FOUND
                    if (lastError == 2)
                    {
                        m_recoveryIpcServer();
                        Unregister();
                        Register();
                        cause = ex;
                        throw cause;
                    }
                    cause = ex;
                    continue;
                }
            }
            m_recoveryIpcServer();
            throw cause;
        }

        /// <summary>
        /// MVIのエクステンデッドInfoの取得（サムネイル除く）
        /// </summary>
        public CDtIpcExtendedInfoResult GetDocument(CDtIpcExtendedInfoArgument arg)
        {
            CDtDbmLogging.LogFunctionStart("IpcExtendedInfoArgument : {0}", arg);
            CDtIpcExtendedInfoResult result = null;
            try
            {
                // The end is logged in finally, so a failing call logs a null result before the
                // exception propagates.
                result = retry(m_shared.TranceDocument, arg);
            }
            finally
            {
                CDtDbmLogging.LogFunctionEnd("Return : {0}", result);
            }
            return result;
        }

        /// <summary>
        /// ThumbnailAllに対するExendedInfoの取得
        /// </summary>
        public CDtIpcExtendedInfoResult GetThumbnailAll(CDtIpcExtendedInfoArgument arg)
        {
            CDtDbmLogging.LogFunctionStart("IpcExtendedInfoArgument : {0}", arg);
            CDtIpcExtendedInfoResult result = null;
            try
            {
                // m_shared is read when the delegate is created, so if it is null at that moment
                // the call fails before retry runs.
                result = retry(m_shared.TranceThumbnailAll, arg);
            }
            finally
            {
                CDtDbmLogging.LogFunctionEnd("Return : {0}", result);
            }
            return result;
        }

        /// <summary>
        /// ThumbnailLに対するExendedInfoの取得
        /// </summary>
        public CDtIpcExtendedInfoResult GetThumbnailL(CDtIpcExtendedInfoArgument arg)
        {
            CDtDbmLogging.LogFunctionStart("IpcExtendedInfoArgument : {0} ", arg);
            CDtIpcExtendedInfoResult result = null;
            try
            {
                // Same pattern as GetDocument; only the proxy method differs.
                result = retry(m_shared.TranceThumbnailL, arg);
            }
            finally
            {
                CDtDbmLogging.LogFunctionEnd("Return : {0}", result);
            }
            return result;
        }

        /// <summary>
        /// ThumbnailMに対するExendedInfoの取得
        /// </summary>
        public CDtIpcExtendedInfoResult GetThumbnailM(CDtIpcExtendedInfoArgument arg)
        {
            CDtDbmLogging.LogFunctionStart("IpcExtendedInfoArgument : {0} ", arg);
            CDtIpcExtendedInfoResult result = null;
            try
            {
                result = retry(m_shared.TranceThumbnailM, arg);
            }
            finally
            {
                CDtDbmLogging.LogFunctionEnd("Return : {0}", result);
            }
            return result;
        }

        /// <summary>
        /// ThumbnailSに対するExendedInfoの取得
        /// </summary>
        public CDtIpcExtendedInfoResult GetThumbnailS(CDtIpcExtendedInfoArgument arg)
        {
            CDtDbmLogging.LogFunctionStart("IpcExtendedInfoArgument : {0} ", arg);
            CDtIpcExtendedInfoResult result = null;
            try
            {
                result = retry(m_shared.TranceThumbnailS, arg);
            }
            finally
            {
                CDtDbmLogging.LogFunctionEnd("Return : {0}", result);
            }
            return result;
        }

        /// <summary>
        /// 注釈の取得
        /// </summary>
        public CDtIpcExtendedInfoResult GetAnnotation(CDtIpcExtendedInfoArgument arg)
        {
            CDtDbmLogging.LogFunctionStart("IpcExtendedInfoArgument : {0} ", arg);
            CDtIpcExtendedInfoResult result = null;
            try
            {
                // Same pattern as GetDocument, using the proxy's annotation method.
                result = retry(m_shared.TranceAnnotation, arg);
            }
            finally
            {
                CDtDbmLogging.LogFunctionEnd("Return : {0}", result);
            }
            return result;
        }

        /// <summary>
        /// 注釈の属性の取得
        /// </summary>
        public CDtIpcExtendedInfoResult GetAnnotationAtt(CDtIpcExtendedInfoArgument arg)
        {
            CDtDbmLogging.LogFunctionStart("IpcExtendedInfoArgument : {0} ", arg);
            CDtIpcExtendedInfoResult result = null;
            try
            {
                result = retry(m_shared.TranceAnnotationAtt, arg);
            }
            finally
            {
                CDtDbmLogging.LogFunctionEnd("Return : {0}", result);
            }
            return result;
        }

        /// <summary>
        /// ユーザーインデックスの取得
        /// </summary>
        public CDtIpcExtendedInfoResult GetUserIndexes(CDtIpcExtendedInfoArgument arg)
        {
            CDtDbmLogging.LogFunctionStart("IpcExtendedInfoArgument : {0} ", arg);
            CDtIpcExtendedInfoResult result = null;
            try
            {
                // Same pattern as GetDocument, using the proxy's user index method.
                result = retry(m_shared.TranceUserIndexes, arg);
            }
            finally
            {
                CDtDbmLogging.LogFunctionEnd("Return : {0}", result);
            }
            return result;
        }

        /// <summary>
        /// 拡張情報の更新
        /// </summary>
        public CDtIpcExtendedInfoResult SetDocument(string i_libraryPath, CDtIpcExtendedInfoArgument i_arg)
        {
            CDtIpcExtendedInfoResult result = null;
            try
            {
                CDtDbmLogging.LogFunctionStart("IpcExtendedInfoArgument : {0}", i_arg);

                // PDFファイルのみ対象
                if (i_arg != null && i_arg.Path.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase))
                {
                    // The library path is turned into the ID under which library settings are
                    // keyed, and those settings are loaded fresh on every call.
                    string libraryID = CDtCommonFunctions.GetCabinetsHashCode(i_libraryPath);

                    CDtDbmSettings settings = CDtDbmSettings.LoadFromOtherThanDBM(libraryID);
                    CDtDbmLibrarySettings librarySettings = settings.Library(libraryID);

                    bool crawl = false;
                    // The library's Crawl value must parse as true, as the "True" written by
                    // SaveTemporarLibraryData does. A missing library or an unparseable value
                    // counts as not crawling and returns null.
                    if (librarySettings != null && bool.TryParse(librarySettings["Crawl"], out crawl) && crawl)
                    {
                        result = retry(m_shared.SetDocument, i_arg);
                    }
                }
                return result;
            }
            finally
            {
                CDtDbmLogging.LogFunctionEnd("Return : {0}", result);
            }
        }

        /// <summary>
        /// MVIのクローリング設定の更新
        /// </summary>
        /// <param name="i_arg"></param>
        [CDtApiId("DMS", "62")]
        public void SetCrawlState(CDtIpcCrawlSettingInfoArgument i_arg)
        {
            CDtIpcCrawlSettingInfoResult result = null;
            try
            {
                CDtDbmLogging.LogFunctionStart("IpcCrawlSettingInfoArgument : {0}", i_arg);
                result = retry(m_shared.SetCrawlState, i_arg);

                // A null result or ResultCode 0 counts as success; any other code is turned into
                // an exception.
                if (result != null && result.ResultCode != 0)
                {
                    throwCrawlStateSettingException(result);
                }
            }
            finally
            {
                CDtDbmLogging.LogFunctionEnd("Return : {0}", result);
            }
        }

        /// <summary>
        /// Maps server result codes to exceptions: 1 item not found, 2 the CDt access exception, 3
        /// argument, 4 UnauthorizedAccessException, 5 file not found, 6 IO. Any other code gives
        /// InvalidOperationException, so the method never returns normally.
        /// </summary>
        private static void throwCrawlStateSettingException(CDtIpcCrawlSettingInfoResult result)
        {
            const int IO_ERROR = 6;
            const int FILE_NOT_FOUND_ERROR = 5;
            const int UNAUTHORIZED_ERROR = 4;
            const int PARAM_ERROR = 3;
            const int ACCESS_ERROR = 2;
            const int NOT_FOUND_ERROR = 1;

            if (result.ResultCode == NOT_FOUND_ERROR)
            {
                throw CDtItemNotFoundException.NewInstance("Crawl State Setting Failed.");
            }
            else if (result.ResultCode == ACCESS_ERROR)
            {
                throw CDtUnauthorizedAccessException.NewInstance("Crawl State Setting Failed.");
            }
            else if (result.ResultCode == PARAM_ERROR)
            {
                throw CDtArgumentException.NewInstance("Crawl State Setting Failed.");
            }
            else if (result.ResultCode == UNAUTHORIZED_ERROR)
            {
                throw new UnauthorizedAccessException("Crawl State Setting Failed.");
            }
            else if (result.ResultCode == FILE_NOT_FOUND_ERROR)
            {
                throw new System.IO.FileNotFoundException("Crawl State Setting Failed.");
            }
            else if (result.ResultCode == IO_ERROR)
            {
                throw new System.IO.IOException("Crawl State Setting Failed.");
            }
            else
            {
                throw new InvalidOperationException("Crawl State Setting Failed.");
            }
        }
    }
}
