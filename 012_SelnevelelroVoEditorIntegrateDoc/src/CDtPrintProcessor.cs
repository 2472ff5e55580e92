/*
 * Runs a print or fax job for the desktop document model. NormalPrint and QuickPrint both call
 * printMain. printMain checks that a printer is installed and initializes printing through
 * DocumentOutputFacade. It then either shows the print dialog or builds the range from a page
 * list. When printing is allowed, print starts a BackgroundWorker whose printWorker calls
 * DocumentOutputFacade.Print while the printing dialog is shown; printWorkerCompleted reports
 * failures and closes the dialogs. Fields such as m_isPrinting, m_outputResult, m_jobName and
 * m_isFaxDevice carry state between the UI thread, the worker and the confirmation handlers.
 * printMain calls FinalizePrint both when setup fails and after the print step.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Data;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog;
using Selnevel.elroVo.Editor.Integrate.DocumentImport;
using Selnevel.elroVo.Library.UI;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Editor.Integrate.DocumentOutput
{
    using CDtItemControlData = Selnevel.elroVo.Editor.Integrate.Preview.ThumbnailViewer.CDtItemControlData;

    /// <summary>
    /// 印刷を行うクラスです。
    /// </summary>
    internal class CDtPrintProcessor : CDtPrintBaseProcessor
    {
        #region 定数

        /// <summary>
        /// ログ出力用クラス名の定義
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtPrintProcessor";

        #endregion 定数

        #region メンバー変数

        /// <summary>
        /// エコステイプルの最大数と面数の最小値より、面数が大きいことを警告するメッセージを表示するかどうか。
        /// </summary>
        private bool m_isShowEcoStapleMaximumOverSideMessage;

        #endregion メンバー変数

        #region public メソッド

        /// <summary>
        /// 既定のコンストラクタです。
        /// </summary>
        private CDtPrintProcessor()
        {
        }

        /// <summary>
        /// 指定されたメインウィンドウとモデルを元に印刷クラスを初期化します。
        /// </summary>
        /// <param name="i_mainWindow">メインウィンドウ</param>
        /// <param name="i_desktopDocumentModel">ドキュメントモデル</param>
        public CDtPrintProcessor(Window i_mainWindow, CDtDesktopDocumentModel i_desktopDocumentModel)
            : base(i_mainWindow, i_desktopDocumentModel)
        {
        }

        /// <summary>
        /// 通常印刷です。通常印刷時に必要な処理を追加してください。
        /// </summary>
        /// <param name="i_targetPageIndexList">印刷対象ページリスト</param>
        /// <param name="i_copies">部数</param>
        /// <param name="i_printOption">印刷設定内容</param>
        /// <param name="i_defaultFaxAddressPath">ドキュメントに設定された宛先一覧ファイルパス</param>
        /// <param name="i_faxAddressPath">宛先一覧ファイルパス</param>
        /// <param name="i_deviceSettingsChangeManager">デバイス設定変更管理インターフェース</param>
        /// <param name="i_documentOutputProgressChangedDelegate">処理の進捗を通知するデリゲート</param>
        /// <returns>印刷結果</returns>
        public CDtDocumentOutputResult NormalPrint(IList<int> i_targetPageIndexList,
                                                     short i_copies,
                                                     CDtPrintOption i_printOption,
                                                     string i_defaultFaxAddressPath,
                                                     string i_faxAddressPath,
                                                     IDtDeviceSettingsChangeManager i_deviceSettingsChangeManager,
                                                     DocumentOutputProgressChangedHandler i_documentOutputProgressChangedDelegate)
        {
            // Stays null unless printMain returns normally. After any handled exception below,
            // NormalPrint returns null to its caller.
            CDtDocumentOutputResult result = null;
            // Declared outside the try because printMain writes it through an out parameter, which
            // goes straight into this variable. If printMain throws after it has detected variable
            // printing, the catch blocks still see true and show the variable-print message.
            bool isVariableMode = false;
            try
            {
                // Logs all seven arguments at entry, including the manager and delegate objects.
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".NormalPrint",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6}",
                    i_targetPageIndexList,
                    i_copies,
                    i_printOption,
                    i_defaultFaxAddressPath,
                    i_faxAddressPath,
                    i_deviceSettingsChangeManager,
                    i_documentOutputProgressChangedDelegate);

                // Passing true shows the print dialog and has initializePrint check for variable
                // printing. This path can therefore end in either a normal or a variable print.
                result = printMain(true,
                                   i_targetPageIndexList,
                                   i_copies,
                                   i_printOption,
                                   i_defaultFaxAddressPath,
                                   i_faxAddressPath,
                                   i_deviceSettingsChangeManager,
                                   i_documentOutputProgressChangedDelegate,
                                   out isVariableMode);
            }
            catch (OutOfMemoryException outOfMemoryException)
            {
                // Out-of-memory is logged and rethrown instead of being shown as a message. The
                // finally below still logs the end with a null result.
                CDtDefines.Logger.LogErrorException(outOfMemoryException);

                throw;
            }
            catch (CIwException ciwException)
            {
                CDtDefines.Logger.LogErrorException(ciwException);

                // For CIwException this path uses a fixed error code. The only choice is between
                // the plain print message and the variable-print start-up message, depending on
                // how far printMain got.
                if (!isVariableMode)
                {
                    ShowErrorMessage(m_mainWindow, "MG_ITE_0029", CDtDefines.DtErrorCode.PrintError);
                }
                else
                {
                    ShowErrorMessage(m_mainWindow, "MG_ITE_0043", CDtDefines.DtErrorCode.VariablePrintStartUpError);
                }
            }
            catch (Exception i_exception)
            {
                // Any other exception lands here and is shown as a print error instead of
                // propagating. This includes the ArgumentNullException that printMain raises for a
                // missing print option or device-settings manager.
                CDtDefines.Logger.LogErrorException(i_exception);

                if (!isVariableMode)
                {
                    ShowErrorMessage(m_mainWindow, "MG_ITE_0029", CDtDefines.DtErrorCode.PrintError);
                }
                else
                {
                    ShowErrorMessage(m_mainWindow, "MG_ITE_0043", CDtDefines.DtErrorCode.VariablePrintStartUpError);
                }
            }
            finally
            {
                // Logs the return value on every exit, including the rethrow above, when the value
                // is still null.
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".NormalPrint", "Return = {0}", result);
            }

            // Null after an error. Otherwise it is the result object built by printMain, which
            // carries the eco-staple flag even when nothing was printed.
            return result;
        }

        /// <summary>
        /// クイック印刷です。クイック印刷時に必要な処理を追加してください。
        /// </summary>
        /// <param name="i_targetPageIndexList">印刷対象ページリスト</param>
        /// <param name="i_copies">部数</param>
        /// <param name="i_printOption">印刷設定内容</param>
        /// <param name="i_defaultFaxAddressPath">ドキュメントに設定された宛先一覧ファイルパス</param>
        /// <param name="i_faxAddressPath">宛先一覧ファイルパス</param>
        /// <param name="i_deviceSettingsChangeManager">デバイス設定変更管理インターフェース</param>
        /// <param name="i_documentOutputProgressChangedDelegate">処理の進捗を通知するデリゲート</param>
        /// <returns>印刷結果</returns>
        public CDtDocumentOutputResult QuickPrint(IList<int> i_targetPageIndexList,
                                                    short i_copies,
                                                    CDtPrintOption i_printOption,
                                                    string i_defaultFaxAddressPath,
                                                    string i_faxAddressPath,
                                                    IDtDeviceSettingsChangeManager i_deviceSettingsChangeManager,
                                                    DocumentOutputProgressChangedHandler i_documentOutputProgressChangedDelegate)
        {
            // As in NormalPrint, stays null when printMain throws.
            CDtDocumentOutputResult result = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".QuickPrint",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6}",
                    i_targetPageIndexList,
                    i_copies,
                    i_printOption,
                    i_defaultFaxAddressPath,
                    i_faxAddressPath,
                    i_deviceSettingsChangeManager,
                    i_documentOutputProgressChangedDelegate);

                // Unlike in NormalPrint, this flag is local to the try and unused afterwards. The
                // quick path never asks for the variable-print check, and its error messages
                // depend on the fax state instead.
                bool isVariableMode = false;
                // Passing false skips the print dialog. printMain then uses i_copies as given,
                // builds the range from i_targetPageIndexList and reads the fax state before
                // initializing.
                result = printMain(false,
                                   i_targetPageIndexList,
									i_copies,
                                   i_printOption,
                                   i_defaultFaxAddressPath,
                                   i_faxAddressPath,
                                   i_deviceSettingsChangeManager,
                                   i_documentOutputProgressChangedDelegate,
                                   out isVariableMode);
            }
            catch (OutOfMemoryException outOfMemoryException)
            {
                CDtDefines.Logger.LogErrorException(outOfMemoryException);

                // Rethrown like in NormalPrint, so out-of-memory never turns into a message here.
                throw;
            }
            catch (CIwException ciwException)
            {
                CDtDefines.Logger.LogErrorException(ciwException);

                // m_isFaxDevice was read by printMain before initialization and again in print. It
                // picks the fax or printer wording of the failure message.
                if (m_isFaxDevice)
                {
                    // The module id and return code carried by the CIwException are formatted into
                    // the message. The user sees the specific failure rather than the fixed print
                    // error code that NormalPrint shows.
                    ShowMessage(m_mainWindow, "MG_ITE_0038", FormatErrorCode(ciwException._ModuleId, ciwException._ReturnCode));
                }
                else
                {
                    ShowMessage(m_mainWindow, "MG_ITE_0029", FormatErrorCode(ciwException._ModuleId, ciwException._ReturnCode));
                }
            }
            catch (Exception i_exception)
            {
                CDtDefines.Logger.LogErrorException(i_exception);

                // Non-CIw exceptions carry no module or return code, so the fixed print error code
                // is shown, still split into fax or printer wording.
                if (m_isFaxDevice)
                {
                    ShowErrorMessage(m_mainWindow, "MG_ITE_0038", CDtDefines.DtErrorCode.PrintError);
                }
                else
                {
                    ShowErrorMessage(m_mainWindow, "MG_ITE_0029", CDtDefines.DtErrorCode.PrintError);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".QuickPrint", "Return = {0}", result);
            }

            // Null on every handled error path, otherwise the object built by printMain.
            return result;
        }

        /// <summary>
        /// 文字列形式にして返却します。
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            // Adds nothing to the base implementation.
            return base.ToString();
        }

        #endregion public メソッド

        #region protected メソッド

        /// <summary>
        /// 継続確認を行います。確認処理を追加する場合及び固有の確認方法が必要な場合は継承先でオーバーライドしてください。
        /// </summary>
        /// <param name="io_outputSettingEventArgs">出力設定時のイベントデータ</param>
        protected override void confirmContinueOutput(CDtOutputSettingEventArgs io_outputSettingEventArgs)
        {
            // Starts as false, so Continue ends up false if the facade is missing, the setting
            // type is unknown or a check throws.
            bool result = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".confirmContinueOutput", "Argument1 = {0}", io_outputSettingEventArgs);

                // Without a facade none of the checks run and output is stopped.
                if (DocumentOutputFacade != null)
                {
                    // Each case turns one warning into the continue flag. Most cases continue only
                    // when the user answers Yes. The eco-staple side check continues on Custom1.
                    // The Confirm case continues for printers without asking. The booklet and
                    // stapler cases always stop.
                    switch (io_outputSettingEventArgs.OutputSettingType)
                    {
                        case DtOutputSettingType.ManuscriptPageOutOfRange:
                            result = checkContinueManuscriptPageOutOfRangeWarning();
                            break;
                        case DtOutputSettingType.OutputPaperSizeOutOfRange:
                            // The default paper size name comes from the event data and is shown
                            // in the warning.
                            result = checkContinueOutputPaperSizeOutOfRangeWarning(io_outputSettingEventArgs.DefaultPaperSizeName);
                            break;
                        case DtOutputSettingType.ManuscriptPageOutOfPrintableArea:
                            result = checkContinueManuscriptPageOutOfPrintableAreaWarning();
                            break;
                        case DtOutputSettingType.OutOfAreaHeaderFooter:
                            // The header/footer message needs this extra info object. If it is
                            // missing, an InvalidOperationException is thrown. The finally still
                            // sets Continue to false before the exception leaves the method.
                            CDtOutOfAreaHeaderFooterInfo outOfAreaHeaderFooterInfo = io_outputSettingEventArgs.OutOfAreaHeaderFooterInfo;
                            if (outOfAreaHeaderFooterInfo == null)
                            {
                                throw new InvalidOperationException("OutOfAreaHeaderFooterInfoが設定されていません.");
                            }

                            result = checkContinueHeaderFooterOutOfPrintableAreaWarning(outOfAreaHeaderFooterInfo);
                            break;
                        case DtOutputSettingType.MultiBinderMaxCountOver:
                            // SettableMaximumValue arrives as a string and is placed into the
                            // message text without being parsed.
                            result = checkContinueMultiBinderMaxCountOverWarning(io_outputSettingEventArgs.SettableMaximumValue);
                            break;
                        case DtOutputSettingType.BookletFoldingMaxCountOver:
                            // Booklet folding over the maximum always stops output: that check
                            // shows its warning and returns false whatever the answer.
                            result = checkContinueBookletFoldingMaxCountOverWarning();
                            break;
                        case DtOutputSettingType.InsertMaxCountOver:
                        // Both insert limits share one message, filled with the same maximum
                        // value.
                        case DtOutputSettingType.InsertChapterDividerMaxCountOver:
                            result = checkContinueInsertedPageMaxCountOverWarning(io_outputSettingEventArgs.SettableMaximumValue);
                            break;
                        case DtOutputSettingType.Confirm:
                            // Confirm is where the job name is settled. For fax it asks for send
                            // settings; for printers it continues at once.
                            result = setJobName(ref io_outputSettingEventArgs);
                            break;
                        case DtOutputSettingType.EcoStapleMaxCountOverSide:
                            result = checkContinueEcoStapleMaxCountOverSideWarning(io_outputSettingEventArgs.SettableMaximumValue);
                            // return leaves the method directly instead of breaking out of the
                            // switch. The finally block still runs, so Continue is set from result
                            // exactly as in the other cases.
                            return;

                        case DtOutputSettingType.EcoStapleMaxCountOver:
                            result = checkContinueEcoStapleMaxCountOverWarning(io_outputSettingEventArgs.SettableMaximumValue);
                            // Same as the case above: the finally assigns the answer to Continue
                            // despite the return.
                            return;

                        case DtOutputSettingType.StaplerUnrequestedPrinting:
                            // Unrequested stapling always stops output after the warning; the
                            // answer to the message is not read.
                            ShowPrintingWarningMessage("MG_ITE_0218", CDtDefines.DtErrorCode.PrintSubsetStapleAndTabPaperWithOneCopiesError);
                            result = false;
                            break;

                        default:
                            // An unexpected type is only logged, and output stops because result
                            // is still false.
                            CDtDefines.Logger.LogError("OutputSettingTypeに想定外の値が設定されました。io_outputSettingEventArgs.OutputSettingType = {0}",
                                                        io_outputSettingEventArgs.OutputSettingType);
                            break;
                    }
                }
            }
            finally
            {
                // Assigned in finally so Continue is written on every exit, including the return
                // statements and the InvalidOperationException path.
                io_outputSettingEventArgs.Continue = result;
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".confirmContinueOutput", "Result1 = {0}", io_outputSettingEventArgs);
            }
        }

        #endregion protected メソッド

        #region プライベートメソッド

        /// <summary>
        /// バリアブル印刷の無効フォントポップアップ表示を行います。
        /// </summary>
        /// <param name="i_sender">イベント発生オブジェクト</param>
        /// <param name="io_outputEventArgs">出力イベントデータ</param>
        private void variablePrintInvalidFontEventHandler(Object i_sender, CDtOutputEventArgs io_outputEventArgs)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".variablePrintInvalidFontEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, io_outputEventArgs);

                // The question is run through PrintingDispatcherInvoke, which receives this
                // processor as the lambda's argument. Its return value is cast back to
                // DtMessageResult below. The lambda reads io_outputEventArgs from the enclosing
                // call.
                Func<CDtPrintProcessor, DtMessageResult> variablePrintInvalidFontEventAction =
                    (i_printProcessor) =>
                        {
                            DtMessageResult result = DtMessageResult.No;
                            // The message is shown only when no cancel dialog is open and the
                            // facade reported CanContinue. Otherwise the lambda returns No and the
                            // event data stays as it was.
                            if (i_printProcessor.m_cancelDialog == null &&
                                io_outputEventArgs.Result == DtOutputResultCode.CanContinue)
                            {
                                result =
                                    i_printProcessor.ShowPrintingMessage(
                                        "MG_ITE_0047",
                                        new string[] { string.Empty });
                            }

                            return result;
                        };

                DtMessageResult messageResult = (DtMessageResult)PrintingDispatcherInvoke(variablePrintInvalidFontEventAction, this);
                // Only OK changes CanContinue into Success so output goes on. Any other answer
                // leaves Result as the facade set it.
                if (messageResult == DtMessageResult.OK)
                {
                    io_outputEventArgs.Result = DtOutputResultCode.Success;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".variablePrintInvalidFontEventHandler", "Result1 = {0}", io_outputEventArgs);
            }
        }

        /// <summary>
        /// 原稿ページ数外の警告に対する処理を行います。
        /// </summary>
        /// <returns>継続フラグ trueの時は継続、falseの時は中断</returns>
        private bool checkContinueManuscriptPageOutOfRangeWarning()
        {
            // This check and the ones below share one shape: default to false, show a message, and
            // continue only on Yes.
            bool result = false;

            DtMessageResult messageResult = DtMessageResult.No;
            // Fax and printer jobs use different message ids for the same out-of-range condition.
            if (m_isFaxDevice)
            {
                messageResult = ShowPrintingMessage("MG_ITE_0067", new string[] { string.Empty });
            }
            else
            {
                messageResult = ShowPrintingMessage("MG_ITE_0066", new string[] { string.Empty });
            }

            if (messageResult == DtMessageResult.Yes)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// 出力紙サイズ外の警告に対する処理を行う
        /// </summary>
        /// <param name="i_defaultPaperSizeName">デフォルト用紙名</param>
        /// <returns>継続フラグ trueの時は継続、falseの時は中断</returns>
        private bool checkContinueOutputPaperSizeOutOfRangeWarning(string i_defaultPaperSizeName)
        {
            bool result = false;

            // The formatted warning code is passed as the second message parameter, after the
            // paper name.
            string errorCode = FormatWarningCode("IDO", 15);
            // Any answer other than Yes, including closing the message, stops output.
            if (ShowPrintingMessage("MG_ITE_0032", new[] { i_defaultPaperSizeName, errorCode }) == DtMessageResult.Yes)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// 原稿ページ数外出力可能領域外の警告に対する処理を行います。
        /// </summary>
        /// <returns>継続フラグ trueの時は継続、falseの時は中断</returns>
        private bool checkContinueManuscriptPageOutOfPrintableAreaWarning()
        {
            bool result = false;

            // As above, the fax state only selects which message id is shown.
            DtMessageResult messageResult = DtMessageResult.No;
            if (m_isFaxDevice)
            {
                messageResult = ShowPrintingMessage("MG_ITE_0037", new string[] { string.Empty });
            }
            else
            {
                messageResult = ShowPrintingMessage("MG_ITE_0035", new string[] { string.Empty });
            }

            if (messageResult == DtMessageResult.Yes)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// ヘッダーフッタ外出力可能領域外の警告に対する処理を行います。
        /// </summary>
        /// <param name="i_outOfAreaHeaderFooterInfo">ヘッダーフッタ外領域情報</param>
        /// <returns>継続フラグ trueの時は継続、falseの時は中断</returns>
        private bool checkContinueHeaderFooterOutOfPrintableAreaWarning(CDtOutOfAreaHeaderFooterInfo i_outOfAreaHeaderFooterInfo)
        {
            bool result = false;

            CDtOutOfAreaHeaderFooterInfo info = i_outOfAreaHeaderFooterInfo;
            string messageCode = string.Empty;
            string[] messageParams = null;
            // A null TargetChapter selects the document-wide message with two offset parameters.
            // Otherwise the chapter name is placed first in a three-parameter message.
            if (info.TargetChapter == null)
            {
                messageCode = "MG_ITE_0137";
                messageParams = new string[] { info.OffsetMm, info.OffsetInch };
            }
            else
            {
                messageCode = "MG_ITE_0138";
                messageParams = new string[] { info.TargetChapter, info.OffsetMm, info.OffsetInch };
            }

            // The offsets are passed as strings, in millimetres and then inches, exactly as the
            // info object holds them.
            if (ShowPrintingMessage(messageCode, messageParams) == DtMessageResult.Yes)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// マルチブック上限超過の警告に対する処理を行います。
        /// </summary>
        /// <param name="i_multiBinderMaxCount">マルチブック上限ページ数</param>
        /// <returns>継続フラグ trueの時は継続、falseの時は中断</returns>
        private bool checkContinueMultiBinderMaxCountOverWarning(string i_multiBinderMaxCount)
        {
            bool result = false;

            // The maximum count string is the only message parameter.
            if (ShowPrintingMessage("MG_ITE_0036", new string[] { i_multiBinderMaxCount }) == DtMessageResult.Yes)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// 折り径ページ数外の警告に対する処理を行います。
        /// </summary>
        /// <returns>継続フラグ trueの時は継続、falseの時は中断</returns>
        private bool checkContinueBookletFoldingMaxCountOverWarning()
        {
            bool result = false;

            // The answer to this message is discarded, so the method returns false in every case.
            // The warning only informs the user before output stops.
            string errorCode = FormatWarningCode("IDO", 87);
            ShowPrintingMessage("MG_ITE_0040", new string[] { errorCode });

            return result;
        }

        /// <summary>
        /// 挿入可能枚数上限超過の警告に対する処理を行います。
        /// </summary>
        /// <param name="i_insertedPageMaxCount">挿入ページの上限数</param>
        /// <returns>継続フラグ trueの時は継続、falseの時は中断</returns>
        private bool checkContinueInsertedPageMaxCountOverWarning(string i_insertedPageMaxCount)
        {
            bool result = false;
            // Yes continues; every other answer stops output.
            if (ShowPrintingMessage("MG_ITE_0135", new string[] { i_insertedPageMaxCount }) == DtMessageResult.Yes)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// エコステイプルの警告に対する処理を行います。
        /// </summary>
        /// <param name="i_ecoStapleMaxCount">1ジョブの最大ページ数。</param>
        /// <returns>出力可能の場合はtrue。</returns>
        private bool checkContinueEcoStapleMaxCountOverSideWarning(string i_ecoStapleMaxCount)
        {
            // When the field is true, the dialog gets the inverse of the field as its ref flag,
            // which is false here. If the user answers Custom1, output continues and the field
            // becomes the inverse of what the dialog left in the flag. Left false, the warning
            // keeps being shown; set true, the field becomes false and later checks skip the
            // warning. Any other answer stops output.
            var result = false;

            // 「面数の最大数が、1ジョブで処理できる最大数を超えることがあります。」警告メッセージ表示したかどうか。
            if (m_isShowEcoStapleMaximumOverSideMessage)
            {
                bool isDoNotShowAgainNotCheck = !m_isShowEcoStapleMaximumOverSideMessage;
                if (ShowPrintingMessage(ref isDoNotShowAgainNotCheck, "MG_ITE_0145", new[] { i_ecoStapleMaxCount }) ==
                    DtMessageResult.Custom1)
                {
                    result = true;
                    m_isShowEcoStapleMaximumOverSideMessage = !isDoNotShowAgainNotCheck;
                }
            }
            else
            {
                // When the field is already false, the warning is skipped and output continues
                // without asking.
                result = true;
            }

            return result;
        }

        /// <summary>
        /// エコステイプルの警告に対する処理を行います。
        /// </summary>
        /// <param name="i_ecoStapleMaxCount">1ジョブの最大ページ数</param>
        /// <returns>出力可能の場合はtrue。出力終了の場合はfalse。</returns>
        private bool checkContinueEcoStapleMaxCountOverWarning(string i_ecoStapleMaxCount)
        {
            bool result = false;

            // Unlike the side check, this warning has no option to stop showing it and is asked
            // every time; only Yes continues.
            DtMessageResult messageResult = ShowPrintingMessage("MG_ITE_0146", new[] { i_ecoStapleMaxCount });
            if (messageResult == DtMessageResult.Yes)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// ジョブ名に対する処理を行います。
        /// </summary>
        /// <param name="io_outputSettingEventArgs">出力設定時のイベントデータ</param>
        /// <returns>継続フラグ trueの時は継続、falseの時は中断</returns>
        private bool setJobName(ref CDtOutputSettingEventArgs io_outputSettingEventArgs)
        {
            bool result = false;

            // For fax, m_jobName is passed by ref to the fax settings dialog, together with the
            // printer name from initializePrint and the event's DevMode. Only when that dialog
            // returns true is the name saved and output continued.
            if (m_isFaxDevice)
            {
                // Fax送信のとき
                if (showFaxSendSetDialog(m_printerName, io_outputSettingEventArgs.DevMode, ref m_jobName))
                {
                    // ジョブ名が入力された場合、DLLにジョブ名を保存する
                    DocumentOutputFacade.SaveFaxJobName(m_jobName);
                    result = true;
                }
            }
            else
            {
                // プリンタ印刷のとき
                result = true;
            }

            // JobName is written back even when the fax dialog is declined. The event therefore
            // always carries the current m_jobName, which print first set from GetPrintJobName.
            io_outputSettingEventArgs.JobName = m_jobName;

            return result;
        }

        /// <summary>
        /// すべてのタイプの印刷を実装したメソッドです。
        /// </summary>
        /// <param name="i_isShowPrintDialog">印刷ダイアログを表示するかどうかのフラグ。trueの時は表示、falseの時は非表示</param>
        /// <param name="i_targetPageIndexList">印刷対象ページリスト</param>
        /// <param name="i_copies">部数(印刷ダイアログが表示されない場合に使用する値)</param>
        /// <param name="i_printOption">印刷設定内容</param>
        /// <param name="i_defaultFaxAddressPath">ドキュメントに設定された宛先一覧ファイルパス</param>
        /// <param name="i_faxAddressPath">宛先一覧ファイルパス</param>
        /// <param name="i_deviceSettingsChangeManager">デバイス設定変更管理インターフェース</param>
        /// <param name="i_documentOutputProgressChangedDelegate">印刷処理の進捗を通知するデリゲート</param>
        /// <param name="o_isVariableMode">バリアブル印刷が行われたかどうかのフラグ</param>
        /// <returns>印刷結果</returns>
        private CDtDocumentOutputResult printMain(bool i_isShowPrintDialog,
                                                    IList<int> i_targetPageIndexList,
                                                    short i_copies,
                                                    CDtPrintOption i_printOption,
                                                    string i_defaultFaxAddressPath,
                                                    string i_faxAddressPath,
                                                    IDtDeviceSettingsChangeManager i_deviceSettingsChangeManager,
                                                    DocumentOutputProgressChangedHandler i_documentOutputProgressChangedDelegate,
                                                    out bool o_isVariableMode)
        {
            // Stays null only if the argument checks throw. Every other path, including no
            // printers or a refused page range, returns a result object.
            CDtDocumentOutputResult result = null;

            // Cleared first so the caller sees false unless this call reaches variable printing.
            o_isVariableMode = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".printMain", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6} : Argument8 = {7} : Argument9 = {8}",
                                                         i_isShowPrintDialog,
                                                         i_targetPageIndexList,
                                                         i_copies,
                                                         i_printOption,
                                                         i_defaultFaxAddressPath,
                                                         i_faxAddressPath,
                                                         i_deviceSettingsChangeManager,
                                                         i_documentOutputProgressChangedDelegate,
                                                         o_isVariableMode);

                // These guards throw before any UI is shown. NormalPrint and QuickPrint catch them
                // as general exceptions and show a print error.
                if (i_printOption == null)
                {
                    throw new ArgumentNullException("i_printOption");
                }

                if (i_deviceSettingsChangeManager == null)
                {
                    throw new ArgumentNullException("i_deviceSettingsChangeManager");
                }

                result = new CDtDocumentOutputResult();

                // プリンタ名リストの取得
                ReadOnlyCollection<String> printerNameList = CDtDocumentOutputFacade.GetInstalledPrinters();
                // With no installed printer, nothing is initialized and only the warning further
                // down is shown. The result object is still returned with the eco-staple flag.
                if (0 < printerNameList.Count)
                {
                    bool isPrintOk = true;

                    // 特定ページの印刷の場合は縮小調整に対応してなければチェックを行う
                    if (i_targetPageIndexList != null && i_targetPageIndexList.Count > 0 &&
                        !DocumentOutputFacade.CanSetOutputRange(DtOutputMode.F1PrintReducedAdjustment))
                    {
                        // A specific page list needs the facade's reduced-adjustment range
                        // support. Without it the request is refused with a warning, and neither
                        // initialization nor FinalizePrint takes place.
                        isPrintOk = false;
                        ShowWarningMessage(m_mainWindow, "MG_ITE_0150", CDtDefines.DtErrorCode.PrintError);
                    }

                    if (isPrintOk)
                    {
                        // Only the quick path reads the fax state here, before initialization. On
                        // the dialog path the value is read later, in print.
                        if (!i_isShowPrintDialog)
                        {
                            m_isFaxDevice = DocumentOutputFacade.IsFax();
                        }

                        // Reset so that printing happens only when the print mode, and on the
                        // dialog path the user's answer, allow it.
                        isPrintOk = false;
                        // The default range is the whole document. It is used when the dialog
                        // keeps "all" or when the quick path gets no page list.
                        CDtOutputRange printRange = new CDtOutputRange(DtOutputRangeMode.DtAll);
                        // The quick path uses i_copies as given; the dialog path replaces it with
                        // the dialog's value.
                        short copies = i_copies;
                        IList<int> variableRecordIndexList = null;
                        // The print option is copied into a new instance. Annotation choices made
                        // in the dialog go to this object, not to the caller's.
                        CDtPrintOption printOption = new CDtPrintOption(i_printOption);
                        try
                        {
                            // Variable-print checking is requested only when the dialog will be
                            // shown.
                            bool isCheckVariablePrint = i_isShowPrintDialog ? true : false;
                            DtPrintMode printMode = initializePrint(isCheckVariablePrint);

                            // 印刷結果に必要な情報を取得するか取得しないかに基づいて、必要な処理実行
                            if (i_isShowPrintDialog)
                            {
                                // Set through the out parameter at once, so a failure in the
                                // dialog step below is still reported to NormalPrint as a variable
                                // print.
                                if (printMode == DtPrintMode.VariablePrint)
                                {
                                    o_isVariableMode = true;
                                }

                                // PrintCancel and None skip the dialog and leave isPrintOk false;
                                // only the two printing modes show it.
                                if (printMode == DtPrintMode.NormalPrint || printMode == DtPrintMode.VariablePrint)
                                {
                                    var printDialog = showPrintDialog(i_targetPageIndexList,
                                                                        i_copies,
                                                                        o_isVariableMode,
                                                                        ref printOption);
                                    if (printDialog.DialogResult == true)
                                    {
                                        isPrintOk = true;
                                        printRange = createPrintRange(printDialog.PrintData);
                                        // Convert.ToInt16 throws OverflowException above 32767.
                                        // The catch below would then call FinalizePrint and
                                        // rethrow.
                                        copies = Convert.ToInt16(printDialog.PrintData.Copies);
                                        // Variable record indexes come only from the dialog; on
                                        // the quick path they stay null.
                                        variableRecordIndexList = printDialog.VariablePrintData;
                                    }
                                }
                            }
                            else
                            {
                                // 印刷範囲の設定
                                if (i_targetPageIndexList != null && 0 < i_targetPageIndexList.Count)
                                {
                                    // A non-empty page list becomes a search range. If the
                                    // converted print pages are 1, 2, 3 and 5, the value is 1-3,5.
                                    printRange.RangeMode = DtOutputRangeMode.DtSearch;
                                    printRange.RangeValue = createPrintRangeString(i_targetPageIndexList);
                                }

                                // The range is set on the facade even when printMode is not
                                // NormalPrint. Nothing is printed in that case, but FinalizePrint
                                // still runs below.
                                DocumentOutputFacade.SetPrintRange(printRange);

                                // The quick path prints only in normal mode. A variable result, a
                                // cancel or None ends without printing.
                                if (printMode == DtPrintMode.NormalPrint)
                                {
                                    isPrintOk = true;
                                }
                            }
                        }
                        catch (Exception exception)
                        {
                            // Any failure during initialization, the dialog or range setup
                            // finalizes the print before rethrowing. The using block, which holds
                            // the other FinalizePrint call, is never reached in that case.
                            CDtDefines.Logger.LogErrorException(exception);
                            DocumentOutputFacade.FinalizePrint();

                            throw;
                        }

                        // using完了後、印刷中にデバイス設定の変更を許可する
                        using (i_deviceSettingsChangeManager.DisableDeviceSettingsChange())
                        {
                            // 印刷開始
                            try
                            {
                                // Even when isPrintOk is false, the finally below still calls
                                // FinalizePrint, so a declined or cancelled print is closed too.
                                if (isPrintOk)
                                {
                                    try
                                    {
                                        // 印刷処理の進捗を通知
                                        if (i_documentOutputProgressChangedDelegate != null)
                                        {
                                            // The delegate is told true before print and false in
                                            // the finally after it. Listeners always get a
                                            // matching pair, even when print throws.
                                            i_documentOutputProgressChangedDelegate(true);
                                        }

                                        // 印刷処理
                                        print(printRange,
                                              copies,
                                              variableRecordIndexList,
                                              i_defaultFaxAddressPath,
                                              i_faxAddressPath,
                                              printOption);
                                    }
                                    finally
                                    {
                                        // 印刷印刷処理の終了を通知
                                        if (i_documentOutputProgressChangedDelegate != null)
                                        {
                                            i_documentOutputProgressChangedDelegate(false);
                                        }
                                    }
                                }
                            }
                            finally
                            {
                                // Runs inside the using body, so FinalizePrint happens before the
                                // object returned by DisableDeviceSettingsChange is disposed.
                                DocumentOutputFacade.FinalizePrint();
                            }
                        }
                    }
                }
                else
                {
                    // Shown only when GetInstalledPrinters returned an empty list.
                    ShowWarningMessage(m_mainWindow, "MG_ITE_0031", CDtDefines.DtErrorCode.NoInstalledPrinterWarning);
                }

                // エコステープルの警告の設定を返却
                result.IsShowEcoStapleMaximumOverSideMessage = m_isShowEcoStapleMaximumOverSideMessage;

            }
            finally
            {
                // Logs o_isVariableMode as it stands, even when the method is leaving through an
                // exception.
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".printMain", "Return = {0} : Result1 = {1}", result, o_isVariableMode);
            }

            // The eco-staple flag copied into the result is the value left after any warning
            // handled during this print.
            return result;
        }

        /// <summary>
        /// 主印刷処理です。
        /// </summary>
        /// <param name="i_printRange">印刷対象ページリスト</param>
        /// <param name="i_copies">部数</param>
        /// <param name="i_variableRecordIndexList">バリアブル印刷レコードインデックスリスト</param>
        /// <param name="i_defaultFaxAddressPath">ドキュメントに設定された宛先一覧ファイルパス</param>
        /// <param name="i_faxAddressPath">宛先一覧ファイルパス</param>
        /// <param name="i_printOption">印刷設定内容</param>
        private void print(CDtOutputRange i_printRange,
                           short i_copies,
                           IList<int> i_variableRecordIndexList,
                           string i_defaultFaxAddressPath,
                           string i_faxAddressPath,
                           CDtPrintOption i_printOption)
        {
            // print is called only from printMain after initialization. printMain calls
            // FinalizePrint once this method returns.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".print", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5}",
                                                            i_printRange,
                                                            i_copies,
                                                            i_variableRecordIndexList,
                                                            i_defaultFaxAddressPath,
                                                            i_faxAddressPath,
                                                            i_printOption);

                // Cleared before the worker starts. printWorkerCompleted can then tell a Print
                // call that never returned (null) from one that reported a result.
                m_outputResult = null;

                CDtDocumentOutputProcessor.CDtOutputArgs outputArgs = new CDtDocumentOutputProcessor.CDtOutputArgs();
                outputArgs.PrintRange = i_printRange;
                outputArgs.Copies = i_copies;
                outputArgs.VariableRecordIndexList = i_variableRecordIndexList;
                outputArgs.PrintOption = i_printOption;
                // The fax address paths are kept in inherited fields rather than in outputArgs, so
                // they are not passed to the worker with the other arguments.
                m_defaultFaxAddressPath = i_defaultFaxAddressPath;
                m_faxAddressPath = i_faxAddressPath;

                // The job name is read before the worker starts, so setJobName starts from it when
                // the Confirm check arrives.
                m_jobName = DocumentOutputFacade.GetPrintJobName(true);
                // The eco-staple side flag is reset from the print option for each print. The side
                // check may clear it during the job, and printMain returns the final value.
                m_isShowEcoStapleMaximumOverSideMessage = i_printOption.IsShowEcoStapleMaximumOverSideMessage;

                // DoWork runs printWorker with outputArgs as its argument. RunWorkerCompleted runs
                // printWorkerCompleted and then disposes the worker.
                BackgroundWorker backgroundWorker = new BackgroundWorker();
                backgroundWorker.DoWork += new DoWorkEventHandler(printWorker);
                backgroundWorker.RunWorkerCompleted += (o, e) =>
                {
                    printWorkerCompleted(o, e);
                    // printWorkerCompletedが他のスレッドで動作する可能性があるため、Disposeはここで行う
                    backgroundWorker.Dispose();
                };

                // The fax state is read again here for both paths. The printing dialog's mode and
                // the cancellation below both use it.
                m_isFaxDevice = DocumentOutputFacade.IsFax();
                CreatePrintingDialog(m_mainWindow);
                ChangePrintingDialogMode(CDtPrintingDialog.DtDisplayMode.Outputting, m_isFaxDevice);

                // The worker starts before ShowPrintingDialog, so printing runs on a background
                // thread while the printing dialog is displayed.
                backgroundWorker.RunWorkerAsync(outputArgs);

                ShowPrintingDialog();
                // cancelOutputProcess is called only when GetPrintingDialogResult is true and the
                // worker is still inside the facade's Print call, which m_isPrinting marks. If
                // Print has already returned, nothing is cancelled.
                if (GetPrintingDialogResult() == true)
                {
                    if (m_isPrinting)
                    {
                        cancelOutputProcess(m_isFaxDevice);
                    }
                }
            }
            catch (OutOfMemoryException outOfMemoryException)
            {
                CDtDefines.Logger.LogErrorException(outOfMemoryException);
                // Clears any cursor override left set. The fax settings dialog is then shut down
                // with true before out-of-memory is rethrown to the caller.
                if (Mouse.OverrideCursor != null)
                {
                    Mouse.OverrideCursor = null;
                }

                shutDownFaxSendSetDialog(true);

                throw;
            }
            catch (CDtLackDiskCapacityException lackDiskCapacityException)
            {
                // Lack of disk capacity shows the exception's own module and return code and is
                // not rethrown, so printMain continues to FinalizePrint.
                CDtDefines.Logger.LogErrorException(lackDiskCapacityException);
                if (Mouse.OverrideCursor != null)
                {
                    Mouse.OverrideCursor = null;
                }

                ShowMessage(m_mainWindow, "MG_ITE_0029", FormatErrorCode(lackDiskCapacityException._ModuleId, lackDiskCapacityException._ReturnCode));

                shutDownFaxSendSetDialog(true);
            }
            catch (Exception i_exception)
            {
                // Any other failure shows the fixed print error code. The exception ends here, so
                // printMain finalizes and returns normally.
                CDtDefines.Logger.LogErrorException(i_exception);
                if (Mouse.OverrideCursor != null)
                {
                    Mouse.OverrideCursor = null;
                }

                ShowErrorMessage(m_mainWindow, "MG_ITE_0029", CDtDefines.DtErrorCode.PrintError);

                shutDownFaxSendSetDialog(true);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".print");
            }
        }

        /// <summary>
        /// 印刷のワーカーです。
        /// </summary>
        /// <param name="i_sender">イベント発生オブジェクト</param>
        /// <param name="i_eventArgs">イベント引数</param>
        private void printWorker(object i_sender, DoWorkEventArgs i_eventArgs)
        {
            // Declared before the try so the catch can mark the job as failed.
            CDtDocumentOutputProcessor.CDtOutputArgs outputArgs = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".printWorker", "Argument1 = {0} : Argument2 = {1}",
                                                         i_sender,
                                                         i_eventArgs);

                // If the argument is not CDtOutputArgs, outputArgs is null and the property access
                // below throws. The catch then has no object to mark.
                outputArgs = i_eventArgs.Argument as CDtDocumentOutputProcessor.CDtOutputArgs;
                // Result is set before any work, so printWorkerCompleted receives outputArgs even
                // when a later step fails. All exceptions are caught in this method, so reading
                // Result in the completed handler does not rethrow them.
                i_eventArgs.Result = outputArgs;

                // The image resolution is worked out from the print option together with the
                // facade before the process info is built.
                int imageResolution = outputArgs.PrintOption.GetImageResolution(DocumentOutputFacade);

                // The process info bundles range, copies, annotation flags and resolution with
                // three callbacks handed to the facade, including
                // variablePrintInvalidFontEventHandler. The cancel event name is made specific to
                // the model by appending ModelId.
                CDtPrintProcessInfo printProcessInfo = new CDtPrintProcessInfo(outputArgs.PrintRange,
                                                                                outputArgs.Copies,
                                                                                outputArgs.PrintOption.IsOutputAnnotation,
                                                                                outputArgs.PrintOption.IsPrintOutsidePageAnnotation,
                                                                                imageResolution,
                                                                                "IDOPrintDocumentCancelEvent" + DocumentOutputFacade.ModelId,
                                                                                DtOutputSettingCheckType.Output,
                                                                                outputSettingEventHandler,
                                                                                checkContinueEventHandler,
                                                                                outputArgs.VariableRecordIndexList,
                                                                                variablePrintInvalidFontEventHandler);

                // m_isPrinting is true only around the Print call; print reads it to decide
                // whether cancelling is still needed.
                m_isPrinting = true;
                m_outputResult = DocumentOutputFacade.Print(printProcessInfo);
                m_isPrinting = false;

                // Any code other than Success is reported as Fail, including CanContinue and a
                // timeout. printWorkerCompleted tells these apart through m_outputResult.
                if (m_outputResult.Result == DtOutputResultCode.Success)
                {
                    outputArgs.Result = CDtDocumentOutputProcessor.DtBackgroundWorkerResult.Success;
                }
                else
                {
                    // ユーザが中止した場合とエラーが発生した場合
                    outputArgs.Result = CDtDocumentOutputProcessor.DtBackgroundWorkerResult.Fail;
                }
            }
            catch (Exception i_exception)
            {
                CDtDefines.Logger.LogErrorException(i_exception);
                if (outputArgs != null)
                {
                    outputArgs.Result = CDtDocumentOutputProcessor.DtBackgroundWorkerResult.Fail;
                }
            }
            finally
            {
                // Cleared again in finally because an exception from Print skips the assignment
                // after it.
                m_isPrinting = false;
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".printWorker");
            }
        }

        /// <summary>
        /// 印刷のワーカーの処理が完了した時の処理です。
        /// </summary>
        /// <param name="i_sender">イベント発生オブジェクト</param>
        /// <param name="i_completed">ワーカーの完了イベントデータ</param>
        private void printWorkerCompleted(object i_sender, RunWorkerCompletedEventArgs i_completed)
        {
            CDtDocumentOutputProcessor.CDtOutputArgs outputArgs = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".printWorkerCompleted", "Argument1 = {0} : Argument2 = {1}", i_sender, i_completed);

                // This is the outputArgs stored by printWorker, or null if printWorker could not
                // read its argument.
                outputArgs = i_completed.Result as CDtDocumentOutputProcessor.CDtOutputArgs;
                // An OutOfMemoryException from here is logged and rethrown, but only after the
                // finally has shown messages and closed the dialogs. Other exceptions mark the job
                // as failed.
                CDtDocumentOutputProcessor.checkOutOfMemory(outputArgs, m_outputResult);
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            catch (Exception i_exception)
            {
                CDtDefines.Logger.LogErrorException(i_exception);
                if (outputArgs != null)
                {
                    outputArgs.Result = CDtDocumentOutputProcessor.DtBackgroundWorkerResult.Fail;
                }
            }
            finally
            {
                // Messages and ClosePrintingDialog run only when outputArgs exists and the
                // printing dialog instance is still there. The fax and cancel dialogs below are
                // shut down in every case.
                if (outputArgs != null && GetPrintingDialogInstance() != null)
                {
                    if (outputArgs.Result == CDtDocumentOutputProcessor.DtBackgroundWorkerResult.Fail)
                    {
                        if (m_outputResult != null)
                        {
                            // For a failed job with a result there are three outcomes. CanContinue
                            // shows MG_ITE_0047. ProcessIsTimedOut shows nothing. Any other code
                            // shows MG_ITE_0029 with its module and return code.
                            if (m_outputResult.Result == DtOutputResultCode.CanContinue)
                            {
                                // 印刷キャンセルメッセージ
                                ShowPrintingMessage("MG_ITE_0047");
                            }
                            else if (m_outputResult.Result != DtOutputResultCode.ProcessIsTimedOut)
                            {
                                ShowPrintingMessage("MG_ITE_0029", FormatErrorCode(m_outputResult.ModuleId, m_outputResult.ReturnCode));
                            }
                        }
                        else
                        {
                            // With no output result the facade's Print never returned a value, so
                            // only the fixed print error code can be shown.
                            ShowPrintingErrorMessage("MG_ITE_0029", CDtDefines.DtErrorCode.PrintError);
                        }
                    }

                    ClosePrintingDialog();
                }

                if (m_outputResult != null)
                {
                    // Success and timeout shut the fax dialog down with false. Every other
                    // outcome, including a missing result, passes true.
                    if (m_outputResult.Result == DtOutputResultCode.Success ||
                        m_outputResult.Result == DtOutputResultCode.ProcessIsTimedOut)
                    {
                        shutDownFaxSendSetDialog(false);
                    }
                    else
                    {
                        shutDownFaxSendSetDialog(true);
                    }
                }
                else
                {
                    shutDownFaxSendSetDialog(true);
                }

                // Runs on every completion, so the cancel dialog is closed and m_isPrinting is
                // cleared whatever happened.
                closeCancelDialog();
                m_isPrinting = false;

                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".printWorkerCompleted");
            }
        }

        /// <summary>
        /// 印刷範囲文字列作成
        /// </summary>
        /// <param name="i_targetPageIndexList">印刷対象ページリスト</param>
        /// <returns>印刷範囲を展開した値</returns>
        private string createPrintRangeString(IList<int> i_targetPageIndexList)
        {
            // An empty list returns this empty string.
            string result = string.Empty;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".createPrintRangeString", "Argument1 = {0}",
                                                         i_targetPageIndexList);

                // A null list would throw on Count, so both callers check for null before calling.
                if (0 < i_targetPageIndexList.Count)
                {
                    // Document page indexes are first converted to print page numbers. They are
                    // then sorted so that runs of consecutive numbers sit next to each other.
                    List<int> imageIndexList = DocumentOutputFacade.ConvertDocumentPageToPrintPage(i_targetPageIndexList).ToList();
                    imageIndexList.Sort();

                    StringBuilder resultStringBuilder = new StringBuilder();
                    // The first number always opens the string; the loop only appends after it.
                    resultStringBuilder.Append(imageIndexList[0].ToString(CultureInfo.InvariantCulture));

                    // hasHyphen marks that the current run has more than one number and its end
                    // has not been written yet.
                    bool hasHyphen = false;
                    for (int loop = 1; loop < imageIndexList.Count; loop++)
                    {
                        // A number one greater than the previous one extends the run. The run's
                        // end is written only when the run breaks or the list ends. Duplicates do
                        // not count as consecutive: 2,2 gives "2,2".
                        if (imageIndexList[loop - 1] + 1 == imageIndexList[loop])
                        {
                            hasHyphen = true;
                            if (loop == imageIndexList.Count - 1)
                            {
                                resultStringBuilder.Append(string.Format(CultureInfo.CurrentCulture,
                                                                          "-{0}",
                                                                          imageIndexList[loop]));
                            }
                        }
                        else
                        {
                            // On a break, a pending run is closed with its last number before the
                            // new number is added. Trace for 1,2,3,5,7,8: "1"; 2 and 3 extend; 5
                            // writes "-3,5"; 7 writes ",7"; 8 is last and writes "-8". The result
                            // is 1-3,5,7-8.
                            if (hasHyphen)
                            {
                                resultStringBuilder.Append(string.Format(CultureInfo.CurrentCulture,
                                                                          "-{0},{1}",
                                                                          imageIndexList[loop - 1],
                                                                          imageIndexList[loop]));
                            }
                            else
                            {
                                resultStringBuilder.Append(string.Format(CultureInfo.CurrentCulture,
                                                                          ",{0}",
                                                                          imageIndexList[loop]));
                            }

                            // Reset so the number just written starts a fresh run.
                            hasHyphen = false;
                        }
                    }

                    result = resultStringBuilder.ToString();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".createPrintRangeString", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 印刷処理前の初期化を行います。
        /// </summary>
        /// <param name="i_isCheckVariablePrint">バリアブル印刷セーブチェックフラグ。trueの時はチェックする、falseの時はチェックしない</param>
        /// <returns>印刷種別</returns>
        private DtPrintMode initializePrint(bool i_isCheckVariablePrint)
        {
            // None remains if a warning below is dismissed without Custom1 or Custom2. printMain
            // neither shows the dialog nor prints for None.
            DtPrintMode dtPrintMode = DtPrintMode.None;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".initializePrint", "Argument1 = {0}", i_isCheckVariablePrint);

                // 印刷の初期化
                CDtOutputInitializeResult initializeResult = DocumentOutputFacade.InitializePrint(false,
                                                                                                    i_isCheckVariablePrint,
                                                                                                    false);
                // Only i_isCheckVariablePrint varies in the call above; the other two arguments
                // are always false here.
                switch (initializeResult.Result)
                {
                    // The model returns Success for both modes; a variable print comes back with
                    // the path of its variable database.
                    case DtOutputInitializeResult.Success:
                        // A non-empty variable database path selects variable printing; null or
                        // empty means normal printing.
                        dtPrintMode = string.IsNullOrEmpty(initializeResult.VariableDBFilePath)
                            ? DtPrintMode.NormalPrint
                            : DtPrintMode.VariablePrint;
                        break;

                    // The following cases share one pattern. A message shows the formatted error
                    // code, together with the database path except in the last case. Custom1 falls
                    // back to normal printing and Custom2 cancels.
                    case DtOutputInitializeResult.NonVPDatabase:
                        {
                            string errorCode = FormatErrorCode(initializeResult.ModuleId, 82);
                            DtMessageResult result = ShowMessage(m_mainWindow,
                                                                  "MG_ITE_0041",
                                                                  new string[] { 
                                                                        initializeResult.VariableDBFilePath, errorCode });

                            if (result == DtMessageResult.Custom1)
                            {
                                dtPrintMode = DtPrintMode.NormalPrint;
                            }
                            else if (result == DtMessageResult.Custom2)
                            {
                                dtPrintMode = DtPrintMode.PrintCancel;
                            }
                        }
                        break;

                    // Handled like the case above, with its own message id.
                    case DtOutputInitializeResult.NonSameVariableNumber:
                        {
                            string errorCode = FormatErrorCode(initializeResult.ModuleId, 82);
                            DtMessageResult result = ShowMessage(m_mainWindow,
                                                                  "MG_ITE_0042",
                                                                  new string[] { 
                                                                        initializeResult.VariableDBFilePath,
                                                                        errorCode });

                            if (result == DtMessageResult.Custom1)
                            {
                                dtPrintMode = DtPrintMode.NormalPrint;
                            }
                            else if (result == DtMessageResult.Custom2)
                            {
                                dtPrintMode = DtPrintMode.PrintCancel;
                            }
                        }
                        break;

                    // Uses the same message id as NonVPDatabase, so the user sees the same wording
                    // for both results.
                    case DtOutputInitializeResult.VariableAndNoVariableMixture:
                        {
                            string errorCode = FormatErrorCode(initializeResult.ModuleId, 82);
                            DtMessageResult result = ShowMessage(m_mainWindow,
                                                                  "MG_ITE_0041",
                                                                  new string[] { 
                                                                        initializeResult.VariableDBFilePath,
                                                                        errorCode });

                            if (result == DtMessageResult.Custom1)
                            {
                                dtPrintMode = DtPrintMode.NormalPrint;
                            }
                            else if (result == DtMessageResult.Custom2)
                            {
                                dtPrintMode = DtPrintMode.PrintCancel;
                            }
                        }
                        break;

                    // Also reuses the NonVPDatabase message and its handling.
                    case DtOutputInitializeResult.UpperAndLowerCharacterDifferences:
                        {
                            string errorCode = FormatErrorCode(initializeResult.ModuleId, 82);
                            DtMessageResult result = ShowMessage(m_mainWindow,
                                                                  "MG_ITE_0041",
                                                                  new string[] { 
                                                                        initializeResult.VariableDBFilePath,
                                                                        errorCode });
                            if (result == DtMessageResult.Custom1)
                            {
                                dtPrintMode = DtPrintMode.NormalPrint;
                            }
                            else if (result == DtMessageResult.Custom2)
                            {
                                dtPrintMode = DtPrintMode.PrintCancel;
                            }
                        }
                        break;

                    // This message carries only the error code, without the database path.
                    case DtOutputInitializeResult.RecordNumberCannotBeRetrieved:
                        {
                            string errorCode = FormatErrorCode(initializeResult.ModuleId, 82);
                            DtMessageResult result = ShowMessage(m_mainWindow, "MG_ITE_0046", new string[] { errorCode });
                            if (result == DtMessageResult.Custom1)
                            {
                                dtPrintMode = DtPrintMode.NormalPrint;
                            }
                            else if (result == DtMessageResult.Custom2)
                            {
                                dtPrintMode = DtPrintMode.PrintCancel;
                            }
                        }
                        break;

                    default:
                        // Any unlisted initialization result cancels without showing a message.
                        dtPrintMode = DtPrintMode.PrintCancel;
                        break;
                }

                // デバイス印刷・デバイスバリアブル印刷の場合はプリンタ名取得
                if (dtPrintMode == DtPrintMode.NormalPrint || dtPrintMode == DtPrintMode.VariablePrint)
                {
                    // The printer name is read only for the two printing modes. setJobName later
                    // passes it to the fax settings dialog.
                    m_printerName = DocumentOutputFacade.GetPrinterName();
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Rethrown after logging. printMain's surrounding catch then calls FinalizePrint.
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".initializePrint", "Return = {0}", dtPrintMode);
            }

            return dtPrintMode;
        }

        /// <summary>
        /// 印刷ダイアログを表示します
        /// </summary>
        /// <param name="i_targetPageIndexList">印刷対象ページリスト</param>
        /// <param name="i_copies">部数</param>
        /// <param name="i_isVariableMode">バリアブル印刷かどうか</param>
        /// <param name="io_printOption">印刷設定内容</param>
        /// <returns>印刷ダイアログ</returns>
        private CDtPrintDialog showPrintDialog(IList<int> i_targetPageIndexList, short i_copies, bool i_isVariableMode, ref CDtPrintOption io_printOption)
        {
            CDtPrintDialog result = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".showPrintDialog", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_targetPageIndexList, i_copies, i_isVariableMode, io_printOption);
                // checkOutputRangeHandler is handed to the dialog, so range input can be checked
                // against the facade while the dialog is open.
                result = new CDtPrintDialog(m_desktopDocumentModel, i_isVariableMode, checkOutputRangeHandler);

                // 印刷範囲 - すべて
                CDtItemControlData itemCdAll = new CDtItemControlData();
                // The IDs must match createPrintRange: 0 is all, 1 is a page range and 2 is a
                // chapter. The list order is all, chapter, page range.
                itemCdAll.ID = 0;
                itemCdAll.Name = Application.Current.FindResource("GL_ITE_1008_0007") as string;
                result.PrintData.PrintRangeList.Add(itemCdAll);

                // Starts with "all" selected and an empty range string.
                CDtItemControlData selectedItemData = itemCdAll;
                string printRange = string.Empty;

                // The chapter and page options appear only when reduced-adjustment ranges are
                // supported. Otherwise only "all" is offered and i_targetPageIndexList is ignored.
                if (DocumentOutputFacade.CanSetOutputRange(DtOutputMode.F1PrintReducedAdjustment))
                {
                    // 章
                    CDtItemControlData itemCdCurrentPage = new CDtItemControlData();
                    itemCdCurrentPage.ID = 2;
                    itemCdCurrentPage.Name = Application.Current.FindResource("GL_ITE_1008_0032") as string;
                    result.PrintData.PrintRangeList.Add(itemCdCurrentPage);

                    // ページ指定
                    CDtItemControlData itemCdPageRange = new CDtItemControlData();
                    itemCdPageRange.ID = 1;
                    itemCdPageRange.Name = Application.Current.FindResource("GL_ITE_1008_0008") as string;
                    result.PrintData.PrintRangeList.Add(itemCdPageRange);

                    // i_targetPageIndexListがnullでないとき、ページ指定範囲文字列を作成する
                    if (i_targetPageIndexList != null)
                    {
                        // Any non-null list, even an empty one, preselects the page option. An
                        // empty list gives an empty range string.
                        selectedItemData = itemCdPageRange;
                        printRange = createPrintRangeString(i_targetPageIndexList);
                    }
                }

                result.PrintData.SelectedPrintRange = selectedItemData;

                result.PrintData.PrintRange = printRange;
                result.Owner = m_mainWindow;
                // The caller's copies value is the initial count; printMain reads the final count
                // from PrintData.
                result.PrintData.Copies = i_copies;
                result.PrintData.OutputAnnotation = io_printOption.IsOutputAnnotation;
                // The current fit setting is kept so that a change can be detected after the
                // dialog closes.
                bool currentFitPrintableArea = DocumentOutputFacade.IsFitPrintableArea();
                result.PrintData.FitPrintableArea = currentFitPrintableArea;

                result.ShowDialog();

                CDtDefines.Logger.LogCommand(false, result.GetType().FullName, "Result[{0}]", result.DialogResult);
                // Nothing is written back unless DialogResult is true. When it is, the fit setting
                // is sent to the facade only if it changed, together with the range built from the
                // dialog's choice. Then both annotation flags are copied into io_printOption.
                if (result.DialogResult == true)
                {
                    // 縮小調整の値が現在の設定から変更されたか
                    if (result.PrintData.FitPrintableArea != currentFitPrintableArea)
                    {
                        // 印刷範囲を作成する
                        CDtOutputRange printRangeMode = createPrintRange(result.PrintData);

                        // 縮小調整の値をセットする
                        DocumentOutputFacade.SetFitPrintableArea(result.PrintData.FitPrintableArea, printRangeMode);
                    }

                    // 印刷設定情報のアノテーション出力の設定を取得
                    io_printOption.IsOutputAnnotation = result.PrintData.OutputAnnotation;
                    // Both annotation choices land in the copy made by printMain, which passes it
                    // on to print.
                    io_printOption.IsPrintOutsidePageAnnotation = result.PrintData.IsPrintOutsidePageAnnotation;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".showPrintDialog", "Return = {0} : Result1 = {1}", result, io_printOption);
            }

            // Returned even when cancelled, so printMain can read DialogResult and PrintData
            // itself.
            return result;
        }

        /// <summary>
        /// 印刷範囲入力チェック
        /// </summary>
        /// <param name="i_range">印刷対象ページリスト</param>
        /// <returns>チェック結果</returns>
        private DtCheckOutputRangeResult checkOutputRangeHandler(CDtOutputRange i_range)
        {
            // Valid unless SetPrintRange throws one of the two range exceptions below. Any other
            // exception passes through to the dialog.
            DtCheckOutputRangeResult result = DtCheckOutputRangeResult.Valid;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".checkOutputRangeHandler", "Argument1 = {0}", i_range);

                // 印刷範囲の設定
                DocumentOutputFacade.SetPrintRange(i_range);
            }
            catch (CDtPrintRangeException piException)
            {
                CDtDefines.Logger.LogErrorException(piException);

                // 章を指定した場合、章が一枚もない時
                if (piException.IsEmptyChapter)
                {
                    // A chapter range that matches no chapter pages is reported separately from a
                    // malformed range.
                    result = DtCheckOutputRangeResult.EmptyChapter;
                }
                else
                {
                    result = DtCheckOutputRangeResult.InvalidRange;
                }
            }
            catch (CDtPrintRangeCharacterException piException)
            {
                CDtDefines.Logger.LogErrorException(piException);

                // Characters that a range may not contain give their own result, distinct from an
                // invalid range.
                result = DtCheckOutputRangeResult.InvalidCharacter;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".checkOutputRangeHandler", "Return = {0}", result);
            }

            return result;
        }

       /// <summary>
        /// 印刷ダイアログの印刷データに沿って、印刷範囲を作るメソッドです。
        /// </summary>
        /// <param name="i_printData">印刷ダイアログの印刷データ</param>
        /// <returns>印刷範囲</returns>
        private static CDtOutputRange createPrintRange(CDtPrintData i_printData)
        {
            CDtOutputRange result = new CDtOutputRange();

            // Page range and chapter both pass the dialog's range text; only the range mode
            // differs.
            switch (i_printData.SelectedPrintRange.ID)
            {
                case 1:
                    // ページ指定
                    result.RangeMode = DtOutputRangeMode.DtSearch;
                    // The typed page text is used as a search range, for example "1-3,5".
                    result.RangeValue = i_printData.PrintRange;
                    break;

                case 2:
                    // 章
                    result.RangeMode = DtOutputRangeMode.DtIndex;
                    // The chapter choice reuses the same PrintRange text field as an index range.
                    result.RangeValue = i_printData.PrintRange;
                    break;

                case 0:
                // すべて
                default:
                    // "All" and any unknown ID print the whole document, and RangeValue keeps the
                    // value from the constructor.
                    result.RangeMode = DtOutputRangeMode.DtAll;
                    break;
            }

            return result;
        }

        #region enum

        /// <summary>
        /// 印刷モードの列挙型です。
        /// 印刷実行、デバイス印刷実行、バリアブル印刷実行、印刷キャンセル
        /// </summary>
        private enum DtPrintMode
        {
            /// <summary>
            /// Returned when an initialization warning is dismissed without Custom1 or Custom2.
            /// printMain treats it like PrintCancel.
            /// </summary>
            None = 0,
            /// <summary>
            /// The only mode in which the quick path prints.
            /// </summary>
            NormalPrint = 1,
            /// <summary>
            /// Only reachable when the variable-print check was requested, which happens on the
            /// dialog path.
            /// </summary>
            VariablePrint = 2,
            /// <summary>
            /// Set by Custom2 on an initialization warning and by any unlisted initialization
            /// result.
            /// </summary>
            PrintCancel = 3,
        }

        #endregion enum

        #endregion プライベートメソッド
    }
}
