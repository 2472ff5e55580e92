/*
 * Shows progress for a file deletion running elsewhere, using the same close-veto scheme as the
 * copy dialog. The constructor reads three or four IndividualData elements: file name, an extra
 * cancel-click handler, the BackgroundWorker doing the deletion, and optionally a
 * CancellationTokenSource. The veto applies only while a worker is held. Then every close is
 * refused until CloseBrowserDialog clears m_isCloseable, and the first refused close with a None
 * result requests cancellation and sets Result to Cancel.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;
using CDtBrowserDialogResult = Selnevel.elroVo.Browser.Common.DtBrowserDialogResult;
using System.Threading;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// ファイル削除のダイアログ.
    /// </summary>
    public sealed partial class CDtDeleteDialog : CDtDialogBase
    {
        #region Private variables.

        /// <summary>
        /// ファイルのフルパス
        /// </summary>
        private string m_fileName;

        /// <summary>
        /// 削除実行スレッド管理のオブジェクト.
        /// </summary>
        private BackgroundWorker m_worker;

        // Cancel用トークン
        private CancellationTokenSource m_cancellationTokenSource;
        #endregion
        
        #region Public variables.

        /// <summary>
        /// 削除するファイル名.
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
                this.m_deleteFile.Text = this.m_fileName;
            }
        }

        /// <summary>
        /// 削除をキャンセルするボタン.
        /// </summary>
        public Button CancelButton
        {
            get
            {
                return this.m_cancelButton;
            }
        }

        /// <summary>
        /// 削除用バックグラウンドワーカー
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
        /// True means closes are refused while a worker is held; only CloseBrowserDialog sets it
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
        /// <exception cref="InvalidOperationException">引数'i_dialogData'のDialogTypeプロパティの値が、DtDialogType.DeleteDialogでない場合スローされます.</exception>
        public CDtDeleteDialog(CDtDialogData i_dialogData)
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
                    // Other lengths, or a null array, leave no worker, so the window closes
                    // freely.
                    if (datas.Length == 3 || datas.Length == 4)
                    {
                        string fileName = datas[0] as string;
                        if (!String.IsNullOrEmpty(fileName))
                        {
                            this.FileName = fileName;
                        }

                        RoutedEventHandler cancelButtonClickedHandler = datas[1] as RoutedEventHandler;
                        if (null != cancelButtonClickedHandler)
                        {
                            // Added to Click, so it runs alongside any other subscribed handler.
                            this.CancelButton.Click += cancelButtonClickedHandler;
                        }

                        BackgroundWorker addWorker = datas[2] as BackgroundWorker;
                        if (null != addWorker)
                        {
                            // Held only for requesting cancellation and for deciding whether
                            // closing is refused; this class never starts it.
                            this.Worker = addWorker;
                        }

                        if (datas.Length == 4)
                        {
                            // A fourth element that is not a token source is ignored.
                            CancellationTokenSource cts = datas[3] as CancellationTokenSource;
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
        /// once the deletion has finished.
        /// </summary>
        public void CloseBrowserDialog()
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
            // A token source alone does not trigger the veto; only a held worker does.
            if (this.m_worker == null)
            {
                return;
            }

            // Example: with a worker held and Result None, a title-bar close is refused.
            // CancelAsync is called, Result becomes Cancel and the cancel button is disabled. A
            // repeat attempt is refused without requesting anything further.
            e.Cancel = m_isCloseable;
            if (e.Cancel && this.Result == DtBrowserDialogResult.None && this.m_worker != null)
            {
                // This only sets CancellationPending; the deletion code must observe it and stop.
                this.m_worker.CancelAsync();
                this.Result = CDtBrowserDialogResult.Cancel;
                this.CancelButton.IsEnabled = false;

                // Cancellation is requested at most once. An exception from Cancel is logged
                // rather than propagated, so the refusal of the close still holds.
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
            }
        }

		#endregion
	}
}
