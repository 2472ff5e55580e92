/*
 * Shows progress for a file copy running elsewhere and controls whether the window may close while
 * it runs. The constructor takes five or six IndividualData elements: file name, whether cancel is
 * enabled, an extra cancel-click handler, the BackgroundWorker doing the copy, a message, and
 * optionally a CancellationTokenSource. While a worker or token source is held, the closing
 * handler vetoes every close until this class's Close clears m_isCloseable. A vetoed close that
 * still has a None result and an enabled cancel button requests cancellation on both and sets
 * Result to Cancel.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;
using CDtBrowserDialogResult = Selnevel.elroVo.Browser.Common.DtBrowserDialogResult;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// ファイルコピーのダイアログ.
    /// </summary>
    public sealed partial class CDtCopyDialog : CDtDialogBase
    {
        #region Private variables.

        /// <summary>
        /// ファイルのフルパス
        /// </summary>
        private string m_fileName;

        /// <summary>
        /// 複製実行スレッド管理のオブジェクト.
        /// </summary>
        private BackgroundWorker m_worker;

        // Cancel用トークン
        private CancellationTokenSource m_cancellationTokenSource;
        #endregion

        #region Public variables.

        /// <summary>
        /// 処理メッセージ.
        /// </summary>
        public string OperationMessage
        {
            get
            {
                return this.m_operationMessageTextBlock.Text;
            }
            set
            {
                this.m_operationMessageTextBlock.Text = value;
            }
        }

        /// <summary>
        /// コピーするファイル名.
        /// </summary>
        public string FileName
        {
            get
            {
                return this.m_fileName;
            }
            set
            {
                this.m_fileName = value;
                // Kept in m_fileName and shown in the window as given.
                this.m_copyFile.Text = this.m_fileName;
            }
        }

        /// <summary>
        /// コピーをキャンセルするボタン.
        /// </summary>
        public Button CancelButton
        {
            get
            {
                return this.m_cancelButton;
            }
        }

        /// <summary>
        /// コピー用バックグラウンドワーカー
        /// </summary>
        public BackgroundWorker Worker
        {
            get
            {
                return this.m_worker;
            }
            private set
            {
                this.m_worker = value;
            }
        }

        /// <summary>
        /// True means a close is vetoed while a worker or token source is held; only Close sets it
        /// false.
        /// </summary>
        private bool m_isCloseable = true;
        #endregion
        #region Constructors.

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="i_dialogData">DialogDataオブジェクト.</param>
        /// <exception cref="ArgumentNullException">引数'i_dialogData'の値が、nullの場合スローされます.</exception>
        /// <exception cref="InvalidOperationException">引数'i_dialogData'のDialogTypeプロパティの値が、DtDialogType.CopyDialogでない場合スローされます.</exception>
        public CDtCopyDialog(CDtDialogData i_dialogData)
            : base(i_dialogData)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + @"." + MethodInfo.GetCurrentMethod().Name);

				this.Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedDictionary); //リソースディクショナリーをマージする.
                this.InitializeComponent();
                this.m_cancelButton.Focus();

                object[] datas = (null != i_dialogData) ? i_dialogData.IndividualData as object[] : null;
                if (null != datas)
                {
                    // Any other length, or a null array, leaves the window at its markup defaults
                    // with no worker or token source, so it closes freely.
                    if (datas.Length == 5 || datas.Length == 6)
                    {
                        string fileName = datas[0] as string;
                        if (!String.IsNullOrEmpty(fileName))
                        {
                            this.FileName = fileName;
                        }

                        // A missing or non-bool value leaves the button's enabled state from
                        // markup.
                        bool? isEnabledCancelButton = datas[1] as bool?;
                        if (isEnabledCancelButton != null)
                        {
                            this.m_cancelButton.IsEnabled = (bool)isEnabledCancelButton;
                        }

                        RoutedEventHandler cancelButtonClickedHandler = datas[2] as RoutedEventHandler;
                        if (null != cancelButtonClickedHandler)
                        {
                            // Added to Click, so it runs alongside any other subscribed handler.
                            this.m_cancelButton.Click += cancelButtonClickedHandler;
                        }

                        BackgroundWorker addWorker = datas[3] as BackgroundWorker;
                        if (null != addWorker)
                        {
                            // Held only for requesting cancellation and for deciding whether
                            // closing is vetoed; this class never starts it.
                            this.Worker = addWorker;
                        }

                        string operationMessage = datas[4] as string;
                        if (!String.IsNullOrEmpty(operationMessage))
                        {
                            this.OperationMessage = operationMessage;
                        }

                        if (datas.Length == 6)
                        {
                            // A sixth element that is not a token source is ignored.
                            CancellationTokenSource cts = datas[5] as CancellationTokenSource;
                            if (cts != null)
                            {
                                m_cancellationTokenSource = cts;
                            }
                        }

                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + @"." + MethodInfo.GetCurrentMethod().Name);
            }
        }
        #endregion
        /// <summary>
        /// Clears the flag before closing, so the closing handler lets this close through; call it
        /// once the work is done. It hides rather than overrides Window.Close, so the flag is
        /// cleared only when it is called through a CDtCopyDialog-typed reference.
        /// </summary>
        public void Close()
        {
            this.m_isCloseable = false;
            base.Close();
        }

        #region Event handlers.

        /// <summary>
        /// Window.Closingイベントのハンドラ
        /// </summary>
        /// <param name="sender">イベントの送信元.</param>
        /// <param name="e">イベントデータ.</param>
        private void windowClosingEventHandler(object sender, CancelEventArgs e)
        {
            // With neither a worker nor a token source nothing is vetoed, and the window closes
            // normally.
            if (this.m_worker == null && m_cancellationTokenSource == null)
            {
                return;
            }

            // Example: a title-bar close during the copy, with Result None and cancel enabled, is
            // cancelled. Cancellation is requested, Result becomes Cancel and the button is
            // disabled. A second attempt is still cancelled but requests nothing more.
            e.Cancel = m_isCloseable;
            if (e.Cancel && this.Result == DtBrowserDialogResult.None && this.m_cancelButton.IsEnabled)
            {
                if (this.m_worker != null)
                {
                    // This only sets the worker's CancellationPending; the copy code must check it
                    // and stop.
                    this.m_worker.CancelAsync();
                }
                // The IsCancellationRequested check avoids cancelling twice. An exception thrown
                // by Cancel, for example from a registered callback, is logged and not rethrown.
                if (this.m_cancellationTokenSource != null && !this.m_cancellationTokenSource.IsCancellationRequested)
                {
                    try
                    {
                        this.m_cancellationTokenSource.Cancel();
                    }
                    catch (Exception exception)
                    {
                        CDtDefines.Logger.LogErrorException(exception);
                    }
                }
                this.Result = CDtBrowserDialogResult.Cancel;
                // Disabling the button makes later vetoed closes skip this block.
                this.m_cancelButton.IsEnabled = false;
            }
        }

        /// <summary>
        /// Cancelボタンクリック時の処理.
        /// </summary>
        /// <param name="sender">イベントの送信元.</param>
        /// <param name="e">イベントデータ.</param>
        private void cancelButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            // Only records the result; the window stays open. A later close attempt skips the
            // cancellation requests, because Result is no longer None.
            this.Result = CDtBrowserDialogResult.Cancel;
        }
        #endregion

    }
}
