/*
 * Runs one new-arrival check cycle. Execute hands the current monitor target list to a background
 * worker and starts it, unless a run is still in progress. The worker's completion handler then
 * raises NewArrivalCompletedEvent with the worker's result list. If one of three known exceptions
 * occurs in Execute, the event is raised at once with an empty list. SetSettingInfo or
 * UpdateSetting must be called to load the notify-new-documents setting that filters the results.
 * Dispose detaches listeners, asks a busy worker to cancel, and disposes the worker.
 */
using System;
using System.Collections;
using System.Reflection;
using System.ComponentModel;
using System.IO;

namespace Selnevel.elroVo.TaskTray.DocumentMonitor
{
	/// <summary>
	/// 新着監視Manager
	/// </summary>
	internal class CDtNewDocumentArrivalManager : IDisposable
	{
		/// <summary>
		/// Raised in two ways: from the worker's completion handler with the worker's result list,
		/// or from Execute's catch blocks with a new empty ArrayList.
		/// </summary>
		public event EventHandler<CDtNewArrivalEventArgs
			> NewArrivalCompletedEvent;

		private CDtNewDocumentArrivalWorker m_newDocWorker;
		/// <summary>
		/// False until SetSettingInfo or UpdateSetting copies the setting in. When true, each
		/// completed folder's update file items are removed before the results are passed on.
		/// </summary>
		private bool m_isNewDocOnlySetting;
        private bool m_isDisposed;

		#region コンストラクタ(Selnevel.elroVo.TaskTray.DocumentMonitor.CDtNewDocumentArrivalManager)
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CDtNewDocumentArrivalManager()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(
					MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

				this.m_newDocWorker = new CDtNewDocumentArrivalWorker();
				// The handler is attached once here, so every run started by Execute reports
				// through runWorkerCompletedEventHandler.
				this.m_newDocWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.runWorkerCompletedEventHandler);
				

			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(
					MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}
		#endregion

		#region メソッド(Execute)
		/// <summary>
		/// 新着監視処理
		/// </summary>
		public void Execute()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(
					MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

				// 監視対象リストを探索IWorkerに渡す
				this.m_newDocWorker.TargetList = Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager.CDtMoniTargetHandlerManager.Instance.TargetList;

				// 監視対象は更新あるがマスターの監視対象が更新失敗しているもの、検知フォルダが見つかっている場合があるのでここで更新しない
				if (!Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager.CDtMoniTargetHandlerManager.Instance.IsWriteAccessFailed)
				{
                    DocumentMonitorMain.IsShowTargetXMLWriteAccessFailedMessage = false;
				}
                
				// RunWorkerAsync throws InvalidOperationException on a busy worker, so this check
				// turns an overlapping Execute into a log entry only. No completion event is
				// raised for the skipped call.
				if (!this.m_newDocWorker.IsBusy)
				{
					this.m_newDocWorker.RunWorkerAsync();
				}
				else
				{
					CDtDefines.Logger.LogComment(65535, "NewDocumentArrivalWorker is busy");
				}
			}
			catch (Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager.CDtMonitorXmlLoadException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);

				// メッセージ表示（監視対象の取得に失敗しました。
				// SETTINGS> CONNECTION > SYNCHRONIZE PROFILES を行ってください。）
				CDtTaskTrayUtility.ShowRetrieveTargetDifinitionMessage();

				// 監視完了を通知する
				if (this.NewArrivalCompletedEvent != null)
				{
					CDtNewArrivalEventArgs dtNewArrivalEvent = new CDtNewArrivalEventArgs();
					dtNewArrivalEvent.SetResultList(new ArrayList());
					this.NewArrivalCompletedEvent.Invoke(this, dtNewArrivalEvent);
				}
			}
			catch (FileNotFoundException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				// 監視完了を通知する
				if (this.NewArrivalCompletedEvent != null)
				{
					CDtNewArrivalEventArgs dtNewArrivalEvent = new CDtNewArrivalEventArgs();
					dtNewArrivalEvent.SetResultList(new ArrayList());
					this.NewArrivalCompletedEvent.Invoke(this, dtNewArrivalEvent);
				}
			}
			catch (Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager.CDtMonitorTargetSettingException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				// 監視完了を通知する
				if (this.NewArrivalCompletedEvent != null)
				{
					CDtNewArrivalEventArgs dtNewArrivalEvent = new CDtNewArrivalEventArgs();
					dtNewArrivalEvent.SetResultList(new ArrayList());
					this.NewArrivalCompletedEvent.Invoke(this, dtNewArrivalEvent);
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(
					MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}
		#endregion

		#region メソッド(SetSettingInfo)
		/// <summary>
		/// 設定情報を設定する
		/// </summary>
		public void SetSettingInfo()
		{
			// Reads the same setting as UpdateSetting; both overwrite the flag with its current
			// value.
			this.m_isNewDocOnlySetting = CDtSettigInfoHandler.TaskTraySetting.IsNotifyNewArrivalDocuments;
		}
		#endregion

		#region メソッド(UpdateSetting)
		/// <summary>
		/// 設定情報を更新する
		/// </summary>
		public void UpdateSetting()
		{
			this.m_isNewDocOnlySetting = CDtSettigInfoHandler.TaskTraySetting.IsNotifyNewArrivalDocuments;
		}
		#endregion

		#region メソッド(runWorkerCompletedEventHandler)
		/// <summary>
		/// 新着監視完了イベント
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void runWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(
					MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
					"Result={0};Cancelled={1};Error={2}",
					(e.Error == null && !e.Cancelled) ? e.Result : null, e.Cancelled, e.Error);

				// 監視完了を通知する
				if (this.NewArrivalCompletedEvent != null && !this.m_isDisposed && !e.Cancelled)
				{
					// 新規作成の設定であれば、作業ファイルに移動した
					// 過去ログを除外する（メモリが肥大化して、落ちる問題に対する修正）
					if (this.m_isNewDocOnlySetting)
					{
						// foreach casts each element to CDtFolderItemNewDoc, so any other element
						// type in Result raises InvalidCastException here.
						foreach (CDtFolderItemNewDoc folder in m_newDocWorker.Result)
						{
							folder.RemoveAllUpdateFileItems();
						}
					}

					CDtNewArrivalEventArgs dtNewArrivalEvent = new CDtNewArrivalEventArgs();
					// The worker's own list is passed, not a copy, so listeners hold the same
					// object as the worker until its next run assigns a new list.
					dtNewArrivalEvent.SetResultList(this.m_newDocWorker.Result);
					this.NewArrivalCompletedEvent.Invoke(this, dtNewArrivalEvent);
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(
					MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}
		#endregion

		#region メソッド(Dispose)
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Dispose(bool disposing)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(
					MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

				// When called from the finalizer, disposing is false and nothing is released, only
				// logged. After a successful call, the flag makes later calls skip the release.
				if (disposing && !this.m_isDisposed)
				{
					if (this.m_newDocWorker != null)
					{
						if (this.m_newDocWorker.IsBusy)
						{
							// Clearing the event first means a completion that arrives after
							// disposal finds no listener; the handler also checks m_isDisposed.
							this.NewArrivalCompletedEvent = null;
							// Cancellation support is turned on just before CancelAsync, because
							// CancelAsync throws InvalidOperationException when
							// WorkerSupportsCancellation is false.
							this.m_newDocWorker.WorkerSupportsCancellation = true;
							this.m_newDocWorker.CancelAsync();
							CDtDefines.Logger.LogComment(65535, "BackgroundWorker send Request of cancel");
						}
						this.m_newDocWorker.Dispose();
						this.m_newDocWorker = null;
					}
					this.m_isDisposed = true;
				}
			}
			catch (InvalidOperationException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(
					MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}
		#endregion

		#region デストラクタ(Selnevel.elroVo.TaskTray.DocumentMonitor.CDtNewDocumentArrivalManager)
		/// <summary>
		/// デストラクタ
		/// </summary>
		~CDtNewDocumentArrivalManager()
		{
			this.Dispose(false);
		}
		#endregion
	}
}
