/*
 * Asks a separate scan driver process to let the user choose a scan driver, and returns the chosen
 * name. Select opens a communicator pipe, writes the owner handle, the current driver, a position
 * and a SELECT command, and then starts a receive thread. It then shows this invisible window
 * modally, so the calling thread waits inside a message loop until the receive thread hides the
 * window. The receive thread stores each SELECTDRIVER value on the communicator, and creates a
 * CDtScanException when the stream ends or the process sends SHOWEXCEPTION; Select throws that
 * exception after the dialog returns.
 */
using System;
using System.Threading;
using System.Reflection;
using System.Windows;
using System.Windows.Interop;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Executor
{
    /// <summary>
    /// Display of information dialog information at the DP selection.
    /// </summary>
    public class CDtSelectScanDriver : Window
    {
        /// <summary>
        /// Used to marshal Hide onto the window's own thread from the receive thread.
        /// </summary>
        private delegate void CloseDelegate();
        #region instance members

        /// <summary>The calling class name.</summary>
        private static string CLASS_NAME = "CDtSelectScanDriver";

        //Exception object of scan driver dialog communication.
        private CDtScanException m_scanException;


        #endregion Instance members

        #region Constructors / Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtSelectScanDriver" /> class.
        /// </summary>
        internal CDtSelectScanDriver()
        {
            //※　Do not adjust anything,it means invisible

            this.WindowStyle = WindowStyle.None;
            // Zero size and a position off screen keep the window invisible; it exists only to
            // provide the modal wait.
            this.Width = 0;
            this.Height = 0;
            this.Top = -300;
            this.Left = -300;
            this.ResizeMode = System.Windows.ResizeMode.NoResize;
            this.ShowInTaskbar = false;
        }

        #endregion Constructors / Destructors

        #region public methods

        /// <summary>
        /// Selects the scan driver.
        /// </summary>
        /// <param name="i_ownerWindow"> Parent Window</param>
        /// <returns>The name of the selected scan driver.</returns>
        public string Select(Window i_ownerWindow)
        {
            string methodName = CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name;
            string selectDriverName = string.Empty;
            CDtTwainProcessCommunicator pipe = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(methodName, "Argument1 = {0}", i_ownerWindow);

                // Without an owner window, the handle is Zero and both coordinates stay 0.
                IntPtr ownerHandle = IntPtr.Zero;
                double parentTop = 0;
                double parentLeft = 0;

                if (i_ownerWindow != null)
                {
                    WindowInteropHelper ownerWindowHelper = new WindowInteropHelper(i_ownerWindow);
                    ownerHandle = ownerWindowHelper.Handle;
                    parentTop = i_ownerWindow.Left;
                    parentLeft = i_ownerWindow.Top;
                }
                pipe = new CDtTwainProcessCommunicator(ownerHandle, parentTop, parentLeft);

                //send execution mode.
                selectExec(pipe);

                // The receive thread starts only after all commands are written and is never
                // joined; its Hide call is what ends the dialog below.
                Thread receiveThread = new Thread(new ParameterizedThreadStart(this.receiveFunc));
                receiveThread.Start(pipe);

                // Blocks here until the receive thread hides the window.
                this.showInternalDialog(pipe);
                //Exception
                if (m_scanException != null)
                {
                    // Set by the receive thread before it hides the window, so it is read only
                    // after that thread has finished its loop.
                    throw m_scanException;
                }
                // If no SELECTDRIVER line arrived, this is whatever name the communicator already
                // held.
                selectDriverName = pipe.SelectScanDriverName;
            }
            finally
            {
                if (pipe != null)
                {
                    pipe.Dispose();
                    pipe = null;
                }
                CDtDefines.Logger.LogFunctionStart(methodName, null);
            }

            return selectDriverName;
        }

        #endregion public methods

        #region Methods

        /// <summary>
        /// Send execution message of selecting to scan driver.
        /// </summary>
        private static void selectExec(CDtTwainProcessCommunicator i_communicator)
        {
            //send execution mode.
            messageSend(i_communicator, "HANDLE:" + i_communicator.ParentWindowHandle.ToString());
            // Sends the communicator's current driver name before any reply has been read.
            messageSend(i_communicator, "DRIVER:" + i_communicator.SelectScanDriverName);
            messageSend(i_communicator, "TOP:" + i_communicator.ParentWindowTop);
            messageSend(i_communicator, "LEFT:" + i_communicator.ParentWindowLeft);
            // SELECT is the last line sent, after all of its parameters.
            messageSend(i_communicator, "SELECT");
        }

        /// <summary>
        /// Send a message to scan driver process.
        /// </summary>
        private static void messageSend(CDtTwainProcessCommunicator i_communicator, string i_sendMessage)
        {
            // A failed write is only logged; the failure then shows up on the reading side as a
            // null line.
            try
            {
                i_communicator.GetPipeStreamWriter().WriteLine(i_sendMessage);
            }
            catch (Exception ex)
            {
                //replace of logger.
                CDtDefines.Logger.LogErrorException(ex);
            }
        }

        /// <summary>
        /// Receive from scan driver process
        /// </summary>
        /// <param name="i_communicator">Communicator</param>
        /// <returns>String received by process</returns>
        private static string messageReceive(CDtTwainProcessCommunicator i_communicator)
        {
            // Any exception, like end of stream, yields null, which the receive loop treats as a
            // disconnect.
            string receiveMessage = string.Empty;
            try
            {
                // End of stream and any exception give null, which the receive loop treats as a
                // disconnect.
                receiveMessage = i_communicator.GetPipeStreamReader().ReadLine();
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                receiveMessage = null;
            }
            
            return receiveMessage;
        }

        /// <summary>
        /// Receive message
        /// </summary>
        /// <param name="io_object">CDtTwainProcessCommunicator</param>
        private void receiveFunc(object io_object)
        {
            string methodName = CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name;
            CDtTwainProcessCommunicator pipe = (CDtTwainProcessCommunicator)io_object;

            // Cleared at the start of each receive so an earlier failure does not carry over.
            m_scanException = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(methodName, "Argument1 = {0}", io_object);

                for (;;)
                {
                    string receiveData = messageReceive(pipe);
                    //receive message is null in cause of process termination.
                    if (receiveData == null)
                    {
                        m_scanException = new CDtScanException();
                        return;
                    }
                    else if (receiveData.Equals("CLOSED"))
                    {
                        return;
                    }
                    else if (receiveData.Equals("SHOWEXCEPTION"))
                    {
                        m_scanException = new CDtScanException();
                        CDtDefines.Logger.LogErrorException(m_scanException);
                        return;
                    }
                    else if(receiveData.Contains((":")))
                    {
                        // Splits at the first colon: "SELECTDRIVER:A:B" gives key "SELECTDRIVER"
                        // and parameter "A:B"; lines with any other key are ignored.
                        string key = receiveData.Substring(0, receiveData.IndexOf(":", StringComparison.OrdinalIgnoreCase));       //slice from beginning of string to ":" first appears.
                        string stringParameter = receiveData.Substring(receiveData.IndexOf(":", StringComparison.OrdinalIgnoreCase) + 1);    //slice from the ":" first appears.
                        if (key.Equals("SELECTDRIVER"))
                        {
                            pipe.SelectScanDriverName = stringParameter;
                        }
                    }

                }
            }
            finally
            {
                try
                {
                    // Invoke waits until Hide has run on the window's thread, which ends
                    // ShowDialog in Select; any failure, for example while the window is being
                    // torn down, is ignored.
                    this.Dispatcher.Invoke(new CloseDelegate(() => { this.Hide(); }));
                }
                catch
                {
                    //Nothing to do if during Dipose or destruction.
                }
                CDtDefines.Logger.LogLocalFunctionEnd(methodName, null);
            }
        }

        private void showInternalDialog(CDtTwainProcessCommunicator i_communicator)
        {
            try
            {
                // Giving the raw parent handle as owner keeps this dialog modal to the parent
                // window.
                WindowInteropHelper ownerWindowHelper = new WindowInteropHelper(this);
                // ※ セットするスレッドは担当モデルをオーナーウィンドウのスレッドと等しくなくてはならない。
                ownerWindowHelper.Owner = i_communicator.ParentWindowHandle;
                this.ShowDialog();
            }
            catch(InvalidOperationException e)
            {
                // A failure to show the dialog is only logged, and Select then continues without
                // waiting.
                CDtDefines.Logger.LogErrorException(e);
            }

        }
        #endregion Methods
    }

    /// <summary>
    /// Carries no message; it signals either a lost connection or a failure reported by the driver
    /// process.
    /// </summary>
    [Serializable]
    public class CDtScanException : Exception
    {
        public CDtScanException()
        {
        }
    }
}
