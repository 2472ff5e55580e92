/*
 * Runs the finalize step of a common dialog as a background worker. The DoWork handler unpacks a
 * six-slot argument array, reconnects the root item info if needed, resolves the cabinet for the
 * first selected path and runs auto check-in for each selected path, then stores one CDtResultData
 * in e.Result. A run is either a full pass (All) or split in two: an AllOrFirstStep run keeps each
 * per-path result in an instance list, and a later SecondStep run on the same instance removes the
 * file-item binds recorded in those results. m_processType holds the current step and only moves
 * from Noset to All or AllOrFirstStep, or from AllOrFirstStep to SecondStep; any other run fails
 * with an error result. Per-path results are folded into one outcome, where the first Error wins
 * and otherwise the first non-Success result is kept.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Threading;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.BrowserLib;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    ///     共通ダイアログ終了ビジネスワーカー。
    /// </summary>
    public class CDtCommonDialogFinalizeBusinessWorker : CDtCabinetBusinessWorkerBase, IDtBrowserBackgroundWorker
    {
        /// <summary>
        /// ProccessType。
        /// </summary>
        private DtProcessType m_processType;

        /// <summary>
        /// 一回目の結果リスト。
        /// </summary>
        private Collection<CDtResultData> m_firstProcessResultDataList;

        /// <summary>
        ///     BackgroundWorker に渡すパラメータ。
        /// </summary>
        public object RunWorkerArgument { get; set; }

        /// <inheritdoc/>
        public BackgroundWorker BrowserBackgroundWorker
        {
            // Returns the instance itself, so the caller starts and observes the same object whose
            // DoWork handler and step state the constructor sets up.
            get { return this; }
        }

        /// <summary>
        ///     デフォルトコンストラクタ。
        /// </summary>
        public CDtCommonDialogFinalizeBusinessWorker()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                        + MethodBase.GetCurrentMethod().Name);
                // Noset marks an instance that has not run yet, and the DoWork handler picks the
                // first step from it. Because the step and the first-step result list live in
                // fields, a SecondStep run only works on the same instance that ran
                // AllOrFirstStep.
                this.m_processType = DtProcessType.Noset;
                this.m_firstProcessResultDataList = new Collection<CDtResultData>();

                // The handler runs on the worker thread when the worker is started, and its
                // CDtResultData always ends up in e.Result.
                DoWork += this.doFileFinalizeBusinessWorker;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                        + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        ///     終了処理を行う。
        /// </summary>
        /// <param name="sender">イベントソース。</param>
        /// <param name="e">
        ///     イベントデータを含む <see cref="DoWorkEventArgs" />。
        ///     値が null である場合もあるので注意されたい。
        /// </param>
        private void doFileFinalizeBusinessWorker(object sender, DoWorkEventArgs e)
        {
            // Starts as a fresh result object so that every catch block and the early null-root
            // return have something to fill. It is replaced only when a finalize routine returns
            // normally.
            var resultData = new CDtResultData();
            // Declared outside the try so the CIwException handler can pass it on. It is still
            // null if the failure happens before it is read from the argument array.
            IDtRootItemInfo io_rootItemInfo = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(),
                    null);

                // A missing argument means a full single-pass run.
                var i_processType = DtProcessType.All;

                // 引数チェック
                if (e.Argument != null)
                {
                    // An argument that is not a DtProcessType makes this unboxing cast throw, and
                    // the general catch turns that into the MG_FLV_0019 error result.
                    i_processType = (DtProcessType)e.Argument;
                }

                // Step transitions are: Noset plus AllOrFirstStep gives AllOrFirstStep, Noset plus
                // anything else gives All, and AllOrFirstStep plus SecondStep gives SecondStep.
                // For example, a first run with no argument becomes All, and any later run on that
                // instance throws. The step is updated before the argument array is read, so it
                // advances even if this run then fails.
                if (DtProcessType.Noset.Equals(this.m_processType))
                {
                    if (DtProcessType.AllOrFirstStep.Equals(i_processType))
                    {
                        this.m_processType = DtProcessType.AllOrFirstStep;
                    }
                    else
                    {
                        this.m_processType = DtProcessType.All;
                    }
                }
                else if (DtProcessType.AllOrFirstStep.Equals(this.m_processType))
                {
                    if (DtProcessType.SecondStep.Equals(i_processType))
                    {
                        this.m_processType = DtProcessType.SecondStep;
                    }
                    else
                    {
                        // The InvalidOperationException is caught below by the general handler, so
                        // the caller sees an Error result rather than an exception.
                        throw new InvalidOperationException(
                            "DtProcessTypeが正しくありません。");
                    }
                }
                else
                {
                    // Reached for any run after All or after SecondStep, so a finished instance
                    // cannot run again.
                    throw new InvalidOperationException(
                        "DtProcessTypeが正しくありません。");
                }

                // RunWorkerArgument is expected to be a CDtFinalizeBackgroundWorkerData whose
                // inner array holds, in order: the owner window info, the parent Dispatcher, the
                // root item info, the selected paths, the modified flag and the library file data.
                var argument =
                    this.RunWorkerArgument as CDtFinalizeBackgroundWorkerData;
                var runWorkerArgument =
                    argument.RunWorkerArgument;

                var i_ownerWindowInfo =
                    runWorkerArgument[0] as CDtBrowserDialogOwnerWindowInfo;
                // A copy of the owner window info is kept on the worker, where connect,
                // getCabinetFormPath and the check-in loop read it.
                this.OwnerWindowInfo = new CDtBrowserDialogOwnerWindowInfo(
                    i_ownerWindowInfo);

                var i_dispatcher =
                    runWorkerArgument[1] as Dispatcher;

                io_rootItemInfo =
                    runWorkerArgument[2] as IDtRootItemInfo;

                var i_selectedPath = runWorkerArgument[3] as string[];

                // Unboxed directly, so this slot must hold a bool. A null or any other type throws
                // and ends in the general error result.
                var i_isModified = (bool)runWorkerArgument[4];

                var i_libraryFileData =
                    runWorkerArgument[5] as CDtLibraryFileData;

                // A missing root item info ends the run with MG_FLV_0188. The return still passes
                // through finally, which publishes this result.
                if (io_rootItemInfo == null)
                {
                    resultData.Result = DtResultType.Error;

                    resultData.ErrorMessageData
                            = CDtMessageDataCommon.CreateBrowserMessageData(
                                null,
                                "MG_FLV_0188",
                                CDtBrowserErrorCodeManager.Instance.GetProperty(
                                    "031"));

                    return;
                }

                // i_libraryFileData is dereferenced here, so a null value throws and becomes the
                // general error result on every run, including SecondStep, which does not
                // otherwise use it.
                CDtDefines.Logger.LogComment(
                    15u,
                    "doFileFinalizeBusinessWorker:isModified={0}, libraryFileData={1}",
                    new object[] { i_isModified, i_libraryFileData.ToString() });

                // All and AllOrFirstStep share one routine. The step, read from m_processType
                // inside it, decides whether per-path results are kept for a second run.
                if (DtProcessType.All.Equals(this.m_processType))
                {
                    resultData =
                        this.doFinalizeProcessAllOrFirst(
                            i_dispatcher,
                            i_selectedPath,
                            io_rootItemInfo,
                            i_isModified,
                            i_libraryFileData);
                }
                else if (DtProcessType.AllOrFirstStep.Equals(this.m_processType))
                {
                    resultData =
                        this.doFinalizeProcessAllOrFirst(
                            i_dispatcher,
                            i_selectedPath,
                            io_rootItemInfo,
                            i_isModified,
                            i_libraryFileData);
                }
                else if (DtProcessType.SecondStep.Equals(this.m_processType))
                {
                    // The second step works only from the results kept by the first run, so the
                    // unpacked paths and flags are not passed to it.
                    resultData =
                        this.doFinalizeProcessSecond();
                }
            }
            catch (IOException ioexception)
            {
                // IOException, CIwException and WebException are caught ahead of the general
                // Exception so each gets its own message. Each handler only fills the error side
                // of resultData.
                CDtDefines.Logger.LogErrorException(ioexception);

                resultData.Result = DtResultType.Error;

                resultData.ErrorMessageData
                        = CDtMessageDataCommon.CreateBrowserMessageData(
                            ioexception, // 共通コンポーネントから返却されたException
                            "MG_FLV_0045",
                            CDtBrowserErrorCodeManager.Instance.GetProperty(
                                "001"));
            }
            catch (Selnevel.iW.Common.Exception.CIwException ciwexception)
            {
                CDtDefines.Logger.LogErrorException(ciwexception);
                resultData.Result = DtResultType.Error;

                // The common helper chooses the message from the exception and the root item info,
                // which may still be null here.
                CDtMessageDataCommon.SetScenarioCommonErrorMessage(
                    ciwexception,
                    resultData,
                    io_rootItemInfo);
            }
            catch (System.Net.WebException webexception)
            {
                CDtDefines.Logger.LogErrorException(webexception);
                // This handler leaves setting the result fields to the utility and does not assign
                // Result itself.
                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(webexception, resultData);
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);

                resultData.Result = DtResultType.Error;

                // Any other exception lands here and gets MG_FLV_0019. That includes the
                // InvalidOperationException from an invalid step transition and failed casts of
                // the argument slots.
                resultData.ErrorMessageData
                        = CDtMessageDataCommon.CreateBrowserMessageData(
                            exception,
                            "MG_FLV_0019",
                            CDtBrowserErrorCodeManager.Instance.GetProperty(
                                "011"));
            }
            finally
            {
                // Assigned in finally so that RunWorkerCompleted receives a CDtResultData after
                // success, after the early return and after every caught exception.
                e.Result = resultData;
                CDtDefines.Logger.LogLocalFunctionEnd(
                    this.GetType().Name + "." +
                    CIwLogger.GetMethodName(),
                    "Result = {0}", resultData.Result);
            }
        }

        /// <summary>
        /// 最初から処理する場合の終了処理を行います。
        /// </summary>
        /// <param name="i_dispatcher">親画面のDispatcher</param>
        /// <param name="i_selectedPaths">パス配列</param>
        /// <param name="io_rootItemInfo">CDtRootItemInfoクラス</param>
        /// <param name="i_isModified">ファイルの内容が変更されているか否か</param>
        /// <param name="i_libraryFileData">DTCommonUIのライブラリ付随情報</param>
        /// <returns>結果</returns>
        private CDtResultData doFinalizeProcessAllOrFirst(
            Dispatcher i_dispatcher,
            string[] i_selectedPaths,
            IDtRootItemInfo io_rootItemInfo,
            bool i_isModified,
            CDtLibraryFileData i_libraryFileData)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    this.GetType().Name + "." +
                    CIwLogger.GetMethodName(),
                    null);

                // connect and getCabinetFormPath write to this object only on failure. That is why
                // its Result is compared with Success after each call to decide whether to go on.
                var finalizeProcessResultData = new CDtResultData();
                // System settings are loaded here because IsAutoCheckIn is read right after
                // updateCacheManage. They are loaded again before the check-in decision further
                // down.
                CDtUserSettings.LoadSystemSettingSettingFile();
                var isProcessMonitorMode =
                    (this.RunWorkerArgument as CDtFinalizeBackgroundWorkerData)
                    .IsProcessMonitorMode;
                // Runs before the auto check-in test, so cache management files are updated even
                // when check-in is then skipped.
                this.updateCacheManage(
                    i_dispatcher,
                    i_selectedPaths,
                    io_rootItemInfo,
                    ref finalizeProcessResultData);

                // In process monitor mode with auto check-in off, nothing is checked in and the
                // result is None, replacing any Result left by updateCacheManage.
                if (!CDtUserSettings.SystemSettingXmlDocument.IsAutoCheckIn && isProcessMonitorMode)
                {
                    finalizeProcessResultData.Result = DtResultType.None;
                    return finalizeProcessResultData;
                }

                this.connect(i_dispatcher, io_rootItemInfo, ref finalizeProcessResultData);

                if (!finalizeProcessResultData.Result.Equals(DtResultType.Success))
                {
                    return finalizeProcessResultData;
                }

                // The cabinet is resolved from the first selected path only and is then used for
                // every path in the loop.
                this.getCabinetFormPath(i_selectedPaths[0], io_rootItemInfo, ref finalizeProcessResultData);

                if (!finalizeProcessResultData.Result.Equals(DtResultType.Success))
                {
                    return finalizeProcessResultData;
                }

                // With more than one path, the caller's modified flag is overridden to true and
                // the library check-in conditions are reset before the loop.
                if (i_selectedPaths.Length > 1)
                {
                    i_isModified = true;
                    i_libraryFileData.InitializeCheckInConditions();
                    CDtDefines.Logger.LogComment(15u, "doFinalizeProcessAllOrFirst:i_libraryFileData initialized.");
                }

                CDtDefines.Logger.LogComment(15u,
                "doFinalizeProcessAllOrFirst:i_isModified={0} i_libraryFileData={1} i_selectedPaths.Length={2}",
                new object[] { i_isModified, i_libraryFileData.ToString(), i_selectedPaths.Length });

                CDtUserSettings.LoadSystemSettingSettingFile();
                // Check-in is skipped with a None result when the cabinet is directly referenced,
                // or when process monitor mode runs with auto check-in off after the settings
                // reload.
                if (Cabinet.FileDirectReference)
                {
                    finalizeProcessResultData.Result = DtResultType.None;
                }
                else if (isProcessMonitorMode && !CDtUserSettings.SystemSettingXmlDocument.IsAutoCheckIn)
                {
                    finalizeProcessResultData.Result = DtResultType.None;
                }
                else
                {
                    // Collects this run's per-path results for the final fold. Unlike
                    // m_firstProcessResultDataList, it is local and is discarded afterwards.
                    var lastResult = new Collection<CDtResultData>();

                    // 最後まで辿り着けない、且ResultData.Resultが"ERROR"時（PARTはここでは返却しない）以外、ループ
                    for (var i = 0; i < i_selectedPaths.Length; i++)
                    {
                        // A fresh dummy logic view model bound to the owner window is created for
                        // each path.
                        var logicViewModel =
                            CDtBrowserFileUtility.GetDummyLogicViewModel(
                                this.OwnerWindowInfo.OwnerWindow);

                        // m_processType is passed through so the check-in routine receives whether
                        // this is a full run or the first of two steps.
                        var resultData =
                            CDtAutoCheckInMain.AutoCheckinInCommonDialog(
                                this.OwnerWindowInfo,
                                io_rootItemInfo,
                                this.Cabinet,
                                i_selectedPaths[i],
                                this.m_processType,
                                isProcessMonitorMode,
                                logicViewModel,
                                i_isModified,
                                i_libraryFileData);

                        lastResult.Add(resultData);

                        CDtDefines.Logger.LogComment(
                            15u,
                            "CommonDialogFinalize:{0} {1} at {2}",
                            new object[]
                            {
                                this.m_processType,
                                i_selectedPaths[i],
                                MethodBase.GetCurrentMethod().DeclaringType.Name
                                + "."
                                + MethodBase.GetCurrentMethod().Name
                            });

                        // AllOrFirstStepの場合は一回目の結果であることが判別できるよう
                        // 保持しておく
                        if (DtProcessType.AllOrFirstStep.Equals(this.m_processType))
                        {
                            // Kept for doFinalizeProcessSecond, which later reads each entry's
                            // DetailData and overwrites the entry with the bind removal result.
                            this.m_firstProcessResultDataList.Add(resultData);
                        }

                        // Only Error stops the loop; Partial, None and other results go on to the
                        // next path. For paths A, B and C where B fails, C is never processed and
                        // lastResult holds two entries.
                        if (DtResultType.Error.Equals(resultData.Result))
                        {
                            break;
                        }
                    }

                    // Folds the results into finalizeProcessResultData. For example, Success,
                    // Partial, Error gives Error, while Success, None, Partial gives None, because
                    // only the first non-Success result is copied.
                    setFinalizeProcessResultData(lastResult, finalizeProcessResultData);
                }

                return finalizeProcessResultData;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    this.GetType().Name + "." +
                    CIwLogger.GetMethodName(),
                    null);
            }
        }

        /// <summary>
        /// ２回目処理の終了処理を行います。
        /// </summary>
        /// <returns>結果</returns>
        private CDtResultData doFinalizeProcessSecond()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name
                    + "."
                    + MethodBase.GetCurrentMethod().Name,
                    null);

                // Left untouched when the first-step list is empty, since checkFirstResultData
                // then returns false and the loop and fold have nothing to process.
                var finalizeProcessResultData = new CDtResultData();

                // 一回目の結果リストを確認
                if (checkFirstResultData(this.m_firstProcessResultDataList))
                {
                    // When every first-step result is None there is nothing to unbind, and this
                    // step also reports None.
                    finalizeProcessResultData.Result = DtResultType.None;
                }
                else
                {
                    foreach (var firstResult in this.m_firstProcessResultDataList)
                    {
                        // ResultData.Resultが"SUCCESS"、"PARTIAL"
                        // の時、管理ファイル結合解除処理を行う。
                        var result = DtResultType.Success;
                        // The same variable is compared first with Success and then with Partial.
                        // Any other Result, such as Error or None, skips the entry and leaves it
                        // unchanged.
                        if (!result.Equals(firstResult.Result))
                        {
                            result = DtResultType.Partial;
                            if (!result.Equals(firstResult.Result))
                            {
                                continue;
                            }
                        }

                        var firstDetailData =
                            firstResult.DetailData
                                as Collection<object>;

                        // DetailData is used only when it is a two-element Collection<object>,
                        // with element 0 as the file path and element 1 as the extension. Any
                        // other shape leaves the entry as it was.
                        if (firstDetailData != null
                                && firstDetailData.Count == 2)
                        {
                            string filePath = firstDetailData[0] as string;
                            string extension = firstDetailData[1] as string;

                            // ファイル管理結合指定の場合
                            var removeResultData =
                                CDtAutoCheckInUtility.RemoveFileItemBind(
                                    filePath,
                                    extension,
                                    DtProcessType.SecondStep);

                            // 一回目の結果を更新
                            firstResult.SetResultData(removeResultData);

                            CDtDefines.Logger.LogComment(
                                15u,
                                "CommonDialogFinalize:{0} {1} at {2}",
                                new object[]
                                {
                                    this.m_processType,
                                    filePath,
                                    MethodBase.GetCurrentMethod().DeclaringType.Name
                                    + "."
                                    + MethodBase.GetCurrentMethod().Name
                                });
                        }
                    }

                    // The fold runs over the updated first-step entries, so a bind removal result
                    // now stands in place of the first-step result it replaced.
                    setFinalizeProcessResultData(
                        this.m_firstProcessResultDataList,
                        finalizeProcessResultData);
                }

                return finalizeProcessResultData;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name,
                    null);
            }
        }

        /// <summary>
        /// 終了処理の結果情報を設定します。
        /// </summary>
        /// <param name="i_firstProcessResultDataList">一回目の結果リスト</param>
        /// <param name="io_targetFinalizeProcessResultData">終了処理結果</param>
        private static void setFinalizeProcessResultData(
            Collection<CDtResultData> i_firstProcessResultDataList,
            CDtResultData io_targetFinalizeProcessResultData)
        {
            // Applies entries to the target in list order. The first Error overwrites the target
            // and stops; otherwise the first non-Success entry overwrites it, and later
            // non-Success entries are ignored once the target is no longer Success. A list of only
            // Success entries leaves the target as it was.
            foreach (var firstResult in i_firstProcessResultDataList)
            {
                // Errorなら、一番最初のErrorをセットして終了
                if (DtResultType.Error.Equals(firstResult.Result))
                {
                    io_targetFinalizeProcessResultData.SetResultData(firstResult);
                    break;
                }
                // Successでないものがあれば、一番最初のものをセットする。
                if (!DtResultType.Success.Equals(firstResult.Result))
                {
                    // This test also means that a target which is already not Success before the
                    // call is overwritten only by an Error.
                    if (DtResultType.Success.Equals(io_targetFinalizeProcessResultData.Result))
                    {
                        io_targetFinalizeProcessResultData.SetResultData(firstResult);
                    }
                }
            }
        }

        /// <summary>
        /// 一回目の処理結果チェックを行います
        /// </summary>
        /// <param name="i_firstProcessResultDataList">一回目の結果</param>
        /// <returns>結果</returns>
        private static bool checkFirstResultData(
            Collection<CDtResultData> i_firstProcessResultDataList)
        {
            // Returns true only for a non-empty list in which every Result is None. For example,
            // None, None gives true; None, Success gives false at the second entry; and an empty
            // list gives false.
            var result = false;
            foreach (var firstResult in i_firstProcessResultDataList)
            {
                if (DtResultType.None.Equals(firstResult.Result))
                {
                    // Noneならtrue。
                    result = true;
                }
                else
                {
                    // 一つでもNone以外ならfalseで処理終了
                    result = false;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// キャッシュ管理ファイルを更新します。
        /// </summary>
        /// <param name="dispatcher">親画面のDispatcher</param>
        /// <param name="selectedPaths">パス配列</param>
        /// <param name="rootItemInfo">CDtRootItemInfoクラス</param>
        /// <param name="finalizeProcessResultData">終了処理結果情報</param>
        private void updateCacheManage(
            Dispatcher dispatcher,
            string[] selectedPaths,
            IDtRootItemInfo rootItemInfo,
            ref CDtResultData finalizeProcessResultData)
        {
            // Entries of the checkout management file are matched against each selected path by
            // location.
            var fileItemBindList
                = CDtAutoCheckInUtility.ReadCheckoutMgnFile();

            for (var i = 0; i < selectedPaths.Length; i++)
            {
                // hitFlag stays true only when no entry matches the path, and only such unmatched
                // paths go on to the connect and cache update below.
                var hitFlag = true;
                foreach (var fileItemBind in fileItemBindList)
                {
                    if (fileItemBind.EqualsLocation(selectedPaths[i]))
                    {
                        hitFlag = false;
                        break;
                    }
                }

                if (hitFlag)
                {
                    // Any connect or cabinet lookup failure ends the whole method at once, leaving
                    // the error in finalizeProcessResultData for the caller to test.
                    this.connect(dispatcher, rootItemInfo, ref finalizeProcessResultData);
                    if (!finalizeProcessResultData.Result.Equals(DtResultType.Success))
                    {
                        return;
                    }

                    // The cabinet comes from the first selected path even when the loop is on a
                    // later one.
                    this.getCabinetFormPath(selectedPaths[0], rootItemInfo, ref finalizeProcessResultData);
                    if (!finalizeProcessResultData.Result.Equals(DtResultType.Success))
                    {
                        return;
                    }

                    // The cache management file is updated only for directly referenced cabinets
                    // that accept location sharing, and only for extensions listed by the file
                    // cache manager.
                    if (this.Cabinet.FileDirectReference)
                    {
                        if (!this.Cabinet.AcceptLocationSharing)
                        {
                            hitFlag = false;
                        }
                        else
                        {
                            var extensionList
                                = CDtFileCacheManager.GetCacheExtensionList();

                            if (!string.IsNullOrEmpty(selectedPaths[i]))
                            {
                                // The extension keeps its leading dot and is lowercased with the
                                // invariant culture, so "Report.DOCX" is looked up as ".docx".
                                var ext = Path.GetExtension(selectedPaths[i])
                                    .ToLower(CultureInfo.InvariantCulture);
                                if (extensionList.Contains(ext))
                                {
                                    var item
                                        = CDtCommonDataUtility.CreateItem(
                                            selectedPaths[i]);

                                    // The file item is looked up through the root item info, and
                                    // its LastModified value is passed to the cache management
                                    // file copy.
                                    var resultItem
                                        = rootItemInfo.GetItem(
                                            null,
                                            null,
                                            item);

                                    var fileItemWrapper
                                        = CDtFileItemWrapper.CreateInstance(
                                            resultItem as CDtFileItem,
                                            this.Cabinet);

                                    this.Cabinet.CopyUpdateCacheMngFile(
                                        resultItem,
                                        resultItem.LastModified,
                                        fileItemWrapper);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 接続を行います。
        /// </summary>
        /// <param name="dispatcher">親画面のDispatcher</param>
        /// <param name="rootItemInfo">CDtRootItemInfoクラス</param>
        /// <param name="finalizeProcessResultData">終了処理結果情報</param>
        private void connect(Dispatcher dispatcher, IDtRootItemInfo rootItemInfo, ref CDtResultData finalizeProcessResultData)
        {
            // 接続されていない場合は再接続
            if (!rootItemInfo.IsConnected)
            {
                // Reconnects only when the root item info reports it is not connected. An already
                // connected root leaves the result object untouched.
                var connectResultData
                        = CDtCabinetUtility.ConnectRootItemInfoForCommonDialogBW(
                            dispatcher,
                            this.OwnerWindowInfo,
                            rootItemInfo);

                // 接続失敗の場合、失敗情報を
                // 大元呼び出し者に返却するようにResultDataの内容をセットする。
                if (!DtResultType.Success.Equals(connectResultData.Result))
                {
                    // The failure is copied into the shared result object so the caller's Success
                    // test stops the process.
                    finalizeProcessResultData.SetResultData(connectResultData);

                    // AllOrFirstStepの場合、一回目の結果情報リストに追記する。
                    if (DtProcessType.AllOrFirstStep.Equals(this.m_processType))
                    {
                        // The shared result object itself is appended, so the second step sees the
                        // connect failure among the first-step results.
                        this.m_firstProcessResultDataList.Add(finalizeProcessResultData);
                    }
                }
            }
        }

        /// <summary>
        /// 所属キャビネットまでのパスを取得します。
        /// </summary>
        /// <param name="selectedPath">選択されたパス</param>
        /// <param name="rootItemInfo">CDtRootItemInfoクラス</param>
        /// <param name="finalizeProcessResultData">終了処理結果情報</param>
        private void getCabinetFormPath(string selectedPath, IDtRootItemInfo rootItemInfo, ref CDtResultData finalizeProcessResultData)
        {
            // GetCabinetFromPath gets a throwaway result object, and success or failure is judged
            // only by whether the returned cabinet is null.
            this.Cabinet =
                                CDtCabinetGetListCommon
                                    .GetCabinetFromPath(
                                        selectedPath,
                                        rootItemInfo,
                                        this.OwnerWindowInfo,
                                        null,
                                        new CDtResultData());

            // A null cabinet becomes an Error result with MG_FLV_0019, and this.Cabinet stays null
            // in that case.
            if (this.Cabinet == null)
            {
                CDtDefines.Logger.LogComment(15u,
                    "It failed in the acquisition of CDtCabinet. {0} at {1}",
                    new object[]
                            {
                                selectedPath,
                                MethodBase.GetCurrentMethod().DeclaringType.Name
                                    + "."
                                    + MethodBase.GetCurrentMethod().Name
                            });

                finalizeProcessResultData.Result = DtResultType.Error;

                finalizeProcessResultData.ErrorType =
                    DtResultErrorType.Error;

                finalizeProcessResultData.ErrorMessageData =
                    CDtMessageDataCommon.CreateBrowserMessageData(
                        null,
                        "MG_FLV_0019",
                        CDtBrowserErrorCodeManager.Instance.GetProperty(
                            "021"));

                // AllOrFirstStepの場合、一回目の結果情報リストに追記する。
                if (DtProcessType.AllOrFirstStep.Equals(this.m_processType))
                {
                    // As in connect, the failure is recorded for the second step when the run is
                    // AllOrFirstStep.
                    this.m_firstProcessResultDataList.Add(finalizeProcessResultData);
                }
            }
        }
    }
}
