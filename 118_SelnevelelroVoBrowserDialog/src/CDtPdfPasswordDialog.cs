/*
 * Collects a document-open password and a permissions password for PDF settings and checks them
 * before closing. The constructor takes a CDtPdfSettingsData from the dialog data and keeps the
 * result of its CopyToSettingData, which PdfSettingsData exposes afterwards. OK passes that object
 * and both password boxes' text to CDtPdfSettingCommon.CheckPassword. The dialog closes with OK
 * only on Success; on each known error it stays open and moves keyboard focus to the control the
 * error concerns. Cancel sets Cancel and closes, and the Closing handler turns a result still at
 * None (for example after the title-bar close) into Cancel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;
using Selnevel.elroVo.CommonUI.PdfSettingDialog;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// Pdf設定ダイアログのパスワード入力ダイアログ
    /// </summary>
    public partial class CDtPdfPasswordDialog : CDtDialogBase
    {
        #region field

        /// <summary>
        /// PDF設定データ
        /// </summary>
        private CDtPdfSettingsData m_pdfSettingsData;
        #endregion

        #region constructor

        /// <summary>
        /// Pdf設定ダイアログのパスワード入力ダイアログコンストラクタ
        /// </summary>
        /// <param name="i_dialogData">ダイアログ表示に初期値として渡される   
        ///                            ダイアログデータ</param>
        public CDtPdfPasswordDialog(CDtDialogData i_dialogData)
            : base(i_dialogData)
        {
            // Any failure during setup is logged and rethrown wrapped in CDtPdfSettingException,
            // so callers see one exception type; the finally block logs the end on both paths.
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "."
                                                   + CIwLogger.GetMethodName(".ctor"));
                
                //Shared Dictionary の設定
                Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedDictionary);
                // The shared dictionary is merged before InitializeComponent so that resource
                // lookups made while the markup loads can search it.
                InitializeComponent();

                // IndividualData must be an object[] of exactly one element; null dialog data,
                // another type or any other length leaves m_pdfSettingsData null and sets no
                // initial focus.
                object[] individualData = i_dialogData != null ? i_dialogData.IndividualData as object[] : null;
                
                // Pdf印刷設定から渡される
                if (individualData != null && individualData.Length == 1)
                {
                    CDtPdfSettingsData settingData
                        = individualData[0] as CDtPdfSettingsData;
                    // The dialog keeps the object returned by CopyToSettingData rather than
                    // settingData itself, and that returned object is what PdfSettingsData hands
                    // back.
                    if (settingData != null)
                    {
                        // 出力パスワード,PDF印刷の時にだけ存在する
                        m_pdfSettingsData = settingData.CopyToSettingData();

                        //初期フォーカスを設定
                        OpenDocumentPasswordCheckBox.Focus();
                            
                    }
                }
            }
            catch (Exception ex)
            {
                // The original exception is logged here and also kept as the inner exception of
                // the wrapper.
                CDtDefines.Logger.LogErrorException(ex);
                throw new CDtPdfSettingException("Failed to initialize CDtPdfPasswordDialog ", ex);
            }
            finally
            {
                // The name is found by reflection, so for this constructor it ends in ".ctor",
                // matching the start entry.
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name
                                                 + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }
        #endregion
        #region property

        /// <summary>
        /// PDF設定データ
        /// </summary>
        public CDtPdfSettingsData PdfSettingsData
        {
            // Null when the constructor did not receive a single CDtPdfSettingsData.
            get { return m_pdfSettingsData; }
        }
        #endregion
        #region event handler
        /// <summary>
        /// Windowを閉じようとしているときに発生する
        /// </summary>
        /// <param name="i_sender">イベント発行元</param>
        /// <param name="i_e">パラメータ</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        private void windowClosingEventHandler(object i_sender, CancelEventArgs i_e)
        {
            // ダイアログの結果を確認する
            judgeCloseButtonClicked();
        }

        /// <summary>
        /// Canselボタンをクリックした
        /// </summary>
        /// <param name="i_sender">イベント発行元</param>
        /// <param name="i_e">パラメータ</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
        private void clickCancelButtonEventHandler(object i_sender, RoutedEventArgs i_e)
        {
            // The Closing handler then sees Cancel rather than None and leaves it unchanged.
            Result = DtBrowserDialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// OKボタンをクリックした
        /// </summary>
        /// <param name="sender">イベント発行元</param>
        /// <param name="e">パラメータ</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
        private void clickOkButtonEventHandler(object sender, RoutedEventArgs e)
        {
            // Starts at the enum's default so the finally block has a value to log even if
            // CheckPassword throws.
            DtPdfPasswordCheckResult pdfPasswordCheckResult = default(DtPdfPasswordCheckResult);
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "."
                                                   + CIwLogger.GetMethodName("clickOkButtonEventHandler"));

                // The returned code alone decides what happens next; a code matched by none of the
                // branches below just returns with the dialog open.
                pdfPasswordCheckResult = CDtPdfSettingCommon.CheckPassword(m_pdfSettingsData,
                                                                           DocumentOpenPasswordBox.Password,
                                                                           ChangePermissionsPasswordBox.Password,
                                                                           this);
                // チェックが完了したら閉じる
                if (DtPdfPasswordCheckResult.Success.Equals(pdfPasswordCheckResult))
                {
                    // Success is the only result that closes the dialog; it is set before Close so
                    // the Closing handler keeps OK.
                    Result = DtBrowserDialogResult.OK;
                    Close();
                    return;
                }


                // ドキュメントオープンパスワードの確認
                if (DtPdfPasswordCheckResult.ErrorSetEitherPassword.Equals(pdfPasswordCheckResult))
                {
                    // For this error focus goes to the check box, not a password box.
                    Keyboard.Focus(OpenDocumentPasswordCheckBox);
                    return;
                }


                // ドキュメントオープンパスワードを求められたとき
                if (DtPdfPasswordCheckResult.ErrorOpenPassword.Equals(pdfPasswordCheckResult))
                {
                    // A missing or wrong open password sends focus to the open-password box.
                    Keyboard.Focus(DocumentOpenPasswordBox);
                    return;
                }


                // パーミッションパスワードを求められたとき
                if (DtPdfPasswordCheckResult.ErrorOwnerPassword.Equals(pdfPasswordCheckResult))
                {
                    // A missing or wrong permissions password sends focus to the
                    // permissions-password box.
                    Keyboard.Focus(ChangePermissionsPasswordBox);
                    return;
                }
            }
            finally
            {
                // Logs the result code, which is still the default if CheckPassword threw; that
                // exception is not caught and propagates after this entry.
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "."
                                                      + CIwLogger.GetMethodName("clickOkButtonEventHandler"),
                                                      "result {0}", pdfPasswordCheckResult);
                
            }
        }
        #endregion

        #region private method
        /// <summary>
        /// 閉じるボタンが押下したことを受け取る
        /// </summary>
        /// <returns>無し</returns>
        private void judgeCloseButtonClicked()
        {
            // Only None is replaced, so an OK or Cancel already set by a button survives the
            // close.
            if (Result == DtBrowserDialogResult.None)
            {
                Result = DtBrowserDialogResult.Cancel;
            }
        }
        #endregion
    }
}
