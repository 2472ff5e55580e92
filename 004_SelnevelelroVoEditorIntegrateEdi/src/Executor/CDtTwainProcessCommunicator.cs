/*
 * Starts an x86 helper executable as a child process and talks to it over a named pipe, handing
 * callers a line reader and writer on that pipe. The child is started lazily: either stream getter
 * starts a new one when none exists or the last one has exited. The parent window handle and this
 * process's id go to the child through environment variables. FinalizeProcessCommunicator asks the
 * child to quit with a "KILL" line, or kills it outright, then disconnects and disposes the pipe.
 * Dispose closes the streams and the pipe but leaves the process alone.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Pipes;
using System.Diagnostics;
using System.Security.Permissions;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Terminal;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Executor
{
    class CDtTwainProcessCommunicator : IDisposable
    {
        #region Field

        /// <summary>
        /// Process name checked with GetProcessesByName before killing; the check matches any
        /// running process of that name, not only the one tracked in m_process.
        /// </summary>
        private const String TWAIN_CONTROLLER_PROCESS_NAME = "elroVo.Common.ScanTwain";

        /// <summary>
        /// プロセス
        /// </summary>
        private Process m_process = null;

        /// <summary>
        /// パイプサーバ
        /// </summary>
        private NamedPipeServerStream m_pipeServer = null;

        /// <summary>
        /// パイプライトストリーム
        /// </summary>
        private StreamWriter m_pipeStreamWriter = null;

        /// <summary>
        /// パイプリードストリーム
        /// </summary>
        private StreamReader m_pipeStreamReader = null;

        /// <summary>
        /// Window coordinates are only stored and exposed through properties; createTwainProcess
        /// passes the handle to the child but not these values.
        /// </summary>
        private Double m_parentWindowLeft = 0;
        private Double m_parentWindowTop = 0;
        private IntPtr m_parentWindowHandle = IntPtr.Zero;

        private static String CLASS_NAME = "CDtTwainProcessCommunicator";

        #endregion

        #region Property

        public String SelectScanDriverName
        {
            get;
            set;
        }

        /// <summary>
        /// プロセス起動時に指定する親ウインドウのプロパティです。
        /// </summary>
        public IntPtr ParentWindowHandle
        {
            get
            {
                return this.m_parentWindowHandle;
            }
        }

        /// <summary>
        /// 親ウインドウの左座標のプロパティです。
        /// 子プロセスはこの値を介して各ウインドウの表示位置を調整します。
        /// </summary>
        public Double ParentWindowLeft
        {
            get
            {
                return this.m_parentWindowLeft;
            }
        }

        /// <summary>
        /// 親ウインドウの上座標のプロパティです。
        /// 子プロセスはこの値を介して各ウインドウの表示位置を調整します。
        /// </summary>
        public Double ParentWindowTop
        {
            get
            {
                return this.m_parentWindowTop;
            }
        }

        /// <summary>
        /// プロセスが実行されているかどうか
        /// </summary>
        public Boolean IsProcessAlived
        {
            [SecurityPermissionAttribute(SecurityAction.Demand,
                                         Flags=SecurityPermissionFlag.UnmanagedCode)]
            get
            {
                // False when no child was ever started or the started one has exited;
                // FinalizeProcessCommunicator uses this to decide whether sending "KILL" can reach
                // anyone.
                if(this.m_process == null || this.m_process.HasExited)
                {
                    return false;
                }

                return true;
            }
        }
        #endregion

        #region Constructor・Destructor

        /// <summary>
        /// Private so every instance must be built with a parent window handle.
        /// </summary>
        private CDtTwainProcessCommunicator()
        {
            // NOP
        }

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="i_value">プロセス起動時に親ウインドウとして設定するウインドウハンドル</param>
        public CDtTwainProcessCommunicator(IntPtr i_value)
        {
            this.m_parentWindowHandle = i_value;
        }

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="i_value">プロセス起動時に親ウインドウとして設定するウインドウハンドル</param>
        /// <param name="i_windowLeft">親ウインドウの左座標</param>
        /// <param name="i_windowTop">親ウインドウの上座標</param>
        public CDtTwainProcessCommunicator(IntPtr i_value, Double i_windowLeft, Double i_windowTop):this(i_value)
        {
            // The handle is already set by the chained constructor; only the coordinates are added
            // here.
            this.m_parentWindowLeft = i_windowLeft;
            this.m_parentWindowTop  = i_windowTop;
        }
        #endregion

        #region Public Method

        /// <summary>
        /// May start the child and block until it connects. After a restart this returns a reader
        /// over the new pipe, so a reader taken earlier still wraps the disposed one.
        /// </summary>
        public StreamReader GetPipeStreamReader()
        {
            this.createProcessIfNothing();

            return this.m_pipeStreamReader;
        }

        /// <summary>
        /// Shares the pipe with GetPipeStreamReader; both streams are recreated together whenever
        /// the child is restarted.
        /// </summary>
        public StreamWriter GetPipeStreamWriter()
        {
            this.createProcessIfNothing();

            return this.m_pipeStreamWriter;
        } 

        /// <summary>
        /// プロセスと接続したハンドルをクローズします。
        /// </summary>
        [ SecurityPermissionAttribute( SecurityAction.Demand,
                                       Flags=SecurityPermissionFlag.UnmanagedCode ) ]
        public void FinalizeProcessCommunicator( Boolean i_isNoError )
        {
            String methodName = CLASS_NAME + "." +
                                System.Reflection.MethodBase.GetCurrentMethod().Name;

            try
            {
                CDtDefines.Logger.LogFunctionStart( methodName, "Argument1 = {0}", i_isNoError );

                // With no pipe there was never a child started by this instance, so nothing is
                // sent, killed or closed.
                if(this.m_pipeServer != null)
                {
                    // Normal end: the child is asked to exit by itself. If the write fails because
                    // the pipe is broken (IOException) or the writer is already closed
                    // (ObjectDisposedException), the code falls back to killing the process.
                    if( i_isNoError == true )
                    {
                        try {
                            if( this.IsProcessAlived == true &&
                                this.m_pipeStreamWriter != null )
                            {
                                this.m_pipeStreamWriter.WriteLine("KILL");
                            }
                        } catch( IOException e ) {
                            CDtDefines.Logger.LogErrorException( e );
                            if( Process.GetProcessesByName( TWAIN_CONTROLLER_PROCESS_NAME ).Length > 0 )
                            {
                                if( this.m_process != null )
                                {
                                    this.m_process.Kill();
                                }
                            }
                        } catch( ObjectDisposedException e ) {
                            CDtDefines.Logger.LogErrorException( e );
                            if( Process.GetProcessesByName( TWAIN_CONTROLLER_PROCESS_NAME ).Length > 0 )
                            {
                                if( this.m_process != null )
                                {
                                    this.m_process.Kill();
                                }
                            }
                        }
                    }
                    else
                    {
                        // Error path: no message is sent; the tracked process is killed as long as
                        // some process with the helper's name is running.
                        if( Process.GetProcessesByName( TWAIN_CONTROLLER_PROCESS_NAME ).Length > 0 )
                        {
                            if( this.m_process != null )
                            {
                                this.m_process.Kill();
                            }
                        }
                    }

                    try
                    {
                        // Disconnect is only called on a connected pipe; a pipe that is already
                        // closed throws ObjectDisposedException, which is logged and ignored.
                        if( this.m_pipeServer.IsConnected == true )
                        {
                            this.m_pipeServer.Disconnect();
                        }
                    }
                    catch( ObjectDisposedException e )
                    {
                        // クローズ済みの場合は無視する。
                        CDtDefines.Logger.LogErrorException( e );
                    }
                    catch( InvalidOperationException e )
                    {
                        CDtDefines.Logger.LogErrorException( e );
                    }

                    // Clearing the field makes a repeated call, and a later Dispose, skip all pipe
                    // handling; the reader and writer fields are left as they are.
                    this.m_pipeServer.Close();
                    this.m_pipeServer.Dispose();
                    this.m_pipeServer = null;
                }
            } catch( InvalidOperationException e ) {
                    CDtDefines.Logger.LogErrorException( e );
            } catch( IOException e ) {
                    CDtDefines.Logger.LogErrorException( e );
            } finally {
                CDtDefines.Logger.LogFunctionEnd( methodName );
            }
        }
        #endregion

        #region IDisposable メンバー
        /// <summary>
        /// Standard dispose pattern; no finalizer is declared, so SuppressFinalize has no finalizer
        /// to cancel here.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        protected virtual void Dispose(bool disposing)
        {
            // Closing the writer and reader also closes the pipe they wrap. All of this only runs
            // while m_pipeServer is non-null, that is, before FinalizeProcessCommunicator has run.
            if (disposing)
            {
                if (this.m_pipeServer != null)
                {
                    if(this.m_pipeStreamWriter != null)
                    {
                        this.m_pipeStreamWriter.Close();
                    }
                    if(this.m_pipeStreamReader != null)
                    {
                        this.m_pipeStreamReader.Close();
                    }
                    
                    this.m_pipeServer.Close();
                }
            }
        }

        /// <summary>
        /// Twainプロセスを起動します。
        /// </summary>
        [ SecurityPermissionAttribute( SecurityAction.Demand,
                                       Flags=SecurityPermissionFlag.UnmanagedCode ) ]
        private void createProcessIfNothing()
        {
            // プロセスが生存していない場合は、プロセスを立ち上げる。
            if( this.m_process == null ||
                this.m_process.HasExited == true )
            {
                // Reached on the first stream request and again after the child has exited, so a
                // crashed child is replaced transparently on the next getter call.
                this.createTwainProcess();
            }
        }

        /// <summary>
        /// Twainプロセスを生成する。
        /// </summary>
        [SecurityPermissionAttribute( SecurityAction.Demand,
                                       Flags=SecurityPermissionFlag.UnmanagedCode ) ]
        private void createTwainProcess()
        {
            String methodName = CLASS_NAME + "." +
                                System.Reflection.MethodBase.GetCurrentMethod().Name;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart( methodName );

                // x86 のプロセスを起動する。
                String workingDirectory    = iW.Common.Library.Data.CIwAppEnvironment.GetInstallPath() + "x86";
                // The executable lives in an "x86" subfolder of the install path, which is also
                // used as its working directory.
                String exePath             = workingDirectory + System.IO.Path.DirectorySeparatorChar + "elroVo.Common.ScanTwain.exe";
                ProcessStartInfo proSInfo  = new ProcessStartInfo( exePath );
                proSInfo.WorkingDirectory  = workingDirectory;
                // Must be false, because ProcessStartInfo.EnvironmentVariables only takes effect
                // when the shell is not used to start the process.
                proSInfo.UseShellExecute   = false;
                //仕組みとしてはこのハンドル値から使用されるので、ここが空だとエラーになります。
                if( this.m_parentWindowHandle.ToString() != null )
                {
                    // The handle is passed as the decimal text produced by IntPtr.ToString.
                    proSInfo.EnvironmentVariables.Add( "SELNEVEL_ELROVO_SCAN_TWAIN_PARENT_WINDOW_PNT", this.m_parentWindowHandle.ToString() );
                }
                // Invariant culture keeps the id as plain digits. The same id is given to the
                // child and appended to the pipe name: id 4120 gives "<exclusive name>_4120", so
                // separate editor processes get separate pipes.
                String contParentProcessId = Process.GetCurrentProcess().Id.ToString(CultureInfo.InvariantCulture);
                proSInfo.EnvironmentVariables.Add( "SELNEVEL_ELROVO_SCAN_TWAIN_PARENT_PROCESS_ID", contParentProcessId );
                String pipeName = CDtTerminalManager.CreateTerminalExclusiveName( CDtTerminalManager.DtExclusiveType.NamedPipe, "SELNEVEL_ELROVO_COMMON_SCAN_TWAIN_PIPE" ) +
                                    "_" +
                                    contParentProcessId;
                // On restart the old pipe is disposed first, since the new server reuses the same
                // name.
                if( this.m_pipeServer != null )
                {
                    this.m_pipeServer.Dispose();
                }
                // The server is created before the child starts so the pipe already exists when
                // the child tries to connect. WaitForConnection then blocks the calling thread
                // until a client connects.
                this.m_pipeServer         = new NamedPipeServerStream(pipeName);
                this.m_process            = Process.Start(proSInfo);
                this.m_pipeServer.WaitForConnection();
                this.m_pipeStreamWriter   = new StreamWriter( this.m_pipeServer );
                // AutoFlush sends each WriteLine at once; the "KILL" line in
                // FinalizeProcessCommunicator depends on this to reach the child.
                this.m_pipeStreamWriter.AutoFlush = true;
                this.m_pipeStreamReader   = new StreamReader( this.m_pipeServer );
            } finally {
                // Only logging is in the finally; exceptions from Process.Start or the pipe pass
                // straight to the getter's caller.
                CDtDefines.Logger.LogLocalFunctionEnd( methodName );
            }
        }
    }
}
