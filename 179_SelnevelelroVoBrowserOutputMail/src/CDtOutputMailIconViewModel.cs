/*
 * Drives the mail output icon: it decides whether mailing can run on a selection, and it sends
 * either the files or shortcuts to them through CDtOutputMailManager. Without the pre-execute
 * flag, CanExecute answers through the static checks CanMail and CanMailByShortcut. With the flag
 * it throws output bar exceptions for an empty selection or for an edit preview whose page check
 * fails. Mail may first ask for PDF conversion settings in a dialog, then starts the icon helper's
 * path worker, waits for it and reads its paths and result, so these calls must stay in that
 * order. Both mail methods wrap any exception other than CDtOutputBarException in a new one with a
 * generic message.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml.XPath;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.CommonUI.PdfSettingDialog;

namespace Selnevel.elroVo.Browser.Output.Mail
{
    /// <summary>
    /// メール出力アイコンViewModelクラスです。
    /// </summary>
    [System.CLSCompliant(false)]
    public class CDtOutputMailIconViewModel : CDtOutputIconViewModel<CDtOutputMailIconInfo>
    {
        /// <summary>
        /// ロジック画面ViewModelを表すフィールドです。
        /// </summary>
        private CDtLogicViewModel _LogicVM;

        /// <summary>
        /// ロガーです。
        /// </summary>
        private readonly CIwLogger _Logger = CIwLogManager.GetLogger("MOM");

        /// <summary>
        /// 機能説明文を表すフィールドです。
        /// </summary>
        private string _FuncDescription = string.Empty;

        /// <summary>
        /// メール出力アイコンViewModelクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="i_logicVM">ロジック画面ViewModel。</param>
        /// <param name="i_iconInfo">アイコン情報。</param>
        public CDtOutputMailIconViewModel(CDtLogicViewModel i_logicVM, CDtOutputMailIconInfo i_iconInfo)
            : base(i_iconInfo)
        {
            // Kept for the instance's lifetime. The pre-execute check and both mail methods reach
            // the browser status, owner window and output bar manager through it, so it must be
            // non-null when they run.
            _LogicVM = i_logicVM;

            // Read once here and reused by both ToolTipContents and Description.
            _FuncDescription = CDtOutputBarLocalizeData.GetInstance().GetProperty("GL_OTB_0006_0002");
        }

        /// <summary>
        /// ショートカットによるメール出力が実行できるかどうかを確認します。
        /// </summary>
        /// <param name="i_targetItems">対象の項目リスト。</param>
        /// <returns>メール出力が実行できるかどうか</returns>
        internal static Boolean CanMailByShortcut(IList<IDtViewItemInfo> i_targetItems)
        {
            // Needs a non-empty list in which every entry passes isShortcutItem, and a null entry
            // counts as passing. For example, two shortcut-capable items with ordinary addresses
            // give true, while one item with an empty address makes the result false.
            return i_targetItems != null && i_targetItems.Count != 0 && isShortcutItemList(i_targetItems);
        }

        /// <summary>
        /// メール出力が実行できるかどうかを確認します。
        /// </summary>
        /// <param name="i_targetItems">対象の項目リスト。</param>
        /// <returns>メール出力が実行できるかどうか</returns>
        internal static Boolean CanMail(IList<IDtViewItemInfo> i_targetItems)
        {
            if (i_targetItems == null || i_targetItems.Count == 0)
            {
                return false;
            }

            // Whether the items can be mailed as files is decided by the shared output bar check,
            // not in this class.
            if (!CDtOutputBarCheckCommon.IsOutputItemList(i_targetItems))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 対象ファイルのリストから、アイコンのボタンの状態を判定します。
        /// </summary>
        /// <param name="i_targetItems">対象アイテムのリスト。</param>
        /// <returns>実行可能かどうか。</returns>
        internal Boolean CanExecute(IList<IDtViewItemInfo> i_targetItems)
        {
            return this.CanExecute(i_targetItems, false);
        }

        /// <summary>
        /// 対象ファイルのリストから、アイコンのボタンの状態を判定します。
        /// </summary>
        /// <param name="i_targetItems">対象アイテムのリスト。</param>
        /// <param name="i_isBeforeExecute">実行前の判定か。</param>
        /// <returns>実行可能かどうか。</returns>
        internal Boolean CanExecute(IList<IDtViewItemInfo> i_targetItems, Boolean i_isBeforeExecute)
        {
            // Without the flag this only reports availability and never throws, and it accepts a
            // list usable either as files or as shortcuts.
            if (!i_isBeforeExecute)
            {
                return CanMail(i_targetItems) || CanMailByShortcut(i_targetItems);
            }

            // In pre-execute mode failures are thrown, not returned, so true is the only return
            // value. Only emptiness and the edit-preview page check are made here; the item-type
            // checks of CanMail are not repeated.
            if (i_targetItems == null || i_targetItems.Count == 0)
            {
                var errorCode = CDtOutputBarException.GetErrorCode("001");
                var message = CDtOutputBarException.GetErrorMessage("MG_OTB_0119", errorCode);
                throw new CDtOutputBarException(message, errorCode);
            }

            // While the browser is in edit preview, the helper's page-selection check on the logic
            // view model must pass, otherwise error 006 is raised.
            if (_LogicVM.Agent.Browser.Status.IsEditPreview && !CDtOutputIconHelper.CheckIsSelectPagesInEditor(_LogicVM))
            {
                var errorCode = CDtOutputBarException.GetErrorCode("006");
                var message = CDtOutputBarException.GetErrorMessage("MG_OTB_0176", errorCode);
                throw new CDtOutputBarException(message, errorCode);
            }

            return true;
        }

        /// <summary>
        /// 対象の項目をショートカットとしてメール出力します。
        /// </summary>
        /// <param name="i_targetItems">対象の項目リスト。</param>
        internal void MailByShortcut(IList<IDtViewItemInfo> i_targetItems)
        {
            try
            {
                // A null list returns quietly, but the finally block still writes the end log even
                // though no start log was written.
                if (i_targetItems == null)
                {
                    return;
                }

                _Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(),
                                              "Argument1 = {0}", i_targetItems.Count);

                // Shortcuts are built against the address of the root node reached from the file
                // list's parent node. With no parent or root, or an empty list, nothing is sent
                // and no error is raised.
                CDtTreeItemViewModel parentNode = _LogicVM.Agent.Browser.Status.FileListData.ParentNode;
                if (parentNode != null && parentNode.RootNode != null && i_targetItems.Count != 0)
                {
                    // The icon's FileSizeLimit is read without a null check here, whereas Mail
                    // falls back to 0 when IconInfo is null.
                    CDtOutputMailManager.MailByShortcut(parentNode.RootNode.ViewItem.Address, i_targetItems, this.IconInfo.FileSizeLimit, _LogicVM);
                }
            }
            catch (Exception exception)
            {
                // Output bar errors that are already formed pass through unchanged. Anything else
                // is logged and replaced by error 002 with message MG_OTB_0067, so the original
                // exception survives only in the log.
                if (exception is CDtOutputBarException)
                {
                    throw;
                }

                _Logger.LogErrorException(exception);
                string errorCode = CDtOutputBarException.GetErrorCode("002");
                throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0067", errorCode), errorCode);
            }
            finally
            {
                _Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 指定されたパスからメール出力を行います。
        /// </summary>
        /// <param name="i_targetItems">対象の項目リスト。</param>
        /// <param name="i_convertType">変換タイプ。</param>
        /// <param name="i_isPage">ページ操作かどうか</param>
        internal void Mail(IList<IDtViewItemInfo> i_targetItems, DtConvertType i_convertType, bool i_isPage)
        {
            try
            {
                if (i_targetItems == null)
                {
                    return;
                }

                _Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(),
                                              "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_targetItems.Count, i_convertType, i_isPage);

                // Stays null for every type except Convert, and null is what the path worker then
                // receives.
                CDtPdfSettingsData data = null;
                if (i_convertType.Equals(DtConvertType.Convert))
                {
                    // The stored mail PDF settings are read here. Their root element is both the
                    // dialog's input and the target into which the edited settings are written
                    // back.
                    var settingManager = CDtUserSettings.MailPdfSettingXmlDocument as System.Xml.XmlDocument;
                    var settingElement = settingManager.DocumentElement;

                    try
                    {
                        // If the stored settings cannot be converted, the error is logged and the
                        // data is rebuilt from a null element, so the dialog still opens.
                        data = CDtPdfSettingXmlUtility.ConvertToPdfSettingsData(settingElement, DtTiffSettingType.Detailed) as CDtPdfSettingsData;
                    }
                    catch (CDtPdfSettingException e)
                    {
                        _Logger.LogErrorException(e);
                        data = CDtPdfSettingXmlUtility.ConvertToPdfSettingsData(null, DtTiffSettingType.Detailed) as CDtPdfSettingsData;
                    }

                    var dialog = new CDtPdfSettingDialog(_LogicVM.Agent.OwnerWindow, data, DtTiffSettingType.Detailed);

                    // Blocks until the dialog closes. Only an explicit true result continues;
                    // false or null ends Mail without sending anything.
                    dialog.ShowDialog();
                    if (dialog.DialogResult.HasValue && dialog.DialogResult.Value)
                    {
                        data = dialog.PdfSettingsData;

                        // PDF/A-1b警告ポップアップ
                        var dt = CDtConvertPdfManager.ShowPdfAConvertMessage(data, _LogicVM, _LogicVM.Agent.OwnerWindow);
                        // When the PDF/A check is cancelled, only the saving is skipped.
                        // The chosen settings are still used for the conversion below.
                        if (dt != DtBrowserDialogResult.Cancel)
                        {
                            // The conversion writes into settingElement through the ref parameter,
                            // and only a true return saves the whole document to the mail PDF
                            // setting file.
                            IXPathNavigable settingNavigable = settingElement;
                            if (CDtPdfSettingXmlUtility.ConvertToXmlElement(data, DtTiffSettingType.Detailed, ref settingNavigable))
                            {
                                // TIFF変換設定の保存
                                CDtUserSettings.SaveMailPdfSettingFile(settingManager);
                            }
                        }
                    }
                    else
                    {
                        return;
                    }
                }

                try
                {
                    // The paths and SelectedFilePathsGetResult read below are filled only after
                    // this wait returns.
                    _LogicVM.OutputBarManager.IconHelper.RunGetSelectedFilePathsWorker(i_targetItems, true, data, true, i_isPage);
                    _LogicVM.OutputBarManager.IconHelper.WaitGetSelectedFilePathsWorker(this);
                }
                catch (CDtOutputBarException ex)
                {
                    // A worker error keeps a code derived from itself as a CIwException but gets
                    // message MG_OTB_0030, then is rethrown with its original stack.
                    ex.ErrorCode = CDtOutputBarException.GetErrorCode((CIwException)ex);
                    ex.ErrorMessageData = CDtOutputBarException.GetErrorMessage("MG_OTB_0030", ex.ErrorCode);
                    throw;
                }

                var filePaths = _LogicVM.OutputBarManager.IconHelper.GetSelectedFilePathsFromWorker();
                if (filePaths != null && filePaths.Count != 0)
                {
                    // Uses 0 when IconInfo is null; otherwise the configured value, such as the
                    // default of 2000.
                    int limit = 0;
                    if (this.IconInfo != null)
                    {
                        limit = this.IconInfo.FileSizeLimit;
                    }

                    CDtOutputMailManager.Mail(filePaths, limit, _LogicVM);
                }
                else
                {
                    // With no paths, the worker's result decides between a specific error, a quiet
                    // cancel and the generic error 004.
                    bool isRaiseException = false;
                    CDtResultData selectedFilePathsResult = _LogicVM.OutputBarManager.IconHelper.SelectedFilePathsGetResult;
                    if (selectedFilePathsResult != null)
                    {
                        // An error result carrying a CIwException is handled first. Its code comes
                        // from that exception, and the message is MG_OTB_0030 when the result's
                        // ErrorMessage is empty, otherwise the result's own ErrorMessageData.
                        if (selectedFilePathsResult.Result == DtResultType.Error && selectedFilePathsResult.DetailData is CIwException)
                        {
                            var e = selectedFilePathsResult.DetailData as CIwException;
                            var errorCode = CDtOutputBarException.GetErrorCode(e);
                            var message = string.IsNullOrEmpty(selectedFilePathsResult.ErrorMessage) ? CDtOutputBarException.GetErrorMessage("MG_OTB_0030", errorCode) : selectedFilePathsResult.ErrorMessageData;
                            throw new CDtOutputBarException(message, e, errorCode);
                        }

                        // Next, any message data with non-empty text is thrown as it is.
                        if (selectedFilePathsResult.ErrorMessageData != null && !string.IsNullOrEmpty(selectedFilePathsResult.ErrorMessageData.Message))
                        {
                            throw new CDtOutputBarException(selectedFilePathsResult.ErrorMessageData);
                        }

                        // A Cancel result ends the method quietly.
                        if (_LogicVM.OutputBarManager.IconHelper.SelectedFilePathsGetResult.Result == DtResultType.Cancel)
                        {
                            return;
                        }

                        // Any other outcome, including a missing result or a success with no
                        // paths, ends in error 004.
                        isRaiseException = true;
                    }
                    else
                    {
                        isRaiseException = true;
                    }

                    if (isRaiseException)
                    {
                        string errorCode = CDtOutputBarException.GetErrorCode("004");
                        throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0030", errorCode), errorCode);
                    }
                }
            }
            catch (Exception exception)
            {
                // Same wrapping as in MailByShortcut, but with error code 005.
                if (exception is CDtOutputBarException)
                {
                    throw;
                }

                _Logger.LogErrorException(exception);
                string errorCode = CDtOutputBarException.GetErrorCode("005");
                throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0067", errorCode), errorCode);
            }
            finally
            {
                _Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 項目リストをチェックします。
        /// </summary>
        /// <param name="items">項目リスト。</param>
        /// <returns>チェック結果。</returns>
        private static bool isShortcutItemList(IList<IDtViewItemInfo> items)
        {
            if (items != null)
            {
                // Stops at the first failing item. A null or empty list passes, so only the
                // caller's count check rejects empty input.
                foreach (IDtViewItemInfo item in items)
                {
                    if (!isShortcutItem(item))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 対象項目をチェックします。
        /// </summary>
        /// <param name="item">項目。</param>
        /// <returns>チェック結果。</returns>
        private static bool isShortcutItem(IDtViewItemInfo item)
        {
            // A null item skips every check and counts as shortcut-capable.
            if (item != null)
            {
                // An item passes only if it allows shortcuts, has a non-empty address that neither
                // IsIwl nor IsIwlf accepts, and is not a wrapper with IsThereforeItem set.
                if (!item.CanShortcut)
                {
                    return false;
                }

                if (!string.IsNullOrEmpty(item.Address))
                {
                    if (CDtBrowserCheckUtility.IsIwl(item.Address) || CDtBrowserCheckUtility.IsIwlf(item.Address))
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }

                IDtItemWrapper wrapperItem = item as IDtItemWrapper;
                if (wrapperItem != null && wrapperItem.IsThereforeItem)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 副次実行出力のボタンの状態を判定します。
        /// </summary>
        public override bool CanExecuteNavigationItem
        {
            get
            {
                // True for any selection; no check is made.
                return true;
            }
        }

        /// <summary>
        /// ドロップ効果を取得します。
        /// </summary>
        /// <value>ドロップ効果</value>
        public override DragDropEffects PageDropEffects
        {
            get
            {
                // Page drops use the same effects as the base DropEffects.
                return DropEffects;
            }
        }

        /// <summary>
        /// ツールチップ内容を取得します。
        /// </summary>
        /// <value>ツールチップ内容</value>
        public override object ToolTipContents
        {
            get
            {
                // The tooltip shows the display name, a line break and then the description, in
                // that order.
                return this.CreateToolTipContents(new object[] { this.IconInfo.DisplayName, new System.Windows.Documents.LineBreak(), this._FuncDescription });
            }
        }

        /// <summary>
        /// アイコンの説明を取得します。
        /// </summary>
        public override string Description
        {
            get
            {
                return this._FuncDescription;
            }
        }
    }
}
