/*
 * Keeps the ribbon's list of print templates and the commands that act on it: register a template
 * through a dialog, delete one, reorder by drag, open template management, and apply a chosen
 * template to the document's print settings. The list is filled in the background by a control
 * data creator through three callbacks: item batches, conflict data and completion. A private
 * status (NonInitialize, Initializing, Initialized, Updating) decides whether InitializeData and
 * Update start a new load, and the completion callback moves it to Initialized. At that point it
 * also caches printer and device change counts and the favorite list history, so a later
 * InitializeData can skip a reload when nothing changed. The binder status ViewModel is shared by
 * every member: it holds the edit lock, the reading flag that gates the commands, and the facade
 * used for all reads and writes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Input;
using System.Linq;
using System.IO;

using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;

using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.PrintTemplate;

using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior;

using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

using Selnevel.elroVo.Editor.Binder.Editor.AgentClient.PrintSettingsChange;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;
using Selnevel.elroVo.Editor.Binder.Editor.Dialog.PrintTemplate;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Utility;

using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Exceptions;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Component.Element
{
    /// <summary>
    /// <para>印刷テンプレートのViewModelです。</para>
    /// </summary>
    public class CDtPrintTemplateElement : IDisposable, INotifyPropertyChanged
    {
        #region 定数
        /// <summary>
        /// ログのクラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtPrintTemplateElement";
        #endregion

        #region 内部クラス
        /// <summary>
        /// 印刷テンプレートの更新状態
        /// 非初期化は、非初期化状態・取消
        /// 初期化は、初期化中
        /// 初期化済は、初期化済み
        /// 更新中は、更新中
        /// </summary>
        private enum DtPrintTemplateUpdateStatus
        {
            /// <summary>
            /// Starting state, and the state AbortProcessing returns to from Initializing or
            /// Updating; checkCanUpdateStatus refuses every Update while the status is here, so
            /// only InitializeData can start a load.
            /// </summary>
            NonInitialize,
            /// <summary>
            /// Set by InitializeData just before the background load starts; while it holds,
            /// isInitializeDataNecessary returns false, and Update runs only if the conflict start
            /// event is signaled or the change flags name print templates.
            /// </summary>
            Initializing,
            /// <summary>
            /// Reached only in the completion callback, after a load that was not canceled,
            /// returned a null Result and finished while the object was not disposed;
            /// isInitializeDataNecessary then compares cached counts and history to decide on a
            /// reload.
            /// </summary>
            Initialized,
            /// <summary>
            /// Set by Update and after a successful registration before a reload; the completion
            /// callback treats it exactly like Initializing when deciding to show errors or move to
            /// Initialized.
            /// </summary>
            Updating
        }
        #endregion

        #region メンバ変数
        #region BindingSource
        /// <summary>
        /// 印刷テンプレートリスト
        /// </summary>
        private CDtSelectableControlData<CDtPrintTemplateItemData> _printTemplateList;
        #endregion

        /// <summary>
        /// Disposeが呼ばれたか
        /// </summary>
        private bool m_disposed = false;

        /// <summary>
        /// 帳合い設定画面のビューモデル
        /// </summary>
        private CDtBinderStatusViewModel m_binderStatusViewModel = null;

        /// <summary>
        /// 印刷設定互換処理ラッパ
        /// </summary>
        private IDtPrintSettingsAlternative m_printSettingsAlternative = null;

        /// <summary>
        /// 印刷テンプレートの更新状態
        /// </summary>
        private DtPrintTemplateUpdateStatus m_printTemplateUpdateStatus = DtPrintTemplateUpdateStatus.NonInitialize;

        /// <summary>
        /// 印刷テンプレート関連の履歴
        /// </summary>
        private string m_printTemplateUpdateHistory = string.Empty;

        /// <summary>
        /// プリンタ情報の変更カウント
        /// </summary>
        private ulong m_printerChangedCount = 0;

        /// <summary>
        /// デバイス設定の変更カウント
        /// </summary>
        private ulong m_deviceSettingChangedCount = 0;

        /// <summary>
        /// 印刷テンプレートのコントロールデータ生成クラス
        /// </summary>
        private CDtPrintTemplateControlDataCreator _printTemplateControlDataCreator;
        #endregion

        #region プロパティ
        #region BindingSource
        /// <summary>
        /// 印刷テンプレートリスト
        /// </summary>
        public CDtSelectableControlData<CDtPrintTemplateItemData> PrintTemplateList
        {
            // Creates the list on first read with the ribbon binding key, so the getter never
            // returns null, even before InitializeData; every member goes through this property
            // rather than the field, except ToString.
            get
            {
                if (_printTemplateList == null)
                {
                    _printTemplateList = new CDtSelectableControlData<CDtPrintTemplateItemData>(DtBindingSourceKey.RibbonView_PrintTemplateList);
                }
                return _printTemplateList;
            }
            // Assigning null is allowed; the next read then builds a fresh empty list under the
            // same binding key, dropping items the old instance held.
            set { _printTemplateList = value; }
        }
        #endregion

        /// <summary>
        /// 印刷テンプレートコントロールデータ生成クラスのプロパティ
        /// </summary>
        private CDtPrintTemplateControlDataCreator PrintTemplateControlDataCreator
        {
            // Built on first use with the binder status ViewModel, which the constructor
            // guarantees is non-null; Cancel and Dispose test the backing field instead, so they
            // never create a creator just to cancel or dispose it.
            get
            {
                if (_printTemplateControlDataCreator == null)
                {
                    _printTemplateControlDataCreator = new CDtPrintTemplateControlDataCreator(m_binderStatusViewModel);
                }
                return _printTemplateControlDataCreator;
            }
        }

        #region 編集不可
        /// <summary>
        /// 編集不可のプロパティ
        /// </summary>
        private bool _canEdit = true;
        /// <summary>
        /// 編集可能かを取得・設定する
        /// </summary>
        /// <remarks>true:編集可能</remarks>
        public bool CanEdit
        {
            get { return _canEdit; }
            // Raises PropertyChanged on every assignment, even when the value is unchanged; among
            // the commands here, only the apply command's CanExecute reads CanEdit.
            set
            {
                _canEdit = value;
                onPropertyChanged("CanEdit");
            }
        }
        #endregion
        #endregion

        #region コマンド
        #region 印刷設定登録 コマンド
        /// <summary>
        /// 印刷テンプレート登録コマンドメンバ
        /// </summary>
        private CDtIntegrateRelayCommand _registPrintTemplateCommand = null;

        /// <summary>
        /// 印刷テンプレート登録コマンドプロパティ
        /// </summary>
        public ICommand RegistPrintTemplateCommand
        {
            // Created once on first read; the relay command is given the common status ViewModel
            // along with the execute and can-execute delegates, and the same instance is returned
            // afterwards.
            get
            {
                if (null == _registPrintTemplateCommand)
                {
                    _registPrintTemplateCommand = new CDtIntegrateRelayCommand(
                        registPrintTemplateExecute,
                        registPrintTemplateCanExecute,
                        this.m_binderStatusViewModel.CommonStatusViewModel);
                }
                return _registPrintTemplateCommand;
            }
        }

        /// <summary>
        /// 印刷テンプレート登録コマンド Executeメソッド
        /// </summary>
        /// <param name="i_parameter">未使用</param>
        private void registPrintTemplateExecute(object i_parameter)
        {
            try
            {
                // Flow: take the template edit lock, show the registration dialog, release the
                // lock, then either report the dialog's error or, on success, warn about limits
                // and reload the list.
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + "." + nameof(registPrintTemplateExecute));

                // When the lock cannot be taken, the method returns without showing anything;
                // EndEditPrintTemplate is then not called, because the inner try is never entered.
                if (!m_binderStatusViewModel.TryStartEditPrintTemplate())
                {
                    return;
                }
                // Read before the dialog opens, so it reflects the edit state prior to this
                // registration; it decides whether MG_BND_0198 is shown after a successful
                // registration.
                bool t_hasAddedPrintTemplate = m_binderStatusViewModel.IsEditedPrintTemplate();

                bool? t_registrationDialogResult = null;
                CDtPrintTemplateRegistrationDialog t_registrationDialog = null;
                try
                {
                    // The dialog receives the document's current print settings from the facade,
                    // the status ViewModel, the compatibility wrapper and the resource manager; if
                    // construction throws, the finally still releases the lock.
                    t_registrationDialog = new CDtPrintTemplateRegistrationDialog(m_binderStatusViewModel.GetFacadeAccessAgent().GetDocumentPrintSettings(), m_binderStatusViewModel, m_printSettingsAlternative, m_binderStatusViewModel.ResourceManager);
                    t_registrationDialog.Owner = CDtUIUtility.GetCurrentThreadWindow();
                    // ShowDialog blocks until the dialog closes and returns a nullable bool; only
                    // true counts as a completed registration further down.
                    t_registrationDialogResult = t_registrationDialog.ShowDialog();
                    CDtDefines.Logger.LogCommand(false, t_registrationDialog.GetType().FullName, "Result[{0}]", t_registrationDialogResult);
                }
                finally
                {
                    // Runs whether the dialog returned or threw, so the edit lock taken at the
                    // start is released before any message box is shown.
                    m_binderStatusViewModel.EndEditPrintTemplate();
                }
                // A null result is treated like false; a cancel with no ErrorContent shows nothing
                // and leaves the list untouched.
                if (false == t_registrationDialogResult.GetValueOrDefault(false))
                {
                    if (null != t_registrationDialog.ErrorContent)
                    {
                        // The type test is an exact GetType comparison, so a subclass of
                        // CIwException that is not exactly the name exception falls through to the
                        // last branch. For example, a CDtCanNotRegistTemplateNameException gets
                        // MG_BND_0124, an exact CIwException gets MG_BND_0108 with its own module
                        // and return code, and any other type gets MG_BND_0108 with BND 42.
                        if (typeof(CDtCanNotRegistTemplateNameException) == t_registrationDialog.ErrorContent.GetType())
                        {
                            // テンプレートに登録不可能な文字が含まれています
                            CDtCanNotRegistTemplateNameException t_canNotRegistTemplateNameException = t_registrationDialog.ErrorContent as CDtCanNotRegistTemplateNameException;
                            // The error code shown is built from the exception's module id and
                            // return code.
                            CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(),
                                "MG_BND_0124", CDtMessageBox.FormatErrorCode(t_canNotRegistTemplateNameException._ModuleId, t_canNotRegistTemplateNameException._ReturnCode));
                        }
                        else if (typeof(CIwException) == t_registrationDialog.ErrorContent.GetType())
                        {
                            CIwException t_iwException = t_registrationDialog.ErrorContent as CIwException;
                            CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(),
                                "MG_BND_0108", CDtMessageBox.FormatErrorCode(t_iwException._ModuleId, t_iwException._ReturnCode));
                        }
                        else
                        {
                            // Fallback for every other error type, with the fixed code BND 42.
                            CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(),
                                "MG_BND_0108", CDtMessageBox.FormatErrorCode("BND", 42));
                        }
                    }
                }
                else
                {
                    // お気に入りに登録できる最大件数を超えていないか判定
                    if (this.m_binderStatusViewModel.GetFacadeAccessAgent().IsOverMaxGadgetPrintTemplateListItem())
                    {
                        // A warning only; the registration has already happened, and the reload
                        // below still runs.
                        CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0247");
                    }

                    // プレビューが開いているときの印刷テンプレートの編集可否警告メッセージ
                    if (t_hasAddedPrintTemplate)
                    {
                        // Shown only when the template was already being edited before the dialog
                        // opened, as captured earlier.
                        CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(),
                            "MG_BND_0198");
                    }

                    // 印刷テンプレートの変更を通知する
                    this.m_binderStatusViewModel.UpdatePrintTemplateUpdateHistory();

                    // 印刷テンプレートの再更新
                    m_printTemplateUpdateStatus = DtPrintTemplateUpdateStatus.Updating;
                    // The status is set to Updating just before this call, so the completion
                    // callback accepts the result and moves to Initialized; the reload clears and
                    // refills the whole list rather than inserting the new item.
                    updatePrintTemplateListAsync();
                }
            }
            catch (OutOfMemoryException)
            {
                // OutOfMemoryException is passed up unchanged, while every other exception is
                // logged and reported to the user as MG_BND_0108 with BND 42.
                throw;
            }
            catch (Exception e)
            {
                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(),
                    "MG_BND_0108", CDtMessageBox.FormatErrorCode("BND", 42));
                CDtDefines.Logger.LogErrorException(e);
            }
            finally
            {
                // Runs on every path, including the early return when the edit lock was refused.
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + nameof(registPrintTemplateExecute));
            }
        }

        /// <summary>
        /// 印刷テンプレート登録コマンド CanExecuteメソッド
        /// </summary>
        /// <param name="i_parameter">未使用</param>
        /// <returns>実行可否</returns>
        private bool registPrintTemplateCanExecute(object i_parameter)
        {
            // True only in Binder edit mode, with the work pane initialize flag set, editing
            // allowed, no background read in progress, a cache manager present and the print mode
            // set to Booklet; any exception yields false after logging. Unlike apply, it does not
            // read CanEdit.
            var t_result = false;
            try
            {
                if ((this.m_binderStatusViewModel.CommonStatusViewModel.IsCurrentEditMode("Binder"))
                    && this.m_binderStatusViewModel.InitializeStatus.HasFlag(DtBinderPluginInitializeStatus.CanInitializeWorkPane)
                    && this.m_binderStatusViewModel.CanEditPrintTemplate() && !this.m_binderStatusViewModel.IsReadingPrintTemplate)
                {
                    // A null cache manager leaves the result false instead of throwing.
                    var t_cache = this.m_binderStatusViewModel.GetCacheDataManager();
                    if (t_cache != null)
                    {
                        if (DtPrintMode.Booklet.Equals(t_cache.PrintMode))
                        {
                            t_result = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                t_result = false;
            }
            return t_result;
        }
        #endregion

        #region テンプレート削除コマンド
        /// <summary>
        /// 印刷テンプレート削除コマンドメンバ
        /// </summary>
        private CDtIntegrateRelayCommand _deletePrintTemplateCommand = null;

        /// <summary>
        /// 印刷テンプレート削除コマンドプロパティ
        /// </summary>
        public ICommand DeletePrintTemplateCommand
        {
            // Created once on first read and reused afterwards, like the other commands.
            get
            {
                if (null == _deletePrintTemplateCommand)
                {
                    _deletePrintTemplateCommand = new CDtIntegrateRelayCommand(
                        deletePrintTemplateExecute,
                        deletePrintTemplateCanExecute,
                        this.m_binderStatusViewModel.CommonStatusViewModel);
                }
                return _deletePrintTemplateCommand;
            }
        }

        /// <summary>
        /// 印刷テンプレート削除コマンド Executeメソッド
        /// </summary>
        /// <param name="i_parameter">未使用</param>
        private void deletePrintTemplateExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + "." + nameof(deletePrintTemplateExecute));
                // At least one template must remain, so with a single item the call only logs an
                // error and changes nothing.
                if (PrintTemplateList.Items.Count > 1)
                {
                    // The command parameter is expected to be the item to remove; it is cast with
                    // as, so a parameter of another type yields null.
                    var t_printTemplateItemData = i_parameter as CDtPrintTemplateItemData;
                    PrintTemplateList.Items.Remove(t_printTemplateItemData);
                    // Writes the remaining items' file names, in their current order, back through
                    // the facade.
                    updateFavoriteTemplateListOrder();
                }
                else
                {
                    CDtDefines.Logger.LogError("PrintTemplateList.Items.Count <= 1");
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (CIwException e)
            {
                // A CIwException is shown with its own module and return code; any other exception
                // below uses BND 0, and both use MG_BND_0076.
                CDtDefines.Logger.LogErrorException(e);
                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(),
                    "MG_BND_0076", CDtMessageBox.FormatErrorCode(e._ModuleId, e._ReturnCode));
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(),
                    "MG_BND_0076", CDtMessageBox.FormatErrorCode("BND", 0));
            }
            finally
            {
                // Logged on every path, including the one-item case.
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + nameof(deletePrintTemplateExecute));
            }
        }

        /// <summary>
        /// 印刷テンプレート削除コマンド CanExecuteメソッド
        /// </summary>
        /// <param name="i_parameter">未使用</param>
        /// <returns>実行可否</returns>
        private bool deletePrintTemplateCanExecute(object i_parameter)
        {
            // Adds two conditions to those of register: more than one item must be listed, and no
            // template edit may be in progress. It does not require Booklet mode.
            var t_result = false;
            try
            {
                if ((this.m_binderStatusViewModel.CommonStatusViewModel.IsCurrentEditMode("Binder"))
                    && this.m_binderStatusViewModel.InitializeStatus.HasFlag(DtBinderPluginInitializeStatus.CanInitializeWorkPane)
                    && PrintTemplateList.Items.Count > 1 && this.m_binderStatusViewModel.CanEditPrintTemplate() && !this.m_binderStatusViewModel.IsEditedPrintTemplate() && !this.m_binderStatusViewModel.IsReadingPrintTemplate)
                {
                    // Reached only when every condition holds; any exception in the checks leaves
                    // the result false after logging.
                    t_result = true;
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                t_result = false;
            }
            return t_result;
        }
        #endregion

        #region お気に入りテンプレート管理コマンド
        /// <summary>
        /// 印刷テンプレート管理コマンドメンバ
        /// </summary>
        private CDtIntegrateRelayCommand _managementPrintTemplateCommand = null;

        /// <summary>
        /// 印刷テンプレート管理コマンドプロパティ
        /// </summary>
        public ICommand ManagementPrintTemplateCommand
        {
            // Created on first read; both delegates forward to the status ViewModel's own
            // management command.
            get
            {
                if (null == _managementPrintTemplateCommand)
                {
                    _managementPrintTemplateCommand = new CDtIntegrateRelayCommand(
                        managementPrintTemplateExecute,
                        managementPrintTemplateCanExecute,
                        this.m_binderStatusViewModel.CommonStatusViewModel);
                }
                return _managementPrintTemplateCommand;
            }
        }

        /// <summary>
        /// 印刷テンプレート管理コマンド Executeメソッド
        /// </summary>
        /// <param name="i_parameter">なし</param>
        private void managementPrintTemplateExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + "." + nameof(managementPrintTemplateExecute));
                // Forwards the parameter unchanged; there is no catch here, so exceptions from the
                // forwarded command reach the caller after the end log is written.
                m_binderStatusViewModel.ManagementPrintTemplateCommand.Execute(i_parameter);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + nameof(managementPrintTemplateExecute));
            }
        }

        /// <summary>
        /// 印刷テンプレート管理コマンド CanExecuteメソッド
        /// </summary>
        /// <param name="i_parameter">なし</param>
        /// <returns>実行可否</returns>
        private bool managementPrintTemplateCanExecute(object i_parameter)
        {
            // Availability is exactly that of the status ViewModel's management command.
            return m_binderStatusViewModel.ManagementPrintTemplateCommand.CanExecute(i_parameter);
        }
        #endregion

        #region 印刷テンプレートの適用コマンド
        /// <summary>
        /// 印刷テンプレートの適用コマンドメンバ
        /// </summary>
        private CDtIntegrateRelayCommand _applyPrintTemplateCommand = null;

        /// <summary>
        /// 印刷テンプレートの適用コマンドプロパティ
        /// </summary>
        public ICommand ApplyPrintTemplateCommand
        {
            // Created on first read; the parameter it receives comes from a trigger action, not a
            // plain binding.
            get
            {
                if (null == _applyPrintTemplateCommand)
                {
                    _applyPrintTemplateCommand = new CDtIntegrateRelayCommand(
                        applyPrintTemplateExecute,
                        applyPrintTemplateCanExecute,
                        this.m_binderStatusViewModel.CommonStatusViewModel);
                }
                return _applyPrintTemplateCommand;
            }
        }

        /// <summary>
        /// 印刷テンプレートの適用コマンド Executeメソッド
        /// </summary>
        /// <param name="i_parameter">選択した印刷テンプレート</param>
        private void applyPrintTemplateExecute(object i_parameter)
        {
            // Kept in a local so the start and end logs use the same name.
            string t_name = LOG_CLASS_NAME + "." + nameof(applyPrintTemplateExecute);
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(t_name, "Argument1 = {0}", i_parameter);

                // The parameter must be a CDtTriggerActionCommandArgs whose CommandParameter is a
                // CDtPrintTemplateItemData with a non-null PrintTemplate; any other shape does
                // nothing and shows no message.
                if (null != i_parameter)
                {
                    CDtTriggerActionCommandArgs t_args = i_parameter as CDtTriggerActionCommandArgs;
                    if (null != t_args)
                    {
                        CDtPrintTemplateItemData t_itemData = t_args.CommandParameter as CDtPrintTemplateItemData;
                        if (null != t_itemData)
                        {
                            CDtDefines.Logger.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName("applyPrintTemplateExecute"), "Parameter[{0}]", t_itemData.Name);
                            var t_printTemplate = t_itemData.PrintTemplate;
                            if (null != t_printTemplate)
                            {
                                bool t_isApply = true;
                                // HasUnapplySettings is filled in by
                                // updatePrintTemplateConflictData; only a No answer to MG_ITE_0140
                                // stops the apply, so any other result continues.
                                if (t_itemData.HasUnapplySettings)
                                    if (CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_ITE_0140", string.Empty) == DtMessageResult.No)
                                        t_isApply = false;

                                if (t_isApply) {
                                    // The template's stored settings are converted by the facade
                                    // into print settings before the change is built.
                                    var t_printSettings =
                                        m_binderStatusViewModel.GetFacadeAccessAgent()
                                                               .ConvertSortedListToPrintSettings(t_printTemplate.PrintSettings);
                                    // The device capability update message is suppressed during
                                    // the change; the finally sets it back to true on every path,
                                    // including when the user declined.
                                    m_binderStatusViewModel.CommonStatusViewModel.DeviceSettingsChangeManager.IsNesesarryShowUpdateDeviceCapabilitiesMessage = false;
                                    // The change is executed through the executor with the save
                                    // manager, tagged as ApplyPrintTemplate and carrying the
                                    // template's preset and automatic paper orientation flags.
                                    CDtPrintSettingsChange.CDtExecutor.Execute(new CDtDocumentPrintSettingsChange(m_binderStatusViewModel.GetFacadeAccessAgent(),
                                                                                                              CDtDocumentPrintSettingsChange.DtOperationType.ApplyPrintTemplate,
                                                                                                              t_printSettings,
                                                                                                              t_printTemplate.IsPreset,
                                                                                                              t_printTemplate.IsAutoPaperOrient),
                                                                               m_binderStatusViewModel.SaveManager);
                                    // Raises the change notification only after the settings
                                    // change has completed without an exception.
                                    m_binderStatusViewModel.TriggerNotifyChangeCommand();
                                }
                            }
                        }
                    }
                }
            }
            catch (OutOfMemoryException e)
            {
                // These three exception types are logged and rethrown to the caller. Catch clauses
                // are tried in order, so a device capability cache error gets MG_ITE_0134, any
                // other CIwException gets MG_BND_0031, and the rest get MG_BND_0076 with BND 30.
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (CDtRestoreImpossibleException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (CDtStatusInconsistentException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (CDtDeviceCapabilityCacheException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(),
                    "MG_ITE_0134", CDtMessageBox.FormatErrorCode(e._ModuleId, e._ReturnCode));
            }
            catch (CIwException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(),
                    "MG_BND_0031", CDtMessageBox.FormatErrorCode(e._ModuleId, e._ReturnCode));
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(),
                    "MG_BND_0076", CDtMessageBox.FormatErrorCode("BND", 30));
            }
            finally
            {
                // Restores the flag cleared before the change, even when the change threw or was
                // never attempted.
                m_binderStatusViewModel.CommonStatusViewModel.DeviceSettingsChangeManager.IsNesesarryShowUpdateDeviceCapabilitiesMessage = true;
                CDtDefines.Logger.LogLocalFunctionEnd(t_name);
            }
        }

        /// <summary>
        /// 印刷テンプレートの適用コマンド CanExecuteメソッド
        /// </summary>
        /// <param name="i_parameter">選択した印刷テンプレート</param>
        /// <returns>実行可否</returns>
        private bool applyPrintTemplateCanExecute(object i_parameter)
        {
            // Requires a non-null parameter, Binder edit mode, the work pane flag, no background
            // read and CanEdit, which tracks the protection mode; exceptions give false without
            // being logged.
            var t_result = false;
            try
            {
                if (null != i_parameter
                    && (this.m_binderStatusViewModel.CommonStatusViewModel.IsCurrentEditMode("Binder"))
                    && this.m_binderStatusViewModel.InitializeStatus.HasFlag(DtBinderPluginInitializeStatus.CanInitializeWorkPane)
                    && !this.m_binderStatusViewModel.IsReadingPrintTemplate
                    && this.CanEdit
                    )
                {
                    t_result = true;
                }
            }
            catch (Exception)
            {
                t_result = false;
            }
            return t_result;
        }
        #endregion
        #endregion

        #region Constractor
        /// <summary>
        /// デフォルトコンストラクタを非公開にするこで引数ありのみにする。
        /// </summary>
        private CDtPrintTemplateElement()
        {
        }

        /// <summary>
        /// コンストラクタ。必ずParameterで初期化されます。
        /// </summary>
        public CDtPrintTemplateElement(IDtPrintSettingsAlternative i_printSettingsAlternative, CDtBinderStatusViewModel i_binderStatusViewModel)
        {
            // Both arguments are required; the start and end logs are written even when an
            // ArgumentNullException is thrown.
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + nameof(CDtPrintTemplateElement),
                    "Argument1 = {0} : Argument2 = {1}", "i_printSettingsAlternative", "i_binderStatusViewModel");
                CDtDefines.Logger.LogInformation("CDtPrintTemplateElement.CDtPrintTemplateElement : Argument1 = {0} : Argument2 = {1}",
                    i_printSettingsAlternative, i_binderStatusViewModel);

                // Checked before any field is set, so a failed construction leaves both references
                // null.
                if (null == i_printSettingsAlternative)
                {
                    throw new ArgumentNullException("i_printSettingsAlternative");
                }
                if (null == i_binderStatusViewModel)
                {
                    throw new ArgumentNullException("i_binderStatusViewModel");
                }

                // Every command and callback dereferences the binder status ViewModel without a
                // null check, which relies on the checks above.
                m_printSettingsAlternative = i_printSettingsAlternative;
                m_binderStatusViewModel = i_binderStatusViewModel;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + nameof(CDtPrintTemplateElement));
            }
        }
        #endregion

        #region デストラクタ
        /// <summary>
        /// デストラクタ。リソースの解放を行います。
        /// </summary>
        public void Dispose()
        {
            // Disposing is done by the virtual overload with true, and finalization is then
            // suppressed for this instance.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 使用しているリソースを開放します。
        /// </summary>
        /// <param name="i_disposing">Trueなら明示的処理</param>
        protected virtual void Dispose(bool i_disposing)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + "." + nameof(Dispose),
                                                  "Argument1 = {0}", i_disposing);
                // The flag makes repeat calls no-ops. The creator is disposed only on an explicit
                // dispose and only if it was ever created. The completion callback also reads the
                // flag, to skip messages and status changes after disposal. Removing the document
                // ViewModel handler is left to DisposeOfData.
                if (!this.m_disposed)
                {
                    if (i_disposing && _printTemplateControlDataCreator != null)
                    {
                        _printTemplateControlDataCreator.Dispose();
                    }
                    m_disposed = true;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + nameof(Dispose));
            }
        }
        #endregion

        #region 公開メソッド
        /// <summary>
        /// 印刷テンプレートデータを初期化する
        /// </summary>
        public void InitializeData()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + nameof(InitializeData));

                // Skipped while a first load is running, or when an Initialized list has no
                // history change and no edit in progress.
                if (!isInitializeDataNecessary())
                {
                    return;
                }

                // CanEdit is refreshed from the protection mode before loading, because the
                // handler below only reacts to later changes.
                this.updateCanEditStatus();

                // The list is cleared here and again inside updatePrintTemplateListAsync; the
                // status must be Initializing before the load starts so checkCanUpdateStatus and
                // the completion callback see it.
                PrintTemplateList.Items.Clear();
                this.m_printTemplateUpdateStatus = DtPrintTemplateUpdateStatus.Initializing;
                // Each call that gets this far adds the handler; DisposeOfData performs the
                // matching removal.
                this.m_binderStatusViewModel.CommonStatusViewModel.DocumentViewModel.PropertyChanged += this.documentViewModelPropertyChangedEventHandler;
                updatePrintTemplateListAsync();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + nameof(InitializeData));
            }
        }

        /// <summary>
        /// 印刷テンプレートデータを更新する
        /// 下記の場合に呼ばれます
        ///  ・印刷テンプレート関連の変更が行われた場合
        /// </summary>
        /// <param name="i_binderChangedData">
        /// 印刷テンプレート情報の変更の場合は、変更を行った印刷テンプレートのItemDataの値を参照のこと。
        /// null の場合は、 印刷テンプレート情報の変更以外です。
        /// </param>
        public void Update(CDtBinderChangeEventArgs i_binderChangedData)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + nameof(Update), "Argument1 = {0}", i_binderChangedData);
                
                // The first gate depends on the current status; the second depends on what the
                // event says changed. Both must pass before a reload starts.
                if (!checkCanUpdateStatus(i_binderChangedData))
                {
                    return;
                }

                if (!isPrintTemplateUpdateNecessary(i_binderChangedData))
                {
                    return;
                }

                // Updating is set before the load starts, so the completion callback will accept
                // its result.
                m_printTemplateUpdateStatus = DtPrintTemplateUpdateStatus.Updating;
                updatePrintTemplateListAsync();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + nameof(Update));
            }
        }

        /// <summary>
        /// 印刷テンプレートデータを破棄する
        /// </summary>
        public void DisposeOfData()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + nameof(DisposeOfData));
                // Any running load is stopped first, so no callback keeps filling the list after
                // the handler is gone.
                this.AbortProcessing();
                this.m_binderStatusViewModel.CommonStatusViewModel.DocumentViewModel.PropertyChanged -= this.documentViewModelPropertyChangedEventHandler;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + nameof(DisposeOfData));
            }
        }

        /// <summary>
        /// 処理を中止する
        /// </summary>
        public void AbortProcessing()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + nameof(AbortProcessing));

                // Cancels any running load, then drops Initializing or Updating back to
                // NonInitialize. A completion that still arrives then finds neither state and does
                // not set Initialized. An Initialized status is kept, together with its cached
                // counts.
                Cancel();

                if (m_printTemplateUpdateStatus == DtPrintTemplateUpdateStatus.Initializing
                    || m_printTemplateUpdateStatus == DtPrintTemplateUpdateStatus.Updating)
                {
                    m_printTemplateUpdateStatus = DtPrintTemplateUpdateStatus.NonInitialize;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + nameof(AbortProcessing));
            }
        }

        /// <summary>
        /// 実行中の処理をキャンセルする
        /// </summary>
        public void Cancel()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + nameof(Cancel));

                // Tests the field rather than the property, so a creator is never built only to be
                // canceled.
                if (null != _printTemplateControlDataCreator)
                {
                    PrintTemplateControlDataCreator.Cancel();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + nameof(Cancel));
            }
        }

        /// <summary>
        /// 印刷テンプレートの選択位置を移動する
        /// </summary>
        /// <param name="i_targetPrintTemplateItemData">移動対象の印刷テンプレート</param>
        /// <param name="i_movePointTemplateIndex">移動先のインデックス</param>
        public void MovePrintTemplate(CDtPrintTemplateItemData i_targetPrintTemplateItemData, int i_movePointTemplateIndex)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + nameof(MovePrintTemplate), "Argument1 = {0} : Argument2 = {1}", i_targetPrintTemplateItemData, i_movePointTemplateIndex);

                // A null item, or a refused edit lock, ends the call before anything changes.
                if (i_targetPrintTemplateItemData == null)
                {
                    return;
                }
                if (false == m_binderStatusViewModel.TryStartEditPrintTemplate())
                {
                    return;
                }
                try
                {
                    // The target index is an insertion point in the list before the move, so
                    // moving down subtracts one for the removed item. Example with A,B,C,D: moving
                    // A to point 3 gives index 2 and yields B,C,A,D; moving A to point 1 gives
                    // index 0, which equals the current index, so nothing happens.
                    var t_currentIndex = PrintTemplateList.Items.IndexOf(i_targetPrintTemplateItemData);
                    var t_moveIndex = i_movePointTemplateIndex;
                    if (t_moveIndex > t_currentIndex)
                    {
                        t_moveIndex -= 1;
                    }
                    if (t_currentIndex == t_moveIndex)
                    {
                        return;
                    }

                    // Only an actual move reaches this line; the new order is then written back
                    // through the facade.
                    PrintTemplateList.Items.Move(t_currentIndex, t_moveIndex);

                    updateFavoriteTemplateListOrder();
                }
                finally
                {
                    // Runs even after the early return for an unchanged position, releasing the
                    // lock taken above.
                    m_binderStatusViewModel.EndEditPrintTemplate();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + nameof(MovePrintTemplate));
            }
        }

        /// <summary>
        /// 印刷テンプレート更新処理をプロシージャ管理に登録する
        /// </summary>
        public void RegisterManageProc()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + nameof(RegisterManageProc), "Argument1 = {0}");
                // Registers the list update under the name UpdatePrintTemplateList in the Host
                // section of the status ViewModel's procedure manager.
                m_binderStatusViewModel.ProcManager.RegisterManageProc("UpdatePrintTemplateList", DtProcSection.Host);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "." + nameof(RegisterManageProc));
            }
        }
        #endregion

        #region その他のメソッド
        /// <summary>
        /// 文字列を返す。
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Reads the backing field directly, so ToString never creates the list.
            var t_sb = new StringBuilder();
            t_sb.Append("Base: ").Append(base.ToString());
            t_sb.Append(" PrintTemplateList: ").Append(_printTemplateList);
            return t_sb.ToString();
        }
        #endregion

        #region INotifyPropertyChanged メンバ

        /// <summary>
        /// Notifies clients that a property value has changed.
        /// </summary>
        /// <remarks>
        /// This event is required by the INotifyPropertyChanged interface.
        /// </remarks>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName supplies the caller's name when no argument is given; CanEdit passes
        /// its name explicitly.
        /// </summary>
        private void onPropertyChanged([CallerMemberName] string i_propertyName = "")
        {
            // With no subscribers the event is null, and nothing is raised.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(i_propertyName));
            }
        }
        #endregion

        /// <summary>
        /// ドキュメントのビューモデルのプロパティ変化時のイベントハンドラ
        /// </summary>
        /// <param name="i_sender">ドキュメントのビューモデル</param>
        /// <param name="i_args">プロパティ情報</param>
        private void documentViewModelPropertyChangedEventHandler(object i_sender, PropertyChangedEventArgs i_args)
        {
            // Only ProtectionMode is handled; every other property change on the document
            // ViewModel is ignored.
            switch (i_args.PropertyName)
            {
                case "ProtectionMode":
                    //保護状態
                    this.updateCanEditStatus();
                    break;
            }
        }

        /// <summary>
        /// 編集状態更新
        /// </summary>
        private void updateCanEditStatus()
        {
            var t_methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("updateCanEditStatus");
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(t_methodName);
                // CanEdit is the negation of the protection mode, for example protected gives
                // false, and the assignment raises PropertyChanged each time.
                this.CanEdit = false == this.m_binderStatusViewModel.ProtectionMode;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(t_methodName);
            }
        }

        /// <summary>
        /// お気に入りテンプレートリストのソート順の更新
        /// </summary>
        private void updateFavoriteTemplateListOrder()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + "." + nameof(updateFavoriteTemplateListOrder));

                // Collects the file name of each item without its directory, in current list
                // order; it reads PrintTemplate.FilePath of every item, so each item here needs a
                // PrintTemplate.
                IList<string> t_tempFileNameList = new List<string>();
                foreach (CDtPrintTemplateItemData t_itemData in PrintTemplateList.Items)
                {
                    string t_filePath = t_itemData.PrintTemplate.FilePath;
                    t_tempFileNameList.Add(Path.GetFileName(t_filePath));
                }

                // The facade receives the names as the new favorite order.
                this.m_binderStatusViewModel.GetFacadeAccessAgent().UpdateFavoriteTemplateListOrder(t_tempFileNameList);
                // CDtStatusViewModel.UpdatePrintTemplateUpdateHistoryのリストソート順の設定処理で
                // ソート順は変わっていないことを確認しているので、強制的に更新処理を実行する。

                this.m_binderStatusViewModel.UpdatePrintTemplateUpdateHistory();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + nameof(updateFavoriteTemplateListOrder));
            }
        }

        /// <summary>
        /// データ初期化が必要か判定する
        /// </summary>
        /// <returns>true：データ初期化が必要</returns>
        private bool isInitializeDataNecessary()
        {
            var t_result = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + "." + nameof(isInitializeDataNecessary));
                // Decision table: Initializing gives false; NonInitialize or Updating gives true;
                // Initialized gives true only if the change counts or history differ from the
                // cache, or a template edit is in progress.
                if (m_printTemplateUpdateStatus == DtPrintTemplateUpdateStatus.Initializing)
                {
                    // 初期化処理中は、初期化実行不可
                    return t_result;
                }
                if (m_printTemplateUpdateStatus != DtPrintTemplateUpdateStatus.Initialized)
                {
                    // 初期化していない場合は、常に初期化処理を実行
                    t_result = true;
                }
                if (t_result == false && m_printTemplateUpdateStatus == DtPrintTemplateUpdateStatus.Initialized)
                {
                    if (isHistoryChanged())
                    {
                        // 初期化済みの場合は、履歴が変更されていた場合は、初期化処理を実行
                        t_result = true;
                    }
                }
                // Reached only when no earlier rule produced true, so the edit check never
                // overrides the Initializing refusal.
                if (t_result == false && m_binderStatusViewModel.IsEditedPrintTemplate())
                {
                    // 印刷テンプレート情報の編集が行われている場合は、初期化処理を実行
                    t_result = true;
                }
                return t_result;
            }
            finally
            {
                // Logs the result on every path, including the early return.
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + nameof(isInitializeDataNecessary), "Return = {0}", t_result);
            }
        }

        /// <summary>
        /// デバイス設定の履歴の保存
        /// </summary>
        /// <param name="i_result">印刷テンプレートの更新結果</param>
        private void cacheHistoryChanged(CDtPrintTemplateControlDataCreationResult i_result)
        {
            // The counts come from the creator's result and the history comes from the facade at
            // completion time; isHistoryChanged compares against exactly these three values.
            m_printerChangedCount = i_result.PrinterChangedCount;
            m_deviceSettingChangedCount = i_result.DeviceSettingChangedCount;
            m_printTemplateUpdateHistory = this.m_binderStatusViewModel.GetFacadeAccessAgent().GetFavoriteTemplateListHistory();
        }

        /// <summary>
        /// 履歴の変更を判定する
        /// </summary>
        /// <returns>true：変更がある</returns>
        private bool isHistoryChanged()
        {
            // Compares the printer count, then the device setting count, then the favorite history
            // string, and stops at the first difference, so later facade calls are skipped.
            var t_result = false;

            var t_printerChangedCount = this.m_binderStatusViewModel.GetFacadeAccessAgent().GetPrinterChangedCount();
            if (m_printerChangedCount != t_printerChangedCount)
            {
                t_result = true;
            }
            if (t_result == false)
            {
                var t_deviceSettingChangedCount = this.m_binderStatusViewModel.GetFacadeAccessAgent().GetDeviceSettingChangedCount();
                if (m_deviceSettingChangedCount != t_deviceSettingChangedCount)
                {
                    t_result = true;
                }
            }
            if (t_result == false)
            {
                var t_printTemplateUpdateHistory = this.m_binderStatusViewModel.GetFacadeAccessAgent().GetFavoriteTemplateListHistory();
                // String == compares values, so equal history text counts as unchanged.
                if (m_printTemplateUpdateHistory != t_printTemplateUpdateHistory)
                {
                    t_result = true;
                }
            }
            return t_result;
        }

        /// <summary>
        /// 更新処理が実行できるか判定する
        /// </summary>
        /// <param name="i_binderEventArgs">イベントデータ</param>
        /// <returns>true：実行できる</returns>
        private bool checkCanUpdateStatus(CDtBinderChangeEventArgs i_binderEventArgs)
        {
            var t_result = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + "." + nameof(checkCanUpdateStatus), "Argument1 = {0}", i_binderEventArgs);

                // Initialized and Updating always allow the update.
                if (m_printTemplateUpdateStatus == DtPrintTemplateUpdateStatus.Initialized
                    || m_printTemplateUpdateStatus == DtPrintTemplateUpdateStatus.Updating)
                {
                    // 初期化した後か、アップデート中である場合は、処理を実行してよい
                    t_result = true;
                    return t_result;
                }
                // While initializing, the update proceeds only if the conflict start event is
                // already signaled, tested with WaitOne(0) so the check never blocks, or if the
                // change flags include print templates; otherwise it is skipped.
                if (m_printTemplateUpdateStatus == DtPrintTemplateUpdateStatus.Initializing)
                {
                    // 初期化処理中
                    if (m_binderStatusViewModel.InitializeTemplateConflictStartEvent.WaitOne(0))
                    {
                        // 印刷テンプレートの初期化中に環境読込みが完了した場合は、処理を実行してよい
                        t_result = true;
                        return t_result;
                    }
                    if (i_binderEventArgs != null && i_binderEventArgs.ChangedSettingFlags.HasFlag(CDtBinderChangeEventArgs.DtChangedSettingFlags.PrintTempate))
                    {
                        // 印刷テンプレート関連の設定変更が行われた場合は、処理を実行してよい
                        t_result = true;
                        return t_result;
                    }
                    // 上記以外の場合は、一時的に現在の処理を中止する
                    t_result = false;
                    return t_result;
                }
                // NonInitialize covers both never initialized and aborted, and refuses the update.
                if (m_printTemplateUpdateStatus == DtPrintTemplateUpdateStatus.NonInitialize)
                {
                    // 非初期化・取消中
                    // 処理を行わない
                    t_result = false;
                    return t_result;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + nameof(checkCanUpdateStatus), "Return = {0}", t_result);
            }
            // Reached only if the status matches none of the four checks above.
            return t_result;
        }

        /// <summary>
        /// 印刷テンプレートの更新が必要か判定する
        /// </summary>
        /// <param name="i_args">イベントデータ</param>
        /// <returns>true：更新処理が必要</returns>
        private static bool isPrintTemplateUpdateNecessary(CDtChangeIwbEventArgs i_args)
        {
            // Static, because it depends only on the event data: a CDtBinderChangeEventArgs with
            // the print template flag qualifies, and otherwise a printer or device settings change
            // does.
            bool t_result = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + "." + nameof(isPrintTemplateUpdateNecessary), "Argument1 = {0}", i_args);

                CDtBinderChangeEventArgs t_EventArgs = i_args as CDtBinderChangeEventArgs;
                if (t_EventArgs != null && t_EventArgs.ChangedSettingFlags.HasFlag(CDtBinderChangeEventArgs.DtChangedSettingFlags.PrintTempate))
                {
                    // お気に入りテンプレートの印刷テンプレート情報の変更の場合は、更新処理を実行してよい
                    t_result = true;
                    return t_result;
                }

                // Covers event data of any derived type, since these flags are on the base event
                // type.
                if (i_args.IsChangedPrinter || i_args.IsDeviceSettingsChange)
                {
                    // 設定されているプリンタオブジェクトの情報変更の場合は、更新処理を実行してよい
                    t_result = true;
                    return t_result;
                }
                // 上記以外の場合は、処理を行わない
                t_result = false;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + nameof(isPrintTemplateUpdateNecessary), "Return = {0}", t_result);
            }
            return t_result;
        }

        /// <summary>
        /// 印刷テンプレート一覧を非同期に取得する
        /// </summary>
        private void updatePrintTemplateListAsync()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + "." + nameof(updatePrintTemplateListAsync));

                // Paired with LogPerformanceEnd in the completion callback, so the timing spans
                // the whole background load.
                CDtDefines.Logger.LogPerformanceStart("TemplateConflict_SubThread");

                // 現在処理中の印刷テンプレートの取得を中止する
                Cancel();

                // Sets the reading flag that disables the register, delete and apply commands
                // until FinishReadingPrintTemplate runs in the completion callback; any earlier
                // load is canceled first so only one run feeds the list.
                m_binderStatusViewModel.StartReadingPrintTemplate();

                // Clearing before starting means items are shown only as the creator delivers
                // them, never mixed with those of a previous load.
                this.PrintTemplateList.Items.Clear();

                // 印刷テンプレートのコントロールデータを生成する
                this.PrintTemplateControlDataCreator.RunAsync(createPrintTemplateList, updatePrintTemplateConflictData, updatePrintTemplateListWorkerCompleted);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + nameof(updatePrintTemplateListAsync));
            }
        }

        /// <summary>
        /// 印刷テンプレートのコントロールデータを生成した時に、毎回呼ばれるコールバック
        /// </summary>
        /// <param name="i_printTemplateItemDataList">印刷テンプレートのコントロールデータ一覧</param>
        private void createPrintTemplateList(IList<CDtPrintTemplateItemData> i_printTemplateItemDataList)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + "." + nameof(createPrintTemplateList), "Argument1 = {0}", i_printTemplateItemDataList);
                
                // Each batch is appended after the items already present; a failing Add is logged,
                // and the remaining items of the batch are still added.
                foreach (CDtPrintTemplateItemData t_printTemplateItemData in i_printTemplateItemDataList)
                {
                    try
                    {
                        PrintTemplateList.Items.Add(t_printTemplateItemData);
                    }
                    catch (Exception e)
                    {
                        CDtDefines.Logger.LogErrorException(e);
                    }
                }
            }
            finally
            {
                // Logged once per batch, even when an Add failed.
                CDtDefines.Logger.LogPerformance("TemplateConflict_ShowTemplateList");
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + nameof(createPrintTemplateList));
            }
        }

        /// <summary>
        /// 印刷テンプレートのコントロールデータを生成した時に、毎回呼ばれるコールバック
        /// </summary>
        /// <param name="i_printTemplateItemConflictData">印刷テンプレートの機能制限情報</param>
        private void updatePrintTemplateConflictData(CDtPrintTemplateItemConflictData i_printTemplateItemConflictData)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + "." + nameof(updatePrintTemplateConflictData), "Argument1 = {0}", i_printTemplateItemConflictData);
                
                // Matches items by Name, so every item with that name is updated. Each tooltip
                // takes Usable from the first conflict entry with the same attribute. For example,
                // tooltips Duplex and Staple with an entry only for Staple set Staple.Usable and
                // leave Duplex as it was.
                foreach (CDtPrintTemplateItemData t_printTemplateItemData in this.PrintTemplateList.Items)
                {
                    if (t_printTemplateItemData.Name == i_printTemplateItemConflictData.Name)
                    {
                        t_printTemplateItemData.HasUnapplySettings = i_printTemplateItemConflictData.HasUnapplySettings;
                        foreach (CDtPrintTemplateToolTipData t_printTemplateToolTipData in t_printTemplateItemData.ToolTipsData)
                        {
                            foreach (CDtPrintTemplateToolTipConflictData t_printTemplateToolTipConflictData in i_printTemplateItemConflictData.ToolTipConflictData)
                            {
                                if (t_printTemplateToolTipData.PrintTemplateSettingsAttribute == t_printTemplateToolTipConflictData.PrintTemplateSettingsAttribute)
                                {
                                    t_printTemplateToolTipData.Usable = t_printTemplateToolTipConflictData.Usable;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + nameof(updatePrintTemplateConflictData));
            }
        }

        /// <summary>
        /// 印刷テンプレートのコントロールデータを生成した時の、旧式のbackgroundWorkerのコールバック互換
        /// </summary>
        /// <param name="i_result">ワーカー処理結果</param>
        private void updatePrintTemplateListWorkerCompleted(CDtPrintTemplateControlDataCreationResult i_result)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + "." + nameof(updatePrintTemplateListWorkerCompleted), "Argument1 = {0}", i_result);

                // A null or canceled result skips all error handling and status changes, but the
                // finally still clears the reading flag.
                if (null != i_result)
                {
                    if (false == i_result.IsCanceled) // タスクが完了
                    {
                        // A non-null Result holds the exception that ended the load, and null
                        // means success.
                        var t_result = i_result.Result;

                        if (null != t_result)
                        {
                            // エラー回りの処理一覧
                            if (t_result is OutOfMemoryException)
                            {
                                // These two exception types are rethrown to the caller of the
                                // callback; the finally still ends the timing and clears the
                                // reading flag.
                                throw t_result;
                            }
                            if (t_result is CDtRestoreImpossibleException)
                            {
                                throw t_result;
                            }

                            // Errors are shown only while not disposed and while a load is
                            // expected, so a result arriving after AbortProcessing or Dispose is
                            // silent.
                            if (false == m_disposed)
                            {
                                if (m_printTemplateUpdateStatus == DtPrintTemplateUpdateStatus.Initializing
                                    || m_printTemplateUpdateStatus == DtPrintTemplateUpdateStatus.Updating)
                                {
                                    var t_iwException = t_result as CIwException;
                                    if (null != t_iwException)
                                    {
                                        // IsSilentLaunch is passed through to the message box; a
                                        // CIwException shows its own code, and anything else shows
                                        // BND 43.
                                        CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), 
                                            m_binderStatusViewModel.CommonStatusViewModel.IsSilentLaunch,
                                            "MG_BND_0110", CDtMessageBox.FormatErrorCode(t_iwException._ModuleId, t_iwException._ReturnCode));
                                    }
                                    else
                                    {
                                        CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(),
                                            m_binderStatusViewModel.CommonStatusViewModel.IsSilentLaunch,
                                            "MG_BND_0110", CDtMessageBox.FormatErrorCode("BND", 43));
                                    }
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogPerformanceEnd("TemplateConflict_SubThread");
                // After an error the status stays Initializing or Updating. Only a successful,
                // uncanceled completion while not disposed reaches Initialized.
                if (null != i_result && false == i_result.IsCanceled && false == m_disposed)
                {
                    if (m_printTemplateUpdateStatus == DtPrintTemplateUpdateStatus.Initializing
                        || m_printTemplateUpdateStatus == DtPrintTemplateUpdateStatus.Updating)
                    {
                        if (i_result.Result == null)
                        {
                            // Asks WPF to query CanExecute again, so the commands gated on item
                            // count and state refresh after the load.
                            CommandManager.InvalidateRequerySuggested();
                            m_printTemplateUpdateStatus = DtPrintTemplateUpdateStatus.Initialized;

                            // The history update runs first, so the snapshot taken by
                            // cacheHistoryChanged is read after it.
                            this.m_binderStatusViewModel.UpdatePrintTemplateUpdateHistory();
                            cacheHistoryChanged(i_result);
                        }
                    }
                }
                // Every call ends the read started in updatePrintTemplateListAsync, whatever the
                // outcome.
                this.m_binderStatusViewModel.FinishReadingPrintTemplate();

                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + nameof(updatePrintTemplateListWorkerCompleted));
            }
        }
    }
}
