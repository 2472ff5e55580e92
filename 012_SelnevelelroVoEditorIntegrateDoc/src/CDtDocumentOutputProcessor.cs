/*
 * Provides the shared base for the output processors. It owns a CDtDocumentOutputFacade built from
 * the document model, a modal printing/cancel dialog and a fax send settings dialog. On Dispose it
 * releases the fax dialog and calls FinalizePrint on the facade. Its two event handlers run their
 * prompts on the owner window's dispatcher and write the decision back into the event arguments.
 * The cancel dialog field also acts as a signal: once it is set, the handlers stop asking the user
 * and stop the output from continuing. Derived classes must override confirmContinueOutput before
 * outputSettingEventHandler can prompt, and must set m_outputResult before cancelOutputProcess
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;

using Selnevel.iW.Common.Library.Log;

using Selnevel.elroVo.CommonUI.FaxSendDialog;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.Editor.Integrate.CommonUI;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Internal;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Editor.Integrate.DocumentOutput
{
    /// <summary>
    /// ドキュメント出力処理クラス
    /// </summary>
    internal abstract class CDtDocumentOutputProcessor : System.IDisposable
    {
        /// <summary>
        /// ログクラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtDocumentOutputProcessor";

        /// <summary>
        /// ドキュメント出力ファサード
        /// </summary>
        private CDtDocumentOutputFacade _documentOutputFacade;

        /// <summary>
        /// ドキュメント出力ファサード
        /// </summary>
        protected CDtDocumentOutputFacade DocumentOutputFacade {
            // Returns null after Dispose and when the object was made by the parameterless
            // constructor, which is why the cancel methods test it before calling Cancel.
            get { return _documentOutputFacade; }
        }

        /// <summary>
        /// デスクトップドキュメントモデル
        /// </summary>
        protected CDtDesktopDocumentModel m_desktopDocumentModel;

        /// <summary>
        /// ドキュメント出力結果
        /// </summary>
        protected CDtOutputResult m_outputResult;

        /// <summary>
        /// 印刷中かどうか
        /// </summary>
        protected bool m_isPrinting;

        /// <summary>
        /// ファックス先情報設定ファイルのデフォルトパス
        /// </summary>
        protected string m_defaultFaxAddressPath;

        /// <summary>
        /// ファックス先情報設定ファイル
        /// </summary>
        protected string m_faxAddressPath;

        /// <summary>
        /// メインウィンドウ
        /// </summary>
        protected Window m_mainWindow;

        /// <summary>
        /// 親ウィンドウ
        /// </summary>
        protected Window m_ownerWindow;

        /// <summary>
        /// 印刷キャンセルダイアログ
        /// </summary>
        protected Integrate.CommonUI.Dialog.CDtPrintingDialog m_cancelDialog;

        /// <summary>
        /// ファックス送信設定ダイアログ
        /// </summary>
        private CDtFaxSendSetDialog m_faxSendSetDialog;

        /// <summary>
        /// 廃棄しているかどうか
        /// </summary>
        private bool m_disposed;

        /// <summary>
        /// ファクス排出がかどうか
        /// </summary>
        protected bool m_isFaxDevice;

        #region コンストラクタ/デストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        protected CDtDocumentOutputProcessor()
            : base()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_mainWindow">メインウィンドウ</param>
        /// <param name="i_desktopDocumentModel">ドキュメントモデル</param>
        public CDtDocumentOutputProcessor(Window i_mainWindow, CDtDesktopDocumentModel i_desktopDocumentModel)
            : base()
        {
            try {
                CDtDefines.Logger.LogFunctionStart(@"CDtDocumentOutputProcessor.コンストラクタ",
                    @"Argument1 = {0} : Argument2 = {1}",
                    i_mainWindow, i_desktopDocumentModel);

                // Only the main window is stored here; m_ownerWindow stays null unless assigned.
                // While it is null, outputSettingEventHandler stops the output and
                // checkContinueEventHandler leaves the result unchanged.
                this.m_mainWindow = i_mainWindow;
                this.m_desktopDocumentModel = i_desktopDocumentModel;
                // Each processor gets its own facade built from the same model, and that facade's
                // FinalizePrint runs when the processor is disposed.
                this._documentOutputFacade = new CDtDocumentOutputFacade(i_desktopDocumentModel);
                this.m_outputResult = null;
                this.m_isPrinting = false;
                // Both fax paths start empty; while both are still empty, showFaxSendSetDialog
                // opens the plain fax dialog.
                this.m_defaultFaxAddressPath = string.Empty;
                this.m_faxAddressPath = string.Empty;
                this.m_cancelDialog = null;
                this.m_faxSendSetDialog = null;
                this.m_disposed = false;

            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(@"CDtDocumentOutputProcessor.コンストラクタ");
            }
        }
        #endregion

        #region IDisposableメンバ

        /// <summary>
        /// 廃棄処理(IDisposable)
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// 廃棄処理
        /// </summary>
        /// <param name="i_disposing">廃棄フラグ</param>
        protected virtual void Dispose(bool i_disposing)
        {
            try {
                CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentOutputProcessor.Dispose", @"Argument1 = {0}", i_disposing);

                // The flag makes repeated Dispose calls do nothing, so FinalizePrint runs at most
                // once per processor; with i_disposing false only the flag is set.
                if (!this.m_disposed) {
                    if (i_disposing) {
                        if (null != this.m_faxSendSetDialog) {
                            // Here the fax dialog is disposed without calling ShutDown, so unlike
                            // shutDownFaxSendSetDialog no deletion request is passed on this path.
                            this.m_faxSendSetDialog.Dispose();
                            this.m_faxSendSetDialog = null;
                        }
                        if (null != this._documentOutputFacade) {
                            this._documentOutputFacade.FinalizePrint();
                            this._documentOutputFacade = null;
                        }
                    }

                    this.m_disposed = true;
                }

            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentOutputProcessor.Dispose");
            }
        }

        #region Objectメンバー

        /// <summary>
        /// 文字列への変換
        /// </summary>
        /// <returns>String</returns>
        public override string ToString()
        {
            StringBuilder result = new StringBuilder();
            return result.ToString();
        }
        #endregion

        /// <summary>
        /// ドキュメント出力イベントハンドラー
        /// </summary>
        /// <param name="i_sender">送信元オブジェクト</param>
        /// <param name="io_outputSettingEventArgs">ドキュメント出力設定イベントデータ</param>
        protected void outputSettingEventHandler(object i_sender, CDtOutputSettingEventArgs io_outputSettingEventArgs)
        {
            try {
                CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentOutputProcessor.outputSettingEventHandler",
                    @"Argument1 = {0} : Argument2 = {1}", i_sender, io_outputSettingEventArgs);

                // Output continues only if there is an owner window to prompt from and no cancel
                // dialog has been created; otherwise Continue is forced to false without asking.
                if (this.m_ownerWindow != null && null == this.m_cancelDialog) {
                    // Dispatcher.Invoke runs confirmContinueOutput synchronously on the window's
                    // thread, so the decision it writes into the event args is already in place
                    // when this handler returns.
                    m_ownerWindow.Dispatcher.Invoke(new Action<CDtOutputSettingEventArgs>(confirmContinueOutput), io_outputSettingEventArgs);
                }
                else {
                    io_outputSettingEventArgs.Continue = false;
                }
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentOutputProcessor.outputSettingEventHandler",
                    @"Result1 = {0}", io_outputSettingEventArgs);
            }
        }

        /// <summary>
        /// 出力継続確認処理
        /// </summary>
        /// <param name="io_outputSettingEventArgs">ドキュメント出力設定イベントデータ</param>
        protected virtual void confirmContinueOutput(CDtOutputSettingEventArgs io_outputSettingEventArgs)
        {
            // The base version always throws, so a subclass that wires up
            // outputSettingEventHandler with an owner window must override this, or the invoke
            // surfaces a NotSupportedException.
            throw new NotSupportedException("overrideして使用してください");
        }

        /// <summary>
        /// ドキュメント出力シート分離を含む実施確認イベントハンドラー
        /// </summary>
        /// <param name="i_sender">送信元オブジェクト</param>
        /// <param name="io_outputEventArgs">ドキュメント出力イベントデータ</param>
        protected virtual void checkContinueEventHandler(object i_sender, CDtOutputEventArgs io_outputEventArgs)
        {
            try {
                CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentOutputProcessor.checkContinueEventHandler",
                    @"Argument1 = {0} : Argument2 = {1}", i_sender, io_outputEventArgs);

                // The lambda receives this processor as i_output and runs on the UI thread through
                // the dispatcher; it returns No unless a message box is actually shown and
                // answered.
                Func<CDtDocumentOutputProcessor, DtMessageResult> showMessageFunc = ((i_output) =>
                {
                    DtMessageResult messageResult = DtMessageResult.No;

                    // Once a cancel dialog exists no question is asked, so a cancellation in
                    // progress cannot be turned back into success.
                    if (null == i_output.m_cancelDialog) {
                        // Four failure codes each map to their own message; any other code returns
                        // No and keeps its result. For example, Result FailMultiView shows the
                        // second message, and a Yes answer then turns the result into Success.
                        if (io_outputEventArgs.Result == DtOutputResultCode.FailMultiSheetDetachment) {
                            messageResult = CDtCommonMessageBox.ShowMessageBox(i_output.m_ownerWindow, "MG_ITE_0033");
                        }
                        else if (io_outputEventArgs.Result == DtOutputResultCode.FailMultiView) {
                            messageResult = CDtCommonMessageBox.ShowMessageBox(i_output.m_ownerWindow, "MG_ITE_0034");
                        }
                        else if (io_outputEventArgs.Result == DtOutputResultCode.FailMultiParallelView) {
                            messageResult = CDtCommonMessageBox.ShowMessageBox(i_output.m_ownerWindow, "MG_ITE_0044");
                        }
                        else if (io_outputEventArgs.Result == DtOutputResultCode.FailMultiOverlayView) {
                            messageResult = CDtCommonMessageBox.ShowMessageBox(i_output.m_ownerWindow, "MG_ITE_0045");
                        }
                    }

                    return messageResult;

                });

                if (null != this.m_ownerWindow) {
                    // Invoke returns the lambda's value as object, so it is cast back to
                    // DtMessageResult.
                    DtMessageResult messageResult = (DtMessageResult)m_ownerWindow.Dispatcher.Invoke(showMessageFunc, this);

                    // Only a Yes answer changes the args; a No answer, or no message at all,
                    // leaves the failure code for the caller to act on.
                    if (DtMessageResult.Yes == messageResult) {
                        io_outputEventArgs.Result = DtOutputResultCode.Success;
                    }
                }
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentOutputProcessor.checkContinueEventHandler",
                    @"Result1 = {0}", io_outputEventArgs);
            }
        }

        /// <summary>
        /// ファックス送信設定ダイアログ表示
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <param name="i_devMode">DEVMODE構造体へのポインター</param>
        /// <param name="io_jobName">ジョブ名</param>
        /// <returns>結果</returns>
        protected bool showFaxSendSetDialog(string i_printerName, IntPtr i_devMode, ref string io_jobName)
        {
            bool result = false;
            try {
                CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentOutputProcessor.showFaxSendSetDialog",
                       @"Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_printerName, i_devMode, io_jobName);

                // The default path has priority: when it is set, m_faxAddressPath is ignored, and
                // the addresses read from the default file are copied into a list for the dialog.
                if (!string.IsNullOrEmpty(m_defaultFaxAddressPath)) {
                    //ファックス送信先構造情報設定ファイルを検索
                    IEnumerable<CDtFaxAddress> faxAddresses = CDtFaxAddressFile.ReadFile(m_defaultFaxAddressPath);
                    //ファックス送信先構造情報をもとにダイアログを作成
                    m_faxSendSetDialog = new CDtFaxSendSetDialog(i_printerName, i_devMode, true, new List<CDtFaxAddress>(faxAddresses));
                    m_faxSendSetDialog.IgnoreDocumentNameMatching();
                }
                else if (string.IsNullOrEmpty(m_faxAddressPath)) {
                    //通常の送信画面へ,スプールデータの作成
                    m_faxSendSetDialog = new CDtFaxSendSetDialog(i_printerName, i_devMode);
                }
                else {
                    //指定された送信先ファイルを読み込んだ設定画面へ,スプールデータの作成
                    m_faxSendSetDialog = new CDtFaxSendSetDialog(i_printerName, i_devMode, m_faxAddressPath);
                }
                // The dialog is owned by m_ownerWindow, not by the main window that the cancel
                // dialog uses.
                m_faxSendSetDialog.Owner = this.m_ownerWindow;

                // The job name goes in before the dialog is shown and is read back only on a true
                // result, so a cancelled dialog leaves io_jobName as it was passed.
                m_faxSendSetDialog.JobName = io_jobName;//<<RQ2492対応 ジョブ名をダイアログに引き渡す
                m_faxSendSetDialog.ShowDialog();
                // DialogResult is a nullable bool, so both false and null count as failure here.
                if (m_faxSendSetDialog.DialogResult == true) {
                    CDtDefines.Logger.LogPerformance("#MeasuringPoint_StartEditorFax");
                    io_jobName = m_faxSendSetDialog.JobName; //<<RQ2602 ジョブ名を持ち帰る
                    result = true;
                }


            }
            finally {
                // On cancel or on an exception, result is still false, so the dialog is shut down
                // with a request to delete its send data. On success the dialog stays in
                // m_faxSendSetDialog until a later shutDownFaxSendSetDialog or Dispose call.
                if (!result) {
                    shutDownFaxSendSetDialog(true);
                }

                CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentOutputProcessor.showFaxSendSetDialog", @"Return = {0}", io_jobName);
            }
            return result;

        }

        /// <summary>
        /// ファックス送信設定ダイアログシャットダウン
        /// </summary>
        /// <param name="i_isDeleteFaxSendData">送信中のFax送信データの廃棄依頼</param>
        protected void shutDownFaxSendSetDialog(bool i_isDeleteFaxSendData)
        {
            try {
                CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentOutputProcessor.shutDownFaxSendSetDialog", @"Argument1 = {0}", i_isDeleteFaxSendData);

                // The null check lets this run even when no dialog was created, for instance if
                // reading the fax address file threw before construction.
                if (null != this.m_faxSendSetDialog) {
                    // ShutDown receives the delete flag before the dialog is disposed.
                    this.m_faxSendSetDialog.ShutDown(i_isDeleteFaxSendData);
                    this.m_faxSendSetDialog.Dispose();
                }
            }
            finally {
                // この関数はShow前に失敗してもおちないようにしているので、安全のためにnull代入
                this.m_faxSendSetDialog = null;
                CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentOutputProcessor.shutDownFaxSendSetDialog");
            }
        }
        /// <summary>
        /// 印刷キャンセルダイアログ表示
        /// </summary>
        /// <param name="i_isFaxDevice">ファクス排出かどうか</param>
        protected void showCancelDialog(bool i_isFaxDevice)
        {
            try {
                CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentOutputProcessor.showCancelDialog"
                    , @"Argument1 = {0}", i_isFaxDevice);
                // The field is assigned before ShowDialog, so while the modal dialog is up the
                // event handlers already see a cancel dialog and stop prompting.
                this.m_cancelDialog = new Integrate.CommonUI.Dialog.CDtPrintingDialog();
                if (null != m_mainWindow) {
                    // Without a main window the dialog is shown with no owner.
                    this.m_cancelDialog.Owner = m_mainWindow;
                }
                this.m_cancelDialog.ChangeMode(Integrate.CommonUI.Dialog.CDtPrintingDialog.DtDisplayMode.Outputting, i_isFaxDevice);
                // ShowDialog does not return until the dialog is closed, for example by
                // closeCancelDialog.
                this.m_cancelDialog.ShowDialog();
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentOutputProcessor.showCancelDialog");
            }
        }

        /// <summary>
        /// 印刷キャンセルダイアログクローズ
        /// </summary>
        protected void closeCancelDialog()
        {
            try {
                CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentOutputProcessor.closeCancelDialog");
                if (null != this.m_cancelDialog) {
                    // DialogResult is set to false before Close, and the field is then cleared so
                    // later handler calls no longer see a cancellation in progress.
                    this.m_cancelDialog.DialogResult = false;
                    this.m_cancelDialog.Close();
                    this.m_cancelDialog = null;
                }
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentOutputProcessor.closeCancelDialog");
            }
        }

        /// <summary>
        /// ドキュメント出力処理の中断指示
        /// </summary>
        /// <param name="i_isFaxDevice">ファクス排出かどうか</param>
        protected void cancelOutputProcess(bool i_isFaxDevice)
        {
            try {
                CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentOutputProcessor.cancelOutputProcess"
                    , @"Argument1 = {0}", i_isFaxDevice);
                if (null != this.DocumentOutputFacade) {
                    // Cancel is requested on the facade first, then the modal dialog blocks until
                    // it is closed; only after that is the result checked for a message.
                    this.DocumentOutputFacade.Cancel();
                    showCancelDialog(i_isFaxDevice);

                    // m_outputResult must be non-null by now, because the constructor sets it to
                    // null and it is read here without a check. Under the base rule, a
                    // FailMultiSheetDetachment result shows a message whose ID depends on the fax
                    // flag, and any other result shows none.
                    if (isShowCancelMessage(this.m_outputResult.Result)) {
                        string messageID = (!i_isFaxDevice) ? "MG_ITE_0030" : "MG_ITE_0039";
                        CDtCommonMessageBox.ShowMessageBox(this.m_mainWindow, messageID, string.Empty);
                    }
                }
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentOutputProcessor.cancelOutputProcess");
            }
        }

        /// <summary>
        /// キャンセルメッセージ表示判定
        /// </summary>
        /// <param name="i_result">結果</param>
        /// <returns>表示するか</returns>
        protected virtual bool isShowCancelMessage(DtOutputResultCode i_result)
        {
            bool result = false;
            try {
                CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentOutputProcessor.isShowCancelMessage"
                    , @"Argument1 = {0}", i_result);

                // Subclasses can widen this rule; the base version shows the cancel message only
                // for the sheet-detachment failure.
                result = DtOutputResultCode.FailMultiSheetDetachment == i_result;
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentOutputProcessor.isShowCancelMessage"
                    , @"Return = {0}", result);
            }

            return result;
        }
        /// <summary>
        /// 印刷キャンセルダイアログ表示(SilentPrint)
        /// </summary>
        /// <remarks>refs #9033</remarks>
        protected void cancelOutputProcessForSilentPrint()
        {
            try {
                CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentOutputProcessor.cancelOutputProcessForSilentPrint");
                // RQ0481 575<<
                if (null != this.DocumentOutputFacade) {
                    // Same order as cancelOutputProcess, facade cancel then modal dialog, but no
                    // message is shown once the dialog closes.
                    this.DocumentOutputFacade.Cancel();
                    this.m_cancelDialog = new Integrate.CommonUI.Dialog.CDtPrintingDialog();
                    if (null != m_mainWindow) {
                        this.m_cancelDialog.Owner = m_mainWindow;
                    }
                    this.m_cancelDialog.ChangeMode(Integrate.CommonUI.Dialog.CDtPrintingDialog.DtDisplayMode.Outputting, false);//ファックス排出は印刷処理開始時に中止
                    this.m_cancelDialog.ShowDialog();
                }
                // RQ0481 575>>
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentOutputProcessor.cancelOutputProcessForSilentPrint");
            }
        }
        /// <summary>
        /// メモリ開放
        /// </summary>
        /// <param name="i_outputArgs">出力結果</param>
        /// <param name="i_outputResult">ファサードから戻された出力結果</param>
        /// <remarks>refs #9033</remarks>
        protected static void checkOutOfMemory(CDtOutputArgs i_outputArgs, CDtOutputResult i_outputResult)
        {
            try {
                CDtDefines.Logger.LogLocalFunctionStart("CDtDocumentOutputProcessor.checkOutOfMemory",
                    @"Argument1 = {0} : Argument2 = {1}", i_outputArgs, i_outputResult);

                // RQ0481 430<<
                if (null != i_outputArgs && CDtDocumentOutputProcessor.DtBackgroundWorkerResult.Fail == i_outputArgs.Result) {
                    if (null != i_outputResult && i_outputResult.Result == DtOutputResultCode.OutOfMemory) {
                        // The worker result is reset to None before throwing. For example, args
                        // Result Fail with facade result OutOfMemory becomes None and an
                        // OutOfMemoryException is raised, while Fail with any other facade code
                        // stays Fail.
                        i_outputArgs.Result = CDtDocumentOutputProcessor.DtBackgroundWorkerResult.None;
                        throw new OutOfMemoryException("CDtDocumentOutputProcessor.checkOutOfMemory");
                    }
                }
                // RQ0481 430>>
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtDocumentOutputProcessor.checkOutOfMemory");
            }
        }

        /// <summary>
        /// ドキュメント出力引数
        /// </summary>
        protected class CDtOutputArgs
        {
            /// <summary>
            /// コンストラクタ
            /// </summary>
            public CDtOutputArgs() { }

            /// <summary>
            /// 出力結果
            /// </summary>
            public DtBackgroundWorkerResult Result { get; set; }

            /// <summary>
            /// 印刷範囲
            /// </summary>
            public CDtOutputRange PrintRange { get; set; }

            /// <summary>
            /// 部数
            /// </summary>
            public short Copies { get; set; }

            /// <summary>
            /// Variable原稿の原稿ページレコードインデックスリスト
            /// </summary>
            public IList<int> VariableRecordIndexList { get; set; }

            /// <summary>
            /// 印刷オプション
            /// </summary>
            public CDtPrintOption PrintOption { get; set; }
        }

        /// <summary>
        /// バックグラウンドワーカー結果
        /// </summary>
        protected enum DtBackgroundWorkerResult
        {
            /// <summary>
            /// None is the enum's zero value, so a newly created CDtOutputArgs reports None until a
            /// worker sets Success or Fail.
            /// </summary>
            None,
            Success,     // 成功
            Fail,        // 失敗
        }
    }
}
