/*
 * Shows the document in full screen, starting either from the first page or from the current one.
 * Both entry points log around one shared routine. That routine finishes pending edits, detaches
 * the work pane from the main window and shows a modal full-screen window, then puts the pane back
 * after the window closes. CanFullScreenCommandExecute gates the command on page count, editing
 * mode and import state.
 */
namespace Selnevel.elroVo.Editor.Integrate.Editor.Executor
{
    #region using

    using System.Windows;

    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior;
    using Selnevel.elroVo.Editor.Integrate.Editor.Common;
    using Selnevel.elroVo.Editor.Integrate.Editor.View;
    using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

    #endregion

    /// <summary>
    /// フルスクリーン表示用Executorクラス
    /// </summary>
    internal class CDtFullScreenCommandExecutor
    {
        #region Const

        /// <summary>
        /// クラス名
        /// </summary>
        private const string CLASS_NAME = "CDtFullScreenCommandExecutor";

        #endregion

        #region Fields

        /// <summary>
        /// パラメータ
        /// </summary>
        private CDtEditorParameter m_editorParameter;

        #endregion

        #region Constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="editorParameter">パラメータ</param>
        internal CDtFullScreenCommandExecutor(CDtEditorParameter editorParameter)
        {
            m_editorParameter = editorParameter;
        }

        #endregion

        #region Methods

        /// <summary>
        /// フルスクリーンを先頭から行う処理を実施する。
        /// </summary>
        /// <param name="i_parameter">i_parameter</param>
        internal void FullScreenBeginningCommandExecute(object i_parameter)
        {
            string strMethodName = CLASS_NAME + "." + CIwLogger.GetMethodName("FullScreenBeginningCommandExecute");

            try {
                CDtDefines.Logger.LogFunctionStart(strMethodName, "Argument1 = {0}", i_parameter);

                // The two entry points differ only in the start type passed here, and the finally
                // block logs the end even if the routine throws.
                this.fullScreenCommandExecute(i_parameter, DtFullScreenStartType.Beginning);
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(strMethodName);
            }
        }

        /// <summary>
        /// フルスクリーンを現在のページから行う処理を実施する。
        /// </summary>
        /// <param name="i_parameter">i_parameter</param>
        internal void FullScreenCurrentCommandExecute(object i_parameter)
        {
            string strMethodName = CLASS_NAME + "." + CIwLogger.GetMethodName("FullScreenCurrentCommandExecute");

            try {
                CDtDefines.Logger.LogFunctionStart(strMethodName, "Argument1 = {0}", i_parameter);

                this.fullScreenCommandExecute(i_parameter, DtFullScreenStartType.Current);
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(strMethodName);
            }
        }

        /// <summary>
        /// フルスクリーン表示コマンドを実行する
        /// </summary>
        /// <param name="i_parameter">i_parameter</param>
        /// <param name="i_startType">i_startType</param>
        private void fullScreenCommandExecute(object i_parameter, DtFullScreenStartType i_startType)
        {
            // Any parameter other than trigger-action arguments is ignored, because the main
            // window is taken from their associated object.
            var actionArgs = i_parameter as CDtTriggerActionCommandArgs;
            if (actionArgs == null)
            {
                return;
            }

            // If pending editing cannot be fixed, full screen is not entered.
            bool isFixEditing = this.m_editorParameter.CommonStatusViewModel.FixEditing();
            if (!isFixEditing)
            {
                return;
            }
            // The object returned here is disposed when the block ends, including on an exception,
            // so the disabled state covers the whole full-screen session.
            using (m_editorParameter.CommonStatusViewModel.DeviceSettingsChangeManager.DisableDeviceSettingsChange()) {
                m_editorParameter.CommonStatusViewModel.MouseWithToolTipViewModel.SetIsOpenedAsync(false);

                if (i_startType == DtFullScreenStartType.Beginning)
                {
                    // Only the Beginning start type moves to page 0; Current keeps the page that
                    // is showing.
                    m_editorParameter.CommonStatusViewModel.DocumentViewModel.SetCurrentPageWithSelectPage(0);
                }


                Window mainWindow = actionArgs.AssociatedObject as Window;
                var editorViewModel = mainWindow.DataContext as CDtMainWindowViewModel;
                FrameworkElement workPaneElement = null;
                try {
                    // The mode flag is set inside the try, so the finally block clears it even
                    // when building or showing the window throws.
                    m_editorParameter.CommonStatusViewModel.IsFullScreenMode = true;

                    workPaneElement = editorViewModel.PanesViewModel.WorkPane;
                    // The work pane is taken out of the main window before the full-screen window
                    // is built and is put back in the finally block.
                    editorViewModel.PanesViewModel.WorkPane = null;

                    var fullScreenWindow = new CDtFullScreenWindow(mainWindow);
                    fullScreenWindow.DataContext = new CDtFullScreenWindowViewModel(
                        this.m_editorParameter.CommonStatusViewModel,
                         editorViewModel.ManuscriptWorkPane);
                    // ShowDialog blocks until the full-screen window closes, so the restore below
                    // runs only after that.
                    fullScreenWindow.ShowDialog();
                    //パーツのデータコンテキストを解放しないとEditorのVisibilityチェックを行ってしまい、
                    //FullScreenWindowのEditor部分がチラついてしまう。
                    fullScreenWindow.DataContext = null;
                }
                finally {
                    // The pane is written back only if it was captured, so an exception thrown
                    // before the capture does not replace the pane with null.
                    if (workPaneElement != null)
                    {
                        editorViewModel.PanesViewModel.WorkPane = workPaneElement;
                    }

                    m_editorParameter.CommonStatusViewModel.IsFullScreenMode = false;
                }
            }
        }

        /// <summary>
        /// フルスクリーン表示コマンドを実行出来るかを判定する
        /// </summary>
        /// <param name="parameter">パラメタ</param>
        /// <returns>コマンドを実行出来ればtrue、出来なければfalse</returns>
        internal bool CanFullScreenCommandExecute(object parameter)
        {
            // Requires at least one page, a current editing mode that is not modal, and no import
            // in progress; the parameter is not used.
            return 0 < m_editorParameter.CommonStatusViewModel.DocumentViewModel.Pages.Count
                && !m_editorParameter.CommonStatusViewModel.ModeManager.CurrentEditingMode.IsModal
                && !m_editorParameter.CommonStatusViewModel.ImportProcessor.IsImporting;
        }


        #endregion
    }
}
