/*
 * Converts the selected items into one .docx file on a background worker while a modal progress
 * dialog is shown. The constructor stores the OOXML settings and builds that dialog, handing it
 * the cancel handler, the worker and the cancellation token source. Execute attaches the progress,
 * completion and work handlers, then starts the worker and opens the dialog. ControlPdf,
 * overriding the PDF base class, gets the output path and source images, copies the OOXML settings
 * into a Word build request and calls CDtFileMaker.MakeWord. It then maps the build result and any
 * per-file input errors onto the shared result data and a loop-control value.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Security.Permissions;
using System.Windows;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.DocumentModel.Common.Import;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.CommonUI.SettingDialog;

#endregion

namespace Selnevel.elroVo.Browser.Command.Output
{
    /// <summary>
    /// A command class of Word conversion.
    /// </summary>
    [CLSCompliant(false)]
    public class CDtWordConvertCommand : CDtPdfConvertCommand
    {
        #region [ Fields ]
        // OOXml設定情報
        private CDtOOXmlSettingsData m_ooXmlSettingsData;
        #endregion

        #region [ Properties ]

        /// <summary>
        /// The reserved file type.
        /// </summary>
        protected override DtReservedType ReservedFileType
        {
            // Reports office files as the reserved file type, in place of the type the PDF base
            // class uses.
            get { return DtReservedType.OfficeFile; }
        }

        /// <summary>
        /// Gets the convert extension.
        /// </summary>
        protected override string ConvertExtension
        {
            // Output files are given the Word OOXML extension, so a target named from "scan"
            // becomes "scan.docx".
            get { return ".docx"; }
        }

        #endregion

        #region [ Constructor ]

        /// <summary>
        /// Initializes a new instance of the CDtWordConvertCommand class.
        /// </summary>
        /// ------------------------------------------------------------------------
        /// <param name="i_logicViewModel">Logicのインスタンス。</param>
        /// <param name="i_commandParameter">コマンドのパラメータ。</param>
        /// <param name="i_parentNavigationTreeItem">選択したフォルダ。</param>
        /// <param name="i_targetViewItemInfoList">選択したアイテム。</param>
        /// <param name="i_OOXmlSettingsData">OOXml設定情報。</param>
        public CDtWordConvertCommand(
            CDtLogicViewModel i_logicViewModel,
            CDtCommandParameter i_commandParameter,
            CDtTreeItemViewModel i_parentNavigationTreeItem,
            IList<IDtViewItemInfo> i_targetViewItemInfoList,
            CDtOOXmlSettingsData i_OOXmlSettingsData)
            : base(i_logicViewModel, i_commandParameter, i_parentNavigationTreeItem)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName());

                #region Validation

                // The validation helper only runs when the argument is null, so a settings object
                // that is present is never replaced.
                if (i_OOXmlSettingsData == null)
                {
                    i_OOXmlSettingsData = CDtBrowserUtility.ValidateArgument<CDtOOXmlSettingsData>(i_OOXmlSettingsData, "i_OOXmlSettingsData");
                }

                #endregion

                // The base constructor here takes no item list, so the selected items are stored
                // through this call instead.
                SetTargetViewItemInfoList(i_targetViewItemInfoList);

                // Kept for ControlPdf, which copies color, resolution, OCR language and layout
                // options from it into every Word build request.
                this.m_ooXmlSettingsData = i_OOXmlSettingsData;

                // Every selected item goes into one output document; ControlPdf writes only to the
                // first entry of TargetFilePathList.
                this.ConvertType = DtPdfConvertType.AllDocumentToOnePdf;

                // ダイアログ作成
                // Word変換ダイアログ
                var args = new object[]
                {
                    null,		// Event argument.
                    null,	// Event source object.
                    new RoutedEventHandler(this.CopyDialogCancelButtonClickEventHandler),	// CANCELEvent handler.
                    this.Worker,    // Worker.
                    CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0046_0006"),  // キャンセル確認メッセージ
                    this.CancellationTokenSource  // キャンセル操作。
                };

                // The dialog title comes from a localized resource, and the dialog is owned by the
                // browser's owner window.
                var dialogData = new CDtDialogData(this.OwnerWindowInfo.OwnerWindow, CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0046_0002"), null, args);

                // The dialog is created here but not shown; Execute opens it only after the worker
                // has started.
                this.ProgressDialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtProgressDialog), dialogData);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }
        #endregion

        #region [ Methods ]

        /// <summary>
        /// This method is called when this CDtWordConvertCommand is executed.
        /// </summary>
        /// ------------------------------------------------------------------------
        public override void Execute()
        {
            try
            {
                CDtDefines.Logger.LogPerformanceStart("WordConvertCommand");
                // The performance timer started above has no matching end call in this method.
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName());

                // 各イベントハンドラ登録。
                base.Worker.ProgressChanged += this.ProgressChangedEventHandler;
                // All three handlers must be attached before RunWorkerAsync, or early progress or
                // completion events would be missed.
                base.Worker.RunWorkerCompleted += this.CompletedEventHandler;
                // The DoWork handler comes from the PDF base command, and the per-item work it
                // reaches is overridden below by ControlPdf.
                base.Worker.DoWork += this.DoControlPdfWorkEventHandler;

                // バックグラウンドワーカー開始。
                base.Worker.RunWorkerAsync();

                // プログレスダイアログを開く
                this.ProgressDialog.ShowDialog();
            }
            finally
            {
                // ShowDialog above is modal, so this end-of-function log is written only after the
                // progress dialog closes.
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// This method is called when one working folder PDF is controlled.
        /// </summary>
        /// ------------------------------------------------------------------------
        /// <param name="i_viewItemInfo">Information of the view item of work.</param>
        /// <param name="io_resultData">[In/Out] Information of the result.</param>
        /// <returns>Result of executed process.</returns>
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        protected override DtResultLoopType ControlPdf(IDtViewItemInfo i_viewItemInfo, CDtResultData io_resultData)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName());

                #region[ Validation ]

                // The validation helper is only called when the argument is null, so a valid
                // argument passes through unchanged.
                if (i_viewItemInfo == null)
                {
                    i_viewItemInfo = CDtBrowserUtility.ValidateArgument<IDtViewItemInfo>(i_viewItemInfo, "i_viewItemInfo");
                }

                if (io_resultData == null)
                {
                    io_resultData = CDtBrowserUtility.ValidateArgument<CDtResultData>(io_resultData, "io_resultData");
                }

                #endregion

                // キャンセル中なら抜けます。
                if (this.Worker.CancellationPending)
                {
                    // Two cancel sources are checked: the worker's pending flag, then the token
                    // source, which may be null.
                    io_resultData.Result = DtResultType.Cancel;
                    return DtResultLoopType.Break;
                }

                if (this.CancellationTokenSource != null && this.CancellationTokenSource.IsCancellationRequested)
                {
                    // キャンセルされたので、抜けます。
                    io_resultData.Result = DtResultType.Cancel;
                    return DtResultLoopType.Break;
                }

                // 出力先のフォルダを取得します。
                var pathResult = this.GetTargetFilePath(i_viewItemInfo, io_resultData);

                // OKでない場合は処理を進めません。
                if (!pathResult.Equals(DtResultLoopType.Proceed))
                {
                    // Any result other than Proceed from the path lookup is passed on unchanged.
                    // The result data has already been filled in by GetTargetFilePath.
                    return pathResult;
                }

                // 入力する画像データのパスを取得します。
                var sourceFilePathList = this.GetSourceFileList();

                // 試験用のログを追加します。
                CDtDefines.Logger.LogComment(
                    15u,
                    "CDtFileMaker:MakeWord {0} SourceCount={1} at {2}",
                    this.TargetFilePathList[0],
                    sourceFilePathList.Length,
                    this.GetType().Name + "." + CIwLogger.GetMethodName());
                // Held in a local variable so it can be passed to the settings constructor as the
                // maker's progress callback.
                EventHandler<CDtProgressChangedArgs> ProgressDialogProgressChanged = this.ProgressDialogProgressChangedEventHandler;

                // The timeout event argument is null, so no handler runs when the maker times out.
                CDtMakeWordSettings makeWordSetting = new CDtMakeWordSettings(
                    this.TargetFilePathList[0], // 出力先パス。
                    sourceFilePathList, // 入力する画像データ
                    CDtLogicViewModelUtility.GetReduceLargePaperSize(),     // リデュースするか
                    null,           // タイムアウト時のイベント
                    ProgressDialogProgressChanged,  // 進捗状況イベント
                    this.CancellationTokenSource.Token  // キャンセル用
                );

                makeWordSetting.ColorMode = m_ooXmlSettingsData.Color;
                makeWordSetting.Resolution = m_ooXmlSettingsData.Resolution;

                // The settings accept a list of languages, but only the one language selected in
                // the OOXML settings is passed.
                List<DtOCRLanguage> ocrL = new List<DtOCRLanguage>() { m_ooXmlSettingsData.SelectedOCRLanguage };
                makeWordSetting.SetOCRLanguage(ocrL);
                makeWordSetting.OrientaionCorrection = m_ooXmlSettingsData.IsOrientationCorrection;
                makeWordSetting.SkewCorrection = m_ooXmlSettingsData.IsSkewCorrection;

                makeWordSetting.IsUseColumns = m_ooXmlSettingsData.IsUseColumnsInsteadFrame;
                makeWordSetting.IsUseBackgroundImage = m_ooXmlSettingsData.IsAddImageAsPageBackground;

                CDtDefines.Logger.LogPerformanceStart("MakeWord");
                CDtMakeWordResult makeWordResult = CDtFileMaker.MakeWord(makeWordSetting);
                CDtDefines.Logger.LogPerformanceEnd("MakeWord");
                var errorInputFiles = makeWordResult.ErrorInputFiles;
                // MakeWord returns both an overall result and a list of input files that failed;
                // both are checked below.
                if (DtMakeFileResult.Success.Equals(makeWordResult.MakeResult))
                {
                    if (this.ProgressDialog is CDtProgressDialog)
                    {
                        // The dialog message is changed through the view model's Agent rather than
                        // directly from this worker method.
                        this.LogicViewModel.Agent.Invoke(new UpdateDialogOperationMessageDelegate(this.UpdateDialogOperationMessage));
                    }
                }
                else if (DtMakeFileResult.ERROR_INPUTFILE.Equals(makeWordResult.MakeResult))
                {
                    // With ERROR_INPUTFILE, only the first error is inspected; when it is
                    // ERROR_FILE_NOT_FOUND the run counts as a cancel, otherwise control falls
                    // through to the per-file error handling below.
                    if (errorInputFiles.Count > 0)
                    {
                        if (errorInputFiles[0].Result.Equals(DtImportResult.ERROR_FILE_NOT_FOUND))
                        {
                            // キャンセルされたので、抜けます。
                            io_resultData.Result = DtResultType.Cancel;
                            return DtResultLoopType.Break;
                        }
                    }
                    else
                    {
                        // 出力対象のファイルが１枚もないので、エラーとします。
                        io_resultData.Result = DtResultType.Failure;
                        // ERROR_INPUTFILE with an empty error list means no file could be written,
                        // so it is reported with message MG_FLV_0323 and error code 021.
                        io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                            null,
                            "MG_FLV_0323",
                            CDtBrowserErrorCodeManager.Instance.GetProperty("021"));
                        return DtResultLoopType.Break;
                    }
                }
                else if (DtMakeFileResult.Cancel.Equals(makeWordResult.MakeResult))
                {
                    // キャンセルされたので、抜けます。
                    io_resultData.Result = DtResultType.Cancel;
                    // A cancel reported by the maker stops the loop in the same way as the two
                    // cancel checks at the top.
                    return DtResultLoopType.Break;
                }
                else
                {
                    // Word生成処理に失敗したので、エラーとします。
                    io_resultData.Result = DtResultType.Failure;
                    // Any other maker result counts as a general failure, using message
                    // MG_FLV_0019 and error code 001.
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                        null,
                        "MG_FLV_0019",
                        CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
                    return DtResultLoopType.Break;
                }

                // This block also runs after a successful build when some input files failed, not
                // only after ERROR_INPUTFILE.
                if (errorInputFiles.Count > 0)
                {
                    // メッセージボックス表示をデリゲート。
                    var showMessageBox = new ShowMessageBoxDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox);

                    // エラー状況のチェック。
                    if (!CheckConvertError(errorInputFiles, showMessageBox))
                    {
                        // キャンセルされた。
                        return DtResultLoopType.Proceed;
                    }

                    // エラーのあった時に処理したページ数が、エラー情報ダイアログで表示される。
                    CDtOutputCommandUtility.ShowConvertErrorDialog(
                        this.LogicViewModel,
                        (Window)this.ProgressDialog,
                        errorInputFiles,
                        DtConvertErrorType.ConvertError);

                    // 読み込み対象のファイルでエラーが発生した場合は、デリートしてループを抜けます。
                    if (File.Exists(this.TargetFilePathList[0]))
                    {
                        try
                        {
                            // The output built from a partly failed input set is deleted, so no
                            // incomplete .docx is left behind.
                            File.Delete(this.TargetFilePathList[0]);
                        }
                        catch (IOException e)
                        {
                            // Delete failures are only logged; the method still returns Skip, and
                            // the error dialog has already been shown.
                            CDtDefines.Logger.LogErrorException(e);
                        }
                        catch (NotSupportedException e)
                        {
                            CDtDefines.Logger.LogErrorException(e);
                        }
                        catch (UnauthorizedAccessException e)
                        {
                            CDtDefines.Logger.LogErrorException(e);
                        }
                    }

                    // キャンセルされたので終了します
                    return DtResultLoopType.Skip;
                }
            }
            catch (OutOfMemoryException e)
            {
                // Running out of memory during the build is the only exception caught here; it is
                // logged and turned into a failure result that stops the loop.
                CDtDefines.Logger.LogErrorException(e);

                // エラー処理
                io_resultData.Result = DtResultType.Failure;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                    e,
                    "MG_FLV_0253",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
                return DtResultLoopType.Break;
            }
            finally
            {
                // The final result is logged on every exit path, including cancels, skips and the
                // memory failure.
                CDtDefines.Logger.LogLocalFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(),
                    "Result = {0}",
                    io_resultData.Result);
            }

            //// 無事に最後まで終了したので、続行してよい。
            return DtResultLoopType.Proceed;
        }

        /// <summary>
        /// This method is called when the control dialog is updated.
        /// </summary>
        protected override void UpdateDialogOperationMessage()
        {
            // The cast yields null for any other dialog type, so the message and progress update
            // are then skipped.
            var dialog = this.ProgressDialog as CDtProgressDialog;

            if (dialog != null)
            {
                // “変換しています”
                dialog.OperationMessage = CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0046_0008");

                // ダイアログ更新。
                this.Worker.ReportProgress(100, Path.GetFileName(this.TargetFilePathList[0]));
            }
        }

        /// <summary>
        /// 進捗状態をプログレスダイアログに通知してプログレス バーを更新します。
        /// </summary>
        /// <param name="i_args">進捗状況イベント引数。</param>
        protected override void UpdateDialogProgressBar(CDtProgressChangedArgs i_args)
        {
            if (i_args != null)
            {
                // A fatal error from the maker opens a message box with message MG_FLV_0378 and
                // error code 001 instead of updating the bar.
                if (DtProgressChangedReason.FatalError.Equals(i_args.Reason))
                {
                    // 致命的なエラーが発生したメッセージを表示
                    if (
                            CDtBrowserMessageBoxHelper.ShowMessageBox(
                                this.OwnerWindowInfo.OwnerWindow,
                                CDtMessageDataCommon.CreateBrowserMessageData(
                                    null,
                                    "MG_FLV_0378",
                                    CDtBrowserErrorCodeManager.Instance.GetProperty("001"))).MessageResult
                        == DtMessageResult.Cancel)
                    {
                        // 「Cancel」の場合は、 キャンセル処理
                        i_args.IsCancel = true;
                    }
                }
                else
                {
                    var dialog = this.ProgressDialog as CDtProgressDialog;

                    if (dialog != null)
                    {
                        // Progress 0 marks the start of conversion: the progress bar is made
                        // visible and the message changes to the converting text.
                        if (i_args.Progress == 0)
                        {
                            // プログレスバーを操作可能とする。
                            dialog.ProgressBar.Visibility = Visibility.Visible;

                            // 「”変換中です”」とメッセージ表示を更新する。
                            dialog.OperationMessage = CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0046_0007");
                        }
                        else if (
                            i_args.Progress > 0
                            && i_args.Progress <= 100)
                        {
                            // “変換処理”のプログレス状況を表示する。
                            dialog.ProgressBar.Value = i_args.Progress;
                        }
                    }
                }
            }
        }

        #endregion
    }
}
