/*
 * Exposes the binder page-settings screen's data and commands to a view by passing each one
 * straight through to the PageSettings object held by the shared binder view-model component. The
 * properties return that object's toggles, header, footer and stamp lists, and its saved
 * header/footer list, as the same instances, so this class copies and syncs nothing. Each command
 * is created on first read around a private execute method and a can-execute predicate that only
 * call the matching PageSettings command. On the can-execute side any exception becomes false. On
 * the execute side exceptions reach the caller after the end log entry is written. Both
 * dependencies arrive only through the internal constructor, and every getter dereferences them.
 */
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Component;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using System;
using System.Windows;
using System.Windows.Input;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel
    {
        /// <summary>
        /// バインダ編集モードの「ページ設定」画面に場いてデータコンテキストとなるViewModel。
        /// </summary>
        public class CDtPageSettingsViewModel : CDtViewModelBase
        {
            /// <summary>ログを出力する際のクラス名文字列</summary>
            private const string LOG_CLASS_NAME = "CDtPageSettingsViewModel";

            /// <summary>パフォーマンステスト用ログ種別</summary>
            private const uint LOG_KIND_PERF_TEST = 32768u;

            #region メンバー変数
            /// <summary>バインダ状態情報管理ViewModel</summary>            
            private CDtBinderStatusViewModel m_binderStatusViewModel;

            /// <summary>Binder編集機能全体で使用するViewModelコンポーネント</summary>
            private CDtBinderViewModelComponent m_binderViewModelComponent;

            /// <summary>外部向けData初期化Command</summary>
            private CDtIntegrateRelayCommand m_requestDataInitializationCommand;

            /// <summary>ページ設定チェックボックス押下Command</summary>
            private CDtIntegrateRelayCommand m_checkedChangedPageSettingsCommand;

            /// <summary>ページ設定コンボボックス値変更Command</summary>
            private CDtIntegrateRelayCommand m_selectedChangedPageSettingsCommand;

            /// <summary>部単位ヘッダフッタ詳細ボタンCommand</summary>
            private CDtIntegrateRelayCommand m_settingDatialPageHeaderFooterCommand;

            /// <summary>束単位ヘッダフッタ詳細ボタンCommand</summary>
            private CDtIntegrateRelayCommand m_settingDatialManuscriptHeaderFooterCommand;

            /// <summary>スタンプ詳細ボタンCommand</summary>
            private CDtIntegrateRelayCommand m_settingDetailStampCommand;

            /// <summary>ヘッダフッタユーザ設定値変更Command</summary>
            private CDtIntegrateRelayCommand m_selectedHeaderFooterCustomSettingsCommand;

            /// <summary>ヘッダフッタを登録ボタン押下時Command</summary>
            private CDtIntegrateRelayCommand m_registerHeaderFooterCustomSettingsCommand;

            /// <summary>ヘッダフッタを管理ボタン押下時Command</summary>
            private CDtIntegrateRelayCommand m_manageHeaderFooterCustomSettingsCommand;

            /// <summary>Binderページ設定情報更新Command</summary>
            private ICommand m_updatePageSettingsDataCommand;
            #endregion メンバー変数

            #region プロパティ
            /// <summary>
            /// ヘッダ・フッタ印刷のレイアウトのこの設定値を参照する設定用ViewModel
            /// </summary>
            public CDtToggleButtonControlData PrintPgaeHeaderFooter
            {
                // Read through to PageSettings on every access rather than cached here, so a null
                // component passed to the constructor throws NullReferenceException at the first
                // read of this or any other property.
                get { return m_binderViewModelComponent.PageSettings.PrintPgaeHeaderFooter; }
            }

            /// <summary>
            /// ヘッダPageのHeader選択リスト
            /// </summary>
            public CDtSelectableControlData<CDtHeaderFooterItemData> PrintPgaeHeader
            {
                // The view receives the very selectable-list object PageSettings holds, so a
                // selection made in the view is stored on that object with no copying in this
                // class.
                get { return m_binderViewModelComponent.PageSettings.PrintPgaeHeader; }
            }

            /// <summary>
            /// ヘッダPageのFooter選択リスト
            /// </summary>
            public CDtSelectableControlData<CDtHeaderFooterItemData> PrintPgaeFooter
            {
                // Footer counterpart of the header list above, read from the same PageSettings on
                // each access.
                get { return m_binderViewModelComponent.PageSettings.PrintPgaeFooter; }
            }

            /// <summary>
            /// ヘッダ・フッタ材料面印刷のレイアウトのこの設定値を参照する設定用ViewModel
            /// </summary>
            public CDtToggleButtonControlData ManuscriptPgaeHeaderFooter
            {
                // Second toggle, for the manuscript-level header/footer, mirrors the page-level
                // trio above and goes through the same PageSettings object.
                get { return m_binderViewModelComponent.PageSettings.ManuscriptPgaeHeaderFooter; }
            }

            /// <summary>
            /// 材料面ヘッダ・フッタのHeader選択リスト
            /// </summary>
            public CDtSelectableControlData<CDtHeaderFooterItemData> ManuscriptPgaeHeader
            {
                get { return m_binderViewModelComponent.PageSettings.ManuscriptPgaeHeader; }
            }

            /// <summary>
            /// 材料面ヘッダ・フッタのFooter選択リスト
            /// </summary>
            public CDtSelectableControlData<CDtHeaderFooterItemData> ManuscriptPgaeFooter
            {
                get { return m_binderViewModelComponent.PageSettings.ManuscriptPgaeFooter; }
            }

            /// <summary>
            /// スタンプ一覧を表示する選択リストのレイアウトのこの設定値を参照する設定用ViewModel
            /// </summary>
            public CDtSelectableControlData<CDtStampItemData> StampList
            {
                // Stamp list exposed as held by PageSettings; the stamp management command below
                // comes from a different object than this list.
                get { return m_binderViewModelComponent.PageSettings.StampList; }
            }

            /// <summary>
            /// ヘッダフッタ設定値一覧を表示する選択リストのViewModel
            /// </summary>
            public CDtSelectableControlData<CDtHeaderFooterCustomSettingsItemData>
                    HeaderFooterCustomSettingsItem
            {
                get
                {
                    // The public name HeaderFooterCustomSettingsItem differs from the PageSettings
                    // member it reads, HeaderFooterCustomSettingsList, so renaming either side
                    // needs the other kept in step.
                    return m_binderViewModelComponent.
                        PageSettings.HeaderFooterCustomSettingsList;
                }
            }
            #endregion プロパティ

            #region コマンド
            /// <summary>
            /// Binderページ設定情報Dataの初期化用Command
            /// </summary>
            public ICommand RequestDataInitializationCommand
            {
                get
                {
                    // Created on first read and cached, so every binding to this property gets the
                    // same command instance.
                    if (m_requestDataInitializationCommand == null)
                    {
                        // Built with an execute action and a false flag only, with no predicate
                        // and no status view model. Its action goes to the component's own
                        // RequestDataInitializationCommand, not to PageSettings.
                        m_requestDataInitializationCommand = new CDtIntegrateRelayCommand(new Action<object>(this.requestDataInitializationExecute), false);
                    }

                    return m_requestDataInitializationCommand;
                }
            }

            /// <summary>
            /// ページ設定「ヘッダ」「ページ番号」のチェックボックス押下時のCommand
            /// </summary>            
            public ICommand CheckedChangedPageSettingsCommand
            {
                get
                {
                    if (m_checkedChangedPageSettingsCommand == null)
                    {
                        // The predicate makes the control's enabled state follow
                        // PageSettings.CheckedChangedPageSettingsCommand.CanExecute.
                        // CommonStatusViewModel is read here, so m_binderStatusViewModel must be
                        // non-null when this property is first read.
                        m_checkedChangedPageSettingsCommand = new CDtIntegrateRelayCommand(
                            new Action<object>(this.checkedChangedPageSettingsExecute),
                            new Predicate<object>(this.checkedChangedPageSettingsCanExecute),
                            m_binderStatusViewModel.CommonStatusViewModel);
                    }

                    return m_checkedChangedPageSettingsCommand;
                }
            }

            /// <summary>
            /// ページ設定「ヘッダ」「ページ番号」のコンボボックス値変更時のCommand
            /// </summary>    
            public ICommand SelectedChangedPageSettingsCommand
            {
                get
                {
                    if (m_selectedChangedPageSettingsCommand == null)
                    {
                        // Same shape as the checkbox command but with an extra false argument. It
                        // is the only predicate-based command in this class built that way.
                        m_selectedChangedPageSettingsCommand = new CDtIntegrateRelayCommand(
                            new Action<object>(this.selectedChangedPageSettingsExecute),
                            new Predicate<object>(this.selectedChangedPageSettingsCanExecute),
                            m_binderStatusViewModel.CommonStatusViewModel, false);
                    }

                    return m_selectedChangedPageSettingsCommand;
                }
            }

            /// <summary>
            /// ページ設定「詳細設定」ボタン押下時のCommand
            /// </summary>
            public ICommand SettingDatialPageHeaderFooterCommand
            {
                get
                {
                    if (m_settingDatialPageHeaderFooterCommand == null)
                    {
                        // Page-level header/footer detail button; its predicate and action forward
                        // to PageSettings.SettingDatialPageHeaderFooterCommand, whose member
                        // spelling is kept as it stands.
                        m_settingDatialPageHeaderFooterCommand = new CDtIntegrateRelayCommand(
                            new Action<object>(this.settingDetailPageHeaderFooterExecute),
                            new Predicate<object>(this.settingDetailPageHeaderFooterCanExecute),
                            m_binderStatusViewModel.CommonStatusViewModel);
                    }

                    return m_settingDatialPageHeaderFooterCommand;
                }
            }

            /// <summary>
            /// ページ設定「詳細設定」ボタン押下時のCommand
            /// </summary>
            public ICommand SettingDatialManuscriptHeaderFooterCommand
            {
                get
                {
                    if (m_settingDatialManuscriptHeaderFooterCommand == null)
                    {
                        // Manuscript-level counterpart of the detail button above, forwarding to
                        // PageSettings.SettingDatialManuscriptHeaderFooterCommand.
                        m_settingDatialManuscriptHeaderFooterCommand = new CDtIntegrateRelayCommand(
                            new Action<object>(this.settingDetailManuscriptHeaderFooterExecute),
                            new Predicate<object>(this.settingDetailManuscriptHeaderFooterCanExecute),
                            m_binderStatusViewModel.CommonStatusViewModel);
                    }

                    return m_settingDatialManuscriptHeaderFooterCommand;
                }
            }

            /// <summary>
            /// ページ設定「スタンプ」管理ボタン制御用Command
            /// </summary>
            public ICommand ManagementStampCommand
            {
                // Neither wrapped nor cached here: the binder status view model's command is
                // returned as is, so its enablement and action are decided there and never routed
                // through PageSettings.
                get { return m_binderStatusViewModel.ManagementStampCommand; }
            }

            /// <summary>
            /// ページ設定「スタンプ」詳細ボタン制御用Command
            /// </summary>
            public ICommand SettingDetailStampCommand
            {
                get
                {
                    if (m_settingDetailStampCommand == null)
                    {
                        // Stamp detail button command; its predicate and action forward to
                        // PageSettings.SettingDetailStampCommand.
                        m_settingDetailStampCommand = new CDtIntegrateRelayCommand(
                            new Action<object>(this.settingDetailStampExecute),
                            new Predicate<object>(this.settingDetailStampCanExecute),
                            m_binderStatusViewModel.CommonStatusViewModel);
                    }

                    return m_settingDetailStampCommand;
                }
            }

            /// <summary>
            /// Binderページ設定情報更新用Command
            /// </summary>
            public ICommand UpdatePageSettingsDataCommand
            {
                get
                {
                    if (m_updatePageSettingsDataCommand == null)
                    {
                        // Built from an action alone, with no predicate or status view model
                        // passed. The action it wraps writes only a start and an end log entry.
                        m_updatePageSettingsDataCommand = new CDtIntegrateRelayCommand(
                            new Action<object>(this.updatePageSettingsDataCommandExecute));
                    }

                    return m_updatePageSettingsDataCommand;
                }
            }

            /// <summary>
            /// ユーザ設定値リスト「ヘッダフッタ」選択値変更時のCommand
            /// </summary>    
            public ICommand SelectedChangedHeaderFooterCustomSettingsCommand
            {
                get
                {
                    if (m_selectedHeaderFooterCustomSettingsCommand == null)
                    {
                        // Applying a saved header/footer setting goes through this command; its
                        // action brackets the forwarded call with performance-test log markers.
                        m_selectedHeaderFooterCustomSettingsCommand = new CDtIntegrateRelayCommand(
                            new Action<object>(this.selectedChangedHeaderFooterCustomSettingsExecute),
                            new Predicate<object>(this.selectedChangedHeaderFooterCustomSettingsCanExecute),
                            m_binderStatusViewModel.CommonStatusViewModel);
                    }

                    return m_selectedHeaderFooterCustomSettingsCommand;
                }
            }

            /// <summary>
            /// ページ設定「ヘッダフッタを登録」ボタン押下時のCommand
            /// </summary>    
            public ICommand RegisterHeaderFooterCustomSettingsCommand
            {
                get
                {
                    if (m_registerHeaderFooterCustomSettingsCommand == null)
                    {
                        // Register button command; predicate and action forward to
                        // PageSettings.RegisterHeaderFooterCustomSettingsCommand.
                        m_registerHeaderFooterCustomSettingsCommand = new CDtIntegrateRelayCommand(
                            new Action<object>(this.registerHeaderFooterCustomSettingsExecute),
                            new Predicate<object>(this.registerHeaderFooterCustomSettingsCanExecute),
                            m_binderStatusViewModel.CommonStatusViewModel);
                    }

                    return m_registerHeaderFooterCustomSettingsCommand;
                }
            }

            /// <summary>
            /// ページ設定「ヘッダフッタを管理」ボタン押下時のCommand
            /// </summary>    
            public ICommand ManageHeaderFooterCustomSettingsCommand
            {
                get
                {
                    if (m_manageHeaderFooterCustomSettingsCommand == null)
                    {
                        // Manage button command; predicate and action forward to
                        // PageSettings.ManageHeaderFooterCustomSettingsCommand.
                        m_manageHeaderFooterCustomSettingsCommand = new CDtIntegrateRelayCommand(
                            new Action<object>(this.manageHeaderFooterCustomSettingsExecute),
                            new Predicate<object>(this.manageHeaderFooterCustomSettingsCanExecute),
                            m_binderStatusViewModel.CommonStatusViewModel);
                    }

                    return m_manageHeaderFooterCustomSettingsCommand;
                }
            }
            #endregion コマンド

            /// <summary>
            /// デフォルトコンストラクタ
            /// </summary>
            private CDtPageSettingsViewModel()
            {   // コードは記述しない
            }

            /// <summary>
            /// コンストラクタ
            /// 各インスタンスを初期化し、親ViewModelから渡されたメンバ変数をセットする
            /// </summary>
            /// <param name="i_binderStatusViewModel">バインダ状態情報管理ViewModel</param>
            /// <param name="i_binderViewModelComponent">Binder編集機能全体で使用するViewModelコンポーネント</param>
            internal CDtPageSettingsViewModel(CDtBinderStatusViewModel i_binderStatusViewModel, CDtBinderViewModelComponent i_binderViewModelComponent) : this()
            {
                // The try/finally writes the end-of-function log entry even if an earlier logging
                // call throws.
                try
                {
                    // The start entry records the parameter names as literal strings, while the
                    // information entry below receives the actual argument objects.
                    CDtDefines.Logger.LogFunctionStart("CDtPageSettingsViewModel.CDtPageSettingsViewModel",
                        "Argument1 = {0} : Argument2 = {1}",
                        "i_binderStatusViewModel", "i_binderViewModelComponent");
                    CDtDefines.Logger.LogInformation("CDtPageSettingsViewModel.CDtPageSettingsViewModel" +
                        " : Argument1 = {0} : Argument2 = {1}",
                        i_binderStatusViewModel, i_binderViewModelComponent);   // ログ出力

                    // メンバ変数を初期化する
                    m_binderStatusViewModel = i_binderStatusViewModel;
                    // Both references are stored without null checks. A null argument only shows
                    // up later, as a NullReferenceException in the first property or command
                    // getter that dereferences it.
                    m_binderViewModelComponent = i_binderViewModelComponent;
                }
                finally 
                {
                    CDtDefines.Logger.LogFunctionEnd("CDtPageSettingsViewModel.CDtPageSettingsViewModel");
                }
            }

            /// <summary>
            /// 本オブジェクトの文字列表現を返す
            /// </summary>
            /// <returns>本オブジェクトの文字列表現</returns>
            public override string ToString()
            {
                // Formats with the current culture and prefixes the base representation, so a base
                // result of "X" becomes "base : X".
                return string.Format(System.Globalization.CultureInfo.CurrentCulture, "base : {0}", base.ToString());
            }

            /// <summary>
            /// Binderページ設定情報更新処理
            /// </summary>
            /// <param name="i_parameter">OnMessageIDパラメータ</param>
            private void updatePageSettingsDataCommandExecute(object i_parameter)
            {
                // i_parameter is used only as the logged argument. No state is read or changed
                // between the start and end entries.
                try
                {
                    CDtDefines.Logger.LogLocalFunctionStart("CDtPageSettingsViewModel.updatePageSettingsDataCommandExecute",
                        "Argument1 = {0}", i_parameter);
                }
                finally 
                {
                    CDtDefines.Logger.LogLocalFunctionEnd("CDtPageSettingsViewModel.updatePageSettingsDataCommandExecute");
                }
            }

            /// <summary>
            /// ページ設定情報の初期化処理
            /// </summary>
            /// <param name="i_paramter">パラメータ</param>
            private void requestDataInitializationExecute(object i_paramter)
            {
                // Delegates to the component's RequestDataInitializationCommand, not to
                // PageSettings. There is no catch, so an exception from that command reaches the
                // caller once the finally has logged the end.
                try
                {
                    CDtDefines.Logger.LogLocalFunctionStart("CDtPageSettingsViewModel.requestDataInitializationExectute",
                        "Argument1 = {0}", i_paramter);

                    // 初期化要求を開始する
                    m_binderViewModelComponent.RequestDataInitializationCommand.Execute(i_paramter);
                }
                finally 
                {
                    CDtDefines.Logger.LogLocalFunctionEnd("CDtPageSettingsViewModel.requestDataInitializationExectute");
                }
            }

            /// <summary>
            /// ページ設定情報変更のチェックボックスチェック変更処理
            /// </summary>              
            /// <param name="i_parameter">パラメータ</param>
            private void checkedChangedPageSettingsExecute(object i_parameter)
            {
                // Exceptions from the forwarded PageSettings command are not caught here. The
                // finally only makes sure the end log entry is written, unlike the matching
                // can-execute method, which swallows them.
                try
                {
                    CDtDefines.Logger.LogLocalFunctionStart("CDtPageSettingsViewModel.checkedChangedPageSettingsExecute",
                        "Argument1 = {0}", i_parameter);

                    // チェックボックスチェック変更処理を実行する
                    m_binderViewModelComponent.PageSettings.CheckedChangedPageSettingsCommand.Execute(
                        i_parameter);
                }
                finally 
                {
                    CDtDefines.Logger.LogLocalFunctionEnd("CDtPageSettingsViewModel.checkedChangedPageSettingsExecute");
                }
            }

            /// <summary>
            /// ページ設定情報変更のチェックボックスチェック変更実行可能判定
            /// </summary>
            /// <param name="i_parameter">パラメータ</param>
            /// <returns>判定結果</returns>
            private bool checkedChangedPageSettingsCanExecute(object i_parameter)
            {
                // Defaults to false, and the catch also yields false.
                bool returnvalue = false; // 戻り値

                // Anything that throws while querying is treated as "cannot execute" instead of
                // escaping into the command's enablement query. This covers a null component, a
                // null PageSettings or a throwing predicate.
                try
                {
                    // ページ設定情報変更のチェックボックスチェック変更の実行可能判定
                    returnvalue = m_binderViewModelComponent.PageSettings.
                        CheckedChangedPageSettingsCommand.CanExecute(i_parameter);
                }
                catch (Exception)
                {   // 例外発生時は実行不可とする
                    // Disables the bound control rather than rethrowing; nothing is logged for the
                    // exception.
                    returnvalue = false;
                }

                // Holds whatever PageSettings answered, or false if the query threw.
                return returnvalue;
            }

            /// <summary>
            /// ページ設定情報更新のコンボボックスコンボボックス値変更処理
            /// </summary>              
            /// <param name="i_parameter">パラメータ</param>
            private void selectedChangedPageSettingsExecute(object i_parameter)
            {
                // Same forwarding pattern as the checkbox action, aimed at
                // PageSettings.SelectedChangedPageSettingsCommand; exceptions reach the caller.
                try
                {
                    CDtDefines.Logger.LogLocalFunctionStart("CDtPageSettingsViewModel.selectedChangedPageSettingsExecute",
                        "Argument1 = {0}", i_parameter);

                    // システム設定情報変更のコンボボックス値変更処理を実行する
                    m_binderViewModelComponent.PageSettings.
                        SelectedChangedPageSettingsCommand.Execute(i_parameter);
                }
                finally 
                {
                    CDtDefines.Logger.LogLocalFunctionEnd("CDtPageSettingsViewModel.selectedChangedPageSettingsExecute");
                }
            }

            /// <summary>
            /// ページ設定情報更新のコンボボックスコンボボックス値変更の実行可能判定
            /// </summary>
            /// <param name="i_parameter">パラメータ</param>
            /// <returns>判定結果</returns>
            private bool selectedChangedPageSettingsCanExecute(object i_parameter)
            {
                // Mirrors the checkbox can-execute: the PageSettings answer is passed back, and
                // any exception becomes false.
                bool returnvalue = false; // 戻り値

                try
                {
                    // システム設定情報変更のコンボボックス値変更の実行可能判定
                    returnvalue = m_binderViewModelComponent.PageSettings.
                        SelectedChangedPageSettingsCommand.CanExecute(i_parameter);
                }
                catch (Exception)
                {   // 例外発生時は実行不可とする
                    returnvalue = false;
                }

                return returnvalue;
            }

            /// <summary>
            /// ページ設定情報更新の部単位ヘッダ・フッター詳細ボタン押下処理
            /// </summary>              
            /// <param name="i_parameter">パラメータ</param>
            private void settingDetailPageHeaderFooterExecute(object i_parameter)
            {
                // Forwards the page-level detail button press to PageSettings; the finally pairs
                // the end entry with the start entry logged below.
                try
                {
                    CDtDefines.Logger.LogLocalFunctionStart("CDtPageSettingsViewModel.settingDetailPageHeaderFooterExecute",
                        "Argument1 = {0}", i_parameter);

                    // ページ設定画面部単位ヘッダフッタ設定ボタン押下処理を実行する
                    m_binderViewModelComponent.PageSettings.
                        SettingDatialPageHeaderFooterCommand.Execute(i_parameter);
                }
                finally 
                {
                    CDtDefines.Logger.LogLocalFunctionEnd("CDtPageSettingsViewModel.settingDetailPageHeaderFooterExecute");
                }
            }

            /// <summary>
            /// ページ設定情報更新の部単位ヘッダ・フッター詳細ボタン押下可能判定
            /// </summary>
            /// <param name="i_parameter">パラメータ</param>
            /// <returns>判定結果</returns>
            private bool settingDetailPageHeaderFooterCanExecute(object i_parameter)
            {
                // Returns the PageSettings answer for the page-level detail button, or false if
                // querying it throws.
                bool returnvalue = false; // 戻り値

                try
                {
                    // ページ設定画面部単位ヘッダフッタ設定ボタン押下処理の実行可能判定
                    returnvalue = m_binderViewModelComponent.PageSettings.
                        SettingDatialPageHeaderFooterCommand.CanExecute(i_parameter);
                }
                catch (Exception)
                {   // 例外発生時は実行不可とする
                    returnvalue = false;
                }

                return returnvalue;
            }

            /// <summary>
            /// ページ設定情報更新の束単位ヘッダ・フッタ－詳細ボタン押下時処理
            /// </summary>              
            /// <param name="i_parameter">パラメータ</param>
            private void settingDetailManuscriptHeaderFooterExecute(object i_parameter)
            {
                // Manuscript-level detail press, forwarded the same way; exceptions from
                // PageSettings propagate.
                try
                {
                    CDtDefines.Logger.LogLocalFunctionStart("CDtPageSettingsViewModel.settingDetailManuscriptHeaderFooterExecute",
                        "Argument1 = {0}", i_parameter);

                    // ページ設定画面束単位ヘッダフッタ設定ボタン押下処理を実行する
                    m_binderViewModelComponent.PageSettings.
                        SettingDatialManuscriptHeaderFooterCommand.Execute(i_parameter);
                }
                finally 
                {
                    CDtDefines.Logger.LogLocalFunctionEnd("CDtPageSettingsViewModel.settingDetailManuscriptHeaderFooterExecute");
                }
            }

            /// <summary>
            /// ページ設定情報更新の束単位ヘッダ・フッタ－詳細ボタン押下可能判定
            /// </summary>
            /// <param name="i_parameter">パラメータ</param>
            /// <returns>判定結果</returns>
            private bool settingDetailManuscriptHeaderFooterCanExecute(object i_parameter)
            {
                // Manuscript-level detail can-execute; a thrown exception yields false.
                bool returnvalue = false; // 戻り値

                try
                {
                    // ページ設定画面束単位ヘッダーフッター設定ボタン押下処理の実行可能判定
                    returnvalue = m_binderViewModelComponent.PageSettings.
                        SettingDatialManuscriptHeaderFooterCommand.CanExecute(i_parameter);
                }
                catch (Exception)
                {   // 例外発生時は実行不可とする
                    returnvalue = false;
                }

                return returnvalue;
            }

            /// <summary>
            /// ページ設定情報更新の部単位スタンプ詳細のボタン押下処理
            /// </summary>              
            /// <param name="i_parameter">パラメータ</param>
            private void settingDetailStampExecute(object i_parameter)
            {
                // Stamp detail press forwarded to PageSettings.SettingDetailStampCommand; only
                // logging surrounds the call.
                try
                {
                    CDtDefines.Logger.LogLocalFunctionStart("CDtPageSettingsViewModel.settingDetailStampExecute",
                        "Argument1 = {0}", i_parameter);

                    // ページ設定画面部単位スタンプボタン押下処理を実行する
                    m_binderViewModelComponent.PageSettings.
                        SettingDetailStampCommand.Execute(i_parameter);
                }
                finally 
                {
                    CDtDefines.Logger.LogLocalFunctionEnd("CDtPageSettingsViewModel.settingDetailStampExecute");
                }
            }

            /// <summary>
            /// ページ設定情報更新の部単位スタンプ詳細ボタン押下可能判定
            /// </summary>
            /// <param name="i_parameter">パラメータ</param>
            /// <returns>判定結果</returns>
            private bool settingDetailStampCanExecute(object i_parameter)
            {
                // Stamp detail can-execute passes the PageSettings answer back and treats any
                // exception as false.
                bool returnvalue = false; // 戻り値

                try
                {
                    // ページ設定画面部単位スタンプボタン押下処理の実行可能判定
                    returnvalue = m_binderViewModelComponent.PageSettings.
                        SettingDetailStampCommand.CanExecute(i_parameter);
                }
                catch (Exception)
                {   // 例外発生時は実行不可とする
                    returnvalue = false;
                }

                return returnvalue;
            }

            /// <summary>
            /// ユーザ設定値リストの変更処理
            /// </summary>
            /// <param name="i_parameter">パラメータ</param>
            private void selectedChangedHeaderFooterCustomSettingsExecute(object i_parameter)
            {
                // The start marker is written before the forwarded call and the end marker after
                // it, both inside the try. If the call throws, no end marker is written, though
                // the finally still logs the function end.
                try
                {
                    // The method name for the log goes through CIwLogger.GetMethodName here rather
                    // than being written inline as in the earlier methods.
                    CDtDefines.Logger.LogLocalFunctionStart("CDtPageSettingsViewModel."+
                        CIwLogger.GetMethodName("selectedChangedHeaderFooterCustomSettingsExecute"),
                        "Argument1 = {0}", i_parameter);

                    // キー： UC-30-40-38_FavoriteHfApply
                    // 種類： ログ
                    // 補足： パフォーマンステストにてログに残す
                    CDtDefines.Logger.LogComment(LOG_KIND_PERF_TEST,
                        "PERFTEST_START: UC-30-40-38_FavoriteHfApply");

                    // ユーザ設定値リストの選択を実行
                    m_binderViewModelComponent.PageSettings.
                        SelectedChangedHeaderFooterCustomSettingsCommand.Execute(i_parameter);

                    // キー： UC-30-40-38_FavoriteHfApply
                    CDtDefines.Logger.LogComment(LOG_KIND_PERF_TEST,
                        "PERFTEST_END: UC-30-40-38_FavoriteHfApply");
                }
                finally 
                {
                    // Built the same way as the start entry so the two log names match.
                    CDtDefines.Logger.LogLocalFunctionEnd("CDtPageSettingsViewModel."+
                        CIwLogger.GetMethodName("selectedChangedHeaderFooterCustomSettingsExecute"));
                }
            }

            /// <summary>
            /// ユーザ設定値リスト変更実行可能判定
            /// </summary>
            /// <param name="i_parameter">パラメータ</param>
            /// <returns>判定結果</returns>
            private bool selectedChangedHeaderFooterCustomSettingsCanExecute(object i_parameter)
            {
                // Saved-setting selection can-execute; any exception from PageSettings yields
                // false.
                bool returnvalue = false; // 戻り値

                try
                {
                    // ユーザ設定値リストの選択の実行可能判定
                    returnvalue = m_binderViewModelComponent.PageSettings.
                        SelectedChangedHeaderFooterCustomSettingsCommand.CanExecute(i_parameter);
                }
                catch (Exception)
                {   // 例外発生時は実行不可とする
                    returnvalue = false;
                }

                return returnvalue;
            }

            /// <summary>
            /// ユーザ設定値リストの変更要求を実行
            /// </summary>
            /// <param name="i_parameter">パラメータ</param>
            private void registerHeaderFooterCustomSettingsExecute(object i_parameter)
            {
                // Register press forwarded to PageSettings; exceptions propagate after the end
                // entry is logged.
                try
                {
                    CDtDefines.Logger.LogLocalFunctionStart("CDtPageSettingsViewModel."+
                        CIwLogger.GetMethodName("registerHeaderFooterCustomSettingsExecute"),
                        "Argument1 = {0}", i_parameter);

                    // ユーザ設定値リストの変更要求を実行
                    m_binderViewModelComponent.PageSettings.
                        RegisterHeaderFooterCustomSettingsCommand.Execute(i_parameter);
                }
                finally 
                {
                    CDtDefines.Logger.LogLocalFunctionEnd("CDtPageSettingsViewModel."+
                        CIwLogger.GetMethodName("registerHeaderFooterCustomSettingsExecute"));
                }
            }

            /// <summary>
            /// ユーザ設定値リストの変更要求可能判定
            /// </summary>
            /// <param name="i_parameter">パラメータ</param>
            /// <returns>判定結果</returns>
            private bool registerHeaderFooterCustomSettingsCanExecute(object i_parameter)
            {
                // Register can-execute passes the PageSettings answer back, or false on any
                // exception.
                bool returnvalue = false; // 戻り値

                try
                {
                    // ユーザ設定値リストの変更要求可能判定を実行
                    returnvalue = m_binderViewModelComponent.PageSettings.
                        RegisterHeaderFooterCustomSettingsCommand.CanExecute(i_parameter);
                }
                catch (Exception)
                {   // 例外発生時は実行不可とする
                    returnvalue = false;
                }

                return returnvalue;
            }

            /// <summary>
            /// ヘッダー・フッター表示、編集の開始通知処理開始
            /// </summary>
            /// <param name="i_parameter">パラメータ</param>
            private void manageHeaderFooterCustomSettingsExecute(object i_parameter)
            {
                // Manage press forwarded to PageSettings.ManageHeaderFooterCustomSettingsCommand;
                // only logging surrounds it.
                try
                {
                    CDtDefines.Logger.LogLocalFunctionStart("CDtPageSettingsViewModel."+
                        CIwLogger.GetMethodName("manageHeaderFooterCustomSettingsExecute"),
                        "Argument1 = {0}", i_parameter);

                    // ヘッダー・フッター表示、編集の開始通知処理開始
                    m_binderViewModelComponent.PageSettings.
                        ManageHeaderFooterCustomSettingsCommand.Execute(i_parameter);
                }
                finally 
                {
                    CDtDefines.Logger.LogLocalFunctionEnd("CDtPageSettingsViewModel."+
                        CIwLogger.GetMethodName("manageHeaderFooterCustomSettingsExecute"));
                }
            }

            /// <summary>
            /// ヘッダー・フッター管理の実行可能判定
            /// </summary>
            /// <param name="i_parameter">パラメータ</param>
            /// <returns>判定結果</returns>
            private bool manageHeaderFooterCustomSettingsCanExecute(object i_parameter)
            {
                // Manage can-execute, with the same exception-to-false rule as the other
                // predicates in this class.
                bool returnvalue = false; // 戻り値

                try
                {
                    // ヘッダー・フッター管理の実行可能判定を実行
                    returnvalue = m_binderViewModelComponent.PageSettings.
                        ManageHeaderFooterCustomSettingsCommand.CanExecute(i_parameter);
                }
                catch (Exception)
                {   // 例外発生時は実行不可とする
                    returnvalue = false;
                }

                // Holds the PageSettings answer, or false if the query threw.
                return returnvalue;
            }
        }
    }
