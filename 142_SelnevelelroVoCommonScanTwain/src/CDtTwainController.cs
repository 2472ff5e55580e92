/*
 * Runs the scan work that the parent process asks for over the pipe owned by
 * CDtTwainControllerCommon, and reports every result back through its Send method as text lines.
 * ScanControllerExecute builds a CDtScanTwainExecute window tied to an owner window handle, runs
 * its message loop on the calling thread until the loop ends, and turns the outcome or a failure
 * into messages such as CLOSED or the EXCEPTION lines. The execute window calls back into
 * getScannedFiles and setChangedDriverName while it runs, so those lines can reach the parent
 * before CLOSED. ScanControllerSelect does the same for driver selection without a scan window.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Reflection;
using System.Security.Permissions;
using System.Windows.Forms;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Common.Scan.Twain
{
	/// <summary>
	/// スキャン解像度情報クラス。
	/// </summary>
	internal class CDtTwainImageResolution
	{
		/// <summary>
		/// 解像度Ｘ
		/// </summary>
		public float ResolutionX { get; set; }
		/// <summary>
		/// 解像度Ｙ
		/// </summary>
		public float ResolutionY { get; set; }

		/// <summary>
		/// new
		/// </summary>
		public CDtTwainImageResolution()
		{
			ResolutionX = 0;
			ResolutionY = 0;
		}
	}

	/// <summary>
	/// ScanTwainコントローラークラス
	/// トラブル追跡のために、多少Exceptionは飲み込む
	/// </summary>
	public class CDtTwainController : IDisposable
	{
		/// <summary>
		/// The shared controller supplies the driver name, owner window data and the pipe; every
		/// message this class produces goes through its Send method.
		/// </summary>
		private CDtTwainControllerCommon m_controllerCommon = null;
		/// <summary>
		/// Set only while ScanControllerExecute runs; its finally block clears it, so
		/// TwainExecuteInstance reads null before and after a scan.
		/// </summary>
		private CDtScanTwainExecute m_twainExecuteInstance = null;
		/// <summary>
		/// スキャンｵﾌﾞｼﾞｪｸﾄ
		/// </summary>
		public CDtScanTwainExecute TwainExecuteInstance { get { return m_twainExecuteInstance; } }

		internal CIwLogger m_logger = CIwLogManager.GetLogger(CDtTwainControllerConstants.MODULE_SHORT_ID_SCAN_TWAIN);
		/// <summary>
		/// Last driver name returned by the selection dialog or passed back by the execute window;
		/// it is forwarded to the parent, while the driver for a new scan comes from
		/// m_controllerCommon.ScanDriverName.
		/// </summary>
		private string m_twainDrivername = String.Empty;

		/// <summary>
		/// CDtTwainController
		/// </summary>
		/// <param name="i_controllerCommon">[i] スキャン情報共通クラス</param>
		public CDtTwainController( CDtTwainControllerCommon i_controllerCommon )
		{
			try
			{
				m_logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

				m_controllerCommon = i_controllerCommon;
			}
			finally
			{
				m_logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// スキャン実行処理
		/// </summary>
		/// <param name="i_isCloseAfterScan">[in] 1回スキャンしたら処理を終了するか</param>
		/// <param name="i_isModal">[in] モーダルで実行するか</param>
		[SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		public void ScanControllerExecute(bool i_isCloseAfterScan, bool i_isModal)
		{
			m_logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + CIwLogger.GetMethodName("ScanControllerExecute"), "Argument1 = {0} : Argument2 = {1}", i_isCloseAfterScan, i_isModal);

			try
			{
				// When the parent process is known, its main window owns the scan window;
				// otherwise the first process sharing this executable's name supplies the handle.
				if (m_controllerCommon.ParentProcess != null)
				{
					m_twainExecuteInstance = new CDtScanTwainExecute(
						m_controllerCommon.ScanDriverName, new ScannedFilesHandler(getScannedFiles), new ChangedDriverNameHandler(setChangedDriverName),
						m_controllerCommon.ParentProcess.MainWindowHandle, i_isCloseAfterScan, i_isModal);
				}
				else
				{
					// The returned list can include this process itself, and whichever entry comes
					// first is used.
					Process[] processArray = Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName);
					Process process        = null;
					try
					{
						//Processがなければダミーを作って持ったせる
						if (processArray.Length != 0)
						{
							process = processArray[0];
						}
						else
						{
							process = new Process();
						}

						m_twainExecuteInstance = new CDtScanTwainExecute(
								m_controllerCommon.ScanDriverName, new ScannedFilesHandler(getScannedFiles), new ChangedDriverNameHandler(setChangedDriverName),
								process.MainWindowHandle, i_isCloseAfterScan, i_isModal);
					}
					finally
					{
						// MainWindowHandle has already been passed to the constructor by this
						// point, so the Process wrapper can be disposed right away.
						if (process != null)
						{
							process.Dispose();
							process = null;
						}
					}
				}

				// Application.Run starts a Windows Forms message loop on this thread, which is the
				// pipe thread, and blocks until the loop ends; if StartScan returns false no loop
				// runs and CLOSED is sent at once.
				if (m_twainExecuteInstance.StartScan())
				{
                    System.Windows.Forms.Application.Run(m_twainExecuteInstance);
				}

				//プロセス終了時の問題のため、スイッチを終了に変更
				m_controllerCommon.Send("CLOSED");
			}
			catch (CDtTwainControllerException ex)
			{
				// The four detail lines go out in a fixed order and are followed by
				// EXCEPTIONCLOSED instead of CLOSED, so the parent has the message box data before
				// it treats the run as finished.
				m_controllerCommon.Send("EXCEPTIONMESSAGE:" + ex.MessageData.Message);
				m_controllerCommon.Send("EXCEPTIONBTTYPE:" + ex.MessageData.ButtonType);
				m_controllerCommon.Send("EXCEPTIONIMAGE:" + ex.MessageData.ImageName);
				m_controllerCommon.Send("EXCEPTIONVALUE:" + ex.MessageData.DefaultResultValue);

				m_controllerCommon.Send("EXCEPTIONCLOSED");
			}
			catch (InvalidOperationException ex)
			{
				//スキャン設定ダイアログ表示中に終了された場合に発生
				//手の施しようがないので、Silentに終了
				m_logger.LogErrorException(ex);
			}
			catch (CDtMessageBoxHelperException ex)
			{
				//HELPファイルの登録を解除したときに発生するため、スロー
				m_logger.LogErrorException(ex);
				// Unlike the other failures, this one leaves the method, so the caller's handlers
				// decide what happens next.
				throw;
			}
			catch (Exception ex)
			{
				//基本的に、想定していないExceptionは全てログ出力
				m_logger.LogErrorException(ex);
			}
			finally
			{
				// Dropping the reference here is what makes TwainExecuteInstance null for the KILL
				// handling and for Dispose once a scan has ended.
				if (m_twainExecuteInstance != null)
				{
					m_twainExecuteInstance = null;
				}
				m_logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// スキャン設定ドライバ選択処理
		/// </summary>
		public void ScanControllerSelect()
		{
			m_logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

			try
			{
				CDtScanTwainSetting scanTwainSetting = new CDtScanTwainSetting(
					m_controllerCommon.ScanDriverName, m_controllerCommon.ParentWindowPtr, m_controllerCommon.OwndeWindowInfo);
				// SelectDriver's result is forwarded as it is; an exception before the first Send
				// replaces both lines with SHOWEXCEPTION.
				m_twainDrivername = scanTwainSetting.SelectDriver();
				m_controllerCommon.Send("SELECTDRIVER:" + m_twainDrivername);

				//プロセス終了時の問題のため、スイッチを終了に変更
				m_controllerCommon.Send("CLOSED");
			}
			catch (Exception ex)
			{
				m_logger.LogErrorException(ex);
				m_controllerCommon.Send("SHOWEXCEPTION");
			}
			finally
			{
				m_logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// IDisposable.Dispose()
		/// </summary>
		public void Dispose()
		{
			// リソース解放処理
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// スキャンしたファイルパスを受け取る
		/// </summary>
		/// <param name="i_sFiles">[in] スキャンしたファイルパス一覧</param>
		private void getScannedFiles(ArrayList i_sFiles)
		{
			try
			{
				m_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

				// One SCANFILENAME line per path, then SCANFILEEND as terminator: two files give
				// three lines, an empty list gives only SCANFILEEND. foreach casts each element,
				// so the list must hold strings.
				foreach (String sFile in i_sFiles)
				{
					m_controllerCommon.Send("SCANFILENAME:" + sFile);
				}
				m_controllerCommon.Send("SCANFILEEND");
			}
			finally
			{
				m_logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// 変更されたドライバ名を受け取る
		/// </summary>
		/// <param name="i_driverName">[in] ドライバ名</param>
		private void setChangedDriverName(string i_driverName)
		{
			try
			{
				m_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

				// Called back by the execute window with a driver name, which is stored and passed
				// straight on as SELECTDRIVER.
				m_twainDrivername = i_driverName;
				m_controllerCommon.Send("SELECTDRIVER:" + m_twainDrivername);
			}
			finally
			{
				m_logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// リソース解放処理
		/// </summary>
		/// <param name="disposing"></param>
		protected virtual void Dispose(bool disposing)
		{
			// Only an execute instance still referenced is disposed; after ScanControllerExecute
			// has returned the field is already null and nothing is released here.
			if (disposing && m_twainExecuteInstance != null)
			{
				m_twainExecuteInstance.Dispose();
				m_twainExecuteInstance = null;
			}
		}
	}
}
