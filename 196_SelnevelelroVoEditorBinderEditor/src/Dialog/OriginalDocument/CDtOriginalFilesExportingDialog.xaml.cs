/*
 * A window shown while original document files are exported. It can close only after DialogResult
 * has been set to true; any other close attempt, such as the title-bar button, Alt+F4 or Close()
 * with no result, is vetoed in the Closing handler. On load it is placed against its owner, and
 * failures there are logged and rethrown.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;

using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Binder.Editor.Dialog.OriginalDocument
{
    /// <summary>
    /// 原稿ファイル出力中ダイアログ
    /// </summary>
    public partial class CDtOriginalFilesExportingDialog : Window
    {
        #region private constant valiable

        /// <summary>ログ出力用クラス名</summary>
        private const string LOG_CLASS_NAME = "CDtOriginalFilesExportingDialog";

        #endregion


        #region constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtOriginalFilesExportingDialog()
        {
            // The icon is set after InitializeComponent, so it replaces any icon given in the
            // XAML.
            InitializeComponent();
            this.Icon = CDtUIUtility.GetIcon();
        }

        #endregion


        #region public method

        /// <summary>
        /// 文字列変換
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            // The text is the base Window text with a "Base: " prefix, for example "Base: "
            // followed by the type name and title.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }

        #endregion

        #region private function

        /// <summary>
        /// ダイアログのクローズ時に発生するイベントのハンドラ
        /// </summary>
        /// <param name="i_sender">イベントの発生元</param>
        /// <param name="i_e">イベントデータ</param>
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", Justification = "thisを引数に設定している為、Disposeを行わない。")]
        private void window_Closing(object i_sender, System.ComponentModel.CancelEventArgs i_e)
        {
            CDtDefines.Logger.LogLocalFunctionStart("CDtOriginalFilesExportingDialog.window_Closing", "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);
            // For a window shown with ShowDialog, setting DialogResult to true closes it and
            // reaches this handler with true, so only that path lets it close; a null or false
            // result keeps it open.
            if (this.DialogResult == true)
            {
                // 終了ボタンが押下された場合。
                i_e.Cancel = false;
            }
            else
            {
                // 終了ボタンが押下された場合以外。
                i_e.Cancel = true;
            }
            
            // The event args are logged after Cancel is decided, so the log records the outcome of
            // the close attempt.
            CDtDefines.Logger.LogLocalFunctionEnd("CDtOriginalFilesExportingDialog.window_Closing", "Result1 = {0}", i_e);
        }

        /// <summary>
        /// ウィンドウの表示後に発生するイベントのハンドラ
        /// </summary>
        /// <param name="i_sender">イベントの発生元</param>
        /// <param name="io_e">イベントデータ</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "UI層でハンドリングするため、catch(Exception)で catchして、Throwで再スローします。")]
        private void loadedEventHandler(object i_sender, RoutedEventArgs io_e)
        {
            try
            {
                // The sender and event args are logged before the window is positioned, so the
                // start entry is written even when placement fails.
                CDtDefines.Logger.LogLocalFunctionStart("CDtOriginalFilesExportingDialog.loadedEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, io_e);
                // ウィンドウの表示場所を画面中央に配置する。
                CDtCommonUIControlsUtility.SetWindowStartupLocation(this, this.Owner);
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtOriginalFilesExportingDialog.loadedEventHandler");
            }
        }

        #endregion
    }
}
