/*
 * Checks a cabinet file back in from a browser command, with the server work on the base class's
 * Worker and the follow-up in its completion handler. Execute first records whether the file has a
 * checkout-folder binding, and that field steers every later step. With a binding, it shows a
 * modal copy dialog, makes ExecuteCheckInOut skip the DMS check-in for libraries, makes
 * ExecuteCheckoutFolder upload the bound local file, and makes the completion handler close the
 * dialog and update the checkout folder. Both Execute overrides turn the DMS exceptions they catch
 * into a CDtResultData instead of throwing. The handler reads that result to show an error, stop
 * on a cancel, or refresh list caches, the open folder's cached item and the property pane.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.Browser.Dialog;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// FileCheckInCommandのクラスです。
    /// </summary>
    public class CDtFileCheckInCommand : CDtFileCheckInOutCommandBase
    {
        #region メンバ変数
        /// <summary> 「インポートしたファイルをダウンロードするチェックアウト先のフォルダにコピーする」であるか。 </summary>
        private bool m_isExistCheckoutFolder;
        #endregion

        /// <summary>
        /// Read-only view of the binding flag for derived classes; it is only meaningful after
        /// Execute has set it.
        /// </summary>
        protected bool IsExistCheckoutFolder
        {
            get { return m_isExistCheckoutFolder; }
        }

        /// <summary>「インポートしたファイルをダウンロードするチェックアウト先のフォルダにコピーする」を行うダイアログ</summary>
        private CDtCopyDialog m_copyDialog;
        #region プロパティ

        /// <summary>
        /// ファイル情報を取得・設定します。
        /// </summary>
        [CLSCompliant(false)]
        [SuppressMessage("iFD Lib Check", "FX1003:PropertyDocumentation", Justification = "プロパティは汎用的であるため")]
        protected CDtFileItem FileItem
        {
            // Shares the backing field m_fileItem, so the ID and Location that
            // ExecuteCheckoutFolder writes into m_fileItem are what later reads of FileItem see.
            set { m_fileItem = value; }
            get { return m_fileItem; }
        }

        #endregion

        #region private

        /// <summary>
        /// ファイル情報を保持する変数
        /// </summary>
        private CDtFileItem m_fileItem;
        #endregion

        /// <summary>
        /// 初期化処理を行います。
        /// </summary>
        /// <param name="i_logicViewModel">連携用UserControlから受け取ったデータを保持しているViewModel。</param>
        /// <param name="i_commandParameter">コマンドパラメータ情報。</param>
        /// <param name="i_parentNavigationPaneDirectoryItem">Cabinetの親アイテム。</param>
        /// <param name="i_fileItemWrapper">対象となるファイル情報。</param>
        /// <param name="i_isPreviewCancel">プレビューを停止するか。</param>
        public CDtFileCheckInCommand(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_parentNavigationPaneDirectoryItem,
            CDtFileItemWrapper i_fileItemWrapper,
            bool i_isPreviewCancel)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationPaneDirectoryItem, i_fileItemWrapper)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + iW.Common.Library.Log.CIwLogger.GetMethodName());

                // Identifies this command to the base class as a file check-in.
                WorkerProcessType = DtWorkerProcessType.FileCheckIn;
                IsPreviewCancel = i_isPreviewCancel;

                // A null wrapper leaves m_fileItem null, yet Execute and both Execute overrides
                // read FileItem without checks, so running the command needs a wrapper.
                if (i_fileItemWrapper != null)
                {
                    m_fileItem = i_fileItemWrapper.FileItem;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + iW.Common.Library.Log.CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// ファイルのチェックインを実行します。
        /// </summary>
        public override void Execute()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + iW.Common.Library.Log.CIwLogger.GetMethodName());

                // The flag is computed here, not in the constructor, so it reflects the binding at
                // run time; every other method reads this field, so Execute must run before the
                // worker starts.
                m_isExistCheckoutFolder = CDtAutoCheckInUtility.ExistFileItemBind(FileItem.Location);
                //「インポートしたファイルをダウンロードするチェックアウト先のフォルダにコピーする」の場合
                if (m_isExistCheckoutFolder)
                {
                    // Positional arguments for CDtCopyDialog, whose order must match what the
                    // dialog reads; the first falls back to the file's leaf name when there is no
                    // Cabinet.
                    var param = new object[] {
                                                    Cabinet != null
                                                        ? Cabinet.GetDisplayItemName(FileItem.Location)
                                                        : FileItem.FileLeafName,
                                                    false,
                                                    null,
                                                    Worker,
                                                    CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0008")
                                    };

                    var data = new CDtDialogData(
                        OwnerWindowInfo.OwnerWindow,
                        CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0009"),
                        null,
                        param);

                    // The `as` cast yields null for any other type, and ShowDialog and the Close
                    // calls below use the field unchecked, so the helper must return a
                    // CDtCopyDialog here.
                    m_copyDialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtCopyDialog), data) as CDtCopyDialog;
                }


                // プレビューを閉じます。
                if (IsPreviewCancel == true && isPreviewItem(ExecuteAgent, FileItem.Location))
                {
                    // IsPreviewCancel is overwritten with what CancelPreview returns, so later
                    // readers see the outcome of the cancel rather than the original request.
                    IsPreviewCancel = CDtPreviewCommon.CancelPreview(
                        LogicViewModel,
                        ExecuteAgent,
                        DtPreviewCancelType.Original,
                        PreviewWindowType);
                }

                // Both handlers are attached before RunWorkerAsync so the completion cannot be
                // missed; each Execute call adds them to the same Worker again.
                Worker.RunWorkerCompleted += cabinetFileCheckInWorkerRunWorkerCompletedEventHandler;
                Worker.DoWork += DoFileCheckInOutWorkEventHandler;

                Worker.RunWorkerAsync();

                // The dialog is shown only after the worker has started, and ShowDialog blocks
                // here until the completion handler closes it on error, button cancel or success.
                if (m_isExistCheckoutFolder)
                {
                    // 「インポートしたファイルをダウンロードするチェックアウト先のフォルダにコピーする」場合は、コピーダイアログを出す。
                    m_copyDialog.ShowDialog();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + iW.Common.Library.Log.CIwLogger.GetMethodName());
            }
        }

        #region RunWorkerSync

        /// <summary>
        /// 実際の処理
        /// </summary>
        /// <param name="i_argument">指定なし。</param>
        public override object RunWorkerSync(object i_argument)
        {
            // cabinetではあまり利用していません
            return null;
        }
        #endregion
        /// <summary>
        /// チェックイン処理完了時の処理を行います。
        /// </summary>
        /// <param name="sender">指定なし。</param>
        /// <param name="e">指定なし。</param>
        private void cabinetFileCheckInWorkerRunWorkerCompletedEventHandler(Object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + iW.Common.Library.Log.CIwLogger.GetMethodName());

                // Runs first for every outcome, including errors and cancels.
                PreviewDownload();

                CDtResultData result = e.Result as CDtResultData;

                // On error, the copy dialog is closed before the message box so the box is not
                // left behind the modal dialog, and nothing is refreshed.
                if (DtResultType.Error == result.Result)
                {
                    if (m_isExistCheckoutFolder)
                    {
                        m_copyDialog.Close();
                    }
                    CDtBrowserMessageBoxHelper.ShowMessageBox(OwnerWindowInfo.OwnerWindow, result.ErrorMessageData);
                    return;
                }

                // Only a cancel whose DetailData equals CancelButton ends here; a Cancel with a
                // null or other factor falls through and is handled like success, closing the
                // dialog, updating the checkout folder and refreshing caches.
                if (DtResultType.Cancel == result.Result
                    && result.DetailData != null
                    && result.DetailData.Equals(DtCancelingFactor.CancelButton))
                {
                    if (m_isExistCheckoutFolder)
                    {
                        m_copyDialog.Close();
                    }
                    // OKキャンセルはここで終了する
                    return;
                }

                // 「インポートしたファイルをダウンロードするチェックアウト先のフォルダにコピーする」場合は、コピーダイアログを閉じます。
                if (m_isExistCheckoutFolder)
                {
                    // The dialog is closed before UpdateCheckoutFolder, so the folder update runs
                    // after the modal loop has ended.
                    m_copyDialog.Close();
                    UpdateCheckoutFolder();
                }


                //キャビネットの一覧に使われているキャッシュの更新
                ReadOnlyCollection<IDtViewItemInfo> items = ViewItemInfoList.FileInfos;
                // Only the first list entry equal to ViewItemInfo is refreshed; the loop stops at
                // the match.
                if (items != null && items.Count != 0)
                {
                    foreach (IDtViewItemInfo item in items)
                    {
                        if (ViewItemInfo.EqualsItem(item))
                        {
                            ViewItemInfo.UpdateData(item);
                            break;
                        }
                    }
                }

                //安全のためにキャビネットまたはライブラリ以外では実施しない
                if (Equals(DtBrowserType.MainBrowser, ExecuteAgent.Browser.Type))
                {
                    //ブラウザ表示(一覧)を取得し処理する
                    CDtTreeItemViewModel item = LogicViewModel.Agent.Browser.Status.SelectedNavigationNode;
                    // Only the main browser with a selected navigation node gets the extra update;
                    // other browsers and an empty selection skip to the property pane refresh.
                    if (item != null)
                    {
                        //ブラウザの検索先フォルダpath
                        bool endsWithSeparator = CDtBrowserPathUtility.EndsWithSeparator(item.ViewItem.Address);
                        // The separator flag comes from the selected node's address, so the parent
                        // path of the checked-in item is built in the same form before the
                        // case-insensitive comparison.
                        string searchPath = CDtBrowserPathUtility.GetFolderPath(ViewItemInfo.Address, endsWithSeparator);
                        // 表示する項目が開いているフォルダのアイテムかどうか確認する
                        if (searchPath != null &&
                            item.ViewItem.EqualsLocation(searchPath, StringComparison.OrdinalIgnoreCase))
                        {
                            // The node's cached items are touched only when the checked-in file
                            // lies in the folder that node shows.
                            CDtViewItemInfoList cachedItems = item.CacheItems;
                            if (cachedItems != null && cachedItems.FileInfosCount > 0)
                            {
                                foreach (IDtViewItemInfo cachedItem in cachedItems.FileInfos)
                                {
                                    // The first cached entry at the same address triggers the
                                    // status update, and the loop ends there even if ViewItemInfo
                                    // is not a file wrapper.
                                    if (cachedItem.EqualsLocation(ViewItemInfo.Address, StringComparison.OrdinalIgnoreCase))
                                    {
                                        CDtFileItemWrapper tViewItemInfo = ViewItemInfo as CDtFileItemWrapper;
                                        if (tViewItemInfo != null)
                                        {
                                            CDtAutoCheckInUtility.UpdateCheckoutItemStatus(
                                                Cabinet,
                                                item,
                                                tViewItemInfo.FileItem,
                                                CDtCabinetActionCommandUtility.SetThumbnailRequestValue(
                                                    LogicViewModel.Agent),
                                                result,
                                                tViewItemInfo.GetEmphasis(),
                                                true);
                                        }

                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                // Runs for every result that got past the error and button-cancel checks, whatever
                // the browser type.
                LogicViewModel.CabinetPlugInDataManager.PropertyItemsSelector.SetPropertyPaneItemsControl();

                //チェックイン＆アンロック実行後モード切り替え可能な状態に変更
                CDtUIAgent.ChangeCanExecute();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + iW.Common.Library.Log.CIwLogger.GetMethodName());
            }
        }

        #region キャビネットファイルチェックイン共通メソッド

        /// <summary>
        /// ファイルのチェックインを行います。
        /// </summary>
        /// <returns>実行結果。</returns>
        protected override CDtResultData ExecuteCheckInOut()
        {
            // A fresh result is what the caller gets when the comment dialog is not confirmed or
            // when nothing fails; the catch blocks below fill it for the listed exceptions, and
            // other exceptions propagate.
            CDtResultData retData = new CDtResultData();
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + iW.Common.Library.Log.CIwLogger.GetMethodName());

                //Libraryの場合
                if (base.Cabinet.IsThereforeLibrary && m_isExistCheckoutFolder)
                {
                    // 「インポートしたファイルをダウンロードするチェックアウト先のフォルダにコピーする」場合は、
                    // ローカルにコピー済みのファイル情報からオブジェクトIDを取得してチェックインするので、
                    // DMSファイルのチェックインはスキップします。
                    CDtDefines.Logger.LogComment(15u,
                        "File CheckIn Skip:{0} at {1}",
                        FileItem.Location,
                        GetType().Name + "." + iW.Common.Library.Log.CIwLogger.GetMethodName());
                }
                else if (Cabinet.CheckinManagement)
                {
                    //iWBrowser環境設定管理のためのメソッド
                    CDtUserSettings.LoadSystemSettingSettingFile();

                    // Stays empty when the cabinet does not show the comment dialog, so the
                    // check-in then carries no comment.
                    string comment = string.Empty;
                    //バージョンコメントを入力
                    if (Cabinet.CanShowCheckinCommentDialog)
                    {
                        //Cabinetの場合は、GetItemしていないため、NULLが渡されます。
                        CheckInDialogDelegate dlg
                            = new CheckInDialogDelegate(CDtCabinetCommandUtility.CheckInDialog);

                        bool isVisibleFileName = CDtLogicViewModelUtility.IsVisbleFileName(Cabinet);
                        // The returned list is read by position: index 0 holds the dialog result
                        // and index 1 the entered comment.
                        List<object> ret = ExecuteAgent.Invoke(
                            dlg,
                            FileItem,
                            false,
                            OwnerWindowInfo.OwnerWindow,
                            Cabinet.CheckinCommentManagement,
                            isVisibleFileName,
                            Cabinet.RestrictData
                            ) as List<object>;

                        // Any result other than OK returns the untouched result, so no check-in,
                        // item refresh or binding removal happens.
                        if (!DtBrowserDialogResult.OK.Equals(ret[0]))
                        {
                            return retData;
                        }

                        comment = ret[1] as string;
                    }

                    // Every check-in made here is a major version step; it is reached only when
                    // check-in management is on and the library skip above does not apply.
                    Cabinet.CheckIn(FileItem, DtVersionType.MAJOR_UP, comment);
                }

                // チェックインしたアイテムオブジェクトを2度取得するのはサーバーへのアクセスが多くなってしまうので、
                // 可能な限り取得できた値をキャッシュしておきたい
                //渡された物と同じ物が帰ってくることが保障がされていない仕様のため、FileItemを書き換えてはいけない
                CDtItem item = Cabinet.GetItem(Cabinet.ExtensionProperties, base.ThumbnailsRequest, FileItem);
                // checkedInItem is null when the server returns something other than a file item. It is
                // still passed on to CreateInstance and deleteCheckOutFolderItem.
                CDtFileItem checkedInItem = item as CDtFileItem;

                //同じのが無い場合、File差し替えのUIで作成したものをスルー Folder差し替えはすでにあるのでスルー
                CDtFileItemWrapper viewWrapper = ViewItemInfo as CDtFileItemWrapper;
                CDtCheckoutFolder viewCheckoutFolder = null;
                // When the view shows a file wrapper, a new wrapper keeping its emphasis is built
                // from the server item; the main browser skips the plain list update when its
                // parent node is a checkout folder.
                if (viewWrapper != null)
                {
                    CDtFileItemWrapper temp
                        = CDtFileItemWrapper.CreateInstance(
                            checkedInItem,
                            ThumbnailsRequest,
                            Cabinet,
                            viewWrapper.GetEmphasis());

                    //ブラウザの種類により特殊な更新を行う必要がある場合は、基本の更新を行わない
                    if (Equals(DtBrowserType.MainBrowser, ExecuteAgent.Browser.Type))
                    {
                        CDtTreeItemViewModel parent = ExecuteAgent.Browser.Status.FileListData.ParentNode;
                        if (parent != null)
                        {
                            viewCheckoutFolder = parent.ViewItem as CDtCheckoutFolder;
                        }
                    }

                    if (viewCheckoutFolder == null)
                    {
                        // The list is updated only when no checkout folder was found, so
                        // checkout-folder views rely on the binding cleanup below.
                        ViewItemInfoList.UpdateFileInfo(temp, null);
                    }
                }
                else
                {
                    //Checkoutフォルダで表示される(1つしか無い前提)CheckoutFolderを更新するために設定
                    CDtTreeItemViewModel parent = LogicViewModel.Agent.Browser.Status.FileListData.ParentNode;
                    // Without a file wrapper the parent node is checked for a checkout folder
                    // whatever the browser type.
                    if (parent != null)
                    {
                        viewCheckoutFolder = parent.ViewItem as CDtCheckoutFolder;
                    }
                }

                //Cabinet(IwFD系)の場合は、「インポートしたファイルをダウンロードするチェックアウト先のフォルダにコピーする」が渡ることはありません。
                if (m_isExistCheckoutFolder)
                {
                    // ファイル名の変更はダンロード情報から
                    DtFileItemBind bindItem = CDtAutoCheckInUtility.FindFileItemBind(item.Location);

                    // The binding is looked up by the location the server returned, and its local
                    // path drives the cache file copy.
                    Cabinet.CopyUpdateCacheMngFile(bindItem.Path, item);
                    // The binding-removal result replaces retData, so an IOException there can
                    // become this method's result.
                    retData = deleteCheckOutFolderItem(checkedInItem, viewCheckoutFolder);
                }

                CDtDefines.Logger.LogComment(15u,
                    "FileCheckIn:{0} at {1}",
                    FileItem.Location,
                    GetType().Name + "." + iW.Common.Library.Log.CIwLogger.GetMethodName());
            }
            catch (CDtInvalidItemNameException ex)
            {
                // Each catch marks the result as an error and carries a message built from the
                // exception.
                CDtDefines.Logger.LogErrorException(ex);
                retData.Result = DtResultType.Error;
                retData.ErrorType = DtResultErrorType.Error;
                retData.ErrorMessageData = ex.DisplayMessageData;
            }
            catch (CDtInvalidVersionCommentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                retData.Result = DtResultType.Error;
                retData.ErrorType = DtResultErrorType.Error;
                retData.ErrorMessageData = ex.DisplayMessageData;
            }
            catch (CDtTextMaxLengthOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                retData.Result = DtResultType.Error;
                retData.ErrorType = DtResultErrorType.Error;
                CDtMessageData err = null;
                // Chooses the message by which limit was exceeded: a positive
                // VersionCommentMaxLength, e.g. 100, gives MG_FLV_0094 with that limit; zero or
                // less gives MG_FLV_0049 with the folder and file name limits instead.
                if (0 < ex.VersionCommentMaxLength)
                {
                    err = CDtMessageDataCommon.CreateBrowserMessageData(
                        ex,
                        "MG_FLV_0094",
                        ex.VersionCommentMaxLength,
                        CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
                }

                else
                {
                    err = CDtMessageDataCommon.CreateBrowserMessageData(
                        ex,
                        "MG_FLV_0049",
                        ex.FolderNameMaxLength,
                        ex.FileNameMaxLength,
                        CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
                }
                retData.ErrorMessageData = err;
            }
            catch (CDtAddressMaxLengthOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                retData.Result = DtResultType.Error;
                retData.ErrorType = DtResultErrorType.Error;
                retData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    ex,
                    "MG_FLV_0046",
                    ex.AddressMaxLength,
                    CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Result = {0}", retData.Result);
            }
            return retData;
        }

        #endregion

        /// <summary>
        /// チェックインするフォルダに追加するファイルをDMSにアップした上でチェックアウト処理を実行する
        /// </summary>
        /// <returns>実行結果。</returns>
        protected override CDtResultData ExecuteCheckoutFolder()
        {
            // Without a binding nothing is done and this fresh result is returned unchanged.
            CDtResultData result = new CDtResultData();
            try 
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + iW.Common.Library.Log.CIwLogger.GetMethodName());

                if (m_isExistCheckoutFolder)
                {
                    // このタイミングで自動チェックインするのでチェックアウトフォルダには失敗しても追加する

                    CDtItem checkoutItem = CDtCommonDataUtility.CreateItem(FileItem.Location, DtItemType.FILE);
                    // Set when the server no longer has the item; it changes how the upload below
                    // and the later checkout behave.
                    bool resourceNotFound = false;
                    // メッセージは出し終わっているのでエラーが発生しても何もしない
                    try
                    {
                        // ライブラリから最新の情報取得
                        checkoutItem = Cabinet.GetItem(Cabinet.ExtensionProperties, base.ThumbnailsRequest, checkoutItem);
                        // A server item that is not a file stops the method with MG_FLV_0051
                        // before anything is uploaded.
                        var type = checkoutItem.FileType;
                        if (!type.Equals(DtItemType.FILE))
                        {
                            result.Result = DtResultType.Error;
                            result.ErrorType = DtResultErrorType.Error;
                            result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                                                        null,
                                                        "MG_FLV_0051",
                                                        Cabinet.GetDisplayItemName(checkoutItem.Location),
                                                        CDtBrowserErrorCodeManager.Instance.GetProperty("101"));
                            return result;
                        }
                        CDtFileItem checkoutFileItem = checkoutItem as CDtFileItem;
                        // DMS上に同じパスだが差し替え前のチェックアウトファイルがあるとアップロードに失敗するので上書きアップロードする
                        result = CDtAutoCheckInDMS.PreUploadFromCheckoutFolder(
                            OwnerWindowInfo,
                            LogicViewModel,
                            Cabinet,
                            checkoutFileItem);
                        // A cancel or error from the pre-upload ends the method; any other result
                        // continues to the upload.
                        if (DtResultType.Cancel.Equals(result.Result)
                            || DtResultType.Error.Equals(result.Result))
                        {
                            return result;
                        }
                    }
                    catch (CDtItemNotFoundException ex)
                    {
                        // The missing item is only logged; the result keeps its last value and the
                        // upload below runs with resourceNotFound set.
                        CDtDefines.Logger.LogErrorException(ex);
                        //アイテムが見つからない場合は前提条件として、ナビゲーションペインに宣言されているアイテム再度チェックアウトする動作とする。
                        resourceNotFound = true;
                    }

                    // 再チェック
                    // バインドファイル情報取得
                    DtFileItemBind bindItem = CDtAutoCheckInUtility.FindFileItemBind(FileItem.Location);

                    try
                    {
                        // Passed by ref, so AutoCheckInUpload can replace it; its ID is read
                        // afterwards when the item was missing.
                        CDtItem uploadItem = CDtCommonDataUtility.CreateItem(m_fileItem.Location, DtItemType.FILE);

                        if (Cabinet.IsThereforeLibrary)
                        {
                            //Libraryの場合は、差し替えのためにチェックアウトします。
                            result = CDtAutoCheckInDMS.AutoCheckInUpload(
                                  Cabinet,
                                  bindItem.Path,
                                  ref uploadItem,
                                  resourceNotFound,
                                  LogicViewModel,
                                  OwnerWindowInfo);
                            if (DtResultType.Cancel.Equals(result.Result)
                                 || DtResultType.Error.Equals(result.Result))
                            {
                                return result;
                            }

                            //まだ手元にあるデータを破棄した時には、場所情報を更新する
                            if (resourceNotFound)
                            {
                                // Only for a missing item, the file item takes the uploaded item's
                                // ID and a location built from Cabinet.Address and that item, so
                                // FileItem at the GetItem call below and any later use of FileItem
                                // point at the new upload.
                                m_fileItem.ID = uploadItem.ID;
                                string fileLocation
                                    = CDtCommonDataUtility.CreateCategoryFileIdLocation(Cabinet.Address, uploadItem);
                                m_fileItem.Location = fileLocation;
                            }
                        }
                        else
                        {
                            result = CDtAutoCheckInDMS.AutoCheckInUpload(
                                  Cabinet,
                                  bindItem.Path,
                                  ref uploadItem,
                                  resourceNotFound,
                                  LogicViewModel);
                            // For non-library cabinets only an error stops here; a cancel result
                            // goes on to the refresh and checkout-management update.
                            if (DtResultType.Error.Equals(result.Result))
                            {
                                return result;
                            }
                            // CheckouFolderを同期化
                            // CabinetもCheckout処理が必要です
                            if (Cabinet.CheckinManagement && resourceNotFound)
                            {
                                //Cabinet(IwFD系)は事前にチェックアウトして整合性を取る
                                if (!Cabinet.RequireCheckout)
                                {
                                    // The checkout happens only when check-in management is on,
                                    // the item was missing, and the cabinet does not require
                                    // checkout.
                                    Cabinet.CheckOut(FileItem);
                                }
                            }
                        }
                        // Fetched without extension properties or thumbnails, then used to rewrite
                        // the checkout management file at the binding path; that call's result
                        // replaces the upload result.
                        CDtItem newItem = Cabinet.GetItem(null, null, FileItem);
                        result = CDtAutoCheckInUtility.UpdateCheckoutMgnFile(
                                    RootNode,
                                    Cabinet,
                                    newItem,
                                    bindItem.Path);
                    }
                    catch (CDtItemLockedException ex)
                    {
                        CDtDefines.Logger.LogErrorException(ex);
                        result.Result = DtResultType.Error;
                        result.ErrorType = DtResultErrorType.Error;
                        // エラーの内容をより詳しくメッセージで表示する
                        result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                            ex,
                             CDtCabinetHelper.GetMessageId_MG_FLV_0099_OR_MG_THR_0004(Cabinet),
                            CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                        return result;
                    }
                    catch (CDtDBLockedException ex)
                    {
                        CDtDefines.Logger.LogErrorException(ex);
                        result.Result = DtResultType.Error;
                        // Unlike the other failures this one is marked Retry, so the caller can
                        // tell a database lock apart from a plain error.
                        result.ErrorType = DtResultErrorType.Retry;
                        // エラーの内容をより詳しくメッセージで表示する
                        result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                            ex,
                            "MG_FLV_0185",
                            CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                        return result;
                    }
                    catch (CDtDMSException ex)
                    {
                        // Other DMS exceptions are only logged; the result keeps its last assigned
                        // value, such as a successful upload result, and no message is set.
                        CDtDefines.Logger.LogErrorException(ex);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + iW.Common.Library.Log.CIwLogger.GetMethodName(),
                    "Result = {0}", result.Result);
            }
            return result;
        }

        /// <summary>
        /// Removes the checkout-folder binding for the checked-in file and returns the result of
        /// that removal.
        /// </summary>
        private static CDtResultData deleteCheckOutFolderItem(
            CDtFileItem i_checkinfileItem,
            CDtCheckoutFolder i_ckeckoutfolder)
        {
            CDtResultData result = new CDtResultData();
            try
            {
                // The removal is tagged as part of a check-in, and its result replaces the default
                // one.
                result = CDtAutoCheckInUtility.RemoveFileItemBind(i_checkinfileItem.Location, null, DtProcessType.CheckIn);
            }
            catch (System.IO.IOException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                // An IOException becomes an error only when a checkout folder is shown; otherwise
                // it is logged and the default result from the start of the method is returned.
                if (null != i_ckeckoutfolder)
                {
                    result.Result = DtResultType.Error;
                    result.ErrorType = DtResultErrorType.Error;
                    result.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                        ex,
                        "MG_COF_0001",
                        CDtBrowserErrorCodeManager.Instance.GetProperty("111"));
                }
            }
            return result;
        }
    }
}
