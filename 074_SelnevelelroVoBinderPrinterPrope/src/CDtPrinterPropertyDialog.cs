/*
 * Shows a printer property dialog in a separate helper process, and also contains the helper side.
 * The client wires four events of CDtDialogProcessManager: preparing creates the link and the
 * helper's command line, started forwards ProcessStarted, terminating sends a final request, and
 * exited stores the exit code and drops the link. SetDevice sends the device settings and sets
 * IsPrepared on a reply. ShowDialog waits for that, runs the show round trip on a task and raises
 * DialogClosed. In the helper, RunPrinterPropertyDialogServer answers each request with exactly
 * one reply until its loop ends.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Selnevel.elroVo.Binder.Device;
using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Binder.PrinterProperty
{
    /// <summary>
    /// プリンタープロパティーダイアログ操作クラスです.
    /// </summary>
    public sealed class CDtPrinterPropertyDialog : IDisposable
    {
        #region クラスメソッド定義

        /// <summary>
        /// 外部プロセスでプリンタープロパティーサーバーとして処理を完結します.
        /// </summary>
        /// <param name="i_clientProcID">
        /// プリンタープロパティーサーバー側の外部プロセスを終了させるための判断で利用します.
        /// クライアントとなるプロセスのIDから終了判断を行います.
        /// </param>
        /// <param name="i_linkID">外部プロセス間通信を行うリンクID</param>
        internal static void RunPrinterPropertyDialogServer(string i_clientProcID, string i_linkID)
        {
            // Declared outside try so that finally can release whatever was created before a
            // failure.
            CDtDevice device = null;
            CDtInterProcessLink link = null;
            Process parentProcess = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtPrinterPropertyDialog.RunPrinterPropertyDialogServer",
                    "Argument1 = {0} : Argument2 = {1}", i_clientProcID, i_linkID);

                device = new CDtDevice();
                link = new CDtInterProcessLink(i_linkID);

                string deviceName = string.Empty;
                // The parent watch is set up only when a client ID was passed. int.Parse throws
                // for text that is not a number, and GetProcessById throws when no process has
                // that ID; either way the exception is logged and rethrown by the catch below.
                if (!string.IsNullOrEmpty(i_clientProcID))
                {
                    // 親プロセスが終了したら、このプロセスも終了させる
                    parentProcess = Process.GetProcessById(int.Parse(i_clientProcID, CultureInfo.InvariantCulture));
                    // Exited fires only with EnableRaisingEvents set, and it runs on a pool
                    // thread, concurrently with the read loop.
                    parentProcess.EnableRaisingEvents = true;
                    parentProcess.Exited += (s, e) =>
                    {
                        // The field is cleared after disposal so that finally does not dispose the
                        // link a second time.
                        link.Dispose();
                        link = null;

                        // deviceName is a captured local, so this handler sees the name stored by
                        // the latest DevModeCopy request. Before any such request it is empty and
                        // no window is searched.
                        if (!string.IsNullOrEmpty(deviceName))
                        {
                            Process currentProcess = Process.GetCurrentProcess();
                            // Closes a window of this helper whose caption contains the device
                            // name, so an open dialog does not outlive the client.
                            IntPtr hwnd = findProcWindow(currentProcess.Id, deviceName);
                            if (hwnd != IntPtr.Zero)
                            {
                                NativeMethods.SendMessage(hwnd, NativeMethods.WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
                            }
                        }
                    };
                }

                bool isExit = false;
                while (!isExit)
                {
                    // Each pass handles one request and writes one reply, keeping the client's
                    // write-then-read calls in step.
                    using (CDtInterProcessData request = CDtInterProcessData.ReadData(link))
                    {
                        // A null read ends the loop without sending a reply.
                        if (request == null)
                        {
                            break;
                        }

                        switch (request.DataType)
                        {
                            case DtInterProcessDataTypes.DevModeCopy:
                                using (CDtInterProcessData reply = receiveDevModeCopy(request, device))
                                {
                                    // Stored only after receiveDevModeCopy has set device.Name, so
                                    // the parent-exit handler can find the dialog window by that
                                    // name.
                                    deviceName = device.Name;
                                    CDtInterProcessData.WriteData(reply, link);
                                }
                                break;

                            case DtInterProcessDataTypes.DialogShow:
                                using (CDtInterProcessData reply = receiveDialogShow(request, device))
                                {
                                    CDtInterProcessData.WriteData(reply, link);
                                }
                                break;

                            // None and any unknown type both send an empty reply before leaving,
                            // which answers the read done by the client's terminating handler.
                            case DtInterProcessDataTypes.None:
                            default:
                                isExit = true;
                                using (CDtInterProcessData reply = new CDtInterProcessData())
                                {
                                    CDtInterProcessData.WriteData(reply, link);
                                }
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                // Close releases the watched process handle; it does not end the parent process.
                if (parentProcess != null)
                {
                    parentProcess.Close();
                }

                if (link != null)
                {
                    link.Dispose();
                }

                if (device != null)
                {
                    device.Dispose();
                }

                CDtDefines.Logger.LogFunctionEnd("CDtPrinterPropertyDialog.RunPrinterPropertyDialogServer");
            }
        }

        /// <summary>
        /// プリンタープロパティーサーバーとしてダイアログ操作要求を行う前に、デバイスモードの複製を受け取ります.
        /// </summary>
        /// <param name="i_request">受信したためのプロセス間通信データ</param>
        /// <param name="io_device">デバイス情報</param>
        /// <returns>応答用プロセス間通信データ</returns>
        private static CDtInterProcessData receiveDevModeCopy(CDtInterProcessData i_request, CDtDevice io_device)
        {
            CDtInterProcessData reply = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrinterPropertyDialog.receiveDevModeCopy",
                    "Argument1 = {0} : Argument2 = {1}", i_request, io_device);

                // Both the name and a copy of the sent device mode are applied to the one
                // CDtDevice kept for the whole loop, so a later DialogShow works on these
                // settings.
                io_device.Name = i_request.DeviceName;
                io_device.ChangeDevMode(CDtDevice.CopyDevMode(i_request.DevMode));

                reply = new CDtInterProcessData();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrinterPropertyDialog.receiveDevModeCopy",
                    "Return = {0} : Result1 = {1}", reply, io_device);
            }

            return reply;
        }

        /// <summary>
        /// プリンタープロパティーサーバーとしてダイアログ操作要求を受け取ります.
        /// </summary>
        /// <param name="i_request">受信したプロセス間通信データ</param>
        /// <param name="io_device">デバイス情報</param>
        /// <returns>応答用プロセス間通信データ</returns>
        private static CDtInterProcessData receiveDialogShow(CDtInterProcessData i_request, CDtDevice io_device)
        {
            CDtInterProcessData reply = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrinterPropertyDialog.receiveDialogShow",
                    "Argument1 = {0} : Argument2 = {1}", i_request, io_device);

                // Copies and, when present, the paper size are applied before the dialog opens; a
                // null paper size keeps the paper setting already on the device.
                io_device.SetCopies(i_request.Copies);
                if (i_request.PaperSize.HasValue)
                {
                    DT_PAPERSIZE paperSize = i_request.PaperSize.Value;
                    io_device.SetPaperSize(paperSize.PaperSizeID, paperSize.Width, paperSize.Height);
                }

                // Blocks this helper's loop until the dialog closes, so no other request is read
                // meanwhile.
                int dlgRet = io_device.ShowPrinterPropertyDialog(i_request.ParentWindowHandle, i_request.IsNecessaryLimit);
                // Only a return value of 1 sends the device back in the reply; any other value
                // sends an empty reply, which showDialogCore treats as no result.
                if (dlgRet == 1)
                {
                    reply = new CDtInterProcessData(io_device);
                }
                else
                {
                    reply = new CDtInterProcessData();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrinterPropertyDialog.receiveDialogShow",
                    "Return = {0} : Result1 = {1}", reply, io_device);
            }

            return reply;
        }

        #endregion

        #region クラス定義

        /// <summary>
        /// ログ出力に使用するクラス名です.
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtPrinterPropertyDialog";

        #endregion

        #region クラス変数用定義
        /// <summary>
        /// ロック用インスタンスです.
        /// </summary>
        static private object s_lockInstance = new object();
        #endregion

        #region 変数定義

        /// <summary>
        /// Disposeメソッドが呼び出されたかどうかを表すフラグです.
        /// </summary>
        private bool m_disposed = false;

        /// <summary>
        /// ダイアログ制御用のプロセスを管理するクラスです.
        /// </summary>
        private CDtDialogProcessManager m_dialogManager = null;

        /// <summary>
        /// プリンタープロパティーダイアログ制御用のプロセスと通信を行うクラスです.
        /// </summary>
        private CDtInterProcessLink m_link = null;

        /// <summary>
        /// プリンタープロパティーを表示したダイアログプロセスの終了後のために、プロセス終了コードを退避しておくデリゲートです.
        /// </summary>
        private Action<int> m_pushExitCode = null;

        #endregion

        #region プロパティ定義

        /// <summary>
        /// ダイアログプロセスの起動要求が完了したら発生するイベントです.
        /// </summary>
        public event EventHandler ProcessStarted;

        /// <summary>
        /// プリンタープロパティーダイアログからクローズ後に発生するイベントです.
        /// </summary>
        public event EventHandler<CDtPrinterPropertyEventArgs> DialogClosed;

        /// <summary>
        /// プリンターのデバイス名を取得します.
        /// </summary>
        public String DeviceName { get; private set; }

        /// <summary>
        /// プリンタープロパティーに設定するための準備が出来ているかどうかを取得します.
        /// </summary>
        public Boolean IsPrepared { get; private set; }

        /// <summary>
        /// プリンタープロパティーのダイアログが表示されているかどうかを取得します.
        /// </summary>
        public Boolean IsShow { get; private set; }

        #endregion

        #region メソッド定義

        /// <summary>
        /// CDtPrinterPropertyDialog型 の新しいインスタンスを初期化します.
        /// </summary>
        public CDtPrinterPropertyDialog()
        {
            // DeviceName starts empty so the wait loop in ShowDialog does not wait before
            // SetDevice is called.
            DeviceName = string.Empty;
            IsPrepared = false;

            // The parameterless manager has auto-restart on, so a helper that exits with a
            // non-failure code is started again, and the preparing handler then builds a new link.
            m_dialogManager = new CDtDialogProcessManager();
            m_dialogManager.StartedDialogProcess += startedDialogProcessEventHandler;
            m_dialogManager.ExitedDialogProcess += exitedDialogProcessEventHandler;
            m_dialogManager.PreparingDialogProcess += preparingDialogProcessEventHandler;
            m_dialogManager.TerminatingDialogProcess += terminatingDialogProcessEventHandler;
        }

        /// <summary>
        /// 管理対象外リソースの解放処理、リリース時の開始・終了ログ、ファイナライザからのコールバックを行います.
        /// </summary>
        public void Dispose()
        {
            dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 管理対象外リソースの解放処理を行います.
        /// </summary>
        /// <param name="i_dispose">明示的な解放要求の有無を表すフラグ.</param>
        private void dispose(bool i_dispose)
        {
            // The lock is static, so disposals of all instances are serialised against one
            // another.
            lock (s_lockInstance)
            {
                if (!m_disposed)
                {
                    if (i_dispose)
                    {
                        if (m_dialogManager != null)
                        {
                            // IsExists can throw InvalidOperationException; the abort request then
                            // makes a start still in progress end the new process as soon as it
                            // has started.
                            bool isExists = false;
                            try
                            {
                                isExists = m_dialogManager.IsExists;
                            }
                            catch (InvalidOperationException ox)
                            {
                                CDtDefines.Logger.LogErrorException(ox);
                                m_dialogManager.IsAbortRequest = true;
                                isExists = false;
                            }

                            if (isExists)
                            {
                                m_dialogManager.EndDialogProcess(false);
                            }

                            // If the manager deferred its disposal because a start was running,
                            // both the manager and the link are kept so that the StartProcess task
                            // can dispose them when the start ends.
                            m_dialogManager.Dispose();
                            if (!m_dialogManager.IsSkippedDispose)
                            {
                                m_dialogManager = null;
                            }
                        }

                        if ((m_dialogManager == null) || !m_dialogManager.IsSkippedDispose)
                        {
                            if (m_link != null)
                            {
                                m_link.Dispose();
                                m_link = null;
                            }
                        }

                        m_disposed = true;
                    }
                }
            }
        }

        /// <summary>
        /// このインスタンスの文字列表現を取得します.
        /// </summary>
        /// <returns>文字列に変換されたこのインスタンスの現在の値</returns>
        public override String ToString()
        {
            return new StringBuilder()
                .AppendFormat(CultureInfo.InvariantCulture, "DeviceName: {0}", DeviceName)
                .AppendFormat(CultureInfo.InvariantCulture, ", IsPrepared: {0}", IsPrepared)
                .AppendFormat(CultureInfo.InvariantCulture, ", IsShow: {0}", IsShow)
                .ToString();
        }

        /// <summary>
        /// プリンタープロパティーダイアログメソッドを操作をサポートするための外部プロセスを開始します.
        /// </summary>
        public void StartProcess()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtPrinterPropertyDialog.StartProcess");

                // Only one helper per instance: a second call while the process is alive throws.
                if (m_dialogManager.IsExists)
                {
                    CDtDefines.Logger.LogError("既にプロセスは開始しています.");
                    throw new InvalidOperationException();
                }

                // LongRunning gives the start its own thread, so the caller returns before the
                // helper is running; ProcessStarted signals when it is.
                Task.Factory.StartNew(() =>
                {
                    m_dialogManager.StartDialogProcess();
                    // Finishes a disposal that was deferred because Dispose was called while this
                    // start was running.
                    if (m_dialogManager.IsSkippedDispose)
                    {
                        m_dialogManager.Dispose();

                        if (m_link != null)
                        {
                            m_link.Dispose();
                            m_link = null;
                        }
                    }
                }, TaskCreationOptions.LongRunning);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtPrinterPropertyDialog.StartProcess");
            }
        }

        /// <summary>
        /// プロセス終了を行います.
        /// </summary>
        public void EndProcess()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtPrinterPropertyDialog.EndProcess");

                bool isExists = false;
                try
                {
                    // Same guard as in dispose: a throw from IsExists turns into an abort request
                    // for the start that is still running.
                    isExists = m_dialogManager.IsExists;
                }
                catch (InvalidOperationException ox)
                {
                    CDtDefines.Logger.LogErrorException(ox);
                    m_dialogManager.IsAbortRequest = true;
                    isExists = false;
                }

                if (isExists)
                {
                    // The end runs on a task so the caller does not wait through the terminate
                    // request, the kill loop and the event handlers.
                    Task.Factory.StartNew(() =>
                    {
                        m_dialogManager.EndDialogProcess(false);
                    });
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtPrinterPropertyDialog.EndProcess");
            }
        }

        /// <summary>
        /// プリンタープロパティーダイアログ処理を行うための別プロセスに、初期値情報を設定します.
        /// </summary>
        /// <param name="i_device">デバイス情報が格納されたインスタンス</param>
        public void SetDevice(CDtDevice i_device)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtPrinterPropertyDialog.SetDevice",
                    "Argument1 = {0}", i_device);

                // The null check comes before DeviceName and IsPrepared change, so a null argument
                // leaves both as they were.
                if (i_device == null)
                {
                    throw new ArgumentNullException("i_device");
                }

                DeviceName = i_device.Name;
                // Cleared before the exchange, so a failed write or a null reply leaves the
                // instance not prepared and ShowDialog throws.
                IsPrepared = false;

                using (CDtInterProcessData requst = new CDtInterProcessData(i_device))
                {
                    // Runs synchronously on the caller's thread and uses the link created by the
                    // preparing handler, so it belongs after ProcessStarted.
                    int byteWriten = CDtInterProcessData.WriteData(requst, m_link);
                    if (0 < byteWriten)
                    {
                        using (CDtInterProcessData reply = CDtInterProcessData.ReadData(m_link))
                        {
                            // Any non-null reply counts as prepared; the helper always sends an
                            // empty reply for this request.
                            if (reply != null)
                            {
                                IsPrepared = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtPrinterPropertyDialog.SetDevice");
            }
        }

        /// <summary>
        /// プリンタープロパティーのダイアログを表示します.
        /// </summary>
        /// <param name="i_hWindow">親ウィンドウのウィンドウハンドル</param>
        /// <param name="i_isNecessaryLimit">用紙サイズの制限が有効であるかどうかを表すフラグ</param>
        /// <param name="i_paperSize">ダイアログに設定する用紙情報</param>
        /// <param name="i_copies">印刷時のコピー枚数</param>
        /// <param name="i_state">プリンタープロパティーダイアログクローズのコールバックに渡す任意のデータ</param>
        public void ShowDialog(IntPtr i_hWindow, bool i_isNecessaryLimit, DT_PAPERSIZE? i_paperSize, Int16 i_copies, object i_state)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtPrinterPropertyDialog.ShowDialog",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
                    i_hWindow, i_isNecessaryLimit, i_paperSize, i_copies, i_state);

                // m_pushExitCode doubles as an in-progress guard: it is non-null from here until
                // the continuation or the catch below clears it.
                if (m_pushExitCode != null)
                {
                    CDtDefines.Logger.LogError("プリンタープロパティダイアログの表示要求が多重に行われました.");
                    throw new InvalidOperationException();
                }

                int dialogProcExitCode = 0;
                // Lets exitedDialogProcessEventHandler store the helper's exit code in this call's
                // local variable, which the continuation then reads.
                m_pushExitCode = (e) =>
                {
                    dialogProcExitCode = e;
                };

                // Polls every 10 ms while the helper is Started, a device name is set and no reply
                // has arrived. The loop ends when SetDevice succeeds, when the state changes, or
                // when the exited handler clears DeviceName.
                while ((m_dialogManager.State == DtDialogProcessState.Started) && !string.IsNullOrEmpty(DeviceName) && !IsPrepared)
                {
                    Thread.Sleep(10);
                }
                // Fails when the helper ended with a failure code or preparation never completed,
                // including when SetDevice was never called.
                if ((m_dialogManager.State == DtDialogProcessState.Failed) || !IsPrepared)
                {
                    CDtDefines.Logger.LogError("プロセスの異常終了が発生しました.");
                    throw new InvalidOperationException();
                }

                Int16 copies = i_copies;

                // showDialogCore runs on a pool task because the round trip blocks until the
                // helper's dialog closes. The copies local is passed by ref, so the count sent
                // back by the helper lands in the captured variable that the continuation reads.
                // The continuation runs whether the task faulted or not, and raises DialogClosed
                // on a pool thread.
                Task.Factory.StartNew(() => showDialogCore(i_hWindow, i_isNecessaryLimit, i_paperSize, ref copies)).ContinueWith(e =>
                {
                    try
                    {
                        if (DialogClosed != null)
                        {
                            CDtPrinterPropertyEventArgs args = new CDtPrinterPropertyEventArgs();
                            args.State = i_state;
                            // A fault is turned into one exception by aggregateExceptionHelper,
                            // using the exit code stored by the exited handler. A null result
                            // means the helper replied without a device mode and is reported as
                            // DialogResult false.
                            if (e.IsFaulted)
                            {
                                args.Exception = aggregateExceptionHelper(e.Exception, dialogProcExitCode);
                            }
                            else if (e.Result != null)
                            {
                                args.DialogResult = true;
                                args.DevMode = e.Result;
                                args.Copies = copies;
                            }
                            else
                            {
                                args.DialogResult = false;
                            }
                            DialogClosed(this, args);
                        }
                        else
                        {
                            // With no subscriber the returned handle is closed here. On a faulted
                            // task, reading Result throws instead, and the catch below logs it.
                            if (e.Result != null)
                            {
                                e.Result.Close();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        CDtDefines.Logger.LogErrorException(ex);
                    }
                    finally
                    {
                        // The guard is released only after DialogClosed has been raised, so a
                        // handler that calls ShowDialog again still finds it set and gets
                        // InvalidOperationException.
                        m_pushExitCode = null;
                    }
                });
            }
            catch (Exception ex)
            {
                // A failure before the task was queued, including the preparation checks, clears
                // the guard so a later call can try again.
                m_pushExitCode = null;
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtPrinterPropertyDialog.ShowDialog");
            }
        }

        /// <summary>
        /// 表示しているプリンタープロパティーのダイアログをクローズします.
        /// </summary>
        public void CloseDialog()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtPrinterPropertyDialog.CloseDialog");

                // IsShow is set only while showDialogCore is in its round trip, so there is
                // nothing to close at other times.
                if (IsShow)
                {
                    // Finds the helper's window by its process ID and a caption containing the
                    // device name. After WM_CLOSE the helper's dialog call returns and it sends
                    // its reply, which ends the blocked read in showDialogCore.
                    IntPtr hWnd = findProcWindow(m_dialogManager.ProcID, DeviceName);
                    if (hWnd != IntPtr.Zero)
                    {
                        NativeMethods.SendMessage(hWnd, NativeMethods.WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtPrinterPropertyDialog.CloseDialog");
            }
        }

        /// <summary>
        /// プリンタープロパティーサーバー側でプリンタープロパティーを実行し、その結果を返します.
        /// </summary>
        /// <param name="i_hWindow">親ウィンドウのウィンドウハンドル</param>
        /// <param name="i_isNecessaryLimit">用紙サイズの制限が有効であるかどうかを表すフラグ</param>
        /// <param name="i_paperSize">ダイアログに設定する用紙情報</param>
        /// <param name="io_copies">印刷時のコピー枚数</param>
        /// <returns>デバイスモードを複製したハンドル</returns>
        private CDtDevModeHandle showDialogCore(IntPtr i_hWindow, bool i_isNecessaryLimit, DT_PAPERSIZE? i_paperSize, ref Int16 io_copies)
        {
            CDtDevModeHandle dmh = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrinterPropertyDialog.showDialog",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_hWindow, i_isNecessaryLimit, io_copies);

                // Set before the request is written, so CloseDialog can already act while the
                // helper is opening the dialog.
                IsShow = true;
                using (CDtInterProcessData reqeust = new CDtInterProcessData(i_hWindow, i_paperSize, io_copies, i_isNecessaryLimit))
                {
                    CDtInterProcessData.WriteData(reqeust, m_link);
                }
                using (CDtInterProcessData reply = CDtInterProcessData.ReadData(m_link))
                {
                    // Only a DevModeCopy reply counts as a result; any other type leaves dmh null,
                    // which ShowDialog reports as DialogResult false.
                    if (reply.DataType == DtInterProcessDataTypes.DevModeCopy)
                    {
                        dmh = CDtDevice.CopyDevMode(reply.DevMode);
                        // The helper's copy count replaces the caller's only when a device mode
                        // came back.
                        io_copies = reply.Copies;
                    }
                }
            }
            finally
            {
                // Cleared in finally so that a failed write or read also ends the shown state.
                IsShow = false;
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrinterPropertyDialog.showDialog",
                    "Return = {0} : Result1 = {1}", dmh, io_copies);
            }

            return dmh;
        }

        /// <summary>
        /// プリンタープロパティーダイアログを操作する外部プロセスを起動するための準備が出来た時に発生するイベントです.
        /// ここで、外部プロセスの起動に必要な情報を作成し、プロセス制御クラスに返します.
        /// </summary>
        /// <param name="i_sender">イベント発生元.</param>
        /// <param name="io_args">プロセスを開始情報を受け取り返すためのイベントパラメータ.</param>
        private void preparingDialogProcessEventHandler(object i_sender, CDtDialogProcessEventArgs io_args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrinterPropertyDialog.preparingDialogProcessEventHandler",
                    "Argument1 = {0} : Argument2 = {1}", i_sender, io_args);

                // A new link is created for each start, including auto-restarts;
                // exitedDialogProcessEventHandler disposes the previous one.
                m_link = new CDtInterProcessLink();

                Process processThis = Process.GetCurrentProcess();
                Type type = typeof(CDtPrinterPropertyDialog);
                io_args.StartInfo = new ProcessStartInfo();
                // The helper is its own exe beside this assembly. For client process 4120 the arguments
                // start with /client:"4120" followed by a space, then /link: with the quoted link
                // ID and a trailing space. The client ID lets the helper close itself when this
                // process exits.
                io_args.StartInfo.FileName = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(type.Assembly.Location), "elroVo.Binder.PrinterProperty.exe");
                // The client ID and the link ID are the two values RunPrinterPropertyDialogServer
                // receives in the helper.
                StringBuilder arguments = new StringBuilder();
                arguments.AppendFormat(CultureInfo.InvariantCulture, "{0}\"{1}\" ", "/client:", processThis.Id);
                arguments.AppendFormat(CultureInfo.InvariantCulture, "{0}\"{1}\" ", "/link:", m_link.LinkID);
                io_args.StartInfo.Arguments = arguments.ToString();
                // CreateNoWindow applies only with UseShellExecute off, so the helper starts
                // without a console window.
                io_args.StartInfo.CreateNoWindow = true;
                io_args.StartInfo.UseShellExecute = false;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrinterPropertyDialog.preparingDialogProcessEventHandler", "Result1 = {0}", io_args);
            }
        }

        /// <summary>
        /// プリンタープロパティーダイアログを操作する外部プロセスが起動後に発生するイベントです.
        /// </summary>
        /// <param name="i_sender">イベント発生元.</param>
        /// <param name="io_args">プロセスを開始情報を受け取り返すためのイベントパラメータ.</param>
        private void startedDialogProcessEventHandler(object i_sender, CDtDialogProcessEventArgs io_args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrinterPropertyDialog.preparingDialogProcessEventHandler",
                    "Argument1 = {0} : Argument2 = {1}", i_sender, io_args);

                if (ProcessStarted != null)
                {
                    ProcessStarted(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex.InnerException);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrinterPropertyDialog.preparingDialogProcessEventHandler", "Result1 = {0}", io_args);
            }
        }

        /// <summary>
        /// プリンタープロパティーダイアログを操作する外部プロセス終了前に発生するイベントです.
        /// </summary>
        /// <param name="i_sender">イベント発生元.</param>
        /// <param name="io_args">プロセスを開始情報を受け取り返すためのイベントパラメータ.</param>
        private void terminatingDialogProcessEventHandler(object i_sender, CDtDialogProcessEventArgs io_args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrinterPropertyDialog.preparingDialogProcessEventHandler",
                    "Argument1 = {0} : Argument2 = {1}", i_sender, io_args);

                // The manager raises this event inside EndDialogProcess while holding its lock.
                // The exchange runs on a task that is waited on here, so its exceptions arrive
                // wrapped in an AggregateException and are logged, and termination goes on.
                using (Task t = Task.Factory.StartNew(() =>
                {
                    // Cleared first so that a ShowDialog made during shutdown fails its
                    // preparation check.
                    IsPrepared = false;

                    using (CDtInterProcessData reqeust = new CDtInterProcessData())
                    {
                        // The empty request sends the helper's loop into its exit branch, which
                        // replies before leaving, so the process can end within the manager's
                        // wait.
                        int byteWriten = CDtInterProcessData.WriteData(reqeust, m_link);
                        if (0 < byteWriten)
                        {
                            using (CDtInterProcessData.ReadData(m_link))
                            {
                                // 先行して終了しているかも知れないので、結果の判断は行わない
                            }
                        }
                    }
                }))
                {
                    try
                    {
                        t.Wait();
                    }
                    catch (AggregateException ax)
                    {
                        CDtDefines.Logger.LogErrorException(ax.InnerException);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrinterPropertyDialog.preparingDialogProcessEventHandler", "Result1 = {0}", io_args);
            }
        }

        /// <summary>
        /// プリンタープロパティーダイアログを操作する外部プロセスが終了後に発生するイベントです.
        /// </summary>
        /// <param name="i_sender">イベント発生元.</param>
        /// <param name="io_args">プロセスを開始情報を受け取り返すためのイベントパラメータ.</param>
        private void exitedDialogProcessEventHandler(object i_sender, CDtDialogProcessEventArgs io_args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrinterPropertyDialog.preparingDialogProcessEventHandler",
                    "Argument1 = {0} : Argument2 = {1}", i_sender, io_args);

                // Set only while a ShowDialog is pending; this lets the continuation of that call
                // map a fault by the exit code.
                if (m_pushExitCode != null)
                {
                    m_pushExitCode(io_args.ExitCode);
                }

                // The link belongs to this helper's lifetime; after a restart the preparing
                // handler creates a new one.
                if (m_link != null)
                {
                    m_link.Dispose();
                    m_link = null;
                }

                // An empty name ends the wait loop in ShowDialog and means SetDevice must be
                // called again for the next helper.
                DeviceName = string.Empty;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrinterPropertyDialog.preparingDialogProcessEventHandler", "Result1 = {0}", io_args);
            }
        }

        /// <summary>
        /// プリンタープロパティーとして呼び出した、ダイアログの操答結果(Object型)を アプリケーション定義エラー をベースにした形に変換します.
        /// </summary>
        /// <param name="i_exception">プリンタープロパティーとして呼び出したダイアログで生じたエラーの情報.</param>
        /// <param name="i_exitCode">子プロセスの終了コード</param>
        /// <returns>プリンタープロパティーで発生したエラー情報. エラーなしの場合は null.</returns>
        private static Exception aggregateExceptionHelper(AggregateException i_exception, int i_exitCode)
        {
            Exception ex = null;

            // The comparison uses the exact type, so subclasses of OperationCanceledException do
            // not match.
            Type canceledExceptionType = typeof(OperationCanceledException);
            // Trace: a canceled inner exception with exit code -3 gives OutOfMemoryException; exit
            // code 1 gives InvalidOperationException wrapping that exception or, if there is none,
            // the first inner exception; any other case returns the first inner exception
            // unchanged.
            if (i_exception.InnerExceptions.Any(e => canceledExceptionType.Equals(e.GetType())))
            {
                if (i_exitCode == -3)
                {
                    ex = new OutOfMemoryException("外部プロセスでメモリエラーが発生しました");
                }
            }
            if (i_exitCode == 1)
            {
                ex = new InvalidOperationException("プロセスがKillされました", ex ?? i_exception.InnerException);
            }

            return ex ?? i_exception.InnerException;
        }

        /// <summary>
        /// プロセスID、ウィンドウのキャプションを手掛かりに、ウインドウハンドルを検索します.
        /// </summary>
        /// <param name="i_procID">プロセスID.</param>
        /// <param name="i_caption">ウィンドウのキャプション.</param>
        /// <returns>見つかったウインドウのハンドル. 無い場合は IntPtr.Zero.</returns>
        private static IntPtr findProcWindow(int i_procID, string i_caption)
        {
            IntPtr foundWindowHandle = IntPtr.Zero;

            // A process ID of 0, which is what ProcID returns when no helper is live, skips the
            // enumeration and returns IntPtr.Zero.
            if (i_procID != 0)
            {
                // EnumWindows API で検索したプロセスのウィンドウを列挙します。
                EnumWindowsProc enumWindowsProc = (IntPtr hWndFind, IntPtr llParam) =>
                {
                    bool result = true;

                    int procId = 0;
                    int threadId = NativeMethods.GetWindowThreadProcessId(hWndFind, out procId);
                    // A thread ID of 0 means the window could not be queried, so it is skipped.
                    if ((threadId != 0) && (procId == i_procID))
                    {
                        // Captions longer than the 256-character buffer are cut off, so the match
                        // is made only against their start.
                        StringBuilder windowText = new StringBuilder(256);
                        int count = NativeMethods.GetWindowText(hWndFind, windowText, windowText.Capacity);
                        if (0 < count)
                        {
                            string text = windowText.ToString();
                            // Substring match: an empty caption matches the first window of the
                            // process that has any text.
                            if (text.Contains(i_caption))
                            {
                                foundWindowHandle = hWndFind;
                                // Returning false stops EnumWindows, so the first matching
                                // top-level window wins.
                                result = false;
                            }
                        }
                    }

                    return result;
                };
                // Runs synchronously; foundWindowHandle is set by the callback before this call
                // returns.
                NativeMethods.EnumWindows(enumWindowsProc, IntPtr.Zero);
            }

            return foundWindowHandle;
        }

        #endregion
    }
}
