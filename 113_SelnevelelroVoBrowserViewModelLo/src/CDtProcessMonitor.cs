/*
 * Opens a document from a cabinet or folder, either in an external program, through an Office
 * close watcher, or in the integrated editor, and after the document is closed runs automatic
 * check-in or upload back into its cabinet. The StartMonitor overloads store the existence and
 * annotation flags and then call the path-based overload. That overload classifies the launch with
 * CDtAutoCheckInUtility.CanStartProcess and then does one of four things: fails with a rollback,
 * registers an Office close callback, hands PDF and .iwb files to the editor, or calls
 * Process.Start. A watched launch adds this monitor to RootNode.ProcessMonitorList. When the
 * process exits or Office reports the close, processExitedCommon asks the user, resolves the
 * cabinet and file item, performs the action, and always ends in finalizeProcessExitedCommon,
 * which notifies ProcessExited, unregisters the monitor and shows failures. The static
 * StartMonitorForBeginners opens a beginners' guide once, guarded by a marker file.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Security;
using System.Security.Permissions;
using System.Text;
using System.Windows.Threading;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Common.OfficeInterop;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using System.Collections.ObjectModel;


namespace Selnevel.elroVo.Browser.ViewModel.Logic
{

    /// <summary>
    /// 参照ファイル起動監視クラス.
    /// </summary>
    public class CDtProcessMonitor
    {
        #region 内部クラスから呼ばれるためにpublicにする変数

        /// <summary>
        /// 起動した参照ファイルのファイルアイテム
        /// </summary>
        [CLSCompliant(false)]
        public CDtFileItem FileItem
        {
            get
            {
                // Reads straight from the shared monitor data, so a FileItem replaced during exit
                // handling, for example after AutoUploadAction or setNewFileItemForCategory, is
                // what callers see here afterwards.
                return m_processMonitorData.FileItem;
            }
        }

        /// <summary>
        /// 起動した参照ファイルのロケーション
        /// </summary>
        [CLSCompliant(false)]
        public string Location
        {
            get
            {
                // Location is also the key that finalizeProcessExitedCommon compares, ignoring
                // case, to find and remove this monitor from RootNode.ProcessMonitorList, and the
                // key used to look up the file binding before the check-in dialog.
                return m_processMonitorData.Location;
            }
        }

        /// <summary>
        /// 起動した参照ファイルのファイル名
        /// </summary>
        [CLSCompliant(false)]
        public string FileName
        {
            get
            {
                // FileName is the name shown in the auto check-in dialog that processExitedCommon
                // opens after the file closes.
                return m_processMonitorData.FileName;
            }
        }

        #endregion

        #region privateメンバ変数

        // 起動した参照ファイルのプロセス
        private Process m_monProcess;

        // 自動チェックイン・更新子ファイルを起動可能か
        private DtCanStartType m_executable;

        // プロセスが終了した際に呼ばれるイベント
        private EventHandler m_processExited;

        /// <summary>
        /// Holds the launch inputs (file path, location, checkout mode, cabinet, root node,
        /// arguments) and the ResultData that every StartMonitor path returns; exit handling writes
        /// its outcome into the same object and may replace its FileItem, Cabinet and ResultData.
        /// </summary>
        private CDtProcessMonitorData m_processMonitorData;

        /// <summary>
        /// Supplies the Agent used to run dialogs on the owner window's dispatcher, the
        /// EditorProcessManager that opens the editor, and the list of library paths kept out of
        /// auto check-in.
        /// </summary>
        private CDtLogicViewModel m_logicViewModel;

        /// <summary>
        /// Set only by the three-argument StartMonitor; when true an .iwb file sent to the editor
        /// opens in annotation mode instead of binder mode, and otherwise it keeps whatever value
        /// an earlier call left.
        /// </summary>
        private bool m_annotationEditorOpenable;

        #endregion

        #region プロパティ

        /// <summary>
        /// プロセスが終了した際に呼ばれるイベント
        /// </summary>
        public EventHandler ProcessExited
        {
            get
            {
                // finalizeProcessExitedCommon invokes this delegate with this monitor as sender
                // and null event arguments, before the monitor is removed from the list and before
                // any failure message is shown.
                return m_processExited;
            }
            set
            {
                m_processExited = value;
            }
        }

        #endregion

        /// <summary>
        /// ファイル実体有無
        /// </summary>
        private bool m_isExist = true;

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="i_processMonitorData">
        /// 参照ファイル起動監視クラスのパラメータ
        /// </param>
        public CDtProcessMonitor(CDtLogicViewModel i_logicViewModel, CDtProcessMonitorData i_processMonitorData)
        {
            // Nothing is checked here; the monitor data is dereferenced at once by StartMonitor
            // and by every property getter, so both arguments must be supplied before any other
            // member is used.
            m_logicViewModel = i_logicViewModel;

            m_processMonitorData = i_processMonitorData;
        }

        /// <summary>
        /// 参照ファイルを起動する.
        /// </summary>
        /// <param name="isExist">
        /// ファイル実体有無
        /// </param>
        /// <returns>
        /// 参照ファイル起動結果
        /// </returns>
        [SecurityCritical]
        public CDtResultData StartMonitor(bool isExist)
        {
            // This overload passes an empty application path, so the file is started through its
            // own shell association in the branch that tests IsNullOrEmpty, and
            // m_annotationEditorOpenable is left unchanged.
            m_isExist = isExist;

            return this.StartMonitor(string.Empty);
        }

        /// <summary>
        /// 参照ファイルを起動する.
        /// </summary>
        /// <param name="isExist">
        /// ファイル実体有無
        /// </param>
        /// <returns>
        /// 参照ファイル起動結果
        /// </returns>
        [SecurityCritical]
        public CDtResultData StartMonitor(string applicationPath, bool isExist, bool i_annotationEditorOpenable)
        {
            // Both flags are stored before delegating because excuteEditorProcess reads m_isExist
            // and the .iwb branch reads m_annotationEditorOpenable later within the same call.
            m_isExist = isExist;

            m_annotationEditorOpenable = i_annotationEditorOpenable;

            return this.StartMonitor(applicationPath);
        }

        /// <summary>
        /// 参照ファイルを起動する.
        /// </summary>
        /// <param name="i_applicationPath">
        /// 開く対象のアプリケーションのパス
        /// </param>
        /// <returns>
        /// 参照ファイル起動結果
        /// </returns>
        [ SecurityPermission( SecurityAction.Demand, UnmanagedCode = true ) ]
        public CDtResultData StartMonitor( string i_applicationPath )
        {
            // Success is the starting value, so a launch that reaches the end without any branch
            // changing it, including a CanStartProcess value none of the branches below handle,
            // returns Success.
            m_processMonitorData.ResultData.Result = DtResultType.Success;

            try
            {
                CDtDefines.Logger.LogFunctionStart( this.GetType().Name + '.' + CIwLogger.GetMethodName(), "CheckoutMode={0}", m_processMonitorData.CheckoutMode.ToString() );

                i_applicationPath = i_applicationPath ?? CDtBrowserUtility.ValidateArgument<string>( i_applicationPath, "i_applicationPath" );

                var path = i_applicationPath;

                //Check OutMode
                if ( m_processMonitorData.CheckoutMode.Equals( DtCheckoutMode.INIT ) )
                {
                    // INIT checkout mode returns Cancel before CanStartProcess is asked; the
                    // finally block still writes the end log, with m_executable still holding its
                    // previous value.
                    m_processMonitorData.ResultData.Result = DtResultType.Cancel;
                    return m_processMonitorData.ResultData;
                }

                // CanStartProcess classifies the launch from file path, application path and
                // checkout mode; the value is kept in m_executable so the finally block can log it
                // alongside the result.
                this.m_executable = CDtAutoCheckInUtility.CanStartProcess( m_processMonitorData.FilePath, path, m_processMonitorData.CheckoutMode );

                // 自動チェックイン登録不可
                if ( this.m_executable == DtCanStartType.MultiNG )
                {
                    // MultiNG fails with an error type, message and detail exception; the checkout
                    // is undone and the binding removed only when the file has no real copy, that
                    // is when m_isExist is false.
                    m_processMonitorData.ResultData.Result = DtResultType.Failure;
                    m_processMonitorData.ResultData.ErrorType = DtResultErrorType.Error;
                    var errorCode = "001";
                    m_processMonitorData.ResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData( null, "MG_FLV_0050", CDtBrowserErrorCodeManager.Instance.GetProperty( errorCode ) );
                    m_processMonitorData.ResultData.DetailData = new CDtOutputBarException( string.Empty, CDtBrowserModuleIDManager.Instance.GetProperty( CIwLogger.GetMethodName() ), CDtBrowserErrorCodeManager.Instance.GetPropertyNumber( errorCode ) );
                    if ( !m_isExist )
                    {
                        if ( m_processMonitorData.Cabinet != null && m_processMonitorData.Cabinet.CheckinManagement )
                        {
                            // UndoCheckOut runs only when a cabinet is present and has check-in
                            // management enabled; RemoveFileItemBind then drops the Browse binding
                            // for this location and path whether or not a cabinet exists.
                            m_processMonitorData.Cabinet.UndoCheckOut( m_processMonitorData.FileItem );
                        }

                        CDtAutoCheckInUtility.RemoveFileItemBind( this.m_processMonitorData.Location, this.m_processMonitorData.FilePath, DtProcessType.Browse );
                    }
                    return m_processMonitorData.ResultData;
                }
                else if ( this.m_executable == DtCanStartType.XmlNG )
                {
                    //未対応アプリケーション
                    m_processMonitorData.ResultData.Result = DtResultType.Failure;
                    // XmlNG sets Result and the message but leaves ErrorType as it was, and,
                    // unlike MultiNG, undoes the checkout and removes the binding whatever
                    // m_isExist is.
                    var errorCode = "011";
                    m_processMonitorData.ResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData( null, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty( errorCode ) );

                    if ( m_processMonitorData.Cabinet != null && m_processMonitorData.Cabinet.CheckinManagement )
                    {
                        m_processMonitorData.Cabinet.UndoCheckOut( m_processMonitorData.FileItem );
                    }

                    CDtAutoCheckInUtility.RemoveFileItemBind( this.m_processMonitorData.Location, this.m_processMonitorData.FilePath, DtProcessType.Browse );

                    return m_processMonitorData.ResultData;
                }
                else if ( this.m_executable == DtCanStartType.MonitorOK || this.m_executable == DtCanStartType.MonitorNG || this.m_executable == DtCanStartType.ApplicationNG )
                {
                    // canClosedMonitor decides whether the launched file is watched and
                    // registered; it turns true only for MonitorOK with auto check-in enabled and
                    // a mode of local or network check-in management or network direct edit.
                    // Example: MonitorOK with auto check-in on but READ_ONLY mode leaves it false,
                    // so the file is started but nothing runs when it closes.
                    var canClosedMonitor = false;

                    //Is closed monitor
                    if ( this.m_executable != DtCanStartType.ApplicationNG && this.m_executable != DtCanStartType.MonitorNG )
                    {
                        if ( CDtUserSettings.SystemSettingXmlDocument.IsAutoCheckIn.Equals( true ) &&
                            ( m_processMonitorData.CheckoutMode.Equals( DtCheckoutMode.LOCAL_CHECKINMANAGEMENT ) ||
                            m_processMonitorData.CheckoutMode.Equals( DtCheckoutMode.NETWORK_CHECKINMANAGEMENT ) ||
                            m_processMonitorData.CheckoutMode.Equals( DtCheckoutMode.NETWORK_DIRECTEDIT ) ) )
                        {
                            canClosedMonitor = true;
                        }
                    }

                    // When the file maps to an Office application type and closing should be
                    // watched, the Office close callback is tried before any Process is started.
                    var appType = CDtAutoCheckInUtility.CanOfficeApplicationStartProcess( m_processMonitorData.FilePath, path );
                    if ( appType != DtOfficeApplicationType.ApplicationNG && canClosedMonitor )
                    {
                        var officeAppProcessResult = this.startOfficeApplicationClosedMonitor( appType );

                        // Office watching succeeded: this monitor is registered and the method
                        // returns without calling Process.Start, since closedEventMethod will be
                        // called when Office closes the file.
                        if ( officeAppProcessResult.Result.Equals( DtResultType.Success ) )
                        {
                            if ( m_processMonitorData.RootNode != null && m_processMonitorData.RootNode.ProcessMonitorList != null )
                            {
                                m_processMonitorData.RootNode.ProcessMonitorList.Add( this );
                            }
                            return m_processMonitorData.ResultData;
                        }
                        else if ( officeAppProcessResult.Result.Equals( DtResultType.Cancel ) )
                        {
                            // Cancel covers the warning-dialog cases of
                            // startOfficeApplicationClosedMonitor; clearing the flag means the
                            // file is still launched below but neither watched nor registered.
                            canClosedMonitor = false;
                        }
                        else if ( officeAppProcessResult.Result.Equals( DtResultType.Failure ) )
                        {
                            // Failure copies the Office result's outcome, message and error type
                            // into the shared ResultData and returns without launching anything.
                            m_processMonitorData.ResultData.Result = officeAppProcessResult.Result;
                            m_processMonitorData.ResultData.ErrorMessageData = officeAppProcessResult.ErrorMessageData;
                            m_processMonitorData.ResultData.ErrorType = officeAppProcessResult.ErrorType;
                            return m_processMonitorData.ResultData;
                        }
                    }

                    // PDF and .iwb files aimed at the integrated editor executable skip
                    // Process.Start; the executable test is an ordinal, case-insensitive suffix
                    // match on the application path, so any folder holding that executable
                    // qualifies.
                    var isPdf = CDtBrowserCheckUtility.IsPdf( m_processMonitorData.FilePath );
                    var isIwb = CDtBrowserCheckUtility.IsIwb( m_processMonitorData.FilePath );

                    if (  ( isPdf || isIwb ) && i_applicationPath.EndsWith( "elroVo.Editor.Integrate.EditorProcess.exe", StringComparison.OrdinalIgnoreCase ) )
                    {
                        canClosedMonitor = false;

                        // A PDF always opens in annotation mode; an .iwb opens in annotation mode
                        // only when the caller allowed it, otherwise in binder mode, and neither
                        // is watched for closing.
                        if ( isPdf || m_annotationEditorOpenable )
                        {
                            return this.excuteEditorProcess( DtEditorStartUpType.Annotation );
                        }

                        if ( isIwb )
                        {
                            return this.excuteEditorProcess( DtEditorStartUpType.Binder );
                        }
                    }

                    // With no application path the document itself is started, so the shell picks
                    // its associated program; OtherArguments, if any, are passed unchanged as the
                    // argument string.
                    if ( string.IsNullOrEmpty( path ) )
                    {
                        ProcessStartInfo processStartInfo = new ProcessStartInfo(m_processMonitorData.FilePath);

                        //追加オプションがあれば、追加セット
                        if ( !string.IsNullOrEmpty( m_processMonitorData.OtherArguments ) )
                        {
                            processStartInfo.Arguments = m_processMonitorData.OtherArguments;
                        }

                        // ErrorDialog asks the system to show its own error dialog when the
                        // program cannot be started.
                        processStartInfo.ErrorDialog = true;

                        CDtDefines.Logger.LogWarning( "StartProcess" );
                        CDtDefines.Logger.LogComment( CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "{0} {1} at {2}", m_processMonitorData.FilePath, processStartInfo.Arguments,
                            this.GetType().Name + '.' + CIwLogger.GetMethodName() );
                        // Process.Start can return null when the shell hands the file to an
                        // already running process; that null is only treated as an error further
                        // down when the launch is being watched.
                        m_monProcess = Process.Start( processStartInfo );
                    }
                    else
                    {
                        ProcessStartInfo processStartInfo = new ProcessStartInfo();
                        processStartInfo.FileName = path;
                        // The document path is wrapped in quotes so a path with spaces stays one
                        // argument, and OtherArguments follow after one space. Example: file C:/My
                        // Docs/a.docx with OtherArguments /r gives the argument string "C:/My
                        // Docs/a.docx" /r.
                        string arg = "\"" + m_processMonitorData.FilePath + "\"";

                        //追加オプションがあれば、追加セット
                        if ( !string.IsNullOrEmpty( m_processMonitorData.OtherArguments ) )
                        {
                            arg = arg + " " + m_processMonitorData.OtherArguments;
                        }

                        processStartInfo.Arguments = arg;
                        processStartInfo.ErrorDialog = true;

                        CDtDefines.Logger.LogWarning( "StartProcess" );
                        CDtDefines.Logger.LogComment( CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "{0} {1} at {2}", path, processStartInfo.Arguments, this.GetType().Name + '.' + CIwLogger.GetMethodName() );
                        m_monProcess = Process.Start( processStartInfo );
                    }

                    // Only a watched launch checks the started process; when canClosedMonitor is
                    // false a null process is not an error and the result stays Success.
                    if(canClosedMonitor)
                    {
                        // Officeアプリのプロセス起動
                        if ( m_monProcess == null )
                        {//Officeアプリのプロセス起動失敗
                            m_processMonitorData.ResultData.Result = DtResultType.Failure;
                            m_processMonitorData.ResultData.ErrorType = DtResultErrorType.Error;
                            // A watched launch with no process object has nothing to attach the
                            // Exited handler to, so it fails with an error message instead of
                            // registering.
                            m_processMonitorData.ResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData( null, "MG_FLV_0078", CDtBrowserErrorCodeManager.Instance.GetProperty( "021" ) );
                            return m_processMonitorData.ResultData;
                        }

                        // プロセス終了時イベント処理(メソッドをｾｯﾄ)
                        m_monProcess.EnableRaisingEvents = true;
                        // EnableRaisingEvents must be true for Exited to fire; with no
                        // SynchronizingObject set the handler runs on a thread-pool thread, so the
                        // exit path reaches processExitedCommon off the UI thread.
                        m_monProcess.Exited += this.doForProcessExited;

                        // 起動した参照ファイルをリストに登録
                        if ( m_processMonitorData.RootNode != null && m_processMonitorData.RootNode.ProcessMonitorList != null )
                        {
                            // Registering here lets finalizeProcessExitedCommon find and remove
                            // this monitor by Location once the process has exited and check-in
                            // has run.
                            m_processMonitorData.RootNode.ProcessMonitorList.Add( this );
                        }
                    }
                }
            }
            finally
            {
                // The end log runs on every return, including the early Cancel and failure returns
                // and when excuteEditorProcess rethrows an exception.
                CDtDefines.Logger.LogFunctionEnd( GetType().Name + '.' + CIwLogger.GetMethodName(), "Result={0} Executable={1}", m_processMonitorData.ResultData.Result.ToString(), m_executable.ToString() );
            }

            return m_processMonitorData.ResultData;
        }

        /// <summary>
        /// 初心者向けガイドドキュメントの参照起動を行います.
        /// </summary>
        /// <param name="i_logicViewModel">
        /// ビジネスロジック ビューモデル
        /// </param>
        /// <returns>
        /// 参照ファイル起動結果
        /// </returns>
        public static CDtResultData StartMonitorForBeginners( CDtLogicViewModel i_logicViewModel )
        {
            // The result starts as Failure, so every early return below reports failure without
            // setting it; only an existing marker file and a completed editor request set Success.
            CDtResultData result = new CDtResultData( DtResultType.Failure );
            // The marker file lives under the user-neutral local app data folder; its presence
            // means the guide has already been attempted once.
            var beginnersManualStartupFilePath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath + CDtBrowserDataFileConstants.COMPLETE_OPEN_BEGINNERS_MANUAL_INI_FILE_PATH;
            var fullPath = string.Empty;
            var resultMessage = string.Empty;
            var initFileExists = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart( "CDtProcessMonitor." + CIwLogger.GetMethodName(), null );

                // initFileExists is read again in the finally block: when the marker already
                // exists the method returns Success immediately and the finally block writes
                // nothing.
                initFileExists = File.Exists( beginnersManualStartupFilePath );

                if ( initFileExists )
                {
                    result.Result = DtResultType.Success;

                    return result;
                }

                if ( i_logicViewModel == null )
                {
                    // Each failed precondition stores a short reason in resultMessage and returns;
                    // the finally block then writes that reason into the newly created marker
                    // file.
                    resultMessage = "Argument i_logicViewModel is null or empty.";

                    return result;
                }

                var sampleLibraryPath = CDtLibraryManager.GetInstance().GetSampleLibraryPath();

                if ( string.IsNullOrEmpty( sampleLibraryPath ) )
                {
                    resultMessage = "Failed get sample library path.";

                    return result;
                }

                // fullPath joins the sample library path, with a separator ensured, and the
                // localized guide name; it is both the item resolved by the cabinet and the single
                // entry of the DMS file data.
                fullPath = CDtBrowserPathUtility.ConcatSeparator( sampleLibraryPath ) + CDtBrowserLocalizeData.Instance.GetProperty( "GL_ELROVO_MANUAL_BEGINNERS" );
                var viewModel = CDtCabinetGetListCommon.GetRootFolderTreeItem( sampleLibraryPath, i_logicViewModel, true );

                // The root folder tree item built for the sample library must carry a logical root
                // node whose view item is the cabinet used to resolve the guide's local path.
                if ( viewModel == null || viewModel.LogicalRootNode == null )
                {
                    resultMessage = "Failed get viewModel.LogicalRootNode.";

                    return result;
                }

                CDtCabinet cabinet = viewModel.LogicalRootNode.ViewItem as CDtCabinet;
                CDtItem fileItem = CDtCommonDataUtility.CreateItem( fullPath, DtItemType.FILE );

                if ( cabinet == null )
                {
                    resultMessage = "Failed get cabinet.";

                    return result;
                }

                // The cabinet resolves the guide item to a direct local path; an empty path or one
                // with no file on disk fails, because the editor is given that path to open.
                var localPath = cabinet.GetDirectReferencePath( fileItem );

                if ( string.IsNullOrEmpty( localPath ) || !File.Exists( localPath ) )
                {
                    resultMessage = "Failed get localPath.";

                    return result;
                }

                // The sample library path serves as both active library and node path, and
                // fullPath is the only entry in the file list.
                var fileData = new CDtLibraryFileData( new Collection<string>( new List<string>() { fullPath } ), sampleLibraryPath, sampleLibraryPath, new Collection<string>() );
                CDtDefines.Logger.LogComment( CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "StartMonitorForSampleLibrary:libraryFileData={0}", fileData.ToString() );

                var startupInformation = new CDtStartupInformation();
                // The guide always opens in annotation mode, writable, with the splash shown and
                // no fax address or search word, unlike the settings excuteEditorProcess derives
                // from the cabinet.
                startupInformation.StartModeKey = DtEditorStartUpType.Annotation.ToString();
                startupInformation.CommandType = DtCommandType.Open;
                startupInformation.OpenFilePath = localPath;
                startupInformation.ReadOnly = false;
                startupInformation.FaxAddressFilePath = null;
                startupInformation.SearchWord = null;
                startupInformation.ShowSplash = true;
                startupInformation.DMSFileData = CDtDMSFileData.CreateInstance( fileData );

                // Open...
                i_logicViewModel.EditorProcessManager.OpenEditor( startupInformation, localPath );
                
                resultMessage = "Complete request open beginners manual.";

                // Success is set once OpenEditor returns without an exception; the result
                // OpenEditor returns is not examined here.
                result.Result = DtResultType.Success;

                return result;
            }
            catch ( Exception ex )
            {
                CDtDefines.Logger.LogErrorException( ex );
                // The exception is kept in DetailData so the finally block can write its type name
                // and message into the marker file.
                result.DetailData = ex;
                return result;
            }
            finally
            {
                // In the case of re-generate every first start-up...
                if ( !initFileExists )
                {
                    // Create the block file, even on failure...
                    try
                    {
                        // The marker is created whether the guide opened or not, so the attempt
                        // happens only on the first start; the stream from File.Create is closed
                        // at once so the StreamWriter below can reopen the path.
                        File.Create( beginnersManualStartupFilePath ).Close();

                        // Write the failure reason...
                        using ( StreamWriter failureReasonWriter = new StreamWriter(
                            beginnersManualStartupFilePath,
                            false, // not appending means overwrite...
                            Encoding.GetEncoding( "utf-16LE" ) ) ) // Unicode...
                        {
                            // The marker content is UTF-16LE text overwriting the file: the
                            // exception type and message when one was caught, otherwise the single
                            // reason line from resultMessage.
                            var exception = result.DetailData as Exception;

                            if ( exception != null )
                            {
                                failureReasonWriter.WriteLine( "Exception  :" + exception.GetType().Name );
                                failureReasonWriter.WriteLine( "Message    :" + exception.Message );
                            }
                            else
                            {
                                failureReasonWriter.WriteLine( resultMessage );
                            }
                        }
                    }
                    catch ( Exception ex )
                    {
                        // Failing to create or write the marker turns the whole result into
                        // Failure, even when the editor was already asked to open the guide.
                        result.Result = DtResultType.Failure;
                        CDtDefines.Logger.LogErrorException( ex );
                    }
                }

                //アノテーションエディタ起動で、失敗した場合のみ
                if ( DtResultType.Failure.Equals( result.Result ) )
                {
                    // Failures are logged with fullPath, which is still empty when the method
                    // stopped before building it.
                    CDtDefines.Logger.LogComment( CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "StartMonitorForSampleLibrary Failure:fullPath={0}"
                                                                            , fullPath
                                                                            , "CDtProcessMonitor." + CIwLogger.GetMethodName() );
                }

                CDtDefines.Logger.LogFunctionEnd( "CDtProcessMonitor." + CIwLogger.GetMethodName(), null );
            }
        }

        #region privateメソッド

        /// <summary>
        /// Opens the PDF or .iwb in the integrated editor in the given mode instead of starting a
        /// process. It derives the library path, active library path, node path, read-only flag and
        /// the file to open from where the document came from: a checkout folder, a cabinet, a
        /// local site, or only the /librarypath argument. Editor failures are copied into the
        /// shared ResultData, which is returned; any exception is logged and rethrown.
        /// </summary>
        private CDtResultData excuteEditorProcess( DtEditorStartUpType i_editorStartUpType )
        {
            try
            {
                var browseFilePath = m_processMonitorData.FilePath;

                // browseFilePath is the file the editor opens and editorFilePath is passed to
                // OpenEditor separately; both start as the document path, and only the read-only
                // branches copy a cache path into editorFilePath.
                var editorFilePath = m_processMonitorData.FilePath;

                string sourceLibraryPath = null;
                string activeLibraryPath = null;
                string faxAddressFilePath = null;
                string searchWord = null;
                var readOnly = false;
                string easySearchWord = null;

                string nodeFullPath = null;

                // Checkout-folder case: with a cabinet the node path, library path and root path
                // come from it; without one the library path can only be read from OtherArguments.
                if ( m_processMonitorData.ParentDirectoryItem != null && m_processMonitorData.ParentDirectoryItem.ViewItem != null && m_processMonitorData.ParentDirectoryItem.ViewItem is CDtCheckoutFolder )
                {
                    if ( m_processMonitorData.Cabinet != null )
                    {
                        nodeFullPath = m_processMonitorData.Cabinet.Address;
                        sourceLibraryPath = m_processMonitorData.Location;
                        activeLibraryPath = m_processMonitorData.Cabinet.CabinetUniqueData.RootNodePath;
                    }
                    else
                    {
                        if ( !string.IsNullOrEmpty( m_processMonitorData.OtherArguments ) )
                        {
                            // OtherArguments is split on double quotes, so the piece after the one
                            // containing /librarypath is the quoted value. Example: /librarypath
                            // "Lib A" /x splits into "/librarypath ", "Lib A" and " /x", giving
                            // Lib A; the loop stops at the first match.
                            string[] spSeparateStrings = m_processMonitorData.OtherArguments.Split( new string[] { "\"" }, StringSplitOptions.None );
                            bool isLibraryPathArgument = false;

                            foreach ( string spString in spSeparateStrings )
                            {
                                if ( isLibraryPathArgument )
                                {
                                    sourceLibraryPath = spString;
                                    break;
                                }

                                if ( spString.Contains( "/librarypath" ) )
                                {
                                    isLibraryPathArgument = true;
                                }
                            }
                        }
                        // When no quoted value follows /librarypath, or OtherArguments is empty,
                        // the library path becomes an empty string instead of null before it is
                        // placed in the editor's directory list.
                        if ( string.IsNullOrEmpty( sourceLibraryPath ) )
                        {
                            sourceLibraryPath = string.Empty;
                        }
                    }
                }
                else if ( m_processMonitorData.Cabinet != null )
                {
                    nodeFullPath = m_processMonitorData.Cabinet.Address;
                    sourceLibraryPath = m_processMonitorData.Location;
                    activeLibraryPath = m_processMonitorData.Cabinet.CabinetUniqueData.RootNodePath;
                    
                    // With direct file reference, the document is fetched from the cabinet's file
                    // cache when location sharing is accepted, or when it is not but the library
                    // path names an .iwb; browseFilePath then points at that cached copy.
                    if ( m_processMonitorData.Cabinet.FileDirectReference )
                    {
                        if ( ( !m_processMonitorData.Cabinet.AcceptLocationSharing && CDtBrowserCheckUtility.IsIwb( sourceLibraryPath ) ) || m_processMonitorData.Cabinet.AcceptLocationSharing )
                        {
                            CDtFileItemWrapper cabinetNavigationPaneFileItem = CDtFileItemWrapper.CreateInstance( m_processMonitorData.FileItem, m_processMonitorData.Cabinet );

                            // キャッシュからファイルをコピーする
                            browseFilePath = m_processMonitorData.Cabinet.GetFileCache( cabinetNavigationPaneFileItem, false );
                        }
                    }
                    else if ( !m_processMonitorData.Cabinet.FileDirectReference )
                    {
                        // Without direct reference, a document with no real copy is also read from
                        // the cache, and read-only checkout modes send that same path to the
                        // editor and open it read-only.
                        if ( !m_isExist )
                        {
                            //実体が存在しないファイルの場合は、キャッシュからファイルをコピーする
                            CDtFileItemWrapper cabinetNavigationPaneFileItem = CDtFileItemWrapper.CreateInstance( m_processMonitorData.FileItem, m_processMonitorData.Cabinet );
                            browseFilePath = m_processMonitorData.Cabinet.GetFileCache( cabinetNavigationPaneFileItem, false );
                        }
                        if ( DtCheckoutMode.READ_ONLY.Equals( m_processMonitorData.CheckoutMode ) || DtCheckoutMode.READ_ONLY_AUTH.Equals( m_processMonitorData.CheckoutMode ) )
                        {
                            editorFilePath = browseFilePath;
                            readOnly = true;
                        }
                    }
                    // A cabinet whose edit capability is Readonly forces read-only whatever the
                    // checkout mode.
                    if ( m_processMonitorData.Cabinet.CabinetCapability != null )
                    {
                        if ( m_processMonitorData.Cabinet.CabinetCapability.EditCapability.Equals( DtEditCapability.Readonly ) )
                        {
                            readOnly = true;
                        }
                    }
                }
                else if ( m_processMonitorData.RootNode != null && m_processMonitorData.RootNode is CDtSite )
                {
                    //ローカルフォルダ参照場合
                    nodeFullPath = m_processMonitorData.RootNode.Address;

                    // For a local site the site address is both the node path and the active
                    // library path, and the location is the library path.
                    sourceLibraryPath = m_processMonitorData.Location;
                    activeLibraryPath = m_processMonitorData.RootNode.Address;

                    if ( DtCheckoutMode.READ_ONLY.Equals( m_processMonitorData.CheckoutMode ) || DtCheckoutMode.READ_ONLY_AUTH.Equals( m_processMonitorData.CheckoutMode ) )
                    {
                        editorFilePath = browseFilePath;
                        readOnly = true;
                    }
                }
                else if ( !string.IsNullOrEmpty( m_processMonitorData.OtherArguments ) )
                {
                    // Same quoted-argument scan as in the checkout-folder branch, used when there
                    // is neither a cabinet nor a site; here a missing value leaves
                    // sourceLibraryPath null.
                    string[] spSeparateStrings = m_processMonitorData.OtherArguments.Split( new string[] { "\"" }, StringSplitOptions.None );
                    bool isLibraryPathArgument = false;

                    foreach ( string spString in spSeparateStrings )
                    {
                        if ( isLibraryPathArgument )
                        {
                            sourceLibraryPath = spString;
                            break;
                        }

                        if ( spString.Contains( "/librarypath" ) )
                        {
                            isLibraryPathArgument = true;
                        }
                    }
                }

                // The easy search word and fax address are passed on only when non-empty;
                // otherwise the startup information carries null for them.
                if ( !string.IsNullOrEmpty( m_processMonitorData.AnnotationEditorEasySearchWord ) )
                {
                    easySearchWord = m_processMonitorData.AnnotationEditorEasySearchWord;
                }

                if ( !string.IsNullOrEmpty( m_processMonitorData.FaxAddress ) )
                {
                    faxAddressFilePath = m_processMonitorData.FaxAddress;
                }

                // The directory list handed to the editor always holds exactly one entry, the
                // library path found above.
                var directoryPath = sourceLibraryPath;

                var tempList = new Collection<string>();
                tempList.Add( directoryPath );

                var isNewItem = true;
                DateTime? browserModifiedTime = null;

                try
                {
                    // An existing local file with no real copy under check-in management is marked
                    // as not new (m_isExist is false here) and carries its last write time;
                    // otherwise isNewItem stays true with no time.
                    if ( File.Exists( browseFilePath ) && !m_isExist && m_processMonitorData.Cabinet.CheckinManagement)
                    {
                        var fileInfo = new FileInfo( browseFilePath );
                        browserModifiedTime = ( fileInfo.LastWriteTime );
                        isNewItem = m_isExist;
                    }
                }
                catch ( Exception ex )
                {
                    // Any error while reading the file time falls back to the defaults, a new item
                    // with no modified time, so the editor still opens.
                    browserModifiedTime = null;
                    isNewItem = true;
                    CDtDefines.Logger.LogError( "excuteEditorProcess:modifiedTime set faild." );
                    CDtDefines.Logger.LogErrorException( ex );
                }

                // The library file data combines the one-entry directory list, active library
                // path, node path, the new-item flag and the file time, and is logged before the
                // editor is started.
                var fileData = new CDtLibraryFileData( tempList, activeLibraryPath, nodeFullPath, new Collection<string>(), isNewItem, browserModifiedTime );
                CDtDefines.Logger.LogComment( CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "excuteEditorProcess:libraryFileData={0}", fileData.ToString() );

                var startupInformation = new CDtStartupInformation();
                startupInformation.StartModeKey = i_editorStartUpType.ToString();
                startupInformation.CommandType = DtCommandType.Open;
                startupInformation.OpenFilePath = browseFilePath;
                startupInformation.ReadOnly = readOnly;
                startupInformation.FaxAddressFilePath = faxAddressFilePath;
                startupInformation.SearchWord = easySearchWord;
                startupInformation.ShowSplash = true;
                startupInformation.DMSFileData = CDtDMSFileData.CreateInstance( fileData );

                // OpenEditor receives editorFilePath apart from OpenFilePath; the two differ when
                // browseFilePath came from the cache on a path that did not also copy it into
                // editorFilePath.
                var editorResultData = m_logicViewModel.EditorProcessManager.OpenEditor( startupInformation, editorFilePath );

                if ( DtResultType.Failure.Equals( editorResultData.Result ) )
                {
                    // An editor failure is turned into a browser message from the editor's inner
                    // exception, message id and error code, and returned through the shared
                    // ResultData.
                    m_processMonitorData.ResultData.Result = editorResultData.Result;
                    m_processMonitorData.ResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData( editorResultData.InnerException, editorResultData.ErrorMessageID, editorResultData.ErrorCode );
                    m_processMonitorData.ResultData.ErrorType = editorResultData.ErrorType;
                }
                else if ( DtResultType.Success.Equals( editorResultData.Result ) && CDtUserSettings.SystemSettingXmlDocument.IsAutoCheckIn && this.m_logicViewModel != null )
                {
                    // After a successful open with auto check-in enabled, the library path is
                    // added to the view model's no-auto-check-in list, which is created on first
                    // use.
                    if ( m_logicViewModel.NoAutoCheckInPdfList == null )
                    {
                        m_logicViewModel.SetNoAutoCheckInPdfList( new Collection<string>() );
                    }

                    m_logicViewModel.NoAutoCheckInPdfList.Add( sourceLibraryPath );
                }
            }
            catch ( Exception ex )
            {
                CDtDefines.Logger.LogErrorException( ex );
                // The exception is rethrown to StartMonitor, which has no catch, so it reaches
                // StartMonitor's caller after the end log in StartMonitor's finally block.
                throw;
            }

            return m_processMonitorData.ResultData;
        }

        /// <summary>
        /// Office Close監視処理起動.
        /// </summary>
        /// <returns>
        /// 参照ファイル起動結果(Result:OK 監視開始成功 Result:NG 監視開始失敗 Result:Cancel 監視開始要求が無い場合)
        ///</returns>
        private CDtResultData startOfficeApplicationClosedMonitor( DtOfficeApplicationType i_type )
        {
            // Cancel is the default and tells StartMonitor to launch normally without close
            // watching. Unsupported files and argument, startup, open and close-monitor errors
            // show a warning and stay Cancel; missing-file, already-open and read-only errors
            // return Failure with an error message that StartMonitor passes back.
            var result = new CDtResultData();
            result.Result = DtResultType.Cancel;

            try
            {
                if ( CDtAutoCheckInUtility.IsNotSupportedApplication( this.m_processMonitorData.FilePath ) )
                {
                    var errorMessage = CDtMessageDataCommon.CreateBrowserMessageData( null, "MG_FLV_0178", CDtBrowserErrorCodeManager.Instance.GetProperty( "061" ) );
                    var d = new ShowWarningOkMessageDelegate( this.showWarningOkMessage );
                    // Agent.Invoke runs the warning box on the dispatcher at Normal priority with
                    // the message as its single argument, so the user sees why the file opens
                    // without close watching.
                    m_logicViewModel.Agent.Invoke( DispatcherPriority.Normal, d, errorMessage );
                    result.Result = DtResultType.Cancel;
                    return result;
                }

                // closedEventMethod is registered as the callback for when the Office application
                // closes this file; if no exception is raised the result is Success.
                CDtOfficeApplicationClosedMonitor.OfficeApplicationClosedMonitor( this.m_processMonitorData.FilePath, i_type,
                                                                                  this.closedEventMethod );

                result.Result = DtResultType.Success;
            }
            catch ( CDtArgumentException ex )
            {
                CDtDefines.Logger.LogErrorException( ex );
                var errorMessage = CDtMessageDataCommon.CreateBrowserMessageData( ex, "MG_FLV_0178", CDtBrowserErrorCodeManager.Instance.GetProperty( "071" ) );
                var d = new ShowWarningOkMessageDelegate( this.showWarningOkMessage );
                m_logicViewModel.Agent.Invoke( DispatcherPriority.Normal, d, errorMessage );
                result.Result = DtResultType.Cancel;
            }
            catch ( CDtFileNotFoundException ex )
            {
                CDtDefines.Logger.LogErrorException( ex );
                result.Result = DtResultType.Failure;
                result.ErrorType = DtResultErrorType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData( ex, "MG_FLV_0170", CDtBrowserErrorCodeManager.Instance.GetProperty( "081" ) );
            }
            catch ( CDtStartupException ex )
            {
                CDtDefines.Logger.LogErrorException( ex );
                var errorMessage = CDtMessageDataCommon.CreateBrowserMessageData( ex, "MG_FLV_0178", CDtBrowserErrorCodeManager.Instance.GetProperty( "221" ) );
                var d = new ShowWarningOkMessageDelegate( this.showWarningOkMessage );
                m_logicViewModel.Agent.Invoke( DispatcherPriority.Normal, d, errorMessage );
                result.Result = DtResultType.Cancel;
            }
            catch ( CDtAlreadyOpenException ex )
            {
                CDtDefines.Logger.LogErrorException( ex );
                result.Result = DtResultType.Failure;
                result.ErrorType = DtResultErrorType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData( ex, "MG_FLV_0171", CDtBrowserErrorCodeManager.Instance.GetProperty( "101" ) );
            }
            catch ( CDtReadOnlyException ex )
            {
                CDtDefines.Logger.LogErrorException( ex );
                result.Result = DtResultType.Failure;
                result.ErrorType = DtResultErrorType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData( ex, "MG_FLV_0172", CDtBrowserErrorCodeManager.Instance.GetProperty( "111" ) );
            }
            catch ( CDtOpenException ex )
            {
                CDtDefines.Logger.LogErrorException( ex );
                var errorMessage = CDtMessageDataCommon.CreateBrowserMessageData( ex, "MG_FLV_0178", CDtBrowserErrorCodeManager.Instance.GetProperty( "121" ) );
                var d = new ShowWarningOkMessageDelegate( this.showWarningOkMessage );
                m_logicViewModel.Agent.Invoke( DispatcherPriority.Normal, d, errorMessage );
                result.Result = DtResultType.Cancel;
            }
            catch ( CDtClosedMonitorException ex )
            {
                CDtDefines.Logger.LogErrorException( ex );
                var errorMessage = CDtMessageDataCommon.CreateBrowserMessageData( ex, "MG_FLV_0178", CDtBrowserErrorCodeManager.Instance.GetProperty( "131" ) );
                var d = new ShowWarningOkMessageDelegate( this.showWarningOkMessage );
                m_logicViewModel.Agent.Invoke( DispatcherPriority.Normal, d, errorMessage );
                result.Result = DtResultType.Cancel;
            }

            return result;
        }

        /// <summary>
        /// Handler for Process.Exited; it passes true for i_processExited, which selects the
        /// process-exit variants of the error codes in processExitedCommon and createMessage.
        /// </summary>
        private void doForProcessExited( object sender, EventArgs ea )
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart( this.GetType().Name + '.' + CIwLogger.GetMethodName() );

                this.processExitedCommon( m_processMonitorData.FilePath, true );
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd( this.GetType().Name + '.' + CIwLogger.GetMethodName() );
            }
        }

        /// <summary>
        /// 参照ファイルクローズ処理から呼出される処理
        /// </summary>
        private void closedEventMethod( string i_filePath, Exception i_exception )
        {
            // Callback from the Office close watcher; false for i_processExited selects the
            // Office-close variants of the error codes.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart( this.GetType().Name + '.' + CIwLogger.GetMethodName() );

                // 例外発生時
                if ( i_exception != null )
                {
                    // When the watcher reports an exception, only a caution line with the path is
                    // logged and processExitedCommon is skipped, so finalizeProcessExitedCommon
                    // does not run and this monitor stays in ProcessMonitorList.
                    CDtDefines.Logger.LogComment( CIwLogger.LogLevel.LEVEL_CAUTION, "FilePath:{0} at {1}", i_filePath != null ? i_filePath : "Null",
                        this.GetType().Name + '.' + CIwLogger.GetMethodName() );
                    return;
                }
                else
                {
                    this.processExitedCommon( i_filePath, false );
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd( this.GetType().Name + '.' + CIwLogger.GetMethodName() );
            }
        }

        /// <summary>
        /// Runs automatic check-in or upload after the launched document closes: picks the dialog
        /// type from the checkout mode, optionally asks the user, resolves the cabinet, connection
        /// and file item, then calls AutoCheckinAction or AutoUploadAction and stores the result in
        /// ResultData. Every way out, early returns and caught exceptions included, passes through
        /// finalizeProcessExitedCommon in the finally block.
        /// </summary>
        private void processExitedCommon( string i_filePath, bool i_processExited )
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart( GetType().Name + '.' + CIwLogger.GetMethodName() );

                // LOCAL_CHECKINMANAGEMENT returns here, so the work below only runs for network
                // check-in management and network direct edit.
                if (m_processMonitorData.CheckoutMode.Equals(DtCheckoutMode.LOCAL_CHECKINMANAGEMENT))
                {
                    return;
                }

                #region 自動チェックイン

                if ( m_processMonitorData.CheckoutMode.Equals( DtCheckoutMode.LOCAL_CHECKINMANAGEMENT ) ||
                    m_processMonitorData.CheckoutMode.Equals( DtCheckoutMode.NETWORK_CHECKINMANAGEMENT ) ||
                    m_processMonitorData.CheckoutMode.Equals( DtCheckoutMode.NETWORK_DIRECTEDIT ) )
                {
                    #region 自動チェックイン

                    // A document that no longer exists at the given path has nothing to check in;
                    // the return still triggers finalization with the current result.
                    if ( !File.Exists( i_filePath ) )
                    {
                        return;
                    }

                    //  確定ダイアログタイプ
                    var acidType = DtAutoCheckInDialogType.ConfirmationDialog;
                    // Mode to dialog type: network check-in management gives AutoCheckIn, network
                    // direct edit gives AutoCheckout, and any other mode keeps ConfirmationDialog,
                    // for which neither action below runs.
                    if ( m_processMonitorData.CheckoutMode.Equals( DtCheckoutMode.NETWORK_CHECKINMANAGEMENT ) )
                    {
                        acidType = DtAutoCheckInDialogType.AutoCheckIn;
                    }
                    else if ( m_processMonitorData.CheckoutMode.Equals( DtCheckoutMode.NETWORK_DIRECTEDIT ) )
                    {
                        //  自動更新ダイアログタイプ
                        acidType = DtAutoCheckInDialogType.AutoCheckout;
                    }

                    //  確定ダイアログ表示フラグ
                    var isDialog = false;
                    //  再取得可否
                    var browser = true;
                    //  Modal実行用
                    var owner = new CDtBrowserDialogOwnerWindowInfo(m_logicViewModel.Agent.OwnerWindow);

                    var dialogResult = DtBrowserDialogResult.None;

                    // The system settings are reloaded from file so that a change to
                    // IsCheckInDialog made while the document was open takes effect now.
                    CDtUserSettings.LoadSystemSettingSettingFile();

                    // IsCheckInDialog false shows the dialog; true skips it and substitutes the
                    // matching no-button result for the dialog type, so the actions run with no
                    // user choice.
                    if ( CDtUserSettings.SystemSettingXmlDocument.IsCheckInDialog == false )
                    {
                        //  自動チェックインダイアログを開く
                        var fileBind = CDtAutoCheckInUtility.FindFileItemBind( m_processMonitorData.Location );
                        var isUndoCheckoutEnableBind = true;

                        // Undo-checkout is offered in the dialog unless a binding carrying a
                        // cabinet id says its cabinet has undo-checkout management disabled.
                        if (string.IsNullOrEmpty(fileBind.CabinetId) == false)
                        {
                            isUndoCheckoutEnableBind = fileBind.UndoCheckoutManagement;
                        }

                        dialogResult = CDtAutoCheckInMain.ShowAutoCheckInDialog(m_processMonitorData.LogicViewModel, owner, m_processMonitorData.FileName, acidType, isUndoCheckoutEnableBind);

                        // ｷｬﾝｾﾙかどうか
                        if ( dialogResult.Equals( DtBrowserDialogResult.Cancel ) )
                        {
                            // Cancelling the dialog records Cancel, so finalization removes the
                            // monitor without showing a message.
                            m_processMonitorData.ResultData.Result = DtResultType.Cancel;
                            return;
                        }
                    }
                    else if ( acidType == DtAutoCheckInDialogType.AutoCheckIn )
                    {
                        dialogResult = DtBrowserDialogResult.AutoCheckInNothingButton;
                    }
                    else if ( acidType == DtAutoCheckInDialogType.AutoCheckout )
                    {
                        dialogResult = DtBrowserDialogResult.AutoCheckoutNothingButton;
                    }


                    //キャビネット情報の取得
                    if ( m_processMonitorData.Cabinet == null && this.m_logicViewModel != null)
                    {
                        var fileBind = CDtAutoCheckInUtility.FindFileItemBind(i_filePath);
                        if ( fileBind.CabinetId != null )
                        {
                            var r = new CDtResultData();
                            CDtCabinet cabinet = CDtCabinetGetListCommon.GetCabinetData(fileBind.CabinetId, fileBind.Location, m_logicViewModel, r);
                            if (r.Result == DtResultType.Cancel || r.Result == DtResultType.Failure)
                            {
                                return;
                            }
                            else if ( cabinet != null )
                            {
                                m_processMonitorData.Cabinet = cabinet;
                            }
                            else
                            {
                                m_processMonitorData.ResultData.Result = DtResultType.Failure;
                                m_processMonitorData.ResultData.ErrorType = DtResultErrorType.Error;
                                if (i_processExited)
                                {
                                    m_processMonitorData.ResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0188", CDtBrowserErrorCodeManager.Instance.GetProperty("211"));
                                }
                                else
                                {
                                    m_processMonitorData.ResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0188", CDtBrowserErrorCodeManager.Instance.GetProperty("201"));
                                }
                                return;
                            }
                        }
                    }

                    //自動チェックイン再処理
                    if ( !dialogResult.Equals( DtBrowserDialogResult.AutoCheckoutInService_NoDialog ) )
                    {
                        if ( m_processMonitorData.RootNode != null && !m_processMonitorData.RootNode.IsConnected )
                        {
                            var getCredentialInDialog = new GetCredentialInDialogDelegate( this.getCredentialInDialog );
                            // getCredentialInDialog runs on the dispatcher and writes any
                            // connection failure into the same ResultData passed in the array,
                            // which the check right below then reads.
                            m_logicViewModel.Agent.Invoke( DispatcherPriority.Normal, getCredentialInDialog, new object[] { m_processMonitorData.RootNode, this.m_processMonitorData.CabinetNavigationPaneDirectoryItem, m_processMonitorData.ResultData } );
                        }

                        // ルートノードとキャビネットツリーのチェック
                        if ( m_processMonitorData.ResultData.Result.Equals( DtResultType.Cancel ) ||
                            m_processMonitorData.ResultData.Result.Equals( DtResultType.Failure ) )
                        {
                            return;
                        }

                        //ファイルアイテム取得
                        var fileItem = this.getFileItemForProcessExitedCommon( i_filePath, i_processExited, browser, dialogResult, owner );
                        // A null item ends the work here: getFileItemForProcessExitedCommon has
                        // either logged an exception, recorded an error, or already run the
                        // check-in or upload through itemNotFoundAction.
                        if (fileItem == null)
                        {
                            return;
                        }
                        m_processMonitorData.FileItem = fileItem;
                    }

                    try
                    {
                        if ( acidType == DtAutoCheckInDialogType.AutoCheckIn )
                        {
                            CDtItem newItem = null;
                            // AutoCheckinAction replaces ResultData with its own result; isDialog
                            // is false at this point, so setNewFileItemForCategory leaves FileItem
                            // unchanged on this path.
                            m_processMonitorData.ResultData = CDtAutoCheckInMain.AutoCheckinAction( owner, m_processMonitorData.RootNode, m_processMonitorData.Cabinet, i_filePath, m_processMonitorData.FileItem, isDialog, browser, DtProcessType.Browse, dialogResult, true, false, m_logicViewModel, out newItem );
                            this.setNewFileItemForCategory( isDialog, newItem );
                        }
                        else if ( acidType == DtAutoCheckInDialogType.AutoCheckout )
                        {
                            var b_FileItem = m_processMonitorData.FileItem;
                            // AutoUploadAction takes the file item by ref, which a property cannot
                            // supply, so a local copy is passed and the possibly updated item
                            // written back afterwards.
                            m_processMonitorData.ResultData = CDtAutoCheckInMain.AutoUploadAction( owner, m_logicViewModel, m_processMonitorData.Cabinet, i_filePath, ref b_FileItem, isDialog, browser, DtProcessType.Browse, dialogResult );
                            m_processMonitorData.FileItem = b_FileItem;

                        }
                    }
                    catch ( WebException )
                    {
                        // WebException is rethrown to the outer handler, which builds a
                        // web-specific message; other failures are recorded here with a scenario
                        // message or a generic one.
                        throw;
                    }
                    catch ( CIwException ex )
                    {
                        CDtDefines.Logger.LogErrorException( ex );
                        m_processMonitorData.ResultData.Result = DtResultType.Failure;
                        CDtMessageDataCommon.SetScenarioCommonErrorMessage( ex, m_processMonitorData.ResultData, m_processMonitorData.Cabinet );
                    }
                    catch ( Exception ex )
                    {
                        CDtDefines.Logger.LogErrorException( ex );
                        m_processMonitorData.ResultData.ErrorMessageData = createMessage( ex, true );
                        m_processMonitorData.ResultData.Result = DtResultType.Failure;
                    }
                    #endregion
                }

                #endregion
            }
            catch ( WebException ex )
            {
                // The outer handlers record failures in ResultData instead of letting them escape,
                // so the Exited event and the Office callback receive no exception from this
                // method.
                CDtDefines.Logger.LogErrorException( ex );
                //メッセージ表示
                CDtExceptionUtility.SetErrorMessageCaseWebExcetion( ex, m_processMonitorData.ResultData );
            }
            catch ( IOException ex )
            {
                CDtDefines.Logger.LogErrorException( ex );
                m_processMonitorData.ResultData.Result = DtResultType.Failure;
                m_processMonitorData.ResultData.ErrorMessageData = createMessage( ex, i_processExited );
            }
            catch ( Exception ex )
            {
                CDtDefines.Logger.LogErrorException( ex );
                m_processMonitorData.ResultData.Result = DtResultType.Failure;
                m_processMonitorData.ResultData.ErrorMessageData = createMessage( ex, i_processExited );
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd( GetType().Name + '.' + CIwLogger.GetMethodName() );
                // Finalization runs after the end log on every path, so ProcessExited subscribers
                // always see the final ResultData.
                this.finalizeProcessExitedCommon();
            }
        }

        /// <summary>
        /// 終了時処理で、ファイルアイテムを取得します
        /// </summary>
        private CDtFileItem getFileItemForProcessExitedCommon( string i_filePath, bool i_processExited, bool i_isBrowser, DtBrowserDialogResult i_result, CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo )
        {
            try
            {

                //アイテム存在確認
                var item = m_processMonitorData.Cabinet.GetItem(m_processMonitorData.Cabinet.ExtensionProperties,
                                                                m_processMonitorData.ThumbnailsRequest,
                                                                m_processMonitorData.FileItem);

                // The cabinet is asked for the current item; anything that is not a file is
                // treated as missing: direct edit uploads it again as an existing item, while
                // other modes record a not-found error whose code depends on i_processExited.
                if ( item.FileType != DtItemType.FILE )
                {
                    if ( m_processMonitorData.CheckoutMode.Equals( DtCheckoutMode.NETWORK_DIRECTEDIT ) )
                    {
                        var isNewItem = false;
                        this.itemNotFoundAction( i_filePath, i_isBrowser, i_result, i_ownerWindowInfo, isNewItem );

                        return null;
                    }
                    else
                    {
                        m_processMonitorData.ResultData.Result = DtResultType.Failure;
                        m_processMonitorData.ResultData.ErrorType = DtResultErrorType.Error;

                        if (i_processExited)
                        {
                            m_processMonitorData.ResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0051", m_processMonitorData.Cabinet.GetDisplayItemName(item.Location), CDtBrowserErrorCodeManager.Instance.GetProperty("031"));
                        }
                        else
                        {
                            m_processMonitorData.ResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0051", m_processMonitorData.Cabinet.GetDisplayItemName(item.Location), CDtBrowserErrorCodeManager.Instance.GetProperty("141"));
                        }
                    }
                    return null;
                }
                return item as CDtFileItem;
            }
            catch ( Selnevel.elroVo.DMS.Exception.CDtDMSNotFoundException ex )
            {
                // DMS not-found, unauthorized, credential, argument and license errors are only
                // logged, leaving ResultData as it was, so the caller stops without an action or a
                // message.
                CDtDefines.Logger.LogErrorException( ex );
                return null;
            }
            catch ( Selnevel.elroVo.DMS.Exception.CDtUnauthorizedAccessException ex )
            {
                CDtDefines.Logger.LogErrorException( ex );
                return null;
            }
            catch ( Selnevel.elroVo.DMS.Exception.CDtCredentialException ex )
            {
                CDtDefines.Logger.LogErrorException( ex );
                return null;
            }
            catch ( Selnevel.elroVo.DMS.Exception.CDtItemNotFoundException ex )
            {
                CDtDefines.Logger.LogErrorException( ex );

                // An item the DMS reports as missing is treated as new and handed to
                // itemNotFoundAction, which checks it in or uploads it according to the mode.
                var isNewItem = true;
                this.itemNotFoundAction( i_filePath, i_isBrowser, i_result, i_ownerWindowInfo, isNewItem );

                return null;
            }
            catch ( Selnevel.elroVo.DMS.Exception.CDtArgumentException ex )
            {
                // This exception type is logged and then reaches the final return of null, the
                // same outcome as the other logged-only cases.
                CDtDefines.Logger.LogErrorException( ex );
            }
            catch ( Selnevel.elroVo.DMS.Exception.CDtDMSArgumentException ex )
            {
                CDtDefines.Logger.LogErrorException( ex );
                return null;
            }
            catch ( Selnevel.elroVo.DMS.Exception.CDtInvalidLicenseException ex )
            {
                CDtDefines.Logger.LogErrorException( ex );
                return null;
            }
            return null;
        }

        /// <summary>
        /// Chooses one of four error codes from two questions, IOException or not and process exit
        /// or Office close, all under one message id. Example: an IOException on the Process.Exited
        /// path gives "041"; any other exception on the Office close path gives "161".
        /// </summary>
        private static CDtMessageData createMessage( Exception i_ex, bool i_processExited )
        {
            var errorCode = string.Empty;
            if ( i_ex is IOException )
            {
                if ( i_processExited )
                {
                    errorCode = "041";
                }
                else
                {
                    errorCode = "151";
                }
            }
            else
            {
                if ( i_processExited )
                {
                    errorCode = "051";
                }
                else
                {
                    errorCode = "161";
                }
            }

            return CDtMessageDataCommon.CreateBrowserMessageData( i_ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty( errorCode ) );
        }

        /// <summary>
        /// ファイルアイテム取得時に、アイテムが存在しない場合の処理
        /// </summary>
        private void itemNotFoundAction( string i_filePath, bool i_isBrowser, DtBrowserDialogResult i_result, CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo, bool i_isNewItem )
        {
            try
            {
                // Runs the mode's action for an item the cabinet does not have as a file;
                // i_isNewItem is true when the DMS reported it missing and false when it exists
                // but is not a file.
                if ( m_processMonitorData.CheckoutMode.Equals( DtCheckoutMode.NETWORK_CHECKINMANAGEMENT ) )
                {
                    CDtItem newItem = null;
                    m_processMonitorData.ResultData = CDtAutoCheckInMain.AutoCheckinAction( i_ownerWindowInfo, m_processMonitorData.RootNode, m_processMonitorData.Cabinet, i_filePath, m_processMonitorData.FileItem, i_isNewItem, i_isBrowser, DtProcessType.Browse, i_result, true, false, m_logicViewModel, out newItem );
                    this.setNewFileItemForCategory( i_isNewItem, newItem );
                }
                else if ( m_processMonitorData.CheckoutMode.Equals( DtCheckoutMode.NETWORK_DIRECTEDIT ) )
                {
                    var d_FileItemTemp = m_processMonitorData.FileItem;
                    m_processMonitorData.ResultData = CDtAutoCheckInMain.AutoUploadAction( i_ownerWindowInfo, m_logicViewModel, m_processMonitorData.Cabinet, i_filePath, ref d_FileItemTemp, i_isNewItem, i_isBrowser, DtProcessType.Browse, i_result );
                    m_processMonitorData.FileItem = d_FileItemTemp;
                }
            }
            catch ( WebException )
            {
                throw;
            }
            catch ( CIwException ex )
            {
                CDtDefines.Logger.LogErrorException( ex );
                m_processMonitorData.ResultData.Result = DtResultType.Failure;
                CDtMessageDataCommon.SetScenarioCommonErrorMessage( ex, m_processMonitorData.ResultData, m_processMonitorData.Cabinet );
            }
            catch ( Exception ex )
            {
                CDtDefines.Logger.LogErrorException( ex );
                m_processMonitorData.ResultData.ErrorMessageData = createMessage( ex, true );
                m_processMonitorData.ResultData.Result = DtResultType.Failure;
            }

            // The item is reread and the navigation cache updated only when the action neither
            // failed nor was cancelled.
            if ( m_processMonitorData.ResultData.Result.Equals( DtResultType.Failure ) ||
                m_processMonitorData.ResultData.Result.Equals( DtResultType.Cancel ) )
            {
                return;
            }

            CDtItem itemd = null;

            try
            {
                // A reread item that is not a CDtFileItem becomes null, and errors here only
                // record a failure; in both cases the cache update is skipped but the file list
                // refresh at the end still runs.
                itemd = m_processMonitorData.Cabinet.GetItem(m_processMonitorData.Cabinet.ExtensionProperties,
                                                              m_processMonitorData.ThumbnailsRequest,
                                                              m_processMonitorData.FileItem) as CDtFileItem;
            }
            catch ( WebException )
            {
                throw;
            }
            catch ( CIwException ex )
            {
                CDtDefines.Logger.LogErrorException( ex );
                m_processMonitorData.ResultData.Result = DtResultType.Failure;
                CDtMessageDataCommon.SetScenarioCommonErrorMessage( ex, m_processMonitorData.ResultData, m_processMonitorData.Cabinet );
            }
            catch ( Exception ex )
            {
                CDtDefines.Logger.LogErrorException( ex );
                m_processMonitorData.ResultData.ErrorMessageData = createMessage( ex, true );
                m_processMonitorData.ResultData.Result = DtResultType.Failure;
            }

            if ( itemd != null )
            {
                // ファイルリスト更新
                CDtFolderItemWrapper folder = m_processMonitorData.CabinetNavigationPaneDirectoryItem.ViewItem as CDtFolderItemWrapper;
                bool isMonitoringFolder = false;

                // The wrapper records whether the containing navigation folder is a monitoring
                // folder, which is false when the view item is not a folder wrapper.
                if ( folder != null && folder.IsEnabledMonitoringFolder )
                {
                    isMonitoringFolder = true;
                }

                var fileItem = CDtFileItemWrapper.CreateInstance((itemd as CDtFileItem),
                                                                 m_processMonitorData.ThumbnailsRequest,
                                                                 m_processMonitorData.Cabinet,
                                                                 isMonitoringFolder);

                // The navigation pane directory's cached entry for this file is replaced by the
                // freshly built wrapper.
                m_processMonitorData.CabinetNavigationPaneDirectoryItem.CacheItems.UpdateFileInfo( fileItem, null );
            }

            // The file list view refresh is dispatched to the UI thread with the directory item
            // and a null second argument.
            m_logicViewModel.Agent.Invoke( m_processMonitorData.UpdateNavigationFileListView, new object[] { this.m_processMonitorData.CabinetNavigationPaneDirectoryItem, null } );
        }

        /// <summary>
        /// 起動対象 ファイルの終了時処理
        /// </summary>
        private void finalizeProcessExitedCommon()
        {
            // Subscribers are notified first, then this monitor is removed from the root node's
            // list, then any failure is shown to the user.
            if ( m_processExited != null )
            {
                m_processExited( this, null );
            }

            // 終了した参照ファイルをリストから削除
            if ( m_processMonitorData.RootNode != null && m_processMonitorData.RootNode.ProcessMonitorList != null )
            {
                CDtProcessMonitor removeProcessMonitor = null;
                // The last monitor whose Location matches, ignoring case, is chosen, which may be
                // another instance with the same Location; removal happens after the loop rather
                // than during enumeration.
                foreach ( CDtProcessMonitor processMonitor in m_processMonitorData.RootNode.ProcessMonitorList)
                {
                    if ( processMonitor.Location.Equals( m_processMonitorData.Location, StringComparison.OrdinalIgnoreCase ) )
                    {
                        removeProcessMonitor = processMonitor;
                    }
                }

                if ( removeProcessMonitor != null )
                {
                    m_processMonitorData.RootNode.ProcessMonitorList.Remove( removeProcessMonitor );
                }
            }

            // Only Failure produces a message box; Success and Cancel end without one.
            if ( m_processMonitorData.ResultData.Result.Equals( DtResultType.Failure ) )
            {
                showResultData(m_processMonitorData.ResultData);
            }
        }

        /// <summary>
        /// 自動チェックイン制御処理でアイテムが取得出来たかを条件に、
        /// 分類表示情報のアイテム情報を置き換えます
        /// </summary>
        private void setNewFileItemForCategory( bool i_isNewItem, CDtItem i_newItem )
        {
            // Applies only to a new item in a cabinet reporting IsThereforeLibrary; when the
            // check-in produced an item at another Location, the existing FileItem takes its ID
            // and Location in place.
            if ( i_isNewItem && m_processMonitorData.Cabinet != null && m_processMonitorData.Cabinet.IsThereforeLibrary )
            {
                var newFileItem = i_newItem as CDtFileItem;

                // Both Locations must be non-null and differ. Example: old folder/a.pdf and new
                // folder/a(1).pdf differ, so ID and Location are copied; if either is null nothing
                // changes.
                if ( m_processMonitorData.FileItem?.Location != null && newFileItem?.Location != null && !m_processMonitorData.FileItem.Location.Equals( newFileItem.Location ) )
                {
                    CDtDefines.Logger.LogComment( CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "i_isNewItem={0} oldLocation={1} newLocation={2} at {3}"
                                                                            , i_isNewItem
                                                                            , m_processMonitorData.FileItem.Location
                                                                            , newFileItem.Location
                                                                            , "CDtAutoCheckInMain." + CIwLogger.GetMethodName() );

                    m_processMonitorData.FileItem.ID = newFileItem.ID;
                    m_processMonitorData.FileItem.Location = newFileItem.Location;
                }
            }
        }         

        /// <summary>
        /// 警告OKメッセージダイアログを表示する
        /// </summary>
        private void showWarningOkMessage( CDtMessageData errorMessageData )
        {
            // Reached through Agent.Invoke, so the box is shown on the dispatcher thread with the
            // owner window as its parent.
            CDtBrowserMessageBoxHelper.ShowMessageBox( m_logicViewModel.Agent.OwnerWindow, errorMessageData );
        }

        /// <summary>
        /// ResultDataオブジェクトのメッセージを表示します。
        /// </summary>
        /// <param name="resultData">
        /// ResultDataクラス
        /// </param>
        private CDtMessageBoxResultData showResultData( CDtResultData resultData )
        {
            var method = new ShowResultDataMessageDelegate( this.showResultDataMessage );

            var result = new CDtMessageBoxResultData();
            // Without a view model an empty result object is returned and nothing is shown;
            // otherwise the box runs synchronously on the dispatcher and its return value is cast
            // back.
            if ( this.m_logicViewModel != null )
            {
                result = (CDtMessageBoxResultData)m_logicViewModel.Agent.Invoke( DispatcherPriority.Normal, method, resultData );
            }
            return result;
        }

        /// <summary>
        /// ResultDataオブジェクトのメッセージを表示します。
        /// </summary>
        /// <param name="resultData">
        /// ResultDataクラス
        /// </param>
        private CDtMessageBoxResultData showResultDataMessage( CDtResultData resultData )
        {
            return CDtBrowserMessageBoxHelper.ShowMessageBox( m_logicViewModel.Agent.OwnerWindow, resultData.ErrorMessageData );
        }

        private void getCredentialInDialog( object[] obj )
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart( GetType().Name + '.' + CIwLogger.GetMethodName() );

                // パラメータチェック
                var rootNode = obj[0] as IDtRootItemInfo;
                var directoryItem = obj[1] as CDtTreeItemViewModel;
                var resultData = obj[2] as CDtResultData;

                if ( rootNode == null || directoryItem == null )
                {
                    return;
                }

                // ルートノードの接続を確認
                if ( !rootNode.IsConnected )
                {
                    // Ownerwindow情報取得

                    var owner = new CDtBrowserDialogOwnerWindowInfo(m_logicViewModel.Agent.OwnerWindow);
                    // Connect receives the owner window info and view model; a non-Success result
                    // copies outcome, message, error type and detail into resultData.
                    var connect = rootNode.Connect( owner,m_logicViewModel );

                    // 失敗
                    if ( !DtResultType.Success.Equals( connect.Result ) )
                    {
                        // resultData is the ResultData object processExitedCommon checks right
                        // after the invoke, so a copied Cancel or Failure stops the exit
                        // processing.
                        resultData.Result = connect.Result;
                        resultData.ErrorMessageData = connect.ErrorMessageData;
                        resultData.ErrorType = connect.ErrorType;
                        resultData.DetailData = connect.DetailData;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd( GetType().Name + '.' + CIwLogger.GetMethodName() );
            }
        }

        #endregion

        #region デリゲートメソッド

        /// <summary>
        /// Delegate types that let these private methods be marshalled to the dispatcher through
        /// Agent.Invoke with their typed signatures.
        /// </summary>
        private delegate void GetCredentialInDialogDelegate( object[] obj );

        private delegate CDtMessageBoxResultData ShowResultDataMessageDelegate( CDtResultData resultData );

        private delegate CDtMessageBoxResultData ShowWarningMessageDelegate( CDtMessageData errorMessageData );

        private delegate void ShowWarningOkMessageDelegate( CDtMessageData errorMessageData );

        #endregion
    }
}
