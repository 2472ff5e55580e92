/*
 * Cancels the checkout of a file shown in the checkout folder. When the cabinet no longer holds
 * the file, or nobody has it checked out, it instead removes the file's bind record and, for PDF
 * and Iwb files, its cache entry. The constructor resolves the file item and cabinet id the same
 * way as the check-in command and marks the worker as a checkout cancel. Execute attaches the work
 * and completion handlers to the background worker and starts it. ExecuteCheckoutFolder sets
 * m_isNotFound when it does the cleanup, and ExecuteCheckInOut reads that flag to skip the base
 * cancel, so the flag only has effect when ExecuteCheckoutFolder runs first on the same instance.
 */
using System.IO;
using System.Reflection;
using System.Windows;

using Selnevel.iW.Common.Exception;

using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.DMS.Exception;


namespace Selnevel.elroVo.Browser.Command.Cabinet
{
	/// <summary>
	/// Checkoutフォルダファイルアイテム:チェックアウト取消コマンド
	/// </summary>
    public class CDtCheckoutFolderItemCheckOutCancelCommand : CDtFileCheckOutCancelCommand
    {
        /// <summary>
        /// 実行結果フラグ(削除時に行を消すため)
        /// </summary>
        private bool m_isNotFound;

        /// <summary>
        /// ファイルアイテム:チェックアウト取消コマンド クラス　コンストラクタ
        /// </summary>
        public CDtCheckoutFolderItemCheckOutCancelCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter,
                                                          CDtTreeItemViewModel i_parentNavigationPaneDirectoryItem,
                                                          CDtCheckoutFolderItem i_checkoutFolderItem)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationPaneDirectoryItem, null)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                if (i_checkoutFolderItem == null)
                {
                    // This is reached only for a null argument, and the returned value must be
                    // non-null for the FileItem access below.
                    i_checkoutFolderItem = CDtBrowserUtility.ValidateArgument<CDtCheckoutFolderItem>(i_checkoutFolderItem, "i_checkoutFolderItem");
                }
                this.ViewItemInfo = i_checkoutFolderItem;
                this.FileItem = i_checkoutFolderItem.FileItem;
                // With no root node or cabinet from the base constructor, the cabinet id comes
                // from the bind record stored for the file's location, and it is kept only when
                // non-empty.
                if (this.RootNode == null && this.Cabinet == null)
                {
                    DtFileItemBind fileItemBind = CDtAutoCheckInUtility.FindFileItemBind(this.FileItem.Location);
                    if (!string.IsNullOrEmpty(fileItemBind.CabinetId))
                    {
                        this.ReadRootPathCheckOutFolderFile = fileItemBind.CabinetId;
                    }
                }

                this.WorkerProcessType = DtWorkerProcessType.FileCheckOutCancel;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 処理実行
        /// </summary>
        public override void Execute()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Both handlers are attached before RunWorkerAsync, so the work and completion
                // events are not missed.
                this.Worker.RunWorkerCompleted += this.CompletedEventHandler;
                this.Worker.DoWork += this.DoFileCheckInOutWorkEventHandler;
                this.Worker.RunWorkerAsync();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// チェックアウトフォルダ用登録＆チェックアウト取消処理　オーバーライド関数
        /// </summary>
        /// <returns>処理結果データ</returns>
        /// <remarks>
        /// 対象ファイルが見つからない、またはチェックアウトされていない場合は、ファイル紐づけ情報とキャッシュから削除する<br/>
        /// </remarks>
        protected override CDtResultData ExecuteCheckoutFolder()
        {
            CDtResultData result = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // The cast assumes that ViewItem implements IDtViewItemInfo.
                IDtViewItemInfo viewItemInfo = (IDtViewItemInfo)this.NavigationTreeItem.ViewItem;
                // The check compares exact runtime types, so a subclass of CDtCheckoutFolder does
                // not match; for any other view item nothing is done and the new, empty result is
                // returned.
                if (typeof(CDtCheckoutFolder).Equals(viewItemInfo.GetType()))
                {
                    CDtItem item;
                    CDtFileItem fileItem;

                    //接続されていなければ接続する
                    if (!this.Cabinet.IsConnected)
                    {
                        // A failed connect returns its error fields and leaves m_isNotFound false,
                        // so ExecuteCheckInOut would still call the base.
                        CDtResultData connectResult = this.Cabinet.Connect(this.OwnerWindowInfo, this.LogicViewModel);

                        //キャビネットの接続失敗時は、処理終了
                        if (!DtResultType.Success.Equals(connectResult.Result))
                        {
                            result.Result = connectResult.Result;
                            result.ErrorMessageData = connectResult.ErrorMessageData;
                            result.ErrorType = connectResult.ErrorType;
                            result.DetailData = connectResult.DetailData;
                            return result;
                        }
                    }

                    // アイテムを取得する
                    item = CDtCommonDataUtility.CreateItem(FileItem.Location, DtItemType.FILE);
                    // This starts from the locally held file item, so if the cabinet lookup throws
                    // CDtItemNotFoundException, the cleanup below uses the local location.
                    fileItem = this.FileItem;
                    try
                    {
                        CDtDefines.Logger.LogComment(15, "CIDtProtocolHandler:GetItem {0} at {1}", new object[] { item.Location, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name });
                        // This replaces the locally built item with the cabinet's current copy of
                        // it.
                        item = Cabinet.GetItem(this.Cabinet.ExtensionProperties, ThumbnailsRequest, item);
                        // A returned item that is not a file is handled the same way as a missing
                        // one.
                        if (!DtItemType.FILE.Equals(item.FileType))
                        {
                            this.m_isNotFound = true;
                        }
                        else
                        {
                            // Only here does fileItem become the cabinet's copy, whose checkout
                            // state is tested further down.
                            fileItem = item as CDtFileItem;
                        }
                    }
                    catch (CDtItemNotFoundException ex)
                    {
                        CDtDefines.Logger.LogErrorException(ex);
                        // The exception is logged and not rethrown, so a missing file leads to
                        // cleanup rather than a failure.
                        this.m_isNotFound = true;
                    }

                    //対象ファイルが見つからなければ、ファイル紐づけ情報から削除し処理終了
                    if (this.m_isNotFound)
                    {
                        // The bind record is removed with the Cancel process type, and its result
                        // becomes this method's result.
                        result = CDtAutoCheckInUtility.RemoveFileItemBind(fileItem.Location, null, DtProcessType.Cancel);

                        //キャッシュ情報から削除する
                        if (result.Result == DtResultType.Success)
                        {
                            // Cache entries are removed only for PDF or Iwb files, and only when
                            // the bind removal succeeded.
                            if (CDtBrowserCheckUtility.IsPdf(fileItem.Location) || CDtBrowserCheckUtility.IsIwb(fileItem.Location))
                            {
                                CDtFileItemWrapper fileItemWrapper = CDtFileItemWrapper.CreateInstance(fileItem, this.Cabinet);
                                this.Cabinet.RemoveFileCache(fileItemWrapper);
                            }
                        }
                        // m_isNotFound is already true here, so ExecuteCheckInOut will skip the
                        // base cancel.
                        return result;
                    }

                    // Without check-in management the checkout user is not inspected, and the
                    // method returns the default result.
                    if (this.Cabinet.CheckinManagement)
                    {
                        // 自分がチェックアウトしたファイルであるかチェックする。
                        if (fileItem.IsMyCheckoutFile)
                        {
                            // The refreshed copy replaces FileItem, so the later cancel works on
                            // the cabinet's current state.
                            FileItem = fileItem;
                        }
                        else
                        {
                            // An empty CheckoutUser means no one has the file checked out, so it
                            // is cleaned up. A file checked out by another user falls through
                            // untouched with the default result.
                            if (string.IsNullOrEmpty(fileItem.CheckoutUser))
                            {
                                result = CDtAutoCheckInUtility.RemoveFileItemBind(fileItem.Location, null, DtProcessType.Cancel);

                                //キャッシュ情報から削除する
                                if (result.Result == DtResultType.Success)
                                {
                                    if (CDtBrowserCheckUtility.IsPdf(fileItem.Location) || CDtBrowserCheckUtility.IsIwb(fileItem.Location))
                                    {
                                        CDtFileItemWrapper fileItemWrapper = CDtFileItemWrapper.CreateInstance(fileItem, this.Cabinet);
                                        this.Cabinet.RemoveFileCache(fileItemWrapper);
                                    }
                                }

                                // This is set after the cleanup, so the later ExecuteCheckInOut
                                // returns without cancelling.
                                this.m_isNotFound = true;
                                return result;
                            }
                        }        
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                               "Result = {0}", new object[] { result.Result });
            }
            return result;
        }


        /// <summary>
        /// 登録＆チェックアウト取消処理実行　オーバーライド関数
        /// </summary>
        /// <returns>処理結果データ</returns>
        /// <remarks>
        /// 対象ファイルが見つからなかった場合は処理を行わない<br/>
        /// </remarks>
        protected override CDtResultData ExecuteCheckInOut()
        {
            CDtResultData result = new CDtResultData();

            // When the file was cleaned up, a fresh result is returned without calling the base.
            if (this.m_isNotFound)
            {
                return result;
            }

            result = base.ExecuteCheckInOut();

            return result;
        }
    }
}
