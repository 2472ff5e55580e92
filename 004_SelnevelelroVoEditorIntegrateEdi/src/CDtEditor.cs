using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Permissions;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common;
using Selnevel.elroVo.Common.SystemSettings;
using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Common;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.CommonUI.Controls.Ribbon.Dialog;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.CommonUI.Style;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.CommonProcessor;
using Selnevel.elroVo.Editor.Integrate.CommonUI;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Internal;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Configuration;
using Selnevel.elroVo.Editor.Integrate.Editor.DMS;
using Selnevel.elroVo.Editor.Integrate.Editor.Executor;
using Selnevel.elroVo.Editor.Integrate.Editor.Plugin;
using Selnevel.elroVo.Editor.Integrate.Editor.Resources;
using Selnevel.elroVo.Editor.Integrate.Editor.View;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using DesktopDocumentModel = Selnevel.elroVo.DocumentModel.DesktopDocumentModel;

namespace Selnevel.elroVo.Editor.Integrate.Editor
{
	/// <summary>
	/// An editor class.
	/// </summary>
	public class CDtEditor : DispatcherObject, IDisposable
	{
		private const string LOG_CLASS_NAME = "CDtEditor";

		/// <summary>
		/// Name of the splash assembly.
		/// </summary>
		private const string SPLASH_DLL_NAME = "elroVo.Editor.Splash";

		/// <summary>
		/// File name of the splash image.
		/// </summary>
		private const string SPLASH_IMAGE_FILENAME = "dt_startup_e.png";

		#region Delegate

		/// <summary>
		/// This delegate shows a message box.
		/// </summary>
		private delegate void ShowMessageBoxAction(string s, params string[] args);

		#endregion


		/// <summary>
		/// A main window
		/// </summary>
		private CDtMainWindow _mainWindow;

		/// <summary>
		/// Gets or sets the main window.
		/// </summary>
		public CDtMainWindow MainWindow
		{
			get { return _mainWindow; }
			set
			{
				// A null value is ignored, so the window cannot be cleared through this setter.
				// The view model comes from DataContext and is null when DataContext is another
				// type.
				if (value != null)
				{
					_mainWindow = value;
					m_mainWindowViewModel = _mainWindow.DataContext as CDtMainWindowViewModel;
				}
			}
		}

		/// <summary>
		/// Gets or sets the closed.
		/// </summary>
		/// <value>
		/// The closed.
		/// </value>
		public ClosedCallback Closed { get; set; }

		/// <summary>
		/// The value indicating whether this instance is closed.
		/// </summary>
		private bool _isClosed;

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="CDtEditor"/> is closed.
		/// </summary>
		/// <value>
		///   <c>true</c> if closed; otherwise, <c>false</c>.
		/// </value>
		public bool IsClosed
		{
			get { return _isClosed; }
			set { _isClosed = value; }
		}

		/// <summary>
		/// Gets a value indicating whether this instance is closing.
		/// </summary>
		public bool IsClosing
		{
			get
			{
				// Valid only after the main window was created and before Dispose, because the
				// view model is null outside that span.
				return m_mainWindowViewModel.IsClosing;
			}
		}

		/// <summary>
		/// Gets or sets the file saved.
		/// </summary>
		/// <value>
		/// The file saved.
		/// </value>
		public FileSavedCallback FileSaved { get; set; }

		/// <summary>
		/// Gets or sets the file downloaded.
		/// </summary>
		/// <value>
		/// The file downloaded.
		/// </value>
		public FileDownloadedCallback FileDownloaded { get; set; }

		/// <summary>
		/// The handler called when the editor has been launched.
		/// </summary>
		private EventHandler _Launched = null;

		/// <summary>
		/// Occurs when [launched].
		/// </summary>
		public EventHandler Launched
		{
			get { return _Launched; }
			set { _Launched = value; }
		}

		/// <summary>
		/// A window manager of an edit window.
		/// </summary>
		private CDtMainWindowViewModel m_mainWindowViewModel;

		/// <summary>
		/// The variable which lets this instance know whether it is necessary to save or not.
		/// </summary>
		public bool IsNeedingSave
		{
			get
			{
				// Same precondition as IsClosing: the view model must exist.
				return m_mainWindowViewModel.SaveManager.IsEdited();
			}
		}

		/// <summary>
		/// Gets or sets a new window creating event request handler.
		/// </summary>
		/// <value>
		/// A new window creating event request handler.
		/// </value>
		public RequestCreateWindowCallback RequestCreateWindow { get; set; }

		/// <summary>
		/// Gets or sets the editor communication request handler.
		/// </summary>
		public RequestCommunicationEditor RequestCommunicationEditor { get; set; }

		/// <summary>
		/// The file lock management
		/// </summary>
		private CDtFileLockManagerWrapper m_FileLockManagerWrapper;

		/// <summary>
		/// Is Dispatcher Error Handle
		/// </summary>
		private bool m_IsDispatcherErrorHandled;

		/// <summary>
		/// RootFolderPath of T4Info at the time of launching Editor by T4Import
		/// </summary>
		private string m_T4RootFolderPathImportLaunched;

		/// <summary>
		/// Owner window of the message box shown while no main window exists.
		/// </summary>
		private Window m_MessageBoxOwnerWindow;

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="CDtEditor"/> class.
		/// </summary>
		public CDtEditor()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(".ctor"));
				m_IsDispatcherErrorHandled = false;
				m_FileLockManagerWrapper = new CDtFileLockManagerWrapper(showMessageBox);
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(".ctor"));
			}
		}

		#endregion

		#region Public Method

		/// <summary>
		/// Request to Intergrate for updating Printers with Quality and PrintSetting
		/// </summary>
		public RequestUpdatePrintersCallback RequestUpdatePrinters { get; set; }

		/// <summary>
		/// Determines whether the session can end.
		/// </summary>
		/// <returns>
		/// True if the session can end; otherwise, false.
		/// </returns>
		public bool CanSessionEnding()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("CanSessionEnding"));

				bool ret = true;

				try
				{
					ret = m_mainWindowViewModel.CanSessionEnding(MainWindow);
				}
				catch (Exception e)
				{
					CDtDefines.Logger.LogErrorException(e);
					ret = true;
				}

				return ret;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("CanSessionEnding"));
			}
		}

		/// <summary>
		/// Device Setting changed
		/// </summary>
		public void DeviceSettingChange()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

				if (MainWindow != null)
				{
					MainWindow.DeviceSettingChange();
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// Device capability changed
		/// </summary>
		/// <param name="i_args">Device capability changed event arguments</param>
		public void DeviceCapabilitiesChange(CDtDeviceCapabilitiesChangedEventArgs i_args)
		{
			string methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("DeviceCapabilitiesChange");

			try
			{
				CDtDefines.Logger.LogFunctionStart(methodName);

				if (MainWindow != null)
				{
					MainWindow.DeviceCapabilitiesChange(i_args);
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(methodName);
			}
		}

		/// <summary>
		/// Session Switch
		/// </summary>
		public void SessionSwitch()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

				if (MainWindow != null)
				{
					MainWindow.SessionSwitch();
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		#endregion

		#region IDisposable

		/// <summary>
		/// Closes the instance which this main window object has.
		/// </summary>
		public void Close()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("Close"));
				// Requires a main window, so it cannot be used before Open created one.
				MainWindow.Close();
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("Close"));
			}
		}

		/// <summary>
		/// Releases all resources used by this instance.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources
		/// </summary>
		/// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (m_mainWindowViewModel != null)
				{
					m_mainWindowViewModel.Dispose();
					m_mainWindowViewModel = null;
				}

				if (_mainWindow != null)
				{
					_mainWindow.DataContext = null;
					_mainWindow = null;
				}

				// Runs on every Dispose(true). A second call finds no manager and does nothing.
				m_FileLockManagerWrapper.Dispose();

				if (Dispatcher != null && m_IsDispatcherErrorHandled)
				{
					Dispatcher.UnhandledException -= CDtUnHandledExceptionManager.GetDispatcherUnhandledExceptionEventHandler();
				}
			}
		}

		/// <summary>
		/// Opens the specified i_document model.
		/// </summary>
		/// <param name="i_documentModel">The i_document model.</param>
		/// <param name="i_startupInformation">The i_startup information.</param>
		/// <param name="i_SaveFilePath">The i_save file path.</param>
		[CLSCompliant(false)]
		[SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
		public void Open(DesktopDocumentModel.CDtDesktopDocumentModel i_documentModel, CDtStartupInformation i_startupInformation, string i_SaveFilePath, CDtEditorPluginLoader i_PluginLoader)
		{
			bool nonActive = false;
			try
			{
				// PreviewProcess Initialize
				CDtDefines.Logger.LogPerformanceModuleList("Initialization finished - PreviewProcess");
				// IntegrateEditor Initialize...
				CDtDefines.Logger.LogPerformance("Initialization start IntegrateEditor");

				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("Open"));

				// A silent launch shows no wait cursor or splash. Below, its window is still shown
				// but kept out of the taskbar.
				if (!i_startupInformation.IsSilentLaunch)
				{
					// Launch Operation
					Mouse.OverrideCursor = Cursors.Wait;

					// Show startup screen.
					if (i_startupInformation.ShowSplash)
					{
						CDtEditorSplash.ShowSplash();
					}
				}

				// Analysis of the error which occurs when it writes to an temporary file.
				bool ret = accessTempErrorAnalysis();
				if (!ret)
				{
					// Analysis of the error which occurs when it writes to an temporary file.
					nonActive = true;
					return;
				}

				// Command type of the startup
				var commandType = i_startupInformation.CommandType;
				// File access for DMS exchange
				CDtT4FileProcessor t4FileProcessor = null;
				// Only Open goes through the read-only check and the file lock. Other command
				// types open without a lock.
				if (commandType == DtCommandType.Open)
				{
					if (string.IsNullOrEmpty(i_startupInformation.OpenFilePath))
					{
						// File name and temporary file path were enpty, and DMS was used. 
						// Download document from DMS.
						CDtEditorSplash.CloseSplash();
						CDtDownloadResult result = CDtDownloadExecutor.Execute(i_startupInformation.DMSFileData);
						// An empty download path means the download failed. The launch ends, and
						// Closed is raised in finally.
						if (!string.IsNullOrEmpty(result.DownloadFilePath))
						{
							i_startupInformation.OpenFilePath = result.DownloadFilePath;
							// The downloaded copy replaces both paths, so the attribute check, the
							// lock and CDtDocumentInformation all use the local file.
							i_SaveFilePath = result.DownloadFilePath;
							if (FileDownloaded != null)
							{
								FileDownloaded(this, i_SaveFilePath);
							}
							// Set only for a DMS download. It stays null for files opened from
							// disk.
							t4FileProcessor = result.ConnectInstance;
						}
						else
						{
							// If file download fails, close.
							nonActive = true;
							return;
						}
					}

					bool readOnly = false;
					// A missing file, or one already requested read-only, skips the attribute
					// check. readOnly then stays false and the lock path below still runs, with
					// the requested read-only flag carried in CDtFileInfo.
					if (File.Exists(i_SaveFilePath) && !i_startupInformation.ReadOnly)
					{
						// The flag to open the file as ReadOnly is not valid.
						// Check whether the file is ReadOnly can be acquired.
						FileAttributes fileAttribute = File.GetAttributes(i_SaveFilePath);
						// Bit test. Attributes ReadOnly|Archive (1 | 32 = 33) masked with ReadOnly
						// give 1, so readOnly is true. Archive alone gives 0.
						readOnly = ((fileAttribute & (FileAttributes.ReadOnly)) == (FileAttributes.ReadOnly));
					}

					// A file marked read-only on disk opens without a lock, so m_FileLockManager
					// stays null until a Save As creates one in ChangeFileLock.
					if (readOnly)
					{
						// When the file is ReadOnly, open the file as ReadOnly.
						i_startupInformation.ReadOnly = true;
					}
					else
					{
						// File Lock.
						bool result = m_FileLockManagerWrapper.FileLock(i_SaveFilePath, i_startupInformation, i_documentModel);
						if (!result)
						{
							// File lock result was fail.
							nonActive = true;
							return;
						}
					}
				}
				// Root folder path of T4Info at the time of launching Editor by T4Import
				else if (commandType == DtCommandType.Import)
				{
					// The path is kept only when given, so closedCallBack disposes that T4Info
					// when the editor closes.
					if (!string.IsNullOrEmpty(i_startupInformation.T4ImportRootFolderPath))
					{
						m_T4RootFolderPathImportLaunched = i_startupInformation.T4ImportRootFolderPath;
					}
				}

				// Set unhandled exception Dispatcher Method
				if (Dispatcher != null && !Dispatcher.Equals(Application.Current?.Dispatcher))
				{
					Dispatcher.UnhandledException += CDtUnHandledExceptionManager.GetDispatcherUnhandledExceptionEventHandler();
					m_IsDispatcherErrorHandled = true;
				}

				// Read SystemSettigsManager
				CDtSystemSettingsManager.Open();
				// Read a resource.
				readResource();

				// Generate main window.
				CDtDocumentInformation documentInformation = new CDtDocumentInformation(i_documentModel, i_SaveFilePath, i_startupInformation.DMSFileData, i_startupInformation.ReadOnly, t4FileProcessor);
				// The window is built after the settings were opened and the theme was read.
				// ReadResource takes its colour from CDtSystemSettingsManager.WindowColor, so that
				// order must stay.
				createMainWindow(documentInformation, i_startupInformation, i_PluginLoader);

				// Do you display the main window?
				if (i_startupInformation.IsSilentLaunch)
				{
					MainWindow.ShowInTaskbar = false;
				}
				else
				{
					// close splash
					CDtEditorSplash.CloseSplash();
				}
				// Show runs under the same UI lock as createMainWindow and ReadResource, so it is
				// serialised with them.
				lock (CDtDefines.GetUILockObject())
				{
					// Launch Editor
					CDtDefines.Logger.LogPerformanceStart("MainWindow.Show()");
					MainWindow.Show();
					CDtDefines.Logger.LogPerformanceEnd("MainWindow.Show()");
				}
				return;
			}
			catch (Exception e)
			{
				CDtDefines.Logger.LogErrorException(e);
				nonActive = true;

				// Releases a lock taken above before the error message. FileUnlock does nothing
				// when no lock manager exists.
				m_FileLockManagerWrapper.FileUnlock();

				// In a silent launch the error is only logged.
				if (!i_startupInformation.IsSilentLaunch)
				{
					// Show Error Message
					openErrorMessage(e);
				}
			}
			finally
			{
				// Every early return above and the catch set nonActive, so the host also receives
				// Closed when the launch ends before MainWindow.Show.
				if (nonActive)
				{
					// Open main window failed.
					if (Closed != null)
					{
						Closed(this, i_startupInformation.DMSFileData);
					}
				}

				// Closing the splash again here covers the early returns and the catch.
				// CloseSplash is already called on several paths, so it has to tolerate being
				// called when no splash is shown.
				if (!i_startupInformation.IsSilentLaunch)
				{
					// close splash
					CDtEditorSplash.CloseSplash();
				}
				CDtDefines.Logger.LogPerformance("END_CDtEditor.Open");

				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("Open"), "Return = {0}", nonActive);
			}
		}

		/// <summary>
		/// Create main window.
		/// </summary>
		/// <param name="i_documentInformation">The document information.</param>
		/// <param name="i_startupInformation">The startup information.</param>
		private void createMainWindow(CDtDocumentInformation i_documentInformation, CDtStartupInformation i_startupInformation, CDtEditorPluginLoader i_pluginLoader)
		{
			lock (CDtDefines.GetUILockObject())
			{
				CDtDefines.Logger.LogPerformanceStart("CDtMainWindow Ctor");

				// Generate main window.
				CDtCallbackParameter callbackParameter = new CDtCallbackParameter(launchedCallBack, closedCallBack, fileSavedCallBack, m_FileLockManagerWrapper.EndFileLockControlCallback, RequestCreateWindow, RequestCommunicationEditor, RequestUpdatePrinters);
				MainWindow = new CDtMainWindow(i_documentInformation, i_startupInformation, i_pluginLoader, callbackParameter);

				CDtDefines.Logger.LogPerformanceEnd("CDtMainWindow Ctor");
			}
		}

		/// <summary>
		/// Opens the exception message.
		/// </summary>
		/// <param name="ex">The exception information.</param>
		private void openErrorMessage(Exception ex)
		{
			// error message
			string messageID = "MG_ITE_0019";
			string strCommonErrorMessage = CDtDefines.GetCommonErrorCode(ex, DtErrorCode.LaunchError);
			string argFileName = "";

			CDtRibbonCustomizeException ribbonEx = ex as CDtRibbonCustomizeException;
			if (ribbonEx != null)
			{
				// Exception occurred during deserialization resulting in CustomizeInformation being null.
				if (ribbonEx.InnerException != null && ribbonEx.InnerException is ArgumentException)
				{
					messageID = "MG_ITE_0019";
				}
				else
				{
					messageID = "MG_ITE_0154";
					// The file name argument stays empty when no path is known. Only the name, not
					// the folder, is shown.
					if (!string.IsNullOrWhiteSpace(ribbonEx.FilePath))
					{
						argFileName = Path.GetFileName(ribbonEx.FilePath);
					}
				}
			}

			showMessageBox(messageID, strCommonErrorMessage, argFileName);
		}

		#endregion //IDisposable

		#region Process at time of launch failure

		/// <summary>
		/// file save callback.
		/// </summary>
		/// <param name="saveResult">save result</param>
		private void fileSavedCallBack(CDtSaveResult saveResult)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

				// Bit test on the flags. A result that holds SaveAs together with other flags
				// still counts as Save As.
				bool isSaveAs = ((saveResult.SaveFileResult & DtSaveFileResult.SaveAs) == DtSaveFileResult.SaveAs);
				// call delegate
				if (FileSaved != null)
				{
					// DMSAccessData may be null, and then null is passed to the host.
					FileSaved(this, saveResult.DMSAccessData?.DMSFileData, saveResult.FilePath, isSaveAs);
				}

				// file lock reset
				if (isSaveAs)
				{
					m_FileLockManagerWrapper.ChangeFileLock(saveResult.FilePath);
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		#endregion

		#region private method

		/// <summary>
		/// Readings the resource.
		/// </summary>
		static internal void readResource()
		{
			CDtResource.ReadResource();
		}

		/// <summary>
		/// Show message box.
		/// </summary>
		/// <param name="i_messageID"></param>
		/// <param name="i_args"></param>
		private void showMessageBox(string i_messageID, params string[] i_args)
		{
			//close splash
			CDtEditorSplash.CloseSplash();

			// An existing main window owns the message box. Otherwise an owner is chosen below.
			if (MainWindow != null)
			{
				CDtCommonMessageBox.ShowMessageBox(MainWindow, i_messageID, i_args);
			}
			// even if MainWindow == null, MainWindow is displayd after ShowMessageBox. 
			else
			{
				// If it is WPF application: Owner of MessageBox is application main window.
				// If it is C API: Owner of MessageBox is temporary created window.
				Window ownerWindow = null;
				try
				{
					Dispatcher dispatcher = Dispatcher.CurrentDispatcher;
					ApartmentState st = dispatcher.Thread.GetApartmentState();
					if (!Application.Current.Dispatcher.Equals(dispatcher))
					{
						// When used from the C API on an STA thread.
						if (st == ApartmentState.STA)
						{
							// Because blocking a message loop and showing MessageBox in window on C API, 
							// MessageLoop is secure by making Owner of pseudo window.
							ownerWindow = new Window { ShowInTaskbar = true, Title = "", WindowStyle = WindowStyle.None, WindowStartupLocation = WindowStartupLocation.Manual, Top = -100, Left = -100, Width = 0, Height = 0, Topmost = true };
							// The pseudo owner is zero-sized and placed off-screen at -100,-100.
							// It is shown topmost and then set back, so it comes to the front once
							// without staying above other windows.
							ownerWindow.Show();
							ownerWindow.Topmost = false;
						}

						// WPF:MessageLoop is diffrent one in Application.Run of newed thread.
						// C API: cross-thread operation.
						m_MessageBoxOwnerWindow = ownerWindow;
					}
					// m_MessageBoxOwnerWindow lets Activate bring this box forward while no main
					// window exists. On a non-STA thread it is set to null, and on the
					// application's dispatcher it is left unchanged.
					CDtCommonMessageBox.ShowMessageBox(ownerWindow, i_messageID, i_args);
				}
				finally
				{
					// Discard pseudo window when it has.
					if (ownerWindow != null)
					{
						// The pseudo window is closed and the reference cleared even when the
						// message box throws.
						ownerWindow.Close();
						m_MessageBoxOwnerWindow = null;
					}
				}
			}
		}

		/// <summary>
		/// Analysis of the error which occurs when it writes to an temporary file.
		/// </summary>
		/// <returns>False when it ends and it is not possible to continue</returns>
		private bool accessTempErrorAnalysis()
		{
			bool result = true;
			AccessTempErrorModesCommon result1 = AccessTempErrorModesCommon.None;
			try
			{
				CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("accessTempErrorAnalysis"));

				// Analysis of the error which occurs when it writes to an temporary file.
				result1 = CDtEAnalysis.CanNotAccessTemporary(MethodBase.GetCurrentMethod());
				// Any mode other than None stops the launch.
				if (result1 != AccessTempErrorModesCommon.None)
				{
					// An error occurred during file save operation.
					string msgNo = string.Empty;
					// Modes not listed leave msgNo empty, and the message is still shown.
					switch (result1)
					{
						// 0001:JudgeSuspiciousIP4IPV6
						case AccessTempErrorModesCommon.JudgeSuspiciousIP4IPV6:
							msgNo = "EITE10001";
							break;

						// 0002:DeleteCheckInOutFolder
						case AccessTempErrorModesCommon.DeleteCheckInOutFolder:
							msgNo = "EITE10002";
							break;

						// 0003:CreateCheckInOutFolder
						case AccessTempErrorModesCommon.CreateCheckInOutFolder:
							msgNo = "EITE10003";
							break;

						// 0004:DeleteCanNotDeleteWork
						case AccessTempErrorModesCommon.DeleteCanNotDeleteWork:
							msgNo = "EITE10004";
							break;

						// 0005:CreateCanNotAccessRoot
						case AccessTempErrorModesCommon.CreateCanNotAccessRoot:
							msgNo = "EITE10005";
							break;

						// 0006:CreateAlreadyUsing
						case AccessTempErrorModesCommon.CreateAlreadyUsing:
							msgNo = "EITE10006";
							break;

						// 0007:CreateCanNotDeleteRoot
						case AccessTempErrorModesCommon.CreateCanNotDeleteRoot:
							msgNo = "EITE10007";
							break;
					}

					string dummyFilePath = CDtUtility.GetLocalTempPath("dummy");
					// Cuts the trailing "dummy" off to leave the temporary folder with its
					// separator. For a returned path of 13 characters such as C:\Temp\dummy,
					// Substring(0, 13 - 5) keeps C:\Temp\. This relies on the returned path ending
					// in the name that was passed in.
					dummyFilePath = dummyFilePath.Substring(0, dummyFilePath.Length - "dummy".Length);
					showMessageBox("MG_ITE_0082", dummyFilePath, msgNo);
					result = false;
				}

				return result;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("accessTempErrorAnalysis"), "Return = {0} : Result1 = {1}", result, result1);
			}
		}

		#endregion //Process at time of launch failure

		#region WriterImport

		/// <summary>
		/// Writer import.
		/// </summary>
		/// <param name="i_filePath">File path.</param>
		/// <param name="i_name">File name.</param>
		public void WriterImport(string i_filePath, string i_name)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("WriterImport"));

				bool canExecute = m_mainWindowViewModel.CommonStatusViewModel.CommonEditCommands.WriterImportCommand.CanExecute(null);
				// When the command cannot run, the call does nothing and reports nothing.
				if (canExecute)
				{
					ImportCommandArgs args = new ImportCommandArgs();
					args.ImportFilePath = i_filePath;
					args.ImportFileName = i_name;
					m_mainWindowViewModel.CommonStatusViewModel.CommonEditCommands.WriterImportCommand.Execute(args);
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("WriterImport"));
			}
		}

		/// <summary>
		/// Determine whether import is possible or not.
		/// </summary>
		/// <returns> If true, import is possible.</returns>
		public bool CanImport()
		{
			bool canExecute = false;
			try
			{
				CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("CanImport"));

				canExecute = m_mainWindowViewModel.CommonStatusViewModel.CommonEditCommands.WriterImportCommand.CanExecute(null);
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("CanImport"));
			}
			return canExecute;
		}

		/// <summary>
		/// Acquire a document name.
		/// </summary>
		/// <returns></returns>
		public string GetDocumentName()
		{
			string name = string.Empty;
			try
			{
				CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("GetDocumentName"));

				if (m_mainWindowViewModel != null)
				{
					name = m_mainWindowViewModel.CommonStatusViewModel.DocumentViewModel.DocumentName;
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("GetDocumentName"));
			}
			return name;
		}

		/// <summary>
		/// Acquire a Editor ID.
		/// </summary>
		/// <returns></returns>
		public string GetEditorID()
		{
			string editorID = string.Empty;
			try
			{
				CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("GetEditorID"));

				if (m_mainWindowViewModel != null)
				{
					editorID = m_mainWindowViewModel.EditorID;
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("GetEditorID"));
			}
			return editorID;
		}
		#endregion

		#region Editor Communication

		/// <summary>
		/// Determine whether activate is possible or not.
		/// </summary>
		/// <returns> If true, activate is possible.</returns>
		public bool CanActivate()
		{
			var ret = true;

			// Activation is refused while the output icon manager has replaced the owner window.
			// With no view model it is allowed.
			if ((m_mainWindowViewModel != null)
				&& (m_mainWindowViewModel.CommonStatusViewModel.OuterOutputIconManagerWrapper.IsReplacedOwnerWindow))
			{
				ret = false;
			}

			return ret;
		}

		/// <summary>
		/// Set active window.
		/// </summary>
		public void Activate()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("Activate"));

				if (MainWindow != null)
				{
					// A hidden main window is not brought forward.
					if (MainWindow.Visibility != Visibility.Hidden)
					{
						CDtCommonUIControlsUtility.SetForegroundEx(MainWindow);
					}
				}
				else
				{
					if (m_MessageBoxOwnerWindow != null)
					{
						CDtCommonUIControlsUtility.SetForegroundEx(m_MessageBoxOwnerWindow);
					}
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("Activate"));
			}
		}

		/// <summary>
		/// Editor Communication
		/// </summary>
		/// <param name="i_editorComunicationData">EditorComunicationData</param>
		public void ReceiveCommunicationEditor(CDtEditorComunicationData i_editorComunicationData)
		{
			if (m_mainWindowViewModel != null)
			{
				m_mainWindowViewModel.ReceiveCommunicationEditor(i_editorComunicationData);
			}
		}

		#endregion

		#region Launched Processing

		/// <summary>
		/// Callback function that notifies Launched by delegate.
		/// </summary>
		private void launchedCallBack()
		{
			if (Launched != null)
			{
				Launched(this, null);
			}
		}

		#endregion

		/// <summary>
		/// Occurs when editor exits.
		/// </summary>
		/// <param name="dmsFileData">The dms file data.</param>
		private void closedCallBack(CDtDMSFileData dmsFileData)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

				// Set first, so IsClosed is true even if a later step throws.
				IsClosed = true;

				// Discard window manager.
				CDtMainWindowViewModel viewModel = MainWindow.DataContext as CDtMainWindowViewModel;
				if (viewModel != null)
				{
					try
					{
						viewModel.Dispose();
						viewModel = null;
						MainWindow.DataContext = null;
					}
					catch (Exception ex)
					{
						CDtDefines.Logger.LogErrorException(ex);
					}
				}

				// Release file lock.
				m_FileLockManagerWrapper.FileUnlock();

				// Dispose T4Info of T4Import that launched Editor
				if (!string.IsNullOrEmpty(m_T4RootFolderPathImportLaunched))
				{
					CDtT4Utility.DisposeT4Info(m_T4RootFolderPathImportLaunched);
				}

				if (Closed != null)
				{
					try
					{
						// call delegate
						Closed(this, dmsFileData);
					}
					catch (Exception ex)
					{
						// Exceptions from the host handler are logged, so the dispatcher handler
						// is still detached.
						CDtDefines.Logger.LogErrorException(ex);
					}
				}

				if (Dispatcher != null)
				{
					if (m_IsDispatcherErrorHandled)
					{
						Dispatcher.UnhandledException -= CDtUnHandledExceptionManager.GetDispatcherUnhandledExceptionEventHandler();
					}
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		#region Resource

		/// <summary>
		/// Resource
		/// </summary>
		static private class CDtResource
		{
			/// <summary>
			/// Readings the resource.
			/// </summary>
			static internal void ReadResource()
			{
				// About Color
				lock (CDtDefines.GetUILockObject())
				{

					DtThemeColor orgColor = CDtSharedColorDictionaryManager.StyleColor;
					// When the configured colour differs, the current shared dictionary is removed
					// while StyleColor still holds the old value, before the assignment below.
					if (orgColor != CDtSystemSettingsManager.WindowColor)
					{
                        if (Application.Current.Resources.MergedDictionaries.Contains(CDtSharedColorDictionaryManager.SharedColorDictionary))
						{
							Application.Current.Resources.MergedDictionaries.Remove(CDtSharedColorDictionaryManager.SharedColorDictionary);
						}
					}
					// SystemSettings color is being read.
					CDtSharedColorDictionaryManager.StyleColor = CDtSystemSettingsManager.WindowColor;

					var themaDictionary = CDtSharedColorDictionaryManager.SharedColorDictionary;
					// Removing and re-adding moves the theme dictionary to the end of
					// MergedDictionaries. In WPF the last merged dictionary wins a key lookup, so
					// its colours take precedence.
					if (Application.Current.Resources.MergedDictionaries.Contains(themaDictionary))
					{
						Application.Current.Resources.MergedDictionaries.Remove(themaDictionary);
					}
					Application.Current.Resources.MergedDictionaries.Add(themaDictionary);

					// Integrate Image Resource
					var imageResource = CDtCommonBitmapResourceManager.CommonImageResources;
					if (!Application.Current.Resources.MergedDictionaries.Contains(imageResource))
					{
						Application.Current.Resources.MergedDictionaries.Add(imageResource);
					}

					// Resource for images for toolbar buttons
					if (CDtSharedColorDictionaryManager.StyleColor == DtThemeColor.BLACK)
					{
						CDtBitmapUriSourcesWithColor.SetLightColor();
					}
					else
					{
						CDtBitmapUriSourcesWithColor.SetBaseColor();
					}
				}
			}
		}

		#endregion

		#region FileLock

		/// <summary>
		/// File Lock Wrapper.
		/// </summary>
		class CDtFileLockManagerWrapper : IDisposable
		{
			#region field

			/// <summary>
			/// File Lock Manager
			/// </summary>
			private CDtFileLockManager m_FileLockManager;

			/// <summary>
			/// Show Message Box Action.
			/// </summary>
			private ShowMessageBoxAction m_ShowMessageBoxAction;

			#endregion

			#region constructor

			/// <summary>
			/// Initializes a new instance of the <see cref="CDtFileLockManagerWrapper"/> class.
			/// </summary>
			/// <param name="showMessageBoxAction">The show message box action.</param>
			internal CDtFileLockManagerWrapper(ShowMessageBoxAction showMessageBoxAction)
			{
				m_ShowMessageBoxAction = showMessageBoxAction;
			}

			#endregion

			#region IDisposable

			/// <summary>
			/// Releases all resources used by this instance.
			/// </summary>
			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}

			/// <summary>
			/// Releases unmanaged and - optionally - managed resources
			/// </summary>
			/// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
			protected virtual void Dispose(bool disposing)
			{
				if (disposing)
				{
					FileUnlock();
				}

				// The message delegate is cleared on both paths, so this wrapper shows no message
				// after disposal.
				m_ShowMessageBoxAction = null;
			}

			#endregion

			#region method

			/// <summary>
			/// File Lock process.
			/// </summary>
			/// <param name="i_SaveFilePath"> The save file path.</param>
			/// <param name="i_startupInformation"> Startup Information</param>
			/// <param name="i_documentModel"> Document Model</param>
			/// <returns>true:Continuation / false:Shutdown</returns>
			internal bool FileLock(string i_SaveFilePath, CDtStartupInformation i_startupInformation, DesktopDocumentModel.CDtDesktopDocumentModel i_documentModel)
			{
				bool ret = true;
				// Starts at 0 so the log in finally has a value even if StartFileLockControl
				// throws.
				DtFileLockResult result1 = 0;
				try
				{
					CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("FileLock"));

					// Created on first use and reused afterwards.
					if (m_FileLockManager == null)
					{
						m_FileLockManager = new CDtFileLockManager();
					}

					CDtFileInfo fileInfo = new CDtFileInfo(i_SaveFilePath, i_startupInformation.ReadOnly, i_documentModel.IsOpen);
					result1 = m_FileLockManager.StartFileLockControl(fileInfo);

					bool result = false;
					string msg = "";
					string otherInfo = "";
					Selnevel.iW.Common.Library.Lock.CIwLockInfoData lockInfoData = null;
					// Only SharingViolation, Succeeded and Busy let the launch continue, and
					// SharingViolation does so by switching the startup to read-only. Every other
					// result, including values not listed, ends the launch with a message.
					switch (result1)
					{
						// Read only.
						case DtFileLockResult.AlreadyOpenReadOnly:
							i_startupInformation.ReadOnly = true;
							break;

						// File already opened by other PC.
						case DtFileLockResult.ErrorItemLocked:
							// In this switch, true means show a message and stop, not success.
							result = true;
							lockInfoData = m_FileLockManager.LockInfoData;
							if (lockInfoData == null)
							{
								msg = "MG_ITE_0004";
								otherInfo = "WITE10008";
							}
							else
							{
								msg = "MG_ITE_0003";
								otherInfo = "WITE10009";
							}
							break;

						// Unjust accessing to file
						case DtFileLockResult.ErrorArgument:
						case DtFileLockResult.ErrorPathTooLong:
							result = true;
							msg = "MG_ITE_0007";
							otherInfo = "EITE10010";
							break;

						// If there is no permission to file folder, know.
						case DtFileLockResult.ErrorUnauthorizedAccess:
							result = true;
							msg = "MG_ITE_0006";
							otherInfo = "EITE10011";
							break;

						// File folder no file
						case DtFileLockResult.ErrorDirectoryNotFound:
							result = true;
							msg = "MG_ITE_0006";
							otherInfo = "EITE10012";
							break;

						// When error of others
						case DtFileLockResult.ErrorGeneral:
							result = true;
							msg = "MG_ITE_0006";
							otherInfo = "EITE10013";
							break;

						// No problem
						case DtFileLockResult.Success:
						case DtFileLockResult.LockUnavailable:
							break;

						default:
							result = true;
							msg = "MG_ITE_0006";
							otherInfo = "EITE10014";
							break;
					}

					if (result)
					{
						// Lock control is ended before the message is shown, but the manager is
						// kept. FileUnlock or Dispose releases it later.
						m_FileLockManager.EndFileLockControl();

						// Show Message Box.
						if (m_ShowMessageBoxAction != null)
						{
							if (lockInfoData == null)
							{
								m_ShowMessageBoxAction(msg, otherInfo);
							}
							else
							{
								// The arguments follow the message. With owner data, machine and
								// user come before the detail code. Without it, only the detail
								// code is passed.
								m_ShowMessageBoxAction(msg, lockInfoData.Machine, lockInfoData.User, otherInfo);
							}
						}

						ret = false;
					}
					return ret;
				}
				finally
				{
					CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("FileLock"), "Return = {0} : Result1 = {1}", ret, result1);
				}
			}

			/// <summary>
			/// File Unlock process.
			/// </summary>
			internal void FileUnlock()
			{
				// Release file lock.
				if (m_FileLockManager != null)
				{
					// Errors are logged and swallowed. If EndFileLockControl throws, the manager
					// is not disposed and stays assigned.
					try
					{
						// File unlock process.
						m_FileLockManager.EndFileLockControl();
						m_FileLockManager.Dispose();
						m_FileLockManager = null;
					}
					catch (Exception ex)
					{
						CDtDefines.Logger.LogErrorException(ex);
					}
				}
			}

			/// <summary>
			/// Ends the file lock control callback.
			/// </summary>
			internal void EndFileLockControlCallback()
			{
				// Ends lock control but keeps the manager, unlike FileUnlock, which also disposes
				// it and sets it to null.
				if (m_FileLockManager != null)
				{
					m_FileLockManager.EndFileLockControl();
				}
			}

			/// <summary>
			/// Changes the file lock.
			/// </summary>
			/// <param name="filePath">The file path.</param>
			internal void ChangeFileLock(string filePath)
			{
				// The manager is created here when none exists, for example after a document was
				// opened read-only because of its attributes.
				if (m_FileLockManager != null)
				{
					m_FileLockManager.EndFileLockControl();
				}
				else
				{
					m_FileLockManager = new CDtFileLockManager();
				}

				// The new path is always locked as writable and open. The result is only logged,
				// so a failed re-lock neither stops the save nor informs the user.
				CDtFileInfo fileInfo = new CDtFileInfo(filePath, false, true);
				var result = m_FileLockManager.StartFileLockControl(fileInfo);
				CDtDefines.Logger.LogInformation("fileSaved ResetLock result:{0}", result);
			}

			#endregion
		}

		#endregion

		public override string ToString()
		{
			// _isClosed is left out of the text.
			List<string> excludeNames = new List<string>() { "_isClosed" };
			return CDtUtility.MakeToString(this, excludeNames);
		}
	}
}
