/*
 * Runs one monitoring pass on a background thread. Instead of scanning folders itself, it queues
 * update requests to the CDtNewArrivalDataManager singleton. The first pass queues initialization
 * requests. While new-arrival monitoring is enabled, later passes queue a full check and a move of
 * excluded documents in the auto-execution folder. Result is replaced by a new empty list at the
 * start of each pass, and the manager reads it after the pass completes.
 */
using System.Collections;
using System.ComponentModel;
using System.Windows;
using ComDataTypes = Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.HotFolder.HotFolderManager;
using Selnevel.elroVo.Library.UI;
using System.Reflection;
using CommonData = Selnevel.elroVo.TaskTray.NewDocumentArrival.Common;


namespace Selnevel.elroVo.TaskTray.DocumentMonitor
{
	public class CDtNewDocumentArrivalWorker : BackgroundWorker
	{
		/// <summary>
		/// Null until the first run starts. Each run assigns a new list, so a reference taken from
		/// an earlier run keeps its old contents.
		/// </summary>
		private ArrayList m_result;
		public ArrayList Result
		{
			get { return m_result; }
		}

		private CDtMonitorTargetList m_targetList;
		/// <summary>
		/// 監視対象リストを格納するプロパティ
		/// </summary>
		public CDtMonitorTargetList TargetList
		{
			get { return this.m_targetList; }
			set { this.m_targetList = value; }
		}

		// 監視処理の対してDataUpdateQueueデータでHotfolderに更新要求を通知
		private bool m_isInitializeMonitoring = true;

		#region コンストラクタ(Selnevel.elroVo.TaskTray.DocumentMonitor.CDtNewDocumentArrivalWorker)
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CDtNewDocumentArrivalWorker()
		{
			CDtDefines.Logger.LogFunctionStart(
				MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

			// BackgroundWorker calls OnDoWork on a thread pool thread after RunWorkerAsync.
			this.DoWork += new DoWorkEventHandler(this.OnDoWork);
			CDtDefines.Logger.LogFunctionEnd(
				MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
		}
		#endregion

		#region メソッド(OnDoWork)
		/// <summary>
		/// 監視対象ごとに処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnDoWork(object sender, DoWorkEventArgs e)
		{
			//監視対象の探索
			this.m_result = new ArrayList();
			this.monitorAllFolders(sender, e);
		}
		#endregion

		#region メソッド(monitorAllFolders)
		/// <summary>
		/// フォルダ探索
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void monitorAllFolders(object sender, DoWorkEventArgs e)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(
					MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
				// 新着監視の機能操作が可能で表示する場合
				if (CDtSettigInfoHandler.TaskTraySetting.IsMonitorNewArrival)
				{
					// The flag is shared by both initialization branches and is cleared by
					// whichever runs first. So if the first pass runs with monitoring disabled, a
					// later enabled pass goes straight to CheckAll and never queues
					// InitializeTaskTray.
					if (this.m_isInitializeMonitoring)
					{
						// タスクトレイ初期化
						CDtNewArrivalUpdateQueueData initTaskTrayInit = new CDtNewArrivalUpdateQueueData(DtNewArrivalUpdateDataTypes.InitializeTaskTray, string.Empty);
						// The task tray initialization request is queued before the auto-execution
						// folder access check, so the data manager receives them in that order.
						CDtNewArrivalDataManager.Instance.Enqueue(initTaskTrayInit);

						// 初期表示で自動実行フォルダの監視を指示する
						CDtNewArrivalUpdateQueueData autoExecutionJob = new CDtNewArrivalUpdateQueueData(DtNewArrivalFolderTypes.AutoExecutionFolder, DtNewArrivalUpdateDataTypes.CheckAccessAutoExecutionFolder, string.Empty);
						CDtNewArrivalDataManager.Instance.Enqueue(autoExecutionJob);
						this.m_isInitializeMonitoring = false;
					}
					else
					{
						// フォルダ監視
						CDtNewArrivalUpdateQueueData job = new CDtNewArrivalUpdateQueueData(DtNewArrivalUpdateDataTypes.CheckAll, string.Empty);
						// On later passes, the full folder check is queued ahead of the move of
						// excluded documents in the auto-execution folder.
						CDtNewArrivalDataManager.Instance.Enqueue(job);

						// 自動実行フォルダ監視
						CDtNewArrivalUpdateQueueData autoExecutionJob = new CDtNewArrivalUpdateQueueData(DtNewArrivalFolderTypes.AutoExecutionFolder, DtNewArrivalUpdateDataTypes.MoveExcludedDocumentAll, string.Empty);
						CDtNewArrivalDataManager.Instance.Enqueue(autoExecutionJob);
					}
				}
				else
				{
					// 新着監視の機能操作が不可
					if (this.m_isInitializeMonitoring)
					{
						// 作業フォルダの情報を表示する場合
						if (CDtUserSettings.SystemSettingXmlDocument.IsShowWorkingFolder(true))
						{
							CDtNewArrivalUpdateQueueData Folder = new CDtNewArrivalUpdateQueueData(DtNewArrivalUpdateDataTypes.MyworkingFolder);
							CDtNewArrivalDataManager.Instance.Enqueue(Folder);
						}

						// 初期表示で自動実行フォルダの監視を指示する
						CDtNewArrivalUpdateQueueData job = new CDtNewArrivalUpdateQueueData(DtNewArrivalFolderTypes.AutoExecutionFolder, DtNewArrivalUpdateDataTypes.CheckAccessAutoExecutionFolder, string.Empty);
						CDtNewArrivalDataManager.Instance.Enqueue(job);

						// From here on, passes with monitoring disabled queue nothing.
						this.m_isInitializeMonitoring = false;
                    }
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(
					MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}
		#endregion
	}
}
