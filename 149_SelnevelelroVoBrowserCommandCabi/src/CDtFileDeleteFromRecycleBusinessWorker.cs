/*
 * Deletes the chosen recycle-bin items for good, as background work run by a BackgroundWorker. The
 * handler registered in the constructor takes the view items from the DoWork argument and unwraps
 * them to recycle-bin items. It passes them to the cabinet's delete call and logs each one. Each
 * failure becomes an error result with a message id and an error code, and the result is always
 * put in e.Result. A completion handler reads that result on the command side. IsRemoveMedia must
 * be set before the work starts, and it only matters for one branch of the delete.
 */
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// ごみ箱内ファイル消去のビジネスロジック
    /// </summary>
    public class CDtFileDeleteFromRecycleBusinessWorker : CDtCabinetBusinessWorkerBase
    {
        /// <summary>
        /// メディアを削除するかどうかを保持するプロパティ
        /// </summary>
        public Boolean IsRemoveMedia
        {
            get;
            set;
        }

        /// <summary>
        /// DoWork処理、完了時の処理設定
        /// </summary>
        public CDtFileDeleteFromRecycleBusinessWorker()
            : base()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                // Only DoWork is wired here; RunWorkerCompleted is subscribed by the owning
                // command, so this class never touches the UI.
                this.DoWork += new DoWorkEventHandler(this.doCabinetFileDeleteFromRecycleWorkEventHandler);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 業務ロジック
        /// </summary>
        /// <param name="sender">object型</param>
        /// <param name="e">DoWorkEventArgs型</param>
        private void doCabinetFileDeleteFromRecycleWorkEventHandler(Object sender, DoWorkEventArgs e)
        {
            // The result is created before the try so that every catch clause and the finally
            // share one instance.
            var result = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                // The argument is the list passed to RunWorkerAsync. If it is null or of another
                // type, list.Count throws NullReferenceException, and the final catch turns that
                // into the MG_FLV_0019 / "011" error.
                var list = e.Argument as IList<IDtViewItemInfo>;

                IList<CDtRecycleBinItem> items = new List<CDtRecycleBinItem>();

                // The items are copied in list order. Each element must be a
                // CDtRecycleBinItemWrapper; any other element makes the `as` cast yield null, and
                // the property access then throws into the general catch.
                for (int i = 0; i < list.Count; i++)
                {
                    var recycleBinItem = (list[i] as CDtRecycleBinItemWrapper).RecycleBinItem;
                    items.Add(recycleBinItem);
                }

                // Only this branch passes IsRemoveMedia; the cabinet is cast to CDtCategory for
                // it. In the other branch the flag is ignored.
                if (this.Cabinet.IsThereforeLibrary)
                {
                    (this.Cabinet as CDtCategory).DeleteRecycleBinItems(items, this.IsRemoveMedia);
                }
                else
                {
                    this.Cabinet.DeleteRecycleBinItems(items);
                }

                // This point is reached only when the delete call returned without throwing, so
                // only completed deletions are logged, one pair of entries per item.
                foreach (CDtRecycleBinItem item in items)
                {
                    // The command log gets the hashed form of "location/leaf". The comment log on
                    // the next line records the plain path at level 15.
                    CDtDefines.Logger.LogCommand(false, "DeleteItem", "Method[{0}] Item[{1}]", System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, CDtBrowserPathUtility.GetHashCodePath(item.OriginalLocation + "/" + item.FileLeafName));
                    CDtDefines.Logger.LogComment(15, "FileDeleteFromRecycle:{0}{1}{2} at {3}", item.OriginalLocation, "/", item.FileLeafName, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                }
            }

            catch (CDtUnauthorizedAccessException ex)
            {
                //イメージキー：'A','F','P' または 'G' に対する削除権限がありません。エラーコード：%1
                //フォルダーキー   ：'A','F','P' または 'G' に対する削除権限がありません。エラーコード：%1
                CDtDefines.Logger.LogErrorException(ex);
                // Several ids are chosen by a helper from the current cabinet rather than fixed
                // strings, so the message follows the cabinet type.
                result.Result = DtResultType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtCabinetHelper.GetMessageId_MG_FLV_0183_OR_MG_THR_0001(this.Cabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtCredentialException ex)
            {
                //ログインに失敗しました。エラーコード：%1
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0010", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtAccessDeniedException ex)
            {
                //サーバアクセスエラーが発生しました。エラーコード：%1
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtDMSArgumentException ex)
            {
                //サーバアクセスエラーが発生しました。エラーコード：%1
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtDMSNotFoundException ex)
            {
                //指定したドキュメント([1])または格納先カテゴリは、すでに存在しない可能性があります。エラーコード：%1
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Error;
                // Of all the handlers, only this one also sets ErrorType to SystemError.
                result.ErrorType = DtResultErrorType.SystemError;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0040", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtItemNotFoundException ex)
            {
                //キャビネット内に指定された'A','F','&1'または'&1'が存在しません。エラーコード：%2
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtCabinetHelper.GetMessageId_MG_FLV_0041_OR_MG_THR_0003(this.Cabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (IOException ex)
            {
                //メモリが不足しています。他の作業を終了してから、もう一度お試しください。エラーコード：%1
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Error;
                // IOException carries no _ReturnCode, so a fixed code "001" is looked up instead.
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0045", CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
            }
            catch (CDtResourceThresholdException ex)
            {
                //指定されたドキュメントを削除できませんでした。不正な配置によるものである可能性があるため、管理者に確認してください。エラーコード：%1
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0230", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtOperationTimeoutException ex)
            {
                //一部のファイルが&1しているため、処理を完了できませんでした。&2エラーコード:%1
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_THR_0006", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtDMSException ex)
            {
                //サーバアクセスエラーが発生しました。エラーコード：%1
                CDtDefines.Logger.LogErrorException(ex);
                // Catch clauses are tried in order, so this broader handler only sees exceptions
                // that no earlier clause matched.
                result.Result = DtResultType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CIwException ex)
            {
                //サーバアクセスエラーが発生しました。エラーコード：%1
                CDtDefines.Logger.LogErrorException(ex);
                // This is reached only by CIwException instances that none of the clauses above
                // matched.
                result.Result = DtResultType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (WebException ex)
            {
                // サーバーアクセスエラーが発生しました。エラーコード：%1
                // サーバーとの通信に時間がかかるため、処理を打ち切りました。時間をおいてからやり直してください。エラーコード：%1
                CDtDefines.Logger.LogErrorException(ex);
                // The helper fills in the result itself, choosing between the two messages noted
                // above; no fields are set here.
                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(ex, result);
            }
            catch (Exception ex)
            {
                //サーバアクセスエラーが発生しました。エラーコード：%1
                CDtDefines.Logger.LogErrorException(ex);
                result.Result = DtResultType.Error;
                // This catches anything left, including the cast and null failures above, with the
                // fixed code "011".
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
            }
            finally
            {
                // This runs on success and on every caught error, so the completion handler always
                // finds a CDtResultData in e.Result.
                e.Result = result;
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Result = {0}", result.Result);
            }
        }
    }
}
