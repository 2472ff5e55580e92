/*
 * Runs, on a background thread, the step that writes crawl-scope choices from the crawl-scope
 * dialog into each cabinet. The constructor hooks the DoWork handler onto this same object, which
 * is itself the BackgroundWorker handed out through BrowserBackgroundWorker. The handler walks the
 * cabinet tab's navigation root nodes and gathers target and non-target lists per cabinet address
 * from the dialog data. It then applies those lists through CDtDBAccessHelper.SetCrawlState. Any
 * failure is turned into a CDtResultData carrying error type and message, which is always stored
 * in e.Result for the completion handler.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.DMS.Exception;

namespace Selnevel.elroVo.Browser.Command.Cabinet {
    // ------------------------------------------------------------
    /// <summary>DBManager クロールスコープ設定のビジネスワーカ</summary>
    // ------------------------------------------------------------
    public class CDtCommonDialogDBScopeSetBusinessWorker : CDtCabinetBusinessWorkerBase, IDtBrowserBackgroundWorker {
        // ------------------------------------------------------------
        /// <summary>Backgroundworker に渡されるパラメータ</summary>
        // ------------------------------------------------------------
        public object RunWorkerArgument { get; set; }

        // ------------------------------------------------------------
        /// <summary>このオブジェクト(BackgroundWorker)</summary>
        // ------------------------------------------------------------
        public BackgroundWorker BrowserBackgroundWorker {
            // Returns the instance itself, so the base type is a BackgroundWorker and callers
            // start and observe this object directly.
            get { return this; }
        }
        // ------------------------------------------------------------
        /// <summary>DBManager クロールスコープ設定BGW を初期化する</summary>
        // ------------------------------------------------------------
        public CDtCommonDialogDBScopeSetBusinessWorker() {
            try {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Subscribing in the constructor means the handler runs on every RunWorkerAsync
                // call for this instance; the try/finally keeps the start and end log entries
                // paired even if subscription throws.
                this.DoWork += new DoWorkEventHandler(dbManagerCrawlScopeUpdateEventHandler);
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #region End setting crawl scope processing for DBManager

        // ------------------------------------------------------------
        /// <summary>[BackgroundWorker] ファイル格納庫情報更新処理</summary>
        // ------------------------------------------------------------
        private void dbManagerCrawlScopeUpdateEventHandler(Object sender, DoWorkEventArgs e) {
            // Starts as Success and only the catch blocks below change it, so a run with nothing
            // to update, or with every update succeeding, reports Success.
            var result = new CDtResultData() { Result = DtResultType.Success };
            try {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);

                // 反映する情報と反映すべき Cabinet を選別する。
                IDictionary<CDtCabinet, Collection<IList<string>>> updateDicts = new Dictionary<CDtCabinet, Collection<IList<string>>>();
                // When the cabinet tab has no navigation tree data the lookup yields null, the
                // dictionary stays empty and the run ends with Success.
                var root = LogicViewModel.Agent.NavigationHelper.GetNavigationData(DtTabId.CabinetTab) as CDtNavigationTreeData;
                if (root != null) {
                    foreach (var rootNode in root.RootNodes) {
                        var cabinet = rootNode.ViewItem as CDtCabinet;
                        IList<string> targetList = CDtDBManagerCrawlScopeSetCommand.GetCrawlTargetList(LogicViewModel.Agent.Browser.DBManagerCrawlScopeSettingDialogData, cabinet.Address);
                        IList<string> nonTargetList = CDtDBManagerCrawlScopeSetCommand.GetNonCrawlTargetList(LogicViewModel.Agent.Browser.DBManagerCrawlScopeSettingDialogData, cabinet.Address);
                        // Cabinets whose address has neither targets nor non-targets are skipped;
                        // e.g. with three root cabinets where only one has dialog entries, exactly
                        // one SetCrawlState call is made.
                        if (targetList.Count != 0 || nonTargetList.Count != 0) {
                            // Index 0 holds the target list and index 1 the non-target list; the
                            // update loop reads them back in that order.
                            updateDicts.Add(cabinet, new Collection<IList<string>> { targetList, nonTargetList });
                        }
                    }
                }

                // 反映する情報が存在すれば、Cabinet の情報を変更する。
                Exception firstException = null;
                foreach (var cabinet in updateDicts.Keys) {
                    // Each cabinet gets its own try so that one failing update does not stop the
                    // remaining cabinets from being attempted.
                    try {
                        var cabinetCrawlInfoCollection = updateDicts[cabinet];
                        CDtDBAccessHelper.SetCrawlState(cabinet, cabinetCrawlInfoCollection[0], cabinetCrawlInfoCollection[1]);
                    }
                    catch (Exception exception) {
                        // Only the first exception is kept and later ones are dropped, so the
                        // reported error describes the earliest failing cabinet in dictionary
                        // order.
                        if (firstException == null) {
                            firstException = exception;
                        }
                    }
                }

                // もしも DBManager のアクセスで例外があった場合は通知対象として呼出元にスロー。
                if (firstException != null) {
                    // Rethrown only after every cabinet was tried, so the catch blocks below turn
                    // it into the result's error data.
                    throw firstException;
                }
            }
            catch (CDtItemNotFoundException exception) {
                // Not-found and unauthorized errors get ErrorType Error and their own message codes.
                // The first matching catch wins, so these stay above the general catches.
                CDtDefines.Logger.LogErrorException(exception);
                result.Result = DtResultType.Error;
                result.ErrorType = DtResultErrorType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    exception, "MG_FLV_0309",
                    new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("071") }
                );
            }
            catch (CDtUnauthorizedAccessException exception) {
                CDtDefines.Logger.LogErrorException(exception);
                result.Result = DtResultType.Error;
                result.ErrorType = DtResultErrorType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    exception, "MG_FLV_0010",
                    new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("081") }
                );
            }
            catch (Selnevel.iW.Common.Exception.CIwException exception) {
                CDtDefines.Logger.LogErrorException(exception);
                result.Result = DtResultType.Error;
                // Unlike the two specific catches, ErrorType is not set here;
                // SetScenarioCommonErrorMessage fills the result and also receives the Cabinet
                // property.
                CDtMessageDataCommon.SetScenarioCommonErrorMessage(exception, result, Cabinet);
            }
            catch (Exception exception) {
                CDtDefines.Logger.LogErrorException(exception);
                result.Result = DtResultType.Error;
                CDtMessageDataCommon.SetErrorMessage(exception, DtWorkerProcessType.None, ref result, Cabinet);
            }
            finally {
                // Set in finally so e.Result holds a CDtResultData on every path, errors included,
                // for the completion handler to read.
                e.Result = result;
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", result.Result);
            }
        }

        #endregion End setting crawl scope processing for DBManager
    }
}
