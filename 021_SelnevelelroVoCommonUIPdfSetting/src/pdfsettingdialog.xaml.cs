/*
 * Shows a modal PDF output settings dialog that edits a settings object and reports the user's
 * choice through DialogResult. The private constructor does its set-up in a fixed order. It binds
 * the dialog to the object returned by CopyToSettingData and hides features the setting type does
 * not allow. It then applies the password mode and clears dependent options so a checked child
 * never outlives an unchecked parent. Only after that does it subscribe to PropertyChanged. Click
 * handlers keep the enabled state of dependent controls in step with the bound flags, and the OK
 * handler closes the dialog only after the password check succeeds.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Globalization;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.CommonUI.PdfSettingDialog
{
    /// <summary>
    /// CDtPdfメイン画面を表示する。
    /// </summary>
    public partial class CDtPdfSettingDialog : Window
    {
        /// <summary>CDtPdf情報</summary>
        private CDtPdfSettingsData m_pdfSettingsData;

        /// <summary>
        /// CDtPdf情報
        /// </summary>
        public CDtPdfSettingsData PdfSettingsData
        {
            // Returns the object the dialog was bound to during construction; read it after
            // ShowDialog returns true to get the edited settings. Handlers in this class change
            // this object while the dialog is open, and nothing here reverts those changes when
            // the user cancels.
            get { return m_pdfSettingsData; }
        }

        /// <summary>
        /// コンストラクタ（ISC/オーナーハンドル指定）
        /// </summary>
        /// <param name="i_ownerWindowHandle">オーナー窓ハンドル</param>
        /// <param name="i_pdfSettingsData">Pdf設定データ</param>
        /// <param name="i_settingType">pdf設定タイプ</param>
        public CDtPdfSettingDialog(IntPtr i_ownerWindowHandle, CDtPdfSettingsData i_pdfSettingsData, DtTiffSettingType i_settingType)
            : this(null, i_ownerWindowHandle, i_pdfSettingsData, i_settingType, true)
        {
        }

        /// <summary>
        /// コンストラクタ（パスワードフラグ/ISC/オーナーハンドル指定）
        /// </summary>
        /// <param name="i_ownerWindowHandle">オーナー窓ハンドル</param>
        /// <param name="i_pdfSettingsData">Pdf設定データ</param>
        /// <param name="i_settingType">pdf設定タイプ</param>
        /// <param name="i_isPassword">パスワードを設定するか</param>
        public CDtPdfSettingDialog(IntPtr i_ownerWindowHandle, CDtPdfSettingsData i_pdfSettingsData, DtTiffSettingType i_settingType, bool i_isPassword)
            : this(null, i_ownerWindowHandle, i_pdfSettingsData, i_settingType, i_isPassword)
        {
        }

        /// <summary>
        /// コンストラクタ（オーナー指定）
        /// </summary>
        /// <param name="i_ownerWindow">オーナー窓</param>
        /// <param name="i_pdfSettingsData">Pdf設定データ</param>
        /// <param name="i_settingType">pdf設定タイプ</param>
        public CDtPdfSettingDialog(Window i_ownerWindow, CDtPdfSettingsData i_pdfSettingsData, DtTiffSettingType i_settingType)
            : this(i_ownerWindow, IntPtr.Zero, i_pdfSettingsData, i_settingType, true)
        {
        }

        /// <summary>
        /// コンストラクタ（パスワードフラグ/オーナー指定）
        /// </summary>
        /// <param name="i_ownerWindow">オーナー窓</param>
        /// <param name="i_pdfSettingsData">Pdf設定データ</param>
        /// <param name="i_settingType">pdf設定タイプ</param>
        /// <param name="i_isPassword">パスワードを設定するか</param>
        public CDtPdfSettingDialog(Window i_ownerWindow, CDtPdfSettingsData i_pdfSettingsData, DtTiffSettingType i_settingType, bool? i_isPassword)
            : this(i_ownerWindow, IntPtr.Zero, i_pdfSettingsData, i_settingType, i_isPassword)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_ownerWindow">オーナー窓</param>
        /// <param name="i_pdfSettingsData">Pdf設定データ</param>
        /// <param name="i_settingType">pdf設定タイプ</param>
        /// <param name="i_ownerWindowHandle">オーナー窓ハンドル</param>
        /// <param name="i_isPassword">パスワードを設定するか</param>
        private CDtPdfSettingDialog(Window i_ownerWindow, IntPtr i_ownerWindowHandle, CDtPdfSettingsData i_pdfSettingsData, DtTiffSettingType i_settingType, bool? i_isPassword)
        {
            // Any failure, including the null-data case, is logged and rethrown as
            // CDtPdfSettingException with the original exception as inner exception. Callers
            // therefore catch that type, never a bare ArgumentNullException.
            try
            {
                CDtPdfSettingCommon.Logger.LogFunctionStart(this.GetType().Name + "." +
                    CIwLogger.GetMethodName(),
                    "i_ownerWindow {0}, i_ownerWindowHandle {1}, i_pdfSettingsData {2}, i_settingType {3}, i_isPassword {4}",
                    i_ownerWindow, i_ownerWindowHandle, i_pdfSettingsData, i_settingType.ToString(), i_isPassword);

                // Runs before InitializeComponent and receives either an owner window or a native
                // owner handle. The Window overloads pass IntPtr.Zero for the handle, and the
                // IntPtr overloads pass null for the window.
                CDtPdfSettingCommon.InitializeDialog(this, i_ownerWindow, i_ownerWindowHandle);

                this.InitializeComponent();

                if (i_pdfSettingsData != null)
                {
                    // The dialog binds to and edits the object returned by CopyToSettingData, not
                    // i_pdfSettingsData itself. Every later step in this constructor and every
                    // handler works on m_pdfSettingsData.
                    m_pdfSettingsData = i_pdfSettingsData.CopyToSettingData();
                    // Bindings that resolve through DataContext read and write this object.
                    this.DataContext = m_pdfSettingsData;

                    // ViewerダイアログからのPDF設定はTIFF画像化と高速Web表示最適化非対応に設定
                    if (DtTiffSettingType.MaskImagedPdf.Equals(i_settingType))
                    {
                        // For MaskImagedPdf the imaged PDF option and its detail settings are
                        // cleared. The detail-settings button and both resolution warnings test
                        // ImagedPdfSetting for null, so for this type they do nothing.
                        m_pdfSettingsData.IsConvertImagedPdf = false;
                        m_pdfSettingsData.ImagedPdfSetting = null;
                        // Hidden rather than Collapsed keeps the layout space of the removed
                        // controls, so the rest of the window does not shift.
                        m_isConvertImagedPdfCheckBox.Visibility = Visibility.Hidden;
                        m_convertImagedPdfButton.Visibility = Visibility.Hidden;

                        // ViewerダイアログからのPDF設定はPDF/A対応に非対応に設定
                        m_pdfSettingsData.ConvertPdfAVersion = DtPdfAVersion.None;
                        m_convertPdfAVersionCheckBox.Visibility = Visibility.Hidden;
                    }

                    // パスワード制御
                    if (i_isPassword != null)
                    {
                        // パスワードをこのターンで設定しない場合はパスワード情報を復元する。
                        if (((bool)i_isPassword) == false)
                        {
                            // With i_isPassword false, the password flags are cleared and the
                            // encryption level and three permissions are reset to fixed values,
                            // overriding the passed-in data. True keeps the passed-in password
                            // data. The IntPtr overload that takes a bool can never produce null,
                            // and both three-argument overloads pass true.
                            m_pdfSettingsData.RequirePassword = false;
                            m_pdfSettingsData.RequireOpenDocumentPassword = false;
                            m_pdfSettingsData.RequireEditDocumentPassword = false;

                            m_pdfSettingsData.SelectedCompatibility = DtPdfEncryptionLevel.Pdf128BitAes128Bit;
                            m_pdfSettingsData.SelectedPrintingAllowed = DtPdfPrintPermission.HighResolutionQuality;
                            m_pdfSettingsData.SelectedChangeAllowed = DtPdfEditPermission.InsertDeleteCreateExtractRotateModifyPage;
                            m_pdfSettingsData.SelectedCopyContents = DtPdfContentsCopyPermission.Approve;
                        }
                        
                        // パスワードをこのターンで設定するか否かを制御する。
                        m_passwordGrid.IsEnabled = ((bool)i_isPassword);
                    }
                    else
                    {
                        // With null the password section is hidden, but the flags in the data are
                        // not touched here. setChildControlData and the PDF/A check below can
                        // still clear them.
                        m_passwordGrid.Visibility = Visibility.Hidden;
                        m_passwordSeparator.Visibility = Visibility.Hidden;
                    }

                    // パスワードの初期表示を制御する。
                    isEnableSetPassword(m_pdfSettingsData.RequirePassword);
                    // isEnableSetPassword enables only the two child checkboxes, so the fields
                    // under each child are enabled here from the stored child flags. The
                    // encryption level text is filled explicitly because the PropertyChanged
                    // subscription that keeps it current is attached only later.
                    if (m_pdfSettingsData.RequirePassword == true)
                    {
                        setEncryptionLevelText(m_pdfSettingsData.SelectedCompatibilityData.ID);
                        isEnabledRequireOpen(m_pdfSettingsData.RequireOpenDocumentPassword);
                        isEnabledRequireEdit(m_pdfSettingsData.RequireEditDocumentPassword);
                    }

                    // 全文検索可能PDF変換機能の有効制御を適用する。
                    setSearchablePDF(i_settingType);

                    // チェックを入れていない場合は他の項目のチェックを外すなどの整合性を保つための処理。
                    setChildControlData();

                    // 適合PDF
                    isEnabledConvertPdfAVersion();

                    // 暗号化/デクリプションレベル文字列を設定する。
                    m_pdfSettingsData.PropertyChanged += dataPropertyChanged;

                    // 最初にフォーカスが当たる項目を設定する
                    if (DtTiffSettingType.MaskImagedPdf.Equals(i_settingType))
                    {
                        // The PDF/A checkbox is hidden for MaskImagedPdf, so initial focus goes to
                        // the compression combo box instead.
                        CompressionSettingsComboBox.Focus();
                    }
                    else
                    {
                        m_convertPdfAVersionCheckBox.Focus();
                    }
                }
                else
                {
                    throw new ArgumentNullException("i_pdfSettingsData", "i_pdfSettingsData is null");
                }
            }
            catch (Exception err)
            {
                CDtPdfSettingCommon.Logger.LogErrorException(err);
                throw new CDtPdfSettingException("Failed to initialize CDtPdfSettingDialog ", err);
            }
            finally
            {
                // Logs the end of the constructor whether set-up succeeded or threw.
                CDtPdfSettingCommon.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        #region イベントハンドラ

        /// <summary>
        /// Closingイベントのイベントハンドラ
        /// </summary>
        /// <param name="i_sender">イベント発行物</param>
        /// <param name="i_e">イベント引数</param>
        private void windowClosingEventHandler(object i_sender, System.ComponentModel.CancelEventArgs i_e)
        {
            // Closing by the window frame or system menu leaves DialogResult unset, so this marks
            // it false. A true already set by the OK handler is kept.
            judgeCloseButtonClicked();
        }

        /// <summary>
        /// キャンセルボタンイベントハンドラ
        /// </summary>
        /// <param name="i_sender">イベント発行物</param>
        /// <param name="i_e">イベント引数</param>
        private void clickCancelButtonEventHandler(object i_sender, RoutedEventArgs i_e)
        {
            // Setting DialogResult on a window shown with ShowDialog closes it, so this call both
            // marks the result false and closes the dialog.
            judgeCloseButtonClicked();
        }

        /// <summary>
        /// パスワード設定クリックイベントハンドラ
        /// </summary>
        /// <param name="i_sender">イベント発行物</param>
        /// <param name="i_e">イベント引数</param>
        private void clickPasswordDocumentHandler(object i_sender, RoutedEventArgs i_e)
        {
            //メインチェックの状態に応じて制御を切り替える
            isEnableSetPassword(m_pdfSettingsData.RequirePassword);
        }

        /// <summary>
        /// [PasswordRequiredToOpen]クリックイベントハンドラ
        /// </summary>
        /// <param name="i_sender">イベント発行物</param>
        /// <param name="i_e">イベント引数</param>
        private void clickBoxRequireOpenDocumentHandler(object i_sender, RoutedEventArgs i_e)
        {
            //メインチェックの状態に応じて制御を切り替える
            isEnabledRequireOpen(m_pdfSettingsData.RequireOpenDocumentPassword);
        }

        /// <summary>
        /// [PasswordRequiredToChangeTheDocument]クリックイベントハンドラ
        /// </summary>
        /// <param name="i_sender">イベント発行物</param>
        /// <param name="i_e">イベント引数</param>
        private void clickRequireEditDocumentHandler(object i_sender, RoutedEventArgs i_e)
        {
            // By the time Click fires, the checkbox has toggled and its binding has written
            // RequireEditDocumentPassword, so this reads the new state. Turning the permissions
            // password on resets printing, changes and copying to NotAllowed. Turning it off keeps the
            // current choices. Each value is assigned only when it differs.
            if (m_pdfSettingsData.RequireEditDocumentPassword)
            {
                if (!DtPdfPrintPermission.NotAllowed.Equals(m_pdfSettingsData.SelectedPrintingAllowed))
                {
                    m_pdfSettingsData.SelectedPrintingAllowed = DtPdfPrintPermission.NotAllowed;
                }

                if (!DtPdfEditPermission.NotAllowed.Equals(m_pdfSettingsData.SelectedChangeAllowed))
                {
                    m_pdfSettingsData.SelectedChangeAllowed = DtPdfEditPermission.NotAllowed;
                }

                if (!DtPdfContentsCopyPermission.NotAllowed.Equals(m_pdfSettingsData.SelectedCopyContents))
                {
                    m_pdfSettingsData.SelectedCopyContents = DtPdfContentsCopyPermission.NotAllowed;
                }
            }
            
            //メインチェックの状態に応じて制御を切り替える
            isEnabledRequireEdit(m_pdfSettingsData.RequireEditDocumentPassword);
        }

        /// <summary>
        /// 画像化PDF詳細設定ボタン押下時のイベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発火物</param>
        /// <param name="e">イベントパラメータ</param>
        private void clickImagedPdfSettingHandler(object sender, RoutedEventArgs e)
        {
            // Without an ImagedPdfSetting, as is always the case for MaskImagedPdf, the button
            // does nothing.
            if (m_pdfSettingsData.ImagedPdfSetting != null )
            {
                // The child dialog is given the object returned by Clone(). ImagedPdfSetting is
                // reassigned only when the child's DialogResult is true; cancel or close leaves
                // the stored reference as it was.
                var dialog = new CDtTiffSettingDialog(this, m_pdfSettingsData.ImagedPdfSetting.Clone() as CDtTiffSettingsData);
                dialog.ShowDialog();

                // OKボタン押下時
                if (dialog.DialogResult != null && dialog.DialogResult.Value)
                {
                    m_pdfSettingsData.ImagedPdfSetting = dialog.TiffSettingData.Clone() as CDtTiffSettingsData;
                }
            }
        }

        /// <summary>
        /// OCR設定ボタン押下時のイベントハンドラ
        /// </summary>
        /// <param name="i_sender">イベント発行物</param>
        /// <param name="i_e">イベント引数</param>
        private void clickTextRecognizeSettingHandler(object i_sender, System.Windows.RoutedEventArgs i_e)
        {
            // 解像度の変更可否、変更理由を取得し、警告メッセージを表示
            if (m_pdfSettingsData.ImagedPdfSetting != null && m_pdfSettingsData.ImagedPdfSetting.SetResolutionSettings())
            {
                // SetResolutionSettings is called for its bool result, and the message with this
                // ID is shown only when it returns true. The same check runs after the window is
                // first rendered with a different ID, so the warning can appear both on opening
                // and from this button.
                var id = "UPS06005";
                var messageData = CDtMessageBoxHelper.GetMessageData("MG_FLV_0324", id);
                CDtMessageBoxHelper.ShowMessageBox(this, messageData);
            }
        }

        /// <summary>
        /// 暗号化/デクリプションレベル文字列を更新する。
        /// </summary>
        /// <param name="sender">イベント発行物</param>
        /// <param name="e">イベント引数</param>
        private void dataPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of SelectedCompatibilityData refreshes the encryption text. The name
            // is matched case-sensitively, and every other property change is ignored.
            if (string.Compare("SelectedCompatibilityData", e.PropertyName, StringComparison.Ordinal) == 0)
            {
                setEncryptionLevelText(PdfSettingsData.SelectedCompatibilityData.ID);
            }
        }

        /// <summary>
        /// 暗号化/デクリプションレベル文字列を設定する。
        /// </summary>
        /// <param name="i_electedCompatibilityID">互換性情報</param>
        private void setEncryptionLevelText(int i_electedCompatibilityID)
        {
            // The ID is cast to DtPdfEncryptionLevel, and an ID matching none of the four cases
            // leaves the current text unchanged. TryFindResource returns null for a missing key,
            // and "as string" gives null for a non-string resource, so the label would then show
            // empty text.
            switch ((DtPdfEncryptionLevel)i_electedCompatibilityID)
            {
                case DtPdfEncryptionLevel.Pdf40Bit:
                    this.EncryptionLevel.Text = Application.Current.TryFindResource("GL_FLV_0035_0009") as string;
                    break;
                case DtPdfEncryptionLevel.Pdf128Bit:
                    this.EncryptionLevel.Text = Application.Current.TryFindResource("GL_FLV_0035_0010") as string;
                    break;
                case DtPdfEncryptionLevel.Pdf128BitAes128Bit:
                    this.EncryptionLevel.Text = Application.Current.TryFindResource("GL_FLV_0035_0011") as string;
                    break;
                case DtPdfEncryptionLevel.Pdf2_0Aes256Bit:
                    this.EncryptionLevel.Text = Application.Current.TryFindResource("GL_FLV_0035_0033") as string;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// OKボタンクリックイベントハンドラ
        /// </summary>
        /// <param name="sender">イベント発行物</param>
        /// <param name="e">イベント引数</param>
        private void clickOkButtonEventHandler(object sender, System.Windows.RoutedEventArgs e)
        {
            // Starts as None so the finally block logs None if CheckPassword throws.
            var result = DtPdfPasswordCheckResult.None;

            try
            {
                CDtPdfSettingCommon.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                // CheckPassword receives both typed passwords and this window. Each error result
                // below moves keyboard focus to the control to correct and leaves the dialog open.
                // Any result not listed, None included, also keeps the dialog open with focus
                // unchanged.
                result = CDtPdfSettingCommon.CheckPassword(m_pdfSettingsData, this.DocumentOpenPasswordBox.Password, this.ChangePermissionsPasswordBox.Password, this);

                if (DtPdfPasswordCheckResult.Success.Equals(result))
                {
                    // Setting DialogResult on a modal window closes it. The closing check then
                    // finds a value already set and keeps true.
                    this.DialogResult = true;
                    this.Close();
                }
                else if (DtPdfPasswordCheckResult.ErrorSetEitherPassword.Equals(result))
                {
                    Keyboard.Focus(this.OpenDocumentPasswordCheckBox);
                }
                else if (DtPdfPasswordCheckResult.ErrorOpenPassword.Equals(result))
                {
                    Keyboard.Focus(this.DocumentOpenPasswordBox);
                }
                else if (DtPdfPasswordCheckResult.ErrorOwnerPassword.Equals(result))
                {
                    Keyboard.Focus(this.ChangePermissionsPasswordBox);
                }
            }
            finally
            {
                CDtPdfSettingCommon.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "result {0}", result);
            }
        }


        /// <summary>
        /// PDF/A変換 クリックイベントハンドラ
        /// </summary>
        /// <param name="i_sender">イベント発行物</param>
        /// <param name="i_e">イベント引数</param>
        private void clickConvertPdfAVersionCheckBoxHandler(object i_sender, RoutedEventArgs i_e)
        {
            isEnabledConvertPdfAVersion();
        }

        /// <summary>
        /// 読み込み完了イベントハンドラ
        /// </summary>
        /// <param name="i_sender">イベント発行物</param>
        /// <param name="i_e">イベント引数</param>
        private void windowLoadedEventHandler(object i_sender, RoutedEventArgs i_e)
        {
            // i_ocrLanguageComboBoxが表示されているときは動的に文言の長さ調整を行う
            if (Visibility.Visible.Equals(m_ocrLanguageComboBox.Visibility))
            {
                // Worked example: left and right margins of 12 give 24, so with an optimize grid
                // 400 wide the label becomes 376 wide. If the grid is not wider than the margins,
                // the width is left as it was.
                var margin = m_TextRecognizeCautionLabel.Margin.Left + m_TextRecognizeCautionLabel.Margin.Right;
                if (margin < m_optimizeGrid.ActualWidth)
                {
                    // 最適化グリッドの幅からマージン分を差し引いた値にする。
                    m_TextRecognizeCautionLabel.Width = m_optimizeGrid.ActualWidth - margin;
                }
                // The label is made visible only when the OCR language combo box is shown.
                // setSearchablePDF hides that combo box unless the type is ImagedPdf and the
                // searchable PDF feature is enabled.
                m_TextRecognizeCautionLabel.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// メイン画面がすべて表示された後に実行するイベントハンドラ
        /// </summary>
        /// <param name="i_sender">イベント発行物</param>
        /// <param name="i_e">イベント引数</param>
        private void windowContentRenderedEventHandler(object i_sender, EventArgs i_e)
        {
            // 解像度の変更可否、変更理由を取得し、警告メッセージを表示
            if (m_pdfSettingsData.ImagedPdfSetting != null && m_pdfSettingsData.ImagedPdfSetting.SetResolutionSettings())
            {
                // Runs on ContentRendered, after the window has been drawn, so the message box
                // appears over the visible dialog.
                var id = "UPS06004";
                var messageData = CDtMessageBoxHelper.GetMessageData("MG_FLV_0324", id);
                CDtMessageBoxHelper.ShowMessageBox(this, messageData);
            }
        }

        #endregion

        #region 表示制御

        /// <summary>
        /// ダイアログの設定を確認しずに閉じられた場合、設定を保持しないように設定する。
        /// </summary>
        private void judgeCloseButtonClicked()
        {
            // A true set by the OK handler is never overwritten. Only an unset result becomes
            // false, so callers get false instead of null on cancel or close.
            if (!DialogResult.HasValue)
            {
                DialogResult = false;
            }
        }

        /// <summary>
        /// パスワード設定の表示を変更する。
        /// </summary>
        /// <param name="i_isEnable">パスワードを設定するか</param>
        private void isEnableSetPassword(bool i_isEnable)
        {
            //互換性
            this.CompatibilityLabel.IsEnabled = i_isEnable;
            // The compatibility choice only matters with a password, so it follows the main
            // password flag.
            this.CompatibilityComboBox.IsEnabled = i_isEnable;

            //共通コントロール
            this.OpenDocumentPasswordCheckBox.IsEnabled = i_isEnable;
            this.RequireEditDocumentPasswordCheckBox.IsEnabled = i_isEnable;

            // These text elements are recoloured with the system text or gray text brush instead
            // of having IsEnabled changed.
            if (i_isEnable)
            {
                this.EncryptionLevel.Foreground = System.Windows.SystemColors.ControlTextBrush;
                this.CompatibilityTextBlock.Foreground = System.Windows.SystemColors.ControlTextBrush;
            }
            else
            {
                this.EncryptionLevel.Foreground = System.Windows.SystemColors.GrayTextBrush;
                this.CompatibilityTextBlock.Foreground = System.Windows.SystemColors.GrayTextBrush;
            }

            //直前の設定を保持しない仕様のため、未設定時、配下はすべて未設定となるようにする。
            if (i_isEnable == false)
            {
                // Disabling unchecks both child checkboxes and disables their fields. Enabling
                // restores neither: the child checkboxes become enabled but keep their state, and
                // the fields under them stay as they are until a child checkbox is clicked.
                this.OpenDocumentPasswordCheckBox.IsChecked = i_isEnable;
                isEnabledRequireOpen(i_isEnable);

                this.RequireEditDocumentPasswordCheckBox.IsChecked = i_isEnable;
                isEnabledRequireEdit(i_isEnable);
            }
        }

        /// <summary>
        /// 開くパスワードに関連する項目を有効化/無効化する。
        /// </summary>
        /// <param name="i_isEnable">開くパスワードを設定するか</param>
        private void isEnabledRequireOpen(bool i_isEnable)
        {
            this.DocumentOpenPasswordLabel.IsEnabled = i_isEnable;
            this.DocumentOpenPasswordBox.IsEnabled = i_isEnable;
        }

        /// <summary>
        /// 権限パスワードに関連する項目を有効化/無効化する。
        /// </summary>
        /// <param name="i_isEnable">権限パスワードを設定するか</param>
        private void isEnabledRequireEdit(bool i_isEnable)
        {
            // All three permission selections and the permissions password are switched together,
            // so none of them can be edited without the others.
            this.PrintingAllowedLabel.IsEnabled = i_isEnable;
            this.PrintingAllowedComboBox.IsEnabled = i_isEnable;
            this.ChangesAllowedLabel.IsEnabled = i_isEnable;
            this.ChangesAllowedComboBox.IsEnabled = i_isEnable;
            this.CopyingofContentsLabel.IsEnabled = i_isEnable;
            this.CopyingofContentsComboBox.IsEnabled = i_isEnable;
            this.ChangePermissionsPasswordLabel.IsEnabled = i_isEnable;
            this.ChangePermissionsPasswordBox.IsEnabled = i_isEnable;
        }

        /// <summary>
        /// 全文検索可能PDF変換機能の有効制御を適用する。
        /// </summary>
        /// <param name="i_settingType">設定タイプ</param>
        private void setSearchablePDF(DtTiffSettingType i_settingType)
        {
            // Hides the OCR options unless the setting type is exactly ImagedPdf and
            // CDtSearchablePdfData.Instance.IsEnabled is true. For example, MaskImagedPdf, or
            // ImagedPdf with the feature off, both take this branch. The flags are cleared as well
            // as hidden, so no hidden option stays on.
            if (!DtTiffSettingType.ImagedPdf.Equals(i_settingType) || !CDtSearchablePdfData.Instance.IsEnabled)
            {
                // 全文検索可能PDF変換機能が無効された場合、
                // 全文検索可能PDF変換機能と向きの自動調整・角度補正の全オプションを全部チェックを外す。
                m_pdfSettingsData.IsTextRecognize = false;
                m_isTextRecognizeCheckBox.Visibility = Visibility.Hidden;
                m_ocrLanguageLabel.Visibility = Visibility.Hidden;
                m_ocrLanguageComboBox.Visibility = Visibility.Hidden;
                m_TextRecognizeCautionLabel.Visibility = Visibility.Hidden;
                m_pdfSettingsData.IsOrientationCorrection = false;
                m_isOrientationCorrectionCheckBox.Visibility = Visibility.Hidden;
                m_pdfSettingsData.IsSkewCorrection = false;
                m_isSkewCorrectionCheckBox.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// チェックを入れていない場合は他の項目のチェックを外すなどの整合性を保つための処理。
        /// </summary>
        private void setChildControlData()
        {
            // 画像化PDFが無効の場合、全文検索可能PDF変換機能を無効状態に制御する
            if (!m_pdfSettingsData.IsConvertImagedPdf && m_pdfSettingsData.IsTextRecognize)
            {
                // Example: IsConvertImagedPdf false with IsTextRecognize true clears text
                // recognition. The next check then clears orientation and skew correction as well,
                // so the order of these two checks matters.
                m_pdfSettingsData.IsTextRecognize = false;
            }

            if (!m_pdfSettingsData.IsTextRecognize)
            {
                if (m_pdfSettingsData.IsOrientationCorrection)
                {
                    m_pdfSettingsData.IsOrientationCorrection = false;
                }
                
                if (m_pdfSettingsData.IsSkewCorrection)
                {
                    m_pdfSettingsData.IsSkewCorrection = false;
                }
            }

            // パスワードが無効の場合、配下を無効状態に制御する
            if (!m_pdfSettingsData.RequirePassword)
            {
                // Each flag is written only when it is true, so a flag that is already false is
                // not assigned again.
                if (m_pdfSettingsData.RequireOpenDocumentPassword)
                {
                    m_pdfSettingsData.RequireOpenDocumentPassword = false;
                }
                
                if (m_pdfSettingsData.RequireEditDocumentPassword)
                {
                    m_pdfSettingsData.RequireEditDocumentPassword = false;
                }

            }
        }

        /// <summary>
        /// PDF/A変換を有効化
        /// </summary>
        private void isEnabledConvertPdfAVersion()
        {
            // PDF/A変換の設定中は、他の設定を無視するために未設定の状態に戻す。
            if (m_pdfSettingsData.ConvertPdfAVersion != DtPdfAVersion.None)
            {
                // With any PDF/A version other than None, fast web view, font non-embedding and
                // the password are cleared. Switching back to None does not restore them.
                m_pdfSettingsData.IsLinearized = false;
                m_pdfSettingsData.IsUnembeddedFont = false;
                m_pdfSettingsData.RequirePassword = false;
            }

            // PDF/A変換を設定された場合は、高速Web表示と指定のフォントの非埋め込み設定はできないので非活性にする。
            bool isEnable = false;
            // Example: PdfA1b gives isEnable false, which disables the two checkboxes and the
            // password checkbox; None gives true.
            if (m_pdfSettingsData.ConvertPdfAVersion == DtPdfAVersion.None)
            {
                isEnable = true;
            }

            this.m_isLinearizedCheckBox.IsEnabled = isEnable;
            this.m_isUnembeddedFont.IsEnabled = isEnable;

            //共通コントロール
            this.SetPasswordCheckBox.IsEnabled = isEnable;
            // Called with the possibly just-cleared RequirePassword, so turning PDF/A on also
            // unchecks both child password checkboxes and disables their fields.
            isEnableSetPassword(m_pdfSettingsData.RequirePassword);
        }
        #endregion

        #region IDialog メンバ

        /// <summary>
        /// ダイアログを表示します。
        /// </summary>
        /// <returns>ダイアログの戻り値</returns>
        public new bool? ShowDialog()
        {
            // Declared with new, so it hides Window.ShowDialog. The logging here runs only when
            // the call is made through a CDtPdfSettingDialog reference, not through a Window
            // reference.
            bool? dialogResult = null;

            try
            {
                CDtPdfSettingCommon.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName());

                dialogResult = base.ShowDialog();
            }
            finally
            {
                // Logged in finally so the outcome is recorded even if base.ShowDialog throws.
                // Both the DialogResult property and the returned value are logged.
                CDtPdfSettingCommon.Logger.LogCommand(false, this.ToString(), "DialogResult[{0}]", this.DialogResult);

                CDtPdfSettingCommon.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), "dialogResult[{0}]", dialogResult);
            }
            return dialogResult;
        }
        #endregion
    }

    /// <summary>
    /// CDtPdfAVersionをboolに変換するクラス
    /// </summary>
    public class CDtPdfAVersionToBooleanConverter : IValueConverter
    {
        /// <summary>
        /// PDF/A-1bの場合にtrueを、それ以外の場合はfalseを返す
        /// </summary>
        /// <param name="value">変換オブジェクト</param>
        /// <param name="targetType">変換型</param>
        /// <param name="parameter">パラメータ</param>
        /// <param name="culture">国別設定</param>
        /// <returns>変換結果</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // nullチェック
            if (value == null || value == DependencyProperty.UnsetValue)
            {
                // Binding.DoNothing leaves the target property unchanged when the source is null
                // or unset.
                return Binding.DoNothing;
            }

            // Only PdfA1b maps to true; None and every other version map to false.
            if ((DtPdfAVersion)value == DtPdfAVersion.PdfA1b)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// trueの場合はPDF/A-1b、falseの場合はPDF/A-1b以外の種類を返す
        /// </summary>
        /// <param name="value">変換オブジェクト</param>
        /// <param name="targetType">変換型</param>
        /// <param name="parameter">パラメータ</param>
        /// <param name="culture">国別設定</param>
        /// <returns>変換結果</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // nullチェック
            if (value == null || value == DependencyProperty.UnsetValue)
            {
                // A null or unset value from the target leaves the source version unchanged.
                return Binding.DoNothing;
            }

            if ((bool)value == true)
            {
                return DtPdfAVersion.PdfA1b;
            }
            else
            {
                // Unchecking always writes None, so a bound version other than PdfA1b cannot come
                // back through this converter.
                return DtPdfAVersion.None;
            }
        }
    }
}
