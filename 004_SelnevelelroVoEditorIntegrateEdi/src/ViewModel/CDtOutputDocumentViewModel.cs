/*
 * Holds the printer and output state of a document view model that performs output on its own, and
 * relays printer work to a desktop document model on that model's task scheduler. The constructor
 * takes the model, the save manager, the closed-printer information and an update callback.
 * PreparePrinter then checks the document's stored printer once and gathers warning flags, which
 * are shown at once or held until AllowShowPreparePrinterResultMessage is called.
 * CheckDeviceChange pushes printer-list updates into the bindable properties. The change-printer
 * command confirms a combo-box selection with the user before applying it to the model. Dispose
 * detaches the model and clears the notify-command list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.SystemSettings;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Exceptions;
using Selnevel.elroVo.Editor.Integrate.Editor.View;
using Selnevel.elroVo.Editor.Integrate.DocumentOutput;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
    /// <summary>
    /// Documentクラス・PDFDocument等の、CDtDocumentModelViewModelを継承していない
    /// 単体でOutput操作を行うことが可能なViewModelクラスの
    /// 共通な要素・処理を持つ抽象クラス
    /// </summary>
    public abstract class CDtOutputDocumentViewModel : CDtPropertyChanedEventControlledViewModel, IDisposable
    {
        #region 変数
        /// <summary>
        /// Prefix for every log entry written here, joined with the current method name.
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtOutputDocumentViewModel";

        /// <summary>
        /// Invoked with the editor ID when the printer list has to be refreshed: on request, after
        /// an invalid-printer error in PreparePrinter, and after one in the change-printer command.
        /// Every call site checks it for null first.
        /// </summary>
        private RequestUpdatePrintersCallback m_requestUpdatePrintersCallback;

        /// <summary>
        /// プリンタリスト
        /// </summary>
        private ObservableCollection<string> _printers;

        /// <summary>
        /// プリンタ名
        /// </summary>
        private string _printerName;

        /// <summary>
        /// 印刷種別
        /// </summary>
        private DtPrintKind _printKind;

        /// <summary>
        /// 印刷面数
        /// </summary>
        private int _printCopy = 1;

        /// <summary>
        /// 印刷面数 (Maximum)
        /// </summary>
        private int _maxPrintCopy = 1;

        /// <summary>
        /// パッケージ情報用の印刷禁止情報
        /// </summary>
        private CDtClosedPrinterInformation m_closedPrinterInformation;

        #endregion

        /// <summary>
        /// DtUtility
        /// </summary>
        private CDtUtility m_utility;

        /// <summary>
        /// DocumentModand
        /// </summary>
        private CDtDesktopDocumentModel _documentModel;

        /// <summary>
        /// 上書き保存を管理するクラス
        /// </summary>
        private CDtSaveManager _saveManager;

        /// <summary>
        /// Created lazily by NotifyDocumentChangeCommandList; Dispose clears it only if it was ever
        /// created.
        /// </summary>
        private IList<ICommand> _notifyDocumentChangeCommandList = null;

        /// <summary>
        /// 準備結果メッセージの表示が許可されているかどうかを示すフラグ
        /// </summary>
        private bool m_AllowShowPreaprePrinterMessage = false;
        /// <summary>
        /// Warning flags collected by PreparePrinter while showing messages is not yet allowed.
        /// AllowShowPreparePrinterResultMessage shows them once and resets this to None.
        /// </summary>
        private DtShowPreparePrinterMessage m_ShowPreparePrinterMessage = DtShowPreparePrinterMessage.None;

        /// <summary>
        /// プリンタの前処理が実行済みかどうか示すフラグ
        /// </summary>
        private bool m_calledPreparePrinter = false;

        /// <summary>
        /// 非表示モードで起動されているかを表します
        /// </summary>
        private readonly bool m_IsSilentLaunch;

        /// <summary>
        /// Set directly in the constructor so no change notification fires before the object is
        /// fully built.
        /// </summary>
        private bool _isCreateDocument = false;

        /// <summary>
        /// Setting a different instance raises a change notification. Dispose bypasses the setter
        /// and nulls the field directly, so no notification is raised then.
        /// </summary>
        [CLSCompliant(false)]
        public CDtDesktopDocumentModel DocumentModel
        {
            get { return _documentModel; }
            internal set
            {
                if (_documentModel != value)
                {
                    _documentModel = value;
                    NotifyPropertyChanged("DocumentModel");
                }
            }
        }

        /// <summary>
        /// Every printer-setting correction in PreparePrinter and changePrinterExecute goes through
        /// this manager's ModifiedExceptUndoRedo.
        /// </summary>
        protected CDtSaveManager SaveManager
        {
            get { return _saveManager; }
        }

        /// <summary>
        /// Lazily creates an empty list on first read, so callers never receive null.
        /// </summary>
        public IList<ICommand> NotifyDocumentChangeCommandList 
        {
            get
            {
                if (_notifyDocumentChangeCommandList == null)
                {
                    _notifyDocumentChangeCommandList = new List<ICommand>();
                }
                return _notifyDocumentChangeCommandList;
            }
        }

        /// <summary>
        /// While true, PreparePrinter skips the name, spooler and devmode checks for Iwb and Pdf
        /// documents; it still reports a missing printer queue and a conflict.
        /// </summary>
        internal bool IsCreateDocument
        {
            get
            {
                return _isCreateDocument;
            }
            set
            {
                if (_isCreateDocument != value)
                {
                    _isCreateDocument = value;
                    NotifyPropertyChanged("IsCreateDocument");
                }
            }
        }

        /// <summary>
        /// PDF設定画面Output ダイアログで使われている 出力するプリントのドロップダウンコンボボックスに表示されているリストを取得・設定します。
        /// </summary>
        public ObservableCollection<string> Printers
        {
            // Lazily created, so bindings always get a collection; CheckDeviceChange refills this
            // same instance instead of replacing it.
            get
            {
                if (_printers == null)
                {
                    _printers = new ObservableCollection<string>();
                }
                return _printers;
            }
            private set
            {
                // Equals compares by reference here, so assigning a different collection with the
                // same items still notifies.
                if (!Equals(_printers, value))
                {
                    _printers = value;
                    NotifyPropertyChanged("Printers");
                }
            }
        }

        /// <summary>
        /// PDF設定画面Output ダイアログで使われている 出力するプリントのドロップダウンコンボボックスで現在選択されている値を取得・設定します。
        /// </summary>
        public string PrinterName
        {
            get
            {
                return _printerName;
            }
            set
            {
                // Ordinal comparison; null and empty count as different values, so switching
                // between them notifies.
                if (!string.Equals(_printerName, value))
                {
                    _printerName = value;
                    NotifyPropertyChanged("PrinterName");
                }
            }
        }

        /// <summary>
        /// プリントを変更できるかどうかを取得・設定します。
        /// </summary>
        public bool CanSelectPrint { get; set; }

        /// <summary>
        /// PDF設定画面Output ダイアログで使われている印刷種類を取得・設定します。
        /// </summary>
        public DtPrintKind PrintKind
        {
            get { return _printKind; }
            set
            {
                // Only an actual change of value raises a notification.
                if (!Equals(_printKind, value))
                {
                    _printKind = value;
                    NotifyPropertyChanged("PrintKind");
                }
            }
        }

        /// <summary>
        /// PDF設定画面Output ダイアログで使われている印刷面数を取得・設定します。
        /// </summary>
        public int PrintCopy
        {
            get { return _printCopy; }
            set
            {
                // Only an actual change of value notifies and logs; the log entry reads the new
                // value back through the getter.
                if (!Equals(_printCopy, value))
                {
                    _printCopy = value;
                    NotifyPropertyChanged("PrintCopy");

                    CDtDefines.Logger.LogCommand(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "PrintCopy={0}", PrintCopy);
                }
            }
        }

        /// <summary>
        /// PDF設定画面Output ダイアログで使われている印刷面数の最大値を取得・設定します。
        /// </summary>
        public int MaxPrintCopy
        {
            get { return _maxPrintCopy; }
            set
            {
                // Set by CheckDeviceChange only when the event reports a printer change.
                if (!Equals(_maxPrintCopy, value))
                {
                    _maxPrintCopy = value;
                    NotifyPropertyChanged("MaxPrintCopy");
                }
            }
        }

        /// <summary>
        /// プリンタ変更コマンド
        /// </summary>
        private CDtIntegrateRelayCommand _changePrinterCommand;
        /// <summary>
        /// Lazily creates the relay command bound to changePrinterExecute and returns the same
        /// instance on every later read.
        /// </summary>
        public ICommand ChangePrinterCommand
        {
            get
            {
                if (_changePrinterCommand == null)
                {
                    _changePrinterCommand = new CDtIntegrateRelayCommand(changePrinterExecute, false);
                }
                return _changePrinterCommand;
            }
        }

        /// <summary>
        /// Backing field for IsOutputting; it starts false, so the constructor's assignment of
        /// false changes nothing.
        /// </summary>
        private bool _isOutputting;
        /// <summary>
        /// 作成処理中
        /// </summary>
        public bool IsOutputting
        {
            get { return _isOutputting; }
            internal set
            {
                // Start and End run only on a real transition, so setting true twice calls Start
                // once, and every End follows a Start.
                if (_isOutputting != value)
                {
                    _isOutputting = value;
                    NotifyPropertyChanged("IsOutputting");

                    if (_isOutputting)
                    {
                        DocumentModelAccessDisabled.Start();
                    }
                    else
                    {
                        DocumentModelAccessDisabled.End();
                    }
                }
            }
        }

        private CDtDocumentModelAccessDisabled _DocumentModelAccessDisabled;
        /// <summary>
        /// Lazily created on first use, either by the IsOutputting setter or by outside code.
        /// </summary>
        public CDtDocumentModelAccessDisabled DocumentModelAccessDisabled
        {
            get
            {
                if (_DocumentModelAccessDisabled == null)
                {
                    _DocumentModelAccessDisabled = new CDtDocumentModelAccessDisabled();
                }
                return _DocumentModelAccessDisabled;
            }
        }

        /// <summary>
        /// Assigned the documentoutputProgressChangedHandler method in the constructor, so output
        /// code reporting progress through it drives IsOutputting.
        /// </summary>
        public DocumentOutputProgressChangedHandler DocumentOutputProgressChangedHandler { get; private set; }

        /// <summary>
        /// Set true by the constructor; derived classes can set it false so that PreparePrinter
        /// does nothing.
        /// </summary>
        protected bool CanPreparePrinter { get; set; }

        /// <summary>
        /// Starts enabled; raises a change notification only when the value flips.
        /// </summary>
        private bool _isChangedPrinterEnable = true;
        /// <summary>
        /// プリンタ変更ボタン活性化状態を取得/設定します。
        /// </summary>
        public bool IsChangedPrinterEnable
        {
            get
            {
                return _isChangedPrinterEnable;
            }
            set
            {
                if (_isChangedPrinterEnable != value)
                {
                    _isChangedPrinterEnable = value;
                    NotifyPropertyChanged("IsChangedPrinterEnable");
                }
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtOutputDocumentViewModel() { }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_documentModel">DocumentModel</param>
        /// <param name="i_saveManager">SaveManager</param>
        /// <param name="i_printerInformation">印刷禁止情報</param>
        /// <param name="i_requestUpdatePrintersCallback">プリンタリスト更新依頼時のコールバック</param>
        /// <param name="i_utility">ユーティリティ</param>
        /// <param name="i_IsSilentLaunch">サイレントモードで起動中かどうか</param>
        internal CDtOutputDocumentViewModel(CDtDesktopDocumentModel i_documentModel, CDtSaveManager i_saveManager, CDtClosedPrinterInformation i_printerInformation, RequestUpdatePrintersCallback i_requestUpdatePrintersCallback, CDtUtility i_utility, bool i_IsSilentLaunch)
        {
            // i_printerInformation must not be null, since its PrinterName is read without a check
            // below.
            _isCreateDocument = false;

            IsOutputting = false;

            // Goes through the property, so a DocumentModel change notification is raised during
            // construction.
            DocumentModel = i_documentModel;
            _saveManager = i_saveManager;

            m_closedPrinterInformation = i_printerInformation;
            _printerName = i_printerInformation.PrinterName;
            m_requestUpdatePrintersCallback = i_requestUpdatePrintersCallback;
            m_utility = i_utility;
            m_IsSilentLaunch = i_IsSilentLaunch;

            // Exposes the progress handler so that output progress toggles IsOutputting and, with
            // it, model access.
            DocumentOutputProgressChangedHandler = documentoutputProgressChangedHandler;

            CanPreparePrinter = true;
        }


        /// <summary>
        /// 前処理に必要な処理を行います。
        /// </summary>
        public void PreparePrinter()
        {
            // Defaults used if the model task does not assign them: OK means no flags are set, and
            // None means no message is shown.
            DtPrinterConfirmResult printerConfirmResult = DtPrinterConfirmResult.OK;
            DtShowPreparePrinterMessage showPreparePrinterMessage = DtShowPreparePrinterMessage.None;
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
                CDtDefines.Logger.LogPerformanceStart("CDtDocumentViewModel.PreparePrinter()");

                // The flag is set before any work, so the check runs at most once per instance,
                // even if it throws or finds a conflict.
                if (CanPreparePrinter && !m_calledPreparePrinter)
                {
                    m_calledPreparePrinter = true;

                    // The whole check and its corrections run while holding the shared UI lock
                    // object.
                    lock (CDtDefines.GetUILockObject())
                    {
                        bool isConflict = false;
                        DtDocumentType documentType = DtDocumentType.None;
                        // The values assigned inside the task are read by the checks that follow.
                        CDtModelTaskFactory.RunNew(DocumentModel.TaskScheduler, () =>
                        {
                            isConflict = DocumentModel.PreparePrinter(m_closedPrinterInformation, out printerConfirmResult);
                            documentType = DocumentModel.DocumentType;
                        });

                        // A missing printer queue is reported for every document type and
                        // regardless of IsCreateDocument.
                        if (printerConfirmResult.HasFlag(DtPrinterConfirmResult.PrinterQueueNone))
                        {
                            _saveManager.ModifiedExceptUndoRedo();//印刷設定不正を解消
                            showPreparePrinterMessage |= DtShowPreparePrinterMessage.NotInstalledPrinters;
                        }

                        // The remaining flag checks apply only to Iwb and Pdf documents being
                        // opened, not created. Each flag that is found marks the document modified
                        // and adds its own message bit, so several bits can combine.
                        if (documentType == DtDocumentType.Iwb || documentType == DtDocumentType.Pdf)
                        {
                            if (!IsCreateDocument)
                            {
                                if (printerConfirmResult.HasFlag(DtPrinterConfirmResult.DifferenceName))
                                {
                                    _saveManager.ModifiedExceptUndoRedo();//印刷設定不正を解消
                                    showPreparePrinterMessage |= DtShowPreparePrinterMessage.NotFoundCurrentPrinter;
                                }

                                if (printerConfirmResult.HasFlag(DtPrinterConfirmResult.ToSpooler))
                                {
                                    _saveManager.ModifiedExceptUndoRedo();//印刷設定不正を解消
                                    showPreparePrinterMessage |= DtShowPreparePrinterMessage.ChangeToNonCcdPrinterFromCcdPrinter;
                                }

                                if (printerConfirmResult.HasFlag(DtPrinterConfirmResult.DevModeSandboxError))
                                {
                                    _saveManager.ModifiedExceptUndoRedo();//印刷設定不正を解消
                                    showPreparePrinterMessage |= DtShowPreparePrinterMessage.CanNotApplyDevmode;
                                }
                            }
                        }

                        // A conflict is reported only for Iwb documents, and only when the driver
                        // is PS. driverType starts as PS, so the message is also added if the task
                        // leaves it unchanged.
                        if (isConflict && documentType == DtDocumentType.Iwb)
                        {
                            _saveManager.ModifiedExceptUndoRedo();//印刷設定不正を解消
                            DtDeviceDriverType driverType = DtDeviceDriverType.PS;
                            CDtModelTaskFactory.RunNew(DocumentModel.TaskScheduler, () =>
                            {
                                if (documentType == DtDocumentType.Iwb)
                                {
                                    driverType = DocumentModel.GetDriverType();
                                }
                            });

                            if (driverType == DtDeviceDriverType.PS)
                            {
                                showPreparePrinterMessage |= DtShowPreparePrinterMessage.ConflictedDocumentOpen;
                            }
                        }
                    }

                    // In silent mode no messages are shown and none are held for later; the
                    // collected flags are discarded.
                    if (!m_IsSilentLaunch)
                    {
                        callShowPreparePrinterResultMessage(showPreparePrinterMessage);
                    }
                }
            }
            catch (CDtInvalidPrinterException)
            {
                // An invalid-printer error is not rethrown. The callback is asked to refresh the
                // printer list instead, and any flags already collected are not shown.
                if (m_requestUpdatePrintersCallback != null)
                {
                    m_requestUpdatePrintersCallback(m_utility.GetEditorID());
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                // Any other failure is logged and rethrown wrapped, with the original as the inner
                // exception.
                throw new CDtStatusInconsistentException("PreparePrinter Error", e);
            }
            finally
            {
                CDtDefines.Logger.LogPerformanceEnd("CDtDocumentViewModel.PreparePrinter()");
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }
        /// <summary>
        /// Each value is a distinct bit, so several results can be combined. For example,
        /// NotInstalledPrinters | CanNotApplyDevmode is 9, and callShowPreparePrinterResultMessage
        /// then shows both warnings in declaration order.
        /// </summary>
        [Flags]
        private enum DtShowPreparePrinterMessage
        {
            None = 0,
            NotInstalledPrinters = 1,
            NotFoundCurrentPrinter = 2,
            ChangeToNonCcdPrinterFromCcdPrinter = 4,
            CanNotApplyDevmode = 8,
            ConflictedDocumentOpen = 16,
        }

        /// <summary>
        /// プリンタデバイス変更を反映します
        /// </summary>
        /// <param name="i_eventArgs">プリンタデバイスの変更情報</param>
        /// <param name="i_maxPrintCopy">印刷面数の最大値</param>
        public void CheckDeviceChange(CDtChangeEventArgs i_eventArgs, int i_maxPrintCopy)
        {
            // Stays null unless the event supplies a printer list or a printer name, in which case
            // PrinterName is left as it was.
            string selectedPrinterName = null;

            if (i_eventArgs == null)
            {
                throw new ArgumentNullException("i_eventArgs");
            }

            if (i_eventArgs.Printers != null)
            {
                // The current selection is saved and cleared before the list is rebuilt, then
                // restored below. For example, with selection "A" and a new list [A, B], the list
                // is replaced and "A" is selected again, which raises two PrinterName
                // notifications.
                selectedPrinterName = PrinterName;
                PrinterName = null;
                Printers.Clear();
                foreach (string printer in i_eventArgs.Printers)
                {
                    Printers.Add(printer);
                }
            }

            // A name carried by the event overrides the saved selection. With selection "A" and
            // event name "B", the result is "B".
            if (!string.IsNullOrEmpty(i_eventArgs.PrinterName))
            {
                selectedPrinterName = i_eventArgs.PrinterName;
            }

            // An empty result never overwrites the selection. If a list arrived but no name is
            // known, PrinterName stays null.
            if (!string.IsNullOrEmpty(selectedPrinterName))
            {
                PrinterName = selectedPrinterName;
            }

            // Applied only when the event carries a value; CanSelectPrint has no change
            // notification.
            if (i_eventArgs.CanSelectPrint != null)
            {
                CanSelectPrint = (bool)i_eventArgs.CanSelectPrint;
            }

            // The maximum copy count comes from the caller and is applied only when the printer
            // itself changed.
            if (i_eventArgs.IsChangedPrinter)
            {
                MaxPrintCopy = i_maxPrintCopy;
            }

            // Fax takes precedence over the variable-print setting. If IsFax is not true and
            // CanVariablePrint is null, PrintKind keeps its previous value.
            if (i_eventArgs.IsFax == true)
            {
                PrintKind = DtPrintKind.Fax;
            }
            else if (i_eventArgs.CanVariablePrint != null)
            {
                if (i_eventArgs.CanVariablePrint == true)
                {
                    PrintKind = DtPrintKind.Variable;
                }
                else
                {
                    PrintKind = DtPrintKind.Normal;
                }
            }
        }

        /// <summary>
        /// プリンタ変更確認画面を表示します。
        /// </summary>
        public void RequestUpdatePrinters()
        {
            // Does nothing when no callback was given.
            if (m_requestUpdatePrintersCallback != null)
            {
                m_requestUpdatePrintersCallback(m_utility.GetEditorID());
            }
        }

        /// <summary>
        /// Meassage呼び出しを許可します。
        /// </summary>
        internal void AllowShowPreparePrinterResultMessage()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
                // The flag is set before any pending flags are shown, so messages from later
                // PreparePrinter calls appear at once instead of being held.
                m_AllowShowPreaprePrinterMessage = true;
                if (m_ShowPreparePrinterMessage != DtShowPreparePrinterMessage.None)
                {
                    callShowPreparePrinterResultMessage(m_ShowPreparePrinterMessage);
                    m_ShowPreparePrinterMessage = DtShowPreparePrinterMessage.None;

                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// キャッシュファイルの有効性チェック
        /// </summary>
        /// <returns>キャッシュファイルの有効の場合 true</returns>
        internal bool IsValidCache()
        {
            // Overwritten by the callback that the cache-check job invokes.
            bool isValidCache = false;
            Cursor oldCursor = null;

            try
            {
                //マウスカーソルを砂時計にする
                oldCursor = Mouse.OverrideCursor;
                // The previous override is saved here and restored in finally, even if the wait is
                // left by an exception.
                Mouse.OverrideCursor = Cursors.Wait;

                // Viewの凍結防止
                using (System.Threading.EventWaitHandle waitHandle = new System.Threading.EventWaitHandle(false, System.Threading.EventResetMode.AutoReset))
                {
                    // The handle starts unsignaled; the calling thread blocks on it until the
                    // callback signals.
                    waitHandle.Reset();

                    // Invoked by the cache-check job with its result. It stores the result, then
                    // releases the waiting thread.
                    Action<bool> action = (result) =>
                    {
                        isValidCache = result;
                        waitHandle.Set();
                    };

                    // The job is queued through the model's own scheduler; the cache result comes
                    // back only through the action.
                    CDtModelTaskFactory.RunNew(DocumentModel.TaskScheduler, () =>
                    {
                        DocumentModel.AddFirstCapabilityCacheCheckJob(action);
                    });

                    // Blocks the calling thread until the action has run, so isValidCache holds
                    // the job's result when the method returns.
                    waitHandle.WaitOne();
                }
            }
            finally
            {
                //マウスカーソルを元に戻す
                Mouse.OverrideCursor = oldCursor;
            }

            return isValidCache;
        }

        /// <summary>
        /// プリンタのメモリを解放します。
        /// </summary>
        public void ReleasePrinterResource()
        {
            // The release runs on the model's task scheduler, like every other model call in this
            // class; entry and exit are logged even if it fails.
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());

                CDtModelTaskFactory.RunNew(DocumentModel.TaskScheduler, () =>
                {
                    DocumentModel.ReleasePrinterResource();
                });
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        #region ProtectedMethodHandler
        /// <summary>
        /// アウトプット出力中ハンドラ
        /// </summary>
        /// <param name="i_isOutput">true:出力中/false:出力完了</param>
        internal void documentoutputProgressChangedHandler(bool i_isOutput)
        {
            // Forwards to IsOutputting, which starts or ends the model-access block on each
            // transition.
            IsOutputting = i_isOutput;
        }
        #endregion

        private void callShowPreparePrinterResultMessage(DtShowPreparePrinterMessage showPreparePrinterMessage)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
                // Until showing is allowed, the flags are held instead of shown. A later call
                // while still not allowed replaces the held flags rather than adding to them.
                if (m_AllowShowPreaprePrinterMessage)
                {
                    // Each set flag shows its own warning box, in bit order, so a combined value
                    // produces several dialogs one after another.
                    if (showPreparePrinterMessage.HasFlag(DtShowPreparePrinterMessage.NotInstalledPrinters))
                    {
                        CDtMessageBox.ShowMessageBox("MG_ITE_0078", CDtMessageBox.FormatWarningCode("ITE", 61));
                    }
                    if (showPreparePrinterMessage.HasFlag(DtShowPreparePrinterMessage.NotFoundCurrentPrinter))
                    {
                        CDtMessageBox.ShowMessageBox("MG_ITE_0079", CDtMessageBox.FormatWarningCode("ITE", 63));
                    }
                    if (showPreparePrinterMessage.HasFlag(DtShowPreparePrinterMessage.ChangeToNonCcdPrinterFromCcdPrinter))
                    {
                        CDtMessageBox.ShowMessageBox("MG_ITE_0080", CDtMessageBox.FormatWarningCode("ITE", 62));
                    }
                    if (showPreparePrinterMessage.HasFlag(DtShowPreparePrinterMessage.CanNotApplyDevmode))
                    {
                        CDtMessageBox.ShowMessageBox("MG_ITE_0081", CDtMessageBox.FormatWarningCode("ITE", 64));
                    }
                    if (showPreparePrinterMessage.HasFlag(DtShowPreparePrinterMessage.ConflictedDocumentOpen))
                    {
                        CDtMessageBox.ShowMessageBox("MG_ITE_0087", CDtMessageBox.FormatWarningCode("ITE", 65));
                    }
                }
                else
                {
                    m_ShowPreparePrinterMessage = showPreparePrinterMessage;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// プリンタ変更コマンドの実装
        /// </summary>
        /// <param name="i_parameter">コマンド経由でデリゲートに渡されたオブジェクト</param>
        private void changePrinterExecute(Object i_parameter)
        {
            // The command parameter is expected to be the printer ComboBox; any other value is
            // logged and ignored.
            ComboBox comboBox = i_parameter as ComboBox;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(), "SelectedItem: {0}, PrinterName: {1}", (comboBox != null ? comboBox.SelectedItem : string.Empty), PrinterName);

                if (comboBox == null)
                {
                    return;
                }

                // An untagged combo box is treated as idle. Tag acts as a busy flag for the guard
                // below.
                if (comboBox.Tag == null)
                {
                    comboBox.Tag = false;
                }

                // Runs only when Tag is false. A Tag that is true, or that holds a non-bool value,
                // makes this call do nothing.
                if ((comboBox.Tag as bool?) == false)
                {
                    //連続して変更処理が行われないようにガード
                    var selectedPrinterName = comboBox.SelectedItem as string;
                    // Reselecting the current printer, or an empty selection, skips confirmation
                    // and model changes.
                    if (!string.IsNullOrEmpty(selectedPrinterName) && !string.Equals(selectedPrinterName, PrinterName))
                    {
                        // Prompts the user when needed. The model is changed only if every prompt
                        // is accepted.
                        bool isChangedPrinter = confirmPrinter(selectedPrinterName);
                        if (isChangedPrinter)
                        {
                            CDtModelTaskFactory.RunNew(DocumentModel.TaskScheduler, () =>
                            {
                                DocumentModel.SetPrinterName(selectedPrinterName);
                            });

                            // The modified mark is set only when the save manager holds Iwb-only
                            // information.
                            if (_saveManager.HasInfoOfOnlyIwbScope)
                            {
                                _saveManager.ModifiedExceptUndoRedo();//印刷設定不正を解消
                            }

                            // A new capability-cache check is queued for the new printer, with no
                            // result callback.
                            CDtModelTaskFactory.RunNew(DocumentModel.TaskScheduler, () =>
                            {
                                DocumentModel.AddCapabilityCacheCheckJob(null);
                            });

                            //プリンタ情報クリア
                            ReleasePrinterResource();
                        }
                    }

                    // Tag stays true while the combo box re-reads its bound SelectedItem. If the
                    // refresh raises this command again, the nested call sees true and returns
                    // without acting.
                    comboBox.Tag = true;
                    BindingExpression binding = BindingOperations.GetBindingExpression(comboBox, Selector.SelectedItemProperty);
                    if (binding != null)
                    {
                        // The refresh pulls the value from the binding source, replacing the
                        // user's click in the combo box.
                        binding.UpdateTarget();
                    }
                    comboBox.Tag = false;
                }
            }
            catch (CDtInvalidPrinterException ex)
            {
                // Shows the error with the exception's module and return code, then asks for a
                // printer-list refresh. Tag is not reset to false on this path.
                CDtMessageBox.ShowMessageBox("MG_ITE_0156", CDtMessageBox.FormatWarningCode(ex._ModuleId, ex._ReturnCode));
                if (m_requestUpdatePrintersCallback != null)
                {
                    m_requestUpdatePrintersCallback(m_utility.GetEditorID());
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        private bool confirmPrinter(string i_selectedPrinterName)
        {
            // Starts as accepted. Each prompt that applies can turn it false, and the prompts
            // after a refusal are skipped.
            bool isChangedPrinter = true;

            DtPrinterConfirmResult printerConfirmResult = DtPrinterConfirmResult.OK;
            DtDocumentType documentType = DtDocumentType.None;
            CDtModelTaskFactory.RunNew(DocumentModel.TaskScheduler, () =>
            {
                printerConfirmResult = DocumentModel.ConfirmPrinter(i_selectedPrinterName);
                documentType = DocumentModel.DocumentType;
            });

            // Documents that are neither Iwb nor Pdf, with no Iwb-only save information, are
            // accepted without any prompt.
            if (documentType == DtDocumentType.Iwb || documentType == DtDocumentType.Pdf || _saveManager.HasInfoOfOnlyIwbScope)
            {
                // Prompts are asked in a fixed order: ToSigma, then ToSpooler, then ChangeDriver.
                // For example, with ToSigma and ChangeDriver set, answering Yes then No returns
                // false.
                if (isChangedPrinter && printerConfirmResult.HasFlag(DtPrinterConfirmResult.ToSigma))
                {
                    DtMessageResult messageBoxResult = CDtMessageBox.ShowMessageBox("MG_ITE_0104");
                    isChangedPrinter = messageBoxResult == DtMessageResult.Yes ? true : false;
                }

                if (isChangedPrinter && printerConfirmResult.HasFlag(DtPrinterConfirmResult.ToSpooler))
                {
                    DtMessageResult messageBoxResult = CDtMessageBox.ShowMessageBox("MG_ITE_0106");
                    isChangedPrinter = messageBoxResult == DtMessageResult.Yes ? true : false;
                }

                if (isChangedPrinter && printerConfirmResult.HasFlag(DtPrinterConfirmResult.ChangeDriver))
                {
                    DtMessageResult messageBoxResult = CDtMessageBox.ShowMessageBox("MG_ITE_0105");
                    isChangedPrinter = messageBoxResult == DtMessageResult.Yes ? true : false;
                }
            }
            return isChangedPrinter;
        }

        #region IDisposable メンバ

        /// <summary>
        /// Disposeメソッドの共通実装
        /// </summary>
        public void Dispose()
        {
            // Runs the managed cleanup in Dispose(bool), then suppresses finalization.
            Dispose(true);

            // GCにFinalizeの呼び出しを抑制させる
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposeメソッド
        /// </summary>
        /// <param name="disposing">bool値、Disposeメソッドが呼ばれたときはtrue、ファイナライザから呼ばれたときはfalse</param>
        protected virtual void Dispose(bool disposing)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());

                // クラスのDisposeメソッドがコールされているかどうか
                if (disposing)
                {
                    #region マネージドリソース開放
                    // After the first call the field is null, so repeated Dispose calls do nothing
                    // beyond logging.
                    if (_documentModel != null)
                    {
                        // Detaching the model's notify command before clearing the list removes
                        // the model's link to this view model's commands.
                        _documentModel.NotifyChangeCommand = null;

                        if (_notifyDocumentChangeCommandList != null)
                        {
                            _notifyDocumentChangeCommandList.Clear();
                        }
                        _documentModel = null;
                    }
                    #endregion
                }
            }
            catch (Exception e)
            {
                // Cleanup failures are logged and swallowed, so Dispose never throws from this
                // block.
                CDtDefines.Logger.LogErrorException(e);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        #endregion
    }
}
