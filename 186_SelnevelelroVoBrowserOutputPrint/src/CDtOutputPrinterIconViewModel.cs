/*
 * A view model for a printer icon on the output bar: it builds the icon's tooltip and description
 * text, decides whether dropped items can be printed, and runs the print. Execute first checks
 * that the printer is installed. Binder icons are then handed to executePrintWithBinder, which
 * gathers the items, may show a sort dialog, writes an import XML and starts a preview or a print.
 * Ordinary icons collect file paths through the shared icon helper and run a
 * CDtOutputPrintProcessWorker while UI events are pumped until it finishes. While a binder icon's
 * template name is still null, the text getters return empty and start a background refresh that
 * re-notifies the property afterwards.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.CommonUI.FileSortDialog;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.Output.Printer
{
    /// <summary>
    /// プリンタのアイコンに対する実装クラスです。
    /// </summary>
    internal class CDtOutputPrinterIconViewModel : CDtOutputDeviceIconViewModel<CDtOutputPrinterIconInfo>
    {
        /// <remarks>
        /// プリンタアイコンのステータス表示を利用するかの表示です。<br />
        /// ExecuteStatusプロパティで上書きしています。
        /// </remarks>
        protected override bool EnableDeviceStatus
        {
            get
            {
                // Status display follows the icon setting directly, so an icon with
                // IsDisplayStatus off shows no status line in either the tooltip or the
                // description.
                return IconInfo.IsDisplayStatus;
            }
        }

        /// <remarks>
        /// プリンタアイコンが製本ジョブもしくは通常印刷ジョブをドラッグアンドドロップに対応しているか否かを返却します。<br />
        /// IDtOutputBarIconViewModelInterfaceの実装プロパティです。<br />
        /// 【印刷条件による補足】<br />
        /// ：プリンタアイコンが「製本アイコン」の場合も、
        /// 「通常印刷機能」で登録したアイコンの場合も、ファイルのみ対象です。
        /// </remarks>
        public override bool EnabledRightDrop
        {
            // Right-drop is allowed only for binder icons; ordinary print icons always report
            // false here.
            get { return this.IconInfo.IsBinder; }
        }

        /// <remarks>
        /// IDtOutputBarIconViewModelInterfaceの実装プロパティです。<br />
        /// ：呼び出し元：CDtOutputBarViewModel.OutputBarIconsViewItemExecute<br />
        /// ：条件：
        /// プリンタアイコンが「製本アイコン」の場合はtrue
        /// 「通常印刷機能」で登録したアイコンの場合はfalse
        /// </remarks>
        public override bool CanExecuteNavigationItem
        {
            // Same rule as EnabledRightDrop: true only for binder icons.
            get { return this.IconInfo.IsBinder; }
        }

        /// <remarks>
        /// IDtOutputPageIconViewModelの実装プロパティです。<br />
        /// DropEffects確認用のプロパティと同一実装のため、<br />
        /// こちらのプロパティ使用箇所はありませんが、プロパティの実装必須のため実装しています。
        /// </remarks>
        public override DragDropEffects PageDropEffects
        {
            // Returns whatever the base DropEffects currently yields, so page drops and ordinary
            // drops always agree.
            get { return this.DropEffects; }
        }

        /// <summary>
        /// Builds the tooltip as an inline sequence of strings, line breaks and a status panel,
        /// then passes it to CreateToolTipContents.
        /// </summary>
        public override object ToolTipContents
        {
            get
            {
                // While a binder icon's template name is unknown, an empty tooltip is shown and a
                // background refresh is started; when the refresh completes, a change of
                // "ToolTipContents" is notified so the getter runs again with the name filled in.
                if (this.updateTemplateAsync("ToolTipContents"))
                {
                    return string.Empty;
                }

                List<object> items = new List<object>();

                // Example for a binder icon with status off and binder display off: display name,
                // break, device title and printer name, break, template use "yes", break, template
                // name, break, binder display "no".
                items.Add(base.IconInfo.DisplayName);
                items.Add(new LineBreak());

                // The localized titles were read once in the constructor, so each entry is a
                // title, a space and the value.
                items.Add(this.m_deviceTitle + " " + IconInfo.PrinterName);

                // The status row is a horizontal StackPanel so the title, a 10x10 status image and
                // the status text stay on one line inside the tooltip.
                if (IconInfo.IsDisplayStatus)
                {
                    items.Add(new LineBreak());

                    StackPanel statusPanel = new StackPanel();
                    statusPanel.Orientation = Orientation.Horizontal;

                    var statusTitle = new TextBlock();
                    statusTitle.Text = this.m_statusTitle + " ";
                    statusPanel.Children.Add(statusTitle);

                    var image = new System.Windows.Controls.Image();
                    image.Width = 10;
                    image.Height = 10;
                    image.Source = StatusImageSource;
                    statusPanel.Children.Add(image);

                    var statusText = new TextBlock();
                    statusText.Text = base.StatusText;
                    // A three-unit left margin separates the status text from the status image.
                    statusText.Margin = new Thickness(3, 0, 0, 0);
                    statusPanel.Children.Add(statusText);
                    items.Add(statusPanel);
                }

                // This break is added whether or not the status row was shown, so the template
                // lines always start on a new line.
                items.Add(new LineBreak());

                // Only binder icons list a template name and the binder display flag; ordinary
                // icons show just "template use: no".
                if (IconInfo.IsBinder)
                {
                    items.Add(this.m_useTemplateTitle + " " + this.m_yes);
                    items.Add(new LineBreak());

                    items.Add(this.m_templateTitle + " " + IconInfo.TemplateName);
                    items.Add(new LineBreak());

                    if (IconInfo.IsBinderDisplay)
                    {
                        items.Add(this.m_binderDisplayTitle + " " + this.m_yes);
                    }
                    else
                    {
                        items.Add(this.m_binderDisplayTitle + " " + this.m_no);
                    }
                }
                else
                {
                    items.Add(this.m_useTemplateTitle + " " + this.m_no);
                }

                return CreateToolTipContents(items.ToArray());
            }
        }

        /// <summary>
        /// Plain-text counterpart of ToolTipContents, joined with Environment.NewLine, without the
        /// display name and without the status image.
        /// </summary>
        public override string Description
        {
            get
            {
                // Same deferral as the tooltip: empty text until the template name has been
                // loaded, then a change of "Description" is notified.
                if (this.updateTemplateAsync("Description"))
                {
                    return string.Empty;
                }

                var description = new System.Text.StringBuilder()
                    .Append(this.m_deviceTitle).Append(" " + IconInfo.PrinterName);

                if (IconInfo.IsDisplayStatus)
                {
                    description.Append(Environment.NewLine);
                    description.Append(this.m_statusTitle);
                    description.Append(" " + base.StatusText);
                }
                // This newline is always appended, mirroring the break in the tooltip, so the
                // template section follows on its own line.
                description.Append(Environment.NewLine);

                if (IconInfo.IsBinder)
                {
                    description.Append(this.m_useTemplateTitle);
                    description.Append(" " + this.m_yes);
                    description.Append(Environment.NewLine);

                    description.Append(this.m_templateTitle);
                    description.Append(" " + IconInfo.TemplateName);
                    description.Append(Environment.NewLine);

                    description.Append(this.m_binderDisplayTitle);
                    if (IconInfo.IsBinderDisplay)
                    {
                        description.Append(" " + this.m_yes);
                    }
                    else
                    {
                        description.Append(" " + this.m_no);
                    }
                }
                else
                {
                    description.Append(this.m_useTemplateTitle);
                    description.Append(" " + this.m_no);
                }

                return description.ToString();
            }
        }

        /// <summary>
        /// プリンタアイコンViewModel実装クラスのインスタンスを取得します。
        /// </summary>
        /// <param name="i_logicVM">BrowserのViewModel</param>
        /// <param name="i_iconInfo">プリンタアイコン情報</param>
        public CDtOutputPrinterIconViewModel(CDtLogicViewModel i_logicVM, CDtOutputPrinterIconInfo i_iconInfo)
            :
            base(i_iconInfo)
        {
            // The logic view model is kept for the later print paths, which reach the browser, the
            // owner window and the output bar manager through it.
            this.m_logicVM = i_logicVM;
            // All seven caption strings are fetched once here from the output bar localization
            // data and reused by both text getters.
            var localizeData = CDtOutputBarLocalizeData.GetInstance();
            this.m_deviceTitle = localizeData.GetProperty("GL_OTB_0003_0001");
            this.m_statusTitle = localizeData.GetProperty("GL_OTB_0003_0002");
            this.m_useTemplateTitle = localizeData.GetProperty("GL_OTB_0003_0003");
            this.m_templateTitle = localizeData.GetProperty("GL_OTB_0003_0004");
            this.m_binderDisplayTitle = localizeData.GetProperty("GL_OTB_0003_0005");
            this.m_yes = localizeData.GetProperty("GL_OTB_0003_0006");
            this.m_no = localizeData.GetProperty("GL_OTB_0003_0007");
        }

        /// <summary>
        /// アイコンに設定されたデバイス名を取得します。
        /// </summary>
        protected override string DeviceName
        {
            // The printer name doubles as the device name used by the base class.
            get { return this.IconInfo.PrinterName; }
        }

        /// <summary>
        /// プリンタアイコンの編集中のプロパティ名と一致する場合は、BackgroundWorker を実行します。
        /// </summary>
        /// <param name="i_asyncPropertyName">非同期で実行するBackgroundWorker処理を行うかのProperty名(判定用)</param>
        /// <returns>判定：true（BackgroundWorker 開始）、false（通常の PropertyName 処理）</returns>
        private bool updateTemplateAsync(string i_asyncPropertyName)
        {
            // 製本設定がされていてテンプレート名情報がnull場合は、
            // BackgroundWorker で処理を実行するフラグを立てる
            if (IconInfo.IsBinder && IconInfo.TemplateName == null)
            {
                // m_isTemplateUpdating allows only one refresh at a time; later calls keep
                // returning true (empty text) until the completion handler clears the flag, and
                // only the property name passed to the running worker is notified afterwards.
                if (m_isTemplateUpdating)
                {
                    // BackgroundWorker 中はスレッドを開始しません
                    return true;
                }

                // The flag is set before the worker starts, so a getter that runs again during
                // RunWorkerAsync cannot start a second worker.
                m_isTemplateUpdating = true;
                using (var worker = new System.ComponentModel.BackgroundWorker())
                {
                    worker.DoWork += this.updateTemplateWorkerDoWork;
                    worker.RunWorkerCompleted += this.updateTemplateWorkerRunWorkerCompleted;
                    // The property name goes in as the worker argument and comes back as e.Result,
                    // which is how the completion handler knows which property to notify.
                    worker.RunWorkerAsync(i_asyncPropertyName);
                }
                return true;
            }
            // A non-binder icon, or a binder icon whose template name is already known, goes
            // straight to normal text building.
            return false;
        }

        /// <summary>
        /// バックグランド処理中。
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">DoWorkEventArgs</param>
        private void updateTemplateWorkerDoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                // テンプレート名を更新する
                var temporaryIconInfo = this.IconInfo;
                // The template name is refreshed through the printer manager by passing a local
                // reference to the current icon info by ref.
                CDtOutputPrinterManager.UpdateTemplateName(ref temporaryIconInfo);
            }
            finally
            {
                // This runs in finally so Result is set even when UpdateTemplateName throws; the
                // completion handler reads it only when the worker reports no error.
                e.Result = e.Argument;
            }
        }

        /// <summary>
        /// バックグランド処理完了時。
        /// </summary>
        /// <param name="sender">object.</param>
        /// <param name="e">RunWorkerCompletedEventArgs.</param>
        private void updateTemplateWorkerRunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            try
            {
                // 処理対象のプロパティの変更を通知する
                var asyncPropertyName = null == e.Error ? e.Result as string : null;
                if (!string.IsNullOrEmpty(asyncPropertyName))
                {
                    this.UpdatePropertyNotify(asyncPropertyName);
                }
            }
            finally
            {
                // The flag is cleared in finally, so a failed notification still allows a later
                // refresh.
                m_isTemplateUpdating = false;
            }
        }

        /// <summary>
        /// プリンタアイコンのキャンセル処理。
        /// </summary>
        public override void Cancel()
        {
            // Cancellation is only requested when the print worker exists and is busy; the print
            // loop in Execute then sees IsBusy turn false and stops waiting.
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());

                // 印刷中の時はキャンセルする
                if (null != m_applicationPrintWorker)
                {
                    if (m_applicationPrintWorker.IsBusy)
                    {
                        m_applicationPrintWorker.CancelAsync();
                    }
                }
            }
            catch (InvalidOperationException ioeex)
            {
                // An InvalidOperationException from CancelAsync is logged and swallowed, so the
                // base Cancel in finally still runs.
                CDtDefines.Logger.LogErrorException(ioeex);
            }
            finally
            {
                base.Cancel();
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// プリンタアイコンが印刷可能かどうかを判定します。
        /// </summary>
        /// <param name="i_targetItems">選択状態の処理対象項目</param>
        /// <returns>実行可否（true：実行可能、false：実行不可）</returns>
        internal bool CanExecute(IList<IDtViewItemInfo> i_targetItems)
        {
            // Query form: no exceptions, just true or false.
            return this.CanExecute(i_targetItems, false);
        }

        /// <summary>
        /// プリンタアイコンが印刷可能かどうかを判定します。
        /// </summary>
        /// <param name="i_targetItems">選択状態の処理対象項目</param>
        /// <param name="i_isBeforeExecute">実行前チェックする場合はtrue、CanExecute情報取得時はfalse。</param>
        /// <returns>実行可否（true：実行可能、false：実行不可）</returns>
        internal bool CanExecute(IList<IDtViewItemInfo> i_targetItems, bool i_isBeforeExecute)
        {
            // With no items, the query form returns false, while the pre-execute form throws with
            // error code "009" so the caller can show a message.
            if (null == i_targetItems || 0 == i_targetItems.Count)
            {
                if (i_isBeforeExecute)
                {
                    // 情報取得失敗。
                    string errorCode = CDtOutputBarException.GetErrorCode("009");
                    throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0119", errorCode), errorCode);
                }

                return false;
            }

            // The preview-edit check runs only before execution: printing is refused if any page
            // in the editor is not yet selected.
            if (i_isBeforeExecute)
            {
                // プレビュー編集中で、原稿イメージ未設定の場合は、印刷不可
                if (m_logicVM.Agent.Browser.Status.IsEditPreview && false == CDtOutputIconHelper.CheckIsSelectPagesInEditor(m_logicVM))
                {
                    // プレビュー編集中に、一部ページのみ未設定があっても印刷不可。
                    string errorCode = CDtOutputBarException.GetErrorCode("011");
                    throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0176", errorCode), errorCode);
                }
            }

            // 製本印刷前のチェック
            if (IconInfo.IsBinder)
            {
                // ファイルフォルダ以外をドラッグされている場合
                if (false == CDtOutputBarCheckCommon.IsFileFolerItemList(i_targetItems))
                {
                    // For binder icons, non-file or non-folder items throw code "010" before
                    // execution and return false otherwise.
                    if (i_isBeforeExecute)
                    {
                        string errorCode = CDtOutputBarException.GetErrorCode("010");
                        throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0120", errorCode), errorCode);
                    }

                    // 製本可能なファイルフォルダ以外
                    return false;
                }
            }

            // 通常印刷前のチェック
            else
            {
                // 原稿ではないファイルがドラッグされている場合
                if (false == CDtOutputBarCheckCommon.IsOutputItemList(i_targetItems))
                {
                    // 原稿ではないプリンタアイコンにコピー(ルール外)
                    return false;
                }
            }

            // Reached only when the items fit the icon type: files or folders for binder icons,
            // output items for ordinary icons.
            return true;
        }

        /// <summary>
        /// 印刷処理。
        /// </summary>
        /// <param name="i_targetItems">処理対象の項目情報リスト</param>
        /// <param name="i_isForceSort">ファイル情報をソートダイアログに渡すかどうか。</param>
        /// <param name="i_isPage">ドロップされた要素が滞留。</param>
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        internal void Execute(IList<IDtViewItemInfo> i_targetItems, bool i_isForceSort, bool i_isPage)
        {
            // The outer try only ensures the end-of-function and performance log entries are
            // written however Execute leaves.
            try
            {
                if (null == i_targetItems)
                {
                    return;
                }

                CDtDefines.Logger.LogPerformanceStart("PrintCommand");
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_targetItems.Count, i_isForceSort, i_isPage);

                // The printer must be in the installed printer list; otherwise error "002" is
                // thrown before any worker starts.
                if (!CDtOutputBarCheckCommon.IsContainsInstalledPrinters(IconInfo.PrinterName))
                {
                    string errorCode = CDtOutputBarException.GetErrorCode("002");
                    throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0027", errorCode), errorCode);
                }

                // Binder icons take their own path, which manages PrintExecuteStarted and the sort
                // dialog itself, so the ordinary path below is skipped.
                if (IconInfo.IsBinder)
                {
                    // ドラッグされたアイテム(ファイル/フォルダ)がインポート可能なもの(1ファイル全体or複数ファイル)
                    // 製本印刷実行
                    this.executePrintWithBinder(IconInfo, i_targetItems, i_isForceSort, i_isPage);
                    return;    // 製本印刷実行終了
                }

                // ----- 処理中断判定 ...①ここまで -----

                // ----- ワーカー処理 ... ②ここから -----
                // ファイルパスリストの取得
                try
                {
                    // Starts the shared helper's file-path collection; a failure is given message
                    // MG_OTB_0030 and its derived error code before being rethrown.
                    m_logicVM.OutputBarManager.IconHelper.RunGetSelectedFilePathsWorker(i_targetItems, true, i_isPage);
                }
                catch (CDtOutputBarException ex)
                {
                    ex.ErrorCode = CDtOutputBarException.GetErrorCode(ex);
                    ex.ErrorMessageData = CDtOutputBarException.GetErrorMessage("MG_OTB_0030", ex.ErrorCode);
                    throw;
                }
                // ----- ワーカー処理 ... ②ここまで -----

                // ----- 処理中断判定 ... ③ここから-----
                // ファイルパスリストの取得中に処理中断したら終了し後続処理は行わない
                // ファイルパスリストの取得が中途半端な状態で印刷してしまうのを避けるため。

                //Borwser画面の印刷(送信)表示開始
                try
                {
                        // From here until the finally, the browser shows its printing state; the
                        // finally always resets it, including on early return or exception.
                        m_logicVM.PrintExecuteStarted = true;

                    try
                    {
                        // Blocks until the path worker finishes; passing this lets the helper tie
                        // the wait to this icon.
                        m_logicVM.OutputBarManager.IconHelper.WaitGetSelectedFilePathsWorker(this);
                    }
                    catch (CDtOutputBarException ex)
                    {
                        ex.ErrorCode = CDtOutputBarException.GetErrorCode(ex);
                        ex.ErrorMessageData = CDtOutputBarException.GetErrorMessage("MG_OTB_0030", ex.ErrorCode);

                        throw;
                    }
                    // ----- 処理中断判定 ... ③ここまで -----
                    IList<String> checkedFilePathList = m_logicVM.OutputBarManager.IconHelper.GetSelectedFilePathsFromWorker();

                    if (null != checkedFilePathList)
                    {
                        //印刷(送信)処理開始前に可変製本判定処理を行う
                        try
                        {
                            // FAX接続判定
                            bool isDetailPrintedFax = false;

                            // The FAX check applies only to menu-print icons: the printer counts
                            // as FAX when GetFaxDevices returns a list that contains its name.
                            if (IconInfo.IsMenuPrint)
                            {
                                List<string> paramPrinters = new List<string>();
                                paramPrinters.Add(this.IconInfo.PrinterName);
                                var faxDeviceNames = CDtPrinterUtility.GetFaxDevices(paramPrinters);
                                if (null != faxDeviceNames)
                                {
                                    isDetailPrintedFax = faxDeviceNames.Contains(this.IconInfo.PrinterName);
                                }
                            }

                            // For FAX printers CheckBinderFax runs and its outcome does not stop
                            // the print; for others, a false from CheckVariableBinderFile ends
                            // Execute here without printing.
                            if (isDetailPrintedFax)
                            {
                                // 製本詳細設定印刷アイコンの原稿をすべてFAXへの送信する場合(可変製本アイコンが含まれる場合でも)の判定
                                CDtOutputBarCheckCommon.CheckBinderFax(i_targetItems, m_logicVM.Agent.OwnerWindow);
                            }
                            else if (false == CDtOutputBarCheckCommon.CheckVariableBinderFile(checkedFilePathList, m_logicVM.Agent.OwnerWindow))
                            {
                                return;
                            }

                            //予約設定ダイアログ表示用データを取得する
                            IDictionary<string, string> replyNumberData = m_logicVM.OutputBarManager.IconHelper.GetReplyNumberData(i_targetItems);
                            // A non-null but empty reply table shows message MG_OTB_0083 and
                            // printing continues; a null table skips the message.
                            if (null != replyNumberData && 0 == replyNumberData.Count)
                            {
                                // FAX送信先設定情報取得失敗。
                                string errorCode = CDtOutputBarException.GetErrorCode("007");
                                CDtMessageData message = CDtOutputBarException.GetErrorMessage("MG_OTB_0083", errorCode);
                                CDtBrowserMessageBoxHelper.ShowMessageBox(m_logicVM.Agent.OwnerWindow, message);
                            }

                            // The worker receives both the checked path list and the original
                            // items in a two-element array.
                            object[] parameters = new object[2];
                            parameters[0] = checkedFilePathList;
                            parameters[1] = i_targetItems;

                            // 印刷処理を実行
                            m_applicationPrintWorker = new CDtOutputPrintProcessWorker(IconInfo.PrinterName);
                            m_applicationPrintWorker.OwnerWindow = m_logicVM.Agent.OwnerWindow;
                            m_applicationPrintWorker.IsOutputMessageBetweenPrint = true;
                            m_applicationPrintWorker.OutputMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_OTB_0076");
                            // The configured interval is multiplied by 1000 in a checked context,
                            // so 5 becomes 5000; an overflowing value throws OverflowException,
                            // which none of the catches here handle.
                            m_applicationPrintWorker.OutputMessageInterval = checked((CDtOutputBarData.GetInstance().GetNumericData(DtOutputBarNumericData.PrintMessageInterval)) * 1000);
                            m_applicationPrintWorker.SetReplyNumberData(replyNumberData);
                            m_applicationPrintWorker.RunWorkerAsync(parameters);

                            // 印刷中(BackgroungWorkerが終了)まで待つ。
                            while (null != m_applicationPrintWorker &&
                                m_applicationPrintWorker.IsBusy)
                            {
                                CDtOutputBarCommon.DoEvents();

                                // If the icon closes meanwhile, waiting stops and the worker is
                                // left to finish on its own.
                                if (this.IsClosed)
                                {
                                    break;
                                }
                            }
                        }
                        catch (InvalidOperationException ioeex)
                        {
                            // RunWorkerAsyncに失敗。
                            string errorCode = CDtOutputBarException.GetErrorCode("005");
                            // Wraps a failed RunWorkerAsync as error "005" with message
                            // MG_OTB_0031, keeping the original as the inner exception.
                            throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0031", errorCode), ioeex, errorCode);
                        }
                        catch (CDtOutputBarException ex)
                        {
                            // An existing error code is kept; only exceptions without one get a
                            // derived code and the generic print message.
                            if (string.IsNullOrEmpty(ex.ErrorCode))
                            {
                                ex.ErrorCode = CDtOutputBarException.GetErrorCode(ex);
                                ex.ErrorMessageData = CDtOutputBarException.GetErrorMessage("MG_OTB_0031", ex.ErrorCode);
                            }
                            throw;
                        }

                        // 印刷中のエラー
                        if (null != m_applicationPrintWorker && null != m_applicationPrintWorker.PrintException)
                        {
                            // Errors raised inside the worker are stored on it and rethrown here
                            // on the calling thread once the wait ends.
                            throw m_applicationPrintWorker.PrintException;
                        }
                    }
                    else if (null != m_logicVM.OutputBarManager.IconHelper.SelectedFilePathsGetResult
                        && m_logicVM.OutputBarManager.IconHelper.SelectedFilePathsGetResult.Result == DtResultType.Failure)
                    {
                        // This helper always throws, whichever branch it takes.
                        throwFileGetFailedException(m_logicVM.OutputBarManager.IconHelper.SelectedFilePathsGetResult);
                    }
                }
                finally
                {
                    // Browser画面の印刷(送信)表示終了
                    m_logicVM.PrintExecuteStarted = false;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
                CDtDefines.Logger.LogPerformanceEnd("PrintCommand");
            }
        }

        /// <summary>
        /// プリンタアイコンのサブアイコンにテンプレートアイコンが設定されているか判定して、
        /// </summary>
        /// <returns>アイコンがテンプレートアイコンの場合は、該当アイコン、それ以外はnull</returns>
        protected override ImageSource GetSubImageSource()
        {
            // Any CDtOutputBarException during template handling is caught below so the icon still
            // shows, just without its sub-image.
            try
            {
                var printerIconInfo = this.IconInfo;
                // A sub-image is shown only for binder icons with the template enabled; every
                // other case clears the cached image.
                if (null != printerIconInfo && printerIconInfo.IsBinder && printerIconInfo.IsEnabledTemplate)
                {
                    // Changes go into a clone first so the live icon info is replaced only once
                    // the edited icon has been saved.
                    var newPrinterInfo = printerIconInfo.Clone() as CDtOutputPrinterIconInfo;

                    // テンプレート判定、ファイル名が設定されているのに、ファイルが存在しない場合はテンプレート名からパス情報を更新する
                    // 上記以外の場合は更新しない
                    // 処理対象中のアイコンが削除、もしくは、変更されていない場合は保存処理を実行
                    if (!File.Exists(printerIconInfo.TemplateImageFilePath) && !string.IsNullOrEmpty(printerIconInfo.TemplateFileName)
                        && CDtOutputPrinterManager.UpdateTemplateImage(ref newPrinterInfo)
                        && this.m_logicVM.OutputBarManager.Controller.ApplyEditedIcon(printerIconInfo, newPrinterInfo))
                    {
                        // 保存に成功して初めて反映処理を行う
                        this.IconInfo = newPrinterInfo;
                    }

                    // 最新情報を利用して表示用画像を取得
                    if (!string.IsNullOrEmpty(newPrinterInfo.TemplateImageFilePath))
                    {
                        // The image is built from the clone's path, so an image path updated by
                        // the rebuild is used even if saving the icon did not succeed.
                        base.CachedSubImageSource = CDtOutputBarCommon.CreateBitmapImage(newPrinterInfo.TemplateImageFilePath);
                        return this.CachedSubImageSource;
                    }
                }

                // No usable path means no sub-image, and the cache is cleared to match.
                this.CachedSubImageSource = null;
                return this.CachedSubImageSource;
            }
            catch (CDtOutputBarException)
            {
                // アイコン表示を優先するため、テンプレートエラーの例外は発生しない
                // また、ビューモデルにエラー通知もしない

                // 設定ファイルは不正でもアイコンは表示されるのでサブ画像だけNullにしておく
                this.CachedSubImageSource = null;
                // The icon still shows; only the cached sub-image is cleared.
                return this.CachedSubImageSource;
            }
        }

        /// <summary>
        /// 製本印刷機能の実行。
        /// </summary>
        /// <param name="i_printerIconInfo">アイコン情報</param>
        /// <param name="i_printItems">対象の一覧</param>
        /// <param name="i_isForceSort">ファイル情報をソートダイアログに渡すことを強制する場合はtrue、しない場合はfalse。</param>
        /// <param name="i_isPage">ドロップされた要素が滞留。</param>
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        private void executePrintWithBinder(CDtOutputPrinterIconInfo i_printerIconInfo, IList<IDtViewItemInfo> i_printItems, bool i_isForceSort, bool i_isPage)
        {
            // --- ①印刷対象となっているファイル情報の取得 ---
            //      印刷対象項目のインポート情報を取得するワーカーを実行
            string selectedFolderPath = string.Empty;
            // Filled from the synchronous item worker: a three-element result gives the folder
            // path, the item list and the view items, while a one-element result gives only the
            // view items.
            IList<CDtItem> items = null;
            IList<IDtViewItemInfo> targetItems = null;
            // Runs synchronously, so the result is complete before the checks below.
            CDtResultData resultData = m_logicVM.OutputBarManager.IconHelper.RunGetSelectedItemWorkerSync(i_printItems);
            if (null != resultData && resultData.Result == DtResultType.Success)
            {
                var detailData = resultData.DetailData as object[];
                if (null != detailData)
                {
                    if (detailData.Length == 3)
                    {
                        selectedFolderPath = detailData[0] as string;
                        items = detailData[1] as IList<CDtItem>;
                        targetItems = detailData[2] as IList<IDtViewItemInfo>;
                    }
                    else if (detailData.Length == 1)
                    {
                        targetItems = detailData[0] as IList<IDtViewItemInfo>;
                    }
                }
            }
            else
            {
                // A result that is null or not Success always ends here with an exception, so the
                // code below runs only after a successful fetch.
                throwFileGetFailedException(resultData);
            }

            // 以下の場合に原稿本体のFile Pathを取得しなおします。
            //  １.File pathリストを取得できていない＆プリンタアイコンがファイルをドラッグしたとき
            //  ２.滞留した原稿に対して製本印刷したとき
            if (null == items || i_isPage)
            {
                // 選択されたページ（原稿のフルパスと、iWDT固有IDとの関連付け)をBrowser保持領域に設定する
                setSelectedFilePaths(targetItems, i_isPage);
            }

            // ファイルインポートヘルパーオブジェクト作成
            IDtDataImportHelper helper = CDtDataImportHelperCreator.Instance.Create();

            CDtImportDataList dropDataList = null;

            // Exactly one dropped item that is a container counts as a single directory; only
            // then, and only without forced sorting, is the sort dialog skipped unless .msg files
            // are present.
            bool isSingleDirectory = targetItems.Count == 1 && targetItems[0].ViewItemType == DtFileType.Container;

            // The dialog caption is the application name looked up in the WPF resources, and is
            // null if no such resource exists.
            helper.Caption = System.Windows.Application.Current.TryFindResource("GL_ELROVO_BROWSER_APPNAME") as string;
            // ドラッグ時ソートダイアログの出力判定
            if (!isSingleDirectory || i_isForceSort)
            {
                // ----- 印刷対象ファイルの取得ワーカー実行結果判定 ... ①ここまで -----

                // ----- ソートダイアログ呼出 ... ②ここから-----
                try
                {
                    //Browser画面の印刷(送信)表示開始
                        m_logicVM.PrintExecuteStarted = true;

                    //共通ソートダイアログのオブジェクトを生成
                    CDtSortResult result = null;
                    // The dialog is shown non-modally on this path.
                    helper.IsModalWindow = false;
                    // 受け取ったファイルパスリストを基にソートダイアログを呼び出す
                    if (null != items && !i_isPage)
                    {
                        string currentLibraryDirectoryPath = string.Empty;
                        // 検索結果が表示されている時は、検索結果画面のパスを表示する
                        if (i_printItems[0].IsSearchResult)
                        {
                            currentLibraryDirectoryPath = this.m_logicVM.Agent.Browser.GetRelatedViewModel(DtBrowserType.Search).Status.FileListData.ParentNode.ViewItem.Address;
                        }
                        // Faxライブラリが表示されていない場合は、実際に表示されている画面のパスを表示する
                        else if (!this.m_logicVM.Agent.NavigationHelper.IsFaxLibraryActive)
                        {
                            currentLibraryDirectoryPath = this.m_logicVM.Agent.Browser.Status.FileListData.ParentNode.ViewItem.Address;
                        }
                        helper.SelectedLibraryDirectoryForFile = currentLibraryDirectoryPath;
                        helper.SelectedLibraryDirectoryForFolder = currentLibraryDirectoryPath;

                        // The true argument and the binder import checker are passed to the shared
                        // sort dialog together with the selected folder path.
                        result = helper.SortImportData(items, m_logicVM.Agent.OwnerWindow, new CDtBinderImportChecker(), true, selectedFolderPath);
                    }
                    else
                    {
                        // 受け取ったファイルパスリストを基にソートダイアログを呼び出す
                        IList<string> checkedFilePathList = m_logicVM.OutputBarManager.IconHelper.GetSelectedFilePathsFromWorker();
                        result = helper.SortImportData(checkedFilePathList, m_logicVM.Agent.OwnerWindow, new CDtBinderImportChecker(), true);
                    }
                    // 一連の処理で「登録する」を押下し同一ファイル判定でキャンセルした場合、中途半端な状態で印刷してしまうのを避けるため
                    if (result.DialogResult == DtSortDialogResult.OK)
                    {
                        // ----- 印刷する -----
                        dropDataList = result.SortDataList;
                    }
                    else
                    {
                        return;
                    }
                }
                finally
                {
                    // Browser画面の印刷(送信)表示終了
                    m_logicVM.PrintExecuteStarted = false;
                }
                // ----- ソートダイアログ呼出 ... ②ここまで -----
            }
            // ソートダイアログ出力表示設定のみ対象となっている場合
            else
            {
                // 共通ソートダイアログのオブジェクトを生成
                CDtSortResult result = null;

                // msgファイルが含まれている場合のみ、ソートダイアログを表示する
                bool isMessageFile = false;
                // In the single-directory case, .msg files are searched for; finding one makes the
                // dialog non-modal and sets the flag that is passed to SortImportData.
                if (null != items && !i_isPage)
                {
                    foreach (var item in items)
                    {
                        if (CDtBrowserCheckUtility.IsMsg(item.FileLeafName))
                        {
                            helper.IsModalWindow = false;
                            isMessageFile = true;
                        }
                    }
                    result = helper.SortImportData(items, m_logicVM.Agent.OwnerWindow, new CDtBinderImportChecker(), isMessageFile, selectedFolderPath);
                }
                else
                {
                    IList<string> checkedPaths = m_logicVM.OutputBarManager.IconHelper.GetSelectedFilePathsFromWorker();
                    // Same .msg scan as above, but over the paths from the path worker.
                    foreach (string path in checkedPaths)
                    {
                        if (CDtBrowserCheckUtility.IsMsg(path))
                        {
                            helper.IsModalWindow = false;
                            isMessageFile = true;
                        }
                    }
                    result = helper.SortImportData(checkedPaths, m_logicVM.Agent.OwnerWindow, new CDtBinderImportChecker(), isMessageFile);
                }

                // When no .msg file was found, the dialog result is not checked and the sorted
                // list is used directly.
                if (isMessageFile)
                {
                    // 一連の処理で「登録する」を押下し同一ファイル判定でキャンセルした場合、中途半端な状態で印刷してしまうのを避けるため
                    if (result.DialogResult == DtSortDialogResult.OK)
                    {
                        dropDataList = result.SortDataList;
                    }
                    else
                    {
                        // キャンセル時は処理を実行しない
                        return;
                    }
                }
                else
                {
                    // The sorted list is used as returned.
                    dropDataList = result.SortDataList;
                }
            }

            // Both paths stay null until created, so the cleanup in the catches can tell whether
            // there is a file to delete.
            string targetFileInfoXmlPath = null;
            string faxAddressXmlPath = null;

            // ----- プリンタ毎の後処理 ... ③ここから -----
            Process rokenJobProcess = null;
            // Everything from the FAX table to the print call is covered by cleanup: import or
            // output bar errors delete the import XML, and the job process is always closed.
            try
            {
                // Faxの場合送信先設定情報を取得し、FAXアドレスXMLを生成する
                IDictionary<string, string> detailFaxDestTable = i_isPage
                    ? m_logicVM.OutputBarManager.IconHelper.GetReplyNumberData(targetItems) 
                    : dropDataList.ReplyNumberTable;

                // A null table means no FAX address file; an empty one shows message MG_OTB_0083
                // and printing continues without one.
                if (null != detailFaxDestTable)
                {
                    if (detailFaxDestTable.Count > 0)
                    {
                        try
                        {
                            // The FAX address XML goes into the output temp folder; if it cannot
                            // be created, faxAddressXmlPath stays null and printing continues.
                            faxAddressXmlPath = CDtOutputBarCommon.CreateFaxAddressXmlFile(detailFaxDestTable, CDtOutputBarCommon.GetOutputTempFolderPath());
                        }
                        catch (CDtOutputBarException)
                        {
                            // Faxアドレスファイルが作成できなかった場合も処理を継続する
                        }
                    }
                    else
                    {
                        // FAX送信先の指定がない場合...
                        string errorCode = CDtOutputBarException.GetErrorCode("006");
                        CDtMessageData message = CDtOutputBarException.GetErrorMessage("MG_OTB_0083", errorCode);
                        CDtBrowserMessageBoxHelper.ShowMessageBox(m_logicVM.Agent.OwnerWindow, message);
                    }
                }

                // The sorted import data is written to an XML file whose path is passed to the
                // printer manager.
                targetFileInfoXmlPath = helper.WriteImportDataXml(dropDataList);

                // ----- プリンタ毎の処理 ... ②ここから -----
                bool result = false;
                // With binder display on, a preview opens through the editor process manager;
                // otherwise a direct print is started with a new Process object that is closed in
                // the finally.
                if (i_printerIconInfo.IsBinderDisplay)
                {
                    result = CDtOutputPrinterManager.PrintPreview(
                        i_printerIconInfo.PrinterName,
                        targetFileInfoXmlPath,
                        faxAddressXmlPath,
                        i_printerIconInfo.TemplateFileName,
                        m_logicVM.EditorProcessManager,
                        this
                    );
                }
                else
                {
                    rokenJobProcess = new Process();
                    result = CDtOutputPrinterManager.Print(
                        i_printerIconInfo.PrinterName,
                        targetFileInfoXmlPath,
                        faxAddressXmlPath,
                        i_printerIconInfo.TemplateFileName,
                        rokenJobProcess);
                }

                // Only a false result deletes the import XML; on success it is left in place.
                if (!result || i_printerIconInfo.IsBinderDisplay)
                {
                    // 正常終了しなかった場合はビンディングファイルを削除する。
                    if (!result)
                    {
                        deleteFileInfoXml(targetFileInfoXmlPath, helper);
                    }
                }
            }
            catch (CDtDataImportException ex)
            {
                // Import errors are cleaned up, then rewrapped as output bar errors with message
                // MG_OTB_0030 and the original as inner exception.
                deleteFileInfoXml(targetFileInfoXmlPath, helper);
                string errorCode = CDtOutputBarException.GetErrorCode(ex);
                throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0030", errorCode), ex, errorCode);
            }
            catch (CDtOutputBarException ex)
            {
                deleteFileInfoXml(targetFileInfoXmlPath, helper);

                // As in Execute, an existing error code is kept and only missing ones are filled
                // in with the print failure message.
                if (string.IsNullOrEmpty(ex.ErrorCode))
                {
                    ex.ErrorCode = CDtOutputBarException.GetErrorCode(ex);
                    ex.ErrorMessageData = CDtOutputBarException.GetErrorMessage("MG_OTB_0031", ex.ErrorCode);
                }
                
                throw;
            }
            finally
            {
                // The process object is closed after the print call whatever happened, releasing
                // its handle.
                if (null != rokenJobProcess)
                {
                    rokenJobProcess.Close();
                }
            }
        }

        /// <summary>
        /// ファイルパス取得処理に失敗した場合に例外を発生させます。
        /// </summary>
        /// <param name="i_resultData">ファイルパス取得処理結果情報</param>
        private static void throwFileGetFailedException(CDtResultData i_resultData)
        {
            // getワーカーが正しい結果を返していない => 例外発生
            if (null != i_resultData && i_resultData.DetailData is Selnevel.iW.Common.Exception.CIwException)
            {
                var exception = i_resultData.DetailData as Selnevel.iW.Common.Exception.CIwException;
                string errorCode = CDtOutputBarException.GetErrorCode(exception);
                CDtMessageData message;
                if (string.IsNullOrEmpty(i_resultData.ErrorMessage))
                {
                    message = CDtOutputBarException.GetErrorMessage("MG_OTB_0030", errorCode);
                }
                else
                {
                    message = i_resultData.ErrorMessageData;
                }
                throw new CDtOutputBarException(message, exception, errorCode);
            }
            else if (null != i_resultData && null != i_resultData.ErrorMessageData)
            {
                throw new CDtOutputBarException(i_resultData.ErrorMessageData);
            }
            else
            {
                // 印刷対象の選択情報が未設定または、取得エラー
                string errorCode = CDtOutputBarException.GetErrorCode("004");
                throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0030", errorCode), errorCode);
            }
        }

        /// <summary>
        /// ビンディング関連のデータインポートヘルパークラスの一時ファイルを削除します。
        /// </summary>
        /// <param name="targetFileInfoXmlPath">製本ファイル情報XMLのパス</param>
        /// <param name="i_helper">
        /// ビンディング関連のデータインポートヘルパークラス。nullの場合は後処理を実行しません。
        /// </param>
        private static void deleteFileInfoXml(string targetFileInfoXmlPath, IDtDataImportHelper i_helper)
        {
            // 製本ファイルのパスを指定されていない場合は削除しない
            try
            {
                // A null path skips the delete, but the helper is still cleared in finally.
                if (null != targetFileInfoXmlPath)
                {
                    CDtOutputBarCommon.DeleteFile(targetFileInfoXmlPath);
                }
            }
            catch (CDtOutputBarException)
            {
                // 削除に失敗しても処理を継続する
                return;
            }
            finally
            {
                // Clearing the helper runs even after the early return in the catch, because
                // finally always executes.
                if (null != i_helper)
                {
                    i_helper.Clear();
                }
            }
        }

        /// <summary>
        /// Browser保持情報を設定する[選択状態ページのみ対象の情報で更新した状態にする]
        /// </summary>
        /// <param name="i_allPrintItemInfoList">印刷対象のアイテム</param>
        /// <param name="i_isPage">ドロップされた要素が滞留。</param>
        private void setSelectedFilePaths(IList<IDtViewItemInfo> i_allPrintItemInfoList, bool i_isPage)
        {
            // Runs the path worker and waits for it, so the shared helper holds the selected file
            // paths before sorting.
            try
            {
                m_logicVM.OutputBarManager.IconHelper.RunGetSelectedFilePathsWorker(i_allPrintItemInfoList, true, i_isPage);
                m_logicVM.OutputBarManager.IconHelper.WaitGetSelectedFilePathsWorker(this);
            }
            catch (CDtOutputBarException ex)
            {
                // 例外メッセージの差し替え
                ex.ErrorCode = CDtOutputBarException.GetErrorCode(ex);
                // Any worker exception is relabelled with the file-get message MG_OTB_0030 and a
                // derived code.
                ex.ErrorMessageData = CDtOutputBarException.GetErrorMessage("MG_OTB_0030", ex.ErrorCode);
                throw;
            }
            finally
            {
                // This check runs in finally, so a Failure result throws the file-get exception
                // even after a normal wait.
                if (null != m_logicVM.OutputBarManager.IconHelper.SelectedFilePathsGetResult &&
                    m_logicVM.OutputBarManager.IconHelper.SelectedFilePathsGetResult.Result == DtResultType.Failure)
                {
                    throwFileGetFailedException(m_logicVM.OutputBarManager.IconHelper.SelectedFilePathsGetResult);
                }
            }
        }

        /// <summary>
        /// リソースを解放します。
        /// </summary>
        /// <param name="disposing">マネージリソースを解放する場合はtrue</param>
        protected override void Dispose(bool disposing)
        {
            // The base class is disposed first, then the print worker, which is also set to null
            // so the print wait loop sees no worker.
            base.Dispose(disposing);
            if (disposing && null != m_applicationPrintWorker)
            {
                m_applicationPrintWorker.Dispose();
                m_applicationPrintWorker = null;
            }
        }

        /// <summary>
        /// Browser管理のデータ
        /// </summary>
        private CDtLogicViewModel m_logicVM = null;

        /// <summary>
        /// 印刷処理ワーカー
        /// </summary>
        private CDtOutputPrintProcessWorker m_applicationPrintWorker = null;

        /// <summary>
        /// Caption strings below are filled once in the constructor from localization data and read
        /// by the tooltip and description getters.
        /// </summary>
        private string m_deviceTitle = string.Empty;        

        private string m_statusTitle = string.Empty;

        private string m_useTemplateTitle = string.Empty;

        private string m_templateTitle = string.Empty;

        /// <summary>
        /// Caption for the binder display row, which only binder icons show.
        /// </summary>
        private string m_binderDisplayTitle = string.Empty;

        /// <summary>
        /// Shared yes and no values for the template-use and binder-display rows.
        /// </summary>
        private string m_yes = string.Empty;

        private string m_no = string.Empty;

        /// <summary>
        /// テンプレートの更新中フラグ
        /// </summary>
        private bool m_isTemplateUpdating = false;

    }
}
