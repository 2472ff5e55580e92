using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Threading;
using System.IO;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Executor
{
	/// <summary>
	/// Provides split threads and performs the scan through the scan driver process.
	/// </summary>
	public class CDtScanExecuteBusinessWorker : BackgroundWorker
	{
		#region Instance Members

		/// <summary>The calling class name.</summary>
		private static string CLASS_NAME = "CDtScanExecuteBusinessWorker";

		/// <summary>Handle of parent window.</summary>
		private IntPtr m_parentWindowHandle;

		/// <summary>The name of the scan driver.</summary>
		private string m_driverName;
		/// <summary>
		/// Scan Result data
		/// </summary>
		private CDtScanResultData m_scanResultData;
        /// <summary>Received error message from sanner driver</summary>
		private string m_scanExceptionMessage;
        /// <summary>今回の通信にて例外が発生しているか</summary>
		private bool m_hasCurrentThreadException;
		#endregion

		#region Constructors / Destructors

		/// <summary>
		/// Constructs a new CDtScanExecuteBusinessWorker.
		/// </summary>
		private CDtScanExecuteBusinessWorker()
		{
		}

		/// <summary>
		/// Constructs a new CDtScanExecuteBusinessWorker.
		/// </summary>
		/// <param name="i_owner">Handle of parent window.</param>
		/// <param name="i_driverName">String of Driver Name.</param>
		public CDtScanExecuteBusinessWorker(IntPtr i_owner, string i_driverName)
		{
			// The worker only reports progress; the scan is started from doWorkScanExecute, which
			// is attached below.
			string methodName = CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name;

			try
			{
				CDtDefines.Logger.LogFunctionStart(methodName, "Argument1 = {0} : Argument2 = {1}", i_owner, i_driverName);
				WorkerReportsProgress = true;
				WorkerSupportsCancellation = true;

				m_parentWindowHandle = i_owner;
				m_driverName = i_driverName;

				this.DoWork += new DoWorkEventHandler(this.doWorkScanExecute);
			}
			finally
			{
				CDtDefines.Logger.LogFunctionStart(methodName, null);
			}
		}

		#endregion

		#region Event-Handling Methods

		/// <summary>
		/// Executes the scan process.
		/// </summary>
		/// <param name="sender">BackgroundWorker event.</param>
		/// <param name="e">BackgroundWorker event.</param>
		private void doWorkScanExecute(object sender, DoWorkEventArgs e)
		{
			string methodName = CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name;

			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(methodName, "Argument1 = {0} : Argument2 = {1}", sender, e);
				// A new result object for each run, so files and the result state from an earlier
				// run do not carry over.
				m_scanResultData = new CDtScanResultData();
				// This blocks until the scan thread and its receive loop have finished, so the
				// result set below is complete.
				this.executeThreadCreate();                                                                      //creates a process.
				return;
			}
			catch (Exception)
			{
				m_scanResultData.Result = DtScanResultType.Failure;
				return;
			}
			finally
			{
                // Keeps only the text after the last ": " in the message. For example, "Scan
                // failed: E123" gives "E123".
                if (!string.IsNullOrEmpty(m_scanExceptionMessage))
                {
                    //Receive No include Error Code
                    m_scanResultData.ErrorCode = m_scanExceptionMessage
                            .Remove(0, m_scanExceptionMessage.LastIndexOf(": ", StringComparison.OrdinalIgnoreCase) + (": ").Length);
                }
				// This is set in finally so the caller gets a result object even after an
				// exception.
				e.Result = m_scanResultData;
				CDtDefines.Logger.LogLocalFunctionEnd(methodName, null);
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Create thread.
		/// </summary>
		private void executeThreadCreate()
		{
			// The scan runs on its own single-threaded-apartment thread. Join keeps DoWork waiting
			// until it ends.
			Thread executeThread = new Thread(new ThreadStart(this.scanExecuteRun));
			executeThread.SetApartmentState(ApartmentState.STA);
			// A background thread does not keep the process alive on its own.
			executeThread.IsBackground = true;
			executeThread.Start();
			executeThread.Join();
		}
        /// <summary>
        /// Execute share memory and communicate with Scan Driver Process.
        /// </summary>
        private void scanExecuteRun()
        {
            string methodName = CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name;
            CDtTwainProcessCommunicator pipe = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(methodName, null);
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);

                // One communicator per scan. It is finalized and disposed in this method whatever
                // happens.
                pipe = new CDtTwainProcessCommunicator(m_parentWindowHandle);
                //Create Communicate Pipe
                this.scanExecuteExec(pipe);                     //send execution message of importing to scan driver.

                // Reading runs on its own thread but is joined at once, so the result and the
                // exception flag are settled before finalizing.
                Thread receiveThread = new Thread(this.receiveFunc);
                receiveThread.Start(pipe);
                receiveThread.Join();

                // The flag tells the communicator whether the conversation ended without an
                // exception.
                if (!m_hasCurrentThreadException)
                {
                    pipe.FinalizeProcessCommunicator(true);
                }
                else
                {
                    m_scanResultData.Result = DtScanResultType.Failure;
                    pipe.FinalizeProcessCommunicator(false);
                }

            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                m_scanResultData.Result = DtScanResultType.Failure;
            }
            finally
            {
                if (pipe != null)
                {
                    pipe.Dispose();
                    pipe = null;
                }
                CDtDefines.Logger.LogLocalFunctionEnd(methodName, null);
            }
        }

		/// <summary>
		/// Send execution message of importing to scan driver.
		/// </summary>
        private void scanExecuteExec(CDtTwainProcessCommunicator i_communicator)
		{
            //send execution mode.
            messageSend(i_communicator, "DRIVER:" + m_driverName);
            // The driver name is sent first, so the driver knows it before the execute command
            // arrives.
            messageSend(i_communicator, "ECECUTE:ONCE");
		}

        private static void messageSend(CDtTwainProcessCommunicator i_communicator, string i_sendMessage)
        {
            try
            {
                // A write failure is only logged. The outcome is then decided by what the receive
                // loop reads.
                i_communicator.GetPipeStreamWriter().WriteLine(i_sendMessage);
            }
            catch (InvalidOperationException ex)
            {
                //replace of logger.
                CDtDefines.Logger.LogErrorException(ex);
            }
            catch (IOException ex)
            {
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
            // A caught out-of-memory exception returns an empty string. End of stream (ReadLine
            // returning null) or an I/O error returns null, meaning the driver process has gone.
            string receiveMessage = string.Empty;
            try
            {
                receiveMessage = i_communicator.GetPipeStreamReader().ReadLine();
            }
            catch (IOException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                receiveMessage = null;
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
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
            m_hasCurrentThreadException = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(methodName, "Argument1 = {0}", io_object);

                ArrayList files = new ArrayList();
                bool bysExceptionMessage = false;
                // Reads one line per message until a terminal message arrives. CLOSED leaves
                // Result as it is; EXCEPTIONCLOSED or end of stream set it to Failure.
                for (; ; )
                {
                    string receiveData = messageReceive(pipe);
                    //receive message is null in cause of process termination.
                    if (receiveData == null)
                    {
                        //Bad Termination
                        m_scanResultData.Result = DtScanResultType.Failure;
                        return;
                    }
                    else if (receiveData.Equals("SCANFILEEND"))
                    {
                        //add import file list.
                        foreach (Object file in files)
                        {
                            // File names reach the result only when SCANFILEEND arrives. Each
                            // marker copies the names collected since the previous marker.
                            m_scanResultData.Files.Add(file);
                        }
                        files.Clear();
                    }
                    else if (receiveData.Equals("CLOSED"))
                    {
                        //Normal Termination
                        return;
                    }
                    else if (receiveData.Equals("EXCEPTIONCLOSED"))
                    {
                        //Bad Termination
                        m_scanResultData.Result = DtScanResultType.Failure;
                        return;
                    }
                    else if (receiveData.Contains((":")))
                    {
                        // Any line with a colon ends the continuation of an exception message.
                        // Only EXCEPTIONMESSAGE turns continuation back on.
                        bysExceptionMessage = false;
                        // The split is at the first colon only. For example,
                        // "SCANFILENAME:C:\scan\p1.tif" gives key "SCANFILENAME" and value
                        // "C:\scan\p1.tif".
                        string key = receiveData.Substring(0, receiveData.IndexOf(":", StringComparison.OrdinalIgnoreCase));       //slice from beginning of string to ":" first appears.
                        string stringParameter = receiveData.Substring(receiveData.IndexOf(":", StringComparison.OrdinalIgnoreCase) + 1);    //slice from the ":" first appears.
                        if (key.Equals("SELECTDRIVER"))
                        {
                            // The name is stored on both the communicator and the result, so the
                            // chosen driver is reported back to the caller.
                            pipe.SelectScanDriverName = stringParameter;
                            m_scanResultData.SelectDriverName = stringParameter;
                        }
                        else if (key.Equals("SCANFILENAME"))
                        {
                            files.Add(stringParameter);                              //add file path to files list.
                        }
                        else if (key.Equals("EXCEPTIONMESSAGE"))
                        {
                            // This replaces any earlier message. Following lines without a colon
                            // are appended to it, one per line.
                            m_scanExceptionMessage = stringParameter;
                            bysExceptionMessage = true;
                        }
                        else if (key.Equals("EXCEPTIONBTTYPE"))
                        {
                            //Nothing to do
                        }
                        else if (key.Equals("EXCEPTIONIMAGE"))
                        {
                            //Nothing to do
                        }
                        else if (key.Equals("EXCEPTIONVALUE"))
                        {
                            //Nothing to do
                        }
                        else
                        {
                            // A line with an unknown key counts as message text, but only once a
                            // message exists.
                            if (!string.IsNullOrEmpty(m_scanExceptionMessage))
                            {
                                m_scanExceptionMessage += Environment.NewLine;
                                m_scanExceptionMessage += receiveData;
                            }
                        }
                    }
                    else if(bysExceptionMessage)
                    {
                        // Empty lines are not appended.
                        if (!string.IsNullOrEmpty(receiveData))
                        {
                            if (!string.IsNullOrEmpty(m_scanExceptionMessage))
                            {
                                m_scanExceptionMessage += Environment.NewLine;
                                m_scanExceptionMessage += receiveData;
                            }
                        }
                    }
                    
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(methodName, null);
            }
        }

        /// <summary>
        /// The scanned names of the file acquired report progress.
        /// </summary>
        /// <param name="i_scanFiles">The scanned names of the file to become one element per.</param>
		private void getScannedFiles(ArrayList i_scanFiles)
		{
			string methodName = CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name;
			
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(methodName, "Argument1 = {0}", i_scanFiles);
				this.ReportProgress(0, i_scanFiles);
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(methodName, null);
			}
		}
		#endregion
	}
}
