/*
 * Runs as a hidden helper process that a parent process starts with a window handle, its own
 * process id and a pipe id on the command line, and then drives over a named pipe. A worker thread
 * reads text lines from the pipe: "KEY:value" lines fill a parameter table, and the commands SHOW,
 * WORK, CHECKLICENCE and KILL act on whatever parameters were sent before them. Every reply is a
 * series of "KEY:value" lines ending with "CLOSED". File data picked in the open or save dialogs
 * is kept under the UNIQUE parameter so that later WORK commands (download, save-as, finalize) can
 * find it. A second thread waits for the parent process to exit, runs the second finalize step for
 * every finalized file, clears old temporary files and ends the process.
 */
using Selnevel.iW.Common.Library.Control;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Library.Language;
using System;
using System.Collections;
using System.Threading;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.IO.Pipes;
using System.Windows;
using System.Windows.Threading;
using System.Security.Permissions;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.BrowserLib;
using Selnevel.elroVo.Library.PrintTemplateSelectDialog;
using System.Reflection;
using Selnevel.elroVo.Common.Configuration.Common;
using System.ComponentModel;
using Selnevel.elroVo.Common.Configuration.Upgrade;
using System.Collections.ObjectModel;
using Selnevel.elroVo.Common.Configuration;
using Selnevel.elroVo.Binder.PrintTemplate;
using Selnevel.elroVo.Common.Configuration.Import;
using System.Globalization;

namespace Selnevel.elroVo.OfficeToolbar.Dialog
{
  /// <summary>
  /// Interaction logic for ModalMainWindow.xaml
  /// </summary>
  public partial class CDtModalMainWindow : Window, IDisposable
  {
    /// <summary>
    /// Executable started from the install folder for a template print;
    /// PrintoutBackgroundWorkerExec throws FileNotFoundException if it is missing.
    /// </summary>
    private const string EDITOR_PROCESS = "elroVo.Editor.Integrate.EditorProcess.exe";
    /// <summary>
    /// Executable started from the install folder for a binder import when no template print has
    /// been selected.
    /// </summary>
    private const string IMPORT_EXE = "elroVo.Writer.Import.exe";
    /// <summary>
    /// File name passed to the operation config file to load and save the last printer chosen in
    /// the template dialog.
    /// </summary>
    private const string SELECT_PRINTER_INFO = "SelectPrinterInfo.xml";
    /// <summary>
    /// Files in the toolbar temp folder whose last access time is at least this many hours old are
    /// deleted by clearOfficeToolBarTempFiles.
    /// </summary>
    private const double TEMP_DELETE_INTERVAL_HOURS = 24.0;

    /// <summary>
    /// Parsed from the first command-line argument and only logged here; dialogs get their owner
    /// handle from the WHND parameter instead.
    /// </summary>
    private long m_parentWindowPnt;
    /// <summary>
    /// Parent process from the second argument; ProcessWatchFunc blocks on its exit and then shuts
    /// this process down.
    /// </summary>
    private Process m_parentProcess;
    /// <summary>
    /// Third argument; appended to "SELNEVEL_OFFICE_TOOLBAR_PIPE_ID_" to form the pipe name, so the
    /// parent must create a server pipe with that exact name.
    /// </summary>
    private String m_pipeId;
    /// <summary>
    /// One connection shared by the writer and the reader below; all protocol traffic goes over it.
    /// </summary>
    NamedPipeClientStream pipeClient;
    StreamWriter pipeStreamWriter;
    StreamReader pipeStreamReader;
    Thread pipeAccessThread;
    Thread processControlThread;

    /// <summary>
    /// Maps the UNIQUE parameter to the CDtLibraryFileData chosen in an open or save dialog; the
    /// WORK handlers and AllFinalizeCallExec read it back by the same key.
    /// </summary>
    Hashtable m_mapTable = new Hashtable();
    //[2015.09.08] Begin
    Hashtable m_backgroundTable = new Hashtable();
    //[2015.09.08] End

    Hashtable m_paramTable = new Hashtable();
    /// <summary>
    /// Signalled by each worker completion handler (and by PrintoutBackgroundWorkerExec) so that
    /// doWorkerThread knows when to stop pumping and return.
    /// </summary>
    AutoResetEvent m_autoResetEvent = new AutoResetEvent(false);
    /// <summary>
    /// Delegate onto DebugWriteExec, used by DebugWrite to append text on the UI dispatcher.
    /// </summary>
    private delgAddListText addListText;

    /// <summary>
    /// Only when true is the window left visible and sized, and DebugWrite actually writes
    /// anything.
    /// </summary>
    private bool m_isNowDbg = false;

    /// <summary>
    /// Created in the constructor before anything else, since every method logs through it,
    /// including the catch that ends the process.
    /// </summary>
    private CIwLogger m_logger = null;
    /// <summary>
    /// Set to true by AllFinalizeCallExec; FinalizeBackgroundWorkerExit then skips its normal
    /// result reply.
    /// </summary>
    private bool m_isAllFinalize = false;

    /// <summary>
    /// Chosen once in setLocalizeData and copied onto each worker thread, because CurrentUICulture
    /// is set per thread.
    /// </summary>
    private CultureInfo m_cultureInfo;
    /// <summary>
    /// Printer chosen in the template dialog; it is only filled in when that dialog succeeds, and
    /// the print job uses it.
    /// </summary>
    private string m_printer = string.Empty;
    /// <summary>
    /// Template selected in the dialog; its file name is passed to the editor process with
    /// /template.
    /// </summary>
    private CDtPrintTemplate m_temp = null;
    /// <summary>
    /// Copy count from the dialog, always greater than zero once set, passed as /printnum.
    /// </summary>
    private int m_copies = 0;
    /// <summary>
    /// History token returned with the favourite template list; getTemplateItems compares it with
    /// the current token to decide whether to reload.
    /// </summary>
    private string m_history = string.Empty;
    // Add Task33755 Start
    private CDtOperationConfigFile m_opeConfigFile = null;
    // Add Task33755 End
    private int m_maxTempItem = CDtPrintTemplateConfiguration.MaxGadgetItem;
    /// <summary>
    /// Cached favourite template list, returned as-is by getTemplateItems until the history token
    /// changes.
    /// </summary>
    private ReadOnlyCollection<CDtPrintTemplate> m_tenplateItems = null;
    // Add Task33755 Start
    private bool m_isTemplatePrint = false;
    // Add Task33755 End

    //Add E202 Start
    private static CDtUpgradeHandler getUpgradeHandler()
    {
      // A new handler is created for each licence check; nothing is kept between calls.
      return new CDtUpgradeHandler();
    }
    //Add E202 End

    [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
    public CDtModalMainWindow()
    {
      // The library is initialized before the logger is fetched, so the logger comes from an
      // initialized log manager.
      CIwLib.Initialize();
      m_logger = CIwLogManager.GetLogger("elroVo.AddIn.Dialog");

      m_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name);
      try
      {
        // Runs before InitializeComponent, so the window is built under the chosen UI culture.
        setLocalizeData();
        InitializeComponent();
        // Bound here because DebugWrite can be called from any thread and must hand the text to
        // the UI dispatcher.
        addListText = new delgAddListText(DebugWriteExec);

        m_logger.LogComment((uint)CIwLogger.LogLevel.Debug, "**CultureInfo.CurrentCulture.IetfLanguageTag=" + System.Globalization.CultureInfo.CurrentCulture.IetfLanguageTag);
        m_logger.LogComment((uint)CIwLogger.LogLevel.Debug, "**CultureInfo.CurrentCulture.Name=" + System.Globalization.CultureInfo.CurrentCulture.Name);
        m_logger.LogComment((uint)CIwLogger.LogLevel.Debug, "**CultureInfo.CurrentCulture.TwoLetterISOLanguageName=" + System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName);
        m_logger.LogComment((uint)CIwLogger.LogLevel.Debug, "**CultureInfo.CurrentCulture.ThreeLetterISOLanguageName=" + System.Globalization.CultureInfo.CurrentCulture.ThreeLetterISOLanguageName);

        m_logger.LogComment((uint)CIwLogger.LogLevel.Debug, "**CultureInfo.CurrentUICulture.IetfLanguageTag=" + System.Globalization.CultureInfo.CurrentUICulture.IetfLanguageTag);
        m_logger.LogComment((uint)CIwLogger.LogLevel.Debug, "**CultureInfo.CurrentUICulture.Name=" + System.Globalization.CultureInfo.CurrentUICulture.Name);
        m_logger.LogComment((uint)CIwLogger.LogLevel.Debug, "**CultureInfo.CurrentUICulture.TwoLetterISOLanguageName=" + System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);
        m_logger.LogComment((uint)CIwLogger.LogLevel.Debug, "**CultureInfo.CurrentUICulture.ThreeLetterISOLanguageName=" + System.Globalization.CultureInfo.CurrentUICulture.ThreeLetterISOLanguageName);

        // Element 0 is the executable path; elements 1 to 3 must be the window value, the parent
        // process id and the pipe id. If any is missing or fails to parse, the catch below logs it
        // and exits with code 0.
        String[] args = Environment.GetCommandLineArgs();
        m_parentWindowPnt = long.Parse(args[1], System.Globalization.CultureInfo.CurrentCulture);
        m_logger.LogComment((uint)CIwLogger.LogLevel.Debug, "ENVPARAM SELNEVEL_OFFICE_TOOLBAR_PARENT_WINDOW_PNT=" + m_parentWindowPnt);
        // Throws if no process with that id is running, for example when the parent has already
        // exited, and that also ends in the exit below.
        m_parentProcess = Process.GetProcessById(int.Parse(args[2], System.Globalization.CultureInfo.CurrentCulture));
        m_pipeId = args[3];
        m_logger.LogComment((uint)CIwLogger.LogLevel.Debug, "ENVPARAM SELNEVEL_OFFICE_TOOLBAR_PIPE_ID=" + m_pipeId);

        // Text shown on the label only; it carries the process id and the pipe id to help when
        // debugging.
        PlumLabel.Content = "*PROCESS_ID:" + Process.GetCurrentProcess().Id.ToString() + "*PIPE_ID:" + m_pipeId + (m_isNowDbg ? "(DEBUG)" : "");

        // In debug mode the window stays a small visible box at the top-left. Otherwise it is
        // borderless, zero-sized, placed off screen and left out of the taskbar, so that the only
        // dialogs the user sees are the ones it opens.
        if (m_isNowDbg)
        {
          this.Width = 100;
          this.Height = 100;
          this.Top = 0;
          this.Left = 0;
        }
        else
        {
          this.WindowStyle = WindowStyle.None;
          this.Width = 0;
          this.Height = 0;
          this.Top = -300;
          this.Left = -300;
          this.ResizeMode = ResizeMode.NoResize;
          this.ShowInTaskbar = false;
        }

        // The pipe threads are only started once the window has loaded, so that this.Dispatcher is
        // running before any SHOW command is marshalled to it.
        this.Loaded += new RoutedEventHandler(LoadedForm);

        m_logger.LogComment((uint)CIwLogger.LogLevel.Debug, "Create NamedPipeClientStream");
        // "." is the local machine; the pipe name is the fixed prefix followed by the pipe id from
        // the command line.
        pipeClient = new NamedPipeClientStream(".", "SELNEVEL_OFFICE_TOOLBAR_PIPE_ID_" + m_pipeId);
        m_logger.LogComment((uint)CIwLogger.LogLevel.Debug, "Connect NamedPipeClientStream");
        // Connect without a timeout blocks the constructor until the parent's server pipe accepts
        // the connection.
        pipeClient.Connect();
        m_logger.LogComment((uint)CIwLogger.LogLevel.Debug, "Open StreamWriter");
        // Replies are written as UTF-16 lines; AutoFlush sends each WriteLine right away, which
        // the parent needs in order to read replies while this side waits for the next command.
        pipeStreamWriter = new StreamWriter(pipeClient, Encoding.Unicode);
        pipeStreamWriter.AutoFlush = true;
        m_logger.LogComment((uint)CIwLogger.LogLevel.Debug, "Open StreamReader");
        // Reads use the same Encoding.Unicode as the writer, so both directions of the pipe use
        // the same text encoding.
        pipeStreamReader = new StreamReader(pipeClient, Encoding.Unicode);

        // Add Task33755 Start
        m_opeConfigFile = new CDtOperationConfigFile();
        // Add Task33755 End
      }
      catch (Exception ex)
      {
        // Any startup failure ends the process with exit code 0 once the log has been flushed; the
        // parent only notices that the pipe or the process has gone.
        m_logger.LogErrorException(ex);
        m_logger.LogFlush();
        Environment.Exit(0);
      }
      finally
      {
        m_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
      }
    }

    /// <summary>
    /// Calls Dispose(false), which releases nothing; the event and the pipe are closed only by an
    /// explicit Dispose.
    /// </summary>
    ~CDtModalMainWindow()
    {
      Dispose(false);
    }

    /// <summary>
    /// パイプ(名)を使用したプロセス間通信（Word）処理
    /// </summary>
    private void LoadedForm(object sender, RoutedEventArgs e)
    {
      // Starts the two background threads and hides the window when not in debug mode.
      m_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name);
      // Hiding here, after load, keeps the window from ever showing even though it has been sized
      // to zero and placed off screen.
      if (!m_isNowDbg)
      {
        Window f = this;
        f.Hide();
      }
      try
      {
        m_logger.LogComment((uint)CIwLogger.LogLevel.Debug, "ProcessWatchFunc Thread start..");
        // The watcher thread starts first, so that a parent which exits during startup still
        // triggers finalization and shutdown.
        processControlThread = new Thread(new ThreadStart(ProcessWatchFunc));
        // STA is required because code on these threads creates WPF windows (for example the owner
        // window in DownloadBackgroundWorkerExec) and pushes dispatcher frames.
        processControlThread.SetApartmentState(ApartmentState.STA);
        processControlThread.Start();

        m_logger.LogComment((uint)CIwLogger.LogLevel.Debug, "Success");

        m_logger.LogComment((uint)CIwLogger.LogLevel.Debug, "WorkerThreadFunc Thread start..");
        // Reads and dispatches pipe commands until the stream ends; this is the only thread that
        // calls receive.
        pipeAccessThread = new Thread(new ThreadStart(WorkerThreadFunc));
        pipeAccessThread.SetApartmentState(ApartmentState.STA);
        pipeAccessThread.Start();

        m_logger.LogComment((uint)CIwLogger.LogLevel.Debug, "Success");
      }
      catch (Exception ex)
      {
        m_logger.LogErrorException(ex);
        m_logger.LogFlush();
        CIwLogManager.LogForceFlush();
        throw;
      }
      finally
      {
        m_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
      }
    }

    /// <summary>
    /// Ties this process's lifetime to the parent: once the parent exits, or the wait fails, it
    /// runs the final cleanup and calls Environment.Exit(0) from the finally block.
    /// </summary>
    private void ProcessWatchFunc()
    {
      m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);
      // Worker threads do not pick up the UI culture set on the main thread, so it is copied here.
      Thread.CurrentThread.CurrentUICulture = m_cultureInfo;

      try
      {
        /* 親プロセスが終了するのを待つ */
        m_parentProcess.WaitForExit();
        // Reached only after the parent has exited; the log is flushed now because the process is
        // about to end.
        m_logger.LogComment((uint)CIwLogger.LogLevel.Debug, "Parent process killed.");
        m_logger.LogFlush();
        DebugWrite("SYST\tPIPE_END");
      }
      catch (ThreadAbortException e)
      {
        DebugWrite("SYST\tEXCEPTIOM*" + e.Message);
        DebugWrite("SYST\tEXCEPTIOM " + e.ToString());
        m_logger.LogErrorException(e);
      }
      catch (Exception e)
      {
        DebugWrite("SYST\tEXCEPTIOM*" + e.Message);
        DebugWrite("SYST\tEXCEPTIOM " + e.ToString());
        m_logger.LogErrorException(e);
      }
      finally
      {
        // Cleanup failures are caught and logged on their own, so that the flushes and the exit
        // below still run.
        try
        {
          // Runs the second finalize step for every file whose first step has run, then clears old
          // temp files.
          AllFinalizeCallExec();
        }
        catch (Exception ex2)
        {
          m_logger.LogComment((uint)CIwLogger.LogLevel.Debug, "!!AllFinalizeCallExec has any Exception!!");
          m_logger.LogErrorException(ex2);
        }
        m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
        m_logger.LogFlush();
        CIwLogManager.LogForceFlush();
        // Ends the whole process, including the pipe thread that may still be blocked in ReadLine.
        Environment.Exit(0);
      }
    }

    //[Add E201#144 DIALOG プロトコル]
    private void WorkerThreadFunc()
    {
      // Command loop: each line either stores a parameter or triggers an action that writes its
      // reply lines and ends with "CLOSED".
      m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);
      // Gives this thread the same UI culture as the main thread, so dialogs built during commands
      // use it.
      Thread.CurrentThread.CurrentUICulture = m_cultureInfo;

      try
      {
        /* パイプコマンドの待ち受け処理 */
        string message = null;
        // ReadLine returns null when the parent closes its end of the pipe, which ends the loop;
        // ending the loop does not exit the process.
        while ((message = receive()) != null)
        {
          try
          {
            // Blank lines are ignored and get no reply.
            if (string.IsNullOrEmpty(message))
            {
              continue;
            }

            // The commands are matched by prefix, ignoring case, so a parameter line whose key
            // starts with KILL, SHOW, WORK or CHECKLICENCE is treated as that command rather than
            // stored.
            if (message.StartsWith("KILL", StringComparison.OrdinalIgnoreCase))
            {
              /* プロセス終了要求 */
              m_logger.LogComment((uint)CIwLogger.LogLevel.Debug, "It's kill sign.Goodby!");

              // Exits at once without running AllFinalizeCallExec; pending second finalize steps
              // and temp cleanup are skipped on this path.
              Environment.Exit(0);
            }
            else if (message.StartsWith("SHOW", StringComparison.OrdinalIgnoreCase))
            {
              /* ダイアログ表示要求 */
              Action actSD = () =>
              {
                // The TYPE parameter must already have been sent. OPEN and SAVE pick the file
                // dialogs and any other value opens the template dialog. A missing TYPE gives a
                // null reference that comes back to the catch below.
                if (((string)m_paramTable["TYPE"]).Equals("OPEN"))
                {
                  ShowOpenDialog();
                }
                else if (((string)m_paramTable["TYPE"]).Equals("SAVE"))
                {
                  ShowSaveDialog();
                }
                else
                {
                  ShowTemplateDialog();
                }
              };
              // Invoke blocks this thread until the dialog has closed and sent its reply, so the
              // next command is not read while the dialog is open.
              this.Dispatcher.Invoke(actSD);
            }
            else if (message.StartsWith("WORK", StringComparison.OrdinalIgnoreCase))
            {
              // Unlike SHOW, WORK runs on this pipe thread; the Exec methods block in
              // doWorkerThread until their completion handler has replied.
              if (((string)m_paramTable["TYPE"]).Equals("DOWNLOAD"))
              {
                DownloadBackgroundWorkerExec();
              }
              else if (((string)m_paramTable["TYPE"]).Equals("SAVEAS"))
              {
                SaveAsBackgroundWorkerExec();
              }
              // Add Task33755 Start
              else if(GetParam("TYPE").Equals("BINDERPRINT"))
              {
                // Runs a template print when the last template dialog succeeded, otherwise a
                // binder import.
                PrintoutBackgroundWorkerExec();
              }
              // Add Task33755 End
              else
              {
                // Any other TYPE value runs the first finalize step for the file stored under
                // UNIQUE.
                FinalizeBackgroundWorkerExec();
              }
            }
            else if (message.StartsWith("CHECKLICENCE", StringComparison.OrdinalIgnoreCase))
            {
              // Resets the template-print flag, so a print after a licence check needs a new
              // successful template dialog.
              m_isTemplatePrint = false;
              // The check runs on the UI dispatcher and this thread waits for it to reply.
              this.Dispatcher.Invoke((Action)CheckLicenceExec);
            }
            else
            {
              /* 各種変数の一時記録処理 */
              string messageKey = message.Substring(0, message.IndexOf(":", StringComparison.CurrentCulture));
              // Only the first colon splits the line, so values may contain colons:
              // "FILEPATH:C:\a.doc" stores key "FILEPATH" with value "C:\a.doc". A line with no
              // colon makes Substring throw, and the catch below replies with the exception.
              string messageValue = message.Substring(message.IndexOf(":", StringComparison.CurrentCulture) + 1);
              // A key sent again overwrites the old value, so each command sees the latest value
              // for each key.
              if (m_paramTable.ContainsKey(messageKey))
              {
                m_paramTable[messageKey] = messageValue;
              }
              else
              {
                m_paramTable.Add(messageKey, messageValue);
              }
              m_logger.LogComment((uint)CIwLogger.LogLevel.Debug, "Param set(" + messageKey + "=" + messageValue + ")");
            }
          }
          catch (Exception e)
          {
            // Error reply: the exception type, its message with newlines encoded by InjWrap, then
            // "CLOSED", so the parent still gets a terminated reply. The loop then goes on with
            // the next line.
            Send("EXCEPTIONTYPE:" + e.GetType());
            Send("EXCEPTIONMESSAGE:" + InjWrap(e.Message));
            // Logs the exception and every inner exception in turn; the reply lines above carry
            // only the outermost one.
            do
            {
              m_logger.LogErrorException(e);
              m_logger.LogFlush();
              e = e.InnerException;
            }
            while (e != null);
            Send("CLOSED");
          }
        }
        // Written when the parent closes the pipe and receive returns null.
        DebugWrite("SYST\tPIPE_END");
      }
      catch (ThreadAbortException e)
      {
        DebugWrite("SYST\tEXCEPTIOM*" + e.Message);
        DebugWrite("SYST\tEXCEPTIOM " + e.ToString());
        m_logger.LogErrorException(e);
      }
      catch (Exception e)
      {
        DebugWrite("SYST\tEXCEPTIOM*" + e.Message);
        DebugWrite("SYST\tEXCEPTIOM " + e.ToString());
        m_logger.LogErrorException(e);
      }
      finally
      {
        //ここでAllFinalizeCallExec()を呼んじゃだめ。
        m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
      }
    }

    /// <summary>
    /// Returns null when the key has never been sent, and callers that call a method on the result
    /// then throw.
    /// </summary>
    private string GetParam(string i_key)
    {
      // Values are always stored as strings by WorkerThreadFunc, so the cast holds for any key
      // present.
      return (string)m_paramTable[i_key];
    }

    /// <summary>
    /// Shows the browser open dialog with the parameters FILEFILTER, FILETYPEINDEX, TOPMOST and
    /// WHND, which must all have been sent; a missing or unparseable one throws, and the catch
    /// replies with the exception.
    /// </summary>
    private void ShowOpenDialog()
    {
      m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);
      try
      {
        using (CDtOpenFileDialog openFileDialog = new CDtOpenFileDialog())
        {
          openFileDialog.FileType = (string)m_paramTable["FILEFILTER"];
          openFileDialog.FileTypeIndex = int.Parse((string)m_paramTable["FILETYPEINDEX"], CultureInfo.CurrentCulture);
          openFileDialog.Topmost = bool.Parse((string)m_paramTable["TOPMOST"]);
          m_logger.LogComment((uint)CIwLogger.LogLevel.Debug, "ShowOpenDialog show start");
          m_logger.LogComment((uint)CIwLogger.LogLevel.Debug, "ShowOpenDialog [FileTypeIndex=" + openFileDialog.FileTypeIndex + "]");
          m_logger.LogComment((uint)CIwLogger.LogLevel.Debug, "ShowOpenDialog [FileType=" + openFileDialog.FileType + "]");
          m_logger.LogComment((uint)CIwLogger.LogLevel.Debug, "ShowOpenDialog [Topmost=" + openFileDialog.Topmost.ToString() + "]");
          // WHND, the owner window handle sent by the parent, is parsed as a long and given to the
          // dialog as its owner.
          DtBrowserDialogResult dtBrowserDialogResult = openFileDialog.ShowBrowserDialog(long.Parse((string)m_paramTable["WHND"], CultureInfo.CurrentCulture));
          m_logger.LogComment((uint)CIwLogger.LogLevel.Debug, "ShowOpenDialog show end(" + dtBrowserDialogResult + ")");
          if (dtBrowserDialogResult == DtBrowserDialogResult.OK)
          {
            CDtLibraryFileData fileData = openFileDialog.GetFileData();
            // Stores the chosen file data under UNIQUE for later WORK commands. Hashtable.Add
            // throws if that key is already stored, so each successful dialog needs a new UNIQUE
            // value; the throw ends in the exception reply below.
            m_mapTable.Add((string)GetParam("UNIQUE"), fileData);
          }

          // The paths are sent whatever the dialog result, including Cancel; only on OK is the
          // file data stored.
          Send("DIALOGRESULT:" + dtBrowserDialogResult);
          Send("SELECTEDPATH:" + openFileDialog.SelectedPath);
          Send("LOCALFILEPATH:" + openFileDialog.OpenFilePath);
          Send("SELECTEDROOTDIRECTORYPATH:" + openFileDialog.SelectedRootDirectoryPath);
          Send("CLOSED");
        }
      }
      catch (Exception e)
      {
        Send("EXCEPTIONTYPE:" + e.GetType());
        Send("EXCEPTIONMESSAGE:" + InjWrap(e.Message));
        do
        {
          m_logger.LogErrorException(e);
          m_logger.LogFlush();
          e = e.InnerException;
        }
        while (e != null);
        Send("CLOSED");
      }
      finally
      {
        m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
      }
    }

    private void ShowSaveDialog()
    {
      m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);
      try
      {
        // Mirrors ShowOpenDialog but also needs FILENAME, centres on the owner, and reports the
        // file type index back, since the user may change it in the dialog.
        using (CDtSaveFileDialog saveFileDialog = new CDtSaveFileDialog())
        {
          saveFileDialog.FileName = (string)m_paramTable["FILENAME"];
          saveFileDialog.FileTypeIndex = int.Parse((string)m_paramTable["FILETYPEINDEX"], CultureInfo.CurrentCulture);
          saveFileDialog.FileType = (string)m_paramTable["FILEFILTER"];
          saveFileDialog.Topmost = bool.Parse((string)m_paramTable["TOPMOST"]);
          saveFileDialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
          m_logger.LogComment((uint)CIwLogger.LogLevel.Debug, "ShowSaveDialog show start");
          m_logger.LogComment((uint)CIwLogger.LogLevel.Debug, "ShowSaveDialog [FileName=" + saveFileDialog.FileName + "]");
          m_logger.LogComment((uint)CIwLogger.LogLevel.Debug, "ShowSaveDialog [FileTypeIndex=" + saveFileDialog.FileTypeIndex + "]");
          m_logger.LogComment((uint)CIwLogger.LogLevel.Debug, "ShowSaveDialog [FileType=" + saveFileDialog.FileType + "]");
          m_logger.LogComment((uint)CIwLogger.LogLevel.Debug, "ShowSaveDialog [Topmost=" + saveFileDialog.Topmost.ToString() + "]");
          DtBrowserDialogResult dtBrowserDialogResult = saveFileDialog.ShowBrowserDialog(long.Parse((string)m_paramTable["WHND"], CultureInfo.CurrentCulture));
          m_logger.LogComment((uint)CIwLogger.LogLevel.Debug, "ShowSaveDialog show end(" + dtBrowserDialogResult + ")");
          if (dtBrowserDialogResult == DtBrowserDialogResult.OK)
          {
            CDtLibraryFileData fileData = saveFileDialog.GetFileData();
            // Same rule as the open dialog: the UNIQUE key must not be in the table yet, or Add
            // throws.
            m_mapTable.Add((string)GetParam("UNIQUE"), fileData);
          }

          Send("DIALOGRESULT:" + dtBrowserDialogResult);
          Send("SELECTEDPATH:" + saveFileDialog.SelectedPath);
          Send("LOCALFILEPATH:" + saveFileDialog.SaveFilePath);
          // Sends the index as it stands after the dialog closes, so the parent learns which file
          // type the user chose.
          Send("FILETYPEINDEX:" + saveFileDialog.FileTypeIndex.ToString(CultureInfo.CurrentCulture));
          Send("SELECTEDROOTDIRECTORYPATH:" + saveFileDialog.SelectedRootDirectoryPath);
          Send("CLOSED");
        }
      }
      catch (Exception e)
      {
        Send("EXCEPTIONTYPE:" + e.GetType());
        Send("EXCEPTIONMESSAGE:" + InjWrap(e.Message));
        do
        {
          m_logger.LogErrorException(e);
          m_logger.LogFlush();
          e = e.InnerException;
        }
        while (e != null);
        Send("CLOSED");
      }
      finally
      {
        m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
      }
    }

    // Add Task33755 Start
    private void ShowTemplateDialog()
    {
      m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);

      try
      {
        // Builds the template selection dialog with the favourite list, printer selection turned
        // on, and always on top.
        CDtPrintTemplateSelectDialog tempDialog = new CDtPrintTemplateSelectDialog();
        tempDialog.PrintTemplateList = getTemplateItems();
        tempDialog.PrinterSelectable = true;
        tempDialog.Topmost = true;

        // The printer choice is stored per target application, taken from the APLNAME parameter.
        m_opeConfigFile.TargetApplication = GetParam("APLNAME");
        m_opeConfigFile.RetryCount = 0;

        // Preselects the printer saved by the last successful selection when the file loads.
        if (m_opeConfigFile.LoadTargetFile(SELECT_PRINTER_INFO))
        {
          tempDialog.PrinterName = m_opeConfigFile.SelectPrinter;
        }

        // WHND must be sent before SHOW; it is parsed with the current culture and wrapped as the
        // owner handle for the dialog.
        long lngOwnerWnd = long.Parse(GetParam("WHND"), System.Globalization.CultureInfo.CurrentCulture);
        IntPtr ownerHwnd = new IntPtr(lngOwnerWnd);
        // Centres on the owner window when the handle passes that check, otherwise on the screen.
        if (CDtBrowserUtility.CanStartupLocationCenterOwner(ownerHwnd))
        {
          tempDialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }
        else
        {
          tempDialog.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }

        // Blocks until the dialog closes; only a true result can lead to the OK reply.
        bool? result = tempDialog.ShowDialog(ownerHwnd);

        if (result.HasValue && result.Value)
        {
          if (tempDialog.DialogResult.HasValue)
          {
            // A selection counts only with a true result, at least one copy and a printer name;
            // anything else gets the same Cancel reply as closing the dialog.
            if (tempDialog.DialogResult.Value && tempDialog.Copies > 0 && !String.IsNullOrEmpty(tempDialog.PrinterName))
            {
              // Stores the template, copies and printer for PrintoutBackgroundWorkerExec, which
              // runs on a later WORK command with TYPE BINDERPRINT.
              m_temp = tempDialog.SelectedPrinterTemplate;
              m_copies = tempDialog.Copies;
              m_printer = tempDialog.PrinterName;
              m_opeConfigFile.RetryCount = 0;
              // If saving the chosen printer fails, the settings file is deleted from the local
              // application folder; the selection still counts as successful.
              if (!m_opeConfigFile.SaveTargetFile(SELECT_PRINTER_INFO, m_printer))
              {
                // #32974 Edit Start
                //Delete temp File(SelectPrinterInfo.xml)
                m_opeConfigFile.DeleteTargetFile(SELECT_PRINTER_INFO, DtTargetDirectory.LocalApp);
                // #32974 Edit End
              }

              //Result Success
              Send("DIALOGRESULT:" + "OK");
              // SELECTRESULT is TRUE only here; every other path sends it empty.
              Send("SELECTRESULT:" + "TRUE");
              m_isTemplatePrint = true;
            }
            else
            {
              // No template, no printer or zero copies: the reply is Cancel and m_isTemplatePrint
              // is left unchanged.
              Send("DIALOGRESULT:" + "Cancel");
              Send("SELECTRESULT:" + "");
            }
          }
          else
          {
            Send("DIALOGRESULT:" + "Cancel");
            Send("SELECTRESULT:" + "");
          }
        }
        else
        {
          Send("DIALOGRESULT:" + "Cancel");
          Send("SELECTRESULT:" + "");
        }
        // Sent after all three outcomes above, so the parent always gets a terminated reply.
        Send("CLOSED");
      }
      catch (Exception ex)
      {
        Send("EXCEPTIONTYPE:" + ex.GetType());
        Send("EXCEPTIONMESSAGE:" + InjWrap(ex.Message));
        do
        {
          m_logger.LogErrorException(ex);
          m_logger.LogFlush();
          ex = ex.InnerException;
        }
        while (ex != null);
        Send("CLOSED");
      }
      finally
      {
        m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
      }
    }
    // Add Task33755 End

    //Add S201#079 Start
    private void CheckLicenceExec()
    {
      // Replies with the licence validity and an upgrade status, which becomes UnDone when any
      // import or upgrade check says work is pending and otherwise stays NotNeed.
      m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);
      try
      {
        // APPNAME is only logged here.
        string app = (string)m_paramTable["APPNAME"];
        m_logger.LogComment((uint)CIwLogger.LogLevel.Debug, "ApplicationName[Value=" + app + "]");
        //Change E201#078 Start
        bool validResult = CDtLicenseControler.GetValidLicenseResult();
        //Change E201#078 End

        UpdateStatusKinds upgradeStasues = UpdateStatusKinds.NotNeed;
        // The upgrade check below is skipped once the import check has already set UnDone.
        if (CDtImportHandler.IsNeedImport())
        {
          upgradeStasues = UpdateStatusKinds.UnDone;
        }

        // The upgrade handler is consulted only when the upgrade has not been recorded as done;
        // any status other than NotNeed or Done counts as pending.
        if (!CDtUpgradeHandler.IsUpgradeDone() && upgradeStasues == UpdateStatusKinds.NotNeed)
        {
          CDtUpgradeStatus upgradeStatus = getUpgradeHandler().CheckUpgrade();
          m_logger.LogComment((uint)CIwLogger.LogLevel.Debug, "upgradeStatus[Value=" + upgradeStatus.UpgradeStatus + "]");
          // For example a status of UnDone, or any other pending value, turns the reply into
          // UnDone, while Done leaves it at NotNeed.
          if (upgradeStatus.UpgradeStatus != UpdateStatusKinds.NotNeed && upgradeStatus.UpgradeStatus != UpdateStatusKinds.Done)
          {
            upgradeStasues = UpdateStatusKinds.UnDone;
          }
        }

        //EDIT E201#111 S
        //ここでもチェックを入れる
        if (CDtImportHandler.IsNeedImportApp() && upgradeStasues == UpdateStatusKinds.NotNeed)
          {
          // A third check that can only change the result while it is still NotNeed.
          upgradeStasues = UpdateStatusKinds.UnDone;
          }
        //EDIT E201#111 E

        Send("LICENSERESULT:-1");
        // Sent after "LICENSERESULT:-1" and followed by the upgrade status, which is sent as the
        // enum's integer value.
        Send("LICENSEVALID:" + validResult.ToString());
        Send("UPGRADESTATUS:" + (int)upgradeStasues);
        Send("CLOSED");
      }
      catch (Exception e)
      {
        // The DebugWrite labels say DOWNLOADBACKGROUNDWORKEREXEC, but this catch belongs to the
        // licence check.
        DebugWrite("SYST\tDOWNLOADBACKGROUNDWORKEREXEC*" + e.Message);
        DebugWrite("SYST\tDOWNLOADBACKGROUNDWORKEREXEC " + e.ToString());

        DebugWrite("But doing licence ok.....");
        // On failure the reply still reports the licence as valid and no upgrade needed, together
        // with the exception type, message and full text, all encoded by InjWrap.
        Send("LICENSERESULT:-1");
        Send("EXCEPTIONTYPE:" + e.GetType());
        Send("EXCEPTIONMESSAGE:" + InjWrap(e.Message));
        Send("EXCEPTIONSTRING:" + InjWrap(e.ToString()));
        Send("LICENSEVALID:true");
        Send("UPGRADESTATUS:" + (int)UpdateStatusKinds.NotNeed);
        Send("CLOSED");
      }
      //Add I_OUT303 Start
      finally
      {
        m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
        m_logger.LogFlush();
      }
      //Add I_OUT303 End

    }
    //Add S201#079 End

    private void DownloadBackgroundWorkerExec()
    {
      // Downloads the file stored under UNIQUE with a browser background worker and blocks until
      // DownloadBackgroundWorkerExit has replied.
      m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);
      // A temporary window, created on this pipe thread, serves as the dialog owner; it is closed
      // in finally once the worker has finished.
      Window owner = new Window();
      try
      {
        // UNIQUE must match an entry stored by an earlier open or save dialog; if it does not,
        // fileData is null and it is passed on as null.
        CDtLibraryFileData fileData = (CDtLibraryFileData)m_mapTable[GetParam("UNIQUE")];

        owner.Icon = CDtBrowserImageUtility.GetBrowserIcon();
        owner.Topmost = true;
        // The owner window info wraps the temporary window, but its handle is overridden with the
        // parent's WHND value.
        CDtBrowserDialogOwnerWindowInfo ownerWindowInfo = new CDtBrowserDialogOwnerWindowInfo(owner);
        //設定値は親プロセスから継承 #33734
        ownerWindowInfo.OwnerWindowHandle = long.Parse(((string)m_paramTable["WHND"]), CultureInfo.CurrentCulture);

        // Blocks in doWorkerThread until the exit handler sets the event, so the finally below
        // runs only after the reply has been sent.
        doWorkerThread(CDtBrowserFileUtility.GetDownloadBackgroundWorker(ownerWindowInfo, fileData),
          new RunWorkerCompletedEventHandler(DownloadBackgroundWorkerExit));
      }
      catch (Exception e)
      {
        DebugWrite("SYST\tDOWNLOADBACKGROUNDWORKEREXEC*" + e.Message);
        DebugWrite("SYST\tDOWNLOADBACKGROUNDWORKEREXEC " + e.ToString());
        // Rethrown to WorkerThreadFunc, which sends the exception reply and "CLOSED".
        throw;
      }
      finally
      {
        //Add I_OUT303 Start
        owner.Close();
        //Add I_OUT303 End
        m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
      }
    }

    private void DownloadBackgroundWorkerExit(object sender, RunWorkerCompletedEventArgs e)
    {
      m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);
      try
      {
        // Runs on worker completion. It sends the worker result, error type, encoded error
        // message, the first detail path when there is one, the root location, then "CLOSED".
        CDtLibraryFileData fileData = (CDtLibraryFileData)m_mapTable[GetParam("UNIQUE")];
        CDtResultData resltData = (CDtResultData)e.Result;
        //[2015.09.08] Begin
        string locations = String.Empty;
        // Uses the first location as the key into m_backgroundTable; with no file data or no
        // locations it stays empty.
        if (fileData != null && fileData.Locations.Count > 0)
        {
          locations = fileData.Locations[0];
        }
        // After a successful download, a finalize first step recorded for this location is
        // dropped, so AllFinalizeCallExec will not run its second step.
        if (resltData.Result == DtResultType.Success && m_backgroundTable.Contains(locations))
        {
          m_backgroundTable.Remove(locations);
          m_logger.LogComment((uint)CIwLogger.LogLevel.Debug, "It's Finalize is called.But redownload... remove it from table");
        }
        //[2015.09.08] End
        Send("WORKERRESULT:" + resltData.Result);
        // ErrorMessage goes through InjWrap so that a multi-line message stays on one protocol
        // line.
        Send("WORKERRESULTERRORTYPE:" + resltData.ErrorType.ToString());
        Send("WORKERRESULTERRORMESSAGE:" + InjWrap(resltData.ErrorMessage));
        if (resltData.DetailData != null)
        {
          Collection<string> detailData = resltData.DetailData as Collection<string>;
          if (detailData != null && detailData.Count > 0)
          {
            // Only the first entry of the detail collection is reported, as the local file path.
            Send("LOCALFILEPATH:" + detailData[0]);
          }
        }
        //RootLocation
        Send("SELECTEDROOTDIRECTORYPATH:" + fileData.RootLocation);
        Send("CLOSED");
      }
      catch (Exception ex)
      {
        DebugWrite("SYST\tDOWNLOADBACKGROUNDWORKEREXIT*" + ex.Message);
        DebugWrite("SYST\tDOWNLOADBACKGROUNDWORKEREXIT " + ex.ToString());
        throw;
      }
      finally
      {
        // Set even when sending fails, so doWorkerThread never waits forever on this worker.
        m_autoResetEvent.Set();
        m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
      }
    }

    private void SaveAsBackgroundWorkerExec()
    {
      m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);
      try
      {
        // Same lookup as the download path; here the owner info wraps this hidden window rather
        // than a temporary one.
        CDtLibraryFileData fileData = (CDtLibraryFileData)m_mapTable[GetParam("UNIQUE")];
        CDtBrowserDialogOwnerWindowInfo ownerWindowInfo = new CDtBrowserDialogOwnerWindowInfo(this);
        //設定値は親プロセスから継承 #33734
        ownerWindowInfo.OwnerWindowHandle = long.Parse(((string)m_paramTable["WHND"]), CultureInfo.CurrentCulture);
        // Blocks until SaveAsBackgroundWorkerExit has sent its reply.
        doWorkerThread(CDtBrowserFileUtility.GetSaveAsBackgroundWorker(ownerWindowInfo, fileData),
          new RunWorkerCompletedEventHandler(SaveAsBackgroundWorkerExit));
      }
      catch (Exception e)
      {
        DebugWrite("SYST\tSAVEASBACKGROUNDWORKEREXEC*" + e.Message);
        DebugWrite("SYST\tSAVEASBACKGROUNDWORKEREXEC " + e.ToString());
        throw;
      }
      finally
      {
        m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
      }
    }

    private void SaveAsBackgroundWorkerExit(object sender, RunWorkerCompletedEventArgs e)
    {
      m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);
      try
      {
        // Reports the save-as result the same way as a download, then drops any recorded finalize
        // step for the file's first location after a success.
        CDtLibraryFileData fileData = (CDtLibraryFileData)m_mapTable[GetParam("UNIQUE")];
        CDtResultData resultData = (CDtResultData)e.Result;
        string locations = null;

        // Unlike the download handler, the result lines are sent before the background table is
        // updated.
        Send("WORKERRESULT:" + resultData.Result);
        Send("WORKERRESULTERRORTYPE:" + resultData.ErrorType.ToString());
        Send("WORKERRESULTERRORMESSAGE:" + InjWrap(resultData.ErrorMessage));
        if (resultData.DetailData != null)
        {
          Collection<string> detailData = resultData.DetailData as Collection<string>;
          if (detailData != null && detailData.Count > 0)
          {
            Send("LOCALFILEPATH:" + detailData[0]);
          }
        }
        //[2015.09.08] Begin
        if (fileData != null && fileData.Locations.Count > 0)
        {
          // Locations stays null when there is no file data or no locations; a null key passed to
          // Hashtable.Contains throws, and the catch below logs it and rethrows.
          locations = fileData.Locations[0];
        }
        // A successful re-upload drops the pending finalize second step for this location.
        if (resultData.Result == DtResultType.Success && m_backgroundTable.Contains(locations))
        {
          m_backgroundTable.Remove(locations);
          m_logger.LogComment((uint)CIwLogger.LogLevel.Debug, "It's Finalize is called.But reupload... remove it from table");
        }
        //[2015.09.08] End
        //RootLocation
        Send("SELECTEDROOTDIRECTORYPATH:" + fileData.RootLocation);
        Send("CLOSED");
      }
      catch (Exception ex)
      {
        DebugWrite("SYST\tSAVEASBACKGROUNDWORKEREXIT*" + ex.Message);
        DebugWrite("SYST\tSAVEASBACKGROUNDWORKEREXIT " + ex.ToString());
        throw;
      }
      finally
      {
        m_autoResetEvent.Set();
        m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
      }
    }

    private void FinalizeBackgroundWorkerExec()
    {
      m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);
      try
      {
        // Runs the first finalize step for the stored file and records the worker so that
        // AllFinalizeCallExec can run its second step later.
        string unique = GetParam("UNIQUE");

        // The file data must exist and have at least one location, otherwise indexing it throws
        // and the catch below rethrows.
        CDtLibraryFileData fileData = (CDtLibraryFileData)m_mapTable[unique];
        CDtBrowserDialogOwnerWindowInfo ownerWindowInfo = new CDtBrowserDialogOwnerWindowInfo(this);
        //設定値は親プロセスから継承 #33734
        ownerWindowInfo.OwnerWindowHandle = long.Parse(((string)m_paramTable["WHND"]), CultureInfo.CurrentCulture);
        BackgroundWorker w = null;

        // The worker is also added to m_backgroundTable under the first location; adding the same
        // location twice throws, because Hashtable.Add rejects duplicate keys.
        w = CDtBrowserFileUtility.GetFinalizeBackgroundWorker(ownerWindowInfo, fileData);
        //[2015.09.08] Begin
        m_backgroundTable.Add(fileData.Locations[0], w);
        // AllOrFirstStep is passed as the worker argument; FinalizeBackgroundWorkerExit replies
        // when it completes.
        doWorkerThread(w, new RunWorkerCompletedEventHandler(FinalizeBackgroundWorkerExit), DtProcessType.AllOrFirstStep);
        //[2015.09.08] End
      }
      catch (Exception e)
      {
        DebugWrite("SYST\tFINALIZEBACKGROUNDWORKEREXEC*" + e.Message);
        DebugWrite("SYST\tFINALIZEBACKGROUNDWORKEREXEC " + e.ToString());
        throw;
      }
      finally
      {
        m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
      }
    }

    private void FinalizeBackgroundWorkerExit(object sender, RunWorkerCompletedEventArgs e)
    {
      m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);
      try
      {
        // During the final pass (m_isAllFinalize set) the normal result lines are not sent.
        CDtResultData resultData = (CDtResultData)e.Result;
        //[2015.09.08] Begin
        if (!m_isAllFinalize)
        {
          Send("WORKERRESULT:" + resultData.Result);
          Send("WORKERRESULTERRORTYPE:" + resultData.ErrorType.ToString());
          Send("WORKERRESULTERRORMESSAGE:" + InjWrap(resultData.ErrorMessage));
          Send("CLOSED");
        }
        //[2015.09.08] End
      }
      catch (Exception ex)
      {
      DebugWrite("SYST\tFINALIZEBACKGROUNDWORKEREXIT*" + ex.Message);
        DebugWrite("SYST\tFINALIZEBACKGROUNDWORKEREXIT " + ex.ToString());
      // The exception details are sent only outside the final pass; the inner-exception chain is
      // always logged.
      if (!m_isAllFinalize)
      {
        Send("EXCEPTIONTYPE:" + ex.GetType());
        Send("EXCEPTIONMESSAGE:" + InjWrap(ex.Message));
      }
        do
        {
          m_logger.LogErrorException(ex);
        ex = ex.InnerException;
      }
      
        while (ex != null);
        // This "CLOSED" is sent whether or not the final pass is running.
        Send("CLOSED");
      }
      finally
      {
        // Always signalled, so doWorkerThread returns for both the first step and the second step.
        m_autoResetEvent.Set();
      m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
      }
    }

    // Add Task33755 Start
    private void PrintoutBackgroundWorkerExec()
    {
      m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);
      // The reply always reports Success when no exception is thrown; the launched process is not
      // awaited, so its own result never reaches the parent.
      CDtResultData resultData = new CDtResultData(DtResultType.Success);
      try
      {
        // Reset and later Set, even though no worker is involved here; finally always leaves the
        // event signalled.
        m_autoResetEvent.Reset();

        string processName;
        // m_isTemplatePrint is true only after a successful template dialog since the last
        // CHECKLICENCE; otherwise the binder import runs.
        if (m_isTemplatePrint)
        {
          // Builds the path as install folder, separator, then the executable name; a missing file
          // throws before anything else is written.
          processName = CIwAppEnvironment.GetInstallPath() + Path.DirectorySeparatorChar + EDITOR_PROCESS;
          if (!System.IO.File.Exists(processName))
          {
            throw new System.IO.FileNotFoundException(processName);
          }

          //パラメーターを引き渡し用ファイルに出力する
          m_opeConfigFile.RetryCount = 0;
          // Writes the parameters for the editor to a temp file made from FILEPATH and DOCUMENT;
          // its path is read back from TempFilePath for the /pt option.
          if (!m_opeConfigFile.CreatePrintTarget(GetParam("FILEPATH"), GetParam("DOCUMENT")))
          {
            throw new System.IO.FileNotFoundException(GetParam("FILEPATH"));
          }

          //印刷ジョブを実行する
          string options = string.Format(System.Globalization.CultureInfo.CurrentCulture, "/pt \"{0}\" \"{1}\" /template \"{2}\" /printnum \"{3}\" /jobname \"{4}\" /deleteimportfiles", escapeArgument(m_opeConfigFile.TempFilePath), escapeArgument(m_printer), escapeArgument(m_temp.GetFileName()), m_copies, escapeArgument(GetParam("DOCUMENT")));
          Process.Start(new ProcessStartInfo(processName, options)); //EE403
        }
        else
        {
          // Import path: the import executable must exist in the install folder or the command
          // fails with FileNotFoundException.
          processName = CIwAppEnvironment.GetInstallPath() + Path.DirectorySeparatorChar + IMPORT_EXE;
          if (!System.IO.File.Exists(processName))
          {
            throw new System.IO.FileNotFoundException(processName);
          }

          //インポートを実行する
          string options = string.Format(System.Globalization.CultureInfo.CurrentCulture, "\"{0}\" \"{1}\" /importbinder", escapeArgument(GetParam("FILEPATH")), escapeArgument(GetParam("DOCUMENT")));
          // The import is started with the escaped FILEPATH and DOCUMENT and the /importbinder
          // switch, and is not awaited.
          Process.Start(new ProcessStartInfo(processName, options)); //EE403
        }
        // The success reply follows the same four-line form as the background worker replies.
        Send("WORKERRESULT:" + resultData.Result);
        Send("WORKERRESULTERRORTYPE:" + resultData.ErrorType.ToString());
        Send("WORKERRESULTERRORMESSAGE:" + InjWrap(resultData.ErrorMessage));
        Send("CLOSED");
      }
      catch (Exception e)
      {
        // On any failure the temp parameter file and the FILEPATH file are both deleted before the
        // rethrow, and WorkerThreadFunc then sends the exception reply.
        m_opeConfigFile.DeleteTargetFile(m_opeConfigFile.TempFilePath, DtTargetDirectory.None);
        m_opeConfigFile.DeleteTargetFile(GetParam("FILEPATH"), DtTargetDirectory.None);

        DebugWrite("SYST\tPRINTOUTBACKGROUNDWORKEREXEC*" + e.Message);
        DebugWrite("SYST\tPRINTOUTBACKGROUNDWORKEREXEC " + e.ToString());
        throw;
      }
      finally
      {
      // Signalled on every path, matching the Reset at the start.
      m_autoResetEvent.Set();
      m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
      }
    }
    // Add Task33755 End

    //コマンドライン引数の二重引用符内に置く値をエスケープする
    private static string escapeArgument(string i_value)
    {
      // Null and empty input are returned as they are; in string.Format a null then becomes an
      // empty quoted argument.
      if (string.IsNullOrEmpty(i_value))
      {
        return i_value;
      }

      // Applies the standard Windows command-line quoting rule: backslashes are literal unless
      // they come before a quote or the closing quote.
      StringBuilder builder = new StringBuilder();
      // Counts a run of backslashes that has not been written yet; how many get written depends on
      // the next character.
      int backslashCount = 0;
      foreach (char ch in i_value)
      {
        // Backslashes are held back until the next character shows whether they must be doubled.
        if (ch == '\\')
        {
          backslashCount++;
          continue;
        }
        // Before a quote, each held backslash is doubled and one more is added to escape the
        // quote. For example a\"b becomes a\\\"b: one held backslash gives 1*2+1 = 3.
        if (ch == '"')
        {
          builder.Append('\\', backslashCount * 2 + 1);
        }
        else
        {
          // Before any other character the held backslashes are written unchanged, so C:\dir keeps
          // its single backslash.
          builder.Append('\\', backslashCount);
        }
        backslashCount = 0;
        builder.Append(ch);
      }
      // Trailing backslashes are doubled, because the caller puts a closing quote right after the
      // value. For example C:\dir\ becomes C:\dir\\, which parses back to C:\dir\.
      builder.Append('\\', backslashCount * 2);
      return builder.ToString();
    }

    //[2015.09.08] Begin
    private void AllFinalizeCallExec()
    {
      // Final pass run when the parent exits: for each stored file whose first finalize step is
      // recorded, runs the second step, then clears old temp files.
      m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);
      try
      {
        // Set before any second step runs, so that FinalizeBackgroundWorkerExit does not send its
        // normal result lines during this pass.
        m_isAllFinalize = true;
        // Walks the keys of m_mapTable; only values in m_backgroundTable are changed during the
        // walk, so this enumeration stays valid.
        IEnumerator iE = m_mapTable.Keys.GetEnumerator();
        while (iE.MoveNext())
        {
          try
          {
            // Entries that are not file data are skipped.
            CDtLibraryFileData fileData = m_mapTable[iE.Current] as CDtLibraryFileData;
            if (fileData == null)
            {
              continue;
            }
            BackgroundWorker w = null;
            string locations = string.Empty;

            // Files with no locations are passed over, since locations are the keys of
            // m_backgroundTable.
            if (fileData != null && fileData.Locations.Count > 0)
            {
              locations = fileData.Locations[0];
              m_logger.LogComment((uint)CIwLogger.LogLevel.Debug, "FILALIZE_SECOND(" + locations + ")");
              // Only locations whose first step ran and was not later dropped by a successful
              // download or save-as get a second step.
              if (m_backgroundTable.ContainsKey(locations))
              {
                // The value is a worker only while the second step is pending; after that it is
                // the marker string, so the as-cast gives null and the entry is skipped.
                w = m_backgroundTable[locations] as BackgroundWorker;
                if (w != null)
                {
                  m_logger.LogComment((uint)CIwLogger.LogLevel.Debug, "FILALIZE_SECOND:ALREADY_FIRST_DONE(DtProcessType.Second)(" + locations + ")");
                  // Blocks until the second step completes. doWorkerThread subscribes
                  // FinalizeBackgroundWorkerExit to this worker again, on top of the subscription
                  // from the first step.
                  doWorkerThread(w, new RunWorkerCompletedEventHandler(FinalizeBackgroundWorkerExit), DtProcessType.SecondStep);
        // Replacing the worker with a string marks the location as done, so another stored file
        // with the same first location does not run the second step again.
        m_backgroundTable[locations] = "Finished!!";
                }
                else
                {
                  m_logger.LogComment((uint)CIwLogger.LogLevel.Debug, "FILALIZE_FINISHED(Skip task)(" + locations + ")");
                }
              }
              else
              {
                // The file was selected but never finalized, so there is nothing to complete for
                // it.
                m_logger.LogComment((uint)CIwLogger.LogLevel.Debug, "FILALIZE_FIRST is not called!)(" + locations + ")");
              }
            }
          }
          catch (Exception e)
          {
            DebugWrite("SYST\tFINALIZEBACKGROUNDWORKEREXEC*" + e.Message);
            DebugWrite("SYST\tFINALIZEBACKGROUNDWORKEREXEC " + e.ToString());
            // One file's failure is logged with its inner exceptions and the walk moves on to the
            // next file.
            do
            {
              m_logger.LogErrorException(e);
              e = e.InnerException;
            }
            while (e != null);
          }
        }
      }
      finally
      {
        //Add I_OUT316 Start
        //Office Tool Bar Add-Onで使用していた作業用フォルダ内のファイル(テンポラリファイル)をクリアする
        clearOfficeToolBarTempFiles();
        //Add I_OUT316 End
        m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
      }
    }
    //[2015.09.08] End

    private static string InjWrap(string i_data)
    {
      // Keeps a multi-line message on one pipe line, for example "line1\nline2" becomes
      // "line1<WRAP>line2". Only \n is replaced; a null argument throws.
      return i_data.Replace("\n", "<WRAP>");
    }

    /// <summary>
    /// Writes one protocol line and logs it; AutoFlush on the writer sends it at once.
    /// </summary>
    private void Send(string i_message)
    {
      DebugWrite("SEND\t" + i_message + Environment.NewLine);
      m_logger.LogComment((uint)CIwLogger.LogLevel.Debug, "SEND(" + i_message + ")");
      // Called from both the pipe thread and the UI dispatcher, but only while the pipe thread
      // waits on Invoke or doWorkerThread, so the two do not write at the same moment.
      pipeStreamWriter.WriteLine(i_message);
      m_logger.LogFlush();
    }

    /// <summary>
    /// Blocks until a full line arrives, or returns null when the parent closes the pipe.
    /// </summary>
    private String receive()
    {
      String message = null;
      // Lines are split on the usual ReadLine line breaks; the text is decoded as UTF-16, as set
      // up in the constructor.
      message = pipeStreamReader.ReadLine();
      DebugWrite("RECV\t" + message + Environment.NewLine);
      m_logger.LogComment(1, "RECV(" + message + ")");
      return message;
    }

    /// <summary>
    /// Does nothing unless m_isNowDbg is set; otherwise it marshals the text to the UI thread,
    /// because it is called from background threads.
    /// </summary>
    private void DebugWrite(string i_write)
    {
      if (m_isNowDbg)
      {
        // Invoke is synchronous, so a debug write waits until the UI thread has appended the text.
        Application.Current.Dispatcher.Invoke(addListText, new object[] { i_write });
      }
    }

    /// <summary>
    /// Runs on the UI thread only, through the addListText delegate.
    /// </summary>
    private void DebugWriteExec(string i_write)
    {
      DebugTextArea.AppendText(i_write);
    }

    /// <summary>
    /// Used for download and save-as, which need no step argument.
    /// </summary>
    private void doWorkerThread(BackgroundWorker i_worker, RunWorkerCompletedEventHandler i_event)
    {
      doWorkerThread(i_worker, i_event, DtProcessType.Noset);
    }

    /// <summary>
    /// Starts the worker and keeps the calling thread's dispatcher processing until the completion
    /// handler sets m_autoResetEvent; returns only after that.
    /// </summary>
    private void doWorkerThread(BackgroundWorker i_worker, RunWorkerCompletedEventHandler i_event, DtProcessType i_processType)
    {
      // The handler is added on every call and never removed, so a worker started again keeps its
      // earlier subscriptions.
      i_worker.RunWorkerCompleted += i_event;
      // Cleared before starting, so an earlier Set cannot end the wait at once.
      m_autoResetEvent.Reset();
      //[2015.09.08] Begin
      if (i_processType == DtProcessType.AllOrFirstStep || i_processType == DtProcessType.SecondStep)
      {
        // Only the two finalize steps pass the step as the worker argument; any other type starts
        // with no argument.
        i_worker.RunWorkerAsync(i_processType);
      }
      else
      {
        // Download and save-as workers get no argument.
        i_worker.RunWorkerAsync();
      }
      //[2015.09.08] End
      while (!m_autoResetEvent.WaitOne(500, false))
      {
        // Each 500 ms wait that times out pushes a nested dispatcher frame. A Background-priority
        // callback ends the frame once higher-priority queued work has run, so dispatcher messages
        // keep flowing while this thread waits.
        DispatcherFrame df = new DispatcherFrame();
        DispatcherOperation op =
          df.Dispatcher.BeginInvoke(DispatcherPriority.Background,
          (DispatcherOperationCallback)CallBackContinue, df);
        // Returns when CallBackContinue sets Continue to false.
        Dispatcher.PushFrame(df);
        // If the frame ended before the callback ran, the pending callback is aborted so that it
        // is not left in the queue.
        if (op.Status != DispatcherOperationStatus.Completed)
        {
          op.Abort();
        }
      }
    }

    /// <summary>
    /// Ends the nested frame pushed by doWorkerThread; the return value is unused.
    /// </summary>
    private Object CallBackContinue(Object i_dispatcherFrame)
    {
      (i_dispatcherFrame as DispatcherFrame).Continue = false;
      return null;
    }

    /// <summary>
    /// Returns the cached favourite template list and reloads it only when there is no cache, no
    /// history token, or the stored token differs from the current one, ignoring case.
    /// </summary>
    private ReadOnlyCollection<CDtPrintTemplate> getTemplateItems()
    {
      try
      {
        m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);

        // The out argument refreshes m_history on every reload, so the next call compares against
        // the new token.
        if (m_tenplateItems == null || String.IsNullOrEmpty(m_history))
        {
          m_tenplateItems = CDtPrintTemplateManager.GetFavoriteList(m_maxTempItem, out m_history);
        }
        else
        {
          // For example a stored token "abc" and a current "ABC" count as equal, so no reload
          // happens.
          if (!m_history.Equals(CDtPrintTemplateManager.GetFavoriteListHistory(), StringComparison.OrdinalIgnoreCase))
          {
            m_tenplateItems = CDtPrintTemplateManager.GetFavoriteList(m_maxTempItem, out m_history);
          }
        }
      }
      catch (System.ApplicationException ex)
      {
        // On these two exception types the previous list is kept, which is null if nothing has
        // loaded yet; other exceptions reach the caller.
        m_logger.LogErrorException(ex);
      }
      catch (System.ArgumentException ex)
      {
        m_logger.LogErrorException(ex);
      }
      finally
      {
        m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
      }

      // May be null, and the dialog then gets a null template list.
      return m_tenplateItems;
    }

    /// <summary>
    /// Picks the UI culture from the library's current locale, or from the product's original
    /// locale when that is empty, and applies it to the calling thread.
    /// </summary>
    private void setLocalizeData()
    {
      try
      {
        m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);

        CultureInfo targetCultureInfo;

        // An empty or null locale code falls back to the product info string.
        string locale = CIwLanguage.GetCurrentLocale().LocaleCode; //Change [Task#32223]
        if (String.IsNullOrEmpty(locale))
        {
          locale = CIwAppEnvironment.GetProductInfo().OriginalLocaleString;
        }
        // CultureInfo throws for an unknown name; in the constructor that ends in the logged exit.
        targetCultureInfo = new CultureInfo(locale);

        m_cultureInfo = targetCultureInfo;
        // Set on the constructing (UI) thread here; the worker threads copy m_cultureInfo
        // themselves.
        Thread.CurrentThread.CurrentUICulture = m_cultureInfo;
        m_logger.LogComment((uint)CIwLogger.LogLevel.Low, "Culture = {0}", locale);
      }
      finally
      {
        m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
      }
    }

    //Office Tool Bar Add-Onで使用していた作業用フォルダ内のファイル(テンポラリファイル)をクリアする
    private void clearOfficeToolBarTempFiles()
    {
      try
      {
        m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);

        // Office Tool Bar Add-Onで使用していた作業用フォルダは共有フォルダになるため、作業用フォルダを取得し
        // パスが取得できてから処理を行う。
        String folderPath = CIwAppEnvironment.GetLocalTempPath("OfficeToolBar");

        // 作業用フォルダがある場合は、その中にあるファイルが24時間以上経過したものを削除する
        if (System.IO.Directory.Exists(folderPath))
        {
          // Only files directly in the folder are scanned; GetFiles is called without a search
          // option, so subfolders are not searched.
          DirectoryInfo di = new DirectoryInfo(folderPath);

          // ディレクトリ情報対象ファイルがない場合は、処理終了
          FileInfo[] fileInfos = di.GetFiles();
          // An empty folder ends the method early; the finally still logs its end.
          if (fileInfos == null || fileInfos.Length == 0)
          {
            return;
          }

          // Each file is handled on its own, so one undeletable file does not stop the rest.
          foreach (FileInfo fileInfo in fileInfos)
          {
            //アクセス日が24時間以上経過している場合
            DateTime tempfilehours = fileInfo.LastAccessTime.AddHours(TEMP_DELETE_INTERVAL_HOURS);
            // A file qualifies when now is at or past its last access time plus 24 hours. A file
            // last read at 09:00 qualifies from 09:00 the next day.
            if (DateTime.Now.CompareTo(tempfilehours) >= 0)
            {
              //テンポラリファイルを削除
              try
              {
                // Attributes are read fresh from disk instead of from the FileInfo snapshot.
                System.IO.FileAttributes fileAttributes = System.IO.File.GetAttributes(fileInfo.FullName);
                // 読み取り属性の場合は削除ができないため、属性を解除する
                if ((fileAttributes & System.IO.FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                  // Only the ReadOnly bit is cleared; the other attributes are written back
                  // unchanged, because File.Delete cannot remove a read-only file.
                  fileAttributes &= ~FileAttributes.ReadOnly;
                  System.IO.File.SetAttributes(fileInfo.FullName, fileAttributes);
                }

                m_logger.LogComment((uint)CIwLogger.LogLevel.Low, "DeleteFile:{0} at {1}", fileInfo.FullName, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // A delete failure of the types caught below is logged and the loop continues.
                File.Delete(fileInfo.FullName);
              }
              catch (System.IO.IOException ex)
              {
                // These four handlers only log, so the scan goes on with the next file.
                m_logger.LogErrorException(ex);
              }
              catch (System.UnauthorizedAccessException ex)
              {
                m_logger.LogErrorException(ex);
              }
              catch (System.NotSupportedException ex)
              {
                m_logger.LogErrorException(ex);
              }
              catch (System.ArgumentOutOfRangeException ex)
              {
                m_logger.LogErrorException(ex);
              }
            }
          }
        }
      }
      catch (System.IO.IOException ex)
      {
        // Folder-level IO and access errors are logged and ignored; nothing reaches
        // AllFinalizeCallExec.
        m_logger.LogErrorException(ex);
        // Office Tool Bar Add-Onの処理にて無視する
      }
      catch (System.UnauthorizedAccessException ex)
      {
        m_logger.LogErrorException(ex);
        // Office Tool Bar Add-Onの処理にて無視する
      }
      finally
      {
        m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
      }
    }

    /// <summary>
    /// With disposing true it closes the event, the pipe and both streams; the finalizer passes
    /// false, so it closes nothing.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        // After this, any Reset, Set or WaitOne still running on another thread would throw
        // ObjectDisposedException.
        m_autoResetEvent.Close();
        if (pipeClient != null)
        {
          pipeClient.Close();
        }
        if (pipeStreamWriter != null)
        {
          pipeStreamWriter.Close();
        }
        if (pipeStreamReader != null)
        {
          pipeStreamReader.Close();
        }
      }
    }

    /// <summary>
    /// Standard dispose pattern: releases the resources, then skips the finalizer.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Signature matched by DebugWriteExec, so it can be invoked through the dispatcher with one
    /// string argument.
    /// </summary>
    private delegate void delgAddListText(string text);
  }
}
