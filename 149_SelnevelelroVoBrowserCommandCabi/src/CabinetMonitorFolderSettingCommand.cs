using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.Common;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
	/// <summary>
	/// 監視フォルダ設定コマンドビジネスワーカークラスです。
	/// </summary>
	/// <remarks>
	/// 監視フォルダ設定コマンドビジネスワーカークラスです。
	/// </remarks>
	public class CDtMonitorFolderSettingBusinessWorker : CDtCabinetBusinessWorkerBase
	{
		#region フィールド

		/// <summary>
		/// ビジネスロジック指示で表示する監視フォルダ設定画面
		/// </summary>
		private CDtMonitorTargetListDialog m_settingDialog;

		/// <summary>
		/// 監視フォルダメイン処理実行スレッド
		/// </summary>
		private BackgroundWorker m_worker;

		/// <summary>
		/// 監視フォルダメイン処理の実行オブジェクト
		/// </summary>
		private CDtFolderMonitorExecutor m_folderMonitorExecutor;

		#endregion

		#region デリゲート

		/// <summary>
		/// 監視フォルダ設定画面表示デリゲート
		/// </summary>
		/// <param name="i_targetList">監視対象リスト</param>
		/// <returns>ビジネスワーカー結果データ</returns>
		private delegate CDtResultData ShowMonitorFolderSettingDelegate(IList<CDtMonitorTargetListDialogData> i_targetList);

		#endregion

		#region コンストラクタ

		/// <summary>
		/// CDtMonitorFolderSettingBusinessWorkerクラスのコンストラクタです。
		/// </summary>
		public CDtMonitorFolderSettingBusinessWorker()
		{

			try
			{
				CDtDefines.Logger.LogFunctionStart(
					GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(".ctor"));
				// Attaching here puts the dialog flow on DoWork before anything can start this
				// worker.
				DoWork += doMonitorFolderSettingWorkerEventHandler;
            }
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(
					GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(".ctor"));
			}
		}

		#endregion

		#region メソッド

		/// <summary>
		/// ビジネスロジック処理の実行を行い、監視フォルダ設定画面を表示します。
		/// </summary>
		/// <param name="sender">イベントハンドラー</param>
		/// <param name="e">引数</param>
		private void doMonitorFolderSettingWorkerEventHandler(object sender, DoWorkEventArgs e)
		{
			// Starts as an empty result so the finally block always has something to store in
			// e.Result, including when a setting exception is caught before the dialog opens.
			CDtResultData resultData = new CDtResultData();

			try
			{
				CDtDefines.Logger.LogFunctionStart(
					GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(nameof(doMonitorFolderSettingWorkerEventHandler)));

				IList<CDtMonitorTargetListDialogData> targetList = new List<CDtMonitorTargetListDialogData>();
				// Copies each stored target into a dialog row in the manager's order. The row type
				// comes from asking the manager for the type of that cabinet and folder pair and
				// converting it, not from target.MonitorTargetType.
				foreach(CDtMonitorTarget target in CDtMoniTargetHandlerManager.Instance.TargetList.SettingList)
				{
					DtMonitorTargetDialogDataType type = CDtFolderMonitorExecutor.ConvertDtMonitorTargetDialogDataType(CDtMoniTargetHandlerManager.Instance.GetMonitorTargetType(target.CabinetPath, target.FolderPath));
                    CDtMonitorTargetListDialogData monitorData = new CDtMonitorTargetListDialogData(target.FolderPath, target.CabinetPath, type);
                    targetList.Add(monitorData);
                }

				// デリゲートとしてローカルメソッドを登録
				ShowMonitorFolderSettingDelegate showMonitorFolderSettingDelegate = showMonitorFolderSetting;

				// The returned object is cast with as, so anything other than a CDtResultData
				// becomes null. That object is the dialog's result, which exists only after the
				// dialog has closed.
				resultData = LogicViewModel.Agent.Invoke(
					showMonitorFolderSettingDelegate, targetList) as CDtResultData;
			}
			catch(CDtMonitorTargetSettingException ex)
			{
				// Only setting exceptions become an Error result with error code 001 here; any
				// other exception type leaves this handler unhandled.
				resultData.Result = DtResultType.Error;
				CDtDefines.Logger.LogErrorException(ex);
				CDtMessageData msgData = CDtMessageDataCommon.CreateBrowserMessageData(
					ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
				CDtBrowserMessageBoxHelper.ShowMessageBox(OwnerWindowInfo, msgData);
			}
			finally
			{
				e.Result = resultData;
				CDtDefines.Logger.LogLocalFunctionEnd(
					GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(nameof(doMonitorFolderSettingWorkerEventHandler)), "Result = {0}", resultData.Result);
			}
		}

		/// <summary>
		/// 監視フォルダ設定画面を表示します。
		/// </summary>
		/// <param name="i_targetList">監視対象リスト</param>
		/// <returns>ビジネスワーカー結果データ</returns>
		private CDtResultData showMonitorFolderSetting(IList<CDtMonitorTargetListDialogData> i_targetList)
		{
			CDtResultData resultData = new CDtResultData();

			try
			{
				CDtDefines.Logger.LogFunctionStart(
					GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(nameof(showMonitorFolderSetting)));

				// Success is the default. Any dialog result other than OK turns it into Cancel, so
				// every non-OK way of closing counts as Cancel.
				resultData.Result = DtResultType.Success;

				// The lambda reads RemainTargetCount each time it is called, so the dialog gets
				// the current remaining count after targets change, not a value fixed at opening.
				GetRemainMonitorTargetCountDelegate getRemainMonitorTargetCountDelegate = () =>
				{
					return CDtMonitorTargetCountManager.Instance.RemainTargetCount;
				};

				// The dialog data carries these only as an untyped array, so the index is the only
				// thing that identifies each entry: rows, remaining-count callback, manager
				// maximum, then the list-button, refresh/close and export callbacks.
				object[] args = new object[6];
				args[0] = i_targetList;
				args[1] = getRemainMonitorTargetCountDelegate;
				args[2] = CDtMoniTargetHandlerManager.Instance.MaximumSeitonFaxMonitorTargets;
				args[3] = new DoMonitorTargetListButtonDelegate(doMonitorTargetListButton);
				args[4] = new UpdataCloseMonitorTargetListDelegate(updataCloseMonitorTargetList);
				args[5] = new ExportMonitorTargetListDelegate(exportMonitorTargetList);

				CDtDialogData dialogData = new CDtDialogData(LogicViewModel.Agent.OwnerWindow, null, null, args);
				// Kept in m_settingDialog because every callback passed above uses it as the
				// message owner and as the source of the edited rows while the dialog is open.
				m_settingDialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtMonitorTargetListDialog), dialogData) as CDtMonitorTargetListDialog;
				if(!m_settingDialog.ShowDialog().Equals(DtBrowserDialogResult.OK))
				{
					resultData.Result = DtResultType.Cancel;
				}

				return resultData;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(
					GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(nameof(showMonitorFolderSetting)));
			}
		}

		/// <summary>
		/// 開くボタン、登録ボタン、更新ボタンが押下されたとき
		/// </summary>
		/// <param name="i_monitorTargetSelectData">監視対象選択情報</param>
		/// <param name="i_buttonType">ボタン種別</param>
		/// <param name="i_commonDialogSelectLibraryPath">ドキュメントキャビネット選択パス</param>
		/// <param name="i_commonDialogSelectCabinetPath">ドキュメントキャビネット選択パス</param>
		/// <param name="i_commonDialogSelectViewItemInfo">ドキュメントキャビネット選択内容情報</param>
		private void doMonitorTargetListButton(
			CDtMonitorTargetListDialogData i_monitorTargetSelectData,
			CDtMonitorTargetListDialog.DtMonitorTargetListButtonType i_buttonType,
			string i_commonDialogSelectLibraryPath,
			string i_commonDialogSelectCabinetPath,
			IDtViewItemInfo i_commonDialogSelectViewItemInfo)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(
					GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(nameof(doMonitorTargetListButton)));

				// 監視対象リストはユーザーが編集したため、最新状態でリストを読み込み直して比較しなおして手元にあるリストと違っていたら、最新を表示しに行き、その旨を伝えて終了
				if(!checkMonitorTargetList())
				{
					CDtMessageData messageData = CDtMessageBoxHelper.GetMessageData(
						"MG_NTF_0018", CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
					CDtBrowserMessageBoxHelper.ShowMessageBox(m_settingDialog, messageData);

					// Marks the dialog as holding a stale list. Only this button path sets the
					// flag; the refresh and export callbacks just show the notice.
					m_settingDialog.IsSettingListChanged = true;

					return;
				}

				// The executor receives the agent and an owner-info object built from the dialog,
				// not from the main window.
				CDtUIAgent agent = CDtCabinetGetListCommon.GetAgentFromCommandParm(LogicViewModel, CommandParameter);
				CDtBrowserDialogOwnerWindowInfo browserInfo = new CDtBrowserDialogOwnerWindowInfo(m_settingDialog);
				// Each button type selects a different executor constructor. Add takes only the
				// common-dialog selection. Edit takes that selection plus the selected row's
				// cabinet, folder and wrapped folder item. Delete takes only the selected row. Any
				// other type leaves m_folderMonitorExecutor unchanged.
				if(CDtMonitorTargetListDialog.DtMonitorTargetListButtonType.Add.Equals(i_buttonType))
				{
					m_folderMonitorExecutor = new CDtFolderMonitorExecutor(
						i_commonDialogSelectLibraryPath,
						i_commonDialogSelectCabinetPath,
						i_commonDialogSelectViewItemInfo,
						DtFolderMonitorExecutorSettingType.Add,
						DtFolderMonitorExecutorTriggerType.Dialog,
                        LogicViewModel,
                        agent,
                        browserInfo);
				}
				else if(CDtMonitorTargetListDialog.DtMonitorTargetListButtonType.Edit.Equals(i_buttonType))
				{
					m_folderMonitorExecutor = new CDtFolderMonitorExecutor(
						i_commonDialogSelectLibraryPath,
						i_commonDialogSelectCabinetPath,
						i_commonDialogSelectViewItemInfo,
						i_monitorTargetSelectData.CabinetPath,
						i_monitorTargetSelectData.FolderPath,
						CDtFolderItemWrapper.CreateInstance(CDtCommonDataUtility.CreateFolderItem(i_monitorTargetSelectData.FolderPath)),
						DtFolderMonitorExecutorSettingType.Mod,
						DtFolderMonitorExecutorTriggerType.Dialog,
                        LogicViewModel,
                        agent,
                        browserInfo);
				}
				else if(CDtMonitorTargetListDialog.DtMonitorTargetListButtonType.Delete.Equals(i_buttonType))
				{
					m_folderMonitorExecutor = new CDtFolderMonitorExecutor(
						i_monitorTargetSelectData.CabinetPath,
						i_monitorTargetSelectData.FolderPath,
						CDtFolderItemWrapper.CreateInstance(CDtCommonDataUtility.CreateFolderItem(i_monitorTargetSelectData.FolderPath)),
						DtFolderMonitorExecutorSettingType.Remove,
						DtFolderMonitorExecutorTriggerType.Dialog,
                        LogicViewModel,
                        agent,
                        browserInfo);
				}

				// The dialog is disabled before the worker starts so a second press cannot replace
				// m_folderMonitorExecutor while it runs; the completion handler re-enables it. A
				// new worker is made per press, with both handlers attached before RunWorkerAsync.
				m_settingDialog.UpdateDialogEnable(false);
				m_worker = new BackgroundWorker();
				m_worker.DoWork += doMonitorTargetListButtonWorkerEventHandler;
				m_worker.RunWorkerCompleted += doMonitorTargetListButtonWorkerCompletedEventHandler;
				m_worker.RunWorkerAsync();
			}
			catch(CDtMonitorTargetSettingException ex)
			{
				// Setting exceptions map to error code 021 and any other exception to 031. Both
				// are shown over the dialog.
				CDtDefines.Logger.LogErrorException(ex);
				CDtMessageData msgData = CDtMessageDataCommon.CreateBrowserMessageData(
					ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("021"));
				CDtBrowserMessageBoxHelper.ShowMessageBox(m_settingDialog, msgData);
			}
			catch(Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				CDtMessageData msgData = CDtMessageDataCommon.CreateBrowserMessageData(
					ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("031"));
				CDtBrowserMessageBoxHelper.ShowMessageBox(m_settingDialog, msgData);
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(
					GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(nameof(doMonitorTargetListButton)));
			}
		}

		/// <summary>
		/// 処理中のスレッドを実行します。
		/// </summary>
		/// <param name="sender">イベントハンドラー</param>
		/// <param name="e">イベントの引数が格納されたEventArgs</param>
		private void doMonitorTargetListButtonWorkerEventHandler(object sender, DoWorkEventArgs e)
		{
			// resultData stays null until Execute has returned, so when Execute throws the catch
			// creates a fresh result. The error travels back through e.Result with code 081
			// instead of being thrown.
			CDtResultData resultData = null;

			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(
					GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(nameof(doMonitorTargetListButtonWorkerEventHandler)));

				// Runs on the worker's thread. The completion handler later reads
				// FolderMonitorResultList from the same field.
				m_folderMonitorExecutor.Execute();
				resultData = m_folderMonitorExecutor.ResultData;
			}
			catch(Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);

				if(resultData == null)
				{
					resultData = new CDtResultData();
				}
				resultData.Result = DtResultType.Error;
				resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
					ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("081"));
			}
			finally
			{
				e.Result = resultData;
				CDtDefines.Logger.LogLocalFunctionEnd(
					GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(nameof(doMonitorTargetListButtonWorkerEventHandler)), "Result = {0}", resultData.Result);
			}
		}

		/// <summary>
		/// 処理中のスレッド終了時の実行を行います。
		/// </summary>
		/// <param name="sender">イベントハンドラー</param>
		/// <param name="e">イベントの引数が格納されたEventArgs</param>
		private void doMonitorTargetListButtonWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
		{
			CDtResultData resultData = null;

			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(
					GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(nameof(doMonitorTargetListButtonWorkerCompletedEventHandler)));

				// BackgroundWorker raises this through the synchronization context captured by
				// RunWorkerAsync. An Error result shows the message prepared by the DoWork handler
				// before the list is walked.
				resultData = e.Result as CDtResultData;
				if(DtResultType.Error.Equals(resultData.Result))
				{
					CDtBrowserMessageBoxHelper.ShowMessageBox(m_settingDialog, resultData.ErrorMessageData);
				}

				// The result list is still walked when the result is Error. Entries that are both
				// not Failed and of the periodic-operation type are skipped. Every other entry is
				// offered to the dialog.
				foreach(CDtUpdateTargetData updateTargetData in m_folderMonitorExecutor.FolderMonitorResultList)
				{
					if(!DtUpdateTargetStatus.Failed.Equals(updateTargetData.UpdateTargetStatus) &&
						DtMonitorTargetType.PeriodOperationFolder.Equals(updateTargetData.MonitorTargetType))
					{
						continue;
					}

					string cabinetPath = updateTargetData.CabinetPath;
					string folderPath = updateTargetData.FolderPath;
					// The type is looked up again in the manager after the executor ran, rather
					// than taken from updateTargetData.MonitorTargetType.
					DtMonitorTargetDialogDataType type = CDtFolderMonitorExecutor.ConvertDtMonitorTargetDialogDataType(CDtMoniTargetHandlerManager.Instance.GetMonitorTargetType(cabinetPath, folderPath));
                    CDtMonitorTargetListDialogData monitorData = new CDtMonitorTargetListDialogData(folderPath, cabinetPath, type);
					// A true return ends the walk, so later entries are not offered. Example: for
					// results [Failed X, successful periodic Y, successful Z], X is offered, Y is
					// skipped, and Z is offered only if X returned false.
					if(m_settingDialog.UpdateMonitorTargetList(monitorData))
					{
						break;
					}
				}
			}
			catch(CDtMonitorTargetSettingException ex)
			{
				// Setting exceptions map to error code 041 and any other exception to 051.
				CDtDefines.Logger.LogErrorException(ex);
				CDtMessageData msgData = CDtMessageDataCommon.CreateBrowserMessageData(
					ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("041"));
				CDtBrowserMessageBoxHelper.ShowMessageBox(m_settingDialog, msgData);
			}
			catch(Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				CDtMessageData msgData = CDtMessageDataCommon.CreateBrowserMessageData(
					ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("051"));
				CDtBrowserMessageBoxHelper.ShowMessageBox(m_settingDialog, msgData);
			}
			finally
			{
				// Always re-enables the dialog and clears both fields, so the next press builds a
				// fresh executor and worker. The log line prints the result object itself, which
				// may be null.
				m_settingDialog.UpdateDialogEnable(true);
				m_worker = null;
				m_folderMonitorExecutor = null;

				CDtDefines.Logger.LogLocalFunctionEnd(
					GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(nameof(doMonitorTargetListButtonWorkerCompletedEventHandler)), "Result = {0}", resultData);
			}
		}

		/// <summary>
		/// 一覧更新ボタン、閉じるボタンが押下されたとき
		/// </summary>
		private void updataCloseMonitorTargetList()
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(
					GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(nameof(updataCloseMonitorTargetList)));

				// 監視対象リストはユーザーが編集したため、最新状態でリストを読み込み直して比較しなおして手元にあるリストと違っていたら、最新を表示しに行き、その旨を伝えて終了
				if(!checkMonitorTargetList())
				{
					// A stale list shows code 061 and saves nothing.
					CDtMessageData messageData = CDtMessageBoxHelper.GetMessageData(
						"MG_NTF_0018", CDtBrowserErrorCodeManager.Instance.GetProperty("061"));
					CDtBrowserMessageBoxHelper.ShowMessageBox(m_settingDialog, messageData);

					return;
				}

				// Rebuilds stored targets from the dialog rows in their displayed order,
				// converting each row type back to the stored enum. Example: rows shown as B, A, C
				// give SortTargetList the list B, A, C.
				ArrayList changeList = new ArrayList();
				foreach(CDtMonitorTargetListDialogData monitorTarget in m_settingDialog.MonitorTargetList)
				{
					// 監視対象リストに保存する監視対象種別をセットする
					DtMonitorTargetType monitorTargetType = CDtFolderMonitorExecutor.ConvertDtMonitorTargetType(monitorTarget.MonitorTargetType);
					CDtMonitorTarget target = new CDtMonitorTarget(monitorTarget.CabinetPath, monitorTarget.FolderPath, monitorTargetType);
					changeList.Add(target);
				}

				sortTargetList(changeList);
			}
			catch(Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				CDtMessageData msgData = CDtMessageDataCommon.CreateBrowserMessageData(
					ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("071"));
				CDtBrowserMessageBoxHelper.ShowMessageBox(m_settingDialog, msgData);
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(
					GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(nameof(updataCloseMonitorTargetList)));
			}
		}

		/// <summary>
		/// Excel出力ボタンが押下されたとき実行されるデリゲート
		/// </summary>
		private void exportMonitorTargetList()
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(
					GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(nameof(exportMonitorTargetList)));

				// 監視対象リストはユーザーが編集したため、最新状態でリストを読み込み直して比較しなおして手元にあるリストと違っていたら、最新を表示しに行き、その旨を伝えて終了
				if(!checkMonitorTargetList())
				{
					// A stale list shows code 121 and exports nothing.
					CDtMessageData messageData = CDtMessageBoxHelper.GetMessageData(
						"MG_NTF_0018", CDtBrowserErrorCodeManager.Instance.GetProperty("121"));
					CDtBrowserMessageBoxHelper.ShowMessageBox(m_settingDialog, messageData);

					return;
				}

				// The exporter gets the dialog as owner and its current rows. The catch with code
				// 131 covers only exceptions raised before ExportSettingAsync returns.
				CDtMonitorTargetExporter exporter = new CDtMonitorTargetExporter(m_settingDialog);
				exporter.ExportSettingAsync(m_settingDialog.MonitorTargetList);
			}
			catch(Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				CDtMessageData msgData = CDtMessageDataCommon.CreateBrowserMessageData(
					ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("131"));
				CDtBrowserMessageBoxHelper.ShowMessageBox(m_settingDialog, msgData);
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(
					GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(nameof(exportMonitorTargetList)));
			}
		}

		/// <summary>
		/// 監視対象リスト保存データを取り直し、保存している保存データと相違ないか比較を行います。
		/// </summary>
		/// <returns>
		/// 保存データと相違ない場合はtrue
		/// 保存データと相違がある場合はfalse
		/// </returns>
		private bool checkMonitorTargetList()
		{
			// Returns true only when the counts are equal and every dialog row has a stored target
			// with the same folder and cabinet paths, compared ordinally ignoring case, and the
			// same converted type. Two empty lists give true, because flg starts true and the loop
			// never runs.
			bool flg = true;
			ArrayList list = CDtMoniTargetHandlerManager.Instance.TargetList.SettingList;
			if(!m_settingDialog.MonitorTargetList.Count.Equals(list.Count))
			{
				return false;
			}
			
			foreach(CDtMonitorTargetListDialogData updateMonitorTarget in m_settingDialog.MonitorTargetList)
			{
				// flg is reset for each row. A stored entry with the same paths but another type
				// does not stop the inner search. Matches do not use up stored entries, so dialog
				// rows [A, A] against stored [A, B] give true.
				flg = false;
				foreach(CDtMonitorTarget target in list)
				{
					if(updateMonitorTarget.FolderPath.Equals(target.FolderPath, StringComparison.OrdinalIgnoreCase) 
						&& updateMonitorTarget.CabinetPath.Equals(target.CabinetPath, StringComparison.OrdinalIgnoreCase))
					{
						DtMonitorTargetDialogDataType monitorTargetType
							= CDtFolderMonitorExecutor.ConvertDtMonitorTargetDialogDataType(target.MonitorTargetType);

						if(updateMonitorTarget.MonitorTargetType.Equals(monitorTargetType))
						{
							flg = true;
							break;
						}
					}
				}

				if(!flg)
				{
					return flg;
				}
			}

			return flg;
		}

		/// <summary>
		/// 監視対象リストのソート処理を実行します。
		/// </summary>
		/// <param name="i_changeList">ソート処理対象格納リスト</param>
		private void sortTargetList(ArrayList i_changeList)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(
					GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(nameof(sortTargetList)));

				// The inner finally refreshes the main or monitor window even when SortTargetList
				// throws; the outer catches then report the error.
				try
				{
					CDtMoniTargetHandlerManager.Instance.SortTargetList(i_changeList);
				}
				finally
				{
					// メインウィンドウor監視タスクの一覧を更新する。
					Delegate del = LogicViewModel.Agent.MainBrowserController.UpdateDocumentMonitorWindowDelegate;
					if(del != null)
					{
						// Called late-bound with null, false and ChangeNewArrivalPosition. An
						// exception from the target arrives wrapped in TargetInvocationException,
						// which none of the catches below take, so it reaches
						// updataCloseMonitorTargetList and is shown with code 071.
						del.DynamicInvoke(new object[] { null, false, DtNewArrivalUpdateDataTypes.ChangeNewArrivalPosition });
					}
				}
			}
			catch(CDtMonitorXmlLoadException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				// The return code is zero-padded to three digits to form the error code key: 7
				// becomes "007" and 12 becomes "012".
				string errorCode = string.Format(Thread.CurrentThread.CurrentCulture, "{0:D3}", ex._ReturnCode);
				CDtMessageData msgData = CDtMessageDataCommon.CreateBrowserMessageData(
					ex, "MG_NTF_0010", CDtBrowserErrorCodeManager.Instance.GetProperty(errorCode));
				CDtBrowserMessageBoxHelper.ShowMessageBox(m_settingDialog, msgData);
			}
			catch(CDtMonitorTargetSettingException ex)
			{
				// Setting exceptions map to error code 111, ArgumentException to 091 and
				// IOException to 101. Other types go to the caller's code 071.
				CDtDefines.Logger.LogErrorException(ex);
				CDtMessageData msgData = CDtMessageDataCommon.CreateBrowserMessageData(
					ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("111"));
				CDtBrowserMessageBoxHelper.ShowMessageBox(m_settingDialog, msgData);
			}
			catch(ArgumentException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				CDtMessageData msgData = CDtMessageDataCommon.CreateBrowserMessageData(
					ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("091"));
				CDtBrowserMessageBoxHelper.ShowMessageBox(m_settingDialog, msgData);
			}
			catch(IOException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				CDtMessageData msgData = CDtMessageDataCommon.CreateBrowserMessageData(
					ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("101"));
				CDtBrowserMessageBoxHelper.ShowMessageBox(m_settingDialog, msgData);
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(
					GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(nameof(sortTargetList)));
			}
		}

		#endregion
	}

	/// <summary>
	/// 監視フォルダ設定コマンドクラスです。
	/// </summary>
	/// <remarks>
	/// 監視フォルダ設定コマンドクラスです。
	/// </remarks>
	public class CDtMonitorFolderSettingCommand : CDtCabinetActionCommandBase
	{
		#region プロパティ

		/// <summary>
		/// キャビネットコマンド実行中の場合のカーソル。
		/// </summary>
		public override Cursor ExecutingMouseCursor
		{
			get
			{
				return Cursors.Wait;
			}
		}

		#endregion

		#region コンストラクタ

		/// <summary>
		/// CDtMonitorFolderSettingCommandクラスのインスタンスを初期化します。
		/// </summary>
		/// <param name="i_logicViewModel">論理ビューモデル</param>
		/// <param name="i_commandParameter">コマンドパラメータ</param>
		/// <param name="i_parentNavigationPaneDirectoryItem">親階層ディレクトリアイテム</param>
		public CDtMonitorFolderSettingCommand(
			CDtLogicViewModel i_logicViewModel,
			CDtCommandParameter i_commandParameter,
			CDtTreeItemViewModel i_parentNavigationPaneDirectoryItem)
			: base(i_logicViewModel, i_commandParameter, i_parentNavigationPaneDirectoryItem, getBusinessWorker())
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(
					GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(".ctor"));

				// The helper is reached only when the view model is null. By then the base
				// constructor has already received that null value.
				if(i_logicViewModel == null)
				{
					i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(
						i_logicViewModel, "i_logicViewModel");
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(
					GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(".ctor"));
			}
		}

		#endregion

		#region メソッド

		/// <summary>
		/// 監視対象一覧表示処理を実行します。
		/// </summary>
		public override void Execute()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(
					GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(nameof(Execute)));

				// Returns right after starting Worker and does not wait for the work to finish.
				Worker.RunWorkerAsync();
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(
					GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(nameof(Execute)));
			}
		}

		/// <summary>
		/// ビジネスロジックのインスタンスを取得します。
		/// </summary>
		/// <returns>
		/// ビジネスロジックのインスタンス。
		/// </returns>
		private static CDtMonitorFolderSettingBusinessWorker getBusinessWorker()
		{
			// Must be static because it is called in the base constructor initializer, where
			// instance members are unavailable. Each command gets its own business worker.
			return new CDtMonitorFolderSettingBusinessWorker();
		}

		#endregion
	}
}
