/*
 * Exposes the ribbon application menu's actions as WPF commands that views can bind to. Each
 * command property builds a CDtRelayCommand on first read and caches it. Both of its delegates
 * forward one DtCommandId to OwnerViewModel.CommandPublisher, so the publisher decides both what
 * runs and whether the item is enabled. Three read-only flags are exposed beside the commands. The
 * Japan-specification and fax-library-license checks are queried again on every read. ExistsFaxLib
 * scans the navigation tabs and is announced again through PropertyChanged whenever the tab
 * collection subscribed to in the constructor changes.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Browser.ViewModel.UI;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;
using Selnevel.elroVo.Browser.ViewModel.Common;

namespace Selnevel.elroVo.Browser.ViewModel.UI
{
    /// <summary>
    /// Ribbon Backstage Applicationメニューの操作を扱うViewModelクラスです。
    /// </summary>
    public class CDtRibbonApplicationMenuViewModel : CDtUIViewModelBase
    {
        #region 変数

        /// <summary>
        /// RibbonViewModel
        /// </summary>
        private CDtRibbonViewModel m_ribbonViewModel = null;

        /// <summary>
        /// 日本仕向けか(True: 日本仕向け/ False: 日本仕向以外)
        /// </summary>
        private bool _isJapanSpecification = false;

        /// <summary>
        /// 有効なLibraryファクスかどうか
        /// </summary>
        private bool _isValidFaxLibLicense = false;

        #endregion


        #region 初期化

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="i_ownerViewModel">このVMのオーナーVM。</param>
        /// <param name="i_ribbonViewModel">RibbonViewModel。</param>
        [CLSCompliant(false)]
        public CDtRibbonApplicationMenuViewModel(IDtBrowserInnerViewModel i_ownerViewModel, CDtRibbonViewModel i_ribbonViewModel)
            : base(i_ownerViewModel)
        {
            // The ribbon view model is stored as given, with no null check, and is only handed
            // back through the RibbonViewModel property. No command in this class reads it, so a
            // null here shows up only in code that reads that property.
            this.m_ribbonViewModel = i_ribbonViewModel;

            // Subscribing here is what keeps ExistsFaxLib current: the handler raises
            // PropertyChanged for it on every change to the tab collection. Without this line a
            // binding would keep the value it read first, even after a fax tab is added or
            // removed. The subscription is made once per instance, so each view model created adds
            // one more handler to the collection.
            Status.NavigationTabs.CollectionChanged += tabsCollectionChangedHandler;
        }

        #endregion


        #region プロパティ

        /// <summary>
        /// RibbonViewModelクラスの参照を取得します。
        /// </summary>
        [CLSCompliant(false)]
        public CDtRibbonViewModel RibbonViewModel
        {
            // Read-only. The reference is fixed for the life of this object because only the
            // constructor assigns the field.
            get { return this.m_ribbonViewModel; }
        }

        /// <summary>
        /// 日本仕向けかどうかを取得します。
        /// true:日本仕向け、false:日本仕向け以外
        /// </summary>
        public bool IsJapanSpecification
        {
            get
            {
                // The utility is called on every read and the result overwrites the field, so the
                // field holds only the last answer returned. No PropertyChanged is raised for this
                // property, so a bound view sees a new value only when it reads the property again
                // for some other reason.
                this._isJapanSpecification = CDtBrowserCheckUtility.IsJapanSpecification();
                return this._isJapanSpecification;
            }
        }

        /// <summary>
        /// 有効なLibraryファクスかどうか
        /// true：有効なLibraryファクスです
        /// false：有効なLibraryファクスではありません
        /// </summary>
        public bool IsValidFaxLibLicense
        {
            get
            {
                // Works like IsJapanSpecification. The license check runs on each read, the result
                // replaces _isValidFaxLibLicense, and nothing notifies bindings when the license
                // state changes.
                this._isValidFaxLibLicense = CDtFaxLibraryCommon.IsValidFaxLibLicense();
                return this._isValidFaxLibLicense;
            }
        }

        /// <summary>
        /// ファクスのナビゲーションタブが存在するかどうかを取得します。
        /// </summary>
        public bool ExistsFaxLib
        {
            // True when at least one navigation tab has the id FaxFolderTab, and false for an
            // empty collection. Any stops at the first match, so duplicate fax tabs still give
            // true. The value is computed fresh on each read; tabsCollectionChangedHandler is what
            // prompts bindings to read it again.
            get { return OwnerViewModel.Status.NavigationTabs.Any(x => x.Id.Equals(DtTabId.FaxFolderTab)); }
        }

        #endregion


        #region Command

        #region ItemImport

        /// <summary>
        /// ItemImportCommand
        /// </summary>
        private ICommand m_itemImportCommand = null;

        /// <summary>
        /// 文書のインポートコマンドを取得します。
        /// </summary>
        public ICommand ItemImportCommand
        {
            get
            {
                // Lazy creation: the first read builds the command and every later read returns
                // that same instance. Bindings and their CanExecuteChanged subscriptions therefore
                // stay attached to one object, and this pattern repeats for every command below.
                if (this.m_itemImportCommand == null)
                {
                    // The relay command calls the first delegate on Execute and the second on
                    // CanExecute. Both delegates use the same command id, so the enabled state and
                    // the action cannot drift apart.
                    this.m_itemImportCommand = new CDtRelayCommand(this.executeItemImportCommand, this.canExecuteItemImportCommand);
                }

                return this.m_itemImportCommand;
            }
        }

        /// <summary>
        ///  文書のインポート実行メソッド
        /// </summary>
        /// <param name="param"></param>
        private void executeItemImportCommand(object param)
        {
            // The command parameter is ignored. The publisher receives only the DocumentImport id
            // and carries out whatever that id means, so importing behaves the same from this menu
            // as from anywhere else that publishes the id.
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.DocumentImport);

        }   // end executeItemImportCommand()

        /// <summary>
        /// 文書のインポートExecute可否判断メソッド
        /// </summary>
        /// <param name="param"></param>
        private bool canExecuteItemImportCommand(object param)
        {
            // Asks the publisher about the same DocumentImport id that Execute sends. A false
            // result disables the menu item, and a command that is never enabled is never executed
            // through this path.
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.DocumentImport);
        }   // end canExecuteItemImportCommand()

        #endregion ItemImport

        #region ItemScan

        /// <summary>
        /// ItemScanCommand
        /// </summary>
        private ICommand m_itemScanCommand = null;

        /// <summary>
        /// スキャンして登録コマンドを取得します。
        /// </summary>
        public ICommand ItemScanCommand
        {
            get
            {
                // Same lazy, cache-once creation as ItemImportCommand. Replacing the field later
                // would detach bindings that already hold the first instance.
                if (this.m_itemScanCommand == null)
                {
                    this.m_itemScanCommand 
                        = new CDtRelayCommand(this.executeItemScanCommand, this.canExecuteItemScanCommand);
                }

                return this.m_itemScanCommand;
            }
        }

        /// <summary>
        ///  スキャンして登録の実行メソッド
        /// </summary>
        /// <param name="param"></param>
        private void executeItemScanCommand(object param)
        {
            // Sends ScanExec for the scan-and-register action. The parameter is not used, so the
            // bound item's CommandParameter has no effect on this command.
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.ScanExec);

        }   // end executeItemScanCommand()

        /// <summary>
        /// スキャンして登録のExecute可否判断メソッド
        /// </summary>
        /// <param name="param"></param>
        private bool canExecuteItemScanCommand(object param)
        {
            // The enabled state comes entirely from the publisher's answer for ScanExec. This
            // method adds no checks of its own, such as scanner presence.
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.ScanExec);
        }   // end canExecuteItemScanCommand()

        #endregion ItemScan

        #region SettingScan

        /// <summary>
        /// SettingScanCommand
        /// </summary>
        private ICommand m_settingScanCommand = null;

        /// <summary>
        /// スキャナ設定コマンドを取得します。
        /// </summary>
        public ICommand SettingScanCommand
        {
            get
            {
                if (this.m_settingScanCommand == null)
                {
                    // The delegates are bound once here. executeSettingScanCommand and
                    // canExecuteSettingScanCommand both use ScannerSetting, which is a different
                    // id from ScanExec above.
                    this.m_settingScanCommand = new CDtRelayCommand(this.executeSettingScanCommand, this.canExecuteSettingScanCommand);
                }

                return this.m_settingScanCommand;
            }
        }

        /// <summary>
        ///  スキャナ設定実行メソッド
        /// </summary>
        /// <param name="param"></param>
        private void executeSettingScanCommand(object param)
        {
            // Scanner settings map to ScannerSetting (171 input command manager).
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.ScannerSetting);

        }   // end executeSettingScanCommand()

        /// <summary>
        /// スキャナ設定Execute可否判断メソッド
        /// </summary>
        /// <param name="param"></param>
        private bool canExecuteSettingScanCommand(object param)
        {
            // Same id as the execute method, ScannerSetting, so the scanner-setting item is
            // enabled exactly when the publisher would accept it.
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.ScannerSetting);
        }   // end canExecuteSettingScanCommand()

        #endregion SettingScan


        #region OutputIconSettingExport

        /// <summary>
        /// OutputIconSettingExportCommand
        /// </summary>
        private ICommand m_outputIconSettingExportCommand = null;

        /// <summary>
        /// 見栄え設定ファイルのエクスポートコマンドを取得します。
        /// </summary>
        public ICommand OutputIconSettingExportCommand
        {
            get
            {
                if (this.m_outputIconSettingExportCommand == null)
                {
                    // Built once on first read, like the other commands. The delegates use
                    // SaveIconSetting, which exports the appearance settings file.
                    this.m_outputIconSettingExportCommand = new CDtRelayCommand(this.executeOutputIconSettingExportCommand, this.canExecuteOutputIconSettingExportCommand);
                }

                return this.m_outputIconSettingExportCommand;
            }
        }

        /// <summary>
        ///  見栄え設定ファイルのエクスポート実行メソッド
        /// </summary>
        /// <param name="param"></param>
        private void executeOutputIconSettingExportCommand(object param)
        {
            // Exporting the appearance settings is a save-type request to the publisher
            // (SaveIconSetting). Any file dialog or path choice is not made in this class.
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.SaveIconSetting);

        }   // end executeOutputIconSettingExportCommand()

        /// <summary>
        /// 見栄え設定ファイルのエクスポートExecute可否判断メソッド
        /// </summary>
        /// <param name="param"></param>
        private bool canExecuteOutputIconSettingExportCommand(object param)
        {
            // Can-execute for the export uses the same SaveIconSetting id, so the export item is
            // greyed out whenever the publisher refuses that id.
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.SaveIconSetting);
        }   // end canExecuteOutputIconSettingExportCommand()

        #endregion OutputIconSettingExport

        #region WorkingFolderSetting

        /// <summary>
        /// WorkingFolderSettingCommand
        /// </summary>
        private ICommand m_workingFolderSettingCommand = null;

        /// <summary>
        /// 作業フォルダ登録コマンドを取得します。
        /// </summary>
        public ICommand WorkingFolderSettingCommand
        {
            get
            {
                if (this.m_workingFolderSettingCommand == null)
                {
                    // Registering a working folder and removing one are two separate commands with
                    // separate cached instances and separate ids.
                    this.m_workingFolderSettingCommand = new CDtRelayCommand(this.executeWorkingFolderSettingCommand, this.canExecuteWorkingFolderSettingCommand);
                }

                return this.m_workingFolderSettingCommand;
            }
        }

        /// <summary>
        /// 作業フォルダ登録メソッド
        /// </summary>
        /// <param name="param"></param>
        private void executeWorkingFolderSettingCommand(object param)
        {
            // Registering a working folder maps to WorkingFolderSetting. Removing one maps to
            // WorkingFolderFileRemoval below.
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.WorkingFolderSetting);

        }   // end executeWorkingFolderSettingCommand()

        /// <summary>
        /// 作業フォルダ登録Execute可否判断メソッド
        /// </summary>
        /// <param name="param"></param>
        private bool canExecuteWorkingFolderSettingCommand(object param)
        {
            // The enabled state for registration is judged on WorkingFolderSetting alone. Removal
            // availability is checked separately under WorkingFolderFileRemoval.
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.WorkingFolderSetting);
        }   // end canExecuteWorkingFolderSettingCommand()

        #endregion WorkingFolderSetting

        #region WorkingFolderRemove

        /// <summary>
        /// WorkingFolderRemoveCommand
        /// </summary>
        private ICommand m_workingFolderRemoveCommand = null;

        /// <summary>
        /// 作業フォルダ削除コマンドを取得します。
        /// </summary>
        public ICommand WorkingFolderRemoveCommand
        {
            get
            {
                if (this.m_workingFolderRemoveCommand == null)
                {
                    // The removal command caches its own relay instance in
                    // m_workingFolderRemoveCommand. It never shares an instance with the
                    // registration command.
                    this.m_workingFolderRemoveCommand = new CDtRelayCommand(this.executeWorkingFolderRemoveCommand, this.canExecuteWorkingFolderRemoveCommand);
                }

                return this.m_workingFolderRemoveCommand;
            }
        }

        /// <summary>
        /// 作業フォルダ削除メソッド
        /// </summary>
        /// <param name="param"></param>
        private void executeWorkingFolderRemoveCommand(object param)
        {
            // Removal is published as WorkingFolderFileRemoval. The parameter is ignored, so no
            // particular folder is passed from here, and any choice of target happens behind the
            // publisher.
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.WorkingFolderFileRemoval);

        }   // end executeWorkingFolderRemoveCommand()

        /// <summary>
        /// 作業フォルダ削除Execute可否判断メソッド
        /// </summary>
        /// <param name="param"></param>
        private bool canExecuteWorkingFolderRemoveCommand(object param)
        {
            // Removal is enabled only when the publisher accepts WorkingFolderFileRemoval. It is
            // not tied to whether registration is enabled.
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.WorkingFolderFileRemoval);
        }   // end canExecuteWorkingFolderRemoveCommand()

        #endregion WorkingFolderRemove

        #region HotFolderSetting

        /// <summary>
        /// HotFolderSettingCommand
        /// </summary>
        private ICommand m_hotFolderSettingCommand = null;

        /// <summary>
        /// ホットフォルダ設定コマンドを取得します。
        /// </summary>
        public ICommand HotFolderSettingCommand
        {
            get
            {
                if (this.m_hotFolderSettingCommand == null)
                {
                    // The can-execute delegate here is canHotFolderSettingCommand, which lacks the
                    // Execute part found in the other method names. A search for
                    // canExecuteHotFolder will not find it.
                    this.m_hotFolderSettingCommand
                        = new CDtRelayCommand(this.executeHotFolderSettingCommand,
                        this.canHotFolderSettingCommand);
                }

                return this.m_hotFolderSettingCommand;
            }
        }

        /// <summary>
        /// ホットフォルダ設定実行メソッド
        /// </summary>
        /// <param name="param"></param>
        private void executeHotFolderSettingCommand(object param)
        {
            // Hot, monitor, extract-list and auto-execution folder settings each have their own
            // id. They are not interchangeable even though the menu items sit together.
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.HotFolderSetting);

        }   // end executeHotFolderSettingCommand()

        /// <summary>
        /// ホットフォルダ設定Execute可否判断メソッド
        /// </summary>
        /// <param name="param"></param>
        private bool canHotFolderSettingCommand(object param)
        {
            // Checks HotFolderSetting, the same id the execute method publishes.
            return OwnerViewModel.CommandPublisher.CanExecute(
                DtCommandId.HotFolderSetting);

        }   // end canHotFolderSettingCommand()

        #endregion HotFolderSetting

        #region MonitorFolderSetting

        /// <summary>
        /// MonitorFolderSettingCommand
        /// </summary>
        private ICommand m_monitorFolderSettingCommand = null;

        /// <summary>
        /// 監視フォルダ設定コマンドを取得します。
        /// </summary>
        public ICommand MonitorFolderSettingCommand
        {
            get
            {
                if (this.m_monitorFolderSettingCommand == null)
                {
                    // The monitor-folder command is cached in its own field. Its delegates use the
                    // UI_-prefixed id UI_MonitorFolderSetting rather than an id without that
                    // prefix.
                    this.m_monitorFolderSettingCommand
                        = new CDtRelayCommand(this.executeMonitorFolderSettingCommand,
                        this.canExecuteMonitorFolderSettingCommand);
                }

                return this.m_monitorFolderSettingCommand;
            }
        }

        /// <summary>
        /// 監視フォルダ設定実行メソッド
        /// </summary>
        /// <param name="param"></param>
        private void executeMonitorFolderSettingCommand(object param)
        {
            // Publishes UI_MonitorFolderSetting. Unlike most methods here it has no end-of-method
            // marker comment, but it behaves the same way: the parameter is ignored and a single
            // id is forwarded.
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.UI_MonitorFolderSetting);
        }

        /// <summary>
        /// 監視フォルダ設定Execute可否判断メソッド
        /// </summary>
        /// <param name="param"></param>
        private bool canExecuteMonitorFolderSettingCommand(object param)
        {
            // Enabled exactly when the publisher accepts UI_MonitorFolderSetting.
            return OwnerViewModel.CommandPublisher.CanExecute(
                DtCommandId.UI_MonitorFolderSetting);

        }   // end canExecuteMonitorFolderSettingCommand()

        #endregion MonitorFolderSetting

        #region ExtractListSetting

        /// <summary>
        /// ExtractListSettingCommand
        /// </summary>
        private ICommand m_extractListSettingCommand = null;

        /// <summary>
        /// 抽出対象設定コマンドを取得します。
        /// </summary>
        public ICommand ExtractListSettingCommand
        {
            get
            {
                if (this.m_extractListSettingCommand == null)
                {
                    // The extract-target setting command follows the same lazy pattern and uses
                    // UI_ExtractListSetting for both delegates.
                    this.m_extractListSettingCommand
                        = new CDtRelayCommand(this.executeExtractListSettingCommand,
                        this.canExecuteExtractListSettingCommand);
                }

                return this.m_extractListSettingCommand;
            }
        }

        /// <summary>
        /// 抽出対象設定実行メソッド
        /// </summary>
        /// <param name="param"></param>
        private void executeExtractListSettingCommand(object param)
        {
            // Forwards UI_ExtractListSetting. Setting up the extraction targets is handled wholly
            // by whatever the publisher runs for that id.
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.UI_ExtractListSetting);

        }   // end executeExtractListSettingCommand()

        /// <summary>
        /// 抽出対象設定Execute可否判断メソッド
        /// </summary>
        /// <param name="param"></param>
        private bool canExecuteExtractListSettingCommand(object param)
        {
            // Matches the execute id, UI_ExtractListSetting, so this menu entry is enabled exactly
            // when the publisher can run it.
            return OwnerViewModel.CommandPublisher.CanExecute(
                DtCommandId.UI_ExtractListSetting);

        }   // end canExecuteExtractListSettingCommand()

        #endregion ExtractListSetting

        #region AutoExecutionFolderSetting

        /// <summary>
        /// AutoExecutionFolderSettingCommand
        /// </summary>
        private ICommand m_autoExecutionFolderSettingCommand = null;

        /// <summary>
        /// 自動実行フォルダ設定コマンドを取得します。
        /// </summary>
        public ICommand AutoExecutionFolderSettingCommand
        {
            get
            {
                if (this.m_autoExecutionFolderSettingCommand == null)
                {
                    // The auto-execution folder command is created once and paired with
                    // UI_AutoExecutionFolderSetting.
                    this.m_autoExecutionFolderSettingCommand
                        = new CDtRelayCommand(this.executeAutoExecutionFolderSettingCommand,
                        this.canExecuteAutoExecutionFolderSettingCommand);
                }

                return this.m_autoExecutionFolderSettingCommand;
            }
        }

        /// <summary>
        /// 自動実行フォルダ設定実行メソッド
        /// </summary>
        /// <param name="param"></param>
        private void executeAutoExecutionFolderSettingCommand(object param)
        {
            // Publishes UI_AutoExecutionFolderSetting. This is the last of the four folder-setting
            // ids, each of which is sent on its own.
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.UI_AutoExecutionFolderSetting);

        }   // end executeAutoExecutionFolderSettingCommand()

        /// <summary>
        /// 自動実行フォルダ設定Execute可否判断メソッド
        /// </summary>
        /// <param name="param"></param>
        private bool canExecuteAutoExecutionFolderSettingCommand(object param)
        {
            // Enabled when the publisher accepts UI_AutoExecutionFolderSetting.
            return OwnerViewModel.CommandPublisher.CanExecute(
                DtCommandId.UI_AutoExecutionFolderSetting);

        }   // end canExecuteAutoExecutionFolderSettingCommand()

        #endregion AutoExecutionFolderSetting

        #region FaxHistorySettingOption

        /// <summary>
        /// FaxHistorySettingOptionCommand
        /// </summary>
        private ICommand m_faxHistorySettingOptionCommand = null;

        /// <summary>
        /// ファクス履歴設定オプション表示コマンドを取得します。
        /// </summary>
        public ICommand FaxHistorySettingOptionCommand
        {
            get
            {
                if (this.m_faxHistorySettingOptionCommand == null)
                {
                    // Note the mapping: the fax history setting-option command uses
                    // UI_OptionSettingiFax, not an id named after fax history. Trace it by that
                    // id.
                    this.m_faxHistorySettingOptionCommand = new CDtRelayCommand(this.executeFaxHistorySettingOptionCommand, this.canExecuteFaxHistorySettingOptionCommand);
                }

                return this.m_faxHistorySettingOptionCommand;
            }
        }

        /// <summary>
        /// ファクス履歴設定オプション表示メソッド
        /// </summary>
        /// <param name="param"></param>
        private void executeFaxHistorySettingOptionCommand(object param)
        {
            // Sends UI_OptionSettingiFax. The parameter is dropped, as in every other execute
            // method here.
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.UI_OptionSettingiFax);

        }   // end executeFaxHistorySettingOptionCommand()

        /// <summary>
        /// ファクス履歴設定オプション表示Execute可否判断メソッド
        /// </summary>
        /// <param name="param"></param>
        private bool canExecuteFaxHistorySettingOptionCommand(object param)
        {
            // Uses the same UI_OptionSettingiFax id, so the enabled state follows the same handler
            // that Execute reaches.
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.UI_OptionSettingiFax);
        }   // end canExecuteFaxHistorySettingOptionCommand()

        #endregion FaxHistorySettingOption

        #region FaxHistoryRemoveOption

        /// <summary>
        /// FaxHistoryRemoveOptionCommand
        /// </summary>
        private ICommand m_faxHistoryRemoveOptionCommand = null;

        /// <summary>
        /// ファクス履歴削除オプション表示コマンドを取得します。
        /// </summary>
        public ICommand FaxHistoryRemoveOptionCommand
        {
            get
            {
                if (this.m_faxHistoryRemoveOptionCommand == null)
                {
                    // The fax history removal-option command is bound to UI_ManualDeleteOldHistory
                    // for both delegates.
                    this.m_faxHistoryRemoveOptionCommand = new CDtRelayCommand(this.executeFaxHistoryRemoveOptionCommand, this.canExecuteFaxHistoryRemoveOptionCommand);
                }

                return this.m_faxHistoryRemoveOptionCommand;
            }
        }

        /// <summary>
        /// ファクス履歴削除オプション表示メソッド
        /// </summary>
        /// <param name="param"></param>
        private void executeFaxHistoryRemoveOptionCommand(object param)
        {
            // Publishes UI_ManualDeleteOldHistory. Whatever removal or confirmation follows
            // happens behind the publisher, not here.
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.UI_ManualDeleteOldHistory);

        }   // end executeFaxHistoryRemoveOptionCommand()

        /// <summary>
        /// ファクス履歴削除オプション表示Execute可否判断メソッド
        /// </summary>
        /// <param name="param"></param>
        private bool canExecuteFaxHistoryRemoveOptionCommand(object param)
        {
            // Enabled only when the publisher accepts UI_ManualDeleteOldHistory.
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.UI_ManualDeleteOldHistory);
        }   // end canExecuteFaxHistoryRemoveOptionCommand()

        #endregion FaxHistoryRemoveOption

        #region RibbonCustormize

        /// <summary>
        /// RibbonCustormizeCommand
        /// </summary>
        private ICommand m_ribbonCustormizeCommand = null;

        /// <summary>
        /// リボンカスタマイズコマンドを取得します。
        /// </summary>
        public ICommand RibbonCustormizeCommand
        {
            get
            {
                if (this.m_ribbonCustormizeCommand == null)
                {
                    // The ribbon-customize command is cached once, like the rest. Its name keeps
                    // the spelling Custormize, which is also the spelling of the property a view
                    // binds to.
                    this.m_ribbonCustormizeCommand = new CDtRelayCommand(this.executeRibbonCustormizeCommand, this.canExecuteRibbonCustormizeCommand);
                }

                return this.m_ribbonCustormizeCommand;
            }
        }

        /// <summary>
        /// リボンカスタマイズUIの表示要求を実行します。
        /// </summary>
        /// <param name="param"></param>
        private void executeRibbonCustormizeCommand(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.UI_RibbonCustomize);    // リボンカスタマイズUIの表示要求実行

        }   // end executeRibbonCustormizeCommand()

        /// <summary>
        /// リボンカスタマイズExecute可否判断メソッド
        /// </summary>
        /// <param name="param"></param>
        private bool canExecuteRibbonCustormizeCommand(object param)
        {
            // Can-execute for ribbon customization uses the same UI_RibbonCustomize id that the
            // execute method sends as its display request.
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.UI_RibbonCustomize);
        }   // end canExecuteRibbonCustormizeCommand()

        #endregion RibbonCustormize

        #region QATCustormize

        /// <summary>
        /// QATCustormizeCommand
        /// </summary>
        private ICommand m_qatCustormizeCommand = null;

        /// <summary>
        /// クイックアクセスツールバーカスタマイズコマンドを取得します。
        /// </summary>
        public ICommand QATCustormizeCommand
        {
            get
            {
                if (this.m_qatCustormizeCommand == null)
                {
                    // The quick access toolbar command keeps the QATCustormize spelling in its
                    // field, property and methods. Its id is UI_QuickAccessBarCustomize.
                    this.m_qatCustormizeCommand = new CDtRelayCommand(this.executeQATCustormizeCommand, this.canExecuteQATCustormizeCommand);
                }

                return this.m_qatCustormizeCommand;
            }
        }

        /// <summary>
        /// クイックアクセスツールバーカスタマイズUIの表示要求を実行します。
        /// </summary>
        /// <param name="param"></param>
        private void executeQATCustormizeCommand(object param)
        {
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.UI_QuickAccessBarCustomize);    // クイックアクセスツールバーカスタマイズUIの表示要求実行

        }   // end executeQATCustormizeCommand()

        /// <summary>
        /// クイックアクセスツールバーカスタマイズExecute可否判断メソッド
        /// </summary>
        /// <param name="param"></param>
        private bool canExecuteQATCustormizeCommand(object param)
        {
            // Enabled exactly when the publisher accepts UI_QuickAccessBarCustomize.
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.UI_QuickAccessBarCustomize);
        }   // end canExecuteQATCustormizeCommand()

        #endregion QATCustormize


        #region DBCrawl

        /// <summary>
        /// DBCrawlCommand
        /// </summary>
        private ICommand m_DBCrawlCommand = null;

        /// <summary>
        /// DBクロールコマンドを取得します。
        /// </summary>
        public ICommand DBCrawlCommand
        {
            get
            {
                if (this.m_DBCrawlCommand == null)
                {
                    // The DB crawl command is created once and paired with UI_DBCrawling.
                    this.m_DBCrawlCommand = new CDtRelayCommand(this.executeDBCrawlCommand, this.canExecuteDBCrawlCommand);
                }

                return this.m_DBCrawlCommand;
            }
        }

        /// <summary>
        /// DBクロール実行メソッド
        /// </summary>
        /// <param name="param"></param>
        private void executeDBCrawlCommand(object param)
        {
            // Starts the DB crawl by publishing UI_DBCrawling. This method returns as soon as
            // Publish returns, and no result or progress flows back through this class.
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.UI_DBCrawling);

        }   // end executeDBCrawlCommand()

        /// <summary>
        /// DBクロールExecute可否判断メソッド
        /// </summary>
        /// <param name="param"></param>
        private bool canExecuteDBCrawlCommand(object param)
        {
            // Enabled only when the publisher accepts UI_DBCrawling.
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.UI_DBCrawling);
        }   // end canExecuteDBCrawlCommand()

        #endregion DBCrawl

        #region SystemSetting

        /// <summary>
        /// SystemSettingCommand
        /// </summary>
        private ICommand m_systemSettingCommand = null;

        /// <summary>
        /// オプション設定コマンドを取得します。
        /// </summary>
        public ICommand SystemSettingCommand
        {
            get
            {
                if (this.m_systemSettingCommand == null)
                {
                    // The option-settings command is exposed as SystemSettingCommand, but its
                    // delegates use UI_DowellSettingCommon. That id, not the property name, is
                    // what to follow when tracing this menu item.
                    this.m_systemSettingCommand = new CDtRelayCommand(this.executeSystemSettingCommand, this.canExecuteSystemSettingCommand);
                }

                return this.m_systemSettingCommand;
            }
        }

        /// <summary>
        /// オプション設定実行メソッド
        /// </summary>
        /// <param name="param"></param>
        private void executeSystemSettingCommand(object param)
        {

            // Publishes UI_DowellSettingCommon with no parameter.
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.UI_DowellSettingCommon);

        }   // end executeSystemSettingCommand()

        /// <summary>
        /// オプション設定Execute可否判断メソッド
        /// </summary>
        /// <param name="param"></param>
        private bool canExecuteSystemSettingCommand(object param)
        {
            // Same UI_DowellSettingCommon id as the execute method.
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.UI_DowellSettingCommon);
        }   // end canExecuteSystemSettingCommand()

        #endregion SystemSetting


        #region OnlineManualPortalShow

        /// <summary>
        /// OnlineManualPortalShowCommand
        /// </summary>
        private ICommand m_onlineManualPortalShowCommand = null;

        /// <summary>
        /// オンラインマニュアル（ポータル）表示コマンドを取得します。
        /// </summary>
        public ICommand OnlineManualPortalShowCommand
        {
            get {
                if (this.m_onlineManualPortalShowCommand == null) {
                    // Same lazy pattern, written with compact braces. The first read creates the
                    // command and later reads return it.
                    this.m_onlineManualPortalShowCommand = new CDtRelayCommand(this.executeOnlineManualPortalShowCommand, this.canExecuteOnlineManualPortalShowCommand);
                }

                return this.m_onlineManualPortalShowCommand;
            }
        }

        /// <summary>
        ///  オンラインマニュアル（ポータル）表示実行メソッド
        /// </summary>
        /// <param name="param"></param>
        private void executeOnlineManualPortalShowCommand(object param)
        {
            // The online manual uses Menu_HelpOnlineManual. It is distinct from Menu_HelpManual,
            // which the next command sends, so the two manual items can behave differently.
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.Menu_HelpOnlineManual);

        }   // end executeOnlineManualPortalShowCommand()

        /// <summary>
        ///  オンラインマニュアル（ポータル）表示Execute可否判断メソッド
        /// </summary>
        /// <param name="param"></param>
        private bool canExecuteOnlineManualPortalShowCommand(object param)
        {
            // Enabled only when the publisher accepts Menu_HelpOnlineManual.
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.Menu_HelpOnlineManual);
        }   // end canExecuteOnlineManualPortalShowCommand()

        #endregion OnlineManualPortalShow

        #region ManualPortalShow

        /// <summary>
        /// ManualPortalShowCommand
        /// </summary>
        private ICommand m_manualPortalShowCommand = null;

        /// <summary>
        /// マニュアル（ポータル）表示コマンドを取得します。
        /// </summary>
        public ICommand ManualPortalShowCommand
        {
            get {
                if (this.m_manualPortalShowCommand == null) {
                    // The manual-portal command caches its relay instance the same way as the
                    // online-manual command above, but it is paired with Menu_HelpManual.
                    this.m_manualPortalShowCommand = new CDtRelayCommand(this.executeManualPortalShowCommand, this.canExecuteManualPortalShowCommand);
                }

                return this.m_manualPortalShowCommand;
            }
        }

        /// <summary>
        /// マニュアル（ポータル）表示実行メソッド
        /// </summary>
        /// <param name="param"></param>
        private void executeManualPortalShowCommand(object param)
        {
            // マニュアル（ポータル）表示
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.Menu_HelpManual);

        }   // end executeManualPortalShowCommand()

        /// <summary>
        /// マニュアル（ポータル）表示Execute可否判断メソッド
        /// </summary>
        /// <param name="param"></param>
        private bool canExecuteManualPortalShowCommand(object param)
        {
            // Enabled exactly when the publisher accepts Menu_HelpManual.
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.Menu_HelpManual);
        }   // end canExecuteManualPortalShowCommand()

        #endregion ManualPortalShow


        #region SelnevelHomePageShow

        /// <summary>
        /// SelnevelHomePageShowCommand
        /// </summary>
        private ICommand m_selnevelHomePageShowCommand = null;

        /// <summary>
        /// メーカーＨＰ表示コマンドを取得します。
        /// </summary>
        public ICommand SelnevelHomePageShowCommand
        {
            get
            {
                if (this.m_selnevelHomePageShowCommand == null)
                {
                    // The manufacturer home page maps to Menu_HelpSelnevelSite. Opening the site
                    // is left entirely to the publisher.
                    this.m_selnevelHomePageShowCommand = new CDtRelayCommand(
                        this.executeSelnevelHomePageShowCommand, 
                        this.canExecuteSelnevelHomePageShowCommand);
                }

                // Returns the instance cached on first read. It is never rebuilt, so a change to
                // the delegates takes effect only for newly constructed view models.
                return this.m_selnevelHomePageShowCommand;
            }
        }

        /// <summary>
        /// メーカーＨＰ表示実行メソッド
        /// </summary>
        /// <param name="param"></param>
        private void executeSelnevelHomePageShowCommand(object param)
        {
            // メーカーＨＰ表示
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.Menu_HelpSelnevelSite);

        }   // end executeSelnevelHomePageShowCommand()

        /// <summary>
        /// メーカーＨＰ表示execute可否判断メソッド
        /// </summary>
        /// <param name="param"></param>
        private bool canExecuteSelnevelHomePageShowCommand(object param)
        {
            // Enabled only when the publisher accepts Menu_HelpSelnevelSite, the same id the
            // execute method sends.
            return OwnerViewModel.CommandPublisher.CanExecute(
                DtCommandId.Menu_HelpSelnevelSite);
        }   // end canExecuteSelnevelHomePageShowCommand()

        #endregion SelnevelHomePageShow

        #region VersionInformationShow

        /// <summary>
        /// VersionInformationShowCommand
        /// </summary>
        private ICommand m_versionInformationShowCommand = null;

        /// <summary>
        /// バージョン情報表示コマンドを取得します。
        /// </summary>
        public ICommand VersionInformationShowCommand
        {
            get
            {
                if (this.m_versionInformationShowCommand == null)
                {
                    // The version-information command is built once and paired with
                    // Menu_HelpVersionInformation.
                    this.m_versionInformationShowCommand = new CDtRelayCommand(this.executeVersionInformationShowCommand, this.canExecuteVersionInformationShowCommand);
                }

                return this.m_versionInformationShowCommand;
            }
        }

        /// <summary>
        /// バージョン情報表示実行メソッド
        /// </summary>
        /// <param name="param"></param>
        private void executeVersionInformationShowCommand(object param)
        {
            // Publishes Menu_HelpVersionInformation. Showing the version dialog is up to the
            // publisher's handler.
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.Menu_HelpVersionInformation);

        }   // end executeVersionInformationShowCommand()

        /// <summary>
        /// バージョン情報表示Execute可否判断メソッド
        /// </summary>
        /// <param name="param"></param>
        private bool canExecuteVersionInformationShowCommand(object param)
        {
            // Uses the same Menu_HelpVersionInformation id for the enabled state.
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.Menu_HelpVersionInformation);
        }   // end canExecuteVersionInformationShowCommand()

        #endregion VersionInformationShow

        #region FeederInformationShow

        /// <summary>
        /// FeederInformationShowCommand
        /// </summary>
        private ICommand m_feederInformationShowCommand = null;

        /// <summary>
        /// フィーダ機能判定表示コマンドを取得します。
        /// </summary>
        public ICommand FeederInformationShowCommand
        {
            get
            {
                if (this.m_feederInformationShowCommand == null)
                {
                    // The feeder-function information command is cached in
                    // m_feederInformationShowCommand and bound to Menu_HelpFeederInformation.
                    this.m_feederInformationShowCommand 
                        = new CDtRelayCommand(
                            this.executeFeederInformationShowCommand, 
                            this.canExecuteFeederInformationShowCommand);
                }

                return this.m_feederInformationShowCommand;
            }
        }

        /// <summary>
        /// フィーダ機能判定表示実行メソッド
        /// </summary>
        /// <param name="param"></param>
        private void executeFeederInformationShowCommand(object param)
        {
            // Publishes Menu_HelpFeederInformation. The parameter is ignored.
            OwnerViewModel.CommandPublisher.Execute(DtCommandId.Menu_HelpFeederInformation);

        }   // end executeFeederInformationShowCommand()

        /// <summary>
        /// フィーダ機能判定表示Execute可否判断メソッド
        /// </summary>
        /// <param name="param"></param>
        private bool canExecuteFeederInformationShowCommand(object param)
        {
            // Enabled exactly when the publisher accepts Menu_HelpFeederInformation.
            return OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.Menu_HelpFeederInformation);
        }   // end canExecuteFeederInformationShowCommand()

        #endregion FeederInformationShow

        #endregion Command

        #region プライベートメソッド

        /// <summary>
        /// ナビゲーションタブの追加、削除の変更を通知する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tabsCollectionChangedHandler(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // The event arguments are not inspected, so every kind of change (add, remove,
            // replace, move or reset) announces ExistsFaxLib again. The string must match the
            // property name exactly, or bindings will never re-read the property.
            base.NotifyPropertyChanged("ExistsFaxLib");
        }

        #endregion プライベートメソッド
    }   // end CDtRibbonApplicationMenuViewModel
}   // end Selnevel.elroVo.Browser.ViewModel.UI
