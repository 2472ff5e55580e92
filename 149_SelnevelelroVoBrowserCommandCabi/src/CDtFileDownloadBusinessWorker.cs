/*
 * Downloads one or more selected documents on a background worker and returns their local file
 * paths. The constructor hooks doFileDownloadBusinessWorker to DoWork, and the caller must set
 * RunWorkerArgument before starting the worker. The handler unpacks the arguments and connects the
 * root node if needed. It resolves the cabinet from the first selected path, then hands off to
 * either checkOutDownload or downloadOnly, which fill a shared path list. The inherited
 * OwnerWindowInfo, RootNode and Cabinet are set by the handler before either helper runs, and both
 * helpers read them. Exceptions are mapped to message data, and the finally block puts the
 * CDtResultData into e.Result.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Net;
using System.Windows.Threading;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.BrowserLib;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DMS;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// [Auto check-in]対象文書ダウンロード制御用クラス
    /// </summary>
    public class CDtFileDownloadBusinessWorker : CDtCabinetBusinessWorkerBase, IDtBrowserBackgroundWorker
    {
        #region public define
        /// <summary>
        /// Read by the DoWork handler in place of e.Argument. It must be a Collection&lt;Object&gt;
        /// holding owner window info, dispatcher, root node, selected paths, check-out flag and
        /// library file data at indexes 0 to 5, plus an optional export file name type at index 6.
        /// </summary>
        public object RunWorkerArgument
        {
            get;
            set;
        }

        /// <summary>
        /// Returning this compiles only because the base class derives from BackgroundWorker, so
        /// callers get the same instance back.
        /// </summary>
        public BackgroundWorker BrowserBackgroundWorker
        {
            get
            {
                return this;
            }
        }
        #endregion

        #region public method
        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public CDtFileDownloadBusinessWorker()
            : base()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtFileDownloadBusinessWorker." + CIwLogger.GetMethodName(), null, null);

                // Each instance registers the handler once, in the constructor, so every
                // RunWorkerAsync call on it runs the same download flow.
                this.DoWork += new DoWorkEventHandler(doFileDownloadBusinessWorker);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtFileDownloadBusinessWorker." + CIwLogger.GetMethodName(), null, null);
            }
        }
        #endregion

        #region private method
        /// <summary>
        /// ファイルダウンロード制御
        /// </summary>
        /// <param name="sender">ソースオブジェクト</param>
        /// <param name="e">イベントデータ</param>
        private void doFileDownloadBusinessWorker(object sender, DoWorkEventArgs e)
        {
            CDtResultData resultData = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);

                #region 引数取得
                // If the argument is not a Collection<Object>, or has fewer than six entries, the
                // indexing below throws and the general Exception handler reports error code 011.
                Collection<Object> argumentData = RunWorkerArgument as Collection<Object>;
                CDtBrowserDialogOwnerWindowInfo ownerWindowInfo = argumentData[0] as CDtBrowserDialogOwnerWindowInfo;
                // Stored as a copy in the inherited property, which the connect call and
                // checkOutDownload use later.
                OwnerWindowInfo = new CDtBrowserDialogOwnerWindowInfo(ownerWindowInfo);
                Dispatcher uiDispatcher = argumentData[1] as Dispatcher;
                IDtRootItemInfo rootNode = argumentData[2] as IDtRootItemInfo;
                RootNode = rootNode;
                string[] selectedPathArray = argumentData[3] as string[];
                // The "as bool?" cast gives null for a missing or non-bool entry, and the branch
                // below treats null the same as false.
                bool? isCheckOutDownload = argumentData[4] as bool?;
                CDtLibraryFileData libraryFileData = argumentData[5] as CDtLibraryFileData;
                // Export summary naming is the default. A seventh entry overrides it through an
                // unboxing cast, which throws if that entry is not a DtExportFileNameType.
                DtExportFileNameType thereforeExportFileNameType = DtExportFileNameType.DtExportExportSummary;
                if (argumentData.Count >= 7)
                {
                    thereforeExportFileNameType = (DtExportFileNameType)argumentData[6];
                }
                bool? downloadOnlyProperty = null;
                if (e != null)
                {
                    // e.Argument is the value passed to RunWorkerAsync. Only a boxed true forces
                    // the download-only path.
                    downloadOnlyProperty = e.Argument as bool?;
                }

                #endregion

                #region エラーチェック
                // With no root node nothing can be resolved, so the method returns error 061 at
                // once. The finally block still publishes the result.
                if (rootNode == null)
                {
                    resultData.Result = DtResultType.Error;
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0188", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("061") });
                    return;
                }
                #endregion

                #region Cabinet取得と要求中文書の存在チェック
                // Connects only when needed. On failure all four result fields are copied so the
                // caller sees the connection error unchanged.
                if (!rootNode.IsConnected)
                {
                    CDtResultData result = CDtCabinetUtility.ConnectRootItemInfoForCommonDialogBW(uiDispatcher, OwnerWindowInfo, rootNode);
                    if (!result.Result.Equals(DtResultType.Success))
                    {
                        resultData.Result = result.Result;
                        resultData.ErrorMessageData = result.ErrorMessageData;
                        resultData.ErrorType = result.ErrorType;
                        resultData.DetailData = result.DetailData;
                        return;
                    }
                }

                //文書の取得と存在チェック
                Cabinet = CDtCabinetGetListCommon.GetCabinetFromPath(selectedPathArray[0], rootNode, OwnerWindowInfo, null, new CDtResultData());
                if (Cabinet == null)
                {
                    CDtDefines.Logger.LogComment(15, "It failed in the acquisition of CDtCabinet. {0} at {1}", selectedPathArray[0], "CDtFileDownloadBusinessWorker." + CIwLogger.GetMethodName());

                    resultData.Result = DtResultType.Error;
                    resultData.ErrorType = DtResultErrorType.Error;
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0019", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("051") });
                    return;
                }

                #endregion

                // Filled by whichever helper runs, in selection order, and later turned into the
                // DetailData path list.
                Collection<string> openFilePathCollection = new Collection<string>();

                bool cutDone=false;
                // Branch choice: a true e.Argument always means download-only. Otherwise check-out
                // runs when the check-out flag is true, or when the cabinet has neither direct
                // reference nor check-in management. For example, flag null, FileDirectReference
                // false and CheckinManagement true gives download-only.
                if (downloadOnlyProperty != null && (bool)downloadOnlyProperty)
                {
                    // linkでの保存しかできない状態
                    cutDone = downloadOnly(resultData, selectedPathArray, openFilePathCollection, thereforeExportFileNameType);
                }
                else if((isCheckOutDownload != null && ((bool)isCheckOutDownload)) || (!Cabinet.FileDirectReference && !Cabinet.CheckinManagement))
                {
                    // 上書きでの保存が可能である、または転送保存のみ可能
                    cutDone = checkOutDownload(resultData, selectedPathArray, openFilePathCollection, OwnerWindowInfo, libraryFileData);    
                }
                else
                {
                    // 転送保存のみ可能
                    cutDone = downloadOnly(resultData, selectedPathArray, openFilePathCollection, thereforeExportFileNameType);
                }

                // On a false return the helper has already written the error or cancel state into
                // resultData, so returning keeps it.
                if (!cutDone)
                {
                    return;
                }

                //結果確認
                string[] downloadFilePath = new string[openFilePathCollection.Count];
                openFilePathCollection.CopyTo(downloadFilePath, 0);
                // Paths are normalized to full paths before they reach the caller through
                // DetailData.
                resultData.DetailData = getOpenFilePaths(downloadFilePath);

                // The success path sets Result only here, to None, for direct-reference cabinets.
                // Otherwise Result keeps the value CDtResultData was constructed with.
                if (Cabinet.FileDirectReference)
                {
                    resultData.Result = DtResultType.None;
                }
            }
            catch (PathTooLongException exp)
            {
                CDtDefines.Logger.LogErrorException(exp);
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exp, "MG_FLV_0093", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("002") });
            }
            catch (IOException exp)
            {
                CDtDefines.Logger.LogErrorException(exp);
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exp, "MG_FLV_0099", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("001") });
            }
            catch (UnauthorizedAccessException exp)
            {
                CDtDefines.Logger.LogErrorException(exp);
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exp, "MG_FLV_0010", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("003") });
            }
            catch (CDtAccessDeniedException exp)
            {
                // These DMS exceptions carry their own return code, which is looked up for the
                // message instead of a fixed code.
                CDtDefines.Logger.LogErrorException(exp);
                resultData.Result = DtResultType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exp, "MG_FLV_0019", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty(exp._ReturnCode) });
            }
            catch (CDtDMSArgumentException exp)
            {
                CDtDefines.Logger.LogErrorException(exp);
                resultData.Result = DtResultType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exp, "MG_FLV_0019", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty(exp._ReturnCode) });
            }
            catch (CDtAddressMaxLengthOverException exp)
            {
                CDtDefines.Logger.LogErrorException(exp);
                resultData.Result = DtResultType.Error;
                // This exception uses a hexadecimal error code, so the hexadecimal lookup is used.
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exp, "MG_FLV_0093", new object[] { CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(exp.HexadecimalErrorCode) });
            }
            catch (CDtDBLockedException exp)
            {
                CDtDefines.Logger.LogErrorException(exp);
                resultData.Result = DtResultType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exp, "MG_FLV_0185", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty(exp._ReturnCode) });
            }
            catch (CIwException exp)
            {
                // Cabinet is passed as it stands at the time of the exception. It is null if the
                // failure happened before GetCabinetFromPath returned.
                CDtDefines.Logger.LogErrorException(exp);
                resultData.Result = DtResultType.Error;
                //ドキュメントが削除されている場合はエラーメッセージを上書きする
                CDtMessageDataCommon.SetScenarioCommonErrorMessage(exp, resultData, Cabinet);
            }
            catch (WebException exp)
            {
                CDtDefines.Logger.LogErrorException(exp);

                // Result is not set here; the utility fills in the result fields for web failures.
                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(exp, resultData);
            }
            catch (Exception exp)
            {
                CDtDefines.Logger.LogErrorException(exp);
                resultData.Result = DtResultType.Error;
                // Fallback for anything unmapped, including bad arguments, using error code 011.
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exp, "MG_FLV_0019", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("011") });
            }
            finally
            {
                // Runs on every exit, including the early returns, so the completed handler always
                // gets a CDtResultData through e.Result.
                e.Result = resultData;
                //処理結果の取得
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "Result = {0}", resultData.Result);
            }
        }

        /// <summary>
        /// SA案件ID:SCN_0508_166 CheckOutダウンロード
        /// </summary>
        /// <param name="i_resultData">結果データ</param>
        /// <param name="i_selectedPaths">ダウンロード対象文書</param>
        /// <returns>結果 true：成功、false：不成功</returns>
        private bool checkOutDownload(CDtResultData i_resultData, string[] i_selectedPaths, Collection<string> i_openFilePathCollection, CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo,CDtLibraryFileData io_libraryFileData)
        {
            // Replaced on each iteration by the check-out call, and read only for its Result and
            // DetailData.
            CDtResultData checkOutResult = new CDtResultData();

            int downloadCount = 0;
            int errorCount = 0;

            // Supplies the Agent that both the check-out and the download calls need.
            CDtLogicViewModel cabinetLogic = CDtBrowserFileUtility.GetDummyLogicViewModel(i_ownerWindowInfo.OwnerWindow);

            for (int i = 0; i < i_selectedPaths.Length; i++)
            {
                CDtFileItem fileItem = CDtCommonDataUtility.CreateFileItem(i_selectedPaths[i]);
                // The item is fetched again with the cabinet's extension properties so check-out
                // works on the cabinet's own item, not the bare path-built one.
                CDtFileItem targetFileItem = Cabinet.GetItem(Cabinet.ExtensionProperties, null, fileItem) as CDtFileItem;

                DtCheckoutMode checkOutMode = DtCheckoutMode.INIT;
                try
                {
                    checkOutResult = CDtAutoCheckInDMS.CheckOutCommon(i_ownerWindowInfo, cabinetLogic.Agent, Cabinet, targetFileItem, true, false, true);

                    // A cancelled check-out increments both counters, so errorCount equals
                    // downloadCount only when every processed item was cancelled. For example,
                    // three paths with one cancel give 1 and 3, which is not all-cancelled.
                    if (DtResultType.Cancel.Equals(checkOutResult.Result))
                    {
                        errorCount++;
                        downloadCount++;
                        continue;
                    }
                    //排他処理　またはキャビネットから見ればDC（Distribute and Check out）
                    checkOutMode = (DtCheckoutMode)checkOutResult.DetailData;
                }
                catch (CDtDMSArgumentException exp)
                {
                    //OD(Open Download)の為、DC対象外時のエラー
                    CDtDefines.Logger.LogErrorException(exp);
                    // This error stops the whole loop. Paths already downloaded are still in the
                    // collection but are dropped, because the caller returns on false.
                    i_resultData.Result = DtResultType.Error;
                    i_resultData.ErrorType = DtResultErrorType.Error;
                    i_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(exp, "MG_FLV_0020", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty(exp._ReturnCode) });
                    return false;
                }

                #region ファイルDL

                // The download follows the check-out mode just obtained. A null FilePath aborts
                // the remaining items with error 021.
                DtDownloadData downloadResult = CDtAutoCheckInDMS.DownloadDocumentByStatus(targetFileItem, RootNode, Cabinet, checkOutMode, cabinetLogic.Agent, i_ownerWindowInfo,true);

                if (downloadResult.FilePath == null)
                {
                    i_resultData.Result = DtResultType.Error;
                    i_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0019", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("021") });
                    return false;
                }

                // 置き換え保存対象のファイルに更新日時を設定する。
                if (i_selectedPaths.Length == 1)
                {
                    // With a single selection, the file's last write time is recorded for later
                    // replacement saving. This happens only when the file exists, was not already
                    // present, and the cabinet uses check-in management. IsExist is always false
                    // inside this branch.
                    if (File.Exists(downloadResult.FilePath) && !downloadResult.IsExist && Cabinet.CheckinManagement)
                    {
                        try
                        {
                            FileInfo downloadFileInfo = new FileInfo(downloadResult.FilePath);
                            io_libraryFileData.ModifiedTime = downloadFileInfo.LastWriteTime;
                            io_libraryFileData.IsExistCheckoutFolder = downloadResult.IsExist;
                        }
                        catch (Exception exp)
                        {
                            // A failure to read the file time resets the check-in conditions and
                            // is logged, but the download itself still counts as successful.
                            io_libraryFileData.InitializeCheckInConditions();
                            CDtDefines.Logger.LogError("checkOutDownload:io_libraryFileData.ModifiedTime set faild.");
                            CDtDefines.Logger.LogErrorException(exp);
                        }
                    }
                }
                else
                {
                    // With several selected documents, no single file can be tracked, so the
                    // check-in conditions are reset on every iteration.
                    io_libraryFileData.InitializeCheckInConditions();
                    CDtDefines.Logger.LogComment(15, "checkOutDownload:io_libraryFileData initialized.");
                }

                CDtDefines.Logger.LogComment(15, "checkOutDownload:io_libraryFileData={0} i_selectedPaths.Length={1}", io_libraryFileData, i_selectedPaths.Length);
                i_openFilePathCollection.Add(downloadResult.FilePath);

                downloadCount++;
                #endregion

                CDtDefines.Logger.LogComment(15, "FileDownload:{0} {1} at {2}", "CheckOut", downloadResult.FilePath, "CDtFileDownloadBusinessWorker." + CIwLogger.GetMethodName());
            }

            // Cancel covers both an empty selection (no paths collected) and the case where every
            // item's check-out was cancelled.
            if (i_openFilePathCollection.Count < 1 || errorCount.Equals(downloadCount))
            {
                //ダウンロードした文書がなければ処理
                i_resultData.Result = DtResultType.Cancel;
                return false;
            }

            return true;
        }

        /// <summary>
        /// SA案件ID:SCN_0508_166 ダウンロードオンリー
        /// </summary>
        /// <param name="i_resultData">結果データ</param>
        /// <param name="i_selectedPaths">ダウンロード対象文書</param>
        /// <returns>結果 true：成功、false：不成功</returns>
        private bool downloadOnly(
            CDtResultData i_resultData,
            string[] i_selectedPaths,
            Collection<string> i_openFilePathCollection,
            DtExportFileNameType i_thereforeExportFileNameType)
        {
            // The first failure returns false immediately. Any paths collected before it are
            // dropped by the caller.
            for (int i = 0; i < i_selectedPaths.Length; i++)
            {
                #region ファイルDL

                // Direct-reference cabinets hand back the stored file's own path, so nothing is
                // copied or cached.
                if (Cabinet.FileDirectReference)
                {
                    //SCR168対応：ファイル直参照
                    string fullDirectPath = Cabinet.GetDirectReferencePath(
                        CDtCommonDataUtility.CreateFileItem(i_selectedPaths[i]));

                    i_openFilePathCollection.Add(new FileInfo(fullDirectPath).FullName);
                }
                else
                {
                    //download
                    //ファイルオブジェクトでは、GetItemでIDを強制的に再設定し、新バージョンが取得できる為、
                    //メタ情報ビューで表示されているバージョンのファイルを直接取得させる為、
                    //選択中のファイルオブジェクトからまずIDを再算出し直す。
                    //SA-ID 49010：ファイル参照兼業務格納庫の場合に、格納庫パスから情報を取得する為、IDを再算出しない。
                    CDtFileItem selectedFileItem = CDtCommonDataUtility.CreateFileItem(i_selectedPaths[i]);
                    // Null properties are passed here, unlike in checkOutDownload. A null result
                    // means the document cannot be found, which is reported as error 031.
                    CDtFileItem getFileItem = Cabinet.GetItem(null, null, selectedFileItem) as CDtFileItem;

                    if (getFileItem != null)
                    {
                        CDtFileItemWrapper fileItemWrapper = CDtFileItemWrapper.CreateInstance(getFileItem, Cabinet);

                        // The cached path is the default result, and it is replaced only in the
                        // library case below.
                        string filePath = Cabinet.GetFileCache(fileItemWrapper, false);

                        //中文書ライブラリ文書の場合はファイル欠番にならないようにキャビネットのファイル名を使用して、置き換える
                        if (Cabinet.IsThereforeLibrary)
                        {
                            // Only export summary naming triggers the copy. Other naming types
                            // keep the cache path.
                            if (DtExportFileNameType.DtExportExportSummary.Equals(i_thereforeExportFileNameType))
                            {
                                //一時フォルダ生成
                                string dropDownloadFolder = CDtFileCacheManager.CreateDragDropTempFolder();

                                //SA-ID：41360 ファイル名を作成
                                string targetFileName = CDtCabinetPropertyCommon.CreateSummaryFileLeafName(Cabinet, fileItemWrapper, dropDownloadFolder);

                                //上記で独自に作成したファイル名で取得する様に変更する。
                                string newFilePath = Path.Combine(dropDownloadFolder, targetFileName);

                                //CabinetCacheをファイルのキャビネット名称のファイル名でDropTempにコピーを作成（PDMfileはMetaInfoファイルも作成）
                                filePath = Cabinet.SetFileFromCache(getFileItem, newFilePath, false, DtExportFileNameType.DtExportExportSummary);
                            }
                        }

                        i_openFilePathCollection.Add(filePath);
                    }
                    else
                    {
                        //検索結果にないファイルが文書である場合
                        i_resultData.Result = DtResultType.Error;
                        i_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0019", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("031") });
                        return false;
                    }

                }
                #endregion

                // Logs the selected path rather than the local path, because the two branches
                // produce different kinds of paths.
                CDtDefines.Logger.LogComment(15, "FileDownload:{0} {1} at {2}",
                    "Only", i_selectedPaths[i], "CDtFileDownloadBusinessWorker." + CIwLogger.GetMethodName());
            }

            // An empty selection also returns true, leaving the collection empty.
            return true;
        }

        ///<summary>
        /// OpenFile対象のフルパスを取得
        ///</summary>
        ///<param name="i_openFilePaths">OpenFile対象</param>
        public static Collection<String> getOpenFilePaths(string[] i_openFilePaths)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtFileDownloadBusinessWorker." + CIwLogger.GetMethodName(), null, null);

                Collection<String> openFilePathCollection = new Collection<String>();
                // A null or empty input gives an empty collection rather than null.
                if (i_openFilePaths != null && i_openFilePaths.Length != 0)
                {
                    foreach (string openFilePath in i_openFilePaths)
                    {
                        // FullName resolves relative paths against the current directory and
                        // throws for malformed or overlong paths, which propagate to the caller.
                        openFilePathCollection.Add(new FileInfo(openFilePath).FullName);
                    }
                }
                return openFilePathCollection;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtFileDownloadBusinessWorker." + CIwLogger.GetMethodName(), null, null);
            }
        }
        #endregion
    }
}
