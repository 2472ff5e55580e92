/*
 * Runs a cabinet file save on a background worker. The DoWork handler unpacks a nine-entry
 * argument collection, checks the root item and the cabinet, and then does one of two things: for
 * a direct-reference library it updates annotation data, and otherwise it hands off to upload.
 * upload picks the upload properties from the annotation update type and goes through a category
 * importer when IsThereforeLibrary is true. It also handles duplicate and renamed names and may
 * check the item out. Both methods write into one shared CDtResultData, and upload throws
 * CDtCabinetBusinessWorkerException once it has filled that object. The finally block publishes
 * the result through e.Result and turns it into Cancel when cancellation is pending.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Net;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.BrowserLib;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DocumentModel.Common.Thumbnail;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.Common;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Windows.Threading;
using System.IO;
using Selnevel.elroVo.CommonUI.FileSortDialog;

namespace Selnevel.elroVo.Browser.Command.Cabinet
{
    /// <summary>
    /// バックグラウンドワーカーのためのクラスです。
    /// </summary>
    public class CDtFileSaveAsBusinessWorker : CDtCabinetBusinessWorkerBase, IDtBrowserBackgroundWorker
    {
        /// <summary>
        /// バックグラウンドワーカーに渡す引数
        /// </summary>
        public Object RunWorkerArgument { get; set; }

        /// <summary>
        /// バックグラウンドワーカー
        /// </summary>
        public BackgroundWorker BrowserBackgroundWorker
        {
            get
            {
                // Returns the instance itself, so the class is a BackgroundWorker through its base
                // chain. Callers start, cancel and read results on this same object.
                return this;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtFileSaveAsBusinessWorker()
        {
            // The try/finally makes sure the end-of-function log entry is written even if the
            // subscription below throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"), null);
                // The save work runs only through this DoWork subscription. The handler reads
                // RunWorkerArgument and never e.Argument, so that property must be set before the
                // worker is started.
                this.DoWork += new DoWorkEventHandler(this.doFileSaveAsBusinessWorker);
            }
            finally 
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }

        /// <summary>
        /// バックグラウンドワーカー
        /// </summary>
        /// <param name="sender">{@link #RunWorkerAsync(Object)}メソッドに渡された第１引数の<code>Object</code>です。</param>
        /// <param name="e">{@link System.ComponentModel.DoWorkEventArgs}です。</param>
        private void doFileSaveAsBusinessWorker(object sender, DoWorkEventArgs e)
        {
            // resultData is declared outside the try so that every catch block and the finally
            // block can fill and publish it. It is created as the first step inside the try,
            // before any argument is read.
            CDtResultData resultData = null;
            // Records whether the saved file is known to be in the cabinet. Every exit goes
            // through finally, which adds the SavefileNotExists detail while this is false. It
            // starts false, so an early return, such as the null root item case, also gets that
            // detail.
            bool isItemExistInCabinet = false;

            // 戻り値を格納
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("doFileSaveAsBusinessWorker"));
                
                // 結果格納領域
                resultData = new CDtResultData();

                // 引数をキャスト
                Collection<Object> runWorkerArgument = this.RunWorkerArgument as Collection<Object>;
                // RunWorkerArgument is read by position: 0 owner window info, 1 dispatcher, 2 root
                // item, 3 file data, 4 annotation update type, 5 annotation text list, 6
                // has-annotation flag, 7 total page count, 8 thumbnail set. The as casts give null
                // on a type mismatch. The unboxing casts at 4, 6 and 7 throw instead, and the
                // final Exception handler reports that as MG_FLV_0019.
                CDtBrowserDialogOwnerWindowInfo ownerWindow = runWorkerArgument[0] as CDtBrowserDialogOwnerWindowInfo;
                // A new owner window info built from the passed one is stored on the instance. The
                // connect helper, GetCabinetFromPath and the category importer in upload all read
                // this.OwnerWindowInfo.
                this.OwnerWindowInfo = new CDtBrowserDialogOwnerWindowInfo(ownerWindow);
                // The dispatcher goes to the connect helper here and to the category importer
                // inside upload.
                Dispatcher dispatcher = runWorkerArgument[1] as Dispatcher;
                IDtRootItemInfo selectedRootItem = runWorkerArgument[2] as IDtRootItemInfo;
                CDtLibraryFileData fileData = runWorkerArgument[3] as CDtLibraryFileData;
                
                // ダイレクトリファレンスライブラリの存在チェック
                String saveFilePath = fileData.DirectReferencePaths[0];

                // Only the first entry of each list is used. Locations[0] is the target path in
                // the cabinet and may be rewritten after upload. DirectReferencePaths[0], held in
                // saveFilePath, is the source file that gets uploaded.
                String selectedFilePath = fileData.Locations[0];
                // canFileOverwrite is read only when the upload hits a duplicate name; a null
                // value counts as not allowed.
                bool? canFileOverwrite = fileData.CanFileOverwrite;
                IList<CDtItemProperty> catetoryUploadPropertyList = fileData.CatetoryUploadPropertyList;
                // The annotation update type decides whether a direct-reference library gets its
                // annotation update, and in upload which properties are sent.
                DtAnnotationUpdateType annotationUpdateType = (DtAnnotationUpdateType)runWorkerArgument[4];
                StringCollection annotationTextList = runWorkerArgument[5] as StringCollection;
                bool hasAnnotation = (bool)runWorkerArgument[6];
                long totalPageNum = (long)runWorkerArgument[7];
                // The thumbnail set is used only for the DB cache update below.
                CDtPDFThumbnailSet newThumbnail = runWorkerArgument[8] as CDtPDFThumbnailSet;
                
                // 既存保存を行う場合はルートフォルダアイテムが無いので、ここでチェック
                if (selectedRootItem == null)
                {
                    // This check comes before the DB cache update and the connect step, because
                    // both of them dereference selectedRootItem.
                    resultData.Result = DtResultType.Error;
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0188", CDtBrowserErrorCodeManager.Instance.GetProperty("041"));

                    // finally still runs here, and since isItemExistInCabinet is still false it
                    // adds the SavefileNotExists detail to this error.
                    return;
                }

                if (CDtCheckoutFolderConstants.IsCheckoutFolderPath(saveFilePath))
                {
                    // チェックアウトフォルダにファイルが保存されている場合は、アイテムがないことを明確化
                    isItemExistInCabinet = false;
                }
                else
                {
                    // それ以外の場合は存在、として後続処理を行い起きたエラーから存在したかを判定
                    // （一定のエラーを除く）
                    isItemExistInCabinet = true;
                }
                
                // DBキャッシュを更新
                CDtDBAccessHelper.UpdateDbCache(selectedRootItem.LibraryData.LibraryRootPath, selectedFilePath, annotationTextList, hasAnnotation, totalPageNum, newThumbnail);

                // The DB cache has already been refreshed at this point, so it stays updated even
                // when the connection or a later step fails.
                if (!selectedRootItem.IsConnected)
                {
                    CDtResultData connectResult = CDtCabinetUtility.ConnectRootItemInfoForCommonDialogBW(dispatcher, this.OwnerWindowInfo, selectedRootItem);
                    if (!DtResultType.Success.Equals(connectResult.Result))
                    {
                        // All four fields are copied so the caller sees the connect failure
                        // exactly as the helper reported it. finally may still overwrite
                        // DetailData when isItemExistInCabinet is false.
                        resultData.Result = connectResult.Result;
                        resultData.ErrorMessageData = connectResult.ErrorMessageData;
                        resultData.ErrorType = connectResult.ErrorType;
                        resultData.DetailData = connectResult.DetailData;
                        return;
                    }
                }
                
                // キャビネットを取得する
                this.Cabinet = CDtCabinetGetListCommon.GetCabinetFromPath(selectedFilePath, selectedRootItem, this.OwnerWindowInfo, null, new CDtResultData());
                // GetCabinetFromPath is given a fresh CDtResultData that is then discarded, so any
                // failure detail it records is lost. Only a null cabinet is reported here, as a
                // SystemError.
                if (this.Cabinet == null)
                {
                    CDtDefines.Logger.LogComment(CDtLogLevel.For_Debug, "It failed in the acquisition of CDtCabinet. {0} at {1}", selectedFilePath, this.GetType().Name + "." + CIwLogger.GetMethodName("doFileSaveAsBusinessWorker"));
                    resultData.Result = DtResultType.Error;
                    resultData.ErrorType = DtResultErrorType.SystemError;
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, CDtMessageId.MG_FLV_0019, CDtBrowserErrorCodeManager.Instance.GetProperty("031"));
                    return;
                }
                
                // 前回保存元がダイレクトリファレンスのライブラリの場合
                if (this.Cabinet.FileDirectReference)
                {
                    // ダイレクトリファレンスのライブラリファイル内にはアイテムがあると確定する
                    isItemExistInCabinet = true;
                    // オブジェクトファイル（IWX）の更新が可能かを判定する
                    if (CDtCabinetCheckCommon.CanUpdateAnnotationLibrary(this.Cabinet) 
                        && (DtAnnotationUpdateType.Extract == annotationUpdateType))
                    {
                        // オブジェクトファイル（IWX）を更新する
                        CDtCabinetUpdateCommon.UpdateAnnotation(this.Cabinet, selectedFilePath, annotationTextList, hasAnnotation, totalPageNum, resultData, this.LogicViewModel);
                    }
                    else
                    {
                        // オブジェクトファイル（IWX）の更新しない場合は上書き保存を成功扱いにする
                        CDtDefines.Logger.LogComment(CDtLogLevel.Inside, "Iwx do not update because {0} : SaveFilePath = [{1}] DtAnnotationUpdateType = [{2}] at {3}"
                                , "Library Capability is not Target or DtAnnotationUpdateType is not NotExtract", saveFilePath, annotationUpdateType
                                , this.GetType().Name + "." + CIwLogger.GetMethodName("doFileSaveAsBusinessWorker"));
                        // Result None is set instead of an error, so a direct-reference save
                        // without an annotation update does not fail. NotExtract, or any type
                        // other than Extract, lands here.
                        resultData.Result = DtResultType.None;
                    }
                    // Direct-reference libraries stop here: no name checks, no upload and no
                    // checkout management file are done.
                    return;
                }

                // キャビネットファイルにアクセスしない場合はfalse
                isItemExistInCabinet = false;

                // アイテム名重複禁止リスト
                CDtResultData checkItemNameEqualsTrushResultData = CDtBrowserCheckUtility.CheckItemNameEqualsTrush(selectedFilePath);
                // On a clash, the check's own result object replaces resultData, so its message is
                // what the caller gets. finally then marks it SavefileNotExists, because
                // isItemExistInCabinet was reset to false just above.
                if (DtResultType.Error.Equals(checkItemNameEqualsTrushResultData.Result))
                {
                    resultData = checkItemNameEqualsTrushResultData;
                    return;
                }

                // SEITONFAXコンフィグファイル重複禁止
                CDtResultData checkItemNameEqualsSeitonFaxConfigResultData = CDtBrowserCheckUtility.CheckItemNameEqualsSeitonFaxConfigFile(selectedFilePath, DtItemType.FILE);
                // Same replacement as the trash-name check, this time for a clash with the config
                // file name.
                if (DtResultType.Error.Equals(checkItemNameEqualsSeitonFaxConfigResultData.Result))
                {
                    resultData = checkItemNameEqualsSeitonFaxConfigResultData;
                    return;
                }
                
                // 選択パスの保存
                string originalSelectedPath = selectedFilePath;

                // アップロード
                upload(saveFilePath, ref selectedFilePath, canFileOverwrite, annotationUpdateType, annotationTextList,
                    hasAnnotation, totalPageNum, catetoryUploadPropertyList, dispatcher, resultData);

                // 処理結果がエラーなら終了
                if (!DtResultType.Success.Equals(resultData.Result))
                {
                    // upload writes Error or Cancel into resultData when it stops without
                    // throwing, for example on a null category import or a file type mismatch on a
                    // duplicate. Any result other than Success ends the work before the checkout
                    // file is written.
                    return;
                }
                // From here on the uploaded item is in the cabinet, so finally leaves DetailData
                // alone.
                isItemExistInCabinet = true;

                // アップロード成功後のパスを取得するためCDtFileItem作成
                CDtItem dtItem = this.Cabinet.GetItem(null, null, CDtCommonDataUtility.CreateFileItem(selectedFilePath));

                // 取得後のアイテムをもとにworkingファイルを作成
                resultData = CDtAutoCheckInUtility.WriteCheckoutMgnFile(
                    selectedRootItem,
                    this.Cabinet,
                    dtItem,
                    saveFilePath);

                // 取得後のアイテムのパスとアップロード成功時のパスの文字列が異なる場合
                if (!originalSelectedPath.Equals(selectedFilePath, StringComparison.OrdinalIgnoreCase))
                {
                    // 選択パスの上書き
                    fileData.Locations[0] = selectedFilePath;

                    // resultData now holds the result of WriteCheckoutMgnFile. selectedFilePath
                    // differs from originalSelectedPath, compared ignoring case, when upload took
                    // the category import location or a renamed location. The new path is written
                    // back into fileData.Locations[0], the object the caller passed in.
                    if (this.Cabinet.IsThereforeLibrary)
                    {
                        CDtDefines.Logger.LogComment(CDtLogLevel.Inside, "Therefore Library Uploaded File.: originalSelectedPath = [{0}] -> selectedPath = [{1}] at {2}", originalSelectedPath, selectedFilePath, this.GetType().Name + "." + CIwLogger.GetMethodName("doFileSaveAsBusinessWorker"));
                    }
                    else
                    {
                        // When IsThereforeLibrary is false, a changed path turns into an Error
                        // result with ErrorType Warning that names the file leaf. This replaces
                        // the result of WriteCheckoutMgnFile.
                        resultData.Result = DtResultType.Error;
                        resultData.ErrorType = DtResultErrorType.Warning;
                        resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_KTD_0009", dtItem.FileLeafName);
                    }
                }

                CDtDefines.Logger.LogComment(CDtLogLevel.For_Debug, "FileSave:{0} -> {1} at {2}", saveFilePath, selectedFilePath, this.GetType().Name + "." + CIwLogger.GetMethodName("doFileSaveAsBusinessWorker"));

            }
            //接続先が無いのでリトライせずにエラー処理を行う
            catch (IOException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtMessageId.MG_FLV_0045, CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
            }
            catch (CDtCabinetBusinessWorkerException)
            {
                // 呼び出し元に、処理を戻す
                return;
            }
            catch (CDtAddressMaxLengthOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                // The message carries the exception's maximum address length and a hexadecimal
                // form of its error code.
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtMessageId.MG_FLV_0046, ex.AddressMaxLength, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
            }
            catch (CDtInvalidItemNameException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = ex.DisplayMessageData;
            }
            catch (CDtTextMaxLengthOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                // The message carries both limits, the folder-name maximum and the file-name
                // maximum, plus the hexadecimal error code.
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtMessageId.MG_FLV_0049, ex.FolderNameMaxLength, ex.FileNameMaxLength, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
            }
            catch (CDtInvalidTitleException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = ex.DisplayMessageData;
            }
            catch (CDtDBLockedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.SystemError;
                // The error code text is looked up from the exception's _ReturnCode.
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtMessageId.MG_FLV_0185, CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
            }
            catch (CDtPdfLockedException ex)
            {
                // The exception carries a complete result, which replaces resultData without
                // logging. isItemExistInCabinet still decides DetailData in finally.
                resultData = ex.PdfLockedResult;
            }
            catch (CIwException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                // The helper fills the message from the exception and the current cabinet; only
                // Result is set directly here.
                CDtMessageDataCommon.SetScenarioCommonErrorMessage(ex, resultData, this.Cabinet);
            }
            catch (WebException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // The helper sets the result fields for web failures; this block does not set
                // Result itself.
                CDtExceptionUtility.SetErrorMessageCaseWebExcetion(ex, resultData);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtMessageId.MG_FLV_0019, CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
            }
            finally
            {
                // キャンセルされていたら
                if (this.CancellationPending)
                {
                    // Cancellation overrides any outcome, including a success or an error that was
                    // already set.
                    resultData.Result = DtResultType.Cancel;
                }                
                if (!isItemExistInCabinet)
                {
                    // 処理を行う上で存在しないアイテムにアクセスした場合は、詳細コードを設定してキャビネットアクセスに影響を及ぼさないようにする
                    resultData.DetailData = DtBrowserLibWorkerResultDetail.SavefileNotExists;
                }
                // Every path, early returns included, publishes its result here, and
                // RunWorkerCompleted receives it as its Result.
                e.Result = resultData;
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("doFileSaveAsBusinessWorker"), "Result = {0}", resultData.Result);
            }
        }

        /// <summary>
        /// アップロードを行います
        /// </summary>
        /// <param name="saveFilePath">アップロード元となるファイルのパス</param>
        /// <param name="io_selectedPath">処理後のアップロード先パス</param>
        /// <param name="canFileOverwrite">上書きを行うかのフラグ</param>
        /// <param name="i_annotationUpdateType">アノテーション更新有無の区分</param>
        /// <param name="i_annotationTextList">アノテーション情報</param>
        /// <param name="i_hasAnnotation">アノテーションありファイルかどうか</param>
        /// <param name="i_totalPageNum">合計ページ数</param>
        /// <param name="i_catetoryUploadPropertyList">カテゴリーアップロード時にセットするプロパティのリスト</param>
        /// <param name="i_dispatcher">サムネイル作成用のDispatcher</param>
        /// <param name="o_resultData">処理結果格納用</param>
        private void upload(string saveFilePath, ref string io_selectedPath,
        bool? canFileOverwrite, DtAnnotationUpdateType i_annotationUpdateType, StringCollection i_annotationTextList,
        bool i_hasAnnotation, long i_totalPageNum, IList<CDtItemProperty> i_catetoryUploadPropertyList, Dispatcher i_dispatcher, CDtResultData o_resultData)
        {
            // directoryAndFile starts as the item for the chosen target path. It is replaced by
            // the imported item or the renamed item, so later checkout and duplicate handling act
            // on the path actually used.
            CDtFileItem directoryAndFile = CDtCommonDataUtility.CreateFileItem(io_selectedPath);

            string annotationString = null;
            // A null or empty list leaves annotationString null, and that null is passed on to
            // every upload call.
            if (i_annotationTextList != null && i_annotationTextList.Count > 0)
            {
                //アノテーションを文字列に変換
                annotationString = CDtCabinetPropertyCommon.ConvertAnnotationStrings(i_annotationTextList);
            }

            // アノテーション更新が対象外の場合は強制更新なしにする
            if (!CDtCabinetCheckCommon.CanUpdateAnnotationLibrary(this.Cabinet))
            {
                // Forcing NotExtract sends a library without annotation support down the
                // no-properties path below, even when the caller asked for Extract.
                i_annotationUpdateType = DtAnnotationUpdateType.NotExtract;
            }

            // 上書き無しアップロードを行うかどうか
            IList<CDtItemProperty> uploadProperties;
            bool forceUploadOnly;
            // Three cases. NotExtract gives no properties and forceUploadOnly true. Extract builds
            // annotation properties from the cabinet's extension properties with forceUploadOnly
            // false. Any other value gives no properties and forceUploadOnly false.
            if (DtAnnotationUpdateType.NotExtract.Equals(i_annotationUpdateType))
            {
                uploadProperties = null;
                forceUploadOnly = true;              
            }
            else if (DtAnnotationUpdateType.Extract.Equals(i_annotationUpdateType))
            {
                uploadProperties = CDtCabinetPropertyCommon.CreateAnnotationProperties(
                    this.Cabinet.ExtensionProperties, i_annotationTextList, i_hasAnnotation, i_totalPageNum);
                forceUploadOnly = false;
            }
            else
            {
                uploadProperties = null;
                forceUploadOnly = false;
            }

            try
            {
                try
                {
                    // The category branch merges the caller's category properties first and then
                    // any annotation properties into one list for the importer.
                    if (this.Cabinet.IsThereforeLibrary)
                    {
                        // アップロード時にセットしたいプロパティの作成
                        List<CDtItemProperty> uploadCategoryColumns = new List<CDtItemProperty>();

                        // カテゴリーアップロード時にセットするプロパティの設定
                        if (i_catetoryUploadPropertyList != null)
                        {
                            uploadCategoryColumns.AddRange(i_catetoryUploadPropertyList);
                        }

                        // 大項目デフォルト値登録
                        if (uploadProperties != null)
                        {
                            uploadCategoryColumns.AddRange(uploadProperties);
                        }

                        CDtCategoryImporter categoryImporter = CDtCabinetCommandUtility.CreateCategoryImporter(
                            this.Cabinet as CDtCategory, i_dispatcher, this.OwnerWindowInfo);

                        // The import targets the folder part of the selected path. The importer
                        // decides the final item, and that item's Location replaces
                        // io_selectedPath.
                        String importFolderName = CDtBrowserPathUtility.GetFolderPath(io_selectedPath, false);

                        CDtFileItem importedFileItem = categoryImporter.Upload(
                            DtCategoryImporterMode.Upload,
                            saveFilePath, CDtCommonDataUtility.CreateCategoryImportFileItem(importFolderName),
                            uploadCategoryColumns, forceUploadOnly, annotationString) as CDtFileItem;

                        // カテゴリーインポート完了時点でファイルアイテムが取得できない場合処理終了
                        if (importedFileItem == null)
                        {
                            // A null import result counts as Cancel. The caller sees a non-Success
                            // result and stops before writing the checkout management file.
                            o_resultData.Result = DtResultType.Cancel;
                            return;
                        }

                        directoryAndFile = importedFileItem;
                        io_selectedPath = importedFileItem.Location;

                        // ファイル上書き確認の時にタイミングよく編集されファイルが非ロック状態となり、且つ
                        // ファイルはチェックインを行うことが出来ない。カテゴリから格納する場合のみロック制御を見直す必要がある。
                        if (this.Cabinet.CheckinManagement && !directoryAndFile.IsMyCheckoutFile)
                        {
                            // get context lock
                            try
                            {
                                // A failed checkout sets an error and throws
                                // CDtCabinetBusinessWorkerException. doFileSaveAsBusinessWorker
                                // catches that and returns with the result filled in here.
                                this.Cabinet.CheckOut(directoryAndFile);
                            }
                            catch (CDtDMSArgumentException ex)
                            {
                                o_resultData.Result = DtResultType.Error;
                                o_resultData.ErrorType = DtResultErrorType.Error;
                                o_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtMessageId.MG_FLV_0020, CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                                throw new CDtCabinetBusinessWorkerException();
                            }
                            catch (CDtItemLockedException ex)
                            {
                                CDtDefines.Logger.LogErrorException(ex);
                                o_resultData.Result = DtResultType.Error;
                                o_resultData.ErrorType = DtResultErrorType.Error;
                                o_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtCabinetHelper.GetMessageId_MG_FLV_0099_OR_MG_THR_0004(this.Cabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                                throw new CDtCabinetBusinessWorkerException();
                            }
                        }
                    }
                    else
                    {
                        // Plain upload to the target item. The overwrite retry further down makes
                        // the same call with the third argument true instead of false.
                        this.Cabinet.Upload(saveFilePath, directoryAndFile, false, false,
                            uploadProperties, forceUploadOnly, null, false, annotationString);
                    }
                }
                catch (CDtAccessDeniedException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    o_resultData.Result = DtResultType.Error;
                    // A locked item gets the lock message chosen for this cabinet and an Error
                    // type. Other access denials get MG_FLV_0019 and keep the ErrorType already
                    // set.
                    if (ex is CDtItemLockedException)
                    {
                        o_resultData.ErrorType = DtResultErrorType.Error;
                        o_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtCabinetHelper.GetMessageId_MG_FLV_0099_OR_MG_THR_0004(this.Cabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));

                    }
                    else
                    {
                        o_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtMessageId.MG_FLV_0019, CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                    }
                    throw new CDtCabinetBusinessWorkerException();
                }
                catch (CDtDuplicatedAndRenamedException ex)
                {

                    CDtDefines.Logger.LogErrorException(ex);
                    // リネームされた場合は、リネームされたパスを作成して上書きしない
                    directoryAndFile = CDtCommonDataUtility.CreateItem(ex.RenamedItemLocation, DtItemType.FILE) as CDtFileItem;
                    // A renamed upload continues with the new location. The caller then sees a
                    // changed path and handles it after the checkout file is written.
                    io_selectedPath = ex.RenamedItemLocation;
                }

                // When RequireCheckout is false, the item is re-read after the upload. It is
                // checked out if checkin management is on and the current user does not already
                // hold the checkout.
                if (!this.Cabinet.RequireCheckout)
                {
                    CDtFileItem postedFileItem = getFileItem(directoryAndFile);

                    if (this.Cabinet.CheckinManagement && !postedFileItem.IsMyCheckoutFile)
                    {
                        // get auto checkout
                        try
                        {
                            this.Cabinet.CheckOut(directoryAndFile);
                        }
                        catch (CDtDMSArgumentException ex)
                        {
                            o_resultData.Result = DtResultType.Error;
                            o_resultData.ErrorType = DtResultErrorType.Error;
                            o_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtMessageId.MG_FLV_0020, CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                            throw new CDtCabinetBusinessWorkerException();
                        }
                        catch (CDtItemLockedException ex)
                        {
                            CDtDefines.Logger.LogErrorException(ex);
                            o_resultData.Result = DtResultType.Error;
                            o_resultData.ErrorType = DtResultErrorType.Error;
                            o_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtCabinetHelper.GetMessageId_MG_FLV_0099_OR_MG_THR_0004(this.Cabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                            throw new CDtCabinetBusinessWorkerException();
                        }
                    }
                }
            }
            catch (CDtDuplicatedException duplicatedException)
            {
                // 同名アイテムが既に存在する場合
                CDtItem duplicatedItem = CDtCommonDataUtility.CreateItem(directoryAndFile.Location);
                // The existing item is read with the cabinet's extension properties so that its
                // file type can be compared with the one being saved.
                CDtItem existingItem = this.Cabinet.GetItem(this.Cabinet.ExtensionProperties, null, duplicatedItem);

                // 種類が異なる場合は上書きできない
                if (!existingItem.FileType.Equals(directoryAndFile.FileType))
                {
                    o_resultData.Result = DtResultType.Error;
                    o_resultData.ErrorType = DtResultErrorType.Error;
                    o_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(duplicatedException, "MG_FLV_0051", existingItem.FileLeafName, CDtBrowserErrorCodeManager.Instance.GetProperty("021"));
                    // A type mismatch returns with an Error result and no throw, so the caller's
                    // non-Success check ends the save.
                    return;
                }

                // Overwrite is allowed only when canFileOverwrite is true. If it is null or false
                // but the item is already the current user's checkout, control still reaches the
                // overwrite upload. In every other case the duplicate exception is rethrown.
                if (canFileOverwrite.HasValue && canFileOverwrite.Value)
                {
                    if (this.Cabinet.CheckinManagement)
                    {
                        try
                        {
                            // A DMS argument error on checkout is tolerated only when the re-read
                            // item is already the current user's checkout; the overwrite then goes
                            // ahead.
                            this.Cabinet.CheckOut(directoryAndFile);
                        }
                        catch (CDtDMSArgumentException ex)
                        {
                            // 自分がチェックアウト済みの場合は続行する
                            if (!getFileItem(directoryAndFile).IsMyCheckoutFile)
                            {
                                o_resultData.Result = DtResultType.Error;
                                o_resultData.ErrorType = DtResultErrorType.Error;
                                o_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtMessageId.MG_FLV_0020, CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                                throw new CDtCabinetBusinessWorkerException();
                            }
                        }
                        catch (CDtItemLockedException ex)
                        {
                            CDtDefines.Logger.LogErrorException(ex);
                            o_resultData.Result = DtResultType.Error;
                            o_resultData.ErrorType = DtResultErrorType.Error;
                            o_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtCabinetHelper.GetMessageId_MG_FLV_0099_OR_MG_THR_0004(this.Cabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                            throw new CDtCabinetBusinessWorkerException();
                        }
                    }
                }
                else if (!getFileItem(directoryAndFile).IsMyCheckoutFile)
                {
                    // throw; rethrows the original duplicate exception with its stack, so
                    // doFileSaveAsBusinessWorker's handlers decide the reported error.
                    throw;
                }

                // 上書きアップロード
                try
                {
                    // Overwrite upload with the same properties, forceUploadOnly flag and
                    // annotation string as the first attempt.
                    this.Cabinet.Upload(saveFilePath, directoryAndFile, true, false,
                        uploadProperties, forceUploadOnly, null, false, annotationString);
                }
                catch (CDtAccessDeniedException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    o_resultData.Result = DtResultType.Error;
                    if (ex is CDtItemLockedException)
                    {
                        o_resultData.ErrorType = DtResultErrorType.Error;
                        o_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtCabinetHelper.GetMessageId_MG_FLV_0099_OR_MG_THR_0004(this.Cabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                    }
                    else
                    {
                        o_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, CDtMessageId.MG_FLV_0019, CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                    }
                    throw new CDtCabinetBusinessWorkerException();
                }
                catch (CDtDiskFullException ex)
                {
                    // This handler is needed because an exception thrown inside the duplicate
                    // catch block is not caught by the disk-full handler of the same outer try.
                    CDtDefines.Logger.LogErrorException(ex);
                    o_resultData.Result = DtResultType.Error;
                    o_resultData.ErrorType = DtResultErrorType.Error;
                    o_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0166", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                    throw new CDtCabinetBusinessWorkerException();
                }
            }
            catch (CDtDiskFullException ex)
            {
                // A disk-full failure from the first upload or from a checkout ends up here, with
                // the same message as the overwrite case.
                CDtDefines.Logger.LogErrorException(ex);
                o_resultData.Result = DtResultType.Error;
                o_resultData.ErrorType = DtResultErrorType.Error;
                o_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0166", CDtBrowserErrorCodeManager.Instance.GetProperty(ex._ReturnCode));
                throw new CDtCabinetBusinessWorkerException();
            }
        }

        /// <summary>
        /// CDtFileItemの取得
        /// アップロードしながらソートを行っているので、CDtFileItemのパスが更新できていないためパスによるCDtFileItemの取得に失敗。
        /// その為、ラックの列指定だけの情報を更新。
        /// 正確なアイテム情報を取得します。
        /// </summary>
        /// <param name="i_fileItem">ファイル指定のみのアイテム</param>
        /// <returns>ファイルアイテム情報</returns>
        private CDtFileItem getFileItem(CDtFileItem i_fileItem)
        {
            // Re-reads the item with the cabinet's extension properties, so state such as
            // IsMyCheckoutFile reflects the cabinet after an upload. The as cast gives null if the
            // returned item is not a file item.
            return this.Cabinet.GetItem(this.Cabinet.ExtensionProperties, null, i_fileItem) as CDtFileItem;
        }

        /// <summary>
        /// 処理結果用のenum
        /// </summary>
        private enum DtReturnType
        {
            NomalType,
            ReturnType,
            ContinueType
        };
    }
}
