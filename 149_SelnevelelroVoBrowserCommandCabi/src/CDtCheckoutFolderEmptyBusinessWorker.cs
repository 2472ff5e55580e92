/*
 * Empties the local checkout area in the background for the checkout-folder-empty command. The
 * DoWork handler first reads the checkout management entries and removes each entry's binding with
 * DtProcessType.UserCancel, stopping at the first Error. It then walks each direct subfolder of
 * the checkout folder, deletes files that are not locked, removes each folder that ends up empty,
 * and finally asks ViewItemInfoList to update subfolder file info. Every item is named through
 * ReportProgress so the command's dialog can show it. CancellationPending is checked before each
 * entry, folder and file, and the outcome (Cancel, or a mapped error message for each exception
 * type) is handed back through e.Result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Reflection;
using System.Resources;
using System.Security.AccessControl;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.DMS.Exception;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// ファイルの編集保留を解除するBusinessWorkerクラスです。
    /// ナビゲーションパネルのCheckoutFolderの子から実施した場合のみ　Ordinal
    /// </summary>
    public class CDtCheckoutFolderEmptyBusinessWorker : CDtCabinetBusinessWorkerBase
    {
        #region CDtCabinetBusinessWorkerBase member

        /// <summary>
        /// ナビゲーションパネルのディレクトリ用TreeItemViewModelのIDtViewItemInfoを取得または設定します。
        /// </summary>
        public CDtTreeItemViewModel NavigationPaneDirectoryItem { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// CDtCheckoutFolderEmptyクラスの初期化を行います。
        /// </summary>
        public CDtCheckoutFolderEmptyBusinessWorker()
        {
            try
            {
                // Only DoWork is wired here; NavigationPaneDirectoryItem is assigned later by the
                // command's Execute, before RunWorkerAsync is called.
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                //-----
                // ワーカーイベントハンドラ設定
                //-----
                this.DoWork += this.doCheckoutFolderEmptyWorkEventHandler;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region Private Method

        /// <summary>
        /// 選択したアイテムの編集保留を解除するイベントハンドラです。
        /// </summary>
        /// <param name="sender">イベント発生元オブジェクト</param>
        /// <param name="e">DoWorkイベント引数</param>
        private void doCheckoutFolderEmptyWorkEventHandler(object sender, DoWorkEventArgs e)
        {           
            // Created before the try so the finally block can always publish it, including when a
            // cancel check returns early from inside the loops.
            var resultData = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // ファイル情報ステアリング読み込み処理
                var fileInfoSteering = CDtAutoCheckInUtility.ReadCheckoutMgnFile();

                // The count is read through the non-generic IList view, while items are read
                // through the original indexer; the final log line reports this same count.
                var fileInfoSteeringAsIList = (IList)fileInfoSteering;
                // An empty list skips straight to the folder cleanup, with resultData still at its
                // default.
                for (var i = 0; i < fileInfoSteeringAsIList.Count; i++)
                {
                    // キャンセルが入っている場合処理をキャンセル
                    if (this.CancellationPending == true)
                    {
                        // Returning from inside the try still runs the finally block, which stores
                        // this Cancel result in e.Result.
                        resultData.Result = DtResultType.Cancel;
                        return;
                    }

                    // プログレス用にファイル名取得
                    string fileName = Path.GetFileName(fileInfoSteering[i].Path);

                    // プログレス発動
                    this.ReportProgress(0, fileName);

                    // ファイル情報ステアリングの情報を削除
                    resultData = CDtAutoCheckInUtility.RemoveFileItemBind(fileInfoSteering[i].Location,
                                                                                                      null, DtProcessType.UserCancel);

                    // On the first Error the remaining entries are skipped, but the folder cleanup
                    // below still runs with this Error result in hand. For example, with 5 entries
                    // and an Error on the third, entries 4 and 5 keep their bindings while the
                    // folders are still cleaned. Without an error, resultData is whatever the last
                    // RemoveFileItemBind call returned.
                    if (resultData.Result.Equals(DtResultType.Error))
                    {
                        break;
                    }
                }

                // チェックアウトフォルダの処理
                if (CDtCheckoutFolderConstants.ExistsCheckoutFolder())
                {
                    // Only the direct subfolders are visited. Files lying directly in the checkout
                    // folder are not touched, and files inside deeper folders are never deleted.
                    foreach (string dir in Directory.GetDirectories(CDtCheckoutFolderConstants.GetCheckoutFolderPath()))
                    {
                        // キャンセルが入っている場合処理をキャンセル
                        if (this.CancellationPending == true)
                        {
                            resultData.Result = DtResultType.Cancel;
                            return;
                        }

                        DirectoryInfo dirInfo = new DirectoryInfo(dir);

                        foreach (FileInfo file in dirInfo.GetFiles())
                        {
                            // キャンセルが入っている場合処理をキャンセル
                            if (this.CancellationPending == true)
                            {
                                resultData.Result = DtResultType.Cancel;
                                return;
                            }

                            // Locked files are logged and left in place, and the loop moves on to
                            // the next file.
                            if (CDtBrowserCheckUtility.IsLock(file.FullName))
                            {
                                CDtDefines.Logger.LogComment(15u
                                                        , "File is lock file :{0} at {1}"
                                                        , file.FullName
                                                        , MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                                continue;
                            }

                            // プログレス発動
                            this.ReportProgress(0, file.Name);

                            // チェックアウトフォルダの参照を保持
                            FileAttributes fileAttributes = file.Attributes;
                            // 読み取り専用属性を解除
                            file.Attributes = FileAttributes.Normal;

                            // ロックファイルチェックを行う
                            if (!CDtAutoCheckInUtility.CheckLockFile(file.FullName))
                            {
                                // On this path the file's attributes have already been set to
                                // Normal, and they are not set back before leaving the loop.
                                CDtDefines.Logger.LogComment(15u
                                                        , "File Locked By Lock File :{0} at {1}"
                                                        , file.FullName
                                                        , MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                                // break leaves this folder's file loop with the current file still
                                // in place, so the folder is left non-empty and is not deleted.
                                break;
                            }

                            // Attributes are cleared before deleting because FileInfo.Delete fails
                            // on a read-only file; the saved value is restored only if the delete
                            // throws.
                            try
                            {
                                CDtDefines.Logger.LogComment(15u
                                                        , "DeleteFile:{0} at {1}"
                                                        , file.FullName
                                                        , MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                                // ファイルを削除
                                file.Delete();

                                // The command log records the value returned by GetHashCodePath
                                // instead of file.FullName.
                                CDtDefines.Logger.LogCommand(false, "DeleteItem", "Method[{0}] Item[{1}]",
                                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, CDtBrowserPathUtility.GetHashCodePath(file.FullName));
                            }
                            catch (Exception)
                            {
                                // Restores the original attributes, then rethrows so the outer
                                // catch clauses map the failure. An IOException, for instance,
                                // ends the whole run with message MG_COF_0001 and code 001.
                                file.Attributes = fileAttributes;
                                throw;
                            }
                        }

                        // DirectoryInfo.Delete() is not recursive. If any file was skipped or a
                        // nested folder exists, the folder is kept and the next folder is processed.
                        if (dirInfo.GetFileSystemInfos().Length > 0)
                        {
                            continue;
                        }

                        // Reached only when GetFileSystemInfos found nothing left in the folder,
                        // so the non-recursive Delete has no contents to refuse.
                        CDtDefines.Logger.LogComment(15u
                                                        , "DeleteDirectory:{0} at {1}"
                                                        , dirInfo.FullName
                                                        , MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                            
                        // フォルダを削除        
                        dirInfo.Delete();

                        CDtDefines.Logger.LogCommand(false, "DeleteItem", "Method[{0}] Item[{1}]",
                            MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, CDtBrowserPathUtility.GetHashCodePath(dirInfo.FullName));
                    }
                }

                // ナビゲーションパネルの項目を更新
                this.ViewItemInfoList.UpdateSubFolderFileInfos(null, new Collection<IDtViewItemInfo>(), resultData);

                // The logged count is the number of management entries read, not the number of
                // files or folders deleted.
                CDtDefines.Logger.LogComment(15u
                                        , "CheckoutFolderEmpty:FileCount = {0} at {1}"
                                        , fileInfoSteeringAsIList.Count
                                        , MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }

            //-----
            // 権限がない場合はエラー
            //-----
            catch (CDtUnauthorizedAccessException ex)
            {
                // Catch clauses are tried in order and the first matching type wins. Here the
                // message id is chosen by a cabinet helper from this worker's Cabinet, and the
                // error code comes from the exception's _ReturnCode.
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;

                // エラーメッセージ対応
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    ex, CDtCabinetHelper.GetMessageId_MG_FLV_0183_OR_MG_THR_0001(this.Cabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            //-----
            // リトライしてもセッションが取得できない場合はエラー
            //-----
            catch (CDtCredentialException ex)
            {
                // The message id MG_FLV_0010 is fixed; only the error code varies with
                // _ReturnCode.
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;

                // エラーメッセージ対応
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0010"
                                , CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            //-----
            // DMSが見つからない場合はエラー
            //-----
            catch (CDtDMSNotFoundException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                // ErrorType Error is set only for DMS-not-found, item-locked and local IO failures.
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0040"
                                , CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            //-----
            // DM-SCで窓口が見つからない場合はエラー
            //-----
            catch (CDtItemNotFoundException ex)
            {
                // As in the access case, the message id is chosen by a cabinet helper from the
                // Cabinet.
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;

                // エラーメッセージ対応
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    ex, CDtCabinetHelper.GetMessageId_MG_FLV_0041_OR_MG_THR_0003(this.Cabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            //-----
            // DM-SCでロック時書き込みに失敗した場合はエラー
            //-----
            catch (CDtItemLockedException ex)
            {
                // Item-locked and local IO failures share message MG_COF_0001, but they use the
                // fixed codes 021 and 001 instead of _ReturnCode.
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_COF_0001"
                                , CDtBrowserErrorCodeManager.Instance.GetProperty("021"));
            }
            //-----
            // ローカルファイルの削除に失敗
            //-----
            catch (IOException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_COF_0001"
                                , CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
            }
            //-----
            // その他のDM-SID関連エラー
            //-----
            catch (CDtDMSException ex)
            {
                // Reached only by a CDtDMSException not taken by an earlier clause. It shares
                // MG_FLV_0019 with the final fallback but keeps the exception's own code.
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019"
                                , CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            //-----
            // Web関連の通信例外を取得
            //-----
            catch (WebException webException)
            {
                CDtDefines.Logger.LogErrorException(webException);
                // As in the auto check-in worker, Result is not assigned here; the utility call
                // alone fills in resultData.
                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(webException, resultData);
            }
            //-----
            // マッピングできていない例外などをキャッチして、ここで処理を終える。
            //-----
            catch (Exception ex)
            {
                // The final fallback for any exception not matched above, with message MG_FLV_0019
                // and code 011.
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;

                // エラーメッセージ対応
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019"
                                , CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
            }
            finally
            {
                // A pending cancel overrides every outcome: an Error set by the entry loop or by a
                // catch clause is replaced by Cancel if cancel was requested before the run ended.
                if (this.CancellationPending == true)
                {
                    resultData.Result = DtResultType.Cancel;
                }

                // The command's completion handler reads this value back from e.Result.
                e.Result = resultData;

                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name
                    , String.Concat("Result = {0}"), resultData.Result);
            }
        }
        #endregion
    }
}
