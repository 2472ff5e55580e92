/*
 * Downloads a chosen version of a cabinet file into a local destination on a background worker
 * while a modal progress dialog is shown. Execute attaches the worker handlers. The work handler
 * builds the destination path and calls downloadVersion. An existing target goes through
 * downloadVersionCaseDuplicated, which can ask the user by running the overwrite dialog on the UI
 * thread through ExecuteAgent. When Cabinet.IsThereforeLibrary is set, the version is first
 * downloaded once into a temp folder kept in m_thereforeDownloadedInfo and then copied; that
 * folder is deleted in the work handler's finally, and every outcome is packed into a
 * CDtResultData set as e.Result.
 */
#region using句


using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;
using Selnevel.elroVo.Browser.Command.Output;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.IO;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;

#endregion using句


namespace Selnevel.elroVo.Browser.Command.Output
{
	/// <summary>
	/// キャビネットに投入されている任意のファイルのバージョンを指定しダウンロードする。
	/// </summary>
	public class CDtFileDownloadVersionCommand : CDtFileExportCommandBase, IDtSearchResultActionCommand
	{
		#region メンバ変数

		/// <summary>
		/// Source file; its FileItem identifies what to download and its leaf name gives the
		/// default destination file name.
		/// </summary>
		private CDtFileItemWrapper m_fileItemWrapper;

		/// <summary>
		/// History entry supplying the version to fetch, plus the size and creation time shown in
		/// the overwrite dialog; only the log call checks it for null.
		/// </summary>
		private CDtHistoryInfoWrapper m_destFileItem;

		/// <summary>
		/// Temp download kept across calls, so a retry after a duplicate reuses the same file
		/// instead of fetching again; the work handler clears it in its finally.
		/// </summary>
		private CDtDownloadInfo m_thereforeDownloadedInfo;

		#endregion メンバ変数

		#region プロパティ

		/// <summary>
		/// 処理を実行する呼び出し子
		/// </summary>
		public CDtUIAgent ExecuteAgent { get; set; }

		#endregion プロパティ

		#region コンストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		[CLSCompliant (false)]
		public CDtFileDownloadVersionCommand (
			CDtLogicViewModel i_logicViewModel,
			CDtCommandParameter i_commandParameter,
			CDtTreeItemViewModel i_navigationTreeItem,
			CDtFileItemWrapper i_fileItemWrapper,
			string i_destPath,
			CDtHistoryInfoWrapper i_destFileItem) :
			base (i_logicViewModel, i_commandParameter, i_navigationTreeItem, i_destPath)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart (MethodBase.GetCurrentMethod ().DeclaringType.Name + "." + MethodBase.GetCurrentMethod ().Name);
				m_fileItemWrapper = i_fileItemWrapper;
				m_destFileItem = i_destFileItem;
				// Agent taken from the command parameter; downloadVersionCaseDuplicated uses it to
				// run the overwrite dialog on the UI thread.
				ExecuteAgent = CDtCabinetGetListCommon.GetAgentFromCommandParm (LogicViewModel, i_commandParameter);
			}
			finally
			{
				// Runs even if resolving the agent throws, so start and end log entries stay
				// paired.
				CDtDefines.Logger.LogFunctionEnd (MethodBase.GetCurrentMethod ().DeclaringType.Name + "." + MethodBase.GetCurrentMethod ().Name);
			}
		}

		#endregion コンストラクタ

		#region Command packages

		/// <summary>
		/// ファイルダウンロードコマンド実行処理。
		/// </summary>
		public override void Execute ()
		{
			// Both handlers must be attached before RunWorkerAsync; the completion handler
			// receives the CDtResultData placed in e.Result.
			this.Worker.RunWorkerCompleted += ExportItemWorkerRunWorkerCompletedEventHandler;
			this.Worker.DoWork += doCabinetFileDownloadVersionGetWorkEventHandler;

			// Perform the asynchronous operation

			this.Worker.RunWorkerAsync ();

			// ShowDialog is modal, so Execute does not return until the progress dialog closes,
			// while the download runs on the worker thread.
			this.ProgressDialog.ShowDialog ();
		}

		#endregion Command packages

		#region イベント ハンドラ

		/// <summary>
		/// キャビネットファイルの過去バージョン取得処理(バッククラウンド実行メソッド)
		/// </summary>
		/// <param name="sender">イベントを発行したオブジェクト</param>
		/// <param name="e">イベント引数</param>
		private void doCabinetFileDownloadVersionGetWorkEventHandler (object sender, DoWorkEventArgs e)
		{
			// Only the catch blocks and the cancellation check change this object; a normal run
			// hands it back as constructed.
			var result = new CDtResultData ();

			try
			{
				CDtDefines.Logger.LogLocalFunctionStart (
					MethodBase.GetCurrentMethod ().DeclaringType.Name + "." +
					MethodBase.GetCurrentMethod ().Name);

				var sourceFileName = m_fileItemWrapper.FileLeafName;
				var destPath = DestPath;


				// For a Therefore library destPath stays the folder unless summary naming is set;
				// downloadVersion later appends the downloaded file's name when the path is a
				// directory.
				if (Cabinet.IsThereforeLibrary)
				{
					var thereforeExportFileNameType = CDtUserSettings.SystemSettingXmlDocument.ThereforeExportFileNameType;

					if (thereforeExportFileNameType == DtExportFileNameType.DtExportExportSummary)
					{
						sourceFileName = CDtCabinetPropertyCommon.CreateSummaryFileLeafName (Cabinet, m_fileItemWrapper, DestPath);
						destPath = Path.Combine (DestPath, sourceFileName);
					}

				}
				else
				{
					// Other cabinets always target a file, e.g. DestPath "C:\out" and leaf "a.doc"
					// give "C:\out\a.doc".
					destPath += Path.DirectorySeparatorChar + m_fileItemWrapper.FileItem.FileLeafName;
				}


				try
				{
					// No File.Exists check here, because the final name may only be known after
					// the temp download; a clash comes back as CDtDuplicatedException instead.
					if (Cabinet.IsThereforeLibrary)
					{
						downloadVersion (destPath, false);
					}
					else if (File.Exists (destPath))
					{
						downloadVersionCaseDuplicated (sourceFileName, destPath);
					}
					else
					{
						downloadVersion (destPath, false);
					}
				}
				catch (CDtDuplicatedException de)
				{
					// Retries with the resolved path carried by the exception, so the dialog shows
					// the actual clashing file name.
					downloadVersionCaseDuplicated (Path.GetFileName (de.Path), de.Path);
				}

				// The version is logged as empty when no history entry was given.
				CDtDefines.Logger.LogComment (
					15,
					"FileDownloadVersion:{0} {1} at {2}",
					m_destFileItem == null ? string.Empty : m_destFileItem.Version,
					m_fileItemWrapper.FileItem.FileLeafName,
					MethodBase.GetCurrentMethod ().DeclaringType.Name +
					"." + MethodBase.GetCurrentMethod ().Name);


			}
			catch (UnauthorizedAccessException dex)
			{
				CDtDefines.Logger.LogErrorException (dex);
				result.Result = DtResultType.Error;
				result.ErrorType = DtResultErrorType.SystemError;
				result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData (
					dex,
				// ダウンロード処理でアクセスが拒否されました
					"MG_FLV_0010",
					CDtBrowserErrorCodeManager.Instance.GetProperty (
						"103"));
			}
			catch (PathTooLongException tdex)
			{
				// PathTooLongException derives from IOException, so this catch must stay above the
				// IOException one or it would never be reached.
				CDtDefines.Logger.LogErrorException (tdex);
				result.Result = DtResultType.Error;
				result.ErrorType = DtResultErrorType.SystemError;
				result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData (
					tdex,
				// ダウンロード処理でパスが長すぎます
					"MG_FLV_0093",
					CDtBrowserErrorCodeManager.Instance.GetProperty (
						"102"));
			}
			catch (IOException iex)
			{
				CDtDefines.Logger.LogErrorException (iex);
				result.Result = DtResultType.Error;
				result.ErrorType = DtResultErrorType.SystemError;
				result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData (
					iex,
				// ファイルの操作でエラーが発生しました
					"MG_FLV_0045",
					CDtBrowserErrorCodeManager.Instance.GetProperty (
						"104"));
			}
			catch (CDtAccessDeniedException wodex)
			{
				CDtDefines.Logger.LogErrorException (wodex);
				result.Result = DtResultType.Error;
				result.ErrorType = DtResultErrorType.SystemError;
				result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData (
					wodex,
				// コマンド実行時にアクセスが拒否されました
					"MG_FLV_0019",
					CDtBrowserErrorCodeManager.Instance.GetProperty (wodex._ReturnCode));
			}
			catch (CDtDMSArgumentException dae)
			{
				CDtDefines.Logger.LogErrorException (dae);
				result.Result = DtResultType.Error;
				result.ErrorType = DtResultErrorType.SystemError;
				result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData (
					dae,
					// コマンド実行時にアクセスが拒否されました
					"MG_FLV_0019",
					CDtBrowserErrorCodeManager.Instance.GetProperty (dae._ReturnCode));
			}
			catch (CIwException iwex)
			{
				CDtDefines.Logger.LogErrorException (iwex);
				result.Result = DtResultType.Error;

				CDtMessageDataCommon.SetScenarioCommonErrorMessage (
					iwex,
					result,
					Cabinet);
			}
			catch (WebException webex)
			{
				// The helper fills the result itself, so Result is not set here.
				CDtDefines.Logger.LogErrorException (webex);

				CDtExceptionUtility.SetErrorMessageCaseWebExcetion (webex, result);
			}
			catch (Exception ex)
			{
				// Fallback for any other failure, reported with the same message id as access
				// denial.
				CDtDefines.Logger.LogErrorException (ex);
				result.Result = DtResultType.Error;
				result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData (
					ex,
				// コマンド実行時にアクセスが拒否されました
					"MG_FLV_0019",
					CDtBrowserErrorCodeManager.Instance.GetProperty (
						"101"));
			}
			finally
			{
				if (m_thereforeDownloadedInfo != null)
				{
					// Deletes the whole temp folder holding the downloaded file, then clears the
					// field so later use cannot point at deleted data.
					CIwDirectory.DeleteLocalTempData (Path.GetDirectoryName (m_thereforeDownloadedInfo.DownloadFilePath));
					m_thereforeDownloadedInfo = null;
				}

				// Cancellation overrides whatever result was set above.
				if (this.Worker.CancellationPending)
				{
					// 中止された場合、結果の設定
					CDtCabinetUtility.SetCommandCanceledResultData (result);
				}

				e.Result = result;

				CDtDefines.Logger.LogLocalFunctionEnd (
					MethodBase.GetCurrentMethod ().DeclaringType.Name + "." +
					MethodBase.GetCurrentMethod ().Name,
					"Result = {0}",
					result.Result);
			}
		}

		private void downloadVersion (string i_destFilePath, bool i_isForce)
		{
			// When cancelled, nothing is downloaded; the work handler's finally records the
			// cancelled result.
			if (this.Worker.CancellationPending)
			{
				return;
			}

			if (Cabinet.IsThereforeLibrary)
			{
				// Only the first call downloads, so a forced retry copies the existing temp file;
				// i_isForce reaches DownloadVersion only on that first call.
				if (m_thereforeDownloadedInfo == null)
				{
					var tempDirPath = CDtFileCacheManager.CreateDragDropTempFolder ();
					m_thereforeDownloadedInfo = (Cabinet as CDtCategory).DownloadVersion (tempDirPath, m_fileItemWrapper.FileItem, m_destFileItem.Version, i_isForce);
				}


				DtExportFileNameType exportFileNameType = CDtUserSettings.SystemSettingXmlDocument.ThereforeExportFileNameType;

				var newDestFullPath = i_destFilePath;

				// With original-document naming the path may still be a folder, so the downloaded
				// file's own name is appended.
				if (exportFileNameType == DtExportFileNameType.DtExportOriginalDocument && Directory.Exists (i_destFilePath))
				{
					newDestFullPath = Path.Combine (i_destFilePath, Path.GetFileName (m_thereforeDownloadedInfo.DownloadFilePath));
				}

				if (!i_isForce && File.Exists (newDestFullPath))
				{
					// Hands the resolved path back to the work handler, which routes it to
					// downloadVersionCaseDuplicated.
					throw CDtDuplicatedException.NewInstance (
						"newDestFullPath is duplicated.",
						newDestFullPath);

				}

				// Overwrites the target only when i_isForce is true.
				CIwFile.Copy (m_thereforeDownloadedInfo.DownloadFilePath, newDestFullPath, i_isForce);
			}
			else
			{
				// Other cabinets download straight to the destination file.
				Cabinet.DownloadVersion (m_fileItemWrapper.FileItem, i_destFilePath, m_destFileItem.Version, i_isForce);
			}
		}

		/// <summary>
		/// 同じ名前のファイルが存在する場合
		/// </summary>
		/// <param name="i_destFilePath">
		/// ファイルパス
		/// </param>
		/// <param name="i_sourceFileName">
		/// ファイル名
		/// </param>
		private void downloadVersionCaseDuplicated (string i_sourceFileName, string i_destFilePath)
		{
			// With overwrite-save mode off no dialog appears and the flag stays false, so the file
			// is saved under a non-clashing name.
			bool isForceDownloadVersion = false;

			if (CDtUserSettings.SystemSettingXmlDocument.IsOverwriteSaveMode)
			{
				var confirmDialog = new OverwriteConfirmDialogDelegate (overwriteConfirmDialog);

				// Runs the dialog on the UI thread; it returns a two-item list: the dialog result,
				// then the "no overwrite" checkbox state.
				var resultForDialog = ExecuteAgent.Invoke (
					confirmDialog,
					DispatcherPriority.Normal,
					i_sourceFileName,
					i_destFilePath) as List<object>;

				// Any answer other than Yes or AllYes ends the method without downloading
				// anything.
				if (resultForDialog[0].Equals (DtBrowserDialogResult.AllYes) ||
					 resultForDialog[0].Equals (DtBrowserDialogResult.Yes))
				{
					var isNoOverwrite = resultForDialog[1] as bool?;
					// A checked "no overwrite" box keeps the existing file and saves under a new
					// name instead.
					if (isNoOverwrite != null && isNoOverwrite.Value == true)
					{
						isForceDownloadVersion = false;
					}
					else
					{
						isForceDownloadVersion = true;
					}
				}
				else
				{
					return;
				}

			}

			if (isForceDownloadVersion)
			{
				downloadVersion (i_destFilePath, true);
			}
			else
			{
				// Derives an alternative path so the existing file is left untouched, then
				// downloads without force.
				i_destFilePath = CDtCopyMoveCommon.GetNoOverwriteDestFilePath (i_destFilePath);
				downloadVersion (i_destFilePath, false);
			}
		}

		/// <summary>
		/// Signature matching overwriteConfirmDialog, so that method can be passed to
		/// ExecuteAgent.Invoke.
		/// </summary>
		private delegate IList<object> OverwriteConfirmDialogDelegate (
			string i_sourceFileName,
			string i_destFilePath);

		private IList<object> overwriteConfirmDialog (
			string i_sourceFileName,
			string i_destFilePath)
		{
			#region Set Dialog Data

			// The dialog reads these 13 slots by position; slots 1 and 3 stay null and 2 and 4
			// hide their elements.
			var dialogItem = new object[13];

			dialogItem[0] = i_sourceFileName;

			dialogItem[2] = Visibility.Collapsed;
			dialogItem[4] = Visibility.Collapsed;

			var destFileInfo = new FileInfo (i_destFilePath);

			// A folder shortcut icon is preferred; otherwise the file's large icon is used, and
			// slots 5 and 8 get the same choice.
			var shortCutIcon = CDtIconManager.Instance.GetFolderShortcutIcon (
				i_destFilePath,
				CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "ico_folder_shortcut_m.png");

			if (shortCutIcon != null)
			{
				dialogItem[5] = shortCutIcon;
			}
			else
			{
				dialogItem[5] = CDtIconManager.Instance.GetLargeIconFromFilePath (i_destFilePath);
			}

			// Slots 6 and 7 describe the existing file on disk, for comparison with the source in
			// slots 9 and 10.
			dialogItem[6] = destFileInfo.Length;
			dialogItem[7] = destFileInfo.LastWriteTime;
			if (shortCutIcon != null)
			{
				dialogItem[8] = shortCutIcon;
			}
			else
			{
				dialogItem[8] = CDtIconManager.Instance.GetLargeIconFromFilePath (i_destFilePath);
			}

			// Source details come from the temp file when one is downloaded, otherwise from the
			// history entry's size and creation time.
			if (Cabinet.IsThereforeLibrary && m_thereforeDownloadedInfo != null)
			{
				var sourceFileInfo = new FileInfo (m_thereforeDownloadedInfo.DownloadFilePath);

				dialogItem[9] = sourceFileInfo.Length;
				dialogItem[10] = sourceFileInfo.LastWriteTime;
			}
			else
			{
				dialogItem[9] = m_destFileItem.FileSize;
				dialogItem[10] = CDtBrowserConvertUtility.ParseToCurrentCultureDateTime (m_destFileItem.Created);				
			}
			dialogItem[11] = false;
			dialogItem[12] = false;

			var dialogData = new CDtDialogData (
				OwnerWindowInfo.OwnerWindow,
				null,
				null,
				dialogItem);

			#endregion  Set Dialog Data
			var dialog = CDtDialogHelper.CreateDialogBaseInstance (
				typeof (CDtCabinetFileOverwriteConfirmDialog),
				dialogData) as CDtCabinetFileOverwriteConfirmDialog;

			var resultForDialog = dialog.ShowDialog ();

			var isNoOverwrite = false;
			// IsChecked is nullable; a null state counts as unchecked.
			if (dialog.NoOverwriteCheckBox.IsChecked != null)
			{
				isNoOverwrite = dialog.NoOverwriteCheckBox.IsChecked.Value;
			}

			// Order matters: downloadVersionCaseDuplicated reads index 0 as the dialog result and
			// index 1 as the checkbox state.
			return new List<object> () { resultForDialog, isNoOverwrite };
		}

		#endregion イベント ハンドラ
	}
}
