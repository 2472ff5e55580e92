/*
 * Runs the folder monitor setting for one cabinet folder on a background worker. The owning
 * command fills MonitorTargetViewItem, IsMonitorFromNavigationPane, NavigationTreeItem and
 * ExecuteAgent before it starts the worker. The DoWork handler works out what triggered the run
 * and whether the target is added or modified, then hands everything to CDtFolderMonitorExecutor.
 * The executor's result data becomes the DoWork result. Progress 100 is reported whether or not
 * the run succeeds, so listeners can refresh in both cases.
 */
using System;
using Selnevel.elroVo.Common.Data;
using System.ComponentModel;
using Selnevel.elroVo.Browser.Common;
using System.Reflection;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;
using System.Collections.Generic;
using Selnevel.elroVo.DMS.LibraryManager;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.Common.SystemSettings;

namespace Selnevel.elroVo.Browser.Command.Cabinet {
    public class CDtFolderMonitorBusinessWorker : CDtCabinetBusinessWorkerBase {
        /// <summary>
        /// Returned through DoWorkEventArgs.Result. It is replaced by the executor's result once
        /// Execute returns; otherwise it stays the fresh instance made at the start of the handler.
        /// </summary>
        private CDtResultData m_resultData;
        /// <summary>
        /// Executor of the last run. It is null until the DoWork handler builds one, which
        /// FolderMonitorResultList relies on.
        /// </summary>
        private CDtFolderMonitorExecutor m_folderMonitorSetting;

        [System.CLSCompliant(false)]
        public IDtMonitorTargetViewItem MonitorTargetViewItem { get; set; }

        /// <summary>
        /// フォルダ監視設定からの実行か
        /// </summary>
        public Boolean IsMonitorFromNavigationPane { get; set; }

        /// <summary>
        /// フォルダ監視設定により設定がされたパス
        /// </summary>
        public CDtTreeItemViewModel NavigationTreeItem { get; set; }

        /// <summary>
        /// 監視結果リスト
        /// </summary>
        public IList<CDtUpdateTargetData> FolderMonitorResultList {
            // While no executor exists, a new empty list is returned instead of null, so each such
            // read gives a separate empty list.
            get { return m_folderMonitorSetting == null ? new List<CDtUpdateTargetData>() : m_folderMonitorSetting.FolderMonitorResultList; }
        }

        /// <summary>
        /// UIエージェント
        /// </summary>
        public CDtUIAgent ExecuteAgent { get; set; }


        /// <summary>
        /// Initializes a new instance of the <see cref="CDtFolderMonitorBusinessWorker"/> class.
        /// </summary>
        public CDtFolderMonitorBusinessWorker() {
            try {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
                // Wired here so that RunWorkerAsync on this worker runs the folder monitor
                // handler.
                DoWork += doCabinetFolderMonitorWorkEventHandler;
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }

        /// <summary>
        /// doWork handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void doCabinetFolderMonitorWorkEventHandler(object sender, DoWorkEventArgs e) {

            m_resultData = new CDtResultData();
            String libraryRootPath = string.Empty;
            try {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("doCabinetFolderMonitorWorkEventHandler"));

                try {
                    //実行契機の判断
                    var executorTriggerType = DtFolderMonitorExecutorTriggerType.None;
                    // Only a browser of type Search gives SearchWindow. With no agent or browser,
                    // the choice falls back to the navigation flag, just as for a non-search
                    // browser. Example: a list browser with IsMonitorFromNavigationPane false
                    // gives FileList.
                    if (null != ExecuteAgent && null != ExecuteAgent.Browser) {
                        //サマリで実行している場合にはサマリからのステータス設定
                        if (ExecuteAgent.Browser.Type.Equals(DtBrowserType.Search)) {
                            executorTriggerType = DtFolderMonitorExecutorTriggerType.SearchWindow;
                        } else {
                            //フォルダ監視設定の画面から実行しているかどうかで判定する
                            if (this.IsMonitorFromNavigationPane) {
                                executorTriggerType = DtFolderMonitorExecutorTriggerType.Navigation;
                            } else {
                                executorTriggerType = DtFolderMonitorExecutorTriggerType.FileList;
                            }
                        }
                    } else {
                        //フォルダ監視設定の画面から実行しているかどうかで判定する
                        if (this.IsMonitorFromNavigationPane) {
                            executorTriggerType = DtFolderMonitorExecutorTriggerType.Navigation;
                        } else {
                            executorTriggerType = DtFolderMonitorExecutorTriggerType.FileList;
                        }
                    }

                    Boolean isMonitorTargetChanged = this.MonitorTargetViewItem.IsMonitorSettingFolder;

                    var monitorSettingFolderPath = base.Cabinet.Address;

                    // Each link is checked, so a missing root node, missing library data or empty
                    // root path leaves libraryRootPath as the empty string.
                    if (base.RootNode != null && base.RootNode.LibraryData != null && !string.IsNullOrEmpty(base.RootNode.LibraryData.LibraryRootPath)) {
                        libraryRootPath = base.RootNode.LibraryData.LibraryRootPath;
                    }

                    //監視設定先の取得
                    var monitorTargetPath = MonitorTargetViewItem.MonitorTargetLocation;

                    DtMonitorTargetType newMonitorTargetType = DtMonitorTargetType.Normal;

                    CDtDefines.Logger.LogComment(15u, "CDtMonitorTargetHandler:GetMonitorTargetType {0} at {1}",
                        monitorTargetPath, GetType().Name + "." + CIwLogger.GetMethodName("doCabinetFolderMonitorWorkEventHandler"));
                    //　ローカルとUNC判定を直接せず、契機クラスマネージャの判定を使用する
                    newMonitorTargetType = CDtMoniTargetHandlerManager.Instance.GetMonitorTargetType(monitorSettingFolderPath, monitorTargetPath);

                    // The type found by the manager wins over the one stored on the item.
                    // IsMonitorSettingFolder comes from the item, so it is read again after the
                    // type changes, letting the add/modify choice below see the updated item.
                    if (newMonitorTargetType != MonitorTargetViewItem.MonitorTargetType) {
                        // 契機クラスセット値を基準に設定する
                        MonitorTargetViewItem.MonitorTargetType = newMonitorTargetType;

                        isMonitorTargetChanged = this.MonitorTargetViewItem.IsMonitorSettingFolder;
                    }
                    // 監視設定の変更
                    DtFolderMonitorExecutorSettingType monitorSettingType = new DtFolderMonitorExecutorSettingType();
                    // An item that is already a monitor setting folder is modified; any other item
                    // is added.
                    if (isMonitorTargetChanged) {
                        monitorSettingType = DtFolderMonitorExecutorSettingType.Mod;
                    } else {
                        monitorSettingType = DtFolderMonitorExecutorSettingType.Add;
                    }

                    m_folderMonitorSetting
                        = new CDtFolderMonitorExecutor(libraryRootPath,
                                                                monitorSettingFolderPath,
                                                                MonitorTargetViewItem as IDtViewItemInfo,
                                                                monitorSettingType,executorTriggerType,
                                                                LogicViewModel, ExecuteAgent, OwnerWindowInfo);
                    
                    // The result is read from the executor only after Execute returns.
                    m_folderMonitorSetting.Execute();
                    m_resultData = m_folderMonitorSetting.ResultData;
                }
                finally {
                    // Placed in an inner finally so progress 100 is reported even when the setting
                    // fails; the command's ProgressChanged handler refreshes the tree on that
                    // value.
                    ReportProgress(100);
                }
            }
            catch (Exception ex) {
                // Any exception from the steps above, including one from ReportProgress, turns the
                // result into a failure carrying message MG_FLV_0019, which the command shows in a
                // message box.
                CDtDefines.Logger.LogErrorException(ex);
                m_resultData.Result = DtResultType.Failure;
                m_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
            }
            finally {
                // Set in finally so the completion handler receives a result object on success and
                // on failure.
                e.Result = m_resultData;
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("doCabinetFolderMonitorWorkEventHandler"), "Result = {0}", m_resultData.Result);
            }
        }
    }
}
