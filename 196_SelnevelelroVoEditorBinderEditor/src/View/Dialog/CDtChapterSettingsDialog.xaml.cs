/*
 * Backs the chapter settings dialog. The public constructor creates a
 * CDtChapterSettingsDialogViewModel from the binder status view model, makes it the DataContext
 * and listens to its property changes. When the dialog loads, the tab control gets a fixed Height
 * and Width equal to the largest of its visible tabs, and the first visible tab is then selected.
 * After that, view model notifications keep the dialog's IsFunctionable in step and set the
 * initial focus once the view model reports InitializeComplete.
 */
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Editor.Binder.Editor.CustomControl;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Dialog;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Controls;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Selnevel.elroVo.Editor.Binder.Editor.View.Dialog
{
    /// <summary>
    /// CDtChapterSettingsDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class CDtChapterSettingsDialog : CDtFunctionableDialog
    {
        #region Constants

        /// <summary>ログ出力のクラス名</summary>
        private const string LOG_CLASS_NAME = "CDtChapterSettingsDialog";

        #endregion

        #region Fields

        /// <summary>ViewModel</summary>
        private CDtChapterSettingsDialogViewModel m_chapterSettingsDialogViewModel = null;

        #endregion

        #region GWT Generation Code

        /// <summary>
        /// The public constructor chains here through this(), so the XAML components exist and the
        /// icon is set before the view model is attached.
        /// </summary>
        private CDtChapterSettingsDialog()
        {
            InitializeComponent();

            Icon = CDtUIUtility.GetIcon();
        }

        #endregion

        #region CDtChapterSettingsDialog constructor

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="i_binderStatusViewModel">ViewModel</param>
        public CDtChapterSettingsDialog(CDtBinderStatusViewModel i_binderStatusViewModel)
            : this()
        {
            // One view model instance serves as the DataContext for bindings and as the field the
            // change handler reads, so the two always refer to the same object.
            m_chapterSettingsDialogViewModel = new CDtChapterSettingsDialogViewModel(i_binderStatusViewModel);
            DataContext = m_chapterSettingsDialogViewModel;
            // The subscription is made after the view model's constructor has run, so any
            // notifications it raises during its own construction are not handled here.
            m_chapterSettingsDialogViewModel.PropertyChanged += viewModelPropertyChangedEventHandler;
        }
        #endregion CDtChapterSettingsDialog constructor

        #region Event handler

        /// <summary>
        /// ダイアログ loadedイベントハンドラ。
        /// </summary>
        /// <param name="i_sender">イベント発行元オブジェクト</param>
        /// <param name="io_e">UIイベントデータ</param>
        private void loadedEventHandler(object i_sender, RoutedEventArgs io_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".loadedEventHandler", "Argument1 = {0} : Argument2 = {1}", new object[] { i_sender, io_e });

                // 最大サイズ取得
                int index = 0;
                // These hold running maxima over visible tabs only. Hidden tabs are skipped but
                // still advance index, so index always matches the tab's position in Items.
                double maxHeight = 0.0;
                double maxWidth = 0.0;
                foreach (TabItem tabItem in ChapterSettingsDialogTab.Items)
                {
                    if (tabItem.Visibility == Visibility.Visible)
                    {
                        // Selecting the tab and forcing UpdateLayout makes ActualHeight and
                        // ActualWidth reflect that tab's content now. Example: visible tabs
                        // measuring width 300 by height 200 and width 250 by height 420 give
                        // maxWidth 300 and maxHeight 420.
                        ChapterSettingsDialogTab.SelectedIndex = index;
                        ChapterSettingsDialogTab.UpdateLayout();

                        if (maxHeight < ChapterSettingsDialogTab.ActualHeight)
                        {
                            maxHeight = ChapterSettingsDialogTab.ActualHeight;
                        }

                        if (maxWidth < ChapterSettingsDialogTab.ActualWidth)
                        {
                            maxWidth = ChapterSettingsDialogTab.ActualWidth;
                        }
                    }

                    index++;
                }

                // ダイアログサイズとしてセット
                ChapterSettingsDialogTab.Height = maxHeight;
                // If no tab is visible, both maxima stay 0.0 and the tab control is given zero
                // height and width.
                ChapterSettingsDialogTab.Width = maxWidth;

                // The measuring loop leaves the last visible tab selected, so this second pass
                // selects the first visible one instead. If no tab is visible, the selection is
                // left unchanged.
                index = 0;
                foreach (TabItem tabItem in ChapterSettingsDialogTab.Items)
                {
                    if (tabItem.Visibility == Visibility.Visible)
                    {
                        ChapterSettingsDialogTab.SelectedIndex = index;
                        break;
                    }

                    index++;
                }
            }
            catch (OutOfMemoryException e)
            {
                // An out-of-memory error is logged and rethrown, without the message box that
                // other exceptions get.
                CDtDefines.Logger.LogErrorException(e);

                throw;
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);

                // These are the default module ID and return code, used when the exception is not
                // a CIwException. A CIwException supplies its own pair for the error code that is
                // shown.
                string moduleId = "BND";
                int returnCode = 30;
                CIwException localCIwException = e as CIwException;
                if (localCIwException != null)
                {
                    moduleId = localCIwException._ModuleId;
                    returnCode = localCIwException._ReturnCode;
                }

                string errorCode = CDtMessageBox.FormatErrorCode(moduleId, returnCode);
                // After the message box the exception is swallowed rather than rethrown, so a
                // failure here does not escape the Loaded handler.
                CDtMessageBox.ShowMessageBox(this, "MG_BND_0076", new string[] { errorCode });
            }
            finally
            {
                // This runs on success, on a handled error and on a rethrow, so each start log
                // gets a matching end log.
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".loadedEventHandler", "Result1 = {0}", new object[] { io_e });
            }
        }

        /// <summary>
        /// ViewModel（ CDtChapterSettingsDialogViewModel ）のプロパティ変更通知ハンドラ。
        /// </summary>
        /// <param name="i_sender">イベント発行元）</param>
        /// <param name="i_args">プロパティ変更通知イベントデータ</param>
        private void viewModelPropertyChangedEventHandler(object i_sender, PropertyChangedEventArgs i_args)
        {
            // There is no catch block, so an exception from the switch is logged as a function end
            // and then propagates to whoever raised PropertyChanged.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".viewModelPropertyChangedEventHandler", "Argument1 = {0} : Argument2 = {1}", new object[] { i_sender, i_args });

                // Property names not listed here are ignored.
                switch (i_args.PropertyName)
                {
                    // The view model's IsFunctionable is copied to the dialog's own
                    // IsFunctionable, inherited from CDtFunctionableDialog, each time it changes.
                    case "IsFunctionable":
                        {
                            // [処理概要]
                            // 有効状態の変更を反映します。
                            // [備考]
                            // なし
                            IsFunctionable = m_chapterSettingsDialogViewModel.IsFunctionable;
                            break;
                        }
                    // Initial focus is set only in response to this notification, never from the
                    // constructor or the Loaded handler.
                    case "InitializeComplete":
                        {
                            // [処理概要]
                            // ウィンドウ表示後フォーカス処理
                            // [備考]
                            // なし
                            setInitializeFocus();
                            break;
                        }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".viewModelPropertyChangedEventHandler", null);
            }
        }

        /// <summary>
        /// フォーカス設定
        /// </summary>
        private void setInitializeFocus()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".setInitializeFocus", null);

                // 使用するのフォーカスを設定します。
                if (this.UsePaperSettingsCheckBox.IsEnabled)
                {
                    // The paper settings checkbox takes priority and the page layout checkbox is
                    // the fallback. If neither is enabled, focus is not moved.
                    this.UsePaperSettingsCheckBox.Focus();
                }
                else if (this.UsePageLayoutCheckBox.IsEnabled)
                {
                    this.UsePageLayoutCheckBox.Focus();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".setInitializeFocus", null);
            }
        }
        #endregion Event handler
    }
}
