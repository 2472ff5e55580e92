/*
 * Exposes the binding print settings to a WPF view by relaying to the PrintSettings object held by
 * a CDtBinderViewModelComponent. Each data and Visibility property is a read-only getter that
 * reads PrintSettings on every access. Each command is a CDtIntegrateRelayCommand built on first
 * read, and its private Execute and CanExecute delegates call the matching command on
 * PrintSettings. The constructor subscribes to PrintSettings.PropertyChanged and re-raises each
 * change under the same property name, so bindings to this class refresh when the underlying
 * settings change. The component must be supplied before any member is read, because every member
 * dereferences it.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.ComponentModel;
using System.Globalization;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Component;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using IntegrateCommands = Selnevel.elroVo.Editor.Integrate.Editor.Common;


namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel
{
    /******************************************************************************/
    /*! 
    @brief   ・綴じ設定のViewModel
    */
    /******************************************************************************/
    public class CDtPrintSettingsViewModel : CDtViewModelBase
    {
        private const string LOG_CLASS_NAME = "CDtPrintSettingsViewModel";
        /// <summary>
        /// Source of every setting, visibility value and inner command. The private constructor
        /// leaves it null, and the internal constructor assigns it right after chaining to it.
        /// Nothing in this class reassigns it later, so all getters and forwarders read through the
        /// same component at call time.
        /// </summary>
        private CDtBinderViewModelComponent m_binderViewModelComponent;
        #region // インスタンス変数 //

        #region // ICommand系 //

        /// <summary>
        /// Backing fields for the command properties. Each stays null until its getter first runs,
        /// then holds the single instance that getter returns on every later read.
        /// </summary>
        IntegrateCommands.CDtIntegrateRelayCommand _requestDataInitializationCommand;
        IntegrateCommands.CDtIntegrateRelayCommand _changedPrintSettingsCommand;
        IntegrateCommands.CDtIntegrateRelayCommand _changedCheckBoxPrintSettingsCommand;
        IntegrateCommands.CDtIntegrateRelayCommand _checkedChangedSettingsCommand;
        IntegrateCommands.CDtIntegrateRelayCommand _spinBoxValueChangedCommand;
        IntegrateCommands.CDtIntegrateRelayCommand _settingDetailBindingLocationCommand;
        IntegrateCommands.CDtIntegrateRelayCommand _settingDetailBookletCommand;
        IntegrateCommands.CDtIntegrateRelayCommand _settingDetailPaperSourceCommand;
        IntegrateCommands.CDtIntegrateRelayCommand _settingOutputOptionCommand;
        IntegrateCommands.CDtIntegrateRelayCommand _firstPageLastPageCommand;
        IntegrateCommands.CDtIntegrateRelayCommand _printAreaSettingCommand;

        #endregion

        #endregion

        #region // プロパティ //

        /// <summary>
        /// 初期化完了状態
        /// </summary>
        public bool InitializeCompleted
        {
            get
            {
                // Read straight from PrintSettings on every access and not cached here. The view
                // learns of a change only when PrintSettings raises PropertyChanged named
                // InitializeCompleted, which printSettingsElementPropertyChangedEventHandler
                // re-raises from this object.
                return m_binderViewModelComponent.PrintSettings.InitializeCompleted;
            }
        }

        /// <summary>
        /// 現在選択中のプレビュー印刷(綴じ設定):用紙サイズ
        /// </summary>
        public CDtPrintSettingsBasicItemsControlData PaperSize
        {
            get
            {
                // This class offers no setter for this or any other setting property. Any change
                // must happen on the PrintSettings side and reach the view through the re-raised
                // PropertyChanged under the name PaperSize.
                return m_binderViewModelComponent.PrintSettings.PaperSize;
            }
        }
        /// <summary>
        /// 現在選択中のプレビュー印刷(綴じ設定):用紙向き
        /// </summary>
        public CDtPrintSettingsBasicItemsControlData PaperOrient
        {
            get
            {
                return m_binderViewModelComponent.PrintSettings.PaperOrient;
            }
        }
        /// <summary>
        /// 現在選択中のプレビュー印刷(綴じ設定):ページレイアウト
        /// </summary>
        public CDtPrintSettingsBasicItemsControlData PageLayout
        {
            get
            {
                return m_binderViewModelComponent.PrintSettings.PageLayout;
            }
        }
        /// <summary>
        /// 現在選択中のプレビュー印刷(綴じ設定):ページレイアウト順番
        /// </summary>
        public CDtPrintSettingsBasicItemsControlData PageLayoutOrder
        {
            get
            {
                return m_binderViewModelComponent.PrintSettings.PageLayoutOrder;
            }
        }
        /// <summary>
        /// 現在選択中のプレビュー印刷(綴じ設定):章末指定
        /// </summary>
        public CDtPrintSettingsBasicItemsControlData ChapterEnd
        {
            get
            {
                return m_binderViewModelComponent.PrintSettings.ChapterEnd;
            }
        }
        /// <summary>
        /// 現在選択中のプレビュー印刷(綴じ設定):印刷モード
        /// </summary>
        public CDtToggleButtonControlData PrintMode
        {
            get
            {
                // PrintMode uses the toggle type CDtToggleButtonControlData rather than the items
                // type. OutputOffset, OutputRotate, FrontCover, BackCover, TabPaper,
                // InsertedSheet, SecurityPrint, PreviewWithColorMode and ScaleAccordingPrintArea
                // use the same toggle type.
                return m_binderViewModelComponent.PrintSettings.PrintMode;
            }
        }
        /// <summary>
        /// 現在選択中のプレビュー印刷(綴じ設定):カラーモード
        /// </summary>
        public CDtPrintSettingsBasicItemsControlData ColorMode
        {
            get {
                // Like each getter in this region, this holds no state of its own. Two reads may
                // return different values if PrintSettings changed in between.
                return m_binderViewModelComponent.PrintSettings.ColorMode;
            }
        }
        /// <summary>
        /// 現在選択中のプレビュー印刷(綴じ設定):2色カラーモード設定
        /// </summary>
        public CDtPrintSettingsBasicItemsControlData TwoToneColorCombinations
        {
            get {
                return m_binderViewModelComponent.PrintSettings.TwoToneColorCombinations;
            }
        }

        /// <summary>
        /// 現在選択中のプレビュー印刷(綴じ設定):仕上げ
        /// </summary>
        public CDtPrintSettingsBasicItemsControlData PrintStyle
        {
            get {
                return m_binderViewModelComponent.PrintSettings.PrintStyle;
            }
        }
        /// <summary>
        /// 現在選択中のプレビュー印刷(綴じ設定):製本綴じ位置
        /// </summary>
        public CDtPrintSettingsBasicItemsControlData BindingLocation
        {
            get
            {
                return m_binderViewModelComponent.PrintSettings.BindingLocation;
            }
        }
        /// <summary>
        /// 現在選択中のプレビュー印刷(綴じ設定):中とじ綴じ
        /// </summary>
        public CDtPrintSettingsBasicItemsControlData Staple
        {
            get
            {
                return m_binderViewModelComponent.PrintSettings.Staple;
            }
        }
        /// <summary>
        /// 現在選択中のプレビュー印刷(綴じ設定):中綴じポジション
        /// </summary>
        public CDtPrintSettingsBasicItemsControlData StaplePosition
        {
            get
            {
                return m_binderViewModelComponent.PrintSettings.StaplePosition;
            }
        }
        /// <summary>
        /// 現在選択中のプレビュー印刷(綴じ設定):折り
        /// </summary>
        public CDtPrintSettingsBasicItemsControlData Fold
        {
            get
            {
                return m_binderViewModelComponent.PrintSettings.Fold;
            }
        }
        /// <summary>
        /// 現在選択中のプレビュー印刷(綴じ設定):折りパターン
        /// </summary>
        public CDtPrintSettingsBasicItemsControlData FoldPattern
        {
            get
            {
                return m_binderViewModelComponent.PrintSettings.FoldPattern;
            }
        }

        /// <summary>
        /// 現在選択中のプレビュー印刷(綴じ設定):出力形式
        /// </summary>
        public CDtPrintSettingsBasicItemsControlData OutputMethod
        {
            get
            {
                return m_binderViewModelComponent.PrintSettings.OutputMethod;
            }
        }
        /// <summary>
        /// 現在選択中のプレビュー印刷(綴じ設定):オフセット用紙 部数
        /// </summary>
        public CDtPrintSettingsCopiesData NumberOfCopiesForOffset
        {
            get
            {
                // This is the only property here of type CDtPrintSettingsCopiesData. All other
                // settings are either the items type or the toggle type.
                return m_binderViewModelComponent.PrintSettings.NumberOfCopiesForOffset;
            }
        }
        /// <summary>
        /// 現在選択中のプレビュー印刷(綴じ設定):孔あけ
        /// </summary>
        public CDtPrintSettingsBasicItemsControlData HolePunch
        {
            get
            {
                return m_binderViewModelComponent.PrintSettings.HolePunch;
            }
        }
        /// <summary>
        /// 現在選択中のプレビュー印刷(綴じ設定):オフセット
        /// </summary>
        public CDtToggleButtonControlData OutputOffset
        {
            get
            {
                return m_binderViewModelComponent.PrintSettings.OutputOffset;
            }
        }
        /// <summary>
        /// 現在選択中のプレビュー印刷(綴じ設定):シート回転
        /// </summary>
        public CDtToggleButtonControlData OutputRotate
        {
            get
            {
                return m_binderViewModelComponent.PrintSettings.OutputRotate;
            }
        }
        /// <summary>
        /// 現在選択中のプレビュー印刷(綴じ設定):給紙トレイ
        /// </summary>
        public CDtPrintSettingsBasicItemsControlData PaperSource
        {
            get
            {
                return m_binderViewModelComponent.PrintSettings.PaperSource;
            }
        }
        /// <summary>
        /// 現在選択中のプレビュー印刷(綴じ設定):表紙挿入
        /// </summary>
        public CDtToggleButtonControlData FrontCover
        {
            get
            {
                return m_binderViewModelComponent.PrintSettings.FrontCover;
            }
        }
        /// <summary>
        /// 現在選択中のプレビュー印刷(綴じ設定):裏表紙挿入
        /// </summary>
        public CDtToggleButtonControlData BackCover
        {
            get
            {
                return m_binderViewModelComponent.PrintSettings.BackCover;
            }
        }
        /// <summary>
        /// 現在選択中のプレビュー印刷(綴じ設定):タブ用紙挿入
        /// </summary>
        public CDtToggleButtonControlData TabPaper
        {
            get
            {
                return m_binderViewModelComponent.PrintSettings.TabPaper;
            }
        }
        /// <summary>
        /// 現在選択中のプレビュー印刷(綴じ設定):差し込みシート挿入
        /// </summary>
        public CDtToggleButtonControlData InsertedSheet
        {
            get
            {
                return m_binderViewModelComponent.PrintSettings.InsertedSheet;
            }
        }
        /// <summary>
        /// 現在選択中のプレビュー印刷(綴じ設定):開き方向
        /// </summary>
        public CDtPrintSettingsBasicItemsControlData BookOpening
        {
            get
            {
                return m_binderViewModelComponent.PrintSettings.BookOpening;
            }
        }
        /// <summary>
        /// 現在選択中のプレビュー印刷(綴じ設定):冊子の種類
        /// </summary>
        public CDtPrintSettingsBasicItemsControlData BookletType
        {
            get
            {
                return m_binderViewModelComponent.PrintSettings.BookletType;
            }
        }
        /// <summary>
        /// 現在選択中のプレビュー印刷(綴じ設定):くずし印刷
        /// </summary>
        public CDtToggleButtonControlData SecurityPrint
        {
            get
            {
                return m_binderViewModelComponent.PrintSettings.SecurityPrint;
            }
        }

        /// <summary>
        /// 製本プレビューの色モード情報表示有無情報
        /// </summary>
        public CDtToggleButtonControlData PreviewWithColorMode
        {
            get
            {
                // Relayed like the other toggles. Its refresh depends on PrintSettings raising the
                // name PreviewWithColorMode, because the handler re-raises names unchanged.
                return m_binderViewModelComponent.PrintSettings.PreviewWithColorMode;
            }
        }

        /// <summary>
        /// 現在選択中のプレビュー印刷(綴じ設定):罫線
        /// </summary>
        public CDtPrintSettingsBasicItemsControlData Borderline
        {
            get
            {
                return m_binderViewModelComponent.PrintSettings.Borderline;
            }
        }

        /// <summary>
        /// 現在選択中のプレビュー印刷(綴じ設定):印刷領域に合わせて縮小
        /// </summary>
        public CDtToggleButtonControlData ScaleAccordingPrintArea
        {
            get
            {
                return m_binderViewModelComponent.PrintSettings.ScaleAccordingPrintArea;
            }
        }

        /// <summary>
        /// 「中とじ / 製本綴じ位置」
        /// 「印刷領域に合わせて縮小」
        /// 表示制御
        /// </summary>
        public Visibility BindingMarginSettingsVisibility
        {
            get
            {
                // The visibility is decided inside PrintSettings, and this getter only relays it.
                // A section shows or hides only after PrintSettings raises PropertyChanged named
                // BindingMarginSettingsVisibility.
                return m_binderViewModelComponent.PrintSettings.BindingMarginSettingsVisibility;
            }
        }

        /// <summary>
        /// 「折り方」表示制御
        /// </summary>
        public Visibility BookletDetailSettingsVisibility
        {
            get
            {
                return m_binderViewModelComponent.PrintSettings.BookletDetailSettingsVisibility;
            }
        }

        /// <summary>
        /// 「出力方法」表示制御
        /// </summary>
        public Visibility OutputSettingsVisibility
        {
            get
            {
                // Relayed unchanged. Whatever Visibility value PrintSettings holds, including
                // Collapsed or Hidden, is what the view receives.
                return m_binderViewModelComponent.PrintSettings.OutputSettingsVisibility;
            }
        }

        /// <summary>
        /// 「装飾設定」表示制御
        /// </summary>
        public Visibility DecorationSettingsVisibility
        {
            get
            {
                return m_binderViewModelComponent.PrintSettings.DecorationSettingsVisibility;
            }
        }

        /// <summary>
        /// 「印刷領域設定」表示制御
        /// </summary>
        public Visibility PrintAreaSettingVisibility
        {
            get
            {
                return m_binderViewModelComponent.PrintSettings.PrintAreaSettingVisibility;
            }
        }

        /// <summary>
        /// 「表紙・表紙改ページ設定」表示制御
        /// </summary>
        public Visibility FirstPageLastPageSettingsVisibility
        {
            get
            {
                // Last of the relayed Visibility values. Adding a new section means adding a
                // getter here with exactly the name PrintSettings raises, or the re-raised
                // notification will match no property on this class.
                return m_binderViewModelComponent.PrintSettings.FirstPageLastPageSettingsVisibility;
            }
        }

        #endregion

        #region // Commandプロパティ //

        /// <summary>
        /// 印刷準備開始コマンド
        /// </summary>
        public ICommand RequestDataInitializationCommand
        {
            get
            {
                // Built on first read and then cached. Unlike the other commands it gets no
                // CanExecute delegate and no status view model; only the execute method and a
                // false flag are passed to CDtIntegrateRelayCommand.
                if (null == _requestDataInitializationCommand)
                {
                    _requestDataInitializationCommand = new IntegrateCommands.CDtIntegrateRelayCommand(requestDataInitializationCommandExecute,false);
                }
                return _requestDataInitializationCommand;
            }
        }

        /// <summary>
        /// 綴じ設定の値変更時のコマンド for ComboBox[AvalonDock ReferenceControl->BinderSetting->BindSetting]. Plugin Command
        /// </summary>
        public ICommand SelectedChangedPrintSettingsCommand
        {
            get
            {
                if (null == _changedPrintSettingsCommand)
                {
                    // The status view model is read from the component only at this first access.
                    // The cached command keeps that object and does not re-read
                    // BinderStatusViewModel afterwards. The trailing false is passed as it stands,
                    // while most of the other commands omit that argument.
                    _changedPrintSettingsCommand = new IntegrateCommands.CDtIntegrateRelayCommand(selectedChangedPrintSettingsExecute, selectedChangedPrintSettingsCanExecute, m_binderViewModelComponent.BinderStatusViewModel.CommonStatusViewModel,false);
                }
                return _changedPrintSettingsCommand;
            }
        }

        /// <summary>
        /// 綴じ設定の値変更時のコマンド for CheckBox[AvalonDock ReferenceControl->BinderSetting->BindSetting]. Plugin Command
        /// </summary>
        public ICommand CheckedChangedPrintSettingsCommand
        {
            get
            {
                if (null == _changedCheckBoxPrintSettingsCommand)
                {
                    // Same lazy pattern as the ComboBox command, but without the trailing false
                    // argument. It is paired with the CheckBox forwarders that call
                    // PrintSettings.CheckedChangedPrintSettingsCommand.
                    _changedCheckBoxPrintSettingsCommand = new IntegrateCommands.CDtIntegrateRelayCommand(checkedChangedPrintSettingsExecute, checkedChangedPrintSettingsCanExecute, m_binderViewModelComponent.BinderStatusViewModel.CommonStatusViewModel);
                }
                return _changedCheckBoxPrintSettingsCommand;
            }
        }

        /// <summary>
        /// 綴じ設定の値変更時のコマンド. CheckBox変更時. No Plugin Command.
        /// </summary>
        public ICommand CheckedChangedSettingsCommand
        {
            get
            {
                if (null == _checkedChangedSettingsCommand)
                {
                    // Forwards to PrintSettings.CheckedChangedSettingsCommand, which is a separate
                    // inner command from CheckedChangedPrintSettingsCommand. The view chooses
                    // which of the two a check box binds to.
                    _checkedChangedSettingsCommand = new IntegrateCommands.CDtIntegrateRelayCommand(checkedChangedSettingsExecute, checkedChangedSettingsCanExecute, m_binderViewModelComponent.BinderStatusViewModel.CommonStatusViewModel);
                }
                return _checkedChangedSettingsCommand;
            }
        }

        /// <summary>
        /// 綴じ設定の値変更時のコマンド for SpinBox[AvalonDock ReferenceControl->BinderSetting->BindSetting]. Plugin Command
        /// </summary>
        public ICommand SpinBoxValueChangedCommand
        {
            get
            {
                if (null == _spinBoxValueChangedCommand)
                {
                    // Wraps PrintSettings.SpinBoxValueChangedCommand. The spin box's parameter
                    // reaches that inner command untouched, because the forwarders pass it through
                    // without conversion.
                    _spinBoxValueChangedCommand = new IntegrateCommands.CDtIntegrateRelayCommand(spinBoxValueChangedExecute, spinBoxValueChangedCanExecute, m_binderViewModelComponent.BinderStatusViewModel.CommonStatusViewModel);
                }
                return _spinBoxValueChangedCommand;
            }
        }

        /// <summary>
        /// 綴じ設定ボタン (”製本綴じ位置の綴じしろ幅...”，”折り方の詳細設定...”)Command
        /// </summary>
        public ICommand SettingDetailBindingLocationCommand
        {
            get
            {
                if (null == _settingDetailBindingLocationCommand)
                {
                    // SettingDetailBindingLocationCommand and SettingDetailBookletCommand share
                    // one summary text. They are distinct objects that forward to different inner
                    // commands on PrintSettings, so a button must bind to the one it means.
                    _settingDetailBindingLocationCommand = new IntegrateCommands.CDtIntegrateRelayCommand(settingDetailBindingLocationExecute, settingDetailBindingLocationCanExecute, m_binderViewModelComponent.BinderStatusViewModel.CommonStatusViewModel);
                }
                return _settingDetailBindingLocationCommand;
            }
        }

        /// <summary>
        /// 綴じ設定ボタン (”製本綴じ位置の綴じしろ幅...”，”折り方の詳細設定...”)Command
        /// </summary>
        public ICommand SettingDetailBookletCommand
        {
            get
            {
                if (null == _settingDetailBookletCommand)
                {
                    _settingDetailBookletCommand = new IntegrateCommands.CDtIntegrateRelayCommand(settingDetailBookletExecute, settingDetailBookletCanExecute, m_binderViewModelComponent.BinderStatusViewModel.CommonStatusViewModel);
                }
                return _settingDetailBookletCommand;
            }
        }

        /// <summary>
        /// 綴じ設定ボタン (”用紙の設定...”)Command
        /// </summary>
        public ICommand SettingDetailPaperSourceCommand
        {
            get
            {
                if (null == _settingDetailPaperSourceCommand)
                {
                    // Forwards the paper source detail button to
                    // PrintSettings.SettingDetailPaperSourceCommand, using the same status view
                    // model captured at first access.
                    _settingDetailPaperSourceCommand = new IntegrateCommands.CDtIntegrateRelayCommand(settingDetailPaperSourceExecute, settingDetailPaperSourceCanExecute, m_binderViewModelComponent.BinderStatusViewModel.CommonStatusViewModel);
                }
                return _settingDetailPaperSourceCommand;
            }
        }

        /// <summary>
        /// 綴じ設定ボタン (”出力オプションの変更...”)Command
        /// </summary>
        public ICommand SettingOutputOptionCommand
        {
            get
            {
                if (null == _settingOutputOptionCommand)
                {
                    // Forwards the output option button to
                    // PrintSettings.SettingOutputOptionCommand. Its enabled state comes from
                    // settingOutputOptionCommandCanExecute, which turns any exception into false.
                    _settingOutputOptionCommand = new IntegrateCommands.CDtIntegrateRelayCommand(settingOutputOptionCommandExecute, settingOutputOptionCommandCanExecute, m_binderViewModelComponent.BinderStatusViewModel.CommonStatusViewModel);
                }
                return _settingOutputOptionCommand;
            }
        }

        /// <summary>
        /// 印刷設定初期値情報更新コマンド
        /// </summary>
        private System.Windows.Input.ICommand _updatePrintSettingsDataCommand;
        /// <summary>
        /// 印刷設定初期値情報更新コマンド
        /// </summary>
        public ICommand UpdatePrintSettingsDataCommand
        {
            get
            {
                if (_updatePrintSettingsDataCommand == null)
                {
                    _updatePrintSettingsDataCommand = new IntegrateCommands.CDtIntegrateRelayCommand(updatePrintSettingsDataCommandExecute);
                }
                return _updatePrintSettingsDataCommand;
            }
        }

        /// <summary>
        /// 綴じ設定ボタン (”表紙・表紙改ページ設定...”)Command
        /// </summary>
        public ICommand FirstPageLastPageCommand
        {
            get
            {
                if (null == _firstPageLastPageCommand)
                {
                    // Forwards the cover and cover page break button to
                    // PrintSettings.FirstPageLastPageCommand. It is built lazily like the others.
                    _firstPageLastPageCommand = new IntegrateCommands.CDtIntegrateRelayCommand(firstPageLastPageExecute, firstPageLastPageCanExecute, m_binderViewModelComponent.BinderStatusViewModel.CommonStatusViewModel);
                }
                return _firstPageLastPageCommand;
            }
        }

        /// <summary>
        /// 印刷領域設定ボタン (”印刷領域設定...”)Command
        /// </summary>
        public ICommand PrintAreaSettingCommand
        {
            get
            {
                if (null == _printAreaSettingCommand)
                {
                    // Forwards the print area button to PrintSettings.PrintAreaSettingCommand. It
                    // is the last of the lazily built commands.
                    _printAreaSettingCommand = new IntegrateCommands.CDtIntegrateRelayCommand(printAreaSettingExecute, printAreaSettingCanExecute, m_binderViewModelComponent.BinderStatusViewModel.CommonStatusViewModel);
                }
                return _printAreaSettingCommand;
            }
        }

        #endregion

        #region // コンストラクタ / デストラクタ //

        /// <summary>
        /// インスタンス初期化不要なコンストラクタ
        /// </summary>
        private CDtPrintSettingsViewModel()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_binderViewModelComponent">CDtBinderViewModelComponent</param>
        internal CDtPrintSettingsViewModel(CDtBinderViewModelComponent i_binderViewModelComponent) : this()
        {
            try
            {
                // The start entry logs the literal text "i_binderViewModelComponent" as the
                // argument. The information entry on the next line logs the component object
                // itself.
                CDtDefines.Logger.LogFunctionStart("CDtPrintSettingsViewModel.CDtPrintSettingsViewModel", "Argument1 = {0}", "i_binderViewModelComponent");
                CDtDefines.Logger.LogInformation("CDtPrintSettingsViewModel.CDtPrintSettingsViewModel : Argument1 = {0}", i_binderViewModelComponent);
                // Must be non-null. The next line dereferences it, and a NullReferenceException
                // there would leave the instance half built while the finally block still writes
                // the end log.
                m_binderViewModelComponent = i_binderViewModelComponent;
                // From here on, each PropertyChanged that PrintSettings raises is re-raised by
                // this instance. The event holds a reference from PrintSettings back to this
                // object for as long as the subscription lasts, and this class contains no code
                // that removes it.
                m_binderViewModelComponent.PrintSettings.PropertyChanged += printSettingsElementPropertyChangedEventHandler;
            }
            finally
            {
                // Runs whether the body succeeds or throws, so the end entry is logged in both
                // cases.
                CDtDefines.Logger.LogFunctionEnd("CDtPrintSettingsViewModel.コンストラクタ", null, null);
            }
        }

        /// <summary>
        /// ToString用
        /// </summary>
        public override string ToString()
        {
            // The text contains only base.ToString(), formatted with the current culture. No
            // setting values from PrintSettings appear in it.
            return string.Format(CultureInfo.CurrentCulture, "base : {0}",
                base.ToString());
        }


        #endregion

        #region // プライベートメソッド //

        /// <summary>
        /// 印刷準備開始
        /// </summary>
        /// <param name="i_paramter">パラメータ</param>
        private void requestDataInitializationCommandExecute(object i_paramter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintSettingsViewModel.requestDataInitializationCommandExectute", "Argument1 = {0}", i_paramter);
                // Unlike the other forwarders, this delegates to the component's own
                // RequestDataInitializationCommand and not to PrintSettings. The parameter is
                // passed through unchanged, and any exception propagates after the end log.
                m_binderViewModelComponent.RequestDataInitializationCommand.Execute(i_paramter);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintSettingsViewModel.requestDataInitializationCommandExectute", null);
            }
        }

        /// <summary>
        /// 綴じ設定の値変更時のコマンド for ComboBox. CanExecute
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private bool selectedChangedPrintSettingsCanExecute(object i_parameter)
        {
            // Starts as false so that an exception from the inner CanExecute disables the control
            // rather than propagating to the caller. Every CanExecute wrapper below has this same
            // shape.
            bool ret = false;
            try
            {
                // The inner command is fetched from PrintSettings on every call. If PrintSettings
                // exposes a different command object later, it is used without rebuilding the
                // outer relay command.
                ret = m_binderViewModelComponent.PrintSettings.SelectedChangedPrintSettingsCommand.CanExecute(i_parameter);
            }
            catch (Exception)
            {
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// 綴じ設定の値変更時のコマンド for ComboBox. Execute
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private void selectedChangedPrintSettingsExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintSettingsViewModel.selectedChangedPrintSettingsExecute", "Argument1 = {0}", i_parameter);
                // Unlike the CanExecute wrappers, Execute catches nothing. An exception from the
                // inner command reaches the caller after the finally block logs the end.
                m_binderViewModelComponent.PrintSettings.SelectedChangedPrintSettingsCommand.Execute(i_parameter);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintSettingsViewModel.selectedChangedPrintSettingsExecute", null);
            }
        }

        /// <summary>
        /// 綴じ設定の値変更時のコマンド for CheckBox. CanExecute
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private bool checkedChangedPrintSettingsCanExecute(object i_parameter)
        {
            bool ret = false;
            try
            {
                // Queries the CheckBox-specific inner command. Any failure there, including a null
                // PrintSettings or a null command, yields false.
                ret = m_binderViewModelComponent.PrintSettings.CheckedChangedPrintSettingsCommand.CanExecute(i_parameter);
            }
            catch (Exception)
            {
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// 綴じ設定の値変更時のコマンド for CheckBox. Execute
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private void checkedChangedPrintSettingsExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintSettingsViewModel.checkedChangedPrintSettingsExecute", "Argument1 = {0}", i_parameter);
                // Passes the check box parameter through unchanged. How it is interpreted is left
                // to PrintSettings.CheckedChangedPrintSettingsCommand.
                m_binderViewModelComponent.PrintSettings.CheckedChangedPrintSettingsCommand.Execute(i_parameter);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintSettingsViewModel.checkedChangedPrintSettingsExecute", null);
            }
        }

        /// <summary>
        /// 綴じ設定の値変更時のコマンド. CheckBox変更時. No Plugin Command. CanExecute
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private bool checkedChangedSettingsCanExecute(object i_parameter)
        {
            bool ret = false;
            try
            {
                // Checks the inner command that is separate from the CheckBox one above. An
                // exception counts as not executable.
                ret = m_binderViewModelComponent.PrintSettings.CheckedChangedSettingsCommand.CanExecute(i_parameter);
            }
            catch (Exception)
            {
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// 綴じ設定の値変更時のコマンド. CheckBox変更時. No Plugin Command. Execute
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private void checkedChangedSettingsExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintSettingsViewModel.checkedChangedSettingsExecute", "Argument1 = {0}", i_parameter);
                // Same logging and pass-through as the other change handlers, but it targets
                // CheckedChangedSettingsCommand.
                m_binderViewModelComponent.PrintSettings.CheckedChangedSettingsCommand.Execute(i_parameter);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintSettingsViewModel.checkedChangedSettingsExecute", null);
            }
        }

        /// <summary>
        /// 綴じ設定の値変更時のコマンド for SpinBox. CanExecute
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private bool spinBoxValueChangedCanExecute(object i_parameter)
        {
            bool ret = false;
            try
            {
                // Defaults to false on any exception, so a failing inner spin box check leaves the
                // control disabled.
                ret = m_binderViewModelComponent.PrintSettings.SpinBoxValueChangedCommand.CanExecute(i_parameter);
            }
            catch (Exception)
            {
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// 綴じ設定の値変更時のコマンド for SpinBox. Execute
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private void spinBoxValueChangedExecute(object i_parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintSettingsViewModel.spinBoxValueChangedExecute", "Argument1 = {0}", i_parameter);
                // The spin box value arrives as the raw command parameter and is forwarded without
                // conversion or range checks.
                m_binderViewModelComponent.PrintSettings.SpinBoxValueChangedCommand.Execute(i_parameter);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintSettingsViewModel.spinBoxValueChangedExecute", null);
            }
        }

        /// <summary>
        ///  印刷設定初期値情報更新処理
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private void updatePrintSettingsDataCommandExecute(object i_parameter)
        {

        }

        /// <summary>
        /// Property変更イベントハンドラ
        /// </summary>
        /// <param name="i_sender">送信元設定値</param>
        /// <param name="i_args">引数</param>
        private void printSettingsElementPropertyChangedEventHandler(object i_sender, PropertyChangedEventArgs i_args)
        {
            try
            {
                // Logs the sender, which is the PrintSettings object, and the event arguments
                // before relaying.
                CDtDefines.Logger.LogLocalFunctionStart("CDtPrintSettingsViewModel.printSettingsElementPropertyChangedEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);
                // Re-raises under the same name, with this object as the source. A binding
                // refreshes only if this class has a property of exactly that name. For example,
                // PrintSettings raising "PaperSize" causes the PaperSize getter above to be read
                // again. Names with no matching property are still raised, but no binding on this
                // class reacts to them.
                NotifyPropertyChanged(i_args.PropertyName);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtPrintSettingsViewModel.printSettingsElementPropertyChangedEventHandler", null);
            }
        }

        /// <summary>
        /// 綴じ設定ボタン (”製本綴じ位置の綴じしろ幅...”，”折り方の詳細設定...”) Execute
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private void settingDetailBindingLocationExecute(object i_parameter)
        {
            // This and the other button forwarders below have no logging and no try block. An
            // exception from the inner command reaches the caller directly.
            m_binderViewModelComponent.PrintSettings.SettingDetailBindingLocationCommand.Execute(i_parameter);
        }

        /// <summary>
        /// 綴じ設定ボタン (”製本綴じ位置の綴じしろ幅...”，”折り方の詳細設定...”) CanExecute
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private bool settingDetailBindingLocationCanExecute(object i_parameter)
        {
            bool ret = false;
            try
            {
                // An exception from the inner binding location check is swallowed and reported as
                // false.
                ret = m_binderViewModelComponent.PrintSettings.SettingDetailBindingLocationCommand.CanExecute(i_parameter);
            }
            catch (Exception)
            {
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// 綴じ設定ボタン (”製本綴じ位置の綴じしろ幅...”，”折り方の詳細設定...”) Execute
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private void settingDetailBookletExecute(object i_parameter)
        {
            // Forwards to SettingDetailBookletCommand. The summary text matches the binding
            // location pair, but the target is a different inner command.
            m_binderViewModelComponent.PrintSettings.SettingDetailBookletCommand.Execute(i_parameter);
        }

        /// <summary>
        /// 綴じ設定ボタン (”製本綴じ位置の綴じしろ幅...”，”折り方の詳細設定...”) CanExecute
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private bool settingDetailBookletCanExecute(object i_parameter)
        {
            bool ret = false;
            try
            {
                // Same exception-to-false rule, applied to the booklet detail inner command.
                ret = m_binderViewModelComponent.PrintSettings.SettingDetailBookletCommand.CanExecute(i_parameter);
            }
            catch (Exception)
            {
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// 綴じ設定ボタン (”用紙の設定...”) Execute
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private void settingDetailPaperSourceExecute(object i_parameter)
        {
            // Direct pass-through to the paper source inner command, with no logging.
            m_binderViewModelComponent.PrintSettings.SettingDetailPaperSourceCommand.Execute(i_parameter);
        }

        /// <summary>
        /// 綴じ設定ボタン (”用紙の設定...”) CanExecute
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private bool settingDetailPaperSourceCanExecute(object i_parameter)
        {
            bool ret = false;
            try 
            {
                // Returns false if the inner paper source check throws.
                ret = m_binderViewModelComponent.PrintSettings.SettingDetailPaperSourceCommand.CanExecute(i_parameter);
            }
            catch (Exception)
            {
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// 綴じ設定ボタン (”出力オプションの変更...”) Execute
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private void settingOutputOptionCommandExecute(object i_parameter)
        {
            // Direct pass-through to the output option inner command.
            m_binderViewModelComponent.PrintSettings.SettingOutputOptionCommand.Execute(i_parameter);
        }

        /// <summary>
        /// 綴じ設定ボタン (”出力オプションの変更...”) CanExecute
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private bool settingOutputOptionCommandCanExecute(object i_parameter)
        {
            bool ret = false;
            try
            {
                // Returns false if the inner output option check throws.
                ret = m_binderViewModelComponent.PrintSettings.SettingOutputOptionCommand.CanExecute(i_parameter);
            }
            catch (Exception)
            {
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// 綴じ設定ボタン (”表紙・表紙改ページの設定...”) Execute
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private void firstPageLastPageExecute(object i_parameter)
        {
            // Direct pass-through to the cover and page break inner command.
            m_binderViewModelComponent.PrintSettings.FirstPageLastPageCommand.Execute(i_parameter);
        }

        /// <summary>
        /// 綴じ設定ボタン (”表紙・表紙改ページの設定...”) CanExecute
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private bool firstPageLastPageCanExecute(object i_parameter)
        {
            bool ret = false;
            try
            {
                // Returns false if the inner cover setting check throws.
                ret = m_binderViewModelComponent.PrintSettings.FirstPageLastPageCommand.CanExecute(i_parameter);
            }
            catch (Exception)
            {
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// 印刷領域設定ボタン (”印刷領域設定...”) Execute
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private void printAreaSettingExecute(object i_parameter)
        {
            // Direct pass-through to the print area inner command.
            m_binderViewModelComponent.PrintSettings.PrintAreaSettingCommand.Execute(i_parameter);
        }

        /// <summary>
        /// 印刷領域設定ボタン (”印刷領域設定...”) CanExecute
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private bool printAreaSettingCanExecute(object i_parameter)
        {
            bool ret = false;
            try
            {
                // Returns false if the inner print area check throws. This is the same rule every
                // CanExecute wrapper in this class follows.
                ret = m_binderViewModelComponent.PrintSettings.PrintAreaSettingCommand.CanExecute(i_parameter);
            }
            catch (Exception)
            {
                ret = false;
            }
            return ret;
        }

        #endregion
    }
}
