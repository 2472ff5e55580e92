/*
 * Shows the registered header/footer custom settings as a selectable list and lets the user delete
 * one, export them, or close the dialog. Initialize fills the list from the facade access agent
 * and selects the first entry. Delete asks for confirmation, picks a neighbouring entry, deletes
 * the selected setting through the facade, then rebuilds the list and selects that neighbour.
 * Export builds its option data from resource strings and passes it with the owner window to the
 * export routine, and Close sets the window's DialogResult. All commands share the one
 * HeaderFooterItem list, which is cleared and refilled in place on each rebuild rather than
 * replaced.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.Editor.Binder.Editor.AgentClient.PrintSettingsChange;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;
using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Utility;
using Selnevel.elroVo.Editor.Binder.SettingsImportExport;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Dialog
{
    /// <summary>
    /// CDtHeaderFooterCustomSettingsManagementDialogViewModel
    /// </summary>
    public class CDtHeaderFooterCustomSettingsManagementDialogViewModel
        : CDtDialogViewModelBase
    {
        //================================================================================
        #region private field

        /// <summary>ヘッダー・フッターカスタム設定リスト</summary>
        private CDtSelectableControlData<CDtHeaderFooterCustomSettingsItemData> _headerFooterItem;

        /// <summary>エクスポートボタンの表示状態</summary>
        private Visibility _exportVisibility;


        /// <summary>削除ボタンをクリックしたイベントのハンドラを取得します。</summary>
        private CDtIntegrateRelayCommand _deleteButtonCommand;
        /// <summary>出力ボタンをクリックしたイベントのハンドラを取得します。</summary>
        private CDtIntegrateRelayCommand _exportButtonCommand;
        /// <summary>閉じるをクリックしたイベントのハンドラを取得します。</summary>
        private CDtIntegrateRelayCommand _closeButtonCommand;

        #endregion


        //================================================================================
        #region property

        /// <summary>
        /// ヘッダー・フッターカスタム設定リストを取得します。
        /// </summary>
        public CDtSelectableControlData<CDtHeaderFooterCustomSettingsItemData> HeaderFooterItem
        {
            get
            {
                // The list object is created on first read and then reused. Bindings and commands
                // therefore hold the same instance, and updateHeaderFooterItem only clears and
                // refills its Items, so the binding source is never swapped.
                if (this._headerFooterItem == null)
                {
                    this._headerFooterItem = new CDtSelectableControlData<CDtHeaderFooterCustomSettingsItemData>(DtBindingSourceKey.HeaderFooterCustomSettings);
                }
                return this._headerFooterItem;
            }
        }

        /// <summary>
        /// 出力ボタンの表示状態を取得します。
        /// </summary>
        public Visibility ExportVisibility
        {
            get
            {
                return this._exportVisibility;
            }

            protected set
            {
                // A change notification is raised only when the value really changes, so setting
                // the same visibility twice does not trigger a rebind.
                if (this._exportVisibility != value)
                {
                    this._exportVisibility = value;
                    NotifyPropertyChanged("ExportVisibility");
                }
            }
        }

        /// <summary>
        /// 削除ボタンをクリックしたイベントのハンドラを取得します。
        /// </summary>
        public ICommand DeleteButtonCommand
        {
            get
            {
                if (this._deleteButtonCommand == null)
                {
                    // The command is built once and cached, so every binding read gets the same
                    // instance, wired to the delete execute and can-execute methods below.
                    this._deleteButtonCommand = new CDtIntegrateRelayCommand(
                        this.deleteButtonCommandExecute,
                        this.deleteButtonCommandCanExecute,
                        BinderStatusViewModel.CommonStatusViewModel);
                }
                return this._deleteButtonCommand;
            }
        }

        /// <summary>
        /// 出力ボタンをクリックしたイベントのハンドラを取得します。
        /// </summary>
        public ICommand ExportButtonCommand
        {
            get
            {
                if (this._exportButtonCommand == null)
                {
                    // Cached like the delete command. Its can-execute depends on the edition and
                    // on the item count, so it follows the list as it is rebuilt.
                    this._exportButtonCommand = new CDtIntegrateRelayCommand(
                        this.exportButtonCommandExecute,
                        this.exportButtonCommandCanExecute,
                        BinderStatusViewModel.CommonStatusViewModel);
                }
                return this._exportButtonCommand;
            }
        }

        /// <summary>
        /// 閉じるボタンをクリックしたイベントのハンドラを取得します。
        /// </summary>
        public ICommand CloseButtonCommand
        {
            get
            {
                if (this._closeButtonCommand == null)
                {
                    // Cached like the other commands and paired with a can-execute method that
                    // always allows closing.
                    this._closeButtonCommand = new CDtIntegrateRelayCommand(
                        this.closeButtonCommandExecute,
                        this.closeButtonCommandCanExecute,
                        BinderStatusViewModel.CommonStatusViewModel);
                }
                return this._closeButtonCommand;
            }
        }

        #endregion


        //================================================================================
        #region constructor
        /// <summary>
        /// プライベートデフォルトコンストラクタを初期化します。
        /// </summary>
        private CDtHeaderFooterCustomSettingsManagementDialogViewModel()
            : base(null)
        {
        }

        /// <summary>
        /// パブリックコンストラクタを初期化します。
        /// </summary>
        /// <param name="i_binderStatusViewModel">統合処理ViewModel</param>
        public CDtHeaderFooterCustomSettingsManagementDialogViewModel(CDtBinderStatusViewModel i_binderStatusViewModel)
            : base(i_binderStatusViewModel)
        {
            try
            {
                // Start and end logging sit in a try/finally pair, so the end entry is written
                // even if an exception leaves the constructor.
                CDtDefines.Logger.LogFunctionStart(
                    GetType().Name + "." + CIwLogger.GetMethodName(),
                    "Argument1 = {0}", i_binderStatusViewModel);

                //--------------------------
                // 出力ボタンの表示状態
                // 製品版の場合のみ、ボタンを表示します。
                //--------------------------
                if (CDtCommonDefines.IsStandardEdition)
                {
                    // The edition is checked once, when the view model is built. Hidden keeps the
                    // button's layout space in WPF, so the dialog layout is the same in every
                    // edition.
                    this.ExportVisibility = Visibility.Visible;
                }
                else
                {
                    this.ExportVisibility = Visibility.Hidden;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }
        #endregion



        //================================================================================
        #region public method

        /// <summary>
        /// 初期化を行います。
        /// </summary>
        public override void Initialize()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    GetType().Name + "." + CIwLogger.GetMethodName());

                //リストの作成
                this.updateHeaderFooterItem();

                //先頭の項目を選択する。
                if (this.HeaderFooterItem.Items.Any())
                {
                    // A first entry is selected only when the list has items. On an empty list no
                    // selection is made here, so the delete command stays disabled because its
                    // can-execute needs a selected item.
                    this.HeaderFooterItem.SelectedItem = this.HeaderFooterItem.Items.First();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }
        #endregion


        //================================================================================
        #region private method

        /// <summary>
        /// 削除ボタンのコマンド実行メソッドです。
        /// </summary>
        /// <param name="i_parameter">
        /// パラメータ
        /// コントロールを渡したい場合の引数
        /// </param>
        private void deleteButtonCommandExecute(
            object i_parameter)
        {
            // The command parameter is expected to be the dialog window. If it is anything else,
            // frame is null, and that null is passed on as the owner of every message box below.
            Window frame = i_parameter as Window;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    GetType().Name + "." + CIwLogger.GetMethodName());

                // ダイアログの表示
                var result = CDtMessageBox.ShowMessageBox(
                                frame,
                                "MG_BND_0253");

                // Yesの場合
                if (result == DtMessageResult.Yes)
                {
                    // The neighbour's Guid stays Guid.Empty when there is no neighbour to pick,
                    // for example when the selected entry is the only one or is not found in
                    // Items.
                    var selectItemGuid = Guid.Empty;
                    var selectItem = this.HeaderFooterItem.SelectedItem;
                    // The neighbour is worked out before the deletion, because the rebuild
                    // afterwards creates new item objects and shifts indices. Only its Guid
                    // survives the rebuild. IndexOf gives -1 when the selected item is not in
                    // Items.
                    int cursorIndex = this.HeaderFooterItem.Items.IndexOf(selectItem);

                    // The entry after the selection is preferred. With 3 items and index 1
                    // selected, the test 1+1 < 3 holds, so index 2 is chosen.
                    if (0 <= cursorIndex && (cursorIndex + 1) < this.HeaderFooterItem.Items.Count)
                    {
                        selectItemGuid = this.HeaderFooterItem.Items[cursorIndex + 1].ItemGuid;
                    }
                    else if (1 <= cursorIndex && (cursorIndex + 1) <= this.HeaderFooterItem.Items.Count)
                    {
                        // The entry before is used when the selection is the last one. With 3
                        // items and index 2, the first test fails (3 < 3 is false), and 1 <= 2 and
                        // 3 <= 3 hold, so index 1 is chosen. With one item at index 0, neither
                        // branch applies.
                        selectItemGuid = this.HeaderFooterItem.Items[cursorIndex - 1].ItemGuid;
                    }

                    //削除時にリストの選択インデックスが-1(何も選択されていない状態)となってしまうので内部的に制御して、
                    //削除後には別の項目を確実に選択しておく。
                    BinderStatusViewModel
                        .GetFacadeAccessAgent()
                        .DeleteHeaderFooterCustomSettings(this.HeaderFooterItem.SelectedItem.ItemGuid);

                    //再作成する。
                    this.updateHeaderFooterItem(selectItemGuid);
                }
            }
            catch (OutOfMemoryException ex)
            {
                //ここでは何もせずにUIスレッド共通例外ハンドラに処理を委譲する。
                CDtDefines.Logger.LogErrorException(ex);

                //メモリ枯渇はシステム全体に影響を及ぼすため、とりあえず終了した方が安全と見なし再スローする
                throw;
            }
            catch (CDtRestoreImpossibleException ex)
            {
                //ここでは何もせずにUIスレッド共通例外ハンドラに処理を委譲する。
                CDtDefines.Logger.LogErrorException(ex);

                //データ復元出来ない場合は、自動保存と再自動起動を行うため再スロー
                //UIスレッド共通例外ハンドラでこの種の例外は自動保存される
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure is logged and shown through the shared header/footer utility
                // and is not rethrown, so the dialog stays open and the list keeps its current
                // state.
                CDtDefines.Logger.LogErrorException(ex);
                CDtHeaderFooterCustomSettingsUtility.ShowCommonExeptionErrorMessage(frame, ex);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 削除ボタンのコマンド可否メソッドです。
        /// </summary>
        /// <param name="i_paramater">
        /// パラメータ
        /// コントロールを渡したい場合の引数
        /// </param>
        /// <returns>コマンド実行可否の真偽値</returns>
        private bool deleteButtonCommandCanExecute(
            object i_paramater)
        {
            // The result starts as false, so an exception thrown before the check also disables
            // the button.
            bool result = false;

            try
            {
                //登録されたヘッダー・フッター設定が選択されているかの確認
                if (this.HeaderFooterItem.SelectedItem != null)
                {
                    // Delete is enabled only when the list has a selection. After each deletion,
                    // the neighbour reselection keeps a selection in place when another entry
                    // remains.
                    result = true;
                }
            }
            catch (Exception)
            {
                //----------------------
                // KeyDownイベント上では例外を絶対に投げてはならないため
                // falseを返して強制的に実行不可にして処理を終わらせるのみ
                //----------------------
                result = false;
            }

            return result;
        }

        /// <summary>
        /// 出力ボタンのコマンド割り当てメソッド
        /// </summary>
        /// <param name="i_parameter">
        /// パラメータ
        /// コントロールを渡したい場合の引数
        /// </param>
        private void exportButtonCommandExecute(
            object i_parameter)
        {
            // Unlike delete, export checks the raw parameter below, so a missing window is turned
            // into an error message instead of reaching the export call.
            Window frame = i_parameter as Window;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    GetType().Name + "." + CIwLogger.GetMethodName(),
                    "Argument1 = {0}", i_parameter);

                // 引数チェック
                if (i_parameter == null)
                {
                    // ArgumentNullException is not caught by the CIwException handler, so it ends
                    // in the general catch and shows MG_SIE_0016 with the fixed code BND 100.
                    throw new ArgumentNullException("i_parameter");
                }

                //Export処理の実行
                CDtExportOptionData exportOptionData = new CDtExportOptionData();
                // The dialog titles, description, default file name and filter all come from
                // resources. `as string` gives null for a key that is missing or not a string.
                exportOptionData.SelectDialogTitle = ResourceManager.FindResource("GL_BND_0084_0005") as string;
                exportOptionData.SelectDialogDescription = ResourceManager.FindResource("GL_BND_0084_0006") as string;
                exportOptionData.SaveFileDialogTitle = ResourceManager.FindResource("GL_BND_0051_0006") as string;
                exportOptionData.SaveFileDefaultName = ResourceManager.FindResource("GL_BND_0051_0007") as string;
                exportOptionData.SaveFileFilter = ResourceManager.FindResource("GL_SIE_0004_0004") as string;

                // Export処理の実行(ダイアログはこのメソッドの中で表示する)
                CDtHeaderFooterCustomSettingsExport.Export(frame, exportOptionData);
            }
            catch (OutOfMemoryException ex)
            {
                //ここでは何もせずにUIスレッド共通例外ハンドラに処理を委譲する。
                CDtDefines.Logger.LogErrorException(ex);

                //メモリ枯渇はシステム全体に影響を及ぼすため、とりあえず終了した方が安全と見なし再スローする
                throw;
            }
            catch (CDtRestoreImpossibleException ex)
            {
                //ここでは何もせずにUIスレッド共通例外ハンドラに処理を委譲する。
                CDtDefines.Logger.LogErrorException(ex);

                //データ復元出来ない場合は、自動保存と再自動起動を行うため再スロー
                //UIスレッド共通例外ハンドラでこの種の例外は自動保存される
                throw;
            }
            catch (CIwException ex)
            {
                // Framework exceptions carry their own module id and return code, and these go
                // into the displayed code. Any other exception falls through to the general
                // handler, which uses the fixed BND 100.
                CDtDefines.Logger.LogErrorException(ex);

                CDtMessageBox.ShowImportExportMessageBox(
                    frame,
                    "MG_SIE_0016",
                    CDtMessageBox.FormatErrorCode(ex._ModuleId, ex._ReturnCode));
            }
            catch (Exception ex)
            {
                // The message and fixed code are the same ones the Close command uses, so export
                // and close failures look alike to the user.
                CDtDefines.Logger.LogErrorException(ex);

                CDtMessageBox.ShowImportExportMessageBox(
                    frame,
                    "MG_SIE_0016",
                    CDtMessageBox.FormatErrorCode(
                        "BND",
                        100));
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 出力ボタンのコマンド可否メソッドです。
        /// </summary>
        /// <param name="i_paramater">
        /// パラメータ
        /// コントロールを渡したい場合の引数
        /// </param>
        /// <returns>コマンド実行可否の真偽値</returns>
        private bool exportButtonCommandCanExecute(
            object i_paramater)
        {
            // The result starts as false, so an exception thrown before the check also disables
            // the button.
            bool result = false;

            try
            {
                //登録されたヘッダー・フッター設定があるなら、出力可能
                // 製品版かどうかも判定
                if (CDtCommonDefines.IsStandardEdition &&
                    this.HeaderFooterItem.Items.Count != 0)
                {
                    result = true;
                }
            }
            catch (Exception)
            {
                //----------------------
                // KeyDownイベント上では例外を絶対に投げてはならないため
                // falseを返して強制的に実行不可にして処理を終わらせるのみ
                //----------------------
                result = false;
            }

            return result;
        }

        /// <summary>
        /// 閉じるボタンのコマンド割り当てメソッドです。
        /// </summary>
        /// <param name="i_parameter">
        /// パラメータ
        /// コントロールを渡したい場合の引数
        /// </param>
        private void closeButtonCommandExecute(
            object i_parameter)
        {
            // The command parameter is expected to be the dialog window, which is closed below
            // through its DialogResult.
            Window frame = i_parameter as Window;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    GetType().Name + "." + CIwLogger.GetMethodName(),
                    "Argument1 = {0}",
                    i_parameter);

                // Setting DialogResult on a window opened with ShowDialog closes it and returns
                // true to the caller. An exception here, for example with a null frame, is handled
                // by the general catch below.
                frame.DialogResult = true;
            }
            catch (OutOfMemoryException ex)
            {
                //ここでは何もせずにUIスレッド共通例外ハンドラに処理を委譲する。
                CDtDefines.Logger.LogErrorException(ex);

                //メモリ枯渇はシステム全体に影響を及ぼすため、とりあえず終了した方が安全と見なし再スローする
                throw;
            }
            catch (CDtRestoreImpossibleException ex)
            {
                //ここでは何もせずにUIスレッド共通例外ハンドラに処理を委譲する。
                CDtDefines.Logger.LogErrorException(ex);

                //データ復元出来ない場合は、自動保存と再自動起動を行うため再スロー
                //UIスレッド共通例外ハンドラでこの種の例外は自動保存される
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                CDtMessageBox.ShowImportExportMessageBox(
                    frame,
                    "MG_SIE_0016",
                    CDtMessageBox.FormatErrorCode(
                        "BND",
                        100));
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 閉じるボタンのコマンド可否メソッドです。
        /// </summary>
        /// <param name="i_parameter">
        /// パラメータ
        /// コントロールを渡したい場合の引数
        /// </param>
        /// <returns>コマンド実行可否の真偽値</returns>
        private bool closeButtonCommandCanExecute(
            object i_parameter)
        {
            // Close is always enabled. The try/catch only mirrors the pattern of the other
            // can-execute methods.
            bool result = false;

            try
            {
                //--------------------------
                // 初期状態から常に利用可能
                //--------------------------
                result = true;
            }
            catch (Exception)
            {
                //----------------------
                // KeyDownイベント上では例外を絶対に投げてはならないため
                // falseを返して強制的に実行不可にして処理を終わらせるのみ
                //----------------------
                result = false;
            }

            return result;
        }

        /// <summary>
        /// ヘッダー・フッターカスタム設定リストを更新します。
        /// </summary>
        private void updateHeaderFooterItem()
        {
            try
            {
                // This overload only rebuilds the list and does not choose a selection. Callers
                // that need one either select afterwards, as Initialize does, or use the Guid
                // overload.
                CDtDefines.Logger.LogLocalFunctionStart(
                    GetType().Name + "." + CIwLogger.GetMethodName());

                //--------------
                //ヘッダー・フッターカスタム設定リスト
                //--------------
                var headerFooterCustomSettings = BinderStatusViewModel.GetFacadeAccessAgent().GetRegisterHeaderFooterCustomSettingsList();

                // 最終的なコントロール項目の展開
                this.HeaderFooterItem.Items.Clear();

                // nullでなければ
                if (headerFooterCustomSettings != null)
                {
                    // Items is cleared before the null check, so a null result from the facade
                    // leaves an empty list rather than stale entries. Each new entry copies only
                    // Name and ItemGuid, in the order the facade returns them.
                    foreach (var headerFooterCustomSetting in headerFooterCustomSettings)
                    {
                        // 作成
                        var settingItem = new CDtHeaderFooterCustomSettingsItemData();
                        settingItem.Name = headerFooterCustomSetting.Name;
                        settingItem.ItemGuid = headerFooterCustomSetting.ItemGuid;

                        this.HeaderFooterItem.Items.Add(settingItem);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// ヘッダー・フッターカスタム設定リストを更新します。
        /// </summary>
        /// <param name="i_selectItemGuid">処理選択項目のGuid</param>
        private void updateHeaderFooterItem(Guid i_selectItemGuid)
        {
            try
            {
                // The list is rebuilt first, so the search below runs over the fresh item objects
                // and not the ones that existed before the deletion.
                CDtDefines.Logger.LogLocalFunctionStart(
                    GetType().Name + "." + CIwLogger.GetMethodName(),
                    "Argument1 = {0}", i_selectItemGuid);

                //更新処理
                this.updateHeaderFooterItem();

                //指定された項目を選択する。
                foreach (CDtHeaderFooterCustomSettingsItemData item
                    in this.HeaderFooterItem.Items)
                {
                    // The static Equals boxes both Guids and compares them by value, so a freshly
                    // created item matches the neighbour's Guid captured before the deletion.
                    if (Equals(item.ItemGuid, i_selectItemGuid))
                    {
                        // Only the first match is selected, and the loop then stops. If no item
                        // matches, no selection is made here.
                        this.HeaderFooterItem.CoerceSelectItem(item);
                        break;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }
        #endregion
    }
}
