/*
 * Runs scanner driver selection in a separate process and blocks the caller with an invisible
 * modal window until that process reports that it is done. SelectScanDriver sends a fixed sequence
 * of command lines over the communicator's pipe, starts a background thread that reads reply
 * lines, then shows this window modally over the handle the communicator supplies. The reader
 * thread records any chosen driver name on the communicator and stores any failure in
 * m_scanException. In its finally block it hides the window through the dispatcher, which lets the
 * modal call return. Back on the calling thread, a stored failure is rethrown once the window is
 * gone.
 */
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using System;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Interop;

namespace Selnevel.elroVo.Browser.Dialog
{
    #region public class  CDtSelectScanDriver
    /// <summary>
    /// スキャナードライバ設定用外部プロセスUI表示クラス
    /// </summary>
    public class CDtSelectScanDriver : Window
    {
        private delegate void CloseDelegate();
        /// <summary>
        /// Written only by the receive thread and read by SelectScanDriver after the modal window
        /// has returned; the thread sets it before it hides the window.
        /// </summary>
        private CDtScanException m_scanException;                         //受信処理で発生した例外
        #region public CDtSelectScanDriver()
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <exception cref="Nothing">
        /// 例外は発生しません。
        /// </exception>
        internal CDtSelectScanDriver()
        {
            // Zero size, no border, placed off screen and kept out of the taskbar, so the window
            // shows nothing and serves only to make the call modal over its owner.
            WindowStyle = WindowStyle.None;
            Width = 0;
            Height = 0;
            Top = -300;
            Left = -300;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
        }
        #endregion

        #region SelectScanDriver
        /// <summary>
        /// スキャナーダイアログの実行
        /// </summary>
        /// <param name="i_communicator">通信用クラス</param>
        public void SelectScanDriver(CDtTwainProcessCommunicator i_communicator)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                //スキャナーダイアログの実行指示
                scanSelectExec(i_communicator);

                //外部プロセスからのレスポンス待ち
                //別スレッドで行わないとScanDialog画面描画までブロックされる
                Thread receiveThread = new Thread(new ParameterizedThreadStart(receiveFunc));
                // The reader must be running before the window is shown, because ShowDialog does
                // not return until the reader's finally block hides the window; the commands have
                // already been written, so replies can arrive at once.
                receiveThread.Start(i_communicator);

                //本プロセスの画面表示
                showInternalDialog(i_communicator);

                //受信処理で発生した例外を通知
                if (this.m_scanException != null)
                {
                    // The exception created on the receive thread is rethrown here on the calling
                    // thread, so callers see a pipe disconnect or a reported dialog failure as a
                    // CDtScanException from this method.
                    throw this.m_scanException;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region scanSelectExec
        /// <summary>
        /// スキャナーダイアログの実行指示
        /// </summary>
        /// <param name="i_communicator">通信用クラス</param>
        private static void scanSelectExec(CDtTwainProcessCommunicator i_communicator)
        {
            //ウインドウハンドル
            messageSend(i_communicator, "HANDLE:" + i_communicator.WindowPtr);

            //表示すべきドライバー名
            messageSend(i_communicator, "DRIVER:" + i_communicator.SelectScanDriverName);
            //ダイアログ位置
            messageSend(i_communicator, "TOP:" + i_communicator.SettingInstance.Top);
            // Each setting goes as one line of the form HEADER:value, and the bare SELECT line
            // follows only after the handle, the driver name and both position values.
            messageSend(i_communicator, "LEFT:" + i_communicator.SettingInstance.Left);

            //スキャナードライバ選択ダイアログ表示開始
            messageSend(i_communicator, "SELECT");
        }
        #endregion

        #region messageSend
        /// <summary>
        /// メッセージ送信処理
        /// </summary>
        /// <param name="i_communicator">通信用クラス</param>
        /// <param name="i_sendMessage">送信メッセージ</param>
        private static void messageSend(CDtTwainProcessCommunicator i_communicator, string i_sendMessage)
        {
            try
            {
                // A write failure is logged and swallowed, so the remaining commands are still
                // attempted and a broken pipe shows up only when the reader gets null.
                i_communicator.GetPipeStreamWriter().WriteLine(i_sendMessage);
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
            }

            return;
        }
        #endregion

        #region messageReceive
        /// <summary>
        /// メッセージ受信処理
        /// </summary>
        /// <param name="i_communicator">通信用クラス</param>
        /// <returns>受信メッセージ</returns>
        private static string messageReceive(CDtTwainProcessCommunicator i_communicator)
        {
            try
            {
                // ReadLine returns null when the other end closes the pipe. An exception also
                // returns null, which the receive loop treats as a disconnect.
                return i_communicator.GetPipeStreamReader().ReadLine();
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);

                return null;
            }
        }
        #endregion

        #region receiveFunc
        /// <summary>
        /// 受信プロセス
        /// </summary>
        /// <param name="io_object">通信クラス</param>
        private void receiveFunc(object io_object)
        {
            //通信クラスを取得
            CDtTwainProcessCommunicator communicator = (CDtTwainProcessCommunicator)io_object;
            // Cleared at the start of each run so that a failure from an earlier call is not
            // rethrown.
            this.m_scanException = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                while (true)
                {
                    //イベント取得待ち
                    string rcvMessage = messageReceive(communicator);

                    //切断検出
                    if (rcvMessage == null)
                    {
                        // A null line means the pipe was closed or the read failed; a
                        // CDtScanException is stored and the method returns, while the finally
                        // block still hides the window.
                        this.m_scanException = new CDtScanException();
                        return;
                    }

                    //メッセージ処理
                    if (rcvMessage.Equals("CLOSED"))
                    {
                        // CLOSED ends the loop normally and leaves no stored exception.
                        break;
                    }
                    else if (rcvMessage.Equals("SHOWEXCEPTION"))
                    {
                        //スキャンダイアログ画面で致命的なエラー
                        string errCode = CDtScanException.GetErrorCode("010", DtScanErrorMessageType.SCAN_DRIVER_SELECT_UI_ERROR);
                        // A fatal error reported by the external dialog becomes a CDtScanException
                        // with a built error code and message, logged here and rethrown later by
                        // SelectScanDriver.
                        this.m_scanException = new CDtScanException(CDtScanException.GetErrorMessage("MG_IMP_0001", errCode), CDtScanException.GetModuleId(errCode), errCode);
                        //スタックトレースにログ出力
                        CDtDefines.Logger.LogErrorException(this.m_scanException);
                        break;
                    }
                    else
                    {
                        // Lines without a colon, and headers other than SELECTDRIVER, are ignored
                        // and the loop keeps reading.
                        if (rcvMessage.Contains(":"))
                        {
                            // Split at the first colon only: "SELECTDRIVER:A:B" gives header
                            // "SELECTDRIVER" and data "A:B", so the driver name may itself contain
                            // colons.
                            string msgHeader = rcvMessage.Substring(0, rcvMessage.IndexOf(":", StringComparison.OrdinalIgnoreCase));
                            string msgData = rcvMessage.Substring(rcvMessage.IndexOf(":", StringComparison.OrdinalIgnoreCase) + 1);

                            if (msgHeader.Equals("SELECTDRIVER"))
                            {
                                // Each SELECTDRIVER line overwrites the name, so the last one
                                // received before CLOSED wins.
                                communicator.SelectScanDriverName = msgData;
                            }
                        }
                    }
                }
            }
            finally
            {
                //終了を通知
                try
                {
                    // The window belongs to the UI thread, so Hide is marshalled there; any
                    // failure of this call is ignored so that the end of the function is still
                    // logged.
                    this.Dispatcher.Invoke(new CloseDelegate(this.Hide));
                }
                catch
                {
                }

                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region showInternalDialog
        /// <summary>
        /// プロキシUIを表示
        /// </summary>
        /// <param name="i_communicator">通信クラス</param>
        private void showInternalDialog(CDtTwainProcessCommunicator i_communicator)
        {
            try
            {
                //親ウインドウの指定
                WindowInteropHelper iOwner = new WindowInteropHelper(this);
                // Makes the window behind the communicator's raw handle the owner of this modal
                // window.
                iOwner.Owner = new IntPtr(i_communicator.WindowPtr);
                // Blocks until the receive thread hides the window.
                this.ShowDialog();
            }
            catch (InvalidOperationException e)
            {
                // Only InvalidOperationException from showing the window is caught and logged;
                // SelectScanDriver then still checks for a stored receive failure.
                CDtDefines.Logger.LogErrorException(e);
            }

            return;
        }
        #endregion
    }
    #endregion
}
