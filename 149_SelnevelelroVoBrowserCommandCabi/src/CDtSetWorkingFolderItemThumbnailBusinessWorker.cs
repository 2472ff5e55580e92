/*
 * Fetches the thumbnail of one working-folder item for the current file-list view, either on a
 * background thread through DoWork or synchronously through RunWorkerSync. Both paths call
 * setThumbnail with an object array that holds the logic view model, the item, the file-list type
 * and the navigation tree node, in that order. For the detail view it only stores the thumbnail
 * request on the item. For other views it reads the item's properties and picks the thumbnail of
 * the single requested size. Each outcome, including every caught exception, comes back as a
 * CDtResultData, and on success its DetailData pairs the image with the request that was used.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

using Selnevel.iW.Common.Library.Log;

using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.EditorSystemSettingsPlugin;
using Selnevel.elroVo.DMS.Exception;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Browser.ViewModel.Common;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// サムネイル情報取得バックグランドワーカークラス
    /// </summary>
    public class CDtSetWorkingFolderItemThumbnailBusinessWorker : CDtCabinetBusinessWorkerBase, IDtSynchronizableBusinessWorker
    {
        /// <summary>
        /// 同期的に実行をする際に必要な引数を格納します。
        /// 各ワーカーで利用できる引数の定義方法は、RunWorkerSyncメソッドのi_argumentに準拠します。
        /// </summary>
        public object Parameter { get; set; }

        /// <summary>
        /// CDtSetWorkingFolderItemThumbnailBusinessWorkerクラスのインスタンスを初期化します。
        /// </summary>
        public CDtSetWorkingFolderItemThumbnailBusinessWorker()
            : base()
        {
            // バックグランドワーカー登録
            DoWork += doSetWorkingFolderItemThumbnailWorkEventHandler;    //!< 非同期処理（ほぼメイン処理）
        }

        /// <summary>
        /// サムネイル情報を取得する
        /// </summary>
        /// <param name="i_argument">引数</param>
        /// <returns>処理結果</returns>
        private CDtResultData setThumbnail(object i_argument)
        {
            CDtResultData result = new CDtResultData();
            // Declared outside the try so the catch blocks can pass the tree node to the message
            // helpers; it is still null if the failure happens before the node is read from the
            // arguments.
            CDtTreeItemViewModel navigationItem = null;

            try
            {
                object[] arguments = i_argument as object[];

                // A non-array argument ends at once with an error result, and nothing is logged.
                if (null == arguments)
                {
                    result.Result = DtResultType.Error;
                    return result;
                }

                // common
                CDtLogicViewModel logicViewModel = arguments[0] as CDtLogicViewModel;
                CDtWorkingFolderItem workingFolderItem = arguments[1] as CDtWorkingFolderItem;
                // Unboxing throws InvalidCastException if the third element is not a
                // DtFileListType, and the matching catch turns that into a system error; an array
                // with fewer than four elements ends up in the general catch.
                DtFileListType fileListType = (DtFileListType)arguments[2];
                navigationItem = arguments[3] as CDtTreeItemViewModel;

                // A missing or wrongly typed reference argument gives an error result, with no
                // exception logged.
                if (null == logicViewModel || null == workingFolderItem || null == navigationItem)
                {
                    result.Result = DtResultType.Error;
                    return result;
                }

                // The request built for the list type decides which thumbnail sizes are asked for,
                // and it is returned in DetailData next to the image.
                CDtThumbnailsRequest thumbnailsRequest = CDtCabinetActionCommandUtility.GetThumbnailRequest(fileListType);

                // 詳細表示の場合
                if (fileListType == DtFileListType.Detail)
                {
                    // The detail view needs no image, so the request is stored on the item and
                    // DetailData holds null where a thumbnail would go.
                    workingFolderItem.ThumbnailsRequest = thumbnailsRequest;

                    result.DetailData = new List<object> { null, thumbnailsRequest };
                    return result;
                }

                // BPの場合
                IList<CDtItemProperty> listFileProperties = CDtWorkingFolderIOHelper.GetItemProperties(workingFolderItem, thumbnailsRequest);

                // サムネイル情報は指定されたサイズがL,M,Sのいずれか一つだけの場合にそのサイズを処理
                string itemName = string.Empty;
                // Only a request for exactly one size picks a property name: for example, L on
                // with M and S off selects the L name. With two or more sizes on, or none, no
                // branch runs and itemName keeps its initial value.
                if (thumbnailsRequest.Thumbnails_L == true && thumbnailsRequest.Thumbnails_M == false && thumbnailsRequest.Thumbnails_S == false)
                {
                    itemName = "Selnevel.elroVo.ThumbnailL";
                }
                else if (thumbnailsRequest.Thumbnails_L == false && thumbnailsRequest.Thumbnails_M == true && thumbnailsRequest.Thumbnails_S == false)
                {
                    itemName = "Selnevel.elroVo.ThumbnailM";
                }
                else if (thumbnailsRequest.Thumbnails_L == false && thumbnailsRequest.Thumbnails_M == false && thumbnailsRequest.Thumbnails_S == true)
                {
                    itemName = "Selnevel.elroVo.ThumbnailS";
                }

                // Takes the first property whose value is a CDtThumbnail and whose name matches
                // itemName, ignoring case; if none matches, this method never sets DetailData.
                foreach (CDtItemProperty property in listFileProperties)
                {
                    if ((null != property.Value) && (property.Value is CDtThumbnail) &&
                        property.Item.Equals(itemName, StringComparison.OrdinalIgnoreCase))
                    {
                        // オブジェクトに情報をセットする。
                        ImageSource thumbnail = (property.Value as CDtThumbnail).Thumbnail;

                        result.DetailData = new List<object> { thumbnail, thumbnailsRequest };
                        break;
                    }

                    // Cancellation is checked after each property that does not match, so a cancel
                    // stops the scan early and the result comes back without a thumbnail.
                    if (CancellationPending == true)
                    {
                        break;
                    }
                }
            }
            catch (InvalidCastException e)
            {
                // Each catch logs the exception and turns it into an error result; the domain
                // exceptions also carry message data built from a message id and the exception's
                // own error code.
                CDtDefines.Logger.LogErrorException(e);
                result.Result = DtResultType.Error;
                result.ErrorType = DtResultErrorType.SystemError;
            }
            catch (OutOfMemoryException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                // How the result is marked for out-of-memory is left to the shared helper, which
                // gets the tree node and the view model.
                CDtMessageDataCommon.SetOutOfMemoryMessage(result, navigationItem, LogicViewModel, 3);
            }
            catch (CDtInvalidItemNameException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                result.Result = DtResultType.Error;
                result.ErrorType = DtResultErrorType.Error;
                result.ErrorMessageData = e.DisplayMessageData;
            }
            catch (CDtDMSNotFoundException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                result.Result = DtResultType.Error;
                result.ErrorType = DtResultErrorType.Error;
                // A missing DMS uses a fixed message id, while the access, credential,
                // item-not-found and license cases below let the cabinet helper pick the id from
                // the tree node and the exception.
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, "MG_ADR_0004", CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
            }
            catch (CDtUnauthorizedAccessException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                result.Result = DtResultType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    e, CDtCabinetHelper.GetMessageId_MG_ADR_0001_OR_MG_ADR_0007_OR_MG_THR_0003(navigationItem, e),
                    CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
            }
            catch (CDtCredentialException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                result.Result = DtResultType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    e, CDtCabinetHelper.GetMessageId_MG_ADR_0001_OR_MG_ADR_0007_OR_MG_THR_0003(navigationItem, e),
                    CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
            }
            catch (CDtItemNotFoundException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                result.Result = DtResultType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    e, CDtCabinetHelper.GetMessageId_MG_ADR_0001_OR_MG_ADR_0007_OR_MG_THR_0003(navigationItem, e),
                    CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
            }
            catch (CDtArgumentException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                result.Result = DtResultType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    e, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
            }
            catch (CDtInvalidLicenseException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                result.Result = DtResultType.Error;
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    e, CDtCabinetHelper.GetMessageId_MG_ADR_0001_OR_MG_ADR_0007_OR_MG_THR_0003(navigationItem, e),
                    CDtBrowserErrorCodeManager.Instance.GetProperty(e._ReturnCode));
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                result.Result = DtResultType.Error;
                // Any other exception gets the same message id as the argument case, but with a
                // fixed error-code property instead of one taken from the exception.
                result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    e, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
            }

            return result;
        }

        /// <summary>
        /// サムネイル情報を取得する実処理
        /// </summary>
        /// <param name="i_argument">引数</param>
        /// <returns>処理結果</returns>
        public object RunWorkerSync(object i_argument)
        {
            // Synchronous entry point for IDtSynchronizableBusinessWorker: it runs on the caller's
            // thread and returns the same CDtResultData the background path would produce.
            return setThumbnail(i_argument);
        }

        /// <summary>
        /// サムネイル情報取得　実イベントハンドラ　※バックグラウンドスレッドで実行される
        /// </summary>
        /// <param name="sender">実行元</param>
        /// <param name="e">イベント実行結果</param>
        private void doSetWorkingFolderItemThumbnailWorkEventHandler(object sender, DoWorkEventArgs e)
        {
            CDtResultData result = new CDtResultData();

            try
            {
                // メソッドログ出力(開始)
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("doSetWorkingFolderItemThumbnailWorkEventHandler"));

                result = setThumbnail(e.Argument);
            }
            finally
            {
                // Set in finally so e.Result carries the result to the completion side, and the
                // end log records its Result value.
                e.Result = result;
                // メソッドログ出力(終了)
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("doSetWorkingFolderItemThumbnailWorkEventHandler"),
                    "Result = {0}", result.Result);
            }
        }
    }
}
