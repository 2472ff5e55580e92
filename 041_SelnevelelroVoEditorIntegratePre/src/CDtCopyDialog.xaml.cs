/*
 * Dialog shown while a copy runs on a BackgroundWorker: it displays the file name and an operation
 * message, and turns user attempts to close it into a cancellation request. The constructor
 * unpacks a positional object array from the dialog data to set the name, the message, the cancel
 * button state and handler, the worker and an optional CancellationTokenSource. While a worker is
 * attached, the Closing handler vetoes closing and cancels the worker and token source once. This
 * lasts until the owner calls this class's Close, which clears m_isCloseable so that the next
 * close goes through.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

using Selnevel.iW.Common.Library.Log;
using System.Threading;
using System.Runtime.CompilerServices;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;

namespace Selnevel.elroVo.Editor.Integrate.Preview
{
    /// <summary>
    /// コピー中の描画のダイアログクラス
    /// </summary>
    public sealed partial class CDtCopyDialog : CDtDialogBase
    {
        #region Member

        /// <summary>
        /// 終了不可能なフラグ
        /// </summary>
        private bool m_isCloseable = true;

        /// <summary>
        ///  処理中関数呼び出し
        /// </summary>
        private BackgroundWorker m_worker = null;

        /// <summary>
        /// キャンセルトークンソース
        /// </summary>
        private CancellationTokenSource m_cancellationTokenSource = null;

        /// <summary>
        /// ファイル名
        /// </summary>
        private string m_fileName;

        #endregion

        #region Implementation

        /// <summary>
        /// 操作メッセージの取得と設定
        /// </summary>
        public string OperationMessage
        {
            get { return (m_operationMessageTextBlock.Text); }
            set { m_operationMessageTextBlock.Text = value; }
        }

        /// <summary>
        /// ファイル名の設定
        /// </summary>
        public string FileName
        {
            get
            {
                return (m_fileName);
            }
            set
            {
                m_fileName = value;
                // The setter also copies the name into the text element, so the displayed text
                // follows the stored value.
                m_copyFile.Text = m_fileName;
            }
        }

        /// <summary>
        /// キャンセルボタンの取得
        /// </summary>
        public Button CancelButton
        {
            get { return (m_cancelButton); }
        }

        /// <summary>
        /// 処理ワーカーの取得と設定。
        /// </summary>
        public BackgroundWorker Worker
        {
            get { return (m_worker); }
            // Set only from the constructor's dialog data; it stays null when none is supplied,
            // and then the window closes freely.
            private set { m_worker = value; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="i_dialogData">ダイアログデータ。</param>
        public CDtCopyDialog(CDtDialogData i_dialogData)
            : base(i_dialogData)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));

                //リソースディクショナリを追加
                this.Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedDictionary);

                /** InitializeComponent. **/
                this.InitializeComponent();

                /*-----------------------------------------
		         * フォーカスの設定.
		         *-----------------------------------------*/
                this.m_cancelButton.Focus();

                /*---------------------------------------------------
				 * ダイアログデータから必要な値を取得し、設定
				 *---------------------------------------------------*/
                object[] individualData = (i_dialogData != null) ? (i_dialogData.IndividualData as object[]) : null;
                // The array is positional: [0] file path, [1] nullable bool enabling the cancel
                // button, [2] extra click handler, [3] worker, [4] message, and an optional [5]
                // token source. Any other length is ignored and the dialog keeps its defaults.
                // Each slot is read with 'as', so a slot of the wrong type is skipped rather than
                // thrown.
                if ((individualData != null) && ((individualData.Length == 5) || (individualData.Length == 6)))
                {
                    /* ロード対象ファイルのパス名。 */
                    string selectedPath = individualData[0] as string;
                    if ((string.IsNullOrEmpty(selectedPath) == false))
                    {
                        this.FileName = selectedPath;
                    }

                    /* キャンセルボタンの有効・無効制御。 */
                    Nullable<bool> visible = individualData[1] as Nullable<bool>;
                    // A missing or non-bool value leaves the button's enabled state as declared in
                    // the markup.
                    if (visible.HasValue)
                    {
                        this.m_cancelButton.IsEnabled = visible.Value;
                    }

                    /* キャンセルボタンハンドラ。 */
                    RoutedEventHandler eventHandler = individualData[2] as RoutedEventHandler;
                    if (eventHandler != null)
                    {
                        // The supplied handler is added to the button's Click, so the caller is
                        // notified of each click directly.
                        this.m_cancelButton.Click += eventHandler;
                    }

                    /* 処理中関数呼び出し。 */
                    BackgroundWorker worker = individualData[3] as BackgroundWorker;
                    if (worker != null)
                    {
                        /* 処理ワーカー。 */
                        this.Worker = worker;                        
                    }

                    /* 操作メッセージ。 */
                    string operationMessage = individualData[4] as string;
                    if (string.IsNullOrEmpty(operationMessage) == false)
                    {
                        this.OperationMessage = operationMessage;
                    }

                    // Only a six-element array carries a token source; with five elements, closing
                    // cancels the worker alone.
                    if (individualData.Length == 6)
                    {
                        CancellationTokenSource cancellationTokenSource = individualData[5] as CancellationTokenSource;

                        if (cancellationTokenSource != null)
                        {
                            this.m_cancellationTokenSource = cancellationTokenSource;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// 終了不可能なフラグを変えて、画面を閉じるメソッド
        /// </summary>
        public new void Close()
        {
            // Clearing the flag first lets the Closing handler allow this close. Because this
            // method hides rather than overrides, a call through a CDtDialogBase reference runs
            // the base Close without clearing the flag.
            this.m_isCloseable = false;

            base.Close();
        }

        /// <summary>
        /// 閉じるとき
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void windowClosingEventHandler(object sender, CancelEventArgs e)
        {
            // With no worker there is nothing to cancel, so every close is allowed.
            if (this.m_worker == null)
            {
                return;
            }

            // Cancel mirrors the flag: true vetoes user closes while work runs, and false, after
            // Close, lets the window shut.
            e.Cancel = this.m_isCloseable;

            if (e.Cancel)
            {
                // The cancellation below runs at most once. It needs Result still None and the
                // cancel button enabled, and it then sets Result to Cancel and disables the
                // button. After the click handler has set Result to Cancel, later close attempts
                // are still vetoed but no longer signal the worker.
                if (this.Result == DtBrowserDialogResult.None)
                {
                    if ((this.m_worker != null) && (this.m_cancelButton.IsEnabled == true))
                    {
                        this.m_worker.CancelAsync();
                        this.Result = DtBrowserDialogResult.Cancel;
                        this.m_cancelButton.IsEnabled = false;

                        // The token source is cancelled only if cancellation has not already been
                        // requested. An exception from Cancel, such as one raised by a registered
                        // callback, is logged and swallowed, so the close veto still stands.
                        if (this.m_cancellationTokenSource != null && (this.m_cancellationTokenSource.IsCancellationRequested == false))
                        {
                            try
                            {
                                this.m_cancellationTokenSource.Cancel();
                            }
                            catch (Exception ex)
                            {
                                CDtDefines.Logger.LogErrorException(ex);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// キャンセルボタンハンドラ。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cancelButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            // Only records the result; it neither closes the window nor touches the worker.
            this.Result = DtBrowserDialogResult.Cancel;
        }
        #endregion
    }
}
