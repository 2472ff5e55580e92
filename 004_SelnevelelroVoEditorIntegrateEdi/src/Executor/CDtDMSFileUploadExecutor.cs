/*
 * Picks and drives the upload step that follows a save when the document came from a document
 * management store, with one executor for library files and one for T4 files. CreateInstance
 * chooses the subclass from whichever part of the access data is filled in, and the caller then
 * works through StartAccess, PreviewUpload, Upload and EndAccess on that object. The library
 * executor does nothing in the three access steps. In Upload it gathers the annotation flag, text
 * list, page count and thumbnail through the document model's task scheduler and passes them to
 * the library save. The T4 executor forwards each step to its file processor and keeps the right
 * pane guarded from PreviewUpload until EndAccess. After a successful upload it rebuilds the file
 * data from the processor's T4 data.
 */
namespace Selnevel.elroVo.Editor.Integrate.Editor.Executor
{
    #region using

    using Selnevel.elroVo.CommonUI.PdfSettingDialog;
    using Selnevel.elroVo.DocumentModel.Common.Tasks;
    using Selnevel.elroVo.DocumentModel.Common.Thumbnail;
    using Selnevel.elroVo.Common.Data;
    using Selnevel.elroVo.Browser.Common;
    using Common;
    using DMS;
    using System.Collections.Specialized;
    using System.Windows;
    using System.Windows.Forms;
    using ViewModel;
    using DesktopDocumentModel = Selnevel.elroVo.DocumentModel.DesktopDocumentModel;

    #endregion

    /// <summary>
    /// DMSファイルアップロードExecutorのアブストラクトクラス
    /// </summary>
    internal abstract class CDtDMSFileUploadExecutor
    {
        #region Fields

        /// <summary>
        /// 共通ステータスViewModel情報
        /// </summary>
        protected CDtCommonStatusViewModel m_CommonStatusViewModel;

        #endregion

        #region Properties

        /// <summary>
        /// DMSアクセスデータ
        /// </summary>
        protected internal CDtDMSAccessData DMSAccessData { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="dmsAccessData">dmsAccessData</param>
        /// <param name="commonStatusViewModel">共通ステータスViewModel情報</param>
        protected CDtDMSFileUploadExecutor(CDtDMSAccessData dmsAccessData, CDtCommonStatusViewModel commonStatusViewModel)
        {
            // Only the constructor assigns this property; the T4 executor later replaces the
            // DMSFileData inside it, not the access data object itself.
            this.DMSAccessData = dmsAccessData;
            m_CommonStatusViewModel = commonStatusViewModel;
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// インスタンスを生成する
        /// </summary>
        /// <param name="dmsAccessData">dmsAccessData</param>
        /// <param name="commonStatusViewModel">共通ステータスViewModel情報</param>
        /// <returns>生成したインスタンス</returns>
        internal static CDtDMSFileUploadExecutor CreateInstance(CDtDMSAccessData dmsAccessData, CDtCommonStatusViewModel commonStatusViewModel)
        {
            // Stays null when neither library file data nor a T4 processor is present, so the
            // caller receives null for a plain file.
            CDtDMSFileUploadExecutor restStub = null;
            // Library file data is tested first, so when both it and a T4 processor are set the
            // library executor is chosen; the null-conditional chain also turns a null
            // dmsAccessData into a null result.
            if (dmsAccessData?.DMSFileData?.LibraryFileData != null)
            {
                restStub = new CDtLibraryFileUploadExecutor(dmsAccessData, commonStatusViewModel);
            }
            else if (dmsAccessData?.T4FileProcessor != null)
            {
                restStub = new CDtT4FileUploadExecutor(dmsAccessData, commonStatusViewModel);
            }

            return restStub;
        }

        #endregion

        #region Methods

        /// <summary>
        /// アップロードの事前準備を行う
        /// </summary>
        /// <returns>処理の成否</returns>
        internal abstract bool StartAccess();

        /// <summary>
        /// アップロードの事後処理を行う
        /// </summary>
        internal abstract void EndAccess();

        /// <summary>
        /// アップロードの事前チェック（権限チェック）を行う
        /// </summary>
        /// <returns>処理の成否</returns>
        internal abstract bool PreviewUpload();

        /// <summary>
        /// アップロードを行う
        /// </summary>
        /// <param name="saveArgs">テイクオーバー保存処理の引数</param>
        /// <returns>処理の成否</returns>
        internal abstract bool Upload(CDtSaveArgs saveArgs);

        #endregion
    }

    /// <summary>
    /// ライブラリファイルに対するアップロード処理の実行クラス
    /// </summary>
    internal class CDtLibraryFileUploadExecutor : CDtDMSFileUploadExecutor
    {
        #region Constructors
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="dmsAccessData">dmsAccessData</param>
        /// <param name="commonStatusViewModel">共通ステータスViewModel情報</param>
        internal CDtLibraryFileUploadExecutor(CDtDMSAccessData dmsAccessData, CDtCommonStatusViewModel commonStatusViewModel)
            : base(dmsAccessData, commonStatusViewModel)
        { }
        #endregion

        #region Methods
        /// <summary>
        /// ライブラリファイルの場合はアップロードの事前準備処理を行わない
        /// </summary>
        /// <returns>処理の成否</returns>
        internal override bool StartAccess()
        {
            //ライブラリファイルの場合は、アップロードの事前準備処理を行わない
            return true;
        }

        /// <summary>
        /// ライブラリファイルの場合はアップロードの事後処理を行わない
        /// </summary>
        internal override void EndAccess()
        {
            //ライブラリファイルの場合、アップロードの事後処理を行わない
        }

        /// <summary>
        /// ライブラリファイルの場合はアップロードの事前チェック処理を行わない
        /// </summary>
        /// <returns>処理の成否</returns>
        internal override bool PreviewUpload()
        {
            //ライブラリファイルの場合、アップロードの事前チェック処理を行わない
            return true;
        }

        /// <summary>
        /// ライブラリファイルのアップロード処理を行う
        /// </summary>
        /// <param name="saveArgs">テイクオーバー保存処理の引数</param>
        /// <returns>処理の成否</returns>
        internal override bool Upload(CDtSaveArgs saveArgs)
        {
            //ライブラリファイルアップロード処理を実行
            return upload(saveArgs, m_CommonStatusViewModel);
        }

        /// <summary>
        /// アップロード処理
        /// </summary>
        /// <param name="saveArgs">保存用引数情報</param>
        /// <param name="commonStatusViewModel">共通ステータスViewModel情報</param>
        /// <returns>アップロード処理の成否</returns>
        private static bool upload(CDtSaveArgs saveArgs, CDtCommonStatusViewModel commonStatusViewModel)
        {
            //戻り処理用のフラグ
            bool uploadResult = true;

            //保存処理の実行用フラグ
            bool hasAnnotation = false;
            bool hasPassword = false;

            //保存に関する処理
            int totalPageNumber = -1;
            // Starts as an empty collection, so the library save receives an empty list rather
            // than null when the text list is never read or reading it fails.
            StringCollection annotationTextList = new StringCollection();
            CDtPDFThumbnailSet pdfThumbnailSet = null;

            // Set only when reading the annotation text throws during an overwrite save; the
            // method then skips the library update completely and still returns true.
            bool noUpdateCabinet = false;

            // The action below overwrites None with the model's actual document type.
            DesktopDocumentModel.DtDocumentType documentType = DesktopDocumentModel.DtDocumentType.None;

            //モデルタスクスレッド上でドキュメントタイプを取得する
            System.Action refleshAction = () =>
            {
                //ドキュメントタイプの取得
                documentType = commonStatusViewModel.DocumentViewModel.DocumentModel.DocumentType;
            };
            // The document type is read in an action handed to the model's task scheduler; the
            // lambda writes the captured local, and the password checks below read it after RunNew
            // returns.
            CDtModelTaskFactory.RunNew(commonStatusViewModel.DocumentViewModel.DocumentModel.TaskScheduler, refleshAction);

            // A password counts as present when the open document already has one, or when the PDF
            // settings ask for one and the document is not a TIFF; the settings alone never mark a
            // TIFF as protected.
            if (commonStatusViewModel.DocumentViewModel.HasPassword)
            {
                // 編集中のドキュメントにパスワードが設定されている場合
                hasPassword = true;
            }
            else if (saveArgs.PDFSettingData != null && documentType != DesktopDocumentModel.DtDocumentType.Tif
                     && saveArgs.PDFSettingData.RequirePassword)
            {
                hasPassword = true;
            }
            //オーナーパスワードのみ設定されているかを判定する
            bool onlyOwnerPassword = getOnlyOwnerPassword(hasPassword, commonStatusViewModel);

            //ユーザーパスワードで保護された画像以外のドキュメントは、ドキュメント情報を空とする
            if (hasPassword && !onlyOwnerPassword && documentType != DesktopDocumentModel.DtDocumentType.Tif)
            {
                // Example: a PDF with a user password gets annotations false, page count -1, an
                // empty text list and no thumbnail, so the library receives no content details;
                // owner-only protection and TIFFs take the else branch instead.
                hasAnnotation = false;
                totalPageNumber = -1;
                annotationTextList = new StringCollection();
                pdfThumbnailSet = null;
            }
            else
            {
                //ドキュメントプロパティの取得
                System.Action getDocumentProperty = () =>
                {
                    // The annotation flag is read for every case that reaches this branch,
                    // including owner-only protected documents and password-protected TIFFs.
                    hasAnnotation = commonStatusViewModel.DocumentViewModel.DocumentModel.HasAnnotations();
                    if (!hasPassword)
                    {
                        // The text list is read only when there is no password, so an owner-only
                        // protected PDF still uploads an empty list.
                        try
                        {
                            //付箋テキスト情報取得
                            annotationTextList = commonStatusViewModel.DocumentViewModel.DocumentModel.GetTextList();
                        }
                        catch (System.Exception ex)
                        {
                            CDtDefines.Logger.LogError("Failed getAnnotationTextList");
                            CDtDefines.Logger.LogErrorException(ex);
                            // For save-as the failure is only logged and the update goes ahead
                            // with the empty list; for an overwrite save the whole library update
                            // is skipped.
                            if (!saveArgs.IsSaveAs)
                            {
                                noUpdateCabinet = true;
                            }
                        }
                    }
                    // Page count and the thumbnail of page 0 (target page only) are collected only
                    // for PDFs; every other type sends -1 and no thumbnail.
                    if (documentType == DesktopDocumentModel.DtDocumentType.Pdf)
                    {
                        //ページ総数取得
                        totalPageNumber = commonStatusViewModel.DocumentViewModel.DocumentModel.GetPageCount();

                        //サムネイル取得
                        pdfThumbnailSet = commonStatusViewModel.DocumentViewModel.DocumentModel.GetPDFThumbnailSet(0, DtThumbnailSetType.eThumbnails_TargetPageOnly);
                    }
                    else
                    {
                        totalPageNumber = -1;
                        pdfThumbnailSet = null;
                    }
                };

                // All the property reads above are handed to the model's scheduler as a single
                // action, so they happen together rather than one call at a time from this thread.
                CDtModelTaskFactory.RunNew(commonStatusViewModel.DocumentViewModel.DocumentModel.TaskScheduler, getDocumentProperty);
            }

            //付箋テキスト情報の取得失敗時はライブラリ更新をスキップ
            if (!noUpdateCabinet)
            {
                // The library data comes from the executor referenced by saveArgs, not from this
                // instance, so a missing executor or file data there skips the save.
                var libraryFileData = saveArgs.DMSAccessData?.DMSFileData?.LibraryFileData;
                // Defaults to Success, so when there is no library data the failure handling below
                // is skipped and the method returns true.
                CDtResultData saveResult = new CDtResultData(DtResultType.Success);

                if (libraryFileData != null)
                {
                    //ライブラリ更新処理
                    saveResult = CDtLibraryAccessor.RunSave(saveArgs.IsSaveAs, saveArgs.SavingDialog, libraryFileData, annotationTextList, hasAnnotation, totalPageNumber, pdfThumbnailSet);
                }
                // Any failure shows a message box, but only the SavefileNotExists detail turns the
                // result into false; every other failure still returns true.
                if (saveResult.Result == DtResultType.Failure)
                {
                    CDtDefines.Logger.LogError("Failed cabinetManager.RunSave");
                    //エラーの場合は、メッセージ出力
                    saveArgs.SavingDialog.Dispatcher.Invoke((MethodInvoker)delegate ()
                    {
                        // The message box is shown through the saving dialog's dispatcher, so it
                        // runs on that dialog's thread with the dialog as its owner.
                        CDtMessageBox.ShowMessageBox(saveArgs.SavingDialog, saveResult);
                    }
                    );
                    // The detail is compared only when it is a library worker result detail; any
                    // other detail type leaves the result true.
                    if (saveResult.DetailData is DtBrowserLibWorkerResultDetail)
                    {
                        var detail = (DtBrowserLibWorkerResultDetail)saveResult.DetailData;
                        if (DtBrowserLibWorkerResultDetail.SavefileNotExists.Equals(detail))
                        {
                            //ファイルが存在しない場合はアップロード失敗とする
                            uploadResult = false;
                        }
                    }
                }
            }
            return uploadResult;
        }

        /// <summary>
        /// ドキュメントの権限チェック処理
        /// </summary>
        /// <param name="hasPassword">パスワード保護</param>
        /// <param name="commonStatusViewModel">共通ステータスViewModel情報</param>
        /// <returns>オーナーパスワードのみ設定されている場合はtrue</returns>
        private static bool getOnlyOwnerPassword(bool hasPassword, CDtCommonStatusViewModel commonStatusViewModel)
        {
            bool result = false;
            // Without a password the setting is never queried and the result stays false.
            if (hasPassword)
            {
                DesktopDocumentModel.DtPasswordSetting passwordSetting = DesktopDocumentModel.DtPasswordSetting.None;
                //パスワード設定の取得
                System.Action getPasswordSettings = () =>
                {
                    passwordSetting = commonStatusViewModel.DocumentViewModel.DocumentModel.GetPasswordSetting();
                };
                CDtModelTaskFactory.RunNew(commonStatusViewModel.DocumentViewModel.DocumentModel.TaskScheduler, getPasswordSettings);

                // True only when the owner flag is set and the user flag is not; both flags set,
                // or the user flag alone, gives false, which sends a non-TIFF document down the
                // empty-properties path in upload.
                if (passwordSetting.HasFlag(DesktopDocumentModel.DtPasswordSetting.OwnerPassword)
                    && !passwordSetting.HasFlag(DesktopDocumentModel.DtPasswordSetting.UserPassword))
                {
                    result = true;
                }
            }

            return result;
        }
        #endregion
    }

    /// <summary>
    /// T4ファイルに対するアップロード処理の実行クラス
    /// </summary>
    internal class CDtT4FileUploadExecutor : CDtDMSFileUploadExecutor
    {
        #region Fields

        /// <summary>
        /// T4ファイルプロセッサ
        /// </summary>
        private CommonProcessor.CDtT4FileProcessor m_T4FileProcessor;

        /// <summary>
        /// 右ペインガードプロパティ更新フラグ
        /// </summary>
        private bool m_changedGuardingPane;

        #endregion

        #region Constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="dmsAccessData">dmsAccessData</param>
        /// <param name="commonStatusViewModel">共通ステータスViewModel情報</param>
        internal CDtT4FileUploadExecutor(CDtDMSAccessData dmsAccessData, CDtCommonStatusViewModel commonStatusViewModel)
            : base(dmsAccessData, commonStatusViewModel)
        {
            //T4ファイルプロセッサ
            this.m_T4FileProcessor = dmsAccessData?.T4FileProcessor;
        }

        #endregion

        #region Methods

        /// <summary>
        /// アップロードの事前準備を行う
        /// </summary>
        /// <returns>処理の成否</returns>
        internal override bool StartAccess()
        {
            // When the executor is built through CreateInstance this field is non-null, because
            // that path requires a T4 processor.
            return this.m_T4FileProcessor.StartAccess();
        }

        /// <summary>
        /// アップロードの事後処理を行う
        /// </summary>
        internal override void EndAccess()
        {
            // The processor is released first. The right-pane guard is then cleared only if
            // PreviewUpload on this executor turned it on, so a guard set elsewhere stays in
            // place.
            this.m_T4FileProcessor.EndAccess();

            //右ペインガードプロパティをOFFに戻す
            if (this.m_changedGuardingPane)
            {
                m_CommonStatusViewModel.GuardingPane = false;
            }
        }

        /// <summary>
        /// アップロードの事前チェック（権限チェック）を行う
        /// </summary>
        /// <returns>処理の成否</returns>
        internal override bool PreviewUpload()
        {
            bool returnValue = true;

            //右ペインガードプロパティをONに設定（事前チェック完了したらEndAccessメソッドで右ペインガードOFF）
            if (!m_CommonStatusViewModel.GuardingPane)
            {
                // The flag records that this executor set the guard; if the pane was already
                // guarded, neither value changes and EndAccess leaves the guard on.
                m_CommonStatusViewModel.GuardingPane = true;
                m_changedGuardingPane = true;
            }
            // The guard is already set before the processor's permission check runs, whatever that
            // check returns.
            returnValue = this.m_T4FileProcessor.PreviewUpload();

            return returnValue;
        }

        /// <summary>
        /// アップロードを行う
        /// </summary>
        /// <param name="saveArgs">テイクオーバー保存処理の引数</param>
        /// <returns>処理の成否</returns>
        internal override bool Upload(CDtSaveArgs saveArgs)
        {
            //T4ファイルアップロード処理を実行
            bool uploadResult = upload(saveArgs, this.m_CommonStatusViewModel);

            // File data is rebuilt from the processor's T4 data only after success, and it
            // replaces the DMSFileData that later steps read through DMSAccessData.
            if (uploadResult)
            {
                //ファイルの保存が成功した場合は、T4ファイルプロセッサのフィールドを
                //DMSFileDataクラスに代入
                DMSAccessData.DMSFileData = Selnevel.elroVo.Editor.Integrate.Common.CDtDMSFileData.CreateInstance(this.m_T4FileProcessor.T4FileData);
            }

            return uploadResult;
        }

        /// <summary>
        /// アップロード処理の本体
        /// </summary>
        /// <param name="saveArgs">保存用の引数</param>
        /// <param name="commonStatusViewModel">共通ステータスViewModel情報</param>
        /// <returns>アップロード処理の成否</returns>
        internal static bool upload(CDtSaveArgs saveArgs, CDtCommonStatusViewModel commonStatusViewModel)
        {
            //アップロード成功フラグ
            bool uploadSuccess = true;

            //更新処理を実行
            saveArgs.SavingDialog.Dispatcher.Invoke((MethodInvoker)delegate ()
            {
                // The whole update runs synchronously on the saving dialog's dispatcher. The
                // processor is taken from saveArgs rather than this instance's field; if saveArgs
                // has none, nothing runs and the method returns true.
                var t4FileProcessor = saveArgs.DMSAccessData?.T4FileProcessor;
                if (t4FileProcessor != null)
                {
                    // The processor's Upload result becomes the method's result.
                    uploadSuccess = t4FileProcessor.Upload();

                    //終了処理中でない場合のみ処理する
                    if (uploadSuccess && !commonStatusViewModel.IsEnding)
                    {
                        //更新に成功した場合は、チェックアウトを行う
                        try
                        {
                            // Checkout follows only a successful upload and is skipped while the
                            // application is ending.
                            t4FileProcessor.CheckOut();
                        }
                        catch (System.Exception ex)
                        {
                            //エラーメッセージを表示
                            CDtMessageBox.ShowMessageBox(saveArgs.SavingDialog, "MG_ITE_0170", CDtErrorAnalysis.GetCommonErrorCode(ex, "ITE", 4));
                            // This return exits only the delegate, and uploadSuccess keeps the
                            // true from Upload, so a failed checkout shows its error while the
                            // upload still reports success.
                            return;
                        }
                    }
                }
            }
            );

            return uploadSuccess;
        }
        #endregion
    }
}
