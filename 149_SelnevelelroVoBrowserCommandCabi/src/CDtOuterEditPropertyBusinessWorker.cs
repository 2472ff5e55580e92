/*
 * Runs either a batch property edit or an import from a source cabinet into the icon's target
 * library on a BackgroundWorker, while the caller blocks. RunWorkerSync unpacks an eight-item
 * parameter collection into inherited state, creates a progress dialog, starts the background work
 * and waits. The DoWork handler runs executeEditProperty, which loads the library data, connects,
 * checks for cancellation, and then calls editProperty or outerCopyMove. outerCopyMove runs checks
 * and then imports through copyMovefromT4Lib or copyMoveFromDirectRefarenceLib. Every step writes
 * to the shared ResultData, and each later step runs only while its Result is still Success.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Net;
using System.Windows;
using System.Windows.Threading;

using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// 属性一括編集用アイコンのビジネスロジックを保有するクラスです
    /// </summary>
    [CLSCompliant(false)]
    public class CDtOuterEditPropertyBusinessWorker : CDtOuterOutputIconBusinessWorker
    {
        
        /// <summary>
        /// Icon settings that supply the target LibraryPath, the PresetProperties and the EditType.
        /// RunWorkerSync fills this field from parameters[2], or the EditPropertyIconData property
        /// can set it.
        /// </summary>
        private CDtOuterEditPropertyIconData m_editPropertyIconData;        
        /// <summary>
        /// The source file item wrapped in Cabinet and built in RunWorkerSync. editProperty's
        /// finally block deletes its checkout folder item when Upload reported a checkout.
        /// </summary>
        private IDtViewItemInfo m_targetItemInfo;        

        /// <summary>
        /// 属性一括編集アイコンデータを取得または設定します
        /// </summary>
        public CDtOuterEditPropertyIconData EditPropertyIconData
        {
            get { return m_editPropertyIconData; }
            set { m_editPropertyIconData = value; }
        }

        /// <summary>
        /// コンストラクタです
        /// </summary>
        public CDtOuterEditPropertyBusinessWorker()
            : base()
        {
            // The three handlers must be attached before RunWorkerSync calls RunWorkerAsync. The
            // log start and end entries bracket the wiring even if it throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"), null, null);
                // The progress UserState is shown as the file name in the update dialog.
                ProgressChanged += outerEditPropertyRunWorkerProgressChangedEventHandler;
                DoWork += doOuterEditPropertyWorkEventHandler;
                RunWorkerCompleted += outerEditPropertyRunWorkerCompletedEventHandler;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"), null, null);
            }
        }


        /// <summary>
        /// 選択エクスプローラ編集アイコンイベントハンドラ
        /// </summary>
        /// <param name="i_sender">イベントの発生源。</param>
        /// <param name="io_e">イベント データを格納している System.ComponentModel.DoWorkEventArgs</param>
        private void doOuterEditPropertyWorkEventHandler(object i_sender, DoWorkEventArgs io_e)
        {
            // Runs on the worker thread. The whole job is delegated to executeEditProperty, whose
            // result is kept in the shared ResultData.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("doOuterEditPropertyWorkEventHandler"), null, null);

                //実行
                ResultData = executeEditProperty(i_sender, io_e);
            }
            finally
            {
                // Set in finally so the completed-event argument always carries ResultData,
                // however executeEditProperty returned.
                io_e.Result = ResultData;
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("doOuterEditPropertyWorkEventHandler"),
                    "Return = {0}", ResultData.Result);
            }

        }

        /// <summary>
        /// 選択エクスプローラ編集アイコン実行完了のハンドラ
        /// </summary>
        /// <param name="i_sender">システム ソースからのイベント。</param>
        /// <param name="i_e">イベント データを格納している System.ComponentModel.RunWorkerCompletedEventArgs。</param>
        private void outerEditPropertyRunWorkerCompletedEventHandler(object i_sender, RunWorkerCompletedEventArgs i_e)
        {
            // Only the logging sits in the try block, so the dialog cleanup in finally runs even
            // if logging throws.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("outerEditPropertyRunWorkerCompletedEventHandler"), null, null);
            }
            finally
            {
                // The `as` cast means a dialog of any other type is left open. ProgressDialog is
                // cleared only after the dialog has been closed.
                CDtUpdateDialog updateDialog = ProgressDialog as CDtUpdateDialog;
                if (updateDialog != null)
                {
                    updateDialog.Close();
                    ProgressDialog = null;
                }

                // Completion is flagged only after the dialog has been closed and released.
                IsCompleted = true;
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("outerEditPropertyRunWorkerCompletedEventHandler"),
                    "Result = {0}", ResultData.Result);
            }

        }

        /// <summary>
        /// 選択エクスプローラ編集アイコンの進捗状況のハンドラ
        /// </summary>
        /// <param name="i_sender">システム ソースからのイベント。</param>
        /// <param name="i_e">イベント データを格納している System.ComponentModel.ProgressChangedEventArgs。</param>
        private void outerEditPropertyRunWorkerProgressChangedEventHandler(object i_sender, ProgressChangedEventArgs i_e)
        {
            // A null argument is passed to ValidateArgument, and the handler then returns without
            // touching the dialog.
            if (i_e == null)
            {
                i_e = CDtBrowserUtility.ValidateArgument<ProgressChangedEventArgs>(i_e, "e");
                return;
            }

            // This is an exact type match, so a subclass of CDtUpdateDialog is not updated. A
            // UserState that is not a string sets FileName to null.
            if (typeof(CDtUpdateDialog).Equals(ProgressDialog.GetType()))
            {
                ((CDtUpdateDialog)ProgressDialog).FileName = i_e.UserState as string;
            }

        }

        /// <summary>
        /// 属性一括編集非同期実行処理を同期実行に見せかける処理です。
        /// </summary>
        /// <param name="i_argument">実行引数を格納したディクショナリです。</param>
        /// <returns>実行結果格納オブジェクト</returns>
        public override object RunWorkerSync(object i_argument)
        {
            // Turns the asynchronous worker into a blocking call. State is set, the dialog is
            // created, the work is started, and the method waits before it returns ResultData.
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName("RunWorkerSync"), null, null);

                //引数設定
                Parameter = i_argument;

                //ResultData作成
                ResultData = new CDtResultData();

                // Expected layout: 0 owner window, 1 logic view model, 2 icon data, 3 root node, 4
                // source file address, 5 release delegate, 6 source root location, 7 action type.
                // Items read with `as` become null on a type mismatch, while items 6 and 7 use
                // direct casts and throw instead.
                Collection<object> parameters = Parameter as Collection<object>;
                OwnerWindow = parameters[0] as Window;
                OwnerWindowInfo = new CDtBrowserDialogOwnerWindowInfo(OwnerWindow);
                LogicViewModel = parameters[1] as CDtLogicViewModel;
                m_editPropertyIconData = parameters[2] as CDtOuterEditPropertyIconData;
                RootNode = parameters[3] as IDtRootItemInfo;
                // Cabinet is null when the root node is not a CDtCabinet. In that case
                // importCategory creates nothing.
                Cabinet = RootNode as CDtCabinet;
                 
                SourceFileAddress = parameters[4] as string;
                // The target item is the dropped source file, wrapped against Cabinet. It is later
                // used to cancel a checkout.
                CDtFileItem fileItem = CDtCommonDataUtility.CreateFileItem((string)SourceFileAddress);
                m_targetItemInfo = CDtFileItemWrapper.CreateInstance(fileItem, (IDtRootItemInfo)Cabinet);    
                ReleaseDocumentModelDelegate = parameters[5] as ReleaseDocumentModelDelegate;
                SourceRootLocation = (string)parameters[6];
                ActionType = (DtActionType)parameters[7];

                //アイコン実行プログレスダイアログ作成
                ProgressDialog = CreateProgressDialog();

                //非同期実行開始
                RunWorkerAsync();

                //非同期実行終了待ち
                Wait();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName("RunWorkerSync"), null, null);
            }

            // Returns the same ResultData object that the background steps filled in.
            return ResultData;

        }

        /// <summary>
        /// 属性一括編集処理の実行イベントです
        /// </summary>
        /// <param name="i_sender">イベントの発生元</param>
        /// <param name="io_e">イベントデータ</param>
        /// <returns>実行結果格納オブジェクト</returns>
        private CDtResultData executeEditProperty(object i_sender, DoWorkEventArgs io_e)
        {
            // Every failure is caught and turned into ResultData fields here, so nothing escapes
            // to the BackgroundWorker. The return value replaces ResultData in the DoWork handler.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("executeEditProperty"), null, null);
                
                if (ProgressDialog != null)
                {
                    // The dialog is shown asynchronously on the agent's dispatcher at Send
                    // priority, so the worker thread does not wait for the UI.
                    LogicViewModel.Agent.BeginInvoke(DispatcherPriority.Send, new ShowBrowserDialogDelegate(ShowProgressDialog));
                }

                //取込エリアのアイコン情報を取得する
                IconSettingLibraryData = GetLibraryData(m_editPropertyIconData.LibraryPath);
                // Without library data for the icon's LibraryPath, the method fails with error 161
                // before any connection is made.
                if (IconSettingLibraryData == null)
                {
                    ResultData.Result = DtResultType.Failure;
                    //アイコン情報refLibrary情報が存在しません。(error:161)
                    ResultData.ErrorMessageData = CDtOutputBarException.GetErrorMessage(
                        "MG_ADR_0005"
                        , CDtOutputBarException.GetErrorCode("161"));
                    return ResultData;
                }


                //1.収納庫への接続
                ResultData = ConnectRootNode();

                // ConnectRootNode replaces ResultData, and a non-Success result is returned
                // unchanged.
                if (DtResultType.Success != ResultData.Result)
                {
                    return ResultData;
                }
                
                // After this check, a case-insensitive comparison of the icon's LibraryPath with
                // the SourceCabinet address chooses the path. When they match, editProperty edits
                // in place; otherwise outerCopyMove imports.
                if (CancellationPending == true)
                {
                    ResultData.Result = DtResultType.Cancel;
                    ResultData.ErrorMessageData = null;

                    return ResultData;
                }


                //アイコン対象収納庫と選択対象ファイル(ドキュメント)の収納庫情報が一致しているか判定
                if (m_editPropertyIconData.LibraryPath.Equals(((CDtAbstractRootItemInfo)SourceCabinet).Address, StringComparison.OrdinalIgnoreCase))
                {
                    //2.収納庫内の属性編集
                    editProperty();
                }
                else
                {
                    //2.生データ(収納庫)具材化取込、収納庫内IN/OUT移動処理
                    outerCopyMove();
                }
            }
            catch (CDtDBLockedException ex)
            {
                // A locked database is reported as MG_FLV_0185, with the error code mapped from
                // the exception's return code.
                CDtDefines.Logger.LogErrorException(ex);
                ResultData.Result = DtResultType.Failure;
                ResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData
                (ex, "MG_FLV_0185", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtOutputBarException ex)
            {
                // The output-bar exception already carries its message data, so it is copied as is
                // and not logged.
                ResultData.Result = DtResultType.Failure;
                ResultData.ErrorType = DtResultErrorType.Error;
                ResultData.ErrorMessageData = ex.ErrorMessageData;
            }
            catch (CIwException ex)
            {
                // The scenario helper builds the message from the exception and Cabinet.
                CDtDefines.Logger.LogErrorException(ex);
                ResultData.Result = DtResultType.Failure;
                CDtMessageDataCommon.SetScenarioCommonErrorMessage(ex, ResultData, Cabinet);
            }
            catch (WebException ex)
            {
                // The helper fills in ResultData from the web exception; Result is not set
                // directly here.
                CDtDefines.Logger.LogErrorException(ex);
                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(ex, ResultData);
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // The out-of-memory message is always built with the Copy action type, whatever
                // ActionType holds.
                CDtMessageDataCommon.SetOutOfMemoryMessage(ResultData, null, LogicViewModel, (int)DtActionType.Copy);
            }
            catch (Exception ex)
            {
                // Any other exception falls back to the generic MG_FLV_0019 message with code 011.
                CDtDefines.Logger.LogErrorException(ex);
                ResultData.Result = DtResultType.Failure;
                ResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData
                (ex, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("executeEditProperty"),
                    "Result = {0}", ResultData.Result);
            }

            // ResultData may have been replaced by ConnectRootNode or by the edit and import
            // steps, so this returns the latest object.
            return ResultData;
        
        }

        /// <summary>
        /// プログレスダイアログを作成します
        /// </summary>
        /// <returns>プログレスダイアログ</returns>
        override protected CDtDialogBase CreateProgressDialog()
        {
            // The third dialog argument wires the cancel button to
            // ProgressDialogCancelButtonClickEventHandler, and the fourth passes this worker.
            CDtDialogData dialogData =
                new CDtDialogData(OwnerWindow, null, null, new object[]
                    { null, null, new RoutedEventHandler(ProgressDialogCancelButtonClickEventHandler), this });

            // CDtUpdateDialog is requested, which is the type that the progress and completion
            // handlers test for.
            return CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtUpdateDialog), dialogData);
        }

        /// <summary>
        /// 収納庫に接続します
        /// </summary>
        /// <returns>
        /// 処理の実行結果を格納した <see cref="CDtResultData"/>。
        /// </returns>
        override protected CDtResultData ConnectRootNode()
        {
            // The base connection comes first. The source side is connected only when it succeeds
            // and the icon's LibraryPath differs from SourceFileAddress, ignoring case.
            CDtResultData resultBase = base.ConnectRootNode();

            //ソース側 出力元
            if (DtResultType.Success.Equals(resultBase.Result))
            {
                if (!m_editPropertyIconData.LibraryPath.Equals(
                        SourceFileAddress,
                        StringComparison.OrdinalIgnoreCase))
                {
                    // The source root is resolved from SourceRootLocation, which came from
                    // parameters[6].
                    IDtRootItemInfo sourceRootInfo = GetRootItemInfo(SourceRootLocation);
                    resultBase = ConnectCabinet(sourceRootInfo);
                    if (DtResultType.Success != resultBase.Result)
                    {
                        return resultBase;
                    }
                    // Finds the cabinet that contains the source file. A fresh CDtResultData is
                    // passed, so any result the lookup writes there does not reach resultBase.
                    SourceCabinet = CDtCabinetGetListCommon.GetCabinetFromPath(
                        SourceFileAddress, sourceRootInfo, OwnerWindowInfo, LogicViewModel, new CDtResultData());
                    // A null cabinet is logged and reported as MG_FLV_0019 with code 121, even
                    // though the cabinet connection itself succeeded.
                    if (SourceCabinet == null)
                    {
                        // 収納庫接続処理に失敗しました
                        CDtDefines.Logger.LogComment(15u,
                                                     "It failed in the acquisition of CDtCabinet. {0} at {1}",
                                                     SourceRootLocation, this.GetType().Name + "." + CIwLogger.GetMethodName("ConnectRootNode"));
                        resultBase.Result = DtResultType.Failure;
                        resultBase.ErrorType = DtResultErrorType.Error;
                        resultBase.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                            null, "MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.
                                                                 GetProperty("121"));
                        return resultBase;
                    }
                }
            }

            return resultBase;
        }

        /// <summary>
        /// コマンド対象アイテムを取得します
        /// </summary>
        /// <returns>
        /// 対象アイテムのファイルアイテム
        /// </returns>
        protected override CDtItem GetDestItem()
        {
            // The destination is the category import item for the icon's library path.
            return CDtCommonDataUtility.CreateCategoryImportFileItem(m_editPropertyIconData.LibraryPath);
        }

        /// <summary>
        /// 属性一括編集処理です
        /// </summary>
        private void editProperty()
        {
            // Set only from Upload's return value. The finally block uses it to undo the checkout
            // on every exit, including early returns and exceptions.
            bool executeCheckOutFlag = false;

            try
            {
                //入力定義されていない場合は処理を実行しない
                if (m_editPropertyIconData.PresetProperties == null
                    || (m_editPropertyIconData.PresetProperties.Count == 0 && m_editPropertyIconData.EditType == DtPropertyEditType.NotInputDialogAndUpdate))
                {
                    // The method stops when PresetProperties is null, or when it is empty and
                    // EditType is NotInputDialogAndUpdate. An empty list with InputDialogAndUpdate
                    // still proceeds.
                    ResultData.Result = DtResultType.Failure;
                    ResultData.ErrorType = DtResultErrorType.Error;
                    ResultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData
                        (null, "MG_OTB_0187", CDtBrowserErrorCodeManager.Instance.GetProperty(
                                                              "051"));
                    return;
                }


                // On Success, DetailData holds the IList of properties to apply. The progress
                // dialog is passed as the owner window info.
                ResultData = CDtFilesPropertyUpdateCommand.CreateItemPropertyList(Cabinet, m_editPropertyIconData.PresetProperties,
                                                                                            m_editPropertyIconData.EditType,
                                                                                            new CDtBrowserDialogOwnerWindowInfo(ProgressDialog));
                if (DtResultType.Success != ResultData.Result)
                {
                    return;
                }

                // A cancel request after the properties are built stops the method before any
                // upload.
                if (CancellationPending == true)
                {
                    ResultData.Result = DtResultType.Cancel;
                    ResultData.ErrorMessageData = null;

                    return;
                }

                // アップロード処理
                IList<CDtItemProperty> procPropertyItems = ResultData.DetailData as IList<CDtItemProperty>;
                // ResultData is checked after the call rather than the return value, which only
                // says whether a checkout happened.
                executeCheckOutFlag = Upload(procPropertyItems);
                
                if (DtResultType.Success != ResultData.Result)
                {
                    return;
                }

                // Held document models are released only after a successful upload.
                ReleaseDocumentModel();
            }
            finally
            {
                //これまでにCheckoutされていたらCheckoutをキャンセルする
                if (executeCheckOutFlag)
                {
                    // Runs even after a failure or cancel, so a checkout made by Upload is never
                    // left behind.
                    DeleteCheckoutFolderItem(m_targetItemInfo);
                }  
            }
        }

        /// <summary>
        /// A chain of checks, each running only while ResultData is Success, followed by one of two
        /// import paths. Outside extension function mode, ResultData is still the connection result
        /// at the first check.
        /// </summary>
        private void outerCopyMove()
        {
            // Reloads the system settings so the mode and copy-type flags read below are current.
            CDtUserSettings.LoadSystemSettingSettingFile();

            //まずは拡張機能モードかチェックする
            if (CDtUserSettings.SystemSettingXmlDocument.IsExtensionFunctionMode)
            {
                // In extension function mode, the first check decides whether the extension
                // function can be used.
                ResultData = CheckCanUseExtensionFunction();
            }

            //拡張属性の準備
            if (DtResultType.Success.Equals(ResultData.Result))
            {
                // Prepares the extension properties to copy; its result replaces ResultData.
                ResultData = PrepareCopyExtensionProperties();
            }

            //取込エリアへの直リンコピーの判定
            if (DtResultType.Success.Equals(ResultData.Result))
            {
                //直リンのコピーは必ず許可を行う
                if (DtActionType.Move.Equals(ActionType))
                {
                    // 削除可能性判定を行う
                    ResultData = CanRemove();

                    // Only a Move runs the removal checks, first CanRemove and then CanOuterMove.
                    // A Copy goes straight to the import.
                    if (DtResultType.Success.Equals(ResultData.Result))
                    {
                        //移動削除動作の場合、ロック状態であれば削除できないので、判定する
                        ResultData = CanOuterMove();
                    }
                }
            }

            if (DtResultType.Success.Equals(ResultData.Result))
            {
                // The extension path imports through copyMovefromT4Lib, and the other path imports
                // by direct reference.
                if (CanUseExtensionFunction)
                {
                    //コマンド対象アイテムの取込
                    copyMovefromT4Lib();
                }
                else
                {
                    copyMoveFromDirectRefarenceLib();
                }
            }
        }

        /// <summary>
        /// Imports the source by its direct-reference path into the icon's library. For a Move, the
        /// source item is then deleted.
        /// </summary>
        private void copyMoveFromDirectRefarenceLib()
        {
            // The importItem is rebuilt from SourceFileAddress, giving the source item before
            // wrapping.
            CDtItem importItem = null;

            //SourceFileAddress（ドロップされた対象アイテム）のリソースパスより、ラッピング前の元のアイテム化します。
            importItem = CDtCommonDataUtility.CreateFileItem(SourceFileAddress);

            //取込先アイテムの作成
            CDtFileItem destItem = CDtCommonDataUtility.CreateCategoryImportFileItem((string)m_editPropertyIconData.LibraryPath);

            //設定対象ＰＲＯＰＥＲＴＹ
            IList<CDtItemProperty> updatePropertyItems = getUpdateFileItemProperties((CDtFileItem)importItem);

            // getUpdateFileItemProperties may have replaced ResultData while building preset
            // properties, so its result is checked before the cancel test.
            if (DtResultType.Success.Equals(ResultData.Result))
            {
                if (CancellationPending == true)
                {
                    ResultData.Result = DtResultType.Cancel;
                    ResultData.ErrorMessageData = null;
                }
            }

            if (DtResultType.Success.Equals(ResultData.Result))
            {
                //直リン元としてimport
                string reflinkPath = ((CDtAbstractRootItemInfo)SourceCabinet).GetDirectReferencePath(importItem);
                // The input dialog is shown only for InputDialogAndUpdate.
                bool isShowInputDialog = m_editPropertyIconData.EditType == DtPropertyEditType.InputDialogAndUpdate ? true : false;
                // Extension properties are copied when the files share them or when the system
                // setting asks for the copy type.
                bool isExtensionPropertyCopy = IsSameFileExtensionProperties || CDtUserSettings.SystemSettingXmlDocument.IsExtensionPropertyCopyType;
                
                // Runs in OuterMoveCopy mode. The result is null when Cabinet is null or not a
                // Therefore library, which also skips the delete below.
                CDtItem createdItem =
                    importCategory(DtCategoryImporterMode.OuterMoveCopy, reflinkPath, destItem,
                                   updatePropertyItems, true, null, isShowInputDialog, isExtensionPropertyCopy);

                //取込作成に成功後、移動削除動作の場合は生データ(収納庫)側を削除
                if (createdItem != null && this.ActionType == DtActionType.Move)
                {
                    //[231068]IIDで登録したドキュメントを移動すると直リ移動になり収納庫.binのデータが壊れる
                    //ItemIDからドキュメントを引くとReleaseができないため リリースを実施するように作業時にメモリでドキュメントが操作されているものはRelease.
                    ReleaseDocumentModel();

                    // The delete result is merged into ResultData rather than replacing it.
                    CDtResultData resulData = DeleteItem(importItem, false);
                    ResultData.SetResultData(resulData);
                }
            }
        }

        /// <summary>
        /// Uploads the source first, then imports it in ExtensionMoveCopy mode. The finally block
        /// settles the source item, either deleting it after a Move or checking it back out.
        /// </summary>
        private void copyMovefromT4Lib()
        {
            // Kept outside the try block so the finally block can still see both items after an
            // exception.
            CDtFileItem importItem = null;
            CDtItem createdItem = null;

            try
            {
                importItem = CDtCommonDataUtility.CreateFileItem(SourceFileAddress);

                //取込先アイテムの作成
                CDtFileItem destItem = CDtCommonDataUtility.CreateCategoryImportFileItem((string)m_editPropertyIconData.LibraryPath);

                //設定対象ＰＲＯＰＥＲＴＹ
                IList<CDtItemProperty> updatePropertyItems = getUpdateFileItemProperties(importItem);

                //バージョンアップ
                if (DtResultType.Success.Equals(ResultData.Result))
                {
                    // The return value is ignored here; success is read from ResultData.
                    Upload(null);
                }

                if (DtResultType.Success.Equals(ResultData.Result))
                {
                    if (CancellationPending == true)
                    {
                        ResultData.Result = DtResultType.Cancel;           
                        ResultData.ErrorMessageData = null;
                    }
                }

                if (DtResultType.Success.Equals(ResultData.Result))
                {
                    //コマンド対象アイテムの取込
                    bool isShowInputDialog = m_editPropertyIconData.EditType == DtPropertyEditType.InputDialogAndUpdate ? true : false;
                    bool isExtensionPropertyCopy = IsSameFileExtensionProperties || CDtUserSettings.SystemSettingXmlDocument.IsExtensionPropertyCopyType;
    
                    // Imports from the item's Location, unlike the direct-reference path.
                    createdItem = importCategory(DtCategoryImporterMode.ExtensionMoveCopy, importItem.Location, destItem,
                                             updatePropertyItems, true, null, isShowInputDialog, isExtensionPropertyCopy);
                }
            }
            finally
            {
                // After a successful Move, models are released and the checkout folder and the
                // source are deleted. After a Copy, the source is checked out again if needed. Any
                // failure, cancel or null created item falls to the else branch, which also checks
                // the source out again.
                if (DtResultType.Success.Equals(ResultData.Result) && createdItem != null)
                {
                    if( this.ActionType == DtActionType.Move)
                    {
                        //[231068]IIDで登録したドキュメントを移動すると直リ移動になり収納庫.binのデータが壊れる
                        //ItemIDからドキュメントを引くとReleaseができないため リリースを実施するように作業時にメモリでドキュメントが操作されているものはRelease.
                        ReleaseDocumentModel();
                        
                        DeleteCheckoutFolderItem(CDtFileItemWrapper.CreateInstance(importItem));
                        //取込作成に成功後、移動削除動作の場合は生データ(収納庫)側を削除
                        CDtResultData resulData = DeleteItem(importItem, false);
                        ResultData.SetResultData(resulData);
                    }
                    else if (this.ActionType == DtActionType.Copy)
                    {
                        // Re-reads the source item from SourceCabinet so IsCheckout reflects the
                        // current state.
                        CDtFileItem sourceItem = ((CDtAbstractRootItemInfo)this.SourceCabinet).GetItem(null, null, importItem) as CDtFileItem;
                        if( ! sourceItem.IsCheckout )
                        {
                            ((CDtAbstractRootItemInfo)this.SourceCabinet).CheckOut(sourceItem);
                        }
                    }
                }
                else
                {
                    // The same re-checkout applies when the import failed, was cancelled, or
                    // created nothing.
                    CDtFileItem sourceItem = ((CDtAbstractRootItemInfo)this.SourceCabinet).GetItem(null, null, importItem) as CDtFileItem;
                    if (!sourceItem.IsCheckout)
                    {
                        ((CDtAbstractRootItemInfo)this.SourceCabinet).CheckOut(sourceItem);
                    }
                }
            }
        }

        /// <summary>
        /// 編集する属性リストを返します
        /// </summary>
        /// <param name="i_sourceItem">ソースファイルアイテム</param>
        /// <returns>編集する属性のリスト</returns>
        private IList<CDtItemProperty> getUpdateFileItemProperties(CDtItem i_sourceItem)
        {
            // Builds the properties for the imported item. Preset properties are merged on top
            // when the icon defines them.
            IList<CDtItemProperty> updateFileItemProperties = new List<CDtItemProperty>();

            //拡張属性を参照・コピー対象とする
            if (IsSameFileExtensionProperties || CDtUserSettings.SystemSettingXmlDocument.IsExtensionPropertyCopyType)
            {
                // The source item is read with the source cabinet's extension property definitions
                // so its ExtendProperties are filled.
                CDtItem sourceItem =
                    ((CDtAbstractRootItemInfo)this.SourceCabinet).GetItem(this.SourceCabinet.ExtensionProperties, null,
                                                                          i_sourceItem);        
                // Maps the source values into Cabinet, using the copy and no-copy property lists
                // prepared earlier.
                updateFileItemProperties = CDtCopyMoveCommon.GetUpdateExtensionProperties(Cabinet,
                    sourceItem.ExtendProperties, CopyTargetFileExtensionProperties,
                    NonCopyTargetDestCabinetFileExtensionProperties,
                    CDtUserSettings.SystemSettingXmlDocument.IsExtensionPropertyCopyType);
            }
            else //拡張属性をコピーしない場合は、プロファイル上定義されているデフォルト値をセットする
            {
                // When extension properties are not copied, the defaults defined for Cabinet are
                // used.
                updateFileItemProperties = CDtCopyMoveCommon.GetUpdateDefaultValueExtensionProperties(Cabinet, null, null);
            }

            //拡張属性編集における属性プロパティ設定指定がある場合は、追加する
            if (m_editPropertyIconData.PresetProperties != null)
            {
                // Overwrites ResultData. On failure, the list built above is returned unmerged and
                // the caller sees the failure.
                ResultData = CDtCabinetCommandUtility.CreateItemPropertyList(
                                                        Cabinet, m_editPropertyIconData.PresetProperties);

                if (DtResultType.Success.Equals(ResultData.Result))
                {
                    // Merges the preset list with the computed list.
                    updateFileItemProperties = CDtCopyMoveCommon.MergeItemPropertyList(
                        ResultData.DetailData as IList<CDtItemProperty>, updateFileItemProperties);
                }
            }

            return updateFileItemProperties;
        }

        /// <summary>
        /// ドロップされたリソースの取込処理を行います
        /// </summary>
        private CDtItem importCategory(DtCategoryImporterMode i_importMode, string i_sourceFilePath, CDtItem i_destFileItem,
                                        IList<CDtItemProperty> i_properties, bool i_extractAnnotation, string i_annotationText, 
                                        bool i_isShowInpuDialog, bool i_isExtensionPropertyCopy)
        {
            // Stays null unless Cabinet exists and is a Therefore library.
            CDtItem resultItem = null;

            if(Cabinet != null )
            {
                if( ((CDtAbstractRootItemInfo)Cabinet).IsThereforeLibrary)
                {
                    // The importer runs on the owner window's dispatcher, with OwnerWindowInfo
                    // passed for its dialogs.
                    CDtCategoryImporter categoryImporter = CDtCabinetCommandUtility.CreateCategoryImporter(Cabinet as CDtCategory, LogicViewModel.Agent.OwnerWindow.Dispatcher, OwnerWindowInfo);

                    // ExtensionMoveCopy calls ExtensionCopy, and any other mode, such as
                    // OuterMoveCopy, calls Upload.
                    if (i_importMode.Equals(DtCategoryImporterMode.ExtensionMoveCopy))
                    {
                        resultItem = categoryImporter.ExtensionCopy(i_importMode, i_sourceFilePath, i_destFileItem, i_properties,
                                                                    i_extractAnnotation, i_annotationText, 
                                                                    i_isShowInpuDialog, i_isExtensionPropertyCopy);
                    }
                    else
                    {
                        resultItem =
                            categoryImporter.Upload(i_importMode, i_sourceFilePath, i_destFileItem, i_properties,
                                                    i_extractAnnotation, i_annotationText, i_isShowInpuDialog, i_isExtensionPropertyCopy);
                    }
                }
            }

            // Callers treat null as nothing created and skip the follow-up delete.
            return resultItem;
        }
    }
}
