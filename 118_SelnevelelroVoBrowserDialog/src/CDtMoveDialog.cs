/*
 * Shows a progress dialog for a move, with the file name and a Cancel button, tied to a
 * BackgroundWorker and an optional CancellationTokenSource passed in IndividualData. While a
 * worker is attached, the user's attempts to close the window are refused. The first refused
 * attempt requests cancellation of the worker and the token and disables Cancel. The owner ends
 * the dialog by calling this class's Close, which clears m_isCloseable so that the Closing handler
 * lets the window close.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>移動ダイアログクラス</summary>
    public sealed partial class CDtMoveDialog : CDtDialogBase
    {
        /// <summary>
        /// While true, closing is refused as long as a worker is attached; only Close sets it to
        /// false.
        /// </summary>
        private bool m_isCloseable = true;                // ダイアログのクローズ可能フラグ

        private string m_fileName;                        // ファイル名称
        private BackgroundWorker m_worker;                // バックグラウンドワーカーオブジェクト
        private CancellationTokenSource m_cancellationTokenSource; // CancellationTokenSourceオブジェクト

        #region プロパティ

        /// <summary>ファイル名称のフロパティ</summary>
        public string FileName
        {
            get
            {
                return m_fileName;
            }

            set
            {
                m_fileName = value;
                // Setting the name also updates the displayed text.
                m_moveFile.Text = m_fileName;
            }
        }

        /// <summary>キャンセルボタンのフロパティ</summary>
        public Button CancelButton
        {
            get
            { 
                return m_cancelButton;
            }
        }

        /// <summary>バックグラウンドワーカーオブジェクトのフロパティ</summary>
        public BackgroundWorker Worker
        {
            get
            {
                return m_worker;
            }

            set
            {
                m_worker = value;
            }
        }

        #endregion

        #region コンストラクタ・デストラクタ

        /// <summary>コンストラクタ</summary>
        /// <param name="i_dialogData">ダイアログデータ</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "問題ないことを確認済み。")]
        public CDtMoveDialog(CDtDialogData i_dialogData) : base(i_dialogData)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);

            // 共通リソースを取得
            Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedDictionary);

            InitializeComponent();

            // キャンセルボタンにフォーカスをあてる
            m_cancelButton.Focus();

            // IndividualData is read only as an object array of four or five items: name, nullable
            // bool for the Cancel button, extra click handler, worker and, optionally, the token
            // source. Items of the wrong type are skipped, and other lengths are ignored.
            object[] individualData = i_dialogData != null ? i_dialogData.IndividualData as object[] : null;
            if (individualData != null)
            {
                // ファイル名が指定された場合は表示する
                if (individualData.Length == 4 || individualData.Length == 5)
                {
                    string name = individualData[0] as string;
                    if (!string.IsNullOrEmpty(name))
                    {
                        FileName = name;
                    }

                    // ボタンの使用可/使用不可
                    Nullable<bool> isEnabled = individualData[1] as Nullable<bool>;
                    // A non-bool item gives null here, so the button keeps its XAML state.
                    if (isEnabled.HasValue)
                    {
                        m_cancelButton.IsEnabled = isEnabled.Value;
                    }

                    // ボタンのイベント追加
                    RoutedEventHandler eventHandlerMethod = individualData[2] as RoutedEventHandler;
                    if (eventHandlerMethod != null)
                    {
                        // The caller's handler runs in addition to this class's own Cancel
                        // handler, which only sets Result.
                        m_cancelButton.Click += eventHandlerMethod;
                    }

                    // バックグラウンドワーカー追加
                    BackgroundWorker worker = individualData[3] as BackgroundWorker;
                    if (worker != null)
                    {
                        Worker = worker;
                    }

                    // CancellationTokenSource
                    if (individualData.Length == 5)
                    {
                        CancellationTokenSource cancellationTokenSource = individualData[4] as CancellationTokenSource;
                        if (cancellationTokenSource != null)
                        {
                            m_cancellationTokenSource = cancellationTokenSource;
                        }
                    }
                }
            }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
        }

        #endregion

        #region パブリックメソッド

        /// <summary>移動ダイアログを閉じる</summary>
        public void Close()
        {
            // Cleared before the base close so that the Closing handler does not refuse it.
            m_isCloseable = false;
            base.Close();
        }

        #endregion

        #region プライベートメソッド

        /// <summary>キャンセルボタンクリック時のハンドラ</summary>
        /// <param name="sender">イベント発行者</param>
        /// <param name="e">イベントデータ</param>
        private void m_cancelButton_ClickEventHandler(object sender, RoutedEventArgs e)
        {
            // Because Result becomes Cancel here, a later refused close does not request
            // cancellation again.
            Result = DtBrowserDialogResult.Cancel;
        }

        /// <summary>ウィンドウがクローズされるときに発生する処理</summary>
        /// <param name="sender">イベント発行者</param>
        /// <param name="e">イベントデータ</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "アプリケーションの全体集計処理の為に必要。")]
        private void windowClosingEventHandler(object sender, CancelEventArgs e)
        {
            // Without a worker, every close is allowed.
            if (m_worker == null)
            {
                return;
            }

            e.Cancel = m_isCloseable;

            // Only the first refused request, with Result still None, asks the worker to stop
            // and disables Cancel. Later requests are just refused. If Cancel was clicked first,
            // Result is already Cancel, so nothing runs here.
            if (e.Cancel && Result == DtBrowserDialogResult.None && m_worker != null)
            {
                // The worker must support cancellation, because BackgroundWorker.CancelAsync
                // throws InvalidOperationException when WorkerSupportsCancellation is false.
                m_worker.CancelAsync();
                Result = DtBrowserDialogResult.Cancel;
                m_cancelButton.IsEnabled = false;

                // The token is cancelled only once. Exceptions from Cancel, such as those from
                // registered callbacks, are logged and not rethrown.
                if (m_cancellationTokenSource != null)
                {
                    if (!m_cancellationTokenSource.IsCancellationRequested)
                    {
                        try
                        {
                            m_cancellationTokenSource.Cancel();
                        }
                        catch (Exception exception)
                        {
                            CDtDefines.Logger.LogErrorException(exception);
                        }
                    }
                }
            }
        }

        #endregion
    }
}
