/*
 * A WPF dialog for the Word export setting, bound through DataContext to a CDtWordSettingsData
 * instance. The constructor remembers the OCR language selected when the dialog opens. The OK
 * button sets DialogResult to true and closes the window. The ShowDialog method declared here
 * writes the remembered language back when the dialog ends with false. The two shorter
 * constructors forward to the three-argument one, passing either no handle or no owner window.
 */
namespace Selnevel.elroVo.CommonUI.SettingDialog
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Reflection;
    using System.Windows;
    using Selnevel.elroVo.DocumentModel.Common.OutputSettings;

    /// <summary>
    /// Word Setting Dialog
    /// </summary>
    public partial class CDtWordSettingDialog : Window
    {
        /// <summary>
        /// ダイアログが管理している案件データ
        /// </summary>
        private CDtWordSettingsData m_wordSettingsData;

        /// <summary>
        /// ダイアログが管理している選択中のOCR言語
        /// </summary>
        private DtOCRLanguage m_selectedOcrLanguage = DtOCRLanguage.None;

        /// <summary>
        /// ダイアログが管理している案件データ
        /// </summary>
        /// <returns>案件データ</returns>
        public CDtWordSettingsData WordSettingsData
        {
            // Returns the same object given to the constructor, so edits made through data binding
            // are visible to the caller.
            get { return m_wordSettingsData; }
        }

        #region コンストラクタ

        /// <summary>
        /// Initializes a new instance of the CDtWordSettingDialog class.<br />
        /// Genaral Constructor
        /// </summary>
        /// <param name="i_ownerWindow">Owner Window</param>
        /// <param name="i_wordSettingsData">Word Setting Data</param>
        public CDtWordSettingDialog(Window i_ownerWindow, CDtWordSettingsData i_wordSettingsData)
            : this(i_ownerWindow, IntPtr.Zero, i_wordSettingsData)
        {
        }

        /// <summary>
        /// Initializes a new instance of the CDtWordSettingDialog class.<br />
        /// Dll Constructor
        /// </summary>
        /// <param name="i_ownerWindowHandle">Window Handle</param>
        /// <param name="i_wordSettingsData">Word Setting Data</param>
        public CDtWordSettingDialog(IntPtr i_ownerWindowHandle, CDtWordSettingsData i_wordSettingsData)
            : this(null, i_ownerWindowHandle, i_wordSettingsData)
        {
        }

        /// <summary>
        /// Initializes a new instance of the CDtWordSettingDialog class.<br />
        /// Normal Constructor
        /// </summary>
        /// <param name="i_ownerWindow">Owner Window</param>
        /// <param name="i_ownerWindowHandle">Window Handle</param>
        /// <param name="i_wordSettingsData">Word Setting Data</param>
        public CDtWordSettingDialog(Window i_ownerWindow, IntPtr i_ownerWindowHandle, CDtWordSettingsData i_wordSettingsData)
        {
            // Any exception in construction, including the null-argument check, is logged and
            // rethrown as CDtWordSettingException. Callers therefore see that type rather than
            // ArgumentNullException.
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "i_ownerWindow {0}, i_ownerWindowHandle {1}, i_wordSettingsData {2}",
                    i_ownerWindow,
                    i_ownerWindowHandle,
                    i_wordSettingsData);

                // 引数のチェック
                if (i_wordSettingsData == null)
                {
                    throw new ArgumentNullException("i_wordSettingsData");
                }

                // Set before InitializeComponent, so bindings created by the markup find the
                // settings object already in place.
                this.DataContext = i_wordSettingsData;
                m_wordSettingsData = i_wordSettingsData;
                // A snapshot of the language at open time, which ShowDialog writes back when the
                // dialog ends with false.
                m_selectedOcrLanguage = i_wordSettingsData.SelectedOCRLanguage;

                // 親ウインドウ設定
                CDtSettingCommon.InitializeDialog(this, i_ownerWindow, i_ownerWindowHandle);

                InitializeComponent();

                // Focus初期化
                LanguageComboBox.Focus();
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // The original exception is kept as the inner exception.
                throw new CDtWordSettingException("Failed to initialize CDtWordSettingDialog", ex);
            }
            finally
            {
                // This end log runs even when the exception above is rethrown.
                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);
            }
        }
        #endregion

        /// <summary>
        /// 決定ボタン押下時のイベント
        /// </summary>
        /// <param name="sender">イベント発生元：ボタン</param>
        /// <param name="e">ルーティングイベント</param>
        private void clickOkButtonEventHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);

                // Setting DialogResult throws InvalidOperationException when the window was not
                // shown modally. That exception is logged below instead of propagating.
                DialogResult = true;
                this.Close();
            }
            catch (InvalidOperationException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                // Reads DialogResult only for the log; it is still null if the assignment above
                // threw.
                CDtDefines.Logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "DialogResult {0}",
                    DialogResult);
            }
        }

        /// <summary>
        /// ダイアログを表示する
        /// キャンセルされた場合は選択中のOCR言語を元に戻す
        /// </summary>
        /// <returns>ダイアログの結果</returns>
        public new bool? ShowDialog()
        {
            // Stays null if base.ShowDialog throws. There is no catch here, so that exception
            // propagates after the finally block logs.
            bool? dialogResult = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);

                // This method hides Window.ShowDialog rather than overriding it. A call through a
                // Window-typed reference runs the base method and skips the restore below.
                dialogResult = base.ShowDialog();
                // A WPF window closed without pressing OK also returns false. If the user picks
                // another language and then closes the window, the language is set back to the
                // snapshot.
                if (dialogResult == false)
                {
                    // キャンセル処理
                    WordSettingsData.SelectedOCRLanguage = m_selectedOcrLanguage;
                }
            }
            finally
            {
                // This log records the window's DialogResult property, while the end log records
                // the returned value.
                CDtDefines.Logger.LogCommand(
                    false,
                    this.ToString(),
                    "DialogResult[{0}]",
                    DialogResult);

                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "dialogResult[{0}]", dialogResult);
            }

            return dialogResult;
        }
    }
}
