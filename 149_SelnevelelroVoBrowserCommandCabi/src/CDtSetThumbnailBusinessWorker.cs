/*
 * Runs on a background worker, or synchronously through RunWorkerSync, to resolve the thumbnail
 * settings for a selected item. For ordinary file list items it also reads the matching thumbnail
 * image from the root item's properties. Both entry points call setThumbnail, which takes a
 * four-element object array and returns a CDtResultData. When that result's DetailData is filled,
 * it is a two-element list: the image or null, then the CDtThumbnailsRequest built for the file
 * list type. Exceptions thrown inside setThumbnail are logged and turned into error results with
 * message data rather than propagated.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.ComponentModel;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// Class for Thumbnail setting Business Worker
    /// </summary>
    public class CDtSetThumbnailBusinessWorker : CDtCabinetBusinessWorkerBase, IDtSynchronizableBusinessWorker
    {
        /// <summary>
        /// Parameter
        /// </summary>
        public object Parameter { get; set; }

        /// <summary>
        /// Thumbnail Construct.
        /// </summary>
        public CDtSetThumbnailBusinessWorker()
        {
            // Subscribing here means every asynchronous run goes through
            // doSetThumbnailWorkEventHandler, which stores the result on DoWorkEventArgs.Result.
            DoWork += doSetThumbnailWorkEventHandler;
        }

        /// <summary>
        /// Expects i_argument as object[]: [0] logic view model, [1] either an item wrapper or a
        /// root item info, [2] a DtFileListType, [3] the selected tree item. Root-level items and
        /// workspace lists return early with DetailData {null, request}. Other items get DetailData
        /// {image, request} only when a matching thumbnail property is found. DetailData stays
        /// unset when the cabinet cannot get thumbnails or nothing matches.
        /// </summary>
        private CDtResultData setThumbnail(object i_argument)
        {
            CDtResultData resultData = new CDtResultData();
            // Declared outside the try so the catch blocks can pass it to the message helpers; it
            // is still null if the failure happens before element 3 is read.
            CDtTreeItemViewModel selectedTreeItem = null;
            try
            {
                var argument = i_argument as object[];
                if (argument == null)
                {
                    resultData.Result = DtResultType.Error;
                    return resultData;
                }
                var logicViewModel = argument[0] as CDtLogicViewModel;
                var selectedFileListViewItem = argument[1] as CDtAbstractItemWrapper;
                // Unboxing cast: a value of another type throws InvalidCastException, handled
                // below as an application error. A null element or a shorter array falls to the
                // general Exception handler instead.
                var fileListType = (DtFileListType)argument[2];
                selectedTreeItem = argument[3] as CDtTreeItemViewModel;

                if (selectedFileListViewItem == null)
                {
                    // When element 1 is not an item wrapper it may be a root, cabinet or workspace
                    // node. For those, the request is only attached to the node, no thumbnail is
                    // read, and the other arguments are not checked.
                    var rootNodeInfo = argument[1] as CDtAbstractRootItemInfo;
                    if (rootNodeInfo != null)
                    {
                        if ((rootNodeInfo.ViewItemInfoType == DtViewItemInfoType.Root) ||
                            (rootNodeInfo.ViewItemInfoType == DtViewItemInfoType.Cabinet)  ||
                            (rootNodeInfo.ViewItemInfoType == DtViewItemInfoType.Workspace))
                        {
                            CDtThumbnailsRequest thumbnailsRequest = CDtCabinetActionCommandUtility.GetThumbnailRequest(fileListType);

                            rootNodeInfo.ThumbnailsRequest = thumbnailsRequest;

                            resultData.DetailData = new List<object> {null, thumbnailsRequest};
                            return resultData;
                        }
                    }
                }

                // Reached for ordinary items, and also for root infos of other view types, which
                // fail here because selectedFileListViewItem is still null.
                if ((logicViewModel == null) || (selectedFileListViewItem == null) || (selectedTreeItem == null))
                {
                    resultData.Result = DtResultType.Error;
                    return resultData;
                }

                var cabinet = selectedTreeItem.LogicalRootNode.ViewItem as CDtCabinet;
                if (cabinet == null)
                {
                    resultData.Result = DtResultType.Error;
                    return resultData;
                }
                CDtTreeItemViewModel rootNode = selectedTreeItem.RootNode;
                // RootNode is an inherited property, so this assignment outlives the call; the
                // property fetch below goes through it.
                RootNode = rootNode.ViewItem as IDtRootItemInfo;
                if (RootNode == null)
                {
                    resultData.Result = DtResultType.Error;
                    return resultData;
                }
                // If the capability is missing or lacks Gettable, execution falls through and
                // returns resultData with no DetailData and no error set here.
                if (cabinet.CabinetCapability != null)
                {
                    // Bitwise flag test: ThumbnailManagement holding Gettable together with other
                    // flags still masks down to Gettable and passes.
                    if ((cabinet.CabinetCapability.ThumbnailManagement & DtAccessibility.Gettable).Equals(DtAccessibility.Gettable))
                    {
                        CDtThumbnailsRequest thumbnailsRequest = CDtCabinetActionCommandUtility.GetThumbnailRequest(fileListType);

                        // Workspace lists only get the request attached to the item, like the
                        // root-level case above; no properties are fetched.
                        if (fileListType == DtFileListType.Workspace)
                        {
                            selectedFileListViewItem.ThumbnailsRequest = thumbnailsRequest;
                            resultData.DetailData = new List<object> {null, thumbnailsRequest};
                            return resultData;
                        }

                        IList<CDtItemProperty> properties = RootNode.GetItemProperties(null, thumbnailsRequest, selectedFileListViewItem.Item); // 詳細情報が取得できるように第一引数にnullを設定
                        string property;
                        // A property name is picked only when exactly one size flag is set. With
                        // two or three flags, or none, the name falls back to string.Empty.
                        if (thumbnailsRequest.Thumbnails_L && !thumbnailsRequest.Thumbnails_M && !thumbnailsRequest.Thumbnails_S)
                        {
                            property = "Selnevel.elroVo.ThumbnailL";
                        }
                        else if (!thumbnailsRequest.Thumbnails_L && thumbnailsRequest.Thumbnails_M && !thumbnailsRequest.Thumbnails_S)
                        {
                            property = "Selnevel.elroVo.ThumbnailM";
                        }
                        else if (!thumbnailsRequest.Thumbnails_L && !thumbnailsRequest.Thumbnails_M && thumbnailsRequest.Thumbnails_S)
                        {
                            property = "Selnevel.elroVo.ThumbnailS";
                        }
                        else
                        {
                            property = string.Empty;
                        }

                        // Takes the first property whose value is a CDtThumbnail and whose name
                        // matches case-insensitively; later matches are not examined.
                        foreach (CDtItemProperty itemProperty in properties)
                        {
                            if (itemProperty.Value != null)
                            {
                                if ((itemProperty.Value is CDtThumbnail) && itemProperty.Item.Equals(property, StringComparison.OrdinalIgnoreCase))
                                {
                                    ImageSource thumbnailImage = (itemProperty.Value as CDtThumbnail).Thumbnail;

                                    resultData.DetailData = new List<object> {thumbnailImage, thumbnailsRequest};
                                    break;
                                }
                            }
                            // Cancellation is checked after each non-matching property, so a
                            // cancel stops the scan and keeps whatever resultData already holds.
                            if (CancellationPending)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            catch (InvalidCastException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.ApplicationError;
            }
            catch (OutOfMemoryException ex)
            {
                // This path leaves all result fields to SetOutOfMemoryMessage instead of setting
                // Result here.
                CDtDefines.Logger.LogErrorException(ex);
                CDtMessageDataCommon.SetOutOfMemoryMessage(resultData, selectedTreeItem, LogicViewModel, 3);
            }
            catch (CDtInvalidItemNameException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = ex.DisplayMessageData;
            }
            catch (CDtDMSNotFoundException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_ADR_0004", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode) });
            }
            catch (CDtUnauthorizedAccessException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                // Unauthorized, credential, item-not-found and license failures share one
                // message-id chooser that looks at the tree item and the exception. Unlike the
                // invalid-cast, invalid-name and DMS-not-found cases, these leave ErrorType unset.
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtCabinetHelper.GetMessageId_MG_ADR_0001_OR_MG_ADR_0007_OR_MG_THR_0003(selectedTreeItem, ex), new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode) });
            }
            catch (CDtCredentialException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtCabinetHelper.GetMessageId_MG_ADR_0001_OR_MG_ADR_0007_OR_MG_THR_0003(selectedTreeItem, ex), new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode) });
            }
            catch (CDtItemNotFoundException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtCabinetHelper.GetMessageId_MG_ADR_0001_OR_MG_ADR_0007_OR_MG_THR_0003(selectedTreeItem, ex), new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode) });
            }
            catch (CDtArgumentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode) });
            }
            catch (CDtInvalidLicenseException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtCabinetHelper.GetMessageId_MG_ADR_0001_OR_MG_ADR_0007_OR_MG_THR_0003(selectedTreeItem, ex), new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode) });
            }
            catch (CDtResourceThresholdException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // set error message
                resultData.Result = DtResultType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0230", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode) });
            }
            catch (Exception ex)
            {
                // Placed last so the specific handlers above take precedence; it reports a fixed
                // error code instead of the exception's return code.
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("001") });
            }
            return resultData;
        }

        /// <summary>Implements RunWorkerSync of IDtSynchronizableBackGroundWorker.</summary>
        public object RunWorkerSync(object i_argument)
        {
            // Shares setThumbnail with the DoWork path, so both paths return the same result shape
            // and error handling.
            return setThumbnail(i_argument);
        }

        /// <summary>
        /// The finally block assigns e.Result even when an exception escapes setThumbnail. In that
        /// case the result is the empty CDtResultData created here, and the exception still
        /// propagates to the worker.
        /// </summary>
        private void doSetThumbnailWorkEventHandler(object sender, DoWorkEventArgs e)
        {
            var resultData = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
                resultData = setThumbnail(e.Argument);
            }
            finally
            {
                e.Result = resultData;
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "Result = {0}", resultData.Result);
            }
        }
    }
}
