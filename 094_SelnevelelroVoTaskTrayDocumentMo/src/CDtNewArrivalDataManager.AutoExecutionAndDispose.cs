/*
 * Keeps the new-arrival data manager's monitoring and auto-execution state in step with folder
 * settings, and shuts the manager down. A SEITON fax setting change is compared with the target's
 * current child paths and written into the target. It is then passed to the monitor target handler
 * manager; failed results stop monitoring of that folder, and all results are raised as an event.
 * Auto-execution helpers read item lists through a cabinet's protocol handler wrapper, find files
 * not yet tracked, and raise a PDF-conversion or print task event for a file. Disposal stops the
 * update thread, saves the monitored-files data and reports write failures.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Threading;
using System.Windows;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic.AutoExecutionTask;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.HotFolder.HotFolderManager;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionFilesManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.Common;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorFilesManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;
using Selnevel.elroVo.TaskTray.Utility;
using System.Collections.ObjectModel;

namespace Selnevel.elroVo.TaskTray.DocumentMonitor
{
	internal sealed partial class CDtNewArrivalDataManager : IDisposable
	{
		/// <summary>
		/// Applies i_updateMonitorTarget to io_monitorTarget and passes the change on to
		/// CDtMoniTargetHandlerManager. The outer catch logs and swallows any exception, including
		/// the ArgumentException from the null checks, so callers never see a failure. When nothing
		/// differs and i_changeDate is true, the method returns before touching the target. When
		/// i_changeDate is false, it still rewrites the target and calls the handler, with an empty
		/// removal list and no add or delete target.
		/// </summary>
		private void updateSeitonFaxSettingFolder(CDtMonitorTarget io_monitorTarget, CDtMonitorTarget i_updateMonitorTarget, bool i_changeDate)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(
					GetType().Name + "." + CIwLogger.GetMethodName(),
					null);

				if (io_monitorTarget == null)
				{
					throw new ArgumentException("io_monitorTarget is null.", "io_monitorTarget");
				}

				if (i_updateMonitorTarget == null)
				{
					throw new ArgumentException("i_updateMonitorTarget is null.", "i_updateMonitorTarget");
				}

				// SEITON FaxSetting Folder配下の"FaxSetting?"のパスを生成 
				var newSeitonFaxList = i_updateMonitorTarget.SeitonConfigData.CreateMonitorTargetList(i_updateMonitorTarget.FolderPath);

				// Collects old child paths missing from the new list. Only this list, not
				// addedSeitonFaxList, is passed to the handler manager.
				var removedSeitonFaxList = new System.Collections.ArrayList();

				// 追加リストを取得する為、元となるリストをコピー
				var addedSeitonFaxList = new System.Collections.ArrayList(newSeitonFaxList);

				// Only SEITONFolderChild targets are diffed; for any other type removedSeitonFaxList stays
				// empty and addedSeitonFaxList keeps every new path.
				if (io_monitorTarget.MonitorTargetType.Equals(DtMonitorTargetType.SeitonFax))
				{
					// Worked example: old list {A, B}, new list {B, C}. B is found, so it is taken
					// out of the added copy. A is not found, so it goes to removed. The result is
					// removed = {A} and added = {C}.
					foreach (string seitonFax in new System.Collections.ArrayList(io_monitorTarget.SeitonFaxTargetList))
					{
						bool isExists = false;
						foreach (string newSeitonFax in newSeitonFaxList)
						{
							if (seitonFax.Equals(newSeitonFax, StringComparison.OrdinalIgnoreCase))
							{
								isExists = true;
								break;
							}
						}

						if (isExists)
						{
							addedSeitonFaxList.Remove(seitonFax);
						}
						else
						{
							removedSeitonFaxList.Add(seitonFax);
						}
					}
				}

				// Three cases: same path and same type leaves both null. Same path with a changed
				// type adds the new target, and deletes the old one only if it was SeitonFax. A
				// changed path sets both. Both clones are taken before UpdateMember rewrites
				// io_monitorTarget.
				CDtMonitorTarget delFolder = null;
				CDtMonitorTarget addTarget = null;
				if (io_monitorTarget.FolderPath.Equals(i_updateMonitorTarget.FolderPath, StringComparison.OrdinalIgnoreCase))
				{
					if (io_monitorTarget.MonitorTargetType.Equals(i_updateMonitorTarget.MonitorTargetType))
					{
						CDtDefines.Logger.LogComment(CIwLogLevel.LL_RELEASE, "FolderPath and MonitorTargetType no change. FolderPath={0} MonitorTargetType={1}", i_updateMonitorTarget.FolderPath, i_updateMonitorTarget.MonitorTargetType);
					}
					else
					{
						CDtDefines.Logger.LogComment(CIwLogLevel.LL_RELEASE, "MonitorTargetType change. FolderPath={0} MonitorTargetType={1}", i_updateMonitorTarget.FolderPath, i_updateMonitorTarget.MonitorTargetType);

						addTarget = i_updateMonitorTarget.Clone();
						if (io_monitorTarget.MonitorTargetType.Equals(DtMonitorTargetType.SeitonFax))
						{
							delFolder = io_monitorTarget.Clone();
						}
					}
				}
				else
				{
					CDtDefines.Logger.LogComment(CIwLogLevel.LL_RELEASE, "MonitorTargetType change. FolderPath={0} MonitorTargetType={1}", i_updateMonitorTarget.FolderPath, i_updateMonitorTarget.MonitorTargetType);

					addTarget = i_updateMonitorTarget.Clone();
					delFolder = io_monitorTarget.Clone();
				}

				// addedSeitonFaxList is used only in this no-change test; additions reach the
				// handler through the new child list set on io_monitorTarget.
				if (removedSeitonFaxList.Count == 0 && addedSeitonFaxList.Count == 0
					&& addTarget == null && delFolder == null)
				{
					CDtDefines.Logger.LogComment(CIwLogLevel.LL_RELEASE, "SeitonFaxSettingFolder no change. FolderPath={0}", i_updateMonitorTarget.FolderPath);

					if (i_changeDate)
					{
						CDtDefines.Logger.LogComment(CIwLogLevel.LL_RELEASE, "SeitonFaxSettingFolder no update. FolderPath={0} ChangeDate={1}", i_updateMonitorTarget.FolderPath, i_changeDate);
						return;
					}
				}
				else
				{
					CDtDefines.Logger.LogComment(CIwLogLevel.LL_RELEASE, "SeitonFaxSettingFolder change. FolderPath={0}", i_updateMonitorTarget.FolderPath);
				}

				// The type is taken from SeitonConfigData rather than from
				// i_updateMonitorTarget.MonitorTargetType, and the child list becomes the freshly
				// built newSeitonFaxList.
				io_monitorTarget.UpdateMember(i_updateMonitorTarget.CabinetPath,
					i_updateMonitorTarget.FolderPath,
					i_updateMonitorTarget.SeitonConfigData.MonitorTargetType,
					newSeitonFaxList,
					i_updateMonitorTarget.SeitonConfigData);

				var resultList = new List<CDtUpdateTargetData>();
				// Results are handled in finally, so anything already added to resultList is
				// processed even if UpdateSeitonFaxTarget throws; that exception then reaches the
				// outer catch.
				try
				{
					CDtMoniTargetHandlerManager.Instance.UpdateSeitonFaxTarget(
						io_monitorTarget,
						removedSeitonFaxList,
						delFolder,
						addTarget,
						resultList);
				}
				finally
				{
					foreach (var result in resultList)
					{
						if (result.UpdateTargetStatus.Equals(DtUpdateTargetStatus.Failed))
						{
							// Each failed folder is stopped at once by passing a FolderRemoved
							// item to unsetFolderMonitoring.
							CDtNewArrivalUpdateQueueData data =
								new CDtNewArrivalUpdateQueueData(
									DtNewArrivalUpdateDataTypes.FolderRemoved,
									result.FolderPath);
							this.unsetFolderMonitoring(data);
						}
						else
						{
							CDtDefines.Logger.LogComment(CIwLogLevel.LL_RELEASE, "FolderPath={0} UpdateTargetStatus={1}", result.FolderPath, result.UpdateTargetStatus);
						}
					}

					if (UpdateSeitonFaxMonitorTarget != null
						&& resultList != null
						&& 0 < resultList.Count)
					{
						var arg = new CDtDocumentMonitorUpdateEventArgs();
						arg.DetailData = resultList;

						// Raised with a null sender; subscribers receive every result, failed ones
						// included.
						UpdateSeitonFaxMonitorTarget(null, arg);
					}
				}
			}
			catch (Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(
					GetType().Name + "." + CIwLogger.GetMethodName(),
					null);
			}
		}

        /// <summary>
        /// Looks up the auto-execution target for the file's parent folder; a file in a folder with
        /// no target raises nothing.
        /// </summary>
        private void notifyAutoExecutionTaskManager(CDtAutoExecutionFileItem i_fileItem)
        {
            var folderPath = CDtBrowserPathUtility.GetFolderPath(i_fileItem.Location, false);

            var autoExecutionTarget = CDtAutoExecutionFolderManager.Instance.GetAutoExecutionTarget(folderPath);

            if (autoExecutionTarget != null)
            {
                notifyAutoExecutionTaskManager(autoExecutionTarget, i_fileItem);
            }
        }

        private void notifyAutoExecutionTaskManager(CDtAutoExecutionTarget i_targetFolder, CDtAutoExecutionFileItem i_fileItem)
        {
            var cloudProtocolHandlerWrapper = getProtocolHandlerWrapper(i_targetFolder.CabinetPath);

            // First throws InvalidOperationException if the fresh listing no longer holds the
            // file's location, and nothing here catches it.
            var item = cloudProtocolHandlerWrapper.GetItemList(i_targetFolder.FolderPath).First(delegate(CDtItem a) { return a.Location.Equals(i_fileItem.Location, StringComparison.OrdinalIgnoreCase); });

            CDtNewArrivalAutoExecutionTaskArgs tmpTaskArgs = null;

            // Only ConvertPdf and Print carry settings for a task; any other type returns without
            // raising the event.
            if (i_targetFolder.AutoExecutionType.Equals(DtAutoExecutionType.ConvertPdf))
            {
                tmpTaskArgs = new CDtNewArrivalAutoExecutionTaskArgs(
                    item,
                    i_targetFolder.ConvertPdfSettings);
			}
            else if (i_targetFolder.AutoExecutionType.Equals(DtAutoExecutionType.Print))
            {
                tmpTaskArgs = new CDtNewArrivalAutoExecutionTaskArgs(
                    item,
                    i_targetFolder.PrintSettings);
            }
            else
            {
                return;
            }

            NewArrivalAutoExecutionTaskEventHandler?.Invoke(tmpTaskArgs);
        }

        /// <summary>
		/// ファイルリスト取得
		/// </summary>
		/// <param name="i_folderPath">フォルダパス</param>
		/// <returns>検索結果ファイルリスト</returns>
		private IEnumerable<string> getFileNameList(string i_folderPath)
        {
            // Returns null when no wrapper is found for the cabinet path. A folder with no
            // auto-execution target gets string.Empty as its cabinet path.
            System.Collections.Generic.IEnumerable<string> retVal = null;

            try
			{
				var protocolHandlerWrapper = getProtocolHandlerWrapper(getCabinetPathFromAutoExecutionTargetList(i_folderPath));

				if (protocolHandlerWrapper != null)
				{
					// GetItemList runs here, inside the try, but the folder filter and name
					// projection are deferred until the caller enumerates, outside this catch.
					retVal = from a in protocolHandlerWrapper.GetItemList(i_folderPath)
                             where !a.FileType.Equals(DtItemType.FOLDER)
                             select a.FileLeafName;
                }
			}
			catch (Exception ex)
			{
				// This is an exact type check: only OutOfMemoryException itself is rethrown, and
				// any other type, derived ones included, makes the method return null.
				if (ex.GetType().Equals(typeof(OutOfMemoryException)))
				{
					throw;
				}

				retVal = null;
			}

            return retVal;
        }

        /// <summary>
		/// IWBrowserから最新の取得結果ファイルリストを取得する処理
		/// </summary>
		/// <param name="i_cabinetPath">目的のキャビネットパス</param>
		/// <param name="i_folderPath">目的のフォルダパス</param>
		/// <returns>取得結果ファイルリスト</returns>
		private IList<CDtAutoExecutionFileItem> getNewFilesInBrowser(string i_cabinetPath, string i_folderPath)
        {
            // Returns only non-folder items whose Location, ignoring case, is not among the files
            // CDtAutoExecutionFilesManager holds for the folder; a null wrapper gives an empty
            // list. Example: tracked {x\a.pdf}, listing {X\A.PDF, x\b.pdf, a subfolder} yields
            // only x\b.pdf.
            var addFileList = new List<CDtAutoExecutionFileItem>();

            var protocolHandlerWrapper = getProtocolHandlerWrapper(i_cabinetPath);

            if (protocolHandlerWrapper != null)
            {
                CDtAutoExecutionFileItem file = null;

				var reloadFilesInfoList = protocolHandlerWrapper.GetItemList(i_folderPath);

                var preloadFilesInfoList = CDtAutoExecutionFilesManager.Instance.GetAllFiles(i_folderPath);

                foreach (var reloadInfo in reloadFilesInfoList)
                {
                    var isNewFile = !preloadFilesInfoList.Any(a => a.Location.Equals(reloadInfo.Location, StringComparison.OrdinalIgnoreCase));

					if (!DtItemType.FOLDER.Equals(reloadInfo.FileType))
					{
						if (isNewFile)
						{
							// New items start as NotExecuted with an empty result; this method
							// only returns them and does not register them with the files manager.
							file = getAutoExecutionFileItem(
								reloadInfo.FileLeafName,
								reloadInfo.Location,
								DtAutoExecutionTaskStatus.NotExecuted,
								new CDtAutoExecutionResult());

							addFileList.Add(file);
						}
					}
				}
			}

			return addFileList;
        }

        /// <summary>
		/// 指定されたフォルダパスの監視タイプをUpdateする
		/// </summary>
		/// <param name="i_isEnable">監視するか否か</param>
		/// <param name="i_autoExecutionFolderPath">自動実行フォルダパス</param>
		/// <param name="i_cabinetPath">キャビネットパス</param>
		public static void UpdateAutoExecutionWatchEvent(bool i_isEnable, string i_autoExecutionFolderPath, string i_cabinetPath)
        {
            // Exceptions from adding or removing the watcher are not caught and reach the caller;
            // the finally block only logs.
            var methodName = "CDtNewArrivalDataManager." + CIwLogger.GetMethodName();

            try
			{
				CDtDefines.Logger.LogFunctionStart(
					methodName,
					"Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
					i_isEnable,
					i_autoExecutionFolderPath,
					i_cabinetPath);

                if (i_isEnable)
                {
                    addAutoExecutionSystemWatcher(i_cabinetPath, i_autoExecutionFolderPath);
				}
				else
				{
					removeAutoExecutionSystemWatcher(i_cabinetPath, i_autoExecutionFolderPath);
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionStart(
					methodName,
					null);
			}
		}

        /// <summary>
		/// CabinetPathをAutoExecutionTargetListから取得する
		/// </summary>
		/// <param name="i_folderPath">フォルダパス</param>
		/// <returns>キャビネットパス</returns>
		private static string getCabinetPathFromAutoExecutionTargetList(string i_folderPath)
        {
            // The first target whose FolderPath matches, ignoring case, wins; no match gives
            // string.Empty, never null.
            var autoExecutionTargets = CDtAutoExecutionFolderManager.Instance.TargetList;

			return autoExecutionTargets.TargetList.FirstOrDefault(delegate(CDtAutoExecutionTarget a) { return a.FolderPath.Equals(i_folderPath, StringComparison.OrdinalIgnoreCase); })?.CabinetPath ?? string.Empty;
        }

        /// <summary>
        /// Runs the managed-cleanup path, then tells the GC not to finalize this object.
        /// </summary>
        public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

        /// <summary>
        /// Stops the update thread, then saves the monitored-files data in finally. The save runs
        /// even if the thread wait gives up or i_disposing is false.
        /// </summary>
        void Dispose(bool i_disposing)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    GetType().Name + "." + CIwLogger.GetMethodName(),
                    null);

                if (i_disposing)
                {
                    // Pending queue items are dropped rather than processed before the thread is
                    // stopped.
                    m_dataQueue.Clear();

                    m_disposing = true;

                    lock (this)
                    {
                        if (m_thread != null)
                        {
                            // Signals the event before polling, since the worker thread may be
                            // blocked on it.
                            m_wakeUpEvent.Set();

                            int retryCount = 0;
                            // Polls every 100 ms and checks the count after each sleep, so at most
                            // RETRY_MAX_COUNT + 1 sleeps happen before giving up.
                            while (this.IsAliveUpdateNewArrivalDataThread)
                            {
                                Thread.Sleep(100);
                                if (retryCount >= RETRY_MAX_COUNT)
                                {
                                    // Giving up leaves m_wakeUpEvent open and m_thread set; the
                                    // finally block below still saves.
                                    return;
                                }
                                else
                                {
                                    retryCount++;
                                }
                            }

                            // The event is closed only once the thread is no longer alive.
                            m_wakeUpEvent.Close();

                            m_thread = null;
                        }
                    }
                }
            }
            finally
            {
                // m_disposing is cleared while saving and set to true afterwards, whatever its
                // value on entry.
                m_disposing = false;

                try
                {
                    CDtMoniFilesManager.Instance.Save();

                    // The show-message flag is cleared only after a save that reports no write
                    // access failure.
                    if (!CDtMoniFilesManager.Instance.IsWriteAccessFailed)
                    {
                        m_isShowXMLWriteAccessFailedMessage = false;
                    }
                }
                catch (CDtXmlLoadFailedException ex)
                {
                    // Only these four exception types are handled, each by logging and showing the
                    // message with false; any other exception from Save escapes Dispose.
                    CDtDefines.Logger.LogErrorException(ex);

                    this.showXMLWriteAccessFailedMessage(false);
                }
                catch (CDtMonitorTargetException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);

                    this.showXMLWriteAccessFailedMessage(false);
                }
                catch (CDtInvalidMonitorPathException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);

                    this.showXMLWriteAccessFailedMessage(false);
                }
                catch (ArgumentException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);

                    this.showXMLWriteAccessFailedMessage(false);
                }

                m_disposing = true;

                CDtDefines.Logger.LogLocalFunctionEnd(
                    GetType().Name + "." + CIwLogger.GetMethodName(),
                    null);
            }
        }
    }
	/// <summary>
	/// A named collection type for new-arrival data items that raises change notifications; it adds
	/// no members of its own.
	/// </summary>
	internal class CDtNewArrivalDataObservableCollection : ObservableCollection<IDtNewArrivalData>
    {
    }
}
