/*
 * Builds a check-in command for a file shown in the checkout folder, and makes sure the file's
 * cabinet is connected before the base command does the check-in. The constructor takes the file
 * item from the checkout folder entry. When the base constructor leaves neither a root node nor a
 * cabinet, it records the cabinet id from the file's bind record in
 * ReadRootPathCheckOutFolderFile. ExecuteCheckoutFolder connects the cabinet on demand and calls
 * the base implementation only once the connection is in place.
 */
using System.Reflection;
using System.Windows;

using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;


namespace Selnevel.elroVo.Browser.Command.Cabinet
{
	/// <summary>
	/// Checkoutフォルダファイルアイテム:登録コマンド
	/// </summary>
    public class CDtCheckoutFolderItemCheckInCommand : CDtFileCheckInCommand
    {
        /// <summary>
        /// ファイルアイテム:登録コマンド クラス　コンストラクタ
        /// </summary>
        public CDtCheckoutFolderItemCheckInCommand(CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter, CDtTreeItemViewModel i_parentNavigationPaneDirectoryItem,
                                                                CDtCheckoutFolderItem i_checkoutFolderItem)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationPaneDirectoryItem, null, false)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                if (i_checkoutFolderItem == null)
                {
                    // ValidateArgument is reached only when the argument is null, and its return
                    // value replaces the argument before the item is dereferenced below.
                    i_checkoutFolderItem = CDtBrowserUtility.ValidateArgument<CDtCheckoutFolderItem>(i_checkoutFolderItem, "i_checkoutFolderItem");
                }
                this.ViewItemInfo = i_checkoutFolderItem;
                this.FileItem = i_checkoutFolderItem.FileItem;
                // Both being null means the base constructor, which was given null for the
                // navigation item, resolved no cabinet, so the cabinet id is taken from the bind
                // record looked up by the file's location.
                if (this.RootNode == null && this.Cabinet == null)
                {
                    DtFileItemBind fileItemBind = CDtAutoCheckInUtility.FindFileItemBind(this.FileItem.Location);
                    // A null or empty CabinetId leaves ReadRootPathCheckOutFolderFile as the base
                    // constructor set it.
                    if (!string.IsNullOrEmpty(fileItemBind.CabinetId))
                    {
                        this.ReadRootPathCheckOutFolderFile = fileItemBind.CabinetId;
                    }
                }

                // This is set after the item fields, so the worker is marked as a check-in for
                // this file.
                this.WorkerProcessType = DtWorkerProcessType.FileCheckIn;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 登録終了時のリストデータ更新処理　オーバーライド関数
        /// </summary>
        /// <returns>処理結果データ</returns>
        /// <remarks>
        /// Checkoutフォルダが存在する場合、未接続であればキャビネットに接続してから登録処理を行う
        /// </remarks>
        protected override CDtResultData ExecuteCheckoutFolder()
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
                        // Connect is tried only when the cabinet reports it is not connected, so
                        // an open session is reused.
                        CDtResultData connectResult = this.Cabinet.Connect(this.OwnerWindowInfo, this.LogicViewModel);

                        //キャビネットの接続失敗時は、処理終了
                        if (!DtResultType.Success.Equals(connectResult.Result))
                        {
                            // All four fields are copied so the caller reports the connection
                            // error exactly as Connect produced it, and the base check-in never
                            // runs.
                            result.Result = connectResult.Result;
                            result.ErrorMessageData = connectResult.ErrorMessageData;
                            result.ErrorType = connectResult.ErrorType;
                            result.DetailData = connectResult.DetailData;
                            return result;
                        }
                    }
                    // When IsExistCheckoutFolder is false the base is skipped and the newly
                    // constructed result is returned as is.
                    result = base.ExecuteCheckoutFolder();
                }
            }
            finally
            {
                // This runs on every exit, including the early return after a failed connect, so
                // the logged Result is the one actually returned.
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                               "Result = {0}", new object[] { result.Result });
            }
            return result;
        }
    }
}
