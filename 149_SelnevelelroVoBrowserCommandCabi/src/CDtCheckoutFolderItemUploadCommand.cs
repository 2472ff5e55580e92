/*
 * Builds an upload command for a file shown in the checkout folder, and connects the file's
 * cabinet on demand before the base upload runs. The constructor takes the file item from the
 * checkout folder entry. When the base constructor resolved neither a root node nor a cabinet, it
 * takes the cabinet id from the bind record stored for the file's location. ExecuteUpload connects
 * only if needed and returns the connection error unchanged on failure; otherwise it returns the
 * base upload's result.
 */
using System.Reflection;
using System.Windows;

using Selnevel.iW.Common.Exception;

using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.DMS.Exception;


namespace Selnevel.elroVo.Browser.Command.Cabinet
{
	/// <summary>
	/// Checkoutフォルダファイルアイテム:アップロードコマンド
	/// </summary>
    public class CDtCheckoutFolderItemUploadCommand : CDtFileUploadCommand
    {
        /// <summary>
        /// ファイルタイプ:アップロードコマンド クラス　コンストラクタ
        /// </summary>
        public CDtCheckoutFolderItemUploadCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationPaneDirectoryItem,
                                              CDtCheckoutFolderItem i_checkoutFolderItem)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationPaneDirectoryItem, null)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                if (i_checkoutFolderItem == null)
                {
                    // This is reached only for a null argument, and its return value must not be
                    // null because the item is dereferenced right after.
                    i_checkoutFolderItem = CDtBrowserUtility.ValidateArgument<CDtCheckoutFolderItem>(i_checkoutFolderItem, "i_checkoutFolderItem");
                }
                this.ViewItemInfo = i_checkoutFolderItem;
                this.FileItem = i_checkoutFolderItem.FileItem;
                // The base constructor gets null in place of a navigation item, so this fallback
                // supplies the cabinet id when no cabinet was resolved.
                if (this.RootNode == null && this.Cabinet == null)
                {
                    DtFileItemBind fileItemBind = CDtAutoCheckInUtility.FindFileItemBind(this.FileItem.Location);
                    // A null or empty CabinetId leaves the read root path untouched.
                    if (!string.IsNullOrEmpty(fileItemBind.CabinetId))
                    {
                        this.ReadRootPathCheckOutFolderFile = fileItemBind.CabinetId;
                    }
                }

                // This marks the worker as an upload once the item fields are set.
                this.WorkerProcessType = DtWorkerProcessType.FileUpload;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ファイルのアップロード処理　オーバーライド関数
        /// </summary>
        /// <returns>処理結果データ</returns>
        /// <remarks>
        /// Checkoutフォルダが存在する場合、未接続であればキャビネットに接続してからアップロードを行う
        /// </remarks>
        protected override CDtResultData ExecuteUpload()
        {
            CDtResultData result = new CDtResultData();

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                //Checkoutフォルダが存在するかチェック
                if (this.IsExistCheckoutFolder)
                {
                    //接続されていなければ接続する
                    if (!this.Cabinet.IsConnected)
                    {
                        // An already connected cabinet skips this call, so an existing session is
                        // reused.
                        CDtResultData connectResult = this.Cabinet.Connect(this.OwnerWindowInfo, this.LogicViewModel);

                        //キャビネットの接続失敗時は、処理終了
                        if (!DtResultType.Success.Equals(connectResult.Result))
                        {
                            // Copying these four fields passes the connection failure on to the
                            // caller, and the base upload is never attempted.
                            result.Result = connectResult.Result;
                            result.ErrorMessageData = connectResult.ErrorMessageData;
                            result.ErrorType = connectResult.ErrorType;
                            result.DetailData = connectResult.DetailData;
                            return result;
                        }
                    }
                    // When IsExistCheckoutFolder is false the upload is skipped and the new result
                    // is returned unchanged.
                    result = base.ExecuteUpload();
                }
            }
            finally
            {
                // The finally block logs the returned Result on every path, including the early
                // return after a failed connect.
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                               "Result = {0}", new object[] { result.Result });
            }
            return result;
        }
    }
}
