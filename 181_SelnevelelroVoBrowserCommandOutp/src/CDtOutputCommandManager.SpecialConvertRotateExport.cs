/*
 * Implements the PDF output commands of the output command manager: a detailed PDF conversion
 * through a settings dialog, three preset "easy PDF" conversions (high compression, searchable
 * image, password), page rotation of the previewed PDF, and export of the selected preview pages
 * to a folder. Each execute method re-checks its can-execute predicate, collects the focused
 * file-list items or the preview target, and reads and may rewrite a settings XML document held by
 * CDtUserSettings. It then builds an action command and pushes it onto
 * LogicViewModel.ActionCommandInvoker, and the push result becomes the method's return value. The
 * searchable and password variants share state across calls through the IsNeedInitialize flags in
 * CDtUserSettings, which they set in their finally blocks when stored settings could not be used.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.CommonUI.FaxSendDialog;
using Selnevel.elroVo.CommonUI.PdfSettingDialog;
using Selnevel.elroVo.CommonUI.SettingDialog;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;

namespace Selnevel.elroVo.Browser.Command.Output
{
    /// <summary>
    /// 出力コマンド管理
    /// </summary>
    public partial class CDtOutputCommandManager : IDtCommandManager
    {
        /// <summary>
        /// PDFをエクスポートを実行します。(上書き確認あり、DocX変換実行)
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>処理を行ったか否かを示す値がセットされます。</returns>
        private bool executePdfConvertSetDetailsCommand(CDtCommandParameter i_commandParameter)
        {
            // Starts false so that every early exit (command not executable, sort dialog gives
            // null, settings dialog cancelled, PDF/A message cancelled) reports that nothing was
            // queued; the finally block logs this same value.
            bool result = false;
            // Paired with LogLocalFunctionEnd in the finally block, so the end entry and the
            // result are logged on every exit path, including a caught or uncaught exception.
            CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
            try
            {
                if (i_commandParameter == null)
                {
                    // Only a null parameter reaches ValidateArgument, and its return value
                    // replaces the parameter; a non-null parameter skips the call.
                    i_commandParameter = CDtBrowserUtility.ValidateArgument<CDtCommandParameter>(i_commandParameter, "i_commandParameter");
                }

                // The executability check is repeated at execution time, so a command whose
                // enabled state is stale does nothing and returns false.
                if (this.canExecutePdfConvertSetDetailsCommand(i_commandParameter) == true)
                {
                    // 出力対象アイテム
                    IList<IDtViewItemInfo> selectedFileList = CDtCabinetGetListCommon.GetFileListFocusedItems(this.LogicViewModel.Agent);

                    // ファイルソートダイアログ表示
                    selectedFileList = this.showOutputFileSortDialog(selectedFileList);
                    // A null list from the sort dialog ends the command with false; an empty list
                    // is not filtered out here and goes on to the settings dialog.
                    if (selectedFileList != null)
                    {
                        // The whole document is kept, not just its root, because
                        // ConvertToXmlElement edits the root element through a ref argument and
                        // the document is what gets saved afterwards.
                        System.Xml.XmlDocument pdfSettingXmlDocument = CDtUserSettings.PdfSettingXmlDocument as System.Xml.XmlDocument;
                        System.Xml.XmlElement pdfSettingXmlElement = pdfSettingXmlDocument.DocumentElement;

                        CDtPdfSettingsData defaultPdfSettingsData = null;
                        // If the stored settings cannot be parsed, the error is logged and the
                        // settings are rebuilt from a null element, so the dialog still opens with
                        // usable values; an exception from that second call goes to the outer
                        // catch and the method returns false.
                        try
                        {
                            defaultPdfSettingsData =
                                CDtPdfSettingXmlUtility.ConvertToPdfSettingsData(pdfSettingXmlElement, DtTiffSettingType.Detailed) as CDtPdfSettingsData;
                        }
                        catch (CDtPdfSettingException sex)
                        {
                            CDtDefines.Logger.LogErrorException(sex);
                            defaultPdfSettingsData = CDtPdfSettingXmlUtility.ConvertToPdfSettingsData(null, DtTiffSettingType.Detailed) as CDtPdfSettingsData;
                        }
                        // The dialog is modal on the browser's owner window and uses the Detailed
                        // setting type, the same type used when the XML was parsed and when it is
                        // written back.
                        CDtPdfSettingDialog pdfSettingDialog = new CDtPdfSettingDialog(this.LogicViewModel.Agent.OwnerWindow, defaultPdfSettingsData, DtTiffSettingType.Detailed);
                        pdfSettingDialog.ShowDialog();

                        // Both conditions must hold: a DialogResult of true (null or false counts
                        // as cancel) and a PDF/A message that does not return Cancel. Because &&
                        // short-circuits, the PDF/A message is shown only after the user confirms
                        // the settings dialog.
                        if (pdfSettingDialog.DialogResult.HasValue == true && pdfSettingDialog.DialogResult.Value == true && CDtConvertPdfManager.ShowPdfAConvertMessage(pdfSettingDialog.PdfSettingsData, this.LogicViewModel, this.LogicViewModel.Agent.OwnerWindow).Equals(DtBrowserDialogResult.Cancel) == false)
                        {
                            // 設定内容表示・編集ダイアログの戻り値を置換
                            System.Xml.XPath.IXPathNavigable newPdfSettingXmlElement = pdfSettingXmlElement;

                            // 設定値が変更された場合は、XMLファイルポインタを保存
                            if (CDtPdfSettingXmlUtility.ConvertToXmlElement(pdfSettingDialog.PdfSettingsData, DtTiffSettingType.Detailed, ref newPdfSettingXmlElement) == true)
                            {
                                // Saving depends on the boolean returned by ConvertToXmlElement,
                                // so the file is rewritten only when that call reports a change;
                                // the conversion itself runs either way with the dialog's
                                // settings.
                                CDtUserSettings.SavePdfSettingFile(pdfSettingXmlDocument);
                            }

                            // The preview is cancelled (NonDisplay, main window) after the
                            // settings are saved and before the conversion command is queued.
                            CDtPreviewCommon.CancelPreview(this.LogicViewModel, this.LogicViewModel.Agent, DtPreviewCancelType.NonDisplay, DtPreviewWindow.MainWindow);

                            // 親(Cabinet)アイテム取得
                            CDtTreeItemViewModel parentItem = this.LogicViewModel.Agent.Browser.Status.FileListData.ParentNode;

                            // PDF_DocX 変換クラス生成
                            CDtPdfConvertSelectedFormCommand cdc = getPdfConvertSelectedFormCommand(
                                                                                this.LogicViewModel,
                                                                                i_commandParameter,
                                                                                parentItem,
                                                                                selectedFileList,
                                                                                pdfSettingDialog.PdfSettingsData,
                                                                                DtPdfConvertType.AllDocumentToOnePdf);
                            // AllDocumentToOnePdf asks for every selected file, in the order the
                            // sort dialog returned, to go into a single PDF; whether the invoker
                            // accepted the command is the method's result.
                            result = this.LogicViewModel.ActionCommandInvoker.PushActionCommand(cdc);
                        }
                    }
                }
                // Reached with false when any check or dialog stopped the flow, and with the push
                // result otherwise.
                return result;
            }
            catch (CDtPdfSettingException ex)
            {
                // Only CDtPdfSettingException is caught and turned into a false result; other
                // exceptions propagate after the finally block logs.
                CDtDefines.Logger.LogErrorException(ex);
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "result={0}", result);
            }
        }

        /// <summary>
        /// かんたんPDF高圧縮型を実行できるかどうかを判断します。
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>true：コマンドを実行可能、false：不可能</returns>
        private bool canExecuteHighCompressionPdfConvertCommand(CDtCommandParameter i_commandParameter)
        {
            // All three easy-PDF variants call canPdfConvertPlural with identical arguments, so
            // they are always enabled or disabled together.
            return canPdfConvertPlural(LogicViewModel, i_commandParameter, 0);
        }

        /// <summary>
        /// かんたんPDF高圧縮型を実行します。(上書き確認あり、DocX変換実行)
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>処理を行ったか否かを示す値がセットされます。</returns>
        private bool executeHighCompressionPdfConvertCommand(CDtCommandParameter i_commandParameter)
        {
            // Unlike the detailed conversion, this variant shows no settings dialog: it loads the
            // stored high-compression settings, adjusts them and converts directly.
            bool result = false;
            CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
            try
            {
                if (i_commandParameter == null)
                {
                    i_commandParameter = CDtBrowserUtility.ValidateArgument<CDtCommandParameter>(i_commandParameter, "i_commandParameter");
                }

                if (canExecuteHighCompressionPdfConvertCommand(i_commandParameter) == true)
                {
                    IList<IDtViewItemInfo> selectedFileList = CDtCabinetGetListCommon.GetFileListFocusedItems(this.LogicViewModel.Agent);

                    selectedFileList = showOutputFileSortDialog(selectedFileList);
                    if (selectedFileList != null)
                    {
                        // 高圧縮型PDF変換設定を取得
                        System.Xml.XmlDocument dataPdfSettingXmlDocument = CDtUserSettings.HighCompressionPdfSettingXmlDocument as System.Xml.XmlDocument;
                        // As in the detailed path, the root element is edited in place and the
                        // owning document is saved later.
                        System.Xml.XmlElement dataPdfSettingXmlElement = dataPdfSettingXmlDocument.DocumentElement;
                        CDtPdfSettingsData newDataPdfSettingsData = null;
                        try
                        {
                            // A CDtPdfSettingException here is handled locally, so unreadable
                            // stored settings do not abort the command.
                            newDataPdfSettingsData = CDtPdfSettingXmlUtility.ConvertToPdfSettingsData(dataPdfSettingXmlElement, DtTiffSettingType.Detailed) as CDtPdfSettingsData;
                        }
                        catch (CDtPdfSettingException ex)
                        {
                            CDtDefines.Logger.LogErrorException(ex);
                            // On a parse failure, defaults come from getDefaultEasyPdfData for
                            // this command's Id, not from parsing a null element as in the
                            // detailed path; the defaults are only written to the file if the
                            // checks below pass.
                            newDataPdfSettingsData = getDefaultEasyPdfData(i_commandParameter.Id);
                        }

                        // Both checks must pass before anything is saved or converted; with
                        // short-circuiting, checkPassword is not called when the adjustment fails,
                        // and either failure returns false.
                        if (adjustEasyPdfSettingsData(newDataPdfSettingsData) == true
                            && checkPassword(newDataPdfSettingsData) == true)
                        {
                            // ファイル更新
                            System.Xml.XPath.IXPathNavigable newDataPdfSettingXmlElement = dataPdfSettingXmlElement;
                            // The HighCompression convert type makes the XML be written for this
                            // preset; the file is saved only when the call returns true.
                            if (CDtPdfSettingXmlUtility.ConvertToXmlElement(newDataPdfSettingsData, DtTiffSettingType.Detailed, Selnevel.elroVo.CommonUI.PdfSettingDialog.DtPdfConvertType.HighCompression, ref newDataPdfSettingXmlElement) == true)
                            {
                                CDtUserSettings.SaveHighCompressionPdfSettingFile(dataPdfSettingXmlDocument);
                            }

                            // The shared easy-PDF executor receives the sorted list and the
                            // adjusted settings, and its return value becomes this method's
                            // result.
                            result = this.executeEasyPdfConvertCommand(i_commandParameter, selectedFileList, newDataPdfSettingsData);
                        }
                    }
                }
                // False when the command was not executable, the sort dialog gave null, or a check
                // failed.
                return result;
            }
            catch (CDtPdfSettingException ex)
            {
                // Catches CDtPdfSettingException thrown outside the local parse block, for example
                // while writing the XML, and returns the result reached so far.
                CDtDefines.Logger.LogErrorException(ex);
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "result={0}", result);
            }
        }

        /// <summary>
        /// かんたんPDF検索機能付き画像型を実行できるかどうかを判断します。
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>true：コマンドを実行可能、false：不可能</returns>
        private bool canExecuteSearchablePdfConvertCommand(CDtCommandParameter i_commandParameter)
        {
            // Same predicate and arguments as the other easy-PDF variants.
            return canPdfConvertPlural(LogicViewModel, i_commandParameter, 0);
        }

        /// <summary>
        /// かんたんPDF検索機能付き画像型を実行します。(上書き確認あり、DocX変換実行)
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>処理を行ったか否かを示す値がセットされます。</returns>
        private bool executeSearchablePdfConvertCommand(CDtCommandParameter i_commandParameter)
        {
            // Becomes true only when the stored settings were missing or unreadable and defaults
            // were used.
            bool result = false;
            // While this stays true, the finally block sets IsNeedInitializeSearchablePdfSetting;
            // it is cleared only when the flow reaches the conversion call.
            bool isError = false;
            CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
            try
            {
                if (i_commandParameter == null)
                {
                    i_commandParameter = CDtBrowserUtility.ValidateArgument<CDtCommandParameter>(i_commandParameter, "i_commandParameter");
                }

                if (canExecuteSearchablePdfConvertCommand(i_commandParameter) == true)
                {
                    IList<IDtViewItemInfo> selectedFileList = CDtCabinetGetListCommon.GetFileListFocusedItems(this.LogicViewModel.Agent);

                    selectedFileList = showOutputFileSortDialog(selectedFileList);
                    if (selectedFileList != null)
                    {
                        // 検索機能付きPDF変換設定を取得
                        bool existsPdfSetting = CDtUserSettings.IsNeedInitializeSearchablePdfSetting == false ? true : false;
                        System.Xml.XmlDocument dataPdfSettingXmlDocument = CDtUserSettings.SearchablePdfSettingXmlDocument as System.Xml.XmlDocument;
                        System.Xml.XmlElement dataPdfSettingXmlElement = dataPdfSettingXmlDocument.DocumentElement;
                        CDtPdfSettingsData newDataPdfSettingsData = null;
                        try
                        {
                            // With initialization pending, newDataPdfSettingsData stays null here
                            // and is filled from defaults below.
                            if (existsPdfSetting == true)
                            {
                                newDataPdfSettingsData = CDtPdfSettingXmlUtility.ConvertToPdfSettingsData(dataPdfSettingXmlElement, DtTiffSettingType.Detailed) as CDtPdfSettingsData;
                            }
                        }
                        catch (CDtPdfSettingException ex)
                        {
                            // A parse failure is treated the same as pending initialization:
                            // logged, then defaults.
                            CDtDefines.Logger.LogErrorException(ex);
                            existsPdfSetting = false;
                        }

                        if (existsPdfSetting == false)
                        {
                            // Defaults in this branch are not written to the file right away; they
                            // are saved only if the user later confirms the OCR dialog.
                            isError = true;
                            newDataPdfSettingsData = getDefaultEasyPdfData(i_commandParameter.Id);
                        }
                        else if (newDataPdfSettingsData.IsConvertImagedPdf == false || newDataPdfSettingsData.IsTextRecognize == false)
                        {
                            // On confirmation, the defaults are written and saved at once, so the
                            // reset persists even if the user cancels the OCR dialog later.
                            if (showDeleteEasyPdfSettingsDialog(i_commandParameter.Id) == true)
                            {
                                // デフォルト値を設定
                                newDataPdfSettingsData = getDefaultEasyPdfData(i_commandParameter.Id);

                                // ファイル更新
                                System.Xml.XPath.IXPathNavigable newDataPdfSettingXmlElement = dataPdfSettingXmlElement;
                                // The return value is ignored, and the file below is saved
                                // unconditionally, unlike the change-dependent saves elsewhere.
                                CDtPdfSettingXmlUtility.ConvertToXmlElement(newDataPdfSettingsData, DtTiffSettingType.Detailed, Selnevel.elroVo.CommonUI.PdfSettingDialog.DtPdfConvertType.Searchable, ref newDataPdfSettingXmlElement);

                                CDtUserSettings.SaveSearchablePdfSettingFile(dataPdfSettingXmlDocument);
                            }
                            else
                            {
                                // Declining the reset ends the command with false; isError is
                                // still false on this path, so the initialization flag is left
                                // unchanged.
                                return false;
                            }
                        }

                        // かんたんPDF設定値調整を行う
                        if (adjustEasyPdfSettingsData(newDataPdfSettingsData) == true)
                        {
                            // 画像型の場合、詳細設定ダイアログ表示
                            CDtSPdfSettingsData data = CDtSPdfSettingXmlUtility.ConvertToSPdfSettingsData(DtSPdfConvertType.Easy, null);

                            // 前回の選択言語のみ設定
                            data.SelectedOCRLanguage = newDataPdfSettingsData.SelectedOCRLanguage;
                            // Besides the OCR language mentioned above, the orientation and skew
                            // correction flags are also carried over from the stored settings.
                            data.IsOrientationCorrection = newDataPdfSettingsData.IsOrientationCorrection;
                            data.IsSkewCorrection = newDataPdfSettingsData.IsSkewCorrection;

                            // Modal on the owner window; only the three values copied in are taken
                            // from the user's earlier choice.
                            CDtSPdfSettingDialog sPdfSettingDialog = new CDtSPdfSettingDialog(this.LogicViewModel.Agent.OwnerWindow, data);
                            sPdfSettingDialog.ShowDialog();

                            // A null DialogResult is treated as a cancel.
                            bool dialogResult = sPdfSettingDialog.DialogResult.HasValue == true ? sPdfSettingDialog.DialogResult.Value : false;
                            // checkPassword runs only after the dialog is confirmed; a cancel or a
                            // failed password check leaves the result false.
                            if (dialogResult == true && this.checkPassword(newDataPdfSettingsData) == true)
                            {
                                // Only these three values are copied back from the dialog; any
                                // other field of its settings object is ignored.
                                newDataPdfSettingsData.SelectedOCRLanguage = sPdfSettingDialog.SPdfSettingsData.SelectedOCRLanguage;
                                newDataPdfSettingsData.IsOrientationCorrection = sPdfSettingDialog.SPdfSettingsData.IsOrientationCorrection;
                                newDataPdfSettingsData.IsSkewCorrection = sPdfSettingDialog.SPdfSettingsData.IsSkewCorrection;

                                // ファイル更新
                                System.Xml.XPath.IXPathNavigable newDataPdfSettingXmlElement = dataPdfSettingXmlElement;
                                // The Searchable convert type selects this preset's format; the
                                // file is saved only when the conversion call reports true.
                                if (CDtPdfSettingXmlUtility.ConvertToXmlElement(newDataPdfSettingsData, DtTiffSettingType.Detailed, Selnevel.elroVo.CommonUI.PdfSettingDialog.DtPdfConvertType.Searchable, ref newDataPdfSettingXmlElement) == true)
                                {
                                    CDtUserSettings.SaveSearchablePdfSettingFile(dataPdfSettingXmlDocument);
                                }

                                // Clearing the error here means defaults that were used and then
                                // confirmed do not force another initialization on the next run; a
                                // cancel after defaults still sets the flag in finally.
                                isError = false;
                                // The result of the shared easy-PDF executor is returned.
                                result = this.executeEasyPdfConvertCommand(i_commandParameter, selectedFileList, newDataPdfSettingsData);
                            }
                        }
                    }
                }
                // False unless the conversion was actually handed to executeEasyPdfConvertCommand.
                return result;
            }
            catch (CDtPdfSettingException ex)
            {
                // Runs before finally, so an error flag set by the loading step is still applied.
                CDtDefines.Logger.LogErrorException(ex);
                return result;
            }
            finally
            {
                // Because this sits in finally, the flag is applied on normal returns and after a
                // caught exception; this code only ever sets it to true, never back to false.
                if (isError == true)
                {
                    CDtUserSettings.IsNeedInitializeSearchablePdfSetting = true;
                }

                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "result={0}", result);
            }
        }

        /// <summary>
        /// かんたんPDFパスワード付きを実行できるかどうかを判断します。
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>true：コマンドを実行可能、false：不可能</returns>
        private bool canExecutePasswordPdfConvertCommand(CDtCommandParameter i_commandParameter)
        {
            // Same predicate and arguments as the other easy-PDF variants.
            return canPdfConvertPlural(LogicViewModel, i_commandParameter, 0);
        }

        /// <summary>
        /// かんたんPDFパスワード付きを実行します。(上書き確認あり、DocX変換実行)
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>処理を行ったか否かを示す値がセットされます。</returns>
        private bool executePasswordPdfConvertCommand(CDtCommandParameter i_commandParameter)
        {
            // Same structure as the searchable variant, but without an extra dialog: the stored
            // password settings are checked, adjusted and used directly.
            bool result = false;
            // Set when the stored password settings were missing or unreadable; the finally block
            // then sets IsNeedInitializePasswordPdfSetting.
            bool isError = false;
            CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
            try
            {
                if (i_commandParameter == null)
                {
                    i_commandParameter = CDtBrowserUtility.ValidateArgument<CDtCommandParameter>(i_commandParameter, "i_commandParameter");
                }

                if (canExecutePasswordPdfConvertCommand(i_commandParameter) == true)
                {
                    IList<IDtViewItemInfo> selectedFileList = CDtCabinetGetListCommon.GetFileListFocusedItems(this.LogicViewModel.Agent);

                    selectedFileList = showOutputFileSortDialog(selectedFileList);
                    if (selectedFileList != null)
                    {
                        // パスワード付きPDF変換設定を取得
                        bool existsPdfSetting = CDtUserSettings.IsNeedInitializePasswordPdfSetting == false ? true : false;
                        System.Xml.XmlDocument dataPdfSettingXmlDocument = CDtUserSettings.PasswordPdfSettingXmlDocument as System.Xml.XmlDocument;
                        System.Xml.XmlElement dataPdfSettingXmlElement = dataPdfSettingXmlDocument.DocumentElement;
                        CDtPdfSettingsData newDataPdfSettingsData = null;
                        try
                        {
                            if (existsPdfSetting == true)
                            {
                                // Parsed only when no initialization is pending; otherwise the
                                // value stays null until defaults are assigned.
                                newDataPdfSettingsData = CDtPdfSettingXmlUtility.ConvertToPdfSettingsData(dataPdfSettingXmlElement, DtTiffSettingType.Detailed) as CDtPdfSettingsData;
                            }
                        }
                        catch (CDtPdfSettingException ex)
                        {
                            CDtDefines.Logger.LogErrorException(ex);
                            // A parse failure falls through to the defaults branch, as if no
                            // settings existed.
                            existsPdfSetting = false;
                        }

                        if (existsPdfSetting == false)
                        {
                            // Defaults here are written only if the adjustment and password checks
                            // below pass.
                            isError = true;
                            newDataPdfSettingsData = getDefaultEasyPdfData(i_commandParameter.Id);
                        }
                        else if (newDataPdfSettingsData.ConvertPdfAVersion != DtPdfAVersion.None || newDataPdfSettingsData.RequirePassword == false)
                        {
                            if (showDeleteEasyPdfSettingsDialog(i_commandParameter.Id) == true)
                            {
                                // デフォルト値を設定
                                newDataPdfSettingsData = getDefaultEasyPdfData(i_commandParameter.Id);

                                // ファイル更新
                                System.Xml.XPath.IXPathNavigable newDataPdfSettingXmlElement = dataPdfSettingXmlElement;
                                // The return value is ignored, and the defaults are saved below
                                // unconditionally.
                                CDtPdfSettingXmlUtility.ConvertToXmlElement(newDataPdfSettingsData, DtTiffSettingType.Detailed, Selnevel.elroVo.CommonUI.PdfSettingDialog.DtPdfConvertType.Password, ref newDataPdfSettingXmlElement);

                                CDtUserSettings.SavePasswordPdfSettingFile(dataPdfSettingXmlDocument);
                            }
                            else
                            {
                                // Declining the reset returns false without touching the
                                // initialization flag.
                                return false;
                            }
                        }

                        // かんたんPDF設定値調整を行う
                        if (adjustEasyPdfSettingsData(newDataPdfSettingsData) == true
                            && checkPassword(newDataPdfSettingsData) == true)
                        {
                            // ファイル更新
                            System.Xml.XPath.IXPathNavigable newDataPdfSettingXmlElement = dataPdfSettingXmlElement;
                            // Written with the Password convert type and saved only when the call
                            // returns true.
                            if (CDtPdfSettingXmlUtility.ConvertToXmlElement(newDataPdfSettingsData, DtTiffSettingType.Detailed, Selnevel.elroVo.CommonUI.PdfSettingDialog.DtPdfConvertType.Password, ref newDataPdfSettingXmlElement) == true)
                            {
                                CDtUserSettings.SavePasswordPdfSettingFile(dataPdfSettingXmlDocument);
                            }

                            // Reaching the conversion clears the error, so the initialization flag
                            // is not set for this run.
                            isError = false;
                            result = this.executeEasyPdfConvertCommand(i_commandParameter, selectedFileList, newDataPdfSettingsData);
                        }
                    }
                }
                // False unless the shared easy-PDF executor was called and reported success.
                return result;
            }
            catch (CDtPdfSettingException ex)
            {
                // Caught setting errors from the write step end the command with the result
                // reached so far.
                CDtDefines.Logger.LogErrorException(ex);
                return result;
            }
            finally
            {
                // Set only when defaults were needed and the checks then failed; this code never
                // sets the flag back to false.
                if (isError == true)
                {
                    CDtUserSettings.IsNeedInitializePasswordPdfSetting = true;
                }

                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "result={0}", result);
            }
        }
        #region PDF操作とPDFページ出力のコマンド制御
        #region コマンド制御
        /// <summary>
        /// PDF左回転できるかを判定する
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>true：実行できる、false：実行できない</returns>
        private bool canExecutePdfRotateLeftCommand(CDtCommandParameter i_commandParameter)
        {
            // All three single-page rotations share the page-export predicate, so they are enabled
            // only when pages are selected in the preview editor.
            return this.canExecutePdfRotateCommand(i_commandParameter, false);
        }

        /// <summary>
        /// PDF180度回転できるかを判定する
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>true：実行できる、false：実行できない</returns>
        private bool canExecutePdfRotate180Command(CDtCommandParameter i_commandParameter)
        {
            return this.canExecutePdfRotateCommand(i_commandParameter, false);
        }

        /// <summary>
        /// PDF右回転できるかを判定する
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>true：実行できる、false：実行できない</returns>
        private bool canExecutePdfRotateRightCommand(CDtCommandParameter i_commandParameter)
        {
            return this.canExecutePdfRotateCommand(i_commandParameter, false);
        }

        /// <summary>
        /// PDF全ページ左回転できるかを判定する
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>true：実行できる、false：実行できない</returns>
        private bool canExecutePdfAllRotateLeftCommand(CDtCommandParameter i_commandParameter)
        {
            // All three all-page rotations share the reversal predicate rather than the
            // page-selection check.
            return this.canExecutePdfRotateCommand(i_commandParameter, true);
        }

        /// <summary>
        /// PDF全ページ180度回転できるかを判定する
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>true：実行できる、false：実行できない</returns>
        private bool canExecutePdfAllRotate180Command(CDtCommandParameter i_commandParameter)
        {
            return this.canExecutePdfRotateCommand(i_commandParameter, true);
        }

        /// <summary>
        /// PDF全ページ右回転できるかを判定する
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>true：実行できる、false：実行できない</returns>
        private bool canExecutePdfAllRotateRightCommand(CDtCommandParameter i_commandParameter)
        {
            return this.canExecutePdfRotateCommand(i_commandParameter, true);
        }

        /// <summary>
        /// PDF回転できるかを判定する
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>true：実行できる、false：実行できない</returns>
        private bool canExecutePdfRotateCommand(CDtCommandParameter i_commandParameter, bool i_isAllPages)
        {
            bool result = false;

            // Chooses the predicate only by i_isAllPages; the angle plays no part in enabling.
            if (i_isAllPages == true)
            {
                //　PDF反転コマンドの判定
                result = canExecutePdfReversalCommand(i_commandParameter);
            }
            else
            {
                // PDFページ出力コマンドの判定
                result = this.canExecutePdfPagesExportCommand(i_commandParameter);
            }

            return result;
        }

        /// <summary>
        /// PDF左回転を実行する
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>処理を行ったか否かを示す値がセットされます。</returns>
        private bool executePdfRotateLeftCommand(CDtCommandParameter i_commandParameter)
        {
            // Left rotation is passed as Rotate270 and right rotation as Rotate90; the six rotate
            // commands differ only in angle and the all-pages flag.
            return this.executePdfRotateCommand(i_commandParameter, DtRotateAngle.Rotate270, false);
        }

        /// <summary>
        /// PDF180度回転を実行する
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>処理を行ったか否かを示す値がセットされます。</returns>
        private bool executePdfRotate180Command(CDtCommandParameter i_commandParameter)
        {
            return this.executePdfRotateCommand(i_commandParameter, DtRotateAngle.Rotate180, false);
        }

        /// <summary>
        /// PDF右回転を実行する
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>処理を行ったか否かを示す値がセットされます。</returns>
        private bool executePdfRotateRightCommand(CDtCommandParameter i_commandParameter)
        {
            return this.executePdfRotateCommand(i_commandParameter, DtRotateAngle.Rotate90, false);
        }

        /// <summary>
        /// PDF全ページ左回転を実行する
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>処理を行ったか否かを示す値がセットされます。</returns>
        private bool executePdfAllRotateLeftCommand(CDtCommandParameter i_commandParameter)
        {
            return this.executePdfRotateCommand(i_commandParameter, DtRotateAngle.Rotate270, true);
        }

        /// <summary>
        /// PDF全ページ180度回転を実行する
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>処理を行ったか否かを示す値がセットされます。</returns>
        private bool executePdfAllRotate180Command(CDtCommandParameter i_commandParameter)
        {
            return this.executePdfRotateCommand(i_commandParameter, DtRotateAngle.Rotate180, true);
        }

        /// <summary>
        /// PDF全ページ右回転を実行する
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>処理を行ったか否かを示す値がセットされます。</returns>
        private bool executePdfAllRotateRightCommand(CDtCommandParameter i_commandParameter)
        {
            return this.executePdfRotateCommand(i_commandParameter, DtRotateAngle.Rotate90, true);
        }

        /// <summary>
        /// PDF回転を実行する
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>処理を行ったか否かを示す値がセットされます。</returns>
        private bool executePdfRotateCommand(CDtCommandParameter i_commandParameter, DtRotateAngle i_angle, bool i_isAllPages)
        {
            // Stays false for every path that does not push a command.
            bool result = false;

            CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
            try
            {
                // Unlike the other execute methods, a null parameter is not passed to
                // ValidateArgument; the method simply returns false.
                if (null == i_commandParameter)
                {
                    return result;
                }

                // コマンド実行
                if (canExecutePdfRotateCommand(i_commandParameter, i_isAllPages) == true)
                {
                    // 親(Cabinet)アイテム取得
                    CDtTreeItemViewModel parentItem = LogicViewModel.Agent.Browser.Status.FileListData.ParentNode;
                    if (null != parentItem)
                    {
                        // The preview target is tried as both a file item wrapper and a
                        // working-folder item; the wrapper is checked first, and if neither cast
                        // succeeds no command is pushed.
                        IDtViewItemInfo targetPdfInfo = getTargetPdfInfo(null);

                        CDtFileItemWrapper fileItemWrapper = targetPdfInfo as CDtFileItemWrapper;
                        CDtWorkingFolderItem workingFolderItem = targetPdfInfo as CDtWorkingFolderItem;

                        // Outside edit preview, the user must confirm message MG_FLV_0326 before
                        // rotating; any answer other than OK returns false. This prompt comes
                        // before the target type is checked, so it appears even when no command is
                        // pushed afterwards.
                        if (LogicViewModel.Agent.Browser.Status.IsEditPreview == false)
                        {
                            // 編集履歴がクリアされる旨を通知するメッセージボックス表示
                            CDtMessageBoxResultData messageBoxResult;
                            messageBoxResult = CDtBrowserMessageBoxHelper.ShowMessageBox(LogicViewModel.Agent.OwnerWindow,
                                CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0326"));
                            if (messageBoxResult.MessageResult.Equals(DtMessageResult.OK) == false)
                            {
                                return false;
                            }
                        }

                        // Regular cabinet files go to the file rotation command with the chosen
                        // angle and page scope.
                        if (null != fileItemWrapper)
                        {
                            // PDFページ回転クラス生成
                            CDtPdfRotateCommand cdc = getPdfRotateCommand(
                                                                LogicViewModel,
                                                                i_commandParameter,
                                                                parentItem,
                                                                fileItemWrapper,
                                                                i_angle,
                                                                i_isAllPages);
                            // The invoker's acceptance of the command is the method's result.
                            result = this.LogicViewModel.ActionCommandInvoker.PushActionCommand(cdc);
                        }
                        else if (null != workingFolderItem)
                        {
                            // 作業フォルダ内PDFページ回転クラス生成
                            CDtWorkingFolderItemPdfRotateCommand cdc = getWorkingFolderItemPdfRotateCommand(
                                                                                LogicViewModel,
                                                                                i_commandParameter,
                                                                                parentItem,
                                                                                workingFolderItem,
                                                                                i_angle,
                                                                                i_isAllPages);
                            // Working-folder items use their own rotation command with the same
                            // angle and scope arguments.
                            result = LogicViewModel.ActionCommandInvoker.PushActionCommand(cdc);
                        }
                    }
                }
                // False when the parameter was null, the command was not executable, the parent
                // was missing, the user declined, or neither target type matched.
                return result;
            }
            finally
            {
                // Logs the final result, including after early returns.
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "result={0}", result);
            }
        }

        /// <summary>
        /// PDFページ出力が実行可能かを判定する
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>true：実行できる、false：実行できない</returns>
        private bool canExecutePdfPagesExportCommand(CDtCommandParameter i_commandParameter)
        {
            // A null parameter is passed to ValidateArgument, and its return value replaces it
            // before the checks.
            if (null == i_commandParameter)
            {
                i_commandParameter = CDtBrowserUtility.ValidateArgument<CDtCommandParameter>(i_commandParameter, "i_commandParameter");
            }
            // Base PDF control check; the page-selection rule below can only narrow it.
            bool result = canPdfControl(i_commandParameter, false, true);

            // プレビュー中であるか、プレビュー対象がイメージの場合は、選択ページ数で機能活性・非活性の判定を行う
            if (result == true)
            {
                // Also requires a preview item with at least one page selected in the editor; the
                // null checks come first so the Count check never runs on a null collection.
                if ((LogicViewModel.Agent.Browser.Status.PreviewItem == null) ||
                    (LogicViewModel.Agent.Browser.Status.PreviewItem.SelectPagesInEditor == null) ||
                    (LogicViewModel.Agent.Browser.Status.PreviewItem.SelectPagesInEditor.Count < 1))
                {
                    result = false;
                }
            }
            // This result also decides whether the single-page rotate commands are enabled.
            return result;
        }

        /// <summary>
        /// PDFページ出力を実行する
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>処理を行ったか否かを示す値がセットされます。</returns>
        private bool executePdfPagesExportCommand(CDtCommandParameter i_commandParameter)
        {
            // Stays false unless an export command is pushed.
            bool result = false;

            CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
            try
            {
                if (null == i_commandParameter)
                {
                    // Same null handling as the can-execute method.
                    i_commandParameter = CDtBrowserUtility.ValidateArgument<CDtCommandParameter>(i_commandParameter, "i_commandParameter");
                }

                // コマンド実行判定
                if (this.canExecutePdfPagesExportCommand(i_commandParameter) == true)
                {
                    // プレビューページの判定を実行
                    bool? checkPageResult = LogicViewModel.Agent.PreviewHelper.CheckPage();
                    if (checkPageResult == null)
                    {
                        return result;
                    }
                    // 親(Cabinet)アイテム取得
                    CDtTreeItemViewModel parentItem = LogicViewModel.Agent.Browser.Status.FileListData.ParentNode;
                    // A missing parent node ends the command with false before any folder dialog
                    // is shown.
                    if (null != parentItem)
                    {
                        // 入力フォルダ選択ダイアログ表示
                        CDtFormsFolderBrowserDialogHelper folderBrowserDialogHelper
                            = CDtFormsFolderBrowserDialogHelper.GetInstance();
                        CDtFormsFolderBrowserDialogInfo dialogInfo = new CDtFormsFolderBrowserDialogInfo();

                        // The dialog's description text comes from the localized resource
                        // GL_FLV_0051_0001.
                        dialogInfo.Description = CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0051_0001");

                        // ダイアログが「OK」以外で終了した場合には何もしない
                        if (System.Windows.Forms.DialogResult.OK != folderBrowserDialogHelper.ShowDialog(dialogInfo))
                        {
                            // Any folder dialog result other than OK returns false before the
                            // target PDF is resolved.
                            return result;
                        }

                        // Resolved after the folder is chosen and tried as the same two target
                        // types as in rotation, with the wrapper checked first.
                        IDtViewItemInfo targetPdfInfo = getTargetPdfInfo(null);

                        CDtFileItemWrapper fileItemWrapper = targetPdfInfo as CDtFileItemWrapper;
                        CDtWorkingFolderItem workingFolderItem = targetPdfInfo as CDtWorkingFolderItem;

                        // Cabinet files use the file export command with dialogInfo.SelectedFolder
                        // as the destination.
                        if (null != fileItemWrapper)
                        {
                            // PDFページ出力クラス生成
                            CDtPdfExportCommand cdc =
                                getPdfExportCommand(LogicViewModel, i_commandParameter, parentItem, fileItemWrapper, dialogInfo.SelectedFolder);
                            // Whether the invoker accepted the export command becomes the result.
                            result = this.LogicViewModel.ActionCommandInvoker.PushActionCommand(cdc);
                        }
                        else if (null != workingFolderItem)
                        {
                            // 作業フォルダ内PDFページ出力クラス生成
                            CDtWorkingFolderItemPdfExportCommand cdc =
                                getWorkingFolderItemPdfExportCommand(LogicViewModel, i_commandParameter, parentItem, workingFolderItem, dialogInfo.SelectedFolder);
                            // Working-folder items use their own export command with the same
                            // destination folder.
                            result = LogicViewModel.ActionCommandInvoker.PushActionCommand(cdc);
                        }
                    }
                }
                // False when the command was not executable, the page check gave null, the parent
                // was missing, the folder dialog was cancelled, or neither target type matched.
                return result;
            }
            finally
            {
                // Logs the final result on every exit path.
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "result={0}", result);
            }
        }
        #endregion
        #endregion
    }
}
