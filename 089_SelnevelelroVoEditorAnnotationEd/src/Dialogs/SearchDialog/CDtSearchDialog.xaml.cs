/*
 * WPF window for the search dialog. It receives its view model as an untyped object and binds it
 * as DataContext. It seeds the search combo box with the view model's word history. It also hands
 * the view model a callback that adds the current word to that history when a search starts.
 * Closing first runs the closing handler, which reactivates the owner, then the closed handler,
 * which calls the external close handler and disposes the window. Disposal detaches the callback,
 * the close handler and the DataContext, and a flag turns later calls into no-ops.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Controls;
using SearchControls = Selnevel.elroVo.Editor.Annotation.Editor.Controls;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Dialogs.SearchDialog
{
    /// <summary>
    /// 検索ダイアログ
    /// </summary>
    public partial class CDtSearchDialog : Window, IDisposable
    {
        /// <summary>
        /// 検索ダイアログを閉じるときに呼ばれる外部アプリケーションハンドラ デリゲート型の定義
        /// </summary>
        private CloseSearchDialogHandler m_closeHandler;

        /// <summary>
        /// 検索ダイアログView用のViewModel
        /// </summary>
        private CDtSearchDialogViewModel m_searchDialogViewModel;

        /// <summary>
        /// IDisposable.Dispose()を複数呼び出してもエラーが起きないようにするためのもの。
        /// </summary>
        private bool m_disposed;

        /// <summary>
        /// Kept private, so outside code must use the constructor that takes a view model and a
        /// close handler.
        /// </summary>
        private CDtSearchDialog()
        {
        }

        /// <summary>
        /// 検索ダイアログコントローラー作成
        /// </summary>
        /// <param name="i_closeHandler">検索ダイアログを閉じるときに呼ばれる外部アプリケーションハンドラ</param>
        [CLSCompliant(false)]
        public CDtSearchDialog(object i_searchDialogViewModel, CloseSearchDialogHandler i_closeHandler)
        {
            m_closeHandler = i_closeHandler;
            // Must run before SearchCombo is touched, because the named control exists only once
            // the XAML is loaded.
            InitializeComponent();
            // The object passed in is expected to be a CDtSearchDialogViewModel, since the history
            // setup and callback registration below both go through this cast reference.
            m_searchDialogViewModel = i_searchDialogViewModel as CDtSearchDialogViewModel;
            DataContext = i_searchDialogViewModel;
            // Seeds the combo box with the word history held on the annotation status view model's
            // search object.
            SearchCombo.SetSearchHistory(m_searchDialogViewModel.AnnotationStatusViewModel.Search.SearchWordHistoryDataCollection);
            Icon = CDtUIUtility.GetIcon();

            // 検索コントロールに検索履歴に登録するデリゲートを登録（実体化）する
            m_searchDialogViewModel.SetAddSearchHistoryHandler(AddComboBoxSearchHistoryHandler);
        }

        /// <summary>
        /// ToString()オーバーライド
        /// </summary>
        public override String ToString()
        {
            return base.ToString();
        }

        #region IDisposableインタフェース実装

        /// <summary>
        /// IDisposableインタフェース
        /// </summary>
        public void Dispose()
        {
            // Runs the managed cleanup path, which detaches this window from its view model.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// IDispose Pattern
        /// </summary>
        /// <param name="i_isDisposing">Disposeから手動で呼ばれた場合はtrue、ファイナライザから呼ばれた場合はfalse</param>
        protected virtual void Dispose(Boolean i_isDisposing)
        {
            // Dispose is reached from dialogClosedEventHandler and, being public, can also be
            // called from outside, so a second call must return early.
            if (m_disposed)
            {
                // 複数回呼んでも問題ないよう
                return;
            }
            // The flag is set in finally, so even if clearing the callback throws, later calls
            // return early instead of retrying.
            try
            {
                if (i_isDisposing)
                {
                    // MVCは明示的に切った方がよさげ
                    // 検索コントロールへの検索履歴登録ハンドラの削除（null）
                    m_searchDialogViewModel.SetAddSearchHistoryHandler(null);
                    m_closeHandler = null;
                    // Cleared last, after the view model has stopped calling back into this window
                    // through the history delegate.
                    DataContext = null;
                }

            }
            finally
            {
                // どんな時でも2重でDisposeが呼ばれないようにしておく
                m_disposed = true;
            }
        }
        #endregion IDisposableインタフェース実装

        #region event handler

        /// <summary>
        /// 閉じるボタンのEvenHandler
        /// </summary>
        /// <param name="i_sender"></param>
        /// <param name="i_args"></param>
        private void closeButtonClickEventHandler(object i_sender, RoutedEventArgs i_args)
        {
            // Close raises the closing and closed handlers below, and that sequence ends in
            // Dispose.
            CDtDefines.LOGGER.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName("closeButtonClickEventHandler"));
            Close();
        }
        /// <summary>
        /// ロード時、検索コントロールにフォーカスを合わせる
        /// </summary>
        /// <param name="i_sender"></param>
        /// <param name="i_args"></param>
        private void dialogLoadedEventHandler(object i_sender, RoutedEventArgs i_args)
        {
            // Lets the user type a search word as soon as the dialog appears.
            this.SearchCombo.Focus();
        }

        /// <summary>
        /// 検索コントロールに検索履歴を登録するデリゲート、ハンドラ
        /// 検索コントロール側に検索ワードを登録する
        /// </summary>
        private void AddComboBoxSearchHistoryHandler()
        {
            // Runs when a search starts, through the delegate registered in the constructor. The
            // end of the call is logged even if the combo box update throws.
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
                this.SearchCombo.AddSearchHistory();
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
            }
        }

        /// <summary>
        /// ダイアログを閉じるイベント
        /// </summary>
        /// <param name="i_sender"></param>
        /// <param name="i_args"></param>
        private void dialogClosingEventHandler(object i_sender, EventArgs i_args)
        {
            // Logs the DialogResult value in effect at close time.
            CDtDefines.LOGGER.LogCommand(false, this.GetType().FullName, "Result[{0}]", DialogResult);
            // ダイアログをNULLでクローズするとオーナーが最前面にならないことがあるため
            // Activationを実行してオーナーを最前面に持ってくる
            if (Owner != null)
            {
                Owner.Activate();
            }
        }

        /// <summary>
        /// ダイアログが閉じられたイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dialogClosedEventHandler(object sender, EventArgs e)
        {
            // ダイアログを閉じるときに呼ばれる外部アプリケーションハンドラ 呼び出し
            if (m_closeHandler != null)
            {
                // Called before Dispose, so the external handler still sees the window with its
                // DataContext and view model link in place.
                m_closeHandler();
            }
            // Ties cleanup to the window's lifetime: once the window is closed, the view model no
            // longer holds a callback into it.
            Dispose();
        }


        #endregion event handler
    }
}
