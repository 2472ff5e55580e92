/*
 * Builds the file list for the checkout folder on a background worker and reports it to the
 * navigation view. The constructor stores an optional target folder and marks the worker as a
 * list-get worker. Execute runs the base setup, attaches this class's progress and work handlers,
 * and then starts the worker. GetItemList reads the checkout management list, reconciles it with
 * the folders on disk through updateCheckoutMgnFile, and turns each remaining entry into a
 * checkout folder item. It then reports progress so that the navigation file list is refreshed.
 * The completion handler turns the result into a cancel result when needed and shows an error or
 * overflow message.
 */
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Reflection;
using System.IO;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
	/// <summary>
	/// This class provides the method to execute acquire check out folder file list.
	/// </summary>
	public class CDtCheckoutFolderFileListGetCommand : CDtListGetCommandBase
	{

		#region Variable

		/// <summary>
		/// Hold the target folder item of the list acquisition.
		/// </summary>
		private CDtFolderItemWrapper m_folderItemWrapper = null;

		#endregion

		#region Constructor

		/// <summary>
		/// Instantiate the CDtCheckoutFolderFileListGetCommand class.
		/// </summary>
		/// <param name="i_logicViewModel">The LogicViewModel that managed all arguments.</param>
		/// <param name="i_commandParameter">The CommandParameter that should analyze at execute command.</param>
		/// <param name="i_selectedNavigationTreeItem">The NavigationItem that select by user.</param>
		/// <param name="i_folderItemWrapper">Target Folder Item. If it is not designated, select target dynamically.</param>
		public CDtCheckoutFolderFileListGetCommand(
			CDtLogicViewModel i_logicViewModel,
			CDtCommandParameter i_commandParameter,
			CDtTreeItemViewModel i_selectedNavigationTreeItem,
			CDtFolderItemWrapper  i_folderItemWrapper)
			: base(i_logicViewModel, i_commandParameter, i_selectedNavigationTreeItem)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
				// May be null, as when the command is built without a target; EqualListGetTarget
				// compares against this value as it is.
				this.m_folderItemWrapper = i_folderItemWrapper;
				this.WorkerProcessType = DtWorkerProcessType.ListGet;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		#endregion
		#region Method

		/// <summary>
		/// Execute command.
		/// </summary>
		public override void Execute()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

				// execute base executor
				base.Execute();

				// Assiciate the ListGetWorker event.
				this.Worker.ProgressChanged += new ProgressChangedEventHandler(this.ListGetWorkerProgressChangedEventHandler);

				// @Override Worker.DoWork
				this.Worker.DoWork += new DoWorkEventHandler(this.DoGetItemListWorkEventHandler);

				// Both handlers are attached before the worker starts, so the first progress
				// report and the work itself reach this class's code.
				this.Worker.RunWorkerAsync();
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// Checking whether i_viewItemInfo is EqualListGetTarget.
		/// </summary>
		/// <param name="i_viewItemInfo">Target of checking.</param>
		/// <returns>(true:EqualListGetTarget)</returns>
		public override bool EqualListGetTarget(IDtViewItemInfo i_viewItemInfo)
		{
			Boolean result = false;

			// A null item never matches; any other item decides the match itself through
			// EqualsItem against the stored folder.
			if (i_viewItemInfo != null)
			{
				result = i_viewItemInfo.EqualsItem(this.m_folderItemWrapper);
			}
			return result;
		}

		/// <summary>
		/// Corect Execution Result From Operation Cancel.
		/// </summary>
		/// <param name="e">Operation Result Data.</param>
		public override void CorrectToCancelResult(RunWorkerCompletedEventArgs e)
		{
			// Validate arguments
			if(e == null)
			{
				return;
			}

			CDtResultData result = e.Result as CDtResultData;
			if(result == null)
			{
				return;
			}

			// The result is rewritten only when the command was canceled and the worker did not
			// already end with Cancel. For example, a canceled command whose worker returned Error
			// has its result rewritten by SetCommandCanceledResultData, and the old and new values
			// are logged.
			if (this.IsActionCommandCanceled)
			{
				if (!(DtResultType.Cancel.Equals(result.Result)))
				{
					DtResultType oldResult = result.Result;
					CDtCabinetUtility.SetCommandCanceledResultData(result);

					CDtDefines.Logger.LogComment(1u,
						MethodBase.GetCurrentMethod().DeclaringType.Name +
						" execution result is changed from [{0}] to [{1}] by {2}",
						oldResult, result.Result,
						MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
						MethodBase.GetCurrentMethod().Name);
				}
			}
		}

		/// <summary>
		/// Handles the ListGetWorker ProgressChanged event.
		/// </summary>
		/// <param name="sender">The event source object.</param>
		/// <param name="e">Event argument.</param>
		protected override void ListGetWorkerProgressChangedEventHandler(object sender, ProgressChangedEventArgs e)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
				// Runs on each ReportProgress call; GetItemList makes one such call after the list
				// has been stored.
				this.UpdateNaviFileListObservableCollection(this.NavigationTreeItem, true);
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// Handles the ListGetWorker RunWorkerCompleted event.
		/// </summary>
		/// <param name="sender">The event source object.</param>
		/// <param name="e">Event argument.</param>
		protected override void ListGetCompletedEventHandler(
			object sender, RunWorkerCompletedEventArgs e)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

				//---------------------------
				// Validate argument
				//---------------------------
				if (e == null)
				{
					e = CDtBrowserUtility.ValidateArgument<RunWorkerCompletedEventArgs>(e, "e");
				}

				//---------------------------
				// Changed to cancel end if needed
				//---------------------------
				this.CorrectToCancelResult(e);

				CDtResultData resultData = e.Result as CDtResultData;

				//---------------------------
				// Check OperationCancel
				//---------------------------
				if (DtResultType.Cancel.Equals(resultData.Result))
				{
					// A canceled list shows no message, but the finally block still refreshes the
					// detail search pane.
					return;
				}

				//---------------------------
				// Error MessageBox
				//---------------------------
				if (DtResultType.Error.Equals(resultData.Result))
				{
					// The error message box is owned by the command's owner window, and the early
					// return skips the overflow message.
					CDtBrowserMessageBoxHelper.ShowMessageBox(
						this.OwnerWindowInfo.OwnerWindow, resultData.ErrorMessageData);
					return;
				}

				// replace to common method.
				CDtMessageDataCommon.ShowFileListViewOverflowMessage(resultData, this.OwnerWindowInfo, this.NavigationTreeItem);
			}
			finally
			{
				// Runs on every path, including cancel, error and exceptions, so the detail search
				// pane always reflects the current navigation item.
				this.UpdateDetailSearchPaneControl(this.NavigationTreeItem);
				CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		#endregion

		#region Private Method

		/// <summary>
		/// Acquire the check out folder file list.
		/// </summary>
		/// <returns>It is a result of file list acquisition.</returns>
		protected override CDtResultData GetItemList()
		{
			// The result is created before the try block so the final log and the return can
			// always use it; updateCheckoutMgnFile may store the management-file write result in
			// it.
			CDtResultData result = new CDtResultData();
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
				// get cabinetfile wapper collection
				Collection<DtFileItemBind> bindList = updateCheckoutMgnFile(CDtAutoCheckInUtility.ReadCheckoutMgnFile(), result);
				Collection<IDtViewItemInfo> viewItemInfoList = new Collection<IDtViewItemInfo>();
				// All three thumbnail sizes are switched off before any items are built for the
				// checkout list.
				this.ThumbnailsRequest.Thumbnails_L = false;
				this.ThumbnailsRequest.Thumbnails_M = false;
				this.ThumbnailsRequest.Thumbnails_S = false;

				// Entries with a location are looked up as cabinet items. An entry with an empty
				// location and a null path is skipped, and so is a located entry whose root exists
				// but has no root folder tree item.
				foreach (DtFileItemBind fib in bindList)
				{
					if (!string.IsNullOrEmpty(fib.Location))
					{
						//ローケーションを持つものはまずデータベースを見に行く
						IDtRootItemInfo ridi = CDtCabinetGetListCommon.GetRootItemData(fib.CabinetId, fib.Location, this.LogicViewModel);
						// No root item data means the entry is built from its local path alone.
						if (ridi == null)
						{
							//データベースがない場合はDRへの参照ファイル
							CDtFileItem fi = CDtCommonDataUtility.CreateFileItem(fib.Path);
							String fileName = Path.GetFileName(fib.Path);
							fi.FileLeafName = fileName;
							fi.BasicProperties.Add(new CDtItemProperty("Selnevel.elroVo.FileLeafName", typeof(String), fileName, "FileLeafName"));
							CDtCheckoutFolderItem ci = CDtCheckoutFolderItem.CreateInstance(fi, fib.Path);
							// Only entries whose path passed the File.Exists check in
							// updateCheckoutMgnFile reach this point; a file deleted in between
							// makes FileInfo.Length throw.
							ci.FSModified = File.GetLastWriteTime(fib.Path);
							ci.FSFileSize = new FileInfo(fib.Path).Length;
							ci.OriginalLocation = fib.Location;
							ci.FileDirectReference = fib.FileDirectReference;
							ci.CheckinManagement = fib.CheckinManagement;
							ci.UndoCheckoutManagement = fib.UndoCheckoutManagement;
							ci.UpdateData(ci);
							viewItemInfoList.Add(ci);
						}
						else if (CDtCabinetGetListCommon.GetRootFolderTreeItem(ridi.Address, this.LogicViewModel, false) != null)
						{
							//データベースがある場合はWEBへの参照ファイル
							CDtFileItem fi = CDtCommonDataUtility.CreateFileItem(fib.Location);
							// The file item is created from the location, but the leaf name,
							// timestamps and size still come from the local copy at fib.Path.
							String fileName = Path.GetFileName(fib.Path);
							fi.FileLeafName = fileName;
							fi.BasicProperties.Add(new CDtItemProperty("Selnevel.elroVo.FileLeafName", typeof(String), fileName, "FileLeafName"));
							CDtCheckoutFolderItem ci = CDtCheckoutFolderItem.CreateInstance(fi, fib.Path);
							ci.FSModified = File.GetLastWriteTime(fib.Path);
							ci.FSFileSize = new FileInfo(fib.Path).Length;
							ci.OriginalLocation = fib.Location;
							ci.FileDirectReference = fib.FileDirectReference;
							ci.CheckinManagement = fib.CheckinManagement;
							ci.UndoCheckoutManagement = fib.UndoCheckoutManagement;
							ci.UpdateData(ci);
							viewItemInfoList.Add(ci);
						}
					}
					else if (fib.Path != null)
					{
						// Entries added by updateCheckoutMgnFile for untracked files have an empty
						// location, so they take this branch.
						CDtFileItem fi = CDtCommonDataUtility.CreateFileItem(fib.Path);
						String fileName = Path.GetFileName(fib.Path);
						fi.FileLeafName = fileName;
						fi.BasicProperties.Add(new CDtItemProperty("Selnevel.elroVo.FileLeafName", typeof(String), fileName, "FileLeafName"));
						CDtCheckoutFolderItem ci = CDtCheckoutFolderItem.CreateInstance(fi, fib.Path);
						ci.FSModified = File.GetLastWriteTime(fib.Path);
						ci.FSFileSize = new FileInfo(fib.Path).Length;
						ci.OriginalLocation = fib.Location;
						ci.FileDirectReference = fib.FileDirectReference;
						ci.CheckinManagement = fib.CheckinManagement;
						ci.UndoCheckoutManagement = fib.UndoCheckoutManagement;
						ci.UpdateData(ci);
						viewItemInfoList.Add(ci);
					}
				}
				CDtDefines.Logger.LogComment(15u, "CheckoutFolderFileListGet:FileCount = {0} at {1}", viewItemInfoList.Count, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
				this.ViewItemInfoList.UpdateSubFolderFileInfos(null, viewItemInfoList, result);

				// Fires ListGetWorkerProgressChangedEventHandler, which pushes the stored list to
				// the navigation file list.
				this.Worker.ReportProgress(0);
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", result.Result);
			}
			return result;
		}


		/// <summary>
		/// Changes the given collection in place and returns the same instance. Entries whose file
		/// is gone are dropped, and empty subfolders are deleted together with the entries under
		/// them. Unlocked, non-hidden files not yet listed are added, and the management file is
		/// rewritten only if something changed.
		/// </summary>
		private static Collection<DtFileItemBind> updateCheckoutMgnFile(Collection<DtFileItemBind> i_bindList, CDtResultData io_resultData)
		{
			string checkoutFolder = CDtCheckoutFolderConstants.GetCheckoutFolderPath();
			// Without a checkout folder, the list is returned unchanged and nothing is written.
			if (!CDtCheckoutFolderConstants.ExistsCheckoutFolder())
			{
				return i_bindList;
			}
			// Only immediate subfolders are scanned; files lying directly in the checkout folder
			// are never added.
			String[] directoyList = Directory.GetDirectories(checkoutFolder);
			bool needUpdateConfig = false;

			int ii = 0;
			DtFileItemBind fib;
			// An index loop is used because removing inside a foreach would break the enumerator;
			// ii advances only when an entry is kept. For example, with [missing, present],
			// RemoveAt(0) shifts the present entry to index 0, which is checked next.
			while (ii < i_bindList.Count)
			{
				fib = i_bindList[ii];
				if (!File.Exists(fib.Path))
				{
					i_bindList.RemoveAt(ii);
					needUpdateConfig = true;
				}
				else
				{
					ii++;
				}
			}

			foreach (String directory in directoyList)
			{
				// The read-only folder is skipped using a case-insensitive comparison.
				if ((File.GetAttributes(directory) & FileAttributes.Directory) == FileAttributes.Directory &&
					!directory.Equals(CDtAutoCheckInUtility.ReadOnlyFolder, StringComparison.OrdinalIgnoreCase))
				{
					String[] fileList = Directory.GetFiles(directory);
					if (fileList.Length == 0)
					{
						//以下のリストからの削除処理がされるときはキャビネットのシリアライズファイルがあった場合
						ii = 0;
						while (ii < i_bindList.Count)
						{
							fib = i_bindList[ii];
							// The separator is appended so that the folder C:\co\a does not match
							// C:\co\ab\x.txt.
							if (fib.Path.StartsWith(directory + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
							{
								i_bindList.RemoveAt(ii);
								needUpdateConfig = true;
							}
							else
							{
								ii++;
							}
						}

						//キャビネットを含めてファイルが無い場合は空フォルダを削除
						File.SetAttributes(directory, FileAttributes.Normal);
						// The attributes are reset first so that a read-only attribute does not
						// block the delete. The non-recursive delete fails with an IOException if
						// the folder is not empty, and only that exception is caught and logged.
						try
						{
							CDtDefines.Logger.LogComment(15u, "DeleteDirectory:{0} at {1}", directory, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
							Directory.Delete(directory);
						}
						catch (IOException ioex)
						{
							CDtDefines.Logger.LogErrorException(ioex);
						}
					}

					// For an empty folder this loop does nothing.
					foreach (String file in fileList)
					{
						// Files that IsLock reports as locked, or that are marked hidden, are
						// neither matched nor added.
						if (!CDtBrowserCheckUtility.IsLock(file) && (File.GetAttributes(file) & FileAttributes.Hidden) != FileAttributes.Hidden)
						{
							bool find = false;
							foreach (DtFileItemBind fileItemBind in i_bindList)
							{
								// Paths are compared case-insensitively with a linear scan of the
								// whole list for each file.
								if (file.Equals(fileItemBind.Path, StringComparison.OrdinalIgnoreCase))
								{
									find = true;
									break;
								}
							}
							if (!find)
							{
								FileInfo fi = new FileInfo(file);
								// New entries are direct references with no cabinet or location
								// and with both management flags off; Dltime takes the file's last
								// write time.
								DtFileItemBind newBind = new DtFileItemBind()
								{
									CabinetId = String.Empty,
									Path = file,
									Location = String.Empty,
									Dltime = fi.LastWriteTime,
									FileDirectReference = true,
									CheckinManagement = false,
									UndoCheckoutManagement = false,
								};
								i_bindList.Add(newBind);
								needUpdateConfig = true;
							}
						}
					}
				}
			}
			if (needUpdateConfig)
			{

				// The write result from WriteCheckoutMgnFile becomes the result data that
				// GetItemList returns.
				io_resultData.SetResultData(CDtAutoCheckInUtility.WriteCheckoutMgnFile(i_bindList));
			}
			return i_bindList;
		}
		#endregion
	}
}
