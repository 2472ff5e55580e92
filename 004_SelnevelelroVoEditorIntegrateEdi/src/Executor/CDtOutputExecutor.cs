/*
 * Runs the editor's output commands (printing and export to PDF, image, Word and Excel), deciding
 * whether each one may run and then carrying it out through one shared document output commander.
 * Every Can...Execute method starts from canOutput, which defers to the common status view model;
 * the print check adds printer, page selection and editing-mode conditions. Every ...Execute
 * method first commits pending edits with FixEditing. Exports then raise GuardingPane around the
 * commander call and write a changed last export folder back to both the in-memory and the stored
 * user operation. The commander is created on first use and released in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior;
using Selnevel.elroVo.Editor.Integrate.CommonUI;
using Selnevel.elroVo.Editor.Integrate.DocumentOutput;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Configuration;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Executor
{
    /// <summary>
    /// Document 出力Logicクラス
    /// </summary>
    internal class CDtOutputExecutor : IDisposable
    {
        #region フィールド

        /// <summary>指定ディスポーズ済みかどうかを検出するフィールド</summary>
        private bool m_disposed = false;

        /// <summary>共通ステータス情報　ViewModel</summary>
        private CDtCommonStatusViewModel m_commonStatusViewModel = null;

        /// <summary>既定のFAX入力補助欄 DB ファイルパス</summary>
        private string m_defaultFaxAddressFilePath = null;

        /// <summary>個人用FAX入力補助欄 DB ファイルパス</summary>
        private string m_faxAddressFilePath = null;

        #endregion フィールド

        #region プロパティ

        /// <summary>
        /// ドキュメント出力部処理 Commander
        /// </summary>
        private CDtDocumentOutputCommander DocumentOutputCommander
        {
            // The commander is built on the first read from the document model, the device
            // settings change manager and the progress handler of the view model captured by the
            // public constructor. Later reads return that same instance. Because Dispose sets the
            // backing field back to null, a read after Dispose would build a fresh commander.
            get
            {
                if (_documentOutputCommander == null)
                {
                    var documentModel = m_commonStatusViewModel.DocumentViewModel.DocumentModel;
                    _documentOutputCommander = new CDtDocumentOutputCommander(documentModel,
                        m_commonStatusViewModel.DeviceSettingsChangeManager,
                        m_commonStatusViewModel.DocumentViewModel.DocumentOutputProgressChangedHandler);
                }
                return _documentOutputCommander;
            }
        }

        /// <summary>
        /// Backing field for DocumentOutputCommander. It stays null until some output method reads
        /// the property, and Dispose resets it to null after disposing it.
        /// </summary>
        private CDtDocumentOutputCommander _documentOutputCommander;

        #endregion プロパティ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtOutputExecutor()
        {
            // Only logs entry and exit. No field is assigned, so m_commonStatusViewModel and both
            // FAX paths keep their null defaults.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        internal CDtOutputExecutor(CDtEditorParameter i_editorParameter, string i_defaultFaxAddressFilePath, string i_faxAddressFilePass)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_editorParameter, i_defaultFaxAddressFilePath, i_faxAddressFilePass);

                // Every availability check and output method reads through this shared view model,
                // so mode, selection, annotation display and user operation state all come from
                // the editor that created this executor.
                m_commonStatusViewModel = i_editorParameter.CommonStatusViewModel;

                // Both FAX address paths are kept only to be handed unchanged to QuickPrint and
                // NormalPrint; none of the export methods pass them on.
                m_defaultFaxAddressFilePath = i_defaultFaxAddressFilePath;
                m_faxAddressFilePath = i_faxAddressFilePass;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// アンマネージ静的リソースの解放
        /// </summary>
        public void Dispose()
        {
            // Managed cleanup runs with true. Finalization is then suppressed, since the class
            // declares no finalizer of its own that would need to run.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// アンマネージ静的リソースの解放
        /// </summary>
        /// <param name="i_disposing">true: 解放処理実施 / false: 解放済み</param>
        protected virtual void Dispose(bool i_disposing)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_disposing);

                // The m_disposed flag makes every call after the first do nothing, so disposing
                // twice never disposes the commander twice.
                if (m_disposed == false)
                {
                    // With false only the flag is set and the commander is left alone, following
                    // the usual dispose pattern for calls that do not come from Dispose().
                    if (i_disposing == true) // マネージリソース解放処理
                    {
                        // The commander exists only if some output method read the property, so an
                        // executor that never printed or exported has nothing to release here.
                        if (_documentOutputCommander != null)
                        {
                            _documentOutputCommander.Dispose();
                            _documentOutputCommander = null;
                        }
                    }
                    m_disposed = true;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #region 実行可否

        /// <summary>
        /// 印刷ボタン実行可否
        /// </summary>
        /// <param name="i_parameter">コマンドパラメータ</param>
        /// <returns>実行可否</returns>
        internal bool CanPrintExecute(object i_parameter)
        {
            //------------------------------
            // 処理
            //------------------------------
            var canExecute = true;

            // The parameter is expected to be trigger action arguments. Without a CommandParameter
            // the print method stays Customize, which only makes the selected-pages rule below
            // irrelevant.
            var args = i_parameter as CDtTriggerActionCommandArgs;
            var printMethod = DtPrintMethod.Customize;

            // When present, the CommandParameter must hold a DtPrintMethod value for this cast to
            // succeed.
            if (args.CommandParameter != null)     // CommandParameterがnullでない場合のみ変換
            {
                printMethod = ((DtPrintMethod)args.CommandParameter);
            }

            //------------------
            // CPDFLｽﾃｰﾀｽｺｰﾄﾞ取得
            //------------------
            var cStatus = m_commonStatusViewModel;

            //------------------
            // 実行可否判定
            //------------------
            // 出力出来ないﾓｰﾄﾞならDeactive化
            canExecute = canOutput();

            // Each stage below runs only while canExecute is still true, so the first failing
            // condition decides the result and later conditions are not consulted.
            if (canExecute)
            {
                //プリンタが新規に取れ無かった場合
                if (cStatus.DocumentViewModel.Printers.Count <= 0)
                {
                    canExecute = false;
                }
            }

            if (canExecute)
            {
                // Selected pages printing needs at least one selected page and CanSelectPrint
                // true. For example, with 0 pages selected the result is false whatever
                // CanSelectPrint says; with 3 selected and CanSelectPrint false it is also false.
                if (printMethod == DtPrintMethod.SelectedPages)
                {
                    if (cStatus.DocumentViewModel.SelectedPageIndexs.Count > 0)
                    {
                        //隠す印刷が出来ない場合
                        if (!cStatus.DocumentViewModel.CanSelectPrint)
                        {
                            canExecute = false;
                        }
                    }
                    else
                    {
                        canExecute = false;
                    }
                }
            }

            // 編集モード別使用可能機能チェック
            // 印刷機能対象外チェック
            if (canExecute && cStatus.ModeManager.CurrentEditingMode.DisableFunction.HasFlag(DtFunction.Print))
            {
                canExecute = false;
            }

            return canExecute;
        }

        #endregion

        /// <summary>
        /// PDF出力ボタン実行可否
        /// </summary>
        /// <param name="i_parameter">コマンドパラメータ</param>
        /// <returns>実行可否</returns>
        internal bool CanPDFExportExecute(object i_parameter)
        {
            //------------------------------
            // 処理
            //------------------------------
            // 出力出来ないﾓｰﾄﾞならDeactive化
            var canExecute = canOutput();

            // The parameter is not read. PDF export is enabled exactly when canOutput allows it,
            // with none of the printer, selection or mode checks the print button applies.
            return canExecute;
        }

        /// <summary>
        /// IMAGE出力ボタン実行可否
        /// </summary>
        /// <param name="i_parameter">コマンドパラメータ</param>
        /// <returns>実行可否</returns>
        internal bool CanImageExportExecute(object i_parameter)
        {
            //------------------------------
            // 処理
            //------------------------------
            // 出力出来ないﾓｰﾄﾞならDeactive化
            var canExecute = canOutput();

            // Same rule as PDF export: only canOutput decides, and the parameter is not read.
            return canExecute;
        }

        /// <summary>
        /// WORD出力ボタン実行可否
        /// </summary>
        /// <param name="i_parameter">コマンドパラメータ</param>
        /// <returns>実行可否</returns>
        internal bool CanWORDExportExecute(object i_parameter)
        {
            //------------------------------
            // 処理
            //------------------------------
            // 出力出来ないﾓｰﾄﾞならDeactive化
            var canExecute = canOutput();

            // Same rule as PDF export: only canOutput decides.
            return canExecute;
        }

        /// <summary>
        /// EXCEL出力ボタン実行可否
        /// </summary>
        /// <param name="i_parameter">コマンドパラメータ</param>
        /// <returns>実行可否</returns>
        internal bool CanEXCELExportExecute(object i_parameter)
        {
            //------------------------------
            // 処理
            //------------------------------
            // 出力出来ないﾓｰﾄﾞならDeactive化
            var canExecute = canOutput();

            // Same rule as PDF export: only canOutput decides.
            return canExecute;
        }

        #region 印刷

        /// <summary>
        /// 印刷ボタン処理
        /// </summary>
        /// <param name="i_parameter">コマンドパラメータ</param>
        internal void PrintExecute(object i_parameter)
        {
            // printMethod and printOption are declared before the try so the finally block can log
            // them however the method ends. printOption is logged as null whenever the method
            // stops before printing.
            CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_parameter);
            var printMethod = DtPrintMethod.Customize;
            CDtPrintOption printOption = null;
            try
            {
                //------------------------------
                // 引数解析
                //------------------------------
                var args = i_parameter as CDtTriggerActionCommandArgs;
                // pageIndexList stays null unless the method is SelectedPages, so AllPages and
                // Customize hand the commander null instead of a page list.
                IList<int> pageIndexList = null;

                if (args.CommandParameter != null)     // CommandParameterがnullでない場合のみ変換
                {
                    printMethod = ((DtPrintMethod)args.CommandParameter);
                    if (printMethod == DtPrintMethod.SelectedPages)
                    {
                        pageIndexList = m_commonStatusViewModel.DocumentViewModel.SelectedPageIndexs;
                    }
                    else
                    {
                        pageIndexList = null;
                    }
                }

                //------------------
                // CPDFLｽﾃｰﾀｽｺｰﾄﾞ取得
                //------------------
                var cStatus = m_commonStatusViewModel;

                //------------------------------
                // 処理
                //------------------------------
                // Spoolはダイアログが終了して完了とする
                Window mainWindow = CDtUIUtility.GetCurrentThreadWindow();

                // continueFlag gathers the pre-print checks. Once one check sets it to false the
                // print block below is skipped, with no further message from this method.
                var continueFlag = true;

                // 印刷前のﾃﾞｰﾀ整合性確認
                if (continueFlag)
                {
                    // FixEditing commits any edit in progress. A false result stops the print, but
                    // the cache check that follows still runs.
                    continueFlag = cStatus.FixEditing();
                }

                try
                {
                    // The device capabilities update message is suppressed only while the cache is
                    // checked. The finally block turns it back on even if IsValidCache throws.
                    m_commonStatusViewModel.DeviceSettingsChangeManager.IsNesesarryShowUpdateDeviceCapabilitiesMessage = false;

                    // An invalid cache shows warning MG_ITE_0201 with the ITE 41 warning code and
                    // stops the print.
                    if (!cStatus.DocumentViewModel.IsValidCache())
                    {
                        CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(),
                        "MG_ITE_0201",
                        CDtMessageBox.FormatWarningCode("ITE", 41));
                        continueFlag = false;
                    }
                }
                finally
                {
                    m_commonStatusViewModel.DeviceSettingsChangeManager.IsNesesarryShowUpdateDeviceCapabilitiesMessage = true;
                }

                if (continueFlag)
                {
                    bool cancelFlag = false;

                    // The fixed layout notice may be answered with anything other than Yes, which
                    // cancels. When the notice is not shown, this returns false and printing goes
                    // on.
                    cancelFlag = showNotifyLayoutedPrintMessage();

                    // 画像処理固定の為、とりあえずここで制御する
                    bool isOutputAnnotation = cStatus.DisplayedAnnotation;

                    if (!cancelFlag)
                    {
                        // When the setting always asks for the print dialog, the method is forced
                        // to Customize. The hidden-annotation question below is then skipped and
                        // NormalPrint is used.
                        if (CDtSystemSettingsManager.AlwaysShowPrintDialog)
                        {
                            printMethod = DtPrintMethod.Customize;
                        }

                        // 背景色を残す or 印刷設定ﾀﾞｲｱﾛｸﾞ表示の場合は「切り替えますか？」ﾀﾞｲｱﾛｸﾞ表示
                        if (!cStatus.DisplayedAnnotation && printMethod != DtPrintMethod.Customize)
                        {
                            // Reached only when annotations are hidden and a quick print will run.
                            // Yes switches to the print settings dialog. No prints with
                            // annotations. Cancel returns at once.
                            var result = CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(),
                                                                    "MG_ITE_0141");

                            switch (result)
                            {
                                case DtMessageResult.Yes: // 印刷設定ﾀﾞｲｱﾛｸﾞ表示
                                    printMethod = DtPrintMethod.Customize;
                                    break;
                                case DtMessageResult.No:  // 背景色を残して印刷
                                    isOutputAnnotation = true;
                                    break;
                                case DtMessageResult.Cancel:  // 処理中止
                                    cancelFlag = true;
                                    // Cancel leaves the method at once. The finally block still
                                    // logs the command, with a null print option.
                                    return;
                                default:    // N/A
                                    // Any answer other than Yes, No or Cancel throws.
                                    throw new InvalidOperationException("Invalid");
                            }
                        }
                    }

                    if (!cancelFlag)
                    {
                        #region 印刷実行

                        CDtDocumentOutputResult result = null;
                        // The default import image size is taken from the import paper width and
                        // height in the system settings at the moment of printing.
                        var defaultImportImageSize = new System.Drawing.Size(
                                                                    CDtSystemSettingsManager.ImportPaper.Width,
                                                                    CDtSystemSettingsManager.ImportPaper.Height
                                                                    );

                        // One option object carries annotation output, print-as-image mode and
                        // resolution, import size, author name and the eco staple message flag.
                        // Both print paths receive it, and the finally block logs it.
                        printOption = new CDtPrintOption(
                                                            isOutputAnnotation,
                                                            CDtSystemSettingsManager.PrintingAsImage,
                                                            CDtSystemSettingsManager.ResolutionOfPrintingAsImage,
                                                            defaultImportImageSize,
                                                            CDtCommonImportProcessor.GetAuthorName(),
                                                            CDtSystemSettingsManager.IsShowEcoStapleMaximumOverSideMessage
                                                            );

                        // AllPages and SelectedPages share QuickPrint and differ only in
                        // pageIndexList (null against the selection). Customize, whether chosen,
                        // forced by the setting or picked through Yes above, goes to NormalPrint.
                        switch (printMethod)
                        {
                            case DtPrintMethod.AllPages:
                            case DtPrintMethod.SelectedPages:

                                // The performance measuring point is recorded only on the quick
                                // print path.
                                CDtDefines.Logger.LogPerformance("#MeasuringPoint_StartEditorPrint");

                                // 印刷
                                result = DocumentOutputCommander.QuickPrint(
                                                                            mainWindow,
                                                                            pageIndexList,
                                                                            (short)m_commonStatusViewModel.DocumentViewModel.PrintCopy,
                                                                            printOption,
                                                                            m_defaultFaxAddressFilePath,
                                                                            m_faxAddressFilePath
                                                                            );
                                // Both print calls get the same window, copy count, option and FAX
                                // paths, so a change to these arguments has to be made in both
                                // calls.
                                break;
                            case DtPrintMethod.Customize:   // Customize Printer
                                result = DocumentOutputCommander.NormalPrint(
                                                                                mainWindow,
                                                                                pageIndexList,
                                                                                (short)m_commonStatusViewModel.DocumentViewModel.PrintCopy,
                                                                                printOption,
                                                                                m_defaultFaxAddressFilePath,
                                                                                m_faxAddressFilePath
                                                                                );
                                break;
                            default:
                                throw new InvalidOperationException("意図しない印刷方法が指定されました");
                        }

                        // The commander's result reports whether the eco staple duplex maximum
                        // size message should still be shown. The setting is written only when
                        // that differs, and nothing is written when the result is null.
                        if (result != null && CDtSystemSettingsManager.IsShowEcoStapleMaximumOverSideMessage != result.IsShowEcoStapleMaximumOverSideMessage)
                        {
                            // ｴｺｽﾃ両面最大ｻｲｽﾞｵｰﾊﾞｰ発生時にﾒｯｾｰｼﾞを表示するかどうか。
                            CDtSystemSettingsManager.IsShowEcoStapleMaximumOverSideMessage = result.IsShowEcoStapleMaximumOverSideMessage;
                        }
                        #endregion 印刷実行
                    }
                }
            }
            finally
            {
                // The command log is written on every exit, including cancel, validation failure
                // and exceptions. Null-conditional access keeps it from failing when the view
                // model or print option is missing.
                CDtDefines.Logger.LogCommand(
                    false,
                    this.GetType().Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name),
                    "DtPrintMethod={0}, PrintKind={1}, PrinterName={2}, IsOutputAnnotation={3}, PrintAsImage={4}, ResolutionOfPrintingAsImage={5}, DefaultImportImageSize={6}",
                    printMethod,
                    m_commonStatusViewModel?.DocumentViewModel?.PrintKind,
                    m_commonStatusViewModel?.DocumentViewModel?.PrinterName,
                    printOption?.IsOutputAnnotation,
                    CDtSystemSettingsManager.PrintingAsImage,
                    CDtSystemSettingsManager.ResolutionOfPrintingAsImage,
                    printOption?.DefaultImportImageSize);
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 固定レイアウト印刷の通知
        /// </summary>
        /// <returns>キャンセルの場合TRUE</returns>
        private bool showNotifyLayoutedPrintMessage()
        {
            // False means printing continues. Only a shown notice that is answered with anything
            // but Yes returns true.
            bool cancelFlag = false;

            // The notice appears only when the current editing mode does not disable it and the
            // system setting still asks for it. Otherwise no message is shown and false is
            // returned.
            if (!m_commonStatusViewModel.ModeManager.CurrentEditingMode.DisableFunction.HasFlag(DtFunction.IsNotifyLayoutedPrint)
                && CDtSystemSettingsManager.IsNotifyLayoutedPrint)
            {
                // 警告メッセージ
                var check = false;
                // check is passed by reference and receives the state of the message's check box
                // after the user answers.
                var result = CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), ref check, "MG_ITE_0155", string.Empty);

                if (result == DtMessageResult.Yes)
                {
                    // 「見栄えが変わる可能性があります」メッセージで「OK」のとき
                    // 次から表示しない
                    var showNotifyLayoutedPrint = !check;

                    if (showNotifyLayoutedPrint != CDtSystemSettingsManager.IsNotifyLayoutedPrint)
                    {
                        // 変更しているときだけ書き込み
                        CDtSystemSettingsManager.IsNotifyLayoutedPrint = showNotifyLayoutedPrint;
                    }

                    // 処理続行
                }
                else
                {
                    // Any answer other than Yes is treated as cancel. The check box state is then
                    // ignored, so the setting is not changed.
                    cancelFlag = true;
                }
            }

            return cancelFlag;
        }

        #endregion 印刷

        #region PDF出力

        /// <summary>
        /// PDF出力ボタン処理
        /// </summary>
        /// <param name="i_parameter">コマンドパラメータ</param>
        internal void PDFExportExecute(object i_parameter)
        {
            // The export methods share one flow: commit edits, require trigger action arguments,
            // guard the pane, read the save destination, call the commander, then store a changed
            // export folder.
            CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_parameter);
            try
            {
                //------------------------------
                // 処理
                //------------------------------
                Window mainWindow = CDtUIUtility.GetCurrentThreadWindow();

                var continueFlag = true;

                // 出力前のﾃﾞｰﾀ整合性確認
                continueFlag = m_commonStatusViewModel.FixEditing();

                if (continueFlag)
                {
                    // A parameter that is not trigger action arguments ends the method silently
                    // after FixEditing.
                    var args = i_parameter as CDtTriggerActionCommandArgs;

                    if (args != null)
                    {
                        try
                        {
                            // GuardingPane stays true for the whole export. The finally block
                            // clears it even when the commander throws.
                            m_commonStatusViewModel.GuardingPane = true;

                            // With no CommandParameter the destination is the enum's zero value;
                            // otherwise the parameter must hold a DtSaveDestination.
                            DtSaveDestination option = 0;

                            if (args.CommandParameter != null)     // CommandParameterがnullでない場合のみ変換
                            {
                                option = ((DtSaveDestination)args.CommandParameter);
                            }

                            #region PDF出力
                            // 前回エクスポート時ディレクトリを取得.
                            string lastExportedCabinetPath = m_commonStatusViewModel.UserOperation.LastExportedCabinetPath;
                            // PDF A出力確認メッセージ表示を取得。
                            bool isConfirmExportPdfA = CDtSystemSettingsManager.IsConfirmExportPdfA;

                            // PDF export returns nothing here. The commander reports a changed
                            // folder and a changed PDF/A confirmation choice through the two ref
                            // arguments.
                            DocumentOutputCommander.ExportPdf(mainWindow
                                                                , option, ref lastExportedCabinetPath, ref isConfirmExportPdfA, m_commonStatusViewModel.DocumentViewModel.GetWindowsFolderSaveFilePath());

                            // 前回エクスポート時ディレクトリ更新.
                            if (!m_commonStatusViewModel.UserOperation.LastExportedCabinetPath.Equals(lastExportedCabinetPath))
                            {
                                m_commonStatusViewModel.UserOperation.LastExportedCabinetPath = lastExportedCabinetPath;
                                var userOperation = CDtUserOperationKeeper.ReadUserOperation();
                                userOperation.LastExportedCabinetPath = lastExportedCabinetPath;
                                CDtUserOperationKeeper.WriteUserOperation(userOperation);
                            }

                            // PDF A出力確認メッセージ表示をチェック
                            if (CDtSystemSettingsManager.IsConfirmExportPdfA != isConfirmExportPdfA)
                            {
                                CDtSystemSettingsManager.IsConfirmExportPdfA = isConfirmExportPdfA;
                            }
                            #endregion PDF出力
                        }
                        finally
                        {
                            m_commonStatusViewModel.GuardingPane = false;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion PDF出力

        #region IMAGE出力

        /// <summary>
        /// IMAGE出力ボタン処理
        /// </summary>
        /// <param name="i_parameter">コマンドパラメータ</param>
        internal void ImageExportExecute(object i_parameter)
        {
            CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_parameter);
            try
            {
                //------------------------------
                // 処理
                //------------------------------
                Window mainWindow = CDtUIUtility.GetCurrentThreadWindow();

                var continueFlag = true;

                // 出力前のﾃﾞｰﾀ整合性確認
                continueFlag = m_commonStatusViewModel.FixEditing();

                if (continueFlag)
                {
                    var args = i_parameter as CDtTriggerActionCommandArgs;

                    if (args != null)
                    {
                        try
                        {
                            m_commonStatusViewModel.GuardingPane = true;

                            DtSaveDestination option = 0;
                            if (args.CommandParameter != null)     // CommandParameterがnullでない場合のみ変換
                            {
                                option = ((DtSaveDestination)args.CommandParameter);
                            }

                            #region IMAGE出力

                            // 前回エクスポート時ディレクトリを取得.
                            string lastExportedCabinetPath = m_commonStatusViewModel.UserOperation.LastExportedCabinetPath;

                            // 画像処理固定の為、とりあえずここで制御する
                            bool isOutputAnnotation = m_commonStatusViewModel.DisplayedAnnotation;

                            // Unlike PDF export, the image export returns the folder to remember
                            // instead of updating a ref argument.
                            string newLastExportedCabinetPath = DocumentOutputCommander.ExportImage(
                                mainWindow,
                                isOutputAnnotation,
                                option,
                                lastExportedCabinetPath, m_commonStatusViewModel.DocumentViewModel.GetWindowsFolderSaveFilePath());

                            // 前回エクスポート時ディレクトリ更新.
                            if (!lastExportedCabinetPath.Equals(newLastExportedCabinetPath))
                            {
                                m_commonStatusViewModel.UserOperation.LastExportedCabinetPath = newLastExportedCabinetPath;
                                var userOperation = CDtUserOperationKeeper.ReadUserOperation();
                                userOperation.LastExportedCabinetPath = newLastExportedCabinetPath;
                                CDtUserOperationKeeper.WriteUserOperation(userOperation);
                            }

                            #endregion IMAGE出力
                        }
                        finally
                        {
                            m_commonStatusViewModel.GuardingPane = false;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion IMAGE出力

        #region WORD出力

        /// <summary>
        /// WORD出力ボタン処理
        /// </summary>
        /// <param name="i_parameter">コマンドパラメータ</param>
        internal void WORDExportExecute(object i_parameter)
        {
            CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_parameter);
            try
            {
                //------------------------------
                // 処理
                //------------------------------
                Window mainWindow = CDtUIUtility.GetCurrentThreadWindow();

                var continueFlag = true;

                // 出力前のﾃﾞｰﾀ整合性確認
                continueFlag = m_commonStatusViewModel.FixEditing();

                if (continueFlag)
                {
                    var args = i_parameter as CDtTriggerActionCommandArgs;

                    if (args != null)
                    {
                        try
                        {
                            m_commonStatusViewModel.GuardingPane = true;

                            DtSaveDestination option = 0;
                            if (args.CommandParameter != null)     // CommandParameterがnullでない場合のみ変換
                            {
                                option = ((DtSaveDestination)args.CommandParameter);
                            }

                            #region WORD

                            // 前回エクスポート時ディレクトリを取得.
                            string lastExportedCabinetPath = m_commonStatusViewModel.UserOperation.LastExportedCabinetPath;

                            // Word export takes no annotation or FAX settings, only the window,
                            // destination, last folder and Windows folder save path.
                            string newLastExportedCabinetPath = DocumentOutputCommander.ExportWord(mainWindow,
                                option,
                                lastExportedCabinetPath, m_commonStatusViewModel.DocumentViewModel.GetWindowsFolderSaveFilePath());

                            // 前回エクスポート時ディレクトリ更新.
                            if (!m_commonStatusViewModel.UserOperation.LastExportedCabinetPath.Equals(newLastExportedCabinetPath))
                            {
                                m_commonStatusViewModel.UserOperation.LastExportedCabinetPath = newLastExportedCabinetPath;
                                var userOperation = CDtUserOperationKeeper.ReadUserOperation();
                                userOperation.LastExportedCabinetPath = newLastExportedCabinetPath;
                                CDtUserOperationKeeper.WriteUserOperation(userOperation);
                            }
                            #endregion WORD
                        }
                        finally
                        {
                            m_commonStatusViewModel.GuardingPane = false;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion WORD出力

        #region EXCEL出力

        /// <summary>
        /// EXCEL出力ボタン処理
        /// </summary>
        /// <param name="i_parameter">コマンドパラメータ</param>
        internal void EXCELExportExecute(object i_parameter)
        {
            CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name), "Argument1 = {0}", i_parameter);
            try
            {
                //------------------------------
                // 処理
                //------------------------------
                var continueFlag = true;

                // 出力前のﾃﾞｰﾀ整合性確認
                continueFlag = m_commonStatusViewModel.FixEditing();

                if (continueFlag)
                {
                    var args = i_parameter as CDtTriggerActionCommandArgs;

                    if (args != null)
                    {
                        try
                        {
                            m_commonStatusViewModel.GuardingPane = true;

                            // Here the owner window is fetched inside the guarded section, after
                            // GuardingPane is already true, rather than before FixEditing as in
                            // the other exports.
                            Window mainWindow = CDtUIUtility.GetCurrentThreadWindow();

                            DtSaveDestination option = 0;
                            if (args.CommandParameter != null)     // CommandParameterがnullでない場合のみ変換
                            {
                                option = ((DtSaveDestination)args.CommandParameter);
                            }

                            #region EXCEL

                            // 前回エクスポート時ディレクトリを取得.
                            string lastExportedCabinetPath = m_commonStatusViewModel.UserOperation.LastExportedCabinetPath;

                            // The Excel export receives the same destination, last folder and
                            // Windows folder save path as the Word export.
                            string newLastExportedCabinetPath = DocumentOutputCommander.ExportExcel(mainWindow, option,
                                lastExportedCabinetPath, m_commonStatusViewModel.DocumentViewModel.GetWindowsFolderSaveFilePath());

                            // 前回エクスポート時ディレクトリ更新.
                            if (!m_commonStatusViewModel.UserOperation.LastExportedCabinetPath.Equals(newLastExportedCabinetPath))
                            {
                                m_commonStatusViewModel.UserOperation.LastExportedCabinetPath = newLastExportedCabinetPath;
                                var userOperation = CDtUserOperationKeeper.ReadUserOperation();
                                userOperation.LastExportedCabinetPath = newLastExportedCabinetPath;
                                CDtUserOperationKeeper.WriteUserOperation(userOperation);
                            }
                            #endregion EXCEL
                        }
                        finally
                        {
                            m_commonStatusViewModel.GuardingPane = false;
                        }
                    }
                }
            }
            finally
            {
                // The end log uses a literal method name, while the start log builds it through
                // GetMethodName.
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + ".EXCELExportExecute");
            }
        }

        #endregion EXCEL出力

        /// <summary>
        /// 画面表示データが保存可能かを判断する
        /// </summary>
        /// <returns>true:保存可能 false:保存不可能</returns>
        private bool canOutput()
        {
            //------------------------------
            // 戻り値初期化
            //------------------------------
            var outputFlg = true;

            // The initial true is always overwritten, so output is allowed exactly when the view
            // model's CanExecuteExceptProtectionMode returns true.
            outputFlg = m_commonStatusViewModel.CanExecuteExceptProtectionMode();

            return outputFlg;
        }

    }
}
