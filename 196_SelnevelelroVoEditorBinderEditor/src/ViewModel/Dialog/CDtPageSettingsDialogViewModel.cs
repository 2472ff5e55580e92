/*
 * Backs a dialog that edits print settings for the pages selected in the document tree, working
 * through a facade access agent and three child view models for the layout, print and page tabs.
 * Initialize builds the child list in that order, and every later loop walks it, so it must run
 * before the Loaded command fills the children from the agent. Each edit is sent to the agent for
 * one target page, the smallest selected index. The conflict result the agent returns is then
 * handed to the first child that accepts each attribute. Apply and OK commit the edits to every
 * selected index through a change executor and the save manager, and Closed cancels whatever is
 * still uncommitted. Two flags gate the commands: m_canEdit enables the check box command and
 * m_canApply enables the Apply command.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Input;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Editor.Binder.Editor.AgentClient.PrintSettingsChange;
using Selnevel.elroVo.Editor.Binder.Editor.Behavior;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Exceptions;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Dialog
{
    /// <summary>
    /// ページごとのページ設定ダイアログのビューモデルです。
    /// </summary>
    public class CDtPageSettingsDialogViewModel : CDtDialogViewModelBase, IDtPageSettingChildAccessAssistant
    {
        /// <summary>
        /// ログ上に表示するクラス名を表す文字列の定数です。
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtPageSettingsDialogViewModel";

        /// <summary>
        /// プロパティの表示名を表す文字列の定数です。
        /// </summary>
        private const string PROPERTY_NAME_INITIALIZE_COMPLETE = "InitializeComplete";

        /// <summary>
        /// 編集可または不可を表すフラグです。
        /// </summary>
        private bool m_canEdit = false;

        /// <summary>
        /// 適用可または不可を表すフラグです。
        /// </summary>
        private bool m_canApply = false;

        /// <summary>
        /// バインダーの各種状態を表すビューモデルです。
        /// </summary>
        private CDtBinderStatusViewModel m_binderStatusViewModel = null;

        /// <summary>
        /// ターゲットページのインデックスを表すリストです。
        /// </summary>
        private IList<int> m_applyTargetPageIndexList = null;

        /// <summary>
        /// ページ設定ダイアログの子画面ビューモデルのリストです。
        /// </summary>
        private List<CDtPageSettingChildViewModel> m_childViewModelList = null;

        /// <summary>
        /// ページ設定ビューモデルの子ビューモデルとデータ同期した場合にtrueになります。
        /// </summary>
        private bool _initializeComplete = false;

        /// <summary>
        /// レイアウトページのビューモデルを表すフィールドです。
        /// </summary>
        private CDtPageSettingLayoutViewModel _layoutViewModel = null;

        /// <summary>
        /// 印刷タブのビューモデルを表すフィールドです。
        /// </summary>
        private CDtPageSettingPrintViewModel _printViewModel = null;

        /// <summary>
        /// ページタブのビューモデルを表すフィールドです。
        /// </summary>
        private CDtPageSettingPageViewModel _pageViewModel = null;

        /// <summary>
        /// CheckBoxクリック時のコマンドを表すフィールドです。
        /// </summary>
        private CDtIntegrateRelayCommand _clickCheckBoxCommand = null;

        /// <summary>
        /// OKボタンクリック時のコマンドを表すフィールドです。
        /// </summary>
        private CDtIntegrateRelayCommand _clickOKButtonCommand = null;

        /// <summary>
        /// Closedイベント時のコマンドを表すフィールドです。
        /// </summary>
        private CDtIntegrateRelayCommand _closedCommand = null;

        /// <summary>
        /// 適用ボタンクリック時のコマンドを表すフィールドです。
        /// </summary>
        private CDtIntegrateRelayCommand _applyCommand = null;

        /// <summary>
        /// 値が変更された時に必要なコマンドを表すフィールドです。
        /// </summary>
        private ICommand _changeValueCommand = null;

        /// <summary>
        /// Loaded イベント時のコマンドを表すフィールドです。
        /// </summary>
        private CDtIntegrateRelayCommand _loadedCommand = null;
        /// <summary>
        /// 子ビューモデルが表すページタブのターゲットページインデックスを表します。
        /// </summary>
        private int m_targetPageIndex = -1;

        /// <summary>
        /// ドキュメントのカラーモードを表します。
        /// </summary>
        private DtColorMode m_documentColorMode = DtColorMode.Monochrome;

        #region Constructors

        /// <summary>
        /// <see cref="CDtPageSettingsDialogViewModel"/> クラスの新しいインスタンスを初期化します。
        /// </summary>
        private CDtPageSettingsDialogViewModel()
            : base(null)
        {
        }

        /// <summary>
        /// <see cref="CDtPageSettingsDialogViewModel"/> クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="i_binderStatusViewModel">バインダーの各種状態を表すビュー モデル。</param>
        public CDtPageSettingsDialogViewModel(CDtBinderStatusViewModel i_binderStatusViewModel)
            : base(i_binderStatusViewModel)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".CDtPageSettingsDialogViewModel",
                    @"Argument1 = {0}", i_binderStatusViewModel);

                // Every command and facade call reads this field, while the child view models are
                // built from the inherited BinderStatusViewModel property instead.
                m_binderStatusViewModel = i_binderStatusViewModel;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".CDtPageSettingsDialogViewModel");
            }
        }
        #endregion Constructors 

        #region Properties

        /// <summary>
        /// CDtPageSettingsDialogViewModelの文字列表現を得ます。
        /// </summary>
        /// <returns>文字列表現を表します。</returns>
        /// <see cref="System.String"/>
        public override string ToString()
        {
            // Only the base representation is formatted, under the label "Base"; none of this
            // class's fields appear in the string.
            return CIwToStringFormatter.Format(CultureInfo.CurrentCulture,
                "Base", base.ToString());
        }

        /// <summary>
        /// ダイアログ画面の子画面にデータが同期したときに true になります。
        /// </summary>
        public bool InitializeComplete
        {
            get { return _initializeComplete; }
            set
            {
                // The setter stores the value and raises the notification on every assignment,
                // even when the value is unchanged. It becomes true only at the end of
                // initializeData, after all four fill passes have returned without throwing.
                _initializeComplete = value;
                NotifyPropertyChanged(PROPERTY_NAME_INITIALIZE_COMPLETE);
            }
        }

        #region ChildViewModel

        /// <summary>
        /// レイアウトページのビューモデルを取得します。
        /// </summary>
        public CDtPageSettingLayoutViewModel LayoutViewModel
        {
            get
            {
                // The child is created on first access and receives this dialog, which implements
                // IDtPageSettingChildAccessAssistant, so it can reach GetTargetPageIndex,
                // SetPagePrintSetting, RemovePagePrintSetting and the error display defined below.
                // Later reads return the same instance.
                if (_layoutViewModel == null)
                {
                    _layoutViewModel = new CDtPageSettingLayoutViewModel(this, BinderStatusViewModel);
                }

                return (_layoutViewModel);
            }
        }

        /// <summary>
        /// 印刷タブのビューモデルを取得します。
        /// </summary>
        public CDtPageSettingPrintViewModel PrintViewModel
        {
            get
            {
                // Created lazily in the same way as the layout child; Initialize is the first
                // place that reads it.
                if (_printViewModel == null)
                {
                    _printViewModel = new CDtPageSettingPrintViewModel(this, BinderStatusViewModel);
                }

                return (_printViewModel);
            }
        }

        /// <summary>
        /// ページタブのビューモデルを取得します。
        /// </summary>
        public CDtPageSettingPageViewModel PageViewModel
        {
            get
            {
                // Created lazily in the same way as the layout child; it is the last of the three
                // in the child list, so it is asked last for each attribute.
                if (_pageViewModel == null)
                {
                    _pageViewModel = new CDtPageSettingPageViewModel(this, BinderStatusViewModel);
                }

                return (_pageViewModel);
            }
        }
        #endregion ChildViewModel

        #region Command

        /// <summary>
        /// CheckBoxクリック時のコマンドを取得します。
        /// </summary>
        public ICommand ClickCheckBoxCommand
        {
            get
            {
                if (_clickCheckBoxCommand == null)
                {
                    // CanExecute for this command is clickCheckBoxCanExecute, so check box clicks
                    // are refused while m_canEdit is false (during initializeData and updateData)
                    // and whenever the parameter is null.
                    _clickCheckBoxCommand = new CDtIntegrateRelayCommand(
                        clickCheckBoxExecute, clickCheckBoxCanExecute,
                        m_binderStatusViewModel.CommonStatusViewModel);
                }

                return _clickCheckBoxCommand;
            }
        }
        /// <summary>
        /// OKボタンクリック時のコマンドを取得します。
        /// </summary>
        public ICommand ClickOKButtonCommand
        {
            get
            {
                if (_clickOKButtonCommand == null)
                {
                    // No CanExecute delegate is supplied, so OK is never disabled by m_canApply
                    // and always runs apply, even when nothing has changed.
                    _clickOKButtonCommand = new CDtIntegrateRelayCommand(clickOKButtonExecute);
                }

                return _clickOKButtonCommand;
            }
        }

        /// <summary>
        /// Closedイベント時のコマンドを取得します。
        /// </summary>
        public ICommand ClosedCommand
        {
            get
            {
                if (_closedCommand == null)
                {
                    // Runs closeCommandExecute, which asks the agent to cancel every uncommitted
                    // print setting.
                    _closedCommand = new CDtIntegrateRelayCommand(closeCommandExecute);
                }

                return _closedCommand;
            }
        }

        /// <summary>
        /// 適用ボタンクリック時のコマンドを取得します。
        /// </summary>
        public ICommand ApplyCommand
        {
            get
            {
                if (_applyCommand == null)
                {
                    // Enabled only while m_canApply is true. Any value change (ChangeValueCommand)
                    // and any updateData set the flag, and a successful apply clears it again.
                    _applyCommand = new CDtIntegrateRelayCommand(applyExecute, canApplyExecute,
                        m_binderStatusViewModel.CommonStatusViewModel);
                }

                return _applyCommand;
            }
        }

        /// <summary>
        /// 値が変更された時に必要なコマンドを取得します。
        /// </summary>
        public ICommand ChangeValueCommand
        {
            get
            {
                if (null == _changeValueCommand)
                {
                    // The command comes from the base class CreateCommand. Its execute delegate
                    // only sets m_canApply, so it changes nothing in the agent.
                    _changeValueCommand = CreateCommand(executeChangeValue);
                }

                return _changeValueCommand;
            }
        }

        /// <summary>
        /// ダイアログが開かれた時に必要なコマンドを取得します。
        /// </summary>
        public ICommand LoadedCommand
        {
            get
            {
                if (_loadedCommand == null)
                {
                    // The Loaded command runs loadedCommandExecute, which performs the whole
                    // initial fill through initializeData; the second argument is passed as it
                    // stands.
                    _loadedCommand = new CDtIntegrateRelayCommand(loadedCommandExecute, false);
                }

                return _loadedCommand;
            }
        }
        #endregion

        #endregion

        #region Overrides of CDtDialogViewModelBase

        /// <summary>
        /// 子画面ビューモデルを初期化します。
        /// </summary>
        public override void Initialize()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".Initialize");

                // Building the list is also what first creates the children through the lazy
                // properties. The order layout, print, page fixes the order in which each
                // per-attribute update is offered, and the loops stop at the first child that
                // reports it handled the attribute.
                m_childViewModelList = new List<CDtPageSettingChildViewModel>();
                m_childViewModelList.Add(LayoutViewModel);
                m_childViewModelList.Add(PrintViewModel);
                m_childViewModelList.Add(PageViewModel);

                foreach (var childViewModel in m_childViewModelList)
                {
                    // Children are initialized in list order. An exception here propagates out of
                    // Initialize, and only the logging in finally still runs.
                    childViewModel.Initialize();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".Initialize");
            }
        }

        /// <summary>
        /// 子画面ビューモデルを終了処理を行います。
        /// </summary>
        public override void Terminate()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".Terminate");

                // Each child is terminated before the list is cleared. After Clear, every loop in
                // this class runs zero times until Initialize builds a new list.
                foreach (var childViewModel in m_childViewModelList)
                {
                    childViewModel.Terminate();
                }

                m_childViewModelList.Clear();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".Terminate");
            }
        }
        #endregion

        #region Implementation of IDtPageSettingChildAccessAssistant
        /// <summary>
        /// ターゲットページのインデックスを取得します。
        /// </summary>
        /// <returns>ターゲットページのインデックスを表します。</returns>
        public int GetTargetPageIndex()
        {
            // Delegates to the private getTargetPageIndex, so children see the same cached
            // smallest selected index that this dialog uses for its own facade calls.
            return getTargetPageIndex();
        }

        /// <summary>
        /// ページの印刷設定値を設定します。
        /// </summary>
        /// <param name="i_attribute">属性を表します。</param>
        /// <param name="i_setValue">設定値を表します。</param>
        public void SetPagePrintSetting(DtAttribute i_attribute, object i_setValue)
        {
            // Child view models call this to send a single attribute change. The agent's conflict
            // result then flows back into all children through updateData.
            setPagePrintSetting(i_attribute, i_setValue);
        }

        /// <summary>
        /// ページの印刷設定値を設定します。
        /// </summary>
        /// <param name="i_setValueList">複数の設定値を表します。</param>
        public void SetPagePrintSetting(IDictionary<DtAttribute, object> i_setValueList)
        {
            // This overload sends several attributes in one SetPageValues call, so the children
            // are refreshed once from one combined conflict result instead of once per attribute.
            setPagePrintSettings(i_setValueList);
        }

        /// <summary>
        /// ページの印刷設定値を削除（既定値に戻す）します。
        /// </summary>
        /// <param name="i_attributeList">属性リストを表します。</param>
        public void RemovePagePrintSetting(IList<DtAttribute> i_attributeList)
        {
            // Child view models call this to reset attributes to their defaults. The conflict
            // result is processed exactly like a set.
            removePagePrintSettings(i_attributeList);
        }

        /// <summary>
        /// 例外からエラーメッセージを表示します。
        /// </summary>
        /// <param name="i_exception">発生した例外を表します。</param>
        public void ShowCommonExeptionErrorMessage(Exception i_exception)
        {
            // Lets children report an exception with the same message box the dialog's own
            // commands use.
            showCommonExeptionErrorMessage(i_exception);
        }
        #endregion

        #region Private Methods

        #region InitializeData

        /// <summary>
        /// ビューモデルを初期化します。
        /// </summary>
        private void initializeData()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".initializeData");

                // Clearing m_canEdit makes clickCheckBoxCanExecute return false while the children
                // are being filled. The finally block sets it back to true even when a step
                // throws.
                m_canEdit = false;
                // The document color mode is read once here. checkColorSettings compares against
                // it, and apply reads it again after each successful commit.
                m_documentColorMode = (DtColorMode)m_binderStatusViewModel.GetFacadeAccessAgent().GetDocumentValue(DtAttribute.ColorMode);

                // The passes run in a fixed order: choice lists, current values, enabled states,
                // then per-page exception display. Each value is therefore set only after its
                // child's choices are in place.
                initializeAlternalive();
                initializeSelection();
                initializeState();
                initializeUsePageSettings();
                // Reached only if every pass above returned normally. Otherwise the flag stays
                // false and loadedCommandExecute shows the error.
                InitializeComplete = true;
            }
            finally
            {
                m_canEdit = true;
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".initializeData");
            }
        }

        /// <summary>
        /// 各子ビューモデルの選択肢情報を初期化します。
        /// </summary>
        private void initializeAlternalive()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".initializeAlternalive");

                foreach (CDtPageSettingChildViewModel childViewModel in m_childViewModelList)
                {
                    // Every child rebuilds all of its choice lists. Unlike the per-attribute
                    // updates, this loop has no early break.
                    childViewModel.UpdateAlternativeAll();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".initializeAlternalive");
            }
        }

        /// <summary>
        /// 各子ビューモデルの選択情報を初期化します。
        /// </summary>
        private void initializeSelection()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".initializeSelection");

                foreach (CDtPageSettingChildViewModel childViewModel in m_childViewModelList)
                {
                    // Every child loads all of its current values from the agent.
                    childViewModel.UpdateValueAll();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".initializeSelection");
            }
        }

        /// <summary>
        /// 各子ビューモデルの状態情報を初期化します。
        /// </summary>
        private void initializeState()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".initializeState");

                // The agent is asked which page attributes are usable for the target page, and the
                // result is read as key/value pairs of attribute and validity. Each pair is routed
                // through updateState, so only the first child that accepts the attribute gets it.
                var pageIndex = getTargetPageIndex();
                var validStates = m_binderStatusViewModel.GetFacadeAccessAgent().GetUsablePageAttributes(pageIndex);

                foreach (var state in validStates)
                {
                    updateState(state.Key, state.Value);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".initializeState");
            }
        }

        /// <summary>
        /// 各子ビューモデルの個別設定によるUI表示を初期化します。
        /// </summary>
        private void initializeUsePageSettings()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".initializeUsePageSettings");

                foreach (CDtPageSettingChildViewModel childViewModel in m_childViewModelList)
                {
                    // Every child sets up its display for settings that apply to this page only.
                    childViewModel.InitializeUseExceptionAll();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".initializeUsePageSettings");
            }
        }
        #endregion

        #region UpdateData

        /// <summary>
        /// ビューモデルを更新します。
        /// </summary>
        /// <param name="i_pageConflictResult">
        /// コンフリクト解消の結果を項目別に表す辞書型オブジェクト。
        /// </param>
        private void updateData(CDtConflictResultSet.CDtPrintSettingsConflictResult i_pageConflictResult)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".updateData",
                    @"Argument1 = {0}", i_pageConflictResult);

                // A null result, or one with IsConflict false, refreshes nothing. The finally
                // block still runs, so m_canEdit and m_canApply both end up true, and even a set
                // that caused no conflict enables Apply.
                if (i_pageConflictResult != null && i_pageConflictResult.IsConflict)
                {
                    m_canEdit = false;

                    foreach (var conflict in i_pageConflictResult.ConflictResultSet)
                    {
                        DtAttribute targetAttribute = conflict.AttributeID;

                        // One conflict entry can report any mix of changed choices, changed value
                        // and validity. Each is handled on its own, in the order choices, value,
                        // state, so a new value is set after its new choice list.
                        if (conflict.IsChangedAlternative)
                        {
                            updateAlternative(targetAttribute);
                        }

                        /* 値更新 */
                        if (conflict.IsChangedValue)
                        {
                            updateSelection(targetAttribute, conflict.AfterValue);
                        }

                        /* 状態更新 */
                        if (conflict.IsValid.HasValue)
                        {
                            // IsValid is nullable: null leaves the enabled state untouched, and
                            // true or false is passed on.
                            updateState(targetAttribute, conflict.IsValid.Value);
                        }

                        // This is true only when exactly one of the two values is null. For
                        // example, before null and after 3 triggers updateUsePageSettings; before
                        // 2 and after 3 does not, and neither does before null and after null.
                        if ((conflict.BeforeValue == null && conflict.AfterValue != null) ||
                            (conflict.BeforeValue != null && conflict.AfterValue == null))
                        {
                            updateUsePageSettings(conflict.AttributeID, conflict.BeforeValue, conflict.AfterValue);
                        }
                    }
                }
            }
            finally
            {
                // The finally block runs whether or not a conflict was processed or an update
                // threw, so editing and Apply are re-enabled in every case.
                m_canEdit = true;
                m_canApply = true;
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".updateData");
            }
        }

        /// <summary>
        /// 選択肢情報を更新します。
        /// </summary>
        /// <param name="i_targetAttribute">属性を表します。</param>
        private void updateAlternative(DtAttribute i_targetAttribute)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".updateAlternative",
                    @"Argument1 = {0}", i_targetAttribute);

                foreach (CDtPageSettingChildViewModel childViewModel in m_childViewModelList)
                {
                    // The first child that returns true has claimed the attribute, and the
                    // remaining children are not asked. If none claims it, the call has no effect.
                    if (childViewModel.UpdateAlternative(i_targetAttribute))
                    {
                        break;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".updateAlternative");
            }
        }

        /// <summary>
        /// 現在の選択値情報を更新します。
        /// </summary>
        /// <param name="i_targetAttribute">属性を表現する<see cref="DtAttribute"/>。</param>
        /// <param name="i_value">設定値を表します。</param>
        private void updateSelection(DtAttribute i_targetAttribute, object i_value)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".updateSelection",
                    @"Argument1 = {0} : Argument2 = {1}", i_targetAttribute, i_value);

                foreach (CDtPageSettingChildViewModel childViewModel in m_childViewModelList)
                {
                    // Same first-claim rule as updateAlternative: the value goes to the first
                    // child whose UpdateValue returns true.
                    if (childViewModel.UpdateValue(i_targetAttribute, i_value))
                    {
                        break;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".updateSelection");
            }
        }

        /// <summary>
        /// 状態情報を更新します。
        /// </summary>
        /// <param name="i_targetAttribute">属性を表します。</param>
        /// <param name="isValid">特定の属性の有効性。</param>
        private void updateState(DtAttribute i_targetAttribute, bool isValid)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".updateState",
                    @"Argument1 = {0} : Argument2 = {1}", i_targetAttribute, isValid);

                foreach (CDtPageSettingChildViewModel childViewModel in m_childViewModelList)
                {
                    // Same first-claim rule: the validity goes to the first child whose
                    // UpdateState returns true.
                    if (childViewModel.UpdateState(i_targetAttribute, isValid))
                    {
                        break;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".updateState");
            }
        }

        /// <summary>
        /// 個別設定により表示の変更を行います。
        /// </summary>
        /// <param name="i_attribute">属性を表します。</param>
        /// <param name="i_beforeValue">設定変更前の値。</param>
        /// <param name="i_afterValue">設定変更後の値。</param>
        private void updateUsePageSettings(DtAttribute i_attribute, object i_beforeValue, object i_afterValue)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".updateUsePageSettings",
                    @"Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_attribute, i_beforeValue, i_afterValue);

                foreach (CDtPageSettingChildViewModel childViewModel in m_childViewModelList)
                {
                    // Same first-claim rule: before and after are passed so the child can tell
                    // whether the page-only setting was added or removed.
                    if (childViewModel.UpdateUseException(i_attribute, i_beforeValue, i_afterValue))
                    {
                        break;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".updateUsePageSettings");
            }
        }
        #endregion

        #region Command Execute/CanExecute

        /// <summary>
        /// 編集画面が開かれた時常に呼ばれます。
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private void loadedCommandExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".loadedCommandExecute",
                                                        @"Argument1 = {0}", i_parameter);
                // Out-of-memory and CDtRestoreImpossibleException are logged and rethrown to the
                // caller. Any other exception is logged, shown in the common error message box and
                // swallowed, so the dialog stays open with InitializeComplete still false.
                initializeData();
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            catch (CDtRestoreImpossibleException exRestore)
            {
                CDtDefines.Logger.LogErrorException(exRestore);

                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                showCommonExeptionErrorMessage(ex);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".loadedCommandExecute");
            }
        }

        /// <summary>
        /// CheckBoxクリック時に移動先の表示を更新します。
        /// </summary>
        /// <param name="i_parameter">CheckBoxのパラメータを表します。</param>
        private void clickCheckBoxExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".clickCheckBoxExecute",
                        @"Argument1 = {0}", i_parameter);

                // Only a CDtEnumerationToggleButtonCheckParameter is acted on. Any other non-null
                // parameter passes CanExecute but does nothing. Its CommandParameter is taken as
                // the attribute and its Value is converted to the model type.
                var checkParameter = i_parameter as CDtEnumerationToggleButtonCheckParameter;
                if (checkParameter != null)
                {
                    DtAttribute attribute = (DtAttribute)checkParameter.CommandParameter;
                    object value = Utility.CDtPrintSettingsControlDataUtility.ConvertPrintSettingsValueTypeToModel(
                        attribute, checkParameter.Value);
                    // A null conversion result means no change is sent to the agent, so no
                    // updateData runs and m_canApply is not touched.
                    if (value != null)
                    {
                        setPagePrintSetting(attribute, value);
                    }
                }
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            catch (CDtRestoreImpossibleException exRestore)
            {
                CDtDefines.Logger.LogErrorException(exRestore);

                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                showCommonExeptionErrorMessage(ex);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".clickCheckBoxExecute");
            }
        }

        /// <summary>
        /// CheckBoxクリック時の動作が実行可能かどうかを決定します。
        /// </summary>
        /// <param name="i_parameter">CheckBoxのパラメータを表します。</param>
        /// <returns>
        /// 実行可能であれば <c>true</c> 。
        /// そうでなければ <c>false</c> 。
        /// </returns>
        private bool clickCheckBoxCanExecute(object i_parameter)
        {
            // Both conditions are required, so clicks are rejected while a fill or refresh has
            // m_canEdit false.
            return m_canEdit && i_parameter != null;
        }

        /// <summary>
        /// OKボタンクリック時の動作を実行します。
        /// </summary>
        /// <param name="i_parameter">OKボタンのパラメータを表します。</param>
        private void clickOKButtonExecute(object i_parameter)
        {
            // The flag starts true and only a false return from apply changes it. If apply throws,
            // whether the exception is rethrown or shown, the finally block still sets
            // DialogClose.
            bool isCloseDialog = true;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".clickOKButtonExecute",
                    @"Argument1 = {0}", i_parameter);

                isCloseDialog = apply();
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            catch (CDtRestoreImpossibleException exRestore)
            {
                CDtDefines.Logger.LogErrorException(exRestore);
                throw;
            }
            catch (CDtStatusInconsistentException ex)
            {
                // Unlike the Loaded and check box handlers, OK and Apply also rethrow
                // CDtStatusInconsistentException instead of showing the common error message.
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                showCommonExeptionErrorMessage(ex);
            }
            finally
            {
                if (isCloseDialog)
                {
                    DialogClose = true;
                }

                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".clickOKButtonExecute");
            }
        }

        /// <summary>
        /// 確定されていない印刷設定をキャンセルします。
        /// </summary>
        /// <param name="i_parameter">パラメータを表します。</param>
        private void closeCommandExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".closeCommandExecute",
                    @"Argument1 = {0}", i_parameter);

                // Uncommitted settings are dropped by the agent. Every exception is logged and
                // rethrown, with no message box.
                m_binderStatusViewModel.GetFacadeAccessAgent().CancelAllPrintSettings();
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".closeCommandExecute");
            }
        }
        /// <summary>
        /// 適用ボタンクリック時の動作を実行します。
        /// </summary>
        /// <param name="i_parameter">パラメータを表します。</param>
        private void applyExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + "applyExecute",
                    @"Argument1 = {0}", i_parameter);

                // The return value of apply is ignored here. Apply never closes the dialog; it
                // only commits when the checks pass.
                apply();
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            catch (CDtRestoreImpossibleException exRestore)
            {
                CDtDefines.Logger.LogErrorException(exRestore);

                throw;
            }
            catch (CDtStatusInconsistentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                showCommonExeptionErrorMessage(ex);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + "applyExecute");
            }
        }

        /// <summary>
        /// 適用ボタンクリック時の動作が実行可能かどうかを決定します。
        /// </summary>
        /// <param name="i_parameter">パラメータを表します。</param>
        /// <returns>
        /// 実行可能であれば <c>true</c> 。
        /// そうでなければ <c>false</c> 。
        /// </returns>
        private bool canApplyExecute(object i_parameter)
        {
            // The parameter is ignored; availability depends only on the flag.
            return m_canApply;
        }

        /// <summary>
        /// 印刷を適用します。
        /// </summary>
        /// <returns>ダイアログを閉じる場合はtrue。ダイアログを継続する場合はfalse。</returns>
        private bool apply()
        {
            // result stays true through three steps in order: every child is decidable, the color
            // check passes, then the commit runs. The first failing step skips the rest.
            bool result = true;

            // 印刷設定画面の決定可能状態を確認します。
            foreach (var childViewModel in m_childViewModelList)
            {
                // One child that is not decidable stops the loop and blocks the color check and
                // the commit.
                if (!childViewModel.IsDecision())
                {
                    result = false;
                    break;
                }
            }

            // The color confirmation is shown only after all children are decidable, so the user
            // is never asked about settings that would be rejected anyway.
            if (result)
            {
                // 保存カラーとページ色の整合性を確認します。
                result = checkColorSettings();
            }

            if (result)
            {
                // The commit happens only here. After it, the document color mode is read again,
                // so the next checkColorSettings compares against the committed document value,
                // and Apply is disabled until another change.
                applyPagePrintSettings();
                // ページ色が適用された場合はstyle色を更新する
                m_documentColorMode = (DtColorMode)m_binderStatusViewModel.GetFacadeAccessAgent().GetDocumentValue(DtAttribute.ColorMode);
                m_canApply = false;
            }

            // ダイアログを閉じるかの判定
            // 入力エラーがあった場合は印刷設定コントロールがそのメッセージを管理しているため
            // ダイアログを閉じてはいけない(本関数はfalseを返す)。
            return result;
        }

        /// <summary>
        /// ページの印刷設定値を設定します。
        /// </summary>
        /// <param name="i_attribute">属性を表します。</param>
        /// <param name="i_value">設定値を表します。</param>
        private void setPagePrintSetting(DtAttribute i_attribute, object i_value)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".setPagePrintSetting",
                    @"Argument1 = {0} : Argument2 = {1}", i_attribute, i_value);

                // Edits always go to the single target page index, not to every selected page. The
                // extra true argument is passed to SetPageValue as it stands.
                var pageIndex = getTargetPageIndex();
                var setPageValueResult = m_binderStatusViewModel.GetFacadeAccessAgent().SetPageValue(pageIndex, i_attribute, i_value, true);

                // The agent's conflict result refreshes the children and re-enables editing and
                // Apply. Exceptions below are logged and rethrown, so the calling child or command
                // handler decides how they are shown.
                updateData(setPageValueResult);
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".setPagePrintSetting");
            }
        }

        /// <summary>
        /// ページの印刷設定値を設定します。
        /// </summary>
        /// <param name="i_setValueList">複数の設定値を表します。</param>
        private void setPagePrintSettings(IDictionary<DtAttribute, object> i_setValueList)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".setPagePrintSettings",
                    @"Argument1 = {0}", i_setValueList);

                var pageIndex = getTargetPageIndex();
                // Sends all pairs in one call. The combined conflict result updates the children
                // the same way as a single set.
                var setPageValueResult = m_binderStatusViewModel.GetFacadeAccessAgent().SetPageValues(pageIndex, i_setValueList);

                updateData(setPageValueResult);
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".setPagePrintSettings");
            }
        }

        /// <summary>
        /// ページの印刷設定値を削除（既定値に戻す）します。
        /// </summary>
        /// <param name="i_attributeList">属性リストを表します。</param>
        private void removePagePrintSettings(IList<DtAttribute> i_attributeList)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".removePagePrintSettings",
                    @"Argument1 = {0}", i_attributeList);

                var pageIndex = getTargetPageIndex();
                // Resetting to defaults also returns a conflict result, so the children show the
                // restored values, choices and states.
                var removePageValuesResult = m_binderStatusViewModel.GetFacadeAccessAgent().RemovePageValues(pageIndex, i_attributeList);

                updateData(removePageValuesResult);
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".removePagePrintSettings");
            }
        }

        /// <summary>
        /// ページの印刷設定値を確定します。
        /// </summary>
        private void applyPagePrintSettings()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".applyPagePrintSettings");

                // Edits were made on the smallest selected index, and the Apply operation copies
                // them to every index in the selection list. For example, with 5, 2 and 7
                // selected, the target is 2 and the list is [5, 2, 7].
                var pageIndex = getTargetPageIndex();
                var indexList = getApplyTargetPageIndexList();
                CDtPrintSettingsChange.CDtExecutor.Execute(
                    new CDtPagePrintSettingsChange(
                        m_binderStatusViewModel.GetFacadeAccessAgent(),
                        CDtPagePrintSettingsChange.DtOperationType.Apply,
                        pageIndex,
                        indexList),
                    m_binderStatusViewModel.SaveManager);

                // Change notification is raised only after the executor returned normally, because
                // an exception skips this line.
                m_binderStatusViewModel.TriggerNotifyChangeCommand();
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".applyPagePrintSettings");
            }
        }

        /// <summary>
        /// 印刷設定のスコープ対象ページインデックスを取得します。
        /// </summary>
        /// <returns>印刷設定のスコープ対象ページインデックスを表します。</returns>
        private int getTargetPageIndex()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".getTargetPageIndex");

                // -1 means not yet resolved. The loop keeps the smallest selected index, and once
                // an index is found it is reused for as long as the dialog lives, even if the tree
                // selection later changes.
                if (m_targetPageIndex == -1)
                {
                    foreach (var selectedIndex in m_binderStatusViewModel.GetDocumentTreeSelectedIndexes())
                    {
                        // 選択中のインデックスのうち最小の値を取得する
                        if (m_targetPageIndex < 0 || selectedIndex < m_targetPageIndex)
                        {
                            // Trace for selected indexes 5, 2, 7: 5 is taken because the field is
                            // still negative, 2 replaces it because 2 < 5, and 7 is skipped, so
                            // the result is 2. With nothing selected the field stays -1, and the
                            // scan repeats on the next call.
                            m_targetPageIndex = selectedIndex;
                        }
                    }
                }

                return m_targetPageIndex;
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".getTargetPageIndex",
                    @"Return = {0}", m_targetPageIndex);
            }
        }

        /// <summary>
        /// ページ設定値を適用する印刷設定のスコープ対象ページインデックスのリストを取得します。
        /// </summary>
        /// <returns>印刷設定のスコープ対象ページインデックスのリストを表します。</returns>
        private IList<int> getApplyTargetPageIndexList()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".getTargetPageIndex");

                if (m_applyTargetPageIndexList == null)
                {
                    var indexes = m_binderStatusViewModel.GetDocumentTreeSelectedIndexes();
                    // The selection is copied into a new list on the first call and cached, so
                    // every later commit targets the same pages.
                    m_applyTargetPageIndexList = new List<int>(indexes);
                }

                return m_applyTargetPageIndexList;
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".getTargetPageIndex",
                    @"Return = {0}", m_targetPageIndex);
            }
        }

        /// <summary>
        /// <see cref="CIwException"/>に格納されているエラーメッセージを
        /// ダイアログボックスに表示します。
        /// </summary>
        /// <param name="i_exception">発生した例外を表します。</param>
        private static void showCommonExeptionErrorMessage(Exception i_exception)
        {
            // These module id and result code values are used when the exception is not a
            // CIwException. Otherwise both come from the exception, and they are formatted
            // together into the single argument of message MG_BND_0076.
            string moduleId = "BND";
            int resultCode = 30;

            var iwEx = i_exception as CIwException;
            if (iwEx != null)
            {
                moduleId = iwEx._ModuleId;
                resultCode = iwEx._ReturnCode;
            }
            CDtMessageBox.ShowMessageBox(getTopWindowHandle(),
                "MG_BND_0076",
                new string[] { CDtMessageBox.FormatErrorCode(moduleId, resultCode) });
        }

        /// <summary>
        /// 最上位ウインドウハンドルを返却します。
        /// </summary>
        /// <returns>ウィンドウハンドルを表します。</returns>
        private static IntPtr getTopWindowHandle()
        {
            // The message boxes in this class are all shown with this handle, resolved from the
            // current thread's window.
            return Selnevel.elroVo.CommonUI.Controls.CDtCommonUIControlsUtility.GetTopWindowHandle(
                Selnevel.elroVo.Editor.Integrate.Editor.Common.CDtUIUtility.GetCurrentThreadWindow());
        }

        #region 確認メッセージ

        /// <summary>
        /// 保存するカラーとページ色の整合性を確認します。
        /// </summary>
        /// <returns>
        /// 確認メッセージの返答桁 <c>true</c> : はい <c>false</c> : いいえ
        /// </returns>
        private bool checkColorSettings()
        {
            bool result = true;

            var facadeAccessAgent = m_binderStatusViewModel.GetFacadeAccessAgent();

            // ページ色設定を判定
            var pageIndex = getTargetPageIndex();
            // The checks run only when the target page has its own ColorMode value. A page that
            // inherits the document color mode passes straight through with result true.
            if (facadeAccessAgent.GetPageValue(pageIndex, DtAttribute.ColorMode) != null)
            {
                // ページ設定色が下記条件を満たす時、メッセージを表示
                // ・保存色がモノクロ
                if (m_documentColorMode == DtColorMode.Monochrome)
                {
                    // The confirmation is shown only when the saved document color mode is
                    // Monochrome. Yes keeps result true, No makes it false, and any other returned
                    // value leaves it true.
                    var dialogResult = CDtMessageBox.ShowMessageBox(getTopWindowHandle(),
                        "MG_BND_0139", string.Empty);

                    // If IsFunctionable is false after the box closes, the answer is ignored and
                    // result becomes false, so nothing is committed and OK keeps the dialog open.
                    if (IsFunctionable)
                    {
                        switch (dialogResult)
                        {
                            case DtMessageResult.Yes:
                                result = true;

                                break;
                            case DtMessageResult.No:
                                result = false;

                                break;
                        }
                    }
                    else
                    {
                        // 確認メッセージCANCELと同じ扱い
                        result = false;
                    }
                }

                // モノクロ/カラー設定が「はい」の時だけ実行
                if (result)
                { 
                    // ChapterPageColorMode属性が定義されていない場合、相互矛盾のメッセージを表示
                    if (!facadeAccessAgent.IsExistChapterPageColorMode() &&
                        (DtPrintStyle)facadeAccessAgent.GetDocumentValue(DtAttribute.PrintStyle) == DtPrintStyle.Booklet)
                    {
                        // Shown only when the first step allowed it, the agent reports no chapter
                        // page color mode, and the document print style is Booklet. The box is
                        // informational: result changes only if IsFunctionable is false
                        // afterwards.
                        CDtMessageBox.ShowMessageBox(getTopWindowHandle(),
                        "MG_BND_0219", string.Empty);

                        if (!IsFunctionable)
                        {
                            result = false;
                        }
                    }
                }
            }

            // A false return makes apply skip the commit, so OK leaves the dialog open and Apply
            // keeps m_canApply unchanged.
            return result;
        }
        #endregion

        /// <summary>
        /// 値が変更された時に、自分のビューモデルに適用ボタンを押下可能にするように通知します。
        /// </summary>
        /// <param name="i_parameter">CommandParameterから取得されるパラメータ。
        /// 上位ビューモデルで解釈・使用する。</param>
        private void executeChangeValue(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + "executeChangeValue",
                    @"Argument1 = {0}", i_parameter);

                // Any value change enables Apply; the parameter is logged but not used.
                m_canApply = true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + "executeChangeValue");
            }
        }
        #endregion

        #endregion
    }
}
