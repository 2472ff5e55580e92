/*
 * Runs each configured component's user-data upgrade on a BackgroundWorker thread and reports the
 * combined outcome through UpgradeCompletedEvent. DoWork reads the component list and finds each
 * component's upgrade type by namespace, either in this assembly or in a loaded module file. It
 * creates that type, calls its upgrade method with the previous version, and records one status
 * per component in the list given to the constructor. The error flag and the collected error text
 * are written on the worker thread and read by the completion handler, which runs after DoWork
 * ends.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Globalization;

using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Language;

namespace Selnevel.elroVo.Common.Configuration.Upgrade {
    internal sealed class CDtUpdateProcessingAsync : IDisposable {
        private BackgroundWorker m_worker = null;
        private CDtComponentTargetAccessor m_targetAccessor = null;
        private CDtUpgradeResource m_resource = null;
        /// <summary>
        /// Owned by the caller: the worker adds entries to it, and the same list is handed back in
        /// the completion event.
        /// </summary>
        private CDtComponentUpgradeStatusList m_statusList = null;

        /// <summary>
        /// Once any component fails this stays true for the rest of the run, so one NG makes the
        /// whole run NG.
        /// </summary>
        private bool m_isErrorEnd = false;
        private CIwLogger m_logger = CIwLogManager.GetLogger("UPG");

        /// <summary>
        /// Filled only at the end of DoWork and only when the error flag is set; otherwise it stays
        /// null.
        /// </summary>
        private string m_errorMsg;

        internal event EventHandler<UpgradeCompletedEventArgs> UpgradeCompletedEvent = null;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_statusList"></param>
        public CDtUpdateProcessingAsync( CDtComponentUpgradeStatusList i_statusList ) {
            // Create an instance of the BackgroudWorker class.
            m_worker = new BackgroundWorker();

            m_worker.DoWork += new DoWorkEventHandler(bw_DoWork);
            // DoWork runs on a thread-pool thread; RunWorkerCompleted is raised through the
            // synchronization context captured by RunWorkerAsync, which means the calling thread
            // when that is a UI thread.
            m_worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(dataUpgradeCompletedEventHandler);

            m_statusList = i_statusList;
            m_resource = new CDtUpgradeResource();
            m_isErrorEnd = false;
            m_targetAccessor = new CDtComponentTargetAccessor();
        }

        public void Execute( string oldMinorVersion ) {
            // The version string becomes DoWork's e.Argument and is passed to every component;
            // BackgroundWorker throws if this is called again while a run is still busy.
            m_worker.RunWorkerAsync( oldMinorVersion );
        }

        private void dataUpgradeCompletedEventHandler( object sender, RunWorkerCompletedEventArgs e ) {
            try {
                m_logger.LogLocalFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );

                UpgradeCompletedEventArgs arg = new UpgradeCompletedEventArgs();
                arg.UpgradeStatusList = m_statusList;
                // NG when some component returned NG or threw from its upgrade, or when the
                // worker itself failed.
                if( m_isErrorEnd == false && e.Error == null ) {
                    arg.ResultKinds = UpgradeResultKinds.OK;
                }
                else {
                    arg.ResultKinds = UpgradeResultKinds.NG;
                }
                // A worker exception's message takes precedence over the collected text; when
                // there is neither, the message is null.
                arg.ErrorMessage = ( e.Error != null ) ? e.Error.Message : m_errorMsg;
                UpgradeCompletedEvent( this, arg );
            }
            finally {
                m_logger.LogLocalFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
            }
        }

        void bw_DoWork( object sender, DoWorkEventArgs e ) {
            try {
                m_logger.LogLocalFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );


                // UIタスクではないため明示的にカルチャを設定する
                string culture = CIwLanguage.GetCurrentLocale().LocaleCode;
                // An empty locale code leaves the thread's default UI culture in place.
                if( !string.IsNullOrEmpty( culture ) ) {
                    Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo( culture );
                }

                CDtComponentUpgradeList comList = m_targetAccessor.Read();
                string dir = CIwAppEnvironment.GetInstallPath();

                StringBuilder errCode = new StringBuilder();

                // Built once and reused for every component call.
                object[] arg = new object[] { e.Argument };
                foreach( CDtComponent com in comList.ComponentList ) {
                    CDtComponentStatus status = new CDtComponentStatus();

                    status.Module = com.Module;
                    // Only a missing file and exceptions thrown by the component's own code are
                    // caught here; any other exception leaves the loop, ends DoWork and reaches
                    // the completion handler as e.Error, which gives NG.
                    try {
                        // The component modules are part of the core assembly now: the module file
                        // is loaded only for a component the core does not hold. Module is
                        // appended directly to the install path, so one of the two must supply the
                        // directory separator.
                        Assembly assembly = typeof( CDtUpdateProcessingAsync ).Assembly;
                        if( assembly.GetType( com.NameSpace + ".CDtComponentUpgradeImpl" ) == null ) {
                            assembly = Assembly.LoadFrom( dir + com.Module );
                        }
                        if( assembly != null ) {
                            // The type is looked up again in whichever assembly was chosen; if it
                            // is not found, the component is skipped silently with no status
                            // entry.
                            Type t = assembly.GetType( com.NameSpace + ".CDtComponentUpgradeImpl" );
                            if( t != null ) {
                                //コンストラクタ引数無しのインスタンスを生成する
                                CultureInfo ci = CultureInfo.InstalledUICulture;
                                // Calls the public parameterless constructor; an exception from
                                // that constructor or from the upgrade call below arrives wrapped
                                // in TargetInvocationException.
                                Object obj = t.InvokeMember(
                                    null,
                                    BindingFlags.CreateInstance,
                                    null,
                                    null,
                                    null,
                                    ci );

                                //メソッドを呼び出す
                                CDtUpgradeResult result = (CDtUpgradeResult)t.InvokeMember(
                                    "UpgradeUserData",
                                    BindingFlags.InvokeMethod,
                                    null,
                                    obj,
                                    arg,
                                    ci );

                                // The component's ApplicationName is used as a resource key to get
                                // the display name for logs and error text.
                                string appName = m_resource.GetApplicationName( com.ApplicationName );

                                if( result.Result == UpgradeResultKinds.OK ) {
                                    m_logger.LogComment( 65535u, "Upgrade OK={0}", appName );
                                }
                                else if( result.Result == UpgradeResultKinds.NG ) {
                                    m_logger.LogComment( 65535u, "Upgrade NG={0};code={1}", appName, result.ErrorCode );
                                    m_isErrorEnd = true;
                                    string msg = m_resource.MessageIDGlossary;
                                    status.ErrorCode = result.ErrorCode;
                                    // Adds one line per failing component, for example "Viewer
                                    // <glossary text>E01" followed by a newline.
                                    errCode.Append( appName ).Append( " " ).Append( msg ).Append( result.ErrorCode ).Append( Environment.NewLine );
                                }
                                else {
                                    // Any result other than OK or NG is treated as not needed.
                                    m_logger.LogComment( 65535u, "Upgrade NotNeed={0}", appName );
                                }

                                status.Result = result.Result;
                                // A status is added here only when the type was found and the call
                                // returned. Load failures leave no entry for that module.
                                m_statusList.Add( status );
                            }
                        }
                    }
                    catch( System.IO.FileNotFoundException ex ) {
                        // A missing module file is only logged: the error flag stays unset and no
                        // status is added, so the run can still end OK.
                        m_logger.LogErrorException( ex.InnerException );
                    }
                    catch( System.Reflection.TargetInvocationException ex ) {
                        // InnerException is what the component itself threw; the run becomes NG
                        // and a status is recorded without an error code.
                        m_logger.LogErrorException( ex.InnerException );
                        m_isErrorEnd = true;
                        status.Result = UpgradeResultKinds.NG;
                        m_statusList.Add( status );
                    }
                }
                if( m_isErrorEnd ) {
                    // Stored for the completion handler, which reads it after DoWork has returned.
                    m_errorMsg = errCode.ToString();
                }
            }
            finally {
                m_logger.LogLocalFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
            }
        }

        /// <summary>
        /// Disposes the worker and closes the resource window; fields are nulled so a second call
        /// does nothing.
        /// </summary>
        private void Dispose( bool disposing ) {
            if( disposing ) {
                if( m_worker != null ) {
                    m_worker.Dispose();
                    m_worker = null;
                }
                if( m_resource != null ) {
                    m_resource.Close();
                    m_resource = null;
                }
                disposing = false;
            }
        }

        public void Dispose() {
            Dispose( true );
            GC.SuppressFinalize( this );
        }
    }
}
