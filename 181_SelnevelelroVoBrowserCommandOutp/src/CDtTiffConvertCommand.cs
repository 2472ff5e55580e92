/*
 * Converts the selected view items to TIFF by reusing the PDF conversion command's background
 * worker, progress dialog, cancellation token and per-item loop. The constructor stores the TIFF
 * settings, maps their convert type onto the base's PDF convert type, and builds a progress dialog
 * wired to the shared worker and cancellation token. Execute attaches progress, completion and
 * work handlers to the worker, starts it, and then blocks in the modal dialog. ControlPdf handles
 * one view item: it builds the output path, calls the file maker with the chosen color,
 * compression, resolution and annotation options, and turns the outcome into a result type and a
 * loop type. The error list field is replaced on each ControlPdf call and is shared between calls.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Threading;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.CommonUI.PdfSettingDialog;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Import;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;


namespace Selnevel.elroVo.Browser.Command.Output
{
	/// <summary>
	/// TIFFを作成するコマンドクラスです。
	/// </summary>
	[System.CLSCompliant(false)]
	public class CDtTiffConvertCommand : CDtPdfConvertCommand 
	{
		/// <summary>
		/// 取込みエラー一覧。
		/// </summary>
		private Collection<CDtImportFile> m_errorList;

		/// <summary>
		/// TIFF設定データ。
		/// </summary>
		private CDtTiffSettingsData m_tiffSettings;

		/// <summary>
		/// ReservedFileType。
		/// </summary>
		protected override DtReservedType ReservedFileType
		{
			get
			{
				// Tells the base command that this reserved work is a TIFF conversion rather than
				// its own PDF type.
				return DtReservedType.TiffConvert;
			}
		}

		/// <summary>
		/// ConvertExtension。
		/// </summary>
		protected override string ConvertExtension
		{
			get
			{
                // Output files made by this command use the four-letter ".tiff" extension instead
                // of the base's PDF one.
                return ".tiff";
			}
		}

        /// <summary>		
		/// コマンドのコンストラクタ
		/// </summary>
		/// <param name="i_logicViewModel">ロジック側ビューモデル</param>
		/// <param name="i_commandParameter">コマンドパラメータ</param>
		/// <param name="i_parentNavigationTreeItem">親ナビゲーションツリー</param>
		/// <param name="i_targetViewItemInfoList">対象のビュー項目情報リスト</param>
		/// <param name="i_data">TIFF設定データ</param>
		public CDtTiffConvertCommand(
			CDtLogicViewModel i_logicViewModel,
			CDtCommandParameter i_commandParameter,
			CDtTreeItemViewModel i_parentNavigationTreeItem,
			System.Collections.Generic.IList<IDtViewItemInfo> i_targetViewItemInfoList,
			CDtTiffSettingsData i_data)
			:
			base(i_logicViewModel, i_commandParameter, i_parentNavigationTreeItem)
		{
			// The list is created before the try block, so it exists even if the later setup
			// throws.
			this.m_errorList = new Collection<CDtImportFile>();

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                string.Concat(
                    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name,
                    ".",
                    System.Reflection.MethodBase.GetCurrentMethod().Name));

                if (null == i_data)
                {
                    // The utility is reached only when the argument is null, so any rejection it
                    // performs happens before the settings are stored.
                    i_data = CDtBrowserUtility.ValidateArgument<CDtTiffSettingsData>(i_data, "i_data");
                }
                
                this.SetTargetViewItemInfoList(i_targetViewItemInfoList);
                this.m_tiffSettings = i_data;
                // The TIFF convert type is cast to the PDF convert type by its numeric value, so
                // both enums must keep matching values for the base loop to treat each mode the
                // same way.
                this.ConvertType = (DtPdfConvertType)this.m_tiffSettings.SelectedConvertType;

                // 「操作を中止しました。」メッセージで出力中キャンセルボタンが活性されている場合の制御。
                this.ProgressDialog = CDtDialogHelper.CreateDialogBaseInstance(
                    typeof(CDtCopyDialog),
                    new CDtDialogData(
                    this.OwnerWindowInfo.OwnerWindow,
                    CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0028"),
                    null,
                    new object[] { null, null, new RoutedEventHandler(this.CopyDialogCancelButtonClickEventHandler), this.Worker, CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0029"), this.CancellationTokenSource }));
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    string.Concat(
                        System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name,
                        ".",
                        System.Reflection.MethodBase.GetCurrentMethod().Name));
            }
		}

        /// <summary>
        /// コマンドを実行します。
        /// </summary>
        public override void Execute()
        { 
            try
            { 
                CDtDefines.Logger.LogFunctionStart(
                    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name
                    + "."
                    + System.Reflection.MethodBase.GetCurrentMethod().Name
                    );

                // All three handlers are attached before RunWorkerAsync, so no progress or
                // completion event can be raised before its handler is in place.
                this.Worker.ProgressChanged += this.ProgressChangedEventHandler;
                this.Worker.RunWorkerCompleted += this.CompletedEventHandler;
                this.Worker.DoWork += this.DoControlPdfWorkEventHandler;

                this.Worker.RunWorkerAsync();

                // ShowDialog blocks this thread until the dialog closes while the worker keeps
                // running. The dialog's cancel handler and token, set in the constructor, are what
                // let the user stop the work meanwhile.
                this.ProgressDialog.ShowDialog();  
            }
            finally
            { 
                CDtDefines.Logger.LogFunctionEnd(  
                    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name
                    + "."
                    + System.Reflection.MethodBase.GetCurrentMethod().Name
                    );
            }
        }
        
        /// <summary>
        /// PDFを制御する。
        /// </summary>
        /// <param name="i_viewItemInfo">ビュー項目情報。</param>
        /// <param name="io_resultData">処理結果データ。</param>
        /// <returns>ループタイプ。</returns>
        [SecurityPermissionAttribute(SecurityAction.Demand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
        protected override DtResultLoopType ControlPdf(IDtViewItemInfo i_viewItemInfo, CDtResultData io_resultData)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name
                    + "."
                    + System.Reflection.MethodBase.GetCurrentMethod().Name
                    );
                if (null == i_viewItemInfo)
                {
                    // As in the constructor, the validator is called only for a null item.
                    i_viewItemInfo = CDtBrowserUtility.ValidateArgument<IDtViewItemInfo>(i_viewItemInfo, "i_viewItemInfo");
                }

                if (null == io_resultData)
                {
                    io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
                }
                
                // Two cancellation sources are checked before any file is written. Either the
                // worker's pending flag or the dialog's token ends the loop with Cancel.
                if (this.Worker.CancellationPending)
                {
                    // ユーザーキャンセル
                    io_resultData.Result = DtResultType.Cancel;
                    return DtResultLoopType.Break;
                }

                if (this.CancellationTokenSource != null && this.CancellationTokenSource.IsCancellationRequested)
                {
                    // キャンセルボタン押下によるキャンセル
                    io_resultData.Result = DtResultType.Cancel;
                    return DtResultLoopType.Break;
                }

                // PDF出力先ファイル作成
                DtResultLoopType errorResult = this.GetTargetFilePath(i_viewItemInfo, io_resultData);
                // Any result other than Proceed from building the output path ends this item with
                // that same loop type.
                if (!DtResultLoopType.Proceed.Equals(errorResult))
                {
                    return errorResult;
                }
                
                // The source file paths come from the base command and are all passed to one
                // MakeTiff call.
                string[] sourceFileList = this.GetSourceFileList();

                // The log entry records the first target path and the number of source files going
                // into this conversion.
                CDtDefines.Logger.LogComment(15u, "CDtFileMaker:MakeTiff {0} SourceCount={1} at {2}", 
                    this.TargetFilePathList[0], sourceFileList.Length, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                // The base's timeout handler is wrapped so the file maker can call back if making
                // the file takes too long.
                EventHandler<CDtTimeoutEventArgs>  timeoutHandler = new EventHandler<CDtTimeoutEventArgs>(this.MakePdfTimeOutHandler);
                
                // The settings take the first target path, every source file, the
                // reduce-large-paper option, the timeout callback and the token, so a cancel can
                // also reach the maker while it is running.
                var tiffSetting = new CDtMakeTiffSettings(
                    this.TargetFilePathList[0],
                    sourceFileList,
                    CDtLogicViewModelUtility.GetReduceLargePaperSize(),
                    timeoutHandler,
                    this.CancellationTokenSource.Token);

                tiffSetting.ColorMode = this.m_tiffSettings.SelectedColorSetting;

                tiffSetting.CompressionFormat = this.m_tiffSettings.SelectedCompressionSetting;

                // The resolution string is parsed with the invariant culture, so "72.5" becomes
                // 72.5 even on a system where the comma is the decimal separator.
                tiffSetting.Resolution = System.Convert.ToDouble(
                    this.m_tiffSettings.SelectedResolutionSetting, System.Globalization.CultureInfo.InvariantCulture);

                tiffSetting.IsDrawAnnotation = this.m_tiffSettings.IsDrawAnnotation;

                CDtMakeTiffResult result = CDtFileMaker.MakeTiff(tiffSetting);

                // The maker's error list replaces the field, so errors from earlier items are not
                // carried into this one.
                this.m_errorList = result.ErrorInputFiles;

                // Progress is reported at 90 only when all documents go into one TIFF.
                if (DtTiffConvertType.AllDocumentToOneTiff == this.m_tiffSettings.SelectedConvertType)
                {
                    // 進捗バーと進捗メッセージを更新
                    this.Worker.ReportProgress(
                        90, this.getProgressDialogItemName(i_viewItemInfo));
                }
                
                if (!DtMakeFileResult.Success.Equals(result.MakeResult))
                {
                    if (DtMakeFileResult.ERROR_INPUTFILE.Equals(result.MakeResult))
                    {
                        // An input-file error counts as a cancel only when the first error is
                        // an operator cancel. Other errors fall through to the error report below.
                        // With no errors at all, it is reported as a failure.
                        if (this.m_errorList.Count > 0)
                        {
                            if (this.m_errorList[0].Result.Equals(DtImportResult.CANCELED))
                            {
                                io_resultData.Result = DtResultType.Cancel;
                                return DtResultLoopType.Break;
                            }
                        }
                        else
                        {
                            io_resultData.Result = DtResultType.Failure;
                            io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null,
                               "MG_FLV_0247",
                               CDtBrowserErrorCodeManager.Instance.GetProperty("041"));
                            return DtResultLoopType.Break;
                        }
                    }
                    else if (DtMakeFileResult.Cancel.Equals(result.MakeResult))
                    {
                        io_resultData.Result = DtResultType.Cancel;
                        return DtResultLoopType.Break;
                    }
                    else
                    {
                        // Any other maker failure ends the loop as Failure with message
                        // MG_FLV_0019 and error code 051.
                        io_resultData.Result = DtResultType.Failure;
                        io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null,
                            "MG_FLV_0019",
                            CDtBrowserErrorCodeManager.Instance.GetProperty("051"));
                        return DtResultLoopType.Break;
                    }
                }

                // Any input error ends this item with Skip, whatever the convert type. Only
                // single-file mode shows a message and clears its state.
                if (this.m_errorList.Count > 0)
                {
                    // TIFFエラーメッセージ
                    ShowMessageBoxDelegate messageAction = CDtBrowserMessageBoxHelper.ShowMessageBox;

                    if (DtTiffConvertType.AllDocumentToOneTiff.Equals(this.m_tiffSettings.SelectedConvertType))
                    {
                        // This list collects at most one entry: the error for the first source
                        // file, because the loop breaks on the first path match.
                        Collection<CDtImportFile> highReliabilityList = new Collection<CDtImportFile>();
                        foreach (CDtImportFile file in this.m_errorList)
                        {
                            if (file.FilePath.Equals(sourceFileList[0]))
                            {
                                highReliabilityList.Add(file);
                                break;
                            }
                        }

                        // A false result from CheckConvertError returns Proceed, which skips the
                        // message, the state clearing and the Skip return below. Otherwise the
                        // message is chosen from the first entry of the full error list, not from
                        // the entry collected above.
                        if (!this.CheckConvertError(highReliabilityList, messageAction))
                        {
                            return DtResultLoopType.Proceed;
                        }
                        else if (this.m_errorList[0].Result.Equals(DtImportResult.NeedPasswordFile))
                        {   
                            // The message is shown through the logic view model's agent at Normal
                            // dispatcher priority. The delegate receives the progress dialog
                            // together with the message data.
                            this.LogicViewModel.Agent.Invoke(
                                DispatcherPriority.Normal,
                                messageAction,
                                this.ProgressDialog,
                                CDtMessageDataCommon.CreateBrowserMessageData(null,
                                "MG_FLV_0245",
                                CDtBrowserErrorCodeManager.Instance.GetProperty("2" + CDtBrowserConvertUtility.ParseToString("{0:D2}", (int)this.m_errorList[0].Result))));
                        }
                        else if (this.m_errorList[0].Result.Equals(DtImportResult.ERROR_INVALID_FORMAT))
                        {
                            this.LogicViewModel.Agent.Invoke(
                                DispatcherPriority.Normal,
                                messageAction,
                                this.ProgressDialog,
                                CDtMessageDataCommon.CreateBrowserMessageData(null,
                                "MG_FLV_0250",
                                CDtBrowserErrorCodeManager.Instance.GetProperty("2" + CDtBrowserConvertUtility.ParseToString("{0:D2}", (int)this.m_errorList[0].Result))));
                        }
                        else if (this.m_errorList[0].Result.Equals(DtImportResult.ImportLimitOver))
                        {
                            this.LogicViewModel.Agent.Invoke(
                                DispatcherPriority.Normal,
                                messageAction,
                                this.ProgressDialog,
                                CDtMessageDataCommon.CreateBrowserMessageData(null,
                                "MG_FLV_0257",
                                CDtBrowserErrorCodeManager.Instance.GetProperty("2" + CDtBrowserConvertUtility.ParseToString("{0:D2}", (int)this.m_errorList[0].Result))));
                        }
                        else
                        {
                            // Any import result not matched above uses the general message
                            // MG_FLV_0246 with the same kind of key.
                            this.LogicViewModel.Agent.Invoke(
                                DispatcherPriority.Normal,
                                messageAction,
                                this.ProgressDialog,
                                CDtMessageDataCommon.CreateBrowserMessageData(null,
								 "MG_FLV_0246",
                                CDtBrowserErrorCodeManager.Instance.GetProperty("2" + CDtBrowserConvertUtility.ParseToString("{0:D2}", (int)this.m_errorList[0].Result))));
                        }

                        // Both lists are emptied after the message, so the next item starts with
                        // no target path and no leftover errors.
                        this.TargetFilePathList.Clear();
                        this.m_errorList.Clear();
                    }
                    
                    // In separate-file mode no message is shown here. The item is only skipped,
                    // and the lists keep their contents until the next conversion replaces the
                    // error list.
                    return DtResultLoopType.Skip;
                }
            }
            catch (OutOfMemoryException outOfMemoryException)
            {
                // Only out-of-memory is caught here. It is logged and reported as Failure with
                // MG_FLV_0253 and code 021, and every other exception propagates to the caller.
                CDtDefines.Logger.LogErrorException(outOfMemoryException);
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(outOfMemoryException, 
                    "MG_FLV_0253",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("021"));
                return DtResultLoopType.Break;
            }
            finally
            {
                // The finally block logs the item's result on every exit path, including the early
                // returns above.
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Result = {0}", io_resultData.Result);
            }
            
            // This point is reached only when the maker succeeded, or returned ERROR_INPUTFILE
            // whose first error was not a cancel, and the error list was empty, so the loop moves
            // on to the next item.
            return DtResultLoopType.Proceed;
        }
	}
}
