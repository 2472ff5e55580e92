/*
 * Shows a progress window for a PDF export that runs on a BackgroundWorker and lets the user stop
 * it. The constructor creates the view model and makes it the DataContext. The caller reaches it
 * through PdfExportingViewModel and must set its CancellationTokenSource before the window loads,
 * because the Loaded handler throws without it; the BackgroundWorker must also be set if closing
 * should wait for the export. A close requested while the worker is busy is refused: OnClosing
 * requests cancellation once, shows a wait cursor and disables the cancel button. A later close
 * after the worker finishes goes through and clears that cursor.
 */
using Selnevel.elroVo.CommonUI.Controls;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog.PdfExport
{
    /// <summary>
    /// CDtPdfExportingDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class CDtPdfExportingDialog : Window
    {
        #region - Constant Strings -
        /// <summary>
        /// クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtPdfExportingDialog";
        #endregion
        #region - Private Members -
        /// <summary>
        /// ビューモデル
        /// </summary>
        private CDtPdfExportingViewModel m_pdfExportingViewModel;
        #endregion
        #region - Constructors -
        /// <summary>
        /// コンストラクタです
        /// </summary>
        public CDtPdfExportingDialog()
        {
            // InitializeComponent must run first so that the XAML elements, including
            // m_cancelButton used in OnClosing, exist.
            InitializeComponent();
            this.m_pdfExportingViewModel = new CDtPdfExportingViewModel();
            // With the view model as DataContext, the XAML bindings read its progress message,
            // value, visibility and caption properties.
            this.DataContext = this.m_pdfExportingViewModel;
        }
        #endregion
        #region - Public Methods -
        /// <summary>
        /// 文字列表示
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return string.Format(
                System.Globalization.CultureInfo.CurrentCulture,
                "Base: {0}",
                base.ToString());
        }
        #endregion
        #region - Public Callback Methods -
        /// <summary>
        /// ウィンドウが閉じられる時に呼び出されます
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ClosingHandler(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Only logs the closing event and its arguments; it leaves e.Cancel as it is, so
            // whether the window stays open is decided in OnClosing.
            CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                "Argument1 = {0} : Argument2 = {1}",
                sender, e);
            CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                "Result1 = {0}", e);
        }
        #endregion
        #region - Public Properties -

        /// <summary>
        /// ビューモデルを取得します。
        /// </summary>
        public CDtPdfExportingViewModel PdfExportingViewModel
        {
            get { return this.m_pdfExportingViewModel; }
        }
        #endregion
        #region - Private Callback Methods -
        /// <summary>
        /// ダイアログ表示時の初期化処理です。
        /// </summary>
        /// <param name="sender">イベント元</param>
        /// <param name="e">RoutedEventArgs</param>
        private void loadedEventHandler(object i_sender, RoutedEventArgs io_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}",
                    i_sender, io_e);
                // Without a token source the closing logic could not cancel the export, so a
                // missing one is treated as a caller error; the exception is logged and rethrown
                // by the catch below.
                if (m_pdfExportingViewModel.CancellationTokenSource == null)
                {
                    throw new InvalidOperationException("CancellationTokenSourceをセットしてください。");
                }

                // ダイアログ起動位置の設定
                CDtCommonUIControlsUtility.SetWindowStartupLocation(this, this.Owner);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {

                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
        #region - Protected Methods -
        /// <summary>
        /// ウィンドウが閉じられる時に呼び出されます
        /// メインスレッドがブロックされている場合でもウィンドウを閉じるためにオーバライドしています
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPdfExportingDialog.OnClosing",
                "Argument1 = {0}",
                e);
                // With no worker assigned, the close goes straight to base.OnClosing. Otherwise
                // CancelAsync is called first, and BackgroundWorker throws
                // InvalidOperationException from CancelAsync when WorkerSupportsCancellation is
                // false, so the worker must be created with that flag set.
                if (m_pdfExportingViewModel.BackgroundWorker != null)
                {
                    // BackgroundWorkerは、キャンセル要求発行後に処理を即抜けするので、ここで発行しておく。
                    m_pdfExportingViewModel.BackgroundWorker.CancelAsync();

                    //別スレッドが処理中
                    if (m_pdfExportingViewModel.BackgroundWorker.IsBusy)
                    {
                        //ウインドウをクローズしない
                        e.Cancel = true;

                        // キャンセル処理実行
                        if (m_pdfExportingViewModel.CancellationTokenSource != null
                            && !m_pdfExportingViewModel.CancellationTokenSource.IsCancellationRequested)
                        {
                            // The IsCancellationRequested test makes this run once: further close
                            // attempts while the worker is still busy neither cancel the token
                            // again nor touch IsCanceled.
                            m_pdfExportingViewModel.CancellationTokenSource.Cancel();
                            m_pdfExportingViewModel.IsCanceled = true;
                        }

                        // シンクロモードで表示を切り替える
                        System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;
                        //キャンセルボタン無効
                        this.m_cancelButton.IsEnabled = false;
                    }
                    else
                    {
                        // 処理完了済みのためモード復元
                        System.Windows.Input.Mouse.OverrideCursor = null;
                    }
                }
                // The base call raises the window's Closing event with e.Cancel already set as
                // decided above.
                base.OnClosing(e);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Clears the wait cursor set above so that a failure while closing does not leave
                // the application showing a busy cursor.
                System.Windows.Input.Mouse.OverrideCursor = null;
                throw;
            }
            finally
            {

                CDtDefines.Logger.LogLocalFunctionEnd("CDtPdfExportingDialog.OnClosing");
            }
        }
        #endregion

    }
}
