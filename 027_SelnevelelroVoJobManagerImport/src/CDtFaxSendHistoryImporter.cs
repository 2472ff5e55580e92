/*
 * Runs as a background worker that takes a fax send history (JobHistoryInfo.FJH plus per-entry
 * TIFF and JHR files) from TargetFolder into a local upload folder, uploads new entries to a
 * document library and records the resulting jobs in a local job list. The DoWork handler calls
 * execute, which stages the FJH, resubmits pending tracking jobs while the manager's
 * RestartedTracer flag is unset, then runs upload. upload asks getTargetHistoryList which entries
 * are new by comparing JHDIDs with the saved job list, copies their files, uploads, merges and
 * saves job info, and ends with executePostProcessing, which archives or drops the FJH. Passes
 * share state through the upload folder: an FJH left there is reused, and entries without saved
 * job info are picked up again. With upload disabled in CDtImporterManager, nothing goes to a
 * library and jobs are announced through ImportJobEvent instead of being submitted for tracking.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.JobManager.Trace;

namespace Selnevel.elroVo.JobManager.Import
{
    //*************************************************************************
    //  Class :: CDtFaxSendHistoryImporter
    //  Overview        :   Fax Send History Upload class.
    //  Notes           :   None.
    //*************************************************************************
    internal class CDtFaxSendHistoryImporter : BackgroundWorker
    {
        // --- (constants.begin) ----------------------------------------------
        private const int MAX_CHECK_COUNT_ERROR_IMAGE_LOG = 3;
        // --- (constants.end) ------------------------------------------------

        // --- (member variables.begin) ---------------------------------------
        private string m_uploadFolderPath = null;
        /// <summary>
        /// Set once in the constructor together with m_uploadFolderPath; the upload folder holds
        /// the staged FJH, the copied TIFF/JHR files and the job list, while this folder keeps only
        /// the last FJH whose pass ended with isUploadSuccess true or that seeded the job list.
        /// </summary>
        private string m_historyFolderPath = null;
        // --- (member variables.end) -----------------------------------------

        internal event EventHandler<CDtImportEventArgs> ImportJobEvent;

        /// <summary>
        /// Raised once per history record whose upload and optional check-in both finished,
        /// carrying the cabinet path and the uploaded item; it is not raised for duplicates
        /// resolved through CDtDuplicatedException.Path.
        /// </summary>
        internal event EventHandler<CDtHistoryEventArgs> HistoryUploadedEvent;

        /// <summary>
        /// Source folder of each pass: the FJH and the TIFF/JHR relative paths listed in it are
        /// resolved against this value, which execute and copyHistoryFile read anew on every pass,
        /// so it has to be set before the worker runs.
        /// </summary>
        public string TargetFolder { get; set; }

        /// <summary>
        /// Staged copy of the history, e.g. upload folder U gives U\JobHistoryInfo.FJH on Windows;
        /// whether this file exists decides whether execute copies a fresh FJH from TargetFolder.
        /// </summary>
        private string m_uploadFJHPath
        {
            get { return m_uploadFolderPath + Path.DirectorySeparatorChar + "JobHistoryInfo.FJH"; }
        }

        /// <summary>
        /// Receives the staged FJH from executePostProcessing or from the initial-process branch of
        /// getTargetHistoryList; an older copy is deleted before each move, so only the latest is
        /// kept.
        /// </summary>
        private string m_historyFJHPath
        {
            get { return m_historyFolderPath + Path.DirectorySeparatorChar + "JobHistoryInfo.FJH"; }
        }

        /// <summary>
        /// Checked after each upload pass in execute: when true it is reset and the whole pass runs
        /// again unless cancellation is pending. This class only ever resets it; the true value has
        /// to come from its user.
        /// </summary>
        public bool IsWaiting { get; set; }

        /// <summary>
        /// Hooks importerDoWorkHandler to DoWork and enables cancellation before creating both
        /// folders. Any exception, including one from directory creation, is logged and not
        /// rethrown; the folder paths are stored before creation is tried, so the object is still
        /// usable with them.
        /// </summary>
        public CDtFaxSendHistoryImporter(string i_uploadFolderPath, string i_historyFolderPath)
        {
            try
            {
                CDtImporterConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                this.DoWork += importerDoWorkHandler;
                this.WorkerSupportsCancellation = true;

                m_uploadFolderPath = i_uploadFolderPath;
                m_historyFolderPath = i_historyFolderPath;

                CDtImportIO.CreateDirectory(m_uploadFolderPath);
                CDtImportIO.CreateDirectory(m_historyFolderPath);
            }
            catch (Exception ex)
            {
                CDtImporterConstants.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtImporterConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Wraps the jobs in CDtImportEventArgs and raises ImportJobEvent synchronously. Since it
        /// runs inside DoWork, subscribers execute on the worker's thread-pool thread, and an
        /// exception they throw aborts the rest of the pass before executePostProcessing and is
        /// only logged by importerDoWorkHandler.
        /// </summary>
        private void fireImportJobEvent(IList<CDtFaxSendJobInfo> i_jobInfoList)
        {
            if (ImportJobEvent != null)
            {
                CDtImportEventArgs args = new CDtImportEventArgs();
                args.SetJobs(i_jobInfoList);
                ImportJobEvent(this, args);
            }
        }

        /// <summary>
        /// Subscriber exceptions are caught and logged here, so one failing handler cannot end the
        /// upload loop; null args or no subscribers make the call do nothing.
        /// </summary>
        private void fireHistoryUploadedEventEvent(CDtHistoryEventArgs i_args)
        {
            try
            {
                if (HistoryUploadedEvent != null && i_args != null)
                {
                    CDtImporterConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_args=[{0}]", i_args.ToString());
                    HistoryUploadedEvent(this, i_args);
                    CDtImporterConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                }
            }
            catch (Exception ex)
            {
                CDtImporterConstants.Logger.LogErrorException(ex);
            }
        }

        //*************************************************************************
        //  Method          :  DoWork event handler.
        //  Overview        :   Upload fax send history from local device.
        //  Arguments       :   sender - Sender.
        //                :   e - Event arguments.
        //  Return value    :   None.
        //*************************************************************************
        private void importerDoWorkHandler(object sender, DoWorkEventArgs i_e)
        {
            // Worker entry point. The worker must be started with a bool argument: true means a
            // cold start, which first saves an empty job list when none exists. A null or non-bool
            // argument makes the cast throw, which is logged and skips the pass. Because every
            // exception is caught here, RunWorkerCompleted sees no Error for a failed pass.
            if (i_e == null)
            {
                CDtImporterConstants.Logger.LogError(" DoWorkEventArgs e is null at " + "{0}.", MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                return;
            }

            try
            {
                CDtImporterConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_e.Cancel=[{0}]", i_e.Cancel.ToString());

                if ((bool)i_e.Argument)
                {// 注意：アップロード設定の前回実装が間違ったままリリースしてしまったため　
                    // コールドスタート時のみ、暫定対処としてFaxJobInfoList.xml がない場合、初期化するようにする。
                    Collection<CDtFaxSendJobInfo> empty = new Collection<CDtFaxSendJobInfo>();
                    // Once a job list file exists, getTargetHistoryList compares the history
                    // against it instead of seeding it from the whole history, provided the file
                    // reads back as non-null.
                    if (!CDtFaxJobInfoList.IsExist(m_uploadFolderPath))
                    {
                        CDtFaxJobInfoList.Save(empty, m_uploadFolderPath);
                    }
                }

                execute(i_e);
            }
            catch (Exception ex)
            {
                CDtImporterConstants.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtImporterConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_e.Cancel=[{0}]", i_e.Cancel.ToString());
            }
        }

        /// <summary>
        /// One import pass: stage the FJH, stop when it cannot be read, resubmit pending tracking
        /// jobs, then upload. There is no catch here; exceptions reach importerDoWorkHandler, and
        /// the staged FJH then stays in the upload folder to be reused by the next pass.
        /// </summary>
        private void execute(DoWorkEventArgs i_e)
        {
            try
            {
                CDtImporterConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_e.Cancel=[{0}]", i_e.Cancel.ToString());

                string sourceFJHPath = TargetFolder + Path.DirectorySeparatorChar + "JobHistoryInfo.FJH";
                // The copy from TargetFolder is taken only when no staged FJH exists, so an FJH
                // left by an aborted, cancelled or disconnected pass is processed again rather
                // than replaced by a newer one.
                if (!File.Exists(m_uploadFJHPath))
                {
                    CDtImportIO.Copy(sourceFJHPath, m_uploadFJHPath);
                }
                // An FJH must yield a non-null record list. If not, the job list is made to exist
                // and the staged copy is deleted, so the next pass copies a fresh one; if ReadAll
                // throws instead, the exception leaves execute and the staged file is kept.
                if (!checkFJHFile(m_uploadFolderPath))
                {
                    CDtImporterConstants.Logger.LogComment(2u, "Not Exist FJH File.");
                    initializeJobInfoFileNotFJH();
                    CDtImportIO.Delete(m_uploadFJHPath);
                    return;
                }

                // 操作ツールの生成ジョブに対して、Trackingを投げる　
                if (CDtImporterManager.Instance.IsEnableUpload && !CDtImporterManager.Instance.RestartedTracer)
                {
                    // Guarded by RestartedTracer on the manager singleton: every saved job not in
                    // Error, Completed or Canceled state and with a TrackingID is resubmitted to
                    // the trace manager. The flag is set afterwards even when the list could not
                    // be read, so a read failure does not cause another attempt.
                    CDtImporterConstants.Logger.LogComment(2u, "Restart Add Tracer Job.");
                    Collection<CDtFaxSendJobInfo> collection = null;
                    try
                    {
                        collection = CDtFaxJobInfoList.Read(m_uploadFolderPath);
                    }
                    catch (Exception ex)
                    {
                        CDtImporterConstants.Logger.LogErrorException(ex);
                    }
                    if (collection != null)
                    {
                        foreach (CDtFaxSendJobInfo item in collection)
                        {
                            if (item.JobState != DtJobState.Error
                                && item.JobState != DtJobState.Completed
                                && item.JobState != DtJobState.Canceled
                                && !string.IsNullOrEmpty(item.TrackingID))
                            {
                                submittJob(item);
                            }
                        }
                    }
                    CDtImporterManager.Instance.RestartedTracer = true;
                    CDtImporterConstants.Logger.LogComment(2u, "RestartedTracer = {0}", CDtImporterManager.Instance.RestartedTracer);
                }

                // Cancellation is only polled at fixed points (here, inside upload and before a
                // rerun); setting i_e.Cancel marks the result as cancelled for RunWorkerCompleted.
                if (CancellationPending)
                {
                    CDtImporterConstants.Logger.LogWarning("CancellationPending is true. Cancel worker procedure at {0} - 0 -.", MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                    i_e.Cancel = true;
                    return;
                }

                upload(i_e);

                // ウエイト要求の場合、回線が取れないなどの理由で処理を行えない場合は、一定時間ウエイトして再び処理を行う　
                if (IsWaiting)
                {
                    IsWaiting = false;
                    if (CancellationPending)
                    {
                        CDtImporterConstants.Logger.LogWarning("CancellationPending is true. Cancel worker procedure at {0} - 1 -.", MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                        i_e.Cancel = true;
                    }
                    else
                    {
                        // The rerun is a recursive call on the same thread; it copies a fresh FJH
                        // from TargetFolder only if the previous pass moved or deleted the staged
                        // one.
                        execute(i_e);
                    }
                }
 
            }
            finally
            {
                CDtImporterConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_e.Cancel=[{0}]", i_e.Cancel.ToString());
            }
        }

        /// <summary>
        /// Returns false when ReadAll gives null or a null JobHistoryList; an empty list still
        /// counts as valid. Read errors are not caught and reach the caller, while the finally
        /// block logs the result either way.
        /// </summary>
        private static bool checkFJHFile(string i_directoryPath)
        {
            bool isOK = true;
            CDtImporterConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            try
            {
                CDtFaxSendHistoryData cDtFaxSendHistoryData = CDtFaxSendHistoryReader.ReadAll(i_directoryPath);
                if (cDtFaxSendHistoryData == null || cDtFaxSendHistoryData.JobHistoryList == null)
                {
                    isOK = false;
                }
            }
            finally
            {
                CDtImporterConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "isOK=[{0}]", isOK.ToString());
            }
            return isOK;
        }

        //*************************************************************************
        //  Method          :   Upload
        //  Overview        :   Upload.
        //  Arguments       :   i_e - Event arguments.
        //  Return value    :   None.
        //*************************************************************************
        private void upload(DoWorkEventArgs i_e)
        {
            // For each target entry the history data is read through the copied TIFF path, each
            // record in it is uploaded to the library chosen by filter or to the default one,
            // converted to job info, merged, saved and then submitted for tracking or announced.
            // isUploadSuccess becomes false on any failed upload or unresolved duplicate and
            // decides whether executePostProcessing archives or drops the FJH.
            string methodName = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name;
            try
            {
                CDtImporterConstants.Logger.LogFunctionStart(methodName, "i_e.Cancel=[{0}]", i_e.Cancel.ToString());

                // アップロードの対象とするかの条件がFilterSettingsで変更すると、
                // 途中でアップロード未実行でもリモートパネル登録のみ行うようになってしまうため変更しない　
                bool filterCompleted = CDtImporterManager.Instance.IsEnableUpload;
                // Null means nothing may be processed: the FJH was unreadable, or the job list was
                // missing and has just been seeded, with the FJH already moved. Returning here
                // skips executePostProcessing, so in the unreadable case the staged FJH stays for
                // the next pass.
                Collection<CDtFaxSendHistory> collection = getTargetHistoryList(filterCompleted);
                if (collection == null)
                {
                    return;
                }

                if (CancellationPending)
                {
                    CDtImporterConstants.Logger.LogWarning("CancellationPending at {0} - 0 -.", methodName);
                    i_e.Cancel = true;
                    return;
                }

                // Starts true and is only ever set to false, so a pass with zero targets archives
                // the FJH.
                bool isUploadSuccess = true;
                if (collection.Count > 0)
                {
                    // Filter設定無しの場合のみ接続を確立しておく
                    IDtConnectionManager cM_default = null;
                    IDtFaxProtocolHandler dIP_default = null;
                    CDtCabinetCapability cDtCabinetCapability = null;
                    CDtCabinetItemPropertyDefinition cDtCabinetItemPropertyDefinition = null;

                    if (CDtImporterManager.Instance.IsEnableUpload)
                    {
                        // Without filter settings every record goes to one default library, so one
                        // connection with its cabinet capability and property definitions is
                        // obtained up front. If it cannot connect, the method returns before
                        // copying or post-processing, which leaves the staged FJH for the next
                        // pass.
                        if (CDtImporterManager.Instance.FilterSettings == null || CDtImporterManager.Instance.FilterSettings.Count == 0)
                        {
                            cM_default = CDtImporterManager.Instance.GetConnectionManager(null);
                            dIP_default = cM_default.ProtocolHandler as IDtFaxProtocolHandler;
                            if (!cM_default.Connected && !cM_default.Connect(CDtImporterManager.Instance.OwnerWindow, true))
                            {
                                return;
                            }

                            CDtItem parentItem = new CDtLibraryItem(dIP_default.CabinetPath)
                            {
                                ID = "Selnevel.elroVo.Fax"
                            };
                            cDtCabinetCapability = dIP_default.GetCabinetCapability(parentItem);
                            cDtCabinetItemPropertyDefinition = dIP_default.GetItemPropertyDefinitions(parentItem);
                        }
                    }

                    // Upload
                    copyHistoryFile(collection);

                    // The loop reads the local copies made just above; an entry whose TIFF did not
                    // exist in TargetFolder has no local copy and contributes nothing if Read
                    // returns null for it.
                    foreach (CDtFaxSendHistory item in collection)
                    {
                        // Returning on cancellation skips executePostProcessing, so the staged FJH
                        // and the copied files remain; the next pass reuses the FJH, and
                        // copyHistoryFile skips files that already exist locally.
                        if (CancellationPending)
                        {
                            CDtImporterConstants.Logger.LogWarning("CancellationPending at {0} - 1 -.", methodName);
                            i_e.Cancel = true;
                            return;
                        }

                        // Set by getTargetHistoryList when the saved job has a file name but no
                        // tracking ID; a non-empty value switches Upload to replace mode and
                        // removes the reupload entry after success.
                        string reuploadFileName = item.ReuploadFileName;

                        string absuluteFilePath = m_uploadFolderPath + Path.DirectorySeparatorChar + item.TIFFRelativeFilePath;
                        CDtFaxSendHistoryData historyData = CDtFaxSendHistoryReader.Read(m_uploadFolderPath, absuluteFilePath);
                        // A null result or an empty record list skips the entry without touching
                        // isUploadSuccess, so such an entry does not keep the FJH from being
                        // archived.
                        if (historyData != null)
                        {
                            if (historyData.JobHistoryList == null || historyData.JobHistoryList.Count == 0)
                            {
                                continue;
                            }

                            // Job info for all records of this entry is collected here and saved
                            // in one call after the inner loop; it stays null when every record is
                            // skipped, so nothing is saved, submitted or announced for the entry.
                            IList<CDtFaxSendJobInfo> target = null;
                            foreach (CDtFaxSendHistory historyItem in historyData.JobHistoryList)
                            {
                                string uploadFolderItemID = null;
                                string uploadItemContainer = null;
                                // With upload disabled the whole block is skipped, and records go
                                // straight to job info conversion without a library path or file
                                // name.
                                if (CDtImporterManager.Instance.IsEnableUpload)
                                {
                                    // NOTE:  ArchivingIDで対象Filter検索
                                    CDtFilterSetting matchedFilter = null;

                                    if (CDtImporterManager.Instance.FilterSettings != null && CDtImporterManager.Instance.FilterSettings.Count > 0)
                                    {
                                        // NOTE:  ArchivingIDで対象Filter検索
                                        string dmsPath = null;
                                        // The first filter whose key property and value match the
                                        // record wins; a filter that throws NotSupportedException
                                        // for this record is logged and passed over.
                                        foreach (CDtFilterSetting filterSetting in CDtImporterManager.Instance.FilterSettings)
                                        {
                                            try
                                            {
                                                if (CDtFaxSendHistoryConverter.IsMatchFilter(filterSetting.KeyPropertyName, filterSetting.KeyPropertyValue, historyItem))
                                                {
                                                    matchedFilter = filterSetting;
                                                    dmsPath = matchedFilter.LibraryPath;
                                                    break;
                                                }
                                            }
                                            catch (NotSupportedException ex)
                                            {
                                                CDtImporterConstants.Logger.LogErrorException(ex);
                                            }
                                        }

                                        // A record matching no filter gets no upload and no job
                                        // info in this pass, and isUploadSuccess is left
                                        // unchanged.
                                        if (string.IsNullOrEmpty(dmsPath))
                                        {
                                            // Continue
                                            continue;
                                        }

                                        // 接続
                                        cM_default = CDtImporterManager.Instance.GetConnectionManager(dmsPath);
                                        // The connection, protocol handler, cabinet capability and
                                        // definitions are replaced for each matched record, so the
                                        // rest of this iteration works against the filter's
                                        // library.
                                        dIP_default = (cM_default.ProtocolHandler as IDtFaxProtocolHandler);
                                        // A failed connection for a filter's library skips only
                                        // this entry. It does not clear isUploadSuccess.
                                        if (!cM_default.Connected && !cM_default.Connect(CDtImporterManager.Instance.OwnerWindow, true))
                                        {
                                            continue;
                                        }

                                        CDtItem faxParentItem = new CDtLibraryItem(dIP_default.CabinetPath)
                                        {
                                            ID = "Selnevel.elroVo.Fax"
                                        };
                                        cDtCabinetCapability = dIP_default.GetCabinetCapability(faxParentItem);
                                        cDtCabinetItemPropertyDefinition = dIP_default.GetItemPropertyDefinitions(faxParentItem);
                                    }

                                    // The reupload name is held by the outer entry, so it is
                                    // copied onto each record before the record is converted to
                                    // item properties.
                                    if (!string.IsNullOrEmpty(reuploadFileName))
                                    {
                                        historyItem.ReuploadFileName = reuploadFileName;
                                    }
                                    IList<CDtItemProperty> list = CDtFaxSendHistoryConverter.ConvertToItemProperty(historyItem, cDtCabinetItemPropertyDefinition);

                                    // Tracking IDがないHistoryデータはスキップ　
                                    if (!validateProperties(list))
                                    {
                                        continue;
                                    }

                                    // ステータスがない場合、ComponentからエラーがあがってくるのでProcessing Status属性を追加　
                                    CDtItemProperty processingStatusProperty = getProcessingStatus(historyItem, cDtCabinetItemPropertyDefinition);
                                    if (processingStatusProperty != null)
                                    {
                                        list.Add(processingStatusProperty);
                                    }

                                    string reuploadFileNameOnly = null;

                                    // The leaf name is used only in log lines and to register a
                                    // reupload job when a first upload fails.
                                    CDtItemProperty leafNameProperty = list.SingleOrDefault((CDtItemProperty x) => x.Item == "Selnevel.elroVo.FileLeafName");
                                    if (leafNameProperty != null && leafNameProperty.Value != null)
                                    {
                                        reuploadFileNameOnly = leafNameProperty.Value.ToString();
                                    }

                                    CDtItem cDtItem = null;
                                    try
                                    {
                                        // プレフィルタプラグイン処理
                                        try
                                        {
                                            // Pre-filter plug-ins receive the TIFF path and the
                                            // property list before upload; an exception is logged
                                            // and skips the filter's remaining plug-ins, but the
                                            // upload still runs.
                                            if (matchedFilter != null)
                                            {
                                                foreach (IDtFilterPlugIn fp in matchedFilter.PrePlugIns)
                                                {
                                                    fp.Execute(historyItem.TIFFFilePath, list);
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            CDtImporterConstants.Logger.LogErrorException(ex);
                                        }

                                        // Upload処理
                                        bool replaceOption = !string.IsNullOrEmpty(reuploadFileName);
                                        // A returned item gives the job its FileName (the item's
                                        // Location) and LibraryPath (the handler's CabinetPath); a
                                        // null item leaves both unset and later logs that the
                                        // location is null.
                                        cDtItem = dIP_default.Upload(historyItem.TIFFFilePath, list, replaceOption);

                                        if (cDtItem != null)
                                        {
                                            uploadFolderItemID = cDtItem.Location;
                                            uploadItemContainer = dIP_default.CabinetPath;
                                        }

                                        // Check-in is done only for cabinets with check-in
                                        // management, as a minor version step with an empty
                                        // comment; an exception here is handled by the general
                                        // catch below like a failed upload.
                                        if (cDtCabinetCapability.CheckinManagement)
                                        {
                                            dIP_default.CheckIn(cDtItem, DtVersionType.MINOR_UP, string.Empty);
                                        }

                                        CDtHistoryEventArgs args = new CDtHistoryEventArgs(DtHistoryEventType.Upload, dIP_default.CabinetPath, cDtItem);
                                        fireHistoryUploadedEventEvent(args);
                                    }
                                    catch (CDtDuplicatedException ex2)
                                    {
                                        CDtImporterConstants.Logger.LogErrorException(ex2);
                                        // A duplicate with a known Path counts as success: that
                                        // path becomes the item location and processing goes on to
                                        // job info. Without a path the record clears
                                        // isUploadSuccess and produces no job info.
                                        if (string.IsNullOrEmpty(ex2.Path))
                                        {
                                            CDtImporterConstants.Logger.LogError("!!! Upload File Duplicated !!! :[{0}]/[{1}]", historyItem.JHDID, reuploadFileNameOnly);
                                            isUploadSuccess = false;
                                            continue;
                                        }
                                        CDtImporterConstants.Logger.LogError("Upload Duplicated :[{0}]/[{1}]", historyItem.JHDID, reuploadFileNameOnly);
                                        uploadFolderItemID = ex2.Path;
                                    }
                                    catch (Exception ex)
                                    {
                                        CDtImporterConstants.Logger.LogError("Upload Error. [{0}]/[{1}]", historyItem.JHDID, reuploadFileNameOnly);
                                        CDtImporterConstants.Logger.LogErrorException(ex);
                                        // A reupload job is registered only for a first attempt
                                        // with a known leaf name; when a reupload itself fails,
                                        // its existing reupload entry is kept as it is.
                                        if (string.IsNullOrEmpty(reuploadFileName) && !string.IsNullOrEmpty(reuploadFileNameOnly))
                                        {
                                            CDtImporterConstants.Logger.LogError("set reupload target:[{0}]/[{1}]", historyItem.JHDID, reuploadFileNameOnly);
                                            CDtFaxJobInfoList.AddReuploadJob(historyItem.JHDID, reuploadFileNameOnly, m_uploadFolderPath);
                                        }

                                        isUploadSuccess = false;
                                        continue;
                                    }

                                    // アップロード再実行の場合
                                    if (!string.IsNullOrEmpty(reuploadFileName))
                                    {
                                        // Reached after a normal upload or a resolved duplicate;
                                        // removing the reupload entry means later passes no longer
                                        // treat this job as pending.
                                        CDtImporterConstants.Logger.LogError("reupload success:[{0}]/[{1}]", historyItem.JHDID, reuploadFileName);
                                        CDtFaxJobInfoList.RemoveReuploadJob(historyItem.JHDID, reuploadFileName, m_uploadFolderPath);
                                    }
                                }

                                // One record can expand into several job infos; mergeMultiJobInfo
                                // folds those sharing a tracking ID or Windows job ID into one
                                // before they are stored.
                                IList<CDtFaxSendJobInfo> jobInfos = mergeMultiJobInfo(CDtFaxSendHistoryConverter.ConvertToJobInfo(historyItem));
                                if (target == null)
                                {
                                    target = new List<CDtFaxSendJobInfo>();
                                }
                                foreach (CDtFaxSendJobInfo jobInfo in jobInfos)
                                {
                                    target.Add(jobInfo);
                                    CDtImporterConstants.Logger.LogComment(2u, "{0}::: ::: jobInfo=[{1}]", methodName, jobInfo.ToFullString());
                                    if (jobInfo.FaxCommStateList != null && jobInfo.FaxCommStateList.Count > 0)
                                    {
                                        foreach (CDtFaxCommInfo faxCommState in jobInfo.FaxCommStateList)
                                        {
                                            CDtImporterConstants.Logger.LogComment(2u, "commInfo=[{0}]", faxCommState.ToString());
                                        }
                                    }

                                    if (CDtImporterManager.Instance.IsEnableUpload)
                                    {
                                        // Every job info from this record gets the same library
                                        // path and item location, taken from this record's upload.
                                        if (!string.IsNullOrEmpty(uploadFolderItemID))
                                        {
                                            jobInfo.LibraryPath = uploadItemContainer;
                                            jobInfo.FileName = uploadFolderItemID;
                                        }
                                        else
                                        {
                                            CDtImporterConstants.Logger.LogError("uploadItemLocation is null.");
                                        }
                                    }
                                }
                            }

                            // Save
                            if (target != null)
                            {
                                // The job list is written before any tracking submission, so the
                                // jobs are recorded even if a submission throws and aborts the
                                // pass.
                                CDtFaxJobInfoList.Add(target, m_uploadFolderPath);

                                // Trackingへ登録　
                                if (CDtImporterManager.Instance.IsEnableUpload)
                                {
                                    foreach (CDtFaxSendJobInfo jobInfo in target)
                                    {
                                        submittJob(jobInfo);
                                    }
                                }
                                else
                                { // ローカルに保存されたジョブ情報を再通知します　
                                    // A new list is handed to subscribers, so later changes to
                                    // target do not reach them.
                                    List<CDtFaxSendJobInfo> jobs = new List<CDtFaxSendJobInfo>(target);
                                    fireImportJobEvent(jobs);
                                }
                            }
                        }
                    }

                    // Local TIFF and JHR of every target entry are deleted whatever its outcome;
                    // the FJH is archived only if isUploadSuccess stayed true, otherwise it is
                    // deleted.
                    executePostProcessing(collection, true, isUploadSuccess);
                    return;
                }

                // No target entries: the FJH is archived because isUploadSuccess is still true
                // here, and there are no local files to delete.
                executePostProcessing(null, false, isUploadSuccess);
            }
            finally
            {
                CDtImporterConstants.Logger.LogLocalFunctionEnd(methodName, "i_e.Cancel=[{0}]", i_e.Cancel.ToString());
            }
        }

        /// <summary>
        /// Copies each target's TIFF and JHR from TargetFolder to the same relative path under the
        /// upload folder. A file is copied only when missing locally and present at the source, so
        /// leftovers from an interrupted pass are kept and missing sources are skipped without
        /// error.
        /// </summary>
        private void copyHistoryFile(Collection<CDtFaxSendHistory> i_targetHistoryList)
        {
            // アップロード対象ファイルをローカルフォルダにコピー
            foreach (CDtFaxSendHistory i_targetHistory in i_targetHistoryList)
            {
                string sourceFilePath = TargetFolder + Path.DirectorySeparatorChar + i_targetHistory.TIFFRelativeFilePath;
                string sourceJHRFilePath = TargetFolder + Path.DirectorySeparatorChar + i_targetHistory.JHRRelativeFilePath;
                string targetFilePath = m_uploadFolderPath + Path.DirectorySeparatorChar + i_targetHistory.TIFFRelativeFilePath;
                string targetJHRFilePath = m_uploadFolderPath + Path.DirectorySeparatorChar + i_targetHistory.JHRRelativeFilePath;

                if (!File.Exists(targetFilePath) && File.Exists(sourceFilePath))
                {
                    CDtImportIO.Copy(sourceFilePath, targetFilePath);
                }

                if (!File.Exists(targetJHRFilePath) && File.Exists(sourceJHRFilePath))
                {
                    CDtImportIO.Copy(sourceJHRFilePath, targetJHRFilePath);
                }
            }
        }

        /// <summary>
        /// Valid means the tracking-ID list property exists exactly once, holds an
        /// IList&lt;string&gt;, and at least one item parses as a GUID; e.g. a list of one non-GUID
        /// text and one GUID is valid, while an empty list is not. Single throws
        /// InvalidOperationException when the property is missing or repeated, which is caught and
        /// yields false.
        /// </summary>
        private static bool validateProperties(IList<CDtItemProperty> i_properties)
        {
            bool isValid = false;
            try
            {
                CDtImporterConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                if (i_properties == null || i_properties.Count == 0)
                {
                    CDtImporterConstants.Logger.LogError("i_properties is null oe empty.");
                    return isValid;
                }

                try
                {
                    CDtItemProperty cDtItemProperty = i_properties.Single((CDtItemProperty x) => x.Item == "Selnevel.elroVo.FaxRecipientJobTrackingIdList");
                    if (cDtItemProperty != null && cDtItemProperty.Value != null)
                    {
                        IList<string> list = (cDtItemProperty.Value as IList<string>);
                        if (list == null || list.Count == 0)
                        {
                            CDtImporterConstants.Logger.LogError("trackingIDList is null oe empty.");
                        }
                        else
                        {
                            foreach (string item in list)
                            {
                                Guid result = Guid.Empty;
                                if (Guid.TryParse(item, out result))
                                {
                                    isValid = true;
                                }
                                else
                                {
                                    CDtImporterConstants.Logger.LogError("Failed to parse GUID=[{0}].", item);
                                }
                            }
                        }
                    }
                    else
                    {
                        CDtImporterConstants.Logger.LogError("propertyID is null oe empty.");
                    }
                }
                catch (InvalidOperationException ex)
                {
                    CDtImporterConstants.Logger.LogErrorException(ex);
                }

                return isValid;
            }
            finally
            {
                CDtImporterConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "isValid=[{0}]", isValid.ToString());
            }
        }

        /// <summary>
        /// When the definition offers the extension property named in the call, returns a clone of
        /// it without value, filled with one 100 per recipient: RecipientCount 3 gives [100, 100,
        /// 100] and 0 gives an empty list. Otherwise returns null and the caller adds nothing.
        /// </summary>
        private static CDtItemProperty getProcessingStatus(CDtFaxSendHistory i_jobHistory, CDtCabinetItemPropertyDefinition i_definition)
        {
            try
            {
                CDtImporterConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                CDtItemProperty extensionItemProperty = i_definition.GetExtensionItemProperty("Selnevel.elroVo.FaxStatusList");
                if (extensionItemProperty != null)
                {
                    IList<long> list = new Collection<long>();
                    int recipientCount = i_jobHistory.RecipientCount;
                    for (int i = 0; i < recipientCount; i++)
                    {
                        list.Add(100L);
                    }
                    CDtItemProperty cDtItemProperty = extensionItemProperty.CloneExceptValue();
                    cDtItemProperty.Value = list;
                    return cDtItemProperty;
                }
                return null;
            }
            finally
            {
                CDtImporterConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Groups job infos by TrackingID, or by WindowsJobID when TrackingID is empty. Only if
        /// some group has more than one member is a new list built, where the first member of each
        /// group takes the FaxCommStateList entries of the others in place; e.g. IDs A, A, B give
        /// two results, A holding both comm lists. The result is built from the tracking-ID groups
        /// when there are any, else from the Windows job ID groups, in Hashtable key order rather
        /// than input order.
        /// </summary>
        private static IList<CDtFaxSendJobInfo> mergeMultiJobInfo(IList<CDtFaxSendJobInfo> i_jobInfos)
        {
            if (i_jobInfos == null || i_jobInfos.Count == 0)
            {
                return i_jobInfos;
            }
            try
            {
                CDtImporterConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                bool isNeedMerge = false;
                Hashtable byTrackingID = Hashtable.Synchronized(new Hashtable());
                Hashtable byWindowsJobID = Hashtable.Synchronized(new Hashtable());
                foreach (CDtFaxSendJobInfo item in i_jobInfos)
                {
                    if (!string.IsNullOrEmpty(item.TrackingID))
                    {
                        List<CDtFaxSendJobInfo> jobGroup = byTrackingID[item.TrackingID] as List<CDtFaxSendJobInfo>;
                        if (jobGroup == null)
                        {
                            List<CDtFaxSendJobInfo> newJobGroup = new List<CDtFaxSendJobInfo>();
                            newJobGroup.Add(item);
                            byTrackingID.Add(item.TrackingID, newJobGroup);
                        }
                        else
                        {
                            jobGroup.Add(item);
                            isNeedMerge = true;
                        }
                    }
                    else if (item.WindowsJobID != 0)
                    {
                        List<CDtFaxSendJobInfo> jobGroup = byWindowsJobID[item.WindowsJobID] as List<CDtFaxSendJobInfo>;
                        if (jobGroup == null)
                        {
                            List<CDtFaxSendJobInfo> newJobGroup = new List<CDtFaxSendJobInfo>();
                            newJobGroup.Add(item);
                            byWindowsJobID.Add(item.WindowsJobID, newJobGroup);
                        }
                        else
                        {
                            jobGroup.Add(item);
                            isNeedMerge = true;
                        }
                    }
                }

                if (isNeedMerge)
                {
                    List<CDtFaxSendJobInfo> mergedJobInfos = new List<CDtFaxSendJobInfo>();
                    if (byTrackingID != null && byTrackingID.Count > 0)
                    {
                        foreach (string key in byTrackingID.Keys)
                        {
                            List<CDtFaxSendJobInfo> jobGroup = byTrackingID[key] as List<CDtFaxSendJobInfo>;
                            CDtFaxSendJobInfo mergedJobInfo = null;
                            foreach (CDtFaxSendJobInfo jobInfo in jobGroup)
                            {
                                if (mergedJobInfo == null)
                                {
                                    mergedJobInfo = jobInfo;
                                }
                                else
                                {
                                    foreach (CDtFaxCommInfo faxCommState in jobInfo.FaxCommStateList)
                                    {
                                        mergedJobInfo.FaxCommStateList.Add(faxCommState);
                                    }
                                }
                            }

                            mergedJobInfos.Add(mergedJobInfo);
                        }
                    }
                    else if (byWindowsJobID != null && byWindowsJobID.Count > 0)
                    {
                        foreach (int windowsJobID in byWindowsJobID.Keys)
                        {
                            List<CDtFaxSendJobInfo> jobGroup = byWindowsJobID[windowsJobID] as List<CDtFaxSendJobInfo>;
                            CDtFaxSendJobInfo mergedJobInfo = null;
                            foreach (CDtFaxSendJobInfo jobInfo in jobGroup)
                            {
                                if (mergedJobInfo == null)
                                {
                                    mergedJobInfo = jobInfo;
                                }
                                else
                                {
                                    foreach (CDtFaxCommInfo faxCommState in jobInfo.FaxCommStateList)
                                    {
                                        mergedJobInfo.FaxCommStateList.Add(faxCommState);
                                    }
                                }
                            }

                            mergedJobInfos.Add(mergedJobInfo);
                        }
                    }

                    return mergedJobInfos;
                }

                return i_jobInfos;
            }
            finally
            {
                CDtImporterConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Ends a pass. On success the staged FJH replaces the history copy, otherwise it is
        /// deleted, so the next pass copies a fresh one from TargetFolder. Exceptions are logged
        /// and swallowed, so a failed deletion stops the remaining deletions but not the worker.
        /// </summary>
        private void executePostProcessing(Collection<CDtFaxSendHistory> i_targetHistoryList, bool i_includeTIFFJHR, bool i_isUploadSuccess)
        {
            try
            {
                CDtImporterConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_includeTIFFJHR=[{0}], i_isUploadSuccess=[{1}]", i_includeTIFFJHR.ToString(), i_isUploadSuccess.ToString());

                // Move FJH to upload folder.
                if (i_isUploadSuccess)
                {
                    if (File.Exists(m_historyFJHPath))
                    {
                        CDtImportIO.Delete(m_historyFJHPath);
                    }
                    CDtImportIO.Move(m_uploadFJHPath, m_historyFJHPath);
                }
                else if (File.Exists(m_uploadFJHPath))
                {
                    CDtImportIO.Delete(m_uploadFJHPath);
                }

                // Delete TIFF and JHR
                if (i_includeTIFFJHR)
                {
                    // i_targetHistoryList has to be non-null whenever i_includeTIFFJHR is true;
                    // upload passes the target collection in exactly that case.
                    foreach (CDtFaxSendHistory i_targetHistory in i_targetHistoryList)
                    {
                        string tiffLocalFilPath = m_uploadFolderPath + Path.DirectorySeparatorChar + i_targetHistory.TIFFRelativeFilePath;
                        string jhrLocalfilePath = m_uploadFolderPath + Path.DirectorySeparatorChar + i_targetHistory.JHRRelativeFilePath;
                        deleteTIFFAndJHR(tiffLocalFilPath, jhrLocalfilePath);
                    }
                }
            }
            catch (Exception ex)
            {
                CDtImporterConstants.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtImporterConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Deletes the TIFF, the JHR and then the folder holding the TIFF. Exceptions are not
        /// caught here and end the caller's loop over the remaining entries.
        /// </summary>
        private static void deleteTIFFAndJHR(string i_tiffFilePath, string i_jhrFilePath)
        {
            try
            {
                CDtImporterConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                CDtImportIO.Delete(i_tiffFilePath);
                CDtImportIO.Delete(i_jhrFilePath);
                CDtImportIO.DeleteDirectory(Path.GetDirectoryName(i_tiffFilePath));
            }
            finally
            {
                CDtImporterConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Picks the entries of the staged FJH that still need processing by comparing JHDIDs,
        /// ignoring case, with the saved job list. Returns null when the FJH is unreadable or the
        /// job list could not be obtained; in the latter case the list is rebuilt from the whole
        /// history and the FJH archived, so nothing listed at that moment is uploaded. Otherwise
        /// returns the targets, possibly none, after pruning the job list.
        /// </summary>
        private Collection<CDtFaxSendHistory> getTargetHistoryList(bool i_filterCompleted)
        {
            Collection<CDtFaxSendHistory> collection = null;
            CDtFaxSendHistoryData cDtFaxSendHistoryData = CDtFaxSendHistoryReader.ReadAll(m_uploadFolderPath);
            if (cDtFaxSendHistoryData == null || cDtFaxSendHistoryData.JobHistoryList == null)
            {
                return collection;
            }

            Collection<CDtFaxSendJobInfo> savedJobInfos = null;
            try
            {
                savedJobInfos = CDtFaxJobInfoList.Read(m_uploadFolderPath);
            }
            catch (XmlException ex)
            {
                CDtImporterConstants.Logger.LogErrorException(ex);
                // If the job list still fails to parse after five more reads 500 ms apart,
                // savedJobInfos stays null and the initial-process branch below rebuilds the whole
                // job list from the current send history. A later successful read is kept, because
                // a failed retry does not overwrite savedJobInfos.
                for (int i = 0; i < 5; i++)
                {
                    try
                    {
                        savedJobInfos = CDtFaxJobInfoList.Read(m_uploadFolderPath);
                    }
                    catch (XmlException)
                    {
                        CDtImporterConstants.Logger.LogError("Retry read FaxJobInfoList.xml.");
                    }
                    Thread.Sleep(500);
                }
            }
            // initial process.
            if (savedJobInfos == null)
            {
                // Seeding records every current entry by its job info, so only entries whose JHDID
                // is missing from that list become targets in later passes; the FJH is archived
                // without uploading.
                initializeJobInfoFile(cDtFaxSendHistoryData);
                if (File.Exists(m_historyFJHPath))
                {
                    CDtImportIO.Delete(m_historyFJHPath);
                }
                CDtImportIO.Move(m_uploadFJHPath, m_historyFJHPath);
                return collection;
            }

            collection = new Collection<CDtFaxSendHistory>();
            if (cDtFaxSendHistoryData.JobHistoryList.Count > 0)
            {
                foreach (var item in cDtFaxSendHistoryData.JobHistoryList)
                {
                    bool isTarget = true;
                    // RCNで分割保存している場合は、Upload対象外とする
                    if (item.InvalidData)
                    {
                        // Invalid entries are not uploaded; with upload enabled each pass that
                        // sees one raises its error image log count through saveErrorImageLogFile.
                        isTarget = false;
                        if (CDtImporterManager.Instance.IsEnableUpload)
                        {
                            saveErrorImageLogFile(item, false);
                        }
                    }
                    else
                    {
                        // An entry with no JHDID or no matching saved job is a new target; a match
                        // with FileName set and TrackingID empty is targeted again with
                        // ReuploadFileName; any other match is skipped as already processed. Only
                        // the first matching saved job is considered.
                        foreach (var savedJobInfo in savedJobInfos)
                        {
                            if (!string.IsNullOrEmpty(item.JHDID) && item.JHDID.Equals(savedJobInfo.JHDID, StringComparison.OrdinalIgnoreCase))
                            {
                                if (!string.IsNullOrEmpty(savedJobInfo.FileName) 
                                    && string.IsNullOrEmpty(savedJobInfo.TrackingID))// アップロードのみしか完了していないジョブは、再度Uploadの対象とする　
                                {
                                    item.ReuploadFileName = savedJobInfo.FileName;
                                    break;
                                }
                                isTarget = false;
                                break;
                            }
                        }
                    }

                    if (isTarget)
                    {
                        collection.Add(item);
                    }
                }

                // Pruning runs only when the FJH lists at least one entry, so an empty history
                // leaves the job list untouched.
                refreshJobInfo(savedJobInfos, cDtFaxSendHistoryData, i_filterCompleted);
            }

            return collection;
        }

        /// <summary>
        /// Counts, per tracking ID, how many passes saw an invalid history entry in
        /// ErrorImageLog.xml and copies the entry into ErrorImageLogNotification.xml when the count
        /// reaches MAX_CHECK_COUNT_ERROR_IMAGE_LOG (3). E.g. the first pass creates count 1, the
        /// next two raise it to 2 and 3 with the notification added at 3, and later passes change
        /// nothing. With i_initialize a new entry starts at 3 without notification and an existing
        /// one is left alone. Errors are logged, not thrown.
        /// </summary>
        private static void saveErrorImageLogFile(CDtFaxSendHistory i_history, bool i_initialize)
        {
            try
            {
                CDtImporterConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_initialize=[{0}]", i_initialize);
                if (i_history == null)
                {
                    return;
                }
                // The first value of each property list found under these keys feeds winJobId,
                // dateTime (converted to UTC) and jobTrackingID; a missing key or empty list
                // leaves 0, default(DateTime) and the text "null".
                long winJobId = 0;
                if (i_history.Properties.ContainsKey(4107u))
                {
                    Collection<long> winJobIds = i_history.Properties[4107u] as Collection<long>;
                    if (winJobIds != null && winJobIds.Count > 0)
                    {
                        winJobId = winJobIds[0];
                    }
                }
                DateTime dateTime = default(DateTime);
                if (i_history.Properties.ContainsKey(4108u))
                {
                    Collection<DateTime> submittedTimes = i_history.Properties[4108u] as Collection<DateTime>;
                    if (submittedTimes != null && submittedTimes.Count > 0)
                    {
                        dateTime = submittedTimes[0].ToUniversalTime();
                    }
                }
                string jobTrackingID = "null";
                if (i_history.Properties.ContainsKey(4106u))
                {
                    Collection<string> trackingIDs = i_history.Properties[4106u] as Collection<string>;
                    if (trackingIDs != null && trackingIDs.Count > 0)
                    {
                        jobTrackingID = trackingIDs[0];
                    }
                }
                CDtImporterConstants.Logger.LogComment(2u, "history.InvalidData[ winJobTime=[{0}], jobTrackingID=[{1}], windosJobID=[{2}]]", dateTime.ToLocalTime(), jobTrackingID, winJobId);
                // Both files are cast with as List, so a result of another type is treated like no
                // file and a new list is started when one is needed.
                List<CDtErrorImageLog> errorImageLogs = CDtFaxSendHistoryErrorImageLog.Read("ErrorImageLog.xml") as List<CDtErrorImageLog>;
                List<CDtErrorImageLog> notificationLogs = CDtFaxSendHistoryErrorImageLog.Read("ErrorImageLogNotification.xml") as List<CDtErrorImageLog>;
                CDtErrorImageLog cDtErrorImageLog = null;
                if (errorImageLogs != null && errorImageLogs.Count > 0)
                {
                    cDtErrorImageLog = errorImageLogs.Find((CDtErrorImageLog err) => !string.IsNullOrEmpty(err.TrackingID) && !string.IsNullOrEmpty(jobTrackingID) && err.TrackingID.Equals(jobTrackingID, StringComparison.OrdinalIgnoreCase));
                    if (cDtErrorImageLog != null && !i_initialize && cDtErrorImageLog.ErrorCheckCount < MAX_CHECK_COUNT_ERROR_IMAGE_LOG)
                    {
                        cDtErrorImageLog.ErrorCheckCount++;
                        if (cDtErrorImageLog.ErrorCheckCount == MAX_CHECK_COUNT_ERROR_IMAGE_LOG)
                        {
                            if (notificationLogs == null)
                            {
                                notificationLogs = new List<CDtErrorImageLog>();
                            }
                            if (notificationLogs.Find((CDtErrorImageLog err) => !string.IsNullOrEmpty(err.TrackingID) && !string.IsNullOrEmpty(jobTrackingID) && err.TrackingID.Equals(jobTrackingID, StringComparison.OrdinalIgnoreCase)) == null)
                            {
                                notificationLogs.Add(cDtErrorImageLog);
                            }
                            CDtFaxSendHistoryErrorImageLog.Save(notificationLogs, "ErrorImageLogNotification.xml");
                        }
                        CDtFaxSendHistoryErrorImageLog.Save(errorImageLogs, "ErrorImageLog.xml");
                    }
                }
                // Reached when no log exists yet for this tracking ID; the new entry stores the
                // submission time, the Windows job ID and the current UTC time as its record time.
                if (cDtErrorImageLog == null)
                {
                    CDtErrorImageLog newErrorImageLog = new CDtErrorImageLog();
                    newErrorImageLog.JobSubmittedTime = dateTime;
                    newErrorImageLog.TrackingID = jobTrackingID;
                    newErrorImageLog.WindowsJobID = (int)winJobId;
                    newErrorImageLog.ErrorCheckCount++;
                    newErrorImageLog.ErrorRecordTime = DateTime.UtcNow;
                    if (i_initialize)
                    {
                        newErrorImageLog.ErrorCheckCount = MAX_CHECK_COUNT_ERROR_IMAGE_LOG;
                    }
                    if (errorImageLogs == null || errorImageLogs.Count == 0)
                    {
                        errorImageLogs = new List<CDtErrorImageLog>();
                    }
                    errorImageLogs.Add(newErrorImageLog);
                    CDtFaxSendHistoryErrorImageLog.Save(errorImageLogs, "ErrorImageLog.xml");
                }
            }
            catch (Exception ex)
            {
                CDtImporterConstants.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtImporterConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Creates an empty job list only when none exists, so an unreadable FJH does not clear
        /// saved jobs.
        /// </summary>
        private void initializeJobInfoFileNotFJH()
        {
            try
            {
                CDtImporterConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                if (!CDtFaxJobInfoList.IsExist(m_uploadFolderPath))
                {
                    Collection<CDtFaxSendJobInfo> empty = new Collection<CDtFaxSendJobInfo>();
                    CDtFaxJobInfoList.Save(empty, m_uploadFolderPath);
                }
            }
            finally
            {
                CDtImporterConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Overwrites the job list with job info converted from every history entry, invalid ones
        /// included, so all of them count as already processed. Invalid entries are also logged in
        /// initialize mode, which keeps them out of the notification file.
        /// </summary>
        private void initializeJobInfoFile(CDtFaxSendHistoryData i_historyData)
        {
            try
            {
                CDtImporterConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                Collection<CDtFaxSendJobInfo> collection = new Collection<CDtFaxSendJobInfo>();
                foreach (CDtFaxSendHistory jobHistory in i_historyData.JobHistoryList)
                {
                    foreach (CDtFaxSendJobInfo item in CDtFaxSendHistoryConverter.ConvertToJobInfo(jobHistory))
                    {
                        collection.Add(item);
                    }
                    if (jobHistory.InvalidData && CDtImporterManager.Instance.IsEnableUpload)
                    {
                        saveErrorImageLogFile(jobHistory, true);
                    }
                }
                CDtFaxJobInfoList.Save(collection, m_uploadFolderPath);
            }
            finally
            {
                CDtImporterConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Removes saved jobs whose JHDID no longer appears in the current history; jobs still
        /// listed are kept. With i_filterCompleted (upload enabled) only jobs in Completed, Error
        /// or Canceled state are removed and the rest stay; without it every vanished job is
        /// removed. E.g. saved A Completed and B in another state, both gone from the history: A is
        /// removed and B stays.
        /// </summary>
        private void refreshJobInfo(IList<CDtFaxSendJobInfo> i_previousJobInfo, CDtFaxSendHistoryData i_readData, bool i_filterCompleted)
        {
            string methodName = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name;
            try
            {
                CDtImporterConstants.Logger.LogLocalFunctionStart(methodName);
                List<CDtFaxSendJobInfo> list = new List<CDtFaxSendJobInfo>();
                foreach (CDtFaxSendJobInfo item in i_previousJobInfo)
                {
                    bool isInCurrentHistory = false;
                    foreach (CDtFaxSendHistory jobHistory in i_readData.JobHistoryList)
                    {
                        if (!string.IsNullOrEmpty(jobHistory.JHDID) && jobHistory.JHDID.Equals(item.JHDID, StringComparison.OrdinalIgnoreCase))
                        {
                            isInCurrentHistory = true;
                            break;
                        }
                    }

                    if (isInCurrentHistory)
                    {
                        continue;
                    }

                    if (i_filterCompleted)
                    {
                        if (item.JobState == DtJobState.Completed || item.JobState == DtJobState.Error || item.JobState == DtJobState.Canceled)
                        {
                            CDtImporterConstants.Logger.LogComment(2u, "{0}::: filterCompleted ::: jobInfo=[{1}]", methodName, item.ToFullString());
                            list.Add(item);
                            continue;
                        }

                        // A job that vanished from the history can no longer be targeted for
                        // reupload by getTargetHistoryList, so only its reupload entry is removed
                        // while the job itself stays in the list.
                        if (!string.IsNullOrEmpty(item.FileName) && string.IsNullOrEmpty(item.TrackingID))
                        {
                            CDtImporterConstants.Logger.LogError("{0}::: reupload target ::: JHDID=[{1}]", methodName, item.JHDID);
                            CDtFaxJobInfoList.RemoveReuploadJob(item.JHDID, item.FileName, m_uploadFolderPath);
                        }
                    }
                    else
                    {
                        CDtImporterConstants.Logger.LogComment(2u, "{0}::: ::: jobInfo=[{1}]", methodName, item.ToFullString());
                        list.Add(item);
                    }
                }

                if (list != null && list.Count > 0)
                {
                    CDtFaxJobInfoList.Remove(list, m_uploadFolderPath);
                }
            }
            finally
            {
                CDtImporterConstants.Logger.LogLocalFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// Hands the job to the trace manager singleton; exceptions are not caught here and end the
        /// caller's loop and pass.
        /// </summary>
        private static void submittJob(CDtFaxSendJobInfo i_job)
        {
            try
            {
                CDtImporterConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "TrackingID=[{0}], WindowsJobID=[{1}]", i_job.TrackingID, i_job.WindowsJobID.ToString(CultureInfo.InvariantCulture));

                CDtJobTraceManager.GetInstance().SubmitTrackingJob(i_job);
            }
            finally
            {
                CDtImporterConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
