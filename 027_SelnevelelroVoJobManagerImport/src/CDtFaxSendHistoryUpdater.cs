/*
 * Copies the outcome of fax transmissions into the stored send history, running on a
 * BackgroundWorker thread. The caller sets JobInfoList and then starts the worker, which calls
 * update. For each job, update connects to the job's library and reads the per-recipient lists of
 * the item named by the job's file name. It writes each communication state into the matching
 * recipient entry, saves the changed lists and records the job's new status under the upload
 * folder. It then raises HistoryUpdatededEvent and runs the library's post filter plug-ins. The
 * jobs that were saved come back through DoWorkEventArgs.Result.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;

using Selnevel.elroVo.DMS;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.JobManager.Trace;

namespace Selnevel.elroVo.JobManager.Import
{
    /// <summary>
    /// Fax送信履歴の更新処理を行います。
    /// </summary>
    internal class CDtFaxSendHistoryUpdater : BackgroundWorker
    {
        //-----------------------------------------------------------
        // field
        //-----------------------------------------------------------
        private IList<CDtFaxSendJobInfo> m_jobInfoList = null;
        /// <summary>
        /// Passed to CDtFaxJobInfoList.UpdateStatus for every job whose history was written.
        /// </summary>
        private string m_uploadFolderPath = string.Empty;

        //-----------------------------------------------------------
        // property
        //-----------------------------------------------------------
        /// <summary>
        /// Gets or sets the job info list.
        /// </summary>
        /// <value>The job info list.</value>
        public IList<CDtFaxSendJobInfo> JobInfoList
        {
            // update iterates this list with no null check, so it must be set before the worker
            // starts. A null list makes update throw; the DoWork handler logs the exception, and
            // Result is left as an empty list.
            get { return m_jobInfoList; }
            set { m_jobInfoList = value; }
        }

        //-----------------------------------------------------------
        // constructor & destructor
        //-----------------------------------------------------------
        /// <summary>
        /// Initializes a new instance of the <see cref="CDtFaxSendHistoryUpdater" /> class.
        /// </summary>
        /// <param name="i_uploadFolderPath">The i_upload folder path.</param>
        public CDtFaxSendHistoryUpdater(string i_uploadFolderPath) : base()
        {
            try
            {
                CDtImporterConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // With cancellation enabled, CancelAsync sets CancellationPending. update checks
                // it once per job, just before anything is written.
                DoWork += updaterDoWorkHandler;
                WorkerSupportsCancellation = true;
                m_uploadFolderPath = i_uploadFolderPath;
            }
            finally
            {
                CDtImporterConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        //-----------------------------------------------------------
        // event
        //-----------------------------------------------------------
        /// <summary>
        /// 履歴更新の通知を送信するイベントです。
        /// </summary>
        internal event EventHandler<CDtHistoryEventArgs> HistoryUpdatededEvent;

        /// <summary>
        /// Fires the history updateded event.
        /// </summary>
        /// <param name="i_args">The i_args.</param>
        private void fireHistoryUpdatededEvent(CDtHistoryEventArgs i_args)
        {
            try
            {
                // No subscribers or null arguments mean nothing is raised. A subscriber that
                // throws is logged here, so the exception cannot end the update loop or skip later
                // jobs.
                if (HistoryUpdatededEvent != null && i_args != null)
                {
                    CDtImporterConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_args=[{0}]", i_args.ToString());

                    HistoryUpdatededEvent(this, i_args);

                    CDtImporterConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                }
            }
            catch (Exception ex)
            {
                CDtImporterConstants.Logger.LogErrorException(ex);
            }

            return;
        }

        #region BackGroundWorker 実装メソッド

        /// <summary>
        /// backgroundのdowork処理。
        /// </summary>
        /// <param name="sender">object型引数</param>
        /// <param name="i_e">DoWorkEventArgs型引数</param>
        private void updaterDoWorkHandler(object sender, DoWorkEventArgs i_e)
        {
            // With null arguments update is never called, so no Result is set at all.
            if (i_e == null)
            {
                CDtImporterConstants.Logger.LogError(" DoWorkEventArgs e is null at {0}.", MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                return;
            }

            try
            {
                CDtImporterConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_e.Cancel=[{0}]", i_e.Cancel.ToString());

                // Exceptions from update are caught and logged here. RunWorkerCompleted therefore
                // sees no Error, and the caller learns what happened only from the list in Result.
                update(i_e);
            }
            catch (Exception ex)
            {
                CDtImporterConstants.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtImporterConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_e.Cancel=[{0}]", i_e.Cancel.ToString());
            }

            return;
        }

        //-----------------------------------------------------------
        // executer
        //-----------------------------------------------------------
        public void update(DoWorkEventArgs i_e)
        {
            // Collects the jobs whose history was written in this run. It is also checked so that
            // a second job naming the same file waits before reading it.
            List<CDtFaxSendJobInfo> updatedFaxSendJobInfoList = new List<CDtFaxSendJobInfo>();

            try
            {
                CDtImporterConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_e.Cancel=[{0}]", i_e.Cancel.ToString());

                //--------------------------------
                // FJH for each
                //--------------------------------
                foreach (CDtFaxSendJobInfo jobInfo in m_jobInfoList)
                {
                    try
                    {
                        // A job with no communication states has nothing to import, so it is
                        // skipped without touching the store.
                        if (jobInfo.FaxCommStateList == null || jobInfo.FaxCommStateList.Count == 0)
                        {
                            continue;
                        }

                        // If an earlier job in this run already wrote to a file of the same name
                        // (case-insensitive, both names non-empty), the thread pauses 2.5 seconds
                        // before reading that item again.
                        if (updatedFaxSendJobInfoList.Count > 0 && updatedFaxSendJobInfoList.Any(x => !string.IsNullOrEmpty(x.FileName) && !string.IsNullOrEmpty(jobInfo.FileName) && x.FileName.Equals(jobInfo.FileName, StringComparison.OrdinalIgnoreCase)))
                        {
                            Thread.Sleep(2500);
                        }

                        //--------------------------------
                        // protocol
                        //--------------------------------
                        IDtFaxProtocolHandler handler = prepareProtocolHandler(jobInfo.LibraryPath);

                        // prepareProtocolHandler returns null when the connection attempt fails,
                        // or when the connection's handler is not a fax handler. The job is then
                        // skipped and is not added to the result.
                        if (handler == null)
                        {
                            continue;
                        }

                        // This library item is built from the handler's cabinet path with a fixed
                        // ID. It is used only to fetch the property definitions that the request
                        // and the write-back properties are cloned from.
                        CDtLibraryItem libraryItem = new CDtLibraryItem(handler.CabinetPath);
                        libraryItem.ID = "Selnevel.elroVo.Fax";

                        CDtCabinetItemPropertyDefinition cabinetItemPropDef = handler.GetItemPropertyDefinitions(libraryItem);

                        if (cabinetItemPropDef == null)
                        {
                            continue;
                        }

                        // in=不要、out=ファイル名
                        CDtItem item = new CDtItem(jobInfo.FileName);

                        // in=PropDef、out=送信先情報
                        IList<CDtItemProperty> propListRequest = prepareRequestProperties(cabinetItemPropDef);

                        // in=送信先アドレスリスト、out=送信先情報
                        IList<CDtItemProperty> propResult = handler.GetItemProperties(propListRequest, null, item);

                        // Nothing was read for this item, so no recipient entries exist to update.
                        if (propResult == null || propResult.Count == 0)
                        {
                            continue;
                        }

                        //--------------------------------
                        // prepare property
                        //--------------------------------
                        // FJSA
                        IList<string> idList = new Collection<string>();
                        // FJSA
                        IList<string> numberList = new Collection<string>();
                        // FJSB
                        IList<long> statusList = new Collection<long>();
                        // FJSB
                        IList<long> pagesList = new Collection<long>();
                        // FJSC
                        IList<DateTime?> endTimeList = new Collection<DateTime?>();
                        // FJSD
                        IList<string> statusDetailList = new Collection<string>();
                        // FJSE
                        IList<long> faxProtocolList = new Collection<long>();

                        // These single values are not written to the item. They are passed only to
                        // the filter plug-ins and stay empty or zero when the property is absent.
                        string docName = string.Empty;
                        string machineName = string.Empty;
                        string printerName = string.Empty;
                        long dataCount = 0;

                        // getPropertyList with initialization off returns null for a missing
                        // property. The tracking ID list and the number list are therefore both
                        // required, and the job is skipped without either.
                        idList = getPropertyList<string>(idList, 0, propResult, "Selnevel.elroVo.FaxRecipientJobTrackingIdList", false, null);

                        if (idList == null || idList.Count == 0)
                        {
                            continue;
                        }

                        numberList = getPropertyList<string>(numberList, 0, propResult, "Selnevel.elroVo.FaxRecipientNumberList", false, null);

                        if (numberList == null || numberList.Count == 0)
                        {
                            continue;
                        }

                        // A missing per-recipient list is filled with one default per number:
                        // status OK, end time null, pages 0, detail empty. For example, three
                        // numbers and no status list give [OK, OK, OK], which the match loop then
                        // treats as open to update. The protocol list gets no defaults and stays
                        // null when absent.
                        statusList = getPropertyList<long>(statusList, numberList.Count, propResult, "Selnevel.elroVo.FaxStatusList", true, (long)DtFaxStatus.OK);
                        endTimeList = getPropertyList<DateTime?>(endTimeList, numberList.Count, propResult, "Selnevel.elroVo.FaxCommEndTimeList", true, null);
                        pagesList = getPropertyList<long>(pagesList, numberList.Count, propResult, "Selnevel.elroVo.FaxCompletedPagesList", true, 0);
                        statusDetailList = getPropertyList<string>(statusDetailList, numberList.Count, propResult, "Selnevel.elroVo.FaxStatusDetailList", true, string.Empty);
                        faxProtocolList = getPropertyList<long>(faxProtocolList, 0, propResult, "Selnevel.elroVo.FaxRecipientProtocolList", false, -1L);

                        // Each lookup takes the first property whose name matches
                        // case-insensitively. The `as string` cast leaves null when the value is
                        // not a string.
                        IEnumerable<CDtItemProperty> querys = propResult.Where(p => string.Compare(p.Item, "Selnevel.elroVo.FaxDocumentName", StringComparison.OrdinalIgnoreCase) == 0);
                        List<CDtItemProperty> propList = querys.ToList<CDtItemProperty>();

                        if (propList.Count > 0)
                        {
                            docName = propList[0].Value as string;
                        }

                        querys = propResult.Where(p => string.Compare(p.Item, "Selnevel.elroVo.FaxMachineName", StringComparison.OrdinalIgnoreCase) == 0);
                        propList = querys.ToList<CDtItemProperty>();

                        if (propList.Count > 0)
                        {
                            machineName = propList[0].Value as string;
                        }

                        querys = propResult.Where(p => string.Compare(p.Item, "Selnevel.elroVo.FaxPrinterName", StringComparison.OrdinalIgnoreCase) == 0);
                        propList = querys.ToList<CDtItemProperty>();

                        if (propList.Count > 0)
                        {
                            printerName = propList[0].Value as string;
                        }

                        // Converted with the invariant culture. A value that cannot be converted
                        // throws, and the per-job catch then skips this job entirely.
                        IEnumerable<CDtItemProperty> dataCountQuery = propResult.Where(p => string.Compare(p.Item, "Selnevel.elroVo.FaxDataCount", StringComparison.OrdinalIgnoreCase) == 0);

                        if (dataCountQuery != null)
                        {
                            List<CDtItemProperty> dataCountProps = dataCountQuery.ToList<CDtItemProperty>();

                            if (0 < dataCountProps.Count && dataCountProps[0].Value != null)
                            {
                                dataCount = Convert.ToInt64(dataCountProps[0].Value, CultureInfo.InvariantCulture);
                            }
                        }

                        //--------------------------------
                        // Fax Send History each
                        //--------------------------------
                        foreach (CDtFaxCommInfo commInfo in jobInfo.FaxCommStateList)
                        {
                            // For each communication state the scan restarts at the position of
                            // the job's tracking ID in idList. For idList [A, B, C] and TrackingID
                            // B, index is 1, so entry 0 is never considered. If the ID is not
                            // found, index ends at idList.Count and usually no entry is matched.
                            int index = 0;
                            foreach (string id in idList)
                            {
                                if (id.Equals(jobInfo.TrackingID, StringComparison.OrdinalIgnoreCase))
                                {
                                    break;
                                }

                                index++;
                            }

                            // Scans forward for the number equal to DialData. A match whose status
                            // is neither Unknown nor OK is left as is, and the scan moves on
                            // to a later entry with the same number.
                            for (; index < numberList.Count; index++)
                            {
                                // statusList must be at least as long as numberList. A shorter
                                // list throws here, and the per-job catch skips the whole job.
                                CDtImporterConstants.Logger.LogComment(2, "faxCommStateList[index]=[{0}]", statusList[index].ToString(CultureInfo.InvariantCulture));

                                // [Dial]
                                if (commInfo.DialData.Equals(numberList[index], StringComparison.OrdinalIgnoreCase))
                                {
                                    // Only entries still Unknown or OK take new data. An entry
                                    // already holding, for example, NG or Cancel keeps it, and the
                                    // scan moves on to a later entry with the same number.
                                    if (statusList[index] == (long)DtFaxStatus.Unknown || statusList[index] == (long)DtFaxStatus.OK)
                                    {
                                        // FJH(送信完了時刻) <- CommInfo(StartTime + Time)
                                        if (commInfo.CommTime != null)
                                        {
                                            // The end time is the communication's start time plus
                                            // its elapsed time. It is left unchanged when CommTime
                                            // is null.
                                            endTimeList[index] = commInfo.CommTime.StartTime + commInfo.CommTime.Time;
                                        }

                                        // Import
                                        statusList[index] = (long)convertFaxStatus(commInfo.CommState);

                                        // FJH(送信ページ数) <- FJSA(送信ページ数 : Number of sent pages)
                                        pagesList[index] = (long)commInfo.CompletedPages;

                                        // FJH(通信結果詳細) <- FJSA(通知結果詳細 : Details of notification result)
                                        statusDetailList[index] = commInfo.StatusDetail;

                                        // The stored protocol is reset to 0 only when all of these
                                        // hold: the job is not PreservationError, a protocol list
                                        // exists, the stored value is 2 or 3, and the
                                        // communication's value is 1 or 3. For example, stored 2
                                        // with communication 1 becomes 0, while stored 3 with
                                        // communication 2 is kept. Either way the scan stops, so
                                        // one communication state updates at most one entry.
                                        if (jobInfo.JobState == DtJobState.PreservationError || faxProtocolList == null || (faxProtocolList[index] != 2 && faxProtocolList[index] != 3) || (commInfo.FaxProtocol != 1 && commInfo.FaxProtocol != 3))
                                        {
                                            break;
                                        }

                                        CDtImporterConstants.Logger.LogComment(2, "Fallback. faxProtocolList[index]=[{0}] => commInfo.FaxProtocol=[{1}]", faxProtocolList[index].ToString(CultureInfo.InvariantCulture), commInfo.FaxProtocol.ToString(CultureInfo.InvariantCulture));

                                        faxProtocolList[index] = 0;
                                        break;
                                    }
                                }
                            }
                        }

                        //--------------------------------
                        // update
                        //--------------------------------
                        IList<CDtItemProperty> propListUpdate = new Collection<CDtItemProperty>();
                        // Only the five per-recipient lists are written back; the tracking ID and
                        // number lists are read-only here. Each definition is cloned without its
                        // value and then given the edited list. When the protocol list was absent,
                        // its value is null.
                        CDtItemProperty tmpProp = null;

                        tmpProp = cabinetItemPropDef.GetExtensionItemProperty("Selnevel.elroVo.FaxCommEndTimeList").CloneExceptValue();
                        tmpProp.Value = endTimeList;
                        propListUpdate.Add(tmpProp);

                        tmpProp = cabinetItemPropDef.GetExtensionItemProperty("Selnevel.elroVo.FaxStatusList").CloneExceptValue();
                        tmpProp.Value = statusList;
                        propListUpdate.Add(tmpProp);

                        tmpProp = cabinetItemPropDef.GetExtensionItemProperty("Selnevel.elroVo.FaxCompletedPagesList").CloneExceptValue();
                        tmpProp.Value = pagesList;
                        propListUpdate.Add(tmpProp);

                        tmpProp = cabinetItemPropDef.GetExtensionItemProperty("Selnevel.elroVo.FaxStatusDetailList").CloneExceptValue();
                        tmpProp.Value = statusDetailList;
                        propListUpdate.Add(tmpProp);

                        tmpProp = cabinetItemPropDef.GetExtensionItemProperty("Selnevel.elroVo.FaxRecipientProtocolList").CloneExceptValue();
                        tmpProp.Value = faxProtocolList;
                        propListUpdate.Add(tmpProp);

                        //--------------------------------
                        // Cancel処理
                        //--------------------------------
                        // 処理を中止する
                        if (CancellationPending)
                        {
                            // Cancellation is checked after the lists are built but before any
                            // write, so a cancelled job leaves its item untouched. The outer
                            // finally still returns the jobs written so far.
                            CDtImporterConstants.Logger.LogWarning("CancellationPending is true. Cancel worker procedure at {0} - 0 -.", MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                            // 中断フラグを設定する
                            i_e.Cancel = true;

                            return;
                        }

                        // Order per job: write the item, record the job status under the upload
                        // folder, raise the event, then add the job to the result. If Update
                        // throws, none of the later steps happen for this job.
                        handler.Update(item, propListUpdate);
                        CDtFaxJobInfoList.UpdateStatus(jobInfo, m_uploadFolderPath);

                        // 履歴更新イベントを通知
                        CDtHistoryEventArgs updateeArgs = new CDtHistoryEventArgs(DtHistoryEventType.Update, handler.CabinetPath, item);
                        fireHistoryUpdatededEvent(updateeArgs);

                        // The job is added before the plug-ins run, so a plug-in failure does not
                        // remove it from Result.
                        updatedFaxSendJobInfoList.Add(jobInfo);

                        //---------------------------------
                        // Filter Plugin execute
                        //---------------------------------
                        tmpProp = cabinetItemPropDef.GetBasicItemProperty("Selnevel.elroVo.FaxDocumentName").CloneExceptValue();
                        // These four basic properties are added only after handler.Update has run.
                        // They therefore reach the plug-ins together with the five written lists
                        // but are never written to the item.
                        tmpProp.Value = docName;
                        propListUpdate.Add(tmpProp);

                        tmpProp = cabinetItemPropDef.GetBasicItemProperty("Selnevel.elroVo.FaxMachineName").CloneExceptValue();
                        tmpProp.Value = machineName;
                        propListUpdate.Add(tmpProp);

                        tmpProp = cabinetItemPropDef.GetBasicItemProperty("Selnevel.elroVo.FaxPrinterName").CloneExceptValue();
                        tmpProp.Value = printerName;
                        propListUpdate.Add(tmpProp);

                        tmpProp = cabinetItemPropDef.GetBasicItemProperty("Selnevel.elroVo.FaxDataCount").CloneExceptValue();
                        tmpProp.Value = dataCount;
                        propListUpdate.Add(tmpProp);

                        try
                        {
                            // The first filter setting whose library path matches the job's
                            // (case-insensitive) supplies the post plug-ins. They run in order,
                            // each given the file name and the same property list. A
                            // NotSupportedException while comparing paths is logged and the search
                            // continues; any other failure is logged by the catch below.
                            if (CDtImporterManager.Instance.FilterSettings != null && CDtImporterManager.Instance.FilterSettings.Count > 0)
                            {
                                CDtFilterSetting targetSetting = null;

                                foreach (CDtFilterSetting setting in CDtImporterManager.Instance.FilterSettings)
                                {
                                    try
                                    {
                                        if (jobInfo.LibraryPath.Equals(setting.LibraryPath, StringComparison.OrdinalIgnoreCase))
                                        {
                                            targetSetting = setting;
                                            break;
                                        }
                                    }
                                    catch (NotSupportedException ex)
                                    {
                                        CDtImporterConstants.Logger.LogErrorException(ex);
                                    }
                                }

                                if (targetSetting != null)
                                {
                                    foreach (IDtFilterPlugIn filterPlugin in targetSetting.PostPlugIns)
                                    {
                                        filterPlugin.Execute(jobInfo.FileName, propListUpdate);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            CDtImporterConstants.Logger.LogErrorException(ex);
                        }
                        //---------------------------------
                    }
                    catch (Exception ex)
                    {
                        CDtImporterConstants.Logger.LogErrorException(ex);
                    }
                }
            }
            finally
            {
                // Set in finally, so the caller gets the written jobs after normal completion,
                // cancellation or an exception alike.
                i_e.Result = updatedFaxSendJobInfoList;

                CDtImporterConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_e.Cancel=[{0}]", i_e.Cancel.ToString());
            }

            return;
        }

        /// <summary>
        /// Looks up the connection manager for the library path and reads its fax handler before
        /// connecting. If the manager is not connected, it connects using the importer's owner
        /// window and returns null when that fails.
        /// </summary>
        private static IDtFaxProtocolHandler prepareProtocolHandler(string i_libraryPath)
        {
            IDtConnectionManager conMngr = CDtImporterManager.Instance.GetConnectionManager(i_libraryPath);
            IDtFaxProtocolHandler handler = conMngr.ProtocolHandler as IDtFaxProtocolHandler;

            //------------------
            // forced connect
            //------------------
            if (conMngr.Connected == false)
            {
                if (!conMngr.Connect(CDtImporterManager.Instance.OwnerWindow, true))
                {
                    return null;
                }
            }

            return handler;
        }

        /// <summary>
        /// Requests the seven recipient lists. The result is searched by property name later, so
        /// the order used here is not relied on.
        /// </summary>
        private static IList<CDtItemProperty> prepareRequestProperties(CDtCabinetItemPropertyDefinition i_propDef)
        {
            Collection<CDtItemProperty> propList = new Collection<CDtItemProperty>();
            CDtItemProperty propReq = null;

            propReq = i_propDef.GetExtensionItemProperty("Selnevel.elroVo.FaxRecipientJobTrackingIdList");
            propList.Add(propReq);

            propReq = i_propDef.GetExtensionItemProperty("Selnevel.elroVo.FaxRecipientNumberList");
            propList.Add(propReq);

            propReq = i_propDef.GetExtensionItemProperty("Selnevel.elroVo.FaxStatusList");
            propList.Add(propReq);

            propReq = i_propDef.GetExtensionItemProperty("Selnevel.elroVo.FaxCommEndTimeList");
            propList.Add(propReq);

            propReq = i_propDef.GetExtensionItemProperty("Selnevel.elroVo.FaxCompletedPagesList");
            propList.Add(propReq);

            propReq = i_propDef.GetExtensionItemProperty("Selnevel.elroVo.FaxStatusDetailList");
            propList.Add(propReq);

            propReq = i_propDef.GetExtensionItemProperty("Selnevel.elroVo.FaxRecipientProtocolList");
            propList.Add(propReq);

            return propList;
        }

        /// <summary>
        /// Finds the single property whose name matches exactly; the match is case-sensitive,
        /// unlike the other lookups, and SingleOrDefault throws on duplicates. A found non-null
        /// value is returned cast to IList&lt;T&gt;, which gives null for another type, and
        /// i_propertyList is ignored. Otherwise, with initialization on, i_proopertyCount copies of
        /// the initial value are appended to i_propertyList and it is returned.
        /// </summary>
        private static IList<T> getPropertyList<T>(IList<T> i_propertyList, int i_proopertyCount, IList<CDtItemProperty> i_propList, string i_itemDfine, bool i_initialize, T i_initialValue)
        {
            IList<T> ret = null;

            CDtItemProperty prop = i_propList.SingleOrDefault(x => x.Item == i_itemDfine);

            if (prop != null && prop.Value != null)
            {
                ret = prop.Value as IList<T>;
            }
            else if (i_initialize)
            {
                // With a count of 0 the loop body never runs, so ret stays null even with
                // initialization on. Callers that pass 0 therefore get null for a missing
                // property.
                for (int index = 0; index < i_proopertyCount; index++)
                {
                    i_propertyList.Add(i_initialValue);
                    ret = i_propertyList;
                }
            }

            return ret;
        }

        /// <summary>
        /// None (no state reported) is treated as OK. Any comm state not listed maps to Unknown.
        /// </summary>
        private static DtFaxStatus convertFaxStatus(DtFaxCommState i_commState)
        {
            // Starts as Unknown so that any state not handled below keeps that value.
            DtFaxStatus status = DtFaxStatus.Unknown;

            switch (i_commState)
            {
                case DtFaxCommState.None:
                case DtFaxCommState.NormalEnd:
                    status = DtFaxStatus.OK;
                    break;
                case DtFaxCommState.Executing:
                    status = DtFaxStatus.Processing;
                    break;
                case DtFaxCommState.Wait:
                    status = DtFaxStatus.Waiting;
                    break;
                case DtFaxCommState.ErrorEnd:
                    status = DtFaxStatus.NG;
                    break;
                case DtFaxCommState.Notification:
                    status = DtFaxStatus.Notifying;
                    break;
                case DtFaxCommState.CancelEnd:
                    status = DtFaxStatus.Cancel;
                    break;
            }

            return status;
        }
        #endregion
    }
}
